/*
 * Builds printer command text for labels: each text line comes from DanJu.getPrintLine with an x
 * position, a running y position and a spacing value, and each label ends with a "[label]" line.
 * generate lays out one label with a title, then table, meal-period, operator and time lines, and
 * then wraps the notice text into further lines. generateForYiCai uses the same layout and
 * wrapping for each dish row that passes PrintMethod.judgePrintDish, so it returns one label per
 * dish in a single string. Both methods use wider spacing for the 60×40 and 80×60 label sizes and
 * smaller defaults for any other paper type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

namespace AlsaTec
{
    /// <summary>
    /// Label text generator built on DanJu. The constructor taking an IDbCommand passes it to the
    /// base class, and generate reads it back through getCommand to look up the current meal
    /// period.
    /// </summary>
    public class BiaoQianTongZhiDan : DanJu
    {
        /// <summary>
        /// 开台打印通知单构造函数
        /// </summary>
        /// <param name="type"></param>
        public BiaoQianTongZhiDan(E_PaperType type)
        {
        }

        /// <summary>
        /// 开台打印通知单构造函数
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="type"></param>
        public BiaoQianTongZhiDan(IDbCommand cmd, E_PaperType type)
            : base(cmd)
        {
        }

        /// <summary>
        /// 开台打印通知单静态方法
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public static BiaoQianTongZhiDan getBiaoQianTongZhiDan(IDbCommand cmd, E_PaperType type)
        {
            return new BiaoQianTongZhiDan(cmd, type);
        }

        /// <summary>
        /// 开台打印通知单静态方法
        /// </summary>
        /// <returns></returns>
        public static BiaoQianTongZhiDan getBiaoQianTongZhiDan(E_PaperType type)
        {
            return new BiaoQianTongZhiDan(type);
        }

        /// <summary>
        /// 根据标题、桌台和通知内容生成开台通知单
        /// </summary>
        /// <param name="title"></param>
        /// <param name="zhuoTaiName"></param>
        /// <param name="content"></param>
        /// <param name="paperType">当前打印标签的款式</param>
        /// <returns></returns>
        public string generate(string title, string zhuoTaiName, string content, int paperType)
        {
            // Fills in the operator from Common.getCurrentUserName, so the result is the same as
            // calling the five-argument overload with the logged-in user.
            return this.generate(title, zhuoTaiName, content, paperType, Common.getCurrentUserName());
        }

        /// <summary>
        /// 根据标题、桌台和通知内容及操作人生成开台通知单
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="zhuoTaiName">桌台名称</param>
        /// <param name="content">通知内容</param>
        /// <param name="operateName">操作人</param>
        /// <param name="paperType">当前打印标签的款式</param>
        /// <returns>生成的小票打印文本</returns>
        public string generate(string title, string zhuoTaiName, string content, int paperType, string operateName)
        {
            // lineDistance is the running y coordinate passed to each getPrintLine call, lineDis
            // is the step after a normal line, lineChar is half the width budget of a wrapped
            // line, and spaceNum is the spacing argument. The defaults apply to every paper type
            // except the two sizes checked below.
            int lineDistance = 10;
            int lineDis = 27;
            // 打印机样式已非小票纸 默认使用标签纸样式信息
            int lineChar = 10;
            int spaceNum = 25;
            if (paperType == (int)ReportFileUtil.paperSize.标签60乘40 || paperType == (int)ReportFileUtil.paperSize.标签80乘60)
            {
                lineDistance = 30;
                lineDis = 32;
                lineChar = 13;
                spaceNum = 30;
            }
            StringBuilder zhiZuoDanText = new StringBuilder();

            // 打印标题
            zhiZuoDanText.Append(DanJu.getPrintLine(title, 5, lineDistance, spaceNum + 10, true));
            // Title lines step down by lineDis + 10 rather than lineDis, which leaves extra room
            // below them. With the defaults, the next line starts at y = 10 + 27 + 10 = 47.
            lineDistance += lineDis + 10;

            //桌位
            zhiZuoDanText.Append(DanJu.getPrintLine("台卡号:" + zhuoTaiName, 5, lineDistance, spaceNum, false));
            lineDistance += lineDis;
            // The meal-period name comes from a database lookup through this object's command.
            // This is the only line drawn at x = 10.
            zhiZuoDanText.Append(DanJu.getPrintLine("餐别:" + QianTai.getCurrentCanBie(this.getCommand())["CBName"].ToString().Trim(), 10, lineDistance, spaceNum, false));
            lineDistance += lineDis;
            zhiZuoDanText.Append(DanJu.getPrintLine("操作员:" + operateName, 5, lineDistance, spaceNum, false));
            lineDistance += lineDis;
            zhiZuoDanText.Append(DanJu.getPrintLine("时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 5, lineDistance, spaceNum, false));
            lineDistance += lineDis;

            // 通知内容按行打印
            content = "通知:" + content;
            // Greedy wrap: count is the sum of getStrLength over the characters in str, and a line
            // holds at most lineChar * 2 units (20 by default, 26 on the two label sizes). After
            // each character, the line is flushed when it is exactly full or when the next
            // character would overflow it, and the last character always flushes whatever is left.
            // The "通知:" prefix means at least one line always prints. For example, if every
            // character measured 2 units, a default line would close after ten characters.
            int count = 0;
            string str = "";
            for (int i = 0; i < content.Length; i++)
            {
                int length = getStrLength(content.Substring(i, 1));
                if (count + length <= lineChar * 2)
                {
                    str = str + content.Substring(i, 1);
                    count = count + length;
                }
                if (i < content.Length - 1)
                {
                    int lengthNext = getStrLength(content.Substring(i + 1, 1));
                    if ((count == lineChar * 2) || (count + lengthNext > lineChar * 2))
                    {
                        zhiZuoDanText.Append(DanJu.getPrintLine(str, 5, lineDistance, spaceNum + 10, true));
                        lineDistance += lineDis + 10;
                        str = "";
                        count = 0;
                    }
                }
                else if (i == content.Length - 1)
                {
                    zhiZuoDanText.Append(DanJu.getPrintLine(str, 5, lineDistance, spaceNum + 10, true));
                    lineDistance += lineDis + 10;
                    str = "";
                    count = 0;
                }
            }

            // Closes this label; every label produced in this class ends with this same marker
            // line.
            zhiZuoDanText.Append("[label]\r\n");
            return zhiZuoDanText.ToString();
        }

        /// <summary>
        /// 移菜通知单生成
        /// </summary>
        /// <param name="drPrinter"></param>
        /// <param name="paperType"></param>
        /// <param name="title"></param>
        /// <param name="operatorName"></param>
        /// <param name="originalZTName"></param>
        /// <param name="targetZTName"></param>
        /// <param name="orderZhuoTaiDishList"></param>
        /// <param name="orderPackageDishDetailList"></param>
        /// <returns></returns>
        public string generateForYiCai(DataRow drPrinter, E_PaperType paperType, string title, string operatorName
            , string originalZTName, string targetZTName, List<Dictionary<string, object>> orderZhuoTaiDishList, List<Dictionary<string, object>> orderPackageDishDetailList)
        {
            // All labels go into one builder. If the list is empty, or no dish passes the printer
            // filter, the result is an empty string.
            StringBuilder zhiZuoDanText = new StringBuilder();
            foreach (Dictionary<string, object> orderZhuoTaiDishObj in orderZhuoTaiDishList)
            {
                // Skips any dish that judgePrintDish rejects for this printer row.
                if (!PrintMethod.judgePrintDish(drPrinter, orderZhuoTaiDishObj))
                    continue;

                // Layout is reset inside the loop, so each dish label starts from the top rather
                // than continuing from the previous label's y position.
                int lineDistance = 10;
                int lineDis = 27;
                // 打印机样式已非小票纸 默认使用标签纸样式信息
                int lineChar = 10;
                int spaceNum = 25;
                if (paperType == E_PaperType.标签60乘40 || paperType == E_PaperType.标签80乘60)
                {
                    lineDistance = 30;
                    lineDis = 32;
                    lineChar = 13;
                    spaceNum = 30;
                }

                // Package rows get a leading "套" before the name, followed by the quantity text
                // from getUnitFormatter and the unit name. This combined string is what gets
                // wrapped below.
                string orderDishInfo = Common.convertToBool(orderZhuoTaiDishObj["IsPackage"]) ? "套" + orderZhuoTaiDishObj["DishName"].ToString()
                    : orderZhuoTaiDishObj["DishName"].ToString();

                orderDishInfo = orderDishInfo + getUnitFormatter(decimal.Parse(orderZhuoTaiDishObj["DishNum"].ToString()),
                    orderZhuoTaiDishObj["UnitName"].ToString()) + orderZhuoTaiDishObj["UnitName"].ToString();

                // 打印标题
                zhiZuoDanText.Append(DanJu.getPrintLine("**移菜通知单**", 5, lineDistance, spaceNum + 10, true));
                lineDistance += lineDis + 10;
                zhiZuoDanText.Append(DanJu.getPrintLine("操作人:" + operatorName, 5, lineDistance, spaceNum, false));
                lineDistance += lineDis;
                zhiZuoDanText.Append(DanJu.getPrintLine("原始桌台:" + originalZTName, 5, lineDistance, spaceNum, false));
                lineDistance += lineDis;
                zhiZuoDanText.Append(DanJu.getPrintLine("目标桌台:" + targetZTName, 5, lineDistance, spaceNum, false));
                lineDistance += lineDis;
                zhiZuoDanText.Append(DanJu.getPrintLine("打印时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 5, lineDistance, spaceNum, false));
                lineDistance += lineDis;

                // 打印菜品信息
                int count = 0;
                // Applies the same greedy wrap as generate to the dish text, with a budget of
                // lineChar * 2 width units per line.
                string str = "";
                for (int i = 0; i < orderDishInfo.Length; i++)
                {
                    int length = getStrLength(orderDishInfo.Substring(i, 1));
                    if (count + length <= lineChar * 2)
                    {
                        str = str + orderDishInfo.Substring(i, 1);
                        count = count + length;
                    }
                    if (i < orderDishInfo.Length - 1)
                    {
                        int lengthNext = getStrLength(orderDishInfo.Substring(i + 1, 1));
                        if ((count == lineChar * 2) || (count + lengthNext > lineChar * 2))
                        {
                            zhiZuoDanText.Append(DanJu.getPrintLine(str, 5, lineDistance, spaceNum + 10, true));
                            lineDistance += lineDis + 10;
                            str = "";
                            count = 0;
                        }
                    }
                    else if (i == orderDishInfo.Length - 1)
                    {
                        zhiZuoDanText.Append(DanJu.getPrintLine(str, 5, lineDistance, spaceNum + 10, true));
                        lineDistance += lineDis + 10;
                        str = "";
                        count = 0;
                    }
                }

                // Ends this dish's label, so each dish that passes the filter becomes its own
                // label in the returned text.
                zhiZuoDanText.Append("[label]\r\n");
            }

            return zhiZuoDanText.ToString();
        }
    }
}
