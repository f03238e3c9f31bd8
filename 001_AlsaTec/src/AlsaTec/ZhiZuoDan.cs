/*
 * Builds kitchen production tickets for one table order. generate reads the table row and its
 * order, expands each set meal into its sub-dishes, and calls the paper-width subclass once per
 * ticket to append that ticket's text. Layout options come from a Param that init parses at
 * construction from the subclass's getDanJuParam text, so each instance fixes its options when
 * created. The factories return the 80 mm layout only for 八十毫米; every other paper type gets the 58
 * mm one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;

namespace AlsaTec
{
    /// <summary>
    /// 制作单：每个菜品（套餐按子菜）打一张，版式由 ZhiZuoDan58/ZhiZuoDan80 实现
    /// </summary>
    public abstract class ZhiZuoDan : DanJu
    {
        /// <summary>
        /// Never null after construction, because init assigns defaults before it tries to parse.
        /// </summary>
        protected Param param;

        /// <summary>
        /// When true, the title gains the (加菜) marker.
        /// </summary>
        public bool IsMultiSongDan { get; set; }

        public ZhiZuoDan()
        {
            init();
        }

        public ZhiZuoDan(IDbCommand cmd)
            : base(cmd)
        {
            init();
        }

        public static ZhiZuoDan getZhiZuoDan(E_PaperType type)
        {
            if (type == E_PaperType.八十毫米)
                return new ZhiZuoDan80();
            return new ZhiZuoDan58();
        }

        public static ZhiZuoDan getZhiZuoDan(IDbCommand cmd, E_PaperType type)
        {
            if (type == E_PaperType.八十毫米)
                return new ZhiZuoDan80(cmd);
            return new ZhiZuoDan58(cmd);
        }

        protected abstract string getDanJuParam();

        protected abstract void addZhiZuoDanText(StringBuilder zhiZuoDanText, Dictionary<string, object> orderDishRow, string zhuoTaiName, string peopleNum, string orderdesc, decimal paramDishNum, decimal paramMoney, bool iszengsong, bool isChaiFen, DataTable dtZengSongDishResonSource, string tmlcName, string ordercode, string strPageNum);

        protected abstract void addZhiZuoDanTaoCanText(StringBuilder zhiZuoDanText, Dictionary<string, object> orderPackageDishRow, string zhuoTaiName, string peopleNum, Dictionary<string, object> packageDishInfo, string orderdesc, decimal paramDishNum, decimal paramMoney, bool iszengsong, bool isChaiFen, DataTable dtZengSongDishResonSource, string tmlcName, string ordercode, string strPageNum);

        protected abstract void addZhiZuoDanTextForChaiFen(StringBuilder zhiZuoDanText, Dictionary<string, object> orderDishRow, string zhuoTaiName, string peopleNum, string orderdesc, decimal paramDishNum, decimal paramMoney, bool iszengsong, string tmlcName);

        protected abstract void addZhiZuoDanTaoCanTextForChaiFen(StringBuilder zhiZuoDanText, Dictionary<string, object> orderPackageDishRow, string zhuoTaiName, string peopleNum, Dictionary<string, object> packageDishInfo, string orderdesc, decimal paramDishNum, decimal paramMoney, bool iszengsong, string tmlcName);

        /// <summary>
        /// 参数存于系统设置（JSON，'^' 代替双引号），无法解析时使用默认值
        /// </summary>
        protected void init()
        {
            // getDanJuParam is abstract and is reached from the base constructor. The subclass
            // override therefore runs before the subclass constructor body, and sees only that
            // subclass's field initialisers.
            string setting = getDanJuParam();
            param = new Param();
            if (string.IsNullOrEmpty(setting)) return;
            try
            {
                // Example: the stored text {^showPageNum^:true} becomes {"showPageNum":true}. Keys
                // that are absent keep Param's defaults, and malformed JSON resets every option to
                // its default.
                param = new JavaScriptSerializer().Deserialize<Param>(setting.Replace('^', '"'));
            }
            catch
            {
                param = new Param();
            }
        }

        /// <summary>
        /// 单据标题：制作单(加菜)(打印机名称)
        /// </summary>
        protected void generateDanJuTitleName(StringBuilder zhiZuoDanText)
        {
            // Example: printer name P1 with IsMultiSongDan true gives 制作单(加菜)(P1). An empty
            // printer name adds no parentheses.
            string printerName = string.IsNullOrEmpty(getPrinterName) ? "" : "(" + getPrinterName + ")";
            zhiZuoDanText.Append(getPrintLine("制作单" + (IsMultiSongDan ? "(加菜)" : "") + printerName, 1, 2));
        }

        public static new string RemoveNewlineSymbol(string content)
        {
            // "\r\n" is replaced before the single characters, so a Windows line break becomes one
            // space instead of two.
            return content.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ");
        }

        private string getValue(DataTable dt, string column)
        {
            // Only the first row is read. An empty table or a missing column returns "" instead of
            // throwing.
            return dt.Rows.Count > 0 && dt.Columns.Contains(column) ? dt.Rows[0][column].ToString() : "";
        }

        /// <summary>
        /// 生成制作单：单品一张，套餐的每个子菜一张，页码为 第几张/共几张
        /// </summary>
        public string generate(string orderzhuotaiid, List<Dictionary<string, object>> orderDishList, List<Dictionary<string, object>> orderPackageDishList)
        {
            // A null id is queried as an empty string. If the table row or its order is missing,
            // generate returns an empty string and no ticket text.
            DataTable dtOrderZhuoTai = executeQuery("SELECT * FROM OrderZhuoTai WHERE UID=?", new object[] { orderzhuotaiid ?? "" });
            if (dtOrderZhuoTai.Rows.Count <= 0) return "";
            DataRow orderZhuoTai = dtOrderZhuoTai.Rows[0];
            DataTable dtOrder = executeQuery("SELECT * FROM OrderInfo WHERE UID=?", new object[] { orderZhuoTai["OrderID"].ToString() });
            if (dtOrder.Rows.Count <= 0) return "";

            string zhuoTaiName = orderZhuoTai["ZhuoTaiName"].ToString().Trim();
            string peopleNum = orderZhuoTai["ZTPeopleNum"].ToString();
            string ordercode = getValue(dtOrder, "OrderCode");
            string orderdesc = getValue(dtOrder, "OrderDesc").Trim();
            // The floor name is looked up through the table's base record only when showTMLC is
            // on.
            string tmlcName = param.showTMLC ? getValue(executeQuery("SELECT BaseTingMianLouCeng.TMLCName FROM BaseZhuoTai INNER JOIN BaseTingMianLouCeng ON BaseZhuoTai.TMLCID = BaseTingMianLouCeng.UID WHERE BaseZhuoTai.UID=?", new object[] { orderZhuoTai["ZhuoTaiID"].ToString() }), "TMLCName") : "";
            // Gift reasons are loaded only when enabled; otherwise an empty table is passed on.
            DataTable dtZengSong = param.showZengSongReson ? getDishZengSongReson(orderDishList) : new DataTable();

            List<Dictionary<string, object>> dishList = getMainDishList(orderDishList);
            List<Dictionary<string, object>> packageDishList = getMainDishList(orderPackageDishList);
            if (param.showDishAlias)
            {
                // BaseDish is loaded once for all dishes. Single quotes in ids are doubled, so the
                // DataTable.Select filter stays well-formed. A dish with no match gets an empty
                // alias.
                DataTable dtDish = executeQuery("SELECT UID,DishName2 FROM BaseDish", null);
                foreach (Dictionary<string, object> dish in dishList.Concat(packageDishList))
                {
                    DataRow[] rows = dtDish.Select("UID='" + dish["DishID"].ToString().Replace("'", "''") + "'");
                    dish["DishName2"] = rows.Length > 0 ? rows[0]["DishName2"].ToString() : "";
                }
            }

            //每张单的菜品：套餐展开为子菜，并记下所属套餐
            List<KeyValuePair<Dictionary<string, object>, Dictionary<string, object>>> tickets = new List<KeyValuePair<Dictionary<string, object>, Dictionary<string, object>>>();
            // Example: a single dish A and a set B with sub-dishes B1 and B2 give three tickets:
            // A, B1 and B2, numbered 1/3, 2/3 and 3/3. A set whose UID matches no
            // OrderZhuoTaiDishID yields no ticket.
            foreach (Dictionary<string, object> dish in dishList)
            {
                if (Common.convertToBool(dish["IsPackage"]))
                {
                    foreach (Dictionary<string, object> packageDish in packageDishList)
                    {
                        if (packageDish["OrderZhuoTaiDishID"].ToString().Equals(dish["UID"].ToString()))
                            tickets.Add(new KeyValuePair<Dictionary<string, object>, Dictionary<string, object>>(packageDish, dish));
                    }
                }
                else
                    tickets.Add(new KeyValuePair<Dictionary<string, object>, Dictionary<string, object>>(dish, null));
            }

            StringBuilder zhiZuoDanText = new StringBuilder();
            for (int i = 0; i < tickets.Count; i++)
            {
                Dictionary<string, object> row = tickets[i].Key;
                string strPageNum = (i + 1) + "/" + tickets.Count;
                // DishNum and DishPaidMoney must parse as decimals in the current culture, or
                // generate throws. For sub-dishes, both values come from the sub-dish row, not
                // from the set.
                decimal dishNum = decimal.Parse(row["DishNum"].ToString());
                decimal money = decimal.Parse(row["DishPaidMoney"].ToString());
                // A null Value marks a single dish. Otherwise the set's row is passed as
                // packageDishInfo. Here the gift and split flags are always false.
                if (tickets[i].Value == null)
                    addZhiZuoDanText(zhiZuoDanText, row, zhuoTaiName, peopleNum, orderdesc, dishNum, money, false, false, dtZengSong, tmlcName, ordercode, strPageNum);
                else
                    addZhiZuoDanTaoCanText(zhiZuoDanText, row, zhuoTaiName, peopleNum, tickets[i].Value, orderdesc, dishNum, money, false, false, dtZengSong, tmlcName, ordercode, strPageNum);
            }
            return zhiZuoDanText.ToString();
        }

        /// <summary>
        /// 制作单参数（系统设置 ZhiZuoDan）；字体为打印字号
        /// </summary>
        protected class Param
        {
            /// <summary>
            /// 模板 "1" 第一套，其它为第二套
            /// </summary>
            public string selTemplate = "1";
            /// <summary>
            /// Font sizes are kept as strings; the default for the table, dish and quantity fonts
            /// is "3".
            /// </summary>
            public string showZhuoTaiFont = "3";
            public string showDishFont = "3";
            public string showDishNumFont = "3";
            /// <summary>
            /// 配菜字体，未设置时用菜品字体
            /// </summary>
            public string showDishPeiCaiFont = null;
            /// <summary>
            /// Every boolean option defaults to off except showPeople and showZhangDanHao, which
            /// default to on.
            /// </summary>
            public bool showPageNum = false;
            public bool showPeople = true;
            public bool showPeopleNumBigFont = false;
            public bool showZhangDanHao = true;
            public bool showZhiZuoDanHuaDanHao = false;
            public bool showZhiZuoDanPrice = false;
            public bool showTMLC = false;
            public bool showChuCaiWay = false;
            public bool showDishAlias = false;
            public bool showJiForDish = false;
            public bool showNewLineForKWZF = false;
            public bool showZengSongReson = false;
            public bool showBottomZhuoTai = false;
        }
    }
}
