/*
 * Hashes a string with SHA-256, SHA-384 or SHA-512 through the CNG implementations and returns the
 * digest as Base64. Each call creates, uses and clears its own hasher.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace SolroMex.Common.DEncrypt
{
    public class SHA2Encrypt
    {
        public SHA2Encrypt()
        {
        }

        /// <summary>
        /// SHA256加密(使用当前语言厂商提供的加密类型实现)
        /// </summary>
        /// <param name="security"></param>
        /// <returns>加密后的Base64字符串</returns>
        public static string SHA256Encrypt(string security)
        {
            SHA256 sha256;
            sha256 = new SHA256Cng();

            // Encoding.Default follows the system's default encoding, so the same text can hash
            // differently on differently configured machines; the 32-byte digest becomes 44 Base64
            // characters.
            byte[] t = sha256.ComputeHash(Encoding.Default.GetBytes(security));

            sha256.Clear();

            return Convert.ToBase64String(t);
        }

        /// <summary>
        /// Sha384加密(使用当前语言厂商提供的加密类型实现)
        /// </summary>
        /// <param name="security"></param>
        /// <returns>加密后的Base64字符串</returns>
        public static string SHA384Encrypt(string security)
        {
            SHA384 sha384;
            sha384 = new SHA384Cng();
            // The 48-byte digest becomes 64 Base64 characters.
            byte[] t = sha384.ComputeHash(Encoding.Default.GetBytes(security));

            sha384.Clear();

            return Convert.ToBase64String(t);
        }

        /// <summary>
        /// SHA512加密(使用当前语言厂商提供的加密类型实现)
        /// </summary>
        /// <param name="security"></param>
        /// <returns>加密后的Base64字符串</returns>
        public static string SHA512Encrypt(string security)
        {
            SHA512 sha512;
            sha512 = new SHA512Cng();
            // The 64-byte digest becomes 88 Base64 characters.
            byte[] t = sha512.ComputeHash(Encoding.Default.GetBytes(security));
            sha512.Clear();
            return Convert.ToBase64String(t);
        }
    }
}
