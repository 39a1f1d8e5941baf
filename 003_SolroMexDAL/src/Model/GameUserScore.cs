/*
 * Plain property bag of one user's score values: 64-bit amounts keyed by a 32-bit UserId.
 */
namespace SolroMex.Model
{
    /// <summary>
    /// GameUserScore entity.
    /// </summary>
    public class GameUserScore
    {
        public int UserId { get; set; }
        public long Score { get; set; }
        public long InsureScore { get; set; }
        public long Gold { get; set; }
        public long Revenue { get; set; }
    }
}
