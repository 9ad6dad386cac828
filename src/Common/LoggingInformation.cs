/*
 * Builds diagnostic text about the current web request for logging. All appends the web section to
 * the core logging text, and WebEnvironment gathers request data, view state details and session
 * data into blocks separated by blank lines. Each null value shows as (null) and long values are
 * cut. Outside a web request the web part is empty.
 */
#region using

using System;
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Globalization;
using SelbeRio.Core.Common;
using SelbeRio.Core.Localization;

#endregion

namespace SelbeRio.Web.Common
{
    public class LoggingInformation : SelbeRio.Core.Logging.LoggingInformation
    {
        new public static string All
        {
            get
            {
                // The web text is appended after a blank line even when it is empty.
                return SelbeRio.Core.Logging.LoggingInformation.All
                    + Environment.NewLine + Environment.NewLine
                    + WebEnvironment;
            }
        }

        public static string WebEnvironment
        {
            get
            {
                string str = String.Empty;

                // Without an HTTP context no section is built and an empty string is returned.
                if (HttpContext.Current != null)
                {
                    HttpRequest request = HttpContext.Current.Request;

                    if (request != null)
                    {
                        #region Request Information

                        string userLang = null;

                        // Joins the accepted languages with semicolons, so en-US and de give
                        // en-US; de. If the joined text trims to nothing, userLang becomes null
                        // and prints as (null).
                        if (request.UserLanguages != null
                             && request.UserLanguages.Length > 0)
                        {
                            userLang = string.Empty;

                            foreach (string ul in request.UserLanguages)
                            {
                                if (userLang.Length > 0) { userLang += "; "; }
                                userLang += ul;
                            }

                            userLang = userLang.Trim();

                            if (userLang.Length <= 0) { userLang = null; }
                        }

                        // Placeholder 2 is used twice, for the raw address and inside the lookup
                        // line. Placeholder 3 is the name that DnsGetHostEntryName resolves from
                        // that address.
                        string requestText = string.Format(CultureInfo.CurrentCulture,
                            "Absolute URI: {0}," + Environment.NewLine +
                            "Referer URI: {1}," + Environment.NewLine +
                            "User host address: {2}," + Environment.NewLine +
                            "Resolved user host address: {3}," + Environment.NewLine +
                            "Lookup user host address: http://www.dnsstuff.com/tools/city.ch?ip={2}," + Environment.NewLine +
                            "User host name: {4}," + Environment.NewLine +
                            "User agent: {5}," + Environment.NewLine +
                            "HTTP method: {6}," + Environment.NewLine +
                            "User languages: {7}.",
                            (request.Url == null || request.Url.AbsoluteUri == null ? "(null)" : request.Url.AbsoluteUri),
                            (request.UrlReferrer == null || request.UrlReferrer.AbsoluteUri == null ? "(null)" : request.UrlReferrer.AbsoluteUri),
                            (request.UserHostAddress == null ? "(null)" : request.UserHostAddress),
                            (request.UserHostAddress == null ? "(null)" : SelbeRio.Core.Logging.LoggingInformation.DnsGetHostEntryName(request.UserHostAddress)),
                            (request.UserHostName == null ? "(null)" : request.UserHostName),
                            (request.UserAgent == null ? "(null)" : request.UserAgent),
                            (request.HttpMethod == null ? "(null)" : request.HttpMethod),
                            (userLang == null ? "(null)" : userLang));

                        #region Check for empty

                        // str is still empty here, so the request block starts the text without a
                        // leading line break.
                        if (str.Length > 0) { str += Environment.NewLine; }
                        str += requestText;

                        #endregion
                        #endregion
                    }

                    #region ViewState Information

                    // View state details are only added when the handler is a Page; for any other
                    // handler this block is skipped.
                    System.Web.UI.Page currentPage = HttpContext.Current.Handler as System.Web.UI.Page;

                    if (currentPage != null && request != null)
                    {
                        string viewStateKey = currentPage.ViewStateUserKey;
                        // An unset ViewStateUserKey is reported as __VIEWSTATE, while the value
                        // itself is read from the posted __VIEWSTATE field.
                        if (viewStateKey == null || viewStateKey.Length <= 0)
                        {
                            viewStateKey = "__VIEWSTATE";
                        }

                        string viewState = null;
                        int viewStateLength = 0;

                        if (viewStateKey != null)
                        {
                            viewState = request["__VIEWSTATE"];

                            // The length is taken before cutting. A 500-character value therefore
                            // reports 500 characters while showing only its first 200, followed by
                            // ... (cut).
                            if (viewState != null)
                                viewStateLength = viewState.Length;

                            if (viewState != null && viewState.Length > 200)
                                viewState = viewState.Substring(0, 200) + "... (cut)";
                        }

                        string viewStateText = string.Format(CultureInfo.CurrentCulture,
                            "View state key: {0}" + Environment.NewLine +
                            "View state value length: {1} characters" + Environment.NewLine +
                            "View state value: {2}.",
                            (viewStateKey == null ? "(null)" : viewStateKey),
                            viewStateLength,
                            (viewState == null ? "(null)" : viewState));

                        if (str.Length > 0) str += Environment.NewLine + Environment.NewLine;

                        str += viewStateText;
                    }
                    #endregion

                    #region Session Information

                    // Session data appears only when the request has a session; the summary block
                    // is followed by a separate block listing each entry.
                    HttpSessionState session = HttpContext.Current.Session;

                    if (session != null)
                    {
                        string sessionText = string.Format(CultureInfo.CurrentCulture,
                            "Session ID: {0}" + Environment.NewLine +
                            "Is new session: {1}" + Environment.NewLine +
                            "Is cookieless session: {2}" + Environment.NewLine +
                            "Session element count: {3}" + Environment.NewLine +
                            "Session mode: {4}" + Environment.NewLine +
                            "Session timeout: {5}.",
                            (session.SessionID == null ? "(null)" : session.SessionID),
                            (session.IsNewSession),
                            (session.IsCookieless),
                            (session.Count),
                            (session.Mode),
                            (session.Timeout)
                        );

                        if (str.Length > 0) str += Environment.NewLine + Environment.NewLine;

                        str += sessionText;

                        sessionText = "Session content details: " + Environment.NewLine + GetSessionContentDetails();

                        if (str.Length > 0) str += Environment.NewLine + Environment.NewLine;

                        str += sessionText;

                    }

                    #endregion
                }

                return str;
            }
        }

        /// <summary>
        /// Lists each session entry on its own line as a numbered item with key, full type name and
        /// ToString value, for example [1./'Cart' ('System.String')]: 'abc'. All keys are copied
        /// into a list before any value is read.
        /// </summary>
        private static string GetSessionContentDetails()
        {
            HttpSessionState session = HttpContext.Current.Session;

            if (session == null) { return String.Empty; }

            string ret = String.Empty;

            System.Collections.Generic.List<string> sessKeys = new System.Collections.Generic.List<string>();

            foreach (string key in session.Keys)
            {
                sessKeys.Add(key);
            }

            int i = 1;

            foreach (string key in sessKeys)
            {
                if (ret.Length > 0)
                {
                    ret += Environment.NewLine;
                }

                object o = session[key];

                string oType;
                string oVal;

                // A null entry prints with an empty type and value, as ('') and ''.
                if (o == null)
                {
                    oType = String.Empty;
                    oVal = String.Empty;
                }
                else
                {
                    oType = o.GetType().FullName;
                    oVal = o.ToString();

                    // A 300-character value becomes its first 250 characters followed by ... (300
                    // characters).
                    if (oVal.Length > 250)
                    {
                        oVal = String.Format("{0}... ({1} characters)", oVal.Substring(0, 250), oVal.Length);
                    }
                }

                ret += String.Format("[{0}./'{1}' ('{2}')]: '{3}'", i, key, oType, oVal);

                i++;
            }

            // Trim removes surrounding whitespace; a session with no entries yields an empty
            // string.
            return ret.Trim();
        }
    }
}
