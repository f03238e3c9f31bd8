using System.Windows.Forms;

namespace ViceScreen
{
    /// <summary>
    /// The customer screen; NamedPipeServer hides and shows it from the pipe's thread.
    /// </summary>
    public class MainForm : Form
    {
        public static MainForm Instance { get; private set; }

        public MainForm()
        {
            Instance = this;
        }

        public new void Hide()
        {
            Invoke((MethodInvoker)base.Hide);
        }

        public new void Show()
        {
            Invoke((MethodInvoker)base.Show);
        }
    }
}
