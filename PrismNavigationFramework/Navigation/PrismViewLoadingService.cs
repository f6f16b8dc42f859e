/*
 * Loads views into Prism regions, either by URL or by view type. LoadUrlToRegion parses a path
 * into module and view names and maps the module name to its real name. If that module still needs
 * loading, the request is queued and a module load is started. When the loading service reports a
 * completed download with no error, the queued requests for that module are loaded. Each load
 * creates the view, wraps it through the initialization service, adds it to the region and
 * activates it. When the region is the configured main region, the URL is recorded in
 * CurrentMainRegionUrl and pushed to the host's NavigationState, and PrismNavigationMainFrame
 * compares against that value to avoid reloading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Composite.Regions;
using PrismNavigationFramework.MVVM;
using PrismNavigationFramework.Infrastructure;

namespace PrismNavigationFramework.Navigation
{
    public class PrismViewLoadingService : IPrismViewLoadingService
    {
        private readonly IPrismNavigationConfiguration _prismNavigationConfiguration;
        private readonly IRegionManager _regionManager;
        private readonly IViewCreationService _viewCreationService;
        private readonly IViewToUrlMappingRegistrationService _viewToUrlMappingService;
        private readonly IViewNavigationContextInformationParsingService _viewNavigationInformationParsingService;
        private readonly IPrismModuleLoadingService _moduleLoadingService;
        private readonly IModuleNamesRegistrationService _moduleNamesRegistrationService;
        private readonly IViewInitializationService _viewInitializationService;
        private readonly IKeyValuePairsParsingService _keyValuePairsParsingService;
        /// <summary>
        /// Holds deferred view loads in request order, including those for several modules at once.
        /// </summary>
        private Queue<ModuleViewLoadingInformation> _queueOfViewsToDownloadWhenTheirModuleIsDownloaded = new Queue<ModuleViewLoadingInformation>();
        /// <summary>
        /// It starts empty, so UrlNeedsToBeLoadedToMainRegion returns true for the first non-empty
        /// URL.
        /// </summary>
        private string _currentMainRegionUrl = string.Empty;
        public string CurrentMainRegionUrl
        {
            get { return _currentMainRegionUrl; }
            set
            {
                _currentMainRegionUrl = value;
            }
        }

        public PrismViewLoadingService(IPrismNavigationConfiguration prismNavigationConfiguration, IRegionManager regionManager, IViewCreationService viewCreationService, IViewToUrlMappingRegistrationService viewToUrlMappingService, IViewNavigationContextInformationParsingService viewNavigationInformationParsingService, IPrismModuleLoadingService moduleLoadingService, IModuleNamesRegistrationService moduleNamesRegistrationService, IViewInitializationService viewInitializationService, IKeyValuePairsParsingService keyValuePairsParsingService)
        {
            _prismNavigationConfiguration = prismNavigationConfiguration;
            _regionManager = regionManager;
            _viewCreationService = viewCreationService;
            _viewToUrlMappingService = viewToUrlMappingService;
            _viewNavigationInformationParsingService = viewNavigationInformationParsingService;
            _moduleLoadingService = moduleLoadingService;
            _moduleNamesRegistrationService = moduleNamesRegistrationService;
            _viewInitializationService = viewInitializationService;
            _keyValuePairsParsingService = keyValuePairsParsingService;
            // This subscription is what connects completed module downloads to the queue of
            // deferred view loads.
            _moduleLoadingService.ModuleDownloadStateChanged += ModuleDownloadStateChanged;
        }

        private void ModuleDownloadStateChanged(object sender, ModuleDownloadStateChangedEventArgs e)
        {
            // Progress and other status reports are ignored. A download that ends with an error
            // leaves that module's queued entries in place.
            if(e.ModuleDownloadStatus != ModuleDownloadStatus.DownloadCompleted)
                return;
            if(e.Error != null)
                return;
            // Module names are compared without regard to case, here and in the drain loop below.
            var thereArePendingViewsToBeLoaded = _queueOfViewsToDownloadWhenTheirModuleIsDownloaded.Where(p => p.ModuleName.ToLower() == e.ModuleName.ToLower()).Any();
            var remainingViewsToBeLoaded = new Queue<ModuleViewLoadingInformation>();
            if(thereArePendingViewsToBeLoaded)
            {
                // The loop empties the whole queue, loads entries for the finished module and sets
                // the others aside, then puts those back in their original order. Example: queue
                // [A:v1, B:v2, A:v3] with A completing loads v1 and then v3, and the queue becomes
                // [B:v2].
                while (_queueOfViewsToDownloadWhenTheirModuleIsDownloaded.Any())
                {
                    var pendingView = _queueOfViewsToDownloadWhenTheirModuleIsDownloaded.Dequeue();
                    var isViewFromNewlyDownloadedModule = (pendingView.ModuleName.ToLower() == e.ModuleName.ToLower());
                    if(isViewFromNewlyDownloadedModule)
                    {
                        LoadViewToRegion(pendingView.RegionName, pendingView.ViewName, pendingView.Path);
                    }
                    else
                    {
                        remainingViewsToBeLoaded.Enqueue(pendingView);
                    }
                }
                if(remainingViewsToBeLoaded.Any())
                {
                    foreach (var remainingView in remainingViewsToBeLoaded)
                    {
                        _queueOfViewsToDownloadWhenTheirModuleIsDownloaded.Enqueue(remainingView);
                    }
                }
            }
        }

        public bool UrlNeedsToBeLoadedToMainRegion(string url)
        {
            // Example: current "/Shop/List" with url "/shop/list" gives false, while url
            // "/Shop/Cart" gives true. An empty url always gives false.
            if(string.IsNullOrEmpty(url))
                return false;
            if(string.IsNullOrEmpty(CurrentMainRegionUrl))
                return true;

            return CurrentMainRegionUrl.ToLower() != url.ToLower();
        }

        private void QueueViewToBeDownloadedWhenItsModuleIsLoaded(ModuleViewLoadingInformation viewLoadingInfo)
        {
            if(viewLoadingInfo == null) return;
            // ModuleViewLoadingInformation does not override Equals, so Contains compares
            // references. LoadUrlToRegion builds a new record for every call, so two requests for
            // the same path are both queued and both loaded.
            if(_queueOfViewsToDownloadWhenTheirModuleIsDownloaded.Contains(viewLoadingInfo))
            {
                return;
            }
            _queueOfViewsToDownloadWhenTheirModuleIsDownloaded.Enqueue(viewLoadingInfo);
        }

        public void LoadUrlToRegion(string path, string regionName)
        {
            if(!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(regionName))
            {
                var viewInfo = _viewNavigationInformationParsingService.ParsePath(path);
                var realModuleName = _moduleNamesRegistrationService.GetRealModuleName(viewInfo.ModuleName);
                // A view whose module needs loading is deferred. When the module is ready, the
                // view loads at once, but only if the path names a view. A path that names only an
                // already-loaded module does nothing.
                if (_moduleLoadingService.ModuleNeedsToBeLoaded(realModuleName))
                {
                    // The request is queued before LoadModule runs, so a completion event raised
                    // during LoadModule already finds it.
                    QueueViewToBeDownloadedWhenItsModuleIsLoaded(new ModuleViewLoadingInformation
                                                                     {
                                                                         ModuleName = realModuleName,
                                                                         ModuleUrlFriendlyName = viewInfo.ModuleName,
                                                                         ViewName = viewInfo.ViewName,
                                                                         RegionName = regionName,
                                                                         Path = path
                                                                     });
                    _moduleLoadingService.LoadModule(realModuleName);
                }
                else if (viewInfo.ViewNameIsNotEmpty)
                {
                    LoadViewToRegion(regionName, viewInfo.ViewName, path);
                }
            }
        }

        public void LoadViewToRegion(Type viewType, string regionName)
        {
            LoadViewToRegion(viewType, regionName, string.Empty);
        }

        /// <summary>
        /// The data's RegionName picks the region. When that is the main region, its Parameters are
        /// serialized into the recorded URL.
        /// </summary>
        public void LoadViewToRegion(Type viewType, ViewInitializationData initializationData)
        {
            var view = _viewCreationService.CreateView(viewType);
            var viewWrapper = _viewInitializationService.InitializeView(view, initializationData);
            LoadViewToRegion(initializationData.RegionName, viewWrapper);
            UpdateApplicationNavigationContextIfViewWasLoadedToMainRegion(viewWrapper, initializationData);
        }

        public void LoadViewToRegion(Type viewType, string regionName, string path)
        {
            var view = _viewCreationService.CreateView(viewType);
            var viewWrapper = _viewInitializationService.InitializeView(view, regionName, path);
            LoadViewToRegion(regionName, viewWrapper);
            // Only RegionName is supplied here, so the URL written for the main region carries
            // whatever Parameters ViewInitializationData holds by default.
            UpdateApplicationNavigationContextIfViewWasLoadedToMainRegion(viewWrapper, new ViewInitializationData { RegionName = regionName });
        }

        public void LoadViewToRegion<TViewType>(string regionName)
        {
            LoadViewToRegion(typeof (TViewType), regionName, string.Empty);
        }

        public void LoadViewToRegion<TViewType>(ViewInitializationData initializationData)
        {
            LoadViewToRegion(typeof(TViewType), initializationData);
        }

        private void LoadViewToRegion(string regionName, object view)
        {
            if (view != null)
            {
                // The view is added and then activated. In a SingleActiveRegion, which is what
                // PrismMainFrameRegionAdapter creates, activating it replaces the previously
                // active view.
                _regionManager.AddToRegion(regionName, view);
                _regionManager.Regions[regionName].Activate(view);
            }
            else
            {
                // The region name is appended straight after "region" with no space between them.
                throw new Exception("Could not show null view to region" + regionName);
            }
        }

        private void LoadViewToRegion(string regionName, string viewName, string path)
        {
            if(!string.IsNullOrEmpty(viewName) && !string.IsNullOrEmpty(regionName))
            {
                var view = _viewCreationService.CreateView(viewName);
                var viewWrapper = _viewInitializationService.InitializeView(view, regionName, path);
                if (view != null)
                {
                    LoadViewToRegion(regionName, viewWrapper);
                    // For URL-based loads, the recorded main region URL is the requested path as
                    // given, parameters included.
                    UpdateApplicationNavigationContextIfViewWasLoadedToMainRegion(regionName, path);
                }
                else
                {
                    throw new Exception("Could not find view " + viewName);
                }
            }
        }

        public void UnloadViewFromRegion(string regionName, object view)
        {
            // An unknown region name throws InvalidOperationException instead of failing inside
            // the region collection.
            if (!_regionManager.Regions.ContainsRegionWithName(regionName))
            {
                throw new InvalidOperationException(
                    String.Format("Cannot unload view because region '{0}' does not exist.", regionName));
            }
            IRegion region = _regionManager.Regions[regionName];
            region.Remove(view);
        }

        /// <summary>
        /// Builds the main region URL from the view type's mapped URL. A separator is added if the
        /// mapped URL does not already end with one, then the serialized parameters follow.
        /// Example: mapped "/Shop/Details" with separator "/" becomes "/Shop/Details/" followed by
        /// the serialized parameters.
        /// </summary>
        private void UpdateApplicationNavigationContextIfViewWasLoadedToMainRegion(object view, ViewInitializationData initializationData)
        {
            if (initializationData.RegionName.ToLower() == _prismNavigationConfiguration.MainRegionName.ToLower())
            {
                var newUrl = _viewToUrlMappingService.GetViewUrl(view.GetType());
                // This test compares the mapped URL before parameters are appended. If the stored
                // URL equals the bare mapped URL, nothing is updated.
                if (CurrentMainRegionUrl.ToLower() != newUrl.ToLower())
                {
                    if (!newUrl.EndsWith(_keyValuePairsParsingService.Separator))
                    {
                        newUrl += _keyValuePairsParsingService.Separator;
                    }
                    newUrl += _keyValuePairsParsingService.SerializeKeysAndValues(initializationData.Parameters);
                    CurrentMainRegionUrl = newUrl;
                    // CurrentMainRegionUrl is set first, so the NavigationStateChanged event this
                    // write raises sees matching URLs in PrismNavigationMainFrame and does not
                    // load the view again.
                    Application.Current.Host.NavigationState = newUrl;
                }
            }
        }

        private void UpdateApplicationNavigationContextIfViewWasLoadedToMainRegion(string regionName, string newUrl)
        {
            if (regionName.ToLower() == _prismNavigationConfiguration.MainRegionName.ToLower())
            {
                if (CurrentMainRegionUrl.ToLower() != newUrl.ToLower())
                {
                    CurrentMainRegionUrl = newUrl;
                    Application.Current.Host.NavigationState = newUrl;
                }
            }
        }

        /// <summary>
        /// One deferred request. ModuleName holds the real name that the completion handler matches
        /// on, and Path is passed on when the view is finally loaded.
        /// </summary>
        private class ModuleViewLoadingInformation
        {
            public string ModuleName { get; set; }
            public string ModuleUrlFriendlyName { get; set; }
            public string ViewName { get; set; }
            public string Path { get; set; }
            public string RegionName { get; set; }
        }
    }
}
