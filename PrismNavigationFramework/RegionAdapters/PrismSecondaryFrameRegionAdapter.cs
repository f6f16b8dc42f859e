/*
 * Lets a PrismNavigationSecondaryFrame act as a Prism region target. Adapt attaches the standard
 * behaviors, then adds a PrismNavigationSecondaryFrameRegionBehavior resolved from Unity and
 * pointed at the frame. Regions it creates are AllActiveRegion instances.
 */
using System;
using System.Windows.Controls;
using Microsoft.Practices.Composite.Presentation.Regions;
using Microsoft.Practices.Composite.Regions;
using PrismNavigationFramework.Navigation.Controls;
using PrismNavigationFramework.RegionBehaviors;
using Unity;

namespace PrismNavigationFramework.RegionAdapters
{
	public class PrismSecondaryFrameRegionAdapter : RegionAdapterBase<PrismNavigationSecondaryFrame>
	{
		readonly IUnityContainer _unityContainer;
		public PrismSecondaryFrameRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory, IUnityContainer unityContainer)
			: base(regionBehaviorFactory)
		{
			_unityContainer = unityContainer;
		}

		protected override void Adapt(IRegion region, PrismNavigationSecondaryFrame regionTarget)
		{
			if (regionTarget == null)
				throw new ArgumentNullException("regionTarget");

			base.AttachBehaviors(region, regionTarget);

            // The key check stops a region from getting a second frame behavior, so the first one
            // added keeps its HostFrame.
            if (!region.Behaviors.ContainsKey(PrismNavigationSecondaryFrameRegionBehavior.BehaviorKey))
            {
                var behavior = _unityContainer.Resolve<PrismNavigationSecondaryFrameRegionBehavior>();
                behavior.HostFrame = regionTarget;
            	region.Behaviors.Add(PrismNavigationSecondaryFrameRegionBehavior.BehaviorKey, behavior);
            }
		}

		protected override IRegion CreateRegion()
		{
			return new AllActiveRegion();
		}
	}
}
