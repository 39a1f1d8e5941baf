/*
 * Stores and reads objects by string key in the process-wide default MemoryCache. GetCacheByExpire
 * and SetCacheAndExpire only forward to GetCache and SetCache.
 */
using System;
using System.Runtime.Caching;

namespace SolroMex.Common
{
    /// <summary>
    /// 缓存相关的操作类
    /// </summary>
    public static class DataCache
    {
        private static readonly MemoryCache cache = MemoryCache.Default;

        /// <summary>
        /// 获取当前应用程序指定CacheKey的Cache值
        /// </summary>
        public static object GetCache(string CacheKey)
        {
            // A missing or expired key gives null.
            return cache.Get(CacheKey);
        }

        /// <summary>
        /// 设置当前应用程序指定CacheKey的Cache值
        /// </summary>
        public static void SetCache(string CacheKey, object objObject, DateTime absoluteExpiration, TimeSpan slidingExpiration)
        {
            CacheItemPolicy policy = new CacheItemPolicy();
            // Each entry gets one kind of expiry. Any non-zero sliding time wins and
            // absoluteExpiration is then ignored, so pass TimeSpan.Zero to expire at a set time:
            // Zero with DateTime.Now.AddMinutes(10) drops the entry ten minutes later, however
            // often it is read.
            if (slidingExpiration != TimeSpan.Zero)
            {
                policy.SlidingExpiration = slidingExpiration;
            }
            else
            {
                policy.AbsoluteExpiration = absoluteExpiration;
            }
            // Set adds the key or replaces its existing entry.
            cache.Set(CacheKey, objObject, policy);
        }

        public static object GetCacheByExpire(string CacheKey)
        {
            return GetCache(CacheKey);
        }

        public static void SetCacheAndExpire(string CacheKey, object objObject, DateTime absoluteExpiration, TimeSpan slidingExpiration)
        {
            SetCache(CacheKey, objObject, absoluteExpiration, slidingExpiration);
        }
    }
}
