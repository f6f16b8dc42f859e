/*
 * Answers whether a module is loaded by mapping the given name to its registered real name and
 * then checking the module catalog. The name lookup may throw or return nothing, and in both cases
 * the given name is used as it stands. The module counts as loaded only when the catalog holds an
 * entry with exactly that name whose state is Initialized.
 */
using System;
using System.Linq;
using Microsoft.Practices.Composite.Modularity;

namespace PrismExtensions.Infrastructure
{
    public class LoadedModulesRegistrationService : ILoadedModulesRegistrationService
    {
        private readonly IModuleNamesRegistrationService _moduleNamesRegistrationService;
        private readonly IModuleCatalog _moduleCatalog;

        public LoadedModulesRegistrationService(IModuleNamesRegistrationService moduleNamesRegistrationService, IModuleCatalog moduleCatalog)
        {
            _moduleNamesRegistrationService = moduleNamesRegistrationService;
            _moduleCatalog = moduleCatalog;
        }

        /// <summary>
        /// Example: "shop" maps to "ShopModule", so the check looks for "ShopModule". A name that
        /// maps to null or empty is checked as passed in.
        /// </summary>
        public bool ModuleIsLoaded(string moduleName)
        {
            string realModuleName = null;
            try
            {
                realModuleName = _moduleNamesRegistrationService.GetRealModuleName(moduleName);
            }
            catch (Exception)
            {
                // GetRealModuleName throws for a name it cannot identify, which the fallback below takes.
            }
            if (string.IsNullOrEmpty(realModuleName))
            {
                realModuleName = moduleName;
            }
            // The name test is a case-sensitive ==. A module that is downloaded but not yet
            // initialized gives false.
            return _moduleCatalog.Modules.Any(p => p.ModuleName == realModuleName && p.State == ModuleState.Initialized);
        }
    }
}
