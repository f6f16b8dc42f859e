/*
 * Items control that, when asked to navigate, passes the uri's original string to the view-loading
 * service with its own Name as the region. The loaded view therefore lands in the region this
 * frame hosts.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using CommonServiceLocator;
using PrismNavigationFramework.Navigation;

namespace PrismNavigationFramework.Navigation.Controls
{
    public class PrismNavigationSecondaryFrame : ItemsControl, INavigate
    {
        static bool IsDesignTime
        {
            get
            {
                return DesignerProperties.IsInDesignTool;
            }
        }

        static IPrismViewLoadingService PrismViewLoadingService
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

        public bool Navigate(Uri source)
        {
            PrismViewLoadingService.LoadUrlToRegion(source.OriginalString, Name);
            // Returns true straight away; the load itself is handled by the service.
            return true;
        }
    }
}
