/*
 * Builds the printable text of one order's statement on 80 mm paper. It queries the order, its
 * tables, dish lines, discounts, valid settlements and optional statistics, then appends header,
 * dish list, totals, discount, payment and footer sections to a single StringBuilder. generate
 * chooses the dish SQL and one of two dish printers: PrintDuiZhangDan80Dish, or
 * PrintDuiZhangDan80DishForPeiCai when config PeiCaiPrintModelFor80ZhangDan is "1". Both printers
 * append straight to the shared builder and return three running sums under fixed keys, which
 * generate folds into its totals. Every order or user ID placed into SQL passes through
 * escapeSqlValue first, and print options come from the inherited param object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace AlsaTec
{
    /// <summary>
    /// Statement subclass whose constructors fix the paper type and whose getDanJuParam reads its
    /// own config key; the dish line layouts below add up to 42 characters (14+8+6+7+7 or
    /// 20+9+6+7).
    /// </summary>
    public class DuiZhangDan80 : DuiZhangDan
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public DuiZhangDan80()
        {
            // Sets the paper type for instances built without a database command.
            paperType = E_PaperType.八十毫米;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="cmd"></param>
        public DuiZhangDan80(IDbCommand cmd) : base(cmd)
        {
            // Hands the command to the base constructor and sets the same paper type as the
            // parameterless constructor.
            paperType = E_PaperType.八十毫米;
        }

        /// <summary>
        /// 获取打印配置
        /// </summary>
        /// <returns></returns>
        protected override string getDanJuParam()
        {
            // Reads this statement's print settings from system config key "DuiZhangDan80",
            // passing "" as the default value.
            return Common.getSystemConfig("DuiZhangDan80", "");
        }

        /// <summary>
        /// 生成对账单
        /// </summary>
        /// <param name="orderid"></param>
        /// <param name="isWeiXin"></param>
        /// <param name="isWaiMai"></param>
        /// <returns></returns>
        public override string generate(String orderid, bool isWeiXin, bool isWaiMai)
        {
            //对账单参数
            param.showDishTypeName = !param.showDishTypeName.Equals(null) && param.showDishTypeName;//显示菜品类别
            // Normalises options before use: selWMTitleFont becomes "0" when null, so the takeaway
            // header lines can run it through Convert.ToInt32 without a null argument.
            param.selWMTitleFont = object.Equals(param.selWMTitleFont, null) ? "0" : param.selWMTitleFont;//外卖字体
            param.showYHQType = param.showYHQType.Equals(null) || param.showYHQType;//显示优惠券类型
            param.showYuanJia = !param.showYuanJia.Equals(null) && param.showYuanJia;//菜品显示原价
            param.showZuoFaAddPrice = !param.showZuoFaAddPrice.Equals(null) && param.showZuoFaAddPrice;//做法加价单独显示
            param.showRemark = !param.showRemark.Equals(null) && param.showRemark;//整单备注
            // Remark font size is 0 when selRemarkFont is null, otherwise its integer value; it is
            // used only for the order remark line near the end.
            int selRemarkFontSize = object.Equals(null, param.selRemarkFont) ? 0 : Convert.ToInt32(param.selRemarkFont);//整单 备注 字体
            param.showHuiYuanJiaChaJia = !param.showHuiYuanJiaChaJia.Equals(null) && param.showHuiYuanJiaChaJia;//会员价合计
            param.showHuiYuanJiaZongJia = !param.showHuiYuanJiaZongJia.Equals(null) && param.showHuiYuanJiaZongJia;//会员价为“会员价原价活折扣价”
            param.showYouHuiStatistics = !param.showYouHuiStatistics.Equals(null) && param.showYouHuiStatistics;//显示参与优惠/不参与优惠统计
            param.showConsumptionTotalAddZSMoney = !param.showConsumptionTotalAddZSMoney.Equals(null) && param.showConsumptionTotalAddZSMoney;//品项合计=加赠额+消费合计
            param.showServiceFee = !param.showServiceFee.Equals(null) && param.showServiceFee; //有服务费菜品，则显示服务费

            //是否启用配菜对账单格式
            bool huiMinPeiCaiPrint = "1".Equals(Common.getSystemConfig("PeiCaiPrintModelFor80ZhangDan", "0"));

            // The order ID is escaped once here and reused in every order-scoped query built
            // below.
            string sqlOrderId = escapeSqlValue(orderid);
            string sqlOrderInfo = "SELECT * FROM OrderInfo WHERE UID='" + sqlOrderId + "'";
            string sqlOrderZhuoTai = "SELECT * FROM OrderZhuoTai WHERE OrderID='" + sqlOrderId + "'";
            string sqlOrderZhuoTaiDish = string.Empty;
            // Without merging, each top-level OrderZhuoTaiDish row becomes its own printed line;
            // with merging, identical lines are summed in SQL instead.
            if (!param.showMergeSameDishPrint)
            {
                string hzParamSql = " t.AddTime ";
                // selDishDisplay "0" orders by the order's own display order and add time; any
                // other value orders by dish-type print order, then dish display order.
                if (param.selDishDisplay.Equals("0")) hzParamSql = " t.DishDisplayOrder,t.AddTime ";
                else hzParamSql = " BaseDishType.PrintOrder,BaseDish.DisplayOrder ";


                // Non-package rows get UID '-1' while package rows keep their real UID, which the
                // package-children lookup in PrintDuiZhangDan80Dish needs. The empty-ParentID
                // filter keeps side-dish child rows out. The joins add Memo, TypeName,
                // DisplayOrder, SalePrice and MinZheKou, which defaults to 0 when null.
                sqlOrderZhuoTaiDish = "select t.*,BaseDish.Memo,BaseDishType.TypeName,BaseDish.DisplayOrder,BaseDish.SalePrice,IFNULL(BaseDish.MinZheKou,0) as MinZheKou from" +
                                                  " (SELECT '-1' AS UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishZuoFaMoney,DishTotalMoney DishTotalMoney,DishNum DishNum,DishTuiCaiNum DishTuiCaiNum,DishZengSongNum DishZengSongNum,DishZheKouMoney DishZheKouMoney,DishPaidMoney DishPaidMoney,IsPackage,DishStatusID,DishTypeID,IsTeJia,DishDisplayOrder,AddTime,Memo6" +
                                                  " FROM OrderZhuoTaiDish" +
                                                  " WHERE OrderID='" + sqlOrderId + "' AND IsPackage <> 1" +
                                                  "   AND IFNULL(ParentID,'')= ''" +
               " UNION ALL" +
         " SELECT UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishZuoFaMoney,DishTotalMoney,DishNum,DishTuiCaiNum,DishZengSongNum,DishZheKouMoney,DishPaidMoney,IsPackage,DishStatusID,DishTypeID,IsTeJia,DishDisplayOrder,AddTime,Memo6" +
             " FROM OrderZhuoTaiDish WHERE OrderID='" + sqlOrderId + "' AND IsPackage = 1" +
             "   AND IFNULL(ParentID,'')= '')" +
                                                  " as t INNER JOIN BaseDish ON BaseDish.UID = t.DishID " +
                                                  " INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID " +
                                                  " ORDER BY " + hzParamSql;
            }
            else
            {
                // Merged query: non-package rows that agree on name, options, unit, prices,
                // status, type, special-price flag and Memo6 collapse into one row with summed
                // quantities and money. For example, separate rows of 2 and 1 become one row of 3.
                // Package rows stay unmerged with their real UIDs, and ordering is always by type
                // print order, whatever selDishDisplay says.
                sqlOrderZhuoTaiDish = "select t.*,BaseDish.Memo,BaseDishType.TypeName,BaseDish.DisplayOrder,BaseDish.SalePrice,IFNULL(BaseDish.MinZheKou,0) as MinZheKou from" +
                                                  " (SELECT '-1' AS UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishZuoFaMoney,SUM(DishTotalMoney) DishTotalMoney,SUM(DishNum) DishNum,SUM(DishTuiCaiNum) DishTuiCaiNum,SUM(DishZengSongNum) DishZengSongNum,SUM(DishZheKouMoney) DishZheKouMoney,SUM(DishPaidMoney) DishPaidMoney,IsPackage,DishStatusID,DishTypeID,IsTeJia,Memo6" +
                                                  " FROM OrderZhuoTaiDish" +
                                                  " WHERE OrderID='" + sqlOrderId + "' AND IsPackage <> 1" +
                                                  "   AND IFNULL(ParentID,'')= '' " +
                                               " GROUP BY DishID,DishName,ZuoFaNames,KouWeiNames,DishPrice,DishVIPPrice,DishZuoFaMoney,UnitName,IsPackage,DishStatusID,DishTypeID,IsTeJia,Memo6 " +
                                               " UNION " +
         " SELECT UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishZuoFaMoney,DishTotalMoney,DishNum,DishTuiCaiNum,DishZengSongNum,DishZheKouMoney,DishPaidMoney,IsPackage,DishStatusID,DishTypeID,IsTeJia,Memo6" +
             " FROM OrderZhuoTaiDish WHERE OrderID='" + sqlOrderId + "' AND IsPackage = 1" +
             "   AND IFNULL(ParentID,'')= '' )" +
                                                  " as t INNER JOIN BaseDish ON BaseDish.UID = t.DishID " +
                                                  " INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID " +
                                                  " ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
            }

            //配菜打印格式
            if (huiMinPeiCaiPrint)
            {
                // PeiCai mode uses the same selDishDisplay rule for ordering, applied to
                // OrderZhuoTaiDish columns.
                string stOrderZhuoTaiDish = "";
                if (param.selDishDisplay.Equals("0")) stOrderZhuoTaiDish = " OrderZhuoTaiDish.DishDisplayOrder,OrderZhuoTaiDish.AddTime  ";
                else stOrderZhuoTaiDish = " BaseDishType.PrintOrder,BaseDish.DisplayOrder ";

                // In PeiCai mode this replaces either query above. It returns every top-level
                // OrderZhuoTaiDish column with real UIDs on all rows, which
                // PrintDuiZhangDan80DishForPeiCai uses to match side dishes by ParentID and to
                // read ZheKouParam.
                sqlOrderZhuoTaiDish = "select OrderZhuoTaiDish.*,BaseDish.Memo,BaseDish.DisplayOrder,BaseDish.SalePrice,BaseDishType.TypeName,BaseDish.DisplayOrder,IFNULL(BaseDish.MinZheKou,0) as MinZheKou from OrderZhuoTaiDish " +
                                             " inner join BaseDish on BaseDish.UID=OrderZhuoTaiDish.DishID " +
                                             " inner join BaseDishType ON BaseDishType.UID = OrderZhuoTaiDish.DishTypeID " +
                                             "where OrderZhuoTaiDish.OrderID='" + sqlOrderId + "' AND IFNULL(OrderZhuoTaiDish.ParentID,'')= ''  " +
                                             " order by  " + stOrderZhuoTaiDish;
            }

            // Loads discounts whose BAK2 is not '0', left-joined to the template to learn
            // IsHuiYuanPrice. The first row supplies both the discount label and the member-price
            // label used below.
            string sqlOrderZheKou = "SELECT OrderZheKou.*,BaseZheKouTemplate.IsHuiYuanPrice " +
                "FROM OrderZheKou LEFT JOIN BaseZheKouTemplate ON OrderZheKou.ZKID = BaseZheKouTemplate.UID " +
                "WHERE OrderZheKou.OrderID='" + sqlOrderId + "' AND OrderZheKou.BAK2 <> '0'";
            // Only settlement rows with IsValid = 1 are loaded; they feed the payment section and
            // the paid total used for the outstanding amount.
            string sqlOrderJieSuan = "SELECT * FROM OrderJieSuan WHERE OrderID='" + sqlOrderId + "' AND IsValid = 1";
            // Sums dish money per statistics type, with dishes that have no type grouped under
            // '其它'. Groups are ordered by the numeric code after '#' is stripped, so '#12' sorts
            // as 12 and after '#3'.
            string sqlStatisticsType = "SELECT IFNULL(sum(DishTotalMoney),0) as DishTotalMoney,IFNULL(sum(DishPaidMoney),0) as DishPaidMoney,IFNULL(StatisticsName,'其它') as StatisticsName FROM (" +
                " SELECT OrderZhuoTaiDish.DishTotalMoney,OrderZhuoTaiDish.DishPaidMoney,BaseDishStatisticsType.StatisticsName,CAST(replace(BaseDishStatisticsType.StatisticsCode,'#','') AS int) as StatisticsCode from OrderZhuoTaiDish " +
                " INNER JOIN BaseDish ON BaseDish.UID = OrderZhuoTaiDish.DishID " +
                " LEFT JOIN BaseDishStatisticsType ON BaseDish.StatisticsTypeID = BaseDishStatisticsType.UID " +
                " WHERE OrderZhuoTaiDish.OrderID = '" + sqlOrderId + "') as t GROUP BY StatisticsCode,StatisticsName order by StatisticsCode ";

            string UserID = Common.getCurrentUserID();
            // The current user ID is escaped the same way as the order ID before it is placed into
            // SQL.
            string sqlSysUser = "SELECT * FROM SysGroupUser WHERE UID='" + escapeSqlValue(UserID) + "'";

            DataTable dt_orderInfo = executeQuery(sqlOrderInfo, null);
            // Without an OrderInfo row, the method returns an empty string before any other query
            // runs or any text is built.
            if (dt_orderInfo.Rows.Count <= 0) return "";
            DataRow dr_orderInfo = dt_orderInfo.Rows[0];
            DataTable dt_orderZhuoTai = executeQuery(sqlOrderZhuoTai, null);
            DataTable dt_orderZhuoTaiDish = executeQuery(sqlOrderZhuoTaiDish, null);
            DataTable dt_orderZheKou = executeQuery(sqlOrderZheKou, null);
            DataTable dt_orderRule = executeQuery(sqlOrderJieSuan, null);
            DataTable dt_statisticsType = null;
            // The statistics query runs only when that section can print; otherwise the table
            // stays null, and the section check at the end tests for that.
            if (param.showStatisticsType) dt_statisticsType = executeQuery(sqlStatisticsType, null);
            DataTable dt_sysUser = executeQuery(sqlSysUser, null);

            //折扣名称
            string zheKouName = "折扣";
            // Discount lines use the first discount row's ZKName, or "折扣" when the order has no
            // discount rows.
            if (dt_orderZheKou.Rows.Count > 0) zheKouName = dt_orderZheKou.Rows[0]["ZKName"].ToString();

            StringBuilder duiZhangDanText = new StringBuilder();

            // The logo prints at the top only for position "0"; position "1" or a null position
            // puts it at the bottom instead.
            if (param.showLogo && param.showLogoPosition == "0")
                duiZhangDanText.Append(printPic("logo.png", 1));

            // The welcome text hook runs with position "0" before the title and "1" after it, then
            // a blank line separates the header.
            SetPositionWelcome(duiZhangDanText, "0");
            setTitle(duiZhangDanText, param);
            SetPositionWelcome(duiZhangDanText, "1");
            duiZhangDanText.Append(printBlank());
            string ztname = "";
            string wname = "";
            // Joins every table name with commas and keeps the first non-empty waiter name. For
            // example, tables A1 and A2 give "A1,A2" once the trailing comma is trimmed.
            for (int i = 0; i < dt_orderZhuoTai.Rows.Count; i++)
            {
                ztname += dt_orderZhuoTai.Rows[i]["ZhuoTaiName"] + ",";
                if (string.IsNullOrEmpty(wname)) wname = object.Equals(dt_orderZhuoTai.Rows[i]["WaiterName"], null) ? "" : dt_orderZhuoTai.Rows[i]["WaiterName"].ToString();
            }
            ztname = ztname.TrimEnd(',');
            int zti = 3;
            // The table-name line is centred with a font taken from ztFont.
            int.TryParse(param.ztFont, out zti);
            duiZhangDanText.Append(DanJu.getPrintLine(ztname, 1, zti));
            duiZhangDanText.Append(printBlank());
            // Dine-in orders print order code, waiter and people count, optional meal period and
            // member, and open time; takeaway orders print delivery details instead.
            if (isWaiMai == false)
            {
                duiZhangDanText.Append(DanJu.getPrintLine("订单号：" + dr_orderInfo["OrderCode"], 0, 0));
                duiZhangDanText.Append(DanJu.getPrintLine("服务员：" + wname + " 人数：" + dr_orderInfo["TotalPeopleNum"], 0, 0));
                if (param.showCanBie)
                {
                    // AddTime is formatted with a literal T between date and time before being
                    // handed to GetCanBieByAddTime.
                    duiZhangDanText.Append(DanJu.getPrintLine("餐别：" + GetCanBieByAddTime(Convert.ToDateTime(dr_orderInfo["AddTime"]).ToString("yyyy-MM-ddTHH:mm:ss")), 0, 0));
                }
                // The member name prints only when the option is on and the order row holds a
                // non-empty MemberName.
                if (param.showRelatedMemberInfo && !object.Equals(dr_orderInfo["MemberName"], null) && !string.IsNullOrEmpty(dr_orderInfo["MemberName"].ToString()))
                {
                    duiZhangDanText.Append(DanJu.getPrintLine("会员名称：" + dr_orderInfo["MemberName"].ToString(), 0, 0));
                }
                duiZhangDanText.Append(DanJu.getPrintLine("开台时间：" + ((DateTime)dr_orderInfo["AddTime"]).ToString("yyyy-MM-dd HH:mm:ss"), 0, 0));
            }
            else//打印外卖信息
            {
                // Takeaway details come from the first OrderWaiMaiAddress row. With no such row,
                // even the order code line is left out.
                string queryAddress = "SELECT * FROM OrderWaiMaiAddress WHERE OrderId = '" + sqlOrderId + "'";
                DataTable odAdd = executeQuery(queryAddress, null);
                if (odAdd.Rows.Count > 0)
                {
                    DataRow drOdAdd = odAdd.Rows[0];
                    duiZhangDanText.Append(DanJu.getPrintLine("订单号：" + dr_orderInfo["OrderCode"], 0, 0));
                    // Customer name, phone and address use the takeaway title font; the order code
                    // and arrival time use font 0.
                    duiZhangDanText.Append(DanJu.getPrintLine("顾客：" + drOdAdd["LinkName"], 0, Convert.ToInt32(param.selWMTitleFont)));
                    duiZhangDanText.Append(DanJu.getPrintLine("联系电话：" + drOdAdd["LinkTel"], 0, Convert.ToInt32(param.selWMTitleFont)));
                    duiZhangDanText.Append(DanJu.getPrintLine("地址：" + drOdAdd["Address"], 0, Convert.ToInt32(param.selWMTitleFont)));
                    // A T in ArriveTime is replaced with a space so DateTime.Parse accepts an
                    // ISO-style value, then it is reformatted.
                    duiZhangDanText.Append(DanJu.getPrintLine("预约时间：" + DateTime.Parse(drOdAdd["ArriveTime"].ToString().Replace("T", " ")).ToString("yyyy-MM-dd HH:mm:ss"), 0, 0));
                }
            }

            // The print time comes from the inherited PrintTime, not from the order.
            duiZhangDanText.Append(DanJu.getPrintLine("打印时间：" + PrintTime.ToString("yyyy-MM-dd HH:mm:ss"), 0, 0));
            duiZhangDanText.Append(printSeparatedLine());

            // Decides the price-column label and whether member prices are computed here
            // (showCalHYPrice), which later enables the member total and the savings tip.
            Boolean showHuiYuanJia = param.showHuiYuanJia;
            String huiYuanJiaText = "折扣价";
            Boolean showCalHYPrice = false;//显示计算出来的会员价
            if (showHuiYuanJia)
            {
                // When the order already has discount rows, the first row's IsHuiYuanPrice picks
                // "会员价" or "折扣价", and no prices are recomputed.
                if (dt_orderZheKou.Rows.Count > 0)
                {
                    huiYuanJiaText = Common.convertToBool(dt_orderZheKou.Rows[0]["IsHuiYuanPrice"]) ? "会员价" : "折扣价";
                }
                else
                {
                    // Otherwise, a non-empty HYZhekouForOrder config lets calDishVipPrice replace
                    // the dish table, switching the label to "会员价" and setting the flag. Any
                    // exception is swallowed, and because the assignments follow the call, the
                    // table, the "折扣价" label and a false flag then stay as they were.
                    try
                    {
                        string HYDishZhekou = Common.getSystemConfig("HYZhekouForOrder", "");
                        if (HYDishZhekou != "")
                        {
                            dt_orderZhuoTaiDish = calDishVipPrice(HYDishZhekou, dt_orderZhuoTaiDish);
                            huiYuanJiaText = "会员价";
                            showCalHYPrice = true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // In the total-price layouts the label is normalised: "会员价" stays, and anything else
            // becomes "折后价". PeiCai mode tests param.showHuiYuanJia directly, while normal mode
            // uses the local copy.
            string t1 = "会员价", t2 = "折后价";
            if (huiMinPeiCaiPrint)
            {
                if (param.showHuiYuanJia && param.showHuiYuanJiaZongJia)
                {
                    huiYuanJiaText = t1.Equals(huiYuanJiaText) ? huiYuanJiaText : t2;
                    // Header texts are spaced to line up with the 14/8/6/7/7 or 20/9/6/7 column
                    // widths the dish printers use.
                    duiZhangDanText.Append(DanJu.getPrintLine("品名              数量  单价   小计 " + huiYuanJiaText, 0, 0));
                }
                else
                {
                    duiZhangDanText.Append(DanJu.getPrintLine("品名                     数量  单价   金额", 0, 0));
                }
            }
            else
            {
                if (showHuiYuanJia)//是否显示会员价
                {
                    if (param.showHuiYuanJiaZongJia)
                    {
                        huiYuanJiaText = t1.Equals(huiYuanJiaText) ? huiYuanJiaText : t2;
                        duiZhangDanText.Append(DanJu.getPrintLine("品名              数量  单价   小计 " + huiYuanJiaText, 0, 0));
                    }
                    else duiZhangDanText.Append(DanJu.getPrintLine("品名              数量  原价 " + huiYuanJiaText + "   小计", 0, 0));
                }
                else duiZhangDanText.Append(DanJu.getPrintLine("品名                     数量  单价   金额", 0, 0));
            }

            duiZhangDanText.Append(printSeparatedLine());

            // A null dish font becomes "0", because every dish line below runs it through
            // Int32.Parse.
            param.selDishFont = object.Equals(param.selDishFont, null) ? "0" : param.selDishFont;
            // Running totals filled from the dictionaries the dish printers return; they are used
            // later for the consumption total, member savings and the unsent amount.
            decimal sumHYMoney = 0;//会员价合计
            decimal sumYuanTotal = 0; //原价合计,做折扣和优免依据
            decimal sumWeiSongDan = 0; //未送单金额累加
            // Grouped printing happens only when type names are shown and selDishDisplay is "1";
            // otherwise the whole table goes through one printer call.
            if (param.showDishTypeName && param.selDishDisplay.Equals("1"))//分类显示
            {
                //取出菜品类别
                List<string> typeList = new List<string>();
                // Collects distinct type IDs in first-seen order, so the category order follows
                // the SQL ORDER BY.
                for (int j = 0; j < dt_orderZhuoTaiDish.Rows.Count; j++)
                {
                    string typeid = dt_orderZhuoTaiDish.Rows[j]["DishTypeID"].ToString();
                    if (typeList.IndexOf(typeid) == -1) typeList.Add(typeid);
                }
  
                //根据菜品类别顺序打印菜品
                for (int t = 0; t < typeList.Count; t++)
                {
                    // Selects one type's rows sorted by DisplayOrder. Clone copies only the schema
                    // and ImportRow fills it, so the printer receives a table holding just this
                    // category.
                    DataRow[] rows = dt_orderZhuoTaiDish.Select("DishTypeID='" + typeList[t] + "'", "DisplayOrder asc");
                    DataTable tempdt = dt_orderZhuoTaiDish.Clone();
                    for (int row = 0; row < rows.Length; row++)
                    {
                        tempdt.ImportRow(rows[row]);
                    }

                    //打印菜品类别名
                    if (JudgeIfPrintTypeNameForDZD(tempdt, param.showServiceFee))
                    {
                        try
                        {
                            // The heading total sums DishTotalMoney over the category, leaving out
                            // "服务费" rows when showServiceFee is on. For example, dishes of 30 and
                            // 45 plus a fee row of 5 give 75.
                            decimal printTypeTotalSum = 0;
                            if (param.showServiceFee)
                                printTypeTotalSum = rows.Where(p => p["DishName"].ToString() != "服务费").Sum(p => Convert.ToDecimal(p["DishTotalMoney"].ToString()));
                            else
                                printTypeTotalSum = rows.Sum(p => Convert.ToDecimal(p["DishTotalMoney"].ToString()));
                            // The heading text is built with width 32 and the dish font, and the
                            // total is formatted with decimalFormatter.
                            duiZhangDanText.Append(DanJu.getPrintLine(DishTypePrintToZhangDanText(rows[0]["TypeName"].ToString(), 32, Int32.Parse(param.selDishFont), Common.decimalFormatter(printTypeTotalSum)), 0, Int32.Parse(param.selDishFont)));
                        }
                        catch (Exception e1)
                        {
                            // On any error the exception is logged and a plain "--TypeName--"
                            // heading without a total is printed instead.
                            Log.WriteLog("对账单 菜品类型打印，错误原因:" + e1.ToString());
                            duiZhangDanText.Append(DanJu.getPrintLine("--" + rows[0]["TypeName"].ToString() + "--", 0, Int32.Parse(param.selDishFont)));
                        }
                    }
                    

                    //菜品明细
                    Dictionary<String, decimal> typeMoney = new Dictionary<string, decimal>();
                    // The PeiCai printer also takes orderid because it runs its own side-dish and
                    // package queries, so in grouped mode those queries repeat once per category.
                    if (huiMinPeiCaiPrint)
                        typeMoney = PrintDuiZhangDan80DishForPeiCai(tempdt, duiZhangDanText, showHuiYuanJia, showCalHYPrice, orderid);
                    else
                        typeMoney = PrintDuiZhangDan80Dish(tempdt, duiZhangDanText, showHuiYuanJia, showCalHYPrice);
                    // Each category's sums are added to the running totals; the dictionary keys
                    // must match the ones the printers add.
                    sumHYMoney += typeMoney["sumHYMoney"];
                    sumYuanTotal += typeMoney["sumYuanTotal"];
                    sumWeiSongDan += typeMoney["sumWeiSongDan"];
                }
            }
            else//常规显示
            {
                // Single pass over the whole dish table; the sums start at zero, so this one call
                // supplies the totals.
                Dictionary<String, decimal> typeMoney = new Dictionary<string, decimal>();
                if (huiMinPeiCaiPrint)
                    typeMoney = PrintDuiZhangDan80DishForPeiCai(dt_orderZhuoTaiDish, duiZhangDanText, showHuiYuanJia, showCalHYPrice, orderid);
                else
                    typeMoney = PrintDuiZhangDan80Dish(dt_orderZhuoTaiDish, duiZhangDanText, showHuiYuanJia, showCalHYPrice);
                sumHYMoney += typeMoney["sumHYMoney"];
                sumYuanTotal = typeMoney["sumYuanTotal"];
                sumWeiSongDan = typeMoney["sumWeiSongDan"];
            }

            //退菜
            if (param.showTuiCai) 
                writeTuiCaiInfo(dt_orderZhuoTaiDish, duiZhangDanText);

            //赠送信息
            decimal ZengSongTotal = writeZengSongInfo(dt_orderZhuoTaiDish, duiZhangDanText);

            // The separator opens the totals area; the member-price total follows only when member
            // prices were computed above.
            duiZhangDanText.Append(printSeparatedLine());
            if (showCalHYPrice)
            {
                duiZhangDanText.Append(DanJu.getPrintLine("会员价合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(sumHYMoney), 10, 0), 2, 1));
            }

            // With showConsumptionTotal the base is the order's OrderShiJiMoney; otherwise it is
            // sumYuanTotal from the dish printers. showConsumptionTotalAddZSMoney then adds the
            // gift total. For example, 200 in dishes and 30 in gifts gives 230.
            decimal xiaofei = 0;
            if (param.showConsumptionTotalAddZSMoney)
            {
                if (param.showConsumptionTotal)
                    xiaofei = decimal.Parse(dr_orderInfo["OrderShiJiMoney"].ToString()) + ZengSongTotal;
                else
                    xiaofei = sumYuanTotal + ZengSongTotal;
            }
            else
            {
                if (param.showConsumptionTotal)
                    xiaofei = decimal.Parse(dr_orderInfo["OrderShiJiMoney"].ToString());
                else
                    xiaofei = sumYuanTotal;
            }


            // With showServiceFee on, the item total is the consumption total minus
            // calculateServiceFee, and the fee follows on its own line. For example, 230 and a fee
            // of 20 print 210 and then 20, before the full 230 below.
            if (param.showServiceFee)
            {
                decimal serviceFee = calculateServiceFee(dt_orderZhuoTaiDish);
                duiZhangDanText.Append(DanJu.getPrintLine("品项合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(xiaofei - serviceFee), 10, 0), 2, 1));
                duiZhangDanText.Append(DanJu.getPrintLine("服务费:" + fixLeftStringLength(Common.decimalMoneyFormatter(serviceFee), 10, 0), 2, 1));
            }
            duiZhangDanText.Append(DanJu.getPrintLine("消费合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(xiaofei), 10, 0), 2, 1));

            List<string> zhekouResult = new List<string>();
            // DanXiangZheKou is asked for the 80 mm layout. When the list is non-empty, element 0
            // is appended as text and element 1 is parsed as the item-discount amount.
            zhekouResult = DanXiangZheKou(orderid, 80);
            // The detail flag is normalised the same way as the other options at the top of
            // generate.
            param.showYouHuiInfoDetail = param.showYouHuiInfoDetail.Equals(null) || param.showYouHuiInfoDetail;
            //优惠、优免、抹零
            if (param.showYouHuiInfo && decimal.Parse(dr_orderInfo["OrderZheKouMoney"].ToString()) + decimal.Parse(dr_orderInfo["OrderYouMianMoney"].ToString()) + decimal.Parse(dr_orderInfo["OrderMoLingMoney"].ToString()) != 0)
            {
                // The discount section needs showYouHuiInfo and a non-zero sum of discount,
                // exemption and rounding money; every amount in it prints negated.
                duiZhangDanText.Append(printSeparatedLine());
                duiZhangDanText.Append(DanJu.getPrintLine("优惠金额", 0, 0));
                // The detailed form lists each kind of reduction separately; the other form prints
                // only the combined negated total.
                if (param.showYouHuiInfoDetail)//按指定参数打印各优惠信息
                {
                    // When order-level discount rows exist, a discount line prints if
                    // OrderZheKouMoney is non-zero, optionally followed by the item-discount share
                    // in parentheses. Otherwise only an item-discount line can appear.
                    if (dt_orderZheKou.Rows.Count > 0)
                    {
                        if (decimal.Parse(dr_orderInfo["OrderZheKouMoney"].ToString()) != 0)
                            duiZhangDanText.Append(DanJu.getPrintLine(zheKouName + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(dr_orderInfo["OrderZheKouMoney"].ToString())), 10, 0), 2, 0));
                        if (param.showItemDiscount && zhekouResult.Count > 0)
                        {
                            duiZhangDanText.Append(DanJu.getPrintLine("(其中单品折扣:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(zhekouResult[1])) + ")", 10, 0), 2, 0));
                        }
                    }
                    else
                    {
                        if (zhekouResult.Count > 0) duiZhangDanText.Append(DanJu.getPrintLine("单品折扣:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(zhekouResult[1])), 10, 0), 2, 0));
                    }
                    // The exemption line prints only for a positive OrderYouMianMoney.
                    if (decimal.Parse(dr_orderInfo["OrderYouMianMoney"].ToString()) > 0) 
                        duiZhangDanText.Append(DanJu.getPrintLine("优免:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(dr_orderInfo["OrderYouMianMoney"].ToString())), 10, 0), 2, 0));
                    // A positive OrderMoLingMoney prints as "抹零" and a negative one as "四舍五入",
                    // both negated, so -0.30 shows as 0.30. Only this branch adds MoLing into the
                    // total; without showMoLingMoney the total is discount plus exemption.
                    if (param.showMoLingMoney)
                    {
                        if (decimal.Parse(dr_orderInfo["OrderMoLingMoney"].ToString()) > 0) duiZhangDanText.Append(DanJu.getPrintLine("抹零:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(dr_orderInfo["OrderMoLingMoney"].ToString())), 10, 0), 2, 0));
                        else if (decimal.Parse(dr_orderInfo["OrderMoLingMoney"].ToString()) < 0) duiZhangDanText.Append(DanJu.getPrintLine("四舍五入:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(dr_orderInfo["OrderMoLingMoney"].ToString())), 10, 0), 2, 0));
                        duiZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(-(decimal.Parse(dr_orderInfo["OrderZheKouMoney"].ToString()) + decimal.Parse(dr_orderInfo["OrderYouMianMoney"].ToString()) + decimal.Parse(dr_orderInfo["OrderMoLingMoney"].ToString()))), 10, 0), 2, 1));
                    }
                    else
                    {
                        duiZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(-(decimal.Parse(dr_orderInfo["OrderZheKouMoney"].ToString()) + decimal.Parse(dr_orderInfo["OrderYouMianMoney"].ToString()))), 10, 0), 2, 1));
                    }
                }
                else
                {
                    // The summary form includes all three amounts: for example discount 10,
                    // exemption 5 and rounding 0.5 print as -15.5.
                    duiZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(-(decimal.Parse(dr_orderInfo["OrderZheKouMoney"].ToString()) + decimal.Parse(dr_orderInfo["OrderYouMianMoney"].ToString()) + decimal.Parse(dr_orderInfo["OrderMoLingMoney"].ToString()))), 10, 0), 2, 1));
                }
            }

            // The itemised discount text prints whenever showItemDiscount is on and the list is
            // non-empty, independent of the discount section above.
            if (param.showItemDiscount && zhekouResult.Count > 0)
            {
                duiZhangDanText.Append(zhekouResult[0]);
            }
            //统计类型
            if (param.showStatisticsType && !object.Equals(dt_statisticsType, null) && dt_statisticsType.Rows.Count > 0)
            {
                // The statistics total is summed here from the printed rows rather than read from
                // the order.
                duiZhangDanText.Append(printSeparatedLine());
                duiZhangDanText.Append(DanJu.getPrintLine("统计类型", 0, 0));
                decimal sumMoney = 0;
                foreach (DataRow dr in dt_statisticsType.Rows)
                {
                    sumMoney += decimal.Parse(dr["DishTotalMoney"].ToString());
                    duiZhangDanText.Append(DanJu.getPrintLine(dr["StatisticsName"] + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dr["DishTotalMoney"].ToString())), 10, 0), 2, 0));
                }
                duiZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(sumMoney), 10, 0), 2, 1));
            }

            //支付方式
            decimal shishouMoney = 0;
            // ShiShouMoney is summed over every settlement row in both branches, because the
            // paid-info section needs the sum even when payments are not listed.
            if (param.showPayManner)
            {
                if (dt_orderRule.Rows.Count > 0)
                {
                    duiZhangDanText.Append(printSeparatedLine());
                    duiZhangDanText.Append(DanJu.getPrintLine("支付方式", 0, 0));
                    for (int i = 0; i < dt_orderRule.Rows.Count; i++)
                    {
                        DataRow dr = dt_orderRule.Rows[i];
                        // The amount is added before the row is printed, so a card or coupon row
                        // whose Memo3 fails to decode still counts toward the total while printing
                        // nothing.
                        shishouMoney += decimal.Parse(dr["ShiShouMoney"].ToString());
                        // Rows that isSpecialPayMannerInclude does not class as "现金" print by
                        // kind; cash rows print the amount received and the change.
                        if (!isSpecialPayMannerInclude(dr["CWKMID"].ToString().Trim(), "现金"))
                        {
                            string cwkmid = dr["CWKMID"].ToString().Trim();
                            if (isSpecialPayMannerInclude(cwkmid, "会员卡") && null != dr["Memo3"] && dr["Memo3"].ToString().Trim() != "")
                            {
                                //会员卡显示出卡号
                                try
                                {
                                    // Member card rows hold Base64-encoded JSON in Memo3, and its
                                    // cardNo is shown in parentheses. Any decoding, parsing or
                                    // missing-key error is swallowed, and that row's line is
                                    // skipped.
                                    string otherpayInfo = Common.decodeBase64(dr["Memo3"].ToString().Trim());
                                    JObject otherpayInfoJObj = (JObject)JsonConvert.DeserializeObject(otherpayInfo);
                                    if (!object.Equals(otherpayInfoJObj, null))
                                        duiZhangDanText.Append(DanJu.getPrintLine(dr["CWKMName"] + "(" + (otherpayInfoJObj["cardNo"]).ToString() + "):" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dr["ShiShouMoney"].ToString())), 10, 0), 2, 0));
                                }
                                catch (Exception e)
                                {
                                }
                            }
                            else if (isSpecialPayManner(cwkmid, "抵用券") && null != dr["Memo1"] && dr["Memo1"].ToString().Trim() != "")
                            {
                                //抵用券显示张数
                                duiZhangDanText.Append(DanJu.getPrintLine(dr["CWKMName"] + "(" + dr["Memo1"] + "张):" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dr["ShiShouMoney"].ToString())), 10, 0), 2, 0));
                            }
                            else if (isSpecialPayManner(cwkmid, "优惠券") && null != dr["Memo3"] && dr["Memo3"].ToString().Trim() != "")
                            {
                                //优惠券显示张数
                                try
                                {
                                    // Coupon rows decode Memo3 the same way. With showYHQType the
                                    // type is converted through QuanNameConvertToChineseName;
                                    // otherwise CWKMName is shown, followed by usecount.
                                    string otherpayInfo = Common.decodeBase64(dr["Memo3"].ToString().Trim());
                                    JObject otherpayInfoJObj = (JObject)JsonConvert.DeserializeObject(otherpayInfo);
                                    if (!object.Equals(otherpayInfoJObj, null))
                                        if(param.showYHQType)
                                            duiZhangDanText.Append(DanJu.getPrintLine(CommonConvertMethod.QuanNameConvertToChineseName((otherpayInfoJObj["type"]).ToString()) + "(" + (otherpayInfoJObj["usecount"]).ToString() + "张):" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dr["ShiShouMoney"].ToString())), 10, 0), 2, 0));
                                        else
                                            duiZhangDanText.Append(DanJu.getPrintLine(dr["CWKMName"] + "(" + (otherpayInfoJObj["usecount"]).ToString() + "张):" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dr["ShiShouMoney"].ToString())), 10, 0), 2, 0));
                                }
                                catch (Exception e)
                                {
                                }
                            }
                            else
                            {
                                // Any other non-cash method prints its name and ShiShouMoney.
                                duiZhangDanText.Append(DanJu.getPrintLine(dr["CWKMName"] + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dr["ShiShouMoney"].ToString())), 10, 0), 2, 0));
                            }

                        }
                        else
                        {
                            // Cash rows show ShouDaoMoney and then ZhaoLingMoney negated; for
                            // example, 100 received with 12 change prints 100 and -12.
                            duiZhangDanText.Append(DanJu.getPrintLine(dr["CWKMName"] + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dr["ShouDaoMoney"].ToString())), 10, 0), 2, 0));
                            duiZhangDanText.Append(DanJu.getPrintLine("找零:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(dr["ZhaoLingMoney"].ToString())), 10, 0), 2, 0));
                        }
                    }
                    // The payment total is the ShiShouMoney sum, not the received cash.
                    duiZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(shishouMoney), 10, 0), 2, 1));
                }
            }
            else
            {
                // Without the payment list, ShiShouMoney is still summed for the outstanding
                // amount below.
                for (int i = 0; i < dt_orderRule.Rows.Count; i++)
                {
                    DataRow dr = dt_orderRule.Rows[i];
                    shishouMoney += decimal.Parse(dr["ShiShouMoney"].ToString());
                }
            }

            //打印是否实收额
            if (param.showPaidInfo)
            {
                // The amount due shows OrderShiJiMoney. The still-to-pay line shows
                // OrderShiJiMoney minus the paid sum (100 − 60 = 40) only when something was paid,
                // and the unsent line shows sumWeiSongDan. Each line requires
                // QianTai.handleNum(value, 2, 0) to be non-zero.
                duiZhangDanText.Append(printSeparatedLine());
                //求应付额
                if (QianTai.handleNum(decimal.Parse(dr_orderInfo["OrderShiJiMoney"].ToString()),2,0)!=0)
                    duiZhangDanText.Append(DanJu.getPrintLine("应付金额:" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dr_orderInfo["OrderShiJiMoney"].ToString())), 10, 0), 2, 1));
                //求还需支付额
                if (QianTai.handleNum(shishouMoney,2,0)!= 0)
                    duiZhangDanText.Append(DanJu.getPrintLine("还需支付:" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dr_orderInfo["OrderShiJiMoney"].ToString())-shishouMoney), 10, 0), 2, 1));
                //求未上送厨房金额
                if (QianTai.handleNum(sumWeiSongDan,2,0)!= 0)
                    duiZhangDanText.Append(DanJu.getPrintLine("未送单:" + fixLeftStringLength(Common.decimalMoneyFormatter(sumWeiSongDan), 10, 0), 2, 1));
            }

            //打印订单备注
            if (param.showRemark && !object.Equals(dr_orderInfo["OrderDesc"], null) && !string.IsNullOrEmpty(dr_orderInfo["OrderDesc"].ToString()))
            {
                // The order remark has its newlines removed by RemoveNewlineSymbol and prints in
                // the remark font.
                duiZhangDanText.Append(printBlank());
                duiZhangDanText.Append(DanJu.getPrintLine("备注:" + RemoveNewlineSymbol(dr_orderInfo["OrderDesc"].ToString()), 0, selRemarkFontSize));
            }

            //温馨提示
            if ((showCalHYPrice && param.showHuiYuanJiaChaJia && (sumYuanTotal - sumHYMoney) > 0) || param.showYouHuiStatistics)
            {
                // The tip banner appears for positive member savings or for the
                // discount-eligibility summary, so it prints once even when both follow.
                duiZhangDanText.Append(printBlank());
                duiZhangDanText.Append(DanJu.getPrintLine("-----温馨提示-----", 1, 0));
            }

            if (param.showYouHuiStatistics)
            {
                // Dishes with MinZheKou below 100 count as eligible for discounts, and the rest as
                // not. MinZheKou is 0 when null in the queries that select it, so such dishes
                // count as eligible; for example, 100 counts as not eligible.
                decimal shouldTotal = 0;
                decimal noShouldTotal = 0;
                for (int i = 0; i < dt_orderZhuoTaiDish.Rows.Count; i++)
                {
                    int MinZheKou = Convert.ToInt32(dt_orderZhuoTaiDish.Rows[i]["MinZheKou"].ToString());
                    decimal dishtotalmoney = Convert.ToDecimal(dt_orderZhuoTaiDish.Rows[i]["DishTotalMoney"].ToString());
                    if (MinZheKou < 100)
                    {
                        shouldTotal += dishtotalmoney;
                    }
                    else
                    {
                        noShouldTotal += dishtotalmoney;
                    }
                }
                duiZhangDanText.Append(DanJu.getPrintLine("参与优惠金额:  " + fixLeftStringLength(Common.decimalMoneyFormatter(shouldTotal), 10, 0), 0, 1));
                duiZhangDanText.Append(DanJu.getPrintLine("不参与优惠金额:" + fixLeftStringLength(Common.decimalMoneyFormatter(noShouldTotal), 10, 0), 0, 1));
            }

            //打印邀请成为会员语句
            if (showCalHYPrice && param.showHuiYuanJiaChaJia && (sumYuanTotal - sumHYMoney) > 0)
                duiZhangDanText.Append(DanJu.getPrintLine("邀请您成为会员,本次可以节省" + Common.decimalMoneyFormatter(sumYuanTotal - sumHYMoney) + "元", 0, 1));

            // The welcome hook runs again with position "2" before the footer images.
            SetPositionWelcome(duiZhangDanText, "2");
            //打印二维码条形码
            if (param.showLogo && (param.showLogoPosition == "1" || object.Equals(param.showLogoPosition, null)))
                duiZhangDanText.Append(printPic("logo.png", 1));
            // The QR code image prints as a picture file, separate from the generated pay code
            // below.
            if (param.showQrcode)
                duiZhangDanText.Append(printPic("公众号.png", 1));
            // The pay-code type defaults to "0" when null; "0" encodes one page and any other
            // value a different pay page.
            if (param.showZTPayCode)
            {
                duiZhangDanText.Append(DanJu.getPrintLine("扫我付款", 1, 0));
                param.showZTPayCodeType = param.showZTPayCodeType == null ? "0" : param.showZTPayCodeType;
                if (param.showZTPayCodeType.Equals("0"))
                {
                    // The QR text joins WeiXinUrl, a page path and GroupID|…^StoreID|…^ZhuoTaiUID|
                    // pairs. The table ID comes from the first table row, or is empty when the
                    // order has no table rows.
                    duiZhangDanText.Append(printQrCode(Settings.WeiXinUrl + "/Stage/DishTransfer.html?GroupID|" + Common.getGroupID() + "^StoreID|" + Common.getStoreID() + "^ZhuoTaiUID|" + (dt_orderZhuoTai.Rows.Count > 0 ? dt_orderZhuoTai.Rows[0]["ZhuoTaiID"].ToString() : ""), 1));
                }
                else
                {
                    duiZhangDanText.Append(printQrCode(Settings.WeiXinUrl + "/Stage/OrderZhuoTaiPay.html?GroupID|" + Common.getGroupID() + "^StoreID|" + Common.getStoreID() + "^ZhuoTaiUID|" + (dt_orderZhuoTai.Rows.Count > 0 ? dt_orderZhuoTai.Rows[0]["ZhuoTaiID"].ToString() : ""), 1));
                }
            }

            // The extra picture prints only for takeaway orders and only when IsPrintSecureCard is
            // "1".
            if (isWaiMai && Common.getSystemConfig("IsPrintSecureCard", "0").Equals("1"))
                duiZhangDanText.Append(printPic( "80axk.bmp", 1));

            //打印次数
            int printCount = RememberPrintCount(2, orderid);
            // RememberPrintCount(2, orderid) runs above on every call that gets this far; only
            // showing the count depends on showPrintCount.
            if (param.showPrintCount)
            {
                duiZhangDanText.Append(DanJu.getPrintLine("第" + printCount.ToString() + "次打印", 1, 0));
            }
            // The cut-page command ends the output, and the whole builder is returned as one
            // string.
            duiZhangDanText.Append(printCutPage());

            return duiZhangDanText.ToString();
        }

        /// <summary>
        /// 打印对账单菜品信息
        /// </summary>
        /// <param name="dtOrderZhuoTaiDish">菜品表</param>
        /// <param name="duiZhangDanText">单据文本</param>
        /// <param name="isShowPriceForZheKou">是否显示会员价为折扣价</param>
        /// <param name="showCalHYPrice">显示计算出来的会员价</param>
        /// <returns>键："sumHYMoney"，"sumYuanTotal"，"sumWeiSongDan"</returns>
        private Dictionary<String,decimal> PrintDuiZhangDan80Dish(DataTable dtOrderZhuoTaiDish, StringBuilder duiZhangDanText, bool isShowPriceForZheKou, bool showCalHYPrice)
        {
            // Sums returned to generate: sumHYMoney totals member prices when computed,
            // sumYuanTotal totals DishTotalMoney, and sumWeiSongDan totals dishes whose status is
            // "0".
            decimal sumHYMoney = 0;//会员价合计，应叠加做法加价和小料加价
            decimal sumYuanTotal = 0; //原价合计,做折扣和优免依据,应叠加做法加价和小料加价，IF(原价==会员价,原价 = Min(会员价合计,折扣价合计))
            decimal sumWeiSongDan = 0; //未送单金额累加
            for (int i = 0; i < dtOrderZhuoTaiDish.Rows.Count; i++)
            {
                DataRow dr = dtOrderZhuoTaiDish.Rows[i];

                // Rows with a quantity of zero or less are skipped entirely: no line and no
                // totals. This also keeps the divisions by DishNum below from seeing zero.
                if (decimal.Parse(dr["DishNum"].ToString()) <= 0)
                    continue;

                //做法给会员价和原价的加价总和
                decimal dishzfmoney = getPeiCaiMoneyForDuiZhangDan(dr);

                // With showServiceFee on, a "服务费" row prints no dish line but still adds to the
                // totals, so the consumption total includes the fee that generate later splits
                // out.
                if (param.showServiceFee && "服务费".Equals(dr["DishName"].ToString().Trim()))
                {
                    sumYuanTotal += decimal.Parse(dr["DishTotalMoney"].ToString());//原价按折扣计算
                    //未送厨菜品计算
                    if (dr["DishStatusID"].ToString().Equals("0"))  sumWeiSongDan += decimal.Parse(dr["DishTotalMoney"].ToString());
                    // The non-short-circuit & gives the same result as && for these two bools;
                    // member money accumulates only when member prices were computed.
                    if (isShowPriceForZheKou & showCalHYPrice)
                    {
                        sumHYMoney += Convert.ToDecimal(dr["DishVIPPrice"].ToString()) * Convert.ToDecimal(dr["DishNum"].ToString()) + Convert.ToDecimal(dr["DishZuoFaMoney"].ToString()) + dishzfmoney; //会员价累加
                    }
                }
                else
                {
                    // Name prefixes stack as "↓(特)(套)Name": "(套)" for packages, "(特)" for special
                    // price, and "↓" for any positive DishZheKouMoney.
                    string cpname = (Common.convertToBool(dr["IsPackage"])) ? "(套)" + dr["DishName"].ToString().Trim() : dr["DishName"].ToString().Trim();
                    if (Common.convertToBool(dr["IsTeJia"])) cpname = "(特)" + cpname;
                    if (decimal.Parse(dr["DishZheKouMoney"].ToString()) > 0) cpname = "↓" + cpname;
                    // Cooking options and flavours go inline after the name only when they are not
                    // printed on their own add-on line.
                    if (!param.showZuoFaAddPrice)
                    {
                        if (!object.Equals(dr["ZuoFaNames"], null) && !string.IsNullOrEmpty(dr["ZuoFaNames"].ToString().Trim()) && param.showZuoFa)
                            cpname += "," + dr["ZuoFaNames"].ToString().Trim();
                        if (!object.Equals(dr["KouWeiNames"], null) && !string.IsNullOrEmpty(dr["KouWeiNames"].ToString().Trim()) && param.showKouWei)
                            cpname += "," + dr["KouWeiNames"].ToString().Trim();
                    }

                    //软件设置显示原价
                    decimal price = param.showYuanJia ? decimal.Parse(dr["SalePrice"].ToString()) : (decimal.Parse(dr["DishTotalMoney"].ToString()) / decimal.Parse(dr["DishNum"].ToString()));
                    //菜品打印
                    if (isShowPriceForZheKou)
                    {
                        // Member money adds DishVIPPrice × quantity + DishZuoFaMoney +
                        // dishzfmoney; for example 20 × 3 + 6 + 1 = 67.
                        if (showCalHYPrice)
                        {
                            sumHYMoney += Convert.ToDecimal(dr["DishVIPPrice"].ToString()) * Convert.ToDecimal(dr["DishNum"].ToString()) + Convert.ToDecimal(dr["DishZuoFaMoney"].ToString()) + dishzfmoney; //会员价累加
                        }

                        // The total-price layout shows the line total and then a member total; the
                        // other member layout shows the member unit price and then the line total.
                        if (param.showHuiYuanJiaZongJia)
                        {
                            // Names that fit 14 columns by getStrLength share the line with the
                            // figures; longer names print alone, with the figures on a following
                            // line under 14 spaces.
                            if (getStrLength(cpname, 1) <= 14)
                            {
                                // Columns are 14/8/6/7/7. The unit price is SalePrice with
                                // showYuanJia, otherwise DishTotalMoney / DishNum, e.g. 90 / 3 =
                                // 30. The last column is (DishVIPPrice + DishZuoFaMoney / DishNum
                                // + dishzfmoney) × DishNum, e.g. (20 + 2 + 1) × 3 = 69.
                                string lineOne = fixStringLength(cpname, 14, 0) +
                                    fixLeftStringLength(getUnitFormatter(decimal.Parse(dr["DishNum"].ToString()), dr["UnitName"].ToString()) + dr["UnitName"], 8, 0) +
                                    fixLeftStringLength(Common.decimalFormatter(price), 6, 0) +
                                    fixLeftStringLength(Common.decimalFormatter(decimal.Parse(dr["DishTotalMoney"].ToString())), 7, 0) +
                                fixLeftStringLength(Common.decimalFormatter((decimal.Parse(dr["DishVIPPrice"].ToString()) + decimal.Parse(dr["DishZuoFaMoney"].ToString()) / decimal.Parse(dr["DishNum"].ToString()) + dishzfmoney) * decimal.Parse(dr["DishNum"].ToString())), 7, 0);
                                duiZhangDanText.Append(DanJu.getPrintLine(lineOne, 0, Int32.Parse(param.selDishFont)));
                            }
                            else
                            {
                                // Long-name variant: the name goes on its own line, and the
                                // figures follow in the same columns behind a blank 14-wide name
                                // field.
                                duiZhangDanText.Append(DanJu.getPrintLine(cpname, 0, Int32.Parse(param.selDishFont)));
                                string lines = fixStringLength(" ", 14, 0) +
                                    fixLeftStringLength(getUnitFormatter(decimal.Parse(dr["DishNum"].ToString()), dr["UnitName"].ToString()) + dr["UnitName"], 8, 0) +
                                    fixLeftStringLength(Common.decimalFormatter(price), 6, 0) +
                                    fixLeftStringLength(Common.decimalFormatter(decimal.Parse(dr["DishTotalMoney"].ToString())), 7, 0) +
                                fixLeftStringLength(Common.decimalFormatter((decimal.Parse(dr["DishVIPPrice"].ToString()) + decimal.Parse(dr["DishZuoFaMoney"].ToString()) / decimal.Parse(dr["DishNum"].ToString()) + dishzfmoney) * decimal.Parse(dr["DishNum"].ToString())), 7, 0);
                                duiZhangDanText.Append(DanJu.getPrintLine(lines, 0, Int32.Parse(param.selDishFont)));
                            }
                        }
                        else
                        {
                            if (getStrLength(cpname, 1) <= 14)
                            {
                                // Per-unit member price column: DishVIPPrice + DishZuoFaMoney /
                                // DishNum + dishzfmoney, e.g. 20 + 6 / 3 + 1 = 23, followed by the
                                // line total.
                                string lineOne = fixStringLength(cpname, 14, 0) +
                                    fixLeftStringLength(getUnitFormatter(decimal.Parse(dr["DishNum"].ToString()), dr["UnitName"].ToString()) + dr["UnitName"], 8, 0) +
                                    fixLeftStringLength(Common.decimalFormatter(price), 6, 0) +
                                    fixLeftStringLength(Common.decimalFormatter(decimal.Parse(dr["DishVIPPrice"].ToString()) + decimal.Parse(dr["DishZuoFaMoney"].ToString()) / decimal.Parse(dr["DishNum"].ToString()) + dishzfmoney), 7, 0) +
                                fixLeftStringLength(Common.decimalFormatter(decimal.Parse(dr["DishTotalMoney"].ToString())), 7, 0);
                                duiZhangDanText.Append(DanJu.getPrintLine(lineOne, 0, Int32.Parse(param.selDishFont)));
                            }
                            else
                            {
                                duiZhangDanText.Append(DanJu.getPrintLine(cpname, 0, Int32.Parse(param.selDishFont)));
                                string lines = fixStringLength(" ", 14, 0) +
                                    fixLeftStringLength(getUnitFormatter(decimal.Parse(dr["DishNum"].ToString()), dr["UnitName"].ToString()) + dr["UnitName"], 8, 0) +
                                    fixLeftStringLength(Common.decimalFormatter(price), 6, 0) +
                                    fixLeftStringLength(Common.decimalFormatter(decimal.Parse(dr["DishVIPPrice"].ToString()) + decimal.Parse(dr["DishZuoFaMoney"].ToString()) / decimal.Parse(dr["DishNum"].ToString()) + dishzfmoney), 7, 0) +
                                fixLeftStringLength(Common.decimalFormatter(decimal.Parse(dr["DishTotalMoney"].ToString())), 7, 0);
                                duiZhangDanText.Append(DanJu.getPrintLine(lines, 0, Int32.Parse(param.selDishFont)));
                            }
                        }
                    }
                    else
                    {
                        // Without member prices the name column widens to 20 and the quantity
                        // column to 9, keeping the line at 42 characters.
                        if (getStrLength(cpname, 1) <= 20)
                        {
                            string lineOne = fixStringLength(cpname, 20, 0) +
                                fixLeftStringLength(getUnitFormatter(decimal.Parse(dr["DishNum"].ToString()), dr["UnitName"].ToString()) + dr["UnitName"], 9, 0) +
                                fixLeftStringLength(Common.decimalFormatter(price), 6, 0) +
                                fixLeftStringLength(Common.decimalFormatter(decimal.Parse(dr["DishTotalMoney"].ToString())), 7, 0);
                            duiZhangDanText.Append(DanJu.getPrintLine(lineOne, 0, Int32.Parse(param.selDishFont)));
                        }
                        else
                        {
                            duiZhangDanText.Append(DanJu.getPrintLine(cpname, 0, Int32.Parse(param.selDishFont)));
                            string lines = fixStringLength(" ", 20, 0) +
                                fixLeftStringLength(getUnitFormatter(decimal.Parse(dr["DishNum"].ToString()), dr["UnitName"].ToString()) + dr["UnitName"], 9, 0) +
                                fixLeftStringLength(Common.decimalFormatter(price), 6, 0) +
                                fixLeftStringLength(Common.decimalFormatter(decimal.Parse(dr["DishTotalMoney"].ToString())), 7, 0);
                            duiZhangDanText.Append(DanJu.getPrintLine(lines, 0, Int32.Parse(param.selDishFont)));
                        }
                    }

                    //加做法单价
                    if (param.showZuoFaAddPrice)
                    {
                        // The add-on line lists cooking options, then flavours, joined by a comma.
                        string cpzf = string.Empty;
                        if (!object.Equals(dr["ZuoFaNames"], null) && !string.IsNullOrEmpty(dr["ZuoFaNames"].ToString().Trim())) cpzf = dr["ZuoFaNames"].ToString().Trim();
                        if (!object.Equals(dr["KouWeiNames"], null) && !string.IsNullOrEmpty(dr["KouWeiNames"].ToString().Trim()))
                        {
                            if (string.IsNullOrEmpty(cpzf)) cpzf = dr["KouWeiNames"].ToString().Trim();
                            else cpzf += "," + dr["KouWeiNames"].ToString().Trim();
                        }

                        decimal jg = decimal.Parse(dr["DishZuoFaMoney"].ToString());
                        // It prints only when there are options and DishZuoFaMoney is non-zero. It
                        // is indented two spaces, padded to 28, then "+amount" right-aligned in
                        // 10, e.g. "+6".
                        if (!string.IsNullOrEmpty(cpzf) && jg != 0)
                        {
                            cpzf = "  " + cpzf;
                            if (getStrLength(cpzf, 1) <= 28)
                            {
                                string lineTwo = fixStringLength(cpzf, 28, 0) + fixLeftStringLength("+" + Common.decimalFormatter(jg), 10, 0);
                                duiZhangDanText.Append(DanJu.getPrintLine(lineTwo, 0, Int32.Parse(param.selDishFont)));
                            }
                            else
                            {
                                duiZhangDanText.Append(DanJu.getPrintLine(cpzf, 0, Int32.Parse(param.selDishFont)));
                                string lines = fixStringLength(" ", 28, 0) + fixLeftStringLength("+" + Common.decimalFormatter(jg), 10, 0);
                                duiZhangDanText.Append(DanJu.getPrintLine(lines, 0, Int32.Parse(param.selDishFont)));
                            }
                        }
                    }

                    // The dish's base Memo prints under the dish only when isHandleDishData is
                    // true.
                    if (isHandleDishData() && !object.Equals(null, dr["Memo"]) && !string.IsNullOrEmpty(dr["Memo"].ToString().Trim())) duiZhangDanText.Append(DanJu.getPrintLine(dr["Memo"].ToString(), 0, 0));//打印菜品备注

                    //打印加菜配菜信息
                    string dishMemo6 = "";
                    // Memo6 is a comma list with empty entries dropped; each entry prints as its
                    // own "(配)" line.
                    if (!object.Equals(dr["Memo6"], null) && !string.IsNullOrEmpty(dr["Memo6"].ToString().Trim())) dishMemo6 = dr["Memo6"].ToString().Trim();
                    if (!string.IsNullOrEmpty(dishMemo6))
                    {
                        string[] ms6 = dishMemo6.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string rt in ms6)
                        {
                            duiZhangDanText.Append(DanJu.getPrintLine("(配)" + rt, 0, Int32.Parse(param.selDishFont)));
                        }
                    }



                    // Totals are added after printing; only status "0" rows add to the unsent
                    // amount.
                    sumYuanTotal += decimal.Parse(dr["DishTotalMoney"].ToString());//原价按折扣计算
                    //未送厨菜品计算
                    if (dr["DishStatusID"].ToString().Equals("0"))  sumWeiSongDan += decimal.Parse(dr["DishTotalMoney"].ToString());

                    //对账单套菜给子菜信息
                    if (param.showTaoCanDish && Common.convertToBool(dr["IsPackage"]))
                    {
                        // Package children sort by type print order, unless lines are unmerged and
                        // selDishDisplay is "0"; then they follow the order's display order and
                        // add time.
                        string sqlOrderPackageDishDetail = "  ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                        if (!param.showMergeSameDishPrint && param.selDishDisplay.Equals("0"))
                        {
                            sqlOrderPackageDishDetail = "   ORDER BY OrderPackageDishDetail.DishDisplayOrder,OrderPackageDishDetail.AddTime  ";
                        }
                        // Children are queried per package row using its real UID, which both main
                        // queries keep for package rows.
                        string sqlOrderPackageDishDetailChild = "SELECT OrderPackageDishDetail.*,BaseDish.Memo" +
                                                            " FROM OrderPackageDishDetail" +
                                                            " INNER JOIN BaseDish ON BaseDish.UID = OrderPackageDishDetail.DishID " +
                                                            " inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID " +
                                                            " WHERE OrderPackageDishDetail.OrderZhuoTaiDishID = '" + escapeSqlValue(Convert.ToString(dr["UID"])) + "' " + sqlOrderPackageDishDetail;

                        DataTable dtOrderPackageDishDetail = executeQuery(sqlOrderPackageDishDetailChild, null);
                        for (int j = 0; j < dtOrderPackageDishDetail.Rows.Count; j++)
                        {
                            DataRow drDetail = dtOrderPackageDishDetail.Rows[j];
                            // By default the child's own DishNum is shown. With showTaoCanDishNum
                            // it becomes package quantity × (gift + child quantity) − TuiCaiSum,
                            // e.g. 2 × (1 + 1) − 1 = 3. When the product is 0 it shows TuiCaiSum
                            // itself.
                            decimal cz_Num = decimal.Parse(drDetail["DishNum"].ToString());
                            if (param.showTaoCanDishNum)
                            {
                                decimal tccz_Back = (object.Equals(drDetail["TuiCaiSum"], null) || Convert.IsDBNull(drDetail["TuiCaiSum"])) ? 0 : Convert.ToDecimal(drDetail["TuiCaiSum"].ToString());
                                cz_Num = decimal.Parse(dr["DishNum"].ToString()) * (decimal.Parse(drDetail["DishZengSongNum"].ToString()) + cz_Num);
                                cz_Num = cz_Num == 0 ? tccz_Back : (cz_Num - tccz_Back);
                            }

                            //打印子菜信息、
                            if (getStrLength("*" + drDetail["DishName"].ToString().Trim()) <= 26)
                                duiZhangDanText.Append(DanJu.getPrintLine(fixStringLength("*" + drDetail["DishName"].ToString().Trim(), 26) +
                                    fixLeftStringLength(getUnitFormatter(cz_Num, drDetail["UnitName"].ToString()) + drDetail["UnitName"], 9, 0), 0, Int32.Parse(param.selDishFont)));
                            else
                            {
                                duiZhangDanText.Append(DanJu.getPrintLine("*" + drDetail["DishName"].ToString().Trim(), 0, Int32.Parse(param.selDishFont)));
                                duiZhangDanText.Append(DanJu.getPrintLine(fixStringLength("*", 26) +
                                    fixLeftStringLength(getUnitFormatter(cz_Num, drDetail["UnitName"].ToString()) + drDetail["UnitName"], 9, 0), 0, Int32.Parse(param.selDishFont)));
                            }
                            // Child memos also need isHandleDishData; they are trimmed before
                            // printing.
                            if (isHandleDishData() && !object.Equals(null, drDetail["Memo"]) && !string.IsNullOrEmpty(drDetail["Memo"].ToString().Trim())) duiZhangDanText.Append(DanJu.getPrintLine(drDetail["Memo"].ToString().Trim(), 0, 0));//对账单打印套菜信息备注
                        }
                    }
                }
            }
            // All three keys are always added, because generate reads them with the indexer and a
            // missing key would throw.
            Dictionary<String, decimal> CPZEmoney = new Dictionary<string, decimal>();
            CPZEmoney.Add("sumHYMoney",sumHYMoney);
            CPZEmoney.Add("sumYuanTotal", sumYuanTotal);
            CPZEmoney.Add("sumWeiSongDan", sumWeiSongDan);
            return CPZEmoney;
        }

        /// <summary>
        /// 打印配菜对账单菜品信息
        /// </summary>
        /// <param name="dtOrderZhuoTaiDish">菜品表</param>
        /// <param name="duiZhangDanText">单据文本</param>
        /// <param name="isShowPriceForZheKou">是否显示会员价为折扣价</param>
        /// <param name="showCalHYPrice">显示计算出来的会员价</param>
        /// <param name="orderid">订单ID</param>
        /// <returns>键："sumHYMoney"，"sumYuanTotal"，"sumWeiSongDan"</returns>
        private Dictionary<String, decimal> PrintDuiZhangDan80DishForPeiCai(DataTable dtOrderZhuoTaiDish, StringBuilder duiZhangDanText, bool isShowPriceForZheKou, bool showCalHYPrice, string orderid)
        {
            // Escaped once for the three order-scoped queries this printer runs on each call.
            string sqlOrderId = escapeSqlValue(orderid);

            //获取配菜
            string sqlOrderPeiCai = "SELECT * FROM OrderZhuoTaiDish WHERE IFNULL(ParentID,'')!= '' and OrderID='" + sqlOrderId + "' ";
            // All side-dish rows (non-empty ParentID) for the order are loaded once, then matched
            // to each main line by ParentID.
            DataTable dtOrderPeiCai = executeQuery(sqlOrderPeiCai, null);

            //获取套餐子菜
            string sqlOrderPackageDishDetailChild = "  ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
            // Package-child ordering follows the same rule as in PrintDuiZhangDan80Dish.
            if (!param.showMergeSameDishPrint && param.selDishDisplay.Equals("0"))
            {
                sqlOrderPackageDishDetailChild = "   ORDER BY OrderPackageDishDetail.DishDisplayOrder,OrderPackageDishDetail.AddTime  ";
            }
            // Loads top-level package children with DishStatusID 1 for the whole order; each
            // package line picks its own children by OrderZhuoTaiDishID.
            string sqlOrderPackageDishDetail = "SELECT OrderPackageDishDetail.*, BaseDish.Memo" +
                                                " FROM OrderPackageDishDetail" +
                                                " INNER JOIN BaseDish on BaseDish.UID=OrderPackageDishDetail.DishID " +
                                                " inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID" +
                                                " WHERE OrderPackageDishDetail.DishStatusID = 1 AND OrderPackageDishDetail.OrderID='" + sqlOrderId + "'" +
                                                " AND IFNULL(OrderPackageDishDetail.ParentID,'') = ''" + sqlOrderPackageDishDetailChild;
            DataTable dtOrderPackageDishDetail = executeQuery(sqlOrderPackageDishDetail, null);

            // Loads nested children of package details by AddTime; they print only under details
            // whose Memo6 is non-empty.
            String sqlOrderPackageDishDetailForSonInfo = "SELECT * FROM OrderPackageDishDetail WHERE IFNULL(ParentID,'')!= '' and OrderID='" + sqlOrderId + "' order by AddTime asc ";
            DataTable dtOrderPackageDishDetailForSonInfo = executeQuery(sqlOrderPackageDishDetailForSonInfo, null); 

            decimal sumHYMoney = 0;//会员价合计，应叠加做法加价和小料加价
            decimal sumYuanTotal = 0; //原价合计,做折扣和优免依据,应叠加做法加价和小料加价，IF(原价==会员价,原价 = Min(会员价合计,折扣价合计))
            decimal sumWeiSongDan = 0; //未送单金额累加
            for (int i = 0; i < dtOrderZhuoTaiDish.Rows.Count; i++)
            {
                DataRow dr = dtOrderZhuoTaiDish.Rows[i];

                // Lines with a quantity of zero or less are skipped, as in the normal printer.
                if (decimal.Parse(dr["DishNum"].ToString()) <= 0)
                    continue;

                //做法给会员价和原价的加价总和
                decimal dishzfmoney = getPeiCaiMoneyForDuiZhangDan(dr);

                // A "服务费" line prints nothing but is counted, matching the normal printer.
                if (param.showServiceFee && "服务费".Equals(dr["DishName"].ToString().Trim()))
                {
                    sumYuanTotal += decimal.Parse(dr["DishTotalMoney"].ToString());//原价按折扣计算
                    //未送厨菜品计算
                    if (dr["DishStatusID"].ToString().Equals("0"))  sumWeiSongDan += decimal.Parse(dr["DishTotalMoney"].ToString());
                    if (isShowPriceForZheKou & showCalHYPrice)
                    {
                        sumHYMoney += Convert.ToDecimal(dr["DishVIPPrice"].ToString()) * Convert.ToDecimal(dr["DishNum"].ToString()) + Convert.ToDecimal(dr["DishZuoFaMoney"].ToString()) + dishzfmoney; //会员价累加
                    }
                }
                else
                {
                    // Prefixes match the normal printer, but options and flavours always go inline
                    // here, with no separate add-on line.
                    string cpname = (Common.convertToBool(dr["IsPackage"])) ? "(套)" + dr["DishName"].ToString().Trim() : dr["DishName"].ToString().Trim();
                    if (Common.convertToBool(dr["IsTeJia"])) cpname = "(特)" + cpname; if (decimal.Parse(dr["DishZheKouMoney"].ToString()) > 0) cpname = "↓" + cpname;
                    if (!object.Equals(dr["ZuoFaNames"], null) && !string.IsNullOrEmpty(dr["ZuoFaNames"].ToString().Trim()) && param.showZuoFa) cpname += "," + dr["ZuoFaNames"].ToString().Trim();
                    if (!object.Equals(dr["KouWeiNames"], null) && !string.IsNullOrEmpty(dr["KouWeiNames"].ToString().Trim()) && param.showKouWei) cpname += "," + dr["KouWeiNames"].ToString().Trim();

                    //软件设置显示原价
                    decimal price = param.showYuanJia ? decimal.Parse(dr["SalePrice"].ToString()) : (decimal.Parse(dr["DishTotalMoney"].ToString()) / decimal.Parse(dr["DishNum"].ToString()));
                    //菜品打印
                    if (isShowPriceForZheKou & showCalHYPrice)
                    {
                        // Member money accumulates only when member prices were computed; the
                        // totals are updated before the line prints here.
                        sumHYMoney += Convert.ToDecimal(dr["DishVIPPrice"].ToString()) * Convert.ToDecimal(dr["DishNum"].ToString()) + Convert.ToDecimal(dr["DishZuoFaMoney"].ToString()) + dishzfmoney; //会员价累加
                    }
                    sumYuanTotal += decimal.Parse(dr["DishTotalMoney"].ToString());//原价按折扣计算
                    //未送厨菜品计算
                    if (dr["DishStatusID"].ToString().Equals("0"))  sumWeiSongDan += decimal.Parse(dr["DishTotalMoney"].ToString());

                    // Side-dish totals are subtracted from the main line's shown money, so the
                    // main line shows only its own share.
                    decimal tcczDishHyTotalMoney = 0;
                    decimal tcczDishPaidTotalMoney = 0;

                    //判断配菜
                    DataRow[] peicaiphc = dtOrderPeiCai.Select("ParentID='" + dr["UID"].ToString().Trim() + "'");
                    // Side-dish lines are buffered because the main line needs the totals this
                    // loop builds. The buffer is appended after the main line and its memo.
                    StringBuilder peiCaiText = new StringBuilder();
                    for (int peicaiphcidx = 0; peicaiphcidx < peicaiphc.Count<DataRow>(); peicaiphcidx++)
                    {
                        DataRow peicaiphcRow = peicaiphc[peicaiphcidx];
                        decimal dh_ori_price = Convert.ToDecimal(peicaiphcRow["DishPrice"]);
                        decimal dh_vip_price = Convert.ToDecimal(peicaiphcRow["DishVIPPrice"]);
                        decimal dh_Num = Convert.ToDecimal(peicaiphcRow["DishNum"]);

                        // Below 100 the side dish's own price is used, otherwise its VIP price.
                        // For example, price 5, quantity 2, parent quantity 3 and ZheKouParam 80
                        // give a shown total of 30 and a paid amount of 5 × 2 × 3 × 0.8 = 24.
                        decimal dh_String = (Convert.ToDecimal(dr["ZheKouParam"]) < 100) ? dh_ori_price : dh_vip_price;
                        decimal dishhytotalprice1 = (dh_ori_price * dh_Num) * Convert.ToDecimal(dr["DishNum"]);
                        decimal dishpaidtotalmoney1 = (dh_String * dh_Num) * Convert.ToDecimal(dr["DishNum"]) * (Convert.ToDecimal(dr["ZheKouParam"]) / 100);

                        tcczDishHyTotalMoney += dishhytotalprice1;
                        tcczDishPaidTotalMoney += dishpaidtotalmoney1;

                        string dh_name1 = "(配)" + peicaiphcRow["DishName"].ToString();

                        string lineOneSon2 = "";

                        // The layout choice reads param.showHuiYuanJia rather than the flags
                        // passed in, and matches the header chosen in generate.
                        if (param.showHuiYuanJia && param.showHuiYuanJiaZongJia)
                        {
                            if (getStrLength(dh_name1, 1) <= 14)
                            {
                                // The quantity column is side-dish quantity × parent quantity,
                                // e.g. 2 × 3 = 6, with the unit from the side-dish row.
                                lineOneSon2 = fixStringLength(dh_name1, 14, 0) +
                                            fixLeftStringLength(getUnitFormatter(decimal.Parse(peicaiphcRow["DishNum"].ToString()) * decimal.Parse(dr["DishNum"].ToString()), peicaiphcRow["UnitName"].ToString()) + peicaiphcRow["UnitName"], 8, 0) +
                                            fixLeftStringLength(Common.decimalFormatter(dh_ori_price), 6, 0) +
                                            fixLeftStringLength(Common.decimalFormatter(dishhytotalprice1), 7, 0) +
                                            fixLeftStringLength(Common.decimalFormatter(dishpaidtotalmoney1), 7, 0);

                                peiCaiText.Append(DanJu.getPrintLine(lineOneSon2, 0, Int32.Parse(param.selDishFont)));
                            }
                            else
                            {
                                peiCaiText.Append(DanJu.getPrintLine(dh_name1, 0, Int32.Parse(param.selDishFont)));

                                lineOneSon2 = fixStringLength(" ", 14, 0) +
                                            fixLeftStringLength(getUnitFormatter(decimal.Parse(peicaiphcRow["DishNum"].ToString()) * decimal.Parse(dr["DishNum"].ToString()), peicaiphcRow["UnitName"].ToString()) + peicaiphcRow["UnitName"], 8, 0) +
                                            fixLeftStringLength(Common.decimalFormatter(dh_ori_price), 6, 0) +
                                            fixLeftStringLength(Common.decimalFormatter(dishhytotalprice1), 7, 0) +
                                            fixLeftStringLength(Common.decimalFormatter(dishpaidtotalmoney1), 7, 0);

                                peiCaiText.Append(DanJu.getPrintLine(lineOneSon2, 0, Int32.Parse(param.selDishFont)));
                            }
                        }
                        else
                        {
                            if (getStrLength(dh_name1, 1) <= 20)
                            {
                                lineOneSon2 = fixStringLength(dh_name1, 20, 0) +
                                            fixLeftStringLength(getUnitFormatter(decimal.Parse(peicaiphcRow["DishNum"].ToString()) * decimal.Parse(dr["DishNum"].ToString()), peicaiphcRow["UnitName"].ToString()) + peicaiphcRow["UnitName"], 9, 0) +
                                            fixLeftStringLength(Common.decimalFormatter(dh_ori_price), 6, 0) +
                                            fixLeftStringLength(Common.decimalFormatter(dishhytotalprice1), 7, 0);

                                peiCaiText.Append(DanJu.getPrintLine(lineOneSon2, 0, Int32.Parse(param.selDishFont)));
                            }
                            else
                            {
                                peiCaiText.Append(DanJu.getPrintLine(dh_name1, 0, Int32.Parse(param.selDishFont)));

                                lineOneSon2 = fixStringLength(" ", 20, 0) +
                                            fixLeftStringLength(getUnitFormatter(decimal.Parse(peicaiphcRow["DishNum"].ToString()) * decimal.Parse(dr["DishNum"].ToString()), peicaiphcRow["UnitName"].ToString()) + peicaiphcRow["UnitName"], 9, 0) +
                                            fixLeftStringLength(Common.decimalFormatter(dh_ori_price), 6, 0) +
                                            fixLeftStringLength(Common.decimalFormatter(dishhytotalprice1), 7, 0);

                                peiCaiText.Append(DanJu.getPrintLine(lineOneSon2, 0, Int32.Parse(param.selDishFont)));
                            }
                        }
                    }

                    // The main line shows DishPrice, DishTotalMoney minus side-dish totals (e.g.
                    // 120 − 30 = 90), and, in the total-price layout, DishPaidMoney minus
                    // side-dish paid (e.g. 100 − 24 = 76).
                    if (param.showHuiYuanJia && param.showHuiYuanJiaZongJia)
                    {
                        if (getStrLength(cpname, 1) <= 14)
                        {
                            string lineOne = fixStringLength(cpname, 14, 0) +
                                fixLeftStringLength(getUnitFormatter(decimal.Parse(dr["DishNum"].ToString()), dr["UnitName"].ToString()) + dr["UnitName"], 8, 0) +
                                fixLeftStringLength(Common.decimalFormatter(decimal.Parse(dr["DishPrice"].ToString())), 6, 0) +
                                fixLeftStringLength(Common.decimalFormatter(decimal.Parse(dr["DishTotalMoney"].ToString()) - tcczDishHyTotalMoney), 7, 0) +
                                fixLeftStringLength(Common.decimalFormatter(decimal.Parse(dr["DishPaidMoney"].ToString()) - tcczDishPaidTotalMoney), 7, 0);
                            duiZhangDanText.Append(DanJu.getPrintLine(lineOne, 0, Int32.Parse(param.selDishFont)));
                        }
                        else
                        {
                            duiZhangDanText.Append(DanJu.getPrintLine(cpname, 0, Int32.Parse(param.selDishFont)));
                            string lines = fixStringLength(" ", 14, 0) +
                                fixLeftStringLength(getUnitFormatter(decimal.Parse(dr["DishNum"].ToString()), dr["UnitName"].ToString()) + dr["UnitName"], 8, 0) +
                                fixLeftStringLength(Common.decimalFormatter(decimal.Parse(dr["DishPrice"].ToString())), 6, 0) +
                                fixLeftStringLength(Common.decimalFormatter(decimal.Parse(dr["DishTotalMoney"].ToString()) - tcczDishHyTotalMoney), 7, 0) +
                                fixLeftStringLength(Common.decimalFormatter(decimal.Parse(dr["DishPaidMoney"].ToString()) - tcczDishPaidTotalMoney), 7, 0);
                            duiZhangDanText.Append(DanJu.getPrintLine(lines, 0, Int32.Parse(param.selDishFont)));
                        }
                    }
                    else
                    {
                        if (getStrLength(cpname, 1) <= 20)
                        {
                            string lineOne = fixStringLength(cpname, 20, 0) +
                                fixLeftStringLength(getUnitFormatter(decimal.Parse(dr["DishNum"].ToString()), dr["UnitName"].ToString()) + dr["UnitName"], 9, 0) +
                                fixLeftStringLength(Common.decimalFormatter(decimal.Parse(dr["DishPrice"].ToString())), 6, 0) +
                                fixLeftStringLength(Common.decimalFormatter(decimal.Parse(dr["DishTotalMoney"].ToString()) - tcczDishHyTotalMoney), 7, 0);
                            duiZhangDanText.Append(DanJu.getPrintLine(lineOne, 0, Int32.Parse(param.selDishFont)));
                        }
                        else
                        {
                            duiZhangDanText.Append(DanJu.getPrintLine(cpname, 0, Int32.Parse(param.selDishFont)));
                            string lines = fixStringLength(" ", 20, 0) +
                                fixLeftStringLength(getUnitFormatter(decimal.Parse(dr["DishNum"].ToString()), dr["UnitName"].ToString()) + dr["UnitName"], 9, 0) +
                                fixLeftStringLength(Common.decimalFormatter(decimal.Parse(dr["DishPrice"].ToString())), 6, 0) +
                                fixLeftStringLength(Common.decimalFormatter(decimal.Parse(dr["DishTotalMoney"].ToString()) - tcczDishHyTotalMoney), 7, 0);
                            duiZhangDanText.Append(DanJu.getPrintLine(lines, 0, Int32.Parse(param.selDishFont)));
                        }
                    }


                    // The main dish memo prints between the main line and its buffered side-dish
                    // lines.
                    if (isHandleDishData() && !object.Equals(null, dr["Memo"]) && !string.IsNullOrEmpty(dr["Memo"].ToString().Trim())) duiZhangDanText.Append(DanJu.getPrintLine(dr["Memo"].ToString(), 0, 0));//打印菜品备注

                    //打印配菜信息
                    if (!string.IsNullOrEmpty(peiCaiText.ToString()))
                    {
                        // The side-dish buffer is appended only when at least one side-dish line
                        // was produced.
                        duiZhangDanText.Append(peiCaiText);
                    }

                    //对账单套菜给子菜信息
                    if (param.showTaoCanDish && Common.convertToBool(dr["IsPackage"]))
                    {
                        // Package children come from the preloaded table, matched by this line's
                        // UID instead of a query per package.
                        DataRow[] drs = dtOrderPackageDishDetail.Select("OrderZhuoTaiDishID='" + dr["UID"].ToString() + "'");

                        for (int j = 0; j < drs.Count(); j++)
                        {
                            DataRow drDetail = drs[j];

                            decimal cz_Num = decimal.Parse(drDetail["DishNum"].ToString());


                            if (param.showTaoCanDishNum)
                            {
                                // Child quantity follows the same rule as the normal printer, e.g.
                                // 2 × (0 + 1) − 0 = 2.
                                decimal tccz_Back = (object.Equals(drDetail["TuiCaiSum"], null) || Convert.IsDBNull(drDetail["TuiCaiSum"])) ? 0 : Convert.ToDecimal(drDetail["TuiCaiSum"].ToString());
                                cz_Num = decimal.Parse(dr["DishNum"].ToString()) * (decimal.Parse(drDetail["DishZengSongNum"].ToString()) + cz_Num);
                                cz_Num = cz_Num == 0 ? tccz_Back : (cz_Num - tccz_Back);
                            }

                            //打印子菜信息、
                            if (getStrLength(drDetail["DishName"].ToString().Trim()) <= 26)
                                duiZhangDanText.Append(DanJu.getPrintLine(fixStringLength("*" + drDetail["DishName"].ToString().Trim(), 26) +
                                        fixLeftStringLength(getUnitFormatter(cz_Num, drDetail["UnitName"].ToString()) + drDetail["UnitName"], 9, 0), 0, Int32.Parse(param.selDishFont)));

                            else
                            {
                                // The long-name line uses the one-argument getPrintLine overload,
                                // so the dish font is not passed for it.
                                duiZhangDanText.Append(DanJu.getPrintLine("*" + drDetail["DishName"].ToString().Trim()));
                                duiZhangDanText.Append(DanJu.getPrintLine(fixStringLength(" ", 26) +
                                fixLeftStringLength(getUnitFormatter(cz_Num, drDetail["UnitName"].ToString()) + drDetail["UnitName"], 9, 0), 0, Int32.Parse(param.selDishFont)));
                            }

                            if (isHandleDishData() && !object.Equals(null, drDetail["Memo"]) && !string.IsNullOrEmpty(drDetail["Memo"].ToString().Trim())) duiZhangDanText.Append(DanJu.getPrintLine(drDetail["Memo"].ToString(), 0, 0));//对账单打印套菜信息备注

                            // Nested children print only when the package child has Memo6. They
                            // are matched by ParentID equal to the child's UID, with quantity =
                            // line × child × nested, e.g. 2 × 1 × 3 = 6.
                            string TaoCanChild_Memo6 = "";
                            if (!object.Equals(drDetail["Memo6"], null) && !string.IsNullOrEmpty(drDetail["Memo6"].ToString().Trim())) TaoCanChild_Memo6 = drDetail["Memo6"].ToString().Trim();
                            if (!string.IsNullOrEmpty(TaoCanChild_Memo6))
                            {
                                DataRow[] drs1 = dtOrderPackageDishDetailForSonInfo.Select("ParentID='" + drDetail["UID"].ToString().Trim() + "'");

                                for (int k = 0; k < drs1.Count(); k++)
                                {
                                    DataRow pddsonRow = drs1[k];

                                    string pddson_name1 = " (配)" + pddsonRow["DishName"].ToString();

                                    decimal cz_Num1 = System.Convert.ToDecimal(dr["DishNum"].ToString()) * System.Convert.ToDecimal(drDetail["DishNum"].ToString()) * System.Convert.ToDecimal(pddsonRow["DishNum"].ToString());

                                    // A nested name over 26 columns prints on its own line after
                                    // "*", with the quantity under 26 spaces.
                                    if (getStrLength(pddson_name1) > 26)
                                    {
                                        duiZhangDanText.Append(DanJu.getPrintLine("*" + pddson_name1));
                                        duiZhangDanText.Append(DanJu.getPrintLine(fixStringLength(" ", 26) +
                                        fixLeftStringLength(getUnitFormatter(cz_Num1, pddsonRow["UnitName"].ToString()) + pddsonRow["UnitName"], 9, 0), 0, Int32.Parse(param.selDishFont)));

                                    }
                                    else
                                    {
                                         duiZhangDanText.Append(DanJu.getPrintLine(fixStringLength("*" + pddsonRow["DishName"].ToString().Trim(), 26) +
                                        fixLeftStringLength(getUnitFormatter(cz_Num1, pddsonRow["UnitName"].ToString()) + pddsonRow["UnitName"], 9, 0), 0, Int32.Parse(param.selDishFont)));
                                         
                                    }


                                }
                            }
                        }
                    }
                }

            }

            // Same three keys as the normal printer, so generate can treat both results alike.
            Dictionary<String, decimal> CPZEmoney = new Dictionary<string, decimal>();
            CPZEmoney.Add("sumHYMoney", sumHYMoney);
            CPZEmoney.Add("sumYuanTotal", sumYuanTotal);
            CPZEmoney.Add("sumWeiSongDan", sumWeiSongDan);
            return CPZEmoney;

        }

        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string escapeSqlValue(string value)
        {
            // Doubles every single quote so the value fits inside a quoted SQL literal, e.g. a'b
            // becomes a''b; null is returned unchanged.
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
