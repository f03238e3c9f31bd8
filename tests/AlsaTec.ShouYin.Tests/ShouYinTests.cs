/*
 * Drives the fast-food cashier screen end to end from xUnit. Window creates MainForm once for the
 * class, on its own STA thread, and each test's constructor reopens the 营业 tab, then waits until
 * FormShouYin has loaded its dish tables. Tests act only through UI, which runs code on that
 * thread with Invoke, and through Click, which raises a control's own OnClick. A dialog opened by
 * a click runs a modal loop inside that Invoke, so a test queues its answer with Answer before the
 * click. Window's timer then gives each dialog the matching queued answer and records message-box
 * and toast text in Messages. Prepare must run before MainForm is created, because it writes the
 * database rows, config file and printer listener.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlsaTec;
using AlsaTec.ShouYin;
using AlsaTec.ShouYin.customerControl;
using AlsaTec.ShouYin.userControl;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlsaTec.ShouYin.Tests
{
    /// <summary>
    /// The fast-food cashier screen as the program shows it: runmode 19, the 营业 tab of MainForm holds
    /// FormShouYin. Every step goes through the screen's own controls and handlers on the window's thread;
    /// the dialogs they open are answered by a timer on that thread. CanYin.db, AlsaTec.exe.Config and the
    /// server stand-in's data live in the test's output folder; a TCP listener stands in for the receipt printer.
    /// </summary>
    public class ShouYinTests : IClassFixture<Window>
    {
        static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
        static StubServer.Server Server;
        static readonly TcpListener PrinterPort = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// Every print job from every test accumulates here and is never cleared, so PrintedText
        /// searches the whole history.
        /// </summary>
        static readonly MemoryStream Printed = new MemoryStream();
        static MainForm Main { get { return Window.Main; } }
        static List<string> Messages { get { return Window.Messages; } }
        /// <summary>
        /// Set by the constructor. xUnit creates a new instance for each test, so each test gets
        /// the screen from its own fresh tab.
        /// </summary>
        FormShouYin screen;

        /// <summary>The shop's base data, the settings and the server stand-in, before the window starts.</summary>
        public static void Prepare()
        {
            Directory.SetCurrentDirectory(Dir);
            // Removes the database file along with any file whose name begins with "CanYin.db", so
            // no rows survive from an earlier run.
            foreach (string f in Directory.GetFiles(Dir, "CanYin.db*")) File.Delete(f);
            Directory.CreateDirectory(Path.Combine(Dir, "log"));
            Server = new StubServer.Server(Path.Combine(Dir, "server-data")).Start();
            PrinterPort.Start();
            // Each connection is copied into Printed until the client closes it, and then the next
            // one is accepted.
            new Thread(() =>
            {
                while (true)
                    using (TcpClient c = PrinterPort.AcceptTcpClient())
                        c.GetStream().CopyTo(Printed);
            }) { IsBackground = true }.Start();
            // Next(1000) yields 0 to 999, so portnum falls between 19000 and 19999.
            File.WriteAllText(Path.Combine(Dir, "AlsaTec.exe.Config"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>"
                + "<add key=\"deviceactor\" value=\"0\" /><add key=\"runmode\" value=\"19\" /><add key=\"portnum\" value=\"" + (19000 + new Random().Next(1000)) + "\" />"
                + "<add key=\"defaulturl\" value=\"" + Server.Url + "\" /><add key=\"IsUseHttps\" value=\"0\" /></appSettings></configuration>");
            Settings.initUrl();
            // PayCenterUrl is set after initUrl, so the mobile-pay calls reach the server's
            // /PayCenter path.
            Settings.PayCenterUrl = Server.Url + "/PayCenter";
            // Passwords are stored RSA-encrypted. The manager account 9001/9999 is the one the
            // authorisation tests enter.
            Row("SysGroupUser", new { UID = "u-cashier", GroupID = 1, StoreID = 1, UserID = "2001", TrueName = "收银员", Password = RSAEncrypt.EncryptString("1111"), IsEnable = 1, YouMian = 100 });
            Row("SysGroupUser", new { UID = "u-boss", GroupID = 1, StoreID = 1, UserID = "9001", TrueName = "店长", Password = RSAEncrypt.EncryptString("9999"), IsEnable = 1, IsManager = 1 });
            Row("BaseCanBie", new { UID = "cb", SeqID = 1, StoreID = 1, CBName = "全天", StartTime = "00:00:00", EndTime = "23:59:59", IsEnable = 1 });
            Row("BaseDishType", new { UID = "t-hot", TypeName = "热菜", TypeCode = "01", StoreID = 1 });
            Row("BaseDishType", new { UID = "t-drink", TypeName = "饮品", TypeCode = "02", StoreID = 1 });
            Row("BaseDish", new { UID = "d-noodle", TypeID = "t-hot", DishName = "牛肉面", QuickCode1 = "NRM", UnitName = "碗", SalePrice = 18, DisplayOrder = 1, StoreID = 1 });
            Row("BaseDish", new { UID = "d-rice", TypeID = "t-hot", DishName = "米饭", QuickCode1 = "MF", UnitName = "碗", SalePrice = 2, DisplayOrder = 2, StoreID = 1 });
            Row("BaseDish", new { UID = "d-cola", TypeID = "t-drink", DishName = "可乐", QuickCode1 = "KL", UnitName = "瓶", SalePrice = 5, DisplayOrder = 3, StoreID = 1 });
            // IsPeiCai = 1 keeps 加蛋 out of the main menu: the menu test expects only three dishes,
            // and 加蛋 is picked from panelPeiCai instead.
            Row("BaseDish", new { UID = "d-egg", TypeID = "t-hot", DishName = "加蛋", QuickCode1 = "JD", UnitName = "个", SalePrice = 3, DisplayOrder = 4, StoreID = 1, IsPeiCai = 1 });
            Row("BaseKouWei", new { UID = "kw-la", KWName = "微辣", StoreID = 1 });
            // The surcharge of 4 gives 18 + 4 + 3 (加蛋) = 25 in
            // TasteMethodAndAddOnAreKeptOnTheLineAndPriced.
            Row("BaseZuoFa", new { UID = "zf-big", ZuoFaName = "大份", AddPriceTypeID = 1, AddMoneyPer = 4, StoreID = 1 });
            int order = 1;
            foreach (string name in new[] { "现金", "会员卡", "支付宝", "微支付" })
                Row("BaseCaiWuKeMu", new { UID = "cw-" + order, CWKMName = name, CWKMCode = "0" + order, DisplayOrder = order++, IsEnable = 1, StoreID = 1, IfShiShou = 1, IfQianTai = 1 });
            // Parameters 90 turns a bill of 18 + 2 = 20 into 18, as the discount test expects.
            Row("BaseZheKouTemplate", new { UID = "zk-90", TempName = "九折", TempCode = "01", Parameters = 90, StoreID = 1, CanBieID = "cb" });
            Row("BaseDictionary", new { UID = "r-gift", StoreID = 1, DicType = "3", DicName = "老顾客" });
            Row("BaseSystemConfig", new { SystemConfigID = 1, StoreID = 1, SystemConfigName = "QianXiangMode", SystemConfigValue = "2" });
            Row("BasePrinter", new { UID = "p-front", StoreID = 1, Name = "前台", PrinterType = 1, IPAddress = "127.0.0.1:" + ((IPEndPoint)PrinterPort.LocalEndpoint).Port, SelectType = 0, IsEnable = 1, DanJuList = "4,5,6" });
            Common.setLocalSettingsString("localprinter", "p-front");
            // The cookie carries the cashier's JSON, so the screen opens as user u-cashier.
            Settings.CurrentUserCookie = "ElteLio_CurrentUser={\"UID\":\"u-cashier\",\"TrueName\":\"收银员\",\"UserID\":\"2001\",\"StoreID\":1,\"GroupID\":1}";
        }

        /// <summary>A fresh 营业 tab over an empty order book, as the pages open it (the window is the fixture's).</summary>
        public ShouYinTests(Window window)
        {
            // Answers or messages left by an earlier test would otherwise answer or pollute this
            // test's dialogs.
            lock (Window.Answers) { Window.Answers.Clear(); Messages.Clear(); }
            // Only open orders are cleared. The His tables keep settled orders from earlier tests.
            foreach (string t in new[] { "OrderInfo", "OrderZhuoTai", "OrderZhuoTaiDish", "OrderJieSuan", "OrderZheKou", "OrderZengSongDish" })
                DataManager.Instance.ExecuteNonQuery("DELETE FROM " + t);
            // Table-card auto-increment starts off in every test.
            Common.setLocalSettingsString("taikahaoautoincreament", "0");
            // Closing and re-adding the tab creates a new FormShouYin, with no lines carried over.
            JavaScriptInterop.Instance.closeTab((int)E_TAB_TYPE.营业);
            JavaScriptInterop.Instance.addTab((int)E_TAB_TYPE.营业, "营业", "shouyin.html");
            // SpinUntil polls for up to 30 seconds, and each poll searches the tab pages on the
            // window's thread. The screen counts as ready once it is created and its dish control
            // has DishTables.
            Assert.True(SpinWait.SpinUntil(() => UI(() =>
            {
                screen = Main.Controls.Find("tabControl1", true).OfType<TabControl>().First().TabPages.Cast<TabPage>()
                    .Where(p => p.Tag is TabObject && ((TabObject)p.Tag).tabType == E_TAB_TYPE.营业).SelectMany(p => p.Controls.OfType<FormShouYin>()).FirstOrDefault();
                return screen != null && screen.Created && F<DishesControl>("dishesC").DishTables != null;
            }), 30000));
        }

        #region 帮助
        /// <summary>
        /// Unlike Shop.Row, this takes an anonymous object and inserts with a parameterised INSERT.
        /// It fills only NOT NULL columns that have no default at all: a DATE-prefixed type gets
        /// the current time, a type containing CHAR or TEXT gets "", and any other type gets 0.
        /// </summary>
        static void Row(string table, object values)
        {
            var row = values.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(values));
            foreach (DataRow c in DataManager.Instance.executeQueryReturnTable("PRAGMA table_info(" + table + ")").Rows)
            {
                string name = c["name"].ToString(), type = c["type"].ToString().ToUpper();
                if (row.ContainsKey(name) || Convert.ToInt32(c["notnull"]) == 0 || c["dflt_value"] != DBNull.Value) continue;
                row[name] = type.StartsWith("DATE") ? (object)DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") : type.Contains("CHAR") || type.Contains("TEXT") ? (object)"" : 0;
            }
            Assert.True(DataManager.Instance.ExecuteNonQuery("INSERT INTO " + table + "(" + string.Join(",", row.Keys) + ") VALUES(" + string.Join(",", row.Keys.Select(k => "?")) + ")", row.Values.ToArray()));
        }

        /// <summary>
        /// Returns the first row, or null when there is none, which the tests use to assert that a
        /// row is gone.
        /// </summary>
        static DataRow One(string sql, params object[] args)
        {
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, args);
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>
        /// Invoke blocks until the delegate has run on the window's thread. Any modal dialog it
        /// opens must close before Invoke returns, which is why answers are queued before the
        /// click.
        /// </summary>
        static T UI<T>(Func<T> f) { return (T)Main.Invoke(f); }
        static void UI(Action a) { Main.Invoke(a); }

        static object Call(object target, string method, params object[] args)
        {
            // Finds an instance method by name, public or not. If the name is missing, Invoke is
            // called on null and throws.
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(target, args);
        }

        static T Field<T>(object target, string name) { return Window.Field<T>(target, name); }

        T F<T>(string name) { return Field<T>(screen, name); }

        /// <summary>A click as the user makes it: the control's own OnClick.</summary>
        static void Click(Control c)
        {
            // Calls the protected OnClick by reflection, so it works on any Control, not only on
            // buttons.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>Answers the next dialog of that type, from inside its modal loop.</summary>
        static void Answer(string formType, Action<Form> act)
        {
            // The queue is first-in first-out and only its head is ever matched. Answers must
            // therefore be queued in the order their dialogs will open, and a head of another type
            // holds back the rest.
            lock (Window.Answers) Window.Answers.Enqueue(new KeyValuePair<string, Action<Form>>(formType, act));
        }

        static void EditNum(Form f, string value)
        {
            Field<TextBox>(f, "txtNum").Text = value;
            // The sender is null and the handler runs directly on the dialog.
            Call(f, "btnOK_Click", null, EventArgs.Empty);
        }

        /// <summary>
        /// Buttons without a DishRow are skipped, and names come back in control order.
        /// </summary>
        List<string> Menu() { return UI(() => F<DishesControl>("dishesC").Controls.OfType<DishButton>().Where(b => b.DishRow != null).Select(b => b.DishRow["DishName"].ToString()).ToList()); }

        void AddDish(string name)
        {
            // First throws if the dish is not on the current page of the menu.
            UI(() => Click(F<DishesControl>("dishesC").Controls.OfType<DishButton>().First(b => b.DishRow != null && b.DishRow["DishName"].ToString() == name)));
        }

        /// <summary>The option of the selected line, paging the option column forward to it.</summary>
        void Option(OptionType type)
        {
            UI(() =>
            {
                OptionControl options = Field<OptionControl>(F<SelectDishesControl>("orderListC"), "option");
                // Clicks the enabled 下一页 button until the option appears. If no enabled 下一页 is
                // left, First throws, so a missing option fails the test instead of looping
                // forever.
                while (!options.Controls.OfType<OptionButton>().Any(b => b.type == type && b.OptionName != "下一页" && b.OptionName != "上一页"))
                    Click(options.Controls.OfType<OptionButton>().First(b => b.OptionName == "下一页" && b.Enabled));
                Click(options.Controls.OfType<OptionButton>().First(b => b.type == type && b.OptionName != "下一页" && b.OptionName != "上一页"));
            });
        }

        void Pay(string key)
        {
            UI(() => Click(F<JieSuanNewControl>("payC").Controls.OfType<KeyBoardButton>().First(b => b.KeyName == key)));
        }

        /// <summary>
        /// Null until the first dish creates an order.
        /// </summary>
        string OrderID { get { return UI(() => F<DishesControl>("dishesC").orderInfo == null ? null : F<DishesControl>("dishesC").orderInfo["UID"].ToString()); } }

        int Lines { get { return UI(() => F<SelectDishesControl>("orderListC").orderList.Count); } }

        static string PrintedText(params string[] parts)
        {
            // Allows 100 polls of 100 ms, about 10 seconds. On timeout it returns "", so callers
            // assert NotEqual "".
            for (int i = 0; i < 100; i++)
            {
                string text;
                lock (Printed) text = Encoding.GetEncoding("GB18030").GetString(Printed.ToArray());
                if (parts.All(p => text.Contains(p))) return text;
                Thread.Sleep(100);
            }
            return "";
        }
        #endregion

        [Fact]
        public void DishTypesFilterTheMenuAndADishClickOpensTheOrder()
        {
            // 加蛋 is absent, so add-on dishes stay out of the menu.
            Assert.Equal(new[] { "牛肉面", "米饭", "可乐" }, Menu());
            UI(() => Click(F<DishTypeControl>("dishTypeC").Controls.OfType<DishTypeButton>().First(b => b.DishTypeName == "饮品")));
            Assert.Equal(new[] { "可乐" }, Menu());
            AddDish("可乐");
            Assert.Equal(1, Lines);
            DataRow line = One("SELECT * FROM OrderZhuoTaiDish WHERE OrderID = ?", OrderID);
            Assert.Equal("可乐", line["DishName"]);
            // A line that has just been ordered has DishStatusID 0.
            Assert.Equal(0, Convert.ToInt32(line["DishStatusID"]));
            Assert.Equal(5m, UI(() => F<JieSuanNewControl>("payC").YingShou));
        }

        [Fact]
        public void TasteMethodAndAddOnAreKeptOnTheLineAndPriced()
        {
            AddDish("牛肉面");
            DishInnerControl inner = F<DishInnerControl>("dishInnerC");
            foreach (var pick in new[] { new[] { "panelKouWei", "微辣" }, new[] { "panelZuoFa", "大份" }, new[] { "panelPeiCai", "加蛋" } })
                UI(() => Click(Field<Panel>(inner, pick[0]).Controls.OfType<DishInnerButton>().First(b => b.InnerName == pick[1])));
            // The add-on is stored as a child row, so the parent line is the one with an empty
            // ParentID.
            DataRow line = One("SELECT * FROM OrderZhuoTaiDish WHERE OrderID = ? AND IFNULL(ParentID,'') = ''", OrderID);
            Assert.Equal("微辣", line["KouWeiNames"]);
            Assert.Equal("大份", line["ZuoFaNames"]);
            // 18 for the noodles, plus 4 for 大份, plus 3 for 加蛋, makes 25.
            Assert.Equal(25m, Convert.ToDecimal(line["DishTotalMoney"]));
            Assert.NotNull(One("SELECT * FROM OrderZhuoTaiDish WHERE ParentID = ? AND DishID = 'd-egg'", line["UID"]));
            Assert.Equal(25m, Convert.ToDecimal(One("SELECT OrderShiJiMoney FROM OrderInfo WHERE UID = ?", OrderID)[0]));
        }

        [Fact]
        public void TheOnScreenKeyboardSearchesTheMenu()
        {
            BottomControl bottom = F<BottomControl>("bottomC");
            // The screen keyboard appends keys to txtKeyBoard, and the menu filters on QuickCode1.
            UI(() => Click(bottom.Controls["panelSearch"].Controls["btnKeyBoard"]));
            Assert.True(UI(() => F<KeyBoardControl>("keyBoardC").Visible));
            foreach (string key in new[] { "M", "F" })
                UI(() => Click(F<KeyBoardControl>("keyBoardC").Controls.OfType<KeyBoardButton>().First(b => b.KeyName == key)));
            Assert.Equal("MF", UI(() => bottom.Controls["panelSearch"].Controls["txtKeyBoard"].Text));
            Assert.Equal(new[] { "米饭" }, Menu());
            // 删 removes one character, leaving "M", which matches NRM and MF but not KL.
            UI(() => Click(F<KeyBoardControl>("keyBoardC").Controls.OfType<KeyBoardButton>().First(b => b.KeyName == "删")));
            Assert.Equal(new[] { "牛肉面", "米饭" }, Menu());
        }

        [Fact]
        public void QuantityGiftAndDeleteChangeTheLine()
        {
            AddDish("牛肉面");
            Option(OptionType.加号);
            // The answer is queued before the option that opens FormEditNum. The line then has 4 x
            // 18 = 72.
            Answer("FormEditNum", f => EditNum(f, "4"));
            Option(OptionType.修改数量);
            DataRow line = One("SELECT * FROM OrderZhuoTaiDish WHERE OrderID = ?", OrderID);
            Assert.Equal(4m, Convert.ToDecimal(line["DishNum"]));
            Assert.Equal(72m, Convert.ToDecimal(line["DishTotalMoney"]));

            // The reason dialog opens before the quantity dialog, so the answers are queued in
            // that order. Giving 1 of 4 leaves 3 x 18 = 54 on the order.
            Answer("FormSelectReason", f => { Click(f.Controls.OfType<KeyBoardButton>().First(b => b.KeyName == "老顾客")); Call(f, "btnOK_Click", null, EventArgs.Empty); });
            Answer("FormEditNum", f => EditNum(f, "1"));
            Option(OptionType.赠送);
            line = One("SELECT * FROM OrderZhuoTaiDish WHERE OrderID = ?", OrderID);
            Assert.Equal(3m, Convert.ToDecimal(line["DishNum"]));
            Assert.Equal(1m, Convert.ToDecimal(line["DishZengSongNum"]));
            Assert.Equal("老顾客", One("SELECT ZengSongDesc FROM OrderZengSongDish WHERE OrderZhuoTaiDishID = ?", line["UID"])[0]);
            Assert.Equal(54m, Convert.ToDecimal(One("SELECT OrderShiJiMoney FROM OrderInfo WHERE UID = ?", OrderID)[0]));

            // Deleting a line with a gift raises a confirmation box, which the timer records and
            // confirms.
            Option(OptionType.删除);
            Assert.Contains("该菜品有赠送，确定要删除吗？", Messages);
            Assert.Equal(0, Lines);
            Assert.Null(One("SELECT * FROM OrderZhuoTaiDish WHERE OrderID = ?", OrderID));
        }

        [Fact]
        public void HalfPriceNeedsAnAuthoriserAndCanBeTakenBack()
        {
            AddDish("牛肉面");
            // The manager's login authorises the half price: 18 x 50% = 9. Cancelling it restores
            // 18.
            Answer("FormZheKouRight", f => { Field<TextBox>(f, "txtUserName").Text = "9001"; Field<TextBox>(f, "txtPassWord").Text = "9999"; Call(f, "btnShouQuan_Click", null, EventArgs.Empty); });
            Option(OptionType.半价);
            DataRow line = One("SELECT * FROM OrderZhuoTaiDish WHERE OrderID = ?", OrderID);
            Assert.Equal(50m, Convert.ToDecimal(line["ZheKouParam"]));
            Assert.Equal(9m, Convert.ToDecimal(line["DishPaidMoney"]));
            Assert.Equal(9m, UI(() => F<JieSuanNewControl>("payC").ShiShou));
            Option(OptionType.取消半价);
            Assert.Equal(18m, UI(() => F<JieSuanNewControl>("payC").ShiShou));
        }

        [Fact]
        public void AnOrderDiscountIsRefusedForAWrongPasswordAndAppliedWhenAuthorised()
        {
            AddDish("牛肉面");
            AddDish("米饭");
            // Both answers are queued before the call. The authorisation dialog first gets the
            // wrong password, which raises the message checked below, and then the right one.
            Answer("FormZheKou", f => { Click(f.Controls.OfType<KeyBoardButton>().First(b => b.KeyUID == "zk-90")); Call(f, "btnOK_Click", null, EventArgs.Empty); });
            Answer("FormZheKouRight", f =>
            {
                Field<TextBox>(f, "txtUserName").Text = "9001";
                Field<TextBox>(f, "txtPassWord").Text = "1234";
                Call(f, "btnShouQuan_Click", null, EventArgs.Empty);
                Field<TextBox>(f, "txtPassWord").Text = "9999";
                Call(f, "btnShouQuan_Click", null, EventArgs.Empty);
            });
            // The discount step is started through the screen's handler, with the arguments 1 and
            // 0m.
            UI(() => Call(screen, "dish_onOrderZheKouProgress", 1, 0m));
            Assert.Contains("用户密码不正确！", Messages);
            Assert.Equal("zk-90", One("SELECT ZKID FROM OrderZheKou WHERE OrderID = ?", OrderID)[0]);
            Assert.Equal(18m, UI(() => F<JieSuanNewControl>("payC").ShiShou));
            Assert.Equal("九折", UI(() => F<JieSuanNewControl>("payC").ZheKouName));
        }

        /// <summary>
        /// Paying 1 against a bill of 20 is refused and the order stays open. After 50 is tendered,
        /// the change is 50 - 20 = 30 and card number 12 is entered. The order then moves to the
        /// His tables and the receipt reaches the printer.
        /// </summary>
        [Fact]
        public void CashBelowTheBillIsRefusedThenChangeIsShownAndTheOrderFinishedAndPrinted()
        {
            AddDish("牛肉面");
            AddDish("米饭");
            string orderID = OrderID, code = One("SELECT OrderCode FROM OrderInfo WHERE UID = ?", orderID)[0].ToString();
            Pay("1");
            UI(() => Click(F<JieSuanNewControl>("payC").Controls["btnXianJin"]));
            Assert.Contains("尚未付清账单，不能完成结算！", Messages);
            Assert.NotNull(One("SELECT * FROM OrderInfo WHERE UID = ?", orderID));

            string notice = null;
            Pay("50");
            Answer("FormEditNum", f => EditNum(f, "12"));
            Answer("FormNotice", f => { notice = f.Controls["labelMoney"].Text; f.Close(); });
            UI(() => Click(F<JieSuanNewControl>("payC").Controls["btnXianJin"]));
            Assert.Equal("30.00元", notice);
            Assert.Null(One("SELECT * FROM OrderInfo WHERE UID = ?", orderID));
            Assert.Equal("12号", One("SELECT TaiKaHao FROM HisOrderInfo WHERE UID = ?", orderID)[0]);
            DataRow cash = One("SELECT * FROM HisOrderJieSuan WHERE OrderID = ?", orderID);
            Assert.Equal(new[] { 50m, 20m, 30m }, new[] { cash["ShouDaoMoney"], cash["ShiShouMoney"], cash["ZhaoLingMoney"] }.Select(Convert.ToDecimal));
            Assert.NotEqual("", PrintedText(code, "12号"));
            Assert.Equal(0, Lines);
        }

        [Fact]
        public void AHeldOrderLeavesTheScreenAndIsRecalled()
        {
            AddDish("可乐");
            string orderID = OrderID;
            BottomControl bottom = F<BottomControl>("bottomC");
            // Holding the order marks it with Memo "G", clears the screen and counts one held
            // order.
            UI(() => Click(bottom.Controls["btnGuaDan"]));
            Assert.Equal("G", One("SELECT Memo FROM OrderInfo WHERE UID = ?", orderID)[0]);
            Assert.Equal(0, Lines);
            Assert.Equal(1, UI(() => ((KeyBoardButton)bottom.Controls["btnTiDan"]).TiDanCount));

            // The cell click on column 4, row 0 of the list picks the held order, which comes back
            // with its Memo emptied.
            Answer("FormList", f => Call(f, "dataGrid_CellClick", null, new DataGridViewCellEventArgs(4, 0)));
            UI(() => Click(bottom.Controls["btnTiDan"]));
            Assert.Equal(orderID, OrderID);
            Assert.Equal(1, Lines);
            Assert.Equal("", One("SELECT Memo FROM OrderInfo WHERE UID = ?", orderID)[0]);
        }

        [Fact]
        public void TheTableCardNumberIsSetAndAdvancesWithinItsMaximum()
        {
            // The dialog turns on auto-increment (setting "1") and sets the card to 5 and the
            // maximum to 6.
            Answer("FormZhuoTai", f =>
            {
                Call(f, "btnTaiKaHaoAutoIncreament_Click", null, EventArgs.Empty);
                Field<TextBox>(f, "txtZhuoTaiHao").Text = "5";
                Field<TextBox>(f, "txtMaxtaikahao").Text = "6";
                Call(f, "btnOK_Click", null, EventArgs.Empty);
            });
            Func<string> card = () => UI(() => ((KeyBoardButton)F<SelectDishesControl>("orderListC").Controls["btnZhuoTai"]).KeyName);
            UI(() => Click(F<SelectDishesControl>("orderListC").Controls["btnZhuoTai"]));
            Assert.Equal("5", card());
            Assert.Equal("1", Common.getLocalSettings("taikahaoautoincreament"));
            var names = new List<string>();
            // The first settled order takes 5 and the screen shows 6 next. The second takes 6, and
            // the card wraps back to 5 because 6 is the maximum.
            foreach (string next in new[] { "6", "5" })
            {
                AddDish("可乐");
                string orderID = OrderID;
                UI(() => Click(F<JieSuanNewControl>("payC").Controls["btnXianJin"]));
                names.Add(One("SELECT TaiKaHao FROM HisOrderInfo WHERE UID = ?", orderID)[0].ToString());
                Assert.Equal(next, card());
            }
            Assert.Equal(new[] { "5号", "6号" }, names);
        }

        [Fact]
        public void TheMemberCardAndMobilePayDialogsAskTheServer()
        {
            AddDish("牛肉面");
            string orderID = OrderID;
            Directory.CreateDirectory(Path.Combine(Server.DataDir, "member"));
            // The card file is written into the server's data folder before the member dialog asks
            // the server for card 8001.
            File.WriteAllText(Path.Combine(Server.DataDir, "member", "cards.json"), "[{\"mcardno\":\"8001\",\"mcardmemtruename\":\"王会员\",\"cardShowName\":\"金卡\",\"mcardifchongzhi\":true,\"mcardmoney\":100,"
                + "\"mcardifjifen\":false,\"mcardjifen\":0,\"mcardlevel\":1,\"mcardfpmoney\":0,\"mcardstorename\":\"本店\",\"couponcount\":0,\"mcardmemheadimg\":\"\",\"mcardzhekoutemid\":\"-1\",\"mcardmemberid\":\"m1\"}]");
            string holder = null;
            Answer("FormCardPay", f =>
            {
                Field<TextBox>(f, "txtCardNo").Text = "8001";
                Call(f, "btnOK_Click", null, EventArgs.Empty);
                holder = Field<Control>(f, "spName").Text;
                Call(f, "btnClose_Click", null, EventArgs.Empty);
            });
            UI(() => Click(F<JieSuanNewControl>("payC").Controls["btnHuiYuan"]));
            Assert.Equal("持卡人：王会员", holder);
            Assert.Contains(Server.Received, r => r.Contains("methodName=GetMemberCardInterface"));

            Directory.CreateDirectory(Path.Combine(Server.DataDir, "paycenter"));
            // The trade T-001 for 18 on this order is what the server's PayQuery answer finds. It
            // ends up in Memo3 of the payment row, and FormEditNum sets card 8 along the way.
            File.WriteAllText(Path.Combine(Server.DataDir, "paycenter", "trades.json"), "[{\"OutTradeNo\":\"T-001\",\"Money\":18,\"Refunded\":false,\"OrderID\":\"" + orderID + "\"}]");
            Answer("FormMobilePay", f => { Field<TextBox>(f, "txtNum").Text = "2888"; Call(f, "btnPay_Click", null, EventArgs.Empty); });
            Answer("FormEditNum", f => EditNum(f, "8"));
            UI(() => Click(F<JieSuanNewControl>("payC").Controls["btnZhifuBao"]));
            Assert.Contains(Server.Received, r => r.Contains("methodName=PayQuery") && r.Contains(orderID));
            DataRow paid = One("SELECT * FROM HisOrderJieSuan WHERE OrderID = ?", orderID);
            Assert.Equal("支付宝", paid["CWKMName"]);
            Assert.Equal("T-001", paid["Memo3"]);
        }

        [Fact]
        public void MyShiftListsTheSettledOrderAndReopensIt()
        {
            AddDish("米饭");
            string orderID = OrderID;
            Answer("FormEditNum", f => EditNum(f, "7"));
            UI(() => Click(F<JieSuanNewControl>("payC").Controls["btnXianJin"]));
            Assert.NotNull(One("SELECT * FROM HisOrderInfo WHERE UID = ?", orderID));

            // The shift list is searched by order code. listed records the card, the amount, and
            // whether labelSum counts every row of the grid.
            string code = One("SELECT OrderCode FROM HisOrderInfo WHERE UID = ?", orderID)[0].ToString(), listed = null;
            Answer("FormMyBanCi", f =>
            {
                DataGridView grid = (DataGridView)f.Controls["dataGrid"];
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == code);
                listed = row.Cells[1].Value + "," + row.Cells[2].Value + "," + f.Controls["labelSum"].Text.Contains("共" + grid.Rows.Count + "单");
                grid.CurrentCell = row.Cells[0];
                // Reopening the settled order brings it back into OrderInfo with FanJieSuanNum 1,
                // and the card shows "(反)".
                Call(f, "btnAction_Click", null, EventArgs.Empty);
            });
            UI(() => Click(Field<Control>(F<RightControl>("stateC"), "btnBanCi")));
            Assert.Equal("7号,2.00,True", listed);
            Assert.Equal(1, Convert.ToInt32(One("SELECT FanJieSuanNum FROM OrderInfo WHERE UID = ?", orderID)[0]));
            Assert.Equal(orderID, OrderID);
            Assert.Equal(1, Lines);
            Assert.Equal("7号(反)", UI(() => ((KeyBoardButton)F<SelectDishesControl>("orderListC").Controls["btnZhuoTai"]).KeyName));
        }
    }

    /// <summary>
    /// MainForm on its own thread, and the timer there that answers the dialogs the screen opens: message
    /// boxes are read and confirmed (OK / Yes), toasts read and closed, other dialogs handed to the next
    /// queued answer for their type.
    /// </summary>
    public class Window : IDisposable
    {
        public static MainForm Main;
        static Thread ui;
        /// <summary>
        /// Also the lock around Messages, since tests read and clear both.
        /// </summary>
        public static readonly Queue<KeyValuePair<string, Action<Form>>> Answers = new Queue<KeyValuePair<string, Action<Form>>>();
        public static readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Dialogs that have already been dispatched, so a dialog still visible on the next tick is
        /// not answered twice. They are kept until Dispose.
        /// </summary>
        static readonly HashSet<Form> Handled = new HashSet<Form>();

        public Window()
        {
            // Prepare must finish before MainForm is created.
            ShouYinTests.Prepare();
            var shown = new ManualResetEvent(false);
            ui = new Thread(() =>
            {
                Main = new MainForm();
                Main.Shown += (s, e) => shown.Set();
                // A WinForms timer created on this thread ticks on this thread, including while a
                // modal dialog pumps messages, which is how open dialogs get answered.
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) => AnswerDialogs();
                timer.Start();
                Application.Run(Main);
            }) { IsBackground = true };
            // WinForms needs an STA thread, and the apartment must be set before Start.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(shown.WaitOne(60000));
        }

        /// <summary>The dialogs are disposed on the window's thread before it closes, not left to finalizers.</summary>
        public void Dispose()
        {
            // The dialogs are disposed and the form closed on the window's thread. Closing Main
            // ends Application.Run, and Join waits up to 30 seconds for the thread to end.
            Main.Invoke(new Action(() =>
            {
                foreach (Form f in Handled) f.Dispose();
                Main.Close();
            }));
            ui.Join(30000);
        }

        public static T Field<T>(object target, string name)
        {
            // Walks up the base types, because a private field of a base class is not found on the
            // derived type. Throws MissingFieldException if no type has the field.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null) return (T)f.GetValue(target);
            }
            throw new MissingFieldException(name);
        }

        static void AnswerDialogs()
        {
            // ToList takes a snapshot, because answering a dialog closes forms and changes
            // OpenForms.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != Main && f.Visible && !Handled.Contains(f)).ToList())
            {
                if (f.GetType().Name == "MessageBoxForm")
                {
                    Handled.Add(f);
                    lock (Answers) Messages.Add(Field<string>(f, "msgbox_text"));
                    // Looks for a button whose text, with "&" removed, is OK, Yes, 确定 or 是. It is
                    // clicked after this tick returns, and the box is closed if no such button
                    // exists.
                    Button yes = f.Controls.OfType<Button>().FirstOrDefault(b => new[] { "OK", "Yes", "确定", "是" }.Contains(b.Text.Replace("&", "")));
                    Main.BeginInvoke(new Action(() => { if (yes != null) yes.PerformClick(); else f.Close(); }));
                }
                else if (f is MessageForm)
                {
                    Handled.Add(f);
                    lock (Answers) Messages.Add(((MessageForm)f).Message);
                    f.Close();
                }
                else
                {
                    KeyValuePair<string, Action<Form>> next;
                    lock (Answers)
                    {
                        // A dialog that does not match the queue head is left open, and a later
                        // tick tries again after its answer is queued.
                        if (Answers.Count == 0 || Answers.Peek().Key != f.GetType().Name) continue;
                        next = Answers.Dequeue();
                    }
                    Handled.Add(f);
                    // Run after this tick returns, so that the dialogs the answer opens get their ticks.
                    Main.BeginInvoke(new Action(() => next.Value(f)));
                }
            }
        }
    }
}
