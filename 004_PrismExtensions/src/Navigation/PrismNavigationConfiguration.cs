namespace PrismExtensions.Navigation
{
	/// <summary>
	/// Region and fallback module and view names, shared as a singleton.
	/// </summary>
	public class PrismNavigationConfiguration : IPrismNavigationConfiguration
	{
		public string MainRegionName { get; set; }
		public string DefaultModuleName { get; set; }
		public string DefaultViewName { get; set; }
	}
}
