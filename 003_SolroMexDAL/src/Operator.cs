/*
 * Reads and writes operator records through the Enterprise Library data block. Every method builds
 * its own Database and command, so no state is shared between calls. Each method gets its SQL text
 * or stored procedure name from ConfigEngine, keyed by "Operator" and an operation name. Writes
 * pass each model field as a procedure parameter. Reads go through ReaderBind for single rows from
 * a reader, through DataRowToModel for DataSet rows, or through ReaderBindToOperator for login
 * rows that combine proxy and operator columns. Output and return parameters are read only after
 * the command has run or its reader has closed.
 */
using System;
using System.Data;
using System.Collections.Generic;
using SolroMex.Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using SolroMex.DBUtility;
namespace SolroMex.DAL

{
	/// <summary>
	/// Holds no fields, so any instance behaves the same; ProxyOperatorLogin relies on this by
	/// creating a new one just to bind a row.
	/// </summary>
	public class Operator
	{

        #region  BasicMethod

        /// <summary>
        /// 获取最大ID
        /// </summary>
        public int GetMaxId()
        {
            // The query text lives in configuration under the "GetMaxId" key, so changing the SQL
            // means editing that entry, not this method.
            string strSql = ConfigEngine.Instance().GetSql("Operator", "GetMaxId");

            object obj = DatabaseFactory.CreateDatabase().ExecuteScalar(CommandType.Text, strSql);
            // A scalar with no value, whether null or DBNull, is answered with 1 instead of an
            // exception.
            if (obj == null || obj == DBNull.Value)
            {
                return 1;
            }
            else
            {
                // Goes through ToString, so the provider's numeric type does not matter as long as
                // the text is a plain integer; a value beyond Int32 range throws
                // OverflowException.
                return int.Parse(obj.ToString());
            }

        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(SolroMex.Model.Operator model, string IP)
        {
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = database.GetStoredProcCommand(ConfigEngine.Instance().GetSql("Operator", "Operator_ADD"));
            // @OperatorId has output direction, so the value bound here is not what the method
            // returns; the procedure sets it.
            database.AddOutParameter(dbCommand, "@OperatorId", DbType.Int32, model.ProxyId);
            database.AddInParameter(dbCommand, "@ProxyId", DbType.Int32, model.ProxyId);
            database.AddInParameter(dbCommand, "@Account", DbType.String, model.Account);
            database.AddInParameter(dbCommand, "@Password", DbType.String, model.Password);
            database.AddInParameter(dbCommand, "@OperatePassword", DbType.String, model.OperatePassword);
            database.AddInParameter(dbCommand, "@QQ", DbType.String, model.QQ);
            database.AddInParameter(dbCommand, "@WeChat", DbType.String, model.WeChat);
            database.AddInParameter(dbCommand, "@RegDate", DbType.DateTime, model.RegDate);
            database.AddInParameter(dbCommand, "@QuotaScore", DbType.Int64, model.QuotaScore);
            database.AddInParameter(dbCommand, "@Authority", DbType.String, model.Authority);
            database.AddInParameter(dbCommand, "@IsEnabled", DbType.Boolean, model.IsEnabled);

            // The IP comes from the caller rather than the model and is stored as the LastIP
            // value.
            database.AddInParameter(dbCommand, "@LastIP", DbType.String, IP);
            database.ExecuteNonQuery(dbCommand);

            // Output values are available only after ExecuteNonQuery; the direct (int) cast throws
            // InvalidCastException if the procedure leaves the parameter as DBNull.
            return (int)database.GetParameterValue(dbCommand, "@OperatorId");
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(SolroMex.Model.Operator model, string IP)
        {
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = database.GetStoredProcCommand(ConfigEngine.Instance().GetSql("Operator", "Operator_UPDATE"));
            database.AddInParameter(dbCommand, "@OperatorId", DbType.Int32, model.OperatorId);
            database.AddInParameter(dbCommand, "@ProxyId", DbType.Int32, model.ProxyId);
            database.AddInParameter(dbCommand, "@Account", DbType.String, model.Account);
            database.AddInParameter(dbCommand, "@Password", DbType.String, model.Password);
            database.AddInParameter(dbCommand, "@OperatePassword", DbType.String, model.OperatePassword);
            database.AddInParameter(dbCommand, "@QQ", DbType.String, model.QQ);
            database.AddInParameter(dbCommand, "@WeChat", DbType.String, model.WeChat);
            database.AddInParameter(dbCommand, "@RegDate", DbType.DateTime, model.RegDate);
            database.AddInParameter(dbCommand, "@QuotaScore", DbType.Int64, model.QuotaScore);
            database.AddInParameter(dbCommand, "@Authority", DbType.String, model.Authority);
            database.AddInParameter(dbCommand, "@IsEnabled", DbType.Boolean, model.IsEnabled);

            database.AddInParameter(dbCommand, "@LastIP", DbType.String, IP);
            // Registers the procedure's RETURN code as an Int16 return-value parameter (nullable,
            // precision and scale 0, no source column).
            database.AddParameter(dbCommand, "@ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);
            database.ExecuteNonQuery(dbCommand);

            // The code's meaning is defined by the procedure; it is handed to the caller
            // unchanged.
            return Convert.ToInt32(database.GetParameterValue(dbCommand, "@ReturnValue").ToString());

        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int OperatorId)
        {
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = database.GetStoredProcCommand(ConfigEngine.Instance().GetSql("Operator", "Operator_DELETE"));
            database.AddInParameter(dbCommand, "@OperatorId", DbType.Int32, OperatorId);

            // The count is whatever the provider reports for the procedure.
            int rows = database.ExecuteNonQuery(dbCommand);
            // Only a positive count means success; 0, or the -1 some providers report when row
            // counting is off, both give false.
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// 得到一个实体对象
        /// </summary>
        public SolroMex.Model.Operator GetModel(int OperatorId)
        {
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = database.GetStoredProcCommand(ConfigEngine.Instance().GetSql("Operator", "Operator_SELECT"));
            database.AddInParameter(dbCommand, "@OperatorId", DbType.Int32, OperatorId);

            // Stays null when the procedure returns no row, so callers must check for null.
            SolroMex.Model.Operator model = null;

            // Disposing the reader closes it and releases the connection the library opened for
            // it.
            using (IDataReader dataReader = database.ExecuteReader(dbCommand))
            {

                // Only the first row is bound; any further rows are ignored.
                if (dataReader.Read())
                {
                    model = ReaderBind(dataReader);
                }
            }
            return model;
        }

        public List<SolroMex.Model.Operator> GetModelList(int ProxyId)
        {
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = database.GetStoredProcCommand(ConfigEngine.Instance().GetSql("Operator", "Operator_SELECT_ALL"));
            database.AddInParameter(dbCommand, "@ProxyId", DbType.Int32, ProxyId);
            List<SolroMex.Model.Operator> modelList = null;
            using (DataSet ds = database.ExecuteDataSet(dbCommand))
            {
                // The list is created whenever a DataSet comes back, so an empty first table
                // yields an empty list, not null.
                if (ds != null)
                {
                    modelList = new List<SolroMex.Model.Operator>();
                }
                // Only the first result table is read.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Rows go through DataRowToModel, whose text-based parsing tolerates column
                    // types that ReaderBind's direct casts would reject.
                    modelList.Add(DataRowToModel(row));
                }
            }
            return modelList;
        }

        /// <summary>
        /// Looks columns up by name; a row lacking any of these columns makes the indexer throw,
        /// while a null row returns a default model.
        /// </summary>
        public Model.Operator DataRowToModel(DataRow row)
        {
            Model.Operator model = new Model.Operator();
            if (row != null)
            {
                // The empty-string test also catches DBNull, whose ToString is "", so a null id
                // leaves OperatorId at its default.
                if (row["OperatorId"] != null && row["OperatorId"].ToString() != "")
                {
                    model.OperatorId = int.Parse(row["OperatorId"].ToString());
                }
                if (row["ProxyId"] != null && row["ProxyId"].ToString() != "")
                {
                    model.ProxyId = int.Parse(row["ProxyId"].ToString());
                }
                // String columns only test for C# null; a DBNull becomes "" through ToString.
                if (row["Account"] != null)
                {
                    model.Account = row["Account"].ToString();
                }
                if (row["Password"] != null)
                {
                    model.Password = row["Password"].ToString();
                }
                if (row["OperatePassword"] != null)
                {
                    model.OperatePassword = row["OperatePassword"].ToString();
                }
                if (row["QQ"] != null)
                {
                    model.QQ = row["QQ"].ToString();
                }
                if (row["WeChat"] != null)
                {
                    model.WeChat = row["WeChat"].ToString();
                }
                if (row["RegDate"] != null && row["RegDate"].ToString() != "")
                {
                    // Parses the text form, so the conversion follows the current culture's date
                    // format.
                    model.RegDate = DateTime.Parse(row["RegDate"].ToString());
                }
                if (row["Authority"] != null)
                {
                    model.Authority = row["Authority"].ToString();
                }
                if (row["IsEnabled"] != null && row["IsEnabled"].ToString() != "")
                {
                    // "1" from a numeric column or "True" from a boolean column both give true;
                    // anything else, such as "0" or "False", gives false.
                    if ((row["IsEnabled"].ToString() == "1") || (row["IsEnabled"].ToString().ToLower() == "true"))
                    {
                        model.IsEnabled = true;
                    }
                    else
                    {
                        model.IsEnabled = false;
                    }
                }
                if (row["QuotaScore"] != null && row["QuotaScore"] != DBNull.Value && row["QuotaScore"].ToString() != "")
                {
                    // Unlike the other numeric fields here, QuotaScore is unboxed directly, so the
                    // column must hold a long; an int value throws InvalidCastException.
                    model.QuotaScore = (long)row["QuotaScore"];
                }
            }
            return model;
        }


        /// <summary>
        /// 得到一个实体对象
        /// </summary>
        public Model.Operator ReaderBind(IDataReader dataReader)
        {
            // Uses direct casts, so column types must match exactly: int for ids, DateTime for
            // RegDate, bool for IsEnabled, long for QuotaScore.
            Model.Operator model = new Model.Operator();
            object obj;

            obj = dataReader["OperatorId"];
            // A DBNull id leaves OperatorId at its default value.
            if (obj != null && obj != DBNull.Value)
            {
                model.OperatorId = (int)obj;
            }

            obj = dataReader["ProxyId"];
            if (obj != null)
            {
                if (obj != DBNull.Value) { model.ProxyId = ((int)obj); }
            }

            // Text columns are not null-checked; DBNull becomes an empty string.
            model.Account = dataReader["Account"].ToString();
            model.Password = dataReader["Password"].ToString();
            model.OperatePassword = dataReader["OperatePassword"].ToString();
            model.QQ = dataReader["QQ"].ToString();

            model.WeChat = dataReader["WeChat"].ToString();

            obj = dataReader["RegDate"];
            if (obj != null && obj != DBNull.Value) { model.RegDate = (DateTime)obj; }

            model.Authority = dataReader["Authority"].ToString();

            obj = dataReader["IsEnabled"];
            if (obj != null && obj != DBNull.Value) { model.IsEnabled = (bool)obj; }

            obj = dataReader["QuotaScore"];
            if (obj != null && obj != DBNull.Value) { model.QuotaScore = (long)obj; }

            return model;
        } 
        #endregion

        /// <summary>
        /// Fills one ProxyOperator from a row carrying both proxy and operator columns: proxy
        /// fields are set through its ProxyInfo view, operator fields directly.
        /// </summary>
        public SolroMex.Model.ProxyOperator ReaderBindToOperator(IDataReader dataReader)
        {
            Model.ProxyOperator model = new Model.ProxyOperator();
            object obj;

            #region proxyinfo
            // Convert.ToInt32 accepts any numeric column type, unlike the direct casts in
            // ReaderBind.
            obj = dataReader["ProxyID"];
            if (obj != null && obj != DBNull.Value)
            {
                (model as Model.ProxyInfo).ProxyID = Convert.ToInt32(obj);
            }

            // The UpDataID column is stored as belongsAgent.
            obj = dataReader["UpDataID"];
            if (obj != null && obj != DBNull.Value) { (model as Model.ProxyInfo).belongsAgent = Convert.ToInt32(obj); }

            (model as Model.ProxyInfo).account = dataReader["account"].ToString();
            (model as Model.ProxyInfo).password = dataReader["password"].ToString();
            (model as Model.ProxyInfo).BankPassword = dataReader["BankPassword"].ToString();
            (model as Model.ProxyInfo).name = dataReader["name"].ToString();
            (model as Model.ProxyInfo).phone = dataReader["phone"].ToString();
            (model as Model.ProxyInfo).qq = dataReader["qq"].ToString();

            obj = dataReader["ProxyLevel"];
            if (obj != null && obj != DBNull.Value)
            {
                (model as Model.ProxyInfo).ProxyLevel = Convert.ToInt32(obj);
            }

            // Score and tax columns go through Convert.ToInt64, so int or long columns both work.
            obj = dataReader["score"];
            if (obj != null && obj != DBNull.Value) { (model as Model.ProxyInfo).score = Convert.ToInt64(obj); }

            obj = dataReader["assignProportion"];
            if (obj != null && obj != DBNull.Value) { (model as Model.ProxyInfo).assignProportion = Convert.ToInt32(obj); }

            obj = dataReader["AllTax"];
            if (obj != null && obj != DBNull.Value) { (model as Model.ProxyInfo).allTax = Convert.ToInt64(obj); }

            obj = dataReader["TmpTax"];
            if (obj != null && obj != DBNull.Value)
            {
                (model as Model.ProxyInfo).tmpTax = Convert.ToInt64(obj);
            }

            obj = dataReader["totalUpScore"];
            if (obj != null && obj != DBNull.Value) { (model as Model.ProxyInfo).totalUpScore = Convert.ToInt64(obj); }

            obj = dataReader["totalDownScore"];
            if (obj != null && obj != DBNull.Value) { (model as Model.ProxyInfo).totalDownScore = Convert.ToInt64(obj); }

            obj = dataReader["freezeState"];
            // freezeState, isOnLine and authority are unboxed directly and must hold booleans, or
            // InvalidCastException is thrown.
            if (obj != null && obj != DBNull.Value) { (model as Model.ProxyInfo).freezeState = (bool)obj; }

            obj = dataReader["registerDate"];
            if (obj != null && obj != DBNull.Value) { (model as Model.ProxyInfo).registerDate = (DateTime)obj; }

            obj = dataReader["isOnLine"];
            if (obj != null && obj != DBNull.Value) { (model as Model.ProxyInfo).isOnLine = (bool)obj; }
            obj = dataReader["authority"];
            // Here authority is a bool on the proxy part, while the operator Authority field in
            // the other binders is a string.
            if (obj != null && obj != DBNull.Value) { (model as Model.ProxyInfo).authority = (bool)obj; }

            obj = dataReader["members"];
            if (obj != null && obj != DBNull.Value) { (model as Model.ProxyInfo).members = Convert.ToInt32(obj); }

            obj = dataReader["activeMembers"];
            if (obj != null && obj != DBNull.Value) { (model as Model.ProxyInfo).activeMembers = Convert.ToInt32(obj); }
            #endregion

            // Unlike the proxy fields above, OperatorId uses a direct cast and must be an int.
            obj = dataReader["OperatorId"];
            if (obj != null && obj != DBNull.Value) { model.OperatorId = (int)obj; }

            // Both "account" above and "Account" here are read; which column each name resolves to
            // depends on the reader's name lookup.
            obj = dataReader["Account"];
            // DBNull goes through ToString and gives an empty string, the same result as the else
            // branch.
            if (obj != null) { model.Account = obj.ToString(); } else { model.Account = string.Empty; }
            obj = dataReader["Password"];
            if (obj != null) { model.Password = obj.ToString(); } else { model.Password = string.Empty; }
            // The OperatePassword column is stored in OPassword.
            model.OPassword = dataReader["OperatePassword"].ToString();

            obj = dataReader["IsEnabled"];
            if (obj != null && obj != DBNull.Value) { model.IsEnabled = (bool)obj; }

            obj = dataReader["QuotaScore"];
            // Convert.ToInt64 accepts int or long, unlike ReaderBind's direct cast.
            if (obj != null && obj != DBNull.Value) { model.QuotaScore = Convert.ToInt64(obj); }

            return model;
        }
        /// <summary>
        /// Calls the login procedure with the name, password and IP, and returns the bound model
        /// plus the procedure's return code through result.
        /// </summary>
        public SolroMex.Model.ProxyOperator ProxyOperatorLogin(string username, string password, string ip, out int result)
        {
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = database.GetStoredProcCommand(ConfigEngine.Instance().GetSql("Operator", "Operator_Login"));
            database.AddInParameter(dbCommand, "@UserName", DbType.String, username);
            database.AddInParameter(dbCommand, "@Password", DbType.String, password);
            database.AddInParameter(dbCommand, "@LastIP", DbType.String, ip);
            // The return value is declared Int32 here, while Update declares its own as Int16.
            database.AddParameter(dbCommand, "@ReturnValue", DbType.Int32, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);
            SolroMex.Model.ProxyOperator model = null;
            // A null model here means the reader returned no row.
            using (IDataReader dataReader = database.ExecuteReader(dbCommand))
            {
                if (dataReader.Read())
                {
                    // The new instance carries no state, so this call behaves the same as one on
                    // the current instance.
                    model = new Operator().ReaderBindToOperator(dataReader);
                }
            }
            // The return value is set once the reader is closed.
            result = Convert.ToInt32(database.GetParameterValue(dbCommand, "@ReturnValue").ToString());
            // Null whenever no row came back, whatever code was placed in result.
            return model;
        }

    }
}
