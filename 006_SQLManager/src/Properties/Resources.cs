using System.Drawing;

namespace SQLManager.Properties
{
    /// <summary>
    /// The images of the first commit are not there, so every image and icon here is a plain
    /// placeholder: a small bitmap of one colour.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap play { get { return Placeholder(Color.SeaGreen); } }
        internal static Bitmap dbrunning { get { return Placeholder(Color.SeaGreen); } }
        internal static Bitmap dbstopped { get { return Placeholder(Color.Firebrick); } }

        internal static Bitmap Placeholder(Color color)
        {
            Bitmap bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(color);
            }
            return bmp;
        }
    }

    /// <summary>
    /// Answers Form1.Designer's resources.GetObject calls, whose resource file is not there, with
    /// placeholders of the type each name asks for.
    /// </summary>
    internal class PlaceholderResourceManager : System.ComponentModel.ComponentResourceManager
    {
        public override object GetObject(string name)
        {
            if (name.EndsWith(".Icon"))
                return SystemIcons.Application;
            // Mono's ImageList takes a stream only as deserialized from a resource file, so the
            // image list's four images come as an array instead.
            if (name.EndsWith(".ImageStream"))
                return new Image[] { Resources.Placeholder(Color.SteelBlue), Resources.Placeholder(Color.SteelBlue),
                    Resources.Placeholder(Color.SteelBlue), Resources.Placeholder(Color.SteelBlue) };
            return Resources.Placeholder(Color.SteelBlue);
        }
    }
}
