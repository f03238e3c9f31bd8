/*
 * Turns label template entries into printer command text. QueryBiaoQian walks the entries in
 * order. For each entry it resolves the comma-separated field names to values from the caller's
 * dictionary through PreLineContent, wraps the text with GetPrintContent, and appends one
 * positioned command line per printed line to the shared StringBuilder. Wrapping measures text in
 * GB18030 bytes through getLen, so a Chinese character counts two units and an ASCII character
 * one. The width of a multi-line entry comes from the font-size and paper table in
 * GetPreLineMaxCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace AlsaTec
{
    /// <summary>
    /// 标签模板打印内容处理
    /// </summary>
    public class CreateBiaoQianMoBan
    {


        /// <summary>
        /// Appends to biaoQianText instead of returning text. Any exception is logged and
        /// swallowed, such as an unknown field name or a missing dictionary key. Lines appended
        /// before the failure stay in the builder, and the closing [label] marker is not written.
        /// </summary>
        public void QueryBiaoQian(StringBuilder biaoQianText, Dictionary<string, string> dic,List<LabelCustomTemplatePrint.SysBiaoQianDetail> source)
        {
            try
            {
                // An empty template list writes nothing, not even the [label] marker.
                if (source.Count > 0)
                {
                    for (int i = 0; i < source.Count; i++)
                    {
                        LabelCustomTemplatePrint.SysBiaoQianDetail obj = source[i];

                        String title = String.Empty;

                        if (obj.ShowTitle == true)
                        {
                            title = obj.ShowTitleName;
                        }

                        // FiledName may list several fields, e.g. "做法,口味". Their values are
                        // concatenated in order after any caption, with no separator except the
                        // trailing space PreLineContent adds to 做法 and 口味.
                        String[] arrQianDan = obj.FiledName.Split(','); 

                        for (int t = 0; t < arrQianDan.Count();t++)
                        {
                            if (String.IsNullOrEmpty(title))
                                title = PreLineContent(arrQianDan[t], dic, obj);
                            else
                                title += PreLineContent(arrQianDan[t], dic, obj);
                        }

                        List<String> preLines = GetPrintContent(obj, title);
                        Int32 y = obj.Y;
                        // A null or empty font falls back to 仿宋, and that value is written back
                        // into the template entry.
                        obj.Font = object.Equals(obj.Font, null) ? "仿宋" : String.IsNullOrEmpty(obj.Font) ? "仿宋" : obj.Font;
                        for (int j = 0; j < preLines.Count; j++)
                        {

                            if (j == 0)
                            {
                                // Bold value 2 prints as bold=1; every other value prints as
                                // bold=0. Empty padding lines from GetPrintContent are still
                                // emitted, with empty text.
                                biaoQianText.Append(string.Format("x={0}&y={1}&size={2}&bold={3}&text={4}&font={5}\r\n", obj.X, y, obj.FontSize, obj.Bold == 2 ? 1 : 0, preLines[j],obj.Font));
                                // Line pitch is the font size plus 5. For example, Y=10 with
                                // FontSize=20 places three lines at y=10, 35 and 60.
                                y = y + obj.FontSize + 5;
                            }
                            else
                            {
                                biaoQianText.Append(string.Format("x={0}&y={1}&size={2}&bold={3}&text={4}&font={5}\r\n", obj.X, y, obj.FontSize, obj.Bold == 2 ? 1 : 0, preLines[j],obj.Font));
                                y = y + obj.FontSize + 5;
                            }                          
                        }
                    }
                    biaoQianText.Append("[label]\r\n");
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("CreateBiaoQian 错误信息:" + e.ToString());
            }
        }

        /// <summary>
        /// Template field names must match these members exactly, because PreLineContent parses
        /// them case-sensitively.
        /// </summary>
        public enum FiledNames
        {
            门店名称,
            菜品名称,
            做法,
            口味,
            配料,
            菜品简介,
            欢迎语1,
            欢迎语2,
            打印时间,
            台卡号,
            金额,
            数量,
            单位,
            备注,
            点菜时间
        }

        public String TitleName(FiledNames name)
        {

            return "";          
        }    

        /// <summary>
        /// 处理单行内容
        /// </summary>
        public String PreLineContent(String filedName, Dictionary<string,string> dic, LabelCustomTemplatePrint.SysBiaoQianDetail obj)
        {
            // Resolves one field token to its display text. A bracket around the token is kept
            // around the value.
            String title = String.Empty;
            String nameField = filedName;
            if (!String.IsNullOrEmpty(Symbol(filedName)))
            {
                 // Assumes the bracket pair encloses the whole token and drops the first and last
                 // characters, e.g. 【菜品名称】 becomes 菜品名称.
                 nameField = filedName.Substring(1, filedName.Length - 2);  
            }
            // A name that is not in FiledNames throws ArgumentException, which ends the whole
            // label in QueryBiaoQian's catch.
            FiledNames fq = (FiledNames)Enum.Parse(typeof(FiledNames), nameField, false);
            switch (fq)
            {
                case FiledNames.门店名称:
                    title = dic["StoreName"];
                    break;
                case FiledNames.菜品名称:
                    title = dic["DishName"];
                    break;
                case FiledNames.做法:
                    // 做法 and 口味 get a trailing space so that concatenated values stay apart.
                    title = dic["ZuoFa"]+" ";
                    break;
                case FiledNames.口味:
                    title = dic["KouWei"] + " ";
                    break;
                case FiledNames.配料:
                    title = dic["PL"];
                    break;
                case FiledNames.菜品简介:
                    title = dic["Introduction"];
                    break;
                case FiledNames.欢迎语1:
                    title = dic["WelCome1"];
                    break;
                case FiledNames.欢迎语2:
                    title = dic["WelCome2"];
                    break;
                case FiledNames.打印时间:

                    // Uses the entry's dateFormat when it is set, otherwise yyyy-MM-dd HH:mm. A
                    // value that does not parse as a date falls back to the raw string. 点菜时间 below
                    // follows the same rule.
                    try
                    {
                        title =( object.Equals(obj.dateFormat, null) || string.IsNullOrEmpty(obj.dateFormat)) ? Convert.ToDateTime(dic["PrintTime"]).ToString("yyyy-MM-dd HH:mm") : Convert.ToDateTime(dic["PrintTime"]).ToString(obj.dateFormat);
                    }
                    catch (Exception)
                    {
                        title = dic["PrintTime"];
                    }                                     
                    break;
                case FiledNames.台卡号:
                    title = dic["ZTName"];
                    break;
                case FiledNames.金额:
                    title = dic["Money"];
                    break;
                case FiledNames.数量:
                    title = dic["DishNum"];
                    break;
                case FiledNames.单位:
                    title = dic["Unit"];
                    break;
                case FiledNames.备注:
                    title = dic["Remark"];
                    break;
                case FiledNames.点菜时间:
                    try
                    {
                        title = (object.Equals(obj.dateFormat, null) || string.IsNullOrEmpty(obj.dateFormat)) ? Convert.ToDateTime(dic["AddTime"]).ToString("yyyy-MM-dd HH:mm") : Convert.ToDateTime(dic["AddTime"]).ToString(obj.dateFormat);
                    }
                    catch (Exception)
                    {
                        title = dic["AddTime"];
                    }
                    break;
                default:
                    title = "";
                    break;

            }
            // Full-width 【】 and ASCII [] are kept as they were. Both full-width and ASCII round
            // brackets are written as ASCII ( ).
            if (Symbol(filedName).Equals("【"))
                title = "【" + title + "】";
            else if (Symbol(filedName).Equals("["))
                title = "[" + title + "]";
            else if (Symbol(filedName).Equals("（") || Symbol(filedName).Equals("("))
                title = "(" + title + ")";
            return title;
        }

        /// <summary>
        /// 判断括号
        /// </summary>
        public String Symbol(string filedName)
        {
            // Checks 【 first, then [, then either round bracket, and returns an empty string when
            // the token has none.
            String result = string.Empty;
            if (filedName.Contains("【"))
            {
                result = "【";
            }
            else if (filedName.Contains("["))
            {
                result = "[";
            }
            else if (filedName.Contains("（") || filedName.Contains("("))
            {
                result = "(";
            }
            return result;
        }

        /// <summary>
        /// 获取打印行
        /// </summary>
        public List<String> GetPrintContent(LabelCustomTemplatePrint.SysBiaoQianDetail obj, String content)
        {
            // When LineNum is above 1, the result has exactly LineNum entries. A single-line entry
            // yields one line, or none when nothing fits.
            List<String> preLines = new List<string>();

            if (obj.LineNum == 1)
            {
                if (obj.Width != 0)
                {                
                    // Width divided by FontSize, floored, is the number of full-width characters
                    // per line, doubled into a byte budget. For example, Width=100 and FontSize=20
                    // give 5, so 10 bytes: five Chinese or ten ASCII characters.
                    Int32 totalMaxLen = int.Parse(Math.Floor((double)(obj.Width / obj.FontSize)).ToString());
                    Int32 contLen = 0;
                    String msg = "";
                    // Text beyond the budget is dropped, not wrapped. Each character is kept only
                    // if it still fits.
                    for (int t = 0; t < content.Length; t++)
                    {
                        Int32 mt = getLen(content.Substring(t, 1));                      
                        if (contLen + mt <= totalMaxLen * 2)
                        {
                            msg += content.Substring(t, 1);
                            contLen += mt;
                        }
                    }
                    if (!String.IsNullOrEmpty(msg))
                        preLines.Add(msg);
                }
                else
                {
                    preLines.Add(content);
                }


            }
            else
            {
                // Per-line width is in full-width characters and is doubled into bytes. An
                // unsupported font size yields 0, so no character fits and every produced line is
                // empty.
                Int32 preLineMaxLen = GetPreLineMaxCount(obj);
                Int32 contentLen = getLen(content);

                List<String> tempLines = new List<string>();

                Int32 tempMsgLen = 0;
                String tempMsg = "";
                for (int t = 0; t < content.Length; t++)
                {
                    Int32 cLen = getLen(content.Substring(t, 1));
                    if (tempMsgLen + cLen <= preLineMaxLen * 2)
                    {
                        tempMsg += content.Substring(t, 1);
                        tempMsgLen += cLen;
                    }
                    // Looks one character ahead and closes the line when it is exactly full or the
                    // next character would overflow it. For example, a 28-byte budget splits 30
                    // Chinese characters into lines of 14, 14 and 2.
                    if (t < content.Length - 1)
                    {
                        Int32 cLen2 = getLen(content.Substring(t + 1, 1));
                        if (tempMsgLen == preLineMaxLen*2 || (tempMsgLen + cLen2 > preLineMaxLen*2))
                        {
                            tempLines.Add(tempMsg);
                            tempMsg = "";
                            tempMsgLen = 0;
                        }
                    }
                    else if (t == content.Length - 1)
                    {
                        // The last character always closes the final line, so short trailing text
                        // is kept.
                        tempLines.Add(tempMsg);
                        tempMsg = "";
                        tempMsgLen = 0;
                    }
                }

                // Lines past LineNum are discarded. With LineNum 2, the example above keeps the
                // first two lines.
                var minLine = obj.LineNum <= tempLines.Count ? obj.LineNum : tempLines.Count;

                #region 多余打印
                for (int t = 0; t < minLine; t++)
                {
                        preLines.Add(tempLines[t]);
                }

                // Pads with empty strings so that short text still occupies LineNum lines in the
                // caller's y layout.
                for (int t = 0; t < obj.LineNum - tempLines.Count; t++)
                {
                    preLines.Add("");
                }
                #endregion

            }
            return preLines;
        }

        /// <summary>
        /// 获取长度
        /// </summary>
        public int getLen(string str)
        {          
            // GB18030 byte count: one for ASCII and two for common Chinese characters. This is the
            // width unit that all wrapping here uses.
            return System.Text.Encoding.GetEncoding("GB18030").GetBytes(str).Count();
        }

        /// <summary>
        /// 计算每行最大长度,目前只支持,30,40,60
        /// </summary>
        public int GetPreLineMaxCount(LabelCustomTemplatePrint.SysBiaoQianDetail obj)
        {
            Int32 count = 0;
            String paperType = object.Equals(obj.PaperType,null)?"":obj.PaperType;
            // Characters per line are chosen by font size, then by paper type (40*30, 60*40, or
            // anything else, including null), then by bold. Bold 0 takes the regular value and any
            // other Bold value takes the bold one. For example, FontSize 30 on 60*40 paper gives
            // 15 regular or 14 bold. Sizes other than 20 to 50 in steps of 5 give 0.
            switch (obj.FontSize)
            {
                case 20:
                    count = paperType.Equals("40*30") ? (obj.Bold == 0 ? 15 : 14) : paperType.Equals("60*40") ? (obj.Bold == 0 ? 23 : 22) : (obj.Bold == 0 ? 14 : 13);
                    break;
                case 25:
                    count = paperType.Equals("40*30") ? (obj.Bold == 0 ? 12 : 11) : paperType.Equals("60*40") ? (obj.Bold == 0 ? 18 : 17) : (obj.Bold == 0 ? 11 : 11);
                    break;
                case 30:
                    count = paperType.Equals("40*30") ? (obj.Bold == 0 ? 10 : 9) : paperType.Equals("60*40") ? (obj.Bold == 0 ? 15 : 14) : (obj.Bold == 0 ? 9 : 9);
                    break;
                case 35:
                    count = paperType.Equals("40*30") ? (obj.Bold == 0 ? 8 : 8) : paperType.Equals("60*40") ? (obj.Bold == 0 ? 13 : 12) : (obj.Bold == 0 ? 8 : 8);
                    break;
                case 40:
                    count = paperType.Equals("40*30") ? (obj.Bold == 0 ? 7 : 7) : paperType.Equals("60*40") ? (obj.Bold == 0 ? 11 : 11) : (obj.Bold == 0 ? 7 : 7);
                    break;
                case 45:
                    count = paperType.Equals("40*30") ? (obj.Bold == 0 ? 6 : 6) : paperType.Equals("60*40") ? (obj.Bold == 0 ? 10 : 9) : (obj.Bold == 0 ? 6 : 6);
                    break;
                case 50:
                    count = paperType.Equals("40*30") ? (obj.Bold == 0 ? 6 : 5) : paperType.Equals("60*40") ? (obj.Bold == 0 ? 9 : 9) : (obj.Bold == 0 ? 5 : 5);
                    break;
                default:
                    break;
            }
            return count;        
        }

    }
}
