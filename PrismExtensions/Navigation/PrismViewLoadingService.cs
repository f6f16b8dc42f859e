using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Practices.Composite.Regions;
using PrismExtensions.Infrastructure;
using PrismExtensions.MVVM;

namespace PrismExtensions.Navigation
{
    public class PrismViewLoadingService : IPrismViewLoadingService
    {
        readonly IRegionManager _regionManager;
        readonly IViewNavigationContextInformationParsingService _viewNavigationContextInformationParsingService;
        readonly IViewRegistrationService _viewRegistrationService;
		private readonly ILoadedModulesRegistrationService _loadedModulesRegistrationService;
		private readonly IPrismModuleLoadingService _prismModuleLoadingService;

        public PrismViewLoadingService(IRegionManager regionManager, IViewNavigationContextInformationParsingService viewNavigationContextInformationParsingService, IViewRegistrationService viewRegistrationService, ILoadedModulesRegistrationService loadedModulesRegistrationService, IPrismModuleLoadingService prismModuleLoadingService)
        {
            _regionManager = regionManager;
            _viewNavigationContextInformationParsingService = viewNavigationContextInformationParsingService;
            _viewRegistrationService = viewRegistrationService;
			_loadedModulesRegistrationService = loadedModulesRegistrationService;
			_prismModuleLoadingService = prismModuleLoadingService;
        }

        #region IPrismViewLoadingService Members

        /// <summary>
        /// Records the URL, then either downloads the module and shows the view once the download
        /// finishes, or shows it straight away.
        /// </summary>
        public void LoadUrlToRegion(string newUrl, string regionName)
        {
            var moduleAndViewInformation = _viewNavigationContextInformationParsingService.ParsePath(newUrl);
            // Only the latest URL and its region are kept, and handlers read them, so only the
            // most recent navigation is shown after a download.
            _requestedUrls.Clear();
            _requestedUrls.Add(newUrl);
            _latestRegionName = regionName;

			if (_prismModuleLoadingService.ModuleNeedsToBeLoaded(moduleAndViewInformation.ModuleName))
			{
				// One subscription serves every download. It is removed when the download of the
				// latest request's module completes.
				_prismModuleLoadingService.ModuleDownloadStateChanged -= ModuleDownloadStateChanged;
				_prismModuleLoadingService.ModuleDownloadStateChanged += ModuleDownloadStateChanged;
				_prismModuleLoadingService.LoadModule(moduleAndViewInformation.ModuleName);
			}
			else
			{
				ViewItemWhenMoreInformationIsAvailable(moduleAndViewInformation.ViewName, regionName, newUrl);
			}
        }

		void ModuleDownloadStateChanged(object sender, ModuleDownloadStateChangedEventArgs e)
		{
			// The URL is parsed again from the latest request, not from the one that started this
			// download.
			var moduleAndViewInformation = _viewNavigationContextInformationParsingService.ParsePath(_requestedUrls[_requestedUrls.Count - 1]);

			// The URL-friendly name is compared with the module name from the path.
			if (e.ModuleUrlFriendlyName == moduleAndViewInformation.ModuleName)
			{
				if(e.ModuleDownloadStatus == ModuleDownloadStatus.DownloadCompleted)
				{
					_prismModuleLoadingService.ModuleDownloadStateChanged -= ModuleDownloadStateChanged;
					if(e.ThereWereErrors)
					{
						// This throws on the dispatcher thread that raised the event.
						throw new Exception("Errors occurred downloading module " + e.ModuleName, e.Error);
					}

					_loadedModulesRegistrationService.RegisterModuleLoaded(e.ModuleName);
					// ParsePath never sets RegionName, so the region is the regionName given to
					// LoadUrlToRegion with the latest URL.
					ViewItemWhenMoreInformationIsAvailable(moduleAndViewInformation.ViewName, _latestRegionName, _requestedUrls[_requestedUrls.Count - 1]);
				}
			}
		}

		IList<string> _requestedUrls = new List<string>();
		string _latestRegionName;

        void ViewItemWhenMoreInformationIsAvailable(string viewName, string regionName, string originalStream)
        {
            var viewItem = _viewRegistrationService.CreateViewItem(viewName);

            // The view is only added when the region exists and is Main or Aux.
            if (regionIsViewAware(regionName, viewItem))
            {
                var wrappedViewItem = PrismViewItem.Wrap(viewItem);
                wrappedViewItem.OriginalStream = originalStream;

                var region = _regionManager.Regions[regionName];
                region.Add(wrappedViewItem);

                OnViewLoadCompleted(wrappedViewItem);

                if (wrappedViewItem is FrameworkElement)
                {
                    // A FrameworkElement's Tag is read as the current main URL and must not be
                    // null here.
                    _currentMainRegionUrl = ((FrameworkElement) wrappedViewItem).Tag.ToString();
                }
            }
        }

        bool IsRegionViewAware(IRegion region)
        {
            // Matched by name, so neither Main nor Aux has to exist in the region manager.
            return (region.Name == "Main" || // These are the only built-in modules we support
                    region.Name == "Aux"); // These are the only built-in modules we support
        }


        bool regionIsViewAware(string regionName, object viewItem)
        {
            return !string.IsNullOrEmpty(regionName) && _regionManager.Regions.ContainsRegionWithName(regionName) && IsRegionViewAware(_regionManager.Regions[regionName]);
        }

        public string CurrentMainRegionUrl
        {
            get { return _currentMainRegionUrl; }
        }

        string _currentMainRegionUrl;

        #endregion

        #region IPrismViewLoadingService-Wanna-be

        public event EventHandler<ViewLoadEventArgs> ViewLoadCompleted;

        protected void OnViewLoadCompleted(PrismViewItem loadedPrismViewItem)
        {
            var handler = ViewLoadCompleted;
            if (handler != null)
            {
                handler(this, new ViewLoadEventArgs {PrismViewItem = loadedPrismViewItem});
            }
        }

        #endregion
    }
}
