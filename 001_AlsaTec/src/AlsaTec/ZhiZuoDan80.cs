/*
 * Builds the printable text of one ticket for a single ordered dish or package dish and appends it
 * to a StringBuilder supplied by the caller; both constructors set paperType to E_PaperType.八十毫米.
 * The four overrides cover plain dishes and package dishes, and each has a ChaiFen variant that
 * takes its quantity and money from parameters instead of the row. Each override picks one of two
 * layouts by comparing param.selTemplate with "1", and every path ends with a blank and a cut
 * command, so each call adds exactly one finished ticket. Row values are read from the
 * dictionaries by fixed keys, while the switches and font sizes come from the shared param object.
 * Whole lines go through DanJu.getPrintLine, and inline pieces such as the count and the price go
 * through getAnotherPrintCmd before they are joined into one line.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace AlsaTec
{
    /// <summary>
    /// 制作单类，对菜品信息封装
    /// </summary>
    public class ZhiZuoDan80 : ZhiZuoDan
    {
        #region （构造函数）
        /// <summary>
        /// （无参数）构造函数
        /// </summary>
        public ZhiZuoDan80()
        {
            // The base parameterless constructor runs first, and then the paper type for this
            // class is fixed here.
            paperType = E_PaperType.八十毫米;
        }
        /// <summary>
        /// （带数据库访问对象）构造函数
        /// </summary>
        /// <param name="cmd">数据库访问对象</param>
        public ZhiZuoDan80(IDbCommand cmd)
            : base(cmd)
        {
            // The IDbCommand is handed to the base constructor first, and then the same paper type
            // is set, so both constructors leave paperType with the same value.
            paperType = E_PaperType.八十毫米;
        }
        #endregion

        /// <summary>
        /// 获取系统设置参数
        /// </summary>
        /// <returns></returns>
        protected override string getDanJuParam()
        {
            // Returns the "ZhiZuoDan" entry from the system configuration, with an empty string as
            // the second argument to Common.getSystemConfig.
            return Common.getSystemConfig("ZhiZuoDan", "");
        }
        /// <summary>
        /// 添加制作单文本信息（菜品）
        /// </summary>
        /// <param name="zhiZuoDanText">制作单文本</param>
        /// <param name="orderDishRow">点单明细信息</param>
        /// <param name="zhuoTaiName">桌台名称</param>
        /// <param name="peopleNum">客人人数</param>
        /// <param name="paramDishNum">菜品数量</param>
        /// <param name="paramMoney">菜品金额</param>
        protected override void addZhiZuoDanText(StringBuilder zhiZuoDanText, Dictionary<string, object> orderDishRow, string zhuoTaiName, string peopleNum, string orderdesc, decimal paramDishNum, decimal paramMoney, bool iszengsong, bool isChaiFen, DataTable dtZengSongDishResonSource, string tmlcName, string ordercode, string strPageNum)
        {
            //菜品状态  退
            string dishStatusDesc = orderDishRow["DishStatusDesc"].ToString().Trim();
            //菜品名称  鸟鱼汤
            string dishName = orderDishRow["DishName"].ToString().Trim();
            // With showDishAlias on, the trimmed DishName2 is appended after a single space, so
            // "A" and "B" become "A B". An empty alias still leaves the trailing space.
            if (param.showDishAlias)
                dishName = dishName + " " + orderDishRow["DishName2"].ToString().Trim();
            // Only the exact string "1" selects the first layout. Any other value, including null,
            // takes the else branch and gets the second layout.
            if (param.selTemplate == "1")
            {
                // The title is written first and the separator line second, so every first-layout
                // ticket starts with the same two elements.
                this.generateDanJuTitleName(zhiZuoDanText);
                //添加打印分隔线
                zhiZuoDanText.Append(this.printSeparatedLine());
                // The order-number line is written only when showZhangDanHao is set. The ChaiFen
                // variants further down never write it.
                if (param.showZhangDanHao)
                    zhiZuoDanText.Append(DanJu.getPrintLine("单号：" + ordercode, 0, 0));
                // The timestamp is DateTime.Now at the moment the text is built, not any time
                // taken from the order row, formatted for example as 2000-01-31 18:05:09.
                zhiZuoDanText.Append(DanJu.getPrintLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 0, 0));
                // The people count goes in one of two places. With showPeople on and
                // showPeopleNumBigFont off it trails the staff name as "  人数：N人". With both on it
                // moves to the table line as " (N人)". With showPeople off it is left out.
                zhiZuoDanText.Append(DanJu.getPrintLine("点菜员：" + orderDishRow["SongDanUserName"].ToString().Trim() + (!param.showPeople ? "" : (!param.showPeopleNumBigFont ? "  人数：" + peopleNum + "人" : ""))
                    , 0, 0));
                //添加纵向留白
                zhiZuoDanText.Append(this.printBlank());
                //添加桌台名称
                zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + (!param.showPeople ? "" : (param.showPeopleNumBigFont ? " (" + peopleNum + "人)" : "")) + (string.IsNullOrEmpty(tmlcName) ? "" : (param.showTMLC ? "-" + tmlcName : "")), 1, Convert.ToInt32(param.showZhuoTaiFont)));
                // After the table line, which gets its font from showZhuoTaiFont and a TMLC suffix
                // "-name" only when tmlcName is non-empty and showTMLC is set, a single-space line
                // separates the table from the dish.
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 1));
                //作法口味
                string zfName_kwName = string.Empty;
                // ZuoFaNames is kept only when it is non-null, not blank after trimming and not
                // "无". A DBNull value becomes an empty string through ToString and is skipped the
                // same way.
                if (!object.Equals(null, orderDishRow["ZuoFaNames"]) && orderDishRow["ZuoFaNames"].ToString().Trim() != "" && orderDishRow["ZuoFaNames"].ToString().Trim() != "无")
                    zfName_kwName += orderDishRow["ZuoFaNames"].ToString().Trim();
                // KouWeiNames follows the same filter and is joined to the ZuoFa text with one
                // space. For example "A" and "B" give "A B", and "B" alone gives "B".
                if (!object.Equals(null, orderDishRow["KouWeiNames"]) && orderDishRow["KouWeiNames"].ToString().Trim() != "" && orderDishRow["KouWeiNames"].ToString().Trim() != "无")
                {
                    if (zfName_kwName != "")
                        zfName_kwName = zfName_kwName + " " + orderDishRow["KouWeiNames"].ToString().Trim();
                    else
                        zfName_kwName += orderDishRow["KouWeiNames"].ToString().Trim();
                }
                // The parentheses are added only when something was collected, so a dish with no
                // ZuoFa or KouWei adds nothing to the name rather than "()".
                if (!string.IsNullOrEmpty(zfName_kwName))
                    zfName_kwName = "(" + zfName_kwName + ")";
                // The name prefix is chosen in this order: with showChuCaiWay and a non-empty
                // DishStatusDesc, the status and a space come first; with showChuCaiWay, an empty
                // status and showJiForDish, "即 " comes first; otherwise the name is bare.
                // showNewLineForKWZF moves the ZuoFa/KouWei text onto its own line.
                if (param.showNewLineForKWZF)
                {
                    zhiZuoDanText.Append(DanJu.getPrintLine(param.showChuCaiWay && !string.IsNullOrEmpty(dishStatusDesc) ? dishStatusDesc + " " + dishName : ((param.showChuCaiWay && string.IsNullOrEmpty(dishStatusDesc) && param.showJiForDish) ? "即 " + dishName : dishName), 0, Convert.ToInt32(param.showDishFont))); //菜品名称
                    //添加【作法】、【口味】等信息
                    zhiZuoDanText.Append(DanJu.getPrintLine(zfName_kwName, 0, Convert.ToInt32(param.showDishFont))); //菜品名称 
                }
                else
                    zhiZuoDanText.Append(DanJu.getPrintLine(param.showChuCaiWay && !string.IsNullOrEmpty(dishStatusDesc) ? dishStatusDesc + " " + dishName + zfName_kwName : ((param.showChuCaiWay && string.IsNullOrEmpty(dishStatusDesc) && param.showJiForDish) ? "即 " + dishName + zfName_kwName : dishName + zfName_kwName), 0, Convert.ToInt32(param.showDishFont))); //菜品名称 

                // Memo6 is tested with ContainsKey before it is indexed because, unlike the other
                // keys, it may be absent from the row. An absent, null or blank value prints no 配菜
                // line.
                if (orderDishRow.ContainsKey("Memo6") && !object.Equals(orderDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderDishRow["Memo6"].ToString().Trim()))
                {//添加配菜信息
                    // When showDishPeiCaiFont is null it is set to showDishFont on the shared
                    // param object itself, so the filled value stays in place for every later
                    // ticket built with the same param.
                    param.showDishPeiCaiFont = param.showDishPeiCaiFont ==null ? param.showDishFont : param.showDishPeiCaiFont;
                    zhiZuoDanText.Append(DanJu.getPrintLine("配菜:" + orderDishRow["Memo6"].ToString().Trim(), 0, Convert.ToInt32(param.showDishPeiCaiFont)));
                }

                // This spacer separates the dish name block from the quantity line.
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 1));
                string dishNumFormatter = string.Empty;
                // In the ChaiFen case the quantity is paramDishNum as given, and "(赠)" is put in
                // front when iszengsong is set. Otherwise the quantity comes from the row.
                if (isChaiFen)
                {
                    dishNumFormatter = "数量:" + (iszengsong ? "(赠)" : "") + getUnitFormatter(paramDishNum, orderDishRow["UnitName"].ToString().Trim()) + orderDishRow["UnitName"].ToString().Trim() + "";
                }
                else
                {
                    // The gift note appears only when DishZengSongNum is above zero. With DishNum
                    // 2 and DishZengSongNum 1, getUnitFormatter gets 3 for the total and 1 for the
                    // "(含赠…)" part, and the unit name follows both.
                    string DishZengSongNum = decimal.Parse(orderDishRow["DishZengSongNum"].ToString()) > 0 ? "(含赠" + this.getUnitFormatter(decimal.Parse(orderDishRow["DishZengSongNum"].ToString()), orderDishRow["UnitName"].ToString().Trim()) + ")" : "";
                    //菜品数量 0.100
                    dishNumFormatter = "数量:" + getUnitFormatter(decimal.Parse(orderDishRow["DishNum"].ToString()) + decimal.Parse(orderDishRow["DishZengSongNum"].ToString()), orderDishRow["UnitName"].ToString().Trim()) + DishZengSongNum + orderDishRow["UnitName"].ToString().Trim() + "";
                    // Outside ChaiFen, the paramMoney passed in is replaced by the row's
                    // DishPaidMoney, so the price printed below always matches the row.
                    paramMoney = decimal.Parse(orderDishRow["DishPaidMoney"].ToString());
                }

                //如果允许显示 制作单菜品价格
                string zhiZhuoDanDishPriceText = string.Empty;
                // The price is built as an inline command with the quantity font, so it can share
                // one printed line with the quantity.
                if (param.showZhiZuoDanPrice)
                    zhiZhuoDanDishPriceText = getAnotherPrintCmd("  金额:" + Common.decimalFormatter(paramMoney), 0, Convert.ToInt32(param.showDishNumFont));
                //菜品条数
                string dishTzs = "";
                // DishTZS must be null or text that decimal.Parse accepts, because Parse throws on
                // anything else, including an empty string. A value of zero adds no count, and 2
                // adds "(2条/只)".
                if (!object.Equals(orderDishRow["DishTZS"], null) && decimal.Parse(orderDishRow["DishTZS"].ToString()) != 0)
                    dishTzs = getAnotherPrintCmd("(" + orderDishRow["DishTZS"].ToString() + "条/只)", 0, Convert.ToInt32(param.showDishNumFont));
                // There are three ways to build the quantity line: quantity alone, quantity plus
                // price, or quantity plus count plus price. Only the first one passes 1 instead of
                // 0 as the second getPrintLine argument.
                if (string.IsNullOrEmpty(dishTzs))
                {
                    if (string.IsNullOrEmpty(zhiZhuoDanDishPriceText))
                        zhiZuoDanText.Append(DanJu.getPrintLine(dishNumFormatter, 1, Convert.ToInt32(param.showDishNumFont))); //数量
                    else
                        zhiZuoDanText.Append(DanJu.getPrintLine(dishNumFormatter + zhiZhuoDanDishPriceText, 0, Convert.ToInt32(param.showDishNumFont))); //数量
                }
                else
                    zhiZuoDanText.Append(DanJu.getPrintLine(dishNumFormatter + dishTzs + zhiZhuoDanDishPriceText, 0, Convert.ToInt32(param.showDishNumFont))); //数量和条数

                // The order memo is printed only when it is non-empty, after a blank and with its
                // newlines passed through RemoveNewlineSymbol, so it stays on one 备注 line.
                if (!string.IsNullOrEmpty(orderdesc))
                {//添加强调信息
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine("备注:" + RemoveNewlineSymbol(orderdesc), 0, Convert.ToInt32(param.showDishFont)));
                }


                //添加赠菜原因
                getZhiZuoDanDishZengSongResonPrintText(zhiZuoDanText, dtZengSongDishResonSource, orderDishRow["UID"].ToString(), Convert.ToInt32(param.showDishFont), param.showZengSongReson);

                // With showBottomZhuoTai set, the table name is repeated at the bottom and the
                // page text is appended after a space when showPageNum is on. For example, "A1"
                // and "1/3" give "A1 1/3".
                if (param.showBottomZhuoTai)
                {//在底部显示桌台信息
                    string pageNum = param.showPageNum ? " " + strPageNum : "";
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + pageNum, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                }
                else
                {
                    // Without the bottom table line, the page text can still be printed alone,
                    // using the table font.
                    if (param.showPageNum)
                    {
                        zhiZuoDanText.Append(this.printBlank());
                        zhiZuoDanText.Append(DanJu.getPrintLine(strPageNum, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                    }
                }

                // The 划菜 number is written raw after a "[tiaoma]" marker and a CRLF instead of
                // going through getPrintLine. It appears only when showZhiZuoDanHuaDanHao is set
                // and the value is non-blank.
                if (param.showZhiZuoDanHuaDanHao && !object.Equals(orderDishRow["HuaCaiNum"], null) && !string.IsNullOrEmpty(orderDishRow["HuaCaiNum"].ToString().Trim()))
                {//显示制作单菜品划单号
                    zhiZuoDanText.Append(this.printBlank());    //添加纵向留白
                    zhiZuoDanText.Append("[tiaoma]" + orderDishRow["HuaCaiNum"].ToString().Trim() + "\r\n");   //获取一维码打印方式
                }
                //添加纵向留白
                zhiZuoDanText.Append(this.printBlank());
                //添加切纸命令
                zhiZuoDanText.Append(this.printCutPage());
            }
            else//第二套制作单模板
            {
                // In the second layout the price is worked out first because it is attached to the
                // end of the table line instead of a quantity line. Outside ChaiFen it is
                // DishPaidMoney, and with ChaiFen it is paramMoney.
                string zhiZhuoDanDishPriceText = string.Empty;
                //如果允许显示 制作单菜品价格
                if (param.showZhiZuoDanPrice && !isChaiFen)
                    zhiZhuoDanDishPriceText = "   金额:" + Common.decimalFormatter(decimal.Parse(orderDishRow["DishPaidMoney"].ToString()));
                else if (param.showZhiZuoDanPrice & isChaiFen)
                    zhiZhuoDanDishPriceText = "   金额:" + Common.decimalFormatter(paramMoney);
                // The header matches the first layout up to the separator and the optional order
                // number, but the time and the staff name share one line here.
                this.generateDanJuTitleName(zhiZuoDanText);
                //添加打印分隔线
                zhiZuoDanText.Append(this.printSeparatedLine());
                if (param.showZhangDanHao)
                    zhiZuoDanText.Append(DanJu.getPrintLine("单号：" + ordercode, 0, 0));
                //添加时间和点菜员、及人数
                zhiZuoDanText.Append(DanJu.getPrintLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " 点菜员：" + orderDishRow["SongDanUserName"].ToString().Trim() + (!param.showPeople ? "" : (!param.showPeopleNumBigFont ? "  人数：" + peopleNum + "人" : "")), 0, 0));
                // In this layout the spacer lines pass 0 as the third argument, while the first
                // layout passes 1.
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 0));
                //添加桌台名称
                zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + (!param.showPeople ? "" : (param.showPeopleNumBigFont ? "(" + peopleNum + "人)" : "")) + (string.IsNullOrEmpty(tmlcName) ? "" : (param.showTMLC ? "-" + tmlcName : "")) + zhiZhuoDanDishPriceText, 0, Convert.ToInt32(param.showZhuoTaiFont)));
                // The ZuoFa/KouWei text below is collected with the same filters and the same
                // parentheses as in the first layout.
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 0));
                //作法口味
                string zfName_kwName = string.Empty;
                if (!object.Equals(null, orderDishRow["ZuoFaNames"]) && orderDishRow["ZuoFaNames"].ToString().Trim() != "" && orderDishRow["ZuoFaNames"].ToString().Trim() != "无")
                    zfName_kwName += orderDishRow["ZuoFaNames"].ToString().Trim();
                if (!object.Equals(null, orderDishRow["KouWeiNames"]) && orderDishRow["KouWeiNames"].ToString().Trim() != "" && orderDishRow["KouWeiNames"].ToString().Trim() != "无")
                {
                    if (zfName_kwName != "")
                        zfName_kwName = zfName_kwName + " " + orderDishRow["KouWeiNames"].ToString().Trim();
                    else
                        zfName_kwName += orderDishRow["KouWeiNames"].ToString().Trim();
                }
                if (!string.IsNullOrEmpty(zfName_kwName))
                    zfName_kwName = "(" + zfName_kwName + ")";
                // In this layout the quantity has no "数量:" label because it is appended to the
                // dish name line.
                string dishNumFormatter = string.Empty;
                if (isChaiFen)
                {
                    dishNumFormatter = getUnitFormatter(paramDishNum, orderDishRow["UnitName"].ToString().Trim()) + orderDishRow["UnitName"].ToString().Trim();
                }
                else
                {
                    // The total and the gift part are computed as in the first layout. DishNum 3
                    // with DishZengSongNum 0 gives 3 and no "(含赠…)" text. paramMoney is not
                    // changed in this branch.
                    string DishZengSongNum = decimal.Parse(orderDishRow["DishZengSongNum"].ToString()) > 0 ? "(含赠" + this.getUnitFormatter(decimal.Parse(orderDishRow["DishZengSongNum"].ToString()), orderDishRow["UnitName"].ToString().Trim()) + ")" : "";
                    //菜品数量 0.100
                    dishNumFormatter = getUnitFormatter(decimal.Parse(orderDishRow["DishNum"].ToString()) + decimal.Parse(orderDishRow["DishZengSongNum"].ToString()), orderDishRow["UnitName"].ToString().Trim()) + DishZengSongNum + orderDishRow["UnitName"].ToString().Trim();
                }

                //菜品条数
                string dishTzs = "";
                // The count command here uses showDishFont, since it is printed inside the dish
                // name line, not showDishNumFont.
                if (!object.Equals(orderDishRow["DishTZS"], null) && decimal.Parse(orderDishRow["DishTZS"].ToString()) != 0)
                    dishTzs = getAnotherPrintCmd("(" + orderDishRow["DishTZS"].ToString() + "条/只)", 0, Convert.ToInt32(param.showDishFont));
                // The count is joined straight onto the quantity, so the name line reads name,
                // space, quantity, count.
                dishNumFormatter = dishNumFormatter + dishTzs;
                // For ChaiFen the "(赠)" marker goes in front of the whole quantity and count text,
                // not after the label as in the first layout.
                if (isChaiFen)
                {
                    dishNumFormatter = (iszengsong ? "(赠)" : "") + dishNumFormatter;
                }
                // The same name-prefix rules as in the first layout apply, but the quantity now
                // ends the name line. With showNewLineForKWZF the ZuoFa/KouWei text comes after
                // the quantity on a second line; otherwise it sits between the name and the
                // quantity.
                if (param.showNewLineForKWZF)
                {
                    //添加【作法】、【口味】等信息
                    zhiZuoDanText.Append(DanJu.getPrintLine(param.showChuCaiWay && !string.IsNullOrEmpty(dishStatusDesc) ? dishStatusDesc + " " + dishName + " " + dishNumFormatter : ((param.showChuCaiWay && string.IsNullOrEmpty(dishStatusDesc) && param.showJiForDish) ? "即 " + dishName + " " + dishNumFormatter : dishName + " " + dishNumFormatter), 0, Convert.ToInt32(param.showDishFont))); //菜品名称
                    zhiZuoDanText.Append(DanJu.getPrintLine(zfName_kwName, 0, Convert.ToInt32(param.showDishFont))); //菜品名称
                }
                else
                    //添加【作法】、【口味】等信息
                    zhiZuoDanText.Append(DanJu.getPrintLine(param.showChuCaiWay && !string.IsNullOrEmpty(dishStatusDesc) ? dishStatusDesc + " " + dishName + zfName_kwName + " " + dishNumFormatter : ((param.showChuCaiWay && string.IsNullOrEmpty(dishStatusDesc) && param.showJiForDish) ? "即 " + dishName + zfName_kwName + " " + dishNumFormatter : dishName + zfName_kwName + " " + dishNumFormatter), 0, Convert.ToInt32(param.showDishFont))); //菜品名称

                // The 配菜 line works as in the first layout and also writes the fallback font back
                // into the shared param object.
                if (orderDishRow.ContainsKey("Memo6") && !object.Equals(orderDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderDishRow["Memo6"].ToString().Trim()))
                {//添加配菜信息
                    param.showDishPeiCaiFont = param.showDishPeiCaiFont ==null ? param.showDishFont : param.showDishPeiCaiFont;
                    zhiZuoDanText.Append(DanJu.getPrintLine("配菜:" + orderDishRow["Memo6"].ToString().Trim(), 0, Convert.ToInt32(param.showDishPeiCaiFont)));
                }

                // The memo, the gift reason looked up by the row's UID, and the bottom lines
                // follow in the same order as in the first layout.
                if (!string.IsNullOrEmpty(orderdesc))
                {//添加强调信息
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine("备注:" + RemoveNewlineSymbol(orderdesc), 0, Convert.ToInt32(param.showDishFont)));
                }
                //添加赠菜原因
                getZhiZuoDanDishZengSongResonPrintText(zhiZuoDanText, dtZengSongDishResonSource, orderDishRow["UID"].ToString(), Convert.ToInt32(param.showDishFont), param.showZengSongReson);
                // The rules for the bottom table name and the page number are the same as in the
                // first layout.
                if (param.showBottomZhuoTai)
                {//在底部显示桌台信息
                    string pageNum = param.showPageNum ? " " + strPageNum : "";
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + pageNum, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                }
                else
                {
                    if (param.showPageNum)
                    {
                        zhiZuoDanText.Append(this.printBlank());
                        zhiZuoDanText.Append(DanJu.getPrintLine(strPageNum, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                    }
                }
                // As in the first layout, the 划菜 number follows the "[tiaoma]" marker, and the
                // ticket then ends with a blank and the cut command.
                if (param.showZhiZuoDanHuaDanHao && !object.Equals(orderDishRow["HuaCaiNum"], null) && !string.IsNullOrEmpty(orderDishRow["HuaCaiNum"].ToString().Trim()))
                {//显示制作单菜品划单号
                    zhiZuoDanText.Append(this.printBlank());    //添加纵向留白
                    zhiZuoDanText.Append("[tiaoma]" + orderDishRow["HuaCaiNum"].ToString().Trim() + "\r\n");   //获取一维码打印方式
                }
                //添加纵向留白
                zhiZuoDanText.Append(this.printBlank());
                //添加切纸命令
                zhiZuoDanText.Append(this.printCutPage());
            }
        }

        /// <summary>
        /// 添加制作单套餐文本信息（套餐菜品）
        /// </summary>
        /// <param name="zhiZuoDanText">制作单文本</param>
        /// <param name="orderPackageDishRow">点单套餐信息</param>
        /// <param name="zhuoTaiName">桌台名称</param>
        /// <param name="peopleNum">客人人数</param>
        /// <param name="packageDishInfo">套餐信息</param>
        /// <param name="paramDishNum">菜品数量</param>
        /// <param name="paramMoney">菜品金额</param>
        protected override void addZhiZuoDanTaoCanText(StringBuilder zhiZuoDanText, Dictionary<string, object> orderPackageDishRow, string zhuoTaiName, string peopleNum, Dictionary<string, object> packageDishInfo, string orderdesc, decimal paramDishNum, decimal paramMoney, bool iszengsong, bool isChaiFen, DataTable dtZengSongDishResonSource, string tmlcName, string ordercode, string strPageNum)
        {
            //菜品状态  退
            string dishStatusDesc = orderPackageDishRow["DishStatusDesc"].ToString().Trim();
            //菜品名称  鸟鱼汤
            string dishName = orderPackageDishRow["DishName"].ToString().Trim();
            // This is the package version. The alias rule is unchanged, and the lines below add
            // "(套)" to the name, multiply the quantity by the package quantity and print a line
            // for the package itself.
            if (param.showDishAlias)
                dishName = dishName + " " + orderPackageDishRow["DishName2"].ToString().Trim();
            // The layout is chosen by the same exact comparison of selTemplate with "1".
            if (param.selTemplate == "1")
            {
                this.generateDanJuTitleName(zhiZuoDanText);
                //添加打印分隔线
                zhiZuoDanText.Append(this.printSeparatedLine());
                // The header lines up to the table line are the same as in the plain-dish first
                // layout.
                if (param.showZhangDanHao)
                    zhiZuoDanText.Append(DanJu.getPrintLine("单号：" + ordercode, 0, 0));
                zhiZuoDanText.Append(DanJu.getPrintLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 0, 0));
                zhiZuoDanText.Append(DanJu.getPrintLine("点菜员：" + orderPackageDishRow["SongDanUserName"].ToString().Trim() + (!param.showPeople ? "" : (!param.showPeopleNumBigFont ? "  人数：" + peopleNum + "人" : "")), 0, 0));
                //添加纵向留白
                zhiZuoDanText.Append(this.printBlank());
                //添加桌台名称
                zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + (!param.showPeople ? "" : (param.showPeopleNumBigFont ? " (" + peopleNum + "人)" : "")) + (string.IsNullOrEmpty(tmlcName) ? "" : (param.showTMLC ? "-" + tmlcName : "")), 1, Convert.ToInt32(param.showZhuoTaiFont)));
                // This spacer separates the table line from the package dish name.
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 1));
                //作法口味
                string zfName_kwName = string.Empty;
                // ZuoFaNames is read here without a null check, so the row must hold a non-null
                // value for this key or ToString throws. KouWeiNames keeps its null check.
                if (orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "" && orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "无")
                    zfName_kwName += orderPackageDishRow["ZuoFaNames"].ToString().Trim();
                if (!object.Equals(null, orderPackageDishRow["KouWeiNames"]) && !string.IsNullOrEmpty(orderPackageDishRow["KouWeiNames"].ToString().Trim()) && !object.Equals(orderPackageDishRow["KouWeiNames"].ToString().Trim(), "无"))
                {
                    if (zfName_kwName != "")
                        zfName_kwName = zfName_kwName + " " + orderPackageDishRow["KouWeiNames"].ToString().Trim();
                    else
                        zfName_kwName += orderPackageDishRow["KouWeiNames"].ToString().Trim();
                }
                // When something was collected it is wrapped in parentheses, for example "(A B)".
                if (!string.IsNullOrEmpty(zfName_kwName))
                    zfName_kwName = "(" + zfName_kwName + ")";
                // "(套)" goes between any status or "即 " prefix and the name, for example "即
                // (套)Name". Line placement again follows showNewLineForKWZF.
                if (param.showNewLineForKWZF)
                {
                    //添加【作法】、【口味】等信息
                    zhiZuoDanText.Append(DanJu.getPrintLine(param.showChuCaiWay && !string.IsNullOrEmpty(dishStatusDesc) ? dishStatusDesc + " (套)" + dishName : ((param.showChuCaiWay && string.IsNullOrEmpty(dishStatusDesc) && param.showJiForDish) ? "即 (套)" + dishName : "(套)" + dishName), 0, Convert.ToInt32(param.showDishFont))); //菜品名称
                    zhiZuoDanText.Append(DanJu.getPrintLine(zfName_kwName, 0, Convert.ToInt32(param.showDishFont))); //菜品名称 
                }
                else
                    //添加【作法】、【口味】等信息
                    zhiZuoDanText.Append(DanJu.getPrintLine(param.showChuCaiWay && !string.IsNullOrEmpty(dishStatusDesc) ? dishStatusDesc + " (套)" + dishName + zfName_kwName.Trim() : ((param.showChuCaiWay && string.IsNullOrEmpty(dishStatusDesc) && param.showJiForDish) ? "即 (套)" + dishName + zfName_kwName.Trim() : "(套)" + dishName + zfName_kwName.Trim()), 0, Convert.ToInt32(param.showDishFont))); //菜品名称 

                // The 配菜 line works as for plain dishes and writes the fallback font into the
                // shared param object.
                if (orderPackageDishRow.ContainsKey("Memo6") && !object.Equals(orderPackageDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderPackageDishRow["Memo6"].ToString().Trim()))
                {//添加配菜信息
                    param.showDishPeiCaiFont = param.showDishPeiCaiFont ==null ? param.showDishFont : param.showDishPeiCaiFont;
                    zhiZuoDanText.Append(DanJu.getPrintLine("配菜:" + orderPackageDishRow["Memo6"].ToString().Trim(), 0, Convert.ToInt32(param.showDishPeiCaiFont)));
                }

                // This spacer separates the name block from the quantity line.
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 1));
                string dishNumFormatter = string.Empty;
                // With ChaiFen, paramDishNum is printed as given and is not multiplied by the
                // package quantity.
                if (isChaiFen)
                {
                    //菜品数量 0.100
                    dishNumFormatter = "数量:" + (iszengsong ? "(赠)" : "") + getUnitFormatter(paramDishNum, orderPackageDishRow["UnitName"].ToString().Trim()) + orderPackageDishRow["UnitName"].ToString().Trim() + "";
                }
                else
                {
                    // The total is the row quantity times the package quantity, gifts included on
                    // both sides. Row DishNum 2 and DishZengSongNum 0 with package DishNum 1 and
                    // DishZengSongNum 1 give (2+0)*(1+1) = 4.
                    decimal DishNum = (decimal.Parse(orderPackageDishRow["DishNum"].ToString()) + decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString())) * (decimal.Parse(packageDishInfo["DishNum"].ToString()) + decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()));
                    // The gifted part is the row gift times the package DishNum, plus the whole
                    // row quantity times the package gift. With the same numbers that is 0*1 + 2*1
                    // = 2, so it reads 4 with "(含赠2)". It is shown when either gift is above zero.
                    string DishZengSongNum = (decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString()) > 0 || decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()) > 0) ? "(含赠" + this.getUnitFormatter(decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString()) * decimal.Parse(packageDishInfo["DishNum"].ToString()) + (decimal.Parse(orderPackageDishRow["DishNum"].ToString()) + decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString()))* decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()), orderPackageDishRow["UnitName"].ToString().Trim()) + ")" : "";
                    //菜品数量 0.100
                    dishNumFormatter = "数量:" + getUnitFormatter(DishNum, orderPackageDishRow["UnitName"].ToString().Trim()) + DishZengSongNum + orderPackageDishRow["UnitName"].ToString().Trim() + "";
                    // Outside ChaiFen the price shown is the row's DishPaidMoney, replacing the
                    // paramMoney passed in.
                    paramMoney = decimal.Parse(orderPackageDishRow["DishPaidMoney"].ToString());
                }
               
                
                //如果允许显示 制作单菜品价格
                string zhiZhuoDanDishPriceText = string.Empty;
                if (param.showZhiZuoDanPrice)
                    zhiZhuoDanDishPriceText = getAnotherPrintCmd("  金额:" + Common.decimalFormatter(paramMoney), 0, Convert.ToInt32(param.showDishNumFont));
                //菜品条数
                string dishTzs = "";
                // The count uses the DishTZS rules for plain dishes.
                if (!object.Equals(orderPackageDishRow["DishTZS"], null) && decimal.Parse(orderPackageDishRow["DishTZS"].ToString()) != 0)
                    dishTzs = getAnotherPrintCmd("(" + orderPackageDishRow["DishTZS"].ToString() + "条/只)", 0, Convert.ToInt32(param.showDishNumFont));
                // When a count text exists, the line holds only the quantity and the count. The
                // price text is appended only when there is no count.
                if (string.IsNullOrEmpty(dishTzs))
                {
                    if (string.IsNullOrEmpty(zhiZhuoDanDishPriceText))
                        zhiZuoDanText.Append(DanJu.getPrintLine(dishNumFormatter, 1, Convert.ToInt32(param.showDishNumFont))); //数量
                    else
                        zhiZuoDanText.Append(DanJu.getPrintLine(dishNumFormatter + zhiZhuoDanDishPriceText, 0, Convert.ToInt32(param.showDishNumFont))); //数量
                }
                else
                    zhiZuoDanText.Append(DanJu.getPrintLine(dishNumFormatter + dishTzs, 0, Convert.ToInt32(param.showDishNumFont))); //数量和条数
                // A blank comes first, and then a line names the package in 【】 with its own
                // quantity (DishNum plus DishZengSongNum) and unit, printed with 1 as the font
                // argument.
                zhiZuoDanText.Append(this.printBlank());

                //添加内部菜品信息
                zhiZuoDanText.Append(DanJu.getPrintLine("套餐【" + packageDishInfo["DishName"].ToString() + "】" + getUnitFormatter(decimal.Parse(packageDishInfo["DishNum"].ToString()) + decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()), packageDishInfo["UnitName"].ToString()) + packageDishInfo["UnitName"].ToString(), 0, 1));

                // After the memo, the gift reason is looked up by the row's OrderZhuoTaiDishID,
                // not UID as for plain dishes.
                if (!string.IsNullOrEmpty(orderdesc))
                {//添加强调信息
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine("备注:" + RemoveNewlineSymbol(orderdesc), 0, Convert.ToInt32(param.showDishFont)));
                }
                //添加赠菜原因
                getZhiZuoDanDishZengSongResonPrintText(zhiZuoDanText, dtZengSongDishResonSource, orderPackageDishRow["OrderZhuoTaiDishID"].ToString(), Convert.ToInt32(param.showDishFont), param.showZengSongReson);

                // The bottom table name and page number follow the same rules as for plain dishes.
                if (param.showBottomZhuoTai)
                {//在底部显示桌台信息
                    string pageNum = param.showPageNum ? " " + strPageNum : "";
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + pageNum, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                }
                else
                {
                    if (param.showPageNum)
                    {
                        zhiZuoDanText.Append(this.printBlank());
                        zhiZuoDanText.Append(DanJu.getPrintLine(strPageNum, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                    }
                }
                // The 划菜 marker line, the final blank and the cut command close the ticket as in
                // the other layouts.
                if (param.showZhiZuoDanHuaDanHao && !object.Equals(orderPackageDishRow["HuaCaiNum"], null) && !string.IsNullOrEmpty(orderPackageDishRow["HuaCaiNum"].ToString().Trim()))
                {//显示制作单菜品划单号
                    zhiZuoDanText.Append(this.printBlank());    //添加纵向留白
                    zhiZuoDanText.Append("[tiaoma]" + orderPackageDishRow["HuaCaiNum"].ToString().Trim() + "\r\n");   //获取一维码打印方式
                }
                //添加纵向留白
                zhiZuoDanText.Append(this.printBlank());
                //添加切纸命令
                zhiZuoDanText.Append(this.printCutPage());
            }
            else//第二套制作单模板
            {
                // The price for the second package layout is worked out as for plain dishes:
                // DishPaidMoney outside ChaiFen and paramMoney with it. It is attached to the
                // table line.
                string zhiZhuoDanDishPriceText = string.Empty;
                //如果允许显示 制作单菜品价格
                if (param.showZhiZuoDanPrice && !isChaiFen)
                    zhiZhuoDanDishPriceText = "   金额:" + Common.decimalFormatter(decimal.Parse(orderPackageDishRow["DishPaidMoney"].ToString()));
                else if (param.showZhiZuoDanPrice && isChaiFen)
                    zhiZhuoDanDishPriceText = "   金额:" + Common.decimalFormatter(paramMoney);
                // This header is the combined time-and-staff layout, with the optional order
                // number before it.
                this.generateDanJuTitleName(zhiZuoDanText);
                //添加打印分隔线
                zhiZuoDanText.Append(this.printSeparatedLine());
                if (param.showZhangDanHao)
                    zhiZuoDanText.Append(DanJu.getPrintLine("单号：" + ordercode, 0, 0));
                //添加时间和点菜员、及人数
                zhiZuoDanText.Append(DanJu.getPrintLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " 点菜员：" + orderPackageDishRow["SongDanUserName"].ToString().Trim() + (!param.showPeople ? "" : (!param.showPeopleNumBigFont ? "  人数：" + peopleNum + "人" : "")), 0, 0));
                // Single-space lines surround the table line, as in the plain-dish second layout.
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 0));
                //添加桌台名称
                zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + (!param.showPeople ? "" : (param.showPeopleNumBigFont ? "(" + peopleNum + "人)" : "")) + (string.IsNullOrEmpty(tmlcName) ? "" : (param.showTMLC ? "-" + tmlcName : "")) + zhiZhuoDanDishPriceText, 0, Convert.ToInt32(param.showZhuoTaiFont)));
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 0));
                //作法口味
                string zfName_kwName = string.Empty;
                // As in the first package layout, ZuoFaNames must be non-null because it is read
                // without a null check.
                if (orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "" && orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "无")
                    zfName_kwName += orderPackageDishRow["ZuoFaNames"].ToString().Trim();
                if (!object.Equals(null, orderPackageDishRow["KouWeiNames"]) && !string.IsNullOrEmpty(orderPackageDishRow["KouWeiNames"].ToString().Trim()) && !object.Equals(orderPackageDishRow["KouWeiNames"].ToString().Trim(), "无"))
                {
                    if (zfName_kwName != "")
                        zfName_kwName = zfName_kwName + " " + orderPackageDishRow["KouWeiNames"].ToString().Trim();
                    else
                        zfName_kwName += orderPackageDishRow["KouWeiNames"].ToString().Trim();
                }
                if (!string.IsNullOrEmpty(zfName_kwName))
                    zfName_kwName = "(" + zfName_kwName + ")";
                // In this layout the quantity text has no "数量:" label because it joins the name
                // line.
                string dishNumFormatter = string.Empty;
                if (isChaiFen)
                {
                    //菜品数量 0.100
                    dishNumFormatter = getUnitFormatter(paramDishNum, orderPackageDishRow["UnitName"].ToString().Trim()) + orderPackageDishRow["UnitName"].ToString().Trim();
                }
                else
                {
                    // The same package multiplication applies. Row 1 with gift 1 and package
                    // DishNum 2 with gift 0 give (1+1)*(2+0) = 4.
                    decimal DishNum = (decimal.Parse(orderPackageDishRow["DishNum"].ToString()) + decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString())) * (decimal.Parse(packageDishInfo["DishNum"].ToString()) + decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()));
                    // With those numbers the gifted part is 1*2 + (1+1)*0 = 2, so the quantity
                    // shows "(含赠2)" before the unit.
                    string DishZengSongNum = (decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString()) > 0 || decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()) > 0) ? "(含赠" + this.getUnitFormatter(decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString()) * decimal.Parse(packageDishInfo["DishNum"].ToString()) + (decimal.Parse(orderPackageDishRow["DishNum"].ToString()) + decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString())) * decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()), orderPackageDishRow["UnitName"].ToString().Trim()) + ")" : "";
                    //菜品数量 0.100
                    dishNumFormatter = getUnitFormatter(DishNum, orderPackageDishRow["UnitName"].ToString().Trim()) + DishZengSongNum + orderPackageDishRow["UnitName"].ToString().Trim();
                }
               
                //菜品条数
                string dishTzs = "";
                // In this branch the count command uses a fixed font value of 2 instead of a param
                // setting.
                if (!object.Equals(orderPackageDishRow["DishTZS"], null) && decimal.Parse(orderPackageDishRow["DishTZS"].ToString()) != 0)
                    dishTzs = getAnotherPrintCmd("(" + orderPackageDishRow["DishTZS"].ToString() + "条/只)", 0, 2);
                // The count is appended directly after the quantity and unit.
                dishNumFormatter = dishNumFormatter + dishTzs;
                // For ChaiFen the "(赠)" marker goes in front of the quantity and count text.
                if (isChaiFen)
                {
                    dishNumFormatter = (iszengsong ? "(赠)" : "") + dishNumFormatter;
                }
                // The name line holds the prefix, "(套)", the name and the quantity. ZuoFa/KouWei
                // goes on the next line or between the name and the quantity, depending on
                // showNewLineForKWZF.
                if (param.showNewLineForKWZF)
                {
                    //添加【作法】、【口味】等信息
                    zhiZuoDanText.Append(DanJu.getPrintLine(param.showChuCaiWay && !string.IsNullOrEmpty(dishStatusDesc) ? dishStatusDesc + " (套)" + dishName + " " + dishNumFormatter : ((param.showChuCaiWay && string.IsNullOrEmpty(dishStatusDesc) && param.showJiForDish) ? "即 (套)" + dishName + " " +  dishNumFormatter : "(套)" + dishName + " " +  dishNumFormatter), 0, Convert.ToInt32(param.showDishFont))); //菜品名称
                    zhiZuoDanText.Append(DanJu.getPrintLine( zfName_kwName.Trim(), 0, Convert.ToInt32(param.showDishFont))); //菜品名称
                }
                else
                    //添加【作法】、【口味】等信息
                    zhiZuoDanText.Append(DanJu.getPrintLine(param.showChuCaiWay && !string.IsNullOrEmpty(dishStatusDesc) ? dishStatusDesc + " (套)" + dishName + zfName_kwName.Trim() + " " + dishNumFormatter : ((param.showChuCaiWay && string.IsNullOrEmpty(dishStatusDesc) && param.showJiForDish) ? "即 (套)" + dishName + zfName_kwName.Trim() + " " + dishNumFormatter : "(套)" + dishName + zfName_kwName.Trim() + " " + dishNumFormatter), 0, Convert.ToInt32(param.showDishFont))); //菜品名称

                // The 配菜 line works as elsewhere, including the write-back of the fallback font.
                if (orderPackageDishRow.ContainsKey("Memo6") && !object.Equals(orderPackageDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderPackageDishRow["Memo6"].ToString().Trim()))
                {//添加配菜信息
                    param.showDishPeiCaiFont = param.showDishPeiCaiFont ==null ? param.showDishFont : param.showDishPeiCaiFont;
                    zhiZuoDanText.Append(DanJu.getPrintLine("配菜:" + orderPackageDishRow["Memo6"].ToString().Trim(), 0, Convert.ToInt32(param.showDishPeiCaiFont)));
                }
                // A blank comes before the package line, which gives the package name, its DishNum
                // plus DishZengSongNum and its unit.
                zhiZuoDanText.Append(this.printBlank());
                //添加内部菜品信息
                zhiZuoDanText.Append(DanJu.getPrintLine("套餐【" + packageDishInfo["DishName"].ToString() + "】" + getUnitFormatter(decimal.Parse(packageDishInfo["DishNum"].ToString()) + decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()), packageDishInfo["UnitName"].ToString()) + packageDishInfo["UnitName"].ToString(), 0, 1));

                // The memo comes next, and then the gift reason looked up by OrderZhuoTaiDishID.
                if (!string.IsNullOrEmpty(orderdesc))
                {//添加强调信息
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine("备注:" + RemoveNewlineSymbol(orderdesc), 0, Convert.ToInt32(param.showDishFont)));
                }
                //添加赠菜原因
                getZhiZuoDanDishZengSongResonPrintText(zhiZuoDanText, dtZengSongDishResonSource, orderPackageDishRow["OrderZhuoTaiDishID"].ToString(), Convert.ToInt32(param.showDishFont), param.showZengSongReson);
                // The bottom table name and page number follow the same rules as the other
                // layouts.
                if (param.showBottomZhuoTai)
                {//在底部显示桌台信息
                    string pageNum = param.showPageNum ? " " + strPageNum : "";
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + pageNum, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                }
                else
                {
                    if (param.showPageNum)
                    {
                        zhiZuoDanText.Append(this.printBlank());
                        zhiZuoDanText.Append(DanJu.getPrintLine(strPageNum, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                    }
                }
                // The 划菜 marker line, the final blank and the cut command finish the package
                // ticket.
                if (param.showZhiZuoDanHuaDanHao && !object.Equals(orderPackageDishRow["HuaCaiNum"], null) && !string.IsNullOrEmpty(orderPackageDishRow["HuaCaiNum"].ToString().Trim()))
                {//显示制作单菜品划单号
                    zhiZuoDanText.Append(this.printBlank());    //添加纵向留白
                    zhiZuoDanText.Append("[tiaoma]" + orderPackageDishRow["HuaCaiNum"].ToString().Trim() + "\r\n");   //获取一维码打印方式
                }
                //添加纵向留白
                zhiZuoDanText.Append(this.printBlank());
                //添加切纸命令
                zhiZuoDanText.Append(this.printCutPage());
            }
        }

        /// <summary>
        /// 添加制作单文本信息（菜品）-拆分
        /// </summary>
        /// <param name="zhiZuoDanText">制作单文本</param>
        /// <param name="orderDishRow">点单明细信息</param>
        /// <param name="zhuoTaiName">桌台名称</param>
        /// <param name="peopleNum">客人人数</param>
        /// <param name="paramDishNum">菜品数量</param>
        /// <param name="paramMoney">菜品金额</param>
        protected override void addZhiZuoDanTextForChaiFen(StringBuilder zhiZuoDanText, Dictionary<string, object> orderDishRow, string zhuoTaiName, string peopleNum, string orderdesc, decimal paramDishNum, decimal paramMoney, bool iszengsong, string tmlcName)
        {
            //菜品状态  退
            string dishStatusDesc = orderDishRow["DishStatusDesc"].ToString().Trim();
            //菜品名称  鸟鱼汤
            string dishName = orderDishRow["DishName"].ToString().Trim();
            // The ChaiFen variant for plain dishes always prints the quantity and money it is
            // given. It has no order-number line, no page number and no gift reason. The layout is
            // still chosen by selTemplate == "1".
            if (param.selTemplate == "1")
            {
                this.generateDanJuTitleName(zhiZuoDanText);
                //添加打印分隔线
                zhiZuoDanText.Append(this.printSeparatedLine());
                // The timestamp follows the separator directly, because this variant does not
                // check showZhangDanHao.
                zhiZuoDanText.Append(DanJu.getPrintLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 0, 0));
                zhiZuoDanText.Append(DanJu.getPrintLine("点菜员：" + orderDishRow["SongDanUserName"].ToString().Trim() + (!param.showPeople ? "" : (!param.showPeopleNumBigFont ? "  人数：" + peopleNum + "人" : ""))
                    , 0, 0));
                //添加纵向留白
                zhiZuoDanText.Append(this.printBlank());
                //添加桌台名称
                zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + (!param.showPeople ? "" : (param.showPeopleNumBigFont ? " (" + peopleNum + "人)" : "")) + (string.IsNullOrEmpty(tmlcName) ? "" : (param.showTMLC ? "-" + tmlcName : "")), 1, Convert.ToInt32(param.showZhuoTaiFont)));
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 1));
                //作法口味
                string zfName_kwName = string.Empty;
                // Neither ZuoFaNames nor KouWeiNames is null-checked here, so both keys must hold
                // non-null values. Blank and "无" are still skipped.
                if (orderDishRow["ZuoFaNames"].ToString().Trim() != "" && orderDishRow["ZuoFaNames"].ToString().Trim() != "无")
                    zfName_kwName += orderDishRow["ZuoFaNames"].ToString().Trim();
                if (orderDishRow["KouWeiNames"].ToString().Trim() != "" && orderDishRow["KouWeiNames"].ToString().Trim() != "无")
                {
                    if (zfName_kwName != "")
                        zfName_kwName = zfName_kwName + " " + orderDishRow["KouWeiNames"].ToString().Trim();
                    else
                        zfName_kwName += orderDishRow["KouWeiNames"].ToString().Trim();
                }
                // The collected text is wrapped in parentheses as in the other variants.
                if (!string.IsNullOrEmpty(zfName_kwName))
                    zfName_kwName = "(" + zfName_kwName + ")";

                // The prefix and line placement rules are the same as in addZhiZuoDanText's first
                // layout.
                if (param.showNewLineForKWZF)
                {
                    zhiZuoDanText.Append(DanJu.getPrintLine(param.showChuCaiWay && !string.IsNullOrEmpty(dishStatusDesc) ? dishStatusDesc + " " + dishName : ((param.showChuCaiWay && string.IsNullOrEmpty(dishStatusDesc) && param.showJiForDish) ? "即 " + dishName : dishName), 0, Convert.ToInt32(param.showDishFont))); //菜品名称
                    //添加【作法】、【口味】等信息
                    zhiZuoDanText.Append(DanJu.getPrintLine(zfName_kwName, 0, Convert.ToInt32(param.showDishFont))); //菜品名称 
                }
                else
                    zhiZuoDanText.Append(DanJu.getPrintLine(param.showChuCaiWay && !string.IsNullOrEmpty(dishStatusDesc) ? dishStatusDesc + " " + dishName + zfName_kwName : ((param.showChuCaiWay && string.IsNullOrEmpty(dishStatusDesc) && param.showJiForDish) ? "即 " + dishName + zfName_kwName : dishName + zfName_kwName), 0, Convert.ToInt32(param.showDishFont))); //菜品名称 

                // The 配菜 line works as elsewhere and writes the fallback font into the shared
                // param object.
                if (orderDishRow.ContainsKey("Memo6") && !object.Equals(orderDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderDishRow["Memo6"].ToString().Trim()))
                {//添加配菜信息
                    param.showDishPeiCaiFont = param.showDishPeiCaiFont ==null ? param.showDishFont : param.showDishPeiCaiFont;
                    zhiZuoDanText.Append(DanJu.getPrintLine("配菜:" + orderDishRow["Memo6"].ToString().Trim(), 0, Convert.ToInt32(param.showDishPeiCaiFont)));
                }

                // The quantity is paramDishNum with its unit, after "数量:" and an optional "(赠)",
                // for example "数量:(赠)" plus the formatted number and unit.
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 1));
                //菜品数量 0.100
                string dishNumFormatter = "数量:" + (iszengsong ? "(赠)" : "") + getUnitFormatter(paramDishNum, orderDishRow["UnitName"].ToString().Trim()) + orderDishRow["UnitName"].ToString().Trim() + "";

                //如果允许显示 制作单菜品价格
                string zhiZhuoDanDishPriceText = string.Empty;
                // The price shown is always the paramMoney passed in, since this variant never
                // reads DishPaidMoney.
                if (param.showZhiZuoDanPrice)
                    zhiZhuoDanDishPriceText = getAnotherPrintCmd("  金额:" + Common.decimalFormatter(paramMoney), 0, Convert.ToInt32(param.showDishNumFont));
                //菜品条数
                string dishTzs = "";
                // DishTZS must be null or parseable as a decimal. Zero adds no count text.
                if (!object.Equals(orderDishRow["DishTZS"], null) && decimal.Parse(orderDishRow["DishTZS"].ToString()) != 0)
                    dishTzs = getAnotherPrintCmd("(" + orderDishRow["DishTZS"].ToString() + "条/只)", 0, Convert.ToInt32(param.showDishNumFont));
                // The quantity line is assembled as in addZhiZuoDanText: quantity alone with 1 as
                // the second argument, or combined with the price and count with 0.
                if (string.IsNullOrEmpty(dishTzs))
                {
                    if (string.IsNullOrEmpty(zhiZhuoDanDishPriceText))
                        zhiZuoDanText.Append(DanJu.getPrintLine(dishNumFormatter, 1, Convert.ToInt32(param.showDishNumFont))); //数量
                    else
                        zhiZuoDanText.Append(DanJu.getPrintLine(dishNumFormatter + zhiZhuoDanDishPriceText, 0, Convert.ToInt32(param.showDishNumFont))); //数量
                }
                else
                    zhiZuoDanText.Append(DanJu.getPrintLine(dishNumFormatter + dishTzs + zhiZhuoDanDishPriceText, 0, Convert.ToInt32(param.showDishNumFont))); //数量和条数

                // The memo is printed after a blank, with its newlines handled by
                // RemoveNewlineSymbol.
                if (!string.IsNullOrEmpty(orderdesc))
                {//添加强调信息
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine("备注:" + RemoveNewlineSymbol(orderdesc), 0, Convert.ToInt32(param.showDishFont)));
                }

                // The bottom table line has no page number appended, because this variant takes no
                // page text.
                if (param.showBottomZhuoTai)
                {//在底部显示桌台信息
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName, 1, Convert.ToInt32(param.showZhuoTaiFont)));

                }
                // The 划菜 marker, the final blank and the cut command close the ticket.
                if (param.showZhiZuoDanHuaDanHao && !object.Equals(orderDishRow["HuaCaiNum"], null) && !string.IsNullOrEmpty(orderDishRow["HuaCaiNum"].ToString().Trim()))
                {//显示制作单菜品划单号
                    zhiZuoDanText.Append(this.printBlank());    //添加纵向留白
                    zhiZuoDanText.Append("[tiaoma]" + orderDishRow["HuaCaiNum"].ToString().Trim() + "\r\n");   //获取一维码打印方式
                }
                //添加纵向留白
                zhiZuoDanText.Append(this.printBlank());
                //添加切纸命令
                zhiZuoDanText.Append(this.printCutPage());
            }
            else//第二套制作单模板
            {
                // In the second layout of this variant, the price is always paramMoney and is
                // attached to the table line.
                string zhiZhuoDanDishPriceText = string.Empty;
                //如果允许显示 制作单菜品价格
                if (param.showZhiZuoDanPrice)
                    zhiZhuoDanDishPriceText = "   金额:" + Common.decimalFormatter(paramMoney);
                // The header has no order-number line in this variant.
                this.generateDanJuTitleName(zhiZuoDanText);
                //添加打印分隔线
                zhiZuoDanText.Append(this.printSeparatedLine());
                //添加时间和点菜员、及人数
                zhiZuoDanText.Append(DanJu.getPrintLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " 点菜员：" + orderDishRow["SongDanUserName"].ToString().Trim() + (!param.showPeople ? "" : (!param.showPeopleNumBigFont ? "  人数：" + peopleNum + "人" : "")), 0, 0));
                // Single-space lines surround the table line, which carries the people count, the
                // TMLC suffix and the price.
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 0));
                //添加桌台名称
                zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + (!param.showPeople ? "" : (param.showPeopleNumBigFont ? "(" + peopleNum + "人)" : "")) + (string.IsNullOrEmpty(tmlcName) ? "" : (param.showTMLC ? "-" + tmlcName : "")) + zhiZhuoDanDishPriceText, 0, Convert.ToInt32(param.showZhuoTaiFont)));
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 0));
                //作法口味
                string zfName_kwName = string.Empty;
                // Both ZuoFaNames and KouWeiNames must be non-null here, as in the first layout of
                // this variant.
                if (orderDishRow["ZuoFaNames"].ToString().Trim() != "" && orderDishRow["ZuoFaNames"].ToString().Trim() != "无")
                    zfName_kwName += orderDishRow["ZuoFaNames"].ToString().Trim();
                if (orderDishRow["KouWeiNames"].ToString().Trim() != "" && orderDishRow["KouWeiNames"].ToString().Trim() != "无")
                {
                    if (zfName_kwName != "")
                        zfName_kwName = zfName_kwName + " " + orderDishRow["KouWeiNames"].ToString().Trim();
                    else
                        zfName_kwName += orderDishRow["KouWeiNames"].ToString().Trim();
                }
                if (!string.IsNullOrEmpty(zfName_kwName))
                    zfName_kwName = "(" + zfName_kwName + ")";
                //菜品数量 0.100
                string dishNumFormatter = getUnitFormatter(paramDishNum, orderDishRow["UnitName"].ToString().Trim()) + orderDishRow["UnitName"].ToString().Trim();
                //菜品条数
                string dishTzs = "";
                // The count uses showDishFont because it joins the dish name line.
                if (!object.Equals(orderDishRow["DishTZS"], null) && decimal.Parse(orderDishRow["DishTZS"].ToString()) != 0)
                    dishTzs = getAnotherPrintCmd("(" + orderDishRow["DishTZS"].ToString() + "条/只)", 0, Convert.ToInt32(param.showDishFont));
                // The count is appended after the quantity and unit, and "(赠)" is added in front
                // of both in the name line below.
                dishNumFormatter = dishNumFormatter + dishTzs;
                // The name line reads prefix, name, space, optional "(赠)", quantity and count. The
                // ZuoFa/KouWei text goes on its own line or right after the name, depending on
                // showNewLineForKWZF.
                if (param.showNewLineForKWZF)
                {
                    //添加【作法】、【口味】等信息
                    zhiZuoDanText.Append(DanJu.getPrintLine(param.showChuCaiWay && !string.IsNullOrEmpty(dishStatusDesc) ? dishStatusDesc + " " + dishName + " " + (iszengsong ? "(赠)" : "") + dishNumFormatter : ((param.showChuCaiWay && string.IsNullOrEmpty(dishStatusDesc) && param.showJiForDish) ? "即 " + dishName + " " + (iszengsong ? "(赠)" : "") + dishNumFormatter : dishName + " " + (iszengsong ? "(赠)" : "") + dishNumFormatter), 0, Convert.ToInt32(param.showDishFont))); //菜品名称
                    zhiZuoDanText.Append(DanJu.getPrintLine(zfName_kwName, 0, Convert.ToInt32(param.showDishFont))); //菜品名称
                }
                else
                    //添加【作法】、【口味】等信息
                    zhiZuoDanText.Append(DanJu.getPrintLine(param.showChuCaiWay && !string.IsNullOrEmpty(dishStatusDesc) ? dishStatusDesc + " " + dishName + zfName_kwName + " " + (iszengsong ? "(赠)" : "") + dishNumFormatter : ((param.showChuCaiWay && string.IsNullOrEmpty(dishStatusDesc) && param.showJiForDish) ? "即 " + dishName + zfName_kwName + " " + (iszengsong ? "(赠)" : "") + dishNumFormatter : dishName + zfName_kwName + " " + (iszengsong ? "(赠)" : "") + dishNumFormatter), 0, Convert.ToInt32(param.showDishFont))); //菜品名称

                // The 配菜 line works as elsewhere, with the fallback font written back into param.
                if (orderDishRow.ContainsKey("Memo6") && !object.Equals(orderDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderDishRow["Memo6"].ToString().Trim()))
                {//添加配菜信息
                    param.showDishPeiCaiFont = param.showDishPeiCaiFont ==null ? param.showDishFont : param.showDishPeiCaiFont;
                    zhiZuoDanText.Append(DanJu.getPrintLine("配菜:" + orderDishRow["Memo6"].ToString().Trim(), 0, Convert.ToInt32(param.showDishPeiCaiFont)));
                }

                // The memo follows the 配菜 line after a blank.
                if (!string.IsNullOrEmpty(orderdesc))
                {//添加强调信息
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine("备注:" + RemoveNewlineSymbol(orderdesc), 0, Convert.ToInt32(param.showDishFont)));
                }
                // Only the table name is repeated at the bottom, with no page text.
                if (param.showBottomZhuoTai)
                {//在底部显示桌台信息
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName, 1, Convert.ToInt32(param.showZhuoTaiFont)));

                }
                // The 划菜 marker, the final blank and the cut command end the ticket.
                if (param.showZhiZuoDanHuaDanHao && !object.Equals(orderDishRow["HuaCaiNum"], null) && !string.IsNullOrEmpty(orderDishRow["HuaCaiNum"].ToString().Trim()))
                {//显示制作单菜品划单号
                    zhiZuoDanText.Append(this.printBlank());    //添加纵向留白
                    zhiZuoDanText.Append("[tiaoma]" + orderDishRow["HuaCaiNum"].ToString().Trim() + "\r\n");   //获取一维码打印方式
                }
                //添加纵向留白
                zhiZuoDanText.Append(this.printBlank());
                //添加切纸命令
                zhiZuoDanText.Append(this.printCutPage());
            }
        }
        /// <summary>
        /// This is the ChaiFen variant for package dishes. It prints paramDishNum and paramMoney as
        /// given, with no multiplication by the package quantity. It has no order number, page
        /// number or gift reason, but it still prints the package line from packageDishInfo.
        /// </summary>
        protected override void addZhiZuoDanTaoCanTextForChaiFen(StringBuilder zhiZuoDanText, Dictionary<string, object> orderPackageDishRow, string zhuoTaiName, string peopleNum, Dictionary<string, object> packageDishInfo, string orderdesc, decimal paramDishNum, decimal paramMoney, bool iszengsong, string tmlcName)
        {
            //菜品状态  退
            string dishStatusDesc = orderPackageDishRow["DishStatusDesc"].ToString().Trim();
            //菜品名称  鸟鱼汤
            string dishName = orderPackageDishRow["DishName"].ToString().Trim();
            // The layout is chosen by the same exact comparison with "1".
            if (param.selTemplate == "1")
            {
                // The header has the title, the separator, the time and the staff line, and no
                // order number.
                this.generateDanJuTitleName(zhiZuoDanText);
                //添加打印分隔线
                zhiZuoDanText.Append(this.printSeparatedLine());
                zhiZuoDanText.Append(DanJu.getPrintLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 0, 0));
                zhiZuoDanText.Append(DanJu.getPrintLine("点菜员：" + orderPackageDishRow["SongDanUserName"].ToString().Trim() + (!param.showPeople ? "" : (!param.showPeopleNumBigFont ? "  人数：" + peopleNum + "人" : ""))
                    , 0, 0));
                //添加纵向留白
                zhiZuoDanText.Append(this.printBlank());
                //添加桌台名称
                zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + (!param.showPeople ? "" : (param.showPeopleNumBigFont ? " (" + peopleNum + "人)" : "")) + (string.IsNullOrEmpty(tmlcName) ? "" : (param.showTMLC ? "-" + tmlcName : "")), 1, Convert.ToInt32(param.showZhuoTaiFont)));
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 1));
                //作法口味
                string zfName_kwName = string.Empty;
                // ZuoFaNames must be non-null because it is read without a check. KouWeiNames is
                // null-checked.
                if (orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "" && orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "无")
                    zfName_kwName += orderPackageDishRow["ZuoFaNames"].ToString().Trim();
                if (!object.Equals(null, orderPackageDishRow["KouWeiNames"]) && !string.IsNullOrEmpty(orderPackageDishRow["KouWeiNames"].ToString().Trim()) && !object.Equals(orderPackageDishRow["KouWeiNames"].ToString().Trim(), "无"))
                {
                    if (zfName_kwName != "")
                        zfName_kwName = zfName_kwName + " " + orderPackageDishRow["KouWeiNames"].ToString().Trim();
                    else
                        zfName_kwName += orderPackageDishRow["KouWeiNames"].ToString().Trim();
                }
                // The collected ZuoFa/KouWei text is wrapped in parentheses when it is non-empty.
                if (!string.IsNullOrEmpty(zfName_kwName))
                    zfName_kwName = "(" + zfName_kwName + ")";
                // The "(套)" marker goes after any status or "即 " prefix and before the name.
                if (param.showNewLineForKWZF)
                {
                    zhiZuoDanText.Append(DanJu.getPrintLine(param.showChuCaiWay && !string.IsNullOrEmpty(dishStatusDesc) ? dishStatusDesc + " (套)" + dishName : ((param.showChuCaiWay && string.IsNullOrEmpty(dishStatusDesc) && param.showJiForDish) ? "即 (套)" + dishName : "(套)" + dishName), 0, Convert.ToInt32(param.showDishFont))); //菜品名称

                    zhiZuoDanText.Append(DanJu.getPrintLine(zfName_kwName.Trim(), 0, Convert.ToInt32(param.showDishFont))); //菜品名称
                }
                else
                    zhiZuoDanText.Append(DanJu.getPrintLine(param.showChuCaiWay && !string.IsNullOrEmpty(dishStatusDesc) ? dishStatusDesc + " (套)" + dishName + zfName_kwName.Trim() : ((param.showChuCaiWay && string.IsNullOrEmpty(dishStatusDesc) && param.showJiForDish) ? "即 (套)" + dishName + zfName_kwName.Trim() : "(套)" + dishName + zfName_kwName.Trim()), 0, Convert.ToInt32(param.showDishFont))); //菜品名称 

                if (orderPackageDishRow.ContainsKey("Memo6") && !object.Equals(orderPackageDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderPackageDishRow["Memo6"].ToString().Trim()))
                {//添加配菜信息
                    // The 配菜 line works as elsewhere, with the fallback font written back into the
                    // shared param object.
                    param.showDishPeiCaiFont = param.showDishPeiCaiFont ==null ? param.showDishFont : param.showDishPeiCaiFont;
                    zhiZuoDanText.Append(DanJu.getPrintLine("配菜:" + orderPackageDishRow["Memo6"].ToString().Trim(), 0, Convert.ToInt32(param.showDishPeiCaiFont)));
                }
                // A spacer comes before the labelled quantity line built from paramDishNum and its
                // unit.
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 1));
                //菜品数量 0.100
                string dishNumFormatter = "数量:" + (iszengsong ? "(赠)" : "") + getUnitFormatter(paramDishNum, orderPackageDishRow["UnitName"].ToString().Trim()) + orderPackageDishRow["UnitName"].ToString().Trim() + "";

                //如果允许显示 制作单菜品价格
                string zhiZhuoDanDishPriceText = string.Empty;
                // The price text is built from the paramMoney passed in.
                if (param.showZhiZuoDanPrice)
                    zhiZhuoDanDishPriceText = getAnotherPrintCmd("  金额:" + Common.decimalFormatter(paramMoney), 0, Convert.ToInt32(param.showDishNumFont));
                //菜品条数
                string dishTzs = "";
                if (!object.Equals(orderPackageDishRow["DishTZS"], null) && decimal.Parse(orderPackageDishRow["DishTZS"].ToString()) != 0)
                    dishTzs = getAnotherPrintCmd("(" + orderPackageDishRow["DishTZS"].ToString() + "条/只)", 0, Convert.ToInt32(param.showDishNumFont));
                // As in the other package first layout, when a count exists the price is left off
                // the quantity line.
                if (string.IsNullOrEmpty(dishTzs))
                {
                    if (string.IsNullOrEmpty(zhiZhuoDanDishPriceText))
                        zhiZuoDanText.Append(DanJu.getPrintLine(dishNumFormatter, 1, Convert.ToInt32(param.showDishNumFont))); //数量
                    else
                        zhiZuoDanText.Append(DanJu.getPrintLine(dishNumFormatter + zhiZhuoDanDishPriceText, 0, Convert.ToInt32(param.showDishNumFont))); //数量
                }
                else
                    zhiZuoDanText.Append(DanJu.getPrintLine(dishNumFormatter + dishTzs, 0, Convert.ToInt32(param.showDishNumFont))); //数量和条数
                // A blank comes before the package line, which gives the package name, DishNum
                // plus DishZengSongNum and the unit.
                zhiZuoDanText.Append(this.printBlank());

                //添加内部菜品信息
                zhiZuoDanText.Append(DanJu.getPrintLine("套餐【" + packageDishInfo["DishName"].ToString() + "】" + getUnitFormatter(decimal.Parse(packageDishInfo["DishNum"].ToString()) + decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()), packageDishInfo["UnitName"].ToString()) + packageDishInfo["UnitName"].ToString(), 0, 1));

                // The memo is printed after a blank only when orderdesc is non-empty.
                if (!string.IsNullOrEmpty(orderdesc))
                {//添加强调信息
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine("备注:" + RemoveNewlineSymbol(orderdesc), 0, Convert.ToInt32(param.showDishFont)));
                }

                // Only the table name is repeated at the bottom, since no page text is passed in.
                if (param.showBottomZhuoTai)
                {//在底部显示桌台信息
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                }
                // The 划菜 marker, the final blank and the cut command close the ticket.
                if (param.showZhiZuoDanHuaDanHao && !object.Equals(orderPackageDishRow["HuaCaiNum"], null) && !string.IsNullOrEmpty(orderPackageDishRow["HuaCaiNum"].ToString().Trim()))
                {//显示制作单菜品划单号
                    zhiZuoDanText.Append(this.printBlank());    //添加纵向留白
                    zhiZuoDanText.Append("[tiaoma]" + orderPackageDishRow["HuaCaiNum"].ToString().Trim() + "\r\n");   //获取一维码打印方式
                }
                //添加纵向留白
                zhiZuoDanText.Append(this.printBlank());
                //添加切纸命令
                zhiZuoDanText.Append(this.printCutPage());
            }
            else//第二套制作单模板
            {
                // The price for the second layout is paramMoney, attached to the end of the table
                // line.
                string zhiZhuoDanDishPriceText = string.Empty;
                //如果允许显示 制作单菜品价格
                if (param.showZhiZuoDanPrice)
                    zhiZhuoDanDishPriceText = "   金额:" + Common.decimalFormatter(paramMoney);
                // The header has no order-number line, and the time and staff name share one line.
                this.generateDanJuTitleName(zhiZuoDanText);
                //添加打印分隔线
                zhiZuoDanText.Append(this.printSeparatedLine());
                //添加时间和点菜员、及人数
                zhiZuoDanText.Append(DanJu.getPrintLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " 点菜员：" + orderPackageDishRow["SongDanUserName"].ToString().Trim() + (!param.showPeople ? "" : (!param.showPeopleNumBigFont ? "  人数：" + peopleNum + "人" : "")), 0, 0));
                // Single-space lines surround the table line.
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 0));
                //添加桌台名称
                zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + (!param.showPeople ? "" : (param.showPeopleNumBigFont ? "(" + peopleNum + "人)" : "")) + (string.IsNullOrEmpty(tmlcName) ? "" : (param.showTMLC ? "-" + tmlcName : "")) + zhiZhuoDanDishPriceText, 0, Convert.ToInt32(param.showZhuoTaiFont)));
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 0));
                //作法口味
                string zfName_kwName = string.Empty;
                // ZuoFaNames must be non-null here as well. KouWeiNames is null-checked.
                if (orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "" && orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "无")
                    zfName_kwName += orderPackageDishRow["ZuoFaNames"].ToString().Trim();
                if (!object.Equals(null, orderPackageDishRow["KouWeiNames"]) && !string.IsNullOrEmpty(orderPackageDishRow["KouWeiNames"].ToString().Trim()) && !object.Equals(orderPackageDishRow["KouWeiNames"].ToString().Trim(), "无"))
                {
                    if (zfName_kwName != "")
                        zfName_kwName = zfName_kwName + " " + orderPackageDishRow["KouWeiNames"].ToString().Trim();
                    else
                        zfName_kwName += orderPackageDishRow["KouWeiNames"].ToString().Trim();
                }
                if (!string.IsNullOrEmpty(zfName_kwName))
                    zfName_kwName = "(" + zfName_kwName + ")";
                //菜品数量 0.100
                string dishNumFormatter = getUnitFormatter(paramDishNum, orderPackageDishRow["UnitName"].ToString().Trim()) + orderPackageDishRow["UnitName"].ToString().Trim();
                //菜品条数
                string dishTzs = "";
                // The count command uses a fixed font value of 2 in this branch.
                if (!object.Equals(orderPackageDishRow["DishTZS"], null) && decimal.Parse(orderPackageDishRow["DishTZS"].ToString()) != 0)
                    dishTzs = getAnotherPrintCmd("(" + orderPackageDishRow["DishTZS"].ToString() + "条/只)", 0, 2);
                // The count is appended directly after the paramDishNum quantity and unit.
                dishNumFormatter = dishNumFormatter + dishTzs;
                // The name line holds the prefix, "(套)", the name, an optional "(赠)" and the
                // quantity. ZuoFa/KouWei placement depends on showNewLineForKWZF.
                if (param.showNewLineForKWZF)
                {
                    //添加【作法】、【口味】等信息
                    zhiZuoDanText.Append(DanJu.getPrintLine(param.showChuCaiWay && !string.IsNullOrEmpty(dishStatusDesc) ? dishStatusDesc + " (套)" + dishName + " " + (iszengsong ? "(赠)" : "") + dishNumFormatter : ((param.showChuCaiWay && string.IsNullOrEmpty(dishStatusDesc) && param.showJiForDish) ? "即 (套)" + dishName + " " + (iszengsong ? "(赠)" : "") + dishNumFormatter : "(套)" + dishName + " " + (iszengsong ? "(赠)" : "") + dishNumFormatter), 0, Convert.ToInt32(param.showDishFont))); //菜品名称
                    zhiZuoDanText.Append(DanJu.getPrintLine(zfName_kwName.Trim(), 0, Convert.ToInt32(param.showDishFont))); //菜品名称
                }
                else
                    //添加【作法】、【口味】等信息
                    zhiZuoDanText.Append(DanJu.getPrintLine(param.showChuCaiWay && !string.IsNullOrEmpty(dishStatusDesc) ? dishStatusDesc + " (套)" + dishName + zfName_kwName.Trim() + " " + (iszengsong ? "(赠)" : "") + dishNumFormatter : ((param.showChuCaiWay && string.IsNullOrEmpty(dishStatusDesc) && param.showJiForDish) ? "即 (套)" + dishName + zfName_kwName.Trim() + " " + (iszengsong ? "(赠)" : "") + dishNumFormatter : "(套)" + dishName + zfName_kwName.Trim() + " " + (iszengsong ? "(赠)" : "") + dishNumFormatter), 0, Convert.ToInt32(param.showDishFont))); //菜品名称

                // The 配菜 line works as elsewhere and writes the fallback font into the shared
                // param object.
                if (orderPackageDishRow.ContainsKey("Memo6") && !object.Equals(orderPackageDishRow["Memo6"], null) && !string.IsNullOrEmpty(orderPackageDishRow["Memo6"].ToString().Trim()))
                {//添加配菜信息
                    param.showDishPeiCaiFont = param.showDishPeiCaiFont ==null ? param.showDishFont : param.showDishPeiCaiFont;
                    zhiZuoDanText.Append(DanJu.getPrintLine("配菜:" + orderPackageDishRow["Memo6"].ToString().Trim(), 0, Convert.ToInt32(param.showDishPeiCaiFont)));
                }
                // A blank comes before the package line, which gives the package name, its summed
                // quantity and its unit.
                zhiZuoDanText.Append(this.printBlank());
                //添加内部菜品信息
                zhiZuoDanText.Append(DanJu.getPrintLine("套餐【" + packageDishInfo["DishName"].ToString() + "】" + getUnitFormatter(decimal.Parse(packageDishInfo["DishNum"].ToString()) + decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()), packageDishInfo["UnitName"].ToString()) + packageDishInfo["UnitName"].ToString(), 0, 1));

                // The memo comes after the package line.
                if (!string.IsNullOrEmpty(orderdesc))
                {//添加强调信息
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine("备注:" + RemoveNewlineSymbol(orderdesc), 0, Convert.ToInt32(param.showDishFont)));
                }
                // Only the table name is repeated at the bottom, with no page text.
                if (param.showBottomZhuoTai)
                {//在底部显示桌台信息
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                }
                // The 划菜 marker, the final blank and the cut command end the package ticket.
                if (param.showZhiZuoDanHuaDanHao && !object.Equals(orderPackageDishRow["HuaCaiNum"], null) && !string.IsNullOrEmpty(orderPackageDishRow["HuaCaiNum"].ToString().Trim()))
                {//显示制作单菜品划单号
                    zhiZuoDanText.Append(this.printBlank());    //添加纵向留白
                    zhiZuoDanText.Append("[tiaoma]" + orderPackageDishRow["HuaCaiNum"].ToString().Trim() + "\r\n");   //获取一维码打印方式
                }
                //添加纵向留白
                zhiZuoDanText.Append(this.printBlank());
                //添加切纸命令
                zhiZuoDanText.Append(this.printCutPage());
            }
        }
    }
}
