using Dalvedex.Interface;

namespace AlsaTec.Plugin
{
    /// <summary>
    /// 收银机信息-自主集成二维码支付（必须实现）
    /// </summary>
    public class CashierInfo : I_CASHIER_INFO
    {
        /// <summary>
        /// 软件厂商名称
        /// </summary>
        public string softFactory { get; set; }
        /// <summary>
        /// 软件版本
        /// </summary>
        public string version { get; set; }
        /// <summary>
        /// 操作系统
        /// </summary>
        public string os { get; set; }
        /// <summary>
        /// 硬件厂商
        /// </summary>
        public string factory { get; set; }
    }
}
