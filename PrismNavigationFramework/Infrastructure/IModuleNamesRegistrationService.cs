namespace PrismNavigationFramework.Infrastructure
{
    /// <summary>
    /// Service that keeps track of the module names, and the respective domain url expected. 
    /// </summary>
    public interface IModuleNamesRegistrationService
    {
        /// <summary>
        /// The module name format used to discover the real module name using the module friendly module name, usually from the module url.
        /// </summary>
        string DefaultModuleNameFormat { get; set; }

        /// <summary>
        /// Gets the real (prism) module name.
        /// I.e: If in the configuration you register a module named Home with the real module name ModuleName.HomeModule, you can get the Home module name from the urls,
        /// and then use this method to get the underlying module name.
        /// </summary>
        /// <param name="urlFriendlyModuleName">Module url friendly name.</param>
        /// <returns>The real friendly name</returns>
        string GetRealModuleName(string urlFriendlyModuleName);

        /// <summary>
        /// Registers the module name and its friendly url name.
        /// </summary>
        /// <param name="realModuleName">The real module name.</param>
        /// <param name="urlFriendlyModuleName">The module url friendly name.</param>
        void RegisterModuleName(string urlFriendlyModuleName, string realModuleName);
    }
}
