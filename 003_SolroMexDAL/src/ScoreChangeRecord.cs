/*
 * Reads and writes rows of the ScoreChangeRecord table through the Enterprise Library Database
 * object returned by DatabaseFactory.CreateDatabase(). Each method creates its own Database and
 * command, so calls share no state and need no set order. Lookups bind the ID as a parameter.
 * GetModel maps its first result row through ReaderBind. DataRowToModel does the same
 * column-to-property mapping for a DataRow taken from a DataSet.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using SolroMex.DBUtility;
namespace SolroMex.DAL
{
	/// <summary>
	/// 数据访问类:ScoreChangeRecord
	/// </summary>
	public class ScoreChangeRecord
	{
		public ScoreChangeRecord()
		{}

		#region  BasicMethod

		/// <summary>
		/// 得到最大ID
		/// </summary>
		public int GetMaxId()
		{
			string strSql = "select max(ID) from ScoreChangeRecord";
			Database database = DatabaseFactory.CreateDatabase();
			object obj = database.ExecuteScalar(CommandType.Text, strSql);
			// With no rows, max(ID) yields DBNull rather than null, so both branches return 1. A
			// table whose highest ID is 57 returns 57, not 58.
			if (obj == null)
			{
				return 1;
			}
			else
			{
				if (obj == DBNull.Value)
					return 1;
				else
					return int.Parse(obj.ToString());
			}
		}
		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(int ID)
		{
			int result = 0; 
			Database database = DatabaseFactory.CreateDatabase();
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select ID from ScoreChangeRecord");
			strSql.Append(" where ID=@ID");
			DbCommand cmd = database.GetSqlStringCommand(strSql.ToString());
			database.AddInParameter(cmd, "ID", DbType.Int32, ID);
			object obj = database.ExecuteScalar(cmd); 
			// The query returns the matched ID, or nothing when no row matches. A match on ID 12
			// gives result 12 and true. No row leaves result at 0 and gives false.
			if(!object.Equals(obj,null) && !object.Equals(obj,System.DBNull.Value))
			{  result = int.Parse(obj.ToString()); }
			if (result == 0) { return false; } else { return true; }
		}
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(SolroMex.Model.ScoreChangeRecord model)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("INSERT INTO ScoreChangeRecord (");
            sb.Append("Type");
			sb.Append(",SrcScore");
			sb.Append(",Operator");
			sb.Append(",Operate");
			sb.Append(",ChangeScore");
			sb.Append(",Target");
			sb.Append(",CreateTime");
			sb.Append(")");
			sb.Append(" values (");
			sb.Append("@Type");
			sb.Append(",@SrcScore");
			sb.Append(",@Operator");
			sb.Append(",@Operate");
			sb.Append(",@ChangeScore");
			sb.Append(",@Target");
			sb.Append(",@CreateTime");
			sb.Append(") ");
            // The trailing select runs in the same batch and scope as the insert, so ExecuteScalar
            // returns the identity value just generated for this row.
            sb.Append(";select SCOPE_IDENTITY()");
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand cmd = database.GetSqlStringCommand(sb.ToString());
			// Parameters are bound by name, so adding them in an order different from the column
			// list does not change which value goes to which column.
			database.AddInParameter(cmd,"ChangeScore",DbType.Int32,model.ChangeScore);
			database.AddInParameter(cmd,"SrcScore",DbType.Int32,model.SrcScore);
			database.AddInParameter(cmd,"Operator",DbType.Int32,model.Operator);
			database.AddInParameter(cmd,"Target",DbType.Int32,model.Target);
			database.AddInParameter(cmd,"Operate",DbType.Int32,model.Operate);
			database.AddInParameter(cmd,"Type",DbType.Int32,model.Type);
            database.AddInParameter(cmd, "CreateTime", DbType.DateTime, model.CreateTime);
            object obj = database.ExecuteScalar(cmd);
            int result;
            // SCOPE_IDENTITY comes back as a numeric object whose text, such as "42", parses to
            // 42. Any text that does not parse as an int makes the method return 0 instead of an
            // ID.
            if (int.TryParse(obj.ToString(), out result))
            {
                return result;
            }
            return 0;
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public SolroMex.Model.ScoreChangeRecord GetModel(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  ID,Type,SrcScore,Operator,Operate,ChangeScore,Target,CreateTime ");
			strSql.Append(" from ScoreChangeRecord ");
			strSql.Append(" where ID=@ID");
            Database database = null;

            database = DatabaseFactory.CreateDatabase();

            DbCommand cmd = database.GetSqlStringCommand(strSql.ToString());
			database.AddInParameter(cmd, "ID", DbType.Int32, ID);
			SolroMex.Model.ScoreChangeRecord model=null;
				// The using block disposes the reader, and with it the connection behind it, once
				// mapping is done. Only the first row is read, and model stays null when no record
				// has this ID.
				using (IDataReader dataReader = database.ExecuteReader(cmd))
				{
					if (dataReader.Read())
					{
						model=ReaderBind(dataReader);
					}
				}
				return model;
		}

        public SolroMex.Model.ScoreChangeRecord DataRowToModel(DataRow row)
		{
            SolroMex.Model.ScoreChangeRecord model = new SolroMex.Model.ScoreChangeRecord();
            if (row != null)
            {
                // DBNull.ToString() is an empty string, so this test skips NULL columns and leaves
                // the model's default value. Every column named here must exist in the row's
                // table, or the indexer throws.
                if (row["ID"] != null && row["ID"].ToString() != "")
                {
                    model.ID = int.Parse(row["ID"].ToString());
                }
				if(row["Type"]!=null && row["Type"].ToString()!="")
				{
					model.Type=int.Parse(row["Type"].ToString());
				}
				if(row["SrcScore"]!=null && row["SrcScore"].ToString()!="")
				{
					// SrcScore and ChangeScore are parsed as long, while the other numeric columns
					// go through int.Parse. The value is round-tripped through its string form, so
					// the text must parse in the current culture.
					model.SrcScore=long.Parse(row["SrcScore"].ToString());
				}
				if(row["Operator"]!=null && row["Operator"].ToString()!="")
				{
					model.Operator=int.Parse(row["Operator"].ToString());
				}
				if(row["Operate"]!=null && row["Operate"].ToString()!="")
				{
					model.Operate=int.Parse(row["Operate"].ToString());
				}
				if(row["ChangeScore"]!=null && row["ChangeScore"].ToString()!="")
				{
					model.ChangeScore=long.Parse(row["ChangeScore"].ToString());
				}
				if(row["Target"]!=null && row["Target"].ToString()!="")
				{
					model.Target=int.Parse(row["Target"].ToString());
				}
				if(row["CreateTime"]!=null && row["CreateTime"].ToString()!="")
				{
					model.CreateTime=DateTime.Parse(row["CreateTime"].ToString());
				}
			}
			return model;
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public SolroMex.Model.ScoreChangeRecord ReaderBind(IDataReader dataReader)
		{
            SolroMex.Model.ScoreChangeRecord model = new SolroMex.Model.ScoreChangeRecord();
            object obj; 
				// The caller must already have called Read() so the reader sits on a row. Every
				// column is looked up by name, so the select list must include all eight. Unlike
				// DataRowToModel, this converts the stored values directly instead of reparsing
				// their text.
				obj = dataReader["ID"];
				if(obj != null && obj != DBNull.Value)
				{
					model.ID=Convert.ToInt32(obj);
				}
				obj = dataReader["Type"];
				if(obj != null && obj != DBNull.Value)
				{
					model.Type=Convert.ToInt32(obj);
				}
				obj = dataReader["SrcScore"];
				if(obj != null && obj != DBNull.Value)
				{
					model.SrcScore=Convert.ToInt64(obj);
				}
				obj = dataReader["Operator"];
				if(obj != null && obj != DBNull.Value)
				{
					model.Operator=Convert.ToInt32(obj);
				}
				obj = dataReader["Operate"];
				if(obj != null && obj != DBNull.Value)
				{
					model.Operate=Convert.ToInt32(obj);
				}
				obj = dataReader["ChangeScore"];
				if(obj != null && obj != DBNull.Value)
				{
					model.ChangeScore=Convert.ToInt64(obj);
				}
				obj = dataReader["Target"];
				if(obj != null && obj != DBNull.Value)
				{
					model.Target=Convert.ToInt32(obj);
				}
				obj = dataReader["CreateTime"];
				if(obj != null && obj != DBNull.Value)
				{
					model.CreateTime=Convert.ToDateTime(obj);
				}
			return model;
		}

		#endregion  BasicMethod
	}
}
