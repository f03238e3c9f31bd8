/*
 * Turns order, dish, printer and shift data into DataSets of named tables and passes each set to
 * PrintForFastReport with a report name and an options dictionary. Every report method follows the
 * same pattern. With type "design" it passes empty tables that carry only the names the template
 * expects, so the layout can be edited. Otherwise it fills the tables from JSON arguments and from
 * SQL built by string concatenation, with each value run through EscapeSqlValue. Each public
 * method catches every exception and writes it to Log, so a failed print never reaches the caller.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace AlsaTec.Print
{
    public partial class FastReportCommon:DanJu
    {
        /// <summary>
        /// Doubles each single quote so the value cannot end the quoted SQL literal it is placed
        /// in, for example O'Neil becomes O''Neil. A null value becomes the empty string, so the
        /// query compares against '' instead of throwing.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Prints or designs the "客用单" report for one order. orderJsonString must be a JSON object
        /// holding UID, AddTime and AddName, and also TotalPeopleNum when no table id is given. A
        /// null type throws at the first comparison, and the catch below logs that exception.
        /// </summary>
        public void KeYongDanFastReport(string orderJsonString, string orderZhuoTaiId, string type)
        {

            try
            {
                if (type.Equals("design"))
                {
                    // The design set holds two empty tables named dishTable and dishTCTable, the
                    // same names the filled set uses further down.
                    DataSet designSet = new DataSet();
                    DataTable designDishTable = new DataTable();
                    designDishTable.TableName = "dishTable";
                    designSet.Tables.Add(designDishTable);

                    DataTable TCDishTable = new DataTable();
                    TCDishTable.TableName = "dishTCTable";
                    designSet.Tables.Add(TCDishTable);

                    PrintForFastReport("客用单", designSet, new Dictionary<string, object>()
                    {{"action", type}});
                    return;
                }

                // The cast assumes the JSON is an object. An array or scalar throws
                // InvalidCastException, which is logged, and nothing prints.
                JObject order = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(orderJsonString);

                string sqlZhuoTai = "";  //查询桌台Sql
                string sqlDish = "";   //查询菜品Sql
                string nameFilter = "";

                bool isGroupByTaocan = false;
                int sortByType = 0;
                bool IfIsGroupByDishTypeID = false;   //显示菜品时是否按厅面类型分组显示


                // A non-empty table id limits the report to that one table's dishes. Otherwise
                // every table of the order is included, so joined tables print together. Both
                // branches filter on OrderZhuoTaiDish columns and append the filter to the dish
                // query.
                if (orderZhuoTaiId != null && !orderZhuoTaiId.Equals(""))
                {
                    sqlZhuoTai = "SELECT * FROM OrderZhuoTai WHERE UID='" + EscapeSqlValue(orderZhuoTaiId) + "'";
                    nameFilter = " AND OrderZhuoTaiDish.OrderZhuoTaiID='" + EscapeSqlValue(orderZhuoTaiId) + "' " + nameFilter;
                }
                else
                {
                    sqlZhuoTai = "SELECT * FROM OrderZhuoTai WHERE OrderID='" + EscapeSqlValue(order["UID"].ToString()) + "'";
                    nameFilter = "  AND OrderZhuoTaiDish.OrderID='" + EscapeSqlValue(order["UID"].ToString()) + "' " + nameFilter;
                }

                // Lists dish rows one by one. Top-level non-package dishes, which have an empty or
                // null ParentID, all get UID '-1'. Package dishes keep their real UID. UNION ALL
                // keeps both parts even when their rows are identical.
                if (!isGroupByTaocan)
                {
                    string sortTypeSql = "";
                    // A sortByType of 0 orders the rows by each dish row's own display order and
                    // then by the time it was added. Any other value orders them by dish type
                    // print order and then by base dish display order.
                    if (sortByType == 0) sortTypeSql = " t.DishDisplayOrder,t.AddTime  ";
                    else sortTypeSql = " BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                    sqlDish = "select t.*,BaseDish.Memo,BaseDish.SalePrice,BaseDishType.TypeName from " +
                              "(SELECT '-1' AS UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishTotalMoney DishTotalMoney,DishZuoFaMoney DishZuoFaMoney,DishNum DishNum,DishTuiCaiNum DishTuiCaiNum,DishZengSongNum DishZengSongNum,DishZheKouMoney DishZheKouMoney,DishPaidMoney DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,OrderZhuoTaiDish.AddTime,DishDisplayOrder,DishStatusDesc,DishNumOK,DishTZS,SysGroupUser.TrueName AS AddName  " +
                              " FROM OrderZhuoTaiDish LEFT JOIN SysGroupUser ON OrderZhuoTaiDish.AddUser = SysGroupUser.UID " +
                              " WHERE  " +
                              " IsPackage <> 1 AND IFNULL(ParentID,'')= '' " + nameFilter +
                              " UNION ALL " +
                              " SELECT OrderZhuoTaiDish.UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishTotalMoney,DishZuoFaMoney,DishNum,DishTuiCaiNum,DishZengSongNum,DishZheKouMoney,DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,OrderZhuoTaiDish.AddTime,DishDisplayOrder,DishStatusDesc,DishNumOK,DishTZS,SysGroupUser.TrueName as AddName FROM OrderZhuoTaiDish LEFT JOIN SysGroupUser ON OrderZhuoTaiDish.AddUser = SysGroupUser.UID WHERE IsPackage = 1 " + nameFilter + " )  as t " +
                              "INNER JOIN BaseDish ON BaseDish.UID = t.DishID  " +
                              "INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID " +
                              "ORDER BY " + sortTypeSql; 
                }
                else
                {
                    // Merges identical non-package lines by summing their quantities and amounts.
                    // For example, the same dish at the same price, flavour and method, ordered
                    // once with DishNum 1 and once with 2, becomes one row with DishNum 3. UNION
                    // drops rows that are exact duplicates across the two parts.
                    sqlDish = "select t.*,BaseDish.Memo,BaseDish.SalePrice from " +
                              "(SELECT '-1' AS UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,SUM(DishTotalMoney) DishTotalMoney,SUM(DishZuoFaMoney) DishZuoFaMoney,SUM(DishNum) DishNum,SUM(DishTuiCaiNum) DishTuiCaiNum,SUM(DishZengSongNum) DishZengSongNum,SUM(DishZheKouMoney) DishZheKouMoney,SUM(DishPaidMoney) DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,DishStatusDesc,DishNumOK,SUM(DishTZS) as DishTZS  " +
                              " FROM OrderZhuoTaiDish " +
                              " WHERE  " +
                              " IsPackage <> 1 AND IFNULL(ParentID,'')= ''" + nameFilter +
                              " GROUP BY DishID,DishName,ZuoFaNames,KouWeiNames,DishPrice,DishVIPPrice,UnitName,IsPackage,DishTypeID,IsTeJia,Memo6,DishStatusDesc,DishNumOK,DishTZS  " +
                              " UNION  SELECT UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishTotalMoney,DishZuoFaMoney,DishNum,DishTuiCaiNum,DishZengSongNum,DishZheKouMoney,DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,DishStatusDesc,DishNumOK,DishTZS FROM OrderZhuoTaiDish WHERE IsPackage = 1 " + nameFilter + ")  as t " +
                              "INNER JOIN BaseDish ON BaseDish.UID = t.DishID  " +
                              "INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID " +
                              "ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder";
                }

                // Both queries run without parameters, because every value is already inlined into
                // the SQL text.
                DataTable ztTable = DataManager.Instance.executeQueryReturnTable(sqlZhuoTai, null);   // 查询桌台信息
                DataTable dishTable = DataManager.Instance.executeQueryReturnTable(sqlDish, null);  //查询菜品信息

                string ztName = "";
                // Joins the table names with commas and then trims the trailing comma. For
                // example, rows A1 and A2 give "A1,A2," and then "A1,A2". With no rows the name
                // stays empty.
                for (short i = 0; i < ztTable.Rows.Count; i++)
                {
                    ztName += ztTable.Rows[i]["ZhuoTaiName"].ToString() + ",";
                }
                ztName = ztName.Equals("") ? "" : ztName.Substring(0, ztName.Length - 1);

                // With a table id, the people count comes from the first matching table row, and
                // it throws if that row does not exist. Without a table id, the order-wide
                // TotalPeopleNum is used.
                string peopleNum = (orderZhuoTaiId != null && !orderZhuoTaiId.Equals("")) ? ztTable.Rows[0]["ZTPeopleNum"].ToString() : order["TotalPeopleNum"].ToString();

                string canbieName = string.Empty;
                // The ISO 'T' separator in AddTime is replaced by a space before parsing. The meal
                // period is looked up for that time, and a null result leaves the meal name empty.
                Dictionary<string, dynamic> peroidInfo = QianTai.getCurrentCanBieByTime(DateTime.Parse(order["AddTime"].ToString().Replace("T", " ")));
                if (!object.Equals(peroidInfo, null)) canbieName = peroidInfo["CBName"].ToString();

                string printTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                // The column names of this single-row table are the field names the report
                // template binds to.
                DataTable dt1 = new DataTable();
                dt1.TableName = "baseInfoTable";
                dt1.Columns.Add("桌台号", typeof(string));
                dt1.Columns.Add("点菜员", typeof(string));
                dt1.Columns.Add("人数", typeof(string));
                dt1.Columns.Add("餐别", typeof(string));
                dt1.Columns.Add("打印时间", typeof(string));
                DataRow row = dt1.NewRow();
                row["桌台号"] = ztName;
                row["点菜员"] = order["AddName"].ToString();
                row["人数"] = peopleNum;
                row["餐别"] = canbieName;
                row["打印时间"] = printTime;
                dt1.Rows.Add(row);

                // The dish list and the package list are both derived from the same query result.
                // They are renamed afterwards so the template finds them by name.
                DataTable dt2 = generateCustomerDishTable(dishTable);
                dt2.TableName = "dishTable";

                DataTable dt3 = generateCustomerTCDishTable(dishTable);
                dt3.TableName = "dishTCTable";

                DataSet dt = new DataSet();
                dt.Tables.Add(dt1);
                dt.Tables.Add(dt2);
                dt.Tables.Add(dt3);

                // Whatever non-design type the caller passed becomes the report action.
                PrintForFastReport("客用单", dt, new Dictionary<string, object>()
                    {{"action", type}});

            }
            catch (Exception e)
            {
                Log.WriteLog("", "KeYongDanFastReport 错误原因:" + e.ToString());
            }
           
        }

        /// <summary>
        /// Opens the "制作总单" template for design with an empty dishTable and an empty
        /// baseinfoTableTmp. It performs no query, so the only likely failure is in
        /// PrintForFastReport, and that failure is logged.
        /// </summary>
        public void ZhiZuoZongDanFastReportSetting()
        {
            try
            {
                DataSet dt = new DataSet();
                DataTable dishTable = new DataTable();
                dishTable.TableName = "dishTable";
                dt.Tables.Add(dishTable);

                DataTable dt2 = new DataTable();
                dt2.TableName = "baseinfoTableTmp";
                dt.Tables.Add(dt2);

                PrintForFastReport("制作总单", dt, new Dictionary<string, object>()
                    {{"action", "design"}});
            }
            catch (Exception e)
            {
                Log.WriteLog("", "ZhiZuoZongDanFastReportSetting 错误原因:" + e.ToString());
            }
        }
        /// <summary>
        /// Opens the "制作单" template for design with the same two empty tables as the summary
        /// template above.
        /// </summary>
        public void ZhiZuoDanFastReportSetting()
        {
            try
            {
                DataSet dt = new DataSet();
                DataTable dishTable = new DataTable();
                dishTable.TableName = "dishTable";
                dt.Tables.Add(dishTable);

                DataTable dt2 = new DataTable();
                dt2.TableName = "baseinfoTableTmp";
                dt.Tables.Add(dt2);

                PrintForFastReport("制作单", dt, new Dictionary<string, object>()
                    {{"action", "design"}});
            }
            catch (Exception e)
            {
                Log.WriteLog("", "ZhiZuoDanFastReportSetting 错误原因:" + e.ToString());
            }
        }
        /// <summary>
        /// Opens the "通知单" template for design with a single empty table named baseinfoTable.
        /// </summary>
        public void TongZhiDanFastReportSetting()
        {
            try
            {
                DataSet dt = new DataSet();
                DataTable dishTable = new DataTable();
                dishTable.TableName = "baseinfoTable";
                dt.Tables.Add(dishTable);
                
                PrintForFastReport("通知单", dt, new Dictionary<string, object>()
                    {{"action", "design"}});
            }
            catch (Exception e)
            {
                Log.WriteLog("", "TongZhiDanFastReportSetting 错误原因:" + e.ToString());
            }
        }

        /// <summary>
        /// Fills the three notice fields in a single-row table and prints it on the printer whose
        /// BasePrinter UID is printerID. When no printer row matches, nothing prints and nothing is
        /// logged.
        /// </summary>
        public void TongZhiDanFastReport(string printerID, string zhuoTaiName, string canBieName, string danjuDesc)
        {
            try
            {
                DataTable dt1 = new DataTable();
                dt1.TableName = "baseInfoTable";
                dt1.Columns.Add("桌台", typeof(string));
                dt1.Columns.Add("餐别", typeof(string));
                dt1.Columns.Add("备注", typeof(string));
                DataRow row = dt1.NewRow();
                row["桌台"] = zhuoTaiName;
                row["餐别"] = canBieName;
                row["备注"] = danjuDesc;
                dt1.Rows.Add(row);
                DataSet dt = new DataSet();
                dt.Tables.Add(dt1);
                string printName = "";
                string sql = "select * from BasePrinter where UID= '" + EscapeSqlValue(printerID) + "'";
                DataTable tmpTable = DataManager.Instance.executeQueryReturnTable(sql, null);
                if (tmpTable.Rows.Count > 0)
                {
                    printName = tmpTable.Rows[0]["Name"].ToString();
                    PrintForFastReport("通知单", dt, new Dictionary<string, object>()
                    {{"action", "print"}, {"printer", printName}});
                }

            }
            catch (Exception e)
            {
                Log.WriteLog("", "TongZhiDanFastReportSetting 错误原因:" + e.ToString());
            }
        }

        /// <summary>
        /// Prints kitchen tickets for the dishes just sent. dishListString is a JSON array of dish
        /// objects, and each object may carry a tcList of package members. It builds one flat dish
        /// table and a one-row header from the order. The printer's DanJuList then decides whether
        /// to print the whole list as one summary, one ticket per row, or both.
        /// </summary>
        public void ZhiZuoDanFastReportPrint(string printerId, string dishListString)
        {
            try
            {
                List<Dictionary<string, dynamic>> newDishList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Dictionary<string, dynamic>>>(dishListString);

                // An empty list returns before any query, so nothing prints.
                if (newDishList.Count <= 0)
                {
                    return;
                }

                // The column order matters because the rows below are filled by index from 0 to 9.
                DataTable dishTable = new DataTable();
                dishTable.TableName = "dishTable";
                dishTable.Columns.Add("品名", typeof(string));
                dishTable.Columns.Add("菜品数量", typeof(string));
                dishTable.Columns.Add("退菜数量", typeof(string));
                dishTable.Columns.Add("赠送数量", typeof(string));
                dishTable.Columns.Add("单位", typeof(string));
                dishTable.Columns.Add("口味", typeof(string));
                dishTable.Columns.Add("做法", typeof(string));
                dishTable.Columns.Add("套餐名", typeof(string));
                dishTable.Columns.Add("套餐数量", typeof(string));
                dishTable.Columns.Add("别名", typeof(string));
                for (int i = 0; i < newDishList.Count; i++)
                {
                    DataRow dishRow = dishTable.NewRow();
                    Dictionary<string, dynamic> dishDict = newDishList[i];

                    // Package dishes get the "(套)" prefix in both the name and the alias column.
                    dishRow[0] = (Convert.ToBoolean(dishDict["IsPackage"]) ? "(套)" : "") + dishDict["DishName"].ToString();
                    dishRow[1] = dishDict["DishNum"].ToString();
                    dishRow[2] = dishDict["DishTuiCaiNum"].ToString();
                    dishRow[3] = dishDict["DishZengSongNum"].ToString();
                    dishRow[4] = dishDict["UnitName"].ToString();
                    dishRow[5] = dishDict["KouWeiNames"].ToString();
                    dishRow[6] = dishDict["ZuoFaNames"].ToString();
                    dishRow[7] = "";
                    dishRow[8] = "";
                    // The + binds tighter than ??, so the fallback applies to the whole
                    // concatenation. A null DishName2 therefore leaves only the prefix, or an
                    // empty cell for a non-package dish.
                    dishRow[9] = (Convert.ToBoolean(dishDict["IsPackage"]) ? "(套)" : "") + dishDict["DishName2"]?.ToString() ?? "";


                    dishTable.Rows.Add(dishRow);
                    // tcList is turned back into JSON text and parsed again as its own list of
                    // dictionaries.
                    if (dishDict.ContainsKey("tcList"))
                    {
                        List<Dictionary<string, dynamic>> tcDishList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Dictionary<string, dynamic>>>(dishDict["tcList"].ToString());
                        for (int j = 0; j < tcDishList.Count; j++)
                        {
                            DataRow tcDishRow = dishTable.NewRow();
                            Dictionary<string, dynamic> tcDishDict = tcDishList[j];

                            // Member rows are marked with "*" and follow their package row
                            // directly. Only these rows fill 套餐名 and 套餐数量 with the parent's name
                            // and quantity, and package rows leave both empty.
                            tcDishRow[0] = "*" + tcDishDict["DishName"].ToString();
                            tcDishRow[1] = tcDishDict["DishNum"].ToString();
                            tcDishRow[2] = tcDishDict["DishTuiCaiNum"].ToString();
                            tcDishRow[3] = tcDishDict["DishZengSongNum"].ToString();
                            tcDishRow[4] = tcDishDict["UnitName"].ToString();
                            tcDishRow[5] = tcDishDict["KouWeiNames"].ToString();
                            tcDishRow[6] = tcDishDict["ZuoFaNames"].ToString();
                            tcDishRow[7] = dishDict["DishName"].ToString();
                            tcDishRow[8] = dishDict["DishNum"].ToString();
                            tcDishRow[9] = "*" + tcDishDict["DishName2"]?.ToString() ?? "";

                            dishTable.Rows.Add(tcDishRow);
                        }
                    }
                }


                // The header uses the first dish's OrderID and, below, its SongDanUserName, so the
                // whole list is treated as one order's dishes.
                string orderID = newDishList[0]["OrderID"].ToString();

                DataTable orderZhuoTaiTable = new DataTable();
                //桌台有可能会因为结账转设成历史，先通过OrderZhuoTai得到桌台信息
                orderZhuoTaiTable = DataManager.Instance.executeQueryReturnTable("select * from OrderZhuoTai where OrderID = '" + EscapeSqlValue(orderID) + "'", null);
                if (orderZhuoTaiTable.Rows.Count == 0)
                {
                    orderZhuoTaiTable = DataManager.Instance.executeQueryReturnTable("select * from HisOrderZhuoTai where OrderID = '" + EscapeSqlValue(orderID) + "'", null);
                }

                DataTable orderInfoTable = new DataTable();
                orderInfoTable = DataManager.Instance.executeQueryReturnTable("select * from OrderInfo where UID = '" + EscapeSqlValue(orderID) + "'", null);
                // Same live-then-history fallback as the table lookup above, here for the order
                // header that provides OrderCode.
                if (orderInfoTable.Rows.Count == 0)
                {
                    orderInfoTable = DataManager.Instance.executeQueryReturnTable("select * from HisOrderInfo where UID = '" + EscapeSqlValue(orderID) + "'", null);
                }


                DataTable baseInfoTable = new DataTable();
                baseInfoTable.TableName = "baseInfoTable";
                baseInfoTable.Columns.Add("桌台号", typeof(string));
                baseInfoTable.Columns.Add("单号", typeof(string));
                baseInfoTable.Columns.Add("送单人", typeof(string));
                baseInfoTable.Columns.Add("打印时间", typeof(string));
                baseInfoTable.Columns.Add("是否联台", typeof(string));
                baseInfoTable.Columns.Add("联台数量", typeof(string));

                DataRow row = baseInfoTable.NewRow();
                // Reads the first table row and the first order row. If neither the live nor the
                // history tables have rows, this throws, the error is logged, and nothing prints.
                row["桌台号"] = orderZhuoTaiTable.Rows[0]["ZhuoTaiName"].ToString();
                row["单号"] = orderInfoTable.Rows[0]["OrderCode"].ToString();
                row["送单人"] = newDishList[0]["SongDanUserName"].ToString();
                row["打印时间"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // The boolean and the count are stored in string columns. For example, two joined
                // tables give the values True and 2.
                row["是否联台"] = orderZhuoTaiTable.Rows.Count > 1;
                row["联台数量"] = orderZhuoTaiTable.Rows.Count;
                baseInfoTable.Rows.Add(row);


                DataSet dt = new DataSet();
                dt.Tables.Add(baseInfoTable);
                dt.Tables.Add(dishTable);


                string printName = "";
                string sql = "select * from BasePrinter where UID= '" + EscapeSqlValue(printerId) + "'";
                DataTable tmpTable = DataManager.Instance.executeQueryReturnTable(sql, null);
                if (tmpTable.Rows.Count > 0)
                {
                    printName = tmpTable.Rows[0]["Name"].ToString();

                    // DanJuList is a comma-separated list of codes. "1" prints the full list once
                    // as 制作总单, "2" prints one 制作单 per dish row, and other codes are ignored. For
                    // example, "1,2" with three rows gives one summary and three single tickets.
                    string[] danJuList = tmpTable.Rows[0]["DanJuList"].ToString().Split(',');
                    for (int i = 0; i < danJuList.Length; i++)
                    {
                        if (danJuList[i].Equals(1.ToString()))
                        {
                            PrintForFastReport("制作总单", dt, new Dictionary<string, object>()
                {{"action", "print"},
                    {"printer", printName}});
                        }

                        if (danJuList[i].Equals(2.ToString()))
                        {
                            for (int j = 0; j < dishTable.Rows.Count; j++)
                            {
                                // Each single ticket gets a fresh table with the same columns as
                                // dishTable, because ImportRow copies values by column name.
                                // Member rows are printed as tickets of their own, like any other
                                // row.
                                DataTable tmpTable2 = new DataTable();
                                tmpTable2.Columns.Add("品名", typeof(string));
                                tmpTable2.Columns.Add("菜品数量", typeof(string));
                                tmpTable2.Columns.Add("退菜数量", typeof(string));
                                tmpTable2.Columns.Add("赠送数量", typeof(string));
                                tmpTable2.Columns.Add("单位", typeof(string));
                                tmpTable2.Columns.Add("口味", typeof(string));
                                tmpTable2.Columns.Add("做法", typeof(string));
                                tmpTable2.Columns.Add("套餐名", typeof(string));
                                tmpTable2.Columns.Add("套餐数量", typeof(string));
                                tmpTable2.Columns.Add("别名", typeof(string));
                                tmpTable2.TableName = "dishTable";
                                tmpTable2.ImportRow(dishTable.Rows[j]);

                                DataSet tmpDs = new DataSet();
                                // A DataTable can belong to only one DataSet, and baseInfoTable is
                                // already in dt. Each ticket therefore needs its own copy of the
                                // header.
                                tmpDs.Tables.Add(baseInfoTable.Copy());
                                tmpDs.Tables.Add(tmpTable2);
                                PrintForFastReport("制作单", tmpDs, new Dictionary<string, object>()
                                {{"action", "print"},
                                    {"printer", printName}});
                            }

                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("", "zhiZuoDanFastReport 错误原因:" + e.ToString());
            }
        }

        /// <summary>
        /// Prints or designs the "宴会单" banquet sheet. It takes the order's grouped dish names,
        /// skips zero-quantity dishes, and turns the names into one row with a column per dish,
        /// plus a header with the hall floor and the store name.
        /// </summary>
        public void BanquetFastReportPrint(string orderID, string type)
        {
            try
            {
                if (type.Equals("design"))
                {
                    DataSet designSet = new DataSet();
                    DataTable designDishTable = new DataTable();
                    designDishTable.TableName = "dishTable";
                    DataTable designBaseInfoTable = new DataTable();
                    designBaseInfoTable.TableName = "baseInfoTable";
                    designSet.Tables.Add(designDishTable);
                    designSet.Tables.Add(designBaseInfoTable);

                    PrintForFastReport("宴会单", designSet, new Dictionary<string, object>()
                    {{"action", type}});
                    return;
                }

                // Groups identical lines by summing their quantities and amounts, like the grouped
                // customer query. Only top-level rows are included, and each row also carries the
                // second dish name from BaseDish.
                string sqlDish = "select t.*,BaseDish.Memo,BaseDish.SalePrice, BaseDish.DishName2 from " +
                      "(SELECT '-1' AS UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,SUM(DishTotalMoney) DishTotalMoney,SUM(DishZuoFaMoney) DishZuoFaMoney,SUM(DishNum) DishNum,SUM(DishTuiCaiNum) DishTuiCaiNum,SUM(DishZengSongNum) DishZengSongNum,SUM(DishZheKouMoney) DishZheKouMoney,SUM(DishPaidMoney) DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,OriginPrice  " +
                      " FROM OrderZhuoTaiDish " +
                      " WHERE  " +
                      " OrderID='" + EscapeSqlValue(orderID) + "' AND IFNULL(ParentID,'')= '' and DishTypeID<>'" + EscapeSqlValue(orderID) + "'" +
                      " GROUP BY DishID,DishName,ZuoFaNames,KouWeiNames,DishPrice,DishVIPPrice,UnitName,IsPackage,DishTypeID,IsTeJia,Memo6,OriginPrice)" +
                      " as t " +
                      "INNER JOIN BaseDish ON BaseDish.UID = t.DishID  " +
                      "INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID " +
                      "ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder"; 

                DataTable dishTable = DataManager.Instance.executeQueryReturnTable(sqlDish, null);  //查询菜品信息
                DataTable dishTable1 = new DataTable();
                dishTable1.TableName = "dishTable";
                dishTable1.Columns.Add("品名", typeof(string));

                for (int i = 0; i < dishTable.Rows.Count; i++)
                {
                    DataRow srcDr = dishTable.Rows[i];
                    string srcDishName = srcDr["DishName"].ToString();
                    // ASCII and full-width parentheses are replaced with the vertical presentation
                    // forms ︵ and ︶, so brackets display correctly when the names are laid out
                    // vertically.
                    srcDishName = srcDishName.Replace('(', '︵').Replace('（', '︵').Replace(')', '︶').Replace('）', '︶');
                    // Dishes whose summed quantity formats as "0" are left off the sheet.
                    if (Common.decimalFormatter(Convert.ToDecimal(srcDr["DishNum"])).Equals("0"))
                    {
                        continue;
                    }
                    DataRow desDr = dishTable1.NewRow();
                    desDr[0] = srcDishName;
                    dishTable1.Rows.Add(desDr);
                }

                // Pivots the names into columns dish0 to dishN-1 of a single row. For example,
                // three dishes A, B and C give dish0=A, dish1=B and dish2=C. With no dishes, the
                // table has no columns and one empty row.
                DataTable dishTable2 = new DataTable();
                dishTable2.TableName = "dishTable";
                for (int i = 0; i < dishTable1.Rows.Count; i++)
                {
                    dishTable2.Columns.Add("dish"+i.ToString(), typeof(string));
                }

                DataRow dishRow = dishTable2.NewRow();
                for (int i = 0; i < dishTable1.Rows.Count; i++)
                {
                    string dishName = dishTable1.Rows[i]["品名"].ToString();
                    dishRow[i] = dishName;
                }
                dishTable2.Rows.Add(dishRow);



                DataTable baseInfoTable = new DataTable();
                baseInfoTable.TableName = "baseInfoTable";
                baseInfoTable.Columns.Add("厅面楼层", typeof(string));
                baseInfoTable.Columns.Add("门店名称", typeof(string));
                // The left join keeps the order even when it has no floor, in which case TMLCName
                // is DBNull. An unknown order id returns no rows, so Rows[0] throws and the error
                // is logged.
                string sql = "select BaseTingMianLouCeng.* from OrderInfo left join BaseTingMianLouCeng on orderInfo.TMLCID=BaseTingMianLouCeng.UID where OrderInfo.UID='" + EscapeSqlValue(orderID) + "'";
                var tingmianTable = DataManager.Instance.executeQueryReturnTable(sql, null);
                DataRow row = baseInfoTable.NewRow();
                row["厅面楼层"] = tingmianTable.Rows[0]["TMLCName"];
                row["门店名称"] = Common.getStoreName();
                baseInfoTable.Rows.Add(row);

                DataSet dt = new DataSet();
                dt.Tables.Add(dishTable2);
                dt.Tables.Add(baseInfoTable);

                PrintForFastReport("宴会单", dt, new Dictionary<string, object>()
                    {{"action", type}});
            }
            catch (Exception e)
            {
                Log.WriteLog("", "BanquetFastReportPrint 错误原因:" + e.ToString());
            }
        }

        /// <summary>
        /// Prints or designs the "会员结班单" member shift report. banciDataString must hold StartTime
        /// and EndTime. sumInfoDataString holds the totals, and may also hold the cwkm and
        /// cwkmtuika lists that fill the two detail tables.
        /// </summary>
        public void HuiYuanJieBanDanFastReport(string banciDataString, string sumInfoDataString, string type)
        {
            try
            {
                if (type.Equals("design"))
                {
                    DataSet designSet = new DataSet();
                    DataTable rechargeTable2 = new DataTable();
                    rechargeTable2.TableName = "baseInfoTable";
                    designSet.Tables.Add(rechargeTable2);

                    DataTable designRechargeTable = new DataTable();
                    designRechargeTable.TableName = "rechargeTable";
                    designSet.Tables.Add(designRechargeTable);

                    DataTable designRepayTable = new DataTable();
                    designRepayTable.TableName = "repayTable";
                    designSet.Tables.Add(designRepayTable);


                    PrintForFastReport("会员结班单", designSet, new Dictionary<string, object>()
                    {{"action", type}});
                    return;
                }


                // The values are dynamic, so every field below is read with ToString. A missing
                // key throws KeyNotFoundException, which is logged, and nothing prints.
                Dictionary<string, dynamic> banci = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(banciDataString);
                Dictionary<string, dynamic> sumInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(sumInfoDataString);
               

                DataTable baseInfoTable = new DataTable();
                baseInfoTable.TableName = "baseInfoTable";
                baseInfoTable.Columns.Add("开班时间", typeof(string));
                baseInfoTable.Columns.Add("结班时间", typeof(string));
                baseInfoTable.Columns.Add("收银员", typeof(string));
                baseInfoTable.Columns.Add("赠送", typeof(string));
                baseInfoTable.Columns.Add("充值次数", typeof(string));
                baseInfoTable.Columns.Add("充值合计", typeof(string));
                baseInfoTable.Columns.Add("消费次数", typeof(string));
                baseInfoTable.Columns.Add("消费合计", typeof(string));
                baseInfoTable.Columns.Add("还款次数", typeof(string));
                baseInfoTable.Columns.Add("还款金额", typeof(string));
               
                DataRow row = baseInfoTable.NewRow();
                // Replaces the ISO 'T' separator with a space, giving for example "2020-01-01
                // 08:00:00".
                row["开班时间"] = banci["StartTime"].ToString().Replace("T"," ");
                row["结班时间"] = banci["EndTime"].ToString().Replace("T", " ");
                // The cashier is the current user, not a field taken from the shift data.
                row["收银员"] = Common.getCurrentUserName();
                row["赠送"] = sumInfo["totalzengsongmoney"].ToString();
                row["充值次数"] = sumInfo["totalchongzhimoney_count"].ToString();
                row["充值合计"] = sumInfo["totalchongzhimoney"].ToString();
                row["消费次数"] = sumInfo["cardhiscount"].ToString();
                row["消费合计"] = sumInfo["onlytotalhismoney"].ToString();
                row["还款次数"] = sumInfo["totalrepay_count"].ToString();
                row["还款金额"] = sumInfo["totalrepaymoney"].ToString();
                baseInfoTable.Rows.Add(row);



                DataTable rechargeTable = new DataTable();
                rechargeTable.TableName = "rechargeTable";
                rechargeTable.Columns.Add("财务科目", typeof(string));
                rechargeTable.Columns.Add("金额", typeof(string));
            
                //充值统计
                if (sumInfo.ContainsKey("cwkm"))
                {
                   // The nested list is turned back into JSON text and parsed again. Each item
                   // must hold cwkmname, chongzhimoney and kafei.
                   var cwkms= Newtonsoft.Json.JsonConvert.DeserializeObject<List<Dictionary<string,dynamic>>>(sumInfo["cwkm"].ToString());
                    for (int i = 0; i < cwkms.Count; i++)
                    {
                        var item = cwkms[i];

                        DataRow row2 = rechargeTable.NewRow();
                        row2[0] = item["cwkmname"].ToString();
                        // Each account's recharge amount and card fee are added into one figure.
                        // For example, 100 and 20 give 120, which is stored as text.
                        row2[1] = float.Parse(item["chongzhimoney"].ToString()) + float.Parse(item["kafei"].ToString());
                        rechargeTable.Rows.Add(row2);
                    }
                }


                DataTable repayTable = new DataTable();
                repayTable.TableName = "repayTable";
                repayTable.Columns.Add("财务科目", typeof(string));
                repayTable.Columns.Add("充值金额", typeof(string));
                repayTable.Columns.Add("卡费", typeof(string));
                // Unlike the table above, these rows keep the recharge amount and the card fee in
                // separate columns. When the key is absent, the table stays empty but is still
                // passed to the report.
                if (sumInfo.ContainsKey("cwkmtuika"))
                {
                    var cwkms = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Dictionary<string, dynamic>>>(sumInfo["cwkmtuika"].ToString());
                    for (int i = 0; i < cwkms.Count; i++)
                    {
                        var item = cwkms[i];

                        DataRow row3 = repayTable.NewRow();
                        row3[0] = item["cwkmname"].ToString();
                        row3[1] = float.Parse(item["chongzhimoney"].ToString());
                        row3[2] = float.Parse(item["kafei"].ToString());
                        repayTable.Rows.Add(row3);
                    }
                }




                DataSet dt = new DataSet();
                dt.Tables.Add(baseInfoTable);
                dt.Tables.Add(rechargeTable);
                dt.Tables.Add(repayTable);
                PrintForFastReport("会员结班单", dt, new Dictionary<string, object>()
                {{"action", type}});
            }
            catch (Exception e)
            {
                Log.WriteLog("", "HuiYuanJieBanDanFastReport 错误原因:" + e.ToString());
            }
        }

        /// <summary>
        /// Prints or designs the "开卡通知单" card-opening notice. It uses a single-row table filled
        /// from three fields of the order JSON.
        /// </summary>
        public void KaiKaTongZhiDanFastReport(string orderInfoString, string type)
        {
            try
            {
                if (type.Equals("design"))
                {
                    DataSet designSet = new DataSet();
                    DataTable dishTable = new DataTable();
                    dishTable.TableName = "baseInfoTable";
                    designSet.Tables.Add(dishTable);

                    PrintForFastReport("开卡通知单", designSet, new Dictionary<string, object>()
                    {{"action", type}});
                    return;
                }

                // orderInfoString must hold CardNo, MemeberName and AddUser under exactly these
                // keys. A missing key throws, the error is logged, and nothing prints.
                Dictionary<string, dynamic> orderInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(orderInfoString);


                DataTable baseInfoTable = new DataTable();
                baseInfoTable.TableName = "baseInfoTable";
                baseInfoTable.Columns.Add("卡号", typeof(string));
                baseInfoTable.Columns.Add("会员", typeof(string));
                baseInfoTable.Columns.Add("操作员", typeof(string));

                DataRow row = baseInfoTable.NewRow();
                row["卡号"] = orderInfo["CardNo"].ToString();
                row["会员"] = orderInfo["MemeberName"].ToString();
                row["操作员"] = orderInfo["AddUser"].ToString();
                baseInfoTable.Rows.Add(row);


                DataSet dt = new DataSet();
                dt.Tables.Add(baseInfoTable);

                PrintForFastReport("开卡通知单", dt, new Dictionary<string, object>()
                    {{"action", type}});
            }
            catch (Exception e)
            {
                Log.WriteLog("", "KaiKaTongZhiDanFastReport 错误原因:" + e.ToString());
            }
        }
    }
}
