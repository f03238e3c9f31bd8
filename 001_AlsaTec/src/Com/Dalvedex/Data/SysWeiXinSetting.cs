using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 微信点餐设置全局
    /// </summary>
    public class SysWeiXinSetting : Entity
    {

        /// <summary>
        /// 
        /// (外键,门店基本配置表关联)
        /// </summary>
        public string UID { get; set; }

        /// <summary>
        /// 
        /// 门店群组别（同门店群组表GroupID)
        /// </summary>
        public int GroupID { get; set; }

        /// <summary>
        /// 
        /// 门店ID
        /// </summary>
        public int StoreID { get; set; }

        /// <summary>
        /// 
        /// 是否有微信点餐
        /// </summary>
        public bool IsHasWXDish { get; set; }

        /// <summary>
        /// 是否有微信外卖
        /// </summary>
        public bool IsHasWXWaiMai { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string AddUser { get; set; }

        /// <summary>
        /// 
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 
        /// 修改人
        /// </summary>
        public string UpdateUser { get; set; }

        /// <summary>
        /// 
        /// 修改时间
        /// </summary>
        public DateTime UpdateTime { get; set; }

        /// <summary>
        /// 
        /// 备用栏位说明（备注）
        /// </summary>
        public string Memo { get; set; }
    }
}
