namespace PrismExtensions.Navigation
{
	public class PrismNavigationConfiguration : IPrismNavigationConfiguration
	{
		/// <summary>
		/// Defaults are module Home, view Index and region MainRegion. All are settable, so callers
		/// may replace them after construction.
		/// </summary>
		public PrismNavigationConfiguration()
		{
			DefaultModuleName = "Home";
			DefaultViewName = "Index";
			MainRegionName = "MainRegion";
		}

		#region IPrismNavigationConfiguration Members

		public string DefaultModuleName { get; set; }
		public string DefaultViewName { get; set; }
		public string MainRegionName { get; set; }

		#endregion
	}
}
