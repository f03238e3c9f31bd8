/*
 * Builds the printable text of an order slip for one OrderZhuoTai row, as a string assembled from
 * print helpers inherited from DanJu. A static factory picks KeYongDan80 or KeYongDan58 by paper
 * type. Each constructor runs init, which fills a Param layout object from the JSON returned by
 * getDanJuParam or, failing that, from system-config defaults. generate then reads the table row,
 * its OrderInfo row and its dish rows, and appends title, table name, staff and headcount, time,
 * dish lines written by subclass overrides, refunded dishes, an optional total, remark, greeting,
 * blank lines and a cut command.
 */
using System;
using System.Collections.Generic;

namespace AlsaTec
{
    public class KeYongDan : DanJu
    {
        /// <summary>
        /// Layout options read by generate and the write helpers; init sets this during
        /// construction.
        /// </summary>
        protected Param param;

        //点菜宝平板独显配置，只允许打售的菜品，不允许打印退菜，区分是否打印微送单菜品
        private Boolean isShowWeiSongDanDish = false;

        /// <summary>
        /// Both constructors call init, so param is filled before generate runs; because init calls
        /// the virtual getDanJuParam, a subclass override executes before the subclass constructor
        /// body.
        /// </summary>
        public KeYongDan()
        {
            init();
        }

        public KeYongDan(System.Data.IDbCommand cmd)
            : base(cmd)
        {
            init();
        }

        /// <summary>
        /// E_PaperType.八十毫米 selects KeYongDan80, and every other paper type, including 五十八毫米,
        /// selects KeYongDan58.
        /// </summary>
        public static KeYongDan getKeYongDan(System.Data.IDbCommand cmd, E_PaperType type)
        {
            if (type == E_PaperType.八十毫米)
            {
                return new KeYongDan80(cmd);
            }
            else
            {
                return new KeYongDan58(cmd);
            }
        }

        /// <summary>
        /// Same choice as the overload above, for instances built without a database command.
        /// </summary>
        public static KeYongDan getKeYongDan(E_PaperType type)
        {
            if (type == E_PaperType.八十毫米)
            {
                return new KeYongDan80();
            }
            else
            {
                return new KeYongDan58();
            }
        }

        /// <summary>
        /// '^' is replaced by '"' before deserializing, so stored text uses carets for double
        /// quotes: ^showPrice^:true becomes "showPrice":true. An empty or null string, or any
        /// deserialization exception, falls back to initParam, and fields absent from the JSON keep
        /// the Param initializers.
        /// </summary>
        protected void init()
        {
            string strParam = getDanJuParam();
            if (!string.IsNullOrEmpty(strParam))
            {
                System.Web.Script.Serialization.JavaScriptSerializer jser = new System.Web.Script.Serialization.JavaScriptSerializer();
                try {
                    this.param = (Param)jser.Deserialize(strParam.Replace('^', '"'), typeof(Param));
                }
                catch
                {
                    initParam();
                }
            }
            else
                initParam();
        }

        /// <summary>
        /// The base returns an empty string, so without an override init always uses initParam.
        /// </summary>
        protected virtual string getDanJuParam()
        {
            return "";
        }

        /// <summary>
        /// Builds Param from system-config keys. Each boolean is true only when its config value is
        /// exactly "1"; showPackageDish defaults to "1" (on) and the others default to off. Fields
        /// not set here keep their class initializers.
        /// </summary>
        public void initParam()
        {
            this.param = new Param();
            string mode = Common.getSystemConfig("DanJuTitleMode", "0");
            // The codes are swapped: config "1" yields title mode "2" (store name, then header, in
            // setTitle), config "2" yields mode "1" (store name only), and anything else yields
            // "0" (header only).
            if (mode.Equals("1"))
            {
                param.titleShowMode = "2";
            }
            else if (mode == "2")
            {
                param.titleShowMode = "1";
            }
            else
            {
                param.titleShowMode = "0";
            }
            this.param.selDishFont = Common.getSystemConfig("KeYongDanDishFontSizeForPrice", "0");
            this.param.showPrice = System.Object.Equals(Common.getSystemConfig("IsShowPriceForKeYongDan", "0"), "1");
            this.param.showWeiSongDan = System.Object.Equals(Common.getSystemConfig("IsShowWeiSongDanDishForKYD", "0"), "1");
            this.param.showIntroductionOfDishes = System.Object.Equals(Common.getSystemConfig("IsShowIntroductionOfDishes", "0"), "1");
            this.param.showPackageDish = System.Object.Equals(Common.getSystemConfig("IsPrintPackageDishForZhangDan", "1"), "1");
      
        }

        public Boolean IsShowWeiSongDanDish
        {
            get { return isShowWeiSongDanDish; }
        }

        /// <summary>
        /// Looks up CBName for a time string in the form generate produces; every "T" is turned
        /// back into a space before DateTime.Parse. Empty input or a null lookup gives an empty
        /// string, and an unparseable time throws.
        /// </summary>
        protected string GetCanBieByAddTime(string time)
        {
            string sql = "";

            if (!string.IsNullOrEmpty(time))
            { 
                Dictionary<string, object> ListCanBie = QianTai.getCurrentCanBieByTime(DateTime.Parse(time.Replace("T", " ")));
                if (!System.Object.Equals(ListCanBie, null))
                    sql=ListCanBie["CBName"].ToString();
            }
            return sql;

        }

        /// <summary>
        /// Returns an empty string when the table-order row, its OrderInfo row or its dish rows are
        /// missing; otherwise it returns the whole slip, ending with a cut command.
        /// </summary>
        public string generate(string orderZhuoTaiID)
        {
            
            param.showRemark = null != param.showRemark && param.showRemark;
            // The remark font is parsed once here: null gives 0, and a non-numeric string makes
            // Convert.ToInt32 throw.
            int selRemarkFont = null == param.selRemarkFont ? 0 : Convert.ToInt32(param.selRemarkFont);
            param.showBottomBlankLine = null != param.showBottomBlankLine && param.showBottomBlankLine;
            param.showCaiPinKongHang = null != param.showCaiPinKongHang && param.showCaiPinKongHang;
            param.showTuiCaiInfo = null == param.showTuiCaiInfo || param.showTuiCaiInfo;

            // The UID is quote-escaped and a null ID becomes an empty string; no matching row
            // means no slip.
            string strSql1 = "SELECT * FROM OrderZhuoTai WHERE UID='" + (orderZhuoTaiID ?? "").Replace("'", "''") + "'";
            System.Data.DataTable dt1 = this.executeQuery(strSql1, null);
            if (dt1.Rows.Count <= 0)
                return "";
            var orderZhuoTai =
                Common.ToDictionary(dt1.Rows[0]);
            string strSql2 = "SELECT * FROM OrderInfo WHERE UID='" + orderZhuoTai["OrderID"] + "'";
            System.Data.DataTable dt2 = this.executeQuery(strSql2, null);
            if (dt2.Rows.Count <= 0)
                return "";
            var orderInfo = Common.ToDictionary(dt2.Rows[0]);


            //菜品排序方式功能  0:是按顺序打印  1:按分类打印 
            string strSql3 = "";
            // Unless showWeiSongDan is on, only dishes with DishStatusID = 1 are kept; the same
            // filter goes into both halves of the union.
            string chkStatus = param.showWeiSongDan ? "" : " AND OrderZhuoTaiDish.DishStatusID = 1  ";
            // Unmerged mode lists each top-level non-package row (ParentID null or empty) with UID
            // '-1' plus package rows with their real UID. These are ordered by AddTime when
            // selDishDisplay is "0", otherwise by type PrintOrder then DisplayOrder. Both shapes
            // inner-join BaseDish and BaseDishType, so rows without a matching dish or type are
            // dropped.
            if (!param.showMergeSameDishPrint)
            {   
                string strx = "";
                if(param.selDishDisplay.Equals("0"))
                    strx=" t.AddTime ";
                else
                   strx=" BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                strSql3 =
                    "select t.*,BaseDish.Memo,BaseDish.SalePrice from (SELECT '-1' AS UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishTotalMoney DishTotalMoney,DishZuoFaMoney DishZuoFaMoney,DishNum DishNum,DishTuiCaiNum DishTuiCaiNum,DishZengSongNum DishZengSongNum,DishZheKouMoney DishZheKouMoney,DishPaidMoney DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,AddTime,DishDisplayOrder,DishStatusDesc,DishNumOK,DishTZS  FROM OrderZhuoTaiDish WHERE  OrderID='" +
                    orderInfo["UID"] + "' AND IsPackage <> 1 AND IFNULL(ParentID,'')= ''  "+chkStatus+" UNION ALL  SELECT UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishTotalMoney,DishZuoFaMoney,DishNum,DishTuiCaiNum,DishZengSongNum,DishZheKouMoney,DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,AddTime,DishDisplayOrder,DishStatusDesc,DishNumOK,DishTZS FROM OrderZhuoTaiDish WHERE OrderID='" +
                    orderInfo["UID"] + "' AND IsPackage = 1 "+chkStatus+" )  as t INNER JOIN BaseDish ON BaseDish.UID = t.DishID INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID ORDER BY  " + strx + "";
            }
            else
            {
                // Merged mode groups non-package rows that agree on name, options, unit, prices
                // and the other grouped columns, summing the amounts and counts: two rows of one
                // dish with DishNum 1 and 2 print as one row with 3.
                strSql3 =
                    "select t.*,BaseDish.Memo,BaseDish.SalePrice from (SELECT '-1' AS UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,SUM(DishTotalMoney) DishTotalMoney,SUM(DishZuoFaMoney) DishZuoFaMoney,SUM(DishNum) DishNum,SUM(DishTuiCaiNum) DishTuiCaiNum,SUM(DishZengSongNum) DishZengSongNum,SUM(DishZheKouMoney) DishZheKouMoney,SUM(DishPaidMoney) DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,DishStatusDesc,DishNumOK,SUM(DishTZS) as DishTZS  FROM OrderZhuoTaiDish WHERE  OrderID='" +
                    orderInfo["UID"] + "' AND IsPackage <> 1 AND IFNULL(ParentID,'')= '' "+chkStatus+" GROUP BY DishID,DishName,ZuoFaNames,KouWeiNames,DishPrice,DishVIPPrice,UnitName,IsPackage,DishTypeID,IsTeJia,Memo6,DishStatusDesc,DishNumOK,DishTZS  UNION  SELECT UID,DishID,DishName,ZuoFaNames,KouWeiNames,UnitName,DishPrice,DishVIPPrice,DishTotalMoney,DishZuoFaMoney,DishNum,DishTuiCaiNum,DishZengSongNum,DishZheKouMoney,DishPaidMoney,IsPackage,DishTypeID,IsTeJia,Memo6,DishStatusDesc,DishNumOK,DishTZS FROM OrderZhuoTaiDish WHERE OrderID='" +
                    orderInfo["UID"] + "' AND IsPackage = 1 "+chkStatus+" )  as t INNER JOIN BaseDish ON BaseDish.UID = t.DishID INNER JOIN BaseDishType ON BaseDishType.UID = t.DishTypeID ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder";
            }           
            
            System.Data.DataTable dt3 = this.executeQuery(strSql3, null);
            if (dt3.Rows.Count <= 0)
                return "";
            // Each dish row becomes a dictionary keyed by column name, which the write methods
            // index by string.
            List<Dictionary<string, object>> orderZhuoTaiDishes = Common.ToDictionaryList(dt3);

            System.Text.StringBuilder keYongDanText = new System.Text.StringBuilder();

            // 打印抬头
            setTitle(keYongDanText, "客用单", param);
            keYongDanText.Append(printBlank());
            keYongDanText.Append(getPrintLine(orderZhuoTai["ZhuoTaiName"].ToString(), 1, Convert.ToInt32(param.ztFont)));
            keYongDanText.Append(printBlank());
            keYongDanText.Append(getPrintLine("点菜员：" + orderInfo["AddName"] + " 人数：" + orderZhuoTai["ZTPeopleNum"], 0, 0));
            // The custom format writes "T" literally, so the time reads yyyy-MM-ddTHH:mm:ss and
            // GetCanBieByAddTime splits it back. A DBNull AddTime throws here, but only when
            // showCanBie is on. The printed clock time is the current time, not the order time.
            string canbie = param.showCanBie ? "餐别:" + GetCanBieByAddTime(Convert.ToDateTime(orderInfo["AddTime"]).ToString("yyyy-MM-ddTHH:mm:ss")) : "";
            keYongDanText.Append(getPrintLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")+canbie,0,0));
            keYongDanText.Append(printSeparatedLine());

            // The base versions of both writers append nothing, so dish lines depend on the
            // paper-size subclass.
            bool showPrice = param.showPrice;
            if (!showPrice)
                writeDishInfo(orderZhuoTaiDishes,keYongDanText);
            else
                writeDishInfoWithPrice(orderZhuoTaiDishes, keYongDanText);
            
            // 打印退菜信息
            if (param.showTuiCaiInfo)
            {
                writeTuiCaiInfo(orderZhuoTaiDishes, keYongDanText);
            }

            // 如果showPrice是1，打印消费合计
            if (showPrice)
            {
                // The total adds DishTotalMoney over every fetched row, package rows included:
                // rows of 12.5 and 30 give 42.5. A non-numeric value makes decimal.Parse throw.
                decimal totalMoney = new Decimal();
                for (int i = 0; i < orderZhuoTaiDishes.Count; i++)
                {
                    totalMoney = totalMoney + decimal.Parse(orderZhuoTaiDishes[i]["DishTotalMoney"].ToString());
                }
                keYongDanText.Append(printSeparatedLine());
                keYongDanText.Append(getPrintLine("消费合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(totalMoney), 10, 0), 2, 1));
            }

            // 打印整单备注
            if (param.showRemark && null != orderInfo["OrderDesc"] && !string.IsNullOrEmpty(orderInfo["OrderDesc"].ToString()))
            {
                keYongDanText.Append(printBlank());
                keYongDanText.Append(getPrintLine("备注：" + orderInfo["OrderDesc"], 0, selRemarkFont));
            }

            // 打印欢迎语
            this.writeGreeting(keYongDanText);

            // 打印底部空行
            if (param.showBottomBlankLine)
            {
                // Six optional blank lines; the single blank after them is appended either way
                // before the cut.
                keYongDanText.Append(printBlank());
                keYongDanText.Append(printBlank());
                keYongDanText.Append(printBlank());
                keYongDanText.Append(printBlank());
                keYongDanText.Append(printBlank());
                keYongDanText.Append(printBlank());
            }
            keYongDanText.Append(printBlank());
            // 打印切纸
            keYongDanText.Append(printCutPage());

            return keYongDanText.ToString();
        }

        protected virtual void writeDishInfoWithPrice(List<Dictionary<string, object>> orderZhuoTaiDishes,System.Text.StringBuilder keYongDanText)
        {

        }

        protected virtual void writeDishInfo(List<Dictionary<string, object>> orderZhuoTaiDishes,System.Text.StringBuilder keYongDanText)
        {

        }

        // 打印退菜信息
        protected void writeTuiCaiInfo(List<Dictionary<string, object>> orderZhuoTaiDishes, System.Text.StringBuilder keYongDanText)
        {
            bool isPrintedSepCode = false;
            for (int i = 0; i < orderZhuoTaiDishes.Count; i++)
            {
                var dict = orderZhuoTaiDishes[i];
                if (decimal.Parse(dict["DishTuiCaiNum"].ToString()) <= 0)
                    continue;
                if (!isPrintedSepCode)
                {
                    if (paperType == E_PaperType.八十毫米)
                        keYongDanText.Append(printSeparatedLine());
                    else
                        keYongDanText.Append(printSeparatedLine());
                }
                isPrintedSepCode = true;
                // The name column is 29 wide, or 19 on 五十八毫米 paper, measured with getStrLength. A
                // longer name gets its own line, and the 退菜 label and quantity go on a padded line
                // below it.
                var maxLenSupport = 29;
                if (paperType == E_PaperType.五十八毫米)
                    maxLenSupport = 19;
                if (getStrLength(dict["DishName"].ToString()) <= maxLenSupport)
                {
                    var tempOut = fixStringLength(dict["DishName"].ToString(), maxLenSupport) + "退菜" +
                        fixLeftStringLength(getUnitFormatter(decimal.Parse(dict["DishTuiCaiNum"].ToString()), dict["UnitName"].ToString()) + dict["UnitName"].ToString(), 9, 1);
                    keYongDanText.Append(getPrintLine(tempOut, 0, 1));
                }
                else
                {
                    keYongDanText.Append(getPrintLine(dict["DishName"].ToString(), 0, 1));
                    var tempOut = fixStringLength(" ", maxLenSupport) + "退菜" +
                        fixLeftStringLength(getUnitFormatter(decimal.Parse(dict["DishTuiCaiNum"].ToString()), dict["UnitName"].ToString()) + dict["UnitName"].ToString(), 9, 1);
                    keYongDanText.Append(getPrintLine(tempOut, 0, 1));
                }
                // The dish Memo, joined from BaseDish, follows the refund line only when
                // showIntroductionOfDishes is on and the trimmed Memo is non-empty.
                if (param.showIntroductionOfDishes && dict.ContainsKey("Memo") && !string.IsNullOrEmpty(dict["Memo"].ToString().Trim()))
                    keYongDanText.Append(getPrintLine(dict["Memo"].ToString().Trim(), 0, 0));

            }

        }

        /// <summary>
        /// Appends a blank line and the greeting only when config IfPrintGreeting is "1" and
        /// Greeting is non-empty.
        /// </summary>
        protected void writeGreeting(System.Text.StringBuilder keYongDanText)
        {
            if (Common.getSystemConfig("IfPrintGreeting", "0").Equals("1"))
            {
                string greeting = Common.getSystemConfig("Greeting", "");
                if (!string.IsNullOrEmpty(greeting))
                {
                    keYongDanText.Append(printBlank());
                    keYongDanText.Append(getPrintLine(greeting, 0, 0));
                }
            }
        }

        /// <summary>
        /// Mode "0" prints the header; "2" prints store name then header; "1" prints store name
        /// alone. Either store-name mode falls back to the header when the trimmed name is empty,
        /// and any other mode prints no title. A non-numeric titleFont throws.
        /// </summary>
        protected void setTitle(System.Text.StringBuilder keYongDanText, string header, Param param)
        {
            string mode = param.titleShowMode;
            switch (mode)
            {
                case "0":
                     keYongDanText.Append(getPrintLine(header, 1, Convert.ToInt32(param.titleFont))); break;
                case "2":
                    string storeName = Common.getStoreName().Trim();
                    if (!String.IsNullOrEmpty(storeName))
                    {
                        keYongDanText.Append(getPrintLine(storeName, 1, Convert.ToInt32(param.titleFont)));
                        keYongDanText.Append(getPrintLine(header, 1, Convert.ToInt32(param.titleFont)));
                    }
                    else
                        keYongDanText.Append(getPrintLine(header, 1, Convert.ToInt32(param.titleFont))); 
                    break;
                case "1":
                    string storeChildName = Common.getStoreName().Trim();
                    if (!String.IsNullOrEmpty(storeChildName))
                        keYongDanText.Append(getPrintLine(storeChildName, 1, Convert.ToInt32(param.titleFont)));
                    else
                        keYongDanText.Append(getPrintLine(header, 1, Convert.ToInt32(param.titleFont))); 
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// An empty result is replaced by a new DataTable with no columns, so callers should check
        /// rows or columns before binding.
        /// </summary>
        public System.Data.DataTable GetDishTypeSource() {
            System.Data.DataTable dtSource =  executeQuery("select UID,TypeName from BaseDishType order by PrintOrder", null);
            if (dtSource.Rows.Count > 0)
                return dtSource;
            else
                return new System.Data.DataTable();
        }

        /// <summary>
        /// The blank is appended only when showCaiPinKongHang is on and printBlank returns
        /// something that is still non-empty after Trim.
        /// </summary>
        protected void addDishBlank(System.Text.StringBuilder keYongDanText)
        {
            string blank = param.showCaiPinKongHang ? this.printBlank() : "";
            if (!string.IsNullOrEmpty(blank.Trim()))
                keYongDanText.Append(blank);
        }

        /// <summary>
        /// Field names must match the keys of the stored JSON; the initializers are the defaults
        /// for missing keys and for initParam. Font and mode values are strings and are parsed with
        /// Convert.ToInt32 where they are used.
        /// </summary>
        protected class Param 
        {
            //字体设置
            public String titleFont = "1";
            public String titleShowMode = "0";
            public String ztFont = "3";
            public String selDishFont = "0";
            //是否显示价格
            public Boolean showPrice = false;
            public bool showIntroductionOfDishes = false;
            //是否显示微送单菜品
            public Boolean showWeiSongDan = false;
            /// <summary>
            /// When true, generate uses the grouped query, which always orders by type PrintOrder
            /// then DisplayOrder and ignores selDishDisplay.
            /// </summary>
            public Boolean showMergeSameDishPrint = false;
            /// <summary>
            /// "0" orders unmerged dishes by AddTime; any other value orders them by type and
            /// display order.
            /// </summary>
            public String selDishDisplay = "0";
            public Boolean showPackageDish = true; //套餐是否需要打印
            public Boolean showCanBie = true;// 是否需要打印餐别
            public Boolean showDishTypeName = false;//是否现实菜品类型名称
            public Boolean showTZS = false;//是否显示退赠
            public Boolean showRemark = false;
            public String selRemarkFont = "0";
            public Boolean showBottomBlankLine = false;
            public Boolean showCaiPinKongHang = false;
            public Boolean showTuiCaiInfo = true;
        }
    }
}
