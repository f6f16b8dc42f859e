/*
 * Empty view model for WeatherWidgetView, built on ParametersAwareViewModel rather than the plain
 * ViewModel base.
 */
using PrismNavigation.App.Infrastructure;

namespace WidgetsModule.WeatherWidget
{
    public class WeatherWidgetViewModel : ParametersAwareViewModel<WeatherWidgetView>
    {

        public WeatherWidgetViewModel()
        {
        }
       
    }
}
