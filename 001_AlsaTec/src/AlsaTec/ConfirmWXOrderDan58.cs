/*
 * Builds one order's slip for the 五十八毫米 paper type as a single string made from getPrintLine,
 * printBlank, printSeparatedLine and printCutPage output. generate reads the order, its
 * OrderZhuoTai record, its dish rows and its package details from getDetail. It then writes a
 * header and one block per top-level dish, with that dish's Memo6 entries and package items. It
 * ends with an optional total, two blanks and a cut. param.IsShowPrice switches between a priced
 * and an unpriced layout, each 32 columns wide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace AlsaTec
{
    public class ConfirmWXOrderDan58 : ConfirmWXOrderDan
    {
        /// <summary>
        /// Both constructors set paperType in their bodies, after the base constructor has run, so
        /// this value is the one generate and the inherited helpers see.
        /// </summary>
        public ConfirmWXOrderDan58()
        {
            this.paperType = E_PaperType.五十八毫米;
        }

        public ConfirmWXOrderDan58(IDbCommand cmd)
            : base(cmd)
        {
            this.paperType = E_PaperType.五十八毫米;
        }

        /// <summary>
        /// Every key except ParentID is read with the indexer, so a row lacking one, such as
        /// UnitName or DishZheKouMoney, throws KeyNotFoundException and no slip is returned.
        /// </summary>
        public override string generate(string uid)
        {
            Dictionary<string, object> data = this.getDetail(uid);

            var OrderInfo = data["OrderInfo"] as Dictionary<string, object>;

            var OrderZhuoTai = data["OrderZhuoTai"] as Dictionary<string, object>;

            var OrderZhuoTaiDish = data["OrderZhuoTaiDish"] as List<Dictionary<string, object>>;

            var OrderPackageDishDetail = data["OrderPackageDishDetail"] as List<Dictionary<string, object>>;

            // A missing order or OrderZhuoTai record, or one whose type fails the as cast, yields
            // an empty string rather than a partial slip.
            if (object.Equals(OrderInfo, null) || object.Equals(OrderZhuoTai, null))
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();

            string storeName = Common.getStoreName().Trim();
            // The store name and the 待确认订单 heading print only together: a blank or whitespace-only
            // name drops both, while the table name below always prints.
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
            // Replace turns every T into a space, so an ISO-style timestamp reads as date, blank,
            // time.
            sb.Append(getPrintLine("下单时间:" + OrderZhuoTai["AddTime"].ToString().Replace("T", " "), 0, 0));
            sb.Append(getPrintLine("打印时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 0, 0));
            sb.Append(this.printSeparatedLine());
            
            if (this.param.IsShowPrice)
            {
                sb.Append(getPrintLine("品名                 数量   金额", 0, 0));
                sb.Append(this.printSeparatedLine());
            }
            

            decimal totalDishMoney = 0m;
            for (int i = 0; i < OrderZhuoTaiDish.Count; ++i)
            {
                Dictionary<string, object> orderZhuoTaiDish = OrderZhuoTaiDish[i];
                // A non-empty ParentID marks a child row, which is skipped before totalling and
                // printing. Rows without the key, or with a null or blank value, are top-level.
                if (orderZhuoTaiDish.ContainsKey("ParentID") && !object.Equals(orderZhuoTaiDish["ParentID"], null) && !string.IsNullOrEmpty(orderZhuoTaiDish["ParentID"].ToString().Trim()))
                {
                    continue;
                }

                // decimal.Parse follows the current culture and throws on non-numeric text, which
                // aborts the whole slip; only top-level rows reach this sum.
                totalDishMoney += decimal.Parse(orderZhuoTaiDish["DishTotalMoney"].ToString());

                // Prefixes are added outward, so a row whose IsPackage and IsTeJia convert to true
                // and whose DishZheKouMoney is positive reads ↓(特)(套)Name; non-blank ZuoFaNames
                // and KouWeiNames are then appended after commas.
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
                // Priced rows use 18 name, 7 quantity and 7 amount columns, 32 in all; unpriced
                // rows use 24 plus 8, also 32.
                if (this.param.IsShowPrice)
                {
                    // A name wider than the column prints on its own line, and the numbers follow
                    // on a line led by 18 blank columns so they stay under their headings.
                    if (this.getStrLength(dishName, 1) <= 18)
                    {
                        string line = this.fixStringLength(dishName, 18, 0)
                            + this.fixLeftStringLength(this.getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()), orderZhuoTaiDish["UnitName"].ToString()) + orderZhuoTaiDish["UnitName"].ToString(), 7, 0)
                            + this.fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDish["DishTotalMoney"].ToString())), 7, 0);

                        sb.Append(getPrintLine(line, 0, 0));
                    }
                    else
                    {
                        sb.Append(getPrintLine(dishName, 0, 0));
                        string line = this.fixStringLength(" ", 18, 0)
                            + this.fixLeftStringLength(this.getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()), orderZhuoTaiDish["UnitName"].ToString()) + orderZhuoTaiDish["UnitName"].ToString(), 7, 0)
                            + this.fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDish["DishTotalMoney"].ToString())), 7, 0);

                        sb.Append(getPrintLine(line, 0, 0));
                    }
                }
                else
                {
                    if (this.getStrLength(dishName, 1) <= 24)
                    {
                        string line = this.fixStringLength(dishName, 24, 0)
                            + this.fixLeftStringLength(this.getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()), orderZhuoTaiDish["UnitName"].ToString()) + orderZhuoTaiDish["UnitName"].ToString(), 8, 0);

                        sb.Append(getPrintLine(line, 0, 0));
                    }
                    else
                    {
                        sb.Append(getPrintLine(dishName, 0, 0));
                        string line = this.fixStringLength(" ", 24, 0)
                            + this.fixLeftStringLength(this.getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()), orderZhuoTaiDish["UnitName"].ToString()) + orderZhuoTaiDish["UnitName"].ToString(), 8, 0);
                        sb.Append(getPrintLine(line, 0, 0));
                    }
                }
                string Memo6 = "";
                if (!object.Equals(orderZhuoTaiDish["Memo6"], null) && !string.IsNullOrEmpty(orderZhuoTaiDish["Memo6"].ToString().Trim()))
                    Memo6 = orderZhuoTaiDish["Memo6"].ToString().Trim();

                if(!string.IsNullOrEmpty(Memo6))
                {
                    // Empty entries are dropped, so a Memo6 of "a,,b" prints two (配) lines, and
                    // one made only of commas prints none.
                    string[] Memo6Array = Memo6.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var Memo6One in Memo6Array)
                    {
                        sb.Append(getPrintLine("(配)" + Memo6One, 0, 0));
                    }
                }
               
                if (Convert.ToBoolean(orderZhuoTaiDish["IsPackage"]))
                {
                    // Package items carry no amount. Their name column is 18 wide with prices and
                    // 20 without, and their quantity column is 7 or 8.
                    int lineLength = this.param.IsShowPrice ? 18 : 20;
                    int lastLength = this.param.IsShowPrice ? 7 : 8;

                    // A detail belongs to this row when its trimmed OrderZhuoTaiDishID equals the
                    // row's trimmed UID; no match prints no items.
                    List<Dictionary<string, object>> orderPackageDishDetail = OrderPackageDishDetail.Where(p => p["OrderZhuoTaiDishID"].ToString().Trim().Equals(orderZhuoTaiDish["UID"].ToString().Trim())).ToList<Dictionary<string, object>>();

                    for (int c = 0; c < orderPackageDishDetail.Count; c++)
                    {
                        Dictionary<string, object> packageDish = orderPackageDishDetail[c];
                        // Items get a * prefix. An item wider than lineLength prints alone, and
                        // its quantity follows on a line that starts with * padded to lineLength.
                        if (this.getStrLength("*" + packageDish["DishName"].ToString().Trim()) <= lineLength)
                            sb.Append(getPrintLine(fixStringLength("*" + packageDish["DishName"].ToString().Trim(), lineLength) + this.fixLeftStringLength(this.getUnitFormatter(decimal.Parse(packageDish["DishNum"].ToString().Trim()), packageDish["UnitName"].ToString()) + packageDish["UnitName"], lastLength, 0), 0, 0));
                        else
                        {
                            sb.Append(getPrintLine("*" + packageDish["DishName"].ToString().Trim(), 0, 0));
                            sb.Append(getPrintLine(fixStringLength("*", lineLength) + this.fixLeftStringLength(this.getUnitFormatter(decimal.Parse(packageDish["DishNum"].ToString().Trim()), packageDish["UnitName"].ToString()) + packageDish["UnitName"], lastLength, 0), 0, 0));
                        }
                    }
                }                
            }
            sb.Append(this.printSeparatedLine());

            // The total uses decimal's default ToString, so its scale follows the summed values:
            // 12.50 plus 8 prints as 20.50.
            if (this.param.IsShowPrice)
                sb.Append(getPrintLine("本次点菜合计:" + totalDishMoney.ToString(), 2, 1));

            // Two blank lines come before printCutPage, which is the last output of the slip.
            sb.Append(this.printBlank());
            
            sb.Append(this.printBlank());
            sb.Append(this.printCutPage());

            return sb.ToString();
        }
    }
}
