/*
 * Reads and writes pay orders through the Enterprise Library Database built from the default
 * configuration, with each method creating its own Database and command, so no state is shared
 * between calls. The list, statistics and order-time queries run stored procedures and return
 * their raw DataSets. AddPayOrder inserts through a procedure and returns that procedure's return
 * code. GetModel reads one row by parameterized SQL and hands the reader to ReaderBind, while
 * DataRowToModel turns rows from the returned DataSets into the same model type.
 */
using System;
using System.Data;
using System.Text;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using SolroMex.Model;

namespace SolroMex.DAL
{
    /// <summary>
    /// 数据访问类:PayOrder
    /// </summary>
    public class PayOrder
    {
        /// <summary>
        /// Passes the filters and the StartIndex/EndIndex window straight to SP_GetUserPayOrders,
        /// whose parameter names must match these strings. The 200 and 0 defaults come from the
        /// inline comments; what they select is decided inside the procedure.
        /// </summary>
        public DataSet GetUserPayOrders(int userid, int orderStatus, int startIndex, int endIndex, string handlerUserAccount, DateTime? startDate = null, DateTime? endDate = null, int orderType = 200/*默认200，查询所有类型*/, short doCount = 0, int proxyId = 0/*默认0，查询所有代理商*/, int category = 0, string orderByStr = null/*排序*/)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetStoredProcCommand("SP_GetUserPayOrders");
            db.AddInParameter(dbCommand, "ProxyId", DbType.Int32, proxyId);
            db.AddInParameter(dbCommand, "UserId", DbType.Int32, userid);
            db.AddInParameter(dbCommand, "OrderStatus", DbType.Int32, orderStatus);
            db.AddInParameter(dbCommand, "OrderType", DbType.Int32, orderType);
            db.AddInParameter(dbCommand, "StartDate", DbType.DateTime, startDate);
            db.AddInParameter(dbCommand, "EndDate", DbType.DateTime, endDate);
            db.AddInParameter(dbCommand, "Category", DbType.Int32, category);
            db.AddInParameter(dbCommand, "StartIndex", DbType.Int32, startIndex);
            db.AddInParameter(dbCommand, "EndIndex", DbType.Int32, endIndex);
            // doCount is a short widened to Int32 here, whereas the order-time overload sends it
            // as Int16.
            db.AddInParameter(dbCommand, "DoCount", DbType.Int32, doCount);
            db.AddInParameter(dbCommand, "HandlerUserAccount", DbType.String, handlerUserAccount);
            db.AddInParameter(dbCommand, "orderByStr", DbType.String, orderByStr);
            // Every result set the procedure produces becomes a table in the returned DataSet.
            return db.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// Takes the filter parameters of the first GetUserPayOrders minus StartIndex, EndIndex,
        /// DoCount and orderByStr, so callers pairing a page with its statistics should pass
        /// identical filter values to both.
        /// </summary>
        public DataSet StatisticUserPayOrders(int userid, int orderStatus, string handlerUserAccount, DateTime? startDate = null, DateTime? endDate = null, int orderType = 200/*默认200，查询所有类型*/, int proxyId = 0/*默认0，查询所有代理商*/, int category = 0)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetStoredProcCommand("SP_StatisticUserPayOrders");
            db.AddInParameter(dbCommand, "ProxyId", DbType.Int32, proxyId);
            db.AddInParameter(dbCommand, "UserId", DbType.Int32, userid);
            db.AddInParameter(dbCommand, "OrderStatus", DbType.Int32, orderStatus);
            db.AddInParameter(dbCommand, "OrderType", DbType.Int32, orderType);
            db.AddInParameter(dbCommand, "StartDate", DbType.DateTime, startDate);
            db.AddInParameter(dbCommand, "EndDate", DbType.DateTime, endDate);
            db.AddInParameter(dbCommand, "Category", DbType.Int32, category);
            db.AddInParameter(dbCommand, "HandlerUserAccount", DbType.String, handlerUserAccount);
            return db.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// This overload differs from the first by the type of its second argument. For example,
        /// GetUserPayOrders(5, null, 0, 20) binds here, because null cannot convert to the other
        /// overload's int orderStatus, while GetUserPayOrders(5, 1, 0, 20, "acct") binds to the
        /// first.
        /// </summary>
        public DataSet GetUserPayOrders(int userid, DateTime? orderTime, int startIndex, int endIndex, short doCount = 0, int orderType = 200/*默认200，查询所有类型*/, int orderStatus = 99/*默认99，获取所有状态订单*/, int proxyId = 0/*默认0，获取所有代理商订单*/, int category = 0, string orderByStr = null/*排序*/)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetStoredProcCommand("SP_GetUserPayOrdersByOrderTime");
            db.AddInParameter(dbCommand, "ProxyId", DbType.Int32, proxyId);
            db.AddInParameter(dbCommand, "UserId", DbType.Int32, userid);
            // Defaults to 99, which the inline comment describes as all statuses.
            db.AddInParameter(dbCommand, "OrderStatus", DbType.Int32, orderStatus);
            db.AddInParameter(dbCommand, "OrderType", DbType.Int32, orderType);
            db.AddInParameter(dbCommand, "OrderTime", DbType.DateTime, orderTime);
            db.AddInParameter(dbCommand, "Category", DbType.Int32, category);
            db.AddInParameter(dbCommand, "StartIndex", DbType.Int32, startIndex);
            db.AddInParameter(dbCommand, "EndIndex", DbType.Int32, endIndex);
            // Sent as Int16, matching the short parameter.
            db.AddInParameter(dbCommand, "DoCount", DbType.Int16, doCount);
            db.AddInParameter(dbCommand, "orderByStr", DbType.String, orderByStr);
            return db.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        ///  充值订单
        /// </summary>
        /// <param name="userid">申请订单用户</param>
        /// <param name="orderNo">订单号</param>
        /// <param name="orderStatus">订单状态</param>
        /// <param name="payAmount">申请金额 分</param>
        /// <param name="gameAmount">到账金币数量</param>
        /// <param name="orderType">订单类型</param>
        /// <param name="submitRemark">提交备注</param>
        public int AddPayOrder(int userid, string orderNo, int orderStatus, int payAmount, long gameAmount,
            int orderType, string submitRemark, string threeOrderNo = null)
        {
            // The int result is the procedure's RETURN value read from the ReturnValue parameter,
            // not a count of affected rows. threeOrderNo is optional and goes to the procedure as
            // null when omitted.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetStoredProcCommand("SP_AddPayOrder");
            db.AddInParameter(dbCommand, "UserId", DbType.Int32, userid); /*申请充值的用户*/
            db.AddInParameter(dbCommand, "OrderNo", DbType.String, orderNo);
            db.AddInParameter(dbCommand, "ThreeOrderNo", DbType.String, threeOrderNo);
            // OrderType and OrderStatus are declared Int16 although the method takes ints, so
            // callers' values need to fit in a short.
            db.AddInParameter(dbCommand, "OrderType", DbType.Int16, orderType); /*订单类型*/
            db.AddInParameter(dbCommand, "SubmitRemark", DbType.String, submitRemark); /*提交备注*/
            db.AddInParameter(dbCommand, "OrderStatus", DbType.Int16, orderStatus); /*订单状态*/
            db.AddInParameter(dbCommand, "PayAmount", DbType.Int32, payAmount); /*稳币数值*/
            db.AddInParameter(dbCommand, "GameAmount", DbType.Int64, gameAmount); /*派送金币数值*/
            // The ReturnValue parameter must be added before execution for the procedure's RETURN
            // code to be captured; its value is only available after ExecuteNonQuery.
            db.AddParameter(dbCommand, "ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, true, 0, 0,
                string.Empty,
                DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbCommand);
            // Goes through ToString and Convert.ToInt32 to turn whatever boxed type the provider
            // returns into an int.
            return Convert.ToInt32(db.GetParameterValue(dbCommand, "ReturnValue").ToString());
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        /// <param name="OrderId">订单ID</param>
        public SolroMex.Model.PayOrder GetModel(long OrderId)
        {
            // Selects exactly the columns ReaderBind reads by name, so a column added to the model
            // must be added both here and there or the binding will fail.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select OrderId,OrderNo,UserId,OrderStatus,PayAmount,OrderTime,SubmitRemark,CancelRemark,ThreeOrderNo,OrderType,GameAmount,OrderCategory,ProxyId from PayOrder ");
            strSql.Append(" where OrderId=@OrderId");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "OrderId", DbType.Int64, OrderId);
            // Stays null when no row matches the id, so callers must check for null.
            SolroMex.Model.PayOrder model = null;
            using (IDataReader dataReader = db.ExecuteReader(dbCommand))
            {
                // Only the first returned row is bound.
                if (dataReader.Read())
                {
                    model = ReaderBind(dataReader);
                }
            }
            return model;
        }

        /// <summary>
        /// 对象实体绑定数据
        /// </summary>
        public SolroMex.Model.PayOrder ReaderBind(IDataReader dataReader)
        {
            // Unboxes with direct casts, so each column must come back as exactly the CLR type
            // cast to: bigint for OrderId, PayAmount and GameAmount, int for the others. A DBNull
            // column is skipped and leaves the model's default value.
            SolroMex.Model.PayOrder model = new SolroMex.Model.PayOrder();
            object obj;
            obj = dataReader["OrderId"];
            if (obj != null && obj != DBNull.Value)
            {
                model.OrderId = (long)obj;
            }
            // DBNull.ToString returns an empty string, so null text columns become "" rather than
            // null.
            model.OrderNo = dataReader["OrderNo"].ToString();
            obj = dataReader["UserId"];
            if (obj != null && obj != DBNull.Value)
            {
                model.UserId = (int)obj;
            }
            obj = dataReader["OrderStatus"];
            if (obj != null && obj != DBNull.Value)
            {
                model.OrderStatus = (int)obj;
            }
            obj = dataReader["PayAmount"];
            if (obj != null && obj != DBNull.Value)
            {
                // AddPayOrder sends PayAmount as Int32, but this unbox to long only works if the
                // column itself is returned as bigint.
                model.PayAmount = (long)obj;
            }
            obj = dataReader["OrderTime"];
            if (obj != null && obj != DBNull.Value)
            {
                model.OrderTime = (DateTime)obj;
            }
            model.SubmitRemark = dataReader["SubmitRemark"].ToString();
            model.CancelRemark = dataReader["CancelRemark"].ToString();
            model.ThreeOrderNo = dataReader["ThreeOrderNo"].ToString();
            obj = dataReader["OrderType"];
            if (obj != null && obj != DBNull.Value)
            {
                model.OrderType = (int)obj;
            }
            obj = dataReader["GameAmount"];
            if (obj != null && obj != DBNull.Value)
            {
                model.GameAmount = (long)obj;
            }
            obj = dataReader["OrderCategory"];
            if (obj != null && obj != DBNull.Value)
            {
                model.OrderCategory = (int)obj;
            }
            obj = dataReader["ProxyId"];
            if (obj != null && obj != DBNull.Value)
            {
                model.ProxyId = (int)obj;
            }

            return model;
        }

        /// <summary>
        /// 对象实体绑定数据
        /// </summary>
        public SolroMex.Model.PayOrder DataRowToModel(DataRow row)
        {
            // Parses every value from its string form, so unlike ReaderBind it accepts any numeric
            // column type that prints as a valid number. A null row yields an empty model, not
            // null.
            SolroMex.Model.PayOrder model = new SolroMex.Model.PayOrder();
            if (row != null)
            {
                // DBNull prints as "", so this test skips null cells and leaves the model default;
                // for example, a null OrderId leaves OrderId at 0.
                if (row["OrderId"] != null && row["OrderId"].ToString() != "")
                {
                    model.OrderId = long.Parse(row["OrderId"].ToString());
                }
                // Text columns are copied even when null, and DBNull becomes an empty string.
                if (row["OrderNo"] != null)
                {
                    model.OrderNo = row["OrderNo"].ToString();
                }
                if (row["UserId"] != null && row["UserId"].ToString() != "")
                {
                    model.UserId = int.Parse(row["UserId"].ToString());
                }
                if (row["OrderStatus"] != null && row["OrderStatus"].ToString() != "")
                {
                    model.OrderStatus = int.Parse(row["OrderStatus"].ToString());
                }
                // long.Parse will throw if the cell holds a decimal value, since its string form
                // contains a decimal point.
                if (row["PayAmount"] != null && row["PayAmount"].ToString() != "")
                {
                    model.PayAmount = long.Parse(row["PayAmount"].ToString());
                }
                if (row["OrderTime"] != null && row["OrderTime"].ToString() != "")
                {
                    // Relies on DateTime.ToString and DateTime.Parse both using the current
                    // culture so the value round-trips, although fractional seconds are lost
                    // because the default format omits them.
                    model.OrderTime = DateTime.Parse(row["OrderTime"].ToString());
                }
                if (row["SubmitRemark"] != null)
                {
                    model.SubmitRemark = row["SubmitRemark"].ToString();
                }
                if (row["CancelRemark"] != null)
                {
                    model.CancelRemark = row["CancelRemark"].ToString();
                }
                if (row["ThreeOrderNo"] != null)
                {
                    model.ThreeOrderNo = row["ThreeOrderNo"].ToString();
                }
                if (row["OrderType"] != null && row["OrderType"].ToString() != "")
                {
                    model.OrderType = int.Parse(row["OrderType"].ToString());
                }
                if (row["GameAmount"] != null && row["GameAmount"].ToString() != "")
                {
                    model.GameAmount = long.Parse(row["GameAmount"].ToString());
                }
                if (row["OrderCategory"] != null && row["OrderCategory"].ToString() != "")
                {
                    model.OrderCategory = int.Parse(row["OrderCategory"].ToString());
                }
                // ProxyId stays 0 when null, which the query methods' defaults treat as all
                // proxies.
                if (row["ProxyId"] != null && row["ProxyId"].ToString() != "")
                {
                    model.ProxyId = int.Parse(row["ProxyId"].ToString());
                }
            }
            return model;
        }
    }
}
