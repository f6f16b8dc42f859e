/*
 * Tests that drive the App end to end through PluginHost, as the plug-in would. Each test starts
 * the App at an address and calls Run. It then feeds input with Type or Click and checks the
 * results. The checks cover the views in the Prism regions (found through ServiceLocator),
 * elements found by name, the host's NavigationState and the errors the host collected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using CommonServiceLocator;
using FacebookModule.UserDetails;
using HomeModule.About;
using HomeModule.Index;
using HomeModule.Shell;
using Microsoft.Practices.Composite.Regions;
using PrismNavigation.App.Infrastructure;
using SilverlightStandIn;
using WidgetsModule.CalendarWidget;
using WidgetsModule.WeatherWidget;
using Xunit;

namespace PrismNavigation.Tests
{
    /// <summary>
    /// The jobs, each through the App started as the plug-in starts it.
    /// </summary>
    public class AppTests
    {
        private static PluginHost Start(string address)
        {
            // A new host is made for each test, but the region lookups below go through static
            // ServiceLocator.Current, so they see the App that was started last.
            var host = new PluginHost();
            host.Start(() => new PrismNavigation.App.App(), address);
            // Run is called only once here. The tests' later Type and Click calls are checked
            // straight away with no Run between.
            host.Run();
            return host;
        }

        private static IRegion Region(string name)
        {
            // Indexing Regions by name fails if the App has not yet registered that region.
            return ServiceLocator.Current.GetInstance<IRegionManager>().Regions[name];
        }

        private static object MainView
        {
            // Single() throws unless exactly one view is active in MainRegion, so every read also
            // checks that navigation left one active view.
            get { return Region("MainRegion").ActiveViews.Single(); }
        }

        private static ItemsControl ParametersPanel(object view)
        {
            // Returns null if the view has no element with this name.
            return (ItemsControl) ((FrameworkElement) view).FindName("ParametersItemsControl");
        }

        [Fact]
        public void StartLoadsHomeOnDemandAndShowsTheIndex()
        {
            var host = new PluginHost();
            // The Start helper is not used here because the PropertyChanged handler must be
            // attached before Run, or the loading states would never be recorded.
            host.Start(() => new PrismNavigation.App.App(), "");
            var shell = (ShellViewModel) ((FrameworkElement) Application.Current.RootVisual).DataContext;
            var loading = new List<bool>();
            // Records WeAreLoadingModule on every property change, whatever the property, so the
            // list shows the flag turning on and then back off.
            shell.PropertyChanged += (s, e) => loading.Add(shell.WeAreLoadingModule);

            host.Run();

            Assert.NotNull(HtmlPage.Document.GetElementById("_sl_historyFrame"));
            Assert.IsType<IndexViewModel>(Assert.IsType<IndexView>(MainView).DataContext);
            Assert.Equal("/Home/Index", Application.Current.Host.NavigationState);
            Assert.Contains(true, loading);
            Assert.False(loading.Last());
            Assert.False(((ProgressBar) host.Find("ModuleLoadingProgressBar")).IsIndeterminate);
        }

        [Fact]
        public void HomeLoadsTheCalendarIntoTheWidgetsFrame()
        {
            var host = Start("");

            var calendar = Assert.IsType<CalendarWidgetView>(Region("WidgetsRegion").ActiveViews.Single());
            Assert.Same(calendar, ((ItemsControl) host.Find("WidgetsRegion")).Items.Single());
        }

        [Fact]
        public void AddressParametersReachTheViewModelAndShowThePanel()
        {
            // Segments after Module/View come in name/value pairs, giving id=42 and name=Ann Lee,
            // with %20 decoded to a space.
            var host = Start("/Facebook/UserDetails/id/42/name/Ann%20Lee");

            var details = Assert.IsType<UserDetailsView>(MainView);
            var parameters = ((UserDetailsViewModel) details.DataContext).Parameters;
            Assert.Equal(new Dictionary<string, string> { { "id", "42" }, { "name", "Ann Lee" } }, parameters);
            Assert.Equal(Visibility.Visible, ParametersPanel(details).Visibility);
            Assert.Equal(2, ParametersPanel(details).Items.Count);

            host.Type("/Widgets/WeatherWidget/city/Oslo");
            var weather = Assert.IsType<WeatherWidgetView>(MainView);
            Assert.Equal("Oslo", ((WeatherWidgetViewModel) weather.DataContext).Parameters["city"]);
            Assert.Equal(Visibility.Visible, ParametersPanel(weather).Visibility);

            host.Type("/Home/Index");
            // Index gets no parameters here, so its panel is collapsed.
            Assert.Equal(Visibility.Collapsed, ParametersPanel(MainView).Visibility);
        }

        [Fact]
        public void AnUnknownModuleOrViewReportsTheErrorAndTheAppGoesOn()
        {
            var host = Start("");

            host.Type("/Nope/Index");
            host.Type("/Home/Nope");
            host.Type("/About");

            // Only two messages are expected, so "/About" records no error. The order matches the
            // order of the typed addresses.
            Assert.Equal(new[] { "Could not find a way to identify module with name Nope", "Could not find view Nope" }, host.Errors.Select(p => p.Message));
            Assert.IsType<AboutView>(MainView);
        }

        [Fact]
        public void AboutButtonsLoadTheIndexByAddressTypeAndInterface()
        {
            var host = Start("/About");
            var addresses = new List<string>();

            foreach (var button in new[] { "LoadViaUrlButton", "LoadViaTypeButton", "LoadViaInterfaceButton" })
            {
                // Typing /About on each pass puts the About view back, so its buttons can be
                // found.
                host.Type("/About");
                host.Click(button);
                Assert.IsType<IndexView>(MainView);
                addresses.Add(Application.Current.Host.NavigationState);
            }

            // Loading by address gives a bare /Home/Index, while loading by type or interface adds
            // the loadedVia and b parameters.
            Assert.Equal(new[] { "/Home/Index", "/Home/Index/loadedVia/viewType/b/2", "/Home/Index/loadedVia/viewInterface/b/2" }, addresses);
            Assert.Equal("viewInterface", ((ParametersAwareViewModel<IIndexView>) ((FrameworkElement) MainView).DataContext).Parameters["loadedVia"]);
        }

        [Fact]
        public void TheAddressShownIsNotLoadedAgain()
        {
            var host = Start("");
            var index = MainView;

            // This address differs from the current one only in letter case. The Index view must
            // stay the same instance, and no second view may be added.
            host.Type("/HOME/index");

            Assert.Same(index, Region("MainRegion").Views.Single());
        }
    }
}
