/*
 * Refunds Koubei orders by syncing the order state through KouBeiOrderHandler, not by requesting a
 * refund URL. For that reason Refund is overridden and GetRefundUrl returns an empty string.
 * Paying and partial refunds throw NotSupportedException.
 */
using System;
using System.Collections.Generic;

namespace AlsaTec
{
    /// <summary>
    /// 口碑退款
    /// </summary>
    public class KouBei : PayManner
    {
        public KouBei() {
            PayType = E_PAY_TYPE.口碑实收;
        }

        public override bool Pay()
        {
            throw new NotSupportedException();
        }

        public override bool Refund(out String errorMsg,params object[] @params)
        {
            String extend_info = @params[0].ToString();

            // Looks up the local order by UID, doubling single quotes so the value stays inside
            // the quoted filter.
            Dictionary<string, object> kouBeiOrder = Common.getDataEntity("KouBeiOrder", "UID = '" + extend_info.Replace("'", "''") + "'");
            if (!object.Equals(null, kouBeiOrder))
            {
                // An order already in REFUND or REFUNDED state counts as refunded and returns true
                // without syncing again.
                if (object.Equals(kouBeiOrder["PayState"], "REFUND") || object.Equals(kouBeiOrder["PayState"], "REFUNDED"))
                {
                    errorMsg = "";
                    return true;
                }
            }

            Dictionary<string, object> refundDetails = new Dictionary<string, object>();
            refundDetails.Add("refundReason", "OTHER_REASON");
            return KouBeiOrderHandler.Instance.SyncKouBeiOrder(extend_info, "REFUND", Common.ToJsonString(refundDetails), out errorMsg);
        }

        protected override string GetRefundUrl(params object[] @params)
        {
            return "";
        }

        protected override string GetPartRefundUrl(params object[] @params)
        {
            throw new NotSupportedException();
        }
    }
}
