/*
 * Exercises framework calls through a started App or a bare container. Most tests build the whole
 * App through PluginHost, run it, then drive it by typing an address or by calling a frame or the
 * loading service. The PrismNavigation test skips the App: it takes a container from
 * TestFramework, adds the two regions itself, and turns the stub's dispatcher by hand through
 * TestFramework.Host. The last test sets its own SynchronizationContext and restores it
 * afterwards, so the thread's context is unchanged for later tests.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;
using HomeModule.About;
using HomeModule.Index;
using Microsoft.Practices.Composite.Presentation.Regions;
using Microsoft.Practices.Composite.Regions;
using PrismNavigationFramework.MVVM;
using PrismNavigationFramework.Navigation;
using PrismNavigationFramework.Navigation.Controls;
using SilverlightStandIn;
using Unity;
using WidgetsModule.CalendarWidget;
using WidgetsModule.WeatherWidget;
using Xunit;

namespace PrismNavigation.Tests
{
    /// <summary>
    /// The framework's calls that the app does not make, through the started App where they live in
    /// it.
    /// </summary>
    public class LibraryCallsTests
    {
        /// <summary>
        /// Starts from an empty address and runs the host once before returning it, so each test
        /// sees the state the App reaches after start-up.
        /// </summary>
        private static PluginHost Start()
        {
            var host = new PluginHost();
            host.Start(() => new PrismNavigation.App.App(), "");
            host.Run();
            return host;
        }

        [Fact]
        public void TheMainFramePresentsTheNewViewOverThePreviousOne()
        {
            var host = Start();

            // Typing /About is expected to leave AboutView in the current site, the start-up
            // IndexView in the previous site, and the sites' parent in its Transition state.
            host.Type("/About");

            var frame = host.Find("MainRegion");
            var current = (ContentPresenter) frame.FindName("CurrentContentPresentationSite");
            var previous = (ContentPresenter) frame.FindName("PreviousContentPresentationSite");
            Assert.IsType<AboutView>(current.Content);
            Assert.IsType<IndexView>(previous.Content);
            var groups = VisualStateManager.GetVisualStateGroups((FrameworkElement) current.Parent);
            Assert.Equal("Transition", ((VisualStateGroup) groups[0]).CurrentState.Name);
        }

        [Fact]
        public void ASecondaryFrameNavigatesIntoItsOwnRegion()
        {
            var host = Start();
            var frame = (PrismNavigationSecondaryFrame) host.Find("WidgetsRegion");

            // The calendar widget is already in the frame from start-up, so the weather view is
            // expected to be appended as the second item, not to replace it.
            frame.Navigate(new Uri("/Widgets/WeatherWidget", UriKind.Relative));

            Assert.IsType<CalendarWidgetView>(frame.Items[0]);
            Assert.IsType<WeatherWidgetView>(frame.Items[1]);
        }

        [Fact]
        public void UnloadViewFromRegionRemovesTheViewAndRefusesAnUnknownRegion()
        {
            var host = Start();
            var frame = (ItemsControl) host.Find("WidgetsRegion");
            var loading = ServiceLocator.Current.GetInstance<IPrismViewLoadingService>();

            // Single() needs exactly one view in WidgetsRegion after start-up; after unloading it
            // the frame must be empty, and an unknown region name must throw.
            loading.UnloadViewFromRegion("WidgetsRegion", frame.Items.Single());

            Assert.Empty(frame.Items);
            Assert.Throws<InvalidOperationException>(() => loading.UnloadViewFromRegion("Nope", new object()));
        }

        [Fact]
        public void ThePrismNavigationControlOpensTheDefaultAddress()
        {
            var container = TestFramework.Start();
            var regions = container.Resolve<IRegionManager>().Regions;
            regions.Add(new SingleActiveRegion { Name = "MainRegion" });
            regions.Add(new AllActiveRegion { Name = "WidgetsRegion" });
            var application = new Application();
            var page = new ContentControl();
            // Setting RootVisual marks the page as live, so content put in it later joins the tree
            // and has its Loaded queued on the dispatcher.
            application.RootVisual = page;

            page.Content = new PrismNavigationFramework.Navigation.PrismNavigation { DefaultApplicationUrl = "/Home/About" };
            // Loaded only runs when the queue is run, so Run must come before the asserts on the
            // fragment and the active view.
            TestFramework.Host.Run();

            Assert.Equal("/Home/About", application.Host.NavigationState);
            Assert.IsType<AboutView>(regions["MainRegion"].ActiveViews.Single());

            // The page drops its control and makes a new one; the address the loading service
            // then sets is not loaded a second time.
            page.Content = null;
            // Run after the removal, so the work it queued, such as the old control's Unloaded,
            // has been done before the new control arrives.
            TestFramework.Host.Run();
            page.Content = new PrismNavigationFramework.Navigation.PrismNavigation();
            TestFramework.Host.Run();
            // Parameter b=2 gives the fragment /Home/Index/b/2; Single below requires that the
            // fragment change this causes does not add a second IndexView.
            container.Resolve<IPrismViewLoadingService>().LoadViewToRegion<IndexView>(new ViewInitializationData { RegionName = "MainRegion", Parameters = { { "b", "2" } } });
            TestFramework.Host.Run();

            Assert.Equal("/Home/Index/b/2", application.Host.NavigationState);
            Assert.Single(regions["MainRegion"].Views.OfType<IndexView>());
        }

        /// <summary>
        /// Runs each Send callback at once on the calling thread and counts it; the count is
        /// increased atomically because Send may come from a pool thread.
        /// </summary>
        private class RecordingContext : SynchronizationContext
        {
            public int Sends;

            public override void Send(SendOrPostCallback d, object state)
            {
                Interlocked.Increment(ref Sends);
                d(state);
            }
        }

        private class AsyncLoader : ContentLoaderBase
        {
            protected override LoadBehavior GetLoadBehavior(Uri targetUri)
            {
                return LoadBehavior.Asynchronous;
            }

            protected override void LoadContentAsync(ContentLoaderAsyncResult asyncResult)
            {
                // The content is built on a pool thread as a function of the target address, so /a
                // gives "built from /a".
                ThreadPool.QueueUserWorkItem(_ => LoadContentAsyncComplete(state => "built from " + state, asyncResult.TargetUri, asyncResult));
            }
        }

        [Fact]
        public void AnAsynchronousLoadHandsTheCallbacksContentToEndLoad()
        {
            var context = new RecordingContext();
            var before = SynchronizationContext.Current;
            // Installed before BeginLoad so the loader sees it; the finally restores the previous
            // context.
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                var loader = new AsyncLoader();
                var result = loader.BeginLoad(new Uri("/a", UriKind.Relative), null, null, null);

                // EndLoad is called at once, so it must wait for the pool thread; two Sends are
                // expected to reach the context over the whole load.
                Assert.Equal("built from /a", loader.EndLoad(result).LoadedContent);
                Assert.False(result.CompletedSynchronously);
                Assert.Equal(2, context.Sends);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(before);
            }
        }
    }
}
