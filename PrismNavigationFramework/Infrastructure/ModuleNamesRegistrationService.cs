using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Composite.Modularity;

namespace PrismNavigationFramework.Infrastructure
{
    /// <summary>
    /// Maps url-friendly module names to catalog module names and caches each mapping the first
    /// time it is resolved.
    /// </summary>
    public partial class ModuleNamesRegistrationService : IModuleNamesRegistrationService
    {
        private readonly IModuleCatalog _moduleCatalog;
        private readonly Dictionary<string, string> _registeredModuleNames = new Dictionary<string, string>();

        public ModuleNamesRegistrationService(IModuleCatalog moduleCatalog)
        {
            _moduleCatalog = moduleCatalog;
            // For example, "Orders" is tried as "OrdersModule.InitModule" when no direct match
            // exists.
            DefaultModuleNameFormat = "{0}Module.InitModule";
        }

        public void RegisterModuleName(string urlFriendlyModuleName, string realModuleName)
        {
            // Registering the same pair again is a no-op. A different real name under the same key
            // throws, with real names compared ignoring case. Keys are compared case-sensitively.
            if(_registeredModuleNames.ContainsKey(urlFriendlyModuleName))
            {
                if (realModuleName.ToLower() != _registeredModuleNames[urlFriendlyModuleName].ToLower()) 
                    throw new System.InvalidOperationException(string.Format("You cannot register UrlFriendlyModule name {0} twice with different real module names {1} and {2}.", urlFriendlyModuleName, realModuleName, _registeredModuleNames[urlFriendlyModuleName]));
            }
            else
            {
                _registeredModuleNames.Add(urlFriendlyModuleName, realModuleName);
            }
        }

        public string DefaultModuleNameFormat { get; set; }

        private ModuleInfo GetModuleInfoFromModuleCatalog(string moduleName)
        {
            return _moduleCatalog.Modules.Where(p => p.ModuleName.ToLower() == moduleName.ToLower()).FirstOrDefault();
        }

        /// <summary>
        /// Lookup order is registered alias, then exact catalog name, then the default format. Each
        /// step ignores case, and the method throws when all three fail.
        /// </summary>
        public string GetRealModuleName(string urlFriendlyModuleName)
        {
            // It could be an urlFriendlyModuleName.  In that case, let's verify if it has been previously registered.
            var moduleRegisteredUnderThatUrlFriendlyName = _registeredModuleNames.Keys.Where(p => p.ToLower() == urlFriendlyModuleName.ToLower()).FirstOrDefault();
            if(moduleRegisteredUnderThatUrlFriendlyName != null)
            {
                return _registeredModuleNames[moduleRegisteredUnderThatUrlFriendlyName];
            }
            // Now, let's check in the module catalog to see if there is any module with that name.
            var moduleInfoInModuleCatalog = GetModuleInfoFromModuleCatalog(urlFriendlyModuleName);
            if (moduleInfoInModuleCatalog != null)
            {
                // register the module then because it has not been registered before.
                RegisterModuleName(urlFriendlyModuleName, moduleInfoInModuleCatalog.ModuleName);
                return moduleInfoInModuleCatalog.ModuleName;
            }
            // We cannot find the module name.  Let's try with the default format:  "{0}Module.InitModule" then
            else
            {
                var moduleNameToSearch = string.Format(DefaultModuleNameFormat, urlFriendlyModuleName);
                var moduleInfoFoundWithDefaultFormat = GetModuleInfoFromModuleCatalog(moduleNameToSearch);
                if (moduleInfoFoundWithDefaultFormat != null)
                {
                    // register the module then because it has not been registered before.
                    RegisterModuleName(urlFriendlyModuleName, moduleInfoFoundWithDefaultFormat.ModuleName);
                    return moduleInfoFoundWithDefaultFormat.ModuleName;
                }
            } 
            throw new System.Exception(string.Format("Could not find a way to identify module with name {0}", urlFriendlyModuleName));
        }
    }
}
