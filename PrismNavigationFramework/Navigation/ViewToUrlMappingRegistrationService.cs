/*
 * Keeps one url per view type. Registering a type again overwrites its url, and GetViewUrl throws
 * for a type that was never registered instead of returning null.
 */
using System;
using System.Collections.Generic;

namespace PrismNavigationFramework.Navigation
{
    public class ViewToUrlMappingRegistrationService : IViewToUrlMappingRegistrationService
    {
        private readonly Dictionary<Type, string> _viewToUrlMappings = new Dictionary<Type, string>();

        public void RegisterViewUrl(Type viewType, string url)
        {
            if(_viewToUrlMappings.ContainsKey(viewType))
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
            RegisterViewUrl(typeof(TViewType), url);
        }

        public string GetViewUrl(Type viewType)
        {
            if (_viewToUrlMappings.ContainsKey(viewType))
            {
                return _viewToUrlMappings[viewType];
            }

            // For example, a view registered with "/Home/Main" gets that string back; an
            // unregistered view reaches this line and throws an exception naming its type.
            throw new System.Exception(string.Format("View {0} does not have the URL mapping therefore it cannot be loaded to MainRegion properly.", viewType.Name));
        }
    }
}
