/*
 * Read-only pass-through for the public WAP pages. Each method forwards its arguments unchanged to
 * one private data-access instance and returns the DataSet it gives back, with no caching or
 * checks here.
 */
using System.Data;

namespace SolroMex.BLL
{
    /// <summary>
    /// 官方WAP端中心
    /// </summary>
    public class OfficialWapBLL
    {
        private readonly SolroMex.DAL.OfficialWap dal = new SolroMex.DAL.OfficialWap();

        /// <summary>
        /// 获得列表
        /// </summary>
        public DataSet GetNewsList(int pageIndex, int pageSize, int? classId = null, short? showType = null)
        {
            // A null classId or showType is forwarded as null, not replaced by a default.
            return dal.GetNewsList(pageIndex, pageSize, classId, showType);
        }
        /// <summary>
        /// 获得资讯信息
        /// </summary>
        public DataSet GetNewsById(int newId)
        {
            return dal.GetNewsById(newId);
        }
        /// <summary>
        /// 获取游戏栏目类型
        /// </summary>
        public DataSet GetAllKinds()
        {
            return dal.GetAllKinds();
        }

        /// <summary>
        /// 游戏简介
        /// </summary>
        public DataSet GetGameIntroductionByGameId(int gameId)
        {
            return dal.GetGameIntroductionByGameId(gameId);
        }
    }
}
