using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 活动次数详情
    /// </summary>
    public class WxActivityTimesDetail : Entity
    {

        /// <summary>
        /// 
        /// UID
        /// </summary>
        public string UID { get; set; }

        /// <summary>
        /// 获得名称，
        /// </summary>

        public string TimesTypeName { get; set; }

        /// <summary>
        /// 获得值，如果消费固定值，表示在活动中需要标准的次数
        /// </summary>
        public string TimesTypeValue { get; set; }


        /// <summary>
        /// 
        /// 冗余活动ID
        /// </summary>
        public string ActivityUID { get; set; }

        /// <summary>
        /// 
        /// 得机会数量
        /// </summary>
        public int TimesCount { get; set; }

        /// <summary>
        /// 
        /// TimesType业务类型
        /// </summary>
        public int Type { get; set; }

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

        /// <summary>
        /// 
        /// 会员卡号
        /// </summary>
        public string MemberID { get; set; }


        /// <summary>
        /// 
        /// 会员名称
        /// </summary>
        public string MemberName { get; set; }
    }
}
