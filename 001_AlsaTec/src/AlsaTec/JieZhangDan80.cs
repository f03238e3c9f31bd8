/*
 * Builds the printable text of a 结账单 receipt for the 八十毫米 paper type from one settled order's
 * history tables. generate reads the order, its tables, dish lines, discounts and settlement rows
 * with SQL built as strings. It then appends sections to one StringBuilder in a fixed order:
 * header, dish list, 退菜 and 赠送 blocks, totals, discounts, statistics, payments, paid and member
 * details, footer images and the print count. Dish lines go through PrintJieZhangDan80Dish, or
 * through PrintJieZhangDan80DishForPeiCai when PeiCaiPrintModelFor80ZhangDan is "1"; orders whose
 * dishes carry Memo8 values are printed inline, grouped by Memo8. All three read the shared param
 * settings, and escapeSqlValue quotes the ids put into SQL text and DataTable filters.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace AlsaTec
{
    /// <summary>
    /// Fixes the paper type for JieZhangDan and reads its own settings key; param, executeQuery and
    /// the print helpers it calls are not declared here and come from the base class chain.
    /// </summary>
    public class JieZhangDan80 : JieZhangDan
    {
        /// <summary>
        /// Both constructors differ only in what they pass to the base constructor; each then sets
        /// paperType so the base formatting works with the 八十毫米 layout.
        /// </summary>
        public JieZhangDan80() : base()
        {
            paperType = E_PaperType.八十毫米;
        }

        /// <summary>
        /// Passes the command object to the base constructor; queries in this class run through
        /// executeQuery with no parameters, so any connection handling lives in the base.
        /// </summary>
        public JieZhangDan80(IDbCommand cmd) : base(cmd)
        {
            paperType = E_PaperType.八十毫米;
        }

        /// <summary>
        /// Returns the raw setting stored under the JieZhangDan80 key, or an empty string when it
        /// is absent; the base class decides how that text becomes param.
        /// </summary>
        protected override string getDanJuParam()
        {
            return Common.getSystemConfig("JieZhangDan80", "");
        }

        /// <summary>
        /// Returns the whole receipt as one command string, or an empty string when no HisOrderInfo
        /// row matches orderid. isWaiMai switches the header to the delivery address block and adds
        /// the secure-card image; isBuDa marks the title with (补) and is passed to printDanJuNum;
        /// isOpenQianXiang adds printQianXiang after the paper cut. isWeiXin is not read anywhere
        /// in this method.
        /// </summary>
        public override string generate(string orderid, Boolean isOpenQianXiang, Boolean isWeiXin, Boolean isWaiMai, bool isBuDa)
        {
            // Each option is coerced before use: the expression yields false when the setting is
            // null, so a missing showDishTypeName, showZuoFaAddPrice or showServiceFee prints
            // nothing extra. showYHQType is the exception, where null counts as true, and
            // selWMTitleFont falls back to "0" because it is later passed to Convert.ToInt32.
            param.showDishTypeName = !Object.Equals(param.showDishTypeName, null) && param.showDishTypeName;
            param.selWMTitleFont = Object.Equals(param.selWMTitleFont, null) ? "0" : param.selWMTitleFont;
            param.showYHQType = Object.Equals(param.showYHQType, null) || param.showYHQType;
            param.showZuoFaAddPrice = !Object.Equals(param.showZuoFaAddPrice, null) && param.showZuoFaAddPrice;
            param.showHuiYuanJiaZongJia = !Object.Equals(param.showHuiYuanJiaZongJia, null) && param.showHuiYuanJiaZongJia; param.showCallNumberCode = !Object.Equals(param.showCallNumberCode, null) && param.showCallNumberCode; param.showHYNameJM = !Object.Equals(param.showHYNameJM, null) && param.showHYNameJM;
            param.showJieSuanTime = !Object.Equals(param.showJieSuanTime, null) && param.showJieSuanTime;
            param.showConsumptionTotalAddZSMoney = !Object.Equals(param.showConsumptionTotalAddZSMoney, null) && param.showConsumptionTotalAddZSMoney;
            param.showServiceFee = !Object.Equals(param.showServiceFee, null) && param.showServiceFee;

            // Only the exact text "1" turns on the 配菜 layout; any other value, including a missing
            // setting that defaults to "0", keeps the plain layout.
            Boolean isPeiCaiPrint = Object.Equals(Common.getSystemConfig("PeiCaiPrintModelFor80ZhangDan", "0"), "1");

            // The escaped id is reused in every SQL string below, so a quote inside orderid is
            // doubled once here rather than at each query.
            String sqlOrderId = escapeSqlValue(orderid);
            String sql = "SELECT * FROM HisOrderInfo WHERE UID='" + sqlOrderId + "'";
            String sql2 = "SELECT * FROM HisOrderZhuoTai WHERE OrderID='" + sqlOrderId + "'";
            String sql3 = "";
            // The inner literal '('''')' is the SQL text ('') so rows whose Memo8 is empty, null
            // or exactly ('') are excluded; any remaining row means the order has Memo8 groups and
            // the dish section below switches to the grouped inline layout.
            String sqlCYCount = "select * from HisOrderZhuoTaiDish where OrderID= '" + sqlOrderId + "' and Memo8!='' and Memo8  is not NULL  and Memo8!='('''')'  ";
            DataTable tableCYCount = executeQuery(sqlCYCount, null);
            // With Memo8 rows present, every dish row of the order is read, including child rows
            // with a ParentID, ordered by type print order then dish display order.
            if (tableCYCount.Rows.Count > 0)
            { //如果订单有分单菜则走新的sql
                sql3 = "select HisOrderZhuoTaiDish.*,BaseDish.Memo,BaseDish.SalePrice,BaseDishType.TypeName from HisOrderZhuoTaiDish inner join BaseDish on BaseDish.UID=HisOrderZhuoTaiDish.DishID inner join BaseDishType ON BaseDishType.UID = HisOrderZhuoTaiDish.DishTypeID where HisOrderZhuoTaiDish.OrderID='" + sqlOrderId + "' order by BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
            }
            else
            {
                // Without merging, non-package top-level rows keep one line each and get UID '-1',
                // while package rows keep their real UID so their details can be looked up later.
                // With merging, non-package rows sharing dish, name, 做法, 口味, prices, unit, type,
                // 特价 flag and Memo6 are summed into one line; for example two rows of the same
                // dish with DishNum 1 and 2 become one line with DishNum 3. The merged form always
                // orders by type then dish display order and drops AddTime and DishDisplayOrder
                // from the select.
                if (!param.showMergeSameDishPrint)
                {
                    String dishserial = "";
                    // selDishDisplay "0" orders by the order's own entry sequence; any other value
                    // orders by dish type and dish catalogue order, which is also what the type
                    // grouping further down relies on.
                    if (param.selDishDisplay.Equals("0"))
                        dishserial = " t.DishDisplayOrder,t.AddTime ";
                    else
                        dishserial = " BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                    sql3 = "select t.*,BaseDish.Memo,BaseDish.SalePrice,BaseDishType.TypeName from (SELECT '-1' AS UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishTotalMoney DishTotalMoney,DishZuoFaMoney DishZuoFaMoney,DishNum DishNum,DishTuiCaiNum DishTuiCaiNum,DishZengSongNum DishZengSongNum,DishZheKouMoney DishZheKouMoney,DishPaidMoney DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,AddTime,DishDisplayOrder  FROM HisOrderZhuoTaiDish WHERE  OrderID='" + sqlOrderId + "' AND IsPackage <> 1 AND IFNULL(ParentID,'')= ''   UNION ALL  SELECT UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishTotalMoney,DishZuoFaMoney,DishNum,DishTuiCaiNum,DishZengSongNum,DishZheKouMoney,DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,AddTime,DishDisplayOrder FROM HisOrderZhuoTaiDish WHERE OrderID='" + sqlOrderId + "' AND IsPackage = 1)  as t INNER JOIN BaseDish ON BaseDish.UID = t.DishID INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID ORDER BY  " + dishserial;
                }
                else
                    sql3 = "select t.*,BaseDish.Memo,BaseDish.SalePrice,BaseDishType.TypeName from (SELECT '-1' AS UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,SUM(DishTotalMoney) DishTotalMoney,SUM(DishZuoFaMoney) DishZuoFaMoney,SUM(DishNum) DishNum,SUM(DishTuiCaiNum) DishTuiCaiNum,SUM(DishZengSongNum) DishZengSongNum,SUM(DishZheKouMoney) DishZheKouMoney,SUM(DishPaidMoney) DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6  FROM HisOrderZhuoTaiDish WHERE  OrderID='" + sqlOrderId + "' AND IsPackage <> 1 AND IFNULL(ParentID,'')= '' GROUP BY DishID,DishName,ZuoFaNames,KouWeiNames,DishPrice,DishVIPPrice,UnitName,IsPackage,DishTypeID,IsTeJia,Memo6  UNION  SELECT UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishTotalMoney,DishZuoFaMoney,DishNum,DishTuiCaiNum,DishZengSongNum,DishZheKouMoney,DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6 FROM HisOrderZhuoTaiDish WHERE OrderID='" + sqlOrderId + "' AND IsPackage = 1)  as t INNER JOIN BaseDish ON BaseDish.UID = t.DishID INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder";

            }
            // This replaces whichever query was chosen above, Memo8 case included, with one that
            // reads full dish rows but only top-level ones; child rows with a ParentID are fetched
            // separately by PrintJieZhangDan80DishForPeiCai and printed under their parent.
            if (isPeiCaiPrint)
            {

                String dishserial = "";

                if (param.selDishDisplay.Equals("0"))
                    dishserial = " HisOrderZhuoTaiDish.DishDisplayOrder,HisOrderZhuoTaiDish.AddTime  ";
                else
                    dishserial = " BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                sql3 = "select HisOrderZhuoTaiDish.*,BaseDish.Memo,BaseDish.SalePrice,BaseDishType.TypeName from HisOrderZhuoTaiDish inner join BaseDish on BaseDish.UID=HisOrderZhuoTaiDish.DishID inner join BaseDishType ON BaseDishType.UID = HisOrderZhuoTaiDish.DishTypeID where HisOrderZhuoTaiDish.OrderID='" + sqlOrderId + "' AND IFNULL(HisOrderZhuoTaiDish.ParentID,'')= ''  order by  " + dishserial;
            }



            // Discount rows with BAK2 equal to '0' are left out; IsHuiYuanPrice from the template
            // decides the price column label further down, and the first row's ZKName names the
            // discount line.
            String sql4 = "SELECT HisOrderZheKou.*,BaseZheKouTemplate.IsHuiYuanPrice FROM HisOrderZheKou LEFT JOIN BaseZheKouTemplate ON HisOrderZheKou.ZKID = BaseZheKouTemplate.UID WHERE HisOrderZheKou.OrderID='" + sqlOrderId + "' AND HisOrderZheKou.BAK2 <> '0'";
            // Only valid settlement rows are read, in settlement order; IfShiShou from the account
            // table decides whether a row counts toward the 实收 total.
            String sql5 = "SELECT HisOrderJieSuan.*,BaseCaiWuKeMu.IfShiShou FROM HisOrderJieSuan INNER JOIN BaseCaiWuKeMu ON HisOrderJieSuan.CWKMID = BaseCaiWuKeMu.UID WHERE HisOrderJieSuan.OrderID='" + sqlOrderId + "' AND HisOrderJieSuan.IsValid = 1 ORDER BY HisOrderJieSuan.JieSuanOrder";
            String uid = Common.getCurrentUserID();
            String sql6 = "SELECT * FROM SysGroupUser WHERE UID='" + escapeSqlValue(uid) + "'";
            DataTable tableInfo = executeQuery(sql, null);
            // Nothing is printed for an unknown order: the caller gets an empty string and no
            // print count is recorded.
            if (tableInfo.Rows.Count == 0)
            {
                return "";
            }
            DataRow rowInfo = tableInfo.Rows[0];
            DataTable tableStatistics = null;
            // The statistics query totals dish money per statistics type; dishes with no type fall
            // under 其它, and groups are ordered by the numeric code left after stripping '#' from
            // StatisticsCode.
            if (param.showStatisticsType)
            {
                String sqlStatistics = "SELECT IFNULL(sum(DishTotalMoney),0) as DishTotalMoney,IFNULL(sum(DishPaidMoney),0) as DishPaidMoney,IFNULL(StatisticsName,'其它') as StatisticsName FROM (  SELECT HisOrderZhuoTaiDish.DishTotalMoney,HisOrderZhuoTaiDish.DishPaidMoney,BaseDishStatisticsType.StatisticsName,CAST(replace(BaseDishStatisticsType.StatisticsCode,'#','') AS int) as StatisticsCode from HisOrderZhuoTaiDish  INNER JOIN BaseDish ON BaseDish.UID = HisOrderZhuoTaiDish.DishID  LEFT JOIN BaseDishStatisticsType ON BaseDish.StatisticsTypeID = BaseDishStatisticsType.UID  WHERE HisOrderZhuoTaiDish.OrderID = '" + sqlOrderId + "') as t GROUP BY StatisticsCode,StatisticsName order by StatisticsCode";
                tableStatistics = executeQuery(sqlStatistics, null);
            }
            DataTable tableTable = executeQuery(sql2, null);
            // Dish rows become dictionaries so calDishVipPrice can replace the list and LINQ
            // filters can read columns by name; every later dish section works from this list.
            List<Dictionary<String, object>> takeawayDishList = Common.ToDictionaryList(executeQuery(sql3, null));
            DataTable tableZheKou = executeQuery(sql4, null);
            DataTable tableJieSuan = executeQuery(sql5, null);
            DataTable tableSysUser = executeQuery(sql6, null);

            String zheKouName = "折扣";

            // The loop exits after its first pass, so zheKouName is the first discount row's
            // ZKName, or stays 折扣 when the order has no discount rows.
            for (int i = 0; i < tableZheKou.Rows.Count; i++)
            {
                DataRow rowZheKou = tableZheKou.Rows[i];
                zheKouName = rowZheKou["ZKName"].ToString();
                break;
            }
            StringBuilder jieZhangDanText = new StringBuilder();
            // Logo position "0" prints the logo at the top; position "1" or a null position prints
            // it at the bottom instead, so at most one of the two checks matches.
            if (param.showLogo && param.showLogoPosition == "0")
                jieZhangDanText.Append(printPic("logo.png", 1));
            // A reprint gets 结账单(补), and an order settled again after reversal (FanJieSuanNum
            // above 0) also gets (反), giving 结账单(补)(反) when both apply.
            String dj = isBuDa ? "结账单(补)" : "结账单";
            if (Int32.Parse(rowInfo["FanJieSuanNum"].ToString()) > 0)
                dj += "(反)";
            // SetPositionWelcome is called with "0" before the title, "1" after it and "2" near
            // the footer, so whatever it adds for a position code lands at that point.
            SetPositionWelcome(jieZhangDanText, "0");

            setTitle(jieZhangDanText, dj, param);

            SetPositionWelcome(jieZhangDanText, "1");

            jieZhangDanText.Append(printBlank());
            String tableName = "";
            String waiterName = "";
            // Table names are joined with commas and the trailing comma trimmed, so tables A and B
            // print as A,B; the waiter name is the first one found that is not empty, since later
            // rows only fill it while it is still empty.
            for (int i = 0; i < tableTable.Rows.Count; i++)
            {
                tableName += tableTable.Rows[i]["ZhuoTaiName"]?.ToString() + ",";
                if (String.IsNullOrEmpty(waiterName))
                    waiterName = Object.Equals(tableTable.Rows[i]["WaiterName"], null) ? "" : tableTable.Rows[i]["WaiterName"].ToString();
            }
            tableName = tableName.TrimEnd(new char[] { ',' });
            Int32 ztFont = 3;
            // int.TryParse writes 0 into ztFont when param.ztFont does not parse, so the initial 3
            // does not survive a bad value.
            Int32.TryParse(param.ztFont, out ztFont);
            jieZhangDanText.Append(DanJu.getPrintLine(tableName, 1, ztFont));
            jieZhangDanText.Append(printBlank());
            String cashierPerson = Object.Equals(rowInfo["JieSuanUserName"], null) ? "" : rowInfo["JieSuanUserName"].ToString();
            // These expressions equal x || x == null, so a null setting counts as true: people
            // count, cashier and 开台时间 print unless explicitly turned off.
            param.showPeople1 = !(!param.showPeople1 && !Object.Equals(null, param.showPeople1));
            param.showCashier1 = !(!param.showCashier1 && !Object.Equals(null, param.showCashier1));
            param.showKaiTaiTime1 = !(!param.showKaiTaiTime1 && !Object.Equals(null, param.showKaiTaiTime1));
            if (param.showCashier1)
                jieZhangDanText.Append(DanJu.getPrintLine("收银员：" + cashierPerson));
            if (!isWaiMai)
            {
                if (param.showWaiter)
                    jieZhangDanText.Append(DanJu.getPrintLine("服务员：" + waiterName));
                if (param.showPeople1)
                    jieZhangDanText.Append(DanJu.getPrintLine("人数：" + rowInfo["TotalPeopleNum"]?.ToString()));
                // The meal period is derived by GetCanBieByAddTime from the order's AddTime,
                // formatted as an ISO-style text with a T between date and time.
                if (param.showCanBie)
                    jieZhangDanText.Append(DanJu.getPrintLine("餐别：" + GetCanBieByAddTime(Convert.ToDateTime(rowInfo["AddTime"]).ToString("yyyy-MM-ddTHH:mm:ss"))));
                if (param.showRelatedMemberInfo && !Object.Equals(rowInfo["MemberName"], null) && !String.IsNullOrEmpty(rowInfo["MemberName"].ToString()))
                    jieZhangDanText.Append(DanJu.getPrintLine("会员名称：" + rowInfo["MemberName"].ToString()));
                // A null showZhangDanHao counts as true, so the order code prints by default for
                // dine-in orders.
                if (param.showZhangDanHao || Object.Equals(null, param.showZhangDanHao))
                {
                    // The last four characters of OrderCode are sent through getAnotherPrintCmd
                    // with size 3 so they stand out; for A00012345 the line is A0001 followed by
                    // an enlarged 2345. OrderCode must have at least four characters for the
                    // Substring calls.
                    if (param.showOrderCodeBigger)
                        jieZhangDanText.Append(DanJu.getPrintLine("订单号：" + rowInfo["OrderCode"].ToString().Substring(0, rowInfo["OrderCode"].ToString().Length - 4) + getAnotherPrintCmd(rowInfo["OrderCode"].ToString().Substring(rowInfo["OrderCode"].ToString().Length - 4, 4), 0, 3)));
                    else
                        jieZhangDanText.Append(DanJu.getPrintLine("订单号：" + rowInfo["OrderCode"]?.ToString()));
                }
                if (param.showKaiTaiTime1)
                    jieZhangDanText.Append(DanJu.getPrintLine("开台时间：" + ((DateTime)rowInfo["AddTime"]).ToString("yyyy-MM-dd HH:mm:ss")));
                // JieSuanTime is cast straight to DateTime, so the line relies on the column
                // holding a date when it is not null.
                if (param.showJieSuanTime && !Object.Equals(rowInfo["JieSuanTime"], null))
                    jieZhangDanText.Append(DanJu.getPrintLine("结算时间：" + ((DateTime)rowInfo["JieSuanTime"]).ToString("yyyy-MM-dd HH:mm:ss")));
            }
            else
            {
                // Delivery orders replace the dine-in header with the address row; when no address
                // row exists, neither the order code nor customer details are printed.
                String sqlwm = "SELECT * FROM HisOrderWaiMaiAddress WHERE OrderId = '" + sqlOrderId + "'";
                DataTable tablewm = executeQuery(sqlwm, null);
                if (tablewm.Rows.Count > 0)
                {
                    DataRow rowwm = tablewm.Rows[0];
                    if (param.showOrderCodeBigger)
                        jieZhangDanText.Append(DanJu.getPrintLine("订单号：" + rowInfo["OrderCode"].ToString().Substring(0, rowInfo["OrderCode"].ToString().Length - 4) + getAnotherPrintCmd(rowInfo["OrderCode"].ToString().Substring(rowInfo["OrderCode"].ToString().Length - 4, 4), 0, 3)));
                    else
                        jieZhangDanText.Append(DanJu.getPrintLine("订单号：" + rowInfo["OrderCode"]?.ToString()));
                    // The customer name, phone and address lines use selWMTitleFont as their font
                    // size, which is why that option was defaulted to "0" at the start.
                    jieZhangDanText.Append(DanJu.getPrintLine("顾客：" + rowwm["LinkName"]?.ToString(), 0, Convert.ToInt32(param.selWMTitleFont)));
                    jieZhangDanText.Append(DanJu.getPrintLine("联系电话：" + rowwm["LinkTel"]?.ToString(), 0, Convert.ToInt32(param.selWMTitleFont)));
                    jieZhangDanText.Append(DanJu.getPrintLine("地址：" + rowwm["Address"]?.ToString(), 0, Convert.ToInt32(param.selWMTitleFont)));
                    // ArriveTime has any T replaced by a space before parsing, so both
                    // 2000-01-01T12:30:00 and 2000-01-01 12:30:00 style texts parse to the same
                    // time.
                    jieZhangDanText.Append(DanJu.getPrintLine("预约时间：" + DateTime.Parse(rowwm["ArriveTime"].ToString().Replace("T", " ")).ToString("yyyy-MM-dd HH:mm:ss")));
                }
            }
            // Same null-as-true rule as the other header flags: the print time line appears unless
            // showPrintTime1 is explicitly false.
            param.showPrintTime1 = !(!param.showPrintTime1 && !Object.Equals(null, param.showPrintTime1));
            if (param.showPrintTime1)
                jieZhangDanText.Append(DanJu.getPrintLine("打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));

            jieZhangDanText.Append(printSeparatedLine());

            String priceName = "折扣价";
            // The price label is only computed for the member-price layout. If discount rows
            // exist, the first row's IsHuiYuanPrice picks 会员价 or 折扣价; otherwise a non-empty
            // HYZhekouForOrder setting makes calDishVipPrice recompute the dish list and the label
            // becomes 会员价.
            if (param.showHuiYuanJia)
            {
                if (tableZheKou.Rows.Count > 0)
                {
                    priceName = Common.convertToBool(tableZheKou.Rows[0]["IsHuiYuanPrice"]) ? "会员价" : "折扣价";
                }
                else
                {
                    try
                    {
                        string vipModel = Common.getSystemConfig("HYZhekouForOrder", "");
                        // Any exception from the config read or the recalculation is swallowed,
                        // leaving the original dish list and the 折扣价 label in place.
                        if (vipModel != "")
                        {
                            //  takeawayDishList 中的菜品有可能已经为会员价和原价混合的，需要先对菜品重新计算下价格
                            takeawayDishList = calDishVipPrice(vipModel, takeawayDishList);
                            priceName = "会员价";
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }

            // The column header is only printed for orders without Memo8 groups; the grouped
            // inline layout prints its own group headers instead.
            if (tableCYCount.Rows.Count == 0)
            {
                if (isPeiCaiPrint)
                {
                    // In the 总价 variant the label is 会员价 or else 折后价, so 折扣价 from the lookup above
                    // never appears in this header.
                    if (param.showHuiYuanJia && param.showHuiYuanJiaZongJia)
                    {
                        priceName = "会员价".Equals(priceName) ? priceName : "折后价";
                        jieZhangDanText.Append(DanJu.getPrintLine("品名              数量  单价   小计 " + priceName));
                    }
                    else
                    {
                        jieZhangDanText.Append(DanJu.getPrintLine("品名                    数量   单价   金额"));
                    }
                }
                else
                {
                    if (param.showHuiYuanJia)
                    {

                        // Without 总价, the fourth column shows the per-unit member or discount
                        // price from priceName; with it, the line ends with the paid subtotal.
                        if (param.showHuiYuanJiaZongJia)
                        {
                            priceName = "会员价".Equals(priceName) ? priceName : "折后价";
                            jieZhangDanText.Append(DanJu.getPrintLine("品名              数量  单价   小计 " + priceName));
                        }
                        else
                            jieZhangDanText.Append(DanJu.getPrintLine("品名              数量  原价 " + priceName + "   小计"));

                    }
                    else
                    {
                        jieZhangDanText.Append(DanJu.getPrintLine("品名                    数量   单价   金额"));
                    }
                }
                jieZhangDanText.Append(printSeparatedLine());
                // selDishFont is parsed with Int32.Parse on every dish line, so a null value is
                // replaced by "0" before any line is printed.
                param.selDishFont = Object.Equals(param.selDishFont, null) ? "0" : param.selDishFont;
                // Grouping by dish type only happens when the dishes are already sorted by type
                // (selDishDisplay "1"); the type ids are collected in first-appearance order,
                // which matches the SQL ordering.
                if (param.showDishTypeName && param.selDishDisplay.Equals("1"))
                {
                    List<String> listDishType = new List<String>();
                    for (int i = 0; i < takeawayDishList.Count; i++)
                    {
                        String dishTypeID = takeawayDishList[i]["DishTypeID"].ToString();
                        if (listDishType.IndexOf(dishTypeID) == -1)
                            listDishType.Add(dishTypeID);
                    }
                    for (int i = 0; i < listDishType.Count; i++)
                    {
                        // Each group is a fresh filtered list of the dish dictionaries for one
                        // DishTypeID, passed whole to the dish printer, so per-group output
                        // matches the ungrouped printer's format.
                        List<Dictionary<String, object>> items = takeawayDishList.Where(p => p["DishTypeID"].ToString().Equals(listDishType[i])).ToList();
                        // JudgeIfPrintTypeName decides from the group's items and the service-fee
                        // flag whether the type header and its dishes are printed at all; groups
                        // it rejects are skipped entirely.
                        if (JudgeIfPrintTypeName(items, param.showServiceFee))
                        {
                            try
                            {
                                Decimal totalMoney = 0;
                                // When service fees are shown separately, 服务费 rows are left out of
                                // the type total, since they are also skipped by the dish printers
                                // and shown in the totals block.
                                if (param.showServiceFee)
                                    totalMoney = items.Where(p => p["DishName"].ToString() != "服务费").Sum(p => Convert.ToDecimal(p["DishTotalMoney"].ToString()));
                                else
                                    totalMoney = items.Sum(p => Convert.ToDecimal(p["DishTotalMoney"].ToString()));
                                // The type name and its total are laid out by
                                // DishTypePrintToZhangDanText over a width of 32 with the dish
                                // font; for example a type with dishes of 30 and 12.5 passes 42.5
                                // through Common.decimalFormatter.
                                jieZhangDanText.Append(DanJu.getPrintLine(DishTypePrintToZhangDanText(items[0]["TypeName"].ToString(), 32, int.Parse(param.selDishFont), Common.decimalFormatter(totalMoney)), 0, Int32.Parse(param.selDishFont)));
                            }
                            catch (Exception ex)
                            {
                                // On any failure in building the type header the error is logged
                                // and a plain --TypeName-- header is printed instead, so the
                                // dishes still follow.
                                Log.WriteLog("结账单 菜品类型打印，错误原因:" + ex.ToString());
                                jieZhangDanText.Append(DanJu.getPrintLine("--" + items[0]["TypeName"].ToString() + "--", 0, Int32.Parse(param.selDishFont)));
                            }
                            if (isPeiCaiPrint)
                                PrintJieZhangDan80DishForPeiCai(items, jieZhangDanText, orderid);
                            else
                                PrintJieZhangDan80Dish(items, jieZhangDanText);
                        }
                    }
                }
                else
                {
                    // Without type grouping the whole list goes to one printer call in the order
                    // the SQL returned.
                    if (isPeiCaiPrint)
                        PrintJieZhangDan80DishForPeiCai(takeawayDishList, jieZhangDanText, orderid);
                    else
                        PrintJieZhangDan80Dish(takeawayDishList, jieZhangDanText);
                }

            }
            else
            {
                // Distinct Memo8 values are collected in first-appearance order and each becomes a
                // group; otherShow records that at least one dish has no Memo8 (empty, null or
                // ('')).
                List<String> listDishMemo = new List<String>();
                bool otherShow = false;
                for (int i = 0; i < takeawayDishList.Count; i++)
                {
                    Dictionary<String, object> takeawayDish = takeawayDishList[i];
                    string Memo8 = takeawayDish.ContainsKey("Memo8") && !Object.Equals(takeawayDish["Memo8"], null) ? takeawayDish["Memo8"].ToString() : "";
                    if (!String.IsNullOrEmpty(Memo8) && !"('')".Equals(Memo8))
                    {
                        if (!listDishMemo.Contains(Memo8))
                        {
                            listDishMemo.Add(Memo8);
                        }
                    }
                    if (String.IsNullOrEmpty(Memo8) || "('')".Equals(Memo8))
                        otherShow = true;
                }
                // An empty string is added as a last group only when both kinds of dish exist; it
                // collects dishes without Memo8 under --其他费用--. If no dish in the list has Memo8,
                // the list stays empty and no dish lines are printed.
                if (listDishMemo.Count > 0 & otherShow)
                {
                    listDishMemo.Add("");
                }
                param.selDishFont = Object.Equals(param.selDishFont, null) ? "0" : param.selDishFont;
                for (int j = 0; j < listDishMemo.Count; j++)
                {
                    // Group headers are centred with alignment 1; the empty-string group only
                    // prints its header when otherShow is set, which the sentinel rule above
                    // already guarantees.
                    if (String.IsNullOrEmpty(listDishMemo[j]))
                    {

                        //有区域单 分单结账 补打
                        if (otherShow)
                            jieZhangDanText.Append(DanJu.getPrintLine("--其他费用--", 1, 0));
                    }
                    else
                        jieZhangDanText.Append(DanJu.getPrintLine("--" + listDishMemo[j] + "--", 1, 0));
                    for (int i = 0; i < takeawayDishList.Count; i++)
                    {
                        Dictionary<String, object> takeawayDish = takeawayDishList[i];
                        string Memo8 = takeawayDish.ContainsKey("Memo8") && !Object.Equals(takeawayDish["Memo8"], null) ? takeawayDish["Memo8"].ToString() : "";
                        // Dishes are matched to the current group by exact Memo8 text; a dish
                        // without Memo8 reads as "" and so lands only in the sentinel group, while
                        // ('') never matches any group.
                        if (!listDishMemo[j].Equals(Memo8))
                            continue;
                        // Lines with zero or negative quantity, such as fully returned dishes, are
                        // skipped here and left to the 退菜 block.
                        if (decimal.Parse(takeawayDish["DishNum"].ToString()) <= decimal.Zero)
                        {
                            continue;
                        }
                        // Prefixes stack outward: (套) first, then (特), then ↓ for any discount, so
                        // a discounted special package prints as ↓(特)(套)Name; 做法 and 口味 follow
                        // after commas when their options are on.
                        String dishName = Common.convertToBool(takeawayDish["IsPackage"]) ? "(套)" + takeawayDish["DishName"].ToString().Trim() : takeawayDish["DishName"].ToString().Trim();
                        if (Common.convertToBool(takeawayDish["IsTeJia"]))
                            dishName = "(特)" + dishName;
                        if (Decimal.Parse(takeawayDish["DishZheKouMoney"].ToString()) > Decimal.Zero)
                            dishName = "↓" + dishName;
                        if (!Object.Equals(takeawayDish["ZuoFaNames"], null) && !string.IsNullOrEmpty(takeawayDish["ZuoFaNames"].ToString().Trim()) && param.showZuoFa)
                            dishName = dishName + "," + takeawayDish["ZuoFaNames"].ToString().Trim();
                        if (!Object.Equals(takeawayDish["KouWeiNames"], null) && !string.IsNullOrEmpty(takeawayDish["KouWeiNames"].ToString().Trim()) && param.showKouWei)
                            dishName = dishName + "," + takeawayDish["KouWeiNames"].ToString().Trim();

                        //存在自备品制作费
                        string peiCaiMsg = "";
                        // In this layout the Memo6 items are appended to the dish name after
                        // commas, so a Memo6 of a,b turns Name into Name,a,b before the length
                        // check.
                        if (takeawayDish.ContainsKey("Memo6") && !Object.Equals(takeawayDish["Memo6"], null) && !string.IsNullOrEmpty(takeawayDish["Memo6"].ToString().Trim()))
                            peiCaiMsg = takeawayDish["Memo6"].ToString().Trim();
                        if (!String.IsNullOrEmpty(peiCaiMsg))
                        {
                            String[] strArray = peiCaiMsg.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (String str in strArray)
                            {
                                dishName = dishName + "," + str;
                            }
                        }
                        // The line is 26 columns of name, 9 of quantity prefixed by x and 7 of
                        // amount, measured by getStrLength; a longer name gets its own line and
                        // the figures go on a second line padded with 26 spaces.
                        if (getStrLength(dishName) <= 26)
                        {
                            String dishResult = fixStringLength(dishName, 26) + fixLeftStringLength("x" + getUnitFormatter(Decimal.Parse(takeawayDish["DishNum"].ToString()), takeawayDish["UnitName"].ToString()), 9) + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishTotalMoney"].ToString())), 7);
                            jieZhangDanText.Append(DanJu.getPrintLine(dishResult, 0, Int32.Parse(param.selDishFont)));
                            // isHandleDishData gates the catalogue Memo line under each dish; the
                            // ContainsKey check matters because Memo comes from the BaseDish join
                            // and is read by key.
                            if (isHandleDishData() && takeawayDish.ContainsKey("Memo") && !string.IsNullOrEmpty(takeawayDish["Memo"].ToString().Trim()))
                                jieZhangDanText.Append(DanJu.getPrintLine(takeawayDish["Memo"].ToString()));
                        }
                        else
                        {
                            jieZhangDanText.Append(DanJu.getPrintLine(dishName, 0, Int32.Parse(param.selDishFont)));
                            String dishResult = fixStringLength(" ", 26) + fixLeftStringLength("x" + getUnitFormatter(Decimal.Parse(takeawayDish["DishNum"].ToString()), takeawayDish["UnitName"].ToString()), 9) + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishTotalMoney"].ToString())), 7);
                            jieZhangDanText.Append(DanJu.getPrintLine(dishResult, 0, Int32.Parse(param.selDishFont)));
                            if (isHandleDishData() && takeawayDish.ContainsKey("Memo") && !string.IsNullOrEmpty(takeawayDish["Memo"].ToString().Trim()))
                                jieZhangDanText.Append(DanJu.getPrintLine(takeawayDish["Memo"].ToString()));
                        }
                        // Each package dish runs its own detail query by its UID, restricted to
                        // DishStatusID 1; the detail order follows the same display setting as the
                        // main list.
                        if (param.showTaoCanDish && Common.convertToBool(takeawayDish["IsPackage"]))
                        {
                            String sqlOZTD = "  ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                            if (!param.showMergeSameDishPrint && param.selDishDisplay.Equals("0"))
                            {
                                sqlOZTD = " ORDER BY HisOrderPackageDishDetail.DishDisplayOrder,HisOrderPackageDishDetail.AddTime "; ;
                            }
                            String sql7 = "SELECT HisOrderPackageDishDetail.*,BaseDish.Memo FROM HisOrderPackageDishDetail INNER JOIN BaseDish ON BaseDish.UID = HisOrderPackageDishDetail.DishID  inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID  WHERE HisOrderPackageDishDetail.OrderZhuoTaiDishID = '" + escapeSqlValue(takeawayDish["UID"]) + "' AND HisOrderPackageDishDetail.DishStatusID = 1 " + sqlOZTD;
                            DataTable orderPackageDishDetailTable = executeQuery(sql7, null);
                            for (int j1 = 0; j1 < orderPackageDishDetailTable.Rows.Count; j1++)
                            {
                                DataRow rowOrderPackageDishDetail = orderPackageDishDetailTable.Rows[j1];
                                Decimal dishNum = Decimal.Parse(rowOrderPackageDishDetail["DishNum"].ToString());
                                if (param.showTaoCanDishNum)
                                {
                                    // TuiCaiSum defaults to 0 when the column is null or DBNull.
                                    Decimal tuiCaiSum1 = !Object.Equals(rowOrderPackageDishDetail["TuiCaiSum"], null) && !DBNull.Value.Equals(rowOrderPackageDishDetail["TuiCaiSum"]) ? Convert.ToDecimal(rowOrderPackageDishDetail["TuiCaiSum"].ToString()) : 0;
                                    // With detail quantities on, the printed count is package
                                    // count times (gift count plus detail count) minus TuiCaiSum;
                                    // for 2 packages of a detail with DishNum 1, DishZengSongNum 0
                                    // and TuiCaiSum 1, that is 2 × 1 − 1 = 1. When the product is
                                    // 0, TuiCaiSum itself is printed.
                                    dishNum = Decimal.Parse(takeawayDish["DishNum"].ToString()) * (Decimal.Parse(rowOrderPackageDishDetail["DishZengSongNum"].ToString()) + dishNum);
                                    dishNum = dishNum == 0 ? tuiCaiSum1 : dishNum - tuiCaiSum1;
                                }
                                // Detail lines use 26 columns for *Name and 9 for the quantity,
                                // with no amount column, and wrap long names the same way as dish
                                // lines.
                                if (getStrLength(rowOrderPackageDishDetail["DishName"].ToString().Trim()) <= 26)
                                {
                                    jieZhangDanText.Append(DanJu.getPrintLine(fixStringLength("*" + rowOrderPackageDishDetail["DishName"].ToString().Trim(), 26) + fixLeftStringLength("x" + getUnitFormatter(dishNum, rowOrderPackageDishDetail["UnitName"].ToString()), 9, 0), 0, Int32.Parse(param.selDishFont)));
                                }
                                else
                                {
                                    jieZhangDanText.Append(DanJu.getPrintLine("*" + rowOrderPackageDishDetail["DishName"].ToString().Trim()));
                                    jieZhangDanText.Append(DanJu.getPrintLine(fixStringLength(" ", 26) + fixLeftStringLength("x" + getUnitFormatter(dishNum, rowOrderPackageDishDetail["UnitName"].ToString()), 9, 0), 0, Int32.Parse(param.selDishFont)));
                                }
                                if (isHandleDishData() && !string.IsNullOrEmpty(rowOrderPackageDishDetail["Memo"].ToString().Trim()))
                                    jieZhangDanText.Append(DanJu.getPrintLine(rowOrderPackageDishDetail["Memo"].ToString()));
                            }
                        }
                    }
                }
            }


            // The 退菜 block is optional, but writeZengSongInfo always runs, because the gift amount
            // it returns may be added to the consumption total below.
            jieZhangDanText.Append(printSeparatedLine());
            //打印退菜信息
            if (param.showTuiCai)
                writeTuiCaiInfo(takeawayDishList, jieZhangDanText);
            //打印赠送信息
            Decimal zengSongMoney = writeZengSongInfo(takeawayDishList, jieZhangDanText);

            Decimal orderInPaper = new Decimal();
            // The printed total is OrderShiJiMoney when showConsumptionTotal is on, else
            // OrderYuanShiMoney, optionally plus the gift amount; for OrderYuanShiMoney 120 and
            // gifts 20 with the add option on, 消费合计 shows 140.
            if (param.showConsumptionTotalAddZSMoney)
            {
                if (param.showConsumptionTotal)
                    orderInPaper = Decimal.Parse(rowInfo["OrderShiJiMoney"].ToString()) + zengSongMoney;
                else
                    orderInPaper = Decimal.Parse(rowInfo["OrderYuanShiMoney"].ToString()) + zengSongMoney;
            }
            else
            {
                if (param.showConsumptionTotal)
                    orderInPaper = Decimal.Parse(rowInfo["OrderShiJiMoney"].ToString());
                else
                    orderInPaper = Decimal.Parse(rowInfo["OrderYuanShiMoney"].ToString());
            }

            // The service fee sum uses DishPaidMoney when the total is the paid amount and
            // DishTotalMoney otherwise, matching the base used for orderInPaper; with a total of
            // 200 and fees of 20, 品项合计 shows 180 and 服务费 20.
            if (param.showServiceFee)
            {
                Decimal serviceFeeMoney = 0;
                if (param.showConsumptionTotal)
                    serviceFeeMoney = takeawayDishList.Where(p => p["DishName"].ToString().Equals("服务费")).Sum(p => Convert.ToDecimal(p["DishPaidMoney"].ToString()));
                else
                    serviceFeeMoney = takeawayDishList.Where(p => p["DishName"].ToString().Equals("服务费")).Sum(p => Convert.ToDecimal(p["DishTotalMoney"].ToString()));
                jieZhangDanText.Append(DanJu.getPrintLine("品项合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(orderInPaper - serviceFeeMoney), 10), 2, 1));
                jieZhangDanText.Append(DanJu.getPrintLine("服务费:" + fixLeftStringLength(Common.decimalMoneyFormatter(serviceFeeMoney), 10), 2, 1));
            }
            jieZhangDanText.Append(DanJu.getPrintLine("消费合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(orderInPaper), 10), 2, 1));
            // Convert.ToBoolean on the text of IsMember only accepts true or false text,
            // case-insensitive; the card number passes through HYCardIsEncrypt before printing.
            if (Convert.ToBoolean(rowInfo["IsMember"].ToString()) && !string.IsNullOrWhiteSpace(rowInfo["MemberID"].ToString()))
            {
                jieZhangDanText.Append(DanJu.getPrintLine("会员卡:" + HYCardIsEncrypt(rowInfo["MemberID"].ToString())));
            }

            // DanXiangZheKou returns a list whose item 0 is appended as ready text and item 1 is
            // parsed as the single-item discount amount; an empty list suppresses both.
            var singleZhekou = DanXiangZheKou(orderid, 80);

            // A null detail flag counts as true, so the breakdown lines print by default under the
            // discount block.
            param.showYouHuiInfoDetail = Object.Equals(param.showYouHuiInfoDetail, null) ? true : param.showYouHuiInfoDetail;
            // The block appears when ZheKou, YouMian and MoLing amounts do not sum to zero; all
            // amounts are printed negated, so a discount of 10 shows as -10.
            if (param.showYouHuiInfo && Decimal.Parse(rowInfo["OrderZheKouMoney"].ToString()) + Decimal.Parse(rowInfo["OrderYouMianMoney"].ToString()) + Decimal.Parse(rowInfo["OrderMoLingMoney"].ToString()) != Decimal.Zero)
            {
                jieZhangDanText.Append(printSeparatedLine());
                jieZhangDanText.Append(DanJu.getPrintLine("优惠金额:"));
                if (param.showYouHuiInfoDetail)
                {
                    // With order discount rows the discount line uses zheKouName and the
                    // single-item amount is shown in brackets as part of it; without them, a
                    // single-item discount prints as its own 单品折扣 line whatever showItemDiscount
                    // says.
                    if (tableZheKou.Rows.Count > 0)
                    {
                        if (Decimal.Parse(rowInfo["OrderZheKouMoney"].ToString()) != Decimal.Zero)
                            jieZhangDanText.Append(DanJu.getPrintLine(zheKouName + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(-Decimal.Parse(rowInfo["OrderZheKouMoney"].ToString())), 10), 2, 0));
                        // 是否显示单品折扣
                        if (param.showItemDiscount && singleZhekou.Count > 0)
                        {
                            jieZhangDanText.Append(DanJu.getPrintLine("(其中单品折扣:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(singleZhekou[1])) + ")", 10), 2, 0));
                        }
                    }
                    else
                    {
                        if (singleZhekou.Count > 0)
                            jieZhangDanText.Append(DanJu.getPrintLine("单品折扣:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(singleZhekou[1])), 10), 2, 0));
                    }
                    if (Decimal.Parse(rowInfo["OrderYouMianMoney"].ToString()) != Decimal.Zero)
                        jieZhangDanText.Append(DanJu.getPrintLine("优免:" + fixLeftStringLength(Common.decimalMoneyFormatter(-Decimal.Parse(rowInfo["OrderYouMianMoney"].ToString())), 10), 2, 0));
                    // A positive MoLing amount prints as 抹零 and a negative one as 四舍五入. For ZheKou
                    // 10, YouMian 5 and MoLing 0.5 the 合计 is -15.5; with showMoLingMoney off the
                    // 合计 leaves MoLing out, so an order with only MoLing 0.3 shows a 合计 of 0.
                    if (param.showMoLingMoney)
                    {
                        if (Decimal.Parse(rowInfo["OrderMoLingMoney"].ToString()) > Decimal.Zero)
                            jieZhangDanText.Append(DanJu.getPrintLine("抹零:" + fixLeftStringLength(Common.decimalMoneyFormatter(-Decimal.Parse(rowInfo["OrderMoLingMoney"].ToString())), 10), 2, 0));
                        else if (Decimal.Parse(rowInfo["OrderMoLingMoney"].ToString()) < Decimal.Zero)
                            jieZhangDanText.Append(DanJu.getPrintLine("四舍五入:" + fixLeftStringLength(Common.decimalMoneyFormatter(-Decimal.Parse(rowInfo["OrderMoLingMoney"].ToString())), 10), 2, 0));
                        jieZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(-(Decimal.Parse(rowInfo["OrderZheKouMoney"].ToString()) + Decimal.Parse(rowInfo["OrderYouMianMoney"].ToString()) + Decimal.Parse(rowInfo["OrderMoLingMoney"].ToString()))), 10), 2, 1));
                    }
                    else
                    {
                        jieZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(-(Decimal.Parse(rowInfo["OrderZheKouMoney"].ToString()) + Decimal.Parse(rowInfo["OrderYouMianMoney"].ToString()))), 10), 2, 1));
                    }
                }
                else
                {
                    // Without the breakdown only the combined 合计 line prints, and it always
                    // includes the MoLing amount.
                    jieZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(-(Decimal.Parse(rowInfo["OrderZheKouMoney"].ToString()) + Decimal.Parse(rowInfo["OrderYouMianMoney"].ToString()) + Decimal.Parse(rowInfo["OrderMoLingMoney"].ToString()))), 10), 2, 1));
                }
            }

            // The single-item discount text from DanXiangZheKou is appended after the discount
            // block whenever the option is on, even if the block itself was skipped.
            if (param.showItemDiscount && singleZhekou.Count > 0)
            {
                jieZhangDanText.Append(singleZhekou[0]);
            }
            // Each statistics group prints its DishTotalMoney and hj accumulates them; with groups
            // of 80 and 20 the closing 合计 is 100.
            if (param.showStatisticsType && !Object.Equals(tableStatistics, null) && tableStatistics.Rows.Count > 0)
            {
                jieZhangDanText.Append(printSeparatedLine());
                jieZhangDanText.Append(DanJu.getPrintLine("统计类型:"));
                Decimal hj = 0;
                foreach (DataRow rowStatistics in tableStatistics.Rows)
                {
                    hj += Decimal.Parse(rowStatistics["DishTotalMoney"].ToString());
                    jieZhangDanText.Append(DanJu.getPrintLine(rowStatistics["StatisticsName"].ToString().Trim() + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(Decimal.Parse(rowStatistics["DishTotalMoney"].ToString())), 10), 2, 0));
                }
                jieZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(hj), 10), 2, 1));
            }
            //如果在惠订单显示折扣信息

            GetZaiHuiDiscountForJieZhangDan(jieZhangDanText, orderid, Decimal.Parse(rowInfo["OrderYuanShiMoney"].ToString()));
            // shiShou sums ShiShouMoney only over rows whose account has IfShiShou set; it is
            // computed in both branches so 实收金额 below is right even when the payment list is
            // hidden.
            Decimal shiShou = 0;
            if (param.showPayManner)
            {
                if (tableJieSuan.Rows.Count > 0)
                {
                    jieZhangDanText.Append(printSeparatedLine());
                    jieZhangDanText.Append(DanJu.getPrintLine("支付方式:"));
                    Decimal zhaoLing = 0;
                    Boolean isJinE = false;
                    for (int i = 0; i < tableJieSuan.Rows.Count; i++)
                    {
                        DataRow rowJieSuan = tableJieSuan.Rows[i];
                        if (Common.convertToBool(rowJieSuan["IfShiShou"]))
                            shiShou += Decimal.Parse(rowJieSuan["ShiShouMoney"].ToString());
                        String cwkmid = rowJieSuan["CWKMID"].ToString().Trim();

                        // Rows matched as 现金 print ShouDaoMoney, the money received, and their
                        // ZhaoLingMoney is summed into one 找零 line; all other rows print
                        // ShiShouMoney.
                        if (!isSpecialPayMannerInclude(cwkmid, "现金"))
                        {
                            // For 会员卡 rows Memo3 holds base64 text that decodes to JSON with
                            // cardNo; the card number is masked by HYCardIsEncrypt. If decoding or
                            // parsing throws, the row still prints without the card number.
                            if (isSpecialPayMannerInclude(cwkmid, "会员卡") && rowJieSuan["Memo3"] != null && rowJieSuan["Memo3"].ToString().Trim() != "")
                            {
                                try
                                {
                                    String hyRetInfo = Common.decodeBase64(rowJieSuan["Memo3"].ToString().Trim());
                                    JObject retInfoObject = (JObject)JsonConvert.DeserializeObject(hyRetInfo);
                                    if (!Object.Equals(retInfoObject, null))
                                    {
                                        jieZhangDanText.Append(DanJu.getPrintLine(rowJieSuan["CWKMName"]?.ToString() + "(" + HYCardIsEncrypt(retInfoObject["cardNo"].ToString()) + "):" + fixLeftStringLength(Common.decimalMoneyFormatter(Decimal.Parse(rowJieSuan["ShiShouMoney"].ToString())), 10), 2, 0));
                                    }
                                }
                                catch (Exception ex)
                                {
                                    jieZhangDanText.Append(DanJu.getPrintLine(rowJieSuan["CWKMName"]?.ToString() + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(Decimal.Parse(rowJieSuan["ShiShouMoney"].ToString())), 10), 2, 0));
                                }
                            }
                            else if (isSpecialPayManner(cwkmid, "抵用券") && rowJieSuan["Memo1"] != null && rowJieSuan["Memo1"].ToString().Trim() != "")
                                jieZhangDanText.Append(DanJu.getPrintLine(rowJieSuan["CWKMName"]?.ToString() + "(" + rowJieSuan["Memo1"]?.ToString() + "张):" + fixLeftStringLength(Common.decimalMoneyFormatter(Decimal.Parse(rowJieSuan["ShiShouMoney"].ToString())), 10), 2, 0));
                            else if (isSpecialPayManner(cwkmid, "优惠券") && rowJieSuan["Memo3"] != null && rowJieSuan["Memo3"].ToString().Trim() != "")
                            {
                                // For 优惠券 rows the decoded JSON supplies usecount and, when
                                // showYHQType is on, a type converted to its display name. Any
                                // failure here is swallowed and the row prints no line at all.
                                try
                                {        //已得优惠券支付方式需要显示优惠券类型与张数
                                    String youHuiRetInfo = Common.decodeBase64(rowJieSuan["Memo3"].ToString().Trim());
                                    JObject retInfoObject = (JObject)JsonConvert.DeserializeObject(youHuiRetInfo);
                                    if (!Object.Equals(retInfoObject, null))
                                    {
                                        if (param.showYHQType)
                                            jieZhangDanText.Append(DanJu.getPrintLine(CommonConvertMethod.QuanNameConvertToChineseName(retInfoObject["type"].ToString()) + "(" + retInfoObject["usecount"].ToString() + "张):" + fixLeftStringLength(Common.decimalMoneyFormatter(Decimal.Parse(rowJieSuan["ShiShouMoney"].ToString())), 10), 2, 0));
                                        else
                                            jieZhangDanText.Append(DanJu.getPrintLine(rowJieSuan["CWKMName"]?.ToString() + "(" + retInfoObject["usecount"].ToString() + "张):" + fixLeftStringLength(Common.decimalMoneyFormatter(Decimal.Parse(rowJieSuan["ShiShouMoney"].ToString())), 10), 2, 0));
                                    }
                                }
                                catch (Exception ex)
                                {

                                }
                            }
                            else
                            {
                                jieZhangDanText.Append(DanJu.getPrintLine(rowJieSuan["CWKMName"]?.ToString() + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(Decimal.Parse(rowJieSuan["ShiShouMoney"].ToString())), 10), 2, 0));
                            }
                        }
                        else
                        {
                            jieZhangDanText.Append(DanJu.getPrintLine(rowJieSuan["CWKMName"]?.ToString() + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(Decimal.Parse(rowJieSuan["ShouDaoMoney"].ToString())), 10), 2, 0));
                            zhaoLing += Decimal.Parse(rowJieSuan["ZhaoLingMoney"].ToString());
                            isJinE = true;
                        }
                    }
                    // The change line appears only when some cash row exists and shows the summed
                    // change negated, so change of 5 prints as -5.
                    if (isJinE)
                        jieZhangDanText.Append(DanJu.getPrintLine("找零:" + fixLeftStringLength(Common.decimalMoneyFormatter(-zhaoLing), 10), 2, 0));
                    // The payment 合计 is OrderShiJiMoney from the order row, not a sum of the lines
                    // above, so cash received and change do not affect it.
                    jieZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(Decimal.Parse(rowInfo["OrderShiJiMoney"].ToString())), 10), 2, 1));
                }
            }
            else
            {
                if (tableJieSuan.Rows.Count > 0)
                {
                    for (int i = 0; i < tableJieSuan.Rows.Count; i++)
                    {
                        DataRow rowJieSuan = tableJieSuan.Rows[i];
                        if (Common.convertToBool(rowJieSuan["IfShiShou"]))
                            shiShou += Decimal.Parse(rowJieSuan["ShiShouMoney"].ToString());
                    }
                }
            }
            // isPrintPaidInfo records that a separator was already printed, letting the 发票 line
            // reuse it with a blank line instead of a second separator.
            Boolean isPrintPaidInfo = false;
            if (param.showPaidInfo)
            {
                jieZhangDanText.Append(printSeparatedLine());
                jieZhangDanText.Append(DanJu.getPrintLine("实收金额:" + fixLeftStringLength(Common.decimalMoneyFormatter(shiShou), 10), 2, 1));
                try
                {
                    // In deposit mode "1", StoreDeposit payments for the order are summed; a
                    // non-zero deposit adds a 押金 line and a 合计 of deposit plus shiShou, so 50 and
                    // 150 give 200. Failures are logged and the rest of the receipt continues.
                    string yjMode = Common.getSystemConfig("YaJinMode", "0");
                    if (yjMode.Equals("1"))
                    {
                        string sql_yjInfo = " select IFNULL(SUM(PayMoney),0) as TotalDepositMoney from StoreDeposit  where OrderID='" + sqlOrderId + "' ";
                        DataTable dtYaJinInfo = executeQuery(sql_yjInfo, null);
                        if (dtYaJinInfo.Rows.Count > 0)
                        {
                            decimal yjMoney = Convert.ToDecimal(dtYaJinInfo.Rows[0][0].ToString());
                            if (yjMoney != 0)
                            {
                                jieZhangDanText.Append(DanJu.getPrintLine("押金:" + fixLeftStringLength(Common.decimalMoneyFormatter(yjMoney), 10), 2, 1));
                                jieZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(yjMoney + shiShou), 10), 2, 1));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLine("", "结账单押金打印错误，错误原因:" + ex.ToString());
                }
                isPrintPaidInfo = true;
            }
            // A null showFPMoney follows showPaidInfo; the invoice line is printed only when
            // FaPiaoMoney is above zero.
            param.showFPMoney = Object.Equals(param.showFPMoney, null) ? param.showPaidInfo : param.showFPMoney;
            //开票金额如果大于0 显示
            if (param.showFPMoney)
                if (Decimal.Parse(rowInfo["FaPiaoMoney"].ToString()) > Decimal.Zero)
                {
                    if (isPrintPaidInfo)
                    {
                        jieZhangDanText.Append(printBlank());
                        jieZhangDanText.Append(DanJu.getPrintLine("发票金额:" + fixLeftStringLength(Common.decimalMoneyFormatter(Decimal.Parse(rowInfo["FaPiaoMoney"].ToString())), 10), 2, 0));
                    }
                    else
                    {
                        jieZhangDanText.Append(printSeparatedLine());
                        jieZhangDanText.Append(DanJu.getPrintLine("发票金额:" + fixLeftStringLength(Common.decimalMoneyFormatter(Decimal.Parse(rowInfo["FaPiaoMoney"].ToString())), 10), 2, 0));
                    }
                }
            // Member and 签单 details are printed per settlement row regardless of showPayManner;
            // each row is wrapped in its own try so one bad row does not stop the others.
            if (param.showHYInfo)
            {
                for (int i = 0; i < tableJieSuan.Rows.Count; i++)
                {
                    DataRow rowJieSuan = tableJieSuan.Rows[i];
                    try
                    {
                        if (isSpecialPayMannerInclude(rowJieSuan["CWKMID"].ToString(), "会员卡") && !string.IsNullOrEmpty(rowJieSuan["Memo3"].ToString()))
                        {
                            try
                            {
                                String memInfo = Common.decodeBase64(rowJieSuan["Memo3"].ToString());
                                JObject retInfoObject = (JObject)JsonConvert.DeserializeObject(memInfo);
                                if (!Object.Equals(retInfoObject, null))
                                {
                                    // The JSON key is read as memeberName exactly; a missing key
                                    // makes the JObject indexer return null and ToString throw,
                                    // which the inner catch absorbs and the row's remaining lines
                                    // are skipped.
                                    if (!String.IsNullOrEmpty(retInfoObject["memeberName"].ToString()))
                                    {
                                        jieZhangDanText.Append(printBlank());

                                        // With masking on only the first character is kept
                                        // followed by ***, so a three-character name prints as its
                                        // first character and ***.
                                        if (param.showHYNameJM)
                                            jieZhangDanText.Append(DanJu.getPrintLine("会员:" + retInfoObject["memeberName"].ToString().Substring(0, 1) + "***"));
                                        else
                                            jieZhangDanText.Append(DanJu.getPrintLine("会员:" + retInfoObject["memeberName"].ToString()));
                                        jieZhangDanText.Append(DanJu.getPrintLine("会员卡卡号:" + HYCardIsEncrypt(retInfoObject["cardNo"].ToString())));

                                        string lvName = string.Empty;

                                        try
                                        {
                                            // A missing cardLevelName gives an empty level, and
                                            // any error reading it also falls back to empty, so
                                            // the 卡等级 line always prints.
                                            lvName = retInfoObject["cardLevelName"] == null ? "" : retInfoObject["cardLevelName"].ToString();
                                        }
                                        catch (Exception)
                                        {
                                            lvName = "";
                                        }

                                        jieZhangDanText.Append(DanJu.getPrintLine("卡等级:" + lvName));

                                    }
                                    jieZhangDanText.Append(DanJu.getPrintLine(retInfoObject["payManner"].ToString() + "消费:" + Common.decimalMoneyFormatter(Decimal.Parse(retInfoObject["payMoney"].ToString()))));
                                    // The recharge and gift split needs all three of zsHisMoney,
                                    // czMoney and zsMoney in the JSON plus the option. 充值部分 is
                                    // payMoney minus zsHisMoney, so 100 paid with 30 from gift
                                    // funds shows 70 and 30.
                                    bool ifshowzspart = (retInfoObject["zsHisMoney"] != null && retInfoObject["czMoney"] != null && retInfoObject["zsMoney"] != null && param.showHuiYuanZengSongForDanJu);
                                    if (ifshowzspart) //为更新前的消费会员卡信息则，无法取到赠送及充值的数据
                                        jieZhangDanText.Append(DanJu.getPrintLine("(充值部分:" + Common.decimalMoneyFormatter(Decimal.Parse(retInfoObject["payMoney"].ToString()) - Decimal.Parse(retInfoObject["zsHisMoney"].ToString())) + " 赠送部分:" + Common.decimalMoneyFormatter(Decimal.Parse(retInfoObject["zsHisMoney"].ToString())) + ")"));
                                    // The remaining balance is czMoney plus zsMoney; without
                                    // czMoney or zsMoney this parse throws and the catch drops the
                                    // line.
                                    jieZhangDanText.Append(DanJu.getPrintLine("原金额:" + Common.decimalMoneyFormatter(Decimal.Parse(retInfoObject["beforeMoney"].ToString())) + "剩余金额:" + Common.decimalMoneyFormatter(Decimal.Parse(retInfoObject["czMoney"].ToString()) + Decimal.Parse(retInfoObject["zsMoney"].ToString()))));
                                    if (ifshowzspart) //为更新前的消费会员卡信息则，无法取到赠送及充值的数据
                                        jieZhangDanText.Append(DanJu.getPrintLine("(充值余额:" + Common.decimalMoneyFormatter(Decimal.Parse(retInfoObject["czMoney"].ToString())) + " 赠送余额:" + Common.decimalMoneyFormatter((Decimal.Parse(retInfoObject["zsMoney"].ToString()))) + ")"));
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                        else if (isSpecialPayManner(rowJieSuan["CWKMID"].ToString(), "签单"))
                        {
                            // Memo3 is split on commas: item 0 is the signer, item 1 the signing
                            // unit. If Memo3 has no comma, the signer line is already printed when
                            // qdInfo[1] throws, and the outer catch drops the unit line.
                            String qdInfos = rowJieSuan["Memo3"].ToString();
                            String[] qdInfo = qdInfos.Split(new char[] { ',' });
                            jieZhangDanText.Append(printBlank());
                            jieZhangDanText.Append(DanJu.getPrintLine("签单人:" + qdInfo[0] + "签单金额:" + Common.decimalMoneyFormatter(Decimal.Parse(rowJieSuan["ShiShouMoney"].ToString()))));
                            jieZhangDanText.Append(DanJu.getPrintLine("签单单位:" + qdInfo[1]));
                        }
                    }
                    catch (Exception ex)
                    { }
                }
            }



            SetPositionWelcome(jieZhangDanText, "2");

            // The order remark has its line breaks removed by RemoveNewlineSymbol and uses
            // selRemarkFont, or size 0 when that is null.
            if (!Object.Equals(rowInfo["OrderDesc"], null) && !string.IsNullOrEmpty(rowInfo["OrderDesc"].ToString()))
            {
                jieZhangDanText.Append(DanJu.getPrintLine("备注:" + RemoveNewlineSymbol(rowInfo["OrderDesc"].ToString()), 0, Object.Equals(null, param.selRemarkFont) ? 0 : Convert.ToInt32(param.selRemarkFont)));
            }

            printMeiTuanQuanMaForJieZhangDan(jieZhangDanText, orderid);

            // A null logo position counts as bottom, so a logo with no position set prints here
            // rather than at the top.
            if (param.showLogo && (param.showLogoPosition == "1" || Object.Equals(param.showLogoPosition, null)))
                jieZhangDanText.Append(printPic("logo.png", 1));

            if (param.showQrcode)
                jieZhangDanText.Append(printPic("公众号.png", 1));

            // The 80axk.bmp image is only added for delivery orders and only when
            // IsPrintSecureCard is "1".
            if (isWaiMai && Common.getSystemConfig("IsPrintSecureCard", "0").Equals("1"))
                jieZhangDanText.Append(printPic("80axk.bmp", 1));

            // The QR code content is cmm- followed by the order UID, printed centred at size 10.
            if (param.showCallNumberCode)
                jieZhangDanText.Append(printQrCodeSize("cmm-" + rowInfo["UID"].ToString(), 1, 10));

            // RememberPrintCount runs on every generated receipt, so the count advances even when
            // showPrintCount hides the line; for a second print the line reads 第2次打印.
            Int32 printTime = RememberPrintCount(1, orderid, "", "", "", "");
            if (param.showPrintCount)
            {
                jieZhangDanText.Append(DanJu.getPrintLine("第" + printTime.ToString() + "次打印", 1));
            }
            // The paper cut comes before printQianXiang, and the invoice vouchers are appended
            // after both, so they follow the receipt as separate output.
            jieZhangDanText.Append(printCutPage());
            if (isOpenQianXiang)
                jieZhangDanText.Append(printQianXiang());

            JieZhangDanAutoPrintFaPiaoVouchers(jieZhangDanText, orderid);

            // The finished text and isBuDa are handed to printDanJuNum, and its result is what the
            // caller receives.
            return printDanJuNum(jieZhangDanText.ToString(), isBuDa);
        }


        /// <summary>
        /// Prints the plain dish layout into the shared text; each entry may add 做法 lines, a Memo
        /// line, (配) lines from Memo6 and package detail lines. It reads param only and queries
        /// details per package, so callers may pass the full list or one type group.
        /// </summary>
        private void PrintJieZhangDan80Dish(List<Dictionary<String, object>> orderZhuoTaiDishList, StringBuilder jieZhangDanText)
        {

            for (int i = 0; i < orderZhuoTaiDishList.Count; i++)
            {
                Dictionary<String, object> takeawayDish = orderZhuoTaiDishList[i];
                // Zero or negative quantities are skipped, which also keeps the DishNum divisions
                // below from dividing by zero.
                if (decimal.Parse(takeawayDish["DishNum"].ToString()) <= decimal.Zero)
                {
                    continue;
                }
                // 服务费 rows are skipped when the fee is shown in the totals block, so it is not
                // counted twice.
                if (param.showServiceFee && "服务费".Equals(takeawayDish["DishName"].ToString().Trim()))
                {
                    continue;
                }
                String dishName = Common.convertToBool(takeawayDish["IsPackage"]) ? "(套)" + takeawayDish["DishName"].ToString().Trim() : takeawayDish["DishName"].ToString().Trim();
                if (Common.convertToBool(takeawayDish["IsTeJia"]))
                    dishName = "(特)" + dishName;
                if (Decimal.Parse(takeawayDish["DishZheKouMoney"].ToString()) > Decimal.Zero)
                    dishName = "↓" + dishName;
                // With showZuoFaAddPrice off, 做法 and 口味 are appended to the name; with it on they
                // move to a separate indented line carrying the extra charge below.
                if (!param.showZuoFaAddPrice)
                {
                    if (!Object.Equals(takeawayDish["ZuoFaNames"], null) && !string.IsNullOrEmpty(takeawayDish["ZuoFaNames"].ToString().Trim()) && param.showZuoFa)
                        dishName = dishName + "," + takeawayDish["ZuoFaNames"].ToString().Trim();
                    if (!Object.Equals(takeawayDish["KouWeiNames"], null) && !string.IsNullOrEmpty(takeawayDish["KouWeiNames"].ToString().Trim()) && param.showKouWei)
                        dishName = dishName + "," + takeawayDish["KouWeiNames"].ToString().Trim();
                }

                //获取配菜费
                decimal peicaiMoney = getPeiCaiMoneyForDuiZhangDan(takeawayDish);
                decimal dishPriceShow; //如果显示原价则菜品单价为原价格
                // The unit price is either the catalogue SalePrice or the actual average; for a
                // DishTotalMoney of 45 over 3 portions the average shows 15.
                if (param.showYuanJia)
                    dishPriceShow = Decimal.Parse(takeawayDish["SalePrice"].ToString());
                else
                    dishPriceShow = Decimal.Parse(takeawayDish["DishTotalMoney"].ToString()) / Decimal.Parse(takeawayDish["DishNum"].ToString());//实际消费
                if (param.showHuiYuanJia)
                {
                    if (param.showHuiYuanJiaZongJia)
                    {
                        // The 总价 variant uses columns of 15, 7, 6, 7 and 7, making 42: name,
                        // quantity with unit, unit price, subtotal and paid amount; names longer
                        // than 15 move to their own line.
                        if (getStrLength(dishName) <= 15)
                        {
                            String dishResult = fixStringLength(dishName, 15)
                                + fixLeftStringLength(getUnitFormatter(Decimal.Parse(takeawayDish["DishNum"].ToString()), takeawayDish["UnitName"].ToString()) + takeawayDish["UnitName"].ToString(), 7)
                                + fixLeftStringLength(Common.decimalFormatter(dishPriceShow), 6)
                                + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishTotalMoney"].ToString())), 7)
                                + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishPaidMoney"].ToString())), 7);
                            jieZhangDanText.Append(DanJu.getPrintLine(dishResult, 0, Int32.Parse(param.selDishFont)));
                        }
                        else
                        {
                            jieZhangDanText.Append(DanJu.getPrintLine(dishName, 0, Int32.Parse(param.selDishFont)));
                            String dishResult = fixStringLength(" ", 15)
                                + fixLeftStringLength(getUnitFormatter(Decimal.Parse(takeawayDish["DishNum"].ToString()), takeawayDish["UnitName"].ToString()) + takeawayDish["UnitName"].ToString(), 7)
                                + fixLeftStringLength(Common.decimalFormatter(dishPriceShow), 6)
                                + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishTotalMoney"].ToString())), 7)
                                + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishPaidMoney"].ToString())), 7);
                            jieZhangDanText.Append(DanJu.getPrintLine(dishResult, 0, Int32.Parse(param.selDishFont)));
                        }
                    }
                    else
                    {
                        if (getStrLength(dishName) <= 15)
                        {
                            // The member price column is DishVIPPrice plus the 做法 charge per unit
                            // plus the 配菜 charge; for VIP price 20, DishZuoFaMoney 6 over 3
                            // portions and 配菜 2, it shows 20 + 2 + 2 = 24.
                            String dishResult = fixStringLength(dishName, 15)
                                + fixLeftStringLength(getUnitFormatter(Decimal.Parse(takeawayDish["DishNum"].ToString()), takeawayDish["UnitName"].ToString()) + takeawayDish["UnitName"].ToString(), 7)
                                + fixLeftStringLength(Common.decimalFormatter(dishPriceShow), 6)
                                + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishVIPPrice"].ToString()) + Decimal.Parse(takeawayDish["DishZuoFaMoney"].ToString()) / Decimal.Parse(takeawayDish["DishNum"].ToString()) + peicaiMoney), 7)
                                + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishTotalMoney"].ToString())), 7);
                            jieZhangDanText.Append(DanJu.getPrintLine(dishResult, 0, Int32.Parse(param.selDishFont)));
                        }
                        else
                        {
                            jieZhangDanText.Append(DanJu.getPrintLine(dishName, 0, Int32.Parse(param.selDishFont)));
                            String dishResult = fixStringLength(" ", 15)
                                + fixLeftStringLength(getUnitFormatter(Decimal.Parse(takeawayDish["DishNum"].ToString()), takeawayDish["UnitName"].ToString()) + takeawayDish["UnitName"].ToString(), 7)
                                + fixLeftStringLength(Common.decimalFormatter(dishPriceShow), 6)
                                + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishVIPPrice"].ToString()) + Decimal.Parse(takeawayDish["DishZuoFaMoney"].ToString()) / Decimal.Parse(takeawayDish["DishNum"].ToString()) + peicaiMoney), 7)
                                + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishTotalMoney"].ToString())), 7);
                            jieZhangDanText.Append(DanJu.getPrintLine(dishResult, 0, Int32.Parse(param.selDishFont)));
                        }
                    }
                }
                else
                {
                    // Without member prices the columns are 19, 9, 7 and 7; names are allowed 18
                    // columns so at least one space remains before the quantity.
                    if (getStrLength(dishName) <= 18)
                    {
                        String dishResult = fixStringLength(dishName, 19)
                            + fixLeftStringLength(getUnitFormatter(Decimal.Parse(takeawayDish["DishNum"].ToString()), takeawayDish["UnitName"].ToString()) + takeawayDish["UnitName"].ToString(), 9)
                            + fixLeftStringLength(Common.decimalFormatter(dishPriceShow), 7)
                            + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishTotalMoney"].ToString())), 7);
                        jieZhangDanText.Append(DanJu.getPrintLine(dishResult, 0, Int32.Parse(param.selDishFont)));
                    }
                    else
                    {
                        jieZhangDanText.Append(DanJu.getPrintLine(dishName, 0, Int32.Parse(param.selDishFont)));
                        String dishResult = fixStringLength(" ", 19)
                            + fixLeftStringLength(getUnitFormatter(Decimal.Parse(takeawayDish["DishNum"].ToString()), takeawayDish["UnitName"].ToString()) + takeawayDish["UnitName"].ToString(), 9)
                            + fixLeftStringLength(Common.decimalFormatter(dishPriceShow), 7)
                            + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishTotalMoney"].ToString())), 7);
                        jieZhangDanText.Append(DanJu.getPrintLine(dishResult, 0, Int32.Parse(param.selDishFont)));
                    }
                }

                if (param.showZuoFaAddPrice)
                {
                    string zuofaCotent = string.Empty;
                    if (!Object.Equals(takeawayDish["ZuoFaNames"], null) && !string.IsNullOrEmpty(takeawayDish["ZuoFaNames"].ToString().Trim()))
                        zuofaCotent = takeawayDish["ZuoFaNames"].ToString().Trim();

                    if (!Object.Equals(takeawayDish["KouWeiNames"], null) && !string.IsNullOrEmpty(takeawayDish["KouWeiNames"].ToString().Trim()))
                    {
                        if (string.IsNullOrEmpty(zuofaCotent))
                            zuofaCotent = takeawayDish["KouWeiNames"].ToString().Trim();
                        else
                            zuofaCotent = zuofaCotent + "," + takeawayDish["KouWeiNames"].ToString().Trim();
                    }
                    decimal zuoFaMoney = Decimal.Parse(takeawayDish["DishZuoFaMoney"].ToString());
                    // The 做法 line only appears when there is 做法 or 口味 text and a non-zero
                    // DishZuoFaMoney; it is indented by two spaces and shows the charge with a
                    // plus sign, in 28 and 10 columns.
                    if (!string.IsNullOrEmpty(zuofaCotent) && zuoFaMoney != Decimal.Zero)
                    {
                        //做法制作费
                        zuofaCotent = "  " + zuofaCotent;
                        if (getStrLength(zuofaCotent) <= 28)
                        {
                            String dishResult = fixStringLength(zuofaCotent, 28)
                            + fixLeftStringLength("+" + Common.decimalFormatter(zuoFaMoney), 10);
                            jieZhangDanText.Append(DanJu.getPrintLine(dishResult, 0, Int32.Parse(param.selDishFont)));

                        }
                        else
                        {
                            jieZhangDanText.Append(DanJu.getPrintLine(zuofaCotent, 0, Int32.Parse(param.selDishFont)));
                            String dishResult = fixStringLength(" ", 28)
                               + fixLeftStringLength("+" + Common.decimalFormatter(zuoFaMoney), 10);
                            jieZhangDanText.Append(DanJu.getPrintLine(dishResult, 0, Int32.Parse(param.selDishFont)));
                        }
                    }

                }

                if (isHandleDishData() && takeawayDish.ContainsKey("Memo") && !string.IsNullOrEmpty(takeawayDish["Memo"].ToString().Trim()))
                    jieZhangDanText.Append(DanJu.getPrintLine(takeawayDish["Memo"].ToString()));

                //存在自备品制作费
                string peiCaiMsg = "";
                // Here each Memo6 item gets its own (配) line under the dish, empty items being
                // dropped by the split.
                if (takeawayDish.ContainsKey("Memo6") && !Object.Equals(takeawayDish["Memo6"], null) && !string.IsNullOrEmpty(takeawayDish["Memo6"].ToString().Trim()))
                    peiCaiMsg = takeawayDish["Memo6"].ToString().Trim();
                if (!String.IsNullOrEmpty(peiCaiMsg))
                {
                    String[] strArray = peiCaiMsg.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (String str in strArray)
                    {
                        jieZhangDanText.Append(DanJu.getPrintLine("(配)" + str, 0, Int32.Parse(param.selDishFont)));
                    }
                }

                // A package line triggers its own detail query keyed by its UID; rows merged with
                // UID '-1' are never packages, because package rows keep their real UID in the
                // queries.
                if (param.showTaoCanDish && Common.convertToBool(takeawayDish["IsPackage"]))
                {
                    String sqlOZTD = "  ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                    if (!param.showMergeSameDishPrint && param.selDishDisplay.Equals("0"))
                    {
                        sqlOZTD = " ORDER BY HisOrderPackageDishDetail.DishDisplayOrder,HisOrderPackageDishDetail.AddTime "; ;
                    }
                    String sql7 = "SELECT HisOrderPackageDishDetail.*,BaseDish.Memo FROM HisOrderPackageDishDetail INNER JOIN BaseDish ON BaseDish.UID = HisOrderPackageDishDetail.DishID inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID   WHERE HisOrderPackageDishDetail.OrderZhuoTaiDishID = '" + escapeSqlValue(takeawayDish["UID"]) + "' AND HisOrderPackageDishDetail.DishStatusID = 1  " + sqlOZTD;
                    DataTable orderPackageDishDetailTable = executeQuery(sql7, null);
                    for (int j = 0; j < orderPackageDishDetailTable.Rows.Count; j++)
                    {
                        DataRow rowOrderPackageDishDetail = orderPackageDishDetailTable.Rows[j];
                        Decimal dishNum = Decimal.Parse(rowOrderPackageDishDetail["DishNum"].ToString());
                        if (param.showTaoCanDishNum)
                        {
                            // Quantity rule as in the grouped layout: package count times (gift
                            // plus detail count) minus TuiCaiSum, or TuiCaiSum alone when that
                            // product is 0.
                            Decimal tuiCaiSum2 = !Object.Equals(rowOrderPackageDishDetail["TuiCaiSum"], null) && !DBNull.Value.Equals(rowOrderPackageDishDetail["TuiCaiSum"]) ? Convert.ToDecimal(rowOrderPackageDishDetail["TuiCaiSum"].ToString()) : 0;
                            dishNum = Decimal.Parse(takeawayDish["DishNum"].ToString()) * (Decimal.Parse(rowOrderPackageDishDetail["DishZengSongNum"].ToString()) + dishNum);
                            dishNum = dishNum == 0 ? tuiCaiSum2 : dishNum - tuiCaiSum2;
                        }
                        // Detail lines add the unit name after the formatted quantity and, unlike
                        // the Memo8 layout, carry no x prefix.
                        if (getStrLength(rowOrderPackageDishDetail["DishName"].ToString().Trim()) <= 26)
                        {
                            jieZhangDanText.Append(DanJu.getPrintLine(fixStringLength("*" + rowOrderPackageDishDetail["DishName"].ToString().Trim(), 26) + fixLeftStringLength(getUnitFormatter(dishNum, rowOrderPackageDishDetail["UnitName"].ToString()) + rowOrderPackageDishDetail["UnitName"]?.ToString(), 9, 0), 0, Int32.Parse(param.selDishFont)));
                        }
                        else
                        {
                            jieZhangDanText.Append(DanJu.getPrintLine("*" + rowOrderPackageDishDetail["DishName"].ToString().Trim()));
                            jieZhangDanText.Append(DanJu.getPrintLine(fixStringLength(" ", 26) + fixLeftStringLength(getUnitFormatter(dishNum, rowOrderPackageDishDetail["UnitName"].ToString()) + rowOrderPackageDishDetail["UnitName"]?.ToString(), 9, 0), 0, Int32.Parse(param.selDishFont)));
                        }
                        if (isHandleDishData() && !string.IsNullOrEmpty(rowOrderPackageDishDetail["Memo"].ToString().Trim()))
                            jieZhangDanText.Append(DanJu.getPrintLine(rowOrderPackageDishDetail["Memo"].ToString()));
                        // Package details list their own Memo6 items as (配) lines, the same way as
                        // top-level dishes.
                        String peiCaiMsg1 = "";
                        if (!Object.Equals(rowOrderPackageDishDetail["Memo6"], null) && !string.IsNullOrEmpty(rowOrderPackageDishDetail["Memo6"].ToString().Trim()))
                            peiCaiMsg1 = rowOrderPackageDishDetail["Memo6"].ToString().Trim();
                        if (!String.IsNullOrEmpty(peiCaiMsg1))
                        {
                            String[] strArray = peiCaiMsg1.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (String str in strArray)
                            {
                                jieZhangDanText.Append(DanJu.getPrintLine("(配)" + str, 0, Int32.Parse(param.selDishFont)));
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Prints the 配菜 layout: each top-level dish shows its price and money with child-dish
        /// amounts taken out, then its child dishes as (配) lines, then package details with their
        /// own child rows. Three queries are run once up front and filtered in memory per dish,
        /// instead of one query per package.
        /// </summary>
        private void PrintJieZhangDan80DishForPeiCai(List<Dictionary<String, object>> orderZhuoTaiDishList, StringBuilder jieZhangDanText, string orderid)
        {
            String sqlOrderId = escapeSqlValue(orderid);
            //获取子菜品总配菜费
            String zizhucaijsql = "SELECT * FROM HisOrderZhuoTaiDish WHERE IFNULL(ParentID,'')!= '' and OrderID='" + sqlOrderId + "' ";
            // Child dish rows of the order, those with a ParentID, are loaded once and later
            // matched to their parent by ParentID.
            DataTable zizhucaitable = executeQuery(zizhucaijsql, null);

            String dishserial = "  ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
            // Detail ordering follows the same rule as the plain printer: entry order only when
            // not merging and selDishDisplay is "0".
            if (!param.showMergeSameDishPrint && param.selDishDisplay.Equals("0"))
            {
                dishserial = "   ORDER BY HisOrderPackageDishDetail.DishDisplayOrder,HisOrderPackageDishDetail.AddTime  ";
            }
            // Top-level package details of all packages in the order, status 1 only, are loaded at
            // once and later split by OrderZhuoTaiDishID.
            String sqlOZTD = "SELECT HisOrderPackageDishDetail.*, BaseDish.Memo  FROM HisOrderPackageDishDetail INNER JOIN BaseDish on BaseDish.UID=HisOrderPackageDishDetail.DishID  inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID WHERE HisOrderPackageDishDetail.DishStatusID = 1 AND HisOrderPackageDishDetail.OrderID='" + sqlOrderId + "' AND IFNULL(HisOrderPackageDishDetail.ParentID,'') = '' " + dishserial;
            DataTable orderZhuoTaiDishTable = executeQuery(sqlOZTD, null);


            // Child rows of package details, in AddTime order, are loaded for the per-detail (配)
            // lines.
            String zizhucaisql = "SELECT * FROM HisOrderPackageDishDetail WHERE IFNULL(ParentID,'')!= '' and OrderID='" + sqlOrderId + "' order by AddTime asc ";
            DataTable zizhucaidata = executeQuery(zizhucaisql, null);


            for (int i = 0; i < orderZhuoTaiDishList.Count; i++)
            {
                Dictionary<String, object> takeawayDish = orderZhuoTaiDishList[i];
                // Skips and name decoration match PrintJieZhangDan80Dish, except that 做法 and 口味
                // are always appended to the name here.
                if (decimal.Parse(takeawayDish["DishNum"].ToString()) <= decimal.Zero)
                {
                    continue;
                }
                if (param.showServiceFee && "服务费".Equals(takeawayDish["DishName"].ToString().Trim()))
                {
                    continue;
                }
                String dishName = Common.convertToBool(takeawayDish["IsPackage"]) ? "(套)" + takeawayDish["DishName"].ToString().Trim() : takeawayDish["DishName"].ToString().Trim();
                if (Common.convertToBool(takeawayDish["IsTeJia"]))
                    dishName = "(特)" + dishName;
                if (Decimal.Parse(takeawayDish["DishZheKouMoney"].ToString()) > Decimal.Zero)
                    dishName = "↓" + dishName;
                if (!Object.Equals(takeawayDish["ZuoFaNames"], null) && !string.IsNullOrEmpty(takeawayDish["ZuoFaNames"].ToString().Trim()) && param.showZuoFa)
                    dishName = dishName + "," + takeawayDish["ZuoFaNames"].ToString().Trim();
                if (!Object.Equals(takeawayDish["KouWeiNames"], null) && !string.IsNullOrEmpty(takeawayDish["KouWeiNames"].ToString().Trim()) && param.showKouWei)
                    dishName = dishName + "," + takeawayDish["KouWeiNames"].ToString().Trim();

                decimal zizhucaizong = 0;
                decimal zizhucaizongMoney = 0;

                // Select uses DataTable filter syntax, where a single quote is also escaped by
                // doubling, so escapeSqlValue fits here as well.
                DataRow[] myrow = zizhucaitable.Select("ParentID='" + escapeSqlValue(takeawayDish["UID"].ToString().Trim()) + "'");
                StringBuilder sb = new StringBuilder();
                for (int j = 0; j < myrow.Count(); j++)
                {
                    DataRow rZizhucai = myrow[j];
                    decimal dishpriceChild = Convert.ToDecimal(rZizhucai["DishPrice"]);
                    decimal dishVIPPriceChild = Convert.ToDecimal(rZizhucai["DishVIPPrice"]);
                    decimal zizhucainum = Convert.ToDecimal(rZizhucai["DishNum"]);
                    // Below 100 the child's DishPrice is used, otherwise its DishVIPPrice; either
                    // is then scaled by ZheKouParam / 100.
                    decimal dishPrjChild = Convert.ToDecimal(takeawayDish["ZheKouParam"]) < 100 ? dishpriceChild : dishVIPPriceChild;
                    // Child totals scale by the parent quantity: price 5, child DishNum 2 and
                    // parent DishNum 3 give 30. With ZheKouParam 80 the paid share is 5 × 2 × 3 ×
                    // 0.8 = 24; with ZheKouParam 100 and DishVIPPrice 4 it is 4 × 2 × 3 × 1 = 24.
                    decimal sumZizhucai = dishpriceChild * zizhucainum * Convert.ToDecimal(takeawayDish["DishNum"]);
                    decimal VIPsumZizhucai = dishPrjChild * zizhucainum * Convert.ToDecimal(takeawayDish["DishNum"]) * (Convert.ToDecimal(takeawayDish["ZheKouParam"]) / 100);
                    zizhucaizong += sumZizhucai;
                    zizhucaizongMoney += VIPsumZizhucai;

                    // Child lines are built into sb rather than the receipt, because the parent
                    // line must be printed first and its amounts depend on the totals gathered in
                    // this loop.
                    String zizhucaiName = "(配)" + rZizhucai["DishName"].ToString();


                    // Child columns follow the parent layout: the quantity is child count times
                    // parent count, with DishPrice, the full amount and, in the 总价 variant, the
                    // scaled paid amount.
                    if (param.showHuiYuanJia && param.showHuiYuanJiaZongJia)
                    {
                        if (getStrLength(zizhucaiName) <= 15)
                        {
                            String dishResult = fixStringLength(zizhucaiName, 15)
                                + fixLeftStringLength(getUnitFormatter(Decimal.Parse(rZizhucai["DishNum"].ToString()) * Decimal.Parse(takeawayDish["DishNum"].ToString()), rZizhucai["UnitName"].ToString()) + rZizhucai["UnitName"].ToString(), 7)
                                + fixLeftStringLength(Common.decimalFormatter(dishpriceChild), 6)
                                + fixLeftStringLength(Common.decimalFormatter(sumZizhucai), 7)
                                + fixLeftStringLength(Common.decimalFormatter(VIPsumZizhucai), 7);
                            sb.Append(DanJu.getPrintLine(dishResult, 0, Int32.Parse(param.selDishFont)));
                        }
                        else
                        {
                            sb.Append(DanJu.getPrintLine(zizhucaiName, 0, Int32.Parse(param.selDishFont)));
                            String dishResult = fixStringLength(" ", 15)
                                + fixLeftStringLength(getUnitFormatter(Decimal.Parse(rZizhucai["DishNum"].ToString()) * Decimal.Parse(takeawayDish["DishNum"].ToString()), rZizhucai["UnitName"].ToString()) + rZizhucai["UnitName"].ToString(), 7)
                                + fixLeftStringLength(Common.decimalFormatter(dishpriceChild), 6)
                                + fixLeftStringLength(Common.decimalFormatter(sumZizhucai), 7)
                                + fixLeftStringLength(Common.decimalFormatter(VIPsumZizhucai), 7);
                            sb.Append(DanJu.getPrintLine(dishResult, 0, Int32.Parse(param.selDishFont)));
                        }
                    }
                    else
                    {
                        if (getStrLength(zizhucaiName) <= 18)
                        {
                            String dishResult = fixStringLength(zizhucaiName, 19)
                                + fixLeftStringLength(getUnitFormatter(Decimal.Parse(rZizhucai["DishNum"].ToString()) * Decimal.Parse(takeawayDish["DishNum"].ToString()), rZizhucai["UnitName"].ToString()) + rZizhucai["UnitName"].ToString(), 9)
                                + fixLeftStringLength(Common.decimalFormatter(dishpriceChild), 7)
                                + fixLeftStringLength(Common.decimalFormatter(sumZizhucai), 7);
                            sb.Append(DanJu.getPrintLine(dishResult, 0, Int32.Parse(param.selDishFont)));
                        }
                        else
                        {
                            sb.Append(DanJu.getPrintLine(zizhucaiName, 0, Int32.Parse(param.selDishFont)));
                            String dishResult = fixStringLength(" ", 19)
                                + fixLeftStringLength(getUnitFormatter(Decimal.Parse(rZizhucai["DishNum"].ToString()) * Decimal.Parse(takeawayDish["DishNum"].ToString()), rZizhucai["UnitName"].ToString()) + rZizhucai["UnitName"].ToString(), 9)
                                + fixLeftStringLength(Common.decimalFormatter(dishpriceChild), 7)
                                + fixLeftStringLength(Common.decimalFormatter(sumZizhucai), 7);
                            sb.Append(DanJu.getPrintLine(dishResult, 0, Int32.Parse(param.selDishFont)));
                        }
                    }
                }

                // The parent shows DishPrice and its own money minus the children's:
                // DishTotalMoney 60 with children worth 30 prints 30, and DishPaidMoney minus the
                // scaled child sum in the 总价 variant.
                if (param.showHuiYuanJia && param.showHuiYuanJiaZongJia)
                {
                    if (getStrLength(dishName) <= 15)
                    {
                        String dishResult = fixStringLength(dishName, 15)
                            + fixLeftStringLength(getUnitFormatter(Decimal.Parse(takeawayDish["DishNum"].ToString()), takeawayDish["UnitName"].ToString()) + takeawayDish["UnitName"].ToString(), 7)
                            + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishPrice"].ToString())), 6)
                            + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishTotalMoney"].ToString()) - zizhucaizong), 7)
                            + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishPaidMoney"].ToString()) - zizhucaizongMoney), 7);
                        jieZhangDanText.Append(DanJu.getPrintLine(dishResult, 0, Int32.Parse(param.selDishFont)));
                    }
                    else
                    {
                        jieZhangDanText.Append(DanJu.getPrintLine(dishName, 0, Int32.Parse(param.selDishFont)));
                        String dishResult = fixStringLength(" ", 15)
                            + fixLeftStringLength(getUnitFormatter(Decimal.Parse(takeawayDish["DishNum"].ToString()), takeawayDish["UnitName"].ToString()) + takeawayDish["UnitName"].ToString(), 7)
                            + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishPrice"].ToString())), 6)
                            + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishTotalMoney"].ToString()) - zizhucaizong), 7)
                            + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishPaidMoney"].ToString()) - zizhucaizongMoney), 7);
                        jieZhangDanText.Append(DanJu.getPrintLine(dishResult, 0, Int32.Parse(param.selDishFont)));
                    }
                }
                else
                {
                    if (getStrLength(dishName) <= 18)
                    {
                        String dishResult = fixStringLength(dishName, 19)
                            + fixLeftStringLength(getUnitFormatter(Decimal.Parse(takeawayDish["DishNum"].ToString()), takeawayDish["UnitName"].ToString()) + takeawayDish["UnitName"].ToString(), 9)
                            + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishPrice"].ToString())), 7)
                            + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishTotalMoney"].ToString()) - zizhucaizong), 7);
                        jieZhangDanText.Append(DanJu.getPrintLine(dishResult, 0, Int32.Parse(param.selDishFont)));
                    }
                    else
                    {
                        jieZhangDanText.Append(DanJu.getPrintLine(dishName, 0, Int32.Parse(param.selDishFont)));
                        String dishResult = fixStringLength(" ", 19)
                            + fixLeftStringLength(getUnitFormatter(Decimal.Parse(takeawayDish["DishNum"].ToString()), takeawayDish["UnitName"].ToString()) + takeawayDish["UnitName"].ToString(), 9)
                            + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishPrice"].ToString())), 7)
                            + fixLeftStringLength(Common.decimalFormatter(Decimal.Parse(takeawayDish["DishTotalMoney"].ToString()) - zizhucaizong), 7);
                        jieZhangDanText.Append(DanJu.getPrintLine(dishResult, 0, Int32.Parse(param.selDishFont)));
                    }
                }


                if (isHandleDishData() && takeawayDish.ContainsKey("Memo") && !string.IsNullOrEmpty(takeawayDish["Memo"].ToString().Trim()))
                    jieZhangDanText.Append(DanJu.getPrintLine(takeawayDish["Memo"].ToString()));

                //打印子菜
                if (!string.IsNullOrEmpty(sb.ToString()))
                {
                    // The buffered child lines follow the parent line and its Memo line; sb is
                    // rebuilt for every dish, so children never carry over to the next parent.
                    jieZhangDanText.Append(sb);
                }


                if (param.showTaoCanDish && Common.convertToBool(takeawayDish["IsPackage"]))
                {
                    // Package details come from the preloaded table filtered by this dish's UID,
                    // so rows with UID '-1' match nothing.
                    DataRow[] rowsPackageDishDetail = orderZhuoTaiDishTable.Select("OrderZhuoTaiDishID='" + escapeSqlValue(takeawayDish["UID"].ToString()) + "'");
                    for (int j = 0; j < rowsPackageDishDetail.Count(); j++)
                    {
                        DataRow rowOrderPackageDishDetail = rowsPackageDishDetail[j];

                        // Detail quantity rule as in the plain printer: package count times (gift
                        // plus detail count) minus TuiCaiSum, or TuiCaiSum alone when that product
                        // is 0.
                        Decimal dishNum = Decimal.Parse(rowOrderPackageDishDetail["DishNum"].ToString());
                        if (param.showTaoCanDishNum)
                        {
                            Decimal tuiCaiSum2 = !Object.Equals(rowOrderPackageDishDetail["TuiCaiSum"], null) && !DBNull.Value.Equals(rowOrderPackageDishDetail["TuiCaiSum"]) ? Convert.ToDecimal(rowOrderPackageDishDetail["TuiCaiSum"].ToString()) : 0;
                            dishNum = Decimal.Parse(takeawayDish["DishNum"].ToString()) * (Decimal.Parse(rowOrderPackageDishDetail["DishZengSongNum"].ToString()) + dishNum);
                            dishNum = dishNum == 0 ? tuiCaiSum2 : dishNum - tuiCaiSum2;
                        }

                        if (getStrLength(rowOrderPackageDishDetail["DishName"].ToString().Trim()) <= 26)
                        {
                            jieZhangDanText.Append(DanJu.getPrintLine(fixStringLength("*" + rowOrderPackageDishDetail["DishName"].ToString().Trim(), 26) + fixLeftStringLength(getUnitFormatter(dishNum, rowOrderPackageDishDetail["UnitName"].ToString()) + rowOrderPackageDishDetail["UnitName"]?.ToString(), 9, 0), 0, Int32.Parse(param.selDishFont)));
                        }
                        else
                        {
                            jieZhangDanText.Append(DanJu.getPrintLine("*" + rowOrderPackageDishDetail["DishName"].ToString().Trim()));
                            jieZhangDanText.Append(DanJu.getPrintLine(fixStringLength(" ", 26) + fixLeftStringLength(getUnitFormatter(dishNum, rowOrderPackageDishDetail["UnitName"].ToString()) + rowOrderPackageDishDetail["UnitName"]?.ToString(), 9, 0), 0, Int32.Parse(param.selDishFont)));
                        }
                        if (isHandleDishData() && !string.IsNullOrEmpty(rowOrderPackageDishDetail["Memo"].ToString().Trim()))
                            jieZhangDanText.Append(DanJu.getPrintLine(rowOrderPackageDishDetail["Memo"].ToString()));

                        String peiCaiMsg1 = "";
                        if (!Object.Equals(rowOrderPackageDishDetail["Memo6"], null) && !string.IsNullOrEmpty(rowOrderPackageDishDetail["Memo6"].ToString().Trim()))
                            peiCaiMsg1 = rowOrderPackageDishDetail["Memo6"].ToString().Trim();
                        // Memo6 on a detail only acts as a trigger here: its text is not printed,
                        // and the child rows found by ParentID are listed instead.
                        if (!String.IsNullOrEmpty(peiCaiMsg1))
                        {
                            DataRow[] rowsPackageDishDetailNoPeiCai = zizhucaidata.Select("ParentID='" + escapeSqlValue(rowOrderPackageDishDetail["UID"].ToString().Trim()) + "'");
                            for (int j1 = 0; j1 < rowsPackageDishDetailNoPeiCai.Count(); j1++)
                            {
                                DataRow rowOrderPackageDishDetail1 = rowsPackageDishDetailNoPeiCai[j1];

                                String dishName1 = " (配)" + rowOrderPackageDishDetail1["DishName"].ToString();
                                // A child's printed count multiplies package count, detail count
                                // and child count, so 2 packages × 1 detail × 3 gives 6.
                                decimal axdishNum = Convert.ToDecimal(takeawayDish["DishNum"].ToString()) * Convert.ToDecimal(rowOrderPackageDishDetail["DishNum"].ToString()) * Convert.ToDecimal(rowOrderPackageDishDetail1["DishNum"].ToString());
                                // The length check measures " (配)Name", but the short form prints
                                // *Name without (配) while the long form prints "* (配)Name" on its
                                // own line.
                                if (getStrLength(dishName1) <= 26)
                                {
                                    jieZhangDanText.Append(DanJu.getPrintLine(fixStringLength("*" + rowOrderPackageDishDetail1["DishName"].ToString().Trim(), 26) + fixLeftStringLength(getUnitFormatter(axdishNum, rowOrderPackageDishDetail1["UnitName"].ToString()) + rowOrderPackageDishDetail1["UnitName"]?.ToString(), 9, 0), 0, Int32.Parse(param.selDishFont)));
                                }
                                else
                                {
                                    jieZhangDanText.Append(DanJu.getPrintLine("*" + dishName1));
                                    jieZhangDanText.Append(DanJu.getPrintLine(fixStringLength(" ", 26) + fixLeftStringLength(getUnitFormatter(axdishNum, rowOrderPackageDishDetail1["UnitName"].ToString()) + rowOrderPackageDishDetail1["UnitName"]?.ToString(), 9, 0), 0, Int32.Parse(param.selDishFont)));
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty string for null and doubles each single quote, so a'b becomes a''b; the
        /// result is meant to sit inside single quotes, both in SQL text and in DataTable.Select
        /// filters.
        /// </summary>
        private static String escapeSqlValue(Object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }
    }
}
