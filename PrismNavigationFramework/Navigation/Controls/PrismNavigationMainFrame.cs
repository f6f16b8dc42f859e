/*
 * Frame control that ties the host's navigation state to the main region. When it loads, it
 * subscribes a static handler to the host's NavigationStateChanged event. It then loads the
 * configured default module and view if the state is empty, or loads the current state if that
 * differs from the URL the loading service last put in the main region. Navigate only writes the
 * host state, and the event handler then routes the new URL into LoadUrlToRegion. Services come
 * from ServiceLocator on every access and are null at design time, which is why the constructor
 * skips the subscription there.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using CommonServiceLocator;

namespace PrismNavigationFramework.Navigation.Controls
{
    public class PrismNavigationMainFrame : TransitionContentControl, INavigate
    {
        public PrismNavigationMainFrame()
        {
            if(IsDesignTime)
                return;
            Loaded += PrismNavigationFrame_Loaded;
        }

        private static void PrismNavigationFrame_Loaded(object sender, RoutedEventArgs e)
        {
            // This is a static handler: it is taken off before it is added, so a frame loaded
            // more than once stays subscribed once.
            Application.Current.Host.NavigationStateChanged -= OnNavigationStateChanged;
            Application.Current.Host.NavigationStateChanged += OnNavigationStateChanged;
            if(string.IsNullOrEmpty(Application.Current.Host.NavigationState))
            {
                // Example: default module "Home" and default view "Start" give "/Home/Start".
                NavigationStateChanged(string.Format("/{0}/{1}", PrismNavigationConfiguration.DefaultModuleName, PrismNavigationConfiguration.DefaultViewName));
            }
            else if(Application.Current.Host.NavigationState.ToLower() != PrismViewLoadingService.CurrentMainRegionUrl.ToLower())
            {
                NavigationStateChanged(Application.Current.Host.NavigationState);
            }
        }

        private static void NavigationStateChanged(string newUrl)
        {
            // PrismViewLoadingService sets CurrentMainRegionUrl before it writes NavigationState.
            // When that write raises this event, the two URLs match and the view is not loaded a
            // second time.
            if(newUrl.ToLower() != PrismViewLoadingService.CurrentMainRegionUrl.ToLower())
                PrismViewLoadingService.LoadUrlToRegion(newUrl, PrismNavigationConfiguration.MainRegionName);
        }

        private static void OnNavigationStateChanged(object sender, NavigationStateChangedEventArgs e)
        {
            NavigationStateChanged(e.NewNavigationState);
        }

        private static bool IsDesignTime
        {
            get { return DesignerProperties.IsInDesignTool; }
        }

        private static IPrismViewLoadingService PrismViewLoadingService
        {
            // Each access performs a fresh ServiceLocator lookup, and nothing is cached.
            get { return !IsDesignTime ? ServiceLocator.Current.GetInstance<IPrismViewLoadingService>() : null; }
        }

        private static IPrismNavigationConfiguration PrismNavigationConfiguration
        {
            get { return !IsDesignTime ? ServiceLocator.Current.GetInstance<IPrismNavigationConfiguration>() : null; }
        }

        #region Implementation of INavigate

        /// <summary>
        /// The return value is always true. The view is loaded by OnNavigationStateChanged when the
        /// host reports the new state.
        /// </summary>
        public bool Navigate(Uri source)
        {
            Application.Current.Host.NavigationState = source.OriginalString;

            return true;
        }

        #endregion
    }
}
