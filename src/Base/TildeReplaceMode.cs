/*
 * Lists two enum values, Normal and FullRootedUrl; the trailing comma is harmless.
 */
namespace SelbeRio.Web.Base {
	public enum TildeReplaceMode {
		Normal,
		FullRootedUrl,
	}
}
