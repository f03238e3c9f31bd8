/*
 * Builds the text for kitchen label prints ("标签制作单") from an order's table record and its dish
 * rows. Settings come into the Param object first, either as one JSON setting or as separate
 * config keys. generate then either hands the work to LabelCustomTemplatePrint or builds the
 * labels itself. When it builds them, it can merge equal dishes, sorts them by AddTime, counts the
 * total, and for each dish calls one of two label builders. Both builders draw the same lower
 * lines through PrintBiaoQianWeiHang, and an optional last label shows the order remark. Every
 * label in the output ends with a "[label]" marker line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace AlsaTec
{
    public class BiaoQianZhiZuoDan : DanJu
    {
        /// <summary>
        /// Display switches for the label layout. Fields that init or initParam do not set keep the
        /// defaults written here.
        /// </summary>
        protected class Param
        {
            public bool showIsMergeSame = true;
            public bool showDishSum = false;
            public bool showMemberMark = false;
            public bool showPrintPrice = true;
            public bool showDishYuanPrice = false;
            public bool showWelcome = true;
            public bool showWelcome1 = false;
            public bool showIntroductionOfDishes = false;
            public bool showPrintTime = true;
            /// <summary>
            /// "1" prints one label per portion through
            /// generateSingleZhiZuoDishBiaoQianTextOneByOne. Any other value prints one label per
            /// dish row, with the quantity written on it.
            /// </summary>
            public string selPrintBiaoQianMode = "1";
            /// <summary>
            /// "0" or empty selects the layout built in this class. Any other value is passed to
            /// LabelCustomTemplatePrint as the template to use.
            /// </summary>
            public string selPrintBiaoQianMoBan = "0";
            public bool showRemark = false;
        }

        /// <summary>
        /// Set by init from both constructors and read by every method below. It must be set before
        /// generate or the label builders run.
        /// </summary>
        protected Param param;

        /// <summary>
        /// Doubles each single quote so the value stays inside the quoted SQL literals built below.
        /// A null value becomes an empty string.
        /// </summary>
        private static string sqlEscape(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected void init()
        {
            string settingContent = Common.getSystemConfig("BiaoQianMoBan", "");
            if (!string.IsNullOrEmpty(settingContent))
            {
                System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                try
                {
                    // If the JSON cannot be parsed, the catch falls back to the separate older
                    // keys read by initParam.
                    param = jss.Deserialize<Param>(settingContent.Replace('^', '"'));
                }
                catch
                {
                    //兼容之前的设置存储方式
                    initParam();
                }
            }
            else
            {
                initParam();
            }
        }

        /// <summary>
        /// Builds Param from separate config keys, each of which is "1" for on. showWelcome,
        /// showPrintTime and the other fields not read here keep their class defaults.
        /// </summary>
        public void initParam()
        {
            param = new Param();

            // Merging is on by default, because the key falls back to "1" when it is missing.
            param.showIsMergeSame = object.Equals(Common.getSystemConfig("IsMergeSameForBiaoQianMode", "1"), "1");

            param.showDishSum = object.Equals(Common.getSystemConfig("IsPrintSumDishInOrderForBiaoQianMode", "0"), "1");

            param.showMemberMark = object.Equals(Common.getSystemConfig("isPrintMemberMarkForBiaoQianMode", "0"), "1");

            param.showDishYuanPrice = object.Equals(Common.getSystemConfig("IsPrintYuanJiaForBiaoQianMode", "0"), "1");

            
            param.selPrintBiaoQianMode = Common.getSystemConfig("PrintBiaoQianMode", "1");
           

            string linshiMoBan = Common.getSystemConfig("LabelPrinterTemplate", "");
            // An empty template setting is stored as "0", so generate uses the built-in layout.
            param.selPrintBiaoQianMoBan = string.IsNullOrEmpty(linshiMoBan) ? "0" : linshiMoBan;
        }

        public BiaoQianZhiZuoDan(E_PaperType type) : base()
        {
            // init must run in every constructor, because each method dereferences param.
            init();
        }

        public BiaoQianZhiZuoDan(IDbCommand cmd, E_PaperType type) : base(cmd)
        {
            init();
        }

        /// <summary>
        /// Factory that makes an instance on the given command. It does the same as calling the
        /// constructor directly.
        /// </summary>
        public static BiaoQianZhiZuoDan getBiaoQianZhiZuoDan(IDbCommand cmd, E_PaperType type)
        {
            return new BiaoQianZhiZuoDan(cmd, type);
        }

        public static BiaoQianZhiZuoDan getBiaoQianZhiZuoDan(E_PaperType type)
        {
            return new BiaoQianZhiZuoDan(type);
        }

        /// <summary>
        /// 获取会员标记
        /// </summary>
        /// <param name="orderID"></param>
        /// <returns></returns>
        public string getMemberMark(string orderID)
        {
            // Returns "☆" only when the member flag is on and the first OrderInfo row for the
            // order has IsMember true. Otherwise it returns an empty string.
            bool showMemberMark = param.showMemberMark;

            string memberMark = "";

            //显示会员
            if (showMemberMark)
            {
                // This runs a query on every call, and generate calls it once for each label
                // group.
                string sqlOrderInfo = "SELECT * FROM OrderInfo WHERE UID='" + sqlEscape(orderID) + "'";
                DataTable dtOrderInfo = executeQuery(sqlOrderInfo);
                if (!object.Equals(null, dtOrderInfo)
                    && dtOrderInfo.Rows.Count > 0
                    && Common.convertToBool(dtOrderInfo.Rows[0]["IsMember"]))
                {
                    memberMark = "☆";
                }
            }

            return memberMark;
        }

        /// <summary>
        /// Appends one extra label to zhiZuoDanText with the table name and the order remark
        /// wrapped over as many lines as needed. It adds nothing when the remark is empty.
        /// </summary>
        public void PrintBiaoQianOrderDesc(StringBuilder zhiZuoDanText, string ztname,string orderid, int papertype)
        {
            string sqlOrderInfo = "SELECT * FROM OrderInfo WHERE UID='" + sqlEscape(orderid) + "'";
            DataTable dtOrderInfo = executeQuery(sqlOrderInfo);
            // HisOrderInfo is queried only when executeQuery returns null. A result with zero rows
            // does not cause the second lookup.
            if (object.Equals(null, dtOrderInfo))
            {
                sqlOrderInfo = "SELECT * FROM HisOrderInfo WHERE UID='" + sqlEscape(orderid) + "'";
                dtOrderInfo = executeQuery(sqlOrderInfo);
            }
            string orderDesc = string.Empty;
            if (!object.Equals(null, dtOrderInfo) && dtOrderInfo.Rows.Count > 0)
                orderDesc = dtOrderInfo.Rows[0]["OrderDesc"] == null ? "" : dtOrderInfo.Rows[0]["OrderDesc"].ToString();
            
            if (string.IsNullOrEmpty(orderDesc))
                return;

            // RemoveNewlineSymbol is applied before wrapping, so the loop below only sees a single
            // line of text.
            orderDesc = "备注:" + RemoveNewlineSymbol(orderDesc);
            int posY = 20;
            int posWidth = 30;
            int maxLen = 14;
            int maxHeight = 25;
            // Paper types 3 and 4 use a wider layout: 17 units per line instead of 14, rows 35
            // apart, and height 30. For example, the table line is at y=20, then remark lines
            // follow at 55, 90 and so on, where other types use 50, 80.
            if (papertype == 3 || papertype == 4)
            {
                posWidth = 35;
                maxLen = 17;
                maxHeight = 30;
            }

            zhiZuoDanText.Append(getPrintLine("台卡号:" + ztname, 5, posY, maxHeight, true));

            posY += posWidth;

            // Wraps the remark into lines no wider than maxLen*2 width units as measured by
            // getStrLength. For instance, if every character measured 2, each line of a 14-unit
            // layout would hold 14 characters.
            int curStrWidth = 0;
            string str = "";
            for (int i = 0; i < orderDesc.Length; i++)
            {
                int curCharLength = getStrLength(orderDesc.Substring(i, 1));
                if (curStrWidth + curCharLength <= maxLen * 2)
                {
                    str += orderDesc.Substring(i, 1);
                    curStrWidth += curCharLength;
                }

                if (i < orderDesc.Length - 1)
                {
                    int nextCharLength = getStrLength(orderDesc.Substring(i + 1, 1));
                    // The line is flushed when it is exactly full or when the next character would
                    // push it past the limit.
                    if (curStrWidth == maxLen * 2 || curStrWidth + nextCharLength > maxLen * 2)
                    {
                        zhiZuoDanText.Append(getPrintLine(str, 5, posY, maxHeight, false));
                        posY += posWidth;
                        str = "";
                        curStrWidth = 0;
                    }
                }
                else if (i == orderDesc.Length - 1)
                {
                    zhiZuoDanText.Append(getPrintLine(str, 5, posY, maxHeight, false));
                    posY += posWidth;
                    str = "";
                    curStrWidth = 0;
                }
            }

            // Closes the remark label.
            zhiZuoDanText.Append("[label]\r\n");
        }

        /// <summary>
        /// Fills in the greeting template. {门店名称} and {联系电话} get StoreName and Telephone from the
        /// first SysStoreInfo row, and {菜品简介} gets the dish introduction text passed in. If the
        /// store table is missing or empty, only the dish placeholder is filled in.
        /// </summary>
        public string GetWelCome(string paramWelcome,string dishIntroduce)
        {
            string sqlStoreInfo = "SELECT * FROM SysStoreInfo";
            DataTable dtStoreInfo = executeQuery(sqlStoreInfo);
            if (!object.Equals(null, dtStoreInfo) && dtStoreInfo.Rows.Count > 0)
            {
                paramWelcome = paramWelcome
                    .Replace("{门店名称}", dtStoreInfo.Rows[0]["StoreName"].ToString())
                    .Replace("{联系电话}", dtStoreInfo.Rows[0]["Telephone"].ToString());
            }
            return paramWelcome.Replace("{菜品简介}", dishIntroduce);
        }

        /// <summary>
        /// Overrides the base hook. It returns true when the introduction switch in Param is on;
        /// otherwise it uses the IsShowIntroductionOfDishes config key.
        /// </summary>
        protected override bool isHandleDishData()
        {
            return param.showIntroductionOfDishes ? param.showIntroductionOfDishes :
                object.Equals(Common.getSystemConfig("IsShowIntroductionOfDishes", "0"), "1");
        }

        /// <summary>
        /// Builds and returns the full label text for one table record (OrderZhuoTai UID). It
        /// returns an empty string when no table row exists. Both dish lists go through
        /// getHandledOrderDishList before anything else reads them.
        /// </summary>
        public string generate(string orderzhuotaiid,
            List<Dictionary<string, object>> orderDishList,
            List<Dictionary<string, object>> orderPackageDishList, int papertype)
        {
            orderDishList = getHandledOrderDishList(orderDishList);
            orderPackageDishList = getHandledOrderDishList(orderPackageDishList);
            bool showRemark = param.showRemark;

            //是否使用标签模板
            if (!string.IsNullOrEmpty(param.selPrintBiaoQianMoBan) && !object.Equals(param.selPrintBiaoQianMoBan,"0"))
            {
                // Template mode: the whole output comes from LabelCustomTemplatePrint, and none of
                // the built-in steps below run.
                LabelCustomTemplatePrint print = new LabelCustomTemplatePrint(cmd);
                StringBuilder sb = new StringBuilder();
                print.PrintBiaoQianContent(sb, "", param.selPrintBiaoQianMoBan, orderzhuotaiid, orderDishList,
                                           orderPackageDishList, param.showIsMergeSame, param.showMemberMark, param.showDishSum,
                                           param.showDishYuanPrice, param.selPrintBiaoQianMode, showRemark, false);
                return sb.ToString();
            }

            string sqlOrderZhuotai = "SELECT * FROM OrderZhuoTai WHERE UID='" + sqlEscape(orderzhuotaiid) + "'";
            DataTable dtOrderZhuotai = executeQuery(sqlOrderZhuotai);
            if (dtOrderZhuotai.Rows.Count <= 0)
                return "";

            // The first table row becomes a dictionary that every label builder reads, mainly for
            // ZhuoTaiName.
            Dictionary<string, object> orderZhuotai = Common.ToDictionary(dtOrderZhuotai.Rows[0]);

            StringBuilder zhiZuoDanText = new StringBuilder();

            //是否合并相同菜品
            bool isMergeSame = param.showIsMergeSame;

            List<Dictionary<string, object>> needDoDishList = new List<Dictionary<string, object>>();

            // Only main dish rows are turned into labels. Package members are looked up later from
            // orderPackageDishList by OrderZhuoTaiDishID.
            List<Dictionary<string, object>> tempDishList = getMainDishList(orderDishList);
            if (!isMergeSame)
            {
                needDoDishList = tempDishList;
            }
            else
            {
                // Package rows are keyed by their own UID, so they are never merged. Other rows
                // share a key when DishName, KouWeiNames, ZuoFaNames and the trimmed Memo6 all
                // match. SortedList.Add throws if two package rows have the same UID.
                SortedList<string, Dictionary<string, object>> mergedDishList = new SortedList<string, Dictionary<string, object>>();
                for (int i = 0; i < tempDishList.Count; i++)
                {
                    Dictionary<string, object> temp = tempDishList[i];
                    if (Common.convertToBool(temp["IsPackage"]))
                    {
                        mergedDishList.Add(temp["UID"].ToString(), temp);
                    }
                    else
                    {
                        string temporderdishmemo6 = "";
                        // Memo6 is optional. A missing, null or blank value becomes an empty key
                        // part, so these rows merge with each other.
                        if (temp.ContainsKey("Memo6") && !object.Equals(temp["Memo6"], null) && !string.IsNullOrEmpty(temp["Memo6"].ToString().Trim()))
                            temporderdishmemo6 = temp["Memo6"].ToString().Trim();
                        if (mergedDishList.ContainsKey(temp["DishName"] + "," + temp["KouWeiNames"] + "," + temp["ZuoFaNames"] + "," + temporderdishmemo6))
                        {
                            Dictionary<string, object> mergedValue = mergedDishList[temp["DishName"] + "," + temp["KouWeiNames"] + "," + temp["ZuoFaNames"] + "," + temporderdishmemo6];
                            // When rows merge, the quantity, free quantity, paid money and total
                            // money are added into the entry already stored. For example, two rows
                            // with DishNum 1 and 2 give one entry with DishNum 3.
                            mergedValue["DishNum"] = decimal.Parse(mergedValue["DishNum"].ToString()) + decimal.Parse(temp["DishNum"].ToString());
                            mergedValue["DishZengSongNum"] = decimal.Parse(mergedValue["DishZengSongNum"].ToString()) + decimal.Parse(temp["DishZengSongNum"].ToString());
                            mergedValue["DishPaidMoney"] = decimal.Parse(mergedValue["DishPaidMoney"].ToString()) + decimal.Parse(temp["DishPaidMoney"].ToString());
                            mergedValue["DishTotalMoney"] = decimal.Parse(mergedValue["DishTotalMoney"].ToString()) + decimal.Parse(temp["DishTotalMoney"].ToString());
                        }
                        else
                        {
                            mergedDishList.Add(temp["DishName"] + "," + temp["KouWeiNames"] + "," + temp["ZuoFaNames"] + "," + temporderdishmemo6,
                                (Dictionary<string, object>)Common.CloneObject(temp));
                        }
                    }
                }

                foreach (var dr in mergedDishList.Values)
                {
                    needDoDishList.Add(dr);
                }
            }

            // The final order is by AddTime, whether or not merging ran.
            needDoDishList.Sort(new SortOrderDishComparer());

            //菜品汇总
            decimal sumDishNum = 0;
            // sumDishNum is the total number of portions, used as the denominator of "n/total"
            // when showDishSum is on. Rows with a weight unit are left out. A package adds each
            // non-weight member's DishNum times the package count; for example, a member with
            // DishNum 2 in a package ordered 3 times adds 6.
            foreach (var item in needDoDishList)
            {
                if (!Common.convertToBool(item["IsPackage"])) //非套菜
                {
                    if (!QianTai.isWeightUnit(item["UnitName"].ToString()))
                        sumDishNum += decimal.Parse(item["DishNum"].ToString()) + decimal.Parse(item["DishZengSongNum"].ToString());
                }
                else
                {
                    List<Dictionary<string, object>> curPackList = new List<Dictionary<string, object>>();
                    foreach (var packItem in orderPackageDishList)
                    {
                        if (packItem["OrderZhuoTaiDishID"].ToString().Equals(item["UID"].ToString()))
                            curPackList.Add(packItem);
                    }
                    foreach (var cur in curPackList)
                    {
                        if (!QianTai.isWeightUnit(cur["UnitName"].ToString()))
                            sumDishNum += decimal.Parse(cur["DishNum"].ToString()) * (decimal.Parse(item["DishNum"].ToString())+ decimal.Parse(item["DishZengSongNum"].ToString()));
                    }
                }
            }


            // curDishNum counts the portions already labelled, so each one-by-one call can start
            // its numbering at curDishNum + 1.
            decimal curDishNum = 0;
            //生成打印内容
            foreach (var item in needDoDishList)
            {
                string printBiaoQianMode = param.selPrintBiaoQianMode;
                if (!Common.convertToBool(item["IsPackage"])) //非套菜
                {
                    // In per-portion mode, weight-unit dishes still get a single label with the
                    // quantity, because their quantity cannot be split into portions.
                    if (printBiaoQianMode.Equals("1"))
                    {
                        //按菜品为单位
                        if (!QianTai.isWeightUnit(item["UnitName"].ToString()))
                        {
                            generateSingleZhiZuoDishBiaoQianTextOneByOne(zhiZuoDanText, orderZhuotai,
                            item, false, sumDishNum, curDishNum + 1, getMemberMark(item["OrderID"].ToString()), "");
                            // Only the one-by-one path moves the running count forward, which
                            // keeps it in step with sumDishNum, since both leave out weight units.
                            curDishNum += decimal.Parse(item["DishNum"].ToString()) + decimal.Parse(item["DishZengSongNum"].ToString());
                        }
                        else
                        {
                            generateSingleZhiZuoDishBiaoQianText(zhiZuoDanText, orderZhuotai,
                            item, getMemberMark(item["OrderID"].ToString()));
                        }
                    }
                    else
                    {
                        //按份数打印标签
                        generateSingleZhiZuoDishBiaoQianText(zhiZuoDanText, orderZhuotai,
                            item, getMemberMark(item["OrderID"].ToString()));
                    }

                }
                else
                {
                    //套菜
                    List<Dictionary<string, object>> curPackList = new List<Dictionary<string, object>>();
                    foreach (var packItem in orderPackageDishList)
                    {
                        if (packItem["OrderZhuoTaiDishID"].ToString().Equals(item["UID"].ToString()))
                            curPackList.Add(packItem);
                    }

                    foreach (var cur in curPackList)
                    {
                        // Each member is handled as a separate copy from CloneObject. Its
                        // quantities are changed below and passed to the label builders.
                        Dictionary<string, object> curNew = (Dictionary<string, object>)Common.CloneObject(cur);

                        decimal curDishNumRatio = object.Equals(curNew["DishNum"].ToString(),"0")? decimal.One:Convert.ToDecimal(curNew["DishNum"].ToString());
                        string dishTCPrice = param.showDishYuanPrice ? Common.decimalFormatter(decimal.Parse(curNew["DishTotalMoney"].ToString()) /
                            curDishNumRatio) : Common.decimalFormatter(decimal.Parse(curNew["DishPaidMoney"].ToString()) / curDishNumRatio);

                        // Non-weight member quantities are multiplied by the package count
                        // (DishNum + DishZengSongNum of the package row). For example, member 2 ×
                        // package 3 gives 6 labels. Weight members keep their own quantity.
                        if (!QianTai.isWeightUnit(cur["UnitName"].ToString()))
                        {
                            curNew["DishNum"] = decimal.Parse(cur["DishNum"].ToString()) * 
                                (decimal.Parse(item["DishNum"].ToString()) + decimal.Parse(item["DishZengSongNum"].ToString()));
                            curNew["DishZengSongNum"] = decimal.Parse(cur["DishZengSongNum"].ToString()) * 
                                (decimal.Parse(item["DishNum"].ToString()) + decimal.Parse(item["DishZengSongNum"].ToString()));
                        }
                        if (printBiaoQianMode=="1")
                        {
                            //按菜品打印标签
                            if (!QianTai.isWeightUnit(cur["UnitName"].ToString()))
                            {
                                generateSingleZhiZuoDishBiaoQianTextOneByOne(zhiZuoDanText, orderZhuotai,
                            curNew, true, sumDishNum, curDishNum + 1, getMemberMark(item["OrderID"].ToString()), dishTCPrice);
                                curDishNum += decimal.Parse(curNew["DishNum"].ToString()) + decimal.Parse(curNew["DishZengSongNum"].ToString());
                            }
                            else
                            {
                                // Weight-unit members get one quantity label for each package
                                // ordered, because their DishNum was not scaled.
                                for (int j = 0; j < decimal.Parse(item["DishNum"].ToString()) + decimal.Parse(item["DishZengSongNum"].ToString()); j++)
                                    generateSingleZhiZuoDishBiaoQianText(zhiZuoDanText, orderZhuotai,
                            curNew, getMemberMark(item["OrderID"].ToString()));
                            }
                        }
                        else
                            generateSingleZhiZuoDishBiaoQianText(zhiZuoDanText, orderZhuotai,
                            curNew, getMemberMark(item["OrderID"].ToString()));
                    }
                }     
            }


            // The remark label is added last, and it uses the OrderID of the first sorted dish.
            if (showRemark && needDoDishList.Count > 0)
            {
                PrintBiaoQianOrderDesc(zhiZuoDanText, orderZhuotai["ZhuoTaiName"].ToString(), needDoDishList[0]["OrderID"].ToString(), papertype);
            }

            return zhiZuoDanText.ToString();
        }

        //生成单个菜品的标签（按菜品逐个打印）
        protected void generateSingleZhiZuoDishBiaoQianTextOneByOne(StringBuilder zhiZuoDanText,
                Dictionary<string, object> orderZhuoTai,
                Dictionary<string, object> orderZhuoTaiDish,
                bool isPackage,
                decimal sumDishNum,
                decimal curDishNum,
                string memberMark,
                string dishTCPrice)
        {
            // Taste and cooking-method names are joined with a space. When both are empty, the
            // trim makes this empty.
            string kouweiName = orderZhuoTaiDish["KouWeiNames"]?.ToString() + " " + orderZhuoTaiDish["ZuoFaNames"]?.ToString();
            kouweiName = kouweiName.Trim();
            string orderZhuoTaiDishMemo6 = string.Empty;
            if (orderZhuoTaiDish.ContainsKey("Memo6") && !object.Equals(orderZhuoTaiDish["Memo6"], null) && !string.IsNullOrEmpty(orderZhuoTaiDish["Memo6"].ToString().Trim()))
                orderZhuoTaiDishMemo6 = orderZhuoTaiDish["Memo6"].ToString().Trim();

            // The label count is the whole part of DishNum + DishZengSongNum. For example, 2 + 1
            // gives 3 labels, and 0.5 gives none, so the loop does not run and the division by
            // dishNum below is never reached.
            int dishNum = (int)Math.Floor(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString())+ decimal.Parse(orderZhuoTaiDish["DishZengSongNum"].ToString()));
            bool showDishSum = param.showDishSum;
            
            for (int j = 0; j < dishNum; j++)
            {
                //菜品名称行
                string dishname = memberMark;
                if (!isPackage)
                    dishname += orderZhuoTaiDish["DishName"].ToString().Trim();
                else
                    dishname = dishname + "(套)" + orderZhuoTaiDish["DishName"].ToString().Trim();
                // Name line at y=20, with the member mark first. Package members also get "(套)"
                // after the mark.
                zhiZuoDanText.Append(getPrintLine(dishname, 10, 20, 32, true));

                //单个菜品的份数和单价
                string dishPrice = param.showDishYuanPrice ? Common.decimalFormatter(decimal.Parse(orderZhuoTaiDish["DishTotalMoney"].ToString()) / dishNum)
                    : Common.decimalFormatter(decimal.Parse(orderZhuoTaiDish["DishPaidMoney"].ToString()) / dishNum);

                string dishNumText = "";
                if (!isPackage)
                    dishNumText = param.showPrintPrice
                        ? "(" + dishPrice + "元)" : "";
                else
                    dishNumText = param.showPrintPrice
                        ? "(" + dishTCPrice + "元)" : "(" + dishTCPrice + "元)";

                //自定义设置欢迎语判断条件更改
                string orderStoreName = "";
                // When any two of the four bottom-line options are on, the bottom lines leave no
                // room for the table name. It is then shown here in 【】 on the count line, with "补"
                // when ZhuoTaiName is empty.
                if ((param.showWelcome && param.showIntroductionOfDishes) || (param.showWelcome && param.showPrintTime)
                    || (param.showIntroductionOfDishes && param.showPrintTime) || (param.showWelcome && param.showWelcome1)
                    || (param.showIntroductionOfDishes && param.showWelcome1) || (param.showPrintTime && param.showWelcome1))
                    orderStoreName = "【" + (string.IsNullOrEmpty(orderZhuoTai["ZhuoTaiName"].ToString())?"补":orderZhuoTai["ZhuoTaiName"]) + "】";

                // Without showDishSum, the count is per dish, for example "2/3". With it,
                // numbering runs across the whole order: if curDishNum is 4 and the total is 9,
                // the labels read "4/9", "5/9" and so on.
                string countText = !showDishSum
                    ? (j + 1).ToString() + "/" + dishNum.ToString()
                    : (j + (int)Math.Floor(curDishNum)).ToString() + "/" + ((int)Math.Floor(sumDishNum)).ToString();
                string unitText = " (" + orderZhuoTaiDish["UnitName"]?.ToString() + ")";

                // When there is both taste text and a Memo6 note, Memo6 gets its own line and the
                // layout has five lines: 20, 60, 95, 130, then bottom lines for flag 1. Otherwise
                // Memo6 joins the taste line, and the layout is 20, 60, 100, then flag 2.
                if (!string.IsNullOrEmpty(kouweiName) && !string.IsNullOrEmpty(orderZhuoTaiDishMemo6))
                {
                    //口味备注行
                    string kouwei = "";
                    if (!string.IsNullOrEmpty((orderZhuoTaiDish["KouWeiNames"]?.ToString() + " " + orderZhuoTaiDish["ZuoFaNames"]?.ToString()).Trim()))
                        kouwei += (orderZhuoTaiDish["KouWeiNames"]?.ToString() + " " + orderZhuoTaiDish["ZuoFaNames"]?.ToString()).Trim();
                    if (kouwei != "")
                        zhiZuoDanText.Append(getPrintLine(kouwei, 10, 60, 25, false));
                    else
                        zhiZuoDanText.Append(getPrintLine(" ", 10, 60, 25, false));

                    //备注
                    if (!string.IsNullOrEmpty(orderZhuoTaiDishMemo6))
                        zhiZuoDanText.Append(getPrintLine(orderZhuoTaiDishMemo6, 10, 95, 25, false));
                    else
                        zhiZuoDanText.Append(getPrintLine(" ", 10, 95, 25, false));


                    //菜品条码行
                    zhiZuoDanText.Append(getPrintLine(orderStoreName
                        + countText
                        + unitText + dishNumText, 10, 130, 30, false));

                    // Flag 1 places the two bottom lines at 166 and 200, below the count line at
                    // 130.
                    zhiZuoDanText.Append(PrintBiaoQianWeiHang(orderZhuoTai, orderZhuoTaiDish, 1));
                }
                else
                {
                    //口味备注行
                    string kouwei = "";
                    if (!string.IsNullOrEmpty((orderZhuoTaiDish["KouWeiNames"]?.ToString() + " " + orderZhuoTaiDish["ZuoFaNames"]?.ToString()+" "+ orderZhuoTaiDishMemo6).Trim()))
                        kouwei += (orderZhuoTaiDish["KouWeiNames"]?.ToString() + " " + orderZhuoTaiDish["ZuoFaNames"]?.ToString() + " " + orderZhuoTaiDishMemo6).Trim();
                   
                    if (kouwei != "")
                        zhiZuoDanText.Append(getPrintLine(kouwei, 10, 60, 25, false));
                    else
                        zhiZuoDanText.Append(getPrintLine(" ", 10, 60, 25, false));

                    //菜品条码行
                    zhiZuoDanText.Append(getPrintLine(orderStoreName
                        + countText
                        + unitText + dishNumText, 10, 100, 30, false));

                    // Flag 2 places the bottom lines at 140 and 180, below the count line at 100.
                    zhiZuoDanText.Append(PrintBiaoQianWeiHang(orderZhuoTai, orderZhuoTaiDish, 2));
                }

                // Each pass through the loop ends its own label.
                zhiZuoDanText.Append("[label]\r\n");
            }
        }

        /// <summary>
        /// 生成单个菜品的标签（一条标签包含多份菜品）
        /// </summary>
        /// <param name="zhiZuoDanText"></param>
        /// <param name="orderZhuoTaiDish"></param>
        /// <param name="orderZhuoTai"></param>
        protected void generateSingleZhiZuoDishBiaoQianText(StringBuilder zhiZuoDanText,
                Dictionary<string, object> orderZhuoTai,
                Dictionary<string, object> orderZhuoTaiDish,
            string memberMark)
        {
            // Builds a single label for a whole dish row, with the total quantity on it instead of
            // one label per portion. The line layout matches the one-by-one builder.
            string kouweiName = orderZhuoTaiDish["KouWeiNames"]?.ToString() + " " + orderZhuoTaiDish["ZuoFaNames"]?.ToString();
            kouweiName = kouweiName.Trim();
            string orderZhuoTaiDishMemo6 = string.Empty;
            if (orderZhuoTaiDish.ContainsKey("Memo6") && !object.Equals(orderZhuoTaiDish["Memo6"], null) && !string.IsNullOrEmpty(orderZhuoTaiDish["Memo6"].ToString().Trim()))
                orderZhuoTaiDishMemo6 = orderZhuoTaiDish["Memo6"].ToString().Trim();
            //菜品名称行
            string dishname = memberMark;
            // Package status is read from Memo2 equal to "套", not from a parameter. A null Memo2
            // also takes the "(套)" branch.
            if (!object.Equals(orderZhuoTaiDish["Memo2"], null) && !orderZhuoTaiDish["Memo2"].ToString().Trim().Equals("套"))
                dishname += orderZhuoTaiDish["DishName"].ToString().Trim();
            else
                dishname = dishname + "(套)" + orderZhuoTaiDish["DishName"].ToString().Trim();
            zhiZuoDanText.Append(getPrintLine(dishname, 10, 20, 32, true));

            //自定义设置欢迎语判断条件更改
            string orderStoreName = "";
            // Uses the same pair rule as the one-by-one builder: when two bottom options are on,
            // the table name moves onto the quantity line.
            if ((param.showWelcome && param.showIntroductionOfDishes) || (param.showWelcome && param.showPrintTime)
                || (param.showIntroductionOfDishes && param.showPrintTime) || (param.showWelcome && param.showWelcome1)
                || (param.showIntroductionOfDishes && param.showWelcome1) || (param.showPrintTime && param.showWelcome1))
                orderStoreName = "【" + (string.IsNullOrEmpty(orderZhuoTai["ZhuoTaiName"].ToString()) ? "补" : orderZhuoTai["ZhuoTaiName"]) + "】";

            //单个菜品的份数和单价
            string dishPrice = param.showDishYuanPrice ? Common.decimalFormatter(decimal.Parse(orderZhuoTaiDish["DishTotalMoney"].ToString()))
                : Common.decimalFormatter(decimal.Parse(orderZhuoTaiDish["DishPaidMoney"].ToString()));

            string dishNum = param.showPrintPrice ? "(" + dishPrice + "元)" : "";

            // The quantity text is getUnitFormatter applied to DishNum + DishZengSongNum, then the
            // unit name, then the optional price. For example, quantity 1.5 with unit "斤" ends in
            // "斤(…元)".
            string sumNum = getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) + decimal.Parse(orderZhuoTaiDish["DishZengSongNum"].ToString()),
                orderZhuoTaiDish["UnitName"].ToString()) + orderZhuoTaiDish["UnitName"]?.ToString() + dishNum;

            if (!string.IsNullOrEmpty(kouweiName) && !string.IsNullOrEmpty(orderZhuoTaiDishMemo6))
            {
                //口味备注行
                string kouwei = "";
                if (!string.IsNullOrEmpty((orderZhuoTaiDish["KouWeiNames"]?.ToString() + " " + orderZhuoTaiDish["ZuoFaNames"]?.ToString()).Trim()))
                    kouwei += (orderZhuoTaiDish["KouWeiNames"]?.ToString() + " " + orderZhuoTaiDish["ZuoFaNames"]?.ToString()).Trim();
                if (kouwei != "")
                    zhiZuoDanText.Append(getPrintLine(kouwei, 10, 60, 30, false));
                else
                    zhiZuoDanText.Append(getPrintLine(" ", 10, 60, 30, false));

                //备注
                if (!string.IsNullOrEmpty(orderZhuoTaiDishMemo6))
                    zhiZuoDanText.Append(getPrintLine(orderZhuoTaiDishMemo6, 10, 95, 30, false));
                else
                    zhiZuoDanText.Append(getPrintLine(" ", 10, 95, 30, false));

                //菜品条码行
                zhiZuoDanText.Append(getPrintLine(orderStoreName + sumNum, 10, 130, 30, false));

                // Flag 1 is used because the label has the separate Memo6 line; flag 2 is used
                // below when it does not.
                zhiZuoDanText.Append(PrintBiaoQianWeiHang(orderZhuoTai, orderZhuoTaiDish, 1));

            }
            else
            {
                //口味备注行
                string kouwei = "";
                if (!string.IsNullOrEmpty((orderZhuoTaiDish["KouWeiNames"]?.ToString() + " " + orderZhuoTaiDish["ZuoFaNames"]?.ToString() + " " + orderZhuoTaiDishMemo6).Trim()))
                    kouwei += (orderZhuoTaiDish["KouWeiNames"]?.ToString() + " " + orderZhuoTaiDish["ZuoFaNames"]?.ToString() + " " + orderZhuoTaiDishMemo6).Trim();

                if (kouwei != "")
                    zhiZuoDanText.Append(getPrintLine(kouwei, 10, 60, 30, false));
                else
                    zhiZuoDanText.Append(getPrintLine(" ", 10, 60, 30, false));

                //菜品条码行
                zhiZuoDanText.Append(getPrintLine(orderStoreName + sumNum, 10, 100, 30, false));
                zhiZuoDanText.Append(PrintBiaoQianWeiHang(orderZhuoTai, orderZhuoTaiDish, 2));
            }

            // Closes this single label.
            zhiZuoDanText.Append("[label]\r\n");
        }

        /// <summary>
        /// 标签打印位行
        /// </summary>
        /// <param name="orderZhuoTai"></param>
        /// <param name="orderZhuoTaiDish"></param>
        /// <param name="flag">标识位行{欢迎语}{菜品介绍}{台卡}{打印时间}</param>
        public StringBuilder PrintBiaoQianWeiHang(Dictionary<string, object> orderZhuoTai, Dictionary<string, object> orderZhuoTaiDish, int flag)
        {
            // The default rows 166 and 200 follow the five-line layout; flag 2 moves them up to
            // 140 and 180 for the four-line layout.
            int line1 = 166;
            int line2 = 200;
            if (flag == 2)
            {
                line1 = 140;
                line2 = 180;
            }
            
            StringBuilder zhiZuoDanText = new StringBuilder();
            string orderZhuoTaiDishMemo = string.Empty;
            // The dish's Memo text is used as its introduction and also fills {菜品简介} in both
            // greetings.
            if (orderZhuoTaiDish.ContainsKey("Memo") && !object.Equals(orderZhuoTaiDish["Memo"], null) && !string.IsNullOrEmpty(orderZhuoTaiDish["Memo"].ToString().Trim()))
                orderZhuoTaiDishMemo = orderZhuoTaiDish["Memo"].ToString().Trim();  
            // Both greeting templates are read from config and filled on every call, even when
            // neither is printed.
            string biaoQianGreeting = GetWelCome(Common.getSystemConfig("BiaoQianGreeting", "").Trim(), orderZhuoTaiDishMemo);
            string biaoQianGreeting1 = GetWelCome(Common.getSystemConfig("BiaoQianGreeting1", "").Trim(), orderZhuoTaiDishMemo);

            // Checks pairs of options in a fixed order, and only the first enabled pair is
            // printed. With the class defaults (welcome and print time on, the rest off), the
            // second branch runs and prints the greeting and then the time. If more than two
            // options are on, the earlier pairs take priority.
            if (param.showWelcome && param.showIntroductionOfDishes)
            {
                //菜品介绍
                zhiZuoDanText.Append(getPrintLine(orderZhuoTaiDishMemo, 10, line1, 25, false));

                //欢迎语
                zhiZuoDanText.Append(getPrintLine(biaoQianGreeting, 10, line2, 30, false));
            }
            else if (param.showWelcome && param.showPrintTime)
            {
                //欢迎语
                zhiZuoDanText.Append(getPrintLine(biaoQianGreeting, 10, line1, 25, false));

                //获取打印时间
                zhiZuoDanText.Append(getPrintLine("打印时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm"), 10, line2, 30, false));
            }
            else if (param.showIntroductionOfDishes && param.showPrintTime)
            {
                //菜品介绍
                zhiZuoDanText.Append(getPrintLine(orderZhuoTaiDishMemo, 10, line1, 25, false));

                //获取打印时间
                zhiZuoDanText.Append(getPrintLine("打印时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm"), 10, line2, 30, false));
            }
            else if (param.showWelcome && param.showWelcome1)  //自定义设置双选时打印欢迎语1、欢迎语2
            {
                //欢迎语
                zhiZuoDanText.Append(getPrintLine(biaoQianGreeting, 10, line1, 25, false));

                //欢迎语
                zhiZuoDanText.Append(getPrintLine(biaoQianGreeting1, 10, line2, 25, false));

            }
            else if (param.showIntroductionOfDishes && param.showWelcome1) //自定义设置双选时打印菜品介绍、欢迎语1
            {
                //菜品介绍
                zhiZuoDanText.Append(getPrintLine(orderZhuoTaiDishMemo, 10, line1, 25, false));

                //欢迎语
                zhiZuoDanText.Append(getPrintLine(biaoQianGreeting1, 10, line2, 30, false));

            }
            else if (param.showPrintTime && param.showWelcome1) //自定义设置双选时打印打印时间、欢迎语1
            {
                //欢迎语
                zhiZuoDanText.Append(getPrintLine(biaoQianGreeting1, 10, line1, 25, false));

                //获取打印时间
                zhiZuoDanText.Append(getPrintLine("打印时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm"), 10, line2, 30, false));
            }
            else
            {
                //只显示台卡
                if (!param.showWelcome && !param.showIntroductionOfDishes&& !param.showPrintTime&& !param.showWelcome1)
                {
                    // With no option on, only the table line is printed, at line1.
                    zhiZuoDanText.Append(getPrintLine("台卡：" + orderZhuoTai["ZhuoTaiName"]?.ToString(), 10, line1, 30, false));
                }
                else
                {
                    //欢迎语
                    if (param.showWelcome)
                    {
                        zhiZuoDanText.Append(getPrintLine(biaoQianGreeting, 10, line1, 25, false));

                        //台卡
                        zhiZuoDanText.Append(getPrintLine("台卡：" + orderZhuoTai["ZhuoTaiName"]?.ToString(), 10, line2, 30, false));
                    }
                    else if (param.showIntroductionOfDishes)
                    {
                        //菜品介绍
                        zhiZuoDanText.Append(getPrintLine(orderZhuoTaiDishMemo, 10, line1, 25, false));

                        //台卡
                        zhiZuoDanText.Append(getPrintLine("台卡：" + orderZhuoTai["ZhuoTaiName"]?.ToString(), 10, line2, 30, false));
                    }
                    else if (param.showPrintTime)
                    {
                        //台卡
                        zhiZuoDanText.Append(getPrintLine("台卡：" + orderZhuoTai["ZhuoTaiName"]?.ToString(), 10, line1, 30, false));

                        //获取打印时间
                        zhiZuoDanText.Append(getPrintLine("打印：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm"), 10, line2, 30, false));
                    }
                    else if (param.showWelcome1) //单选欢迎语2
                    {
                        //欢迎语
                        zhiZuoDanText.Append(getPrintLine(biaoQianGreeting1, 10, line1, 25, false));

                        //台卡
                        zhiZuoDanText.Append(getPrintLine("台卡：" + orderZhuoTai["ZhuoTaiName"]?.ToString(), 10, line2, 30, false));
                    }
                }

            }

            // Returns a new builder with the bottom lines, and the caller appends it to the label.
            return zhiZuoDanText;
        }

        /// <summary>
        /// Orders dish dictionaries by the text of AddTime using string.CompareTo, so the order
        /// follows how those strings compare, not the values they hold.
        /// </summary>
        public class SortOrderDishComparer : IComparer<Dictionary<string, object>>
        {
            public int Compare(Dictionary<string, object> obj1, Dictionary<string, object> obj2)
            {
                return obj1["AddTime"].ToString().CompareTo(obj2["AddTime"].ToString());
            }
        }

    }
}
