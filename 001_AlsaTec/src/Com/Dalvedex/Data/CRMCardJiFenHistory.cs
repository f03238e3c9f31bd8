using System;

namespace Com.Dalvedex.Data
{
    public partial class CRMCardJiFenHistory : Entity
    {
        /// <summary>
        /// 获取或设置 餐厅CRM会员卡积分操作记录表[UID]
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
        public Int32 SourceStoreID
        {
            set;
            get;
        }

        public Int32 DestStoreID
        {
            set;
            get;
        }

        /// <summary>
        /// 获取或设置 CRM卡UID不能为空[CardUID]
        /// </summary>
        public String CardUID
        {
            // The summary requires CardUID to be non-empty, but the property itself accepts null
            // or empty; callers must enforce it.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 CRM卡NO非空[CardNo]
        /// </summary>
        public String CardNo
        {
            // The non-empty rule for CardNo and MemberID is likewise not enforced here.
            set;
            get;
        }

        /// <summary>
        /// SourceCardNo sits next to CardNo, so one record can name two card numbers.
        /// </summary>
        public String SourceCardNo { get; set; }

        /// <summary>
        /// 获取或设置 会员ID非空[MemberID]
        /// </summary>
        public String MemberID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 会员姓名[MemeberName]
        /// </summary>
        public String MemeberName
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 积分变更规则编号[JiFenChangeRuleId]
        /// </summary>
        public String JiFenChangeRuleId
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 积分变更规则名称[JiFenChangeRuleName]
        /// </summary>
        public String JiFenChangeRuleName
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 总积分[ToTalJiFen]
        /// </summary>
        public decimal ToTalJiFen
        {
            // ToTalJiFen, PerJiFen and num are all stored; this class never checks a product such
            // as PerJiFen times num against ToTalJiFen.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 单积分[PerJiFen]
        /// </summary>
        public decimal PerJiFen
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 之前ji分[OldJiFen]
        /// </summary>
        public decimal OldJiFen
        {
            // OldJiFen and NewJiFen are not checked against ToTalJiFen; any relation between them
            // comes from the caller.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 之后积分[NewJiFen]
        /// </summary>
        public decimal NewJiFen
        {
            set;
            get;
        }

        /// <summary>
        /// num is lower-case and an Int32; nothing here checks whether it is zero or negative.
        /// </summary>
        public Int32 num { get; set; }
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
