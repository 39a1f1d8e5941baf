/*
 * Business-layer pass-through for system placards. Add and Update forward a model to the
 * data-access object and return its success flag, and GetModel takes no key.
 */
using SolroMex.DAL;
using SolroMex.Model;
using SolroMex.Common;

namespace SolroMex.BLL
{
    /// <summary>
    /// SystemPlacard表数据访问类。
    /// </summary>
    public class SystemPlacard
    {
        private readonly SolroMex.DAL.SystemPlacard _dal = new SolroMex.DAL.SystemPlacard();
        #region  BasicMethod


        /// <summary>
        /// 增加一条数据
        /// </summary>
        ///<param name="model">系统公告实体</param>
        ///<returns>插入记录是否成功</returns>
        public bool Add(SolroMex.Model.SystemPlacard model)
        {
            return _dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        ///<param name="model">系统公告实体</param>
        ///<returns>更新记录是否成功</returns>     
        public bool Update(SolroMex.Model.SystemPlacard model)
        {
            return _dal.Update(model);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        ///<returns>系统公告实体</returns>
        public SolroMex.Model.SystemPlacard GetModel()
        {
            // No ID is passed, so which placard comes back is decided entirely by the data-access
            // layer.
            return _dal.GetModel();
        }

        #endregion  BasicMethod
    }
}
