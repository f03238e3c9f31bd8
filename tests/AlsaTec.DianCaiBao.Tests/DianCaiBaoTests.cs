/*
 * Exercises the wireless ordering service end to end against a freshly built SQLite database. The
 * shared Shop fixture seeds one floor, thirteen tables A001 to A013, two dishes, a sold-out limit,
 * one user and the payment and reason dictionaries, then creates a single frmDianCaiBao. Each test
 * writes request lines through Shop.Ask and asserts on the answer text or on the rows the service
 * left behind. All tests share that one database, so each test opens its own table codes, and any
 * count of open tables is read live. Tests that change the diancaibao or autokaitai settings
 * restore them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using AlsaTec;
using AlsaTec.DianCaiBao;
using Xunit;

// The wireless ordering service: the bridge program writes a request to TXT\T<n>.TXT and signals code n;
// WndProc hands the file to frmDianCaiBao.getHandler, which routes it by its first word (KYJ models: by
// the JSON field LXM) and writes the answer to TXT\R<n>.TXT. The bridge and window messages between
// processes do not exist here, so the tests write the request file and call that same method.
public class DianCaiBaoTests : IClassFixture<DianCaiBaoTests.Shop>
{
    /// <summary>
    /// Created once for the test class through IClassFixture, so its database and open tables carry
    /// over from one test to the next.
    /// </summary>
    public class Shop
    {
        public readonly string Dir = Application.StartupPath;
        public readonly frmDianCaiBao Form;

        public Shop()
        {
            Directory.SetCurrentDirectory(Dir);   // Settings reads AlsaTec.exe.Config from the current folder
            // Every CanYin.db* file is removed before the first connection, so the schema is
            // rebuilt from nothing and no orders from an earlier run remain.
            foreach (string f in Directory.GetFiles(Dir, "CanYin.db*")) File.Delete(f);
            // Both the request files and the answer files go in this folder, so it must exist
            // before the first Ask.
            Directory.CreateDirectory(Path.Combine(Dir, "TXT"));
            SqlLiteHelper.GetConnection().Close();   // builds the schema
            // An empty model selects the default terminal protocol. With autokaitai at 0, a KYJ
            // order for an unopened table is refused, which the KYJ test relies on before it
            // switches the setting on.
            Common.setLocalSettingsString("diancaibao", "");
            Common.setLocalSettingsString("autokaitai", "0");
            Insert("BaseTingMianLouCeng", new { UID = "F1", TMLCName = "大厅", IsEnable = 1 });
            // The table-summary assertion computes free tables as 13 minus the open count, so it
            // depends on exactly these thirteen codes.
            foreach (string code in new[] { "A001", "A002", "A003", "A004", "A005", "A006", "A007", "A008", "A009", "A010", "A011", "A012", "A013" })
                Insert("BaseZhuoTai", new { UID = "Z" + code, ZTCode = code, ZTName = "桌" + code, TMLCID = "F1", MaxPeopleNum = 6 });
            Insert("BaseDishType", new { UID = "T1", TypeCode = "01", TypeName = "热菜" });
            Insert("BaseDish", new { UID = "D1", TypeID = "T1", DishCode = "00101", DishName = "宫保鸡丁", UnitID = "U", UnitName = "份", SalePrice = 20, MemberPrice = 18, WebPrice = 20 });
            Insert("BaseDish", new { UID = "D2", TypeID = "T1", DishCode = "00102", DishName = "米饭", UnitID = "U", UnitName = "碗", SalePrice = 2, MemberPrice = 2, WebPrice = 2 });
            // The limit window runs from an hour before to an hour after setup, so dish 00102
            // counts as limited to 5 throughout the run.
            Insert("OrderGuQing", new { UID = "G1", DishID = "D2", DishNumber = 5, GQStartTime = DateTime.Now.AddHours(-1).ToString("yyyy-MM-ddTHH:mm:ss"), GQEndTime = DateTime.Now.AddHours(1).ToString("yyyy-MM-ddTHH:mm:ss") });
            // The terminal logs in with MACBind 1001 and the plain password 123. The discount test
            // relies on these limits: a 70% discount is refused against ZheKouBiLi 80, and a
            // waiver of 60 is refused against YouMian 50.
            Insert("SysGroupUser", new { UID = "U1", GroupID = 1, StoreID = 1, UserID = "u1", TrueName = "张三", Password = RSAEncrypt.EncryptString("123"), MACBind = "1001", IsManager = 1, IsEnable = 1, YouMian = 50, ZheKouBiLi = 80, YouMianBiLi = 100 });
            Insert("BaseCanBie", new { UID = "C1", SeqID = 1, CBName = "全天", StartTime = "00:00:00", EndTime = "23:59:59", IsEnable = 1 });
            Insert("BaseCaiWuKeMu", new { UID = "K1", CWKMName = "现金", CWKMCode = "01", IsEnable = 1, IfShiShou = 1 });
            Insert("BaseCaiWuKeMu", new { UID = "K2", CWKMName = "会员卡", CWKMCode = "02", IsEnable = 1, IfShiShou = 1 });
            // This reason row is what the return-dish test finds stored as TuiCaiDesc, and it is
            // what 退菜理由表.TXT lists.
            Insert("BaseDictionary", new { UID = "R1", DicType = "2", DicName = "上错菜" });
            Insert("SysStoreInfo", new { UID = 1, StoreName = "一号店", Address = "中山路1号", Telephone = "12345678", AddTime = "2024-01-01T00:00:00", UpdateTime = "2024-01-01T00:00:00" });
            // The form is built last, after the settings and seed rows it may read already exist.
            Form = new frmDianCaiBao();
        }

        /// <summary>Inserts a row; the columns that must not be empty and are not given get 0, '' or now.</summary>
        public void Insert(string table, object row)
        {
            // Each property of the anonymous object becomes a column name mapped to its value.
            var values = row.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(row));
            using (var conn = SqlLiteHelper.GetConnection())
            {
                var info = new DataTable();
                var cmd = conn.CreateCommand();
                // table_info returns one row per column, with name, type, notnull and dflt_value,
                // which the loop below uses to fill in required columns.
                cmd.CommandText = "PRAGMA table_info(" + table + ")";
                info.Load(cmd.ExecuteReader());
                foreach (DataRow c in info.Rows)
                {
                    string name = c["name"].ToString(), type = c["type"].ToString().ToUpper();
                    // A column is filled only if it was not supplied, is NOT NULL, and has no
                    // default. A type containing DATE gets the current time, one containing CHAR
                    // (such as NVARCHAR) gets '', and any other type gets 0.
                    if (!values.ContainsKey(name) && c["notnull"].ToString() == "1" && c["dflt_value"] is DBNull)
                        values[name] = type.Contains("DATE") ? DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") : type.Contains("CHAR") ? "" : (object)0;
                }
                cmd = conn.CreateCommand();
                // Table and column names are concatenated into the SQL, while the values go in as
                // parameters, so only literal table names from this file are passed in.
                cmd.CommandText = "INSERT INTO " + table + " (" + string.Join(",", values.Keys) + ") VALUES (" + string.Join(",", values.Keys.Select(k => "@" + k)) + ")";
                foreach (var v in values)
                {
                    var p = cmd.CreateParameter();
                    p.ParameterName = "@" + v.Key;
                    p.Value = v.Value;
                    cmd.Parameters.Add(p);
                }
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>Writes TXT\T{n}.TXT, runs it as WndProc does for code n and returns the answer file's text.</summary>
        public string Ask(int n, params string[] lines)
        {
            string path = Path.Combine(Dir, "TXT", "T" + n + ".TXT");
            // Lines are joined with a bare \n and written in GB2312, the encoding also used to
            // read the answer back.
            File.WriteAllText(path, string.Join("\n", lines), Encoding.GetEncoding("GB2312"));
            // getHandler is private, so reflection calls it with the same backslash path and code
            // that WndProc would pass. The handler it returns names the answer file.
            var handler = (IDianCaiBaoHandler)typeof(frmDianCaiBao).GetMethod("getHandler", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Form, new object[] { Application.StartupPath + "\\TXT\\T" + n + ".TXT", n });
            // CRLF line ends are turned into \n so the expected strings in the tests need not
            // depend on the platform's newline.
            return File.ReadAllText(handler.ResponseFile, Encoding.GetEncoding("GB2312")).Replace(Environment.NewLine, "\n");
        }
    }

    readonly Shop shop;
    public DianCaiBaoTests(Shop shop) { this.shop = shop; }

    /// <summary>A table the service wrote into TXT\, with its line ends as "\n".</summary>
    string Txt(string name) { return File.ReadAllText(Path.Combine(shop.Dir, "TXT", name), Encoding.GetEncoding("GB2312")).Replace(Environment.NewLine, "\n"); }

    static DataTable Query(string sql) { return DataManager.Instance.executeQueryReturnTable(sql, null); }

    /// <summary>A fixed-width line: pairs of byte position and text.</summary>
    static string Line(params object[] fields)
    {
        // Builds an 80-character line of spaces, copies each text to its given column, then trims
        // the trailing spaces. For example, Line(0, "A001", 8, "00101", 14, "2") gives "A001
        // 00101 2".
        var chars = new char[80];
        for (int i = 0; i < chars.Length; i++) chars[i] = ' ';
        for (int i = 0; i < fields.Length; i += 2)
            ((string)fields[i + 1]).CopyTo(0, chars, (int)fields[i], ((string)fields[i + 1]).Length);
        return new string(chars).TrimEnd();
    }

    /// <summary>
    /// A successful login ends with result 1 followed by the user's TrueName. The terminal number
    /// is the second word of the first line.
    /// </summary>
    void Login(string terminal) { Assert.EndsWith("1 张三", shop.Ask(1, "DL " + terminal, "0 1001 123")); }

    /// <summary>Opens the table and sends two portions of dish 00101 under the given sequence number.</summary>
    string OpenAndOrder(string table, string seq)
    {
        Login("01");
        Assert.Contains("开餐台成功", shop.Ask(2, "KT 01", table + " 2"));
        // The second line carries the table and the sequence number, and the third line is the
        // fixed-width dish line with quantity 2.
        return shop.Ask(3, "DC 01", table + " " + seq, Line(0, table, 8, "00101", 14, "2"));
    }

    /// <summary>
    /// Open-table rows reference the seeded table UID, which is "Z" plus the code. Rows[0] throws
    /// if the table is not open.
    /// </summary>
    static string OrderOf(string table) { return Query("SELECT OrderID FROM OrderZhuoTai WHERE ZhuoTaiID = 'Z" + table + "'").Rows[0][0].ToString(); }

    [Fact]
    public void Login_refuses_a_wrong_password_and_serves_no_request_before_it()
    {
        // Terminal 09 is used only in this test, so it starts logged out, and the unknown table is
        // checked only after login succeeds.
        Assert.Equal("DL 09\n0 用户名或密码错误", shop.Ask(1, "DL 09", "0 1001 999"));
        Assert.EndsWith("请先登录!", shop.Ask(2, "KT 09", "A010 2"));
        Login("09");
        Assert.Equal("KT 09\nA999是无效的桌台", shop.Ask(2, "KT 09", "A999 2"));
    }

    [Fact]
    public void Open_table_and_send_dishes_refuse_a_second_open_and_a_repeated_sequence_number()
    {
        Assert.Equal("DC 01\n点菜成功！", OpenAndOrder("A001", "00000001"));
        Assert.Contains("开台失败:桌台已开", shop.Ask(2, "KT 01", "A001 2"));
        // Resending the same sequence number still answers success, but the row check below shows
        // nothing is added: one row with DishNum 2.
        Assert.Equal("DC 01\n点菜成功！", shop.Ask(3, "DC 01", "A001 00000001", Line(0, "A001", 8, "00101", 14, "2")));
        DataTable dishes = Query("SELECT DishName, DishNum, DishPrice FROM OrderZhuoTaiDish WHERE OrderID = '" + OrderOf("A001") + "'");
        Assert.Equal(1, dishes.Rows.Count);
        Assert.Equal("宫保鸡丁", dishes.Rows[0]["DishName"]);
        Assert.Equal(2m, Convert.ToDecimal(dishes.Rows[0]["DishNum"]));
        // A011 is never opened by any test, so it serves as the always-free table here and in the
        // queries test.
        Assert.Equal("DC 01\n桌台未开，请先开台!", shop.Ask(3, "DC 01", "A011 00000002", Line(0, "A011", 8, "00101", 14, "1")));
    }

    [Fact]
    public void Return_a_dish_lowers_the_count_and_records_it_once()
    {
        OpenAndOrder("A002", "00000011");
        // Columns 0, 8, 19, 33 and 52 carry the table, dish, quantity, a further field and a new
        // sequence number. The same line is sent twice below.
        string tc = Line(0, "A002", 8, "00101", 19, "1", 33, "1", 52, "00000012");
        Assert.Equal("TC 01\n成功退单宫保鸡丁1份！", shop.Ask(4, "TC 01", tc));
        // The repeat gets a different reply text, and the single OrderTuiCaiDish row below shows
        // it was not booked again.
        Assert.Equal("TC 01\n退单成功！", shop.Ask(4, "TC 01", tc));
        string order = OrderOf("A002");
        // Two portions minus the one returned leaves 1.
        Assert.Equal(1m, Convert.ToDecimal(Query("SELECT DishNum FROM OrderZhuoTaiDish WHERE OrderID = '" + order + "'").Rows[0][0]));
        DataTable back = Query("SELECT TuiCaiDesc FROM OrderTuiCaiDish WHERE OrderID = '" + order + "'");
        Assert.Equal(1, back.Rows.Count);
        Assert.Equal("上错菜", back.Rows[0][0]);
    }

    [Fact]
    public void Change_table_moves_the_guests_but_not_onto_an_open_table()
    {
        OpenAndOrder("A003", "00000021");
        OpenAndOrder("A004", "00000022");
        // A move onto a table that is already open is refused, and A003 keeps its order.
        Assert.Equal("HT 01\n换台失败:A004桌台已开", shop.Ask(5, "HT 01", "A003 A004"));
        string order = OrderOf("A003");
        Assert.Equal("HT 01\n换台成功！A003台客人已经换到A005台！", shop.Ask(5, "HT 01", "A003 A005"));
        // The same OrderID now hangs on A005, and A003 no longer has an open-table row.
        Assert.Equal(order, OrderOf("A005"));
        Assert.Equal(0, Query("SELECT UID FROM OrderZhuoTai WHERE ZhuoTaiID = 'ZA003'").Rows.Count);
    }

    [Fact]
    public void Rush_marks_the_table_s_dishes_and_table_queries_report_open_and_free_tables()
    {
        OpenAndOrder("A006", "00000031");
        Assert.StartsWith("ZZCC 01\nA006催菜成功！", shop.Ask(6, "ZZCC 01", "A006"));
        Assert.StartsWith("CPCC 01\nA006催菜成功！", shop.Ask(6, "CPCC 01", "A006 00101"));
        string order = OrderOf("A006");
        Assert.Equal("催", Query("SELECT DishStatusDesc FROM OrderZhuoTaiDish WHERE OrderID = '" + order + "'").Rows[0][0]);
        // The whole-table rush and the single-dish rush each write one 催 notice, so there are 2
        // records.
        Assert.Equal(2, Query("SELECT Notice FROM OrderDishNoticeRecords WHERE Notice = '催' AND OrderID = '" + order + "'").Rows.Count);

        Assert.Equal("THKX 01\n桌A006已开台", shop.Ask(7, "THKX 01", "A006"));
        Assert.Equal("THKX 01\n桌A011未开台", shop.Ask(7, "THKX 01", "A011"));
        // Other tests leave their tables open, so the count is read rather than fixed. For
        // example, with 8 open tables the summary reads 空闲桌台：5.
        int open = Query("SELECT UID FROM OrderZhuoTai").Rows.Count;
        string kxhz = shop.Ask(7, "KXHZ 01", "");
        Assert.Contains("空闲桌台：" + (13 - open) + "\n已开桌台：" + open + "\n", kxhz);
        // Each free table is listed as its name, padding, then 空闲 and its maximum of 6 people.
        // Open tables such as A006 are left out.
        Assert.Contains("\n桌A011" + new string(' ', 7) + " 空闲6\n", kxhz);
        Assert.DoesNotContain("桌A006", kxhz);
        Assert.Contains("\nA006开台" + new string(' ', 7) + "6      \n", shop.Ask(8, "ZZSX 01", ""));
    }

    [Fact]
    public void Bill_query_lists_the_dishes_and_rewrites_the_sold_out_file()
    {
        OpenAndOrder("A007", "00000041");
        // 2 × 20 = 40 with no discount, so the original and discounted totals are both 40.00.
        Assert.Equal("ZDCX 01\n总计1道菜,原价40.00元,优惠价40.00元\n宫保鸡丁" + new string(' ', 9) + "2份\n", shop.Ask(1, "ZDCX 01", "A007"));
        // The bill query also rewrites the sold-out file, which lists 00102 with its limit of 5.
        Assert.Equal("00102限量出售" + new string(' ', 12) + "5     \n", Txt("沽清表.TXT"));
    }

    [Fact]
    public void Discount_within_the_user_s_rights_is_stored_on_the_order_and_beyond_them_refused()
    {
        OpenAndOrder("A008", "00000051");
        // The discount goes at column 20 and the waiver amount at column 14.
        Assert.Equal("ZDZ 01\n折扣权限不够", shop.Ask(2, "ZDZ 01", Line(0, "A008", 14, "0", 20, "70")));
        Assert.Equal("ZDZ 01\n优免权限不够", shop.Ask(2, "ZDZ 01", Line(0, "A008", 14, "60", 20, "90")));
        Assert.Equal("ZDZ 01\n桌A008折扣成功(90%)", shop.Ask(2, "ZDZ 01", Line(0, "A008", 14, "5", 20, "90")));
        string order = OrderOf("A008");
        // The accepted 90% is stored on the order's discount row, and the waiver of 5 on
        // OrderInfo.
        Assert.Equal(90m, Convert.ToDecimal(Query("SELECT ZKZiDingYi FROM OrderZheKou WHERE OrderID = '" + order + "'").Rows[0][0]));
        Assert.Equal(5m, Convert.ToDecimal(Query("SELECT OrderYouMianMoney FROM OrderInfo WHERE UID = '" + order + "'").Rows[0][0]));
    }

    [Fact]
    public void Print_slips_and_settle_steps_take_the_amount_owed_and_the_cash_payment()
    {
        OpenAndOrder("A009", "00000061");
        Assert.Equal("DXFD 01\n消费单打印成功！", shop.Ask(3, "DXFD 01", "A009"));
        Assert.Equal("DYDC 01\n消费单打印成功！", shop.Ask(3, "DYDC 01", "A009"));
        Assert.Equal("DJZD 01\n对帐单打印成功！", shop.Ask(3, "DJZD 01", "A009"));
        Assert.Equal("DJZD 01\n桌台未开，打印失败！", shop.Ask(3, "DJZD 01", "A011"));

        // The first-step commands answer Y, the table padded to 8 characters, and the amount owed.
        // WJZ1 pads two characters further.
        Assert.Equal("XJZ1 01\nYA009   40    ", shop.Ask(4, "XJZ1 01", "A009"));
        Assert.Equal("HJZ1 01\nYA009   40    ", shop.Ask(4, "HJZ1 01", "A009"));
        Assert.Equal("WJZ1 01\nYA009   40      ", shop.Ask(4, "WJZ1 01", "A009"));
        // The field at column 8 names a discount, and 99 matches none.
        Assert.Equal("XJZ1 01\n未找到指定优惠", shop.Ask(4, "XJZ1 01", Line(0, "A009", 8, "99")));
        string order = OrderOf("A009");
        // After this first settlement the amount owed drops from 40 to 10, and BAK3 holds the 30
        // that was booked. The table stays open.
        Assert.Equal("XJZ2 01\nA009台结账成功", shop.Ask(5, "XJZ2 01", Line(0, "A009", 8, "30", 15, "50", 22, "20")));
        Assert.Equal("XJZ1 01\nYA009   10    ", shop.Ask(4, "XJZ1 01", "A009"));
        Assert.Equal(30m, Convert.ToDecimal(Query("SELECT BAK3 FROM OrderInfo WHERE UID = '" + order + "'").Rows[0][0]));
        // Settling the remaining 10 closes the table: its open-table row disappears and the order
        // moves into HisOrderInfo.
        Assert.Equal("XJZ2 01\nA009台结账成功", shop.Ask(5, "XJZ2 01", Line(0, "A009", 8, "10", 15, "10", 22, "0")));
        Assert.Equal(0, Query("SELECT UID FROM OrderZhuoTai WHERE ZhuoTaiID = 'ZA009'").Rows.Count);
        Assert.Equal(1, Query("SELECT UID FROM HisOrderInfo WHERE UID = '" + order + "'").Rows.Count);
    }

    // The member server is asked only by a client logged in online (Common.GetHttp with cookie); the
    // service process has no page login, so the card payment is refused and nothing is booked.
    [Fact]
    public void Member_card_settlement_is_refused_without_an_online_login()
    {
        OpenAndOrder("A012", "00000071");
        Assert.Equal("HJZ2 01\nA012台结账失败", shop.Ask(6, "HJZ2 01", Line(0, "A012", 8, "10", 15, "8888")));
        Assert.Equal(0, Query("SELECT UID FROM OrderJieSuan WHERE OrderID = '" + OrderOf("A012") + "'").Rows.Count);
    }

    [Fact]
    public void Unsupported_and_unknown_commands_answer_that_the_function_is_not_supported()
    {
        // Each listed command, and the unknown ABCD, gets the same refusal text regardless of its
        // body.
        foreach (string cmd in new[] { "BT", "CT", "CLCC", "GQLB", "GT", "LBKX", "LSC", "THYD", "WJZ2", "XGTT", "YDDD", "YDHZ", "ZC", "ZLQR", "ABCD" })
            Assert.Equal(cmd + " 01\n不支持此功能", shop.Ask(7, cmd + " 01", "A001"));
        // The file is deleted first, so the Exists check proves DX itself writes DX.TXT even
        // though it answers 不支持此功能.
        File.Delete(Path.Combine(shop.Dir, "TXT", "DX.TXT"));
        Assert.Equal("XGMM 01\n0 不支持在点菜宝上修改密码", shop.Ask(7, "XGMM 01", "0 1001 123 456"));
        Assert.Equal("DX 01\n不支持此功能", shop.Ask(7, "DX 01", ""));
        Assert.True(File.Exists(Path.Combine(shop.Dir, "TXT", "DX.TXT")));
        // Under the BL model the settlement commands are refused. The setting is global, so
        // finally restores the default for the other tests.
        Common.setLocalSettingsString("diancaibao", "BL");
        try
        {
            Login("01");
            foreach (string cmd in new[] { "XJZ1", "HJZ1", "XJZ2", "HJZ2", "WJZ1" })
                Assert.Equal(cmd + " 01\n不支持此功能", shop.Ask(7, cmd + " 01", Line(0, "A001", 8, "1", 15, "1")));
        }
        finally { Common.setLocalSettingsString("diancaibao", ""); }
    }

    [Fact]
    public void Kyj_terminal_logs_in_sends_an_order_once_and_logs_out()
    {
        // Under KYJ the request is a single JSON object routed by LXM. The reply is JSON too, so
        // the assertions check fragments.
        Common.setLocalSettingsString("diancaibao", "KYJ");
        try
        {
            // A wrong password yields HFZT 0, and the correct one below returns the user's name
            // padded.
            Assert.Contains("\"HFZT\":\"0\"", shop.Ask(1, "{\"LXM\":\"DL\",\"USER\":\"1001\",\"PW\":\"999\",\"IP\":\"10.0.0.5\"}"));
            Assert.Contains("\"XDJGMC\":\"张三    \"", shop.Ask(1, "{\"LXM\":\"DL\",\"USER\":\"1001\",\"PW\":\"123\",\"IP\":\"10.0.0.5\"}"));
            string xf = "{\"LXM\":\"XF\",\"IP\":\"10.0.0.5\",\"Time\":\"120000\",\"Trade\":\"1\",\"CardNum\":\"41303130\",\"Menu\":[{\"CPID\":\"1\",\"CPNum\":\"E00101\"},{\"CPID\":\"2\",\"CPNum\":\"E00101\"}]}";
            // The table from CardNum is not open and autokaitai is 0, so the order is refused.
            // With autokaitai at 1 the same request opens the table and books.
            Assert.Contains("\"ResultDesc\":\"请先开台！\"", shop.Ask(2, xf));
            Common.setLocalSettingsString("autokaitai", "1");
            Assert.Contains("\"Result\":\"1\"", shop.Ask(2, xf));
            // A resend with the same Time and Trade is recognised as a duplicate.
            Assert.Contains("\"ResultDesc\":\"流水号重复！\"", shop.Ask(2, xf));
            // Both menu entries carry dish 00101 and land as one row with DishNum 2.
            Assert.Equal(2m, Convert.ToDecimal(Query("SELECT DishNum FROM OrderZhuoTaiDish WHERE OrderID = '" + OrderOf("A010") + "'").Rows[0][0]));
            Assert.Contains("\"returnMsg\":\"暂不支持\"", shop.Ask(3, "{\"LXM\":\"YECX\",\"IP\":\"10.0.0.5\"}"));
            // DC with the user logs the terminal out, after which XF asks for a login again.
            Assert.Contains("\"XDJGMC\":\"登出成功\"", shop.Ask(4, "{\"LXM\":\"DC\",\"USER\":\"1001\",\"IP\":\"10.0.0.5\"}"));
            Assert.Contains("\"ResultDesc\":\"请先登录！\"", shop.Ask(2, xf));

            // the customer-display model finds the table from the IC card bound to it (桌台卡设置)
            Common.setLocalSettingsString("diancaibao", "KYJHX");
            // The card table must exist before C0013 can be bound to table ZA013, from which KYJHX
            // resolves the table.
            ZhuoTaiCardHandler.CreateZTCard();
            Assert.True(ZhuoTaiCardHandler.InsertZhuoTaiCard("C0013", "ZA013"));
            Assert.Contains("\"HFZT\":\"1\"", shop.Ask(1, "{\"LXM\":\"DL\",\"USER\":\"1001\",\"PW\":\"123\",\"IP\":\"10.0.0.5\"}"));
            // WTNM 3 becomes DishNum 3, and WFlag 02 is stored as the status 加急, as the assertions
            // below check.
            string xfhx = shop.Ask(2, "{\"LXM\":\"XF\",\"IP\":\"10.0.0.5\",\"Time\":\"120500\",\"Trade\":\"1\",\"CardNum\":\"C0013\",\"Menu\":[{\"CPID\":\"1\",\"CPNum\":\"E00101\",\"WTNM\":\"3\",\"COOK\":[],\"WFlag\":\"02\"}]}");
            Assert.Contains("\"success\":\"1\"", xfhx);
            Assert.Contains("\"zhuotaiName\":\"桌A013\"", xfhx);
            DataRow dish = Query("SELECT DishNum, DishStatusDesc FROM OrderZhuoTaiDish WHERE OrderID = '" + OrderOf("A013") + "'").Rows[0];
            Assert.Equal(3m, Convert.ToDecimal(dish["DishNum"]));
            Assert.Equal("加急", dish["DishStatusDesc"]);
        }
        finally
        {
            Common.setLocalSettingsString("diancaibao", "");
            Common.setLocalSettingsString("autokaitai", "0");
        }
    }

    [Fact]
    public void Generate_data_writes_the_tables_the_terminals_download()
    {
        // The factory chooses the generator by the current diancaibao model, so an empty setting
        // writes the default layout.
        DianCaiBaoDataGeneratorFactory.GetGenerator().GenerateBaseData();
        string[] dishes = Txt("菜品表.TXT").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(2, dishes.Length);
        // code, type code, name in 20 bytes, the price right-aligned in 9 (left out by the SQLite stand-in,
        // which reads REAL columns as float), both unit fields, the class flag
        Assert.StartsWith("0010101宫保鸡丁" + new string(' ', 12), dishes[0]);
        Assert.Contains("份  份  0", dishes[0]);
        // The type code followed by the type name padded to fixed width.
        Assert.Equal("01热菜      \n", Txt("菜品类别表.TXT"));
        Assert.Equal("01 上错菜" + new string(' ', 14) + "\n", Txt("退菜理由表.TXT"));
        // Each table code followed by its padded name. A001 comes first among the thirteen tables.
        Assert.StartsWith("A001 桌A001    \n", Txt("包房名称表.TXT"));

        // The KYJ generator overwrites 菜品表.TXT in its own layout, which includes the price written
        // as 2000.
        Common.setLocalSettingsString("diancaibao", "KYJ");
        try { DianCaiBaoDataGeneratorFactory.GetGenerator().GenerateBaseData(); }
        finally { Common.setLocalSettingsString("diancaibao", ""); }
        Assert.StartsWith("0001010001宫保鸡丁" + new string(' ', 12) + "2000  份", Txt("菜品表.TXT").Split('\n')[0]);
        Assert.Equal("21500000", Txt("管理员密码.TXT"));
        Assert.StartsWith("一号店", Txt("用户信息.TXT"));
    }
}
