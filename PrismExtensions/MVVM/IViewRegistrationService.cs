/*
 * Contract for registering views with their view models, either by scanning a whole assembly or
 * one pair at a time. The overloads differ only in whether a separate view interface type is
 * given, whether generic arguments or Type values are used, and whether an explicit URL is
 * supplied.
 */
using System;
using System.Reflection;

namespace PrismExtensions.MVVM
{
	public interface IViewRegistrationService
	{
		void RegisterViewsAndTheirViewModels(Assembly assembly);
		void RegisterViewAndViewModel(Type viewInterfaceType, Type viewType, Type viewModelType );
		void RegisterViewAndViewModel(Type viewType, Type viewModelType );
		void RegisterViewAndViewModel(Type viewType, Type viewModelType, string viewUrl );
		void RegisterViewAndViewModel<TViewType, TViewModelType>();
		void RegisterViewAndViewModel<TViewType, TViewModelType>(string viewUrl);
		void RegisterViewAndViewModel<TViewInterfaceType, TViewType, TViewModelType>();
		void RegisterViewAndViewModel(Type viewInterfaceType, Type viewType, Type viewModelType, string viewUrl);
		void RegisterViewAndViewModel<TViewInterfaceType, TViewType, TViewModelType>(string viewUrl);
	}
}
