/*
 * Reads and writes rows of the OperateRecord table through Enterprise Library's Database, creating
 * a new Database from configuration inside each method. Add, Update and Delete build parameterized
 * SQL text and report success as a bool. GetModel and GetListByPage read data, and GetListByPage
 * does so through a stored procedure. Rows become model objects through ReaderBind for data
 * readers and DataRowToModel for DataRows, and both tolerate database nulls. No state is kept
 * between calls, so the methods can be called in any order.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using SolroMex.DBUtility;
using System.Data;

namespace SolroMex.DAL
{
	public  class OperateRecord
	{
		
		public OperateRecord()
		{}
		#region  BasicMethod

		public bool Add(SolroMex.Model.OperateRecord model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into OperateRecord(");
			strSql.Append("userId,operateType,operateContent,operateIp,beOperatePerson)");
			strSql.Append(" values (");
			strSql.Append("@userId,@operateType,@operateContent,@operateIp,@beOperatePerson)");
			strSql.Append(";select @@IDENTITY");

            Database database = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(dbCommand, "@userId", DbType.Int32, model.userId);
            database.AddInParameter(dbCommand, "@operateType", DbType.String, model.operateType);
            database.AddInParameter(dbCommand, "@operateContent", DbType.String, model.operateContent);
            // operateIp is sent as a non-Unicode AnsiString, while the other text fields are sent
            // as Unicode String.
            database.AddInParameter(dbCommand, "@operateIp", DbType.AnsiString, model.operateIp);
            database.AddInParameter(dbCommand, "@beOperatePerson", DbType.String, model.beOperatePerson);
            database.AddInParameter(dbCommand, "@operateTime", DbType.DateTime, model.operateTime);
            object obj = database.ExecuteScalar(dbCommand);
			if (!int.TryParse(obj.ToString( ), out int result))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Rewrites every column except operateTime on all rows whose operateTime equals the
		/// model's, so operateTime serves as the match key. Several rows with the same time would
		/// all be changed.
		/// </summary>
		public bool Update(SolroMex.Model.OperateRecord model)
		{
			StringBuilder strSql=new StringBuilder();
            strSql.Append("update OperateRecord set ");
			strSql.Append("userId=@userId,");
			strSql.Append("operateType=@operateType,");
			strSql.Append("operateContent=@operateContent,");
			strSql.Append("operateIp=@operateIp,");
			strSql.Append("beOperatePerson=@beOperatePerson");
            strSql.Append(" where operateTime=@operateTime");

            Database database = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(dbCommand, "@userId", DbType.Int32, model.userId);
            database.AddInParameter(dbCommand, "@operateType", DbType.String, model.operateType);
            database.AddInParameter(dbCommand, "@operateContent", DbType.String, model.operateContent);
            database.AddInParameter(dbCommand, "@operateIp", DbType.AnsiString, model.operateIp);
            database.AddInParameter(dbCommand, "@beOperatePerson", DbType.String, model.beOperatePerson);
            database.AddInParameter(dbCommand, "@operateTime", DbType.DateTime, model.operateTime);
            int rowsAffected = database.ExecuteNonQuery(dbCommand);
			
			// True when at least one row matched and changed; false when no row had that
			// operateTime.
			if (rowsAffected>0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool Delete()
		{
            StringBuilder strSql = new StringBuilder();
			strSql.Append("delete from OperateRecord where operateTime=@operateTime");
          
            Database database = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand(strSql.ToString());
            int rowsAffected = database.ExecuteNonQuery(dbCommand);
			// True only when the statement removed at least one row.
			if (rowsAffected>0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

        /// <summary>
        /// Runs the select and binds only the first row the reader yields, through ReaderBind. The
        /// result is null when the query returns no rows.
        /// </summary>
        public SolroMex.Model.OperateRecord GetModel()
		{
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  userId,operateType,operateContent,operateIp,beOperatePerson,operateTime from OperateRecord ");

            Database database = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand(strSql.ToString());
	
			SolroMex.Model.OperateRecord     model=null;
            // The using block closes the reader before the model is returned, so ReaderBind must
            // finish reading while the reader is still open.
            using (IDataReader dataReader = database.ExecuteReader(dbCommand))
            {
                if (dataReader.Read())
                {
                    model = ReaderBind(dataReader);
                }

            }
			return model;
		}

		public SolroMex.Model.OperateRecord     DataRowToModel(System.Data.DataRow row)
		{
			SolroMex.Model.OperateRecord     model=new SolroMex.Model.OperateRecord    ();
			// A null row yields a new model with all default values instead of null.
			if (row!=null)
			{
				// The empty-string test matters because a DBNull value turns into "" through
				// ToString, which int.Parse would reject. Such a column leaves userId at its
				// default of 0.
				if(row["userId"]!=null && row["userId"].ToString()!="")
				{
					model.userId=int.Parse(row["userId"].ToString());
				}
				// A DBNull text column passes this null check and becomes "", so when the row has
				// the column, the string field gets a value.
				if(row["operateType"]!=null)
				{
					model.operateType=row["operateType"].ToString();
				}
				if(row["operateContent"]!=null)
				{
					model.operateContent=row["operateContent"].ToString();
				}
				if(row["operateIp"]!=null)
				{
					model.operateIp=row["operateIp"].ToString();
				}
				if(row["beOperatePerson"]!=null)
				{
					model.beOperatePerson=row["beOperatePerson"].ToString();
				}
				if(row["operateTime"]!=null && row["operateTime"].ToString()!="")
				{
					model.operateTime=DateTime.Parse(row["operateTime"].ToString());
				}
			}
			return model;
		}

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetListByPage(int proxyId, string startTime, string endTime, string operateType, int startIndex, int endIndex, int doCount)
        {
            // Hands the filters and the startIndex to endIndex range straight to the stored
            // procedure and returns every result set it produces as one DataSet. This method does
            // no paging or filtering itself.
            Database database = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand dbCommand = database.GetStoredProcCommand("udp_QN_Web_GetOperateRecordListByPaging");
            database.AddInParameter(dbCommand, "proxyId", DbType.Int32, proxyId);
            // startTime and endTime arrive as strings but are declared as DateTime, so they must
            // be text the provider can convert to a date when the command runs.
            database.AddInParameter(dbCommand, "startTime", DbType.DateTime, startTime);
            database.AddInParameter(dbCommand, "endTime", DbType.DateTime, endTime);
            database.AddInParameter(dbCommand, "operateType", DbType.AnsiString, operateType);
            database.AddInParameter(dbCommand, "startIndex", DbType.Int32, startIndex);
            database.AddInParameter(dbCommand, "endIndex", DbType.Int32, endIndex);
            database.AddInParameter(dbCommand, "doCount", DbType.Int32, doCount);
            return database.ExecuteDataSet(dbCommand);
        }

        /// <summary>
		/// 得到一个对象实体
		/// </summary>
        public SolroMex.Model.OperateRecord ReaderBind(IDataReader dataReader)
		{
            // Only userId and operateTime are checked for DBNull because they are value types. The
            // text columns go through ToString, which turns DBNull into "".
            SolroMex.Model.OperateRecord model = new SolroMex.Model.OperateRecord();
            object obj;
            obj = dataReader["userId"];
            if (obj != null && obj != DBNull.Value)
            {
                model.userId = Convert.ToInt32(obj);
            }
            model.operateType = dataReader["operateType"].ToString();
            model.operateContent = dataReader["operateContent"].ToString();
            model.operateIp = dataReader["operateIp"].ToString();
            model.beOperatePerson = dataReader["beOperatePerson"].ToString();
            obj = dataReader["operateTime"];
            if (obj != null && obj != DBNull.Value)
            {
                // The direct cast expects the column to come back as a DateTime, which holds for a
                // datetime column. Any other column type would throw InvalidCastException.
                model.operateTime = (DateTime)obj;
            }
            return model;
		}
		#endregion  BasicMethod
	}
}
