using System;

namespace PrismNavigationFramework.MVVM
{
    /// <summary>
    /// <para>Class to centralize registration of views and view models.</para>
    /// <para>To register a view you must use its public type (interface or view), and not the concrete view type,
    /// except when you register an interface/view pair that have already been registered before.</para>
    /// <para>If you register a view multiple times the service will use the first registered view type to resolve the dependencies.</para>
    /// <para><b>Current default naming conventions</b></para>
    /// <para><b>1)</b> if you do not specify the view url, the service will infer it by using the following convention.</para>
    /// <para><b>1.a)</b> ModuleNameView -> /ModuleName/ViewName</para>
    /// <para><b>1.b)</b> ModuleName (without the View keyword) will be registered as ModuleNameModule and also as ModuleName itself and mapped to
    /// (ModuleName.ModuleNameModule).</para>
    /// </summary>
    public interface IViewRegistrationService
    {
        /// <summary>
        /// Registers all the viewmodels that are subclasses of <see cref="ViewModel{T}"/> with their respective views.
        /// </summary>
        /// <param name="assembly">The assembly whose view models are registered.</param>
        void RegisterViewsAndTheirViewModels(System.Reflection.Assembly assembly);

        /// <summary>
        /// Registers a pair view interface/concrete view type to a viewmodel type, and uses a default naming convention to setup url and module name pair information.
        /// </summary>
        /// <param name="viewInterfaceType">The view interface type.</param>
        /// <param name="viewType">The exact view type.</param>
        /// <param name="viewModelType">The concrete type of the viewmodel that handles this view.</param>
        void RegisterViewAndViewModel(Type viewInterfaceType, Type viewType, Type viewModelType);

        /// <summary>
        /// Registers a view to a viewmodel type, and uses a default naming convention to setup url and module name pair information.
        /// </summary>
        /// <param name="viewType">The exact view type or interface type.</param>
        /// <param name="viewModelType">The concrete type of the viewmodel that handles this view.</param>
        void RegisterViewAndViewModel(Type viewType, Type viewModelType);

        /// <summary>
        /// Registers a view to a viewmodel type as well as the friendly url of that view.
        /// </summary>
        /// <param name="viewType">The exact view type or interface type</param>
        /// <param name="viewModelType">The concrete type of the viewmodel that handles this view.</param>
        /// <param name="viewUrl">The view friendly url such as /ModuleName/ViewName.</param>
        void RegisterViewAndViewModel(Type viewType, Type viewModelType, string viewUrl);

        /// <summary>
        /// Same as the Type overload: an interface is mapped to its single implementer, and the url
        /// follows the default naming rule.
        /// </summary>
        void RegisterViewAndViewModel<TViewType, TViewModelType>();
        /// <summary>
        /// Registers the view and view model, then registers the given url for TViewType after the
        /// default one.
        /// </summary>
        void RegisterViewAndViewModel<TViewType, TViewModelType>(string viewUrl);
        /// <summary>
        /// Pairs the interface with an explicitly chosen view type, so no search for an implementer
        /// takes place.
        /// </summary>
        void RegisterViewAndViewModel<TViewInterfaceType, TViewType, TViewModelType>();
        /// <summary>
        /// Registers the url for the concrete view type, since url lookups work on exact view
        /// types.
        /// </summary>
        void RegisterViewAndViewModel(Type viewInterfaceType, Type viewType, Type viewModelType, string viewUrl);
        /// <summary>
        /// Generic form of the four-argument overload; the url is tied to TViewType rather than the
        /// interface.
        /// </summary>
        void RegisterViewAndViewModel<TViewInterfaceType, TViewType, TViewModelType>(string viewUrl);
    }
}
