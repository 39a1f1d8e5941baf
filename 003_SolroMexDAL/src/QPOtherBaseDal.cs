/*
 * Provides the portal's data access for system settings, paged news, the roulette draw, SMS
 * verification, client registration and account maintenance, all through Enterprise Library
 * `Database` objects. Each method stands alone. It gets a `Database` from `DatabaseFactory`,
 * either by a configured connection name or the default one, then builds a parameterised SQL
 * string or a stored-procedure command, executes it and shapes the outcome into a `DataSet`,
 * string, short or bool. The class has no fields, so calls share no state and may run in any
 * order. Stored-procedure outcomes come back in three ways: a `ReturnValue` parameter, an
 * `@ErrorDescribe` output parameter handed back as message text, or the rows of a `DataSet`.
 */
using System;
using System.Linq;
using System.Text;
using SolroMex.Model;
using SolroMex.DBUtility;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;

namespace SolroMex.DAL
{
    /// <summary>
    /// 门户其他模块
    /// </summary>
    public class QPOtherBaseDal
    {
        #region 系统配置

        #region 获取系统配置
        /// <summary>
        /// 获取系统配置
        /// </summary>
        /// <param name="setName">配置项名称</param>
        /// <returns></returns>
        public string GetSystemSetValueByName(string setName)
        {
            // The base query has no filter. A `WHERE` on `SetName` is added only when a non-blank
            // name is passed, so a blank name reads from the whole settings table.
            string strSql = "SELECT [SetValue] FROM [Platform_Other].[dbo].KIT_QP_System WITH(NOLOCK)";
            Database database = null;

            DbCommand dbCommand = null;
            DataSet ds = null;

            #region 提交到相应的数据库操作

            // This test and the one guarding the parameter below must stay identical. That keeps
            // `@SetName` in the command exactly when it appears in the SQL text, so change both
            // together.
            if (!string.IsNullOrWhiteSpace(setName))
            {
                strSql += " WHERE [SetName] = @SetName";
            }

            // "PlatformStatisticsDB" is a connection name that `DatabaseFactory` resolves from
            // configuration. Several methods below use the same name.
            database = DatabaseFactory.CreateDatabase("PlatformStatisticsDB");
            dbCommand = database.GetSqlStringCommand(strSql);

            if (!string.IsNullOrWhiteSpace(setName))
            {
                database.AddInParameter(dbCommand, "@SetName", DbType.String, setName);
            }

            ds = database.ExecuteDataSet(dbCommand);

            // Only the first row is read. With a blank name there is neither `WHERE` nor `ORDER
            // BY`, so the server decides which row's value comes back. A NULL `SetValue` is
            // `DBNull`, whose `ToString` gives an empty string.
            if (ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0].Rows[0]["SetValue"].ToString();
            }

            // A missing setting and a setting with an empty value both come back as an empty
            // string, so callers cannot tell them apart.
            return string.Empty;

            #endregion 
        }
        #endregion 

        #endregion 

        #region 新闻系统

        #region 获取新闻分页列表

        /// <summary>
        /// 获取新闻分页列表
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="classId"></param>
        /// <param name="showType"></param>
        /// <returns></returns>
        public DataSet GetNewsList(int pageIndex, int pageSize, int? classId = null, short? showType = null)
        {
            // `pageIndex` counts from 1. For example, `pageIndex` 3 with `pageSize` 10 gives
            // `PageStart` 20 and `PageEnd` 30. The inner query keeps the first 30 rows, numbered 1
            // to 30, and the outer filter `IND > 20` returns rows 21 to 30.
            int PageStart = (pageIndex - 1) * pageSize;
            int PageEnd = pageIndex * pageSize;

            StringBuilder strSql = new StringBuilder();
            // The inner query numbers rows with `ROW_NUMBER` over `SortId` ascending, then
            // `ItemId` descending. The same ordering is repeated in the inner `ORDER BY` appended
            // below, so `TOP (@PageEnd)` keeps exactly the rows that get the lowest `IND` values.
            // The two orderings must match.
            strSql.Append(@"SELECT ItemId,
                                TypeId,
                                AddTime,
                                Title,
                                ShowType,
                                AccessUrl,
                                RecomBrief,
                                Content,
                                SortId
                            FROM(
                                  select TOP (@PageEnd) IND=Row_number() over(order by SortId,ItemId DESC),
                                      ItemId,
                                      TypeId,
                                      AddTime,
                                      Title,
                                      ShowType,
                                      RecomBrief,
                                      AccessUrl,
                                      Content, 
                                      SortId from News_Item WITH(NOLOCK)                                     
                                  ");

            // `classId` and `showType` filter only when they are positive; null, zero or negative
            // means no filter. The first active filter opens the `WHERE`. `showType` adds `and`
            // only when `classId` has already opened it, so both filters together produce `WHERE
            // TypeId = @ClassId and ShowType = @ShowType`.
            if (classId != null && classId > 0)
            {
                strSql.Append(" WHERE TypeId = @ClassId");
            }
            if (showType != null && showType > 0)
            {
                strSql.Append(classId != null && classId > 0 ? " and ShowType = @ShowType" : " WHERE ShowType = @ShowType");
            }

            // This closes the inner query, names it `a`, keeps rows numbered above `@PageStart`
            // and orders the result by `IND`, so rows come back in ranking order.
            strSql.Append(" order by SortId,ItemId DESC ) as a  where IND>@PageStart order by IND");

            Database database = DatabaseFactory.CreateDatabase("PlatformStatisticsDB");
            DbCommand dbCommand = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(dbCommand, "@PageStart", DbType.Int32, PageStart);
            database.AddInParameter(dbCommand, "@PageEnd", DbType.Int32, PageEnd);
            // These conditions repeat the ones used to build the SQL text, so each parameter is
            // added only when its placeholder exists.
            if (classId != null && classId > 0)
            {
                database.AddInParameter(dbCommand, "@ClassId", DbType.Int32, classId.Value);
            }
            if (showType != null && showType > 0)
            {
                // `showType` is a short but is sent as `DbType.Int32` to match the `ShowType`
                // comparison.
                database.AddInParameter(dbCommand, "@ShowType", DbType.Int32, showType.Value);
            }

            return database.ExecuteDataSet(dbCommand);
        }
        #endregion 获取新闻分页列表

        #endregion

        #region 幸运大转盘

        #region 获取幸运大转盘

        /// <summary>
        /// 获取幸运大转盘
        /// </summary>
        /// <returns></returns>
        public DataSet GetRouletteList()
        {
            StringBuilder strSql = new StringBuilder();
            // Returns every column of every row in the roulette table, with no filter or ordering.
            strSql.Append(@"SELECT * FROM dbo.KIT_QP_Roulette WITH(NOLOCK)");

            Database database = DatabaseFactory.CreateDatabase("PlatformStatisticsDB");
            DbCommand dbcmd = database.GetSqlStringCommand(strSql.ToString());

            return database.ExecuteDataSet(dbcmd);
        }
        #endregion

        #region 计算幸运大转盘结果

        /// <summary>
        /// 计算幸运大转盘结果
        /// </summary>
        /// <param name="rouletteId"></param>
        /// <param name="userId"></param>
        /// <param name="ip"></param>
        /// <returns></returns>
        public DataSet CalculateLuckDraw(int rouletteId, int userId, string ip)
        {
            Database database = DatabaseFactory.CreateDatabase("PlatformStatisticsDB");

            // The draw itself is computed inside the stored procedure. This method passes the
            // user, roulette and IP, then returns whatever result sets the procedure selects.
            DbCommand dbCommand = database.GetStoredProcCommand("[QP_GL_CalculateLuckDraw]");
            database.AddInParameter(dbCommand, "@UserID", DbType.Int32, userId);
            database.AddInParameter(dbCommand, "@rouletteId", DbType.Int32, rouletteId);
            database.AddInParameter(dbCommand, "@Ip", DbType.String, ip);

            return database.ExecuteDataSet(dbCommand);
        }

        #endregion 

        #endregion 幸运大转盘

        #region 用户接口

        #region 获取指定账号的信息

        /// <summary>
        /// 获取指定账号的信息
        /// </summary>
        /// <param name="account"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public DataSet GetAccountScoreInfo(string account, int userId)
        {
            // The parameterless `CreateDatabase` uses the default database from configuration. The
            // query names `QPServerInfoDB` explicitly, so it can run from that default connection.
            Database database = DatabaseFactory.CreateDatabase();
            string strSql = @"SELECT GameID, Accounts, NickName, OpenID, FaceID, Gender, UserRight,
                             MemberOrder, MemberOverDate, MemberMark, MemberSwitchDate, Score,
                             Currency, Experience, LoveLiness, WinCount, LostCount,
                             DrawCount, FleeCount, IsAndroid, NullityOverDate, Nullity,
                             OnlineTimeCount, SpreaderGameID, GroupID, CastleID, AliPayNO,
                             AliPayName, SafeMobile, RealityMark,UserID
                                FROM QPServerInfoDB.dbo.AccountsInfo(NOLOCK)";

            // Both filters are optional. With only `account`, rows match on `Accounts`. With only
            // `userId > 0`, rows match on `UserID`. With both, a row must match both. With
            // neither, the whole table is returned.
            if (!string.IsNullOrWhiteSpace(account))
            {
                strSql += " WHERE Accounts = @Account";
            }
            if (userId > 0)
            {
                strSql += string.IsNullOrWhiteSpace(account) ? " WHERE UserID = @UserID" : " AND UserID = @UserID";
            }

            DbCommand dbCommand = database.GetSqlStringCommand(strSql);
            // The parameters follow the same two tests used for the SQL text, so every placeholder
            // in the query has a value.
            if (!string.IsNullOrWhiteSpace(account))
            {
                database.AddInParameter(dbCommand, "@Account", DbType.String, account);
            }
            if (userId > 0)
            {
                database.AddInParameter(dbCommand, "@UserID", DbType.Int32, userId);
            }
            return database.ExecuteDataSet(dbCommand);
        }
        #endregion

        #region 获取游戏中用户ID

        /// <summary>
        /// 获取游戏中用户ID
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public string GetUserSession(int userId)
        {
            Database database = DatabaseFactory.CreateDatabase();
            // This reads from `QPAccountsDB`, not `QPServerInfoDB`, which `GetAccountScoreInfo`
            // uses. The value returned is the `GameId` column.
            string strSql = @"SELECT GameId FROM QPAccountsDB.dbo.AccountsInfo where UserID=@UserID";
            DbCommand dbCommand = database.GetSqlStringCommand(strSql);
            database.AddInParameter(dbCommand, "@UserID", DbType.Int32, userId);

            string userSession = string.Empty;
            // Disposing the reader closes it and releases the connection that `ExecuteReader`
            // opened for it.
            using (IDataReader reader = database.ExecuteReader(dbCommand))
            {
                // Only the first row is used. When no account has this `UserID`, the result stays
                // an empty string.
                if (reader.Read())
                {
                    userSession = reader["GameId"].ToString();
                }
            }
            return userSession;
        }

        #endregion

        #region 短信接口

        #region 获取短信发送状态
        /// <summary>
        /// 获取短信发送状态
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="phoneNumber"></param>
        /// <param name="verifyType"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public short CheckSendPhoneMsg(int userId, string phoneNumber, short verifyType, string token)
        {
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = null;
            // The command targets the named stored procedure. Its four inputs identify the user,
            // the phone, the verification type and the token.
            dbCommand = database.GetStoredProcCommand("[QP_PresentGold_QF_WriteSendMessageStatus]");

            database.AddInParameter(dbCommand, "@UserID", DbType.Int32, userId);
            database.AddInParameter(dbCommand, "@Mobile", DbType.String, phoneNumber);
            database.AddInParameter(dbCommand, "@Type", DbType.Int16, verifyType);
            database.AddInParameter(dbCommand, "@Token", DbType.String, token);

            // This parameter receives the procedure's `RETURN` code. It is read only after
            // `ExecuteNonQuery` completes, then converted to short through its string form. The
            // procedure defines what each code means.
            database.AddParameter(dbCommand, "@ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);
            database.ExecuteNonQuery(dbCommand);
            return Convert.ToInt16(database.GetParameterValue(dbCommand, "@ReturnValue").ToString());
        }
        #endregion

        #region 记录短信发送状态
        /// <summary>
        /// 记录短信发送状态
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="phoneNumber"></param>
        /// <param name="verifyCode"></param>
        /// <param name="verifyType"></param>
        /// <param name="ip"></param>
        /// <returns></returns>
        public short RecordSendPhoneMsg(int userId, string phoneNumber, string verifyCode, short verifyType, string ip)
        {
            Database database = DatabaseFactory.CreateDatabase();
            // This procedure records a sent verification code together with the sender's IP. It
            // reports a status through the same `ReturnValue` pattern as `CheckSendPhoneMsg`.
            DbCommand dbCommand = database.GetStoredProcCommand("[UpdateCheckCodeStatus]");

            database.AddInParameter(dbCommand, "@UserID", DbType.Int32, userId);
            database.AddInParameter(dbCommand, "@Mobile", DbType.String, phoneNumber);
            database.AddInParameter(dbCommand, "@Code", DbType.String, verifyCode);
            database.AddInParameter(dbCommand, "@Type", DbType.Int16, verifyType);
            database.AddInParameter(dbCommand, "@Ip", DbType.String, ip);

            database.AddParameter(dbCommand, "@ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);

            database.ExecuteNonQuery(dbCommand);
            return Convert.ToInt16(database.GetParameterValue(dbCommand, "@ReturnValue").ToString());
        }
        #endregion

        #region 绑定手机
        /// <summary>
        /// 绑定手机
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="phoneNumber"></param>
        /// <param name="verifyCode"></param>
        /// <param name="verifyType"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public short BandingPhone(int userId, string phoneNumber, string verifyCode, short verifyType, string token)
        {
            Database database = DatabaseFactory.CreateDatabase();
            // Binding sends the user, phone, received code, type and token in one call. The
            // procedure's `RETURN` code is passed back unchanged as the method's result.
            DbCommand dbCommand = dbCommand = database.GetStoredProcCommand("[dbo].[QP_PresentGold_BandingPhone]");

            database.AddInParameter(dbCommand, "@UserID", DbType.Int32, userId);
            database.AddInParameter(dbCommand, "@Mobile", DbType.String, phoneNumber);
            database.AddInParameter(dbCommand, "@Code", DbType.String, verifyCode);
            database.AddInParameter(dbCommand, "@Type", DbType.Int16, verifyType);
            database.AddInParameter(dbCommand, "@Token", DbType.String, token);
            database.AddParameter(dbCommand, "@ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);

            database.ExecuteNonQuery(dbCommand);

            return Convert.ToInt16(database.GetParameterValue(dbCommand, "@ReturnValue").ToString());
        }

        #endregion

        #region 判断验证码
        /// <summary>
        /// 判断验证码
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="phoneNumber"></param>
        /// <param name="verifyCode"></param>
        /// <param name="verifyType"></param>
        /// <returns></returns>
        public bool CheckVerifyCode(int userId, string phoneNumber, string verifyCode, short verifyType)
        {
            // A row matches only when user, type, mobile and code all agree exactly. The query
            // reads the `CheckCode` table of `GFLCMS` from the default connection.
            string queryStr = "SELECT isOK FROM GFLCMS.dbo.CheckCode(NOLOCK) WHERE UserId=@UserId AND Type=@Type AND Mobile=@Mobile AND Code=@Code";
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = database.GetSqlStringCommand(queryStr.ToString());

            database.AddInParameter(dbCommand, "@UserId", DbType.Int32, userId);
            database.AddInParameter(dbCommand, "@Type", DbType.Int16, verifyType);
            database.AddInParameter(dbCommand, "@Mobile", DbType.String, phoneNumber);
            database.AddInParameter(dbCommand, "@Code", DbType.String, verifyCode);

            // `result` starts at 0, so no matching row yields false.
            int result = 0;

            using (IDataReader reader = database.ExecuteReader(dbCommand))
            {
                if (reader.Read())
                {
                     // Only the first matching row is examined. Its `isOK` value is parsed from
                     // its string form.
                     result = Convert.ToInt32(reader["isOK"].ToString());
                }
            }

            // Only an `isOK` value of exactly 1 counts as verified; any other value returns false.
            return result == 1;
        }

        #endregion

        #endregion

        #region 账户中心

        #region 客户端注册

        /// <summary>
        /// 客户端注册
        /// </summary>
        /// <param name="account"></param>
        /// <param name="password"></param>
        /// <param name="spreader"></param>
        /// <param name="gender"></param>
        /// <param name="clientIp"></param>
        /// <param name="machineId"></param>
        /// <returns></returns>
        public short ClientUserRegister(string account, string password, string spreader, short gender, string clientIp, string machineId)
        {
            Database database = DatabaseFactory.CreateDatabase();

            DbCommand dbCommand = database.GetStoredProcCommand("[dbo].[QP_WSH_AccountsRegister]");
            // The nickname, remark, compellation and machine serial are sent empty. The same
            // password is passed as both the logon password and the insure password.
            database.AddInParameter(dbCommand, "@Accounts", DbType.String, account);
            database.AddInParameter(dbCommand, "@NickName", DbType.String, string.Empty);
            database.AddInParameter(dbCommand, "@SpreaderAccount", DbType.String, spreader);
            database.AddInParameter(dbCommand, "@LogonPass", DbType.String, password);
            database.AddInParameter(dbCommand, "@InsurePass", DbType.String, password);

            database.AddInParameter(dbCommand, "@Gender", DbType.Int16, gender);
            // `FaceID` is given the gender value, so the initial face follows the chosen gender.
            database.AddInParameter(dbCommand, "@FaceID", DbType.Int16, gender);
            database.AddInParameter(dbCommand, "@Remark", DbType.String, string.Empty);
            database.AddInParameter(dbCommand, "@Compellation", DbType.String, string.Empty);
            database.AddInParameter(dbCommand, "@ClientIP", DbType.String, clientIp);
            database.AddInParameter(dbCommand, "@MachineID", DbType.String, machineId);
            database.AddInParameter(dbCommand, "@MachineSerial", DbType.String, string.Empty);
            // The procedure can write up to 200 characters of error text here. That text is read
            // only when the return code is nonzero.
            database.AddOutParameter(dbCommand, "@ErrorDescribe", DbType.String, 200);
            database.AddParameter(dbCommand, "@ReturnValue", DbType.Int16, 8, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, 0);
            database.ExecuteNonQuery(dbCommand);

            short ret = Convert.ToInt16(database.GetParameterValue(dbCommand, "@ReturnValue").ToString());
            // Any nonzero return code becomes an `Exception` carrying the procedure's
            // `@ErrorDescribe` text. A normal return from this method is therefore always 0.
            if (ret != 0)
            {
                object message = database.GetParameterValue(dbCommand, "@ErrorDescribe");
                throw new System.Exception(message.ToString());
            }

            return ret;
        }
        #endregion

        #region 用户反馈
        /// <summary>
        /// 用户反馈
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="type"></param>
        /// <param name="userSuggestion"></param>
        /// <param name="cellPhone"></param>
        public void UserFeedback(int userId, string type, string userSuggestion, string cellPhone)
        {
            // Feedback goes through the "NativeWebDB" connection. Nothing is read back, and any
            // database error propagates from `ExecuteNonQuery`.
            Database database = DatabaseFactory.CreateDatabase("NativeWebDB");
            DbCommand dbCommand = database.GetStoredProcCommand("[QP_PresentGold_UserFeedback]");

            database.AddInParameter(dbCommand, "@UserID", DbType.Int32, userId);
            database.AddInParameter(dbCommand, "@Type", DbType.String, type);
            database.AddInParameter(dbCommand, "@UserSuggest", DbType.String, userSuggestion);
            database.AddInParameter(dbCommand, "@UserCelluar", DbType.String, cellPhone);

            database.ExecuteNonQuery(dbCommand);
        }
        #endregion

        #region 更改用户头像
        /// <summary>
        /// 更改用户头像
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <param name="faceId">用户头像ID</param>
        public void ModifyUserFace(int userId, int faceId)
        {
            Database database = DatabaseFactory.CreateDatabase("AccountDB");
            // This updates every `AccountsFace` row for the user. If the user has no row, nothing
            // changes, and no error is raised because the affected-row count is discarded.
            string strSql = @"UPDATE AccountsFace SET FaceID = @FaceID WHERE UserID = @UserID";
            DbCommand dbCommand = database.GetSqlStringCommand(strSql);
            database.AddInParameter(dbCommand, "@FaceID", DbType.Int32, faceId);
            database.AddInParameter(dbCommand, "@UserID", DbType.Int32, userId);
            database.ExecuteNonQuery(dbCommand);
        }
        #endregion

        #region 基本资料
        /// <summary>
        /// 基本资料
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="password"></param>
        /// <param name="gender"></param>
        /// <param name="nickName"></param>
        /// <param name="underWrite"></param>
        /// <param name="compellation"></param>
        /// <param name="qq"></param>
        /// <param name="mobilePhone"></param>
        /// <param name="ip"></param>
        /// <returns></returns>
        public string ModifyIndividual(int userId, string password, short gender, string nickName, string underWrite,
                                    string compellation, string qq, string mobilePhone, string ip)
        {
            Database database = DatabaseFactory.CreateDatabase("AccountDB");
            DbCommand dbCommand = database.GetStoredProcCommand("[dbo].[QP_PresentGold_ChangeUserBaseInfo]");
            database.AddInParameter(dbCommand, "@UserID", DbType.Int32, userId);
            database.AddInParameter(dbCommand, "@Password", DbType.String, password);
            database.AddInParameter(dbCommand, "@Gender", DbType.Int16, gender);
            database.AddInParameter(dbCommand, "@NickName", DbType.String, nickName);
            database.AddInParameter(dbCommand, "@UnderWrite", DbType.String, underWrite);
            database.AddInParameter(dbCommand, "@Compellation", DbType.String, compellation);
            database.AddInParameter(dbCommand, "@QQ", DbType.String, qq);
            // `Swipers`, `SpreadID` and `SpreadName` are always sent empty. `mobilePhone` fills
            // both `@MobilePhone` and `@Phone`.
            database.AddInParameter(dbCommand, "@Swipers", DbType.String, string.Empty);
            database.AddInParameter(dbCommand, "@MobilePhone", DbType.String, mobilePhone);
            database.AddInParameter(dbCommand, "@Phone", DbType.String, mobilePhone);
            database.AddInParameter(dbCommand, "@SpreadID", DbType.String, string.Empty);
            database.AddInParameter(dbCommand, "@SpreadName", DbType.String, string.Empty);
            database.AddInParameter(dbCommand, "@ClientIP", DbType.String, ip);
            database.AddOutParameter(dbCommand, "@ErrorDescribe", DbType.String, 200);
            database.ExecuteNonQuery(dbCommand);

            // The procedure's message text is the result. `null` gives an empty string, and
            // `DBNull.ToString()` also gives an empty string, so callers see empty text when the
            // procedure sets no message.
            object message = database.GetParameterValue(dbCommand, "@ErrorDescribe");
            if (message != null)
            {
                return message.ToString();
            }
            return string.Empty;
        }
        #endregion

        #region 游戏记录
        /// <summary>
        /// 游戏记录
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="nameId"></param>
        /// <param name="gameTime"></param>
        /// <param name="curPage"></param>
        /// <param name="pageSize"></param>
        /// <param name="recordCount"></param>
        /// <returns></returns>
        public DataSet GetGameRecord(int userId, int nameId, int gameTime, int curPage, int pageSize, ref uint recordCount)
        {
            Database database = DatabaseFactory.CreateDatabase("TreasureDB");
            DbCommand dbCommand = database.GetStoredProcCommand("[dbo].[QP_PresentGold_GetUserGameRecord]");
            database.AddInParameter(dbCommand, "@UserID", DbType.Int32, userId);
            database.AddInParameter(dbCommand, "@NameID", DbType.Int32, nameId);
            database.AddInParameter(dbCommand, "@GameTime", DbType.Int32, gameTime);
            database.AddInParameter(dbCommand, "@CurPage", DbType.Int32, curPage);
            database.AddInParameter(dbCommand, "@PageSize", DbType.Int32, pageSize);
            // The procedure's `RETURN` code carries the total record count used for paging. It is
            // read after `ExecuteDataSet` has consumed all result sets, once the value is
            // available.
            database.AddParameter(dbCommand, "@ReturnValue", DbType.Int32, 8, ParameterDirection.ReturnValue, true, 0, 0, string.Empty, DataRowVersion.Default, 0);

            DataSet userScoreInfo = database.ExecuteDataSet(dbCommand);
            // `recordCount` is written back through `ref`. A negative return code makes
            // `Convert.ToUInt32` throw `OverflowException`.
            recordCount = Convert.ToUInt32(database.GetParameterValue(dbCommand, "@ReturnValue").ToString());

            return userScoreInfo;
        }
        #endregion

        #region 登陆记录

        /// <summary>
        /// 登陆记录
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public DataSet GetLogonRecord(int userId)
        {
            Database database = DatabaseFactory.CreateDatabase("AccountDB");
            // Returns the user's logon history as selected by the stored procedure, with no paging
            // here.
            DbCommand dbCommand = database.GetStoredProcCommand("[dbo].[QP_PresentGold_GetLogonRecord]");
            database.AddInParameter(dbCommand, "@UserID", DbType.Int32, userId);

            return database.ExecuteDataSet(dbCommand);
        }
        #endregion

        #region 修改密码

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="oldPass"></param>
        /// <param name="newPass"></param>
        /// <param name="clientIP"></param>
        /// <param name="upType"></param>
        /// <returns></returns>
        public string ModifyPassword(int userId, string oldPass, string newPass, string clientIP, short upType)
        {
            Database database = DatabaseFactory.CreateDatabase("AccountDB");
            // An upType of 1 changes the logon password. Any other value changes the insure
            // password.
            string strName = upType == 1 ? "[dbo].[QP_PresentGold_ChangeLogonPaswd]" : "[dbo].[QP_PresentGold_ChangeInsurePaswd]";

            DbCommand dbCommand = database.GetStoredProcCommand(strName);
            database.AddInParameter(dbCommand, "@UserID", DbType.Int32, userId);
            database.AddInParameter(dbCommand, "@OldPass", DbType.String, oldPass);
            database.AddInParameter(dbCommand, "@NewPass", DbType.String, newPass);
            database.AddInParameter(dbCommand, "@ClientIP", DbType.String, clientIP);
            database.AddOutParameter(dbCommand, "@ErrorDescribe", DbType.String, 200);

            database.ExecuteNonQuery(dbCommand);
            // The procedure signals failure through this text. `null` becomes an empty string, and
            // `DBNull` also converts to an empty string, so an empty result is what callers see
            // when no message is set.
            object message = database.GetParameterValue(dbCommand, "@ErrorDescribe");
            if (message == null)
            {
                return string.Empty;
            }
            return message.ToString();
        }

        #endregion

        #region 绑定机器码

        /// <summary>
        /// 绑定机器码
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="password"></param>
        /// <param name="ip"></param>
        /// <param name="machineId"></param>
        /// <param name="opeType">0-绑定 1-解除绑定</param>
        /// <returns></returns>
        public string MoorMachine(int userId, string password, string ip, string machineId, short opeType)
        {
            Database database = DatabaseFactory.CreateDatabase("AccountDB");
            DbCommand dbCommand = null;
            // Only an `opeType` of 0 binds. Every other value, not just 1, unbinds.
            if (opeType == 0)
            {
                dbCommand = database.GetStoredProcCommand("[QP_PresentGold_UserBindingMachineID]");
            }
            else
            {
                dbCommand = database.GetStoredProcCommand("[QP_PresentGold_UserUnBindingMachineID]");
            }

            // Both procedures receive the same five parameters, so the branch above only selects
            // which procedure runs.
            database.AddInParameter(dbCommand, "@UserID", DbType.Int32, userId);
            database.AddInParameter(dbCommand, "@Password", DbType.String, password);
            database.AddInParameter(dbCommand, "@ClientIP", DbType.String, ip);
            database.AddInParameter(dbCommand, "@BindMachineID", DbType.String, machineId);
            database.AddOutParameter(dbCommand, "@ErrorDescribe", DbType.String, 200);

            database.ExecuteNonQuery(dbCommand);
            object message = database.GetParameterValue(dbCommand, "@ErrorDescribe");
            if (message == null)
            {
                return string.Empty;
            }
            return message.ToString();
        }

        #endregion

        #region 存取款
        /// <summary>
        /// 存取款
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="score"></param>
        /// <param name="ip"></param>
        /// <param name="machineId"></param>
        /// <param name="password"></param>
        /// <param name="opeType"></param>
        /// <returns></returns>
        public string UserSaveOrTakeScore(int userId, long score, string ip, string machineId, string password, short opeType)
        {
            Database database = DatabaseFactory.CreateDatabase("TreasureDB");
            DbCommand dbCommand = null;
            // An opeType of 1 deposits and sends only the score. Any other value withdraws and
            // also sends the password.
            if (opeType == 1)
            {
                dbCommand = database.GetStoredProcCommand("[QP_PresentGold_UserSaveScore]");
                database.AddInParameter(dbCommand, "@Score", DbType.Int64, score);
            }
            else
            {
                dbCommand = database.GetStoredProcCommand("[QP_PresentGold_UserTakeScore]");
                database.AddInParameter(dbCommand, "@UserTakeScore", DbType.Int64, score);
                database.AddInParameter(dbCommand, "@Password", DbType.String, password);
            }

            // These shared parameters are added after the branch-specific ones. `AddressID` and
            // `AgentID` are always sent as 0.
            database.AddInParameter(dbCommand, "@UserID", DbType.Int32, userId);
            database.AddInParameter(dbCommand, "@AddressID", DbType.Int16, 0);
            database.AddInParameter(dbCommand, "@AgentID", DbType.Int16, 0);
            database.AddInParameter(dbCommand, "@ClientIP", DbType.String, ip);
            database.AddInParameter(dbCommand, "@MachineID", DbType.String, machineId);
            database.AddOutParameter(dbCommand, "@ErrorDescribe", DbType.String, 200);

            database.ExecuteNonQuery(dbCommand);

            // The message convention matches `ModifyPassword`: a missing or NULL message comes
            // back as an empty string, and any text is returned as is.
            object message = database.GetParameterValue(dbCommand, "@ErrorDescribe");
            if (message == null)
            {
                return string.Empty;
            }
            return message.ToString();
        }
        #endregion

        #region 实物资料
        /// <summary>
        /// 实物资料
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataSet GetPrizeModel(int id)
        {
            // Returns the prize row with this `Id`, or an empty table when none exists.
            string strSql = @"SELECT * FROM dbo.QP_PresentGold_PrizeModel WITH(NOLOCK) WHERE Id=@Id";
            Database database = DatabaseFactory.CreateDatabase("TreasureDB");
            DbCommand dbCommand = database.GetSqlStringCommand(strSql);
            database.AddInParameter(dbCommand, "@Id", DbType.Int32, id);

            return database.ExecuteDataSet(dbCommand);
        }

        #endregion

        #region 兑换实物列表
        /// <summary>
        /// Returns every prize row with no filter or ordering; it reads the same table as
        /// `GetPrizeModel`.
        /// </summary>
        public DataSet GetExchangePrizeList()
        {
            string sql = @"SELECT * FROM dbo.QP_PresentGold_PrizeModel WITH(NOLOCK)";

            Database database = DatabaseFactory.CreateDatabase("TreasureDB");
            DbCommand dbCommand = database.GetSqlStringCommand(sql);

            return database.ExecuteDataSet(dbCommand);
        }
        #endregion 

        #endregion 账户中心

        #endregion
    }
}
