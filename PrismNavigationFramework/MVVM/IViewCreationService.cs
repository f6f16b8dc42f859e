using System;

namespace PrismNavigationFramework.MVVM
{
    /// <summary>
    /// Interface for a service that creates a view from a view url.
    /// </summary>
    public interface IViewCreationService
    {
        /// <summary>
        /// Creates the View from the View Type. The Type can be the interface view type or the concrete view type,
        /// but if you use the interface view type you must previous register a concrete view type that uses it, whether
        /// by using dependency injection or registering it by method call.
        /// </summary>
        /// <typeparam name="TViewType">The interface view type or concrete view type.</typeparam>
        /// <returns>An instance of the concrete view type to be used.</returns>
        object CreateView<TViewType>();

        /// <summary>
        /// Creates the View from the View Type. The Type can be the interface view type or the concrete view type,
        /// but if you use the interface view type you must previous register a concrete view type that uses it, whether
        /// by using dependency injection or registering it by method call.
        /// </summary>
        /// <param name="viewInterfaceType">The interface view type or concrete view type.</param>
        /// <returns>An instance of the concrete view type to be used.</returns>
        object CreateView(Type viewInterfaceType);

        /// <summary>
        /// Creates the View from the View Name.
        /// </summary>
        /// <param name="viewName">The view name</param>
        /// <returns>An instance of the concrete view type to be used.</returns>
        object CreateView(string viewName);

    }
}
