/*
 * Classifies a User-Agent string by lowercasing it and looking for any of a fixed list of tokens
 * as a substring. IsMobile uses a broad token list, IsIPhone a two-token list, and MobileHandle
 * applies IsMobile only when a URL is given. A private helper joins randomly picked
 * comma-separated items.
 */
using System;
using System.Linq;


namespace SolroMex.Common
{
    public sealed class Assistant
    {
        /// <summary>
        /// <param name="userAgent">浏览器对象</param>
        ///  【判断是否手机访问】
        /// </summary>
        /// <returns>布尔型</returns>
        public static Boolean IsMobile(string userAgent)
        {

            bool flag = false;
            // The tokens are all lowercase, so matching is case-insensitive. Short tokens such as
            // "lg" or "mot" match anywhere in the string, not just as whole words.
            userAgent = userAgent.ToLower();

            //浏览器【User-Agent】数组。【常见机型|浏览器】
            string[] mobileAgent = { "android", "iphone", "ipod", "ipad", "blackberry",
				"windows ce", "nokia", "webos", "opera mini", "sony", "ericsson", "mot",
				"samsung", "htc", "sgh", "lg", "sharp", "sie-", "philips", "panasonic",
				"alcatel", "lenovo", "iphone", "ipod", "blackberry", "meizu", "android",
				"netfront", "symbian", "ucweb", "windowsce", "palm", "operamini", "operamobi",
				"openwave", "nexusone", "cldc", "midp", "wap", "mobile", "micromessenger" };


            //循环数组。userAgent包含数组中的字符则认为手机访问
            foreach (string s in mobileAgent)
            {
                // The first match ends the loop, so the repeated tokens in the list do not change
                // the result.
                if (userAgent.Contains(s))
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }



        /// <summary>
        /// <param name="userAgent">浏览器对象</param>
        ///  【判断是否iPhone访问】
        /// </summary>
        /// <returns>布尔型</returns>
        public static Boolean IsIPhone(string userAgent)
        {
            bool flag = false;
            // With only "iphone" and "ipod", an iPod agent also returns true, while "ipad" does
            // not.
            userAgent = userAgent.ToLower();

            //浏览器【User-Agent】数组。【常见机型|浏览器】
            string[] mobileAgent = { "iphone", "ipod" };

            //循环数组。userAgent包含数组中的字符则认为手机访问
            foreach (string s in mobileAgent)
            {
                if (userAgent.Contains(s))
                {
                    flag = true;
                    break;
                }
            }

            return flag;
        }

        public static Boolean MobileHandle(string userAgent, string sUrl)
        {
            // The result is true only when sUrl is non-empty and IsMobile matches; sUrl's content
            // is otherwise unused.
            if (!string.IsNullOrEmpty(sUrl))
            {
                if (IsMobile(userAgent))
                {
                    return true;
                }
            }
            return false;
        }

        /// <param name="Str">Str=["a","b"]另起一行</param> 
        /// <param name="Num">随机数个数</param>
        private string NoRepRandomSeed(string Str, int Num)
        {
            // Items are not trimmed, and they are joined without a separator.
            string[] Strs = Str.Split(',');
            string result = "";
            int lastPick = -1;
            Random rd;
            rd = new Random();
            for (int i = 0; i < Num; i++)
            {
                if (lastPick != -1)
                {
                    // Once an item has been picked, the generator is reseeded on each pass from
                    // the last pick, the loop index and the current tick count.
                    rd = new Random(lastPick * i * (int)DateTime.Now.Ticks);
                }
                int pick = rd.Next(Strs.Length);
                // The generator redraws until the pick differs from the previous one. For example,
                // "a,b,c" with Num 3 can give "aba" but not "aab".
                while (lastPick == pick)
                {
                    pick = rd.Next(Strs.Length);
                }
                lastPick = pick;
                result += Strs[pick];
            }
            return result;
        }
    }
}
