/*
 * Runs the program's start-up, settings, SQL bridge, order, shift, sold-out and returned-dish
 * rules, local page server, request queue and main window through the entry points its pages use.
 * All tests share one SQLite database, the JavaScriptInterop singleton and one stub HTTP server.
 * The static constructor prepares that state once: it removes old database and ini files, starts
 * the stub server, and writes a config that points the program at that server and at a random page
 * port. It also lays out a login page before Settings.initUrl reads the config. Tests seed rows
 * through Row, which completes required columns via Filled and clears the program's table cache,
 * then read results back with Scalar or executeQueryReturnTable. Parallel runs are disabled for
 * the assembly, so tests run one at a time, and the rows they seed carry distinct UIDs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using AlsaTec;
using Com.Dalvedex.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlsaTec.Core.Tests
{
    /// <summary>
    /// The jobs of AlsaTec's start-up, settings, data access and page bridge, called as the program and
    /// its pages call them. The tests run in their own output folder, which is the program's folder here
    /// (Application.StartupPath): AlsaTec.exe.Config is written there and CanYin.db is created there.
    /// </summary>
    public class CoreTests
    {
        /// <summary>
        /// The test output folder serves as the program folder, the current directory and the home
        /// of the database and config.
        /// </summary>
        private static readonly string dir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Serves files from server-data, records every request line in Received, and is reached
        /// through Url.
        /// </summary>
        private static readonly StubServer.Server server;
        /// <summary>
        /// Chosen once per run between 18000 and 18999 and written as portnum; the page server test
        /// expects Settings.localPath to end with this port.
        /// </summary>
        private static readonly int port = 18000 + new Random().Next(1000);
        /// <summary>
        /// Every test calls the same bridge instance, so state it keeps (cache, transaction, tabs)
        /// carries from one test to the next.
        /// </summary>
        private static JavaScriptInterop Page { get { return JavaScriptInterop.Instance; } }

        /// <summary>
        /// Runs once, before the first test touches the class; the steps must happen in this order
        /// because initUrl reads the config and folder prepared above it.
        /// </summary>
        static CoreTests()
        {
            Directory.SetCurrentDirectory(dir);
            // GetFiles yields full paths and the two ini names are relative; Path.Combine keeps an
            // absolute second argument as it is, so both kinds resolve. File.Delete on a missing
            // file does not throw, so a clean folder passes too.
            foreach (string f in Directory.GetFiles(dir, "CanYin.db*").Concat(new[] { "Settings.ini", "version.ini" })) File.Delete(Path.Combine(dir, f));
            Directory.CreateDirectory(Path.Combine(dir, "log"));
            // Started before the config is written, because the config needs its Url.
            server = new StubServer.Server(Path.Combine(dir, "server-data")).Start();
            // deviceactor, portnum, defaulturl and IsUseHttps are the settings the program reads.
            // The binding redirect lets the program load the Newtonsoft.Json assembly that sits in
            // this folder.
            File.WriteAllText(Path.Combine(dir, "AlsaTec.exe.Config"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" +
                "<add key=\"deviceactor\" value=\"0\" /><add key=\"portnum\" value=\"" + port + "\" />" +
                "<add key=\"defaulturl\" value=\"" + server.Url + "\" /><add key=\"IsUseHttps\" value=\"0\" />" +
                "</appSettings><runtime><assemblyBinding xmlns=\"urn:schemas-microsoft-com:asm.v1\"><dependentAssembly>" +
                "<assemblyIdentity name=\"Newtonsoft.Json\" publicKeyToken=\"30ad4fe6b2a6aeed\" culture=\"neutral\" />" +
                "<bindingRedirect oldVersion=\"0.0.0.0-13.0.0.0\" newVersion=\"13.0.0.0\" /></dependentAssembly></assemblyBinding></runtime></configuration>");
            // The page folder the local page server serves; login.html is the first page the
            // window and the page server tests expect.
            Directory.CreateDirectory(Path.Combine(dir, "Qiantai"));
            File.WriteAllText(Path.Combine(dir, "Qiantai", "login.html"), "<html>login</html>");
            Settings.initUrl();
        }

        /// <summary>Writes a row, filling every NOT NULL column without a default that the test leaves out,
        /// and clears the program's cache of that table as the pages do after writing base data.</summary>
        private static void Row(string table, object values)
        {
            // Column names come from the anonymous object's property names.
            var row = Filled(table, values);
            // One ? per column, with keys and values taken from the same dictionary so their
            // orders match. ExecuteNonQuery returns false on failure, and the Assert turns that
            // into a test failure.
            Assert.True(DataManager.Instance.ExecuteNonQuery("INSERT INTO " + table + "(" + string.Join(",", row.Keys) + ") VALUES(" +
                string.Join(",", row.Keys.Select(k => "?")) + ")", row.Values.ToArray()));
            // Without this, the program could still serve an earlier cached copy of the table that
            // lacks the new row.
            Page.clearCache(table);
        }

        /// <summary>The values given, plus every NOT NULL column without a default that the test leaves out.</summary>
        private static Dictionary<string, object> Filled(string table, object values)
        {
            // For example, new { UID = "a", IsEnable = 1 } becomes UID→"a", IsEnable→1.
            var row = values.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(values));
            foreach (DataRow c in Page.executeQueryReturnTable("PRAGMA table_info(" + table + ")").Rows)
            {
                string name = c["name"].ToString(), type = c["type"].ToString().ToUpper();
                // a few defaults are SQL Server's getdate(), which SQLite cannot evaluate
                if (row.ContainsKey(name) || Convert.ToInt32(c["notnull"]) == 0 || (c["dflt_value"] != DBNull.Value && !c["dflt_value"].ToString().Contains("getdate"))) continue;
                // DATE… types get the current local time as an ISO string, CHAR and TEXT types get
                // "", and anything else gets 0. For example, NVARCHAR(50) becomes "" and
                // DECIMAL(18,2) becomes 0.
                row[name] = type.StartsWith("DATE") ? (object)DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")
                    : type.Contains("CHAR") || type.Contains("TEXT") ? (object)"" : 0;
            }
            return row;
        }

        private static object Scalar(string sql)
        {
            // Returns the first column of the first row, or null when no row matches, as the check
            // on HisOrderInfo after FanJieSuan relies on.
            return DataManager.Instance.executeScalar(sql);
        }

        [Fact]
        public void Start_TheDatabaseIsCreatedWithItsTablesOnFirstConnection()
        {
            // The first connection creates CanYin.db and its schema in the program folder.
            Page.testConnectToDb();
            Assert.True(File.Exists(Path.Combine(dir, "CanYin.db")));
            // Only checks the table count against a lower bound of 100, not particular names.
            Assert.True(Convert.ToInt32(Scalar("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table'")) > 100);
            Assert.NotNull(Page.executeQueryReturnTable("SELECT UID, Password, IsEnable FROM SysGroupUser"));
        }

        [Fact]
        public void Start_OnAFreshFolderTheProgramRecordsItselfCreatesItsDatabaseAndOpensItsWindow()
        {
            // A unique temp folder, so this launch gets its own database, process.ini and copied
            // files.
            string app = Path.Combine(Path.GetTempPath(), "alsatec-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(app, "Qiantai"));
            // Copies only the assemblies, executables and the config under its own name; pages and
            // data are laid out separately.
            foreach (string f in Directory.GetFiles(dir).Where(f => f.EndsWith(".dll") || f.EndsWith(".exe") || f.EndsWith("AlsaTec.exe.Config")))
                File.Copy(f, Path.Combine(app, Path.GetFileName(f)));
            File.Copy(Path.Combine(dir, "AlsaTec.exe.Config"), Path.Combine(app, "AlsaTec.exe.config")); // the installed link, which UpgradeTool reads
            File.WriteAllText(Path.Combine(app, "Qiantai", "login.html"), "<html>login</html>");
            // The stub server answers the client-version request from this ClientFile folder.
            Directory.CreateDirectory(Path.Combine(server.DataDir, "qiantaiweb", "ClientFile"));
            File.WriteAllText(Path.Combine(server.DataDir, "qiantaiweb", "ClientFile", "1.0.0.zip"), ""); // the server's client is no newer
            // Received is appended from the server's threads, so it is read under its lock.
            Func<int> versionChecks = () => { lock (server.Received) return server.Received.Count(r => r.Contains("/qiantaiweb/ClientFile/clientversion.ashx")); };
            // Earlier tests may already have made version requests, so the count is measured from
            // here.
            int checks = versionChecks();
            // Run under mono with the copied folder as working directory, so the child finds its
            // own config and creates its own database.
            Process process = Process.Start(new ProcessStartInfo("mono", "AlsaTec.exe") { WorkingDirectory = app, UseShellExecute = false });
            try
            {
                // the page server is started by the main window as it loads
                Assert.True(SpinWait.SpinUntil(() => { try { return new WebClient().DownloadString(Settings.localPath + "/login.html") != ""; } catch (WebException) { return false; } }, 90000));
                // The child writes its own process id under PList/Main in process.ini.
                Assert.Equal(process.Id.ToString(), INIOperationClass.INIGetStringValue(Path.Combine(app, "process.ini"), "PList", "Main", ""));
                Assert.True(File.Exists(Path.Combine(app, "CanYin.db")));
                // one version check by the settings form, one by UpgradeTool.exe, which the start runs
                Assert.True(SpinWait.SpinUntil(() => versionChecks() == checks + 2, 30000));
            }
            finally
            {
                // Killed even when an assert fails, then awaited before its folder is deleted, so
                // the executable and database are no longer held open.
                process.Kill();
                process.WaitForExit();
                Directory.Delete(app, true);
            }
        }

        [Fact]
        public void Login_OnlyTheRightPasswordOfAnEnabledUserIsAccepted()
        {
            // Passwords are stored RSA-encrypted; login compares the typed text against them.
            Row("SysGroupUser", new { UID = "u-login", GroupID = 1, StoreID = 1, UserID = "1001", TrueName = "张三", Password = RSAEncrypt.EncryptString("8888"), IsEnable = 1 });
            Row("SysGroupUser", new { UID = "u-off", GroupID = 1, StoreID = 1, UserID = "1002", TrueName = "李四", Password = RSAEncrypt.EncryptString("8888"), IsEnable = 0 });
            Assert.True(Page.login("1001", "8888"));
            // Surrounding spaces in the typed password are ignored.
            Assert.True(Page.login("1001", " 8888 "));
            Assert.False(Page.login("1001", "8889"));
            // A user with the right password but IsEnable = 0 is refused.
            Assert.False(Page.login("1002", "8888"));
            // A user id containing quotes does not log in.
            Assert.False(Page.login("1001' OR '1'='1", "x"));
        }

        [Fact]
        public void Settings_LocalSettingsIniAndSystemConfigAreReadAndWritten()
        {
            // Local settings go into the appSettings section of AlsaTec.exe.Config, as the next
            // assert reads in the file.
            Page.setLocalSettings("tmlc", "A区");
            Assert.Equal("A区", Page.getLocalSettings("tmlc", ""));
            Assert.Contains("key=\"tmlc\" value=\"A区\"", File.ReadAllText(Path.Combine(dir, "AlsaTec.exe.Config")));

            // A missing section or key gives back the caller's default.
            Assert.Equal("默认", Page.getSettingsINI("print", "title", "默认"));
            // A blank value is stored as the fourth argument, so title reads back as that value
            // instead of the default.
            Page.writeSettingsINI("print", "title", "  ", "空白时的值");
            Page.writeSettingsINI("print", "width", "80", "58");
            Assert.Equal("空白时的值", Page.getSettingsINI("print", "title", "默认"));
            // Section and key are matched regardless of case.
            Assert.Equal("80", Page.getSettingsINI("PRINT", "Width", "58"));

            // With no store row, getSystemConfig falls back to BaseSystemConfigDefault.
            Row("BaseSystemConfigDefault", new { SystemConfigID = 1, SystemConfigName = "IfAutoLogout", SystemConfigValue = "0" });
            Assert.Equal("0", Page.getSystemConfig("IfAutoLogout", "x"));
            Row("BaseSystemConfig", new { SystemConfigID = 1, StoreID = 1, SystemConfigName = "IfAutoLogout", SystemConfigValue = "1" });
            // System parameters are cached after the first read; without clearing, the store row
            // would not be seen and "0" would come back.
            Settings.clearSystemParamList();
            Assert.Equal("1", Page.getSystemConfig("IfAutoLogout", "x"));
        }

        [Fact]
        public void SqlBridge_PagesInsertQueryUpdateAndDeleteRows()
        {
            // insert takes an array of JSON rows for one table and reports success as a bool.
            Assert.True(Page.insert("LocalParams", new[] { "{\"UID\":\"p1\",\"Name\":\"DBNum\",\"Value\":\"3\",\"Memo\":\"\",\"AddTime\":\"2024-01-01T00:00:00\",\"UpdateTime\":\"2024-01-01T00:00:00\"}" }));
            // update takes a JSON object of new values and a WHERE clause, and returns the number
            // of rows changed.
            Assert.Equal(1, Page.update("LocalParams", "{\"Value\":\"4\"}", "UID = 'p1'"));
            // callInterface looks up the bridge method by name and passes the JSON array as its
            // arguments. executeQuery returns a JSON array of objects whose values are strings,
            // even for numbers.
            string json = (string)Page.callInterface("executeQuery", "[\"SELECT Name, Value FROM LocalParams WHERE UID = 'p1'\", null]");
            Assert.Equal("[{\"Name\":\"DBNum\",\"Value\":\"4\"}]", json);
            Assert.Equal(1, Page.delete("LocalParams", "UID = 'p1'"));
            // An empty result is "[]".
            Assert.Equal("[]", Page.executeQuery("SELECT * FROM LocalParams WHERE UID = 'p1'", null));
            // A failing statement makes execute return false instead of throwing.
            Assert.False(Page.execute("INSERT INTO NoSuchTable VALUES(1)"));
        }

        [Fact]
        public void SqlBridge_APageTransactionIsRolledBackOrCommittedWhole()
        {
            // {0} takes the UID, so each statement writes a distinct row.
            string insert = "INSERT INTO LocalParams(UID, Name, Value, Memo, AddTime, UpdateTime) VALUES('{0}', 'x', '1', '', '2024-01-01', '2024-01-01')";
            // The bridge holds one open transaction: statements between beginTrans and
            // rollBackTrans or commitTrans belong to it.
            Page.beginTrans();
            Assert.True(Page.execute(string.Format(insert, "t1")));
            Page.rollBackTrans();
            Page.beginTrans();
            Assert.True(Page.execute(string.Format(insert, "t2")));
            Assert.True(Page.execute(string.Format(insert, "t3")));
            Page.commitTrans();
            // Only t2 and t3 remain: t1 was rolled back, and the commit kept both later rows.
            Assert.Equal("t2,t3", string.Join(",", Page.executeQueryReturnTable("SELECT UID FROM LocalParams WHERE UID LIKE 't%' ORDER BY UID").Rows.Cast<DataRow>().Select(r => r[0])));
        }

        [Fact]
        public void Shift_TheUsersOpenShiftIsCreatedOnceAndReused()
        {
            Row("SysGroupUser", new { UID = "u-shift", GroupID = 1, StoreID = 1, UserID = "2001", TrueName = "王五", Password = "", IsEnable = 1 });
            // The program reads the current user from this cookie text, a name followed by a JSON
            // object with UID and TrueName.
            Settings.CurrentUserCookie = "ElteLio_CurrentUser={\"UID\":\"u-shift\",\"TrueName\":\"王五\"}";
            try
            {
                // Returns the id of the user's open shift, creating one when none is open.
                string banCi = Page.judgeAndCreateBanCi();
                Assert.NotEqual("", banCi);
                // A second call finds the open shift instead of creating another, which the count
                // below confirms.
                Assert.Equal(banCi, Page.judgeAndCreateBanCi());
                Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM OrderBanCi WHERE UserID = 'u-shift' AND IfJieBan = 0")));
                // isLockedYingYe reflects lockYingYe; unLockYingYe restores it so later tests are
                // not left locked.
                Page.lockYingYe();
                Assert.True(Page.isLockedYingYe);
                Page.unLockYingYe();
            }
            finally { Settings.CurrentUserCookie = ""; }
        }

        [Fact]
        public void SoldOut_ADishIsRefusedWhenItsSoldOutCountIsTooSmall()
        {
            Row("BaseDish", new { UID = "dish-gq", DishName = "鲈鱼", UnitName = "条" });
            // The sold-out row is active from now until one hour later.
            string now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), later = DateTime.Now.AddHours(1).ToString("yyyy-MM-ddTHH:mm:ss");
            // DishNumber 2 is the count still available.
            Row("OrderGuQing", new { UID = "gq1", StoreID = 1, DishID = "dish-gq", DishNumber = 2, GQStartTime = now, GQEndTime = later, GQType = 0, CanBieID = "", Memo = "" });
            string reason;
            // A request for no more than the remaining count is allowed, so false comes back.
            Assert.False(QianTai.hasGuQingDish("dish-gq", 2, out reason));
            // A request for 3 against 2 remaining is refused, and the reason names the dish, the
            // remaining count and the unit.
            Assert.True(QianTai.hasGuQingDish("dish-gq", 3, out reason));
            Assert.Equal("鲈鱼数量不足(剩余2条)", reason);
            // A dish with no sold-out row is never refused.
            Assert.False(QianTai.hasGuQingDish("other", 9, out reason));
        }

        [Fact]
        public void ReturnDish_NeedsTheRightAndEnoughDishesAndIsRecorded()
        {
            // Seeded only once, since the table may already hold store 1 from an earlier run of
            // this test in the same database.
            if (Convert.ToInt32(Scalar("SELECT COUNT(*) FROM SysStoreInfo")) == 0) Row("SysStoreInfo", new { UID = 1, StoreName = "一号店" });
            Row("SysGroupUser", new { UID = "u-boss", GroupID = 1, StoreID = 1, UserID = "3001", TrueName = "店长", Password = "", IsManager = 1 });
            Row("SysGroupUser", new { UID = "u-waiter", GroupID = 1, StoreID = 1, UserID = "3002", TrueName = "服务员", Password = "", IsManager = 0 });
            Row("BaseDish", new { UID = "dish-td", DishName = "米饭", UnitName = "碗" });
            Row("BaseZhuoTai", new { UID = "zt-td", ZTName = "A1", Memo = "" });
            Row("OrderInfo", new { UID = "o-td", StoreID = 1, OrderCode = "001" });
            Row("OrderZhuoTai", new { UID = "ozt-td", OrderID = "o-td", ZhuoTaiID = "zt-td", ZhuoTaiName = "A1" });
            // Three portions at 2 each give a total of 6.
            Row("OrderZhuoTaiDish", new { UID = "d-td", StoreID = 1, OrderID = "o-td", OrderZhuoTaiID = "ozt-td", DishID = "dish-td", DishName = "米饭", UnitName = "碗", DishNum = 3, DishPrice = 2, DishTotalMoney = 6, DishPaidMoney = 6, DishStatusID = 1, BatchID = 1 });

            // The returning user's IsManager decides the right; a user with 0 gets a permission
            // message.
            Assert.Equal("您没有【退菜品】权限", QianTai.tuiDan("d-td", 1, "点错", "u-waiter").errorInfo);
            // Returning 4 of 3 is refused.
            Assert.Equal("菜品数量不足", QianTai.tuiDan("d-td", 4, "点错", "u-boss").errorInfo);
            Assert.True(QianTai.tuiDan("d-td", 1, "点错", "u-boss").result);
            // After returning 1 of 3: DishNum 3→2, DishTuiCaiNum 1, DishTotalMoney 2×2 = 4.
            Assert.Equal("2,1,4", string.Join(",", Page.executeQueryReturnTable("SELECT DishNum, DishTuiCaiNum, DishTotalMoney FROM OrderZhuoTaiDish WHERE UID = 'd-td'").Rows[0].ItemArray.Select(v => Convert.ToDecimal(v).ToString("0.##"))));
            // Each return is also logged in OrderTuiCaiDish with its reason.
            Assert.Equal("点错", Scalar("SELECT TuiCaiDesc FROM OrderTuiCaiDish WHERE OrderZhuoTaiDishID = 'd-td'"));
        }

        [Fact]
        public void Order_ATableIsOpenedSentSettledAndReopened()
        {
            Row("SysGroupUser", new { UID = "u-cash", GroupID = 1, StoreID = 1, UserID = "5001", TrueName = "收银员", Password = "" });
            Row("BaseDish", new { UID = "dish-o", DishName = "鱼香肉丝", UnitName = "份" });
            Row("BaseZhuoTai", new { UID = "zt-o", ZTName = "B2", Memo = "" });
            Settings.CurrentUserCookie = "ElteLio_CurrentUser={\"UID\":\"u-cash\",\"TrueName\":\"收银员\"}";
            try
            {
                string error;
                // KaiTai takes entities built from Filled dictionaries. Opening the table marks it
                // in SysTableState with state 1.
                Assert.True(QianTai.KaiTai(Entity.FromDictionary<OrderInfo>(Filled("OrderInfo", new { UID = "o-1", StoreID = 1, OrderCode = "002", AddUser = "u-cash" })),
                    Entity.FromDictionary<OrderZhuoTai>(Filled("OrderZhuoTai", new { UID = "ozt-1", StoreID = 1, OrderID = "o-1", ZhuoTaiID = "zt-o", ZhuoTaiName = "B2", ZTPeopleNum = 2 })), out error));
                Assert.Equal(1, Convert.ToInt32(Scalar("SELECT TableState FROM SysTableState WHERE TableID = 'zt-o'")));

                // DishStatusID 0 marks a dish that has not been sent yet.
                Row("OrderZhuoTaiDish", new { UID = "d-o", StoreID = 1, OrderID = "o-1", OrderZhuoTaiID = "ozt-1", DishID = "dish-o", DishName = "鱼香肉丝", UnitName = "份", DishNum = 2, DishPrice = 18, DishTotalMoney = 36, DishPaidMoney = 36, DishStatusID = 0 });
                // Settlement is refused while any dish is unsent.
                Assert.False(QianTai.checkJieSuan("o-1", out error));
                Assert.Equal("存在未送单菜品", error);
                Assert.True(QianTai.SongDanAndPrint("o-1", "ozt-1", QianTai.getOrderZhuoTaiDishList("ozt-1"), QianTai.getOrderPackageDishList("ozt-1"), false, "u-cash", "收银员"));
                // After sending: OrderShiJiMoney is 36 from 2 × 18, SongDanNum is 1, and the table
                // state becomes 2.
                Assert.Equal("36,1,2", string.Join(",", Page.executeQueryReturnTable("SELECT OrderShiJiMoney, SongDanNum, (SELECT TableState FROM SysTableState WHERE TableID = 'zt-o') FROM OrderInfo WHERE UID = 'o-1'").Rows[0].ItemArray.Select(v => Convert.ToDecimal(v).ToString("0.##"))));

                // All dishes are sent but no settlement row exists yet, so the check still fails.
                Assert.False(QianTai.checkJieSuan("o-1", out error));
                Row("OrderJieSuan", new { UID = "js-1", StoreID = 1, OrderID = "o-1", ShiShouMoney = 36, IsValid = 1 });
                Assert.True(QianTai.checkJieSuan("o-1", out error));
                // Finishing moves the order into HisOrderInfo, stamped with the current shift and
                // OrderStatus 1, and frees the table.
                Assert.True(QianTai.FinishOrder("o-1"));
                Assert.Equal(Page.judgeAndCreateBanCi(), Scalar("SELECT BanCiHaoID FROM HisOrderInfo WHERE UID = 'o-1' AND OrderStatus = 1"));
                // Both the live order and the table state row are gone.
                Assert.Equal(0, Convert.ToInt32(Scalar("SELECT (SELECT COUNT(*) FROM OrderInfo WHERE UID = 'o-1') + (SELECT COUNT(*) FROM SysTableState WHERE TableID = 'zt-o')")));

                // The reversal brings the order back from history: OrderStatus 0, FanJieSuanNum 1,
                // the table name gets -反 appended, and the reason is saved in OrderFanJieSuan.
                Assert.True(QianTai.FanJieSuan("o-1", "客人要求", out error));
                Assert.Equal("0,1,B2-反,客人要求", string.Join(",", Page.executeQueryReturnTable("SELECT o.OrderStatus, o.FanJieSuanNum, z.ZTName, f.OrderFanJieSuanDesc FROM OrderInfo o JOIN OrderZhuoTai t ON t.OrderID = o.UID JOIN BaseZhuoTai z ON z.UID = t.ZhuoTaiID JOIN OrderFanJieSuan f ON f.OrderID = o.UID WHERE o.UID = 'o-1'").Rows[0].ItemArray));
                Assert.Null(Scalar("SELECT UID FROM HisOrderInfo WHERE UID = 'o-1'"));
            }
            finally { Settings.CurrentUserCookie = ""; }
        }

        [Fact]
        public void PageServer_ServesTheLocalPageFolderOnPortnum()
        {
            // A fresh server is started here and stopped in finally, so the port is free for other
            // tests that open the main window.
            var http = new HttpServer();
            http.Start();
            try
            {
                Assert.Equal("http://localhost:" + port, Settings.localPath);
                Assert.Equal("<html>login</html>", new WebClient().DownloadString(Settings.localPath + "/login.html"));
                // A path that climbs out of the page folder is answered 404, not with the config
                // file.
                var e = Assert.Throws<WebException>(() => new WebClient().DownloadString(Settings.localPath + "/../AlsaTec.exe.Config"));
                Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)e.Response).StatusCode);
            }
            finally { http.Stop(); }
        }

        [Fact]
        public void RequestQueue_QueuedRequestsAreSentAndFailuresKeptForRetry()
        {
            // The stub server serves this file for the queued GET that should succeed.
            Directory.CreateDirectory(Path.Combine(server.DataDir, "api"));
            File.WriteAllText(Path.Combine(server.DataDir, "api", "ok.txt"), "done");
            Settings.CurrentUserCookie = "ElteLio_CurrentUser={\"UID\":\"u-queue\",\"TrueName\":\"赵六\",\"StoreID\":1,\"GroupID\":1}";
            try
            {
                // The method name is matched regardless of case; "get" and "GET" both send.
                Page.addRequestToQueue(server.Url + "/api/ok.txt", "get", "", "");
                Page.addRequestToQueue(server.Url + "/api/missing.txt", "GET", "", "");
                // Returns only after working through the queue, since the asserts below read the
                // results without waiting.
                RequestQueue.GetInstance.CallInterface();
            }
            finally { Settings.CurrentUserCookie = ""; }
            // A success stores the response body in ReturnValue.
            Assert.Equal("done", Scalar("SELECT ReturnValue FROM RequestQueue WHERE IsSuccess = 1 AND InterfaceAddress LIKE '%ok.txt'"));
            // A failure stays unsent, with ErrorCount raised to 1 for the next retry.
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT ErrorCount FROM RequestQueue WHERE IsSuccess = 0 AND InterfaceAddress LIKE '%missing.txt'")));
        }

        /// <summary>Runs the test with the main window open on its own UI thread, as Program.Main runs it.</summary>
        private static void InMainWindow(Action<MainForm> test)
        {
            MainForm form = null;
            var shown = new ManualResetEvent(false);
            // The form is created and run on its own thread, which holds the message loop until
            // the form closes.
            var ui = new Thread(() => { form = new MainForm(); form.Shown += (o, e) => shown.Set(); Application.Run(form); });
            // WinForms and the embedded browser need a single-threaded apartment.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Waits up to 60 s for the first Shown event.
            Assert.True(shown.WaitOne(60000));
            try
            {
                // The bridge reaches the window through FormExt.Instance, which the new MainForm
                // sets.
                Assert.Same(form, FormExt.Instance);
                test(form);
            }
            finally
            {
                // Close must run on the UI thread; closing the form ends Application.Run, so Join
                // can return.
                form.Invoke(new Action(form.Close));
                ui.Join(30000);
            }
        }

        [Fact]
        public void Window_PagesOpenEachTabOnceCloseItAndLoadTheMainPage()
        {
            InMainWindow(form =>
            {
                // Tab controls belong to the UI thread, so they are read through Invoke. Each
                // page's Tag holds its TabObject.
                Func<TabObject[]> tabObjects = () => (TabObject[])form.Invoke(new Func<TabObject[]>(() =>
                    ((TabControl)form.Controls.Find("tabControl1", true)[0]).TabPages.Cast<TabPage>().Select(t => (TabObject)t.Tag).ToArray()));
                Func<string> tabs = () => string.Join(",", tabObjects().Select(t => t.tabType + "=" + t.browser.Url));
                // Polls for up to 20 s until the tab's browser has run javascript:<js>( … ) with
                // "value":"hi", the body of hello.txt.
                Func<int, string, bool> called = (tab, js) => SpinWait.SpinUntil(() =>
                {
                    var page = (CefSharp.WinForms.ChromiumWebBrowser)form.Invoke(new Func<object>(() => tabObjects()[tab].browser.GetControl()));
                    // Scripts is filled from the browser side, so it is read under its own lock.
                    lock (page.Scripts) return page.Scripts.Any(s => s.StartsWith("javascript:" + js + "(") && s.Contains("\"value\":\"hi\""));
                }, 20000);
                File.WriteAllText(Path.Combine(server.DataDir, "hello.txt"), "hi");

                Page.addTab((int)E_TAB_TYPE.会员, "会员", "member.html");
                // A second addTab of the same type does not add another tab.
                Page.addTab((int)E_TAB_TYPE.会员, "会员", "member.html");
                // A full URL is used as given, while a bare file name is placed under
                // Settings.localPath.
                Page.addTab((int)E_TAB_TYPE.报表, "报表", "http://127.0.0.1:1/report.html");
                Assert.Equal("主界面=" + Settings.localPath + "/login.html,会员=" + Settings.localPath + "/member.html,报表=http://127.0.0.1:1/report.html", tabs());
                // Posts a=1 to the stub server and hands the response to the page function posted
                // in the 会员 tab, which is index 1.
                Page.handlePostHttpBaseModule(server.Url + "/hello.txt", "a=1", "posted", (int)E_TAB_TYPE.会员);
                Assert.True(called(1, "posted"));
                Assert.Contains("POST /hello.txt", server.Received);
                Page.closeTab((int)E_TAB_TYPE.会员);
                // The main tab is not closed; only it remains afterwards.
                Page.closeAllTab();
                Assert.Equal("主界面=" + Settings.localPath + "/login.html", tabs());
                Page.loadMainPage();
                // loadMainPage points the main tab at Main.html.
                Assert.Equal("主界面=" + Settings.localPath + "/Main.html", tabs());

                // The GET result goes to tab 0 through the function loaded.
                Page.handleGetHttp(server.Url + "/hello.txt", "loaded");
                Assert.True(called(0, "loaded"));

                Page.showNoticeForm();
                Assert.True((bool)form.Invoke(new Func<bool>(() => Application.OpenForms.OfType<NoticeForm>().Any(f => f.Visible))));
                // Opening the notice form records StartNoticeTime in the local params.
                Assert.NotEqual("", Common.getLocalParamsValue("StartNoticeTime", ""));
            });
        }

        [Fact]
        public void Logout_ThePageEndsTheUsersLoginRecordAndForgetsTheUser()
        {
            Row("SysGroupUser", new { UID = "u-out", GroupID = 1, StoreID = 1, UserID = "4001", TrueName = "钱七", Password = "" });
            // LoginInfo rows for two users; only the one whose UserID belongs to the user logging
            // out should change.
            Row("LoginInfo", new { UID = "li-1", UserID = "4001", Status = 1 });
            Row("LoginInfo", new { UID = "li-2", UserID = "4002", Status = 1 });
            InMainWindow(form =>
            {
                Settings.CurrentUserCookie = "ElteLio_CurrentUser={\"UID\":\"u-out\",\"TrueName\":\"钱七\"}";
                // Logging out ends the user's login record and clears the current user, so IsLogin
                // turns false.
                Page.logOut("u-out");
                Assert.False(Common.IsLogin());
                // li-1 goes to Status 0 while li-2 stays at 1.
                Assert.Equal("0,1", string.Join(",", Page.executeQueryReturnTable("SELECT Status FROM LoginInfo WHERE UID LIKE 'li-%' ORDER BY UID").Rows.Cast<DataRow>().Select(r => r[0])));
            });
        }

        [Fact]
        public void Version_IsReadFromVersionIni()
        {
            // The trailing line break is dropped when the version is read.
            File.WriteAllText(Path.Combine(dir, "version.ini"), "3.2.1\r\n");
            Assert.Equal("3.2.1", Page.getLocalVersion());
        }
    }
}
