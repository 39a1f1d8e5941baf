/*
 * Reads WAP news, news categories and game introductions from the default Enterprise Library
 * database and returns each result as an untyped DataSet. Every method creates its own Database
 * and command, binds its parameters and runs the query, so no state is shared and calls can come
 * in any order. GetNewsList builds its SQL step by step, adding joins, filters and parameters only
 * for the filters that are set.
 */
using System;
using System.Data;
using System.Text;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using SolroMex.Model;

namespace SolroMex.DAL
{
    public class OfficialWap
    {
        public DataSet GetNewsById(int newsId)
        {
            string sql = "p_WapNewsContent_getNewsById";
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand command = database.GetStoredProcCommand(sql);
            // The stored procedure gets the id as @newsId, and the method returns whatever result
            // sets it produces.
            database.AddInParameter(command, "@newsId", DbType.Int32, newsId);
            return database.ExecuteDataSet(command);
        }

        /// <summary>
        /// 根据条件获取新闻
        /// </summary>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">获取的数据数量</param>
        /// <param name="classId">栏目Id</param>
        /// <param name="showType">显示类型</param>
        public DataSet GetNewsList(int pageIndex, int pageSize, int? classId = null, short? showType = null)
        {
            // Pages are 1-based; pageIndex 2 with pageSize 10 gives firstIndex 11 and lastIndex
            // 20.
            int firstIndex = (pageIndex - 1) * pageSize + 1;
            // With pageIndex 0 and pageSize 10 the range is -9 to 0, which lies below the first
            // rank of 1, so no rows come back.
            int lastIndex = pageIndex * pageSize;
            StringBuilder strSql = new StringBuilder();
            // rank() gives equal numbers to rows that share a WapNewsIDPK, so if a join repeats a
            // news row, all copies land on the same page.
            strSql.Append(@"SELECT * FROM (SELECT rank() over(order by p.WapNewsIDPK desc) as smp_rownum,*
                FROM dbo.O_NewsCotent p ");
            // A null or non-positive classId or showType adds neither a join nor a filter.
            if (classId != null && classId > 0)
            {
                strSql.Append(" full outer join T_NewsClass n on n.NewsClassIDPK=p.NewsClassIDFK ");
            }

            if (showType != null && showType > 0)
            {
                strSql.Append(" left join dbo.T_Weixin_PublishNums w with(nolock) on w.WapNewsIDFK=p.WapNewsIDPK ");
            }

            if (classId != null && classId > 0)
            {
                strSql.Append(" where p.NewsClassIDFK=@classId ");
            }
            if (showType != null && showType > 0)
            {
                // The class filter may already have opened the WHERE clause: with classId 3 and
                // showType 1 this appends "and", and with only showType 1 it appends "where".
                strSql.Append(classId != null && classId > 0 ? " and w.ShowType=@showType " : " where w.ShowType=@showType ");
            }

            strSql.Append(@") t where smp_rownum between @firstIndex and @lastIndex ");

            Database database = DatabaseFactory.CreateDatabase();
            DbCommand command = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(command, "@firstIndex", DbType.Int32, firstIndex);
            database.AddInParameter(command, "@lastIndex", DbType.Int32, lastIndex);

            // Parameters are added under the same tests as their placeholders in the SQL, so each
            // placeholder gets a value.
            if (classId != null && classId > 0)
            {
                database.AddInParameter(command, "@classId", DbType.Int32, classId.Value);
            }

            if (showType != null && showType > 0)
            {
                database.AddInParameter(command, "@showType", DbType.Int32, showType.Value);
            }
            return database.ExecuteDataSet(command);
        }

        /// <summary>
        /// 查询所有的新闻分类
        /// </summary>
        public DataSet GetAllKinds()
        {
            StringBuilder strSql = new StringBuilder();
            // Returns every category, with no filter or ordering.
            strSql.Append(" select NewsClassIDPK,NewsClassName").Append(" from dbo.T_NewsClass");
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand command = database.GetSqlStringCommand(strSql.ToString());
            return database.ExecuteDataSet(command);
        }

        /// <summary>
        /// 根据游戏Id,获取该游戏的简介等
        /// </summary>
        public DataSet GetGameIntroductionByGameId(int gameId)
        {
            string strSql = "select * from dbo.T_gameIntroduction  where gameIdfk = @gameId";
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand command = database.GetSqlStringCommand(strSql);
            // Returns all rows whose gameIdfk matches, which may be none or several.
            database.AddInParameter(command, "@gameId", DbType.Int32, gameId);
            return database.ExecuteDataSet(command);
        }
    }
}
