using System.Collections.Generic;
using SolroMex.Common;
using SolroMex.Model;
using SolroMex.DAL;

namespace SolroMex.BLL
{
    /// <summary>
    /// 管理员表
    /// </summary>
    public class Operator
    {
        /// <summary>
        /// Shared by every instance because it is static; all business calls in this class go
        /// through this one data-layer object.
        /// </summary>
        public static readonly SolroMex.DAL.Operator dal = new SolroMex.DAL.Operator();
        public Operator()
        { }

        #region 获取最大的管理员ID
        /// <summary>
        /// 获取最大的ID
        /// </summary>  
        public int GetMaxId()
        {
            // Passes straight to the data layer; nothing here stops another insert from taking the
            // same next ID between this read and a later add.
            return dal.GetMaxId();
        }
        #endregion

        #region 添加管理员
        /// <summary>
        /// 添加管理员
        /// </summary>
        /// <param name="model"></param>
        /// <param name="IP"></param>
        /// <returns></returns>
        public int Add(Model.Operator model, string IP)
        {
            // The caller's IP is passed along with the model so the data layer receives where the
            // request came from.
            return dal.Add(model, IP);
        }

        #endregion

        #region 管理员数据更新
        /// <summary>
        /// 修改更新管理员用户
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Update(Model.Operator model, string IP)
        {
            return dal.Update(model, IP);
        }

        #endregion

        #region 删除管理员
        /// <summary>
        /// 删除管理员
        /// </summary>
        /// <param name="OperatorId"></param>
        /// <returns></returns>
        public bool Delete(int OperatorId)
        {
            return dal.Delete(OperatorId);
        }

        #endregion

        #region 获取一个管理员
        /// <summary>
        /// 根据管理员ID获取一个管理员的model对象
        /// </summary>
        /// <param name="OperatorId"></param>
        /// <returns></returns>
        public Model.Operator GetModel(int OperatorId)
        {
            return dal.GetModel(OperatorId);
        }

        #endregion

        #region 获取管理员列表
        /// <summary>
        /// 根据代理ID获取管理员列表
        /// </summary>
        /// <param name="ProxyId"></param>
        /// <returns></returns>
        public List<Model.Operator> GetModelList(int ProxyId)
        {
            // Lists the operators under the given agent ID; the shape of an empty result is
            // decided by the data layer.
            return dal.GetModelList(ProxyId);
        }
        #endregion

        #region 代理登录
        /// <summary>
        /// 管理员登录
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="ip"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public Model.ProxyOperator ProxyOperatorLogin(string username, string password, string ip, out int result)
        {
            // The outcome code is returned only through result; callers must check it as well as
            // the returned object before treating the login as successful.
            return dal.ProxyOperatorLogin(username, password, ip, out result);
        }
        #endregion
    }
}
