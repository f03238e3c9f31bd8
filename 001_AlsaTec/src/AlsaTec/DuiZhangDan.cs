/*
 * Builds shared pieces of a reconciliation bill (对账单) as printer text, while the abstract generate
 * leaves the full layout to the 58, 76 and 80 mm subclasses that the getDuiZhangDan factories
 * pick. Both constructors run init, which loads a Param set from subclass-supplied JSON or, if
 * there is none or it fails to parse, from system configuration. Every writer method reads that
 * shared param. The writers append formatted lines to a StringBuilder the caller owns: the title,
 * greetings at a chosen position, returned and complimentary dish lists, and a per-item discount
 * block. Other helpers run SQL through executeQuery to compute member prices, side-dish money and
 * service fees for the callers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Data.Common;
using System.Management;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Linq;
namespace AlsaTec
{
    /// <summary>
    /// Base class for the reconciliation bill. It holds the print settings in param, records the
    /// print time, and provides the line writers and money helpers that each paper-width subclass
    /// combines inside its own generate.
    /// </summary>
    public abstract class DuiZhangDan : DanJu
    {
        /// <summary>
        /// Print switches for one bill. Numeric settings such as fonts, alignments and positions
        /// are kept as strings and later go through Convert.ToInt32 or int.Parse, so they must hold
        /// integer text. When init deserializes JSON, any key that is absent keeps the initializer
        /// default declared here, because the serializer builds the object through its
        /// parameterless constructor.
        /// </summary>
        protected class Param
        {
            //汇员价打印
            public bool showHuiYuanJia = false;
            //会员价总价计算
            public bool showHuiYuanJiaZongJia = false;
            //显示 或不打印 套餐菜品
            public bool showTaoCanDish = true;
            //显示 或不打印 退菜 和赠送
            public bool showTuiCai = true;
            //是否显示优惠信息
            public bool showYouHuiInfo = true;
            //是否显示优惠信息
            public bool showYouHuiInfoDetail = true;
            /// <summary>
            /// Filled by initParam from the IsPrintStatisticsInfoForDuiZhangDan config key. It is
            /// not read anywhere in this class.
            /// </summary>
            public bool showStatisticsType = false;
            //支付方式显示 或不打印 showPayManner
            public bool showPayManner = true;
            //单品折扣 showItemDiscount
            public bool showItemDiscount = false;
            //显示问候语 showWelcome
            public bool showWelcome = false;
            //显示二维码 showQrcode
            public bool showQrcode = false;
            //显示实付金额
            public bool showPaidInfo = true;
            //单据标题字体大小
            public string titleFont = "1";
            //单据标题打印模式
            public string titleShowMode = "2";

            //座台字体 ztFont
            public string ztFont = "3";

            //抹零信息
            public bool showMoLingMoney = true;
            //打印做法信息
            public bool showZuoFa = true;

            //打印口味信息
            public bool showKouWei = true;

            /// <summary>
            /// The second and third greeting slots. SetPositionWelcome checks each of them on its
            /// own, together with its random flag, position, font and alignment fields below.
            /// </summary>
            public bool showWelcome2 = false;

            public bool showWelcome3 = false;

            /// <summary>
            /// Font sizes for the three greetings. writeGreeting reads them through
            /// Convert.ToInt32, and a null value turns into font 0 rather than the default 1.
            /// </summary>
            public string ShowWelcomeFont1 = "1";

            public string ShowWelcomeFont2 = "1";

            public string ShowWelcomeFont3 = "1";

            /// <summary>
            /// Alignment values for the three greetings, passed to getPrintLine as its second
            /// argument. A null value turns into 0.
            /// </summary>
            public string ShowWelcomeAlign1 = "0";

            public string ShowWelcomeAlign2 = "0";

            public string ShowWelcomeAlign3 = "0";

            /// <summary>
            /// When a slot's random flag is set, SetPositionWelcome takes the text from
            /// GetWelcome.QueryWelCome instead of the fixed Greeting, Greeting2 or Greeting3 config
            /// value.
            /// </summary>
            public bool showRandomWelcome = false;
            public bool showRandomWelcome2 = false;

            public bool showRandomWelcome3 = false;

            //打印LOGO

            public bool showLogo = false;

            public string showLogoPosition = "1";

            /// <summary>
            /// Position codes for the three greetings. SetPositionWelcome prints a slot only when
            /// its code equals the position the caller passes, and it resets a null code to "2"
            /// before comparing.
            /// </summary>
            public string welposition1 = "2";

            public string welposition2 = "2";

            public string welposition3 = "2";
            public bool showZTPayCode = false;

            public string showZTPayCodeType = "0";
            public bool showIntroductionOfDishes = false;
            public bool showTaoCanDishNum = false;
            /// <summary>
            /// Font for long dish names and their quantity line in the 76 mm returned and
            /// complimentary lists. It is read with int.Parse, so text that is not numeric throws
            /// there.
            /// </summary>
            public string selDishFont = "0";
            public bool showMergeSameDishPrint = true;
            public string selDishDisplay = "0";
            public bool showPrintCount = false;
            public bool showConsumptionTotal = false;
            public bool showCanBie = false;
            public bool showRelatedMemberInfo = false;
            public bool showDishTypeName = false;

            public string selWMTitleFont = "0";

            public bool showYHQType = true;

            public bool showYuanJia = false;

            public bool showZuoFaAddPrice = false;

            public bool showRemark = false;

            public string selRemarkFont = "0";

            //汇员价差价信息16.9
            public bool showHuiYuanJiaChaJia = false;
            //优惠统计17.3
            public bool showYouHuiStatistics = false;
            //是否显示消费总额含赠送商品（对账单和外卖单）
            public bool showConsumptionTotalAddZSMoney = false;

            //是否显示对账单服务费
            public bool showServiceFee = false;

        }

        /// <summary>
        /// 单据配置参数
        /// </summary>
        protected DuiZhangDan.Param param;


        /// <summary>
        /// 生成单据
        /// </summary>
        /// <param name="orderid"></param>
        /// <param name="isWeiXin">是否微信</param>
        /// <param name="isWaiMai">是否外卖单</param>
        /// <returns></returns>
        public abstract string generate(string orderid, bool isWeiXin, bool isWaiMai);
        /// <summary>
        /// The bill name that setTitle prints as the title, or as the second title line, depending
        /// on titleShowMode.
        /// </summary>
        protected string danJuName = "对账单";

        //是否使用SqlServer没有的内容
        private bool useSqlServer = DataManager.usingSqlServer;

        //欢迎语记录
        private List<string> list = new List<string>();
        /// <summary>
        /// 拿对账单直接用的构造函数
        /// </summary>
        public DuiZhangDan()
        {
            // init runs from the base constructor, before the subclass constructor body. A
            // subclass's getDanJuParam override therefore sees that subclass's field initializers
            // but nothing its constructor body assigns.
            init();
        }

        /// <summary>
        /// 结账单、反结账结测试单调用的构造函数
        /// </summary>
        public DuiZhangDan(IDbCommand cmd)
            : base(cmd)
        {
            // Passes cmd on to DanJu first, then loads the settings the same way as the
            // parameterless constructor.
            init();
        }

        /// <summary>
        /// 打印时间
        /// </summary>
        protected DateTime PrintTime { get; set; }

        /// <summary>
        /// Turns on printing of a dish's Memo text under each returned or complimentary line. It is
        /// true only when param exists and showIntroductionOfDishes is set.
        /// </summary>
        protected override bool isHandleDishData()
        {
            return !Equals(null, param) && !Equals(null, param.showIntroductionOfDishes) && param.showIntroductionOfDishes;
        }


        /// <summary>
        /// Maps the paper type to a subclass: 80 mm gives DuiZhangDan80, 76 mm gives DuiZhangDan76,
        /// and every other value gives DuiZhangDan58. The command is passed through to the subclass
        /// constructor.
        /// </summary>
        public static DuiZhangDan getDuiZhangDan(IDbCommand cmd, E_PaperType type)
        {
            if (type == E_PaperType.八十毫米)
                return new DuiZhangDan80(cmd);
            else if(type==E_PaperType.七十六毫米)
            {
                return new DuiZhangDan76(cmd);
            }
            else
                return new DuiZhangDan58(cmd);
        }

        /// <summary>
        /// The same paper-type mapping as the overload above, but it uses the parameterless
        /// constructors, so no IDbCommand reaches DanJu.
        /// </summary>
        public static DuiZhangDan getDuiZhangDan(E_PaperType type)
        {
            if (type == E_PaperType.八十毫米)
                return new DuiZhangDan80();
            else if(type==E_PaperType.七十六毫米)
            {
                return new DuiZhangDan76();
            }
            else
                return new DuiZhangDan58();
        }


        /// <summary>
        /// 获取单据的自定义参数
        /// </summary>
        /// <returns></returns>
        protected virtual string getDanJuParam()
        {
            // The default returns an empty string, which makes init take its settings from system
            // configuration. Subclasses may return JSON in which ^ stands for a double quote.
            return "";
        }

        /// <summary>
        /// 初始化
        /// 获取单据参数
        /// </summary>
        protected void init()
        {

            // Fixed when the object is constructed, not when generate runs, so an instance that is
            // reused keeps its first timestamp.
            PrintTime = System.DateTime.Now;

            // Calls the virtual hook, so the subclass decides where the custom parameter JSON
            // comes from.
            string jsonDanJuParam = getDanJuParam();
            //获取不到自定义单据参数则从系统参数中获取
            if (!String.IsNullOrEmpty(jsonDanJuParam))
            {
                JavaScriptSerializer JSONSerializer = new JavaScriptSerializer();
                try
                {
                    // The stored text uses ^ in place of ", so it is swapped back before parsing.
                    // For example, {^showLogo^:true} becomes {"showLogo":true}.
                    param = (Param)JSONSerializer.Deserialize(jsonDanJuParam.Replace('^', '"'), typeof(Param));
                }
                catch (Exception ex)
                {
                    // A parse failure is logged and not rethrown, and the settings fall back to
                    // configuration, so a bad template never stops the bill.
                    Log.WriteLog("结账单获取自定义单据 init() 错误原因:" + ex.ToString());
                    initParam();
                }
            }
            else
                initParam();
        }

        /// <summary>
        /// Rebuilds param from scratch, so any earlier JSON settings are discarded. Only the fields
        /// set below come from configuration; all the others keep their Param defaults.
        /// </summary>
        public void initParam()
        {
            param = new Param();
            // DanJuTitleMode and titleShowMode number their options differently: config "1" maps
            // to mode "2" (store plus bill name), "2" maps to "1" (store only), and anything else
            // maps to "0" (bill name only).
            string paramTitleShow = Common.getSystemConfig("DanJuTitleMode", "0");
            if (paramTitleShow.Equals("1"))
                param.titleShowMode = "2";
            else if (paramTitleShow == "2")
                param.titleShowMode = "1";
            else
                param.titleShowMode = "0";

            //对账单是否打印套餐菜品
            param.showTaoCanDish= object.Equals(Common.getSystemConfig("IsPrintPackageDishForZhangDan", "1"),"1");
            // Each switch is on only when its config value is exactly "1". The second argument of
            // getSystemConfig is the value used when the key is unset, so 套餐, 退菜 and 口味 default to
            // on and the rest default to off.
            param.showTuiCai= object.Equals(Common.getSystemConfig("IfShowTuiCaiForDanJu", "1"), "1");
            param.showWelcome= object.Equals(Common.getSystemConfig("IfPrintGreeting", "0"), "1");
            param.showQrcode= object.Equals(Common.getSystemConfig("IfPrintTDCode", "0"), "1");
            param.showHuiYuanJia= object.Equals(Common.getSystemConfig("IsShowPriceForZheKou", "0"), "1");
            param.showStatisticsType= object.Equals(Common.getSystemConfig("IsPrintStatisticsInfoForDuiZhangDan", "0"), "1");
            // Preparation methods are always printed in configuration mode; there is no config key
            // for them.
            param.showZuoFa = true;
            param.showKouWei= object.Equals(Common.getSystemConfig("IfShowKouWeiOnDanJu", "1"), "1");
            param.showIntroductionOfDishes= object.Equals(Common.getSystemConfig("IsShowIntroductionOfDishes", "0"), "1");
        }

        /// <summary>
        /// 输出退菜明细
        /// </summary>
        /// <param name="dtOrderZhuoTaiDishs"></param>
        /// <param name="duiZhangDanText"></param>
        protected void writeTuiCaiInfo(DataTable dtOrderZhuoTaiDishs, StringBuilder duiZhangDanText)
        {
            // Makes sure the separator line is written at most once and only before the first
            // returned dish, so an order with no returns adds nothing to the text.
            bool printTuiCaiLine = false;
            for (int i = 0; i < dtOrderZhuoTaiDishs.Rows.Count; i++)
            {
                DataRow drOrderZhuoTaiDish = dtOrderZhuoTaiDishs.Rows[i];
                // Only rows with a positive return count are printed. decimal.Parse throws if the
                // column holds something other than a number, including DBNull.
                if (decimal.Parse(drOrderZhuoTaiDish["DishTuiCaiNum"].ToString()) <= 0)
                    continue;
                if (!printTuiCaiLine)
                {
                    printTuiCaiLine = true;
                    duiZhangDanText.Append(printSeparatedLine());
                }
                // Each paper width has its own column plan. 58 mm uses a 16-wide name, a quantity
                // and the label with no price. 80 mm uses 20 for the name, 9 for the quantity, 6
                // for the price and 7 for the label. 76 mm uses 15, 9, 7 and 7.
                if (paperType == E_PaperType.五十八毫米)
                {
                    // On 58 mm the quantity column is 9 wide for AiBao printers and 6 wide for the
                    // rest.
                    int isBold = 9;
                    if(!isAiBaoPrinter)
                    {
                        isBold = 6;
                    }
                    // A name that fits, measured by getStrLength, shares one row with its quantity
                    // and label. A longer name gets its own row, followed by a row padded with
                    // spaces to the same width so that the columns still line up.
                    if (getStrLength(drOrderZhuoTaiDish["DishName"].ToString(), 0) <= 16)
                        duiZhangDanText.Append(getPrintLine(fixStringLength(
                            (drOrderZhuoTaiDish["DishName"].ToString()), 16) +
                            fixLeftStringLength(getUnitFormatter(decimal.Parse(drOrderZhuoTaiDish["DishTuiCaiNum"].ToString()), drOrderZhuoTaiDish["UnitName"].ToString()) + drOrderZhuoTaiDish["UnitName"], isBold, 0) +
                            fixLeftStringLength("退菜", 7, 0), 0, 0));
                    else
                    {
                        duiZhangDanText.Append(getPrintLine(drOrderZhuoTaiDish["DishName"].ToString(), 0, 0));
                        duiZhangDanText.Append(getPrintLine(fixStringLength(" ", 16) +
                            fixLeftStringLength(getUnitFormatter(decimal.Parse(drOrderZhuoTaiDish["DishTuiCaiNum"].ToString()), drOrderZhuoTaiDish["UnitName"].ToString()) + drOrderZhuoTaiDish["UnitName"], isBold, 0) +
                            fixLeftStringLength("退菜", 7, 0), 0, 0));
                    }
                    //退菜时打印做法
                    if (isHandleDishData())
                    {
                        // The memo is trimmed and printed on its own line only when it has visible
                        // text. A blank memo adds no line.
                        if (!Equals(null, drOrderZhuoTaiDish["Memo"]) && !string.IsNullOrEmpty(drOrderZhuoTaiDish["Memo"].ToString().Trim()))
                            duiZhangDanText.Append(getPrintLine(drOrderZhuoTaiDish["Memo"].ToString().Trim(), 0, 0));
                    }
                }else if(paperType==E_PaperType.八十毫米)
                {
                    // 80 mm layout: names up to 20 wide share the row with the quantity, the unit
                    // price and the 退菜 label.
                    if (getStrLength(drOrderZhuoTaiDish["DishName"].ToString(), 0) <= 20)
                        duiZhangDanText.Append(getPrintLine(fixStringLength(
                            (drOrderZhuoTaiDish["DishName"].ToString()), 20) +
                            fixLeftStringLength(getUnitFormatter(decimal.Parse(drOrderZhuoTaiDish["DishTuiCaiNum"].ToString()), drOrderZhuoTaiDish["UnitName"].ToString()) + drOrderZhuoTaiDish["UnitName"], 9, 0) +
                            fixLeftStringLength(Common.decimalFormatter(decimal.Parse(drOrderZhuoTaiDish["DishPrice"].ToString())), 6, 0) +
                            fixLeftStringLength("退菜", 7, 0), 0, 0));
                    else
                    {
                        duiZhangDanText.Append(getPrintLine(drOrderZhuoTaiDish["DishName"].ToString(), 0, 0));
                        duiZhangDanText.Append(getPrintLine(fixStringLength(" ", 20) +
                            fixLeftStringLength(getUnitFormatter(decimal.Parse(drOrderZhuoTaiDish["DishTuiCaiNum"].ToString()), drOrderZhuoTaiDish["UnitName"].ToString()) + drOrderZhuoTaiDish["UnitName"], 9, 0) +
                            fixLeftStringLength(Common.decimalFormatter(decimal.Parse(drOrderZhuoTaiDish["DishPrice"].ToString())), 6, 0) +
                            fixLeftStringLength("退菜", 7, 0), 0, 0));
                    }
                    //退菜时打印做法
                    if (isHandleDishData())
                    {
                        if (!Equals(null, drOrderZhuoTaiDish["Memo"]) && !string.IsNullOrEmpty(drOrderZhuoTaiDish["Memo"].ToString().Trim()))
                            duiZhangDanText.Append(getPrintLine(drOrderZhuoTaiDish["Memo"].ToString().Trim(), 0, 0));
                    }
                }
                else if (paperType == E_PaperType.七十六毫米)
                {
                    // 76 mm layout: names up to 15 wide fit on the row, and the price column is 7
                    // wide instead of 6.
                    if (getStrLength(drOrderZhuoTaiDish["DishName"].ToString(), 0) <= 15)
                        duiZhangDanText.Append(getPrintLine(fixStringLength(
                            (drOrderZhuoTaiDish["DishName"].ToString()), 15) +
                            fixLeftStringLength(getUnitFormatter(decimal.Parse(drOrderZhuoTaiDish["DishTuiCaiNum"].ToString()), drOrderZhuoTaiDish["UnitName"].ToString()) + drOrderZhuoTaiDish["UnitName"], 9, 0) +
                            fixLeftStringLength(Common.decimalFormatter(decimal.Parse(drOrderZhuoTaiDish["DishPrice"].ToString())), 7, 0) +
                            fixLeftStringLength("退菜", 7, 0), 0, 0));
                    else
                    {
                        // Only the 76 mm long-name path applies selDishFont, to both the name row
                        // and the quantity row below it. The short-name row uses font 0.
                        duiZhangDanText.Append(getPrintLine(drOrderZhuoTaiDish["DishName"].ToString(), 0, int.Parse(param.selDishFont)));
                        duiZhangDanText.Append(getPrintLine(fixStringLength(" ", 15) +
                            fixLeftStringLength(getUnitFormatter(decimal.Parse(drOrderZhuoTaiDish["DishTuiCaiNum"].ToString()), drOrderZhuoTaiDish["UnitName"].ToString()) + drOrderZhuoTaiDish["UnitName"], 9, 0) +
                            fixLeftStringLength(Common.decimalFormatter(decimal.Parse(drOrderZhuoTaiDish["DishPrice"].ToString())), 7, 0) +
                            fixLeftStringLength("退菜", 7, 0), 0, int.Parse(param.selDishFont)));
                    }
                    //退菜时打印做法
                    if (isHandleDishData())
                    {
                        if (!Equals(null, drOrderZhuoTaiDish["Memo"]) && !string.IsNullOrEmpty(drOrderZhuoTaiDish["Memo"].ToString().Trim()))
                            duiZhangDanText.Append(getPrintLine(drOrderZhuoTaiDish["Memo"].ToString().Trim(), 0, 0));
                    }
                }
            }
        }

        /// <summary>
        /// 输出赠送明细
        /// </summary>
        /// <param name="dtOrderZhuoTaiDishs"></param>
        /// <param name="duiZhangDanText"></param>
        protected decimal writeZengSongInfo(DataTable dtOrderZhuoTaiDishs, StringBuilder duiZhangDanText)
        {
            // The first flag makes sure the separator is written once; the second records that at
            // least one gift row was found, which decides whether the total line is printed.
            bool printZengSongLine = false;
            bool printZengSongDesc = false;
            //赠送合计金额
            decimal  decimalZengSongMoney = 0.0M;
            for (int i = 0; i < dtOrderZhuoTaiDishs.Rows.Count; i++)
            {
                DataRow drOrderZhuoTaiDish = dtOrderZhuoTaiDishs.Rows[i];
                // Only rows with a positive gift count are listed and added to the total.
                if (decimal.Parse(drOrderZhuoTaiDish["DishZengSongNum"].ToString()) <= 0)
                    continue;
                if (!printZengSongLine)
                {
                    printZengSongLine = true;
                    duiZhangDanText.Append(printSeparatedLine() );
                }
                printZengSongDesc = true;
                if (paperType == E_PaperType.五十八毫米)
                {
                    // The 58 mm quantity width here is 6 for AiBao printers and 9 for the rest.
                    int isBold = 9;
                    if(isAiBaoPrinter)
                    {
                        isBold = 6;
                    }
                    // The column plan matches writeTuiCaiInfo for each paper width, with the label
                    // 赠送 in place of 退菜.
                    if (getStrLength(drOrderZhuoTaiDish["DishName"].ToString(), 0) <= 16)
                        duiZhangDanText.Append(getPrintLine(fixStringLength(
                            drOrderZhuoTaiDish["DishName"].ToString(), 16) +
                            fixLeftStringLength(getUnitFormatter(decimal.Parse(drOrderZhuoTaiDish["DishZengSongNum"].ToString()), drOrderZhuoTaiDish["UnitName"].ToString()) + drOrderZhuoTaiDish["UnitName"], isBold, 0) +
                            fixLeftStringLength("赠送", 7, 0), 0, 0));
                    else
                    {
                        duiZhangDanText.Append(getPrintLine(drOrderZhuoTaiDish["DishName"].ToString(), 0, 0));
                        duiZhangDanText.Append(getPrintLine(fixStringLength(" ", 16) +
                            fixLeftStringLength(getUnitFormatter(decimal.Parse(drOrderZhuoTaiDish["DishZengSongNum"].ToString()), drOrderZhuoTaiDish["UnitName"].ToString()) + drOrderZhuoTaiDish["UnitName"], isBold, 0) +
                            fixLeftStringLength("赠送", 7, 0), 0, 0));
                    }
                    //赠送时打印做法
                    if (isHandleDishData())
                    {
                        if (!Equals(null, drOrderZhuoTaiDish["Memo"]) && !string.IsNullOrEmpty(drOrderZhuoTaiDish["Memo"].ToString().Trim()))
                            duiZhangDanText.Append(getPrintLine(drOrderZhuoTaiDish["Memo"].ToString().Trim(), 0, 0));
                    }
                }
                else if(paperType==E_PaperType.八十毫米)
                {
                    // 80 mm gift row: a 20-wide name, then quantity, unit price and the label.
                    if (getStrLength(drOrderZhuoTaiDish["DishName"].ToString(), 0) <= 20)
                        duiZhangDanText.Append(getPrintLine(fixStringLength(
                            drOrderZhuoTaiDish["DishName"].ToString(), 20) +
                            fixLeftStringLength(getUnitFormatter(decimal.Parse(drOrderZhuoTaiDish["DishZengSongNum"].ToString()), drOrderZhuoTaiDish["UnitName"].ToString()) + drOrderZhuoTaiDish["UnitName"],9, 0) +
                            fixLeftStringLength(Common.decimalFormatter(decimal.Parse(drOrderZhuoTaiDish["DishPrice"].ToString())), 6, 0) +
                            fixLeftStringLength("赠送", 7, 0), 0, 0));
                    else
                    {
                        duiZhangDanText.Append(getPrintLine(drOrderZhuoTaiDish["DishName"].ToString(), 0, 0));
                        duiZhangDanText.Append(getPrintLine(fixStringLength(" ", 20) +
                            fixLeftStringLength(getUnitFormatter(decimal.Parse(drOrderZhuoTaiDish["DishZengSongNum"].ToString()), drOrderZhuoTaiDish["UnitName"].ToString()) + drOrderZhuoTaiDish["UnitName"], 9, 0) +
                            fixLeftStringLength(Common.decimalFormatter(decimal.Parse(drOrderZhuoTaiDish["DishPrice"].ToString())), 6, 0) +
                            fixLeftStringLength("赠送", 7, 0), 0, 0));
                    }
                    //赠送时打印做法
                    if (isHandleDishData())
                    {
                        if (!Equals(null, drOrderZhuoTaiDish["Memo"]) && !string.IsNullOrEmpty(drOrderZhuoTaiDish["Memo"].ToString().Trim()))
                            duiZhangDanText.Append(getPrintLine(drOrderZhuoTaiDish["Memo"].ToString().Trim(), 0, 0));
                    }
                }
                else if (paperType == E_PaperType.七十六毫米)
                {
                    // 76 mm gift row: a 15-wide name, with a 7-wide price column.
                    if (getStrLength(drOrderZhuoTaiDish["DishName"].ToString(), 0) <= 15)
                        duiZhangDanText.Append(getPrintLine(fixStringLength(
                            drOrderZhuoTaiDish["DishName"].ToString(), 15) +
                            fixLeftStringLength(getUnitFormatter(decimal.Parse(drOrderZhuoTaiDish["DishZengSongNum"].ToString()), drOrderZhuoTaiDish["UnitName"].ToString()) + drOrderZhuoTaiDish["UnitName"], 9, 0) +
                            fixLeftStringLength(Common.decimalFormatter(decimal.Parse(drOrderZhuoTaiDish["DishPrice"].ToString())), 7, 0) +
                            fixLeftStringLength("赠送", 7, 0), 0, 0));
                    else
                    {
                        // As in the returned-dish list, only the 76 mm long-name rows use
                        // selDishFont.
                        duiZhangDanText.Append(getPrintLine(drOrderZhuoTaiDish["DishName"].ToString(), 0, int.Parse(param.selDishFont)));
                        duiZhangDanText.Append(getPrintLine(fixStringLength(" ", 15) +
                            fixLeftStringLength(getUnitFormatter(decimal.Parse(drOrderZhuoTaiDish["DishZengSongNum"].ToString()), drOrderZhuoTaiDish["UnitName"].ToString()) + drOrderZhuoTaiDish["UnitName"], 9, 0) +
                            fixLeftStringLength(Common.decimalFormatter(decimal.Parse(drOrderZhuoTaiDish["DishPrice"].ToString())), 7, 0) +
                            fixLeftStringLength("赠送", 7, 0), 0, int.Parse(param.selDishFont)));
                    }
                    //赠送时打印做法

                    if (isHandleDishData())
                    {
                        if (!Equals(null, drOrderZhuoTaiDish["Memo"]) && !string.IsNullOrEmpty(drOrderZhuoTaiDish["Memo"].ToString().Trim()))
                            duiZhangDanText.Append(getPrintLine(drOrderZhuoTaiDish["Memo"].ToString().Trim(), 0, 0));
                    }
                }

                // The gift total is count times unit price, added for every gift row whatever the
                // paper width. For example, 2 × 18.00 plus 1 × 6.00 gives 42.00.
                decimalZengSongMoney += decimal.Parse(drOrderZhuoTaiDish["DishZengSongNum"].ToString()) * decimal.Parse(drOrderZhuoTaiDish["DishPrice"].ToString());
            }

            if (printZengSongDesc)
            {
                // Written right-aligned in font 1, only when at least one gift row exists. The
                // value is also returned so that the caller can use it in its own totals.
                duiZhangDanText.Append(getPrintLine("赠送合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(decimalZengSongMoney), 10, 0), 2, 1));
            }
            return decimalZengSongMoney;
        }
        /// <summary>
        /// 设置单据标题
        /// </summary>
        /// <param name="duiZhangDanText">最终单据内容</param>
        protected void setTitle(StringBuilder duiZhangDanText, Param param)
        {
            // Mode "0" prints the bill name, mode "1" prints the store name, and mode "2" prints
            // the store name followed by the bill name. Modes "1" and "2" fall back to the bill
            // name alone when the trimmed store name is empty. Any other mode writes no title.
            string title = danJuName;
            string storeName;
            switch (param.titleShowMode)
            {
                case "0"://显示 单据名称
                    // Convert.ToInt32 requires titleFont to be integer text. A non-numeric value
                    // throws here.
                    duiZhangDanText.Append(getPrintLine(title, 1, Convert.ToInt32(param.titleFont)));
                    break;
                case "1"://显示 商家，商家名称为空时显示单据名称
                    storeName = Common.getStoreName().Trim();
                    if (!string.IsNullOrEmpty(storeName))
                        duiZhangDanText.Append(getPrintLine(storeName, 1, Convert.ToInt32(param.titleFont)));
                    else
                        duiZhangDanText.Append(getPrintLine(title, 1, Convert.ToInt32(param.titleFont)));
                    break;
                case "2"://显示 商家和单据名称
                    //只有商家名称不为空时，才显示商家名称
                    storeName = Common.getStoreName().Trim();
                    if (!string.IsNullOrEmpty(storeName))
                    {
                        duiZhangDanText.Append(getPrintLine(storeName, 1, Convert.ToInt32(param.titleFont)));//商家名称
                        duiZhangDanText.Append(getPrintLine(title, 1, Convert.ToInt32(param.titleFont)));
                    }
                    else
                    {
                        duiZhangDanText.Append(getPrintLine(title, 1, Convert.ToInt32(param.titleFont)));
                    }
                    break;
            }
        }

        /// <summary>
        /// 输出问候语
        /// </summary>
        /// <param name="duiZhangDanText"></param>
        protected void writeGreeting(StringBuilder duiZhangDanText, string paramGreet, string welcome)
        {
            // paramGreet chooses which alignment and font pair applies: "Greeting" uses slot 1,
            // "Greeting2" uses slot 2, and any other value uses slot 3.
            string welcome1=welcome;
            int ShowWelcomeAlign1 = 0;
            int ShowWelcomeFont1 = 1;

            if (paramGreet.Equals("Greeting"))
            {
                ShowWelcomeAlign1 = Equals(param.ShowWelcomeAlign1, null) ? 0 : Convert.ToInt32(param.ShowWelcomeAlign1); 
                ShowWelcomeFont1 = Equals(param.ShowWelcomeFont1, null) ? 0 : Convert.ToInt32(param.ShowWelcomeFont1);
            }
            else if (paramGreet.Equals("Greeting2"))
            {
                ShowWelcomeAlign1 = Equals(param.ShowWelcomeAlign2, null) ? 0 : Convert.ToInt32(param.ShowWelcomeAlign2);
                ShowWelcomeFont1 = Equals(param.ShowWelcomeFont2, null) ? 0 : Convert.ToInt32(param.ShowWelcomeFont2);
            }
            else
            {
                ShowWelcomeAlign1 = Equals(param.ShowWelcomeAlign3, null) ? 0 : Convert.ToInt32(param.ShowWelcomeAlign3);
                ShowWelcomeFont1 = Equals(param.ShowWelcomeFont3, null) ? 0 : Convert.ToInt32(param.ShowWelcomeFont3);
            }
  
            // An empty greeting writes nothing, not even the blank line that otherwise comes
            // before it.
            if (!string.IsNullOrEmpty(welcome1))
            {
                duiZhangDanText.Append(printBlank());
                duiZhangDanText.Append(getPrintLine(welcome1, ShowWelcomeAlign1, ShowWelcomeFont1));
            }
        }

        protected void SetPositionWelcome(StringBuilder duiZhangDanText, String welposition)
        {
            // Null positions are written back into param as "2", so they stay set for later calls
            // on this instance.
            param.welposition1 = param.welposition1 == null ? "2" : param.welposition1;
            param.welposition2 = param.welposition2 == null ? "2" : param.welposition2;
            param.welposition3 = param.welposition3 == null ? "2" : param.welposition3;
            // The three slots are checked in order 1, 2, 3 against the same position. Several of
            // them can print at one position, and each adds its own lines.
            if (param.showWelcome)
            {
                if (param.welposition1.Equals(welposition))
                {
                    string welcome1 = string.Empty;
                    if (param.showRandomWelcome)
                    {
                        // The random greeting comes from GetWelcome.QueryWelCome, given the UIDs
                        // gathered so far. A null result leaves the greeting empty, and
                        // writeGreeting then prints nothing.
                        DataRow drInfo = GetWelcome.QueryWelCome(useSqlServer, list);
                        if (drInfo != null)
                        {
                            if (drInfo["UID"] != null)
                                list.Add(drInfo["UID"].ToString());
                            welcome1 = drInfo["Welcome"] == null ? string.Empty : drInfo["Welcome"].ToString();
                        }
                    }
                    else
                    {
                        // The fixed greeting for slot 1. The config default is an empty string,
                        // which also prints nothing.
                        welcome1 = Common.getSystemConfig("Greeting","");
                    }
                    writeGreeting(duiZhangDanText, "Greeting", welcome1);
                    // At position "0" one more blank line is appended after the greeting. It is
                    // appended even when the greeting text was empty.
                    if(welposition.Equals("0"))
                    duiZhangDanText.Append(printBlank());
                }
            }
            if (param.showWelcome2)
            {
                if (param.welposition2.Equals(welposition))
                {
                    string welcome1 = string.Empty;
                    if (param.showRandomWelcome2)
                    {
                        // Slot 2 shares the same UID list as slots 1 and 3.
                        DataRow drInfo = GetWelcome.QueryWelCome(useSqlServer, list);
                        if (drInfo != null)
                        {
                            if (drInfo["UID"] != null)
                                list.Add(drInfo["UID"].ToString());
                            welcome1 = drInfo["Welcome"] == null ? string.Empty : drInfo["Welcome"].ToString();
                        }
                    }
                    else
                    {
                        welcome1 = Common.getSystemConfig("Greeting2", "");
                    }
                    writeGreeting(duiZhangDanText, "Greeting2",welcome1);
                    if (welposition.Equals("0"))
                        duiZhangDanText.Append(printBlank());
                }
            }
            if (param.showWelcome3)
            {
                if (param.welposition3.Equals(welposition))
                {
                    string welcome1 = string.Empty;
                    if (param.showRandomWelcome3)
                    {
                        DataRow drInfo = GetWelcome.QueryWelCome(useSqlServer, list);
                        if (drInfo != null)
                        {
                            if (drInfo["UID"] != null)
                                list.Add(drInfo["UID"].ToString());
                            welcome1 = drInfo["Welcome"] == null ? string.Empty : drInfo["Welcome"].ToString();
                        }
                    }
                    else
                    {
                        welcome1 = Common.getSystemConfig("Greeting3", "");
                    }
                    writeGreeting(duiZhangDanText, "Greeting3", welcome1);
                    if (welposition.Equals("0"))
                        duiZhangDanText.Append(printBlank());
                }
            }
        }

        /// <summary>
        /// 单笔折扣默认不计算，当有单笔折扣的时候才合并计算
        /// </summary>
        /// <param name="orderid"></param>
        /// <param name="printType"></param>
        /// <returns></returns>
        protected List<string> DanXiangZheKou(string orderid,int printType)
        {
            // The list is empty when there are no discounted rows. Otherwise item 0 is the
            // printable block and item 1 is the discount total written as a decimal string.
            List<string> ret = new List<string>();
            // Single quotes are doubled because the ID is placed inside a quoted SQL literal.
            string safeOrderId = orderid == null ? null : orderid.Replace("'", "''");

            // Picks the rows of this order whose ZheKouParam is below 100, that is, dishes sold
            // below full price. A missing discount amount reads as 0, and the rows are sorted by
            // AddTime, oldest first.
            string sql = "select * from " + 
                "(select DishName,ZheKouParam,IFNULL(DishZheKouMoney,0) as DishZheKouMoney,AddTime from HisOrderZhuoTaiDish with(nolock)  where OrderID='" + safeOrderId +
                "' and ZheKouParam<100 " +
                "  UNION " +
                " select DishName,ZheKouParam,IFNULL(DishZheKouMoney,0) as DishZheKouMoney,AddTime from HisOrderZhuoTaiDish with(nolock)  where OrderID='" + safeOrderId +
                "' and ZheKouParam<100 " +
                ") as t Order By t.AddTime asc ";

            DataTable dt = executeQuery(sql, null);
            if (dt.Rows.Count > 0)
            {
                decimal total = 0;
                string itemsText = string.Empty;
                itemsText += printSeparatedLine();
                itemsText += getPrintLine("单品折扣:", 0, 0);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The total adds up the positive discount amounts; the printed lines show them
                    // negated.
                    total += decimal.Parse(dt.Rows[i]["DishZheKouMoney"].ToString());
                    // The label shows the percentage taken off. For example, ZheKouParam 85 prints
                    // (-15%), and a DishZheKouMoney of 6 prints as a negative 6 in a right-aligned
                    // column 10 wide.
                    itemsText += getPrintLine(dt.Rows[i]["DishName"].ToString() +
                        "(-" +
                        Common.decimalFormatter(100 - decimal.Parse(dt.Rows[i]["ZheKouParam"].ToString())) +
                        "%):" +
                        fixLeftStringLength(Common.decimalMoneyFormatter(-decimal.Parse(dt.Rows[i]["DishZheKouMoney"].ToString())), 10, 0), 2, 0);
                }
                // The total line is right-aligned in font 1 and shows the negated sum.
                itemsText += getPrintLine("合计:" + fixLeftStringLength(Common.decimalMoneyFormatter(-total), 10, 0), 2, 1);
                ret.Add(itemsText);
                // total + "" converts the decimal with the current culture. A caller reading it
                // back has to parse it the same way.
                ret.Add(total + "");
            }
            return ret;
        }


        protected string GetCanBieByAddTime(string time)
        {
            // Returns an empty string when time is empty or when no meal period matches.
            string stringcanbi = "";
            if (!string.IsNullOrEmpty(time))
            {
                // A "T" separator, as in yyyy-MM-ddTHH:mm:ss, is swapped for a space before
                // DateTime.Parse. Text that cannot be parsed throws.
                Dictionary<string, object> dic = QianTai.getCurrentCanBieByTime(DateTime.Parse(time.Replace("T", " ")));
                if (!Equals(dic, null))
                    stringcanbi = dic["CBName"].ToString();
            }
            return stringcanbi;
        }

        protected DataTable calDishVipPrice(string zkID, DataTable dtOrderDishes)
        {
            // Loads the discount template for zkID. When there is no matching template, the
            // original table is returned unchanged, as the same object.
            string sql = "SELECT * FROM BaseZheKouTemplate WHERE " +
                "UID='" + (zkID == null ? null : zkID.Replace("'", "''")) + "'";
            DataTable companyTable = executeQuery(sql, null);
            DataRow companyDr;
            if (companyTable.Rows.Count > 0)
            {
                companyDr = companyTable.Rows[0];
            }
            else return dtOrderDishes;
            string sql1 = "SELECT * FROM BaseZheKouDetail WHERE " +
                "TemplateID='" + companyDr["UID"].ToString().Replace("'", "''") + "'";
            // The detail rows of that template, keyed by XXID so they can be looked up by dish ID
            // or dish type ID. Dictionary.Add throws if two details share one XXID.
            DataTable XXTable = executeQuery(sql1, null);
            Dictionary<string, DataRow> XXList = new Dictionary<string, DataRow>();
            if (XXTable.Rows.Count > 0)
            {
                for (int i = 0; i < XXTable.Rows.Count; i++)
                {
                    XXList.Add(XXTable.Rows[i]["XXID"].ToString(), XXTable.Rows[i]);
                }
            }
            // Clone copies only the schema. The rows are copied below, so the input table's rows
            // are never changed.
            DataTable dt = dtOrderDishes.Clone();
            //给company的菜品计算
            for (int i = 0; i < dtOrderDishes.Rows.Count; i++)
            {
                DataRow dtRow = dtOrderDishes.Rows[i];
                // The dish's existing DishVIPPrice is kept whenever its DishID has no detail row.
                decimal vipPrice = Convert.ToDecimal(dtRow["DishVIPPrice"].ToString());
                if (XXList.ContainsKey(dtRow["DishID"].ToString()))
                {
                    DataRow drXX = XXList[dtRow["DishID"].ToString()];
                    if (!Equals(drXX, null) && drXX["XXType"].ToString().Equals("0"))
                    {
                        // A type-"0" detail for the dish either takes Parameters percent of
                        // DishPrice or uses its fixed DiscountPrice. For example, Parameters 85 on
                        // a price of 40 gives 34.
                        if (Convert.ToBoolean(drXX["IsRefParameters"]))
                        {
                            vipPrice = Convert.ToDecimal(drXX["Parameters"].ToString()) * Convert.ToDecimal(dtRow["DishPrice"].ToString()) / 100;
                        }
                        else
                        {
                            vipPrice = Convert.ToDecimal(drXX["DiscountPrice"].ToString());
                        }
                    }
                    else
                    {
                        // When the dish-ID detail is not type "0", the dish's type is looked up. A
                        // type-"3" detail for the type applies its percentage; otherwise the
                        // template's own Parameters percentage applies.
                        drXX = XXList[dtRow["DishTypeID"].ToString()];
                        if (!Equals(drXX, null) && drXX["XXType"].ToString().Equals("3"))
                        {
                            vipPrice = Convert.ToDecimal(drXX["Parameters"].ToString()) * Convert.ToDecimal(dtRow["DishPrice"].ToString()) / 100;
                        }
                        else
                        {
                            vipPrice = Convert.ToDecimal(companyDr["Parameters"].ToString()) * Convert.ToDecimal(dtRow["DishPrice"].ToString()) / 100;
                        }
                    }

                }
                DataRow newDr = dt.NewRow();
                // Copies every column, then overwrites only DishVIPPrice with the computed value.
                newDr.ItemArray = dtRow.ItemArray;
                newDr["DishVIPPrice"] = vipPrice.ToString();
                dt.Rows.Add(newDr);
            }
            return dt;
        }


        protected decimal getPeiCaiMoneyForDuiZhangDan(DataRow drPeiCai)
        {
            //配菜信息
            string sql = "SELECT * FROM OrderZhuoTaiDish WHERE " +
                "IFNULL(ParentID,'') = '" + drPeiCai["UID"].ToString().Replace("'", "''") + "'";
            DataTable dtPeiCai = executeQuery(sql, null);
            decimal decimalDishPrice = 0.0M;
            for (int m = 0; m < dtPeiCai.Rows.Count; m++)
            {
                DataRow drPeiCaiDish = dtPeiCai.Rows[m];
                // Each side dish contributes price × its own count × the absolute main-dish count.
                // For example, 3 × 2 × |−1| = 6, so a negative main count still gives a positive
                // sum.
                decimalDishPrice = decimalDishPrice + Convert.ToDecimal(drPeiCaiDish["DishPrice"]) *
                    Convert.ToDecimal(drPeiCaiDish["DishNum"].ToString()) *
                    Math.Abs(Convert.ToDecimal(drPeiCai["DishNum"].ToString())); //必须根据单菜的数量算
            }
            return decimalDishPrice;
        }

        protected decimal calculateServiceFee(DataTable dtOrderZhuoTaiDishs)
        {
            //服务费查找OrderZhuotaiDish里面是否有服务费这个菜品
            decimal decimalServiceFee = 0.0M;
            for (int i = 0; i < dtOrderZhuoTaiDishs.Rows.Count; i++)
            {
                DataRow drOrderZhuoTaiDish = dtOrderZhuoTaiDishs.Rows[i];
                // Service fee is kept as a dish row named exactly 服务费. Every such row is added in,
                // and the sum is 0 when there are none.
                if ("服务费".Equals(drOrderZhuoTaiDish["DishName"].ToString()))
                {
                    // With showConsumptionTotal set, the paid amount is added; otherwise the full
                    // line amount is added.
                    if (param.showConsumptionTotal)
                    {
                        decimalServiceFee += Convert.ToDecimal(drOrderZhuoTaiDish["DishPaidMoney"].ToString());
                    }
                    else
                    {
                        decimalServiceFee += Convert.ToDecimal(drOrderZhuoTaiDish["DishTotalMoney"].ToString());
                    }
                }
            }
            return decimalServiceFee;
        }

        /// <summary>
        /// Decides whether the dish-type name line is printed. Without service-fee display it is
        /// printed whenever the dish count is positive. With service-fee display, a table whose
        /// only row is the service fee returns false. For example, a single 服务费 row with count 1
        /// fails the Rows.Count &gt; 1 test.
        /// </summary>
        protected bool JudgeIfPrintTypeNameForDZD(DataTable dtOrderZhuoTaiDish, bool showServiceFee)
        {
            decimal totalServiceFeeNum = 0;
            decimal totalDishNum = 0;
            for (int i = 0; i < dtOrderZhuoTaiDish.Rows.Count; i++)
            {
                decimal dishNum = Convert.ToDecimal(dtOrderZhuoTaiDish.Rows[i]["DishNum"].ToString());
                totalDishNum += dishNum;
                if ("服务费".Equals(dtOrderZhuoTaiDish.Rows[i]["DishName"].ToString()))
                {
                    totalServiceFeeNum += dishNum;
                }
            }

            // When service fees are hidden, any positive total count, service-fee rows included,
            // is enough.
            if (!showServiceFee&&totalDishNum>0)
                return true;
            // The DataTable filter matches the exact name 服务费.
            DataRow[] drs = dtOrderZhuoTaiDish.Select("DishName='服务费'", "");
            //如果菜品里面有服务费就打印名称了
            if (drs.Count() > 0 && dtOrderZhuoTaiDish.Rows.Count > 1 && totalServiceFeeNum > 0)
                return true;
            else if (drs.Count() <= 0 && dtOrderZhuoTaiDish.Rows.Count > 0 && totalDishNum > 0)
                return true;
            // Reached when there are no rows, when the total count is not positive, or when the
            // only row is the service fee.
            return false;
        }

    }

}
