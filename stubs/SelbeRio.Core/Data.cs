// Stand-in for the core library SelbeRio.Core, which cannot be had: only what SelbeRio.Web uses.
using System.Data;
using SelbeRio.Core.Caching;

namespace SelbeRio.Core.Data
{
    /// <summary>
    /// Where cached DataSets are kept
    /// </summary>
    public enum CacheUsage
    {
        File
    }

    /// <summary>
    /// The database operation whose DataSet is cached
    /// </summary>
    public delegate DataSet AdoNetCacheDBOperation();

    /// <summary>
    /// Cache information of a DataSet: its database operation, usage and key prefix
    /// </summary>
    public class AdoNetCacheItemInformation : CacheItemInformation
    {
        private AdoNetCacheDBOperation operation;
        private CacheUsage usage;
        private string cacheKeyPrefix = string.Empty;

        public AdoNetCacheItemInformation()
        {
        }

        public AdoNetCacheItemInformation(CacheUsage usage)
        {
            this.usage = usage;
        }

        public AdoNetCacheItemInformation(CacheUsage usage, string cacheKeyPrefix)
        {
            this.usage = usage;
            this.cacheKeyPrefix = cacheKeyPrefix;
        }

        public AdoNetCacheItemInformation(string cacheKeyPrefix)
        {
            this.cacheKeyPrefix = cacheKeyPrefix;
        }

        public AdoNetCacheItemInformation(AdoNetCacheDBOperation operation)
        {
            this.operation = operation;
        }

        public AdoNetCacheItemInformation(AdoNetCacheDBOperation operation, CacheUsage usage)
            : this(usage)
        {
            this.operation = operation;
        }

        public AdoNetCacheItemInformation(AdoNetCacheDBOperation operation, CacheUsage usage, string cacheKeyPrefix)
            : this(usage, cacheKeyPrefix)
        {
            this.operation = operation;
        }

        public AdoNetCacheItemInformation(AdoNetCacheDBOperation operation, string cacheKeyPrefix)
            : this(cacheKeyPrefix)
        {
            this.operation = operation;
        }

        public AdoNetCacheDBOperation Operation
        {
            get { return operation; }
        }

        public CacheUsage Usage
        {
            get { return usage; }
        }

        public string CacheKeyPrefix
        {
            get { return cacheKeyPrefix; }
        }
    }

    /// <summary>
    /// Reads DataSets through a cache: the database operation runs only on a miss
    /// </summary>
    public abstract class AdoNetCacheManager
    {
        protected static AdoNetCacheManager currentCacheManager;
        protected static readonly CacheItemGroup prefixCacheItemGroup = new CacheItemGroup("AdoNetCache.");
        protected CacheManager cacheManager;

        public static AdoNetCacheManager Current
        {
            get { return currentCacheManager; }
        }

        public void Initialize()
        {
            cacheManager.Initialize();
        }

        public DataSet GetDataSet(string key, AdoNetCacheItemInformation info)
        {
            string computedKey = info.CacheKeyPrefix + key;
            DataSet ds = DoGetDataSetFromCache(computedKey, info);
            if (ds == null)
            {
                ds = info.Operation();
                DoPutDataSetToCache(computedKey, ds, info);
            }
            return ds;
        }

        protected abstract DataSet DoGetDataSetFromCache(string computedKey, AdoNetCacheItemInformation cacheItemInfo);

        protected abstract void DoPutDataSetToCache(string computedKey, DataSet ds, AdoNetCacheItemInformation cacheItemInfo);
    }
}
