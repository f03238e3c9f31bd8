/*
 * Two singletons keep KouBei after-pay orders in step with the server. KouBeiAfterPayManager
 * queues the IDs of local orders that changed, and a single background worker drains the queue.
 * For each order it posts the totals and the remaining dish lines, then marks the
 * KouBeiAfterPayOrders row RECEIPT or CLOSE. The manager also refuses and cancels orders.
 * KouBeiAfterPayHandler polls for orders already paid at KouBei, books each payment on the related
 * local order and confirms the booked trade numbers through KouBeiAfterPayManager.Post.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Web;

namespace AlsaTec
{
    /// <summary>
    /// 口碑后付订单同步：口碑后付订单（KouBeiAfterPayOrders，RelatedOrderID 为本地订单）在本地点菜、退菜、折扣、结账后，
    /// 把本地订单同步给口碑；拒单、取消订单
    /// </summary>
    public class KouBeiAfterPayManager
    {
        public static readonly KouBeiAfterPayManager Instance = new KouBeiAfterPayManager();

        /// <summary>待同步的本地订单（订单ID -> 是否已结账）</summary>
        private readonly Dictionary<string, bool> syncList = new Dictionary<string, bool>();
        private bool isSyncing;

        private static string Url(string methodName)
        {
            return Settings.ServerUrl + "/AjaxHandler.ashx?methodName=" + methodName + "&StoreID=" + Common.getStoreID();
        }

        private static DataRow GetAfterPayOrder(string orderID)
        {
            // Accepts either the local order ID or the KouBei order ID, and returns the first
            // match or null.
            DataTable dt = DataManager.Instance.executeQueryReturnTable("SELECT * FROM KouBeiAfterPayOrders WHERE RelatedOrderID = ? OR KouBeiOrderID = ?", new object[] { orderID, orderID });
            return dt != null && dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>
        /// 本地订单变化后：是口碑后付订单则同步给口碑
        /// </summary>
        public void JudgeAndSyncOrder(string orderID, bool isFinish)
        {
            // Nothing is queued without a KouBei token, or for an order that has no after-pay row.
            if (string.IsNullOrEmpty(Common.getLocalParamsValue(E_KOUBEI_SETTING.KouBeiToken.ToString(), "")) || GetAfterPayOrder(orderID) == null) return;
            // A finish flag holds until the entry is synced. Calling with true and then with false
            // before the worker takes the entry still leaves true, so the order is sent as CLOSE.
            lock (syncList) syncList[orderID] = isFinish || (syncList.ContainsKey(orderID) && syncList[orderID]);
            StartSync();
        }

        public void AddToSyncList(string orderID)
        {
            // Queues the order as not finished and keeps any flag already pending. It does not
            // start the worker, so the entry waits for the next StartSync.
            lock (syncList)
                if (!syncList.ContainsKey(orderID)) syncList[orderID] = false;
        }

        /// <summary>
        /// 在后台线程依次同步待同步的订单
        /// </summary>
        public void StartSync()
        {
            lock (syncList)
            {
                // Only one worker runs at a time. A call made while isSyncing is set returns, and
                // the running worker picks up whatever was added meanwhile.
                if (isSyncing || syncList.Count == 0) return;
                isSyncing = true;
            }
            ThreadPool.QueueUserWorkItem(o =>
            {
                while (true)
                {
                    KeyValuePair<string, bool> item;
                    lock (syncList)
                    {
                        // The empty check and the clearing of isSyncing happen under the same lock
                        // that guards adding. An entry queued after the worker quits therefore
                        // finds isSyncing false in StartSync and gets a new worker.
                        if (syncList.Count == 0)
                        {
                            isSyncing = false;
                            return;
                        }
                        // Takes whichever entry the dictionary enumerates first and removes it
                        // before syncing. Orders are therefore not synced in the order they were
                        // queued, and a change that arrives during a sync queues that order again.
                        IEnumerator<KeyValuePair<string, bool>> e = syncList.GetEnumerator();
                        e.MoveNext();
                        item = e.Current;
                        syncList.Remove(item.Key);
                    }
                    try
                    {
                        // SyncOrder runs outside the lock so callers can keep queueing. After a
                        // false result or a logged exception the entry is gone and is retried only
                        // if it is queued again.
                        SyncOrder(item.Key, item.Value);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog("KouBeiAfterPayManager SyncOrder(" + item.Key + "):" + ex.ToString());
                    }
                }
            });
        }

        private bool SyncOrder(string orderID, bool isFinish)
        {
            DataRow afterPay = GetAfterPayOrder(orderID);
            if (afterPay == null) return false;
            // An order no longer found among current orders is read from the history tables, for
            // its header here and for its dish lines below.
            bool isHis = object.Equals(null, QianTai.getOrderInfo(orderID));
            Dictionary<string, object> orderInfo = isHis ? QianTai.getHisOrderInfo(orderID) : QianTai.getOrderInfo(orderID);
            if (orderInfo == null) return false;

            // Status is CLOSE when finishing and RECEIPT otherwise. DiscountAmount is the original
            // total minus the actual one, e.g. 120 and 100 give 20. AddTime has its T replaced
            // with a space so it parses as a date-time.
            OrderSyncInput input = new OrderSyncInput
            {
                OutBizNo = orderID, OrderID = afterPay["KouBeiOrderID"].ToString(), BizProduct = afterPay["BizProduct"].ToString(), BusinessType = afterPay["BusinessType"].ToString(),
                DinnerType = afterPay["DinnerType"].ToString(), OrderStyle = afterPay["OrderStyle"].ToString(), PayStyle = afterPay["PayStyle"].ToString(), TableNo = afterPay["TableNo"].ToString(),
                Status = (isFinish ? E_KOUBEI_STATE.CLOSE : E_KOUBEI_STATE.RECEIPT).ToString(), PeopleNum = Convert.ToInt32(orderInfo["TotalPeopleNum"]),
                Amount = Convert.ToDecimal(orderInfo["OrderShiJiMoney"]), DiscountAmount = Convert.ToDecimal(orderInfo["OrderYuanShiMoney"]) - Convert.ToDecimal(orderInfo["OrderShiJiMoney"]),
                OrderTime = Convert.ToDateTime(orderInfo["AddTime"].ToString().Replace("T", " ")), DishList = new List<DishList>()
            };
            DataTable dishes = DataManager.Instance.executeQueryReturnTable("SELECT * FROM " + (isHis ? "HisOrderZhuoTaiDish" : "OrderZhuoTaiDish") + " WHERE OrderID = ?", new object[] { orderID });
            foreach (DataRow dish in dishes.Rows)
            {
                // The quantity sent is the ordered count minus the returned count, e.g. 3 ordered
                // and 1 returned gives 2. DishAmount sums DishTotalMoney over every line.
                decimal num = Convert.ToDecimal(dish["DishNum"]) - Convert.ToDecimal(dish["DishTuiCaiNum"]);
                input.DishList.Add(new DishList { OutDetailId = dish["UID"].ToString(), OutDishId = dish["DishID"].ToString(), DishName = dish["DishName"].ToString(), Unit = dish["UnitName"].ToString(),
                    Price = Convert.ToDecimal(dish["DishPrice"]), Num = num.ToString(), Amount = Convert.ToDecimal(dish["DishTotalMoney"]) });
                input.DishAmount += Convert.ToDecimal(dish["DishTotalMoney"]);
            }
            string msg;
            if (!Post("SyncKouBeiAfterPayOrderHandler", "Data=" + HttpUtility.UrlEncode(Common.ToJsonString(input)), out msg))
            {
                Log.WriteLog("口碑后付订单" + orderID + "同步失败：" + msg);
                return false;
            }
            // The local after-pay status changes only after the server accepted the sync. On
            // failure the failure is logged and the row keeps its status.
            SetStatus(afterPay["UID"].ToString(), isFinish ? E_KOUBEI_STATE.CLOSE : E_KOUBEI_STATE.RECEIPT);
            return true;
        }

        /// <summary>
        /// 拒单（来单待处理的口碑订单批次）
        /// </summary>
        public bool RefuseOrder(string orderID, string batchNo, string reason, string desc, out string message)
        {
            if (!Post("RefuseKouBeiAfterPayOrderHandler", "OrderID=" + HttpUtility.UrlEncode(orderID) + "&BatchNo=" + HttpUtility.UrlEncode(batchNo) + "&Reason=" + HttpUtility.UrlEncode(reason)
                + "&Desc=" + HttpUtility.UrlEncode(desc ?? ""), out message)) return false;
            // The local row is matched by KouBei order ID and batch, marked REJECT, and given the
            // reason in Memo1, all only after the server accepted the refusal.
            DataManager.Instance.ExecuteNonQuery("UPDATE KouBeiAfterPayOrders SET OrderStatus = ?,Memo1 = ? WHERE KouBeiOrderID = ? AND BatchNo = ?", new object[] { (int)E_KOUBEI_STATE.REJECT, reason ?? "", orderID, batchNo });
            return true;
        }

        /// <summary>
        /// 售后取消订单
        /// </summary>
        public bool CancelOrder(string orderID, string reason, out string msg)
        {
            DataRow afterPay = GetAfterPayOrder(orderID);
            if (afterPay == null)
            {
                msg = "未找到口碑订单";
                return false;
            }
            // The server receives the KouBei order ID even when a local order ID was passed in.
            // The row becomes CANCEL only on success.
            if (!Post("CancelKouBeiAfterPayOrderHandler", "OrderID=" + HttpUtility.UrlEncode(afterPay["KouBeiOrderID"].ToString()) + "&Reason=" + HttpUtility.UrlEncode(reason ?? ""), out msg)) return false;
            SetStatus(afterPay["UID"].ToString(), E_KOUBEI_STATE.CANCEL);
            return true;
        }

        private static void SetStatus(string uid, E_KOUBEI_STATE state)
        {
            DataManager.Instance.ExecuteNonQuery("UPDATE KouBeiAfterPayOrders SET OrderStatus = ?,UpdateTime = ?,UpdateUser = ? WHERE UID = ?",
                new object[] { (int)state, DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), Common.getCurrentUserID(), uid });
        }

        /// <summary>
        /// This method is internal so that KouBeiAfterPayHandler can confirm payments through it.
        /// msg holds the transport error or the server's message.
        /// </summary>
        internal static bool Post(string methodName, string data, out string msg)
        {
            ResponsedResult rr = Common.PostHttp(Url(methodName), data, true);
            if (!rr.result)
            {
                msg = rr.errorInfo;
                return false;
            }
            HandleResult hr = Common.DeserializeResultObj(rr.value.ToString());
            msg = hr.Message;
            return hr.completeSuccess();
        }
    }

    /// <summary>
    /// 口碑后付订单的支付：查询已在口碑付款的订单，记口碑实收并结账
    /// </summary>
    public class KouBeiAfterPayHandler
    {
        public static readonly KouBeiAfterPayHandler Instance = new KouBeiAfterPayHandler();
        private readonly object lockObj = new object();

        public void QueryHasPayKouBeiOrder()
        {
            // The lock keeps two polls from booking the same payments at the same time.
            lock (lockObj)
            {
                HandleResult hr = Common.GetHttpResult(Settings.ServerUrl + "/AjaxHandler.ashx?methodName=QueryKouBeiAfterPayHandler&StoreID=" + Common.getStoreID(), true);
                object[] pays = JsonData.ToArray(hr.Data);
                if (!hr.completeSuccess() || pays == null)
                {
                    Log.WriteLog("KouBeiAfterPayHandler QueryHasPayKouBeiOrder():" + hr.Message);
                    return;
                }
                List<string> ids = new List<string>();
                foreach (Dictionary<string, object> pay in pays)
                {
                    // A payment whose KouBei order has no local after-pay row is skipped and is
                    // not confirmed.
                    DataTable dt = DataManager.Instance.executeQueryReturnTable("SELECT RelatedOrderID FROM KouBeiAfterPayOrders WHERE KouBeiOrderID = ?", new object[] { pay["OrderID"] });
                    if (dt == null || dt.Rows.Count == 0) continue;
                    string errorMsg;
                    // Each payment is booked as 口碑实收 with its TradeNo. Only trade numbers booked
                    // here are confirmed, and a failed booking is logged.
                    if (ThirdOrderBuilder.AddPayment(dt.Rows[0]["RelatedOrderID"].ToString(), E_PAY_TYPE.口碑实收.ToString(), Convert.ToDecimal(pay["PayMoney"]), pay["TradeNo"].ToString(), out errorMsg))
                        ids.Add(pay["TradeNo"].ToString());
                    else Log.WriteLog("口碑后付订单" + pay["OrderID"] + "入账失败：" + errorMsg);
                }
                string msg;
                // All booked trade numbers go in one call, joined by commas. The order list
                // refreshes whether or not anything was booked.
                if (ids.Count > 0) KouBeiAfterPayManager.Post("ConfirmKouBeiAfterPayHandler", "ids=" + HttpUtility.UrlEncode(string.Join(",", ids)), out msg);
                JavaScriptInterop.Instance.LoadUrlSpecialType(E_TAB_TYPE.营业, "javascript:refreshOrderZhuoTais()");
            }
        }
    }
}
