namespace PrismNavigationFramework.Navigation
{
    /// <summary>
    /// Interface to describe the configurable properties of the prism navigation framework.
    /// </summary>
    public interface IPrismNavigationConfiguration
    {
        /// <summary>
        /// The default module name (default is Home).
        /// </summary>
        string DefaultModuleName { get; set; }

        /// <summary>
        /// The default view name that will be used on the default module (default is Index).
        /// </summary>
        string DefaultViewName { get; set; }

        /// <summary>
        /// The name of the main region used to show views when loaded from an url, and when an unauthorized exception takes place (default is MainRegion).
        /// </summary>
        string MainRegionName { get; set; }
    }
}
