/*
 * Code-behind for the shell screen; its constructor only builds the markup.
 */
using System.Windows.Controls;

namespace HomeModule.Shell
{
    public partial class ShellView: UserControl
    {
        public ShellView()
        {
            InitializeComponent();
        }
    }
}
