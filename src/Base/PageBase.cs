using System.Web.UI.HtmlControls;
using SelbeRio.Web.Common;

namespace SelbeRio.Web.Base
{
    /// <summary>
    /// Base class for pages: holds what its user controls and the pager read from the page
    /// </summary>
    public class PageBase : System.Web.UI.Page
    {
        private bool autoDataBind = false;
        private QueryString qs;
        private DBStringResourceManagerBase resMan;
        private HtmlGenericControl errorTextControl;

        /// <summary>
        /// Indicates if the user controls bind their data on load
        /// </summary>
        public bool AutoDataBind
        {
            get
            {
                return autoDataBind;
            }
            set
            {
                autoDataBind = value;
            }
        }

        /// <summary>
        /// Returns the values of the encrypted query string of this request
        /// </summary>
        public QueryString QS
        {
            get
            {
                if (qs == null)
                {
                    qs = new QueryString();
                    // A link made with "Page.aspx?" + queryString.Encode() is read back from the
                    // raw text after the '?'.
                    string rawUrl = Request.RawUrl;
                    int queryStart = rawUrl.IndexOf('?');
                    if (queryStart >= 0)
                    {
                        qs.Decode(rawUrl.Substring(queryStart + 1));
                    }
                }
                return qs;
            }
        }

        /// <summary>
        /// Gets the reference to the global page cache
        /// </summary>
        public System.Web.Caching.Cache PageCache
        {
            get
            {
                return this.Cache;
            }
        }

        /// <summary>
        /// Gets or sets the string resource manager of the application
        /// </summary>
        public DBStringResourceManagerBase ResMan
        {
            get
            {
                return resMan;
            }
            set
            {
                resMan = value;
            }
        }

        /// <summary>
        /// Gets or sets the element that shows the error text
        /// </summary>
        public HtmlGenericControl ErrorTextControl
        {
            get
            {
                return errorTextControl;
            }
            set
            {
                errorTextControl = value;
            }
        }
    }
}
