/*
 * Runs a service window that starts a bridge program, chosen by the local "diancaibao" setting,
 * and passes it this window's handle; the two then trade WMA_InterPro window messages. An incoming
 * command code from 1 to 8 names a TXT\Tn.TXT file. getHandler reads that file in GB2312, passes
 * it to a handler from a factory, and writes the handler's response file; only after that is the
 * handler's ResponseParam posted back. HostHandle is learned from the first incoming message, is
 * the target of every reply, and is reset when the service stops. A single shared instance lives
 * in _instatnce and is cleared when the form closes.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Configuration;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Diagnostics;
using System.Web;
using System.ServiceModel;

using Newtonsoft.Json.Linq;
using AlsaTec.DianCaiBao.KYJ;
using Newtonsoft.Json;

namespace AlsaTec.DianCaiBao
{
    public partial class frmDianCaiBao : Form, ICallBack
    {
        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        private static extern bool PostMessageWin32(IntPtr hWnd, int Msg, int wParam, int lParam);

        // The bridge programs and window messages between processes exist only on Windows: elsewhere
        // nothing is posted, and ShellExecute answers as for a missing program (2, file not found).
        public static bool PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam)
        {
            // The && short-circuits, so off Windows the user32 entry point is never called and the
            // result is false.
            return Environment.OSVersion.Platform == PlatformID.Win32NT && PostMessageWin32(hWnd, Msg, wParam, lParam);
        }

        public static int ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd)
        {
            // ShellExecute reports success with a value above 32, so the fallback 2 is read by
            // StartService as a failed start.
            return Environment.OSVersion.Platform == PlatformID.Win32NT ? ShellExecuteWin32(hwnd, lpOperation, lpFile, lpParameters, lpDirectory, nShowCmd) : 2;
        }

        /// <summary>  
        /// 帮助打开文件如html文件，可执行文件等  
        /// </summary>  
        [DllImport("Shell32.dll", EntryPoint = "ShellExecute")]
        private static extern int ShellExecuteWin32(
                IntPtr hwnd,
                string lpOperation,
                string lpFile,
                string lpParameters,
                string lpDirectory,
                int nShowCmd
                );
        public const int GWL_WNDPROC = (-4);
        public const int GWL_USERDATA = (-21);
        public IntPtr HostHandle = IntPtr.Zero;
        public const int WM_SIZE = 0X5;
        public const int WM_USER = 0X400;
        public const int WM_CLOSE = 0X10;
        public const int WM_DESTORY = 0X2;
        public const int WM_QUIT = 0X12;
        /// <summary>
        /// WM_USER + 0x100 gives 0x500 (1280). This is the one private message id used both ways
        /// with the bridge program; the command code rides in lParam.
        /// </summary>
        public const int WMA_InterPro = WM_USER + 0x100;
        /// <summary>
        /// The single shared form used by the static Show and CloseForm. FormClosed resets it to
        /// null.
        /// </summary>
        private static frmDianCaiBao _instatnce;

        public const int SW_SHOWNORMAL = 1;



        /// <summary>
        /// A new instance is created only when none exists or the old one is disposed. So autoStart
        /// only takes effect on creation; calling Show(true) on a live form does not start the
        /// service again.
        /// </summary>
        public static void Show(bool autoStart)
        {
            if (Object.Equals(_instatnce, null) || _instatnce.IsDisposed)
            {
                _instatnce = new frmDianCaiBao(autoStart);
            }

            // WM_USER is 0x400, so the width is set to 1024 pixels, paired with a height of 768.
            _instatnce.Width = WM_USER;
            _instatnce.Height = 768;
            _instatnce.Show();
            _instatnce.BringToFront();

        }

        public static void CloseForm()
        {
            // If the form was already closed, FormClosed has nulled the field, so this does
            // nothing.
            if (!Object.Equals(_instatnce, null)) _instatnce.Close();
        }

        /// <summary>
        /// Set only when the KYJ data window is opened from the download button. WndProc sends code
        /// 97 replies to it while it is set.
        /// </summary>
        private frmKYJ kyjForm;
        private bool AutoStart = false;     // 是否自动启动服务
        /// <summary>
        /// Guards FormClosing: it is set before the nested Close call so that the second
        /// FormClosing pass skips the prompt.
        /// </summary>
        private bool closeAsked = false;    // 是否已经询问过关闭对话框的问题

        public frmDianCaiBao()
        {
           
            InitializeComponent();
            // URLs are initialised here, but frmDianCaiBao_Load later overwrites domain, ServerUrl
            // and MemberUrl from app settings.
            Settings.initUrl();
            btnStartService.Enabled = true;
            btnStopService.Enabled = false;
            btnDownloadData.Enabled = false;
            lblStatus.Text = "服务已停止";
        }

        public frmDianCaiBao(bool autoStart)
            : this()
        {
            this.AutoStart = autoStart;
        }

        private void frmDianCaiBao_Load(object sender, EventArgs e)     // 窗体加载
        {

            string serverurl = ConfigurationManager.AppSettings["defaulturl"];
            // An empty or missing "defaulturl" falls back to the built-in server address.
            // Otherwise the value is trimmed.
            Settings.domain = (string.IsNullOrEmpty(serverurl) ? "http://v2.orderserver.example" : serverurl.Trim());
            Settings.originDomain = Settings.domain;
            if (Settings.domain.StartsWith("http://", StringComparison.CurrentCultureIgnoreCase)) Settings.domain = "https://" + Settings.domain.Substring(7);
            if (Settings.originDomain.StartsWith("https://", StringComparison.CurrentCultureIgnoreCase)) Settings.originDomain = "http://" + Settings.originDomain.Substring(8);
            Settings.ServerUrl = Settings.domain + "/QiantaiWeb";
            Settings.MemberUrl = Settings.domain + "/MemberWeb";

            try
            {
                // Stale bridge processes left from an earlier run are killed before any new start.
                // A failure here, for example access denied, is ignored so that loading still
                // finishes.
                KillProcess();

            }
            catch
            {

            }

            if (this.AutoStart)     // 如果是自动启动
            {
                this.StartService();
            }
        }

        private void btnStartService_Click(object sender, EventArgs e)
        {
            this.StartService();
        }

        private void btnStopService_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("确定需要停止服务吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) this.StopService();
        }

        private void btnGenData_Click(object sender, EventArgs e)
        {
            DianCaiBaoDataGeneratorFactory.GetGenerator().GenerateBaseData();
            MessageBox.Show("基础数据已经生成！");
        }

        private void btnDownloadData_Click(object sender, EventArgs e)
        {
            // Only the stored value "1" triggers regeneration before the handler data is reloaded.
            if (Object.Equals(Common.getLocalSettings("autogendata", "0"), "1")) DianCaiBaoDataGeneratorFactory.GetGenerator().GenerateBaseData();
            AbsDianCaiBaoHandler.initData();

            string diancaibao = Common.getLocalSettings("diancaibao");
            // Both KYJ and KYJHX open the modal data window, which is given this form. Every other
            // kind instead posts code 12 straight to the bridge.
            if (!string.IsNullOrEmpty(diancaibao) && ("KYJ".Equals(diancaibao, StringComparison.CurrentCultureIgnoreCase) || "KYJHX".Equals(diancaibao, StringComparison.CurrentCultureIgnoreCase)))
            {
                // 对于科脉基础数据，显示数据输入窗口
                kyjForm = new frmKYJ(this);
                kyjForm.ShowDialog();   // 模态对话框
            }
            else
            {
                PostMessage(HostHandle, WMA_InterPro, 0, 12);

            }
        }


        public void downloadKYJData()
        {
            // Posts the same code 11 that WndProc forwards when code 11 arrives from the bridge.
            PostMessage(HostHandle, WMA_InterPro, 0, 11);

        }

        public string getMessage()
        {
            // Read fresh on every call from TXT\CONN.txt under the startup folder, in GB2312. Used
            // by the code 97 branch of WndProc.
            return File.ReadAllText(Application.StartupPath + "\\TXT\\CONN.txt", Encoding.GetEncoding("GB2312"));
        }

        private void btnSetup_Click(object sender, EventArgs e)
        {
            frmSetup frm = new frmSetup();
            frm.ShowDialog(this);
        }

        /// <summary>  
        /// 开始处理请求，接收并处理点菜宝写入文件的命令的信号  
        /// </summary>  
        public void StartService()
        {
            // This setting-to-program mapping must stay in step with KillProcess, which kills by
            // the same names without ".exe". An empty value or "BL" picks WX600 or WX depending on
            // "usecaipu"; any unlisted value, KYJHX included, picks LXHX.
            string diancaibao = Common.getLocalSettings("diancaibao");
            bool usecaipu = Common.getLocalSettings("usecaipu", "0").Equals("1");
            int res;
            if (string.IsNullOrEmpty(diancaibao) || "BL".Equals(diancaibao, StringComparison.CurrentCultureIgnoreCase))
            {
                if (!usecaipu)
                    res = ShellExecute(this.Handle, "open", "WX600.exe", this.Handle.ToString(), "", SW_SHOWNORMAL);
                else
                    res = ShellExecute(this.Handle, "open", "WX.exe", this.Handle.ToString(), "", SW_SHOWNORMAL);
            }
            else if ("BLJS".Equals(diancaibao, StringComparison.CurrentCultureIgnoreCase))
            {
                res = ShellExecute(this.Handle, "open", "WX708.exe", this.Handle.ToString(), "", SW_SHOWNORMAL);
            }
            else if ("LX".Equals(diancaibao, StringComparison.CurrentCultureIgnoreCase))
            {
                res = ShellExecute(this.Handle, "open", "LX70.exe", this.Handle.ToString(), "", SW_SHOWNORMAL);
            }
            else if ("KYJ".Equals(diancaibao, StringComparison.CurrentCultureIgnoreCase))
            {
                res = ShellExecute(this.Handle, "open", "LX.exe", this.Handle.ToString(), "", SW_SHOWNORMAL);
            }
            else
            {
                res = ShellExecute(this.Handle, "open", "LXHX.exe", this.Handle.ToString(), "", SW_SHOWNORMAL);
            }

            // A ShellExecute result above 32 means the program was launched. Lower values are
            // error codes, so the buttons are left in the stopped state.
            if (res > 32)
            {
                txtMessage.AppendText(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss;") +  "  无线服务器启动成功！");
                txtMessage.AppendText(Environment.NewLine);
                btnStartService.Enabled = false;
                btnStopService.Enabled = true;
                btnDownloadData.Enabled = true;
                lblStatus.Text = "服务已启动";
            }
            else
            {
                txtMessage.AppendText(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss;") + "  无线服务器启动失败！");
                txtMessage.AppendText(Environment.NewLine);
                btnStartService.Enabled = true;
                btnStopService.Enabled = false;
                btnDownloadData.Enabled = false;
            }
        }



        /// <summary>  
        /// 停止处理请求  
        /// </summary>  
        public void StopService()
        {
            // This constructor makes the timer its own callback state. The callback can therefore
            // cast state back to the timer and dispose it. The due time of 2000 ms with period -1
            // fires once.
            System.Threading.Timer t1 = new System.Threading.Timer(new TimerCallback(TimerProc1));
            t1.Change(2000, -1);
        }
        /// <summary>
        /// Runs on a thread-pool thread, so the control updates go through Invoke. If the form is
        /// already disposed by then, Invoke throws and the catch swallows it.
        /// </summary>
        private void TimerProc1(object state)
        {
            System.Threading.Timer t1 = (System.Threading.Timer)state;
            t1.Dispose();     //关闭定时器
            try
            {
                KillProcess();
                // Clearing the handle lets the next bridge start register its own handle on its
                // first message.
                HostHandle = IntPtr.Zero;
                MethodInvoker methodDelegate = () =>
                    {
                        lblStatus.Text = "服务已停止";
                        btnStartService.Enabled = true;
                        btnStopService.Enabled = false;
                        btnDownloadData.Enabled = false;
                    }; this.Invoke(methodDelegate);
            }
            catch
            {

            }
        }

        private void KillProcess()
        {
            string prName = "";
            string diancaibao = Common.getLocalSettings("diancaibao");
            if (string.IsNullOrEmpty(diancaibao) || "BL".Equals(diancaibao, StringComparison.CurrentCultureIgnoreCase))
            {
                bool usecaipu = Common.getLocalSettings("usecaipu", "0").Equals("1");
                if (!usecaipu)
                    prName = "WX600";
                else
                    prName = "WX";
            }
            else if ("BLJS".Equals(diancaibao, StringComparison.CurrentCultureIgnoreCase))
            {
                prName = "WX708";
            }
            else if ("LX".Equals(diancaibao, StringComparison.CurrentCultureIgnoreCase))
            {
                prName = "LX70";
            }
            else if ("KYJ".Equals(diancaibao, StringComparison.CurrentCultureIgnoreCase))
            {
                prName = "LX";
            }
            else
            {
                prName = "LXHX";
            }
            // An empty array means no match. Every process with this name is killed, not only the
            // one this form started.
            Process[] processes = Process.GetProcessesByName(prName);
            if (!Object.Equals(processes, null))
            {
                foreach (Process p in processes) p.Kill();
            }
        }

        protected override void WndProc(ref Message msg)
        {
            int wParam = (int)msg.Msg;
            if (msg.Msg == WMA_InterPro)
            {
                // Only the first WMA_InterPro message sets HostHandle, from its lParam. That same
                // value then also goes through the command checks below.
                if (HostHandle == IntPtr.Zero)
                {
                    HostHandle = msg.LParam;
                }
                txtMessage.AppendText("收到基站信号");
                txtMessage.AppendText(msg.LParam.ToString());
                txtMessage.AppendText(Environment.NewLine);
                // Code 10 writes "1" to TXT\DL.TXT before echoing 10, so the file is already in
                // place when the bridge sees the reply.
                if (msg.LParam.ToInt32() == 10)//解锁信号
                {
                    string path = Application.StartupPath + "\\TXT\\DL.TXT";
                    File.WriteAllText(path, "1");

                    PostMessage(HostHandle, WMA_InterPro, 0, 10);

                }
                else if (msg.LParam.ToInt32() == 11)
                {
                    PostMessage(HostHandle, WMA_InterPro, 0, 11);
                }
                else if (msg.LParam.ToInt32() == 97)//科脉软件的请求
                {

                    string message = getMessage();
                    if (!object.Equals(null, kyjForm))
                        kyjForm.sendMessage(message);
                    else MessageBox.Show(message);                
                }
                else
                {
                    int lParam = msg.LParam.ToInt32();
                    // Codes 1 to 8 map to TXT\T1.TXT to TXT\T8.TXT; for example lParam 3 reads
                    // TXT\T3.TXT. Codes outside the handled set are only logged.
                    if (lParam <= 8 && lParam >= 1)//其他与后台交互的命令                
                    {
                        string path = Application.StartupPath + "\\TXT\\T" + lParam.ToString() + ".TXT";//接收点菜宝传送的命令
                        IDianCaiBaoHandler handler = getHandler(path, lParam);//根据点菜宝传送过来的命令创建不同的handler对象
                        // getHandler has already written the response file, so the bridge can read
                        // it as soon as this signal arrives.
                        PostMessage(HostHandle, WMA_InterPro, 0, handler.ResponseParam);//向该命令对象发送相应的信号
                    }
                }

            }

            // All messages, including WMA_InterPro, still reach the base handler.
            base.WndProc(ref msg);
        }



        /// <summary>
        /// 根据获得的文件创建命令对象
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        private IDianCaiBaoHandler getHandler(string fileName, int lParam)
        {
            IDianCaiBaoHandler handler;
            string diancaibao = Common.getLocalSettings("diancaibao");
            // For KYJ and KYJHX the whole file becomes one string element; the default path splits
            // it into lines. All branches read and write GB2312.
            if (!string.IsNullOrEmpty(diancaibao) && "KYJ".Equals(diancaibao, StringComparison.CurrentCultureIgnoreCase))
            {
                string str = File.ReadAllText(fileName, Encoding.GetEncoding("GB2312"));
                string[] lines = new string[] { str };
                handler = KYJHandlerFactory.GetHandler(lines, lParam);
                // The handler reports progress back through this form's ICallBack writeText and
                // writeLine.
                handler.SetCallback(this);
                String response = handler.HandleMessage(lines);

                File.WriteAllText(handler.ResponseFile, response, Encoding.GetEncoding("GB2312"));

            }
            else if (!string.IsNullOrEmpty(diancaibao) && "KYJHX".Equals(diancaibao, StringComparison.CurrentCultureIgnoreCase))
            {
                string str = File.ReadAllText(fileName, Encoding.GetEncoding("GB2312"));
                string[] lines = new string[] { str };
                handler = KYJHandlerFactory.GetHXHandler(lines, lParam);
                handler.SetCallback(this);
                String response = handler.HandleMessage(lines);

                File.WriteAllText(handler.ResponseFile, response, Encoding.GetEncoding("GB2312"));

            }
            else
            {

                string[] lines = File.ReadAllLines(fileName, Encoding.GetEncoding("GB2312"));
                handler = DianCaiBaoHandlerFactory.GetHandler(lines, lParam);
                handler.SetCallback(this);
                String response = handler.HandleMessage(lines);

                File.WriteAllText(handler.ResponseFile, response, Encoding.GetEncoding("GB2312"));
            }


            return handler;
        }

        private void frmDianCaiBao_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!this.closeAsked)   // 尚未询问过是否关闭
            {
                // Only Yes and No are possible here. No cancels the close; Yes tells the bridge
                // window to close, schedules the delayed kill, and closes again.
                DialogResult result = MessageBox.Show("关闭本窗口将导致点菜宝无法正常工作。\r\n是否确认要关闭？", "警告", MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    this.closeAsked = true;  // 不要再次询问
                    PostMessage(HostHandle, WM_CLOSE, 0, 0);    // 关闭即时程序
                    this.StopService();     // 停止服务
                    this.Close();
                }
                else if (result == DialogResult.No)
                {
                    e.Cancel = true;        // 取消关闭
                }
            }
        }

        // 双击最小化的消息提示图标，主窗口显示出来
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {


            // Width 1024 (WM_USER) and height 768 match the size set in Show.
            this.Width = WM_USER;
            this.Height = 768;
            this.ShowInTaskbar = true;

        }



        private void frmDianCaiBao_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // StopService is called here as well as on the Yes path of FormClosing, so a
                // confirmed close schedules the delayed kill twice.
                this.StopService();
            }
            catch
            {

            }
            _instatnce = null;

        }

        #region ICallBack Members

        public void writeText(string msg)
        {
            txtMessage.AppendText(msg);
        }

        /// <summary>
        /// Unlike writeText, this also appends the message to the "diancaibao" log.
        /// </summary>
        public void writeLine(string msg)
        {
            txtMessage.AppendText(msg);
            txtMessage.AppendText(Environment.NewLine);

            Log.WriteLog("diancaibao", msg);
        }

        #endregion

        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
