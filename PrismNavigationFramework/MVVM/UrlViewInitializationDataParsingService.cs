/*
 * Turns raw navigation data into ViewInitializationData. The data's string form becomes Url, and
 * the path parser finds the view name in it. The text that follows the first case-insensitive
 * occurrence of that view name goes to the key-value parser, and the result becomes Parameters.
 */
using PrismNavigationFramework.Navigation;
using PrismNavigationFramework.Infrastructure;

namespace PrismNavigationFramework.MVVM
{
    public class UrlViewInitializationDataParsingService : IViewInitializationDataParsingService
    {
        private readonly IViewNavigationContextInformationParsingService _viewNavigationContextInformationParsingService;
        private readonly IKeyValuePairsParsingService _keyValuePairsParsingService;

        public UrlViewInitializationDataParsingService(IViewNavigationContextInformationParsingService viewNavigationContextInformationParsingService, IKeyValuePairsParsingService keyValuePairsParsingService)
        {
            _viewNavigationContextInformationParsingService = viewNavigationContextInformationParsingService;
            _keyValuePairsParsingService = keyValuePairsParsingService;
        }

        #region Implementation of IViewInitializationDataParsingService

        public ViewInitializationData Parse(object rawData)
        {
            // A null rawData throws here, because ToString is called on it directly.
            var url = rawData.ToString();
            var viewInitializationData = new ViewInitializationData {Url = url};
            var viewNavigationContextInformation = _viewNavigationContextInformationParsingService.ParsePath(viewInitializationData.Url);
            // When the url is empty or the path yields no view name, only Url is set and
            // Parameters keeps its default.
            if(!string.IsNullOrEmpty(url) && !string.IsNullOrEmpty(viewNavigationContextInformation.ViewName))
            {
                // IndexOf takes the first match anywhere in the url, ignoring case. Example: url
                // "/Shop/Details/id=5" with view "Details" gives index 6, so parameters start at 6
                // + 7 = 13 and the key-value parser gets "/id=5".
                var indexOfViewName = url.IndexOf(viewNavigationContextInformation.ViewName, System.StringComparison.InvariantCultureIgnoreCase);
                var indexOfParameters = indexOfViewName + viewNavigationContextInformation.ViewName.Length;
                // The check against url.Length skips parsing when the view name ends the url. In
                // "/Shop/Details" the start index 13 equals the length, so nothing follows the
                // name.
                if(indexOfParameters > 0 && indexOfParameters < url.Length)
                {
                    viewInitializationData.Parameters = _keyValuePairsParsingService.ExtractKeysAndValues(url.Substring(indexOfParameters));
                }
            }
            return viewInitializationData;
        }

        #endregion
    }
}
