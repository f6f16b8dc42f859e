using System;
using System.Linq;
using Microsoft.Practices.Composite.Modularity;
using Unity;
using PrismNavigationFramework.Infrastructure;
using PrismNavigationFramework.Navigation;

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
    public class ViewRegistrationService : IViewRegistrationService
    {
        /// <summary>
        /// Default constructor for the View Registration Service. Contains all the services needed to resolve its dependencies.
        /// </summary>
        /// <param name="unityContainer">The application unity container through which the objects will be created.</param>
        /// <param name="viewToUrlMappingService">The service that map a view address (url) to the real physical view.</param>
        /// <param name="moduleNamesRegistrationService">The module registration service.</param>
        public ViewRegistrationService(IUnityContainer unityContainer, IViewToUrlMappingRegistrationService viewToUrlMappingService, IModuleNamesRegistrationService moduleNamesRegistrationService)
        {
            _unityContainer = unityContainer;
            _viewToUrlMappingService = viewToUrlMappingService;
            _moduleNamesRegistrationService = moduleNamesRegistrationService;
        }

        #region RegisterViewsUrlAndViewsModuleNameFriendlyNames

        /// <summary>
        /// Registers the view associated with the <paramref name="viewType"/>, to a default view path: /Module(minus the Module keyword)/View(minus the View keyword).
        /// </summary>
        /// <param name="viewType">The view type</param>
        private void RegisterDefaultViewPath(Type viewType)
        {
            if (viewType == null)
            {
                throw new InvalidOperationException("You cannot register Default View Path for null type.");
            }
            // The short assembly name and the type name drive the default url, so an assembly
            // "Sales.OrdersModule" with view "OrderListView" maps to "/Sales.Orders/OrderList".
            string viewAssemblyFullName = viewType.Assembly.FullName;
            // An interface is swapped for its single implementing type, because the url is
            // registered against the concrete view type.
            if (viewType.IsInterface)
            {
                viewType = FindTypeImplementingInterface(viewType);
            }
            

            if (!string.IsNullOrEmpty(viewAssemblyFullName))
            {
                // An assembly full name always carries a comma before the version part, so the
                // text up to the first comma is the short assembly name.
                int indexOfCommaSeparator = viewAssemblyFullName.IndexOf(",");
                string assemblyName = viewAssemblyFullName.Substring(0, indexOfCommaSeparator);
                // Replace drops every "Module" and "View", not just a suffix, so
                // "ModuleViewerView" becomes "er".
                string assemblyNameWithoutModuleKeyword = assemblyName.Replace("Module", "");
                string viewNameWithoutViewKeyword = viewType.Name.Replace("View", "");
                string defaultViewUrl = string.Format("/{0}/{1}", assemblyNameWithoutModuleKeyword, viewNameWithoutViewKeyword);
                _viewToUrlMappingService.RegisterViewUrl(viewType, defaultViewUrl);
            }
        }

        /// <summary>
        /// Registers the view module name and its default url friendly name.
        /// I.e: If you register the ModuleName.HomeModule view, the AddressableViewRegistrationService will register that Module with
        /// AssemblyName "ModuleName.HomeModule", "ModuleName" and "Home".
        /// </summary>
        /// <param name="viewType">The view type</param>
        private void RegisterViewsModuleDefaultUrlFriendlyNames(Type viewType)
        {
            // Only the first IModule type in the view's assembly is mapped, so an assembly holding
            // several modules maps every friendly name to just one of them.
            string viewAssemblyFullName = viewType.Assembly.FullName;
            if (!string.IsNullOrEmpty(viewAssemblyFullName))
            {
                Type[] allTypesInViewsAssembly = viewType.Assembly.GetTypes();
                Type typeImplementingIModule = allTypesInViewsAssembly.Where(p => typeof(IModule).IsAssignableFrom(p)).FirstOrDefault();
                // Assemblies without an IModule type register no module names, and the default
                // view url still stands.
                if (typeImplementingIModule == null)
                {
                    return;
                }
                string realModuleName = typeImplementingIModule.FullName;

                int indexOfCommaSeparator = viewAssemblyFullName.IndexOf(",");
                string assemblyName = viewAssemblyFullName.Substring(0, indexOfCommaSeparator);
                string assemblyNameWithoutModuleKeyword = assemblyName.Replace("Module", "");

                // Both "XModule" and "X" map to the module's full type name, so a url can use
                // either form.
                _moduleNamesRegistrationService.RegisterModuleName(assemblyName, realModuleName);
                _moduleNamesRegistrationService.RegisterModuleName(assemblyNameWithoutModuleKeyword, realModuleName);
            }
        }

        /// <summary>
        /// Registers the view module name and its view unameAddress, namely /ViewsAssemblyNameWithoutModuleKeyword/ViewTypeNameWithoutViewKeyword,
        /// and it also registers the url friendly module name (that is also discovered from the view assembly name).
        /// </summary>
        /// <param name="viewType">The view type</param>
        private void RegisterViewsDefaultUrlAndItsModuleDefaultUrlFriendlyNames(Type viewType)
        {
            // The url is registered before the module names, so it is kept even if module lookup
            // finds no IModule.
            RegisterDefaultViewPath(viewType);
            RegisterViewsModuleDefaultUrlFriendlyNames(viewType);
        }


        #endregion

        /// <summary>
        /// Walks up the base types and returns the closed ViewModel&lt;T&gt; type, or null when the
        /// type does not derive from ViewModel&lt;&gt;.
        /// </summary>
        private Type FindGenericSubclassViewModelType(Type type)
        {
            // Loop until we find the base-class that inherits ViewModel<>, 
            while ((type != typeof(object) && type != null))
            {
                Type genericType = type.IsGenericType ? type.GetGenericTypeDefinition() : type;
                if (typeof(ViewModel<>) == genericType)
                {
                    return type;
                }

                type = type.BaseType;
            }

            return null;
        }

        /// <summary>
        /// Registers all the viewmodels that are subclasses of <see cref="ViewModel{T}"/> with their respective views.
        /// </summary>
        public void RegisterViewsAndTheirViewModels(System.Reflection.Assembly assembly)
        {
            // Scans the assembly the module passes in, the one holding its view models.
            var types = assembly.GetTypes().Where(p => typeof(IAcceptView).IsAssignableFrom(p));

            foreach (Type type in types)
            {
                Type viewModelType = FindGenericSubclassViewModelType(type);

                if (viewModelType != null)
                {
                    // The generic argument of ViewModel<T> is taken as the view interface and the
                    // subclass itself as the view model.
                    RegisterViewAndViewModel(viewModelType.GetGenericArguments()[0], type);
                }
            }
        }

        /// <summary>
        /// Maps the interface to the concrete view and ViewModel&lt;interface&gt; to the view
        /// model; the default url is registered for the concrete view type.
        /// </summary>
        public void RegisterViewAndViewModel(Type viewInterfaceType, Type viewType, Type viewModelType)
        {
            _unityContainer.RegisterType(viewInterfaceType, viewType);
            var genericViewModelType = typeof(ViewModel<>).MakeGenericType(viewInterfaceType);
            _unityContainer.RegisterType(genericViewModelType, viewModelType);
            RegisterViewsDefaultUrlAndItsModuleDefaultUrlFriendlyNames(viewType);
        }

        /// <summary>
        /// Exactly one implementer must exist in the interface's own assembly; zero or more than
        /// one throws.
        /// </summary>
        private static Type FindTypeImplementingInterface(Type interfaceThatNeedsToBeImplemented)
        {
            if (interfaceThatNeedsToBeImplemented.IsInterface)
            {
                var viewTypes = interfaceThatNeedsToBeImplemented.Assembly.GetTypes().Where(
                    p => p != interfaceThatNeedsToBeImplemented && interfaceThatNeedsToBeImplemented.IsAssignableFrom(p)).ToList();

                if (!viewTypes.Any())
                {
                    throw new InvalidOperationException(string.Format("Cannot find type implementing interface {0}", interfaceThatNeedsToBeImplemented.Name));
                }

                if (viewTypes.Count > 1)
                {
                    throw new InvalidOperationException(string.Format("More than one type is implementing {0} interface in Assembly {1}.", interfaceThatNeedsToBeImplemented.Name, interfaceThatNeedsToBeImplemented.Assembly.GetName()));
                }

                return viewTypes.First();
            }

            throw new InvalidOperationException(string.Format("Type {0} is not Interface.", interfaceThatNeedsToBeImplemented.Name));
        }

        public void RegisterViewAndViewModel(Type viewType, Type viewModelType)
        {
            // Stays null for a concrete view, so the extra ViewModel<concrete> registration runs
            // only for interfaces.
            Type concreteViewType = null;
            if (viewType.IsInterface)
            {
                concreteViewType = FindTypeImplementingInterface(viewType);
                _unityContainer.RegisterType(viewType, concreteViewType);
            }
            else
            {
                _unityContainer.RegisterType(viewType);
            }

            Type genericViewModelType = typeof(ViewModel<>).MakeGenericType(viewType);
            _unityContainer.RegisterType(genericViewModelType, viewModelType);

            if (concreteViewType != null)
            {
                // Registering ViewModel<concrete> as well lets a lookup by either the interface or
                // the concrete type find the view model.
                genericViewModelType = typeof (ViewModel<>).MakeGenericType(concreteViewType);
                _unityContainer.RegisterType(genericViewModelType, viewModelType);
            }

            RegisterViewsDefaultUrlAndItsModuleDefaultUrlFriendlyNames(viewType);
        }

        public void RegisterViewAndViewModel(Type viewType, Type viewModelType, string viewUrl)
        {
            RegisterViewAndViewModel(viewType, viewModelType);
            // Runs after the default url registration, so the explicit url is the one registered
            // last.
            _viewToUrlMappingService.RegisterViewUrl(viewType, viewUrl);
        }

        public void RegisterViewAndViewModel<TViewType, TViewModelType>()
        {
            RegisterViewAndViewModel(typeof(TViewType), typeof(TViewModelType));
        }

        public void RegisterViewAndViewModel<TViewType, TViewModelType>(string viewUrl)
        {
            RegisterViewAndViewModel(typeof(TViewType), typeof(TViewModelType), viewUrl);
        }

        public void RegisterViewAndViewModel<TViewInterfaceType, TViewType, TViewModelType>()
        {
            RegisterViewAndViewModel(typeof(TViewInterfaceType), typeof(TViewType), typeof(TViewModelType));
        }

        public void RegisterViewAndViewModel(Type viewInterfaceType, Type viewType, Type viewModelType, string viewUrl)
        {
            RegisterViewAndViewModel(viewInterfaceType, viewType, viewModelType);
            // The explicit url is registered for the concrete view type after the default url is
            // derived from it.
            _viewToUrlMappingService.RegisterViewUrl(viewType, viewUrl);
        }
        
        public void RegisterViewAndViewModel<TViewInterfaceType, TViewType, TViewModelType>(string viewUrl)
        {
            RegisterViewAndViewModel(typeof(TViewInterfaceType), typeof (TViewType), typeof (TViewModelType), viewUrl);
        }

        private readonly IUnityContainer _unityContainer;
        private readonly IViewToUrlMappingRegistrationService _viewToUrlMappingService;
        private readonly IModuleNamesRegistrationService _moduleNamesRegistrationService;
    }
}
