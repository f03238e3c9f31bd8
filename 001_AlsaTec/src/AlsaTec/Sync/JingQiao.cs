/*
 * Sends GET requests to the pay center for a code payment and for a refund, with the store ID and
 * each argument in the query string. The HandleResult comes back unexamined for the caller to
 * judge.
 */
using System;

namespace AlsaTec
{
    /// <summary>
    /// 金桥码支付：扫码消费与退款经支付中心转发
    /// </summary>
    public static class JingQiao
    {
        private static string Url(string methodName)
        {
            return Settings.PayCenterUrl + "/AjaxHandler.ashx?methodName=" + methodName + "&StoreID=" + Common.getStoreID();
        }

        /// <summary>
        /// 扫码消费：cardNo 为扫到的码，txnAmt 为消费金额
        /// </summary>
        public static HandleResult CodeConsume(string cardNo, double txnAmt, string orderID, string orderMoney)
        {
            // Null strings are sent as empty values. txnAmt is appended with double's default
            // formatting, so its text follows the current culture.
            return Common.GetHttpResult(Url("JinQiaoCodeConsume") + "&CardNo=" + Uri.EscapeDataString(cardNo ?? "") + "&TxnAmt=" + txnAmt
                + "&OrderID=" + Uri.EscapeDataString(orderID ?? "") + "&OrderMoney=" + Uri.EscapeDataString(orderMoney ?? ""), true);
        }

        /// <summary>
        /// 退款：原交易流水号、原交易时间、退款金额
        /// </summary>
        public static HandleResult Refund(string oriTxnSeq, string oriTxnTime, string refundAmt)
        {
            return Common.GetHttpResult(Url("JinQiaoRefund") + "&OriTxnSeq=" + Uri.EscapeDataString(oriTxnSeq ?? "") + "&OriTxnTime=" + Uri.EscapeDataString(oriTxnTime ?? "")
                + "&RefundAmt=" + Uri.EscapeDataString(refundAmt ?? ""), true);
        }
    }
}
