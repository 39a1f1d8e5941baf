/*
 * Business-layer front for game and system status data. Most methods pass straight through to two
 * data-access objects created with each instance. The status lookup can also go through a
 * time-limited cache, keyed by status name, that sits in front of the status data-access object.
 */
using System;
using System.Collections.Generic;
using SolroMex.DAL;
using SolroMex.Model;
using SolroMex.Common;

namespace SolroMex.BLL
{
    /// <summary>
    /// Game表数据访问类。
    /// </summary>
    public class Game
    {
        /// <summary>
        /// Both data-access objects and the timeout field at the end of the class are set when a
        /// Game is built. The timeout comes from int.Parse on a config string, so a missing or
        /// non-numeric value makes the constructor throw.
        /// </summary>
        private readonly SolroMex.DAL.Game _dal = new SolroMex.DAL.Game();
        private readonly SolroMex.DAL.SystemStatusInfo _dalSys = new SolroMex.DAL.SystemStatusInfo();

        #region  BasicMethod

        /// <summary>
        /// 根据游戏类型获取系统状态
        /// </summary>
        ///<param name="StatusName">游戏类型</param>
        ///<returns>系统状态实体</returns>
        public SolroMex.Model.SystemStatusInfo GetModel(string StatusName)
        {

            return _dalSys.GetModel(StatusName);
        }

        /// <summary>
        /// 根据游戏类型获取系统状态（带缓存）
        /// </summary>
        ///<param name="StatusName">游戏类型</param> 
        ///<returns>系统状态实体</returns>
        public SolroMex.Model.SystemStatusInfo GetModelByCache(string StatusName)
        {

            // One cache entry per status name; for example, "Score" is stored under
            // "SystemStatusInfoModel-Score".
            string CacheKey = "SystemStatusInfoModel-" + StatusName;
            object objModel = DataCache.GetCache(CacheKey);
            if (objModel == null)
            {
                // Any exception from the load is swallowed, so a failed query returns null instead
                // of throwing.
                try
                {
                    objModel = _dalSys.GetModel(StatusName);

                    // Null results are not cached, so an unknown status name queries the database
                    // on every call.
                    if (objModel != null)
                    {
                        // Expiry is absolute, in seconds; with a configured value of 60 the entry
                        // is dropped 60 s after loading, and TimeSpan.Zero turns off sliding
                        // renewal.
                        DataCache.SetCache(CacheKey, objModel, DateTime.Now.AddSeconds(StatusCacheTimeOut), TimeSpan.Zero);
                    }
                }
                catch { }
            }
            return (SolroMex.Model.SystemStatusInfo)objModel;
        }

        /// <summary>
        /// 获取所有游戏记录
        /// </summary>
        ///<param name="isEnable">启用状态</param>
        ///<returns>游戏列表</returns>        
        public List<SolroMex.Model.Game> GetListArray(int isEnable)
        {
            return _dal.GetListArray(isEnable);
        }

        /// <summary>
        /// 得到兑换比例
        /// </summary>
        ///<returns>系统状态实体</returns>        
        public SolroMex.Model.SystemStatusInfo GetCurrencyExchangeRateConfig()
        {
            return _dalSys.GetModel(ExchangeKey.CurrencyExchangeRate);
        }
        #endregion  BasicMethod

        #region 缓存时间

        //缓存时间
        private int StatusCacheTimeOut = int.Parse(ConfigHelper.GetConfigString(CacheKey.TimeSystem));

        #endregion
    }
}
