/*
 * Builds its controls in code: a read-only log box, a download button that calls the owning
 * frmDianCaiBao's downloadKYJData, and a close button. sendMessage appends one line to the log per
 * call.
 */
using System;
using System.Windows.Forms;

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 科脉（KYJ/KYJHX）基础数据下载窗口：通知桥接程序下载（信号 11），显示它在 CONN.txt 中回报的消息（信号 97）
    /// </summary>
    public class frmKYJ : Form
    {
        private frmDianCaiBao mainForm;
        private TextBox txtMessage = new TextBox();

        public frmKYJ(frmDianCaiBao mainForm)
        {
            this.mainForm = mainForm;
            Text = "下载数据";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(420, 260);
            txtMessage.Multiline = true;
            txtMessage.ReadOnly = true;
            txtMessage.ScrollBars = ScrollBars.Vertical;
            txtMessage.SetBounds(10, 10, 400, 200);
            Button btnDownload = new Button { Text = "下载", Left = 240, Top = 222, Width = 80 };
            // Because it is the CancelButton with DialogResult Cancel, both this button and the
            // Esc key close the dialog.
            Button btnClose = new Button { Text = "关闭", Left = 330, Top = 222, Width = 80, DialogResult = DialogResult.Cancel };
            // Calls back into the form passed to the constructor; this form does no downloading
            // itself.
            btnDownload.Click += (s, e) => this.mainForm.downloadKYJData();
            Controls.AddRange(new Control[] { txtMessage, btnDownload, btnClose });
            CancelButton = btnClose;
        }

        public void sendMessage(string message)
        {
            txtMessage.AppendText(message + Environment.NewLine);
        }
    }
}
