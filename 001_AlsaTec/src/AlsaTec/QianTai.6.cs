/*
 * Builds SQL that spreads order-level amounts over the dishes of an order and over the detail rows
 * of package dishes, checks user rights, and posts member points once an order is finished.
 * getTaoCanFenTanSql adjusts each package's detail rows so their paid money matches the package,
 * then hands them to fenTanTaoCanFeiShiShou. That method splits the details into two groups by the
 * first BaseFeiShiShouFenTan row and passes one group to fenTanOrderPackageDishes.
 * handleOrderFenTan does the same kind of split for top-level OrderZhuoTaiDish rows through
 * fenTanOrderDishes, and then executes the batch. HandleAfterFinishOrder posts points through the
 * postJiFen overloads and queues the remaining finish steps on the thread pool.
 */
using AlsaTec.Interface;
using Com.Dalvedex.Data;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Threading;


namespace AlsaTec
{
    public partial class QianTai
    {
        /// <summary>
        /// Only builds UPDATE statements; cmd is used for reads and nothing is executed here. The
        /// caller must run the returned list. Each package row of the order (IsPackage = 1) is
        /// handled on its own, and its detail statements come before the ones that
        /// fenTanTaoCanFeiShiShou adds for the same package.
        /// </summary>
        protected static List<string> getTaoCanFenTanSql(IDbCommand cmd,string orderid)
        {
            #region
            List<string> sql = new List<string>();
            string strSql = "SELECT * FROM OrderZhuoTaiDish WHERE OrderID = '" + orderid + "' AND IsPackage = 1";
            DataTable dt = JavaScriptInterop.Instance.executeQuerySpecial(cmd, strSql, null);
            List<Dictionary<string, object>> taoCans = Common.ToDictionaryList(dt);
            // Taken once before the loop, so every statement in the returned list carries the same
            // UpdateTime.
            string updateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            for (int i = 0; i < taoCans.Count; i++)
            {
                Dictionary<string, object> taocan = taoCans[i];
                // The values are parsed from their string form, so a DBNull column gives an empty
                // string, and decimal.Parse throws FormatException on it.
                decimal taocanPaidMoney = decimal.Parse(taocan["DishPaidMoney"].ToString());
                decimal taocanTotalMoney = decimal.Parse(taocan["DishTotalMoney"].ToString());
                string strSqlDetail = "SELECT * FROM OrderPackageDishDetail WHERE OrderZhuoTaiDishID = '"+taocan["UID"] + "'";
                dt = JavaScriptInterop.Instance.executeQuerySpecial(cmd,strSqlDetail, null);
                List<Dictionary<string, object>> taoCanDishes = Common.ToDictionaryList(dt);
                // A package with no detail rows produces no statements, and fenTanTaoCanFeiShiShou
                // is not called for it.
                if (taoCanDishes.Count <=0)
                {
                    continue;
                }

                 strSqlDetail = "SELECT sum(DishPaidMoney) as sum FROM OrderPackageDishDetail WHERE OrderZhuoTaiDishID = '" + taocan["UID"] + "'";
                dt =JavaScriptInterop.Instance.executeQuerySpecial(cmd, strSqlDetail, null);
                // The aggregate query always returns one row. It is read by index because the
                // check above guarantees the package has details.
                decimal total = decimal.Parse( Common.ToDictionaryList(dt)[0]["sum"].ToString());
                // The package's paid money minus its details' paid total. It is positive when the
                // details fall short and negative when they exceed it.
                decimal zhenshoumoney = taocanPaidMoney - total;

                // With no difference, this package is skipped entirely, including the
                // fenTanTaoCanFeiShiShou step.
                if (zhenshoumoney == decimal.Zero)
                {
                    continue;
                }
                // Running totals of the shares given to every detail except the last one. The last
                // detail takes the remainder so that the pieces add up exactly.
                decimal zhenshoumoney_TaoCanFanTanSum = 0;
                decimal taocanPaidMoney_TaoCanFanTan = 0;
                decimal taocanTotalMoney_TaoCanFanTanSum = 0;
                decimal taocanTotalMoney_TaoCanFanTan = 0;
                for (int j = 0; j < taoCanDishes.Count; j++)
                {
                    Dictionary<string, object> item = taoCanDishes[j];
                    decimal zhenshoumoney_TaoCanFanTan = 0;
                    // The last detail receives zhenshoumoney minus the shares already handed out,
                    // and taocanTotalMoney minus the totals already handed out. Formatting the
                    // earlier shares therefore never leaves the sums off.
                    if (j == taoCanDishes.Count - 1)
                    {
                        zhenshoumoney_TaoCanFanTan = zhenshoumoney - zhenshoumoney_TaoCanFanTanSum;
                        taocanPaidMoney_TaoCanFanTan = decimal.Parse(item["DishPaidMoney"].ToString()) + zhenshoumoney_TaoCanFanTan;
                        taocanTotalMoney_TaoCanFanTan = taocanTotalMoney - taocanTotalMoney_TaoCanFanTanSum;
                    }
                    else
                    {
                        // If the details' paid total is zero, a ratio would divide by zero, so
                        // each non-last detail gets an equal part instead: the amount divided by
                        // the detail count.
                        if (total == decimal.Zero)
                        {
                            zhenshoumoney_TaoCanFanTan = decimal.Parse(Common.decimalFormatter(zhenshoumoney / taoCanDishes.Count));
                            taocanTotalMoney_TaoCanFanTan = decimal.Parse(Common.decimalFormatter(taocanTotalMoney / taoCanDishes.Count));
                        }
                        else
                        {
                            // Example: the details are paid 60 and 40 (total 100) and the package
                            // is paid 110, so zhenshoumoney is 10. The first detail has ratio 0.6,
                            // takes a share of 6 and becomes 66. The last detail takes 10 − 6 = 4
                            // and becomes 44.
                            decimal ratio = decimal.Parse(item["DishPaidMoney"].ToString()) / total;
                            zhenshoumoney_TaoCanFanTan = decimal.Parse(Common.decimalFormatter( ratio * zhenshoumoney ));
                            taocanTotalMoney_TaoCanFanTan = decimal.Parse(Common.decimalFormatter(ratio * taocanTotalMoney));
                        }
                        taocanTotalMoney_TaoCanFanTanSum += taocanTotalMoney_TaoCanFanTan;
                        zhenshoumoney_TaoCanFanTanSum += zhenshoumoney_TaoCanFanTan;
                        taocanPaidMoney_TaoCanFanTan = decimal.Parse(item["DishPaidMoney"].ToString()) + zhenshoumoney_TaoCanFanTan;
                    }
                    // The in-memory detail rows are overwritten, so fenTanTaoCanFeiShiShou works
                    // with the adjusted DishPaidMoney rather than the stored one.
                    item["DishTotalMoney"] = taocanTotalMoney_TaoCanFanTan;
                    item["DishPaidMoney"] = taocanPaidMoney_TaoCanFanTan;
                    // The detail's share of the difference is also written to DishZheKouMoney.
                    string itemSql = "UPDATE OrderPackageDishDetail SET DishTotalMoney=" + taocanTotalMoney_TaoCanFanTan.ToString() + ",DishPaidMoney = " + taocanPaidMoney_TaoCanFanTan.ToString() + ",DishZheKouMoney = " + zhenshoumoney_TaoCanFanTan.ToString() + ",UpdateTime='" + updateTime + "' WHERE UID = '" + item["UID"] + "'";
                    sql.Add(itemSql);
                }

                List<string> fssitemSqls = fenTanTaoCanFeiShiShou(taocan, taoCanDishes);
                for (int j = 0; j < fssitemSqls.Count; j++)
                {
                    sql.Add(fssitemSqls[j]);
                }
            }
            return sql;
            #endregion
        }

        /// <summary>
        /// taocan is the package row as it was read, and taoCanDishes holds its detail rows with
        /// the adjusted paid money. The method returns UPDATE statements that set
        /// FenTanDishPaidMoney and FenTanDishPrice on every detail row.
        /// </summary>
        protected static List<string> fenTanTaoCanFeiShiShou(Dictionary<string, object> taocan, List<Dictionary<string, object>> taoCanDishes)
        {
            List<string> strReturn = new List<string>();
            // Example: the package is paid 100 and its FenTanDishPaidMoney is 80, so 20 has to be
            // taken from the details.
            decimal taocanNeedFenTanMoney = decimal.Parse(taocan["DishPaidMoney"].ToString()) - decimal.Parse(taocan["FenTanDishPaidMoney"].ToString());
            // A gap under 0.0001 counts as zero. Each detail then copies its own paid money, and
            // its price is paid money per unit (paid 30 for 2 units gives 15), or DishPrice when
            // DishNum is zero.
            if (Math.Abs(taocanNeedFenTanMoney) < 0.0001M)
            {
                for (int i = 0; i < taoCanDishes.Count; i++)
                {
                    Dictionary<string, object> item = taoCanDishes[i];
                    decimal dishFenTanPaidMoney = decimal.Parse(item["DishPaidMoney"].ToString());
                    decimal dishFenTanPrice = decimal.Parse(item["DishNum"].ToString()) == decimal.Zero ? decimal.Parse(item["DishPrice"].ToString()) : dishFenTanPaidMoney / decimal.Parse(item["DishNum"].ToString());
                    strReturn.Add("UPDATE OrderPackageDishDetail SET FenTanDishPaidMoney=" + Common.decimalMoneyFormatter(dishFenTanPaidMoney) + ",FenTanDishPrice=" + Common.decimalMoneyFormatter(dishFenTanPrice) + " WHERE UID = '" + item["UID"] + "' ");
                }
                return strReturn; //不用折了
            }
            // Reads through DataManager without the caller's cmd, and only the first row of the
            // table is used.
            string strSql = "SELECT * FROM BaseFeiShiShouFenTan";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(strSql, null);
            List<Dictionary<string, object>> needFenTanTaoCanDishes = new List<Dictionary<string, object>>();//折的餐品，
            List<Dictionary<string, object>> noNeedFenTanTaoCanDishes = new List<Dictionary<string, object>>();

            if (dt.Rows.Count > 0)
            {
                DataRow drf = dt.Rows[0];
                for (int i = 0; i < taoCanDishes.Count; i++)
                {
                    Dictionary<string, object> item = taoCanDishes[i];
                    // A detail goes into the need group when exactly one of two tests holds: its
                    // DishTypeID occurs in CaipinTypeIds, or its DishID occurs in CaipinIds. Both
                    // tests are plain substring Contains on the stored strings.
                    if (
                        (drf["CaipinTypeIds"].ToString().Contains(item["DishTypeID"].ToString()) && !drf["CaipinIds"].ToString().Contains(item["DishID"].ToString()))
                        || (!drf["CaipinTypeIds"].ToString().Contains(item["DishTypeID"].ToString()) && drf["CaipinIds"].ToString().Contains(item["DishID"].ToString()))
                       )
                    {
                        needFenTanTaoCanDishes.Add(item);
                    }
                    else
                        noNeedFenTanTaoCanDishes.Add(item);
                }
            }
            else
            {
                // Without a rule row, every detail belongs to the need group and the other list
                // stays empty.
                needFenTanTaoCanDishes = taoCanDishes;
            }

            //首先将不要折的菜设为不折
            decimal totalPaidMoney = 0;
            // totalPaidMoney is the paid total of the need group only.
            for (int i = 0; i < needFenTanTaoCanDishes.Count; i++)
            {
                Dictionary<string, object> item = needFenTanTaoCanDishes[i];
                totalPaidMoney += decimal.Parse(item["DishPaidMoney"].ToString());
            }
            // If the gap covers the whole need group, or that group is empty, the whole group is
            // set to zero. The rest of the gap goes to the other group, which shares the package's
            // FenTanDishPaidMoney. Example: a gap of 50 against a group paid 30 sends needZhe 20
            // onward.
            if (taocanNeedFenTanMoney >= totalPaidMoney || needFenTanTaoCanDishes.Count == 0)
            {
                for (int i = 0; i < needFenTanTaoCanDishes.Count; i++)
                {
                    Dictionary<string, object> item = needFenTanTaoCanDishes[i];
                    strReturn.Add("UPDATE OrderPackageDishDetail SET FenTanDishPaidMoney=0,FenTanDishPrice=0 WHERE UID = '" + item["UID"] + "'");
                }

                decimal needZhe = taocanNeedFenTanMoney - totalPaidMoney;
                List<string> strReturnChild = fenTanOrderPackageDishes(noNeedFenTanTaoCanDishes, needZhe, decimal.Parse( taocan["FenTanDishPaidMoney"].ToString()));
                for (int i = 0; i < strReturnChild.Count; i++)
                    strReturn.Add(strReturnChild[i]);
            }
            else
            {
                // Otherwise the other group keeps its own paid money and price. Its total is taken
                // out of the package's FenTanDishPaidMoney, and the need group shares what is
                // left. Example: 80 − 30 leaves 50 to share.
                decimal totalWithouPaidMoney = 0;
                for (int i = 0; i < noNeedFenTanTaoCanDishes.Count; i++)
                {
                    Dictionary<string, object> item = noNeedFenTanTaoCanDishes[i];
                    decimal dishFenTanPaidMoney = decimal.Parse(item["DishPaidMoney"].ToString());
                    decimal dishFenTanPrice = decimal.Parse(item["DishNum"].ToString()) == decimal.Zero ? decimal.Parse(item["DishPrice"].ToString()) : dishFenTanPaidMoney / decimal.Parse(item["DishNum"].ToString());
                    strReturn.Add("UPDATE OrderPackageDishDetail SET FenTanDishPaidMoney=" + Common.decimalMoneyFormatter(dishFenTanPaidMoney) + ",FenTanDishPrice=" + Common.decimalMoneyFormatter(dishFenTanPrice) + " WHERE UID = '" + item["UID"] + "' ");
                    totalWithouPaidMoney += decimal.Parse(item["DishPaidMoney"].ToString());
                }
                List<string> strReturnChild = fenTanOrderPackageDishes(needFenTanTaoCanDishes, taocanNeedFenTanMoney,decimal.Parse(taocan["FenTanDishPaidMoney"].ToString()) - totalWithouPaidMoney);
                for (int i = 0; i < strReturnChild.Count; i++)
                {
                    strReturn.Add(strReturnChild[i]);
                }
            }
            return strReturn;
        }

        /// <summary>
        /// Spreads sumTaoCanFenTanPaidMoney over the dishes in proportion to their DishPaidMoney
        /// and returns UPDATE statements for OrderPackageDishDetail. needFenTanMoney is used only
        /// to decide whether every dish is set to zero instead.
        /// </summary>
        protected static List<string> fenTanOrderPackageDishes(List<Dictionary<string, object>> orderPackageDishes, decimal needFenTanMoney, decimal sumTaoCanFenTanPaidMoney)
        {
            decimal tfaoCanDishesNeedZheMoney = 0;
            for (int j = 0; j < orderPackageDishes.Count; j++)
            {
                Dictionary<string, object> item = orderPackageDishes[j]; //计算组内总折扣
                tfaoCanDishesNeedZheMoney += decimal.Parse(item["DishPaidMoney"].ToString());
            }
            List<string> strReturn = new List<string>();
            // Example: needFenTanMoney 40 against a group paid 30 sets every dish to zero. A group
            // total of 0.001 or less is handled the same way.
            if (needFenTanMoney >= tfaoCanDishesNeedZheMoney || tfaoCanDishesNeedZheMoney <= 0.001M)
            {//不需要折
                for (int i = 0; i < orderPackageDishes.Count; i++)
                {
                    Dictionary<string, object> item = orderPackageDishes[i];
                    strReturn.Add("UPDATE OrderPackageDishDetail SET FenTanDishPaidMoney=0,FenTanDishPrice=0 WHERE UID = '" + item["UID"] + "'");
                }
                return strReturn;
            }

            //重建 orderPackageDishes;
            List<Dictionary<string, object>> noFanZheDishes = new List<Dictionary<string, object>>();

            for (int i = 0; i < orderPackageDishes.Count; i++)
            {
                Dictionary<string, object> item = orderPackageDishes[i];
                // Dishes with a quantity or paid money of about zero get zero values and take no
                // share. The ratio below still divides by the total of the whole group.
                if (Math.Abs(decimal.Parse(item["DishNum"].ToString())) <= 0.001M || Math.Abs(decimal.Parse(item["DishPaidMoney"].ToString())) <= 0.001M)
                {
                    strReturn.Add("UPDATE OrderPackageDishDetail SET FenTanDishPaidMoney=0,FenTanDishPrice=0 WHERE UID = '" + item["UID"] + "'");
                }
                else
                {
                    noFanZheDishes.Add(item);
                }
            }
            decimal totalZheShouShiMoney = 0;
            for (int j = 0; j < noFanZheDishes.Count; j++)
            {
                Dictionary<string, object> dish = noFanZheDishes[j];
                if (Math.Abs(decimal.Parse(dish["DishNum"].ToString())) <= 0.001M || Math.Abs(decimal.Parse(dish["DishPaidMoney"].ToString())) <= 0.001M)
                {
                    continue;
                }
                // Each dish except the last gets budget × (its paid money / group total). The
                // running total is capped at the budget, so once the cap is reached, later dishes
                // get zero.
                if (j != noFanZheDishes.Count - 1)
                {
                    decimal ratio = decimal.Parse(dish["DishPaidMoney"].ToString()) / tfaoCanDishesNeedZheMoney;
                    dish["FenTanDishPaidMoney"] = Common.parseFormattedFloatNum(sumTaoCanFenTanPaidMoney * ratio);
                    // Example: with a budget of 50, a running total of 45 and a computed share of
                    // 8, this dish gets 5 and the running total is set to 50.
                    if (totalZheShouShiMoney + decimal.Parse(dish["FenTanDishPaidMoney"].ToString()) > sumTaoCanFenTanPaidMoney)
                    {
                        dish["FenTanDishPaidMoney"] = Common.parseFormattedFloatNum(sumTaoCanFenTanPaidMoney - totalZheShouShiMoney);
                        totalZheShouShiMoney = sumTaoCanFenTanPaidMoney;
                    }
                    else
                        totalZheShouShiMoney += decimal.Parse(dish["FenTanDishPaidMoney"].ToString());
                }
                else
                    dish["FenTanDishPaidMoney"] = Common.parseFormattedFloatNum(sumTaoCanFenTanPaidMoney - totalZheShouShiMoney);

                // DishNum is not near zero here because of the filter above, so the division is
                // defined. The price is this dish's FenTanDishPaidMoney per unit.
                dish["FenTanDishPrice"] = Common.parseFormattedFloatNum(decimal.Parse(dish["FenTanDishPaidMoney"].ToString()) / decimal.Parse(dish["DishNum"].ToString()));
                // The stored values are inserted through their ToString form, as returned by
                // Common.parseFormattedFloatNum.
                strReturn.Add("UPDATE OrderPackageDishDetail SET FenTanDishPaidMoney=" + dish["FenTanDishPaidMoney"] + ",FenTanDishPrice=" + dish["FenTanDishPrice"] + " WHERE UID = '" + dish["UID"] + "'");
            }
            return strReturn;
        }

        /// <summary>
        /// Returns false when orderInfo is null or the dish lookup returns null. Otherwise the
        /// statements run through cmd in one executeBatch call and its result is returned, or true
        /// when there is nothing to write.
        /// </summary>
        public static bool handleOrderFenTan(IDbCommand cmd, Dictionary<string, object> orderInfo)
        {
            if (Equals(orderInfo, null)) return false;
            string orderID = orderInfo["UID"].ToString();
            // Only top-level dishes are loaded: those whose ParentID is null or empty.
            List<Dictionary<string, object>> dishes = Common.getDataEntityList(cmd, "OrderZhuoTaiDish", "OrderID = '" + orderID + "' AND IFNULL(ParentID,'') = ''");
            if (dishes == null)
                return false;
            // fssMoney is the sum of ShiShouMoney over valid settlement rows whose account has
            // IfShiShou = 0. The next query sums the IfShiShou = 1 rows into jsSumMoney.
            string strSql = "SELECT IFNULL(SUM(OrderJieSuan.ShiShouMoney),0) as fssMoney FROM OrderJieSuan INNER JOIN BaseCaiWuKeMu ON OrderJieSuan.CWKMID = BaseCaiWuKeMu.UID WHERE (OrderJieSuan.IsValid = 1) AND (BaseCaiWuKeMu.IfShiShou = 0) AND(OrderJieSuan.OrderID = '" + orderID + "')";
            DataTable dt = DataManager.Instance.executeQuery(cmd, strSql, null);
            decimal fssMoney = decimal.Parse(dt.Rows[0]["fssMoney"].ToString());
            strSql = "SELECT IFNULL(SUM(OrderJieSuan.ShiShouMoney),0) as ssMoney FROM OrderJieSuan INNER JOIN BaseCaiWuKeMu ON OrderJieSuan.CWKMID = BaseCaiWuKeMu.UID WHERE (OrderJieSuan.IsValid = 1) AND (BaseCaiWuKeMu.IfShiShou = 1) AND(OrderJieSuan.OrderID = '" + orderID + "')";
            dt = DataManager.Instance.executeQuery(cmd, strSql, null);
            decimal jsSumMoney = decimal.Parse(dt.Rows[0]["ssMoney"].ToString());
            // The amount to spread is OrderYouMianMoney plus OrderMoLingMoney plus fssMoney, and
            // jsSumMoney is what the dishes share.
            decimal totalNeedZheSouShiMoney = decimal.Parse(orderInfo["OrderYouMianMoney"].ToString()) + decimal.Parse(orderInfo["OrderMoLingMoney"].ToString()) + fssMoney;
            totalNeedZheSouShiMoney = Common.parseFormattedFloatNum( totalNeedZheSouShiMoney );
            List<string> sql = new List<string>();
            // With nothing to spread, every dish copies its own DishPaidMoney and DishPrice into
            // the FenTan columns, and the order total is then recomputed.
            if (Math.Abs(totalNeedZheSouShiMoney) <= 0.0001M)
            {
                for (int i = 0; i < dishes.Count; i++)
                {
                    Dictionary<string, object> dish = dishes[i];
                    sql.Add("UPDATE OrderZhuoTaiDish SET FenTanDishPaidMoney=DishPaidMoney,FenTanDishPrice=DishPrice WHERE UID = '" + dish["UID"] + "'");
                }
                if (sql.Count>0)
                {
                    // Added last, so it sums FenTanDishPaidMoney after the dish updates in the
                    // same batch. The subquery covers every OrderZhuoTaiDish row of the order, not
                    // only the top-level ones.
                    string updateOrderShiFenTan = "UPDATE OrderInfo SET OrderFenTanShiShouMoney=IFNULL((SELECT SUM(FenTanDishPaidMoney) FROM OrderZhuoTaiDish WHERE OrderZhuoTaiDish.OrderID=OrderInfo.UID),0) WHERE UID='" + orderID + "'";
                    sql.Add(updateOrderShiFenTan);
                    return DataManager.Instance.executeBatch(cmd, sql);
                }
                else
                    return true;                
            }

            strSql = "SELECT * FROM BaseFeiShiShouFenTan";
            DataTable dtzk = DataManager.Instance.executeQuery(cmd, strSql, null);
            List<Dictionary<string, object>> needFenTanDishes = new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> noNeedFenTanDishes = new List<Dictionary<string, object>>();

            // Same exactly-one-of-two rule as for package details. In addition, a dish with paid
            // money of 0.001 or less always goes to the other group.
            if (dtzk.Rows.Count > 0)
            {
                DataRow drzk = dtzk.Rows[0];
                for (int i = 0; i < dishes.Count; i++)
                {
                    Dictionary<string, object> item = dishes[i];
                    if (
                        (
                        (drzk["CaipinTypeIds"].ToString().Contains(item["DishTypeID"].ToString()) && !drzk["CaipinIds"].ToString().Contains(item["DishID"].ToString()))
                        || (!drzk["CaipinTypeIds"].ToString().Contains(item["DishTypeID"].ToString()) && drzk["CaipinIds"].ToString().Contains(item["DishID"].ToString()))
                        )
                        && Math.Abs(decimal.Parse(item["DishPaidMoney"].ToString())) > 0.001M
                       )
                    {
                        needFenTanDishes.Add(item);
                    }
                    else
                        noNeedFenTanDishes.Add(item);
                }
            }
            else
            {
                // Without a rule row, every dish is in the need group, even those with zero paid
                // money.
                needFenTanDishes = dishes;
            }

            //首先将不要折的菜设为不折
            decimal totalPaidMoney = 0;
            for (int i = 0; i < needFenTanDishes.Count; i++)
            {
                Dictionary<string, object> item = needFenTanDishes[i];
                totalPaidMoney += decimal.Parse(item["DishPaidMoney"].ToString());
            }
            totalPaidMoney =Common.parseFormattedFloatNum( totalPaidMoney);
            // Example: spreading 50 against a need group paid 30 sets that group to zero, and
            // fenTanOrderDishes then gets 20 for the other group, which shares jsSumMoney.
            if (totalNeedZheSouShiMoney >= totalPaidMoney || needFenTanDishes.Count == 0)
            {
                for (int i = 0; i < needFenTanDishes.Count; i++)
                {
                    Dictionary<string, object> item = needFenTanDishes[i];
                    sql.Add("UPDATE OrderZhuoTaiDish SET FenTanDishPaidMoney=0,FenTanDishPrice=0 WHERE UID = '" + item["UID"] + "'");
                }

                decimal needFenTanMoney = Common.parseFormattedFloatNum(totalNeedZheSouShiMoney - totalPaidMoney);
                List<string> strReturnChild = fenTanOrderDishes(noNeedFenTanDishes, needFenTanMoney, jsSumMoney);
                for (int i = 0; i < strReturnChild.Count; i++)
                    sql.Add(strReturnChild[i]);
            }
            else
            {
                // The other group keeps its paid money and DishPrice, its total is taken out of
                // jsSumMoney, and the need group shares what is left.
                decimal totalWithouPaidMoney = 0;
                for (int i = 0; i < noNeedFenTanDishes.Count; i++)
                {
                    Dictionary<string, object> item = noNeedFenTanDishes[i];                   
                    sql.Add("UPDATE OrderZhuoTaiDish SET FenTanDishPaidMoney=DishPaidMoney,FenTanDishPrice=DishPrice WHERE UID = '" + item["UID"] + "'");
                    totalWithouPaidMoney += decimal.Parse(item["DishPaidMoney"].ToString());
                }
                totalWithouPaidMoney = Common.parseFormattedFloatNum(totalWithouPaidMoney);
                List<string> strReturnChild = fenTanOrderDishes(needFenTanDishes, totalNeedZheSouShiMoney, jsSumMoney - totalWithouPaidMoney);
                for (int i = 0; i < strReturnChild.Count; i++)
                {
                    sql.Add(strReturnChild[i]);
                }
            }
            if (sql.Count>0)            
            {
                string updateOrderShiFenTan = "UPDATE OrderInfo SET OrderFenTanShiShouMoney=IFNULL((SELECT SUM(FenTanDishPaidMoney) FROM OrderZhuoTaiDish WHERE OrderZhuoTaiDish.OrderID=OrderInfo.UID),0) WHERE UID='" + orderID + "'";
                sql.Add(updateOrderShiFenTan);
                return DataManager.Instance.executeBatch(cmd, sql);
            }
            else
                return true;            
        }

        /// <summary>
        /// Spreads jsSumMoney over orderDishes in proportion to their DishPaidMoney and returns
        /// OrderZhuoTaiDish UPDATE statements. needFenTanMoney only decides whether every dish is
        /// set to zero instead.
        /// </summary>
        public static List<string> fenTanOrderDishes(List<Dictionary<string, object>> orderDishes, decimal needFenTanMoney, decimal jsSumMoney)
        {
            decimal totalNeedFenTanMoney = 0;
            for (int j = 0; j < orderDishes.Count; j++)
            {
                Dictionary<string, object> item = orderDishes[j]; //计算组内总折扣
                totalNeedFenTanMoney += decimal.Parse(item["DishPaidMoney"].ToString());
            }
            totalNeedFenTanMoney = Common.parseFormattedFloatNum(totalNeedFenTanMoney);
            List<string> strReturn = new List<string>();
            // The zero test is exact here, after formatting, unlike the 0.001 threshold in
            // fenTanOrderPackageDishes.
            if (needFenTanMoney >= totalNeedFenTanMoney || totalNeedFenTanMoney == decimal.Zero)
            {//不需要折
                for (int i = 0; i < orderDishes.Count; i++)
                {
                    Dictionary<string, object> item = orderDishes[i];
                    strReturn.Add("UPDATE OrderZhuoTaiDish SET FenTanDishPaidMoney=0,FenTanDishPrice=0 WHERE UID = '" + item["UID"] + "'");
                }
                return strReturn;
            }

            //重建 orderPackageDishes;
            List<Dictionary<string, object>> needFenTanDishes = new List<Dictionary<string, object>>();

            for (int i = 0; i < orderDishes.Count; i++)
            {
                Dictionary<string, object> item = orderDishes[i];
                // Dishes with a quantity of about zero get zero values. Unlike the package
                // version, zero paid money does not exclude a dish, because the rule split in
                // handleOrderFenTan already keeps those out of the need group.
                if (Math.Abs(decimal.Parse(item["DishNum"].ToString())) <= 0.001M)
                    strReturn.Add("UPDATE OrderZhuoTaiDish SET FenTanDishPaidMoney=0,FenTanDishPrice=0 WHERE UID = '" + item["UID"] + "'");
                else
                    needFenTanDishes.Add(item);
            }
            decimal totalFenTanMoney = 0;
            decimal fenTanPaidSum = 0;
            //最终计算出来这个DISH需折掉多少钱
            for (int j = 0; j < needFenTanDishes.Count; j++)
            {
                Dictionary<string, object> dish = needFenTanDishes[j];
                if (Math.Abs(decimal.Parse(dish["DishNum"].ToString())) <= 0.001M)
                {
                    strReturn.Add("UPDATE OrderZhuoTaiDish SET FenTanDishPaidMoney=0,FenTanDishPrice=DishPrice WHERE UID = '" + dish["UID"] + "'");
                }
                else
                {
                    decimal dishFenXiaoMoney = 0;
                    if (j != needFenTanDishes.Count - 1)
                    {
                        decimal ratio = decimal.Parse(dish["DishPaidMoney"].ToString()) / totalNeedFenTanMoney;
                        // The cumulative ratio is capped at 1. Once it reaches 1, the next
                        // non-last dish gets the part left below 1, and those after it get ratio
                        // 0.
                        if (totalFenTanMoney + ratio > decimal.One)
                        {
                            ratio = decimal.One - totalFenTanMoney;
                            totalFenTanMoney = decimal.One;
                        }
                        else
                            totalFenTanMoney += ratio;
                        // Example: dishes paid 50 and 50 with jsSumMoney 90. The first dish has
                        // ratio 0.5 and gets 45, and the last gets 90 − 45 = 45.
                        dishFenXiaoMoney = Common.parseFormattedFloatNum(jsSumMoney * ratio);
                        // The running sum is held at jsSumMoney once adding this share would pass
                        // it. The last dish's remainder is taken from this sum.
                        if (fenTanPaidSum + dishFenXiaoMoney > jsSumMoney)
                            fenTanPaidSum = jsSumMoney;
                        else
                            fenTanPaidSum += dishFenXiaoMoney;
                    }
                    else
                        dishFenXiaoMoney = jsSumMoney - fenTanPaidSum;                    
                    // DishZuoFaMoney is taken off before dividing by the quantity. Example: 45
                    // minus 5 over 2 units gives a FenTanDishPrice of 20.
                    decimal dishFenTanPrice = Common.parseFormattedFloatNum((dishFenXiaoMoney - decimal.Parse(dish["DishZuoFaMoney"].ToString())) / decimal.Parse(dish["DishNum"].ToString()));
                    strReturn.Add("UPDATE OrderZhuoTaiDish SET FenTanDishPaidMoney=" + dishFenXiaoMoney+ ",FenTanDishPrice=" + dishFenTanPrice + " WHERE UID = '" + dish["UID"] + "'");
                }
            }
            return strReturn;
        }

        /// <summary>
        /// 判断当前用户是否具有某权限
        /// </summary>
        /// <param name="user"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool hasRight(Dictionary<string, object> user, E_SYSTEM_RIGHT right)
        {
            // A null user has no rights, and IsManager grants every right without any query.
            // Otherwise StoreID must parse as an int, or int.Parse throws.
            if (user == null)
                return false;

            if (Common.convertToBool(user["IsManager"]))
                return true;
            else
                return hasRight(user["UID"].ToString(), int.Parse(user["StoreID"].ToString()), right);
        }

        /// <summary>
        /// Three checks run in order, and the first positive one returns true: a SysGroupUser
        /// manager row, then a role of this store whose RightIds lists the right, then a
        /// BaseUserRight row for the right.
        /// </summary>
        public static bool hasRight(string userUID, int storeID, E_SYSTEM_RIGHT right)
        {
            #region 执行查询
            string strSql = "SELECT  *  FROM  SysGroupUser WHERE UID = '" + userUID + "' AND IsManager = 1";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(strSql, null);
            if (!Equals(dt, null) && dt.Rows.Count > 0)
                return true;

            // The LIKE clause is only a rough filter on substrings. The exact test follows on each
            // returned row.
            strSql = "SELECT * FROM BaseUserJueSe INNER JOIN BaseJueSe ON BaseUserJueSe.JueSeUID = BaseJueSe.UID WHERE BaseUserJueSe.UserID = '" + userUID + "' AND BaseUserJueSe.StoreID = " + storeID.ToString() + " AND BaseJueSe.RightIds like '%" + ((int)right).ToString() + "%'";
            DataTable dtJS = DataManager.Instance.executeQueryReturnTable(strSql, null);
            foreach (DataRow dr in dtJS.Rows)
            {
                // A comma is put in front of the list, and the id must be followed by a comma.
                // Example: RightIds "3,12," matches right 12, but "3,12" does not.
                if (("," + dr["RightIds"]?.ToString()).Contains("," + ((int)right).ToString() + ","))
                    return true;
            }
            // Only rights of RightType 20 or 5 are considered. With no row the result is false;
            // otherwise the IsAllow value of the first row decides.
            strSql = "SELECT BaseUserRight.UID, BaseUserRight.StoreID, BaseUserRight.RightID, BaseUserRight.UserID, BaseUserRight.IsAllow, BaseUserRight.AddTime,BaseUserRight.AddUser, BaseUserRight.UpdateTime, BaseUserRight.UpdateUser, SysRight.RightName FROM  BaseUserRight INNER JOIN SysRight ON BaseUserRight.RightID = SysRight.RightID WHERE SysRight.RightID = '" + ((int)right).ToString() + "' AND BaseUserRight.UserID = '" + userUID + "' AND (SysRight.RightType = 20 OR SysRight.RightType = 5)";
            DataTable dtUserRight = DataManager.Instance.executeQueryReturnTable(strSql, null);
            if (dtUserRight.Rows.Count <=0)
                return false;
            return Common.convertToBool(dtUserRight.Rows[0]["IsAllow"]);
            #endregion
        }

        //参数是订单ID 
        public static void postJiFen(object param)
        {
            // param may be any object with OrderID and CallBack properties, read by reflection. A
            // missing property leaves its value empty, but a null param or a null property value
            // throws.
            string orderID = "";

            Type t = param.GetType();
            PropertyInfo pi = t.GetProperty("OrderID");
            if (pi != null)
                orderID= pi.GetValue(param, null).ToString();
            string msg = "";
            string callBack = "";
            PropertyInfo pi2 = t.GetProperty("CallBack");
            if (pi2 != null)
                callBack = pi2.GetValue(param, null).ToString();

            // On failure the reason is both shown and logged. The callback still runs afterwards
            // either way, with the order id passed as a string argument.
            if (!postJiFen(orderID.ToString(), out msg))
            {
                JavaScriptInterop.Instance.showMsg("订单积分不成功，原因：\r\n" + msg);
                Log.WriteLog("订单积分不成功，原因：\r\n" + msg);
            }
            if (!string.IsNullOrEmpty(callBack))
                JavaScriptInterop.Instance.LoadUrlSpecialType(E_TAB_TYPE.营业, "javascript:" + callBack + "(\"" + orderID + "\")");
        }

        /// <summary>
        /// 订单最终确认处理
        /// </summary>
        /// <param name="orderID"></param>
        public static void HandleAfterFinishOrder(string orderID,bool syncJiFen=true)
        {
            // Loads the history order through getHisOrderInfo and does nothing when no entity
            // results.
            HisOrderInfo hisOrderInfo = EntityTool.ToEntity<HisOrderInfo>(getHisOrderInfo(orderID));
            if (Equals(null, hisOrderInfo))
                return;

            HandleAfterFinishOrder(hisOrderInfo,syncJiFen);
        }

        public static void HandleAfterFinishOrder(HisOrderInfo hisOrderInfo, bool syncJiFen = true)
        {
            #region 如果是会员卡支付，则执行积分操作
            // When syncJiFen is true, points are posted on the caller's thread before anything is
            // queued. When it is false, posting moves to the start of the work item.
            if(syncJiFen)
            {
                postJiFen(hisOrderInfo.UID);
            }
            #endregion
            // The caller does not wait for the queued steps. They run one after another on a pool
            // thread, and nothing here catches an exception thrown inside them, so a failure stops
            // the steps after it.
            ThreadPool.QueueUserWorkItem(new WaitCallback(
                o=> {
                    if (!syncJiFen)
                    {
                        postJiFen(hisOrderInfo.UID);
                    }
                    #region 处理预订在外接口
                    // The upload is skipped when PreordainID is null or whitespace, and the id is
                    // trimmed before it is passed on.
                    if (!string.IsNullOrWhiteSpace(hisOrderInfo.PreordainID))
                        new UploadClass().uploadPreorder(hisOrderInfo.PreordainID.Trim());
                    #endregion
                    #region 清除外接口消费订单    阿里 美团外卖
                    UploadDeskState.getInstance().uploadClear(hisOrderInfo.UID);
                    #endregion

                    #region 看看口碑第三方支付订单是否也要同步，现在口碑生活订单在美食订单后支付，但是没有执行该方法
                    KouBeiAfterPayManager.Instance.JudgeAndSyncOrder(hisOrderInfo.UID,true);
                    #endregion
                    #region 如设置上报排队，则调用提醒接口小程序
                    // The config value is compared as the string "1", and it defaults to "0".
                    if (Equals(Common.getSystemConfig("IsUploadCallNumInfo", "0"), "1"))
                        AlsaTec.Interface.MobileCallNumberInterface.InformMiniProgram();
                    #endregion  
                    #region 处理活动赠券申请
                    Activity.Instance.ApplyZengQuanActivity(hisOrderInfo);
                    #endregion
                    OverWriteOrderCode(hisOrderInfo.UID);

                    // Defaults to "1", so the comment step runs unless the config value is set to
                    // something else.
                    if (Equals(Common.getSystemConfig("WxIsPingLun", "1"), "1"))
                        PlaceOrderComment(hisOrderInfo);
                }
                    ));
        }
        /// <summary>
        /// Same as the overload below, with the error message discarded.
        /// </summary>
        public static bool postJiFen(string orderID)
        {
            string msg = "";
            return postJiFen(orderID, out msg);
        }
        public static bool postJiFen(string orderID, out string errorMessage)
        {
            errorMessage = "";
            Dictionary<string, object> hisOrderInfo = getHisOrderInfo(orderID);
            // A missing order, or one whose IsMember is false, counts as success and nothing is
            // posted.
            if (Equals(null, hisOrderInfo) || !Common.convertToBool(hisOrderInfo["IsMember"].ToString().Trim()))
                return true;
            return postJiFen(hisOrderInfo, out errorMessage);
        }
        /// <summary>
        /// Returns true only when the member service answers with complete success. In every other
        /// case that does not throw, the same request body is put on RequestQueue for a later send.
        /// </summary>
        public static bool postJiFen(Dictionary<string, object> hisOrderInfo, out string errorMessage)
        {
            bool needSync = false;
            errorMessage = "";
            try
            {
                string orderID = hisOrderInfo["UID"].ToString();
                string strSql = "SELECT CWKMID,CWKMName,ShiShouMoney FROM HisOrderJieSuan WHERE OrderID = '" + orderID + "' AND IsValid = 1";
                List<Dictionary<string, object>> jss = Common.ToDictionaryList(JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null));

                // Dish lines are grouped by DishID, with money and quantity summed, before they go
                // into the payload.
                strSql = "SELECT sum(DishPaidMoney) as Money,DishID,sum(DishNum) as DishNum FROM HisOrderZhuoTaiDish  WHERE OrderID='" + orderID + "' GROUP BY DishID";
                List<Dictionary<string, object>> dishes = Common.ToDictionaryList(JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null));
                var orderdetail = new JiFenOrderDetail<List<Dictionary<string, object>>, List<Dictionary<string, object>>>(jss, dishes);

                // The last argument is a new Guid per call. The queued request reuses the same
                // serialized param, so a later retry carries the same identifier.
                var param = new JiFenPostParam<string, string, string, JiFenOrderDetail<List<Dictionary<string, object>>, List<Dictionary<string, object>>>, string, decimal, string, string>(
                    Equals(null, hisOrderInfo["MemberID"]) ? "" : hisOrderInfo["MemberID"].ToString(),    //MemberID
                    Common.decimalFormatter(decimal.Parse(hisOrderInfo["OrderShiJiMoney"].ToString())),               //sumPrice                    
                    hisOrderInfo["UID"].ToString(),       //orderID
                    orderdetail,
                    Common.getCurrentUserID(),   //pos情况下收银员就是会员卡的操作员
                    Equals(null, hisOrderInfo["FaPiaoMoney"]) ? 0 : decimal.Parse(hisOrderInfo["FaPiaoMoney"].ToString()),
                    Equals(null, hisOrderInfo["BAK2"]) ? "" : hisOrderInfo["BAK2"].ToString(),       //开票描述
                    Guid.NewGuid().ToString("N") //唯一标识
                    );
                ResponsedResult r = new ResponsedResult();
                int count = 1;
                // count starts at 1, so the post is tried at most three times, and the loop stops
                // at the first transport success.
                while (!r.result && !(count > 3))
                {
                    r = Common.PostHttp(Settings.MemberUrl + "/AjaxHandler.ashx?methodName=CardPayJiFen", Common.ToJsonString(param), true, "", "application/x-www-form-urlencoded");
                    count++;
                }
                // r.result only reports that the HTTP call succeeded. The business outcome comes
                // from the deserialized HandleResult.
                if (r.result)
                {
                    HandleResult hr = Common.DeserializeResultObj(r.value.ToString());
                    if (hr.completeSuccess())
                    {
                        needSync = true;
                        // Success without Data still counts as synced, but the local order is not
                        // updated.
                        if (!Equals(null, hr.Data))
                        {
                            System.Collections.IDictionary jifen = hr.Data as System.Collections.IDictionary;
                            // BAK1 receives the before, current and after point values, formatted
                            // and joined by commas in that order.
                            string dataList = Common.decimalMoneyFormatter(decimal.Parse(jifen["beforeJiFen"].ToString())) + "," + Common.decimalMoneyFormatter(decimal.Parse(jifen["curJiFen"].ToString())) + "," + Common.decimalMoneyFormatter(decimal.Parse(jifen["afterJiFen"].ToString()));
                            string strCommand = "UPDATE HisOrderInfo SET BAK1 = '" + dataList + "',UpdateTime = '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "',UpdateUser = '" + Common.getCurrentUserID() + "' WHERE UID = '" + orderID + "'";
                            string strCommand2 = "DELETE FROM UploadedData WHERE UID = '" + orderID + "'";
                            // Runs through DataManager without a command object, and its result
                            // does not affect the return value.
                            DataManager.Instance.executeBatch(new string[] { strCommand, strCommand2 });
                        }
                    }
                    else
                        errorMessage = hr.Message;
                }
                else
                {
                    // The transport error becomes the message, and the request is then queued
                    // because needSync is still false.
                    errorMessage = r.errorInfo;
                }
                //如果自测执行不成功，则加入队列延迟请求
                if (!needSync)
                    RequestQueue.GetInstance.AddRequestToQueue(Settings.MemberUrl + "/AjaxHandler.ashx?methodName=CardPayJiFen", "POST", "application/x-www-form-urlencoded", Common.ToJsonString(param));
            }
            catch (Exception ex)
            {
                // An exception skips the queueing step, so nothing is retried. The exception
                // message is returned, and so is false.
                Log.WriteLog("QianTai postJiFen():\r\n" + ex.ToString());
                errorMessage = ex.Message;
                needSync = false;
            }
            return needSync;
        }

        /// <summary>
        /// Uses the current time and true for the overload that does the actual check.
        /// </summary>
        public static bool isFinishDailyBalance()
        {
            return isFinishDailyBalance(DateTime.Now, true);
        }
    }
}
