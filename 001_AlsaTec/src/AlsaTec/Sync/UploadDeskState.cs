/*
 * Pushes table state to the server's AjaxHandler endpoint. upload sends OrderZhuoTai rows joined
 * with their order's amount and start time: either for one order, or for all rows as an initial
 * load when called from init. uploadClear sends the IDs of tables to clear. One shared instance
 * serves all callers. NeedUpload reads the config switch, but the methods here do not check it
 * themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;

namespace AlsaTec
{
    /// <summary>
    /// 上传桌台状态（系统参数 IsUploadDeskState 为1时）：开台、加菜后上传该订单的桌台状态，结账、清台后上传清台
    /// </summary>
    public class UploadDeskState
    {
        private static readonly UploadDeskState instance = new UploadDeskState();

        public static bool NeedUpload
        {
            get { return Common.getSystemConfig("IsUploadDeskState", "0").Equals("1"); }
        }

        public static UploadDeskState getInstance()
        {
            return instance;
        }

        /// <summary>
        /// 登录后上传全部在台订单的桌台状态
        /// </summary>
        public static void init()
        {
            instance.upload(null);
        }

        public void uploadState(string orderID)
        {
            upload(orderID);
        }

        /// <summary>
        /// 清台：ids 为订单ID或桌台ID（逗号分隔的字符串或数组）
        /// </summary>
        public void uploadClear(object ids)
        {
            // A string is sent as it is. Any other enumerable is joined with commas, e.g. [3, 7]
            // becomes "3,7". Null or any other type sends an empty ids field.
            string idList = ids as string;
            if (idList == null && ids is IEnumerable)
            {
                List<string> list = new List<string>();
                foreach (object id in (IEnumerable)ids) list.Add(Convert.ToString(id));
                idList = string.Join(",", list);
            }
            post("ClearDeskStateHandler", "ids=" + HttpUtility.UrlEncode(idList ?? ""));
        }

        private void upload(string orderID)
        {
            string sql = "SELECT OrderZhuoTai.OrderID,OrderZhuoTai.ZhuoTaiID,OrderZhuoTai.ZhuoTaiName,OrderZhuoTai.ZTPeopleNum,OrderInfo.OrderShiJiMoney,OrderInfo.BeginTime "
                + "FROM OrderZhuoTai INNER JOIN OrderInfo ON OrderInfo.UID = OrderZhuoTai.OrderID";
            // A null orderID selects every joined row and marks the post IsInit=1; otherwise only
            // that order's rows are sent, with IsInit=0.
            DataTable dt = orderID == null ? DataManager.Instance.executeQueryReturnTable(sql, null)
                : DataManager.Instance.executeQueryReturnTable(sql + " WHERE OrderZhuoTai.OrderID = ?", new object[] { orderID });
            post("UploadDeskStateHandler", "IsInit=" + (orderID == null ? "1" : "0") + "&Data=" + HttpUtility.UrlEncode(SqlLiteHelper.DateTableToJson(dt, true)));
        }

        private static void post(string methodName, string data)
        {
            ResponsedResult rr = Common.PostHttp(Settings.ServerUrl + "/AjaxHandler.ashx?methodName=" + methodName + "&StoreID=" + Common.getStoreID(), data, true);
            // Failures are only logged; nothing is retried or returned to the caller.
            if (!rr.result || !Common.DeserializeResultObj(rr.value.ToString()).completeSuccess())
                Log.WriteLog("UploadDeskState " + methodName + ":" + (rr.result ? rr.value : rr.errorInfo));
        }
    }
}
