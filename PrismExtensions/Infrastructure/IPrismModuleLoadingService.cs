/*
 * Declares module download status values and a contract to check whether a module needs loading,
 * load it by URL-friendly name, and report download state changes.
 */
using System;
using System.Windows;

namespace PrismExtensions.Infrastructure
{
	public enum ModuleDownloadStatus{
		StartingDownload,
		DownloadCompleted,
	}
	
	public interface IPrismModuleLoadingService
	{
		bool ModuleNeedsToBeLoaded(string moduleName);
		void LoadModule(string moduleUrlFriendlyName);

		EventHandler<ModuleDownloadStateChangedEventArgs> ModuleDownloadStateChanged { get; set; }
	}
}
