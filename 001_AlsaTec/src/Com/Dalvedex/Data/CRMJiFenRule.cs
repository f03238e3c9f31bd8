using System;

namespace Com.Dalvedex.Data
{
    public partial class CRMJiFenRule : Entity
    {

        /// <summary>
        /// 获取或设置 餐厅CRM积分设置[UID]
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
            // The property name is spelled SotreID, as on CRMChongZhiRule; the mismatch with
            // StoreID elsewhere must be kept.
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
        /// 获取或设置 是否参于充值金额计算[IsCharge]
        /// </summary>
        public Boolean IsCharge
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 是否参于消费金额计算[IsConsume]
        /// </summary>
        public Boolean IsConsume
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 消费金额满多少为最低标准[MinMoney]
        /// </summary>
        public decimal MinMoney
        {
            // MinMoney is the consumption threshold described in the summary; it is not checked
            // here against any amount.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 1充值赠送积分 2消费获得积分 [RuleType]
        /// </summary>
        public Int32 RuleType
        {
            // Per the summary, RuleType 1 awards points on recharge and 2 on spending.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 计算周期  几园/几块=几分 园/块[JiFenAmount]
        /// </summary>
        public Int32 JiFenAmount
        {
            // Per the summary, JiFenAmount is the number of currency units that earn one point.
            // For example, 10 means 100 spent earns 10 points. A value of 0 would make that
            // division fail in any caller that divides by it.
            set;
            get;
        }

        /// <summary>
        /// IsEnable is an Int32 flag, unlike the Boolean on CRMCard.
        /// </summary>
        public Int32 IsEnable { get; set; }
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

        public String CWKMType { get; set; }

        public String DishType { get; set; }

        /// <summary>
        /// Proportion is an Int32, so any percentage it carries has no fractional part.
        /// </summary>
        public Int32 Proportion { get; set; }


        public Boolean IsPushed { get; set; }
        /// <summary>
        /// 菜谱分组
        /// </summary>
        public String Caipu { get; set; }
    }
}
