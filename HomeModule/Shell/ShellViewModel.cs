using PrismNavigationFramework.Infrastructure;
using PrismNavigationFramework.MVVM;

namespace HomeModule.Shell
{
    public class ShellViewModel : ViewModel<ShellView>
    {
        private readonly IPrismModuleLoadingService _prismModuleLoadingService;
        private bool _weAreLoadingModule;

        /// <summary>
        /// The view model subscribes to the loading service and never unsubscribes, so the service
        /// keeps it alive for its own lifetime.
        /// </summary>
        public ShellViewModel(IPrismModuleLoadingService prismModuleLoadingService)
        {
            // save local constructor references
            _prismModuleLoadingService = prismModuleLoadingService;

            // Register for event handling, IPrismModuleLoadingService will tell us the status
            // of a given Module it is loading.
            _prismModuleLoadingService.ModuleDownloadStateChanged +=
                OnModuleDownloadStateChanged;

            // Setting the property raises change notification before any view is bound, which is
            // why OnViewLoaded raises it again.
            WeAreLoadingModule = false;
        }

        protected override void OnViewLoaded()
        {
            base.OnViewLoaded();

            // because the property based default value does not work on the current UI,
            // we need to force default initialization through the 'loaded' event.
            OnPropertyChanged("WeAreLoadingModule");
        }

        /// <summary>
        /// Event handler for the ModuleDownloadStateChanged event in the PrismModuleLoadingService class.
        /// Evaluates the new download state and sets/clears the ProgressControl as necessary. Turns on or off 
        /// the progress bar at different times thus rendering some sort of visual indication.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Download State Changed Event.</param>
        private void OnModuleDownloadStateChanged(object sender, ModuleDownloadStateChangedEventArgs e)
        {
            // Any status other than StartingDownload clears the flag, so a failed or finished download
            // both hide the indicator.
            WeAreLoadingModule =
                (e.ModuleDownloadStatus == ModuleDownloadStatus.StartingDownload);
        }

        public bool WeAreLoadingModule
        {
            get
            {
                return _weAreLoadingModule;
            }
            set
            {
                // The notice is raised on every set, even when the value does not change.
                _weAreLoadingModule = value;
                OnPropertyChanged("WeAreLoadingModule");
            }
        }
    }
}
