/*
 * Drives the device jobs through the page bridge, with a form standing in for the main window, and
 * checks what reaches the pages, what bytes go to serial ports and what files are written. What
 * reaches the pages is recorded as javascript: URLs and error messages. The Shop fixture is built
 * once for the class: it creates the window handle and installs the form as FormExt.Instance.
 * Outside a child runner it also wipes and seeds the database with one dish, one order line, one
 * settlement and one order. Each test writes the local settings it needs through Set before
 * calling, and waits for asynchronous results with WaitFor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlsaTec;
using AlsaTec.ElectronicScale;
using Xunit;

// Scales, displays, trays, cards and cameras, called as the pages call them (JavaScriptInterop). The serial
// scale and pole display talk to a socat pseudo-terminal pair, in a child runner whose SerialPort accepts a pty
// (tests/Shared/PtyShim.cs): the test plays the device on one end. The native vendor drivers
// (card readers, RFID trays, scale PLU sender, cameras) do not exist here: those jobs report the device cannot be opened.
public class DeviceTests : IClassFixture<DeviceTests.Shop>
{
    /// <summary>
    /// The customer display and PLU files are read with this encoding.
    /// </summary>
    static readonly Encoding Gb = Encoding.GetEncoding("GB2312");
    static readonly string NL = Environment.NewLine;
    readonly Shop shop;

    public DeviceTests(Shop shop)
    {
        this.shop = shop;
    }

    public class Shop
    {
        /// <summary>
        /// The program folder; the database and attach, image and C: folders are made under it.
        /// </summary>
        public readonly string Dir = Application.StartupPath;
        /// <summary>
        /// Created with the fixture, so every test in the class shares the same recorded Urls and
        /// Errors.
        /// </summary>
        public readonly Main Main = new Main();

        public Shop()
        {
            Directory.SetCurrentDirectory(Dir);   // Settings reads AlsaTec.exe.Config from the current folder
            // Reading Handle creates the window handle, which a form needs before calls can be
            // marshalled onto its thread.
            IntPtr h = Main.Handle;
            FormExt.Instance = Main;
            // A child runner uses the database the parent already seeded and does not wipe it.
            if (PtyShim.Child) return;
            foreach (string f in Directory.GetFiles(Dir, "CanYin.db*")) File.Delete(f);
            // One dish D1 sold by weight, with code 00201 and price 48; the PLU test expects these
            // fields in plu.txt.
            Sql("INSERT INTO BaseDish (UID,TypeID,DishCode,DishName,UnitID,UnitName,SalePrice,CostMoney,WebPrice,IsEnable,ChangeWeight,AddTime,UpdateTime) VALUES ('D1','T1','00201','排骨','U','斤',48,0,48,1,1,'2024-01-01','2024-01-01')");
            // Order line: 2 at 48 gives 96 in total, 6 discount, 90 paid. The display file repeats
            // these figures.
            Sql("INSERT INTO OrderZhuoTaiDish (UID,OrderID,DishID,DishName,UnitName,BatchID,DishNum,DishPrice,DishPaidMoney,DishTotalMoney,DishZheKouMoney,Memo1,AddTime) VALUES ('OD1','O1','D1','排骨','斤',1,2,48,90,96,6,'7','2024-01-01 12:00:00')");
            Sql("INSERT INTO OrderJieSuan (UID,OrderID,CWKMName,ShiShouMoney,IsValid) VALUES ('J1','O1','现金',89,1)");
            // 0.5 + 0.5 give the 优免=1 line in Cash.txt.
            Sql("INSERT INTO OrderInfo (UID,OrderYouMianMoney,OrderMoLingMoney) VALUES ('O1',0.5,0.5)");
        }

        public void Sql(string sql)
        {
            // A new connection is opened and disposed for each statement.
            using (var conn = SqlLiteHelper.GetConnection())
            {
                var cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }
        }
    }

    /// <summary>The main window as the bridge sees it: records what is sent to the pages.</summary>
    public class Main : Form, IFormExt
    {
        /// <summary>
        /// Device jobs report from their own threads, so both lists are locked on every access.
        /// </summary>
        public readonly List<string> Urls = new List<string>();
        public readonly List<string> Errors = new List<string>();
        public void LoadUrl(string url) { lock (Urls) Urls.Add(url); }
        public void LoadUrl(E_TAB_TYPE type, string url) { LoadUrl(url); }
        public void ShowErrorMessage(string msg) { lock (Errors) Errors.Add(msg); }
        /// <summary>
        /// Matches by prefix, so a test can check a call without its trailing text.
        /// </summary>
        public bool Sent(string url) { lock (Urls) return Urls.Any(u => u.StartsWith(url)); }
        public void ShowToast(string msg) { }
        public void InitParam() { }
        public void setMqTimer(bool isStart) { }
        public void Minimize() { }
        public void CloseWindow() { }
        public void opeDianCaiBao(bool autoStart) { }
        public void AddTab(int tabType, string text, string url) { }
        public void CloseTab(int tabType) { }
        public void CloseAllTab() { }
        public void ShowMessageBox(string msg, string title) { }
        public void setLoginInfo(string info) { }
        public string getLoginInfo() { return ""; }
        public void openFileDialog() { }
        public void showAlertMessageForm(string content) { }
        public void showForm(E_SHOW_FORM_TYPE frmType) { }
        public void invalidataNow() { }
        public void focus() { }
        public IWin32Window getWindow() { return this; }
    }

    static void WaitFor(Func<bool> done, string what)
    {
        // Polls up to 100 times, 100 ms apart (about 10 s), then asserts once more so a timeout
        // fails with the message.
        for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(100);
        Assert.True(done(), "timed out waiting for " + what);
    }

    static void Set(string name, string value)
    {
        // Written into the local settings the device jobs read when they open.
        Common.setLocalSettingsString(name, value);
    }

    // ---- serial devices on a pty pair ----

    [Fact]
    public void ScalesReportValueUnitAndStability()
    {
        // In the parent, RunInChild runs this test in a child runner and returns true; in the
        // child it returns false and the test body runs.
        if (PtyShim.RunInChild(GetType())) return;
        using (var pty = new Pty())
        {
            // The program opens end A of the pair; the test writes and reads the other end through
            // pty.
            Set("ebport", pty.A);
            Set("ebbaud", "9600");

            Set("ebbrand", "0");   // 衡达: "ST"/"US" frames of 18 bytes
            JavaScriptInterop.Instance.startGetWeight();
            pty.Send("ST,GS,+0001.25kg\r\n");
            pty.Send("US,GS,+0000.80kg\r\n");
            // A frame starting ST is reported as stable (true) and one starting US as unstable
            // (false); the weight text keeps its decimals.
            WaitFor(() => shop.Main.Sent("javascript:weightChanged(1.25,'kg',true)") && shop.Main.Sent("javascript:weightChanged(0.80,'kg',false)"), "衡达 readings");
            // Stopped before the brand changes, so the next start opens the port with the new
            // protocol.
            JavaScriptInterop.Instance.stopGetWeight();

            Set("ebbrand", "1");   // 顶尖: 01 02 status sign weight unit BCC 03 04
            JavaScriptInterop.Instance.startGetWeight();
            pty.Send("\x01\x02S+02.500kg\x00\x03\x04");
            WaitFor(() => shop.Main.Sent("javascript:weightChanged(2.500,'kg',true)"), "顶尖 reading");
            JavaScriptInterop.Instance.stopGetWeight();

            Set("ebbrand", "2");   // 迪宝: answers each poll ($) with 7 bytes and CR; stable after 3 equal readings
            var polls = new Thread(() =>
            {
                try
                {
                    while (pty.Input.ReadByte() == '$') pty.Send("003.750\r");
                }
                catch (IOException) { }
            }) { IsBackground = true };
            polls.Start();
            JavaScriptInterop.Instance.startGetWeight();
            // Equal readings are first reported unstable, and then stable once enough of them
            // match.
            WaitFor(() => shop.Main.Sent("javascript:weightChanged(3.750,'kg',false)") && shop.Main.Sent("javascript:weightChanged(3.750,'kg',true)"), "迪宝 readings");
            JavaScriptInterop.Instance.stopGetWeight();
        }
    }

    [Fact]
    public void PoleDisplayShowsMoneyAndClears()
    {
        if (PtyShim.RunInChild(GetType())) return;
        using (var pty = new Pty())
        {
            Set("usekexian", "1");
            Set("useFPKeXian", "0");
            Set("kxPort", pty.A);
            var got = new List<byte>();
            // Collects every byte the program writes to the display until the pty closes.
            new Thread(() =>
            {
                try
                {
                    int b;
                    while ((b = pty.Input.ReadByte()) >= 0) lock (got) got.Add((byte)b);
                }
                catch (IOException) { }
            }) { IsBackground = true }.Start();
            Func<string> text = () => { lock (got) return Encoding.ASCII.GetString(got.ToArray()); };

            JavaScriptInterop.Instance.showMoneyAndIndicator("12.5", (int)E_INDICATOR.找零灯亮);
            // 12.5 is sent as 12.50 after the reset and indicator sequences, ending in CR.
            WaitFor(() => text() == "\x1B@\x1Bs4\x1BQA12.50\r", "price with the change light");
            JavaScriptInterop.Instance.clearKeXian();
            // Clearing the display ends in a form feed.
            WaitFor(() => text().EndsWith("\x0C"), "clear screen");
            // Frees the serial port before the pty is disposed.
            KeXian.getInstance.close();
        }
    }

    // ---- customer display files ----

    [Fact]
    public void CustomerDisplayFilesAreWrittenAndCleared()
    {
        Set("useFPKeXian", "1");
        Directory.CreateDirectory(Path.Combine(shop.Dir, "C:"));   // C:\Caip.txt and C:\Cash.txt land in ./C:/ here
        string dish = Path.Combine(shop.Dir, "C:", "Caip.txt"), cash = Path.Combine(shop.Dir, "C:", "Cash.txt");
        File.Delete(dish);
        File.Delete(cash);
        // Returns null while a file is missing or held open, so WaitFor keeps polling.
        Func<string, string> read = f => { try { return File.ReadAllText(f, Gb); } catch (IOException) { return null; } };

        JavaScriptInterop.Instance.writeKXDishFile("O1");
        // Price, quantity, paid total, total and discount come from the seeded order line O1.
        WaitFor(() => read(dish) == "Name=排骨,Price=48,Qty=2,Total=90,SubTotal=96,RbtAmt=6,ID=D1,Camera=1" + NL, "Caip.txt");
        JavaScriptInterop.Instance.writeKXJieSuanFile("O1");
        WaitFor(() => read(cash) == NL + "现金=89" + NL + "优免=1" + NL, "Cash.txt");
        JavaScriptInterop.Instance.clearKXFP();
        // Clearing empties both files instead of deleting them.
        WaitFor(() => read(dish) == "" && read(cash) == "", "cleared files");
    }

    // ---- devices whose native drivers are missing ----

    [Fact]
    public void RfidTrayReportsItCannotBeOpened()
    {
        Set("zpBrand", ((int)E_ZHIPAN_TYPE.锐星标签智盘).ToString());
        Set("zpCommunicationMode", "1");
        Set("zpIPAddr", "127.0.0.1");
        // Applies the new tray settings before the reads below.
        JavaScriptInterop.Instance.zpSetChanged();

        // With no native driver, the connection cannot be opened, so reading reports ResultCode 1.
        var read = Common.ToDictionary(JavaScriptInterop.Instance.getDishInfoFromZhiPan());
        Assert.Equal(1, Convert.ToInt32(read["ResultCode"]));
        Assert.Equal("未能打开连接端口", read["Message"]);
        var write = Common.ToDictionary(JavaScriptInterop.Instance.setDishInfoFromZhiPan("123"));
        Assert.Equal(1, Convert.ToInt32(write["ResultCode"]));
        Assert.Contains("RfidLib", write["Message"].ToString());
        JavaScriptInterop.Instance.closeZhiPan();
    }

    [Fact]
    public void CardReadersReportMissingDriver()
    {
        Set("hycardtype", "0");
        // The card jobs return their own failure codes instead of throwing when the driver is
        // absent.
        Assert.Equal("5", JavaScriptInterop.Instance.readM1Card("9600"));
        Assert.Equal(7, JavaScriptInterop.Instance.writeM1Card("1,会员,88001", "9600"));
        Assert.Equal("5", JavaScriptInterop.Instance.readDeskCard("9600", 3));
        var id = Common.ToDictionary(JavaScriptInterop.Instance.readCVRCard());
        Assert.Equal(1, Convert.ToInt32(id["ResultCode"]));
        Assert.Equal("缺少dll", id["Message"]);
    }

    [Fact]
    public void ScalePluManagerWritesPluFileThenReportsSenderMissing()
    {
        string dahua = Path.Combine(shop.Dir, "attach", "ElectronicScale", "dahua");
        Directory.CreateDirectory(dahua);
        var form = new FormPluManager(E_SHOW_FORM_TYPE.大华价格标签电子秤);   // as MainForm.showForm does for showScaleFrom
        form.Show();
        // The PLU file is written before sending is attempted, so the file exists even though
        // sending fails.
        form.DownloadPlu();
        // One line per dish: index, code, name and price, separated by tabs.
        Assert.Equal("1\t00201\t排骨\t48" + NL, File.ReadAllText(Path.Combine(dahua, "plu.txt"), Gb));
        Assert.StartsWith("下载失败：", form.Controls.Find("lblResult", true)[0].Text);
        form.Close();
    }

    [Fact]
    public void CameraReportsNoDeviceAndPredictionGetsNoPhoto()
    {
        // With no camera, the failure goes to the window's error messages.
        Assert.False(JavaScriptInterop.Instance.connectVideoDevice());
        Assert.Contains("未指定播放设备", shop.Main.Errors);
        JavaScriptInterop.Instance.takePhotoAndPredict("k1");
        // The page still gets completePredict for key k1, carrying the failed-photo message.
        WaitFor(() => shop.Main.Sent("javascript:completePredict('k1','") && shop.Main.Urls.Last(u => u.Contains("completePredict")).Contains("未能成功拍照"), "completePredict");
    }

    [Fact]
    public void FaceRegistrationNeedsCloudAdmin()
    {
        Directory.CreateDirectory(Path.Combine(shop.Dir, "image", "member"));
        // Four bytes that only mark a JPEG start and end; the job needs a capture file to exist.
        File.WriteAllBytes(Path.Combine(shop.Dir, "image", "member", "Capture.jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
        Set("CameraState", "");
        JavaScriptInterop.Instance.registerMemberForCamera("张三", "13800000000", 1);
        // Registration runs in the background and records its outcome in CameraState, where 2
        // marks the failure reported in CameraErrorMsg.
        WaitFor(() => Settings.GetLocalSetting<string>("CameraState", "") == "2", "registration result");
        Assert.Equal("请先配置好管理员的用户名和密码", Settings.GetLocalSetting<string>("CameraErrorMsg", ""));
    }
}
