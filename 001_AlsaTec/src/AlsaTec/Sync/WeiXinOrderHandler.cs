/*
 * Handles table-side web requests against the WeiXinUrl AjaxHandler endpoint. UploadOrder answers
 * a request for a table's current bill by packing its order tables into XML. AddJieSuan posts a
 * payment to an order through ThirdOrderBuilder. The preordain and preorder-dish methods copy
 * records into local tables, either from a pushed JSON string or by querying the server through
 * GetList. Both paths use AddRows, which inserts only rows whose UID is not yet present. One
 * lockObj serializes payment posting and row inserts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace AlsaTec
{
    /// <summary>
    /// 微信桌台业务：上传桌台账单、微信支付（秒付）入账、微信预订和预点菜
    /// </summary>
    public class WeiXinOrderHandler
    {
        public static readonly WeiXinOrderHandler Instance = new WeiXinOrderHandler();
        private static readonly object lockObj = new object();

        private static string Url(string methodName)
        {
            // Every server call carries the store ID, e.g. method X becomes
            // .../AjaxHandler.ashx?methodName=X&StoreID= followed by the store ID.
            return Settings.WeiXinUrl + "/AjaxHandler.ashx?methodName=" + methodName + "&StoreID=" + Common.getStoreID();
        }

        /// <summary>
        /// 服务器要桌台的当前账单（GETORDER:桌台ID）：上传该桌台未结账订单的各表记录
        /// </summary>
        public void UploadOrder(string zhuoTaiID)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Order");
            doc.AppendChild(root);
            // Only the first OrderZhuoTai row for the table is used; with none, an empty Order
            // element is uploaded.
            DataTable zt = DataManager.Instance.executeQueryReturnTable("SELECT OrderID FROM OrderZhuoTai WHERE ZhuoTaiID = ?", new object[] { zhuoTaiID });
            if (zt != null && zt.Rows.Count > 0)
            {
                object orderID = zt.Rows[0]["OrderID"];
                foreach (string table in new[] { "OrderInfo", "OrderZhuoTai", "OrderZhuoTaiDish", "OrderPackageDishDetail", "OrderJieSuan" })
                {
                    XmlElement node = doc.CreateElement(table);
                    // OrderInfo is matched by UID and the other tables by OrderID, all against the
                    // same order ID.
                    node.InnerText = SqlLiteHelper.DateTableToJson(DataManager.Instance.executeQueryReturnTable("SELECT * FROM " + table + " WHERE " + (table == "OrderInfo" ? "UID" : "OrderID") + " = ?", new object[] { orderID }), true);
                    root.AppendChild(node);
                }
            }
            HandleResult result = Common.uploadDataToServer(doc, Url("UploadOrderHandler") + "&ZhuoTaiID=" + Uri.EscapeDataString(zhuoTaiID));
            if (!result.completeSuccess()) Log.WriteLog("WeiXinOrderHandler UploadOrder(" + zhuoTaiID + "):" + result.Message);
        }

        /// <summary>
        /// 微信支付记录入账（ADDJIESUAN:{OrderID,PayMoney,TradeNo[,CWKMName]}），付清则结账
        /// </summary>
        public bool AddJieSuan(string json)
        {
            Dictionary<string, object> pay = Common.ToDictionary(json);
            // Without CWKMName the payment is booked to 微支付.
            string cwkmName = pay.ContainsKey("CWKMName") ? pay["CWKMName"].ToString() : "微支付";
            string errorMsg;
            bool ok;
            // Payments are posted one after another, so two payments for the same order never
            // apply at once.
            lock (lockObj)
                ok = ThirdOrderBuilder.AddPayment(pay["OrderID"].ToString(), cwkmName, Convert.ToDecimal(pay["PayMoney"]), pay["TradeNo"].ToString(), out errorMsg);
            if (!ok)
            {
                Log.WriteLog("WeiXinOrderHandler AddJieSuan():" + errorMsg + "\r\n" + json);
                return false;
            }
            SoundManager.GetSoundPlayer().Sound(E_ORDER_SOUND.微信桌台支付成功);
            JavaScriptInterop.Instance.LoadUrlSpecialType(E_TAB_TYPE.营业, "javascript:refreshOrderZhuoTais()");
            return true;
        }

        /// <summary>
        /// 查询服务器上未入账的微信支付，入账后确认
        /// </summary>
        public void QueryHasPayOrder()
        {
            List<string> ids = new List<string>();
            foreach (Dictionary<string, object> pay in GetList("QueryHasPayOrderHandler"))
                if (AddJieSuan(Common.ToJsonString(pay))) ids.Add(pay["TradeNo"].ToString());
            // The confirm call's result is not checked.
            if (ids.Count > 0) Common.GetHttp(Url("ConfirmHasPayOrderHandler") + "&ids=" + Uri.EscapeDataString(string.Join(",", ids)), true);
        }

        /// <summary>
        /// 微信预订单（HandlingWeiXinPreordainOrder 表的一条记录）
        /// </summary>
        public static void AddWeiXinPreordainOrder(string json)
        {
            if (AddRows("HandlingWeiXinPreordainOrder", new List<Dictionary<string, object>> { Common.ToDictionary(json) }) > 0)
                SoundManager.GetSoundPlayer().Sound(E_ORDER_SOUND.新订单);
        }

        public static void QueryWeiXinPreordainOrder()
        {
            if (AddRows("HandlingWeiXinPreordainOrder", GetList("QueryWeiXinPreordainOrderHandler")) > 0)
                JavaScriptInterop.Instance.LoadUrlSpecialType(E_TAB_TYPE.营业, "javascript:refreshWeiXinPreordain()");
        }

        /// <summary>
        /// 微信预点菜（PreorderDish 表记录的JSON数组）
        /// </summary>
        public static void AddWeiXinPreorderDish(string json)
        {
            AddRows("PreorderDish", Common.ToDictionaryList(json));
        }

        public static void QueryWeiXinPreorderDish()
        {
            AddRows("PreorderDish", GetList("QueryWeiXinPreorderDishHandler"));
        }

        private static List<Dictionary<string, object>> GetList(string methodName)
        {
            HandleResult hr = Common.GetHttpResult(Url(methodName), true);
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            // A failed request or non-array data yields an empty list, so callers insert nothing.
            // Array items that are not objects are dropped.
            if (!hr.completeSuccess())
            {
                Log.WriteLog("WeiXinOrderHandler " + methodName + ":" + hr.Message);
                return list;
            }
            object[] datas = JsonData.ToArray(hr.Data);
            if (datas != null)
                foreach (object o in datas)
                    if (o is Dictionary<string, object>) list.Add((Dictionary<string, object>)o);
            return list;
        }

        /// <summary>
        /// 写入本地没有的记录（按UID），返回写入的条数
        /// </summary>
        private static int AddRows(string table, List<Dictionary<string, object>> rows)
        {
            int count = 0;
            // No transaction is opened here. An exception stops the loop after the rows already
            // inserted, and the returned count covers only those.
            lock (lockObj)
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = DataManager.Instance.GetConnection();
                try
                {
                    IDbCommand cmd = conn.CreateCommand();
                    foreach (Dictionary<string, object> row in rows)
                    {
                        // A row without a UID key throws KeyNotFoundException here, which ends the
                        // batch.
                        if (Convert.ToInt32(DataManager.Instance.executeQuery(cmd, "SELECT count(*) FROM " + table + " WHERE UID = ?", new object[] { row["UID"] }).Rows[0][0]) > 0) continue;
                        DataManager.Instance.insertSingleRecord(cmd, table, Common.ToJsonString(row));
                        count++;
                    }
                }
                catch (Exception e)
                {
                    Log.WriteLog("WeiXinOrderHandler AddRows(" + table + "):" + e.ToString());
                }
                finally
                {
                    DataManager.Instance.CloseConnection(conn);
                }
            }
            return count;
        }
    }
}
