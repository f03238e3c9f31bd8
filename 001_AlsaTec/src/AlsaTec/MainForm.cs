/*
 * Runs the application's main window: a maximized form whose TabControl holds one embedded browser
 * per tab, each created by MyBrowser and bound to JavaScriptInterop.Instance, with tab 0 showing
 * the login page that InitParam picks. Other code reaches the window through FormExt.Instance and
 * the public members here, and most of them move onto the UI thread with Invoke or BeginInvoke
 * before touching controls. Scripts and URLs go through the LoadUrl overloads, which send them to
 * the tab whose TabObject tag has a matching E_TAB_TYPE, or else to the main browser field.
 * Background work runs on three timers: a polling timer guarded by lockTimer and isQueryWeiXin, a
 * 10-second flush timer and a 10-minute upload timer, plus a few thread-pool jobs. Closing the
 * form asks about pending printing or uploads, stops the HTTP server and listeners, then shuts
 * down Cef. Tabs are owner-drawn, and the header switches between two colour sets depending on the
 * OEM login flag and the current page URL.
 */
using AlsaTec.Tools;
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using CefSharp.WinForms;
using CefSharp;
using System.Drawing;
using System.Diagnostics;
using System.Timers;
using AlsaTec.Model;

namespace AlsaTec
{
    /// <summary>
    /// Implements IFormExt so other code can call back into this window through FormExt.Instance;
    /// the explicit IFormExt.BeginInvoke near the end just forwards to Control.BeginInvoke.
    /// </summary>
    public class MainForm : Form, IFormExt
    {
        #region Initialization
        /// <summary>
        /// Browser of the first tab (tabPage0), created in InitParam; LoadUrl(type, url) runs
        /// scripts here when no tab of the requested type is open. Several methods declare a local
        /// named browser that hides this field.
        /// </summary>
        IBrowser browser;
        /// <summary>
        /// Started in MainForm_Load and stopped in MainForm_FormClosing; if Start throws, the load
        /// handler shows the error and closes the form.
        /// </summary>
        HttpServer httpServer = new HttpServer();
        /// <summary>
        /// timerWeiXin takes its interval from Common.wxQueryInterval and is started or stopped
        /// only through setMqTimer; timerFlush fires every 10000 ms from MainForm_Load onward.
        /// </summary>
        protected System.Timers.Timer timerWeiXin, timerFlush;
        protected System.Timers.Timer timerWaiMai;
        /// <summary>
        /// Shared popup from WMForm.GetInstance; its linkLabel1 shows the pending-order text and
        /// opens the order tab when clicked.
        /// </summary>
        protected WMForm wmf;
        /// <summary>
        /// Created lazily on the first non-empty showAlertMessageForm call, then reused for every
        /// later alert.
        /// </summary>
        protected WMForm alertMessageForm;
        /// <summary>
        /// Static and replaced with a plain title by setOemInfo when an OEM info file exists;
        /// because InitParam calls setOemInfo first, MyBrowser.DialogTitle receives the adjusted
        /// value.
        /// </summary>
        private static string dialogTitle = "提示--菜么么";
        /// <summary>
        /// Replaced by showForm and showAllNotice, hidden or released by closeNoticeFrom, and
        /// finished by CloseWindow before the form closes.
        /// </summary>
        private NoticeForm noticeForm;
        /// <summary>
        /// Set to true under lockTimer when a poll starts, so a timer callback that arrives while a
        /// poll is still running returns at once instead of polling again.
        /// </summary>
        protected bool isQueryWeiXin = false;
        protected Object lockTimer = new Object();
        public MainForm()
        {
            // InitializeComponent must come before InitParam, because InitParam adds the browser
            // to tabPage0 and tags tabControl1.SelectedTab, and both are created by the designer
            // code.
            InitializeComponent();
            InitParam();
            FormExt.Instance = this;
            // The timers are only created here; timerWeiXin starts in setMqTimer and timerFlush in
            // MainForm_Load.
            timerWeiXin = new System.Timers.Timer();
            timerWeiXin.Interval = Common.wxQueryInterval;
            timerWeiXin.Elapsed += new System.Timers.ElapsedEventHandler(timerWeiXin_Elapsed);
            timerFlush = new System.Timers.Timer();
            timerFlush.Interval = 10000;
            timerFlush.Elapsed += new System.Timers.ElapsedEventHandler(timerFlush_Elapsed);
            // Every printer status change is passed to the page script printStatusChanged through
            // LoadUrl(url).
            Printer.PrintStatusChanged += Printer_PrintStatusChanged;

            wmf = WMForm.GetInstance();
            // Controls.Find(...)[0] expects WMForm to contain a control named linkLabel1; if it
            // has none, indexing throws during construction.
            wmf.Controls.Find("linkLabel1", true)[0].Click += WMForm_Click;
            // Places the popup 350 px left of the working area's right edge and 192 px above the
            // screen's bottom; with a 1920x1080 screen whose working area ends at 1920 it lands at
            // (1570, 888).
            int width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Right - 350;
            int height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 192;
            wmf.Location = new System.Drawing.Point(width, height);

            // When the message center reports another listening connection,
            // confirmConnectToMessageCenter is called so the user can decide whether to take it
            // over.
            MessageListenerFactory.setBlockNotifyEvent(new ConnectionBlockHandler(confirmConnectToMessageCenter));
            // The hidden vispShoot control is the display target for the camera; removeTab
            // disconnects it again when the 营业 tab closes in runmode 24.
            AlsaTec.Tools.Camera.Instance.SetSourcePlayer(vispShoot);
            //删除2个天之前的log
            ThreadPool.QueueUserWorkItem(o => Log.DeleteLogFile());
            ThreadPool.QueueUserWorkItem(o => Log.DeleteLogFile(System.IO.Directory.GetCurrentDirectory() + "\\LogHuaDan\\"));
        }

        /// <summary>
        /// Chooses the login page before creating the first browser: loginoem.html when setOemInfo
        /// read newlogin as 1 or true, otherwise login.html, so setOemInfo has to run first.
        /// </summary>
        public void InitParam()
        {
            setOemInfo();
            string loginUrl = Settings.localPath + "/login.html";
            if (isUseOemNewLogin)
                loginUrl = Settings.localPath + "/loginoem.html";
            MyBrowser.DialogTitle = dialogTitle;
            // Passing JavaScriptInterop.Instance lets page scripts call back into the application;
            // AddTab and btnReload_Click create their browsers the same way.
            browser = MyBrowser.CreateBrowser(loginUrl, JavaScriptInterop.Instance);
            browser.SetLoadCompletedEvent(new LoadCompleteEventHanler(Browser_LoadCompleted));
            tabPage0.Controls.Add(browser.GetControl());
            // tabPage0 is the only, and selected, tab at this point; its designer tag (the string
            // 主界面) is replaced with a TabObject, which the many casts of Tag to TabObject
            // elsewhere rely on.
            tabControl1.SelectedTab.Tag = new TabObject(E_TAB_TYPE.主界面, browser);
            FormExt.Instance = this;
        }

        /// <summary>
        /// Called from whichever thread raises the blocked-connection notice; Invoke blocks that
        /// thread until the user answers. Yes restarts the listener with Start(true), and No leaves
        /// it stopped until it is restarted by hand.
        /// </summary>
        protected void confirmConnectToMessageCenter()
        {
            this.Invoke(new MethodInvoker(delegate()
            {
                if (MessageBox.Show(this, "服务端已存在其它微信侦听连接，是否替换掉原有连接?如果选择否，将不再尝试连接，如需再次连接，请手动点击微信侦听按钮重新启动连接。", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes)
                {
                    MessageListenerFactory.Start(true);
                }
            }));
        }

        /// <summary>
        /// Runs on a thread-pool thread for each timer tick, and also directly on the UI thread
        /// from setMqTimer with null arguments to poll at once; the flag stops these calls from
        /// overlapping.
        /// </summary>
        private void timerWeiXin_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (lockTimer)
            {
                if (isQueryWeiXin)
                    return;
                isQueryWeiXin = true;
            }
            try
            {
                WebOrderHandler.HandleWeiXinByTimer();
            }
            finally
            {
                isQueryWeiXin = false;
            }
        }

        /// <summary>
        /// Runs the AsynchronousOP singleton's operate on a timer thread every 10 seconds; nothing
        /// here stops a slow run from overlapping the next tick.
        /// </summary>
        private void timerFlush_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            IAsynchronousOP asyncOp = AsynchronousOP.getInstance;
            asyncOp.operate();
        }

        /// <summary>
        /// When ResumeAllPrintData reports failure, the message box is posted to the UI thread; an
        /// exception from BeginInvoke itself, such as when the window handle does not exist yet, is
        /// ignored.
        /// </summary>
        protected void resumePrinterData()
        {
            if (!Printer.ResumeAllPrintData())
            {
                try
                {
                    this.BeginInvoke(new MethodInvoker(delegate ()
                    {
                        MessageBox.Show("恢复打印数据失败");
                    }));
                }
                catch { }
            }
        }

        public string getLoginInfo()
        {
            return lblLoginInfo.Text;
        }

        /// <summary>
        /// Invoke makes this callable from any thread and blocks the caller until the label is
        /// updated. The suffix (营业前测试) is added only when isOfficialBusiness is "0" and noupload is
        /// "1". Because the label is AutoSize, its width already fits the new text, so putting its
        /// right edge on btnReload's left edge works: with btnReload at X 1493 and a 200 px label,
        /// the label moves to X 1293.
        /// </summary>
        public void setLoginInfo(string info)
        {
            this.Invoke(new MethodInvoker(delegate ()
            {
                lblLoginInfo.Text = info;
                if ((Common.getLocalParamsValue("isOfficialBusiness", "0").Equals("0")) && Common.getLocalSettings("noupload", "0").Equals("1"))
                    lblLoginInfo.Text += "(营业前测试)";
                int width = btnReload.Location.X - lblLoginInfo.Width;
                lblLoginInfo.Location = new System.Drawing.Point(width, lblLoginInfo.Location.Y);
                this.Refresh();
            }));
        }

        //设置OEM信息
        private bool isUseOemNewLogin = false;
        /// <summary>
        /// Does nothing unless oem\info.ini exists under the current directory. The title becomes
        /// the ini's simplename plus 餐饮管理系统, and a test or demo marker is added when
        /// Settings.ServerUrl contains "test" or "demo" in any case. Any exception is logged and
        /// leaves the values set so far.
        /// </summary>
        private void setOemInfo()
        {
            try
            {
                if (!System.IO.File.Exists(System.IO.Directory.GetCurrentDirectory() + "\\oem\\info.ini"))
                    return;
                IniFileHelper ini = new IniFileHelper(System.IO.Directory.GetCurrentDirectory() + "\\oem\\info.ini");
                // A 55-character buffer limits how much of the ini value is read.
                StringBuilder sb = new StringBuilder(55);
                ini.GetIniString("oem", "simplename", "", sb, sb.Capacity);// 取得程序名
                this.Text = sb + "餐饮管理系统";
                //测试、演示
                if (Settings.ServerUrl.ToLower().Contains("test"))
                    this.Text = this.Text + "-----测试";
                else if (Settings.ServerUrl.ToLower().Contains("demo"))
                    this.Text = this.Text + "-----演示";

                dialogTitle = "提示";
                StringBuilder t = new StringBuilder(55);
                // Only when the key is read does the flag change; "1" or "true" in any case turns
                // on the OEM login page, and any other value turns it off.
                if (ini.GetIniString("oem", "newlogin", "0", t, t.Capacity))
                    isUseOemNewLogin = (t.ToString().Equals("1") || t.ToString().ToLower().Equals("true"));
                if (System.IO.File.Exists(System.IO.Directory.GetCurrentDirectory() + "\\oem\\res\\images\\app.ico"))
                {
                    this.Icon = new System.Drawing.Icon(System.IO.Directory.GetCurrentDirectory() + "\\oem\\res\\images\\app.ico");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("MainForm setOemInfo():" + ex.ToString());
            }
        }

        void Printer_PrintStatusChanged(object sender, PrintEventArgs e)
        {
            LoadUrl("javascript:printStatusChanged('" + e.Message + "')");
        }

        /// <summary>
        /// With only the main tab open, everything goes to the 主界面 tab. Otherwise runmode "16"
        /// sends the same value to both the 采购 and 库存 tabs, and every other mode sends it to the 营业
        /// tab.
        /// </summary>
        public void LoadUrl(string url)
        {
            if (tabControl1.Controls.Count == 1)
                LoadUrl(E_TAB_TYPE.主界面, url);
            else
            {
                if (Common.getLocalSettings("runmode", "0").Equals("16"))
                {
                    LoadUrl(E_TAB_TYPE.采购, url);
                    LoadUrl(E_TAB_TYPE.库存, url);
                }
                else
                    LoadUrl(E_TAB_TYPE.营业, url);
            }
        }

        /// <summary>
        /// Posts to the UI thread and loads the value into the selected tab's browser. Exceptions
        /// inside the posted delegate are logged; an exception from BeginInvoke itself is dropped.
        /// </summary>
        public void LoadUrlForSelectTab(string url)
        {
            try
            {
                this.BeginInvoke(new MethodInvoker(delegate()
                {
                    try
                    {
                        TabObject tab = (TabObject)tabControl1.SelectedTab.Tag;
                        if (!Object.Equals(null, tab))
                        {
                            tab.browser.Load(url);
                        }
                    }
                    catch (Exception err)
                    {
                        Log.WriteLog("MainForm LoadUrl():" + err.ToString());
                    }
                }));
            }
            catch { }
        }

        /// <summary>
        /// Last browser address seen by Browser_LoadCompleted; a repeated completion event for the
        /// same address is skipped.
        /// </summary>
        private string latestLoadUrl = "";
        /// <summary>
        /// If the selected tab already has the requested type, the value is loaded into it as a
        /// URL. Otherwise the first open tab of that type runs it with ExecuteScriptAsync, and if
        /// there is none, the main browser runs it. The javascript: strings used in this file work
        /// on both paths.
        /// </summary>
        public void LoadUrl(E_TAB_TYPE type, string url)
        {
            try
            {
                this.BeginInvoke(new MethodInvoker(delegate()
                {
                    try
                    {
                        TabObject curTab = (TabObject)tabControl1.SelectedTab.Tag;
                        if (curTab.tabType.Equals(type))
                        {
                            curTab.browser.Load(url);
                            return;
                        }

                        bool flag = false;
                        foreach (TabPage tabPage in tabControl1.Controls)
                        {
                            TabObject tabEx = (TabObject)tabPage.Tag;
                            if (tabEx.tabType.Equals(type))
                            {
                                tabEx.browser.ExecuteScriptAsync(url);
                                flag = true;
                                break;
                            }
                        }

                        if (!flag && !Object.Equals(null, browser)) browser.ExecuteScriptAsync(url);
                    }
                    catch (Exception exp)
                    {
                        Log.WriteLog("MainForm LoadUrl():" + exp.ToString());
                    }
                }));
            }
            catch { }
        }

        /// <summary>
        /// Each call creates a new non-modal MessageForm. Focus goes back to the current tab's
        /// browser right after it is shown, and again when it closes through msgForm_FormClosing.
        /// </summary>
        public void ShowToast(string msg)
        {
            try
            {
                this.BeginInvoke(new MethodInvoker(delegate()
                {
                    MessageForm form = new MessageForm();
                    form.Message = msg;
                    form.FormClosing += new FormClosingEventHandler(msgForm_FormClosing);
                    form.Show();
                    setCurBrowserFocus();
                }));
            }
            catch { }
        }

        /// <summary>
        /// Both guards are needed: Tag may be null, or may not be a TabObject (such as tabPage0's
        /// designer string before InitParam runs). The browser control is focused and raised first,
        /// then the page's own focus() is called.
        /// </summary>
        private void setCurBrowserFocus()
        {
            if (Object.Equals(null, tabControl1.SelectedTab.Tag))
                return;

            TabObject tabObj = tabControl1.SelectedTab.Tag as TabObject;
            if (Object.Equals(null, tabObj))
                return;

            IBrowser browser = tabObj.browser;
            if (!Object.Equals(null, browser))
            {
                if (!Object.Equals(null, browser.GetControl()))
                {
                    browser.GetControl().Focus();
                    browser.GetControl().BringToFront();
                }
                LoadUrlForSelectTab("javascript:focus()");
            }
        }

        private void msgForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            setCurBrowserFocus();
        }

        /// <summary>
        /// The Forms timer ticks on the UI thread every 600000 ms (10 minutes); the upload is moved
        /// to the thread pool so the window stays responsive.
        /// </summary>
        private void timerUpload_Tick(object sender, EventArgs e)
        {
            ThreadPool.QueueUserWorkItem(o => new UploadClass().UploadData(false));
        }

        /// <summary>
        /// Acts only when called from a thread other than the UI thread; a call on the UI thread
        /// changes nothing. When starting, it polls once right away and then starts the timer.
        /// </summary>
        public void setMqTimer(bool isStart)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(delegate()
                {
                    if (isStart)
                    {
                        timerWeiXin_Elapsed(null, null);
                        timerWeiXin.Start();
                    }
                    else
                        timerWeiXin.Stop();
                }));
            }
        }

        /// <summary>
        /// Shows the popup with the pending-order text, or hides it when the text is empty. Invoke
        /// blocks the timer thread until the UI has been updated, and a disposed popup is left
        /// alone.
        /// </summary>
        private void timerWaiMai_ShowNewOrder(object sender, ElapsedEventArgs e)
        {
            if (wmf.IsDisposed)
                return;
            string content = getWMOrderContent();
            if (!string.IsNullOrEmpty(content))
            {
                this.Invoke(new MethodInvoker(delegate ()
                {
                    wmf.Controls.Find("linkLabel1", true)[0].Text = content;
                    wmf.Show();
                }));
            }
            else
            {
                this.Invoke(new MethodInvoker(delegate ()
                {
                    wmf.Hide();
                }));
            }
        }

        /// <summary>
        /// Counts OrderWaiMaiAddress rows that have a non-empty Code and a Source from 11 to 14. A
        /// count of 3 gives 您有3笔未处理的外卖平台订单, while a count of zero, or a value that cannot be
        /// parsed, gives an empty string, which hides the popup.
        /// </summary>
        protected string getWMOrderContent()
        {
            string reVal = "";
            string sql = "SELECT Count(OrderId) AS c FROM OrderWaiMaiAddress where Code <> '' and Source in(11,12,13,14)";
            object obj = DataManager.Instance.executeScalar(sql);
            int cut = 0;
            int.TryParse(obj.ToString(), out cut);
            if (!Object.Equals(null, obj) && cut > 0)
            {
                reVal = "您有" + obj + "笔未处理的外卖平台订单";
            }

            return reVal;
        }

        /// <summary>
        /// Opens the order tab (type 8, WaiMaiManage.html), or switches to it if it is already
        /// open.
        /// </summary>
        private void WMForm_Click(object sender, EventArgs e)
        {
            AddTab(8, "外卖", "WaiMaiManage.html");
        }

        /// <summary>
        /// Like setMqTimer, this acts only when called off the UI thread. Empty content does
        /// nothing, and the text is shown only when the form contains a linkLabel1.
        /// </summary>
        public void showAlertMessageForm(string content)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate ()
                {
                    if (!string.IsNullOrEmpty(content))
                    {
                        if (Object.Equals(null, alertMessageForm))
                        {
                            alertMessageForm = new WMForm();
                            int width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Right - 350;
                            int height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 192;
                            alertMessageForm.Location = new System.Drawing.Point(width, height);
                        }
                        
                        Control[] labels = alertMessageForm.Controls.Find("linkLabel1", true);
                        if (labels.Length > 0)
                        {
                            labels[0].Text = content;
                            alertMessageForm.showForm();
                        }
                    }
                }));
            }
        }
        #endregion

        #region 选项卡
        /// <summary>
        /// Every closing path ends here. Closing the 营业 tab in runmode "24" also disconnects the
        /// camera from vispShoot. The page is then disposed, and its child controls, including the
        /// browser control, are disposed with it. The cast expects a TabObject tag.
        /// </summary>
        protected void removeTab(TabPage tabPage)
        {
            // Mono's TabControl keeps the index of a removed selected tab, so the tab before it is
            // selected first.
            if (tabControl1.SelectedTab == tabPage && tabControl1.SelectedIndex > 0) tabControl1.SelectedIndex--;
            tabControl1.TabPages.Remove(tabPage);
            if (((TabObject)tabPage.Tag).tabType.Equals(E_TAB_TYPE.营业) && Common.getLocalSettings("runmode", "0").Equals("24"))
                AlsaTec.Tools.Camera.Instance.DisconnectDevice(vispShoot);
            tabPage.Dispose();
        }

        /// <summary>
        /// Page double-click handlers are attached in AddTab and close the page directly, without
        /// the 主界面 and locked-营业 checks made by the header double-click.
        /// </summary>
        private void tabPage_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            removeTab((TabPage)sender);
        }

        private void tabPage_DoubleClick(object sender, EventArgs e)
        {
            removeTab((TabPage)sender);
        }

        /// <summary>
        /// 双击选项卡标题关闭选项卡
        /// </summary>
        private void tabControl1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only a left double-click counts, and the main tab is never closed here. The tab
            // closes only when the point lies inside the selected tab's header rectangle; a 营业 tab
            // locked through JavaScriptInterop.isLockedYingYe shows a message instead of closing.
            if (e.Button != MouseButtons.Left)
                return;
            TabObject tabObj = (TabObject)tabControl1.SelectedTab.Tag;
            if (tabObj.tabType.Equals(E_TAB_TYPE.主界面))
                return;
            Rectangle tabRect = tabControl1.GetTabRect(tabControl1.SelectedIndex);
            if (tabRect.Contains(new System.Drawing.Point(e.X, e.Y)))
            {
                if (tabObj.tabType.Equals(E_TAB_TYPE.营业) && JavaScriptInterop.Instance.isLockedYingYe)
                {
                    MessageBox.Show("营业模块已被锁定！", dialogTitle);
                    return;
                }
                removeTab(tabControl1.SelectedTab);
            }
        }

        /// <summary>
        /// 打开指定选项卡，已打开则切换到该选项卡
        /// </summary>
        public void AddTab(int tabType, string text, string url)
        {
            // Runs on the UI thread through BeginInvoke. If a tab of the same E_TAB_TYPE is
            // already open it is selected and nothing new is made, so this path keeps at most one
            // tab per type. Types 0 to 7 use their own image index and higher types use image 0.
            try
            {
                this.BeginInvoke(new MethodInvoker(delegate ()
                {
                    bool found = false;
                    foreach (TabPage tabPage in tabControl1.TabPages)
                    {
                        if (((TabObject)tabPage.Tag).tabType.Equals((E_TAB_TYPE)tabType))
                        {
                            tabControl1.SelectedTab = tabPage;
                            found = true;
                            break;
                        }
                    }
                    if (found)
                        return;

                    TabPage newTab = new TabPage();
                    newTab.BackColor = System.Drawing.Color.White;
                    if (tabType <= 7)
                        newTab.ImageIndex = tabType;
                    else
                        newTab.ImageIndex = 0;
                    newTab.Margin = new System.Windows.Forms.Padding(0);
                    newTab.Name = "tabPage" + tabType.ToString();
                    newTab.TabIndex = tabControl1.TabPages.Count - 1;
                    newTab.Text = text + "  ";
                    newTab.DoubleClick += new EventHandler(tabPage_DoubleClick);
                    newTab.MouseDoubleClick += new MouseEventHandler(tabPage_MouseDoubleClick);
                    tabControl1.Controls.Add(newTab);
                    // Tab type 2 in runmode "19" hosts the native FormShouYin control instead of a
                    // browser. Its TabObject has a null browser, which is why the other handlers
                    // null-check browser.
                    if (tabType == 2 && Equals(Common.getLocalSettings("runmode", "0"), "19"))
                    {
                        AlsaTec.ShouYin.FormShouYin shouYin = new AlsaTec.ShouYin.FormShouYin();
                        shouYin.Dock = DockStyle.Fill;
                        newTab.Controls.Add(shouYin);
                        newTab.Tag = new TabObject((E_TAB_TYPE)tabType, null);
                    }
                    else
                    {
                        if (!url.StartsWith("http://", StringComparison.CurrentCultureIgnoreCase) && !url.StartsWith("https://", StringComparison.CurrentCultureIgnoreCase))
                            url = Settings.localPath + "/" + url;
                        IBrowser tabBrowser = MyBrowser.CreateBrowser(url, JavaScriptInterop.Instance);
                        tabBrowser.SetLoadCompletedEvent(new LoadCompleteEventHanler(Browser_LoadCompleted));
                        newTab.Controls.Add(tabBrowser.GetControl());
                        newTab.Tag = new TabObject((E_TAB_TYPE)tabType, tabBrowser);
                    }
                    tabControl1.SelectedTab = newTab;
                }));
            }
            catch { }
        }

        /// <summary>
        /// Ignores senders that are not a ChromiumWebBrowser, blank addresses, and repeat
        /// completions for the same address as the last one. When called off the UI thread, it
        /// reruns the tab-selection handler to refocus the browser and recolour the header for the
        /// new page.
        /// </summary>
        private void Browser_LoadCompleted(object sender, EventArgs e)
        {
            ChromiumWebBrowser chromium = sender as ChromiumWebBrowser;
            string address = "";
            if (!Object.Equals(null, chromium))
            {
                address = chromium.Address;
                if (Equals(address, latestLoadUrl))
                    return;
                latestLoadUrl = address;
            }
            if (string.IsNullOrWhiteSpace(address))
                return;
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate ()
                {
                    tabControl1_SelectedIndexChanged(null, null);
                }));
            }
        }

        /// <summary>
        /// 关闭指定选项卡
        /// </summary>
        /// <param name="tabType"></param>
        public void CloseTab(int tabType)
        {
            // Removes every open tab whose type matches, on the UI thread.
            this.BeginInvoke(new MethodInvoker(delegate ()
            {
                foreach (TabPage tabPage in tabControl1.TabPages)
                {
                    if (((TabObject)tabPage.Tag).tabType.Equals((E_TAB_TYPE)tabType))
                    {
                        removeTab(tabPage);
                    }
                }
            }));
        }

        public void CloseAllTab()
        {
            // Removes every tab except 主界面, which always stays open.
            this.BeginInvoke(new MethodInvoker(delegate ()
            {
                foreach (TabPage tabPage in tabControl1.TabPages)
                {
                    if (!((TabObject)tabPage.Tag).tabType.Equals(E_TAB_TYPE.主界面))
                        removeTab(tabPage);
                }
            }));
        }
        #endregion

        private void btnMin_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Confirms, then closes through CloseWindow, which also finishes the notice form.
        /// </summary>
        private void btnCLoseAll_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("确实要退出系统吗？", "退出系统", MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
                CloseWindow();
        }

        private void btnInput_Click(object sender, EventArgs e)
        {
            // The toast appears before the input program is toggled.
            ShowToast("软件启动中...");
            Common.toggleInputProgram();
        }

        private void btnReload_Click(object sender, EventArgs e)
        {
            // Reloading is refused in runmode "2"; otherwise the user must confirm.
            bool isTouchScreen = Equals(Settings.GetLocalSetting<string>("runmode", "0"), "2");
            if (isTouchScreen)
            {
                MessageBox.Show("触摸屏模式不允许重载页面！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (MessageBox.Show("确定要重载当前页面吗？", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                return;
            // A reload replaces the browser control with a new browser opened at the old control's
            // Url and stores it in the tab's TabObject. A tab with no browser, such as the
            // FormShouYin tab, is left unchanged.
            IBrowser cefwb = ((TabObject)tabControl1.SelectedTab.Tag).browser;
            if (!Object.Equals(null, cefwb) && !Object.Equals(null, cefwb.GetControl()))
            {
                tabControl1.SelectedTab.Controls.Remove(cefwb.GetControl());
                IBrowser targetCefwb = MyBrowser.CreateBrowser(cefwb.Url, JavaScriptInterop.Instance);
                ((TabObject)tabControl1.SelectedTab.Tag).browser = targetCefwb;
                tabControl1.SelectedTab.Controls.Add(targetCefwb.GetControl());
            }
        }

        /// <summary>
        /// Also called with null arguments from Browser_LoadCompleted. isUseOem is true only when
        /// the OEM login is off and the URL, in upper case, contains LOGIN, /NAVIGATION or MENU.
        /// For example, .../login.html with the OEM login off gets the blue-grey (39,52,66) set,
        /// and any other case gets the dark grey set.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabObject tabObj = tabControl1.SelectedTab.Tag as TabObject;
            if (Object.Equals(null, tabObj))
                return;

            IBrowser browser = tabObj.browser;
            if (!Object.Equals(null, browser) && !Object.Equals(null, browser.GetControl()))
            {
                browser.GetControl().Focus();
                browser.GetControl().BringToFront();
            }
            LoadUrlForSelectTab("javascript:focus()");
            tabControl1.Refresh();
            //设置背景色
            bool isUseOem = false;
            if (!Equals(null, browser))
            {
                bool isNoOemLoginPage = (
                                        !browser.Url.ToUpper().Contains("LOGIN")
                                        && !browser.Url.ToUpper().Contains("/NAVIGATION")
                                        && !browser.Url.ToUpper().Contains("MENU")
                                        );
                if ((!isUseOemNewLogin && !isNoOemLoginPage) ) isUseOem = true;
            }

            if (!isUseOem)
            {
                lblLoginInfo.BackColor = System.Drawing.Color.FromArgb(44, 42, 43);
                btnReload.BackColor = System.Drawing.Color.FromArgb(66, 66, 66);
                btnRemote.BackColor = System.Drawing.Color.FromArgb(66, 66, 66);
                btnMin.BackColor = System.Drawing.Color.FromArgb(66, 66, 66);
                btnInput.BackColor = System.Drawing.Color.FromArgb(66, 66, 66);
            }
            else
            {
                lblLoginInfo.BackColor = System.Drawing.Color.FromArgb(39, 52, 66);
                btnReload.BackColor = System.Drawing.Color.FromArgb(39, 52, 66);
                btnRemote.BackColor = System.Drawing.Color.FromArgb(39, 52, 66);
                btnMin.BackColor = System.Drawing.Color.FromArgb(39, 52, 66);
                btnInput.BackColor = System.Drawing.Color.FromArgb(39, 52, 66);
            }
        }

        /// <summary>
        /// A non-empty allscreen other than "1" gives a 3D border and hides the close and minimize
        /// buttons. An empty value is treated as "1" and stored.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Maximized;
            string allscreen = Common.getLocalSettings("allscreen");
            if (!string.IsNullOrEmpty(allscreen))
            {
                if (allscreen.Equals("1")) FormBorderStyle = FormBorderStyle.None;
                else
                {
                    FormBorderStyle = FormBorderStyle.Fixed3D;
                    btnCLoseAll.Visible = false;
                    btnMin.Visible = false;
                }
            }
            else { FormBorderStyle = FormBorderStyle.None; JavaScriptInterop.Instance.setLocalSettings("allscreen", "1"); }
            // Puts the return-to-login image 32 px from the form's right edge, at the top.
            imgReturn.Location = new System.Drawing.Point((this.Width - 32), 0);
            tabControl1.MouseDoubleClick += tabControl1_MouseDoubleClick;
            // If the HTTP server cannot start, the error is shown and logged and Close is called.
            try
            {
                httpServer.Start();
            }
            catch (Exception exp)
            {
                System.Windows.Forms.MessageBox.Show(exp.Message);
                Log.WriteLog("MainForm_Load  httpServer.Start():\r\n" + exp.ToString());
                Close();
            }

            timerUpload.Start();
            timerFlush.Start();
            // Only when ModifyHost is "0" does a pool thread wait 5 seconds and then call
            // Common.ModifyHostSettings, so the form finishes loading first.
            ThreadPool.QueueUserWorkItem(o =>
            {
                if (Equals(Common.getLocalSettings("ModifyHost", "0"), "0"))
                {
                    System.Threading.Thread.Sleep(5000);
                    Common.ModifyHostSettings();
                }
            });
            JavaScriptInterop.Instance.backUpConfig();

        }

        /// <summary>
        /// Compares local time against the server on the thread pool; the time returned through out
        /// is discarded.
        /// </summary>
        private void ajudgeLocalTime()
        {
            System.Threading.ThreadPool.QueueUserWorkItem(o => { DateTime t; Common.ajudgeLocalTimeBaseServer(out t); });
        }

        /// <summary>
        /// The first three steps run before the prompts below, so they happen even if the user then
        /// cancels closing.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            AlsaTec.DianCaiBao.frmDianCaiBao.CloseForm();
            Common.killProcess(Common.KXProcessName);
            Common.killProcess(Common.CallNumProcessName);
            // The pending-print and pending-upload prompts are skipped when browsertype is "1";
            // choosing Cancel in either one sets e.Cancel and stops closing.
            if (!Equals(Common.getLocalSettings("browsertype", "0"), "1"))
            {
                if (Printer.IsPrinting)
                {
                    if (MessageBox.Show("您的打印队列里有未打印的信息，要继续退出吗？", dialogTitle, MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                if (UploadClass.isRunning)
                {
                    if (MessageBox.Show("后台正在上传订单数据，要继续退出吗？", dialogTitle, MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
            // From here on, closing is no longer cancelled. Each cleanup group has its own catch,
            // so a failure is logged without skipping the later steps.
            Printer.isRunning = false;
            try
            {
                if (Common.getLocalSettings("usekexian", "0").Equals("1")) KeXian.getInstance.close();
                httpServer.Stop();
                AlsaTec.API.TimeFee.Exit();
            }
            catch (Exception exp) { Log.WriteLog("MainForm MainForm_FormClosing():" + exp.ToString()); }
            if (Common.IsLogin()) Common.LogOut();
            try
            {
                // GroupID and StoreID come from the first row of SysGroupUser; a value that
                // int.Parse cannot read is logged and the listener is left running.
                DataTable wtable = JavaScriptInterop.Instance.executeQueryReturnTable("SELECT * FROM SysGroupUser", null);
                if (wtable.Rows.Count > 0)
                {
                    JavaScriptInterop.Instance.stopActiveMQListen(int.Parse(wtable.Rows[0]["GroupID"].ToString()),
                            int.Parse(wtable.Rows[0]["StoreID"].ToString()));
                }
            }
            catch (Exception exp) { Log.WriteLog("MainForm MainForm_FormClosing():" + exp.ToString()); }
            // Cef.Shutdown is posted rather than called, so it runs after this closing handler has
            // returned.
            this.BeginInvoke(new MethodInvoker(delegate ()
            {
                Cef.Shutdown();
            }));
        }

        /// <summary>
        /// Also wired to tabControl1.Resize and called by invalidataNow. It refocuses the current
        /// browser and its page, and any exception is ignored.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            try
            {
                IBrowser browser = ((TabObject)tabControl1.SelectedTab.Tag).browser;
                if (!Object.Equals(null, browser) && !Object.Equals(null, browser.GetControl()))
                {
                    browser.GetControl().Focus();
                    browser.GetControl().BringToFront();
                }
                LoadUrlForSelectTab("javascript:focus()");
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Only the 营业 tab has its page refocused when the window is activated.
        /// </summary>
        private void MainForm_Activated(object sender, EventArgs e)
        {
            try
            {
                TabObject tabObj = tabControl1.SelectedTab.Tag as TabObject;
                if (!Object.Equals(null, tabObj) && tabObj.tabType == E_TAB_TYPE.营业)
                {
                    LoadUrlForSelectTab("javascript:focus()");
                }
            }
            catch (Exception exp)
            {
                Log.WriteLog("MainForm_Activated():" + exp.ToString());
            }
        }

        public void Minimize()
        {
            this.BeginInvoke(new MethodInvoker(delegate()
            {
                WindowState = FormWindowState.Minimized;
            }));
        }

        /// <summary>
        /// Finishes the notice form before closing, so its own teardown runs first.
        /// </summary>
        public void CloseWindow()
        {
            this.BeginInvoke(new MethodInvoker(delegate()
            {
                if (!Object.Equals(null, noticeForm))
                {
                    noticeForm.Finish();
                }
                Close();
            }));
        }

        private void imgReturn_Click(object sender, EventArgs e)
        {
            // The login path goes through LoadUrl(url) and follows its tab routing.
            if (MessageBox.Show("确定返回登录页吗？", dialogTitle, MessageBoxButtons.YesNo)
                == System.Windows.Forms.DialogResult.Yes)
                LoadUrl(Settings.localPath + "/Login.html");
        }

        public void opeDianCaiBao(bool autoStart)
        {
            // Invoke blocks the caller until the form has been shown.
            this.Invoke(new MethodInvoker(delegate ()
            {
                AlsaTec.DianCaiBao.frmDianCaiBao.Show(autoStart);
            }));
        }

        /// <summary>
        /// 显示相应的窗体
        /// </summary>
        /// <param name="frmType">0提示窗体1电子秤菜单管理</param>
        public void showForm(E_SHOW_FORM_TYPE frmType)
        {
            // The PLU manager opens as a new window owned by this form on each call. The notice
            // form is rebuilt when it is null, disposed, or nobody is logged in, and is set up and
            // shown only when not already visible. Other enum values do nothing.
            this.Invoke(new MethodInvoker(delegate ()
            {
                try
                {
                    switch (frmType)
                    {
                        case E_SHOW_FORM_TYPE.大华价格标签电子秤:
                            AlsaTec.ElectronicScale.FormPluManager pluManager = new AlsaTec.ElectronicScale.FormPluManager(frmType);
                            pluManager.Show(this);
                            break;
                        case E_SHOW_FORM_TYPE.公告:
                            if (Object.Equals(null, noticeForm) || noticeForm.IsDisposed || !Common.IsLogin())
                                noticeForm = new NoticeForm();
                            if (!noticeForm.Visible)
                            {
                                noticeForm.init();
                                noticeForm.showNotices(this);
                            }
                            break;
                    }
                }
                catch (Exception exp)
                {
                    Log.WriteLog("Form1 showForm():" + exp.ToString());
                }
            }));
        }

        /// <summary>
        /// 显示所有公告（工具栏显示菜么么公告）
        /// </summary>
        public void showAllNotice()
        {
            // Always creates a new NoticeForm and replaces the reference.
            this.Invoke(new MethodInvoker(delegate ()
            {
                noticeForm = new NoticeForm();
                noticeForm.showAllNotices(this);
            }));
        }

        /// <summary>
        /// Always hides the form; when nobody is logged in it is also closed and set to null, so
        /// the next showForm builds a new one.
        /// </summary>
        public void closeNoticeFrom()
        {
            this.Invoke(new MethodInvoker(delegate ()
            {
                if (!Object.Equals(null, noticeForm)) noticeForm.Hide();
                if (!Common.IsLogin() && !Object.Equals(null, noticeForm))
                {
                    noticeForm.Close();
                    noticeForm = null;
                }
            }));
        }

        /// <summary>
        /// Closing each matching form is posted with BeginInvoke, so Application.OpenForms is not
        /// changed while it is being enumerated. Each posted delegate captures its own fm, gives it
        /// orderid and then closes it.
        /// </summary>
        public void CompleteFanJieSuan(string orderid)
        {
            try
            {
                foreach (Form fm in Application.OpenForms)
                {
                    if (fm.Name == "FormMyBanCi")
                    {
                        this.BeginInvoke(new MethodInvoker(delegate ()
                        {
                            AlsaTec.ShouYin.FormMyBanCi frm = ((AlsaTec.ShouYin.FormMyBanCi)fm);
                            frm.orderID = orderid;
                            fm.Close();
                        }));
                    }
                }
            }
            catch (Exception exp){ Log.WriteLog("MainForm CompleteFanJieSuan():" + exp.ToString()); }
        }

        private void panel1_SizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fills the whole control background first, then each tab header, with white centred text,
        /// using the same OEM colour rule as tabControl1_SelectedIndexChanged. A failure while
        /// drawing one tab is logged and the loop moves on to the next tab.
        /// </summary>
        private void tabControl1_DrawItem(object sender, DrawItemEventArgs e)
        {
            Boolean isUseOem = false;
            TabObject tabObj = tabControl1.SelectedTab.Tag as TabObject;
            if (!Object.Equals(null, tabObj))
            {
                IBrowser browser = tabObj.browser;
                if (!Object.Equals(null, browser))
                {

                    bool isNoOemLoginPage = (
                                    !browser.Url.ToUpper().Contains("LOGIN")
                                    && !browser.Url.ToUpper().Contains("/NAVIGATION")
                                    && !browser.Url.ToUpper().Contains("MENU")
                                    );
                    if ((!isUseOemNewLogin && !isNoOemLoginPage)) isUseOem = true;
                }
            }
            Brush TabBrush = isUseOem ? new SolidBrush(Color.FromArgb(39, 52, 66)) : new SolidBrush(Color.FromArgb(56,54,53));
            
            Brush topPanBackBrush = isUseOem ? new SolidBrush(Color.FromArgb(39, 52, 66)) : new SolidBrush(Color.FromArgb(44, 42, 43));
            Brush TextBrush = new SolidBrush(Color.White);

            e.Graphics.FillRectangle(topPanBackBrush, tabControl1.ClientRectangle);

            for (int i = 0; i <= tabControl1.TabPages.Count - 1; i++)
            {
                try
                {
                    TabPage tabPage = tabControl1.TabPages[i];
                    System.Drawing.Font TabFont = tabPage.Font;
                    Rectangle TabRec = tabControl1.GetTabRect(i);
                    Rectangle TabRECTEXT = new Rectangle(TabRec.X, TabRec.Y, TabRec.Width, TabRec.Height);
                    Image tabIcon = imageList1.Images[tabPage.ImageIndex];
                    Graphics gp = e.Graphics;
                    gp.FillRectangle(TabBrush, TabRec);
                    StringFormat fs = new StringFormat();
                    fs.LineAlignment = StringAlignment.Center;
                    fs.Alignment = StringAlignment.Center;
                    gp.DrawString(tabPage.Text, TabFont, TextBrush, TabRECTEXT, fs);
                }
                catch (Exception exp)
                {
                    Log.WriteLog("MainForm tabControl1_DrawItem():\r\n" + exp.ToString());
                }
            }
        }

        /// <summary>
        /// Runs the resize handler on the UI thread, which refocuses the current browser.
        /// </summary>
        public void invalidataNow()
        {
            this.Invoke(new MethodInvoker(delegate ()
            {
                MainForm_Resize(null, null);
            }));
        }

        public void focus()
        {
            LoadUrlForSelectTab("javascript:focus()");
        }

        public void ShowErrorMessage(string msg)
        {
            ShowMessageBox(msg, "错误");
        }

        /// <summary>
        /// Posted to the UI thread; after the modal box closes, this form is brought back to the
        /// front.
        /// </summary>
        public void ShowMessageBox(string msg, string title)
        {
            this.BeginInvoke(new MethodInvoker(delegate ()
            {
                MessageBox.Show(msg, title, MessageBoxButtons.OK);
                this.BringToFront();
            }));
        }

        /// <summary>
        /// Invoke blocks the caller until the dialog closes. The chosen path is escaped for a
        /// single-quoted JavaScript string, so C:\img\a'b.png becomes C:\\img\\a\'b.png before
        /// selectFileName receives it.
        /// </summary>
        public void openFileDialog() 
        {
            this.Invoke(new MethodInvoker(delegate ()
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.InitialDirectory = Directory.GetCurrentDirectory() + "\\image\\";
                openFileDialog.Filter = "All Image Files|*.bmp;*.ico;*.gif;*.jpeg;*.jpg;*.png;*.tif;*.tiff|" +
                              "Windows Bitmap(*.bmp)|*.bmp|" +
                              "Windows Icon(*.ico)|*.ico|" +
                              "Graphics Interchange Format (*.gif)|(*.gif)|" +
                              "JPEG File Interchange Format (*.jpg)|*.jpg;*.jpeg|" +
                              "Portable Network Graphics (*.png)|*.png|" +
                              "Tag Image File Format (*.tif)|*.tif;*.tiff";
                openFileDialog.RestoreDirectory = true;
                openFileDialog.FilterIndex = 1;
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    LoadUrl("javascript:selectFileName('" + openFileDialog.FileName.Replace("\\", "\\\\").Replace("'", "\\'") + "')");
                }
            }));
        }

        /// <summary>
        /// Prefers an executable next to the application and otherwise looks up the installed
        /// program's path. When no process with that name was running before, startProcess is
        /// called a second time.
        /// </summary>
        private void btnRemote_Click(object sender, EventArgs e)
        {
            string softPath = "";
            string softName = "";
            if (System.IO.File.Exists(System.IO.Directory.GetCurrentDirectory() + "\\TeamViewerQS.exe"))
            {                
                softPath = System.IO.Directory.GetCurrentDirectory();
                softName = "TeamViewerQS";
            }
            else
            {
                softPath = Common.getSoftSetupPath("TeamViewer");
                softName = "TeamViewer";
            }
            if (string.IsNullOrEmpty(softPath))
            {
                ShowErrorMessage("未找到软件启动路径");
            }
            else
            {
                ShowToast("远程软件启动中...");
                bool isRun = false;
                foreach (Process p in Process.GetProcesses())
                {
                    if (p.ProcessName.Equals(softName))
                    {
                        isRun = true;
                        break;
                    }
                }
                Common.startProcess(softPath, softName + ".exe");
                if (!isRun)
                    Common.startProcess(softPath, softName + ".exe");
            }
        }

        /// <summary>
        /// Same flow as btnRemote_Click, with the path always taken from Common.getSoftSetupPath.
        /// </summary>
        private void btnWeChat_Click(object sender, EventArgs e)
        {
            string softPath = Common.getSoftSetupPath("WeChat");
            string softName = "WeChat";
            if (string.IsNullOrEmpty(softPath))
            {
                ShowErrorMessage("未找到软件启动路径");
            }
            else
            {
                ShowToast("微信软件启动中...");
                bool isRun = false;
                foreach (Process p in Process.GetProcesses())
                {
                    if (p.ProcessName.Equals(softName))
                    {
                        isRun = true;
                        break;
                    }
                }
                Common.startProcess(softPath, softName + ".exe");
                if (!isRun)
                    Common.startProcess(softPath, softName + ".exe");
            }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Log.WriteLog("Application Exit");
            // Application.Exit ends the message loops of all open forms, not just this one.
            Application.Exit();
        }

        System.IAsyncResult IFormExt.BeginInvoke(Delegate method)
        {
            return this.BeginInvoke(method);
        }

        /// <summary>
        /// Lets callers use this form as the owner window for dialogs.
        /// </summary>
        public System.Windows.Forms.IWin32Window getWindow()
        {
            return this;
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// Container for timerUpload, imageList1 and toolTip1; disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Forms timer ticking on the UI thread every 10 minutes once MainForm_Load starts it.
        /// </summary>
        private System.Windows.Forms.Timer timerUpload;
        private System.Windows.Forms.PictureBox imgReturn;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Owner-drawn; every tab page's Tag is expected to be a TabObject once InitParam has run.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// The main tab; neither the header double-click nor CloseAllTab removes it.
        /// </summary>
        private System.Windows.Forms.TabPage tabPage0;
        private System.Windows.Forms.Button btnCLoseAll;
        private System.Windows.Forms.Button btnMin;
        private System.Windows.Forms.Button btnInput;
        private System.Windows.Forms.Button btnReload;
        private System.Windows.Forms.Label lblLoginInfo;
        private System.Windows.Forms.Button btnRemote;
        private System.Windows.Forms.ToolTip toolTip1;
        /// <summary>
        /// Hidden player that the camera uses as its display target.
        /// </summary>
        private AForge.Controls.VideoSourcePlayer vispShoot;

        /// <summary>
        /// Disposes the components container, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the header panel, buttons, tab control and hidden controls, and connects the
        /// form's Load, Activated, FormClosing and FormClosed handlers and the tab control's
        /// DrawItem, SelectedIndexChanged and Resize handlers. tabPage0's Tag starts as a string
        /// until InitParam replaces it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.timerUpload = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnInput = new System.Windows.Forms.Button();
            this.btnReload = new System.Windows.Forms.Button();
            this.btnRemote = new System.Windows.Forms.Button();
            this.btnMin = new System.Windows.Forms.Button();
            this.btnCLoseAll = new System.Windows.Forms.Button();
            this.lblLoginInfo = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage0 = new System.Windows.Forms.TabPage();
            this.imgReturn = new System.Windows.Forms.PictureBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.vispShoot = new AForge.Controls.VideoSourcePlayer();
            this.panel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage0.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgReturn)).BeginInit();
            this.SuspendLayout();
            // 
            // timerUpload
            // 
            this.timerUpload.Interval = 600000;
            this.timerUpload.Tick += new System.EventHandler(this.timerUpload_Tick);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(39, 52, 66);
            this.panel1.Controls.Add(this.btnInput);
            this.panel1.Controls.Add(this.btnReload);
            this.panel1.Controls.Add(this.btnRemote);
            this.panel1.Controls.Add(this.btnMin);
            this.panel1.Controls.Add(this.btnCLoseAll);
            this.panel1.Controls.Add(this.lblLoginInfo);
            this.panel1.Controls.Add(this.tabControl1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1707, 1000);
            this.panel1.TabIndex = 2;
            // 
            // btnInput
            // 
            this.btnInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnInput.BackColor = System.Drawing.Color.FromArgb(39, 52, 66);
            this.btnInput.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnInput.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnInput.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInput.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnInput.Image = AlsaTec.Properties.Resources.input;
            this.btnInput.Location = new System.Drawing.Point(1578, 0);
            this.btnInput.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnInput.Name = "btnInput";
            this.btnInput.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnInput.Size = new System.Drawing.Size(44, 41);
            this.btnInput.TabIndex = 4;
            this.toolTip1.SetToolTip(this.btnInput, "手写板");
            this.btnInput.UseVisualStyleBackColor = false;
            this.btnInput.Click += new System.EventHandler(this.btnInput_Click);
            // 
            // btnReload
            // 
            this.btnReload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReload.BackColor = System.Drawing.Color.FromArgb(39, 52, 66);
            this.btnReload.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnReload.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnReload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReload.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnReload.Image = AlsaTec.Properties.Resources.reload;
            this.btnReload.Location = new System.Drawing.Point(1493, 0);
            this.btnReload.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnReload.Name = "btnReload";
            this.btnReload.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnReload.Size = new System.Drawing.Size(44, 41);
            this.btnReload.TabIndex = 6;
            this.toolTip1.SetToolTip(this.btnReload, "重新加载");
            this.btnReload.UseVisualStyleBackColor = false;
            this.btnReload.Click += new System.EventHandler(this.btnReload_Click);
            // 
            // btnRemote
            // 
            this.btnRemote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemote.BackColor = System.Drawing.Color.FromArgb(39, 52, 66);
            this.btnRemote.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnRemote.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnRemote.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRemote.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnRemote.Image = AlsaTec.Properties.Resources.remote;
            this.btnRemote.Location = new System.Drawing.Point(1536, 0);
            this.btnRemote.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnRemote.Name = "btnRemote";
            this.btnRemote.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnRemote.Size = new System.Drawing.Size(44, 41);
            this.btnRemote.TabIndex = 5;
            this.toolTip1.SetToolTip(this.btnRemote, "请求远程");
            this.btnRemote.UseVisualStyleBackColor = false;
            this.btnRemote.Click += new System.EventHandler(this.btnRemote_Click);
            // 
            // btnMin
            // 
            this.btnMin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMin.BackColor = System.Drawing.Color.FromArgb(39, 52, 66);
            this.btnMin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnMin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMin.Font = new System.Drawing.Font("微软雅黑", 10.40462F);
            this.btnMin.Image = AlsaTec.Properties.Resources.min;
            this.btnMin.Location = new System.Drawing.Point(1621, 0);
            this.btnMin.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnMin.Name = "btnMin";
            this.btnMin.Size = new System.Drawing.Size(44, 41);
            this.btnMin.TabIndex = 3;
            this.toolTip1.SetToolTip(this.btnMin, "最小化");
            this.btnMin.UseVisualStyleBackColor = false;
            this.btnMin.Click += new System.EventHandler(this.btnMin_Click);
            // 
            // btnCLoseAll
            // 
            this.btnCLoseAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCLoseAll.BackColor = System.Drawing.Color.FromArgb(212, 64, 39);
            this.btnCLoseAll.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnCLoseAll.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCLoseAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCLoseAll.Font = new System.Drawing.Font("微软雅黑", 10.40462F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCLoseAll.Image = AlsaTec.Properties.Resources.exit;
            this.btnCLoseAll.Location = new System.Drawing.Point(1665, 0);
            this.btnCLoseAll.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnCLoseAll.Name = "btnCLoseAll";
            this.btnCLoseAll.Size = new System.Drawing.Size(44, 41);
            this.btnCLoseAll.TabIndex = 2;
            this.toolTip1.SetToolTip(this.btnCLoseAll, "关闭");
            this.btnCLoseAll.UseVisualStyleBackColor = false;
            this.btnCLoseAll.Click += new System.EventHandler(this.btnCLoseAll_Click);
            // 
            // lblLoginInfo
            // 
            this.lblLoginInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLoginInfo.AutoSize = true;
            this.lblLoginInfo.BackColor = System.Drawing.Color.FromArgb(39, 52, 66);
            this.lblLoginInfo.Font = new System.Drawing.Font("微软雅黑", 12.1F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblLoginInfo.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.lblLoginInfo.Location = new System.Drawing.Point(1492, 0);
            this.lblLoginInfo.Name = "lblLoginInfo";
            this.lblLoginInfo.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.lblLoginInfo.Size = new System.Drawing.Size(0, 38);
            this.lblLoginInfo.TabIndex = 1;
            this.lblLoginInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage0);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabControl1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tabControl1.ImageList = this.imageList1;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Padding = new System.Drawing.Point(10, 5);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1707, 1000);
            this.tabControl1.TabIndex = 1;
            this.tabControl1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabControl1_DrawItem);
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            this.tabControl1.Resize += new System.EventHandler(this.MainForm_Resize);
            // 
            // tabPage0
            // 
            this.tabPage0.BackColor = System.Drawing.Color.White;
            this.tabPage0.Controls.Add(this.vispShoot);
            this.tabPage0.Controls.Add(this.imgReturn);
            this.tabPage0.ImageIndex = 1;
            this.tabPage0.Location = new System.Drawing.Point(4, 40);
            this.tabPage0.Margin = new System.Windows.Forms.Padding(0);
            this.tabPage0.Name = "tabPage0";
            this.tabPage0.Size = new System.Drawing.Size(1699, 956);
            this.tabPage0.TabIndex = 0;
            this.tabPage0.Tag = "主界面";
            this.tabPage0.Text = "主界面  ";
            // 
            // imgReturn
            // 
            this.imgReturn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.imgReturn.Image = AlsaTec.Properties.Resources.sign_in;
            this.imgReturn.Location = new System.Drawing.Point(0, 932);
            this.imgReturn.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.imgReturn.Name = "imgReturn";
            this.imgReturn.Size = new System.Drawing.Size(32, 32);
            this.imgReturn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.imgReturn.TabIndex = 0;
            this.imgReturn.TabStop = false;
            this.imgReturn.Visible = false;
            this.imgReturn.Click += new System.EventHandler(this.imgReturn_Click);
            // 
            // imageList1
            // 
            // MainForm.resx (选项卡图标、窗口图标) 不在代码库中: 选项卡图标为 10 张空白图, 窗口用默认图标
            for (int i = 0; i < 10; i++) this.imageList1.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "blueprint.png");
            this.imageList1.Images.SetKeyName(1, "home.png");
            this.imageList1.Images.SetKeyName(2, "cup.png");
            this.imageList1.Images.SetKeyName(3, "members.png");
            this.imageList1.Images.SetKeyName(4, "buy.png");
            this.imageList1.Images.SetKeyName(5, "report.png");
            this.imageList1.Images.SetKeyName(6, "setup.png");
            this.imageList1.Images.SetKeyName(7, "scms.png");
            this.imageList1.Images.SetKeyName(8, "预定.png");
            this.imageList1.Images.SetKeyName(9, "money.jpg");
            // 
            // vispShoot
            // 
            this.vispShoot.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.vispShoot.Location = new System.Drawing.Point(228, 163);
            this.vispShoot.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.vispShoot.Name = "vispShoot";
            this.vispShoot.Size = new System.Drawing.Size(321, 404);
            this.vispShoot.TabIndex = 16;
            this.vispShoot.VideoSource = null;
            this.vispShoot.Visible = false;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1707, 1000);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "菜嬷嬷餐饮管理系统";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage0.ResumeLayout(false);
            this.tabPage0.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgReturn)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
