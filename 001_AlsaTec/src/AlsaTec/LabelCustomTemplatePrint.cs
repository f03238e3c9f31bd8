/*
 * Prints dish labels from a custom template stored in SysBiaoQian and SysBiaoQianDetail.
 * PrintBiaoQianContent loads the template rows, the table record and the order, falling back to
 * the His tables when live rows are missing. It then filters and optionally merges the dish rows,
 * sorts them by AddTime, and emits labels either per portion
 * (generateSingleZhiZuoDishBiaoQianTextOneByOne) or per dish row
 * (generateSingleZhiZuoDishBiaoQianText). Each label is a dictionary of named fields handed,
 * together with the template rows and the shared StringBuilder, to
 * CreateBiaoQianMoBan.QueryBiaoQian. An optional final label carries the order remark through
 * PrintBiaoQianOrderDesc, and all SQL here is built by concatenation with values passed through
 * EscapeSql.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;

namespace AlsaTec
{
    /// <summary>
    /// Template-driven label printer built on DanJu; every database lookup here goes through the
    /// inherited executeQuery.
    /// </summary>
    public class LabelCustomTemplatePrint : DanJu
    {
        /// <summary>
        /// 自定义标签模版打印标签构造函数
        /// </summary>
        public LabelCustomTemplatePrint()
        {
        }

        /// <summary>
        /// 自定义标签模版打印标签构造函数
        /// </summary>
        /// <param name="cmd"></param>
        public LabelCustomTemplatePrint(IDbCommand cmd) :
            base(cmd)
        {
        }

        /// <summary>
        /// SQL文本中的单引号转义
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' literal in the
            // concatenated SQL; a null value becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 标签打印-根据所有产生餐标的信息打印指定数目的餐标
        /// </summary>
        public void PrintBiaoQianContent(StringBuilder biaoQianDanText, string printUID, string mobanID, string orderzhuotaiid, List<Dictionary<string, object>> mainDishList, List<Dictionary<string, object>> orderPackageDishList, bool isMerge, bool showMemberMark, bool showDishSum, bool showDishYuanPrice, string selPrintBiaoQianMode, bool showRemark,bool isbuda)
        {
            // Any exception is logged and swallowed. Labels already appended to biaoQianDanText
            // before the failure stay there, and the caller receives no error.
            try
            {
                #region 查询标签模版

                // Reads only enabled detail rows of the chosen template. PaperType from the
                // SysBiaoQian header is joined onto every row, so the remark label can read it
                // from the first row.
                string queryBiaoQianModeSql = "select SysBiaoQianDetail.*,SysBiaoQian.PaperType from SysBiaoQian inner join SysBiaoQianDetail on SysBiaoQian.UID=SysBiaoQianDetail.BiaoQianUID where SysBiaoQianDetail.IsEnable=1 and SysBiaoQianDetail.BiaoQianUID='" + EscapeSql(mobanID) + "'";
                DataTable dtBiaoQianMode = executeQuery(queryBiaoQianModeSql, null);

                //无模板
                if (!(dtBiaoQianMode.Rows.Count > 0))
                {
                    // With no enabled template rows, nothing is appended.
                    return;
                }

                // Each row becomes a SysBiaoQianDetail, and this list is passed unchanged to every
                // label call.
                List<SysBiaoQianDetail> mobanSource = EntityUtil.ToList<SysBiaoQianDetail>(dtBiaoQianMode);

                #endregion 查询标签模版

                // 门店名称
                string StoreName = Common.getStoreName().Trim();

                // 查询台卡信息
                string query = "SELECT * FROM OrderZhuoTai WHERE UID='" + EscapeSql(orderzhuotaiid) + "'";
                // The table record is read from OrderZhuoTai first and from HisOrderZhuoTai when
                // absent; if neither table has it, nothing is printed.
                DataTable dt = executeQuery(query, null);
                if (!(dt.Rows.Count > 0))
                {
                    query = "SELECT * FROM HisOrderZhuoTai WHERE UID='" + EscapeSql(orderzhuotaiid) + "'";
                    dt = executeQuery(query, null);
                    if (!(dt.Rows.Count > 0))
                    {
                        return;
                    }
                }

                // "查询订单信息"
                string orderQuerySql = "select * from OrderInfo where UID='" + EscapeSql(dt.Rows[0]["OrderID"].ToString()) + "' ";
                // The order is found the same way, live table first and then history, using the
                // table record's OrderID. Its OrderDesc becomes the Remark field of every label.
                DataTable dtObj = executeQuery(orderQuerySql, null);
                if (!(dtObj.Rows.Count > 0))
                {
                    orderQuerySql = " select * from HisOrderInfo where UID='" + EscapeSql(dt.Rows[0]["OrderID"].ToString()) + "'";
                    dtObj = executeQuery(orderQuerySql, null);
                    if (!(dtObj.Rows.Count > 0))
                    {
                        return;
                    }
                }

                // 获取备注信息
                string remarkInfo = dtObj.Rows[0]["OrderDesc"].ToString();

                // 台卡信息
                Dictionary<string, object> orderZhuoTai = Common.ToDictionary(dt.Rows[0]);
                // reducedOrderDishList ends up as the list that is printed: either merged entries
                // or the filtered rows themselves.
                List<Dictionary<string, object>> reducedOrderDishList = new List<Dictionary<string, object>>();
                List<Dictionary<string, object>> tempMainDishList = new List<Dictionary<string, object>>();

                //去掉做法菜
                foreach (Dictionary<string, object> orderDish in mainDishList)
                {
                    // Rows with a non-empty ParentID are left out. If that would leave no rows,
                    // the unfiltered list is kept instead.
                    if (orderDish.ContainsKey("ParentID") && !object.Equals(orderDish["ParentID"], null)
                            && !string.IsNullOrEmpty(orderDish["ParentID"].ToString().Trim()))
                    {
                        continue;
                    }
                    tempMainDishList.Add(orderDish);
                }
                if (tempMainDishList.Count > 0)
                    mainDishList = tempMainDishList;

                //合并相同的菜
                if (isMerge)
                {
                    // Package rows are keyed by their UID, and other rows by DishName,
                    // KouWeiNames, ZuoFaNames and Memo6 joined with commas. A later row with the
                    // same key adds its DishNum, DishZengSongNum, DishPaidMoney and DishTotalMoney
                    // into the stored entry. For example, two matching rows with DishNum 1 and 2
                    // become one entry with DishNum 3. SortedList.Add throws on a repeated package
                    // UID, which ends in the catch below.
                    SortedList<string, Dictionary<string, object>> sortedList = new SortedList<string, Dictionary<string, object>>();
                    for (int i = 0; i < mainDishList.Count; i++)
                    {
                        Dictionary<string, object> orderDish = mainDishList[i];
                        if (Common.convertToBool(orderDish["IsPackage"]))
                            sortedList.Add(orderDish["UID"].ToString(), orderDish);
                        else
                        {
                            string DishCode = "";
                            if (orderDish.ContainsKey("Memo6") && !object.Equals(orderDish["Memo6"], null)
                                && !string.IsNullOrEmpty(orderDish["Memo6"].ToString().Trim()))
                                DishCode = orderDish["Memo6"].ToString().Trim();

                            if (sortedList.ContainsKey(orderDish["DishName"]?.ToString() + "," + orderDish["KouWeiNames"]?.ToString()
                                + "," + orderDish["ZuoFaNames"]?.ToString() + "," + DishCode))
                            {
                                Dictionary<string, object> sortedObj = sortedList[orderDish["DishName"]?.ToString() + "," + orderDish["KouWeiNames"]?.ToString()
                                    + "," + orderDish["ZuoFaNames"]?.ToString() + "," + DishCode];
                                sortedObj["DishNum"] = decimal.Parse(sortedObj["DishNum"].ToString())
                                    + decimal.Parse(orderDish["DishNum"].ToString());
                                sortedObj["DishZengSongNum"] = decimal.Parse(sortedObj["DishZengSongNum"].ToString())
                                    + decimal.Parse(orderDish["DishZengSongNum"].ToString());

                                sortedObj["DishPaidMoney"] = decimal.Parse(sortedObj["DishPaidMoney"].ToString())
                                    + decimal.Parse(orderDish["DishPaidMoney"].ToString());
                                sortedObj["DishTotalMoney"] = decimal.Parse(sortedObj["DishTotalMoney"].ToString())
                                    + decimal.Parse(orderDish["DishTotalMoney"].ToString());
                            }
                            else
                            {
                                // The first row for a key is stored as the result of
                                // Common.CloneObject, and later sums are written into that stored
                                // entry.
                                sortedList.Add(orderDish["DishName"]?.ToString() + "," + orderDish["KouWeiNames"]?.ToString()
                                    + "," + orderDish["ZuoFaNames"]?.ToString() + "," + DishCode, Common.CloneObject(orderDish) as Dictionary<string, object>);
                            }
                        }
                    }

                    // SortedList yields values in key order, but the AddTime sort below decides
                    // the final order.
                    foreach (Dictionary<string, object> sortedObj in sortedList.Values)
                    {
                        reducedOrderDishList.Add(sortedObj);
                    }
                }
                else
                    reducedOrderDishList = mainDishList;

                // Sorts in place by the AddTime text. Without merging, this list is mainDishList
                // itself, which is the caller's list whenever the ParentID filter removed every
                // row.
                reducedOrderDishList.Sort(new SortOrderDishComparer());

                // 计算菜品总数
                decimal sumDishNum = 0;
                //计算所有菜品的总数时，需要套餐做特殊处理
                foreach (Dictionary<string, object> zhuoTaiDish in reducedOrderDishList)
                {
                    // Builds the total shown in sequence/total numbering. Ordinary rows add
                    // DishNum + DishZengSongNum, each package adds every matching detail line's
                    // DishNum times the package quantity, and weight-unit rows and lines add
                    // nothing. For example, a package ordered 2 with 1 free, holding 2 of a dish,
                    // adds 2 × 3 = 6.
                    if (!Common.convertToBool(zhuoTaiDish["IsPackage"]))
                    {
                        if (!QianTai.isWeightUnit(zhuoTaiDish["UnitName"].ToString()))
                            sumDishNum += decimal.Parse(zhuoTaiDish["DishNum"].ToString()) + decimal.Parse(zhuoTaiDish["DishZengSongNum"].ToString());
                    }
                    else
                    {
                        List<Dictionary<string, object>> packageDishLineList = new List<Dictionary<string, object>>();
                        foreach (Dictionary<string, object> packageDish in orderPackageDishList)
                        {
                            if (packageDish["OrderZhuoTaiDishID"].ToString().Equals(zhuoTaiDish["UID"].ToString()))
                                packageDishLineList.Add(packageDish);
                        }
                        foreach (Dictionary<string, object> packageDishLine in packageDishLineList)
                        {
                            if (!QianTai.isWeightUnit(packageDishLine["UnitName"].ToString()))
                                sumDishNum += decimal.Parse(packageDishLine["DishNum"].ToString()) * (decimal.Parse(zhuoTaiDish["DishNum"].ToString()) + decimal.Parse(zhuoTaiDish["DishZengSongNum"].ToString()));
                        }
                    }
                }

                // Running count of labelled portions. Each per-portion call receives curDishNum +
                // 1 as its first sequence number, so numbering continues across dishes.
                decimal curDishNum = 0;

                foreach (Dictionary<string, object> orderZhuoTaiDish in reducedOrderDishList)
                {
                    // A mode of "1" prints one label per portion; any other value prints one label
                    // per dish row.
                    string selPrintBiaoQianMode1 = selPrintBiaoQianMode;//外部传参

                    //非套菜
                    if (!Common.convertToBool(orderZhuoTaiDish["IsPackage"]))
                    {
                        if (selPrintBiaoQianMode1.Equals("1"))  //按份打印
                        {
                            // Weight-unit rows are not split into portions: they get a single
                            // per-row label and leave curDishNum unchanged.
                            if (!QianTai.isWeightUnit(orderZhuoTaiDish["UnitName"].ToString()))
                            {
                                generateSingleZhiZuoDishBiaoQianTextOneByOne(biaoQianDanText, orderZhuoTai, orderZhuoTaiDish, false,
                                   sumDishNum, curDishNum + 1, getMemberMark(orderZhuoTaiDish["OrderID"].ToString(), showMemberMark), "", StoreName, showDishSum, showDishYuanPrice, remarkInfo, mobanSource,isbuda); //一样份生成那份菜
                                // Advances by the full row quantity, which matches how sumDishNum
                                // counted the row.
                                curDishNum += decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) + decimal.Parse(orderZhuoTaiDish["DishZengSongNum"].ToString());
                            }
                            else//称重菜
                            {
                                generateSingleZhiZuoDishBiaoQianText(biaoQianDanText, orderZhuoTai, orderZhuoTaiDish, getMemberMark(orderZhuoTaiDish["OrderID"].ToString(), showMemberMark),
                                    StoreName, remarkInfo, showDishYuanPrice,mobanSource,isbuda);
                            }
                        }
                        else//按菜打印
                        {
                            generateSingleZhiZuoDishBiaoQianText(biaoQianDanText, orderZhuoTai, orderZhuoTaiDish, getMemberMark(orderZhuoTaiDish["OrderID"].ToString(), showMemberMark),
                                   StoreName, remarkInfo, showDishYuanPrice, mobanSource,isbuda);
                        }
                    }
                    else//套菜也打印
                    {
                        // A detail line belongs to this package when its OrderZhuoTaiDishID equals
                        // the package row's UID.
                        List<Dictionary<string, object>> packageDishLineList = new List<Dictionary<string, object>>();
                        foreach (Dictionary<string, object> packageDish in orderPackageDishList)
                        {
                            if (packageDish["OrderZhuoTaiDishID"].ToString().Equals(orderZhuoTaiDish["UID"].ToString()))
                                packageDishLineList.Add(packageDish);
                        }

                        foreach (Dictionary<string, object> packageDish in packageDishLineList)
                        {
                            // The scaled quantities below are written to the result of
                            // CloneObject, not to the detail row that is read from.
                            Dictionary<string, object> packageDishClone = Common.CloneObject(packageDish) as Dictionary<string, object>;

                            // The unit price of a detail line is its total or paid money divided
                            // by its own DishNum, taken before the quantities are scaled. A
                            // DishNum whose text is "0" is replaced by 1 for this division.
                            decimal sumPackageDishPrice = "0".Equals(packageDishClone["DishNum"].ToString()) ? 1 : Convert.ToDecimal(packageDishClone["DishNum"].ToString());
                            string dishTCPrice = showDishYuanPrice ? Common.decimalFormatter(decimal.Parse(packageDishClone["DishTotalMoney"].ToString()) / sumPackageDishPrice)
                              : Common.decimalFormatter(decimal.Parse(packageDishClone["DishPaidMoney"].ToString()) / sumPackageDishPrice);

                            if (!QianTai.isWeightUnit(packageDish["UnitName"].ToString()))
                            {
                                // Non-weight detail quantities are multiplied by the package
                                // quantity (the package row's DishNum + DishZengSongNum);
                                // weight-unit lines keep their own quantities.
                                packageDishClone["DishNum"] = decimal.Parse(packageDish["DishNum"].ToString()) * (decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) + decimal.Parse(orderZhuoTaiDish["DishZengSongNum"].ToString()));
                                packageDishClone["DishZengSongNum"] = decimal.Parse(packageDish["DishZengSongNum"].ToString()) * (decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) + decimal.Parse(orderZhuoTaiDish["DishZengSongNum"].ToString()));
                            }

                            #region 打印设置中是按菜还是按份

                            if (selPrintBiaoQianMode1 == "1")
                            {
                                if (!QianTai.isWeightUnit(packageDish["UnitName"].ToString()))
                                {
                                    // Per-portion labels for a package line show dishTCPrice
                                    // rather than a price computed from the line's money.
                                    generateSingleZhiZuoDishBiaoQianTextOneByOne(biaoQianDanText, orderZhuoTai, packageDishClone, true,
                                       sumDishNum, curDishNum + 1, getMemberMark(orderZhuoTaiDish["OrderID"].ToString(), showMemberMark), dishTCPrice, StoreName, showDishSum, showDishYuanPrice, remarkInfo, mobanSource, isbuda);
                                    curDishNum += decimal.Parse(packageDishClone["DishNum"].ToString()) + decimal.Parse(packageDishClone["DishZengSongNum"].ToString());
                                }
                                else
                                {
                                    // Weight-unit lines in a package get one per-row label per
                                    // package portion. The bound is compared as a decimal, so a
                                    // package quantity of 1.5 runs k = 0 and 1 and prints two
                                    // labels.
                                    for (int k = 0; k < decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) + decimal.Parse(orderZhuoTaiDish["DishZengSongNum"].ToString()); k++)
                                        generateSingleZhiZuoDishBiaoQianText(biaoQianDanText, orderZhuoTai, packageDishClone, getMemberMark(orderZhuoTaiDish["OrderID"].ToString(), showMemberMark),
                                              StoreName, remarkInfo, showDishYuanPrice,mobanSource, isbuda);
                                }
                            }
                            else
                            {
                                // In per-dish mode, each package detail line prints one label,
                                // with quantities already scaled for non-weight units.
                                generateSingleZhiZuoDishBiaoQianText(biaoQianDanText, orderZhuoTai, packageDishClone, getMemberMark(orderZhuoTaiDish["OrderID"].ToString(), showMemberMark),
                                      StoreName, remarkInfo, showDishYuanPrice,mobanSource, isbuda);
                            }
                            #endregion
                        }
                    }
                }

                // 生成备注餐标
                if (showRemark && reducedOrderDishList.Count > 0)
                {
                    // The remark label's size comes from the first template row: "40*30" selects
                    // the 40×30 layout and any other value selects 60×40. The order id comes from
                    // the first printed dish row.
                    int papertype = mobanSource[0].PaperType.Trim().Equals("40*30") ? (int)ReportFileUtil.paperSize.标签40乘30 : (int)ReportFileUtil.paperSize.标签60乘40;
                    PrintBiaoQianOrderDesc(biaoQianDanText, orderZhuoTai["ZhuoTaiName"].ToString(), reducedOrderDishList[0]["OrderID"].ToString(), papertype);
                }
            }
            catch (Exception ee)
            {
                Log.WriteLog("PrintBiaoQianContent 错误信息:" + ee.ToString());
            }
        }

        /// <summary>
        /// 打印备注信息到标签
        /// </summary>
        /// <param name="zhiZuoDanText"></param>
        /// <param name="ztname"></param>
        /// <param name="orderid"></param>
        /// <param name="papertype"></param>
        public void PrintBiaoQianOrderDesc(StringBuilder zhiZuoDanText, string ztname, string orderid, int papertype)
        {
            // 查订单信息
            string Sql = "SELECT * FROM OrderInfo WHERE UID='" + EscapeSql(orderid) + "'";
            // OrderDesc is read from OrderInfo, or from HisOrderInfo when the live table has no
            // matching row.
            DataTable dt = executeQuery(Sql, null);
            if (object.Equals(dt, null) || !(dt.Rows.Count > 0))
            {
                Sql = "SELECT * FROM HisOrderInfo WHERE UID='" + EscapeSql(orderid) + "'";
                dt = executeQuery(Sql, null);
            }

            string orderDesc = string.Empty;
            // A database null in OrderDesc becomes an empty string through ToString, so it is
            // skipped just like a missing order.
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                orderDesc = dt.Rows[0]["OrderDesc"] == null ? "" : dt.Rows[0]["OrderDesc"].ToString();

            //备注为空 不打印
            if (string.IsNullOrEmpty(orderDesc))
                return;

            // The prefix guarantees non-empty text, so the wrap loop below prints at least one
            // line.
            orderDesc = "备注:" + RemoveNewlineSymbol(orderDesc);
            // 字体纵坐标
            int lineDistance = 20;
            // The defaults give a step of 30 and 28 width units per line. The two label sizes
            // checked below raise these to 35 and 34 units, while the starting y stays at 20.
            int lineDis = 30;
            int lineChar = 14;//每行备注字符数
            int spaceNum = 25;//字体之间空格数
            if (papertype == (int)ReportFileUtil.paperSize.标签60乘40 || papertype == (int)ReportFileUtil.paperSize.标签80乘60)
            {
                lineDis = 35;
                lineChar = 17;
                spaceNum = 30;
            }
            //桌位
            zhiZuoDanText.Append(DanJu.getPrintLine("台卡号:" + ztname, 5, lineDistance, spaceNum, true));
            lineDistance += lineDis;

            // 备注按行打印
            int count = 0;
            // Greedy wrap: a line closes when it is exactly full or when the next character would
            // overflow lineChar * 2 units, and the last character flushes whatever is left.
            string str = "";
            for (int i = 0; i < orderDesc.Length; i++)
            {
                int length = getStrLength(orderDesc.Substring(i, 1));
                if (count + length <= lineChar * 2)
                {
                    str = str + orderDesc.Substring(i, 1);
                    count = count + length;
                }
                if (i < orderDesc.Length - 1)
                {
                    int lengthNext = getStrLength(orderDesc.Substring(i + 1, 1));
                    if ((count == lineChar * 2) || (count + lengthNext > lineChar * 2))
                    {
                        zhiZuoDanText.Append(DanJu.getPrintLine(str, 5, lineDistance, spaceNum, false));
                        lineDistance += lineDis;
                        str = "";
                        count = 0;
                    }
                }
                else if (i == orderDesc.Length - 1)
                {
                    zhiZuoDanText.Append(DanJu.getPrintLine(str, 5, lineDistance, spaceNum, false));
                    lineDistance += lineDis;
                    str = "";
                    count = 0;
                }
            }

            // Ends the remark label with the same marker used by every label.
            zhiZuoDanText.Append("[label]\r\n");
        }

        /// <summary>
        /// 获取会员标志
        /// </summary>
        /// <param name="orderID"></param>
        /// <param name="isPrintMemberMark"></param>
        /// <returns></returns>
        protected string getMemberMark(string orderID, bool isPrintMemberMark)
        {
            string memberMark = "";
            // Returns "☆" when the order is marked IsMember in OrderInfo or, failing that, in
            // HisOrderInfo. With the flag off, no query runs and the mark is empty.
            if (isPrintMemberMark)
            {
                string Sql = "SELECT * FROM OrderInfo WHERE UID='" + EscapeSql(orderID) + "'";
                DataTable dt = executeQuery(Sql, null);
                if (!object.Equals(null, dt) && dt.Rows.Count > 0 && Common.convertToBool(dt.Rows[0]["IsMember"]))
                {
                    memberMark = "☆";
                }
                else
                {
                    Sql = "SELECT * FROM HisOrderInfo WHERE UID='" + EscapeSql(orderID) + "'";
                    dt = executeQuery(Sql, null);
                    if (!object.Equals(null, dt) && dt.Rows.Count > 0 && Common.convertToBool(dt.Rows[0]["IsMember"]))
                    {
                        memberMark = "☆";
                    }
                }
            }
            return memberMark;
        }

        /// <summary>
        /// 得到指定的欢迎语
        /// </summary>
        /// <param name="paramWelcome"></param>
        /// <param name="dishInstroduce"></param>
        /// <returns></returns>
        public string GetWelCome(string paramWelcome, string dishInstroduce)
        {
            // Store name and telephone come from the first SysStoreInfo row; if that table is
            // empty, those placeholders stay in the text. The {菜品简介} placeholder is always
            // replaced with dishInstroduce, which the label methods pass as the Memo6 code.
            string Sql = "SELECT * FROM SysStoreInfo";
            DataTable dt = executeQuery(Sql, null);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
            {
                paramWelcome = paramWelcome.Replace("{门店名称}", dt.Rows[0]["StoreName"].ToString())
                    .Replace("{联系电话}", dt.Rows[0]["Telephone"].ToString());
            }
            return paramWelcome.Replace("{菜品简介}", dishInstroduce);
        }

        /// <summary>        
        /// 按总数位数左边补0      
        /// </summary>
        protected string PadLeftByZero(string preParam, string lastParam)
        {
            // Pads both parts to the width of lastParam, so "3" and "12" give "03/12". A preParam
            // longer than lastParam is left as it is.
            int len = lastParam.Length;
            string leftParam = preParam.PadLeft(len, '0');
            string rightParam = lastParam.PadLeft(len, '0');
            return leftParam + "/" + rightParam;
        }

        /// <summary>
        /// 根据具体菜品信息生成餐标-按份
        /// </summary>
        /// <param name="biaoQianDanText"></param>
        /// <param name="orderZhuoTai"></param>
        /// <returns></returns>
        protected void generateSingleZhiZuoDishBiaoQianTextOneByOne(StringBuilder biaoQianDanText, Dictionary<string, object> orderZhuoTai,
            Dictionary<string, object> orderZhuoTaiDish, bool isPackage, decimal sumDishNum, decimal curDishNum, string memberMark, string dishTCPrice, string StoreName,
            bool showDishSum, bool showDishYuanPrice, string Remark, List<SysBiaoQianDetail> mobanSource,bool isbuda)
        {
            // The greeting templates are read once per call and filled in for every label in the
            // loop.
            string paramWelcome = Common.getSystemConfig("BiaoQianGreeting", "").Trim();
            string paramWelcome1 = Common.getSystemConfig("BiaoQianGreeting1", "").Trim();
            // The label count is the integer part of DishNum + DishZengSongNum. A quantity of 2.5
            // prints 2 labels, and a quantity below 1 prints none.
            int lastLength = (int)Math.Floor(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) + decimal.Parse(orderZhuoTaiDish["DishZengSongNum"].ToString()));
            // 根据本菜品名称与开台数量打印菜标签
            for (int j = 0; j < lastLength; j++)
            {
                // 移动的打印的菜标数据
                Dictionary<string, string> paramDicDishBiaoQian = new Dictionary<string, string>();

                // 菜名        
                string dishName = memberMark;
                // memberMark goes in front of the name, and package lines add "(套)" before the
                // dish name.
                if (!isPackage)
                    dishName = dishName + orderZhuoTaiDish["DishName"].ToString().Trim();
                else
                    dishName += "(套)" + orderZhuoTaiDish["DishName"].ToString().Trim();
                string ZuoFa = object.Equals(orderZhuoTaiDish["ZuoFaNames"], null) ? "" : orderZhuoTaiDish["ZuoFaNames"].ToString();
                string KouWei = object.Equals(orderZhuoTaiDish["KouWeiNames"], null) ? "" : orderZhuoTaiDish["KouWeiNames"].ToString();
                string ztname = object.Equals(orderZhuoTai["ZhuoTaiName"], null) ? "" : orderZhuoTai["ZhuoTaiName"].ToString();
                string unitName = object.Equals(orderZhuoTaiDish["UnitName"], null) ? "" : orderZhuoTaiDish["UnitName"].ToString();
                // Any "T" in the AddTime text is replaced by a space; a null AddTime falls back to
                // the current time.
                string orderTime = object.Equals(orderZhuoTaiDish["AddTime"], null) ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") : orderZhuoTaiDish["AddTime"].ToString().Replace("T", " ");
                // An empty table name prints as "补". A reprint (isbuda) prefixes "补 " to a real
                // table name, but never doubles it onto "补" itself.
                ztname = string.IsNullOrEmpty(ztname) ? "补" : ztname;                
                if (isbuda && !ztname.Equals("补"))
                    ztname = "补 " + ztname;

                string memo6 = string.Empty;
                //菜品编码
                if (orderZhuoTaiDish.ContainsKey("Memo6") && !object.Equals(orderZhuoTaiDish["Memo6"], null)
                    && !string.IsNullOrEmpty(orderZhuoTaiDish["Memo6"].ToString().Trim()))
                    memo6 = orderZhuoTaiDish["Memo6"].ToString().Trim();

                // 开台菜品备注
                string dishRemark = string.Empty;
                if (orderZhuoTaiDish.ContainsKey("Memo") && !object.Equals(orderZhuoTaiDish["Memo"], null)
                    && !string.IsNullOrEmpty(orderZhuoTaiDish["Memo"].ToString().Trim()))
                    dishRemark = orderZhuoTaiDish["Memo"].ToString().Trim();

                // Per-label money is the row total divided by the label count; for example, a paid
                // total of 30 over 3 labels shows 10 each. The division sits inside the loop, so a
                // zero count never reaches it. Package lines use dishTCPrice instead.
                string dishMoney = showDishYuanPrice ? Common.decimalFormatter(decimal.Parse(orderZhuoTaiDish["DishTotalMoney"].ToString()) / lastLength)
                    : Common.decimalFormatter(decimal.Parse(orderZhuoTaiDish["DishPaidMoney"].ToString()) / lastLength);

                string realDishMoney = isPackage ? dishTCPrice : dishMoney;



                string dishNum = string.Empty;
                // Without showDishSum, the number reads position/row quantity, such as 2/3. With
                // it, the number reads position/order total, where the position starts at
                // curDishNum; a dish whose first portion is number 4 of 12 prints 04/12, 05/12,
                // and so on.
                if (!showDishSum)
                    dishNum = PadLeftByZero((j + 1).ToString().Trim(), lastLength.ToString().Trim());//序号/份数
                else
                    dishNum = PadLeftByZero((j + (int)Math.Floor(curDishNum)).ToString().Trim(), ((int)Math.Floor(sumDishNum)).ToString().Trim());//序号/总数


                // These keys are the field names handed to the template, and Money is shown with
                // one decimal place.
                paramDicDishBiaoQian.Add("StoreName", StoreName);
                paramDicDishBiaoQian.Add("DishName", dishName);
                paramDicDishBiaoQian.Add("ZuoFa", ZuoFa);
                paramDicDishBiaoQian.Add("KouWei", KouWei);
                paramDicDishBiaoQian.Add("PL", memo6);
                paramDicDishBiaoQian.Add("Introduction", dishRemark);
                paramDicDishBiaoQian.Add("WelCome1", GetWelCome(paramWelcome, memo6));
                paramDicDishBiaoQian.Add("WelCome2", GetWelCome(paramWelcome1, memo6));
                paramDicDishBiaoQian.Add("PrintTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                paramDicDishBiaoQian.Add("ZTName", ztname);
                paramDicDishBiaoQian.Add("Money", Convert.ToDecimal(realDishMoney).ToString("0.0"));
                paramDicDishBiaoQian.Add("DishNum", dishNum);
                paramDicDishBiaoQian.Add("Unit", unitName);
                paramDicDishBiaoQian.Add("Remark", Remark);
                paramDicDishBiaoQian.Add("AddTime", orderTime);

                // A new CreateBiaoQianMoBan is created for each label and is given the shared
                // biaoQianDanText together with the template rows.
                CreateBiaoQianMoBan mb = new CreateBiaoQianMoBan();
                mb.QueryBiaoQian(biaoQianDanText, paramDicDishBiaoQian, mobanSource);
            }
        }

        /// <summary>
        /// 根据具体菜品信息生成餐标-按菜
        /// </summary>
        /// <param name="biaoQianDanText"></param>
        /// <param name="orderZhuoTai"></param>
        /// <returns></returns>
        protected void generateSingleZhiZuoDishBiaoQianText(StringBuilder biaoQianDanText, Dictionary<string, object> orderZhuoTai,
            Dictionary<string, object> orderZhuoTaiDish, string memberMark, string StoreName, string Remark, bool showDishYuanPrice, List<SysBiaoQianDetail> mobanSource,bool isbuda)
        {
            // 移动的打印的菜标数据
            Dictionary<string, string> paramDicDishBiaoQian = new Dictionary<string, string>();

            // 菜名        
            string dishName = memberMark;
            // A row counts as a package unless Memo2 is present and differs from "套", so a null
            // Memo2 also gets the "(套)" prefix.
            if (!object.Equals(orderZhuoTaiDish["Memo2"], null) && !orderZhuoTaiDish["Memo2"].ToString().Trim().Equals("套"))
                dishName += orderZhuoTaiDish["DishName"].ToString().Trim();
            else
                dishName += "(套)" + orderZhuoTaiDish["DishName"].ToString().Trim();
            string ZuoFa = object.Equals(orderZhuoTaiDish["ZuoFaNames"], null) ? "" : orderZhuoTaiDish["ZuoFaNames"].ToString();
            string KouWei = object.Equals(orderZhuoTaiDish["KouWeiNames"], null) ? "" : orderZhuoTaiDish["KouWeiNames"].ToString();
            string ztname = object.Equals(orderZhuoTai["ZhuoTaiName"], null) ? "" : orderZhuoTai["ZhuoTaiName"].ToString();
            string unitName = object.Equals(orderZhuoTaiDish["UnitName"], null) ? "" : orderZhuoTaiDish["UnitName"].ToString();
            // Follows the same table-name and reprint rule as the per-portion method.
            ztname = string.IsNullOrEmpty(ztname) ? "补" : ztname;            
            if (isbuda && !ztname.Equals("补"))
                ztname = "补 " + ztname;
            string memo6 = string.Empty;
            //菜品编码
            if (orderZhuoTaiDish.ContainsKey("Memo6") && !object.Equals(orderZhuoTaiDish["Memo6"], null)
                && !string.IsNullOrEmpty(orderZhuoTaiDish["Memo6"].ToString().Trim()))
                memo6 = orderZhuoTaiDish["Memo6"].ToString().Trim();

            // 开台菜品备注
            string dishRemark = string.Empty;
            if (orderZhuoTaiDish.ContainsKey("Memo") && !object.Equals(orderZhuoTaiDish["Memo"], null)
                && !string.IsNullOrEmpty(orderZhuoTaiDish["Memo"].ToString().Trim()))
                dishRemark = orderZhuoTaiDish["Memo"].ToString().Trim();

            string paramWelcome = Common.getSystemConfig("BiaoQianGreeting", "").Trim();
            string paramWelcome1 = Common.getSystemConfig("BiaoQianGreeting1", "").Trim();

            string welCome1 = GetWelCome(paramWelcome, memo6);
            string welCome2 = GetWelCome(paramWelcome1, memo6);

            // The quantity is the whole row, DishNum plus DishZengSongNum, printed below with up
            // to three decimals and trailing zeros dropped, so 2.500 shows as 2.5.
            string dishNum = (decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) + decimal.Parse(orderZhuoTaiDish["DishZengSongNum"].ToString())).ToString();

            // Money here is the row's full total or paid amount, not divided per portion.
            string dishMoney = showDishYuanPrice ? Common.decimalFormatter(decimal.Parse(orderZhuoTaiDish["DishTotalMoney"].ToString()))
                : Common.decimalFormatter(decimal.Parse(orderZhuoTaiDish["DishPaidMoney"].ToString()));

            string realDishMoney = showDishYuanPrice ? dishMoney : dishMoney;

            string orderTime = object.Equals(orderZhuoTaiDish["AddTime"], null) ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") : orderZhuoTaiDish["AddTime"].ToString().Replace("T", " ");

            paramDicDishBiaoQian.Add("StoreName", StoreName);
            paramDicDishBiaoQian.Add("DishName", dishName);
            paramDicDishBiaoQian.Add("ZuoFa", ZuoFa);
            paramDicDishBiaoQian.Add("KouWei", KouWei);
            paramDicDishBiaoQian.Add("PL", memo6);
            paramDicDishBiaoQian.Add("Introduction", dishRemark);
            paramDicDishBiaoQian.Add("WelCome1", welCome1);
            paramDicDishBiaoQian.Add("WelCome2", welCome2);
            paramDicDishBiaoQian.Add("PrintTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            paramDicDishBiaoQian.Add("ZTName", ztname);
            paramDicDishBiaoQian.Add("Money", Convert.ToDecimal(realDishMoney).ToString("0.0"));
            paramDicDishBiaoQian.Add("DishNum", Convert.ToDecimal(dishNum).ToString("0.###"));
            paramDicDishBiaoQian.Add("Unit", unitName);
            paramDicDishBiaoQian.Add("Remark", Remark);
            paramDicDishBiaoQian.Add("AddTime", orderTime);

            CreateBiaoQianMoBan mb = new CreateBiaoQianMoBan();
            mb.QueryBiaoQian(biaoQianDanText, paramDicDishBiaoQian, mobanSource);
        }

        // 用于菜品排序的比较器
        public class SortOrderDishComparer : IComparer<Dictionary<string, object>>
        {
            /// <summary>
            /// Orders rows by the text of AddTime, which matches time order only when that text
            /// sorts the same way as the time. A row without an AddTime key makes the indexer
            /// throw.
            /// </summary>
            public int Compare(Dictionary<string, object> obj1, Dictionary<string, object> obj2)
            {
                return obj1["AddTime"].ToString().CompareTo(obj2["AddTime"].ToString());
            }
        }

        /// <summary>
        /// 自定义餐饮标签参数类
        /// </summary>
        public class SysBiaoQianDetail
        {
            /// <summary>
            /// Filled by EntityUtil.ToList from the template query, which selects every
            /// SysBiaoQianDetail column plus SysBiaoQian.PaperType. In this file,
            /// PrintBiaoQianContent reads PaperType only from the first row, trimmed and compared
            /// with "40*30".
            /// </summary>
            public string UID { get; set; }
            public string BiaoQianUID { get; set; }
            public int X { get; set; }
            public int Y { get; set; }
            public int FontSize { get; set; }
            public int Bold { get; set; }
            public int Width { get; set; }
            public string FiledName { get; set; }
            public int LineNum { get; set; }
            public bool ShowTitle { get; set; }
            public string ShowTitleName { get; set; }
            public string dateFormat { get; set; }
            public string Font { get; set; }
            public bool IsEnable { get; set; }
            public string AddUser { get; set; }
            public DateTime AddTime { get; set; }
            public string PaperType { get; set; }
        }
    }
}
