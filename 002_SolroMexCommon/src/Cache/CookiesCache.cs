/*
 * Keeps named values in one browser cookie, each with its own expiry and all covered by one check
 * code. Every write reads the request's cookie or starts a new one, sets the cookie to last 50
 * years, stores the URL-encoded value plus a '<key>ExpireTimeStr' entry holding that value's
 * expiry, recomputes the check code with GetCheckCode, and adds the cookie to the response.
 * GetValue and the indexer verify the check code with CheckCode, then the value's expiry, and
 * either expire the whole cookie or blank the entry when a check fails. The check code hashes the
 * other values with ValidateKey and the client's host, user agent and address.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Text;
using System.Configuration;
using System.Security.Cryptography;

namespace SolroMex.Common.Cache
{
    /// <summary>
    /// 功能:Cookies管理对象,进行Cookies的增加、删除、更新、查询
    /// </summary>
    public partial class CookiesCache : ICache
    {
        #region 存在于Config文件中的属性
        /// <summary>
        /// Secret appended to every check code input, so both GetCheckCode and CheckCode must see
        /// the same value or every stored cookie fails validation.
        /// </summary>
        protected string ValidateKey = "YOUR_VALIDATE_KEY";
        /// <summary>
        /// Sub-key that holds the check code; both hash builders skip it so the code never covers
        /// itself.
        /// </summary>
        protected string ValidateName = "CookieCheckCode";
        /// <summary>
        /// Cookies过期时间
        /// </summary>
        public DateTime CookiesExpire
        {
            // Recomputed from DateTime.Now on every read, so two reads a moment apart give
            // different times; with the setting "45" and now 10:00:00 it returns 10:45:00.
            get
            {
                // A missing or non-numeric setting falls back to 30; a negative setting is
                // accepted and yields a time already past, so GetValue treats such entries as
                // expired at once.
                int time;
                //判断配置里面是否设置了cookie时间,没有默认设置30分钟
                if (int.TryParse(ConfigurationManager.AppSettings[CookiesExpireKey], out time) == false)
                {
                    //默认cookie的过期时间为30分钟
                    time = 30;
                }
                DateTime cookiesExpire = DateTime.Now;
                cookiesExpire = cookiesExpire.AddMinutes(time);
                return cookiesExpire;
            }
        }
        /// <summary>
        /// Cookies名称
        /// </summary>
        protected string CookiesName
        {
            // Read on every call, so changing the setting switches every method to a different
            // cookie, and values under the old name are no longer found.
            get
            {
                //获取配置里的cookiesname,没有默认为WebFormCookiesCache
                string name = ConfigurationManager.AppSettings[CookiesNameKey];
                if (!string.IsNullOrEmpty(name))
                {
                    return name;
                }
                return "WebFormCookiesCache";
            }
        }

        /// <summary>
        /// Cookies过期时间后缀
        /// </summary>
        public string ExpireTimeStr
        {
            // Suffix added to a key to name its expiry entry, e.g. key "user" stores its expiry
            // under "userExpireTimeStr".
            get
            {
                //cookie过期时间的字符串,当设置过期时间的时候,会把过期时间存储在一个参数里面
                return "ExpireTimeStr";
            }
        }
        #endregion

        #region 添加键值对到Cookies对象中
        #region 添加键值对
        /// <summary>
        /// 添加键值对到Cookies对象中
        /// </summary>
        public void Add(Dictionary<string, object> dic)
        {
            // A null timeout means each entry expires at the configured default from
            // CookiesExpire.
            Add(dic, null);
        }
        /// <summary>
        /// 添加键值对到Cookies对象中
        /// </summary>
        /// <param name="dic">键值对集合</param>
        /// <param name="timeout">自定义过期时间,支持分钟级</param>
        public void Add(Dictionary<string, object> dic, int? timeout)
        {
            // Modifies the incoming request cookie and sends it back, so entries already present
            // are kept alongside the new ones.
            HttpCookie cookie = HttpContext.Current.Request.Cookies[CookiesName];
            if (cookie == null)
            {
                cookie = new HttpCookie(CookiesName);
            }
            // The cookie itself lives 50 years; real lifetimes are the per-entry expiry strings
            // checked in GetValue.
            cookie.Expires = DateTime.Now.AddYears(50);
            foreach (KeyValuePair<string, object> pair in dic)
            {
                // A null value in the dictionary throws here, and the dictionary's entries before
                // it are already written to the cookie object.
                cookie.Values[pair.Key] = HttpUtility.UrlEncode(pair.Value.ToString());
                // Unlike Update, Add always overwrites the expiry; with timeout 15 at 10:00:00 it
                // stores 10:15:00 in "yyyy-MM-dd HH:mm:ss" form, URL-encoded so the space becomes
                // '+' and the colons are percent-escaped.
                cookie.Values[pair.Key + ExpireTimeStr] = timeout == null ? HttpUtility.UrlEncode(CookiesExpire.ToString("yyyy-MM-dd HH:mm:ss")) : HttpUtility.UrlEncode(DateTime.Now.AddMinutes((int)timeout).ToString("yyyy-MM-dd HH:mm:ss"));
            }
            // Must run after every value change; a code computed before the last change fails
            // CheckCode and GetValue then expires the whole cookie.
            cookie.Values[ValidateName] = GetCheckCode(cookie);
            HttpContext.Current.Response.Cookies.Add(cookie);
        }
        #endregion
        #region 添加键值对
        /// <summary>
        /// 增加键值对
        /// </summary>
        /// <param name="key">主键名称</param>
        /// <param name="value">对象</param>
        public void Add(string key, object value)
        {
            // Same as the three-argument form with the default expiry from CookiesExpire.
            Add(key, value, null);
        }
        /// <summary>
        /// 增加键值对
        /// </summary>
        /// <param name="key">主键名称</param>
        /// <param name="value">值</param>
        /// <param name="timeout">自定义过期时间,支持分钟级</param>
        public void Add(string key, object value, int? timeout)
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies[CookiesName];
            if (cookie == null)
            {
                cookie = new HttpCookie(CookiesName);
            }
            cookie.Expires = DateTime.Now.AddYears(50);
            //设置cookie值,UrlEncode将字符编成Url中的编码方式
            cookie.Values[key] = HttpUtility.UrlEncode(value.ToString());
            //加入过期时间
            cookie.Values[key + ExpireTimeStr] = timeout == null ? HttpUtility.UrlEncode(CookiesExpire.ToString("yyyy-MM-dd HH:mm:ss")) : HttpUtility.UrlEncode(DateTime.Now.AddMinutes((int)timeout).ToString("yyyy-MM-dd HH:mm:ss"));
            cookie.Values[ValidateName] = GetCheckCode(cookie);
            HttpContext.Current.Response.Cookies.Add(cookie);
        }
        #endregion
        #endregion
        #region 删除Cookies对象
        /// <summary>
        /// 删除Cookies对象
        /// </summary>
        public void Delete()
        {
            // Nothing to remove when the request carries no cookie, so no response cookie is set.
            HttpCookie cookie = HttpContext.Current.Request.Cookies[CookiesName];
            if (cookie == null)
            {
                return;
            }
            //删除cookie
            cookie.Expires = DateTime.Now.AddYears(-1);
            HttpContext.Current.Response.Cookies.Add(cookie);
        }
        /// <summary>
        /// 删除Cookies对象的某个属性
        /// </summary>
        /// <param name="key">主键名</param>
        public void Delete(string key)
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies[CookiesName];
            if (cookie == null)
            {
                return;
            }
            // Keeps the cookie alive while blanking only one entry; the keys stay with empty
            // values, which add nothing to the check code input.
            cookie.Expires = DateTime.Now.AddYears(50);
            cookie.Values[key] = "";
            cookie.Values[key + ExpireTimeStr] = "";
            cookie.Values[ValidateName] = GetCheckCode(cookie);
            HttpContext.Current.Response.Cookies.Add(cookie);
        }
        #endregion
        #region 更新Cookies对象
        /// <summary>
        /// 更新Cookies对象
        /// </summary>
        /// <param name="dic">Cookies集合</param>
        public void Update(Dictionary<string, object> dic)
        {
            // Creates the cookie if absent, so Update also works as an insert.
            HttpCookie cookie = HttpContext.Current.Request.Cookies[CookiesName];
            if (cookie == null)
            {
                cookie = new HttpCookie(CookiesName);
            }
            cookie.Expires = DateTime.Now.AddYears(50);
            foreach (KeyValuePair<string, object> pair in dic)
            {
                cookie.Values[pair.Key] = HttpUtility.UrlEncode(pair.Value.ToString());
                //没有过期时间的键按默认时间过期
                if (string.IsNullOrEmpty(cookie.Values[pair.Key + ExpireTimeStr]))
                    cookie.Values[pair.Key + ExpireTimeStr] = HttpUtility.UrlEncode(CookiesExpire.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            cookie.Values[ValidateName] = GetCheckCode(cookie);
            HttpContext.Current.Response.Cookies.Add(cookie);
        }
        /// <summary>
        /// 更新某个cookies对象
        /// </summary>
        /// <param name="key">主键名</param>
        /// <param name="value">值</param>
        public void Update(string key, object value)
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies[CookiesName];
            if (cookie == null)
            {
                cookie = new HttpCookie(CookiesName);
            }
            cookie.Expires = DateTime.Now.AddYears(50);
            cookie.Values[key] = HttpUtility.UrlEncode(value.ToString());
            //没有过期时间的键按默认时间过期
            if (string.IsNullOrEmpty(cookie.Values[key + ExpireTimeStr]))
                cookie.Values[key + ExpireTimeStr] = HttpUtility.UrlEncode(CookiesExpire.ToString("yyyy-MM-dd HH:mm:ss"));
            cookie.Values[ValidateName] = GetCheckCode(cookie);
            HttpContext.Current.Response.Cookies.Add(cookie);
        }
        #endregion
        #region 获取Cookies中键对应的值,获取后更新过期时间为50年
        /// <summary>
        /// 获取Cookies中key对应的值
        /// </summary>
        /// <param name="key">主键名</param>
        /// <returns>值,如果没有,返回Null</returns>
        public object GetValue(string key)
        {
            // An empty or null key returns null before any cookie is touched.
            if (key == null || key == "")
            {
                return null;
            }
            //获取cookie对象
            HttpCookie cookie = HttpContext.Current.Request.Cookies[CookiesName];
            if (cookie == null)
            {
                return null;
            }
            //延长过期时间
            cookie.Expires = DateTime.Now.AddYears(50);
            // A code mismatch, including one caused by a new client address or user agent,
            // discards the whole cookie rather than the single entry.
            if (!CheckCode(cookie))
            {
                //验证不通过,删除cookie
                cookie.Expires = DateTime.Now.AddYears(-1);
                HttpContext.Current.Response.Cookies.Add(cookie);
                return null;
            }
            string expireTimeStr = cookie.Values[key + ExpireTimeStr];
            DateTime expireTime;
            // The stored time is URL-decoded before parsing, matching the UrlEncode used by every
            // writer; a blank string, as left by Delete(key), lands here.
            if (string.IsNullOrEmpty(expireTimeStr) || !DateTime.TryParse(HttpUtility.UrlDecode(expireTimeStr), out expireTime))
            {
                //获取的过期时间不存在或者不正确,删除该对象
                cookie.Values[key] = "";
                cookie.Values[key + ExpireTimeStr] = "";
                cookie.Values[ValidateName] = GetCheckCode(cookie);
                HttpContext.Current.Response.Cookies.Add(cookie);
                return null;
            }
            //检查是否过期
            if (expireTime > DateTime.Now)
            {
                // Returns the decoded string, not the original object, so callers get text
                // whatever type they stored.
                return HttpUtility.UrlDecode(cookie.Values[key]);
            }
            else
            {
                //过期,删除该对象
                cookie.Values[key] = "";
                cookie.Values[key + ExpireTimeStr] = "";
                cookie.Values[ValidateName] = GetCheckCode(cookie);
                HttpContext.Current.Response.Cookies.Add(cookie);
                return null;
            }
        }
        /// <summary>
        /// 定义索引,返回Cookies中属性对应的值
        /// </summary>
        /// <param name="key">主键名</param>
        public object this[string key]
        {
            get
            {
                // Reading through the indexer can also change response cookies, since GetValue
                // expires or blanks entries it rejects.
                return GetValue(key);
            }
        }
        #endregion
        #region 生成验证码
        /// <summary>
        /// 生成验证码
        /// </summary>
        /// <returns>验证码</returns>
        private string GetCheckCode(HttpCookie cookie)
        {
            StringBuilder sb = new StringBuilder();
            // AllKeys order decides the concatenation order, and CheckCode walks the same
            // collection in the same way, so both produce the same input string.
            string[] allKeys = cookie.Values.AllKeys;
            for (int i = 0; i < allKeys.Length; i++)
            {
                string key = allKeys[i];
                if (key != ValidateName)
                {
                    sb.Append(cookie.Values[key]);
                }
            }
            sb.Append(ValidateKey);
            // Host, user agent and client address bind the code to the requesting client; a
            // request from another address yields a different code.
            sb.Append(HttpContext.Current.Request.ServerVariables["HTTP_HOST"]);
            sb.Append(HttpContext.Current.Request.ServerVariables["HTTP_USER_AGENT"]);
            sb.Append(HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"]);
            // Takes characters 8 through 23 of the 64-character hex digest, giving a 16-character
            // code.
            return ComputeHash(sb.ToString()).Substring(8, 16);
        }
        private bool CheckCode(HttpCookie cookie)
        {
            string inCode = cookie.Values[ValidateName];
            StringBuilder checkCodeKey = new StringBuilder();
            string[] allKeys = cookie.Values.AllKeys;
            for (int i = 0; i < allKeys.Length; i++)
            {
                string key = allKeys[i];
                if (key != ValidateName)
                {
                    checkCodeKey.Append(cookie.Values[key]);
                }
            }
            checkCodeKey.Append(ValidateKey);
            checkCodeKey.Append(HttpContext.Current.Request.ServerVariables["HTTP_HOST"]);
            checkCodeKey.Append(HttpContext.Current.Request.ServerVariables["HTTP_USER_AGENT"]);
            checkCodeKey.Append(HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"]);
            // The check fails when the stored code is missing, since Equals with a null argument
            // returns false.
            if (ComputeHash(checkCodeKey.ToString()).Substring(8, 16).Equals(inCode))
            {
                return true;
            }
            return false;
        }
        private static string ComputeHash(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                // Hashes the UTF-8 bytes with SHA-256, giving 32 bytes.
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    // "x2" writes each byte as two lowercase hex digits, so the result is always
                    // 64 characters long.
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
        #endregion
    }
}
