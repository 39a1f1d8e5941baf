/*
 * Business-layer wrapper for operation records, where most methods hand their arguments straight
 * to one private data-access instance. GetModelByCache puts a single shared cache entry in front
 * of the parameterless GetModel. DataTableToList turns a table's rows into models through the same
 * instance. The paging query takes a proxy id, a time range and an operation type as strings, and
 * passes them on unchanged.
 */
using SolroMex.Common;
using System;
using System.Collections.Generic;
using System.Data;

namespace SolroMex.BLL
{
    /// <summary>
    /// 操作记录
    /// </summary>
    public class OperateRecord
    {
        private readonly SolroMex.DAL.OperateRecord dal = new SolroMex.DAL.OperateRecord();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(SolroMex.Model.OperateRecord model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(SolroMex.Model.OperateRecord model)
        {
            return dal.Update(model);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete()
        {
            return dal.Delete();
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SolroMex.Model.OperateRecord GetModel()
        {
            return dal.GetModel();
        }

        /// <summary>
        /// 得到一个对象实体，从缓存中
        /// </summary>
        public SolroMex.Model.OperateRecord GetModelByCache()
        {
            // The key has no id part, so every caller shares one cached record until it expires.
            string CacheKey = "OperateRecordModel-";
            object objModel = DataCache.GetCache(CacheKey);
            if (objModel == null)
            {
                // Exceptions are swallowed, so a failed load returns null. A null model is never
                // cached, so the next call tries the data layer again.
                try
                {
                    objModel = dal.GetModel();
                    if (objModel != null)
                    {
                        // Expiry is ModelCache minutes from now. With a setting of 5, the entry
                        // lapses five minutes after it is stored.
                        int ModelCache = ConfigHelper.GetConfigInt("ModelCache");
                        DataCache.SetCache(CacheKey, objModel, DateTime.Now.AddMinutes(ModelCache), TimeSpan.Zero);
                    }
                }
                catch { }
            }
            return (SolroMex.Model.OperateRecord)objModel;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<SolroMex.Model.OperateRecord> DataTableToList(DataTable dt)
        {
            List<SolroMex.Model.OperateRecord> modelList = new List<SolroMex.Model.OperateRecord>();
            // A null table throws here. An empty table skips the loop and returns an empty list.
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                SolroMex.Model.OperateRecord model;
                for (int n = 0; n < rowsCount; n++)
                {
                    // Rows the data layer maps to null are skipped, so a table of such rows also
                    // gives an empty list.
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
        /// 分页获取数据列表
        /// </summary>
        public DataSet GetListByPage(int proxyId, string startTime, string endTime, string operateType, int startIndex, int endIndex, int doCount = 0)
        {
            return dal.GetListByPage(proxyId, startTime, endTime, operateType, startIndex, endIndex, doCount);
        }
    }
}
