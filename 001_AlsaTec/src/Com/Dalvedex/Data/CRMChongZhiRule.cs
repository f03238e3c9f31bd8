using System;

namespace Com.Dalvedex.Data
{
    public partial class CRMChongZhiRule : Entity
    {
        /// <summary>
        /// 获取或设置 餐厅CRM充值赠送设置[UID]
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
        public Int32 SotreID
        {
            // The property name is spelled SotreID; renaming it would change the member name that
            // other code binds to.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 规则名称[RuleName]
        /// </summary>
        public String RuleName
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 充值金额[CashMoney]
        /// </summary>
        public decimal CashMoney
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 赠送类型 1满额赠送 2积分赠送[RuleType]
        /// </summary>
        public Int32 RuleType
        {
            // Per the summary, RuleType 1 gives money and 2 gives points; other values are not
            // rejected here.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 赠送积分[PresentJiFen]
        /// </summary>
        public Int32 PresentJiFen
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
        /// 获取或设置 赠送金额
        /// </summary>
        public decimal PresentMoney { get; set; }

        /// <summary>
        /// IsEnable is an Int32 here but Boolean on CRMCard; any non-zero meaning is up to readers
        /// of the field.
        /// </summary>
        public Int32 IsEnable { get; set; }

        public Boolean IsPushed { get; set; }

        /// <summary>
        /// IsWxCz is an Int32 flag, not a Boolean.
        /// </summary>
        public Int32 IsWxCz { get; set; }
    }
}
