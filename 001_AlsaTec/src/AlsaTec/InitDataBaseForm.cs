/*
 * Startup splash form that, on a background thread started at Load, tests the database connection
 * and clears already uploaded local data. When Common.LocalConnectionStatus allows, it then asks
 * the server for the latest upgrade-tool version. If that version is newer than the one stored in
 * local settings, the form switches to a progress panel and downloads the file to the temp folder.
 * It then backs up the existing UpgradeTool.exe and moves the new file into the startup folder.
 * Control updates and closes made from the worker thread go through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DotNetBrowser;
using System.Media;

namespace AlsaTec
{
    public class InitDataBaseForm : Form
    {
        private Label label1;
        private Panel pnlUpgrade;
        private Label label2;
        private ProgressBar progressBar1;
        private Label lblPercent;
        /// <summary>
        /// Set to true once the database stage of initConnection has finished, whether or not the
        /// connection worked.
        /// </summary>
        public bool initSuccess { get; set; }
        /// <summary>
        /// Inverse of initSuccess.
        /// </summary>
        public bool IsExit { get { return !initSuccess; } }
        /// <summary>
        /// Designer component container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public InitDataBaseForm()
        {
            InitializeComponent();
            // Clears the process-wide default proxy, so WebRequest calls here and elsewhere in the
            // process connect directly.
            WebRequest.DefaultWebProxy = null;
            // Loads settings in the constructor, before Load starts the worker, so
            // Settings.originDomain is ready when getServerVersion builds its URL.
            initUrl();
        }
        private void InitDataBaseForm_Load(object sender, EventArgs e)
        {
            // pnlUpgrade was added to Controls first and so sits on top after layout; this puts
            // the status label in front until an upgrade is found.
            label1.BringToFront();
            // Runs the whole init and upgrade sequence off the UI thread so the splash keeps
            // painting.
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(initConnection));
            thread.Start();            
        }
        /// <summary>
        /// Closes the form from any thread: it marshals Close to the UI thread when called from the
        /// worker, and does nothing if the window handle was never created.
        /// </summary>
        protected void closeForm()
        {
            if (this.IsHandleCreated)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        this.Close();
                    }));
                }
                else
                    this.Close();
            }
        }

        /// <summary>
        /// Runs on the worker thread. The database stage opens and closes a connection, and only if
        /// that works it updates the label and calls delUploadedData. Any exception in this stage
        /// is swallowed. Afterwards the method either starts the upgrade check or closes the form.
        /// </summary>
        private void initConnection()
        {
            try
            {
                bool connectionSucceed = false;
                IDbConnection connection = null;
                try
                {
                    connection = DataManager.Instance.GetConnection();
                    connectionSucceed = true;
                }
                catch (Exception ex)
                {
                    // GetConnection threw, so connection is still null here; which message is
                    // shown depends only on DataManager.usingSqlServer.
                    if (connection == null && DataManager.usingSqlServer)
                        MessageBox.Show("无法连接到指定的sqlserver数据库,请检查配置文件");
                    else
                        MessageBox.Show(ex.Message);                   
                }
                finally
                {
                    DataManager.Instance.CloseConnection(connection);
                }

               
                // Local data maintenance runs only after a connection has been opened and closed
                // successfully.
                if(connectionSucceed)
                {
                    // Invoke blocks until the UI thread has changed the label text.
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        label1.Text = "正在维护本地数据......";
                    }));

                    UploadClass cs = new UploadClass();
                    cs.delUploadedData();
                }
            }
            catch {}
            

            // Set before the form can close, so IsExit is false even when the database step
            // failed.
            initSuccess = true;
            // Without a positive Common.LocalConnectionStatus, the server time call and the
            // upgrade check are skipped and the form closes at once.
            if (Common.LocalConnectionStatus())
            {
                DateTime server;
                Common.ajudgeLocalTimeBaseServer(out server);
                updateUpgradeTool();
            }
            else
            {
                closeForm();
            }
        }
        private void showUpgradePanel()
        {
            this.Invoke(new MethodInvoker(delegate()
            {
                pnlUpgrade.BringToFront();
            }));
        }
        /// <summary>
        /// Calls the version service, adding groupid and storeid only when both are non-blank. On
        /// an exception it logs the URL and returns the ResponsedResult as first constructed.
        /// </summary>
        private ResponsedResult getServerVersion()
        {
            ResponsedResult v = new ResponsedResult(); string url = "";
            try
            {
                url = Settings.originDomain + "/qiantaiweb/ClientFile/clientversion.ashx";
                string groupid = Common.getGroupID();
                string storeid = Common.getStoreID();

                if (!String.IsNullOrWhiteSpace(groupid) && !String.IsNullOrWhiteSpace(storeid))
                {
                    url = url + "?groupid=" + groupid + "&storeid=" + storeid;
                }
                v = Common.GetHttp(url, false, "");
                return v;
            }
            catch (Exception ex)
            {
                Log.WriteLog("InitDataBaseForm getServerVersion():\r\n" + ex.ToString() + "\r\nurl:" + url);
                return v;
            }
        }
        private void updateUpgradeTool()
        { 
            try
            {
                // Up to three requests. The loop stops at the first one whose result flag is true,
                // and lastresult stays empty if none succeeds.
                int index = 1;
                string lastresult = "";
                while (index <= 3)
                {
                    ResponsedResult serverresult = getServerVersion();
                    index++;
                    if (serverresult.result)
                    {
                        lastresult = serverresult.value.ToString();
                        break;
                    }
                }
Log.WriteLog("lastresult:"+lastresult);
                if (String.IsNullOrWhiteSpace(lastresult)) { closeForm(); return; }

                // The reply is split on semicolons and needs at least four fields: field 2 is the
                // version and field 3 is the file name. For example, "a;b;1.2.0;Tool.exe" gives
                // version 1.2.0 and file Tool.exe.
                string[] list = lastresult.Split(';');
                if (list.Length < 4) { closeForm(); return; }
               
                string newVersion = list[2];
                string downloadUrl; string upgradeFileName;
                 upgradeFileName = list[3];
                 downloadUrl = Settings.originDomain + "/qiantaiweb/ClientFile/UpgradeTool/" + upgradeFileName;

                // A malformed version string throws here, and the outer catch then logs it and
                // closes the form.
                Version sv = new Version(newVersion);
                string localver = Common.getLocalSettings("localtoolversion", "1.0.0");
                Version lv = new Version(localver);
                // With server 1.2.0 and the stored default 1.0.0, CompareTo returns a positive
                // value and the upgrade runs. An equal or older server version just closes the
                // form.
                int result = sv.CompareTo(lv);
                if (result > 0)
                {
                    showUpgradePanel();
                    bool downloadresult = DownLoadFile(newVersion, downloadUrl, upgradeFileName);
                    if (!downloadresult)
                    {
                        this.Invoke(new MethodInvoker(delegate()
                        {
                            if (MessageBox.Show("升级过程中发生错误！", "错误", MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                            {
                                // Retry reruns the whole check on a new worker thread, including
                                // fetching the version again.
                                System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(updateUpgradeTool));
                                thread.Start();
                            }
                            else
                            {
                                this.Close();
                            }
                        }));
                        return;
                    }
                    // The backup runs before the move, because upgradeNewFile deletes the current
                    // UpgradeTool.exe.
                    backUpFile();
                    setUpgradeNewFile(upgradeFileName, newVersion);

                }
                else
                {
                    closeForm();
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("InitDataBaseForm updateUpgradeTool():\r\n" + ex.ToString());
                closeForm();
            }
        }
        /// <summary>
        /// The new version is stored in local settings only after the file move has succeeded. On
        /// failure the user can retry the move, which calls this method again from the UI thread,
        /// or close the form.
        /// </summary>
        private void setUpgradeNewFile(string upgradeFileName, string upgradeVersion)
        {
            if (upgradeNewFile(Path.GetTempPath() + upgradeFileName))
            {
                JavaScriptInterop.Instance.setLocalSettings("localtoolversion", upgradeVersion);
                closeForm();
            }
            else
            {
                this.Invoke(new MethodInvoker(delegate()
                {
                    if (MessageBox.Show("升级文件更新到启动目录时发生错误,请检查是否已打开【UpgradeTool.exe】!", "错误", MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                        setUpgradeNewFile(upgradeFileName, upgradeVersion);
                    else
                        this.Close();
                }));
            }
        }
        /// <summary>
        /// Streams the download into the temp folder under upgradeFileName, 1024 bytes at a time,
        /// and returns true only if the whole loop finishes. On an exception it logs the path,
        /// shows an error box and returns false.
        /// </summary>
        private bool DownLoadFile(string newVersion, string downloadUrl, string upgradeFileName)
        {
            bool downloadSucceed = false;
            string tempFile = Path.GetTempPath() + upgradeFileName;
            try
            {
                WebRequest request = WebRequest.Create(downloadUrl);
                WebResponse response = request.GetResponse();
                long totalLen = response.ContentLength;
                Stream responseStream = response.GetResponseStream();
                FileStream fileStream = new FileStream(tempFile, FileMode.Create);
                byte[] buffer = new byte[1024];
                int readLen = responseStream.Read(buffer, 0, buffer.Length);
                long totalReadLen = readLen;
                while (readLen > 0)
                {
                    fileStream.Write(buffer, 0, readLen);
                    readLen = responseStream.Read(buffer, 0, buffer.Length);
                    totalReadLen += readLen;
                    // ContentLength is -1 when the server sends no length; the progress bar is
                    // then left untouched.
                    if (totalLen > 0)
                    {
                        // Invoke waits for the UI thread, so the delegate sees the running total
                        // as it is at this point.
                        this.Invoke(new MethodInvoker(delegate()
                        {
                            // For example, 512000 of 1024000 bytes gives 50. The bar is capped at
                            // 100, but the label shows the raw value.
                            int percent = (int)(totalReadLen * 100L / totalLen);
                            progressBar1.Value = percent <= 100 ? percent : 100;
                            lblPercent.Text = percent.ToString() + "%";
                        }));
                    }
                }
                responseStream.Close();
                fileStream.Close();
                downloadSucceed = true;
            }
            catch (Exception ex)
            {
                Log.WriteLog("InitDataBaseForm DownLoadFile():\r\n" + ex.ToString() + "\r\n" + tempFile);
                this.Invoke(new MethodInvoker(delegate()
                {
                    MessageBox.Show("升级过程中发生错误，请重启程序！");
                }));
            }
            return downloadSucceed;
        }
        /// <summary>
        /// Returns false if the downloaded file is missing. Otherwise it deletes the
        /// UpgradeTool.exe in the startup folder and moves the temp file into its place. IO errors
        /// are logged and reported as false.
        /// </summary>
        private bool upgradeNewFile(string sourceFile)
        {
            bool upgradeSucceed = false;
            try
            {
                if (!File.Exists(sourceFile))
                    return false;
                string targetFile = Application.StartupPath + @"\UpgradeTool.exe";
                if (File.Exists(targetFile))
                    File.Delete(targetFile);
                File.Move(sourceFile, targetFile);
                upgradeSucceed = true;
            }
            catch (Exception ex)
            {
                upgradeSucceed = false;
                Log.WriteLog("upgradeTool 升级新文件异常:" + ex.ToString());
            }
            return upgradeSucceed;
        }
        
        /// <summary>
        /// Copies the current UpgradeTool.exe into a dated folder under the user's Personal folder.
        /// Errors are only logged, so a failed backup does not stop the upgrade.
        /// </summary>
        private void backUpFile()
        {
            try
            {
                string backupPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\dalvedex\TOOLBAK" + DateTime.Now.ToString("yyyyMMdd");
                if (Directory.Exists(backupPath))
                    backupPath += DateTime.Now.ToString("HHmmss");
                if (!Directory.Exists(backupPath))
                    Directory.CreateDirectory(backupPath);

                FileInfo fi = new FileInfo(Application.StartupPath + @"\UpgradeTool.exe");
                if (fi.Exists)
                {
                    fi.CopyTo(backupPath + @"\UpgradeTool.exe");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("upgradeTool 备份旧文件异常:" + ex.ToString());
            }
        }
        /// <summary>
        /// Copies the whole tree with no filters, overwriting existing files and with no folder
        /// limit.
        /// </summary>
        private void CopyDir(string diSource, string diDestination)
        {
            CopyDir(new DirectoryInfo(diSource), new DirectoryInfo(diDestination), null, null, true, int.MaxValue);
        }
        /// <summary>
        /// Walks the tree breadth first, using lstSource as a queue. depth counts scanned
        /// directories, so FolderLimit caps how many directories have their files collected. With
        /// FolderLimit 1, only the root's files are copied, but the root's direct subfolders are
        /// still created at the destination.
        /// </summary>
        private void CopyDir(DirectoryInfo diSource, DirectoryInfo diDestination, string FileFilter, string DirectoryFilter, bool Overwrite, int FolderLimit)
        {
            int depth = 0;
            List<DirectoryInfo> lstSource = new List<DirectoryInfo>();
            List<FileInfo> lstFile = new List<FileInfo>();
            try
            {
                if (diSource == null) throw new ArgumentException("Source Directory: NULL");
                if (diDestination == null) throw new ArgumentException("Destination Directory: NULL");
                if (!diSource.Exists) throw new IOException("Source Directory: Does Not Exist");
                if (FolderLimit <= 0) throw new ArgumentException("Folder Limit: Less Than 1");

                if (DirectoryFilter == null || DirectoryFilter == String.Empty) DirectoryFilter = "*";
                if (FileFilter == null || FileFilter == String.Empty) FileFilter = "*";
                lstSource.Add(diSource);
                while (depth < lstSource.Count && depth < FolderLimit)
                {
                    foreach (DirectoryInfo dirinfo in lstSource[depth].GetDirectories(DirectoryFilter)) lstSource.Add(dirinfo);
                    foreach (FileInfo file in lstSource[depth].GetFiles(FileFilter)) lstFile.Add(file);
                    depth = depth + 1;
                }
                foreach (DirectoryInfo diTemp in lstSource)
                {
                    if (diTemp.Exists)
                    {
                        // The source root's path length is cut off each full path, and the
                        // remaining relative part is appended to the destination.
                        string Dir2Create = diDestination.FullName + "\\" + diTemp.FullName.Remove(0, diSource.FullName.Length);
                        if (!Directory.Exists(Dir2Create)) Directory.CreateDirectory(Dir2Create);
                    }
                }
                foreach (FileInfo fiTemp in lstFile)
                {
                    if (fiTemp.Exists)
                    {
                        string File2Copy = diDestination.FullName + "\\" + fiTemp.FullName.Remove(0, diSource.FullName.Length);
                        // Without Overwrite, files that already exist at the destination are left
                        // as they are.
                        if (Overwrite)
                            fiTemp.CopyTo(File2Copy, true);
                        else
                        {
                            if (!File.Exists(File2Copy)) fiTemp.CopyTo(File2Copy, true);
                        }
                    }
                }
            }
            catch { throw; }
        }
        /// <summary>
        /// Loads local settings, ignoring the returned error message, and then sets up the URLs.
        /// </summary>
        private void initUrl()
        {
            string errorMsg;
            Settings.InitLocalSettings(out errorMsg);
            Settings.initUrl();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InitDataBaseForm));
            this.label1 = new System.Windows.Forms.Label();
            this.pnlUpgrade = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lblPercent = new System.Windows.Forms.Label();
            this.pnlUpgrade.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("宋体", 13.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(2, -2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(566, 155);
            this.label1.TabIndex = 0;
            this.label1.Text = "系统正在初始化，请等待...";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlUpgrade
            // 
            this.pnlUpgrade.Controls.Add(this.lblPercent);
            this.pnlUpgrade.Controls.Add(this.progressBar1);
            this.pnlUpgrade.Controls.Add(this.label2);
            this.pnlUpgrade.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlUpgrade.Location = new System.Drawing.Point(0, 0);
            this.pnlUpgrade.Name = "pnlUpgrade";
            this.pnlUpgrade.Size = new System.Drawing.Size(570, 152);
            this.pnlUpgrade.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(182, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(161, 19);
            this.label2.TabIndex = 0;
            this.label2.Text = "正在升级更新工具";
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(67, 75);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(4);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(432, 29);
            this.progressBar1.TabIndex = 3;
            // 
            // lblPercent
            // 
            this.lblPercent.AutoSize = true;
            this.lblPercent.Font = new System.Drawing.Font("宋体", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblPercent.ForeColor = System.Drawing.Color.PaleGreen;
            this.lblPercent.Location = new System.Drawing.Point(349, 45);
            this.lblPercent.Name = "lblPercent";
            this.lblPercent.Size = new System.Drawing.Size(0, 19);
            this.lblPercent.TabIndex = 4;
            // 
            // InitDataBaseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.ClientSize = new System.Drawing.Size(570, 152);
            this.Controls.Add(this.pnlUpgrade);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InitDataBaseForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "galtanix";
            this.Load += new System.EventHandler(this.InitDataBaseForm_Load);
            this.pnlUpgrade.ResumeLayout(false);
            this.pnlUpgrade.PerformLayout();
            this.ResumeLayout(false);
        }
    }

}
