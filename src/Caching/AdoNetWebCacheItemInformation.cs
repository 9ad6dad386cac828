using System.Data.OleDb;
using System.Data.Odbc;
using SelbeRio.Core.Data;

namespace SelbeRio.Web.Caching
{
    /// <summary>
    /// Comprehensive cache information for web based cache
    /// </summary>
    public class AdoNetWebCacheItemInformation : AdoNetCacheItemInformation
    {
        /// <summary>
        /// Constructors without a scope argument leave this at the zero value of
        /// AdoNetWebCacheItemScope.
        /// </summary>
        private AdoNetWebCacheItemScope itemScope;

        /// <summary>
        /// Create an AdoNetWebCacheItemInformation item
        /// </summary>
        public AdoNetWebCacheItemInformation()
        {
        }

        /// <summary>
        /// Creates an AdoNetWebCacheItemInformation
        /// </summary>
        /// <param name="usage"></param>
        /// <remarks>
        /// Item scope is global
        /// </remarks>
        public AdoNetWebCacheItemInformation(CacheUsage usage)
            : base(usage)
        {
        }
        /// <summary>
        /// Creates an AdoNetWebCacheItemInformation
        /// </summary>
        /// <param name="usage"></param>
        /// <param name="itemScope"></param>
        public AdoNetWebCacheItemInformation(CacheUsage usage, AdoNetWebCacheItemScope itemScope)
            : base(usage)
        {
            // Usage goes to the base; only the scope is kept here.
            this.itemScope = itemScope;
        }

        /// <summary>
        /// Creates an AdoNetWebCacheItemInformation
        /// </summary>
        /// <param name="itemScope"></param>
        /// <remarks>
        /// set to File
        /// </remarks>
        public AdoNetWebCacheItemInformation(AdoNetWebCacheItemScope itemScope)
            : base(CacheUsage.File)
        {
            // Giving a scope without a usage fixes the usage to CacheUsage.File.
            this.itemScope = itemScope;
        }

        /// <summary>
        /// Creates an AdoNetWebCacheItemInformation
        /// </summary>
        /// <param name="usage"></param>
        /// <param name="cacheKeyPrefix"></param>
        /// <remarks>Item scope is global</remarks>
        public AdoNetWebCacheItemInformation(CacheUsage usage,
            string cacheKeyPrefix)
            : base(usage, cacheKeyPrefix)
        {
        }
        
        /// <summary>
        /// Creates an AdoNetWebCacheItemInformation
        /// </summary>
        /// <param name="usage"></param>
        /// <param name="itemScope"></param>
        /// <param name="cacheKeyPrefix"></param>
        public AdoNetWebCacheItemInformation(CacheUsage usage, AdoNetWebCacheItemScope itemScope,
            string cacheKeyPrefix)
            : base(usage, cacheKeyPrefix)
        {
            // The key prefix and usage go to the base; scope is the only field this class adds.
            this.itemScope = itemScope;
        }
        /// <summary>
        /// Creates an AdoNetWebCacheItemInformation
        /// </summary>
        /// <param name="itemScope"></param>
        /// <param name="cacheKeyPrefix"></param>
        public AdoNetWebCacheItemInformation(AdoNetWebCacheItemScope itemScope,
            string cacheKeyPrefix)
            : base(cacheKeyPrefix)
        {
            // Usage is left to whatever the base sets for a prefix-only item.
            this.itemScope = itemScope;
        }

        /// <summary>
        /// Create an AdoNetWebCacheItemInformation
        /// </summary>
        /// <param name="cacheKeyPrefix"></param>
        /// <remarks>
        /// Only for file based caches.
        /// </remarks>
        public AdoNetWebCacheItemInformation(string cacheKeyPrefix)
            : base(cacheKeyPrefix)
        {

        }

        #region operations
        /// <summary>
        /// Creates an AdoNetWebCacheItemInformation
        /// </summary>
        /// <param name="operation"></param>
        /// <remarks>
        /// Item scope is global
        /// </remarks>
        public AdoNetWebCacheItemInformation(AdoNetCacheDBOperation operation)
            : base(operation)
        {
        }

        /// <summary>
        /// Creates an AdoNetWebCacheItemInformation
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="usage"></param>
        public AdoNetWebCacheItemInformation(AdoNetCacheDBOperation operation,
            CacheUsage usage)
            : base(operation, usage)
        {
        }
        /// <summary>
        /// Creates an AdoNetWebCacheItemInformation
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="usage"></param>
        /// <param name="itemScope"></param>
        public AdoNetWebCacheItemInformation(AdoNetCacheDBOperation operation,
            CacheUsage usage, AdoNetWebCacheItemScope itemScope)
            : base(operation, usage)
        {
            // Operation and usage go to the base; the scope is stored here as in the constructors
            // without an operation.
            this.itemScope = itemScope;
        }

        /// <summary>
        /// Creates an AdoNetWebCacheItemInformation
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="itemScope"></param>
        public AdoNetWebCacheItemInformation(AdoNetCacheDBOperation operation,
            AdoNetWebCacheItemScope itemScope)
            : base(operation, CacheUsage.File)
        {
            // As with the scope-only constructor, an operation with a scope but no usage defaults
            // to CacheUsage.File.
            this.itemScope = itemScope;
        }

        /// <summary>
        /// Creates an AdoNetWebCacheItemInformation
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="usage"></param>
        /// <param name="cacheKeyPrefix"></param>
        public AdoNetWebCacheItemInformation(AdoNetCacheDBOperation operation,
            CacheUsage usage,
            string cacheKeyPrefix)
            : base(operation, usage, cacheKeyPrefix)
        {
        }

        /// <summary>
        /// Creates an AdoNetWebCacheItemInformation
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="usage"></param>
        /// <param name="itemScope"></param>
        /// <param name="cacheKeyPrefix"></param>
        public AdoNetWebCacheItemInformation(AdoNetCacheDBOperation operation,
            CacheUsage usage, AdoNetWebCacheItemScope itemScope,
            string cacheKeyPrefix)
            : base(operation, usage, cacheKeyPrefix)
        {
            // Operation, usage and key prefix are all handled by the base; only the scope is set
            // here.
            this.itemScope = itemScope;
        }
        /// <summary>
        /// Creates an AdoNetWebCacheItemInformation
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="itemScope"></param>
        /// <param name="cacheKeyPrefix"></param>
        public AdoNetWebCacheItemInformation(AdoNetCacheDBOperation operation,
            AdoNetWebCacheItemScope itemScope,
            string cacheKeyPrefix)
            : base(operation, cacheKeyPrefix)
        {
            // Usage is left to the base's operation-and-prefix constructor.
            this.itemScope = itemScope;
        }

        /// <summary>
        /// Create an AdoNetWebCacheItemInformation
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="cacheKeyPrefix"></param>
        /// <remarks>
        /// Only for file based caches.
        /// </remarks>
        public AdoNetWebCacheItemInformation(AdoNetCacheDBOperation operation,
            string cacheKeyPrefix)
            : base(operation, cacheKeyPrefix)
        {

        }
        #endregion

        /// <summary>
        /// Implicit conversion from CacheUsage to AdoNetCacheItemInformation
        /// </summary>
        /// <param name="usage"></param>
        /// <returns></returns>
        public static implicit operator AdoNetWebCacheItemInformation(
            CacheUsage usage)
        {
            // Lets a bare CacheUsage be passed where this type is expected; the scope stays at its
            // zero value.
            return new AdoNetWebCacheItemInformation(usage);
        }

        /// <summary>
        /// Gets or sets the scope of the item
        /// </summary>
        public AdoNetWebCacheItemScope ItemScope
        {
            get 
            { 
                return itemScope; 
            }
            set 
            { 
                // The scope can be changed after construction, so a value given to a constructor
                // is not fixed.
                itemScope = value; 
            }
        }
    }
}
