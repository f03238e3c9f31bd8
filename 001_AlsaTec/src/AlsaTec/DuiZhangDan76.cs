/*
 * Builds the printable text of an 80 mm account statement for one order and returns it as one
 * string, or an empty string when the order does not exist. generate loads the order, its tables,
 * dish rows, discounts, settlements, optional statistics and the current user through SQL built
 * from the escaped order id. It then appends sections in a fixed order: logo and title, header,
 * dish lines, returns and gifts, totals, discounts, statistics, payments, amounts due, remark,
 * tips, codes, print count and cut. Dish lines come from PrintDuiZhangDan76Dish, called once for
 * all rows or once per dish type, and its three returned sums feed the totals and tips. Print
 * options live in the inherited param object, which generate first fills with defaults and in
 * places writes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AlsaTec
{
    /// <summary>
    /// Statement layout for 80 mm paper that overrides where its print settings come from and how
    /// the text is generated, using executeQuery, param and the print helpers it does not define
    /// itself.
    /// </summary>
    public class DuiZhangDan76 : DuiZhangDan
    {
        /// <summary>
        /// Both constructors mark the paper type as 80 mm; this one is used without a database
        /// command, the other hands cmd to the DuiZhangDan constructor first.
        /// </summary>
        public DuiZhangDan76()
        {
            this.paperType = E_PaperType.八十毫米;
        }

        public DuiZhangDan76(IDbCommand cmd)
            : base(cmd)
        {
            this.paperType = E_PaperType.八十毫米;
        }

        #region 返回一个打印参数
        /// <summary>
        /// Returns the settings string stored under DuiZhangDan80, or an empty string when none is
        /// stored.
        /// </summary>
        protected override string getDanJuParam()
        {
            return Common.getSystemConfig("DuiZhangDan80", "");
        }
        #endregion

        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        private static string escapeSqlValue(string value)
        {
            // Doubles every single quote so the value can sit inside a quoted SQL literal, e.g.
            // ab'c becomes ab''c. A null stays null, and concatenating null into the query strings
            // below yields an empty literal.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 生成文本
        /// </summary >
        public override string generate(string orderid, bool isWeiXin, bool isWaiMai)
        {
            //设置打印默认参数，容错处理
            param.showDishTypeName = !object.Equals(param.showDishTypeName, null) && param.showDishTypeName;
            // Unset options get defaults before anything is printed: the delivery title font falls
            // back to "0" so the later Convert.ToInt32 calls have text to convert, coupon type
            // display defaults to on, and the other flags on these lines default to off.
            param.selWMTitleFont = object.Equals(param.selWMTitleFont, null) ? "0" : param.selWMTitleFont;
            param.showYHQType = object.Equals(param.showYHQType, null) || (param.showYHQType);
            param.showYuanJia = !object.Equals(param.showYuanJia, null) && param.showYuanJia;
            param.showZuoFaAddPrice = !object.Equals(param.showZuoFaAddPrice, null) && param.showZuoFaAddPrice;
            param.showRemark = !object.Equals(param.showRemark, null) && param.showRemark;

            // The remark font index is taken once here and used only for the remark line near the
            // end; an unset value gives index 0.
            int remarkfontIndex = object.Equals(null, param.selRemarkFont) ? 0 : Convert.ToInt32(param.selRemarkFont);
            param.showHuiYuanJiaChaJia = !object.Equals(param.showHuiYuanJiaChaJia, null) && param.showHuiYuanJiaChaJia;
            param.showHuiYuanJiaZongJia = !object.Equals(param.showHuiYuanJiaZongJia, null) && param.showHuiYuanJiaZongJia;
            param.showYouHuiStatistics = !object.Equals(param.showYouHuiStatistics, null) && param.showYouHuiStatistics;
            param.showConsumptionTotalAddZSMoney = !object.Equals(param.showConsumptionTotalAddZSMoney, null) && param.showConsumptionTotalAddZSMoney;
            param.showServiceFee = !object.Equals(param.showServiceFee, null) && param.showServiceFee;


            // 订单信息OrderInfo
            string sql1 = "SELECT * FROM OrderInfo WHERE UID='" + escapeSqlValue(orderid) + "'";
            // 桌台列表
            string sql2 = "SELECT * FROM OrderZhuoTai WHERE OrderID='" + escapeSqlValue(orderid) + "'";
            // 菜品信息OrderZhuoTaiDish
            string sql3 = string.Empty;

            //是否打印合并相同菜品
            if (!param.showMergeSameDishPrint)
            {
                // Without merging, each top-level dish row prints as stored. Display mode "0"
                // orders by the row's display order and add time; any other value orders by the
                // dish type's print order and the dish's display order. This order also decides
                // which dish type is met first when dishes are grouped by type later.
                string dishSql=" ";
                if(param.selDishDisplay.Equals("0"))
                dishSql=" t.DishDisplayOrder,t.AddTime ";
                else
                    dishSql=" BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                // Both halves of the union keep only rows with an empty ParentID. Non-package rows
                // get the UID '-1' while package rows keep their real UID, which
                // PrintDuiZhangDan76Dish needs to look up package contents. A missing MinZheKou
                // becomes 0 so the discount statistics always read a number.
                sql3 = @"select t.*,BaseDish.Memo,BaseDishType.TypeName,BaseDish.DisplayOrder,BaseDish.SalePrice,IFNULL(BaseDish.MinZheKou,0) as MinZheKou from (SELECT '-1' AS UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishZuoFaMoney,DishTotalMoney DishTotalMoney,DishNum DishNum,DishTuiCaiNum DishTuiCaiNum,DishZengSongNum DishZengSongNum,DishZheKouMoney DishZheKouMoney,DishPaidMoney DishPaidMoney,IsPackage,DishStatusID,DishTypeID,IsTeJia,DishDisplayOrder,AddTime,Memo6  FROM OrderZhuoTaiDish  WHERE OrderID='" + escapeSqlValue(orderid) + @"' AND IsPackage <> 1
    AND IFNULL(ParentID,'')= '' 
UNION ALL 
SELECT UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishZuoFaMoney,DishTotalMoney,DishNum,DishTuiCaiNum,DishZengSongNum,DishZheKouMoney,DishPaidMoney,IsPackage,DishStatusID,DishTypeID,IsTeJia,DishDisplayOrder,AddTime,Memo6 FROM OrderZhuoTaiDish WHERE OrderID='" + escapeSqlValue(orderid) + @"' AND IsPackage = 1
    AND IFNULL(ParentID,'')= '')  as t INNER JOIN BaseDish ON BaseDish.UID = t.DishID INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID ORDER BY " + dishSql;

            }
            else
            {
                // Merging sums quantities and money over rows that share dish, name, options,
                // flavours, prices, unit, status, type and special-price flag, so two rounds of
                // the same dish with the same options print as one line, e.g. 1 and 2 portions
                // become 3. Package rows are not grouped and keep their UID. This variant always
                // orders by type print order and dish display order.
                sql3 = @"select t.*,BaseDish.Memo,BaseDishType.TypeName,BaseDish.DisplayOrder,BaseDish.SalePrice,IFNULL(BaseDish.MinZheKou,0) as MinZheKou from (SELECT '-1' AS UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishZuoFaMoney,SUM(DishTotalMoney) DishTotalMoney,SUM(DishNum) DishNum,SUM(DishTuiCaiNum) DishTuiCaiNum,SUM(DishZengSongNum) DishZengSongNum,SUM(DishZheKouMoney) DishZheKouMoney,SUM(DishPaidMoney) DishPaidMoney,IsPackage,DishStatusID,DishTypeID,IsTeJia,Memo6  FROM OrderZhuoTaiDish  WHERE OrderID='" + escapeSqlValue(orderid) + @"' AND IsPackage <> 1
    AND IFNULL(ParentID,'')= '' 
GROUP BY DishID,DishName,ZuoFaNames,KouWeiNames,DishPrice,DishVIPPrice,DishZuoFaMoney,UnitName,IsPackage,DishStatusID,DishTypeID,IsTeJia,Memo6 
  UNION 
SELECT UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishZuoFaMoney,DishTotalMoney,DishNum,DishTuiCaiNum,DishZengSongNum,DishZheKouMoney,DishPaidMoney,IsPackage,DishStatusID,DishTypeID,IsTeJia,Memo6 FROM OrderZhuoTaiDish WHERE OrderID='" + escapeSqlValue(orderid) + @"' AND IsPackage = 1
    AND IFNULL(ParentID,'')= '')  as t INNER JOIN BaseDish ON BaseDish.UID = t.DishID INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder";

            }

            // 订单折扣OrderZheKou
            string sql4 = "SELECT OrderZheKou.*,BaseZheKouTemplate.IsHuiYuanPrice FROM OrderZheKou LEFT JOIN BaseZheKouTemplate ON OrderZheKou.ZKID = BaseZheKouTemplate.UID WHERE OrderZheKou.OrderID='" + escapeSqlValue(orderid) + "' AND OrderZheKou.BAK2 <> '0'";
            // 订单结算OrderJieSuan
            string sql5 = "SELECT * FROM OrderJieSuan WHERE OrderID='" + escapeSqlValue(orderid) + "' AND IsValid = 1";
            // 统计类型

            //按照多个统计类型展示
            string sql6 = "SELECT IFNULL(sum(DishTotalMoney),0) as DishTotalMoney,IFNULL(sum(DishPaidMoney),0) as DishPaidMoney,IFNULL(StatisticsName,'其它') as StatisticsName FROM (" +
" SELECT OrderZhuoTaiDish.DishTotalMoney,OrderZhuoTaiDish.DishPaidMoney,BaseDishStatisticsType.StatisticsName,CAST(replace(BaseDishStatisticsType.StatisticsCode,'#','') AS int) as StatisticsCode " +
" from OrderZhuoTaiDish " +
" INNER JOIN BaseDish ON BaseDish.UID = OrderZhuoTaiDish.DishID " +
" LEFT JOIN BaseDishStatisticsType ON BaseDish.StatisticsTypeID = BaseDishStatisticsType.UID " +
" WHERE OrderZhuoTaiDish.OrderID = '" + escapeSqlValue(orderid) + "') as t GROUP BY StatisticsCode,StatisticsName order by StatisticsCode";
            // 当前登录用户
            string userid = Common.getCurrentUserID();
            string sql7 = "SELECT * FROM SysGroupUser WHERE UID='" + escapeSqlValue(userid) + "'";
            // 先读取订单信息，若无结果，则表明数据不存在，直接退出
            DataTable dt = this.executeQuery(sql1);
            // The order row is read first; with no row the method returns an empty string and none
            // of the other queries runs.
            if (dt.Rows.Count <= 0)
            {
                return "";
            }
            // All header, total and remark fields below are read from this first order row.
            DataRow dr = dt.Rows[0];
            DataTable dtZhuoTai = this.executeQuery(sql2);
            // The dish table may be replaced later by calDishVipPrice, and that replacement is
            // what the dish, return, gift and statistics sections then read.
            DataTable dtOrderZhuoTaiDish = this.executeQuery(sql3);
            DataTable dtOrderZheKou = this.executeQuery(sql4);
            DataTable dtOrderJieSuan = this.executeQuery(sql5);
            // The statistics table stays null unless showStatisticsType is set, which is why the
            // statistics section checks for null before using it.
            DataTable dtDuiZhangDanDishTypeStatisticsList = null;
            if(param.showStatisticsType)
                dtDuiZhangDanDishTypeStatisticsList = this.executeQuery(sql6);
            DataTable dtSysGroupUser = this.executeQuery(sql7);

            // The discount label defaults to 折扣 and takes the ZKName of the first discount row
            // only; the loop breaks after one pass, so with rows A and B the label is A.
            string zhekoutai = "折扣";
            #region 取出订单折扣名称
            for (int i = 0; i < dtOrderZheKou.Rows.Count; i++)
            {
                DataRow drTemp = dtOrderZheKou.Rows[i];
                zhekoutai = drTemp["ZKName"].ToString();
                break;
            }
            #endregion

            // -------------------------打印开始---------------------------
            StringBuilder duiZhangDanText = new StringBuilder("");


            #region Logo上部分
            // The logo prints at the top only for position "0"; position "1" or an unset position
            // prints it at the bottom instead.
            if (param.showLogo && param.showLogoPosition == "0")
                duiZhangDanText.Append(printPic("logo.png", 1));
            #endregion

            // SetPositionWelcome is called with codes "0", "1" and "2" at three points: before the
            // title, right after it, and after the tips.
            SetPositionWelcome(duiZhangDanText, "0");
            #region 类型为点餐，打印头部
            this.setTitle(duiZhangDanText, param);
            #endregion
            SetPositionWelcome(duiZhangDanText, "1");
            #region 类型非点餐，打印头部
            duiZhangDanText.Append(printBlank());
            #region 桌台
            // Table names are joined with commas, e.g. rows A1 and A2 give "A1,A2" once the
            // trailing comma is trimmed. The waiter is taken from the first table row whose
            // WaiterName is non-empty.
            string tempZhuoTai = "";
            string tempWaiterName = ""; //取第一个非空的服务员名称
            for (int i = 0; i < dtZhuoTai.Rows.Count; i++)
            {
                tempZhuoTai = tempZhuoTai + dtZhuoTai.Rows[i]["ZhuoTaiName"].ToString() + ",";
                if (string.IsNullOrEmpty(tempWaiterName))
                    tempWaiterName = object.Equals(dtZhuoTai.Rows[i]["WaiterName"], null) ? "" : dtZhuoTai.Rows[i]["WaiterName"].ToString();
            }
            tempZhuoTai = tempZhuoTai.TrimEnd(',');

            int ztFont = 3;
            // The table-name line uses the font parsed from param.ztFont.
            Int32.TryParse(param.ztFont, out ztFont);
            duiZhangDanText.Append(DanJu.getPrintLine(tempZhuoTai, 1, ztFont));
            #endregion
            duiZhangDanText.Append(printBlank());
            #region 服务员
            // Dine-in statements show order code, waiter, people count, optional meal period and
            // member name, and opening time; delivery statements show the delivery contact block
            // instead.
            if (!isWaiMai)
            {
                duiZhangDanText.Append(DanJu.getPrintLine("订单号：" + dr["OrderCode"].ToString(), 0, 0));
                duiZhangDanText.Append(DanJu.getPrintLine("服务员：" + tempWaiterName + " 人数：" + dr["TotalPeopleNum"].ToString(), 0, 0));
                // The meal period is looked up from the order's AddTime, passed as text with a T
                // between date and time.
                if (param.showCanBie)
                    duiZhangDanText.Append(DanJu.getPrintLine("餐别：" + this.GetCanBieByAddTime(Convert.ToDateTime(dr["AddTime"]).ToString("yyyy-MM-ddTHH:mm:ss")), 0, 0));
                if (param.showRelatedMemberInfo && !Object.Equals(dr["MemberName"], null) && !string.IsNullOrEmpty(dr["MemberName"].ToString()))
                    duiZhangDanText.Append(DanJu.getPrintLine("会员名称：" + dr["MemberName"].ToString(), 0, 0));
                // AddTime is cast straight to DateTime here, so the column must hold a date value
                // rather than text.
                duiZhangDanText.Append(DanJu.getPrintLine("开台时间：" + ((DateTime)dr["AddTime"]).ToString("yyyy-MM-dd HH:mm:ss"), 0, 0));
            }
            else
            {
                // Delivery orders use only the first address row; with no address row, not even
                // the order code is printed in this block.
                string sqlGetOrderAddress = "SELECT * FROM OrderWaiMaiAddress WHERE OrderId = '" + escapeSqlValue(orderid) + "'";
                DataTable dtOrderAddress = executeQuery(sqlGetOrderAddress);
                if (dtOrderAddress.Rows.Count > 0)
                {
                    DataRow drGetOrderAddress = dtOrderAddress.Rows[0];
                    duiZhangDanText.Append(DanJu.getPrintLine("订单号：" + dr["OrderCode"].ToString(), 0, 0));

                    // Customer name, phone and address use selWMTitleFont, which the defaults at
                    // the top keep non-null; the arrival time line uses the default font.
                    duiZhangDanText.Append(DanJu.getPrintLine("顾客：" + drGetOrderAddress["LinkName"].ToString(), 0, Convert.ToInt32(param.selWMTitleFont)));
                    duiZhangDanText.Append(DanJu.getPrintLine("联系电话：" + drGetOrderAddress["LinkTel"].ToString(), 0, Convert.ToInt32(param.selWMTitleFont)));
                    duiZhangDanText.Append(DanJu.getPrintLine("地址：" + drGetOrderAddress["Address"].ToString(), 0, Convert.ToInt32(param.selWMTitleFont)));
                    // ArriveTime becomes text with its T replaced by a space before parsing, so an
                    // ISO-style value with a T separator parses and prints as date and time with a
                    // space.
                    duiZhangDanText.Append(DanJu.getPrintLine("预约时间：" + DateTime.Parse(drGetOrderAddress["ArriveTime"].ToString().Replace("T", " ")).ToString("yyyy-MM-dd HH:mm:ss"), 0, 0));
                }
            }
            #endregion
            // The print time is printed for both dine-in and delivery, after either header block.
            duiZhangDanText.Append(DanJu.getPrintLine("打印时间：" + PrintTime.ToString("yyyy-MM-dd HH:mm:ss"), 0, 0));
            duiZhangDanText.Append(printSeparatedLine());
            #endregion

            #region 菜品部分
            #region 价格级别

            // showHuiYuanJia decides whether member or discounted prices are shown at all; it is
            // passed to PrintDuiZhangDan76Dish as that method's isShowPriceForZheKou argument.
            bool showCalHYPrice = param.showHuiYuanJia;

            //折扣价
            string priceLevel = "折扣价";
            //当点餐先决折扣的时候
            //会员价
            bool isCalulateVipPriceForOrder = false;
            // With price display on, the label follows the first order discount row's
            // IsHuiYuanPrice. Without discount rows, a non-empty HYZhekouForOrder setting is
            // handed to calDishVipPrice, whose returned table replaces the dish rows, and template
            // member pricing is switched on. Any exception leaves the label at 折扣价 and the flag
            // false.
            if (showCalHYPrice)
            {
                if (dtOrderZheKou.Rows.Count > 0)
                {
                    priceLevel = Common.convertToBool(dtOrderZheKou.Rows[0]["IsHuiYuanPrice"]) ? "会员价" : "折扣价";
                }
                else
                {
                    try
                    {
                        string hyZheKouTemplate = Common.getSystemConfig("HYZhekouForOrder", "");
                        if (hyZheKouTemplate != "")
                        {
                            dtOrderZhuoTaiDish = calDishVipPrice(hyZheKouTemplate, dtOrderZhuoTaiDish);
                            priceLevel = "会员价";
                            isCalulateVipPriceForOrder = true;
                        }
                    }
                    catch (Exception ex)
                    { }
                }
            }
            #endregion

            #region 计算、打印表头
            // Three header layouts match the three dish-line layouts in PrintDuiZhangDan76Dish:
            // unit price, total, then member total; original price, member price, then total; or
            // plain quantity, price and amount. In the first layout a 折扣价 label is shown as 折后价.
            if (showCalHYPrice)
            {
                if (param.showHuiYuanJiaZongJia)
                {
                    priceLevel = priceLevel.Equals("会员价") ? priceLevel : "折后价";
                    duiZhangDanText.Append(DanJu.getPrintLine("品名          数量  单价   小计 " + priceLevel, 0, 0));
                }
                else
                    duiZhangDanText.Append(DanJu.getPrintLine("品名          数量  原价 " + priceLevel + "   小计", 0, 0));
            }
            else
                duiZhangDanText.Append(DanJu.getPrintLine("品名                数量   单价   金额", 0, 0));
            duiZhangDanText.Append(printSeparatedLine());
            #endregion

            #region 计算、打印菜品部分

            // The dish font defaults to "0" so the many int.Parse(param.selDishFont) calls below
            // have a value to parse.
            param.selDishFont = object.Equals(param.selDishFont, null) ? "0" : param.selDishFont;

            // These collect the member-price total, the sum of printed dish lines and the sum of
            // rows with DishStatusID "0", all returned by PrintDuiZhangDan76Dish.
            decimal sumHYMoney = 0;
            decimal sumYuanTotal = 0;
            decimal sumWeiSongDan = 0;
            // Dishes are grouped under type headings only when type names are enabled and display
            // mode is "1"; otherwise all rows print in one pass.
            if (param.showDishTypeName && param.selDishDisplay.Equals("1"))//菜品类型
            {


                // ss holds each distinct DishTypeID once, in the order first met, which follows
                // the dish query's ORDER BY.
                List<string> ss = new List<string>();
                for (int i = 0; i < dtOrderZhuoTaiDish.Rows.Count; i++)
                {
                    string typeid = dtOrderZhuoTaiDish.Rows[i]["DishTypeID"].ToString();
                    if (ss.IndexOf(typeid) == -1)
                        ss.Add(typeid);
                }

                for (int i = 0; i < ss.Count; i++)
                {
                    // Rows of one type are selected sorted by DisplayOrder and copied into a clone
                    // of the table, so PrintDuiZhangDan76Dish works on that type alone.
                    DataRow[] drs = dtOrderZhuoTaiDish.Select("DishTypeID='" + ss[i] + "'", "DisplayOrder asc");
                    DataTable datemp = dtOrderZhuoTaiDish.Clone();
                    for (int j = 0; j < drs.Length; j++)
                    {
                        datemp.ImportRow(drs[j]);
                    }
                    //菜品类型
                    //判断对账单打印菜品类型是否有不打印的菜名
                    if (JudgeIfPrintTypeNameForDZD(datemp, param.showServiceFee))
                    {
                        try
                        {
                            decimal dishTypeSumMoney;
                            // The heading shows the type's DishTotalMoney sum. With service fees
                            // shown separately, rows named 服务费 are left out, e.g. 30 + 20 plus a 5
                            // fee gives 50.
                            if (param.showServiceFee)
                                dishTypeSumMoney = drs.Where(p => p["DishName"].ToString() != "服务费").Sum(p => Convert.ToDecimal(p["DishTotalMoney"].ToString()));
                            else
                                dishTypeSumMoney = drs.Sum(p => Convert.ToDecimal(p["DishTotalMoney"].ToString()));

                            // drs has at least one row because every id in ss was taken from a row
                            // of this same table.
                            duiZhangDanText.Append(DanJu.getPrintLine(DishTypePrintToZhangDanText(drs[0]["TypeName"].ToString(), 30, int.Parse(param.selDishFont),
                                Common.decimalFormatter(dishTypeSumMoney)), 0, int.Parse(param.selDishFont)));
                        }
                        catch (Exception ex)
                        {
                            Log.WriteLog("对账单 菜品类型打印，错误原因:" + ex.ToString());
                            // If building the heading throws, the error is logged and a plain
                            // --TypeName-- heading is printed so the statement still completes.
                            duiZhangDanText.Append(DanJu.getPrintLine("--" + drs[0]["TypeName"].ToString() + "--", 0, int.Parse(param.selDishFont)));
                        }
                    }
                    // Each type's three sums are added to the running totals.
                    Dictionary<string, decimal> dicDishFor76 = PrintDuiZhangDan76Dish(datemp, duiZhangDanText, showCalHYPrice, isCalulateVipPriceForOrder);

                    sumHYMoney += dicDishFor76["sumHYMoney"];
                    sumYuanTotal += dicDishFor76["sumYuanTotal"];
                    sumWeiSongDan += dicDishFor76["sumWeiSongDan"];
                }
            }
            else  //不打印菜品类型
            {
                // With one pass over all rows there is only one set of sums, so taking them
                // directly gives the same result as adding.
                Dictionary<string, decimal> dicDishFor76 = PrintDuiZhangDan76Dish(dtOrderZhuoTaiDish, duiZhangDanText, showCalHYPrice, isCalulateVipPriceForOrder);
                sumHYMoney += dicDishFor76["sumHYMoney"];
                sumYuanTotal = dicDishFor76["sumYuanTotal"];
                sumWeiSongDan = dicDishFor76["sumWeiSongDan"];
            }


            #region 退菜信息
            // Returned dishes are listed only when showTuiCai is on.
            if (param.showTuiCai)
                writeTuiCaiInfo(dtOrderZhuoTaiDish, duiZhangDanText);
            #endregion

            #region 赠送菜品
            // The gift total returned here is added to the consumption total when
            // showConsumptionTotalAddZSMoney is on.
            decimal zengsongMoney = writeZengSongInfo(dtOrderZhuoTaiDish, duiZhangDanText);     //统计赠送菜品总金额
            #endregion

            #endregion
            #endregion



            #region 以下打印合计，会员合计价格，打折信息，统计类型，支付方式，备注，温馨提示
            // ================以下打印合计，会员合计价格，打折信息，统计类型，支付方式，备注，温馨提示

            // 分割线
            duiZhangDanText.Append(printSeparatedLine());
            #region 会员价合计
            // The member-price total line appears only when member prices came from the
            // HYZhekouForOrder template, not when they came from an order discount.
            if (isCalulateVipPriceForOrder)
                duiZhangDanText.Append(DanJu.getPrintLine("会员价合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(sumHYMoney), 10, 0), 2, 1));//会员合计价格
            #endregion
            // The consumption total is either the order's OrderShiJiMoney or the sum of printed
            // dish lines, in either case optionally plus the gift total; e.g. OrderShiJiMoney 90
            // with 10 in gifts prints 100 when both flags are on.
            decimal totalMoney;
            if (param.showConsumptionTotalAddZSMoney)
            {
                if (param.showConsumptionTotal)
                    totalMoney = decimal.Parse(dr["OrderShiJiMoney"].ToString()) + zengsongMoney;  //消费合计=实际金额+赠送金额
                else
                    totalMoney = sumYuanTotal + zengsongMoney;
            }
            else
            {
                if (param.showConsumptionTotal)
                    totalMoney = decimal.Parse(dr["OrderShiJiMoney"].ToString());
                else
                    totalMoney = sumYuanTotal;
            }


            //打印配置显示是否打印服务费
            if (param.showServiceFee)
            {
                // calculateServiceFee's result is split out: 品项合计 is the consumption total minus
                // the fee, e.g. 105 - 5 = 100, followed by the fee and then the full 消费合计.
                decimal serviceMoney = calculateServiceFee(dtOrderZhuoTaiDish);
                duiZhangDanText.Append(DanJu.getPrintLine("品项合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(totalMoney - serviceMoney), 10, 0), 2, 1));//消费合计
                duiZhangDanText.Append(DanJu.getPrintLine("服务费:" + fixLeftStringLength(Common.decimalMoneyFormatter(serviceMoney), 10, 0), 2, 1));//服务费
            }
            duiZhangDanText.Append(DanJu.getPrintLine("消费合计:" + fixLeftStringLength(Common.decimalMoneyFormatter((totalMoney)), 10, 0), 2, 1));//消费合计

            #region 单品折扣
            //添加单品折扣暂时不计算备注中的优惠
            List<string> ss1 = DanXiangZheKou(orderid, 80);
            #endregion

            //  orderinfo OrderZheKouMoney       总单折扣优惠金额    需要打印折扣信息
            //  orderModel OrderYouMianMoney     优免金额            需要打印折扣信息
            //  orderModel OrderMoLingMoney      抹零金额            需要打印折扣信息


            #region 是否打印折扣统计信息
            param.showYouHuiInfoDetail = object.Equals(param.showYouHuiInfoDetail, null) || param.showYouHuiInfoDetail;
            // The discount block appears only when the order discount, waiver and rounding amounts
            // add up to non-zero. The detail flag, which defaults to on just above, chooses
            // between itemised lines and a single 合计.
            if (param.showYouHuiInfo && (decimal.Parse(dr["OrderZheKouMoney"].ToString()) + decimal.Parse(dr["OrderYouMianMoney"].ToString()) + decimal.Parse(dr["OrderMoLingMoney"].ToString())) != decimal.Zero)
            {
                duiZhangDanText.Append(printSeparatedLine());
                duiZhangDanText.Append(DanJu.getPrintLine("优惠金额", 0, 0));
                if (param.showYouHuiInfoDetail)
                {
                    // With order discount rows, the order-level discount is labelled with the
                    // first discount's name; without them, only the item discount from
                    // DanXiangZheKou is shown.
                    if (dtOrderZheKou.Rows.Count > 0)
                    {
                        if (decimal.Parse(dr["OrderZheKouMoney"].ToString()) != decimal.Zero)
                            duiZhangDanText.Append(DanJu.getPrintLine(zhekoutai + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(dr["OrderZheKouMoney"].ToString())), 10, 0), 2, 0));//优惠金额
                        // The DanXiangZheKou list is read as a pair: element 1 is an amount string
                        // parsed and negated here, element 0 is text appended after this block.
                        if (param.showItemDiscount && ss1.Count > 0)
                        {
                            duiZhangDanText.Append(DanJu.getPrintLine("(其中单品折扣:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(ss1[1]))
                                + ")", 10, 0), 2, 0));
                        }
                    }
                    else
                    {
                        if (ss1.Count > 0)
                            duiZhangDanText.Append(DanJu.getPrintLine("单品折扣:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(ss1[1])), 10, 0), 2, 0));//优惠金额
                    }

                    // Only a positive waiver is printed, with its sign flipped, so a waiver of 2
                    // is passed to the formatter as -2.
                    if (decimal.Parse(dr["OrderYouMianMoney"].ToString()) > decimal.Zero)
                        duiZhangDanText.Append(DanJu.getPrintLine("优免:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(dr["OrderYouMianMoney"].ToString())), 10, 0), 2, 0));//优免:2.00⏎

                    // A positive rounding amount prints as 抹零 and a negative one as 四舍五入, each
                    // with its sign flipped. When rounding is hidden, the 合计 leaves it out, e.g.
                    // discount 3 and waiver 2 give -5 whatever the rounding amount is.
                    if (param.showMoLingMoney)
                    {
                        if (decimal.Parse(dr["OrderMoLingMoney"].ToString()) > decimal.Zero)
                            duiZhangDanText.Append(DanJu.getPrintLine("抹零:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(dr["OrderMoLingMoney"].ToString())), 10, 0), 2, 0));//抹零:2.00⏎
                        else if (decimal.Parse(dr["OrderMoLingMoney"].ToString()) < decimal.Zero)
                            duiZhangDanText.Append(DanJu.getPrintLine("四舍五入:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(dr["OrderMoLingMoney"].ToString())), 10, 0), 2, 0));//四舍五入:2.00⏎
                        duiZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(-(
                                                 decimal.Parse(dr["OrderZheKouMoney"].ToString()) +
                                                 decimal.Parse(dr["OrderYouMianMoney"].ToString()) +
                                                 decimal.Parse(dr["OrderMoLingMoney"].ToString()))), 10, 0), 2, 1));//合计:4.00⏎
                    }
                    else
                    {
                        duiZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(-(
                                                 decimal.Parse(dr["OrderZheKouMoney"].ToString()) +
                                                 decimal.Parse(dr["OrderYouMianMoney"].ToString()))), 10, 0), 2, 1));//合计:4.00⏎
                    }

                }
                else
                {
                    // Without detail lines, the single 合计 includes all three amounts.
                    duiZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(-(
                                                 decimal.Parse(dr["OrderZheKouMoney"].ToString()) +
                                                 decimal.Parse(dr["OrderYouMianMoney"].ToString()) +
                                                 decimal.Parse(dr["OrderMoLingMoney"].ToString()))), 10, 0), 2, 1));//合计:4.00⏎
                }

            }
            #endregion


            // The item-discount text from DanXiangZheKou is appended after the discount block,
            // even when that block itself was skipped.
            if (param.showItemDiscount && ss1.Count > 0)
            {
                duiZhangDanText.Append(ss1[0]);
            }


            #region 统计类型
            // Statistics rows arrive grouped by the numeric part of StatisticsCode with '#'
            // removed, with dishes lacking a category under 其它; each row prints and adds to the
            // 合计, e.g. 15 + 21 = 36.
            if (param.showStatisticsType && dtDuiZhangDanDishTypeStatisticsList != null && dtDuiZhangDanDishTypeStatisticsList.Rows.Count > 0)
            {
                duiZhangDanText.Append(printSeparatedLine());
                duiZhangDanText.Append(DanJu.getPrintLine("统计类型", 0, 0));
                decimal totalStatisticsMoney = 0;
                foreach (DataRow drTemp in dtDuiZhangDanDishTypeStatisticsList.Rows)
                {
                    totalStatisticsMoney += decimal.Parse(drTemp["DishTotalMoney"].ToString());
                    duiZhangDanText.Append(DanJu.getPrintLine(drTemp["StatisticsName"].ToString() + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(drTemp["DishTotalMoney"].ToString())), 10, 0), 2, 0));//酒水饮料:15.00⏎
                }
                duiZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(totalStatisticsMoney), 10, 0), 2, 1));//合计:36.00⏎
            }
            #endregion


            #region 打印桌台支付信息和统计桌台实收信息
            //获取实收
            decimal totalPayMoney = decimal.Zero;
            // totalPayMoney sums ShiShouMoney over valid settlement rows whether or not payments
            // are printed, because the amount-due section needs it.
            if (param.showPayManner)
            {
                if (dtOrderJieSuan.Rows.Count > 0)
                {
                    duiZhangDanText.Append(printSeparatedLine());
                    duiZhangDanText.Append(DanJu.getPrintLine("支付方式", 0, 0));

                    for (int i = 0; i < dtOrderJieSuan.Rows.Count; i++)
                    {
                        DataRow drTemp = dtOrderJieSuan.Rows[i];
                        totalPayMoney += decimal.Parse(drTemp["ShiShouMoney"].ToString());
                        // Cash rows print the amount handed over and the change negated; other
                        // methods print ShiShouMoney, with a card number, voucher count or coupon
                        // count added for member cards, 抵用券 and 优惠券.
                        if (!isSpecialPayMannerInclude((drTemp["CWKMID"].ToString().Trim()), "现金"))
                        {
                            string result = drTemp["CWKMID"].ToString().Trim();
                            // Memo3 holds Base64 text of a JSON object whose cardNo is printed. If
                            // decoding or parsing fails, or the JSON is null, the line is silently
                            // omitted while the amount stays in totalPayMoney.
                            if (isSpecialPayMannerInclude(result, "会员卡") && drTemp["Memo3"] != null && drTemp["Memo3"].ToString().Trim() != "")
                            {
                                try
                                {
                                    string strMemo = Common.decodeBase64(drTemp["Memo3"].ToString().Trim());
                                    JObject jsonDate = (JObject)JsonConvert.DeserializeObject(strMemo);
                                    if (!object.Equals(jsonDate, null))
                                    {
                                        duiZhangDanText.Append(DanJu.getPrintLine(drTemp["CWKMName"].ToString() + "(" + jsonDate["cardNo"].ToString() + "):" +
                         fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(drTemp["ShiShouMoney"].ToString())), 10, 0), 2, 0));//会员卡(123445):36.00⏎
                                    }
                                }
                                catch (Exception ex)
                                { }
                            }
                            else  if (isSpecialPayManner(result, "抵用券") && drTemp["Memo1"] != null && drTemp["Memo1"].ToString().Trim() != "")
                            {
                                // Memo1 is printed as the voucher count, e.g. 3 gives (3张). This
                                // test uses isSpecialPayManner, while cash and member card use
                                // isSpecialPayMannerInclude.
                                duiZhangDanText.Append(DanJu.getPrintLine(drTemp["CWKMName"].ToString() + "(" + drTemp["Memo1"].ToString() + "张):" +
                    fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(drTemp["ShiShouMoney"].ToString())), 10, 0), 2, 0));//抵用券(3张):36.00⏎
                            }
                            else if (isSpecialPayManner(result, "优惠券") && drTemp["Memo3"] != null && drTemp["Memo3"].ToString().Trim() != "")
                            {
                                // Coupon Memo3 is Base64 JSON with type and usecount. With
                                // showYHQType, which defaults to on, the type is converted to its
                                // Chinese name; otherwise the CWKMName is used. A failure drops
                                // only this line.
                                try
                                {
                                    string strMemo = Common.decodeBase64(drTemp["Memo3"].ToString().Trim());
                                    JObject jsonDate = (JObject)JsonConvert.DeserializeObject(strMemo);
                                    if (!object.Equals(jsonDate, null))
                                    {
                                        if (param.showYHQType)
                                            duiZhangDanText.Append(DanJu.getPrintLine(CommonConvertMethod.QuanNameConvertToChineseName(jsonDate["type"].ToString()) + "(" + jsonDate["usecount"].ToString() + "张):" +
                 fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(drTemp["ShiShouMoney"].ToString())), 10, 0), 2, 0));//优惠抵扣折子名(3张):36.00⏎
                                        else
                                            duiZhangDanText.Append(DanJu.getPrintLine(drTemp["CWKMName"].ToString() + "(" + jsonDate["usecount"].ToString() + "张):" +
                 fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(drTemp["ShiShouMoney"].ToString())), 10, 0), 2, 0));//优惠抵扣折子名(3张):36.00⏎

                                    }
                                }
                                catch (Exception ex)
                                { }
                            }
                            else
                            {
                                duiZhangDanText.Append(DanJu.getPrintLine(drTemp["CWKMName"].ToString() + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(drTemp["ShiShouMoney"].ToString())), 10, 0), 2, 0));//现金:50.00⏎
                            }
                        }
                        else
                        {
                            // For cash, the printed amount is ShouDaoMoney and change is shown
                            // negated, e.g. 50 handed over and -14 change for a 36 payment.
                            duiZhangDanText.Append(DanJu.getPrintLine(drTemp["CWKMName"].ToString() + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(drTemp["ShouDaoMoney"].ToString())), 10, 0), 2, 0));//现金:50.00⏎
                            duiZhangDanText.Append(DanJu.getPrintLine("找零:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(drTemp["ZhaoLingMoney"].ToString())), 10, 0), 2, 0));//找零:10.00⏎
                        }
                    }
                    // The 合计 is the ShiShouMoney sum, so for cash it matches the net amount, e.g.
                    // 36, not the 50 handed over.
                    duiZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(totalPayMoney), 10, 0), 2, 1));//合计:36.00⏎
                }
            }
            else
            {
                //统计实收
                for (int i = 0; i < dtOrderJieSuan.Rows.Count; i++)
                {
                    // Same sum as above, gathered without printing anything.
                    DataRow drTemp = dtOrderJieSuan.Rows[i];
                    totalPayMoney += decimal.Parse(drTemp["ShiShouMoney"].ToString());
                }
            }
            #endregion

            #region 是否打印付款信息
            if (param.showPaidInfo)
            {
                duiZhangDanText.Append(printSeparatedLine());


                // handleNum's result is used only for the zero tests; the printed figures are
                // formatted from the unadjusted values.
                if (QianTai.handleNum(decimal.Parse(dr["OrderShiJiMoney"].ToString()), 2, 0) != decimal.Zero)//应付金额是否为0
                    duiZhangDanText.Append(DanJu.getPrintLine("应付金额:" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dr["OrderShiJiMoney"].ToString())), 10, 0), 2, 1));

                // 还需支付 is OrderShiJiMoney minus totalPayMoney, e.g. 100 - 80 = 20. It prints only
                // when something was paid and can come out as zero or negative.
                if (QianTai.handleNum(totalPayMoney, 2, 0) != decimal.Zero)//支付信息为0
                    duiZhangDanText.Append(DanJu.getPrintLine("还需支付:" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dr["OrderShiJiMoney"].ToString()) - totalPayMoney), 10, 0), 2, 1));

                // 未送单 is the total of dish rows with DishStatusID "0", gathered by
                // PrintDuiZhangDan76Dish.
                if (QianTai.handleNum(sumWeiSongDan, 2, 0) != decimal.Zero)//未送单
                    duiZhangDanText.Append(DanJu.getPrintLine("未送单:" + fixLeftStringLength(Common.decimalMoneyFormatter(sumWeiSongDan), 10, 0), 2, 1));
            }
            #endregion


            #region 打印备注
            // The remark has its line breaks removed by RemoveNewlineSymbol and uses the remark
            // font index taken at the start.
            if (param.showRemark && !Object.Equals(dr["OrderDesc"], null) && !string.IsNullOrEmpty(dr["OrderDesc"].ToString()))
            {
                duiZhangDanText.Append(printBlank());
                duiZhangDanText.Append(DanJu.getPrintLine("备注:" +
                    this.RemoveNewlineSymbol(dr["OrderDesc"].ToString()), 0, remarkfontIndex));
            }
            #endregion

            #region 打印温馨提示
            //打印温馨提示的条件1:因为折扣价形成的节省 2:优惠统计
            if ((showCalHYPrice && isCalulateVipPriceForOrder && param.showHuiYuanJiaChaJia && (sumYuanTotal - sumHYMoney) > decimal.Zero) || param.showYouHuiStatistics)
            {
                // The tips heading prints when template member pricing saves money and savings
                // display is on, or when discount statistics are on.
                duiZhangDanText.Append(printBlank());
                duiZhangDanText.Append(DanJu.getPrintLine("-----温馨提示-----", 1, 0));
            }
            #endregion

            #region 打印优惠统计
            if (param.showYouHuiStatistics)//打印优惠统计
            {

                // A dish row counts as discountable when MinZheKou is below 100 and as not
                // discountable otherwise; missing values were turned into 0 by the query. E.g. a
                // 30 row with MinZheKou 90 and a 20 row with 100 give 30 and 20.
                decimal totalCanYuDiscountMoney = 0;  //参与优惠的金额
                decimal totalCanNotYuDiscountMoney = 0; //不参与优惠的金额 
                for (int i = 0; i < dtOrderZhuoTaiDish.Rows.Count; i++)
                {
                    int minZheKou = System.Convert.ToInt32(dtOrderZhuoTaiDish.Rows[i]["MinZheKou"].ToString()); //获得最低折扣
                    decimal dishTotalMoney = System.Convert.ToDecimal(dtOrderZhuoTaiDish.Rows[i]["DishTotalMoney"].ToString());
                    if (minZheKou < 100)
                    {
                        totalCanYuDiscountMoney += dishTotalMoney;   //可以打折扣
                    }
                    else
                    {
                        totalCanNotYuDiscountMoney += dishTotalMoney;  //不能打折
                    }
                }

                duiZhangDanText.Append(DanJu.getPrintLine("参与优惠金额:  " + fixLeftStringLength(Common.decimalMoneyFormatter(totalCanYuDiscountMoney), 10, 0), 0, 1));
                duiZhangDanText.Append(DanJu.getPrintLine("不参与优惠金额:" + fixLeftStringLength(Common.decimalMoneyFormatter(totalCanNotYuDiscountMoney), 10, 0), 0, 1));
            }
            #endregion

            #region 打印邀请入会
            // The invitation shows sumYuanTotal minus sumHYMoney, e.g. 120 - 100 = 20 yuan saved.
            if (isCalulateVipPriceForOrder && param.showHuiYuanJiaChaJia && (sumYuanTotal - sumHYMoney) > decimal.Zero)
                duiZhangDanText.Append(DanJu.getPrintLine("邀请您成为会员,本次可以节省" + Common.decimalMoneyFormatter(sumYuanTotal - sumHYMoney) + "元", 0, 1));
            #endregion

            SetPositionWelcome(duiZhangDanText, "2");
            #region Logo下部分
            // Bottom logo for position "1" or an unset position, the counterpart of the top-logo
            // test.
            if (param.showLogo && (param.showLogoPosition == "1" || object.Equals(param.showLogoPosition, null)))
                duiZhangDanText.Append(printPic("logo.png", 1));
            #endregion

            #region 打印公众号
            if (param.showQrcode)
                duiZhangDanText.Append(printPic("公众号.png", 1));
            #endregion
            if (param.showZTPayCode)
            {
                duiZhangDanText.Append(DanJu.getPrintLine("扫我付款", 1, 0));

                // An unset code type defaults to "0", which links to DishTransfer.html; any other
                // value links to OrderZhuoTaiPay.html. Both pass group, store and the first
                // table's ZhuoTaiID, or an empty id with no table, as |-separated pairs joined by
                // ^.
                param.showZTPayCodeType = param.showZTPayCodeType == null ? "0" : param.showZTPayCodeType;   //默认移动支付

                if (param.showZTPayCodeType.Equals("0"))
                {
                    duiZhangDanText.Append(printQrCode(Settings.WeiXinUrl + "/Stage/DishTransfer.html?GroupID|" + Common.getGroupID()
                              + "^StoreID|" + Common.getStoreID() + "^ZhuoTaiUID|" + (dtZhuoTai.Rows.Count > 0 ? dtZhuoTai.Rows[0]["ZhuoTaiID"].ToString() : ""), 1));
                }
                else
                {
                    duiZhangDanText.Append(printQrCode(Settings.WeiXinUrl + "/Stage/OrderZhuoTaiPay.html?GroupID|" + Common.getGroupID()
                              + "^StoreID|" + Common.getStoreID() + "^ZhuoTaiUID|" + (dtZhuoTai.Rows.Count > 0 ? dtZhuoTai.Rows[0]["ZhuoTaiID"].ToString() : ""), 1));
                }

            }

            // Delivery orders add this image only when IsPrintSecureCard is "1"; the setting
            // defaults to "0".
            if (isWaiMai && Common.getSystemConfig("IsPrintSecureCard", "0").Equals("1"))//1表示打印
                duiZhangDanText.Append(printPic("80axk.bmp", 1));

            #region 打印次数统计

            // RememberPrintCount is called on every generation, whether or not showPrintCount then
            // prints the number it returns.
            int printNumber = RememberPrintCount(2, orderid, "", "", "", "");

            if (param.showPrintCount)
            {
                duiZhangDanText.Append(DanJu.getPrintLine("第" + printNumber.ToString() + "次打印", 1, 0));
            }
            #endregion


            #region 切纸
            // The cut command is the last thing appended before the text is returned.
            duiZhangDanText.Append(printCutPage());
            #endregion

            #endregion



            return duiZhangDanText.ToString();
        }

        /// <summary>
        /// 打印对账单菜品D76
        /// </summary>
        private Dictionary<string, decimal> PrintDuiZhangDan76Dish(DataTable dtOrderZhuoTaiDish, StringBuilder duiZhangDanText, bool isShowPriceForZheKou, bool showCalHYPrice)
        {
            // Prints one block per dish row and returns three sums by key. generate passes its
            // showHuiYuanJia flag as isShowPriceForZheKou and isCalulateVipPriceForOrder as
            // showCalHYPrice, so here showCalHYPrice means member prices came from the template.
            decimal sumHYMoney = 0;
            decimal sumYuanTotal = 0;
            decimal sumWeiSongDan = 0;

            Dictionary<string, decimal> dic;
            #region 打印菜品信息
            for (int i = 0; i < dtOrderZhuoTaiDish.Rows.Count; i++)
            {
                DataRow drTemp = dtOrderZhuoTaiDish.Rows[i];
                // Rows with zero or negative quantity are skipped entirely, neither printed nor
                // summed, which also keeps the per-unit divisions by DishNum below off zero.
                if (decimal.Parse(drTemp["DishNum"].ToString()) <= decimal.Zero)
                    continue;

                // peicaicall is this row's side-dish money from getPeiCaiMoneyForDuiZhangDan,
                // folded into the member-price figures below.
                decimal peicaicall = getPeiCaiMoneyForDuiZhangDan(drTemp);

                //增加生成服务费该份对账单
                if (param.showServiceFee && "服务费".Equals(drTemp["DishName"].ToString().Trim()))
                {
                    sumYuanTotal += decimal.Parse(drTemp["DishTotalMoney"].ToString());

                    if (drTemp["DishStatusID"].ToString().Equals("0"))
                        sumWeiSongDan += decimal.Parse(drTemp["DishTotalMoney"].ToString());
                    if (isShowPriceForZheKou & showCalHYPrice)
                    {
                        sumHYMoney += Convert.ToDecimal(drTemp["DishVIPPrice"].ToString()) * Convert.ToDecimal(drTemp["DishNum"].ToString())
                            + Convert.ToDecimal(drTemp["DishZuoFaMoney"].ToString()) + peicaicall;
                    }
                    continue;
                }

                // Prefixes stack outward: (套) for packages, then (特) for special price, then ↓
                // when the row has a discount, e.g. ↓(特)(套) followed by the name.
                string name = Common.convertToBool(drTemp["IsPackage"]) ? "(套)" + drTemp["DishName"].ToString().Trim() : drTemp["DishName"].ToString().Trim();
                if (Common.convertToBool(drTemp["IsTeJia"]))
                    name = "(特)" + name;
                if (decimal.Parse(drTemp["DishZheKouMoney"].ToString()) > decimal.Zero)
                    name = "↓" + name;
                // When surcharges do not get their own line, cooking options and flavours are
                // appended to the name with commas, each only when its own show flag is on.
                if (!param.showZuoFaAddPrice)
                {
                    if (!object.Equals(drTemp["ZuoFaNames"], null) && !string.IsNullOrEmpty(drTemp["ZuoFaNames"].ToString().Trim()) && param.showZuoFa)
                        name = name + "," + drTemp["ZuoFaNames"].ToString().Trim();
                    if (!object.Equals(drTemp["KouWeiNames"], null) && !string.IsNullOrEmpty(drTemp["KouWeiNames"].ToString().Trim()) && param.showKouWei)
                        name = name + "," + drTemp["KouWeiNames"].ToString().Trim();
                }
                // The unit price is the dish's SalePrice with showYuanJia, otherwise the line
                // total divided by quantity, e.g. 45 for 3 portions gives 15.
                decimal price = param.showYuanJia
                    ? decimal.Parse(drTemp["SalePrice"].ToString())
                    : decimal.Parse(drTemp["DishTotalMoney"].ToString()) / decimal.Parse(drTemp["DishNum"].ToString());
                //计算会员价/会员价总价
                if (isShowPriceForZheKou)
                {
                    if (showCalHYPrice)
                    {
                        // The member total adds VIP price times quantity, plus option money, plus
                        // side-dish money, e.g. 12 × 2 + 4 + 0 = 28.
                        sumHYMoney += Convert.ToDecimal(drTemp["DishVIPPrice"].ToString()) * Convert.ToDecimal(drTemp["DishNum"].ToString())
                            + Convert.ToDecimal(drTemp["DishZuoFaMoney"].ToString()) + peicaicall;
                    }
                    // In this layout the last column is the member line total, (VIP price + option
                    // money per unit + side-dish money) × quantity, e.g. (12 + 4/2 + 0) × 2 = 28,
                    // after the line total.
                    if (param.showHuiYuanJiaZongJia)
                    {
                        //如果菜名称太长则分两行打印
                        if (getStrLength(name, 1) > 11)
                        {
                            //上一行
                            duiZhangDanText.Append(DanJu.getPrintLine(name, 0, 0));
                            //下一行
                            string nextline = this.fixStringLength(" ", 11, 0)
                                + fixLeftStringLength(this.getUnitFormatter(decimal.Parse(drTemp["DishNum"].ToString()), drTemp["UnitName"].ToString()) + drTemp["UnitName"].ToString(), 7, 0)
                                + fixLeftStringLength(Common.decimalFormatter(price), 6, 0)
                                + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(drTemp["DishTotalMoney"].ToString())), 7, 0)
                                + fixLeftStringLength(Common.decimalFormatter(
                                            (
                                                (decimal.Parse(drTemp["DishVIPPrice"].ToString())
                                                 + decimal.Parse(drTemp["DishZuoFaMoney"].ToString()) / decimal.Parse(drTemp["DishNum"].ToString())
                                                 + peicaicall
                                                ) * decimal.Parse(drTemp["DishNum"].ToString())
                                            )), 7, 0
                                      );
                            duiZhangDanText.Append(DanJu.getPrintLine(nextline, 0, int.Parse(param.selDishFont)));
                        }
                        else
                        {

                            string firstline = this.fixStringLength(name, 11, 0)
                              + fixLeftStringLength(this.getUnitFormatter(decimal.Parse(drTemp["DishNum"].ToString()), drTemp["UnitName"].ToString()) + drTemp["UnitName"].ToString(), 7, 0)
                              + fixLeftStringLength(Common.decimalFormatter(price), 6, 0)
                              + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(drTemp["DishTotalMoney"].ToString())), 7, 0)
                              + fixLeftStringLength(Common.decimalFormatter(
                                          (
                                              (decimal.Parse(drTemp["DishVIPPrice"].ToString())
                                               + decimal.Parse(drTemp["DishZuoFaMoney"].ToString()) / decimal.Parse(drTemp["DishNum"].ToString())
                                               + peicaicall
                                              ) * decimal.Parse(drTemp["DishNum"].ToString())
                                          )), 7, 0
                                    );
                            duiZhangDanText.Append(DanJu.getPrintLine(firstline, 0, int.Parse(param.selDishFont)));
                        }









                    }
                    else
                    {


                        //如果菜名称太长则分两行打印
                        if (getStrLength(name, 1) > 11)
                        {
                            //上一行
                            duiZhangDanText.Append(DanJu.getPrintLine(name, 0, 0));
                            //下一行
                            string nextline = this.fixStringLength(" ", 11, 0)
                                + fixLeftStringLength(this.getUnitFormatter(decimal.Parse(drTemp["DishNum"].ToString()), drTemp["UnitName"].ToString()) + drTemp["UnitName"].ToString(), 7, 0)
                                + fixLeftStringLength(Common.decimalFormatter(price), 6, 0)
                                + fixLeftStringLength(Common.decimalFormatter(
                                            (decimal.Parse(drTemp["DishVIPPrice"].ToString())
                                                + decimal.Parse(drTemp["DishZuoFaMoney"].ToString()) / decimal.Parse(drTemp["DishNum"].ToString())
                                                + peicaicall)), 7, 0
                                    )
                                + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(drTemp["DishTotalMoney"].ToString())), 7, 0);
                            duiZhangDanText.Append(DanJu.getPrintLine(nextline, 0, int.Parse(param.selDishFont)));
                        }
                        else
                        {

                            // Here the member column is a unit price, VIP price plus option money
                            // per unit plus side-dish money, e.g. 12 + 4/2 + 0 = 14, and the line
                            // total comes last.
                            string firstline = this.fixStringLength(name, 11, 0)
                                  + fixLeftStringLength(this.getUnitFormatter(decimal.Parse(drTemp["DishNum"].ToString()), drTemp["UnitName"].ToString()) + drTemp["UnitName"].ToString(), 7, 0)
                                  + fixLeftStringLength(Common.decimalFormatter(price), 6, 0)
                                  + fixLeftStringLength(Common.decimalFormatter(
                                              decimal.Parse(drTemp["DishVIPPrice"].ToString())
                                                  + decimal.Parse(drTemp["DishZuoFaMoney"].ToString()) / decimal.Parse(drTemp["DishNum"].ToString())
                                                  + peicaicall), 7, 0
                                        )
                                  + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(drTemp["DishTotalMoney"].ToString())), 7, 0);
                            duiZhangDanText.Append(DanJu.getPrintLine(firstline, 0, int.Parse(param.selDishFont)));
                        }
                    }
                }
                else
                {
                    //如果菜名称太长则分两行打印
                    if (getStrLength(name, 1) > 15)
                    {
                        //上一行
                        duiZhangDanText.Append(DanJu.getPrintLine(name, 0, 0));
                        //下一行
                        string nextline = this.fixStringLength(" ", 15, 0)
                            + fixLeftStringLength(this.getUnitFormatter(decimal.Parse(drTemp["DishNum"].ToString()), drTemp["UnitName"].ToString()) + drTemp["UnitName"].ToString(), 9, 0)
                            + fixLeftStringLength(Common.decimalFormatter(price), 7, 0)
                            + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(drTemp["DishTotalMoney"].ToString())), 7, 0);
                        duiZhangDanText.Append(DanJu.getPrintLine(nextline, 0, int.Parse(param.selDishFont)));
                    }
                    else
                    {
                        // Without price columns, the widths are 15 for the name, 9 for quantity,
                        // and 7 each for price and amount, and names wider than 15 wrap.
                        string firstline = this.fixStringLength(name, 15, 0)
                            + fixLeftStringLength(this.getUnitFormatter(decimal.Parse(drTemp["DishNum"].ToString()), drTemp["UnitName"].ToString()) + drTemp["UnitName"].ToString(), 9, 0)
                            + fixLeftStringLength(Common.decimalFormatter(price), 7, 0)
                            + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(drTemp["DishTotalMoney"].ToString())), 7, 0);
                        duiZhangDanText.Append(DanJu.getPrintLine(firstline, 0, int.Parse(param.selDishFont)));

                    }

                }

                //打印做法
                if (param.showZuoFaAddPrice)
                {
                    // With separate surcharge lines, options and flavours are joined with a comma,
                    // indented and printed with +money, only when the surcharge is non-zero. Text
                    // wider than 20 goes on its own line and the amount follows on a padded line.
                    string zuofaandkouwei = string.Empty;
                    if (!object.Equals(drTemp["ZuoFaNames"], null) && !string.IsNullOrEmpty(drTemp["ZuoFaNames"].ToString().Trim()))
                        zuofaandkouwei = drTemp["ZuoFaNames"].ToString().Trim();
                    if (!object.Equals(drTemp["KouWeiNames"], null) && !string.IsNullOrEmpty(drTemp["KouWeiNames"].ToString().Trim()))
                    {
                        if (string.IsNullOrEmpty(zuofaandkouwei))
                            zuofaandkouwei = drTemp["KouWeiNames"].ToString().Trim();
                        else
                            zuofaandkouwei = zuofaandkouwei + "," + drTemp["KouWeiNames"].ToString().Trim();
                    }

                    decimal dishZuofaMoney = decimal.Parse(drTemp["DishZuoFaMoney"].ToString());
                    if (!string.IsNullOrEmpty(zuofaandkouwei) && dishZuofaMoney != decimal.Zero)
                    {
                        zuofaandkouwei = "  " + zuofaandkouwei;
                        if (getStrLength(zuofaandkouwei, 1) > 20)
                        {
                            duiZhangDanText.Append(DanJu.getPrintLine(zuofaandkouwei, 0, int.Parse(param.selDishFont)));
                            string line = fixStringLength(" ", 20, 0) + fixLeftStringLength("+" + Common.decimalFormatter(dishZuofaMoney), 10, 0);
                            duiZhangDanText.Append(DanJu.getPrintLine(line, 0, int.Parse(param.selDishFont)));
                        }
                        else
                        {
                            string line = fixStringLength(zuofaandkouwei, 20, 0) + fixLeftStringLength("+" + Common.decimalFormatter(dishZuofaMoney), 10, 0);
                            duiZhangDanText.Append(DanJu.getPrintLine(line, 0, int.Parse(param.selDishFont)));
                        }
                    }
                }

                //添加菜品备注
                if (isHandleDishData() && !object.Equals(null, drTemp["Memo"]) && !string.IsNullOrEmpty(drTemp["Memo"].ToString().Trim()))
                    duiZhangDanText.Append(DanJu.getPrintLine(drTemp["Memo"].ToString().Trim(), 0, 0));

                //对账单打印配菜名称
                string peicaimemo = "";
                // Memo6 holds comma-separated side-dish names; empty entries are dropped and each
                // name becomes its own (配) line, e.g. "a,,b" gives two lines.
                if (!object.Equals(drTemp["Memo6"], null) && !string.IsNullOrEmpty(drTemp["Memo6"].ToString().Trim()))
                    peicaimemo = drTemp["Memo6"].ToString().Trim();
                if (!string.IsNullOrEmpty(peicaimemo))
                {
                    string[] peicaiArr = peicaimemo.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string peicaiitem in peicaiArr)
                    {
                        duiZhangDanText.Append(DanJu.getPrintLine("(配)" + peicaiitem, 0, int.Parse(param.selDishFont)));
                    }
                }

                // Each printed row adds its DishTotalMoney to sumYuanTotal, and rows with status
                // "0" also add it to sumWeiSongDan.
                sumYuanTotal += decimal.Parse(drTemp["DishTotalMoney"].ToString());

                if (drTemp["DishStatusID"].ToString().Equals("0"))
                    sumWeiSongDan += decimal.Parse(drTemp["DishTotalMoney"].ToString());

                // 打印套菜明细
                if (param.showTaoCanDish && Common.convertToBool(drTemp["IsPackage"]))
                {
                    // Package contents are read by the package row's UID and ordered like the main
                    // list: by add order when not merging and display mode is "0", otherwise by
                    // type print order and dish display order.
                    string taocansql = "  ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                    if (!param.showMergeSameDishPrint && param.selDishDisplay.Equals("0"))
                    {
                        taocansql=" " +
                      "ORDER BY OrderPackageDishDetail.DishDisplayOrder,OrderPackageDishDetail.AddTime ";
                    }
                    string strSql7 = "SELECT OrderPackageDishDetail.*,BaseDish.Memo FROM OrderPackageDishDetail "
                    + "INNER JOIN BaseDish ON BaseDish.UID = OrderPackageDishDetail.DishID " +
                     " inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID " +
                    "  WHERE OrderPackageDishDetail.OrderZhuoTaiDishID = '" + escapeSqlValue(drTemp["UID"].ToString()) + "' " + taocansql;
                    DataTable dt7 = this.executeQuery(strSql7);
                    for (int j = 0; j < dt7.Rows.Count; j++)
                    {
                        DataRow drTemp2 = dt7.Rows[j];
                        // With showTaoCanDishNum, the shown quantity is package quantity × (gifted
                        // + detail quantity) minus returned gifts, with a null TuiCaiSum read as
                        // 0. E.g. 2 × (0 + 1) - 0 = 2. When the product is 0, the returned count
                        // itself is shown.
                        decimal dishNum = decimal.Parse(drTemp2["DishNum"].ToString());

                        if (param.showTaoCanDishNum)
                        {
                            //原始数量是不会退菜的，退菜的是送的数量(增加送菜退菜打印出问题)
                            decimal zengsongDishTuicai = (object.Equals(drTemp2["TuiCaiSum"], null) || Convert.IsDBNull(drTemp2["TuiCaiSum"])) ? decimal.Zero :
                                            Convert.ToDecimal(drTemp2["TuiCaiSum"].ToString());

                            dishNum = decimal.Parse(drTemp["DishNum"].ToString()) * (decimal.Parse(drTemp2["DishZengSongNum"].ToString()) + dishNum);
                            dishNum = dishNum == decimal.Zero ? zengsongDishTuicai : dishNum - zengsongDishTuicai;
                        }

                        // Content names wider than 24 print alone, and the quantity follows on a
                        // line that starts with * padded to 24. The quantity column is 10 wide.
                        if (getStrLength("*" + drTemp2["DishName"].ToString().Trim()) > 24)
                        {
                            duiZhangDanText.Append(DanJu.getPrintLine("*" + drTemp2["DishName"].ToString().Trim(), 0, int.Parse(param.selDishFont)));
                            duiZhangDanText.Append(DanJu.getPrintLine(this.fixStringLength("*", 24) + fixLeftStringLength(this.getUnitFormatter(dishNum, drTemp2["UnitName"].ToString()) + drTemp2["UnitName"].ToString(), 10, 0), 0, int.Parse(param.selDishFont)));
                        }
                        else
                        {
                            duiZhangDanText.Append(DanJu.getPrintLine(this.fixStringLength("*" + drTemp2["DishName"].ToString().Trim(), 24) + fixLeftStringLength(this.getUnitFormatter(dishNum, drTemp2["UnitName"].ToString()) + drTemp2["UnitName"].ToString(), 10, 0), 0, int.Parse(param.selDishFont)));
                        }


                        //添加菜品备注
                        if (isHandleDishData() && !object.Equals(null, drTemp2["Memo"]) && !string.IsNullOrEmpty(drTemp2["Memo"].ToString().Trim()))
                            duiZhangDanText.Append(DanJu.getPrintLine(drTemp2["Memo"].ToString().Trim(), 0, 0));

                    }
                }
            }
            #endregion

            // generate reads these three keys by name, so they must stay exactly as written here.
            dic = new Dictionary<string, decimal>();
            dic.Add("sumHYMoney", sumHYMoney);
            dic.Add("sumYuanTotal", sumYuanTotal);
            dic.Add("sumWeiSongDan", sumWeiSongDan);

            return dic;
        }




    }
}
