/*
 * Reads one system status record from the Co_SystemStatusInfo table by StatusName and maps its
 * columns onto the model. GetModel runs a parameterized query on the default Enterprise Library
 * database and passes the first row to ReaderBind. DataRowToModel does the same mapping for a
 * DataRow.
 */
using System;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using SolroMex.Model;

namespace SolroMex.DAL
{
	public class SystemStatusInfo
	{
		public SystemStatusInfo()
		{
		}
		public SolroMex.Model.SystemStatusInfo GetModel(string StatusName)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append(@"select StatusName,StatusValue,StatusString,StatusTip,StatusDescription from Co_SystemStatusInfo ");
			strSql.Append("where StatusName=@StatusName ");
			Database db = DatabaseFactory.CreateDatabase();
			DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
			db.AddInParameter(dbCommand, "StatusName", DbType.String, StatusName);

			// Stays null when no row matches. Only the first matching row is read.
			SolroMex.Model.SystemStatusInfo model = null;
			using (IDataReader dataReader = db.ExecuteReader(dbCommand))
			{
				if (dataReader.Read())
				{
					model = ReaderBind(dataReader);
				}
			}
			return model;
		}
	
		public SolroMex.Model.SystemStatusInfo DataRowToModel(DataRow row)
		{
			SolroMex.Model.SystemStatusInfo model = new SolroMex.Model.SystemStatusInfo();
			if (row != null)
			{
				if (row["StatusName"] != null)
				{
					model.StatusName = row["StatusName"].ToString();
				}
				// A DBNull value prints as an empty string, so this check skips nulls. Non-numeric
				// text makes int.Parse throw.
				if (row["StatusValue"] != null && row["StatusValue"].ToString() != "")
				{
					model.StatusValue = int.Parse(row["StatusValue"].ToString());
				}
				if (row["StatusString"] != null)
				{
					model.StatusString = row["StatusString"].ToString();
				}
				if (row["StatusTip"] != null)
				{
					model.StatusTip = row["StatusTip"].ToString();
				}
				if (row["StatusDescription"] != null)
				{
					model.StatusDescription = row["StatusDescription"].ToString();
				}
			}
			return model;
		}

		public SolroMex.Model.SystemStatusInfo ReaderBind(IDataReader dataReader)
		{
			SolroMex.Model.SystemStatusInfo model = new SolroMex.Model.SystemStatusInfo();
			object obj;
			// DBNull text columns become empty strings through ToString rather than null.
			model.StatusName = dataReader["StatusName"].ToString();
			obj = dataReader["StatusValue"];
			if (obj != null && obj != DBNull.Value)
			{
				// Unboxing needs the column to hold an Int32. On DBNull, StatusValue is left
				// unset.
				model.StatusValue = (int)obj;
			}
			model.StatusString = dataReader["StatusString"].ToString();
			model.StatusTip = dataReader["StatusTip"].ToString();
			model.StatusDescription = dataReader["StatusDescription"].ToString();
			return model;
		}
	}
}
