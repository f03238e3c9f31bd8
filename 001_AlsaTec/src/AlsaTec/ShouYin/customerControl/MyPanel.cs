using System.Windows.Forms;

namespace AlsaTec.ShouYin.customerControl
{
    /// <summary>
    /// Panel that paints double-buffered, so the drawn buttons on it do not flicker.
    /// </summary>
    public class MyPanel : Panel
    {
        public MyPanel()
        {
            this.DoubleBuffered = true;
        }
    }
}
