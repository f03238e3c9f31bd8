/*
 * Fetches the server's list of standard files, compares local files against it and restores what
 * is missing or different. The JSON returned by HttpPost is handed to ComparisonFolder, and
 * currList is read afterwards. If currList holds more entries than the configured limit, the whole
 * standard archive is downloaded. Otherwise each entry is fetched on its own. Progress bar and
 * message updates go to the form through Invoke.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace HelpTools
{
    public partial class FormComparsionFile : Form
    {
        private void ComparisonFile()
        {
            // Cleared first so that entries from an earlier run are not restored again.
            currList.Clear();
            SynchronousData syncData = new SynchronousData();
            var url = M1CardClient.Manage.Common.getLocalSettings("defaulturl", "http://server.example");
            // This is the threshold for switching to a full download. With the default of 10,
            // eleven entries in currList trigger the archive download, while ten are restored one
            // by one.
            comparsionCnt = Convert.ToInt32(M1CardClient.Manage.Common.getLocalSettings("comparsionCnt", "10"));
            var str = HttpPost(url);
            if (str != null)
            {
                // Single quotes in the server response become double quotes, so the text can be
                // parsed as JSON below.
                str = str.Replace("\'", "\"");
            }
            if (string.IsNullOrWhiteSpace(str))
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    System.Windows.Forms.MessageBox.Show("未找到服务器标准文件", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    labelMessage.Visible = false;
                }));
                return;
            }
            JArray listInfo = JsonConvert.DeserializeObject(str) as JArray;
            this.Invoke(new MethodInvoker(() =>
            {
                progressBar1.Maximum = listInfo.Count;
                progressBar1.Value = 0;
                labelMessage.Text = "正在比对文件。。。";
            }));
            try
            {
                ComparisonFolder(listInfo);
                bool flag = true;
                if (currList.Count > comparsionCnt)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        progressBar1.Maximum = 100;
                        progressBar1.Value = 0;
                        labelMessage.Text = "缺失文件太多，正在下载服务器标准文件。。。";
                    }));
                    // On this path, whether the success message appears depends on the result of
                    // DownLoadZip.
                    flag = DownLoadZip(url + standardPath);
                }
                else
                {
                    AlsaTec.Comparison.DataComparison dataComparison = new AlsaTec.Comparison.DataComparison();
                    this.Invoke(new MethodInvoker(() =>
                    {
                        progressBar1.Maximum = currList.Count;
                        progressBar1.Value = 0;
                        labelMessage.Text = "正在恢复文件。。。";
                    }));

                    foreach (var item in currList)
                    {
                        // Each entry is split on commas, and its first two fields are passed to
                        // DownLoad.
                        var paths = item.Split(',');
                        dataComparison.DownLoad(paths[0], paths[1]);
                        progressBar1.Value = progressBar1.Value + 1;
                    }

                }
                // On the per-file path, flag stays true, so the success box appears unless an
                // exception was thrown.
                if (flag)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        System.Windows.Forms.MessageBox.Show("恢复成功！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }));
                }
            }
            catch (Exception ex)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    System.Windows.Forms.MessageBox.Show("恢复出错：" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }));
            }
        }
    }
}
