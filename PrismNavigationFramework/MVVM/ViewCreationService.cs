/*
 * Builds views from the Unity container and pairs each with a view model. A view is found by type
 * or by name and resolved. If ViewModel<> closed over the view type is registered, that model is
 * resolved, given the view when it implements IAcceptView, and set as the DataContext when the
 * view is a FrameworkElement.
 */
using System;
using System.Linq;
using System.Windows;
using Unity;

namespace PrismNavigationFramework.MVVM
{
    public class ViewCreationService : IViewCreationService
    {
        private readonly IUnityContainer _unityContainer;

        public ViewCreationService(IUnityContainer unityContainer)
        {
            _unityContainer = unityContainer;
        }

        public object CreateView<TViewType>()
        {
            return CreateView(typeof (TViewType));
        }

        public object CreateView(Type viewInterfaceType)
        {
            var view = _unityContainer.Resolve(viewInterfaceType);

            var viewModelInterfaceType = typeof (ViewModel<>).MakeGenericType(viewInterfaceType);

            // Without that registration the view is returned with no DataContext set here.
            if (_unityContainer.IsRegistered(viewModelInterfaceType))
            {
                var viewModel = _unityContainer.Resolve(viewModelInterfaceType);

                if (viewModel is IAcceptView)
                {
                    ((IAcceptView) viewModel).SetView(view);
                }

                if (view is FrameworkElement)
                {
                    ((FrameworkElement) view).DataContext = viewModel;
                }
            }

            return view;
        }

        public object CreateView(string viewName)
        {
            // For "Login", the first registration that is an interface named ILoginView or a
            // non-interface named LoginView, ignoring case, is used; if none matches, the result
            // is null.
            var viewInterfaceName = string.Format("I{0}View", viewName);
            var viewRegistration = _unityContainer.Registrations.Where(p => (p.RegisteredType.IsInterface && p.RegisteredType.Name.ToLower() == viewInterfaceName.ToLower()) ||
                                                                            (!p.RegisteredType.IsInterface && p.RegisteredType.Name.ToLower() == string.Format("{0}View", viewName).ToLower())).FirstOrDefault();

            if (viewRegistration != null)
            {
                return CreateView(viewRegistration.RegisteredType);
            }

            return null;
        }
    }
}
