/*
 * Contract for creating a view from a generic type, interface type or name.
 */
using System;

namespace PrismExtensions.MVVM
{
	public interface IViewCreationService
	{
		object CreateView<TViewType>();
		object CreateView(Type viewInterfaceType);
		object CreateView(string viewName);
	}
}
