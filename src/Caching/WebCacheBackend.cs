using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Web.Caching;

using SelbeRio.Core.Caching;



namespace SelbeRio.Web.Caching {
	#region WebCacheBackend
	/// <summary>
	/// Wrapper for ASP.NET Web Cache.
	/// <list type="bullet">
	/// <item>Does cache application-wide in the ASP.NET Cache of the current HTTP context.</item>
	/// <item>Only usable in ASP.NET Web projects.</item>
	/// </list>
	/// </summary>
	internal class WebCacheBackend : ICacheBackend {
		#region ICacheBackend Members
		public void Initialize() { }

		/// <summary>
		/// A null or empty group clears the whole cache; without an HTTP context nothing happens.
		/// </summary>
		public void RemoveAll(CacheItemGroup group) {
			if (AspNetWebCache != null) {
				if (CacheItemGroup.IsNullOrEmpty(group)) {
					// A fresh enumerator is taken for each removal, because removing while
					// enumerating would invalidate the enumerator; the loop ends when the cache is
					// empty or yields nothing.
					while (AspNetWebCache.Count > 0) {
						IDictionaryEnumerator en = AspNetWebCache.GetEnumerator();
						if (en == null) {
							break;
						}
						if (!en.MoveNext()) {
							break;
						}
						string key = en.Key.ToString();
						AspNetWebCache.Remove(key);
					}
				}
				else {
					// Keys are collected first and removed afterwards, so the cache is not
					// modified during enumeration.
					StringCollection removeKeys = new StringCollection();
					string groupName = group.Name;
					IDictionaryEnumerator enumerator = AspNetWebCache.GetEnumerator();
					while (enumerator.MoveNext()) {
						string key = enumerator.Key.ToString();
						// Group membership is a case-insensitive key prefix match on the group
						// name.
						if (key.StartsWith(groupName, StringComparison.InvariantCultureIgnoreCase)) {
							removeKeys.Add(key);
						}
					}

					foreach (string key in removeKeys) {
						AspNetWebCache.Remove(key);
					}
				}
			}
		}

		public object Remove(string key) {
			if (AspNetWebCache == null) {
				return null;
			}
			return AspNetWebCache.Remove(key);
		}
		public bool Contains(string key) {
			if (AspNetWebCache == null) {
				return false;
			}
			// A stored null cannot be told apart from a missing key, so both count as absent.
			return AspNetWebCache.Get(key) != null;
		}
		public object Get(string key) {
			if (AspNetWebCache == null) {
				return null;
			}
			return AspNetWebCache.Get(key);
		}
		/// <summary>
		/// Key/value to store in cache.
		/// </summary>
		/// <param name="key">Unique key of the item to cache.</param>
		/// <param name="value">Data or value to cache.</param>
		/// <param name="itemInfo">Item info data - if set to <c>null</c> then the item is inserted into the ASP.NET Cache without expiration settings.</param>
		public void Set(string key, object value, CacheItemInformation itemInfo) {
			if (AspNetWebCache != null) {
				if (itemInfo == null) {
					// Without item info the entry has no expiration settings.
					AspNetWebCache.Insert(key, value);
					return;
				}
				AspNetWebCache.Insert(key, value, null,
					itemInfo.AbsoluteExpiration, itemInfo.SlidingExpiration);
			}
		}
		public int Count {
			get {
				if (AspNetWebCache == null) {
					return 0;
				}
				return AspNetWebCache.Count;
			}
		}
		public bool IsEmpty {
			get {
				return (this.Count <= 0);
			}
		}
		#endregion



		#region My Protected Properties
		/// <summary>
		/// Resolved on every access from the current HTTP context; null outside a request, which
		/// makes every member a no-op.
		/// </summary>
		protected Cache AspNetWebCache {
			get {
				HttpContext httpContext = HttpContext.Current;
				if (httpContext == null) {
					return null;
				}
				return httpContext.Cache;
			}
		}
		#endregion



	}
	#endregion





	#region PerSessionWebCache
	/// <summary>
	/// Wrapper for HTTP Session storage.
	/// <list type="bullet">
	/// <item>Does cache at a period of a HTTP Session.</item>
	/// <item>Only usable in ASP.NET Web projects.</item>
	/// </list>
	/// </summary>
	/// <remarks>
	/// Usefull for non-static class mebers that should be stored in HTTP Session (it becomes a static storage).
	/// </remarks>
	public class PerSessionWebCache {
		#region Public Methods and Properties
		public object this[string key] {
			get {
				HttpContext httpContext = HttpContext.Current;
				if (httpContext != null) {
					// The lock is per instance, so separate instances do not exclude each other.
					lock (thisLock) {
						return httpContext.Session[key];
					}
				}
				return null;
			}
			set {
				HttpContext httpContext = HttpContext.Current;
				if (httpContext != null) {
					lock (thisLock) {
						// The key is recorded so that group removal can find it, since only keys
						// set through this indexer are tracked.
						storedKeys[key] = key;
						httpContext.Session[key] = value;
					}
				}
			}
		}
		/// <summary>
		/// Removes the tracked values from the session and clears the tracked key list.
		/// </summary>
		public void RemoveAll() {
			// The tracked list is shared by all sessions; the lock keeps other requests' writes out.
			lock (thisLock) {
				foreach (string key in storedKeys.Values) {
					RemoveValue(key);
				}
				storedKeys.Clear();
			}
		}
		/// <summary>
		/// Like RemoveAll, but only for the tracked keys that start with the group's name.
		/// </summary>
		public void RemoveAll(CacheItemGroup group) {
			List<string> removeKeys = new List<string>();
			lock (thisLock) {
				foreach (string key in storedKeys.Keys) {
					// A null group throws here, as group.Name is read for every key.
					if (key.StartsWith(group.Name, StringComparison.InvariantCultureIgnoreCase)) {
						removeKeys.Add(key);
					}
				}

				foreach (string key in removeKeys) {
					// The tracked list keeps the original key as its value.
					RemoveValue(storedKeys[key]);
					storedKeys.Remove(key);
				}
			}
		}
		#endregion



		#region My Private Methods
		private void RemoveValue(string key) {
			HttpContext httpContext = HttpContext.Current;
			if (httpContext != null) {
				lock (thisLock) {
					httpContext.Session.Remove(key);
				}
			}
		}
		#endregion



		#region My Protected Fields
		protected object thisLock = new object();
		private StringDictionary storedKeys = new StringDictionary();
		#endregion



	}
	#endregion





	#region PerRequestWebCache
	/// <summary>
	/// Wrapper for HTTP Request item storage.
	/// <list type="bullet">
	/// <item>Does cache at a period of a single HTTP Request.</item>
	/// <item>Only usable in ASP.NET Web projects.</item>
	/// </list>
	/// </summary>
	public class PerRequestWebCache {
		#region Public Methods and Properties
		/// <summary>
		/// Values live in HttpContext.Items and vanish when the request ends; without a context,
		/// reads return null and writes are dropped.
		/// </summary>
		public object this[string key] {
			get {
				HttpContext httpContext = HttpContext.Current;
				if (httpContext != null) {
					lock (thisLock) {
						return httpContext.Items[key];
					}
				}
				return null;
			}
			set {
				HttpContext httpContext = HttpContext.Current;
				if (httpContext != null) {
					lock (thisLock) {
						httpContext.Items[key] = value;
					}
				}
			}
		}
		#endregion



		#region My Protected Fields
		private object thisLock = new object();
		#endregion



	}
	#endregion




}
