/*
 * Appends one complete printable slip per call to a caller-owned StringBuilder, for either a
 * single dish row or a package member row, each in a split (ChaiFen) and an unsplit form. Every
 * builder branches on param.selTemplate. The value "1" stacks the header, dish name and quantity
 * on separate lines, and any other value packs the timestamp with the sender and the dish name
 * with its quantity. Row values come from dictionaries keyed by column name and layout switches
 * from the inherited param object, while text passes through DanJu.getPrintLine and the inherited
 * helpers getUnitFormatter, getAnotherPrintCmd, printBlank and printCutPage. Each slip ends with a
 * blank line and a cut. param.showDishPeiCaiFont is written back whenever a Memo6 line prints, so
 * that fallback carries into later calls on the same param.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace AlsaTec
{
    /// <summary>
    /// Subclass of ZhiZuoDan that overrides the parameter source and the four slip builders. The
    /// builders only append to the StringBuilder they are given and return nothing, so the caller
    /// owns the buffer and everything done with it afterwards.
    /// </summary>
    public class ZhiZuoDan58 : ZhiZuoDan
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public ZhiZuoDan58()
        {
            // Fixes the paper type on the parameterless path. E_PaperType.五十八毫米 is the only value
            // either constructor assigns.
            this.paperType = E_PaperType.五十八毫米;
        }
        /// <summary>
        /// 构造函数带参数cmd
        /// </summary>
        public ZhiZuoDan58(System.Data.IDbCommand cmd) : base(cmd)
        {
            // The base(cmd) constructor runs before this body, so this assignment replaces any
            // paperType the base sets while handling cmd.
            this.paperType = E_PaperType.五十八毫米;
        }
        #endregion
        /// <summary>
        /// Returns whatever Common.getSystemConfig yields for the key "ZhiZuoDan", called with an
        /// empty string as the second argument. The value is passed back unchanged, with no parsing
        /// here.
        /// </summary>
        protected override string getDanJuParam()
        {
            return Common.getSystemConfig("ZhiZuoDan", "");
        }

        #region 组织打印文本
        /// <summary>
        /// Appends one single-dish slip. orderDishRow must contain every key read below:
        /// DishStatusDesc, DishName, SongDanUserName, ZuoFaNames, KouWeiNames, UnitName, DishTZS,
        /// UID and HuaCaiNum, plus DishName2 when aliases show and DishNum, DishZengSongNum and
        /// DishPaidMoney when isChaiFen is false. A missing key makes the dictionary indexer throw
        /// KeyNotFoundException; only Memo6 is probed first.
        /// </summary>
        protected override void addZhiZuoDanText(StringBuilder zhiZuoDanText, Dictionary<string, object> orderDishRow, string zhuoTaiName, string peopleNum, string orderdesc, decimal paramDishNum, decimal paramMoney, bool iszengsong, bool isChaiFen, System.Data.DataTable dtZengSongDishResonSource, string tmlcName, string ordercode, string strPageNum)
        {
            // Trimmed so that whitespace-only status text counts as empty in the showChuCaiWay
            // tests further down.
            string strDishStatusDesc = orderDishRow["DishStatusDesc"].ToString().Trim();
            string strDishName = orderDishRow["DishName"].ToString().Trim();
            // DishName2 follows the name after one space, so "N" and "M" give "N M". An empty
            // DishName2 still leaves a trailing space after the name.
            if (param.showDishAlias)
            {
                strDishName = strDishName + " " + orderDishRow["DishName2"].ToString().Trim();
            }

            // The template is compared as a string, so every other value, null included, takes the
            // compact layout in the else branch.
            if (param.selTemplate == "1")
            {
                // Header order: title and separator, then the order code only when showZhangDanHao
                // is set, then the current time on its own line.
                generateDanJuTitleName(zhiZuoDanText);
                zhiZuoDanText.Append(printSeparatedLine());
                if (param.showZhangDanHao) zhiZuoDanText.Append(DanJu.getPrintLine("单号：" + ordercode));
                // DateTime.Now is read while the text is built, so the printed time is the build
                // time, not a value taken from the row.
                zhiZuoDanText.Append(DanJu.getPrintLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                // The people count joins the sender line only when showPeople is on and
                // showPeopleNumBigFont is off. With both on, it moves to the zhuoTaiName line
                // below instead, so it prints at most once.
                zhiZuoDanText.Append(DanJu.getPrintLine(("送单人：" + orderDishRow["SongDanUserName"].ToString().Trim()) + (param.showPeople ? (!param.showPeopleNumBigFont ? ("  人数：" + peopleNum + "人") : "") : "")));
                // Example: zhuoTaiName "A1", peopleNum "4", showPeople and showPeopleNumBigFont
                // on, tmlcName "X" and showTMLC on give "A1 (4人)-X". An empty tmlcName drops the
                // suffix whatever showTMLC says. Font settings pass through Convert.ToInt32, so
                // they must hold integer-convertible values.
                zhiZuoDanText.Append(DanJu.getPrintLine((zhuoTaiName + (param.showPeople ? (param.showPeopleNumBigFont ? (" (" + peopleNum + "人)") : "") : "") + (string.IsNullOrEmpty(tmlcName) ? "" : (param.showTMLC ? ("-" + tmlcName) : ""))), 1, Convert.ToInt32(param.showZhuoTaiFont)));

                // Spacer separating the header block from the dish block.
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 1));
                // strKouZheng joins ZuoFaNames and then KouWeiNames, keeping each only when it is
                // non-empty after trimming and not "无". Equals(null, x) is false for DBNull, and
                // DBNull.ToString() is empty, so database nulls fall out through the empty-string
                // test.
                string strKouZheng = string.Empty;
                if (!Equals(null, orderDishRow["ZuoFaNames"]) && orderDishRow["ZuoFaNames"].ToString().Trim() != "" && orderDishRow["ZuoFaNames"].ToString().Trim() != "无")
                {
                    strKouZheng += orderDishRow["ZuoFaNames"].ToString().Trim();
                }
                if (!Equals(null, orderDishRow["KouWeiNames"]) && orderDishRow["KouWeiNames"].ToString().Trim() != "" && orderDishRow["KouWeiNames"].ToString().Trim() != "无")
                {
                    // A separating space is added only when ZuoFaNames already contributed. "A"
                    // and "B" give "A B", while "无" and "B" give just "B".
                    if (strKouZheng != "")
                    { strKouZheng = strKouZheng + " " + orderDishRow["KouWeiNames"].ToString().Trim(); }
                    else
                    { strKouZheng += orderDishRow["KouWeiNames"].ToString().Trim(); }
                }

                // Brackets wrap only non-empty text, so with neither part present the suffix stays
                // empty and the dish line is unchanged.
                if (!string.IsNullOrEmpty(strKouZheng))
                { strKouZheng = "(" + strKouZheng + ")"; }
                // showNewLineForKWZF puts the bracketed text on its own line after the dish name.
                // When strKouZheng is empty, that second getPrintLine call still runs with an
                // empty string.
                if (param.showNewLineForKWZF)
                {
                    // Prefix choice: with showChuCaiWay and a status description, the description
                    // and a space lead. With showChuCaiWay, no description and showJiForDish, "即 "
                    // leads. Otherwise the bare name prints. Example: status "S", name "N" and
                    // showChuCaiWay on give "S N".
                    zhiZuoDanText.Append(DanJu.getPrintLine((param.showChuCaiWay && !string.IsNullOrEmpty(strDishStatusDesc)) ? (strDishStatusDesc + " " + strDishName) : ((param.showChuCaiWay && string.IsNullOrEmpty(strDishStatusDesc) && param.showJiForDish) ? ("即 " + strDishName) : strDishName), 0, Convert.ToInt32(param.showDishFont)));
                    zhiZuoDanText.Append(DanJu.getPrintLine(strKouZheng, 0, Convert.ToInt32(param.showDishFont)));
                }
                else
                {
                    // Same prefix rules as the split-line case, with strKouZheng glued straight
                    // after the name without a space, e.g. "S N(A B)".
                    zhiZuoDanText.Append(DanJu.getPrintLine((param.showChuCaiWay && !string.IsNullOrEmpty(strDishStatusDesc)) ? (strDishStatusDesc + " " + strDishName + strKouZheng) : ((param.showChuCaiWay && string.IsNullOrEmpty(strDishStatusDesc) && param.showJiForDish) ? ("即 " + strDishName + strKouZheng) : strDishName + strKouZheng), 0, Convert.ToInt32(param.showDishFont)));
                }

                // Memo6 is the only column checked with Keys.Contains, so rows lacking it skip
                // this line instead of throwing.
                if (orderDishRow.Keys.Contains("Memo6") && !Equals(null, orderDishRow["Memo6"]) && !string.IsNullOrEmpty(orderDishRow["Memo6"].ToString().Trim()))
                {
                    // An unset showDishPeiCaiFont is filled with showDishFont on the shared param
                    // object, so from here on every later slip built with this param sees the
                    // filled value.
                    param.showDishPeiCaiFont = param.showDishPeiCaiFont == null ? param.showDishFont : param.showDishPeiCaiFont;
                    zhiZuoDanText.Append(DanJu.getPrintLine("配菜:" + orderDishRow["Memo6"].ToString().Trim(), 0, Convert.ToInt32(param.showDishPeiCaiFont)));
                }
                // Spacer between the dish text and the quantity line.
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 1));
                string strNum = string.Empty;
                string strPrice = string.Empty;
                // Split path: the caller's paramDishNum is the printed amount, and iszengsong
                // inserts "(赠)" right after the label. The row's own DishNum and DishZengSongNum
                // are not read.
                if (isChaiFen)
                {
                    strNum = "数量:" + (iszengsong ? "(赠)" : "") + getUnitFormatter(paramDishNum, orderDishRow["UnitName"].ToString().Trim()) + orderDishRow["UnitName"].ToString().Trim();

                }
                else
                {
                    // Unsplit path: the printed total is DishNum plus DishZengSongNum, with the
                    // gift part noted separately. Example: DishNum 2 and DishZengSongNum 1 give
                    // the formatted 3, then "(含赠" with the formatted 1 and ")", then UnitName.
                    // decimal.Parse throws on empty or non-numeric text, so both columns must hold
                    // numbers.
                    string strZengSong = decimal.Parse(orderDishRow["DishZengSongNum"].ToString()) > 0 ? ("(含赠" + getUnitFormatter(decimal.Parse(orderDishRow["DishZengSongNum"].ToString()), orderDishRow["UnitName"].ToString().Trim()) + ")") : "";
                    strNum = "数量:" + getUnitFormatter(decimal.Parse(orderDishRow["DishNum"].ToString()) + decimal.Parse(orderDishRow["DishZengSongNum"].ToString()), orderDishRow["UnitName"].ToString().Trim()) + strZengSong + orderDishRow["UnitName"].ToString().Trim();
                    // Overwrites the paramMoney parameter with DishPaidMoney, so the caller's
                    // value only matters on the split path. The reassignment stays local to this
                    // call.
                    paramMoney = decimal.Parse(orderDishRow["DishPaidMoney"].ToString());
                }

                // The amount is wrapped by getAnotherPrintCmd in showDishNumFont and later
                // concatenated after strNum inside a single getPrintLine call.
                if (param.showZhiZuoDanPrice)
                    strPrice = getAnotherPrintCmd(" 金额:" + Common.decimalFormatter(paramMoney), 0, Convert.ToInt32(param.showDishNumFont));

                // The count prints only when DishTZS is not null and parses to a non-zero number.
                // DBNull passes the null test and reaches decimal.Parse, so the column must carry
                // numeric text whenever it is not null.
                string strtzs = "";
                if (!Equals(null, orderDishRow["DishTZS"]) && decimal.Parse(orderDishRow["DishTZS"].ToString()) != 0)
                {
                    strtzs = getAnotherPrintCmd("(" + (orderDishRow["DishTZS"].ToString()) + "条/只)", 0, Convert.ToInt32(param.showDishNumFont));
                }
                // Three outcomes. With neither count nor price, the quantity prints alone with
                // second argument 1. With a price but no count, the price follows the quantity. A
                // count takes the price's place, so the amount is never printed when DishTZS is
                // non-zero.
                if (string.IsNullOrEmpty(strtzs))
                {
                    if (string.IsNullOrEmpty(strPrice))
                        zhiZuoDanText.Append(DanJu.getPrintLine(strNum, 1, Convert.ToInt32(param.showDishNumFont)));
                    else
                        zhiZuoDanText.Append(DanJu.getPrintLine(strNum + strPrice, 0, Convert.ToInt32(param.showDishNumFont)));
                }
                else
                {
                    zhiZuoDanText.Append(DanJu.getPrintLine(strNum + strtzs, 0, Convert.ToInt32(param.showDishNumFont)));
                }

                // The order remark comes after a blank line and is passed through
                // ZhiZuoDan.RemoveNewlineSymbol before being labelled; an empty or null orderdesc
                // prints nothing.
                if (!string.IsNullOrEmpty(orderdesc))
                {
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine("备注:" + ZhiZuoDan.RemoveNewlineSymbol(orderdesc), 0, Convert.ToInt32(param.showDishFont)));
                }
                //赠送原因（非零售去的赠送原因为空）
                getZhiZuoDanDishZengSongResonPrintText(zhiZuoDanText, dtZengSongDishResonSource, orderDishRow["UID"].ToString(), Convert.ToInt32(param.showDishFont), param.showZengSongReson);

                // With showBottomZhuoTai, zhuoTaiName repeats at the bottom, followed by a space
                // and strPageNum when showPageNum is on. Example: "A1" and "1/2" give "A1 1/2".
                // Without showBottomZhuoTai, only the page number prints, and only if enabled.
                if (param.showBottomZhuoTai)
                {
                    string pageStr = param.showPageNum ? " " + strPageNum : "";
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + pageStr, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                }
                else
                {
                    if (param.showPageNum)
                    {
                        zhiZuoDanText.Append(this.printBlank());
                        zhiZuoDanText.Append(DanJu.getPrintLine(strPageNum, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                    }
                }

                // HuaCaiNum is emitted inside a "[tiaoma]" marker appended raw with CR LF rather
                // than through getPrintLine. It appears only when showZhiZuoDanHuaDanHao is on and
                // the trimmed value is non-empty.
                if (param.showZhiZuoDanHuaDanHao && !Equals(null, orderDishRow["HuaCaiNum"]) && !string.IsNullOrEmpty(orderDishRow["HuaCaiNum"].ToString().Trim()))
                {
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append("[tiaoma]" + orderDishRow["HuaCaiNum"].ToString().Trim() + "\r\n");
                }
                // Each template-1 slip closes with a blank and a cut, so every call leaves one
                // self-contained slip in the shared buffer.
                zhiZuoDanText.Append(this.printBlank());
                zhiZuoDanText.Append(this.printCutPage());
            }
            else
            {
                // Compact template: the amount is settled first because it is appended to the
                // zhuoTaiName line, not to the quantity. Unsplit uses the row's DishPaidMoney,
                // split uses paramMoney, and the string stays empty when showZhiZuoDanPrice is
                // off.
                string strPrice = string.Empty;
                if (param.showZhiZuoDanPrice && !isChaiFen)
                {
                    strPrice = " 金额:" + Common.decimalFormatter(decimal.Parse(orderDishRow["DishPaidMoney"].ToString()));
                }
                else if (param.showZhiZuoDanPrice && isChaiFen)
                {
                    strPrice = " 金额:" + Common.decimalFormatter(paramMoney);
                }


                // Title, separator and optional order code match template "1"; the layouts diverge
                // from the next line on.
                generateDanJuTitleName(zhiZuoDanText);
                zhiZuoDanText.Append(printSeparatedLine());
                if (param.showZhangDanHao) zhiZuoDanText.Append(DanJu.getPrintLine("单号：" + ordercode));
                // Timestamp, sender and the small-font people count share one line here, instead
                // of the two lines template "1" uses.
                zhiZuoDanText.Append(DanJu.getPrintLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + (" 送单人：" + orderDishRow["SongDanUserName"].ToString().Trim()) + (param.showPeople ? (!param.showPeopleNumBigFont ? ("  人数：" + peopleNum + "人") : "") : "")));
                // Spacer calls here pass two arguments, unlike the three-argument spacers of
                // template "1".
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1));
                // Example: "A1" with the big-font count "(4人)", no tmlcName and a price gives "A1
                // (4人) 金额:" followed by Common.decimalFormatter's output.
                zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + (param.showPeople ? (param.showPeopleNumBigFont ? (" (" + peopleNum + "人)") : "") : "") + (string.IsNullOrEmpty(tmlcName) ? "" : (param.showTMLC ? ("-" + tmlcName) : "")) + strPrice, 0, Convert.ToInt32(param.showZhuoTaiFont)));
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1));

                // Same ZuoFaNames/KouWeiNames joining and bracketing as in template "1".
                string strKouZheng = string.Empty;
                if (!Equals(null, orderDishRow["ZuoFaNames"]) && orderDishRow["ZuoFaNames"].ToString().Trim() != "" && orderDishRow["ZuoFaNames"].ToString().Trim() != "无")
                {
                    strKouZheng += orderDishRow["ZuoFaNames"].ToString().Trim();
                }
                if (!Equals(null, orderDishRow["KouWeiNames"]) && orderDishRow["KouWeiNames"].ToString().Trim() != "" && orderDishRow["KouWeiNames"].ToString().Trim() != "无")
                {
                    if (strKouZheng != "")
                    { strKouZheng = strKouZheng + " " + orderDishRow["KouWeiNames"].ToString().Trim(); }
                    else
                    { strKouZheng += orderDishRow["KouWeiNames"].ToString().Trim(); }
                }
                if (!string.IsNullOrEmpty(strKouZheng))
                { strKouZheng = "(" + strKouZheng + ")"; }

                // Here the unsplit quantity is DishNum alone, without adding DishZengSongNum and
                // without the "(含赠…)" note that template "1" prints.
                string strNum = string.Empty;
                if (isChaiFen)
                {
                    strNum = "数量:" + (iszengsong ? "(赠)" : "") + getUnitFormatter(paramDishNum, orderDishRow["UnitName"].ToString().Trim()) + orderDishRow["UnitName"].ToString().Trim();

                }
                else
                {
                    strNum = "数量:" + getUnitFormatter(decimal.Parse(orderDishRow["DishNum"].ToString()), orderDishRow["UnitName"].ToString().Trim()) + orderDishRow["UnitName"].ToString().Trim();
                }
                // The count is wrapped in showDishFont rather than showDishNumFont, because in
                // this layout the quantity ends up on the dish-name line printed in showDishFont.
                string strtzs = "";
                if (!Equals(null, orderDishRow["DishTZS"]) && decimal.Parse(orderDishRow["DishTZS"].ToString()) != 0)
                {
                    strtzs = getAnotherPrintCmd("(" + (orderDishRow["DishTZS"].ToString()) + "条/只)", 0, Convert.ToInt32(param.showDishFont));
                }
                strNum += strtzs;
                // On the split path with iszengsong set, "(赠)" is also placed in front of the
                // assembled quantity text.
                if (isChaiFen)
                {
                    strNum = (iszengsong ? "(赠)" : "") + strNum;
                }

                // Dish name and quantity share one line. Example: name "N", strKouZheng "(A)" and
                // strNum "Q" give "N(A) Q" inline, or "N Q" followed by a separate "(A)" line when
                // showNewLineForKWZF is on.
                if (param.showNewLineForKWZF)
                {
                    zhiZuoDanText.Append(DanJu.getPrintLine((param.showChuCaiWay && !string.IsNullOrEmpty(strDishStatusDesc)) ? (strDishStatusDesc + " " + strDishName + " " + strNum) : ((param.showChuCaiWay && string.IsNullOrEmpty(strDishStatusDesc) && param.showJiForDish) ? ("即 " + strDishName + " " + strNum) : strDishName + " " + strNum), 0, Convert.ToInt32(param.showDishFont)));
                    zhiZuoDanText.Append(DanJu.getPrintLine(strKouZheng, 0, Convert.ToInt32(param.showDishFont)));
                }
                else
                    zhiZuoDanText.Append(DanJu.getPrintLine((param.showChuCaiWay && !string.IsNullOrEmpty(strDishStatusDesc)) ? (strDishStatusDesc + " " + strDishName + strKouZheng + " " + strNum) : ((param.showChuCaiWay && string.IsNullOrEmpty(strDishStatusDesc) && param.showJiForDish) ? ("即 " + strDishName + strKouZheng + " " + strNum) : strDishName + strKouZheng + " " + strNum), 0, Convert.ToInt32(param.showDishFont)));

                // Memo6 line uses the same write-back fallback for showDishPeiCaiFont as template
                // "1".
                if (orderDishRow.Keys.Contains("Memo6") && !Equals(null, orderDishRow["Memo6"]) && !string.IsNullOrEmpty(orderDishRow["Memo6"].ToString().Trim()))
                {
                    param.showDishPeiCaiFont = param.showDishPeiCaiFont == null ? param.showDishFont : param.showDishPeiCaiFont;
                    zhiZuoDanText.Append(DanJu.getPrintLine("配菜:" + orderDishRow["Memo6"].ToString().Trim(), 0, Convert.ToInt32(param.showDishPeiCaiFont)));
                }
                // Remark, gift reason by UID, bottom zhuoTaiName or page number, marker line and
                // cut follow the same order as template "1".
                if (!string.IsNullOrEmpty(orderdesc))
                {
                    zhiZuoDanText.Append(printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine("备注:" + ZhiZuoDan.RemoveNewlineSymbol(orderdesc), 0, Convert.ToInt32(param.showDishFont)));
                }
                //赠送原因（非零售去的赠送原因为空）
                getZhiZuoDanDishZengSongResonPrintText(zhiZuoDanText, dtZengSongDishResonSource, orderDishRow["UID"].ToString(), Convert.ToInt32(param.showDishFont), param.showZengSongReson);

                // Example: showBottomZhuoTai and showPageNum on with "A1" and "2/3" print "A1
                // 2/3".
                if (param.showBottomZhuoTai)
                {
                    string pageStr = param.showPageNum ? " " + strPageNum : "";
                    zhiZuoDanText.Append(printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + pageStr, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                }
                else
                {
                    if (param.showPageNum)
                    {
                        zhiZuoDanText.Append(this.printBlank());
                        zhiZuoDanText.Append(DanJu.getPrintLine(strPageNum, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                    }
                }

                // Same "[tiaoma]" marker rule as template "1".
                if (param.showZhiZuoDanHuaDanHao && !Equals(null, orderDishRow["HuaCaiNum"]) && !string.IsNullOrEmpty(orderDishRow["HuaCaiNum"].ToString().Trim()))
                {
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append("[tiaoma]" + orderDishRow["HuaCaiNum"].ToString().Trim() + "\r\n");
                }
                // The final blank and cut close the compact slip just like the template-1 one.
                zhiZuoDanText.Append(this.printBlank());
                zhiZuoDanText.Append(this.printCutPage());
            }
        }
        /// <summary>
        /// 添加制作单单头打印文本    套餐信息
        /// </summary>
        protected override void addZhiZuoDanTaoCanText(StringBuilder zhiZuoDanText, Dictionary<string, object> orderPackageDishRow, string zhuoTaiName, string peopleNum, Dictionary<string, object> packageDishInfo, string orderdesc, decimal paramDishNum, decimal paramMoney, bool iszengsong, bool isChaiFen, System.Data.DataTable dtZengSongDishResonSource, string tmlcName, string ordercode, string strPageNum)
        {

            // Package-member counterpart of addZhiZuoDanText. orderPackageDishRow is the member
            // row, and packageDishInfo supplies the enclosing package printed in the "套餐【…】" line:
            // DishName, DishNum, DishZengSongNum and UnitName. The gift reason is keyed by
            // OrderZhuoTaiDishID instead of UID.
            string strDishStatusDesc = orderPackageDishRow["DishStatusDesc"].ToString().Trim();
            string strDishName = orderPackageDishRow["DishName"].ToString().Trim();
            // Alias handling matches the single-dish builder, including the trailing space left by
            // an empty DishName2.
            if (param.showDishAlias)
            {
                strDishName = strDishName + " " + orderPackageDishRow["DishName2"].ToString().Trim();
            }
            // Template "1" stacks header, member name, quantity and package line; any other value
            // uses the compact layout below.
            if (param.selTemplate == "1")
            {
                generateDanJuTitleName(zhiZuoDanText);
                zhiZuoDanText.Append(printSeparatedLine());
                if (param.showZhangDanHao) zhiZuoDanText.Append(DanJu.getPrintLine("单号：" + ordercode));
                zhiZuoDanText.Append(DanJu.getPrintLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                zhiZuoDanText.Append(DanJu.getPrintLine(("送单人：" + orderPackageDishRow["SongDanUserName"].ToString().Trim()) + (param.showPeople ? (!param.showPeopleNumBigFont ? ("  人数：" + peopleNum + "人") : "") : "")));
                // Header lines repeat the single-dish template-1 rules for order code, time,
                // sender, people count and the tmlcName suffix.
                zhiZuoDanText.Append(DanJu.getPrintLine((zhuoTaiName + (param.showPeople ? (param.showPeopleNumBigFont ? (" (" + peopleNum + "人)") : "") : "") + (string.IsNullOrEmpty(tmlcName) ? "" : (param.showTMLC ? ("-" + tmlcName) : ""))), 1, Convert.ToInt32(param.showZhuoTaiFont)));
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 1));
                string strKouZheng = string.Empty;
                // ZuoFaNames has no null test here, so the value must not be null; DBNull still
                // converts to an empty string and is skipped.
                if (orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "" && orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "无")
                {
                    strKouZheng += orderPackageDishRow["ZuoFaNames"].ToString().Trim();
                }
                // KouWeiNames uses string.IsNullOrEmpty and Equals with "无", which has the same
                // effect as the inequality tests in the single-dish builder.
                if (!Equals(null, orderPackageDishRow["KouWeiNames"]) && !string.IsNullOrEmpty(orderPackageDishRow["KouWeiNames"].ToString().Trim()) && !Equals(orderPackageDishRow["KouWeiNames"].ToString().Trim(), "无"))
                {
                    if (strKouZheng != "")
                    { strKouZheng = strKouZheng + " " + orderPackageDishRow["KouWeiNames"].ToString().Trim(); }
                    else
                    { strKouZheng += orderPackageDishRow["KouWeiNames"].ToString().Trim(); }
                }
                if (!string.IsNullOrEmpty(strKouZheng))
                { strKouZheng = "(" + strKouZheng + ")"; }
                // Every variant puts "(套)" directly before the dish name, after any status or "即 "
                // prefix. Example: status "S" and name "N" give "S (套)N".
                if (param.showNewLineForKWZF)
                {
                    zhiZuoDanText.Append(DanJu.getPrintLine((param.showChuCaiWay && !string.IsNullOrEmpty(strDishStatusDesc)) ? (strDishStatusDesc + " " + "(套)" + strDishName) : ((param.showChuCaiWay && string.IsNullOrEmpty(strDishStatusDesc) && param.showJiForDish) ? ("即 " + "(套)" + strDishName) : "(套)" + strDishName), 0, Convert.ToInt32(param.showDishFont)));
                    zhiZuoDanText.Append(DanJu.getPrintLine(strKouZheng, 0, Convert.ToInt32(param.showDishFont)));
                }
                else
                {
                    zhiZuoDanText.Append(DanJu.getPrintLine((param.showChuCaiWay && !string.IsNullOrEmpty(strDishStatusDesc)) ? (strDishStatusDesc + " " + "(套)" + strDishName + strKouZheng) : ((param.showChuCaiWay && string.IsNullOrEmpty(strDishStatusDesc) && param.showJiForDish) ? ("即 " + "(套)" + strDishName + strKouZheng) : "(套)" + strDishName + strKouZheng), 0, Convert.ToInt32(param.showDishFont)));
                }
                // Memo6 handling, including the write-back to param.showDishPeiCaiFont, matches
                // the single-dish builders.
                if (orderPackageDishRow.Keys.Contains("Memo6") && !Equals(null, orderPackageDishRow["Memo6"]) && !string.IsNullOrEmpty(orderPackageDishRow["Memo6"].ToString().Trim()))
                {
                    param.showDishPeiCaiFont = param.showDishPeiCaiFont == null ? param.showDishFont : param.showDishPeiCaiFont;
                    zhiZuoDanText.Append(DanJu.getPrintLine("配菜:" + orderPackageDishRow["Memo6"].ToString().Trim(), 0, Convert.ToInt32(param.showDishPeiCaiFont)));
                }
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 1));
                string strNum = string.Empty;
                string strPrice = string.Empty;
                // Split members print the caller's paramDishNum with an optional "(赠)" after the
                // label, as in the single-dish split path.
                if (isChaiFen)
                {
                    strNum = "数量:" + (iszengsong ? "(赠)" : "") + getUnitFormatter(paramDishNum, orderPackageDishRow["UnitName"].ToString().Trim()) + orderPackageDishRow["UnitName"].ToString().Trim();

                }
                else
                {
                    // The unsplit total multiplies the member's amount by the package count, both
                    // including gifts: (DishNum + DishZengSongNum) × (package DishNum + package
                    // DishZengSongNum). Example: member 1+0 and package 2+1 give 3.
                    decimal dec = (decimal.Parse(orderPackageDishRow["DishNum"].ToString()) + decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString())) *
                    (decimal.Parse(packageDishInfo["DishNum"].ToString()) + decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()));
                    // The gift part is everything beyond member DishNum × package DishNum: member
                    // gifts times package DishNum, plus the full member amount times package
                    // gifts. Example: member 1+0 and package 2+1 give 0×2 + 1×1 = 1, which equals
                    // 3 − 1×2. The note appears whenever either gift count is positive.
                    string strZengSong = (decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString()) > 0 || decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()) > 0) ? ("(含赠" +
                    getUnitFormatter(decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString()) * decimal.Parse(packageDishInfo["DishNum"].ToString()) + (decimal.Parse(orderPackageDishRow["DishNum"].ToString()) +
                    decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString())) * decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()), orderPackageDishRow["UnitName"].ToString().Trim()) + ")") : "";
                    strNum = "数量:" + getUnitFormatter(dec, orderPackageDishRow["UnitName"].ToString().Trim()) + strZengSong + orderPackageDishRow["UnitName"].ToString().Trim();
                    // paramMoney is replaced by the member's DishPaidMoney on the unsplit path,
                    // just as in addZhiZuoDanText.
                    paramMoney = decimal.Parse(orderPackageDishRow["DishPaidMoney"].ToString());
                }
                // The amount is prepared the same way as for single dishes and is dropped if a
                // count is present.
                if (param.showZhiZuoDanPrice)
                    strPrice = getAnotherPrintCmd(" 金额:" + Common.decimalFormatter(paramMoney), 0, Convert.ToInt32(param.showDishNumFont));
                string strtzs = "";
                // Unlike the single-dish builder, the count is wrapped with a fixed 2 as the third
                // getAnotherPrintCmd argument instead of showDishNumFont.
                if (!Equals(null, orderPackageDishRow["DishTZS"]) && decimal.Parse(orderPackageDishRow["DishTZS"].ToString()) != 0)
                {
                    strtzs = getAnotherPrintCmd("(" + (orderPackageDishRow["DishTZS"].ToString()) + "条/只)", 0, 2);
                }
                // Same three outcomes: quantity alone, quantity with price, or quantity with count
                // in place of the price.
                if (string.IsNullOrEmpty(strtzs))
                {
                    if (string.IsNullOrEmpty(strPrice))
                        zhiZuoDanText.Append(DanJu.getPrintLine(strNum, 1, Convert.ToInt32(param.showDishNumFont)));
                    else
                        zhiZuoDanText.Append(DanJu.getPrintLine(strNum + strPrice, 0, Convert.ToInt32(param.showDishNumFont)));
                }
                else
                {
                    zhiZuoDanText.Append(DanJu.getPrintLine(strNum + strtzs, 0, Convert.ToInt32(param.showDishNumFont)));
                }

                // After a blank, the package line prints the package name in 【】, then package
                // DishNum + DishZengSongNum through getUnitFormatter, then the package UnitName,
                // with fixed arguments 0 and 1. These package values are not trimmed.
                zhiZuoDanText.Append(this.printBlank());
                zhiZuoDanText.Append(DanJu.getPrintLine("套餐【" + packageDishInfo["DishName"].ToString() + "】" +
                    getUnitFormatter(decimal.Parse(packageDishInfo["DishNum"].ToString()) + decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()), packageDishInfo["UnitName"].ToString()) +
                    packageDishInfo["UnitName"].ToString(), 0, 1));
                // Remark and then the gift reason, looked up by OrderZhuoTaiDishID, follow the
                // package line.
                if (!string.IsNullOrEmpty(orderdesc))
                {
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine("备注:" + ZhiZuoDan.RemoveNewlineSymbol(orderdesc), 0, Convert.ToInt32(param.showDishFont)));
                }
                //赠送原因（非零售去的赠送原因为空）
                getZhiZuoDanDishZengSongResonPrintText(zhiZuoDanText, dtZengSongDishResonSource, orderPackageDishRow["OrderZhuoTaiDishID"].ToString(), Convert.ToInt32(param.showDishFont), param.showZengSongReson);

                // Bottom zhuoTaiName and page-number rules match the single-dish template-1
                // branch.
                if (param.showBottomZhuoTai)
                {
                    string pageStr = param.showPageNum ? " " + strPageNum : "";
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + pageStr, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                }
                else
                {
                    if (param.showPageNum)
                    {
                        zhiZuoDanText.Append(this.printBlank());
                        zhiZuoDanText.Append(DanJu.getPrintLine(strPageNum, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                    }
                }

                // Marker line for HuaCaiNum under the same conditions as the single-dish builders.
                if (param.showZhiZuoDanHuaDanHao && !Equals(null, orderPackageDishRow["HuaCaiNum"]) && !string.IsNullOrEmpty(orderPackageDishRow["HuaCaiNum"].ToString().Trim()))
                {
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append("[tiaoma]" + orderPackageDishRow["HuaCaiNum"].ToString().Trim() + "\r\n");
                }
                // Closes the package-member slip with a blank and a cut.
                zhiZuoDanText.Append(this.printBlank());
                zhiZuoDanText.Append(this.printCutPage());
            }
            else
            {
                // Compact template: the amount is appended to the zhuoTaiName line. Unsplit reads
                // the member's DishPaidMoney, split reads paramMoney.
                string strPrice = string.Empty;
                if (param.showZhiZuoDanPrice && !isChaiFen)
                {
                    strPrice = " 金额:" + Common.decimalFormatter(decimal.Parse(orderPackageDishRow["DishPaidMoney"].ToString()));
                }
                else if (param.showZhiZuoDanPrice && isChaiFen)
                {
                    strPrice = " 金额:" + Common.decimalFormatter(paramMoney);
                }

                // Title, separator and optional order code precede the combined time/sender line.
                generateDanJuTitleName(zhiZuoDanText);
                zhiZuoDanText.Append(printSeparatedLine());
                if (param.showZhangDanHao) zhiZuoDanText.Append(DanJu.getPrintLine("单号：" + ordercode));
                // Time, sender and small-font people count are joined on one line, as in the
                // compact single-dish layout.
                zhiZuoDanText.Append(DanJu.getPrintLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                    + (" 送单人：" + orderPackageDishRow["SongDanUserName"].ToString().Trim())
                    + (param.showPeople ? (!param.showPeopleNumBigFont ? ("  人数：" + peopleNum + "人") : "") : "")));
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1));

                zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + (param.showPeople ? (param.showPeopleNumBigFont ? (" (" + peopleNum + "人)") : "") : "")
                    + (string.IsNullOrEmpty(tmlcName) ? "" : (param.showTMLC ? ("-" + tmlcName) : "")) + strPrice, 0, Convert.ToInt32(param.showZhuoTaiFont)));
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1));

                // Same joining of ZuoFaNames and KouWeiNames, again without a null test on
                // ZuoFaNames.
                string strKouZheng = string.Empty;
                if (orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "" && orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "无")
                {
                    strKouZheng += orderPackageDishRow["ZuoFaNames"].ToString().Trim();
                }
                if (!Equals(null, orderPackageDishRow["KouWeiNames"]) && !string.IsNullOrEmpty(orderPackageDishRow["KouWeiNames"].ToString().Trim()) && !Equals(orderPackageDishRow["KouWeiNames"].ToString().Trim(), "无"))
                {
                    if (strKouZheng != "")
                    { strKouZheng = strKouZheng + " " + orderPackageDishRow["KouWeiNames"].ToString().Trim(); }
                    else
                    { strKouZheng += orderPackageDishRow["KouWeiNames"].ToString().Trim(); }
                }
                if (!string.IsNullOrEmpty(strKouZheng))
                { strKouZheng = "(" + strKouZheng + ")"; }
                // This layout has no "数量:" label, and the split amount goes through
                // Common.decimalFormatter rather than getUnitFormatter.
                string strNum = string.Empty;
                if (isChaiFen)
                {
                    strNum = Common.decimalFormatter(paramDishNum) + orderPackageDishRow["UnitName"].ToString().Trim();
                }
                else
                {

                    // Same product and gift formulas as template "1", but here the total is
                    // formatted by Common.decimalFormatter while the gift part inside "(含赠…)"
                    // still uses getUnitFormatter.
                    decimal dec = (decimal.Parse(orderPackageDishRow["DishNum"].ToString()) +
                      decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString())) *
                      (decimal.Parse(packageDishInfo["DishNum"].ToString()) +
                      decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()));
                    string strZengSong = (decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString()) > 0 ||
                        decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()) > 0) ? ("(含赠" +
                        getUnitFormatter(decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString()) * decimal.Parse(packageDishInfo["DishNum"].ToString()) +
                        (decimal.Parse(orderPackageDishRow["DishNum"].ToString()) +
                        decimal.Parse(orderPackageDishRow["DishZengSongNum"].ToString())) * decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()), orderPackageDishRow["UnitName"].ToString().Trim()) + ")") : "";
                    // UnitName follows the gift note, so member 1+0 in a 2+1 package gives the
                    // formatted 3, then "(含赠" with the formatted 1 and ")", then the unit.
                    strNum = Common.decimalFormatter(dec) + strZengSong + orderPackageDishRow["UnitName"].ToString().Trim();

                }

                // The count is wrapped in showDishFont and appended directly to the quantity text.
                string strtzs2 = "";
                if (!Equals(null, orderPackageDishRow["DishTZS"]) && decimal.Parse(orderPackageDishRow["DishTZS"].ToString()) != 0)
                {
                    strtzs2 = getAnotherPrintCmd("(" + (orderPackageDishRow["DishTZS"].ToString()) + "条/只)", 0, Convert.ToInt32(param.showDishFont));
                }
                strNum += strtzs2;

                // Split gifts get a bare "赠" prefix here, without the parentheses used by the
                // single-dish builders.
                if (isChaiFen)
                {
                    strNum = (iszengsong ? "赠" : "") + strNum;
                }
                // Example: name "N", strKouZheng "(A)" and strNum "Q" give "(套)N(A) Q" inline, or
                // "(套)N Q" with "(A)" on the next line.
                if (param.showNewLineForKWZF)
                {
                    zhiZuoDanText.Append(DanJu.getPrintLine((param.showChuCaiWay && !string.IsNullOrEmpty(strDishStatusDesc)) ? (strDishStatusDesc + " " + "(套)" + strDishName + " " + strNum) : ((param.showChuCaiWay && string.IsNullOrEmpty(strDishStatusDesc) && param.showJiForDish) ? ("即 " + "(套)" + strDishName + " " + strNum) : "(套)" + strDishName + " " + strNum), 0, Convert.ToInt32(param.showDishFont)));
                    zhiZuoDanText.Append(DanJu.getPrintLine(strKouZheng, 0, Convert.ToInt32(param.showDishFont)));
                }
                else
                    zhiZuoDanText.Append(DanJu.getPrintLine((param.showChuCaiWay && !string.IsNullOrEmpty(strDishStatusDesc)) ? (strDishStatusDesc + " " + "(套)" + strDishName + strKouZheng + " " + strNum) : ((param.showChuCaiWay && string.IsNullOrEmpty(strDishStatusDesc) && param.showJiForDish) ? ("即 " + "(套)" + strDishName + strKouZheng + " " + strNum) : "(套)" + strDishName + strKouZheng + " " + strNum), 0, Convert.ToInt32(param.showDishFont)));

                // Memo6 line and font fallback as in the other builders.
                if (orderPackageDishRow.Keys.Contains("Memo6") && !Equals(null, orderPackageDishRow["Memo6"]) && !string.IsNullOrEmpty(orderPackageDishRow["Memo6"].ToString().Trim()))
                {
                    param.showDishPeiCaiFont = param.showDishPeiCaiFont == null ? param.showDishFont : param.showDishPeiCaiFont;
                    zhiZuoDanText.Append(DanJu.getPrintLine("配菜:" + orderPackageDishRow["Memo6"].ToString().Trim(), 0, Convert.ToInt32(param.showDishPeiCaiFont)));
                }
                // In this layout the package line also follows the member line, with the same
                // fixed arguments 0 and 1.
                zhiZuoDanText.Append(this.printBlank());
                zhiZuoDanText.Append(DanJu.getPrintLine("套餐【" + packageDishInfo["DishName"].ToString() + "】" +
                    getUnitFormatter(decimal.Parse(packageDishInfo["DishNum"].ToString()) + decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()), packageDishInfo["UnitName"].ToString()) +
                    packageDishInfo["UnitName"].ToString(), 0, 1));
                // Remark and gift-reason lookup by OrderZhuoTaiDishID come after the package line.
                if (!string.IsNullOrEmpty(orderdesc))
                {
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine("备注:" + ZhiZuoDan.RemoveNewlineSymbol(orderdesc), 0, Convert.ToInt32(param.showDishFont)));
                }
                //赠送原因（非零售去的赠送原因为空）
                getZhiZuoDanDishZengSongResonPrintText(zhiZuoDanText, dtZengSongDishResonSource, orderPackageDishRow["OrderZhuoTaiDishID"].ToString(), Convert.ToInt32(param.showDishFont), param.showZengSongReson);

                // Bottom zhuoTaiName with optional page number, or the page number alone.
                if (param.showBottomZhuoTai)
                {
                    string pageStr = param.showPageNum ? " " + strPageNum : "";
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + pageStr, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                }
                else
                {
                    if (param.showPageNum)
                    {
                        zhiZuoDanText.Append(this.printBlank());
                        zhiZuoDanText.Append(DanJu.getPrintLine(strPageNum, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                    }
                }

                // Marker line and closing cut complete the compact package slip.
                if (param.showZhiZuoDanHuaDanHao && !Equals(null, orderPackageDishRow["HuaCaiNum"]) && !string.IsNullOrEmpty(orderPackageDishRow["HuaCaiNum"].ToString().Trim()))
                {
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append("[tiaoma]" + orderPackageDishRow["HuaCaiNum"].ToString().Trim() + "\r\n");
                }
                // Blank then cut, as in every other branch.
                zhiZuoDanText.Append(this.printBlank());
                zhiZuoDanText.Append(this.printCutPage());
            }
        }

        /// <summary>
        /// 添加制作单单头打印文本   拆分单品
        /// </summary>
        protected override void addZhiZuoDanTextForChaiFen(StringBuilder zhiZuoDanText, Dictionary<string, object> orderDishRow,
            string zhuoTaiName, string peopleNum, string orderdesc, decimal paramDishNum, decimal paramMoney, bool iszengsong, string tmlcName)
        {
            // Split single-dish builder. Only the caller's paramDishNum and paramMoney are
            // printed, and DishNum, DishZengSongNum and DishPaidMoney are never read. It omits the
            // alias, order code, page number and gift reason that addZhiZuoDanText prints.
            // ZuoFaNames and KouWeiNames are both read without null tests, so neither may be null.
            string strDishStatusDesc = orderDishRow["DishStatusDesc"].ToString().Trim();
            string strDishName = orderDishRow["DishName"].ToString().Trim();

            // Template "1" here mirrors the single-dish layout minus the order-code line.
            if (param.selTemplate == "1")
            {
                generateDanJuTitleName(zhiZuoDanText);
                zhiZuoDanText.Append(printSeparatedLine());
                // The time still prints on its own line, directly after the separator.
                zhiZuoDanText.Append(DanJu.getPrintLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                zhiZuoDanText.Append(DanJu.getPrintLine(("送单人：" + orderDishRow["SongDanUserName"].ToString().Trim()) + (param.showPeople ? (!param.showPeopleNumBigFont ? ("  人数：" + peopleNum + "人") : "") : "")));
                zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + (param.showPeople ? (param.showPeopleNumBigFont ? (" (" + peopleNum + "人)") : "") : "") + (string.IsNullOrEmpty(tmlcName) ? "" : (param.showTMLC ? ("-" + tmlcName) : "")), 1, Convert.ToInt32(param.showZhuoTaiFont)));
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 1));
                string strKouZheng = string.Empty;
                // Joining rules match the other builders: empty or "无" parts are skipped and the
                // rest are bracketed.
                if (orderDishRow["ZuoFaNames"].ToString().Trim() != "" && orderDishRow["ZuoFaNames"].ToString().Trim() != "无")
                {
                    strKouZheng += orderDishRow["ZuoFaNames"].ToString().Trim();
                }
                // KouWeiNames is compared with != here instead of going through a null test.
                if (orderDishRow["KouWeiNames"].ToString().Trim() != "" && orderDishRow["KouWeiNames"].ToString().Trim() != "无")
                {
                    if (strKouZheng != "")
                    { strKouZheng = strKouZheng + " " + orderDishRow["KouWeiNames"].ToString().Trim(); }
                    else
                    { strKouZheng += orderDishRow["KouWeiNames"].ToString().Trim(); }
                }

                if (!string.IsNullOrEmpty(strKouZheng))
                { strKouZheng = "(" + strKouZheng + ")"; }
                if (param.showNewLineForKWZF)
                {
                    zhiZuoDanText.Append(DanJu.getPrintLine((param.showChuCaiWay && !string.IsNullOrEmpty(strDishStatusDesc)) ? (strDishStatusDesc + " " + strDishName) : ((param.showChuCaiWay && string.IsNullOrEmpty(strDishStatusDesc) && param.showJiForDish) ? ("即 " + strDishName) : strDishName), 0, Convert.ToInt32(param.showDishFont)));
                    zhiZuoDanText.Append(DanJu.getPrintLine(strKouZheng, 0, Convert.ToInt32(param.showDishFont)));
                }
                else
                {
                    zhiZuoDanText.Append(DanJu.getPrintLine((param.showChuCaiWay && !string.IsNullOrEmpty(strDishStatusDesc)) ? (strDishStatusDesc + " " + strDishName + strKouZheng) : ((param.showChuCaiWay && string.IsNullOrEmpty(strDishStatusDesc) && param.showJiForDish) ? ("即 " + strDishName + strKouZheng) : strDishName + strKouZheng), 0, Convert.ToInt32(param.showDishFont)));
                }

                if (orderDishRow.Keys.Contains("Memo6") && !Equals(null, orderDishRow["Memo6"]) && !string.IsNullOrEmpty(orderDishRow["Memo6"].ToString().Trim()))
                {
                    param.showDishPeiCaiFont = param.showDishPeiCaiFont == null ? param.showDishFont : param.showDishPeiCaiFont;
                    zhiZuoDanText.Append(DanJu.getPrintLine("配菜:" + orderDishRow["Memo6"].ToString().Trim(), 0, Convert.ToInt32(param.showDishPeiCaiFont)));
                }
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 1));

                // "(赠)" sits between the label and the formatted amount. For example, iszengsong
                // with amount Q gives "数量:(赠)Q" followed by UnitName.
                string strNum = "数量:" + (iszengsong ? "(赠)" : "") + getUnitFormatter(paramDishNum, orderDishRow["UnitName"].ToString().Trim()) + orderDishRow["UnitName"].ToString().Trim();

                string strPrice = string.Empty;
                // The amount is always paramMoney here, wrapped in showDishNumFont.
                if (param.showZhiZuoDanPrice)
                    strPrice = getAnotherPrintCmd(" 金额:" + Common.decimalFormatter(paramMoney), 0, Convert.ToInt32(param.showDishNumFont));

                string strtzs = "";
                // The count takes the place of the price on the quantity line when non-zero.
                if (!Equals(null, orderDishRow["DishTZS"]) && decimal.Parse(orderDishRow["DishTZS"].ToString()) != 0)
                {
                    strtzs = getAnotherPrintCmd("(" + (orderDishRow["DishTZS"].ToString()) + "条/只)", 0, Convert.ToInt32(param.showDishNumFont));
                }
                // Same three quantity-line outcomes as in addZhiZuoDanText.
                if (string.IsNullOrEmpty(strtzs))
                {
                    if (string.IsNullOrEmpty(strPrice))
                        zhiZuoDanText.Append(DanJu.getPrintLine(strNum, 1, Convert.ToInt32(param.showDishNumFont)));
                    else
                        zhiZuoDanText.Append(DanJu.getPrintLine(strNum + strPrice, 0, Convert.ToInt32(param.showDishNumFont)));
                }
                else
                {
                    zhiZuoDanText.Append(DanJu.getPrintLine(strNum + strtzs, 0, Convert.ToInt32(param.showDishNumFont)));
                }

                // The remark prints after a blank line when present.
                if (!string.IsNullOrEmpty(orderdesc))
                {
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine("备注:" + ZhiZuoDan.RemoveNewlineSymbol(orderdesc), 0, Convert.ToInt32(param.showDishFont)));
                }
                // The bottom line repeats zhuoTaiName only; this builder has no page-number
                // parameter.
                if (param.showBottomZhuoTai)
                {
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                }

                // Same "[tiaoma]" marker condition as elsewhere.
                if (param.showZhiZuoDanHuaDanHao && !Equals(null, orderDishRow["HuaCaiNum"]) && !string.IsNullOrEmpty(orderDishRow["HuaCaiNum"].ToString().Trim()))
                {
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append("[tiaoma]" + orderDishRow["HuaCaiNum"].ToString().Trim() + "\r\n");
                }
                zhiZuoDanText.Append(this.printBlank());
                zhiZuoDanText.Append(this.printCutPage());
            }
            else
            {
                // Compact template: the amount always comes from paramMoney and is appended to the
                // zhuoTaiName line.
                string strPrice = string.Empty;
                if (param.showZhiZuoDanPrice)
                {
                    strPrice = " 金额:" + Common.decimalFormatter(paramMoney);
                }


                generateDanJuTitleName(zhiZuoDanText);
                zhiZuoDanText.Append(printSeparatedLine());
                // Time, sender and the small-font people count share one line.
                zhiZuoDanText.Append(DanJu.getPrintLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                    + (" 送单人：" + orderDishRow["SongDanUserName"].ToString().Trim())
                    + (param.showPeople ? (!param.showPeopleNumBigFont ? ("  人数：" + peopleNum + "人") : "") : "")));
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1));
                zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + (param.showPeople ? (param.showPeopleNumBigFont ? (" (" + peopleNum + "人)") : "") : "")
                    + (string.IsNullOrEmpty(tmlcName) ? "" : (param.showTMLC ? ("-" + tmlcName) : "")) + strPrice, 0, Convert.ToInt32(param.showZhuoTaiFont)));
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1));

                // Bracketed ZuoFaNames/KouWeiNames text, built the same way as in template "1".
                string strKouZheng = string.Empty;
                if (orderDishRow["ZuoFaNames"].ToString().Trim() != "" && orderDishRow["ZuoFaNames"].ToString().Trim() != "无")
                {
                    strKouZheng += orderDishRow["ZuoFaNames"].ToString().Trim();
                }
                if (orderDishRow["KouWeiNames"].ToString().Trim() != "" && orderDishRow["KouWeiNames"].ToString().Trim() != "无")
                {
                    if (strKouZheng != "")
                    { strKouZheng = strKouZheng + " " + orderDishRow["KouWeiNames"].ToString().Trim(); }
                    else
                    { strKouZheng += orderDishRow["KouWeiNames"].ToString().Trim(); }
                }
                if (!string.IsNullOrEmpty(strKouZheng))
                { strKouZheng = "(" + strKouZheng + ")"; }

                // Unlike the compact package builders, the split quantity here keeps the "数量:"
                // label and uses getUnitFormatter.
                string strNum = "数量:" + (iszengsong ? "(赠)" : "") + getUnitFormatter(paramDishNum, orderDishRow["UnitName"].ToString().Trim()) + orderDishRow["UnitName"].ToString().Trim();

                string strtzs = "";
                if (!Equals(null, orderDishRow["DishTZS"]) && decimal.Parse(orderDishRow["DishTZS"].ToString()) != 0)
                {
                    strtzs = getAnotherPrintCmd("(" + (orderDishRow["DishTZS"].ToString()) + "条/只)", 0, Convert.ToInt32(param.showDishFont));
                }
                // A non-zero count in showDishFont is appended to the quantity text.
                strNum += strtzs;

                // In this dish line iszengsong adds "(赠)" before strNum as well as inside it.
                // Example: name "N" with no bracketed text and no gift gives "N Q".
                if (param.showNewLineForKWZF)
                {
                    zhiZuoDanText.Append(DanJu.getPrintLine((param.showChuCaiWay && !string.IsNullOrEmpty(strDishStatusDesc)) ? (strDishStatusDesc + " " + strDishName + " " + (iszengsong ? "(赠)" : "") + strNum) : ((param.showChuCaiWay && string.IsNullOrEmpty(strDishStatusDesc) && param.showJiForDish) ? ("即 " + strDishName + " " + (iszengsong ? "(赠)" : "") + strNum) : strDishName + " " + (iszengsong ? "(赠)" : "") + strNum), 0, Convert.ToInt32(param.showDishFont)));
                    zhiZuoDanText.Append(DanJu.getPrintLine(strKouZheng, 0, Convert.ToInt32(param.showDishFont)));
                }
                else
                    zhiZuoDanText.Append(DanJu.getPrintLine((param.showChuCaiWay && !string.IsNullOrEmpty(strDishStatusDesc)) ? (strDishStatusDesc + " " + strDishName + strKouZheng + " " + (iszengsong ? "(赠)" : "") + strNum) : ((param.showChuCaiWay && string.IsNullOrEmpty(strDishStatusDesc) && param.showJiForDish) ? ("即 " + strDishName + strKouZheng + " " + (iszengsong ? "(赠)" : "") + strNum) : strDishName + strKouZheng + " " + (iszengsong ? "(赠)" : "") + strNum), 0, Convert.ToInt32(param.showDishFont)));

                // Memo6 line with the same showDishPeiCaiFont write-back.
                if (orderDishRow.Keys.Contains("Memo6") && !Equals(null, orderDishRow["Memo6"]) && !string.IsNullOrEmpty(orderDishRow["Memo6"].ToString().Trim()))
                {
                    param.showDishPeiCaiFont = param.showDishPeiCaiFont == null ? param.showDishFont : param.showDishPeiCaiFont;
                    zhiZuoDanText.Append(DanJu.getPrintLine("配菜:" + orderDishRow["Memo6"].ToString().Trim(), 0, Convert.ToInt32(param.showDishPeiCaiFont)));
                }

                if (!string.IsNullOrEmpty(orderdesc))
                {
                    zhiZuoDanText.Append(printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine("备注:" + ZhiZuoDan.RemoveNewlineSymbol(orderdesc), 0, Convert.ToInt32(param.showDishFont)));
                }
                // The bottom line shows zhuoTaiName without a page number, as in template "1" of
                // this builder.
                if (param.showBottomZhuoTai)
                {
                    zhiZuoDanText.Append(printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                }

                if (param.showZhiZuoDanHuaDanHao && !Equals(null, orderDishRow["HuaCaiNum"]) && !string.IsNullOrEmpty(orderDishRow["HuaCaiNum"].ToString().Trim()))
                {
                    zhiZuoDanText.Append(printBlank());
                    zhiZuoDanText.Append("[tiaoma]" + orderDishRow["HuaCaiNum"].ToString().Trim() + "\r\n");
                }
                zhiZuoDanText.Append(this.printBlank());
                zhiZuoDanText.Append(this.printCutPage());
            }
        }
        /// <summary>
        /// 添加制作单单头打印文本     拆分套餐
        /// </summary>
        protected override void addZhiZuoDanTaoCanTextForChaiFen(StringBuilder zhiZuoDanText, Dictionary<string, object> orderPackageDishRow,
            string zhuoTaiName, string peopleNum, Dictionary<string, object> packageDishInfo, string orderdesc, decimal paramDishNum, decimal paramMoney, bool iszengsong, string tmlcName)
        {
            // Split package-member builder: it combines the paramDishNum/paramMoney inputs of
            // addZhiZuoDanTextForChaiFen with the "(套)" marker and package line of
            // addZhiZuoDanTaoCanText. packageDishInfo is read only for that package line. There is
            // no order code, page number or gift reason.
            string strDishStatusDesc = orderPackageDishRow["DishStatusDesc"].ToString().Trim();
            string strDishName = orderPackageDishRow["DishName"].ToString().Trim();
            // Template "1" stacks the lines; other values produce the compact form further down.
            if (param.selTemplate == "1")
            {
                generateDanJuTitleName(zhiZuoDanText);
                zhiZuoDanText.Append(printSeparatedLine());
                zhiZuoDanText.Append(DanJu.getPrintLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                zhiZuoDanText.Append(DanJu.getPrintLine(("送单人：" + orderPackageDishRow["SongDanUserName"].ToString().Trim()) + (param.showPeople ? (!param.showPeopleNumBigFont ? ("  人数：" + peopleNum + "人") : "") : "")));
                zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + (param.showPeople ? (param.showPeopleNumBigFont ? (" (" + peopleNum + "人)") : "") : "") + (string.IsNullOrEmpty(tmlcName) ? "" : (param.showTMLC ? ("-" + tmlcName) : "")), 1, Convert.ToInt32(param.showZhuoTaiFont)));
                // Spacer after the zhuoTaiName line and before the member name.
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 1));
                string strKouZheng = string.Empty;
                if (orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "" && orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "无")
                {
                    strKouZheng += orderPackageDishRow["ZuoFaNames"].ToString().Trim();
                }
                // KouWeiNames is tested for null, but ZuoFaNames above is not, so ZuoFaNames must
                // be non-null.
                if (!Equals(null, orderPackageDishRow["KouWeiNames"]) && !string.IsNullOrEmpty(orderPackageDishRow["KouWeiNames"].ToString().Trim()) && !Equals(orderPackageDishRow["KouWeiNames"].ToString().Trim(), "无"))
                {
                    if (strKouZheng != "")
                    { strKouZheng = strKouZheng + " " + orderPackageDishRow["KouWeiNames"].ToString().Trim(); }
                    else
                    { strKouZheng += orderPackageDishRow["KouWeiNames"].ToString().Trim(); }
                }
                if (!string.IsNullOrEmpty(strKouZheng))
                { strKouZheng = "(" + strKouZheng + ")"; }
                // "(套)" precedes the name after any status or "即 " prefix, with the bracketed text
                // inline or on its own line.
                if (param.showNewLineForKWZF)
                {
                    zhiZuoDanText.Append(DanJu.getPrintLine((param.showChuCaiWay && !string.IsNullOrEmpty(strDishStatusDesc)) ? (strDishStatusDesc + " " + "(套)" + strDishName) : ((param.showChuCaiWay && string.IsNullOrEmpty(strDishStatusDesc) && param.showJiForDish) ? ("即 " + "(套)" + strDishName) : "(套)" + strDishName), 0, Convert.ToInt32(param.showDishFont)));
                    zhiZuoDanText.Append(DanJu.getPrintLine(strKouZheng, 0, Convert.ToInt32(param.showDishFont)));
                }
                else
                {
                    zhiZuoDanText.Append(DanJu.getPrintLine((param.showChuCaiWay && !string.IsNullOrEmpty(strDishStatusDesc)) ? (strDishStatusDesc + " " + "(套)" + strDishName + strKouZheng) : ((param.showChuCaiWay && string.IsNullOrEmpty(strDishStatusDesc) && param.showJiForDish) ? ("即 " + "(套)" + strDishName + strKouZheng) : "(套)" + strDishName + strKouZheng), 0, Convert.ToInt32(param.showDishFont)));
                }

                if (orderPackageDishRow.Keys.Contains("Memo6") && !Equals(null, orderPackageDishRow["Memo6"]) && !string.IsNullOrEmpty(orderPackageDishRow["Memo6"].ToString().Trim()))
                {
                    param.showDishPeiCaiFont = param.showDishPeiCaiFont == null ? param.showDishFont : param.showDishPeiCaiFont;
                    zhiZuoDanText.Append(DanJu.getPrintLine("配菜:" + orderPackageDishRow["Memo6"].ToString().Trim(), 0, Convert.ToInt32(param.showDishPeiCaiFont)));
                }
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1, 1));
                // The quantity uses the caller's paramDishNum, with "(赠)" after the label when
                // iszengsong is set.
                string strNum = "数量:" + (iszengsong ? "(赠)" : "") + getUnitFormatter(paramDishNum, orderPackageDishRow["UnitName"].ToString().Trim()) + orderPackageDishRow["UnitName"].ToString().Trim();
                string strPrice = string.Empty;
                if (param.showZhiZuoDanPrice)
                    strPrice = getAnotherPrintCmd(" 金额:" + Common.decimalFormatter(paramMoney), 0, Convert.ToInt32(param.showDishNumFont));


                string strtzs = "";
                // A fixed 2 is passed as the third getAnotherPrintCmd argument, matching the
                // unsplit package builder.
                if (!Equals(null, orderPackageDishRow["DishTZS"]) && decimal.Parse(orderPackageDishRow["DishTZS"].ToString()) != 0)
                {
                    strtzs = getAnotherPrintCmd("(" + (orderPackageDishRow["DishTZS"].ToString()) + "条/只)", 0, 2);
                }
                if (string.IsNullOrEmpty(strtzs))
                {
                    if (string.IsNullOrEmpty(strPrice))
                        zhiZuoDanText.Append(DanJu.getPrintLine(strNum, 1, Convert.ToInt32(param.showDishNumFont)));
                    else
                        zhiZuoDanText.Append(DanJu.getPrintLine(strNum + strPrice, 0, Convert.ToInt32(param.showDishNumFont)));
                }
                else
                {
                    zhiZuoDanText.Append(DanJu.getPrintLine(strNum + strtzs, 0, Convert.ToInt32(param.showDishNumFont)));
                }


                // After a blank, the package line shows the package name and its DishNum +
                // DishZengSongNum, so the package's own gift count is included even on this split
                // path.
                zhiZuoDanText.Append(this.printBlank());
                zhiZuoDanText.Append(DanJu.getPrintLine("套餐【" + packageDishInfo["DishName"].ToString() + "】" +
                    getUnitFormatter(decimal.Parse(packageDishInfo["DishNum"].ToString()) + decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()), packageDishInfo["UnitName"].ToString()) +
                    packageDishInfo["UnitName"].ToString(), 0, 1));
                if (!string.IsNullOrEmpty(orderdesc))
                {
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine("备注:" + ZhiZuoDan.RemoveNewlineSymbol(orderdesc), 0, Convert.ToInt32(param.showDishFont)));
                }
                // Only zhuoTaiName repeats at the bottom; there is no page number.
                if (param.showBottomZhuoTai)
                {
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                }

                if (param.showZhiZuoDanHuaDanHao && !Equals(null, orderPackageDishRow["HuaCaiNum"]) && !string.IsNullOrEmpty(orderPackageDishRow["HuaCaiNum"].ToString().Trim()))
                {
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append("[tiaoma]" + orderPackageDishRow["HuaCaiNum"].ToString().Trim() + "\r\n");
                }
                zhiZuoDanText.Append(this.printBlank());
                zhiZuoDanText.Append(this.printCutPage());
            }
            else
            {
                // Compact template: paramMoney, when shown, goes onto the zhuoTaiName line.
                string strPrice = string.Empty;
                if (param.showZhiZuoDanPrice)
                {
                    strPrice = " 金额:" + Common.decimalFormatter(paramMoney);
                }

                generateDanJuTitleName(zhiZuoDanText);
                zhiZuoDanText.Append(printSeparatedLine());
                // Time, sender and small-font people count on one line.
                zhiZuoDanText.Append(DanJu.getPrintLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                    + (" 送单人：" + orderPackageDishRow["SongDanUserName"].ToString().Trim())
                    + (param.showPeople ? (!param.showPeopleNumBigFont ? ("  人数：" + peopleNum + "人") : "") : "")));
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1));

                zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName + (param.showPeople ? (param.showPeopleNumBigFont ? (" (" + peopleNum + "人)") : "") : "")
                    + (string.IsNullOrEmpty(tmlcName) ? "" : (param.showTMLC ? ("-" + tmlcName) : "")) + strPrice, 0, Convert.ToInt32(param.showZhuoTaiFont)));
                zhiZuoDanText.Append(DanJu.getPrintLine(" ", 1));

                string strKouZheng = string.Empty;
                // Bracketed ZuoFaNames/KouWeiNames text, with no null test on ZuoFaNames.
                if (orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "" && orderPackageDishRow["ZuoFaNames"].ToString().Trim() != "无")
                {
                    strKouZheng += orderPackageDishRow["ZuoFaNames"].ToString().Trim();
                }
                if (!Equals(null, orderPackageDishRow["KouWeiNames"]) && !string.IsNullOrEmpty(orderPackageDishRow["KouWeiNames"].ToString().Trim()) && !Equals(orderPackageDishRow["KouWeiNames"].ToString().Trim(), "无"))
                {
                    if (strKouZheng != "")
                    { strKouZheng = strKouZheng + " " + orderPackageDishRow["KouWeiNames"].ToString().Trim(); }
                    else
                    { strKouZheng += orderPackageDishRow["KouWeiNames"].ToString().Trim(); }
                }
                if (!string.IsNullOrEmpty(strKouZheng))
                { strKouZheng = "(" + strKouZheng + ")"; }
                // No "数量:" label here, and the amount goes through Common.decimalFormatter, as in
                // the compact unsplit package path.
                string strNum = Common.decimalFormatter(paramDishNum) + orderPackageDishRow["UnitName"].ToString().Trim();

                string strtzs2 = "";
                if (!Equals(null, orderPackageDishRow["DishTZS"]) && decimal.Parse(orderPackageDishRow["DishTZS"].ToString()) != 0)
                {
                    // The count is wrapped in showDishFont because it rides on the dish-name line.
                    strtzs2 = getAnotherPrintCmd("(" + (orderPackageDishRow["DishTZS"].ToString()) + "条/只)", 0, Convert.ToInt32(param.showDishFont));
                }
                strNum += strtzs2;
                // A bare "赠" precedes strNum when iszengsong is set. Example: "(套)N 赠Q", or
                // "(套)N(A) 赠Q" inline.
                if (param.showNewLineForKWZF)
                {
                    zhiZuoDanText.Append(DanJu.getPrintLine((param.showChuCaiWay && !string.IsNullOrEmpty(strDishStatusDesc)) ? (strDishStatusDesc + " " + "(套)" + strDishName + " " + (iszengsong ? "赠" : "") + strNum) : ((param.showChuCaiWay && string.IsNullOrEmpty(strDishStatusDesc) && param.showJiForDish) ? ("即 " + "(套)" + strDishName + " " + (iszengsong ? "赠" : "") + strNum) : "(套)" + strDishName + " " + (iszengsong ? "赠" : "") + strNum), 0, Convert.ToInt32(param.showDishFont)));
                    zhiZuoDanText.Append(DanJu.getPrintLine(strKouZheng, 0, Convert.ToInt32(param.showDishFont)));
                }
                else
                    zhiZuoDanText.Append(DanJu.getPrintLine((param.showChuCaiWay && !string.IsNullOrEmpty(strDishStatusDesc)) ? (strDishStatusDesc + " " + "(套)" + strDishName + strKouZheng + " " + (iszengsong ? "赠" : "") + strNum) : ((param.showChuCaiWay && string.IsNullOrEmpty(strDishStatusDesc) && param.showJiForDish) ? ("即 " + "(套)" + strDishName + strKouZheng + " " + (iszengsong ? "赠" : "") + strNum) : "(套)" + strDishName + strKouZheng + " " + (iszengsong ? "赠" : "") + strNum), 0, Convert.ToInt32(param.showDishFont)));

                if (orderPackageDishRow.Keys.Contains("Memo6") && !Equals(null, orderPackageDishRow["Memo6"]) && !string.IsNullOrEmpty(orderPackageDishRow["Memo6"].ToString().Trim()))
                {
                    param.showDishPeiCaiFont = param.showDishPeiCaiFont == null ? param.showDishFont : param.showDishPeiCaiFont;
                    zhiZuoDanText.Append(DanJu.getPrintLine("配菜:" + orderPackageDishRow["Memo6"].ToString().Trim(), 0, Convert.ToInt32(param.showDishPeiCaiFont)));
                }
                // The package line follows the member line, with fixed arguments 0 and 1.
                zhiZuoDanText.Append(this.printBlank());
                zhiZuoDanText.Append(DanJu.getPrintLine("套餐【" + packageDishInfo["DishName"].ToString() + "】" +
                    getUnitFormatter(decimal.Parse(packageDishInfo["DishNum"].ToString()) + decimal.Parse(packageDishInfo["DishZengSongNum"].ToString()), packageDishInfo["UnitName"].ToString()) +
                    packageDishInfo["UnitName"].ToString(), 0, 1));
                if (!string.IsNullOrEmpty(orderdesc))
                {
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine("备注:" + ZhiZuoDan.RemoveNewlineSymbol(orderdesc), 0, Convert.ToInt32(param.showDishFont)));
                }
                // The bottom zhuoTaiName prints without a page number when showBottomZhuoTai is
                // on.
                if (param.showBottomZhuoTai)
                {
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append(DanJu.getPrintLine(zhuoTaiName, 1, Convert.ToInt32(param.showZhuoTaiFont)));
                }

                if (param.showZhiZuoDanHuaDanHao && !Equals(null, orderPackageDishRow["HuaCaiNum"]) && !string.IsNullOrEmpty(orderPackageDishRow["HuaCaiNum"].ToString().Trim()))
                {
                    zhiZuoDanText.Append(this.printBlank());
                    zhiZuoDanText.Append("[tiaoma]" + orderPackageDishRow["HuaCaiNum"].ToString().Trim() + "\r\n");
                }
                // Blank and cut finish the last slip form built by this class.
                zhiZuoDanText.Append(this.printBlank());
                zhiZuoDanText.Append(this.printCutPage());
            }
        }
        #endregion 组织打印文本
    }
}
