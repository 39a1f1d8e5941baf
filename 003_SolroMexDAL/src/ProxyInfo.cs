/*
 * Reads and writes proxy account rows in the ProxyInfo table, along with the lookups, reports and
 * procedures that go with them: levels, score transfers, bonuses, freezing, pay orders, marquee
 * notices and statistics. Every member except the constructor creates a Database from
 * DatabaseFactory.CreateDatabase(), builds one text or stored-procedure command, binds its
 * parameters and runs it, so calls share no state and need no order. Procedures that report an
 * outcome do it through a ReturnValue parameter, which is read only after execution. Single rows
 * become SolroMex.Model.ProxyInfo through ReaderBind, and list and report queries return raw
 * DataSets. Several methods first expand a proxy id into a list of ids through P_ProxyInfoGet.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data;
using SolroMex.Model;

namespace SolroMex.DAL
{
    /// <summary>
    /// Has no fields, so one instance can be shared or a new one made per call with the same
    /// results; the database connection comes from the default Enterprise Library configuration on
    /// every call.
    /// </summary>
    public class ProxyInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ProxyInfo() { }

        /// <summary>
        /// 获取最大Id
        /// </summary>
        public int GetMaxId()
        {
           
            // MAX over the whole table gives one row, and its value is NULL when the table is
            // empty.
            string strSql = "select max(F_ProxyId) from ProxyInfo";
            Database DB = DatabaseFactory.CreateDatabase();
            // ExecuteScalar returns the first column of the first row, which here is the single
            // MAX value.
            object obj = DB.ExecuteScalar(CommandType.Text, strSql);

            // Both null and DBNull are tested so that an empty table falls through to the default
            // below instead of reaching int.Parse.
            if (obj != null && obj != System.DBNull.Value)
            {
                // The value is parsed from its text form, so a maximum of 42 returns 42.
                return int.Parse(obj.ToString());
                
            }
            // An empty table gives 1, which is the same answer as a table whose highest id is 1,
            // so callers cannot tell these two cases apart.
            return 1;
        }

        /// <summary>
        /// 判断代理商是否己经存在
        /// </summary>
        /// <param name="ProxyID">代理ID</param>
        public bool Exists(int ProxyID)
        {
            Database DB = DatabaseFactory.CreateDatabase();
            StringBuilder strSql = new StringBuilder();
            // The lookup is by id. The scalar returned is the matching ProxyId value itself, not a
            // count.
            strSql.Append("SELECT ProxyId FROM ProxyInfo WHERE ProxyID=@ProxyID");

           
            System.Data.Common.DbCommand cmd = DB.GetSqlStringCommand(strSql.ToString());
            DB.AddInParameter(cmd, "ProxyID", DbType.Int32, ProxyID);
            object obj = DB.ExecuteScalar(cmd);
            int cmdresult;
            // ExecuteScalar yields null when no row matches and DBNull when the matched column is
            // NULL. Both cases are treated as not found.
            if ((object.Equals(obj, null)) || (object.Equals(obj, System.DBNull.Value)))
            {
                cmdresult = 0;
            }
            else
            {
                cmdresult = int.Parse(obj.ToString());
            }
            // Existence is decided by comparing the fetched id with zero, so a matching row whose
            // ProxyId is 0 also counts as missing.
            if (cmdresult == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 验证代理账户名是否已经存在
        /// </summary>
        public bool Exists(string username)
        {
            Database db = DatabaseFactory.CreateDatabase();
            StringBuilder strSql = new StringBuilder();
            // WITH(NOLOCK) reads without taking shared locks, so the check can see rows from
            // transactions that have not yet committed, and two concurrent callers can both get
            // false for the same account.
            strSql.Append("SELECT F_ProxyId FROM ProxyInfo WITH(NOLOCK) WHERE F_Account=@username");

            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            // The account name is bound as a string parameter and compared by equality. Case
            // sensitivity depends on the column collation in the database.
            db.AddInParameter(dbCommand, "username", DbType.String, username);

            object obj = db.ExecuteScalar(dbCommand);
            int result;
            // A missing account gives a null scalar, which maps to 0 and therefore to false.
            if (object.ReferenceEquals(obj, null) || object.Equals(obj, DBNull.Value))
            {
                result = 0;
            }
            else
            {
                result = int.Parse(obj.ToString());
            }
            // As in the id overload, a found row whose F_ProxyId is 0 is reported as not existing.
            if (result == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 添加代理
        /// </summary>
        /// <param name="authority"> 0不允许</param>
        public int Add(string username, string password, string realName,  string phone,string qq,
            int assignProportion, int initDeposit,int belongsAgent, string ip, int authority,   int profitProportion = 0)
        {
            // Creation goes through the P_ProxyAdd stored procedure, and its integer return status
            // is handed back unchanged. What each status means is decided inside the procedure.
            Database DB = DatabaseFactory.CreateDatabase();
            DbCommand cmd;
            cmd = DB.GetStoredProcCommand("P_ProxyAdd");
            // authority is bound as a 16-bit value even though the method takes an int.
            DB.AddInParameter(cmd, "@F_AllowCreate", DbType.Int16, authority);
            DB.AddInParameter(cmd, "@phone", DbType.String, phone);
            DB.AddInParameter(cmd, "@qq", DbType.String, qq);
            DB.AddInParameter(cmd, "@initialDeposit", DbType.Int32, initDeposit);
            DB.AddInParameter(cmd, "@assignProportion", DbType.Int32, assignProportion);
            DB.AddInParameter(cmd, "@ip", DbType.String, ip);
            // profitProportion defaults to 0 when the caller leaves it out.
            DB.AddInParameter(cmd, "@profitProportion", DbType.Int32, profitProportion);
            DB.AddInParameter(cmd, "@username", DbType.String, username);
            DB.AddInParameter(cmd, "@password", DbType.String, password);
            DB.AddInParameter(cmd, "@name", DbType.String, realName);
            DB.AddInParameter(cmd, "@belongsAgent", DbType.Int32, belongsAgent);
            // This return-value slot is filled only after the command runs, so it must be added
            // before ExecuteNonQuery and read after it.
            DB.AddParameter(cmd, "@Return_Value", DbType.Int16, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);
            DB.ExecuteNonQuery(cmd);
            // SQL Server gives a procedure that ends without an explicit RETURN the value 0, so 0
            // comes back in that case.
            return Convert.ToInt32(DB.GetParameterValue(cmd,"@Return_Value").ToString());
        }

        /// <summary>
        /// 更新一行数据
        /// </summary>
        public int Update(int ProxyId, string password, string realName, string phone, string qq, int assignProportion, string ip, int authority, string handlerUserAccount, string bankPassword = null, int profitProportion = 0)
        {
            Database db;
            DbCommand dbCmd;
            db = DatabaseFactory.CreateDatabase();
            // Updates go through P_ProxyInfoUpdate. The account of the person making the change
            // travels with the data, and the status code comes back the same way as in Add.
            dbCmd = db.GetStoredProcCommand("P_ProxyInfoUpdate");
            db.AddInParameter(dbCmd, "@F_HandlerUserAccount", DbType.String, handlerUserAccount);
            db.AddInParameter(dbCmd, "@F_ProxyId", DbType.Int32, ProxyId);
            // bankPassword defaults to null when the caller omits it. It is still bound, so the
            // procedure always receives this parameter.
            db.AddInParameter(dbCmd, "@F_BankPassword", DbType.String, bankPassword);

            db.AddInParameter(dbCmd, "@F_Password", DbType.String, password);
            db.AddInParameter(dbCmd, "@F_Name", DbType.String, realName);
            db.AddInParameter(dbCmd, "@F_Phone", DbType.String, phone);
            db.AddInParameter(dbCmd, "@F_qq", DbType.String, qq);
            db.AddInParameter(dbCmd, "@F_AssignProportion", DbType.Int32, assignProportion);
            db.AddInParameter(dbCmd, "@F_LoginIP", DbType.String, ip);
            db.AddInParameter(dbCmd, "@F_AllowCreate", DbType.Int16, authority);
            db.AddInParameter(dbCmd, "@F_ProfitProportion", DbType.Int32, profitProportion);
            // The return value is registered before execution and read afterwards, as in Add.
            db.AddParameter(dbCmd, "@Return_Value", DbType.Int16, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbCmd);
            return Convert.ToInt32(db.GetParameterValue(dbCmd, "@Return_Value")
                .ToString());
        }


        /// <summary>
        /// 删除一行数据
        /// </summary>
        public bool Delete(int ProxyID)
        {
            StringBuilder strSql = new StringBuilder();
            // Deletes the row directly by F_ProxyId with plain SQL. No stored procedure is
            // involved, and no related rows are touched here.
            strSql.Append("delete from ProxyInfo ");
            strSql.Append(" where F_ProxyId=@ProxyID ");
          
            Database DB = DatabaseFactory.CreateDatabase();
            DbCommand cmd = DB.GetSqlStringCommand(strSql.ToString());
            DB.AddInParameter(cmd, "@ProxyID", DbType.Int32, ProxyID);
            // ExecuteNonQuery reports the number of affected rows. An unknown id affects none and
            // gives false.
            if (DB.ExecuteNonQuery(cmd) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Loads one proxy by id. It returns null when no row matches, and only the first row is
        /// used if several match.
        /// </summary>
        public SolroMex.Model.ProxyInfo GetModel(int ProxyID)
        {
            StringBuilder strSql = new StringBuilder();
            // Every column that ReaderBind reads by name must appear in this list, including
            // ProxyId and F_BankPassword. The reader indexer fails on a name that is not in the
            // result.
            strSql.Append("select  ProxyId,F_ProxyParentPath,F_BelongsAgent,F_Account,F_Password,F_Name,"+
                "F_Phone,F_qq,F_TmpTax,F_TotalDownScore,F_TotalUpScore,F_AssignProportion,F_IsUse,F_IsOnLine," +
                "F_LastOnLine,F_LastOffLine,F_LoginIP,F_RegisterDate,F_RegisterIP,F_AllowCreate,F_InitDeposit,F_ProxyLevel,F_ProfitProportion,F_BankPassword,F_Score,F_AllTax,F_FreezeState,Members,ActiveMembers from ProxyInfo ");
            strSql.Append(" where F_ProxyId=@ProxyID ");
            Database DB = DatabaseFactory.CreateDatabase();
            DbCommand cmd = DB.GetSqlStringCommand(strSql.ToString());
            DB.AddInParameter(cmd, "@ProxyID", DbType.Int32, ProxyID);
            SolroMex.Model.ProxyInfo model=null ;
            // The using block closes the reader and its connection even when ReaderBind throws.
            using (IDataReader dataReader = DB.ExecuteReader(cmd))
            {
                // ReaderBind reads the current row, so Read must succeed before it is called.
                if (dataReader.Read())
                {
                    model = ReaderBind(dataReader);
                }
            }
            // Null here means no proxy has this id.
            return model;
        }




        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SolroMex.Model.ProxyInfo GetModel(string ProxyName)
        {

            StringBuilder strSql = new StringBuilder();
            // This column list must stay in step with ReaderBind, as in the id overload.
            strSql.Append("select  ProxyId,F_ProxyParentPath,F_BelongsAgent,F_Account,F_Password,F_Name," +
                "F_Phone,F_qq,F_TmpTax,F_TotalDownScore,F_TotalUpScore,F_AssignProportion,F_IsUse,F_IsOnLine," +
                "F_LastOnLine,F_LastOffLine,F_LoginIP,F_RegisterDate,F_RegisterIP,F_AllowCreate,F_InitDeposit,F_ProxyLevel,F_ProfitProportion,F_BankPassword,F_Score,F_AllTax,F_FreezeState,Members,ActiveMembers from ProxyInfo ");
            strSql.Append(" where F_Account = @UserName");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "UserName", DbType.String, ProxyName);
            SolroMex.Model.ProxyInfo model = null;
            using (IDataReader dataReader = db.ExecuteReader(cmd))
            {
                if (dataReader.Read())
                {
                    model = ReaderBind(dataReader);
                }
            }
            return model;
        }

        /// <summary>
        /// Runs P_ProxyInfoGet and collects the F_ProxyId column of its first result table, in row
        /// order. If the table has no rows, the list is empty.
        /// </summary>
        public List<int> GetAllSubProxyId(int proxyId)
        {
            Microsoft.Practices.EnterpriseLibrary.Data.Database DB = DatabaseFactory.CreateDatabase();

            System.Data.Common.DbCommand cmd = DB.GetStoredProcCommand("P_ProxyInfoGet");
            DB.AddInParameter(cmd, "@F_ProxyId", DbType.Int32, proxyId);
            System.Data.DataSet ds = DB.ExecuteDataSet(cmd);
            List<int> result = new List<int>();
            foreach (System.Data.DataRow row in ds.Tables[0].Rows)
            {
                // Each value goes through its text form before conversion, so the column must hold
                // an integer.
                result.Add(Convert.ToInt32(row["F_ProxyId"].ToString()));
            }

            return result;
        }

        /// <summary>
        /// 数据行转换为Model
        /// </summary>
        public SolroMex.Model.ProxyInfo DataRowToModel(DataRow row)
        {
            SolroMex.Model.ProxyInfo model = new SolroMex.Model.ProxyInfo();
            if (row != null)
            {
                // A DataRow returns DBNull rather than null for SQL NULL, and DBNull.ToString() is
                // empty text. The empty-string test is therefore what skips NULL values, leaving
                // the model default in place.
                if (row["F_ProxyId"] != null && row["F_ProxyId"].ToString() != "")
                {
                    // Unlike ReaderBind, this reads the id from F_ProxyId, not ProxyId.
                    model.ProxyID = int.Parse(row["F_ProxyId"].ToString());
                }
                if (row["F_BelongsAgent"] != null && row["F_BelongsAgent"].ToString() != "")
                {
                    model.belongsAgent = int.Parse(row["F_BelongsAgent"].ToString());
                }
                // String columns are checked only for null, so a SQL NULL becomes an empty string
                // rather than staying unset.
                if (row["F_Account"] != null)
                {
                    model.account = row["F_Account"].ToString();
                }
                if (row["F_Password"] != null)
                {
                    model.password = row["F_Password"].ToString();
                }
                if (row["F_Name"] != null)
                {
                    model.name = row["F_Name"].ToString();
                }
                if (row["F_Phone"] != null)
                {
                    model.phone = row["F_Phone"].ToString();
                }
                if (row["F_qq"] != null)
                {
                    model.qq = row["F_qq"].ToString();
                }
                if (row["F_ProxyLevel"] != null && row["F_ProxyLevel"].ToString() != "")
                {
                    model.ProxyLevel = int.Parse(row["F_ProxyLevel"].ToString());
                }
                if (row["F_Score"] != null && row["F_Score"].ToString() != "")
                {
                    // Score and tax totals are parsed as long, so values beyond the int range are
                    // kept.
                    model.score = long.Parse(row["F_Score"].ToString());
                }
                if (row["F_AssignProportion"] != null && row["F_AssignProportion"].ToString() != "")
                {
                    model.assignProportion = int.Parse(row["F_AssignProportion"].ToString());
                }
                if (row["F_AllTax"] != null && row["F_AllTax"].ToString() != "")
                {
                    model.allTax = long.Parse(row["F_AllTax"].ToString());
                }
                if (row["F_TmpTax"] != null && row["F_TmpTax"].ToString() != "")
                {
                    model.tmpTax = long.Parse(row["F_TmpTax"].ToString());
                }
                if (row["F_TotalUpScore"] != null && row["F_TotalUpScore"].ToString() != "")
                {
                    model.totalUpScore = long.Parse(row["F_TotalUpScore"].ToString());
                }
                if (row["F_TotalDownScore"] != null && row["F_TotalDownScore"].ToString() != "")
                {
                    model.totalDownScore = long.Parse(row["F_TotalDownScore"].ToString());
                }
                if (row["F_FreezeState"] != null && row["F_FreezeState"].ToString() != "")
                {
                    // Accepts either "1" or a boolean's text. A bit column renders as "True",
                    // which matches after ToLower, and any other non-empty text sets false.
                    if ((row["F_FreezeState"].ToString() == "1" || row["F_FreezeState"].ToString().ToLower() == "true"))
                    {
                        model.freezeState = true;
                    }
                    else
                    {
                        model.freezeState = false;
                    }
                }
                if (row["F_RegisterDate"] != null && row["F_RegisterDate"].ToString() != "")
                {
                    // DateTime.Parse reads the text produced by the row value's ToString under the
                    // current culture.
                    model.registerDate = DateTime.Parse(row["F_RegisterDate"].ToString());
                }
                if (row["F_IsOnLine"] != null && row["F_IsOnLine"].ToString() != "")
                {
                    // Same rule as the freeze flag: "1" or any casing of "true" gives true.
                    model.isOnLine = (row["F_IsOnLine"].ToString() == "1" || row["F_IsOnLine"].ToString().ToLower() == "true");
                }
                if (row["F_AllowCreate"] != null && row["F_AllowCreate"].ToString() != "")
                {
                    // F_AllowCreate becomes the authority flag. This mapping does not set
                    // BankPassword.
                    model.authority = (row["F_AllowCreate"].ToString() == "1" || row["F_AllowCreate"].ToString().ToLower() == "true");
                }
                if (row["Members"] != null && row["Members"].ToString() != "")
                {
                    model.members = int.Parse(row["Members"].ToString());
                }
                if (row["ActiveMembers"] != null && row["ActiveMembers"].ToString() != "")
                {
                    model.activeMembers = int.Parse(row["ActiveMembers"].ToString());
                }
                if (row["F_ProfitProportion"] != null && row["F_ProfitProportion"].ToString() != "")
                {
                    model.ProfitProportion = int.Parse(row["F_ProfitProportion"].ToString());
                }
            }
            return model;
        }

        /// <summary>
        /// Copies the reader's current row into a new model without advancing the reader. Numeric
        /// columns go through Convert, so any numeric SQL type works for them. The flag and date
        /// columns are unboxed directly, so they must come back as bit and datetime.
        /// </summary>
        public SolroMex.Model.ProxyInfo ReaderBind(IDataReader dataReader)
        {
            SolroMex.Model.ProxyInfo model = new SolroMex.Model.ProxyInfo();
            object obj;
            obj = dataReader["ProxyId"];
            // The null and DBNull test leaves ProxyID at its default when the column is NULL.
            if (obj != null && obj != DBNull.Value)
            {
                model.ProxyID = Convert.ToInt32(obj);
            }
            obj = dataReader["F_BelongsAgent"];
            if (obj != null && obj != DBNull.Value)
            {
                model.belongsAgent = Convert.ToInt32(obj);
            }
            // Text fields use ToString directly, so a NULL column becomes an empty string.
            model.account = dataReader["F_Account"].ToString();
            model.password = dataReader["F_Password"].ToString();
            // Unlike DataRowToModel, this mapping also fills BankPassword, which is why every
            // GetModel query selects F_BankPassword.
            model.BankPassword = (dataReader["F_BankPassword"]).ToString();
            model.name = dataReader["F_Name"].ToString();
            model.phone = dataReader["F_Phone"].ToString();
            model.qq = dataReader["F_qq"].ToString();
            obj = dataReader["F_ProxyLevel"];
            if (obj != null && obj != DBNull.Value)
            {
                model.ProxyLevel = Convert.ToInt32(obj);
            }
            obj = dataReader["F_Score"];
            if (obj != null && obj != DBNull.Value)
            {
                // Score, tax and up/down totals use Convert.ToInt64, matching the long fields in
                // the model.
                model.score = Convert.ToInt64(obj);
            }
            obj = dataReader["F_AssignProportion"];
            if (obj != null && obj != DBNull.Value)
            {
                model.assignProportion = Convert.ToInt32(obj);
            }
            obj = dataReader["F_AllTax"];
            if (obj != null && obj != DBNull.Value)
            {
                model.allTax = Convert.ToInt64(obj);
            }
            obj = dataReader["F_TmpTax"];
            if (obj != null && obj != DBNull.Value)
            {
                model.tmpTax = Convert.ToInt64(obj);
            }
            obj = dataReader["F_TotalUpScore"];
            if (obj != null && obj != DBNull.Value)
            {
                model.totalUpScore = Convert.ToInt64(obj);
            }
            obj = dataReader["F_TotalDownScore"];
            if (obj != null && obj != DBNull.Value)
            {
                model.totalDownScore = Convert.ToInt64(obj);
            }
            obj = dataReader["F_FreezeState"];
            if (obj != null && obj != DBNull.Value)
            {
                // A direct (bool) unbox only works when the column is a SQL bit. An integer column
                // would fail here, although DataRowToModel accepts it.
                model.freezeState = (bool)obj;
            }
            obj = dataReader["F_RegisterDate"];
            if (obj != null && obj != DBNull.Value)
            {
                // A direct (DateTime) unbox requires a datetime-typed column.
                model.registerDate = (DateTime)obj;
            }
            obj = dataReader["F_IsOnLine"];
            if (obj != null && obj != DBNull.Value)
            {
                model.isOnLine = (bool)obj;
            }
            obj = dataReader["F_AllowCreate"];
            if (obj != null && obj != DBNull.Value)
            {
                // F_AllowCreate feeds the authority flag, the same mapping as in DataRowToModel.
                model.authority = (bool)obj;
            }
            obj = dataReader["Members"];
            if (obj != null && obj != DBNull.Value)
            {
                model.members = Convert.ToInt32(obj);
            }
            obj = dataReader["ActiveMembers"];
            if (obj != null && obj != DBNull.Value)
            {
                model.activeMembers = Convert.ToInt32(obj);
            }
            obj = dataReader["F_ProfitProportion"];
            if (obj != null && obj != DBNull.Value)
            {
                model.ProfitProportion = Convert.ToInt32(obj);
            }
            return model;
        }


        /// <summary>
        /// 根据代理ID查询它的所有的下线投注得分
        /// </summary>
        public List<SolroMex.Model.ScoreChangeRecord> GetTotalScoreByOperate(int proxyId)
        {
            // The inner join keeps only change records whose F_SonId matches an existing ProxyInfo
            // row. The proxy id is written into the query text as digits, so 15 yields "where
            // a.F_ProxyId=15".
            string sql = "select a.F_ChangeScore,a.F_Type,a.F_Operate from Stat_ScoreChange a join ProxyInfo b on a.F_SonId=b.ProxyId " +
                         "where a.F_ProxyId=" + proxyId + " ";
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, sql))
            {
                List<SolroMex.Model.ScoreChangeRecord> strList = new List<SolroMex.Model.ScoreChangeRecord>();
                // One record is built per row, in whatever order the database returns them, since
                // the query has no ORDER BY.
                while (dataReader.Read())
                {
                    SolroMex.Model.ScoreChangeRecord model = new SolroMex.Model.ScoreChangeRecord();
                    // Each value goes through its text form before conversion, so these three
                    // columns need non-NULL numeric values.
                    model.ChangeScore = Convert.ToInt64(dataReader["F_ChangeScore"].ToString());
                    model.Operate = Convert.ToInt32(dataReader["F_Operate"].ToString());
                    model.Type = Convert.ToInt32(dataReader["F_Type"].ToString());
                    strList.Add(model);
                }
                // Returning inside the using block still closes the reader after the list is
                // complete.
                return strList;
            }

        }

        /// <summary>
        /// 获取上下分记录
        /// </summary>
        /// <param name="searType">0上分，1下分</param>
        public DataSet GetOperatorScoreList(int proxyId, bool operate, int startIndex, int endIndex, short doCount = 0, short searType = 0, string orderByStr = null)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = null;
            // A searType of 0 picks the add procedure, and every other value picks the reduce
            // procedure. The proxy id is bound the same way on both paths.
            if (searType == 0)
            {
                dbCommand = db.GetStoredProcCommand("P_ProxyScoreChangeSearchAdd");
                db.AddInParameter(dbCommand, "F_ProxyId", DbType.Int32, proxyId);
            }
            else
            {
                dbCommand = db.GetStoredProcCommand("P_ProxyScoreChangeSearchReduce");
                db.AddInParameter(dbCommand, "F_ProxyId", DbType.Int32, proxyId);
            }
            // The remaining filters and paging values are the same for both procedures.
            // startIndex, endIndex, doCount and orderByStr are handed through unchanged for the
            // procedure to interpret.
            db.AddInParameter(dbCommand, "@operate", DbType.Boolean, operate);
            db.AddInParameter(dbCommand, "@startIndex", DbType.Int32, startIndex);
            db.AddInParameter(dbCommand, "@endIndex", DbType.Int32, endIndex);
            db.AddInParameter(dbCommand, "@doCount", DbType.Int16, doCount);
            db.AddInParameter(dbCommand, "@orderByStr", DbType.String, orderByStr);

            return db.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// 根据父代理ID查询下级的总打码量
        /// </summary>
        public DataSet GetSendBounsDetail(int belongsAgent, int? proxyId, DateTime? startTime, DateTime? EndTime, bool isSummary, int startIndex, int endIndex, short doCount = 0, string orderByStr = null)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // All filtering and paging happen inside P_StatMemberGameTax. The nullable proxy id
            // and time bounds are bound as given, so how null is treated is up to the procedure.
            DbCommand cmd = db.GetStoredProcCommand("P_StatMemberGameTax");

            db.AddInParameter(cmd, "@F_BelongsAgent", DbType.Int32, belongsAgent);
            db.AddInParameter(cmd, "@F_ProxyId", DbType.Int32, proxyId);
            db.AddInParameter(cmd, "@F_StartTime", DbType.DateTime, startTime);
            db.AddInParameter(cmd, "@F_EndTime", DbType.DateTime, EndTime);
            db.AddInParameter(cmd, "@startIndex", DbType.Int32, startIndex);
            db.AddInParameter(cmd, "@endIndex", DbType.Int32, endIndex);
            db.AddInParameter(cmd, "@doCount", DbType.Int16, doCount);
            // isSummary is bound as a boolean and switches the procedure's output mode.
            db.AddInParameter(cmd, "@F_IsSummary", DbType.Boolean, isSummary);
            db.AddInParameter(cmd, "@orderByStr", DbType.String, orderByStr);
            return db.ExecuteDataSet(cmd);
        }

        /// <summary>
        /// 执行并更新推广提要
        /// </summary>
        public void ExecPlan(int execType=0)
        {
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
            
            DbCommand cmd;
            // An execType of 0 runs P_ExecSynStatSummary, and any other value runs
            // P_ExecStatSummary. Neither takes parameters or reports a result.
            if (execType == 0)
            {
                cmd = db.GetStoredProcCommand("P_ExecSynStatSummary");
                db.ExecuteNonQuery(cmd);
            }else
            {
                var dbCmd = db.GetStoredProcCommand("P_ExecStatSummary");
                db.ExecuteNonQuery(dbCmd);
            }

        }

        /// <summary>
        /// 获取代理统计
        /// </summary>
        /// <param name="nullity">-1表示无限制，0表示启用状态，1表示锁定状态</param>
        public DataSet GetProxyStat(int proxyId, string lowerProxyAccount, int lowerProxyId, Int16 nullity)
        {
            Microsoft.Practices.EnterpriseLibrary.Data.Database db;
            DbCommand cmd=null;

            db = DatabaseFactory.CreateDatabase();
            // The first round trip uses P_ProxyInfoGet to expand proxyId into the ids that the
            // second query is limited to.
            cmd = db.GetStoredProcCommand("P_ProxyInfoGet");
            db.AddInParameter(cmd, "@F_ProxyId", DbType.Int32, proxyId);
            DataSet ds = db.ExecuteDataSet(cmd);
            List<int> idList = new List<int>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                idList.Add(Convert.ToInt32(row["F_ProxyId"].ToString()));
            }
            StringBuilder sb = new StringBuilder();
            // The inner join with UserInfo leaves out proxies that have no UserInfo row, and
            // F_Score is taken from UserInfo rather than ProxyInfo.
            sb.Append("select a.F_ProxyId,a.F_Account,(a.F_TmpTax+a.F_AllTax) as F_TotalTax," +
                         "a.F_RegisterDate,a.F_TotalDownScore,a.F_TotalUpScore,a.F_AssignProportion," +
                         "a.F_IsSonPEnough,b.F_Score as F_Score," +
                         "a.F_Phone,a.F_qq,a.F_IsOnLine,a.F_IsUse," +
                         "a.F_IsOnLine,a.F_LastOnLine,a.F_LastOffLine,a.F_LoginIP,a.F_TmpTax,a.F_TotalDownScore," +
                         "a.F_RegisterDate,a.F_RegisterIP,a.F_AllowCreate from ProxyInfo a join UserInfo b on a.ProxyId=b.F_ProxyId where 1=1");
            // The format strings below contain no {0}, so their extra argument is ignored and only
            // the named parameter marker is appended. The value is bound after the command is
            // built.
            if (!string.IsNullOrWhiteSpace(lowerProxyAccount))
            {
                sb.AppendFormat(" and a.F_Account=@F_Account", lowerProxyAccount);
            }
            if (lowerProxyId > 0)
            {
                sb.AppendFormat(" and a.F_ProxyId=@F_ProxyId", lowerProxyId);
            }
            // A nullity of -1 adds no freeze-state filter, and any other value filters on it.
            if (nullity!=-1)
            {
                sb.AppendFormat(" and a.F_FreezeState=@F_FreezeState", nullity);
            }
            // The ids are joined with commas into the IN list, so [3, 7, 9] becomes " and
            // a.ProxyId in (3,7,9)".
            sb.Append(string.Format(" and a.ProxyId in ({0})", string.Join<int>(",", idList.ToArray())));
           
            cmd = db.GetSqlStringCommand(sb.ToString());
            // Each parameter is added under exactly the same condition that appended its marker.
            // If these checks drift apart, the SQL either references an undeclared variable or
            // carries an unused parameter.
            if (!string.IsNullOrWhiteSpace(lowerProxyAccount))
            {
                db.AddInParameter(cmd, "@F_Account", DbType.String, lowerProxyAccount);
            }
            if (lowerProxyId > 0)
            {
                db.AddInParameter(cmd, "@F_ProxyId", DbType.Int32, lowerProxyId);
            }
            if (nullity != -1)
            {
                db.AddInParameter(cmd, "F_FreezeState", DbType.Int16, nullity);
            }
            return db.ExecuteDataSet(cmd);

        }

        /// <summary>
        /// 按指定游戏查询游戏房间控制
        /// </summary>
        public DataSet GetGameRoomControl(int? serverID=null)
        {
            Database db = DatabaseFactory.CreateDatabase();
            StringBuilder sb = new StringBuilder();

            // The left join keeps every game server, and servers with no ServerControl row come
            // back with NULL control columns.
            sb.Append(" select gs.ServerID,gs.ServerName,gs.SortID,sc.ControlServerMark,sc.IsApi,sc.base,sc.Type from GameServerInfo gs with(nolock) left join ServerControl sc with(nolock) on gs.ServerID=sc.GameServerId ");
            // A null, zero or negative serverID adds no WHERE clause, so every server is returned.
            if (serverID != null && serverID.Value > 0)
            {
                sb.Append(" where gs.ServerID=@serverId;");
            }
            DbCommand dbCommand = db.GetSqlStringCommand(sb.ToString());

            // The parameter is bound under the same condition that added its marker above.
            if (serverID != null && serverID.Value > 0)
            {
                db.AddInParameter(dbCommand, "@serverID", DbType.Int32, serverID);
            }

            return db.ExecuteDataSet(dbCommand);
        }

        /// <summary>
        /// 代理登录
        /// </summary>
        public SolroMex.Model.ProxyInfo ProxyLogin(string username, string password, string ip,out int result)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // P_ProxyLogin checks the credentials and may return the proxy row. Its status comes
            // back separately through the return value.
            DbCommand dbCommand = db.GetStoredProcCommand("P_ProxyLogin");
            db.AddInParameter(dbCommand, "@F_Account", DbType.String, username);
            db.AddInParameter(dbCommand,"@F_Password",DbType.String,password);
            db.AddInParameter(dbCommand, "@F_LoginIP", DbType.String, ip);
            // This return-value slot is filled by the procedure and can only be read once the
            // reader is closed.
            db.AddParameter(dbCommand, "@F_Result", DbType.Int32, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);
            SolroMex.Model.ProxyInfo model = null;
            IDataReader dataReader = db.ExecuteReader(dbCommand);
            
            // The reader has to be disposed before GetParameterValue. With SqlClient, return and
            // output values are not populated while the reader is still open.
            using (dataReader)
            {
                if (dataReader.Read())
                {
                    // Only the first row is mapped. If no row comes back, the model stays null
                    // even though a status code is still returned.
                    model = ReaderBind(dataReader);
                }
            }
            
            // result is assigned on every path that does not throw, whether or not a row was read.
            result = Convert.ToInt32(db.GetParameterValue(dbCommand,"@F_Result").ToString());
            return model;

        }

        public void ProxyLoginOut(int proxyId)
        {
            Microsoft.Practices.EnterpriseLibrary.Data.Database db;
            DbCommand cmd;
            db = DatabaseFactory.CreateDatabase();
            // Marks the proxy offline and stamps F_LastOffLine with the database server's clock,
            // not the web server's.
            string sql = "UPDATE ProxyInfo SET F_IsOnLine=0,F_LastOffLine=getDate() WHERE F_ProxyID=@F_ProxyID";
            cmd = db.GetSqlStringCommand(sql);
            db.AddInParameter(cmd, "@F_ProxyID", DbType.Int32, proxyId);
            // ExecuteDataSet runs the UPDATE and the returned DataSet is discarded. An unknown id
            // updates nothing and raises no error.
            db.ExecuteDataSet(cmd);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SolroMex.Model.ProxyInfo GetModel(string username, string password)
        {
            StringBuilder strSql = new StringBuilder();
            Database db;
            // This column list must stay in step with ReaderBind, like the other GetModel
            // overloads.
            strSql.Append("select  ProxyId,F_ProxyParentPath,F_BelongsAgent,F_Account,F_Password,F_Name," +
                "F_Phone,F_qq,F_TmpTax,F_TotalDownScore,F_TotalUpScore,F_AssignProportion,F_IsUse,F_IsOnLine," +
                "F_LastOnLine,F_LastOffLine,F_LoginIP,F_RegisterDate,F_RegisterIP,F_AllowCreate,F_InitDeposit,F_ProxyLevel,F_ProfitProportion,F_BankPassword,F_Score,F_AllTax,F_FreezeState,Members,ActiveMembers from ProxyInfo ");
            strSql.Append(" where F_Account=@F_Account and F_Password = @F_Password");
            db = DatabaseFactory.CreateDatabase();
            DbCommand dbCmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCmd, "@F_Account", DbType.String, username);
            db.AddInParameter(dbCmd, "@F_Password", DbType.String, password);
            SolroMex.Model.ProxyInfo model = null;
            using (IDataReader dataReader = db.ExecuteReader(dbCmd))
            {
                if (dataReader.Read())
                {
                    model = ReaderBind(dataReader);
                }
            }
            return model;
        }



        /// <summary>
        /// 转账
        /// </summary>
        /// <param name="Sender">上级代理ID</param>
        /// <param name="Receiver">下级代理ID</param>
        /// <param name="Amount">转账金额</param>
        public int TransProxyScore(int Sender, int Receiver, long Amount, string IP, string handlerUserAccount)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // P_ProxyScoreTrans performs the transfer from Sender to Receiver. Whether balances
            // are checked is decided inside the procedure, and its status code is returned.
            DbCommand dbCommand = db.GetStoredProcCommand("P_ProxyScoreTrans");
            db.AddInParameter(dbCommand, "@F_ProxyId1", DbType.Int32, Sender);
            db.AddInParameter(dbCommand, "@F_ProxyId2", DbType.Int32, Receiver);
            // The amount is bound as Int64, matching the long score fields.
            db.AddInParameter(dbCommand, "@F_Score", DbType.Int64, Amount);
            db.AddInParameter(dbCommand, "@F_LoginIP", DbType.String, IP);
            db.AddInParameter(dbCommand, "@F_HandlerUserAccount", DbType.String, handlerUserAccount);
            db.AddParameter(dbCommand, "@F_Result", DbType.Int32, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);

            db.ExecuteNonQuery(dbCommand);
            // The return value is read after ExecuteNonQuery, the only point at which it is
            // filled.
            return Convert.ToInt32(db.GetParameterValue(dbCommand, "@F_Result").ToString());
        }

        /// <summary>
        /// 获取全部代理列表
        /// </summary>
        public DataSet GetProxyList(int proxyID, string subProxyName, int subProxyID, int startIndex, int endIndex, short doCount = 0, string orderByStr = null, int nullity = -1, int parentProxyId = -1, string parentAccount = null)
        {
            Database db;
            DbCommand cmd;
            
            db = DatabaseFactory.CreateDatabase();
            // P_ProxyInfoList does all filtering and paging. The -1 defaults for nullity and
            // parentProxyId, and the null parentAccount, are passed through for the procedure to
            // read as "no filter" or not.
            cmd = db.GetStoredProcCommand("P_ProxyInfoList");
            db.AddInParameter(cmd, "@proxyId", DbType.Int32, proxyID);

            db.AddInParameter(cmd, "@subProxyName", DbType.String, subProxyName);

            db.AddInParameter(cmd, "@subProxyId", DbType.Int32, subProxyID);
            db.AddInParameter(cmd, "@startIndex", DbType.Int32, startIndex);
            db.AddInParameter(cmd, "@endIndex", DbType.Int32, endIndex);
            db.AddInParameter(cmd, "@doCount", DbType.Int16, doCount);
            db.AddInParameter(cmd, "@orderByStr", DbType.String, orderByStr);
            // nullity is an int here but is bound as Int16.
            db.AddInParameter(cmd, "@nullity", DbType.Int16, nullity);

            db.AddInParameter(cmd, "@parentProxyId", DbType.Int32, parentProxyId);
            db.AddInParameter(cmd, "@parentAccount", DbType.String, parentAccount);
            
            return db.ExecuteDataSet(cmd);
        }

        /// <summary>
        /// 发放奖金
        /// </summary>
        /// <param name="Sender">从此代理出账</param>
        /// <param name="Receiver">发往此代理账户</param>
        public int SendBonus(int Sender, int Receiver, string IP)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // P_ProxyBonusSend receives only sender, receiver and IP, so the bonus amount is
            // decided inside the procedure.
            DbCommand dbCommand = db.GetStoredProcCommand("P_ProxyBonusSend");
            db.AddInParameter(dbCommand, "@F_SenderID", DbType.Int32, Sender);
            db.AddInParameter(dbCommand, "@F_Receiver", DbType.Int32, Receiver);
            db.AddInParameter(dbCommand, "@F_LoginIP", DbType.String, IP);
            db.AddParameter(dbCommand, "@F_Result", DbType.Int32, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbCommand);
            return Convert.ToInt32(db.GetParameterValue(dbCommand, "@F_Result").ToString());
        }

        /// <summary>
        /// 冻结代理
        /// </summary>
        /// <param name="SubProxyID">是否包含下级代理 -1包含，其它不包含</param>
        public int FreezeProxy(int ProxyID, int SubProxyID, int Operate, string IP)
        {
            Database db;
            DbCommand dbCommand;
            
            db = DatabaseFactory.CreateDatabase();
            // P_FreezeControl applies the operation to ProxyID and, depending on SubProxyID, to
            // its subordinates. Operate selects the action.
            dbCommand = db.GetStoredProcCommand("P_FreezeControl");
            db.AddInParameter(dbCommand, "@blockProxy", DbType.Int32, ProxyID);
           

            db.AddInParameter(dbCommand, "@F_SubProxyID", DbType.Int32, SubProxyID);
            db.AddInParameter(dbCommand, "@F_Operate", DbType.Int32, Operate);
            db.AddInParameter(dbCommand, "@IP", DbType.String, IP);
            // The return slot is declared Int16 and non-nullable, and the value is converted back
            // with Convert.ToInt16 before being widened to the int return type.
            db.AddParameter(dbCommand, "@F_Result", DbType.Int16, 8, ParameterDirection.ReturnValue, false, (Byte)0, (Byte)0, string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbCommand);
            return Convert.ToInt16(db.GetParameterValue(dbCommand, "@F_Result").ToString());

        }

       

        /// <summary>
        /// 获取代理类型统计
        /// </summary>
        public DataSet GetProxyStatics(int ProxyId, int modelType = 0)
        {
            Microsoft.Practices.EnterpriseLibrary.Data.Database db;
            DbCommand cmd;
            db = DatabaseFactory.CreateDatabase();
            // The procedure returns its statistics as a DataSet. modelType is bound under the name
            // @ModeType.
            cmd = db.GetStoredProcCommand("P_ProxyStatics");
            db.AddInParameter(cmd, "@Proxyid", DbType.Int32, ProxyId);
            db.AddInParameter(cmd, "@ModeType", DbType.Int32, modelType);
            return db.ExecuteDataSet(cmd);
        }


        /// <summary>
        /// Handles one pay order through P_PayOrderDeal with the requested status and remark.
        /// OperatorType defaults to 1, and the procedure's status code is returned as a 16-bit
        /// value widened to int.
        /// </summary>
        public int DealWithPayOrder(int OperatorId, int OrderId, int OrderStatus, string CancelRemark, string IP, string handlerUserAccount,  short OperatorType = 1)
        {
            Database db;
            DbCommand dbCommand;
            db = DatabaseFactory.CreateDatabase();

            dbCommand = db.GetStoredProcCommand("P_PayOrderDeal");
            db.AddInParameter(dbCommand, "@F_OperatorId", DbType.Int32, OperatorId);
            db.AddInParameter(dbCommand, "@F_OperatorType", DbType.Int16, OperatorType);
            db.AddInParameter(dbCommand, "@F_OrderId", DbType.Int32, OrderId);
            db.AddInParameter(dbCommand, "@F_OrderStatus", DbType.Int32, OrderStatus);
            db.AddInParameter(dbCommand, "@F_CancelRemark", DbType.String, CancelRemark);
            db.AddInParameter(dbCommand, "@F_LoginIP", DbType.String, IP);
            db.AddInParameter(dbCommand, "@F_HandlerUserAccount", DbType.String, handlerUserAccount);
            
            // The return slot is read only after ExecuteNonQuery, as in the other procedure calls.
            db.AddParameter(dbCommand, "@F_Result", DbType.Int16, 8, ParameterDirection.ReturnValue, false, (Byte)0, (Byte)0, string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbCommand);
            return Convert.ToInt16(db.GetParameterValue(dbCommand, "@F_Result").ToString());
        }

        /// <summary>
        /// 获取代理等级
        /// </summary>
        public DataSet GetProxyLevel()
        {
            StringBuilder strSql;
            Database db;
            strSql = new StringBuilder();
            // Returns every level row in ascending F_ProxyLevel order.
            strSql.Append("SELECT  F_ProxyLevel,F_ProxyLevelName,F_MinRate,F_MaxRate,F_HasAuthority,F_CreateUser,F_CreateTime FROM ProxyLevel ORDER BY F_ProxyLevel ");

            db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            return db.ExecuteDataSet(cmd);
        }

        /// <summary>
        /// 获取最大代理层级
        /// </summary>
        public int GetMaxProxyLevel()
        {
            int maxProxyLevel = 0;
            StringBuilder cmdText;
            cmdText = new StringBuilder();
            // TOP 1 with a descending sort gives the highest level number.
            cmdText.Append("SELECT TOP 1 F_ProxyLevel FROM ProxyLevel ORDER BY F_ProxyLevel desc;");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(cmdText.ToString());
            using (IDataReader idr = db.ExecuteReader(cmd))
            {
                if (idr.Read())
                {
                    maxProxyLevel = Convert.ToInt32(idr["F_ProxyLevel"].ToString());
                }
            }
            // 0 means the ProxyLevel table is empty.
            return maxProxyLevel;
        }

        /// <summary>
        /// 查询代理层级名称
        /// </summary>
        public string GetProxyLevelNameById(int levelId)
        {
            string proxyLevelName = string.Empty;
            // Selects all columns, but only F_ProxyLevelName is read below.
            StringBuilder cmdText = new StringBuilder("select * from ProxyLevel where F_ProxyLevel=@F_ProxyLevel");
            Database db;

            db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(cmdText.ToString());
            db.AddInParameter(cmd, "@F_ProxyLevel", DbType.Int32, levelId);
            using (IDataReader idr = db.ExecuteReader(cmd))
            {
                if (idr.Read())
                {
                    proxyLevelName = idr["F_ProxyLevelName"].ToString();
                }
            }
            // An empty string is returned when no level has this number.
            return proxyLevelName;
        }

        /// <summary>
        /// Runs P_ProxyLevelInit for the proxy. It returns true whenever the procedure completes,
        /// and any exception is rethrown, so false is never returned.
        /// </summary>
        public bool AddProxyLevel(int proxyId)
        {
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand dbCommand;
              
                dbCommand = db.GetStoredProcCommand("P_ProxyLevelInit");
                db.AddInParameter(dbCommand, "@F_ProxyId", DbType.Int32, proxyId);
                db.ExecuteNonQuery(dbCommand);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 修改代理层级
        /// </summary>
        public bool UpdateProxyLevel(int userid, int id, string levelName)
        {
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand dbCommand;
               
                // Renames a level through P_ProxyLevelUpdate. As with AddProxyLevel, the result is
                // true or an exception.
                dbCommand = db.GetStoredProcCommand("P_ProxyLevelUpdate");
                db.AddInParameter(dbCommand, "@F_ProxyId", DbType.Int32, userid);
                db.AddInParameter(dbCommand, "@F_ID", DbType.Int32, id);
                db.AddInParameter(dbCommand, "@F_ProxyLevelName", DbType.String, levelName);
                db.ExecuteNonQuery(dbCommand);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 删除代理层级
        /// </summary>
        public bool DeleteProxyLevel(int userid, int id)
        {
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                // Deletes a level through P_ProxyLevelDelete. As with AddProxyLevel, the result is
                // true or an exception.
                var dbCmd = db.GetStoredProcCommand("P_ProxyLevelDelete");
                db.AddInParameter(dbCmd, "@F_ProxyId", DbType.Int32, userid);
                db.AddInParameter(dbCmd, "@F_ID", DbType.Int32, id);
                db.ExecuteNonQuery(dbCmd);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 查询代理推点，佣金
        /// </summary>
        /// <param name="proxyId">查询此代理的下级</param>
        /// <param name="searchProxyId">查询的下级代理ID</param>
        /// <param name="proxyAccount">查询的下级代理账户</param>
        /// <param name="handleType">记录类型，0推广佣金 1管理费，2好友分红，3邀请奖励</param>
        public DataSet GetProxyProfitList(int proxyId, DateTime? startDate, DateTime? endDate, int searchProxyId, string proxyAccount, int handleType, int startIndex, int endIndex, int doCount = 0, string orderByStr = null)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // All filtering and paging happen in P_ProxyProfitList. doCount is bound as Int32
            // here, unlike the Int16 used in the score list methods.
            DbCommand dbCommand = db.GetStoredProcCommand("P_ProxyProfitList");
            db.AddInParameter(dbCommand, "@proxyId", DbType.Int32, proxyId);
            db.AddInParameter(dbCommand, "@startDate", DbType.DateTime, startDate);
            db.AddInParameter(dbCommand, "@endDate", DbType.DateTime, endDate);
            db.AddInParameter(dbCommand, "@searchProxyId", DbType.Int32, searchProxyId);
            db.AddInParameter(dbCommand, "@proxyAccount", DbType.String, proxyAccount);
            db.AddInParameter(dbCommand, "@handleType", DbType.Int32, handleType);
            db.AddInParameter(dbCommand, "@startIndex", DbType.Int32, startIndex);
            db.AddInParameter(dbCommand, "@endIndex", DbType.Int32, endIndex);
            db.AddInParameter(dbCommand, "@doCount", DbType.Int32, doCount);
            db.AddInParameter(dbCommand, "@orderByStr", DbType.String, orderByStr);
            return db.ExecuteDataSet(dbCommand);
        } 

        /// <summary>
        /// Passes the same filter and paging shape as GetProxyProfitList to P_ProxyMemberWinLost,
        /// plus searchType, which defaults to -1.
        /// </summary>
        public DataSet GetMemberWinLostScoreList(int proxyId, DateTime? startDate, DateTime? endDate, int searchProxyId, string proxyAccount, int handleType, int startIndex, int endIndex, int doCount = 0, int searchType = -1, string orderByStr = null)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetStoredProcCommand("P_ProxyMemberWinLost");
            db.AddInParameter(dbCommand, "@proxyId", DbType.Int32, proxyId);
            db.AddInParameter(dbCommand, "@startDate", DbType.DateTime, startDate);
            db.AddInParameter(dbCommand, "@endDate", DbType.DateTime, endDate);
            db.AddInParameter(dbCommand, "@searchProxyId", DbType.Int32, searchProxyId);
            db.AddInParameter(dbCommand, "@proxyAccount", DbType.String, proxyAccount);
            db.AddInParameter(dbCommand, "@handleType", DbType.Int32, handleType);
            db.AddInParameter(dbCommand, "@startIndex", DbType.Int32, startIndex);
            db.AddInParameter(dbCommand, "@endIndex", DbType.Int32, endIndex);
            db.AddInParameter(dbCommand, "@doCount", DbType.Int32, doCount);
            db.AddInParameter(dbCommand, "@searchType", DbType.Int32, searchType);
            db.AddInParameter(dbCommand, "@orderByStr", DbType.String, orderByStr);
            return db.ExecuteDataSet(dbCommand);
        }                                      

        public DataSet GetOperateTypeList()
        {
            // Reads the operate-type dictionary entries for score changes, sorted by item value.
            var queryString = new StringBuilder("select F_ItemValue,F_ItemName from SysDict where F_ParentKey='ProxyScoreOperateType' order by F_ItemValue");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(queryString.ToString());
            return db.ExecuteDataSet(cmd);
        }


#region 发布公告管理

        /// <summary>
        /// 发送马拉公告
        /// </summary>
        public void SendMarquee(SolroMex.Model.Marquee marquee)
        {
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                // P_MarqueeSend stores the notice. SendCounts is bound as @F_MSort, and
                // ExecuteScalar runs the procedure with its result discarded.
                DbCommand cmd = db.GetStoredProcCommand("P_MarqueeSend");
                db.AddInParameter(cmd, "@F_MSort", DbType.Int32, marquee.SendCounts);
                db.AddInParameter(cmd, "@F_MType", DbType.Int16, marquee.MType);
                db.AddInParameter(cmd, "@F_Ip", DbType.String, marquee.Ip);
                db.AddInParameter(cmd, "@F_CreateUserId", DbType.Int32, marquee.CreateUserId);
                db.AddInParameter(cmd, "@F_Content", DbType.String, marquee.Content);
                db.ExecuteScalar(cmd);
            }
            catch (Exception ee)
            {
                // Any exception is rethrown, so a failed send reaches the caller.
                throw ee;

            }
        }


        /// <summary>
        /// 查询马拉公告列表
        /// </summary>
        /// <returns>dataset</returns>
        public DataSet GetMarqueeList(int userId, DateTime? startTime, DateTime? endTime, int startIndex, int endIndex, int doCount = 0, string orderByStr = null)
        {
            // Builds a paged query over MarqueeInfo rows with F_MSort = 1 created by userId,
            // numbering rows with ROW_NUMBER inside a subquery.
            Database db = DatabaseFactory.CreateDatabase();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // A doCount of 1 selects only the total count of matching rows. Any other value
            // selects the notice columns.
            if (doCount == 1)
                strSql.Append("SELECT count(*) from ");
            else
                strSql.Append("select  ID,F_SendCount,F_Content,F_Ip,F_CreateUserId,F_LastModifyProxyId,F_CreateTime,F_LastModifyTime  from ");
            strSql.Append(" (");
            // A custom ORDER BY is used only when it is made entirely of word characters,
            // whitespace, commas, dots and square brackets. "F_CreateTime DESC, ID" passes, "ID-1"
            // falls back to the default, and the default is newest first.
            if (!string.IsNullOrWhiteSpace(orderByStr) && System.Text.RegularExpressions.Regex.IsMatch(orderByStr, @"^[\w\s,.\[\]]+$"))
            {
                strSql.AppendFormat(" SELECT ROW_NUMBER() OVER (ORDER BY {0}) as RowNumber,", orderByStr);
            }
            else
            {
                strSql.Append(" SELECT ROW_NUMBER() OVER (ORDER BY F_CreateTime DESC) as RowNumber,");
            }
            strSql.Append(" * FROM MarqueeInfo WHERE F_MSort = 1 AND F_CreateUserId=@userId ");
            //search
            if (startTime != null)
                strSql.Append(" and F_CreateTime>=@startTime");
            // Each date bound is added only when given. Both bounds are inclusive.
            if (endTime != null)
                strSql.Append(" and F_CreateTime<=@endTime");
            //search
            strSql.Append(") as T WHERE 1=1");
            // Only a doCount of 0 restricts to a page. BETWEEN is inclusive, so startIndex 11 and
            // endIndex 20 return rows 11 through 20, and a doCount other than 0 or 1 returns every
            // matching row.
            if (doCount == 0)
                strSql.Append(" AND  RowNumber BETWEEN @startIndex and @endIndex");
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            //search
            if (startTime != null)
                db.AddInParameter(cmd, "startTime", DbType.DateTime, startTime.Value);
            // Each parameter is bound under the same condition that wrote its marker, so the text
            // and the parameters stay in step.
            if (endTime != null)
                db.AddInParameter(cmd, "endTime", DbType.DateTime, endTime.Value);
            if (doCount == 0)
            {
                db.AddInParameter(cmd, "@startIndex", DbType.Int32, startIndex);
                db.AddInParameter(cmd, "@endIndex", DbType.Int32, endIndex);
            }
            // userId is always bound because the inner query always filters on it.
            db.AddInParameter(cmd, "@userId", DbType.Int32, userId);
            //search
            return db.ExecuteDataSet(cmd);
        }

#endregion


        /// <summary>
        /// 根据代理ID查询它的所有的下线代理ID
        /// </summary>
        public List<int> GetAllProxyId(int proxyId)
        {
            // Does the same as GetAllSubProxyId: runs P_ProxyInfoGet and collects the F_ProxyId
            // column of the first table, in row order.
            Microsoft.Practices.EnterpriseLibrary.Data.Database DB = DatabaseFactory.CreateDatabase();

            System.Data.Common.DbCommand cmd = DB.GetStoredProcCommand("P_ProxyInfoGet");
            DB.AddInParameter(cmd, "@F_ProxyId", DbType.Int32, proxyId);
            System.Data.DataSet ds = DB.ExecuteDataSet(cmd);

            List<int> result = new List<int>();
            foreach (System.Data.DataRow row in ds.Tables[0].Rows)
            {
                // Each id goes through its text form before conversion, so the column must hold an
                // integer.
                result.Add(Convert.ToInt32(row["F_ProxyId"].ToString()));
            }
            return result;
        }
    }
}
