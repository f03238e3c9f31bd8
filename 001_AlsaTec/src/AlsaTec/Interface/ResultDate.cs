/*
 * Holds plain string-only result and parameter carriers for the interfaces. These are a generic
 * result, an order-placing result, a bill-payment result, and the payment arguments.
 */
namespace AlsaTec.Interface
{
    /// <summary>
    /// 接口返回结果（CaiPu、Flow、Mike接口）
    /// </summary>
    public class ResultDate
    {
        public string ResultType { get; set; }
        public string Message { get; set; }
        public string TableList { get; set; }
    }

    /// <summary>
    /// 下单返回结果
    /// </summary>
    public class OrderResultDate
    {
        public string ResultType { get; set; }
        public string Message { get; set; }
        public string OrderCode { get; set; }
        public string FailDish { get; set; }
        public string RestBillID { get; set; }
    }

    /// <summary>
    /// 结账返回结果
    /// </summary>
    public class PayBillResultDate
    {
        public string ResultType { get; set; }
        public string Message { get; set; }
        public string IsSettle { get; set; }
    }

    /// <summary>
    /// 结账参数
    /// </summary>
    public class MikePayBill
    {
        /// <summary>
        /// MikePayBill uses public fields rather than properties, and its amounts stay strings for
        /// the consumer to parse.
        /// </summary>
        public string BillID;
        public string PayMoney;
        public string PaymentSN;
        public string PaymentDetail;
        public string DiscountMoney;
        public string DiscountMoneyID;
    }
}
