/*
 * Base class for third-party order platforms. GetAndHandleOrderData and GetAndHandlePayData fetch
 * JSON from URLs that subclasses set, then pass it to HandleOrderNow or HandlePayInfo, which the
 * subclass implements. Inside that handling, subclasses use JudgeExistOrder to skip orders already
 * recorded for this platform type and RecordReceivedOrder inside their own transaction to mark new
 * ones. ConfirmOrder or ConfirmPay then report the processed record IDs back to the server.
 * ThirdOrderFactory caches one handler per platform type, so every caller asking for a type shares
 * a single instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;

namespace AlsaTec
{
    /// <summary>
    /// 第三方订单处理器基类：从服务器取订单（支付）数据，交给子类处理，再把处理完的记录ID确认回服务器。
    /// 已接收的订单记在 ThirdChildOrderRecords 表（Source = 第三方类型）。
    /// </summary>
    public abstract class ThirdOrderHandler : IThirdOrderHandler
    {
        /// <summary>
        /// Shared lock offered to subclasses; nothing in this base class takes it.
        /// </summary>
        protected readonly object lockObj = new object();

        /// <summary>订单类型</summary>
        protected E_THIRD_DEVELOPER Type { get; set; }
        /// <summary>处理器名称</summary>
        protected string HandlerName { get; set; }
        /// <summary>
        /// Subclasses set these four URLs. Only RequestPayUrl is checked for emptiness here, so a
        /// platform without pay data can leave it empty and GetAndHandlePayData does nothing.
        /// </summary>
        protected string RequestOrderUrl { get; set; }
        protected string ConfirmOrderUrl { get; set; }
        protected string RequestPayUrl { get; set; }
        protected string ConfirmPayUrl { get; set; }

        /// <summary>
        /// 获取并处理订单，返回取到的订单数
        /// </summary>
        public int GetAndHandleOrderData(E_GET_ORDER_MANNER manner)
        {
            ResponsedResult rr = Common.GetHttp(RequestOrderUrl, true);
            if (!rr.result)
            {
                Log.WriteLog(HandlerName + " GetAndHandleOrderData():" + rr.errorInfo);
                // A failed request is logged and counts as zero orders. A successful one returns
                // whatever count HandleOrderNow reports.
                return 0;
            }
            return HandleOrderNow(manner, rr.value.ToString());
        }

        /// <summary>
        /// 获取并处理支付信息
        /// </summary>
        public void GetAndHandlePayData(E_GET_ORDER_MANNER manner)
        {
            if (string.IsNullOrEmpty(RequestPayUrl)) return;
            ResponsedResult rr = Common.GetHttp(RequestPayUrl, true);
            if (!rr.result)
            {
                Log.WriteLog(HandlerName + " GetAndHandlePayData():" + rr.errorInfo);
                return;
            }
            HandlePayInfo(manner, rr.value.ToString());
        }

        protected abstract int HandleOrderNow(E_GET_ORDER_MANNER manner, string jsonStr);

        /// <summary>
        /// The default ignores pay data, so platforms without it need not override this.
        /// </summary>
        protected virtual void HandlePayInfo(E_GET_ORDER_MANNER manner, string jsonStr)
        {
        }

        /// <summary>
        /// 订单退单（平台不支持时返回false）
        /// </summary>
        protected virtual bool SetOrderRefund(string orderCode, bool isPrint, out string errorMsg)
        {
            // Default refusal whose message names the handler; platforms that support refunds
            // override this.
            errorMsg = HandlerName + "不支持退单";
            return false;
        }

        /// <summary>确认已收到的订单（逗号分隔的记录ID）</summary>
        protected bool ConfirmOrder(string ids)
        {
            return Confirm(ConfirmOrderUrl, ids);
        }

        /// <summary>确认已收到的支付信息（逗号分隔的记录ID）</summary>
        protected bool ConfirmPay(string ids)
        {
            return Confirm(ConfirmPayUrl, ids);
        }

        private bool Confirm(string url, string ids)
        {
            // All IDs go as one URL-encoded form field, e.g. "12,13" is sent as ids=12%2C13.
            ResponsedResult rr = Common.PostHttp(url, "ids=" + HttpUtility.UrlEncode(ids), true);
            // Success needs both a successful HTTP call and a result object reporting complete
            // success. On failure the log carries the response body or the transport error.
            bool ok = rr.result && Common.DeserializeResultObj(rr.value.ToString()).completeSuccess();
            if (!ok) Log.WriteLog(HandlerName + " 确认失败(" + ids + "):" + (rr.result ? rr.value : rr.errorInfo));
            return ok;
        }

        /// <summary>
        /// 判断订单是否已经接收过
        /// </summary>
        protected bool JudgeExistOrder(string orderId)
        {
            // Matches on both the order ID and this handler's Type, so the same ID arriving from
            // another platform is not treated as a duplicate.
            object count = DataManager.Instance.executeQueryReturnTable("SELECT count(*) FROM ThirdChildOrderRecords WHERE UID = ? AND Source = ?", new object[] { orderId, (int)Type }).Rows[0][0];
            return Convert.ToInt32(count) > 0;
        }

        /// <summary>
        /// 记录已接收的订单（与订单在同一事务中）
        /// </summary>
        protected void RecordReceivedOrder(IDbCommand cmd, string orderId)
        {
            // Local time without offset; AddTime and UpdateTime share this one value.
            string now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            Dictionary<string, object> record = new Dictionary<string, object> {
                { "UID", orderId }, { "StoreID", Common.getStoreID() }, { "ParentOrderID", "" }, { "ParentOrderCode", "" },
                { "ChildOrderID", orderId }, { "ChildOrderCode", "" }, { "ZhuoTaiID", "" }, { "Content", "" }, { "Source", (int)Type },
                { "OrderStatus", 0 }, { "Status", (int)Com.Dalvedex.Data.ThirdChildOrderRecords.E_Status.Received }, { "RelatedBatch", "" },
                { "Memo", HandlerName }, { "AddTime", now }, { "AddUser", Common.getCurrentUserID() }, { "UpdateTime", now }, { "UpdateUser", Common.getCurrentUserID() } };
            // Uses the caller's command, so the record commits or rolls back together with the
            // order it marks.
            DataManager.Instance.insertSingleRecord(cmd, "ThirdChildOrderRecords", Common.ToJsonString(record));
        }
    }

    /// <summary>
    /// 第三方订单处理器工厂
    /// </summary>
    public class ThirdOrderFactory
    {
        /// <summary>
        /// Process-wide cache, guarded by locking this dictionary itself.
        /// </summary>
        private static readonly Dictionary<E_THIRD_DEVELOPER, IThirdOrderHandler> handlers = new Dictionary<E_THIRD_DEVELOPER, IThirdOrderHandler>();

        /// <summary>
        /// 取平台的订单处理器；没有处理器的平台（商有）返回null
        /// </summary>
        public static IThirdOrderHandler GetInstance(E_THIRD_DEVELOPER type)
        {
            lock (handlers)
            {
                IThirdOrderHandler handler;
                // Only the two listed types get a handler. For any other type handler stays null,
                // nothing is cached, null is returned, and the lookup repeats on every call.
                if (!handlers.TryGetValue(type, out handler))
                {
                    if (type == E_THIRD_DEVELOPER.calvavex) handler = new TorraTiaOrderHandler();
                    else if (type == E_THIRD_DEVELOPER.再惠) handler = new ZaiHuiOrderHandler();
                    if (handler != null) handlers[type] = handler;
                }
                return handler;
            }
        }
    }
}
