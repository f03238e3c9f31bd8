/*
 * A borderless, topmost toast centred on the screen that shows Message in white on a dark
 * background and closes itself 3 seconds after it first appears.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaTec
{
    /// <summary>
    /// 提示消息(toast): 居中显示 Message, 3 秒后自行关闭
    /// </summary>
    public class MessageForm : Form
    {
        private readonly Label label = new Label();
        private readonly Timer timer = new Timer();

        public string Message
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        public MessageForm()
        {
            label.Dock = DockStyle.Fill;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.ForeColor = Color.White;
            label.Font = new Font("微软雅黑", 14F);
            Controls.Add(label);
            BackColor = Color.FromArgb(44, 42, 43);
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            Size = new Size(400, 80);
            timer.Interval = 3000;
            // The timer is stopped before Close so that it cannot tick again while the form is
            // closing.
            timer.Tick += (s, e) => { timer.Stop(); Close(); };
            // The countdown starts on Shown rather than in the constructor, so the 3 seconds are
            // counted from when the toast appears, not from when it is built.
            Shown += (s, e) => timer.Start();
        }
    }
}
