/*
 * Turns the current row of an open data reader into a new GameScoreInfo model. ReaderBind reads
 * each column by name, so the caller must already have called Read() on the reader, and the query
 * must return every column named here, or the indexer throws. Numeric and date columns holding
 * DBNull are skipped and keep the model's initial value. String columns are always assigned.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SolroMex.DBUtility;//Please add references

namespace SolroMex.DAL.Treasure
{
    /// <summary>
    /// 数据访问类:GameScoreInfo
    /// </summary>
    public class GameScoreInfo
    {
        #region  ExtensionMethod

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SolroMex.Model.Treasure.GameScoreInfo ReaderBind(IDataReader dataReader)
        {
            // A new model is built on each call. The reader is neither advanced nor closed here,
            // so the caller owns iteration and disposal.
            SolroMex.Model.Treasure.GameScoreInfo model=new SolroMex.Model.Treasure.GameScoreInfo();
            object obj; 
            // Each value is unboxed with a direct cast, not converted, so its runtime type must
            // match exactly. A SQL int column must arrive as int and a bigint as Int64. For
            // example, a bigint UserID would throw InvalidCastException here rather than be
            // narrowed.
            obj = dataReader["UserID"];
            if(obj != null && obj != DBNull.Value)
            {
                model.UserID=(int)obj;
            }
            obj = dataReader["Score"];
            if(obj != null && obj != DBNull.Value)
            {
                // Score, InsureScore, Gold, Revenue and ControlScore are cast to Int64, so their
                // columns must be 64-bit.
                model.Score=(Int64)obj;
            }
            obj = dataReader["MasterOrder"];
            if(obj != null && obj != DBNull.Value)
            {
                model.MasterOrder=(int)obj;
            }
            
            obj = dataReader["PlayTimeCount"];
            if(obj != null && obj != DBNull.Value)
            {
                model.PlayTimeCount=(int)obj;
            }
            obj = dataReader["OnLineTimeCount"];
            if(obj != null && obj != DBNull.Value)
            {
                model.OnLineTimeCount=(int)obj;
            }
            // The string columns skip the DBNull check because DBNull.ToString returns an empty
            // string. A NULL address becomes "" rather than null.
            model.LastLogonIP=dataReader["LastLogonIP"].ToString();
            obj = dataReader["LastLogonDate"];
            if(obj != null && obj != DBNull.Value)
            {
                model.LastLogonDate=(DateTime)obj;
            }
            model.LastLogonMachine=dataReader["LastLogonMachine"].ToString();
            model.RegisterMachine=dataReader["RegisterMachine"].ToString();
            obj = dataReader["WinCount"];
            if(obj != null && obj != DBNull.Value)
            {
                model.WinCount=(int)obj;
            }
            obj = dataReader["LostCount"];
            if(obj != null && obj != DBNull.Value)
            {
                model.LostCount=(int)obj;
            }
            obj = dataReader["DrawCount"];
            if(obj != null && obj != DBNull.Value)
            {
                model.DrawCount=(int)obj;
            }
            obj = dataReader["FleeCount"];
            if(obj != null && obj != DBNull.Value)
            {
                model.FleeCount=(int)obj;
            }
            obj = dataReader["RegisterDate"];
            if(obj != null && obj != DBNull.Value)
            {
                model.RegisterDate=(DateTime)obj;
            }
            obj = dataReader["InsureScore"];
            if(obj != null && obj != DBNull.Value)
            {
                model.InsureScore=(Int64)obj;
            }
            model.RegisterIP=dataReader["RegisterIP"].ToString();
            obj = dataReader["UserRight"];
            if (obj != null && obj != DBNull.Value)
            {
                model.UserRight = (int)obj;
            }
            
            obj = dataReader["MasterRight"];
            if(obj != null && obj != DBNull.Value)
            {
                model.MasterRight=(int)obj;
            }
            obj = dataReader["Gold"];
            if(obj != null && obj != DBNull.Value)
            {
                model.Gold=(Int64)obj;
            }
            obj = dataReader["Revenue"];
            if(obj != null && obj != DBNull.Value)
            {
                model.Revenue=(Int64)obj;
            }
            obj = dataReader["AllLogonTimes"];
            if(obj != null && obj != DBNull.Value)
            {
                model.AllLogonTimes=(int)obj;
            }
            obj = dataReader["ControlScore"];
            if(obj != null && obj != DBNull.Value)
            {
                model.ControlScore=(Int64)obj;
            }
            // Properties skipped for NULL columns still hold their initial value, so callers
            // cannot tell NULL apart from a stored value equal to it.
            return model;
        }
        #endregion  ExtensionMethod
    }
}
