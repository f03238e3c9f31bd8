/*
 * Interprets one line of the print protocol at a time and turns it into calls on an IPrinter.
 * execute picks the action from the line's prefix or exact tag. It uses parse to split key=value
 * parameters and toInt to fall back to defaults for missing or malformed numbers. Bracketed tags
 * drive cut, drawer, picture, QR and barcode output. "align=" lines may hold several segments
 * joined by "&&&", each with its own size, and any other line prints as plain text.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace AlsaTec
{
    /// <summary>
    /// 打印协议分析器：逐行解释 DanJu 生成的打印内容并调用打印机
    /// align=&amp;size=&amp;text= 文字（&amp;&amp;&amp; 分隔同一行的混排段），x=&amp;y=&amp;size=&amp;bold=&amp;text= 标签式文字，
    /// [blank] [cutpage] [openqianxiang] [pic] [qr] [tiaoma] [label]
    /// </summary>
    public class Analyzer
    {
        /// <summary>
        /// One stateless instance is shared by every caller.
        /// </summary>
        private static Analyzer instance = new Analyzer();

        /// <summary>
        /// printerType is not consulted; every printer type gets the same analyzer.
        /// </summary>
        public static Analyzer GetAnalyzer(int printerType)
        {
            return instance;
        }

        /// <summary>
        /// 把 "a=1&amp;b=2&amp;text=..." 拆成键值；text 之后的内容（含 &amp; 和 =）都属于文字，
        /// 结尾的 &amp;font=（标签行）和 &amp;size=（二维码）除外
        /// </summary>
        private static StringDictionary parse(string line)
        {
            StringDictionary values = new StringDictionary();
            // Only the first "text=" counts, so everything after it belongs to the text.
            int textIndex = line.IndexOf("text=");
            string head = textIndex >= 0 ? line.Substring(0, textIndex) : line;
            if (textIndex >= 0)
            {
                string text = line.Substring(textIndex + 5);
                foreach (string key in new string[] { "font", "size" })
                {
                    // LastIndexOf takes the final occurrence, so "text=a&b=c&size=3" yields text
                    // "a&b=c" and size "3"; font is stripped first, so a line ending
                    // "&size=2&font=X" loses both keys from its text.
                    int keyIndex = text.LastIndexOf("&" + key + "=");
                    if (keyIndex < 0) continue;
                    values[key] = text.Substring(keyIndex + key.Length + 2);
                    text = text.Substring(0, keyIndex);
                }
                values["text"] = text;
            }
            // Keys before "text=" are written after the trailing ones, so a size given there
            // overrides a trailing "&size="; each value keeps only the part before any second '=',
            // StringDictionary keys are case-insensitive, and absent keys read as null.
            foreach (string pair in head.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] nv = pair.Split('=');
                values[nv[0]] = nv.Length > 1 ? nv[1] : "";
            }
            return values;
        }

        private static int toInt(string value, int defaultValue)
        {
            int result;
            return int.TryParse(value, out result) ? result : defaultValue;
        }

        public void execute(IPrinter printer, Dictionary<string, object> printerRow, string line, bool zhenda)
        {
            // The flag reaches the printer methods as 1 or 0, where 1 switches them to the ESC !
            // font command.
            int ifzhenda = zhenda ? 1 : 0;
            if (line.StartsWith("[openqianxiang]", StringComparison.CurrentCultureIgnoreCase))
            {
                printer.openQianXiang();
                // The drawer tag can prefix another command; the rest of the line is handled
                // below, and a bare tag ends here.
                line = line.Substring("[openqianxiang]".Length);
                if (line.Length == 0) return;
            }

            if (line.Equals("[blank]", StringComparison.CurrentCultureIgnoreCase))
                printer.printBlank();
            else if (line.Equals("[cutpage]", StringComparison.CurrentCultureIgnoreCase))
            {
                printer.cutPage();
                // Bell settings that are missing or not numeric fall back to 1 beep, a 100 ms
                // interval and beep type 1.
                if (printerRow.ContainsKey("Isbell") && Common.convertToBool(printerRow["Isbell"]))
                    printer.printBeep(toInt(Convert.ToString(printerRow["BellNum"]), 1), toInt(Convert.ToString(printerRow["BellInterval"]), 100), toInt(Convert.ToString(printerRow["BellPrintType"]), 1));
            }
            else if (line.Equals("[label]", StringComparison.CurrentCultureIgnoreCase))
                return;
            else if (line.StartsWith("[pic]"))
            {
                StringDictionary values = parse(line.Substring(5));
                // A missing name gives an empty name, and a missing align gives left alignment 0.
                printer.printPic((values["name"] ?? "").Trim(), toInt(values["align"], 0));
            }
            else if (line.StartsWith("[qr]"))
            {
                StringDictionary values = parse(line.Substring(4));
                // Size 0 lets printQrCode use its default module size.
                printer.printQrCode(values["text"] ?? "", toInt(values["align"], 0), toInt(values["size"], 0));
            }
            else if (line.StartsWith("[tiaoma]"))
                printer.printTiaoMa(line.Substring(8).Trim(), 80, 2, 2, 1, 0);
            else if (line.StartsWith("x="))
            {
                StringDictionary values = parse(line);
                // Only text and bold reach the printer, so the line prints as normal-size,
                // left-aligned text.
                printer.printText(values["text"] ?? "", 0, 0, values["bold"] == "1" ? 1 : 0, ifzhenda);
            }
            else if (line.StartsWith("align="))
            {
                // The line is split before parsing, so a segment's text cannot contain "&&&";
                // alignment comes from the first segment only.
                string[] parts = line.Split(new string[] { "&&&" }, StringSplitOptions.None);
                StringDictionary first = parse(parts[0]);
                // The cast below requires the printer to derive from BasePrinter; any other
                // IPrinter throws InvalidCastException.
                List<KeyValuePair<string, int>> segments = new List<KeyValuePair<string, int>>();
                foreach (string part in parts)
                {
                    StringDictionary values = parse(part);
                    segments.Add(new KeyValuePair<string, int>(values["text"] ?? "", toInt(values["size"], 0)));
                }
                ((BasePrinter)printer).printLine(segments, toInt(first["align"], 0), 0, ifzhenda);
            }
            else
                printer.printText(line, 0, 0, 0, ifzhenda);
        }
    }
}
