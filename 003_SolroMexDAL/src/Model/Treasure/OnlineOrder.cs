/*
 * Plain property bag for one OnlineOrder row. OrderID is text, and OrderAmount, CardTypeID and
 * CardTotal are 32-bit ints, unlike PayOrder's 64-bit amounts.
 */
namespace SolroMex.Model.Treasure
{
    /// <summary>
    /// OnlineOrder entity.
    /// </summary>
    public class OnlineOrder
    {
        public int OperUserID { get; set; }
        public int ShareID { get; set; }
        public string Accounts { get; set; }
        public string OrderID { get; set; }
        public int CardTypeID { get; set; }
        public int CardTotal { get; set; }
        public int OrderAmount { get; set; }
        public string IPAddress { get; set; }
    }
}
