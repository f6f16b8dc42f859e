/*
 * Empty view model tied to CalendarWidgetView through the generic ViewModel base's type argument.
 */
using PrismNavigationFramework.MVVM;

namespace WidgetsModule.CalendarWidget
{
    public class CalendarWidgetViewModel : ViewModel<CalendarWidgetView>
    {
        public CalendarWidgetViewModel()
        {
        }
    }
}
