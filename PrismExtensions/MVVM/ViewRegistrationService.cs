/*
 * Registers views and their view models in a Unity container, then records a default URL for each
 * view and URL-friendly aliases for the module in that view's assembly. The assembly scan looks
 * for types implementing IAcceptView whose base chain contains ViewModel<T>, and registers T as
 * the view and the scanned type as its view model. Every overload ends in one of two core methods,
 * which register ViewModel<view> against the concrete view model. Overloads taking a URL run the
 * core method first and then replace the default URL with the explicit one.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using PrismExtensions.Infrastructure;
using PrismExtensions.Navigation;

namespace PrismExtensions.MVVM
{
	public class ViewRegistrationService : IViewRegistrationService
	{
		private readonly IUnityContainer _unityContainer;
		private readonly IViewToUrlMappingRegistrationService _viewToUrlMappingService;
		private readonly IModuleNamesRegistrationService _moduleNamesRegistrationService;

		public ViewRegistrationService(IUnityContainer unityContainer,
		                               IViewToUrlMappingRegistrationService viewToUrlMappingService,
		                               IModuleNamesRegistrationService moduleNamesRegistrationService)
		{
			_unityContainer = unityContainer;
			_viewToUrlMappingService = viewToUrlMappingService;
			_moduleNamesRegistrationService = moduleNamesRegistrationService;
		}

		/// <summary>
		/// Builds the default URL by removing every "Module" from the assembly's simple name and
		/// every "View" from the type name: assembly "OrdersModule, Version=..." with view
		/// "OrderListView" gives "/Orders/OrderList". Replace is case-sensitive and not limited to
		/// suffixes.
		/// </summary>
		private void RegisterDefaultViewPath(Type viewType)
		{
			string strViewsAssemblyFullName = viewType.Assembly.FullName;
			if (!string.IsNullOrEmpty(strViewsAssemblyFullName))
			{
				int indexOfFirstComma = strViewsAssemblyFullName.IndexOf(",");
				string strViewsAssemblyName = strViewsAssemblyFullName.Substring(0, indexOfFirstComma);
				string strModuleName = strViewsAssemblyName.Replace("Module", "");
				string strViewName = viewType.Name.Replace("View", "");
				string strDefaultViewUrlInMainRegion = string.Format("/{0}/{1}", strModuleName, strViewName);
				_viewToUrlMappingService.RegisterViewUrl(viewType, strDefaultViewUrlInMainRegion);
			}
		}

		/// <summary>
		/// Uses the first type in the view's assembly assignable to IModule and registers its full
		/// name under both the simple assembly name and that name without "Module", e.g.
		/// "OrdersModule" and "Orders". If no such type exists, nothing is registered. The
		/// assembly's types are scanned again for every view.
		/// </summary>
		private void RegisterViewsModuleDefaultUrlFriendlyNames(Type viewType)
		{
			string strViewsAssemblyFullName = viewType.Assembly.FullName;
			if (!string.IsNullOrEmpty(strViewsAssemblyFullName))
			{
				Type[] assemblyTypes = viewType.Assembly.GetTypes();
				Type moduleType = assemblyTypes.Where(p => typeof (IModule).IsAssignableFrom(p)).FirstOrDefault();

			    if (moduleType == null)
			        return;

				string realModuleName = moduleType.FullName;
				int indexOfFirstComma = strViewsAssemblyFullName.IndexOf(",");
				string strViewsAssemblyName = strViewsAssemblyFullName.Substring(0, indexOfFirstComma);
				string strShorterModuleName = strViewsAssemblyName.Replace("Module", "");

				_moduleNamesRegistrationService.RegisterModuleName(strViewsAssemblyName, realModuleName);
				_moduleNamesRegistrationService.RegisterModuleName(strShorterModuleName, realModuleName);
			}
		}

		private void RegisterViewsDefaultUrlAndItsModuleDefaultUrlFriendlyNames(System.Type viewType)
		{
			RegisterDefaultViewPath(viewType);
			RegisterViewsModuleDefaultUrlFriendlyNames(viewType);
		}

		/// <summary>
		/// Walks from the given type up its base types and returns the first one whose generic
		/// definition is ViewModel&lt;&gt;, e.g. ViewModel&lt;IOrderListView&gt; for a class
		/// deriving from it. Returns null once it reaches object, or the end of the chain for
		/// interfaces.
		/// </summary>
		System.Type FindGenericSubclassViewModelType(System.Type type)
		{
			for (; type != typeof(object) && type != null; type = type.BaseType)
			{
				var typeDef = type.IsGenericType ? type.GetGenericTypeDefinition() : type;
				if (typeof(ViewModel<>) == typeDef)
				{
					return type;
				}
			}
			return null;
		}

		/// <summary>
		/// The view type comes from the generic argument of the ViewModel&lt;&gt; base. The scanned
		/// type becomes the view model, so scanned views without such a base are skipped.
		/// </summary>
		public void RegisterViewsAndTheirViewModels(Assembly assembly)
		{
			System.Type[] assemblyTypes = assembly.GetTypes();

			foreach (System.Type type in assemblyTypes.Where(p => typeof(IAcceptView).IsAssignableFrom(p)))
			{
				System.Type viewModelType = FindGenericSubclassViewModelType(type);
				if (viewModelType != null)
					RegisterViewAndViewModel(viewModelType.GetGenericArguments()[0], type);
			}
		}

		/// <summary>
		/// The container resolves the interface to the concrete view, and
		/// ViewModel&lt;interface&gt; to the view model; the default URL and module aliases are
		/// keyed on the concrete view type.
		/// </summary>
		public void RegisterViewAndViewModel(System.Type viewInterfaceType, System.Type viewType, System.Type viewModelType)
		{
			_unityContainer.RegisterType(viewInterfaceType, viewType);
			System.Type mvvmViewModelType = typeof(ViewModel<>).MakeGenericType(new[] { viewInterfaceType });
			_unityContainer.RegisterType(mvvmViewModelType, viewModelType);

			RegisterViewsDefaultUrlAndItsModuleDefaultUrlFriendlyNames(viewType);
		}

		/// <summary>
		/// With no interface, the concrete view type is registered as itself and is also the
		/// ViewModel&lt;&gt; argument.
		/// </summary>
		public void RegisterViewAndViewModel(System.Type viewType, System.Type viewModelType)
		{
			_unityContainer.RegisterType(viewType);
			System.Type mvvmViewModelType = typeof(ViewModel<>).MakeGenericType(new[] { viewType });
			_unityContainer.RegisterType(mvvmViewModelType, viewModelType);

			RegisterViewsDefaultUrlAndItsModuleDefaultUrlFriendlyNames(viewType);
		}

		public void RegisterViewAndViewModel(System.Type viewType, System.Type viewModelType, string viewUrl)
		{
			// Must run before RegisterViewUrl: the core call stores the default URL, and the later
			// call overwrites it. Reversing the order would leave the default in place.
			RegisterViewAndViewModel(viewType, viewModelType);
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

		public void RegisterViewAndViewModel(System.Type viewInterfaceType, System.Type viewType, System.Type viewModelType, string viewUrl)
		{
			RegisterViewAndViewModel(viewInterfaceType, viewType, viewModelType);
			_viewToUrlMappingService.RegisterViewUrl(viewType, viewUrl);
		}

		public void RegisterViewAndViewModel<TViewInterfaceType, TViewType, TViewModelType>(string viewUrl)
		{
			RegisterViewAndViewModel(typeof(TViewInterfaceType), typeof(TViewType), typeof(TViewModelType), viewUrl);
		}
	}
}
