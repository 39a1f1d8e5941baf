/*
 * Holds the fields of one payment callback, plus an error text, as an immutable object. The
 * constructor takes every value as a string in the same order as the properties, and the private
 * setters keep them fixed afterwards.
 */
namespace SolroMex.BLL
{
    /// <summary>
    /// 支付回调校验结果
    /// </summary>
    public class BuyCallbackResult
    {
        /// <summary>
        /// Every argument is stored as given, without parsing or validation. Amounts and dates stay
        /// text and null stays null, so callers must read R3_Amt or Rp_PayDate as strings.
        /// </summary>
        public BuyCallbackResult(string p1_MerId, string r0_Cmd, string r1_Code, string r2_TrxId, string r3_Amt, string r4_Cur, string r5_Pid, string r6_Order, string r7_Uid, string r8_MP, string r9_BType, string rp_PayDate, string hmac, string errMsg)
        {
            P1_MerId = p1_MerId;
            R0_Cmd = r0_Cmd;
            R1_Code = r1_Code;
            R2_TrxId = r2_TrxId;
            R3_Amt = r3_Amt;
            R4_Cur = r4_Cur;
            R5_Pid = r5_Pid;
            R6_Order = r6_Order;
            R7_Uid = r7_Uid;
            R8_MP = r8_MP;
            R9_BType = r9_BType;
            Rp_PayDate = rp_PayDate;
            Hmac = hmac;
            ErrMsg = errMsg;
        }

        public string P1_MerId { get; private set; }
        public string R0_Cmd { get; private set; }
        public string R1_Code { get; private set; }
        public string R2_TrxId { get; private set; }
        public string R3_Amt { get; private set; }
        public string R4_Cur { get; private set; }
        public string R5_Pid { get; private set; }
        public string R6_Order { get; private set; }
        public string R7_Uid { get; private set; }
        public string R8_MP { get; private set; }
        public string R9_BType { get; private set; }
        public string Rp_PayDate { get; private set; }
        public string Hmac { get; private set; }
        public string ErrMsg { get; private set; }
    }
}
