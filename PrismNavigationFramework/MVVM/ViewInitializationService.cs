/*
 * Passes navigation data to a view's view model: the string overload parses the raw data, stamps
 * the region name on it, and delegates to the data overload, which hands the result to the view's
 * DataContext.
 */
using System.Windows;

namespace PrismNavigationFramework.MVVM
{
    public class ViewInitializationService : IViewInitializationService
    {
        public ViewInitializationService(IViewInitializationDataParsingService viewInitializationDataParsingService)
        {
            _viewInitializationDataParsingService = viewInitializationDataParsingService;
        }

        public object InitializeView(object view, string regionName, string rawInitializationData)
        {
            ViewInitializationData data = _viewInitializationDataParsingService.Parse(rawInitializationData);
            data.RegionName = regionName;
            return InitializeView(view, data);
        }


        public object InitializeView(object view, ViewInitializationData initializationData)
        {
            // Only a FrameworkElement whose DataContext already implements
            // IAcceptInitializationData receives the data; any other view is returned untouched,
            // so the DataContext must be set before this call.
            var frameworkElement = view as FrameworkElement;
            if (frameworkElement !=null)
            {
                var frameworkElementDataContext = frameworkElement.DataContext as IAcceptInitializationData;
                if (frameworkElementDataContext !=null)
                {
                    frameworkElementDataContext.Initialize(initializationData);
                }
            }
            return view;
        }

        private readonly IViewInitializationDataParsingService _viewInitializationDataParsingService;
    }
}
