/*
 * Builds a printed order document by filling a StringBuilder through subclass overrides, and picks
 * the 80 mm or 58 mm subclass from the paper type. Every constructor runs init, which sets the
 * shared Param from a settings string that a subclass supplies through getDanJuParam. When that
 * string is empty or cannot be parsed, initParam builds Param from system configuration values
 * instead. Subclasses implement generate and the per-dish writers, and call setTitle, addDishBlank
 * and addDishBottomLine to lay out their text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;

namespace AlsaTec
{
    public abstract class JiaCaiDan : DanJu
    {
        /// <summary>
        /// Print settings read by the helpers and subclasses; init assigns it during construction,
        /// so it is set before generate is called.
        /// </summary>
        protected Param param;

        public abstract string generate(string orderzhuotaiid, List<Dictionary<string, object>> orderDishList, List<Dictionary<string, object>> orderPackageDishList);

        protected abstract void addDishPrintText(StringBuilder zongDanText, Dictionary<string, object> orderZhuoTaiDishRow);

        protected abstract void addPackageDishPrintText(StringBuilder zongDanText, Dictionary<string, object> orderPackageDishRow);

        /// <summary>
        /// init runs in the base constructor, before any subclass constructor body, so a
        /// getDanJuParam override must not rely on fields that subclass constructor sets.
        /// </summary>
        public JiaCaiDan()
        {
            init();
        }

        public JiaCaiDan(IDbCommand cmd)
            : base(cmd)
        {
            init();
        }

        /// <summary>
        /// Only 八十毫米 selects the 80 mm variant; every other paper type value yields the 58 mm
        /// variant.
        /// </summary>
        public static JiaCaiDan getJiaCaiDan(IDbCommand cmd,E_PaperType type)
        {
            if (type == E_PaperType.八十毫米)
                return new JiaCaiDan80(cmd);
            else
                return new JiaCaiDan58(cmd);
        }

        public static JiaCaiDan getJiaCaiDan(E_PaperType type)
        {
            if (type == E_PaperType.八十毫米)
                return new JiaCaiDan80();
            else
                return new JiaCaiDan58();
        }

        /// <summary>
        /// Default empty string makes init fall back to initParam; subclasses override this to
        /// return their stored settings string.
        /// </summary>
        protected virtual string getDanJuParam()
        {
            return "";
        }

        protected void init()
        {
            string danJuParam = getDanJuParam();
            if (!string.IsNullOrEmpty(danJuParam))
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                try
                {
                    // Stored settings use '^' where JSON has double quotes, so {^showPrice^:true}
                    // becomes {"showPrice":true} before parsing; members absent from the text keep
                    // Param's field initializers.
                    param = (Param)serializer.Deserialize(danJuParam.Replace('^', '"'), typeof(Param));
                }
                catch
                {
                    // Any parse failure falls back to configuration-based defaults rather than
                    // propagating.
                    initParam();
                }
            }
            else
                initParam();
        }

        public void initParam()
        {
            param = new Param();
            // The configured mode maps crosswise: "1" gives titleShowMode "2" (store name plus
            // title), "2" gives "1" (store name only), and any other value gives "0".
            string titleMode = Common.getSystemConfig("DanJuTitleMode", "0");
            if (titleMode.Equals("1"))
                param.titleShowMode = "2";
            else if (titleMode == "2")
                param.titleShowMode = "1";
            else
                param.titleShowMode = "0";
            // Each flag is true only when its configuration value is exactly the string "1".
            param.showBigFontPrint = object.Equals(Common.getSystemConfig("UseBigFontForZongDan", "0"), "1");
            param.showSelectWaiterBeforeDiancai = object.Equals(Common.getSystemConfig("selectwaiterbeforediancai", "0"), "1");
            param.showTaoCanDishTotalNum = object.Equals(Common.getSystemConfig("ShowSumPackageDishForZhiZuoZongDan", "0"), "1");
            param.showIntroductionOfDishes = object.Equals(Common.getSystemConfig("IsShowIntroductionOfDishes", "0"), "1");
            param.showPrice = object.Equals(Common.getSystemConfig("JiaCaiDanIsShowPrice", "0"), "1");
        }

        /// <summary>
        /// Appends one or two title lines according to titleShowMode, using titleFont, which must
        /// parse as an integer. An unrecognized mode appends nothing.
        /// </summary>
        protected void setTitle(StringBuilder jiaCaiDanText, Param param)
        {
            string jiaCaiDanTitle = "加菜单";
            string storeTitle;
            switch (param.titleShowMode)
            {
                case "0"://只显示加菜单
                    jiaCaiDanText.Append(getPrintLine(jiaCaiDanTitle, 1, Convert.ToInt32(param.titleFont)));
                    break;
                case "1"://只显示门店名称
                    // A blank store name falls back to printing the fixed title instead.
                    storeTitle = Common.getStoreName().Trim();
                    if (!string.IsNullOrEmpty(storeTitle))
                        jiaCaiDanText.Append(getPrintLine(storeTitle, 1, Convert.ToInt32(param.titleFont)));
                    else
                        jiaCaiDanText.Append(getPrintLine(jiaCaiDanTitle, 1, Convert.ToInt32(param.titleFont)));
                    break;
                case "2"://门店名称、加菜单
                    storeTitle = Common.getStoreName().Trim();
                    if (!string.IsNullOrEmpty(storeTitle))
                    {
                        jiaCaiDanText.Append(getPrintLine(storeTitle, 1, Convert.ToInt32(param.titleFont)));
                        jiaCaiDanText.Append(getPrintLine(jiaCaiDanTitle, 1, Convert.ToInt32(param.titleFont)));
                    }
                    else
                        jiaCaiDanText.Append(getPrintLine(jiaCaiDanTitle, 1, Convert.ToInt32(param.titleFont)));
                    break;
            }
        }

        protected void addDishBlank(StringBuilder jiaCaiDanText, bool showCaiPinKongHang)
        {
            // A blank line is appended only when the flag is set and printBlank returns something
            // other than whitespace.
            string dishBlankString = showCaiPinKongHang == true ? printBlank() : "";
            if (!string.IsNullOrEmpty(dishBlankString.Trim()))
                jiaCaiDanText.Append(dishBlankString);
        }

        protected void addDishBottomLine(StringBuilder jiaCaiDanText, bool showDishBottomLine)
        {
            if (showDishBottomLine)
                jiaCaiDanText.Append(printSeparatedLine());
        }

        /// <summary>
        /// Field names double as the JSON keys in the stored settings string; the initializers are
        /// the values used for keys the string leaves out.
        /// </summary>
        protected class Param
        {
            public bool showZhangDanHao = true;
            public bool showPeople = true;
            public bool showCashier = true;
            public bool showPrintTime = true;
            public string titleFont = "2";
            public string ztFont = "3";
            public string titleShowMode = "0";
            public bool showBenCiHeJi = true;
            public bool showZongHeJi = true;
            public bool showBigFontPrint = false;
            public bool showSelectWaiterBeforeDiancai = false;
            public bool showTaoCanDishTotalNum = false;
            public bool showIntroductionOfDishes = false;
            public bool showPrice = false;
            public bool showRemark = false;
            public string selRemarkFont = "0";
            public bool showCaiPinKongHang = false;
            public bool showBottomBlankLine = false;
            public bool showDishBottomLine = false;
        }
    }
}
