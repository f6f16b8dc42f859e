using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Practices.Composite.Modularity;

namespace PrismNavigationFramework.Infrastructure
{
    /// <summary>
    /// Loads modules on demand by friendly name and raises ModuleDownloadStateChanged on the UI
    /// thread when a download completes.
    /// </summary>
    public class PrismModuleLoadingService : IPrismModuleLoadingService
    {
        private readonly IModuleManager _moduleManager;
        private readonly ILoadedModulesRegistrationService _loadedModulesRegistrationService;
        private readonly IModuleNamesRegistrationService _moduleNamesRegistrationService;
        /// <summary>
        /// The url friendly name each real module name was asked for by, for the completion event.
        /// </summary>
        private readonly Dictionary<string, string> _moduleUrlFriendlyNames = new Dictionary<string, string>();

        public PrismModuleLoadingService(IModuleManager moduleManager, 
            ILoadedModulesRegistrationService loadedModulesRegistrationService, 
            IModuleNamesRegistrationService moduleNamesRegistrationService)
        {
            _loadedModulesRegistrationService = loadedModulesRegistrationService;
            _moduleNamesRegistrationService = moduleNamesRegistrationService;
            _moduleManager = moduleManager;
            // Subscribed once per instance; the container registers this service as a singleton,
            // so completions are not reported twice.
            _moduleManager.LoadModuleCompleted += ModuleManagerLoadModuleCompleted;
        }

        private void ModuleManagerLoadModuleCompleted(object sender, LoadModuleCompletedEventArgs e)
        {
            // Let's use the UI thread to call methods to notify other classes that this module was downloaded.
            Deployment.Current.Dispatcher.BeginInvoke(() => OnModuleDownloadStateChanged(e.ModuleInfo.ModuleName, ModuleDownloadStatus.DownloadCompleted, e.Error));
        }

        /// <summary>
        /// A settable delegate property rather than an event, so assignment replaces every existing
        /// subscriber.
        /// </summary>
        public EventHandler<ModuleDownloadStateChangedEventArgs> ModuleDownloadStateChanged { get; set; }

        protected void OnModuleDownloadStateChanged(string moduleName, ModuleDownloadStatus status)
        {
            OnModuleDownloadStateChanged(moduleName, status, null);
        }

        protected void OnModuleDownloadStateChanged(string moduleName, ModuleDownloadStatus status, Exception error)
        {
            // Copied to a local so a concurrent unsubscribe cannot null it between the check and
            // the call.
            var source = ModuleDownloadStateChanged;

            if (source != null)
            {
                source(this, new ModuleDownloadStateChangedEventArgs { ModuleName = moduleName, ModuleUrlFriendlyName = _moduleUrlFriendlyNames.ContainsKey(moduleName) ? _moduleUrlFriendlyNames[moduleName] : null, ModuleDownloadStatus = status, Error = error });
            }
        }

        public bool ModuleNeedsToBeLoaded(string moduleName)
        {
            return (!_loadedModulesRegistrationService.ModuleIsLoaded(moduleName));
        }

        /// <summary>
        /// Raises StartingDownload synchronously under the real module name, then queues the actual
        /// load so the caller returns before the download starts.
        /// </summary>
        public void LoadModule(string moduleUrlFriendlyName)
        {
            try
            {
                // First, we need to get the real module name (not the user-friendly module name, which the method receives as a parameter)
                var realModuleName = _moduleNamesRegistrationService.GetRealModuleName(moduleUrlFriendlyName);
                _moduleUrlFriendlyNames[realModuleName] = moduleUrlFriendlyName;
                OnModuleDownloadStateChanged(realModuleName, ModuleDownloadStatus.StartingDownload);

                // Loading the module through the UI thread's dispatcher so the interaction with the application is not blocked.
                try
                {
                    // Only the queuing is guarded here; exceptions thrown later by LoadModule run
                    // on the dispatcher, outside this try.
                    Deployment.Current.Dispatcher.BeginInvoke(() => _moduleManager.LoadModule(realModuleName));
                }
                catch (Exception ex)
                {
                    Deployment.Current.Dispatcher.BeginInvoke(() => OnModuleDownloadStateChanged(realModuleName, ModuleDownloadStatus.DownloadCompleted, ex));
                }
            }
            catch (Exception ex)
            {
                // Listeners see the failure as a completed download with an error before the
                // exception propagates.
                OnModuleDownloadStateChanged(moduleUrlFriendlyName, ModuleDownloadStatus.DownloadCompleted, ex);
                throw;
            }
        }
    }
}
