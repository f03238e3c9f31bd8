/*
 * Shows notice pages from Settings.ServerUrl in a browser control inside a top-most form. The
 * browser is created on first show and reused after that. While logged in, closing only hides the
 * form unless Finish was called first. showNotices filters by a locally stored start time, then
 * moves that time forward to the stored latest-notice time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaTec
{
    public partial class NoticeForm : Form
    {
        IBrowser browser = null;
        public NoticeForm()
        {
            InitializeComponent();
            // A quarter of the primary working-area width, e.g. 1920 gives 480.
            this.Width = Screen.PrimaryScreen.WorkingArea.Size.Width / 4;
        }

        /// <summary>
        /// 初始化浏览器
        /// </summary>
        /// <param name="defaulturl"></param>
        private void setBrowser(string defaulturl)
        {
            browser = MyBrowser.CreateBrowser(defaulturl, JavaScriptInterop.Instance);
            this.Controls.Add(browser.GetControl());
        }

        /// <summary>
        /// Cancelling and hiding keeps the form and its browser for reuse; when not logged in, or
        /// after Finish, the close proceeds.
        /// </summary>
        private void NoticeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            //当前登录而且公告窗口还没准备关闭的时候仅仅隐藏窗口
            if (Common.IsLogin() && !hasFinish)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        private bool hasFinish = false;
        public void Finish()
        {
            // Set before Close so FormClosing lets the close go through.
            hasFinish = true;
            this.Close();
        }

        public void showNotices(IWin32Window owner)
        {
            //从服务器加载新的公告
            string url = Settings.ServerUrl + "/SysNotice.aspx?SysNoticeWidth=" + this.Width;
            //读取本地记录的公告起始时间，只显示此后的新公告
            string startTime = Common.getLocalParamsValue("StartNoticeTime", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            if (!string.IsNullOrWhiteSpace(startTime))
                url = url + "&StartTime=" + startTime;
            // browser is null only until the first call creates it.
            if (object.Equals(null, browser))
                setBrowser(url);
            browser.Load(url);
            //把最新公告的时间点记录下来
            Common.setLocalParams("StartNoticeTime", Common.getLocalParamsValue("LatestNoticeTime", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")));
            Show(owner);
        }

        public void showAllNotices(IWin32Window owner)
        {
            this.Width = Screen.PrimaryScreen.WorkingArea.Size.Width / 3;
            this.Height = Screen.PrimaryScreen.WorkingArea.Size.Height / 2;
            string url = Settings.ServerUrl + "/SysNotice.aspx?SysNoticeWidth=" + this.Width;
            // An existing browser is only refreshed, so this url takes effect only when the
            // browser is first created.
            if (object.Equals(null, browser))
                setBrowser(url);
            else
                browser.GetControl().Refresh();
            CenterToScreen();
            ShowDialog(owner);
        }

        public void init()
        {
            // Multiplies before dividing, e.g. 1920 * 7 / 24 = 560.
            this.Width = Screen.PrimaryScreen.WorkingArea.Size.Width * 7 / 24;
            this.Height = 234;
            // x and y put the form against the bottom-right of the working area.
            int x = Screen.PrimaryScreen.WorkingArea.Size.Width - this.Width;
            int y = Screen.PrimaryScreen.WorkingArea.Size.Height - this.Height;
            Point p = new Point(x, y);
            this.PointToScreen(p);
            this.Location = p;
        }
    }
}
