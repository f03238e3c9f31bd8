using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 微信基本参数表
    /// </summary>
    public class SysWeiXinBase : Entity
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
        /// 欢迎页图地址
        /// </summary>
        public string WelImageUrl { get; set; }

        /// <summary>
        /// 
        /// 微信名
        /// </summary>
        public string WeiXinName { get; set; }

        /// <summary>
        /// 
        /// 微信原始ID
        /// </summary>
        public string WeiXinOriginalID { get; set; }

        /// <summary>
        /// 
        /// 分享好友提示
        /// </summary>
        public string ShareMe { get; set; }

        /// <summary>
        /// 
        /// 关于我们
        /// </summary>
        public string AboutUs { get; set; }

        /// <summary>
        /// 
        /// （微信开发者id开启直接选择连WiFi)
        /// </summary>
        public string AppId { get; set; }

        /// <summary>
        /// 
        /// （微信开发者身份密钥开启直接选择链WiFi）
        /// </summary>
        public string AppSecret { get; set; }

        /// <summary>
        /// 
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

    }
}
