/*
 * Tests the web caching layer. WebCacheManager is checked as the configured cache over the ASP.NET
 * cache of the current request, and its per-request, per-session and per-application stores are
 * checked too. AdoNetWebCacheManager is checked to read each DataSet once per scope. Each test
 * opens requests through the Web helper and reads values back through the managers and
 * HttpContext.Current. The runs counter starts at zero in every test, because xUnit makes a new
 * instance of the class for each test case.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using SelbeRio.Core.Caching;
using SelbeRio.Core.Data;
using SelbeRio.Web.Caching;
using Xunit;

namespace SelbeRio.Web.Tests
{
    public class CachingTests
    {
        [Fact]
        public void WebCacheWorksOnTheAspNetCacheOfTheRequest()
        {
            Web.Request("", null);
            // This is the web library's LibraryConfiguration, whose Cache is typed as
            // WebCacheManager, and not the core one.
            WebCacheManager cache = LibraryConfiguration.Current.Cache;
            // Clearing first makes the count of 3 below cover only the items set here.
            cache.RemoveAll();
            cache.Set("News.1", "a", null);
            cache.Set("news.2", "b", new CacheItemInformation());
            cache.Set("Other", "c", null);
            // An absolute expiration one minute in the past makes the item unreadable at once, so
            // it is left out of Count.
            CacheItemInformation expired = new CacheItemInformation();
            expired.AbsoluteExpiration = DateTime.Now.AddMinutes(-1);
            cache.Set("Expired", "d", expired);

            Assert.Equal("a", cache.Get("News.1"));
            // Set stores under the raw key in the request's ASP.NET cache, with no prefix added.
            Assert.Equal("c", HttpContext.Current.Cache["Other"]);
            Assert.Null(cache.Get("Expired"));
            Assert.True(cache.Contains("news.2"));
            // Three items remain: "News.1", "news.2" and "Other"; "Expired" is not counted.
            Assert.Equal(3, cache.Count);
            Assert.Equal("b", cache.Remove("news.2"));
            Assert.False(cache.Contains("news.2"));

            // The group "NEWS" removes "News.1", so the test expects group names to match key
            // prefixes without regard to case.
            cache.RemoveAll(new CacheItemGroup("NEWS"));
            Assert.Null(cache.Get("News.1"));
            Assert.Equal("c", cache.Get("Other"));
            cache.RemoveAll();
            Assert.Equal(0, cache.Count);

            // With no request, Get gives null, and the next request shows that the earlier Set
            // stored nothing.
            Web.NoRequest();
            cache.Set("Outside", "e", null);
            Assert.Null(cache.Get("Outside"));
            Web.Request("", null);
            Assert.False(cache.Contains("Outside"));
        }

        [Fact]
        public void StoresKeepValuesPerRequestSessionAndApplication()
        {
            // A new manager is made here rather than the configured one, and its stores still
            // share state across requests.
            WebCacheManager cache = new WebCacheManager();
            HttpSessionStateContainer session = Web.NewSession();
            Web.Request("", session);
            cache.PerRequest["k"] = 1;
            cache.PerSession["k"] = 2;
            cache.PerApplication["k"] = 3;
            Assert.Equal(1, cache.PerRequest["k"]);

            // With a new request in the same session, only the per-request value is gone.
            Web.Request("", session);
            Assert.Null(cache.PerRequest["k"]);
            Assert.Equal(2, cache.PerSession["k"]);
            Assert.Equal(3, cache.PerApplication["k"]);

            // A new session empties PerSession, while the application value 3 survives.
            Web.Request("", Web.NewSession());
            Assert.Null(cache.PerSession["k"]);
            Assert.Equal(3, cache.PerApplication["k"]);
        }

        [Fact]
        public void RemoveAllClearsTheSessionAndApplicationStores()
        {
            WebCacheManager cache = new WebCacheManager();
            Web.Request("", Web.NewSession());
            cache.PerSession["News.1"] = "s1";
            cache.PerSession["Other"] = "s2";
            cache.PerApplication["News.1"] = "a1";
            cache.PerApplication["Other"] = "a2";

            // The lower-case group "news" removes "News.1" from both the session and application
            // stores and leaves "Other" in place.
            cache.RemoveAll(new CacheItemGroup("news"));
            Assert.Null(cache.PerSession["News.1"]);
            Assert.Null(cache.PerApplication["News.1"]);
            Assert.Equal("s2", cache.PerSession["Other"]);
            Assert.Equal("a2", cache.PerApplication["Other"]);

            cache.RemoveAll();
            Assert.Null(cache.PerSession["Other"]);
            Assert.Null(cache.PerApplication["Other"]);
        }

        /// <summary>
        /// The DataSet cache, with the prefix group that an application's own manager removes
        /// </summary>
        private class DataSetCache : AdoNetWebCacheManager
        {
            /// <summary>
            /// Reaches the protected cacheManager and prefix group so the test can remove the
            /// prefix group.
            /// </summary>
            public void RemovePrefixGroup()
            {
                this.cacheManager.RemoveAll(prefixCacheItemGroup);
            }
        }

        private int runs;

        private DataSet Read()
        {
            runs++;
            return new DataSet();
        }

        /// <summary>
        /// The expected run counts follow the scope. PerHttpRequest reads again on every new
        /// request, giving 1, 2, 3. PerHttpSession reads again only for a new session, giving 1, 1,
        /// 2. Application and Auto read once.
        /// </summary>
        [Theory]
        [InlineData(AdoNetWebCacheItemScope.PerHttpRequest, 2, 3)]
        [InlineData(AdoNetWebCacheItemScope.PerHttpSession, 1, 2)]
        [InlineData(AdoNetWebCacheItemScope.PerHttpApplication, 1, 1)]
        [InlineData(AdoNetWebCacheItemScope.Auto, 1, 1)]
        public void DataSetIsReadOnceFromTheScopeOfItsInformation(AdoNetWebCacheItemScope scope,
            int runsAfterNewRequest, int runsAfterNewSession)
        {
            AdoNetWebCacheItemInformation info = new AdoNetWebCacheItemInformation(new AdoNetCacheDBOperation(Read), scope);
            HttpSessionStateContainer session = Web.NewSession();
            Web.Request("", session);
            // Using scope.ToString() as the key keeps each theory case away from DataSets that
            // earlier cases left in shared stores.
            DataSet first = AdoNetWebCacheManager.Current.GetDataSet(scope.ToString(), info);
            // Assert.Same shows the second call returns the cached instance without calling Read.
            Assert.Same(first, AdoNetWebCacheManager.Current.GetDataSet(scope.ToString(), info));
            Assert.Equal(1, runs);

            Web.Request("", session);
            AdoNetWebCacheManager.Current.GetDataSet(scope.ToString(), info);
            Assert.Equal(runsAfterNewRequest, runs);

            Web.Request("", Web.NewSession());
            AdoNetWebCacheManager.Current.GetDataSet(scope.ToString(), info);
            Assert.Equal(runsAfterNewSession, runs);
        }

        [Fact]
        public void PlainDataSetInformationUsesTheAspNetCacheUnderTheComputedKey()
        {
            Web.Request("", null);
            // Plain, non-web information goes to the ASP.NET cache under the prefix followed by
            // the key, here "prefix.key".
            DataSet ds = AdoNetWebCacheManager.Current.GetDataSet("key",
                new AdoNetCacheItemInformation(new AdoNetCacheDBOperation(Read), "prefix."));
            Assert.Same(ds, HttpContext.Current.Cache["prefix.key"]);
        }

        [Fact]
        public void GroupedDataSetsGoWithThePrefixGroup()
        {
            DataSetCache cache = new DataSetCache();
            AdoNetWebCacheItemInformation perSession = new AdoNetWebCacheItemInformation(
                new AdoNetCacheDBOperation(Read), AdoNetWebCacheItemScope.PerHttpSession);
            // Both items share the group "group.", one stored per session and one per application.
            perSession.Group = new CacheItemGroup("group.");
            AdoNetWebCacheItemInformation perApplication = new AdoNetWebCacheItemInformation(
                new AdoNetCacheDBOperation(Read), AdoNetWebCacheItemScope.PerHttpApplication);
            perApplication.Group = perSession.Group;
            Web.Request("", Web.NewSession());
            cache.GetDataSet("grouped", perSession);
            cache.GetDataSet("grouped", perApplication);

            cache.RemovePrefixGroup();
            cache.GetDataSet("grouped", perSession);
            cache.GetDataSet("grouped", perApplication);
            // The count is 2 first reads plus 2 re-reads, so removing the prefix group also drops
            // grouped DataSets in the session and application scopes.
            Assert.Equal(4, runs);
        }
    }
}
