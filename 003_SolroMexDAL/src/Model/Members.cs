/*
 * Plain property bag for one Members row keyed by UserID. Program fills UserID, belongsAgent,
 * totalUpScore, OtherOperator and an empty RecommendUserName, then reads user 1001 back.
 */
namespace SolroMex.Model
{
    /// <summary>
    /// Members entity.
    /// </summary>
    public class Members
    {
        public int UserID { get; set; }
        public long allTax { get; set; }
        public long tmpTax { get; set; }
        /// <summary>
        /// allRebate is an int, while the other totals are 64-bit.
        /// </summary>
        public int allRebate { get; set; }
        public long totalUpScore { get; set; }
        public long totalDownScore { get; set; }
        public long totalWin { get; set; }
        public int belongsAgent { get; set; }
        public string OtherOperator { get; set; }
        public int RecommendUserId { get; set; }
        public int RecommendUserType { get; set; }
        public string RecommendUserName { get; set; }
    }
}
