// Stand-in for the core library SelbeRio.Core, which cannot be had: only what SelbeRio.Web uses.
using SelbeRio.Core.Caching;

namespace SelbeRio.Core
{
    /// <summary>
    /// Configuration of the core library: holds the cache manager in use
    /// </summary>
    public class LibraryConfiguration
    {
        private static LibraryConfiguration current = new LibraryConfiguration();
        private CacheManager cache;

        /// <summary>
        /// Returns the one configuration instance
        /// </summary>
        public static LibraryConfiguration Current
        {
            get { return current; }
        }

        /// <summary>
        /// Initializes the core library; the stand-in has nothing more to set up
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the cache manager in use
        /// </summary>
        public CacheManager Cache
        {
            get { return cache; }
            set { cache = value; }
        }
    }
}
