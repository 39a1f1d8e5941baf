/*
 * Plain property bag for one ScoreChangeRecord row: 64-bit ChangeScore and SrcScore, int Operator,
 * Target, Operate and Type, and the CreateTime.
 */
using System;

namespace SolroMex.Model
{
    /// <summary>
    /// ScoreChangeRecord entity.
    /// </summary>
    public class ScoreChangeRecord
    {
        public long ChangeScore { get; set; }
        public long SrcScore { get; set; }
        public int Operator { get; set; }
        public int Target { get; set; }
        public int Operate { get; set; }
        public int Type { get; set; }
        public DateTime CreateTime { get; set; }
        public int ID { get; set; }
    }
}
