using Dalvedex.Interface;

namespace AlsaTec.Plugin
{
    /// <summary>
    /// 产品信息-自主集成二维码支付（必须实现）
    /// </summary>
    public class ProductInfo : I_PRODUCT
    {
        /// <summary>
        /// 商品ID
        /// </summary>
        public string productid { get; set; }       
        /// <summary>
        /// 商品名
        /// </summary>
        public string productName { get; set; }
        /// <summary>
        /// 商品单价
        /// </summary>
        public string unitPrice { get; set; }
        /// <summary>
        /// 商品数量
        /// </summary>
        public string count { get; set; }
        /// <summary>
        /// 合计
        /// 不实现时，则为bill_amount付款金额
        /// </summary>
        public string total { get; set; }
    }
}
