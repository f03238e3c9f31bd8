/*
 * Builds the text of a summary ticket for one table of an order on 58 mm paper. generate loads the
 * table row and its order row, writes a header, then lists dishes in one of three layouts: a flat
 * list, groups by dish type, or groups by each dish's Memo8 value. It then adds a total count, the
 * order remark, an optional QR code and a cut command. Package dishes are followed by their
 * component rows, matched where OrderZhuoTaiDishID equals the package row's UID. Four overridden
 * formatters each append one row to the shared StringBuilder, with settings read from the
 * inherited param object, and the finished ticket is repeated getZongDanNum() times.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace AlsaTec
{
    /// <summary>
    /// Ticket generator for the 58 mm width. It sets paperType, supplies its own config key, and
    /// overrides generate and the four row formatters of ZhiZuoZongDan.
    /// </summary>
    public class ZhiZuoZongDan58 : ZhiZuoZongDan
    {
        public ZhiZuoZongDan58()
            : base()
        {
            // Set after the base constructor has run, so this value replaces anything base
            // assigned to paperType.
            paperType = E_PaperType.五十八毫米;
        }

        /// <summary>
        /// Same as the parameterless constructor, except that cmd is handed to the base
        /// constructor.
        /// </summary>
        public ZhiZuoZongDan58(IDbCommand cmd)
            : base(cmd)
        {
            paperType = E_PaperType.五十八毫米;
        }

        /// <summary>
        /// Reads the stored layout settings under the key "ZhiZuoZongDan58", passing an empty
        /// string as the fallback argument.
        /// </summary>
        protected override string getDanJuParam()
        {
            return Common.getSystemConfig("ZhiZuoZongDan58", "");
        }

        /// <summary>
        /// Returns "" when no OrderZhuoTai row matches orderzhuotaiid or no OrderInfo row matches
        /// its OrderID. The raw orderDishList is used only for the dish-type order and for gift
        /// reasons; the filtered copies built below are what get printed. paramSerialNum is only
        /// forwarded to getAnotherPrintCmd on the order-number line.
        /// </summary>
        public override string generate(string orderzhuotaiid, List<Dictionary<string, object>> orderDishList, List<Dictionary<string, object>> orderPackageDishList, string paramSerialNum)
        {
            // Each of these three assignments yields false when the flag compares equal to null,
            // and otherwise keeps the flag's current value.
            param.showDishTypeName = !(Equals(param.showDishTypeName, null)) && param.showDishTypeName;

            param.showDishAlias = !(Equals(param.showDishAlias, null)) && param.showDishAlias;

            param.showCallNumberCode = !(Equals(param.showCallNumberCode, null)) && param.showCallNumberCode;
            // Both lists go through getMainDishList, and only the returned lists are iterated when
            // printing rows.
            List<Dictionary<string, object>> _orderDishList = getMainDishList(orderDishList);

            List<Dictionary<string, object>> _orderPackageDishList = getMainDishList(orderPackageDishList);

            // Alias handling runs before the type handling below, so the type handlers receive the
            // list it returns.
            if (param.showDishAlias)
            {
                _orderDishList = handleOrderDishName2(_orderDishList);
                _orderPackageDishList = handleOrderDishName2(_orderPackageDishList);
            }

            // Either option passes the lists through the type handlers. However, the type-grouped
            // printing branch further down runs only when showDishTypeName is set.
            if (param.showCaiPinTypeSort || param.showDishTypeName)
            {
                _orderDishList = handleOrderDishListBaseType(_orderDishList);
                _orderPackageDishList = handleOrderPackageDishListBaseType(_orderPackageDishList);
            }

            // childrenTables gathers each distinct non-blank Memo8 value in first-seen order, and
            // hasOtherMemo records whether any dish has none. For example, Memo8 values "A", "",
            // "B", "A" give ["A","B"] with hasOtherMemo true.
            List<string> childrenTables = new List<string>();
            bool hasOtherMemo = false;
            foreach (Dictionary<string, object> row in _orderDishList)
            {
                // A missing Memo8 key or a null value is read as "".
                string memo8 = row.ContainsKey("Memo8") && !Equals(row["Memo8"], null) ? row["Memo8"].ToString() : "";

                // The literal "('')" is handled like an empty value and never becomes a group.
                if (!string.IsNullOrEmpty(memo8.Trim()) && !"('')".Equals(memo8))
                {
                    if (!childrenTables.Contains(memo8))
                    {
                        childrenTables.Add(memo8);
                    }          
                }

                if (string.IsNullOrEmpty(memo8) || "('')".Equals(memo8)) hasOtherMemo = true;
            }
            // If named groups exist and some dishes have no Memo8, "" is appended last, so those
            // dishes print after every named group. The ["A","B"] example becomes ["A","B",""].
            // With no named groups the list stays empty and the flat or type layout is used.
            if (childrenTables.Count > 0 & hasOtherMemo)
            {
                childrenTables.Add("");
            }
            // Single quotes are doubled so the id stays inside the SQL literal, and a null id
            // becomes "".
            string sql = "SELECT * FROM OrderZhuoTai WHERE UID='" + (orderzhuotaiid ?? "").Replace("'", "''") + "'";
            DataTable dt = executeQuery(sql, null);
            // No table row means no ticket: the method returns "" before anything is printed.
            if (!(dt.Rows.Count > 0)) return "";
            DataTable dt2 = new DataTable();

            // When gift reasons are off, dt2 stays an empty table; it is still passed to every
            // reason call below together with the flag.
            if (param.showZengSongReson)
            {
                dt2 = getDishZengSongReson(orderDishList);
            }
            // Only the first matching row is used, both here and for the order row below.
            DataRow zhuuotairow = dt.Rows[0];
            string orderID = zhuuotairow["OrderID"].ToString();
            string sq2 = "SELECT * FROM OrderInfo WHERE UID='" + orderID.Replace("'", "''") + "'";
            DataTable dt3 = executeQuery(sq2, null);
            // A table row whose OrderID has no OrderInfo row also yields "".
            if (!(dt3.Rows.Count > 0)) return "";
            DataRow orderinfo = dt3.Rows[0];

            StringBuilder sb = new StringBuilder();
            // The title is written first, then the table name in its own font. int.Parse throws
            // when param.ztFont is not an integer.
            generateDanJuTitleName(sb);

            string renshu = "";

            sb.Append(DanJu.getPrintLine(zhuuotairow["ZhuoTaiName"].ToString(), 1, int.Parse(param.ztFont)));
            renshu = zhuuotairow["ZTPeopleNum"].ToString();
            // Assigns the inherited songDanUser field from the first filtered dish. It is "" when
            // the list is empty or the key is missing or null.
            songDanUser = (_orderDishList.Count > 0 && _orderDishList[0].ContainsKey("SongDanUserName") && !Equals(_orderDishList[0]["SongDanUserName"], null)) ? _orderDishList[0]["SongDanUserName"].ToString() : "";

            sb.Append(printSeparatedLine());

            // The order-number line, with the output of getAnotherPrintCmd appended after the
            // code.
            if (param.showZhangDanHao) sb.Append(DanJu.getPrintLine("单号：" + orderinfo["OrderCode"].ToString() + getAnotherPrintCmd(paramSerialNum, 0, 3), 0, 0));
            // Covers all four combinations of showPeople and showCashier. When both are off, no
            // line is printed.
            if (param.showPeople && param.showCashier)
                sb.Append(DanJu.getPrintLine("人数：" + renshu + " 送单人：" + (string.IsNullOrEmpty(songDanUser) ? "" : songDanUser), 0, 0));
            else if (param.showPeople && !param.showCashier)
                sb.Append(DanJu.getPrintLine("人数：" + renshu, 0, 0));
            else if (!param.showPeople && param.showCashier)
                sb.Append(DanJu.getPrintLine("送单人：" + (string.IsNullOrEmpty(songDanUser) ? "" : songDanUser), 0, 0));

            // Uses local time at the moment the text is generated, so each copy made below carries
            // the same time.
            if (param.showPrintTime) sb.Append(DanJu.getPrintLine("打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 0, 0));

            // BAK1 of the table row is printed trimmed, and only when it is not blank.
            if (!string.IsNullOrWhiteSpace(zhuuotairow["BAK1"].ToString())) sb.Append(DanJu.getPrintLine("备注：" + zhuuotairow["BAK1"].ToString().Trim(), 0, 0));

            // This separator follows the header only when at least one header line was printed, so
            // an empty header never yields two separators in a row.
            if ((param.showZhangDanHao || param.showPeople || param.showCashier || param.showPrintTime) || !string.IsNullOrWhiteSpace(zhuuotairow["BAK1"].ToString()))
                sb.Append(printSeparatedLine());

            // Sums DishNum plus DishZengSongNum over each printed main row; component rows are not
            // added. A row with 2 ordered and 1 gifted adds 3.
            decimal totalNum = 0;
            // Layout choice: no Memo8 groups with showDishTypeName prints by dish type, no Memo8
            // groups without it prints a flat list, and any Memo8 group prints by group.
            if (childrenTables.Count <= 0)
            {
                if (param.showDishTypeName)
                {
                    // Type order comes from the unfiltered list sorted by PrintOrder, keeping each
                    // DishTypeID at its first appearance. Rows (PrintOrder 2, T1), (1, T2), (3,
                    // T1) give [T2, T1]. Convert.ToInt32 throws if PrintOrder is not an integer.
                    List<string> list = orderDishList.OrderBy(p => Convert.ToInt32(p["PrintOrder"].ToString())).ToList().Select(
                        p => p["DishTypeID"] as string).Distinct().ToList();
                    // index runs across all type groups, so serial numbers continue instead of
                    // restarting. If the first type has two dishes, the next type's first dish
                    // prints as "3、".
                    int index = 0;
                    for (int i = 0; i < list.Count; i++)
                    {
                        List<Dictionary<string, object>> info = GetDishInfoByTypeID(_orderDishList, list[i]);
                        decimal dishMoney = 0;
                        string dishTypeName = string.Empty;
                        // The heading takes its name from the last row of the group and its amount
                        // from the sum of DishPaidMoney. If GetDishInfoByTypeID returns no rows,
                        // the heading still prints with an empty name and a zero amount.
                        for (int j = 0; j < info.Count; j++)
                        {
                            dishTypeName = info[j]["DishTypeName"] as string;
                            dishMoney += Convert.ToDecimal(info[j]["DishPaidMoney"]);
                        }
                        sb.Append(DanJu.getPrintLine("-----(" + dishTypeName + "  " + Common.decimalFormatter(dishMoney) + ")-----", 1, 0));
                        for (int ii = 0; ii < info.Count; ii++)
                        {
                            Dictionary<string, object> dict = info[ii];
                            // decimal.Parse throws if either quantity is not numeric; the same
                            // holds in the other two layouts.
                            totalNum += decimal.Parse(dict["DishNum"].ToString()) + decimal.Parse(dict["DishZengSongNum"].ToString());//总数量

                            // A package prints its own row, its gift reason and a blank line, then
                            // each matching component row followed by a blank line.
                            if (Common.convertToBool(dict["IsPackage"]))
                            {
                                addZongDanDishPrintText(sb, dict, index);
                                // The font argument is 3 with big font and 1 otherwise, the same
                                // pairing used by every row formatter.
                                getZhiZuoDanDishZengSongResonPrintText(sb, dt2, dict["UID"].ToString(), param.showBigFontPrint ? 3 : 1, param.showZengSongReson);
                                addDishBlank(sb);

                                List<Dictionary<string, object>> packageDishList = new List<Dictionary<string, object>>();

                                // Components are found by scanning the whole filtered package list
                                // for each package row.
                                foreach (Dictionary<string, object> package in _orderPackageDishList)
                                {
                                    if (package["OrderZhuoTaiDishID"].ToString().Equals(dict["UID"].ToString()))
                                        packageDishList.Add(package);
                                }
                                for (int j = 0; j < packageDishList.Count; j++)
                                {
                                    Dictionary<string, object> packageDish = packageDishList[j];
                                    // The package's DishNum is passed so component quantities can
                                    // be multiplied by it when showTaoCanDishTotalNum is on.
                                    addZongDanPackageDishPrintText(sb, packageDish, decimal.Parse(dict["DishNum"].ToString()));
                                    addDishBlank(sb);
                                }
                            }
                            else
                            {
                                addZongDanDishPrintText(sb, dict, index);
                                getZhiZuoDanDishZengSongResonPrintText(sb, dt2, dict["UID"].ToString(), param.showBigFontPrint ? 3 : 1, param.showZengSongReson);
                                addDishBlank(sb);
                            }
                            // index grows once per main dish, never per component, so components
                            // carry no serial number.
                            index++;
                        }
                    }
                }
                else
                {
                    // In the flat layout the serial number is simply the row's position in the
                    // filtered list.
                    for (int i = 0; i < _orderDishList.Count; i++)
                    {
                        Dictionary<string, object> dict = _orderDishList[i];
                        totalNum += decimal.Parse(dict["DishNum"].ToString()) + decimal.Parse(dict["DishZengSongNum"].ToString());//总数量

                        if (Common.convertToBool(dict["IsPackage"]))
                        {
                            addZongDanDishPrintText(sb, dict, i);
                            getZhiZuoDanDishZengSongResonPrintText(sb, dt2, dict["UID"].ToString(), param.showBigFontPrint ? 3 : 1, param.showZengSongReson);
                            addDishBlank(sb);

                            List<Dictionary<string, object>> packageDishList = new List<Dictionary<string, object>>();

                            foreach (Dictionary<string, object> package in _orderPackageDishList)
                            {
                                if (package["OrderZhuoTaiDishID"].ToString().Equals(dict["UID"].ToString()))
                                    packageDishList.Add(package);
                            }
                            for (int j = 0; j < packageDishList.Count; j++)
                            {
                                Dictionary<string, object> packageDish = packageDishList[j];
                                addZongDanPackageDishPrintText(sb, packageDish, decimal.Parse(dict["DishNum"].ToString()));
                                addDishBlank(sb);
                            }
                        }
                        else
                        {
                            addZongDanDishPrintText(sb, dict, i);
                            getZhiZuoDanDishZengSongResonPrintText(sb, dt2, dict["UID"].ToString(), param.showBigFontPrint ? 3 : 1, param.showZengSongReson);
                            addDishBlank(sb);
                        }
                    }
                }
            }
            else
            {
                // For each group, the whole list is scanned and rows whose Memo8 equals the group
                // value exactly are printed. i is passed as the serial, so numbering follows
                // position in the full list: a dish at position 4 prints "5、" whatever its group.
                for (int j = 0; j < childrenTables.Count; j++)
                {
                    if (!string.IsNullOrEmpty(childrenTables[j]))
                    {
                        sb.Append(DanJu.getPrintLine("--" + childrenTables[j] + "--", 1, 0));
                    }
                    else
                    {
                        // The "" entry only exists when hasOtherMemo is true, so this heading,
                        // with generatePrinterName() appended, always prints for it.
                        if(hasOtherMemo)
                        sb.Append(DanJu.getPrintLine("--其他费用--" + generatePrinterName(), 1, 0));
                    }

                    for (int i = 0; i < _orderDishList.Count; i++)
                    {
                        Dictionary<string, object> dict = _orderDishList[i];
                        // Same missing-or-null rule as the first scan, so rows without Memo8 match
                        // the "" group.
                        string memo8 = dict.ContainsKey("Memo8") && !Equals(dict["Memo8"], null) ? dict["Memo8"].ToString() : "";
                        if (childrenTables[j].Equals(memo8))
                        {
                            totalNum += decimal.Parse(dict["DishNum"].ToString()) + decimal.Parse(dict["DishZengSongNum"].ToString());//总数量

                            if (Common.convertToBool(dict["IsPackage"]))
                            {
                                // Grouped rows use the ForZhaDai formatters, which add a
                                // paid-money column.
                                addZongDanDishPrintTextForZhaDai(sb, dict, i);
                                getZhiZuoDanDishZengSongResonPrintText(sb, dt2, dict["UID"].ToString(), param.showBigFontPrint ? 3 : 1, param.showZengSongReson);
                                addDishBlank(sb);

                                List<Dictionary<string, object>> packageDishList = new List<Dictionary<string, object>>();

                                foreach (Dictionary<string, object> package in _orderPackageDishList)
                                {
                                    if (package["OrderZhuoTaiDishID"].ToString().Equals(dict["UID"].ToString()))
                                        packageDishList.Add(package);
                                }
                                for (int k = 0; k < packageDishList.Count; k++)
                                {
                                    Dictionary<string, object> packageDish = packageDishList[k];
                                    addZongDanPackageDishPrintTextForZhaDai(sb, packageDish, decimal.Parse(dict["DishNum"].ToString()));
                                    addDishBlank(sb);
                                }
                            }
                            else
                            {
                                addZongDanDishPrintTextForZhaDai(sb, dict, i);
                                getZhiZuoDanDishZengSongResonPrintText(sb, dt2, dict["UID"].ToString(), param.showBigFontPrint ? 3 : 1, param.showZengSongReson);
                                addDishBlank(sb);
                            }
                        }
                    }
                }

            }

            //合计份数打印
            if (Equals(param.showHeJi, null) || param.showHeJi)
            {
                // The total prints when showHeJi equals null or is true. "合计" is padded to width
                // 20 and the count plus "份" to width 12, both in the big or normal font.
                sb.Append(printSeparatedLine());
                bool flag = param.showBigFontPrint;
                sb.Append(DanJu.getPrintLine(fixStringLength("合计", 20, flag ? 3 : 1) + fixLeftStringLength(getSpecialUnitFormatter(totalNum) + "份", 12, flag ? 3 : 1), 0, flag ? 3 : 1));
                addDishBlank(sb);
            }

            if (!string.IsNullOrEmpty(orderinfo["OrderDesc"].ToString()))
            {
                // The blank line before the remark is added only when showCaiPinKongHang is off.
                if (!param.showCaiPinKongHang) sb.Append(printBlank());

                //这里备注和二维码的中间没有空一行，不是BUG，有的定制需求不要空
                int fontSize = param.showBigFontPrint ? 3 : 1;
                // The order description passes through RemoveNewlineSymbol before printing, in the
                // same font choice as the dish rows.
                sb.Append(DanJu.getPrintLine("备注:" + RemoveNewlineSymbol(orderinfo["OrderDesc"].ToString()), 0, fontSize));
            }

            // The QR content is "cmm-" followed by the OrderID read from the table row.
            if (param.showCallNumberCode) sb.Append(printQrCodeSize("cmm-" + orderID, 1, 10));

            sb.Append(printBlank());

            // The cut comes last in sb, so each repeated copy ends with its own cut.
            sb.Append(printCutPage());

            StringBuilder sb2 = new StringBuilder();

            // The copy count is read once. Two copies produce the whole text twice in a row; zero
            // or a negative count returns "" even though rows were found.
            for (int i = 0, len = getZongDanNum(); i < len; i++)
            {
                sb2.Append(sb.ToString());
            }

            return sb2.ToString();
        }

        /// <summary>
        /// Formats a main row for the flat and type layouts. The final name reads serial, status or
        /// "即 ", "(套)", then name, alias, ZuoFa and KouWei. For example, "Fish" with ZuoFa
        /// "Steamed", a blank status, showJiForDish and showSerialNumber on, and serial 0 gives
        /// "1、即 Fish,Steamed".
        /// </summary>
        protected override void addZongDanDishPrintText(StringBuilder zongDanText, Dictionary<string, object> orderZhuoTaiDishRow, int serialNum)
        {
            //菜品名称
            string name = orderZhuoTaiDishRow["DishName"].ToString().Trim();

            // The alias is joined with a single space; each part is trimmed first.
            if (param.showDishAlias)
                name = name + " " + orderZhuoTaiDishRow["DishName2"].ToString().Trim();

            //如果作法做法和口味不换行后添加
            if (!param.showNewLineForKWZF)
            {
                if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim())) name = name + "," + orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim();//作法
                if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim())) name = name + "," + orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim();//口味
            }

            // Prefixes are added innermost first, so "(套)" ends up after any status and serial
            // added later.
            if (Common.convertToBool(orderZhuoTaiDishRow["IsPackage"])) name = "(套)" + name;

            // With showJiForDish, a blank status becomes "即 ". A non-blank status is always put in
            // front of the name as stored, without trimming.
            if (param.showJiForDish && string.IsNullOrEmpty(orderZhuoTaiDishRow["DishStatusDesc"].ToString().Trim()))
            {
                name = "即 " + name;
            }
            else
            {
                if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["DishStatusDesc"].ToString().Trim()))
                    name = orderZhuoTaiDishRow["DishStatusDesc"].ToString() + " " + name;//状态
            }

            // A non-null DishTZS must parse as a decimal; when it is not zero, its text is
            // appended with "条/只".
            if (!Equals(orderZhuoTaiDishRow["DishTZS"], null) && decimal.Parse(orderZhuoTaiDishRow["DishTZS"].ToString()) != 0) name = name + "(" + orderZhuoTaiDishRow["DishTZS"].ToString() + "条/只)";

            if (param.showSerialNumber) name = ((serialNum + 1).ToString()) + "、" + name;


            // The gift note appears only when DishZengSongNum is above 0 and is formatted with the
            // row's unit.
            string zengsong = decimal.Parse(orderZhuoTaiDishRow["DishZengSongNum"].ToString()) > 0 ? "(含赠" + getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishZengSongNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + ")" : "";

            int fontSize = param.showBigFontPrint ? 3 : 1;
            // 22 is the name column width. A longer name gets a line of its own, and the quantity
            // follows on the next line after a blank 22-wide column. A name measuring 25 therefore
            // takes two lines.
            if (getStrLength(name, fontSize) > 22)//判断菜品的名字超为22个字符会换到第二行
            {
                zongDanText.Append(DanJu.getPrintLine(name, 0, fontSize));
                // The quantity column is 10 wide and holds the formatted DishNum, the gift note,
                // then UnitName.
                string a = fixStringLength(" ", 22, fontSize) + fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + zengsong + orderZhuoTaiDishRow["UnitName"].ToString(), 10, fontSize);
                zongDanText.Append(DanJu.getPrintLine(a, 0, fontSize));
            }
            else
            {
                string a = fixStringLength(name, 22, fontSize) + fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + zengsong + orderZhuoTaiDishRow["UnitName"].ToString(), 10, fontSize);
                zongDanText.Append(DanJu.getPrintLine(a, 0, fontSize));
            }

            // ZuoFa and KouWei go on their own line, comma-joined, and the line is skipped when
            // both are blank.
            if (param.showNewLineForKWZF)
            {
                string zuoFaKouWeiNames = string.Empty;
                if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim())) zuoFaKouWeiNames = orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim();//作法
                if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim())) zuoFaKouWeiNames += string.IsNullOrEmpty(zuoFaKouWeiNames) ? orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim() : "," + orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim();//口味

                if (!string.IsNullOrEmpty(zuoFaKouWeiNames))
                {
                    zongDanText.Append(DanJu.getPrintLine(zuoFaKouWeiNames, 0, fontSize));
                }
            }

            string fuliao = "";

            // Memo6 is split on commas with empty parts dropped, and each part becomes a "(配)"
            // line in font 0 regardless of big font. "a,,b" yields two lines.
            if (orderZhuoTaiDishRow.ContainsKey("Memo6") && !Equals(orderZhuoTaiDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderZhuoTaiDishRow["Memo6"].ToString().Trim()))
                fuliao = orderZhuoTaiDishRow["Memo6"].ToString().Trim();

            if (!string.IsNullOrEmpty(fuliao))
            {
                string[] fuliaoArray = fuliao.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string s in fuliaoArray)
                {
                    zongDanText.Append(DanJu.getPrintLine("(配)" + s, 0, 0));
                }
            }
        }

        /// <summary>
        /// Formats a package component row. ZuoFa and KouWei values of "无" are skipped, and Memo6
        /// joins the name when not in newline mode. The quantity is DishNum plus DishZengSongNum,
        /// multiplied by packageNum when showTaoCanDishTotalNum is on: 1 ordered, 0 gifted, package
        /// count 2 gives 2 with the flag and 1 without.
        /// </summary>
        protected override void addZongDanPackageDishPrintText(StringBuilder zongDanText, Dictionary<string, object> orderPackageDishRow, decimal packageNum)
        {
            //菜品名称
            string name = orderPackageDishRow["DishName"].ToString().Trim();

            if (param.showDishAlias)
                name = name + " " + orderPackageDishRow["DishName2"].ToString().Trim();

            //如果作法做法和口味不换行后添加
            if (!param.showNewLineForKWZF)
            {
                if (!string.IsNullOrEmpty(orderPackageDishRow["ZuoFaNames"].ToString().Trim()) && orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "无")
                    name = name + "," + orderPackageDishRow["ZuoFaNames"].ToString().Trim();
                // KouWeiNames is checked against null before ToString here, unlike ZuoFaNames.
                if (!Equals(null, orderPackageDishRow["KouWeiNames"]) &&
                    !string.IsNullOrEmpty(orderPackageDishRow["KouWeiNames"].ToString().Trim())  && !Equals(orderPackageDishRow["KouWeiNames"].ToString().Trim(), "无"))
                    name = name + "," + orderPackageDishRow["KouWeiNames"].ToString().Trim();
                if (orderPackageDishRow.ContainsKey("Memo6") && !Equals(orderPackageDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderPackageDishRow["Memo6"].ToString().Trim()))
                    name = name + "," + orderPackageDishRow["Memo6"].ToString().Trim();
            }

            // The "*" is added after the options, so it always leads the component name.
            name = "*" + name;

            if (!Equals(orderPackageDishRow["DishTZS"], null) && decimal.Parse(orderPackageDishRow["DishTZS"].ToString()) != 0) name = name + "(" + orderPackageDishRow["DishTZS"].ToString() + "条/只)";

            decimal dishNum = decimal.Parse(orderPackageDishRow["DishNum"].ToString()) + decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString());
            if (param.showTaoCanDishTotalNum) dishNum = dishNum * packageNum;

            int fontSize = param.showBigFontPrint ? 3 : 1;
            if (getStrLength(name, fontSize) > 22)//判断菜品的名字超为22个字符会换到第二行
            {
                zongDanText.Append(DanJu.getPrintLine(name, 0, fontSize));
                string a = fixStringLength(" ", 22, fontSize) + fixLeftStringLength(getUnitFormatter(dishNum, orderPackageDishRow["UnitName"].ToString()) + orderPackageDishRow["UnitName"].ToString(), 10, fontSize);
                zongDanText.Append(DanJu.getPrintLine(a, 0, fontSize));
            }
            else
            {
                string a = fixStringLength(name, 22, fontSize) + fixLeftStringLength(getUnitFormatter(dishNum, orderPackageDishRow["UnitName"].ToString()) + orderPackageDishRow["UnitName"].ToString(), 10, fontSize);
                zongDanText.Append(DanJu.getPrintLine(a, 0, fontSize));
            }

            // In newline mode the ZuoFa, KouWei and Memo6 line is appended even when all three are
            // blank.
            if (param.showNewLineForKWZF)
            {
                string zuoFaKouWeiNames = string.Empty;
                if (!string.IsNullOrEmpty(orderPackageDishRow["ZuoFaNames"].ToString().Trim()) && orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "无")
                    zuoFaKouWeiNames = orderPackageDishRow["ZuoFaNames"].ToString().Trim();//作法
                if (!Equals(null, orderPackageDishRow["KouWeiNames"]) &&
                    !string.IsNullOrEmpty(orderPackageDishRow["KouWeiNames"].ToString().Trim()) && !Equals(orderPackageDishRow["KouWeiNames"].ToString().Trim(), "无")) zuoFaKouWeiNames += string.IsNullOrEmpty(zuoFaKouWeiNames) ? orderPackageDishRow["KouWeiNames"].ToString().Trim() : "," + orderPackageDishRow["KouWeiNames"].ToString().Trim();//口味
                if (orderPackageDishRow.ContainsKey("Memo6") && !Equals(orderPackageDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderPackageDishRow["Memo6"].ToString().Trim()))
                    zuoFaKouWeiNames += string.IsNullOrEmpty(zuoFaKouWeiNames) ? orderPackageDishRow["Memo6"].ToString().Trim() : "," + orderPackageDishRow["Memo6"].ToString().Trim();//辅料

                zongDanText.Append(DanJu.getPrintLine(zuoFaKouWeiNames, 0, fontSize));
            }

            // Memo6 parts are also printed here as " (配)" lines with a leading space, in addition
            // to any Memo6 text already added above.
            string fuliao = "";

            if (orderPackageDishRow.ContainsKey("Memo6") && !Equals(orderPackageDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderPackageDishRow["Memo6"].ToString().Trim()))
                fuliao = orderPackageDishRow["Memo6"].ToString().Trim();

            if (!string.IsNullOrEmpty(fuliao))
            {
                string[] fuliaoArray = fuliao.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string s in fuliaoArray)
                {
                    zongDanText.Append(DanJu.getPrintLine(" (配)" + s, 0, 0));
                }
            }
        }

        /// <summary>
        /// Formats a main row for the Memo8-group layout. There is no alias, Memo6 parts are
        /// appended to the name with commas instead of on their own lines, and the row has an
        /// 18-wide name column, a 6-wide quantity column and an 8-wide DishPaidMoney column, 32
        /// wide in total like 22 plus 10.
        /// </summary>
        protected override void addZongDanDishPrintTextForZhaDai(StringBuilder zongDanText, Dictionary<string, object> orderZhuoTaiDishRow, int serialNum)
        {
            //菜品名称
            string name = orderZhuoTaiDishRow["DishName"].ToString().Trim();

            //如果作法做法和口味不换行后添加
            if (!param.showNewLineForKWZF)
            {
                if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim())) name = name + "," + orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim();//作法
                if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim())) name = name + "," + orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim();//口味
            }

            if (Common.convertToBool(orderZhuoTaiDishRow["IsPackage"])) name = "(套)" + name;

            // The status and "即 " rules match the non-group formatter.
            if (param.showJiForDish && string.IsNullOrEmpty(orderZhuoTaiDishRow["DishStatusDesc"].ToString().Trim()))
            {
                name = "即 " + name;
            }
            else
            {
                if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["DishStatusDesc"].ToString().Trim()))
                    name = orderZhuoTaiDishRow["DishStatusDesc"].ToString() + " " + name;//状态
            }

            string fuliao = "";

            if (orderZhuoTaiDishRow.ContainsKey("Memo6") && !Equals(orderZhuoTaiDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderZhuoTaiDishRow["Memo6"].ToString().Trim()))
                fuliao = orderZhuoTaiDishRow["Memo6"].ToString().Trim();

            if (!string.IsNullOrEmpty(fuliao))
            {
                string[] fuliaoArray = fuliao.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string s in fuliaoArray)
                {
                    name = name + "," + s;
                }
            }


            if (!Equals(orderZhuoTaiDishRow["DishTZS"], null) && decimal.Parse(orderZhuoTaiDishRow["DishTZS"].ToString()) != 0) name = name + "(" + orderZhuoTaiDishRow["DishTZS"].ToString() + "条/只)";

            if(param.showSerialNumber) name = ((serialNum + 1).ToString()) + "、" + name;

            string zengsong = decimal.Parse(orderZhuoTaiDishRow["DishZengSongNum"].ToString()) > 0 ? "(含赠" + getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishZengSongNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + ")" : "";

            int fontSize = param.showBigFontPrint ? 3 : 1;
            // On the wrapped path the quantity has no "x" prefix; on the single-line path it gets
            // one.
            if (getStrLength(name, fontSize) > 18)//判断菜品的名字超为18个字符会换到第二行
            {
                zongDanText.Append(DanJu.getPrintLine(name, 0, fontSize));
                string str = fixStringLength(" ", 18, fontSize) + fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + zengsong, 6, fontSize) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDishRow["DishPaidMoney"].ToString())), 8, fontSize);
                zongDanText.Append(DanJu.getPrintLine(str, 0, fontSize));
            }
            else
            {
                string a = fixStringLength(name, 18, fontSize) + fixLeftStringLength("x" + getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + zengsong, 6, fontSize) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDishRow["DishPaidMoney"].ToString())), 8, fontSize);
                zongDanText.Append(DanJu.getPrintLine(a, 0, fontSize));
            }

            if (param.showNewLineForKWZF)
            {
                string zuoFaKouWeiNames = string.Empty;
                if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim())) zuoFaKouWeiNames = orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim();//作法
                if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim())) zuoFaKouWeiNames += string.IsNullOrEmpty(zuoFaKouWeiNames) ? orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim() : "," + orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim();//口味

                // In newline mode this line is appended even when both ZuoFa and KouWei are blank.
                zongDanText.Append(DanJu.getPrintLine(zuoFaKouWeiNames, 0, fontSize));
            }
        }

        /// <summary>
        /// Formats a component row for the Memo8-group layout. It has no money column and no gift
        /// note, and the quantity prints with an "x" prefix in a 10-wide column after a 22-wide
        /// name column on both paths.
        /// </summary>
        protected override void addZongDanPackageDishPrintTextForZhaDai(StringBuilder zongDanText, Dictionary<string, object> orderPackageDishRow, decimal packageNum)
        {
            //菜品名称
            string name = orderPackageDishRow["DishName"].ToString().Trim();
            //如果作法做法和口味不换行后添加
            if (!param.showNewLineForKWZF)
            {
                if (!string.IsNullOrEmpty(orderPackageDishRow["ZuoFaNames"].ToString().Trim()) && orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "无")
                    name = name + "," + orderPackageDishRow["ZuoFaNames"].ToString().Trim();
                if (!Equals(null, orderPackageDishRow["KouWeiNames"]) &&
                    !string.IsNullOrEmpty(orderPackageDishRow["KouWeiNames"].ToString().Trim()) && !Equals(orderPackageDishRow["KouWeiNames"].ToString().Trim(), "无"))
                    name = name + "," + orderPackageDishRow["KouWeiNames"].ToString().Trim();
                if (orderPackageDishRow.ContainsKey("Memo6") && !Equals(orderPackageDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderPackageDishRow["Memo6"].ToString().Trim()))
                    name = name + "," + orderPackageDishRow["Memo6"].ToString().Trim();
            }

            name = "*" + name;

            if (!Equals(orderPackageDishRow["DishTZS"], null) && decimal.Parse(orderPackageDishRow["DishTZS"].ToString()) != 0) name = name + "(" + orderPackageDishRow["DishTZS"].ToString() + "条/只)";

            string fuliao = "";

            // Memo6 parts are appended to the name with commas here whether or not newline mode is
            // on.
            if (orderPackageDishRow.ContainsKey("Memo6") && !Equals(orderPackageDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderPackageDishRow["Memo6"].ToString().Trim()))
                fuliao = orderPackageDishRow["Memo6"].ToString().Trim();

            if (!string.IsNullOrEmpty(fuliao))
            {
                string[] fuliaoArray = fuliao.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string s in fuliaoArray)
                {
                    name = name + "," + s;
                }
            }

            // Gifted units are included in the quantity, and packageNum scales it only when
            // showTaoCanDishTotalNum is on.
            decimal dishNum = decimal.Parse(orderPackageDishRow["DishNum"].ToString()) + decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString());
            if (param.showTaoCanDishTotalNum) dishNum = dishNum * packageNum;

            int fontSize = param.showBigFontPrint ? 3 : 1;
            if (getStrLength(name, fontSize) > 22)//判断菜品的名字超为22个字符会换到第二行
            {
                zongDanText.Append(DanJu.getPrintLine(name, 0, fontSize));
                string str = fixStringLength(" ", 22, fontSize) + fixLeftStringLength("x" + getUnitFormatter(dishNum, orderPackageDishRow["UnitName"].ToString()), 10, fontSize);
                zongDanText.Append(DanJu.getPrintLine(str, 0, fontSize));
            }
            else
            {
                string a = fixStringLength(name, 22, fontSize) + fixLeftStringLength("x" + getUnitFormatter(dishNum, orderPackageDishRow["UnitName"].ToString()), 10, fontSize);
                zongDanText.Append(DanJu.getPrintLine(a, 0, fontSize));
            }

            if (param.showNewLineForKWZF)
            {
                string zuoFaKouWeiNames = string.Empty;
                if (!string.IsNullOrEmpty(orderPackageDishRow["ZuoFaNames"].ToString().Trim()) && orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "无")
                    zuoFaKouWeiNames = orderPackageDishRow["ZuoFaNames"].ToString().Trim();//作法
                if (!Equals(null, orderPackageDishRow["KouWeiNames"]) &&
                    !string.IsNullOrEmpty(orderPackageDishRow["KouWeiNames"].ToString().Trim()) && !Equals(orderPackageDishRow["KouWeiNames"].ToString().Trim(), "无")) zuoFaKouWeiNames += string.IsNullOrEmpty(zuoFaKouWeiNames) ? orderPackageDishRow["KouWeiNames"].ToString().Trim() : "," + orderPackageDishRow["KouWeiNames"].ToString().Trim();//口味
                if (orderPackageDishRow.ContainsKey("Memo6") && !Equals(orderPackageDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderPackageDishRow["Memo6"].ToString().Trim()))
                    zuoFaKouWeiNames += string.IsNullOrEmpty(zuoFaKouWeiNames) ? orderPackageDishRow["Memo6"].ToString().Trim() : "," + orderPackageDishRow["Memo6"].ToString().Trim();//辅料

                // As with the other component formatter, this line is appended even when it is
                // empty.
                zongDanText.Append(DanJu.getPrintLine(zuoFaKouWeiNames, 0, fontSize));
            }
        }
    }
}
