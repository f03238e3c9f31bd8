/*
 * Lays out the dish section of a printed slip for the 80mm paper type, overriding base-class hooks
 * that write dishes with or without prices. Both public hooks can group the dishes by dish type
 * under a "#" header and hand each group, or the whole list, to a private writer. The writer
 * builds one text line per dish plus quantity, optional memo, side-item and package-detail lines,
 * and appends them all to the caller's StringBuilder. Package contents are fetched from the
 * database per package dish while printing, and every layout row is split into columns whose
 * widths add up to 42.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace AlsaTec
{
    /// <summary>
    /// 打印机  80mm
    /// </summary>
    public class KeYongDan80 : KeYongDan
    {
        /// <summary>
        /// The parameterless constructor only sets the paper type after the base constructor has
        /// run, so base defaults cannot overwrite it.
        /// </summary>
        public KeYongDan80()
            : base()
        {
            this.paperType = E_PaperType.八十毫米;
        }
        /// <summary>
        /// Same as the parameterless constructor, but the command is handed to the base class. Any
        /// database access from this class, such as the package-detail query, goes through
        /// base-class members.
        /// </summary>
        public KeYongDan80(IDbCommand cmd)
            : base(cmd)
        {
            this.paperType = E_PaperType.八十毫米;
        }
        /// <summary>
        /// Reads this layout's settings from the system configuration under the key "KeYongDan80",
        /// with an empty string as the fallback when nothing is stored.
        /// </summary>
        protected override string getDanJuParam()
        {
            return Common.getSystemConfig("KeYongDan80", "");
        }
        /// <summary>
        /// Writes the dish list without prices. Type grouping happens only when showDishTypeName is
        /// true and selDishDisplay is exactly "1". Otherwise the list goes to Print80WriteDish in
        /// its given order.
        /// </summary>
        protected override void writeDishInfo(List<Dictionary<string, object>> orderZhuoTaiDishes, StringBuilder keYongDanText)
        {

            // Collapses a null setting to false and stores it back on param, so the plain boolean
            // tests below and in the writers cannot meet a null.
            param.showDishTypeName = param.showDishTypeName != null && param.showDishTypeName;
            param.showTZS = param.showTZS != null && param.showTZS;

            if (param.showDishTypeName && param.selDishDisplay.Equals("1"))  // 根据菜品分类显示
            {
                // Collects distinct DishTypeID values in the order they first appear, so the
                // groups print in order-list order. For example, types A,B,A,C give the groups A,
                // B, C.
                DataTable dtDishType = GetDishTypeSource();
                List<string> listDishType = new List<string>();
                for (int i = 0; i < orderZhuoTaiDishes.Count; i++)
                {
                    string DishTypeID = orderZhuoTaiDishes[i]["DishTypeID"].ToString();
                    if (listDishType.IndexOf(DishTypeID) == -1)
                        listDishType.Add(DishTypeID);
                }
                for (int i = 0; i < listDishType.Count; i++)
                {
                    List<Dictionary<string, object>> thisDishTypeDish = orderZhuoTaiDishes.Where(p => p["DishTypeID"].ToString().Equals(listDishType[i])).ToList();
                    if (thisDishTypeDish.Count > 0)
                    {
                        string DishTypeName = "";
                        // Single quotes in the id are doubled so the DataTable filter expression
                        // stays well formed. If no type row matches, the header prints as a bare
                        // "#".
                        DataRow[] drs = dtDishType.Select("UID='" + listDishType[i].Replace("'", "''") + "'", "");
                        if (drs.Count() > 0)
                        {
                            DishTypeName = drs[0]["TypeName"].ToString();
                        }
                        // selDishFont must parse as an integer here, or Int32.Parse throws and
                        // nothing more is written for this slip.
                        keYongDanText.Append(DanJu.getPrintLine("#" + DishTypeName, 0, Int32.Parse(param.selDishFont)));
                        Print80WriteDish(thisDishTypeDish, keYongDanText);
                    }

                }
            }
            else
            {
                Print80WriteDish(orderZhuoTaiDishes, keYongDanText);
            }


        }
        /// <summary>
        /// Priced variant of writeDishInfo. It always writes the column header row and a separator
        /// first, then groups by dish type under the same conditions as the unpriced version.
        /// Unlike writeDishInfo, it does not normalise showTZS.
        /// </summary>
        protected override void writeDishInfoWithPrice(List<Dictionary<string, object>> orderZhuoTaiDishes, StringBuilder keYongDanText)
        {
            // 品名    数量  单价  金额


            keYongDanText.Append(DanJu.getPrintLine("品名                 数量    单价   金额", 0, 0));
            keYongDanText.Append(printSeparatedLine());
            param.showDishTypeName = param.showDishTypeName != null && param.showDishTypeName;
            if (param.showDishTypeName && param.selDishDisplay.Equals("1"))   // 根据菜品分类显示
            {
                // Same first-appearance grouping and header lookup as writeDishInfo; each group's
                // rows go to Print80WriteDishWithPrice instead.
                DataTable dtDishType = GetDishTypeSource();
                List<string> listDishType = new List<string>();
                for (int i = 0; i < orderZhuoTaiDishes.Count; i++)
                {
                    string DishTypeID = orderZhuoTaiDishes[i]["DishTypeID"].ToString();
                    if (listDishType.IndexOf(DishTypeID) == -1)
                        listDishType.Add(DishTypeID);
                }
                for (int i = 0; i < listDishType.Count; i++)
                {
                    List<Dictionary<string, object>> thisDishTypeDish = orderZhuoTaiDishes.Where(p => p["DishTypeID"].ToString().Equals(listDishType[i])).ToList();
                    if (thisDishTypeDish.Count > 0)
                    {
                        string DishTypeName = "";
                        DataRow[] drs = dtDishType.Select("UID='" + listDishType[i].Replace("'", "''") + "'", "");
                        if (drs.Count() > 0)
                        {
                            DishTypeName = drs[0]["TypeName"].ToString();
                        }

                        keYongDanText.Append(DanJu.getPrintLine("#" + DishTypeName, 0, Int32.Parse(param.selDishFont)));

                        Print80WriteDishWithPrice(thisDishTypeDish, keYongDanText);
                    }


                }
            }
            else
            {
                Print80WriteDishWithPrice(orderZhuoTaiDishes, keYongDanText);
            }
        }

        /// <summary>
        /// Writes one block per dish: a name line with quantity, an optional memo, side items, a
        /// blank, and package contents when enabled. Dish lines use font 1 and memo lines font 0.
        /// </summary>
        private void Print80WriteDish(List<Dictionary<string, object>> orderZhuoTaiDishes, StringBuilder keYongDanText)
        {

            bool showPackageDish = param.showPackageDish;

            for (int i = 0; i < orderZhuoTaiDishes.Count; i++)
            {
                Dictionary<string, object> orderZhuoTaiDish = orderZhuoTaiDishes[i];
                // The printed quantity is the ordered count plus the gifted count. Rows whose sum
                // is zero or negative are skipped entirely, so a dish ordered 1 and gifted -1
                // prints nothing.
                if (decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) + decimal.Parse(orderZhuoTaiDish["DishZengSongNum"].ToString()) <= 0)
                    continue;
                bool isPackage = Common.convertToBool(orderZhuoTaiDish["IsPackage"]);
                // Builds the label. It adds a "(套)" prefix for packages, then appends the
                // ZuoFaNames and KouWeiNames each after a comma when they are non-blank. With name
                // "A", ZuoFaNames "B" and status "S", the label becomes "S A,B".
                string line = isPackage ? "(套)" + orderZhuoTaiDish["DishName"].ToString().Trim() : orderZhuoTaiDish["DishName"].ToString().Trim();
                if (!object.Equals(orderZhuoTaiDish["ZuoFaNames"], null) && !string.IsNullOrEmpty(orderZhuoTaiDish["ZuoFaNames"].ToString().Trim()))
                    line += "," + orderZhuoTaiDish["ZuoFaNames"].ToString().Trim();
                if (!object.Equals(orderZhuoTaiDish["KouWeiNames"], null) && !string.IsNullOrEmpty(orderZhuoTaiDish["KouWeiNames"].ToString().Trim()))
                    line += "," + orderZhuoTaiDish["KouWeiNames"].ToString().Trim();

                // The count suffix is added only when showTZS is on and DishTZS is non-zero; a
                // DishTZS that is not numeric makes decimal.Parse throw.
                if (param.showTZS && !object.Equals(orderZhuoTaiDish["DishTZS"], null) && decimal.Parse(orderZhuoTaiDish["DishTZS"].ToString()) != 0)
                    line += "(" + orderZhuoTaiDish["DishTZS"].ToString() + "条/只)";

                if (!string.IsNullOrEmpty(orderZhuoTaiDish["DishStatusDesc"].ToString()))
                    line = orderZhuoTaiDish["DishStatusDesc"].ToString() + " " + line;

                // A missing DishNumOK key counts as true. When the flag is false, the quantity is
                // prefixed with "约".
                bool bDishNumOK = orderZhuoTaiDish.ContainsKey("DishNumOK") ? Common.convertToBool(orderZhuoTaiDish["DishNumOK"]) : true;

                // Up to 30 measured units, the label and quantity share one line: 30 columns for
                // the label and 12 for the quantity, 42 in total.
                if (this.getStrLength(line, 1) <= 30)  // 正常长度
                {
                    keYongDanText.Append(DanJu.getPrintLine(this.fixStringLength(line, 30)                                  // 左对齐
                                              + this.fixLeftStringLength((bDishNumOK ? "" : "约") + getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) + decimal.Parse(orderZhuoTaiDish["DishZengSongNum"].ToString())
                                                                        , orderZhuoTaiDish["UnitName"].ToString()) + orderZhuoTaiDish["UnitName"]?.ToString(), 12, 1), 0, 1));

                    if (param.showIntroductionOfDishes && orderZhuoTaiDish.ContainsKey("Memo") && !string.IsNullOrEmpty(orderZhuoTaiDish["Memo"].ToString().Trim()))
                        keYongDanText.Append(DanJu.getPrintLine(orderZhuoTaiDish["Memo"].ToString().Trim(), 0, 0));
                }
                else  // 菜名长度过长
                {
                    // A longer label is printed unpadded on its own line. The quantity follows on
                    // the next line, indented by 30 blank columns so it stays in the quantity
                    // column.
                    keYongDanText.Append(DanJu.getPrintLine(line, 0, 1));
                    keYongDanText.Append(DanJu.getPrintLine(this.fixStringLength("", 30) + this.fixLeftStringLength((bDishNumOK ? "" : "约") + getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) + decimal.Parse(orderZhuoTaiDish["DishZengSongNum"].ToString())
                                                                        , orderZhuoTaiDish["UnitName"].ToString()) + orderZhuoTaiDish["UnitName"]?.ToString(), 12, 1), 0, 1));

                    if (param.showIntroductionOfDishes && orderZhuoTaiDish.ContainsKey("Memo") && !string.IsNullOrEmpty(orderZhuoTaiDish["Memo"].ToString().Trim()))
                        keYongDanText.Append(DanJu.getPrintLine(orderZhuoTaiDish["Memo"].ToString().Trim(), 0, 0));

                }
                //配菜
                string Memo6 = "";
                // Memo6 holds comma-separated side items. Split drops empty pieces, so "x,,y"
                // prints exactly two "(配)" lines.
                if (orderZhuoTaiDish.ContainsKey("Memo6") && !object.Equals(orderZhuoTaiDish["Memo6"], null) && !string.IsNullOrEmpty(orderZhuoTaiDish["Memo6"].ToString().Trim()))
                    Memo6 = orderZhuoTaiDish["Memo6"].ToString().Trim();
                if (!string.IsNullOrEmpty(Memo6))
                {

                    string[] Memo6Arr = Memo6.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var str in Memo6Arr)
                    {
                        keYongDanText.Append(DanJu.getPrintLine("(配)" + str, 0, 1));
                    }

                }

                // The blank separator is written after the side items and before any package
                // contents, so package children follow their parent after a gap.
                addDishBlank(keYongDanText);

                if (isPackage && showPackageDish) //显示套餐明细
                {
                    // By default, package contents are ordered by dish-type print order and then
                    // by dish display order. When merging is off and selDishDisplay is "0", they
                    // keep the order in which they were added to the package.
                    string orderBy = "  ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                    if (!param.showMergeSameDishPrint && param.selDishDisplay.Equals("0"))  // 分单并不根据菜品分类打印
                    {
                        orderBy = " ORDER BY OrderPackageDishDetail.DishDisplayOrder,OrderPackageDishDetail.AddTime ";
                    }

                    // One query runs per package dish. Unless showWeiSongDan is set, only detail
                    // rows with DishStatusID 1 are listed. The parent UID has its quotes doubled,
                    // and a null UID becomes an empty string.
                    string packageDishSql = "SELECT OrderPackageDishDetail.*,BaseDish.Memo FROM OrderPackageDishDetail INNER JOIN BaseDish ON BaseDish.UID = OrderPackageDishDetail.DishID inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID "
                        + "  WHERE OrderPackageDishDetail.OrderZhuoTaiDishID = '" + (orderZhuoTaiDish["UID"]?.ToString() ?? "").Replace("'", "''") + "' "
                        + (param.showWeiSongDan ? "" : " AND OrderPackageDishDetail.DishStatusID = 1")
                        + orderBy;
                    DataTable dtPackageDish = this.executeQuery(packageDishSql, null);
                    for (int j = 0; j < dtPackageDish.Rows.Count; j++)
                    {
                        DataRow drPackageDish = dtPackageDish.Rows[j];
                        // Children are marked with "*" and use a 28/14 split, still 42 columns in
                        // total. Their quantity is DishNum alone, and the "约" prefix follows the
                        // parent's DishNumOK flag, not the child's.
                        string dishName = "*" + drPackageDish["DishName"].ToString();
                        if (param.showTZS && !object.Equals(drPackageDish["DishTZS"], null) && decimal.Parse(drPackageDish["DishTZS"].ToString()) != 0)
                            dishName += "(" + drPackageDish["DishTZS"].ToString() + "条/只)";
                        keYongDanText.Append(DanJu.getPrintLine(this.fixStringLength(dishName, 28)                                  // 左对齐
                                              + this.fixLeftStringLength((bDishNumOK ? "" : "约") + getUnitFormatter(decimal.Parse(drPackageDish["DishNum"].ToString())
                                                                        , drPackageDish["UnitName"].ToString()) + drPackageDish["UnitName"]?.ToString(), 14, 1), 0, 1));

                        // The child memo is indented by one space. The Memo column always comes
                        // from the join with BaseDish.
                        if (param.showIntroductionOfDishes && !string.IsNullOrEmpty(drPackageDish["Memo"].ToString().Trim()))
                            keYongDanText.Append(DanJu.getPrintLine(" " + drPackageDish["Memo"].ToString().Trim(), 0, 0));

                        string Memo6Package = "";
                        if (!object.Equals(drPackageDish["Memo6"], null) && !string.IsNullOrEmpty(drPackageDish["Memo6"].ToString().Trim()))
                            Memo6Package = drPackageDish["Memo6"].ToString().Trim();
                        if (!string.IsNullOrEmpty(Memo6Package))
                        {

                            string[] Memo6Arr = Memo6Package.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (var str in Memo6Arr)
                            {
                                keYongDanText.Append(DanJu.getPrintLine("(配)" + str, 0, 1));
                            }

                        }

                        // Every child row also ends with its own blank separator.
                        addDishBlank(keYongDanText);

                    }

                }
            }
        }

        /// <summary>
        /// Priced writer. Each row is split into label 18, quantity 9, unit price 7 and total 8
        /// columns (42 in total). All lines, including memo and side-item lines, use the font
        /// parsed from selDishFont.
        /// </summary>
        private void Print80WriteDishWithPrice(List<Dictionary<string, object>> orderZhuoTaiDishes, StringBuilder keYongDanText)
        {

            bool showPackageDish = param.showPackageDish;


            string DishFont = param.selDishFont;

            for (int i = 0; i < orderZhuoTaiDishes.Count; i++)
            {
                Dictionary<string, object> orderZhuoTaiDish = orderZhuoTaiDishes[i];
                // Both counts are parsed once and reused. Unlike the unpriced writer, only an
                // exact zero sum is skipped, so rows with a negative total still print.
                decimal dishNum = decimal.Parse(orderZhuoTaiDish["DishNum"].ToString());
                decimal dishzengsongNum = decimal.Parse(orderZhuoTaiDish["DishZengSongNum"].ToString());
                if (dishNum + dishzengsongNum == 0)
                    continue;
                // The label is built the same way as in Print80WriteDish. The showTZS check here
                // relies on writeDishInfo having normalised it, or on the setting being non-null
                // already.
                bool isPackage = Common.convertToBool(orderZhuoTaiDish["IsPackage"]);
                string line = isPackage ? "(套)" + orderZhuoTaiDish["DishName"].ToString().Trim() : orderZhuoTaiDish["DishName"].ToString().Trim();
                if (!object.Equals(orderZhuoTaiDish["ZuoFaNames"], null) && !string.IsNullOrEmpty(orderZhuoTaiDish["ZuoFaNames"].ToString().Trim()))
                    line += "," + orderZhuoTaiDish["ZuoFaNames"].ToString().Trim();
                if (!object.Equals(orderZhuoTaiDish["KouWeiNames"], null) && !string.IsNullOrEmpty(orderZhuoTaiDish["KouWeiNames"].ToString().Trim()))
                    line += "," + orderZhuoTaiDish["KouWeiNames"].ToString().Trim();

                if (param.showTZS && !object.Equals(orderZhuoTaiDish["DishTZS"], null) && decimal.Parse(orderZhuoTaiDish["DishTZS"].ToString()) != 0)
                    line += "(" + orderZhuoTaiDish["DishTZS"].ToString() + "条/只)";

                if (!string.IsNullOrEmpty(orderZhuoTaiDish["DishStatusDesc"].ToString()))
                    line = orderZhuoTaiDish["DishStatusDesc"].ToString() + " " + line;

                //菜名换行
                if (this.getStrLength(line, 1) <= 18) // 正常长度(20  18)
                {
                    // The unit price divides only DishZuoFaMoney by dishNum, because division
                    // binds before the addition. With price 20, extra money 6 and quantity 3, the
                    // line shows 20 + 6/3 = 22. This branch guards the division against a zero
                    // quantity.
                    if (dishNum != 0)
                    {
                        string lineNew = this.fixStringLength(line, 18, 0)                                  // 左对齐
                                 + this.fixLeftStringLength(getUnitFormatter(dishNum, orderZhuoTaiDish["UnitName"].ToString())
                                         + orderZhuoTaiDish["UnitName"].ToString(), 9, 0)  //数量
                                 + this.fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDish["DishPrice"].ToString())
                                        + decimal.Parse(orderZhuoTaiDish["DishZuoFaMoney"].ToString()) / dishNum), 7, 0) //菜品单价
                                 + this.fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDish["DishTotalMoney"].ToString())), 8, 0); //菜品总价

                        keYongDanText.Append(DanJu.getPrintLine(lineNew, 0, Convert.ToInt32(DishFont)));

                        // The gifted part gets its own row under a blank label: "赠" plus the
                        // count, with 0 in both money columns.
                        if (dishzengsongNum != 0)
                        {
                            lineNew = this.fixStringLength(" ", 18, 0)                                  // 左对齐
                                   + this.fixLeftStringLength("赠" + getUnitFormatter(dishzengsongNum, orderZhuoTaiDish["UnitName"].ToString()) + orderZhuoTaiDish["UnitName"].ToString(), 9, 0)      //数量
                                   + this.fixLeftStringLength("0", 7, 0)     //菜品单价
                                   + this.fixLeftStringLength("0", 8, 0);    //菜品总价
                            keYongDanText.Append(DanJu.getPrintLine(lineNew, 0, Convert.ToInt32(DishFont)));
                        }

                        if (param.showIntroductionOfDishes && orderZhuoTaiDish.ContainsKey("Memo") && !string.IsNullOrEmpty(orderZhuoTaiDish["Memo"].ToString().Trim()))
                            keYongDanText.Append(DanJu.getPrintLine(orderZhuoTaiDish["Memo"].ToString().Trim(), 0, Convert.ToInt32(DishFont)));
                    }
                    else
                    {
                        // With nothing ordered, only the gifted quantity prints, on the label
                        // line. This branch is always reached with a non-zero gift, because zero
                        // sums were skipped. Here the gift count is formatted by
                        // Common.decimalFormatter rather than getUnitFormatter.
                        if (dishzengsongNum != 0)
                        {
                            string lineNew2 = this.fixStringLength(line, 18, 0)                                  // 左对齐
                                  + this.fixLeftStringLength("赠" + Common.decimalFormatter(dishzengsongNum) + orderZhuoTaiDish["UnitName"].ToString(), 9, 0)      //赠送数量
                                  + this.fixLeftStringLength("0", 7, 0)     //菜品单价
                                  + this.fixLeftStringLength("0", 8, 0);    //菜品总价
                            keYongDanText.Append(DanJu.getPrintLine(lineNew2, 0, Convert.ToInt32(DishFont)));
                            if (param.showIntroductionOfDishes && orderZhuoTaiDish.ContainsKey("Memo") && !string.IsNullOrEmpty(orderZhuoTaiDish["Memo"].ToString().Trim()))
                                keYongDanText.Append(DanJu.getPrintLine(orderZhuoTaiDish["Memo"].ToString().Trim(), 0, Convert.ToInt32(DishFont)));
                        }
                    }

                }
                else  // 菜名长度过长
                {
                    // An over-long label takes a line of its own. The ordered row and the gift row
                    // then follow with an 18-column blank label, and each prints only when its
                    // count is non-zero.
                    keYongDanText.Append(DanJu.getPrintLine(line, 0, Convert.ToInt32(DishFont)));
                    if (dishNum != 0)
                    {
                        string lineNew = this.fixStringLength(" ", 18, 0)                                  // 左对齐
                                    + this.fixLeftStringLength(getUnitFormatter(dishNum, orderZhuoTaiDish["UnitName"].ToString())
                                            + orderZhuoTaiDish["UnitName"].ToString(), 9, 0)  //数量
                                    + this.fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDish["DishPrice"].ToString())
                                        + decimal.Parse(orderZhuoTaiDish["DishZuoFaMoney"].ToString()) / dishNum), 7, 0) //菜品单价
                                    + this.fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDish["DishTotalMoney"].ToString())), 8, 0); //菜品总价
                        keYongDanText.Append(DanJu.getPrintLine(lineNew, 0, Convert.ToInt32(DishFont)));
                    }
                    if (dishzengsongNum != 0)
                    {
                        string lineNew = this.fixStringLength(" ", 18, 0)                                  // 左对齐
                             + this.fixLeftStringLength("赠" + getUnitFormatter(dishzengsongNum, orderZhuoTaiDish["UnitName"].ToString()) + orderZhuoTaiDish["UnitName"].ToString(), 9, 0)      //数量
                             + this.fixLeftStringLength("0", 7, 0)     //菜品单价
                             + this.fixLeftStringLength("0", 8, 0);    //菜品总价
                        keYongDanText.Append(DanJu.getPrintLine(lineNew, 0, Convert.ToInt32(DishFont)));
                    }

                    // In this branch the memo prints after both numeric rows, whichever of them
                    // appeared.
                    if (param.showIntroductionOfDishes && orderZhuoTaiDish.ContainsKey("Memo") && !string.IsNullOrEmpty(orderZhuoTaiDish["Memo"].ToString().Trim()))
                        keYongDanText.Append(DanJu.getPrintLine(orderZhuoTaiDish["Memo"].ToString().Trim(), 0, Convert.ToInt32(DishFont)));

                }
                //配菜
                string Memo6 = "";
                // Side items work the same as in the unpriced writer, but use the parsed dish font
                // instead of font 1.
                if (orderZhuoTaiDish.ContainsKey("Memo6") && !object.Equals(orderZhuoTaiDish["Memo6"], null) && !string.IsNullOrEmpty(orderZhuoTaiDish["Memo6"].ToString().Trim()))
                    Memo6 = orderZhuoTaiDish["Memo6"].ToString().Trim();
                if (!string.IsNullOrEmpty(Memo6))
                {

                    string[] Memo6Arr = Memo6.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var str in Memo6Arr)
                    {
                        keYongDanText.Append(DanJu.getPrintLine("(配)" + str, 0, Convert.ToInt32(DishFont)));
                    }


                }

                // One blank separator follows each dish's side items, before any package contents.
                addDishBlank(keYongDanText);

                if (isPackage && showPackageDish) //显示套餐明细
                {
                    // Same ordering rule, status filter and quote doubling as in the unpriced
                    // writer's package query.
                    string orderBy = "  ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                    if (!param.showMergeSameDishPrint && param.selDishDisplay.Equals("0"))  // 分单并不根据菜品分类打印
                    {
                        orderBy = " ORDER BY OrderPackageDishDetail.DishDisplayOrder,OrderPackageDishDetail.AddTime ";
                    }
                    string packageDishSql = "SELECT OrderPackageDishDetail.*,BaseDish.Memo FROM OrderPackageDishDetail INNER JOIN BaseDish ON BaseDish.UID = OrderPackageDishDetail.DishID inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID "
                        + "  WHERE OrderPackageDishDetail.OrderZhuoTaiDishID = '" + (orderZhuoTaiDish["UID"]?.ToString() ?? "").Replace("'", "''") + "' "
                        + (param.showWeiSongDan ? "" : " AND OrderPackageDishDetail.DishStatusID = 1")
                        + orderBy;
                    DataTable dtPackageDish = this.executeQuery(packageDishSql, null);
                    for (int j = 0; j < dtPackageDish.Rows.Count; j++)
                    {
                        DataRow drPackageDish = dtPackageDish.Rows[j];
                        string dishName = "*" + drPackageDish["DishName"].ToString();
                        if (param.showTZS && !object.Equals(drPackageDish["DishTZS"], null) && decimal.Parse(drPackageDish["DishTZS"].ToString()) != 0)
                            dishName += "(" + drPackageDish["DishTZS"].ToString() + "条/只)";
                        // Package children carry no price. They use a 32/10 split, 42 columns in
                        // total, and show no "约" prefix.
                        keYongDanText.Append(DanJu.getPrintLine(this.fixStringLength(dishName, 32)                                  // 左对齐
                                              + this.fixLeftStringLength(getUnitFormatter(decimal.Parse(drPackageDish["DishNum"].ToString())
                                                       , drPackageDish["UnitName"].ToString()) + drPackageDish["UnitName"]?.ToString(), 10, 0), 0, Convert.ToInt32(DishFont)));

                        if (param.showIntroductionOfDishes && !string.IsNullOrEmpty(drPackageDish["Memo"].ToString().Trim()))
                            keYongDanText.Append(DanJu.getPrintLine(" " + drPackageDish["Memo"].ToString().Trim(), 0, Convert.ToInt32(DishFont)));


                        string Memo6Package = "";
                        if (!object.Equals(drPackageDish["Memo6"], null) && !string.IsNullOrEmpty(drPackageDish["Memo6"].ToString().Trim()))
                            Memo6Package = drPackageDish["Memo6"].ToString().Trim();
                        if (!string.IsNullOrEmpty(Memo6Package))
                        {

                            string[] Memo6Arr = Memo6Package.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (var str in Memo6Arr)
                            {
                                keYongDanText.Append(DanJu.getPrintLine("(配)" + str, 0, Convert.ToInt32(DishFont)));
                            }

                        }
                        // As in the unpriced writer, each package child ends with a blank
                        // separator line.
                        addDishBlank(keYongDanText);

                    }
                }


            }
        }
    }
}
