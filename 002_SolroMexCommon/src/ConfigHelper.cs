/*
 * Reads appSettings values, either as text or as an int parsed from that text.
 */
using System.Configuration;

namespace SolroMex.Common
{
    /// <summary>
    /// web.config (appSettings) 操作类
    /// </summary>
    public static class ConfigHelper
    {
        /// <summary>
        /// 得到AppSettings中的配置字符串信息
        /// </summary>
        public static string GetConfigString(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        /// <summary>
        /// 得到AppSettings中的配置int信息
        /// </summary>
        public static int GetConfigInt(string key)
        {
            int result;
            // A missing key or text such as "12a" fails TryParse, which leaves result at 0, so 0
            // comes back instead of an exception.
            int.TryParse(GetConfigString(key), out result);
            return result;
        }
    }
}
