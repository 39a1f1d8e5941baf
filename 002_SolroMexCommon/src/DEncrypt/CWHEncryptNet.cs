/*
 * Turns a string into hex text and back with a self-contained XOR scheme. XorEncrypt picks eight
 * 16-bit key words, the first holding the string length, and writes each key beside its XORed
 * value. XorCrevasse reads each key back out of the text to undo the XOR, so the two methods share
 * no separate key.
 */
using System;
using System.Linq;
using System.Text;

namespace SolroMex.Common.DEncrypt
{
    public sealed class CWHEncryptNet
    {
        private CWHEncryptNet()
        {
        }

        private static ushort IntLen = 8;
        private static ushort EncryptLen = (ushort)(BlockCount * Degree_Plus);
        private static ushort BlockCount = 64;
        private static ushort Degree_Plus = 8;
        private static ushort MaxRandomValue = 0xffff;

        /// <summary>
        /// 将加密后的字符串进行堆栈式解密（不带密匙原异或算法，直接解密）
        /// </summary>
        /// <param name="encrypData">要解密的加密字符串</param>
        /// <returns>返回一个堆栈式解密后的字符串</returns>
        public static string XorCrevasse(string encrypData)
        {
            StringBuilder sbDecrypt = null;
            ushort len;
            int IntNo = 0;
            String encrypDataPart1 = "", encrypDataPart2 = "";
            ushort int1, int2;

            // Any non-empty output has at least eight groups of eight hex digits, so shorter input
            // yields an empty result.
            if (encrypData.Length < IntLen * 8)
                return "";

            // The first key word is the source length; for example "0003…" gives len 3. Invalid
            // hex makes Convert.ToUInt16 throw.
            len = Convert.ToUInt16(encrypData.Substring(0, 4), 16);

            // For len 3, ((3+7)/8)*8 gives 8 groups, so only exactly 64 characters pass.
            if (encrypData.Length != (((len + IntLen - 1) / IntLen) * IntLen) * 8)
                return "";

            sbDecrypt = new StringBuilder();
            


            // Each group holds a four-digit key and then a four-digit XORed value; only the first
            // len groups hold characters, so padding groups are skipped.
            for (IntNo = 0; IntNo < len;IntNo++)
            {
                encrypDataPart1 = encrypData.Substring(IntNo * 8, 4);
                encrypDataPart2 = encrypData.Substring(IntNo * 8 + 4, 4);

                int1 = Convert.ToUInt16(encrypDataPart1,16);
                int2 = Convert.ToUInt16(encrypDataPart2 ,16);

                sbDecrypt.Append((Char)(int1 ^ int2));

               
            }

            return sbDecrypt.ToString();
               
        }

        /// <summary>
        /// 将传入的字符串变成不带密匙的堆栈式异或加密（原异或加密算法）
        /// </summary>
        /// <param name="sourceData">要加密的字符串</param>
        /// <returns>加密后的字符串</returns>
        public static string XorEncrypt(string sourceData)
        {
            StringBuilder sbEncrypt = new StringBuilder();
            ushort int1;
            ushort int2;
            ushort i;
            ushort Length;
            ushort[] EncryptIntArray;
            Random rdm = new Random();
            
            EncryptIntArray = new ushort[IntLen];
            // Key word 0 doubles as the length so that decryption can find it; the other seven are
            // random values from 0 to 65534.
            EncryptIntArray[0] = (ushort)sourceData.Length;

	        for (int j=1; j<EncryptIntArray.Length; j++)
	        {
                EncryptIntArray[j] = (ushort)(rdm.Next(0, MaxRandomValue) % MaxRandomValue);
	        }

	        int1=0;
	        // Rounds up to a multiple of eight, for example 3 to 8 and 9 to 16; an empty string
	        // gives zero groups and empty output.
	        Length = (ushort)(((EncryptIntArray[0] + IntLen - 1) / IntLen) * IntLen);
	        i=0;

	        while (i<Length)
	        {
		        
                if (i < EncryptIntArray[0])
                {
                    int1 = (ushort)(sourceData[i] ^ EncryptIntArray[i % IntLen]);
                }
                else
                {
                    // Padding positions hold the key XORed with a fresh random value, which fills
                    // the group without carrying data.
                    int1 = (ushort)(EncryptIntArray[i % IntLen] ^ (ushort)(rdm.Next(0, MaxRandomValue) % MaxRandomValue));
                }

                sbEncrypt.Append(EncryptIntArray[i % IntLen].ToString("X4")).Append(int1.ToString("X4"));
		        i++;
	        }

            return sbEncrypt.ToString();
        }
    }
}
