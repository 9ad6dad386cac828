/*
 * Builds the web library's configuration as a lazily created process-wide instance, reading the
 * "selbeRioWeb" configuration section on first access. Creating it runs the one-time library setup
 * in order: core configuration, then logging hooks through the nested initialiser, then the
 * ADO.NET web cache manager. The logging hooks supply the Web.config path and attach web
 * environment details to error-level log entries. The Cache property makes sure the core
 * configuration holds a WebCacheManager, replacing any other cache type.
 */
using System;
using System.Xml;
using System.Configuration;
using System.Diagnostics;

using SelbeRio.Core.Base;
using SelbeRio.Core;
using SelbeRio.Web.Caching;
using SelbeRio.Core.Logging;
using SelbeRio.Web.Common;
using SelbeRio.Core.Data;
using System.Web;
using System.IO;

namespace SelbeRio.Web
{
    /// <summary>
    /// Configuration class for the SelbeRio.Web library
    /// </summary>
    public class LibraryConfiguration : LibraryConfigurationBase, ILibraryConfiguration
    {
        private static object typeLock = new object();
        /// <summary>
        /// Volatile so a thread that skips the lock in Current still sees a fully assigned
        /// instance.
        /// </summary>
        private static volatile LibraryConfiguration current = null;

        /// <summary>
        /// Holds the event handlers registered with LogCentral, and creating it is what registers
        /// them. Initialize keeps it in a static field so this happens only once.
        /// </summary>
        class LibraryInitialisator
        {

            /// <summary>
            /// initialize library for stuff
            /// that doesnt work in constructor
            /// </summary>
            public LibraryInitialisator()
            {
                // Define find event
                LogCentral.FindConfigurationFilePath +=
                    new LogCentralFindConfigurationFilePathEventHandler(LogCentral_FindConfigurationFilePath);

                // Define event for more informations
                LogCentral.Current.RequestMoreInformation +=
                    new LogCentralRequestMoreInformationEventHandler(LogCentral_RequestMoreInformationHttp);
                // Turning off the assert UI on default listeners stops a failed Debug.Assert from
                // trying to show a message box in the server process.
                foreach (TraceListener listener in Debug.Listeners)
                {
                    if (listener is DefaultTraceListener)
                    {
                        ((DefaultTraceListener)listener).AssertUiEnabled = false;
                    }
                }
            }

            /// <summary>
            /// Find configuration file path delegate
            /// </summary>
            /// <param name="sender"></param>
            /// <returns></returns>
            private string LogCentral_FindConfigurationFilePath(object sender)
            {
                if ((HttpContext.Current != null) && 
                    (HttpContext.Current.Server != null) &&
                    (HttpContext.Current.Request != null))
                {
                    // Maps the application root to disk, trims a trailing backslash and appends
                    // the file name, so "C:\sites\app\" becomes "C:\sites\app\Web.config".
                    string configPath = HttpContext.Current.Server.MapPath(HttpContext.Current.Request.ApplicationPath).TrimEnd('\\') 
                        + "\\Web.config";
                    if (File.Exists(configPath))
                    {
                        return configPath;
                    }
                    else
                    {
                        // An empty string is returned both when the file is missing and when there
                        // is no HTTP context, so LogCentral receives no path in either case.
                        return string.Empty;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Logcentral request more informations delegate
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void LogCentral_RequestMoreInformationHttp(object sender,
                LogCentralRequestMoreInformationEventArgs e)
            {
                // Only errors, warnings and unhandled exceptions get the web environment text;
                // other log types are left unchanged.
                if (
                    (e.Type == LogType.Error) ||
                    (e.Type == LogType.Warning) ||
                    (e.Type == LogType.UnhandledException)
                    )
                {
                    e.MoreInformationMessage = Common.LoggingInformation.WebEnvironment;
                }
            }
        }

        /// <summary>
        /// Returns the current library configuration instance
        /// </summary>
        /// <value>The current.</value>
        public static LibraryConfiguration Current
        {
            get 
            {
                // Double-checked locking: the unlocked test avoids taking the lock after the first
                // creation, and the second test inside the lock stops two threads from both
                // building an instance.
                if (current == null)
                {
                    lock (typeLock)
                    {
                        if (current == null)
                        {
                            // A section that is missing or is not an XmlNode yields null, which is
                            // then passed to LoadFromXml.
                            XmlNode node = ConfigurationManager.GetSection("selbeRioWeb") as XmlNode;
                            LibraryConfiguration configuration = new LibraryConfiguration();
                            configuration.Initialize();
                            configuration.LoadFromXml(node);
                            // The field is assigned only after Initialize and LoadFromXml finish,
                            // so no caller can receive a half-initialised instance.
                            current = configuration;
                        }
                    }
                }
                return current;
            }
        }
        private static LibraryInitialisator libraryInitialisator = null;

        /// <summary>
        /// Initializes the library
        /// </summary>
        public void Initialize()
        {
            // The static initialiser reference doubles as the "already initialised" marker. Once
            // it is set, later calls skip the core setup, the handler registration and the cache
            // manager setup.
            if (libraryInitialisator == null)
            {
                SelbeRio.Core.LibraryConfiguration.Current.Initialize();

                libraryInitialisator = new LibraryInitialisator();

                AdoNetWebCacheManager.Current.Initialize();
            }
        }

        /// <summary>
        /// Loads the configuration from xml (not supported this time)
        /// </summary>
        /// <param name="node">the xml node</param>
        public void LoadFromXml(XmlNode node)
        {
        }

        /// <summary>
        /// Gets or sets the current cache manager
        /// </summary>
        public WebCacheManager Cache
        {
            get
            {
                // Any cache held by the core configuration that is not a WebCacheManager,
                // including none, is replaced by a newly initialised WebCacheManager before it is
                // returned.
                if ((SelbeRio.Core.LibraryConfiguration.Current.Cache
                    as WebCacheManager) == null)
                {
                    SelbeRio.Core.LibraryConfiguration.Current.Cache
                        = new WebCacheManager();
                    SelbeRio.Core.LibraryConfiguration.Current.Cache.Initialize();
                }
                return SelbeRio.Core.LibraryConfiguration.Current.Cache
                    as WebCacheManager;
            }
            set
            {
                SelbeRio.Core.LibraryConfiguration.Current.Cache = value;
            }
        }
    }
}
