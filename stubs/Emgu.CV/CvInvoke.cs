// Stand-in for Emgu.CV (Mat, CvInvoke.Imread/Imdecode/Resize): a Mat holds a System.Drawing bitmap,
// images are read and decoded by GDI+ and resized by drawing. Only the members the program calls.
using System.Drawing;
using System.IO;
using Emgu.CV.CvEnum;

namespace Emgu.CV.CvEnum
{
    public enum ImreadModes { AnyColor = 4, Color = 1 }
    public enum Inter { Linear = 1 }
}

namespace Emgu.CV
{
    public class Mat
    {
        public Bitmap Bitmap { get; set; }
        public Size Size { get { return Bitmap == null ? Size.Empty : Bitmap.Size; } }
    }

    public static class CvInvoke
    {
        public static Mat Imread(string fileName, ImreadModes mode)
        {
            Mat m = new Mat();
            if (File.Exists(fileName))
                using (Image img = Image.FromFile(fileName)) m.Bitmap = new Bitmap(img);
            return m;
        }

        public static void Imdecode(byte[] buf, ImreadModes mode, Mat dst)
        {
            using (MemoryStream ms = new MemoryStream(buf))
            using (Image img = Image.FromStream(ms)) dst.Bitmap = new Bitmap(img);
        }

        public static void Resize(Mat src, Mat dst, Size dsize, double fx, double fy, Inter interpolation)
        {
            if (src.Bitmap == null) return;
            Bitmap b = new Bitmap(dsize.Width, dsize.Height);
            using (Graphics g = Graphics.FromImage(b)) g.DrawImage(src.Bitmap, 0, 0, dsize.Width, dsize.Height);
            dst.Bitmap = b;
        }
    }
}
