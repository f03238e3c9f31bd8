/*
 * Builds the data for the "结账单" FastReport template from a finished order and hands it to
 * PrintForFastReport, which this partial class reaches through its DanJu base.
 * JieZhangDanFastReport runs in one of two modes. With type "design" it registers empty, named
 * tables so the template can be edited without touching the database. Otherwise it reads the
 * order's history rows through DataManager, reshapes them into string-column report tables plus
 * one summary row, and sends the combined DataSet with "action" set to the type argument. Every
 * step runs inside one try block, so any failure ends the print and is only written to the log.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using ReportManager;

namespace AlsaTec.Print
{
    public partial class FastReportCommon : DanJu
    {
        /// <summary>
        /// 结账单
        /// </summary>
        public void JieZhangDanFastReport(string orderId,bool isBuDa,string type,string printTime)
        {
            // Any exception below lands in the catch at the end, is logged and is not rethrown, so
            // callers never see a failure. Causes include a null type, an empty query result, a
            // bad number in a parse or a failed print call.
            try
            {
                #region 设计模式

                // A null type throws here and goes straight to the outer catch. Only the exact,
                // case-sensitive string "design" selects design mode; any other value is treated
                // as a print and is also passed on as the action.
                if (type.Equals("design"))
                {

                    // Design mode only needs the table names the template binds to, so every table
                    // is added without columns or rows and nothing is read from the database.
                    // These names must stay identical to the ones given to the print DataSet
                    // further down.
                    DataSet dsDesign = new DataSet();

                    DataTable designDishTable = new DataTable();
                    designDishTable.TableName = "dishTable";
                    dsDesign.Tables.Add(designDishTable);

                    DataTable designZuoFaGroupTable = new DataTable();
                    designZuoFaGroupTable.TableName = "dishZuoFaGroupTable";
                    dsDesign.Tables.Add(designZuoFaGroupTable);

                    DataTable dishTCTable = new DataTable();
                    dishTCTable.TableName = "dishTCTable";
                    dsDesign.Tables.Add(dishTCTable);

                    DataTable dishZSTable = new DataTable();
                    dishZSTable.TableName = "dishZSTable";
                    dsDesign.Tables.Add(dishZSTable);

                    DataTable yhTable = new DataTable();
                    yhTable.TableName = "yhTable";
                    dsDesign.Tables.Add(yhTable);

                    DataTable yhTableCus = new DataTable();
                    yhTableCus.TableName = "yhTableCus";
                    dsDesign.Tables.Add(yhTableCus);

                    DataTable itemDiscountTable = new DataTable();
                    itemDiscountTable.TableName = "itemDiscountTable";
                    dsDesign.Tables.Add(itemDiscountTable);

                    DataTable statisticsTable = new DataTable();
                    statisticsTable.TableName = "statisticsTable";
                    dsDesign.Tables.Add(statisticsTable);

                    DataTable cwkmTable = new DataTable();
                    cwkmTable.TableName = "cwkmTable";
                    dsDesign.Tables.Add(cwkmTable);

                    DataTable cwkmTableWithMemberBalance = new DataTable();
                    cwkmTableWithMemberBalance.TableName = "cwkmTableWithMemberBalance";
                    dsDesign.Tables.Add(cwkmTableWithMemberBalance);

                    //签单表
                    DataTable designSignTable = new DataTable();
                    designSignTable.TableName = "signTable";
                    dsDesign.Tables.Add(designSignTable);

                    // The report is opened with action "design" and the method returns right
                    // after, so none of the query and formatting code below runs in this mode.
                    PrintForFastReport("结账单", dsDesign, new Dictionary<string, object>(){
                        { "action", "design" }
                    });

                    return;
                }

                #endregion

                // The UID from the first SysStoreInfo row, with a fixed suffix, forms the
                // DishTypeID that separates extra charges from ordinary dishes: the dish queries
                // exclude this type and the fee query selects only it. An empty SysStoreInfo makes
                // Rows[0] throw into the outer catch.
                string _potId = DataManager.Instance.executeQueryReturnTable("select UID from SysStoreInfo ", null).Rows[0]["UID"].ToString() + "11111";
                // Every single quote in the order id is doubled so the id can sit inside the
                // quoted SQL literals below, e.g. ab'c becomes ab''c. A null id becomes an empty
                // string, which simply matches no rows.
                string orderIdSql = (orderId ?? string.Empty).Replace("'", "''");

                #region 查询已点赠

                // Only rows of the special dish type are read here. Their names and totals feed
                // the service fee, the timing fee and DishTotalMoneySum, which is later taken off
                // the order totals.
                DataTable haveDianDishTable = DataManager.Instance.executeQueryReturnTable("select DishName, DishTotalMoney from HisOrderZhuoTaiDish where OrderID='" + orderIdSql + "' and DishTypeID ='" + _potId + "'", null);

                #endregion

                #region 查询数据

                #region 查询基础信息

                //查询订单信息
                DataTable hisOrderInfoTable = DataManager.Instance.executeQueryReturnTable("SELECT HisOrderInfo.*,"
                    +"HisOrderWaiMaiAddress.Address,HisOrderWaiMaiAddress.LinkName,HisOrderWaiMaiAddress.LinkTel"
                    +" FROM HisOrderInfo LEFT JOIN HisOrderWaiMaiAddress on HisOrderInfo.UID = HisOrderWaiMaiAddress.OrderId"
                    +" WHERE HisOrderInfo.UID = '" + orderIdSql + "'", null);
                // Only a null result stops the method. An order id with no matching row still
                // passes, and the first Rows[0] access below then throws into the outer catch. The
                // LEFT JOIN keeps orders that have no address row, leaving Address, LinkName and
                // LinkTel as DBNull.
                if (Object.Equals(hisOrderInfoTable, null)) return;

                //查询桌台信息
                DataTable hisOrderZhuoTaiTable = DataManager.Instance.executeQueryReturnTable("SELECT * FROM HisOrderZhuoTai WHERE OrderID = '" + orderIdSql + "'", null);
                // Each row is one table of the order; the loop further down joins their names and
                // picks a waiter name.
                if (Object.Equals(hisOrderZhuoTaiTable, null)) return;

                #endregion

                #region 查询菜品信息
                //查询菜品信息
                string querySqlDish = "select t.*,BaseDish.Memo,BaseDish.SalePrice,BaseDish.DishName2 "
                                + " from (SELECT '-1' AS UID,DishID,DishName,ZuoFaIDs,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,"
                                + "SUM(DishTotalMoney) DishTotalMoney,SUM(DishZuoFaMoney) DishZuoFaMoney,SUM(DishNum) DishNum,"
                                + "SUM(DishTuiCaiNum) DishTuiCaiNum,SUM(DishZengSongNum) DishZengSongNum,SUM(DishZheKouMoney) DishZheKouMoney,"
                                + "SUM(DishPaidMoney) DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,OriginPrice "
                                + " FROM HisOrderZhuoTaiDish WHERE "
                                + " OrderID='" + orderIdSql + "' AND IsPackage <> 1 AND IFNULL(ParentID,'')= '' and DishTypeID<>'" + _potId + "'"
                                + " GROUP BY DishID,DishName,ZuoFaIDs,ZuoFaNames,KouWeiNames,DishPrice,DishVIPPrice,UnitName,IsPackage,DishTypeID,IsTeJia,Memo6,OriginPrice " +
                                " UNION "
                                + " SELECT UID,DishID,DishName,ZuoFaIDs,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishTotalMoney,"
                                + "DishZuoFaMoney,DishNum,DishTuiCaiNum,DishZengSongNum,DishZheKouMoney,DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,OriginPrice "
                                + "FROM HisOrderZhuoTaiDish WHERE OrderID='" + orderIdSql + "' AND IsPackage = 1 and DishTypeID<>'" + _potId + "') "
                                + " as t INNER JOIN BaseDish ON BaseDish.UID = t.DishID INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID "
                                + " ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder";

                // The inner joins drop any order row whose dish or dish type is not found in
                // BaseDish or BaseDishType. Such rows are then missing from every table built from
                // dishTable: dishes, gifts and returns.
                DataTable dishTable = DataManager.Instance.executeQueryReturnTable(querySqlDish, null);

                // Package contents are limited to DishStatusID 1 and rows without a ParentID. Each
                // detail row is tied to its package through OrderZhuoTaiDishID, which is compared
                // with the package row's UID when the dish table is built.
                string packageDishQuerySql = "SELECT HisOrderPackageDishDetail.*, BaseDish.Memo,BaseDish.DishName2"
                                + " FROM HisOrderPackageDishDetail INNER JOIN BaseDish on BaseDish.UID=HisOrderPackageDishDetail.DishID "
                                + " inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID"
                                + " WHERE HisOrderPackageDishDetail.OrderID = '" + orderIdSql + "' AND HisOrderPackageDishDetail.DishStatusID = 1 AND IFNULL(HisOrderPackageDishDetail.ParentID,'') = '' "
                                + " ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                DataTable packageDishTable = DataManager.Instance.executeQueryReturnTable(packageDishQuerySql, null);

                #endregion

                #region 查询结算方式

                string settlement = "SELECT HisOrderJieSuan.*,BaseCaiWuKeMu.IfShiShou FROM HisOrderJieSuan INNER JOIN BaseCaiWuKeMu ON "
                                + "HisOrderJieSuan.CWKMID = BaseCaiWuKeMu.UID "
                                + "WHERE HisOrderJieSuan.OrderID='" + orderIdSql + "' AND HisOrderJieSuan.IsValid = 1 "
                                + " ORDER BY BaseCaiWuKeMu.IfShiShou, HisOrderJieSuan.JieSuanOrder";
                // Only rows with IsValid 1 are read, ordered by IfShiShou and then JieSuanOrder,
                // and that order becomes the order of the payment lines on the bill. IfShiShou
                // from BaseCaiWuKeMu decides the sign of the second amount column and whether an
                // amount counts into 订单实收金额.
                DataTable settlementTable = DataManager.Instance.executeQueryReturnTable(settlement, null);
                #endregion

                #region 查询单品折扣

                // Collects every line with ZheKouParam below 100 from both the history and the
                // current dish tables. The label appends the amount taken off, e.g. ZheKouParam 85
                // gives DishName(-15). UNION merges rows that are identical in both tables, a
                // missing DishZheKouMoney is read as 0, and rows are sorted by AddTime.
                string querySqlDanPin = " select DishName+'(-'+cast((100-ZheKouParam) as varchar(10) )+')' as 单品折扣名称,DishZheKouMoney as 单品折扣金额 from ( select DishName,ZheKouParam,IFNULL(DishZheKouMoney,0) as DishZheKouMoney,AddTime from HisOrderZhuoTaiDish with(nolock)  where OrderID='" + orderIdSql + "' and ZheKouParam<100   UNION  select DishName,ZheKouParam,IFNULL(DishZheKouMoney,0) as DishZheKouMoney,AddTime from OrderZhuoTaiDish with(nolock)  where OrderID='" + orderIdSql + "' and ZheKouParam<100 ) as t order by t.AddTime asc ";
                DataTable dishDisCount = DataManager.Instance.executeQueryReturnTable(querySqlDanPin, null);
                // The name must be itemDiscountTable because the template binds to it; a copy of
                // this table is what goes into the print DataSet.
                dishDisCount.TableName = "itemDiscountTable";

                #endregion
                #region 查询配菜统计类型信息 统计菜品折扣

                // Sums DishTotalMoney per dish statistics type. Every '#' is removed from the code
                // and the rest is cast to int so types sort numerically, e.g. codes #2 and #10
                // come out as 2 then 10. Dishes without a statistics type are dropped by the inner
                // join.
                string querySqlPeiCaiTongJi = "SELECT IFNULL(sum(DishTotalMoney),0) as 统计类型菜品金额, StatisticsName as 统计类型菜品名称 FROM" +
                                            "(  " +
                                                "SELECT HisOrderZhuoTaiDish.DishTotalMoney,HisOrderZhuoTaiDish.DishPaidMoney,BaseDishStatisticsType.StatisticsName,CAST(replace(BaseDishStatisticsType.StatisticsCode,'#','') AS int) as StatisticsCode " +
                                                "from HisOrderZhuoTaiDish  " +
                                                "INNER JOIN BaseDish ON BaseDish.UID = HisOrderZhuoTaiDish.DishID  " +
                                                "INNER JOIN BaseDishStatisticsType ON BaseDish.StatisticsTypeID = BaseDishStatisticsType.UID  " +
                                                "WHERE HisOrderZhuoTaiDish.OrderID = '" + orderIdSql + "'" +
                                            ") as t GROUP BY StatisticsCode,StatisticsName order by StatisticsCode";

                DataTable dishTongJi = DataManager.Instance.executeQueryReturnTable(querySqlPeiCaiTongJi, null);
                dishTongJi.TableName = "statisticsTable";

                for (int i = 0; i < dishTongJi.Rows.Count; i++)
                {
                    // Each sum is replaced in place with its text from
                    // Common.decimalMoneyFormatter; the total for 统计类型总金额 is later computed over
                    // these replaced values.
                    dishTongJi.Rows[i]["统计类型菜品金额"] = Common.decimalMoneyFormatter(decimal.Parse(dishTongJi.Rows[i]["统计类型菜品金额"].ToString()));
                }
                #endregion

                #region 查询优惠信息

                //查询折扣信息
                string discount = "SELECT HisOrderZheKou.*,BaseZheKouTemplate.IsHuiYuanPrice FROM HisOrderZheKou "
                                 +"LEFT JOIN BaseZheKouTemplate ON HisOrderZheKou.ZKID = BaseZheKouTemplate.UID WHERE HisOrderZheKou.OrderID='" + orderIdSql + "' AND HisOrderZheKou.BAK2 <> '0'";

                // Rows whose BAK2 is '0' are left out, and the LEFT JOIN keeps discounts that have
                // no template. When rows remain, the ZKName of the last one labels the whole-order
                // discount line.
                DataTable discountTable = DataManager.Instance.executeQueryReturnTable(discount, null);
                #endregion

                #region 查询桌台服务员信息 餐别等等
                //获取桌台信息和服务员信息
                string zhuoTaiName = string.Empty;
                // Each non-empty waiter name overwrites the previous one, so the last table row
                // with a waiter wins.
                string fuWuYuanName = string.Empty;
                foreach (DataRow dr in hisOrderZhuoTaiTable.Rows)
                {
                    string newZhuoTaiName = dr["ZhuoTaiName"].ToString().Trim();
                    string newFuWuYuanName = dr["WaiterName"].ToString().Trim();

                    if (!String.IsNullOrEmpty(newZhuoTaiName))
                        zhuoTaiName = zhuoTaiName + newZhuoTaiName + (dr.Equals(hisOrderZhuoTaiTable.Rows[hisOrderZhuoTaiTable.Rows.Count - 1]) ? "" : ",");
                    if (!String.IsNullOrEmpty(newFuWuYuanName))
                        fuWuYuanName = newFuWuYuanName;
                }

                string canBie = string.Empty;
                // The meal period is looked up from the order's AddTime. A DBNull AddTime makes
                // the cast throw into the outer catch, while a null lookup result just leaves
                // canBie empty.
                Dictionary<string, object> cbd = QianTai.getCurrentCanBieByTime((DateTime)hisOrderInfoTable.Rows[0]["AddTime"]);
                if (!Object.Equals(cbd, null))
                    canBie = cbd["CBName"].ToString();
                #endregion

                #region 赠菜总数

                // Gift value is quantity times unit price, summed over every dish row with a gift
                // count above zero; e.g. 2 gifted at 18.50 plus 1 at 12 gives 49.00.
                decimal zengCaiMoney = 0;
                for (int i = 0; i < dishTable.Rows.Count; i++)
                {
                    DataRow dishTableRow = dishTable.Rows[i];
                    if (Convert.ToDecimal(dishTableRow["DishZengSongNum"].ToString()) > 0)
                        zengCaiMoney += Convert.ToDecimal(dishTableRow["DishZengSongNum"].ToString()) * Convert.ToDecimal(dishTableRow["DishPrice"].ToString());
                }
                // The sum is passed through Common.parseFormattedFloatNum and is rounded to two
                // places again with Math.Round wherever it is shown.
                zengCaiMoney = Common.parseFormattedFloatNum(zengCaiMoney);
                #endregion
              
                #region 会员储值卡部分

                // memberValue collects plain text lines, each ending in "\r\n", for every
                // member-card and signed-bill payment; the report shows it as 会员消费信息.
                string memberValue = string.Empty;
                for (int i = 0; i < settlementTable.Rows.Count; i++)
                {
                    DataRow settlementTableRow = settlementTable.Rows[i];
                    // The outer try lets one bad settlement row be skipped without losing the
                    // lines already added for earlier rows.
                    try
                    {
                        // Member-card rows need a non-empty Memo3, which holds Base64-encoded JSON
                        // with the card and balance details.
                        if (isSpecialPayMannerInclude(settlementTableRow["CWKMID"].ToString(), "会员卡") && settlementTableRow["Memo3"] != null && settlementTableRow["Memo3"].ToString() != "")
                        {
                            string decodeResult;
                            try
                            {
                                decodeResult = Common.decodeBase64(settlementTableRow["Memo3"].ToString());
                                // A decode or parse failure ends this row's text in the empty
                                // catch, as does a missing key whose null value is then read with
                                // ToString or decimal.Parse. Lines already appended for the row
                                // stay in memberValue.
                                JObject memberJson = (JObject)JsonConvert.DeserializeObject(decodeResult);

                                if (!Object.Equals(memberJson, null))
                                {
                                    // The name, card number and level lines only appear when
                                    // memeberName is not empty; the payment and balance lines
                                    // below are written either way.
                                    if (!String.IsNullOrEmpty((memberJson["memeberName"]).ToString()))
                                    {
                                        memberValue += "会员:" + memberJson["memeberName"].ToString() + "\r\n";
                                        // The card number goes through HYCardIsEncryptForRMReport
                                        // before it is shown.
                                        memberValue += "会员卡卡号:" + HYCardIsEncryptForRMReport(memberJson["cardNo"].ToString()) + "\r\n";

                                        string levelName = string.Empty;
                                        try
                                        {
                                            // A missing cardLevelName gives null from the JObject
                                            // indexer and is shown as an empty level.
                                            levelName = memberJson["cardLevelName"] == null ? "" : memberJson["cardLevelName"].ToString();
                                        }
                                        catch (Exception )
                                        {
                                            levelName = "";
                                        }

                                        memberValue += "卡等级:" + levelName + "\r\n";
                                    }
                                    memberValue += memberJson["payManner"].ToString() + "消费:" + Common.decimalMoneyFormatter(decimal.Parse(memberJson["payMoney"].ToString())) + "\r\n";
                                    // The paid amount is split into its top-up and gift parts,
                                    // e.g. payMoney 50 with zsHisMoney 10 gives 充值部分 40 and 赠送部分
                                    // 10.
                                    memberValue += "(充值部分:" + Common.decimalMoneyFormatter(decimal.Parse(memberJson["payMoney"].ToString()) - decimal.Parse(memberJson["zsHisMoney"].ToString())) + " 赠送部分: " + Common.decimalMoneyFormatter(decimal.Parse(memberJson["zsHisMoney"].ToString())) + ")\r\n";

                                    // The remaining balance is the top-up balance plus the gift
                                    // balance, e.g. czMoney 120 and zsMoney 30 give 剩余金额 150;
                                    // beforeMoney is shown as the original amount.
                                    memberValue += "原金额:" + Common.decimalMoneyFormatter(decimal.Parse(memberJson["beforeMoney"].ToString())) + "剩余金额:" + Common.decimalMoneyFormatter(decimal.Parse(memberJson["czMoney"].ToString()) + decimal.Parse(memberJson["zsMoney"].ToString())) + "\r\n";
                                    memberValue += "(充值余额:" + Common.decimalMoneyFormatter(decimal.Parse(memberJson["czMoney"].ToString())) + " 赠送余额:" + Common.decimalMoneyFormatter(decimal.Parse(memberJson["zsMoney"].ToString())) + ")\r\n";
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (isSpecialPayManner(settlementTableRow["CWKMID"].ToString(), "签单"))
                        {
                            // For signed bills, Memo3 is read as comma-separated text with the
                            // signer first and the signing unit second. With fewer than two parts,
                            // the second line throws after the first was appended, and the outer
                            // catch moves on to the next row.
                            string items = settlementTableRow["Memo3"].ToString();
                            string[] DataElements = items.Split(',');
                            memberValue += "签单人:" + DataElements[0] + "签单金额:" + Common.decimalMoneyFormatter(decimal.Parse(settlementTableRow["ShiShouMoney"].ToString())) + "\r\n";
                            memberValue += "签单单位:" + DataElements[1] + "\r\n";

                        }
                    }
                    catch (Exception)
                    {

                    }
                }
                #endregion

                #region 积分部分
                string jifenvalue = string.Empty;
                // BAK1 is read as "original,gained,total" points. Only exactly three parts print,
                // in the order gained, original, total; e.g. "100,20,120" shows 获得积分 20, 原有积分 100
                // and 积分总计 120. Any other count leaves 积分信息 empty.
                string[] jifen = hisOrderInfoTable.Rows[0]["BAK1"].ToString().Split(',');
                if (jifen.Length == 3)
                {
                    jifenvalue += "获得积分:" + jifen[1] + "\r\n";
                    jifenvalue += "原有积分:" + jifen[0] + "\r\n";
                    jifenvalue += "积分总计:" + jifen[2] + "\r\n";
                }
                #endregion

                #region 服务费计时费

                decimal FWF = 0;
                decimal jishifei = 0;
                decimal DishTotalMoneySum = 0;
                // Each special-type row adds to DishTotalMoneySum, and rows named exactly 服务费 or
                // 计时费 also add to their own total. For example, a 20.00 service fee and a 15.00
                // timing fee give FWF 20, jishifei 15 and DishTotalMoneySum 35.
                if (haveDianDishTable.Rows.Count > 0)
                {
                    for (int i = 0; i < haveDianDishTable.Rows.Count; i++)
                    {
                        string dishname = haveDianDishTable.Rows[i]["DishName"].ToString();
                        // Convert.ToDecimal on a DBNull total throws, which ends the whole print
                        // through the outer catch.
                        decimal dishtotalmoney = Convert.ToDecimal(haveDianDishTable.Rows[i]["DishTotalMoney"]);
                        if (dishname.Equals("服务费"))
                        {
                            FWF += Convert.ToDecimal(dishtotalmoney);
                        }
                        if (dishname.Equals("计时费"))
                        {
                            jishifei += Convert.ToDecimal(dishtotalmoney);
                        }

                        DishTotalMoneySum += dishtotalmoney;
                    }
                }

                #endregion

                #region 菜品table
                //菜品table
                DataTable dish = new DataTable();
                dish.TableName = "dishTable";
                // Rows below are filled by column position, dr[0] to dr[17], so this order of
                // Columns.Add is part of the contract. Inserting or moving a column shifts every
                // indexed assignment, including those for the blank 配菜 and package rows.
                dish.Columns.Add("品名", typeof(string));
                dish.Columns.Add("别名", typeof(string));
                dish.Columns.Add("数量", typeof(string));
                dish.Columns.Add("单价", typeof(string));
                dish.Columns.Add("单价2", typeof(string));
                dish.Columns.Add("会员价", typeof(string));
                dish.Columns.Add("折扣价", typeof(string));
                dish.Columns.Add("小计", typeof(string));
                dish.Columns.Add("金额", typeof(string));
                dish.Columns.Add("金额2", typeof(string));
                dish.Columns.Add("菜品简介", typeof(string));
                dish.Columns.Add("单位", typeof(string));
                dish.Columns.Add("口味", typeof(string));
                dish.Columns.Add("做法", typeof(string));
                dish.Columns.Add("原价", typeof(string));
                dish.Columns.Add("做法加价", typeof(string));
                dish.Columns.Add("折前减做法", typeof(string));
                dish.Columns.Add("DishID", typeof(string));

                // Holds one row per 做法 group or 口味 entry, keyed by an id in its first column so
                // the template can nest the rows under the matching dish line.
                DataTable dishZuoFaGroupTable = new DataTable();
                dishZuoFaGroupTable.TableName = "dishZuoFaGroupTable";
                dishZuoFaGroupTable.Columns.Add("DishID", typeof(string));
                dishZuoFaGroupTable.Columns.Add("做法类型", typeof(string));
                dishZuoFaGroupTable.Columns.Add("做法", typeof(string));

                for (int i = 0; i < dishTable.Rows.Count; i++)
                {
                    DataRow dtr = dishTable.Rows[i];
                    string dishName = "";
                    string dishName2 = "";
                    // Markers stack in a fixed order: (特) is put in front first, then (套), then ↓
                    // for a line with a discount amount. A discounted special package therefore
                    // shows as ↓(套)(特)Name. DishName2 gets (s), (p) and ↓ in the same way.
                    dishName = Convert.ToBoolean(dtr["IsTeJia"]) ? "(特)" + dtr["DishName"].ToString() : dtr["DishName"].ToString();
                    dishName = (Convert.ToBoolean(dtr["IsPackage"]) ? "(套)" : "") + dishName;
                    dishName = Convert.ToDecimal(dtr["DishZheKouMoney"]) > 0 ? "↓" + dishName : dishName;

                    dishName2 = Convert.ToBoolean(dtr["IsTeJia"]) ? "(s)" + dtr["DishName2"].ToString() : dtr["DishName2"].ToString();
                    dishName2 = (Convert.ToBoolean(dtr["IsPackage"]) ? "(p)" : "") + dishName2;
                    dishName2 = Convert.ToDecimal(dtr["DishZheKouMoney"]) > 0 ? "↓" + dishName2 : dishName2;

                    // A line whose quantity formats to "0" is left off together with its taste,
                    // 做法, 配菜 and package rows. Its gift and return counts still appear, because
                    // those tables read dishTable directly.
                    if (Common.decimalFormatter(Convert.ToDecimal(dtr["DishNum"])).Equals("0"))
                    {
                        continue;
                    }
                    DataRow dr = dish.NewRow();
                    dr[0] = dishName;
                    dr[1] = dishName2;
                    // With IsShowPrecisionForWeightUnit set to "1", the quantity is formatted with
                    // three places. Otherwise trailing zeros and then a bare point are trimmed,
                    // but only when the text has a point: 2.500 gives 2.5, 3.00 gives 3, and 10
                    // stays 10.
                    if (Common.getSystemConfig("IsShowPrecisionForWeightUnit", "0").Equals("1"))
                        dr[2] = Common.decimalFormatter(Convert.ToDecimal(dtr["DishNum"]), 3);
                    else
                    {
                        string tempStr = dtr["DishNum"].ToString();
                        dr[2] = tempStr.IndexOf(".") > -1 ? tempStr.TrimEnd("0".ToCharArray()).TrimEnd(".".ToCharArray()) : tempStr;
                    }
                    // The "2" columns (单价2, 金额2) carry the same values through
                    // Common.decimalFormatter instead of the money formatter, so the template can
                    // choose either form.
                    dr[3] = Common.decimalMoneyFormatter(Convert.ToDecimal(dtr["DishPrice"].ToString()));
                    dr[4] = Common.decimalFormatter(Convert.ToDecimal(dtr["DishPrice"].ToString()));
                    dr[5] = "";
                    dr[6] = Common.decimalFormatter(Convert.ToDecimal(dtr["DishVIPPrice"].ToString()));

                    dr[7] = "";
                    dr[8] = Common.decimalMoneyFormatter(Convert.ToDecimal(dtr["DishTotalMoney"].ToString()));
                    dr[9] = Common.decimalFormatter(Convert.ToDecimal(dtr["DishTotalMoney"].ToString()));

                    dr[10] = dtr["Memo"].ToString();
                    dr[11] = dtr["UnitName"].ToString();
                    dr[12] = dtr["KouWeiNames"].ToString();
                    dr[13] = dtr["ZuoFaNames"].ToString();
                    dr[14] = Common.decimalMoneyFormatter(Convert.ToDecimal(dtr["OriginPrice"].ToString()));

                    //折前减做法/全单折扣前金额 = 折前菜品金额合计-全单折前减做法
                    dr[15] = Common.decimalMoneyFormatter(Convert.ToDecimal(dtr["DishZuoFaMoney"].ToString()));
                    // The amount before cooking-style surcharges is the line total minus
                    // DishZuoFaMoney, e.g. 58.00 with a 6.00 surcharge gives 52.00.
                    dr[16] = Common.decimalMoneyFormatter(Convert.ToDecimal((dtr["DishTotalMoney"].ToString())) - Convert.ToDecimal(dtr["DishZuoFaMoney"].ToString()));
                    dr[17] = dtr["DishID"].ToString();
                    dish.Rows.Add(dr);

                    // The dish's ZuoFaIDs, the group table and DishID are handed to
                    // DealWithDishZuoFaForGroup; the taste row below uses the same DishID key.
                    DealWithDishZuoFaForGroup(dtr["ZuoFaIDs"].ToString(), dishZuoFaGroupTable, dtr["DishID"].ToString());

                    if (!dtr["KouWeiNames"].ToString().Equals(""))
                    {
                        DataRow tempRow = dishZuoFaGroupTable.NewRow();
                        tempRow[0] = dtr["DishID"].ToString();
                        tempRow[1] = "口味";
                        tempRow[2] = dtr["KouWeiNames"].ToString();

                        dishZuoFaGroupTable.Rows.Add(tempRow);
                    }

                    ///处理菜品配菜显示
                    if (!Object.Equals(dtr["Memo6"], null) && !String.IsNullOrEmpty(dtr["Memo6"].ToString().Trim()))
                    {
                        // Memo6 is a comma list of side items. Each entry becomes a "(配)" row,
                        // with every other column empty, placed right after its dish; e.g. "A,B"
                        // yields two rows. Empty entries between commas still yield a "(配)" row.
                        string[] peiCai = dtr["Memo6"].ToString().Trim().Split(',');
                        for (int k = 0; k < peiCai.Count(); k++)
                        {
                            DataRow _dr = dish.NewRow();

                            _dr[0] = "(配)" + peiCai[k];
                            _dr[1] = "(配)" + peiCai[k];
                            _dr[2] = "";
                            _dr[3] = "";
                            _dr[4] = "";
                            _dr[5] = "";
                            _dr[6] = "";
                            _dr[7] = "";
                            _dr[8] = "";
                            _dr[9] = "";
                            _dr[10] = "";
                            _dr[11] = "";
                            _dr[12] = "";
                            _dr[13] = "";
                            _dr[14] = "";
                            _dr[15] = "";
                            _dr[16] = "";
                            _dr[17] = "";
                            dish.Rows.Add(_dr);
                        }
                    }

                    // Package contents are found by matching this row's UID with
                    // OrderZhuoTaiDishID. Grouped non-package rows carry UID '-1' from the query,
                    // and only package rows reach this loop. The whole detail table is scanned
                    // once for each package.
                    if (Convert.ToBoolean(dtr["IsPackage"]))
                    {
                        for (int j = 0; j < packageDishTable.Rows.Count; j++)
                        {
                            DataRow packageRow = packageDishTable.Rows[j];
                            if (dtr["UID"].ToString().Equals(packageRow["OrderZhuoTaiDishID"].ToString()))
                            {
                                DataRow _dr = dish.NewRow();

                                // Content rows are marked with "* " and show only quantity, memo,
                                // unit, taste and 做法. Prices and DishID stay empty, so these rows
                                // add no money to the bill.
                                _dr[0] = "* " + packageRow["DishName"].ToString();
                                _dr[1] = "* " + packageRow["DishName2"].ToString();
                                if (Common.getSystemConfig("IsShowPrecisionForWeightUnit", "0").Equals("1"))
                                    _dr[2] = Common.decimalFormatter(Convert.ToDecimal(packageRow["DishNum"]), 3);
                                else
                                {
                                    string tempStr = packageRow["DishNum"].ToString();
                                    _dr[2] = tempStr.IndexOf(".") > -1 ? tempStr.TrimEnd("0".ToCharArray()).TrimEnd(".".ToCharArray()) : tempStr;
                                }
                                _dr[3] = "";
                                _dr[4] = "";
                                _dr[5] = "";
                                _dr[6] = "";
                                _dr[7] = "";
                                _dr[8] = "";
                                _dr[9] = "";
                                _dr[10] = packageRow["Memo"].ToString();
                                _dr[11] = packageRow["UnitName"].ToString();
                                _dr[12] = packageRow["KouWeiNames"].ToString();
                                _dr[13] = packageRow["ZuoFaNames"].ToString();
                                _dr[14] = "";
                                _dr[15] = "";
                                _dr[16] = "";
                                _dr[17] = "";

                                dish.Rows.Add(_dr);

                                // The group and taste rows for a package item are keyed by the
                                // package-detail UID instead of a DishID.
                                DealWithDishZuoFaForGroup(dtr["ZuoFaIDs"].ToString(), dishZuoFaGroupTable, packageRow["UID"].ToString());
                                if (!packageRow["KouWeiNames"].ToString().Equals(""))
                                {
                                    DataRow tempRow = dishZuoFaGroupTable.NewRow();
                                    tempRow[0] = packageRow["UID"].ToString();
                                    tempRow[1] = "口味";
                                    tempRow[2] = packageRow["KouWeiNames"].ToString();

                                    dishZuoFaGroupTable.Rows.Add(tempRow);
                                }
                            }
                        }
                    }
                }
                #endregion

                #region 赠送table
                //赠送table
                DataTable zengcai = new DataTable();
                zengcai.TableName = "dishZSTable";
                zengcai.Columns.Add("赠菜菜名", typeof(string));
                zengcai.Columns.Add("赠菜别名", typeof(string));
                zengcai.Columns.Add("赠菜单价", typeof(string));
                zengcai.Columns.Add("赠菜单价2", typeof(string));
                zengcai.Columns.Add("赠菜数量", typeof(string));
                zengcai.Columns.Add("赠菜金额", typeof(string));
                zengcai.Columns.Add("赠菜金额2", typeof(string));
                zengcai.Columns.Add("赠菜单位", typeof(string));
                zengcai.Columns.Add("赠菜类型", typeof(string));
                for (int i = 0; i < dishTable.Rows.Count; i++)
                {
                    // A gift line appears for every dishTable row with a gift count above zero,
                    // including rows left out of the dish table for a zero quantity. Its amount is
                    // gift count times DishPrice, e.g. 2 × 18.50 = 37.00, written to both amount
                    // columns.
                    if (Convert.ToDecimal(dishTable.Rows[i]["DishZengSongNum"].ToString()) > 0)
                    {
                        DataRow dr = zengcai.NewRow();

                        dr[0] = dishTable.Rows[i]["DishName"].ToString();
                        dr[1] = dishTable.Rows[i]["DishName2"].ToString();
                        dr[2] = Common.decimalMoneyFormatter(Convert.ToDecimal(dishTable.Rows[i]["DishPrice"].ToString()));
                        dr[3] = Common.decimalFormatter(Convert.ToDecimal(dishTable.Rows[i]["DishPrice"].ToString()));
                        dr[4] = RemovePoit(dishTable.Rows[i]["DishZengSongNum"].ToString());
                        dr[5] = Common.decimalMoneyFormatter(Convert.ToDecimal(dishTable.Rows[i]["DishZengSongNum"].ToString()) * Convert.ToDecimal(dishTable.Rows[i]["DishPrice"].ToString()));
                        dr[6] = Common.decimalMoneyFormatter(Convert.ToDecimal(dishTable.Rows[i]["DishZengSongNum"].ToString()) * Convert.ToDecimal(dishTable.Rows[i]["DishPrice"].ToString()));
                        dr[7] = dishTable.Rows[i]["UnitName"].ToString();
                        dr[8] = "赠送";
                        zengcai.Rows.Add(dr);
                    }
                }
                #endregion

                #region 退菜table
                //退菜table
                DataTable tuicai = new DataTable();
                tuicai.TableName = "dishTCTable";
                tuicai.Columns.Add("退菜菜名", typeof(string));
                tuicai.Columns.Add("退菜数量", typeof(string));
                tuicai.Columns.Add("退菜单位", typeof(string));
                tuicai.Columns.Add("退菜类型", typeof(string));
                for (int i = 0; i < dishTable.Rows.Count; i++)
                {
                    // A return line appears for every row with a return count above zero, with the
                    // count passed through RemovePoit and a fixed type text of 退菜.
                    if (Convert.ToDecimal(dishTable.Rows[i]["DishTuiCaiNum"].ToString()) > 0)
                    {
                        DataRow dr = tuicai.NewRow();

                        dr[0] = dishTable.Rows[i]["DishName"].ToString();
                        dr[1] = RemovePoit(dishTable.Rows[i]["DishTuiCaiNum"].ToString());
                        dr[2] = dishTable.Rows[i]["UnitName"].ToString();
                        dr[3] = "退菜";
                        tuicai.Rows.Add(dr);
                    }
                }
                #endregion

                #region 打印支付方式

                // Sums ShiShouMoney over every settlement row whose IfShiShou is true, whatever
                // the payment kind. For example, 80 in cash (counted) plus a 20 coupon (not
                // counted) gives 80.00 for 订单实收金额.
                float hasPayMoney = 0;

                //创建签单表
                DataTable signTable = new DataTable();
                // One row per signed-bill payment, holding signer, unit and amount; it is filled
                // only in the first payment loop.
                signTable.TableName = "signTable";
                signTable.Columns.Add("签单人", typeof(string));
                signTable.Columns.Add("签单单位", typeof(string));

                signTable.Columns.Add("签单金额", typeof(string));

                // Payment lines for the bill, built from the settlement rows in their query order;
                // a cash payment with change adds a 找零 row after it.
                DataTable tempCwkmTable = new DataTable();
                tempCwkmTable.TableName = "cwkmTable";
                tempCwkmTable.Columns.Add("支付方式名称", typeof(string));
                tempCwkmTable.Columns.Add("支付方式金额", typeof(string));
                tempCwkmTable.Columns.Add("支付方式金额2", typeof(string));  //给定起个别名为“金额2”默认格式为“0.00”

                for (int i = 0; i < settlementTable.Rows.Count; i++)
                {
                    DataRow drForMSettlement = settlementTable.Rows[i];
                    string currentCwkm = drForMSettlement["CWKMID"].ToString().Trim();
                    DataRow newRow = tempCwkmTable.NewRow();
                    // Cash is checked first, and only cash rows can add a 找零 line. Every other
                    // kind goes through the chain below, where the first matching label wins.
                    if (!isSpecialPayMannerInclude(currentCwkm, "现金"))
                    {
                        //会员卡余额
                        if (isSpecialPayMannerInclude(currentCwkm, "会员卡") && drForMSettlement["Memo3"] != null && drForMSettlement["Memo3"].ToString().Trim() != "")
                        {
                            try
                            {
                                string decodeResult = Common.decodeBase64(drForMSettlement["Memo3"].ToString().Trim());
                                JObject memberJson = (JObject)JsonConvert.DeserializeObject(decodeResult);

                                if (!Object.Equals(memberJson, null))
                                {
                                    newRow[0] = drForMSettlement["CWKMName"];
                                    newRow[1] = Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                                    //格式化为“0.00”作为隐藏字段别名为“金额2”
                                    newRow[2] = Convert.ToBoolean(drForMSettlement["IfShiShou"].ToString()) ?
                                        Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString())) : "-" + Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                                    tempCwkmTable.Rows.Add(newRow);
                                }
                            }
                            catch (Exception)
                            {
                                newRow[0] = drForMSettlement["CWKMName"];
                                newRow[1] = Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                                //格式化为“0.00”作为隐藏字段别名为“金额2”
                                newRow[2] = Convert.ToBoolean(drForMSettlement["IfShiShou"].ToString()) ?
                                    Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString())) : "-" + Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));

                                tempCwkmTable.Rows.Add(newRow);
                            }
                        }
                        else if (isSpecialPayManner(currentCwkm, "抵用券") && drForMSettlement["Memo1"] != null && drForMSettlement["Memo1"].ToString().Trim() != "")
                        {
                            // A voucher row with a count in Memo1 shows the count after the name,
                            // e.g. three vouchers give Name(3张).
                            newRow[0] = drForMSettlement["CWKMName"] + "(" + drForMSettlement["Memo1"] + "张)";
                            newRow[1] = Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                            //格式化为“0.00”作为隐藏字段别名为“金额2”
                            newRow[2] = Convert.ToBoolean(drForMSettlement["IfShiShou"].ToString()) ?
                                Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString())) : "-" + Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                            tempCwkmTable.Rows.Add(newRow);
                        }
                        else if (isSpecialPayManner(currentCwkm, "优惠券") && drForMSettlement["Memo3"] != null && drForMSettlement["Memo3"].ToString().Trim() != "")
                        {
                            try
                            {
                                string decodeResult = Common.decodeBase64(drForMSettlement["Memo3"].ToString().Trim());
                                JObject memberJson = (JObject)JsonConvert.DeserializeObject(decodeResult);

                                if (!Object.Equals(memberJson, null))
                                {
                                    // The coupon name comes from
                                    // CommonConvertMethod.QuanNameConvertToChineseName on the JSON
                                    // "type", followed by the "usecount". If decoding or parsing
                                    // fails, the empty catch adds no line for this payment.
                                    newRow[0] = CommonConvertMethod.QuanNameConvertToChineseName(memberJson["type"].ToString()) + "(" + memberJson["usecount"].ToString() + "张)";
                                    newRow[1] = Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                                    //格式化为“0.00”作为隐藏字段别名为“金额2”
                                    newRow[2] = Convert.ToBoolean(drForMSettlement["IfShiShou"].ToString()) ?
                                        Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString())) : "-" + Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                                    tempCwkmTable.Rows.Add(newRow);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (isSpecialPayManner(currentCwkm, "签单"))
                        {
                            // The signed-bill payment is written twice: once to signTable from the
                            // comma parts of Memo3, and once as an ordinary payment line. Too few
                            // parts throw out of the whole method, because this branch has no
                            // local try.
                            string items = drForMSettlement["Memo3"].ToString();
                            string[] DataElements = items.Split(',');

                            DataRow signRow = signTable.NewRow();
                            signRow[0] = DataElements[0];
                            signRow[1] = DataElements[1];
                            signRow[2] = Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));

                            signTable.Rows.Add(signRow);

                            newRow[0] = drForMSettlement["CWKMName"];
                            newRow[1] = Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                            //格式化为“0.00”作为隐藏字段别名为“金额2”
                            newRow[2] = Convert.ToBoolean(drForMSettlement["IfShiShou"].ToString()) ?
                                Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString())) : "-" + Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                            tempCwkmTable.Rows.Add(newRow);
                        }
                        else
                        {
                            newRow[0] = drForMSettlement["CWKMName"];
                            newRow[1] = Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                            //格式化为“0.00”作为隐藏字段别名为“金额2”
                            newRow[2] = Convert.ToBoolean(drForMSettlement["IfShiShou"].ToString()) ?
                                Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString())) : "-" + Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));

                            tempCwkmTable.Rows.Add(newRow);
                        }
                    }
                    else
                    {
                        newRow[0] = drForMSettlement["CWKMName"];
                        newRow[1] = Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                        //格式化为“0.00”作为隐藏字段别名为“金额2”
                        newRow[2] = Convert.ToBoolean(drForMSettlement["IfShiShou"].ToString()) ?
                            Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString())) : "-" + Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));

                        tempCwkmTable.Rows.Add(newRow);
                        // Change is read from ZhaoLingMoney and shown only when above zero, with
                        // no minus sign in its second column; e.g. paying 100 on an 86 bill adds
                        // 找零 14.
                        if (decimal.Parse(drForMSettlement["ZhaoLingMoney"].ToString()) > 0)
                        {
                            DataRow newZhaoLingMoneyRow = tempCwkmTable.NewRow();

                            newZhaoLingMoneyRow[0] = "找零";
                            newZhaoLingMoneyRow[1] = Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ZhaoLingMoney"].ToString()));
                            //格式化为“0.00”作为隐藏字段别名为“金额2”
                            newZhaoLingMoneyRow[2] = Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ZhaoLingMoney"].ToString()));

                            tempCwkmTable.Rows.Add(newZhaoLingMoneyRow);
                        }
                    }
                    // Received money counts regardless of which branch built the line, including
                    // rows that got no line at all.
                    if (Convert.ToBoolean(drForMSettlement["IfShiShou"].ToString()))
                    {
                        hasPayMoney += float.Parse(drForMSettlement["ShiShouMoney"].ToString());
                    }
                }
                //新建一个和tempCwkmTable一样的表 在给会员卡余额列中增加(前提是当结帐方式中含有会员卡)
                DataTable tempCwkmTableWithMemberBalance = new DataTable();
                // Builds the same payment lines again in a second pass over settlementTable, with
                // two differences: each decoded member-card line is followed by a 会员卡剩余 line, and
                // signed bills get no line at all.
                tempCwkmTableWithMemberBalance.TableName = "cwkmTableWithMemberBalance";
                tempCwkmTableWithMemberBalance.Columns.Add("支付方式名称", typeof(string));
                tempCwkmTableWithMemberBalance.Columns.Add("支付方式金额", typeof(string));
                tempCwkmTableWithMemberBalance.Columns.Add("支付方式金额2", typeof(string));  //给定起个别名为“金额2”默认格式为“0.00”

                for (int i = 0; i < settlementTable.Rows.Count; i++)
                {
                    DataRow drForMSettlement = settlementTable.Rows[i];
                    string currentCwkm = drForMSettlement["CWKMID"].ToString().Trim();
                    DataRow newRow = tempCwkmTableWithMemberBalance.NewRow();
                    if (!isSpecialPayMannerInclude(currentCwkm, "现金"))
                    {
                        //会员卡余额
                        if (isSpecialPayMannerInclude(currentCwkm, "会员卡") && drForMSettlement["Memo3"] != null && drForMSettlement["Memo3"].ToString().Trim() != "")
                        {
                            try
                            {
                                string decodeResult = Common.decodeBase64(drForMSettlement["Memo3"].ToString().Trim());
                                JObject memberJson = (JObject)JsonConvert.DeserializeObject(decodeResult);

                                if (!Object.Equals(memberJson, null))
                                {
                                    newRow[0] = drForMSettlement["CWKMName"];
                                    newRow[1] = Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                                    //格式化为“0.00”作为隐藏字段别名为“金额2”
                                    newRow[2] = Convert.ToBoolean(drForMSettlement["IfShiShou"].ToString()) ?
                                        Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString())) : "-" + Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                                    tempCwkmTableWithMemberBalance.Rows.Add(newRow);
                                    // The balance line is czMoney plus zsMoney from the same JSON,
                                    // e.g. 120 and 30 give 150 in both amount columns.
                                    DataRow cwkmTableWithMemberBalanceRow = tempCwkmTableWithMemberBalance.NewRow();
                                    cwkmTableWithMemberBalanceRow[0] = "会员卡剩余";
                                    cwkmTableWithMemberBalanceRow[1] = Common.decimalMoneyFormatter(decimal.Parse(memberJson["czMoney"].ToString()) + decimal.Parse(memberJson["zsMoney"].ToString()));
                                    cwkmTableWithMemberBalanceRow[2] = Common.decimalMoneyFormatter(decimal.Parse(memberJson["czMoney"].ToString()) + decimal.Parse(memberJson["zsMoney"].ToString()));
                                    tempCwkmTableWithMemberBalance.Rows.Add(cwkmTableWithMemberBalanceRow);
                                }
                            }
                            catch (Exception)
                            {
                                newRow[0] = drForMSettlement["CWKMName"];
                                newRow[1] = Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                                //格式化为“0.00”作为隐藏字段别名为“金额2”
                                newRow[2] = Convert.ToBoolean(drForMSettlement["IfShiShou"].ToString()) ?
                                    Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString())) : "-" + Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));

                                tempCwkmTableWithMemberBalance.Rows.Add(newRow);
                            }

                        }
                        else if (isSpecialPayManner(currentCwkm, "抵用券") && drForMSettlement["Memo1"] != null && drForMSettlement["Memo1"].ToString().Trim() != "")
                        {
                            newRow[0] = drForMSettlement["CWKMName"] + "(" + drForMSettlement["Memo1"] + "张)";
                            newRow[1] = Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                            //格式化为“0.00”作为隐藏字段别名为“金额2”
                            newRow[2] = Convert.ToBoolean(drForMSettlement["IfShiShou"].ToString()) ?
                                Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString())) : "-" + Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                            tempCwkmTableWithMemberBalance.Rows.Add(newRow);

                        }
                        else if (isSpecialPayManner(currentCwkm, "优惠券") && drForMSettlement["Memo3"] != null && drForMSettlement["Memo3"].ToString().Trim() != "")
                        {
                            try
                            {
                                string decodeResult = Common.decodeBase64(drForMSettlement["Memo3"].ToString().Trim());
                                JObject memberJson = (JObject)JsonConvert.DeserializeObject(decodeResult);

                                if (!Object.Equals(memberJson, null))
                                {
                                    newRow[0] = CommonConvertMethod.QuanNameConvertToChineseName(memberJson["type"].ToString()) + "(" + memberJson["usecount"].ToString() + "张)";

                                    newRow[1] = Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                                    //格式化为“0.00”作为隐藏字段别名为“金额2”
                                    newRow[2] = Convert.ToBoolean(drForMSettlement["IfShiShou"].ToString()) ?
                                        Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString())) : "-" + Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                                    tempCwkmTableWithMemberBalance.Rows.Add(newRow);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (isSpecialPayManner(currentCwkm, "签单"))
                        { }
                        else
                        {
                            newRow[0] = drForMSettlement["CWKMName"];
                            newRow[1] = Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                            //格式化为“0.00”作为隐藏字段别名为“金额2”
                            newRow[2] = Convert.ToBoolean(drForMSettlement["IfShiShou"].ToString()) ?
                                Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString())) : "-" + Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));

                            tempCwkmTableWithMemberBalance.Rows.Add(newRow);

                        }

                    }
                    else
                    {
                        newRow[0] = drForMSettlement["CWKMName"];
                        newRow[1] = Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));
                        //格式化为“0.00”作为隐藏字段别名为“金额2”
                        newRow[2] = Convert.ToBoolean(drForMSettlement["IfShiShou"].ToString()) ?
                            Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString())) : "-" + Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ShiShouMoney"].ToString()));

                        tempCwkmTableWithMemberBalance.Rows.Add(newRow);
                        if (decimal.Parse(drForMSettlement["ZhaoLingMoney"].ToString()) > 0)
                        {
                            DataRow newZhaoLingMoneyRow = tempCwkmTableWithMemberBalance.NewRow();

                            newZhaoLingMoneyRow[0] = "找零";
                            newZhaoLingMoneyRow[1] = Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ZhaoLingMoney"].ToString()));
                            //格式化为“0.00”作为隐藏字段别名为“金额2”
                            newZhaoLingMoneyRow[2] = Common.decimalMoneyFormatter(decimal.Parse(drForMSettlement["ZhaoLingMoney"].ToString()));

                            tempCwkmTableWithMemberBalance.Rows.Add(newZhaoLingMoneyRow);
                        }
                    }

                }
                #endregion

                // Stays "0" when the order has no discount, exemption or rounding; otherwise it
                // becomes the minus-prefixed total of the three.
                string hasPayMoneyStr = "0";    //优惠信息

                #region 优惠部分

                //优惠部分
                DataTable youhui = new DataTable();
                youhui.TableName = "yhTable";
                youhui.Columns.Add("优惠名称", typeof(string));
                youhui.Columns.Add("优惠金额", typeof(string));
                // The three amounts come from the order row, and their sum decides whether any
                // discount lines are written.
                decimal DiscountAmount = decimal.Parse(hisOrderInfoTable.Rows[0]["OrderZheKouMoney"].ToString());
                decimal YouMianAmount = decimal.Parse(hisOrderInfoTable.Rows[0]["OrderYouMianMoney"].ToString());
                decimal MoLingAmount = decimal.Parse(hisOrderInfoTable.Rows[0]["OrderMoLingMoney"].ToString());
                // The block runs only when the three amounts together differ from zero by more
                // than 0.001. For example, discount 5.00, exemption 0 and rounding 0.30 give 5.30
                // and a 优惠总金额 of "-" followed by the formatted 5.30.
                if (Math.Abs(DiscountAmount + YouMianAmount + MoLingAmount) > 0.001m)
                {

                    // Compute with the filter "TRUE" sums 单品折扣金额 over every row of the single-item
                    // discount table; with no rows the total is 0 and Compute is not called.
                    decimal dishDiscountMoney = dishDisCount.Rows.Count > 0 ? Convert.ToDecimal(dishDisCount.Compute("sum(单品折扣金额)", "TRUE")) : 0;
                    if (discountTable.Rows.Count > 0)
                    {
                        // With whole-order discount records, the discount line uses the last
                        // record's name and the single-item discount follows as a bracketed
                        // sub-line "(其中单品折扣 ... )". Without records, the single-item discount
                        // stands as its own 单品折扣 line.
                        if (Math.Abs(DiscountAmount) >= 0.001m)
                        {
                            DataRow rDiscountAmount = youhui.NewRow();
                            rDiscountAmount[0] = discountTable.Rows.Count > 0 ? discountTable.Rows[discountTable.Rows.Count - 1]["ZKName"].ToString() : "折扣";
                            rDiscountAmount[1] = "-" + Common.decimalMoneyFormatter(DiscountAmount);
                            youhui.Rows.Add(rDiscountAmount);
                        }

                        if (dishDisCount.Rows.Count > 0)
                        {
                            DataRow rDishDiscount = youhui.NewRow();
                            rDishDiscount[0] = "(其中单品折扣";
                            rDishDiscount[1] = "-" + Common.decimalMoneyFormatter(dishDiscountMoney) + ")";
                            youhui.Rows.Add(rDishDiscount);
                        }
                    }
                    else
                    {
                        if (dishDisCount.Rows.Count > 0)
                        {
                            DataRow rDishDiscount = youhui.NewRow();
                            rDishDiscount[0] = "单品折扣";
                            rDishDiscount[1] = "-" + Common.decimalMoneyFormatter(dishDiscountMoney);
                            youhui.Rows.Add(rDishDiscount);
                        }

                    }

                    // Exemption shows only when positive. Rounding shows as 抹零 when positive and
                    // as 四舍五入 when negative, each with a "-" put before the formatted value.
                    if (YouMianAmount >= 0.001m)
                    {
                        DataRow rYouMianAmount = youhui.NewRow();
                        rYouMianAmount[0] = "优免";
                        rYouMianAmount[1] = "-" + Common.decimalMoneyFormatter(YouMianAmount);
                        youhui.Rows.Add(rYouMianAmount);
                    }
                    if (MoLingAmount >= 0.001m)
                    {
                        DataRow rMoLingAmount = youhui.NewRow();
                        rMoLingAmount[0] = "抹零";
                        rMoLingAmount[1] = "-" + Common.decimalMoneyFormatter(MoLingAmount);
                        youhui.Rows.Add(rMoLingAmount);
                    }
                    else if (MoLingAmount <= -0.001m)
                    {
                        DataRow rMoLingAmount = youhui.NewRow();
                        rMoLingAmount[0] = "四舍五入";
                        rMoLingAmount[1] = "-" + Common.decimalMoneyFormatter(MoLingAmount);
                        youhui.Rows.Add(rMoLingAmount);
                    }
                    hasPayMoneyStr = "-" + Common.decimalMoneyFormatter(DiscountAmount + YouMianAmount + MoLingAmount);
                }

                //客户版优惠部分
                DataTable youhuiCus = new DataTable();
                // The customer version leaves out single-item discounts and shows the discount
                // line as the amount after the discount. For example, 100.00 original minus a
                // 12.00 discount shows 88.00 with no minus sign.
                youhuiCus.TableName = "yhTableCus";
                youhuiCus.Columns.Add("优惠名称", typeof(string));
                youhuiCus.Columns.Add("优惠金额", typeof(string));
                decimal oldMoney = decimal.Parse(hisOrderInfoTable.Rows[0]["OrderYuanShiMoney"].ToString());
                if (Math.Abs(DiscountAmount + YouMianAmount + MoLingAmount) > 0.001m)
                {
                    if (discountTable.Rows.Count > 0)
                    {
                        if (Math.Abs(DiscountAmount) >= 0.001m)
                        {
                            DataRow rDiscountAmount = youhuiCus.NewRow();
                            rDiscountAmount[0] = discountTable.Rows.Count > 0 ? discountTable.Rows[discountTable.Rows.Count - 1]["ZKName"].ToString() : "折扣";
                            rDiscountAmount[1] = Common.decimalMoneyFormatter(oldMoney - DiscountAmount);
                            youhuiCus.Rows.Add(rDiscountAmount);
                        }
                    }

                    if (YouMianAmount >= 0.001m)
                    {
                        DataRow rYouMianAmount = youhuiCus.NewRow();
                        rYouMianAmount[0] = "优免";
                        rYouMianAmount[1] = "-" + Common.decimalMoneyFormatter(YouMianAmount);
                        youhuiCus.Rows.Add(rYouMianAmount);
                    }
                    if (MoLingAmount >= 0.001m)
                    {
                        DataRow rMoLingAmount = youhuiCus.NewRow();
                        rMoLingAmount[0] = "抹零";
                        rMoLingAmount[1] = "-" + Common.decimalMoneyFormatter(MoLingAmount);
                        youhuiCus.Rows.Add(rMoLingAmount);
                    }
                    else if (MoLingAmount <= -0.001m)
                    {
                        DataRow rMoLingAmount = youhuiCus.NewRow();
                        rMoLingAmount[0] = "四舍五入";
                        rMoLingAmount[1] = "-" + Common.decimalMoneyFormatter(MoLingAmount);
                        youhuiCus.Rows.Add(rMoLingAmount);
                    }
                }
                #endregion

                #region 总信息 前端邦用
                //总信息 前端邦用
                DataTable infoTable = new DataTable();
                // The template reads one row of header and total fields from this table; every
                // column except 打印次数数字 is a string.
                infoTable.TableName = "baseInfoTable";

                infoTable.Columns.Add("单据标题名称", typeof(string));
                infoTable.Columns.Add("门店名称", typeof(string));
                infoTable.Columns.Add("收银员", typeof(string));
                infoTable.Columns.Add("人数", typeof(string));
                infoTable.Columns.Add("服务员", typeof(string));

                infoTable.Columns.Add("桌台号", typeof(string));
                infoTable.Columns.Add("餐别", typeof(string));
                infoTable.Columns.Add("订单号", typeof(string));
                infoTable.Columns.Add("开台时间", typeof(string));
                infoTable.Columns.Add("会员名称", typeof(string));
                infoTable.Columns.Add("会员卡号", typeof(string));
                infoTable.Columns.Add("加密会员卡号", typeof(string));
                infoTable.Columns.Add("打印时间", typeof(string));
                infoTable.Columns.Add("赠送合计", typeof(string));
                infoTable.Columns.Add("折前菜品金额合计", typeof(string));
                infoTable.Columns.Add("菜品金额合计", typeof(string));
                infoTable.Columns.Add("消费实际金额合计", typeof(string));
                infoTable.Columns.Add("消费原始金额合计", typeof(string));
                infoTable.Columns.Add("消费原始金额合计含赠送", typeof(string));
                infoTable.Columns.Add("发票金额", typeof(string));
                infoTable.Columns.Add("整单备注", typeof(string));
                infoTable.Columns.Add("打印次数", typeof(string));
                infoTable.Columns.Add("打印次数数字", typeof(short));
                infoTable.Columns.Add("会员消费信息", typeof(string));
                infoTable.Columns.Add("积分信息", typeof(string));
                infoTable.Columns.Add("欢迎语1", typeof(string));
                infoTable.Columns.Add("欢迎语2", typeof(string));
                infoTable.Columns.Add("欢迎语3", typeof(string));
                infoTable.Columns.Add("优惠总金额", typeof(string));
                infoTable.Columns.Add("单品折扣总金额", typeof(string));
                infoTable.Columns.Add("统计类型总金额", typeof(string));
                infoTable.Columns.Add("logo路径", typeof(string));
                infoTable.Columns.Add("服务费", typeof(string));
                infoTable.Columns.Add("计时费", typeof(string));
                infoTable.Columns.Add("地址", typeof(string));
                infoTable.Columns.Add("联系人", typeof(string));
                infoTable.Columns.Add("联系电话", typeof(string));
                infoTable.Columns.Add("订单实收金额", typeof(string));

                DataRow dataRowForInfoTable = infoTable.NewRow();

                // isBuDa selects the reprint title.
                dataRowForInfoTable["单据标题名称"] = isBuDa ? "结账单(补)" : "结账单";  //修改标题名称“结账单(补)”
                dataRowForInfoTable["门店名称"] = Common.getStoreName();
                dataRowForInfoTable["收银员"] = hisOrderInfoTable.Rows[0]["JieSuanUserName"].ToString();
                dataRowForInfoTable["人数"] = hisOrderInfoTable.Rows[0]["TotalPeopleNum"].ToString();

                dataRowForInfoTable["服务员"] = fuWuYuanName;
                dataRowForInfoTable["桌台号"] = zhuoTaiName;
                dataRowForInfoTable["餐别"] = canBie;
                dataRowForInfoTable["订单号"] = hisOrderInfoTable.Rows[0]["OrderCode"].ToString();
                dataRowForInfoTable["开台时间"] = hisOrderInfoTable.Rows[0]["AddTime"].ToString().Replace("T", " ");
                dataRowForInfoTable["会员名称"] = hisOrderInfoTable.Rows[0]["MemberName"].ToString();
                dataRowForInfoTable["会员卡号"] = hisOrderInfoTable.Rows[0]["MemberID"].ToString();
                dataRowForInfoTable["加密会员卡号"] = HYCardIsEncryptForRMReport(hisOrderInfoTable.Rows[0]["MemberID"].ToString());
                // A null printTime uses the current local time as yyyy-MM-dd HH:mm:ss; any other
                // value, including an empty one, is printed as given.
                dataRowForInfoTable["打印时间"] = printTime == null ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") : printTime;

                dataRowForInfoTable["赠送合计"] = Math.Round(zengCaiMoney, 2)
                    .ToString();
                // Both dish totals take the special-type charges back out, e.g. OrderYuanShiMoney
                // 235 with 35 of service and timing fees gives 200.00 for 折前菜品金额合计.
                dataRowForInfoTable["折前菜品金额合计"] = (Convert.ToDecimal(hisOrderInfoTable.Rows[0]["OrderYuanShiMoney"]) - DishTotalMoneySum).ToString("#0.00"); ;
                dataRowForInfoTable["菜品金额合计"] = (Convert.ToDecimal(hisOrderInfoTable.Rows[0]["OrderShiJiMoney"]) - DishTotalMoneySum).ToString("#0.00");
                dataRowForInfoTable["消费实际金额合计"] = Convert.ToDecimal(hisOrderInfoTable.Rows[0]["OrderShiJiMoney"]).ToString("#0.00");
                dataRowForInfoTable["消费原始金额合计"] = Convert.ToDecimal(hisOrderInfoTable.Rows[0]["OrderYuanShiMoney"]).ToString("#0.00");
                // Adds the rounded gift value to the original total, e.g. 235.00 plus 37.00 gives
                // 272.00.
                dataRowForInfoTable["消费原始金额合计含赠送"] = (Convert.ToDecimal(hisOrderInfoTable.Rows[0]["OrderYuanShiMoney"]) + Math.Round(zengCaiMoney, 2)).ToString("#0.00");
                dataRowForInfoTable["发票金额"] = Convert.ToDecimal(hisOrderInfoTable.Rows[0]["FaPiaoMoney"]).ToString("#0.00");
                dataRowForInfoTable["整单备注"] = hisOrderInfoTable.Rows[0]["OrderDesc"].ToString();
                //结账单打印次数+1
                dataRowForInfoTable["打印次数"] = "第" + RememberPrintCount(1, orderId, "", "", "", "").ToString() + "次打印";
                // 打印次数数字 is a short column, so the value from RememberPrintCount must convert to
                // short when the row is stored.
                dataRowForInfoTable["打印次数数字"] = RememberPrintCount(1, orderId, "", "", "", "");

                dataRowForInfoTable["会员消费信息"] = memberValue;
                dataRowForInfoTable["积分信息"] = jifenvalue;

                dataRowForInfoTable["欢迎语1"] = Common.getSystemConfig("Greeting", "").Trim();
                dataRowForInfoTable["欢迎语2"] = Common.getSystemConfig("Greeting2", "").Trim();
                dataRowForInfoTable["欢迎语3"] = Common.getSystemConfig("Greeting3", "").Trim();
                dataRowForInfoTable["优惠总金额"] = hasPayMoneyStr;
                dataRowForInfoTable["logo路径"] = @"http://localhost:51008/ReportWeb/images/alipay_icon.png";
                // Both totals use Compute over every row and fall back to "0.00" for an empty
                // table; the statistics sum runs over the text already written by the money
                // formatter.
                dataRowForInfoTable["单品折扣总金额"] = dishDisCount.Rows.Count <= 0 ? "0.00" : Common.decimalMoneyFormatter(Convert.ToDecimal(dishDisCount.Compute("sum(单品折扣金额)", "TRUE")));
                dataRowForInfoTable["统计类型总金额"] = dishTongJi.Rows.Count <= 0 ? "0.00" : Common.decimalMoneyFormatter(Convert.ToDecimal(dishTongJi.Compute("sum(统计类型菜品金额)", "TRUE")));
                dataRowForInfoTable["服务费"] = Common.decimalMoneyFormatter(FWF);
                dataRowForInfoTable["计时费"] = Common.decimalMoneyFormatter(jishifei);
                // Address, LinkName and LinkTel come from the LEFT JOIN with the address table.
                dataRowForInfoTable["地址"] = hisOrderInfoTable.Rows[0]["Address"] == null ? "" : hisOrderInfoTable.Rows[0]["Address"].ToString();
                dataRowForInfoTable["联系人"] = hisOrderInfoTable.Rows[0]["LinkName"] == null ? "" : hisOrderInfoTable.Rows[0]["LinkName"].ToString();
                dataRowForInfoTable["联系电话"] = hisOrderInfoTable.Rows[0]["LinkTel"] == null ? "" : hisOrderInfoTable.Rows[0]["LinkTel"].ToString();
                // The float sum of received amounts is converted to decimal and written with two
                // places.
                dataRowForInfoTable["订单实收金额"] = Convert.ToDecimal(hasPayMoney).ToString("#0.00"); ;

                infoTable.Rows.Add(dataRowForInfoTable);
                #endregion
                #endregion

                #region 数据源整理 放在同一个Dataset里面

                // Table names here are the names the template binds to. The eleven tables
                // registered in design mode appear here under the same names, plus baseInfoTable
                // and configTable.
                DataSet dsPrint = new DataSet();
                dsPrint.Tables.Add(dish);
                dsPrint.Tables.Add(dishZuoFaGroupTable);
                dsPrint.Tables.Add(tuicai);
                dsPrint.Tables.Add(zengcai);
                dsPrint.Tables.Add(youhui);
                dsPrint.Tables.Add(youhuiCus);
                // The two query results are added as copies because DataSet.Tables.Add throws for
                // a table that already belongs to another DataSet.
                dsPrint.Tables.Add(dishDisCount.Copy());
                dsPrint.Tables.Add(dishTongJi.Copy());
                dsPrint.Tables.Add(tempCwkmTable);
                dsPrint.Tables.Add(tempCwkmTableWithMemberBalance);
                dsPrint.Tables.Add(infoTable);
                dsPrint.Tables.Add(signTable);

                // Report settings come from FastReportSettingUtil under the key jiezhangSettings
                // and are renamed configTable before they are added.
                DataTable configTable = FastReportSettingUtil.GetReportSetting("jiezhangSettings");    //新配置格式
                configTable.TableName = "configTable";
                dsPrint.Tables.Add(configTable);
                #endregion

                // The action is the type argument itself, so the caller decides what
                // PrintForFastReport does with the filled DataSet.
                PrintForFastReport("结账单", dsPrint, new Dictionary<string, object>(){
                    { "action", type }
                });
            }
            catch (Exception e)
            {
                // The full exception text is logged under the method name and nothing is rethrown,
                // so a failed bill just does not print.
                Log.WriteLog("", "JieZhangDanFastReport 错误原因:" + e.ToString());
            }
        }
    }
}
