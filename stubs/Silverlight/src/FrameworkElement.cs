// Stand-in for the Silverlight 4 runtime (the host program): elements, their tree, inherited
// DataContext, Loaded and Unloaded raised through the dispatcher when an element joins or leaves
// the tree under Application.RootVisual, resources and styles. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public enum HorizontalAlignment { Left, Center, Right, Stretch }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        private object _dataContext;
        private bool _hasDataContext;
        private Style _style;
        internal readonly List<XamlBinding> Bindings = new List<XamlBinding>();
        internal bool IsInLiveTree;

        public FrameworkElement()
        {
            Width = double.NaN;
            Height = double.NaN;
            Resources = new ResourceDictionary();
        }

        public string Name { get; set; }
        public object Tag { get; set; }
        public DependencyObject Parent { get; private set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public ResourceDictionary Resources { get; set; }

        public Style Style
        {
            get { return _style; }
            // Setters are written straight onto the properties, so they overwrite earlier local
            // values and are overwritten by later ones. In Silverlight a local value always wins
            // over a style setter.
            set
            {
                _style = value;
                if (value != null)
                {
                    value.ApplyTo(this);
                }
            }
        }

        /// <summary>
        /// Inherited from the parent unless set on the element itself.
        /// </summary>
        public object DataContext
        {
            get
            {
                if (_hasDataContext)
                {
                    return _dataContext;
                }

                var parent = Parent as FrameworkElement;
                return parent != null ? parent.DataContext : null;
            }
            set
            {
                _dataContext = value;
                _hasDataContext = true;
                UpdateBindings(this);
            }
        }

        public event RoutedEventHandler Loaded;

        public event RoutedEventHandler Unloaded;

        /// <summary>
        /// Looks by Name only at this element and those under it, depth-first; Silverlight looks
        /// the name up in the XAML namescope the element belongs to.
        /// </summary>
        public object FindName(string name)
        {
            return FindInTree(this, name);
        }

        /// <summary>
        /// The elements directly under this one: content, child, children, items or template.
        /// </summary>
        internal virtual IEnumerable<FrameworkElement> ElementChildren
        {
            get { yield break; }
        }

        internal void AddChild(object child)
        {
            var element = child as FrameworkElement;
            if (element == null)
            {
                return;
            }

            element.Parent = this;
            UpdateBindings(element);
            if (IsInLiveTree)
            {
                JoinTree(element);
            }
        }

        internal void RemoveChild(object child)
        {
            var element = child as FrameworkElement;
            if (element != null && element.Parent == this)
            {
                element.Parent = null;
                LeaveTree(element);
            }
        }

        /// <summary>
        /// The element and everything under it get their default style and template, and Loaded
        /// is queued on the dispatcher for each.
        /// </summary>
        internal static void JoinTree(FrameworkElement element)
        {
            if (element.IsInLiveTree)
            {
                return;
            }

            element.IsInLiveTree = true;
            var control = element as Control;
            if (control != null)
            {
                control.ApplyDefaultStyleAndTemplate();
            }

            Deployment.Current.Dispatcher.BeginInvoke(() => Raise(element, element.Loaded));
            foreach (var child in element.ElementChildren.ToList())
            {
                JoinTree(child);
            }
        }

        private static void LeaveTree(FrameworkElement element)
        {
            if (!element.IsInLiveTree)
            {
                return;
            }

            element.IsInLiveTree = false;
            Deployment.Current.Dispatcher.BeginInvoke(() => Raise(element, element.Unloaded));
            foreach (var child in element.ElementChildren)
            {
                LeaveTree(child);
            }
        }

        private static void UpdateBindings(FrameworkElement element)
        {
            foreach (var binding in element.Bindings)
            {
                binding.Refresh();
            }

            foreach (var child in element.ElementChildren)
            {
                UpdateBindings(child);
            }
        }

        private static void Raise(FrameworkElement element, RoutedEventHandler handler)
        {
            if (handler != null)
            {
                handler(element, new RoutedEventArgs());
            }
        }

        internal static FrameworkElement FindInTree(FrameworkElement root, string name)
        {
            if (root.Name == name)
            {
                return root;
            }

            return root.ElementChildren.Select(child => FindInTree(child, name)).FirstOrDefault(found => found != null);
        }
    }

    /// <summary>
    /// A collection whose items become children of its owner element.
    /// </summary>
    public class OwnedCollection<T> : Collection<T>
    {
        private readonly FrameworkElement _owner;

        internal OwnedCollection(FrameworkElement owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            _owner.AddChild(item);
        }

        protected override void SetItem(int index, T item)
        {
            _owner.RemoveChild(this[index]);
            base.SetItem(index, item);
            _owner.AddChild(item);
        }

        protected override void RemoveItem(int index)
        {
            _owner.RemoveChild(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                _owner.RemoveChild(item);
            }

            base.ClearItems();
        }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    [Markup.ContentProperty("Setters")]
    public class Style
    {
        public Style()
        {
            Setters = new List<Setter>();
        }

        public Type TargetType { get; set; }
        public List<Setter> Setters { get; private set; }

        internal void ApplyTo(FrameworkElement element)
        {
            foreach (var setter in Setters)
            {
                var property = element.GetType().GetProperty(setter.Property);
                property.SetValue(element, XamlLoader.ConvertValue(setter.Value, property.PropertyType, null));
            }
        }
    }

    /// <summary>
    /// Names its property by name; the style's target type supplies it.
    /// </summary>
    public class Setter
    {
        public string Property { get; set; }
        public object Value { get; set; }
    }
}

namespace System.Windows.Markup
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
