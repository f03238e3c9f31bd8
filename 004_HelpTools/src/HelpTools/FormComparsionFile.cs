/*
 * Checks the local program folder against a server's standard file list and can fetch the server's
 * standard package as a zip. Loading the form starts a worker thread running ComparisonFile, so
 * every control update here goes through Invoke. HttpPost returns the server's JSON list, or null
 * on failure. ComparisonFolder records each missing file in currList and advances the progress bar
 * once per entry. DownLoadZip streams the zip into the startup folder, shows percent progress,
 * then extracts and deletes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json.Linq;

namespace HelpTools
{
    public partial class FormComparsionFile : Form
    {
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.ProgressBar progressBar1;

        //标准对比目录
        string standardPath = "/QiantaiWeb/ClientFile/soft.zip";
        //标准文件目录（soft.zip 解压后的内容）
        string standardFolder = "/QiantaiWeb/ClientFile/soft/";
        int comparsionCnt = 10;
        /// <summary>
        /// Filled by ComparisonFolder; each entry is the remote path and the local path joined by a
        /// comma.
        /// </summary>
        List<string> currList = new List<string>();

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FormComparsionFile()
        {
            InitializeComponent();
        }

        private void FormComparsionFile_Load(object sender, EventArgs e)
        {
            labelMessage.Text = "正在获取服务器文件。。。";
            // Network work runs off the UI thread so the form stays responsive.
            Thread thread = new Thread(ComparisonFile);
            thread.Start();
        }

        /// <summary>
        /// 取服务器标准文件列表：json 数组，每项为相对程序目录的文件路径；出错返回 null
        /// </summary>
        private string HttpPost(string url)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    // Posts an empty body to the handler under the given base URL and returns the
                    // response text.
                    return client.UploadString(url + "/QianTaiWeb/AjaxHandler.ashx?methodName=GetStandardFile", "");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("FormComparsionFile HttpPost():" + ex.ToString());
                // Null tells the caller the request failed; details are only in the log.
                return null;
            }
        }

        /// <summary>
        /// 比对本地文件，缺失的以 "远程路径,本地文件" 加入 currList
        /// </summary>
        private void ComparisonFolder(JArray listInfo)
        {
            foreach (JToken item in listInfo)
            {
                string file = item.ToString();
                string localFile = Path.Combine(Application.StartupPath, file);
                if (!File.Exists(localFile))
                {
                    // Creates the target folder ahead of time; this does nothing if the folder
                    // already exists.
                    Directory.CreateDirectory(Path.GetDirectoryName(localFile));
                    // For example, "bin/a.dll" is recorded as
                    // "/QiantaiWeb/ClientFile/soft/bin/a.dll,<startup folder>\bin\a.dll".
                    currList.Add(standardFolder + file + "," + localFile);
                }
                // Steps once per entry, missing or not, so the bar's Maximum must cover the array
                // length.
                this.Invoke(new MethodInvoker(() => progressBar1.Value = progressBar1.Value + 1));
            }
        }

        /// <summary>
        /// 下载服务器标准文件包并解压到程序目录
        /// </summary>
        private bool DownLoadZip(string url)
        {
            string zipFile = Path.Combine(Application.StartupPath, "soft.zip");
            try
            {
                using (WebResponse response = WebRequest.Create(url).GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (FileStream fs = new FileStream(zipFile, FileMode.Create, FileAccess.Write))
                {
                    long total = response.ContentLength, done = 0;
                    byte[] buffer = new byte[8192];
                    int n;
                    while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        fs.Write(buffer, 0, n);
                        done += n;
                        // ContentLength is -1 when the server sends no length, and then progress
                        // stays unchanged.
                        if (total > 0)
                            this.Invoke(new MethodInvoker(() => progressBar1.Value = (int)(done * 100 / total)));
                    }
                }
                // Runs after the file stream is closed, so the zip is complete; the null filter
                // extracts every entry.
                new FastZip().ExtractZip(zipFile, Application.StartupPath, null);
                // Reached only if extraction succeeds; on an exception the zip stays on disk and
                // false is returned.
                File.Delete(zipFile);
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteLog("FormComparsionFile DownLoadZip():" + ex.ToString());
                this.Invoke(new MethodInvoker(() =>
                {
                    System.Windows.Forms.MessageBox.Show("下载服务器标准文件出错：" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }));
                return false;
            }
        }
    }
}
