/*
 * Updates a client program in a borderless window. On load, a background thread compares the
 * server's version with the local version.ini, downloads and unpacks the zip, closes the running
 * client processes, copies the files over the startup folder and records the new version. Progress
 * reaches the labels through showInfo, which hands the update to the UI thread with Invoke.
 * Whatever the outcome, the thread ends by starting the client when it was not running at first or
 * was closed here, and then closes the form; errors only go to the log.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace UpgradeTool
{
    /// <summary>
    /// 升级窗口: 向服务器查询客户端的新版本(clientversion.ashx 答复 "客户端版本;客户端文件;升级工具版本;升级工具文件"),
    /// 比本地 version.ini 新就下载 ClientFile/客户端文件(zip), 关闭客户端, 把文件更新到启动目录, 最后启动客户端
    /// </summary>
    public class UpgradeForm : Form
    {
        private Label lblInfo;
        private ProgressBar progressBar1;
        private Label lblPercent;
        private string clientName;

        public UpgradeForm(string clientName)
        {
            InitializeComponent();
            // WebClient requests made afterwards, such as the version query, go straight to the
            // server without the system proxy.
            WebRequest.DefaultWebProxy = null;
            this.clientName = clientName;
        }
        private void UpgradeForm_Load(object sender, EventArgs e)
        {
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(upgrade));
            thread.Start();
        }
        private void showInfo(string text, int percent)
        {
            this.Invoke(new MethodInvoker(delegate()
            {
                lblInfo.Text = text;
                // ProgressBar throws outside its 0 to 100 range, so the value is clamped first:
                // 120 shows as 100 and -5 as 0.
                progressBar1.Value = Math.Max(0, Math.Min(100, percent));
                lblPercent.Text = progressBar1.Value + "%";
            }));
        }
        private void upgrade()
        {
            List<Process> clients = getClientProcesses();
            bool startClient = clients.Count == 0;//客户端没在运行时, 最后启动它
            try
            {
                string versionFile = Path.Combine(Application.StartupPath, "version.ini");
                // A missing version.ini counts as 1.0.0. Line breaks are removed before trimming,
                // so "2.1.3\r\n" reads as 2.1.3. A malformed text makes new Version throw, which
                // lands in the catch and skips the upgrade.
                string localVersion = File.Exists(versionFile) ? File.ReadAllText(versionFile).Replace("\r\n", "").Trim() : "1.0.0";
                string[] list = getServerVersion().Split(';');
                string newVersion = list[0];
                // Version compares part by part: server 2.10.0 against local 2.9.5 is newer
                // because 10 > 9. An equal or older server version returns here, and the finally
                // then starts the client only if none was running.
                if (new Version(newVersion).CompareTo(new Version(localVersion)) <= 0)
                    return;

                // GetTempPath ends with a separator, so the zip name from the reply is simply
                // appended. A reply with fewer than two fields throws here and is logged.
                string zipFile = Path.GetTempPath() + list[1];
                string errorMsg;
                showInfo("正在下载" + clientName + " " + newVersion, 0);
                // A failed download returns before anything is closed or changed, so a running
                // client keeps running.
                if (!FileManager.DownLoadFile(zipFile, originDomain + "/qiantaiweb/ClientFile/" + list[1], percent => showInfo("正在下载" + clientName + " " + newVersion, percent), out errorMsg))
                    return;

                showInfo("正在关闭" + clientName, 100);
                closeClients(clients);
                // Set right after closing, so the finally starts the client again even if
                // extracting or copying throws.
                startClient = true;
                showInfo("正在更新文件", 100);
                string dir = Path.Combine(Path.GetTempPath(), clientName + newVersion);
                // The folder is cleared first because ExtractToDirectory throws when a file it
                // extracts already exists.
                FileManager.DeleteFolder(dir);
                ZipFile.ExtractToDirectory(zipFile, dir);
                FileManager.CopyDir(dir, Application.StartupPath);
                FileManager.DeleteFolder(dir);
                File.Delete(zipFile);
                // The version is written last, so a failure in any earlier step keeps the old
                // version and the next run tries again.
                File.WriteAllText(versionFile, newVersion);
            }
            catch (Exception ex)
            {
                Log.WriteLog("UpgradeForm upgrade():\r\n" + ex.ToString());
            }
            finally
            {
                if (startClient)
                    runClient();
                // Close must run on the UI thread, and this code runs on the worker thread.
                this.Invoke(new MethodInvoker(delegate() { this.Close(); }));
            }
        }
        /// <summary>
        /// 服务器地址(同 AlsaTec 的 originDomain: https 换成 http)
        /// </summary>
        private static string originDomain
        {
            get
            {
                string url = Common.DefaultUrl;
                if (url.StartsWith("https://", StringComparison.CurrentCultureIgnoreCase)) url = "http://" + url.Substring(8);
                return url;
            }
        }
        private static string getServerVersion()
        {
            string url = originDomain + "/qiantaiweb/ClientFile/clientversion.ashx";
            string groupid = getUID("SysGroupInfo");
            string storeid = getUID("SysStoreInfo");
            // The IDs are appended only when both tables give a non-blank UID; otherwise the plain
            // address is asked.
            if (!String.IsNullOrWhiteSpace(groupid) && !String.IsNullOrWhiteSpace(storeid))
                url = url + "?groupid=" + groupid + "&storeid=" + storeid;
            using (WebClient client = new WebClient())
                return client.DownloadString(url);
        }
        private static string getUID(string table)
        {
            DataTable dt = Common.executeQueryReturnTable("select UID from " + table, null);
            // Only the first row's UID is used; a null table or one with no rows gives "".
            return dt != null && dt.Rows.Count > 0 ? dt.Rows[0]["UID"].ToString() : "";
        }
        /// <summary>
        /// 运行中的客户端: 按进程名, 以及客户端记在 process.ini [PList] Main 的进程号
        /// </summary>
        private List<Process> getClientProcesses()
        {
            List<Process> list = Process.GetProcessesByName(clientName).ToList();
            string ini = Path.Combine(Application.StartupPath, "process.ini");
            // The first line beginning with "Main=" is taken wherever it sits in the file. For
            // example, Main=4312 adds process 4312 unless a process with that id was already found
            // by name.
            string line = File.Exists(ini) ? File.ReadAllLines(ini).FirstOrDefault(l => l.StartsWith("Main=")) : null;
            int pid;
            if (line != null && int.TryParse(line.Substring(5), out pid) && !list.Any(p => p.Id == pid))
            {
                // GetProcessById throws ArgumentException when no process has that id, such as a
                // stale entry, and that case is ignored.
                try { list.Add(Process.GetProcessById(pid)); }
                catch (ArgumentException) { }
            }
            return list;
        }
        /// <summary>
        /// 请客户端关闭, 不关就结束它
        /// </summary>
        private static void closeClients(List<Process> clients)
        {
            foreach (Process p in clients)
            {
                // If CloseMainWindow fails, the || skips the wait and kills at once; otherwise the
                // process gets 10 s to exit before Kill. The second wait, also up to 10 s, lets
                // the process end before its files are overwritten.
                if (!p.CloseMainWindow() || !p.WaitForExit(10000))
                    p.Kill();
                p.WaitForExit(10000);
            }
        }
        private void runClient()
        {
            try
            {
                // The client starts from the startup folder with that folder as its working
                // directory; a failure is only logged.
                ProcessStartInfo info = new ProcessStartInfo(Path.Combine(Application.StartupPath, clientName + ".exe"));
                info.WorkingDirectory = Application.StartupPath;
                Process.Start(info);
            }
            catch (Exception ex)
            {
                Log.WriteLog("UpgradeForm runClient():\r\n" + ex.ToString());
            }
        }

        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lblPercent = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("宋体", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblInfo.Location = new System.Drawing.Point(67, 40);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(360, 25);
            this.lblInfo.Text = "正在检查更新...";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(67, 75);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(432, 29);
            // 
            // lblPercent
            // 
            this.lblPercent.Font = new System.Drawing.Font("宋体", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblPercent.Location = new System.Drawing.Point(440, 40);
            this.lblPercent.Name = "lblPercent";
            this.lblPercent.Size = new System.Drawing.Size(60, 25);
            // 
            // UpgradeForm
            // 
            this.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.ClientSize = new System.Drawing.Size(570, 152);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lblPercent);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "UpgradeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "UpgradeTool";
            this.Load += new System.EventHandler(this.UpgradeForm_Load);
            this.ResumeLayout(false);
        }
    }
}
