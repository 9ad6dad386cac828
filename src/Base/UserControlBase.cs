/*
 * Hosts shared helpers for user controls and hands most of them to the hosting PageBase page: the
 * query string, page cache, resource manager and error text control all come from it. On load the
 * control data-binds itself when the page asks for automatic binding. JavaScript support is read
 * from session state or, if nothing is stored there, from an optional JavascriptTest child
 * control. That control is only present after WantTestJavaScriptEnabled has been set to true.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.Caching;
using SelbeRio.Core.Caching;
using SelbeRio.Web.Common;

namespace SelbeRio.Web.Base
{
    /// <summary>
    /// Base class for pagebase user controls
    /// </summary>
    public class UserControlBase : System.Web.UI.UserControl
    {

        #region properties
        /// <summary>
        /// Flag and tester move together: IsJavaScriptEnabled reads the tester only when the flag
        /// is true, so the setter creates or drops the tester whenever the flag changes.
        /// </summary>
        private bool wantTestJavaScriptEnabled;
        private Controls.JavascriptTest javaScriptTester;
        /// <summary>
        /// Indicates if js tester should be enabled
        /// </summary>
        protected bool WantTestJavaScriptEnabled
        {
            get
            {
                return wantTestJavaScriptEnabled;
            }
            set
            {
                wantTestJavaScriptEnabled = value;
                // Setting true creates a new tester and adds it to the child controls. Setting
                // false removes it and clears the reference, and does nothing if no tester exists.
                if (value)
                {
                    javaScriptTester = new SelbeRio.Web.Controls.JavascriptTest();
                    this.Controls.Add(javaScriptTester);
                }
                else
                {
                    if (javaScriptTester != null)
                    {
                        this.Controls.Remove(javaScriptTester);
                        javaScriptTester = null;
                    }
                }
            }
        }
        /// <summary>
        /// Returns true if javascript is enabled
        /// </summary>
        protected bool IsJavaScriptEnabled
        {
            get
            {
                // A value stored in session wins over the tester, so after one postback has stored
                // the result the tester is no longer consulted in that session.
                object isJsEnabled = Session["IsJavaScriptEnabled"];
                if (isJsEnabled == null)
                {
                    // With no stored value and no tester there is nothing to answer from, so
                    // reading the property throws instead of guessing.
                    if (!wantTestJavaScriptEnabled)
                    {
                        throw new ArgumentException(string.Format(
                            SelbeRio.Web.Properties.Resources.Str_SelbeRio_Web_Base_UserControlBase_01));
                    }
                    else
                    {
                        bool testerEnabled = javaScriptTester.Enabled;
                        // The tester's result is stored only on a postback. On the first
                        // non-postback request it is returned but not saved, so later reads query
                        // the tester again.
                        if (IsPostBack)
                        {
                            this.Session["IsJavaScriptEnabled"] = testerEnabled;
                        }
                        return testerEnabled;
                        
                    }
                }
                else
                {
                    return Convert.ToBoolean(isJsEnabled);
                }
            }
        }
        #endregion

        /// <summary>
        /// raises the on load event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Binding happens after the base load, and only when the host is a PageBase with
            // AutoDataBind set. Any other page leaves binding to the control itself.
            if ((this.Page is PageBase) && ((PageBase)this.Page).AutoDataBind)
            {
                this.DataBind();
            }
        }

        /// <summary>
        /// Handles global key down enter handler
        /// </summary>
        /// <param name="button"></param>
        /// <returns></returns>
        protected string GlobalKeyDownEnterHandler(System.Web.UI.Control button)
        {
            // For a button whose ClientID is "ctl00_Save" this returns "GlobalKeyDownEnterHandler(
            // ctl00_Save )" for use in a client-side key handler.
            return string.Format("GlobalKeyDownEnterHandler( {0} )",
                button.ClientID);
        }

        #region querystring and cache
        /// <summary>
        /// Returns the querystring with the current values
        /// </summary>
        public SelbeRio.Web.Common.QueryString QS
        {
            get
            {
                // Returns null when the control has no page or the page is not a PageBase, so
                // callers must check the result before using it.
                if ((this.Page != null) && (this.Page is PageBase))
                {
                    return ((PageBase)this.Page).QS;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Gets the reference to the global page cache
        /// </summary>
        public System.Web.Caching.Cache PageCache
        {
            get
            {
                if ((this.Page != null) && (this.Page is PageBase))
                {
                    return ((PageBase)this.Page).PageCache;
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the resource manger of the current page
        /// </summary>
        public SelbeRio.Web.Common.DBStringResourceManagerBase ResMan
        {
            get
            {
                // Unlike QS and PageCache there is no check here: the page is cast directly, so
                // the host must be a PageBase.
                return ((PageBase)this.Page).ResMan;
            }
        }

        #region error
        /// <summary>
        /// Error text
        /// </summary>
        public virtual string ErrorText
        {
            get
            {
                return (ErrorTextControl.InnerHtml);
            }
            set
            {
                ErrorTextControl.InnerHtml = value;
                // The control is hidden whenever the assigned text is empty, so setting an empty
                // string also clears the visible error.
                ErrorTextControl.Visible = ErrorTextControl.InnerHtml.Length > 0;
            }
        }

        /// <summary>
        /// Reference to the error text control
        /// </summary>
        public virtual System.Web.UI.HtmlControls.HtmlGenericControl ErrorTextControl
        {
            get
            {
                // The error control belongs to the page, so every user control on that page writes
                // to the same element.
                return (this.Page as PageBase).ErrorTextControl;
            }
        }
        #endregion
        
    }
}
