/*
 * Refunds member-card payments through the member service. A full refund RSA-encrypts a JSON
 * object of card number, amount, order id and repeat-guard value into one params argument. A
 * partial refund puts card number, amount, order id and HisUID into the query string as plain
 * values. Both builders record card and amount in PayInfo for the base class's log lines, and Pay
 * returns false.
 */
using System;
using Newtonsoft.Json.Linq;

namespace AlsaTec
{
    /// <summary>
    /// 会员卡支付
    /// </summary>
    public class MemberPay:PayManner
    {
       
        public MemberPay()
        {
            PayType = E_PAY_TYPE.会员卡;
        }


        protected override string GetRefundUrl(params object[] @params)
        {
            JObject jobject = new JObject();
            String avoideRepeatNum = JavaScriptInterop.Instance.getGuid();
            jobject.Add("cardNo", (@params[0]).ToString());
            // A non-numeric @params[1] throws FormatException here, before any request is sent.
            jobject.Add("payMoney", Convert.ToDecimal(@params[1].ToString()));
            jobject.Add("orderId", @params[2].ToString());
            jobject.Add("avoideRepeatNum", @params[3].ToString());

            PayInfo = "【" + @params[0].ToString() + "】【" + (Convert.ToDecimal(@params[1].ToString())).ToString() + "】【" + avoideRepeatNum + "】";

            return Settings.MemberUrl + "/AjaxHandler.ashx?methodName=CardReturnMoney&params=" + RSAEncrypt.EncryptString(jobject.ToString());
        }

        protected override string GetPartRefundUrl(params object[] @params)
        {
            JObject jobject = new JObject();
            String cardNo = @params[0].ToString();
            Decimal paymoney = Convert.ToDecimal(@params[1].ToString());
            String orderId = @params[2].ToString();
            String hisUID = @params[3].ToString();
          
            PayInfo = "【" + @params[0].ToString() + "】【" + (Convert.ToDecimal(@params[1].ToString())).ToString() + "】【部分退款】";

            return Settings.MemberUrl + "/AjaxHandler.ashx?methodName=CardPartReturnMoney&cardNo=" + cardNo + "&payMoney=" + paymoney + "&orderId=" + orderId+"&hisUID="+hisUID;

        }
        public override bool Pay()
        {
            return false;
        }
    }
}
