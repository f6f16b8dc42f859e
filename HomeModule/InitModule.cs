using System.Reflection;
using Microsoft.Practices.Composite.Modularity;
using PrismNavigationFramework.MVVM;
using PrismNavigationFramework.Navigation;
using System.Diagnostics.Contracts;


namespace HomeModule
{
    /// <summary>
    /// Prism builds this module through the container, so both services must be registered before
    /// the module loads.
    /// </summary>
    public class InitModule : IModule
    {
        private readonly IViewRegistrationService _viewRegistrationService;
        private readonly IPrismViewLoadingService _viewLoadingService;

        /// <summary>
        /// When the module is loaded by PRISM Infrastructure, PRISM will look for the public constructor that has parameters.
        /// This parameters are resolved through the IoC Container.
        /// Thus, our module has a dependency on the IViewRegistrationService and the IPrismViewLoadingService.
        /// </summary>
        /// <param name="viewRegistrationService"></param>
        /// <param name="viewLoadingService"></param>
        public InitModule(
            IViewRegistrationService viewRegistrationService,
            IPrismViewLoadingService viewLoadingService)
        {
            // save local constructor references
            _viewRegistrationService = viewRegistrationService;
            _viewLoadingService = viewLoadingService;
        }

        /// <summary>
        /// Registration must come first so the loaded URL can resolve to a registered view.
        /// </summary>
        public void Initialize()
        {
            //register the views and their view models that this module exposes
            _viewRegistrationService.RegisterViewsAndTheirViewModels(GetType().Assembly);

            // load a view that target the WidgetsRegion.
            // this represents a call from a PRISM Module to the WidgetRegion that is inside the shell.
            // In order to do this, the shell registers a RegionAdapter that handles the registering
            // and unregistering of IRegions. We are going off of 'IRegion' because the target of this operation
            // is an IRegion called 'WidgetsRegion'.
            _viewLoadingService.LoadUrlToRegion("/Widgets/CalendarWidget", "WidgetsRegion");
        }
    }
}
