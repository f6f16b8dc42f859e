/*
 * Contract for asking whether a module with a given name is loaded.
 */
namespace PrismExtensions.Infrastructure
{
	public interface ILoadedModulesRegistrationService
	{
		bool ModuleIsLoaded(string moduleName);
	}
}
