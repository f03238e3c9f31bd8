/*
 * Raises the handler given to setEvent once keyboard and mouse input stop for five minutes,
 * detected through an application-wide message filter. getInstance lazily creates one shared
 * instance. start adds the filter and starts the countdown, and stop removes the filter and halts
 * the timer.
 */
using System;
using System.Windows.Forms;

namespace AlsaTec
{
    /// <summary>
    /// 触摸屏模式的无操作自动注销: 键盘、鼠标无操作满 IdleMinutes 分钟时触发事件, 每次操作重新计时
    /// </summary>
    public class CheckUsedManager : IMessageFilter
    {
        private static CheckUsedManager instance;
        private const int IdleMinutes = 5;
        /// <summary>
        /// 300000 ms. AutoReset false makes it fire once per idle spell, until the next input
        /// restarts it.
        /// </summary>
        private readonly System.Timers.Timer timer = new System.Timers.Timer(IdleMinutes * 60000) { AutoReset = false };
        private EventHandler timeToFinished;

        public static CheckUsedManager getInstance()
        {
            if (instance == null) instance = new CheckUsedManager();
            return instance;
        }

        private CheckUsedManager()
        {
            // Elapsed runs on a thread-pool thread, so the handler does not run on the UI thread.
            timer.Elapsed += (s, e) => { if (timeToFinished != null) timeToFinished(this, EventArgs.Empty); };
        }

        public void setEvent(EventHandler handler)
        {
            timeToFinished = handler;
        }

        public void start()
        {
            Application.AddMessageFilter(this);
            restart();
        }

        public void stop()
        {
            Application.RemoveMessageFilter(this);
            timer.Stop();
        }

        public bool PreFilterMessage(ref Message m)
        {
            // WM_KEYDOWN..WM_KEYLAST, WM_MOUSEMOVE..WM_MOUSELAST
            if ((m.Msg >= 0x100 && m.Msg <= 0x109) || (m.Msg >= 0x200 && m.Msg <= 0x20E))
                restart();
            // Returning false lets every message reach its control, so the filter only watches.
            return false;
        }

        private void restart()
        {
            timer.Stop();
            timer.Start();
        }
    }
}
