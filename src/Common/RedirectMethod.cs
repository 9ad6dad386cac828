/*
 * Two redirect values; Standard comes first, so it is the default zero value.
 */
namespace SelbeRio.Web.Common {
	public enum RedirectMethod { Standard, Status301 }
}
