/*
 * Builds the text of a printed order summary titled 制作总单 and holds the settings that its
 * paper-width variants share. A static factory picks the 80 mm or 58 mm subclass. The base
 * constructor then runs init, which loads a Param from the JSON string returned by getDanJuParam,
 * or from system configuration when that string is empty or cannot be parsed. Concrete subclasses
 * must implement generate and the dish and package text builders. The protected helpers here write
 * the title, read the copy count, add blank lines, and reorder or enrich order rows. The sorting
 * and lookup helpers query dish tables through executeQuery and write extra keys into the caller's
 * own row dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Web.Script.Serialization;
using Newtonsoft.Json;

namespace AlsaTec
{
    /// <summary>
    /// 制作总单
    /// </summary>
    public abstract class ZhiZuoZongDan : DanJu
    {
        /// <summary>
        /// 参数
        /// </summary>
        protected Param param;

        /// <summary>
        /// 生成总单
        /// </summary>
        /// <returns></returns>
        public abstract string generate(string orderzhuotaiid, List<Dictionary<string, object>> orderDishList, List<Dictionary<string, object>> orderPackageDishList,string paramSerialNum);
        /// <summary>
        /// 生成菜品总单
        /// </summary>
        protected abstract void addZongDanDishPrintText(StringBuilder zongDanText, Dictionary<string, object> orderZhuoTaiDishRow,int serialNum);
        /// <summary>
        /// 生成套餐总单
        /// </summary>
        protected abstract void addZongDanPackageDishPrintText(StringBuilder zongDanText, Dictionary<string, object> orderPackageDishRow,decimal packageNum);

        /// <summary>
        /// This is a second pair of abstract builders with the same parameters as the dish and
        /// package builders above, and every concrete subclass must supply both.
        /// </summary>
        protected abstract void addZongDanDishPrintTextForZhaDai(StringBuilder zongDanText, Dictionary<string, object> orderZhuoTaiDishRow, int serialNum);
        protected abstract void addZongDanPackageDishPrintTextForZhaDai(StringBuilder zongDanText, Dictionary<string, object> orderPackageDishRow, decimal packageNum);

        public ZhiZuoZongDan()
        {
            // init runs inside the base constructor, so a subclass override of getDanJuParam
            // executes before the subclass constructor body has run and must not rely on anything
            // that body sets.
            init();
        }

        public ZhiZuoZongDan(IDbCommand cmd)
            : base(cmd)
        {
            // The command is handed to DanJu first, so it is already in place when init runs.
            init();
        }

        /// <summary>
        /// 生成标题中的打印机名称
        /// </summary>
        /// <returns></returns>
        protected string generatePrinterName()
        {
            // Returns the printer name wrapped in brackets for appending to a title line, or an
            // empty string so that no empty brackets appear when no printer name is set.
            if (!string.IsNullOrEmpty(getPrinterName))
                return "(" + getPrinterName + ")";
            else
                return string.Empty;
        }

        /// <summary>
        /// 生成单据标题
        /// </summary>
        protected void generateDanJuTitleName(StringBuilder zongDanText)
        {
            // Mode "2" prints the store name and the title on separate lines, and mode "1" prints
            // only the store name. Every other value, including the default "0", falls to the last
            // branch and prints the title. In modes 1 and 2 a blank store name falls back to the
            // single title line, so a title line is always written.
            if (!object.Equals(this.param.titleShowMode,null)&&"2".Equals(this.param.titleShowMode))
            {
                // The name is trimmed before the emptiness test, so a store name made only of
                // spaces counts as missing.
                var storeName = Common.getStoreName().Trim();
                if (!string.IsNullOrEmpty(storeName))
                {
                    // The printer name is attached to the first title line only, never to the
                    // second.
                    zongDanText.Append(getPrintLine(storeName + generatePrinterName(), 1, Convert.ToInt32(this.param.titleFont)));
                    // "(加菜)" is appended only when both IsMultiSongDan and param.showAddDishMark
                    // are true.
                    zongDanText.Append(getPrintLine("制作总单" + (IsMultiSongDan && param.showAddDishMark ? "(加菜)" : ""), 1, Convert.ToInt32(this.param.titleFont)));
                }
                else
                    zongDanText.Append(getPrintLine("制作总单" + (IsMultiSongDan && param.showAddDishMark ? "(加菜)" : "") + generatePrinterName(), 1, Convert.ToInt32(this.param.titleFont)));
            }
            else if (!object.Equals(this.param.titleShowMode,null)&&"1".Equals(this.param.titleShowMode))
            {
                var storeName = Common.getStoreName().Trim();
                if (!string.IsNullOrEmpty(storeName))
                    zongDanText.Append(getPrintLine(storeName + generatePrinterName(), 1, Convert.ToInt32(this.param.titleFont)));
                else
                    zongDanText.Append(getPrintLine("制作总单" + (IsMultiSongDan && param.showAddDishMark ? "(加菜)" : "") + generatePrinterName(), 1, Convert.ToInt32(this.param.titleFont)));
            }
            else
            {
                // titleFont must hold digits. A non-numeric value makes this parse, and the
                // Convert.ToInt32 calls above, throw a FormatException that this method does not
                // catch.
                zongDanText.Append(getPrintLine("制作总单" + (IsMultiSongDan&&param.showAddDishMark ? "(加菜)" : "") + generatePrinterName(), 1, int.Parse(this.param.titleFont)));
            }

        }

        /// <summary>
        /// 获取制作总单实例
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static ZhiZuoZongDan getZhiZuoZongDan(IDbCommand cmd,E_PaperType type)
        {
            // Any paper type other than 八十毫米 gets the 58 variant.
            if (type == E_PaperType.八十毫米)
                return new ZhiZuoZongDan80(cmd);
            return new ZhiZuoZongDan58(cmd);
        }

        /// <summary>
        /// 获取制作总单实例
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static ZhiZuoZongDan getZhiZuoZongDan(E_PaperType type)
        {
            if (type == E_PaperType.八十毫米)
                return new ZhiZuoZongDan80();
            return new ZhiZuoZongDan58();
        }

        public string songDanUser { get; set; }
        public bool IsMultiSongDan { get; set; }

        /// <summary>
        /// 获取制作总单打印张数
        /// </summary>
        /// <returns></returns>
        protected int getZongDanNum()
        {
            // The copy count comes from the printer row's Memo2 column, with 1 as the default when
            // there is no printer.
            int num = 1;
            if (!object.Equals(this.printer,null))
            {
                // TryParse writes 0 into num when it fails, so num is reset to 1. A parsed "0" or
                // a negative number is returned unchanged. For example, Memo2 "3" gives 3, while
                // "abc" or "" gives 1.
                if (!int.TryParse(this.printer["Memo2"].ToString(), out num))
                    num = 1;
            }
            return num;
        }

        /// <summary>
        /// 获取单据参数
        /// </summary>
        /// <returns></returns>
        protected virtual string getDanJuParam()
        {
            // The base returns an empty string, which makes init fall back to initParam.
            // Subclasses override this to supply a stored parameter string.
            return "";
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        protected void init()
        {
            string param = getDanJuParam();
            if (!string.IsNullOrEmpty(param))
            {
                // The stored string uses '^' in place of double quotes, and these are swapped back
                // before JSON parsing. Fields absent from the JSON keep their Param defaults. On
                // this path none of the system-config flags that initParam sets are read.
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                try
                {
                    this.param = (Param)serializer.Deserialize(param.Replace('^','"'), typeof(Param));
                }
                catch
                {
                    // Any parse error discards the whole string, and every setting comes from
                    // defaults plus system configuration instead.
                    initParam();
                }
            }
            else
                initParam();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void initParam()
        {
            // Starts from Param's field defaults, and only the six flags below are then overridden
            // from system configuration.
            this.param = new Param();
            // Each flag is true only when the returned configuration value is exactly "1", and any
            // other value gives false.
            param.showBigFontPrint = Common.getSystemConfig("UseBigFontForZongDan", "0") == "1";
            param.showPrice = Common.getSystemConfig("ShowPriceForZongDan", "0") == "1";
            param.showCaiPinKongHang= Common.getSystemConfig("ZongDanDishBlank", "0") == "1";
            param.showCaiPinTypeSort = Common.getSystemConfig("ZongDanBaseType", "0") == "1";
            param.showTaoCanDishTotalNum = Common.getSystemConfig("ShowSumPackageDishForZhiZuoZongDan", "0") == "1";
            param.showSelectWaiterBeforeDiancai = Common.getSystemConfig("selectwaiterbeforediancai", "0") == "1";
        }

        /// <summary>
        /// 处理菜式排序
        /// </summary>
        /// <param name="orderDishList"></param>
        /// <returns></returns>
        protected List<Dictionary<string, object>> handleOrderDishListBaseType(List<Dictionary<string, object>> orderDishList)
        {
            try
            {
                // Keeps only dishes whose DishTypeID and DishID both match a joined type/dish row,
                // so unmatched dishes are left out of the result. Each matched dictionary gets
                // PrintOrder and DisplayOrder written into it as strings, which changes the
                // caller's rows.
                List<Dictionary<string, object>> tempList = new List<Dictionary<string, object>>();
                string sql = @"select BaseDishType.UID as TypeID,BaseDishType.PrintOrder,BaseDish.UID as DishID,BaseDish.DisplayOrder from BaseDishType inner join BaseDish on BaseDish.TypeID=BaseDishType.UID ";
                DataTable dt = executeQuery(sql, null);
                if (!object.Equals(null, dt))
                {
                    for (int j = 0; j < orderDishList.Count; j++)
                    {
                        Dictionary<string, object> oneDish = orderDishList[j];
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (oneDish["DishTypeID"].ToString().Equals(dt.Rows[i]["TypeID"].ToString())&&oneDish["DishID"].ToString().Equals(dt.Rows[i]["DishID"].ToString()))
                            {
                                oneDish["PrintOrder"] = dt.Rows[i]["PrintOrder"].ToString();
                                oneDish["DisplayOrder"] = dt.Rows[i]["DisplayOrder"].ToString();
                                tempList.Add(oneDish);
                            }
                        }
                    }
                    // The sort compares the values as integers, PrintOrder first and then
                    // DisplayOrder, and OrderBy is stable so ties keep their input order. For
                    // example, A(2,1), B(1,5) and C(1,3) come out as C, B, A.
                    List<Dictionary<string, object>> tempList2 = tempList.OrderBy(p => Convert.ToInt32(p["PrintOrder"].ToString())).ThenBy(p => Convert.ToInt32(p["DisplayOrder"].ToString())).ToList();
                    return tempList2;
                }
              
            }
            catch (Exception ex)
            {
                // On any exception, such as a missing key or a non-integer order value, the error
                // is logged and the input list is returned in its original order. Rows visited
                // before the failure may already carry the new keys.
                Log.WriteLog("DanJu handleOrderDishListBaseType 错误原因:" + ex.ToString());
            }
            // This is also the result when the query returns a null table.
            return orderDishList;
        }

        protected List<Dictionary<string, object>> handleOrderPackageDishListBaseType(List<Dictionary<string, object>> orderPackageDishList)
        {


            try
            {
                // Works like the dish version, matching on both type and dish id, dropping
                // unmatched rows and sorting by PrintOrder then DisplayOrder.
                List<Dictionary<string, object>> tempList = new List<Dictionary<string, object>>();
              
                string sql = @"select BaseDishType.UID as TypeID,BaseDishType.PrintOrder,BaseDish.UID as DishID,BaseDish.DisplayOrder from BaseDishType inner join BaseDish on BaseDish.TypeID=BaseDishType.UID ";
                DataTable dt = executeQuery(sql, null);
                if (!object.Equals(null, dt))
                {
                    for (int j = 0; j < orderPackageDishList.Count;j++)
                    {
                        Dictionary<string, object> row = orderPackageDishList[j];
                        for (int i = 0; i < dt.Rows.Count;i++ )
                        {
                            if (row["DishTypeID"].ToString().Equals(dt.Rows[i]["TypeID"].ToString())&&row["DishID"].ToString().Equals(dt.Rows[i]["DishID"].ToString()))
                            {
                                // Add throws if a row already has PrintOrder or DisplayOrder, for
                                // example a row that has passed through this method before. The
                                // catch then returns the whole list unsorted.
                                row.Add("PrintOrder", dt.Rows[i]["PrintOrder"].ToString());
                                row.Add("DisplayOrder", dt.Rows[i]["DisplayOrder"].ToString());
                                tempList.Add(row);
                            }
                        }
                    }
                    List<Dictionary<string, object>> tempList2 = tempList.OrderBy(p => Convert.ToInt32(p["PrintOrder"].ToString())).ThenBy(p => Convert.ToInt32(p["DisplayOrder"].ToString())).ToList();
                    return tempList2;
                }

            }
            catch (Exception ex)
            {
                Log.WriteLog("DanJu handleOrderDishListBaseType 错误原因:" + ex.ToString());
            }
            return orderPackageDishList;
        }

        protected List<Dictionary<string, object>> handleOrderDishName2(List<Dictionary<string, object>> orderDishList)
        {
            try
            {
                List<Dictionary<string, object>> tempList = new List<Dictionary<string, object>>();
                // Copies BaseDish.DishName2 onto each order dish whose DishID equals a row's UID.
                // Unmatched dishes are dropped, and the result keeps the input order.
                string sql = "select * from BaseDish  ";
                DataTable dt = executeQuery(sql, null);
                if (!object.Equals(null, dt))
                {
                    for (int j = 0; j < orderDishList.Count; j++)
                    {
                        Dictionary<string, object> oneDish = orderDishList[j];
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (oneDish["DishID"].ToString().Equals(dt.Rows[i]["UID"].ToString()))
                            {
                                // A database NULL arrives as DBNull rather than null, and DBNull's
                                // ToString is empty, so a missing alias becomes "" on either
                                // branch.
                                oneDish["DishName2"] = object.Equals(dt.Rows[i]["DishName2"],null) ? "" : dt.Rows[i]["DishName2"].ToString() ;
                                tempList.Add(oneDish);
                            }
                        }
                    }
                    return tempList;
                }

            }
            catch (Exception ex)
            {
                // On failure the error is logged and the input list is returned, and rows reached
                // before the failure may already hold DishName2.
                Log.WriteLog("DanJu handleOrderDishName2 错误原因:" + ex.ToString());
            }
            return orderDishList;
        }

        /// <summary>
        /// 根据菜式类型获取线路打印的菜品列表 不分制作线路(主要用于打印自动入厨或预约厨打印)
        /// </summary>
        /// <param name="orderDishList"></param>
        /// <param name="typeId"></param>
        /// <returns></returns>
        protected List<Dictionary<string,object>> GetDishInfoByTypeID(List<Dictionary<string, object>> orderDishList,string typeId)
        {
            // Every row needs a DisplayOrder key holding an integer, such as the one
            // handleOrderDishListBaseType writes. Otherwise this sort throws, and nothing here
            // catches it. Reassigning the parameter leaves the caller's list untouched.
            orderDishList = orderDishList.OrderBy(p => Convert.ToInt32(p["DisplayOrder"].ToString())).ToList();
            List<Dictionary<string, object>> tempList = new List<Dictionary<string, object>>();

            for (int i = 0; i < orderDishList.Count; i++)
            {
                Dictionary<string, object> row = orderDishList[i];
                // string.Equals(object) is true only when DishTypeID is a string with the same
                // text, so a row that stores the type id as a number or Guid never matches.
                if (typeId.Equals(row["DishTypeID"]))
                {
                    tempList.Add(row);
                }
            }
            return tempList;
            
        }

        /// <summary>
        /// 添加菜式空行
        /// </summary>
        /// <param name="zongDanText"></param>
        protected void addDishBlank(StringBuilder zongDanText)
        {
            // A blank line is added only when showCaiPinKongHang is on and printBlank returns text
            // that is not all whitespace.
            string blank = param.showCaiPinKongHang ? printBlank() : "";
            if (!string.IsNullOrEmpty(blank.Trim()))
                zongDanText.Append(blank);
        }

        /// <summary>
        /// 打印参数
        /// </summary>
        protected class Param
        {
            /// <summary>
            /// 标题显示方式    0-不显示标题 1-只显示门店名称 2-显示门店名称和标题
            /// </summary>
            public string titleShowMode = "0";

            /// <summary>
            /// 标题字体  1-非常大 2-大 3-中 4-小 5-非常小
            /// </summary>
            public string titleFont="2";

            /// <summary>
            /// 桌台号字体 1-非常大 2-大 3-中 4-小 5-非常小
            /// </summary>
            public string ztFont = "3";

            /// <summary>
            /// 是否显示收银员
            /// </summary>
            public bool showCashier = true;
            /// <summary>
            /// 是否显示菜单号
            /// </summary>
            public bool showZhangDanHao = true;
            /// <summary>
            /// 是否显示人数
            /// </summary>
            public bool showPeople = true;
            /// <summary>
            /// 是否显示打印时间
            /// </summary>
            public bool showPrintTime = true;
            /// <summary>
            /// 显示大字体
            /// </summary>
            public bool showBigFontPrint = false;
            /// <summary>
            /// 显示菜式价格
            /// </summary>
            public bool showPrice = false;
            /// <summary>
            /// 菜品之间是否添加空行
            /// </summary>
            public bool showCaiPinKongHang=false;
            /// <summary>
            /// 菜式先按大类再按排序
            /// </summary>
            public bool showCaiPinTypeSort=false;
            /// <summary>
            /// 在打印制作总单时套餐菜式打印数量*份数为菜式总数量（否则菜式总数量显示为份数）
            /// </summary>
            public bool showTaoCanDishTotalNum = false;
            /// <summary>
            /// 以后选服务员方式点菜
            /// </summary>
            public bool showSelectWaiterBeforeDiancai = false;
            /// <summary>
            /// 是否显示金额合计[默认显示]
            /// </summary>
            public bool showHeJi = true;

            /// <summary>
            /// 款项支付信息另起一行显示
            /// </summary>
            public bool showNewLineForKWZF = false;

            /// <summary>
            /// 是否显示计价菜名称
            /// </summary>
            public bool showJiForDish = false;

            /// <summary>
            /// 是否显示赠送原因
            /// </summary>
            public bool showZengSongReson = false;

            /// <summary>
            /// 是否显示菜品序号
            /// </summary>
            public bool showSerialNumber = false;

            /// <summary>
            /// 是否添加加菜标签
            /// </summary>
            public bool showAddDishMark = false;

            /// <summary>
            /// 明档小单中是否显示菜品类型名称
            /// </summary>
            public bool showDishTypeName = false;

            /// <summary>
            /// 总单中是否显示菜品别名
            /// </summary>
            public bool showDishAlias = false;

            /// <summary>
            /// 总单中显示呼叫吗
            /// </summary>
            public bool showCallNumberCode = false;
        }
    }
}
