/*
 * Keeps FeiMaOrder rows in step with the server. Orders that are pushed or polled are stored once
 * and announced, and refund requests update the cancel fields. Each state change is posted to the
 * server before the local row changes. Accepting an order also turns its items into a local order
 * through ThirdOrderBuilder, with money converted from fen to yuan. Server calls go through Url
 * and Post: a transport error, or a result that is not completeSuccess, returns false with the
 * message in errMsg.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;

namespace AlsaTec
{
    /// <summary>
    /// 飞马订单：订单记录存 FeiMaOrder 表（金额以分计；OrderItemList 为菜品JSON数组：skuCode,name,quantity,price(分)），
    /// 状态（E_FEIMA_ORDER_STATE）与退单状态（E_FEIMA_CANCEL_STATUS）同步到服务器，接单后转成本地订单（UID 相同）
    /// </summary>
    public class FeiMaOrderHandler
    {
        public static readonly FeiMaOrderHandler Instance = new FeiMaOrderHandler();
        private static readonly object lockObj = new object();

        private static string Url(string methodName)
        {
            return Settings.ServerUrl + "/AjaxHandler.ashx?methodName=" + methodName + "&StoreID=" + Common.getStoreID();
        }

        private static Dictionary<string, object> GetOrder(string feiMaOrderID)
        {
            DataTable dt = DataManager.Instance.executeQueryReturnTable("SELECT * FROM FeiMaOrder WHERE UID = ?", new object[] { feiMaOrderID });
            // Returns the first matching row as a dictionary, or null when the query finds
            // nothing. Callers read null as an unknown order.
            return dt != null && dt.Rows.Count > 0 ? Common.ToDictionary(dt.Rows[0]) : null;
        }

        /// <summary>
        /// 推送来的飞马订单（FeiMaOrder 表的一条记录）
        /// </summary>
        public void HandleOrderDataFromMq(string json)
        {
            Dictionary<string, object> order = Common.ToDictionary(json);
            lock (lockObj)
            {
                // The lookup and the insert share one lock, so the same UID pushed twice, or
                // pushed and also polled, is stored once. A duplicate or a failed insert returns
                // before the sound, the refresh or the auto-accept.
                if (!object.Equals(null, GetOrder(order["UID"].ToString()))) return;
                if (!DataManager.Instance.insert("FeiMaOrder", new[] { json })) return;
            }
            SoundManager.GetSoundPlayer().Sound(E_ORDER_SOUND.新订单);
            JavaScriptInterop.Instance.LoadUrlSpecialType(E_TAB_TYPE.营业, "javascript:refreshFeiMaOrder()");
            // Auto-accept runs only when the IsAutoAcceptFeiMaOrder setting is exactly "1", and a
            // failure is only logged.
            if (Common.getSystemConfig("IsAutoAcceptFeiMaOrder", "0").Equals("1"))
            {
                string errMsg;
                if (!AutoAcceptOrder(order["UID"].ToString(), true, out errMsg))
                    Log.WriteLog("飞马订单" + order["OrderCode"] + "自动接单失败：" + errMsg);
            }
        }

        /// <summary>
        /// 推送来的退单申请（UID,CancelType,CancelStatus,CancelReason）
        /// </summary>
        public void HandleRefundOrderDataFromMq(string json)
        {
            Dictionary<string, object> refund = Common.ToDictionary(json);
            // Stores whatever cancel type and status the push carries, and a null CancelReason is
            // stored as an empty string. There is no duplicate check, so a repeated push rewrites
            // the same values.
            DataManager.Instance.ExecuteNonQuery("UPDATE FeiMaOrder SET CancelType = ?,CancelStatus = ?,CancelReason = ? WHERE UID = ?",
                new object[] { refund["CancelType"], refund["CancelStatus"], refund["CancelReason"] ?? "", refund["UID"] });
            SoundManager.GetSoundPlayer().Sound(E_ORDER_SOUND.待确认订单);
            JavaScriptInterop.Instance.LoadUrlSpecialType(E_TAB_TYPE.营业, "javascript:refreshFeiMaOrder()");
        }

        public void GetOrderManual()
        {
            // Each polled order goes through the push handler, so orders already stored are
            // skipped there.
            foreach (object o in GetList("GetFeiMaOrderHandler")) HandleOrderDataFromMq(Common.ToJsonString(o));
        }

        public void GetRefoundOrderManual()
        {
            foreach (object o in GetList("GetFeiMaRefundOrderHandler")) HandleRefundOrderDataFromMq(Common.ToJsonString(o));
        }

        private static object[] GetList(string methodName)
        {
            // The server's Data is used only when the call fully succeeded and parses as an array.
            // Otherwise the message is logged and an empty array is returned, so a manual pull
            // does nothing.
            HandleResult hr = Common.GetHttpResult(Url(methodName), true);
            object[] list = JsonData.ToArray(hr.Data);
            if (hr.completeSuccess() && list != null) return list;
            Log.WriteLog("FeiMaOrderHandler " + methodName + ":" + hr.Message);
            return new object[0];
        }

        /// <summary>
        /// 接单：同步接单状态，再转成本地订单送单（飞马实收结算）
        /// </summary>
        public bool AutoAcceptOrder(string feiMaOrderID, bool isPrint, out string errMsg)
        {
            Dictionary<string, object> order = GetOrder(feiMaOrderID);
            if (object.Equals(null, order))
            {
                errMsg = "未找到飞马订单";
                return false;
            }
            // Only an order still in NOT_ACCEPT is taken. Any other status, including one already
            // accepted here, is refused with 订单已处理.
            if (Convert.ToInt32(order["OrderStatus"]) != (int)E_FEIMA_ORDER_STATE.NOT_ACCEPT)
            {
                errMsg = "订单已处理";
                return false;
            }
            // The server is told first, and SyncFeiMaOrder also writes ACCEPTED to the local row.
            // AcceptTime is stamped only after that succeeds.
            if (!SyncFeiMaOrder(feiMaOrderID, E_FEIMA_ORDER_STATE.ACCEPTED.ToString(), "", out errMsg)) return false;
            DataManager.Instance.ExecuteNonQuery("UPDATE FeiMaOrder SET AcceptTime = ? WHERE UID = ?", new object[] { DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), feiMaOrderID });

            List<ThirdOrderLine> lines = new List<ThirdOrderLine>();
            // Item prices are in fen and become yuan by dividing by 100, e.g. a price of 1250
            // gives 12.50. The quantity is taken as a decimal as it stands.
            foreach (Dictionary<string, object> item in Common.ToDictionaryList(order["OrderItemList"].ToString()))
                lines.Add(new ThirdOrderLine { DishKey = item["skuCode"].ToString(), DishName = item["name"].ToString(), Num = Convert.ToDecimal(item["quantity"]), Price = Convert.ToDecimal(item["price"]) / 100 });
            // The local order reuses the FeiMa UID. The whole ActualPayAmount, also divided by
            // 100, is booked as a single payment under 飞马.
            return ThirdOrderBuilder.AddOrder(feiMaOrderID, QianTai.genOrderCodeForFeiMa(), E_ORDER_SOURCE.客户端快餐奶茶, "飞马" + order["PickUpGoodsNo"], 1, order["Note"].ToString(), lines,
                new Dictionary<string, decimal> { { "飞马", Convert.ToDecimal(order["ActualPayAmount"]) / 100 } }, isPrint, out errMsg);
        }

        public bool rejectFeiMaOrder(string feiMaOrderID, string rejectReason, out string errMsg)
        {
            return SyncFeiMaOrder(feiMaOrderID, E_FEIMA_ORDER_STATE.REJECT.ToString(), rejectReason, out errMsg);
        }

        public bool preparedFeiMaOrder(string feiMaOrderID, out string errMsg)
        {
            return SyncFeiMaOrder(feiMaOrderID, E_FEIMA_ORDER_STATE.PREPARED.ToString(), "", out errMsg);
        }

        public bool pickUpFeiMaOrder(string feiMaOrderID, out string errMsg)
        {
            // PickUpTime is stamped only when the server has accepted FINISH.
            if (!SyncFeiMaOrder(feiMaOrderID, E_FEIMA_ORDER_STATE.FINISH.ToString(), "", out errMsg)) return false;
            DataManager.Instance.ExecuteNonQuery("UPDATE FeiMaOrder SET PickUpTime = ? WHERE UID = ?", new object[] { DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), feiMaOrderID });
            return true;
        }

        public bool storeCancelOrder(string feiMaOrderID, string rejectReason, out string errMsg)
        {
            // The local cancel type becomes STORE_CANCEL only after the server accepted CANCEL,
            // and SyncFeiMaOrder has already set OrderStatus by then.
            if (!SyncFeiMaOrder(feiMaOrderID, E_FEIMA_ORDER_STATE.CANCEL.ToString(), rejectReason, out errMsg)) return false;
            DataManager.Instance.ExecuteNonQuery("UPDATE FeiMaOrder SET CancelType = ?,CancelReason = ? WHERE UID = ?", new object[] { (int)E_FEIMA_CANCEL_TYPE.STORE_CANCEL, rejectReason ?? "", feiMaOrderID });
            return true;
        }

        /// <summary>
        /// 处理退单申请：action 为 1 同意，其他拒绝
        /// </summary>
        public bool handleFeiMaRefundOrder(string feiMaOrderID, int action, string rejectReason, out string errMsg)
        {
            // Locally, any action other than 1 counts as a rejection, but the server receives the
            // raw action value. CancelStatus changes only after the server reports success.
            E_FEIMA_CANCEL_STATUS status = action == 1 ? E_FEIMA_CANCEL_STATUS.FINISH : E_FEIMA_CANCEL_STATUS.REJECT;
            if (!Post("HandleFeiMaRefundHandler", "OrderID=" + HttpUtility.UrlEncode(feiMaOrderID) + "&Action=" + action + "&Reason=" + HttpUtility.UrlEncode(rejectReason ?? ""), out errMsg)) return false;
            DataManager.Instance.ExecuteNonQuery("UPDATE FeiMaOrder SET CancelStatus = ? WHERE UID = ?", new object[] { (int)status, feiMaOrderID });
            return true;
        }

        /// <summary>
        /// 同步订单状态（state 为 E_FEIMA_ORDER_STATE 的名称）
        /// </summary>
        public bool SyncFeiMaOrder(string feiMaOrderID, string state, string actionInfo, out string errMsg)
        {
            // The name is parsed first, so an unknown state throws before anything is sent. The
            // local OrderStatus is stored as the enum's integer, and only after the server reports
            // success.
            E_FEIMA_ORDER_STATE orderState = (E_FEIMA_ORDER_STATE)Enum.Parse(typeof(E_FEIMA_ORDER_STATE), state);
            if (!Post("SyncFeiMaOrderHandler", "OrderID=" + HttpUtility.UrlEncode(feiMaOrderID) + "&State=" + state + "&ActionInfo=" + HttpUtility.UrlEncode(actionInfo ?? ""), out errMsg)) return false;
            DataManager.Instance.ExecuteNonQuery("UPDATE FeiMaOrder SET OrderStatus = ? WHERE UID = ?", new object[] { (int)orderState, feiMaOrderID });
            return true;
        }

        private static bool Post(string methodName, string data, out string errMsg)
        {
            ResponsedResult rr = Common.PostHttp(Url(methodName), data, true);
            // errMsg holds the transport error when the request fails. Otherwise it holds the
            // server's message, which is returned on success too.
            if (!rr.result)
            {
                errMsg = rr.errorInfo;
                return false;
            }
            HandleResult hr = Common.DeserializeResultObj(rr.value.ToString());
            errMsg = hr.Message;
            return hr.completeSuccess();
        }
    }
}
