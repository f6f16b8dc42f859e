/*
 * Prism module that, on Initialize, passes its own assembly to the injected view registration
 * service to register the views and view models found there.
 */
using Microsoft.Practices.Composite.Modularity;
using PrismNavigationFramework.MVVM;

namespace WidgetsModule
{
    public class InitModule : IModule
    {
        private readonly IViewRegistrationService _viewRegistrationService;

        public InitModule(IViewRegistrationService viewRegistrationService)
        {
            _viewRegistrationService = viewRegistrationService;
        }

        public void Initialize()
        {
            // GetType().Assembly is this module's assembly.
            _viewRegistrationService.RegisterViewsAndTheirViewModels(this.GetType().Assembly);
        }
    }
}
