/*
 * Refunds coupon payments through the member service. GetRefundUrl takes @params[0] as the coupon
 * number and @params[1] as the count, records both in PayInfo for the base class's log lines, and
 * returns the request URL. Paying and partial refunds throw NotSupportedException.
 */
using System;

namespace AlsaTec
{
    /// <summary>
    /// 优惠券支付
    /// </summary>
    public class CouponPay : PayManner
    {
        public CouponPay() 
        {
            PayType = E_PAY_TYPE.优惠券;
        }

        public override bool Pay()
        {
            throw new NotSupportedException();
        }
        protected override string GetRefundUrl(params object[] @params)
        {
            object couponNo = @params[0];
            // A null count converts to 0.
            Int32 couponNum = Convert.ToInt32(@params[1]);
            PayInfo = "券号【" + couponNo?.ToString() + "】,数量【" + couponNum.ToString() + "】";
            return Settings.MemberUrl + "/AjaxHandler.ashx?methodName=qiantaiRefuseCoupon&jsonp=1&couponNo=" + couponNo + "&valNum=" + couponNum;
        }

        protected override string GetPartRefundUrl(params object[] @params)
        {
            throw new NotSupportedException();
        }
    }
}
