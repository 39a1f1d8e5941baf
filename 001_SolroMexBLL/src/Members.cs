/*
 * Business-layer wrapper for member accounts. Most methods hand their arguments to one private
 * data-access instance and return its result unchanged. DeleteList filters the id list before
 * deleting, and GetModelByCache puts a per-user cache in front of the id lookup. DataTableToList
 * maps a table's rows to models through the same instance, so a table from the paging queries can
 * become a typed list. GetMemberRank picks one of two ranking queries from a type code, and
 * DealWithPayOrder adds a fixed argument of its own.
 */
using SolroMex.Common;
using System;
using System.Collections.Generic;
using System.Data;

namespace SolroMex.BLL
{
    /// <summary>
    /// 用户信息
    /// </summary>
    public class Members
    {
        /// <summary>
        /// Created with each Members object. Every method in the class goes through this one
        /// instance.
        /// </summary>
        private readonly SolroMex.DAL.Members dal = new SolroMex.DAL.Members();

        /// <summary>
        /// 获取用户Id的值
        /// </summary>
        public int GetMaxId()
        {
            return dal.GetMaxId();
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int UserID)
        {
            // Overloads resolve by argument type: an int checks by id and a string checks by name.
            return dal.Exists(UserID);
        }

        /// <summary>
        /// 是否存在该角色名
        /// </summary>
        public bool Exists(string name)
        {
            return dal.Exists(name);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(SolroMex.Model.Members model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(SolroMex.Model.Members model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int UserID)
        {

            return dal.Delete(UserID);
        }
        /// <summary>
        /// 批量删除数据
        /// </summary>
        public bool DeleteList(string UserIDlist)
        {
            // The raw id list is not passed on as given. It first goes through
            // PageValidate.SafeLongFilter with 0 as the second argument, and only that result
            // reaches the delete.
            return dal.DeleteList(PageValidate.SafeLongFilter(UserIDlist, 0));
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SolroMex.Model.Members GetModel(int UserID)
        {
            // Same overload pattern as Exists: an int loads by id and a string loads by name.
            // Neither call here is cached.
            return dal.GetModel(UserID);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SolroMex.Model.Members GetModel(string name)
        {
            return dal.GetModel(name);
        }

        /// <summary>
        /// 得到一个对象实体，从缓存中
        /// </summary>
        public SolroMex.Model.Members GetModelByCache(int UserID)
        {
            // Each user gets one cache entry. For example, UserID 42 gives the key "Members-42",
            // so entries for different users never collide.
            string CacheKey = "Members-" + UserID;
            object objModel = DataCache.GetCache(CacheKey);
            // Only a miss touches the data layer. A hit returns the cached object as it stands,
            // without reloading it.
            if (objModel == null)
            {
                // Exceptions from the load or the caching are swallowed. A failed load returns
                // null; if only the caching step fails, the loaded model is still returned.
                try
                {
                    objModel = dal.GetModel(UserID);
                    // A null model is not cached, so a lookup for a user with no record goes to
                    // the data layer again on every call.
                    if (objModel != null)
                    {
                        // The lifetime is read from the ModelCache setting, in minutes. A setting
                        // of 10 makes the entry expire ten minutes after it is stored, and
                        // TimeSpan.Zero is passed as the sliding argument.
                        int ModelCache = ConfigHelper.GetConfigInt("ModelCache");
                        DataCache.SetCache(CacheKey, objModel, DateTime.Now.AddMinutes(ModelCache), TimeSpan.Zero);
                    }
                }
                catch { }
            }
            return (SolroMex.Model.Members)objModel;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<SolroMex.Model.Members> DataTableToList(DataTable dt)
        {
            List<SolroMex.Model.Members> modelList = new List<SolroMex.Model.Members>();
            // An empty table skips the loop and yields an empty list. A null table throws here.
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                SolroMex.Model.Members model;
                for (int n = 0; n < rowsCount; n++)
                {
                    // Row conversion is done by the data layer. Rows it maps to null are dropped,
                    // so the list can be shorter than the table.
                    model = dal.DataRowToModel(dt.Rows[n]);
                    if (model != null)
                    {
                        modelList.Add(model);
                    }
                }
            }
            return modelList;
        }

        /// <summary>
        /// 获得会员总数
        /// </summary>
        public int GetRecordCount(string strWhere)
        {
            return dal.GetRecordCount(strWhere);
        }


        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public DataSet GetListByPage(string strWhere, string orderby, int startIndex, int endIndex)
        {
            return dal.GetListByPage(strWhere, orderby, startIndex, endIndex);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetMemberStat(int proxyId, int proxyLevel, string userName, int userID, int lowerProxyId, int nullity)
        {
            return dal.GetMemberStat(proxyId, proxyLevel, userName, userID, lowerProxyId, nullity);
        }

        /// <summary>
        /// 会员数据统计报表
        /// </summary>
        public DataSet GetMemberGameStat(int proxyId, int userid, string userName, int gameId, DateTime beginTime, DateTime endTime)
        {
            return dal.GetMemberGameStat(proxyId, userid, userName, gameId, beginTime, endTime);
        }

        /// <summary>
        /// 注册游戏会员账号
        /// </summary>
        public int AddMemberToGameUser(string UserName, string password, string recommendName, string phone, string qq, int sex, int belongsAgent, string ip, string realName, string handlerUserAccount, string registerMachine)
        {
            return dal.AddMemberToGameUser(UserName, password, recommendName, phone, qq, sex, belongsAgent, ip, realName, handlerUserAccount, registerMachine);
        }
        /// <summary>
        /// 修改会员账号资料
        /// </summary>
        public int ModifyMemberToGameUser(int ProxyID, int UserId, string password, string realName, string phone, string qq, int NewProxyId, string ip, string handlerUserAccount, string bankPwd)
        {
            return dal.ModifyMemberToGameUser(ProxyID, UserId, password, realName, phone, qq, NewProxyId, ip, handlerUserAccount, bankPwd);
        }

        /// <summary>
        /// 会员信息
        /// </summary>
        public DataSet GetModelInfo(int userId = 0, string userAccount = null)
        {
            // Both parameters are optional. The defaults 0 and null are forwarded as they are, and
            // this layer does not check that either one is set.
            return dal.GetModelInfo(userId, userAccount);
        }
        /// <summary>
        /// 游戏玩家列表
        /// </summary>
        /// <param name="proxyID">当前代理商ID</param>
        /// <param name="orderByStr">排序</param>
        public DataSet GetMemberList(int proxyID, string userName, int userID,  int startIndex, int endIndex, short doCount = 0, int lowerProxyId = 0, int nullity = -1, string orderByStr = null)
        {
            // The defaults (doCount 0, lowerProxyId 0, nullity -1, no ordering string) are
            // forwarded unchanged. No paging or filtering logic is added at this level.
            return dal.GetMemberList(proxyID, userName, userID, startIndex, endIndex, doCount, lowerProxyId, nullity, orderByStr);
        }

        /// <summary>
        /// 玩家退水列表
        /// </summary>
        public DataSet GetUserTaxList(int userID, int startIndex, int endIndex, short doCount = 0, string orderByStr = null)
        {
            return dal.GetUserTaxList(userID, startIndex, endIndex, doCount, orderByStr);
        }

        /// <summary>
        /// 代理退水列表
        /// </summary>
        public DataSet GetProxyTaxList(int ProxyId, int startIndex, int endIndex, short doCount = 0, string orderByStr = null)
        {
            return dal.GetProxyTaxList(ProxyId, startIndex, endIndex, doCount, orderByStr);
        }

        /// <summary>
        /// 下级分数变更记录
        /// </summary>
        public DataSet GetUserScoreList(int userID, short operate, int startIndex, int endIndex, short doCount = 0, int proxyId = 0, string orderByStr = null)
        {
            return dal.GetUserScoreList(userID, operate, startIndex, endIndex, doCount, proxyId, orderByStr);
        }
        /// <summary>
        /// 玩家解锁游戏场景
        /// </summary>
        public int UnlockMathine(int ProxyID, int UserID, string IP, string handlerUserAccount)
        {
            return dal.UnlockMathine(ProxyID, UserID, IP, handlerUserAccount);
        }
        /// <summary>
        /// 玩家冻结/解冻游戏账号
        /// </summary>
        public int FreezeGameUser(int ProxyID, int UserID, int Operate, string IP, string handlerUserAccount)
        {
            return dal.FreezeGameUser(ProxyID, UserID, Operate, IP, handlerUserAccount);
        }
        /// <summary>
        /// 会员游戏币转账
        /// </summary>
        public int TransMemberScore(int Sender, int Receiver, long Amount, string IP, string handlerUserAccount)
        {
            // Amount is a long and goes through untouched. No check of sender, receiver or amount
            // happens in this layer.
            return dal.TransMemberScore(Sender, Receiver, Amount, IP, handlerUserAccount);
        }

        /// <summary>
        /// 玩家游戏记录
        /// </summary>
        public DataSet GetUserGameRecord(int proxyId, int SubProxyId, int userid, string userName, int gameId, DateTime beginTime, DateTime endTime, int startIndex, int endIndex, short doCount = 0, string orderByStr = null)
        {
            return dal.GetUserGameRecord(proxyId, SubProxyId, userid, userName, gameId, beginTime, endTime, startIndex, endIndex, doCount, orderByStr);
        }

        /// <summary>
        /// 精准打击游戏统计
        /// </summary>
        public int GetUserGameRecordCount(int proxyId, int SubProxyId, int userid, string userName, int gameId, DateTime beginTime, DateTime endTime, int startIndex, int endIndex, short doCount = 0, string orderByStr = null)
        {
            // Takes exactly the same arguments as GetUserGameRecord, including the paging bounds
            // and orderByStr. It returns an int from a separate data-layer call.
            return dal.GetUserGameRecordCount(proxyId, SubProxyId, userid, userName, gameId, beginTime, endTime, startIndex, endIndex, doCount, orderByStr);
        }

        /// <summary>
        /// 玩家盈利排行榜
        /// </summary>
        public DataSet GetMemberRank(int RankType, int proxyId, DateTime rankdate)
        {
            DataSet ds = null;
            // Type 0 selects the loss ranking, which takes no date, so rankdate is ignored in that
            // case. Type 1 and every other value, such as 2 or -1, fall through to the win ranking
            // for rankdate.
            switch (RankType)
            {
                case 0:
                    ds = dal.GetMemberLoseRank(proxyId);
                    break;
                case 1:
                    ds = dal.GetMemberWinRank(proxyId, rankdate);
                    break;
                default:
                    ds = dal.GetMemberWinRank(proxyId, rankdate);
                    break;
            }
            return ds;
        }

        /// <summary>
        /// 用户游戏控制
        /// 会员游戏特别设置
        /// </summary>
        public DataSet GetUserGameControl(int Sender, int UserID, int Vip, int startIndex, int endIndex, short doCount = 0)
        {
            return dal.GetUserGameControl(Sender, UserID, Vip, startIndex, endIndex, doCount);
        }
        /// <summary>
        /// 会员游戏特别设置
        /// </summary>
        public int UserGameControl(int Sender, int UserId, long ControlValue, string IP, int GameId = 0, int RoomId = 0)
        {
            // GameId and RoomId default to 0 when omitted, and that 0 is forwarded as it is.
            return dal.UserGameControl(Sender, UserId, ControlValue, IP, GameId, RoomId);
        }
        /// <summary>
        /// 处理网银订单
        /// </summary>
        public int DealWithPayOrder(int UserId, int OrderId, string CancelRemark, string IP)
        {
            // The fifth argument is fixed at 1 here, so callers of this method cannot choose it.
            return dal.DealWithPayOrder(UserId, OrderId, CancelRemark, IP, 1);
        }

        /// <summary>
        /// 游戏会员信息
        /// </summary>
        public SolroMex.Model.TUsers GetGameUserInfo(int UserId)
        {
            return dal.GetGameUserInfo(UserId);
        }

        /// <summary>
        /// 游戏会员信息
        /// </summary>
        public SolroMex.Model.TUsers GetGameUserInfo(string UserName)
        {
            return dal.GetGameUserInfo(UserName);
        }

        /// <summary>
        /// Loads the user's score model from the data layer and returns it unchanged, with no
        /// caching.
        /// </summary>
        public SolroMex.Model.GameUserScore GetGameUserScore(int UserId)
        {
            return dal.GetGameUserScore(UserId);
        }

        /// <summary>
        /// 会员游戏币变动记录
        /// </summary>
        public DataSet GetGameScoreLocker(int proxyId, int startIndex, int endIndex, int doCount = 0)
        {
            return dal.GetGameScoreLocker(proxyId, startIndex, endIndex, doCount);
        }

        /// <summary>
        /// 当前玩家金币走势图
        /// </summary>
        /// <param name="userId">会员ID</param>
        public DataSet GetScoreRanking(int userId = 0)
        {
            return dal.GetScoreRanking(userId);
        }

        /// <summary>
        /// 玩家赢钱榜
        /// </summary>
        public DataSet GetWinRanking(int userId = 0, int searchType = 0)
        {
            return dal.GetWinRanking(userId, searchType);
        }
    }
}
