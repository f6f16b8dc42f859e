/*
 * Contract for loading views into Prism regions by URL or by view type, with optional
 * initialization data. It also tracks the main region's current URL and removes a given view from
 * a region.
 */
using System;
using PrismExtensions.MVVM;

namespace PrismExtensions.Navigation
{
	public interface IPrismViewLoadingService
	{
		string CurrentMainRegionUrl { get; set; }

		bool UrlNeedsToBeLoadedToMainRegion(string url);
		void LoadUrlToRegion(string path, string regionName);
		void LoadViewToRegion(Type viewType, string regionName);
		void LoadViewToRegion(Type viewType, ViewInitializationData initializationData);
		void LoadViewToRegion<TViewType>(string regionName);
		void LoadViewToRegion<TViewType>(ViewInitializationData initializationData);

		void UnloadViewFromRegion(string regionName, object view);

	}
}
