/*
 * Prism region adapter for PrismNavigationMainFrame. It creates a SingleActiveRegion, so the frame
 * shows one active view at a time. In Adapt it first attaches behaviors declared in XAML. It then
 * adds a PrismNavigationMainFrameRegionBehavior resolved from Unity and bound to the frame, unless
 * a behavior under that key is already present.
 */
using System;
using Microsoft.Practices.Composite.Presentation.Regions;
using Microsoft.Practices.Composite.Regions;
using Unity;
using PrismNavigationFramework.RegionBehaviors;
using PrismNavigationFramework.Navigation.Controls;

namespace PrismNavigationFramework.RegionAdapters
{
    public class PrismMainFrameRegionAdapter : RegionAdapterBase<PrismNavigationMainFrame>
    {
        private readonly IUnityContainer _unityContainer;

        public PrismMainFrameRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory, IUnityContainer unityContainer )
            : base (regionBehaviorFactory)
        {
            _unityContainer = unityContainer;
        }

        #region Overriden Methods

        protected override void Adapt(IRegion region, PrismNavigationMainFrame regionTarget)
        {
            if (regionTarget == null)
            {
                throw new ArgumentNullException("regionTarget");
            }

            // This will add any behaviors specified in XAML
            base.AttachBehaviors(region, regionTarget);

            // The key check keeps a behavior that XAML or an earlier step registered under the
            // same key instead of adding a second one.
            if (!region.Behaviors.ContainsKey(PrismNavigationMainFrameRegionBehavior.BehaviorKey))
            {
                var behavior = _unityContainer.Resolve<PrismNavigationMainFrameRegionBehavior>();
                // The behavior's OnAttach throws when HostFrame is null, so the frame is assigned
                // before the behavior is added to the region.
                behavior.HostFrame = regionTarget;
                region.Behaviors.Add(PrismNavigationMainFrameRegionBehavior.BehaviorKey, behavior);
            }
        }

        protected override IRegion CreateRegion()
        {
            return new SingleActiveRegion();
        }

        #endregion
    }
}
