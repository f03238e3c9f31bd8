using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace HelpTools
{
    public partial class FormComparsionFile : Form
    {
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.ProgressBar progressBar1;

        //标准对比目录
        string standardPath = "/QiantaiWeb/ClientFile/soft.zip";
        int comparsionCnt = 10;
        List<string> currList = new List<string>();

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FormComparsionFile()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs ComparisonFile on a separate thread so the form stays responsive while files are
        /// fetched; any control updates from that thread must be marshalled back to the UI thread.
        /// </summary>
        private void FormComparsionFile_Load(object sender, EventArgs e)
        {
            labelMessage.Text = "正在获取服务器文件。。。";
            Thread thread = new Thread(ComparisonFile);
            thread.Start();
        }
    }
}
