/*
 * Sets up printing tests with a loopback TCP listener that records what a network printer would
 * receive, and with helpers that seed CanYin.db. PrinterStandIn accepts connections on a
 * background thread and appends every byte to one buffer, which WaitFor polls as GB18030 text.
 * Shop's static constructor runs once, before any Shop member is first used, including when
 * PrinterStandIn.Text reads Shop.GB. It empties BasePrinter and PrintHistory, makes sure a store
 * exists, and inserts a floor, a table, two dish types, two dishes and a cash account under fresh
 * IDs. Printer, FrontDesk and Order all insert through Row, which fills in NOT NULL columns the
 * caller leaves out, so each call names only the columns that matter to it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AlsaTec;
using Newtonsoft.Json;
using Xunit;

namespace AlsaTec.Print.Tests
{
    /// <summary>
    /// Stand-in for a network receipt printer: a TCP listener on 127.0.0.1 that keeps every byte it receives.
    /// </summary>
    public class PrinterStandIn : IDisposable
    {
        private readonly TcpListener listener;
        /// <summary>
        /// Bytes from every connection go into this one stream in arrival order. It is also the
        /// lock shared by the accept thread and Bytes.
        /// </summary>
        private readonly MemoryStream received = new MemoryStream();
        public string Address { get; private set; }

        public PrinterStandIn(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Address = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            // Connections are served one at a time, so a second client waits until the first one
            // closes. Once Dispose stops the listener, AcceptTcpClient throws, the empty catch
            // ends the thread, and IsBackground keeps the thread from holding the process open.
            new Thread(() =>
            {
                try
                {
                    while (true)
                        using (TcpClient client = listener.AcceptTcpClient())
                        {
                            byte[] buffer = new byte[4096];
                            int n;
                            // Read returns 0 when the client closes its side. The client is then
                            // disposed and the loop accepts the next connection.
                            while ((n = client.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                                lock (received) received.Write(buffer, 0, n);
                        }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Copies the buffer under the lock, so a reader always gets a consistent snapshot while
        /// writes continue.
        /// </summary>
        public byte[] Bytes { get { lock (received) return received.ToArray(); } }
        public string Text { get { return Shop.GB.GetString(Bytes); } }

        /// <summary>Waits until the text received contains every part, then returns it.</summary>
        public string WaitFor(params string[] parts)
        {
            // Allows 300 polls of 100 ms, about 30 seconds. Each poll decodes everything received
            // so far.
            for (int i = 0; i < 300; i++)
            {
                string text = Text;
                if (Array.TrueForAll(parts, p => text.Contains(p))) return text;
                Thread.Sleep(100);
            }
            // On timeout it returns the partial text rather than throwing, so the caller's
            // assertion shows what actually arrived.
            return Text;
        }

        public void Dispose() { listener.Stop(); }
    }

    /// <summary>
    /// Rows the tests write into CanYin.db: a floor, a table, two dishes, and orders on that table.
    /// </summary>
    public static class Shop
    {
        public static readonly Encoding GB = Encoding.GetEncoding("GB18030");
        /// <summary>
        /// Each field is a fresh GUID created when the class is first used. All tests in the run
        /// share these rows.
        /// </summary>
        public static readonly string Floor = NewID(), OtherFloor = NewID(), ZhuoTai = NewID(), HotType = NewID(), ColdType = NewID(), Fish = NewID(), Salad = NewID(), Cash = NewID();

        static Shop()
        {
            // Makes paths relative to the working directory resolve against the test output
            // folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // Printers and print history from earlier runs are removed, so lookups such as History
            // and the front-desk printer see only this run's rows.
            DataManager.Instance.ExecuteNonQuery("DELETE FROM BasePrinter");
            DataManager.Instance.ExecuteNonQuery("DELETE FROM PrintHistory");
            // The group, the store with UID 1 and the all-day BaseCanBie row are written only when
            // no store exists yet, so repeated runs do not insert UID 1 twice.
            if (DataManager.Instance.executeQueryReturnTable("SELECT UID FROM SysStoreInfo").Rows.Count == 0)
            {
                Row("SysGroupInfo", "UID", 1, "GroupName", "测试集团");
                Row("SysStoreInfo", "UID", 1, "GroupID", 1, "StoreName", "测试店");
                Row("BaseCanBie", "UID", NewID(), "SeqID", 1, "StoreID", 1, "CBName", "全天", "StartTime", "00:00:00", "EndTime", "23:59:59", "IsEnable", 1);
            }
            Row("BaseTingMianLouCeng", "UID", Floor, "TMLCName", "大厅", "IsTemplate", 0, "IsEnable", 1);
            Row("BaseZhuoTai", "UID", ZhuoTai, "ZTCode", "A1", "ZTName", "A1", "TMLCID", Floor, "IsEnable", 1);
            Row("BaseDishType", "UID", HotType, "TypeName", "热菜", "PrintOrder", 1, "IsEnable", 1);
            Row("BaseDishType", "UID", ColdType, "TypeName", "凉菜", "PrintOrder", 2, "IsEnable", 1);
            Row("BaseDish", "UID", Fish, "TypeID", HotType, "DishName", "清蒸鲈鱼", "UnitName", "份", "SalePrice", 48, "DisplayOrder", 1, "IsEnable", 1);
            Row("BaseDish", "UID", Salad, "TypeID", ColdType, "DishName", "凉拌木耳", "UnitName", "份", "SalePrice", 12, "DisplayOrder", 2, "IsEnable", 1);
            Row("BaseCaiWuKeMu", "UID", Cash, "CWKMName", "现金", "CWKMCode", "01", "IsEnable", 1, "IfShiShou", 1);
        }

        /// <summary>
        /// Format "N" gives 32 hex digits with no hyphens.
        /// </summary>
        public static string NewID() { return Guid.NewGuid().ToString("N"); }

        /// <summary>Times are stored as the program stores them (PrintHistory, orders): yyyy-MM-ddTHH:mm:ss.</summary>
        public static string Now { get { return DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"); } }

        /// <summary>Inserts a row through the program's own insert; NOT NULL columns left out get '', 0 or now (also those whose default is SQL Server's getdate()).</summary>
        public static void Row(string table, params object[] nameValues)
        {
            Dictionary<string, object> row = new Dictionary<string, object>();
            // Arguments are read as name/value pairs, and a repeated name keeps its last value. An
            // odd count throws on nameValues[i + 1].
            for (int i = 0; i < nameValues.Length; i += 2) row[(string)nameValues[i]] = nameValues[i + 1];
            foreach (DataRow column in DataManager.Instance.executeQueryReturnTable("PRAGMA table_info(" + table + ")").Rows)
            {
                string name = column["name"].ToString(), type = column["type"].ToString().ToUpper();
                // A column is filled only if it is NOT NULL, not supplied by the caller, and has
                // either no default or a getdate default. DATE is checked first, so a DATETIME
                // column gets Now, an INTEGER or BIT column gets 0, and an NVARCHAR column gets
                // "".
                if (column["notnull"].ToString() == "1" && (column["dflt_value"] == DBNull.Value || column["dflt_value"].ToString().Contains("getdate")) && !row.ContainsKey(name))
                    row[name] = type.Contains("DATE") ? Now : (type.Contains("INT") || type.Contains("REAL") || type.Contains("BIT") || type.Contains("BOOL") ? (object)0 : "");
            }
            // The row goes through the program's insert as one JSON object, and the assertion
            // message names the table if that insert reports failure.
            Assert.True(DataManager.Instance.insert(table, new string[] { JsonConvert.SerializeObject(row) }), "insert " + table);
        }

        /// <summary>A BasePrinter row (network printer unless printerType says otherwise).</summary>
        public static string Printer(string address, string danJuList, params object[] more)
        {
            string uid = NewID();
            // The defaults are PrinterType 1, enabled, paper type 0, and a name made of "P" and
            // the first four hex digits of the UID.
            List<object> values = new List<object> { "UID", uid, "Name", "P" + uid.Substring(0, 4), "PrinterType", 1, "IPAddress", address,
                "SelectType", 0, "IsEnable", 1, "DanJuList", danJuList, "PaperType", 0 };
            for (int i = 0; i < more.Length; i += 2)
            {
                // A name that is already a default has the value after it replaced: more =
                // {"PrinterType", 2} turns 1 into 2. Any other name is appended as a new pair.
                int at = values.IndexOf(more[i]);
                if (at >= 0) values[at + 1] = more[i + 1];
                else { values.Add(more[i]); values.Add(more[i + 1]); }
            }
            Row("BasePrinter", values.ToArray());
            // Clears the cached BasePrinter data, so the program's next lookup sees the new row.
            Cache.Instance.Clear("BasePrinter");
            return uid;
        }

        /// <summary>The front-desk printer, chosen by the local setting "localprinter".</summary>
        public static string FrontDesk(string address, params object[] more)
        {
            string uid = Printer(address, "4,5,6", more);
            // The printer is selected through the local setting "localprinter", which holds the
            // printer's UID.
            Common.setLocalSettingsString("localprinter", uid);
            return uid;
        }

        /// <summary>
        /// An open order on table A1: a fish (2 x 48) and a salad (1 x 12). With his=true it is settled: the rows
        /// go to the His tables, with a cash payment of 108.
        /// </summary>
        public static string Order(bool his, out string orderZhuoTaiID)
        {
            // The prefix "His" sends every row of the order to the His tables. Without it, the
            // rows go to the open-order tables.
            string p = his ? "His" : "", orderID = NewID(), ozt = NewID();
            orderZhuoTaiID = ozt;
            // OrderCode is "A" plus the time to the millisecond, e.g. 14:03:07.250 gives
            // "A140307250". The 108 is 2 x 48 + 1 x 12.
            Row(p + "OrderInfo", "UID", orderID, "OrderCode", "A" + DateTime.Now.ToString("HHmmssfff"), "TotalPeopleNum", 2, "OrderShiJiMoney", 108,
                "OrderYuanShiMoney", 108, "AddTime", Now, "JieSuanUserName", "收银甲", "SongDanNum", 1, "OrderDesc", "");
            Row(p + "OrderZhuoTai", "UID", ozt, "OrderID", orderID, "ZhuoTaiID", ZhuoTai, "ZhuoTaiName", "A1", "ZTPeopleNum", 2, "WaiterName", "服务乙");
            Dish(p, orderID, ozt, Fish, "清蒸鲈鱼", HotType, 2, 48);
            Dish(p, orderID, ozt, Salad, "凉拌木耳", ColdType, 1, 12);
            // Only a settled order gets a payment row, and it pays the full 108.
            if (his)
                Row("HisOrderJieSuan", "UID", NewID(), "OrderID", orderID, "CWKMID", Cash, "CWKMName", "现金", "ShouDaoMoney", 108, "ShiShouMoney", 108, "IsValid", 1, "JieSuanOrder", 1);
            return orderID;
        }

        private static void Dish(string p, string orderID, string ozt, string dishID, string name, string typeID, decimal num, decimal price)
        {
            // Total and paid money are num x price, e.g. 2 x 48 = 96 for the fish.
            Row(p + "OrderZhuoTaiDish", "UID", NewID(), "OrderID", orderID, "OrderZhuoTaiID", ozt, "DishID", dishID, "DishName", name, "DishTypeID", typeID,
                "UnitName", "份", "DishNum", num, "DishPrice", price, "DishVIPPrice", price, "DishTotalMoney", num * price, "DishPaidMoney", num * price,
                "BatchID", 1, "DishStatusID", 1, "DishStatusDesc", "", "ZuoFaIDs", "", "ZuoFaNames", "", "KouWeiNames", "", "SongDanUserName", "服务乙",
                "AddTime", Now);
        }

        public static List<Dictionary<string, object>> Dishes(string orderZhuoTaiID)
        {
            // Reads only the open-order table, not HisOrderZhuoTaiDish.
            return Common.ToDictionaryList(DataManager.Instance.executeQueryReturnTable("SELECT * FROM OrderZhuoTaiDish WHERE OrderZhuoTaiID = ?", new object[] { orderZhuoTaiID }));
        }

        public static DataRow History(string printerID)
        {
            // AddTime is stored as yyyy-MM-ddTHH:mm:ss, so sorting the text is chronological and
            // the last row is the newest. Returns null when the printer has no history.
            DataTable dt = DataManager.Instance.executeQueryReturnTable("SELECT * FROM PrintHistory WHERE PrinterID = ? ORDER BY AddTime", new object[] { printerID });
            return dt.Rows.Count > 0 ? dt.Rows[dt.Rows.Count - 1] : null;
        }

        /// <summary>A port on this machine where nothing listens (an offline printer).</summary>
        public static string OfflineAddress()
        {
            // Binding to port 0 obtains a free port, and stopping the listener releases it.
            // Nothing then listens there unless another process takes that port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return "127.0.0.1:" + port;
        }
    }
}
