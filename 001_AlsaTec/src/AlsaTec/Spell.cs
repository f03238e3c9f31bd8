/*
 * Turns text into a string of initials. ASCII letters and digits are kept in upper case and other
 * ASCII characters are dropped. Every other character is encoded as GB2312 and mapped to one
 * letter by the code range it falls in.
 */
using System;
using System.Text;

namespace AlsaTec
{
    /// <summary>
    /// 汉字转拼音首字母(GB2312 一级汉字按拼音排序, 按编码区间取首字母); 字母、数字原样(大写), 其余字符略去
    /// </summary>
    public class Spell
    {
        private static readonly int[] starts = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
        private const string letters = "ABCDEFGHJKLMNOPQRSTWXYZ";

        public static string Convert(string text)
        {
            StringBuilder sb = new StringBuilder();
            Encoding gb = Encoding.GetEncoding("gb2312");
            foreach (char c in text ?? "")
            {
                if (c < 128)
                {
                    if (char.IsLetterOrDigit(c)) sb.Append(char.ToUpper(c));
                    continue;
                }
                byte[] b = gb.GetBytes(c.ToString());
                if (b.Length != 2) continue;
                // The two GB2312 bytes form one number, high byte first. The loop picks the letter
                // whose range runs from starts[i] up to starts[i+1], so starts holds one more
                // entry than letters. A character outside every range, or one that does not encode
                // to exactly two bytes, adds nothing.
                int code = b[0] * 256 + b[1];
                for (int i = 0; i < letters.Length; i++)
                    if (code >= starts[i] && code < starts[i + 1]) { sb.Append(letters[i]); break; }
            }
            return sb.ToString();
        }
    }
}
