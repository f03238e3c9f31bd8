/*
 * Builds the data for one order's checkout bill (结账单) and sends it to PrintForFastReport, or opens
 * the report designer on empty tables when type is "design". For a real order it queries the order
 * header, tables, dish lines, package details, payments, item discounts, statistics types and
 * discount records, all filtered by the same quoted order id. It then reshapes those results into
 * report tables whose names and column orders the 结账单 template binds to, and fills one
 * baseInfoTable row with header fields and totals. Text blocks for member payments and points are
 * built first and stored in that row. Any exception is logged and swallowed, so callers never see
 * a failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlsaTec.Print;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using System.Drawing.Printing;
using ReportManager;

namespace AlsaTec.Print
{
    public partial class FastReportCommon : DanJu
    {
        /// <summary>
        /// 结账单 FastReport
        /// </summary>
        /// <param name="orderId">订单Id</param>
        public void FakeJieZhangDanFastReport(string orderId, bool isBuDa, string type, string printTime)
        {
            // One try wraps the whole method, so a throw from any query, parse or index below ends
            // the print and goes to the log at the bottom instead of reaching the caller.
            try
            {
                // A null type throws here and goes straight to the log, so callers must pass a
                // non-null string.
                if (type.Equals("design"))
                {
                    // Design mode builds tables that have only the names the template expects and
                    // no columns or rows; baseInfoTable and configTable are not part of this set.
                    DataSet ds = new DataSet();
                    DataTable designDishTable = new DataTable();
                    designDishTable.TableName = "dishTable";
                    ds.Tables.Add(designDishTable);
                    DataTable designDishZuoFaGroupTable = new DataTable();
                    designDishZuoFaGroupTable.TableName = "dishZuoFaGroupTable";
                    ds.Tables.Add(designDishZuoFaGroupTable);
                    DataTable designDishTCTable = new DataTable();
                    designDishTCTable.TableName = "dishTCTable";
                    ds.Tables.Add(designDishTCTable);
                    DataTable designDishZSTable = new DataTable();
                    designDishZSTable.TableName = "dishZSTable";
                    ds.Tables.Add(designDishZSTable);
                    DataTable designYhTable = new DataTable();
                    designYhTable.TableName = "yhTable";
                    ds.Tables.Add(designYhTable);
                    DataTable itemDiscountTable = new DataTable();
                    itemDiscountTable.TableName = "itemDiscountTable";
                    ds.Tables.Add(itemDiscountTable);
                    DataTable statisticsTable = new DataTable();
                    statisticsTable.TableName = "statisticsTable";
                    ds.Tables.Add(statisticsTable);
                    DataTable designCwkmTable = new DataTable();
                    designCwkmTable.TableName = "cwkmTable";
                    ds.Tables.Add(designCwkmTable);
                    DataTable designSignTable = new DataTable();
                    designSignTable.TableName = "signTable";
                    ds.Tables.Add(designSignTable);
                    // The return skips every query, so orderId and printTime are never read in
                    // design mode.
                    PrintForFastReport("结账单", ds, new Dictionary<string, object>() { { "action", "design" } });
                    return;
                }
                // Doubling single quotes keeps an id containing ' from ending the quoted literals
                // in the SQL text below. A null orderId stays null and is concatenated as an empty
                // string, so the queries then look for OrderID=''.
                string sqlOrderId = orderId == null ? null : orderId.Replace("'", "''");
                //// 当日开单菜需要的的typeId
                string typeId = DataManager.Instance.executeQueryReturnTable("select UID from SysStoreInfo ", null).Rows[0]["UID"]?.ToString() + "11111";
                ////  开单菜提供服务信息

                DataTable dH = DataManager.Instance.executeQueryReturnTable("select DishName, DishTotalMoney from OrderZhuoTaiDish where OrderID='" + sqlOrderId + "' and DishTypeID ='" + typeId + "'", null);
                //// 订单头信息 
                DataTable dt_orderInfo = DataManager.Instance.executeQueryReturnTable("SELECT OrderInfo.*,OrderWaiMaiAddress.Address,OrderWaiMaiAddress.LinkName,OrderWaiMaiAddress.LinkTel FROM OrderInfo LEFT JOIN OrderWaiMaiAddress on OrderInfo.UID = OrderWaiMaiAddress.OrderId WHERE OrderInfo.UID = '" + sqlOrderId + "'", null);
                // Only a null result stops here; an empty table passes, and the later Rows[0]
                // reads then throw and are logged.
                if (object.Equals(dt_orderInfo, null)) { return; }
                //// 订单桌台信息
                DataTable dt_orderZhuoTai = DataManager.Instance.executeQueryReturnTable("SELECT * FROM OrderZhuoTai WHERE OrderID = '" + sqlOrderId + "'", null);
                // Same null-only guard as above; an order with no table rows still prints, with
                // empty table and waiter names.
                if (object.Equals(dt_orderZhuoTai, null)) { return; }
                //// 订单菜品信息
                string listDish = "select t.*,BaseDish.Memo,BaseDish.SalePrice,BaseDish.DishName2 from " +
                        "(SELECT '-1' AS UID,DishID,DishName,ZuoFaIDs,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice" +
                        ",SUM(DishTotalMoney) DishTotalMoney,SUM(DishZuoFaMoney) DishZuoFaMoney,SUM(DishNum) DishNum" +
                        ",SUM(DishTuiCaiNum) DishTuiCaiNum,SUM(DishZengSongNum) DishZengSongNum,SUM(DishZheKouMoney) DishZheKouMoney" +
                        ",SUM(DishPaidMoney) DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,OriginPrice " +
                        " FROM OrderZhuoTaiDish WHERE  OrderID='" + sqlOrderId + "' AND IsPackage <> 1 AND IFNULL(ParentID,'')= '' " +
                        " and DishTypeID<>'" + typeId + "'" +
                        " GROUP BY DishID,DishName,ZuoFaIDs,ZuoFaNames,KouWeiNames,DishPrice,DishVIPPrice,UnitName,IsPackage,DishTypeID,IsTeJia,Memo6,OriginPrice " +
                        " UNION " +
                        " SELECT UID,DishID,DishName,ZuoFaIDs,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice" +
                        ",DishTotalMoney,DishZuoFaMoney,DishNum,DishTuiCaiNum,DishZengSongNum,DishZheKouMoney" +
                        ",DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,OriginPrice FROM OrderZhuoTaiDish" +
                        " WHERE OrderID='" + sqlOrderId + "' AND IsPackage = 1 and DishTypeID<>'" + typeId + "')" +
                        " as t" +
                        " INNER JOIN BaseDish ON BaseDish.UID = t.DishID INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder";
                // Non-package top-level dishes are grouped by dish, options, prices and flags, so
                // two separate rounds of the same dish with the same options become one line with
                // summed money and quantities, and carry UID '-1'. Packages are not grouped and
                // keep their own UID, which the package-detail matching below relies on. Rows are
                // ordered by dish type PrintOrder and then DisplayOrder.
                DataTable dt_listDish = DataManager.Instance.executeQueryReturnTable(listDish, null);
                //// 套餐明细
                string listPackage = "SELECT OrderPackageDishDetail.*, BaseDish.Memo,BaseDish.DishName2 " +
                    " FROM OrderPackageDishDetail INNER JOIN BaseDish on BaseDish.UID=OrderPackageDishDetail.DishID" +
                    "  inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID" +
                    " WHERE OrderPackageDishDetail.OrderID = '" + sqlOrderId + "' AND OrderPackageDishDetail.DishStatusID = 1 AND IFNULL(OrderPackageDishDetail.ParentID,'') = '' ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                // Only package details with DishStatusID 1 and no ParentID are read; they are
                // attached to their package line later through OrderZhuoTaiDishID.
                DataTable dt_listPackage = DataManager.Instance.executeQueryReturnTable(listPackage, null);
                //// 支付方式
                string listPayment = "SELECT OrderJieSuan.*,BaseCaiWuKeMu.IfShiShou" +
                     " FROM OrderJieSuan INNER JOIN BaseCaiWuKeMu ON OrderJieSuan.CWKMID = BaseCaiWuKeMu.UID WHERE OrderJieSuan.OrderID='" + sqlOrderId + "' AND OrderJieSuan.IsValid = 1 ORDER BY OrderJieSuan.JieSuanOrder";
                // Only valid settlement rows are read, in JieSuanOrder order, which is the order
                // payment lines appear in cwkmTable. IfShiShou from BaseCaiWuKeMu decides later
                // whether a row counts toward the collected total.
                DataTable dt_listPayment = DataManager.Instance.executeQueryReturnTable(listPayment, null);
                ///单品折扣
                string sql_itemDiscount = " select DishName+'(-'+cast((100-ZheKouParam) as varchar(10) )+')' as 单品折扣名称,DishZheKouMoney as 单品折扣金额 from ( " +
                    " select DishName,ZheKouParam,IFNULL(DishZheKouMoney,0) as DishZheKouMoney,AddTime from OrderZhuoTaiDish with(nolock)  where OrderID='" + sqlOrderId + "' and ZheKouParam<100   " +
                    " UNION " +
                    " select DishName,ZheKouParam,IFNULL(DishZheKouMoney,0) as DishZheKouMoney,AddTime from OrderZhuoTaiDish with(nolock)  where OrderID='" + sqlOrderId + "' and ZheKouParam<100 ) as t order by t.AddTime asc ";
                // Each row labels a dish whose ZheKouParam is below 100 with the amount taken off:
                // ZheKouParam 80 gives "DishName(-20)", with DishZheKouMoney (null read as 0) as
                // the amount, oldest first by AddTime.
                DataTable dt_itemDiscount = DataManager.Instance.executeQueryReturnTable(sql_itemDiscount, null);
                // The name must match the design-mode table name so the template finds the same
                // table in both modes.
                dt_itemDiscount.TableName = "itemDiscountTable";
                //// 统计类型
                string listStatistics = "SELECT IFNULL(sum(DishTotalMoney),0) as 统计类型菜品金额, StatisticsName as 统计类型菜品名称 " +
                     "FROM( " +
                     " SELECT OrderZhuoTaiDish.DishTotalMoney,OrderZhuoTaiDish.DishPaidMoney,BaseDishStatisticsType.StatisticsName," +
                         "CAST(replace(BaseDishStatisticsType.StatisticsCode,'#','') AS int) as StatisticsCode " +
                     "from OrderZhuoTaiDish " +
                     " INNER JOIN BaseDish ON BaseDish.UID = OrderZhuoTaiDish.DishID " +
                     " INNER JOIN BaseDishStatisticsType ON BaseDish.StatisticsTypeID = BaseDishStatisticsType.UID " +
                     " WHERE OrderZhuoTaiDish.OrderID = '" + sqlOrderId + "') as t GROUP BY StatisticsCode,StatisticsName order by StatisticsCode";
                // The query sums DishTotalMoney per statistics type and orders the groups by the
                // code with '#' removed and cast to int, so "#10" sorts after "#9" rather than
                // before it.
                DataTable dt_listStatistics = DataManager.Instance.executeQueryReturnTable(listStatistics, null);
                dt_listStatistics.TableName = "statisticsTable";
                // Each amount is rewritten in place as formatted money before the table is copied
                // into the report set and summed for 统计类型总金额.
                for (int i = 0; i < dt_listStatistics.Rows.Count; i++)
                {
                    dt_listStatistics.Rows[i]["统计类型菜品金额"] = Common.decimalMoneyFormatter(Decimal.Parse(dt_listStatistics.Rows[i]["统计类型菜品金额"].ToString()));
                }
                string listZheKouJiLu = "SELECT OrderZheKou.*,BaseZheKouTemplate.IsHuiYuanPrice " +
                            " FROM OrderZheKou LEFT JOIN BaseZheKouTemplate ON OrderZheKou.ZKID = BaseZheKouTemplate.UID WHERE OrderZheKou.OrderID='" + sqlOrderId + "' AND OrderZheKou.BAK2 <> '0'";
                // Discount records with BAK2 = '0' are left out; the count decides how item
                // discounts are labelled in yhTable, and the last row's ZKName names the order
                // discount.
                DataTable dt_listZheKouJiLu = DataManager.Instance.executeQueryReturnTable(listZheKouJiLu, null);

                //// 从dt_orderZhuoTai中取桌台服务员
                string dt_orderZhuoTai_ZhuoTaiName = String.Empty;
                string dt_orderZhuoTai_WaiterName = String.Empty;
                // Table names are joined with commas: rows "A1" and "A2" give "A1,A2". A blank
                // name is skipped, and the comma is left off only after the last row.
                for (int i = 0; i < dt_orderZhuoTai.Rows.Count; i++)
                {
                    string temp1 = dt_orderZhuoTai.Rows[i]["ZhuoTaiName"].ToString().Trim();
                    string temp2 = dt_orderZhuoTai.Rows[i]["WaiterName"].ToString().Trim();
                    if (!string.IsNullOrEmpty(temp1))
                    {
                        dt_orderZhuoTai_ZhuoTaiName += temp1 + ((i == dt_orderZhuoTai.Rows.Count - 1) ? "" : ",");
                    }
                    if (!String.IsNullOrEmpty(temp2))
                    {
                        // The waiter is overwritten on each row, so the last row with a non-empty
                        // WaiterName wins.
                        dt_orderZhuoTai_WaiterName = temp2;
                    }
                }

                //从dt_orderInfo取餐别
                string dt_orderInfo_canbie = String.Empty;
                // The meal period comes from the order's AddTime, which must hold a DateTime for
                // this cast. When no period is found, a null dictionary leaves 餐别 empty.
                Dictionary<string, object> dict = QianTai.getCurrentCanBieByTime((DateTime)dt_orderInfo.Rows[0]["AddTime"]);
                if (!Equals(dict, null))
                {
                    dt_orderInfo_canbie = dict["CBName"].ToString();
                }
                //// 计算赠送
                decimal listZengSongHeJi = 0;
                // The gift total is the sum of gifted quantity times unit price over the dish
                // lines: 2 gifted at 18.00 plus 1 at 30.00 gives 66.00.
                for (int i = 0; i < dt_listDish.Rows.Count; i++)
                {
                    DataRow tempRow = dt_listDish.Rows[i];
                    if (Convert.ToDecimal(tempRow["DishZengSongNum"].ToString()) > 0)
                        listZengSongHeJi += Convert.ToDecimal(tempRow["DishZengSongNum"].ToString()) * Convert.ToDecimal(tempRow["DishPrice"].ToString());
                }
                // The rounded total ends up in 赠送合计, which is rounded to two places again when it
                // is written.
                listZengSongHeJi = Common.parseFormattedFloatNum(listZengSongHeJi);

                //// 获取每一种支付方式对应的定制信息 
                string huiYuanDetail = String.Empty;
                // Builds the free text shown as 会员消费信息. Each payment row has its own try, so a bad
                // row adds nothing more while the others still contribute.
                for (int i = 0; i < dt_listPayment.Rows.Count; i++)
                {
                    DataRow row = dt_listPayment.Rows[i];
                    try
                    {
                        ///// 会员消费
                        if (isSpecialPayMannerInclude(row["CWKMID"].ToString(), "会员卡") && !string.IsNullOrEmpty(row["Memo3"].ToString()))
                        {
                            try
                            {
                                // An invalid Base64 or JSON payload throws into the empty catch
                                // below, so that payment simply adds no member text.
                                string showMsg = Common.decodeBase64(row["Memo3"].ToString());
                                JObject jo = (JObject)JsonConvert.DeserializeObject(showMsg);
                                if (!Equals(jo, null))
                                {
                                    // Name, card number and level are printed only when
                                    // memeberName is non-empty; the payment and balance lines
                                    // below are added either way.
                                    if (!string.IsNullOrEmpty(jo["memeberName"].ToString()))
                                    {
                                        huiYuanDetail += "会员:" + jo["memeberName"].ToString() + "\r\n";
                                        // The card number is passed through
                                        // HYCardIsEncryptForRMReport, the same call used for
                                        // 加密会员卡号, before it is printed.
                                        huiYuanDetail += "会员卡卡号:" + HYCardIsEncryptForRMReport(jo["cardNo"].ToString()) + "\r\n";
                                        string cardLevelName = String.Empty;
                                        // A missing cardLevelName key yields a null token, and
                                        // that is printed as an empty level instead of throwing.
                                        try { cardLevelName = jo["cardLevelName"] == null ? "" : jo["cardLevelName"].ToString(); }
                                        catch (Exception)
                                        { cardLevelName = ""; }
                                        huiYuanDetail += "卡等级:" + cardLevelName + "\r\n";
                                    }
                                    // payManner and payMoney must be present; a missing key throws
                                    // into the inner catch, and the lines already appended for
                                    // this payment stay in the text.
                                    huiYuanDetail += jo["payManner"].ToString() + "消费:" + Common.decimalMoneyFormatter(Decimal.Parse(jo["payMoney"].ToString())) + "\r\n";
                                    // The recharge part is payMoney minus zsHisMoney: payMoney 100
                                    // with zsHisMoney 20 prints 80 as recharge and 20 as gift.
                                    huiYuanDetail += "(充值部分:" + Common.decimalMoneyFormatter(Decimal.Parse(jo["payMoney"].ToString()) - Decimal.Parse(jo["zsHisMoney"].ToString())) + " 赠送部分: " + Common.decimalMoneyFormatter(Decimal.Parse(jo["zsHisMoney"].ToString())) + ")\r\n";
                                    // The remaining balance is czMoney plus zsMoney: 50 recharge
                                    // plus 12 gift prints 62.
                                    huiYuanDetail += "原金额:" + Common.decimalMoneyFormatter(Decimal.Parse(jo["beforeMoney"].ToString())) + "剩余金额:" + Common.decimalMoneyFormatter(Decimal.Parse(jo["czMoney"].ToString()) + Decimal.Parse(jo["zsMoney"].ToString())) + "\r\n";
                                    huiYuanDetail += "(充值余额:" + Common.decimalMoneyFormatter(Decimal.Parse(jo["czMoney"].ToString())) + " 赠送余额:" + Common.decimalMoneyFormatter(Decimal.Parse(jo["zsMoney"].ToString())) + ")\r\n";

                                }
                            }
                            catch (Exception)
                            {

                            }
                            //// 签单信息
                        }
                        else if (isSpecialPayManner(row["CWKMID"].ToString(), "签单"))
                        {
                            // Memo3 for a signed-bill payment is "signer,unit". The amount comes
                            // from ShiShouMoney, not from Memo3.
                            string showMsg = row["Memo3"].ToString();
                            string[] split = showMsg.Split(',');
                            // With no comma in Memo3, split[1] below throws; this line's text has
                            // already been added, so only the unit line is lost.
                            huiYuanDetail += "签单人:" + split[0] + "签单金额:" + Common.decimalMoneyFormatter(Decimal.Parse(row["ShiShouMoney"].ToString())) + "\r\n";
                            huiYuanDetail += "签单单位:" + split[1] + "\r\n";
                        }
                    }
                    catch (Exception)
                    {
                    }

                }

                //// 积分信息
                string JiFenDetail = String.Empty;
                // BAK1 is read as "previous,earned,total". It is printed only when it splits into
                // exactly three parts, and the earned part is shown first.
                string[] splitStr = dt_orderInfo.Rows[0]["BAK1"].ToString().Split(',');
                if (splitStr.Length == 3)
                {
                    JiFenDetail += "获得积分:" + splitStr[1] + "\r\n";
                    JiFenDetail += "原有积分:" + splitStr[0] + "\r\n";
                    JiFenDetail += "积分总计:" + splitStr[2] + "\r\n";
                }
                // 服务费
                decimal AllFWFJE = 0;
                // 计时费
                decimal AllJSFJE = 0;
                // 开单菜金额合计
                decimal TXFJE = default(decimal);
                // Sums the opening-dish lines: names 服务费 and 计时费 feed their own totals, and every
                // line of that type, whatever its name, goes into TXFJE.
                if (dH.Rows.Count > 0)
                {
                    for (int j = 0; j < dH.Rows.Count; j++)
                    {
                        string dmc = dH.Rows[j]["DishName"].ToString();
                        // A null DishTotalMoney would throw here, since DBNull cannot convert to
                        // decimal.
                        decimal dje = Convert.ToDecimal(dH.Rows[j]["DishTotalMoney"]);
                        if (dmc.Equals("服务费"))
                        {
                            AllFWFJE += Convert.ToDecimal(dje);
                        }
                        if (dmc.Equals("计时费"))
                        {
                            AllJSFJE += Convert.ToDecimal(dje);
                        }
                        TXFJE += dje;

                    }
                }

                // The rows below are filled by column index 0 to 17, so columns added here must
                // keep this order or every positional assignment shifts.
                DataTable dishTable = new DataTable();
                dishTable.TableName = "dishTable";
                dishTable.Columns.Add("品名", typeof(string));
                dishTable.Columns.Add("别名", typeof(string));
                dishTable.Columns.Add("数量", typeof(string));
                dishTable.Columns.Add("单价", typeof(string));
                dishTable.Columns.Add("单价2", typeof(string));
                dishTable.Columns.Add("会员价", typeof(string));
                dishTable.Columns.Add("折扣价", typeof(string));
                dishTable.Columns.Add("小计", typeof(string));
                dishTable.Columns.Add("金额", typeof(string));
                dishTable.Columns.Add("金额2", typeof(string));
                dishTable.Columns.Add("菜品简介", typeof(string));
                dishTable.Columns.Add("单位", typeof(string));
                dishTable.Columns.Add("口味", typeof(string));
                dishTable.Columns.Add("做法", typeof(string));
                dishTable.Columns.Add("原价", typeof(string));
                dishTable.Columns.Add("做法加价", typeof(string));
                dishTable.Columns.Add("折前减做法", typeof(string));
                dishTable.Columns.Add("DishID", typeof(string));

                // Options and flavours go into their own table keyed by DishID (or by the package
                // child's UID), so the template can list them under the matching dish.
                DataTable dishZuoFaGroupTable = new DataTable();
                dishZuoFaGroupTable.TableName = "dishZuoFaGroupTable";
                dishZuoFaGroupTable.Columns.Add("DishID", typeof(string));
                dishZuoFaGroupTable.Columns.Add("做法类型", typeof(string));
                dishZuoFaGroupTable.Columns.Add("做法", typeof(string));
                // Each dish line adds its own row, then its option rows, optional side-item rows
                // and, for packages, its child rows, so children follow their parent in dishTable.
                for (int i = 0; i < dt_listDish.Rows.Count; i++)
                {
                    DataRow tempRow = dt_listDish.Rows[i];
                    string ename = "";
                    string ename2 = "";
                    // The prefixes stack in order: a discounted special-price package named X
                    // prints as "↓(套)(特)X".
                    ename = Convert.ToBoolean(tempRow["IsTeJia"]) ? "(特)" + tempRow["DishName"].ToString() : tempRow["DishName"].ToString();
                    ename = Convert.ToBoolean(tempRow["IsPackage"]) ? "(套)" + ename : ename;
                    ename = Convert.ToDecimal(tempRow["DishZheKouMoney"]) > 0 ? "↓" + ename : ename;
                    //// 别名加上套餐标识
                    ename2 = Convert.ToBoolean(tempRow["IsTeJia"]) ? "(s)" + tempRow["DishName2"].ToString() : tempRow["DishName2"].ToString();
                    ename2 = Convert.ToBoolean(tempRow["IsPackage"]) ? "(p)" + ename2 : ename2;
                    ename2 = Convert.ToDecimal(tempRow["DishZheKouMoney"]) > 0 ? "↓" + ename2 : ename2;
                    ////  避免%0.00情况
                    if (Common.decimalFormatter(Convert.ToDecimal(tempRow["DishNum"])).Equals("0")) { continue; }
                    DataRow newRow = dishTable.NewRow();
                    newRow[0] = ename;
                    newRow[1] = ename2;
                    ////////数量进行去0操作
                    if (Common.getSystemConfig("IsShowPrecisionForWeightUnit", "0").Equals("1"))
                        newRow[2] = Common.decimalFormatter(Convert.ToDecimal(tempRow["DishNum"]), 3);//倍数菜 数量保留三位小数
                    else
                    {
                        string num = tempRow["DishNum"].ToString();
                        // The dot check keeps whole numbers intact: "2.500" becomes "2.5" and
                        // "3.00" becomes "3", but "10" stays "10" instead of losing its zero.
                        newRow[2] = num.IndexOf(".") > -1 ? num.TrimEnd('0').TrimEnd('.') : num;
                    }
                    newRow[3] = Common.decimalMoneyFormatter(Convert.ToDecimal(tempRow["DishPrice"].ToString()));
                    newRow[4] = Common.decimalFormatter(Convert.ToDecimal(tempRow["DishPrice"].ToString()));
                    // 会员价 and 小计 are left blank. The VIP price is written into 折扣价 instead.
                    newRow[5] = "";
                    newRow[6] = Common.decimalFormatter(Convert.ToDecimal(tempRow["DishVIPPrice"].ToString()));
                    newRow[7] = "";
                    // 金额 and 金额2 hold the same total, money-formatted and plain-formatted; 单价 and
                    // 单价2 follow the same pattern for the price.
                    newRow[8] = Common.decimalMoneyFormatter(Convert.ToDecimal(tempRow["DishTotalMoney"].ToString()));
                    newRow[9] = Common.decimalFormatter(Convert.ToDecimal(tempRow["DishTotalMoney"].ToString()));
                    newRow[10] = tempRow["Memo"].ToString();
                    newRow[11] = tempRow["UnitName"].ToString();
                    newRow[12] = tempRow["KouWeiNames"].ToString();
                    newRow[13] = tempRow["ZuoFaNames"].ToString();
                    newRow[14] = Common.decimalMoneyFormatter(Convert.ToDecimal(tempRow["OriginPrice"].ToString()));
                    newRow[15] = Common.decimalMoneyFormatter(Convert.ToDecimal(tempRow["DishZuoFaMoney"].ToString()));
                    // The amount before options is the total minus the option surcharge: 58.00
                    // with 5.00 of options prints 53.00.
                    newRow[16] = Common.decimalMoneyFormatter(Convert.ToDecimal(tempRow["DishTotalMoney"].ToString()) - Convert.ToDecimal(tempRow["DishZuoFaMoney"].ToString()));
                    newRow[17] = tempRow["DishID"].ToString();

                    dishTable.Rows.Add(newRow);
                    // DealWithDishZuoFaForGroup adds this line's option rows to
                    // dishZuoFaGroupTable, keyed by DishID.
                    DealWithDishZuoFaForGroup(tempRow["ZuoFaIDs"].ToString(), dishZuoFaGroupTable, tempRow["DishID"].ToString());

                    ////// 口味
                    if (!tempRow["KouWeiNames"].ToString().Equals(""))
                    {
                        DataRow kouWeiRow = dishZuoFaGroupTable.NewRow();
                        kouWeiRow[0] = tempRow["DishID"].ToString();
                        kouWeiRow[1] = "口味";
                        kouWeiRow[2] = tempRow["KouWeiNames"].ToString();
                        dishZuoFaGroupTable.Rows.Add(kouWeiRow);
                    }

                    // Memo6 is read as a comma-separated list of side items; each becomes a "(配)"
                    // row in dishTable with every other column blank, placed right after its dish.
                    if (!Equals(tempRow["Memo6"], null) && !string.IsNullOrEmpty(tempRow["Memo6"].ToString().Trim()))
                    {
                        string[] peiLiaoList = tempRow["Memo6"].ToString().Trim().Split(',');
                        for (int j = 0; j < peiLiaoList.Count(); j++)
                        {
                            DataRow peiLiaoRow = dishTable.NewRow();
                            peiLiaoRow[0] = "(配)" + peiLiaoList[j];
                            peiLiaoRow[1] = "(配)" + peiLiaoList[j];
                            peiLiaoRow[2] = "";
                            peiLiaoRow[3] = "";
                            peiLiaoRow[4] = "";
                            peiLiaoRow[5] = "";
                            peiLiaoRow[6] = "";
                            peiLiaoRow[7] = "";
                            peiLiaoRow[8] = "";
                            peiLiaoRow[9] = "";
                            peiLiaoRow[10] = "";
                            peiLiaoRow[11] = "";
                            peiLiaoRow[12] = "";
                            peiLiaoRow[13] = "";
                            peiLiaoRow[14] = "";
                            peiLiaoRow[15] = "";
                            peiLiaoRow[16] = "";
                            peiLiaoRow[17] = "";
                            dishTable.Rows.Add(peiLiaoRow);
                        }
                    }
                    // Only package lines keep a real UID from the dish query, so only they can
                    // match package details; grouped lines carry '-1'.
                    if (Convert.ToBoolean(tempRow["IsPackage"]))
                    {
                        for (int j = 0; j < dt_listPackage.Rows.Count; j++)
                        {
                            DataRow tempR = dt_listPackage.Rows[j];
                            // Details are matched by OrderZhuoTaiDishID, so each package instance
                            // lists only its own children, even when two instances of the same
                            // package are on the order.
                            if (tempRow["UID"].ToString().Equals(tempR["OrderZhuoTaiDishID"].ToString()))
                            {
                                DataRow newPackageRow = dishTable.NewRow();
                                // Child rows show only name, quantity, description, unit, flavour
                                // and options; prices and amounts stay blank because the money
                                // sits on the package line.
                                newPackageRow[0] = "* " + tempR["DishName"].ToString();
                                newPackageRow[1] = "* " + tempR["DishName2"].ToString();

                                ////////数量进行去0操作
                                if (Common.getSystemConfig("IsShowPrecisionForWeightUnit", "0").Equals("1"))
                                    newPackageRow[2] = Common.decimalFormatter(Convert.ToDecimal(tempR["DishNum"]), 3);//倍数菜 数量保留三位小数
                                else
                                {
                                    string num = tempR["DishNum"].ToString();
                                    newPackageRow[2] = num.IndexOf(".") > -1 ? num.TrimEnd('0').TrimEnd('.') : num;
                                }

                                newPackageRow[3] = "";
                                newPackageRow[4] = "";
                                newPackageRow[5] = "";
                                newPackageRow[6] = "";
                                newPackageRow[7] = "";
                                newPackageRow[8] = "";
                                newPackageRow[9] = "";
                                newPackageRow[10] = tempR["Memo"].ToString();
                                newPackageRow[11] = tempR["UnitName"].ToString();
                                newPackageRow[12] = tempR["KouWeiNames"].ToString();
                                newPackageRow[13] = tempR["ZuoFaNames"].ToString();
                                newPackageRow[14] = "";
                                newPackageRow[15] = "";
                                newPackageRow[16] = "";
                                newPackageRow[17] = "";
                                dishTable.Rows.Add(newPackageRow);
                                DealWithDishZuoFaForGroup(tempRow["ZuoFaIDs"].ToString(), dishZuoFaGroupTable, tempR["UID"].ToString());
                                // A child's flavour row is keyed by the child's UID rather than
                                // the package's DishID, so it attaches to the child row.
                                if (!tempR["KouWeiNames"].ToString().Equals(""))
                                {
                                    DataRow kouWeiRow = dishZuoFaGroupTable.NewRow();
                                    kouWeiRow[0] = tempR["UID"].ToString();
                                    kouWeiRow[1] = "口味";
                                    kouWeiRow[2] = tempR["KouWeiNames"].ToString();
                                    dishZuoFaGroupTable.Rows.Add(kouWeiRow);
                                }
                            }
                        }
                    }
                }

                //赠菜日志
                DataTable dishZSTable = new DataTable();
                // Gift lines are taken from the grouped dish list, so a dish gifted in several
                // rounds appears once with its summed gifted quantity.
                dishZSTable.TableName = "dishZSTable";
                dishZSTable.Columns.Add("赠菜菜名", typeof(string));
                dishZSTable.Columns.Add("赠菜别名", typeof(string));
                dishZSTable.Columns.Add("赠菜单价", typeof(string));
                dishZSTable.Columns.Add("赠菜单价2", typeof(string));
                dishZSTable.Columns.Add("赠菜数量", typeof(string));
                dishZSTable.Columns.Add("赠菜金额", typeof(string));
                dishZSTable.Columns.Add("赠菜金额2", typeof(string));
                dishZSTable.Columns.Add("赠菜单位", typeof(string));
                dishZSTable.Columns.Add("赠菜类型", typeof(string));

                for (int i = 0; i < dt_listDish.Rows.Count; i++)
                {
                    // Only lines with a positive gifted quantity are listed; the amount is
                    // quantity times unit price, the same figure that fed 赠送合计.
                    if (Convert.ToDecimal(dt_listDish.Rows[i]["DishZengSongNum"].ToString()) > 0)
                    {
                        DataRow newRow = dishZSTable.NewRow();
                        newRow[0] = dt_listDish.Rows[i]["DishName"].ToString();
                        newRow[1] = dt_listDish.Rows[i]["DishName2"].ToString();
                        newRow[2] = Common.decimalMoneyFormatter(Convert.ToDecimal(dt_listDish.Rows[i]["DishPrice"].ToString()));
                        newRow[3] = Common.decimalFormatter(Convert.ToDecimal(dt_listDish.Rows[i]["DishPrice"].ToString()));
                        // RemovePoit formats the gifted quantity; the returned-dish quantity below
                        // goes through it too.
                        newRow[4] = RemovePoit(dt_listDish.Rows[i]["DishZengSongNum"].ToString());
                        newRow[5] = Common.decimalMoneyFormatter(Convert.ToDecimal(dt_listDish.Rows[i]["DishZengSongNum"].ToString()) * Convert.ToDecimal(dt_listDish.Rows[i]["DishPrice"].ToString()));

                        // 赠菜金额2 gets the same money-formatted value as 赠菜金额, unlike the dish
                        // table, where the "2" columns use the plain formatter.
                        newRow[6] = Common.decimalMoneyFormatter(Convert.ToDecimal(dt_listDish.Rows[i]["DishZengSongNum"].ToString()) * Convert.ToDecimal(dt_listDish.Rows[i]["DishPrice"].ToString()));
                        newRow[7] = dt_listDish.Rows[i]["UnitName"].ToString();
                        newRow[8] = "赠送";
                        dishZSTable.Rows.Add(newRow);
                    }
                }

                //退菜日志
                DataTable dishTCTable = new DataTable();
                dishTCTable.TableName = "dishTCTable";
                dishTCTable.Columns.Add("退菜菜名", typeof(string));
                dishTCTable.Columns.Add("退菜数量", typeof(string));
                dishTCTable.Columns.Add("退菜单位", typeof(string));
                dishTCTable.Columns.Add("退菜类型", typeof(string));
                for (int i = 0; i < dt_listDish.Rows.Count; i++)
                {
                    // Returned dishes are listed from the grouped lines when the summed
                    // DishTuiCaiNum is positive, with quantity, unit and a fixed type label only.
                    if (Convert.ToDecimal(dt_listDish.Rows[i]["DishTuiCaiNum"].ToString()) > 0)
                    {
                        DataRow newRow = dishTCTable.NewRow();
                        newRow[0] = dt_listDish.Rows[i]["DishName"].ToString();
                        newRow[1] = RemovePoit(dt_listDish.Rows[i]["DishTuiCaiNum"].ToString());
                        newRow[2] = dt_listDish.Rows[i]["UnitName"].ToString();
                        newRow[3] = "退菜";
                        dishTCTable.Rows.Add(newRow);
                    }
                }
                //// 订单收款总额
                float orderShouKuanMoney = 0;
                //// 签单表
                DataTable signTable = new DataTable();
                // Signed-bill payments also go here as signer, unit and amount, alongside their
                // normal payment line in cwkmTable.
                signTable.TableName = "signTable";
                signTable.Columns.Add("签单人", typeof(string));
                signTable.Columns.Add("签单单位", typeof(string));
                signTable.Columns.Add("签单金额", typeof(string));

                DataTable cwkmTable = new DataTable();
                cwkmTable.TableName = "cwkmTable";
                cwkmTable.Columns.Add("支付方式名称", typeof(string));
                cwkmTable.Columns.Add("支付方式金额", typeof(string));
                // Adds one payment line per settlement row in settlement order, with an extra
                // change line after cash, and adds to the collected total.
                for (int i = 0; i < dt_listPayment.Rows.Count; i++)
                {
                    DataRow tempP = dt_listPayment.Rows[i];
                    String CWKMID = tempP["CWKMID"].ToString().Trim();

                    // The row is created for every payment, but it is added to cwkmTable only in
                    // the branches below that call Rows.Add.
                    DataRow newPaymentRow = cwkmTable.NewRow();
                    //// 几种特殊支付方式显示需要特殊处理
                    if (!isSpecialPayMannerInclude(CWKMID, "现金"))
                    {

                        ////// 会员卡
                        if (isSpecialPayMannerInclude(CWKMID, "会员卡") && tempP["Memo3"] != null && tempP["Memo3"].ToString().Trim() != "")
                        {
                            try
                            {
                                string showMsg = Common.decodeBase64(tempP["Memo3"].ToString().Trim());
                                JObject jo = (JObject)JsonConvert.DeserializeObject(showMsg);
                                if (!Equals(jo, null))
                                {
                                    newPaymentRow[0] = tempP["CWKMName"];
                                    newPaymentRow[1] = Common.decimalMoneyFormatter(Decimal.Parse(tempP["ShiShouMoney"].ToString()));
                                    cwkmTable.Rows.Add(newPaymentRow);
                                }
                            }
                            catch (Exception)
                            {
                                newPaymentRow[0] = tempP["CWKMName"];
                                newPaymentRow[1] = Common.decimalMoneyFormatter(Decimal.Parse(tempP["ShiShouMoney"].ToString()));
                                cwkmTable.Rows.Add(newPaymentRow);
                            }
                            //// 抵用券
                        }
                        else if (isSpecialPayManner(CWKMID, "抵用券") && tempP["Memo1"] != null && tempP["Memo1"].ToString().Trim() != "")
                        {
                            newPaymentRow[0] = tempP["CWKMName"] + "(" + tempP["Memo1"] + "张)";
                            newPaymentRow[1] = Common.decimalMoneyFormatter(Decimal.Parse(tempP["ShiShouMoney"].ToString()));
                            cwkmTable.Rows.Add(newPaymentRow);
                            ////  优惠券
                        }
                        else if (isSpecialPayManner(CWKMID, "优惠券") && tempP["Memo3"] != null && tempP["Memo3"].ToString().Trim() != "")
                        {
                            try
                            {
                                string showMsg = Common.decodeBase64(tempP["Memo3"].ToString().Trim());
                                JObject jo = (JObject)JsonConvert.DeserializeObject(showMsg);
                                if (!Equals(jo, null))
                                {
                                    newPaymentRow[0] = CommonConvertMethod.QuanNameConvertToChineseName(jo["type"].ToString()) + "(" + jo["usecount"].ToString() + "张)";
                                    newPaymentRow[1] = Common.decimalMoneyFormatter(Decimal.Parse(tempP["ShiShouMoney"].ToString()));
                                    cwkmTable.Rows.Add(newPaymentRow);
                                }
                            }
                            catch (Exception)
                            {

                            }
                            ////// 签单
                        }
                        else if (isSpecialPayManner(CWKMID, "签单"))
                        {
                            // Memo3 must hold at least "signer,unit"; without a comma strings[1]
                            // throws, and since this branch has no inner catch the whole bill is
                            // abandoned and logged.
                            string[] strings = tempP["Memo3"].ToString().Split(',');
                            string qiandanren = strings[0];
                            string qiandandanwei = strings[1];
                            string qiandanjine = Common.decimalMoneyFormatter(Decimal.Parse(tempP["ShiShouMoney"].ToString()));

                            DataRow qiandanRow = signTable.NewRow();
                            qiandanRow[0] = qiandanren;
                            qiandanRow[1] = qiandandanwei;
                            qiandanRow[2] = qiandanjine;
                            signTable.Rows.Add(qiandanRow);

                            newPaymentRow[0] = tempP["CWKMName"];
                            newPaymentRow[1] = Common.decimalMoneyFormatter(Decimal.Parse(tempP["ShiShouMoney"].ToString()));
                            cwkmTable.Rows.Add(newPaymentRow);
                        }
                        else
                        {
                            newPaymentRow[0] = tempP["CWKMName"];
                            newPaymentRow[1] = Common.decimalMoneyFormatter(Decimal.Parse(tempP["ShiShouMoney"].ToString()));
                            cwkmTable.Rows.Add(newPaymentRow);
                        }
                        ////// 现金
                    }
                    else
                    {
                        // Cash always prints its received amount. A positive ZhaoLingMoney adds a
                        // separate 找零 line right after it, so a 100.00 cash payment with 12.00
                        // change shows both.
                        newPaymentRow[0] = tempP["CWKMName"];
                        newPaymentRow[1] = Common.decimalMoneyFormatter(Decimal.Parse(tempP["ShiShouMoney"].ToString()));
                        cwkmTable.Rows.Add(newPaymentRow);
                        if (Decimal.Parse(tempP["ZhaoLingMoney"].ToString()) > 0)
                        {
                            DataRow zhaolingRow = cwkmTable.NewRow();
                            zhaolingRow[0] = "找零";
                            zhaolingRow[1] = Common.decimalMoneyFormatter(Decimal.Parse(tempP["ZhaoLingMoney"].ToString()));
                            cwkmTable.Rows.Add(zhaolingRow);
                        }
                    }
                    //// 非花销类别的才加入
                    if (Boolean.Parse(tempP["IfShiShou"].ToString()))
                    {
                        // ShiShouMoney is summed as float and converted to decimal only when
                        // written to 订单实收金额.
                        orderShouKuanMoney += float.Parse(tempP["ShiShouMoney"].ToString());
                    }
                }

                // Stays "0" and yhTable stays empty when the three order-level reductions add up
                // to nothing.
                String youhuiZongJinE = "0";
                DataTable yhTable = new DataTable();
                yhTable.TableName = "yhTable";
                yhTable.Columns.Add("优惠名称", typeof(string));
                yhTable.Columns.Add("优惠金额", typeof(string));
                // These three header values must parse; a null or empty value throws and ends the
                // bill in the log.
                decimal orderZheKouMoney = decimal.Parse(dt_orderInfo.Rows[0]["OrderZheKouMoney"].ToString());
                decimal orderYouMianMoney = decimal.Parse(dt_orderInfo.Rows[0]["OrderYouMianMoney"].ToString());
                decimal orderMoLingMoney = decimal.Parse(dt_orderInfo.Rows[0]["OrderMoLingMoney"].ToString());
                // The block runs when discount, waiver and rounding add up to more than 0.001 in
                // absolute value, so a discount of 5 and rounding of -5 skip it entirely.
                if (Math.Abs(orderZheKouMoney + orderYouMianMoney + orderMoLingMoney) > 0.001M)
                {
                    // Compute sums the amount column over all item-discount rows; the count check
                    // avoids Compute on an empty table.
                    decimal itemDiscountMoneySum = dt_itemDiscount.Rows.Count > 0 ? Convert.ToDecimal(dt_itemDiscount.Compute("sum(单品折扣金额)", "TRUE")) : (decimal)0;
                    // With discount records, the order discount gets its own line and item
                    // discounts are shown as a bracketed part of it; without records, item
                    // discounts stand alone as 单品折扣.
                    if (dt_listZheKouJiLu.Rows.Count > 0)
                    {
                        if (Math.Abs(orderZheKouMoney) >= 0.001M)
                        {
                            DataRow youhuiRow1 = yhTable.NewRow();
                            // The count is already known to be positive here, so the "折扣" fallback
                            // is never used; the last discount record's name labels the line.
                            youhuiRow1[0] = dt_listZheKouJiLu.Rows.Count > 0 ? dt_listZheKouJiLu.Rows[dt_listZheKouJiLu.Rows.Count - 1]["ZKName"].ToString() : "折扣";
                            youhuiRow1[1] = "-" + Common.decimalMoneyFormatter(orderZheKouMoney);
                            yhTable.Rows.Add(youhuiRow1);
                        }
                        if (dt_itemDiscount.Rows.Count > 0)
                        {

                            DataRow youhuiRow1 = yhTable.NewRow();
                            youhuiRow1[0] = "(其中单品折扣";
                            // The closing bracket is appended to the amount so that the two cells
                            // read as one bracketed note, such as "(其中单品折扣" and "-8.00)".
                            youhuiRow1[1] = "-" + Common.decimalMoneyFormatter(itemDiscountMoneySum) + ")";
                            yhTable.Rows.Add(youhuiRow1);
                        }
                    }
                    else
                    {
                        if (dt_itemDiscount.Rows.Count > 0)
                        {
                            DataRow youhuiRow1 = yhTable.NewRow();
                            youhuiRow1[0] = "单品折扣";
                            youhuiRow1[1] = "-" + Common.decimalMoneyFormatter(itemDiscountMoneySum);
                            yhTable.Rows.Add(youhuiRow1);
                        }
                    }
                    if (orderYouMianMoney >= 0.001M)
                    {
                        DataRow youhuiRow2 = yhTable.NewRow();
                        youhuiRow2[0] = "优免";
                        youhuiRow2[1] = "-" + Common.decimalMoneyFormatter(orderYouMianMoney);
                        yhTable.Rows.Add(youhuiRow2);
                    }
                    // A positive MoLing amount is shown as 抹零; a negative one is shown as 四舍五入;
                    // values within 0.001 of zero add no line.
                    if (orderMoLingMoney >= 0.001M)
                    {
                        DataRow youhuiRow3 = yhTable.NewRow();
                        youhuiRow3[0] = "抹零";
                        youhuiRow3[1] = "-" + Common.decimalMoneyFormatter(orderMoLingMoney);
                        yhTable.Rows.Add(youhuiRow3);
                    }
                    else if (orderMoLingMoney <= -0.001M)
                    {
                        DataRow youhuiRow3 = yhTable.NewRow();
                        youhuiRow3[0] = "四舍五入";
                        youhuiRow3[1] = "-" + Common.decimalMoneyFormatter(orderMoLingMoney);
                        yhTable.Rows.Add(youhuiRow3);
                    }
                    // The total is the sum of the three amounts with a minus sign: 10 discount, 5
                    // waiver and 0.5 rounding give "-" followed by 15.5 in money format.
                    youhuiZongJinE = "-" + Common.decimalMoneyFormatter(orderZheKouMoney + orderYouMianMoney + orderMoLingMoney);
                }
                // Holds exactly one row of header fields and totals; the template reads it by
                // these column names, so they must match the template.
                DataTable baseInfoTable = new DataTable();
                baseInfoTable.TableName = "baseInfoTable";
                baseInfoTable.Columns.Add("单据标题名称", typeof(string));
                baseInfoTable.Columns.Add("门店名称", typeof(string));
                baseInfoTable.Columns.Add("收银员", typeof(string));
                baseInfoTable.Columns.Add("人数", typeof(string));
                baseInfoTable.Columns.Add("服务员", typeof(string));
                baseInfoTable.Columns.Add("桌台号", typeof(string));
                baseInfoTable.Columns.Add("餐别", typeof(string));
                baseInfoTable.Columns.Add("订单号", typeof(string));
                baseInfoTable.Columns.Add("开台时间", typeof(string));
                baseInfoTable.Columns.Add("会员名称", typeof(string));
                baseInfoTable.Columns.Add("会员卡号", typeof(string));
                baseInfoTable.Columns.Add("加密会员卡号", typeof(string));
                baseInfoTable.Columns.Add("打印时间", typeof(string));
                baseInfoTable.Columns.Add("赠送合计", typeof(string));
                baseInfoTable.Columns.Add("菜品金额合计", typeof(string));
                baseInfoTable.Columns.Add("消费实际金额合计", typeof(string));
                baseInfoTable.Columns.Add("消费原始金额合计", typeof(string));
                baseInfoTable.Columns.Add("发票金额", typeof(string));
                baseInfoTable.Columns.Add("整单备注", typeof(string));
                baseInfoTable.Columns.Add("打印次数", typeof(string));
                baseInfoTable.Columns.Add("打印次数数字", typeof(short));
                baseInfoTable.Columns.Add("会员消费信息", typeof(string));
                baseInfoTable.Columns.Add("积分信息", typeof(string));
                baseInfoTable.Columns.Add("欢迎语1", typeof(string));
                baseInfoTable.Columns.Add("欢迎语2", typeof(string));
                baseInfoTable.Columns.Add("欢迎语3", typeof(string));
                baseInfoTable.Columns.Add("优惠总金额", typeof(string));
                baseInfoTable.Columns.Add("单品折扣总金额", typeof(string));
                baseInfoTable.Columns.Add("统计类型总金额", typeof(string));
                baseInfoTable.Columns.Add("logo路径", typeof(string));
                baseInfoTable.Columns.Add("服务费", typeof(string));
                baseInfoTable.Columns.Add("计时费", typeof(string));
                baseInfoTable.Columns.Add("地址", typeof(string));
                baseInfoTable.Columns.Add("联系人", typeof(string));
                baseInfoTable.Columns.Add("联系电话", typeof(string));
                baseInfoTable.Columns.Add("订单实收金额", typeof(string));
                DataRow baseInfoRow = baseInfoTable.NewRow();
                // isBuDa marks a reprint by adding "(补)" to the title.
                baseInfoRow["单据标题名称"] = isBuDa ? "结账单(补)" : "结账单";
                baseInfoRow["门店名称"] = Common.getStoreName();
                baseInfoRow["收银员"] = dt_orderInfo.Rows[0]["JieSuanUserName"].ToString();
                baseInfoRow["人数"] = dt_orderInfo.Rows[0]["TotalPeopleNum"].ToString();
                baseInfoRow["服务员"] = dt_orderZhuoTai_WaiterName;
                baseInfoRow["桌台号"] = dt_orderZhuoTai_ZhuoTaiName;
                baseInfoRow["餐别"] = dt_orderInfo_canbie;
                baseInfoRow["订单号"] = dt_orderInfo.Rows[0]["OrderCode"].ToString();
                // Replacing "T" turns an ISO-style time text into one with a space between date
                // and time.
                baseInfoRow["开台时间"] = dt_orderInfo.Rows[0]["AddTime"].ToString().Replace("T", " ");
                baseInfoRow["会员名称"] = dt_orderInfo.Rows[0]["MemberName"].ToString();
                baseInfoRow["会员卡号"] = dt_orderInfo.Rows[0]["MemberID"].ToString();
                baseInfoRow["加密会员卡号"] = HYCardIsEncryptForRMReport(dt_orderInfo.Rows[0]["MemberID"].ToString());
                // A null printTime prints the current local time; any other value is printed as
                // given.
                baseInfoRow["打印时间"] = printTime == null ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") : printTime;
                // Rounding to two places keeps the gift total consistent with the other money
                // cells.
                baseInfoRow["赠送合计"] = Math.Round(listZengSongHeJi, 2).ToString();
                // The dish total is the order's actual amount minus all opening-dish lines: 200.00
                // with a 20.00 service fee prints 180.00.
                baseInfoRow["菜品金额合计"] = (Convert.ToDecimal(dt_orderInfo.Rows[0]["OrderShiJiMoney"]) - TXFJE).ToString("#0.00");
                baseInfoRow["消费实际金额合计"] = Convert.ToDecimal(dt_orderInfo.Rows[0]["OrderShiJiMoney"]).ToString("#0.00");
                baseInfoRow["消费原始金额合计"] = Convert.ToDecimal(dt_orderInfo.Rows[0]["OrderYuanShiMoney"]).ToString("#0.00");
                baseInfoRow["发票金额"] = Convert.ToDecimal(dt_orderInfo.Rows[0]["FaPiaoMoney"]).ToString("#0.00");
                baseInfoRow["整单备注"] = dt_orderInfo.Rows[0]["OrderDesc"].ToString();
                // 打印次数 and 打印次数数字 each take their value from a separate RememberPrintCount call
                // with the same arguments.
                baseInfoRow["打印次数"] = "第" + RememberPrintCount(1, orderId, "", "", "", "").ToString() + "次打印";
                baseInfoRow["打印次数数字"] = RememberPrintCount(1, orderId, "", "", "", "");
                baseInfoRow["会员消费信息"] = huiYuanDetail;
                baseInfoRow["积分信息"] = JiFenDetail;
                baseInfoRow["欢迎语1"] = Common.getSystemConfig("Greeting", "").Trim();
                baseInfoRow["欢迎语2"] = Common.getSystemConfig("Greeting2", "").Trim();
                baseInfoRow["欢迎语3"] = Common.getSystemConfig("Greeting3", "").Trim();
                baseInfoRow["优惠总金额"] = youhuiZongJinE;
                baseInfoRow["logo路径"] = "http://localhost:51008/ReportWeb/images/alipay_icon.png";
                // This repeats the item-discount sum from above; an empty table prints "0.00"
                // instead of calling Compute.
                baseInfoRow["单品折扣总金额"] = dt_itemDiscount.Rows.Count <= 0 ? "0.00" : Common.decimalMoneyFormatter(Convert.ToDecimal(dt_itemDiscount.Compute("sum(单品折扣金额)", "TRUE")));
                baseInfoRow["统计类型总金额"] = dt_listStatistics.Rows.Count <= 0 ? "0.00" : Common.decimalMoneyFormatter(Convert.ToDecimal(dt_listStatistics.Compute("sum(统计类型菜品金额)", "TRUE")));
                baseInfoRow["服务费"] = Common.decimalMoneyFormatter(AllFWFJE);
                baseInfoRow["计时费"] = Common.decimalMoneyFormatter(AllJSFJE);
                // A missing address row from the left join gives DBNull rather than null, and
                // DBNull.ToString() returns "", so these cells come out empty either way.
                baseInfoRow["地址"] = dt_orderInfo.Rows[0]["Address"] == null ? "" : dt_orderInfo.Rows[0]["Address"].ToString();
                baseInfoRow["联系人"] = dt_orderInfo.Rows[0]["LinkName"] == null ? "" : dt_orderInfo.Rows[0]["LinkName"].ToString();
                baseInfoRow["联系电话"] = dt_orderInfo.Rows[0]["LinkTel"] == null ? "" : dt_orderInfo.Rows[0]["LinkTel"].ToString();
                baseInfoRow["订单实收金额"] = Convert.ToDecimal(orderShouKuanMoney).ToString("#0.00");
                baseInfoTable.Rows.Add(baseInfoRow);
                // Table order in the set does not matter to lookups, but every name must match
                // what the 结账单 template binds to.
                DataSet myDataSet = new DataSet();
                myDataSet.Tables.Add(dishTable);
                myDataSet.Tables.Add(dishZuoFaGroupTable);
                myDataSet.Tables.Add(dishTCTable);
                myDataSet.Tables.Add(dishZSTable);
                myDataSet.Tables.Add(yhTable);
                // Copy gives tables that belong to no DataSet, which DataSet.Tables.Add requires.
                myDataSet.Tables.Add(dt_itemDiscount.Copy());
                myDataSet.Tables.Add(dt_listStatistics.Copy());
                myDataSet.Tables.Add(cwkmTable);
                myDataSet.Tables.Add(baseInfoTable);
                myDataSet.Tables.Add(signTable);
                // Report settings stored under "jiezhangSettings" are renamed to configTable so
                // the template can read them with the data.
                DataTable configTable = FastReportSettingUtil.GetReportSetting("jiezhangSettings");
                configTable.TableName = "configTable";
                myDataSet.Tables.Add(configTable);
                //// 传入打印模板名称
                PrintForFastReport("结账单", myDataSet, new Dictionary<string, object>() { { "action", type } });
            }
            catch (Exception e)
            {
                // The exception is only logged, under the label JieZhangDanFastReport, so a failed
                // bill prints nothing and returns normally.
                Log.WriteLog("", "JieZhangDanFastReport 错误原因:" + e.ToString());
            }
        }
    }
}
