using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using Xunit;

// The tests share the ASP.NET cache and the application state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelbeRio.Web.Tests
{
    /// <summary>
    /// Requests in the test process, with what an ASP.NET host gives the AppDomain
    /// </summary>
    internal static class Web
    {
        public static readonly string AppPath = Path.GetDirectoryName(typeof(Web).Assembly.Location);

        static Web()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            domain.SetData(".appPath", AppPath);
            domain.SetData(".appVPath", "/");
            domain.SetData(".appId", "tests");
            domain.SetData(".domainId", "tests");
            domain.SetData(".appDomain", "*");
            domain.SetData(".hostingVirtualPath", "/");
            domain.SetData(".hostingInstallDir", Path.GetDirectoryName(typeof(object).Assembly.Location));
        }

        public static HttpSessionStateContainer NewSession()
        {
            return new HttpSessionStateContainer(Guid.NewGuid().ToString(), new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
        }

        /// <summary>
        /// Makes a GET request the current one, with the given session (or none)
        /// </summary>
        public static HttpContext Request(string query, HttpSessionStateContainer session)
        {
            HttpContext context = new HttpContext(new SimpleWorkerRequest("Default.aspx", query, new StringWriter()));
            if (session != null)
            {
                SessionStateUtility.AddHttpSessionStateToContext(context, session);
            }
            HttpContext.Current = context;
            return context;
        }

        public static void NoRequest()
        {
            HttpContext.Current = null;
        }
    }
}
