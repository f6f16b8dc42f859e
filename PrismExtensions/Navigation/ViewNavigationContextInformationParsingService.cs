/*
 * Splits a navigation path into a module name and a view name, filling any gaps from the shared
 * configuration defaults.
 */
namespace PrismExtensions.Navigation
{
	public class ViewNavigationContextInformationParsingService : IViewNavigationContextInformationParsingService
	{
		readonly IPrismNavigationConfiguration _prismNavigationConfiguration;

		public ViewNavigationContextInformationParsingService(IPrismNavigationConfiguration prismNavigationConfiguration)
		{
			_prismNavigationConfiguration = prismNavigationConfiguration;
		}

		public ViewNavigationContextInformation ParsePath(string path)
		{
			var pathInformation = new ViewNavigationContextInformation();

            if (string.IsNullOrEmpty(path))
            {
                // A null or empty path returns the object as constructed, with no defaults
                // applied.
                return pathInformation;
            }

            // Empty segments are dropped, so "/Home/Index/" gives module Home and view Index. A
            // single segment such as "Index" is a view in the default module, segments after the
            // second are ignored, and "/" alone yields both defaults.
            var pathTokens = path.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);
            pathInformation.ModuleName = pathTokens.Length > 1 ? pathTokens[0] : _prismNavigationConfiguration.DefaultModuleName;
            pathInformation.ViewName = pathTokens.Length > 0 ? pathTokens.Length > 1 ? pathTokens[1] : pathTokens[0] : _prismNavigationConfiguration.DefaultViewName;

            if (string.IsNullOrEmpty(pathInformation.ModuleName))
            {
                pathInformation.ModuleName = _prismNavigationConfiguration.DefaultModuleName;
            }

			if (string.IsNullOrEmpty(pathInformation.ViewName))
			{
				pathInformation.ViewName = _prismNavigationConfiguration.DefaultViewName;
			}

			return pathInformation;
		}
	}
}
