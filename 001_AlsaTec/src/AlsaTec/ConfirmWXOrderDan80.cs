/*
 * Builds one order's slip for the 八十毫米 paper type as a single string made from getPrintLine,
 * printBlank, printSeparatedLine and printCutPage output. generate reads the order, OrderZhuoTai
 * record, dish rows and package details from getDetail and prints a header. It then prints one
 * block per top-level dish, with its Memo6 entries and package items, and an optional total before
 * two blanks and a cut. Priced and unpriced rows both span 42 columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace AlsaTec
{
    public class ConfirmWXOrderDan80 : ConfirmWXOrderDan
    {
        /// <summary>
        /// paperType is assigned in each constructor body, after the base constructor has run, so
        /// this value is the one later calls read.
        /// </summary>
        public ConfirmWXOrderDan80()
        {
            this.paperType = E_PaperType.八十毫米;
        }

        public ConfirmWXOrderDan80(IDbCommand cmd)
            : base(cmd)
        {
            this.paperType = E_PaperType.八十毫米;
        }

        /// <summary>
        /// Keys other than ParentID are read by indexer, so a row missing one, such as Memo6 or
        /// IsTeJia, throws KeyNotFoundException instead of yielding a slip.
        /// </summary>
        public override string generate(string uid)
        {
            Dictionary<string, object> data = this.getDetail(uid);

            var OrderInfo = data["OrderInfo"] as Dictionary<string, object>;

            var OrderZhuoTai = data["OrderZhuoTai"] as Dictionary<string, object>;

            var OrderZhuoTaiDish = data["OrderZhuoTaiDish"] as List<Dictionary<string, object>>;

            var OrderPackageDishDetail = data["OrderPackageDishDetail"] as List<Dictionary<string, object>>;

            // An absent or wrongly typed order or OrderZhuoTai record returns an empty string,
            // never a partial slip.
            if (object.Equals(OrderInfo, null) || object.Equals(OrderZhuoTai, null))
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();

            string storeName = Common.getStoreName().Trim();
            // A blank store name suppresses both heading lines; the table name is printed in every
            // case.
            if (!String.IsNullOrEmpty(storeName))
            {
                sb.Append(getPrintLine(storeName, 1, 3)); //店名
                sb.Append(getPrintLine("待确认订单", 1, 3));
            }
            sb.Append(this.printBlank());
            sb.Append(getPrintLine(OrderZhuoTai["ZhuoTaiName"].ToString(), 1, 3));
            sb.Append(this.printBlank());
            sb.Append(getPrintLine("订单号:" + OrderInfo["OrderCode"].ToString(), 0, 0));
            sb.Append(getPrintLine("人数:" + OrderInfo["TotalPeopleNum"].ToString(), 0, 0));
            sb.Append(getPrintLine("下单时间:" + OrderZhuoTai["AddTime"].ToString().Replace("T", " "), 0, 0));
            sb.Append(getPrintLine("打印时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 0, 0));
            sb.Append(this.printSeparatedLine());

            if (this.param.IsShowPrice)
            {
                // The header labels are spaced to stand over the 26, 8 and 8 columns of priced
                // rows.
                sb.Append(getPrintLine("品名                          数量    金额", 0, 0));
                sb.Append(this.printSeparatedLine());
            }

            decimal totalDishMoney = 0m;
            for (int i = 0; i < OrderZhuoTaiDish.Count; ++i)
            {
                Dictionary<string, object> orderZhuoTaiDish = OrderZhuoTaiDish[i];
                // Rows whose ParentID is non-empty after trimming are children: they are skipped
                // entirely, neither added to the total nor printed.
                if (orderZhuoTaiDish.ContainsKey("ParentID") && !object.Equals(orderZhuoTaiDish["ParentID"], null) && !string.IsNullOrEmpty(orderZhuoTaiDish["ParentID"].ToString().Trim()))
                {
                    continue;
                }

                // Parsing follows the current culture; a non-numeric DishTotalMoney throws and no
                // slip is produced.
                totalDishMoney += decimal.Parse(orderZhuoTaiDish["DishTotalMoney"].ToString());

                // The three markers stack with the last one outermost: a discounted row whose
                // IsPackage and IsTeJia convert to true becomes ↓(特)(套)Name. After that, non-blank
                // ZuoFaNames and KouWeiNames are each appended after a comma.
                string dishName = Common.convertToBool(orderZhuoTaiDish["IsPackage"]) ? "(套)" + orderZhuoTaiDish["DishName"].ToString().Trim() : orderZhuoTaiDish["DishName"].ToString().Trim();
                if (Common.convertToBool(orderZhuoTaiDish["IsTeJia"]))
                {
                    dishName = "(特)" + dishName;
                }
                if (decimal.Parse(orderZhuoTaiDish["DishZheKouMoney"].ToString()) > 0)
                {
                    dishName = "↓" + dishName;
                }

                if (!object.Equals(orderZhuoTaiDish["ZuoFaNames"], null) && !String.IsNullOrEmpty(orderZhuoTaiDish["ZuoFaNames"].ToString().Trim()))
                {
                    dishName += "," + orderZhuoTaiDish["ZuoFaNames"].ToString().Trim();
                }
                if (!object.Equals(orderZhuoTaiDish["KouWeiNames"], null) && !String.IsNullOrEmpty(orderZhuoTaiDish["KouWeiNames"].ToString().Trim()))
                {
                    dishName += "," + orderZhuoTaiDish["KouWeiNames"].ToString().Trim();
                }
                // The priced layout is 26 name + 8 quantity + 8 amount = 42 columns; the unpriced
                // layout is 34 name + 8 quantity = 42.
                if (this.param.IsShowPrice)
                {
                    // Names wider than 26 take a line of their own, and quantity and amount move
                    // to a second line opened by 26 blank columns.
                    if (this.getStrLength(dishName, 1) <= 26)
                    {
                        string line = this.fixStringLength(dishName, 26, 0)
                            + this.fixLeftStringLength(this.getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()), orderZhuoTaiDish["UnitName"].ToString()) + orderZhuoTaiDish["UnitName"].ToString(), 8, 0)
                            + this.fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDish["DishTotalMoney"].ToString())), 8, 0);

                        sb.Append(getPrintLine(line, 0, 0));
                    }
                    else
                    {
                        sb.Append(getPrintLine(dishName, 0, 0));
                        string line = this.fixStringLength(" ", 26, 0)
                            + this.fixLeftStringLength(this.getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()), orderZhuoTaiDish["UnitName"].ToString()) + orderZhuoTaiDish["UnitName"].ToString(), 8, 0)
                            + this.fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDish["DishTotalMoney"].ToString())), 8, 0);

                        sb.Append(getPrintLine(line, 0, 0));
                    }
                }
                else
                {
                    // Unpriced names wrap the same way at 34 columns.
                    if (this.getStrLength(dishName, 1) <= 34)
                    {
                        string line = this.fixStringLength(dishName, 34, 0)
                            + this.fixLeftStringLength(this.getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()), orderZhuoTaiDish["UnitName"].ToString()) + orderZhuoTaiDish["UnitName"].ToString(), 8, 0);

                        sb.Append(getPrintLine(line, 0, 0));
                    }
                    else
                    {
                        sb.Append(getPrintLine(dishName, 0, 0));
                        string line = this.fixStringLength(" ", 34, 0)
                            + this.fixLeftStringLength(this.getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()), orderZhuoTaiDish["UnitName"].ToString()) + orderZhuoTaiDish["UnitName"].ToString(), 8, 0);
                        sb.Append(getPrintLine(line, 0, 0));
                    }
                }

                string Memo6 = "";
                if (!object.Equals(orderZhuoTaiDish["Memo6"], null) && !string.IsNullOrEmpty(orderZhuoTaiDish["Memo6"].ToString().Trim()))
                    Memo6 = orderZhuoTaiDish["Memo6"].ToString().Trim();

                if(!string.IsNullOrEmpty(Memo6))
                {
                    // Splitting drops only empty entries: Memo6 "x,,y" yields two (配) lines, while
                    // ", ," yields one line holding a space.
                    string[] Memo6Array = Memo6.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var Memo6One in Memo6Array)
                    {
                        sb.Append(getPrintLine("(配)" + Memo6One, 0, 0));
                    }
                }
                

                // Package items here use fixed 26 and 8 columns whether or not prices are shown,
                // and print no amount.
                if (Convert.ToBoolean(orderZhuoTaiDish["IsPackage"]))
                {
                    // A detail belongs to this row when its trimmed OrderZhuoTaiDishID equals the
                    // row's trimmed UID; the full list is scanned for every package row.
                    List<Dictionary<string, object>> orderPackageDishDetail = OrderPackageDishDetail.Where(p => p["OrderZhuoTaiDishID"].ToString().Trim().Equals(orderZhuoTaiDish["UID"].ToString().Trim())).ToList<Dictionary<string, object>>();

                    for (int c = 0; c < orderPackageDishDetail.Count; c++)
                    {
                        Dictionary<string, object> packageDish = orderPackageDishDetail[c];
                        // A * marks each item. An item name wider than 26 prints alone, and its
                        // quantity follows on a line that starts with * padded to 26.
                        if (this.getStrLength("*" + packageDish["DishName"].ToString().Trim()) <= 26)
                            sb.Append(getPrintLine(fixStringLength("*" + packageDish["DishName"].ToString().Trim(), 26) + this.fixLeftStringLength(this.getUnitFormatter(decimal.Parse(packageDish["DishNum"].ToString().Trim()), packageDish["UnitName"].ToString()) + packageDish["UnitName"], 8, 0), 0, 0));
                        else
                        {
                            sb.Append(getPrintLine("*" + packageDish["DishName"].ToString().Trim(), 0, 0));
                            sb.Append(getPrintLine(fixStringLength("*", 26) + this.fixLeftStringLength(this.getUnitFormatter(decimal.Parse(packageDish["DishNum"].ToString().Trim()), packageDish["UnitName"].ToString()) + packageDish["UnitName"], 8, 0), 0, 0));
                        }
                    }
                }
            }

            sb.Append(this.printSeparatedLine());

            // The total prints only with prices, via decimal's default ToString: rows of 30.0 and
            // 5.25 print as 35.25.
            if (this.param.IsShowPrice)
                sb.Append(getPrintLine("本次点菜合计:" + totalDishMoney.ToString(), 2, 1));

            sb.Append(this.printBlank());
            
            // Two blank lines separate the last content from printCutPage, which ends the slip.
            sb.Append(this.printBlank());
            sb.Append(this.printCutPage());

            return sb.ToString();
        }
    }
}
