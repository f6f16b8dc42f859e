/*
 * Code-behind for the home index screen, also reachable through IIndexView.
 */
using System.Windows.Controls;

namespace HomeModule.Index
{
    public partial class IndexView: UserControl, IIndexView
    {
        public IndexView()
        {
            InitializeComponent();
        }
    }
}
