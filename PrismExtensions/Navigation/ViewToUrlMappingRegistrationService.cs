/*
 * Keeps one in-memory map from view type to URL per instance. Registering a type again replaces
 * its earlier URL, so an explicit URL can override a default one. A lookup for an unregistered
 * type throws a plain Exception naming the view.
 */
using System;
using System.Collections.Generic;

namespace PrismExtensions.Navigation
{
	public class ViewToUrlMappingRegistrationService : IViewToUrlMappingRegistrationService
	{
		private readonly Dictionary<Type, string> _viewToUrlMappings = new Dictionary<Type, string>();

		#region IViewToUrlMappingRegistrationService Members

		public void RegisterViewUrl(Type viewType, string url)
		{
			if (_viewToUrlMappings.ContainsKey(viewType))
			{
				_viewToUrlMappings[viewType] = url;
			}
			else
			{
				_viewToUrlMappings.Add(viewType, url);
			}	
		}

		public void RegisterViewUrl<TViewType>(string url)
		{
			RegisterViewUrl(typeof (TViewType), url);
		}

		
		/// <summary>
		/// Throws rather than returning null, so callers never get an empty URL for an unmapped
		/// view.
		/// </summary>
		public string GetViewUrl(Type viewType)
		{
			if (_viewToUrlMappings.ContainsKey(viewType))
				return _viewToUrlMappings[viewType];

			throw new Exception(string.Format("View {0} does not have the URL mapping therefore it cannot be loaded to MainRegion properly.", viewType.Name));
		}

		#endregion
	}
}
