using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Microsoft.Practices.ServiceLocation;

namespace PrismExtensions.Navigation
{
	public class PrismNavigation : ItemsControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Counts constructions across the whole app domain; an instance that leaves the visual tree
		/// is no longer counted until it is loaded again.
		/// </summary>
		private static int _instances = 0;
		private bool _unloaded;
		static bool IsDesignTime
		{
			get { return DesignerProperties.IsInDesignTool; }
		}
		IPrismViewLoadingService PrismViewLoadingService
		{
			get
			{
				if (IsDesignTime) return null;
				return ServiceLocator.Current.GetInstance<IPrismViewLoadingService>();
			}
		}
		IPrismNavigationConfiguration PrismNavigationConfiguration
		{
			get
			{
				if (IsDesignTime) return null;
				return ServiceLocator.Current.GetInstance<IPrismNavigationConfiguration>();
			}
		}
		public PrismNavigation()
		{
			// Zero size keeps this host control from taking up layout space.
			Width = 0;
			Height = 0;
			_instances++;
			if(_instances > 1)
			{
				// A second live instance throws.
				throw new Exception("You should not have more than one PrismNavigation instance in your application.");
			}

			if(IsDesignTime)
			{
				
			}
			else
			{
				// The host is only touched once the control is loaded, and never in the designer.
				Loaded += PrismNavigationLoaded;
				Unloaded += PrismNavigationUnloaded;
			}
		}

		public string DefaultApplicationUrl { get; set; }

		void PrismNavigationLoaded(object sender, RoutedEventArgs e)
		{
			if (_unloaded)
			{
				_unloaded = false;
				_instances++;
			}
			Application.Current.Host.NavigationStateChanged += HostNavigationStateChanged;

			// client application: navigate to default page
			if (string.IsNullOrEmpty(Application.Current.Host.NavigationState))
			{
				// With an empty fragment the app navigates to DefaultApplicationUrl if set, else
				// to "/{DefaultModuleName}/{DefaultViewName}". That assignment raises
				// NavigationStateChanged, which loads the view.
				if (!string.IsNullOrEmpty(DefaultApplicationUrl))
				{
					Application.Current.Host.NavigationState = DefaultApplicationUrl;
				}
				else
				{
					Application.Current.Host.NavigationState = string.Format("/{0}/{1}", PrismNavigationConfiguration.DefaultModuleName, PrismNavigationConfiguration.DefaultViewName);
				}
			}

				// pop-out client application: load newly-navigated-to page
			else if (Application.Current.Host.NavigationState != PrismViewLoadingService.CurrentMainRegionUrl)
			{
				// A fragment present at start-up raises no change event, so it is loaded here
				// unless it is already what the main region shows.
				NavigationStateChanged(Application.Current.Host.NavigationState);
			}
		}

		// Leaving the visual tree releases the count and the fragment subscription; Loaded takes
		// both back.
		void PrismNavigationUnloaded(object sender, RoutedEventArgs e)
		{
			_unloaded = true;
			_instances--;
			Application.Current.Host.NavigationStateChanged -= HostNavigationStateChanged;
		}

		public string MainRegionName
		{
			// Reads and writes go to the shared configuration singleton, not to this control.
			get { return PrismNavigationConfiguration.MainRegionName; }
			set
			{
				if(IsDesignTime)
				{
				}
				else
				{
					PrismNavigationConfiguration.MainRegionName = value;
				} 
			}
		}

		void NavigationStateChanged(string newUrl)
		{
			LoadUrlToRegion(newUrl, MainRegionName);
		}

		void LoadUrlToRegion(string newUrl, string regionName)
		{
			PrismViewLoadingService.LoadUrlToRegion(newUrl, regionName);			
		}

		void HostNavigationStateChanged(object sender, NavigationStateChangedEventArgs e)
		{
			// An address the loading service set for the view it shows is not loaded again.
			if (PrismViewLoadingService.UrlNeedsToBeLoadedToMainRegion(e.NewNavigationState))
			{
				LoadUrlToRegion(e.NewNavigationState, MainRegionName);
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void RaiseNotifyPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
