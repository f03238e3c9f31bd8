/*
 * Wraps the ZaiHui open API for member lookup and registration, and for creating, closing,
 * querying and marking huipays orders. Calls go through Call, which builds a store-scoped URL from
 * the locally cached group and store IDs. Results then pass through Answer, which counts a
 * response as success only when its JSON body carries code 0. Callers get a HandleResult with
 * ResultCode 0 and the raw JSON in Data, or ResultCode 1 with a message and empty Data.
 */
using System;
using System.Collections.Generic;
using AlsaTec.API;

namespace AlsaTec
{
    /// <summary>
    /// 再惠会员与汇智付（再惠支付单）：再惠开放接口，路径同 ZaiHuiUtil 的 huipays 接口
    /// </summary>
    public class ZaihuiManager
    {
        public static readonly ZaihuiManager Instance = new ZaihuiManager();

        public HandleResult GetZaiHuiMemberInfo(string phone)
        {
            // A null phone is sent as an empty query value.
            return Call(ZaiHuiUtil.E_REQUEST_TYPE.GET, "members/?phone=" + Uri.EscapeDataString(phone ?? ""), "");
        }

        public HandleResult GetZaiHuiMemberConfig(string phone)
        {
            return Call(ZaiHuiUtil.E_REQUEST_TYPE.GET, "member_config/?phone=" + Uri.EscapeDataString(phone ?? ""), "");
        }

        public HandleResult RegisterZaiHuiMember(string phone)
        {
            return Call(ZaiHuiUtil.E_REQUEST_TYPE.POST, "members/", Common.ToJsonString(new Dictionary<string, object> { { "phone", phone } }));
        }

        public HandleResult CreateHuiPayOrder(string paramString)
        {
            return Call(ZaiHuiUtil.E_REQUEST_TYPE.POST, "orders/", paramString);
        }

        public HandleResult CloseHuiPayOrder(string orderNumber)
        {
            // Order numbers are escaped as path segments. Unlike phone, a null order number is not
            // replaced, so Uri.EscapeDataString throws.
            return Call(ZaiHuiUtil.E_REQUEST_TYPE.DELETE, "orders/" + Uri.EscapeDataString(orderNumber) + "/", "");
        }

        public HandleResult QueryHuiPayStatus(string orderNumber)
        {
            return Call(ZaiHuiUtil.E_REQUEST_TYPE.GET, "orders/" + Uri.EscapeDataString(orderNumber) + "/", "");
        }

        public HandleResult MarkHuiPayStatus(string orderNumber, string paramString)
        {
            return Call(ZaiHuiUtil.E_REQUEST_TYPE.POST, "orders/" + Uri.EscapeDataString(orderNumber) + "/status/", paramString);
        }

        /// <summary>
        /// 0元的再惠支付单直接标记为已支付
        /// </summary>
        public HandleResult MarkHuiPayStatusWhenZero(string orderNumber)
        {
            // Goes through MarkHuiPayStatus, so it needs the same cached IDs and follows the same
            // code-0 rule.
            return MarkHuiPayStatus(orderNumber, Common.ToJsonString(new Dictionary<string, object> { { "status", "PAID" }, { "amount", 0 } }));
        }

        public HandleResult QueryZaiHuiOrderStatus(string orderNumber)
        {
            // The meal_orders path sits outside the store-scoped huipays prefix, so this call does
            // not need the cached group and store IDs.
            HandleResult result = ZaiHuiUtil.SendRequest(ZaiHuiUtil.E_REQUEST_TYPE.GET.ToString(), ZaiHuiUtil.urlPrefix + "/meal_orders/" + Uri.EscapeDataString(orderNumber) + "/", "", ZaiHuiUtil.GetToken());
            return Answer(result, ZaiHuiUtil.urlPrefix + "/meal_orders/");
        }

        /// <summary>
        /// 调用门店的 huipays 接口：HTTP成功且返回 code 为0时成功，Data 为返回的JSON
        /// </summary>
        private static HandleResult Call(ZaiHuiUtil.E_REQUEST_TYPE method, string path, string content)
        {
            string groupID = Common.getLocalParamsValue("ZaiHuiGroupID", "");
            // A missing ID fails before any request is sent, with a message asking to bind the ID
            // and refresh the local cache.
            if (string.IsNullOrWhiteSpace(groupID))
                return new HandleResult { ResultCode = 1, Message = "请先绑定再惠商户ID并更新本地缓存", Data = "" };
            string storeID = Common.getLocalParamsValue("ZaiHuiStoreID", "");
            if (string.IsNullOrWhiteSpace(storeID))
                return new HandleResult { ResultCode = 1, Message = "请先绑定再惠门店ID并更新本地缓存", Data = "" };
            // e.g. group G, store S and path orders/ give the prefix followed by
            // /huipays/business_groups/G/businesses/S/orders/.
            string url = ZaiHuiUtil.urlPrefix + "/huipays/business_groups/" + groupID + "/businesses/" + storeID + "/" + path;
            return Answer(ZaiHuiUtil.SendRequest(method.ToString(), url, content, ZaiHuiUtil.GetToken()), url);
        }

        private static HandleResult Answer(HandleResult result, string url)
        {
            if (result.completeSuccess())
            {
                Dictionary<string, object> dic = Common.ToDictionary(result.Data.ToString());
                // A body without code, or with a non-zero code, becomes a failure carrying the
                // body's message when it has one. On success the original Data is kept.
                if (dic.ContainsKey("code") && Convert.ToInt32(dic["code"]) == 0)
                    return new HandleResult { ResultCode = 0, Message = "", Data = result.Data };
                result.ResultCode = 1;
                result.Message = dic.ContainsKey("message") ? dic["message"].ToString() : result.Message;
            }
            // Every failure is logged with its URL, and the result returned for it always has
            // empty Data.
            Log.WriteLog("ZaihuiManager:\r\n" + result.Message + "\r\n" + url);
            return new HandleResult { ResultCode = 1, Message = result.Message, Data = "" };
        }
    }
}
