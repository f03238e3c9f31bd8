/*
 * Builds the printable text of a settled-order receipt. It is an abstract base over DanJu: a
 * static factory returns the 80 mm subclass for 八十毫米 and the 58 mm subclass for any other paper
 * type, and those subclasses implement generate. Each constructor calls init, which turns the
 * string from the overridable getDanJuParam into a Param after replacing '^' with '"'; when that
 * string is empty or fails to deserialize, initParam builds the Param from system config instead.
 * The helper methods read those options and append formatted lines to a StringBuilder owned by the
 * caller, several of them after running SQL through executeQuery with values passed through
 * escapeSqlValue. The instance-level list of drawn greeting UIDs is shared by every
 * SetPositionWelcome call on the same object, and printDanJuNum repeats the finished text for the
 * configured copy count.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Management;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using System.Linq;
using Newtonsoft.Json.Linq;

using AlsaTec.API;
using AlsaTec;

namespace AlsaTec
{
    /// <summary>
    /// Subclasses supply generate and may override getDanJuParam. Because init runs inside these
    /// constructors, an override of getDanJuParam executes before the subclass constructor body. It
    /// can therefore rely on subclass field initializers but not on values assigned in that body.
    /// </summary>
    public abstract class JieZhangDan : DanJu
    {
        /// <summary>
        /// Holds every printing option. When init deserializes a stored string, members absent from
        /// it keep the defaults written here; initParam instead starts from these defaults and
        /// overwrites a subset from system config. The string members holding fonts, alignments,
        /// positions and modes are later parsed as integers or compared to fixed strings, so they
        /// need to stay numeric text.
        /// </summary>
        protected class Param
        {
            // 记账单
            public bool showHuiYuanJia = false;             // 显示会员价("0") 
            public bool showHuiYuanJiaZongJia = false;      // 显示会员总价 
            public bool showTaoCanDish = true;              // 显示套餐菜品细目("0")
            public bool showTuiCai = true;                  // 显示退菜记录("0") 
            public bool showYouHuiInfo = true;              // 显示优惠信息("0") 
            public bool showYouHuiInfoDetail = true;        // 显示优惠信息明细("0") 
            public bool showMoLingMoney = true;             // 显示抹零金额("0") 
            public bool showStatisticsType = true;          // 显示统计类别("0") 
            public bool showPayManner = true;               // 显示收款方式("0") 
            public bool showItemDiscount = false;           // 显示单品折扣 
            public bool showWelcome = true;                 // 打印欢迎词("0") 
            public bool showQrcode = true;
            public bool showPaidInfo = true;                // 显示实收金额("0")
            public bool showFPMoney = true;                 // 显示发票金额("0")
            /// <summary>
            /// Parsed with Convert.ToInt32 in setTitle and passed as the font argument for every
            /// title line.
            /// </summary>
            public string titleFont = "1";                  // 标题字体("0")
            /// <summary>
            /// setTitle recognises "0" (header only), "1" (store name in place of the header) and
            /// "2" (store name above the header); initParam fills it from the DanJuTitleMode
            /// config.
            /// </summary>
            public string titleShowMode = "0";              // 标题显示方式("0") 
            public string ztFont = "3";                     // 桌台字体("0") 
            public bool showFanPaidInfo = false;            // 显示反结金额("0")
            public bool showHYInfo = true;                  // 显示会员信息("0") 
            public bool showZuoFa = true;                   // 显示做法("0")
            public bool showKouWei = true;                  //显示口味
            public bool showWelcome2 = false;
            public bool showWelcome3 = false;
            /// <summary>
            /// The three font strings and the three alignment strings below feed writeGreeting for
            /// Greeting, Greeting2 and Greeting3 respectively; a null value becomes 0 there.
            /// </summary>
            public string ShowWelcomeFont1 = "1";
            public string ShowWelcomeFont2 = "1";
            public string ShowWelcomeFont3 = "1";
            public string ShowWelcomeAlign1 = "0";
            public string ShowWelcomeAlign2 = "0";
            public string ShowWelcomeAlign3 = "0";
            /// <summary>
            /// When set, the matching greeting slot draws its text through GetWelcome.QueryWelCome
            /// instead of reading its Greeting, Greeting2 or Greeting3 config key.
            /// </summary>
            public bool showRandomWelcome = false;
            public bool showRandomWelcome2 = false;
            public bool showRandomWelcome3 = false;
            public bool showLogo = false;
            public string showLogoPosition = "1";
            public bool showHYInfoCardJM = false;
            public bool showHuiYuanZengSongForDanJu = false; // 显示会员赠送账户
            /// <summary>
            /// SetPositionWelcome prints a slot only when its position string equals the position
            /// argument it is called with; a null value is replaced with "2" there.
            /// </summary>
            public string welposition1 = "2";
            public string welposition2 = "2";
            public string welposition3 = "2";
            public bool showZhangDanHao = true;             // 显示账单号
            public bool showCashier1 = true;                // 显示收银员：Cashier1
            public bool showPeople1 = true;                 // 打印顾客人数：People1
            public bool showKaiTaiTime1 = true;             // 显示开台时间：KaiTaiTime1
            public bool showPrintTime1 = true;              //显示打印时间:PrintTime1
            /// <summary>
            /// Read by isHandleDishData, which decides whether a dish's Memo text is printed under
            /// returned and gifted dishes.
            /// </summary>
            public bool showIntroductionOfDishes = false;//菜品介绍
            public Param() { }
            // 套菜明细
            public bool showTaoCanDishNum = false;    // 打印套餐菜品数量
            /// <summary>
            /// Parsed with Int32.Parse as the font for the 80 mm returned and gifted dish rows, so
            /// a non-numeric value throws there.
            /// </summary>
            public string selDishFont = "0";          // 菜品字体
            public bool showWaiter = false;           // 打印点单服务员
            public bool showDishPrice = false;        // 打印菜品单价
            public bool showMergeSameDishPrint = true;// 合并相同菜品打印
            public string selDishDisplay = "0";      // 0 菜品同行打印  1 菜品另起一行打印  2 菜品另起两行打印  3 菜品另起三行打印
            public bool showPrintCount = false;       // 显示菜品打印标识数量
            public string selRemarkFont = "0";        // 菜品备注字体
            public bool showOrderCodeBigger = false;  // 账单号字体增大
            public bool showConsumptionTotal = false; // 显示消费总计
            public bool showYuanJia = false;          // 显示账单菜品原价
            public bool showCanBie = false;           // 显示账单餐别
            public bool showZheHouJia = false;        // 显示账单菜品折后价
            public bool showRelatedMemberInfo = false;// 显示会员相关信息
            public bool showDishTypeName = false;     // 显示菜品类别名称
            public string selWMTitleFont = "0";       // 外卖单标题字体大
            public bool showYHQType = true;           // 显示优惠券类型
            public bool showZuoFaAddPrice = false;    // 显示做法加价
            public bool showCallNumberCode = false;   // 显示叫号码
            public bool showHYNameJM = false;      // 显示会员姓名加密
            public bool showJieSuanTime = false;      // 显示结算时间
            public bool showConsumptionTotalAddZSMoney = false; // 显示消费总计包含赠送
            public bool showServiceFee = false;     // 显示服务费
        }
        /// <summary>
        /// Assigned by init during construction, either from deserialized text or by initParam; the
        /// helper methods read it directly without re-checking.
        /// </summary>
        protected Param param;
        /// <summary>
        /// Captured once from DataManager.usingSqlServer when the object is created and handed to
        /// GetWelcome.QueryWelCome for every random greeting draw.
        /// </summary>
        private bool useSqlServer = DataManager.usingSqlServer;
        /// <summary>
        /// 已抽取的欢迎语
        /// </summary>
        private List<string> list = new List<string>();

        /// <summary>
        /// Any paper type other than 八十毫米 yields the 58 mm subclass; the command is handed on to
        /// the subclass constructor and through it to DanJu.
        /// </summary>
        public static JieZhangDan getJieZhangDan(IDbCommand cmd, E_PaperType type)
        {
            if (type == E_PaperType.八十毫米)
                return new JieZhangDan80(cmd);
            else
                return new JieZhangDan58(cmd);
        }

        /// <summary>
        /// Same width selection as the overload above, for receipts built without a command.
        /// </summary>
        public static JieZhangDan getJieZhangDan(E_PaperType type)
        {
            if (type == E_PaperType.八十毫米)
                return new JieZhangDan80();
            else
                return new JieZhangDan58();
        }

        /// <summary>
        /// Both constructors end in init, so param is in place before any other member of the
        /// object is used.
        /// </summary>
        public JieZhangDan()
        {
            init();
        }
        public JieZhangDan(IDbCommand cmd) : base(cmd)
        {
            init();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// a'b becomes a''b. Null is returned as null, which string concatenation then inserts as
        /// nothing.
        /// </summary>
        private static string escapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 是否显示 口位，做法，忌口
        /// </summary>
        /// <returns></returns>
        protected override bool isHandleDishData()
        {
            // True only when param exists and showIntroductionOfDishes is set; writeTuiCaiInfo and
            // writeZengSongInfo use it to decide whether a dish's Memo gets its own line.
            return !object.Equals(null, param) && !object.Equals(null, param.showIntroductionOfDishes) && param.showIntroductionOfDishes;
        }
        /// <summary>
        /// 打印结账单的份数
        /// </summary>
        /// <param name="printText">打印文本</param>
        /// <param name="isBuDa">是否是补打 true补打 flase：不是</param>
        /// <returns></returns>
        protected string printDanJuNum(string printText, bool isBuDa)
        {
            // num starts at 1 and is reset to 1 for a reprint, or when JieZhangDanNum is not an
            // integer, because a failed TryParse leaves it at 0. A config of "3" returns the text
            // three times back to back, while "0" or a negative number returns an empty string
            // because the loop never runs.
            int num = 1;
            // 如果是补打结账单，则只打印一份；
            if (isBuDa || !Int32.TryParse(Common.getSystemConfig("JieZhangDanNum", "1"), out num))
                num = 1;
            string printTextNum = "";
            for (int i = 0; i < num; i++)
            {
                printTextNum = printTextNum + printText;
            }
            return printTextNum;
        }

        /// <summary>
        /// Implemented per paper width; the flags are passed straight through to the concrete
        /// layout.
        /// </summary>
        public abstract string generate(string orderid, bool isOpenQianXiang, bool isWeiXin, bool isWaiMai, bool isBuDa);

        /// <summary>
        /// Appends one entry for each dish whose DishTuiCaiNum is above zero. It reads DishName and
        /// UnitName from each dictionary, plus DishPrice on 80 mm paper, and Decimal.Parse throws
        /// if a quantity or price is not numeric. A separator line follows only when at least one
        /// dish was printed, so an order with no returns adds nothing.
        /// </summary>
        public void writeTuiCaiInfo(List<Dictionary<string, object>> orderZhuoTaiDishList, StringBuilder jieZhangDanText)
        {
            bool isHasTuiCai = false;
            for (int i = 0; i < orderZhuoTaiDishList.Count; i++)
            {
                var drDish = orderZhuoTaiDishList[i];
                if (Decimal.Parse(drDish["DishTuiCaiNum"].ToString()) <= 0)
                    continue;
                isHasTuiCai = true;
                // 58 mm rows use a 16-wide name column, then a quantity-and-unit column, then the
                // 退菜 label right-aligned in a width of 7.
                if (paperType == E_PaperType.五十八毫米)
                {
                    // The quantity column is 9 wide when DanJu.isAiBaoPrinter is set and 6 wide
                    // otherwise.
                    int xishu = 9;
                    if (!DanJu.isAiBaoPrinter) xishu = 6;
                    // A name measuring more than 16 goes on a line of its own. The quantity row is
                    // then padded with 16 blanks, so the quantity and label stay in the same
                    // columns as the rows for short names.
                    if (getStrLength(drDish["DishName"].ToString(), 1) <= 16)
                    {
                        jieZhangDanText.Append(getPrintLine(fixStringLength(drDish["DishName"].ToString(), 16) +
                                           fixStringLength(Common.decimalFormatter(Decimal.Parse(drDish["DishTuiCaiNum"].ToString())) + drDish["UnitName"].ToString(), xishu) +
                                           fixLeftStringLength("退菜", 7)));
                    }
                    else
                    {
                        jieZhangDanText.Append(getPrintLine(drDish["DishName"].ToString()));
                        jieZhangDanText.Append(getPrintLine(fixStringLength("", 16) +
                                       fixStringLength(Common.decimalFormatter(Decimal.Parse(drDish["DishTuiCaiNum"].ToString())) + drDish["UnitName"].ToString(), xishu) +
                                       fixLeftStringLength("退菜", 7)));
                    }
                    // The Memo key is optional in the dictionary; a blank or whitespace-only memo
                    // prints nothing.
                    if (isHandleDishData() && drDish.ContainsKey("Memo") && !string.IsNullOrEmpty(drDish["Memo"].ToString().Trim()))
                        jieZhangDanText.Append(getPrintLine(drDish["Memo"].ToString().Trim()));
                }
                else
                {
                    // 80 mm rows put the name in 20, quantity plus unit in 8 and the unit price in
                    // 8, then the label, all printed in the font from param.selDishFont.
                    jieZhangDanText.Append(getPrintLine(fixStringLength(drDish["DishName"].ToString(), 20) +
                                        fixStringLength(Common.decimalFormatter(Decimal.Parse(drDish["DishTuiCaiNum"].ToString())) + drDish["UnitName"].ToString(), 8) +
                                        fixStringLength(Common.decimalFormatter(Decimal.Parse(drDish["DishPrice"].ToString())) ?? "", 8) +
                                        "退菜", 0, Int32.Parse(param.selDishFont)));
                    if (isHandleDishData() && drDish.ContainsKey("Memo") && !string.IsNullOrEmpty(drDish["Memo"].ToString().Trim()))
                        jieZhangDanText.Append(getPrintLine(drDish["Memo"].ToString().Trim()));
                }
            }
            if (isHasTuiCai)
            {
                jieZhangDanText.Append(printSeparatedLine());
            }
        }



        /// <summary>
        /// Follows the same layout rules as writeTuiCaiInfo but is driven by DishZengSongNum, and
        /// it also returns the money value of the gifts. For two dishes gifted as 2 × 15 and 1 × 8,
        /// it prints both rows, a total of 38 and a separator, and returns 38. With no gifts it
        /// appends nothing and returns 0.
        /// </summary>
        public decimal writeZengSongInfo(List<Dictionary<string, object>> orderZhuoTaiDishList, StringBuilder jieZhangDanText)
        {
            bool isHasZengSong = false;
            decimal zengSongMoneyCount = 0;
            for (int i = 0; i < orderZhuoTaiDishList.Count; i++)
            {
                var drDish = orderZhuoTaiDishList[i];
                if (Decimal.Parse(drDish["DishZengSongNum"].ToString()) <= 0)
                    continue;
                isHasZengSong = true;
                if (paperType == E_PaperType.五十八毫米)
                {
                    int xishu = 9;
                    if (!DanJu.isAiBaoPrinter) xishu = 6;
                    if (getStrLength(drDish["DishName"].ToString(), 1) <= 16)
                    {
                        jieZhangDanText.Append(getPrintLine(fixStringLength(drDish["DishName"].ToString(), 16) +
                                           fixStringLength(Common.decimalFormatter(Decimal.Parse(drDish["DishZengSongNum"].ToString())) + drDish["UnitName"].ToString(), xishu) +
                                           fixLeftStringLength("赠送", 7)));
                    }
                    else
                    {
                        jieZhangDanText.Append(getPrintLine(drDish["DishName"].ToString()));
                        jieZhangDanText.Append(getPrintLine(fixStringLength("", 16) +
                                       fixStringLength(Common.decimalFormatter(Decimal.Parse(drDish["DishZengSongNum"].ToString())) + drDish["UnitName"].ToString(), xishu) +
                                       fixLeftStringLength("赠送", 7)));
                    }
                    if (isHandleDishData() && drDish.ContainsKey("Memo") && !string.IsNullOrEmpty(drDish["Memo"].ToString().Trim()))
                        jieZhangDanText.Append(getPrintLine(drDish["Memo"].ToString().Trim()));
                }
                else
                {
                    jieZhangDanText.Append(getPrintLine(fixStringLength(drDish["DishName"].ToString(), 20) +
                                        fixStringLength(Common.decimalFormatter(Decimal.Parse(drDish["DishZengSongNum"].ToString())) + drDish["UnitName"].ToString(), 8) +
                                        fixStringLength(Common.decimalFormatter(Decimal.Parse(drDish["DishPrice"].ToString())) ?? "", 8) +
                                        "赠送", 0, Int32.Parse(param.selDishFont)));
                    if (isHandleDishData() && drDish.ContainsKey("Memo") && !string.IsNullOrEmpty(drDish["Memo"].ToString().Trim()))
                        jieZhangDanText.Append(getPrintLine(drDish["Memo"].ToString().Trim()));
                }
                // The value is gifted quantity times the dish's listed unit price, summed the same
                // way for both paper widths.
                zengSongMoneyCount += (Decimal.Parse(drDish["DishZengSongNum"].ToString()) * Decimal.Parse(drDish["DishPrice"].ToString()));
            }
            if (isHasZengSong)
            {
                // The total line uses alignment 2 and font 1, with the amount right-aligned in a
                // 10-wide field.
                jieZhangDanText.Append(getPrintLine("赠送合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(zengSongMoneyCount), 10), 2, 1));
                jieZhangDanText.Append(printSeparatedLine());
            }
            return zengSongMoneyCount;
        }


        /// <summary>
        /// Prints one greeting block. The paramGreet key chooses which alignment and font pair of
        /// param to use: "Greeting" and "Greeting2" select the first two pairs, and every other
        /// value falls to the third. Convert.ToInt32 throws if those strings are not numeric.
        /// </summary>
        protected void writeGreeting(StringBuilder jieZhangDanText, string paramGreet, bool paramisprintgreeting, string welcome)
        {
            // A true flag prints unconditionally; a false flag falls back to the IfPrintGreeting
            // config being "1".
            bool isPrintGreeting = paramisprintgreeting ? paramisprintgreeting : Common.getSystemConfig("IfPrintGreeting", "0").Equals("1");
            if (isPrintGreeting)
            {
                string Greeting = welcome;

                //欢迎词 默认是 左对齐
                int format = 0;
                int fontSize = 1;
                if (paramGreet.Equals("Greeting"))
                {
                    format = object.Equals(param.ShowWelcomeAlign1, null) ? 0 : Convert.ToInt32(param.ShowWelcomeAlign1);
                    fontSize = object.Equals(param.ShowWelcomeFont1, null) ? 0 : Convert.ToInt32(param.ShowWelcomeFont1);
                }
                else if (paramGreet.Equals("Greeting2"))
                {
                    format = object.Equals(param.ShowWelcomeAlign2, null) ? 0 : Convert.ToInt32(param.ShowWelcomeAlign2);
                    fontSize = object.Equals(param.ShowWelcomeFont2, null) ? 0 : Convert.ToInt32(param.ShowWelcomeFont2);
                }
                else//Greeting3
                {
                    format = object.Equals(param.ShowWelcomeAlign3, null) ? 0 : Convert.ToInt32(param.ShowWelcomeAlign3);
                    fontSize = object.Equals(param.ShowWelcomeFont3, null) ? 0 : Convert.ToInt32(param.ShowWelcomeFont3);
                }

                // An empty or null greeting prints nothing at all, not even the leading blank
                // line.
                if (!string.IsNullOrEmpty(Greeting))
                {
                    jieZhangDanText.Append(printBlank());
                    // '^' separates lines, so "A^B" prints A and B on two lines with the same
                    // format and font.
                    var multipleGreeting = Greeting.Split('^');
                    for (int j = 0; j < multipleGreeting.Count(); j++)
                    {
                        jieZhangDanText.Append(getPrintLine(multipleGreeting[j], format, fontSize));
                    }
                }
            }
        }

        /// <summary>
        /// Writes the title according to the titleShowMode of the param argument, not the field.
        /// "0" prints the header. "1" prints the trimmed store name instead of the header, unless
        /// that name is empty. "2" prints the store name when present and then the header. Any
        /// other mode appends nothing.
        /// </summary>
        protected void setTitle(StringBuilder jieZhangDanText, string header, Param param)
        {
            switch (param.titleShowMode)
            {
                case "0":
                    jieZhangDanText.Append(getPrintLine(header, 1, Convert.ToInt32(param.titleFont)));
                    break;
                case "1":
                    string preMoPrintTitle = Common.getStoreName().Trim();
                    if (!string.IsNullOrEmpty(preMoPrintTitle))
                        jieZhangDanText.Append(getPrintLine(preMoPrintTitle, 1, Convert.ToInt32(param.titleFont)));
                    else
                        jieZhangDanText.Append(getPrintLine(header, 1, Convert.ToInt32(param.titleFont)));
                    break;
                case "2":
                    string preMoPrintTitle1 = Common.getStoreName().Trim();
                    if (!string.IsNullOrEmpty(preMoPrintTitle1))
                        jieZhangDanText.Append(getPrintLine(preMoPrintTitle1, 1, Convert.ToInt32(param.titleFont)));
                    jieZhangDanText.Append(getPrintLine(header, 1, Convert.ToInt32(param.titleFont)));
                    break;
            }
        }

        /// <summary>
        /// This empty default makes init fall back to initParam; a subclass returns its stored
        /// option text here to have it deserialized instead.
        /// </summary>
        protected virtual string getDanJuParam()
        {
            return "";
        }


        /// <summary>
        /// Runs from both constructors. Every failure while deserializing is caught and replaced by
        /// initParam, so a malformed option string still leaves a usable param.
        /// </summary>
        protected void init()
        {
            var danJuParam = getDanJuParam();
            if (!String.IsNullOrEmpty(danJuParam))
            {
                JavaScriptSerializer javaScriptSerializer = new JavaScriptSerializer();
                try
                {
                    // The stored text uses '^' in place of double quotes, so ^showLogo^:true
                    // becomes "showLogo":true before parsing.
                    this.param = (Param)javaScriptSerializer.Deserialize(danJuParam.Replace('^', '"'), typeof(Param));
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
        /// Replaces param with fresh defaults and then overwrites selected options from system
        /// config. Because it is public, calling it after construction discards any options that
        /// init deserialized.
        /// </summary>
        public void initParam()
        {
            param = new Param();
            // 记账单
            switch (Common.getSystemConfig("DanJuTitleMode", "0"))
            {
                case "1":
                    param.titleShowMode = "2";
                    break;
                case "2":
                    param.titleShowMode = "1";
                    break;
                default:
                    param.titleShowMode = "0";
                    break;

            }
            // Each option is true only when its config value is exactly "1"; the second argument
            // is the value used when the key is unset.
            param.showStatisticsType = Common.getSystemConfig("IsPrintStatisticsInfoForJieZhangDan", "1") == "1";
            param.showTaoCanDish = Common.getSystemConfig("IsPrintPackageDishForZhangDan", "1") == "1";
            param.showFanPaidInfo = Common.getSystemConfig("IsPrintFanJieSuanForJieZhangDan", "1") == "1";
            param.showTuiCai = Common.getSystemConfig("IfShowTuiCaiForDanJu", "1") == "1";
            param.showWelcome = Common.getSystemConfig("IfPrintGreeting", "0") == "1";
            param.showQrcode = Common.getSystemConfig("IfPrintTDCode", "0") == "1";
            param.showHuiYuanJia = Common.getSystemConfig("IsShowPriceForZheKou", "0") == "1";
            param.showZuoFa = true;
            param.showKouWei = Common.getSystemConfig("IfShowKouWeiOnDanJu", "1") == "1";
            param.showIntroductionOfDishes = Common.getSystemConfig("IsShowIntroductionOfDishes", "0") == "1";
        }



        /// <summary>
        /// Prints every enabled greeting slot whose configured position equals welposition, in slot
        /// order one, two, three. Null positions are first written back into param as "2". A slot's
        /// text comes either from a random draw or from its config key. At position "0", each
        /// printed slot is followed by an extra blank line.
        /// </summary>
        protected void SetPositionWelcome(StringBuilder jieZhangDanText, string welposition)
        {
            param.welposition1 = param.welposition1 == null ? "2" : param.welposition1;
            param.welposition2 = param.welposition2 == null ? "2" : param.welposition2; ;
            param.welposition3 = param.welposition3 == null ? "2" : param.welposition3; ;

            //第一条
            if (param.showWelcome)
            {
                if (param.welposition1.Equals(welposition))// "0"
                {
                    string welcome1 = string.Empty;
                    if (param.showRandomWelcome)
                    {
                        // The UIDs drawn so far by this object are passed in and the new UID is
                        // appended. The same list therefore carries over to later slots and to
                        // later calls on the same instance. A null row leaves the text empty,
                        // which writeGreeting then skips.
                        DataRow dr = GetWelcome.QueryWelCome(useSqlServer, list);
                        if (dr != null)
                        {
                            if (dr["UID"] != null) list.Add(dr["UID"].ToString());
                            welcome1 = dr["Welcome"] == null ? string.Empty : dr["Welcome"].ToString();
                        }
                    }
                    else
                    {
                        // Without random selection the slot reads its own fixed config key, here
                        // Greeting.
                        welcome1 = Common.getSystemConfig("Greeting", "");
                    }
                    writeGreeting(jieZhangDanText, "Greeting", param.showWelcome, welcome1);
                    // Only position "0" adds this trailing blank; at every position writeGreeting
                    // has already put a blank before any non-empty text.
                    if (welposition.Equals("0"))
                        jieZhangDanText.Append(printBlank());
                }
            }
            //第二条
            if (param.showWelcome2)
            {
                if (param.welposition2.Equals(welposition))
                {
                    string welcome2 = string.Empty;
                    if (param.showRandomWelcome2)
                    {
                        DataRow dr = GetWelcome.QueryWelCome(useSqlServer, list);
                        if (dr != null)
                        {
                            if (dr["UID"] != null) list.Add(dr["UID"].ToString());
                            welcome2 = dr["Welcome"] == null ? string.Empty : dr["Welcome"].ToString();
                        }
                    }
                    else
                    {
                        welcome2 = Common.getSystemConfig("Greeting2", "");
                    }
                    writeGreeting(jieZhangDanText, "Greeting2", param.showWelcome2, welcome2);
                    if (welposition.Equals("0"))
                        jieZhangDanText.Append(printBlank());
                }

            }

            //第三条
            if (param.showWelcome3)
            {
                if (param.welposition3.Equals(welposition))
                {
                    string welcome3 = string.Empty;
                    if (param.showRandomWelcome3)
                    {
                        DataRow dr = GetWelcome.QueryWelCome(useSqlServer, list);
                        if (dr != null)
                        {
                            if (dr["UID"] != null) list.Add(dr["UID"].ToString());
                            welcome3 = dr["Welcome"] == null ? string.Empty : dr["Welcome"].ToString();
                        }
                    }
                    else
                    {
                        welcome3 = Common.getSystemConfig("Greeting3", "");
                    }
                    writeGreeting(jieZhangDanText, "Greeting3", param.showWelcome3, welcome3);
                    if (welposition.Equals("0"))
                        jieZhangDanText.Append(printBlank());
                }
            }
        }





        /// <summary>
        /// 取得单项折扣
        /// </summary>
        /// <param name="orderid"></param>
        /// <param name="printType"></param>
        /// <returns></returns>
        protected List<string> DanXiangZheKou(string orderid, int printType)
        {
            List<string> strs = new List<string>();
            //单菜折扣
            string sql1 = "select * from (select DishName,ZheKouParam,IFNULL(DishZheKouMoney,0) as DishZheKouMoney,AddTime from HisOrderZhuoTaiDish with(nolock) "
                        + " where OrderID='" + escapeSqlValue(orderid)
                        + "' and ZheKouParam<100 "
                        + " UNION "
                        + " select DishName,ZheKouParam,IFNULL(DishZheKouMoney,0) as DishZheKouMoney,AddTime from HisOrderZhuoTaiDish with(nolock) "
                        + " where OrderID='" + escapeSqlValue(orderid)
                        + "' and ZheKouParam<100 ) as t Order By t.AddTime asc ";
            DataTable dt1 = this.executeQuery(sql1);

            if (dt1.Rows.Count > 0)
            {
                decimal zeDiscountMoney = 0;
                string prnMsg1 = string.Empty;
                prnMsg1 += printSeparatedLine();
                prnMsg1 += getPrintLine("单品折扣:", 0, 0);
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    zeDiscountMoney += Decimal.Parse(dt1.Rows[i]["DishZheKouMoney"].ToString());
                    // Each row prints as the name, the percentage taken off, and the negated
                    // money. For ZheKouParam 85 and DishZheKouMoney 12, it shows (-15%) and the
                    // formatted value of -12.
                    prnMsg1 += getPrintLine(dt1.Rows[i]["DishName"].ToString() + "(-"
                        + Common.decimalFormatter(100 - Decimal.Parse(dt1.Rows[i]["ZheKouParam"].ToString())) + "%):"
                        + fixLeftStringLength(Common.decimalMoneyFormatter(-Decimal.Parse(dt1.Rows[i]["DishZheKouMoney"].ToString())), 10), 2, 0);
                }
                // The total is accumulated from DishZheKouMoney, which the query already maps from
                // NULL to 0, and is printed negated with font argument 1.
                prnMsg1 += getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(-zeDiscountMoney), 10), 2, 1);
                strs.Add(prnMsg1);
                strs.Add(zeDiscountMoney.ToString());
            }
            return strs;
        }

        // 记账单有优惠券发票领取凭证
        protected void JieZhangDanAutoPrintFaPiaoVouchers(StringBuilder jieZhangDanText, string orderid)
        {
            if (Common.getSystemConfig("IsStartGettingVouchers", "0") != "1")
                return;

            string sqlOrderInfo = "select HisOrderInfo.*,SysGroupUser.TrueName from HisOrderInfo "
                                + " inner join SysGroupUser on SysGroupUser.UID=HisOrderInfo.JieSuanUserID "
                                + " where HisOrderInfo.UID='" + escapeSqlValue(orderid) + "'";
            DataTable dtOrderInfo = this.executeQuery(sqlOrderInfo);
            if (!(dtOrderInfo.Rows.Count > 0))
                return;
            DataRow drOrderInfo = dtOrderInfo.Rows[0];
            // A recorded FaPiaoMoney above zero is used as is; otherwise the amount comes from
            // valid settlement rows on accounts flagged IfShiShou.
            decimal FaPiaoMoney = Decimal.Parse(drOrderInfo["FaPiaoMoney"].ToString());
            if (FaPiaoMoney <= 0)
            {
                // 获取现金发票总额
                string sqlOrderJieSuan = "SELECT HisOrderJieSuan.*,BaseCaiWuKeMu.IfShiShou FROM HisOrderJieSuan INNER JOIN BaseCaiWuKeMu ON HisOrderJieSuan.CWKMID = BaseCaiWuKeMu.UID where HisOrderJieSuan.OrderID='"
                                              + escapeSqlValue(drOrderInfo["UID"].ToString()) + "' and HisOrderJieSuan.IsValid=1 and BaseCaiWuKeMu.IfShiShou=1";
                DataTable dtOrderJieSuan = this.executeQuery(sqlOrderJieSuan);
                if (!(dtOrderJieSuan.Rows.Count > 0))
                    return;
                // Rows of 100 and 50 give 150. Compute returns DBNull when every ShiShouMoney is
                // null; FaPiaoMoney then keeps its non-positive value and the next check returns.
                object objCashMoney = dtOrderJieSuan.Compute("sum(ShiShouMoney)", "");
                if (!Equals(objCashMoney, DBNull.Value))
                    FaPiaoMoney = Convert.ToDecimal(objCashMoney);
                if (FaPiaoMoney <= 0)
                    return;
            }
            // 获取台号
            string sqlZhuoTai = "select * from HisOrderZhuoTai where OrderID='" + escapeSqlValue(drOrderInfo["UID"].ToString()) + "'";
            DataTable dtZhuoTai = this.executeQuery(sqlZhuoTai);
            if (!(dtZhuoTai.Rows.Count > 0))
                return;

            string canBieName = ""; // 餐別名称
            // The meal period is derived from the order's AddTime; when no period matches, the 餐别
            // line prints with an empty name.
            var curBetirmeCanbieObj = QianTai.getCurrentCanBieByTime(Convert.ToDateTime(drOrderInfo["AddTime"]));
            if (!object.Equals(curBetirmeCanbieObj, null))
                canBieName = curBetirmeCanbieObj["CBName"].ToString();

            // 门店名称
            string storeName = Common.getStoreName().Trim();
            // 操作员名称
            var user = Common.getCurrentUser();

            string faPiaoVouchersSuffixes = Common.getSystemConfig("FaPiaoVouchersSuffixes", "");
            // 打印发票领取凭证
            jieZhangDanText.Append(printBlank());
            if (!string.IsNullOrEmpty(storeName))
                jieZhangDanText.Append(getPrintLine(storeName, 1, 3));
            jieZhangDanText.Append(getPrintLine("发票领取凭证", 1, 3));
            jieZhangDanText.Append(printBlank());
            // Only the first table row found for the order is shown.
            jieZhangDanText.Append(getPrintLine("台号:" + dtZhuoTai.Rows[0]["ZhuoTaiName"].ToString(), 0, 0));
            jieZhangDanText.Append(getPrintLine("人数:" + drOrderInfo["TotalPeopleNum"].ToString(), 0, 0));
            jieZhangDanText.Append(getPrintLine("餐别:" + canBieName, 0, 0));
            jieZhangDanText.Append(getPrintLine("发票金额:" + Common.decimalMoneyFormatter(FaPiaoMoney), 0, 0));
            jieZhangDanText.Append(getPrintLine("收银员:" + drOrderInfo["TrueName"].ToString(), 0, 0));
            jieZhangDanText.Append(getPrintLine("结账单号:" + drOrderInfo["OrderCode"].ToString(), 0, 0));
            jieZhangDanText.Append(printSeparatedLine());
            jieZhangDanText.Append(getPrintLine("请持本小票到前台领取发票!", 0, 0));
            jieZhangDanText.Append(getPrintLine("打印时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 0, 0));
            // With no current user, the printer-name line is left empty after its label.
            jieZhangDanText.Append(getPrintLine("打印人:" + (Equals(user, null) ? "" : user["TrueName"].ToString()), 0, 0));
            jieZhangDanText.Append(printSeparatedLine());
            // FaPiaoVouchersSuffixes is free text printed at the foot of the slip, and is empty
            // when unset.
            jieZhangDanText.Append(getPrintLine(faPiaoVouchersSuffixes, 0, 0));
            jieZhangDanText.Append(printBlank());
            jieZhangDanText.Append(printCutPage());
        }


        // 判断是否需要加密
        protected string HYCardIsEncrypt(string cardno)
        {
            if (param.showHYInfoCardJM == true)//如果加密的话
            {
                string template1 = "";
                if (cardno.Length >= 0 && cardno.Length <= 2)
                {
                    for (int i = 0; i < cardno.Length; i++)
                    {
                        template1 += "*";
                    }
                    return template1;
                }
                else if (cardno.Length > 2 && cardno.Length <= 5)
                {
                    for (int i = 0; i < cardno.Length - 2; i++)
                    {
                        template1 += "*";
                    }
                    return cardno.Substring(0, 1) + template1 + cardno.Substring(cardno.Length - 1, 1);
                }
                else
                {
                    for (int i = 0; i < cardno.Length - 4; i++)
                    {
                        template1 += "*";
                    }
                    return cardno.Substring(0, 1) + cardno.Substring(1, 1) + template1 + cardno.Substring(cardno.Length - 2, 1) + cardno.Substring(cardno.Length - 1, 1);
                }
            }
            else
                return cardno;

        }

        /// <summary>
        /// Returns the CBName of the meal period for a timestamp. Replacing 'T' with a space lets
        /// an ISO-style value with a T separator parse. An empty input, or a time with no matching
        /// period, yields an empty name, while an unparseable time makes DateTime.Parse throw.
        /// </summary>
        protected string GetCanBieByAddTime(string time)
        {
            string canbiename = "";
            if (!string.IsNullOrEmpty(time))
            {
                var curBetirmeCanbieObj = QianTai.getCurrentCanBieByTime(DateTime.Parse(time.Replace("T", " ")));
                if (!object.Equals(curBetirmeCanbieObj, null))
                    canbiename = curBetirmeCanbieObj["CBName"].ToString();
            }
            return canbiename;
        }

        //记账单显示再惠优惠参数
        protected void GetZaiHuiDiscountForJieZhangDan(StringBuilder jieZhangDanText, string orderId, decimal orderYuanShiMoney)
        {
            // Runs only when one of the ZaiHuiUtil version flags is set; the old version matches
            // two account names and the new one three. A separator and heading are then always
            // printed, followed by the amounts. Any exception is logged, which can leave the block
            // half written.
            try
            {
                if (ZaiHuiUtil.IsUseZaiHuiOldVersion || ZaiHuiUtil.IsUseZaiHuiNewVersion)
                {
                    string sql = "";
                    if (ZaiHuiUtil.IsUseZaiHuiOldVersion)
                        sql = " select * from HisOrderJieSuan where IsValid = 1 and( CWKMName = '再惠会员消费' or CWKMName = '再惠小程序') and OrderID = '" + escapeSqlValue(orderId) + "'  order by AddTime asc ";
                    else
                        sql = " select * from HisOrderJieSuan where IsValid = 1 and( CWKMName = '再惠积分消费' or CWKMName = '再惠储值消费'or CWKMName = '再惠优惠') and OrderID = '" + escapeSqlValue(orderId) + "'  order by AddTime asc ";


                    var dt = executeQuery(sql);
                    decimal joinPrice = 0;
                    jieZhangDanText.Append(printSeparatedLine());
                    jieZhangDanText.Append(getPrintLine("参与优惠情况:", 0, 0));
                    // With no matching settlement row, 0 is shown as the participating amount and
                    // the whole orderYuanShiMoney as the non-participating amount.
                    if (dt.Rows.Count <= 0)
                    {
                        jieZhangDanText.Append(getPrintLine("参与优惠金额:" + fixLeftStringLength(Common.decimalMoneyFormatter(joinPrice), 10), 2, 0));
                        jieZhangDanText.Append(getPrintLine("不参与优惠金额:" + fixLeftStringLength(Common.decimalMoneyFormatter(orderYuanShiMoney), 10), 2, 0));
                    }
                    else
                    {
                        // Only the first row by AddTime is consulted. "80;20;70" prints 80, 20 and
                        // 70 as member price; "80;20" prints the first two; an empty part prints
                        // 0. A non-empty Memo1 without ';' splits into one part and falls to the
                        // default lines below.
                        var memo1 = dt.Rows[0]["Memo1"].ToString();
                        string[] memos = memo1.Split(';');

                        if (!string.IsNullOrEmpty(memo1) && memos.Count() >= 3)
                        {
                            jieZhangDanText.Append(getPrintLine("参与优惠金额:" + fixLeftStringLength(string.IsNullOrEmpty(memos[0]) ?
                                                                Common.decimalMoneyFormatter(joinPrice) : Common.decimalMoneyFormatter(Convert.ToDecimal(memos[0])), 10), 2, 0));
                            jieZhangDanText.Append(getPrintLine("不参与优惠金额:" + fixLeftStringLength(string.IsNullOrEmpty(memos[1]) ?
                                                               Common.decimalMoneyFormatter(joinPrice) : Common.decimalMoneyFormatter(Convert.ToDecimal(memos[1])), 10), 2, 0));
                            jieZhangDanText.Append(getPrintLine("会员价:" + fixLeftStringLength(string.IsNullOrEmpty(memos[2]) ?
                                                                Common.decimalMoneyFormatter(joinPrice) : Common.decimalMoneyFormatter(Convert.ToDecimal(memos[2])), 10), 2, 0));
                        }
                        else if (!string.IsNullOrEmpty(memo1) && memos.Count() >= 2)
                        {
                            jieZhangDanText.Append(getPrintLine("参与优惠金额:" + fixLeftStringLength(string.IsNullOrEmpty(memos[0]) ?
                                                                Common.decimalMoneyFormatter(joinPrice) : Common.decimalMoneyFormatter(Convert.ToDecimal(memos[0])), 10), 2, 0));
                            jieZhangDanText.Append(getPrintLine("不参与优惠金额:" + fixLeftStringLength(string.IsNullOrEmpty(memos[1]) ?
                                                               Common.decimalMoneyFormatter(joinPrice) : Common.decimalMoneyFormatter(Convert.ToDecimal(memos[1])), 10), 2, 0));
                        }
                        else
                        {
                            jieZhangDanText.Append(getPrintLine("参与优惠金额:" + fixLeftStringLength(Common.decimalMoneyFormatter(joinPrice), 10), 2, 0));
                            jieZhangDanText.Append(getPrintLine("不参与优惠金额:" + fixLeftStringLength(Common.decimalMoneyFormatter(orderYuanShiMoney), 10), 2, 0));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged with the order id and not rethrown, so the receipt keeps
                // whatever lines were already appended.
                Log.WriteLog("记账单参与优惠金额 GetZaiHuiDiscountForJieZhangDan orderId=" + orderId + ",错误原因:" + e.ToString());
            }
        }

        /// <summary>
        /// Rewrites DishVIPPrice in place on each dish and returns the same list; if the template
        /// UID is not found, the list comes back unchanged. Details are keyed by XXID. A detail of
        /// XXType "0" for the DishID gives either Parameters percent of DishPrice (when
        /// IsRefParameters is set) or the fixed DiscountPrice. Otherwise a dish-type detail of
        /// XXType "3" supplies the percentage, and failing that the template's own Parameters.
        /// Dishes with no detail for their DishID keep their existing value, written back as a
        /// string.
        /// </summary>
        protected List<Dictionary<string, object>> calDishVipPrice(string zkID, List<Dictionary<string, object>> orderDishesList)
        {
            string templatezk = "SELECT * FROM BaseZheKouTemplate WHERE UID='" + escapeSqlValue(zkID) + "'";
            DataTable dttemplatezk = executeQuery(templatezk);
            DataRow drtemplatezk;
            if (dttemplatezk.Rows.Count > 0)
            {
                drtemplatezk = dttemplatezk.Rows[0];
            }
            else return orderDishesList;

            //获取折扣模板详情
            string detailZk = "SELECT * FROM BaseZheKouDetail WHERE TemplateID='" + escapeSqlValue(drtemplatezk["UID"].ToString()) + "'";
            DataTable dtdetailZk = executeQuery(detailZk);
            Dictionary<string, DataRow> dictionaryZk = new Dictionary<string, DataRow>();
            if (dtdetailZk.Rows.Count > 0)
            {
                for (int i = 0; i < dtdetailZk.Rows.Count; i++)
                {
                    dictionaryZk.Add(dtdetailZk.Rows[i]["XXID"].ToString(), dtdetailZk.Rows[i]);
                }
            }

            for (int i = 0; i < orderDishesList.Count; i++)
            {
                Dictionary<string, object> drDish = orderDishesList[i];

                decimal vipPrice = Convert.ToDecimal(drDish["DishVIPPrice"].ToString());
                if (dictionaryZk.ContainsKey(drDish["DishID"].ToString()))
                {
                    DataRow drDishZk = dictionaryZk[drDish["DishID"].ToString()];
                    if (!object.Equals(drDishZk, null) && drDishZk["XXType"].ToString().Equals("0"))
                    {
                        if (Convert.ToBoolean(drDishZk["IsRefParameters"]))
                        {
                            // A percentage of the listed price: Parameters 80 on a DishPrice of 50
                            // gives 40.
                            vipPrice = Convert.ToDecimal(drDishZk["Parameters"].ToString()) * Convert.ToDecimal(drDish["DishPrice"].ToString()) / 100;
                        }
                        else
                        {
                            vipPrice = Convert.ToDecimal(drDishZk["DiscountPrice"].ToString());
                        }
                    }
                    else
                    {
                        drDishZk = dictionaryZk[drDish["DishTypeID"].ToString()];
                        if (!object.Equals(drDishZk, null) && drDishZk["XXType"].ToString().Equals("3"))
                        {
                            vipPrice = Convert.ToDecimal(drDishZk["Parameters"].ToString()) * Convert.ToDecimal(drDish["DishPrice"].ToString()) / 100;
                        }
                        else
                        {
                            vipPrice = Convert.ToDecimal(drtemplatezk["Parameters"].ToString()) * Convert.ToDecimal(drDish["DishPrice"].ToString()) / 100;
                        }
                    }
                }
                drDish["DishVIPPrice"] = vipPrice.ToString();
            }
            return orderDishesList;
        }



        /// <summary>
        /// Sums the child dishes whose ParentID equals the given dish's UID, each as DishPrice ×
        /// DishNum × the absolute parent DishNum. A child priced at 5 with quantity 2, under a
        /// parent of quantity -3, contributes 30, so a negative parent quantity still adds a
        /// positive amount. No children gives 0.
        /// </summary>
        protected decimal getPeiCaiMoneyForDuiZhangDan(Dictionary<string, object> drPeiCai)
        {
            string sql = "SELECT * FROM HisOrderZhuoTaiDish WHERE IFNULL(ParentID,'') = '" + escapeSqlValue(drPeiCai["UID"].ToString()) + "'";
            DataTable dt = executeQuery(sql);
            decimal sum = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                sum += Convert.ToDecimal(dr["DishPrice"]) * Convert.ToDecimal(dr["DishNum"].ToString()) * Math.Abs(Convert.ToDecimal(drPeiCai["DishNum"].ToString()));
            }
            return sum;
        }

        /// <summary>
        /// When showServiceFee is false, any positive total quantity returns true. Otherwise, if
        /// 服务费 rows are present, it needs more than one row and a positive quantity outside 服务费;
        /// without such rows, any positive total is enough. An empty list returns false, as does a
        /// list holding only a 服务费 row when showServiceFee is true.
        /// </summary>
        protected bool JudgeIfPrintTypeName(List<Dictionary<string, object>> orderZhuoTaiDishs, bool showServiceFee)
        {
            decimal dishCountNotServiceFee = 0; // 菜品数量
            decimal dishCountAll = 0;// 菜品数量

            if (orderZhuoTaiDishs.Count > 0)
            {
                dishCountNotServiceFee = orderZhuoTaiDishs.Where(p => p["DishName"].ToString() != "服务费").Sum(p => Convert.ToDecimal(p["DishNum"].ToString()));
                dishCountAll = orderZhuoTaiDishs.Sum(p => Convert.ToDecimal(p["DishNum"].ToString()));
            }
            if (!showServiceFee && dishCountAll > 0)
                return true;
            var serviceFeeData = orderZhuoTaiDishs.Where(p => p["DishName"].ToString().Equals("服务费")).ToList();
            if (serviceFeeData.Count > 0 && orderZhuoTaiDishs.Count > 1 && dishCountNotServiceFee > 0)
                return true;
            else if (serviceFeeData.Count <= 0 && orderZhuoTaiDishs.Count > 0 && dishCountAll > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Collects validation codes from the valid settlement rows of the account named in the
        /// query. Each row's Memo3 is Base64-decoded and parsed as JSON, and its ValidateCodes
        /// value is joined with "、", with no separator after the row at the last index. The line is
        /// appended only after the loop, so any decoding or parsing error is logged and no code
        /// line is printed at all.
        /// </summary>
        protected void printMeiTuanQuanMaForJieZhangDan(StringBuilder jieZhangDanText, string orderId)
        {
            try
            {
                String codeStr = "";

                string sql = "select * from HisOrderJieSuan where OrderID='" + escapeSqlValue(orderId) + "' and CWKMName='美团团购实收' and IsValid=1 ";
                var dt = executeQuery(sql);
                for (int k = 0; k < dt.Rows.Count; k++)
                {
                    var dr = dt.Rows[k];

                    if (dr["Memo3"] != null && dr["Memo3"].ToString().Trim() != "")
                    {
                        string sTemp4 = Common.decodeBase64(dr["Memo3"].ToString().Trim());

                        // A JSON object without ValidateCodes makes the indexer return null and
                        // the ToString call throw, which lands in the catch below.
                        JObject jo4 = (JObject)JsonConvert.DeserializeObject(sTemp4);
                        string code = jo4["ValidateCodes"].ToString();
                        if (!string.IsNullOrEmpty(code))
                            codeStr = k == dt.Rows.Count - 1 ? codeStr + code : codeStr + code + "、";
                    }
                }
                if (!string.IsNullOrEmpty(codeStr))
                    jieZhangDanText.Append(getPrintLine("美团团购券码:" + codeStr, 0, 1));
            }
            catch (Exception ex)
            {
                Log.WriteLog("结账单打印云端券码失败(printMeiTuanQuanMaForJieZhangDan:orderId=" + orderId + "),失败原因:" + ex);
            }
        }
    }
}
