/*
 * Carries one module's download status and its real and url friendly names to
 * ModuleDownloadStateChanged handlers. ThereWereErrors is derived and is true only when Error is
 * set.
 */
using System;

namespace PrismNavigationFramework.Infrastructure
{
    public class ModuleDownloadStateChangedEventArgs : EventArgs
    {
        public ModuleDownloadStatus ModuleDownloadStatus { get; set; }

        public string ModuleUrlFriendlyName { get; set; }

        public string ModuleName { get; set; }

        public bool ThereWereErrors
        {
            get
            {
                return (Error != null);
            }
        }

        public Exception Error { get; set; }
    }
}
