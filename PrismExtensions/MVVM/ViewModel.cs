/*
 * Base class for view models. It holds a typed view, calls OnViewLoaded when a framework element
 * view raises Loaded, and raises PropertyChanged either from a property name or from a lambda such
 * as () => Title. Subclasses override Initialize and OnViewLoaded as hooks.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;

namespace PrismExtensions.MVVM
{
    public abstract class ViewModel<TView> : IViewModel<TView>, IAcceptInitializationData, INotifyPropertyChanged, IAcceptView where TView : class
    {
        public TView View { get; set; }

        public void SetView(object view)
        {
            // When the object is not a TView, View becomes null. The Loaded hook below is still
            // attached if the object is a FrameworkElement.
            View = view as TView;
            var frameworkElement = view as FrameworkElement;
            if(frameworkElement != null)
            {
                // Each call adds a new handler, and none is removed. Calling SetView twice with
                // the same element runs OnViewLoaded twice on every Loaded.
                frameworkElement.Loaded += (s, e) => OnViewLoaded();
            }
        }

        public virtual void Initialize(ViewInitializationData initializationData)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the event to a local means a handler removed between the null check and the
            // call cannot cause a null invocation.
            var eventHandler = PropertyChanged;
            if (eventHandler != null)
            {
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// RaisePropertyChanged(() =&gt; Title) raises PropertyChanged for "Title". A lambda whose
        /// body is not a member access, such as a method call, raises nothing and throws nothing.
        /// </summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression.Body.NodeType == ExpressionType.MemberAccess)
            {
                var memberExpression = propertyExpression.Body as MemberExpression;
                if (memberExpression != null)
                {
                    var propertyName = memberExpression.Member.Name;
                    OnPropertyChanged(propertyName);
                }
                else
                {
                    throw new Exception(string.Format("Bad property supplied for INotifyPropertyChanged: {0}", propertyExpression.Name));
                }
            }
        }

        protected virtual void OnViewLoaded()
        {
        }
    }
}
