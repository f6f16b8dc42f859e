/*
 * Code-behind for the weather widget's WPF user control; InitializeComponent loads its XAML
 * content.
 */
using System.Windows.Controls;

namespace WidgetsModule.WeatherWidget
{
    public partial class WeatherWidgetView : UserControl
    {
        public WeatherWidgetView()
        {
            InitializeComponent();
        }
    }
}
