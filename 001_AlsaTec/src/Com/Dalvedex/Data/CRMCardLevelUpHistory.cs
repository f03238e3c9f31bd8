using System;

namespace Com.Dalvedex.Data
{
    public partial class CRMCardLevelUpHistory : Entity
    {

        /// <summary>
        /// 获取或设置 餐厅CRM会员等级变化履历[UID]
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
        /// 获取或设置 会员编号[MemberID]
        /// </summary>
        public String MemberID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 会员孝名[TrueName]
        /// </summary>
        public String TrueName
        {
            set;
            get;
        }

        /// <summary>
        /// 获取或设置 会员卡UID[CardUID]
        /// </summary>
        public String CardUID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 CardNo[CardNo]
        /// </summary>
        public String CardNo
        {
            set;
            get;
        }
                /// <summary>
        /// 获取或设置 对应卡交易历史[CardHisUID]
        /// </summary>
        public String CardHisUID
        {
            // CardHisUID refers to a CRMCardHistory record by string only; nothing here checks
            // that it exists.
            set;
            get;
        }
        
        /// <summary>
        /// 获取或设置 会员等级UID规则[CardLevelRuleUID]
        /// </summary>
        public String CardLevelRuleUID
        {
            // CardLevelRuleUID refers to a CRMCardLevelRule by string, whereas CRMCard.CardLevel
            // is an int, so the two need mapping.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 金额[HisMoney]
        /// </summary>
        public decimal HisMoney
        {
            // HisMoney is copied in as a plain value and is not linked back to the history
            // record's amount.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 订单GUID[OrderGuid]
        /// </summary>
        public String OrderGuid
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
    }
}
