/*
 * Business-layer wrapper for pay orders that hands each call to one DAL.PayOrder instance,
 * reshaping arguments and results where needed. The paged queries return raw DataSets. The
 * counting overload reads a single number out of one. GetPayOrders turns the first table into
 * Model.PayOrder objects through DataTableToList, which builds each object with the DAL's
 * DataRowToModel.
 */
using System;
using System.Data;
using System.Collections.Generic;
using SolroMex.Common;
using SolroMex.Model;
using SolroMex.DAL;

namespace SolroMex.BLL
{
    /// <summary>
    /// PayOrder
    /// </summary>
    public class PayOrder
    {
        /// <summary>
        /// Created per BLL instance, unlike the static DAL field on the Operator wrapper, so each
        /// PayOrder object uses its own data-access object.
        /// </summary>
        private readonly SolroMex.DAL.PayOrder dal = new SolroMex.DAL.PayOrder();
        #region  BasicMethod
        /// <summary>
        /// 分页获取用户订单
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="orderType"></param>
        /// <param name="orderStatus"></param>
        /// <returns></returns>
        public DataSet GetUserPayOrders(int userid,int orderStatus, int startIndex, int endIndex, string handlerUserAccount, DateTime? startDate =null, DateTime? endDate = null, int orderType = 200, short doCount = 0, int proxyId = 0, int category = 0, string orderByStr = null)
        {
            return dal.GetUserPayOrders(userid, orderStatus, startIndex, endIndex, handlerUserAccount, startDate, endDate, orderType, doCount, proxyId, category, orderByStr);
        }
        /// <summary>
        /// 分页获取用户订单
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="orderTime"></param>
        /// <param name="orderType"></param>
        /// <param name="orderStatus"></param>
        /// <returns></returns>
        public DataSet GetUserPayOrders(int userid, int orderStatus, int startIndex, int endIndex, DateTime? orderTime = null, int orderType = 200, short doCount = 0, int proxyId = 0, int category = 0, string orderByStr = null)
        {
            // The DAL overload takes its arguments in a different order than this method:
            // orderTime, the page bounds and doCount come before orderType and orderStatus, so
            // changing either signature means rechecking this call.
            return dal.GetUserPayOrders(userid, orderTime, startIndex, endIndex, doCount, orderType, orderStatus, proxyId, category, orderByStr);
        }

        public int StatisticUserPayOrders(int userid, DateTime? orderTime, int orderType = 200, int orderStatus = 99)
        {
            int count = 0;
            // Page bounds 0 and 0 with doCount 1 ask the DAL for a count instead of rows;
            // orderStatus defaults to 99 here.
            DataSet statistics = dal.GetUserPayOrders(userid, orderTime, 0, 0, 1, orderType, orderStatus);
            if (statistics != null)
            {
                // The count is the first cell of the first row of the first table, parsed from its
                // text; when the DAL returns null the method reports 0.
                count = int.Parse(statistics.Tables[0].Rows[0][0].ToString());
            }
            return count;
        }

        public DataSet StatisticUserPayOrders(int userid, int orderStatus, string handlerUserAccount, DateTime? startDate = null, DateTime? endDate = null, int orderType = 200, int proxyId = 0, int category = 0)
        {
            return dal.StatisticUserPayOrders(userid, orderStatus, handlerUserAccount, startDate, endDate, orderType, proxyId, category);
        }
        /// <summary>
        /// 根据其他条件获取用户订单集合
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="orderTime"></param>
        /// <param name="startIndex"></param>
        /// <param name="endIndex"></param>
        /// <param name="orderType"></param>
        /// <param name="orderStatus"></param>
        /// <returns></returns>
        public List<Model.PayOrder> GetPayOrders(int userid, DateTime? orderTime, int startIndex, int endIndex, short doCount = 0, int orderType = 200, int orderStatus = 99)
        {
            DataSet ds = dal.GetUserPayOrders(userid, orderTime, startIndex, endIndex, doCount, orderType, orderStatus);
            // Returns null, not an empty list, when the first table has no rows, so callers must
            // check before iterating.
            return DataTableToList(ds.Tables[0]);
        }


        /// <summary>
        /// 添加订单
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="orderNo"></param>
        /// <param name="orderStatus">订单状状态</param>
        /// <param name="payAmount">消耗费用</param>
        /// <param name="gameAmount">具体金额变化</param>
        /// <param name="orderType">订单类型</param>
        /// <param name="submitRemark"></param>
        /// <returns></returns>
        public int AddPayOrder(int userid, string orderNo, int orderStatus, int payAmount, long gameAmount, int orderType, string submitRemark, string threeOrderNo = null)
        {
            return dal.AddPayOrder(userid, orderNo, orderStatus, payAmount, gameAmount, orderType, submitRemark, threeOrderNo);
        }

        /// <summary>
        /// DataTable转换List
        /// </summary>
        /// <param name="dtSource"></param>
        /// <returns></returns>
        public List<Model.PayOrder> DataTableToList(DataTable dtSource)
        {
            List<Model.PayOrder> list = null;
            // A null table and a table with zero rows both end in a null result.
            if (dtSource != null && dtSource.Rows.Count > 0)
            {
                list = new List<Model.PayOrder>();
            }
            else
            {
                return list;
            }
            Model.PayOrder model = null;
            foreach (DataRow dr in dtSource.Rows)
            {
                // Each row is converted by the DAL and added as is, without a null check, so the
                // list keeps one entry per row.
                model = dal.DataRowToModel(dr);
                list.Add(model);
            }
            return list;
        }

        /// <summary>
        /// 根据订单ID获取model
        /// </summary>
        /// <param name="OrderId"></param>
        /// <returns></returns>
        public Model.PayOrder GetModel(long OrderId)
        {
            return dal.GetModel(OrderId);
        }

        #endregion  BasicMethod
    }
}
