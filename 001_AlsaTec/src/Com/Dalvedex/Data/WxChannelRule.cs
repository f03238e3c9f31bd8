using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 二维码渠道参数对应表
    /// </summary>
    public class WxChannelRule : Entity
    {

        /// <summary>
        /// 
        /// UID 唯一ID
        /// </summary>
        public string UID { get; set; }

        /// <summary>
        /// 
        /// Type渠道类型
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 
        /// TypeName类型名称（二维码）
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// 
        /// 对应值
        /// </summary>
        public string Value { get; set; }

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
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 
        /// 修改时间
        /// </summary>
        public DateTime UpdateTime { get; set; }

        /// <summary>
        /// 
        /// 创建人UserID
        /// </summary>
        public string AddUser { get; set; }

        /// <summary>
        /// 
        /// 更新人
        /// </summary>
        public string UpdateUser { get; set; }

        /// <summary>
        /// 
        /// 备用栏位1
        /// </summary>
        public string Bak1 { get; set; }

        /// <summary>
        /// 
        /// 备用栏位2
        /// </summary>
        public string Bak2 { get; set; }

        /// <summary>
        /// 
        /// 备用栏位3
        /// </summary>
        public string Bak3 { get; set; }

        /// <summary>
        /// 
        /// 备用栏位4
        /// </summary>
        public string Bak4 { get; set; }

        /// <summary>
        /// 
        /// 备用栏位5
        /// </summary>
        public string Bak5 { get; set; }
    }
}
