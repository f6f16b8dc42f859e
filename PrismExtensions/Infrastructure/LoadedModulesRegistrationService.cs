/*
 * Keeps the list of module names that have finished loading. RegisterModuleLoaded adds each name
 * once and ignores duplicates, and ModuleIsLoaded matches by exact, case-sensitive string
 * equality.
 */
using System.Collections.Generic;
using System.Linq;

namespace PrismExtensions.Infrastructure
{
	public class LoadedModulesRegistrationService : ILoadedModulesRegistrationService
	{
		public LoadedModulesRegistrationService()
		{
			registeredModuleNames = new List<string>();
		}

		private readonly List<string> registeredModuleNames;
		public void RegisterModuleLoaded(string moduleName)
		{
			if(!registeredModuleNames.Contains(moduleName))
			{
				registeredModuleNames.Add(moduleName);
			}
		}

		public bool ModuleIsLoaded(string moduleName)
		{
			return registeredModuleNames.Any(eachModuleName => eachModuleName == moduleName);
		}
	}
}
