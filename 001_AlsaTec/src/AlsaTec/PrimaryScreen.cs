/*
 * Reports the primary screen's full bounds size in pixels, including the taskbar area.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AlsaTec
{
    /// <summary>
    /// 主屏幕的实际分辨率
    /// </summary>
    public class PrimaryScreen
    {
        public static Size DESKTOP
        {
            get { return Screen.PrimaryScreen.Bounds.Size; }
        }
    }
}
