/*
 * Plain property bag for one SystemStatusInfo row, which pairs a StatusName, such as
 * ExchangeKey's, with an int and three texts.
 */
namespace SolroMex.Model
{
    /// <summary>
    /// SystemStatusInfo entity.
    /// </summary>
    public class SystemStatusInfo
    {
        public string StatusName { get; set; }
        public int StatusValue { get; set; }
        public string StatusString { get; set; }
        public string StatusTip { get; set; }
        public string StatusDescription { get; set; }
    }
}
