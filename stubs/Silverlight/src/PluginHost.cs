// Stand-in for the Silverlight 4 plug-in: starts an Application as the plug-in does, plays the
// browser (address, clicks, the page) and prints what the application shows. Not part of
// Silverlight's own surface; the tests and stubs/SilverlightHost start the App through it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;

namespace SilverlightStandIn
{
    public class PluginHost
    {
        private readonly TextWriter _log;

        /// <summary>
        /// A new plug-in: a new page, dispatcher and no application yet.
        /// </summary>
        public PluginHost(TextWriter log = null)
        {
            _log = log ?? TextWriter.Null;
            Errors = new List<Exception>();
            Deployment.Current = new Deployment();
            HtmlPage.Document = new HtmlDocument();
            Application.Current = null;
        }

        /// <summary>
        /// Exceptions that reached the dispatcher, in order.
        /// </summary>
        public List<Exception> Errors { get; private set; }

        public Application Application { get; private set; }

        /// <summary>
        /// Creates the application at the given address, starts its lifetime services and raises
        /// Startup; Run then runs what the start queued.
        /// </summary>
        public void Start(Func<Application> createApplication, string address)
        {
            Application = createApplication();
            Application.Host.NavigationState = address;
            foreach (var service in Application.ApplicationLifetimeObjects.OfType<IApplicationService>())
            {
                service.StartService(new ApplicationServiceContext());
            }

            Application.RaiseStartup();
        }

        /// <summary>
        /// Runs the dispatcher queue; an exception that reaches it is reported and the queue goes on.
        /// </summary>
        public void Run()
        {
            Deployment.Current.Dispatcher.Run(ex =>
            {
                Errors.Add(ex);
                _log.WriteLine("Unhandled error in the application: " + ex.Message);
            });
        }

        /// <summary>
        /// Types the address into the browser, as a fragment change.
        /// </summary>
        public void Type(string address)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() => Application.Host.NavigationState = address);
            Run();
        }

        /// <summary>
        /// Clicks the element: a Button runs its Command; a HyperlinkButton navigates the INavigate
        /// element its TargetName names, else the browser opens the address in that window.
        /// </summary>
        public void Click(string name)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                var element = Find(name);
                if (element == null)
                {
                    throw new InvalidOperationException("Nothing on the screen is named " + name);
                }

                var button = element as Button;
                var link = element as HyperlinkButton;
                if (button != null && button.Command != null && button.Command.CanExecute(button.CommandParameter))
                {
                    button.Command.Execute(button.CommandParameter);
                }
                else if (link != null)
                {
                    var target = Find(link.TargetName) as INavigate;
                    if (target != null)
                    {
                        target.Navigate(link.NavigateUri);
                    }
                    else
                    {
                        _log.WriteLine("The browser opens {0} in window {1}; the application stays as it is.", link.NavigateUri, link.TargetName);
                    }
                }
            });
            Run();
        }

        public FrameworkElement Find(string name)
        {
            var root = Application.RootVisual as FrameworkElement;
            return root != null && name != null ? FrameworkElement.FindInTree(root, name) : null;
        }

        /// <summary>
        /// The address, the page's elements and the tree under the root visual with what each
        /// element shows.
        /// </summary>
        public string Screen()
        {
            var text = new StringBuilder();
            text.AppendLine("Address: #" + Application.Host.NavigationState);
            foreach (var element in HtmlPage.Document.Body.Children)
            {
                text.AppendLine("Page: " + element);
            }

            var root = Application.RootVisual as FrameworkElement;
            if (root != null)
            {
                Print(text, root, 0);
            }

            return text.ToString();
        }

        private static void Print(StringBuilder text, FrameworkElement element, int depth)
        {
            var indent = new string(' ', depth * 2);
            text.Append(indent).Append(element.GetType().Name);
            if (!string.IsNullOrEmpty(element.Name))
            {
                text.Append(" #").Append(element.Name);
            }

            text.Append(Shows(element));
            text.AppendLine();
            if (element.Visibility == Visibility.Collapsed)
            {
                return;
            }

            var items = element as ItemsControl;
            if (items != null)
            {
                foreach (var item in items.Items.Where(p => !(p is FrameworkElement)))
                {
                    text.Append(indent).Append("  - ").AppendLine(Convert.ToString(item));
                }
            }

            foreach (var child in element.ElementChildren)
            {
                Print(text, child, depth + 1);
            }
        }

        private static string Shows(FrameworkElement element)
        {
            var shows = new StringBuilder();
            var textBlock = element as TextBlock;
            var content = element as ContentControl;
            var link = element as HyperlinkButton;
            var progress = element as ProgressBar;
            var control = element as Control;
            if (textBlock != null)
            {
                shows.AppendFormat(" \"{0}\"", textBlock.Text);
            }

            if (content != null && content.Content != null && !(content.Content is FrameworkElement))
            {
                shows.AppendFormat(" \"{0}\"", content.Content);
            }

            if (link != null)
            {
                shows.AppendFormat(" -> {0} ({1})", link.NavigateUri, link.TargetName);
            }

            if (progress != null)
            {
                shows.Append(progress.IsIndeterminate ? " busy" : " idle");
            }

            if (control != null && control.TemplateRoot != null)
            {
                foreach (VisualStateGroup group in VisualStateManager.GetVisualStateGroups(control.TemplateRoot))
                {
                    if (group.CurrentState != null)
                    {
                        shows.Append(" state=").Append(group.CurrentState.Name);
                    }
                }
            }

            if (element.Visibility == Visibility.Collapsed)
            {
                shows.Append(" (collapsed)");
            }

            return shows.ToString();
        }
    }
}
