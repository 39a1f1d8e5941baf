/*
 * Two string helpers: splitting on one character without empty pieces, and turning full-width
 * characters into their ASCII forms.
 */
using System.Collections.Generic;
using System.Text;

namespace SolroMex.Common
{
    public static class StringPlus
    {
        /// <summary>
        /// The non-empty parts of text split at separator.
        /// </summary>
        public static List<string> GetSubStringList(string text, char separator)
        {
            List<string> list = new List<string>();
            // Null text throws. "a,,b," gives ["a","b"], but " " is kept, since only empty pieces
            // are dropped.
            foreach (string item in text.Split(separator))
            {
                if (!string.IsNullOrEmpty(item))
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// 全角转半角
        /// </summary>
        public static string ToDBC(string input)
        {
            StringBuilder result = new StringBuilder(input.Length);
            foreach (char c in input)
            {
                if (c == '\u3000')
                {
                    result.Append(' ');
                }
                else if (c > '\uFF00' && c < '\uFF5F')
                {
                    // U+FF01 to U+FF5E map onto U+0021 to U+007E by one fixed offset. For example,
                    // 'Ａ' (U+FF21) minus 0xFEE0 is 'A' (U+0041).
                    result.Append((char)(c - 0xFEE0));
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }
    }
}
