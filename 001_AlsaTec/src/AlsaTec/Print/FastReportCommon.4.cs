/*
 * Builds the data sets behind three FastReport print templates: a shift-close summary, a member
 * top-up notice and a member consumption notice. Each method first checks type. For "design" it
 * hands PrintForFastReport a data set with empty or no tables so the template can be edited.
 * Otherwise it either runs SQL for one shift or reads a JSON string, fills tables whose names the
 * template binds to, and passes them on with type as the "action" entry. Any exception is written
 * to the log and not rethrown, so callers never see a failure.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;

namespace AlsaTec.Print
{
    public partial class FastReportCommon : DanJu
    {
        #region 结班单
        /// <summary>
        /// 结班单
        /// </summary>
        public void JieBanDanFastReport(string banciId, string type)
        {
            // Everything sits inside this try. A missing shift row, an unparsable number or a null
            // type ends up in the catch at the bottom, which only logs.
            try
            {
                // A null type throws here, and the catch logs it.
                if (type.Equals("design"))
                {
                    // Design mode builds empty tables under exactly the names used in real mode,
                    // so the designer offers the same data sources the printed report will fill.
                    DataSet dataSet = new DataSet();

                    DataTable baseInfoTable = new DataTable();
                    baseInfoTable.TableName = "baseInfoTable";
                    dataSet.Tables.Add(baseInfoTable);

                    DataTable designBaseDishTypeTable = new DataTable();
                    designBaseDishTypeTable.TableName = "baseDishTypeTable";
                    dataSet.Tables.Add(designBaseDishTypeTable);

                    DataTable designStatisticsTable = new DataTable();
                    designStatisticsTable.TableName = "statisticsTable";
                    dataSet.Tables.Add(designStatisticsTable);

                    DataTable designShishouTable = new DataTable();
                    designShishouTable.TableName = "shishouTable";
                    dataSet.Tables.Add(designShishouTable);

                    DataTable designFeishishouTable = new DataTable();
                    designFeishishouTable.TableName = "feishishouTable";
                    dataSet.Tables.Add(designFeishishouTable);

                    DataTable designRechargeTable = new DataTable();
                    designRechargeTable.TableName = "rechargeTable";
                    dataSet.Tables.Add(designRechargeTable);

                    DataTable designRepayTable = new DataTable();
                    designRepayTable.TableName = "repayTable";
                    dataSet.Tables.Add(designRepayTable);

                    DataTable designOrderTable = new DataTable();
                    designOrderTable.TableName = "orderTable";
                    dataSet.Tables.Add(designOrderTable);

                    PrintForFastReport("结班单", dataSet, new Dictionary<string, dynamic>
                    {
                        { "action","design" }
                    });

                    // Returning here skips every query, so banciId is not used in design mode.
                    return;
                }

                // Single quotes are doubled so the id can sit inside the quoted SQL literals
                // below, and a null id becomes an empty string. The jieSuanInfoForJieBan and
                // memberStatistics calls further down still receive the raw banciId.
                string safeBanciId = (banciId ?? "").Replace("'", "''");

                string sql = "select * from HisOrderBanCi where UID='" + safeBanciId + "'";
                // If no HisOrderBanCi row matches, Rows[0] on the next line throws and the method
                // only logs.
                DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
                string jiaoJieMan = dt.Rows[0]["UserName"].ToString();
                string banciHao = dt.Rows[0]["BanCiHao"].ToString();
                // If the stored time text holds a "T" between date and time, it becomes a space.
                // The same strings are later passed to memberStatistics as the shift's time range.
                string startTime = dt.Rows[0]["StartTime"].ToString().Replace("T", " ");
                string endTime = dt.Rows[0]["EndTime"].ToString().Replace("T", " ");
                //-----菜品分类统计-------
                decimal totalMoney = 0;
                // Sums money per dish type across the shift. Ordinary dishes (IsPackage <> 1) are
                // unioned with package detail lines, so a package's contents count under their own
                // types instead of the package line. Groups are keyed by TypeName and PrintOrder
                // and sorted by PrintOrder, and a missing PrintOrder is replaced by ''.
                string fenLieTongJiSql = "SELECT IFNULL(sum(DishTotalMoney),0) as totalMoney,IFNULL(sum(DishPaidMoney),0) as totalPaid,TypeName FROM " +
                     " (SELECT HisOrderZhuoTaiDish.UID,HisOrderZhuoTaiDish.DishTotalMoney,HisOrderZhuoTaiDish.DishPaidMoney,HisOrderZhuoTaiDish.DishZengSongNum * HisOrderZhuoTaiDish.DishPrice as DishZengSongMoney," +
                     "HisOrderZhuoTaiDish.DishTypeName as TypeName,IFNULL(BaseDishType.PrintOrder,'') PrintOrder from HisOrderZhuoTaiDish  " +
                     " LEFT JOIN BaseDishType ON HisOrderZhuoTaiDish.DishTypeID = BaseDishType.UID " +
                     " WHERE HisOrderZhuoTaiDish.IsPackage <> 1 AND HisOrderZhuoTaiDish.OrderID in (select uid from HisOrderInfo where bancihaoid = '" + safeBanciId + "') " +
                     " UNION " +
                     " SELECT HisOrderPackageDishDetail.UID,HisOrderPackageDishDetail.DishTotalMoney,HisOrderPackageDishDetail.DishPaidMoney,HisOrderPackageDishDetail.DishZengSongNum * HisOrderPackageDishDetail.DishPrice as DishZengSongMoney,HisOrderPackageDishDetail.DishTypeName as TypeName,IFNULL(BaseDishType.PrintOrder,'') PrintOrder " +
                     "from HisOrderPackageDishDetail " +
                     " LEFT JOIN BaseDishType ON HisOrderPackageDishDetail.DishTypeID = BaseDishType.UID " +
                     " WHERE  HisOrderPackageDishDetail.OrderID in (select uid from HisOrderInfo where bancihaoid = '" + safeBanciId + "') " +
                     " ) as t " +
                     " GROUP BY TypeName,PrintOrder ORDER BY PrintOrder";

                // The result is renamed to match the table name used in design mode.
                DataTable baseDishTypeTable = DataManager.Instance.executeQueryReturnTable(fenLieTongJiSql, null);
                baseDishTypeTable.TableName = "baseDishTypeTable";
                for (int i = 0; i < baseDishTypeTable.Rows.Count; i++)
                {
                    // The cell is overwritten with the formatted money text and then parsed back
                    // for the running total. The total is therefore built from the displayed
                    // values, and the formatter's output must stay parsable by decimal.Parse.
                    baseDishTypeTable.Rows[i]["totalMoney"] = Common.decimalMoneyFormatter(decimal.Parse(baseDishTypeTable.Rows[i]["totalMoney"].ToString()));
                    totalMoney += decimal.Parse(baseDishTypeTable.Rows[i]["totalMoney"].ToString());
                }
                //-----统计类型统计--------
                decimal statisticsMoney = 0;
                // Sums the same dish lines per statistics type. The INNER JOIN on BaseDish drops
                // any line whose DishID has no BaseDish row, so this total can differ from the
                // dish-type total. Dishes without a statistics type are grouped under a fallback
                // name with code '9999'.
                string statisticsSql = "SELECT IFNULL(sum(DishTotalMoney),0) as totalMoney,IFNULL(sum(DishPaidMoney),0) as totalPaid,StatisticsName FROM " +
                     " (SELECT HisOrderZhuoTaiDish.UID,HisOrderZhuoTaiDish.DishTotalMoney,HisOrderZhuoTaiDish.DishPaidMoney,HisOrderZhuoTaiDish.DishZengSongNum * HisOrderZhuoTaiDish.DishPrice as DishZengSongMoney," +
                     "IFNULL(BaseDishStatisticsType.StatisticsName,'无菜品统计类型') StatisticsName,IFNULL(BaseDishStatisticsType.StatisticsCode,'9999') StatisticsCode from HisOrderZhuoTaiDish" +
                     " INNER JOIN BaseDish ON BaseDish.UID = HisOrderZhuoTaiDish.DishID " +
                     " LEFT JOIN BaseDishStatisticsType ON BaseDish.StatisticsTypeID = BaseDishStatisticsType.UID " +
                     " WHERE HisOrderZhuoTaiDish.IsPackage <> 1 AND HisOrderZhuoTaiDish.OrderID in (select uid from HisOrderInfo where bancihaoid = '" + safeBanciId + "') " +
                     " UNION " +
                     " SELECT HisOrderPackageDishDetail.UID,HisOrderPackageDishDetail.DishTotalMoney,HisOrderPackageDishDetail.DishPaidMoney,HisOrderPackageDishDetail.DishZengSongNum * HisOrderPackageDishDetail.DishPrice as DishZengSongMoney," +
                     "IFNULL(BaseDishStatisticsType.StatisticsName,'无菜品统计类型') StatisticsName,IFNULL(BaseDishStatisticsType.StatisticsCode,'9999') StatisticsCode" +
                     " from HisOrderPackageDishDetail" +
                     " INNER JOIN BaseDish ON BaseDish.UID = HisOrderPackageDishDetail.DishID " +
                     " LEFT JOIN BaseDishStatisticsType ON BaseDish.StatisticsTypeID = BaseDishStatisticsType.UID " +
                     " WHERE  HisOrderPackageDishDetail.OrderID in (select uid from HisOrderInfo where bancihaoid = '" + safeBanciId + "') " +
                     " ) as t " +
                     " GROUP BY StatisticsName,StatisticsCode ORDER BY StatisticsCode";

                // The name must match the design-mode table "statisticsTable".
                DataTable statisticsTable = DataManager.Instance.executeQueryReturnTable(statisticsSql, null);
                statisticsTable.TableName = "statisticsTable";
                for (int i = 0; i < statisticsTable.Rows.Count; i++)
                {
                    // As with the dish types, the total is accumulated from the formatted cell
                    // values.
                    statisticsTable.Rows[i]["totalMoney"] = Common.decimalMoneyFormatter(decimal.Parse(statisticsTable.Rows[i]["totalMoney"].ToString()));
                    statisticsMoney += decimal.Parse(statisticsTable.Rows[i]["totalMoney"].ToString());
                }

                //-------财务统计-------

                string YingShou = "0.00";
                // These stay "0.00" unless the aggregate below overwrites them. Only one of the
                // two rounding fields is ever set.
                string YouMian = "0.00";
                string ZhaoLingLiBaoLiu = "0.00";
                string ZhaoLingLiJinLi = "0.00";
                string SheRuMomey = "0.00";
                string CaiWuFinal = "0.00";

                // A single aggregate row over every order of the shift. IFNULL turns each empty
                // sum into 0, so Rows[0] exists even when the shift has no orders.
                string caiWuSql = "select IFNULL(sum(OrderZheKouMoney),0) as z,IFNULL(sum(OrderYouMianMoney),0) as y,IFNULL(sum(OrderMoLingMoney),0) as ml,IFNULL(sum(OrderYuanShiMoney),0) as ys,IFNULL(sum(OrderShiJiMoney),0) as s from HisOrderInfo " +
                    " where  bancihaoid = '" + safeBanciId + "'";

                DataTable caiWuTable = DataManager.Instance.executeQueryReturnTable(caiWuSql, null);
                YingShou = Common.decimalMoneyFormatter(decimal.Parse(caiWuTable.Rows[0]["ys"].ToString()));
                // The offered amount is negated so it prints as a deduction. For example, y = 12.5
                // is formatted from -12.5.
                YouMian = Common.decimalMoneyFormatter(-decimal.Parse(caiWuTable.Rows[0]["y"].ToString()));
                decimal mo_Ling = decimal.Parse(caiWuTable.Rows[0]["ml"].ToString());
                // The sign of the summed rounding amount picks the column. For ml = 3, 抹零 gets -3
                // formatted. For ml = -0.4, 四舍五入 gets 0.4 formatted. For 0, both keep "0.00".
                if (mo_Ling > 0)
                {
                    ZhaoLingLiBaoLiu = Common.decimalMoneyFormatter(-mo_Ling);

                }
                else if (mo_Ling < 0)
                {
                    ZhaoLingLiJinLi = Common.decimalMoneyFormatter(-mo_Ling);
                }

                // The discount sum is negated like the offered amount and shown in the 折扣 column.
                SheRuMomey = Common.decimalMoneyFormatter(-decimal.Parse(caiWuTable.Rows[0]["z"].ToString()));
                CaiWuFinal = Common.decimalMoneyFormatter(decimal.Parse(caiWuTable.Rows[0]["s"].ToString()));

                // The true and false arguments give two settlement tables, which are renamed to
                // the design-mode names shishouTable and feishishouTable.
                DataTable shishouTable = jieSuanInfoForJieBan(true, banciId);
                shishouTable.TableName = "shishouTable";
                DataTable feishishouTable = jieSuanInfoForJieBan(false, banciId);
                feishishouTable.TableName = "feishishouTable";


                // Totals ShiShouMoney over valid settlement rows (IsValid = 1) of the shift's
                // orders. Its result fills 结算方式合计.
                string jieSuanSql = "SELECT  IFNULL(SUM(HisOrderJieSuan.ShiShouMoney),0) AS totalMoney FROM " +
                    "  HisOrderJieSuan INNER JOIN HisOrderInfo ON HisOrderJieSuan.OrderID = HisOrderInfo.UID " +
                    " WHERE HisOrderJieSuan.IsValid = 1 AND HisOrderInfo.BanCiHaoID = '" + safeBanciId + "'";
                // The aggregate always returns one row, and IFNULL makes an empty shift yield 0.
                string jieSuanMoney = Common.decimalMoneyFormatter(decimal.Parse(DataManager.Instance.executeQueryReturnTable(jieSuanSql, null).Rows[0]["totalMoney"].ToString()));

                //-------赠送统计-------
                var zengSongSql = " SELECT HisOrderZhuoTaiDish.DishTuiCaiNum,HisOrderZhuoTaiDish.DishZengSongNum,HisOrderZhuoTaiDish.DishPrice " +
                    " FROM HisOrderInfo " +
                    " INNER JOIN HisOrderZhuoTai on HisOrderZhuoTai.OrderID=HisOrderInfo.UID " +
                    " INNER JOIN HisOrderZhuoTaiDish on HisOrderZhuoTai.UID=HisOrderZhuoTaiDish.OrderZhuoTaiID " +
                    " WHERE (HisOrderZhuoTaiDish.DishTuiCaiNum>0 or HisOrderZhuoTaiDish.DishZengSongNum>0)" +
                    " and HisOrderInfo.BanCiHaoID ='" + safeBanciId + "'";
                // Fetches table-dish lines with a returned or gifted quantity above zero. Package
                // detail lines are not part of this query.
                DataTable zengSongTable = DataManager.Instance.executeQueryReturnTable(zengSongSql, null);
                decimal zengsongMoney = 0;
                for (int i = 0; i < zengSongTable.Rows.Count; i++)
                {
                    // Only the gifted quantity times price is added. Rows picked solely for
                    // DishTuiCaiNum contribute 0. For example, 2 gifted at 18 adds 36.
                    zengsongMoney += decimal.Parse(zengSongTable.Rows[i]["DishZengSongNum"].ToString()) * decimal.Parse(zengSongTable.Rows[i]["DishPrice"].ToString());
                }

                //------退菜统计-
                string sql_tuicai = "SELECT TuiCaiDesc,sum(DishNum) as sumTuiCaiNum,DishName,DishPrice,UnitName,(sum(DishNum) * DishPrice) as DishTotalMoney FROM (SELECT HisOrderTuiCaiDish.UID UID,HisOrderTuiCaiDish.TuiCaiDesc TuiCaiDesc,HisOrderTuiCaiDish.DishNum DishNum,HisOrderZhuoTaiDish.DishName DishName,HisOrderZhuoTaiDish.DishPrice DishPrice,HisOrderZhuoTaiDish.UnitName UnitName FROM HisOrderTuiCaiDish " +
                    " INNER JOIN HisOrderInfo ON HisOrderTuiCaiDish.OrderID = HisOrderInfo.UID " +
                    " INNER JOIN HisOrderZhuoTaiDish ON HisOrderTuiCaiDish.OrderZhuoTaiDishID = HisOrderZhuoTaiDish.UID " +

                    " WHERE HisOrderInfo.BanCiHaoID ='" + safeBanciId + "' " +
                    " UNION " +
                    " SELECT HisOrderTuiCaiDish.UID UID,HisOrderTuiCaiDish.TuiCaiDesc TuiCaiDesc,HisOrderTuiCaiDish.DishNum DishNum,HisOrderPackageDishDetail.DishName DishName,HisOrderPackageDishDetail.DishPrice DishPrice,HisOrderPackageDishDetail.UnitName UnitName FROM HisOrderTuiCaiDish " +
                    " INNER JOIN HisOrderInfo ON HisOrderTuiCaiDish.OrderID = HisOrderInfo.UID " +
                    " INNER JOIN HisOrderPackageDishDetail ON HisOrderTuiCaiDish.PackageDishDetailID = HisOrderPackageDishDetail.UID " +

                    " WHERE HisOrderInfo.BanCiHaoID ='" + safeBanciId + "' " +
                    ")t " +
                    " GROUP BY TuiCaiDesc,DishName,DishPrice,UnitName";
                // Returned lines are joined to either the table dish or the package detail they
                // came from, then grouped by reason, name, price and unit. Each group's
                // DishTotalMoney is sum(DishNum) × DishPrice, so returns of 1 and 2 at 10 give 30.
                DataTable dt_tuicai = DataManager.Instance.executeQueryReturnTable(sql_tuicai, null);
                decimal tuiCaiMoney = 0;
                for (int i = 0; i < dt_tuicai.Rows.Count; i++)
                {
                    // The grand return amount is the sum of the group totals, formatted only when
                    // written to the base row.
                    tuiCaiMoney += decimal.Parse(dt_tuicai.Rows[i]["DishTotalMoney"].ToString());
                }
                //-----反结算-----
                string fanJS = " select SUM(IFNULL(FanJieSuanNum,0)) AS FanJieSuanTotalNum from HisOrderInfo where  BanCiHaoID = '" + safeBanciId + "' ";
                // Adds the per-order re-settlement counters for the shift and formats the result
                // with the plain number formatter, not the money one.
                string fanStr = Common.decimalFormatter(decimal.Parse(DataManager.Instance.executeQueryReturnTable(fanJS, null).Rows[0]["FanJieSuanTotalNum"].ToString()));

                //------会员会统计---
                DataSet statisticsDataSet = memberStatistics(banciId, startTime, endTime);
                DataTable rechargeTable = statisticsDataSet.Tables["rechargeTable"];
                DataTable repayTable = statisticsDataSet.Tables["repayTable"];

                //-----座台统计----
                string sql_zt = "SELECT COUNT(HisOrderZhuoTai.ZhuoTaiID) AS zt, IFNULL(SUM(HisOrderZhuoTai.ZTPeopleNum),0) AS pnum FROM " +
                    " HisOrderZhuoTai INNER JOIN HisOrderInfo ON HisOrderZhuoTai.OrderID = HisOrderInfo.UID " +
                    "WHERE (HisOrderInfo.BanCiHaoID = '" + safeBanciId + "')";
                // One aggregate row gives the count of table rows and the sum of guests, which
                // becomes text such as "5桌 12人".
                DataTable dt_sql_zt = DataManager.Instance.executeQueryReturnTable(sql_zt, null);
                string numStr = "";
                if (dt_sql_zt.Rows.Count > 0)
                {
                    numStr = dt_sql_zt.Rows[0]["zt"] + "桌 " + dt_sql_zt.Rows[0]["pnum"] + "人";
                }

                //------订单统计
                DataTable orderTable = new DataTable();
                // Holds one row per order, with payment accounts merged into one cell and table
                // names filled in a second pass.
                orderTable.TableName = "orderTable";
                orderTable.Columns.Add("UID", typeof(string));
                orderTable.Columns.Add("账单号", typeof(string));
                orderTable.Columns.Add("财务科目", typeof(string));
                orderTable.Columns.Add("优惠金额", typeof(string));
                orderTable.Columns.Add("桌台", typeof(string));

                // The LEFT JOIN yields one row per order and payment account, with amounts summed
                // over valid settlements. Merging below only joins adjacent rows, so all rows of
                // one order must come consecutively. An order with no valid settlement gives null
                // account and amount, which print as "：".
                string orderSql = "select o.UID,o.OrderYouMianMoney,o.OrderCode,t.CWKMName,t.SumShiShou from HisOrderInfo o " +
                      "left join(select OrderID,CWKMName,sum(ShiShouMoney) as SumShiShou from HisOrderJieSuan where IsValid=1 GROUP BY OrderID ,CWKMName) t on t.OrderID = o.UID where o.BanCiHaoID='" + safeBanciId + "' order by o.AddTime";
                DataTable orderDT = DataManager.Instance.executeQueryReturnTable(orderSql, null);
                if (orderDT.Rows.Count > 0)
                {
                    // Starting from an empty id makes the first row always open a new order row.
                    string lastOrderID = "";
                    for (int i = 0; i < orderDT.Rows.Count; i++)
                    {
                        string currOrderID = orderDT.Rows[i]["UID"].ToString();
                        if (lastOrderID.Equals(currOrderID))
                        {
                            DataRow orderTableLastRow = orderTable.Rows[orderTable.Rows.Count - 1];
                            // A repeated order id appends "/account：amount" to the previous row.
                            // For example, "A：50" followed by B with 30 becomes "A：50/B：30".
                            orderTableLastRow["财务科目"] = orderTableLastRow["财务科目"]?.ToString() + "/" + orderDT.Rows[i]["CWKMName"].ToString() + "：" + orderDT.Rows[i]["SumShiShou"].ToString();
                        }
                        else
                        {
                            lastOrderID = currOrderID;
                            DataRow newRow = orderTable.NewRow();
                            newRow["UID"] = orderDT.Rows[i]["UID"].ToString();
                            newRow["账单号"] = orderDT.Rows[i]["OrderCode"].ToString();
                            newRow["财务科目"] = orderDT.Rows[i]["CWKMName"].ToString() + "：" + orderDT.Rows[i]["SumShiShou"].ToString();
                            // The offered amount is copied as raw text, without money formatting.
                            newRow["优惠金额"] = orderDT.Rows[i]["OrderYouMianMoney"].ToString();
                            // Starts empty, so the loop below can prefix each table name with a
                            // comma.
                            newRow["桌台"] = "";
                            orderTable.Rows.Add(newRow);
                        }
                    }
                }

                // One row per order and table. The LEFT JOIN also returns an order that has no
                // table, with a null name.
                string zhuoTaiSql = "select o.UID,z.ZhuoTaiName from HisOrderInfo o LEFT JOIN HisOrderZhuoTai z on o.UID = z.OrderID where o.BanCiHaoID = '" + safeBanciId + "'";
                DataTable zhuoTaiDT = DataManager.Instance.executeQueryReturnTable(zhuoTaiSql, null);
                if (zhuoTaiDT.Rows.Count > 0)
                {
                    // Compares every order row with every table row, so the work grows with their
                    // product.
                    for (int i = 0; i < orderTable.Rows.Count; i++)
                    {
                        DataRow orderTableRow = orderTable.Rows[i];
                        for (int j = 0; j < zhuoTaiDT.Rows.Count; j++)
                        {
                            DataRow zhuoTaiRow = zhuoTaiDT.Rows[j];
                            if (orderTableRow["UID"].ToString().Equals(zhuoTaiRow["UID"].ToString()))
                            {

                                // Each match prefixes a comma, building text like ",A01,A02".
                                orderTableRow["桌台"] = orderTableRow["桌台"].ToString() + "," + zhuoTaiRow["ZhuoTaiName"].ToString();
                            }
                        }
                        // Dropping the first character removes the leading comma, giving
                        // "A01,A02". Both queries select the shift's HisOrderInfo rows, and the
                        // LEFT JOIN always yields a row, so every order has at least one comma. An
                        // order with no table ends as an empty string.
                        orderTableRow["桌台"] = orderTableRow["桌台"].ToString().Substring(1, orderTableRow["桌台"].ToString().Length - 1);
                    }
                }

                //------基本信息-
                DataTable dt2 = new DataTable();
                // The template reads these single-row column names. Renaming a column breaks its
                // binding in the report.
                dt2.TableName = "baseInfoTable";
                dt2.Columns.Add("收银员", typeof(string));
                dt2.Columns.Add("班次号", typeof(string));
                dt2.Columns.Add("开班时间", typeof(string));
                dt2.Columns.Add("结班时间", typeof(string));
                dt2.Columns.Add("桌台人数", typeof(string));
                dt2.Columns.Add("菜品类型统计合计", typeof(string));
                dt2.Columns.Add("统计类型统计合计", typeof(string));
                dt2.Columns.Add("财务统计应收", typeof(string));
                dt2.Columns.Add("财务统计优免", typeof(string));
                dt2.Columns.Add("财务统计抹零", typeof(string));
                dt2.Columns.Add("财务统计四舍五入", typeof(string));
                dt2.Columns.Add("财务统计折扣", typeof(string));
                dt2.Columns.Add("财务统计合计", typeof(string));
                dt2.Columns.Add("结算方式合计", typeof(string));
                dt2.Columns.Add("赠送合计", typeof(string));
                dt2.Columns.Add("退菜合计", typeof(string));
                dt2.Columns.Add("反结算统计", typeof(string));
                DataRow dataRow = dt2.NewRow();
                dataRow["收银员"] = jiaoJieMan;
                dataRow["班次号"] = banciHao;
                dataRow["开班时间"] = startTime;
                dataRow["结班时间"] = endTime;
                dataRow["桌台人数"] = numStr;
                // The two category totals come from the loops that summed the formatted group
                // values.
                dataRow["菜品类型统计合计"] = Common.decimalMoneyFormatter(totalMoney);
                dataRow["统计类型统计合计"] = Common.decimalMoneyFormatter(statisticsMoney);
                dataRow["财务统计应收"] = YingShou;
                dataRow["财务统计优免"] = YouMian;
                // A positive rounding sum fills 抹零, a negative one fills 四舍五入, as chosen above.
                dataRow["财务统计抹零"] = ZhaoLingLiBaoLiu;
                dataRow["财务统计四舍五入"] = ZhaoLingLiJinLi;
                dataRow["财务统计折扣"] = SheRuMomey;
                dataRow["财务统计合计"] = CaiWuFinal;
                dataRow["结算方式合计"] = jieSuanMoney;
                dataRow["赠送合计"] = Common.decimalMoneyFormatter(zengsongMoney);
                dataRow["退菜合计"] = Common.decimalMoneyFormatter(tuiCaiMoney);
                dataRow["反结算统计"] = fanStr;
                dt2.Rows.Add(dataRow);
                DataSet baseData = new DataSet();
                baseData.Tables.Add(dt2);
                // A DataTable can belong to only one DataSet. Copy() is required for rechargeTable
                // and repayTable, which still belong to statisticsDataSet. Adding them directly
                // would throw.
                baseData.Tables.Add(baseDishTypeTable.Copy());
                baseData.Tables.Add(statisticsTable.Copy());
                baseData.Tables.Add(shishouTable);
                baseData.Tables.Add(feishishouTable);
                baseData.Tables.Add(rechargeTable.Copy());
                baseData.Tables.Add(repayTable.Copy());
                baseData.Tables.Add(orderTable);

                // The same template name as in design mode is used, and the caller's type is
                // forwarded as the action.
                PrintForFastReport("结班单", baseData, new Dictionary<string, dynamic>
                {
                    { "action",type }
                });
            }
            catch (Exception ex)
            {
                // The full exception text is logged, and the method returns normally with nothing
                // printed after the failing step.
                Log.WriteLog("", "JieBanDanFastReport 错误原因:" + ex.ToString());
            }
        }

        #endregion

        #region 会员充值
        /// <summary>
        /// 会员充值通知
        /// </summary>
        /// <param name="orderJsonString"></param>
        public void MemberRechargeReport(string orderJsonString, string type)
        {
            // Any missing JSON key or unparsable number inside this try is caught and logged.
            try
            {
                // Unlike the shift report, design mode here passes a data set with no tables at
                // all.
                if (type.Equals("design"))
                {
                    DataSet pDS1 = new DataSet();
                    PrintForFastReport("会员充值通知", pDS1, new Dictionary<string, dynamic>
                    {
                        { "action",type }
                    });
                    return;
                }

                // A null or empty JSON string prints nothing and writes no log.
                if (!string.IsNullOrEmpty(orderJsonString))
                {
                    // The cast throws if the top-level JSON value is not an object, and the error
                    // is logged.
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(orderJsonString);
                    // The card fee is the balance minus its top-up and gift parts. For example,
                    // 150 − (100 + 30) = 20.
                    string kaService = Common.decimalMoneyFormatter(decimal.Parse(jObject["NewMoney"].ToString()) - (decimal.Parse(jObject["ChongZhiNewMoney"].ToString()) + decimal.Parse(jObject["ZengSongNewMoney"].ToString())));
                    DataTable tempDt = new DataTable();
                    tempDt.TableName = "baseInfoTable";
                    tempDt.Columns.Add("卡号", typeof(string));
                    tempDt.Columns.Add("会员", typeof(string));
                    tempDt.Columns.Add("充值金额", typeof(string));
                    tempDt.Columns.Add("赠送金额", typeof(string));
                    // The points column is typed int, so its value must be a whole number.
                    tempDt.Columns.Add("获得积分", typeof(int));
                    tempDt.Columns.Add("已开发票", typeof(string));
                    tempDt.Columns.Add("付款方式", typeof(string));
                    tempDt.Columns.Add("账户余额", typeof(string));
                    tempDt.Columns.Add("可用余额", typeof(string));
                    tempDt.Columns.Add("已收押金", typeof(string));
                    tempDt.Columns.Add("操作员", typeof(string));
                    tempDt.Columns.Add("打印时间", typeof(string));
                    DataRow row1 = tempDt.NewRow();
                    row1["卡号"] = jObject["CardNo"].ToString();
                    row1["会员"] = jObject["MemeberName"].ToString();
                    row1["充值金额"] = jObject["ChongZhiMoney"].ToString();
                    row1["赠送金额"] = jObject["ZengSongMoney"].ToString();
                    // Points earned is the after value minus the before value, such as 120 − 100 =
                    // 20. int.Parse throws on fractional text.
                    row1["获得积分"] = int.Parse(jObject["AfterJiFen"].ToString()) - int.Parse(jObject["BeforeJiFen"].ToString());
                    row1["已开发票"] = jObject["FaPiaoMoney"].ToString();
                    row1["付款方式"] = jObject["CWKMName"].ToString();
                    // Builds display text such as "150(卡费:20  可消费金额:130)", where the spendable
                    // part is the top-up balance plus the gift balance.
                    row1["账户余额"] = jObject["NewMoney"]?.ToString() + "(卡费:" + kaService + "  可消费金额:" + Common.decimalMoneyFormatter(decimal.Parse(jObject["ChongZhiNewMoney"].ToString()) + decimal.Parse(jObject["ZengSongNewMoney"].ToString())) + ")";
                    row1["可用余额"] = Common.decimalMoneyFormatter(decimal.Parse(jObject["ChongZhiNewMoney"].ToString()) + decimal.Parse(jObject["ZengSongNewMoney"].ToString()));
                    // The deposit column shows the same card fee computed above.
                    row1["已收押金"] = kaService;
                    row1["操作员"] = jObject["AddUser"].ToString();
                    // The print time comes from the local clock at build time.
                    row1["打印时间"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    tempDt.Rows.Add(row1);

                    DataSet pDS = new DataSet();
                    pDS.Tables.Add(tempDt);
                    PrintForFastReport("会员充值通知", pDS, new Dictionary<string, dynamic>
                    {
                        { "action",type }
                    });
                }
            }
            catch (Exception ex)
            {
                // The log line carries the label "JieZhangDanFastReport", so search for that text
                // when tracing this method.
                Log.WriteLog("", "JieZhangDanFastReport 错误原因:" + ex.ToString());
            }

        }
        #endregion

        #region 会员消费通知
        /// <summary>
        /// 会员消费通知
        /// </summary>
        /// <param name="consumeJsonString"></param>
        public void MemberConsumeReport(string consumeJsonString, string cwkmName, bool isSend, string type)
        {
            try
            {
                // Design mode sends an empty data set and returns before the JSON is read.
                if (type.Equals("design"))
                {
                    DataSet pDS1 = new DataSet();
                    PrintForFastReport("会员消费通知", pDS1, new Dictionary<string, dynamic>
                    {
                        { "action",type }
                    });
                    return;
                }

                // A null or empty JSON string prints nothing.
                if (!string.IsNullOrEmpty(consumeJsonString))
                {
                    DataTable tempDt = new DataTable();
                    tempDt.TableName = "baseInfoTable";
                    tempDt.Columns.Add("卡号", typeof(string));
                    tempDt.Columns.Add("会员", typeof(string));
                    tempDt.Columns.Add("消费金额", typeof(string));
                    tempDt.Columns.Add("付款方式", typeof(string));
                    tempDt.Columns.Add("账户余额", typeof(string));
                    tempDt.Columns.Add("充值余额", typeof(string));
                    tempDt.Columns.Add("操作员", typeof(string));
                    tempDt.Columns.Add("打印时间", typeof(string));
                    DataRow row1 = tempDt.NewRow();
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(consumeJsonString);
                    // Each field is looked up first under a camelCase key, then under a PascalCase
                    // key, and falls back to "". This lets two JSON shapes drive the same notice.
                    string userName = jObject["addUser"] != null ? jObject["addUser"].ToString() : (jObject["AddUser"] != null ? jObject["AddUser"].ToString() : "");
                    row1["卡号"] = jObject["cardNo"] != null ? jObject["cardNo"].ToString() : (jObject["CardNo"] != null ? jObject["CardNo"].ToString() : "");
                    row1["会员"] = jObject["memeberName"] != null ? jObject["memeberName"].ToString() : (jObject["MemeberName"] != null ? jObject["MemeberName"].ToString() : "");
                    // The gifted part is either zsHisMoney or ZengSongOldMoney − ZengSongNewMoney,
                    // for example 50 − 30 = 20. If neither key exists it is "", and the parse at
                    // the next line throws only when isSend is true, because && short-circuits.
                    string zsMoney = (jObject["zsHisMoney"] != null ? jObject["zsHisMoney"].ToString() : (jObject["ZengSongOldMoney"] != null ? (decimal.Parse(jObject["ZengSongOldMoney"].ToString()) - decimal.Parse(jObject["ZengSongNewMoney"].ToString())).ToString() : ""));
                    string payCwkmMoney = (jObject["payMoney"] != null ? jObject["payMoney"].ToString() : (jObject["HisMoney"] != null ? jObject["HisMoney"].ToString() : ""));
                    // With isSend and a positive gifted part, a payment of 80 with 20 gifted
                    // prints "80(充值部分:60  赠送部分：20)". Otherwise only the payment text is shown.
                    row1["消费金额"] = payCwkmMoney + ((isSend && decimal.Parse(zsMoney) > 0) ? ("(充值部分:" + Common.decimalMoneyFormatter(decimal.Parse(payCwkmMoney) - decimal.Parse(zsMoney)) + "  赠送部分：" + Common.decimalMoneyFormatter(decimal.Parse(zsMoney)) + ")") : "");
                    // A non-null cwkmName argument overrides any payment method in the JSON.
                    row1["付款方式"] = cwkmName != null ? cwkmName : (jObject["payManner"] != null ? jObject["payManner"].ToString() : (jObject["CWKMName"] != null ? jObject["CWKMName"].ToString() : ""));
                    var afterMoney = jObject["afterMoney"] != null ? jObject["afterMoney"].ToString() : (jObject["NewMoney"] != null ? jObject["NewMoney"].ToString() : "");
                    // Without cardprice, the fee is NewMoney − (ChongZhiNewMoney +
                    // ZengSongNewMoney). Those keys are read without null checks, so their absence
                    // throws and the error is logged.
                    var kaFeiMoney = jObject["cardprice"] != null ? decimal.Parse(jObject["cardprice"].ToString()) : decimal.Parse(jObject["NewMoney"].ToString()) - (decimal.Parse(jObject["ChongZhiNewMoney"].ToString()) + decimal.Parse(jObject["ZengSongNewMoney"].ToString()));

                    // Spendable money is the balance after payment minus the card fee, such as 150
                    // − 20 = 130. The fee itself is appended without money formatting.
                    row1["账户余额"] = afterMoney + "(卡费:" + kaFeiMoney + "  可消费金额:" + Common.decimalMoneyFormatter(decimal.Parse(afterMoney) - kaFeiMoney) + ")";
                    // The operator column shows "微信" when the user is "FromWeiXin" or any
                    // 32-character string, and the name otherwise.
                    row1["操作员"] = userName.Equals("FromWeiXin") || userName.Length == 32 ? "微信" : userName;
                    row1["打印时间"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    tempDt.Rows.Add(row1);

                    DataSet pDS = new DataSet();
                    pDS.Tables.Add(tempDt);
                    PrintForFastReport("会员消费通知", pDS, new Dictionary<string, dynamic>
                    {
                        { "action",type }
                    });
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged under this label, and nothing is returned to the
                // caller.
                Log.WriteLog("", "memberConsumeFastReport 错误原因:" + ex.ToString());
            }

        }
        #endregion
    }
}
