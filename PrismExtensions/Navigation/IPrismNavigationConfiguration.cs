/*
 * Settable names of the default module, the default view and the main region.
 */
namespace PrismExtensions.Navigation
{
	public interface IPrismNavigationConfiguration
	{
		string DefaultModuleName { get; set; }
		string DefaultViewName { get; set; }
		string MainRegionName { get; set; }
	}
}
