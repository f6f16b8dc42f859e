// Stand-in for the Silverlight 4 runtime (the host program): the application object, its
// lifetime services, the dispatcher queue, the browser address and the page it lives in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Interop;
using System.Windows.Threading;

namespace System.Windows
{
    /// <summary>
    /// Carries nothing here, while Silverlight's StartupEventArgs exposes InitParams, the
    /// initialization parameters given to the plug-in.
    /// </summary>
    public class StartupEventArgs : EventArgs
    {
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class ApplicationServiceContext
    {
    }

    public interface IApplicationService
    {
        void StartService(ApplicationServiceContext context);
        void StopService();
    }

    public class Application
    {
        private UIElement _rootVisual;

        public Application()
        {
            Current = this;
            Host = new SilverlightHost();
            Resources = new ResourceDictionary();
            ApplicationLifetimeObjects = new List<object>();
        }

        public static Application Current { get; internal set; }
        public SilverlightHost Host { get; private set; }
        public ResourceDictionary Resources { get; set; }
        public IList ApplicationLifetimeObjects { get; private set; }

        /// <summary>
        /// The tree under the root visual is the one on screen: setting it loads that tree.
        /// </summary>
        public UIElement RootVisual
        {
            get { return _rootVisual; }
            // Every set replaces the root and loads the new tree, and the old tree is never
            // unloaded; Silverlight lets an application set its root visual only once.
            set
            {
                _rootVisual = value;
                var element = value as FrameworkElement;
                if (element != null)
                {
                    FrameworkElement.JoinTree(element);
                }
            }
        }

        public event StartupEventHandler Startup;

        /// <summary>
        /// Loads the .xaml whose x:Class is this application's type from its assembly.
        /// </summary>
        public void InitializeComponent()
        {
            XamlLoader.LoadComponent(this);
        }

        internal void RaiseStartup()
        {
            var handler = Startup;
            if (handler != null)
            {
                handler(this, new StartupEventArgs());
            }
        }
    }

    public class Deployment
    {
        static Deployment()
        {
            Current = new Deployment();
        }

        public static Deployment Current { get; internal set; }

        public Deployment()
        {
            Dispatcher = new Dispatcher();
        }

        public Dispatcher Dispatcher { get; private set; }
    }
}

namespace System.Windows.Threading
{
    /// <summary>
    /// Queues work for the UI thread; the plug-in host runs the queue.
    /// </summary>
    public class Dispatcher
    {
        private readonly Queue<Action> _queue = new Queue<Action>();

        /// <summary>
        /// Returns nothing here, where Silverlight returns a DispatcherOperation. The action waits
        /// in the queue until Run is called instead of running on the UI thread by itself.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            _queue.Enqueue(a);
        }

        /// <summary>
        /// Runs the queue until it is empty; an exception goes to report and the queue goes on.
        /// </summary>
        internal void Run(Action<Exception> report)
        {
            while (_queue.Count > 0)
            {
                try
                {
                    _queue.Dequeue()();
                }
                catch (Exception ex)
                {
                    report(ex);
                }
            }
        }
    }
}

namespace System.Windows.Interop
{
    public class NavigationStateChangedEventArgs : EventArgs
    {
        public NavigationStateChangedEventArgs(string previousNavigationState, string newNavigationState)
        {
            PreviousNavigationState = previousNavigationState;
            NewNavigationState = newNavigationState;
        }

        public string PreviousNavigationState { get; private set; }
        public string NewNavigationState { get; private set; }
    }

    /// <summary>
    /// The browser address fragment; NavigationStateChanged is raised when it changes.
    /// </summary>
    public class SilverlightHost
    {
        private string _navigationState = string.Empty;

        public string NavigationState
        {
            get { return _navigationState; }
            set
            {
                var previous = _navigationState;
                _navigationState = value ?? string.Empty;
                var handler = NavigationStateChanged;
                if (previous != _navigationState && handler != null)
                {
                    handler(this, new NavigationStateChangedEventArgs(previous, _navigationState));
                }
            }
        }

        public event EventHandler<NavigationStateChangedEventArgs> NavigationStateChanged;
    }
}

namespace System.Windows.Browser
{
    /// <summary>
    /// An element of the page that hosts the plug-in.
    /// </summary>
    public class HtmlElement
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();
        private readonly List<KeyValuePair<string, string>> _style = new List<KeyValuePair<string, string>>();

        internal HtmlElement(string tagName)
        {
            TagName = tagName;
            Children = new List<HtmlElement>();
        }

        public string TagName { get; private set; }
        public string Id { get { return Convert.ToString(GetProperty("id")); } }
        internal List<HtmlElement> Children { get; private set; }

        public void SetProperty(string name, object value)
        {
            _properties[name] = value;
        }

        public object GetProperty(string name)
        {
            object value;
            return _properties.TryGetValue(name, out value) ? value : null;
        }

        public void SetStyleAttribute(string name, string value)
        {
            _style.RemoveAll(p => p.Key == name);
            _style.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <summary>
        /// An element that is already under another parent stays there and is added here too; the
        /// browser DOM's appendChild moves it instead.
        /// </summary>
        public void AppendChild(HtmlElement element)
        {
            Children.Add(element);
        }

        public override string ToString()
        {
            var text = new StringBuilder("<" + TagName);
            foreach (var property in _properties)
            {
                text.AppendFormat(" {0}=\"{1}\"", property.Key, property.Value);
            }

            if (_style.Any())
            {
                text.AppendFormat(" style=\"{0}\"", string.Join("; ", _style.Select(p => p.Key + ": " + p.Value)));
            }

            return text.Append(">").ToString();
        }
    }

    public class HtmlDocument
    {
        internal HtmlDocument()
        {
            Body = new HtmlElement("body");
        }

        public HtmlElement Body { get; private set; }

        public HtmlElement CreateElement(string tagName)
        {
            return new HtmlElement(tagName);
        }

        public HtmlElement GetElementById(string id)
        {
            return Find(Body, id);
        }

        private static HtmlElement Find(HtmlElement element, string id)
        {
            if (element.Id == id)
            {
                return element;
            }

            return element.Children.Select(child => Find(child, id)).FirstOrDefault(found => found != null);
        }
    }

    public static class HtmlPage
    {
        static HtmlPage()
        {
            Document = new HtmlDocument();
        }

        public static HtmlDocument Document { get; internal set; }
    }

    public static class HttpUtility
    {
        public static string UrlDecode(string s)
        {
            return System.Net.WebUtility.UrlDecode(s);
        }

        public static string UrlEncode(string s)
        {
            return System.Net.WebUtility.UrlEncode(s);
        }
    }
}

namespace System.Windows.Navigation
{
    public class LoadResult
    {
        public LoadResult(object loadedContent)
        {
            LoadedContent = loadedContent;
        }

        public object LoadedContent { get; private set; }
    }

    public interface INavigationContentLoader
    {
        IAsyncResult BeginLoad(Uri targetUri, Uri currentUri, AsyncCallback userCallback, object asyncState);
        LoadResult EndLoad(IAsyncResult asyncResult);
        bool CanLoad(Uri targetUri, Uri currentUri);
        void CancelLoad(IAsyncResult asyncResult);
    }
}

namespace System.ComponentModel
{
    public static class DesignerProperties
    {
        /// <summary>
        /// The stand-in is never a designer.
        /// </summary>
        public static bool IsInDesignTool
        {
            get { return false; }
        }
    }
}
