namespace PrismNavigationFramework.Infrastructure
{
    /// <summary>
    /// Interface used to discover the real module name from the url friendly name.
    /// </summary>
    public interface IModuleNameTranslationService
    {
        /// <summary>
        /// Gets the real module name from the url friendly name.
        /// </summary>
        /// <param name="urlFriendlyModuleName">The url friendly module name.</param>
        /// <returns>The real module name.</returns>
        string GetRealModuleName(string urlFriendlyModuleName);
    }
}
