/*
 * Reads and writes member records and runs the agent, game-user, score and ranking queries behind
 * them. Methods either build SQL text or call a named stored procedure through an Enterprise
 * Library Database, bind typed parameters, execute, and return a bool, an int status, a model or a
 * DataSet. The class holds no state: each call gets its own Database from
 * DatabaseFactory.CreateDatabase(), so calls are independent and can come in any order.
 * Reader-mapping helpers turn the current reader row into Members, TUsers or GameUserScore objects
 * for the single-record lookups. Most procedure-based writes return the procedure's RETURN status,
 * read from an @ReturnValue parameter after ExecuteNonQuery.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using SolroMex.Model;
namespace SolroMex.DAL
{
	/// <summary>
	/// 数据访问类:Members
	/// </summary>
	public class Members
	{
		/// <summary>
		/// Sets up nothing, because every method creates its own Database, so an instance can be
		/// created and thrown away freely.
		/// </summary>
		public Members()
		{}
		#region  BasicMethod
        /// <summary>
		/// 得到最大ID
		/// </summary>
		public int GetMaxId()
		{
		    // Returns the current largest ID as it stands, not that value plus one: with IDs 3, 9
		    // and 41 stored, the result is 41.
		    string strSql="select max(ID) from Web_Members ";
            object obj = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase().ExecuteScalar(System.Data.CommandType.Text,strSql);
            // max() over an empty table still yields one row holding NULL, which arrives as
            // DBNull.Value; that case returns 1.
            if (obj == null || obj == System.DBNull.Value)
            {
                return 1;
            }
            else
            {
                // The value goes through its text form, so an ID outside the int range makes
                // int.Parse throw.
                return int.Parse(obj.ToString());
            }
		}

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(int UserID)
		{
            // count(1) returns one row even when nothing matches, so the answer comes from the
            // count: 0 gives false, and any positive count gives true, including 2 when the UserID
            // is stored twice.
            Microsoft.Practices.EnterpriseLibrary.Data.Database database = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from Web_Members where UserID=@UserID ");
            DbCommand cmd = database.GetSqlStringCommand(strSql.ToString());
			database.AddInParameter(cmd, "@UserID", DbType.Int32,UserID);
            object obj = database.ExecuteScalar(cmd);
			if ((Object.Equals(obj, null)) || (Object.Equals(obj, System.DBNull.Value)))
			{
				return false;
			}
			else
			{
                int cmdresult = int.Parse(obj.ToString());
                if (cmdresult == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
			}
		}
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string username)
        {
            // Checks by UserName with the same counting rule as the UserID overload. The name is
            // sent as a parameter, so its text is compared as given and never becomes part of the
            // SQL.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from Web_Members where UserName=@UserName ");
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@UserName", DbType.String, username);
            object obj = db.ExecuteScalar(cmd);
            if ((Object.Equals(obj, null)) || (Object.Equals(obj, System.DBNull.Value)))
            {
                return false;
            }
            else
            {
                int cmdresult = int.Parse(obj.ToString());
                if (cmdresult == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(SolroMex.Model.Members model)
		{
            // Inserts one row of twelve columns. UserID comes from the model, so the caller
            // chooses the key; the trailing select @@IDENTITY returns the identity value produced
            // by this insert's session.
            StringBuilder strSql = new StringBuilder(); 
            strSql.Append("insert into Web_Members(");
            strSql.Append("UserID,allTax,tmpTax,allRebate,totalUpScore,totalDownScore,totalWin,belongsAgent,OtherOperator,RecommendUserId,RecommendUserType,RecommendUserName)");
            strSql.Append(" values (");
            strSql.Append("@UserID,@allTax,@tmpTax,@allRebate,@totalUpScore,@totalDownScore,@totalWin,@belongsAgent,@OtherOperator,@RecommendUserId,@RecommendUserType,@RecommendUserName)");
            strSql.Append(";select @@IDENTITY");
			// Each AddInParameter name has to match a placeholder in the text above; the order of
			// the AddInParameter calls does not need to follow the column list.
			Microsoft.Practices.EnterpriseLibrary.Data.Database database= Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            DbCommand cmd = database.GetSqlStringCommand(strSql.ToString());
				database.AddInParameter(cmd, "@UserID", DbType.Int32,model.UserID);
				database.AddInParameter(cmd, "@allTax", DbType.Int32,model.allTax);
				database.AddInParameter(cmd, "@tmpTax", DbType.Int32,model.tmpTax);
				database.AddInParameter(cmd, "@allRebate", DbType.Int32,model.allRebate);
				// The three score totals are bound as 64-bit values, while the tax, rebate and
				// agent fields are bound as 32-bit.
				database.AddInParameter(cmd, "@totalUpScore", DbType.Int64,model.totalUpScore);
				database.AddInParameter(cmd, "@totalDownScore", DbType.Int64,model.totalDownScore);
				database.AddInParameter(cmd, "@totalWin", DbType.Int64,model.totalWin);
				database.AddInParameter(cmd, "@belongsAgent", DbType.Int32,model.belongsAgent);
				database.AddInParameter(cmd, "@OtherOperator", DbType.String,model.OtherOperator);
				database.AddInParameter(cmd, "@RecommendUserId", DbType.Int32,model.RecommendUserId);
				database.AddInParameter(cmd, "@RecommendUserType", DbType.Int32,model.RecommendUserType);
				database.AddInParameter(cmd, "@RecommendUserName", DbType.String,model.RecommendUserName);
                // The insert produces no result set, so the first value ExecuteScalar sees is the
                // one from the trailing select.
                object obj = database.ExecuteScalar(cmd);
                int id = 0;
                // Success is judged only by whether that scalar parses as an int; the parsed id
                // itself is thrown away.
                if (int.TryParse(obj.ToString(), out id))
                {
                    return true;
                }
                else
                {
                    return false;
                }
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(SolroMex.Model.Members model)
		{
            // Overwrites every column except UserID with the model's values, keyed by UserID.
            // Fields the caller never set still replace the stored values with whatever the model
            // holds.
            StringBuilder strSql = new StringBuilder(); 
            strSql.Append("update Web_Members set ");
			strSql.Append("allRebate=@allRebate,");
			strSql.Append("allTax=@allTax,");
			strSql.Append("tmpTax=@tmpTax,");
			strSql.Append("totalUpScore=@totalUpScore,");
			strSql.Append("totalDownScore=@totalDownScore,");
			strSql.Append("totalWin=@totalWin,");
			strSql.Append("belongsAgent=@belongsAgent,");
			strSql.Append("OtherOperator=@OtherOperator,");
			strSql.Append("RecommendUserId=@RecommendUserId,");
			strSql.Append("RecommendUserType=@RecommendUserType,");
			strSql.Append("RecommendUserName=@RecommendUserName");
			strSql.Append(" where UserID=@UserID ");
			Microsoft.Practices.EnterpriseLibrary.Data.Database database= Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            DbCommand cmd = database.GetSqlStringCommand(strSql.ToString());
			database.AddInParameter(cmd, "@UserID", DbType.Int32,model.UserID);
			database.AddInParameter(cmd, "@allTax", DbType.Int32,model.allTax);
			database.AddInParameter(cmd, "@tmpTax", DbType.Int32,model.tmpTax);
			database.AddInParameter(cmd, "@allRebate", DbType.Int32,model.allRebate);
			database.AddInParameter(cmd, "@totalUpScore", DbType.Int64,model.totalUpScore);
			database.AddInParameter(cmd, "@totalDownScore", DbType.Int64,model.totalDownScore);
			database.AddInParameter(cmd, "@totalWin", DbType.Int64,model.totalWin);
			database.AddInParameter(cmd, "@belongsAgent", DbType.Int32,model.belongsAgent);
			database.AddInParameter(cmd, "@OtherOperator", DbType.String,model.OtherOperator);
			database.AddInParameter(cmd, "@RecommendUserId", DbType.Int32,model.RecommendUserId);
			database.AddInParameter(cmd, "@RecommendUserType", DbType.Int32,model.RecommendUserType);
			database.AddInParameter(cmd, "@RecommendUserName", DbType.String,model.RecommendUserName);
			// The affected-row count is 0 when no row has that UserID, which gives false; one or
			// more matched rows give true.
			int rows=database.ExecuteNonQuery(cmd);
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
		/// 删除一条数据
		/// </summary>
		public bool Delete(int UserID)
		{
			
			// Deletes by UserID; false means no row matched, not that an error occurred, because
			// errors surface as exceptions from ExecuteNonQuery.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from Web_Members ");
			strSql.Append(" where UserID=@UserID ");
			Microsoft.Practices.EnterpriseLibrary.Data.Database database= Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            DbCommand cmd = database.GetSqlStringCommand(strSql.ToString());
			database.AddInParameter(cmd, "@UserID", DbType.Int32,UserID);
			int rows=database.ExecuteNonQuery(cmd);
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
		/// 批量删除数据
		/// </summary>
		public bool DeleteList(string UserIDlist )
		{
			// Keeps only the comma-separated tokens that parse as integers and writes each one
			// back from the parsed value. Example: " 3, x,7,,-2" gives 3, 7 and -2, producing
			// "where UserID in (3,7,-2)".
			var ids = new List<string>();
			foreach (string id in (UserIDlist ?? "").Split(','))
			{
				int value;
				// Trim lets spaces around the commas pass; text such as "x" or an empty token
				// between two commas is dropped without notice.
				if (int.TryParse(id.Trim(), out value))
				{
					ids.Add(value.ToString());
				}
			}
			// A null, empty or entirely non-numeric list returns false before any database work.
			if (ids.Count == 0)
			{
				return false;
			}
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from Web_Members ");
			strSql.Append(" where UserID in ("+string.Join(",", ids.ToArray()) + ")  ");
			// Runs through DbHelperSQL.ExecuteSql instead of the Enterprise Library Database used
			// elsewhere; any positive value it returns counts as success.
			int rows=SolroMex.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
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
		/// 得到一个对象实体
		/// </summary>
		public SolroMex.Model.Members GetModel(int UserID)
		{
			
			// Reads at most one row for the UserID and maps it with ReaderBind; when no row
			// exists, the result stays null.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 * from Web_Members ");
			strSql.Append(" where UserID=@UserID ");
			Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
			db.AddInParameter(cmd, "@UserID", DbType.Int32,UserID);
            SolroMex.Model.Members model=null;
			using (IDataReader dataReader = db.ExecuteReader(cmd))
			{
				if(dataReader.Read())
				{
					model=ReaderBind(dataReader);
				}
				// Returning inside the using block still disposes the reader, after the model has
				// already been filled.
				return model;
			}
		}
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SolroMex.Model.Members GetModel(string UserName)
        {

            // Looks up by UserName in the Web_view_Members view rather than the table, so
            // ReaderBind needs that view to expose every column it reads by name. Returns null
            // when no row matches.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  top 1 * from Web_view_Members ");
            strSql.Append(" where UserName=@UserName ");
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@UserName", DbType.String, UserName);
            SolroMex.Model.Members model = null;
            using (IDataReader dataReader = db.ExecuteReader(cmd))
            {
                if (dataReader.Read())
                {
                    model = ReaderBind(dataReader);
                }
                return model;
            }
        }
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public SolroMex.Model.Members DataRowToModel(DataRow row)
		{
			// Builds a Members object from a DataRow column by column and sets a field only when
			// its cell has non-empty text. A null row returns a fresh, unfilled model rather than
			// null, and a missing column makes the row indexer throw.
			SolroMex.Model.Members model=new SolroMex.Model.Members();
			if (row != null)
			{
                // A DataRow cell holding a database NULL contains DBNull.Value, whose text is
                // empty, so the empty-text test is what skips NULLs. Example: a NULL allTax leaves
                // model.allTax at its default.
                if (row[ "UserID" ] != null && row[ "UserID" ].ToString() != "")
				{
                    // int.Parse reads the cell's text form, so a value with a fractional part or
                    // one outside the int range throws FormatException or OverflowException.
                    model.UserID = int.Parse(row[ "UserID" ].ToString());
				}
                if (row[ "allTax" ] != null && row[ "allTax" ].ToString() != "")
				{
                    model.allTax = int.Parse(row[ "allTax" ].ToString());
				}
                if (row[ "tmpTax" ] != null && row[ "tmpTax" ].ToString() != "")
				{
                    model.tmpTax = int.Parse(row[ "tmpTax" ].ToString());
				}
                if (row[ "allRebate" ] != null && row[ "allRebate" ].ToString() != "")
				{
                    model.allRebate = int.Parse(row[ "allRebate" ].ToString());
				}
                if (row[ "totalUpScore" ] != null && row[ "totalUpScore" ].ToString() != "")
				{
                    // The score totals are parsed as long, matching the 64-bit binding used by Add
                    // and Update.
                    model.totalUpScore = long.Parse(row[ "totalUpScore" ].ToString());
				}
                if (row[ "totalDownScore" ] != null && row[ "totalDownScore" ].ToString() != "")
				{
                    model.totalDownScore = long.Parse(row[ "totalDownScore" ].ToString());
				}
                if (row[ "totalWin" ] != null && row[ "totalWin" ].ToString() != "")
				{
                    model.totalWin = long.Parse(row[ "totalWin" ].ToString());
				}
                if (row[ "belongsAgent" ] != null && row["belongsAgent"].ToString() != "")
				{
                    model.belongsAgent = int.Parse(row[ "belongsAgent" ].ToString());
				}
                // Only a true null is skipped here, so a database NULL becomes the empty string
                // instead of leaving the field unset.
                if (row[ "OtherOperator" ] != null)
				{
                    model.OtherOperator = row[ "OtherOperator" ].ToString();
				}
                if (row[ "RecommendUserId" ] != null && row[ "RecommendUserId" ].ToString() != "")
				{
                    model.RecommendUserId = int.Parse(row[ "RecommendUserId" ].ToString());
				}
                if (row[ "RecommendUserType" ] != null && row[ "RecommendUserType" ].ToString() != "")
				{
                    model.RecommendUserType = int.Parse(row[ "RecommendUserType" ].ToString());
				}
                if (row[ "RecommendUserName" ] != null)
				{
                    model.RecommendUserName = row[ "RecommendUserName" ].ToString();
				}
			}
			return model;
		}

		/// <summary>
		/// 获取记录总数
		/// </summary>
		public int GetRecordCount(string strWhere)
		{
			// strWhere is appended verbatim after WHERE, and blank or whitespace-only text means
			// no filter. A null strWhere throws at Trim. The count comes from the Web_view_Members
			// view, while GetListByPage numbers rows of the Web_Members table.
			StringBuilder strSql=new StringBuilder();
            strSql.Append("select count(1) FROM Web_view_Members ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
            // count(1) always returns one value, so the null branch gives 0 only if no value comes
            // back at all.
            object obj = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase().ExecuteScalar(CommandType.Text, strSql.ToString());
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(obj);
            }
		}
		/// <summary>
		/// 分页获取数据列表
		/// </summary>
		public DataSet GetListByPage(string strWhere, string orderby, int startIndex, int endIndex)
		{
			// Numbers the filtered Web_Members rows from 1 with ROW_NUMBER and keeps those whose
			// number is between startIndex and endIndex, both ends included. Example: startIndex
			// 11 and endIndex 20 return the second page of ten.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("SELECT * FROM ( ");
            strSql.Append("SELECT ROW_NUMBER() OVER (");
			// The caller's orderby is prefixed with "T.", so "allTax desc" becomes "order by
			// T.allTax desc". Empty text falls back to newest UserID first, and a null orderby
			// throws at Trim.
			if (!string.IsNullOrEmpty(orderby.Trim()))
			{
				strSql.Append("order by T." + orderby );
			}
			else
			{
				strSql.Append("order by T.UserID desc");
			}
            strSql.Append(")AS Row, T.*  from Web_Members T ");
			// strWhere is inserted inside the numbered subquery, so filtering happens before
			// numbering and page boundaries count only the matching rows.
			if (!string.IsNullOrEmpty(strWhere.Trim()))
			{
				strSql.Append(" WHERE " + strWhere);
			}
            strSql.Append(" ) TT");
            strSql.AppendFormat(" WHERE TT.Row between {0} and {1}", startIndex, endIndex);
            return Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase().ExecuteDataSet(CommandType.Text, strSql.ToString());
		}

		/// <summary>
		/// 从DataReader中读取数据为Model实体对象(请在函数内Try..Catch)
		/// </summary>
		public SolroMex.Model.Members ReaderBind(IDataReader dataReader)
		{
			// Maps the reader's current row, so the caller must already have called Read() and got
			// true. Each column is looked up by name and throws if absent. Numeric fields holding
			// DBNull keep their defaults, and Convert accepts any numeric column type instead of
			// requiring an exact match.
			SolroMex.Model.Members model=new SolroMex.Model.Members();
				object obj; 
                obj = dataReader["UserID"];
                if (obj != null && obj != DBNull.Value)
                {
                    model.UserID = Convert.ToInt32(obj);
                }
                obj = dataReader["allTax"];
                if (obj != null && obj != DBNull.Value)
                {
                    model.allTax = Convert.ToInt64(obj);
                }
                obj = dataReader["tmpTax"];
                if (obj != null && obj != DBNull.Value)
                {
                    model.tmpTax = Convert.ToInt64(obj);
                }
                obj = dataReader["allRebate"];
                if (obj != null && obj != DBNull.Value)
                {
                    model.allRebate = Convert.ToInt32(obj);
                }
                obj = dataReader["totalUpScore"];
                if (obj != null && obj != DBNull.Value)
                {
                    model.totalUpScore = Convert.ToInt64(obj);
                }
                obj = dataReader["totalDownScore"];
                if (obj != null && obj != DBNull.Value)
                {
                    model.totalDownScore = Convert.ToInt64(obj);
                }
                obj = dataReader["totalWin"];
                if (obj != null && obj != DBNull.Value)
                {
                    model.totalWin = Convert.ToInt64(obj);
                }
                obj = dataReader["belongsAgent"];
                if (obj != null && obj != DBNull.Value)
                {
                    model.belongsAgent = Convert.ToInt32(obj);
                }
                // ToString turns a database NULL into the empty string, so OtherOperator is never
                // left unset when the column exists.
                model.OtherOperator = dataReader["OtherOperator"].ToString();
                obj = dataReader["RecommendUserId"];
                if (obj != null && obj != DBNull.Value)
                {
                    model.RecommendUserId = Convert.ToInt32(obj);
                }
                obj = dataReader["RecommendUserType"];
                if (obj != null && obj != DBNull.Value)
                {
                    model.RecommendUserType = Convert.ToInt32(obj);
                }
                // RecommendUserName follows the same rule: a NULL becomes "", and only a missing
                // column throws.
                model.RecommendUserName = dataReader["RecommendUserName"].ToString();
			return model;
		}

        /// <summary>
        /// 从DataReader中读取数据为Model实体对象(请在函数内Try..Catch)
        /// </summary>
        public SolroMex.Model.TUsers ReaderBindToGameUser(IDataReader dataReader)
        {
            // Maps a game-user row into TUsers. Unlike ReaderBind, UserId is unboxed with a direct
            // (int) cast, so that column must come back as a 32-bit integer or the cast throws
            // InvalidCastException. Disabled and IsRobot go through Convert and accept any numeric
            // type.
            SolroMex.Model.TUsers model = new SolroMex.Model.TUsers();

            object obj;
            obj = dataReader["UserId"];
            if (obj != null && obj != DBNull.Value)
            {
                model.UserID = (int)obj;
            }
            // The text fields use ToString, so a NULL becomes "" and never null.
            model.UserName = dataReader["UserName"].ToString();
            model.Password = dataReader["Password"].ToString();
            model.BankPassword = dataReader["BankPassword"].ToString();
            obj = dataReader["Disabled"];
            if (obj != null && obj != DBNull.Value)
            {
                model.Disabled = Convert.ToInt32(obj);
            }
            obj = dataReader["IsRobot"];
            if (obj != null && obj != DBNull.Value)
            {
                model.IsRobot = Convert.ToInt32(obj);
            }
            // AgentID is kept as text, whatever numeric type the column has.
            model.AgentID = dataReader["AgentID"].ToString();
            return model;
        }

		/// <summary>
		/// 获得鸡代用户信息
		/// </summary>
        public DataSet GetMemberStat( int proxyId, int proxyLevel, string userName, int userID,  int lowerProxyId,int nullity )
		{         
            // Works in two steps. XGP_GetAgencyAll first returns the agency set under proxyId,
            // then one SELECT filters members against that set. Every optional clause added to the
            // text is matched by a parameter bound under the same condition further down, so
            // placeholders and parameters stay paired.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();

            var proxyIds = new List<int>();

            // Both paths below filter on the agent's tree.
            var dt = db.GetStoredProcCommand("XGP_GetAgencyAll");
            db.AddInParameter(dt, "@UserID", DbType.Int32, proxyId);
            var dr = db.ExecuteDataSet(dt);

            // Each row of the procedure's first result table contributes its UserId. The ids are
            // later written into the SQL text, and since they are ints only digits and commas
            // enter it.
            foreach (System.Data.DataRow item in dr.Tables[0].Rows)
            {
                proxyIds.Add(Convert.ToInt32(item["UserId"].ToString()));
            }

            StringBuilder strSql = new StringBuilder();
            // "where 1=1" lets every later filter begin with " and", whichever of them are
            // present.
            strSql.Append("select u.userid,u.UserName,u.Password,u.GameScore,w.proxylevel,u.ParentUserId,w.belongsAgent,w.allRebate,u.ParentAccount,u.ParentUserId,u.Nullity,u.RegisterDate,u.LockDateTime,u.FreezeType,u.LastLogonDate,u.LastLogonProxyId from Web_view_Members w left join TUsers u on w.userid = u.userid where 1=1");
            // Zero or a negative userID, or a blank userName, means no filter on that field.
            // Example: userID 0 and userName "abc" add only "and u.UserName = @UserName", and only
            // @UserName is bound.
            if (userID > 0)
            {
                strSql.Append(" and u.UserID = @UserID");
            }
            if (!string.IsNullOrWhiteSpace(userName))
            {
                strSql.Append(" and u.UserName = @UserName");
            }
            // A positive lowerProxyId replaces the belongsAgent list with a hierarchical subquery.
            // It walks XGP_Proxys down from that proxy and keeps entries at Level 4 with
            // ProxyStatus 2.
            if (lowerProxyId > 0)
            {
                strSql.Append(" and w.userid in(select ProxyId from XGP_Proxys where Level =4 and ProxyStatus = 2 start with proxyid = @ProxyId connect by prior proxyid = parentid)");
            }
            else
            {
                strSql.Append(string.Format(" and w.belongsAgent in ({0})", string.Join(",", proxyIds.ToArray())));
            }
            // -1 or below means no filter on Nullity, so 0 is a real filter value.
            if (nullity > -1)
            {
                strSql.Append(" and Nullity = @Nullity");
            }
            // UserType, IsRobot and Nullity are unqualified, so the database resolves them against
            // the joined view and table; the fixed filters keep only rows with UserType 1 and
            // IsRobot 0.
            strSql.Append(" and UserType = 1 and IsRobot = 0");
            // This parent filter applies in both branches above, so a member must also have its
            // ParentUserId in the agency set.
            strSql.AppendFormat(" and ParentUserId in ({0})", string.Join(",", proxyIds.ToArray())); // 下线的鸡

            var cmd = db.GetSqlStringCommand(strSql.ToString());
            if (userID > 0)
            {
                db.AddInParameter(cmd, "@UserID", DbType.Int32, userID);
            }
            if (!string.IsNullOrWhiteSpace(userName))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
            }
            if (lowerProxyId > 0)
            {
                db.AddInParameter(cmd, "@ProxyId", DbType.Int32, lowerProxyId);
            }
            if (nullity > -1)
            {
                db.AddInParameter(cmd, "@Nullity", DbType.Int32, nullity);
            }

            return db.ExecuteDataSet(cmd);
		}

        /// <summary>
        /// 鸡代游戏统计
        /// </summary>
        public DataSet GetMemberGameStat(int proxyId, int userid, string userName, int gameId, DateTime beginTime, DateTime endTime)
        {
           // Builds one statement that sums figures from several statistics sources per row.
           // value(x,0) turns a missing figure into 0 before adding, so a WinScore of 500 on one
           // side and NULL on the other gives 500.
           StringBuilder strSql = new StringBuilder();
                strSql.Append(@"select value(grow.ServiceScore,0) + value(trow.ServiceScore,0) + value(brow.RevenueBankGet,0) + value(brow.RevenueBankSet,0) + value(brow.RevenueTransferIn,0) + value(brow.RevenueTransferOut,0) as OtherScore,
                        case when gu.UserName is null then iu.UserName else gu.UserName end UserName, 
                        case when gg.KindName is null then ig.KindName else gg.KindName end KindName,
                        value(grow.recordCount,0) + value(trow.recordCount,0) + value(hbrow.recordCount,0) + value(brow.recordCount,0) as recordCount,
                        value(grow.WinScore,0) + value(trow.WinScore,0) as WinScore,
                        value(grow.RevenueScore,0) + value(trow.Revenue,0) as Revenue,
                        value(grow.RoundCount,0) + value(trow.RoundCount,0) as RoundCount,
                        value(grow.RevenueRateSum,0) + value(trow.RevenueRateSum,0) as RevenueRateSum,
                        value(grow.RewardSum,0)  as RewardSum,

                        value(hbrow.RevenueHongbaoGive,0) + value(hbrow.RevenueHongbaoGet,0) as RevenueHongbao,
                        value(brow.RevenueTax,0) as RevenueTax");
            // The agent set is every UserId reached by walking XGP_Proxys down from @ProxyId, plus
            // @ProxyId itself through the union with dual.
            strSql.Append(@" from (
                        select ps.* from (SELECT DISTINCT UserId FROM XGP_Proxys
                        START WITH ProxyId = @ProxyId
                        CONNECT BY PRIOR ProxyId = ParentId
                        UNION ALL
                        SELECT @ProxyId FROM dual)xp left join Pais_Stat ps on xp.UserId = ps.UserId
                        )stat left join IGameKindItem gg on stat.KindId = gg.JoinID left join TUsers gu on stat.UserId = gu.UserID
                        left join Qipai_Stat qs on xp.UserId = qs.UserId left join IGameKindItem ig on qs.KindId = ig.JoinID left join TUsers iu on qs.UserId = iu.UserID
                        left join THongbao_Stat hbs on xp.UserId = hbs.UserId
                        left join TBankInfo_Stat bs on xp.UserId = bs.UserId
                        where stat.ApplyTime between trunc(@BeginTime) and trunc(@EndTime+1)");
            // Each optional filter below is added to the text and later bound under the same
            // condition; zero or a negative id, or a blank name, adds nothing.
            if (userid > 0)
            {
                strSql.Append(" and stat.userid = @UserID");
            }
            if (!string.IsNullOrWhiteSpace(userName))
            {
                strSql.Append(" and gu.UserName = @UserName");
            }
            if (proxyId > 0)
            {
                strSql.Append(" and xp.UserId = @ProxyId");
            }
            if (gameId > 0)
            {
                strSql.Append(" and gg.KindID = @GameId");
            }
            var database = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            var dc = database.GetSqlStringCommand(strSql.ToString());
            // Both time bounds are always bound, because the range condition is always part of the
            // text.
            database.AddInParameter(dc, "@BeginTime", DbType.DateTime, beginTime);
            database.AddInParameter(dc, "@EndTime", DbType.DateTime, endTime);
            if (userid > 0)
            {
                database.AddInParameter(dc, "@UserID", DbType.Int32, userid);
            }
            if (!string.IsNullOrWhiteSpace(userName))
            {
                database.AddInParameter(dc, "@UserName", DbType.String, userName);
            }
            if (proxyId > 0)
            {
                database.AddInParameter(dc, "@ProxyId", DbType.Int32,proxyId);
            }
            if (gameId > 0)
            {
                database.AddInParameter(dc, "@GameId", DbType.Int32, gameId);
            }
            return database.ExecuteDataSet(dc);
        }

        /// <summary>
        /// 游戏加入
        /// </summary>
        public int AddMemberToGameUser(string UserName, string password, string recommendName, string phone, string qq, int sex, int belongsAgent, string ip, string realName, string handlerUserAccount, string registerMachine)
        {
            // Registers a game user through XGP_AddGameUserV3 and returns the procedure's RETURN
            // status. What each status value means is decided by the procedure; this method only
            // passes it back.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();

            var dbcmd = db.GetStoredProcCommand("XGP_AddGameUserV3");

            db.AddInParameter(dbcmd, "@UserName", DbType.String,UserName);
            db.AddInParameter(dbcmd, "@Password", DbType.String,password);
            db.AddInParameter(dbcmd, "@RecommendName", DbType.String,recommendName);
            db.AddInParameter(dbcmd, "@Phone", DbType.String, phone);
            db.AddInParameter(dbcmd, "@QQ", DbType.String,qq);
            // sex is sent as a 16-bit value even though it arrives as an int.
            db.AddInParameter(dbcmd, "@Sex", DbType.Int16, sex);
            // @Email is always sent as null, so this method never passes an email address.
            db.AddInParameter(dbcmd, "@Email", DbType.String, null);
            db.AddInParameter(dbcmd, "@BelongsAgentId", DbType.Int32, belongsAgent);
            db.AddInParameter(dbcmd, "@IP", DbType.String, ip);
            db.AddInParameter(dbcmd, "@RegisterMachine", DbType.String, registerMachine);
            db.AddInParameter(dbcmd, "@RealName", DbType.String, realName);
            db.AddInParameter(dbcmd, "@HandlerUserAccount", DbType.String, handlerUserAccount);
            // The return-value parameter must be added before execution, and it is read only after
            // ExecuteNonQuery completes. The arguments are size 8, not nullable, precision and
            // scale 0, no source column, default row version and an initial value of 0.
            db.AddParameter(dbcmd, "@ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbcmd);

            // The status goes through its text form into Convert.ToInt16, so the result stays
            // within the short range even though the method returns int.
            return Convert.ToInt16(db.GetParameterValue(dbcmd, "@ReturnValue").ToString());

        }

        /// <summary>
        /// 修改鸡代信息
        /// </summary>
        public int ModifyMemberToGameUser(int ProxyId, int UserId, string password, string realName, string phone, string qq, int NewProxyId, string ip,string handlerUserAccount,string bankPwd)
        {
            // Updates a game user through XGP_ModifyGameUserV3, including an optional move to
            // NewProxyId and a new bank password, and returns the procedure's RETURN status in the
            // same way as AddMemberToGameUser.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();

            var dbcmd = db.GetStoredProcCommand("XGP_ModifyGameUserV3");
            db.AddInParameter(dbcmd, "@ProxyId", DbType.Int32,ProxyId);
            db.AddInParameter(dbcmd, "@UserId", DbType.Int32,UserId);
            db.AddInParameter(dbcmd, "@Password", DbType.String,password);
            db.AddInParameter(dbcmd, "@RealName", DbType.String, realName);
            db.AddInParameter(dbcmd, "@Phone", DbType.String, phone);
            db.AddInParameter(dbcmd, "@QQ", DbType.String, qq);
            db.AddInParameter(dbcmd, "@NewProxyId", DbType.Int32, NewProxyId);
            db.AddInParameter(dbcmd, "@IP", DbType.String,ip);
            db.AddInParameter(dbcmd, "@HandlerUserAccount", DbType.String, handlerUserAccount);
            db.AddInParameter(dbcmd, "@BankPassword", DbType.String, bankPwd);
            db.AddParameter(dbcmd, "@ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbcmd);

            return Convert.ToInt16(db.GetParameterValue(dbcmd, "@ReturnValue").ToString());
        }
		/// <summary>
		/// 获得鸡代列表
		/// </summary>
        public DataSet GetMemberList( int proxyID, string userName, int userID, int startIndex, int endIndex, short doCount = 0, int lowerProxyId = 0, int nullity = -1,string orderByStr=null)
		{
            // Passes every argument unchanged to XGP_GetMemberList. With the defaults, doCount is
            // 0, lowerProxyId is 0, nullity is -1 and orderByStr is null, so interpreting these
            // values, and the page bounds, is left to the procedure.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();

            var dbcmd = db.GetStoredProcCommand("XGP_GetMemberList");

            db.AddInParameter(dbcmd, "@ProxyID", DbType.Int32, proxyID);
            db.AddInParameter(dbcmd, "@UserName", DbType.String, userName);
            db.AddInParameter(dbcmd, "@UserID", DbType.Int32,userID);
            db.AddInParameter(dbcmd, "@startIndex", DbType.Int32, startIndex);
            db.AddInParameter(dbcmd, "@endIndex", DbType.Int32,endIndex);
            db.AddInParameter(dbcmd, "@DoCount", DbType.Int16, doCount);

            db.AddInParameter(dbcmd, "@LowerProxyId", DbType.Int32, lowerProxyId);
            db.AddInParameter(dbcmd, "@Nullity", DbType.Int32, nullity);
            db.AddInParameter(dbcmd, "@OrderByStr", DbType.String,orderByStr);
            
            return db.ExecuteDataSet(dbcmd);
		}

		/// <summary>
		/// 获得用户信息
		/// </summary>
		public DataSet GetModelInfo(int userId = 0,string userAccount = null)
		{
            // Both the id and the name are always sent, even at their defaults of 0 and null.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();

            var dbcmd = db.GetStoredProcCommand("XGP_GetModelInfo");

            db.AddInParameter(dbcmd, "@UserID", DbType.Int32, userId);
            db.AddInParameter(dbcmd, "@UserName", DbType.String,userAccount);
            
            return db.ExecuteDataSet(dbcmd);
		}

		/// <summary>
		/// 用户抽水记录
		/// </summary>
		public DataSet GetUserTaxList(int userID, int startIndex, int endIndex, short doCount = 0, string orderByStr=null)
		{
            // Passes the user id, page bounds, count flag and ordering text straight to
            // XGP_GetUserTaxList.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();

            var dbcmd = db.GetStoredProcCommand("XGP_GetUserTaxList");

            db.AddInParameter(dbcmd, "@UserID", DbType.Int32,userID);
            db.AddInParameter(dbcmd, "@startIndex", DbType.Int32,startIndex);
            db.AddInParameter(dbcmd, "@endIndex", DbType.Int32,endIndex);
            db.AddInParameter(dbcmd, "@DoCount", DbType.Int16, doCount);
            db.AddInParameter(dbcmd, "@OrderByStr", DbType.String, orderByStr);
            
            return db.ExecuteDataSet(dbcmd);
		}

		/// <summary>
		/// 代理抽水记录
		/// </summary>
		public DataSet GetProxyTaxList(int proxyId, int startIndex, int endIndex, short doCount = 0, string orderByStr=null)
		{
            // Same forwarding pattern as GetUserTaxList, keyed by proxy id and calling
            // XGP_GetProxyTaxList.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
            
            var dbcmd = db.GetStoredProcCommand("XGP_GetProxyTaxList");
            db.AddInParameter(dbcmd, "@ProxyID", DbType.Int32, proxyId);
            db.AddInParameter(dbcmd, "@startIndex", DbType.Int32,startIndex);
            db.AddInParameter(dbcmd, "@endIndex", DbType.Int32,endIndex);
            db.AddInParameter(dbcmd, "@DoCount", DbType.Int16, doCount);
            db.AddInParameter(dbcmd, "@OrderByStr", DbType.String, orderByStr);
                        
            return db.ExecuteDataSet(dbcmd); 
		}

		/// <summary>
		/// 积分记录查询
		/// </summary>
		public DataSet GetUserScoreList(int userID, short operate, int startIndex, int endIndex, short doCount = 0, int proxyId = 0, string orderByStr=null)
		{
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();

            DbCommand dbcmd = null;
            // proxyId decides the procedure. Zero or below calls XGP_GetUserScoreList and binds
            // @UserID; a positive proxyId calls XGP_GetProxyScoreList, and userID is then not
            // sent. Example: proxyId 5 queries the proxy list and ignores userID.
            if (proxyId <= 0)
            {
                dbcmd = db.GetStoredProcCommand("XGP_GetUserScoreList");
                db.AddInParameter(dbcmd, "@UserID", DbType.Int32, userID);
            }
            else
            {
                dbcmd = db.GetStoredProcCommand("XGP_GetProxyScoreList");
            }
            
            // @ProxyID is bound after the branch, so the user procedure also receives it, as 0 or
            // a negative value.
            db.AddInParameter(dbcmd, "@ProxyID", DbType.Int32, proxyId);
            db.AddInParameter(dbcmd, "@Operate", DbType.Int16, operate);
            db.AddInParameter(dbcmd, "@startIndex", DbType.Int32, startIndex);
            db.AddInParameter(dbcmd, "@endIndex", DbType.Int32,endIndex);
            db.AddInParameter(dbcmd, "@DoCount", DbType.Int16, doCount);
           
            db.AddInParameter(dbcmd, "@OrderByStr", DbType.String, orderByStr);
                     
            return db.ExecuteDataSet(dbcmd); 
		}

        /// <summary>
        /// 解锁游戏机
        /// </summary>
        public int UnlockMathine(int ProxyID, int UserID,string IP,string handlerUserAccount)
        {
            // Calls XGP_ReleaseMathine for one user under a proxy, recording the caller's IP and
            // account, and returns the procedure's RETURN status.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();

            var dbcmd = db.GetStoredProcCommand("XGP_ReleaseMathine");
            db.AddInParameter(dbcmd, "@ProxyID", DbType.Int32, ProxyID);
            db.AddInParameter(dbcmd, "@UserID", DbType.Int32, UserID);
            db.AddInParameter(dbcmd, "@IP", DbType.String, IP);
            db.AddInParameter(dbcmd, "@HandlerUserAccount", DbType.String,handlerUserAccount);
            db.AddParameter(dbcmd, "@ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbcmd);
            return Convert.ToInt16(db.GetParameterValue(dbcmd, "@ReturnValue").ToString());
        }

        /// <summary>
        /// 冻结游戏机
        /// </summary>
        public int FreezeGameUser(int ProxyID, int UserID,int Operate, string IP, string handlerUserAccount)
        {
            // Operate is forwarded as given; the procedure alone decides what each value does.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();

            var dbcmd = db.GetStoredProcCommand("XGP_FreezeGameUser");
            db.AddInParameter(dbcmd, "@ProxyID", DbType.Int32, ProxyID);
            db.AddInParameter(dbcmd, "@UserID", DbType.Int32, UserID);
            db.AddInParameter(dbcmd, "@Operate", DbType.Int32, Operate);
            db.AddInParameter(dbcmd, "@IP", DbType.String, IP);
            db.AddInParameter(dbcmd, "@HandlerUserAccount", DbType.String, handlerUserAccount);
            db.AddParameter(dbcmd, "@ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbcmd);
            return Convert.ToInt16(db.GetParameterValue(dbcmd, "@ReturnValue").ToString());
        }

        /// <summary>
        /// 转账
        /// </summary>
        public int TransMemberScore(int Sender,int Receiver,long Amount,string IP,string handlerUserAccount)
        { 
            // The order id is the local time to the millisecond in the 17-digit
            // "yyyyMMddHHmmssfff" form, followed by four random digits, 21 characters in all.
            var orderId = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            // Seeding from a fresh Guid's hash means instances created within the same clock tick
            // do not share a time-based seed. Next(1000, 9999) excludes its upper bound, so the
            // suffix runs from 1000 to 9998.
            var random = new Random(Guid.NewGuid().GetHashCode());
            var t = random.Next(1000, 9999).ToString();
            orderId += t;
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();

            var dbcmd = db.GetStoredProcCommand("XGP_MemberTransfer");
            db.AddInParameter(dbcmd, "@OrderId", DbType.String,orderId);
            db.AddInParameter(dbcmd, "@Sender", DbType.Int32, Sender);
            db.AddInParameter(dbcmd, "@Receiver", DbType.Int32, Receiver);
            db.AddInParameter(dbcmd, "@Amount", DbType.Int64,Amount);
            db.AddInParameter(dbcmd, "@IP", DbType.String, IP);
            // FreezeType is always sent as 0 from this method.
            db.AddInParameter(dbcmd, "@FreezeType", DbType.Int32, 0);
            db.AddInParameter(dbcmd, "@HandlerUserAccount", DbType.String, handlerUserAccount);
            // Unlike the other status reads, this return parameter is declared nullable, and the
            // value is converted with Convert.ToInt32.
            db.AddParameter(dbcmd, "@ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);
            db.ExecuteNonQuery(dbcmd);
            return Convert.ToInt32(db.GetParameterValue(dbcmd, "@ReturnValue").ToString());

        }

		/// <summary>
		/// 用户游戏流水记录
		/// </summary>
        public DataSet GetUserGameRecord(int proxyId, int SubProxyId, int userid, string userName, int gameId, DateTime beginTime, DateTime endTime, int startIndex, int endIndex, short doCount = 0, string orderByStr=null)
		{
            // Forwards every filter, time bound, page bound and ordering value unchanged to
            // XGP_GetProxyGameRecord and returns all of its result sets.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();

            DbCommand dbcmd = db.GetStoredProcCommand("XGP_GetProxyGameRecord");
            db.AddInParameter(dbcmd, "@ProxyID", DbType.Int32, proxyId);
            db.AddInParameter(dbcmd, "@SubProxyID", DbType.Int32, SubProxyId);
            db.AddInParameter(dbcmd, "@UserID", DbType.Int32, userid);
            db.AddInParameter(dbcmd, "@UserName", DbType.String, userName);
            db.AddInParameter(dbcmd, "@GameId", DbType.Int32, gameId);
            db.AddInParameter(dbcmd, "@BeginTime", DbType.DateTime, beginTime);
            db.AddInParameter(dbcmd, "@EndTime", DbType.DateTime, endTime);

            db.AddInParameter(dbcmd, "@startIndex", DbType.Int32, startIndex);
            db.AddInParameter(dbcmd, "@endIndex", DbType.Int32, endIndex);
            db.AddInParameter(dbcmd, "@DoCount", DbType.Int16, doCount);
           
            db.AddInParameter(dbcmd, "@OrderByStr", DbType.String, orderByStr);
           
            return db.ExecuteDataSet(dbcmd);
		}

        /// <summary>
        /// 用户游戏流水记录条数
        /// </summary>
        public int GetUserGameRecordCount(int proxyId, int SubProxyId, int userid, string userName, int gameId, DateTime beginTime, DateTime endTime, int startIndex, int endIndex, short doCount = 0, string orderByStr=null)
        {
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();

            // Calls the same procedure with the same parameters as GetUserGameRecord, but keeps
            // only the first column of the first row, so the count reflects whatever the procedure
            // returns first for the given doCount.
            DbCommand dbcmd = db.GetStoredProcCommand("XGP_GetProxyGameRecord");
            db.AddInParameter(dbcmd, "@ProxyID", DbType.Int32, proxyId);
            db.AddInParameter(dbcmd, "@SubProxyID", DbType.Int32, SubProxyId);
            db.AddInParameter(dbcmd, "@UserID", DbType.Int32, userid);
            db.AddInParameter(dbcmd, "@UserName", DbType.String, userName);
            db.AddInParameter(dbcmd, "@GameId", DbType.Int32, gameId);
            db.AddInParameter(dbcmd, "@BeginTime", DbType.DateTime, beginTime);
            db.AddInParameter(dbcmd, "@EndTime", DbType.DateTime, endTime);
            db.AddInParameter(dbcmd, "@startIndex", DbType.Int32, startIndex);
            db.AddInParameter(dbcmd, "@endIndex", DbType.Int32, endIndex);
            db.AddInParameter(dbcmd, "@DoCount", DbType.Int16, doCount);
           
            db.AddInParameter(dbcmd, "@OrderByStr", DbType.String, orderByStr);

            object o = db.ExecuteScalar(dbcmd);
            int count = 0;
            // A procedure that returns no rows gives a null scalar, which leaves count at 0.
            if (o != null)
            {
                count = Convert.ToInt32(o.ToString());
            }
   
            return count;
        }

		/// <summary>
		/// 获取胜场排行
		/// </summary>
		public DataSet GetMemberWinRank(int proxyId,DateTime rankdate)
		{
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = null;
            DbCommand dbcmd = null;
            
                db = DatabaseFactory.CreateDatabase();
                dbcmd = db.GetStoredProcCommand("XGP_GetWinRanking");
        
            db.AddInParameter(dbcmd, "@ProxyID", DbType.Int32, proxyId);

            // The rank date is bound to the parameter named @startIndex with DbType.DateTime.
            db.AddInParameter(dbcmd, "@startIndex", DbType.DateTime, rankdate);

            return db.ExecuteDataSet(dbcmd);
            }
        /// <summary>
        /// 获取负场排行
        /// </summary>
        public DataSet GetMemberLoseRank(int proxyId)
        {
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
      
            var dbcmd = db.GetStoredProcCommand("XGP_GetLoseRanking");
          
            // The proxy id is the only input XGP_GetLoseRanking receives.
            db.AddInParameter(dbcmd, "@ProxyID", DbType.Int32, proxyId);

            return db.ExecuteDataSet(dbcmd);
		}

		/// <summary>
		/// 获取用户游戏本控
		/// </summary>
		public DataSet GetUserGameControl(int Sender, int UserID, int Vip, int startIndex, int endIndex, short doCount = 0)
		{
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();

            // Passes the sender, user, Vip flag and paging values straight to
            // XGP_GetUserGameControlList.
            var dbcmd = db.GetStoredProcCommand("XGP_GetUserGameControlList");
            db.AddInParameter(dbcmd, "@Sender", DbType.Int32, Sender);
            db.AddInParameter(dbcmd, "@UserID", DbType.Int32, UserID);
            db.AddInParameter(dbcmd, "@Vip", DbType.Int32, Vip);
            db.AddInParameter(dbcmd, "@startIndex", DbType.Int32, startIndex);
            db.AddInParameter(dbcmd, "@endIndex", DbType.Int32, endIndex);
            db.AddInParameter(dbcmd, "@DoCount", DbType.Int16, doCount);

            return db.ExecuteDataSet(dbcmd);
		}

		/// <summary>
		/// 设置用户游戏本控
		/// </summary>
		public int UserGameControl(int Sender, int UserId, long ControlValue, string IP, int GameId = 0, int RoomId = 0)
		{
            // Sets a user's control value through XGP_SetUserGameControl. GameId and RoomId
            // default to 0 and are sent as @RecordGameID and @RecordRoomID.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();

            var dbcmd = db.GetStoredProcCommand("XGP_SetUserGameControl");
            db.AddInParameter(dbcmd, "@UserID", DbType.Int32, UserId);
            db.AddInParameter(dbcmd, "@ControlValue", DbType.Int64, ControlValue);
            db.AddInParameter(dbcmd, "@RecordGameID", DbType.Int32, GameId);
            db.AddInParameter(dbcmd, "@RecordRoomID", DbType.Int32, RoomId);
            db.AddInParameter(dbcmd, "@Sender", DbType.Int32, Sender);
            db.AddInParameter(dbcmd, "@IP", DbType.String, IP);
            db.AddParameter(dbcmd, "@ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            // The status is read on the same line, after ExecuteNonQuery has run.
            db.ExecuteNonQuery(dbcmd); return Convert.ToInt16(db.GetParameterValue(dbcmd, "@ReturnValue").ToString());
		}

        /// <summary>
        /// 充提审核
        /// </summary>
        public int DealWithPayOrder(int UserId, int OrderId,string CancelRemark,string IP, int OperatorType = 1)
		{
            // The caller's UserId is sent as @Sender. @ResultValue is an input holding -1, not an
            // output; the method's result comes only from @ReturnValue.
            int sender = UserId;
            int ret = -1;
           
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();

            var dbcmd = db.GetStoredProcCommand("XGP_OperatorPayOrderV3");

            db.AddInParameter(dbcmd, "@Sender", DbType.Int32, sender);
            // OperatorType defaults to 1 and is sent as a 16-bit value.
            db.AddInParameter(dbcmd, "@OperatorType", DbType.Int16, OperatorType);
            db.AddInParameter(dbcmd, "@OrderID", DbType.Int32, OrderId);
            db.AddInParameter(dbcmd, "@ResultValue", DbType.Int32, ret);
            db.AddInParameter(dbcmd, "@CancelRemark", DbType.String, CancelRemark);
            db.AddInParameter(dbcmd, "@IP", DbType.String, IP);
            db.AddParameter(dbcmd, "@ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            
            db.ExecuteNonQuery(dbcmd);
            return Convert.ToInt16(db.GetParameterValue(dbcmd, "@ReturnValue").ToString());
		}

        /// <summary>
        /// 游戏用户信息
        /// </summary>
        public SolroMex.Model.TUsers GetGameUserInfo(int UserId)
        {
                // Reads one row from view_TUsers with the nolock hint, so the read does not wait
                // on locks and can see uncommitted changes. When no row matches, the result is an
                // empty TUsers, not null, unlike GetModel.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("select Top 1 * from view_TUsers with(nolock) ");
                strSql.Append(" where UserID=@UserID ");
                Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
                DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
                db.AddInParameter(cmd, "@UserId", DbType.Int32, UserId);
                SolroMex.Model.TUsers model = null;
                using (IDataReader dataReader = db.ExecuteReader(cmd))
                {
                    // The model is replaced by the mapped one only when a row was read; otherwise
                    // the freshly created empty object is returned.
                    model = new SolroMex.Model.TUsers();
                    if (dataReader.Read())
                    {
                        model = ReaderBindToGameUser(dataReader);
                    }
                    return model;
                }
        }

        /// <summary>
        /// 游戏用户信息
        /// </summary>
        public SolroMex.Model.TUsers GetGameUserInfo(string UserName)
        {
            // Same lookup by UserName. Callers cannot detect a missing user with a null check
            // here, because an empty TUsers comes back instead.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select Top 1 * from view_TUsers with(nolock) ");
            strSql.Append(" where UserName=@UserName ");
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@UserName", DbType.String, UserName);
            SolroMex.Model.TUsers model = null;
            using (IDataReader dataReader = db.ExecuteReader(cmd))
            {
                model = new SolroMex.Model.TUsers();
                if (dataReader.Read())
                {
                    model = ReaderBindToGameUser(dataReader);
                }
                return model;
            }
        }

        /// <summary>
        /// 用户积分信息
        /// </summary>
        public SolroMex.Model.GameUserScore GetGameUserScore(int UserId)
        {
            // Reads one score row from a view in the ThfylddyDBRank database and returns an empty
            // GameUserScore when none exists.
            Microsoft.Practices.EnterpriseLibrary.Data.Database database = DatabaseFactory.CreateDatabase();
            StringBuilder strSql = new StringBuilder();
            // The constant columns revenue and Gold give ReaderBindToGameUserScore the two columns
            // it looks up by name. The reader's name lookup falls back to a case-insensitive
            // match, so "revenue" answers to "Revenue".
            string serverSql = @"select top 1 *,0 as revenue,0 as Gold from ThfylddyDBRank.dbo.view_TUserScoreInfo(nolock) with (nolock) ";
            strSql.Append(serverSql);
            strSql.Append(" where UserID=@UserID ");
            
            DbCommand cmd = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(cmd, "@UserID", DbType.Int32, UserId);
            
            GameUserScore model = null;
            IDataReader dataReader = database.ExecuteReader(cmd);
            using (dataReader)
            {
                model = new GameUserScore();
                if (dataReader.Read())
                {
                    model = ReaderBindToGameUserScore(dataReader);
                }
                return model;
            }
        }

        /// <summary>
        /// 从DataReader中读取数据为Model实体对象(请在函数内Try..Catch)
        /// </summary>
        public SolroMex.Model.GameUserScore ReaderBindToGameUserScore(IDataReader dataReader)
        {
            // Maps a score row. UserId, Score and InsureScore use direct casts, so those columns
            // must come back as exactly int, bigint and bigint. Gold and Revenue go through
            // Convert.ToInt64 because the query supplies them as the integer literal 0, which a
            // direct (long) cast on a boxed int would reject.
            SolroMex.Model.GameUserScore model = new SolroMex.Model.GameUserScore();

            object obj;
            obj = dataReader["UserId"];
            if (obj != null && obj != DBNull.Value)
            {
                model.UserId = (int)obj;
            }
            obj = dataReader["Score"];
            if (obj != null && obj != DBNull.Value)
            {
                model.Score = (long)obj;
            }
            obj = dataReader["InsureScore"];
            if (obj != null && obj != DBNull.Value)
            {
                model.InsureScore = (long)obj;
            }
            obj = dataReader["Gold"];
            if (obj != null && obj != DBNull.Value)
            {
                model.Gold = Convert.ToInt64(obj);
            }
            obj = dataReader["Revenue"];
            if (obj != null && obj != DBNull.Value)
            {
                model.Revenue = Convert.ToInt64(obj);
            }
            
            return model;
        }

        /// <summary>
        /// 游戏积分锁定列表
        /// </summary>
        public DataSet GetGameScoreLocker(int proxyId, int startIndex, int endIndex, int doCount = 0)
        {
            // Forwards the proxy and paging values to XGP_GetProxyGameScoreLocker; DoCount is
            // bound as Int32 here instead of the Int16 used elsewhere.
            var database = DatabaseFactory.CreateDatabase();
            var dc = database.GetStoredProcCommand("XGP_GetProxyGameScoreLocker");
            database.AddInParameter(dc, "@ProxyId", DbType.Int32,proxyId);
            database.AddInParameter(dc, "@StartIndex", DbType.Int32,startIndex);
            database.AddInParameter(dc, "@EndIndex", DbType.Int32,endIndex);
            database.AddInParameter(dc, "@DoCount", DbType.Int32,doCount);
            return database.ExecuteDataSet(dc);
        }

        /// <summary>
        /// 获取排行榜
        /// </summary>
        public DataSet GetScoreRanking(int userId)
        {
            // Ranks users by GameScore + InsureScore, highest first, with row_number. Robots show
            // their UserName, and everyone else shows "ID" plus their id, so user 1234 appears as
            // ID1234.
            var strSql = new StringBuilder();
            strSql.Append(@"select top 1000 allScore.* from (select row_number() over(order by GameScore+InsureScore desc) as rownumber, TUsers.UserId, 
                        (Case when TUsers.IsRobot = 1 then TUsers.UserName else 'ID' + cast(TUsers.UserId as varchar) end) as UserName, GameScore + InsureScore Score,
                        TUsers.LastLogonDate RecordTime
                        from dbo.View_UserInfo as TUsers join dbo.TGameScoreInfo on [TUsers].[UserId] = [TGameScoreInfo].[UserId]
                        ) as allScore");
            // A positive userId adds that user's own ranked row through a union. UNION removes
            // identical rows, so a user already in the first part appears once.
            if (userId > 0)
            {
                // userId is formatted in from an int, so only its digits enter the SQL text.
                strSql.AppendFormat(@" union
                        select allScore.* from (select row_number() over(order by GameScore+InsureScore desc) as rownumber, TUsers.UserId, 
                        (Case when TUsers.IsRobot = 1 then TUsers.UserName else 'ID' + cast(TUsers.UserId as varchar) end) as UserName, GameScore + InsureScore Score,
                        TUsers.LastLogonDate RecordTime
                        from dbo.View_UserInfo as TUsers join dbo.TGameScoreInfo on [TUsers].[UserId] = [TGameScoreInfo].[UserId]
                        ) as allScore where UserId = {0}", userId);
            }
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbcmd = db.GetSqlStringCommand(strSql.ToString());

            return db.ExecuteDataSet(dbcmd);
        }

        /// <summary>
        /// 胜场榜
        /// </summary>
        public DataSet GetWinRanking(int userId,int searchType)
        {
            var strSql = new StringBuilder();
            // A non-zero searchType keeps only statistics updated between one day before now and
            // now; 0 ranks over every TUserInfoStat row.
            if (searchType != 0)
            {
                strSql.Append(@"select top 1000 Score.* from (select row_number() over(order by winScore desc) as rownumber, TUsers.UserId, 
                        (Case when TUsers.IsRobot = 1 then TUsers.UserName else 'ID' + cast(TUsers.UserId as varchar) end) as UserName, Stat.winScore,
                        TUsers.LastLogonDate RecordTime
                        from dbo.View_UserInfo as TUsers join (select UserId,WinScore as winScore from dbo.TUserInfoStat where UpdateTime Between DateAdd(Day,-1,GetDate()) And GetDate()) as Stat on [TUsers].[UserId] = Stat.UserId)Score");
            }
            else
            {
                strSql.Append(@"select top 1000 Score.* from (select row_number() over(order by winScore desc) as rownumber, TUsers.UserId, 
                        (Case when TUsers.IsRobot = 1 then TUsers.UserName else 'ID' + cast(TUsers.UserId as varchar) end) as UserName, Stat.winScore,
                        TUsers.LastLogonDate RecordTime
                        from dbo.View_UserInfo as TUsers join (select UserId,WinScore as winScore from dbo.TUserInfoStat) as Stat on [TUsers].[UserId] = Stat.UserId)Score");
            }
            // A positive userId keeps only that user's row, which still carries its rank from the
            // full ordering; otherwise "where 1 = 1" keeps the statement shape so the ORDER BY can
            // follow.
            if (userId > 0)
            {
                strSql.AppendFormat(@" where UserId = {0}", userId);
            }
            else
            {
                strSql.AppendFormat(@" where 1 = 1",new object[]{});
            }
            // Ordering by rownumber makes top 1000 return ranks 1 through 1000 in ascending order.
            strSql.Append(" order by rownumber");
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbcmd = db.GetSqlStringCommand(strSql.ToString());

            return db.ExecuteDataSet(dbcmd);
        }


    #endregion  BasicMethod
    }
}
