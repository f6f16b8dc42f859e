using System;
using System.Collections.Generic;

namespace PrismExtensions.Infrastructure
{
	/// <summary>
	/// Maps names used in the address to the module names Prism knows.
	/// </summary>
	public class ModuleNamesRegistrationService : IModuleNamesRegistrationService
	{
		readonly IDictionary<string, string> moduleNamesDictionary = new Dictionary<string, string>();

		public void Register(string moduleUrlFriendlyName, string moduleName)
		{
			// Registering the same friendly name again overwrites the earlier mapping.
			moduleNamesDictionary[moduleUrlFriendlyName] = moduleName;
		}

		public string GetRealModuleName(string urlFriendlyModuleName)
		{
			if (!moduleNamesDictionary.ContainsKey(urlFriendlyModuleName))
			{
				// An unknown name throws rather than returning null.
				throw new Exception(string.Format("I don't know the real name of module {0}", urlFriendlyModuleName));
			}

			return moduleNamesDictionary[urlFriendlyModuleName];
		}
	}
}
