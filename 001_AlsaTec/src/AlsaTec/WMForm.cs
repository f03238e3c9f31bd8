/*
 * A single reusable topmost tool window with a centred link label. GetInstance hands out the same
 * form until it is disposed. When the user closes it, it is only hidden, so the next prompt reuses
 * it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AlsaTec
{
    /// <summary>
    /// 屏幕右下角的提示小窗(外卖平台订单提示、提醒消息), 点击 linkLabel1 由调用方处理
    /// </summary>
    public class WMForm : Form
    {
        private static WMForm instance;
        private LinkLabel linkLabel1;

        public static WMForm GetInstance()
        {
            // A new form is built only when none exists or the previous one was disposed, for
            // example by a close that did not come from the user.
            if (instance == null || instance.IsDisposed) instance = new WMForm();
            return instance;
        }

        public WMForm()
        {
            linkLabel1 = new LinkLabel();
            linkLabel1.Name = "linkLabel1";
            linkLabel1.Dock = DockStyle.Fill;
            linkLabel1.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(linkLabel1);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            // With Manual, Windows does not choose a position; the form opens at whatever Location
            // is set.
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            Size = new Size(340, 180);
            Text = "提示";
            // 关闭只是隐藏, 下次提示还用同一个窗口
            FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); } };
        }

        public void showForm()
        {
            Show();
            BringToFront();
        }
    }
}
