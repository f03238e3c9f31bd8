using Dalvedex.Interface;

namespace AlsaTec.Plugin
{
    /// <summary>
    /// 自行集成二维码支付（必须实现）
    /// </summary>
    public class PayOrder : I_PAY_ORDER
    {
        /// <summary>
        /// 订单总金额，单位为分
        /// </summary>
        public string amount { get; set; }

        /// <summary>
        /// 商户内部订单号（可包含英文字母），如“123456789”
        /// </summary>
        public string trans { get; set; }

        /// <summary>
        /// 付款方式，支付宝数字货币必须选择如下四种方式： 
        /// 支付宝 alipay; 微信 wxpay; QQ钱包 qpay; 百度钱包 bdpay; 
        /// 其余不选择此参数，会自动判断付款方式
        /// </summary>
        public string channel { get; set; }

        /// <summary>
        /// 终端及收银员信息，可包含英文字母，如“01”表示01号终端（必填）
        /// </summary>
        public string equipment { get; set; }

        /// <summary>
        /// 终端类型
        /// </summary>
        public string tmlType { get; set; }
    }
}
