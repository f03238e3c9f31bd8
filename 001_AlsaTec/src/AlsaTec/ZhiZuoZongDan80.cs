/*
 * Builds the plain-text summary ticket for an order on 80 mm paper. generate looks up the table
 * row and order row, writes a header, lists the dishes in one of three layouts, then adds totals,
 * a note, an optional QR code and a cut command. The finished ticket text is repeated for the
 * configured copy count. Dish lines come from four overrides. Two handle the type-grouped and
 * print-order layouts, and two ForZhaDai variants are used only when dishes carry Memo8 group
 * labels. All of them append to the same StringBuilder and read their display flags from the
 * inherited param object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace AlsaTec
{
    // 制作单据核心组件
    public class ZhiZuoZongDan80 : ZhiZuoZongDan
    {
        /// <summary>
        /// ZhiZuoZongDan80构造函数
        /// </summary>
        public ZhiZuoZongDan80()
        {
            // Only the paper width is set here; everything else comes from the base default
            // constructor.
            paperType = E_PaperType.八十毫米;
        }

        /// <summary>
        /// ZhiZuoZongDan80构造函数
        /// </summary>
        /// <param name="cmd">数据库命令</param>
        public ZhiZuoZongDan80(IDbCommand cmd)
            : base(cmd)
        {
            // The command goes to the base constructor first, then the paper width is fixed as in
            // the parameterless form.
            paperType = E_PaperType.八十毫米;
        }

        /// <summary>
        /// 获取单据参数
        /// </summary>
        /// <returns>参数值</returns>
        protected override String getDanJuParam()
        {
            // Looks up the ticket settings under the key ZhiZuoZongDan80, passing an empty string
            // as the second argument.
            return Common.getSystemConfig("ZhiZuoZongDan80", "");
        }

        #region 制作总单

        /// <summary>
        /// 制作总单,供销售系统手机端点餐使用
        /// </summary>
        /// <param name="orderzhuotaiid">订单信息ID</param>
        /// <param name="orderDishList">订单菜品列表</param>
        /// <param name="orderPackageDishList">订单套餐菜品列表</param>
        /// <param name="paramSerialNum">订单序列号</param>
        /// <returns>生成结果</returns>
        public override string generate(
                    string orderzhuotaiid,
                    List<Dictionary<string, object>> orderDishList,
                    List<Dictionary<string, object>> orderPackageDishList,
                    string paramSerialNum)
        {
            // These three flags become false when they compare equal to null, so the checks below
            // treat a missing setting as off.
            param.showDishTypeName = param.showDishTypeName == null ? false : param.showDishTypeName;
            param.showDishAlias = param.showDishAlias == null ? false : param.showDishAlias;
            param.showCallNumberCode = param.showCallNumberCode == null ? false : param.showCallNumberCode;

            // Both incoming lists pass through getMainDishList before any formatting, and every
            // later step uses the results. The exceptions are the gift-reason lookup and the
            // dish-type label list, which read the raw orderDishList.
            List<Dictionary<string, object>> orderdishList = getMainDishList(orderDishList);
            List<Dictionary<string, object>> orderpackagedishList = getMainDishList(orderPackageDishList);

            //先处理别名菜名菜品拼接
            if (param.showDishAlias)
            {
                // Alias joining runs before type grouping, so grouping works on rows whose names
                // are already combined.
                orderdishList = handleOrderDishName2(orderdishList);
                orderpackagedishList = handleOrderDishName2(orderpackagedishList);
            }

            // Type handling runs when either type sorting or type-name headings are enabled.
            // Package rows go through their own handler.
            if (param.showCaiPinTypeSort || param.showDishTypeName)
            {
                orderdishList = handleOrderDishListBaseType(orderdishList);
                orderpackagedishList = handleOrderPackageDishListBaseType(orderpackagedishList);
            }

            // Single quotes in the id are doubled so the value stays inside the SQL string
            // literal. A null id becomes an empty string and simply matches no row.
            String sql = "SELECT * FROM OrderZhuoTai WHERE UID='" + (orderzhuotaiid ?? "").Replace("'", "''") + "'";
            DataTable zuoTaiDT = executeQuery(sql, null);
            // With no table row there is nothing to print, so the whole ticket is an empty string
            // rather than an exception.
            if (zuoTaiDT.Rows.Count <= 0) return "";

            DataRow orderZhuoTaiRow = zuoTaiDT.Rows[0];
            // The table row links to the order through OrderID, which drives the second lookup,
            // the order code, the note and the QR payload.
            String orderid = orderZhuoTaiRow["OrderID"].ToString();

            String sql2 = "SELECT * FROM OrderInfo WHERE UID='" + orderid.Replace("'", "''") + "'";
            DataTable orderDT = executeQuery(sql2, null);
            // A missing order also yields an empty ticket. Both early returns happen before any
            // text is built.
            if (orderDT.Rows.Count <= 0) return "";
            // When gift reasons are off, an empty table is still passed to every reason call
            // below, so those calls never receive null.
            DataTable zengsongReasonDT = new DataTable();
            if (param.showZengSongReson)
            {
                // Reasons are looked up from the raw dish list, not the filtered one built above.
                zengsongReasonDT = getDishZengSongReson(orderDishList);
            }
            // Only the first matching row of each query is used.
            DataRow orderRow = orderDT.Rows[0];

            StringBuilder zongDanText = new StringBuilder();
            // The title goes first. All later sections append to this same builder in print order.
            generateDanJuTitleName(zongDanText);

            // The table name prints in a font size parsed from param.ztFont. int.Parse throws if
            // that setting is not an integer.
            string peopleNum = "";

            //台位名称
            zongDanText.Append(DanJu.getPrintLine(orderZhuoTaiRow["ZhuoTaiName"].ToString(), 1, int.Parse(param.ztFont)));

            //账单号,台位,人数
            peopleNum = orderZhuoTaiRow["ZTPeopleNum"].ToString();

            //送单人不为空，获取
            songDanUser = (orderdishList.Count > 0 && orderdishList[0].ContainsKey("SongDanUserName") && !Object.Equals(orderdishList[0]["SongDanUserName"], null)) ? orderdishList[0]["SongDanUserName"].ToString() : "";

            // The order code line carries an extra command built from the serial number via
            // getAnotherPrintCmd.
            zongDanText.Append(printSeparatedLine());
            if (param.showZhangDanHao) zongDanText.Append(DanJu.getPrintLine("单号："+ orderRow["OrderCode"].ToString()+getAnotherPrintCmd(paramSerialNum,0,3), 0, 0));
            // People count and sender share one line when both are shown, and each gets its own
            // line when only one is.
            if (param.showPeople && param.showCashier)
                zongDanText.Append(DanJu.getPrintLine("人数：" + peopleNum
                                         + " 送单人："  + (string.IsNullOrEmpty(songDanUser)?"":songDanUser), 0, 0));
            else if (param.showPeople && !param.showCashier)
                zongDanText.Append(DanJu.getPrintLine("人数：" + peopleNum, 0, 0));
            else if (!param.showPeople && param.showCashier)
                zongDanText.Append(DanJu.getPrintLine("送单人：" + (string.IsNullOrEmpty(songDanUser) ? "" : songDanUser), 0, 0));
            // The print time is the local clock at generation, not the order time.
            if (param.showPrintTime) zongDanText.Append(DanJu.getPrintLine("打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 0, 0));
            // The table-level remark in BAK1 prints only when it holds non-whitespace text. It is
            // trimmed first.
            if (!string.IsNullOrWhiteSpace(orderZhuoTaiRow["BAK1"].ToString()))
                zongDanText.Append(DanJu.getPrintLine("备注：" + orderZhuoTaiRow["BAK1"].ToString().Trim(), 0, 0));

            // A second separator is added only if at least one header line above was printed, so
            // an empty header does not leave two separators in a row.
            if ((param.showZhangDanHao || param.showPeople || param.showCashier || param.showPrintTime) || !string.IsNullOrWhiteSpace(orderZhuoTaiRow["BAK1"].ToString()))
                zongDanText.Append(printSeparatedLine());

            #region 处理不同单据类型

            // breakInfo collects distinct Memo8 labels in first-seen order. isHaveNoPack notes
            // whether any dish has no label. Example: labels A, B, A and one empty give [A, B],
            // and the empty one sets isHaveNoPack.
            List<string> breakInfo = new List<string>();
            bool isHaveNoPack = false;
            //处理打印座号
            for (int i = 0; i < orderdishList.Count; i++)
            {
                Dictionary<String, Object> obj = orderdishList[i];
                string customNo = (obj.ContainsKey("Memo8") && !object.Equals(obj["Memo8"], null)) ? obj["Memo8"].ToString() : "";
                // A label counts only when it is non-blank after trimming and is not the literal
                // ('').
                if (!string.IsNullOrEmpty(customNo.Trim()) && !"('')".Equals(customNo))
                {
                    if (!breakInfo.Contains(customNo))
                    {
                        breakInfo.Add(customNo);
                    }
                }

                // This test does not trim, so a label made only of spaces neither joins breakInfo
                // nor sets isHaveNoPack.
                if ((string.IsNullOrEmpty(customNo) || "('')".Equals(customNo)))   //自动添加 其他费用
                {
                    isHaveNoPack = true;
                }
            }

            // The empty label is appended last only when real labels exist. Without labels the
            // ticket takes the ungrouped branch instead, so the other-fees heading never appears
            // alone. Continuing the example, the list becomes [A, B, ""].
            if (breakInfo.Count > 0 & isHaveNoPack)
            {
                breakInfo.Add("");
            }

            //获取总账单金额，总份数
            decimal zongDanTotalMoney = 0;
            decimal totalDecimalSum = 0;

            // Labelled layout: for each label in order, print a heading and then every dish whose
            // Memo8 equals that label exactly.
            if (breakInfo.Count > 0)
            {
                for (int i = 0; i < breakInfo.Count; i++)
                {
                    if (!string.IsNullOrEmpty(breakInfo[i]))
                    {
                        zongDanText.Append(DanJu.getPrintLine("--" + breakInfo[i] + "--", 1, 0));
                    }
                    else
                    {
                        if (isHaveNoPack)
                            zongDanText.Append(DanJu.getPrintLine("--" + "其他费用" + "--" + generatePrinterName(), 1, 0));
                    }


                    for (int j = 0; j < orderdishList.Count; j++)
                    {
                        Dictionary<String, Object> orderZhuoTaiDishRow = orderdishList[j];
                        String customNo = (orderZhuoTaiDishRow.ContainsKey("Memo8") && !object.Equals(orderZhuoTaiDishRow["Memo8"], null)) ? orderZhuoTaiDishRow["Memo8"].ToString() : "";
                        // Dishes are matched by rescanning the whole list for each label. The
                        // serial passed below is j, the index in the full list, so numbering is
                        // not reset per group. For example, the dish at index 3 prints as "4、"
                        // under any heading.
                        if (breakInfo[i].Equals(customNo))
                        {
                            // Money sums DishPaidMoney. The count sums DishNum plus
                            // DishZengSongNum of main rows only; package children are never added.
                            // decimal.Parse throws on a non-numeric value.
                            zongDanTotalMoney += decimal.Parse(orderZhuoTaiDishRow["DishPaidMoney"].ToString());
                            totalDecimalSum += decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()) + decimal.Parse(orderZhuoTaiDishRow["DishZengSongNum"].ToString());

                            // 如果菜肴是套餐
                            if (Common.convertToBool(orderZhuoTaiDishRow["IsPackage"]))
                            {
                                // Package parents print first, then their gift reason and a blank.
                                // The children follow, matched by OrderZhuoTaiDishID equal to the
                                // parent UID, each with a blank after it.
                                addZongDanDishPrintTextForZhaDai(zongDanText, orderZhuoTaiDishRow, j);

                                getZhiZuoDanDishZengSongResonPrintText(zongDanText, zengsongReasonDT, orderZhuoTaiDishRow["UID"].ToString(), param.showBigFontPrint ? 3 : 1, param.showZengSongReson);

                                addDishBlank(zongDanText);
                                List<Dictionary<String, Object>> orderPackageDishRowByOrderZhuoTaiDishRow = new List<Dictionary<String, Object>>();
                                foreach (Dictionary<String, Object> dic1 in orderpackagedishList)
                                {
                                    if (dic1["OrderZhuoTaiDishID"].ToString().Equals(orderZhuoTaiDishRow["UID"].ToString()))
                                        orderPackageDishRowByOrderZhuoTaiDishRow.Add(dic1);
                                }

                                for (int k = 0; k < orderPackageDishRowByOrderZhuoTaiDishRow.Count; k++)
                                {
                                    Dictionary<String, Object> dicPackageRow = orderPackageDishRowByOrderZhuoTaiDishRow[k];

                                    // The parent's DishNum is passed so a child's quantity can be
                                    // multiplied when showTaoCanDishTotalNum is on.
                                    addZongDanPackageDishPrintTextForZhaDai(zongDanText, dicPackageRow, decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()));
                                    addDishBlank(zongDanText);
                                }
                            }
                            else
                            {
                                addZongDanDishPrintTextForZhaDai(zongDanText, orderZhuoTaiDishRow, j);

                                getZhiZuoDanDishZengSongResonPrintText(zongDanText, zengsongReasonDT, orderZhuoTaiDishRow["UID"].ToString(), param.showBigFontPrint ? 3 : 1, param.showZengSongReson);

                                addDishBlank(zongDanText);
                            }
                        }
                    }
                }
            }
            else
            {
                // Ungrouped layouts get a column header only when prices are shown. Big font uses
                // 12/18/12 columns at size 3, normal uses 26/9/7 at size 1, matching the widths in
                // addZongDanDishPrintText.
                if (param.showBigFontPrint && param.showPrice)
                {
                    zongDanText.Append(DanJu.getPrintLine(fixStringLength("菜品", 12, 3) + fixLeftStringLength("数量", 18, 3)+fixLeftStringLength("价格",12,3), 0, 3));
                    zongDanText.Append(printSeparatedLine());
                }
                else if (param.showPrice)
                {
                    zongDanText.Append(DanJu.getPrintLine(fixStringLength("菜品", 26, 1) + fixLeftStringLength("数量", 9, 1) + fixLeftStringLength("价格", 7, 1), 0, 1));
                    zongDanText.Append(printSeparatedLine());
                }
                if (param.showDishTypeName)
                {
                    //获取所有的菜名类型
                    List<String> segLabels = orderDishList.OrderBy(p => Convert.ToInt32(p["PrintOrder"].ToString())).ToList().Select(p => p["DishTypeID"] as String).Distinct().ToList();

                    //按菜名类型输出
                    for (int i = 0, drawingNo = 0; i < segLabels.Count; i++)
                    {
                        // 根据菜名类型获得指定菜名类型下的的菜肴
                        List<Dictionary<String, Object>> orderSegDishs = GetDishInfoByTypeID(orderdishList, segLabels[i]);
                        // Per-type subtotal of DishPaidMoney, printed in the heading before that
                        // type's dishes.
                        decimal orderdishCount; orderdishCount = 0;

                        String caiTypeName = String.Empty;

                        for (int j = 0; j < orderSegDishs.Count; j++)
                        {
                            // The heading uses the DishTypeName of the last dish in the type. It
                            // stays empty if the type has no filtered dishes, which still prints a
                            // heading with a zero subtotal.
                            caiTypeName = orderSegDishs[j]["DishTypeName"] as String;
                            orderdishCount += Convert.ToDecimal(orderSegDishs[j]["DishPaidMoney"]);
                        }

                        // 打印统计菜名类型小计
                        zongDanText.Append(DanJu.getPrintLine("-----(" + caiTypeName + "  " + Common.decimalFormatter(orderdishCount) + ")-----", 1, 0));


                        // 打印菜单菜名类型小计下的菜
                        for (int k = 0; k < orderSegDishs.Count; k++)
                        {

                            Dictionary<String, Object> orderZhuoTaiDishRow = orderSegDishs[k];
                            zongDanTotalMoney += decimal.Parse(orderZhuoTaiDishRow["DishPaidMoney"].ToString());
                            totalDecimalSum += decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()) + decimal.Parse(orderZhuoTaiDishRow["DishZengSongNum"].ToString());
                            // 如果菜肴是套餐
                            if (Common.convertToBool(orderZhuoTaiDishRow["IsPackage"]))
                            {
                                // drawingNo is declared with the outer loop and grows for every
                                // printed main dish, so serials run on across types. Example: two
                                // dishes in the first type and one in the second print 1, 2, 3.
                                addZongDanDishPrintText(zongDanText, orderZhuoTaiDishRow, drawingNo);

                                getZhiZuoDanDishZengSongResonPrintText(zongDanText, zengsongReasonDT, orderZhuoTaiDishRow["UID"].ToString(), param.showBigFontPrint ? 3 : 1, param.showZengSongReson);

                                addDishBlank(zongDanText);

                                List<Dictionary<String, Object>> orderPackageDishRowByOrderZhuoTaiDishRow = new List<Dictionary<String, Object>>();

                                foreach (Dictionary<String, Object> dic1 in orderpackagedishList)
                                {
                                    if (dic1["OrderZhuoTaiDishID"].ToString().Equals(orderZhuoTaiDishRow["UID"].ToString()))
                                        orderPackageDishRowByOrderZhuoTaiDishRow.Add(dic1);
                                }

                                for (int w = 0; w < orderPackageDishRowByOrderZhuoTaiDishRow.Count; w++)
                                {
                                    Dictionary<String, Object> dicPackageRow = orderPackageDishRowByOrderZhuoTaiDishRow[w];

                                    addZongDanPackageDishPrintText(zongDanText, dicPackageRow, decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()));
                                    addDishBlank(zongDanText);
                                }
                            }
                            else
                            {
                                addZongDanDishPrintText(zongDanText, orderZhuoTaiDishRow, drawingNo);

                                getZhiZuoDanDishZengSongResonPrintText(zongDanText, zengsongReasonDT, orderZhuoTaiDishRow["UID"].ToString(), param.showBigFontPrint ? 3 : 1, param.showZengSongReson);

                                addDishBlank(zongDanText);
                            }
                            // Only main dishes advance the serial; package children do not.
                            drawingNo++;
                        }
                    }
                }
                else
                {
                    // 不支持菜名类型统计-按打印排序输出
                    for (int i = 0; i < orderdishList.Count(); i++)
                    {
                        Dictionary<String, Object> orderZhuoTaiDishRow = orderdishList[i];
                        zongDanTotalMoney += decimal.Parse(orderZhuoTaiDishRow["DishPaidMoney"].ToString());
                        totalDecimalSum += decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()) + decimal.Parse(orderZhuoTaiDishRow["DishZengSongNum"].ToString());
                        // 如果菜肴是套餐
                        if (Common.convertToBool(orderZhuoTaiDishRow["IsPackage"]))
                        {
                            // Without type headings the serial is simply the index in the filtered
                            // list.
                            addZongDanDishPrintText(zongDanText, orderZhuoTaiDishRow, i);
                            getZhiZuoDanDishZengSongResonPrintText(zongDanText, zengsongReasonDT, orderZhuoTaiDishRow["UID"].ToString(), param.showBigFontPrint ? 3 : 1, param.showZengSongReson);

                            addDishBlank(zongDanText);
                            List<Dictionary<String, Object>> orderPackageDishRowByOrderZhuoTaiDishRow = new List<Dictionary<String, Object>>();

                            foreach (Dictionary<String, Object> dic1 in orderpackagedishList)
                            {
                                if (dic1["OrderZhuoTaiDishID"].ToString().Equals(orderZhuoTaiDishRow["UID"].ToString()))
                                    orderPackageDishRowByOrderZhuoTaiDishRow.Add(dic1);
                            }

                            for (int j = 0; j < orderPackageDishRowByOrderZhuoTaiDishRow.Count; j++)
                            {
                                Dictionary<String, Object> dicPackageRow = orderPackageDishRowByOrderZhuoTaiDishRow[j];

                                addZongDanPackageDishPrintText(zongDanText, dicPackageRow, decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()));
                                addDishBlank(zongDanText);
                            }
                        }
                        else
                        {
                            addZongDanDishPrintText(zongDanText, orderZhuoTaiDishRow, i);
                            getZhiZuoDanDishZengSongResonPrintText(zongDanText, zengsongReasonDT, orderZhuoTaiDishRow["UID"].ToString(), param.showBigFontPrint ? 3 : 1, param.showZengSongReson);

                            addDishBlank(zongDanText);
                        }
                    }
                }

            }
            #endregion

            // 处理总单金额
            if (Object.Equals(param.showHeJi, null) || param.showHeJi)
            {
                // The total block prints when showHeJi compares equal to null or is true. With
                // prices it shows the money total in 30/12 columns; without prices it shows the
                // portion count.
                zongDanText.Append(printSeparatedLine());
                if (param.showPrice)
                    zongDanText.Append(DanJu.getPrintLine(fixStringLength("合计", 30, 1) + fixLeftStringLength(Common.decimalFormatter(zongDanTotalMoney), 12, 1), 0, 1));
                else
                {
                    bool bigFontPrint = param.showBigFontPrint;
                    // The count total uses 22/20 columns and follows the big-font flag. Example:
                    // rows of 1 plus 1 gift and 2 plus 0 give 4 portions.
                    zongDanText.Append(DanJu.getPrintLine(fixStringLength("合计", 22, bigFontPrint?3:1) + fixLeftStringLength(getSpecialUnitFormatter(totalDecimalSum) + "份", 20, bigFontPrint?3:1), 0, bigFontPrint?3:1));
                }

                zongDanText.Append(printBlank());
            }
            // The order-level note prints after the totals, with newline symbols removed so it
            // stays on one print line.
            if (!String.IsNullOrEmpty(orderRow["OrderDesc"].ToString()))
            {
                // A blank line goes before the note only when showCaiPinKongHang is off.
                if (!param.showCaiPinKongHang) zongDanText.Append(printBlank());
                int fontSize = param.showBigFontPrint ? 3 : 1;
                zongDanText.Append(DanJu.getPrintLine("备注:" + RemoveNewlineSymbol(orderRow["OrderDesc"].ToString()), 0, fontSize));
            }

            // The QR payload is cmm- followed by the order id from the table row.
            if (param.showCallNumberCode) zongDanText.Append(printQrCodeSize("cmm-" + orderid, 1, 10));

            // 打印分页切割符
            zongDanText.Append(printBlank());
            // The cut command is inside zongDanText, so every copy below ends with its own cut.
            zongDanText.Append(printCutPage());
            // getZongDanNum is called on each pass. A count of zero or less returns an empty
            // string even though the text was built.
            StringBuilder result = new StringBuilder();
            // 根据配置的份数生成对应的单据份数
            for (int m = 0; m < getZongDanNum(); m++)
            {
                result.Append(zongDanText.ToString());
            }
            return result.ToString();
        }

        #endregion 制作单据

        #region 渲染菜品信息

        /// <summary>
        /// 渲染菜品信息
        /// </summary>
        /// <param name="zongDanText">单据文本</param>
        /// <param name="orderZhuoTaiDishRow">订单菜品数据</param>
        /// <param name="serialNum">序号</param>
        protected override void addZongDanDishPrintText(StringBuilder zongDanText, Dictionary<String, Object> orderZhuoTaiDishRow, int serialNum)
        {
            // The name is built in a fixed order: alias, then inline cooking and flavor notes,
            // then the package mark, then the status or immediate prefix, then the piece count,
            // then the serial. Example: 鱼 with 清蒸, no status, showJiForDish on, DishTZS 2, serial
            // 0 gives 1、即 鱼,清蒸(2条/只).
            String dishName = orderZhuoTaiDishRow["DishName"].ToString().Trim();

            if (param.showDishAlias)
                dishName += " " + orderZhuoTaiDishRow["DishName2"].ToString().Trim();

            // When notes go on their own line they are skipped here and printed after the quantity
            // line instead.
            if (!param.showNewLineForKWZF)
            {
                if (!Object.Equals(null, orderZhuoTaiDishRow["ZuoFaNames"]) && !string.IsNullOrEmpty(orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim()))
                    dishName += "," + orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim();
                if (!Object.Equals(null, orderZhuoTaiDishRow["KouWeiNames"]) && !string.IsNullOrEmpty(orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim()))
                    dishName += "," + orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim();
            }

            if (Common.convertToBool(orderZhuoTaiDishRow["IsPackage"]))
                dishName = "(套)" + dishName;

            // A non-empty DishStatusDesc always wins. The immediate prefix applies only when the
            // flag is on and the status is blank.
            if (param.showJiForDish && string.IsNullOrEmpty(orderZhuoTaiDishRow["DishStatusDesc"].ToString().Trim()))
            {
                dishName = "即 " + dishName;
            }
            else
            {
                if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["DishStatusDesc"].ToString().Trim()))
                    dishName = orderZhuoTaiDishRow["DishStatusDesc"].ToString() + " " + dishName;
            }
            
            // A zero or null DishTZS adds nothing. decimal.Parse throws on non-numeric text.
            if (!Object.Equals(orderZhuoTaiDishRow["DishTZS"], null) && decimal.Parse(orderZhuoTaiDishRow["DishTZS"].ToString()) != 0)
                dishName = dishName + "(" + orderZhuoTaiDishRow["DishTZS"].ToString() + "条/只)";

            // Serial numbers are one-based.
            if (param.showSerialNumber) dishName = (serialNum + 1) + "、" + dishName;

            // The gift part appears only for a positive gift count. It sits between the formatted
            // quantity and the unit name in the quantity column.
            String zengSongNum = decimal.Parse(orderZhuoTaiDishRow["DishZengSongNum"].ToString()) > 0 ? "(含赠" + getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishZengSongNum"].ToString()),orderZhuoTaiDishRow["UnitName"].ToString()) + ")" : "";

            // Each layout prints on one line when the name fits its column width. Otherwise the
            // name goes on its own line and the quantity and price follow under a blank column of
            // the same width, so the columns still line up.
            if (param.showBigFontPrint && param.showPrice)
            {
                int fontType = 3;
                if (getStrLength(dishName, fontType) <= 12)
                    zongDanText.Append(DanJu.getPrintLine(fixStringLength(dishName, 12, fontType) + fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + zengSongNum + orderZhuoTaiDishRow["UnitName"].ToString(), 18, fontType) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDishRow["DishPaidMoney"].ToString())), 12, fontType), 0, fontType));
                else {
                    zongDanText.Append(DanJu.getPrintLine(dishName, 0, fontType));
                    zongDanText.Append(DanJu.getPrintLine(fixStringLength(" ", 12, fontType) + fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + zengSongNum + orderZhuoTaiDishRow["UnitName"].ToString(), 18, fontType) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDishRow["DishPaidMoney"].ToString())), 12, fontType), 0, fontType));
                }
            }
            else
            {
                if (!param.showPrice)
                {
                    // Without prices the name and quantity share 28/14 columns, in big font when
                    // that flag is on.
                    int fontType = param.showBigFontPrint ? 3 : 1;
                    if (getStrLength(dishName, fontType) <= 28)
                    {
                        String contentText = fixStringLength(dishName, 28, fontType) + fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + zengSongNum + orderZhuoTaiDishRow["UnitName"].ToString(), 14, fontType);
                        zongDanText.Append(DanJu.getPrintLine(contentText, 0, fontType));
                    }
                    else {
                        zongDanText.Append(DanJu.getPrintLine(dishName, 0, fontType));
                        String contentText = fixStringLength(" ", 28, fontType) + fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + zengSongNum + orderZhuoTaiDishRow["UnitName"].ToString(), 14, fontType);
                        zongDanText.Append(DanJu.getPrintLine(contentText, 0, fontType));
                    }
                }
                else
                {
                    // With prices in normal font the columns are 26/9/7.
                    if (getStrLength(dishName, 1) <= 26)
                        zongDanText.Append(DanJu.getPrintLine(fixStringLength(dishName, 26, 1) + fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + zengSongNum + orderZhuoTaiDishRow["UnitName"].ToString(), 9, 1) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDishRow["DishPaidMoney"].ToString())), 7, 1), 0, 1));
                    else
                    {
                        zongDanText.Append(DanJu.getPrintLine(dishName, 0, 1));
                        zongDanText.Append(DanJu.getPrintLine(fixStringLength(" ", 26, 1) + fixLeftStringLength(getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + zengSongNum + orderZhuoTaiDishRow["UnitName"].ToString(), 9, 1) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDishRow["DishPaidMoney"].ToString())), 7, 1), 0, 1));
                    }
                }
            }

            // 做法口味换行显示
            if (param.showNewLineForKWZF)
            {
                String kouweiZuofaText = string.Empty;
                if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim()))
                    kouweiZuofaText = orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim();
                if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim()))
                    kouweiZuofaText += string.IsNullOrEmpty(kouweiZuofaText) ? orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim() : "," + orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim();
                if (!string.IsNullOrEmpty(kouweiZuofaText))
                {
                    //换行单独处理二次排版
                    int fontSize = param.showBigFontPrint ? 3 : 1;
                    zongDanText.Append(DanJu.getPrintLine(kouweiZuofaText,0,fontSize));
                }
            }

            String temDishPeiName = "";
            // Memo6 holds comma-separated side items. Each non-empty piece prints on its own line
            // with a (配) prefix in font 0.
            if (orderZhuoTaiDishRow.ContainsKey("Memo6") && !Object.Equals(orderZhuoTaiDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderZhuoTaiDishRow["Memo6"].ToString().Trim()))
                temDishPeiName = orderZhuoTaiDishRow["Memo6"].ToString().Trim();

            if (!string.IsNullOrEmpty(temDishPeiName))
            {
                String[] peis = temDishPeiName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (String pei in peis)
                {
                    zongDanText.Append(DanJu.getPrintLine("(配)" + pei, 0, 0));
                }
            }
        }

        /// <summary>
        /// 渲染套餐菜品信息
        /// </summary>
        /// <param name="zongDanText">单据文本</param>
        /// <param name="orderPackageDishRow">套餐菜品数据</param>
        /// <param name="packageNum">现实数量</param>
        protected override void addZongDanPackageDishPrintText(StringBuilder zongDanText, Dictionary<String, Object> orderPackageDishRow, decimal packageNum)
        {
            // Package child names get no status, immediate mark or serial. Notes equal to 无 are
            // dropped so placeholder values do not print.
            String dishName = orderPackageDishRow["DishName"].ToString().Trim();

            if (param.showDishAlias)
                dishName += " " + orderPackageDishRow["DishName2"].ToString().Trim();

            if (!param.showNewLineForKWZF)
            {
                // The cooking-note check here has no null guard, unlike the flavor check after it.
                if (!string.IsNullOrEmpty(orderPackageDishRow["ZuoFaNames"].ToString().Trim()) && orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "无")
                    dishName += "," + orderPackageDishRow["ZuoFaNames"].ToString().Trim();
                if (!Object.Equals(null, orderPackageDishRow["KouWeiNames"]) && !string.IsNullOrEmpty(orderPackageDishRow["KouWeiNames"].ToString().Trim()) && orderPackageDishRow["KouWeiNames"].ToString().Trim() != "无")
                    dishName += "," + orderPackageDishRow["KouWeiNames"].ToString().Trim();
            }

            // The leading asterisk marks the line as a package child under its parent.
            dishName = "*" + dishName;
            
            if (!Object.Equals(orderPackageDishRow["DishTZS"], null) && decimal.Parse(orderPackageDishRow["DishTZS"].ToString()) != 0)
                dishName = dishName + "(" + orderPackageDishRow["DishTZS"].ToString() + "条/只)";

            // The child quantity is its own count plus gift. With showTaoCanDishTotalNum it is
            // multiplied by the parent count: 1 per package with 3 packages prints 3.
            decimal thisDishNum = decimal.Parse(orderPackageDishRow["DishNum"].ToString()) + decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString());
            if(param.showTaoCanDishTotalNum)
                thisDishNum = thisDishNum * packageNum;

            if (param.showBigFontPrint && param.showPrice)
            {
                int fontType = 3;
                // The price column is left blank for children, since the parent line carries the
                // money.
                if (getStrLength(dishName, fontType) <= 12)
                    zongDanText.Append(DanJu.getPrintLine(fixStringLength(dishName, 12, fontType) + fixLeftStringLength(getUnitFormatter(thisDishNum, orderPackageDishRow["UnitName"].ToString()) + orderPackageDishRow["UnitName"].ToString(), 18, fontType) + fixLeftStringLength("", 10, 1),12, fontType));
                else {
                    zongDanText.Append(DanJu.getPrintLine(dishName, 0, fontType));
                    zongDanText.Append(DanJu.getPrintLine(fixStringLength(" ", 12, fontType) + fixLeftStringLength(getUnitFormatter(thisDishNum, orderPackageDishRow["UnitName"].ToString()) + orderPackageDishRow["UnitName"].ToString(), 18, fontType) + fixLeftStringLength("", 10, 1),12, fontType));
                }
            }
            else
            {
                if (!param.showPrice)
                {
                    int fontType = param.showBigFontPrint ? 3 : 1;
                    if (getStrLength(dishName, fontType) <= 28)
                    {
                        String contentText = fixStringLength(dishName, 28, fontType) + fixLeftStringLength(getUnitFormatter(thisDishNum, orderPackageDishRow["UnitName"].ToString()) + orderPackageDishRow["UnitName"].ToString(), 14, fontType);
                        zongDanText.Append(DanJu.getPrintLine(contentText, 0, fontType));
                    }
                    else
                    {
                        zongDanText.Append(DanJu.getPrintLine(dishName, 0, fontType));
                        String contentText = fixStringLength(" ", 28, fontType) + fixLeftStringLength(getUnitFormatter(thisDishNum, orderPackageDishRow["UnitName"].ToString()) + orderPackageDishRow["UnitName"].ToString(), 14, fontType);
                        zongDanText.Append(DanJu.getPrintLine(contentText, 0, fontType));
                    }
                }
                else {
                    // With prices in normal font a child uses a narrower 22-wide name column and
                    // an 8-wide quantity column, followed by 10 blank characters.
                    if (getStrLength(dishName, 1) <= 22)
                        zongDanText.Append(DanJu.getPrintLine(fixStringLength(dishName, 22, 1) + fixLeftStringLength(getUnitFormatter(thisDishNum, orderPackageDishRow["UnitName"].ToString()) + orderPackageDishRow["UnitName"].ToString(), 8, 1) + fixLeftStringLength("", 10, 1), 0, 1));
                    else
                    {
                        zongDanText.Append(DanJu.getPrintLine(dishName, 0, 1));
                        zongDanText.Append(DanJu.getPrintLine(fixStringLength(" ", 22, 1) + fixLeftStringLength(getUnitFormatter(thisDishNum, orderPackageDishRow["UnitName"].ToString()) + orderPackageDishRow["UnitName"].ToString(), 8, 1) + fixLeftStringLength("", 10, 1), 0, 1));
                    }
                }
            }

            // 做法口味换行显示
            if (param.showNewLineForKWZF)
            {
                // Same rule as the inline notes above: 無-free, comma-joined and printed in the
                // dish line's font size.
                String kouweiZuofaText = string.Empty;
                if (!string.IsNullOrEmpty(orderPackageDishRow["ZuoFaNames"].ToString().Trim()) && orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "无")
                    kouweiZuofaText = orderPackageDishRow["ZuoFaNames"].ToString().Trim();
                if (!Object.Equals(null, orderPackageDishRow["KouWeiNames"]) && !string.IsNullOrEmpty(orderPackageDishRow["KouWeiNames"].ToString().Trim()) && orderPackageDishRow["KouWeiNames"].ToString().Trim() != "无")
                    kouweiZuofaText += string.IsNullOrEmpty(kouweiZuofaText) ? orderPackageDishRow["KouWeiNames"].ToString().Trim() : "," + orderPackageDishRow["KouWeiNames"].ToString().Trim();
                if (!string.IsNullOrEmpty(kouweiZuofaText))
                {
                    int fontSize = param.showBigFontPrint ? 3 : 1;
                    zongDanText.Append(DanJu.getPrintLine(kouweiZuofaText,0,fontSize));
                }
            }

            String temDishPeiName = "";
            if (orderPackageDishRow.ContainsKey("Memo6") && !Object.Equals(orderPackageDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderPackageDishRow["Memo6"].ToString().Trim()))
                temDishPeiName = orderPackageDishRow["Memo6"].ToString().Trim();

            if (!string.IsNullOrEmpty(temDishPeiName))
            {
                String[] peis = temDishPeiName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (String pei in peis)
                {
                    // Child side items are indented by one space compared with main-dish side
                    // items.
                    zongDanText.Append(DanJu.getPrintLine(" (配)" + pei, 0,0));
                }
            }
        }
        #endregion 渲染菜品信息

        /// <summary>
        /// 渲染菜品信息
        /// </summary>
        /// <param name="zongDanText">单据文本</param>
        /// <param name="orderZhuoTaiDishRow">订单菜品数据</param>
        /// <param name="serialNum">序号</param>
        protected override void addZongDanDishPrintTextForZhaDai(StringBuilder zongDanText, Dictionary<String, Object> orderZhuoTaiDishRow, int serialNum)
        {
            // The labelled layout always prints in font 1 with 26/9/7 columns, regardless of the
            // big-font and price flags. It shows no alias.
            String dishName = orderZhuoTaiDishRow["DishName"].ToString().Trim();
            if (!param.showNewLineForKWZF)
            {
                if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim()))
                    dishName += "," + orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim();
                if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim()))
                    dishName += "," + orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim();
            }
            // Unlike the other layouts, side items from Memo6 are folded into the name,
            // comma-separated, and not printed as separate lines.
            if (Common.convertToBool(orderZhuoTaiDishRow["IsPackage"]))
                dishName = "(套)" + dishName;

            String temDishPeiName = "";
            if (orderZhuoTaiDishRow.ContainsKey("Memo6") && !Object.Equals(orderZhuoTaiDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderZhuoTaiDishRow["Memo6"].ToString().Trim()))
                temDishPeiName = orderZhuoTaiDishRow["Memo6"].ToString().Trim();

            if (!string.IsNullOrEmpty(temDishPeiName))
            {
                String[] peis = temDishPeiName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (String pei in peis)
                {
                    dishName = dishName + "," + pei;
                }
            }
            // Status, immediate prefix, piece count and serial follow the same order and rules as
            // addZongDanDishPrintText, so the serial comes from the caller's full-list index.
            if (param.showJiForDish && string.IsNullOrEmpty(orderZhuoTaiDishRow["DishStatusDesc"].ToString().Trim()))
            {
                dishName = "即 " + dishName;
            }
            else
            {
                if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["DishStatusDesc"].ToString().Trim()))
                    dishName = orderZhuoTaiDishRow["DishStatusDesc"].ToString() + " " + dishName;
            }
            if (!Object.Equals(orderZhuoTaiDishRow["DishTZS"], null) && decimal.Parse(orderZhuoTaiDishRow["DishTZS"].ToString()) != 0)
                dishName = dishName + "(" + orderZhuoTaiDishRow["DishTZS"].ToString() + "条/只)";

            if (param.showSerialNumber) dishName = (serialNum + 1) + "、" + dishName;

            String zengSongNum = decimal.Parse(orderZhuoTaiDishRow["DishZengSongNum"].ToString()) > 0 ? "(含赠" + getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishZengSongNum"].ToString()),orderZhuoTaiDishRow["UnitName"].ToString()) + ")" : "";


            // The quantity is prefixed with x and carries the gift part, but the unit name is not
            // repeated after it.
            if (getStrLength(dishName, 1) <= 26)
                zongDanText.Append(DanJu.getPrintLine(fixStringLength(dishName, 26, 1) + fixLeftStringLength("x" + getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + zengSongNum, 9, 1) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDishRow["DishPaidMoney"].ToString())), 7, 1), 0, 1));
            else {
                zongDanText.Append(DanJu.getPrintLine(dishName, 0, 1));
                zongDanText.Append(DanJu.getPrintLine(fixStringLength(" ", 26, 1) + fixLeftStringLength("x" + getUnitFormatter(decimal.Parse(orderZhuoTaiDishRow["DishNum"].ToString()), orderZhuoTaiDishRow["UnitName"].ToString()) + zengSongNum, 9, 1) + fixLeftStringLength(Common.decimalFormatter(decimal.Parse(orderZhuoTaiDishRow["DishPaidMoney"].ToString())), 7, 1), 0, 1));
            }

            // 做法口味换行显示
            if (param.showNewLineForKWZF)
            {
                // Separate note lines are always font 1 here, to match the fixed font of this
                // layout.
                String kouweiZuofaText = string.Empty;
                if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim()))
                    kouweiZuofaText = orderZhuoTaiDishRow["ZuoFaNames"].ToString().Trim();
                if (!string.IsNullOrEmpty(orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim()))
                    kouweiZuofaText += string.IsNullOrEmpty(kouweiZuofaText) ? orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim() : "," + orderZhuoTaiDishRow["KouWeiNames"].ToString().Trim();
                if (!string.IsNullOrEmpty(kouweiZuofaText))
                {
                    zongDanText.Append(DanJu.getPrintLine(kouweiZuofaText,0,1));
                }
            }
        }

        /// <summary>
        /// 渲染套餐菜品信息
        /// </summary>
        /// <param name="zongDanText">单据文本</param>
        /// <param name="orderPackageDishRow">套餐菜品数据</param>
        /// <param name="packageNum">现实数量</param>
        protected override void addZongDanPackageDishPrintTextForZhaDai(StringBuilder zongDanText, Dictionary<String, Object> orderPackageDishRow, decimal packageNum)
        {
            // Side items are joined into the name before the asterisk is added, so the asterisk
            // stays first. Example: 汤 with side 葱 prints *汤,葱.
            String dishName = orderPackageDishRow["DishName"].ToString().Trim();
            if (!param.showNewLineForKWZF)
            {
                if (!string.IsNullOrEmpty(orderPackageDishRow["ZuoFaNames"].ToString().Trim()) && orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "无")
                    dishName += "," + orderPackageDishRow["ZuoFaNames"].ToString().Trim();
                if (!Object.Equals(null, orderPackageDishRow["KouWeiNames"]) && !string.IsNullOrEmpty(orderPackageDishRow["KouWeiNames"].ToString().Trim()) && orderPackageDishRow["KouWeiNames"].ToString().Trim() != "无")
                    dishName += "," + orderPackageDishRow["KouWeiNames"].ToString().Trim();
            }

            String temDishPeiName = "";
            if (orderPackageDishRow.ContainsKey("Memo6") && !Object.Equals(orderPackageDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderPackageDishRow["Memo6"].ToString().Trim()))
                temDishPeiName = orderPackageDishRow["Memo6"].ToString().Trim();

            if (!string.IsNullOrEmpty(temDishPeiName))
            {
                String[] peis = temDishPeiName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (String pei in peis)
                {
                    dishName = dishName + "," + pei;
                }
            }


            dishName = "*" + dishName;


            if (!Object.Equals(orderPackageDishRow["DishTZS"], null) && decimal.Parse(orderPackageDishRow["DishTZS"].ToString()) != 0)
                dishName = dishName + "(" + orderPackageDishRow["DishTZS"].ToString() + "条/只)";

            // Same quantity rule as addZongDanPackageDishPrintText: own count plus gift,
            // multiplied by the parent count when showTaoCanDishTotalNum is on.
            decimal thisDishNum = decimal.Parse(orderPackageDishRow["DishNum"].ToString()) + decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString());
            if(param.showTaoCanDishTotalNum)
                thisDishNum = thisDishNum * packageNum;

            // Children use the 22/8/10 layout with an x prefix and a blank price column. Long
            // names move the quantity to a second line.
            if (getStrLength(dishName, 1) <= 22)
                zongDanText.Append(DanJu.getPrintLine(fixStringLength(dishName, 22, 1) + fixLeftStringLength("x" + getUnitFormatter(thisDishNum, orderPackageDishRow["UnitName"].ToString()), 8,1) + fixLeftStringLength("", 10, 1), 0, 1));
            else
            {
                zongDanText.Append(DanJu.getPrintLine(dishName, 0, 1));
                zongDanText.Append(DanJu.getPrintLine(fixStringLength(" ", 22, 1) + fixLeftStringLength("x" + getUnitFormatter(thisDishNum, orderPackageDishRow["UnitName"].ToString()), 8,1) + fixLeftStringLength("", 10, 1), 0, 1));
            }

            // 做法口味换行显示
            if (param.showNewLineForKWZF)
            {
                String kouweiZuofaText = string.Empty;
                // Placeholder 无 values are skipped, and the remaining notes print in font 1 on
                // their own line.
                if (!string.IsNullOrEmpty(orderPackageDishRow["ZuoFaNames"].ToString().Trim()) && orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "无")
                    kouweiZuofaText = orderPackageDishRow["ZuoFaNames"].ToString().Trim();
                if (!Object.Equals(null, orderPackageDishRow["KouWeiNames"]) && !string.IsNullOrEmpty(orderPackageDishRow["KouWeiNames"].ToString().Trim()) && orderPackageDishRow["KouWeiNames"].ToString().Trim() != "无")
                    kouweiZuofaText += string.IsNullOrEmpty(kouweiZuofaText) ? orderPackageDishRow["KouWeiNames"].ToString().Trim() : "," + orderPackageDishRow["KouWeiNames"].ToString().Trim();
                if (!string.IsNullOrEmpty(kouweiZuofaText))
                {
                    zongDanText.Append(DanJu.getPrintLine(kouweiZuofaText,0,1));
                }
            }
        }
    }
}
