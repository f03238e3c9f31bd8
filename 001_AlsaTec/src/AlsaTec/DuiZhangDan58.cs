/*
 * Builds the printer text of a 58 mm reconciliation slip for one order and returns it as a single
 * string. generate normalizes option flags on param, queries the order and its tables, dishes,
 * discounts and settlements (plus statistics types when enabled), then appends header, dish list,
 * totals, discounts, payments, notes, images and a page cut into one StringBuilder in that fixed
 * order. The dish lines come from PrintDuiZhangDan58Dish, called once for all rows or once per
 * dish type, and the three sums it returns feed the totals, the unsent amount and the
 * member-savings note. Both methods branch on DanJu.isAiBaoPrinter; the branches differ in the
 * quantity column width and the header spacing, and in the AiBao branch package details can follow
 * the order they were added.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using AlsaTec.CommonMethod;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AlsaTec
{
    /// <summary>
    /// 58mm 打印机中的  对账单
    /// </summary>
    public class DuiZhangDan58 : DuiZhangDan
    {
        /// <summary>
        /// Sets only the paper type; everything else comes from the base constructor.
        /// </summary>
        public DuiZhangDan58()
            : base()
        {
            this.paperType = E_PaperType.五十八毫米;
        }

        /// <summary>
        /// Hands cmd to the base constructor. The paper type is assigned after the base constructor
        /// has run, so the 58 mm value is the one in effect once construction finishes.
        /// </summary>
        public DuiZhangDan58(IDbCommand cmd)
            : base(cmd)
        {
            this.paperType = E_PaperType.五十八毫米;
        }

        /// <summary>
        /// Reads the slip settings stored under the "DuiZhangDan58" key. An unset key gives the
        /// empty default "".
        /// </summary>
        protected override string getDanJuParam()
        {
            return Common.getSystemConfig("DuiZhangDan58", "");   //对账单单据设置
        }

        /// <summary>
        /// Doubles each single quote so that a value spliced between quotes in the SQL text below
        /// keeps its quotes inside the literal, e.g. a'b becomes a''b. A null value comes back as
        /// null, and string concatenation turns that into nothing.
        /// </summary>
        private static string escapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns "" when no order row matches orderid; otherwise returns the whole slip ending
        /// with a cut command. isWaiMai replaces the dine-in header with the delivery address block
        /// and allows the secure-card image at the end.
        /// </summary>
        public override String generate(string orderid, bool isWeiXin, bool isWaiMai)
        {
            // These flags are written back into param, so the rest of this method, and any later
            // use of the same param object, sees plain values. A null flag in this group becomes
            // false.
            param.showDishTypeName = !System.Object.Equals(param.showDishTypeName, null) && param.showDishTypeName;

            // A null title font becomes "0". The delivery lines parse it with Convert.ToInt32, so
            // it must hold an integer string.
            param.selWMTitleFont = System.Object.Equals(param.selWMTitleFont, null) ? "0" : param.selWMTitleFont;
            param.showHuiYuanJia = !System.Object.Equals(param.showHuiYuanJia, null) && param.showHuiYuanJia;
            // Unlike its neighbours, a null showYHQType becomes true, so platform coupon rows
            // print their converted type name unless the option is explicitly off.
            param.showYHQType = System.Object.Equals(param.showYHQType, null) || param.showYHQType;
            param.showRemark = !System.Object.Equals(param.showRemark, null) && param.showRemark;
            // Kept as a local int and used only for the remark line; null gives font 0.
            int selRemarkFont = System.Object.Equals(null, param.selRemarkFont) ? 0 : Convert.ToInt32(param.selRemarkFont);
            param.showHuiYuanJiaChaJia = !System.Object.Equals(param.showHuiYuanJiaChaJia, null) && param.showHuiYuanJiaChaJia;
            param.showYouHuiStatistics = !System.Object.Equals(param.showYouHuiStatistics, null) && param.showYouHuiStatistics;
            param.showConsumptionTotalAddZSMoney = !System.Object.Equals(param.showConsumptionTotalAddZSMoney, null) && param.showConsumptionTotalAddZSMoney;
            param.showServiceFee = !System.Object.Equals(param.showServiceFee, null) && param.showServiceFee;

            // Escaped once and reused in every order-scoped query below. Each query compares text
            // columns against the quoted id.
            string sqlOrderId = escapeSqlValue(orderid);
            String orderSQL = "SELECT * FROM OrderInfo WHERE UID='" + sqlOrderId + "'";
            String zhuotaiSQL = "SELECT * FROM OrderZhuoTai WHERE OrderID='" + sqlOrderId + "'";
            String dishSql = string.Empty;
            // Without merging, each top-level dish row is printed separately. A selDishDisplay of
            // "0" keeps the order the dishes were added in (display order, then add time); any
            // other value sorts by dish type print order, then by the dish's own display order.
            if (!param.showMergeSameDishPrint)
            {
                string orderBy = "";
                if (param.selDishDisplay.Equals("0")) orderBy = " t.DishDisplayOrder,t.AddTime ";
                else orderBy = " BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                // Top-level rows only (ParentID null or empty). Non-package rows get the fixed UID
                // '-1', while package rows keep their real UID, because PrintDuiZhangDan58Dish
                // uses that UID to look up the package contents. The inner joins drop any row
                // whose dish or dish type is missing from BaseDish or BaseDishType.
                dishSql = "select t.*,BaseDish.Memo,BaseDishType.TypeName,BaseDish.DisplayOrder,BaseDish.SalePrice,IFNULL(BaseDish.MinZheKou,0) as MinZheKou from ("
                        + "SELECT '-1' AS UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishZuoFaMoney,DishTotalMoney DishTotalMoney,DishNum DishNum,DishTuiCaiNum DishTuiCaiNum,DishZengSongNum DishZengSongNum,DishZheKouMoney DishZheKouMoney,DishPaidMoney DishPaidMoney,IsPackage,DishStatusID,DishTypeID,IsTeJia,DishDisplayOrder,AddTime,Memo6 "
                        + " FROM OrderZhuoTaiDish "
                        + " WHERE OrderID='" + sqlOrderId
                        + "' AND IsPackage <> 1 "
                        + " AND IFNULL(ParentID,'')= '' "
                        + " UNION ALL SELECT UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishZuoFaMoney,DishTotalMoney,DishNum,DishTuiCaiNum,DishZengSongNum,DishZheKouMoney,DishPaidMoney,IsPackage,DishStatusID,DishTypeID,IsTeJia,DishDisplayOrder,AddTime,Memo6"
                        + " FROM OrderZhuoTaiDish "
                        + " WHERE OrderID='" + sqlOrderId
                        + "' AND IsPackage = 1 "
                        + " AND IFNULL(ParentID,'')= '')"
                        + " as t INNER JOIN BaseDish ON BaseDish.UID = t.DishID INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID"
                        + " ORDER BY " + orderBy;
            }
            else
            {
                // Merged mode adds up non-package rows that match on every grouped column. For
                // example, two rows of the same dish at the same price with the same cooking
                // options, 1 and 2 portions, become one row of 3. Package rows stay separate with
                // their own UID. UNION also drops duplicate result rows, and the order is always
                // by type, then display order.
                dishSql = @"select t.*,BaseDish.Memo,BaseDishType.TypeName,BaseDish.DisplayOrder,BaseDish.SalePrice,IFNULL(BaseDish.MinZheKou,0) as MinZheKou from (
                        SELECT '-1' AS UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishZuoFaMoney,SUM(DishTotalMoney) DishTotalMoney,SUM(DishNum) DishNum,SUM(DishTuiCaiNum) DishTuiCaiNum,SUM(DishZengSongNum) DishZengSongNum,SUM(DishZheKouMoney) DishZheKouMoney,SUM(DishPaidMoney) DishPaidMoney,IsPackage,DishStatusID,DishTypeID,IsTeJia,Memo6 
                         FROM OrderZhuoTaiDish 
                         WHERE OrderID='" + sqlOrderId + @"' AND IsPackage <> 1 
                         AND IFNULL(ParentID,'')= '' GROUP BY DishID,DishName,ZuoFaNames,KouWeiNames,DishPrice,DishVIPPrice,DishZuoFaMoney,UnitName,IsPackage,DishStatusID,DishTypeID,IsTeJia,Memo6  
                        UNION 
                        SELECT UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishZuoFaMoney,DishTotalMoney,DishNum,DishTuiCaiNum,DishZengSongNum,DishZheKouMoney,DishPaidMoney,IsPackage,DishStatusID,DishTypeID,IsTeJia,Memo6
                        FROM OrderZhuoTaiDish 
                        WHERE OrderID='" + sqlOrderId + @"' AND IsPackage = 1 
                        AND IFNULL(ParentID,'')= '')
                        as t INNER JOIN BaseDish ON BaseDish.UID = t.DishID INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder";
            }

            // Only discount rows whose BAK2 is not '0' are loaded. The left join adds
            // IsHuiYuanPrice from the template, which is null when the template is missing.
            String ZhekouSQL = "SELECT OrderZheKou.*,BaseZheKouTemplate.IsHuiYuanPrice FROM OrderZheKou LEFT JOIN BaseZheKouTemplate ON OrderZheKou.ZKID = BaseZheKouTemplate.UID WHERE OrderZheKou.OrderID='" + sqlOrderId + "' AND OrderZheKou.BAK2 <> '0'";
            // Only valid settlement rows; both the payment list and allPayment come from this
            // result.
            String paymanner = "SELECT * FROM OrderJieSuan WHERE OrderID='" + sqlOrderId + "' AND IsValid = 1";

            // Sums dish amounts per statistics type. Dishes without a type are grouped under the
            // name '其它'. The code has '#' stripped and is cast to int so that groups sort
            // numerically, e.g. "#10" sorts after "#2".
            String statisticsTypeSQL = "SELECT IFNULL(sum(DishTotalMoney),0) as DishTotalMoney,IFNULL(sum(DishPaidMoney),0) as DishPaidMoney,IFNULL(StatisticsName,'其它') as StatisticsName FROM (  " +
                "SELECT OrderZhuoTaiDish.DishTotalMoney,OrderZhuoTaiDish.DishPaidMoney,BaseDishStatisticsType.StatisticsName,CAST(replace(BaseDishStatisticsType.StatisticsCode,'#','') AS int) as StatisticsCode   " +
                "from OrderZhuoTaiDish  INNER JOIN BaseDish ON BaseDish.UID = OrderZhuoTaiDish.DishID  LEFT JOIN BaseDishStatisticsType ON BaseDish.StatisticsTypeID = BaseDishStatisticsType.UID " +
                " WHERE OrderZhuoTaiDish.OrderID = '" + sqlOrderId + "') as t GROUP BY StatisticsCode,StatisticsName order by StatisticsCode";

            String userID = AlsaTec.Common.getCurrentUserID();
            String userSQL = "SELECT * FROM SysGroupUser WHERE UID='" + escapeSqlValue(userID) + "'";

            // Only the order query runs before this check, so a missing order stops generation
            // before any other query or any print count is recorded.
            DataTable dtOrder = executeQuery(orderSQL);
            if (dtOrder.Rows.Count <= 0) return "";
            DataRow drOrder = dtOrder.Rows[0];

            // The queries run one after another through executeQuery from the base class. dtDish
            // may later be replaced by the member-price calculation.
            DataTable dtZhuoTai = executeQuery(zhuotaiSQL);
            DataTable dtDish = executeQuery(dishSql);
            DataTable dtZhekou = executeQuery(ZhekouSQL);

            DataTable dtPayManner = executeQuery(paymanner);

            DataTable dtStatisticsType = null;
            // Queried only when the statistics block will print; otherwise dtStatisticsType stays
            // null, which the block's guard checks.
            if (param.showStatisticsType) dtStatisticsType = executeQuery(statisticsTypeSQL);
            DataTable userTable = executeQuery(userSQL);

            // Label for the discount amount line: the ZKName of the first discount row, or the
            // default "折扣" when there are none. The loop never goes past the first row.
            String remark = "折扣";
            for (int i = 0; i < dtZhekou.Rows.Count; i++)
            {
                DataRow dr = dtZhekou.Rows[i];
                remark = dr["ZKName"].ToString();
                break;
            }

            StringBuilder danjutext = new StringBuilder();
            //打印logo在头顶的情况
            if (param.showLogo && param.showLogoPosition == "0") danjutext.Append(printPic("logo.png", TextImageAlignment.Center));
            // SetPositionWelcome is called with "0" before the title, "1" right after it and "2"
            // near the end, placing the welcome text at whichever position the settings choose.
            SetPositionWelcome(danjutext, "0");
            //单据标题           
            setTitle(danjutext, param);

            SetPositionWelcome(danjutext, "1");
            danjutext.Append(printBlank());

            String waiterName = "";
            String tableCodes = "";
            // Joins all table names with commas, e.g. rows A1 and A2 give "A1,A2" once the
            // trailing comma is trimmed. The waiter name is taken from the first table row that
            // has one.
            for (int i = 0; i < dtZhuoTai.Rows.Count; i++)
            {
                tableCodes += dtZhuoTai.Rows[i]["ZhuoTaiName"]?.ToString() + ",";
                if (string.IsNullOrEmpty(waiterName)) waiterName = System.Object.Equals(dtZhuoTai.Rows[i]["WaiterName"], null) ? "" : dtZhuoTai.Rows[i]["WaiterName"].ToString();
            }
            tableCodes = tableCodes.TrimEnd(',');
            int ztFont = 3;
            int.TryParse(param.ztFont, out ztFont);
            // The table names print centred in the ztFont size taken from param.ztFont.
            danjutext.Append(DanJu.getPrintLine(tableCodes, (int)TextAlignment.Center, ztFont));

            danjutext.Append(printBlank());

            // Dine-in header: order code, waiter, head count, optional meal period and member
            // name, then the opening time.
            if (!isWaiMai)
            {
                danjutext.Append(DanJu.getPrintLine("订单号：" + drOrder["OrderCode"]?.ToString(), (int)TextAlignment.Left, 0));
                danjutext.Append(DanJu.getPrintLine("服务员：" + waiterName + " 人数：" + drOrder["TotalPeopleNum"]?.ToString(), (int)TextAlignment.Left, 0));

                //餐别
                if (param.showCanBie) danjutext.Append(DanJu.getPrintLine("餐别：" + GetCanBieByAddTime(Convert.ToDateTime(drOrder["AddTime"]).ToString("yyyy-MM-ddTHH:mm:ss")), (int)TextAlignment.Left, 0));
                //相关会员信息
                if (param.showRelatedMemberInfo && !System.Object.Equals(drOrder["MemberName"], null) && !String.IsNullOrEmpty(drOrder["MemberName"].ToString())) danjutext.Append(DanJu.getPrintLine("会员名称：" + drOrder["MemberName"].ToString(), (int)TextAlignment.Left, 0));

                // Casts AddTime directly to DateTime, so the column must hold a date value; DBNull
                // here would throw.
                danjutext.Append(DanJu.getPrintLine("开台时间：" + ((DateTime)drOrder["AddTime"]).ToString("yyyy-MM-dd HH:mm:ss"), (int)TextAlignment.Left, 0));
            }
            else
            {
                // Delivery header. When no address row exists, this block prints nothing at all,
                // not even the order code.
                string queryAddressInfo = "SELECT * FROM OrderWaiMaiAddress WHERE OrderId = '" + sqlOrderId + "'";
                DataTable dtAddressInfo = executeQuery(queryAddressInfo);
                if (dtAddressInfo.Rows.Count > 0)
                {
                    DataRow addressinfoRow = dtAddressInfo.Rows[0];
                    danjutext.Append(DanJu.getPrintLine("订单号：" + drOrder["OrderCode"]?.ToString(), (int)TextAlignment.Left, 0));
                    // Customer name, phone and address use the configured delivery title font; the
                    // arrival time stays at font 0.
                    danjutext.Append(DanJu.getPrintLine("顾客：" + addressinfoRow["LinkName"]?.ToString(), (int)TextAlignment.Left, Convert.ToInt32(param.selWMTitleFont)));
                    danjutext.Append(DanJu.getPrintLine("联系电话：" + addressinfoRow["LinkTel"]?.ToString(), (int)TextAlignment.Left, Convert.ToInt32(param.selWMTitleFont)));
                    danjutext.Append(DanJu.getPrintLine("地址：" + addressinfoRow["Address"]?.ToString(), (int)TextAlignment.Left, Convert.ToInt32(param.selWMTitleFont)));
                    // ArriveTime may be stored with a 'T' between date and time; it is replaced by
                    // a space before DateTime.Parse and then reprinted in a fixed format.
                    danjutext.Append(DanJu.getPrintLine("预约时间：" + System.DateTime.Parse(addressinfoRow["ArriveTime"].ToString().Replace("T", " ")).ToString("yyyy-MM-dd HH:mm:ss"), (int)TextAlignment.Left, 0));//预约时间：2015-08-10T15:39:04    
                }
            }

            // Member pricing applies only when showHuiYuanJia is on. If discount rows exist, the
            // label comes from the first row's IsHuiYuanPrice. If there are none, the
            // HYZhekouForOrder setting, when not empty, is used to recompute dtDish and switches
            // on the member-price total.
            bool isHYZhekou = param.showHuiYuanJia;
            string showHYZhekouName = "折扣价";
            bool showCalHYPrice = false;
            if (isHYZhekou)
            {
                if (dtZhekou.Rows.Count > 0)
                {
                    showHYZhekouName = Common.convertToBool(dtZhekou.Rows[0]["IsHuiYuanPrice"]) ? "会员价" : "折扣价";
                }
                else
                {
                    try
                    {
                        // An empty setting leaves dtDish and showCalHYPrice unchanged. If
                        // calDishVipPrice throws, the catch leaves showCalHYPrice false, so no
                        // member-price sums are gathered.
                        string HYZhekouForOrder = Common.getSystemConfig("HYZhekouForOrder", "");
                        if (HYZhekouForOrder != "")
                        {
                            dtDish = calDishVipPrice(HYZhekouForOrder, dtDish);
                            showHYZhekouName = "会员价";
                            showCalHYPrice = true;
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            // PrintTime comes from the base class and is printed in the same format as the opening
            // time.
            danjutext.Append(DanJu.getPrintLine("打印时间：" + PrintTime.ToString("yyyy-MM-dd HH:mm:ss"), (int)TextAlignment.Left, 0));
            danjutext.Append(printSeparatedLine());
            // Filled from PrintDuiZhangDan58Dish: sumHYMoney is the member-price total,
            // sumYuanTotal the total of the listed rows, and sumWeiSongDan the total of rows whose
            // DishStatusID is "0".
            decimal sumHYMoney = 0;
            decimal sumYuanTotal = 0;
            decimal sumWeiSongDan = 0;

            #region [爱宝打印机]
            if (DanJu.isAiBaoPrinter)
            {
                // Header spacing matches the AiBao columns of 16 + 6 + 7 characters built in
                // PrintDuiZhangDan58Dish.
                danjutext.Append(DanJu.getPrintLine("品名              数量   金额", (int)TextAlignment.Left, 0));
                danjutext.Append(printSeparatedLine());
                // Type grouping needs both showDishTypeName and the type sort order ("1"); any
                // other combination prints all rows in one call.
                if (param.showDishTypeName && param.selDishDisplay.Equals("1"))
                {
                    List<string> dishTypeGroup = new List<string>();
                    for (int i = 0; i < dtDish.Rows.Count; i++)
                    {
                        string typeid = dtDish.Rows[i]["DishTypeID"].ToString();
                        // Collects distinct type ids in first-seen order, e.g. row types T2, T1,
                        // T2 give groups [T2, T1].
                        if (dishTypeGroup.IndexOf(typeid) == -1) dishTypeGroup.Add(typeid);
                    }

                    for (int i = 0; i < dishTypeGroup.Count; i++)
                    {
                        // Rows of one type sorted by DisplayOrder. The filter quotes the id as a
                        // string, matching the DataTable's text column.
                        DataRow[] drDishs = dtDish.Select("DishTypeID='" + dishTypeGroup[i] + "'", "DisplayOrder asc");//同类相加
                        // Clone copies only the schema; ImportRow then copies the selected rows,
                        // so the group can be handed to methods that take a whole table.
                        DataTable tempDT = dtDish.Clone();
                        for (int j = 0; j < drDishs.Length; j++)
                        {
                            tempDT.ImportRow(drDishs[j]);
                        }
                        // JudgeIfPrintTypeNameForDZD decides whether this group gets a type
                        // heading, given the service-fee option.
                        if (JudgeIfPrintTypeNameForDZD(tempDT, param.showServiceFee))
                        {
                            try
                            {
                                decimal sumTotal = 0;
                                // When service fee is shown separately, rows named "服务费" are left
                                // out of the type subtotal, since the fee has its own line in the
                                // totals.
                                if (param.showServiceFee) sumTotal = drDishs.Where(p => p["DishName"].ToString() != "服务费").Sum(p => Convert.ToDecimal(p["DishTotalMoney"].ToString()));
                                else sumTotal = drDishs.Sum(p => Convert.ToDecimal(p["DishTotalMoney"].ToString()));
                                // The type name and its subtotal are laid out by
                                // DishTypePrintToZhangDanText within 24 columns at the dish font
                                // size.
                                danjutext.Append(DanJu.getPrintLine(DishTypePrintToZhangDanText(drDishs[0]["TypeName"].ToString(), 24, int.Parse(param.selDishFont), Common.decimalFormatter(sumTotal)), (int)TextAlignment.Left, int.Parse(param.selDishFont)));
                            }
                            catch (Exception ex)
                            {
                                // If the subtotal heading fails, for instance on an unparsable
                                // amount, the error is logged and a plain "--TypeName--" heading
                                // is printed instead, so the group still prints.
                                Log.WriteLog("对账单 菜品类型打印，错误原因:" + ex.ToString());
                                danjutext.Append(DanJu.getPrintLine("--" + drDishs[0]["TypeName"].ToString() + "--", (int)TextAlignment.Left, int.Parse(param.selDishFont)));
                            }
                        }
                        // Group sums are added together across groups; the ungrouped path below
                        // assigns them once instead.
                        var dictionary = PrintDuiZhangDan58Dish(tempDT, danjutext, isHYZhekou, showCalHYPrice);
                        sumHYMoney += dictionary["sumHYMoney"];
                        sumYuanTotal += dictionary["sumYuanTotal"];
                        sumWeiSongDan += dictionary["sumWeiSongDan"];
                    }
                }
                else
                {
                    var dictionary = PrintDuiZhangDan58Dish(dtDish, danjutext, isHYZhekou, showCalHYPrice);
                    sumHYMoney = dictionary["sumHYMoney"];
                    sumYuanTotal = dictionary["sumYuanTotal"];
                    sumWeiSongDan = dictionary["sumWeiSongDan"];
                }
            }
            #endregion
            #region [确认后打印机]
            else
            {
                // Header spacing matches the wider 16 + 9 + 7 column layout used for other
                // printers.
                danjutext.Append(DanJu.getPrintLine("品名                数量    金额", (int)TextAlignment.Left, 0));
                danjutext.Append(printSeparatedLine());
                if (param.showDishTypeName && param.selDishDisplay.Equals("1"))
                {
                    List<string> dishTypeGroup = new List<string>();
                    for (int i = 0; i < dtDish.Rows.Count; i++)
                    {
                        string typeid = dtDish.Rows[i]["DishTypeID"].ToString();
                        if (dishTypeGroup.IndexOf(typeid) == -1) dishTypeGroup.Add(typeid);
                    }

                    for (int i = 0; i < dishTypeGroup.Count; i++)
                    {
                        DataRow[] drDishs = dtDish.Select("DishTypeID='" + dishTypeGroup[i] + "'", "DisplayOrder asc");//同类相加
                        DataTable tempDT = dtDish.Clone();
                        for (int j = 0; j < drDishs.Length; j++)
                        {
                            tempDT.ImportRow(drDishs[j]);
                        }
                        if (JudgeIfPrintTypeNameForDZD(tempDT, param.showServiceFee))
                        {
                            try
                            {
                                decimal sumTotal = 0;
                                if (param.showServiceFee) sumTotal = drDishs.Where(p => p["DishName"].ToString() != "服务费").Sum(p => Convert.ToDecimal(p["DishTotalMoney"].ToString()));
                                else sumTotal = drDishs.Sum(p => Convert.ToDecimal(p["DishTotalMoney"].ToString()));
                                danjutext.Append(DanJu.getPrintLine(DishTypePrintToZhangDanText(drDishs[0]["TypeName"].ToString(), 24, int.Parse(param.selDishFont), Common.decimalFormatter(sumTotal)), (int)TextAlignment.Left, int.Parse(param.selDishFont)));
                            }
                            catch (Exception ex)
                            {
                                Log.WriteLog("对账单 菜品类型打印，错误原因:" + ex.ToString());
                                danjutext.Append(DanJu.getPrintLine("--" + drDishs[0]["TypeName"].ToString() + "--", (int)TextAlignment.Left, int.Parse(param.selDishFont)));
                            }
                        }
                        var dictionary = PrintDuiZhangDan58Dish(tempDT, danjutext, isHYZhekou, showCalHYPrice);
                        sumHYMoney += dictionary["sumHYMoney"];
                        sumYuanTotal += dictionary["sumYuanTotal"];
                        sumWeiSongDan += dictionary["sumWeiSongDan"];
                    }
                }
                else
                {
                    var dictionary = PrintDuiZhangDan58Dish(dtDish, danjutext, isHYZhekou, showCalHYPrice);
                    sumHYMoney = dictionary["sumHYMoney"];
                    sumYuanTotal = dictionary["sumYuanTotal"];
                    sumWeiSongDan = dictionary["sumWeiSongDan"];
                }
            }
            #endregion

            // Refund and gift sections read the same dtDish, so when member pricing recomputed it,
            // they see the recomputed table. writeZengSongInfo also returns the gift amount, used
            // in the consumption total.
            if (param.showTuiCai) writeTuiCaiInfo(dtDish, danjutext);
            decimal sumZSMoney = writeZengSongInfo(dtDish, danjutext);

            #region 消费信息


            danjutext.Append(printSeparatedLine());
            // The member-price total prints only when it was computed from the HYZhekouForOrder
            // setting.
            if (showCalHYPrice) danjutext.Append(DanJu.getPrintLine("会员价合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(sumHYMoney), 10, 0), (int)TextAlignment.Right, 1));

            decimal SumOrderMoney = 0;

            // Four cases. With OrderShiJiMoney 100, listed total 120 and gifts 20:
            // showConsumptionTotalAddZSMoney with showConsumptionTotal gives 120, without
            // showConsumptionTotal 140; without gift adding they give 100 and 120.
            if (param.showConsumptionTotalAddZSMoney)
            {
                if (param.showConsumptionTotal) SumOrderMoney = decimal.Parse(drOrder["OrderShiJiMoney"].ToString()) + sumZSMoney;
                else SumOrderMoney = sumYuanTotal + sumZSMoney;
            }
            else
            {
                if (param.showConsumptionTotal) SumOrderMoney = decimal.Parse(drOrder["OrderShiJiMoney"].ToString());
                else SumOrderMoney = sumYuanTotal;
            }
            if (param.showServiceFee)
            {
                // The fee is subtracted to show an item subtotal. For example, a total of 110 with
                // a fee of 10 prints 100, then 10, then the total of 110 on the next line.
                var serviceFeeValue = calculateServiceFee(dtDish);
                danjutext.Append(DanJu.getPrintLine("品项合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(SumOrderMoney - serviceFeeValue), 10, 0), (int)TextAlignment.Right, 1));
                danjutext.Append(DanJu.getPrintLine("服务费:" + fixLeftStringLength(Common.decimalMoneyFormatter(serviceFeeValue), 10, 0), (int)TextAlignment.Right, 1));
            }
            danjutext.Append(DanJu.getPrintLine("消费合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(SumOrderMoney), 10, 0), (int)TextAlignment.Right, 1));
            #endregion

            // DanXiangZheKou returns a list: entry 0 is a ready-made text block appended after the
            // discount section, and entry 1 is parsed as a decimal amount. An empty list skips
            // both uses.
            List<string> danxiangZheKou = DanXiangZheKou(orderid, 58);
            // A null detail flag becomes true, so the discount breakdown prints unless it is
            // explicitly turned off.
            param.showYouHuiInfoDetail = object.Equals(param.showYouHuiInfoDetail, null) || param.showYouHuiInfoDetail;

            // The section prints when discount + exemption + rounding is positive, e.g. 10 + 5 +
            // (-0.3) = 14.7. Each field is parsed with decimal.Parse, so a null or empty field
            // would throw.
            if (param.showYouHuiInfo && decimal.Parse(drOrder["OrderZheKouMoney"].ToString()) + decimal.Parse(drOrder["OrderYouMianMoney"].ToString()) + decimal.Parse(drOrder["OrderMoLingMoney"].ToString()) > 0)
            {
                danjutext.Append(printSeparatedLine());
                danjutext.Append(DanJu.getPrintLine("优惠金额", (int)TextAlignment.Left, 0));
                // The detailed mode lists each component; otherwise only a single negated total
                // follows.
                if (param.showYouHuiInfoDetail)
                {
                    if (dtZhekou.Rows.Count > 0)
                    {
                        // Amounts are negated so discounts read as minus values. The label is the
                        // first discount's name taken earlier.
                        if (decimal.Parse(drOrder["OrderZheKouMoney"].ToString()) != 0) danjutext.Append(DanJu.getPrintLine(remark + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(drOrder["OrderZheKouMoney"].ToString())), 10, 0), (int)TextAlignment.Right, 0));
                        if (param.showItemDiscount && danxiangZheKou.Count > 0)
                        {
                            // The single-item discount is shown as a bracketed part of the order
                            // discount, not as an extra amount.
                            danjutext.Append(DanJu.getPrintLine("(其中单品折扣:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(danxiangZheKou[1])) + ")", 10, 0), (int)TextAlignment.Right, 0));
                        }
                    }
                    else
                    {
                        // Without order-level discount rows, the single-item discount is shown as
                        // its own line.
                        if (danxiangZheKou.Count > 0) danjutext.Append(DanJu.getPrintLine("单品折扣:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(danxiangZheKou[1])), 10, 0), (int)TextAlignment.Right, 0));
                    }

                    // Exemptions print only when positive.
                    if (decimal.Parse(drOrder["OrderYouMianMoney"].ToString()) > 0) danjutext.Append(DanJu.getPrintLine("优免:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(drOrder["OrderYouMianMoney"].ToString())), 10, 0), (int)TextAlignment.Right, 0));

                    //手动优惠会员 信息
                    List<string> huiYuanInfo = DanXiangZheKou(orderid, 58);
                    if (huiYuanInfo.Count > 0) danjutext.Append(huiYuanInfo[1]);

                    if (param.showMoLingMoney)
                    {
                        // A positive rounding amount prints under the "抹零" label; a negative one
                        // prints under "四舍五入". Both are negated, e.g. a stored -0.2 prints as 0.2.
                        if (decimal.Parse(drOrder["OrderMoLingMoney"].ToString()) > 0) danjutext.Append(DanJu.getPrintLine("抹零:" + fixLeftStringLength(Common.decimalFormatter(-decimal.Parse(drOrder["OrderMoLingMoney"].ToString())), 10, 0), (int)TextAlignment.Right, 0));
                        else if (decimal.Parse(drOrder["OrderMoLingMoney"].ToString()) < 0) danjutext.Append(DanJu.getPrintLine("四舍五入:" + fixLeftStringLength(Common.decimalFormatter(-decimal.Parse(drOrder["OrderMoLingMoney"].ToString())), 10, 0), (int)TextAlignment.Right, 0));

                        // With the rounding line shown, the total includes rounding: 10 + 5 + 0.3
                        // prints as -15.3.
                        danjutext.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(-(decimal.Parse(drOrder["OrderZheKouMoney"].ToString()) + decimal.Parse(drOrder["OrderYouMianMoney"].ToString()) + decimal.Parse(drOrder["OrderMoLingMoney"].ToString()))), 10, 0), (int)TextAlignment.Right, 1));
                    }
                    else
                    {
                        // With rounding lines hidden, the detailed total covers only discount and
                        // exemption.
                        danjutext.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(-(decimal.Parse(drOrder["OrderZheKouMoney"].ToString()) + decimal.Parse(drOrder["OrderYouMianMoney"].ToString()))), 10, 0), (int)TextAlignment.Right, 1));
                    }
                }
                else
                {
                    // In the summary mode the single total line always includes rounding.
                    danjutext.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(-(decimal.Parse(drOrder["OrderZheKouMoney"].ToString()) + decimal.Parse(drOrder["OrderYouMianMoney"].ToString()) + decimal.Parse(drOrder["OrderMoLingMoney"].ToString()))), 10, 0), (int)TextAlignment.Right, 1));
                }
            }

            // 单项折扣
            if (param.showItemDiscount && danxiangZheKou.Count > 0)
            {
                // The single-item discount text block prints after the discount section whether or
                // not that section printed; it needs only showItemDiscount.
                danjutext.Append(danxiangZheKou[0]);
            }

            if (param.showStatisticsType && !System.Object.Equals(dtStatisticsType, null) && dtStatisticsType.Rows.Count > 0)
            {
                danjutext.Append(printSeparatedLine());
                danjutext.Append(DanJu.getPrintLine("统计类型", (int)TextAlignment.Left, 0));
                decimal totalMoney = 0;
                foreach (DataRow dr in dtStatisticsType.Rows)
                {
                    // The total here is the sum of the printed per-type lines; it is not taken
                    // from the order row.
                    totalMoney += decimal.Parse(dr["DishTotalMoney"].ToString());
                    danjutext.Append(DanJu.getPrintLine(dr["StatisticsName"].ToString() + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dr["DishTotalMoney"].ToString())), 10, 0), (int)TextAlignment.Right, 0));
                }
                danjutext.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(totalMoney), 10, 0), (int)TextAlignment.Right, 1));
            }

            // allPayment totals ShiShouMoney over every valid settlement row. It is needed by the
            // paid-info block, so it is computed even when payments are not printed.
            decimal allPayment = 0;
            if (param.showPayManner)
            {
                if (dtPayManner.Rows.Count > 0)
                {
                    danjutext.Append(printSeparatedLine());
                    danjutext.Append(DanJu.getPrintLine("支付方式", (int)TextAlignment.Left, 0));
                    for (int i = 0; i < dtPayManner.Rows.Count; i++)
                    {
                        DataRow dr = dtPayManner.Rows[i];
                        allPayment += decimal.Parse(dr["ShiShouMoney"].ToString());

                        // Cash rows show the amount handed over and the change; all other rows
                        // show the amount actually collected.
                        if (!isSpecialPayMannerInclude(dr["CWKMID"].ToString().Trim(), "现金")) //如果不是现金
                            {
                            string cwkmid = dr["CWKMID"].ToString().Trim();
                            // Member-card rows with Memo3 show the card number from its
                            // Base64-encoded JSON. A row that fails to decode prints no line, but
                            // its amount is already in allPayment.
                            if (isSpecialPayMannerInclude(cwkmid, "会员卡") && dr["Memo3"] != null && dr["Memo3"].ToString().Trim() != "")//如果是会员卡
                                {
                                try
                                {
                                    string memo3 = Common.decodeBase64(dr["Memo3"].ToString().Trim());
                                    JObject memo3obj = (JObject)JsonConvert.DeserializeObject(memo3);
                                    if (!System.Object.Equals(memo3obj, null))
                                    {
                                        //耗值卡 打印方式与支付金额类似
                                        danjutext.Append(DanJu.getPrintLine(dr["CWKMName"]?.ToString() + "(" + memo3obj["cardNo"].ToString() + "):" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dr["ShiShouMoney"].ToString())), 10, 0), (int)TextAlignment.Right, 0));
                                    }
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                            else if (isSpecialPayManner(cwkmid, "抵用券") && dr["Memo1"] != null && dr["Memo1"].ToString().Trim() != "") // 如果是抵用券
                                danjutext.Append(DanJu.getPrintLine(dr["CWKMName"]?.ToString() + "(" + dr["Memo1"]?.ToString() + "张):" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dr["ShiShouMoney"].ToString())), 10, 0), (int)TextAlignment.Right, 0));
                            else if (isSpecialPayManner(cwkmid, "优惠券") && dr["Memo3"] != null && dr["Memo3"].ToString().Trim() != "") //如果是平台优惠券
                            {
                                // Platform coupon rows decode Memo3 the same way and show its
                                // usecount. With showYHQType, the JSON "type" value is turned into
                                // a display name by CommonConvertMethod; otherwise the payment
                                // method name is used.
                                try
                                {
                                    string memo3 = Common.decodeBase64(dr["Memo3"].ToString().Trim());
                                    JObject memo3obj = (JObject)JsonConvert.DeserializeObject(memo3);
                                    if (!System.Object.Equals(memo3obj, null))
                                    {
                                        if (param.showYHQType)
                                            danjutext.Append(DanJu.getPrintLine(CommonConvertMethod.QuanNameConvertToChineseName(memo3obj["type"].ToString()) + "(" + memo3obj["usecount"].ToString() + "张):" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dr["ShiShouMoney"].ToString())), 10, 0), (int)TextAlignment.Right, 0));
                                        else
                                            danjutext.Append(DanJu.getPrintLine(dr["CWKMName"]?.ToString() + "(" + memo3obj["usecount"].ToString() + "张):" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dr["ShiShouMoney"].ToString())), 10, 0), (int)TextAlignment.Right, 0));
                                    }
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                            else
                                //显示支付方式
                                danjutext.Append(DanJu.getPrintLine(dr["CWKMName"]?.ToString() + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dr["ShiShouMoney"].ToString())), 10, 0), (int)TextAlignment.Right, 0));
                        }
                        else //如果是现金
                        {
                            // For cash, the received amount is followed by the change shown as a
                            // negative value, e.g. received 100 and change 12 print as 100 and
                            // -12.
                            danjutext.Append(DanJu.getPrintLine(dr["CWKMName"]?.ToString() + ":" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(dr["ShouDaoMoney"].ToString())), 10, 0), (int)TextAlignment.Right, 0));
                            danjutext.Append(DanJu.getPrintLine("找零:" + fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(dr["ZhaoLingMoney"].ToString())), 10, 0), (int)TextAlignment.Right, 0));
                        }
                    }
                    // The payment total is the collected amount, not the cash handed over.
                    danjutext.Append(DanJu.getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(allPayment), 10, 0), (int)TextAlignment.Right, 1));
                }
            }
            else
            {
                //强制计算 allPayment
                for (int i = 0; i < dtPayManner.Rows.Count; i++)
                {
                    // Same summing as the printed branch, without output.
                    DataRow dr = dtPayManner.Rows[i];
                    allPayment += decimal.Parse(dr["ShiShouMoney"].ToString());
                }
            }
            if (param.showPaidInfo)
            {
                danjutext.Append(printSeparatedLine());
                // QianTai.handleNum(x, 2, 0) is compared with zero before each line, so a value it
                // reduces to zero prints no line.
                if (QianTai.handleNum(decimal.Parse(drOrder["OrderShiJiMoney"].ToString()), 2, 0) != 0) danjutext.Append(DanJu.getPrintLine("应付金额:" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(drOrder["OrderShiJiMoney"].ToString())), 10, 0), (int)TextAlignment.Right, 1));
                // The remaining amount is the payable amount minus payments, e.g. 100 - 60 prints
                // 40. It appears only when some payment exists.
                if (QianTai.handleNum(allPayment, 2, 0) != 0) danjutext.Append(DanJu.getPrintLine("还需支付:" + fixLeftStringLength(Common.decimalMoneyFormatter(decimal.Parse(drOrder["OrderShiJiMoney"].ToString()) - allPayment), 10, 0), (int)TextAlignment.Right, 1));
                // Unsent total from rows with DishStatusID "0", as gathered by
                // PrintDuiZhangDan58Dish.
                if (QianTai.handleNum(sumWeiSongDan, 2, 0) != 0) danjutext.Append(DanJu.getPrintLine("未送单:" + fixLeftStringLength(Common.decimalMoneyFormatter(sumWeiSongDan), 10, 0), (int)TextAlignment.Right, 1));
            }

            if (param.showRemark && !System.Object.Equals(drOrder["OrderDesc"], null) && !string.IsNullOrEmpty(drOrder["OrderDesc"].ToString()))
            {
                danjutext.Append(printBlank());
                // Newlines are removed by RemoveNewlineSymbol so the remark prints as one logical
                // line in the remark font.
                danjutext.Append(DanJu.getPrintLine("备注:" + RemoveNewlineSymbol(drOrder["OrderDesc"].ToString()), (int)TextAlignment.Left, selRemarkFont));
            }

            //温馨提示，会员价差价信息
            if (showCalHYPrice && param.showHuiYuanJiaChaJia && ((sumYuanTotal - sumHYMoney) > 0) || param.showYouHuiStatistics)
            {
                // Heading for the statistics and member-savings lines that follow.
                danjutext.Append(printBlank());
                danjutext.Append(DanJu.getPrintLine("-----温馨提示-----", (int)TextAlignment.Center, 0));
            }

            //*****参与优惠和未参与优惠统计***
            if (param.showYouHuiStatistics)
            {
                decimal that_ZheKou = 0;
                decimal that_BuZheKou = 0;
                for (int i = 0; i < dtDish.Rows.Count; i++)
                {
                    // MinZheKou below 100 counts the row as discountable; 100 or more counts it as
                    // excluded. The SQL turns a missing MinZheKou into 0, so such dishes count as
                    // discountable. Rows with zero DishNum are included here even though the dish
                    // list skips them.
                    int MinZheKou = Convert.ToInt32(dtDish.Rows[i]["MinZheKou"].ToString());
                    decimal totalMoney = Convert.ToDecimal(dtDish.Rows[i]["DishTotalMoney"].ToString());
                    if (MinZheKou < 100)
                    {
                        that_ZheKou += totalMoney;//参与折扣
                    }
                    else
                    {
                        that_BuZheKou += totalMoney;//未参与折扣
                    }
                }
                // Both amounts print in the larger font 1, left aligned.
                danjutext.Append(DanJu.getPrintLine("参与优惠金额:  " + fixLeftStringLength(Common.decimalMoneyFormatter(that_ZheKou), 10, 0), (int)TextAlignment.Left, 1));
                danjutext.Append(DanJu.getPrintLine("不参与优惠金额:" + fixLeftStringLength(Common.decimalMoneyFormatter(that_BuZheKou), 10, 0), (int)TextAlignment.Left, 1));
            }
            //*****参与优惠和未参与优惠统计***


            if (showCalHYPrice && param.showHuiYuanJiaChaJia && ((sumYuanTotal - sumHYMoney) > 0))
            {
                // The saving is the listed total minus the member-price total, e.g. 120 - 100
                // gives 20. It prints only when positive.
                decimal sv = sumYuanTotal - sumHYMoney;
                danjutext.Append(DanJu.getPrintLine("邀请您成为会员,本次可以节省" + AlsaTec.Common.decimalMoneyFormatter(sv) + "元", (int)TextAlignment.Left, 1));
            }



            // Last welcome position, before the bottom logo and images.
            SetPositionWelcome(danjutext, "2");
            //打印logo处于底部情况
            if (param.showLogo && (param.showLogoPosition == "1" || System.Object.Equals(param.showLogoPosition, null))) danjutext.Append(printPic("logo.png", TextImageAlignment.Center));

            //打印微信下单点餐二维码
            if (param.showQrcode) danjutext.Append(printPic("公众号.png", TextImageAlignment.Center));

            // The QR code encodes a page under Settings.WeiXinUrl with group, store and the first
            // table's ZhuoTaiID as key|value pairs joined by '^'. An order without table rows gets
            // an empty table id.
            if (param.showZTPayCode)
            {
                danjutext.Append(DanJu.getPrintLine("扫我付款", (int)TextAlignment.Center, 0));
                // A null type becomes "0" and is written back into param. "0" selects the
                // dish-transfer page; any other value selects the table-payment page.
                param.showZTPayCodeType = param.showZTPayCodeType == null ? "0" : param.showZTPayCodeType;
                //0：桌台转菜
                if (param.showZTPayCodeType.Equals("0")) { danjutext.Append(printQrCode(Settings.WeiXinUrl + "/Stage/DishTransfer.html?GroupID|" + Common.getGroupID() + "^StoreID|" + Common.getStoreID() + "^ZhuoTaiUID|" + (dtZhuoTai.Rows.Count > 0 ? dtZhuoTai.Rows[0]["ZhuoTaiID"].ToString() : ""), TextImageAlignment.Center)); }
                //1：桌台支付
                else { danjutext.Append(printQrCode(Settings.WeiXinUrl + "/Stage/OrderZhuoTaiPay.html?GroupID|" + Common.getGroupID() + "^StoreID|" + Common.getStoreID() + "^ZhuoTaiUID|" + (dtZhuoTai.Rows.Count > 0 ? dtZhuoTai.Rows[0]["ZhuoTaiID"].ToString() : ""), TextImageAlignment.Center)); }

            }
            // Only for delivery orders, and only when the IsPrintSecureCard setting is "1".
            if (isWaiMai && Common.getSystemConfig("IsPrintSecureCard", "0").Equals("1")) danjutext.Append(printPic("58axk.bmp", TextImageAlignment.Center));

            // RememberPrintCount runs on every successful generation, even when the count is not
            // printed, and its return value is what the slip shows.
            int pcCount = RememberPrintCount(2, orderid, "", "", "", ""); //记录打印次数
            if (param.showPrintCount)
            {
                danjutext.Append(DanJu.getPrintLine("第" + pcCount.ToString() + "次打印", (int)TextAlignment.Center, 0));
            }

            // The cut command ends the slip; nothing is appended after it.
            danjutext.Append(printCutPage());
            return danjutext.ToString();
        }

        /// <summary>
        /// 58对账单菜品信息打印
        /// </summary>
        /// <param name="dtOrderZhuoTaiDish">订单菜品</param>
        /// <param name="duiZhangDanText">菜品文本拼接</param>
        /// <param name="isShowPriceForZheKou">是否计算会员价</param>
        /// <returns></returns>
        private Dictionary<string, decimal> PrintDuiZhangDan58Dish(System.Data.DataTable dtOrderZhuoTaiDish, StringBuilder duiZhangDanText, bool isShowPriceForZheKou, bool showCalHYPrice)
        {
            // Walks the given dish rows, appends their lines to duiZhangDanText and returns the
            // three sums under the keys sumHYMoney, sumYuanTotal and sumWeiSongDan. Member-price
            // amounts are summed only when both isShowPriceForZheKou and showCalHYPrice are true.
            decimal sumHYMoney = 0; decimal sumYuanTotal = 0; decimal sumWeiSongDan = 0;
            #region [爱宝打印机]
            if (DanJu.isAiBaoPrinter)
            {
                for (int j = 0; j < dtOrderZhuoTaiDish.Rows.Count; j++)
                {
                    DataRow drOrderZhuoTaiDish = dtOrderZhuoTaiDish.Rows[j];
                    // Rows with zero or negative quantity are skipped entirely: they are neither
                    // printed nor counted in any sum.
                    if (decimal.Parse(drOrderZhuoTaiDish["DishNum"].ToString()) <= 0) continue;
                    // getPeiCaiMoneyForDuiZhangDan supplies the side-dish amount added into the
                    // member-price sum.
                    decimal peicaimoney = getPeiCaiMoneyForDuiZhangDan(drOrderZhuoTaiDish);
                    // With service fee shown separately, the "服务费" row is counted in the totals
                    // but gets no dish line; the totals section prints it instead.
                    if (param.showServiceFee && "服务费".Equals(drOrderZhuoTaiDish["DishName"].ToString().Trim()))
                    {
                        sumYuanTotal = sumYuanTotal + decimal.Parse(drOrderZhuoTaiDish["DishTotalMoney"].ToString());
                        if (drOrderZhuoTaiDish["DishStatusID"].ToString().Equals("0")) sumWeiSongDan = sumWeiSongDan + decimal.Parse(drOrderZhuoTaiDish["DishTotalMoney"].ToString());//未送单金额（菜品状态为0）
                        if (isShowPriceForZheKou & showCalHYPrice)
                        {
                            // Member price = VIP price × quantity + cooking-option money +
                            // side-dish money, e.g. 18 × 2 + 3 + 5 = 44.
                            sumHYMoney += ((Convert.ToDecimal(drOrderZhuoTaiDish["DishVIPPrice"].ToString()) * Convert.ToDecimal(drOrderZhuoTaiDish["DishNum"].ToString())) + Convert.ToDecimal(drOrderZhuoTaiDish["DishZuoFaMoney"].ToString())) + peicaimoney;
                        }
                    }
                    else
                    {
                        // Prefixes stack in the order package, special price, then discounted, so
                        // a discounted special-price package prints as "↓(特)(套)Name".
                        String printDishName = Common.convertToBool(drOrderZhuoTaiDish["IsPackage"]) ? "(套)" + drOrderZhuoTaiDish["DishName"].ToString().Trim() : drOrderZhuoTaiDish["DishName"].ToString().Trim();
                        if (Common.convertToBool(drOrderZhuoTaiDish["IsTeJia"])) printDishName = "(特)" + printDishName;
                        if (decimal.Parse(drOrderZhuoTaiDish["DishZheKouMoney"].ToString()) > 0) printDishName = "↓" + printDishName;

                        // Cooking options and flavours are appended after commas, each only when
                        // present and enabled.
                        if (!System.Object.Equals(drOrderZhuoTaiDish["ZuoFaNames"], null) && !string.IsNullOrEmpty(drOrderZhuoTaiDish["ZuoFaNames"].ToString().Trim()) && param.showZuoFa)
                            printDishName = printDishName + "," + drOrderZhuoTaiDish["ZuoFaNames"].ToString().Trim();
                        if (!System.Object.Equals(drOrderZhuoTaiDish["KouWeiNames"], null) && !string.IsNullOrEmpty(drOrderZhuoTaiDish["KouWeiNames"].ToString().Trim()) && param.showKouWei)
                            printDishName = printDishName + "," + drOrderZhuoTaiDish["KouWeiNames"].ToString().Trim();
                        if (isShowPriceForZheKou & showCalHYPrice)
                        {
                            sumHYMoney += ((Convert.ToDecimal(drOrderZhuoTaiDish["DishVIPPrice"].ToString()) * Convert.ToDecimal(drOrderZhuoTaiDish["DishNum"].ToString())) + Convert.ToDecimal(drOrderZhuoTaiDish["DishZuoFaMoney"].ToString())) + peicaimoney;
                        }

                        // The name fits on the dish line when getStrLength (mode 1) is at most 16.
                        // Quantity with unit is right-aligned in 6 characters and the amount in 7.
                        if (getStrLength(printDishName, 1) <= 16)
                        {
                            String dishStr = fixStringLength(printDishName, 16, 0) + fixLeftStringLength(getUnitFormatter(decimal.Parse(drOrderZhuoTaiDish["DishNum"].ToString()), drOrderZhuoTaiDish["UnitName"].ToString()) + drOrderZhuoTaiDish["UnitName"].ToString(), 6, 0) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(drOrderZhuoTaiDish["DishTotalMoney"].ToString())), 7, 0);
                            duiZhangDanText.Append(DanJu.getPrintLine(dishStr, (int)TextAlignment.Left, 0));
                            // The dish memo from BaseDish prints under the dish only when
                            // isHandleDishData allows it.
                            if (isHandleDishData() && !object.Equals(null, drOrderZhuoTaiDish["Memo"]) && !string.IsNullOrEmpty(drOrderZhuoTaiDish["Memo"].ToString().Trim())) duiZhangDanText.Append(DanJu.getPrintLine(drOrderZhuoTaiDish["Memo"].ToString().Trim(), (int)TextAlignment.Left, 0));
                        }
                        else
                        {
                            // A longer name takes its own line; the quantity and amount then
                            // follow on a second line after 16 blank columns.
                            duiZhangDanText.Append(DanJu.getPrintLine(printDishName, (int)TextAlignment.Left, 0));
                            String dishStr = fixStringLength(" ", 16, 0) + fixLeftStringLength(getUnitFormatter(decimal.Parse(drOrderZhuoTaiDish["DishNum"].ToString()), drOrderZhuoTaiDish["UnitName"].ToString()) + drOrderZhuoTaiDish["UnitName"].ToString(), 6, 0) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(drOrderZhuoTaiDish["DishTotalMoney"].ToString())), 7, 0);
                            duiZhangDanText.Append(DanJu.getPrintLine(dishStr, (int)TextAlignment.Left, 0));
                            if (isHandleDishData() && !object.Equals(null, drOrderZhuoTaiDish["Memo"]) && !string.IsNullOrEmpty(drOrderZhuoTaiDish["Memo"].ToString().Trim())) duiZhangDanText.Append(DanJu.getPrintLine(drOrderZhuoTaiDish["Memo"].ToString().Trim(), (int)TextAlignment.Left, 0));
                        }

                        //切配菜品
                        string peicaiName = "";
                        // Memo6 holds side-dish names separated by commas; each non-empty name
                        // prints on its own line marked "(配)" in the dish font.
                        if (!object.Equals(drOrderZhuoTaiDish["Memo6"], null) && !string.IsNullOrEmpty(drOrderZhuoTaiDish["Memo6"].ToString().Trim())) peicaiName = drOrderZhuoTaiDish["Memo6"].ToString().Trim();
                        if (!string.IsNullOrEmpty(peicaiName))
                        {
                            string[] peicaiNames = peicaiName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string peicaiName2 in peicaiNames)
                            {
                                duiZhangDanText.Append(DanJu.getPrintLine("(配)" + peicaiName2, (int)TextAlignment.Left, int.Parse(param.selDishFont)));
                            }
                        }

                        // Counted after printing. Gifted and refunded amounts are not handled
                        // here; they come from writeZengSongInfo and writeTuiCaiInfo.
                        sumYuanTotal = sumYuanTotal + decimal.Parse(drOrderZhuoTaiDish["DishTotalMoney"].ToString());
                        if (drOrderZhuoTaiDish["DishStatusID"].ToString().Equals("0")) sumWeiSongDan = sumWeiSongDan + decimal.Parse(drOrderZhuoTaiDish["DishTotalMoney"].ToString());
                        // Package contents print only when showTaoCanDish is on. They are fetched
                        // by this row's real UID, which the dish query keeps for package rows.
                        if (param.showTaoCanDish && Common.convertToBool(drOrderZhuoTaiDish["IsPackage"]))
                        {
                            string orderby = "  ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                            // In this branch, contents follow their added order only when the
                            // order is not merged and selDishDisplay is "0"; otherwise they sort
                            // by type and display order.
                            if (!param.showMergeSameDishPrint && param.selDishDisplay.Equals("0"))
                            {
                                orderby = "   ORDER BY OrderPackageDishDetail.DishDisplayOrder,OrderPackageDishDetail.AddTime ";
                            }
                            String sql2 = "SELECT OrderPackageDishDetail.*,BaseDish.Memo FROM OrderPackageDishDetail INNER JOIN BaseDish ON BaseDish.UID = OrderPackageDishDetail.DishID  inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID " +
                            " WHERE OrderPackageDishDetail.OrderZhuoTaiDishID = '" + escapeSqlValue(drOrderZhuoTaiDish["UID"]?.ToString()) + "' " + orderby;
                            DataTable dtOrderPackageDetail = executeQuery(sql2);

                            for (int k = 0; k < dtOrderPackageDetail.Rows.Count; k++)
                            {
                                DataRow DetailDataRow = dtOrderPackageDetail.Rows[k];
                                decimal combinedDishNum = decimal.Parse(DetailDataRow["DishNum"].ToString());
                                // Without showTaoCanDishNum, the detail row's own DishNum prints.
                                // With it, the quantity is package count × (gifted + detail
                                // quantity) minus refunds, e.g. 2 × (0 + 1) − 1 = 1. A zero
                                // product prints the refund count instead.
                                if (param.showTaoCanDishNum)
                                {
                                    decimal ahtuicai = (object.Equals(DetailDataRow["TuiCaiSum"], null) || Convert.IsDBNull(DetailDataRow["TuiCaiSum"])) ? 0 : Convert.ToDecimal(DetailDataRow["TuiCaiSum"].ToString());
                                    combinedDishNum = (decimal.Parse(drOrderZhuoTaiDish["DishNum"].ToString()) * (decimal.Parse(DetailDataRow["DishZengSongNum"].ToString()) + combinedDishNum));
                                    combinedDishNum = combinedDishNum == 0 ? ahtuicai : combinedDishNum - ahtuicai;
                                }
                                // Content lines are "*" plus the name padded to 18 columns and the
                                // quantity right-aligned in 10; no amount is printed for package
                                // contents.
                                if (getStrLength("*" + DetailDataRow["DishName"].ToString().Trim()) <= 18)
                                    duiZhangDanText.Append(DanJu.getPrintLine(fixStringLength("*" + DetailDataRow["DishName"].ToString().Trim(), 18) + fixLeftStringLength(getUnitFormatter(combinedDishNum, DetailDataRow["UnitName"].ToString()) + DetailDataRow["UnitName"]?.ToString(), 10, 0), (int)TextAlignment.Left, 0));
                                else
                                {
                                    // Longer content names take a line of their own, followed by
                                    // the quantity line.
                                    duiZhangDanText.Append(DanJu.getPrintLine("*" + DetailDataRow["DishName"].ToString().Trim(), (int)TextAlignment.Left, 0));
                                    duiZhangDanText.Append(DanJu.getPrintLine(fixStringLength("*", 18) + fixLeftStringLength(getUnitFormatter(combinedDishNum, DetailDataRow["UnitName"].ToString()) + DetailDataRow["UnitName"]?.ToString(), 10, 0), (int)TextAlignment.Left, 0));
                                }
                                if (isHandleDishData() && !object.Equals(null, DetailDataRow["Memo"]) && !string.IsNullOrEmpty(DetailDataRow["Memo"].ToString().Trim())) duiZhangDanText.Append(DanJu.getPrintLine(DetailDataRow["Memo"].ToString().Trim(), (int)TextAlignment.Left, 0));
                            }
                        }
                    }
                }
            }
            #endregion
            #region [确认后打印机]
            else
            {
                // Same walk as the AiBao branch, except the quantity column is 9 characters wide
                // and package contents always sort by type and display order.
                for (int j = 0; j < dtOrderZhuoTaiDish.Rows.Count; j++)
                {
                    DataRow drOrderZhuoTaiDish = dtOrderZhuoTaiDish.Rows[j];
                    if (decimal.Parse(drOrderZhuoTaiDish["DishNum"].ToString()) <= 0) continue;
                    decimal peicaimoney = getPeiCaiMoneyForDuiZhangDan(drOrderZhuoTaiDish);
                    if (param.showServiceFee && "服务费".Equals(drOrderZhuoTaiDish["DishName"].ToString().Trim()))
                    {
                        sumYuanTotal = sumYuanTotal + decimal.Parse(drOrderZhuoTaiDish["DishTotalMoney"].ToString());
                        if (drOrderZhuoTaiDish["DishStatusID"].ToString().Equals("0")) sumWeiSongDan = sumWeiSongDan + decimal.Parse(drOrderZhuoTaiDish["DishTotalMoney"].ToString());//未送单金额（菜品状态为0）
                        if (isShowPriceForZheKou & showCalHYPrice)
                        {
                            sumHYMoney += ((Convert.ToDecimal(drOrderZhuoTaiDish["DishVIPPrice"].ToString()) * Convert.ToDecimal(drOrderZhuoTaiDish["DishNum"].ToString())) + Convert.ToDecimal(drOrderZhuoTaiDish["DishZuoFaMoney"].ToString())) + peicaimoney;
                        }
                    }
                    else
                    {
                        String printDishName = Common.convertToBool(drOrderZhuoTaiDish["IsPackage"]) ? "(套)" + drOrderZhuoTaiDish["DishName"].ToString().Trim() : drOrderZhuoTaiDish["DishName"].ToString().Trim();
                        if (Common.convertToBool(drOrderZhuoTaiDish["IsTeJia"])) printDishName = "(特)" + printDishName;
                        if (decimal.Parse(drOrderZhuoTaiDish["DishZheKouMoney"].ToString()) > 0) printDishName = "↓" + printDishName;
                        if (!System.Object.Equals(drOrderZhuoTaiDish["ZuoFaNames"], null) && !string.IsNullOrEmpty(drOrderZhuoTaiDish["ZuoFaNames"].ToString().Trim()) && param.showZuoFa)
                            printDishName = printDishName + "," + drOrderZhuoTaiDish["ZuoFaNames"].ToString().Trim();
                        if (!System.Object.Equals(drOrderZhuoTaiDish["KouWeiNames"], null) && !string.IsNullOrEmpty(drOrderZhuoTaiDish["KouWeiNames"].ToString().Trim()) && param.showKouWei)
                            printDishName = printDishName + "," + drOrderZhuoTaiDish["KouWeiNames"].ToString().Trim();
                        if (isShowPriceForZheKou & showCalHYPrice)
                        {
                            sumHYMoney += ((Convert.ToDecimal(drOrderZhuoTaiDish["DishVIPPrice"].ToString()) * Convert.ToDecimal(drOrderZhuoTaiDish["DishNum"].ToString())) + Convert.ToDecimal(drOrderZhuoTaiDish["DishZuoFaMoney"].ToString())) + peicaimoney;
                        }
                        if (getStrLength(printDishName, 1) <= 16)
                        {
                            // 16 + 9 + 7 columns, matching the wider header printed by generate.
                            String dishStr2 = fixStringLength(printDishName, 16, 0) + fixLeftStringLength(getUnitFormatter(decimal.Parse(drOrderZhuoTaiDish["DishNum"].ToString()), drOrderZhuoTaiDish["UnitName"].ToString()) + drOrderZhuoTaiDish["UnitName"].ToString(), 9, 0) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(drOrderZhuoTaiDish["DishTotalMoney"].ToString())), 7, 0);
                            duiZhangDanText.Append(DanJu.getPrintLine(dishStr2, (int)TextAlignment.Left, 0));
                            if (isHandleDishData() && !object.Equals(null, drOrderZhuoTaiDish["Memo"]) && !string.IsNullOrEmpty(drOrderZhuoTaiDish["Memo"].ToString().Trim())) duiZhangDanText.Append(DanJu.getPrintLine(drOrderZhuoTaiDish["Memo"].ToString().Trim(), (int)TextAlignment.Left, 0));
                        }
                        else
                        {
                            duiZhangDanText.Append(DanJu.getPrintLine(printDishName, (int)TextAlignment.Left, 0));
                            String dishStr2 = fixStringLength(" ", 16, 0) + fixLeftStringLength(getUnitFormatter(decimal.Parse(drOrderZhuoTaiDish["DishNum"].ToString()), drOrderZhuoTaiDish["UnitName"].ToString()) + drOrderZhuoTaiDish["UnitName"].ToString(), 9, 0) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(drOrderZhuoTaiDish["DishTotalMoney"].ToString())), 7, 0);
                            duiZhangDanText.Append(DanJu.getPrintLine(dishStr2, (int)TextAlignment.Left, 0));
                            if (isHandleDishData() && !object.Equals(null, drOrderZhuoTaiDish["Memo"]) && !string.IsNullOrEmpty(drOrderZhuoTaiDish["Memo"].ToString().Trim())) duiZhangDanText.Append(DanJu.getPrintLine(drOrderZhuoTaiDish["Memo"].ToString().Trim(), (int)TextAlignment.Left, 0));
                        }

                        //切配菜品
                        string peicaiName = "";
                        if (!object.Equals(drOrderZhuoTaiDish["Memo6"], null) && !string.IsNullOrEmpty(drOrderZhuoTaiDish["Memo6"].ToString().Trim())) peicaiName = drOrderZhuoTaiDish["Memo6"].ToString().Trim();
                        if (!string.IsNullOrEmpty(peicaiName))
                        {
                            string[] peicaiNames = peicaiName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string peicaiName2 in peicaiNames)
                            {
                                duiZhangDanText.Append(DanJu.getPrintLine("(配)" + peicaiName2, (int)TextAlignment.Left, int.Parse(param.selDishFont)));
                            }
                        }

                        sumYuanTotal = sumYuanTotal + decimal.Parse(drOrderZhuoTaiDish["DishTotalMoney"].ToString());
                        if (drOrderZhuoTaiDish["DishStatusID"].ToString().Equals("0")) sumWeiSongDan = sumWeiSongDan + decimal.Parse(drOrderZhuoTaiDish["DishTotalMoney"].ToString());
                        if (param.showTaoCanDish && Common.convertToBool(drOrderZhuoTaiDish["IsPackage"]))
                        {
                            // Package contents in this branch are always ordered by dish type
                            // print order, then display order.
                            String sql2 = "SELECT OrderPackageDishDetail.*,BaseDish.Memo FROM OrderPackageDishDetail INNER JOIN BaseDish ON BaseDish.UID = OrderPackageDishDetail.DishID  inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID " +
                            " WHERE OrderPackageDishDetail.OrderZhuoTaiDishID = '" + escapeSqlValue(drOrderZhuoTaiDish["UID"]?.ToString()) + "' ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder";
                            DataTable dtOrderPackageDetail = executeQuery(sql2);

                            for (int k = 0; k < dtOrderPackageDetail.Rows.Count; k++)
                            {
                                DataRow DetailDataRow = dtOrderPackageDetail.Rows[k];
                                decimal combinedDishNum = decimal.Parse(DetailDataRow["DishNum"].ToString());
                                if (param.showTaoCanDishNum)
                                {
                                    decimal ahtuicai = (object.Equals(DetailDataRow["TuiCaiSum"], null) || Convert.IsDBNull(DetailDataRow["TuiCaiSum"])) ? 0 : Convert.ToDecimal(DetailDataRow["TuiCaiSum"].ToString());
                                    // Same quantity rule as above: package count × (gifted +
                                    // detail quantity), less refunds, or the refund count when the
                                    // product is zero.
                                    combinedDishNum = (decimal.Parse(drOrderZhuoTaiDish["DishNum"].ToString()) * (decimal.Parse(DetailDataRow["DishZengSongNum"].ToString()) + combinedDishNum));
                                    combinedDishNum = combinedDishNum == 0 ? ahtuicai : combinedDishNum - ahtuicai;
                                }
                                if (getStrLength("*" + DetailDataRow["DishName"].ToString().Trim()) <= 18)
                                    duiZhangDanText.Append(DanJu.getPrintLine(fixStringLength("*" + DetailDataRow["DishName"].ToString().Trim(), 18) + fixLeftStringLength(getUnitFormatter(combinedDishNum, DetailDataRow["UnitName"].ToString()) + DetailDataRow["UnitName"]?.ToString(), 10, 0), (int)TextAlignment.Left, 0));
                                else
                                {
                                    duiZhangDanText.Append(DanJu.getPrintLine("*" + DetailDataRow["DishName"].ToString().Trim(), (int)TextAlignment.Left, 0));
                                    duiZhangDanText.Append(DanJu.getPrintLine(fixStringLength("*", 18) + fixLeftStringLength(getUnitFormatter(combinedDishNum, DetailDataRow["UnitName"].ToString()) + DetailDataRow["UnitName"]?.ToString(), 10, 0), (int)TextAlignment.Left, 0));
                                }
                                if (isHandleDishData() && !object.Equals(null, DetailDataRow["Memo"]) && !string.IsNullOrEmpty(DetailDataRow["Memo"].ToString().Trim())) duiZhangDanText.Append(DanJu.getPrintLine(DetailDataRow["Memo"].ToString().Trim(), (int)TextAlignment.Left, 0));
                            }
                        }
                    }
                }
            }
            #endregion
            // The keys are read by name in generate, so renaming one here requires the same change
            // there.
            Dictionary<string, decimal> dict = new Dictionary<string, decimal>();
            dict.Add("sumHYMoney", sumHYMoney);
            dict.Add("sumYuanTotal", sumYuanTotal);
            dict.Add("sumWeiSongDan", sumWeiSongDan);
            return dict;
        }
    }
}
