/*
 * Contract for registering a URL for a view type and looking it up.
 */
using System;

namespace PrismExtensions.Navigation
{
	public interface IViewToUrlMappingRegistrationService
	{
		void RegisterViewUrl(Type viewType, string url);
		void RegisterViewUrl<TViewType>(string url);
		string GetViewUrl(Type viewType);
	}
}
