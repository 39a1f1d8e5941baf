/*
 * Stores, reads and removes values in the current ASP.NET session through HttpContext.Current, so
 * each call acts on the session of the request now running. Add and Update both overwrite existing
 * keys. The timeout overloads change the timeout of the whole session, not an expiry for each key.
 */
using System.Collections.Generic;
using System.Web;

namespace SolroMex.Common.Cache
{
    /// <summary>
    /// Session Cache
    /// </summary>
    public class SessionCache : ICache
    {
        public SessionCache()
        {
        }

        public void Add(Dictionary<string, object> dic)
        {
            foreach (var o in dic)
            {
                HttpContext.Current.Session[o.Key] = o.Value;
            }
        }

        /// <summary>
        /// A positive timeout replaces the session timeout, in minutes, before the entries are
        /// written; a null or zero timeout leaves it unchanged.
        /// </summary>
        public void Add(Dictionary<string, object> dic, int? timeout)
        {
            if (timeout != null && timeout > 0)
            {
                HttpContext.Current.Session.Timeout = timeout.Value;
            }
            foreach (var o in dic)
            {
                HttpContext.Current.Session[o.Key] = o.Value;
            }
        }

        public void Delete()
        {
            HttpContext.Current.Session.RemoveAll();
        }

        public void Delete(string key)
        {
            HttpContext.Current.Session.Remove(key);
        }

        public void Update(Dictionary<string, object> dic)
        {
            foreach (var o in dic)
            {
                HttpContext.Current.Session[o.Key] = o.Value;
            }
        }

        /// <summary>
        /// With no current request context this returns an empty string rather than null; only this
        /// member checks for a missing context, and the others read HttpContext.Current directly.
        /// </summary>
        public object GetValue(string key)
        {
            if (HttpContext.Current == null)
                return "";
            else
                return HttpContext.Current.Session[key];
        }

        public string ExpireTimeStr
        {
            get { return "Session Expired"; }
        }

        public void Add(string key, object value)
        {
            HttpContext.Current.Session[key] = value;
        }

        public void Add(string key, object value, int? timeout)
        {
            if (timeout != null && timeout > 0)
            {
                HttpContext.Current.Session.Timeout = timeout.Value;
            }
            HttpContext.Current.Session[key] = value;
        }

        public void Update(string key, object value)
        {
            HttpContext.Current.Session[key] = value;
        }

        /// <summary>
        /// This indexer is read-only and goes through GetValue, so a key not in the session yields
        /// null.
        /// </summary>
        public object this[string key]
        {
            get
            {
                return GetValue(key);
            }
        }
    }
}
