using System;

namespace Com.Dalvedex.Data
{
    public partial class DQYYGK : Entity
    {
        /// <summary>
        /// 获取或设置 订餐公告配置表[UID]
        /// </summary>
        public string UID
        {
            // UID is a lower-case string here, unlike String elsewhere; the two are the same type.
            set;
            get;
        }
        /// <summary>
        /// 集团编号
        /// </summary>
        public Int32 GroupID
        {
            set;
            get;
        }
        /// <summary>
        /// 门店编号
        /// </summary>
        public Int32 StoreID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 公告内容[GKContent]
        /// </summary>
        public string GKContent
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 班次内容[BCContent]
        /// </summary>
        public string BCContent
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 分级扫描内容[FJSContent]
        /// </summary>
        public string FJSContent
        {
            set;
            get;
        }
        /// <summary>
        /// TDContent is a free string like the other content fields.
        /// </summary>
        public string TDContent
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 枕数内容[ZSContent]
        /// </summary>
        public string ZSContent
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 修改时间[UpdateTime]
        /// </summary>
        public DateTime UpdateTime
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 大厅ID[DBID]
        /// </summary>
        public string DBID
        {
            // DBID is a string, not the Int32 used for store IDs.
            set;
            get;
        }
    }
}
