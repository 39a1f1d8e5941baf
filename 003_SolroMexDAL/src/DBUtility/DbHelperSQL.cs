using Microsoft.Practices.EnterpriseLibrary.Data;

namespace SolroMex.DBUtility
{
    /// <summary>
    /// SQL text on the default database.
    /// </summary>
    public static class DbHelperSQL
    {
        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        public static int ExecuteSql(string sql)
        {
            Database db = DatabaseFactory.CreateDatabase();
            return db.ExecuteNonQuery(db.GetSqlStringCommand(sql));
        }
    }
}
