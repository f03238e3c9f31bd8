/*
 * Turns one raw scale frame into weight text, a unit and a stability flag. It reads brand-specific
 * fixed character offsets from the ASCII-decoded bytes. getWeightValue and getUnitName then clean
 * up those pieces for the caller.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace AlsaTec
{
    /// <summary>
    /// 电子秤一帧数据的解析(ASCII)：
    /// 衡达 18 字节 "ST,GS,+0001.25kg\r\n"（ST 稳定/US 不稳定，第 7-14 字节重量，15-16 字节单位）；
    /// 顶尖 15 字节 01 02 状态(S/U) 符号 重量(6) 单位(2) 校验 03 04；
    /// 迪宝 7 字节重量（单位 kg，稳定由 DBWeight 按连续相同读数判断）
    /// </summary>
    public class WeightPackage
    {
        private string weightText;
        private string unitName;
        public bool isStaValue { get; private set; }

        public static WeightPackage getPackage(E_WEIGHT_BRAND brand, List<byte> data)
        {
            string text = Encoding.ASCII.GetString(data.ToArray());
            WeightPackage pg = new WeightPackage();
            switch (brand)
            {
                case E_WEIGHT_BRAND.顶尖:
                    // For 顶尖, index 2 is the status character. Indexes 3–9 hold the sign and six
                    // weight characters, and 10–11 hold the unit.
                    pg.isStaValue = text[2] == 'S';
                    pg.weightText = text.Substring(3, 7);
                    pg.unitName = text.Substring(10, 2);
                    break;
                case E_WEIGHT_BRAND.迪宝:
                    pg.weightText = text.Substring(0, 7);
                    pg.unitName = "kg";
                    break;
                default:
                    // Example frame "ST,GS,+0001.25kg\r\n": characters 6–13 give "+0001.25", 14–15
                    // give "kg", and the ST prefix marks the reading as stable.
                    pg.isStaValue = text.StartsWith("ST");
                    pg.weightText = text.Substring(6, 8);
                    pg.unitName = text.Substring(14, 2);
                    break;
            }
            return pg;
        }

        public decimal getWeightValue()
        {
            // Spaces are removed first, so a padded value such as "+  1.25" parses.
            // NumberStyles.Number accepts the leading sign, giving 1.25.
            return decimal.Parse(weightText.Replace(" ", ""), NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        public string getUnitName()
        {
            return unitName.Trim();
        }
    }
}
