using System;

namespace Com.Dalvedex.Data
{
    public partial class CRMCoupon : Entity
    {
        /// <summary>
        /// 获取或设置 餐厅CRM消费劵[UID]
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
        /// 获取或设置 促销活动ID[ActivityID]
        /// </summary>
        public String ActivityID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 批次ID[BatchID]
        /// </summary>
        public String BatchID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 Code[Code]
        /// </summary>
        public String Code
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 是否发送[IsSend]
        /// </summary>
        public Boolean IsSend
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 是否使用[IsUsed]
        /// </summary>
        public Boolean IsUsed
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 代金券类型 1 现金券 2折扣券[TypeID]
        /// </summary>
        public Int32 TypeID
        {
            // Per the summary, TypeID 1 is a cash coupon and 2 is a discount; RelationValue's
            // meaning depends on it.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 对应值（代金券面额或折扣率）[RelationValue]
        /// </summary>
        public decimal RelationValue
        {
            // RelationValue holds either a face amount or a discount rate, so it cannot be read
            // without TypeID.
            set;
            get;
        }

        /// <summary>
        /// RelationValue2 is a String next to the decimal RelationValue; it is not parsed here.
        /// </summary>
        public String RelationValue2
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
            // Per the summary, the coupon is valid after StartTime and not after EndTime; nothing
            // checks that StartTime is before EndTime.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 是否指定门店[SpecifiedStore]
        /// </summary>
        public Boolean SpecifiedStore
        {
            // StoreIds only matters when SpecifiedStore is true; the two are not kept consistent
            // here.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 门店如果有多个则是逗号“，”分隔的字符串[StoreIds]
        /// </summary>
        public String StoreIds
        {
            // StoreIds holds a separated list in one string; the summary names the full-width
            // comma, so a parser splitting on an ASCII comma would not match it.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 备注[Remark]
        /// </summary>
        public String Remark
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 领取人UserID[GetUserUID]
        /// </summary>
        public String GetUserUID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 如果是会员使用的则是会员的UID[UsedMemberGuid]
        /// </summary>
        public String UsedMemberGuid
        {
            set;
            get;
        }

        public String UsedMemberName { get; set; }
        /// <summary>
        /// 获取或设置 使用时间[UsedTime]
        /// </summary>
        public DateTime UsedTime
        {
            // UsedTime is a non-nullable DateTime, so an unused coupon carries default(DateTime)
            // unless set.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 实际消费金额[UsedXiaoFeiMoney]
        /// </summary>
        public decimal UsedXiaoFeiMoney
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 对应订单UID[UsedOrderUID]
        /// </summary>
        public String UsedOrderUID
        {
            set;
            get;
        }

        /// <summary>
        /// UsedStoreID defaults to 0 when unused.
        /// </summary>
        public Int32 UsedStoreID
        {
            set;
            get;
        }

        /// <summary>
        /// 获取或设置 使用人说明[Memo]
        /// </summary>
        public String Memo
        {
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
        /// 获取或设置 修改人[UpdateUser]
        /// </summary>
        public String UpdateUser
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
        /// 获取或设置 状态：如果兑换了就是兑换后的批次的UID[State]
        /// </summary>
        public String State
        {
            // State holds a batch UID after an exchange, so it is a reference, not a status code.
            set;
            get;
        }


        public String ValUser { get; set; }


        /// <summary>
        /// CurrentTimes is a counter that pairs with CRMCouponBatch.MaxTimes; no limit is enforced
        /// here.
        /// </summary>
        public Int32 CurrentTimes { get; set; }

        public String FromWXCard { get; set; }

        public String BAK1 { get; set; }
        public String BAK2 { get; set; }
        public String BAK3 { get; set; }
        public String BAK4 { get; set; }
        public String BAK5 { get; set; }
    }
}
