using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 外卖订单接受表
    /// </summary>
    public class WaiMaiReceivedOrder : Entity
    {

        /// <summary>
        /// 
        /// 订单唯一ID
        /// </summary>
        public string UID { get; set; }

        /// <summary>
        /// 
        /// 平台代码
        /// </summary>
        public string PlatCode { get; set; }

        /// <summary>
        /// 
        /// 平台名称
        /// </summary>
        public string PlatName { get; set; }

        /// <summary>
        /// 
        /// 门店ID
        /// </summary>
        public int StoreID { get; set; }

        /// <summary>
        /// 
        /// 订单ID
        /// </summary>
        public string OrderID { get; set; }

        /// <summary>
        /// 
        /// 订单内容
        /// </summary>
        public string OrderInfo { get; set; }

        /// <summary>
        /// 
        /// 订单状态
        /// </summary>
        public int OrderStatus { get; set; }

        /// <summary>
        /// 
        /// 取消原因代码
        /// </summary>
        public string CancelCode { get; set; }

        /// <summary>
        /// 
        /// 取消原因
        /// </summary>
        public string CancelReason { get; set; }

        /// <summary>
        /// 
        /// 是否本地已接上订单，为Ture,则用户无法点击接单等按钮
        /// </summary>
        public bool IsLocalProcessed { get; set; }

        /// <summary>
        /// 
        /// 接单时间，用户点击正式接单的时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 
        /// 操作人
        /// </summary>
        public string AddUser { get; set; }

        /// <summary>
        /// 
        /// 更新时间
        /// </summary>
        public DateTime UpdateTime { get; set; }

        /// <summary>
        /// 
        /// 更新操作人
        /// </summary>
        public string UpdateUser { get; set; }

        /// <summary>
        /// 
        /// 订单预处理状态
        /// </summary>
        public int OrderPreStatus { get; set; }

        /// <summary>
        /// 
        /// 退回代码
        /// </summary>
        public string RefundCode { get; set; }

        /// <summary>
        /// 
        /// 退回理由
        /// </summary>
        public string RefundReason { get; set; }

        /// <summary>
        /// 
        /// 配送商代码 
        /// </summary>
        public string DispatchCode { get; set; }

        /// <summary>
        /// 
        /// 配送商名称
        /// </summary>
        public string DispatchName { get; set; }

        /// <summary>
        /// 
        /// 配送商电话
        /// </summary>
        public string DispatchMobile { get; set; }
    }
}
