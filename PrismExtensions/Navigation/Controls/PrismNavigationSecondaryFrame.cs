using System;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows;
using System.Windows.Browser;
using Microsoft.Practices.ServiceLocation;

namespace PrismExtensions.Navigation.Controls
{
	/// <summary>
	/// An invisible, zero-sized placeholder that a region adapter uses to host secondary views.
	/// Items are filled by the region behavior; Navigate loads a URL into the region named like
	/// this frame.
	/// </summary>
	public class PrismNavigationSecondaryFrame : ItemsControl, INavigate, INotifyPropertyChanged
	{
		public PrismNavigationSecondaryFrame()
        {
        	// Zero size means the frame takes no layout space of its own.
        	Width = 0;
			Height = 0;
        }

		private static bool IsDesignTime {
			get { return DesignerProperties.IsInDesignTool; }
		}

		/// <summary>
		/// Looked up on every access; in the designer it is null, so no service locator is touched
		/// there.
		/// </summary>
		private static IPrismViewLoadingService PrismViewLoadingService {
			get {
				if (IsDesignTime)
					return null;
				return ServiceLocator.Current.GetInstance<IPrismViewLoadingService>();
			}
		}

		public bool Navigate(Uri source)
		{
			// Name is the target region, set from the region name when the behavior attaches.
			PrismViewLoadingService.LoadUrlToRegion(source.OriginalString, Name);	
			return true;
		}

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaiseNotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }	
}
