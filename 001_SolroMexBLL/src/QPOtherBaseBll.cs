using System;
using System.Data;
using SolroMex.DAL;
using SolroMex.Model;
using SolroMex.Common;

namespace SolroMex.BLL
{
    /// <summary>
    /// QPOtherBase表数据访问类。
    /// </summary>
    public class QPOtherBaseBll
    {
        /// <summary>
        /// One data-access instance per business object; every call below goes through it, and the
        /// class keeps no other per-instance state.
        /// </summary>
        private readonly QPOtherBaseDal QPOtherBaseDalObj = new QPOtherBaseDal();

        #region 基本方法

        /// <summary>
        /// 根据配置名获取值
        /// </summary>
        ///<param name="setName">配置名</param>
        ///<returns>对应的值，如果指定的获取值失败则返回null。</returns>
        public string GetSystemSetValueByName(string setName)
        {
            return QPOtherBaseDalObj.GetSystemSetValueByName(setName);
        }

        /// <summary>
        /// 根据配置名获取值(带缓存)。
        /// </summary>
        ///<param name="setName">配置名</param>
        ///<returns>对应的值。</returns>
        public string GetSystemSetValueForCache(string setName)
        {
            // The setting name is used directly as the cache key, so it shares the key space with
            // every other entry stored through DataCache.
            string result;
            // Only a null lookup counts as a miss; a cached empty string is returned as-is without
            // going back to the database.
            object obj = DataCache.GetCacheByExpire(setName);

            if (obj == null)  //不存在，则从数据库取然后缓存
            {
                result = QPOtherBaseDalObj.GetSystemSetValueByName(setName);
                // Absolute expiry of cacheTimeOut minutes from now with no sliding window, e.g.
                // with 5 a value read at 10:00 is reloaded on the first call after 10:05.
                DataCache.SetCacheAndExpire(setName, result, DateTime.Now.AddMinutes(cacheTimeOut), TimeSpan.Zero);
            }
            else
            {
                // Whatever object sits under this key is turned into text with ToString, so a
                // non-string stored under the same name by other code comes back as its string
                // form.
                result = obj.ToString();
            }

            return result;
        }

        /// <summary>
        /// 根据配置名获取值(带缓存)。
        /// </summary>
        ///<param name="setName">配置名</param>
        ///<returns>对应的值。</returns>
        public string GetSystemSetValueForCache(string setName, DateTime expireTime)
        {
            // Same lookup as the overload above, except the caller picks the absolute expiry
            // instead of the fixed minute count.
            string result;
            // The expiry is only applied when this call fills the cache; if the key is already
            // cached, expireTime is ignored and the existing entry keeps its own expiry.
            object obj = DataCache.GetCacheByExpire(setName);

            if (obj == null)  //不存在，则从数据库取然后缓存
            {
                result = QPOtherBaseDalObj.GetSystemSetValueByName(setName);
                // expireTime should lie in the future; TimeSpan.Zero means the entry is not kept
                // alive by reads.
                DataCache.SetCacheAndExpire(setName, result, expireTime, TimeSpan.Zero);
            }
            else
            {
                result = obj.ToString();
            }

            return result;
        }

        /// <summary>
        /// 获取新闻列表
        /// </summary>
        ///<param name="pageIndex">页码</param>
        ///<param name="pageSize">每页数据量</param>
        ///<param name="classId">新闻类型</param>
        ///<param name="showType">新闻显示类型</param>
        ///<returns>返回列表的数据集，指定的数据失败则返回null。</returns>
        public DataSet GetNewsList(int pageIndex, int pageSize, int? classId = null, short? showType = null)
        {
            // Each page and filter is cached under its own key.
            DataSet ds;
            string cacheKey = CacheKey.ServerNewsInfo + "-" + pageIndex + "-" + pageSize + "-" + classId + "-" + showType;
            object obj = DataCache.GetCacheByExpire(cacheKey);
            if (obj == null)
            {
                // The optional classId and showType are passed through as null when omitted, and
                // the data layer decides what null means.
                ds = QPOtherBaseDalObj.GetNewsList(pageIndex, pageSize, classId, showType);
                // Expires newsCacheTimeOut minutes after loading, with no sliding window.
                DataCache.SetCacheAndExpire(cacheKey, ds, DateTime.Now.AddMinutes(newsCacheTimeOut), TimeSpan.Zero);
            }
            else
            {
                // The "as" cast yields null rather than throwing if something other than a DataSet
                // is stored under this key.
                ds = obj as DataSet;
            }

            return ds;
        }

        /// <summary>
        /// 获取转盘列表
        /// </summary>
        ///<returns>返回数据集，指定的数据失败则返回null。</returns>
        public DataSet GetRouletteList()
        {
            return QPOtherBaseDalObj.GetRouletteList();
        }

        /// <summary>
        ///  计算转盘结果
        /// </summary>
        ///<param name="rouletteId">转盘ID</param>
        ///<param name="userId">玩家ID</param>
        ///<param name="ip">玩家IP</param>
        ///<returns>返回数据集，指定的数据失败则返回null。</returns>
        public DataSet CalculateLuckDraw(int rouletteId, int userId, string ip)
        {
            // Drawing the prize and recording it are left to the data layer; this layer adds no
            // validation of the roulette, user or IP.
            return QPOtherBaseDalObj.CalculateLuckDraw(rouletteId, userId, ip);
        }

        /// <summary>
        /// 获取兑换帐号的信息
        /// </summary>
        ///<param name="account">兑换帐号</param>
        ///<param name="userId">玩家ID</param>
        ///<returns>查询结果的数据集，指定的数据失败则返回null。</returns>
        public DataSet GetAccountScoreInfo(string account, int userId)
        {
            return QPOtherBaseDalObj.GetAccountScoreInfo(account, userId);
        }

        /// <summary>
        /// 获取玩家登录会话
        /// </summary>
        ///<param name="userId">玩家ID</param>
        ///<returns>会话，指定的获取数据失败则返回null。</returns>
        public string GetUserSession(int userId)
        {
            return QPOtherBaseDalObj.GetUserSession(userId);
        }

        /// <summary>
        /// 检查是否可以发送手机短信
        /// </summary>
        ///<param name="userId">玩家ID</param>
        ///<param name="phoneNumber">手机号</param>
        ///<param name="verifyType">认证类型</param>
        ///<param name="token">登录校验</param>
        ///<returns>0-可以，1-参数错误，2-手机格式不对，3-手机号已经认证，4-手机号已被使用，5-当前操作过于频繁，6-别人已经在申请中，指定的查询失败则返回-99。</returns>
        public short CheckSendPhoneMsg(int userId, string phoneNumber, short verifyType, string token)
        {
            // Returns short status codes as listed above, with -99 meaning the query itself
            // failed, so callers must tell failure apart from the business codes.
            return QPOtherBaseDalObj.CheckSendPhoneMsg(userId, phoneNumber, verifyType, token);
        }

        /// <summary>
        /// 绑定手机
        /// </summary>
        ///<param name="userId">玩家ID</param>
        ///<param name="phoneNumber">手机号</param>
        ///<param name="verifyCode">短信验证码</param>
        ///<param name="verifyType">认证类型</param>
        ///<param name="token">登录校验</param>
        ///<returns>0-成功，1-参数错误，2-验证码无效，3-手机号被其他帐号绑定，4-手机号已被使用，5-超时没有验证，6-其他原因您没有申请绑定，指定的操作失败则返回-99。</returns>
        public short BandingPhone(int userId, string phoneNumber, string verifyCode, short verifyType, string token)
        {
            // The code meanings differ from CheckSendPhoneMsg even where the numbers match, so
            // each result must be read against its own method.
            return QPOtherBaseDalObj.BandingPhone(userId, phoneNumber, verifyCode, verifyType, token);
        }

        /// <summary>
        /// 记录发送手机短信
        /// </summary>
        ///<param name="userId">玩家ID</param>
        ///<param name="phoneNumber">手机号</param>
        ///<param name="verifyCode">验证码</param>
        ///<param name="verifyType">认证类型</param>
        ///<param name="ip">IP</param>
        ///<returns>数据的行数，指定的操作失败则返回-99</returns>
        public short RecordSendPhoneMsg(int userId, string phoneNumber, string verifyCode, short verifyType, string ip)
        {
            return QPOtherBaseDalObj.RecordSendPhoneMsg(userId, phoneNumber, verifyCode, verifyType, ip);
        }

        /// <summary>
        /// 检查验证码是不可靠
        /// </summary>
        ///<param name="userId">玩家ID</param>
        ///<param name="phoneNumber">手机号码</param>
        ///<param name="verifyCode">验证码</param>
        ///<param name="verifyType">认证类型</param>
        ///<returns>true-没问题，false-有问题，指定的获取数据失败则返回false</returns>
        public Boolean CheckVerifyCode(int userId, string phoneNumber, string verifyCode, short verifyType)
        {
            return QPOtherBaseDalObj.CheckVerifyCode(userId, phoneNumber, verifyCode, verifyType);
        }

        /// <summary>
        /// 客户端注册
        /// </summary>
        ///<param name="account">帐号</param>
        ///<param name="password">登录密码</param>
        ///<param name="spreader">推广员</param>
        ///<param name="gender">客户端用的性别,0-男,1-女</param>
        ///<param name="clientIp">玩家IP</param>
        ///<param name="machineId">机器码</param>
        ///<returns>0-成功，1-用户ID重复，3-手机号重复，4-推广员不存在，5-已绑定手机，指定的获取数据失败则返回-99</returns>
        public short ClientUserRegister(string account,
                                        string password,
                                        string spreader,
                                        short gender,
                                        string clientIp, 
                                        string machineId)
        {
            // Code 2 is not among the documented results; callers should handle any code other
            // than 0 as a failure.
            return QPOtherBaseDalObj.ClientUserRegister(account, password, spreader, gender, clientIp, machineId);
        }

        /// <summary>
        /// 用户反馈
        /// </summary>
        ///<param name="userId">玩家ID</param>
        ///<param name="type">类型</param>
        ///<param name="userSuggestion">意见内容</param>
        ///<param name="cellPhone">手机号</param>
        public void UserFeedback(int userId, string type, string userSuggestion, string cellPhone)
        {
            QPOtherBaseDalObj.UserFeedback(userId, type, userSuggestion, cellPhone);
        }

        /// <summary>
        /// 修改玩家的头像
        /// </summary>
        /// <param name="userId">玩家ID</param>
        /// <param name="faceId">头像ID</param>
        public void ModifyUserFace(int userId, int faceId)
        {
            QPOtherBaseDalObj.ModifyUserFace(userId, faceId);
        }

        /// <summary>
        /// 修改个人玩家
        /// </summary>
        /// <param name="userId">玩家ID</param>
        /// <param name="password">密码</param>
        /// <param name="gender">性别</param>
        /// <param name="nickName">昵称</param>
        /// <param name="underWrite">个性签名</param>
        /// <param name="compellation">姓名</param>
        /// <param name="qq">QQ</param>
        /// <param name="mobilePhone">手机号</param>
        /// <param name="ip">玩家IP</param>
        /// <returns>0-资料已更新，操作失败则返回-99</returns>
        public string ModifyIndividual(int userId,
                                        string password,
                                        short gender,
                                        string nickName,
                                        string underWrite,
                                        string compellation,
                                        string qq,
                                        string mobilePhone,
                                        string ip)
        {
            // The result is a string code rather than a number, so "0" and "-99" are compared as
            // text.
            return QPOtherBaseDalObj.ModifyIndividual(userId, password, gender, nickName, underWrite, compellation, qq, mobilePhone, ip);
        }

        /// <summary>
        /// 获取游戏记录
        /// </summary>
        ///<param name="userId">玩家ID</param>
        ///<param name="nameId">游戏类型</param>
        ///<param name="gameTime">天数</param>
        ///<param name="curPage">当前页数</param>
        ///<param name="pageSize">每页数据量</param>
        ///<param name="recordCount">记录总数</param>
        ///<returns>记录集，指定的数据失败则返回null。</returns>
        public DataSet GetGameRecord(int userId, int nameId, int gameTime, int curPage, int pageSize, ref uint recordCount)
        {
            // recordCount is passed by ref and filled by the data layer with the total row count,
            // used for paging alongside curPage and pageSize.
            return QPOtherBaseDalObj.GetGameRecord(userId, nameId, gameTime, curPage, pageSize, ref recordCount);
        }

        /// <summary>
        /// 获取登录记录
        /// </summary>
        ///<param name="userId">玩家ID</param>
        ///<returns>记录集，指定的数据失败则返回null。</returns>
        public DataSet GetLogonRecord(int userId)
        {
            return QPOtherBaseDalObj.GetLogonRecord(userId);
        }

        /// <summary>
        /// 修改登录密码
        /// </summary>
        /// <param name="userId">玩家ID</param>
        /// <param name="oldPass">旧密码</param>
        /// <param name="newPass">新密码</param>
        /// <param name="clientIP">玩家IP</param>
        /// <param name="upType">密码类型--1-登录，2-银行</param>
        /// <returns>0-密码已修改好，1-登录密码有误，2-原因其他修改失败，指定的数据失败则返回-99.</returns>
        public string ModifyPassword(int userId, string oldPass, string newPass, string clientIP, short upType)
        {
            // upType selects which password is changed: 1 for login, 2 for bank.
            return QPOtherBaseDalObj.ModifyPassword(userId, oldPass, newPass, clientIP, upType);
        }

        /// <summary>
        /// 操控机器
        /// </summary>
        /// <param name="userId">玩家ID</param>
        /// <param name="password">玩家密码</param>
        /// <param name="ip">玩家IP</param>
        /// <param name="machineId">玩家机器码</param>
        /// <param name="opeType">操控类型</param>
        /// <returns>0-成功，1-机器码不匹配，2-密码错误，3-机器未激活，4-机器已绑定，5-未开通会员，6-其他原因，操作失败则返回-99</returns>
        public string MoorMachine(int userId, string password, string ip, string machineId, short opeType)
        {
            return QPOtherBaseDalObj.MoorMachine(userId, password, ip, machineId, opeType);
        }

        /// <summary>
        /// 存取分
        /// </summary>
        /// <param name="userId">玩家ID</param>
        /// <param name="score">操控分</param>
        /// <param name="ip">玩家IP</param>
        /// <param name="machineId">玩家机器码</param>
        /// <param name="password">玩家密码</param>
        /// <param name="opeType">操控类型-1-存分，2-取分</param>
        /// <returns>0-成功,1-游戏中不能操作,2-机器码和密码同时错误,3-机器码不匹配,4-密码错误,5-游戏中,6-惩罚中,7-第3方游戏中,8-其他原因,操作失败则返回-99</returns>
        public string UserSaveOrTakeScore(int userId, long score, string ip, string machineId, string password, short opeType)
        {
            // score is a long and opeType 1 deposits, 2 withdraws; the sign and range of score are
            // checked only by the data layer, if at all.
            return QPOtherBaseDalObj.UserSaveOrTakeScore(userId, score, ip, machineId, password, opeType);
        }

        /// <summary>
        /// 获取礼品信息
        /// </summary>
        ///<param name="id">礼品ID</param>
        ///<returns>礼品信息，指定的数据失败则返回null。</returns>
        public DataSet GetPrizeModel(int id)
        {
            return QPOtherBaseDalObj.GetPrizeModel(id);
        }

        #endregion

        #region 添加、修改、删除数据

        /// <summary>
        /// 获取兑换礼品列表
        /// </summary>
        ///<returns>返回数据集，指定的数据失败则返回null。</returns>
        public DataSet GetExchangePrizeList()
        {
            return QPOtherBaseDalObj.GetExchangePrizeList();
        }

        #endregion

        #region 缓存时间

        /// <summary>
        /// Minutes used by GetSystemSetValueForCache(string); static, so it is shared by all
        /// instances.
        /// </summary>
        private static int cacheTimeOut = 5;

        /// <summary>
        /// Minutes used by GetNewsList; static and shared by all instances.
        /// </summary>
        private static int newsCacheTimeOut = 5;

        #endregion
    }
}
