/*
 * Contract for mapping URL-friendly module aliases to real module names, with a settable default
 * name format.
 */
namespace PrismExtensions.Infrastructure
{
	public interface IModuleNamesRegistrationService
	{
		string GetRealModuleName(string urlFriendlyModuleName);

		void RegisterModuleName(string urlFriendlyModuleName, string realModuleName);

		string DefaultModuleNameFormat { get; set; }
	}
}
