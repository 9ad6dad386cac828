/*
 * Tests a user control built on UserControlBase and placed in the form of a PageBase page. The
 * control should detect JavaScript on a postback and keep the result in the session. It should
 * also take its query string, cache, resource strings, data binding and error text from the page.
 * Each request builds a new DemoPage and runs it through Web.Run or Web.PostBack, and one session
 * carries state between requests.
 */
using System;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SelbeRio.Web.Base;
using SelbeRio.Web.Common;
using SelbeRio.Web.Controls;
using Xunit;

namespace SelbeRio.Web.Tests
{
    public class UserControlTests
    {
        private class DemoControl : UserControlBase
        {
            public bool TestJavaScript;
            public int Binds;
            public Button Ok = new Button();

            /// <summary>
            /// Adds Ok before copying TestJavaScript, so the flag must be set before the page runs,
            /// since OnInit reads it during the life cycle.
            /// </summary>
            protected override void OnInit(EventArgs e)
            {
                base.OnInit(e);
                Ok.ID = "ok";
                Controls.Add(Ok);
                WantTestJavaScriptEnabled = TestJavaScript;
            }

            public override void DataBind()
            {
                Binds++;
                base.DataBind();
            }

            public bool JavaScriptEnabled
            {
                get { return IsJavaScriptEnabled; }
            }

            public void StopTest()
            {
                WantTestJavaScriptEnabled = false;
            }

            public string EnterHandler()
            {
                return GlobalKeyDownEnterHandler(Ok);
            }
        }

        /// <summary>
        /// Returns each name in upper case, so the test can tell that this manager is the one the
        /// control reads: "hello" gives "HELLO".
        /// </summary>
        private class Strings : DBStringResourceManagerBase
        {
            public override string this[string name]
            {
                get { return name.ToUpper(); }
            }
        }

        private class DemoPage : PageBase
        {
            public DemoControl Control = new DemoControl();

            /// <summary>
            /// The control's ID "demo" is the naming container behind the posted field "demo$ctl00"
            /// and the client ID "demo_ok". ErrorTextControl sits in the form before base.OnInit
            /// runs.
            /// </summary>
            protected override void OnInit(EventArgs e)
            {
                HtmlForm form = new HtmlForm();
                form.ID = "form";
                Controls.Add(form);
                ErrorTextControl = new HtmlGenericControl("div");
                form.Controls.Add(ErrorTextControl);
                Control.ID = "demo";
                form.Controls.Add(Control);
                base.OnInit(e);
            }
        }

        /// <summary>
        /// Looks only at direct children, not deeper descendants.
        /// </summary>
        private static bool HasTester(Control control)
        {
            foreach (Control child in control.Controls)
            {
                if (child is JavascriptTest)
                {
                    return true;
                }
            }
            return false;
        }

        [Fact]
        public void JavaScriptIsDetectedOnPostBackAndKeptInTheSession()
        {
            HttpSessionStateContainer session = Web.NewSession();
            DemoPage page = new DemoPage();
            page.Control.TestJavaScript = true;
            // The first GET only adds the tester, so nothing is detected yet and the session entry
            // stays null.
            string html = Web.Run(page, "", session, null);
            Assert.True(HasTester(page.Control));
            Assert.False(page.Control.JavaScriptEnabled);
            Assert.Null(((IHttpSessionState)session)["IsJavaScriptEnabled"]);

            page = new DemoPage();
            page.Control.TestJavaScript = true;
            // Posting "1" to the tester field stores true in the shared session.
            html = Web.PostBack(page, html, "", session, "demo$ctl00", "1");
            Assert.True(page.Control.JavaScriptEnabled);
            Assert.Equal(true, ((IHttpSessionState)session)["IsJavaScriptEnabled"]);

            page = new DemoPage();
            page.Control.TestJavaScript = true;
            // Posting "0" still reads as enabled, because true is already kept in the session.
            Web.PostBack(page, html, "", session, "demo$ctl00", "0");
            Assert.True(page.Control.JavaScriptEnabled);

            page.Control.StopTest();
            Assert.False(HasTester(page.Control));
            ((IHttpSessionState)session)["IsJavaScriptEnabled"] = null;
            ArgumentException error = Assert.Throws<ArgumentException>(delegate { bool enabled = page.Control.JavaScriptEnabled; });
            Assert.Contains("JavaScript test is not turned on", error.Message);
        }

        [Fact]
        public void UserControlUsesTheServicesOfItsPage()
        {
            QueryString link = new QueryString();
            link["id"] = "42";
            DemoPage page = new DemoPage();
            // With AutoDataBind on, the control's DataBind runs once. The second run below leaves
            // it off and counts zero.
            page.AutoDataBind = true;
            page.ResMan = new Strings();
            Web.Run(page, link.Encode(), Web.NewSession(), null);
            Assert.Equal(1, page.Control.Binds);
            Assert.Equal("42", page.Control.QS["id"]);
            Assert.Same(page.Cache, page.Control.PageCache);
            Assert.Equal("HELLO", page.Control.ResMan["hello"]);
            Assert.Equal("GlobalKeyDownEnterHandler( demo_ok )", page.Control.EnterHandler());

            // Setting ErrorText fills the page's error element and shows it. An empty string hides
            // it.
            page.Control.ErrorText = "Wrong";
            Assert.Equal("Wrong", page.ErrorTextControl.InnerHtml);
            Assert.True(page.ErrorTextControl.Visible);
            page.Control.ErrorText = "";
            Assert.False(page.ErrorTextControl.Visible);

            page = new DemoPage();
            Web.Run(page, "", Web.NewSession(), null);
            Assert.Equal(0, page.Control.Binds);

            // A plain Page is not a PageBase, so the control gets null for QS and PageCache.
            Page plain = new Page();
            DemoControl control = new DemoControl();
            plain.Controls.Add(control);
            Assert.Null(control.QS);
            Assert.Null(control.PageCache);
        }
    }
}
