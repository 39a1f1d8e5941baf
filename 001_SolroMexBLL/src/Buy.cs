/*
 * Builds signed payment-request URLs and checks the signatures on payment callbacks. The gateway
 * address, merchant id and key sit in static fields loaded from AppSettings, and any instance
 * constructor can overwrite them. CreateBuyUrl joins the order fields in a fixed order and signs
 * them with TextEncrypt.Encrypt and the key. It then appends the query string and signature to the
 * gateway address. VerifyCallback rebuilds the string from the callback fields, re-signs it and
 * compares the result with the received signature.
 */
using System.Text;
using SolroMex.Common.DEncrypt;
using System.Configuration;
using System.Web;


namespace SolroMex.BLL
{
    public class Buy
    {
        /// <summary>
        /// Used both as the first value in the signed string and as the cmd query value, so the two
        /// always agree.
        /// </summary>
        private const string buyType = "Buy";

         /// <summary>
         /// Static, so one setting is shared by every caller in the process.
         /// </summary>
         private static  string  authorizationURL;

        private  static string merchantId;

        private static string keyvalue;//商户密钥
        public Buy()
        {
           
        }
        /// <summary>
        /// Assigns the static fields, so values passed here replace the configured ones for every
        /// later call, not just for this instance.
        /// </summary>
        public Buy(string authorizationURL, string merchantId, string keyvalue)
        {
            Buy.authorizationURL = authorizationURL;
            Buy.merchantId = merchantId;
            Buy.keyvalue = keyvalue;
        }
        #region 自动取内部数据
        /// <summary>
        /// Runs once before first use; a missing AppSettings key leaves its field null, and string
        /// concatenation then treats it as empty.
        /// </summary>
        static Buy()
        {
            authorizationURL = ConfigurationManager.AppSettings["AUTHORIZATIONURL"];
           
            merchantId = ConfigurationManager.AppSettings["QNCLIENTID"];
            keyvalue = ConfigurationManager.AppSettings["QINIUKEY"];
        }
        #endregion
        /// <summary>
        /// 创建支付URL
        /// </summary>
        /// <param name="p2_Order">订单号</param>
        /// <param name="p3_Amt">金额</param>
        /// <param name="p4_Cur">币种</param>
        /// <param name="p5_Pid">商品</param>
        /// <param name="p6_Pcat">类别</param>
        /// <param name="p7_Pdesc">描述</param>
        /// <param name="p8_Url">返回地址</param>
        /// <param name="p9_SAF">送货地址</param>
        /// <param name="pa_MP">扩展服务</param>
        /// <param name="pd_FrpId">银行编码</param>
        /// <param name="pr_NeedRespone">返回应答</param>
        /// <returns></returns>
        public static string CreateBuyUrl(string p2_Order, string p3_Amt, string p4_Cur, string p5_Pid, string p6_Pcat, string p7_Pdesc, string p8_Url, string p9_SAF, string pa_MP, string pd_FrpId, string pr_NeedRespone)
        {
            // The values are joined in this exact order with no separators, and the signature
            // depends on it; a null parameter adds nothing.
            string sbOld = "";
            sbOld += buyType;
            sbOld += merchantId;
            sbOld += p2_Order;
            sbOld += p3_Amt;
            sbOld += p4_Cur;
            sbOld += p5_Pid;
            sbOld += p6_Pcat;
            sbOld += p7_Pdesc;
            sbOld += p8_Url;
            sbOld += p9_SAF;
            sbOld += pa_MP;
            sbOld += pd_FrpId;
            sbOld += pr_NeedRespone;
            // The raw values are signed before any URL encoding, so the signature covers the
            // unencoded text.
            string hmac = TextEncrypt.Encrypt(sbOld, keyvalue);
            string sbNew = "";
            sbNew += "cmd=" + buyType;
            sbNew += "&mer_id=" + merchantId;
            // Free-text fields are URL-encoded as GB2312 bytes, while amt, cur, SAF, frpid and
            // needResponse are appended as given.
            sbNew += "&order_id=" + HttpUtility.UrlEncode(p2_Order, Encoding.GetEncoding("gb2312"));
            sbNew += "&amt=" + p3_Amt;
            sbNew += "&cur=" + p4_Cur;
            sbNew += "&pid=" + HttpUtility.UrlEncode(p5_Pid, Encoding.GetEncoding("gb2312"));
            sbNew += "&pcat=" + HttpUtility.UrlEncode(p6_Pcat, Encoding.GetEncoding("gb2312"));
            sbNew += "&pdesc=" + HttpUtility.UrlEncode(p7_Pdesc, Encoding.GetEncoding("gb2312"));
            sbNew += "&respURL=" + HttpUtility.UrlEncode(p8_Url, Encoding.GetEncoding("gb2312"));
            sbNew += "&SAF=" + p9_SAF;
            sbNew += "&MP=" + HttpUtility.UrlEncode(pa_MP, Encoding.GetEncoding("gb2312"));
            sbNew += "&frpid=" + pd_FrpId;
            sbNew += "&needResponse=" + pr_NeedRespone;
            // The result has the form authorizationURL +
            // "?cmd=Buy&mer_id=…&needResponse=…&hmac=…".
            return authorizationURL +"?"+ sbNew + "&hmac=" + hmac;

        }
        /// <summary>
        /// 验证返回结果
        /// </summary>
        /// <param name="r0_Cmd">业务类型</param>
        /// <param name="r1_Code">支付结果</param>
        /// <param name="r2_TrxId">易宝支付交易流水号</param>
        /// <param name="r3_Amt">支付金额</param>
        /// <param name="r4_Cur">交易币种</param>
        /// <param name="r5_Pid">商品名称</param>
        /// <param name="r6_Order">商户订单号</param>
        /// <param name="r7_Uid">易宝支付会员ID</param>
        /// <param name="r8_MP">商户扩展信息</param>
        /// <param name="r9_BType">交易结果返回类型</param>
        /// <param name="hmac">签名数据</param>
        /// <returns></returns>
        public static BuyCallbackResult VerifyCallback(string p1_MerId, string r0_Cmd, string r1_Code, string r2_TrxId, string r3_Amt, string r4_Cur, string r5_Pid, string r6_Order, string r7_Uid, string r8_MP, string r9_BType, string rp_PayDate, string hmac)
        {
           // -- 对校验码中所有参数值的顺序依次进行字符串连接，包括：p1_MerId 以及 业务返回的 r0_Cmd 到 r9_BType

            string sbValue = "";
            // The order is p1_MerId and then r0 through r9; rp_PayDate is not part of the signed
            // string but is passed through to the result.
            sbValue += p1_MerId;
            sbValue += r0_Cmd;
            sbValue += r1_Code;
            sbValue += r2_TrxId;
            sbValue += r3_Amt;
            sbValue += r4_Cur;
            sbValue += r5_Pid;
            sbValue += r6_Order;
            sbValue += r7_Uid;
            sbValue += r8_MP;
            sbValue += r9_BType;

            //  3、使用商户秘钥对连接好的字符串，使用加密算法加密得出16进制摘要；

            string mac = TextEncrypt.Encrypt(sbValue, keyvalue);

            //  4、加密后的字符串必须与 易宝返回的 校验码（hmac）相同，才能确认数据在传输过程中没有被修改。

            if (mac == hmac)
            {
                // An exact, case-sensitive string match gives an empty message.
                return new BuyCallbackResult(p1_MerId, r0_Cmd, r1_Code, r2_TrxId, r3_Amt, r4_Cur, r5_Pid, r6_Order, r7_Uid, r8_MP, r9_BType, rp_PayDate, hmac, "");
            }
            else
            {
                // On a mismatch every field is still returned with a non-empty message, so callers
                // must check the message before using the values.
                return new BuyCallbackResult(p1_MerId, r0_Cmd, r1_Code, r2_TrxId, r3_Amt, r4_Cur, r5_Pid, r6_Order, r7_Uid, r8_MP, r9_BType, rp_PayDate, hmac, "校验失败");
            }
        }
    }
}
