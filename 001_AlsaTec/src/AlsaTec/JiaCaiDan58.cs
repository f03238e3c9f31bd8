/*
 * Builds the printable text of an add-dishes ticket laid out for 58 mm paper, as a subclass of
 * JiaCaiDan that fills in its hooks. generate looks up the table row by its id and then that row's
 * order, writes a header whose lines are switched on and off by the inherited param flags, prints
 * each dish through addDishPrintText (package rows followed by their children through
 * addPackageDishPrintText), and then adds totals, the order remark, optional blank lines and a
 * page cut. Column widths are fixed: name 18, quantity 7 and money 7 when prices are shown, or
 * name 22 and quantity 10 when they are not. An empty string is returned when either database row
 * is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace AlsaTec
{
    /// <summary>
    /// 加菜单 - 58mm打印
    /// </summary>
    public class JiaCaiDan58 : JiaCaiDan
    {
        /// <summary>
        /// Calls the base constructor first and then sets paperType, so the 58 mm value overrides
        /// whatever the base constructor assigned.
        /// </summary>
        public JiaCaiDan58() : base()
        {
            paperType = E_PaperType.五十八毫米;
        }
        /// <summary>
        /// Same as the parameterless constructor, except that the given command is handed to the
        /// base constructor.
        /// </summary>
        public JiaCaiDan58(System.Data.IDbCommand cmd)
            : base(cmd)
        {
            paperType = E_PaperType.五十八毫米;
        }


        /// <summary>
        /// Reads the system config entry "JiaCaiDan58", passing an empty string as the default
        /// argument.
        /// </summary>
        protected override string getDanJuParam()
        {
            return Common.getSystemConfig("JiaCaiDan58", "");
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a single-quoted SQL literal; for
        /// example, A'B becomes A''B. A null value is returned unchanged.
        /// </summary>
        private static string sqlEscape(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// The text is built in a fixed order: title, table name, header lines, column header, dish
        /// lines, totals, remark, blank lines, cut. orderDishList holds the dishes of this ticket;
        /// orderPackageDishList holds package children, matched to their parent by
        /// OrderZhuoTaiDishID.
        /// </summary>
        public override string generate(string orderzhuotaiid, List<Dictionary<string, object>> orderDishList, List<Dictionary<string, object>> orderPackageDishList)
        {
            // These flags are normalised so that a null setting counts as false and any other
            // value is kept.
            param.showRemark = !object.Equals(param.showRemark, null) && param.showRemark;
            // The font size for the order remark line is 0 when no size is set; otherwise it is
            // converted to int and passed as the last getPrintLine argument at the remark line.
            int iSelRemarkFont = object.Equals(null, param.selRemarkFont) ? 0 : Convert.ToInt32(param.selRemarkFont);

            param.showCaiPinKongHang = !object.Equals(param.showCaiPinKongHang, null) && param.showCaiPinKongHang;
            param.showBottomBlankLine = !object.Equals(param.showBottomBlankLine, null) && param.showBottomBlankLine;
            param.showDishBottomLine = !object.Equals(param.showDishBottomLine, null) && param.showDishBottomLine;

            string strOrderZhuoTaiSql = "SELECT * FROM OrderZhuoTai WHERE UID='" + sqlEscape(orderzhuotaiid) + "'";
            System.Data.DataTable orderZhuoTaiDt = executeQuery(strOrderZhuoTaiSql);
            // With no table row there is nothing to print, so the caller gets an empty string and
            // no ticket.
            if (orderZhuoTaiDt.Rows.Count <= 0)
            {
                return "";
            }

            System.Data.DataRow orderZhuoTaiRow = orderZhuoTaiDt.Rows[0];
            // OrderID on the table row is the key used to load the owning order, which supplies
            // OrderCode and OrderDesc.
            string strOrderInfoId = orderZhuoTaiRow["OrderID"].ToString();

            string strOrderInfoSql = "SELECT * FROM OrderInfo WHERE UID='" + sqlEscape(strOrderInfoId) + "'";
            System.Data.DataTable orderInfoDt = executeQuery(strOrderInfoSql);
            if (orderInfoDt.Rows.Count <= 0)
            {
                return "";
            }
            System.Data.DataRow orderInfoRow = orderInfoDt.Rows[0];

            StringBuilder jiaCaiDanText = new StringBuilder();

            setTitle(jiaCaiDanText, param);
            jiaCaiDanText.Append(printBlank());
            // The table name uses getPrintLine arguments 1 and 3, unlike the 0, 0 used by the
            // plain header lines below.
            jiaCaiDanText.Append(DanJu.getPrintLine(orderZhuoTaiRow["ZhuoTaiName"].ToString(), 1, 3));

            string peopleNum = orderZhuoTaiRow["ZTPeopleNum"].ToString();
            jiaCaiDanText.Append(printSeparatedLine());
            // The bill number and head count share one line when both are enabled; when neither is
            // enabled, no line is written.
            if (param.showZhangDanHao && param.showPeople)//是否打印账单，是否打印客数
            {
                jiaCaiDanText.Append(DanJu.getPrintLine("开单号：" + orderInfoRow["OrderCode"].ToString() + " 人数：" + peopleNum, 0, 0));
            }
            else if (param.showZhangDanHao && !param.showPeople)
            {
                jiaCaiDanText.Append(DanJu.getPrintLine("开单号：" + orderInfoRow["OrderCode"].ToString(), 0, 0));
            }
            else if (!param.showZhangDanHao && param.showPeople)
            {
                jiaCaiDanText.Append(DanJu.getPrintLine("人数：" + peopleNum, 0, 0));
            }

            // The order taker's name is taken from the first dish only; it is empty when the list
            // is empty, the key is absent or the value is null.
            string cashierName = orderDishList.Count() > 0 && orderDishList[0].ContainsKey("SongDanUserName") && !object.Equals(orderDishList[0]["SongDanUserName"], null) ? orderDishList[0]["SongDanUserName"].ToString() : "";
            if (param.showCashier)
            {
                jiaCaiDanText.Append(DanJu.getPrintLine("点菜员：" + cashierName, 0, 0));//点菜员姓名
            }
            if (param.showPrintTime) jiaCaiDanText.Append(DanJu.getPrintLine("打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 0, 0));//打印时间
            // BAK1 on the table row is printed as a trimmed remark whenever it holds any non-blank
            // text, with no flag controlling it.
            if (!string.IsNullOrWhiteSpace(orderZhuoTaiRow["BAK1"].ToString()))
            {
                jiaCaiDanText.Append(DanJu.getPrintLine("备注：" + orderZhuoTaiRow["BAK1"].ToString().Trim(), 0, 0));
            }
            // Closes the header with a separator only if at least one of the lines above could
            // have been written; the BAK1 test repeats the one used above.
            if (param.showZhangDanHao || param.showPeople || param.showCashier || param.showPrintTime || !string.IsNullOrWhiteSpace(orderZhuoTaiRow["BAK1"].ToString()))
                jiaCaiDanText.Append(printSeparatedLine());//分割线

            // The heading is spaced to sit over the 18/7/7 columns that addDishPrintText uses when
            // prices are shown.
            if (param.showPrice) //显示价格
            {
                jiaCaiDanText.Append(DanJu.getPrintLine("品名                 数量   金额", 0, 1));
                jiaCaiDanText.Append(printSeparatedLine());//分割线
            }
            // benCiTotalMoney sums only the dishes passed in, while zongHeJi is later read from
            // the database for the whole table.
            decimal benCiTotalMoney = 0;
            decimal zongHeJi = 0;
            //菜品
            for (int i = 0; i < orderDishList.Count(); i++)
            {
                Dictionary<string, object> orderZhuoTaiDishRow = orderDishList[i];

                // A package row prints its own line and then every entry of orderPackageDishList
                // whose OrderZhuoTaiDishID equals this row's UID, in list order; each printed line
                // gets its own blank line and bottom line when those options are on.
                if (Common.convertToBool(orderZhuoTaiDishRow["IsPackage"]))
                {
                    addDishPrintText(jiaCaiDanText, orderZhuoTaiDishRow);
                    addDishBlank(jiaCaiDanText, param.showCaiPinKongHang);
                    addDishBottomLine(jiaCaiDanText, param.showDishBottomLine);
                    //添加套餐
                    List<Dictionary<string, object>> nls = new List<Dictionary<string, object>>();
                    foreach (Dictionary<string, object> js in orderPackageDishList)
                    {
                        if (js["OrderZhuoTaiDishID"].ToString().Equals(orderZhuoTaiDishRow["UID"].ToString()))
                            nls.Add(js);
                    }
                    for (int j = 0; j < nls.Count; j++)
                    {
                        Dictionary<string, object> orderPackageDishRow = nls[j];

                        addPackageDishPrintText(jiaCaiDanText, orderPackageDishRow);
                        addDishBlank(jiaCaiDanText, param.showCaiPinKongHang);
                        addDishBottomLine(jiaCaiDanText, param.showDishBottomLine);
                    }
                }
                else
                {
                    addDishPrintText(jiaCaiDanText, orderZhuoTaiDishRow);
                    addDishBlank(jiaCaiDanText, param.showCaiPinKongHang);//菜品之间空行
                    addDishBottomLine(jiaCaiDanText, param.showDishBottomLine);//显示菜品之间分割线
                }
                // Runs for package and plain rows alike and adds only the row's DishPaidMoney, so
                // package children add nothing; a null or empty value counts as 0. Example: rows
                // with 12.50, empty and 8 give 20.50.
                benCiTotalMoney = benCiTotalMoney + (object.Equals(orderZhuoTaiDishRow["DishPaidMoney"], null) ? 0 : (string.IsNullOrEmpty(orderZhuoTaiDishRow["DishPaidMoney"].ToString()) ? 0 : Convert.ToDecimal(orderZhuoTaiDishRow["DishPaidMoney"].ToString())));
            }
            if (param.showPrice)//显示价格
            {
                // Sums DishPaidMoney over every dish of the table with DishNum above 0, not only
                // the dishes on this ticket.
                string queryTotalMoney = "select SUM(OrderZhuoTaiDish.DishPaidMoney) as TotalMoney from OrderZhuoTai  Inner JOIN OrderZhuoTaiDish on OrderZhuoTai.UID =OrderZhuoTaiDish.OrderZhuoTaiID  where OrderZhuoTai.UID='" + sqlEscape(orderzhuotaiid) + "'  and OrderZhuoTaiDish.DishNum>0";//计算总金额
                System.Data.DataTable tbtotalMoney = executeQuery(queryTotalMoney);
                if (!object.Equals(tbtotalMoney, null) && tbtotalMoney.Rows.Count > 0)
                {
                    // When no rows match, SUM yields DBNull, whose ToString is empty, so the total
                    // falls back to 0.
                    zongHeJi = object.Equals(tbtotalMoney.Rows[0]["TotalMoney"], null) ? 0 : (string.IsNullOrEmpty(tbtotalMoney.Rows[0]["TotalMoney"].ToString()) ? 0 : Convert.ToDecimal(tbtotalMoney.Rows[0]["TotalMoney"].ToString()));
                }
                if (param.showBenCiHeJi)
                {
                    // The separator before this ticket's total is added only when per-dish bottom
                    // lines are turned off.
                    if (!param.showDishBottomLine)
                        jiaCaiDanText.Append(printSeparatedLine());//分割线
                    // The formatted amount is fitted into 8 columns by fixLeftStringLength.
                    jiaCaiDanText.Append(DanJu.getPrintLine("本次合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(benCiTotalMoney), 8), 2, 1));
                }

                if (param.showZongHeJi)
                {
                    // The condition reduces to showBenCiHeJi or not showDishBottomLine.
                    if (param.showBenCiHeJi || (!param.showBenCiHeJi && !param.showDishBottomLine))
                        jiaCaiDanText.Append(printSeparatedLine());//分割线
                    jiaCaiDanText.Append(DanJu.getPrintLine("总合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(zongHeJi), 8), 2, 1));
                }
            }

            // The order's OrderDesc is printed only when showRemark is set and the value is
            // non-empty; a DBNull value gives an empty string and is skipped.
            if (param.showRemark && (!object.Equals(orderInfoRow["OrderDesc"], null) && !string.IsNullOrEmpty(orderInfoRow["OrderDesc"].ToString())))
            {
                jiaCaiDanText.Append(printBlank());
                jiaCaiDanText.Append(DanJu.getPrintLine("备注：" + orderInfoRow["OrderDesc"], 0, iSelRemarkFont));
            }
            // Adds six blank lines before the cut when enabled.
            if (param.showBottomBlankLine) //打印后带空行
            {
                jiaCaiDanText.Append(printBlank());
                jiaCaiDanText.Append(printBlank());
                jiaCaiDanText.Append(printBlank());
                jiaCaiDanText.Append(printBlank());
                jiaCaiDanText.Append(printBlank());
                jiaCaiDanText.Append(printBlank());
            }
            // The cut command always ends the ticket, whichever sections were printed.
            jiaCaiDanText.Append(printCutPage());

            return jiaCaiDanText.ToString();
        }

        /// <summary>
        /// Builds one dish line, plus a memo line when isHandleDishData() allows it. A name that
        /// fits its column shares a line with the numbers; a longer name is printed alone, and the
        /// numbers follow on the next line with the name column left blank.
        /// </summary>
        protected override void addDishPrintText(StringBuilder jiaCaiDanText, Dictionary<string, object> orderZhuoTaiDishRow)
        {
            // Label order: DishName, then ",ZuoFaNames", then ",KouWeiNames", each added only if
            // non-blank. For example, DishName A, ZuoFaNames B and empty KouWeiNames give A,B.
            string dish = orderZhuoTaiDishRow["DishName"].ToString();
            if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim()))
                dish += "," + orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim();
            if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim()))
                dish += "," + orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim();
            // Package rows get the (套) prefix; the status text is added after it, so it ends up in
            // front, separated by a space.
            if (Common.convertToBool(orderZhuoTaiDishRow["IsPackage"])) dish = "(套)" + dish;
            if (!object.Equals(orderZhuoTaiDishRow["DishStatusDesc"], null) && !string.IsNullOrEmpty(orderZhuoTaiDishRow["DishStatusDesc"].ToString().Trim()))
                dish = orderZhuoTaiDishRow["DishStatusDesc"].ToString() + " " + dish;
            // A non-zero DishTZS is appended in parentheses followed by 条/只.
            if (!object.Equals(orderZhuoTaiDishRow["DishTZS"], null) && decimal.Parse(orderZhuoTaiDishRow["DishTZS"].ToString()) != 0)//菜品体重数,
                dish += "(" + orderZhuoTaiDishRow["DishTZS"].ToString() + "条/只)";
            // Height is 1 by default. With prices shown it is 0, or 1 in big font; without prices
            // it is 1, or 3 in big font. The same height is used for measuring, padding and
            // printing.
            int height = 1;
            if (param.showPrice)
            {
                if (!param.showBigFontPrint) height = 0;
                //名称是否需要换行
                if (getStrLength(dish, height) <= 18)
                {
                    // The name is padded to 18 columns, the quantity (getUnitFormatter output
                    // followed by UnitName) is fitted into 7, and DishTotalMoney into 7; the money
                    // column uses DishTotalMoney, not the DishPaidMoney summed in generate.
                    string str = fixStringLength(dish, 18, height) +
                                fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + orderZhuoTaiDishRow["UnitName"].ToString(), 7, height) +
                                fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDishRow["DishTotalMoney"].ToString())), 7, height);
                    //菜品那行
                    jiaCaiDanText.Append(DanJu.getPrintLine(str, 0, height));
                    //备注那行
                    if (isHandleDishData() && orderZhuoTaiDishRow.ContainsKey("Memo") && !string.IsNullOrEmpty(orderZhuoTaiDishRow["Memo"].ToString().Trim()))
                        jiaCaiDanText.Append(DanJu.getPrintLine(orderZhuoTaiDishRow["Memo"].ToString().Trim(), 0, height));
                }
                else
                {
                    //菜品换行到下行
                    jiaCaiDanText.Append(DanJu.getPrintLine(dish, 0, height));
                    // The second line begins with an empty 18-column name field so that quantity
                    // and money stay under their headings.
                    string str = fixStringLength("", 18, height) +
                                fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + orderZhuoTaiDishRow["UnitName"].ToString(), 7, height) +
                                fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDishRow["DishTotalMoney"].ToString())), 7, height);
                    //菜品那行
                    jiaCaiDanText.Append(DanJu.getPrintLine(str, 0, height));
                    //备注那行
                    if (isHandleDishData() && orderZhuoTaiDishRow.ContainsKey("Memo") && !string.IsNullOrEmpty(orderZhuoTaiDishRow["Memo"].ToString().Trim()))
                        jiaCaiDanText.Append(DanJu.getPrintLine(orderZhuoTaiDishRow["Memo"].ToString().Trim(), 0, height));
                }
            }
            else
            {
                // Without prices, the name column widens to 22 and the quantity column to 10, and
                // no money column is printed.
                if (param.showBigFontPrint)//大字体打印
                {
                    height = 3;
                }
                //名称是否需要换行
                if (getStrLength(dish, height) <= 22)
                {
                    // The memo line, when printed, follows the numbers in both branches, using the
                    // same height.
                    string str = fixStringLength(dish, 22, height) +
                                fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + orderZhuoTaiDishRow["UnitName"].ToString(), 10, height);
                    //菜品那行
                    jiaCaiDanText.Append(DanJu.getPrintLine(str, 0, height));
                    //备注那行
                    if (isHandleDishData() && orderZhuoTaiDishRow.ContainsKey("Memo") && !string.IsNullOrEmpty(orderZhuoTaiDishRow["Memo"].ToString().Trim()))
                        jiaCaiDanText.Append(DanJu.getPrintLine(orderZhuoTaiDishRow["Memo"].ToString().Trim(), 0, height));
                }
                else
                {
                    //菜品换行到下行
                    jiaCaiDanText.Append(DanJu.getPrintLine(dish, 0, height));
                    // The blank name field is padded to 22 columns, matching the wide layout.
                    string str = fixStringLength(" ", 22, height) +
                                 fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + orderZhuoTaiDishRow["UnitName"].ToString(), 10, height);
                    //菜品那行
                    jiaCaiDanText.Append(DanJu.getPrintLine(str, 0, height));
                    //备注那行
                    if (isHandleDishData() && orderZhuoTaiDishRow.ContainsKey("Memo") && !string.IsNullOrEmpty(orderZhuoTaiDishRow["Memo"].ToString().Trim()))
                        jiaCaiDanText.Append(DanJu.getPrintLine(orderZhuoTaiDishRow["Memo"].ToString().Trim(), 0, height));
                }
            }
        }

        /// <summary>
        /// Prints a package child line using the 22/10 layout even when prices are shown, so child
        /// lines never carry an amount.
        /// </summary>
        protected override void addPackageDishPrintText(StringBuilder jiaCaiDanText, Dictionary<string, object> orderPackageDishRow)
        {
            string dish = orderPackageDishRow["DishName"].ToString();
            // Cooking method and taste are skipped when they are blank or equal to the literal 无;
            // the package-row path has no such check.
            if (!string.IsNullOrEmpty(orderPackageDishRow["ZuoFaNames"].ToString().Trim()) && orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "无")
                dish += "," + orderPackageDishRow["ZuoFaNames"].ToString().Trim();
            if (!object.Equals(null, orderPackageDishRow["KouWeiNames"]) && !string.IsNullOrEmpty(orderPackageDishRow["KouWeiNames"].ToString().Trim()) && !object.Equals(orderPackageDishRow["KouWeiNames"].ToString().Trim(), "无"))
                dish += "," + orderPackageDishRow["KouWeiNames"].ToString().Trim();
            // A leading * marks the line as a child item; there is no status text and no (套)
            // prefix.
            dish = "*" + dish;
            if (!object.Equals(orderPackageDishRow["DishTZS"], null) && decimal.Parse(orderPackageDishRow["DishTZS"].ToString()) != 0)//菜品体重数,
                dish += "(" + orderPackageDishRow["DishTZS"].ToString() + "条/只)";
            // Uses the same height rules as addDishPrintText: 0 or 1 with prices, and 1 or 3
            // without, depending on big font.
            int height = param.showPrice ? (param.showBigFontPrint ? 1 : 0) : (param.showBigFontPrint ? 3 : 1);

            // A name of at most 22 columns stays on the quantity line; a longer name gets a line
            // of its own.
            if (getStrLength(dish, height) <= 22)
            {
                string str = fixStringLength(dish, 22, height) + fixLeftStringLength(getUnitFormatter(decimal.Parse(orderPackageDishRow["DishNum"].ToString()), orderPackageDishRow["UnitName"].ToString()) + orderPackageDishRow["UnitName"].ToString(), 10, height);
                jiaCaiDanText.Append(DanJu.getPrintLine(str, 0, height));

                //备注那行
                if (isHandleDishData() && orderPackageDishRow.ContainsKey("Memo") && !string.IsNullOrEmpty(orderPackageDishRow["Memo"].ToString().Trim()))
                    jiaCaiDanText.Append(DanJu.getPrintLine(orderPackageDishRow["Memo"].ToString().Trim(), 0, height));
            }
            else
            {
                //菜品换行到下行
                jiaCaiDanText.Append(DanJu.getPrintLine(dish, 0, height));
                // The continuation line pads a single space to 22 columns before the quantity,
                // which is fitted into 10.
                string str = fixStringLength(" ", 22, height) + fixLeftStringLength(getUnitFormatter(decimal.Parse(orderPackageDishRow["DishNum"].ToString()), orderPackageDishRow["UnitName"].ToString()) + orderPackageDishRow["UnitName"].ToString(), 10, height);
                //菜品那行
                jiaCaiDanText.Append(DanJu.getPrintLine(str, 0, height));
                //备注那行
                if (isHandleDishData() && orderPackageDishRow.ContainsKey("Memo") && !string.IsNullOrEmpty(orderPackageDishRow["Memo"].ToString().Trim()))
                    jiaCaiDanText.Append(DanJu.getPrintLine(orderPackageDishRow["Memo"].ToString().Trim(), 0, height));
            }
        }
    }
}
