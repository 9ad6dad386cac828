using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.Caching;
using System.Web;
using System.Collections.Specialized;

namespace SelbeRio.Web.Caching
{
    /// <summary>
    /// Global web cache for all
    /// </summary>
    public class PerApplicationWebCache
    {
        /// <summary>
        /// thread lock
        /// </summary>
        protected object thisLock = new object();
        /// <summary>
        /// saved keys
        /// </summary>
        private StringDictionary storedKeys = new StringDictionary();
        /// <summary>
        /// Gets or sets a cache value
        /// </summary>
        /// <param name="key">the key</param>
        /// <returns></returns>
        public object this[string key]
        {
            get
            {
                // Values live in the application state reached through the current request, so
                // outside a request reads give null and writes are dropped.
                HttpContext context = HttpContext.Current;
                if (context != null)
                {
                    object result;
                    lock (thisLock)
                    {
                        // Resolve the object from the application state
                        result = context.Application[key];
                    }
                    return result;
                }
                else
                {
                    // No context, so we dont have a cache anywhere
                    return null;
                }
            }
            set
            {
                HttpContext context = HttpContext.Current;
                if (context != null)
                {
                    lock (thisLock)
                    {
                        // Store the object in the application state
                        storedKeys[key] = key;
                        context.Application[key] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes all items from the cache
        /// </summary>
        public void RemoveAll()
        {
            // Takes the first remaining key with a fresh enumerator on each pass, since removing
            // entries while enumerating would invalidate the enumerator. The lock keeps other
            // requests' writes out meanwhile.
            lock (thisLock)
            {
                while (storedKeys.Keys.Count > 0)
                {
                    IEnumerator enumerator = storedKeys.Keys.GetEnumerator();
                    enumerator.MoveNext();
                    RemoveValue(storedKeys[enumerator.Current as string]);
                    storedKeys.Remove(enumerator.Current as string);
                }
            }
        }

        /// <summary>
        /// Deletes all items of the given group from the cache
        /// </summary>
        public void RemoveAll(SelbeRio.Core.Caching.CacheItemGroup group)
        {
            // Matching keys are collected first and removed after the loop, because the key
            // collection cannot change while it is enumerated; the lock keeps other requests'
            // writes out meanwhile.
            List<string> keysToBeDeleted = new List<string>();
            lock (thisLock)
            {
                foreach (string key in storedKeys.Keys)
                {
                    // StringDictionary keeps keys in lower case, so the prefix test ignores case;
                    // group "News" matches both "NewsList" and "Newsletter".
                    if (key.StartsWith(group.Name, 
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        keysToBeDeleted.Add(key);
                    }
                }
                foreach (string key in keysToBeDeleted)
                {
                    // The saved keys keep the original key as their value.
                    RemoveValue(storedKeys[key]);
                    storedKeys.Remove(key);
                }
            }
        }

        /// <summary>
        /// Removes a value from the application state
        /// </summary>
        private void RemoveValue(string key)
        {
            HttpContext context = HttpContext.Current;
            if (context != null)
            {
                lock (thisLock)
                {
                    context.Application.Remove(key);
                }
            }
        }
    }
}
