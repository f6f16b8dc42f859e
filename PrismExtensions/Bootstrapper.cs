/*
 * Registers the navigation, module-loading and parsing services in the Unity container, so this
 * must run before any of them is resolved. Types registered with
 * ContainerControlledLifetimeManager are one instance per container, so state they hold (the
 * loaded-module list, navigation defaults, module name mappings, event subscriptions) is shared by
 * every consumer. The last two registrations give no lifetime manager and so use Unity's default
 * transient lifetime.
 */
using Microsoft.Practices.Unity;
using PrismExtensions.Infrastructure;
using PrismExtensions.MVVM;
using PrismExtensions.Navigation;

namespace PrismExtensions
{
	public class Bootstrapper
	{
		public static void Initialize(IUnityContainer container)
		{
			// NAVIGATION
			container.RegisterType<IPrismNavigationConfiguration, PrismNavigationConfiguration>(new ContainerControlledLifetimeManager());
			container.RegisterType<IViewToUrlMappingRegistrationService, ViewToUrlMappingRegistrationService>(new ContainerControlledLifetimeManager());
			container.RegisterType<IViewInitializationService, ViewInitializationService>(new ContainerControlledLifetimeManager());
			container.RegisterType<IPrismViewLoadingService, PrismViewLoadingService>(new ContainerControlledLifetimeManager());
			container.RegisterType<IViewNavigationContextInformationParsingService, ViewNavigationContextInformationParsingService>(new ContainerControlledLifetimeManager());
			container.RegisterType<IViewInitializationDataParsingService, UrlViewInitializationDataParsingService>(new ContainerControlledLifetimeManager());

			// PRISM MODULES
			container.RegisterType<ILoadedModulesRegistrationService, LoadedModulesRegistrationService>(new ContainerControlledLifetimeManager());
			// One shared instance holds the friendly-name map and the LoadModuleCompleted
			// subscription its constructor makes.
			container.RegisterType<IPrismModuleLoadingService, PrismModuleLoadingService>(new ContainerControlledLifetimeManager());
			container.RegisterType<IModuleNamesRegistrationService, ModuleNamesRegistrationService>(new ContainerControlledLifetimeManager());
			container.RegisterType<IViewRegistrationService, ViewRegistrationService>(new ContainerControlledLifetimeManager());

			// PRISM MISC
			container.RegisterType<IKeyValuePairsParsingService, SeparatedKeyValuePairsParsingService>();

			// Transient: each resolve builds a new instance.
			container.RegisterType<IViewCreationService, ViewCreationService>();
		}
	}
}
