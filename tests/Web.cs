using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using System.Web.UI;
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
        /// A form posted back to Default.aspx
        /// </summary>
        private class PostRequest : SimpleWorkerRequest
        {
            private byte[] body;

            public PostRequest(string query, string form, TextWriter output)
                : base("Default.aspx", query, output)
            {
                body = Encoding.UTF8.GetBytes(form);
            }

            public override string GetHttpVerbName()
            {
                return "POST";
            }

            public override string GetKnownRequestHeader(int index)
            {
                if (index == HeaderContentType)
                {
                    return "application/x-www-form-urlencoded";
                }
                return (index == HeaderContentLength) ? body.Length.ToString() : base.GetKnownRequestHeader(index);
            }

            public override byte[] GetPreloadedEntityBody()
            {
                return body;
            }
        }

        /// <summary>
        /// Makes a GET request the current one, with the given session (or none)
        /// </summary>
        public static HttpContext Request(string query, HttpSessionStateContainer session)
        {
            return Start(new SimpleWorkerRequest("Default.aspx", query, new StringWriter()), session);
        }

        /// <summary>
        /// Runs a page through its life cycle, as a GET or with the form posted, and returns its HTML
        /// </summary>
        public static string Run(Page page, string query, HttpSessionStateContainer session, string form)
        {
            StringWriter output = new StringWriter();
            HttpContext context = Start((form == null) ? new SimpleWorkerRequest("Default.aspx", query, output)
                : new PostRequest(query, form, output), session);
            context.Handler = page;
            page.ProcessRequest(context);
            context.Response.Flush();
            return output.ToString();
        }

        /// <summary>
        /// Posts the page back with the state fields of its last HTML and the given name/value pairs
        /// </summary>
        public static string PostBack(Page page, string html, string query, HttpSessionStateContainer session,
            params string[] fields)
        {
            StringBuilder form = new StringBuilder();
            foreach (Match field in Regex.Matches(html, "name=\"(__VIEWSTATE|__EVENTVALIDATION)\" id=\"\\w+\" value=\"([^\"]*)\""))
            {
                form.Append(field.Groups[1].Value + "=" + HttpUtility.UrlEncode(HttpUtility.HtmlDecode(field.Groups[2].Value)) + "&");
            }
            for (int i = 0; i < fields.Length; i += 2)
            {
                form.Append(fields[i] + "=" + HttpUtility.UrlEncode(fields[i + 1]) + "&");
            }
            return Run(page, query, session, form.ToString());
        }

        private static HttpContext Start(SimpleWorkerRequest request, HttpSessionStateContainer session)
        {
            HttpContext context = new HttpContext(request);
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
