/*
 * Holds the navigation defaults: a URL missing a module or view falls back to Home and Index, and
 * the main region is MainRegion unless set otherwise.
 */
namespace PrismExtensions.Navigation
{
	public class PrismNavigationConfiguration : IPrismNavigationConfiguration
	{
		public PrismNavigationConfiguration()
		{
			DefaultModuleName = "Home";
			DefaultViewName = "Index";
			MainRegionName = "MainRegion";
		}

		#region IPrismNavigationConfiguration Members

		public string MainRegionName { get; set; }
		public string DefaultModuleName { get; set; }
		public string DefaultViewName { get; set; }

		#endregion
	}
}
