/*
 * Builds and prints a statement bill (对账单) for one order through FastReport templates. In design
 * mode it gives the report engine an empty DataSet of named tables and stops. Otherwise it first
 * decides whether the order sits in the current or the history tables. It then runs a series of
 * SQL queries and reshapes the rows into string-typed report tables for dishes, returns, gifts,
 * discounts, statistics and payments, plus one header row. Totals such as gift and return sums,
 * discount lines and the amount still due are derived in C# from the queried rows and the order
 * header. The finished DataSet, with a settings table added, goes to PrintForFastReport under a
 * template name chosen from templateId, and any exception thrown along the way is caught and
 * logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Drawing.Printing;
using ReportManager;

namespace AlsaTec.Print
{
    public partial class FastReportCommon : DanJu
    {

        /// <summary>
        /// 预结单
        /// </summary>
        public void DuiZhangDanFastReport(string orderId, string type, string templateId)
        {
            // The whole body runs inside one try. Any exception from a query, a missing column, a
            // parse or the printing call ends in the catch at the bottom, which only logs it, so a
            // failure leaves no report and throws nothing back to the caller.
            try
            {
                // type is checked before orderId is used, so design mode needs no order. type
                // itself must not be null, because Equals is called on it and the resulting
                // exception would land in the outer catch.
                if (type.Equals("design"))
                {
                    // Design mode gives the template designer an empty DataSet. Its seven table
                    // names match the tables built for printing, so fields can be bound by table
                    // name; the tables themselves have no columns or rows.
                    DataSet cs = new DataSet();
                    DataTable table = new DataTable();
                    table.TableName = "dishTable";
                    cs.Tables.Add(table);
                    table = new DataTable();
                    table.TableName = "dishTCTable";
                    cs.Tables.Add(table);
                    table = new DataTable();
                    table.TableName = "dishZSTable";
                    cs.Tables.Add(table);
                    table = new DataTable();
                    table.TableName = "yhTable";
                    cs.Tables.Add(table);
                    table = new DataTable();
                    table.TableName = "itemDiscountTable";
                    cs.Tables.Add(table);
                    table = new DataTable();
                    table.TableName = "statisticsTable";
                    cs.Tables.Add(table);
                    table = new DataTable();
                    table.TableName = "cwkmTable";
                    cs.Tables.Add(table);
                    // The string literal is the receiver of Equals, so a null templateId reaches
                    // the null test without throwing. Null, empty and "undefined" all select the
                    // plain template name; any other id is appended, e.g. "A" gives "对账单-A".
                    if ("".Equals(templateId) || templateId == null || "undefined".Equals(templateId))
                    {
                        PrintForFastReport("对账单", cs, new Dictionary<string, object>() { { "action", "design" } });
                    }
                    else
                    {
                        PrintForFastReport("对账单-" + templateId, cs, new Dictionary<string, object>() { { "action", "design" } });
                    }
                    // Returning here keeps design mode from running any of the order queries
                    // below.
                    return;
                }
                // Doubling single quotes lets an id that contains ' sit inside the quoted SQL
                // literals below, e.g. O'1 becomes O''1. A null orderId becomes an empty string.
                string sqlOrderId = (orderId ?? "").Replace("'", "''");
                //判断是否转账菜
                string SysStoreCode = DataManager.Instance.executeQueryReturnTable("select UID from SysStoreInfo ", null).Rows[0]["UID"] + "11111";
                // his is true when OrderInfo has no row for the id. Every later query then reads
                // the matching His table instead, so each order is looked up in exactly one set of
                // tables.
                Boolean his = DataManager.Instance.executeQueryReturnTable("SELECT * FROM OrderInfo WHERE UID ='" + sqlOrderId + "'", null).Rows.Count == 0;

                //历史消费还是在台消费
                //查询菜品信息（历史消费/在台消费）
                string dishSql = "select DishName, DishTotalMoney from OrderZhuoTaiDish where OrderID='" + sqlOrderId + "' and DishTypeID ='" + SysStoreCode + "'";
                // dishSql returns only rows whose DishTypeID equals SysStoreCode. Their names and
                // totals later feed the FWF, JSF and dishTotalMoney sums.
                if (his)
                {
                    dishSql = "select DishName, DishTotalMoney from HisOrderZhuoTaiDish where OrderID='" + sqlOrderId + "' and DishTypeID ='" + SysStoreCode + "'";
                }
                DataTable zrcDishInfoTable = DataManager.Instance.executeQueryReturnTable(dishSql, null);
                //订单基本信息（历史消费/在台消费）
                string orderSql = @"SELECT * FROM OrderInfo WHERE UID = '" + sqlOrderId + "'";
                if (his)
                {
                    orderSql = @"SELECT * FROM HisOrderInfo WHERE UID = '" + sqlOrderId + "'";
                }
                // orderInfo supplies the header fields, and later code reads Rows[0] directly. An
                // empty result therefore throws there and is logged by the outer catch; the null
                // test below covers only a null table.
                DataTable orderInfo = DataManager.Instance.executeQueryReturnTable(orderSql, null);
                if (Equals(orderInfo, null))
                    return;

                //订单开台信息（历史消费/在台消费）
                string orderZTInfoSql = @"SELECT * FROM OrderZhuoTai WHERE OrderID = '" + sqlOrderId + "'";
                if (his)
                {
                    orderZTInfoSql = @"SELECT * FROM HisOrderZhuoTai WHERE OrderID = '" + sqlOrderId + "'";
                }
                // orderZTInfo may hold several table rows for one order. All of them are walked
                // later to build the table list and to pick the waiter.
                DataTable orderZTInfo = DataManager.Instance.executeQueryReturnTable(orderZTInfoSql, null);
                if (Equals(orderZTInfo, null))
                    return;

                //菜品详情（历史消费/在台消费）

                string dishDetailSql = "select t.*,BaseDish.Memo,BaseDish.SalePrice, BaseDish.DishName2 from (SELECT '-1' AS UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,SUM(DishTotalMoney) DishTotalMoney,SUM(DishZuoFaMoney) DishZuoFaMoney,SUM(DishNum) DishNum,SUM(DishTuiCaiNum) DishTuiCaiNum,SUM(DishZengSongNum) DishZengSongNum,SUM(DishZheKouMoney) DishZheKouMoney,SUM(DishPaidMoney) DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,OriginPrice " +
                        " FROM OrderZhuoTaiDish WHERE  OrderID='" + sqlOrderId + "'" +
                        " AND IsPackage <> 1 AND IFNULL(ParentID,'')= ''" +
                        " and DishTypeID<>'" + SysStoreCode + "'" +
                        " GROUP BY DishID,DishName,ZuoFaNames,KouWeiNames,DishPrice,DishVIPPrice,UnitName,IsPackage,DishTypeID,IsTeJia,Memo6,OriginPrice " +
                        " UNION " +
                        " SELECT UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishTotalMoney,DishZuoFaMoney,DishNum,DishTuiCaiNum,DishZengSongNum,DishZheKouMoney,DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,OriginPrice FROM OrderZhuoTaiDish WHERE OrderID='" + sqlOrderId + "' AND IsPackage = 1 and DishTypeID<>'" + SysStoreCode + "')" +
                        " as t INNER JOIN BaseDish ON BaseDish.UID = t.DishID INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID " +
                        " ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder";

                // The query has two halves. Non-package, top-level dishes are grouped by name,
                // price and option columns, with their quantities and money summed, and get the
                // constant UID '-1'. Package dishes are listed one row each with their real UID,
                // which is what the package-children lookup later matches on. Rows of the
                // SysStoreCode type are left out, and the result is sorted by type PrintOrder,
                // then dish DisplayOrder. The His variant differs only in its source table.
                if (his)
                    dishDetailSql = "select t.*,BaseDish.Memo,BaseDish.SalePrice,BaseDish.DishName2 from (SELECT '-1' AS UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,SUM(DishTotalMoney) DishTotalMoney,SUM(DishZuoFaMoney) DishZuoFaMoney,SUM(DishNum) DishNum,SUM(DishTuiCaiNum) DishTuiCaiNum,SUM(DishZengSongNum) DishZengSongNum,SUM(DishZheKouMoney) DishZheKouMoney,SUM(DishPaidMoney) DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,OriginPrice " +
                        " FROM HisOrderZhuoTaiDish WHERE  OrderID='" + sqlOrderId + "'" +
                        " AND IsPackage <> 1 AND IFNULL(ParentID,'')= ''" +
                        " and DishTypeID<>'" + SysStoreCode + "'" +
                        " GROUP BY DishID,DishName,ZuoFaNames,KouWeiNames,DishPrice,DishVIPPrice,UnitName,IsPackage,DishTypeID,IsTeJia,Memo6,OriginPrice " +
                        " UNION " +
                        " SELECT UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishTotalMoney,DishZuoFaMoney,DishNum,DishTuiCaiNum,DishZengSongNum,DishZheKouMoney,DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,OriginPrice FROM HisOrderZhuoTaiDish WHERE OrderID='" + sqlOrderId + "' AND IsPackage = 1 and DishTypeID<>'" + SysStoreCode + "')" +
                        " as t INNER JOIN BaseDish ON BaseDish.UID = t.DishID INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID " +
                        " ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder";

                // Every later dish loop reads this table. DishZengSongNum, DishTuiCaiNum,
                // DishPrice, IsTeJia, IsPackage, DishZheKouMoney and the joined BaseDish columns
                // must be present and convertible, or the conversions below throw.
                DataTable dishDetailTable = DataManager.Instance.executeQueryReturnTable(dishDetailSql, null);

                //套菜详情（历史消费/在台消费）
                string packageDishSql = @"SELECT OrderPackageDishDetail.*, BaseDish.Memo ,BaseDish.DishName2 FROM OrderPackageDishDetail INNER JOIN BaseDish on BaseDish.UID=OrderPackageDishDetail.DishID  inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID WHERE OrderPackageDishDetail.OrderID = '" + sqlOrderId + "' AND OrderPackageDishDetail.DishStatusID = 1 AND IFNULL(OrderPackageDishDetail.ParentID,'') = '' ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                // Only package child rows with DishStatusID 1 and an empty ParentID are fetched.
                // Each row carries the OrderZhuoTaiDishID of the package row it belongs to.
                if (his)
                    packageDishSql = @"SELECT HisOrderPackageDishDetail.*, BaseDish.Memo ,BaseDish.DishName2 FROM HisOrderPackageDishDetail INNER JOIN BaseDish on BaseDish.UID=HisOrderPackageDishDetail.DishID  inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID WHERE HisOrderPackageDishDetail.OrderID = '" + sqlOrderId + "' AND HisOrderPackageDishDetail.DishStatusID = 1 AND IFNULL(HisOrderPackageDishDetail.ParentID,'') = '' ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                DataTable packageDishTable = DataManager.Instance.executeQueryReturnTable(packageDishSql, null);

                //结算方式详情（历史消费/在台消费）
                string cwkmSql = @"SELECT OrderJieSuan.*,BaseCaiWuKeMu.IfShiShou FROM OrderJieSuan INNER JOIN BaseCaiWuKeMu ON OrderJieSuan.CWKMID = BaseCaiWuKeMu.UID WHERE OrderJieSuan.OrderID='" + sqlOrderId + "' AND OrderJieSuan.IsValid = 1 ORDER BY BaseCaiWuKeMu.IfShiShou, OrderJieSuan.JieSuanOrder";
                // Payments come from valid settlement rows only, joined to BaseCaiWuKeMu for
                // IfShiShou. They are ordered by IfShiShou, then JieSuanOrder, and the printed
                // payment list keeps that order.
                if (his)
                    cwkmSql = @"SELECT HisOrderJieSuan.*,BaseCaiWuKeMu.IfShiShou FROM HisOrderJieSuan INNER JOIN BaseCaiWuKeMu ON HisOrderJieSuan.CWKMID = BaseCaiWuKeMu.UID WHERE HisOrderJieSuan.OrderID='" + sqlOrderId + "' AND HisOrderJieSuan.IsValid = 1 ORDER BY BaseCaiWuKeMu.IfShiShou,HisOrderJieSuan.JieSuanOrder";



                // cwkmTable is read twice: once to build the member and signed-bill text, and once
                // to build the printed payment list.
                DataTable cwkmTable = DataManager.Instance.executeQueryReturnTable(cwkmSql, null);

                //2014-05-21 特加了单品折扣信息
                string danpinzhekouSql = " select DishName+'(-'+cast((100-ZheKouParam) as varchar(10) )+')' as 单品折扣名称,DishZheKouMoney as 单品折扣金额 from " +
                                               "           ( " +
                                               "             select DishName,ZheKouParam,IFNULL(DishZheKouMoney,0) as DishZheKouMoney,AddTime from OrderZhuoTaiDish with(nolock)  where OrderID='" + sqlOrderId + "' and ZheKouParam<100 " +
                                               "             UNION " +
                                               "             select DishName,ZheKouParam,IFNULL(DishZheKouMoney,0) as DishZheKouMoney,AddTime from OrderZhuoTaiDish with(nolock)  where OrderID='" + sqlOrderId + "' and ZheKouParam<100 " +
                                               "           ) as t order by t.AddTime asc ";

                // Each discount line is named as DishName followed by the reduction in brackets,
                // e.g. ZheKouParam 85 gives "DishName(-15)". Only rows below 100 qualify. In the
                // his case the union reads both the history and the current dish table, and UNION
                // drops identical rows.
                if (his)
                    danpinzhekouSql = " select DishName+'(-'+cast((100-ZheKouParam) as varchar(10) )+')' as 单品折扣名称,DishZheKouMoney as 单品折扣金额 from " +
                                            "           ( " +
                                            "             select DishName,ZheKouParam,IFNULL(DishZheKouMoney,0) as DishZheKouMoney,AddTime from HisOrderZhuoTaiDish with(nolock)  where OrderID='" + sqlOrderId + "' and ZheKouParam<100 " +
                                            "             UNION " +
                                            "             select DishName,ZheKouParam,IFNULL(DishZheKouMoney,0) as DishZheKouMoney,AddTime from OrderZhuoTaiDish with(nolock)  where OrderID='" + sqlOrderId + "' and ZheKouParam<100 " +
                                            "           ) as t order by t.AddTime asc ";
                DataTable itemDiscountTable = DataManager.Instance.executeQueryReturnTable(danpinzhekouSql, null);
                // Renaming the table makes it match the "itemDiscountTable" data source name used
                // by the report; the table is added to the DataSet later as a copy.
                itemDiscountTable.TableName = "itemDiscountTable";

                //2014-05-21 特加了统计信息 
                string statisticsSql = @"SELECT IFNULL(sum(DishTotalMoney),0) as 统计类型菜品金额, StatisticsName as 统计类型菜品名称 FROM(
                                        	SELECT OrderZhuoTaiDish.DishTotalMoney,OrderZhuoTaiDish.DishPaidMoney,BaseDishStatisticsType.StatisticsName,CAST(replace(BaseDishStatisticsType.StatisticsCode,'#','') AS int) as StatisticsCode
                                                from OrderZhuoTaiDish 
                                                 INNER JOIN BaseDish ON BaseDish.UID = OrderZhuoTaiDish.DishID 
                                                 INNER JOIN BaseDishStatisticsType ON BaseDish.StatisticsTypeID = BaseDishStatisticsType.UID 
                                                 WHERE OrderZhuoTaiDish.OrderID = '" + sqlOrderId + "') as t GROUP BY StatisticsCode,StatisticsName order by StatisticsCode";

                // The inner query turns StatisticsCode into an integer by stripping '#', e.g.
                // "#07" becomes 7, so the groups sort numerically. Each group sums DishTotalMoney,
                // with IFNULL turning an empty sum into 0.
                if (his)
                    statisticsSql = @"SELECT IFNULL(sum(DishTotalMoney),0) as 统计类型菜品金额, StatisticsName as 统计类型菜品名称 FROM(
                                        	SELECT HisOrderZhuoTaiDish.DishTotalMoney,HisOrderZhuoTaiDish.DishPaidMoney,BaseDishStatisticsType.StatisticsName,CAST(replace(BaseDishStatisticsType.StatisticsCode,'#','') AS int) as StatisticsCode
                                                from HisOrderZhuoTaiDish 
                                                 INNER JOIN BaseDish ON BaseDish.UID = HisOrderZhuoTaiDish.DishID 
                                                 INNER JOIN BaseDishStatisticsType ON BaseDish.StatisticsTypeID = BaseDishStatisticsType.UID 
                                                 WHERE HisOrderZhuoTaiDish.OrderID = '" + sqlOrderId + "') as t GROUP BY StatisticsCode,StatisticsName order by StatisticsCode";

                DataTable statisticsTable = DataManager.Instance.executeQueryReturnTable(statisticsSql, null);
                statisticsTable.TableName = "statisticsTable";
                // The extra column holds a second formatting of the same amount and is filled in
                // the loop below.
                statisticsTable.Columns.Add("统计类型菜品金额2", typeof(string));//[condition:ifNull=1]<>1
                for (int i = 0; i < statisticsTable.Rows.Count; i++)
                {
                    // The amount column is overwritten in place with money-formatted text, and the
                    // second column is then built from that text. The second conversion therefore
                    // parses the formatted value rather than the raw sum, so the formatter's
                    // output must stay readable by Convert.ToDecimal.
                    statisticsTable.Rows[i]["统计类型菜品金额"] = Common.decimalMoneyFormatter(Convert.ToDecimal(statisticsTable.Rows[i]["统计类型菜品金额"].ToString()));
                    statisticsTable.Rows[i]["统计类型菜品金额2"] = Common.decimalFormatter(Convert.ToDecimal(statisticsTable.Rows[i]["统计类型菜品金额"].ToString()));
                }

                //优惠部分
                string zhekouSql = "SELECT OrderZheKou.*,BaseZheKouTemplate.IsHuiYuanPrice FROM OrderZheKou LEFT JOIN BaseZheKouTemplate ON OrderZheKou.ZKID = BaseZheKouTemplate.UID WHERE OrderZheKou.OrderID='" + sqlOrderId + "' AND OrderZheKou.BAK2 <> '0'";
                if (his)
                    zhekouSql = "SELECT HisOrderZheKou.*,BaseZheKouTemplate.IsHuiYuanPrice FROM HisOrderZheKou LEFT JOIN BaseZheKouTemplate ON HisOrderZheKou.ZKID = BaseZheKouTemplate.UID WHERE HisOrderZheKou.OrderID='" + sqlOrderId + "' AND HisOrderZheKou.BAK2 <> '0'";

                // zhekouTable only decides which discount lines are shown and supplies the last
                // discount's ZKName; the amounts themselves come from the order header.
                DataTable zhekouTable = DataManager.Instance.executeQueryReturnTable(zhekouSql, null);


                //桌台号
                string BillDesk = string.Empty;
                //服务员
                string BillWatier = string.Empty;

                // Table names are joined with commas, with a comma after every non-empty name
                // except one on the last row; e.g. rows "A1" and "B2" give "A1,B2". The waiter is
                // the last non-empty WaiterName across all rows.
                for (int i = 0; i < orderZTInfo.Rows.Count; i++)
                {
                    string zhuoTaiName = orderZTInfo.Rows[i]["ZhuoTaiName"].ToString().Trim();
                    string waiterName = orderZTInfo.Rows[i]["WaiterName"].ToString().Trim();
                    if (!string.IsNullOrEmpty(zhuoTaiName))
                        BillDesk += zhuoTaiName + (i == orderZTInfo.Rows.Count - 1 ? "" : ",");
                    if (!string.IsNullOrEmpty(waiterName))
                        BillWatier = waiterName;
                }
                //餐别
                string canBieName = string.Empty;
                // AddTime is read as text with 'T' replaced by a space, so a value in
                // yyyy-MM-ddTHH:mm:ss form can be handled by DateTime.Parse. The meal period comes
                // back as a dictionary; when it is null, the name stays empty.
                Dictionary<string, Object> csb = QianTai.getCurrentCanBieByTime(DateTime.Parse(orderInfo.Rows[0]["AddTime"].ToString().Replace("T", " ")));
                if (!Equals(csb, null))
                    canBieName = csb["CBName"].ToString();

                // The gift total sums DishZengSongNum times DishPrice over the dish rows, e.g. 2
                // gifted at 38 plus 1 at 12 gives 88. Grouped rows already carry summed counts, so
                // each group counts once.
                decimal zengSongTotal = 0;
                //计算赠送部分总金额
                for (int i = 0; i < dishDetailTable.Rows.Count; i++)
                {
                    DataRow dishRow = dishDetailTable.Rows[i];
                    if (Convert.ToDecimal(dishRow["DishZengSongNum"].ToString()) > 0)
                        zengSongTotal += Convert.ToDecimal(dishRow["DishZengSongNum"].ToString()) * Convert.ToDecimal(dishRow["DishPrice"].ToString());
                }
                zengSongTotal = Common.parseFormattedFloatNum(zengSongTotal);
                //计算退菜部分总金额
                decimal tuiCaiTotal = 0;
                // The return total follows the same pattern with DishTuiCaiNum, e.g. 1 returned at
                // 45 adds 45.
                for (int i = 0; i < dishDetailTable.Rows.Count; i++)
                {
                    DataRow dishRow = dishDetailTable.Rows[i];
                    if (Convert.ToDecimal(dishRow["DishTuiCaiNum"].ToString()) > 0)
                        tuiCaiTotal += Convert.ToDecimal(dishRow["DishTuiCaiNum"].ToString()) * Convert.ToDecimal(dishRow["DishPrice"].ToString());
                }
                tuiCaiTotal = Common.parseFormattedFloatNum(tuiCaiTotal);

                //会员信息
                string memberInfo = string.Empty;
                //会员消费方式
                for (int i = 0; i < cwkmTable.Rows.Count; i++)
                {
                    // Each payment row may add lines to memberInfo. The try around each row means
                    // a failure stops only that row's text; the remaining payments are still
                    // processed.
                    DataRow payRow = cwkmTable.Rows[i];
                    try
                    {
                        // For member-card payments, Memo3 holds Base64 text of a JSON object with
                        // the card data. A decoding failure or a missing key throws into the empty
                        // inner catch, and any lines already appended for that payment stay in
                        // memberInfo.
                        if (isSpecialPayMannerInclude(payRow["CWKMID"].ToString(), "会员卡") && !string.IsNullOrEmpty(payRow["Memo3"].ToString()))//会员支付方式
                        {
                            try
                            {
                                var memo3 = Common.decodeBase64(payRow["Memo3"].ToString());
                                JObject cardInfoJson = (JObject)JsonConvert.DeserializeObject(memo3);
                                if (!Equals(cardInfoJson, null))
                                {
                                    // The name, card number and level lines appear only when
                                    // memeberName (the JSON key as spelled) is not empty. The
                                    // amount lines below are written for every card payment whose
                                    // JSON parses.
                                    if (!string.IsNullOrEmpty(cardInfoJson["memeberName"].ToString()))
                                    {
                                        memberInfo = memberInfo + "会员:" + cardInfoJson["memeberName"].ToString() + "\r\n";
                                        // The card number goes through HYCardIsEncryptForRMReport
                                        // before printing, just like the 加密会员卡号 header field.
                                        memberInfo = memberInfo + "会员卡卡号:" + HYCardIsEncryptForRMReport(cardInfoJson["cardNo"].ToString()) + "\r\n";
                                        string MemberTypeName = string.Empty;
                                        try
                                        {
                                            // A missing cardLevelName key gives an empty level
                                            // instead of an exception.
                                            MemberTypeName = cardInfoJson["cardLevelName"] == null ? "" : cardInfoJson["cardLevelName"].ToString();
                                        }
                                        catch (Exception exp)
                                        {
                                            MemberTypeName = "";
                                        }
                                        memberInfo = memberInfo + "卡等级:" + MemberTypeName + "\r\n";
                                    }
                                    // The payManner text from the card data labels the amount
                                    // spent.
                                    memberInfo = memberInfo + cardInfoJson["payManner"].ToString() + "消费:" + Common.decimalMoneyFormatter(decimal.Parse(cardInfoJson["payMoney"].ToString())) + "\r\n";
                                    // Worked example: payMoney 100 and zsHisMoney 20 print a
                                    // recharge part of 80 and a gift part of 20. On the next
                                    // lines, czMoney 50 and zsMoney 10 print a remaining total of
                                    // 60, split into 50 and 10.
                                    memberInfo = memberInfo + "(充值部分:" + Common.decimalMoneyFormatter(decimal.Parse(cardInfoJson["payMoney"].ToString()) - decimal.Parse(cardInfoJson["zsHisMoney"].ToString())) + " 赠送部分: " + Common.decimalMoneyFormatter(decimal.Parse(cardInfoJson["zsHisMoney"].ToString())) + ")\r\n";
                                    memberInfo = memberInfo + "原金额:" + Common.decimalMoneyFormatter(decimal.Parse(cardInfoJson["beforeMoney"].ToString())) + "剩余金额:" + Common.decimalMoneyFormatter(decimal.Parse(cardInfoJson["czMoney"].ToString()) + decimal.Parse(cardInfoJson["zsMoney"].ToString())) + "\r\n";
                                    memberInfo = memberInfo + "(充值余额:" + Common.decimalMoneyFormatter(decimal.Parse(cardInfoJson["czMoney"].ToString())) + " 赠送余额:" + Common.decimalMoneyFormatter(decimal.Parse(cardInfoJson["zsMoney"].ToString())) + ")\r\n";
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (isSpecialPayManner(payRow["CWKMID"].ToString(), "签单"))//签单
                        {
                            // For signed bills, Memo3 is plain comma-separated text. Part 0 prints
                            // as the signer and part 1 as the unit, e.g. "X,Y". With fewer than
                            // two parts the index throws, the per-row catch swallows it, and only
                            // the signer line is kept.
                            string memo3 = payRow["Memo3"].ToString();
                            string[] memo3Data = memo3.Split(',');
                            //会员信息--签单金额
                            //会员信息--签单单位
                            memberInfo = memberInfo + "签单人:" + memo3Data[0] + "签单金额:" + Common.decimalMoneyFormatter(decimal.Parse(payRow["ShiShouMoney"].ToString())) + "\r\n";
                            memberInfo = memberInfo + "签单单位:" + memo3Data[1] + "\r\n";
                        }
                    }
                    catch (Exception exp)
                    {
                    }
                }

                //积分信息
                string jfInfo = string.Empty;
                // BAK1 is read as three comma-separated values, and only exactly three parts
                // produce text. They print in the order part 1 (获得积分), part 0 (原有积分), part 2
                // (积分总计); e.g. "100,20,120" prints 20, 100, 120. Any other count leaves jfInfo
                // empty.
                string[] jfInfoMaps = orderInfo.Rows[0]["BAK1"].ToString().Split(',');
                if (jfInfoMaps.Length == 3)
                {
                    jfInfo = jfInfo + "获得积分:" + jfInfoMaps[1] + "\r\n";
                    jfInfo = jfInfo + "原有积分:" + jfInfoMaps[0] + "\r\n";
                    jfInfo = jfInfo + "积分总计:" + jfInfoMaps[2] + "\r\n";
                }

                decimal FWF = 0, JSF = 0, dishTotalMoney = 0;
                // FWF collects rows named 服务费 and JSF collects rows named 计时费, while
                // dishTotalMoney sums every row of zrcDishInfoTable. For example, rows 服务费 20 and
                // 计时费 10 give FWF 20, JSF 10 and dishTotalMoney 30.
                if (zrcDishInfoTable.Rows.Count > 0)
                {
                    for (int i = 0; i < zrcDishInfoTable.Rows.Count; i++)
                    {
                        string disName = zrcDishInfoTable.Rows[i]["DishName"].ToString();
                        decimal totalMoney = Convert.ToDecimal(zrcDishInfoTable.Rows[i]["DishTotalMoney"]);
                        if (disName.Equals("服务费"))
                        {
                            FWF += Convert.ToDecimal(totalMoney);
                        }
                        if (disName.Equals("计时费"))
                        {
                            JSF += Convert.ToDecimal(totalMoney);
                        }
                        dishTotalMoney += totalMoney;
                    }
                }

                // Every column is a string, and rows are filled by index. The position of each Add
                // here must therefore stay in step with the dr[0]..dr[16] assignments below;
                // inserting a column shifts every index after it.
                DataTable dishTable = new DataTable();
                dishTable.TableName = "dishTable";

                //品名
                dishTable.Columns.Add("品名", typeof(string));
                //别名
                dishTable.Columns.Add("别名", typeof(string));
                //数量
                dishTable.Columns.Add("数量", typeof(string));
                //单价
                dishTable.Columns.Add("单价", typeof(string));
                //单价2 = 123453.00
                dishTable.Columns.Add("单价2", typeof(string));//[condition:ifNull=1]<>1
                //会员价
                dishTable.Columns.Add("会员价", typeof(string));
                //折扣价
                dishTable.Columns.Add("折扣价", typeof(string));
                //小计
                dishTable.Columns.Add("小计", typeof(string));
                //金额
                dishTable.Columns.Add("金额", typeof(string));
                //金额 = 123453.00
                dishTable.Columns.Add("金额2", typeof(string));//[condition:ifNull=1]<>1
                //菜品简介
                dishTable.Columns.Add("菜品简介", typeof(string));
                //单位
                dishTable.Columns.Add("单位", typeof(string));
                //口味
                dishTable.Columns.Add("口味", typeof(string));
                //做法
                dishTable.Columns.Add("做法", typeof(string));
                //原价
                dishTable.Columns.Add("原价", typeof(string));
                //做法价格
                dishTable.Columns.Add("做法加价", typeof(string));
                //折前减做法
                dishTable.Columns.Add("折前减做法", typeof(string));

                // For each dish row, the main report row is written first, then any 配料 rows from
                // Memo6, then the child rows of a package. Children therefore print directly under
                // their parent.
                for (int i = 0; i < dishDetailTable.Rows.Count; i++)
                {
                    DataRow dishRow = dishDetailTable.Rows[i];
                    //品名
                    string retDishNameRep = string.Empty;
                    //别名
                    string retDishName2Rep = string.Empty;
                    //拼接菜品名称，是特价菜加括号。再给 套 菜开头加上'(套)'
                    retDishNameRep = Convert.ToBoolean(dishRow["IsTeJia"]) ? "(特)" + dishRow["DishName"].ToString() : dishRow["DishName"].ToString();
                    // Prefixes stack in a fixed order: (特) first, then (套) in front of it, then ↓
                    // in front when DishZheKouMoney is positive. A discounted special package thus
                    // prints as "↓(套)(特)Name". The alias gets the same treatment with (s) and (p).
                    retDishNameRep = (Convert.ToBoolean(dishRow["IsPackage"]) ? "(套)" : "") + retDishNameRep;
                    retDishNameRep = Convert.ToDecimal(dishRow["DishZheKouMoney"]) > 0 ? "↓" + retDishNameRep : retDishNameRep;

                    //拼接菜品名称，是特价菜加括号。再给 套 菜开头加上'(套)'
                    retDishName2Rep = Convert.ToBoolean(dishRow["IsTeJia"]) ? "(s)" + dishRow["DishName2"].ToString() : dishRow["DishName2"].ToString();
                    retDishName2Rep = (Convert.ToBoolean(dishRow["IsPackage"]) ? "(p)" : "") + retDishName2Rep;
                    // Both names are built before the zero-quantity check that follows. A row
                    // whose quantity formats as "0" is skipped together with its 配料 and package
                    // children.
                    retDishName2Rep = Convert.ToDecimal(dishRow["DishZheKouMoney"]) > 0 ? "↓" + retDishName2Rep : retDishName2Rep;
                    //菜品数量为0 则不显示
                    if (Common.decimalFormatter(Convert.ToDecimal(dishRow["DishNum"])).Equals("0"))
                        continue;

                    //2015-07-17 菜品菜量小数位数报表显示
                    DataRow dr = dishTable.NewRow();
                    dr[0] = retDishNameRep;
                    dr[1] = retDishName2Rep;

                    // The setting is read from system config on every dish row. The value "1"
                    // prints the quantity with three decimals through decimalFormatter; any other
                    // value keeps the stored text with trailing zeros removed.
                    string sfxswdwxszh = Common.getSystemConfig("IsShowPrecisionForWeightUnit", "0");
                    if (sfxswdwxszh.Equals("1"))
                        dr[2] = Common.decimalFormatter(Convert.ToDecimal(dishRow["DishNum"]), 3);
                    else
                    {
                        string Num = dishRow["DishNum"].ToString();
                        // Zeros are stripped only when the text contains a dot. So "2.500" becomes
                        // "2.5", "3.00" becomes "3" (the dot is removed too), and "10" stays "10".
                        dr[2] = Num.IndexOf(".") > -1 ? Num.TrimEnd("0".ToCharArray()).TrimEnd(".".ToCharArray()) : Num;
                    }

                    // 单价 and 单价2 carry the same price, once through decimalMoneyFormatter and once
                    // through decimalFormatter, so a template can pick either form. The same
                    // pairing is used for the 金额 columns and for the "2" columns of the other
                    // tables.
                    dr[3] = Common.decimalMoneyFormatter(Convert.ToDecimal(dishRow["DishPrice"].ToString()));
                    dr[4] = Common.decimalFormatter(Convert.ToDecimal(dishRow["DishPrice"].ToString()));//[condition:ifNull=1]<>1
                    dr[5] = "";
                    // Index 6 is the 折扣价 column and receives the formatted DishVIPPrice. Index 5
                    // (会员价) and index 7 (小计) stay empty.
                    dr[6] = Common.decimalFormatter(Convert.ToDecimal(dishRow["DishVIPPrice"].ToString()));//[condition:ifNull=1]<>1
                    //小计，用不了这么多，所以为空
                    dr[7] = "";
                    dr[8] = Common.decimalMoneyFormatter(Convert.ToDecimal(dishRow["DishTotalMoney"].ToString()));
                    dr[9] = Common.decimalFormatter(Convert.ToDecimal(dishRow["DishTotalMoney"].ToString()));//[condition:ifNull=1]<>1
                    dr[10] = dishRow["Memo"].ToString();
                    dr[11] = dishRow["UnitName"].ToString();
                    dr[12] = dishRow["KouWeiNames"].ToString();
                    dr[13] = dishRow["ZuoFaNames"].ToString();
                    dr[14] = Common.decimalMoneyFormatter(Convert.ToDecimal(dishRow["OriginPrice"].ToString()));
                    // 做法加价 holds the summed DishZuoFaMoney. The next column subtracts it from
                    // DishTotalMoney, e.g. a total of 58 with 8 of 做法 gives 50.
                    dr[15] = Common.decimalMoneyFormatter(Convert.ToDecimal(dishRow["DishZuoFaMoney"].ToString()));
                    //折前减做法 = 菜品金额 - 做法金额
                    dr[16] = Common.decimalMoneyFormatter(Convert.ToDecimal(dishRow["DishTotalMoney"].ToString()) - Convert.ToDecimal(dishRow["DishZuoFaMoney"].ToString()));
                    // The main row is added before its extras, so the table order matches the
                    // print order.
                    dishTable.Rows.Add(dr);

                    //配料
                    if (!Equals(dishRow["Memo6"], null) && !string.IsNullOrEmpty(dishRow["Memo6"].ToString().Trim()))
                    {
                        // Memo6 is split on commas, and each part becomes its own row with "(配)"
                        // in both name columns and every other column empty; e.g. "a,b" adds two
                        // rows. An empty part between doubled commas still produces a row.
                        string[] peiliao = dishRow["Memo6"].ToString().Trim().Split(',');
                        for (int j = 0; j < peiliao.Count(); j++)
                        {
                            string pl = peiliao[j];
                            DataRow drPl = dishTable.NewRow();
                            drPl[0] = "(配)" + pl;
                            drPl[1] = "(配)" + pl;
                            drPl[2] = "";
                            drPl[3] = "";
                            drPl[4] = "";
                            drPl[5] = "";
                            drPl[6] = "";
                            drPl[7] = "";
                            drPl[8] = "";
                            drPl[9] = "";
                            drPl[10] = "";
                            drPl[11] = "";
                            drPl[12] = "";
                            drPl[13] = "";
                            drPl[14] = "";
                            drPl[15] = "";
                            drPl[16] = "";
                            dishTable.Rows.Add(drPl);
                        }
                    }

                    //如果此菜品为套菜菜式则找出此套菜内的子项菜名
                    if (Convert.ToBoolean(dishRow["IsPackage"]))
                    {
                        for (int j = 0; j < packageDishTable.Rows.Count; j++)
                        {
                            DataRow packageDishRow = packageDishTable.Rows[j];
                            // Child rows are matched by comparing the parent's UID with
                            // OrderZhuoTaiDishID. Grouped rows carry UID "-1", but only package
                            // rows reach this loop, and those keep their real UID from the query.
                            // The whole packageDishTable is scanned for each package row.
                            if (dishRow["UID"].ToString().Equals(packageDishRow["OrderZhuoTaiDishID"].ToString()))
                            {
                                DataRow dr1 = dishTable.NewRow();

                                // Children are marked with "* " and show quantity, memo, unit,
                                // taste and method. Every price and amount column is left empty
                                // for them.
                                dr1[0] = "* " + packageDishRow["DishName"].ToString();
                                dr1[1] = "* " + packageDishRow["DishName2"].ToString();

                                //2015-07-17 菜品菜量小数位数报表显示
                                sfxswdwxszh = Common.getSystemConfig("IsShowPrecisionForWeightUnit", "0");
                                if (sfxswdwxszh.Equals("1"))
                                    dr1[2] = Common.decimalFormatter(Convert.ToDecimal(packageDishRow["DishNum"]), 3);
                                else
                                {
                                    string Num = packageDishRow["DishNum"].ToString();
                                    dr1[2] = Num.IndexOf(".") > -1 ? Num.TrimEnd("0".ToCharArray()).TrimEnd(".".ToCharArray()) : Num;
                                }

                                dr1[3] = "";
                                dr1[4] = "";
                                dr1[5] = "";
                                dr1[6] = "";
                                dr1[7] = "";
                                dr1[8] = "";
                                dr1[9] = "";
                                dr1[10] = packageDishRow["Memo"].ToString();
                                dr1[11] = packageDishRow["UnitName"].ToString();
                                dr1[12] = packageDishRow["KouWeiNames"].ToString();
                                dr1[13] = packageDishRow["ZuoFaNames"].ToString();
                                dr1[14] = "";
                                dr1[15] = "";
                                dr1[16] = "";
                                dishTable.Rows.Add(dr1);
                            }
                        }
                    }
                }

                // As in dishTable, the column order here drives the positional drZS assignments
                // below.
                DataTable dishZSTable = new DataTable();
                dishZSTable.TableName = "dishZSTable";

                //赠菜菜名
                dishZSTable.Columns.Add("赠菜菜名", typeof(string));
                //赠菜别名
                dishZSTable.Columns.Add("赠菜别名", typeof(string));
                //单价
                dishZSTable.Columns.Add("赠菜单价", typeof(string));
                //单价2 = 123453.00
                dishZSTable.Columns.Add("赠菜单价2", typeof(string));//[condition:ifNull=1]<>1
                //数量
                dishZSTable.Columns.Add("赠菜数量", typeof(string));
                //金额
                dishZSTable.Columns.Add("赠菜金额", typeof(string));
                //金额 = 123453.00
                dishZSTable.Columns.Add("赠菜金额2", typeof(string));//[condition:ifNull=1]<>1
                //单位
                dishZSTable.Columns.Add("赠菜单位", typeof(string));
                //类型：赠送
                dishZSTable.Columns.Add("赠菜类型", typeof(string));

                //赠菜
                for (int i = 0; i < dishDetailTable.Rows.Count; i++)
                {
                    // Each dish row with a positive DishZengSongNum gives one gift row whose
                    // amount is count times DishPrice, e.g. 2 at 38 gives 76. This is the same
                    // product that row added to zengSongTotal.
                    if (Convert.ToDecimal(dishDetailTable.Rows[i]["DishZengSongNum"].ToString()) > 0)
                    {
                        DataRow drZS = dishZSTable.NewRow();
                        drZS[0] = dishDetailTable.Rows[i]["DishName"].ToString();
                        drZS[1] = dishDetailTable.Rows[i]["DishName2"].ToString();
                        drZS[2] = Common.decimalMoneyFormatter(Convert.ToDecimal(dishDetailTable.Rows[i]["DishPrice"].ToString()));
                        drZS[3] = Common.decimalFormatter(Convert.ToDecimal(dishDetailTable.Rows[i]["DishPrice"].ToString()));//[condition:ifNull=1]<>1
                        drZS[4] = RemovePoit(dishDetailTable.Rows[i]["DishZengSongNum"].ToString());
                        drZS[5] = Common.decimalMoneyFormatter(Convert.ToDecimal(dishDetailTable.Rows[i]["DishZengSongNum"].ToString()) * Convert.ToDecimal(dishDetailTable.Rows[i]["DishPrice"].ToString()));
                        drZS[6] = Common.decimalFormatter(Convert.ToDecimal(dishDetailTable.Rows[i]["DishZengSongNum"].ToString()) * Convert.ToDecimal(dishDetailTable.Rows[i]["DishPrice"].ToString()));//[condition:ifNull=1]<>1
                        drZS[7] = dishDetailTable.Rows[i]["UnitName"].ToString();
                        drZS[8] = "赠送";
                        dishZSTable.Rows.Add(drZS);
                    }
                }

                // The column order again fixes the drTC indices used below.
                DataTable dishTCTable = new DataTable();
                dishTCTable.TableName = "dishTCTable";

                //退菜菜名
                dishTCTable.Columns.Add("退菜菜名", typeof(string));
                //退菜别名
                dishTCTable.Columns.Add("退菜别名", typeof(string));
                //退菜数量
                dishTCTable.Columns.Add("退菜数量", typeof(string));
                //退菜单位
                dishTCTable.Columns.Add("退菜单位", typeof(string));
                //退菜类型
                dishTCTable.Columns.Add("退菜类型", typeof(string));
                //退菜单价
                dishTCTable.Columns.Add("退菜单价", typeof(string));
                //退菜单价2 = 123453.00
                dishTCTable.Columns.Add("退菜单价2", typeof(string));//[condition:ifNull=1]<>1
                //退菜金额
                dishTCTable.Columns.Add("退菜金额", typeof(string));
                //退菜金额 = 123453.00
                dishTCTable.Columns.Add("退菜金额2", typeof(string));//[condition:ifNull=1]<>1
                for (int i = 0; i < dishDetailTable.Rows.Count; i++)
                {
                    // Each dish row with a positive DishTuiCaiNum gives one return row, with
                    // amount count times DishPrice, e.g. 1 at 45 gives 45. This matches that row's
                    // share of tuiCaiTotal.
                    if (Convert.ToDecimal(dishDetailTable.Rows[i]["DishTuiCaiNum"].ToString()) > 0)
                    {
                        DataRow drTC = dishTCTable.NewRow();
                        drTC[0] = dishDetailTable.Rows[i]["DishName"].ToString();
                        drTC[1] = dishDetailTable.Rows[i]["DishName2"].ToString();
                        drTC[2] = RemovePoit(dishDetailTable.Rows[i]["DishTuiCaiNum"].ToString());
                        drTC[3] = dishDetailTable.Rows[i]["UnitName"].ToString();
                        drTC[4] = "退菜";
                        drTC[5] = Common.decimalMoneyFormatter(Convert.ToDecimal(dishDetailTable.Rows[i]["DishPrice"].ToString()));
                        drTC[6] = Common.decimalFormatter(Convert.ToDecimal(dishDetailTable.Rows[i]["DishPrice"].ToString()));//[condition:ifNull=1]<>1
                        drTC[7] = Common.decimalMoneyFormatter(Convert.ToDecimal(dishDetailTable.Rows[i]["DishTuiCaiNum"].ToString()) * Convert.ToDecimal(dishDetailTable.Rows[i]["DishPrice"].ToString()));
                        drTC[8] = Common.decimalFormatter(Convert.ToDecimal(dishDetailTable.Rows[i]["DishTuiCaiNum"].ToString()) * Convert.ToDecimal(dishDetailTable.Rows[i]["DishPrice"].ToString()));//[condition:ifNull=1]<>1
                        dishTCTable.Rows.Add(drTC);
                    }
                }

                // cwkmTable2 takes the report name "cwkmTable", so it stands in the DataSet under
                // the name the report expects. The queried cwkmTable itself is never added.
                DataTable cwkmTable2 = new DataTable();
                cwkmTable2.TableName = "cwkmTable";
                cwkmTable2.Columns.Add("支付方式名称", typeof(string));
                cwkmTable2.Columns.Add("支付方式金额", typeof(string));
                // The third column holds the amount with a "-" prefix when IfShiShou is false, so
                // a non-receipt payment of 30 shows as "-" before the formatted 30.
                cwkmTable2.Columns.Add("支付方式金额2", typeof(string));//[condition:ifNull=1]<>1

                // Each payment row yields at most one row, plus one 找零 row for cash with change.
                // Branch order matters: a method that passes the 现金 check never reaches the card
                // or coupon branches.
                for (int i = 0; i < cwkmTable.Rows.Count; i++)
                {
                    DataRow payRow = cwkmTable.Rows[i];
                    string cwkmId = payRow["CWKMID"].ToString().Trim();

                    DataRow cwkmRow = cwkmTable2.NewRow();

                    if (!isSpecialPayMannerInclude(cwkmId, "现金"))
                    {
                        // Member-card payments with Memo3 show the card number from the decoded
                        // JSON after the method name. If decoding or parsing throws, the catch
                        // still adds a plain row under CWKMName. If the JSON parses to null, no
                        // row is added.
                        if (isSpecialPayMannerInclude(cwkmId, "会员卡") && payRow["Memo3"] != null && payRow["Memo3"].ToString().Trim() != "")//会员支付方式
                        {
                            try
                            {
                                string memo3 = Common.decodeBase64(payRow["Memo3"].ToString().Trim());
                                JObject cardInfoJson = (JObject)JsonConvert.DeserializeObject(memo3);

                                if (!Equals(cardInfoJson, null))
                                {
                                    // The ?. operator guards only a null object; a DBNull name
                                    // becomes an empty string through ToString.
                                    cwkmRow[0] = payRow["CWKMName"]?.ToString() + "(" + cardInfoJson["cardNo"].ToString() + ")";
                                    cwkmRow[1] = Common.decimalMoneyFormatter(decimal.Parse(payRow["ShiShouMoney"].ToString()));
                                    cwkmRow[2] = bool.Parse(payRow["IfShiShou"].ToString()) ? Common.decimalMoneyFormatter(decimal.Parse(payRow["ShiShouMoney"].ToString())) : "-" + Common.decimalMoneyFormatter(decimal.Parse(payRow["ShiShouMoney"].ToString()));
                                    cwkmTable2.Rows.Add(cwkmRow);
                                }
                            }
                            catch (Exception)
                            {
                                cwkmRow[0] = payRow["CWKMName"];
                                cwkmRow[1] = Common.decimalMoneyFormatter(decimal.Parse(payRow["ShiShouMoney"].ToString()));
                                cwkmRow[2] = bool.Parse(payRow["IfShiShou"].ToString()) ? Common.decimalMoneyFormatter(decimal.Parse(payRow["ShiShouMoney"].ToString())) : "-" + Common.decimalMoneyFormatter(decimal.Parse(payRow["ShiShouMoney"].ToString()));
                                cwkmTable2.Rows.Add(cwkmRow);
                            }
                        }
                        else if (isSpecialPayManner(cwkmId, "抵用券") && payRow["Memo1"] != null && payRow["Memo1"].ToString().Trim() != "")//抵用券支付方式
                        {
                            // Voucher payments with Memo1 show Memo1 as a count after the name,
                            // e.g. Memo1 "2" gives "Name(2张)".
                            cwkmRow[0] = payRow["CWKMName"]?.ToString() + "(" + payRow["Memo1"]?.ToString() + "张)";
                            cwkmRow[1] = Common.decimalMoneyFormatter(decimal.Parse(payRow["ShiShouMoney"].ToString()));
                            cwkmRow[2] = bool.Parse(payRow["IfShiShou"].ToString()) ? Common.decimalMoneyFormatter(decimal.Parse(payRow["ShiShouMoney"].ToString())) : "-" + Common.decimalMoneyFormatter(decimal.Parse(payRow["ShiShouMoney"].ToString()));
                            cwkmTable2.Rows.Add(cwkmRow);
                        }
                        else if (isSpecialPayManner(cwkmId, "优惠券") && payRow["Memo3"] != null && payRow["Memo3"].ToString().Trim() != "")//优惠券支付方式
                        {
                            try
                            {
                                // Coupon rows are named from the JSON type through
                                // QuanNameConvertToChineseName, followed by usecount. Unlike the
                                // card branch, a decode or parse failure here adds no row at all.
                                string memo3 = Common.decodeBase64(payRow["Memo3"].ToString().Trim());
                                JObject cardInfoJson = (JObject)JsonConvert.DeserializeObject(memo3);

                                if (!Equals(cardInfoJson, null))
                                {
                                    cwkmRow[0] = CommonConvertMethod.QuanNameConvertToChineseName((cardInfoJson["type"]).ToString()) + "(" + cardInfoJson["usecount"].ToString() + "张)";
                                    cwkmRow[1] = Common.decimalMoneyFormatter(decimal.Parse(payRow["ShiShouMoney"].ToString()));
                                    cwkmRow[2] = bool.Parse(payRow["IfShiShou"].ToString()) ? Common.decimalMoneyFormatter(decimal.Parse(payRow["ShiShouMoney"].ToString())) : "-" + Common.decimalMoneyFormatter(decimal.Parse(payRow["ShiShouMoney"].ToString()));
                                    cwkmTable2.Rows.Add(cwkmRow);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else
                        {
                            // Any non-cash payment not taken by the branches above is listed under
                            // its CWKMName with its ShiShouMoney.
                            cwkmRow[0] = payRow["CWKMName"];
                            cwkmRow[1] = Common.decimalMoneyFormatter(decimal.Parse(payRow["ShiShouMoney"].ToString()));
                            cwkmRow[2] = bool.Parse(payRow["IfShiShou"].ToString()) ? Common.decimalMoneyFormatter(decimal.Parse(payRow["ShiShouMoney"].ToString())) : "-" + Common.decimalMoneyFormatter(decimal.Parse(payRow["ShiShouMoney"].ToString()));
                            cwkmTable2.Rows.Add(cwkmRow);
                        }
                    }
                    else
                    {
                        //计算现金收进的但还未加上找零的部分
                        cwkmRow[0] = payRow["CWKMName"];
                        // Cash rows show ShiShouMoney as stored, before any change is counted.
                        cwkmRow[1] = Common.decimalMoneyFormatter(decimal.Parse(payRow["ShiShouMoney"].ToString()));
                        cwkmRow[2] = bool.Parse(payRow["IfShiShou"].ToString()) ? Common.decimalMoneyFormatter(decimal.Parse(payRow["ShiShouMoney"].ToString())) : "-" + Common.decimalMoneyFormatter(decimal.Parse(payRow["ShiShouMoney"].ToString()));
                        cwkmTable2.Rows.Add(cwkmRow);

                        // When ZhaoLingMoney is positive, a 找零 row follows the cash row with the
                        // change in both amount columns and no sign, e.g. change of 8 adds a 找零
                        // row of 8. Adding it after the cash row prints the change directly
                        // beneath it.
                        if (decimal.Parse(payRow["ZhaoLingMoney"].ToString()) > 0)
                        {
                            DataRow zlPayRow = cwkmTable2.NewRow();
                            zlPayRow[0] = "找零";
                            zlPayRow[1] = Common.decimalMoneyFormatter(decimal.Parse(payRow["ZhaoLingMoney"].ToString()));
                            zlPayRow[2] = Common.decimalMoneyFormatter(decimal.Parse(payRow["ZhaoLingMoney"].ToString()));
                            cwkmTable2.Rows.Add(zlPayRow);
                        }
                    }
                }

                // yhTotalMoney stays "0" unless the discount block below runs.
                string yhTotalMoney = "0";
                DataTable yhTable2 = new DataTable();
                yhTable2.TableName = "yhTable";
                //优惠名称
                yhTable2.Columns.Add("优惠名称", typeof(string));
                //优惠金额
                yhTable2.Columns.Add("优惠金额", typeof(string));

                // The three header amounts drive the discount section. Each must parse as a
                // decimal, or the method ends in the outer catch.
                decimal zhekouMoney = decimal.Parse(orderInfo.Rows[0]["OrderZheKouMoney"].ToString());
                decimal youmianMoney = decimal.Parse(orderInfo.Rows[0]["OrderYouMianMoney"].ToString());
                decimal molingMoney = decimal.Parse(orderInfo.Rows[0]["OrderMoLingMoney"].ToString());

                // The section runs only when the three amounts sum to more than 0.001 away from
                // zero. For example, 10 + 5 + 0.3 = 15.3 runs it. Amounts that cancel out, such as
                // 0.3 and -0.3, skip it and leave the total at "0".
                if (Math.Abs(zhekouMoney + youmianMoney + molingMoney) > new decimal(0.001))
                {
                    //计算单品折扣总金额
                    decimal danpinzhekouTotalMoney = itemDiscountTable.Rows.Count > 0 ? Convert.ToDecimal(itemDiscountTable.Compute("sum(单品折扣金额)", "TRUE")) : 0;

                    //显示至少有一种折扣优惠
                    if (zhekouTable.Rows.Count > 0)
                    {
                        //折扣优惠单独显示
                        if (Math.Abs(zhekouMoney) >= new decimal(0.001))
                        {
                            // When discount records exist, the order discount prints under the
                            // last record's ZKName. The item-discount sum, taken with Compute over
                            // 单品折扣金额, then follows as a bracketed sub-line "(其中单品折扣 … )". Without
                            // records, that sum prints as its own 单品折扣 line.
                            DataRow zhekouRow = yhTable2.NewRow();
                            zhekouRow[0] = zhekouTable.Rows.Count > 0 ? zhekouTable.Rows[zhekouTable.Rows.Count - 1]["ZKName"].ToString() : "折扣";
                            zhekouRow[1] = "-" + Common.decimalMoneyFormatter(zhekouMoney);
                            yhTable2.Rows.Add(zhekouRow);
                        }

                        //单品折扣汇总和金额
                        if (itemDiscountTable.Rows.Count > 0)
                        {
                            DataRow itemDiscountDataRow = yhTable2.NewRow();
                            itemDiscountDataRow[0] = "(其中单品折扣";
                            itemDiscountDataRow[1] = "-" + Common.decimalMoneyFormatter(danpinzhekouTotalMoney) + ")";
                            yhTable2.Rows.Add(itemDiscountDataRow);
                        }
                    }
                    else
                    {
                        //单品折扣汇总和金额
                        if (itemDiscountTable.Rows.Count > 0)
                        {
                            DataRow itemDiscountDataRow = yhTable2.NewRow();
                            itemDiscountDataRow[0] = "单品折扣";
                            itemDiscountDataRow[1] = "-" + Common.decimalMoneyFormatter(danpinzhekouTotalMoney);
                            yhTable2.Rows.Add(itemDiscountDataRow);
                        }
                    }

                    //优免优惠
                    if (youmianMoney >= new decimal(0.001))
                    {
                        // The 优免 line prints only for a positive youmianMoney; a negative value
                        // gets no line but still counts toward the total.
                        DataRow youmianRow = yhTable2.NewRow();
                        youmianRow[0] = "优免";
                        youmianRow[1] = "-" + Common.decimalMoneyFormatter(youmianMoney);
                        yhTable2.Rows.Add(youmianRow);
                    }

                    //抹零优惠
                    if (molingMoney >= new decimal(0.001))
                    {
                        // A positive molingMoney prints as 抹零 and a negative one as 四舍五入. Both get
                        // a "-" prefix before the formatted value, and values within 0.001 of zero
                        // print nothing.
                        DataRow molingRow = yhTable2.NewRow();
                        molingRow[0] = "抹零";
                        molingRow[1] = "-" + Common.decimalMoneyFormatter(molingMoney);
                        yhTable2.Rows.Add(molingRow);
                    }
                    else if (molingMoney <= new decimal(-0.001))
                    {
                        DataRow molingRow = yhTable2.NewRow();
                        molingRow[0] = "四舍五入";
                        molingRow[1] = "-" + Common.decimalMoneyFormatter(molingMoney);
                        yhTable2.Rows.Add(molingRow);
                    }
                    // The total comes from the three header amounts, not from the lines shown
                    // above. For example, 10 + 5 + 0.3 gives "-" followed by 15.3 in money format.
                    yhTotalMoney = "-" + Common.decimalMoneyFormatter(zhekouMoney + youmianMoney + molingMoney);
                }


                // baseInfoTable holds exactly one row of header fields and totals. It and
                // configTable are the two tables the design-mode DataSet does not contain.
                DataTable baseInfoTable = new DataTable();
                baseInfoTable.TableName = "baseInfoTable";
                //单据标题名称
                baseInfoTable.Columns.Add("单据标题名称", typeof(string));
                //门店名称
                baseInfoTable.Columns.Add("门店名称", typeof(string));
                //收银员
                baseInfoTable.Columns.Add("收银员", typeof(string));
                //人数
                baseInfoTable.Columns.Add("人数", typeof(string));
                //服务员
                baseInfoTable.Columns.Add("服务员", typeof(string));
                //桌台号
                baseInfoTable.Columns.Add("桌台号", typeof(string));
                //餐别
                baseInfoTable.Columns.Add("餐别", typeof(string));
                //订单号
                baseInfoTable.Columns.Add("订单号", typeof(string));
                //开台时间
                baseInfoTable.Columns.Add("开台时间", typeof(string));
                //会员名称
                baseInfoTable.Columns.Add("会员名称", typeof(string));
                //会员卡号
                baseInfoTable.Columns.Add("会员卡号", typeof(string));
                //加密会员卡号
                baseInfoTable.Columns.Add("加密会员卡号", typeof(string));
                //打印时间
                baseInfoTable.Columns.Add("打印时间", typeof(string));
                //赠送合计
                baseInfoTable.Columns.Add("赠送合计", typeof(string));
                //退菜合计
                baseInfoTable.Columns.Add("退菜合计", typeof(string));
                //折前菜品金额合计
                baseInfoTable.Columns.Add("折前菜品金额合计", typeof(string));
                //菜品金额合计
                baseInfoTable.Columns.Add("菜品金额合计", typeof(string));
                //消费实际金额合计
                baseInfoTable.Columns.Add("消费实际金额合计", typeof(string));

                //消费原始金额合计
                baseInfoTable.Columns.Add("消费原始金额合计", typeof(string));
                //消费原始金额合计含赠送
                baseInfoTable.Columns.Add("消费原始金额合计含赠送", typeof(string));
                //发票金额
                baseInfoTable.Columns.Add("发票金额", typeof(string));
                //整单备注
                baseInfoTable.Columns.Add("整单备注", typeof(string));
                //打印次数
                baseInfoTable.Columns.Add("打印次数", typeof(string));
                //打印次数数字
                baseInfoTable.Columns.Add("打印次数数字", typeof(short));
                //会员消费信息
                baseInfoTable.Columns.Add("会员消费信息", typeof(string));
                //积分信息
                baseInfoTable.Columns.Add("积分信息", typeof(string));
                //欢迎语1
                baseInfoTable.Columns.Add("欢迎语1", typeof(string));
                //欢迎语2
                baseInfoTable.Columns.Add("欢迎语2", typeof(string));
                //欢迎语3
                baseInfoTable.Columns.Add("欢迎语3", typeof(string));
                //优惠总金额
                baseInfoTable.Columns.Add("优惠总金额", typeof(string));
                //单品折扣总金额
                baseInfoTable.Columns.Add("单品折扣总金额", typeof(string));
                baseInfoTable.Columns.Add("统计类型总金额", typeof(string));

                baseInfoTable.Columns.Add("logo路径", typeof(string));//[condition:ifNull=1]http://localhost:51008/ReportWeb/images/alipay_icon.png


                baseInfoTable.Columns.Add("服务费", typeof(string));
                baseInfoTable.Columns.Add("计时费", typeof(string));

                baseInfoTable.Columns.Add("还需支付", typeof(string));//[condition:ifNull=1]122.00

                DataRow newOrderInfoRow = baseInfoTable.NewRow();
                newOrderInfoRow["单据标题名称"] = "对账单";
                newOrderInfoRow["门店名称"] = Common.getStoreName();
                newOrderInfoRow["收银员"] = orderInfo.Rows[0]["JieSuanUserName"].ToString();
                newOrderInfoRow["人数"] = orderInfo.Rows[0]["TotalPeopleNum"].ToString();
                newOrderInfoRow["服务员"] = BillWatier;
                newOrderInfoRow["桌台号"] = BillDesk;
                newOrderInfoRow["餐别"] = canBieName;
                newOrderInfoRow["订单号"] = orderInfo.Rows[0]["OrderCode"].ToString();
                // The open time is printed as the stored text with 'T' replaced by a space, not
                // reformatted.
                newOrderInfoRow["开台时间"] = orderInfo.Rows[0]["AddTime"].ToString().Replace("T", " ");
                newOrderInfoRow["会员名称"] = orderInfo.Rows[0]["MemberName"].ToString();
                newOrderInfoRow["会员卡号"] = orderInfo.Rows[0]["MemberID"].ToString();
                newOrderInfoRow["加密会员卡号"] = HYCardIsEncryptForRMReport(orderInfo.Rows[0]["MemberID"].ToString());
                // The print time is the local clock at build time, in yyyy-MM-dd HH:mm:ss form.
                newOrderInfoRow["打印时间"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // Gift and return totals are rounded to two places with Math.Round. For decimal
                // this rounds midpoints to even, e.g. 2.345 becomes 2.34.
                newOrderInfoRow["赠送合计"] = Math.Round(zengSongTotal, 2).ToString();
                newOrderInfoRow["退菜合计"] = Math.Round(tuiCaiTotal, 2).ToString();
                // Both dish totals subtract dishTotalMoney, the sum of the SysStoreCode-type rows,
                // from the order's original and actual money. For example, an original of 300 with
                // 30 of such rows gives 270.00.
                newOrderInfoRow["折前菜品金额合计"] = (Convert.ToDecimal(orderInfo.Rows[0]["OrderYuanShiMoney"]) - dishTotalMoney).ToString("#0.00");
                newOrderInfoRow["菜品金额合计"] = (Convert.ToDecimal(orderInfo.Rows[0]["OrderShiJiMoney"]) - dishTotalMoney).ToString("#0.00");
                newOrderInfoRow["消费实际金额合计"] = Convert.ToDecimal(orderInfo.Rows[0]["OrderShiJiMoney"]).ToString("#0.00");
                newOrderInfoRow["消费原始金额合计"] = Convert.ToDecimal(orderInfo.Rows[0]["OrderYuanShiMoney"]).ToString("#0.00");
                // The gift-inclusive original total adds the rounded gift total back, e.g. 300 +
                // 76 gives 376.00.
                newOrderInfoRow["消费原始金额合计含赠送"] = (Convert.ToDecimal(orderInfo.Rows[0]["OrderYuanShiMoney"]) + Math.Round(zengSongTotal, 2)).ToString("#0.00");
                newOrderInfoRow["发票金额"] = Convert.ToDecimal(orderInfo.Rows[0]["FaPiaoMoney"]).ToString("#0.00");
                newOrderInfoRow["整单备注"] = orderInfo.Rows[0]["OrderDesc"].ToString();
                // The two print-count columns come from two separate RememberPrintCount calls with
                // the same arguments. The first result is wrapped as "第n次打印", and the second fills
                // the numeric column.
                newOrderInfoRow["打印次数"] = "第" + RememberPrintCount(1, orderId, "", "", "", "").ToString() + "次打印";
                newOrderInfoRow["打印次数数字"] = RememberPrintCount(1, orderId, "", "", "", "");
                newOrderInfoRow["会员消费信息"] = memberInfo;
                newOrderInfoRow["积分信息"] = jfInfo;
                // The three greetings come from the system config keys Greeting, Greeting2 and
                // Greeting3, each trimmed.
                newOrderInfoRow["欢迎语1"] = Common.getSystemConfig("Greeting", "").Trim();
                newOrderInfoRow["欢迎语2"] = Common.getSystemConfig("Greeting2", "").Trim();
                newOrderInfoRow["欢迎语3"] = Common.getSystemConfig("Greeting3", "").Trim();
                newOrderInfoRow["优惠总金额"] = yhTotalMoney;
                newOrderInfoRow["logo路径"] = "http://localhost:51008/ReportWeb/images/alipay_icon.png";

                //2014-05-21 特加
                newOrderInfoRow["单品折扣总金额"] = (itemDiscountTable.Rows.Count <= 0 ? "0.00" : Common.decimalMoneyFormatter(Convert.ToDecimal(itemDiscountTable.Compute("sum(单品折扣金额)", "TRUE"))));
                // Both totals use DataTable.Compute with a column sum and "TRUE" as the filter, so
                // every row counts. An empty table prints "0.00" without calling Compute.
                newOrderInfoRow["统计类型总金额"] = (statisticsTable.Rows.Count <= 0 ? "0.00" : Common.decimalMoneyFormatter(Convert.ToDecimal(statisticsTable.Compute("sum(统计类型菜品金额)", "TRUE"))));
                newOrderInfoRow["服务费"] = Common.decimalMoneyFormatter(FWF);
                newOrderInfoRow["计时费"] = Common.decimalMoneyFormatter(JSF);
                // The amount still due is OrderShiJiMoney minus the sum of 支付方式金额 over every
                // payment row, 找零 rows included. For example, an actual of 200 with payments of
                // 150 and 50 gives 0.00. Each amount is parsed back from its formatted text.
                decimal totaldecimalMoneyFormatter = 0;
                for (int i = 0; i < cwkmTable2.Rows.Count; i++)
                {
                    totaldecimalMoneyFormatter += Convert.ToDecimal(cwkmTable2.Rows[i]["支付方式金额"]);
                }

                newOrderInfoRow["还需支付"] = (Convert.ToDecimal(orderInfo.Rows[0]["OrderShiJiMoney"]) - totaldecimalMoneyFormatter).ToString("#0.00");
                baseInfoTable.Rows.Add(newOrderInfoRow);

                // Tables are added as dishes, returns, gifts, discounts, item discounts,
                // statistics, payments and header; the report finds each one by its TableName.
                DataSet orderDataSet = new DataSet();
                orderDataSet.Tables.Add(dishTable);
                orderDataSet.Tables.Add(dishTCTable);
                orderDataSet.Tables.Add(dishZSTable);
                orderDataSet.Tables.Add(yhTable2);
                // Copy() returns tables that belong to no DataSet, so adding them does not depend
                // on whether the queried tables already belong to one. The originals are left as
                // they were.
                orderDataSet.Tables.Add(itemDiscountTable.Copy());
                orderDataSet.Tables.Add(statisticsTable.Copy());
                orderDataSet.Tables.Add(cwkmTable2);
                orderDataSet.Tables.Add(baseInfoTable);

                // The report settings stored under "duizhangSettings" join the DataSet under the
                // name configTable.
                DataTable settingTable = FastReportSettingUtil.GetReportSetting("duizhangSettings");
                settingTable.TableName = "configTable";
                orderDataSet.Tables.Add(settingTable);

                // The template name follows the same rule as in design mode. The action passed to
                // the report is the caller's type string unchanged.
                if ("".Equals(templateId) || templateId == null || "undefined".Equals(templateId))
                {
                    PrintForFastReport("对账单", orderDataSet, new Dictionary<string, object>() { { "action", "" + type + "" } });
                }
                else
                {
                    PrintForFastReport("对账单-" + templateId + "", orderDataSet, new Dictionary<string, object>() { { "action", "" + type + "" } });
                }
            }
            catch (Exception e)
            {
                // The log entry carries the method name and the full exception text; the caller
                // receives no sign that the bill was not printed.
                Log.WriteLog("", "DuiZhangDanFastReport 错误原因:" + e.ToString());
            }
        }

    }
}
