/*
 * Adds operator fields to ProxyInfo. Program's login returns one and prints the inherited
 * lower-case account, not Account.
 */
namespace SolroMex.Model
{
    /// <summary>
    /// ProxyOperator entity.
    /// </summary>
    public class ProxyOperator : ProxyInfo
    {
        public int OperatorId { get; set; }
        public string Account { get; set; }
        public string Password { get; set; }
        public string OPassword { get; set; }
        public bool IsEnabled { get; set; }
        public long QuotaScore { get; set; }
    }
}
