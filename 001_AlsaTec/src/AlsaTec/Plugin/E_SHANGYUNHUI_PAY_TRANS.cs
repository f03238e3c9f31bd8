/*
 * Transaction codes from 1 to 6; no member has value 0.
 */
namespace AlsaTec.Plugin
{
    public enum E_SHANGYUNHUI_PAY_TRANS
    {
        微信 = 1,
        支付宝 = 2,
        云闪付 = 3,
        银行卡 = 4,
        现金 = 5,
        其它 = 6
    }
}
