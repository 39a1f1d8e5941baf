using System.Security.Cryptography;
using System.Text;

namespace SolroMex.Common.DEncrypt
{
    /// <summary>
    /// 支付网关签名
    /// </summary>
    public static class TextEncrypt
    {
        /// <summary>
        /// HMAC-MD5 of text keyed with key, both as GB2312 bytes, in lowercase hex.
        /// </summary>
        public static string Encrypt(string text, string key)
        {
            Encoding gb2312 = Encoding.GetEncoding("gb2312");
            using (HMACMD5 hmac = new HMACMD5(gb2312.GetBytes(key)))
            {
                byte[] hash = hmac.ComputeHash(gb2312.GetBytes(text));
                StringBuilder result = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    result.Append(b.ToString("x2"));
                }
                return result.ToString();
            }
        }
    }
}
