/*
 * Checks that the web LibraryConfiguration hooks into core logging and caching.
 */
using System.Diagnostics;
using System.IO;
using SelbeRio.Core.Caching;
using SelbeRio.Core.Logging;
using SelbeRio.Web.Caching;
using Xunit;

namespace SelbeRio.Web.Tests
{
    public class StartUpTests
    {
        [Fact]
        public void StartUpHooksTheWebApplicationIntoLogging()
        {
            Web.NoRequest();
            LibraryConfiguration configuration = LibraryConfiguration.Current;
            Assert.Same(configuration, LibraryConfiguration.Current);
            Assert.Equal("", LogCentral.ConfigurationFilePath);

            Web.Request("", null);
            // A request alone is not enough: the path stays empty until Web.config exists in the
            // application folder.
            Assert.Equal("", LogCentral.ConfigurationFilePath);
            string webConfig = Path.Combine(Web.AppPath, "Web.config");
            File.WriteAllText(webConfig, "<configuration />");
            try
            {
                Assert.Equal(Web.AppPath + "\\Web.config", LogCentral.ConfigurationFilePath);
            }
            finally
            {
                File.Delete(webConfig);
            }

            StringWriter log = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(log);
            Trace.Listeners.Add(listener);
            try
            {
                LogCentral.Current.Log(LogType.Info, "info");
                // Info entries get no request details, while error entries get the web environment
                // text.
                Assert.DoesNotContain("Absolute URI", log.ToString());
                LogCentral.Current.Log(LogType.Error, "error");
                Assert.Contains("Absolute URI: http://127.0.0.1/Default.aspx", log.ToString());
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            SelbeRio.Core.LibraryConfiguration.Current.Cache = new CacheManager(null);
            WebCacheManager cache = configuration.Cache;
            Assert.NotNull(cache);
            // Even after a plain CacheManager was set, the core configuration is expected to hold
            // the web manager once the web configuration's Cache has been read.
            Assert.Same(cache, SelbeRio.Core.LibraryConfiguration.Current.Cache);
        }
    }
}
