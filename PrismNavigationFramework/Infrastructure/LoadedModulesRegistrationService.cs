using System;
using System.Linq;
using Microsoft.Practices.Composite.Modularity;

namespace PrismNavigationFramework.Infrastructure
{
    /// <summary>
    /// Answers whether a module, named by its address-friendly name or its real catalog name, has
    /// finished initializing in the Prism module catalog.
    /// </summary>
    public class LoadedModulesRegistrationService : ILoadedModulesRegistrationService
    {
        private readonly IModuleNamesRegistrationService _moduleNamesRegistrationService;
        private readonly IModuleCatalog _moduleCatalog;

        public LoadedModulesRegistrationService(IModuleNamesRegistrationService moduleNamesRegistrationService,
            IModuleCatalog moduleCatalog)
        {
            _moduleNamesRegistrationService = moduleNamesRegistrationService;
            _moduleCatalog = moduleCatalog;
        }

        public bool ModuleIsLoaded(string moduleName)
        {
            // First, we need to get the real module name (not the user-friendly module name, which the method receives as a parameter)
            string realModuleName = null;
            try
            {
                realModuleName = _moduleNamesRegistrationService.GetRealModuleName(moduleName);
            }
            catch (Exception)
            {
                // GetRealModuleName throws for a name it cannot identify, which the fallback below takes.
            }

            // If we couldn't find the real module name in the list of all module names and their real names, then let's just assume
            // the real name is the same as what the user sent us.
            if (string.IsNullOrEmpty(realModuleName))
            {
                // An unknown friendly name falls back to itself, so callers may pass real catalog
                // names directly; a name found nowhere simply yields false.
                realModuleName = moduleName;
            }

            // Checking whether the module with the given name is found in the module catalog and is in the state of "Initialized"
            return _moduleCatalog.Modules.Any(p => (p.ModuleName == realModuleName) && (p.State == ModuleState.Initialized));
        }
    }
}
