using System;

namespace PrismNavigationFramework.Navigation
{
    /// <summary>
    /// Service that centralizes the registration of view urls and view types.
    /// </summary>
    public interface IViewToUrlMappingRegistrationService
    {
        /// <summary>
        /// Registers the view url using a view type.
        /// </summary>
        /// <param name="viewType">Exact registered view type, do not use any abstraction type (such as interface).</param>
        /// <param name="url">The url that will be registered to the view type.</param>
        void RegisterViewUrl(Type viewType, string url);

        /// <summary>
        /// Registers the view url using a version.
        /// </summary>
        /// <typeparam name="TViewType">Exact registered view type, do not use any abstraction type (such as interface).</typeparam>
        /// <param name="url">The url that will be registered to the view type..</param>
        void RegisterViewUrl<TViewType>(string url);

        /// <summary>
        /// Gets the view url by the registered type.
        /// </summary>
        /// <param name="viewType">The registered type.</param>
        /// <returns>The url that points to the view, or null if the view is not registered.</returns>
        string GetViewUrl(Type viewType);
    }
}
