using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using CommonServiceLocator;

namespace PrismNavigationFramework.Navigation
{
    /// <summary>
    /// Invisible control that binds the browser address fragment to the main region; only one may
    /// exist per application.
    /// </summary>
    public class PrismNavigation : ItemsControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Counted even in the designer; an instance that leaves the visual tree is no longer
        /// counted until it is loaded again, so only a second live instance throws.
        /// </summary>
        private static int _instances;

        private bool _unloaded;

        static bool IsDesignTime
        {
            get
            {
                return DesignerProperties.IsInDesignTool;
            }
        }

        /// <summary>
        /// Resolved on each access and null in the designer, so members that use it must not run at
        /// design time.
        /// </summary>
        private IPrismViewLoadingService PrismViewLoadingService
        {
            get
            {
                if (IsDesignTime)
                {
                    return null;
                }

                return ServiceLocator.Current.GetInstance<IPrismViewLoadingService>();
            }
        }

        private IPrismNavigationConfiguration PrismNavigationConfiguration
        {
            get
            {
                if (IsDesignTime)
                {
                    return null;
                }

                return ServiceLocator.Current.GetInstance<IPrismNavigationConfiguration>();
            }
        }

        public PrismNavigation()
        {
            Width = 0;
            Height = 0;
            _instances++;
            if (_instances > 1)
            {
                throw new Exception("You should not have more than one PrismNavigation instance in your application.");
            }

            // This is just so during designtime these elements don't call services that only run in Runtime.
            if (IsDesignTime)
            {
                return;
            }

            Loaded += PrismNavigationLoaded;
            Unloaded += PrismNavigationUnloaded;
        }

        public string DefaultApplicationUrl { get; set; }

        /// <summary>
        /// Subscribes to fragment changes, then handles the fragment that was present when the
        /// control loaded.
        /// </summary>
        private void PrismNavigationLoaded(object sender, RoutedEventArgs e)
        {
            if (_unloaded)
            {
                _unloaded = false;
                _instances++;
            }

            Application.Current.Host.NavigationStateChanged += HostNavigationStateChanged;

            if (string.IsNullOrEmpty(Application.Current.Host.NavigationState))
            {
                if (!string.IsNullOrEmpty(DefaultApplicationUrl))
                {
                    // Setting NavigationState raises NavigationStateChanged, and that handler
                    // performs the initial load; the same holds for the default module and view
                    // address below.
                    Application.Current.Host.NavigationState = DefaultApplicationUrl;
                }
                else
                {
                    // With no DefaultApplicationUrl, builds "/Module/View" from the configuration,
                    // e.g. "/Home/Start".
                    Application.Current.Host.NavigationState = string.Format("/{0}/{1}", PrismNavigationConfiguration.DefaultModuleName, PrismNavigationConfiguration.DefaultViewName);
                }
            }
            else
            {
                // We don't really need to load these views if the MainFrame is going to load the exact same view.
                if (Application.Current.Host.NavigationState != PrismViewLoadingService.CurrentMainRegionUrl)
                {
                    NavigationStateChanged(Application.Current.Host.NavigationState);    
                }
            }
        }

        /// <summary>
        /// Leaving the visual tree releases this instance's count and its fragment subscription;
        /// loading again takes both back.
        /// </summary>
        private void PrismNavigationUnloaded(object sender, RoutedEventArgs e)
        {
            _unloaded = true;
            _instances--;
            Application.Current.Host.NavigationStateChanged -= HostNavigationStateChanged;
        }

        public string MainRegionName
        {
            get
            {
                return PrismNavigationConfiguration.MainRegionName;
            }
            set
            {
                // The configuration is unavailable at design time, so a MainRegionName set in XAML
                // is dropped there.
                if (IsDesignTime)
                {
                    return;
                }

                PrismNavigationConfiguration.MainRegionName = value;
            }
        }

        private void NavigationStateChanged(string newUrl)
        {
            LoadUrlToRegion(newUrl, MainRegionName);
        }

        private void LoadUrlToRegion(string newUrl, string regionName)
        {
            PrismViewLoadingService.LoadUrlToRegion(newUrl, regionName);
        }

        /// <summary>
        /// Every fragment change, including back and forward in the browser, loads into the main
        /// region, unless it is what the main region already shows.
        /// </summary>
        void HostNavigationStateChanged(object sender, NavigationStateChangedEventArgs e)
        {
            if (PrismViewLoadingService.UrlNeedsToBeLoadedToMainRegion(e.NewNavigationState))
            {
                LoadUrlToRegion(e.NewNavigationState, MainRegionName);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaiseNotifyPropertyChanged(string propertyName)
        {
            var source = PropertyChanged;
            if (source != null)
            {
                source(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
