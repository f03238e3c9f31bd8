using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 活动机会
    /// </summary>
    public class WxActivityTimes : Entity
    {

        /// <summary>
        /// 
        /// UID
        /// </summary>
        public string UID { get; set; }

        /// <summary>
        /// 
        /// 会员
        /// </summary>
        public string MemberID { get; set; }

        /// <summary>
        /// 
        /// 会员名称
        /// </summary>
        public string MemberName { get; set; }


        /// <summary>
        /// 
        /// 可用次数
        /// </summary>
        public int AvailableTimes { get; set; }

        /// <summary>
        /// 
        /// 已用次数
        /// </summary>
        public int UsedTimes { get; set; }

        /// <summary>
        /// 
        /// 活动id
        /// </summary>
        public string ActivityUID { get; set; }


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
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 
        /// 备注自定义
        /// </summary>
        public string MemoName { get; set; }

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
