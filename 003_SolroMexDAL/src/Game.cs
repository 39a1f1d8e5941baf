/*
 * Reads game kinds from QPGameKind by their Enable value and turns each row into a Model.Game.
 * GetListArray builds the parameterized query, runs it on the configured default database and
 * passes every reader row to ReaderBind, which maps the selected columns and aliases onto model
 * properties.
 */
using System;
using System.Data;
using System.Text;
namespace SolroMex.DAL
{
    /// <summary>
    /// 数据访问类:Game
    /// </summary>
    public class Game
    {
        public Game()
        { }
        #region  BasicMethod


        /// <summary>
        /// 获取游戏列表
        /// </summary>
        public System.Collections.Generic.List<SolroMex.Model.Game> GetListArray(int isEnable)
        {
            StringBuilder strSql = new StringBuilder();
            // The aliases ComProcess and DevelopName must match the column names ReaderBind reads.
            strSql.Append("select KindID,SortID,ServerName,Process as ComProcess,Enable,NameID as DevelopName from QPGameKind ");
            strSql.Append(" where Enable=@isEnable");
            System.Collections.Generic.List<SolroMex.Model.Game> list = new System.Collections.Generic.List<SolroMex.Model.Game>();
            // CreateDatabase with no name uses the default database set in the application
            // configuration; isEnable is bound as a 16-bit parameter.
            Microsoft.Practices.EnterpriseLibrary.Data.Database database = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand dbCommand = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(dbCommand, "isEnable", DbType.Int16, isEnable);
            // The using block closes the reader after the loop; when no row matches, the returned
            // list is empty, not null.
            using (IDataReader dataReader = database.ExecuteReader(dbCommand))
            {
                while (dataReader.Read())
                {
                    list.Add(ReaderBind(dataReader));
                }
            }
            return list;
        }

        /// <summary>
        /// 对象实体绑定数据
        /// </summary>
        public SolroMex.Model.Game ReaderBind(IDataReader dataReader)
        {
            SolroMex.Model.Game model = new SolroMex.Model.Game();
            object obj;
            // The (int) casts unbox, so KindID, SortID and DevelopName must come back as 32-bit
            // ints; a null column leaves the property at 0.
            obj = dataReader["KindID"];
            if (obj != null && obj != DBNull.Value)
            {
                model.KindID = (int)obj;
            }
            // ToString turns a database null into an empty string.
            model.ComName = dataReader["ServerName"].ToString();
            model.ComProcess = dataReader["ComProcess"].ToString();
            obj = dataReader["SortID"];
            if (obj != null && obj != DBNull.Value)
            {
                model.IDSort = (int)obj;
            }

            obj = dataReader["DevelopName"];
            if (obj != null && obj != DBNull.Value)
            {
                model.NameID = (int)obj;
            }
            obj = dataReader["Enable"];
            if (obj != null && obj != DBNull.Value)
            {
                // Convert.ToInt16 accepts any numeric column type for Enable, unlike the casts
                // above.
                model.Enable = Convert.ToInt16(obj);
            }
            return model;
        }

        #endregion  BasicMethod
    }
}
