/*
 * Maps a URL-friendly name to a module name and replaces any earlier mapping, where
 * RegisterModuleName throws on a differing one.
 */
using System;
using System.Collections.Generic;

namespace PrismNavigationFramework.Infrastructure
{
	public partial class ModuleNamesRegistrationService : IModuleNamesRegistrationService
	{
		public void Register(string moduleUrlFriendlyName, string moduleName)
		{
			_registeredModuleNames[moduleUrlFriendlyName] = moduleName;
		}
	}
}
