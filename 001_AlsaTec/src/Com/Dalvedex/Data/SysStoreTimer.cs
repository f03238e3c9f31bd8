using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 门店营业定时数据
    /// </summary>
    public class SysStoreTimer : Entity
    {

        /// <summary>
        /// 
        /// (外键,门店计时表 唯一ID 关联 SysStoreTimer[UID])
        /// </summary>
        public string UID { get; set; }

        /// <summary>
        /// 
        /// 门店ID
        /// </summary>
        public int StoreID { get; set; }

        /// <summary>
        /// 
        /// 结束时间,一般只定义小时和分钟
        /// </summary>
        public DateTime EndTime { get; set; }

 
    }
}
