/*
 * Once shown, the form runs its work on a thread-pool thread. getFiles builds the work list,
 * download fetches each item and finished receives the item count, while progress and the result
 * text go back to the UI thread through BeginInvoke. FormDownloadKXPic overrides these three
 * steps, and items are opaque objects passed between them. The default items are {url, local path}
 * pairs for enabled dishes' default images that are not yet in the image folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace AlsaTec
{
    /// <summary>
    /// 下载菜品默认图片(SysMedias，图片服务器为本地设置 imgserverurl)到 image 目录，已有的跳过；显示进度
    /// </summary>
    public class DownloadPic : Form
    {
        private readonly ProgressBar progress = new ProgressBar();
        protected readonly Label lblResult = new Label();

        public DownloadPic()
        {
            Text = "下载图片";
            ClientSize = new Size(420, 90);
            StartPosition = FormStartPosition.CenterParent;
            progress.SetBounds(10, 15, 400, 24);
            lblResult.SetBounds(10, 50, 400, 30);
            lblResult.Name = "lblResult";
            Controls.AddRange(new Control[] { progress, lblResult });
            // Starting on Shown ensures the window handle exists before BeginInvoke is called.
            Shown += (s, e) => ThreadPool.QueueUserWorkItem(o => run());
        }

        /// <summary>
        /// 需要下载的文件
        /// </summary>
        protected virtual List<object> getFiles()
        {
            string host = Common.getLocalSettings("imgserverurl", "http://image.dalvedex.com");
            host = host.Contains("http://") ? host : "http://" + host;
            string folder = Directory.GetCurrentDirectory() + "\\image";
            Directory.CreateDirectory(folder);
            List<object> files = new List<object>();
            DataTable table = DataManager.Instance.executeQueryReturnTable("SELECT SysMedias.FilePath FROM SysMedias INNER JOIN BaseDish ON SysMedias.ParentID = BaseDish.UID WHERE BaseDish.IsEnable=1 AND SysMedias.IsDefault=1", null);
            foreach (DataRow row in table.Rows)
            {
                string path = row["FilePath"].ToString();
                // Backslashes become slashes so the last segment is taken either way: a stored
                // path dish\a.jpg gives a.jpg, saved flat in the image folder.
                string localFile = folder + "\\" + Path.GetFileName(path.Replace('\\', '/'));
                if (!File.Exists(localFile)) files.Add(new string[] { host + path, localFile });
            }
            return files;
        }

        protected virtual void download(object file)
        {
            string[] f = (string[])file;
            using (WebClient client = new WebClient()) client.DownloadFile(f[0], f[1]);
        }

        protected virtual void finished(int count)
        {
        }

        private void run()
        {
            string message;
            try
            {
                List<object> files = getFiles();
                int done = 0;
                foreach (object file in files)
                {
                    try
                    {
                        download(file);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog("DownloadPic download():\r\n" + ex.ToString());
                    }
                    // A failed item is only logged and is still counted, so the bar still reaches
                    // 100.
                    done++;
                    // Integer percent, so 3 of 8 items gives 37. With no items the loop never
                    // runs, so there is no division by zero.
                    BeginInvoke(new MethodInvoker(() => progress.Value = done * 100 / files.Count));
                }
                finished(files.Count);
                // The count includes items whose download failed.
                message = "下载完成，共 " + files.Count + " 张";
            }
            catch (Exception ex)
            {
                Log.WriteLog("DownloadPic run():\r\n" + ex.ToString());
                message = "下载失败：" + ex.Message;
            }
            BeginInvoke(new MethodInvoker(() => lblResult.Text = message));
        }
    }
}
