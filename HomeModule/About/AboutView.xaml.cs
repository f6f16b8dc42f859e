/*
 * Code-behind for the about screen; its constructor only builds the markup.
 */
using System.Windows.Controls;

namespace HomeModule.About
{
    public partial class AboutView: UserControl
    {
        public AboutView()
        {
            InitializeComponent();
        }
    }
}
