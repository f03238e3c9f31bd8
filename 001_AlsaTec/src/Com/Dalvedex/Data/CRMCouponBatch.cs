/*
 * Describes one coupon batch as a flat record of automatic properties with no behaviour: numbering
 * range, validity window, value, quantity, store scope, sale and usage limits, and brand or agent
 * ownership. Until a caller sets them, strings are null, numbers 0, booleans false and DateTime
 * fields DateTime.MinValue. No property checks another, so StartID not above EndID, or StartTime
 * before EndTime, is not enforced here.
 */
using System;

namespace Com.Dalvedex.Data
{
    public partial class CRMCouponBatch : Entity
    {
        /// <summary>
        /// 获取或设置 餐厅CRM消费劵批次[UID]
        /// </summary>
        public String UID
        {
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
        /// 获取或设置 起始编号[StartID]
        /// </summary>
        public Int32 StartID
        {
            // StartID and EndID are independent Int32 values; nothing here relates their span to
            // TotalCount, so a batch numbered 1 to 100 may still carry any TotalCount.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 结束编号[EndID]
        /// </summary>
        public Int32 EndID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 开始日期，代金劵在此日期后有效[StartTime]
        /// </summary>
        public DateTime StartTime
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 结束日期，代金券在此日期后无效[EndTime]
        /// </summary>
        public DateTime EndTime
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 代金券类型 1 现金券 2折扣券[TypeID]
        /// </summary>
        public Int32 TypeID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 对应值（代金券面额或折扣率）[RelationValue]
        /// </summary>
        public decimal RelationValue
        {
            set;
            get;
        }

        /// <summary>
        /// Kept as a string beside the decimal RelationValue; the two are neither synchronized nor
        /// parsed by this class.
        /// </summary>
        public String RelationValue2
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 总数量[TotalCount]
        /// </summary>
        public Int32 TotalCount
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 是否指定门店[SpecifiedStore]
        /// </summary>
        public Boolean SpecifiedStore
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 门店如果有多个则是逗号“，”分隔的字符串[StoreIds]
        /// </summary>
        public String StoreIds
        {
            // One string for all store identifiers; it is not split, parsed or checked against
            // SpecifiedStore here.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 建档人[AddUser]
        /// </summary>
        public String AddUser
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 建档时间[AddTime]
        /// </summary>
        public DateTime AddTime
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 描述[Memo]
        /// </summary>
        public String Memo
        {
            set;
            get;
        }

        public String Name
        {
            set;
            get;
        }

        public Boolean IsWXsell { get; set; }

        /// <summary>
        /// These counters and limits, down to IsTongpin at the end, are plain Int32 values with no
        /// range checks, so zero or negative values are accepted as set.
        /// </summary>
        public Int32 sellmincount { get; set; }


        public Int32 AddValue { get; set; }

        public Int32 MaxValue { get; set; }

        public Int32 MaxTimes { get; set; }

        public Boolean IsShare { get; set; }

        public string NotUsedChannel { get; set; }
        public string UsedCaipin { get; set; }

        public String BrandID { get; set; }

        public String AgentUserID { get; set; }


        public Int32 SuitNum { get; set; }
        public Int32 DiscountNum { get; set; }
        public Int32 IsTongpin { get; set; }
    }
}
