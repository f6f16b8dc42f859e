namespace PrismNavigationFramework.MVVM
{
    /// <summary>
    /// Interface to initialize a view.
    /// </summary>
    public interface IViewInitializationService
    {
        /// <summary>
        /// Initializes the view with the specified raw view initialization data and an explicit region.
        /// </summary>
        /// <param name="view">The view to be initialized.</param>
        /// <param name="regionName">The region name. This will be automatically added to the initialization data.</param>
        /// <param name="rawInitializationData">The raw initialization data.</param>
        /// <returns>The view.</returns>
        object InitializeView(object view, string regionName, string rawInitializationData);

        /// <summary>
        /// Initializes the view with the specified view initialization data. Note that if the <see cref="ViewInitializationData.RegionName"/> is blank, then the
        /// region initialization will use the <see cref="Navigation.IPrismNavigationConfiguration"/> default region, and won't be able to unload the views.   
        /// </summary>
        /// <param name="view">The view to be initialized.</param>
        /// <param name="initializationData">The initialization data.</param>
        /// <returns>The view.</returns>
        object InitializeView(object view, ViewInitializationData initializationData);
    }
}
