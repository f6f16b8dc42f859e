/*
 * Unity bootstrapper base that adds the navigation framework's container registrations after
 * Prism's own. It then maps the main and secondary frame controls to their region adapters.
 */
using System.Windows;
using Microsoft.Practices.Composite.Presentation.Regions;
using Microsoft.Practices.Composite.UnityExtensions;
using Unity;
using PrismNavigationFramework.Navigation.Controls;
using PrismNavigationFramework.RegionAdapters;

namespace PrismNavigationFramework.Navigation
{
    public abstract class PrismNavigationFrameworkUnityBootstrapper : UnityBootstrapper
    {
        protected override void ConfigureContainer()
        {
            // The base configuration runs first, so Bootstrapper.Initialize registers into a
            // container that is already set up.
            base.ConfigureContainer();
            Bootstrapper.Initialize(Container);
        }

        protected override RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            var mappings = base.ConfigureRegionAdapterMappings();

            // The adapters are resolved from the container, so their dependencies come from the
            // registrations made in ConfigureContainer.
            mappings.RegisterMapping(typeof(PrismNavigationMainFrame), Container.Resolve<PrismMainFrameRegionAdapter>());
            mappings.RegisterMapping(typeof(PrismNavigationSecondaryFrame), Container.Resolve<PrismSecondaryFrameRegionAdapter>());

            return mappings;
        }
    }
}
