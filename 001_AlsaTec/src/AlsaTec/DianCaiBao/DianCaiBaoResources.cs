using System.Drawing;

namespace AlsaTec.Properties
{
    internal partial class Resources
    {
        internal static Bitmap exit1 { get { return Blank(); } }
    }
}

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// Answers frmDianCaiBao.Designer's resources.GetObject calls, whose resource file is not in the
    /// repository: the icons are the system's application icon, the images blank 32x32 bitmaps.
    /// </summary>
    internal class DianCaiBaoResourceManager : System.ComponentModel.ComponentResourceManager
    {
        public override object GetObject(string name)
        {
            if (name.EndsWith(".Icon"))
                return SystemIcons.Application;
            return new Bitmap(32, 32);
        }
    }
}
