/*
 * Plain property bag for one GameScoreInfo row keyed by UserID. Score, InsureScore, Gold, Revenue
 * and ControlScore are 64-bit, the counts and rights are 32-bit ints, and logon and registration
 * details are text or DateTime.
 */
using System;

namespace SolroMex.Model.Treasure
{
    /// <summary>
    /// GameScoreInfo entity.
    /// </summary>
    public class GameScoreInfo
    {
        public int UserID { get; set; }
        public long Score { get; set; }
        public int MasterOrder { get; set; }
        public int PlayTimeCount { get; set; }
        public int OnLineTimeCount { get; set; }
        public string LastLogonIP { get; set; }
        /// <summary>
        /// DateTime cannot be null, so an unset date stays DateTime.MinValue.
        /// </summary>
        public DateTime LastLogonDate { get; set; }
        public string LastLogonMachine { get; set; }
        public string RegisterMachine { get; set; }
        public int WinCount { get; set; }
        public int LostCount { get; set; }
        public int DrawCount { get; set; }
        public int FleeCount { get; set; }
        public DateTime RegisterDate { get; set; }
        public long InsureScore { get; set; }
        public string RegisterIP { get; set; }
        public int UserRight { get; set; }
        public int MasterRight { get; set; }
        public long Gold { get; set; }
        public long Revenue { get; set; }
        public int AllLogonTimes { get; set; }
        public long ControlScore { get; set; }
    }
}
