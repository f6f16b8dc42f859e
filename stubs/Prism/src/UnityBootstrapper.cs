// Replacement for Prism 2 (Composite Application Library), written from its callers: the Unity
// bootstrapper that sets up the container and the service locator, creates the shell, makes its
// regions and runs the module manager.
using System;
using System.Collections.Generic;
using System.Windows;
using CommonServiceLocator;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Presentation.Regions;
using Microsoft.Practices.Composite.Regions;
using Unity;
using Unity.Lifetime;

namespace Microsoft.Practices.Composite.UnityExtensions
{
    public class UnityServiceLocatorAdapter : ServiceLocatorImplBase
    {
        private readonly IUnityContainer _container;

        public UnityServiceLocatorAdapter(IUnityContainer container)
        {
            _container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return _container.Resolve(serviceType, key);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return _container.ResolveAll(serviceType);
        }
    }

    public abstract class UnityBootstrapper
    {
        public IUnityContainer Container { get; private set; }

        public void Run()
        {
            Container = new UnityContainer();
            ConfigureContainer();
            ConfigureRegionAdapterMappings();
            var shell = CreateShell();
            if (shell != null)
            {
                RegionManager.SetRegionManager(shell, Container.Resolve<IRegionManager>());
                RegionManager.UpdateRegions();
            }

            Container.Resolve<IModuleManager>().Run();
        }

        /// <summary>
        /// Registers the container, the module catalog and Prism's services, and points the
        /// service locator at the container.
        /// </summary>
        protected virtual void ConfigureContainer()
        {
            Container.RegisterInstance<IUnityContainer>(Container);
            Container.RegisterInstance<IModuleCatalog>(GetModuleCatalog());
            var serviceLocator = new UnityServiceLocatorAdapter(Container);
            Container.RegisterInstance<IServiceLocator>(serviceLocator);
            ServiceLocator.SetLocatorProvider(() => serviceLocator);
            Container.RegisterType<IModuleManager, ModuleManager>(new ContainerControlledLifetimeManager());
            Container.RegisterType<RegionAdapterMappings>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IRegionManager, RegionManager>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IRegionBehaviorFactory, RegionBehaviorFactory>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// No adapters are registered in this stub; Prism's version maps ContentControl, Selector
        /// and ItemsControl to its region adapters, so here an override must register any adapter a
        /// shell region needs.
        /// </summary>
        protected virtual RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            return Container.Resolve<RegionAdapterMappings>();
        }

        protected abstract DependencyObject CreateShell();

        protected virtual IModuleCatalog GetModuleCatalog()
        {
            return new ModuleCatalog();
        }
    }
}
