using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 门店客用金包表
    /// </summary>
    public class StoreDeposit : Entity
    {

        /// <summary>
        /// 
        /// (主键)
        /// </summary>
        public string UID { get; set; }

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
        /// 订单唯一ID
        /// </summary>
        public string OrderID { get; set; }

        /// <summary>
        /// 
        /// 订单验证码，同一GroupID集团ID中的OrderCode唯一
        /// </summary>
        public string OrderCode { get; set; }

        /// <summary>
        /// 
        /// 包明细ID
        /// </summary>
        public string DepositID { get; set; }

        /// <summary>
        /// 
        /// 支付金额
        /// </summary>
        public decimal PayMoney { get; set; }

        /// <summary>
        /// 
        /// 结算标识
        /// </summary>

        public string SettlementMark { get; set; }


        /// <summary>
        /// 
        /// 存入款方式
        /// </summary>
        public string CWKMUID { get; set; }


        /// <summary>
        /// 
        /// 存入款用途
        /// </summary>
        public string CWKMName { get; set; }


        /// <summary>
        /// 
        /// 可退款金额
        /// </summary>
        public decimal BackMoney { get; set; }


        /// <summary>
        /// 
        /// 桌台KeyValue(如桌台ID, 1,2,3,5)
        /// </summary>
        public string ZhuoTai { get; set; }

        /// <summary>
        /// 
        /// 创建人
        /// </summary>
        public string AddUser { get; set; }

        /// <summary>
        /// 
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 
        /// 更新人
        /// </summary>
        public string UpdateUser { get; set; }

        /// <summary>
        /// 
        /// 更新时间
        /// </summary>
        public DateTime UpdateTime { get; set; }
    }
}
