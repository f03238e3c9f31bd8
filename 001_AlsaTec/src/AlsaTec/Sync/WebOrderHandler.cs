/*
 * Receives web orders as XML. The root holds one element per order, and each order's child
 * elements are named after a table and carry a JSON array of that table's rows. Orders arrive by
 * timer polling, manual fetch or message push. HandleAllServerOrders either parks each order in
 * HandlingWeiXinOrder when IsConfirmWeiXinOrder is 1, or writes it straight through
 * HandleOrderData. HandleToBeConfirmedOrderNow later replays a parked order from its stored XML.
 * HandleOrderData inserts rows in one transaction, prints the send slip for new dishes and
 * confirms the order to the server.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Script.Serialization;
using System.Xml;

namespace AlsaTec
{
    /// <summary>
    /// 网络订单（微信点餐、口碑后付）处理：订单以XML传来，每个订单节点的子节点名为表名
    /// （OrderInfo、OrderZhuoTai、OrderZhuoTaiDish、OrderPackageDishDetail...），内容为该表记录的JSON数组。
    /// </summary>
    public class WebOrderHandler : IWebOrderHandler
    {
        public static readonly WebOrderHandler Instance = new WebOrderHandler();
        /// <summary>
        /// Serializes the pending-order check and insert in RecordNeedConfirmOrder with the whole
        /// write in HandleOrderData, so concurrent deliveries of one order are checked and inserted
        /// one at a time.
        /// </summary>
        private static readonly object lockObj = new object();

        /// <summary>
        /// 定时轮询微信订单
        /// </summary>
        public static void HandleWeiXinByTimer()
        {
            // Polling is skipped while not logged in online; the manual fetch has no such check.
            if (!Common.IsLoginOnLine()) return;
            GetWebOrders(true);
        }

        /// <summary>
        /// 手动获取微信订单
        /// </summary>
        public static void GetWebOrderManual()
        {
            GetWebOrders(false);
        }

        private static void GetWebOrders(bool isTimer)
        {
            ResponsedResult rr = Common.GetHttp(Settings.WeiXinUrl + "/AjaxHandler.ashx?methodName=GetWeiXinOrderHandler&StoreID=" + Common.getStoreID(), true);
            if (!rr.result)
            {
                Log.WriteLog("WebOrderHandler GetWebOrders():" + rr.errorInfo);
                return;
            }
            XmlDocument doc = LoadXml(rr.value.ToString());
            // LoadXml has already logged an unparseable response, and it is dropped here.
            if (doc != null) Instance.HandleAllServerOrders(doc, isTimer);
        }

        /// <summary>
        /// 消息中心推送的订单
        /// </summary>
        public static void handleOrderDataFromMq(string data)
        {
            XmlDocument doc = LoadXml(data);
            if (doc != null) Instance.HandleAllServerOrders(doc, false);
        }

        /// <summary>
        /// 确认待处理的订单（HandlingWeiXinOrder 表记录）
        /// </summary>
        public static bool HandleToBeConfirmedOrderNow(string recordID, bool needSongDan)
        {
            DataTable dt = DataManager.Instance.executeQueryReturnTable("SELECT OrderID,OrderDetail FROM HandlingWeiXinOrder WHERE UID = ? AND Status = 0", new object[] { recordID });
            // Only records still at Status 0 can be confirmed; a missing or already handled record
            // returns false.
            if (dt == null || dt.Rows.Count == 0) return false;
            XmlDocument doc = LoadXml(dt.Rows[0]["OrderDetail"].ToString());
            // The stored XML is the outer XML of one order element, so its DocumentElement
            // children are the table nodes. isFromConfirmed=true suppresses the new-order sound.
            if (doc == null || !Instance.HandleOrderData(dt.Rows[0]["OrderID"].ToString(), false, doc.DocumentElement.ChildNodes, needSongDan, true)) return false;
            // Marked handled only after HandleOrderData succeeds, so a failed attempt leaves the
            // record at Status 0 and confirmable again.
            DataManager.Instance.ExecuteNonQuery("UPDATE HandlingWeiXinOrder SET Status = 1,UpdateTime = ?,UpdateUser = ? WHERE UID = ?", new object[] { DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), Common.getCurrentUserID(), recordID });
            return true;
        }

        private static XmlDocument LoadXml(string xml)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // Clearing the resolver stops the document from resolving external DTDs or
                // entities while loading.
                doc.XmlResolver = null;
                doc.LoadXml(xml);
                return doc;
            }
            catch (Exception e)
            {
                Log.WriteLog("WebOrderHandler LoadXml():" + e.Message + "\r\n" + xml);
                return null;
            }
        }

        /// <summary>
        /// 订单各表的记录
        /// </summary>
        public static Dictionary<string, List<Dictionary<string, object>>> GetTables(XmlNodeList nodes)
        {
            Dictionary<string, List<Dictionary<string, object>>> tables = new Dictionary<string, List<Dictionary<string, object>>>();
            JavaScriptSerializer ser = new JavaScriptSerializer();
            // Non-element nodes such as whitespace are skipped. If a table name repeats, only the
            // last element's rows are kept.
            foreach (XmlNode node in nodes)
                if (node.NodeType == XmlNodeType.Element)
                    tables[node.Name] = ser.Deserialize<List<Dictionary<string, object>>>(node.InnerText);
            return tables;
        }

        private static List<Dictionary<string, object>> Rows(Dictionary<string, List<Dictionary<string, object>>> tables, string name)
        {
            List<Dictionary<string, object>> rows;
            // A missing table yields an empty list, so callers can count or loop without null
            // checks.
            return tables.TryGetValue(name, out rows) ? rows : new List<Dictionary<string, object>>();
        }

        public void HandleAllServerOrders(XmlDocument doc, bool isTimer)
        {
            bool needConfirm = Common.getSystemConfig("IsConfirmWeiXinOrder", "0").Equals("1");
            foreach (XmlNode order in doc.DocumentElement.ChildNodes)
            {
                if (order.NodeType != XmlNodeType.Element) continue;
                try
                {
                    List<Dictionary<string, object>> orderInfo = Rows(GetTables(order.ChildNodes), "OrderInfo");
                    // An order without OrderInfo rows is skipped silently. An exception for one
                    // order is logged, and the loop goes on to the next.
                    if (orderInfo.Count == 0) continue;
                    if (needConfirm) RecordNeedConfirmOrder(order);
                    else HandleOrderData(orderInfo[0]["UID"].ToString(), isTimer, order.ChildNodes, true, false);
                }
                catch (Exception e)
                {
                    Log.WriteLog("WebOrderHandler HandleAllServerOrders():" + e.ToString());
                }
            }
        }

        /// <summary>
        /// 记录需要前台确认的订单
        /// </summary>
        public void RecordNeedConfirmOrder(XmlNode root)
        {
            Dictionary<string, List<Dictionary<string, object>>> tables = GetTables(root.ChildNodes);
            // Index 0 is safe to read only because HandleAllServerOrders already skipped orders
            // with no OrderInfo rows.
            Dictionary<string, object> orderInfo = Rows(tables, "OrderInfo")[0];
            List<Dictionary<string, object>> zhuoTais = Rows(tables, "OrderZhuoTai");
            string orderID = orderInfo["UID"].ToString();
            lock (lockObj)
            {
                DataTable dt = DataManager.Instance.executeQueryReturnTable("SELECT count(*) FROM HandlingWeiXinOrder WHERE OrderID = ? AND Status = 0", new object[] { orderID });
                // An order already pending at Status 0 is not recorded twice, and it returns
                // before the sound and refresh.
                if (Convert.ToInt32(dt.Rows[0][0]) > 0) return;
                decimal money = 0;
                // OrderMoney is the sum of DishTotalMoney over all dish rows, e.g. 12.5 and 30
                // give 42.5. The first table row supplies ZhuoTaiID and ZhuoTaiName, or empty
                // strings if there is none.
                foreach (Dictionary<string, object> dish in Rows(tables, "OrderZhuoTaiDish"))
                    money += Convert.ToDecimal(dish["DishTotalMoney"]);
                string now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                DataManager.Instance.ExecuteNonQuery("INSERT INTO HandlingWeiXinOrder(UID,StoreID,OrderID,OrderCode,TotalPeopleNum,Status,ZhuoTaiID,ZhuoTaiName,OrderMoney,MemberID,MemberName,OrderDetail,AddTime,AddUser,UpdateTime,UpdateUser) VALUES(?,?,?,?,?,0,?,?,?,?,?,?,?,?,?,?)",
                    new object[] { Guid.NewGuid().ToString("N"), Common.getStoreID(), orderID, orderInfo["OrderCode"], orderInfo["TotalPeopleNum"],
                        zhuoTais.Count > 0 ? zhuoTais[0]["ZhuoTaiID"] : "", zhuoTais.Count > 0 ? zhuoTais[0]["ZhuoTaiName"] : "", money,
                        Value(orderInfo, "MemberID"), Value(orderInfo, "MemberName"), root.OuterXml, now, Common.getCurrentUserID(), now, Common.getCurrentUserID() });
            }
            SoundManager.GetSoundPlayer().Sound(E_ORDER_SOUND.待确认订单);
            JavaScriptInterop.Instance.LoadUrlSpecialType(E_TAB_TYPE.营业, "javascript:refreshOrderZhuoTais()");
        }

        /// <summary>
        /// 把订单写入本地（已有的订单只加菜），送单打印，并向服务器确认已收到
        /// </summary>
        public bool HandleOrderData(string orderid, bool isTimer, XmlNodeList nodes, bool needSongDan, bool isFromConfirmed)
        {
            Dictionary<string, List<Dictionary<string, object>>> tables = GetTables(nodes);
            List<Dictionary<string, object>> dishes = new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> packageDishes = new List<Dictionary<string, object>>();
            string orderZhuoTaiID = "";
            bool rtn = false;
            // Both locks are held for the whole transaction, so nothing else using the DataManager
            // lock interleaves with these inserts.
            lock (lockObj)
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = null;
                IDbTransaction trans = null;
                try
                {
                    conn = DataManager.Instance.GetConnection();
                    trans = DataManager.Instance.BeginTrans(conn);
                    IDbCommand cmd = conn.CreateCommand();
                    cmd.Transaction = trans;
                    // If the order already exists locally, this delivery is treated as adding
                    // dishes to it.
                    bool orderExists = !object.Equals(null, QianTai.getOrderInfo(cmd, orderid));
                    foreach (KeyValuePair<string, List<Dictionary<string, object>>> table in tables)
                    {
                        // 已有的订单（加菜）只写入新的菜品
                        if (orderExists && (table.Key == "OrderInfo" || table.Key == "OrderZhuoTai")) continue;
                        foreach (Dictionary<string, object> row in table.Value)
                        {
                            // Rows whose UID already exists are skipped, so a redelivered order
                            // inserts nothing and leaves dishes empty. Rows without a UID key are
                            // always inserted.
                            if (row.ContainsKey("UID") && ExistsRow(cmd, table.Key, row["UID"])) continue;
                            DataManager.Instance.insertSingleRecord(cmd, table.Key, Common.ToJsonString(row));
                            if (table.Key == "OrderZhuoTaiDish") dishes.Add(row);
                            else if (table.Key == "OrderPackageDishDetail") packageDishes.Add(row);
                        }
                    }
                    // The first new dish's OrderZhuoTaiID is used for printing the whole batch.
                    if (dishes.Count > 0) orderZhuoTaiID = dishes[0]["OrderZhuoTaiID"].ToString();

                    // Commits when no send slip is wanted, when no dishes were inserted, or when
                    // songDanForWeiXin returns true. If it returns false, rtn stays false and the
                    // finally block rolls back.
                    if (!needSongDan || dishes.Count == 0 || QianTai.songDanForWeiXin(cmd, dishes, packageDishes))
                    {
                        DataManager.Instance.CommitTrans(trans);
                        rtn = true;
                    }
                }
                catch (Exception e)
                {
                    Log.WriteLog("WebOrderHandler HandleOrderData(" + orderid + "):" + e.ToString());
                }
                finally
                {
                    // The rollback covers both an exception and a declined send; the connection is
                    // closed in every case.
                    if (!rtn && trans != null) DataManager.Instance.RollbackTrans(trans);
                    if (conn != null) DataManager.Instance.CloseConnection(conn);
                }
            }
            // On failure nothing is printed and the order is not confirmed to the server.
            if (!rtn) return false;

            // Printing and the sold-out upload run after both locks are released, and only for
            // dishes inserted in this call.
            if (needSongDan && dishes.Count > 0)
            {
                QianTai.printSongDanDanJu(orderid, orderZhuoTaiID, dishes, packageDishes, "微信");
                if (QianTai.checkUploadGuQing(dishes, packageDishes)) JavaScriptInterop.Instance.uploadGuQing();
            }
            // A failed confirmation is only logged; the local write is already committed and the
            // method still returns true.
            ResponsedResult rr = Common.GetHttp(Settings.WeiXinUrl + "/AjaxHandler.ashx?methodName=ConfirmWeiXinOrderHandler&StoreID=" + Common.getStoreID() + "&OrderID=" + Uri.EscapeDataString(orderid), true);
            if (!rr.result) Log.WriteLog("WebOrderHandler 确认订单失败(" + orderid + "):" + rr.errorInfo);
            KouBeiAfterPayManager.Instance.JudgeAndSyncOrder(orderid, false);
            if (!isFromConfirmed) SoundManager.GetSoundPlayer().Sound(E_ORDER_SOUND.新订单);
            JavaScriptInterop.Instance.LoadUrlSpecialType(E_TAB_TYPE.营业, "javascript:refreshOrderZhuoTais()");
            Log.WriteLog("网络订单" + orderid + "处理成功" + (isTimer ? "(轮询)" : ""));
            return true;
        }

        private static object Value(Dictionary<string, object> row, string column)
        {
            object value;
            return row.TryGetValue(column, out value) && value != null ? value : "";
        }

        private static bool ExistsRow(IDbCommand cmd, string table, object uid)
        {
            DataTable dt = DataManager.Instance.executeQuery(cmd, "SELECT count(*) FROM " + table + " WHERE UID = ?", new object[] { uid });
            return Convert.ToInt32(dt.Rows[0][0]) > 0;
        }
    }
}
