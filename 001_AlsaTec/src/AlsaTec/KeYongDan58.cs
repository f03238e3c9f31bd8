/*
 * Prints the dish section of the 58 mm variant, with settings read from the system configuration
 * key "KeYongDan58". Both public writers can first group dishes by DishTypeID under "#TypeName"
 * headings, then pass each group, or the whole list, to a private line writer. Print58WriteDish
 * prints name and quantity, and Print58WriteDishWithPrice adds ordered and gift amounts with a
 * money column. After each dish, both writers print its comma-separated Memo6 ingredients and a
 * blank-line step. For a package dish, when showPackageDish is set, they query the package's
 * member rows from the database and print each indented with "*". All formatting goes through the
 * shared param object and the base printing helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;

namespace AlsaTec
{
    public class KeYongDan58:KeYongDan
    {
        public KeYongDan58()
        {
            paperType = E_PaperType.五十八毫米;
        }

        public KeYongDan58(IDbCommand cmd):base(cmd)
        {
            paperType = E_PaperType.五十八毫米;
        }

        protected override string getDanJuParam()
        {
            return Common.getSystemConfig("KeYongDan58", "");
        }

        protected override void writeDishInfo(List<Dictionary<string, object>> orderZhuoTaiDishes, StringBuilder keYongDanText)
        {
            // showDishTypeName and showTZS are nullable here; a missing value becomes false, so
            // the later true comparisons and the showTZS tests see a definite value.
            param.showDishTypeName = param.showDishTypeName == null ? false : param.showDishTypeName;
            param.showTZS = param.showTZS == null ? false : param.showTZS;

            // Grouping happens only when type names are enabled and selDishDisplay is "1";
            // otherwise the list prints in its given order.
            if (param.showDishTypeName == true && param.selDishDisplay.Equals("1"))
            {
                DataTable dishType = GetDishTypeSource();

                List<string> listDishType = new List<string>();
                // Collects distinct type IDs in order of first appearance, so dishes of types A,
                // B, A print as an A group with two dishes followed by a B group.
                for (int i = 0; i < orderZhuoTaiDishes.Count; i++)
                {
                    string DishTypeID = orderZhuoTaiDishes[i]["DishTypeID"].ToString();
                    if (listDishType.IndexOf(DishTypeID) == -1)
                        listDishType.Add(DishTypeID);
                }

                for (int i = 0; i < listDishType.Count; i++)
                {
                    List<Dictionary<string, object>> Lst = orderZhuoTaiDishes.Where(p => p["DishTypeID"].ToString().Equals(listDishType[i])).ToList();
                    if (Lst.Count > 0)
                    {
                        string TypeName = "";
                        // Single quotes are doubled for the DataTable.Select filter syntax; a type
                        // ID with no matching row gives an empty name and a bare "#" heading.
                        DataRow[] dr = dishType.Select("UID='" + listDishType[i].Replace("'", "''") + "'", "");

                        if (dr.Count() > 0)
                        {
                            TypeName = dr[0]["TypeName"].ToString();
                        }

                        // selDishFont must parse as an integer or int.Parse throws.
                        keYongDanText.Append(getPrintLine("#" + TypeName, 0, int.Parse(param.selDishFont)));
                        Print58WriteDish(Lst, keYongDanText);
                    }
                }
            }
            else
            {
                Print58WriteDish(orderZhuoTaiDishes, keYongDanText);
            }
        }

        protected override void writeDishInfoWithPrice(List<Dictionary<string, object>> orderZhuoTaiDishes, StringBuilder keYongDanText)
        {
            // Fixed column header for the priced layout, followed by a separator, printed even
            // when the list is empty.
            keYongDanText.Append(getPrintLine("品名                数量    金额", 0, 0));
            keYongDanText.Append(printSeparatedLine());

            // Only showDishTypeName is normalized here; this method does not read showTZS itself.
            param.showDishTypeName = param.showDishTypeName == null ? false : param.showDishTypeName;

            if (param.showDishTypeName == true && param.selDishDisplay.Equals("1"))
            {
                DataTable dishType = GetDishTypeSource();

                List<string> listDishType = new List<string>();
                for (int i = 0; i < orderZhuoTaiDishes.Count; i++)
                {
                    string DishTypeID = orderZhuoTaiDishes[i]["DishTypeID"].ToString();
                    if (listDishType.IndexOf(DishTypeID) == -1)
                        listDishType.Add(DishTypeID);
                }

                for (int i = 0; i < listDishType.Count; i++)
                {
                    List<Dictionary<string, object>> Lst = orderZhuoTaiDishes.Where(p => p["DishTypeID"].ToString().Equals(listDishType[i])).ToList();
                    if (Lst.Count > 0)
                    {
                        string TypeName = "";
                        DataRow[] dr = dishType.Select("UID='" + listDishType[i].Replace("'", "''") + "'", "");

                        if (dr.Count() > 0)
                        {
                            TypeName = dr[0]["TypeName"].ToString();
                        }

                        keYongDanText.Append(getPrintLine("#" + TypeName, 0, int.Parse(param.selDishFont)));
                        Print58WriteDishWithPrice(Lst, keYongDanText);
                    }
                }
            }
            else
            {
                Print58WriteDishWithPrice(orderZhuoTaiDishes, keYongDanText);
            }
        }

        /// <summary>
        /// Writes one entry per dish: name line(s), optional introduction, ingredients, spacing,
        /// then the members if it is a package. The quantity printed is ordered plus gift count.
        /// </summary>
        private void Print58WriteDish(List<Dictionary<string, object>> orderZhuoTaiDishes, StringBuilder keYongDanText)
        {
            bool showPackageDish = param.showPackageDish;

            for (int i = 0; i < orderZhuoTaiDishes.Count; i++)
            {
                Dictionary<string, object> OrderZhuoTaiDish = orderZhuoTaiDishes[i];
                // Dishes whose ordered plus gift quantity is zero or negative are skipped, so
                // DishNum 1 with DishZengSongNum -1 prints nothing.
                if (decimal.Parse(OrderZhuoTaiDish["DishNum"].ToString()) + decimal.Parse(OrderZhuoTaiDish["DishZengSongNum"].ToString()) <= 0)
                    continue;

                bool isPackage = Common.convertToBool(OrderZhuoTaiDish["IsPackage"]);
                // The name is built as "(套)" prefix for packages, then ",ZuoFaNames",
                // ",KouWeiNames" and the 条/只 count. DishStatusDesc goes in front last, so name X
                // with method Y and status S prints "S X,Y".
                string dishName = isPackage == true ? "(套)" + OrderZhuoTaiDish["DishName"].ToString().Trim() : OrderZhuoTaiDish["DishName"].ToString().Trim();
                //做法
                if (!object.Equals(OrderZhuoTaiDish["ZuoFaNames"], null) && !string.IsNullOrEmpty(OrderZhuoTaiDish["ZuoFaNames"].ToString().Trim()))
                    dishName = dishName + "," + OrderZhuoTaiDish["ZuoFaNames"].ToString().Trim();
                //口味
                if (!object.Equals(OrderZhuoTaiDish["KouWeiNames"], null) && !string.IsNullOrEmpty(OrderZhuoTaiDish["KouWeiNames"].ToString().Trim()))
                    dishName = dishName + "," + OrderZhuoTaiDish["KouWeiNames"].ToString().Trim();
                //条/只
                if (param.showTZS && !object.Equals(OrderZhuoTaiDish["DishTZS"], null) && decimal.Parse(OrderZhuoTaiDish["DishTZS"].ToString()) != 0)
                    dishName = dishName + "(" + OrderZhuoTaiDish["DishTZS"].ToString() + "条/只)";
                if (!string.IsNullOrEmpty(OrderZhuoTaiDish["DishStatusDesc"].ToString()))
                    dishName = OrderZhuoTaiDish["DishStatusDesc"].ToString() + " " + dishName;

                // A row without a DishNumOK key counts as exact; false prefixes the quantity with
                // "约".
                bool DishNumOK = OrderZhuoTaiDish.ContainsKey("DishNumOK") ? Common.convertToBool(OrderZhuoTaiDish["DishNumOK"]) : true;

                // Names wider than 20 columns take their own line, and the quantity follows on the
                // next line after 20 blank columns, right-aligned in 12. Shorter names are padded
                // to 20 with the quantity on the same line. Quantity is DishNum plus
                // DishZengSongNum, so 2 ordered and 1 free print as 3 through getUnitFormatter,
                // followed by the unit name.
                if (getStrLength(dishName, 1) > 20)//一行显示不了
                {
                    keYongDanText.Append(getPrintLine(dishName, 0, 1));
                    keYongDanText.Append(getPrintLine(fixStringLength("", 20)
                        + fixLeftStringLength((DishNumOK == false ? "约" : "") + getUnitFormatter(decimal.Parse(OrderZhuoTaiDish["DishNum"].ToString()) + decimal.Parse(OrderZhuoTaiDish["DishZengSongNum"].ToString()), OrderZhuoTaiDish["UnitName"].ToString()) + OrderZhuoTaiDish["UnitName"]?.ToString(), 12, 1)
                        , 0, 1));

                    if (param.showIntroductionOfDishes && OrderZhuoTaiDish.ContainsKey("Memo") && !string.IsNullOrEmpty(OrderZhuoTaiDish["Memo"].ToString().Trim()))
                        keYongDanText.Append(getPrintLine(OrderZhuoTaiDish["Memo"].ToString().Trim(), 0, 0));
                }
                else
                {
                    keYongDanText.Append(getPrintLine(fixStringLength(dishName, 20)
                        + fixLeftStringLength((DishNumOK == false ? "约" : "") + getUnitFormatter(decimal.Parse(OrderZhuoTaiDish["DishNum"].ToString()) + decimal.Parse(OrderZhuoTaiDish["DishZengSongNum"].ToString()), OrderZhuoTaiDish["UnitName"].ToString()) + OrderZhuoTaiDish["UnitName"]?.ToString(), 12, 1)
                        , 0, 1));

                    if (param.showIntroductionOfDishes && OrderZhuoTaiDish.ContainsKey("Memo") && !string.IsNullOrEmpty(OrderZhuoTaiDish["Memo"].ToString().Trim()))
                        keYongDanText.Append(getPrintLine(OrderZhuoTaiDish["Memo"].ToString().Trim(), 0, 0));
                }

                //配料
                string memo6 = "";
                // Memo6 is a comma-separated list. Each non-empty entry gets its own "(配)" line,
                // so "a,,b" prints two lines.
                if (OrderZhuoTaiDish.ContainsKey("Memo6") && !object.Equals(OrderZhuoTaiDish["Memo6"], null) && !string.IsNullOrEmpty(OrderZhuoTaiDish["Memo6"].ToString().Trim()))
                    memo6 = OrderZhuoTaiDish["Memo6"].ToString().Trim();
                if (!string.IsNullOrEmpty(memo6))
                {
                    string[] ms = memo6.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string m in ms)
                    {
                        keYongDanText.Append(getPrintLine("(配)" + m, 0, 1));
                    }
                }

                // Spacing comes after the dish and its ingredients but before any package members,
                // so members appear as a separate block.
                addDishBlank(keYongDanText);

                //如果是套餐，继续打印所有菜品
                if (isPackage && showPackageDish)
                {
                    // Members sort by dish type print order and then dish display order. When
                    // merging is off and selDishDisplay is "0", they sort by the detail rows' own
                    // display order and add time instead.
                    string orderBy = "  ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                    if (!param.showMergeSameDishPrint && param.selDishDisplay.Equals("0"))
                    {
                        orderBy = " ORDER BY OrderPackageDishDetail.DishDisplayOrder,OrderPackageDishDetail.AddTime ";
                    }
                    // Reads member rows of this order dish, joined with BaseDish for its Memo and
                    // with BaseDishType for sorting. Unless showWeiSongDan is set, only rows with
                    // DishStatusID 1 are included. Quotes in the UID are doubled for the SQL
                    // literal.
                    string sql = "SELECT OrderPackageDishDetail.*,BaseDish.Memo FROM OrderPackageDishDetail " +
                        "INNER JOIN BaseDish ON BaseDish.UID = OrderPackageDishDetail.DishID " +
                        "inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID " +
                        "  WHERE OrderPackageDishDetail.OrderZhuoTaiDishID = '" + OrderZhuoTaiDish["UID"]?.ToString().Replace("'", "''") + "' " + (param.showWeiSongDan ? "" : " AND OrderPackageDishDetail.DishStatusID = 1") + orderBy;
                    DataTable packageTable = executeQuery(sql, null);

                    for (int j = 0; j < packageTable.Rows.Count; j++)
                    {
                        DataRow row = packageTable.Rows[j];

                        // Member lines use a 16-column name and a 15-column quantity, and take the
                        // "约" prefix from the parent dish's DishNumOK.
                        string packageDishName = "*" + row["DishName"].ToString();

                        //条/只
                        if (param.showTZS && !object.Equals(row["DishTZS"], null) && decimal.Parse(row["DishTZS"].ToString()) != 0)
                            packageDishName = packageDishName + "(" + row["DishTZS"].ToString() + "条/只)";
                        keYongDanText.Append(getPrintLine(fixStringLength(packageDishName, 16)
                            + fixLeftStringLength((DishNumOK == false ? "约" : "") + getUnitFormatter(decimal.Parse(row["DishNum"].ToString()), row["UnitName"].ToString()) + row["UnitName"]?.ToString(), 15, 1)
                            , 0, 1));
                        // Member Memo comes from the joined BaseDish.Memo column.
                        if (param.showIntroductionOfDishes && !string.IsNullOrEmpty(row["Memo"].ToString().Trim()))
                            keYongDanText.Append(getPrintLine(" " + row["Memo"].ToString().Trim(), 0, 0));

                        //配料
                        string memo66 = "";
                        if (!object.Equals(row["Memo6"], null) && !string.IsNullOrEmpty(row["Memo6"].ToString().Trim()))
                            memo66 = row["Memo6"].ToString().Trim();
                        if (!string.IsNullOrEmpty(memo66))
                        {
                            string[] ms = memo66.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string m in ms)
                            {
                                keYongDanText.Append(getPrintLine("(配)" + m, 0, 1));
                            }
                        }

                        addDishBlank(keYongDanText);
                    }
                }
            }
        }

        /// <summary>
        /// Priced layout: ordered and gift quantities print on separate lines, money shows only on
        /// the ordered line, and gift lines always show "0" money. Every line uses selDishFont.
        /// </summary>
        private void Print58WriteDishWithPrice(List<Dictionary<string, object>> orderZhuoTaiDishes, StringBuilder keYongDanText)
        {
            bool showPackageDish = param.showPackageDish;
            // selDishFont is converted to an integer at each print call, so a non-numeric setting
            // throws on the first line.
            string selDishFont = param.selDishFont;

            for (int i = 0; i < orderZhuoTaiDishes.Count; i++)
            {
                Dictionary<string, object> OrderZhuoTaiDish = orderZhuoTaiDishes[i];
                decimal DishNum = decimal.Parse(OrderZhuoTaiDish["DishNum"].ToString());
                decimal DishZengSongNum = decimal.Parse(OrderZhuoTaiDish["DishZengSongNum"].ToString());

                // Only an exact zero total is skipped here; a negative total still prints, unlike
                // the zero-or-less check in Print58WriteDish.
                if (DishNum + DishZengSongNum == 0)
                    continue;

                bool isPackage = Common.convertToBool(OrderZhuoTaiDish["IsPackage"]);
                string dishName = isPackage == true ? "(套)" + OrderZhuoTaiDish["DishName"].ToString().Trim() : OrderZhuoTaiDish["DishName"].ToString().Trim();
                //做法
                if (!object.Equals(OrderZhuoTaiDish["ZuoFaNames"], null) && !string.IsNullOrEmpty(OrderZhuoTaiDish["ZuoFaNames"].ToString().Trim()))
                    dishName = dishName + "," + OrderZhuoTaiDish["ZuoFaNames"].ToString().Trim();
                //口味
                if (!object.Equals(OrderZhuoTaiDish["KouWeiNames"], null) && !string.IsNullOrEmpty(OrderZhuoTaiDish["KouWeiNames"].ToString().Trim()))
                    dishName = dishName + "," + OrderZhuoTaiDish["KouWeiNames"].ToString().Trim();
                //条/只
                if (param.showTZS && !object.Equals(OrderZhuoTaiDish["DishTZS"], null) && decimal.Parse(OrderZhuoTaiDish["DishTZS"].ToString()) != 0)
                    dishName = dishName + "(" + OrderZhuoTaiDish["DishTZS"].ToString() + "条/只)";
                if (!string.IsNullOrEmpty(OrderZhuoTaiDish["DishStatusDesc"].ToString()))
                    dishName = OrderZhuoTaiDish["DishStatusDesc"].ToString() + " " + dishName;
                // The threshold is 16 columns here. A longer name takes its own line, and each
                // non-zero quantity then gets a line of 13 blanks, a 12-column quantity and a
                // 7-column amount, 32 columns in all.
                if (getStrLength(dishName, 1) > 16)//一行显示不了
                {
                    keYongDanText.Append(getPrintLine(dishName, 0, Convert.ToInt32(selDishFont)));

                    if (DishNum != 0)
                    {
                        string line = fixStringLength(" ", 13, 0) + fixLeftStringLength(getUnitFormatter(DishNum, OrderZhuoTaiDish["UnitName"].ToString()) + OrderZhuoTaiDish["UnitName"].ToString(), 12, 0) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(OrderZhuoTaiDish["DishTotalMoney"].ToString())), 7, 0);
                        keYongDanText.Append(getPrintLine(line, 0, Convert.ToInt32(selDishFont)));
                    }

                    if (DishZengSongNum != 0)
                    {
                        // Gift lines mark the quantity with "赠" and print 0 as the amount.
                        string line = fixStringLength(" ", 13, 0) + fixLeftStringLength("赠" + getUnitFormatter(DishZengSongNum, OrderZhuoTaiDish["UnitName"].ToString()) + OrderZhuoTaiDish["UnitName"].ToString(), 12, 0) + fixLeftStringLength("0", 7, 0);
                        keYongDanText.Append(getPrintLine(line, 0, Convert.ToInt32(selDishFont)));
                    }
                    if (param.showIntroductionOfDishes && OrderZhuoTaiDish.ContainsKey("Memo") && !string.IsNullOrEmpty(OrderZhuoTaiDish["Memo"].ToString().Trim()))
                        keYongDanText.Append(getPrintLine(OrderZhuoTaiDish["Memo"].ToString().Trim(), 0, Convert.ToInt32(selDishFont)));
                }
                else
                {
                    // Short name with an ordered quantity: name padded to 16, quantity in 9,
                    // DishTotalMoney formatted by Common.decimalFormatter in 7. Any gift quantity
                    // follows on its own line, offset 14 plus 11 plus 7.
                    if (DishNum != 0)
                    {
                        string line = fixStringLength(dishName, 16, 0) + fixLeftStringLength(getUnitFormatter(DishNum, OrderZhuoTaiDish["UnitName"].ToString()) + OrderZhuoTaiDish["UnitName"].ToString(), 9, 0) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(OrderZhuoTaiDish["DishTotalMoney"].ToString())), 7, 0);
                        keYongDanText.Append(getPrintLine(line, 0, Convert.ToInt32(selDishFont)));

                        if (DishZengSongNum != 0)
                        {
                            line = fixStringLength(" ", 14, 0) + fixLeftStringLength("赠" + getUnitFormatter(DishZengSongNum, OrderZhuoTaiDish["UnitName"].ToString()) + OrderZhuoTaiDish["UnitName"].ToString(), 11, 0) + fixLeftStringLength("0", 7, 0);
                            keYongDanText.Append(getPrintLine(line, 0, Convert.ToInt32(selDishFont)));
                        }
                        if (param.showIntroductionOfDishes && OrderZhuoTaiDish.ContainsKey("Memo") && !string.IsNullOrEmpty(OrderZhuoTaiDish["Memo"].ToString().Trim()))
                            keYongDanText.Append(getPrintLine(OrderZhuoTaiDish["Memo"].ToString().Trim(), 0, Convert.ToInt32(selDishFont)));
                    }
                    else
                    {
                        // Short name with only gifts: the gift quantity and 0 amount share the
                        // name line.
                        if (DishZengSongNum != 0)
                        {
                            string line = fixStringLength(dishName, 16, 0) + fixLeftStringLength("赠" + getUnitFormatter(DishZengSongNum, OrderZhuoTaiDish["UnitName"].ToString()) + OrderZhuoTaiDish["UnitName"].ToString(), 9, 0) + fixLeftStringLength("0", 7, 0);
                            keYongDanText.Append(getPrintLine(line, 0, Convert.ToInt32(selDishFont)));
                            if (param.showIntroductionOfDishes && OrderZhuoTaiDish.ContainsKey("Memo") && !string.IsNullOrEmpty(OrderZhuoTaiDish["Memo"].ToString().Trim()))
                                keYongDanText.Append(getPrintLine(OrderZhuoTaiDish["Memo"].ToString().Trim(), 0, Convert.ToInt32(selDishFont)));
                        }
                    }
                }

                //配料
                string memo6 = "";
                // Ingredient lines follow the same comma-splitting rule as the unpriced writer,
                // but in selDishFont.
                if (OrderZhuoTaiDish.ContainsKey("Memo6") && !object.Equals(OrderZhuoTaiDish["Memo6"], null) && !string.IsNullOrEmpty(OrderZhuoTaiDish["Memo6"].ToString().Trim()))
                    memo6 = OrderZhuoTaiDish["Memo6"].ToString().Trim();
                if (!string.IsNullOrEmpty(memo6))
                {
                    string[] ms = memo6.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string m in ms)
                    {
                        keYongDanText.Append(getPrintLine("(配)" + m, 0, Convert.ToInt32(selDishFont)));
                    }
                }

                addDishBlank(keYongDanText);

                //如果是套餐，继续打印所有菜品
                if (showPackageDish && isPackage)
                {
                    string orderBy = "  ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                    // Same member ordering rule as the unpriced writer.
                    if (!param.showMergeSameDishPrint && param.selDishDisplay.Equals("0"))
                    {
                        orderBy = " ORDER BY OrderPackageDishDetail.DishDisplayOrder,OrderPackageDishDetail.AddTime ";
                    }
                    string sql = "SELECT OrderPackageDishDetail.*,BaseDish.Memo FROM OrderPackageDishDetail " +
                        "INNER JOIN BaseDish ON BaseDish.UID = OrderPackageDishDetail.DishID " +
                        "inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID " +
                        "  WHERE OrderPackageDishDetail.OrderZhuoTaiDishID = '" + OrderZhuoTaiDish["UID"]?.ToString().Replace("'", "''") + "' " + (param.showWeiSongDan ? "" : " AND OrderPackageDishDetail.DishStatusID = 1") + orderBy;
                    DataTable packageTable = executeQuery(sql, null);

                    for (int j = 0; j < packageTable.Rows.Count; j++)
                    {
                        DataRow row = packageTable.Rows[j];

                        string packageDishName = "*" + row["DishName"].ToString();

                        //条/只
                        if (param.showTZS && !object.Equals(row["DishTZS"], null) && decimal.Parse(row["DishTZS"].ToString()) != 0)
                            packageDishName = packageDishName + "(" + row["DishTZS"].ToString() + "条/只)";
                        // Member lines are 19 plus 12 columns with no money column and no "约"
                        // prefix.
                        keYongDanText.Append(getPrintLine(fixStringLength(packageDishName, 19)
                            + fixLeftStringLength(getUnitFormatter(decimal.Parse(row["DishNum"].ToString()), row["UnitName"].ToString()) + row["UnitName"]?.ToString(), 12, 0)
                            , 0, Convert.ToInt32(selDishFont)));
                        if (param.showIntroductionOfDishes && !string.IsNullOrEmpty(row["Memo"].ToString().Trim()))
                            keYongDanText.Append(getPrintLine(" " + row["Memo"].ToString(), 0, Convert.ToInt32(selDishFont)));

                        //配料
                        string memo66 = "";
                        if (!object.Equals(row["Memo6"], null) && !string.IsNullOrEmpty(row["Memo6"].ToString().Trim()))
                            memo66 = row["Memo6"].ToString().Trim();
                        if (!string.IsNullOrEmpty(memo66))
                        {
                            string[] ms = memo66.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string m in ms)
                            {
                                keYongDanText.Append(getPrintLine("(配)" + m, 0, Convert.ToInt32(selDishFont)));
                            }
                        }

                        addDishBlank(keYongDanText);
                    }
                }
            }
        }
    }
}
