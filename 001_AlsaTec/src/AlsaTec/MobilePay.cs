/*
 * Refunds app payments through the pay center and overrides both refund loops. The pay center
 * replies with a JSON body wrapped in parentheses, which is read as a dictionary with Result and
 * Message keys. Each loop makes up to three attempts, rebuilding the URL each time, and stops at
 * the first reply whose Result is true. On failure errorMsg holds the last attempt's error. The
 * builders take store id, pay type id and out trade number, plus amount and UID for a partial
 * refund, and set PayInfo for the logs.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace AlsaTec
{
    /// <summary>
    /// app支付
    /// </summary>
    public class MobilePay : PayManner
    {      
         public MobilePay()
        {
            PayType = E_PAY_TYPE.手机支付;
        }

        public override bool Pay()
        {
           throw new NotSupportedException();
        }

        /// <summary>
        /// 退款
        /// </summary>
        public override bool Refund(out string errorMsg,params object[] @params)
        {
            errorMsg = "";
            Boolean isSuccessful = false;
            int count = 0;
            // count rises once per pass, so the loop runs at most three times.
            while (count < 3)
            {
                count++;
                ResponsedResult refundResult = Common.GetHttp(GetRefundUrl(@params), true);
                if (refundResult.result)
                {
                    // Strips the surrounding parentheses, e.g. ({...}) becomes {...}, before
                    // parsing.
                    String result = refundResult.value.ToString().TrimStart('(').TrimEnd(')');
                    var jastDic = Common.ToDictionary(result);
                    if (object.Equals(null, jastDic))
                    {
                        // An unparseable body counts as a failed attempt and the loop tries again.
                        errorMsg = "数据异常";
                    }
                    else
                    {
                        if (Common.convertToBool(jastDic["Result"]))
                        {
                            isSuccessful = true;
                            Log.WriteLog(PayInfo + "部分退款成功");
                            break;
                        }
                        else
                        {
                            // The server's Message becomes errorMsg, and a later failing attempt
                            // overwrites it.
                            errorMsg = jastDic["Message"].ToString();
                            Log.WriteLog(PayInfo + "部分退款失败，原因:" + jastDic["Message"]?.ToString());
                        }
                    }
                }
                else
                {
                    errorMsg = refundResult.errorInfo;
                }
            }

            return isSuccessful;
        }

        /// <summary>
        /// 部分退款
        /// </summary>
        public override bool PartRefund(out string errorMsg,params object[] @params)
        {
            errorMsg = "";
            Boolean isSuccessful = false;
            int count = 0;
            while (count < 3)
            {
                count++;
                // Uses the same retry and parsing scheme as Refund, against the partial-refund
                // URL.
                ResponsedResult result = Common.GetHttp(GetPartRefundUrl(@params), true);
                if (result.result)
                {
                    String resultVal = result.value.ToString().TrimStart('(').TrimEnd(')');
                    var jsadic = Common.ToDictionary(resultVal);
                    if (object.Equals(null, jsadic))
                    {
                        errorMsg = "数据异常";
                    }
                    else
                    {
                        if (Common.convertToBool(jsadic["Result"]))
                        {
                            isSuccessful = true;
                            Log.WriteLog(PayInfo + "部分退款成功");
                            break;
                        }
                        else
                        {
                            errorMsg = jsadic["Message"].ToString();
                            Log.WriteLog(PayInfo + "部分退款失败，原因:" + jsadic["Message"]?.ToString());
                        }
                    }
                }
                else
                {
                    errorMsg = result.errorInfo;
                }
            }

            return isSuccessful;
        }

        protected override string GetRefundUrl(params object[] @params)
        {

            // Convert.ToInt32 maps a null id to 0 and throws FormatException for non-numeric text.
            int storeId = Convert.ToInt32(@params[0]);
            int payTypeId = Convert.ToInt32(@params[1]);
            String outTradeNo = @params[2].ToString();

            PayInfo = "【" + payTypeId + "】【" + outTradeNo + "】";
            return string.Format(Settings.PayCenterUrl + "/AjaxHandler.ashx?methodName=TRefund&StoreID={0}&PayType={1}&OutTradeNo={2}", storeId, payTypeId, outTradeNo);
        }

        protected override string GetPartRefundUrl(params object[] @params)
        {
            int storeId = Convert.ToInt32(@params[0]);
            int payTypeId = Convert.ToInt32(@params[1]);
            String outTradeNo = @params[2].ToString();
            // @params[3] is the partial amount and @params[4] the UID. The full URL is logged
            // before it is returned.
            Decimal money = Convert.ToDecimal(@params[3].ToString());
            String uid = @params[4].ToString();

            PayInfo = "【" + payTypeId + "】【" + outTradeNo + "】【部分退款】";
            Log.WriteLog("手机退款URL" + Settings.PayCenterUrl + "/AjaxHandler.ashx?methodName=TPartRefund&UID="+uid+"&StoreID=" + storeId + "&PayType=" + payTypeId + "&OutTradeNo=" + outTradeNo + "&PartRefundMoney=" + money);
            return Settings.PayCenterUrl + "/AjaxHandler.ashx?methodName=TPartRefund&UID=" + uid+"&StoreID=" + storeId + "&PayType=" + payTypeId + "&OutTradeNo=" + outTradeNo + "&PartRefundMoney=" + money;

        }
    }
}
