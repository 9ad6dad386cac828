/*
 * Four scope values; Auto comes first, so it is the default zero value.
 */
namespace SelbeRio.Web.Caching {
	public enum AdoNetWebCacheItemScope { Auto, PerHttpRequest, PerHttpSession, PerHttpApplication }
}
