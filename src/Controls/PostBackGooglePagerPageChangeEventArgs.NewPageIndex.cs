/*
 * Event data holding one page index, fixed at construction and read-only afterwards.
 */
using System;

namespace SelbeRio.Web.Controls {
	public partial class PostBackGooglePagerPageChangeEventArgs : EventArgs {
		private int m_NewPageIndex;

		/// <summary>
		/// Stores the value as given, with no range check.
		/// </summary>
		public PostBackGooglePagerPageChangeEventArgs(int newPageIndex) {
			this.m_NewPageIndex = newPageIndex;
		}

		public int NewPageIndex {
			get { return this.m_NewPageIndex; }
		}


	}
}
