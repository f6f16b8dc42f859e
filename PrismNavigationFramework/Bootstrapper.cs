/*
 * Registers the navigation framework's services in a Unity container so they can be resolved by
 * interface. PrismNavigationFrameworkUnityBootstrapper calls Initialize from ConfigureContainer,
 * before any of these services is resolved.
 */
using PrismNavigationFramework.Infrastructure;
using PrismNavigationFramework.MVVM;
using PrismNavigationFramework.Navigation;
using Unity;
using Unity.Lifetime;

namespace PrismNavigationFramework
{
    public class Bootstrapper
    {
        public static void Initialize(IUnityContainer container)
        {
            // ContainerControlledLifetimeManager makes each of these a single instance per
            // container. Services that depend on one another therefore share the same state, such
            // as the url mappings and the registered module names.
            container.RegisterType<IPrismNavigationConfiguration, PrismNavigationConfiguration>(new ContainerControlledLifetimeManager());
            container.RegisterType<IViewToUrlMappingRegistrationService, ViewToUrlMappingRegistrationService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IViewInitializationService, ViewInitializationService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPrismViewLoadingService, PrismViewLoadingService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IViewNavigationContextInformationParsingService, ViewNavigationContextInformationParsingService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IViewInitializationDataParsingService, UrlViewInitializationDataParsingService>(new ContainerControlledLifetimeManager());
            container.RegisterType<ILoadedModulesRegistrationService, LoadedModulesRegistrationService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPrismModuleLoadingService, PrismModuleLoadingService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IModuleNamesRegistrationService, ModuleNamesRegistrationService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IViewRegistrationService, ViewRegistrationService>(new ContainerControlledLifetimeManager());
            // These two registrations have no lifetime manager, so Unity's default applies and
            // each resolve builds a new instance.
            container.RegisterType<IKeyValuePairsParsingService, SeparatedKeyValuePairsParsingService>();
            container.RegisterType<IViewCreationService, ViewCreationService>();
        }
    }
}
