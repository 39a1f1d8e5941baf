/*
 * Wraps the online-pay order data-access object so callers never touch it directly; nearly every
 * method passes its arguments straight through and returns the result unchanged. The exception is
 * HandleRechargeSuccess, which first loads the order with GetOnLinePayOrder, checks its PayStatus
 * column, and only then calls FilliedOnline.
 */
using System.Data;

namespace SolroMex.BLL
{
    public class OnLinePayOrder
    {
        /// <summary>
        /// One data-access instance is created per business object and shared by all methods here.
        /// </summary>
        private readonly SolroMex.DAL.OnLinePayOrder dal =new SolroMex.DAL.OnLinePayOrder();
        public string RequestOrder(int operUserID, int shareId, string accounts, string orderId, int cardTypeId, int cardTotal, int orderAmount, string ip)
        {
            return dal.RequestOrder(operUserID, shareId, accounts, orderId, cardTypeId, cardTotal, orderAmount, ip);
        }

        public string RequestOrder(SolroMex.Model.Treasure.OnlineOrder onlineOrder)
        {
            return dal.RequestOrder(onlineOrder);
        }

        /// <summary>
        /// 支付成功后更新订单状态
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="strIPAddress"></param>
        /// <returns></returns>
        public string HandleRechargeSuccess(string orderId, string strIPAddress)
        {
            // Stays empty unless the status check below passes, so callers get an empty string
            // when no fill is attempted.
            string strReturn = string.Empty;
            DataSet dsOrder = GetOnLinePayOrder(orderId);
            // Reads the first row of the first table; if the lookup returns no table or no rows,
            // this indexing throws instead of returning.
            string strPayStatus = dsOrder.Tables[0].Rows[0]["PayStatus"].ToString();
            // Only the exact text "2" triggers the fill; for example "1" or an empty value skips
            // FilliedOnline and returns the empty string.
            if (strPayStatus == "2")
            {
                strReturn = FilliedOnline(orderId, strIPAddress);
            }
            return strReturn;
        }
        /// <summary>
        /// 根据现有条件去拿一般现有条件是orderId
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public DataSet GetOnLinePayOrder(string orderId = null)
        {
            return dal.GetOnLinePayOrder(orderId);
        }
        public int GetMinPayAmount()
        {
            return dal.GetMinPayAmount();
        }

        public string FilliedOnline(string strOrdersID, string strIPAddress)
        {
            return dal.FilliedOnline(strOrdersID,strIPAddress);
        }
        /// <summary>
        /// 充值卡充值
        /// </summary>
        /// <param name="operUserID"></param>
        /// <param name="serialId"></param>
        /// <param name="password"></param>
        /// <param name="accounts"></param>
        /// <param name="ip"></param>
        /// <returns></returns>
        public DataSet FilledLivcard(int operUserID, string serialId, string password, string accounts, string ip)
        {
            return dal.FilledLivcard(operUserID, serialId, password, accounts, ip);
        }
        /// <summary>
        /// 获取游戏用户信息
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="account"></param>
        /// <returns></returns>
        public Model.TUsers GetGameUserInfo(int? UserId = null, string account = null)
        {
            return dal.GetGameUserInfo(UserId, account);
        }
    }
}
