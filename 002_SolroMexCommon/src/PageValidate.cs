using System.Collections.Generic;

namespace SolroMex.Common
{
    /// <summary>
    /// 页面数据校验类
    /// </summary>
    public static class PageValidate
    {
        /// <summary>
        /// The comma list with only its whole-number items, or defaultValue when none is left.
        /// </summary>
        public static string SafeLongFilter(string text, long defaultValue)
        {
            List<string> items = new List<string>();
            foreach (string item in (text ?? string.Empty).Split(','))
            {
                long value;
                if (long.TryParse(item.Trim(), out value))
                {
                    items.Add(value.ToString());
                }
            }
            return items.Count == 0 ? defaultValue.ToString() : string.Join(",", items);
        }
    }
}
