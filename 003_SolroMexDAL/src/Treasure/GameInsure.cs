/*
 * Runs deposit, withdrawal and transfer operations on a user's gold safe, redeems card codes, and
 * reads paged safe trade records, all against the database named by TreasureDB. Each method builds
 * its own Database and command from that name. Stored-procedure calls read the ErrorDescribe
 * output parameter, and most also read the procedure's return value, only after execution has
 * finished. The two record queries share ReaderBind, which turns each returned row into a
 * RecordInsure. No state is kept between calls, so the methods can be called in any order.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using SolroMex.DBUtility;
using System.Collections.Generic;
using SolroMex.Model;
using SolroMex.Model.Treasure;
namespace SolroMex.DAL.Treasure
{
    public class GameInsure
    {
        /// <summary>
        /// Configuration name handed to DatabaseFactory.CreateDatabase by every method; changing
        /// this string moves all of them to another configured connection at once.
        /// </summary>
        private string TreasureDB
        {
            get { return "TreasureDB"; }
        }
        /// <summary>
        /// 充值 取回添加金币卡验证充卡密
        /// </summary>
        /// <param name="operUserID">操作用户ID</param>
        /// <param name="serialId">卡密</param>
        /// <param name="password">密码</param>
        /// <param name="accounts">用户账号</param>
        /// <param name="ip">操作IP</param>
        /// <returns></returns>
        public DataSet FilledLivcard(int operUserID, string serialId, string password, string accounts, string ip)
        {
          // Redeems a card by serial and password for the given account; a non-blank ErrorDescribe
          // becomes an exception, otherwise the procedure's result sets come back as one DataSet.
          string connectionString = TreasureDB;
            Database database = DatabaseFactory.CreateDatabase(connectionString);
            System.Data.Common.DbCommand dbCommand = database.GetStoredProcCommand("IOS_GIFT_LIVCARD_FILLED_V246");
            database.AddInParameter(dbCommand, "OperUserID", System.Data.DbType.Int32, operUserID);
            database.AddInParameter(dbCommand, "SerialID", System.Data.DbType.String, serialId);
            database.AddInParameter(dbCommand, "Password", System.Data.DbType.String, password);
            database.AddInParameter(dbCommand, "UserAccounts", System.Data.DbType.String, accounts);
            database.AddInParameter(dbCommand, "ClientIP", System.Data.DbType.String, ip);
            database.AddOutParameter(dbCommand, "ErrorDescribe", System.Data.DbType.String, 100);
            var result = database.ExecuteDataSet(dbCommand);
            // Read after ExecuteDataSet because output parameter values are only filled in once
            // the command has run.
            object errMsg = database.GetParameterValue(dbCommand, "ErrorDescribe");
            if (errMsg != null)
            {
                if (!string.IsNullOrWhiteSpace(errMsg.ToString()))
                    throw new Exception(errMsg.ToString());
            }
            // A run that returns no result set at all is treated as a failure even when
            // ErrorDescribe is blank.
            if (result.Tables.Count > 0) return result;
            else throw new Exception("没有获取到数据?");
        }
        /// <summary>
        /// 金币转入保险箱
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <param name="TradeScore">转账金额</param>
        /// <param name="minTradeScore">最小转账金额</param>
        /// <param name="clientIP">IP</param>
        /// <returns></returns>
        public Message<SolroMex.Model.Treasure.GameScoreInfo> InsureIn(int userID, int TradeScore, int minTradeScore,  string clientIP, string note)
        {
            // Moves TradeScore from the user's gold into the safe, subject to MinTradeScore, and
            // returns the rows the procedure selects together with its return code.
            var dbAccount = DatabaseFactory.CreateDatabase(TreasureDB);
            var dbCommand = dbAccount.GetStoredProcCommand("GSP_GP_USER_INSURE_SAVE");
            dbAccount.AddInParameter(dbCommand, "UserID", DbType.Int32, userID);
            dbAccount.AddInParameter(dbCommand, "MinTradeScore", DbType.String, minTradeScore);
            dbAccount.AddInParameter(dbCommand, "TradeScore", DbType.String, TradeScore);
            dbAccount.AddInParameter(dbCommand, "ClientIP", DbType.String, clientIP);
            dbAccount.AddInParameter(dbCommand, "Note", DbType.String, note);
            dbAccount.AddOutParameter(dbCommand, "ErrorDescribe", DbType.String, 100);
            // A ReturnValue-direction parameter captures the procedure's RETURN status rather than
            // a selected column; the name must match what the later GetParameterValue call asks
            // for.
            dbAccount.AddParameter(dbCommand, "RETURN_VALUE", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            using (IDataReader dataReader = dbAccount.ExecuteReader(dbCommand))
            {
                // One GameScoreInfo instance serves only to call ReaderBind, which is invoked once
                // per row, so the list length equals the number of rows read.
                GameScoreInfo model = new GameScoreInfo();
                List<SolroMex.Model.Treasure.GameScoreInfo> list = new List<SolroMex.Model.Treasure.GameScoreInfo>();
                // Each row is bound; the output values are set once the reader is closed.
                while (dataReader.Read())
                    list.Add(model.ReaderBind(dataReader));
                dataReader.Close();
                object objErrMsg = dbAccount.GetParameterValue(dbCommand, "ErrorDescribe");
                // Its text is parsed as an int, so a null return value would make this throw.
                var code = int.Parse(dbAccount.GetParameterValue(dbCommand, "RETURN_VALUE").ToString());
                // Any non-blank error text aborts with an exception, so a Message is built only
                // when the procedure reported no error text.
                if (objErrMsg != null && !string.IsNullOrWhiteSpace(objErrMsg.ToString()))
                {
                    throw new Exception(objErrMsg.ToString());
                }
                // The raw integer return code is passed here, whereas InsureOut passes code == 0,
                // so the two methods hand their Message constructor different kinds of status.
                return new Message<SolroMex.Model.Treasure.GameScoreInfo>(code, objErrMsg.ToString(), list);
            }
        }
        /// <summary>
        /// 金币从保险箱取出
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <param name="TradeScore">转账金额</param>
        /// <param name="minTradeScore">最小转账金额</param>
        /// <param name="clientIP">IP</param>
        /// <returns></returns>
        public Message<SolroMex.Model.Treasure.GameScoreInfo> InsureOut(int userID,string insurePass, int TradeScore, int minTradeScore, string clientIP, string note)
        {
            // Takes TradeScore out of the safe after the procedure checks the supplied password
            // hash, using the same read, close, then output-parameter sequence as InsureIn.
            var dbAccount = DatabaseFactory.CreateDatabase(TreasureDB);
            var dbCommand = dbAccount.GetStoredProcCommand("GSP_GP_USER_INSURE_TAKE_V2");
            dbAccount.AddInParameter(dbCommand, "UserID", DbType.Int32, userID);
            dbAccount.AddInParameter(dbCommand, "PasswdHash", DbType.String, insurePass);
            dbAccount.AddInParameter(dbCommand, "MinTradeScore", DbType.Int32, minTradeScore);
            dbAccount.AddInParameter(dbCommand, "TradeScore", DbType.Int32, TradeScore);
            dbAccount.AddInParameter(dbCommand, "ClientIP", DbType.String, clientIP);
            dbAccount.AddInParameter(dbCommand, "Note", DbType.String, note);
            dbAccount.AddOutParameter(dbCommand, "ErrorDescribe", DbType.String, 100);
            dbAccount.AddParameter(dbCommand, "RETURN_VALUE", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            using (IDataReader dataReader = dbAccount.ExecuteReader(dbCommand))
            {
                GameScoreInfo model = new GameScoreInfo();
                List<SolroMex.Model.Treasure.GameScoreInfo> list = new List<SolroMex.Model.Treasure.GameScoreInfo>();
                while (dataReader.Read())
                    list.Add(model.ReaderBind(dataReader));
                dataReader.Close();
                object objErrMsg = dbAccount.GetParameterValue(dbCommand, "ErrorDescribe");
                var code = int.Parse(dbAccount.GetParameterValue(dbCommand, "RETURN_VALUE").ToString());
                if (objErrMsg != null && !string.IsNullOrWhiteSpace(objErrMsg.ToString()))
                {
                    throw new Exception(objErrMsg.ToString());
                }
                // The success flag is true only for return code 0; for example, a return of 1 with
                // blank ErrorDescribe yields a false result whose message is empty text.
                return new Message<SolroMex.Model.Treasure.GameScoreInfo>(code==0, objErrMsg.ToString(), list);
            }
        }
        /// <summary>
        /// 金币转赠
        /// </summary>
        /// <param name="srcUserID">源账户ID</param>
        /// <param name="insurePass">密码</param>
        /// <param name="dstUserId">目标账户ID</param>
        /// <param name="tradeScore">转账金额</param>
        /// <param name="minTradeScore">最小转账金额</param>
        /// <param name="clientIP">客户端IP</param>
        /// <param name="note">备注</param>
        /// <param name="tradeType">金粒类别</param>
        /// <returns></returns>
        public Message<Boolean> InsureTransfer(int srcUserID, string insurePass, int dstUserId, int tradeScore, int minTradeScore, string clientIP, string note, int tradeType)
        {
            // Transfers gold from one user's safe to another's; unlike deposit and withdrawal,
            // error text never throws here and is passed back inside the Message instead.
            var dbHandle = DatabaseFactory.CreateDatabase(TreasureDB);
            var cmd = dbHandle.GetStoredProcCommand("GSP_USER_INSURE_TRANSFER");
            dbHandle.AddInParameter(cmd, "SrcUserID", DbType.Int32, srcUserID);
            dbHandle.AddInParameter(cmd, "PasswdHash", DbType.String, insurePass);
            dbHandle.AddInParameter(cmd, "DstUserID", DbType.Int32, dstUserId);
            dbHandle.AddInParameter(cmd, "MinTradeScore", DbType.String, minTradeScore);
            dbHandle.AddInParameter(cmd, "TradeScore", DbType.String,tradeScore );
            dbHandle.AddInParameter(cmd, "ClientIP", DbType.String, clientIP);
            dbHandle.AddInParameter(cmd, "Note", DbType.String, note);
            dbHandle.AddInParameter(cmd, "TradeType", DbType.Int32, tradeType);
            // Error text from this procedure is allowed 127 characters, against 100 in the other
            // procedure calls.
            dbHandle.AddOutParameter(cmd, "ErrorDescribe", DbType.String, 127);
            dbHandle.AddParameter(cmd, "RETURN_VALUE", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty,DataRowVersion.Default, 0);
            // The scalar result is discarded; the call runs only for the procedure's effects and
            // to fill the output and return-value parameters.
            dbHandle.ExecuteScalar(cmd);
            object val = dbHandle.GetParameterValue(cmd, "ErrorDescribe");
            var code = int.Parse(dbHandle.GetParameterValue(cmd, "RETURN_VALUE").ToString());
            // Return code 0 gives true; any other code gives false with ErrorDescribe as the
            // explanation.
            return new Message<bool>(code == 0, val.ToString());
        }
        /// <summary>
        /// 获取取款/存款记录
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public List<RecordInsure> GetInsureTradeRecord(int userId,int tradeType, int pageIndex, int pageSize)
        {
            // Returns one page of RecordInsure rows where the user is either sender or receiver,
            // numbered newest first by CollectDate.
            var strSql = new StringBuilder();
            strSql.Append("select * from (");
            // Rows with TradeType 2 are always included whatever tradeType is passed, alongside
            // rows matching the requested type.
            strSql.Append(" select *,Row_Number() over(order by CollectDate desc) as RowNumber from RecordInsure where (SourceUserID=@UserID or TargetUserID=@UserID) and (TradeType= @TradeType or TradeType=2)");
            strSql.Append(" ) as T where RowNumber between @StartIndex and @EndIndex");
            // One-based page bounds: pageIndex 3 with pageSize 10 gives rows 21 to 30; pageIndex 0
            // gives -9 to 0, which matches nothing because ROW_NUMBER starts at 1.
            var startIndex = (pageIndex - 1) * pageSize + 1;
            var endIndex = pageIndex * pageSize;
            var db = DatabaseFactory.CreateDatabase(TreasureDB);
            var dCmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dCmd, "UserID", DbType.Int32, userId);
            db.AddInParameter(dCmd, "TradeType", DbType.Int32, tradeType);
            db.AddInParameter(dCmd, "StartIndex", DbType.Int32, startIndex);
            db.AddInParameter(dCmd, "EndIndex", DbType.Int32, endIndex);
            List<RecordInsure> list = new List<RecordInsure>();
            // The using block disposes the reader even when binding a row throws partway through
            // the page.
            using (IDataReader dataReader = db.ExecuteReader(dCmd))
            {
                while (dataReader.Read())
                {
                    list.Add(ReaderBind(dataReader)); 
                }
            }
            return list;
        }
        /// <summary>
        /// 获取取款/存款记录
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public List<RecordInsure> GetInsureTradeRecordByRecive(int userId, int tradeType, int pageIndex, int pageSize)
        {
            // Same paging and filters as GetInsureTradeRecord but over RecordDrawinfo; because
            // rows go through the same ReaderBind, that table must expose every column ReaderBind
            // reads.
            var strSql = new StringBuilder();
            strSql.Append("select * from (");
            strSql.Append(" select *,Row_Number() over(order by CollectDate desc) as RowNumber from RecordDrawinfo where (SourceUserID=@UserID or TargetUserID=@UserID) and (TradeType= @TradeType or TradeType=2)");
            strSql.Append(" ) as T where RowNumber between @StartIndex and @EndIndex");
            var startIndex = (pageIndex - 1) * pageSize + 1;
            var endIndex = pageIndex * pageSize;
            var db = DatabaseFactory.CreateDatabase(TreasureDB);
            var dCmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dCmd, "UserID", DbType.Int32, userId);
            db.AddInParameter(dCmd, "TradeType", DbType.Int32, tradeType);
            db.AddInParameter(dCmd, "StartIndex", DbType.Int32, startIndex);
            db.AddInParameter(dCmd, "EndIndex", DbType.Int32, endIndex);
            List<RecordInsure> list = new List<RecordInsure>();
            using (IDataReader dataReader = db.ExecuteReader(dCmd))
            {
                while (dataReader.Read())
                {
                    list.Add(ReaderBind(dataReader));
                }
            }
            return list;
        }
        /// <summary>
        /// 绑定数据
        /// </summary>
        /// <param name="dataReader"></param>
        /// <returns></returns>
        public RecordInsure ReaderBind(IDataReader dataReader)
        {
            // Copies the current row into a new RecordInsure; for the checked columns, a DBNull
            // leaves the property at its default instead of throwing.
            RecordInsure model = new RecordInsure();
            object obj = null;
            obj = dataReader["RecordID"];
            if ((obj != null) && (obj != DBNull.Value))
            {
                // Values go through ToString and Parse, so a number beyond the int range raises
                // OverflowException rather than being truncated.
                model.RecordID = int.Parse(obj.ToString());
            }
            obj = dataReader["SwapScore"];
            if ((obj != null) && (obj != DBNull.Value)) { model.SwapScore = long.Parse(obj.ToString()); }
            obj = dataReader["Revenue"];
            if ((obj != null) && (obj != DBNull.Value))
            {
                model.Revenue = long.Parse(obj.ToString());
            }
            obj = dataReader["KindID"];
            if ((obj != null) && (obj != DBNull.Value))
            {
                model.KindID = int.Parse(obj.ToString());
            }
            obj = dataReader["TargetGold"];
            if ((obj != null) && (obj != DBNull.Value))
            {
                model.TargetGold = long.Parse(obj.ToString());
            }
            obj = dataReader["TargetBank"];
            if ((obj != null) && (obj != DBNull.Value))
            {
                model.TargetBank = long.Parse(obj.ToString());
            }
            obj = dataReader["ServerID"];
            if ((obj != null) && (obj != DBNull.Value)) { model.ServerID = int.Parse(obj.ToString()); }
            obj = dataReader["CollectDate"];
            if ((obj != null) && (obj != DBNull.Value))
            {
                // A direct cast, so the column must hold an actual DateTime value; any other
                // non-null type throws InvalidCastException.
                model.CollectDate = (DateTime)obj;
            }
            // These text columns are not null-checked; DBNull.ToString gives an empty string, so a
            // null column ends up as empty text rather than null.
            model.CollectNote = dataReader["CollectNote"].ToString();
            model.DestAccount = dataReader["DestAccount"].ToString();
            model.ClientIP = dataReader["ClientIP"].ToString();
            obj = dataReader["SourceUserID"];
            if ((obj != null) && (obj != DBNull.Value))
            {
                model.SourceUserID = int.Parse(obj.ToString());
            }
            obj = dataReader["SourceGold"];
            if ((obj != null) && (obj != DBNull.Value))
            {
                model.SourceGold = long.Parse(obj.ToString());
            }
            obj = dataReader["SourceBank"];
            if ((obj != null) && (obj != DBNull.Value))
            {
                model.SourceBank = long.Parse(obj.ToString());
            }
            obj = dataReader["TargetUserID"];
            if ((obj != null) && (obj != DBNull.Value))
            {
                model.TargetUserID = int.Parse(obj.ToString());
            }
            obj = dataReader["IsGamePlaza"];
            if ((obj != null) && (obj != DBNull.Value))
            {
                model.IsGamePlaza = int.Parse(obj.ToString());
            }
            obj = dataReader["TradeType"];
            if ((obj != null) && (obj != DBNull.Value))
            {
                // The stored TradeType is what the record queries filter on, with 2 being the
                // value they always include.
                model.TradeType = int.Parse(obj.ToString());
            }
            return model;
        }
    }
}
