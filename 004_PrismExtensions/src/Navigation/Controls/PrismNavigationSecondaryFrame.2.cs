using System;
using System.ComponentModel;
using System.Windows.Controls;
using Microsoft.Practices.ServiceLocation;

namespace PrismExtensions.Navigation.Controls
{
	/// <summary>
	/// Items are filled by the region behavior; Navigate loads a URL into the region named like
	/// this frame.
	/// </summary>
	public class PrismNavigationSecondaryFrame : ItemsControl, INavigate
	{
		private static bool IsDesignTime {
			get { return DesignerProperties.IsInDesignTool; }
		}

		/// <summary>
		/// Looked up on every access; in the designer it is null, so no service locator is touched
		/// there.
		/// </summary>
		private static IPrismViewLoadingService _prismViewLoadingService {
			get {
				if (IsDesignTime)
					return null;
				return ServiceLocator.Current.GetInstance<IPrismViewLoadingService>();
			}
		}

		public bool Navigate(Uri source)
		{
			// Name is the target region, set from the region name when the behavior attaches.
			_prismViewLoadingService.LoadUrlToRegion(source.OriginalString, Name);	
			return true;
		}
	}
}
