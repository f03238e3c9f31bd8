/*
 * Reverses a signed-bill payment through the member service. GetRefundUrl puts @params[0], the
 * UID, into the query string and into PayInfo for the base class's refund loop. Paying and partial
 * refunds throw NotSupportedException.
 */
using System;

namespace AlsaTec
{
    /// <summary>
    /// 签单
    /// </summary>
    public class QianDan : PayManner
    {
        public QianDan() 
        {
            PayType = E_PAY_TYPE.签单;
        }

        public override bool Pay()
        {
            throw new NotSupportedException();
        }

        protected override string GetRefundUrl(params object[] @params)
        {
           object UID = @params[0];
            PayInfo = "【" + UID?.ToString() + "】";
            return Settings.MemberUrl + "/AjaxHandler.ashx?methodName=QianTaiReSign&jsonp=1&UID=" + UID;
        }

        protected override string GetPartRefundUrl(params object[] @params)
        {
            throw new NotSupportedException();
        }
    }
}
