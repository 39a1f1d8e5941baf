/*
 * Data-access methods for online payment orders, card top-ups and game-user lookups. Each method
 * opens its own Database from the factory's default configuration and runs either a stored
 * procedure or a SQL text command. No state is shared between calls, so every method builds,
 * executes and reads one command on its own. Order creation and finance completion return the text
 * of the @strErrorDescribe output parameter, while the card top-up throws when that text is
 * non-blank. The query methods return a DataSet, a single integer or a TUsers entity filled from a
 * reader, and optional filters are added to the SQL and bound only when a value is supplied.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data; // Reference common library
using SolroMex.Model;


namespace SolroMex.DAL
{

    /// <summary>
    /// 提供在线支付相关操作的数据层类。
    /// </summary>
    public class OnLinePayOrder
    {
        /// <summary>
        /// Holds no fields, so instances are interchangeable and each call stands alone.
        /// </summary>
        public OnLinePayOrder() { }

        /// <summary>
        /// 为创建订单指定的参数。
        /// </summary>
        /// <param name="operUserID">计费人的ID地址。</param>
        /// <param name="shareId">计费人的标识。</param>
        /// <param name="accounts">玩家帐号。</param>
        /// <param name="orderId">订单编号。</param>
        /// <param name="cardTypeId">充值卡类型的ID地址。</param>
        /// <param name="cardTotal">充值卡数量。</param>
        /// <param name="orderAmount">总计费用。</param>
        /// <param name="ip">客户端的IP地址。</param>
        /// <returns>创建的订单编号。</returns>
        public string RequestOrder(int operUserID, int shareId, string accounts, string orderId, int cardTypeId, int cardTotal, int orderAmount, string ip)
        {
            // The value returned is whatever the procedure writes into @strErrorDescribe, not the
            // orderId passed in.
            string orderIdValue;
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = database.GetStoredProcCommand("WSP_PM_OnLineOrderInsert");

            database.AddInParameter(dbCommand, "OperUserID", DbType.Int32, operUserID);
            database.AddInParameter(dbCommand, "ShareID", DbType.Int32, shareId);

            database.AddInParameter(dbCommand, "Accounts", DbType.String, accounts);
            database.AddInParameter(dbCommand, "OrderID", DbType.String, orderId);
            database.AddInParameter(dbCommand, "CardTypeID", DbType.Int32, cardTypeId);

            database.AddInParameter(dbCommand, "CardTotal", DbType.Int32, cardTotal);
            database.AddInParameter(dbCommand, "OrderAmount", DbType.Int32, orderAmount);
            database.AddInParameter(dbCommand, "IPAddress", DbType.String, ip);
            // Sized at 100 characters. The value is read back by this same name after execution.
            database.AddOutParameter(dbCommand, "@strErrorDescribe", DbType.String, 100);
            database.ExecuteNonQuery(dbCommand);
            object objResult = database.GetParameterValue(dbCommand, "@strErrorDescribe");
            // A DBNull output is not null here, so it takes the else branch, where DBNull.ToString
            // gives an empty string. The null check only covers an absent value.
            if (objResult == null)
            {
                orderIdValue = string.Empty;
            }
            else
            {
                orderIdValue = objResult.ToString();
            }
            return orderIdValue;
        }
        /// <summary>
        /// 为创建订单指定的参数。
        /// </summary>
        /// <param name="onlineOrder">OnlineOrder实体类。</param>
        /// <returns>创建的订单编号。</returns>
        public string RequestOrder(Model.Treasure.OnlineOrder onlineOrder)
        {
            // Same procedure and parameters as the overload above, with every value read from the
            // entity. A null onlineOrder throws NullReferenceException on the first property
            // access, before any database call runs.
            string orderIdValue;
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = database.GetStoredProcCommand("WSP_PM_OnLineOrderInsert");

            database.AddInParameter(dbCommand, "OperUserID", DbType.Int32, onlineOrder.OperUserID);
            database.AddInParameter(dbCommand, "ShareID", DbType.Int32, onlineOrder.ShareID);

            database.AddInParameter(dbCommand, "Accounts", DbType.String, onlineOrder.Accounts);
            database.AddInParameter(dbCommand, "OrderID", DbType.String, onlineOrder.OrderID);
            database.AddInParameter(dbCommand, "CardTypeID", DbType.Int32, onlineOrder.CardTypeID);

            database.AddInParameter(dbCommand, "CardTotal", DbType.Int32, onlineOrder.CardTotal);
            database.AddInParameter(dbCommand, "OrderAmount", DbType.Int32, onlineOrder.OrderAmount);
            database.AddInParameter(dbCommand, "IPAddress", DbType.String, onlineOrder.IPAddress);
            database.AddOutParameter(dbCommand, "@strErrorDescribe", DbType.String, 100);

            database.ExecuteNonQuery(dbCommand);
            object objResult = database.GetParameterValue(dbCommand, "@strErrorDescribe");
            if (objResult == null)
            {
                orderIdValue = string.Empty;
            }
            else
            {
                orderIdValue = objResult.ToString();
            }
            return orderIdValue;
        }
        /// <summary>
        /// 改变订单状态为支付已成功。
        /// </summary>
        /// <param name="orderId">订单编号。</param>
        /// <returns>如果操作成功为真，否则为假。</returns>
        public bool HandleRechargeSuccess(string orderId)
        {
            // Any exception is swallowed and reported as false, including a failure to create the
            // database or to run the update.
            try
            {
                Database database = DatabaseFactory.CreateDatabase();
                // Sets CancelOrder to 1 on matching rows. Zero matching rows still returns true,
                // because the affected-row count is ignored.
                DbCommand dbCommand = database.GetSqlStringCommand("UPDATE dbo.OnLineOrder SET CancelOrder=1 WHERE OrderID=@OrderID");
                database.AddInParameter(dbCommand, "OrderID", DbType.String, orderId);
                database.ExecuteNonQuery(dbCommand);
                return true;
            }
            catch (Exception) { return false; }
        }
        /// <summary>
        /// 获取订单信息。
        /// </summary>
        /// <param name="orderId">订单号</param>
        public DataSet GetOnLinePayOrder(string orderId = null)
        {
            // With a null, empty or whitespace orderId no WHERE clause is added, so every order
            // row is returned. Each row is joined to the AccountsInfo row whose UserID equals
            // OperUserID, or to nulls when none matches.
            Database database = DatabaseFactory.CreateDatabase();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT * ");
            strSql.Append(" FROM dbo.OnLineOrder AS OL ");
            strSql.Append(" LEFT JOIN dbo.AccountsInfo AS ai ON ai.UserID=OL.OperUserID ");
            if (!string.IsNullOrWhiteSpace(orderId))
            {
                strSql.Append(" WHERE OL.OrderID=@OrderID");
            }
            DataSet ds;
            var cmd = database.GetSqlStringCommand(strSql.ToString());
            // This test must match the one above, so that the @OrderID placeholder and its bound
            // parameter always appear together.
            if (!string.IsNullOrWhiteSpace(orderId))
            {
                database.AddInParameter(cmd, "OrderID", DbType.String, orderId);
            }
            ds = database.ExecuteDataSet(cmd);

            return ds;
        }
        /// <summary>
        /// 完成费用录入。
        /// </summary>
        /// <param name="strOrdersID">订单编号。</param>
        /// <param name="strIPAddress">客户端的IP地址。</param>
        /// <returns>返回错误描述。</returns>
        public string FilliedOnline(string strOrdersID, string strIPAddress)
        {
            // Returns the procedure's @strErrorDescribe text without raising an exception for a
            // reported error, so the caller judges success from that string.
            string strErrorDescribe;
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = database.GetStoredProcCommand("WSP_Finance_FilliedOnline");
            database.AddInParameter(dbCommand, "OrdersID", DbType.String, strOrdersID);
            // ReturnValue is sent as an input fixed at 0 and is not read back.
            database.AddInParameter(dbCommand, "ReturnValue", DbType.Int32, 0);
            database.AddInParameter(dbCommand, "IPAddress", DbType.String, strIPAddress);
            database.AddOutParameter(dbCommand, "@strErrorDescribe", DbType.String, 100);
            database.ExecuteNonQuery(dbCommand);
            object objResult = database.GetParameterValue(dbCommand, "@strErrorDescribe");
            if (objResult == null)
            {
                strErrorDescribe = string.Empty;
            }
            else
            {
                strErrorDescribe = objResult.ToString();
            }
            return strErrorDescribe;
        }

        /// <summary>
        /// 填写礼品卡。
        /// </summary>
        /// <param name="operUserID">操作员的ID地址。</param>
        /// <param name="serialId">卡序列号。</param>
        /// <param name="password">卡密码。</param>
        /// <param name="accounts">玩家帐户。</param>
        /// <param name="ip">IP地址。</param>
        public DataSet FilledLivcard(int operUserID, string serialId, string password, string accounts, string ip)
        {
            // Unlike the other procedure calls, this one turns a non-blank @strErrorDescribe into
            // an exception and otherwise returns the procedure's result sets.
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = database.GetStoredProcCommand("WSP_WEB_LIVOrderInput");

            database.AddInParameter(dbCommand, "OperUserID", DbType.Int32, operUserID);
            database.AddInParameter(dbCommand, "SerialID", DbType.String, serialId);
            database.AddInParameter(dbCommand, "Password", DbType.String, password);
            database.AddInParameter(dbCommand, "Accounts", DbType.String, accounts);
            database.AddInParameter(dbCommand, "IPAddress", DbType.String, ip);

            database.AddOutParameter(dbCommand, "@strErrorDescribe", DbType.String, 100);

            // Adds a parameter with ParameterDirection.ReturnValue to receive the procedure's
            // return code.
            database.AddParameter(dbCommand, "ReturnValue", DbType.Int16, 8,
                ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            // ExecuteDataSet is used so that rows the procedure selects come back. Output values
            // are read only after it finishes.
            DataSet ds = database.ExecuteDataSet(dbCommand);
            object errorDescribe = database.GetParameterValue(dbCommand, "@strErrorDescribe");

            // Example: an output of three spaces counts as blank and does not throw, while any
            // visible text becomes the exception message.
            if (errorDescribe != null && !string.IsNullOrWhiteSpace(errorDescribe.ToString()))
            {
                throw new Exception(errorDescribe.ToString());
            }

            // Missing error text but no result table still ends in an exception, so a normal
            // return always carries at least one table.
            if (ds.Tables.Count > 0)
            {
                return ds;
            }
            else
            {
                throw new Exception("操作成功,但数据返回出错");
            }
        }
        /// <summary>
        /// 获得单用户银行最低充值额限制的游戏币。
        /// </summary>
        /// <returns>最低充值额。</returns>
        public int GetMinPayAmount()
        {
            // Reads UserMinPayment from the first row the query returns. With no row, Rows[0]
            // throws, and a DBNull value makes Convert.ToInt32 throw.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select UserMinPayment from dbo.GlobalShareConfig");
            Database database = DatabaseFactory.CreateDatabase();
            var cmd = database.GetSqlStringCommand(strSql.ToString());
            DataSet ds = database.ExecuteDataSet(cmd);
            return Convert.ToInt32(ds.Tables[0].Rows[0]["UserMinPayment"]);
        }

        /// <summary>
        /// 获取游戏账号信息。
        /// </summary>
        public TUsers GetGameUserInfo(int? UserId = null, string account = null)
        {
            Database database = DatabaseFactory.CreateDatabase();

            StringBuilder strSql = new StringBuilder();
            string strUserInfoSql = "SELECT * ";
            strUserInfoSql += "FROM dbo.TUsers AS Info ";
            // WHERE 1=1 lets each optional filter be appended with AND. With neither filter set,
            // the query matches every user. With both set, a row must match both the id and the
            // name.
            strUserInfoSql += "WHERE 1=1";
            strSql.Append(strUserInfoSql);
            if (UserId.HasValue)
            {
                strSql.Append(" AND Info.UserID= @UserID");
            }
            if (!string.IsNullOrWhiteSpace(account))
            {
                strSql.Append(" AND Info.UserName= @UserName");
            }

            var cmd = database.GetSqlStringCommand(strSql.ToString());
            if (UserId.HasValue)
            {
                // Bound only when the matching AND clause was appended above, keeping the SQL text
                // and its parameters in step.
                database.AddInParameter(cmd, "UserID", DbType.Int32, UserId);
            }
            if (!string.IsNullOrWhiteSpace(account))
            {
                database.AddInParameter(cmd, "UserName", DbType.String, account);
            }

            TUsers entity = null;
            // User info
            using (IDataReader uinfo = database.ExecuteReader(cmd))
            {
                // With no matching row an empty TUsers is returned rather than null. With several
                // matches, only the first row read is mapped.
                entity = new TUsers();
                if (uinfo.Read())
                {
                    entity = PopulateUserFromIDataReader(uinfo);
                }
            }

            return entity;
        }


        /// <summary>
        /// Maps the current reader row to a new TUsers. UserID is cast directly, so the column must
        /// hold an int. Disabled and IsRobot go through Convert, so other numeric types are
        /// accepted, and DBNull leaves their defaults.
        /// </summary>
        private TUsers PopulateUserFromIDataReader(IDataReader reader)
        {
            TUsers user = new TUsers();
            object val;
            val = reader["UserID"];
            if (val != null && val != DBNull.Value)
                user.UserID = (int)val;

            // String columns use ToString, which turns DBNull into an empty string instead of
            // null.
            user.UserName = reader["UserName"].ToString();
            user.Password = reader["Password"].ToString();
            user.BankPassword = reader["BankPassword"].ToString();
            val = reader["Disabled"];
            if (val != null && val != DBNull.Value)
                user.Disabled = Convert.ToInt32(val);
            val = reader["IsRobot"];
            if (val != null && val != DBNull.Value)
                user.IsRobot = Convert.ToInt32(val);
            user.AgentID = reader["AgentID"].ToString();

            return user;
        }
    }
}
