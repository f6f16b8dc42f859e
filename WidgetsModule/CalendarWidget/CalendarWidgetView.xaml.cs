/*
 * Code-behind for the calendar widget's WPF user control; InitializeComponent loads its XAML
 * content.
 */
using System.Windows.Controls;

namespace WidgetsModule.CalendarWidget
{
    public partial class CalendarWidgetView : UserControl
    {
        public CalendarWidgetView()
        {
            InitializeComponent();
        }
    }
}
