/*
 * Sets up the Prism start-up for this app: CreateShell registers ShellView with ShellViewModel,
 * builds it through the view-creation service and makes it Silverlight's root visual, and
 * GetModuleCatalog names three modules by their InitModule types.
 */
using System.Windows;
using HomeModule.Shell;
using Microsoft.Practices.Composite.Modularity;
using PrismNavigationFramework.MVVM;
using PrismNavigationFramework.Navigation;
using Unity;

namespace PrismNavigation.App
{
    /// <summary>
    /// Shows the shell with its view model and lists the modules, each loaded on demand.
    /// </summary>
    public class Bootstrapper : PrismNavigationFrameworkUnityBootstrapper
    {
        protected override DependencyObject CreateShell()
        {
            Container.Resolve<IViewRegistrationService>().RegisterViewAndViewModel<ShellView, ShellViewModel>();
            var shell = (ShellView) Container.Resolve<IViewCreationService>().CreateView<ShellView>();
            Application.Current.RootVisual = shell;
            return shell;
        }

        protected override IModuleCatalog GetModuleCatalog()
        {
            var catalog = new ModuleCatalog();
            // The names fit ModuleNamesRegistrationService's default format {0}Module.InitModule:
            // GetRealModuleName("Home") finds no registered or catalog name "Home", then tries
            // HomeModule.InitModule, finds this entry and registers it.
            catalog.AddModule(new ModuleInfo("HomeModule.InitModule", "HomeModule.InitModule, HomeModule") { InitializationMode = InitializationMode.OnDemand });
            catalog.AddModule(new ModuleInfo("FacebookModule.InitModule", "FacebookModule.InitModule, FacebookModule") { InitializationMode = InitializationMode.OnDemand });
            catalog.AddModule(new ModuleInfo("WidgetsModule.InitModule", "WidgetsModule.InitModule, WidgetsModule") { InitializationMode = InitializationMode.OnDemand });
            return catalog;
        }
    }
}
