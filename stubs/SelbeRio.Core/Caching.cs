// Stand-in for the core library SelbeRio.Core, which cannot be had: only what SelbeRio.Web uses.
using System;
using System.Web.Caching;

namespace SelbeRio.Core.Caching
{
    /// <summary>
    /// Names a group of cache items: their keys start with the group's name
    /// </summary>
    public class CacheItemGroup
    {
        private string name;

        public CacheItemGroup(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public static bool IsNullOrEmpty(CacheItemGroup group)
        {
            return (group == null) || string.IsNullOrEmpty(group.Name);
        }
    }

    /// <summary>
    /// Expiration and group of a cache item
    /// </summary>
    public class CacheItemInformation
    {
        private DateTime absoluteExpiration = Cache.NoAbsoluteExpiration;
        private TimeSpan slidingExpiration = Cache.NoSlidingExpiration;
        private CacheItemGroup group;

        public DateTime AbsoluteExpiration
        {
            get { return absoluteExpiration; }
            set { absoluteExpiration = value; }
        }

        public TimeSpan SlidingExpiration
        {
            get { return slidingExpiration; }
            set { slidingExpiration = value; }
        }

        public CacheItemGroup Group
        {
            get { return group; }
            set { group = value; }
        }
    }

    /// <summary>
    /// Storage that a cache manager works on
    /// </summary>
    public interface ICacheBackend
    {
        void Initialize();
        void RemoveAll(CacheItemGroup group);
        object Remove(string key);
        bool Contains(string key);
        object Get(string key);
        void Set(string key, object value, CacheItemInformation itemInfo);
        int Count { get; }
        bool IsEmpty { get; }
    }

    /// <summary>
    /// Cache manager: passes every call on to its backend
    /// </summary>
    public class CacheManager
    {
        private ICacheBackend backend;

        public CacheManager(ICacheBackend backend)
        {
            this.backend = backend;
        }

        public void Initialize()
        {
            backend.Initialize();
        }

        public object Get(string key)
        {
            return backend.Get(key);
        }

        public void Set(string key, object value, CacheItemInformation itemInfo)
        {
            backend.Set(key, value, itemInfo);
        }

        public object Remove(string key)
        {
            return backend.Remove(key);
        }

        public bool Contains(string key)
        {
            return backend.Contains(key);
        }

        public int Count
        {
            get { return backend.Count; }
        }

        public virtual void RemoveAll()
        {
            backend.RemoveAll(null);
        }

        public virtual void RemoveAll(CacheItemGroup group)
        {
            backend.RemoveAll(group);
        }
    }
}
