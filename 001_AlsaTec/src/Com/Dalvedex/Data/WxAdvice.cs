using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 建议投诉表
    /// </summary>
    public class WxAdvice : Entity
    {

        /// <summary>
        /// 
        /// UID主键
        /// </summary>
        public string UID { get; set; }

        /// <summary>
        /// 
        /// 会员卡号
        /// </summary>
        public string MemberID { get; set; }

        /// <summary>
        /// 
        /// 门店ID
        /// </summary>
        public int StoreID { get; set; }

        /// <summary>
        /// 
        /// 集团ID
        /// </summary>
        public int GroupID { get; set; }

        /// <summary>
        /// 
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 
        /// 创建人
        /// </summary>
        public string AddUser { get; set; }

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
        /// 申请意见
        /// </summary>
        public string ReView { get; set; }

        /// <summary>
        /// 
        /// 类型
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 
        /// 状态  0:等待回复 1:已回复 2:无法接受
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// 
        /// 活动状态
        /// </summary>
        public int ActivityState { get; set; }


        /// <summary>
        /// 
        /// 活动名称
        /// </summary>
        public string ActivityName { get; set; }

        /// <summary>
        /// 
        /// 回复时间
        /// </summary>
        public DateTime ReplyTime { get; set; }

        /// <summary>
        /// 
        /// 回复内容
        /// </summary>
        public string ReplyContent { get; set; }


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
