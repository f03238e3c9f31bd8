/*
 * Defines the shared refund flow for the payment types, plus a factory that picks a type by
 * E_PAY_TYPE. Subclasses set PayType in their constructor and supply GetRefundUrl and
 * GetPartRefundUrl, which also fill PayInfo. Refund and PartRefund call the builder, send a GET
 * through Common.GetHttp, read the reply as a HandleResult, and log the outcome with PayType and
 * PayInfo. Subclasses whose service replies differently override these loops.
 */
using System;
using Newtonsoft.Json.Linq;

namespace AlsaTec
{
    public abstract class PayManner : IPAYMANNER
    {
        /// <summary>
        /// 支付
        /// </summary>
        public abstract bool Pay();

        /// <summary>
        /// 退款
        /// </summary>
        public virtual bool Refund(out string errorMsg,params Object[] @params)
        {
            // errorMsg stays empty on success and otherwise holds the most recent failure.
            errorMsg = "";
            Boolean isSuccessful = false;
            int count = 0;
            while (count < 3)
            {
                count++;
                // The URL is rebuilt on every attempt, so the builder resets PayInfo each time.
                ResponsedResult refundResult = Common.GetHttp(GetRefundUrl(@params), true);
                if (refundResult.result)
                {
                    HandleResult resObj = Common.DeserializeResultObj(refundResult.value.ToString());
                    // completeSuccess decides the outcome. A reply that arrives but reports
                    // failure is retried just like a transport error.
                    isSuccessful = resObj.completeSuccess();
                    if (!isSuccessful)
                        errorMsg = resObj.Message;
                    else
                        break;
                }
                else
                {
                    errorMsg = refundResult.errorInfo;
                }
                count++;
            }

            // The outcome is logged once after the loop, tagged with the PayType name and the
            // builder's PayInfo.
            if (isSuccessful)
                Log.WriteLog("【" + this.PayType.ToString() + "】" + PayInfo + "退款成功");
            else
                Log.WriteLog("【" + this.PayType.ToString() + "】" + PayInfo + "退款失败");

            return isSuccessful;
        }
        /// <summary>
        /// 部分退款
        /// </summary>
        public virtual bool PartRefund(out string errorMsg,params Object[] @params)
        {
            errorMsg = "";
            Boolean isSuccessful = false;
            int count = 0;
            while (count < 3)
            {
                count++;
                // Same loop as Refund, using the partial-refund URL and its own log wording.
                ResponsedResult refundResult = Common.GetHttp(GetPartRefundUrl(@params), true);
                if (refundResult.result)
                {
                    HandleResult resObj = Common.DeserializeResultObj(refundResult.value.ToString());
                    isSuccessful = resObj.completeSuccess();
                    if (!isSuccessful)
                        errorMsg = resObj.Message;
                    else
                        break;
                }
                else
                {
                    errorMsg = refundResult.errorInfo;
                }
                count++;
            }

            if (isSuccessful)
                Log.WriteLog("【" + this.PayType.ToString() + "】" + PayInfo + "部分退款成功");
            else
                Log.WriteLog("【" + this.PayType.ToString() + "】" + PayInfo + "部分退款失败");

            return isSuccessful;
        }

        public E_PAY_TYPE PayType { set; get; }

        public String PayInfo { set; get; }

        /// <summary>
        /// 获取支付管理对象
        /// </summary>
        /// <param name="payType"></param>
        public static IPAYMANNER GetPayManner(E_PAY_TYPE payType)
        {
            // Payment types without a case here return null, so callers must check the result
            // before calling Refund.
            IPAYMANNER payManner = null;
            switch (payType)
            {
                case E_PAY_TYPE.会员卡:
                    payManner = new MemberPay();
                    break;
                case E_PAY_TYPE.手机支付:
                    payManner = new MobilePay();
                    break;          
                case E_PAY_TYPE.优惠券:
                    payManner = new CouponPay();
                    break;
                case E_PAY_TYPE.签单:
                    payManner = new QianDan();
                    break;
                case E_PAY_TYPE.推广券:
                    payManner = new QianDan();
                    break;
                case E_PAY_TYPE.积分:
                    payManner = new JiFenPay();
                    break;
                case E_PAY_TYPE.口碑实收:
                    payManner = new KouBei();
                    break;

                default:
                    break;
            }
            return payManner;
        }

        /// <summary>
        /// Builds the full request URL from positional arguments whose meaning each subclass fixes.
        /// The builder may also set PayInfo.
        /// </summary>
        protected abstract String GetRefundUrl(params Object[] @params);

        protected abstract String GetPartRefundUrl(params Object[] @params);

    }

}
