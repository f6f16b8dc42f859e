/*
 * Holds the navigation defaults, starting as module Home, view Index and region MainRegion; each
 * setting can be changed after construction.
 */
namespace PrismNavigationFramework.Navigation
{
    public class PrismNavigationConfiguration : IPrismNavigationConfiguration
    {
        public PrismNavigationConfiguration()
        {
            DefaultModuleName = "Home";
            DefaultViewName = "Index";
            MainRegionName = "MainRegion";
        }

        public string DefaultModuleName { get; set; }
        public string DefaultViewName { get; set; }
        public string MainRegionName { get; set; }
    }
}
