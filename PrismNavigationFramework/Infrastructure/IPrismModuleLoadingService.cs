using System;

namespace PrismNavigationFramework.Infrastructure
{
    /// <summary>
    /// Loads modules by their friendly name and reports the download state through
    /// ModuleDownloadStateChanged.
    /// </summary>
    public interface IPrismModuleLoadingService
    {
        /// <summary>
        /// Occurs when the module download state changes.
        /// </summary>
        EventHandler<ModuleDownloadStateChangedEventArgs> ModuleDownloadStateChanged { get; set; }

        /// <summary>
        /// Determines if the modules needs to be loaded.
        /// </summary>
        /// <param name="moduleName">The module friendly name (you should use the module name registration service to map modules).</param>
        /// <returns>True if the module needs to be loaded.</returns>
        bool ModuleNeedsToBeLoaded(string moduleName);

        /// <summary>
        /// Loads the module.
        /// </summary>
        /// <param name="moduleUrlFriendlyName">The module url friendly name (usually from an url) that will be matched against a real module. If the module is already loaded, it will not do anything.</param>
        void LoadModule(string moduleUrlFriendlyName);
    }

    /// <summary>
    /// The status of the module download.
    /// </summary>
    public enum ModuleDownloadStatus { StartingDownload, DownloadCompleted }
}
