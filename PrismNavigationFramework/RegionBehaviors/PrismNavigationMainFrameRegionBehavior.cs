/*
 * Region behavior that keeps the frame's Content equal to the region's last active view. When it
 * attaches, it also copies the frame's region name onto the frame's Name and into the navigation
 * configuration as the main region name. Because PrismViewLoadingService and
 * PrismNavigationMainFrame read that configured name, this attachment decides which region counts
 * as the main one.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Composite.Presentation.Regions;
using PrismNavigationFramework.Navigation;
using PrismNavigationFramework.Navigation.Controls;

namespace PrismNavigationFramework.RegionBehaviors
{
    public class PrismNavigationMainFrameRegionBehavior : RegionBehavior
    {
        public const string BehaviorKey = "PrismNavigationMainFrameRegionBehavior";
        private readonly IPrismNavigationConfiguration _prismNavigationConfiguration;

        public PrismNavigationMainFrameRegionBehavior(IPrismNavigationConfiguration prismNavigationConfiguration)
        {
            _prismNavigationConfiguration = prismNavigationConfiguration;
        }

        public PrismNavigationMainFrame HostFrame { get; set; }

        protected override void OnAttach()
        {
            if (HostFrame == null)
            {
                throw new InvalidOperationException("No HostFrame defined in region.");
            }
            // Subscribing before the name is read means later activations drive the frame's
            // content from now on.
            Region.ActiveViews.CollectionChanged += OnActiveViewsChanged;
            // Reads the RegionManager.RegionName attached property set on the frame. A frame
            // without it leaves Name and the configured main region name unchanged.
            var regionName = HostFrame.GetValue(RegionManager.RegionNameProperty) as string;
            // I think, since the "hosting" control is not really a control, but just a Frame with behavior, the naming happens here.
            if (!string.IsNullOrEmpty(regionName))
            {
                HostFrame.Name = regionName;
                _prismNavigationConfiguration.MainRegionName = regionName;
            }
        }

        private void OnActiveViewsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // LastOrDefault gives null when no view is active, which clears the frame. Setting
            // Content starts TransitionContentControl's animation between the old and new view.
            var viewToDisplay = Region.ActiveViews.LastOrDefault();
            HostFrame.Content = viewToDisplay;
        }
    }
}
