/*
 * Prism region behavior that mirrors a region's active views into the Items of a
 * PrismNavigationSecondaryFrame. HostFrame must be assigned before the behavior is attached. On
 * attach it subscribes to ActiveViews changes and copies the frame's region name into its Name.
 * Each change rebuilds the frame's items from the current active views.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using Microsoft.Practices.Composite.Presentation.Regions;
using PrismExtensions.Navigation;
using PrismExtensions.Navigation.Controls;

namespace PrismExtensions.RegionBehaviors
{
	public class PrismNavigationSecondaryFrameRegionBehavior : RegionBehavior
	{
		public const string BehaviorKey = "PrismNavigationSecondaryFrameRegionBehavior";

		private readonly IPrismViewLoadingService _prismViewLoadingService;
		private readonly IPrismNavigationConfiguration _prismNavigationConfiguration;

		/// <summary>
		/// Must be set before attach, otherwise OnAttach throws InvalidOperationException.
		/// </summary>
		public PrismNavigationSecondaryFrame HostFrame { get; set; }

		public PrismNavigationSecondaryFrameRegionBehavior(IPrismViewLoadingService prismViewLoadingService,
		                                                   IPrismNavigationConfiguration prismNavigationConfiguration)
		{
			_prismViewLoadingService = prismViewLoadingService;
			_prismNavigationConfiguration = prismNavigationConfiguration;
		}

		protected override void OnAttach()
		{
			if (HostFrame == null)
				throw new InvalidOperationException("No HostFrame defined in region.");

			Region.ActiveViews.CollectionChanged += OnActiveViewsChanged;

			// Reads the RegionManager.RegionName attached value from the frame; an empty or
			// missing name leaves Name unchanged.
			var regionName = HostFrame.GetValue(RegionManager.RegionNameProperty) as string;
			if (!string.IsNullOrEmpty(regionName))
				HostFrame.Name = regionName;
		}

		private void OnActiveViewsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Snapshots the active views, then clears the items and re-adds the views in region
			// order, whatever change e reports. The Contains check keeps the same view from being
			// added twice.
			var activeViews = Region.ActiveViews.ToList();

			HostFrame.Items.Clear();

			foreach (var view in activeViews)
			{
				if (!HostFrame.Items.Contains(view))
					HostFrame.Items.Add(view);
			}
		}
	}
}
