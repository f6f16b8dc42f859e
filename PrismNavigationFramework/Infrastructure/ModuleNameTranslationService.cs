namespace PrismNavigationFramework.Infrastructure
{
    /// <summary>
    /// Class that uses the <see cref="ModuleNameFormat"/> format to translate a module friendly name into a real one.
    /// </summary>
    public class ModuleNameTranslationService : IModuleNameTranslationService
    {
        /// <summary>
        /// With the default format, "Home" translates to "HomeModule.InitModule".
        /// </summary>
        public ModuleNameTranslationService()
        {
            ModuleNameFormat = "{0}Module.InitModule";
        }

        public string ModuleNameFormat { get; set; }
        public string GetRealModuleName(string urlFriendlyModuleName)
        {
            // A format with no "{0}" ignores the friendly name, and a null ModuleNameFormat
            // throws.
            return string.Format(ModuleNameFormat, urlFriendlyModuleName);
        }
    }   
}
