/*
 * Refunds points payments through the member service. GetRefundUrl RSA-encrypts @params[0], the
 * HisUID, into the query string used by the base class's Refund loop. Pay always returns false,
 * and partial refunds throw NotSupportedException.
 */
using System;
using Newtonsoft.Json.Linq;

namespace AlsaTec
{
    /// <summary>
    /// 积分支付
    /// </summary>
    public class JiFenPay : PayManner
    {      
     
        public JiFenPay()
        {
            PayType = E_PAY_TYPE.积分;
        }

        protected override string GetRefundUrl(params object[] @params)
        {
            String hisUID = @params[0].ToString();
            return Settings.MemberUrl + "/AjaxHandler.ashx?methodName=JiFenReMoneyReturn&jsonp=1&HisUID=" + RSAEncrypt.EncryptString(hisUID);
        }

        protected override string GetPartRefundUrl(params object[] @params)
        {
            throw new NotSupportedException();
        }
        public override bool Pay()
        {
            return false;
        }
    }
}
