// Stand-in for the Silverlight 4 runtime (the host program): the controls the project's code and
// XAML use, each holding what it shows; templates and visual states are kept, nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace System.Windows
{
    public class ControlTemplate
    {
        public Type TargetType { get; set; }

        /// <summary>
        /// The markup of the template's root, built anew for each control.
        /// </summary>
        internal Xml.Linq.XElement Markup { get; set; }

        internal FrameworkElement LoadContent()
        {
            return (FrameworkElement) XamlLoader.Load(Markup, null);
        }
    }

    public class VisualState
    {
        public string Name { get; set; }
    }

    [ContentProperty("States")]
    public class VisualStateGroup
    {
        public VisualStateGroup()
        {
            States = new List<VisualState>();
        }

        public string Name { get; set; }
        public List<VisualState> States { get; private set; }
        public VisualState CurrentState { get; internal set; }
    }

    /// <summary>
    /// Finds the state in the control's template and records it; storyboards are not played.
    /// </summary>
    public static class VisualStateManager
    {
        public static readonly DependencyProperty VisualStateGroupsProperty =
            DependencyProperty.RegisterAttached("VisualStateGroups", typeof(IList), typeof(VisualStateManager), null);

        public static IList GetVisualStateGroups(FrameworkElement obj)
        {
            var groups = (IList) obj.GetValue(VisualStateGroupsProperty);
            if (groups == null)
            {
                groups = new List<VisualStateGroup>();
                obj.SetValue(VisualStateGroupsProperty, groups);
            }

            return groups;
        }

        /// <summary>
        /// useTransitions is ignored, and no CurrentStateChanging or CurrentStateChanged event is
        /// raised, unlike Silverlight.
        /// </summary>
        public static bool GoToState(Control control, string stateName, bool useTransitions)
        {
            if (control.TemplateRoot == null)
            {
                return false;
            }

            foreach (VisualStateGroup group in GetVisualStateGroups(control.TemplateRoot))
            {
                var state = group.States.FirstOrDefault(p => p.Name == stateName);
                if (state != null)
                {
                    group.CurrentState = state;
                    return true;
                }
            }

            return false;
        }
    }
}

namespace System.Windows.Controls
{
    public interface INavigate
    {
        bool Navigate(Uri source);
    }

    public class Control : FrameworkElement
    {
        protected object DefaultStyleKey { get; set; }
        public ControlTemplate Template { get; set; }
        internal FrameworkElement TemplateRoot { get; private set; }

        public virtual void OnApplyTemplate()
        {
        }

        protected DependencyObject GetTemplateChild(string childName)
        {
            return TemplateRoot != null ? FindInTree(TemplateRoot, childName) : null;
        }

        internal override IEnumerable<FrameworkElement> ElementChildren
        {
            get { return TemplateRoot != null ? new[] { TemplateRoot } : Enumerable.Empty<FrameworkElement>(); }
        }

        /// <summary>
        /// Takes the default style of DefaultStyleKey from its assembly's Themes/generic.xaml,
        /// then builds the template and calls OnApplyTemplate.
        /// </summary>
        internal void ApplyDefaultStyleAndTemplate()
        {
            var key = DefaultStyleKey as Type;
            if (key != null && Template == null)
            {
                var style = XamlLoader.FindDefaultStyle(key);
                if (style != null)
                {
                    style.ApplyTo(this);
                }
            }

            // The template is built once: setting a different Template afterwards keeps the old
            // TemplateRoot, while Silverlight rebuilds the tree from the new template on its next
            // ApplyTemplate.
            if (Template != null && TemplateRoot == null)
            {
                TemplateRoot = Template.LoadContent();
                AddChild(TemplateRoot);
                OnApplyTemplate();
            }
        }
    }

    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        private object _content;

        public object Content
        {
            get { return _content; }
            set
            {
                // As for a dependency property, setting the value it holds changes nothing.
                var oldContent = _content;
                if (Equals(oldContent, value))
                {
                    return;
                }

                _content = value;
                if (TemplateRoot == null)
                {
                    RemoveChild(oldContent);
                    AddChild(value);
                }

                OnContentChanged(oldContent, value);
            }
        }

        protected virtual void OnContentChanged(object oldContent, object newContent)
        {
        }

        internal override IEnumerable<FrameworkElement> ElementChildren
        {
            get { return TemplateRoot != null ? base.ElementChildren : new[] { Content as FrameworkElement }.Where(p => p != null); }
        }
    }

    [ContentProperty("Content")]
    public class ContentPresenter : FrameworkElement
    {
        private object _content;

        public object Content
        {
            get { return _content; }
            // Content is only what is set here; in Silverlight a ContentPresenter in a
            // ContentControl's template with no Content set shows the templated parent's Content.
            set
            {
                RemoveChild(_content);
                _content = value;
                AddChild(value);
            }
        }

        internal override IEnumerable<FrameworkElement> ElementChildren
        {
            get { return new[] { Content as FrameworkElement }.Where(p => p != null); }
        }
    }

    [ContentProperty("Content")]
    public class UserControl : Control
    {
        private UIElement _content;

        public UIElement Content
        {
            get { return _content; }
            set
            {
                RemoveChild(_content);
                _content = value;
                AddChild(value);
            }
        }

        /// <summary>
        /// Loads the .xaml whose x:Class is this control's type from the control's assembly.
        /// </summary>
        public void InitializeComponent()
        {
            XamlLoader.LoadComponent(this);
        }

        internal override IEnumerable<FrameworkElement> ElementChildren
        {
            get { return new[] { Content as FrameworkElement }.Where(p => p != null); }
        }
    }

    public class ItemCollection : OwnedCollection<object>
    {
        internal ItemCollection(FrameworkElement owner) : base(owner)
        {
        }
    }

    /// <summary>
    /// Items holds the items shown; setting ItemsSource fills Items from it.
    /// </summary>
    [ContentProperty("Items")]
    public class ItemsControl : Control
    {
        private IEnumerable _itemsSource;

        public ItemsControl()
        {
            Items = new ItemCollection(this);
        }

        public ItemCollection Items { get; private set; }

        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                _itemsSource = value;
                Items.Clear();
                // This stub clears Items and copies the source once, so later changes to the
                // source are not shown; Silverlight instead throws InvalidOperationException if
                // Items already holds items, and follows a source that raises CollectionChanged.
                foreach (var item in value ?? new object[0])
                {
                    Items.Add(item);
                }
            }
        }

        internal override IEnumerable<FrameworkElement> ElementChildren
        {
            get { return base.ElementChildren.Concat(Items.OfType<FrameworkElement>()); }
        }
    }

    public class UIElementCollection : OwnedCollection<UIElement>
    {
        internal UIElementCollection(FrameworkElement owner) : base(owner)
        {
        }
    }

    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; private set; }

        internal override IEnumerable<FrameworkElement> ElementChildren
        {
            get { return Children.OfType<FrameworkElement>(); }
        }
    }

    public class StackPanel : Panel
    {
    }

    public enum GridUnitType { Auto, Pixel, Star }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type) : this()
        {
            Value = value;
            GridUnitType = type;
        }

        public double Value { get; private set; }
        public GridUnitType GridUnitType { get; private set; }
    }

    public class RowDefinition
    {
        public RowDefinition()
        {
            Height = new GridLength(1, GridUnitType.Star);
        }

        public GridLength Height { get; set; }
    }

    public class ColumnDefinition
    {
        public ColumnDefinition()
        {
            Width = new GridLength(1, GridUnitType.Star);
        }

        public GridLength Width { get; set; }
    }

    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty = DependencyProperty.RegisterAttached("Row", typeof(int), typeof(Grid), new PropertyMetadata(0));
        public static readonly DependencyProperty ColumnProperty = DependencyProperty.RegisterAttached("Column", typeof(int), typeof(Grid), new PropertyMetadata(0));

        public Grid()
        {
            RowDefinitions = new List<RowDefinition>();
            ColumnDefinitions = new List<ColumnDefinition>();
        }

        public List<RowDefinition> RowDefinitions { get; private set; }
        public List<ColumnDefinition> ColumnDefinitions { get; private set; }
    }

    [ContentProperty("Child")]
    public class Border : FrameworkElement
    {
        private UIElement _child;

        public UIElement Child
        {
            get { return _child; }
            set
            {
                RemoveChild(_child);
                _child = value;
                AddChild(value);
            }
        }

        internal override IEnumerable<FrameworkElement> ElementChildren
        {
            get { return new[] { Child as FrameworkElement }.Where(p => p != null); }
        }
    }

    [ContentProperty("Text")]
    public class TextBlock : FrameworkElement
    {
        /// <summary>
        /// Text is null until set in this stub; Silverlight's TextBlock.Text defaults to an empty
        /// string.
        /// </summary>
        public string Text { get; set; }
    }

    /// <summary>
    /// This stub has no Click, so Command never runs; Silverlight's Button executes Command with
    /// CommandParameter when clicked.
    /// </summary>
    public class Button : ContentControl
    {
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }
    }

    /// <summary>
    /// No click here either; Silverlight's HyperlinkButton navigates to NavigateUri on click, in
    /// the target named by TargetName.
    /// </summary>
    public class HyperlinkButton : ContentControl
    {
        public Uri NavigateUri { get; set; }
        public string TargetName { get; set; }
    }

    public class ProgressBar : Control
    {
        public bool IsIndeterminate { get; set; }
    }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement
    {
    }
}
