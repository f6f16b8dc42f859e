/*
 * Region behavior that keeps a secondary frame's Items equal to the region's active views.
 * OnAttach needs HostFrame set first; it subscribes to active-view changes and gives the frame the
 * region name as its Name. PrismNavigationSecondaryFrame.Navigate later passes that Name as the
 * target region.
 */
using System.Linq;
using Microsoft.Practices.Composite.Presentation.Regions;
using PrismNavigationFramework.Navigation;
using PrismNavigationFramework.Navigation.Controls;

namespace PrismNavigationFramework.RegionBehaviors
{
    public class PrismNavigationSecondaryFrameRegionBehavior : RegionBehavior
    {
        public const string BehaviorKey = "PrismNavigationSecondaryFrameRegionBehavior";
        private readonly IPrismViewLoadingService _prismViewLoadingService;
        private readonly IPrismNavigationConfiguration _prismNavigationConfiguration;

        public PrismNavigationSecondaryFrame HostFrame { get; set; }

        public PrismNavigationSecondaryFrameRegionBehavior(IPrismViewLoadingService prismViewLoadingService, IPrismNavigationConfiguration prismNavigationConfiguration)
        {
            _prismViewLoadingService = prismViewLoadingService;
            _prismNavigationConfiguration = prismNavigationConfiguration;
        }

        protected override void OnAttach()
        {
            if (HostFrame == null)
            {
                throw new System.InvalidOperationException("No HostFrame defined in region.");
            }

            Region.ActiveViews.CollectionChanged += OnActiveViewsChanged;
            // If the frame has no attached region name, it keeps whatever Name it already had.
            var frameName = HostFrame.GetValue(RegionManager.RegionNameProperty) as string;
            if (!string.IsNullOrEmpty(frameName))
                HostFrame.Name = frameName;
        }

        private void OnActiveViewsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The active views are copied to a list, Items is cleared and every view is added
            // back. Items is rebuilt in full on each change, whatever kind of change it was, and
            // the Contains check skips a view that appears twice.
            var addedItems = Region.ActiveViews.ToList();

            HostFrame.Items.Clear();

            foreach (var item in addedItems)
            {
                if (!HostFrame.Items.Contains(item))
                {
                    HostFrame.Items.Add(item);
                }
            }
        }
    }
}
