using System.Windows;
using Microsoft.Practices.Composite.Modularity;
using PrismNavigationFramework.Navigation;
using SilverlightStandIn;
using Unity;
using Xunit;

// The tests share the stand-in's application, dispatcher and page.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrismNavigation.Tests
{
    /// <summary>
    /// The framework joined as the program joins it: the Prism replacement's bootstrapper with the
    /// framework's services and the three modules on demand, without a shell.
    /// </summary>
    public class TestFramework : PrismNavigationFrameworkUnityBootstrapper
    {
        public static PluginHost Host { get; private set; }

        public static IUnityContainer Start()
        {
            Host = new PluginHost();
            var bootstrapper = new TestFramework();
            bootstrapper.Run();
            return bootstrapper.Container;
        }

        protected override DependencyObject CreateShell()
        {
            return null;
        }

        protected override IModuleCatalog GetModuleCatalog()
        {
            var catalog = new ModuleCatalog();
            foreach (var name in new[] { "HomeModule", "FacebookModule", "WidgetsModule" })
            {
                catalog.AddModule(new ModuleInfo(name + ".InitModule", name + ".InitModule, " + name) { InitializationMode = InitializationMode.OnDemand });
            }

            return catalog;
        }
    }
}
