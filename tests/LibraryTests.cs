/*
 * Checks the framework's services, most of them resolved from a fresh container that
 * TestFramework.Start builds for each test. The services cover several areas: splitting addresses
 * into key/value pairs, reading the module and view from a path, module name aliases, and
 * registering views with their addresses. They also cover the events of module loading, views that
 * wait in a queue for their module, and the synchronous path of ContentLoaderBase. Where
 * completion work is queued, the tests call TestFramework.Host.Run before they assert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Navigation;
using HomeModule.About;
using HomeModule.Index;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Presentation.Regions;
using Microsoft.Practices.Composite.Regions;
using PrismNavigationFramework.Infrastructure;
using PrismNavigationFramework.MVVM;
using PrismNavigationFramework.Navigation;
using Unity;
using Xunit;

namespace PrismNavigation.Tests
{
    public class KeyValuePairsParsingTests
    {
        [Fact]
        public void ExtractSkipsItemsSplitsOnTheSeparatorAndDecodesValuesOnly()
        {
            var service = new SeparatedKeyValuePairsParsingService { Separator = ",", NumberOfItemsToSkip = 1 };

            // With "," and one item skipped, View is dropped and the rest pair as a%20b→1 and
            // name→Ann%20Lee. Only values are URL-decoded, so the key keeps %20 and the value
            // becomes "Ann Lee", without the trailing space.
            var pairs = service.ExtractKeysAndValues(" View,a%20b,1,name,Ann%20Lee ");

            Assert.Equal(new Dictionary<string, string> { { "a%20b", "1" }, { "name", "Ann Lee" } }, pairs);
        }

        [Fact]
        public void ExtractGivesNothingWhenEveryItemIsSkippedAndNoValueForAnOddLastKey()
        {
            // The default separator is "/": Home/Index has two items and both are skipped, so
            // there are no pairs.
            var service = new SeparatedKeyValuePairsParsingService { NumberOfItemsToSkip = 2 };
            Assert.Empty(service.ExtractKeysAndValues("Home/Index"));

            service.NumberOfItemsToSkip = 0;
            // With nothing skipped, a/1/b gives a→1, and the odd last key b gets an entry whose
            // value is null.
            var pairs = service.ExtractKeysAndValues("a/1/b");
            Assert.Equal("1", pairs["a"]);
            Assert.Null(pairs["b"]);
        }

        [Fact]
        public void ExtractThrowsOnARepeatedKey()
        {
            // The key "a" appears twice in a/1/a/2, so an ArgumentException is expected rather
            // than the last value winning.
            Assert.Throws<ArgumentException>(() => new SeparatedKeyValuePairsParsingService().ExtractKeysAndValues("a/1/a/2"));
        }

        [Fact]
        public void SerializeJoinsPairsWithTheSeparatorAndParseReadsSemicolonPairs()
        {
            var service = new SeparatedKeyValuePairsParsingService();

            // Pairs are joined key, value, key, value in insertion order, and an empty dictionary
            // gives an empty string.
            Assert.Equal("loadedVia/viewType/b/2", service.SerializeKeysAndValues(new Dictionary<string, string> { { "loadedVia", "viewType" }, { "b", "2" } }));
            Assert.Equal("", service.SerializeKeysAndValues(new Dictionary<string, string>()));
            var values = new Dictionary<string, string> { { "path", "a/b" }, { "sum", "1+1=2 %" } };
            // The round trip only holds if serializing encodes the "/" inside "a/b" and the "+"
            // and "%" inside "1+1=2 %".
            Assert.Equal(values, service.ExtractKeysAndValues(service.SerializeKeysAndValues(values)));
            // Parse splits on ";" and then on "=", and the empty item after the trailing ";" adds
            // nothing.
            Assert.Equal(new Dictionary<string, string> { { "a", "1" }, { "b", "2" } }, service.Parse("a=1;b=2;"));
        }
    }

    public class PathParsingTests
    {
        [Fact]
        public void ParsePathReadsModuleAndViewAndFallsBackToTheDefaults()
        {
            var service = TestFramework.Start().Resolve<IViewNavigationContextInformationParsingService>();

            // /Facebook/UserDetails/id/42 gives module Facebook and view UserDetails, and the rest
            // is left as parameters.
            var full = service.ParsePath("/Facebook/UserDetails/id/42");
            Assert.Equal(new[] { "Facebook", "UserDetails" }, new[] { full.ModuleName, full.ViewName });
            // A single segment is read as a view in the default module Home. An empty path has
            // neither a module nor a view.
            var viewOnly = service.ParsePath("/About");
            Assert.Equal(new[] { "Home", "About" }, new[] { viewOnly.ModuleName, viewOnly.ViewName });
            var empty = service.ParsePath("");
            Assert.False(empty.ViewIsInModule || empty.ViewNameIsNotEmpty);
        }
    }

    public class ModuleNamesRegistrationTests
    {
        [Fact]
        public void LookupTriesTheAliasThenTheCatalogThenTheFormat()
        {
            var service = TestFramework.Start().Resolve<IModuleNamesRegistrationService>();
            service.RegisterModuleName("Social", "FacebookModule.InitModule");

            // Matching ignores case, and there are three routes: "social" finds the alias Social,
            // "homemodule.initmodule" finds the catalog name, and "Widgets" becomes
            // WidgetsModule.InitModule through the name format.
            Assert.Equal("FacebookModule.InitModule", service.GetRealModuleName("social"));
            Assert.Equal("HomeModule.InitModule", service.GetRealModuleName("homemodule.initmodule"));
            Assert.Equal("WidgetsModule.InitModule", service.GetRealModuleName("Widgets"));
            // Assert.Throws checks the exact type, so the lookup must throw a plain Exception, not
            // a subclass.
            var error = Assert.Throws<Exception>(() => service.GetRealModuleName("Nope"));
            Assert.Equal("Could not find a way to identify module with name Nope", error.Message);
        }

        [Fact]
        public void AConflictingRegistrationThrowsAndRegisterOverwrites()
        {
            var service = (ModuleNamesRegistrationService) TestFramework.Start().Resolve<IModuleNamesRegistrationService>();
            // Repeating a pair, even in another case, is accepted. A different real name for Home
            // throws, while Register on the concrete class replaces the mapping.
            service.RegisterModuleName("Home", "HomeModule.InitModule");
            service.RegisterModuleName("Home", "homemodule.initmodule");

            Assert.Throws<InvalidOperationException>(() => service.RegisterModuleName("Home", "FacebookModule.InitModule"));
            service.Register("Home", "WidgetsModule.InitModule");
            Assert.Equal("WidgetsModule.InitModule", service.GetRealModuleName("Home"));
        }
    }

    /// <summary>
    /// Has no implementer, while ITwiceImplementedView has two (FirstView, SecondView); both feed
    /// the registration error cases. FirstView is also never given an address.
    /// </summary>
    public interface INoImplementerView
    {
    }

    public interface ITwiceImplementedView
    {
    }

    public class FirstView : ITwiceImplementedView
    {
    }

    public class SecondView : ITwiceImplementedView
    {
    }

    public class ViewRegistrationTests
    {
        [Fact]
        public void ViewsAreRegisteredUnderTheirDefaultAddressAndModuleNames()
        {
            var container = TestFramework.Start();

            // Registering the HomeModule assembly maps each view to /Home/<view>. It also claims
            // Home: HomeModule→HomeModule.InitModule is still accepted, but Home→Other conflicts.
            container.Resolve<IViewRegistrationService>().RegisterViewsAndTheirViewModels(typeof(IndexView).Assembly);

            var urls = container.Resolve<IViewToUrlMappingRegistrationService>();
            Assert.Equal("/Home/Index", urls.GetViewUrl(typeof(IndexView)));
            Assert.Equal("/Home/About", urls.GetViewUrl(typeof(AboutView)));
            var names = container.Resolve<IModuleNamesRegistrationService>();
            names.RegisterModuleName("HomeModule", "HomeModule.InitModule");
            Assert.Throws<InvalidOperationException>(() => names.RegisterModuleName("Home", "Other"));
            // The lowercase name "index" resolves IndexView, whose DataContext is its registered
            // view model.
            var view = (IndexView) container.Resolve<IViewCreationService>().CreateView("index");
            Assert.IsType<IndexViewModel>(view.DataContext);
        }

        [Fact]
        public void AnInterfaceNeedsExactlyOneImplementer()
        {
            var service = TestFramework.Start().Resolve<IViewRegistrationService>();

            var none = Assert.Throws<InvalidOperationException>(() => service.RegisterViewAndViewModel(typeof(INoImplementerView), typeof(object)));
            Assert.Contains("Cannot find type implementing", none.Message);
            var two = Assert.Throws<InvalidOperationException>(() => service.RegisterViewAndViewModel(typeof(ITwiceImplementedView), typeof(object)));
            Assert.Contains("More than one type", two.Message);
        }

        [Fact]
        public void AViewTypeWithNoAddressThrows()
        {
            var urls = TestFramework.Start().Resolve<IViewToUrlMappingRegistrationService>();

            Assert.Throws<Exception>(() => urls.GetViewUrl(typeof(FirstView)));
        }

        [Fact]
        public void AddressParametersReachTheInitializationData()
        {
            var parser = TestFramework.Start().Resolve<IViewInitializationDataParsingService>();

            // Url keeps the raw address, %20 included. Only the pairs after the module and view
            // become parameters, and they are decoded.
            var data = parser.Parse("/Facebook/UserDetails/id/42/name/Ann%20Lee");

            Assert.Equal("/Facebook/UserDetails/id/42/name/Ann%20Lee", data.Url);
            Assert.Equal(new Dictionary<string, string> { { "id", "42" }, { "name", "Ann Lee" } }, data.Parameters);
            Assert.Empty(parser.Parse("/Home/Index").Parameters);
        }
    }

    public class ModuleLoadingTests
    {
        [Fact]
        public void AFailedLoadIsReportedAsCompletedWithTheErrorThenRethrown()
        {
            var service = TestFramework.Start().Resolve<IPrismModuleLoadingService>();
            var reported = new List<ModuleDownloadStateChangedEventArgs>();
            service.ModuleDownloadStateChanged += (s, e) => reported.Add(e);

            // An unknown module produces exactly one report, DownloadCompleted, with no
            // StartingDownload before it. That report carries the same exception object that
            // LoadModule then throws.
            var error = Assert.Throws<Exception>(() => service.LoadModule("Nope"));

            Assert.Equal(ModuleDownloadStatus.DownloadCompleted, Assert.Single(reported).ModuleDownloadStatus);
            Assert.Same(error, reported[0].Error);
        }

        [Fact]
        public void StartAndCompletionOfALoadCarryTheSameNames()
        {
            var service = TestFramework.Start().Resolve<IPrismModuleLoadingService>();
            var reported = new List<ModuleDownloadStateChangedEventArgs>();
            service.ModuleDownloadStateChanged += (s, e) => reported.Add(e);

            service.LoadModule("Facebook");
            // Run lets the queued completion happen before the two reports are checked. Both
            // reports carry the real name and the address name.
            TestFramework.Host.Run();

            Assert.Equal(new[] { ModuleDownloadStatus.StartingDownload, ModuleDownloadStatus.DownloadCompleted }, reported.Select(p => p.ModuleDownloadStatus));
            Assert.All(reported, p => Assert.Equal(new[] { "FacebookModule.InitModule", "Facebook" }, new[] { p.ModuleName, p.ModuleUrlFriendlyName }));
        }

        [Fact]
        public void QueuedViewsLoadOnlyWhenTheirOwnModuleCompletes()
        {
            var container = TestFramework.Start();
            var region = new AllActiveRegion { Name = "Side" };
            container.Resolve<IRegionManager>().Regions.Add(region);
            var views = container.Resolve<IPrismViewLoadingService>();
            var loading = container.Resolve<IPrismModuleLoadingService>();
            // Two views wait, one on the widgets module and one on the Facebook module, which is
            // never completed here.
            views.LoadUrlToRegion("/Widgets/WeatherWidget/city/Oslo", "Side");
            views.LoadUrlToRegion("/Facebook/UserDetails", "Side");
            container.Resolve<IModuleManager>().LoadModule("WidgetsModule.InitModule");

            // A completion that carries an Error must load nothing.
            loading.ModuleDownloadStateChanged(loading, new ModuleDownloadStateChangedEventArgs { ModuleName = "WidgetsModule.InitModule", ModuleDownloadStatus = ModuleDownloadStatus.DownloadCompleted, Error = new Exception() });
            Assert.Empty(region.Views);
            // The module name here is lowercase, so the match ignores case. Only the weather view
            // loads, with city=Oslo reaching its view model; the Facebook view stays queued.
            loading.ModuleDownloadStateChanged(loading, new ModuleDownloadStateChangedEventArgs { ModuleName = "widgetsmodule.initmodule", ModuleDownloadStatus = ModuleDownloadStatus.DownloadCompleted });

            var weather = Assert.IsType<WidgetsModule.WeatherWidget.WeatherWidgetView>(Assert.Single(region.Views));
            Assert.Equal("Oslo", ((WidgetsModule.WeatherWidget.WeatherWidgetViewModel) weather.DataContext).Parameters["city"]);
        }
    }

    public class ContentLoaderTests
    {
        /// <summary>
        /// Throws Error when it is set, or else returns "content of " plus the target, such as
        /// "content of /a". The load behavior is left to the base class, which these tests expect
        /// to be synchronous.
        /// </summary>
        private class Loader : ContentLoaderBase
        {
            public Exception Error;

            protected override object LoadContentSync(Uri targetUri, Uri currentUri)
            {
                if (Error != null)
                {
                    throw Error;
                }

                return "content of " + targetUri;
            }
        }

        [Fact]
        public void ASynchronousLoadCompletesBeforeBeginLoadReturns()
        {
            IAsyncResult called = null;
            var loader = new Loader();

            // On the synchronous path the callback runs inside BeginLoad with the same
            // IAsyncResult, which is already complete when BeginLoad returns.
            var result = loader.BeginLoad(new Uri("/a", UriKind.Relative), null, r => called = r, "state");

            Assert.True(result.CompletedSynchronously && result.IsCompleted);
            Assert.Same(result, called);
            Assert.Equal("content of /a", loader.EndLoad(result).LoadedContent);
        }

        [Fact]
        public void AnErrorInTheLoadIsThrownByEndLoad()
        {
            var loader = new Loader { Error = new InvalidOperationException("no content") };

            var result = loader.BeginLoad(new Uri("/a", UriKind.Relative), null, null, null);

            // BeginLoad does not throw; the same exception object comes out of EndLoad.
            Assert.Same(loader.Error, Assert.Throws<InvalidOperationException>(() => loader.EndLoad(result)));
        }
    }
}
