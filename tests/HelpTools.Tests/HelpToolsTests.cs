/*
 * Exercises the HelpTools forms by creating them, setting their private controls through
 * reflection and clicking their buttons. It works against AlsaTec.exe.Config and CanYin.db in the
 * startup folder and a StubServer rooted in a fresh temporary folder. A WinForms timer started per
 * test closes every MessageBoxForm and records its text in boxes, so modal boxes never block a
 * test and their texts can be asserted in order. Rows are seeded and counted with direct SQLite
 * commands in Exec, and server data is planted as files under Server.DataDir.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using HelpTools;
using ICSharpCode.SharpZipLib.Zip;
using M1CardClient;
using Xunit;

// HelpTools runs from its own folder (cd bin && mono HelpTools.exe) and reads AlsaTec.exe.Config and
// CanYin.db (made by 001's SqlLiteHelper) there: here the test output folder, with defaulturl pointing at
// the server stand-in.
public class HelpToolsTests : IDisposable
{
    static readonly string Dir = Application.StartupPath;
    /// <summary>
    /// Type initialisation runs Start once, before the first constructor's Config call needs
    /// Server.Url.
    /// </summary>
    static readonly StubServer.Server Server = Start();
    readonly List<string> boxes = new List<string>();
    /// <summary>
    /// A WinForms timer ticks only while a message loop runs, which is exactly inside a modal box's
    /// loop or Compare's DoEvents.
    /// </summary>
    readonly Timer closer = new Timer { Interval = 50 };

    static StubServer.Server Start()
    {
        Environment.CurrentDirectory = Dir;
        foreach (string f in Directory.GetFiles(Dir, "CanYin.db*")) File.Delete(f);
        // The old database files are deleted first. Opening and closing one connection through
        // AlsaTec.SqlLiteHelper then comes before any Exec or form touches CanYin.db.
        AlsaTec.SqlLiteHelper.GetConnection().Close();
        // A GUID in "N" form (32 hex digits) gives each run its own empty server folder.
        return new StubServer.Server(Path.Combine(Path.GetTempPath(), "helptools-server-" + Guid.NewGuid().ToString("N"))).Start();
    }

    public HelpToolsTests()
    {
        // Every test starts with comparsionCnt 10. The comparison test lowers it to 1 for its
        // second pass.
        Config("10");
        // Closes each message box from inside its modal loop, keeping its text.
        closer.Tick += (s, e) =>
        {
            // ToList copies the matches first, because closing a form changes
            // Application.OpenForms during enumeration.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                // The box's text is read from its private msgbox_text field before it is closed.
                boxes.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                f.Close();
            }
        };
        closer.Start();
    }

    public void Dispose()
    {
        closer.Dispose();
        foreach (string d in new[] { "KX", "patches" })
            if (Directory.Exists(Path.Combine(Dir, d))) Directory.Delete(Path.Combine(Dir, d), true);
        // File.Delete does not throw when version.ini is absent, so tests that never create it
        // clean up without error.
        File.Delete(Path.Combine(Dir, "version.ini"));
    }

    static void Config(string comparsionCnt)
    {
        // defaulturl is the server URL with a trailing slash. appver starts at 1, which the Appver
        // test expects to see as index 0.
        File.WriteAllText(Path.Combine(Dir, "AlsaTec.exe.Config"), "<configuration><appSettings><add key=\"appver\" value=\"1\" />"
            + "<add key=\"deviceactor\" value=\"0\" /><add key=\"defaulturl\" value=\"" + Server.Url + "/\" />"
            + "<add key=\"comparsionCnt\" value=\"" + comparsionCnt + "\" /></appSettings></configuration>");
    }

    static T Field<T>(object o, string name)
    {
        // Finds public or private instance fields. A wrong name makes GetField return null and the
        // call throw.
        return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
    }

    static long Exec(string sql)
    {
        using (var conn = new SQLiteConnection("Data Source=" + Path.Combine(Dir, "CanYin.db")))
        {
            conn.Open();
            // An INSERT produces no result row, so ExecuteScalar's null is turned into 0.
            return Convert.ToInt64(new SQLiteCommand(sql, conn).ExecuteScalar() ?? 0L);
        }
    }

    [Fact]
    public void Appver_saves_the_chosen_version_in_AlsaTec_config()
    {
        using (var form = new FormAppver())
        {
            form.Show();
            var combo = Field<ComboBox>(form, "comAppver");
            Assert.Equal(0, combo.SelectedIndex);
            // Choosing index 2 must save appver "3", one above the index, just as the start value
            // 1 shows as index 0.
            combo.SelectedIndex = 2;
            Field<Button>(form, "btnOk").PerformClick();
        }
        var xml = new XmlDocument();
        xml.Load(Path.Combine(Dir, "AlsaTec.exe.Config"));
        Assert.Equal("3", xml.SelectSingleNode("//add[@key='appver']/@value").Value);
        Assert.Equal(new[] { "保存成功！" }, boxes);
    }

    [Fact]
    public void BaoBiao_lists_the_orders_the_server_deleted_and_removes_the_checked_ones()
    {
        // Store 5 in group 2, matching the GroupID and StoreID in the server orders below.
        Exec("INSERT INTO SysStoreInfo (UID, GroupID, Address, BankType, AddUser, UpdateUser, AddTime, UpdateTime) VALUES (5, 2, '', 0, '', '', '', '')");
        // o1 and o2 fall inside the March query range, and o3 falls in April.
        foreach (string o in new[] { "o1,2024-03-05", "o2,2024-03-06", "o3,2024-04-01" })
        {
            string[] v = o.Split(',');
            Exec("INSERT INTO HisOrderInfo (UID, AddTime) VALUES ('" + v[0] + "', '" + v[1] + " 12:00:00')");
            foreach (string t in new[] { "HisOrderZhuoTai", "HisOrderZhuoTaiDish", "HisOrderTuiCaiDish", "HisOrderZengSongDish", "HisOrderJieSuan", "HisOrderZheKou" })
                Exec("INSERT INTO " + t + " (UID, OrderID" + (t == "HisOrderZhuoTaiDish" ? ", UnitName, BatchID" : "") + ") VALUES ('" + t + v[0] + "', '" + v[0] + (t == "HisOrderZhuoTaiDish" ? "', '', '')" : "')"));
        }
        Directory.CreateDirectory(Path.Combine(Server.DataDir, "qiantaiweb"));
        // Doubled braces are literal braces for string.Format. {0} is StoreID, {1} is UID and {2}
        // is IsDel.
        string order = "{{\"GroupID\":2,\"StoreID\":{0},\"UID\":\"{1}\",\"OrderCode\":\"C{1}\",\"TotalPeopleNum\":2,\"OrderYuanShiMoney\":12.5,\"OrderShiJiMoney\":10.0,\"JieSuanTime\":\"2024-03-05 13:00\",\"IsDel\":{2}}}";
        // Only o1 is deleted, in store 5 and in March. o2 in store 5 is not deleted, o3 is outside
        // the range, and the deleted o2 belongs to store 6.
        File.WriteAllText(Path.Combine(Server.DataDir, "qiantaiweb", "HisOrderInfo.json"), "[" + string.Join(",",
            string.Format(order, 5, "o1", "true"), string.Format(order, 5, "o2", "false"), string.Format(order, 5, "o3", "true"), string.Format(order, 6, "o2", "true")) + "]");

        using (var form = new FormBaoBiao())
        {
            form.Show();
            Field<DateTimePicker>(form, "dt_Begin").Value = new DateTime(2024, 3, 1);
            Field<DateTimePicker>(form, "dt_End").Value = new DateTime(2024, 3, 31);
            Field<Button>(form, "btn_Query").PerformClick();
            var list = Field<ListView>(form, "listOrder");
            // Skipping the first sub-item, the next five must read UID, code, people and the two
            // amounts with two decimals, for o1 alone.
            Assert.Equal(new[] { "o1 Co1 2 12.50 10.00" }, list.Items.Cast<ListViewItem>().Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Take(5).Select(s => s.Text))));

            Field<Button>(form, "btn_Setup").PerformClick();
            Assert.Empty(list.Items);
        }
        Assert.Equal(new[] { "没有查询到任何数据", "设置成功！" }, boxes);
        // o1's child rows are gone in every table, while o2 and o3 keep one each.
        foreach (string t in new[] { "HisOrderZhuoTai", "HisOrderZhuoTaiDish", "HisOrderTuiCaiDish", "HisOrderZengSongDish", "HisOrderJieSuan", "HisOrderZheKou" })
            Assert.Equal(new long[] { 0, 1, 1 }, new[] { "o1", "o2", "o3" }.Select(o => Exec("SELECT COUNT(*) FROM " + t + " WHERE OrderID = '" + o + "'")));
        Assert.Equal(2L, Exec("SELECT COUNT(*) FROM HisOrderInfo WHERE UID IN ('o1', 'o2', 'o3')"));
    }

    /// <summary>Runs the comparison as the form does on Load, until its last message.</summary>
    void Compare()
    {
        using (var form = new FormComparsionFile())
        {
            form.Show();
            // Pumps messages every 50 ms, up to 200 times (about 10 seconds), until the first box
            // text is recorded.
            for (int i = 0; i < 200 && boxes.Count == 0; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
        }
    }

    [Fact]
    public void ComparsionFile_restores_missing_files_one_by_one_or_from_soft_zip_past_comparsionCnt()
    {
        string soft = Path.Combine(Server.DataDir, "qiantaiweb", "ClientFile", "soft");
        Directory.CreateDirectory(Path.Combine(soft, "KX"));
        Directory.CreateDirectory(Path.Combine(soft, "patches"));
        File.WriteAllText(Path.Combine(soft, "KX", "atcy.ini"), "[PlayPic]");
        File.WriteAllText(Path.Combine(soft, "patches", "StandardData.xml"), "<Tables />");
        File.WriteAllText(Path.Combine(soft, "version.ini"), "server");
        // Zips the soft folder recursively into soft.zip beside it, under ClientFile on the
        // server.
        new FastZip().CreateZip(Path.Combine(soft, "..", "soft.zip"), soft, true, null);
        // The local version.ini differs from the server's. Which text survives shows whether the
        // zip was used.
        File.WriteAllText(Path.Combine(Dir, "version.ini"), "local");

        Compare();
        Assert.Equal(new[] { "恢复成功！" }, boxes);
        Assert.Equal("[PlayPic]", File.ReadAllText(Path.Combine(Dir, "KX", "atcy.ini")));
        Assert.Equal("<Tables />", File.ReadAllText(Path.Combine(Dir, "patches", "StandardData.xml")));
        Assert.Equal("local", File.ReadAllText(Path.Combine(Dir, "version.ini")));
        // With comparsionCnt 10, the two missing items are fetched one by one: version.ini stays
        // local and soft.zip is never requested.
        Assert.DoesNotContain(Server.Received, r => r.EndsWith("soft.zip"));

        Directory.Delete(Path.Combine(Dir, "KX"), true);
        File.Delete(Path.Combine(Dir, "patches", "StandardData.xml"));
        // Two files are now missing against a count of 1, so this pass restores from soft.zip.
        // version.ini takes the server text and no soft.zip is left in Dir.
        Config("1");
        boxes.Clear();
        Compare();
        Assert.Equal(new[] { "恢复成功！" }, boxes);
        Assert.Equal("[PlayPic]", File.ReadAllText(Path.Combine(Dir, "KX", "atcy.ini")));
        Assert.Equal("<Tables />", File.ReadAllText(Path.Combine(Dir, "patches", "StandardData.xml")));
        Assert.Equal("server", File.ReadAllText(Path.Combine(Dir, "version.ini")));
        Assert.False(File.Exists(Path.Combine(Dir, "soft.zip")));
    }

    [Fact]
    public void LoadKey_opened_from_the_main_window_enters_the_16_sector_keys()
    {
        using (var mdi = new MDIParent())
        {
            mdi.Show();
            // The menu opens FormLoadKey as the MDI parent's only FormLoadKey child.
            Field<ToolStripMenuItem>(mdi, "menuLoadKey").PerformClick();
            FormLoadKey form = mdi.MdiChildren.OfType<FormLoadKey>().Single();
            Field<TextBox>(form, "txtSec3").Text = "a0a1a2a3a4a5";
            Field<CheckBox>(form, "checkHex15").Checked = false;
            Field<Button>(form, "btnOk").PerformClick();

            var keys = mdi.m1Card.secKeyList;
            Assert.Equal(16, keys.Count);
            Assert.Equal("a0a1a2a3a4a5", keys[3].key);
            // Sectors left untouched keep the key ffffffffffff, and only sector 3 takes the typed
            // key.
            Assert.Equal(new[] { "ffffffffffff", "ffffffffffff", "ffffffffffff" }, new[] { keys[0].key, keys[2].key, keys[15].key });
            // Sector 14 keeps IsHex true. Unchecking checkHex15 sets sector 15 to false.
            Assert.Equal(new[] { true, false }, new[] { keys[14].IsHex, keys[15].IsHex });
            Assert.Equal(new[] { "加载密码成功" }, boxes);
        }
    }
}
