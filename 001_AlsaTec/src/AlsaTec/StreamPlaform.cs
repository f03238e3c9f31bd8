/*
 * Returns promotion-platform coupons. GetRefundUrl targets the JifenPlatform handler on
 * Settings.domain, with @params[0] as store id and @params[1] as coupon code, and sets no PayInfo.
 * The URL is used by the base class's refund loop. Paying and partial refunds throw
 * NotSupportedException.
 */
using System;

namespace AlsaTec
{
    /// <summary>
    /// 推广平台券
    /// </summary>
    public class StreamPlaform : PayManner
    {
        public StreamPlaform() 
        {
            PayType = E_PAY_TYPE.推广券;
        }

        public override bool Pay()
        {
            throw new NotSupportedException();
        }

        protected override string GetRefundUrl(params object[] @params)
        {
            Int32 storeid = Convert.ToInt32(@params[0]);
            object code = @params[1];
            return Settings.domain + "/JifenPlatform/AjaxHandler.ashx?methodName=PlatformCouponBack&Code=" + code + "&StoreID=" + storeid + "&jsonp=1";
        }

        protected override string GetPartRefundUrl(params object[] @params)
        {
            throw new NotSupportedException();
        }
    }
}
