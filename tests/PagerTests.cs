/*
 * Tests PostBackGooglePager across a first request and two postbacks. The page's links, its first,
 * back and last links, its event arguments and its item indexes are checked. PagerPage builds the
 * form and pager in OnInit, so the pager has the same ID on every postback. TotalItemCount is set
 * only on the first request, and the postback pages leave Total at 0. The tests therefore pass
 * only if the pager keeps its count across postbacks.
 */
using System;
using System.Collections.Generic;
using System.Web.SessionState;
using System.Web.UI.HtmlControls;
using SelbeRio.Web.Base;
using SelbeRio.Web.Controls;
using Xunit;

namespace SelbeRio.Web.Tests
{
    public class PagerTests
    {
        private class PagerPage : PageBase
        {
            public PostBackGooglePager Pager;
            public int Total;
            public List<string> Raised = new List<string>();

            protected override void OnInit(EventArgs e)
            {
                HtmlForm form = new HtmlForm();
                form.ID = "form";
                Controls.Add(form);
                Pager = new PostBackGooglePager(this);
                Pager.ID = "pager";
                Pager.ItemsPerPage = 10;
                Pager.PageChanging += delegate(object sender, PostBackGooglePagerPageChangeEventArgs args)
                {
                    // The logged numbers are zero-based: "changing 0>4/4" moves from the first
                    // page to the page shown as 5.
                    Raised.Add("changing " + args.OldPageNumber + ">" + args.NewPageNumber + "/" + args.NewPageIndex);
                };
                Pager.PageChanged += delegate(object sender, PostBackGooglePagerPageChangeEventArgs args)
                {
                    Raised.Add("changed " + args.OldPageNumber + ">" + args.NewPageNumber);
                };
                form.Controls.Add(Pager);
                base.OnInit(e);
            }

            protected override void OnLoad(EventArgs e)
            {
                base.OnLoad(e);
                if (!IsPostBack)
                {
                    Pager.TotalItemCount = Total;
                }
            }
        }

        [Fact]
        public void PagerRendersLinksAroundTheCurrentPageAndMovesOnAClick()
        {
            HttpSessionStateContainer session = Web.NewSession();
            PagerPage page = new PagerPage();
            // 95 items at 10 per page give 10 pages.
            page.Total = 95;
            string html = Web.Run(page, "", session, null);
            Assert.Contains(" <b>1</b> ", html);
            // The window around page 1 ends at page 8 (PageNo 7, control ctl06), so page 9 has no
            // link.
            Assert.Contains("title=\"Show page 8\" PageNo=\"7\" href=\"javascript:__doPostBack(&#39;pager$ctl06&#39;", html);
            Assert.DoesNotContain("Show page 9", html);
            Assert.Contains("title=\"Show the last page\"", html);
            // The first page gets a last-page link but no first-page link.
            Assert.DoesNotContain("Show the first page", html);

            page = new PagerPage();
            // Posting back with event target pager$ctl03 moves to zero-based page 4.
            html = Web.PostBack(page, html, "", session, "__EVENTTARGET", "pager$ctl03");
            Assert.Equal(new string[] { "changing 0>4/4", "changed 0>4" }, page.Raised);
            // The offset is 4 × 10 = 40, and the upper index is 40 + 10 − 1 = 49.
            Assert.Equal(40, page.Pager.ItemOffset);
            Assert.Equal(49, page.Pager.UpperItemIndex);
            Assert.Contains(" <b>5</b> ", html);
            Assert.Contains("title=\"Show the first page\"", html);
            Assert.Contains("title=\"Go one page back\"", html);

            page = new PagerPage();
            html = Web.PostBack(page, html, "", session, "__EVENTTARGET", "pager$ctl12");
            Assert.Equal("changing 4>9/9", page.Raised[0]);
            // The last page holds items 90 to 94: the upper index stops at 95 − 1 and does not
            // reach 99.
            Assert.Equal(90, page.Pager.LowerItemIndex);
            Assert.Equal(94, page.Pager.UpperItemIndex);
            Assert.Contains(" <b>10</b> ", html);
            Assert.DoesNotContain("title=\"Show the last page\"", html);
        }

        [Fact]
        public void PagerRendersNothingWhenAllItemsFitOnOnePage()
        {
            PagerPage page = new PagerPage();
            page.Total = 10;
            // 10 items at 10 per page fit on one page, so no postback links are rendered.
            Assert.DoesNotContain("__doPostBack(&#39;pager", Web.Run(page, "", Web.NewSession(), null));
        }
    }
}
