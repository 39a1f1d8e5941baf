/*
 * Business-layer facade for agent accounts that forwards nearly every operation to one
 * DAL.ProxyInfo object, including login, score transfers, freezing, and level, profit and
 * announcement queries. Beyond forwarding, it keeps agent models in DataCache for a configured
 * number of minutes and converts DataTables into model lists. It also holds a static in-memory map
 * from each account to a SHA-256 hash of its session id plus account. A session validates through
 * GetUserLoginKey only after UserLoginCacheSession has stored its hash for that account in the
 * same process.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Text;
using System.Security.Cryptography;
using SolroMex.Common;
using SolroMex.Model;
using SolroMex.DAL;
using SolroMex.Common.DEncrypt;

namespace SolroMex.BLL
{
    /// <summary>
    /// 代理表
    /// </summary>
    public class ProxyInfo
    {
        /// <summary>
        /// One data-access object per BLL instance; the session methods use the static dictionary
        /// instead of this object.
        /// </summary>
        private readonly SolroMex.DAL.ProxyInfo dal = new SolroMex.DAL.ProxyInfo();
        #region  BasicMethod

        /// <summary>
        /// 最大ID
        /// </summary>
        /// <returns></returns>
        public int GetMaxId()
        {
            return dal.GetMaxId();
        }


        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int ProxyID)
        {
            return dal.Exists(ProxyID);
        }

        /// <summary>
        /// 创建一个新的代理用户
        /// </summary>
        /// <returns></returns>
        public int Add(string username,string password, string realName, string phone, string qq, int AssignProportion, int initDeposit,
            int belongsAgent, string ip, int authority = 0,int profitProportion = 0)
        {
            return dal.Add(username,password, realName, phone, qq, AssignProportion, initDeposit, belongsAgent, ip, authority,profitProportion);
        }

        /// <summary>
        /// 更新一个代理信息
        /// </summary>
        public int Update(int ProxyId, string password, string realName, string phone, string qq, int assignProportion, string ip, string handlerUserAccount, int authority = 0, string bankPassword = null, int profitProportion = 0)
        {
            // The DAL call moves authority ahead of handlerUserAccount, so the two parameter lists
            // differ in order even though the names match.
            return dal.Update(ProxyId, password, realName, phone, qq, assignProportion, ip, authority, handlerUserAccount,bankPassword,profitProportion);
        }


        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int ProxyID)
        {

            return dal.Delete(ProxyID);
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public Model.ProxyInfo GetModel(int ProxyID)
        {

            return dal.GetModel(ProxyID);
        }

        /// <summary>
        /// 获取代理账号
        /// </summary>
        /// <param name="ProxyID"></param>
        /// <returns></returns>
        public string GetProxyAccount(int ProxyID)
        {
            var proxyInfo = dal.GetModel(ProxyID);
            // null when no agent with that ID exists.
            return proxyInfo == null ? null : proxyInfo.account;
        }
        /// <summary>
        /// 得到一个对象实体，从缓存中。
        /// </summary>
        public Model.ProxyInfo GetModelByCache(int ProxyID)
        {
            // The key joins a fixed prefix with the ID, so agent 15 is cached under
            // "GeneralProxyModel-15" and every call with that ID shares one entry.
            string CacheKey = "GeneralProxyModel-" + ProxyID;
            object objModel = SolroMex.Common.DataCache.GetCache(CacheKey);
            // The database is queried only on a cache miss; a cached model is returned until it
            // expires.
            if (objModel == null)
            {
                // Any exception from the DAL, the config read or the cache write is swallowed. If
                // GetModel throws, the method returns null; if only the caching step throws, the
                // loaded model is still returned, uncached.
                try
                {
                    objModel = dal.GetModel(ProxyID);
                    // A null result is not cached, so lookups for IDs that do not exist go to the
                    // database every time.
                    if (objModel != null)
                    {
                        int ModelCache = SolroMex.Common.ConfigHelper.GetConfigInt("ModelCache");
                        // Absolute expiry ModelCache minutes from now: a setting of 30 keeps the
                        // model for half an hour no matter how often it is read, and TimeSpan.Zero
                        // adds no sliding window.
                        SolroMex.Common.DataCache.SetCache(CacheKey, objModel, DateTime.Now.AddMinutes(ModelCache), TimeSpan.Zero);
                    }
                }
                catch
                { }
            }
            // Null when the lookup found nothing or failed.
            return (Model.ProxyInfo)objModel;
        }
        /// <summary>
        /// DataTable转换List
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public List<Model.ProxyInfo> DataTableToList(DataTable dt)
        {
            // Unlike PayOrder.DataTableToList, this returns an empty list rather than null when
            // the table has no rows.
            List<Model.ProxyInfo> modelList = new List<Model.ProxyInfo>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                Model.ProxyInfo model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = dal.DataRowToModel(dt.Rows[n]);
                    // Rows that the DAL maps to null are skipped, so the list may be shorter than
                    // the row count.
                    if (model != null)
                    {
                        modelList.Add(model);
                    }
                }
            }
            return modelList;
        }

        public DataSet GetSendBounsDetail(int belongsAgent, int? proxyId, DateTime? startTime, DateTime? EndTime, bool isSummary, int startIndex,int endIndex, short doCount = 0, string orderByStr = null)
        {
            // All paging, summary and ordering arguments go to the DAL in the same order; doCount
            // defaults to 0 and orderByStr to null.
            return dal.GetSendBounsDetail(belongsAgent, proxyId, startTime, EndTime, isSummary,startIndex,endIndex, doCount, orderByStr);
        }


        /// <summary>
        /// 执行计划任务
        /// </summary>
        public void ExecPlan(int execType = 0)
        {
            dal.ExecPlan(execType);
        }

        /// <summary>
        /// 获取下级代理数据统计
        /// </summary>
        /// <param name="proxyId"></param>
        /// <param name="lowerProxyAccount"></param>
        /// <param name="lowerProxyId"></param>
        /// <param name="nullity"></param>
        /// <returns></returns>
        public DataSet GetProxyStat(int proxyId, string lowerProxyAccount, int lowerProxyId, short nullity)
        {
            return dal.GetProxyStat(proxyId, lowerProxyAccount, lowerProxyId, nullity);
        }

        /// <summary>
        /// A null serverID is passed through unchanged as the default.
        /// </summary>
        public DataSet GetGameRoomControl(int? serverID = null)
        {
            return dal.GetGameRoomControl(serverID);
        }

        /// <summary>
        /// 代理登录
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="ip"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public Model.ProxyInfo ProxyLogin(string username, string password, string ip, out int result)
        {
            // The DAL sets result, and it reaches the caller through this method's out parameter.
            return dal.ProxyLogin(username, password, ip, out result);
        }

        /// <summary>
        /// 退出 更改状态
        /// </summary>
        /// <param name="proxyId"></param>
        public void ProxyLoginOut(int proxyId)
        {
            dal.ProxyLoginOut(proxyId);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public Model.ProxyInfo GetModel(string username, string password)
        {
            return dal.GetModel(username, password);
        }


        /// <summary>
        /// 根据账号得到一个对象实体
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public Model.ProxyInfo GetModel(string username)
        {
            return dal.GetModel(username);
        }



        /// <summary>
        /// 根据ID查询所有的直属的下级代理ID
        /// </summary>
        /// <param name="proxyId"></param>
        /// <returns></returns>
        public List<int> GetAllSubProxyId(int proxyId)
        {
            return dal.GetAllSubProxyId(proxyId);
        }

        /// <summary>
        /// 判断管理员账号是否已经存在
        /// </summary>
        public bool Exists(string username)
        {
            return dal.Exists(username);
        }

        /// <summary>
        /// 代理之间转账(包括代理与自己的下级代理/直属玩家操作)
        /// </summary>
        public int TransProxyScore(int Sender, int Receiver, long Amount, string IP, string handlerUserAccount)
        {
            // Amount is a long and is passed unchanged; the DAL's int return value goes back to
            // the caller as is.
            return dal.TransProxyScore(Sender, Receiver, Amount, IP, handlerUserAccount);
        }
        /// <summary>
        /// 列表
        /// </summary>
        public DataSet GetProxyList(int proxyID, string subProxyName, int subProxyID, int startIndex, int endIndex, short doCount = 0, string orderByStr = null, short nullity = -1, int parentProxyId = -1, string parentAccount = null)
        {
            return dal.GetProxyList(proxyID, subProxyName, subProxyID, startIndex, endIndex, doCount, orderByStr, nullity, parentProxyId, parentAccount);
        }

        /// <summary>
        /// 代理发放佣金
        /// </summary>
        public int SendBonus(int sender, int receiver, string ip)
        {
            return dal.SendBonus(sender, receiver, ip);
        }

        /// <summary>
        /// 代理冻结/取消冻结/代理自己冻结自己
        /// </summary>
        public int FreezeProxy(int proxyId, int subProxyId, int operate, string ip)
        {
            return dal.FreezeProxy(proxyId, subProxyId, operate, ip);
        }

        /// <summary>
        /// 代理币的统计信息
        /// </summary>
        public DataSet GetProxyStatics(int ProxyId, int modelType = 0)
        {
            return dal.GetProxyStatics(ProxyId, modelType);
        }

        /// <summary>
        /// 订单操作
        /// </summary>
        public int DealWithPayOrder(int OperatorId, int OrderId, int OrderStatus, string CancelRemark, string IP, string handlerUserAccount, short OpertorType = 1)
        {
            // OpertorType defaults to 1 when the caller omits it; the other arguments keep their
            // order in the DAL call.
            return dal.DealWithPayOrder(OperatorId, OrderId, OrderStatus, CancelRemark, IP, handlerUserAccount, OpertorType);
        }

        /// <summary>
        /// 按操作统计该代理的分数变化
        /// </summary>
        public List<Model.ScoreChangeRecord> GetTotalScoreByOperate(int proxyId)
        {
            return dal.GetTotalScoreByOperate(proxyId);
        }

        /// <summary>
        /// 列表
        /// </summary>
        public DataSet GetOperatorScoreList(int proxyId, bool operate, int startIndex, int endIndex, short doCount = 0, short searType = 0, string orderByStr = null)
        {
            return dal.GetOperatorScoreList(proxyId, operate, startIndex, endIndex, doCount, searType, orderByStr);
        }

        /// <summary>
        /// 列表
        /// </summary>
        public DataSet GetProxyLevel()
        {
            return dal.GetProxyLevel();
        }
        /// <summary>
        /// 最大代理等级
        /// </summary>
        /// <returns></returns>
        public int GetMaxProxyLevel()
        {
            return dal.GetMaxProxyLevel();
        }
        /// <summary>
        /// 代理等级
        /// </summary>
        /// <param name="levelId"></param>
        /// <returns></returns>
        public string GetProxyLevelNameById(int levelId)
        {
            return dal.GetProxyLevelNameById(levelId);
        }
        /// <summary>
        /// 添加代理等级
        /// </summary>
        /// <param name="proxyId"></param>
        /// <returns></returns>
        public bool AddProxyLevel(int proxyId)
        {
            return dal.AddProxyLevel(proxyId);
        }
        /// <summary>
        /// 代理等级
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="id"></param>
        /// <param name="levelName"></param>
        /// <returns></returns>
        public bool UpdateProxyLevel(int userid, int id, string levelName)
        {
            return dal.UpdateProxyLevel(userid, id, levelName);
        }
        /// <summary>
        /// 代理等级
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteProxyLevel(int userid, int id)
        {
            return dal.DeleteProxyLevel(userid, id);
        }

        /// <summary>
        /// 代理列表
        /// </summary>
        public DataSet GetProxyProfitList(int proxyId, DateTime? startDate, DateTime? endDate, int searchProxyId, string proxyAccount, int handleType, int startIndex, int endIndex, int doCount = 0, string orderByStr = null)
        {
            return dal.GetProxyProfitList(proxyId,startDate,endDate,searchProxyId,proxyAccount,handleType,startIndex,endIndex,doCount,orderByStr);
        }

        /// <summary>
        /// 会员列表
        /// </summary>
        public DataSet GetMemberWinLostScoreList(int proxyId, DateTime? startDate, DateTime? endDate, int searchProxyId, string proxyAccount, int handleType, int startIndex, int endIndex, int doCount = 0, int searchType = -1, string orderByStr = null)
        {
            // searchType defaults to -1 and orderByStr to null before the call is forwarded.
            return dal.GetMemberWinLostScoreList(proxyId, startDate, endDate, searchProxyId, proxyAccount, handleType, startIndex, endIndex, doCount, searchType, orderByStr);
        }
        /// <summary>
        /// 操作列表
        /// </summary>
        public DataSet GetOperateTypeList()
        {
            return dal.GetOperateTypeList();
        }


        /// <summary>
        /// 游戏公告发送
        /// </summary>
        /// <param name="marquee"></param>
        public void SendMarquee(Model.Marquee marquee)
        {
            dal.SendMarquee(marquee);
        }

        /// <summary>
        /// 游戏公告列表
        /// </summary>
        public DataSet GetMarqueeList(int userId, DateTime? startTime, DateTime? endTime, int startIndex, int endIndex, int doCount = 0, string orderByStr = null)
        {
            return dal.GetMarqueeList(userId, startTime, endTime, startIndex, endIndex, doCount, orderByStr);
        }

        /// <summary>
        /// 保存用户登陆登陆凭证 用作SESSION 校验
        /// </summary>
        /// <param name="account"></param>
        /// <param name="sessionId"></param>
        public void UserLoginCacheSession(string account, string sessionId)
        {
            // Storing replaces any earlier hash for the account, so after a second login only the
            // newest session id validates. For account "a1" and session "s9", the stored value is
            // the hash of "s9a1".
            UserLoginSessionId[account] = HashLoginKey(sessionId + account);
        }

        /// <summary>
        /// Static and held in process memory, so entries are lost when the application restarts and
        /// are not shared between servers; concurrent requests may read and write it at once.
        /// </summary>
        static ConcurrentDictionary<string, string> UserLoginSessionId = new ConcurrentDictionary<string, string>();//用户登陆密钥 用作判断Session 合法性    

        /// <summary>
        /// 判断用户 凭证是否合法 用作SESSION 校验
        /// </summary>
        /// <param name="account"></param>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public bool GetUserLoginKey(string account, string sessionId)
        {
            string key;
            // An account with no stored hash, such as one that has not logged in since the process
            // started, is rejected.
            if (!UserLoginSessionId.TryGetValue(account, out key))
            {
                return false;
            }
            // The hash is recomputed the same way as when it was stored, so only the same session
            // id paired with the same account string matches; the string comparison is ordinal and
            // case-sensitive.
            return key == HashLoginKey(sessionId + account);
        }

        private static string HashLoginKey(string value)
        {
            using (SHA256 sha = SHA256.Create())
            {
                // A null input hashes as an empty string, and the text is encoded as UTF-8 before
                // hashing.
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(value ?? string.Empty));
                // BitConverter.ToString yields uppercase hex pairs joined by dashes; removing the
                // dashes leaves a 64-character string for the 32-byte digest.
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }

        /// <summary>
        /// 根据ID查询所有的直属的下级代理ID(包括指定的代理ID)
        /// </summary>
        /// <param name="proxyId"></param>
        /// <returns></returns>
        public List<int> GetAllProxyId(int proxyId)
        {
            return dal.GetAllProxyId(proxyId);
        }
        #endregion  BasicMethod
    }
}
