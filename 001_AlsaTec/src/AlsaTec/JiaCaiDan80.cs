/*
 * Builds the printable text of an add-dish ticket for one table on 80 mm paper. generate looks up
 * the table row and its order, writes a header, then walks the dish list, expanding each package
 * dish into its sub-dishes. It then writes the totals, the order remark, optional blank lines and
 * a cut command. addDishPrintText and addPackageDishPrintText lay out one dish each, in fixed
 * columns that depend on the shared param flags. Query results, text layout and the final string
 * all go through members of the JiaCaiDan and DanJu base code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace AlsaTec
{
    /// <summary>
    /// Ticket layout for 80 mm paper; both constructors pick the paper type, and getDanJuParam
    /// picks the settings key.
    /// </summary>
    public class JiaCaiDan80 : JiaCaiDan
    {
        public JiaCaiDan80()
        :base()
        {
            paperType = E_PaperType.八十毫米;
        }
        public JiaCaiDan80(IDbCommand cmd)
            : base(cmd)
        {
            paperType = E_PaperType.八十毫米;
        }

        /// <summary>
        /// Reads this ticket's print settings from the system config entry "JiaCaiDan80", with ""
        /// when the entry is absent.
        /// </summary>
        protected override string getDanJuParam()
        {
            return Common.getSystemConfig("JiaCaiDan80", "");
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; null passes
        /// through and concatenates as an empty string.
        /// </summary>
        private static string escapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public override string generate(string orderzhuotaiid, List<Dictionary<string, object>> orderDishList, List<Dictionary<string, object>> orderPackageDishList)
        {
            // Settings are normalized before any output, so a null flag reads as false and a null
            // remark font reads as size 0.
            param.showRemark = !Object.Equals(param.showRemark, null) && param.showRemark;
            int selRemarkFontSize = Object.Equals(null, param.selRemarkFont) ? 0 : Convert.ToInt32(param.selRemarkFont);
            param.showCaiPinKongHang = !Object.Equals(param.showCaiPinKongHang, null) && param.showCaiPinKongHang;
            param.showBottomBlankLine = !Object.Equals(param.showBottomBlankLine, null) && param.showBottomBlankLine;
            param.showDishBottomLine = !Object.Equals(param.showDishBottomLine, null) && param.showDishBottomLine;

            string sql = "SELECT * FROM OrderZhuoTai WHERE UID='" + escapeSqlValue(orderzhuotaiid) + "'";
            DataTable dt = executeQuery(sql, null);
            // With no matching table row, or no order row below, the result is "", so nothing is
            // printed.
            if (dt.Rows.Count <= 0) return "";
            DataRow orderZhuoTaiRow = dt.Rows[0];
            string orderId = orderZhuoTaiRow["OrderID"].ToString();

            string sql1 = "SELECT * FROM OrderInfo WHERE UID='" + escapeSqlValue(orderId) + "'";
            DataTable dt1 = executeQuery(sql1, null);
            if (dt1.Rows.Count <= 0) return "";
            DataRow orderInfo = dt1.Rows[0];

            StringBuilder jiaCaiDanText = new StringBuilder();//打印加菜单数据的StringBuilder
            //打印商家标题
            setTitle(jiaCaiDanText, param);
            jiaCaiDanText.Append(printBlank());
            jiaCaiDanText.Append(DanJu.getPrintLine(orderZhuoTaiRow["ZhuoTaiName"].ToString(), 1, 3));//打印桌台名字

            string peopleNum = orderZhuoTaiRow["ZTPeopleNum"].ToString();

            jiaCaiDanText.Append(printSeparatedLine());
            if (param.showZhangDanHao && param.showPeople)//打印开单号和人数
                jiaCaiDanText.Append(DanJu.getPrintLine("开单号：" + orderInfo["OrderCode"].ToString() + " 人数：" + peopleNum, 0, 0));
            else if (param.showZhangDanHao && !param.showPeople)//只打印开单号
                jiaCaiDanText.Append(DanJu.getPrintLine("开单号：" + orderInfo["OrderCode"].ToString(), 0, 0));
            else if (!param.showZhangDanHao && param.showPeople)//打印人数
                jiaCaiDanText.Append(DanJu.getPrintLine("人数：" + peopleNum, 0, 0));
            // The order-taker name comes from the first dish only; it is "" when the list is empty
            // or the key is missing or null.
            string sellerUserName = orderDishList.Count() > 0 && orderDishList[0].ContainsKey("SongDanUserName") && !Object.Equals(orderDishList[0]["SongDanUserName"], null) ? orderDishList[0]["SongDanUserName"].ToString() : "";
            if (param.showCashier)
                jiaCaiDanText.Append(DanJu.getPrintLine("点菜员：" + sellerUserName, 0, 0));//打印点菜员
            if (param.showPrintTime)
                jiaCaiDanText.Append(DanJu.getPrintLine("打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 0, 0));//打印打印时间
            if (!string.IsNullOrWhiteSpace(orderZhuoTaiRow["BAK1"].ToString()))
                jiaCaiDanText.Append(DanJu.getPrintLine("备注：" + orderZhuoTaiRow["BAK1"].ToString().Trim(), 0, 0));
            // The separator is printed only when at least one header line above was printed, so
            // the header never shows two separators in a row.
            if ((param.showZhangDanHao || param.showPeople || param.showCashier || param.showPrintTime) || !string.IsNullOrWhiteSpace(orderZhuoTaiRow["BAK1"].ToString()))//如果打单设置中，单号、人数、点菜员、打印时间都没有勾选,且备注为空就不打印分割线
                jiaCaiDanText.Append(printSeparatedLine());

            if (param.showPrice)
            {
                // Header for the priced layout: columns of 19, 9, 7 and 7 characters, which are
                // the widths addDishPrintText pads to.
                jiaCaiDanText.Append(DanJu.getPrintLine("品名                    数量   单价   金额", 0, 1));
                jiaCaiDanText.Append(printSeparatedLine());
            }
            decimal BenCiHeJi = 0;//初始化加菜单本次合计
            decimal ZongHeJi = 0;//初始化加菜单总合计，加菜单总合计（数据库中）
            // BenCiHeJi adds DishPaidMoney of the top-level rows only; package sub-dishes add
            // nothing. A null or empty value counts as 0, so rows of 12.5, empty and 30 give 42.5.
            for (int i = 0; i < orderDishList.Count(); i++)
            {
                Dictionary<string, object> dr = orderDishList[i];
                if (Common.convertToBool(dr["IsPackage"]))//打印套餐菜品
                {
                    addDishPrintText(jiaCaiDanText, dr);
                    addDishBlank(jiaCaiDanText, param.showCaiPinKongHang);//加菜品空行
                    addDishBottomLine(jiaCaiDanText, param.showDishBottomLine);//判断是否加菜品底部线
                    var packageDish = new List<Dictionary<string, object>>();
                    // Sub-dishes belong to a package when their OrderZhuoTaiDishID equals the
                    // package row's UID. The whole package list is scanned for each package, and
                    // matches keep their list order.
                    foreach (Dictionary<string, object> row in orderPackageDishList)
                    {
                        if (row["OrderZhuoTaiDishID"].ToString().Equals(dr["UID"].ToString()))
                            packageDish.Add(row);
                    }
                    for (int j = 0; j < packageDish.Count; j++)
                    {
                        Dictionary<string, object> packageDishRow = packageDish[j];
                        addPackageDishPrintText(jiaCaiDanText, packageDishRow);//打印加菜单菜品信息
                        addDishBlank(jiaCaiDanText, param.showCaiPinKongHang);//加菜品空行
                        addDishBottomLine(jiaCaiDanText, param.showDishBottomLine);//判断是否加菜品底部线
                    }
                }
                else
                {
                    addDishPrintText(jiaCaiDanText, dr);//打印加菜单菜品信息
                    addDishBlank(jiaCaiDanText, param.showCaiPinKongHang);//加菜品空行
                    addDishBottomLine(jiaCaiDanText, param.showDishBottomLine);//判断是否加菜品底部线
                }

                BenCiHeJi += (Object.Equals(dr["DishPaidMoney"], null) ? 0 : (string.IsNullOrEmpty(dr["DishPaidMoney"].ToString()) ? 0 : Convert.ToDecimal(dr["DishPaidMoney"].ToString())));
            }
            if (param.showPrice)
            {
                // The grand total is read from the database over every dish on this table with
                // DishNum > 0, not just the dishes passed in, so it can be larger than BenCiHeJi.
                string ZongHeJiSql = "select SUM(OrderZhuoTaiDish.DishPaidMoney) as TotalMoney " +
                   "from OrderZhuoTai " +
                   " Inner JOIN OrderZhuoTaiDish on OrderZhuoTai.UID =OrderZhuoTaiDish.OrderZhuoTaiID " +
                   " where OrderZhuoTai.UID='" + escapeSqlValue(orderzhuotaiid) + "' " +
                   " and OrderZhuoTaiDish.DishNum>0";
                DataTable dtZongHeJi = executeQuery(ZongHeJiSql, null);
                if (!Object.Equals(dtZongHeJi, null) && dtZongHeJi.Rows.Count > 0)
                {
                    // SUM over no rows returns DBNull, whose ToString is empty, so that case also
                    // yields 0.
                    ZongHeJi = Object.Equals(dtZongHeJi.Rows[0]["TotalMoney"], null) ? 0 : (string.IsNullOrEmpty(dtZongHeJi.Rows[0]["TotalMoney"].ToString()) ? 0 : Convert.ToDecimal(dtZongHeJi.Rows[0]["TotalMoney"].ToString()));//数据库中加菜单总合计
                }
                if (param.showBenCiHeJi)//打印本次合计
                {
                    // When dish bottom lines are on, the last dish already ended with a line, so
                    // no extra separator is added.
                    if (!param.showDishBottomLine)
                        jiaCaiDanText.Append(printSeparatedLine());
                    jiaCaiDanText.Append(DanJu.getPrintLine("本次合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(BenCiHeJi), 8, 0), 2, 1));
                }
                if (param.showZongHeJi)//打印总合计
                {
                    // This reduces to showBenCiHeJi || !showDishBottomLine: a separator after the
                    // subtotal, or one in place of the missing dish bottom line.
                    if (param.showBenCiHeJi || (!param.showBenCiHeJi && !param.showDishBottomLine))
                        jiaCaiDanText.Append(printSeparatedLine());
                    jiaCaiDanText.Append(DanJu.getPrintLine("总合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(ZongHeJi), 8, 0), 2, 1));//数据库中加菜单总合计
                }
            }

            if (param.showRemark)//打印备注信息
            {
                if (!Object.Equals(orderInfo["OrderDesc"], null) && !string.IsNullOrEmpty(orderInfo["OrderDesc"].ToString()))
                {
                    jiaCaiDanText.Append(printBlank());
                    // The order remark uses the configured remark font size, 0 when none was set.
                    jiaCaiDanText.Append(DanJu.getPrintLine("备注：" + orderInfo["OrderDesc"]?.ToString(), 0, selRemarkFontSize));
                }
            }
            // Six blank lines feed the text past the cutter before printCutPage.
            if (param.showBottomBlankLine)//判断加菜单底部空白行，防止遮盖住切纸盘
            {
                jiaCaiDanText.Append(printBlank());
                jiaCaiDanText.Append(printBlank());
                jiaCaiDanText.Append(printBlank());
                jiaCaiDanText.Append(printBlank());
                jiaCaiDanText.Append(printBlank());
                jiaCaiDanText.Append(printBlank());
            }
            jiaCaiDanText.Append(printCutPage());//切单


            return jiaCaiDanText.ToString();
        }

        /// <summary>
        /// The label is built in this order: name, then ",ZuoFaNames" and ",KouWeiNames" when not
        /// blank, then the "(套)" prefix for packages, then "DishStatusDesc " in front, then
        /// "(DishTZS条/只)" at the end. For example, A, B, status S, package, TZS 2 gives "S
        /// (套)A,B(2条/只)".
        /// </summary>
        protected override void addDishPrintText(StringBuilder jiaCaiDanText, Dictionary<string, object> orderZhuoTaiDishRow)
        {
            string dishText = orderZhuoTaiDishRow["DishName"].ToString();
            if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim()))
                dishText += "," + orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim();
            if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim()))
                dishText += "," + orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim();
            if (Common.convertToBool(orderZhuoTaiDishRow["IsPackage"]))
                dishText = "(套)" + dishText;
            if (!Object.Equals(orderZhuoTaiDishRow["DishStatusDesc"], null) && !string.IsNullOrEmpty(orderZhuoTaiDishRow["DishStatusDesc"].ToString().Trim()))//打印加菜单状态描述
                dishText = orderZhuoTaiDishRow["DishStatusDesc"].ToString() + " " + dishText;
            if (!Object.Equals(orderZhuoTaiDishRow["DishTZS"], null) && decimal.Parse(orderZhuoTaiDishRow["DishTZS"].ToString()) != 0)//打印加菜单替只数
                dishText += "(" + orderZhuoTaiDishRow["DishTZS"].ToString() + "条/只)";
            //打印加菜单菜品信息
            int fontSize = 1;
            // Priced layout: 19 + 9 + 7 + 7 columns, in font 0, or font 1 when big-font printing
            // is on.
            if (param.showPrice)
            {
                if (!param.showBigFontPrint)
                    fontSize = 0;//正常打印模式下，菜品名称长度最大显示19个字符
                // A label up to 19 display units long shares the row with the numbers. A longer
                // label goes on its own line, followed by a row whose name column is blank.
                if (getStrLength(dishText, fontSize) <= 19)//菜品名称长度小于19
                {
                    // The unit price is DishPrice + DishZuoFaMoney / DishNum, since division binds
                    // first: price 20, extra 6 and quantity 2 show 23. A DishNum of 0 throws
                    // DivideByZeroException.
                    string dishPrintText = fixStringLength(dishText, 19, fontSize) +
                                                        fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + orderZhuoTaiDishRow["UnitName"].ToString(), 9, fontSize) +
                                                        fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDishRow["DishPrice"].ToString()) + decimal.Parse(orderZhuoTaiDishRow["DishZuoFaMoney"].ToString()) / decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString())), 7, fontSize) +
                                                        fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDishRow["DishTotalMoney"].ToString())), 7, fontSize);
                    jiaCaiDanText.Append(DanJu.getPrintLine(dishPrintText, 0, fontSize));
                    // A dish memo is printed on its own line only when isHandleDishData() is true
                    // and a non-blank Memo key exists.
                    if (isHandleDishData() && orderZhuoTaiDishRow.ContainsKey("Memo") && !string.IsNullOrEmpty(orderZhuoTaiDishRow["Memo"].ToString().Trim()))//添加菜品备注
                        jiaCaiDanText.Append(DanJu.getPrintLine(orderZhuoTaiDishRow["Memo"].ToString().Trim(), 0, fontSize));
                }
                else
                {
                    jiaCaiDanText.Append(DanJu.getPrintLine(dishText, 0, fontSize));
                    string dishPrintText = fixStringLength("", 19, fontSize) +
                                                        fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + orderZhuoTaiDishRow["UnitName"].ToString(), 9, fontSize) +
                                                        fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDishRow["DishPrice"].ToString()) + decimal.Parse(orderZhuoTaiDishRow["DishZuoFaMoney"].ToString()) / decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString())), 7, fontSize) +
                                                        fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDishRow["DishTotalMoney"].ToString())), 7, fontSize);
                    jiaCaiDanText.Append(DanJu.getPrintLine(dishPrintText, 0, fontSize));
                    if (isHandleDishData() && orderZhuoTaiDishRow.ContainsKey("Memo") && !string.IsNullOrEmpty(orderZhuoTaiDishRow["Memo"].ToString().Trim()))//添加菜品备注
                        jiaCaiDanText.Append(DanJu.getPrintLine(orderZhuoTaiDishRow["Memo"].ToString().Trim(), 0, fontSize));
                }
            }
            else
            {
                // Unpriced layout: a 30-column name and a 12-column quantity, in font 1, or font 3
                // with big-font printing.
                if (param.showBigFontPrint)
                    fontSize = 3;
                if (getStrLength(dishText, fontSize) <= 30)
                {
                    string dishPrintText = fixStringLength(dishText, 30, fontSize) +
                                                      fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + orderZhuoTaiDishRow["UnitName"].ToString(), 12, fontSize);
                    jiaCaiDanText.Append(DanJu.getPrintLine(dishPrintText, 0, fontSize));
                    if (isHandleDishData() && orderZhuoTaiDishRow.ContainsKey("Memo") && !string.IsNullOrEmpty(orderZhuoTaiDishRow["Memo"].ToString().Trim()))//添加菜品备注
                        jiaCaiDanText.Append(DanJu.getPrintLine(orderZhuoTaiDishRow["Memo"].ToString().Trim(), 0, fontSize));
                }
                else
                {
                    jiaCaiDanText.Append(DanJu.getPrintLine(dishText, 0, fontSize));
                    // The name column is padded from a single space, which gives the same blank 30
                    // columns as the overflow row above.
                    string dishPrintText = fixStringLength(" ", 30, fontSize) +//只有名称和数量
                                                      fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + orderZhuoTaiDishRow["UnitName"].ToString(), 12, fontSize);
                    jiaCaiDanText.Append(DanJu.getPrintLine(dishPrintText, 0, fontSize));
                    if (isHandleDishData() && orderZhuoTaiDishRow.ContainsKey("Memo") && !string.IsNullOrEmpty(orderZhuoTaiDishRow["Memo"].ToString().Trim()))//添加菜品备注
                        jiaCaiDanText.Append(DanJu.getPrintLine(orderZhuoTaiDishRow["Memo"].ToString().Trim(), 0, fontSize));
                }
            }
        }

        /// <summary>
        /// Sub-dish label: name with "," + ZuoFaNames or KouWeiNames, skipping blank values and the
        /// literal "无". It gets a "*" prefix and the same 条/只 suffix as top-level dishes.
        /// </summary>
        protected override void addPackageDishPrintText(StringBuilder jiaCaiDanText, Dictionary<string, object> orderPackageDishRow)
        {
            string dishText = orderPackageDishRow["DishName"].ToString();
            if (!string.IsNullOrEmpty(orderPackageDishRow["ZuoFaNames"].ToString().Trim()) && orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "无")
                dishText += "," + orderPackageDishRow["ZuoFaNames"].ToString().Trim();
            if (!Object.Equals(null, orderPackageDishRow["KouWeiNames"]) && !string.IsNullOrEmpty(orderPackageDishRow["KouWeiNames"].ToString().Trim()) && !Object.Equals(orderPackageDishRow["KouWeiNames"].ToString().Trim(), "无"))
                dishText += "," + orderPackageDishRow["KouWeiNames"].ToString().Trim();
            dishText = "*" + dishText;
            if (!Object.Equals(orderPackageDishRow["DishTZS"], null) && decimal.Parse(orderPackageDishRow["DishTZS"].ToString()) != 0)//打印加菜单替只数
                dishText += "(" + orderPackageDishRow["DishTZS"].ToString() + "条/只)";
            // Same font choice as addDishPrintText: with prices, 1 for big font or 0; without
            // prices, 3 for big font or 1.
            int fontSize = param.showPrice ? (param.showBigFontPrint ? 1 : 0) : (param.showBigFontPrint ? 3 : 1);
            // The length is counted as ASCII bytes, one per character, not with getStrLength and
            // the font size. The sub-dish row always uses the 30 + 12 unpriced columns, even when
            // prices are shown.
            if (Encoding.ASCII.GetBytes(dishText).Count() <= 30)
            {
                string dishPrintText = fixStringLength(dishText, 30, fontSize) +
                                                  fixLeftStringLength(getUnitFormatter(decimal.Parse(orderPackageDishRow["DishNum"].ToString()), orderPackageDishRow["UnitName"].ToString()) + orderPackageDishRow["UnitName"].ToString(), 12, fontSize);
                jiaCaiDanText.Append(DanJu.getPrintLine(dishPrintText, 0, fontSize));
                if (isHandleDishData() && orderPackageDishRow.ContainsKey("Memo") && !string.IsNullOrEmpty(orderPackageDishRow["Memo"].ToString().Trim()))//添加菜品备注
                    jiaCaiDanText.Append(DanJu.getPrintLine(orderPackageDishRow["Memo"].ToString().Trim(), 0, fontSize));
            }
            else
            {
                // An overlong label prints alone, and its quantity follows on a separate row under
                // a blank name column.
                jiaCaiDanText.Append(DanJu.getPrintLine(dishText, 0, fontSize));
                string dishPrintText = fixStringLength(" ", 30, fontSize) +//只有名称和数量
                                                  fixLeftStringLength(getUnitFormatter(decimal.Parse(orderPackageDishRow["DishNum"].ToString()), orderPackageDishRow["UnitName"].ToString()) + orderPackageDishRow["UnitName"].ToString(), 12, fontSize);
                jiaCaiDanText.Append(DanJu.getPrintLine(dishPrintText, 0, fontSize));
                // The sub-dish memo follows the same rule as for top-level dishes:
                // isHandleDishData() must be true and a non-blank Memo key must be present.
                if (isHandleDishData() && orderPackageDishRow.ContainsKey("Memo") && !string.IsNullOrEmpty(orderPackageDishRow["Memo"].ToString().Trim()))//添加菜品备注
                    jiaCaiDanText.Append(DanJu.getPrintLine(orderPackageDishRow["Memo"].ToString().Trim(), 0, fontSize));
            }
        }
    }
}
