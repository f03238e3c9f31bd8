/*
 * Holds the result flags SUCC and FAIL and, nested under KYJ, the XF and YECX message-type codes.
 */
namespace AlsaTec.DianCaiBao.KYJ
{
    /// <summary>
    /// 出餐出单平板应答用的常量：消息类型和结果标志（与 XFHandler 的 Result "1"/"0" 一致）
    /// </summary>
    public static class KYJConstants
    {
        public const string SUCC = "1";
        public const string FAIL = "0";

        public static class KYJ
        {
            public const string XF = "XF";
            public const string YECX = "YECX";
        }
    }
}
