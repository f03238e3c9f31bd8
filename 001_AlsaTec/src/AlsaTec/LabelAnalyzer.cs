/*
 * Splits label print content into groups of lines, each ending with a [label] line, and then
 * prints each group. Every [label] line selects label 1. Every other line is parsed as &-separated
 * key=value settings and printed as text, or as a barcode when it starts with [tiaoma]. PrintIt
 * opens the printer and begins a print job, resets before each group, and ends the job and closes
 * the printer afterward. The outcome is also recorded in the printer's printState.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Threading;

namespace AlsaTec
{
    /// <summary>
    /// 标签打印分析器
    /// </summary>
    public class LabelAnalyzer
    {
        /// <summary>
        /// Each inner list holds one label's lines in order, with the [label] line last.
        /// </summary>
        private List<List<String>> _labelList;  //待打印联集合
        private IPrinter _printer;              //打印机对象
        public LabelAnalyzer(IPrinter printer, String printContent)
        {
            _labelList = new List<List<string>>();
            _printer = printer;
            // Parsing happens once here; PrintIt only replays the stored groups.
            Classify(printContent);
        }

        /// <summary>
        /// 分析存储打印联
        /// </summary>
        /// <param name="printContent">打印内容</param>
        private void Classify(String printContent)
        {
            //整体试图 将打印内容分成N段标签 存储至 _labelList
            List<String> tempList = new List<string>();
            StringReader reader = new StringReader(printContent);
            String temp = reader.ReadLine();
            while (temp != null)
            {
                // The match ignores case but must cover the whole line, so " [label]" with a
                // leading space is kept as an ordinary line.
                if (!"[label]".Equals(temp, StringComparison.CurrentCultureIgnoreCase))
                {
                    tempList.Add(temp);
                }
                else
                {
                    tempList.Add(temp);
                    // A group is stored only when its [label] line is reached, so lines after the
                    // last [label] line are never added and never printed. For example, "a",
                    // "[label]", "b" yields one group [a, [label]] and drops b.
                    _labelList.Add(tempList);
                    tempList = new List<string>();
                }
                temp = reader.ReadLine();
            }
        }

        /// <summary>
        /// 打印已分析的标签
        /// </summary>
        public bool PrintIt()
        {
            // If either open or beginPrint returns false, nothing is printed and printState is set
            // to 打印异常.
            if (_printer.open() && _printer.beginPrint())
            {
                try
                {
                    foreach (List<String> labelList in _labelList)
                    {
                        // reset is called once before each group's lines are sent.
                        _printer.reset();
                        foreach (String printText in labelList)
                        {
                            // PrintText logs and swallows its own exceptions, so a bad line is
                            // skipped and the next line still prints. The catch below sees only
                            // failures from reset or the loop itself.
                            PrintText(_printer, printText);
                        }
                    }
                    _printer.printState = E_PRINT_STATE.打印正常;
                    return true;
                }
                catch (Exception ex)
                {
                    Log.WriteLog("LabelAnalyzer PrintIt():\r\n" + ex.ToString());
                    _printer.printState = E_PRINT_STATE.打印异常;
                    return false;
                }
                finally
                {
                    // Runs after both success and failure, so endPrint and close follow every
                    // successful open and beginPrint.
                    _printer.endPrint();
                    _printer.close();
                }
            }
            else
            {
                _printer.printState = E_PRINT_STATE.打印异常;
                return false;
            }
        }

        /// <summary>
        /// 执行标签打印指令集 
        /// </summary>
        /// <param name="printText"></param>
        private void PrintText(IPrinter printer, String printText)
        {
            try
            {
                // Whole-line [label] match, the same test Classify uses to end a group.
                if ("[label]".Equals(printText, StringComparison.CurrentCultureIgnoreCase))
                    {
                        //选择标准1号标签
                        printer.printLabel(1);
                        // Pauses 200 ms after selecting the label before the next line is sent.
                        Thread.Sleep(200);
                    }
                    else
                    {
                        // Any [label] text inside a longer line is removed. [tiaoma] marks a
                        // barcode only at the start of the line, but it is removed wherever it
                        // occurs.
                        String temp = printText.Replace("[label]", "");
                        Boolean isTiaoma = temp.StartsWith("[tiaoma]"); //标签3种内容 [label] [tiaoma] 其他都是文本
                        temp = temp.Replace("[tiaoma]", "");
                        //[x]=4 & [y]=1 & [size]=1 & [text]=@@kp_title & [bold]=true
                        String[] nameValueList = temp.Split('&');

                        //转成键值对
                        System.Collections.Specialized.StringDictionary nameValue = new StringDictionary();
                        // Parts are not trimmed, so keys keep any surrounding spaces, while
                        // StringDictionary lookups ignore case. A part with more than one '=' is
                        // stored as an empty value under its first piece. A repeated key makes Add
                        // throw, and the catch logs it and skips the line.
                        foreach (String nv in nameValueList)
                        {
                            String[] nvTemp = nv.Split('=');
                            if (nvTemp.Length == 2)
                                nameValue.Add(nvTemp[0], nvTemp[1]);
                            else
                                nameValue.Add(nvTemp[0], "");
                        }

                        //设置默认值
                        int x = !String.IsNullOrWhiteSpace(nameValue["x"]) ? int.Parse(nameValue["x"]) : 0;
                        // Missing or blank keys fall back to defaults: 0 for x, y and size, empty
                        // text, height 90, narrow and wide 2, and font ARIAL. int.Parse throws on
                        // non-numeric values, which abandons the whole line through the catch.
                        int y = !String.IsNullOrWhiteSpace(nameValue["y"]) ? int.Parse(nameValue["y"]) : 0;
                        int size = !String.IsNullOrWhiteSpace(nameValue["size"]) ? int.Parse(nameValue["size"]) : 0;
                        String text = !String.IsNullOrWhiteSpace(nameValue["text"]) ? nameValue["text"].ToString() : "";
                        // bold is passed to Common.convertToBool whether or not the key is
                        // present.
                        bool bold = Common.convertToBool(nameValue["bold"]);
                        int height = !String.IsNullOrWhiteSpace(nameValue["height"]) ? int.Parse(nameValue["height"]) : 90;
                        int narrow = !String.IsNullOrWhiteSpace(nameValue["narrow"]) ? int.Parse(nameValue["narrow"]) : 2;
                        int wide = !String.IsNullOrWhiteSpace(nameValue["wide"]) ? int.Parse(nameValue["wide"]) : 2;
                        string font = !String.IsNullOrWhiteSpace(nameValue["font"]) ? nameValue["font"] : "ARIAL";

                        // Text lines go to printLabelText with font and bold. Barcode lines go to
                        // printLabelTiaoMa with height, narrow and wide, and ignore size, bold and
                        // font.
                        if (!isTiaoma)
                            printer.printLabelText(x, y, size, bold, text, font);
                        else
                            printer.printLabelTiaoMa(x, y, height, narrow, wide, text);

                    }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so PrintIt still reports success for that label.
                Log.WriteLog("LabelAnalyzer PrintText():\r\n" + ex.ToString());
            }
        }

    }
}
