/*
 * Serves cached DataSets for ADO.NET queries from web-scoped stores. The shared Current instance
 * wraps a WebCacheManager, and the get and put overrides route each item by the ItemScope of its
 * web cache information to the per-request, per-session or per-application store, under a key
 * built by CalcEffectiveKey. Items without web information, or with any other scope, go to the
 * general cache under the plain computed key. A get therefore needs the same information as the
 * put to find the item.
 */
#region using

using System.Data;
using SelbeRio.Core.Caching;
using SelbeRio.Core.Data;
using SelbeRio.Web.Caching;

#endregion

namespace SelbeRio.Web.Caching
{
    public class AdoNetWebCacheManager : AdoNetCacheManager
    {
        /// <summary>
        /// Static lock for replacing the shared instance in Current; it is only taken while that
        /// instance is not yet of this type.
        /// </summary>
        private static object typeLock = new object();

        //-------------------------------------------------------------------------------

        public static new AdoNetWebCacheManager Current
        {
            get
            {
                // Double-checked. The unlocked test skips the lock once the web manager is
                // installed, and the second test inside the lock stops two threads from each
                // installing a fresh one. Any other manager held there, including a plain
                // AdoNetCacheManager, is replaced.
                if (!(AdoNetCacheManager.currentCacheManager is AdoNetWebCacheManager))
                {
                    lock (typeLock)
                    {
                        if (!(AdoNetCacheManager.currentCacheManager is AdoNetWebCacheManager))
                        {
                            AdoNetCacheManager.currentCacheManager = new AdoNetWebCacheManager();
                        }
                    }
                }

                return AdoNetCacheManager.currentCacheManager as AdoNetWebCacheManager;
            }
        }

        //-------------------------------------------------------------------------------

        public AdoNetWebCacheManager()
            : base()
        {
            // Replaces the base cache with a WebCacheManager; the scoped branches below cast
            // cacheManager to that type to reach its three stores.
            this.cacheManager = new WebCacheManager();
        }

        //-------------------------------------------------------------------------------

        override protected DataSet DoGetDataSetFromCache(string computedKey, AdoNetCacheItemInformation cacheItemInfo)
        {
            string effectiveKey = this.CalcEffectiveKey(computedKey, cacheItemInfo);

            // A null or non-web cacheItemInfo fails this test, so such items are read from the
            // general cache with the unprefixed computed key.
            if (!(cacheItemInfo is AdoNetWebCacheItemInformation))
                return this.cacheManager.Get(computedKey) as DataSet;

            switch ((cacheItemInfo as AdoNetWebCacheItemInformation).ItemScope)
            {
                case AdoNetWebCacheItemScope.PerHttpRequest:
                    return (this.cacheManager as WebCacheManager).PerRequest[effectiveKey] as DataSet;

                case AdoNetWebCacheItemScope.PerHttpSession:
                    return (this.cacheManager as WebCacheManager).PerSession[effectiveKey] as DataSet;

                case AdoNetWebCacheItemScope.PerHttpApplication:
                    return (this.cacheManager as WebCacheManager).PerApplication[effectiveKey] as DataSet;

                default:
                    return this.cacheManager.Get(computedKey) as DataSet;
            }
        }

        override protected void DoPutDataSetToCache(string computedKey, DataSet ds, AdoNetCacheItemInformation cacheItemInfo)
        {
            // Put mirrors the get path branch for branch: scoped items go under the effective key
            // and all others under the computed key. Changing one side without the other makes
            // items unreachable.
            string effectiveKey = this.CalcEffectiveKey(computedKey, cacheItemInfo);

            if (!(cacheItemInfo is AdoNetWebCacheItemInformation))
            {
                this.cacheManager.Set(computedKey, ds, cacheItemInfo);
                return;
            }

            switch ((cacheItemInfo as AdoNetWebCacheItemInformation).ItemScope)
            {
                case AdoNetWebCacheItemScope.PerHttpRequest:
                    (this.cacheManager as WebCacheManager).PerRequest[effectiveKey] = ds;
                    break;
                case AdoNetWebCacheItemScope.PerHttpSession:
                    (this.cacheManager as WebCacheManager).PerSession[effectiveKey] = ds;
                    break;
                case AdoNetWebCacheItemScope.PerHttpApplication:
                    (this.cacheManager as WebCacheManager).PerApplication[effectiveKey] = ds;
                    break;
                default:
                    this.cacheManager.Set(computedKey, ds, cacheItemInfo);
                    break;
            }
        }

        //-------------------------------------------------------------------------------

        /// <summary>
        /// Bildet den effektiven Schlüssel aus Präfix, Gruppe und Schlüssel.
        /// </summary>
        private string CalcEffectiveKey(string computedKey, AdoNetCacheItemInformation cacheItemInfo)
        {
            // Example: a prefix group named P, an item group G and computed key K give PGK;
            // without a group, or with a null cacheItemInfo, the result is PK.
            string effectiveKey = AdoNetCacheManager.prefixCacheItemGroup.Name;

            if (cacheItemInfo != null
                && !CacheItemGroup.IsNullOrEmpty(cacheItemInfo.Group))
                effectiveKey += cacheItemInfo.Group.Name;

            effectiveKey += computedKey;

            return effectiveKey;
        }
    }
}
