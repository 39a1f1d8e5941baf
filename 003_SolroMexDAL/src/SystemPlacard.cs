/*
 * Stores and reads platform placard text kept in table QPPlatformPlacard, which has three string
 * columns: platformPlacard, backstage1 and backstage2. Add inserts a row, Update overwrites the
 * columns, and GetModel reads one row through ReaderBind; DataRowToModel does the same mapping for
 * a DataRow. Each method creates its own Database from the configured default, so no state is
 * shared between calls.
 */
using System;
using System.Data;
using System.Text;

namespace SolroMex.DAL
{
    /// <summary>
    /// 数据访问类:SystemPlacard
    /// </summary>
    public class SystemPlacard
    {
        public SystemPlacard()
        { }
        #region  BasicMethod

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(SolroMex.Model.SystemPlacard model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into QPPlatformPlacard(");
            strSql.Append("platformPlacard,backstage1,backstage2)");
            strSql.Append(" values (");
            strSql.Append("@platformPlacard,@backstage1,@backstage2)");
            Microsoft.Practices.EnterpriseLibrary.Data.Database database = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(dbCommand, "platformPlacard", DbType.String, model.platformPlacard);
            database.AddInParameter(dbCommand, "backstage1", DbType.String, model.backstage1);
            database.AddInParameter(dbCommand, "backstage2", DbType.String, model.backstage2);
            // Add returns true for any non-zero affected row count; a single-row insert that
            // succeeds gives 1.
            int rows = database.ExecuteNonQuery(dbCommand);
            if (rows != 0)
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
        public bool Update(SolroMex.Model.SystemPlacard model)
        {
            StringBuilder strSql = new StringBuilder();
            // The statement has no where clause, so it writes the same three values into every row
            // of QPPlatformPlacard; on an empty table rows is 0 and Update returns false without
            // inserting anything.
            strSql.Append("update QPPlatformPlacard set ");
            strSql.Append("platformPlacard=@platformPlacard,");
            strSql.Append("backstage1=@backstage1");
            strSql.Append(",backstage2=@backstage2");
            Microsoft.Practices.EnterpriseLibrary.Data.Database database = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(dbCommand, "platformPlacard", DbType.String, model.platformPlacard);
            database.AddInParameter(dbCommand, "backstage1", DbType.String, model.backstage1);
            database.AddInParameter(dbCommand, "backstage2", DbType.String, model.backstage2);
            int rows = database.ExecuteNonQuery(dbCommand);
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
        public SolroMex.Model.SystemPlacard GetModel()
        {
            StringBuilder strSql = new StringBuilder();
            // top 1 without an order by takes whichever row the database returns first.
            strSql.Append("select top 1 platformPlacard,backstage1,backstage2 from QPPlatformPlacard ");
            Microsoft.Practices.EnterpriseLibrary.Data.Database database = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand(strSql.ToString());

            SolroMex.Model.SystemPlacard model = null;
            using (IDataReader dataReader = database.ExecuteReader(dbCommand))
            {
                // An empty table leaves Read false, so GetModel returns null and callers must
                // check for it.
                if (dataReader.Read())
                {
                    model = ReaderBind(dataReader);
                }
            }
            return model;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SolroMex.Model.SystemPlacard DataRowToModel(DataRow row)
        {
            SolroMex.Model.SystemPlacard model = new SolroMex.Model.SystemPlacard();
            // A null row gives a model whose three properties keep their defaults.
            if (row != null)
            {
                // A database null in a DataRow is DBNull.Value, not null, so it passes these
                // checks and ToString gives an empty string; a missing column throws instead.
                if (row["platformPlacard"] != null)
                {
                    model.platformPlacard = row["platformPlacard"].ToString();
                }
                if (row["backstage1"] != null)
                {
                    model.backstage1 = row["backstage1"].ToString();
                }
                if (row["backstage2"] != null)
                {
                    model.backstage2 = row["backstage2"].ToString();
                }
            }
            return model;
        }

        /// <summary>
        /// 对象实体绑定数据
        /// </summary>
        public SolroMex.Model.SystemPlacard ReaderBind(IDataReader dataReader)
        {
            SolroMex.Model.SystemPlacard model = new SolroMex.Model.SystemPlacard();

            // Columns are read by name, so the reader must come from a query that selects these
            // three names; database nulls become empty strings.
            model.platformPlacard = dataReader["platformPlacard"].ToString();
            model.backstage1 = dataReader["backstage1"].ToString();
            model.backstage2 = dataReader["backstage2"].ToString();
            return model;
        }

        #endregion  BasicMethod
    }
}
