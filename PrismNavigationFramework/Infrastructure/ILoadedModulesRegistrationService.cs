namespace PrismNavigationFramework.Infrastructure
{
    /// <summary>
    /// Tells whether a module, named by its friendly name, has already been loaded.
    /// </summary>
    public interface ILoadedModulesRegistrationService
    {
        /// <summary>
        /// Determines if a module is loaded.
        /// </summary>
        /// <param name="moduleName">The human friendly name of the module (such as Home or ComicalConfiguration).</param>
        /// <returns>true if the module was loaded</returns>
        bool ModuleIsLoaded(string moduleName);
    }
}
