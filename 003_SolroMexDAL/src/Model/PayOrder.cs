/*
 * Plain property bag for one PayOrder row, holding a 64-bit OrderId and a text OrderNo besides
 * ThreeOrderNo. OrderStatus, OrderType and OrderCategory are raw ints, and PayAmount and
 * GameAmount are 64-bit.
 */
using System;

namespace SolroMex.Model
{
    /// <summary>
    /// PayOrder entity.
    /// </summary>
    public class PayOrder
    {
        public long OrderId { get; set; }
        public string OrderNo { get; set; }
        public int UserId { get; set; }
        public int OrderStatus { get; set; }
        public long PayAmount { get; set; }
        public DateTime OrderTime { get; set; }
        public string SubmitRemark { get; set; }
        public string CancelRemark { get; set; }
        public string ThreeOrderNo { get; set; }
        public int OrderType { get; set; }
        public long GameAmount { get; set; }
        public int OrderCategory { get; set; }
        public int ProxyId { get; set; }
    }
}
