/*
 * Plain property bag for one RecordInsure row between a SourceUserID and a TargetUserID. It keeps
 * gold and bank values for both sides, along with SwapScore, Revenue, the kind, server, client IP
 * and note.
 */
using System;

namespace SolroMex.Model.Treasure
{
    /// <summary>
    /// RecordInsure entity.
    /// </summary>
    public class RecordInsure
    {
        public int RecordID { get; set; }
        public long SwapScore { get; set; }
        public long Revenue { get; set; }
        public int KindID { get; set; }
        public long TargetGold { get; set; }
        public long TargetBank { get; set; }
        public int ServerID { get; set; }
        public DateTime CollectDate { get; set; }
        public string CollectNote { get; set; }
        public string DestAccount { get; set; }
        public string ClientIP { get; set; }
        public int SourceUserID { get; set; }
        public long SourceGold { get; set; }
        public long SourceBank { get; set; }
        public int TargetUserID { get; set; }
        /// <summary>
        /// IsGamePlaza and TradeType are raw int codes.
        /// </summary>
        public int IsGamePlaza { get; set; }
        public int TradeType { get; set; }
    }
}
