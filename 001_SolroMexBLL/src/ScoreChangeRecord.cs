/*
 * Business-layer wrapper for score change records. It forwards ID lookups, existence checks and
 * inserts to a data-access object. It also caches single records by ID and turns DataTable rows
 * into model lists using that object's row mapper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SolroMex.DAL;
using SolroMex.Model;
using SolroMex.Common;

namespace SolroMex.BLL
{
    /// <summary>
    /// ScoreChangeRecord表数据访问类。
    /// </summary>
    public class ScoreChangeRecord
    {
        private readonly SolroMex.DAL.ScoreChangeRecord _dal = new SolroMex.DAL.ScoreChangeRecord();
        public ScoreChangeRecord()
        { }

        #region  Method
        /// <summary>
        /// 得到最大ID
        /// </summary>
        /// <returns>最大ID</returns>
        public int GetMaxId()
        {
            return _dal.GetMaxId();
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        /// <param name="ID">记录ID</param>
        /// <returns>True-存在，False-不存在</returns>
        public bool Exists(int ID)
        {
            return _dal.Exists(ID);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="model">ScoreChangeRecord实体</param>
        /// <returns>新增的记录ID</returns>
        public int Add(SolroMex.Model.ScoreChangeRecord model)
        {
            return _dal.Add(model);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        /// <param name="ID">记录ID</param>
        /// <returns>ScoreChangeRecord实体</returns>
        public SolroMex.Model.ScoreChangeRecord GetModel(int ID)
        {
            return _dal.GetModel(ID);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        /// <param name="ID">记录ID</param>
        /// <returns>ScoreChangeRecord实体</returns>
        public SolroMex.Model.ScoreChangeRecord GetModelByCache(int ID)
        {
            // One entry per record; for example, ID 42 is stored under
            // "ScoreChangeRecordModel-42".
            string CacheKey = "ScoreChangeRecordModel-" + ID;
            object objModel = DataCache.GetCache(CacheKey);
            if (objModel == null)
            {
                try
                {
                    objModel = _dal.GetModel(ID);
                    // The timeout is read from the "CacheTime" setting on each miss and used as
                    // minutes. If this read throws, the record already loaded is still returned,
                    // just not cached.
                    int cacheTimeOut = ConfigHelper.GetConfigInt("CacheTime");
                    // Missing records are not cached, so they are queried again on every call.
                    if (objModel != null)
                    {
                        DataCache.SetCache(CacheKey, objModel, DateTime.Now.AddMinutes(cacheTimeOut), TimeSpan.Zero);
                    }
                }
                catch { }
            }
            // Null when the record does not exist or the load failed.
            return (SolroMex.Model.ScoreChangeRecord)objModel;
        }

        /// <summary>
        /// 转化成List
        /// </summary>
        ///<param name="dt">数据集</param>
        ///<returns>List结果集</returns>
        public List<SolroMex.Model.ScoreChangeRecord> DataTableToList(DataTable dt)
        {
            List<SolroMex.Model.ScoreChangeRecord> modelList = new List<SolroMex.Model.ScoreChangeRecord>();
            // An empty table gives an empty list, never null; a null table throws here.
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                SolroMex.Model.ScoreChangeRecord model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = _dal.DataRowToModel(dt.Rows[n]);
                    // Rows the mapper turns into null are skipped, so the list can be shorter than
                    // the row count.
                    if (model != null)
                    {
                        modelList.Add(model);
                    }
                }
            }
            return modelList;
        }
        #endregion
    }
}
