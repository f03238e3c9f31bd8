// The resource file (Resources.resx and its images) is not in the repository. This class keeps the
// names the forms use; each image is a blank 32x32 bitmap, so the forms that show them run.
using System.Drawing;

namespace AlsaTec.Properties
{
    internal partial class Resources
    {
        /// <summary>
        /// Each call creates a new bitmap, so every property read returns a separate instance.
        /// Disposing one image does not affect any other, and repeated reads allocate every time.
        /// </summary>
        private static Bitmap Blank() { return new Bitmap(32, 32); }

        /// <summary>
        /// Every property here behaves the same way: it returns a fresh blank image. Only the name
        /// differs.
        /// </summary>
        internal static Bitmap input { get { return Blank(); } }
        internal static Bitmap reload { get { return Blank(); } }
        internal static Bitmap remote { get { return Blank(); } }
        internal static Bitmap min { get { return Blank(); } }
        internal static Bitmap exit { get { return Blank(); } }
        internal static Bitmap sign_in { get { return Blank(); } }
        internal static Bitmap retry { get { return Blank(); } }
        internal static Bitmap alipay_icon { get { return Blank(); } }
        internal static Bitmap wechatpay_icon { get { return Blank(); } }
        internal static Bitmap moreservice { get { return Blank(); } }
        internal static Bitmap guadan { get { return Blank(); } }
        internal static Bitmap tidan { get { return Blank(); } }
        internal static Bitmap tuidan { get { return Blank(); } }
        /// <summary>
        /// The Chinese-named entries work exactly like the English-named ones above and also call
        /// Blank.
        /// </summary>
        internal static Bitmap 删除 { get { return Blank(); } }
        internal static Bitmap 键盘删除 { get { return Blank(); } }
        internal static Bitmap 我的班次 { get { return Blank(); } }
        internal static Bitmap 微信 { get { return Blank(); } }
        internal static Bitmap 打印 { get { return Blank(); } }
        internal static Bitmap 关闭 { get { return Blank(); } }
        internal static Bitmap 折扣 { get { return Blank(); } }
        internal static Bitmap 免 { get { return Blank(); } }
        internal static Bitmap 验券 { get { return Blank(); } }
        internal static Bitmap 外卖 { get { return Blank(); } }
        internal static Bitmap 更多 { get { return Blank(); } }
    }
}
