/*
 * Renders a page bar of postback links for a list of TotalItemCount items shown ItemsPerPage at a
 * time. All state, including the item offset and the derived page counts, lives in ViewState. Each
 * write to ItemOffset or TotalItemCount recomputes the derived values through CalcValues.
 * CreateChildControls rebuilds the bar from that state, and each click handler raises
 * PageChanging, moves ItemOffset, rebuilds the bar, then raises PageChanged.
 */
#region using

using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SelbeRio.Core.Common;
using SelbeRio.Core.Localization;
using SelbeRio.Web.Base;

#endregion

namespace SelbeRio.Web.Controls
{
    public class PostBackGooglePager : Control, INamingContainer
    {
        #region Events

        public event PostBackGooglePagerPageChangeEventHandler PageChanging;
        public event PostBackGooglePagerPageChangeEventHandler PageChanged;

        #endregion

        /// <summary>
        /// Holds the hosting page. The constructors cast it to PageBase, so a page of another type
        /// throws InvalidCastException at construction.
        /// </summary>
        private PageBase currentWebPage;

        ////////////////////////////////

        #region Konstruktoren

        public PostBackGooglePager() { this.currentWebPage = (PageBase)HttpContext.Current.Handler; this.Prefix = String.Empty; this.InitIt(); }
        public PostBackGooglePager(string prefix) { this.currentWebPage = (PageBase)HttpContext.Current.Handler; this.Prefix = prefix; this.InitIt(); }

        public PostBackGooglePager(Page currentPage) { this.currentWebPage = (PageBase)currentPage; this.Prefix = String.Empty; this.InitIt(); }
        public PostBackGooglePager(Page currentWebPage, string prefix) { this.currentWebPage = (PageBase)currentWebPage; this.Prefix = prefix; this.InitIt(); }

        #endregion

        #region Default values

        /// <summary>
        /// Number of pages shown on each side of the current page; the window in
        /// CreateChildControls shows this many before it and one fewer after it.
        /// </summary>
        public static readonly int DefaultPagerCorona = 8;
        public static readonly int DefaultItemsPerPage = 20;
        public static readonly int DefaultMaxPagesCount = 20;

        #endregion

        #region Initialization

        /// <summary>
        /// Resets Counter and Anchor, then computes the derived page values from whatever offset
        /// and size ViewState holds at this moment.
        /// </summary>
        public void InitIt() { this.Counter = 0; this.Anchor = String.Empty; this.CalcValues(); }

        #endregion

        ////////////////////////////////

        #region Public Properties

        public int LowerItemIndex { get { return this.ItemOffset; } }
        /// <summary>
        /// Zero-based index of the last item on the current page, capped at the last item overall.
        /// Offset 40, 20 per page and 45 items give min(59, 44) = 44.
        /// </summary>
        public int UpperItemIndex { get { return Math.Min(this.ItemOffset + this.ItemsPerPage - 1, this.TotalItemCount - 1); } }

        /// <summary>
        /// Unset entries read as 0. Setting either value recomputes PagesCount, RealPagesCount and
        /// CurrentPageNumber at once.
        /// </summary>
        public int ItemOffset { get { return ((this.ViewState["Offset"] == null) ? 0 : (int)this.ViewState["Offset"]); } set { this.ViewState["Offset"] = value; this.CalcValues(); } }
        public int TotalItemCount { get { return ((this.ViewState["Size"] == null) ? 0 : (int)this.ViewState["Size"]); } set { this.ViewState["Size"] = value; this.CalcValues(); } }

        #endregion

        ////////////////////////////////

        #region Public Properties working on ViewState

        public string Prefix { get { return ConvertHelper.ToString(this.ViewState["Prefix"]); } set { this.ViewState["Prefix"] = value; } }
        public int Counter { get { return ConvertHelper.ToInt32(this.ViewState["Counter"]); } set { this.ViewState["Counter"] = value; } }
        public string Anchor { get { return ConvertHelper.ToString(this.ViewState["Anchor"]); } set { this.ViewState["Anchor"] = value; } }
        public int PagesCount { get { return ConvertHelper.ToInt32(this.ViewState["PagesCount"]); } set { this.ViewState["PagesCount"] = value; } }
        public int RealPagesCount { get { return ConvertHelper.ToInt32(this.ViewState["RealPagesCount"]); } set { this.ViewState["RealPagesCount"] = value; } }
        public int CurrentPageNumber { get { return ConvertHelper.ToInt32(this.ViewState["CurrentPageNumber"]); } set { this.ViewState["CurrentPageNumber"] = value; } }
        public bool MorePagesAvailable { get { return ConvertHelper.ToBoolean(this.ViewState["MorePagesAvailable"]); } set { this.ViewState["MorePagesAvailable"] = value; } }

        /// <summary>
        /// These three pass their Default constant to ConvertHelper as the second argument. Unlike
        /// ItemOffset, setting ItemsPerPage does not call CalcValues; the derived values catch up
        /// on the next CalcValues call, such as the one in CreateChildControls.
        /// </summary>
        public int PagerCorona { get { return ConvertHelper.ToInt32(this.ViewState["PagerCorona"], DefaultPagerCorona); } set { this.ViewState["PagerCorona"] = value; } }
        public int ItemsPerPage { get { return ConvertHelper.ToInt32(this.ViewState["ItemsPerPage"], DefaultItemsPerPage); } set { this.ViewState["ItemsPerPage"] = value; } }
        public int MaxPagesCount { get { return ConvertHelper.ToInt32(this.ViewState["MaxPagesCount"], DefaultMaxPagesCount); } set { this.ViewState["MaxPagesCount"] = value; } }

        #endregion

        ////////////////////////////////

        #region Calculation of real values

        protected void CalcValues()
        {
            // Integer division rounded up: 45 items at 20 per page give 2 with remainder 5, so 3
            // pages. ItemsPerPage must not be 0, or the division throws DivideByZeroException.
            this.PagesCount = this.TotalItemCount / this.ItemsPerPage;
            if (this.TotalItemCount % this.ItemsPerPage > 0)
            {
                this.PagesCount += 1;
            }

            this.RealPagesCount = this.PagesCount;

            // Zero-based page holding the first shown item: offset 40 at 20 per page is page 2,
            // shown to users as 3.
            this.CurrentPageNumber = this.ItemOffset / this.ItemsPerPage;
        }

        #endregion

        ////////////////////////////////

        #region OnEvent

        protected void OnPageChanging(PostBackGooglePagerPageChangeEventArgs e) { if (this.PageChanging != null) { this.PageChanging(this, e); } }
        protected void OnPageChanged(PostBackGooglePagerPageChangeEventArgs e) { if (this.PageChanged != null) { this.PageChanged(this, e); } }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        #endregion

        ////////////////////////////////

        #region CreateChildControls et. al.

        protected override void EnsureChildControls()
        {
            base.EnsureChildControls();
        }

        protected override void CreateChildControls()
        {
            #region Count Pages

            // Clearing first lets RecreateChildControls rebuild the bar after a page change
            // without duplicating links.
            this.Controls.Clear();

            this.CalcValues();

            // With no more items than fit on one page the bar stays empty, so 20 items at 20 per
            // page render nothing.
            if (this.TotalItemCount > this.ItemsPerPage)
            {
                #region Create Links

                // First and previous links appear only when the offset is past the first item.
                if (this.ItemOffset > 0)
                {
                    this.CreateHtmlLeftmostPage();
                    this.CreateHtmlOneLeftPage();
                    this.CreateHtmlSeparator();
                }

                // Example: current page 10, corona 8 and 30 pages give pages 2 through 17, shown
                // as 3 to 18. Near the edges the window is clipped to 0 and to the last page.
                int startPos = Math.Max(0, this.CurrentPageNumber - PagerCorona);
                int endPos = Math.Min(RealPagesCount - 1, this.CurrentPageNumber + PagerCorona - 1);

                int i;

                for (i = startPos; i <= endPos; i++)
                {
                    // A separator goes between neighbouring page entries, never before the first
                    // one.
                    if (i > startPos)
                        this.CreateHtmlSeparator();

                    if (i == this.CurrentPageNumber)
                        this.CreateHtmlActivePage(i);
                    else
                        this.CreateHtmlInactivePage(i);
                }

                // Next and last links appear unless the current page is the last one.
                if (this.CurrentPageNumber < RealPagesCount - 1)
                {
                    this.CreateHtmlSeparator();
                    this.CreateHtmlOneRightPage();
                    this.CreateHtmlRightmostPage();
                }

                #endregion
            }

            #endregion
        }

        protected void CreateHtmlInactivePage(int pageNumber)
        {
            LinkButton lbutPage = new LinkButton();

            lbutPage.Click += new EventHandler(GotoDiscretePage_Click);
            // The label is one-based, while the PageNo attribute keeps the zero-based number that
            // GotoDiscretePage_Click reads back.
            lbutPage.Text = (pageNumber + 1).ToString();
            lbutPage.Attributes["PageNo"] = pageNumber.ToString();
            // The tooltip comes from a resource, with the one-based page number filled into its
            // PageNumber placeholder.
            lbutPage.ToolTip = LocalizationHelper.Format(
                Properties.Resources.Str_Controls_GooglePager_ShowPageNumber,
                new ReplacementPair[] { LocalizationHelper.CreatePair("PageNumber", pageNumber + 1) });

            this.Controls.Add(lbutPage);
        }

        protected void CreateHtmlActivePage(int pageNumber)
        {
            this.Controls.Add(new LiteralControl(" <b>" + (pageNumber + 1) + "</b> "));
        }

        protected void CreateHtmlSeparator()
        {
            this.Controls.Add(new LiteralControl(" <span style='color: silver'>|</span> "));
        }

        protected void CreateHtmlLeftmostPage()
        {
            LinkButton lbutFirstPage = new LinkButton();

            lbutFirstPage.Click += new EventHandler(GotoLeftmost_Click);
            lbutFirstPage.Text = "<<";
            lbutFirstPage.ToolTip = Properties.Resources.Str_Controls_GooglePager_ShowFirstPage;

            this.Controls.Add(new LiteralControl(" "));
            this.Controls.Add(lbutFirstPage);
            this.Controls.Add(new LiteralControl(" "));
        }

        protected void CreateHtmlOneLeftPage()
        {
            LinkButton lbutPreviousPage = new LinkButton();

            lbutPreviousPage.Click += new EventHandler(GotoOneLeft_Click);
            lbutPreviousPage.Text = "<";
            lbutPreviousPage.ToolTip = Properties.Resources.Str_Controls_GooglePager_GoOnePageLeft;

            this.Controls.Add(new LiteralControl(" "));
            this.Controls.Add(lbutPreviousPage);
            this.Controls.Add(new LiteralControl(" "));
        }

        protected void CreateHtmlRightmostPage()
        {
            LinkButton lbutLastPage = new LinkButton();

            lbutLastPage.Click += new EventHandler(GotoRightmost_Click);
            lbutLastPage.Text = ">>";
            lbutLastPage.ToolTip = Properties.Resources.Str_Controls_GooglePager_ShowLastPage;

            this.Controls.Add(new LiteralControl(" "));
            this.Controls.Add(lbutLastPage);
            this.Controls.Add(new LiteralControl(" "));
        }

        protected void CreateHtmlOneRightPage()
        {
            LinkButton lbutNextPage = new LinkButton();

            lbutNextPage.Click += new EventHandler(GotoOneRight_Click);
            lbutNextPage.Text = ">";
            lbutNextPage.ToolTip = Properties.Resources.Str_Controls_GooglePager_GoOnePageRight;

            this.Controls.Add(new LiteralControl(" "));
            this.Controls.Add(lbutNextPage);
            this.Controls.Add(new LiteralControl(" "));
        }

        protected void RecreateChildControls()
        {
            // Resetting the flag marks the children as not yet created before they are built again
            // from the updated state.
            this.ChildControlsCreated = false;

            this.CreateChildControls();
        }

        protected void GotoDiscretePage_Click(object sender, EventArgs e)
        {
            // PageNo holds the zero-based page set in CreateHtmlInactivePage. The new offset is
            // that page times ItemsPerPage, so page 2 at 20 per page starts at item 40.
            int newPageNumber = Convert.ToInt32(((LinkButton)sender).Attributes["PageNo"]);

            PostBackGooglePagerPageChangeEventArgs eChanging = new PostBackGooglePagerPageChangeEventArgs(this.CurrentPageNumber, newPageNumber);

            // PageChanging fires before the offset moves, so handlers still see the old page in
            // this control's properties.
            this.OnPageChanging(eChanging);

            this.ItemOffset = newPageNumber * this.ItemsPerPage;
            this.RecreateChildControls();

            // The same arguments object is passed to both events.
            this.OnPageChanged(eChanging);
        }

        protected void GotoLeftmost_Click(object sender, System.EventArgs e)
        {
            PostBackGooglePagerPageChangeEventArgs eChanging = new PostBackGooglePagerPageChangeEventArgs(this.CurrentPageNumber, 0);

            this.OnPageChanging(eChanging);

            this.ItemOffset = 0;
            this.RecreateChildControls();

            this.OnPageChanged(eChanging);
        }

        protected void GotoOneLeft_Click(object sender, System.EventArgs e)
        {
            PostBackGooglePagerPageChangeEventArgs eChanging = new PostBackGooglePagerPageChangeEventArgs(this.CurrentPageNumber, this.CurrentPageNumber - 1);

            this.OnPageChanging(eChanging);

            // Steps back one page of items; this link is only rendered when the offset is above 0.
            this.ItemOffset -= this.ItemsPerPage;
            this.RecreateChildControls();

            this.OnPageChanged(eChanging);
        }

        protected void GotoRightmost_Click(object sender, System.EventArgs e)
        {
            PostBackGooglePagerPageChangeEventArgs eChanging = new PostBackGooglePagerPageChangeEventArgs(this.CurrentPageNumber, this.PagesCount - 1);

            this.OnPageChanging(eChanging);

            // Jumps to the first item of the last page: 45 items at 20 per page give 3 pages, so
            // the offset becomes 40.
            this.ItemOffset = (this.PagesCount - 1) * this.ItemsPerPage;
            this.RecreateChildControls();

            this.OnPageChanged(eChanging);
        }

        protected void GotoOneRight_Click(object sender, System.EventArgs e)
        {
            PostBackGooglePagerPageChangeEventArgs eChanging = new PostBackGooglePagerPageChangeEventArgs(this.CurrentPageNumber, this.CurrentPageNumber + 1);

            this.OnPageChanging(eChanging);

            // Steps forward one page of items; this link only exists while the current page is not
            // the last.
            this.ItemOffset += this.ItemsPerPage;
            this.RecreateChildControls();

            this.OnPageChanged(eChanging);
        }

        #endregion
    }
}
