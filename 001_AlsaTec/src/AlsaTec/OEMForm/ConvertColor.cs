using System.Drawing;

namespace AlsaTec.OEMForm
{
    /// <summary>
    /// Colours as the settings store them: "#RRGGBB".
    /// </summary>
    public class ConvertColor
    {
        public static string colorRGBtoHx16(int r, int g, int b)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}", r, g, b);
        }

        public static Color colorHx16toRGB(string hx16)
        {
            return ColorTranslator.FromHtml(hx16);
        }
    }
}
