using System.Collections.Generic;
using System.Data;
using SolroMex.Model;
using SolroMex.Model.Treasure;

namespace SolroMex.BLL.Treasure
{
    /// <summary>
    /// Bank operations on a player's game score; all validation of amounts and passwords is
    /// delegated to the data layer.
    /// </summary>
    public class GameInsure
    {
        /// <summary>
        /// Public field, so callers can reach the data layer directly and bypass these wrappers.
        /// </summary>
        public readonly DAL.Treasure.GameInsure dal = new DAL.Treasure.GameInsure();
        /// <summary>
        /// Same card top-up signature as the order class, but routed through the treasure data
        /// layer instead.
        /// </summary>
        public DataSet FilledLivcard(int operUserId, string serialId, string password, string accounts, string ip)
        {
            return dal.FilledLivcard(operUserId, serialId, password, accounts,ip);
        }
        #region 存取款操作

        /// <summary>
        /// 银行存款
        /// </summary>
        /// <param name="userId">用户I</param>
        /// <param name="TradeScore">交易的数量</param>
        /// <param name="minTradeScore">最低交易的数量</param>
        /// <param name="clientIp"></param>
        /// <param name="note">描述</param>
        /// <returns></returns>
        public Message<Model.Treasure.GameScoreInfo> InsureIn(int userId, int TradeScore, int minTradeScore,string clientIp ,string note)
        {
            return dal.InsureIn(userId, TradeScore, minTradeScore, clientIp, note);
        }

        /// <summary>
        /// 银行取款
        /// </summary>
        /// <param name="userId">用户I</param>
        /// <param name="insurePass">钱包密码</param>
        /// <param name="TradeScore">交易的数量</param>
        /// <param name="minTradeScore">最低交易的数量</param>
        /// <param name="clientIp"></param>
        /// <param name="note">描述</param>
        /// <returns></returns>
        public Message<Model.Treasure.GameScoreInfo> InsureOut(int userId, string insurePass, int TradeScore, int minTradeScore,string clientIp ,string note)
        {
            return dal.InsureOut(userId, insurePass, TradeScore, minTradeScore, clientIp, note);
        }

        /// <summary>
        /// 转账操作
        /// </summary>
        /// <param name="srcUserId">汇款用户UserId</param>
        /// <param name="insurePass">汇款用户安全密码</param>
        /// <param name="dstUserId">接收方UserId</param>
        /// <param name="tradeScore">金额</param>
        /// <param name="minTradeScore">最小数额</param>
        /// <param name="tradeType">交易类型 默认为 转入类型</param>
        /// <param name="clientIp">汇款人ip</param>
        /// <param name="note">备注</param>
        /// <returns></returns>
        public Message<bool> InsureTransfer(int srcUserId, string insurePass, int dstUserId, int tradeScore, int minTradeScore,string clientIp ,string note, int tradeType = 4)
        {
            return dal.InsureTransfer(srcUserId, insurePass, dstUserId, tradeScore, minTradeScore, clientIp, note, tradeType);
        }

        #endregion
        #region 记录
        /// <summary>
        /// 获取银行交易记录
        /// </summary>
        /// <param name="userId">用户标识</param>
        /// <param name="tradeType">交易类型</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">每页数量</param>
        /// <returns></returns>
        public List<RecordInsure> GetInsureTradeRecord(int userId, int tradeType, int pageIndex, int pageSize)
        {
            return dal.GetInsureTradeRecord(userId, tradeType, pageIndex, pageSize);
        }

        /// <summary>
        /// 接收转账记录
        /// </summary>
        /// <param name="userId">用户标识</param>
        /// <param name="tradeType">交易类型(3)</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">每页数量</param>
        /// <returns></returns>
        public List<RecordInsure> GetInsureTradeRecordByRecive(int userId, int tradeType, int pageIndex, int pageSize)
        {
            return dal.GetInsureTradeRecordByRecive(userId, tradeType, pageIndex, pageSize);
        }
        #endregion
    }
}
