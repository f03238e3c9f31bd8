// Stand-in for the ShangYunHui pay plugin's contracts (Dalvedex.Interface, SHYPOS_WEB.Utils): the members
// AlsaTec calls. Every I_SYH call answers a JSON text from the payment terminal.
using System.Collections.Generic;

namespace Dalvedex.Interface
{
    public interface I_PRODUCT { }

    public interface I_PAY_ORDER
    {
        string amount { get; set; }
        string trans { get; set; }
    }

    public interface I_CASHIER_INFO { }

    /// <summary>ShangYunHui payment terminal (implemented by ShyPayCore.dll).</summary>
    public interface I_SYH
    {
        string EquityValuation(string couponNo, string orderID, decimal money, List<I_PRODUCT> products);
        string EquityWriteOff(string couponNo, string orderID, decimal money, List<I_PRODUCT> products, List<I_PAY_ORDER> payOrders, I_CASHIER_INFO cashier);
        string EquityValuationCancel(string couponNo, string orderID);
        string ScanCodeConsume(string payCode, decimal money, string orderID, List<I_PRODUCT> products, List<I_PAY_ORDER> payOrders, I_CASHIER_INFO cashier);
        string ScanCodeCancel(decimal money, string payCode, string payChannel);
        string ScanCodeReturn(decimal money, string payCode, string payChannel, string oldDate);
        string BankCardConsume(decimal money, string orderID, List<I_PRODUCT> products, List<I_PAY_ORDER> payOrders, I_CASHIER_INFO cashier);
        string BankCardCancel(string oldDate, string oldRefNo, string oldTrace, string oldAuthNo);
    }
}

namespace SHYPOS_WEB.Utils
{
    /// <summary>A code and a message, as the plugin answers them.</summary>
    public class ComByParameter<TCode, TMsg>
    {
        public TCode code { get; set; }
        public TMsg msg { get; set; }

        public ComByParameter(TCode code, TMsg msg)
        {
            this.code = code;
            this.msg = msg;
        }
    }
}
