/*
 * Plain property bag for one Marquee row: its content, send count, type, creator id and IP as
 * text.
 */
namespace SolroMex.Model
{
    /// <summary>
    /// Marquee entity.
    /// </summary>
    public class Marquee
    {
        public int SendCounts { get; set; }
        public short MType { get; set; }
        public string Ip { get; set; }
        public int CreateUserId { get; set; }
        public string Content { get; set; }
    }
}
