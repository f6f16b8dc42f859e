/*
 * Loads Prism modules requested by URL-friendly name and reports progress through
 * ModuleDownloadStateChanged. LoadModule resolves the real module name, remembers the pairing,
 * raises StartingDownload synchronously, then queues IModuleManager.LoadModule on the dispatcher.
 * The manager's LoadModuleCompleted event is marshalled back to the dispatcher and raised as
 * DownloadCompleted. The loaded-modules registry is only read here, never written.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Practices.Composite.Modularity;

namespace PrismExtensions.Infrastructure
{
	public class PrismModuleLoadingService : IPrismModuleLoadingService
	{
		private readonly IModuleManager _moduleManager;
		private readonly ILoadedModulesRegistrationService _loadedModulesRegistrationService;
		private readonly IModuleNamesRegistrationService _moduleNamesRegistrationService;
		/// <summary>
		/// Maps a real module name to the friendly name it was last requested under; a later
		/// request for the same module under another friendly name overwrites the entry.
		/// </summary>
		private readonly Dictionary<string, string> _moduleUrlFriendlyNames = new Dictionary<string, string>();

		public PrismModuleLoadingService(IModuleManager moduleManager, ILoadedModulesRegistrationService loadedModulesRegistrationService, IModuleNamesRegistrationService moduleNamesRegistrationService)
		{
			_loadedModulesRegistrationService = loadedModulesRegistrationService;
			_moduleNamesRegistrationService = moduleNamesRegistrationService;
			_moduleManager = moduleManager;
			_moduleManager.LoadModuleCompleted += ModuleManagerLoadModuleCompleted;
		}

		void ModuleManagerLoadModuleCompleted(object sender, LoadModuleCompletedEventArgs e)
		{
			Deployment.Current.Dispatcher.BeginInvoke(() =>
			{
				// This event carries the module's real name in ModuleName and, for a module loaded
				// through LoadModule, the name it was asked for by in ModuleUrlFriendlyName.
				OnModuleDownloadStateChanged(e.ModuleInfo.ModuleName, ModuleDownloadStatus.DownloadCompleted, e.Error);
			});
		}

		/// <summary>
		/// A settable delegate property rather than an event, so callers' += and -= combine into
		/// this single delegate.
		/// </summary>
		public EventHandler<ModuleDownloadStateChangedEventArgs> ModuleDownloadStateChanged { get; set; }

		protected void OnModuleDownloadStateChanged(string moduleName, ModuleDownloadStatus status)
		{
			OnModuleDownloadStateChanged(moduleName, status, null);
		}
		protected void OnModuleDownloadStateChanged(string moduleName, ModuleDownloadStatus status, Exception error)
		{
			// Copying to a local first means a handler removed between the null check and the call
			// cannot leave a null to invoke.
			var handler = ModuleDownloadStateChanged;
			if (handler != null)
			{
				handler(this, new ModuleDownloadStateChangedEventArgs { ModuleName = moduleName, ModuleUrlFriendlyName = _moduleUrlFriendlyNames.ContainsKey(moduleName) ? _moduleUrlFriendlyNames[moduleName] : null, ModuleDownloadStatus = status, Error = error});
			}            
		}
		
		public bool ModuleNeedsToBeLoaded(string moduleName)
		{
			return !_loadedModulesRegistrationService.ModuleIsLoaded(moduleName);
		}

		public void LoadModule(string moduleUrlFriendlyName)
		{
			try
			{
				var realModuleName = _moduleNamesRegistrationService.GetRealModuleName(moduleUrlFriendlyName);
				_moduleUrlFriendlyNames[realModuleName] = moduleUrlFriendlyName;
				// StartingDownload goes out synchronously, under the real name the completion carries.
				OnModuleDownloadStateChanged(realModuleName, ModuleDownloadStatus.StartingDownload);

				try
				{
					Deployment.Current.Dispatcher.BeginInvoke(() =>
					{
						_moduleManager.LoadModule(realModuleName);
					});
				}
				catch (Exception error)
				{
					// Reached only if queuing the work throws; the failure is still reported as
					// DownloadCompleted with the error, on the dispatcher.
					Deployment.Current.Dispatcher.BeginInvoke(() => OnModuleDownloadStateChanged(realModuleName, ModuleDownloadStatus.DownloadCompleted, error));
				}
			}
			catch (Exception e)
			{
				// Failures before queuing, such as in the name lookup, are reported under the
				// friendly name and then rethrown to the caller.
				OnModuleDownloadStateChanged(moduleUrlFriendlyName, ModuleDownloadStatus.DownloadCompleted, e);
				throw;
			}                        
		}
	}
}
