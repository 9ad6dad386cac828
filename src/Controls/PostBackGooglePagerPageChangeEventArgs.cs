/*
 * Carries the page numbers before and after a pager page change to the PageChanging and
 * PageChanged handlers.
 */
#region using

using System;

#endregion

namespace SelbeRio.Web.Controls
{
    public partial class PostBackGooglePagerPageChangeEventArgs : EventArgs
    {
        private int oldPageNumber;
        private int newPageNumber;

        /// <summary>
        /// Chains to the one-argument constructor, then sets both numbers from these arguments.
        /// </summary>
        public PostBackGooglePagerPageChangeEventArgs(int oldPageNumber, int newPageNumber)
            : this(newPageNumber)
        {
            this.oldPageNumber = oldPageNumber;
            this.newPageNumber = newPageNumber;
        }

        public int OldPageNumber { get { return this.oldPageNumber; } }
        public int NewPageNumber { get { return this.newPageNumber; } }
    }
}
