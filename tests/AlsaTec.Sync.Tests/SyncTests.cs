/*
 * Runs AlsaTec's data sync, web-order, third-party order, member, payment, backup and call-number
 * jobs end to end against a StubServer, then checks both the local SQLite database and the
 * server's files under server-data. The static constructor builds the shared world once: it clears
 * CanYin.db, writes a config aimed at the server, points Settings at it and seeds store, user,
 * dish and payment-subject rows. Each test seeds its own rows through Row, which relies on Full
 * for the NOT NULL columns. It plants server data with ServerFile and reads server side effects
 * with ServerText. The database, Settings, the current user and the window are shared statics, so
 * the assembly attribute turns off parallel runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using AlsaTec;
using AlsaTec.Interface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlsaTec.Sync.Tests
{
    /// <summary>
    /// The data sync, web and third-party order, member and payment jobs of AlsaTec against the server
    /// stand-in, entered where the program enters them: the page bridge, the message center's
    /// MessageListenerFactory.HandleMessage and the handlers' own callers. The output folder is the
    /// program's folder (CanYin.db, AlsaTec.exe.Config); the server's data folder is server-data/.
    /// </summary>
    public class SyncTests
    {
        /// <summary>
        /// The output folder. The static constructor makes it the current directory so that
        /// relative names such as CanYin.db, log and bak resolve here.
        /// </summary>
        private static readonly string dir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// The server's whole state lives under this folder. The static constructor deletes it
        /// before starting the server, so no orders or uploads from an earlier run remain.
        /// </summary>
        private static readonly string data = Path.Combine(dir, "server-data");
        private static readonly StubServer.Server server;
        /// <summary>
        /// A port from 19000 to 19999, drawn once per run. The same value is written as
        /// CallNumTcpPort in the config and dialled by the call-number test, so both always agree.
        /// </summary>
        private static readonly int callNumPort = 19000 + new Random().Next(1000);
        /// <summary>
        /// Installed as FormExt.Instance, so bridge calls that show messages or invoke on the UI
        /// thread run without a real form.
        /// </summary>
        private static readonly Window window = new Window();
        private static JavaScriptInterop Page { get { return JavaScriptInterop.Instance; } }

        static SyncTests()
        {
            Directory.SetCurrentDirectory(dir);
            // The pattern also catches the database's side files, so no rows from an earlier run
            // survive.
            foreach (string f in Directory.GetFiles(dir, "CanYin.db*")) File.Delete(f);
            if (Directory.Exists(data)) Directory.Delete(data, true);
            Directory.CreateDirectory(Path.Combine(dir, "log"));
            // The server must be running before the config is written, because the config embeds
            // server.Url.
            server = new StubServer.Server(data).Start();
            // groupid and storeid are stored Base64-encoded through Common.encodeBase64. Both name
            // store and group 1, matching the SysStoreInfo and SysGroupUser rows seeded below.
            File.WriteAllText(Path.Combine(dir, "AlsaTec.exe.Config"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" +
                "<add key=\"deviceactor\" value=\"0\" /><add key=\"defaulturl\" value=\"" + server.Url + "\" /><add key=\"IsUseHttps\" value=\"0\" />" +
                "<add key=\"LoginMode\" value=\"0\" /><add key=\"CallNumTcpPort\" value=\"" + callNumPort + "\" />" +
                "<add key=\"groupid\" value=\"" + Common.encodeBase64("1") + "\" /><add key=\"storeid\" value=\"" + Common.encodeBase64("1") + "\" />" +
                "</appSettings></configuration>");
            // initUrl reads the config first. ApiUrl and PayCenterUrl are assigned after it, so
            // the values left in place are the server URL and its /PayCenter path.
            Settings.initUrl();
            Settings.ApiUrl = server.Url;
            Settings.PayCenterUrl = server.Url + "/PayCenter";
            FormExt.Instance = window;

            Row("SysStoreInfo", new { UID = 1, GroupID = 1, StoreName = "测试店" });
            Row("SysGroupUser", new { UID = "u1", GroupID = 1, StoreID = 1, UserID = "1001", TrueName = "收银员", IsEnable = 1 });
            // The argument is the prefix "ElteLio_CurrentUser=" followed by JSON for the same user
            // u1 and store 1 as the SysGroupUser row above.
            Page.setCurrentUser("ElteLio_CurrentUser=" + JsonConvert.SerializeObject(new { UID = "u1", GroupID = 1, StoreID = 1, TrueName = "收银员", UserID = "1001" }));
            Row("BaseDishType", new { UID = "t1", TypeName = "热菜", IsEnable = 1 });
            Row("BaseDish", new { UID = "d1", TypeID = "t1", DishCode = "D01", DishName = "宫保鸡丁", UnitName = "份", SalePrice = 20, IsEnable = 1, IsPackage = 0, IsTemp = 0 });
            // A second dish with IsTemp = 1 and price 0, alongside the ordinary dish d1 (code D01)
            // that the order tests refer to.
            Row("BaseDish", new { UID = "d0", TypeID = "t1", DishCode = "TEMP", DishName = "自定义菜", UnitName = "份", SalePrice = 0, IsEnable = 1, IsPackage = 0, IsTemp = 1 });
            // The pre-increment numbers the subjects k1 to k6 in list order. The last name
            // therefore gets k6, which the refund test uses as CWKMID.
            int i = 0;
            foreach (string name in new[] { "口碑实收", "飞马", "微支付", "calvavex", "贤合庄优惠", "支付宝" })
                Row("BaseCaiWuKeMu", new { UID = "k" + ++i, CWKMName = name, IsEnable = 1, CWKMTypeID = "" });
        }

        /// <summary>A row of the local schema: the given values, every other NOT NULL column without a default filled in.</summary>
        private static Dictionary<string, object> Full(string table, object values)
        {
            // Each property of the anonymous object becomes a column name with its value, so
            // property names must match the table's columns exactly.
            var row = values.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(values));
            foreach (DataRow c in DataManager.Instance.executeQueryReturnTable("PRAGMA table_info(" + table + ")").Rows)
            {
                // Bracket-quoted names are unquoted so they compare with the property names. The
                // type is upper-cased for the matching below.
                string name = c["name"].ToString().Trim('[', ']'), type = c["type"].ToString().ToUpper();
                // A column is left out if it was given, if it is nullable, or if it has a default.
                // A default containing getdate counts as no default and is filled in anyway.
                if (row.ContainsKey(name) || Convert.ToInt32(c["notnull"]) == 0 || (c["dflt_value"] != DBNull.Value && !c["dflt_value"].ToString().Contains("getdate"))) continue;
                // The DATE test runs first, so a DATETIME column gets the current time as
                // yyyy-MM-ddTHH:mm:ss. An NVARCHAR or TEXT column gets "", and any other type
                // (INT, DECIMAL, BIT) gets 0.
                row[name] = type.StartsWith("DATE") ? (object)DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") : type.Contains("CHAR") || type.Contains("TEXT") ? (object)"" : 0;
            }
            // The same dictionary also serves as a server-side row in OrderXml and the third-party
            // tests, so server rows carry every column the local schema requires.
            return row;
        }

        private static void Row(string table, object values)
        {
            var row = Full(table, values);
            // One ? placeholder per column. Keys and Values of the same dictionary enumerate in
            // matching order, so each value binds to its column. The assertion fails the test if
            // the insert reports failure.
            Assert.True(DataManager.Instance.ExecuteNonQuery("INSERT INTO " + table + "(" + string.Join(",", row.Keys) + ") VALUES(" + string.Join(",", row.Keys.Select(k => "?")) + ")", row.Values.ToArray()));
        }

        private static object Scalar(string sql, params object[] args)
        {
            // Rows[0] throws IndexOutOfRangeException when the query returns nothing, so a missing
            // row fails the test instead of yielding null.
            return DataManager.Instance.executeQueryReturnTable(sql, args).Rows[0][0];
        }

        private static void ServerFile(string rel, object content)
        {
            string path = Path.Combine(data, rel);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // A string is written verbatim (the order XML). Anything else is serialized to JSON.
            File.WriteAllText(path, content as string ?? JsonConvert.SerializeObject(content));
        }

        private static string ServerText(string rel)
        {
            string path = Path.Combine(data, rel);
            // A file the server has not written yet reads as "", so Contains checks fail cleanly
            // instead of throwing.
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        private static void WaitFor(Func<bool> done)
        {
            // Polls up to 200 times at 100 ms, about 20 seconds. The final done() call is
            // asserted, so a timeout fails the test.
            for (int i = 0; i < 200 && !done(); i++) Thread.Sleep(100);
            Assert.True(done());
        }

        /// <summary>A web order as the server sends it: one element per table holding its rows as JSON.</summary>
        private static string OrderXml(string orderID, string dishUID)
        {
            string now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            // One row per table, each completed by Full against the local schema. All three share
            // orderID, and OrderZhuoTaiDish links to the OrderZhuoTai row through "zt-" + orderID.
            var tables = new Dictionary<string, object> {
                { "OrderInfo", Full("OrderInfo", new { UID = orderID, StoreID = 1, OrderCode = "WX" + orderID, TotalPeopleNum = 2, OrderYuanShiMoney = 40, OrderShiJiMoney = 40, BeginTime = now, Source = 2, IsFromWeb = 1 }) },
                { "OrderZhuoTai", Full("OrderZhuoTai", new { UID = "zt-" + orderID, StoreID = 1, OrderID = orderID, ZhuoTaiID = "", ZhuoTaiName = "A01", ZTPeopleNum = 2 }) },
                { "OrderZhuoTaiDish", Full("OrderZhuoTaiDish", new { UID = dishUID, StoreID = 1, OrderID = orderID, OrderZhuoTaiID = "zt-" + orderID, DishID = "d1", DishName = "宫保鸡丁",
                    DishTypeID = "t1", UnitName = "份", DishNum = 2, DishPrice = 20, DishTotalMoney = 40, DishPaidMoney = 40, DishStatusID = 0, BatchID = 1, AddTime = now }) } };
            // Each element wraps a one-row JSON array in CDATA. For example,
            // "<OrderInfo><![CDATA[[{...}]]]></OrderInfo>": the first "[" after CDATA opens the
            // section and the second opens the array.
            return "<Order>" + string.Concat(tables.Select(t => "<" + t.Key + "><![CDATA[[" + JsonConvert.SerializeObject(t.Value) + "]]]></" + t.Key + ">")) + "</Order>";
        }

        [Fact]
        public void BaseData_UpdateAllReplacesEachDownloadedTableWithTheServersRows()
        {
            // This local-only row must be gone after the update, showing the table was replaced
            // rather than merged.
            Row("BaseZuoFa", new { UID = "zf-old", ZuoFaName = "旧做法", IsEnable = 1 });
            ServerFile("basedata/BaseZuoFa.json", new[] { Full("BaseZuoFa", new { UID = "zf1", ZuoFaName = "少辣", IsEnable = 1 }), Full("BaseZuoFa", new { UID = "zf2", ZuoFaName = "多葱", IsEnable = 1 }) });

            Assert.True(Page.updateBaseData(""));

            // Ordering by UID puts zf1 before zf2, giving exactly the two server names and no old
            // row.
            Assert.Equal("少辣,多葱", string.Join(",", DataManager.Instance.executeQueryReturnTable("SELECT ZuoFaName FROM BaseZuoFa ORDER BY UID").Rows.Cast<DataRow>().Select(r => r[0])));
            // BaseDish has no server file, and its seeded row must still be there after the
            // update.
            Assert.Equal("宫保鸡丁", Scalar("SELECT DishName FROM BaseDish WHERE UID = 'd1'"));
        }

        [Fact]
        public void Upload_SettledOrdersReachTheServerOnceAndAreMarkedSent()
        {
            Row("HisOrderInfo", new { UID = "his-up", StoreID = 1, OrderCode = "U001", AddTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") });

            // The upload runs in the background. Its outcome is read from UploadClass.jzState once
            // that leaves the in-progress value.
            Page.uploadBusinessData("");
            WaitFor(() => UploadClass.jzState != E_JZ_STATUS.交账中);
            Assert.Equal(E_JZ_STATUS.交账成功, UploadClass.jzState);
            Assert.Contains("his-up", ServerText("uploaded/HisOrderInfo.json"));
            // UploadedData keeps one row per sent UID, which is how a later upload can tell the
            // order was already sent.
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT count(*) FROM UploadedData WHERE UID = 'his-up'")));

            Page.uploadBusinessData("");
            WaitFor(() => UploadClass.jzState != E_JZ_STATUS.交账中);
            // After a second upload, the server file must still contain "his-up" exactly once, so
            // already-marked rows are not sent again.
            Assert.Equal(1, Regex("his-up").Matches(ServerText("uploaded/HisOrderInfo.json")).Count);
        }

        private static System.Text.RegularExpressions.Regex Regex(string s)
        {
            return new System.Text.RegularExpressions.Regex(s);
        }

        [Fact]
        public void WeiXin_AFetchedOrderIsOpenedSentToTheKitchenAndConfirmedAndARepushAddsNothing()
        {
            string order = OrderXml("W1", "w1-dish");
            ServerFile("weixin/orders/W1.xml", order);

            // Fetches the order planted under weixin/orders. The wait below covers the
            // asynchronous open and the confirmation written to weixin/confirmed.txt.
            Page.getWeiXinOrderManual();
            WaitFor(() => ServerText("weixin/confirmed.txt").Contains("W1"));
            Assert.Equal("A01", Scalar("SELECT ZhuoTaiName FROM OrderZhuoTai WHERE OrderID = 'W1'"));
            // A DishStatusID of 1 on the dish row is what the test takes as sent to the kitchen,
            // up from the 0 in the pushed XML.
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT DishStatusID FROM OrderZhuoTaiDish WHERE UID = 'w1-dish'")));

            // The same order arrives again through the message center wrapped in <Orders>. The
            // dish count for W1 staying at 1 shows the repeat added nothing.
            MessageListenerFactory.HandleMessage("<Orders>" + order + "</Orders>");
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT count(*) FROM OrderZhuoTaiDish WHERE OrderID = 'W1'")));
        }

        [Fact]
        public void WeiXin_WhenOrdersNeedConfirmingTheyWaitUntilTheCashierConfirmsThem()
        {
            // Config 901 turns IsConfirmWeiXinOrder on. The cached system parameters are cleared
            // so the new value is read.
            Row("BaseSystemConfigDefault", new { SystemConfigID = 901, SystemConfigName = "IsConfirmWeiXinOrder", SystemConfigValue = "1" });
            Settings.clearSystemParamList();
            try
            {
                MessageListenerFactory.HandleMessage("<Orders>" + OrderXml("W2", "w2-dish") + "</Orders>");
                // With confirmation on, a pushed order opens no OrderInfo row and only leaves a
                // HandlingWeiXinOrder record with Status 0.
                Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT count(*) FROM OrderInfo WHERE UID = 'W2'")));
                string recordID = Scalar("SELECT UID FROM HandlingWeiXinOrder WHERE OrderID = 'W2' AND Status = 0").ToString();

                Assert.True(Page.confirmWeiXinOrder(recordID));
                Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT DishStatusID FROM OrderZhuoTaiDish WHERE UID = 'w2-dish'")));
                // Confirming the same record a second time must return false.
                Assert.False(Page.confirmWeiXinOrder(recordID));
            }
            finally
            {
                // Removes the row and clears the cache again, so later tests see the default of no
                // confirmation.
                DataManager.Instance.ExecuteNonQuery("DELETE FROM BaseSystemConfigDefault WHERE SystemConfigID = 901");
                Settings.clearSystemParamList();
            }
        }

        private static object SettledOrder(string orderID)
        {
            // UNION ALL finds the order whether it has been moved to the history table or is still
            // open. Scalar takes the first match.
            return Scalar("SELECT OrderCode FROM HisOrderInfo WHERE UID = ? UNION ALL SELECT OrderCode FROM OrderInfo WHERE UID = ?", orderID, orderID);
        }

        [Fact]
        public void Flow_AMessageCenterFlowCallRunsTheFlowMethodItNamesOnce()
        {
            Row("BaseZhuoTai", new { UID = "zt-a", ZTName = "A1", IsEnable = 1 });
            Row("BaseZhuoTai", new { UID = "zt-b", ZTName = "B1", IsEnable = 1 });
            Row("OrderZhuoTai", new { UID = "ozt-f", StoreID = 1, OrderID = "o-flow", ZhuoTaiID = "zt-a", ZhuoTaiName = "A1" });
            // The method name and its four parameters as the flow message carries them. The same
            // string is sent twice below.
            string call = JsonConvert.SerializeObject(new { methodName = "HuanTai", sendParams = new[] { "zt-a", "zt-b", "u1", "lsh-flow" } });

            // The "Flow:" prefix selects the handler. content is itself a JSON string nested
            // inside the outer JSON.
            MessageListenerFactory.HandleMessage("Flow:" + JsonConvert.SerializeObject(new { storeID = 1, type = "flow", content = call }));
            // After the call, the row ozt-f points at zt-b with its name B1.
            Assert.Equal("zt-b,B1", Scalar("SELECT ZhuoTaiID || ',' || ZhuoTaiName FROM OrderZhuoTai WHERE UID = 'ozt-f'"));

            Row("OrderZhuoTai", new { UID = "ozt-g", StoreID = 1, OrderID = "o-flow2", ZhuoTaiID = "zt-a", ZhuoTaiName = "A1" });
            // The identical call, including its last parameter "lsh-flow", is sent again while a
            // new row sits on zt-a. That row staying put shows the call did not run twice.
            MessageListenerFactory.HandleMessage("Flow:" + JsonConvert.SerializeObject(new { storeID = 1, type = "flow", content = call }));
            Assert.Equal("zt-a", Scalar("SELECT ZhuoTaiID FROM OrderZhuoTai WHERE UID = 'ozt-g'"));
        }

        [Fact]
        public void KouBei_APushedOrderIsAcceptedIntoALocalPaidOrderOnce()
        {
            // out_dish_id D01 matches the seeded dish code. ReceiptAmount 40 equals two dishes at
            // 20.
            var order = Full("KouBeiOrder", new { UID = "KB1", OrderCode = "2024KB1", StoreID = 1, OrderState = "PUSH", PayState = "PAID", PeopleNum = 2, ReceiptAmount = 40, Memo = "",
                DishDetail = "[{\"dish_id\":\"k1\",\"out_dish_id\":\"D01\",\"dish_name\":\"宫保鸡丁\",\"num\":2,\"price\":20}]" });
            ServerFile("koubei/orders.json", new[] { order });

            // The push stores the order locally. Acceptance is a separate call on the page bridge.
            MessageListenerFactory.HandleMessage("KouBei:" + JsonConvert.SerializeObject(order));
            Assert.True(Page.acceptKouBeiOrder("KB1", "A12", false));

            Assert.Equal("RECEIPT", (string)JArray.Parse(ServerText("koubei/orders.json"))[0]["OrderState"]);
            Assert.StartsWith("KB", SettledOrder("KB1").ToString());
            // The payment may be in the open or the history table, so both are summed. It must
            // equal the 40 received.
            Assert.Equal(40.0, Convert.ToDouble(Scalar("SELECT sum(ShiShouMoney) FROM (SELECT ShiShouMoney FROM HisOrderJieSuan WHERE OrderID = 'KB1' UNION ALL SELECT ShiShouMoney FROM OrderJieSuan WHERE OrderID = 'KB1')")));
            string err;
            // A second accept of KB1 must fail with the handler's error text instead of creating
            // another order.
            Assert.False(KouBeiOrderHandler.Instance.AutoAcceptOrder("KB1", "A12", false, out err));
            Assert.Equal("订单已处理", err);
        }

        [Fact]
        public void FeiMa_APushedOrderIsAcceptedThenPickedUpAndEachStateReachesTheServer()
        {
            var order = Full("FeiMaOrder", new { UID = "FM1", OrderCode = "F1", StoreID = 1, OrderStatus = 1, ActualPayAmount = 3000, PickUpGoodsNo = "8", Note = "",
                OrderItemList = "[{\"skuCode\":\"D01\",\"name\":\"宫保鸡丁\",\"quantity\":1,\"price\":3000}]" });
            ServerFile("feima/orders.json", new[] { order });

            MessageListenerFactory.HandleMessage("FeiMa:" + JsonConvert.SerializeObject(order));
            Assert.True(Page.acceptFeiMaOrder("FM1", false));
            Assert.Equal(3, (int)JArray.Parse(ServerText("feima/orders.json"))[0]["OrderStatus"]);
            Assert.StartsWith("FM", SettledOrder("FM1").ToString());

            Assert.True(Page.pickUpFeiMaOrder("FM1"));
            Assert.Equal(5, (int)JArray.Parse(ServerText("feima/orders.json"))[0]["OrderStatus"]);
            Assert.Equal(5L, Convert.ToInt64(Scalar("SELECT OrderStatus FROM FeiMaOrder WHERE UID = 'FM1'")));
        }

        [Fact]
        public void ZaiHui_NewOrdersAreKeptForReviewAndConfirmedToTheServerOnce()
        {
            // Content is a nested object with an empty dish list and do_paid false.
            ServerFile("zaihui/orders.json", new[] { new { UID = "ZH1", StoreID = 1, ParentOrderCode = "P1", ChildOrderCode = "C1", ZhuoTaiUID = "", OrderStatus = 0, DinnerType = "1",
                Content = new { order_dish_ro_list = new object[0], payment_info = new { do_paid = false } } } });

            MessageListenerFactory.HandleMessage("ZaiHuiNewOrder:1");
            // The new order is kept locally with Status 0, and its UID is reported back to the
            // server's received list.
            Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT Status FROM ThirdChildOrderRecords WHERE UID = 'ZH1'")));
            Assert.Contains("ZH1", ServerText("zaihui/orders.received.txt"));

            // A second notification with the same order on the server must not add another
            // ThirdChildOrderRecords row.
            MessageListenerFactory.HandleMessage("ZaiHuiNewOrder:2");
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT count(*) FROM ThirdChildOrderRecords WHERE UID = 'ZH1'")));
        }

        [Fact]
        public void TorraTia_AnOrderIsSettledWithItsMemberPriceAndDiscountAndRecordedAsReceived()
        {
            // Content is a JSON string. actualPay 18 against originPay 20 for one dish at 20.
            string content = JsonConvert.SerializeObject(new { orderDetail = new { actualPay = "18", originPay = "20", orderTime = "2024-01-01 12:00:00" },
                dishesDetails = new[] { new { dishID = "D01", dishName = "宫保鸡丁", dishNum = "1", salePrice = "20", zuoFaJiaJia = "0", isPackage = false } } });
            ServerFile("obvirex/orders.json", new[] { new { UID = "OB1", StoreID = 1, OrderCode = "OB-001", OrderStatus = "0", Content = content } });

            MessageListenerFactory.HandleMessage("TorraTiaOrder:1");

            Assert.Contains("OB1", ServerText("obvirex/orders.received.txt"));
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT count(*) FROM ThirdChildOrderRecords WHERE UID = 'OB1'")));
            // The settled payments, ordered by JieSuanOrder, must be 18 then 2, where 2 is 20
            // minus 18. The "0.##" format drops trailing zeros, so 18.00 prints as "18".
            Assert.Equal("18,2", string.Join(",", DataManager.Instance.executeQueryReturnTable("SELECT ShiShouMoney FROM HisOrderJieSuan WHERE OrderCode = 'OB-001' ORDER BY JieSuanOrder")
                .Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r[0]).ToString("0.##"))));
        }

        [Fact]
        public void Member_CountCardsArePaidDownAndPointsAreWrittenBackToTheOrder()
        {
            ServerFile("member/timecards.json", new[] { new { TimeCardNo = "T100", ProjectName = "洗车", LeftTimes = 2 } });
            Assert.Contains("洗车", Page.getTimeCardIdea("TimeCardNo=T100"));
            // The card has 2 uses left, so using 2 succeeds with ResultCode 0 and leaves none.
            Assert.Equal(0, (int)JObject.Parse(Page.useTimeCard("TimeCardNo=T100&UseTimes=2"))["ResultCode"]);
            // One more use is then refused with ResultCode 1 and the message checked below.
            JObject refused = JObject.Parse(Page.useTimeCard("TimeCardNo=T100&UseTimes=1"));
            Assert.Equal(1, (int)refused["ResultCode"]);
            Assert.Equal("次卡剩余次数不足", (string)refused["Message"]);

            Row("HisOrderInfo", new { UID = "his-jf", StoreID = 1, OrderCode = "J001", IsMember = 1, MemberID = "m1", OrderShiJiMoney = 88.5 });
            Assert.True(QianTai.postJiFen("his-jf"));
            // The member order's 88.5 shows up in BAK1 as the fixed string "0.00,88.00,88.00".
            Assert.Equal("0.00,88.00,88.00", Scalar("SELECT BAK1 FROM HisOrderInfo WHERE UID = 'his-jf'"));
        }

        [Fact]
        public void Sms_TheMessageReachesTheServerEncryptedAndIsReadThere()
        {
            Page.sendSms("13800000000", "您的餐已备好");
            // Sending is asynchronous. The wait ends once the phone number appears in the server's
            // sms/sent.json.
            WaitFor(() => ServerText("sms/sent.json").Contains("13800000000"));
            Assert.Contains("您的餐已备好", ServerText("sms/sent.json"));
        }

        [Fact]
        public void Refund_AMobilePayRemovedFromAnOrderIsRefundedOnlyOnce()
        {
            ServerFile("paycenter/trades.json", new[] { new { OutTradeNo = "T1", Money = 10, Refunded = false } });
            // A payment on subject k6 whose Memo3 names the server trade T1 planted above.
            Row("OrderJieSuan", new { UID = "js-ali", StoreID = 1, OrderID = "o-ali", OrderCode = "A1", CWKMID = "k6", CWKMName = "支付宝", ShiShouMoney = 10, IsValid = 1, Memo1 = "", Memo2 = "1", Memo3 = "T1" });

            Assert.Equal(0, (int)JObject.Parse(MobileInterface.RemoveJieSuan("js-ali", "u1"))["ResultCode"]);
            Assert.True((bool)JArray.Parse(ServerText("paycenter/trades.json"))[0]["Refunded"]);
            // The payment row is kept but marked invalid with IsValid 0, and the trade is flagged
            // Refunded on the server.
            Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT IsValid FROM OrderJieSuan WHERE UID = 'js-ali'")));

            string err;
            // Refunding the same trade directly must fail with the error text checked below.
            Assert.False(PayManner.GetPayManner(E_PAY_TYPE.手机支付).Refund(out err, 1, 2, "T1"));
            Assert.Equal("交易已退款", err);
        }

        [Fact]
        public void Coupon_ARefusedCouponIsGivenBackOnce()
        {
            ServerFile("member/coupons.json", new[] { new { CouponNo = "Q1", Used = 1 } });
            string err;
            // Giving back coupon Q1 sets its Used flag on the server from 1 to 0. A second attempt
            // must fail.
            Assert.True(PayManner.GetPayManner(E_PAY_TYPE.优惠券).Refund(out err, "Q1", 1));
            Assert.Equal(0, (int)JArray.Parse(ServerText("member/coupons.json"))[0]["Used"]);
            Assert.False(PayManner.GetPayManner(E_PAY_TYPE.优惠券).Refund(out err, "Q1", 1));
        }

        [Fact]
        public void Backup_SettledOrdersAreWrittenToTheBackupFileAndRemoved()
        {
            Row("HisOrderInfo", new { UID = "his-bk", StoreID = 1, OrderCode = "B001" });

            // Takes the order UIDs to back up and the backup file name.
            Assert.True(Page.backUpBusinessData(new object[] { "his-bk" }, "bk1"));

            // The file bak/bk1.cmmdata holds Base64 text. Decoded, it is JSON whose HisOrderInfo
            // property is a string containing the rows.
            string backup = Common.decodeBase64(File.ReadAllText(Path.Combine(dir, "bak", "bk1.cmmdata")));
            Assert.Contains("B001", (string)JObject.Parse(backup)["HisOrderInfo"]);
            Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT count(*) FROM HisOrderInfo WHERE UID = 'his-bk'")));
        }

        [Fact]
        public void CallNumber_ACalledOrderReachesTheConnectedCallScreens()
        {
            CallNumServer.Start();
            try
            {
                // Connects as a call screen on the port the config handed to CallNumServer.
                using (TcpClient screen = new TcpClient("127.0.0.1", callNumPort))
                {
                    // Gives the server time to register the new connection before the call is
                    // made.
                    Thread.Sleep(300);
                    Assert.Equal(0, (int)JObject.Parse(MobileCallNumberInterface.JiaoHaoAll("o-call", "A08"))["ResultCode"]);
                    // A five-second timeout makes ReadLine fail the test rather than hang if
                    // nothing arrives.
                    screen.ReceiveTimeout = 5000;
                    // Each call reaches the screen as one JSON line carrying ZTName.
                    string line = new StreamReader(screen.GetStream()).ReadLine();
                    Assert.Equal("A08", (string)JObject.Parse(line)["ZTName"]);
                }
            }
            finally
            {
                // Stopped in finally so the port is released even when an assertion fails.
                CallNumServer.Stop();
            }
        }

        /// <summary>The main window as the bridge reaches it (FormExt.Instance): records what it is asked to show.</summary>
        private class Window : IFormExt
        {
            /// <summary>
            /// Every text passed to the four message methods is appended here, in call order.
            /// </summary>
            public readonly List<string> Shown = new List<string>();
            public void ShowToast(string msg) { Shown.Add(msg); }
            public void ShowErrorMessage(string msg) { Shown.Add(msg); }
            public void ShowMessageBox(string msg, string title) { Shown.Add(msg); }
            public void showAlertMessageForm(string content) { Shown.Add(content); }
            public void LoadUrl(string url) { }
            public void LoadUrl(E_TAB_TYPE type, string url) { }
            public void InitParam() { }
            public void setMqTimer(bool isStart) { }
            public void Minimize() { }
            public void CloseWindow() { }
            public void opeDianCaiBao(bool autoStart) { }
            public void AddTab(int tabType, string text, string url) { }
            public void CloseTab(int tabType) { }
            public void CloseAllTab() { }
            public void setLoginInfo(string info) { }
            public string getLoginInfo() { return ""; }
            public void openFileDialog() { }
            public void showForm(E_SHOW_FORM_TYPE frmType) { }
            public void invalidataNow() { }
            public void focus() { }
            public IWin32Window getWindow() { return null; }
            /// <summary>
            /// Runs the delegate at once on the calling thread and returns null, so bridge code
            /// that marshals to the UI thread executes synchronously.
            /// </summary>
            public IAsyncResult BeginInvoke(Delegate method) { method.DynamicInvoke(); return null; }
        }
    }
}
