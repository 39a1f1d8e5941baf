/*
 * Plain property bag for one ProxyInfo row keyed by ProxyID, mixing lower- and upper-case property
 * names, and ProxyOperator derives from it. Score and tax totals are 64-bit, while the proportion
 * fields and member counts are ints.
 */
using System;

namespace SolroMex.Model
{
    /// <summary>
    /// ProxyInfo entity.
    /// </summary>
    public class ProxyInfo
    {
        public int ProxyID { get; set; }
        public int belongsAgent { get; set; }
        /// <summary>
        /// C# names are case-sensitive, so this account and ProxyOperator's Account are separate
        /// properties on one object.
        /// </summary>
        public string account { get; set; }
        public string password { get; set; }
        public string BankPassword { get; set; }
        public string name { get; set; }
        public string phone { get; set; }
        public string qq { get; set; }
        public int ProxyLevel { get; set; }
        public long score { get; set; }
        public int assignProportion { get; set; }
        public long allTax { get; set; }
        public long tmpTax { get; set; }
        public long totalUpScore { get; set; }
        public long totalDownScore { get; set; }
        public bool freezeState { get; set; }
        public DateTime registerDate { get; set; }
        public bool isOnLine { get; set; }
        public bool authority { get; set; }
        public int members { get; set; }
        public int activeMembers { get; set; }
        public int ProfitProportion { get; set; }
    }
}
