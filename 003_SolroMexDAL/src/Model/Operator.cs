/*
 * Plain property bag for one Operator row. Program sets ProxyId, Account, Password, RegDate,
 * QuotaScore and IsEnabled before Add, then loads the row back by the id that Add returns.
 */
using System;

namespace SolroMex.Model
{
    /// <summary>
    /// Operator entity.
    /// </summary>
    public class Operator
    {
        public int ProxyId { get; set; }
        public string Account { get; set; }
        public string Password { get; set; }
        public string OperatePassword { get; set; }
        public string QQ { get; set; }
        public string WeChat { get; set; }
        public DateTime RegDate { get; set; }
        public long QuotaScore { get; set; }
        public string Authority { get; set; }
        public bool IsEnabled { get; set; }
        public int OperatorId { get; set; }
    }
}
