using PrismNavigationFramework.MVVM;

namespace PrismNavigationFramework.Navigation
{
    /// <summary>
    /// Interface that centralizes the loading of views using Prism.
    /// </summary>
    public interface IPrismViewLoadingService
    {
        /// <summary>
        /// Holds the url shown in the main region, which lets the service tell whether a url still
        /// needs loading.
        /// </summary>
        string CurrentMainRegionUrl { get; set; }

        /// <summary>
        /// Determines whether a url address needs to be loaded in the specified <paramref name="url"/>.
        /// For instance: if the url is accessible it will returns false.
        /// </summary>
        /// <param name="url">The url being inspected.</param>
        /// <returns>True or false depending on whether the <paramref name="url"/> needs to be loaded in the main region.</returns>
        bool UrlNeedsToBeLoadedToMainRegion(string url);

        /// <summary>
        /// Loads the view specified by a <paramref name="path"/> to a specified region.
        /// </summary>
        /// <param name="path">The view path.</param>
        /// <param name="regionName">The name of the region where the view will be displayed.</param>
        void LoadUrlToRegion(string path, string regionName);

        /// <summary>
        /// Loads the view specified by a view Type to a specified region.
        /// </summary>
        /// <param name="viewType">The view type.</param>
        /// <param name="regionName">The name of the region where the view will be displayed.</param>
        void LoadViewToRegion(System.Type viewType, string regionName);

        /// <summary>
        /// Loads the view specified by a view Type to a specified region.
        /// </summary>
        /// <param name="viewType">The view type.</param>
        /// <param name="initializationData">The initialization data for the view.</param>
        void LoadViewToRegion(System.Type viewType, ViewInitializationData initializationData);

        /// <summary>
        /// Loads the view specified by a view Type to a specified region.
        /// </summary>
        /// <typeparam name="TViewType">The view type.</typeparam>
        /// <param name="regionName">The name of the region where the view will be displayed.</param>
        void LoadViewToRegion<TViewType>(string regionName);

        /// <summary>
        /// Loads the view specified by a view Type to a specified region.
        /// </summary>
        /// <typeparam name="TViewType">The view type.</typeparam>
        /// <param name="initializationData">The initialization data for the view.</param>
        void LoadViewToRegion<TViewType>(ViewInitializationData initializationData);

        /// <summary>
        /// Unloads the view from the region.
        /// </summary>
        /// <param name="regionName">The name of the region that contains the view.</param>
        /// <param name="view">The loaded view.</param>
        void UnloadViewFromRegion(string regionName, object view);
    }
}
