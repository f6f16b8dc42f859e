using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;

namespace PrismNavigationFramework.MVVM
{
    /// <summary>
    /// View Model for a view. Provides methods to set the view.
    /// </summary>
    /// <typeparam name="TView">The view type or interface view type.</typeparam>
    public abstract class ViewModel<TView> : IViewModel<TView>
        where TView : class
    {
        public TView View { get; set; }

        /// <summary>
        /// View becomes null when the object is not a TView, and OnViewLoaded runs only for
        /// FrameworkElement views.
        /// </summary>
        public void SetView(object view)
        {
            View = view as TView;

            var frameworkElementView = view as FrameworkElement;
            if (frameworkElementView != null)
            {
                // Each SetView call on the same view adds another handler, so OnViewLoaded can run
                // more than once per load.
                frameworkElementView.Loaded += ViewLoaded;
            }
        }

        /// <summary>
        /// Called when the View is assigned loaded.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void ViewLoaded(object s, RoutedEventArgs e)
        {
            OnViewLoaded();
        }

        /// <summary>
        /// Initializes the View Model with the initialization data.
        /// </summary>
        /// <param name="initializationData"></param>       
        public virtual void Initialize(ViewInitializationData initializationData)
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first so that an unsubscribe between the check and
            // the call cannot leave a null delegate.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Takes the property name from an expression like () =&gt; Name, so renaming the property
        /// keeps the notification in step.
        /// </summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression.Body.NodeType == ExpressionType.MemberAccess)
            {
                var memberExpression = propertyExpression.Body as MemberExpression;
                // A member access that is not a MemberExpression raises nothing and does not
                // throw.
                if (memberExpression != null)
                {
                    string propertyName = memberExpression.Member.Name;
                    OnPropertyChanged(propertyName);
                }
            }
            else
            {
                throw new Exception(string.Format("Bad property supplied for INotifyPropertyChanged: {0}", propertyExpression.Name));
            }
        }

        /// <summary>
        /// Called when the View associated to this ViewModel is loaded.
        /// </summary>
        protected virtual void OnViewLoaded()
        {

        }
    }
}
