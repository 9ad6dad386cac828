/*
 * Extends the core cache manager, backed by a WebCacheBackend, with three lazily created stores
 * for request, session and application scope. It also widens RemoveAll so that clearing the cache
 * clears the session and application stores too.
 */
#region using

using System.Web.Caching;
using SelbeRio.Core.Caching;

#endregion

namespace SelbeRio.Web.Caching
{
    public class WebCacheManager : CacheManager
    {
        private object thisLock = new object();

        private PerRequestWebCache perRequest;
        private PerSessionWebCache perSession;
        private PerApplicationWebCache perApplication;

        //-------------------------------------------------------------------------------

        public WebCacheManager()
            : base(new WebCacheBackend())
        {
        }

        //-------------------------------------------------------------------------------

        public PerRequestWebCache PerRequest
        {
            get
            {
                // The per-instance lock makes creation happen once even under concurrent first
                // access, so every caller shares the same store object; the other two getters
                // follow the same pattern.
                lock (this.thisLock)
                {
                    if (perRequest == null)
                    {
                        perRequest = new PerRequestWebCache();
                    }

                    return perRequest;
                }
            }
        }

        public PerSessionWebCache PerSession
        {
            get
            {
                lock (this.thisLock)
                {
                    if (perSession == null)
                    {
                        perSession = new PerSessionWebCache();
                    }

                    return perSession;
                }
            }
        }

        public PerApplicationWebCache PerApplication
        {
            get
            {
                lock (this.thisLock)
                {
                    if (perApplication == null)
                    {
                        perApplication = new PerApplicationWebCache();
                    }

                    return perApplication;
                }
            }
        }

        //-------------------------------------------------------------------------------

        override public void RemoveAll()
        {
            // Clears the backend first, then the session and application stores; the per-request
            // store is not cleared here. Reading the properties creates a store if none exists
            // yet.
            base.RemoveAll();

            this.PerSession.RemoveAll();
            this.PerApplication.RemoveAll();
        }

        override public void RemoveAll(CacheItemGroup group)
        {
            // Same order as the parameterless overload, limited to items of the given group.
            base.RemoveAll(group);

            this.PerSession.RemoveAll(group);
            this.PerApplication.RemoveAll(group);
        }
	}

}
