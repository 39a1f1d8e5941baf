namespace SolroMex.Common
{
    /// <summary>
    /// 缓存键
    /// </summary>
    public static class CacheKey
    {
        /// <summary>
        /// appSettings key of the seconds a system status is cached
        /// </summary>
        public const string TimeSystem = "TimeSystem";

        /// <summary>
        /// 新闻列表缓存
        /// </summary>
        public const string ServerNewsInfo = "ServerNewsInfo";
    }
}
