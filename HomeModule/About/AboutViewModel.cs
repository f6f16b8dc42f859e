/*
 * Holds three commands that each put the home index view into MainRegion through the injected view
 * loading service, differing only in how the target is named. One asks for the "/Home/Index" url
 * and sends no parameters. The other two ask by the concrete IndexView type or the IIndexView
 * interface and attach a parameter set. The constructor builds all three once, and the properties
 * expose them for binding, announcing any later replacement.
 */
using System.Windows.Input;
using PrismNavigation.App.Infrastructure;
using Microsoft.Practices.Composite.Presentation.Commands;
using PrismNavigationFramework.MVVM;
using PrismNavigationFramework.Navigation;
using HomeModule.Index;

namespace HomeModule.About
{
    /// <summary>
    /// This class is the ViewModel that is connected to the AboutView.
    /// It exposes commands that load the home index view into the main region,
    /// either via url, via the view type or via the view interface type.
    /// </summary>
    public class AboutViewModel : ParametersAwareViewModel<AboutView>
    {
        /// <summary>
        /// Local reference.
        /// </summary>
        private readonly IPrismViewLoadingService _prismViewLoadingService;
        
        /// <summary>
        /// Backing fields for the three bound commands; each is set once in the constructor.
        /// </summary>
        private ICommand _loadHomeViewCommandViaType;
        private ICommand _loadHomeViewViaViewInterfaceType;
        private ICommand _loadHomeViewCommandViaUrl;

        public AboutViewModel(IPrismViewLoadingService prismViewLoadingService)
        {
            // update local reference
            _prismViewLoadingService = prismViewLoadingService;

            // setup a command that handles a command with url navigation
            LoadHomeViewCommandViaUrl = new DelegateCommand<object>(
                (arg) =>
                    _prismViewLoadingService.LoadUrlToRegion("/Home/Index", "MainRegion"));

            // Loads by concrete type; "loadedVia" records this route, "b" matches the interface
            // route, and the command argument is ignored.
            LoadHomeViewCommandViaType = new DelegateCommand<object>(
                (arg) =>
                    _prismViewLoadingService.LoadViewToRegion<IndexView>(
                        new ViewInitializationData
                            {
                                RegionName = "MainRegion", 
                                Parameters =
                                    {
                                        {"loadedVia", "viewType"},
                                        {"b", "2"}
                                    }
                            }));

            // Written to the backing field rather than the property, so no change notification is
            // raised for this one; it asks by IIndexView, which IndexView implements.
            _loadHomeViewViaViewInterfaceType = new DelegateCommand<object>(
                (arg) =>
                    _prismViewLoadingService.LoadViewToRegion<IIndexView>(
                        new ViewInitializationData
                            {
                                RegionName = "MainRegion", 
                                Parameters =
                                    {
                                        {"loadedVia", "viewInterface"},
                                        {"b", "2"}
                                    }
                            }));
        }

        public ICommand LoadHomeViewCommandViaType
        {
            get { return _loadHomeViewCommandViaType; }
            set
            {
                _loadHomeViewCommandViaType = value;
                // The expression names the property in the notification, so bindings pick up a
                // replaced command.
                RaisePropertyChanged(() => LoadHomeViewCommandViaType);
            }
        }

        public ICommand LoadHomeViewViaViewInterfaceType
        {
            get { return _loadHomeViewViaViewInterfaceType; }
            set
            {
                _loadHomeViewViaViewInterfaceType = value;
                RaisePropertyChanged(() => LoadHomeViewViaViewInterfaceType);
            }
        }

        public ICommand LoadHomeViewCommandViaUrl
        {
            get { return _loadHomeViewCommandViaUrl; }
            set
            {
                _loadHomeViewCommandViaUrl = value;
                RaisePropertyChanged(() => LoadHomeViewCommandViaUrl);
            }
        }
    }
}
