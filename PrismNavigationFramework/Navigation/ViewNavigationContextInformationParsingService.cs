/*
 * Splits a slash-separated path into module and view names, filling any missing name from the
 * injected configuration defaults.
 */
using System;

namespace PrismNavigationFramework.Navigation
{
    public class ViewNavigationContextInformationParsingService : IViewNavigationContextInformationParsingService
    {
        public ViewNavigationContextInformationParsingService(IPrismNavigationConfiguration prismNavigationConfiguration)
        {
            _prismNavigationConfiguration = prismNavigationConfiguration;
        }

        public ViewNavigationContextInformation ParsePath(string path)
        {
            var parsedPathInformation = new ViewNavigationContextInformation();

            // A null or empty path returns the new object without applying any defaults.
            if(string.IsNullOrEmpty(path))
            {
                return parsedPathInformation;
            }

            // Empty entries are dropped, so "//Shop//Cart/" yields ["Shop", "Cart"], just like
            // "/Shop/Cart".
            string[] moduleAndViewNames = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

            // Two or more segments give the module and view from the first two, and extra segments
            // are ignored; "/About" gives the default module with view About, and a path of only
            // slashes gives both defaults.
            parsedPathInformation.ModuleName = moduleAndViewNames.Length > 1 ? moduleAndViewNames[0] : _prismNavigationConfiguration.DefaultModuleName;
            parsedPathInformation.ViewName = moduleAndViewNames.Length > 0 ? moduleAndViewNames.Length > 1 ? moduleAndViewNames[1] : moduleAndViewNames[0] : _prismNavigationConfiguration.DefaultViewName;

            if(string.IsNullOrEmpty(parsedPathInformation.ModuleName))
            {
                parsedPathInformation.ModuleName = _prismNavigationConfiguration.DefaultModuleName;
            }

            if(string.IsNullOrEmpty(parsedPathInformation.ViewName))
            {
                parsedPathInformation.ViewName = _prismNavigationConfiguration.DefaultViewName;
            }

            return parsedPathInformation;
        }

        private readonly IPrismNavigationConfiguration _prismNavigationConfiguration;
    }
}
