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
            // Reads the reader's current row only; the caller must have advanced it with Read()
            // first. A column missing from the result throws rather than being skipped.
            SolroMex.Model.Treasure.GameScoreInfo model=new SolroMex.Model.Treasure.GameScoreInfo();
            object ojb; 
            // A DBNull column leaves the property at the model's default instead of throwing on
            // the cast.
            ojb = dataReader["UserID"];
            if(ojb != null && ojb != DBNull.Value)
            {
                // Unboxing casts need the exact stored type: an int column read into Int64, or a
                // bigint read as int, throws InvalidCastException, so the SQL column types must
                // match these casts.
                model.UserID=(int)ojb;
            }
            ojb = dataReader["Score"];
            if(ojb != null && ojb != DBNull.Value)
            {
                // Score, InsureScore, Gold, Revenue and ControlScore are read as Int64, so their
                // columns must be bigint.
                model.Score=(Int64)ojb;
            }
            ojb = dataReader["MasterOrder"];
            if(ojb != null && ojb != DBNull.Value)
            {
                model.MasterOrder=(int)ojb;
            }
            
            ojb = dataReader["PlayTimeCount"];
            if(ojb != null && ojb != DBNull.Value)
            {
                model.PlayTimeCount=(int)ojb;
            }
            ojb = dataReader["OnLineTimeCount"];
            if(ojb != null && ojb != DBNull.Value)
            {
                model.OnLineTimeCount=(int)ojb;
            }
            // Text columns skip the null check: a DBNull value becomes an empty string through
            // ToString(), so the model never holds null for these.
            model.LastLogonIP=dataReader["LastLogonIP"].ToString();
            ojb = dataReader["LastLogonDate"];
            if(ojb != null && ojb != DBNull.Value)
            {
                // Dates are kept only when present; a null date leaves the model's default rather
                // than a sentinel value.
                model.LastLogonDate=(DateTime)ojb;
            }
            model.LastLogonMachine=dataReader["LastLogonMachine"].ToString();
            model.RegisterMachine=dataReader["RegisterMachine"].ToString();
            ojb = dataReader["WinCount"];
            if(ojb != null && ojb != DBNull.Value)
            {
                model.WinCount=(int)ojb;
            }
            ojb = dataReader["LostCount"];
            if(ojb != null && ojb != DBNull.Value)
            {
                model.LostCount=(int)ojb;
            }
            ojb = dataReader["DrawCount"];
            if(ojb != null && ojb != DBNull.Value)
            {
                model.DrawCount=(int)ojb;
            }
            ojb = dataReader["FleeCount"];
            if(ojb != null && ojb != DBNull.Value)
            {
                model.FleeCount=(int)ojb;
            }
            ojb = dataReader["RegisterDate"];
            if(ojb != null && ojb != DBNull.Value)
            {
                model.RegisterDate=(DateTime)ojb;
            }
            ojb = dataReader["InsureScore"];
            if(ojb != null && ojb != DBNull.Value)
            {
                model.InsureScore=(Int64)ojb;
            }
            model.RegisterIP=dataReader["RegisterIP"].ToString();
            ojb = dataReader["UserRight"];
            if (ojb != null && ojb != DBNull.Value)
            {
                model.UserRight = (int)ojb;
            }
            
            ojb = dataReader["MasterRight"];
            if(ojb != null && ojb != DBNull.Value)
            {
                model.MasterRight=(int)ojb;
            }
            ojb = dataReader["Gold"];
            if(ojb != null && ojb != DBNull.Value)
            {
                model.Gold=(Int64)ojb;
            }
            ojb = dataReader["Revenue"];
            if(ojb != null && ojb != DBNull.Value)
            {
                model.Revenue=(Int64)ojb;
            }
            ojb = dataReader["AllLogonTimes"];
            if(ojb != null && ojb != DBNull.Value)
            {
                model.AllLogonTimes=(int)ojb;
            }
            ojb = dataReader["ControlScore"];
            if(ojb != null && ojb != DBNull.Value)
            {
                model.ControlScore=(Int64)ojb;
            }
            return model;
        }
        #endregion  ExtensionMethod
    }
}
