using System;

namespace Com.Dalvedex.Data
{
    public partial class CRMJiFenExchangeRule : Entity
    {
        /// <summary>
        /// 获取或设置 餐厅CRM积分兑换设置[UID]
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
        /// 获取或设置 规则名称[RuleName]
        /// </summary>
        public String RuleName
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
        /// 获取或设置 [IsEnable]
        /// </summary>
        public Int32 IsEnable
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 兑换需要的积分[JiFenMount]
        /// </summary>
        public Int32 JiFenMount
        {
            // JiFenMount is the points cost per exchange; nothing here stops it from being zero or
            // negative.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 限制兑换次数[times]
        /// </summary>
        public Int32 times
        {
            // times is the limit and remainCount what is left; they are stored separately, so
            // remainCount is not recomputed from times.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 剩余兑换次数[remainCount]
        /// </summary>
        public Int32 remainCount
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 [ImgUrl]
        /// </summary>
        public String ImgUrl
        {
            set;
            get;
        }

        /// <summary>
        /// BatchID refers to a CRMCouponBatch by string only.
        /// </summary>
        public String BatchID { get; set; }

        /// <summary>
        /// Money is a decimal value kept alongside the points cost; its relation to JiFenMount is
        /// not fixed here.
        /// </summary>
        public decimal Money { get; set; }
    }
}
