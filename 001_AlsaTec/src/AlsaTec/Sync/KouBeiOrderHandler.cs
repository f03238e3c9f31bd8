/*
 * Receives prepaid orders that the server pushes or that are fetched on demand, stores each order
 * once in the KouBeiOrder table, alerts staff, and can accept orders automatically. Accepting an
 * order first reports the RECEIPT state to the server. It then records the take number and turns
 * the stored row into a local order through ThirdOrderBuilder.AddOrder, reusing the same UID.
 * SyncKouBeiOrder writes a new state to the local row only after the server reports success. A
 * static lock wraps the duplicate check and the insert, so a pushed copy and a fetched copy of the
 * same order are stored once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;

namespace AlsaTec
{
    /// <summary>
    /// 口碑（先付）订单：订单记录存 KouBeiOrder 表（DishDetail 为菜品JSON数组：dish_id,out_dish_id,dish_name,num,price），
    /// 接单后转成本地订单（UID 与口碑订单相同），状态变化同步到服务器
    /// </summary>
    public class KouBeiOrderHandler
    {
        public static readonly KouBeiOrderHandler Instance = new KouBeiOrderHandler();
        /// <summary>
        /// Static and shared by all callers, but it guards only the check-then-insert in
        /// HandleOrderDataFromMq. The sound, the screen refresh and auto-accept run outside it.
        /// </summary>
        private static readonly object lockObj = new object();

        /// <summary>
        /// Every server call goes to one handler page, picked by methodName and scoped to this
        /// store. For example, Url("SyncKouBeiOrderHandler") gives ServerUrl +
        /// "/AjaxHandler.ashx?methodName=SyncKouBeiOrderHandler&amp;StoreID=" + the store ID.
        /// </summary>
        private static string Url(string methodName)
        {
            return Settings.ServerUrl + "/AjaxHandler.ashx?methodName=" + methodName + "&StoreID=" + Common.getStoreID();
        }

        /// <summary>
        /// Returns the stored row as a column-to-value dictionary, or null when no row has that
        /// UID. Callers treat null as "not stored yet".
        /// </summary>
        private static Dictionary<string, object> GetOrder(string kouBeiOrderID)
        {
            DataTable dt = DataManager.Instance.executeQueryReturnTable("SELECT * FROM KouBeiOrder WHERE UID = ?", new object[] { kouBeiOrderID });
            return dt != null && dt.Rows.Count > 0 ? Common.ToDictionary(dt.Rows[0]) : null;
        }

        /// <summary>
        /// 推送来的口碑订单（KouBeiOrder 表的一条记录）

        /// </summary>
        public void HandleOrderDataFromMq(string json)
        {
            // The parsed copy is read only for UID, TakeNo and OrderCode. The raw json string is
            // what gets inserted, so its keys must match KouBeiOrder columns.
            Dictionary<string, object> order = Common.ToDictionary(json);
            lock (lockObj)
            {
                // An order already stored returns here with no sound and no refresh, so repeated
                // pushes of one order are ignored.
                if (!object.Equals(null, GetOrder(order["UID"].ToString()))) return;
                if (!DataManager.Instance.insert("KouBeiOrder", new[] { json })) return;
            }
            SoundManager.GetSoundPlayer().Sound(E_ORDER_SOUND.新的口碑订单);
            JavaScriptInterop.Instance.LoadUrlSpecialType(E_TAB_TYPE.营业, "javascript:refreshKouBeiOrder()");
            // Auto-accept is off unless the system config value is exactly "1"; when the key is
            // absent the default is "0".
            if (Common.getSystemConfig("IsAutoAcceptKouBeiOrder", "0").Equals("1"))
            {
                string errMsg;
                // Accepts with the order's own take number and with printing on. A failure is only
                // logged, and the order stays stored for manual handling.
                if (!AutoAcceptOrder(order["UID"].ToString(), order["TakeNo"].ToString(), true, out errMsg))
                    Log.WriteLog("口碑订单" + order["OrderCode"] + "自动接单失败：" + errMsg);
            }
        }

        /// <summary>
        /// 手动获取口碑订单
        /// </summary>
        public void GetOrderManual()
        {
            // JsonData.ToArray copes with both array forms the serializer can return. A null
            // result counts as a failure, the same as a failed request.
            HandleResult hr = Common.GetHttpResult(Url("GetKouBeiOrderHandler"), true);
            object[] orders = JsonData.ToArray(hr.Data);
            if (!hr.completeSuccess() || orders == null)
            {
                Log.WriteLog("KouBeiOrderHandler GetOrderManual():" + hr.Message);
                return;
            }
            // Each fetched order is turned back into JSON and sent down the push path, so orders
            // already stored are skipped there.
            foreach (object o in orders) HandleOrderDataFromMq(Common.ToJsonString(o));
        }

        /// <summary>
        /// 接单：同步接单状态，再转成本地订单送单
        /// </summary>
        public bool AutoAcceptOrder(string kouBeiOrderID, string takeNo, bool isPrint, out string errMsg)
        {
            // Re-reads the row rather than trusting caller data, so the state check below sees the
            // current stored state.
            Dictionary<string, object> order = GetOrder(kouBeiOrderID);
            if (object.Equals(null, order))
            {
                errMsg = "未找到口碑订单";
                return false;
            }
            // Only an order still in PUSH can be accepted. The stored column value is compared
            // with the enum name as a string, so an order already accepted or closed is rejected.
            if (!object.Equals(order["OrderState"], E_KOUBEI_STATE.PUSH.ToString()))
            {
                errMsg = "订单已处理";
                return false;
            }
            // The server is told first. If it refuses, nothing local changes. The action info sent
            // is JSON holding the take number, for example {"takeNo":"15"}.
            if (!SyncKouBeiOrder(kouBeiOrderID, E_KOUBEI_STATE.RECEIPT.ToString(), Common.ToJsonString(new Dictionary<string, object> { { "takeNo", takeNo } }), out errMsg))
                return false;
            // Updates the in-memory copy too, because SetTableAndSongDan builds the table name
            // from TakeNo.
            order["TakeNo"] = takeNo;
            DataManager.Instance.ExecuteNonQuery("UPDATE KouBeiOrder SET TakeNo = ? WHERE UID = ?", new object[] { takeNo, kouBeiOrderID });
            // By this point both the server and the local row are already in RECEIPT.
            // RelatedOrderID is set only if this step succeeds.
            return SetTableAndSongDan(order, isPrint, out errMsg);
        }

        /// <summary>
        /// 同步口碑订单状态（REFUND 记到支付状态）
        /// </summary>
        public bool SyncKouBeiOrder(string kouBeiOrderID, string state, string actionInfo, out string errMsg)
        {
            errMsg = "";
            // Form-encoded POST in which each value is URL-encoded. A null actionInfo is sent, and
            // later stored, as an empty string.
            ResponsedResult rr = Common.PostHttp(Url("SyncKouBeiOrderHandler"), "OrderID=" + HttpUtility.UrlEncode(kouBeiOrderID) + "&State=" + HttpUtility.UrlEncode(state)
                + "&ActionInfo=" + HttpUtility.UrlEncode(actionInfo ?? ""), true);
            // rr.result covers the HTTP exchange itself. The handler's own verdict is checked
            // separately, from the deserialized body, at the next step.
            if (!rr.result)
            {
                errMsg = rr.errorInfo;
                return false;
            }
            HandleResult hr = Common.DeserializeResultObj(rr.value.ToString());
            if (!hr.completeSuccess())
            {
                errMsg = hr.Message;
                return false;
            }
            // REFUND is written to PayState; every other state goes to OrderState. For example,
            // CLOSE sets OrderState = "CLOSE" and leaves PayState unchanged.
            string column = object.Equals(state, E_KOUBEI_STATE.REFUND.ToString()) ? "PayState" : "OrderState";
            DataManager.Instance.ExecuteNonQuery("UPDATE KouBeiOrder SET " + column + " = ?,ActionRemark = ?,UpdateTime = ?,UpdateUser = ? WHERE UID = ?",
                new object[] { state, actionInfo ?? "", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), Common.getCurrentUserID(), kouBeiOrderID });
            return true;
        }

        /// <summary>
        /// 订单完成（出餐）后关闭口碑订单
        /// </summary>
        public void AutoFinishOrder(string kouBeiOrderID)
        {
            // A failure is only logged, so the caller cannot tell whether the order was closed on
            // the server or locally.
            string errMsg;
            if (!SyncKouBeiOrder(kouBeiOrderID, E_KOUBEI_STATE.CLOSE.ToString(), "", out errMsg))
                Log.WriteLog("口碑订单" + kouBeiOrderID + "关闭失败：" + errMsg);
        }

        /// <summary>
        /// 核验口碑订单（核销码）
        /// </summary>
        public bool CheckOrder(string verifyOrderID, out string orderInfo, out string errMsg)
        {
            orderInfo = "";
            // The verify ID is escaped as URL data, and null becomes an empty value.
            HandleResult hr = Common.GetHttpResult(Url("CheckKouBeiOrderHandler") + "&VerifyOrderID=" + Uri.EscapeDataString(verifyOrderID ?? ""), true);
            // errMsg takes the server message even when the call succeeds.
            errMsg = hr.Message;
            if (!hr.completeSuccess()) return false;
            // Data can come back as a plain string or as a parsed object. Objects are serialized
            // back to JSON, so orderInfo is a string whenever the method returns true.
            orderInfo = hr.Data is string ? (string)hr.Data : Common.ToJsonString(hr.Data);
            return true;
        }

        /// <summary>
        /// 口碑订单退单（退回口碑实收）
        /// </summary>
        public bool SetOrderRefund(string orderID, out string errMsg)
        {
            // Delegates entirely to QianTai.RefundForKouBeiFastFood; this method makes no
            // KouBeiOrder update of its own.
            return QianTai.RefundForKouBeiFastFood(orderID, out errMsg);
        }

        /// <summary>
        /// 口碑订单转成本地订单：取餐号为台号，口碑实收结算，送单打印
        /// </summary>
        public bool SetTableAndSongDan(Dictionary<string, object> param, bool isPrint, out string errMsg)
        {
            List<ThirdOrderLine> lines = new List<ThirdOrderLine>();
            // DishDetail holds a JSON array of dishes, and each dish becomes one line.
            foreach (Dictionary<string, object> dish in Common.ToDictionaryList(param["DishDetail"].ToString()))
                lines.Add(new ThirdOrderLine
                {
                    DishKey = (dish.ContainsKey("out_dish_id") && !object.Equals(null, dish["out_dish_id"]) ? dish["out_dish_id"] : dish["dish_id"]).ToString(),
                    DishName = dish["dish_name"].ToString(),
                    Num = Convert.ToDecimal(dish["num"]),
                    Price = Convert.ToDecimal(dish["price"])
                });
            // The local order takes the same UID as the KouBei order, which is why RelatedOrderID
            // is later set equal to UID.
            string orderID = param["UID"].ToString();
            // The table name is the prefix plus the take number (take number 15 gives the prefix
            // followed by "15"). The whole ReceiptAmount is paid as one 口碑实收 settlement. If that
            // amount is zero or less, AddOrder writes no settlement and leaves the order open.
            bool ok = ThirdOrderBuilder.AddOrder(orderID, QianTai.genOrderCodeForKouBei(), E_ORDER_SOURCE.口碑先付,
 "口碑" + param["TakeNo"], Convert.ToInt32(param["PeopleNum"]),
                param["Memo"].ToString(), lines, new Dictionary<string, decimal> { { E_PAY_TYPE.口碑实收.ToString(), Convert.ToDecimal(param["ReceiptAmount"]) } }, isPrint, out errMsg);
            // Links the row to the local order only when creation succeeded.
            if (ok) DataManager.Instance.ExecuteNonQuery("UPDATE KouBeiOrder SET RelatedOrderID = ? WHERE UID = ?", new object[] { orderID, orderID });
            return ok;
        }
    }
}
