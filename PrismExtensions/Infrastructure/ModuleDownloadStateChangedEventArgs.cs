/*
 * Describes one module download status change; ThereWereErrors is derived and true exactly when
 * Error is set.
 */
using System;

namespace PrismExtensions.Infrastructure
{
	public class ModuleDownloadStateChangedEventArgs : EventArgs
	{
		public ModuleDownloadStatus ModuleDownloadStatus { get; set;}
		public string ModuleUrlFriendlyName { get; set; }
		public string ModuleName { get; set;}
		public bool ThereWereErrors { get { return (Error != null);} }
		public Exception Error { get; set; }
	}
}
