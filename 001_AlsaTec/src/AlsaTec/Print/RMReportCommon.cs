/*
 * Builds a checkout receipt for one completed order and sends it to the ReportMachine engine for
 * printing, preview or template design. JieZhangDanRMReport reads the order's history records:
 * header, tables, dishes, package items, settlements, item discounts, statistics types and
 * discount records. It reshapes them into display tables and a dictionary of named variables, then
 * passes both to printForRMReport. printForRMReport queues its work on the UI thread of
 * FormExt.Instance and loads the .rmf template from the reports folder under the starting working
 * directory. It registers the variables, a one-row "dt" table built from them by DicToTable, and
 * each named table, then acts on the "action" option. HYCardIsEncryptForRMReport masks card
 * numbers and RemovePoit trims trailing zeros from quantities and prices.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using RM.Interop.ReportMachine;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace AlsaTec.Print
{
    /// <summary>
    /// Holds the checkout receipt builder and a generic template printer that any report name,
    /// table set and variable set can use.
    /// </summary>
    public class RMReportCommon : DanJu
    {
        /// <summary>
        /// 结账单打印
        /// </summary>
        public void JieZhangDanRMReport(string orderId, bool isBuDa, string type)
        {
            // Every step below runs inside one try, so a failed query, a missing column or a parse
            // error stops the receipt and is only logged at the end.
            try
            {
                // Design mode runs no queries and ignores orderId. It passes empty tables under
                // the same seven names used at runtime, so the designer sees the data set names
                // the template binds to. A null type throws here and ends in the log.
                if (type.Equals("design"))
                {
                    Dictionary<string, DataTable> dataSets = new Dictionary<string, DataTable>();
                    dataSets.Add("dishTable", new DataTable());
                    dataSets.Add("dishTCTable", new DataTable());
                    dataSets.Add("dishZSTable", new DataTable());
                    dataSets.Add("yhTable", new DataTable());
                    dataSets.Add("itemDiscountTable", new DataTable());
                    dataSets.Add("statisticsTable", new DataTable());
                    dataSets.Add("cwkmTable", new DataTable());
                    printForRMReport("结账单", dataSets, new Dictionary<string, object>(), new Dictionary<string, object>() { { "action", "design" } });
                    return;
                }

                // Doubles each single quote so an apostrophe in the id cannot end the SQL string
                // literal that every query below wraps it in. A null id becomes an empty string
                // and matches no order.
                string sqlOrderId = orderId == null ? "" : orderId.Replace("'", "''");

                //订单信息
                string orderSql = "SELECT * FROM HisOrderInfo WHERE UID = '" + sqlOrderId + "'";
                // The order header supplies most receipt variables. Later code reads Rows[0]
                // directly, so an order id with no header row throws and is logged rather than
                // printed.
                DataTable dtb1 = DataManager.Instance.executeQueryReturnTable(orderSql, null);
                if (object.Equals(dtb1, null)) return;

                //订单桌台
                string orderZtSql = "SELECT * FROM HisOrderZhuoTai WHERE OrderID = '" + sqlOrderId + "'";
                // Table and waiter rows for the order. A null result stops the receipt, while an
                // empty table only leaves the table and waiter names blank.
                DataTable dtb2 = DataManager.Instance.executeQueryReturnTable(orderZtSql, null);
                if (object.Equals(dtb2, null)) return;

                //订单菜品
                string orderDishsql = "select t.*,BaseDish.Memo,BaseDish.SalePrice from " +
                "(SELECT '-1' AS UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,SUM(DishTotalMoney) DishTotalMoney," +
                             "SUM(DishZuoFaMoney) DishZuoFaMoney,SUM(DishNum) DishNum,SUM(DishTuiCaiNum) DishTuiCaiNum,SUM(DishZengSongNum) DishZengSongNum," +
                             "SUM(DishZheKouMoney) DishZheKouMoney,SUM(DishPaidMoney) DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6  " +

                "FROM HisOrderZhuoTaiDish WHERE  OrderID='" + sqlOrderId + "' AND IsPackage <> 1 AND IFNULL(ParentID,'')= '' " +
                "GROUP BY DishID,DishName,ZuoFaNames,KouWeiNames,DishPrice,DishVIPPrice,UnitName,IsPackage,DishTypeID,IsTeJia,Memo6  " +
                "UNION  " +

                "SELECT UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishTotalMoney,DishZuoFaMoney,DishNum,DishTuiCaiNum," +
                "DishZengSongNum,DishZheKouMoney,DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6 FROM HisOrderZhuoTaiDish WHERE OrderID='" + sqlOrderId + "' AND IsPackage = 1)  as t" +
                " INNER JOIN BaseDish ON BaseDish.UID = t.DishID" +
                " INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID" +
                " ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder";
                // Dish query. Regular dishes without a parent are grouped on their descriptive
                // columns, so the same dish ordered twice (2 and then 1) prints as one line with
                // DishNum 3. Grouped rows get UID '-1'. Package rows keep their real UID so their
                // component rows can be matched later. Inner joins drop dishes whose dish or type
                // record is absent, and sorting follows type print order, then dish display order.
                DataTable dtbDish = DataManager.Instance.executeQueryReturnTable(orderDishsql, null);
                //套餐菜品
                string orderDishTCSql = "SELECT HisOrderPackageDishDetail.*, BaseDish.Memo " +
                                        " FROM HisOrderPackageDishDetail " +
                                        " INNER JOIN BaseDish on BaseDish.UID=HisOrderPackageDishDetail.DishID " +
                                        " inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID " +
                                        "WHERE HisOrderPackageDishDetail.OrderID = '" + sqlOrderId + "' " +
                                        "AND HisOrderPackageDishDetail.DishStatusID = 1 " +
                                        "AND IFNULL(HisOrderPackageDishDetail.ParentID,'') = '' " +
                                        "ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                // Package component rows with status 1 and no parent, sorted like the dish list.
                // They are attached under their package at step 263 by matching OrderZhuoTaiDishID
                // to the package row UID.
                DataTable dtbDishTC = DataManager.Instance.executeQueryReturnTable(orderDishTCSql, null);

                //结算信息
                string orderjiesuansql = "SELECT HisOrderJieSuan.*,BaseCaiWuKeMu.IfShiShou FROM HisOrderJieSuan " +
                " INNER JOIN BaseCaiWuKeMu ON HisOrderJieSuan.CWKMID = BaseCaiWuKeMu.UID WHERE HisOrderJieSuan.OrderID='" + sqlOrderId + "' AND HisOrderJieSuan.IsValid = 1 " +
                " ORDER BY HisOrderJieSuan.JieSuanOrder";
                // Only valid settlement rows are read, in JieSuanOrder sequence. That sequence
                // sets the order of both the member text and the payment table.
                DataTable dtbJieSuan = DataManager.Instance.executeQueryReturnTable(orderjiesuansql, null);

                //单品折扣统计
                string itemDiscountSql = " select DishName+'(-'+cast((100-ZheKouParam) as varchar(10) )+')' as 单品折扣名称,DishZheKouMoney as 单品折扣金额 from ( " +
                                         "select DishName,ZheKouParam,IFNULL(DishZheKouMoney,0) as DishZheKouMoney,AddTime from HisOrderZhuoTaiDish with(nolock)  where OrderID='" + sqlOrderId + "' and ZheKouParam<100   " +
                                         "UNION  " +
                                         "select DishName,ZheKouParam,IFNULL(DishZheKouMoney,0) as DishZheKouMoney,AddTime from OrderZhuoTaiDish with(nolock)  where OrderID='" + sqlOrderId + "' and ZheKouParam<100 " +
                                         ") as t order by t.AddTime asc ";
                // Collects dishes with ZheKouParam below 100 from both the history and the current
                // dish tables. The label is the name plus the percent taken off, so a dish at 80
                // becomes "Name(-20)". UNION drops rows identical in all four columns.
                DataTable itemDiscountTable = DataManager.Instance.executeQueryReturnTable(itemDiscountSql, null);

                //统计类型合计计算
                string statisticsSql = "SELECT IFNULL(sum(DishTotalMoney),0) as 统计类型菜品金额, StatisticsName as 统计类型菜品名称 FROM("
                                            + " SELECT HisOrderZhuoTaiDish.DishTotalMoney,HisOrderZhuoTaiDish.DishPaidMoney,BaseDishStatisticsType.StatisticsName,"
                                            + "CAST(replace(BaseDishStatisticsType.StatisticsCode,'#','') AS int) as StatisticsCode from HisOrderZhuoTaiDish "
                                            + " INNER JOIN BaseDish ON BaseDish.UID = HisOrderZhuoTaiDish.DishID "
                                            + " INNER JOIN BaseDishStatisticsType ON BaseDish.StatisticsTypeID = BaseDishStatisticsType.UID "
                                            + " WHERE HisOrderZhuoTaiDish.OrderID = '" + sqlOrderId + "') as t GROUP BY StatisticsCode,StatisticsName "
                                            + "order by StatisticsCode";
                // Sums DishTotalMoney per statistics type. Types are sorted by their code with '#'
                // removed and cast to int, so "#3" sorts as 3.
                DataTable statisticsTable = DataManager.Instance.executeQueryReturnTable(statisticsSql, null);
                // Rewrites each sum in place with the money formatter, before the table is handed
                // to the report and summed again at step 511.
                for (int i = 0; i < statisticsTable.Rows.Count; i++)
                {
                    statisticsTable.Rows[i]["统计类型菜品金额"] = Common.decimalMoneyFormatter(decimal.Parse(statisticsTable.Rows[i]["统计类型菜品金额"].ToString()));
                }

                //优惠信息
                string orderzksql = "SELECT HisOrderZheKou.*,BaseZheKouTemplate.IsHuiYuanPrice FROM HisOrderZheKou LEFT JOIN BaseZheKouTemplate ON HisOrderZheKou.ZKID = BaseZheKouTemplate.UID WHERE HisOrderZheKou.OrderID='" + sqlOrderId + "' AND HisOrderZheKou.BAK2 <> '0'";
                // Discount records whose BAK2 is not '0'. The left join keeps records without a
                // template. The last row's ZKName becomes the discount label at step 428.
                DataTable dtbZheKou = DataManager.Instance.executeQueryReturnTable(orderzksql, null);

                //桌台Name
                string ztName = string.Empty;
                //服务员
                string sfyName = string.Empty;

                // Joins table names with commas, so rows "A1" and "A2" give "A1,A2". The waiter is
                // the last non-empty WaiterName found.
                for (int k = 0; k < dtb2.Rows.Count; k++)
                {
                    string ztname = dtb2.Rows[k]["ZhuoTaiName"].ToString().Trim();
                    string sfyname = dtb2.Rows[k]["WaiterName"].ToString().Trim();
                    if (!string.IsNullOrEmpty(ztname))
                        ztName += ztname + (k == dtb2.Rows.Count - 1 ? "" : ",");

                    if (!string.IsNullOrEmpty(sfyname))
                        sfyName = sfyname;

                }

                string cyName = string.Empty;
                // The meal period is chosen from the order's open time. 'T' is replaced first so
                // an ISO-style stamp such as "2000-01-01T12:00:00" parses. A null result leaves
                // the period name empty.
                Dictionary<string, object> cyByTime = QianTai.getCurrentCanBieByTime(DateTime.Parse(dtb1.Rows[0]["AddTime"].ToString().Replace("T", " ")));
                if (!object.Equals(cyByTime, null))
                    cyName = cyByTime["CBName"].ToString();


                //统计赠送金额
                decimal totalZsMoney = 0;
                // The gift total is gifted count times unit price over the dish rows, so 2 gifted
                // at 18 adds 36. It is printed unformatted at step 495.
                for (int j = 0; j < dtbDish.Rows.Count; j++)
                {
                    DataRow row = dtbDish.Rows[j];
                    if (Convert.ToDecimal(row["DishZengSongNum"].ToString()) > 0)
                        totalZsMoney += Convert.ToDecimal(row["DishZengSongNum"].ToString()) * Convert.ToDecimal(row["DishPrice"].ToString());
                }

                //会员消费信息
                string hySpec = string.Empty;

                //主要支付方式名称集合
                for (int j = 0; j < dtbJieSuan.Rows.Count; j++)
                {
                    DataRow row = dtbJieSuan.Rows[j];
                    // The try is per settlement row, so one bad payload skips only that row's text
                    // and keeps the lines already appended.
                    try
                    {
                        // For member card payments, Memo3 holds Base64-encoded JSON. It is decoded
                        // and parsed into the member block. Any missing key throws, and the inner
                        // catch ends this row's text.
                        if (isSpecialPayMannerInclude(row["CWKMID"].ToString(), "会员卡") && !string.IsNullOrEmpty(row["Memo3"].ToString()))
                        {
                            try
                            {
                                //会员卡
                                string memoDetail = Common.decodeBase64(row["Memo3"].ToString());
                                JObject jObject = (JObject)JsonConvert.DeserializeObject(memoDetail);
                                if (!object.Equals(jObject, null))
                                {
                                    // Name, masked card number and level lines appear only when
                                    // the payload carries a non-empty member name. The spend and
                                    // balance lines below are added either way.
                                    if (!string.IsNullOrEmpty(jObject["memeberName"].ToString()))
                                    {
                                        hySpec += "会员:" + jObject["memeberName"].ToString() + "\r\n";
                                        hySpec += "会员卡卡号:" + HYCardIsEncryptForRMReport(jObject["cardNo"].ToString()) + "\r\n";
                                        string cardLevelName = string.Empty;
                                        try
                                        {
                                            // A missing cardLevelName key gives an empty level
                                            // instead of aborting the whole member block.
                                            cardLevelName = jObject["cardLevelName"] == null ? "" : jObject["cardLevelName"].ToString();
                                        }
                                        catch (Exception)
                                        {
                                            cardLevelName = "";
                                        }
                                        hySpec += "卡等级:" + cardLevelName + "\r\n";
                                    }
                                    hySpec += jObject["payManner"].ToString() + "消费:" + Common.decimalMoneyFormatter(decimal.Parse(jObject["payMoney"].ToString())) + "\r\n";
                                    // The recharge part is payMoney minus zsHisMoney. With
                                    // payMoney 100 and zsHisMoney 20, it prints 80 recharge and 20
                                    // gift.
                                    hySpec += "(充值部分:" + Common.decimalMoneyFormatter(decimal.Parse(jObject["payMoney"].ToString()) - decimal.Parse(jObject["zsHisMoney"].ToString())) + " 赠送部分: " + Common.decimalMoneyFormatter(decimal.Parse(jObject["zsHisMoney"].ToString())) + ")\r\n";
                                    // The remaining balance is czMoney plus zsMoney, so 50
                                    // recharge and 10 gift balance print as 60.
                                    hySpec += "原金额:" + Common.decimalMoneyFormatter(decimal.Parse(jObject["beforeMoney"].ToString())) + "剩余金额:" + Common.decimalMoneyFormatter(decimal.Parse(jObject["czMoney"].ToString()) + decimal.Parse(jObject["zsMoney"].ToString())) + "\r\n";
                                    hySpec += "(充值余额:" + Common.decimalMoneyFormatter(decimal.Parse(jObject["czMoney"].ToString())) + " 赠送余额:" + Common.decimalMoneyFormatter(decimal.Parse(jObject["zsMoney"].ToString())) + ")\r\n";
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (isSpecialPayManner(row["CWKMID"].ToString(), "签单"))
                        {
                            //签单
                            string memo3 = row["Memo3"].ToString();
                            // Signed-bill Memo3 is read as "signer,unit": index 0 is the signer
                            // and index 1 is the unit. A value without a comma throws on index 1
                            // after the first line is added.
                            string[] memo3s = memo3.Split(',');
                            hySpec += "签单人:" + memo3s[0] + "签单金额:" + Common.decimalMoneyFormatter(decimal.Parse(row["ShiShouMoney"].ToString())) + "\r\n";
                            hySpec += "签单单位:" + memo3s[1] + "\r\n";
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                string iByIName = string.Empty;
                // BAK1 holds "original,earned,total" points. It prints only when it has exactly
                // three parts, in the order earned, original, total. For example, "100,25,125"
                // prints 25, 100 and 125.
                string[] integralArray = dtb1.Rows[0]["BAK1"].ToString().Split(',');
                if (integralArray.Length == 3)
                {
                    iByIName += "获得积分:" + integralArray[1] + "\r\n";
                    iByIName += "原有积分:" + integralArray[0] + "\r\n";
                    iByIName += "积分总计:" + integralArray[2] + "\r\n";
                }

                //设置标签
                DataTable dishTable = new DataTable();
                // Rows are filled by column index 0–10 below, so adding or reordering columns here
                // means changing every row builder in the loop.
                dishTable.Columns.Add("品名", typeof(string));
                dishTable.Columns.Add("数量", typeof(string));
                dishTable.Columns.Add("单价", typeof(string));
                dishTable.Columns.Add("会员价", typeof(string));
                dishTable.Columns.Add("折扣价", typeof(string));
                dishTable.Columns.Add("小计", typeof(string));
                dishTable.Columns.Add("金额", typeof(string));
                dishTable.Columns.Add("菜品简介", typeof(string));
                dishTable.Columns.Add("单位", typeof(string));
                dishTable.Columns.Add("口味", typeof(string));
                dishTable.Columns.Add("做法", typeof(string));
                for (int m = 0; m < dtbDish.Rows.Count; m++)
                {
                    DataRow row = dtbDish.Rows[m];
                    // Name prefixes nest. Special price is added first, package goes in front of
                    // it, and the discount arrow is outermost. A discounted special-price package
                    // prints as "↓(套)(特)Name".
                    string dishName = Convert.ToBoolean(row["IsTeJia"]) ? "(特)" + row["DishName"].ToString() : row["DishName"].ToString();
                    dishName = (Convert.ToBoolean(row["IsPackage"]) ? "(套)" : "") + dishName;
                    dishName = Convert.ToDecimal(row["DishZheKouMoney"]) > 0 ? "↓" + dishName : dishName;
                    DataRow row1 = dishTable.NewRow();
                    row1[0] = dishName;
                    row1[1] = RemovePoit(row["DishNum"].ToString());
                    row1[2] = RemovePoit(row["DishPrice"].ToString());
                    // The member price, discount price and subtotal columns stay blank on every
                    // row; only the amount column carries money.
                    row1[3] = "";
                    row1[4] = "";
                    row1[5] = "";
                    row1[6] = RemovePoit(row["DishTotalMoney"].ToString());
                    row1[7] = row["Memo"].ToString();
                    row1[8] = row["UnitName"].ToString();
                    row1[9] = row["KouWeiNames"].ToString();
                    row1[10] = row["ZuoFaNames"].ToString();
                    dishTable.Rows.Add(row1);
                    // Memo6 is a comma list of add-ons. Each entry becomes its own "(配)" row under
                    // the dish, so "rice,soup" adds two rows.
                    if (!object.Equals(row["Memo6"], null) && !string.IsNullOrEmpty(row["Memo6"].ToString().Trim()))
                    {
                        string[] Memo6arr = row["Memo6"].ToString().Trim().Split(',');
                        for (int MemoItem = 0; MemoItem < Memo6arr.Count(); MemoItem++)
                        {
                            DataRow PdRow = dishTable.NewRow();
                            PdRow[0] = "(配)" + Memo6arr[MemoItem];
                            PdRow[1] = "";
                            PdRow[2] = "";
                            PdRow[3] = "";
                            PdRow[4] = "";
                            PdRow[5] = "";
                            PdRow[6] = "";
                            PdRow[7] = "";
                            PdRow[8] = "";
                            PdRow[9] = "";
                            PdRow[10] = "";
                            dishTable.Rows.Add(PdRow);
                        }
                    }
                    // Package components are found by scanning every detail row for each package.
                    // Grouped regular rows have UID '-1', but this branch is reached only for
                    // package rows.
                    if (Convert.ToBoolean(row["IsPackage"]))
                    {
                        for (int n = 0; n < dtbDishTC.Rows.Count; n++)
                        {
                            DataRow row2 = dtbDishTC.Rows[n];
                            if (row["UID"].ToString().Equals(row2["OrderZhuoTaiDishID"].ToString()))
                            {
                                DataRow row3 = dishTable.NewRow();
                                row3[0] = "* " + row2["DishName"].ToString();
                                row3[1] = RemovePoit(row2["DishNum"].ToString());
                                row3[2] = "";
                                row3[3] = "";
                                row3[4] = "";
                                row3[5] = "";
                                row3[6] = "";
                                row3[7] = row2["Memo"].ToString();
                                row3[8] = row2["UnitName"].ToString();
                                row3[9] = row2["KouWeiNames"].ToString();
                                row3[10] = row2["ZuoFaNames"].ToString();
                                dishTable.Rows.Add(row3);
                            }
                        }
                    }
                }

                // Gift table: one row per dish line with a gifted count above zero. Its quantity
                // column shows the line's DishNum.
                DataTable dishZSTable = new DataTable();
                dishZSTable.Columns.Add("赠菜菜名", typeof(string));
                dishZSTable.Columns.Add("赠菜数量", typeof(string));
                dishZSTable.Columns.Add("赠菜单位", typeof(string));
                dishZSTable.Columns.Add("赠菜类型", typeof(string));
                for (int x = 0; x < dtbDish.Rows.Count; x++)
                {
                    if (Convert.ToDecimal(dtbDish.Rows[x]["DishZengSongNum"].ToString()) > 0)
                    {
                        DataRow row1 = dishZSTable.NewRow();
                        row1[0] = dtbDish.Rows[x]["DishName"].ToString();
                        row1[1] = RemovePoit(dtbDish.Rows[x]["DishNum"].ToString());
                        row1[2] = dtbDish.Rows[x]["UnitName"].ToString();
                        row1[3] = "赠送";
                        dishZSTable.Rows.Add(row1);
                    }
                }

                // Returned-dish table: one row per dish line with a returned count above zero,
                // again showing the line's DishNum as quantity.
                DataTable dishTCTable = new DataTable();
                dishTCTable.Columns.Add("退菜菜名", typeof(string));
                dishTCTable.Columns.Add("退菜数量", typeof(string));
                dishTCTable.Columns.Add("退菜单位", typeof(string));
                dishTCTable.Columns.Add("退菜类型", typeof(string));
                for (int y = 0; y < dtbDish.Rows.Count; y++)
                {
                    if (Convert.ToDecimal(dtbDish.Rows[y]["DishTuiCaiNum"].ToString()) > 0)
                    {
                        DataRow row1 = dishTCTable.NewRow();
                        row1[0] = dtbDish.Rows[y]["DishName"].ToString();
                        row1[1] = RemovePoit(dtbDish.Rows[y]["DishNum"].ToString());
                        row1[2] = dtbDish.Rows[y]["UnitName"].ToString();
                        row1[3] = "退菜";
                        dishTCTable.Rows.Add(row1);
                    }
                }

                //结算方式
                DataTable yhTable = new DataTable();
                // Payment method table. Its rows come out in settlement order, one per payment,
                // plus a change row after each cash payment.
                yhTable.Columns.Add("支付方式名称", typeof(string));
                yhTable.Columns.Add("支付方式金额", typeof(string));
                for (int i = 0; i < dtbJieSuan.Rows.Count; i++)
                {
                    DataRow row = dtbJieSuan.Rows[i];
                    string cwkmid = row["CWKMID"].ToString().Trim();
                    DataRow dr = yhTable.NewRow();
                    // The non-cash branch picks a label by payment kind. Cash falls to the else
                    // branch, which also adds a "找零" row taken from ZhaoLingMoney.
                    if (!isSpecialPayMannerInclude(cwkmid, "现金"))
                    {
                        #region 会员卡
                        // Member card rows show the unmasked card number from the decoded payload.
                        // If decoding or parsing throws, the row falls back to the plain payment
                        // name with the same amount.
                        if (isSpecialPayMannerInclude(cwkmid, "会员卡") && row["Memo3"] != null && row["Memo3"].ToString().Trim() != "")
                        {
                            try
                            {
                                string memoDetail = Common.decodeBase64(row["Memo3"].ToString().Trim());
                                JObject jObject = (JObject)JsonConvert.DeserializeObject(memoDetail);
                                if (!object.Equals(jObject, null))
                                {
                                    dr[0] = row["CWKMName"] + "(" + jObject["cardNo"].ToString() + ")";
                                    dr[1] = Common.decimalMoneyFormatter(decimal.Parse(row["ShiShouMoney"].ToString()));
                                    yhTable.Rows.Add(dr);
                                }
                            }
                            catch (Exception)
                            {
                                dr[0] = row["CWKMName"];
                                dr[1] = Common.decimalMoneyFormatter(decimal.Parse(row["ShiShouMoney"].ToString()));
                                yhTable.Rows.Add(dr);
                            }
                        }
                        #endregion
                        #region 抵用券
                        else if (isSpecialPayManner(cwkmid, "抵用券") && row["Memo1"] != null && row["Memo1"].ToString().Trim() != "")
                        {
                            //抵用券
                            dr[0] = row["CWKMName"] + "(" + row["Memo1"] + "张)";
                            dr[1] = Common.decimalMoneyFormatter(decimal.Parse(row["ShiShouMoney"].ToString()));
                            yhTable.Rows.Add(dr);
                        }
                        #endregion
                        #region 优惠券
                        else if (isSpecialPayManner(cwkmid, "优惠券") && row["Memo3"] != null && row["Memo3"].ToString().Trim() != "")
                        {
                            try
                            {
                                //优惠券
                                string memoDetail = Common.decodeBase64(row["Memo3"].ToString().Trim());
                                // A coupon row is labelled by its type converted through
                                // CommonConvertMethod plus its use count. A payload that fails to
                                // parse adds no row for this payment.
                                JObject jObject = (JObject)JsonConvert.DeserializeObject(memoDetail);
                                if (!object.Equals(jObject, null))
                                {
                                    dr[0] = CommonConvertMethod.QuanNameConvertToChineseName(jObject["type"].ToString()) + "(" + jObject["usecount"].ToString() + "张)";
                                    dr[1] = Common.decimalMoneyFormatter(decimal.Parse(row["ShiShouMoney"].ToString()));
                                    yhTable.Rows.Add(dr);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        #endregion
                        #region 其他方式
                        else
                        {
                            // Any other payment kind shows its name and collected amount
                            // unchanged.
                            dr[0] = row["CWKMName"];
                            dr[1] = Common.decimalMoneyFormatter(decimal.Parse(row["ShiShouMoney"].ToString()));
                            yhTable.Rows.Add(dr);
                        }
                        #endregion
                    }
                    else
                    {
                        dr[0] = row["CWKMName"];
                        dr[1] = Common.decimalMoneyFormatter(decimal.Parse(row["ShiShouMoney"].ToString()));
                        yhTable.Rows.Add(dr);

                        DataRow dr2 = yhTable.NewRow();
                        dr2[0] = "找零";
                        dr2[1] = Common.decimalMoneyFormatter(decimal.Parse(row["ZhaoLingMoney"].ToString()));
                        yhTable.Rows.Add(dr2);
                    }
                }

                //单品折扣+折扣+优免+抹零，显示
                string zkMoney = "0";
                // Discount detail table. It is handed to the report under the key "yhTable", while
                // the payment table goes under "cwkmTable".
                DataTable yhDetailTable = new DataTable();
                yhDetailTable.Columns.Add("优惠名称", typeof(string));
                yhDetailTable.Columns.Add("优惠金额", typeof(string));

                // These three order-level amounts drive the whole discount section. A missing or
                // non-numeric value throws and is logged.
                decimal OrderZheKouMoney = decimal.Parse(dtb1.Rows[0]["OrderZheKouMoney"].ToString());
                decimal OrderYouMianMoney = decimal.Parse(dtb1.Rows[0]["OrderYouMianMoney"].ToString());
                decimal OrderMoLingMoney = decimal.Parse(dtb1.Rows[0]["OrderMoLingMoney"].ToString());

                // The section is built only when discount, waiver and rounding together differ
                // from zero by more than 0.001. With 10, 0 and 0.5, zkMoney becomes "-" plus the
                // formatted 10.5; otherwise it stays "0".
                if (Math.Abs(OrderZheKouMoney + OrderYouMianMoney + OrderMoLingMoney) > 0.001m)
                {
                    // DataTable.Compute with filter "TRUE" sums the item discount column over all
                    // rows; an empty table gives 0.
                    decimal itemDiscountMoney = itemDiscountTable.Rows.Count > 0 ? Convert.ToDecimal(itemDiscountTable.Compute("sum(单品折扣金额)", "TRUE")) : 0m;
                    //增加详情
                    if (dtbZheKou.Rows.Count > 0)
                    {
                        //折扣方案存在，折扣金额大于0时展示
                        if (Math.Abs(OrderZheKouMoney) >= 0.001m)
                        {
                            DataRow yhRow = yhDetailTable.NewRow();
                            // With discount records present, the plan line uses the last record's
                            // name and the whole-order discount amount.
                            yhRow[0] = dtbZheKou.Rows.Count > 0 ? dtbZheKou.Rows[dtbZheKou.Rows.Count - 1]["ZKName"].ToString() : "折扣";
                            yhRow[1] = "-" + Common.decimalMoneyFormatter(OrderZheKouMoney);
                            yhDetailTable.Rows.Add(yhRow);
                        }
                        if (itemDiscountTable.Rows.Count > 0)
                        {
                            DataRow yhRow = yhDetailTable.NewRow();
                            // Here item discounts print as a bracketed sub-line, shown as part of
                            // the plan discount line above.
                            yhRow[0] = "(其中单品折扣";
                            yhRow[1] = "-" + Common.decimalMoneyFormatter(itemDiscountMoney) + ")";
                            yhDetailTable.Rows.Add(yhRow);
                        }
                    }
                    else
                    {
                        //折扣方案不存在时
                        if (itemDiscountTable.Rows.Count > 0)
                        {
                            // Without plan records, item discounts get their own standalone line.
                            DataRow yhRow = yhDetailTable.NewRow();
                            yhRow[0] = "单品折扣";
                            yhRow[1] = "-" + Common.decimalMoneyFormatter(itemDiscountMoney);
                            yhDetailTable.Rows.Add(yhRow);
                        }
                    }
                    //优免，金额大于0时展示
                    if (OrderYouMianMoney >= 0.001m)
                    {
                        // The waiver line appears only for a positive amount.
                        DataRow yhRow = yhDetailTable.NewRow();
                        yhRow[0] = "优免";
                        yhRow[1] = "-" + Common.decimalMoneyFormatter(OrderYouMianMoney);
                        yhDetailTable.Rows.Add(yhRow);
                    }
                    //抹零
                    if (OrderMoLingMoney >= 0.001m)
                    {
                        //正数时为抹零
                        DataRow yhRow = yhDetailTable.NewRow();
                        // A positive MoLing amount is a round-down waiver. A negative one is
                        // labelled as rounding in the next branch. Amounts within 0.001 of zero
                        // print nothing.
                        yhRow[0] = "抹零";
                        yhRow[1] = "-" + Common.decimalMoneyFormatter(OrderMoLingMoney);
                        yhDetailTable.Rows.Add(yhRow);
                    }
                    else if (OrderMoLingMoney <= -0.001m)
                    {
                        //负数时为四舍五入
                        DataRow yhRow = yhDetailTable.NewRow();
                        yhRow[0] = "四舍五入";
                        yhRow[1] = "-" + Common.decimalMoneyFormatter(OrderMoLingMoney);
                        yhDetailTable.Rows.Add(yhRow);
                    }
                    //更新总优惠
                    zkMoney = "-" + Common.decimalMoneyFormatter(OrderZheKouMoney + OrderYouMianMoney + OrderMoLingMoney);
                }

                //设置打印参数  
                Dictionary<string, object> vars = new Dictionary<string, object>();
                // isBuDa marks a reprint and changes only the title.
                vars.Add("单据标题名称", isBuDa ? "结账单(补)" : "结账单");
                vars.Add("门店名称", Common.getStoreName());
                vars.Add("收银员", dtb1.Rows[0]["JieSuanUserName"].ToString());
                vars.Add("人数", dtb1.Rows[0]["TotalPeopleNum"].ToString());
                vars.Add("服务员", sfyName);
                vars.Add("桌台号", ztName);
                vars.Add("餐别", cyName);
                vars.Add("订单号", dtb1.Rows[0]["OrderCode"].ToString());
                // The open time keeps the stored text, with 'T' replaced so it reads as a date and
                // a time.
                vars.Add("开台时间", dtb1.Rows[0]["AddTime"].ToString().Replace("T", " "));
                vars.Add("会员名称", dtb1.Rows[0]["MemberName"].ToString());
                vars.Add("会员卡号", dtb1.Rows[0]["MemberID"].ToString());
                // The header's member id is masked for this variable; "会员卡号" above carries it
                // unmasked.
                vars.Add("加密会员卡号", HYCardIsEncryptForRMReport(dtb1.Rows[0]["MemberID"].ToString()));
                vars.Add("打印时间", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                // The gift total is the raw decimal ToString, not passed through the money
                // formatter like other amounts.
                vars.Add("赠送合计", totalZsMoney.ToString());

                vars.Add("消费实际金额合计", dtb1.Rows[0]["OrderShiJiMoney"].ToString());
                vars.Add("消费原始金额合计", dtb1.Rows[0]["OrderYuanShiMoney"].ToString());
                vars.Add("发票金额", dtb1.Rows[0]["FaPiaoMoney"].ToString());
                vars.Add("整单备注", dtb1.Rows[0]["OrderDesc"].ToString());
                //打印次数
                vars.Add("打印次数", "第" + RememberPrintCount(1, orderId, "", "", "", "").ToString() + "次打印");

                // Member and signed-bill text built earlier. Lines are separated by CRLF, and the
                // text is empty when no such payment exists.
                vars.Add("会员消费信息", hySpec);
                vars.Add("积分信息", iByIName);
                // Three greeting lines come from system configuration, trimmed, and are empty when
                // unset.
                vars.Add("欢迎语1", Common.getSystemConfig("Greeting", "").Trim());
                vars.Add("欢迎语2", Common.getSystemConfig("Greeting2", "").Trim());
                vars.Add("欢迎语3", Common.getSystemConfig("Greeting3", "").Trim());
                vars.Add("优惠总金额", zkMoney);
                // The item discount total is summed again here; "0.00" is used when the order has
                // no discounted dishes.
                vars.Add("单品折扣总金额", itemDiscountTable.Rows.Count <= 0 ? "0.00" : Common.decimalMoneyFormatter(Convert.ToDecimal(itemDiscountTable.Compute("sum(单品折扣金额)", "TRUE"))));
                vars.Add("统计类型总金额", statisticsTable.Rows.Count <= 0 ? "0.00" : Common.decimalMoneyFormatter(Convert.ToDecimal(statisticsTable.Compute("sum(统计类型菜品金额)", "TRUE"))));



                // These keys must match the data set names used in design mode above and in the
                // template's bands.
                Dictionary<string, DataTable> reportDataSets = new Dictionary<string, DataTable>();
                reportDataSets.Add("dishTable", dishTable);
                reportDataSets.Add("dishTCTable", dishTCTable);
                reportDataSets.Add("dishZSTable", dishZSTable);
                reportDataSets.Add("yhTable", yhDetailTable);
                reportDataSets.Add("itemDiscountTable", itemDiscountTable);
                reportDataSets.Add("statisticsTable", statisticsTable);
                reportDataSets.Add("cwkmTable", yhTable);
                // type is passed through as the action, so "print" or "show" reach the engine, and
                // an unknown value is reported by printForRMReport.
                printForRMReport("结账单", reportDataSets, vars, new Dictionary<string, object>() { { "action", type } });

            }
            catch (Exception e)
            {
                // Every failure in building the receipt ends here; nothing is rethrown to the
                // caller.
                Log.WriteLog("", "JieZhangDanRMReport 错误原因:" + e.ToString());
            }
        }

        //会员卡加密
        private string HYCardIsEncryptForRMReport(string cardno)
        {
            // Masking keeps more digits as the number gets longer. Lengths 1–2 become all stars
            // ("12" → "**"), and lengths 3–5 keep the first and last characters ("12345" →
            // "1***5"). Six or more keep the first two and last two ("12345678" → "12****78").
            // Null or empty input is returned as is.
            string temp = "";
            if (!string.IsNullOrEmpty(cardno))
            {
                if (cardno.Length >= 0 && cardno.Length <= 2)
                {
                    for (int i = 0; i < cardno.Length; i++)
                    {
                        temp = temp + "*";
                    }
                    return temp;
                }
                else if (cardno.Length > 2 && cardno.Length <= 5)
                {
                    for (int i = 0; i < cardno.Length - 2; i++)
                    {
                        temp = temp + "*";
                    }
                    // The stars fill exactly the length minus the two kept characters, so the
                    // output is as long as the input.
                    return cardno.Substring(0, 1) + temp + cardno.Substring(cardno.Length - 1, 1);
                }
                else
                {
                    for (int i = 0; i < cardno.Length - 4; i++)
                    {
                        temp = temp + "*";
                    }
                    // Four characters are kept here, so the star count is the length minus four.
                    return cardno.Substring(0, 1) + cardno.Substring(1, 1) + temp + cardno.Substring(cardno.Length - 2, 1) + cardno.Substring(cardno.Length - 1, 1);
                }
                    
            }
            else
                return cardno;
        }

        //Dictionary转换为DataTable

        private System.Data.DataTable DicToTable(Dictionary<string, Object> dicDep)
        {
            // Makes a one-row table with one string column per key and that key's value in the
            // row, used as the "dt" master data set. A null dictionary or a failed add is logged,
            // and the partly built table is still returned.
            System.Data.DataTable dtbResult = new System.Data.DataTable();
            try
            {
                foreach (string row in dicDep.Keys)
                {
                    dtbResult.Columns.Add(row, typeof(string));
                }
                DataRow dr = dtbResult.NewRow();
                foreach (KeyValuePair<string, Object> row in dicDep)
                {
                    dr[row.Key] = row.Value;
                }
                dtbResult.Rows.Add(dr);
            }
            catch (Exception e)
            {
                Log.WriteLog("", "RMReportCommon 错误原因:" + e.ToString());
            }
            return dtbResult;
        }

        private string RemovePoit(string value)
        {
            try
            {
                // Format "#.###" drops trailing zeros and rounds past three decimals: "2.500" →
                // "2.5" and "3.0000" → "3". Zero becomes an empty string and 0.5 becomes ".5".
                // Text that fails to convert is returned unchanged.
                decimal number = Convert.ToDecimal(value);
                return number.ToString("#.###");
            }
            catch (Exception)
            {
                return value;
            }
        }

        /// <summary>
        /// Captured once, when the instance is created, from the process working directory; every
        /// template path below is built from it.
        /// </summary>
        private string basePath = System.IO.Directory.GetCurrentDirectory();
        /// <summary>
        /// 按模板打印、预览或设计报表
        /// </summary>
        /// <param name="tmplName"></param>
        /// <param name="dicDataTable"></param>
        /// <param name="vars"></param>
        /// <param name="options"></param>
        public void printForRMReport(string tmplName, Dictionary<string, DataTable> dicDataTable,
               Dictionary<string, Object> vars, Dictionary<string, Object> options)
        {
            // The work is queued on the UI thread of FormExt.Instance with BeginInvoke, so this
            // method returns before the report runs. This try covers only the queuing call.
            try
            {
                (FormExt.Instance as Form).BeginInvoke(new MethodInvoker(() =>
                {
                    // A new engine instance is created for each call, so no report state carries
                    // over between prints.
                    RMReportEngine.RMReport rpt = new RMReportEngine.RMReport();

                    rpt.ModifyPrepared = true;
                    rpt.ShowProgress = false;
                    rpt.Init(FormExt.Instance as Form, TxRMReportType.rmrtReport);
                    rpt.SetUserInfo("report.user@mail.example", "YOUR_REPORTMACHINE_LICENSE_KEY");
                    rpt.ShowPrintDialog = false;
                    // The print dialog is never shown; it only supplies the default printer name,
                    // since the engine's own print dialog is turned off.
                    PrintDialog pdialog = new PrintDialog();
                    rpt.PrinterName = pdialog.PrinterSettings.DefaultPageSettings.PrinterSettings.PrinterName;
                    //绝对路径
                    string tmplPath = basePath + "\\reports\\" + tmplName + ".rmf";
                    // A missing template shows an error naming the full path, and nothing is
                    // loaded or printed.
                    if (!System.IO.File.Exists(tmplPath))
                    {
                        JavaScriptInterop.Instance.showErrorMsg("打印失败！\r\n缺少打印模板文件：\r\n" + tmplPath);
                    }
                    else
                    {
                        // The preview's design button is hidden unless options holds
                        // "showDesignBtn" as true. A non-bool value there throws on the cast.
                        if (object.Equals(options, null) || !options.ContainsKey("showDesignBtn") || object.Equals(options["showDesignBtn"], null) || !((bool)options["showDesignBtn"]))//设计按钮
                        {
                            rpt.PreviewOptions.BtnDesignVisible = false;
                        }

                        rpt.LoadFromFile(basePath + "\\reports\\" + tmplName + ".rmf");
                        //保存变量集
                        if (!object.Equals(vars, null))
                        {
                            foreach (KeyValuePair<string, Object> key in vars)
                            {
                                // Each variable is registered by name with the engine, so
                                // templates can reference it directly.
                                rpt.AddVariable(key.Key, key.Value, true);
                            }
                        }
                        //主表
                        rpt.AddDataSet(DicToTable(vars), "dt");
                        //绑定datatable
                        if (dicDataTable != null)
                        {
                            foreach (KeyValuePair<string, DataTable> pair in dicDataTable)
                            {
                                // Each table is registered under its dictionary key, which is the
                                // data set name the template uses.
                                rpt.AddDataSet(pair.Value, pair.Key);
                            }
                        }
                        //打印流程
                        if (object.Equals(options, null) || !options.ContainsKey("action") || object.Equals(options["action"], null) || options["action"].ToString() == "print")
                        {
                            rpt.PrintReport();
                        }
                        else if (options["action"].ToString() == "design")
                        {
                            rpt.DesignReport();
                        }
                        else if (options["action"].ToString() == "show")
                        {
                            rpt.ShowReport();
                        }
                        else
                        {
                            // Any other action shows an error and logs the rejected value; the
                            // loaded report is not used.
                            JavaScriptInterop.Instance.showErrorMsg("打印参数不合法");
                            Log.WriteLog("JavaScriptInterop " + "print(): 打印参数（action:" + options["action"] + "）不合法");
                        }
                    }
                }));
            }
            catch (Exception e)
            {
                JavaScriptInterop.Instance.showErrorMsg("打印失败");
                Log.WriteLog("JavaScriptInterop " + "print():\r\n" + e.ToString());
            }

        }
    }
}
