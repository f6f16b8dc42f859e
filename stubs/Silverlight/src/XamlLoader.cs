// Stand-in for the Silverlight 4 runtime (the host program): reads the XAML that the build embeds
// in each assembly. Elements by xmlns, attributes with plain conversion, attached properties,
// property elements, content properties, x:Name, x:Key, {StaticResource} and {Binding}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private const string PresentationNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly string[] PresentationClrNamespaces = { "System.Windows", "System.Windows.Controls", "System.Windows.Shapes" };
        private static readonly Dictionary<Assembly, ResourceDictionary> GenericDictionaries = new Dictionary<Assembly, ResourceDictionary>();
        private static readonly Dictionary<Type, XElement> ComponentMarkup = new Dictionary<Type, XElement>();

        /// <summary>
        /// Loads the embedded .xaml whose x:Class names the component's type into the component;
        /// each type's markup is read once.
        /// </summary>
        public static void LoadComponent(object component)
        {
            var type = component.GetType();
            XElement root;
            if (!ComponentMarkup.TryGetValue(type, out root))
            {
                root = Documents(type.Assembly).FirstOrDefault(p => (string) p.Attribute(XName.Get("Class", XamlNamespace)) == type.FullName);
                if (root == null)
                {
                    throw new InvalidOperationException("No XAML with x:Class " + type.FullName + " in " + type.Assembly.GetName().Name);
                }

                ComponentMarkup[type] = root;
            }

            Load(root, component);
        }

        /// <summary>
        /// The style keyed by the type in Themes/generic.xaml of the type's assembly, if any.
        /// </summary>
        public static Style FindDefaultStyle(Type key)
        {
            ResourceDictionary dictionary;
            if (!GenericDictionaries.TryGetValue(key.Assembly, out dictionary))
            {
                var root = Documents(key.Assembly, "themes.generic.xaml").FirstOrDefault();
                dictionary = root != null ? (ResourceDictionary) Load(root, null) : new ResourceDictionary();
                GenericDictionaries[key.Assembly] = dictionary;
            }

            object style;
            return dictionary.TryGetValue(key, out style) ? (Style) style : null;
        }

        private static IEnumerable<XElement> Documents(Assembly assembly, string suffix = ".xaml")
        {
            foreach (var name in assembly.GetManifestResourceNames().Where(p => p.EndsWith(suffix, StringComparison.OrdinalIgnoreCase)))
            {
                using (var stream = assembly.GetManifestResourceStream(name))
                {
                    yield return XDocument.Load(stream).Root;
                }
            }
        }

        /// <summary>
        /// Builds the element (into instance, when given) with its attributes and children.
        /// </summary>
        public static object Load(XElement element, object instance)
        {
            return new Builder().Build(element, instance);
        }

        public static object ConvertValue(object value, Type type, XElement context)
        {
            var text = value as string;
            if (text == null || type == typeof(string) || type == typeof(object))
            {
                return value;
            }

            if (type == typeof(Type))
            {
                // "prefix:Name" names the prefix's namespace, a bare "Name" the default one.
                var parts = text.Split(':');
                var ns = parts.Length > 1 ? context.GetNamespaceOfPrefix(parts[0]) : context.GetDefaultNamespace();
                return ResolveType(XName.Get(parts[parts.Length - 1], ns.NamespaceName));
            }

            if (type == typeof(Uri))
            {
                return new Uri(text, UriKind.RelativeOrAbsolute);
            }

            if (type == typeof(GridLength))
            {
                if (text == "Auto")
                {
                    return new GridLength(1, GridUnitType.Auto);
                }

                return text.EndsWith("*")
                    ? new GridLength(text == "*" ? 1 : double.Parse(text.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star)
                    : new GridLength(double.Parse(text, CultureInfo.InvariantCulture), GridUnitType.Pixel);
            }

            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }

            // Text for any other type goes through Convert.ChangeType, which throws for types that
            // do not implement IConvertible; Silverlight converts such text with its own rules, so
            // values such as a Thickness or a brush that load there fail in this stub.
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static Type ResolveType(XName name)
        {
            var ns = name.NamespaceName;
            IEnumerable<string> fullNames;
            IEnumerable<Assembly> assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (ns == PresentationNamespace)
            {
                fullNames = PresentationClrNamespaces.Select(p => p + "." + name.LocalName);
                assemblies = new[] { typeof(XamlLoader).Assembly };
            }
            else if (ns.StartsWith("clr-namespace:"))
            {
                var parts = ns.Substring("clr-namespace:".Length).Split(';');
                fullNames = new[] { parts[0] + "." + name.LocalName };
                var assemblyName = parts.Skip(1).Select(p => p.Replace("assembly=", "")).FirstOrDefault();
                if (assemblyName != null)
                {
                    try
                    {
                        assemblies = new[] { Assembly.Load(assemblyName) }.Concat(assemblies);
                    }
                    catch (IOException)
                    {
                        // The named assembly is not here; the type is looked for in the loaded ones.
                    }
                }
            }
            else
            {
                throw new InvalidOperationException("Unknown XAML namespace " + ns);
            }

            var type = assemblies.SelectMany(a => fullNames.Select(a.GetType)).FirstOrDefault(p => p != null);
            if (type == null)
            {
                // Unknown elements and unknown namespaces raise InvalidOperationException in this
                // stub, whereas Silverlight reports them as a XamlParseException.
                throw new InvalidOperationException("Unknown XAML element " + name);
            }

            return type;
        }

        private class Builder
        {
            /// <summary>
            /// The elements being built, innermost last: StaticResource looks through their resources.
            /// </summary>
            private readonly List<object> _ancestors = new List<object>();

            public object Build(XElement element, object instance)
            {
                var type = instance != null ? instance.GetType() : ResolveType(element.Name);
                if (type == typeof(ControlTemplate))
                {
                    return new ControlTemplate
                    {
                        TargetType = (Type) ConvertValue((string) element.Attribute("TargetType"), typeof(Type), element),
                        Markup = element.Elements().First()
                    };
                }

                var target = instance ?? Activator.CreateInstance(type);
                _ancestors.Add(target);
                foreach (var attribute in element.Attributes().Where(p => !p.IsNamespaceDeclaration))
                {
                    SetAttribute(target, attribute, element);
                }

                foreach (var child in element.Elements())
                {
                    if (child.Name.LocalName.Contains("."))
                    {
                        SetPropertyElement(target, child);
                    }
                    else
                    {
                        AddContent(target, child, Build(child, null));
                    }
                }

                var text = string.Concat(element.Nodes().OfType<XText>().Select(p => p.Value)).Trim();
                if (text.Length > 0)
                {
                    AddContent(target, element, text);
                }

                _ancestors.RemoveAt(_ancestors.Count - 1);
                return target;
            }

            private void SetAttribute(object target, XAttribute attribute, XElement element)
            {
                var name = attribute.Name;
                if (name.NamespaceName == XamlNamespace)
                {
                    if (name.LocalName == "Name")
                    {
                        SetProperty(target, "Name", attribute.Value, element);
                    }

                    return;
                }

                if (name.LocalName.Contains("."))
                {
                    var parts = name.LocalName.Split('.');
                    var owner = ResolveType(XName.Get(parts[0], name.Namespace == XNamespace.None ? element.GetDefaultNamespace().NamespaceName : name.NamespaceName));
                    var property = (DependencyProperty) owner.GetField(parts[1] + "Property", BindingFlags.Public | BindingFlags.Static).GetValue(null);
                    ((DependencyObject) target).SetValue(property, ConvertValue(attribute.Value, property.PropertyType, element));
                    return;
                }

                SetProperty(target, name.LocalName, attribute.Value, element);
            }

            private void SetProperty(object target, string propertyName, string value, XElement element)
            {
                var property = target.GetType().GetProperty(propertyName);
                if (property == null)
                {
                    throw new InvalidOperationException(string.Format("{0} has no property {1}", target.GetType().Name, propertyName));
                }

                if (value.StartsWith("{Binding"))
                {
                    // Only the text after {Binding is read, as a single property name; Silverlight
                    // also accepts settings such as Mode or Converter and dotted or indexed paths,
                    // but here any of those stays part of the path, matches no property and so
                    // leaves the target unchanged, and the binding only ever copies from source to
                    // target.
                    var path = value.Substring("{Binding".Length).TrimEnd('}').Trim();
                    var binding = new XamlBinding((FrameworkElement) target, property, path.StartsWith("Path=") ? path.Substring("Path=".Length) : path);
                    ((FrameworkElement) target).Bindings.Add(binding);
                    binding.Refresh();
                    return;
                }

                object converted = value.StartsWith("{StaticResource ")
                    ? FindResource(value.Substring("{StaticResource ".Length).TrimEnd('}').Trim())
                    : ConvertValue(value, property.PropertyType, element);
                property.SetValue(target, converted);
            }

            private object FindResource(string key)
            {
                var dictionaries = _ancestors.OfType<FrameworkElement>().Reverse().Select(p => p.Resources).ToList();
                if (Application.Current != null)
                {
                    dictionaries.Add(Application.Current.Resources);
                }

                var dictionary = dictionaries.FirstOrDefault(p => p.ContainsKey(key));
                if (dictionary == null)
                {
                    // A missing key raises InvalidOperationException here, whereas Silverlight
                    // reports it as a XamlParseException.
                    throw new InvalidOperationException("Cannot find a resource with the name " + key);
                }

                return dictionary[key];
            }

            /// <summary>
            /// Owner.Property: an instance property of the element, else an attached one; a
            /// collection gets the children added, any other property the one child.
            /// </summary>
            private void SetPropertyElement(object target, XElement propertyElement)
            {
                var parts = propertyElement.Name.LocalName.Split('.');
                var owner = ResolveType(XName.Get(parts[0], propertyElement.Name.NamespaceName));
                var children = propertyElement.Elements().ToList();
                object current;
                PropertyInfo property = null;
                if (owner.IsInstanceOfType(target))
                {
                    property = target.GetType().GetProperty(parts[1]);
                    current = property.GetValue(target);
                }
                else
                {
                    current = owner.GetMethod("Get" + parts[1]).Invoke(null, new[] { target });
                }

                if (current is IList || current is IDictionary)
                {
                    foreach (var child in children)
                    {
                        AddItem(current, child, Build(child, null));
                    }
                }
                else
                {
                    property.SetValue(target, Build(children.Single(), null));
                }
            }

            private void AddContent(object target, XElement child, object value)
            {
                if (target is IDictionary)
                {
                    AddItem(target, child, value);
                    return;
                }

                var attribute = (ContentPropertyAttribute) Attribute.GetCustomAttribute(target.GetType(), typeof(ContentPropertyAttribute));
                if (attribute == null)
                {
                    throw new InvalidOperationException(target.GetType().Name + " takes no content");
                }

                var property = target.GetType().GetProperty(attribute.Name);
                var current = property.GetValue(target) as IList;
                if (current != null && !(value is string))
                {
                    current.Add(value);
                }
                else
                {
                    property.SetValue(target, value);
                }
            }

            private static void AddItem(object collection, XElement child, object value)
            {
                var dictionary = collection as IDictionary;
                if (dictionary == null)
                {
                    ((IList) collection).Add(value);
                    return;
                }

                // An implicit style is keyed by its target type.
                var key = (object) (string) child.Attribute(XName.Get("Key", XamlNamespace)) ?? ((Style) value).TargetType;
                dictionary[key] = value;
            }
        }
    }

    /// <summary>
    /// {Binding Path}: sets the target property from the element's inherited DataContext when that
    /// changes, and again when the source raises PropertyChanged for the path.
    /// </summary>
    internal class XamlBinding
    {
        private readonly FrameworkElement _target;
        private readonly PropertyInfo _property;
        private readonly string _path;
        private object _source;

        public XamlBinding(FrameworkElement target, PropertyInfo property, string path)
        {
            _target = target;
            _property = property;
            _path = path;
        }

        public void Refresh()
        {
            var source = _target.DataContext;
            if (!ReferenceEquals(source, _source))
            {
                var oldNotifier = _source as INotifyPropertyChanged;
                if (oldNotifier != null)
                {
                    oldNotifier.PropertyChanged -= SourcePropertyChanged;
                }

                _source = source;
                var notifier = source as INotifyPropertyChanged;
                if (notifier != null)
                {
                    notifier.PropertyChanged += SourcePropertyChanged;
                }
            }

            // As in Silverlight, a path the source does not have leaves the target as it is.
            var sourceProperty = _source != null && !string.IsNullOrEmpty(_path) ? _source.GetType().GetProperty(_path) : null;
            if (_source != null && (sourceProperty != null || string.IsNullOrEmpty(_path)))
            {
                _property.SetValue(_target, sourceProperty != null ? sourceProperty.GetValue(_source) : _source);
            }
        }

        private void SourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == _path)
            {
                Refresh();
            }
        }
    }
}
