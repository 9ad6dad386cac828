/*
 * Handler signature whose event data carries the new page index.
 */
namespace SelbeRio.Web.Controls {
	public delegate void PostBackGooglePagerPageChangeEventHandler(object sender, PostBackGooglePagerPageChangeEventArgs e);
}
