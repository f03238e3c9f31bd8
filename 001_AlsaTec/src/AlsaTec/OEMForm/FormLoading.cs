/*
 * Shows a borderless wait message centred on its parent while a delegate supplied by the caller
 * runs on a background thread, then closes the box. The caller sets the work with SetWorkAction
 * before showing the form. The thread starts on Shown and reads the work and argument fields at
 * that point.
 */
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace AlsaTec.OEMForm
{
    /// <summary>
    /// Modal "please wait" box: once shown it runs the work on a background thread and closes
    /// itself when the work returns.
    /// </summary>
    public class FormLoading : Form
    {
        ParameterizedThreadStart work;
        object workArg;

        public FormLoading(string message)
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Size = new Size(300, 80);
            this.BackColor = Color.FromArgb(244, 245, 249);
            this.Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font("微软雅黑", 12F) });
            // IsBackground lets the process exit even if the work is still running.
            this.Shown += (s, e) => new Thread(Run) { IsBackground = true }.Start();
        }

        public void SetWorkAction(ParameterizedThreadStart work, object workArg)
        {
            this.work = work;
            this.workArg = workArg;
        }

        private void Run()
        {
            try
            {
                // If no work was set, the thread does nothing and the form closes at once.
                if (work != null) work(workArg);
            }
            finally
            {
                // BeginInvoke runs Close on the UI thread. The finally block closes the form even
                // when the work throws, but the exception is not caught here.
                if (IsHandleCreated) BeginInvoke(new MethodInvoker(Close));
            }
        }
    }
}
