/*
 * Builds the print text of a 58 mm settlement receipt for one historical order. It reads the
 * order, its tables, dishes, discounts and payments from the database and appends formatted lines
 * to a single StringBuilder. generate runs the queries and writes the sections in a fixed order:
 * header, dish list, totals, discounts, statistics, payments, member details and footer. It then
 * passes the text to printDanJuNum. The dish list is printed either by an inline path that groups
 * dishes under their Memo8 label or by PrintJieZhangDan58Dish, which prints a list of dish rows
 * and the items inside each package. Both paths read display flags from the inherited param
 * object, and generate fills in unset flags with defaults before any section reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AlsaTec {

	/// <summary>
	/// Receipt generator for 58 mm paper. It sets the paper type in both constructors and overrides
	/// how its settings string and its text are produced, relying on the inherited query, layout
	/// and printer helpers.
	/// </summary>
	public class JieZhangDan58 : JieZhangDan {

		/// <summary>
		/// Sets only the paper type; no database command is passed to the base here.
		/// </summary>
		public JieZhangDan58() {
			paperType = E_PaperType.五十八毫米;
		}

		/// <summary>
		/// Passes cmd to the base constructor, then fixes the paper type to 58 mm like the
		/// parameterless constructor.
		/// </summary>
		public JieZhangDan58(IDbCommand cmd) : base(cmd) {
            paperType = E_PaperType.五十八毫米;
		}

        /// <summary>
        /// Supplies this receipt's stored settings from the system config key JieZhangDan58,
        /// falling back to an empty string when the key has no value.
        /// </summary>
        protected override String getDanJuParam() {
            return Common.getSystemConfig("JieZhangDan58", "");
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a single-quoted SQL literal, e.g.
        /// ab'c becomes ab''c. A null value is returned as null, and string concatenation then
        /// turns it into an empty literal ''.
        /// </summary>
        private static String escapeSqlValue(String value) {
            return value == null ? null : value.Replace("'", "''");
        }

		/// <summary>
		/// Returns the receipt text for orderid, or an empty string when no HisOrderInfo row has
		/// that UID. isBuDa marks a reprint in the title and is also passed to printDanJuNum.
		/// isWaiMai replaces the dine-in header lines with the delivery address block and enables
		/// the secure card image. isOpenQianXiang appends printQianXiang output after the cut.
		/// isWeiXin is not read in this method.
		/// </summary>
		public override String generate(string orderid, bool isOpenQianXiang, bool isWeiXin, bool isWaiMai, bool isBuDa) {
            #region 初始化默认值
            // Settings can be missing from the stored config, so these flags are normalised before
            // any section reads them. showDishTypeName becomes true only when it is explicitly
            // true, selWMTitleFont defaults to font "0", showYHQType defaults to on, and the other
            // flags in this block default to off.
            param.showDishTypeName = (!Object.Equals(param.showDishTypeName, null)) && (param.showDishTypeName == true);
            param.selWMTitleFont = Object.Equals(param.selWMTitleFont, null) ? "0" : param.selWMTitleFont;
            param.showYHQType = (Object.Equals(param.showYHQType, null)) ? true : param.showYHQType;
            param.showZuoFaAddPrice = Object.Equals(param.showZuoFaAddPrice, null) ? false : param.showZuoFaAddPrice;
            param.showCallNumberCode = Object.Equals(param.showCallNumberCode, null) ? false : param.showCallNumberCode;
            param.showHYNameJM = Object.Equals(param.showHYNameJM, null) ? false : param.showHYNameJM;
            param.showJieSuanTime = Object.Equals(param.showJieSuanTime, null) ? false : param.showJieSuanTime;
            param.showConsumptionTotalAddZSMoney = Object.Equals(param.showConsumptionTotalAddZSMoney, null) ? false : param.showConsumptionTotalAddZSMoney;
            param.showServiceFee = Object.Equals(param.showServiceFee, null) ? false : param.showServiceFee;
            #endregion

            // Every query in this method splices in this escaped id. The raw orderid goes only to
            // the helper calls: DanXiangZheKou, GetZaiHuiDiscountForJieZhangDan,
            // printMeiTuanQuanMaForJieZhangDan, RememberPrintCount and
            // JieZhangDanAutoPrintFaPiaoVouchers.
            String safeOrderId = escapeSqlValue(orderid);
            String sql = "SELECT * FROM HisOrderInfo WHERE UID='" + safeOrderId + "'";
            String detailSql = "SELECT * FROM HisOrderZhuoTai WHERE OrderID='" + safeOrderId + "'";
            String dishDetailSql = "";
            // Looks for dish rows that carry a Memo8 label, excluding empty, NULL and the literal
            // value (''). One such row is enough to switch both the dish query and the later dish
            // printing to the label-grouped layout.
            String memoSql = "select * from HisOrderZhuoTaiDish where OrderID= '"+safeOrderId+"' and Memo8!='' and Memo8  is not NULL  and Memo8!='('''')' ";
            DataTable memoData = this.executeQuery(memoSql);
            if (memoData.Rows.Count > 0) {
                // Labelled layout: every dish row of the order is read unmerged, together with its
                // BaseDish memo, sale price and type name. Rows are ordered by type print order,
                // then dish display order. The inner joins drop rows whose dish or dish type no
                // longer exists.
                dishDetailSql = "select HisOrderZhuoTaiDish.*,BaseDish.Memo,BaseDish.SalePrice,BaseDishType.TypeName from HisOrderZhuoTaiDish inner join BaseDish on BaseDish.UID=HisOrderZhuoTaiDish.DishID inner join BaseDishType ON BaseDishType.UID = HisOrderZhuoTaiDish.DishTypeID where HisOrderZhuoTaiDish.OrderID='" + safeOrderId + "' order by BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
            } else {
                // Without merging, each top-level non-package row stays its own line and has its
                // UID replaced with '-1'. Package rows keep their real UID, which the package item
                // lookup later matches against OrderZhuoTaiDishID. Non-package rows that have a
                // ParentID are excluded from the first half of the UNION.
                if (!param.showMergeSameDishPrint) {
                    String

                    orderStr = "";
                    // selDishDisplay "0" keeps entry order (DishDisplayOrder, then AddTime). Any
                    // other value sorts by dish type print order and dish display order, so the
                    // type grouping below meets each type first in print order.
                    if (param.selDishDisplay.Equals("0")) {
                        orderStr = "  t.DishDisplayOrder,t.AddTime ";
                    } else {
                        orderStr = " BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                    }
                    dishDetailSql = @"select t.*,BaseDish.Memo,BaseDish.SalePrice,BaseDishType.TypeName from (SELECT '-1' AS UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishTotalMoney DishTotalMoney,DishZuoFaMoney DishZuoFaMoney,DishNum DishNum,DishTuiCaiNum DishTuiCaiNum,DishZengSongNum DishZengSongNum,DishZheKouMoney DishZheKouMoney,DishPaidMoney DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,AddTime,DishDisplayOrder  FROM HisOrderZhuoTaiDish WHERE  OrderID='" + safeOrderId + "' AND IsPackage <> 1 AND IFNULL(ParentID,'')= ''   UNION ALL SELECT UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishTotalMoney,DishZuoFaMoney,DishNum,DishTuiCaiNum,DishZengSongNum,DishZheKouMoney,DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,AddTime,DishDisplayOrder FROM HisOrderZhuoTaiDish WHERE OrderID='" + safeOrderId + "' AND IsPackage = 1)  as t INNER JOIN BaseDish ON BaseDish.UID = t.DishID INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID ORDER BY  " + orderStr; ;
                }

                else {
                    // Merged layout: non-package rows that share dish, name, practices, tastes,
                    // prices, unit, type, special-price flag and Memo6 are summed into one line.
                    // For example, two rows of 1 portion at 12.00 become one row of 2 portions at
                    // 24.00. UNION, unlike UNION ALL, also removes duplicate rows from the
                    // combined result. This layout always orders by type.
                    dishDetailSql = @"select t.*,BaseDish.Memo,BaseDish.SalePrice,BaseDishType.TypeName from (SELECT '-1' AS UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,SUM(DishTotalMoney) DishTotalMoney,SUM(DishZuoFaMoney) DishZuoFaMoney,SUM(DishNum) DishNum,SUM(DishTuiCaiNum) DishTuiCaiNum,SUM(DishZengSongNum) DishZengSongNum,SUM(DishZheKouMoney) DishZheKouMoney,SUM(DishPaidMoney) DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6  FROM HisOrderZhuoTaiDish WHERE  OrderID='" + safeOrderId + "' AND IsPackage <> 1 AND IFNULL(ParentID,'')= '' GROUP BY DishID,DishName,ZuoFaNames,KouWeiNames,DishPrice,DishVIPPrice,UnitName,IsPackage,DishTypeID,IsTeJia,Memo6  UNION  SELECT UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishTotalMoney,DishZuoFaMoney,DishNum,DishTuiCaiNum,DishZengSongNum,DishZheKouMoney,DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6 FROM HisOrderZhuoTaiDish WHERE OrderID='" + safeOrderId + "' AND IsPackage = 1)  as t INNER JOIN BaseDish ON BaseDish.UID = t.DishID INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder";
                }

            }
            // Order discounts whose BAK2 is not '0', together with the matching template's
            // IsHuiYuanPrice when a template exists; the LEFT JOIN keeps discounts without a
            // template.
            String discountSql = "SELECT HisOrderZheKou.*,BaseZheKouTemplate.IsHuiYuanPrice FROM HisOrderZheKou LEFT JOIN BaseZheKouTemplate ON HisOrderZheKou.ZKID = BaseZheKouTemplate.UID WHERE HisOrderZheKou.OrderID='" + safeOrderId + "' AND HisOrderZheKou.BAK2 <> '0'";
            // Valid settlement rows in settlement order, joined to their finance subject so that
            // IfShiShou decides whether a row counts toward the received amount. The inner join
            // drops rows that have no matching subject.
            String payMannerSql = "SELECT HisOrderJieSuan.*,BaseCaiWuKeMu.IfShiShou FROM HisOrderJieSuan INNER JOIN BaseCaiWuKeMu ON HisOrderJieSuan.CWKMID = BaseCaiWuKeMu.UID WHERE HisOrderJieSuan.OrderID='" + safeOrderId + "' AND HisOrderJieSuan.IsValid = 1 ORDER BY HisOrderJieSuan.JieSuanOrder";
            String userId = Common.getCurrentUserID();
            // User row for the current user id, escaped the same way as the order id.
            String sql5 = "SELECT * FROM SysGroupUser WHERE UID='" + escapeSqlValue(userId) + "'";


            // The order header row drives the title, header lines and all totals. An unknown id
            // therefore returns an empty string before the remaining queries run.
            DataTable data = executeQuery(sql);
            if (data.Rows.Count == 0) {
                return "";
            }
            DataRow dataRow = data.Rows[0];

            DataTable data2 = null;
            // The statistics query runs only when its section will print. Otherwise data2 stays
            // null, and the later section checks for that.
            if (param.showStatisticsType) {
                // Sums total and paid money per dish statistics type. Dishes whose BaseDish has no
                // statistics type fall under the name 其它 through the LEFT JOIN. Groups are ordered
                // by their numeric code after '#' characters are removed, e.g. '#12' sorts as 12.
                String sql2 = "SELECT IFNULL(sum(DishTotalMoney),0) as DishTotalMoney,IFNULL(sum(DishPaidMoney),0) as DishPaidMoney,IFNULL(StatisticsName,'其它') as StatisticsName FROM (  SELECT HisOrderZhuoTaiDish.DishTotalMoney,HisOrderZhuoTaiDish.DishPaidMoney,BaseDishStatisticsType.StatisticsName,CAST(replace(BaseDishStatisticsType.StatisticsCode,'#','') AS int) as StatisticsCode from HisOrderZhuoTaiDish  INNER JOIN BaseDish ON BaseDish.UID = HisOrderZhuoTaiDish.DishID  LEFT JOIN BaseDishStatisticsType ON BaseDish.StatisticsTypeID = BaseDishStatisticsType.UID  WHERE HisOrderZhuoTaiDish.OrderID = '" + safeOrderId + "') as t GROUP BY StatisticsCode,StatisticsName order by StatisticsCode";
                data2 = executeQuery(sql2);
            }

            DataTable zhuoTaiData = executeQuery(detailSql);
            // Dish rows are turned into dictionaries so both printing paths and the LINQ filters
            // below can read columns by name.
            List<Dictionary<String, Object>> dishData = Common.ToDictionaryList(this.executeQuery(dishDetailSql));
            DataTable zheKouData = this.executeQuery(discountSql);
            DataTable payManner = this.executeQuery(payMannerSql);
            DataTable sysGouUserInfo = this.executeQuery(sql5);
            String zheKouName = "折扣";
            // Takes only the first discount row's ZKName as the label for the discount line. With
            // no discount rows the label stays 折扣.
            for (int i = 0; i < zheKouData.Rows.Count; i++) {
                DataRow dr = zheKouData.Rows[i];
                zheKouName = dr["ZKName"].ToString();
                break;
            }
            StringBuilder jieZhangDanText = new StringBuilder();
            // Logo position "0" prints the logo above the title. Position "1" or an unset position
            // prints it in the footer instead.
            if (param.showLogo && param.showLogoPosition == "0") {
                jieZhangDanText.Append(this.printPic("logo.png",1));
            }

            // A reprint gets (补) in the title. An order with FanJieSuanNum above 0 also gets (反)
            // appended, e.g. 结账单(补)(反). Int32.Parse throws if the column does not hold an integer.
            String title = isBuDa ? "结账单(补)" : "结账单";
            if (Int32.Parse(dataRow["FanJieSuanNum"].ToString()) > 0) {
                title = title + "(反)";
            }
            // Welcome text slots "0" and "1" surround the title; slot "2" is written before the
            // remark in the footer.
            SetPositionWelcome(jieZhangDanText, "0");
            setTitle(jieZhangDanText, title, param);
            SetPositionWelcome(jieZhangDanText, "1");
            jieZhangDanText.Append(printBlank());
            String wangName = "";
            String zhuoTaiName = "";
            // Joins every table name with commas and trims the trailing one, e.g. tables A1 and A2
            // print as A1,A2. The waiter shown is taken from the first table that has a non-empty
            // WaiterName.
            for (int i = 0; i < zhuoTaiData.Rows.Count; i++) {
                zhuoTaiName = zhuoTaiName + zhuoTaiData.Rows[i]["ZhuoTaiName"]?.ToString() + ",";
                if (String.IsNullOrEmpty(wangName))
                    wangName = Object.Equals(zhuoTaiData.Rows[i]["WaiterName"], null) ? "" : zhuoTaiData.Rows[i]["WaiterName"].ToString();
            }
            zhuoTaiName = zhuoTaiName.TrimEnd(',');
            // 输出台号行
            int payDishFont = 3;
            // The table line uses the font number parsed from ztFont.
            Int32.TryParse(param.ztFont, out payDishFont);
            jieZhangDanText.Append(DanJu.getPrintLine(zhuoTaiName, 1, payDishFont));
            jieZhangDanText.Append(printBlank());
            // 输出服务员行

            String userCode = Object.Equals(dataRow["JieSuanUserName"], null) ? "" : dataRow["JieSuanUserName"].ToString();
            //如果未设置，默认开启服务员，为以前的界面 ，开启部分的功能
            param.showPeople1 = (param.showPeople1 == null || (Object.Equals(null, param.showPeople1))) ? true : param.showPeople1;
            // The cashier and opening-time lines, like showPeople1 just above, default to on when
            // unset. Configurations that lack these keys therefore still print them.
            param.showCashier1 = (param.showCashier1 == null || (Object.Equals(null, param.showCashier1))) ? true : param.showCashier1;
            param.showKaiTaiTime1 = (param.showKaiTaiTime1 == null || (Object.Equals(null, param.showKaiTaiTime1))) ? true : param.showKaiTaiTime1;

            // The cashier line prints for dine-in and delivery orders alike. The other header
            // lines depend on isWaiMai.
            if (param.showCashier1) jieZhangDanText.Append(DanJu.getPrintLine("收银员：" + userCode, 0));
            if (!isWaiMai) {
                if (param.showWaiter) jieZhangDanText.Append(DanJu.getPrintLine("服务员：" + wangName, 0));
                if (param.showPeople1) jieZhangDanText.Append(DanJu.getPrintLine("人数：" + dataRow["TotalPeopleNum"]?.ToString(), 0));
                // The meal period is resolved from the opening time, which is passed as a
                // yyyy-MM-ddTHH:mm:ss string.
                if (param.showCanBie) jieZhangDanText.Append(DanJu.getPrintLine("餐别：" + GetCanBieByAddTime(Convert.ToDateTime(dataRow["AddTime"]).ToString("yyyy-MM-ddTHH:mm:ss")), 0));
                // The member name line needs both the setting and a non-empty MemberName on the
                // order.
                if (param.showRelatedMemberInfo && !Object.Equals(dataRow["MemberName"], null) && !String.IsNullOrEmpty(dataRow["MemberName"].ToString())) jieZhangDanText.Append(DanJu.getPrintLine("会员名称：" + dataRow["MemberName"].ToString(), 0));
                // The order number prints when showZhangDanHao is on or unset.
                if (param.showZhangDanHao||Object.Equals(null,param.showZhangDanHao)) {
                    // With showOrderCodeBigger, the code is split before its last four characters
                    // and only those four go through getAnotherPrintCmd at size 3. For example,
                    // A1B2C3D4 prints A1B2 normally and C3D4 enlarged. The Substring calls expect
                    // OrderCode to have at least four characters.
                    if (param.showOrderCodeBigger) jieZhangDanText.Append(DanJu.getPrintLine("订单号：" + dataRow["OrderCode"].ToString().Substring(0, dataRow["OrderCode"].ToString().Length - 4) + getAnotherPrintCmd(dataRow["OrderCode"].ToString().Substring(dataRow["OrderCode"].ToString().Length - 4, 4), 0, 3), 0));
                    else jieZhangDanText.Append(DanJu.getPrintLine("订单号：" + dataRow["OrderCode"]?.ToString(), 0));
                }
                // Opening and settlement times print with date and seconds. The settlement time
                // additionally needs showJieSuanTime and a value in JieSuanTime.
                if (param.showKaiTaiTime1) jieZhangDanText.Append(DanJu.getPrintLine("开台时间：" + ((DateTime)dataRow["AddTime"]).ToString("yyyy-MM-dd HH:mm:ss"), 0));
                if (param.showJieSuanTime && !Object.Equals(dataRow["JieSuanTime"], null)) jieZhangDanText.Append(DanJu.getPrintLine("结算时间：" + ((DateTime)dataRow["JieSuanTime"]).ToString("yyyy-MM-dd HH:mm:ss"), 0));

            } else {
                // Delivery orders print the order number and contact block only when an address
                // row exists. Without one, this header shows no order number at all.
                String addressSql = "SELECT * FROM HisOrderWaiMaiAddress WHERE OrderId = '" + safeOrderId + "'";
                DataTable addressData = executeQuery(addressSql);
                if (addressData.Rows.Count > 0) {
                    DataRow addressData1 = addressData.Rows[0];
                    if (param.showOrderCodeBigger) jieZhangDanText.Append(DanJu.getPrintLine("订单号：" + dataRow["OrderCode"].ToString().Substring(0, dataRow["OrderCode"].ToString().Length - 4) + getAnotherPrintCmd(dataRow["OrderCode"].ToString().Substring(dataRow["OrderCode"].ToString().Length - 4, 4), 0, 3), 0));
                    else jieZhangDanText.Append(DanJu.getPrintLine("订单号：" + dataRow["OrderCode"]?.ToString(), 0));
                    // The contact lines use the font number from selWMTitleFont, which was
                    // defaulted to "0" at the start. Convert.ToInt32 throws on a non-numeric
                    // setting.
                    jieZhangDanText.Append(DanJu.getPrintLine("顾客：" + addressData1["LinkName"]?.ToString(), 0, Convert.ToInt32(param.selWMTitleFont)));
                    jieZhangDanText.Append(DanJu.getPrintLine("联系电话：" + addressData1["LinkTel"]?.ToString(), 0, Convert.ToInt32(param.selWMTitleFont)));
                    jieZhangDanText.Append(DanJu.getPrintLine("地址：" + addressData1["Address"]?.ToString(), 0, Convert.ToInt32(param.selWMTitleFont)));
                    // The T separator in ArriveTime is replaced with a space before parsing, and
                    // the time is reprinted as yyyy-MM-dd HH:mm:ss.
                    jieZhangDanText.Append(DanJu.getPrintLine("预约时间：" + DateTime.Parse(addressData1["ArriveTime"].ToString().Replace("T", " ")).ToString("yyyy-MM-dd HH:mm:ss"), 0));

                }
            }
            //如果未设置，默认开启打印时间，为以前的界面 ，开启部分的功能
            param.showPrintTime1 = (param.showPrintTime1 == null || (Object.Equals(null, param.showPrintTime1))) ? true : param.showPrintTime1;
            // The print time defaults to on when unset, like the other header lines.
            if (param.showPrintTime1) jieZhangDanText.Append(DanJu.getPrintLine("打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 0));
            jieZhangDanText.Append(printSeparatedLine());

            // Without Memo8 labels, the dish list prints plainly or grouped by dish type. With
            // labels, the else branch groups it by label.
            if (!(memoData.Rows.Count > 0)) {
                // AiBao printers use a 29-column dish layout (16 name, 6 quantity, 7 money) with
                // no unit price column, so only the name/quantity/amount header applies.
                if (DanJu.isAiBaoPrinter) {
                    jieZhangDanText.Append(DanJu.getPrintLine("品名              数量   金额", 0));
                    jieZhangDanText.Append(printSeparatedLine());

                    // Type grouping needs showDishTypeName together with selDishDisplay "1".
                    // Distinct DishTypeID values are collected in order of first appearance, which
                    // under this setting follows the type print order of the query.
                    if (param.showDishTypeName && param.selDishDisplay.Equals("1")) {
                        List<string> listDishType = new List<string>();
                        for (int i = 0; i < dishData.Count; i++) {
                            string dishTypeId = dishData[i]["DishTypeID"].ToString();
                            if (listDishType.IndexOf(dishTypeId) == -1) listDishType.Add(dishTypeId);
                        }

                        for (int i = 0; i < listDishType.Count; i++) {
                            // All dishes of the current type, kept in query order.
                            List<Dictionary<string, Object>> listDishShow = dishData.Where(p => p["DishTypeID"].ToString().Equals(listDishType[i])).ToList();

                            // A type for which JudgeIfPrintTypeName returns false is skipped
                            // completely, both its header and its dishes.
                            if (JudgeIfPrintTypeName(listDishShow, param.showServiceFee)) {
                                try {
                                    decimal bili = 0;
                                    // The type subtotal sums DishTotalMoney and leaves out 服务费
                                    // rows when the fee is shown separately. For example, dishes
                                    // of 20 and 30 plus a fee of 5 print 50.
                                    if (param.showServiceFee) bili = listDishShow.Where(p => p["DishName"].ToString() != "服务费").Sum(p => Convert.ToDecimal(p["DishTotalMoney"].ToString()));
                                    else bili = listDishShow.Sum(p => Convert.ToDecimal(p["DishTotalMoney"].ToString()));

                                    // The type header is laid out to width 24 in the dish font. If
                                    // that call or the subtotal parsing throws, the error is
                                    // logged and a plain --TypeName-- header is printed instead;
                                    // the type's dishes still follow.
                                    jieZhangDanText.Append(DanJu.getPrintLine(DishTypePrintToZhangDanText(listDishShow[0]["TypeName"].ToString(), 24, Int32.Parse(param.selDishFont), Common.decimalFormatter(bili)), 0, Int32.Parse(param.selDishFont)));
                                } catch (Exception ex) {
                                    Log.WriteLog("结账单 菜品类型打印，错误原因:" + ex.ToString());
									jieZhangDanText.Append(DanJu.getPrintLine("--" + listDishShow[0]["TypeName"].ToString() + "--", 0, Int32.Parse(param.selDishFont)));
                                }
                                this.PrintJieZhangDan58Dish(listDishShow, jieZhangDanText);
                            }

                        }

                    } else {
                        // Without type grouping, the whole dish list goes through in one call.
                        this.PrintJieZhangDan58Dish(dishData, jieZhangDanText);
                    }
                } else {
                    // Other printers use the 32-column layouts: with a unit price column (8 name,
                    // 7 quantity, 8 price, 9 money) or without one (18 name, 7 quantity, 7 money).
                    if (param.showDishPrice) {
                        jieZhangDanText.Append(DanJu.getPrintLine("品名       数量    单价     金额", 0));

                    } else {
                        jieZhangDanText.Append(DanJu.getPrintLine("品名                 数量   金额", 0));

                    }
                    jieZhangDanText.Append(printSeparatedLine());
                    // Same type grouping as the AiBao branch. Only the column header above
                    // differs, because PrintJieZhangDan58Dish picks the row layout itself.
                    if (param.showDishTypeName && param.selDishDisplay.Equals("1")) {
                        List<string> listDishType = new List<string>();
                        for (int i = 0; i < dishData.Count; i++) {
                            string dishTypeId = dishData[i]["DishTypeID"].ToString();
                            if (listDishType.IndexOf(dishTypeId) == -1) listDishType.Add(dishTypeId);
                        }

                        for (int i = 0; i < listDishType.Count; i++) {
                            List<Dictionary<string, Object>> listDishShow = dishData.Where(p => p["DishTypeID"].ToString().Equals(listDishType[i])).ToList();
                            
                            if (JudgeIfPrintTypeName(listDishShow, param.showServiceFee)) {
                                try {
                                    decimal bili = 0;
                                    if (param.showServiceFee) bili = listDishShow.Where(p => p["DishName"].ToString() != "服务费").Sum(p => Convert.ToDecimal(p["DishTotalMoney"].ToString()));
                                    else bili = listDishShow.Sum(p => Convert.ToDecimal(p["DishTotalMoney"].ToString()));

                                    jieZhangDanText.Append(DanJu.getPrintLine(DishTypePrintToZhangDanText(listDishShow[0]["TypeName"].ToString(), 24, Int32.Parse(param.selDishFont), Common.decimalFormatter(bili)), 0, Int32.Parse(param.selDishFont)));
                                } catch (Exception ex) {
                                    Log.WriteLog("结账单 菜品类型打印，错误原因:" + ex.ToString());
									jieZhangDanText.Append(DanJu.getPrintLine("--" + listDishShow[0]["TypeName"].ToString() + "--", 0, Int32.Parse(param.selDishFont)));
                                }
                                this.PrintJieZhangDan58Dish(listDishShow, jieZhangDanText);
                            }
                        }
                    } else {
                        this.PrintJieZhangDan58Dish(dishData, jieZhangDanText);
					}

                }
               

            }
            else {
				//如果商家未设置名称，则统一按以前的老版调整
				List<string> listTitle = new List<string>();
                // Collects the distinct Memo8 labels in order of first appearance and records
                // whether any row has no label. When both kinds exist, an empty label is added
                // last so the unlabelled rows print after all labelled groups.
                bool flagIsNotNull = false;
                for (int i = 0; i < dishData.Count; i++) {
                    Dictionary<string, Object> orderZhuoTaiDish = dishData[i];
                    
                      var memo8 = orderZhuoTaiDish.ContainsKey("Memo8")&&!Object.Equals(orderZhuoTaiDish["Memo8"], null) ? orderZhuoTaiDish["Memo8"].ToString() : "";
                    if (!String.IsNullOrEmpty(memo8) && !"('')".Equals(memo8)) {
                        if (!listTitle.Contains(memo8)) {
                            listTitle.Add(memo8);
                        }
                    }
                    if (String.IsNullOrEmpty(memo8) || "('')".Equals(memo8)) flagIsNotNull = true;
                }
                // For example, labels A and B plus one unlabelled row give the groups A, B and "".
                if (listTitle.Count > 0 & flagIsNotNull) {
                    listTitle.Add("");
                }
                // AiBao layout of the labelled list: name padded to 16, quantity to 6 and money to
                // 7.
                if (DanJu.isAiBaoPrinter) {
                    // For each label, the whole dish list is scanned and only rows whose Memo8
                    // equals that label are printed, so the work grows with labels times dishes.
                    for (int i = 0; i < listTitle.Count; i++) {
                        if (String.IsNullOrEmpty(listTitle[i])) {
                            // The empty label prints the --其他费用-- header. It is only ever added
                            // when flagIsNotNull is true, so this check always passes when the
                            // label is present.
                            if(flagIsNotNull)  jieZhangDanText.Append(DanJu.getPrintLine("--其他费用--", 1));
                        } else
                            jieZhangDanText.Append(DanJu.getPrintLine("--" + listTitle[i] + "--", 1));
                        for (int j = 0; j < dishData.Count; j++) {
                            Dictionary<string, Object> orderZhuoTaiDish = dishData[j];
                            var memo8 = orderZhuoTaiDish.ContainsKey("Memo8")&&!Object.Equals(orderZhuoTaiDish["Memo8"], null) ? orderZhuoTaiDish["Memo8"].ToString() : "";
                            if (!memo8.Equals(listTitle[i])) continue;
                            // Rows with zero or negative quantity are left out of the list.
                            if (decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) <= 0) {
                                continue;
                            }
                            // showZheHouJia prints the paid amount after discount instead of the
                            // total amount.
                            string moneyStr = param.showZheHouJia ? orderZhuoTaiDish["DishPaidMoney"].ToString() : orderZhuoTaiDish["DishTotalMoney"].ToString();
                            // Name markers stack outward: package (套), then special price (特),
                            // then ↓ when the row carries a discount, e.g. ↓(特)(套)Name.
                            string dishName = Common.convertToBool(orderZhuoTaiDish["IsPackage"]) ? "(套)" + orderZhuoTaiDish["DishName"].ToString().Trim() : orderZhuoTaiDish["DishName"].ToString().Trim();
                            if (Common.convertToBool(orderZhuoTaiDish["IsTeJia"])) dishName = "(特)" + dishName;
                            if (decimal.Parse(orderZhuoTaiDish["DishZheKouMoney"].ToString()) > 0) dishName = "↓" + dishName;

                            // Practice and taste names are appended after commas when their
                            // settings are on.
                            if (!Object.Equals(orderZhuoTaiDish["ZuoFaNames"], null) && !String.IsNullOrEmpty(orderZhuoTaiDish["ZuoFaNames"].ToString().Trim()) && param.showZuoFa) dishName = dishName + "," + orderZhuoTaiDish["ZuoFaNames"].ToString().Trim();
                            if (!Object.Equals(orderZhuoTaiDish["KouWeiNames"], null)&&!String.IsNullOrEmpty(orderZhuoTaiDish["KouWeiNames"].ToString().Trim())&&param.showKouWei) { dishName = dishName + "," + orderZhuoTaiDish["KouWeiNames"].ToString().Trim(); }

                            String dishMemo = "";
                            // Here each comma-separated Memo6 part is appended to the name.
                            // PrintJieZhangDan58Dish instead prints each part on its own (配) line.
                            if (orderZhuoTaiDish.ContainsKey("Memo6") && !Object.Equals(orderZhuoTaiDish["Memo6"], null) && !String.IsNullOrEmpty(orderZhuoTaiDish["Memo6"].ToString().Trim())) dishMemo = orderZhuoTaiDish["Memo6"].ToString().Trim();
                            if (!String.IsNullOrEmpty(dishMemo)) {
                                string[] dishMemoTextSplitArry = dishMemo.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string itemDishMemoText in dishMemoTextSplitArry) {
                                    dishName = dishName + "," + itemDishMemoText;
                                }
                            }

                            // A name wider than 16 prints on its own line, and the quantity and
                            // money go on a second line after 16 blanks. getStrLength is called
                            // with 1 for dish names, while package item names below use the
                            // one-argument form.
                            if (getStrLength(dishName, 1) > 16) {
                                var dishAddName = " ";
                                // The quantity shows as x followed by getUnitFormatter's result.
                                // Unlike PrintJieZhangDan58Dish, this path does not append
                                // UnitName after it.
                                var dishLine2 = fixStringLength(dishAddName, 16) + fixLeftStringLength("x" + getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()), orderZhuoTaiDish["UnitName"].ToString()) , 6) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(moneyStr)), 7);
                                jieZhangDanText.Append(DanJu.getPrintLine(dishName, 0));

                                jieZhangDanText.Append(DanJu.getPrintLine(dishLine2, 0));
                                // 名称过长
                            }
                            else {
                                var dishLine1 = fixStringLength(dishName, 16) + fixLeftStringLength("x" + getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()), orderZhuoTaiDish["UnitName"].ToString()) , 6) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(moneyStr)), 7);
                                jieZhangDanText.Append(DanJu.getPrintLine(dishLine1, 0));
                            }
                            // The BaseDish memo line needs isHandleDishData to be true and a
                            // non-empty Memo.
                            if (isHandleDishData() && orderZhuoTaiDish.ContainsKey("Memo") && !String.IsNullOrEmpty(orderZhuoTaiDish["Memo"].ToString().Trim()))
                                jieZhangDanText.Append(DanJu.getPrintLine(orderZhuoTaiDish["Memo"].ToString().Trim()));

                            // Package items are read per package row through its UID, keeping only
                            // DishStatusID 1. Entry order is used only when dishes are unmerged
                            // and selDishDisplay is "0", matching the main dish query.
                            if (param.showTaoCanDish && Common.convertToBool(orderZhuoTaiDish["IsPackage"])) {
                                String orderbytaocan = "  ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                                if (!param.showMergeSameDishPrint && param.selDishDisplay.Equals("0")) {
                                    orderbytaocan = " ORDER BY HisOrderPackageDishDetail.DishDisplayOrder,HisOrderPackageDishDetail.AddTime ";
                                }

                                String packageSql = "SELECT HisOrderPackageDishDetail.*,BaseDish.Memo FROM HisOrderPackageDishDetail INNER JOIN BaseDish ON BaseDish.UID = HisOrderPackageDishDetail.DishID inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID  WHERE HisOrderPackageDishDetail.OrderZhuoTaiDishID = '" + escapeSqlValue(orderZhuoTaiDish["UID"]?.ToString()) + "' AND HisOrderPackageDishDetail.DishStatusID = 1  " + orderbytaocan;
                                DataTable packageData = this.executeQuery(packageSql);
                                for (int j1 = 0; j1 < packageData.Rows.Count; j1++) {
                                    DataRow packRow = packageData.Rows[j1];
                                    // By default, the item quantity is the detail row's own
                                    // DishNum.
                                    decimal dishNum = decimal.Parse(packRow["DishNum"].ToString());
                                    if (param.showTaoCanDishNum) {
                                        decimal tuicaiNum = (Object.Equals(packRow["TuiCaiSum"], null)||Convert.IsDBNull(packRow["TuiCaiSum"])) ? 0 : Convert.ToDecimal(packRow["TuiCaiSum"].ToString());
                                        // With showTaoCanDishNum, the count scales with the
                                        // package quantity and subtracts returns. For example, 2
                                        // packages with 1 item and 0 gifted give 2, and TuiCaiSum
                                        // 1 makes it 1. When the product is 0, the return count
                                        // itself is shown.
                                        dishNum = decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) * (decimal.Parse(packRow["DishZengSongNum"].ToString()) + dishNum);
                                        dishNum = dishNum == 0 ? tuicaiNum : dishNum - tuicaiNum;
                                    }
                                    // On this path, package items use a 20-plus-9 layout, and a
                                    // name wider than 20 goes on its own line.
                                    if (getStrLength(packRow["DishName"].ToString().Trim()) > 20) {
                                        jieZhangDanText.Append(DanJu.getPrintLine("*" + packRow["DishName"].ToString().Trim(), 0));
                                        jieZhangDanText.Append(DanJu.getPrintLine(fixStringLength(" ", 20) + fixStringLength("x" + getUnitFormatter(dishNum, packRow["UnitName"].ToString()) , 9), 0));
                                    }
                                    else {
                                        jieZhangDanText.Append(DanJu.getPrintLine(fixStringLength("*" + packRow["DishName"].ToString().Trim(), 20) + fixStringLength("x" + getUnitFormatter(dishNum, packRow["UnitName"].ToString()), 9), 0));
                                    }
                                    if (isHandleDishData() && !String.IsNullOrEmpty(packRow["Memo"].ToString().Trim()))
                                        jieZhangDanText.Append(DanJu.getPrintLine(packRow["Memo"].ToString().Trim()));
                                }
                            }
                        }
                    }
                } else {
					// Non-AiBao labelled list: the same rules as above, with name width 18 and
					// quantity and money widths of 7.
					for (int i = 0; i < listTitle.Count; i++)
					{
                        if (string.IsNullOrEmpty(listTitle[i]))
                        {
                            if (flagIsNotNull) jieZhangDanText.Append(DanJu.getPrintLine("--其他费用--", 1));
                        }
                        else jieZhangDanText.Append(DanJu.getPrintLine("--" + listTitle[i] + "--", 1));
						for (int j = 0; j < dishData.Count; j++)
						{
							Dictionary<string, Object> orderZhuoTaiDish = dishData[j];
							var memo8 = orderZhuoTaiDish.ContainsKey("Memo8") && !Object.Equals(orderZhuoTaiDish["Memo8"], null) ? orderZhuoTaiDish["Memo8"].ToString() : "";
							if (!memo8.Equals(listTitle[i])) continue;
							if (decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) <= 0)
							{
								continue;
							}
							string moneyStr = param.showZheHouJia ? orderZhuoTaiDish["DishPaidMoney"].ToString() : orderZhuoTaiDish["DishTotalMoney"].ToString();
							string dishName = Common.convertToBool(orderZhuoTaiDish["IsPackage"]) ? "(套)" + orderZhuoTaiDish["DishName"].ToString().Trim() : orderZhuoTaiDish["DishName"].ToString().Trim();
							if (Common.convertToBool(orderZhuoTaiDish["IsTeJia"])) dishName = "(特)" + dishName;
							if (decimal.Parse(orderZhuoTaiDish["DishZheKouMoney"].ToString()) > 0) dishName = "↓" + dishName;

							if (!Object.Equals(orderZhuoTaiDish["ZuoFaNames"], null) && !String.IsNullOrEmpty(orderZhuoTaiDish["ZuoFaNames"].ToString().Trim()) && param.showZuoFa) dishName = dishName + "," + orderZhuoTaiDish["ZuoFaNames"].ToString().Trim();
							if (!Object.Equals(orderZhuoTaiDish["KouWeiNames"], null) && !String.IsNullOrEmpty(orderZhuoTaiDish["KouWeiNames"].ToString().Trim()) && param.showKouWei) dishName = dishName + "," + orderZhuoTaiDish["KouWeiNames"].ToString().Trim();

							String dishMemo = "";
							if (orderZhuoTaiDish.ContainsKey("Memo6") && !Object.Equals(orderZhuoTaiDish["Memo6"], null) && !String.IsNullOrEmpty(orderZhuoTaiDish["Memo6"].ToString().Trim())) dishMemo = orderZhuoTaiDish["Memo6"].ToString().Trim();
							if (!String.IsNullOrEmpty(dishMemo))
							{
								string[] dishMemoTextSplitArry = dishMemo.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
								foreach (string itemDishMemoText in dishMemoTextSplitArry)
								{
									dishName = dishName + "," + itemDishMemoText;
								}
							}

							if (getStrLength(dishName, 1) > 18)
							{
								var dishAddName = " ";
								var dishLine2 = fixStringLength(dishAddName, 18) + fixLeftStringLength("x" + getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()), orderZhuoTaiDish["UnitName"].ToString()) , 7) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(moneyStr)), 7);
								jieZhangDanText.Append(DanJu.getPrintLine(dishName, 0));

								jieZhangDanText.Append(DanJu.getPrintLine(dishLine2, 0));
								// 名称过长
							}
							else
							{
								var dishLine1 = fixStringLength(dishName, 18) + fixLeftStringLength("x" + getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()), orderZhuoTaiDish["UnitName"].ToString()), 7) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(moneyStr)), 7);
								jieZhangDanText.Append(DanJu.getPrintLine(dishLine1, 0));
							}
							if (isHandleDishData() && orderZhuoTaiDish.ContainsKey("Memo") && !String.IsNullOrEmpty(orderZhuoTaiDish["Memo"].ToString().Trim()))
								jieZhangDanText.Append(DanJu.getPrintLine(orderZhuoTaiDish["Memo"].ToString().Trim()));

							if (param.showTaoCanDish && Common.convertToBool(orderZhuoTaiDish["IsPackage"]))
							{
								String orderbytaocan = "  ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
								if (!param.showMergeSameDishPrint && param.selDishDisplay.Equals("0"))
								{
									orderbytaocan = " ORDER BY HisOrderPackageDishDetail.DishDisplayOrder,HisOrderPackageDishDetail.AddTime ";
								}
								String packageSql = "SELECT HisOrderPackageDishDetail.*,BaseDish.Memo FROM HisOrderPackageDishDetail INNER JOIN BaseDish ON BaseDish.UID = HisOrderPackageDishDetail.DishID   inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID   WHERE HisOrderPackageDishDetail.OrderZhuoTaiDishID = '" + escapeSqlValue(orderZhuoTaiDish["UID"]?.ToString()) + "' AND HisOrderPackageDishDetail.DishStatusID = 1  " + orderbytaocan;
								DataTable packageData = this.executeQuery(packageSql);
								for (int j1 = 0; j1 < packageData.Rows.Count; j1++)
								{
									DataRow packRow = packageData.Rows[j1];
									decimal dishNum = decimal.Parse(packRow["DishNum"].ToString());
									if (param.showTaoCanDishNum)
									{
										// The same package quantity rule as in the AiBao branch:
										// package quantity times (gifted plus item count), less
										// returns.
										decimal tuicaiNum = (Object.Equals(packRow["TuiCaiSum"], null) || Convert.IsDBNull(packRow["TuiCaiSum"])) ? 0 : Convert.ToDecimal(packRow["TuiCaiSum"].ToString());
										dishNum = decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) * (decimal.Parse(packRow["DishZengSongNum"].ToString()) + dishNum);
										dishNum = dishNum == 0 ? tuicaiNum : dishNum - tuicaiNum;
									}
									// Item names use an 18-plus-7 layout here, with 0 passed as an
									// extra argument to the padding helpers.
									if (getStrLength(packRow["DishName"].ToString().Trim()) > 18)
									{
										jieZhangDanText.Append(DanJu.getPrintLine("*" + packRow["DishName"].ToString().Trim(), 0));
										jieZhangDanText.Append(DanJu.getPrintLine(fixStringLength(" ", 18) + fixLeftStringLength("x" + getUnitFormatter(dishNum, packRow["UnitName"].ToString()), 7, 0), 0));
									}
									else
									{
										jieZhangDanText.Append(DanJu.getPrintLine(fixStringLength("*" + packRow["DishName"].ToString().Trim(), 18, 0) + fixLeftStringLength("x" + getUnitFormatter(dishNum, packRow["UnitName"].ToString()), 7, 0), 0));
									}
									if (isHandleDishData() && !String.IsNullOrEmpty(packRow["Memo"].ToString().Trim()))
										jieZhangDanText.Append(DanJu.getPrintLine(packRow["Memo"].ToString().Trim()));
								}
							}
						}

					}


				}

            }

            // Closes the dish list; every branch above ends here.
            jieZhangDanText.Append(printSeparatedLine());

            //Start赠送退菜菜品是否展示在结账单菜品详情后面
            if (param.showTuiCai) writeTuiCaiInfo(dishData, jieZhangDanText);
            // writeZengSongInfo is always called, and its returned sum can be added to the
            // consumption total below. Returned dishes are listed only when showTuiCai is on.
            decimal writeZengSongInfoSum = writeZengSongInfo(dishData, jieZhangDanText);
            decimal orderMoney = 0;
            // The consumption total is the actual amount when showConsumptionTotal is on,
            // otherwise the original amount. The gift sum is added when
            // showConsumptionTotalAddZSMoney is on, e.g. an original 100 plus gifts of 15 prints
            // 115.
            if (param.showConsumptionTotalAddZSMoney) {
                if (param.showConsumptionTotal) orderMoney = decimal.Parse(dataRow["OrderShiJiMoney"].ToString()) + writeZengSongInfoSum;
                else orderMoney = decimal.Parse(dataRow["OrderYuanShiMoney"].ToString()) + writeZengSongInfoSum;
            } else {
                if (param.showConsumptionTotal) orderMoney = decimal.Parse(dataRow["OrderShiJiMoney"].ToString());
                else orderMoney = decimal.Parse(dataRow["OrderYuanShiMoney"].ToString());
            }
            //End

            if (param.showServiceFee) {
                decimal serviceFee = 0;
                // Sums rows named exactly 服务费, using paid or total money to match the choice made
                // for orderMoney. The item total is orderMoney less that fee, e.g. 110 with a fee
                // of 10 prints 100 and 10.
                if (param.showConsumptionTotal) serviceFee = dishData.Where(p => p["DishName"].ToString().Equals("服务费")).Sum(p => Convert.ToDecimal(p["DishPaidMoney"].ToString()));
                else serviceFee = dishData.Where(p => p["DishName"].ToString().Equals("服务费")).Sum(p => Convert.ToDecimal(p["DishTotalMoney"].ToString()));
                jieZhangDanText.Append(DanJu.getPrintLine("品项合计:" + fixLeftStringLength(Common.decimalMoneyFormatter( orderMoney- serviceFee), 10), 2, 1));
                jieZhangDanText.Append(DanJu.getPrintLine("服务费:" + fixLeftStringLength(Common.decimalMoneyFormatter(serviceFee), 10), 2, 1));
            }
            jieZhangDanText.Append(DanJu.getPrintLine("消费合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(orderMoney), 10), 2, 1));
			// The member card line needs IsMember to convert to true from its string form and a
			// non-blank MemberID. HYCardIsEncrypt formats the number.
			if (Convert.ToBoolean(dataRow["IsMember"].ToString()) && !string.IsNullOrWhiteSpace(dataRow["MemberID"].ToString()))
			{
                jieZhangDanText.Append(DanJu.getPrintLine("会员卡:" + HYCardIsEncrypt(dataRow["MemberID"].ToString()), 0));
            }
            //修改单品折扣明细不打印问题
            List<String> ret4 = DanXiangZheKou(orderid, 58);
            // Discount detail defaults to on. The discount section itself prints when
            // showYouHuiInfo is unset or true and the discount, exemption and MoLing amounts do
            // not add up to zero.
            param.showYouHuiInfoDetail = (Object.Equals(param.showYouHuiInfoDetail, null)) ? true : param.showYouHuiInfoDetail; 
			if ((param.showYouHuiInfo==null || object.Equals(null, param.showYouHuiInfo) || param.showYouHuiInfo == true) &&
                (decimal.Parse(dataRow["OrderZheKouMoney"].ToString()) + decimal.Parse(dataRow["OrderYouMianMoney"].ToString())
                    + decimal.Parse(dataRow["OrderMoLingMoney"].ToString()) != 0)) {
                jieZhangDanText.Append(printSeparatedLine());
                jieZhangDanText.Append(DanJu.getPrintLine("优惠金额:", 0));
                // With detail on, each part prints as a negative amount followed by the total.
                // Without detail, only the combined total prints.
                if (param.showYouHuiInfoDetail) {

                    // When order-level discount rows exist, the discount prints under the first
                    // row's name and the item discount follows in brackets. Without such rows, the
                    // item discount from ret4 prints on its own.
                    if (zheKouData.Rows.Count > 0) {
                        if (decimal.Parse(dataRow["OrderZheKouMoney"].ToString()) != 0) jieZhangDanText.Append(DanJu.getPrintLine(zheKouName + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(dataRow["OrderZheKouMoney"].ToString())), 10), 2, 0));
                        if (param.showItemDiscount && ret4.Count > 0) {
                            jieZhangDanText.Append(DanJu.getPrintLine("(其中单品折扣:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(ret4[1]))+")",10), 2, 0));
                        }
                    } else {
                        if (ret4.Count > 0)
                            jieZhangDanText.Append(DanJu.getPrintLine("单品折扣:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(ret4[1])), 10), 2, 0));
                    }
                    if (decimal.Parse(dataRow["OrderYouMianMoney"].ToString()) != 0) jieZhangDanText.Append(DanJu.getPrintLine("优免:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(dataRow["OrderYouMianMoney"].ToString())), 10), 2, 0));
                    // A positive MoLing amount prints as 抹零 and a negative one as 四舍五入, both
                    // negated, e.g. -0.20 prints as 0.20 under 四舍五入. With showMoLingMoney off, the
                    // total leaves MoLing out.
                    if (param.showMoLingMoney) {
                        if (decimal.Parse(dataRow["OrderMoLingMoney"].ToString()) > 0) jieZhangDanText.Append(DanJu.getPrintLine("抹零:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(dataRow["OrderMoLingMoney"].ToString())), 10), 2, 0));
                        else if (decimal.Parse(dataRow["OrderMoLingMoney"].ToString()) < 0) jieZhangDanText.Append(DanJu.getPrintLine("四舍五入:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(dataRow["OrderMoLingMoney"].ToString())), 10), 2, 0));
                        // For example, a discount of 10, an exemption of 5 and MoLing of 0.5 print
                        // a total of -15.50.
                        jieZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(-(decimal.Parse(dataRow["OrderZheKouMoney"].ToString()) + decimal.Parse(dataRow["OrderYouMianMoney"].ToString()) + decimal.Parse(dataRow["OrderMoLingMoney"].ToString()))), 10), 2, 1));
                    } else {
                        jieZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(-(decimal.Parse(dataRow["OrderZheKouMoney"].ToString()) + decimal.Parse(dataRow["OrderYouMianMoney"].ToString()))), 10), 2, 1));
                    }
                } else {
                    jieZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(-(decimal.Parse(dataRow["OrderZheKouMoney"].ToString()) + decimal.Parse(dataRow["OrderYouMianMoney"].ToString()) + decimal.Parse(dataRow["OrderMoLingMoney"].ToString()))), 10), 2, 1));
                }

            }
            // The item discount text from ret4 is appended here whenever showItemDiscount is on,
            // even if the discount section above did not print.
            if (param.showItemDiscount && ret4.Count > 0) {
                jieZhangDanText.Append(ret4[0]);
            }
            // 统计类型
            if (param.showStatisticsType && !Object.Equals(data2, null) && data2.Rows.Count > 0) {
                jieZhangDanText.Append(printSeparatedLine());
                jieZhangDanText.Append(DanJu.getPrintLine("统计类型:", 0));
                decimal gouWuJie = 0;
                foreach (DataRow statisticsRow in data2.Rows) {
                    // The statistics total sums each group's DishTotalMoney, not its paid money,
                    // e.g. groups of 40 and 60 give 100.
                    gouWuJie = gouWuJie + decimal.Parse(statisticsRow["DishTotalMoney"].ToString());
                    jieZhangDanText.Append(DanJu.getPrintLine(statisticsRow["StatisticsName"].ToString().Trim() + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(statisticsRow["DishTotalMoney"].ToString())), 10), 2, 0));
                }
                jieZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(gouWuJie), 10), 2, 1));
            }
            // 在惠折扣事项
            GetZaiHuiDiscountForJieZhangDan(jieZhangDanText, orderid, decimal.Parse(dataRow["OrderYuanShiMoney"].ToString()));
            // needPayMoney sums ShiShouMoney over rows whose subject has IfShiShou. It is computed
            // in both branches because the received amount line needs it whether or not payments
            // are listed.
            decimal needPayMoney = 0;
            if (param.showPayManner) {
                // 无论是否显示都需要实收金额
                if (payManner.Rows.Count > 0) {
                    jieZhangDanText.Append(printSeparatedLine());
                    jieZhangDanText.Append(DanJu.getPrintLine("支付方式:", 0));
                    decimal zhaoLingMoney = 0;
                    bool flagXianJin = false;
                    for (int i = 0; i < payManner.Rows.Count; i++) {
                        DataRow payMannerDr = payManner.Rows[i];
                        if (Common.convertToBool(payMannerDr["IfShiShou"]))
                            needPayMoney = needPayMoney + decimal.Parse(payMannerDr["ShiShouMoney"].ToString());
                        // Non-cash rows print ShiShouMoney, with card, voucher or coupon detail
                        // when the extra data is present. Cash rows print the amount handed over
                        // and add up their change.
                        if (!isSpecialPayMannerInclude(payMannerDr["CWKMID"].ToString().Trim(), "现金")) {
                            String payMannerCode = payMannerDr["CWKMID"].ToString().Trim();
                            // Member card rows with Memo3 decode it from Base64 as JSON to show
                            // the formatted card number. If decoding or parsing fails, the
                            // exception is swallowed and that payment line is not printed.
                            if (isSpecialPayMannerInclude(payMannerCode, "会员卡") && payMannerDr["Memo3"] != null && payMannerDr["Memo3"].ToString().Trim() != "") {
                                try {
                                    String memo3Json = Common.decodeBase64(payMannerDr["Memo3"].ToString().Trim());
                                    JObject memo3Json1 = (JObject)JsonConvert.DeserializeObject(memo3Json);
                                    if (!Object.Equals(memo3Json1, null)) {
                                        jieZhangDanText.Append(DanJu.getPrintLine(payMannerDr["CWKMName"]?.ToString() + "(" + HYCardIsEncrypt(memo3Json1["cardNo"].ToString()) + "):" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(payMannerDr["ShiShouMoney"].ToString())), 10), 2, 0));
                                    }
                                } catch (Exception ex) {
                                }
                            } else if (isSpecialPayManner(payMannerCode, "抵用券") && payMannerDr["Memo1"] != null && payMannerDr["Memo1"].ToString().Trim() != "") jieZhangDanText.Append(DanJu.getPrintLine(payMannerDr["CWKMName"]?.ToString() + "(" + payMannerDr["Memo1"]?.ToString() + "张):" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(payMannerDr["ShiShouMoney"].ToString())), 10), 2, 0));
                            else if (isSpecialPayManner(payMannerCode, "优惠券") && payMannerDr["Memo3"] != null && payMannerDr["Memo3"].ToString().Trim() != "") {
                                // Coupon JSON supplies type and usecount. With showYHQType on, the
                                // converted coupon type name replaces the payment subject name.
                                try {
                                    String memo3Json = Common.decodeBase64(payMannerDr["Memo3"].ToString().Trim());
                                    JObject memo3Json2 = (JObject)JsonConvert.DeserializeObject(memo3Json);
                                    if (!Object.Equals(memo3Json2, null)) {
                                        if (param.showYHQType) jieZhangDanText.Append(DanJu.getPrintLine(CommonConvertMethod.QuanNameConvertToChineseName(memo3Json2["type"].ToString()) + "(" + memo3Json2["usecount"].ToString() + "张):" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(payMannerDr["ShiShouMoney"].ToString())), 10), 2, 0));
                                        else jieZhangDanText.Append(DanJu.getPrintLine(payMannerDr["CWKMName"]?.ToString() + "(" + memo3Json2["usecount"].ToString() + "张):" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(payMannerDr["ShiShouMoney"].ToString())), 10), 2, 0));
                                    }
                                } catch (Exception ex) {
                                }
                            } else {
                                    jieZhangDanText.Append(DanJu.getPrintLine(payMannerDr["CWKMName"]?.ToString() + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(payMannerDr["ShiShouMoney"].ToString())), 10), 2, 0));
                            }
                        } else {
                            // For example, cash of 100 with change of 12 prints 100 here, and -12
                            // under 找零 once after the loop.
                            jieZhangDanText.Append(DanJu.getPrintLine(payMannerDr["CWKMName"]?.ToString() + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(payMannerDr["ShouDaoMoney"].ToString())), 10), 2, 0));
                            zhaoLingMoney = zhaoLingMoney + decimal.Parse(payMannerDr["ZhaoLingMoney"].ToString());
                            flagXianJin = true;
                        }
                    }
                    if (flagXianJin) jieZhangDanText.Append(DanJu.getPrintLine("找零:" + fixLeftStringLength(Common.decimalMoneyFormatter(-zhaoLingMoney), 10), 2, 0));
                    

                    // The payment total prints OrderShiJiMoney from the order row, not the sum of
                    // the listed payments.
                    jieZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse( dataRow["OrderShiJiMoney"].ToString())), 10), 2, 1));
                }
            } else {
                // 仅获取实收金额
                if (payManner.Rows.Count > 0) {
                    // In this branch payments are only summed for the received amount, not
                    // printed.
                    for (int i = 0; i < payManner.Rows.Count; i++) {
                        DataRow payMannerDr = payManner.Rows[i];
                        if (Common.convertToBool(payMannerDr["IfShiShou"]))
                            needPayMoney = needPayMoney + decimal.Parse(payMannerDr["ShiShouMoney"].ToString());
                    }
                }

			}

			decimal moneyIsext = 0;
            if (param.showPaidInfo) {
                jieZhangDanText.Append(printSeparatedLine());
                // Prints the received amount, then optional deposit lines. moneyIsext records that
                // this block was printed.
                jieZhangDanText.Append(DanJu.getPrintLine("实收金额:" + fixLeftStringLength(Common.decimalMoneyFormatter(needPayMoney), 10), 2, 1));
                //在定金模式下多打印一个押金的计算
                try {
                    // In deposit mode "1", the order's deposits are summed and, when non-zero,
                    // printed with a combined total, e.g. a deposit of 50 and received 120 give
                    // 170. Errors are logged and do not stop printing.
                    String yaJinModel = Common.getSystemConfig("YaJinMode", "0");
                    if (yaJinModel.Equals("1")) {

                        String checkSql = " select IFNULL(SUM(PayMoney),0) as TotalDepositMoney from StoreDeposit  where OrderID='" + safeOrderId + "' ";
                        // data is reused for the deposit query, but dataRow still refers to the
                        // order row read earlier.
                        data = executeQuery(checkSql);
                        if (data.Rows.Count > 0) {
                            decimal orderTotalDepositMoney = Convert.ToDecimal(data.Rows[0][0].ToString());
                            if (orderTotalDepositMoney != 0) {
                                jieZhangDanText.Append(DanJu.getPrintLine("押金:" + fixLeftStringLength(Common.decimalMoneyFormatter(orderTotalDepositMoney), 10), 2, 1));
                                jieZhangDanText.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(orderTotalDepositMoney + needPayMoney), 10), 2, 1));
                            }
                        }
                    }
                } catch (Exception e) {
                    Log.WriteLine("", "结账单押金打印错误，错误原因:" + e.ToString());
                }
                moneyIsext = 1;
            }


            // When unset, the invoice line follows showPaidInfo.
            param.showFPMoney = (Object.Equals(param.showFPMoney, null)) ? param.showPaidInfo : param.showFPMoney;
            if (param.showFPMoney && decimal.Parse(dataRow["FaPiaoMoney"].ToString()) > 0) {
                // After the received block, only a blank line comes before the invoice amount.
                // Otherwise a separator starts a new section.
                if (moneyIsext == 1) {
                    jieZhangDanText.Append(printBlank());
                    jieZhangDanText.Append(DanJu.getPrintLine("发票金额:" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dataRow["FaPiaoMoney"].ToString())), 10), 2, 0));

                } else {
                    jieZhangDanText.Append(printSeparatedLine());
					jieZhangDanText.Append(DanJu.getPrintLine("发票金额:" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dataRow["FaPiaoMoney"].ToString())), 10), 2, 0));

                }
            }
            // Prints member detail for each member card payment row and signer detail for each
            // sign-bill row. An exception in any row is swallowed, so the remaining rows still
            // print.
            if (param.showHYInfo) {
                for (int i = 0; i < payManner.Rows.Count; i++) {
                    DataRow payMannerDr = payManner.Rows[i];
                    try {
                        if (isSpecialPayMannerInclude(payMannerDr["CWKMID"].ToString(), "会员卡") && !string.IsNullOrEmpty(payMannerDr["Memo3"].ToString())) {
                            try {
                                String memo3Json = Common.decodeBase64(payMannerDr["Memo3"].ToString());
                                JObject memo3Json3 = (JObject)JsonConvert.DeserializeObject(memo3Json);
                                if (!Object.Equals(memo3Json3, null)) {
                                    // The name, card and level lines need a non-empty memeberName.
                                    // The spend and balance lines print either way.
                                    if (!String.IsNullOrEmpty(memo3Json3["memeberName"].ToString())) {//主要是为了兼容之前bug产生的多余付房间到会员账户情况
                                        jieZhangDanText.Append(printBlank());
                                        // showHYNameJM keeps only the first character of the name
                                        // and appends ***.
                                        if (param.showHYNameJM) jieZhangDanText.Append(DanJu.getPrintLine("会员:" + memo3Json3["memeberName"].ToString().Substring(0, 1) + "***", 0));
                                        else jieZhangDanText.Append(DanJu.getPrintLine("会员:" + memo3Json3["memeberName"]?.ToString(), 0));
                                        jieZhangDanText.Append(DanJu.getPrintLine("会员卡卡号:" + HYCardIsEncrypt(memo3Json3["cardNo"].ToString()), 0));
                                        string cardLevelName = string.Empty;
                                        try {
                                            // cardLevelName can be missing from the JSON, in which
                                            // case an empty level is printed.
                                            cardLevelName = memo3Json3["cardLevelName"] == null ? "" : memo3Json3["cardLevelName"].ToString();
                                        } catch (Exception) {
                                            cardLevelName = "";
                                        }
                                        jieZhangDanText.Append(DanJu.getPrintLine("卡等级:" + cardLevelName, 0));
                                    }
                                    jieZhangDanText.Append(DanJu.getPrintLine(memo3Json3["payManner"].ToString() + "消费:" + Common.decimalMoneyFormatter(decimal.Parse(memo3Json3["payMoney"].ToString())), 0));

                                    // The split lines need zsHisMoney, czMoney and zsMoney in the
                                    // JSON plus showHuiYuanZengSongForDanJu. The recharge part is
                                    // payMoney less zsHisMoney, e.g. 50 and 10 give a recharge
                                    // part of 40 and a gift part of 10.
                                    bool hasChongZhi = memo3Json3["zsHisMoney"] != null && memo3Json3["czMoney"] != null && memo3Json3["zsMoney"] != null && param.showHuiYuanZengSongForDanJu;
                                    if (hasChongZhi) jieZhangDanText.Append(DanJu.getPrintLine("(充值部分:" + Common.decimalMoneyFormatter(decimal.Parse(memo3Json3["payMoney"].ToString()) - decimal.Parse(memo3Json3["zsHisMoney"].ToString())) + " 赠送部分:" + Common.decimalMoneyFormatter(decimal.Parse(memo3Json3["zsHisMoney"].ToString())) + ")", 0));

                                    // The remaining balance is czMoney plus zsMoney, e.g. 30 and 5
                                    // print 35.
                                    jieZhangDanText.Append(DanJu.getPrintLine("原金额:" + Common.decimalMoneyFormatter(decimal.Parse(memo3Json3["beforeMoney"].ToString())) + "剩余金额:" + Common.decimalMoneyFormatter(decimal.Parse(memo3Json3["czMoney"].ToString()) + decimal.Parse(memo3Json3["zsMoney"].ToString())), 0));

                                    if (hasChongZhi) {
                                        jieZhangDanText.Append(DanJu.getPrintLine("(充值余额:" + Common.decimalMoneyFormatter(decimal.Parse(memo3Json3["czMoney"].ToString())) + " 赠送余额:" + Common.decimalMoneyFormatter(decimal.Parse(memo3Json3["zsMoney"].ToString())) + ")", 0));

                                    }
                                }
                            } catch (Exception ex) {
                            }
                        } else if (isSpecialPayManner(payMannerDr["CWKMID"].ToString(), "签单")) {
                            // Memo3 holds the signer and the signing unit separated by a comma.
                            // With fewer than two parts, the index access throws and the outer
                            // catch skips the rest of that row.
                            string payAct = payMannerDr["Memo3"].ToString();
                            string[] payActSplitArry = payAct.Split(new char[] { ',' });
                            jieZhangDanText.Append(printBlank());
                            jieZhangDanText.Append(DanJu.getPrintLine("签单人:" + payActSplitArry[0] + "签单金额:" + Common.decimalMoneyFormatter(decimal.Parse(payMannerDr["ShiShouMoney"].ToString())), 0));
                            jieZhangDanText.Append(DanJu.getPrintLine("签单单位:" + payActSplitArry[1], 0));
                        }
                    } catch (Exception ex) {
                    }
                }
            }


            // Footer order: welcome slot 2, remark, printMeiTuanQuanMaForJieZhangDan output,
            // bottom logo, the 公众号.png image, delivery secure card, call number QR, print count
            // and cut. The printQianXiang command and the invoice vouchers follow after the cut.
            SetPositionWelcome(jieZhangDanText, "2");
            if (!Object.Equals(dataRow["OrderDesc"], null) && !String.IsNullOrEmpty(dataRow["OrderDesc"].ToString())) {
                // Line breaks are removed from the remark so it stays one print line; its font
                // defaults to 0 when selRemarkFont is unset.
                jieZhangDanText.Append(DanJu.getPrintLine("备注:" + RemoveNewlineSymbol(dataRow["OrderDesc"].ToString()), 0, Object.Equals(null, param.selRemarkFont) ? 0 : Convert.ToInt32(param.selRemarkFont)));
            }
            printMeiTuanQuanMaForJieZhangDan(jieZhangDanText, orderid);
            if (param.showLogo && (param.showLogoPosition == "1" || Object.Equals(param.showLogoPosition, null))) {
				jieZhangDanText.Append(this.printPic("logo.png", 1));
			}
            if (param.showQrcode) jieZhangDanText.Append(printPic("公众号.png", 1));
            
            // The 58axk.bmp image prints only for delivery orders when IsPrintSecureCard is "1".
            if (isWaiMai && Common.getSystemConfig("IsPrintSecureCard", "0").Equals("1")) {
                jieZhangDanText.Append(printPic("58axk.bmp", 1));
            }
            // The call number QR code encodes cmm- followed by the order UID, at size 10.
            if (param.showCallNumberCode) jieZhangDanText.Append(printQrCodeSize("cmm-" + dataRow["UID"].ToString(), 1, 10));
            // RememberPrintCount runs on every call, whether or not showPrintCount prints the
            // count.
            int printCount = RememberPrintCount(1, orderid, "", "", "", "");
            if (param.showPrintCount) {
                jieZhangDanText.Append(DanJu.getPrintLine("第" + printCount.ToString() + "次打印", 1, 0));
            }
            jieZhangDanText.Append(printCutPage());

            if (isOpenQianXiang) jieZhangDanText.Append(printQianXiang());
            JieZhangDanAutoPrintFaPiaoVouchers(jieZhangDanText, orderid);
            // printDanJuNum receives the whole text and isBuDa and produces the returned string.
            return this.printDanJuNum(jieZhangDanText.ToString(), isBuDa);

        }
        /// <summary>
        /// 结账单58mm打印菜品部分
        /// </summary>
        /// <param name="orderZhuoTaiDishList">菜品集合</param>
        /// <param name="jieZhangDanText">已存储结账单信息</param>
        private void PrintJieZhangDan58Dish(List<Dictionary<String, Object>> orderZhuoTaiDishList,StringBuilder jieZhangDanText) {
            // AiBao layout: 16 name, 6 quantity and 7 money columns, with no price column. A name
            // wider than 16 prints on its own line, and the figures go on the next line.
            if (DanJu.isAiBaoPrinter) {
                for (int i = 0; i < orderZhuoTaiDishList.Count; i++) {
                    Dictionary<string, Object> orderZhuoTaiDish = orderZhuoTaiDishList[i];
                    if (decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) <= 0) {
                        continue;
                    }
                    // With showServiceFee on, 服务费 rows are left out here because generate prints
                    // the fee on its own line.
                    if (param.showServiceFee && "服务费".Equals(orderZhuoTaiDish["DishName"].ToString().Trim())) {
                        continue;
                    }
                    string moneyStr = param.showZheHouJia ? orderZhuoTaiDish["DishPaidMoney"].ToString() : orderZhuoTaiDish["DishTotalMoney"].ToString();
                    string dishName = Common.convertToBool(orderZhuoTaiDish["IsPackage"]) ? "(套)" + orderZhuoTaiDish["DishName"].ToString().Trim() : orderZhuoTaiDish["DishName"].ToString().Trim();
                    if (Common.convertToBool(orderZhuoTaiDish["IsTeJia"])) dishName = "(特)" + dishName;
                    if (decimal.Parse(orderZhuoTaiDish["DishZheKouMoney"].ToString()) > 0) dishName = "↓" + dishName;

                    if (!Object.Equals(orderZhuoTaiDish["ZuoFaNames"], null) && !String.IsNullOrEmpty(orderZhuoTaiDish["ZuoFaNames"].ToString().Trim()) && param.showZuoFa) dishName = dishName + "," + orderZhuoTaiDish["ZuoFaNames"].ToString().Trim();
                    if (!Object.Equals(orderZhuoTaiDish["KouWeiNames"], null) && !String.IsNullOrEmpty(orderZhuoTaiDish["KouWeiNames"].ToString().Trim()) && param.showKouWei) dishName = dishName + "," + orderZhuoTaiDish["KouWeiNames"].ToString().Trim();

                    if (getStrLength(dishName, 1) > 16) {
                        var dishAddName = " ";
                        // Here the quantity is getUnitFormatter's result followed by UnitName,
                        // without the x used in the labelled path.
                        var dishLine2 = fixStringLength(dishAddName, 16) + fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()), orderZhuoTaiDish["UnitName"].ToString()) + orderZhuoTaiDish["UnitName"].ToString(), 6) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(moneyStr)), 7);
                        jieZhangDanText.Append(DanJu.getPrintLine(dishName, 0));

                        jieZhangDanText.Append(DanJu.getPrintLine(dishLine2, 0));
                        // 名称过长
                    }
                    else {
                        var dishLine1 = fixStringLength(dishName, 16) + fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()), orderZhuoTaiDish["UnitName"].ToString()) + orderZhuoTaiDish["UnitName"].ToString(), 6) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(moneyStr)), 7);
                        jieZhangDanText.Append(DanJu.getPrintLine(dishLine1, 0));
                    }
                    if (isHandleDishData() && orderZhuoTaiDish.ContainsKey("Memo") && !String.IsNullOrEmpty(orderZhuoTaiDish["Memo"].ToString().Trim()))
                        jieZhangDanText.Append(DanJu.getPrintLine(orderZhuoTaiDish["Memo"].ToString().Trim()));
                    // Each comma-separated Memo6 part gets its own (配) line under the dish, and
                    // empty parts are dropped, e.g. a,,b prints two lines.
                    String dishMemo = "";
                    if (orderZhuoTaiDish.ContainsKey("Memo6") && !Object.Equals(orderZhuoTaiDish["Memo6"], null) && !String.IsNullOrEmpty(orderZhuoTaiDish["Memo6"].ToString().Trim())) dishMemo = orderZhuoTaiDish["Memo6"].ToString().Trim();
                    if (!String.IsNullOrEmpty(dishMemo)) {
                        string[] dishMemoTextSplitArry = dishMemo.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string itemDishMemoText in dishMemoTextSplitArry) {
                            jieZhangDanText.Append(DanJu.getPrintLine("(配)" + itemDishMemoText, 0));
                        }
                    }

                    // Package items use the same query and quantity rule as generate and the
                    // 20-plus-9 layout. Each item's own Memo6 parts also print as (配) lines.
                    if (param.showTaoCanDish && Common.convertToBool(orderZhuoTaiDish["IsPackage"])) {
                        String orderbytaocan = "  ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                        if (!param.showMergeSameDishPrint && param.selDishDisplay.Equals("0")) {
                            orderbytaocan = " ORDER BY HisOrderPackageDishDetail.DishDisplayOrder,HisOrderPackageDishDetail.AddTime ";
                        }


                        String packageSql = "SELECT HisOrderPackageDishDetail.*,BaseDish.Memo FROM HisOrderPackageDishDetail INNER JOIN BaseDish ON BaseDish.UID = HisOrderPackageDishDetail.DishID  inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID   WHERE HisOrderPackageDishDetail.OrderZhuoTaiDishID = '" + escapeSqlValue(orderZhuoTaiDish["UID"]?.ToString()) + "' AND HisOrderPackageDishDetail.DishStatusID = 1  " + orderbytaocan;
                        DataTable packageData = this.executeQuery(packageSql);
                        for (int j1 = 0; j1 < packageData.Rows.Count; j1++) {
                            DataRow packRow = packageData.Rows[j1];
                            decimal dishNum = decimal.Parse(packRow["DishNum"].ToString());
                            if (param.showTaoCanDishNum) {
                                decimal tuicaiNum = (Object.Equals(packRow["TuiCaiSum"], null) || Convert.IsDBNull(packRow["TuiCaiSum"])) ? 0 : Convert.ToDecimal(packRow["TuiCaiSum"].ToString());
                                dishNum = decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) * (decimal.Parse(packRow["DishZengSongNum"].ToString()) + dishNum);
                                dishNum = dishNum == 0 ? tuicaiNum : dishNum - tuicaiNum;
                            }
                            if (getStrLength(packRow["DishName"].ToString().Trim()) > 20) {
                                jieZhangDanText.Append(DanJu.getPrintLine("*" + packRow["DishName"].ToString().Trim(), 0));
                                jieZhangDanText.Append(DanJu.getPrintLine(fixStringLength(" ", 20) + fixStringLength(getUnitFormatter(dishNum, packRow["UnitName"].ToString()) + packRow["UnitName"]?.ToString(), 9), 0));
                            }
                            else {
                                jieZhangDanText.Append(DanJu.getPrintLine(fixStringLength("*" + packRow["DishName"].ToString().Trim(), 20) + fixStringLength(getUnitFormatter(dishNum, packRow["UnitName"].ToString()) + packRow["UnitName"]?.ToString(), 9), 0));
                            }
                            if (isHandleDishData() && !String.IsNullOrEmpty(packRow["Memo"].ToString().Trim()))
                                jieZhangDanText.Append(DanJu.getPrintLine(packRow["Memo"].ToString().Trim()));
                            String dishTaoCanMemo = "";
                            if (!Object.Equals(packRow["Memo6"], null) && !String.IsNullOrEmpty(packRow["Memo6"].ToString().Trim())) dishTaoCanMemo = packRow["Memo6"].ToString().Trim();
                            if (!String.IsNullOrEmpty(dishTaoCanMemo)) {
                                string[] dishMemoTextSplitArry = dishTaoCanMemo.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string itemDishMemoText in dishMemoTextSplitArry) {
                                    jieZhangDanText.Append(DanJu.getPrintLine("(配)" + itemDishMemoText, 0));
                                }
                            }
                        }
                    }
                }
            } else {
                // Non-AiBao layout: the price column layout or the 18/7/7 layout, chosen by
                // showDishPrice.
                for (int i = 0; i < orderZhuoTaiDishList.Count; i++) {
                    Dictionary<string, Object> orderZhuoTaiDish = orderZhuoTaiDishList[i];
                    if (decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) <= 0) {
                        continue;
                    }
                    if (param.showServiceFee && "服务费".Equals(orderZhuoTaiDish["DishName"].ToString().Trim())) {
                        continue;
                    }
                    string moneyStr = param.showZheHouJia ? orderZhuoTaiDish["DishPaidMoney"].ToString() : orderZhuoTaiDish["DishTotalMoney"].ToString();
                    string dishName = Common.convertToBool(orderZhuoTaiDish["IsPackage"]) ? "(套)" + orderZhuoTaiDish["DishName"].ToString().Trim() : orderZhuoTaiDish["DishName"].ToString().Trim();
                    if (Common.convertToBool(orderZhuoTaiDish["IsTeJia"])) dishName = "(特)" + dishName;
                    if (decimal.Parse(orderZhuoTaiDish["DishZheKouMoney"].ToString()) > 0) dishName = "↓" + dishName;

                    // With showDishPrice, the 8/7/8/9 layout adds a unit price column. Names wider
                    // than 8 print on their own line, and the figures follow on the next line.
                    if (param.showDishPrice) {

                        // When practice surcharges print separately, the practice and taste names
                        // stay off the dish name and appear on the surcharge line instead.
                        if (!param.showZuoFaAddPrice) {
                            if (!Object.Equals(orderZhuoTaiDish["ZuoFaNames"], null) && !String.IsNullOrEmpty(orderZhuoTaiDish["ZuoFaNames"].ToString().Trim()) && param.showZuoFa) dishName = dishName + "," + orderZhuoTaiDish["ZuoFaNames"].ToString().Trim();
                            if (!Object.Equals(orderZhuoTaiDish["KouWeiNames"], null) && !String.IsNullOrEmpty(orderZhuoTaiDish["KouWeiNames"].ToString().Trim()) && param.showKouWei) dishName = dishName + "," + orderZhuoTaiDish["KouWeiNames"].ToString().Trim();
                        }

                        // The unit price is BaseDish SalePrice with showYuanJia, otherwise total
                        // money divided by quantity, e.g. 30 for 3 gives 10. Quantity is above
                        // zero here because such rows were already skipped.
                        decimal unitPrice = param.showYuanJia ? decimal.Parse(orderZhuoTaiDish["SalePrice"].ToString()) : decimal.Parse(orderZhuoTaiDish["DishTotalMoney"].ToString()) / decimal.Parse(orderZhuoTaiDish["DishNum"].ToString());

                        if (getStrLength(dishName, 1) <= 8) {
                            var dishLine2 = fixStringLength(dishName, 8) + fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()), orderZhuoTaiDish["UnitName"].ToString()) + orderZhuoTaiDish["UnitName"].ToString(), 7) + fixLeftStringLength(Common.decimalFormatter(unitPrice), 8) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(moneyStr)), 9);
                            jieZhangDanText.Append(DanJu.getPrintLine(dishLine2, 0));

                        } else {

                            jieZhangDanText.Append(DanJu.getPrintLine(dishName, 0));
                            // 名称过长
                            var dishLine1 = fixStringLength(" ", 8) + fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()), orderZhuoTaiDish["UnitName"].ToString()) + orderZhuoTaiDish["UnitName"].ToString(), 7) + fixLeftStringLength(Common.decimalFormatter(unitPrice), 8) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(moneyStr)), 9);
                            jieZhangDanText.Append(DanJu.getPrintLine(dishLine1, 0));
                        }
                        // Practice and taste names are joined with a comma. They print only when
                        // the joined names are non-empty and DishZuoFaMoney is not zero.
                        if (param.showZuoFaAddPrice) {

                            string dishZuoFaNames = string.Empty;
                            if (!Object.Equals(orderZhuoTaiDish["ZuoFaNames"], null) && !String.IsNullOrEmpty(orderZhuoTaiDish["ZuoFaNames"].ToString().Trim())) dishZuoFaNames = orderZhuoTaiDish["ZuoFaNames"].ToString().Trim();
                            if (!Object.Equals(orderZhuoTaiDish["KouWeiNames"], null) && !String.IsNullOrEmpty(orderZhuoTaiDish["KouWeiNames"].ToString().Trim())) {
                                if (string.IsNullOrEmpty(dishZuoFaNames)) dishZuoFaNames = orderZhuoTaiDish["KouWeiNames"].ToString().Trim();
                                else dishZuoFaNames = dishZuoFaNames + "," + orderZhuoTaiDish["KouWeiNames"].ToString().Trim();

                            }

                            decimal dishZuoFaMoney = decimal.Parse(orderZhuoTaiDish["DishZuoFaMoney"].ToString());
                            // For example, the names Spicy,Large with a surcharge of 2 print as
                            // two leading spaces plus the names padded to 16, then + and the
                            // formatted 2 in 10 columns.
                            if (!String.IsNullOrEmpty(dishZuoFaNames) && dishZuoFaMoney != 0) {
                                dishZuoFaNames = "  " + dishZuoFaNames;
                                if (getStrLength(dishZuoFaNames, 1) <= 16) {
                                    var st = fixStringLength(dishZuoFaNames, 16) + fixLeftStringLength("+" + Common.decimalFormatter(dishZuoFaMoney), 10);
                                    jieZhangDanText.Append(DanJu.getPrintLine(st, 0, Int32.Parse(param.selDishFont)));

                                } else {
                                    jieZhangDanText.Append(DanJu.getPrintLine(dishZuoFaNames, 0, Int32.Parse(param.selDishFont)));
                                    // 名称过长
                                    var st = fixStringLength(" ", 16) + fixLeftStringLength("+" + Common.decimalFormatter(dishZuoFaMoney), 10);
                                    jieZhangDanText.Append(DanJu.getPrintLine(st, 0, Int32.Parse(param.selDishFont)));
                                }
                            }
                        }

                    } else {

                        // Without the price column, the 18/7/7 layout is used, the same widths as
                        // the non-AiBao labelled list.
                        if (!Object.Equals(orderZhuoTaiDish["ZuoFaNames"], null) && !String.IsNullOrEmpty(orderZhuoTaiDish["ZuoFaNames"].ToString().Trim()) && param.showZuoFa) dishName = dishName + "," + orderZhuoTaiDish["ZuoFaNames"].ToString().Trim();
                        if (!Object.Equals(orderZhuoTaiDish["KouWeiNames"], null) && !String.IsNullOrEmpty(orderZhuoTaiDish["KouWeiNames"].ToString().Trim()) && param.showKouWei) dishName = dishName + "," + orderZhuoTaiDish["KouWeiNames"].ToString().Trim();

                        if (getStrLength(dishName, 1) > 18) {
                            var dishAddName = " ";
                            var dishLine2 = fixStringLength(dishAddName, 18) + fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()), orderZhuoTaiDish["UnitName"].ToString()) + orderZhuoTaiDish["UnitName"].ToString(), 7) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(moneyStr)), 7);
                            jieZhangDanText.Append(DanJu.getPrintLine(dishName, 0));

                            jieZhangDanText.Append(DanJu.getPrintLine(dishLine2, 0));
                            // 名称过长
                        }
                        else {
                            var dishLine1 = fixStringLength(dishName, 18) + fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()), orderZhuoTaiDish["UnitName"].ToString()) + orderZhuoTaiDish["UnitName"].ToString(), 7) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(moneyStr)), 7);
                            jieZhangDanText.Append(DanJu.getPrintLine(dishLine1, 0));
                        }
                    }

                    // The BaseDish memo and Memo6 (配) lines follow the dish on both layouts.
                    if (isHandleDishData() && orderZhuoTaiDish.ContainsKey("Memo") && !String.IsNullOrEmpty(orderZhuoTaiDish["Memo"].ToString().Trim()))
                        jieZhangDanText.Append(DanJu.getPrintLine(orderZhuoTaiDish["Memo"].ToString().Trim()));
                    String dishMemo = "";
                    if (orderZhuoTaiDish.ContainsKey("Memo6") && !Object.Equals(orderZhuoTaiDish["Memo6"], null) && !String.IsNullOrEmpty(orderZhuoTaiDish["Memo6"].ToString().Trim())) dishMemo = orderZhuoTaiDish["Memo6"].ToString().Trim();
                    if (!String.IsNullOrEmpty(dishMemo)) {
                        string[] dishMemoTextSplitArry = dishMemo.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string itemDishMemoText in dishMemoTextSplitArry) {
                            jieZhangDanText.Append(DanJu.getPrintLine("(配)" + itemDishMemoText, 0));
                        }
                    }

                    // Package item detail works as in the AiBao branch, including the scaled
                    // quantity and the per-item (配) lines.
                    if (param.showTaoCanDish && Common.convertToBool(orderZhuoTaiDish["IsPackage"])) {
                        String orderbytaocan = "  ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                        if (!param.showMergeSameDishPrint && param.selDishDisplay.Equals("0")) {
                            orderbytaocan = " ORDER BY HisOrderPackageDishDetail.DishDisplayOrder,HisOrderPackageDishDetail.AddTime ";
                        }

                        String packageSql = "SELECT HisOrderPackageDishDetail.*,BaseDish.Memo FROM HisOrderPackageDishDetail INNER JOIN BaseDish ON BaseDish.UID = HisOrderPackageDishDetail.DishID  inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID  WHERE HisOrderPackageDishDetail.OrderZhuoTaiDishID = '" + escapeSqlValue(orderZhuoTaiDish["UID"]?.ToString()) + "' AND HisOrderPackageDishDetail.DishStatusID = 1  " + orderbytaocan;
                        DataTable packageData = this.executeQuery(packageSql);
                        for (int j1 = 0; j1 < packageData.Rows.Count; j1++) {
                            DataRow packRow = packageData.Rows[j1];
                            decimal dishNum = decimal.Parse(packRow["DishNum"].ToString());
                            if (param.showTaoCanDishNum) {
                                decimal tuicaiNum = (Object.Equals(packRow["TuiCaiSum"], null) || Convert.IsDBNull(packRow["TuiCaiSum"])) ? 0 : Convert.ToDecimal(packRow["TuiCaiSum"].ToString());
                                dishNum = decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) * (decimal.Parse(packRow["DishZengSongNum"].ToString()) + dishNum);
                                dishNum = dishNum == 0 ? tuicaiNum : dishNum - tuicaiNum;
                            }
                            if (getStrLength(packRow["DishName"].ToString().Trim()) > 20) {
                                jieZhangDanText.Append(DanJu.getPrintLine("*" + packRow["DishName"].ToString().Trim(), 0));
                                jieZhangDanText.Append(DanJu.getPrintLine(fixStringLength(" ", 20) + fixStringLength(getUnitFormatter(dishNum, packRow["UnitName"].ToString()) + packRow["UnitName"]?.ToString(), 9), 0));
                            }
                            else {
                                jieZhangDanText.Append(DanJu.getPrintLine(fixStringLength("*" + packRow["DishName"].ToString().Trim(), 20) + fixStringLength(getUnitFormatter(dishNum, packRow["UnitName"].ToString()) + packRow["UnitName"]?.ToString(), 9), 0));
                            }
                            if (isHandleDishData() && !String.IsNullOrEmpty(packRow["Memo"].ToString().Trim()))
                                jieZhangDanText.Append(DanJu.getPrintLine(packRow["Memo"].ToString().Trim()));
                            String dishTaoCanMemo = "";
                            if (!Object.Equals(packRow["Memo6"], null) && !String.IsNullOrEmpty(packRow["Memo6"].ToString().Trim())) dishTaoCanMemo = packRow["Memo6"].ToString().Trim();
                            if (!String.IsNullOrEmpty(dishTaoCanMemo)) {
                                string[] dishMemoTextSplitArry = dishTaoCanMemo.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string itemDishMemoText in dishMemoTextSplitArry) {
                                    jieZhangDanText.Append(DanJu.getPrintLine("(配)" + itemDishMemoText, 0));
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
