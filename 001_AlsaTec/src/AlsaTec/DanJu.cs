/*
 * Base class for printed slips (单据): it builds the text that a printer layer reads. That text is
 * made of lines of key=value pairs joined by "&" and ending in "\r\n", plus bracketed markers for
 * a blank line, a paper cut, the cash drawer, pictures and QR codes. Width helpers measure text as
 * GB18030 bytes times a font-size multiplier, so columns can be padded or cut for receipt paper.
 * Queries go through the cmd field when it is set, and otherwise straight through DataManager. The
 * static getDanJu factories choose the subclass for each E_DANJU kind and paper width. The static
 * isAiBaoPrinter flag forces alignment and size to 0 in several builders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;


namespace AlsaTec
{
    /// <summary>
    /// 打印单的总类，需要从此类派生其它类
    /// 
    /// 具体实例参见 ZhiZuoDan
    /// </summary>
    public abstract class DanJu
    {
        /// <summary>
        /// Optional shared command; when null, executeQuery, executeBatch and executeScalar use
        /// DataManager's own methods instead of this command.
        /// </summary>
        protected IDbCommand cmd;

        /// <summary>
        /// Paper width; printSeparatedLine uses it to choose the dash length.
        /// </summary>
        public E_PaperType paperType { get; set; }
         
        public DanJu()
        {
           
        }

        /// <summary>
        /// Stores the given command, so later queries by this slip run through it.
        /// </summary>
        public DanJu(IDbCommand cmd)
        {
            setDataCommand(cmd);
        }

        /// <summary>
        /// Sets only the paper type; cmd stays null until getCommand or setDataCommand assigns it.
        /// </summary>
        public DanJu(E_PaperType type)
        {
            this.paperType = type;
        }

        /// <summary>
        /// 获取命令对象
        /// </summary>
        /// <returns></returns>
        public IDbCommand getCommand()
        {
            // Creates the command lazily from DataManager's connection and caches it, so later
            // calls return the same object; from then on the execute helpers also take the command
            // path.
            if (Equals(this.cmd, null))
            {
                IDbConnection connection = DataManager.Instance.GetConnection();
                this.cmd = connection.CreateCommand();
            }
            return this.cmd;
        }
         

        /// <summary>
        /// 获取打印行数据
        /// </summary>
        /// <param name="pszString">打印的消息</param>
        /// <param name="nFontAlign">打印的对齐方式 0:居左，1:居中，2:居右</param>
        /// <param name="nFontSize">打印的字体大小</param>
        /// <returns></returns>
        public static string getPrintLine(String pszString, int nFontAlign, int nFontSize)
        {
            // With the AiBao printer the caller's alignment and size are ignored and written as 0;
            // otherwise, e.g. ("合计", 1, 2) gives "align=1&size=2&text=合计\r\n".
            if (!isAiBaoPrinter) 
          return string.Format("align={0}&size={1}&text={2}\r\n",
                nFontAlign, nFontSize, pszString);
            else return string.Format("align=0&size=0&text={0}\r\n",
                pszString);
        }

        public static string getPrintLine(String pszString, int nFontAlign)
        {
            // Size 0 is the normal font size, as used by getFontTimes.
            return getPrintLine(pszString, nFontAlign, 0);
        }

        /// <summary>
        /// 通用标签机/新驱动打印汉字文本
        /// </summary>
        /// <param name="pszString"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="size"></param>
        /// <param name="isBold"></param>
        /// <returns></returns>
        public static string getPrintLine(String pszString, int x, int y, int size, bool isBold)
        {
            // Coordinate form for label or new-driver printing; bold is written as 1 or 0, e.g.
            // ("A", 10, 20, 2, true) gives "x=10&y=20&size=2&bold=1&text=A\r\n".
            return string.Format("x={0}&y={1}&size={2}&bold={3}&text={4}\r\n",x,y,size,isBold?1:0,pszString);
        }

        public static string getPrintLine(string line)
        {
            // Raw line with only the terminator added, for text that already carries its own
            // key=value form.
            return line + "\r\n";
        }

        protected string printSeparatedLine() {
            // Dash length follows the paper: longest for 八十毫米, shorter for 七十六毫米, shortest
            // otherwise, and shorter still on the AiBao printer; config DanJuLineStyle "0" (the
            // default) gives solid dashes, any other value spaced dashes.
            if (paperType == E_PaperType.八十毫米)
            {
                if (Common.getSystemConfig("DanJuLineStyle", "0").Equals("0"))
                    return getPrintLine("------------------------------------------", 0, 0);
                return getPrintLine("- - - - - - - - - - - - - - - - - - - - - ", 0, 0);
            }
            else if (paperType == E_PaperType.七十六毫米)
            {
                if (Common.getSystemConfig("DanJuLineStyle", "0").Equals("0"))
                    return getPrintLine("----------------------------------------", 0, 0);
                return getPrintLine("- - - - - - - - - - - - - - - - - - - - ", 0, 0);
            }
            else
            {
                // The narrow-paper case is the only one that checks the AiBao printer flag.
                if (!isAiBaoPrinter)
                {
                    if (Common.getSystemConfig("DanJuLineStyle", "0").Equals("0"))
                        return getPrintLine("--------------------------------", 0, 0);
                    return getPrintLine("- - - - - - - - - - - - - - - - ", 0, 0);
                }
                else
                {
                    if (Common.getSystemConfig("DanJuLineStyle", "0").Equals("0"))
                        return getPrintLine("-----------------------------", 0, 0);
                    return getPrintLine("- - - - - - - - - - - - - - -", 0, 0);
                }
                
            }
        }


        /// <summary>
        /// 是否处理菜品数据
        /// </summary>
        /// <returns></returns>
        protected virtual bool isHandleDishData()
        {
            // Only the exact config value "1" turns on dish introduction handling; a missing
            // setting falls back to "0".
            return Equals(Common.getSystemConfig("IsShowIntroductionOfDishes", "0"),"1");
        }

        /// <summary>
        /// Adds a "Memo" entry to each dish dictionary in place and returns the same list, so
        /// callers see the change in the list they passed in.
        /// </summary>
        protected List<Dictionary<string, object>> getHandledOrderDishList(List<Dictionary<string, Object>> orderDishList)
        {
            //如果不需要处理菜品数据或者没有点菜数据,直接返回
            if (!isHandleDishData() || !(orderDishList.Count > 0))
            {
                // When handling is off or the list is empty, the input is returned unchanged and
                // no query runs.
                return orderDishList;
            }

            // Loads every base dish for the current store in one query, then matches each ordered
            // dish in memory.
            string strsql = " select * from BaseDish where StoreID=" + Common.getStoreID();
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strsql, null);

            if (Equals(dt, null) || Equals(dt.Rows, null) || dt.Rows.Count == 0) {
                return new List<Dictionary<string, object>>();
            }

            foreach (Dictionary<string, object> dtDic in orderDishList)
            {
                // Matches BaseDish.UID against the dish's DishID; the first matching row's Memo is
                // used, and an empty string is used when no row matches.
                DataRow[] dataRow = dt.Select("UID = '" + dtDic["DishID"] + "'");
                if(dataRow.Count() > 0)
                    dtDic.Add("Memo", dataRow[0]["Memo"].ToString());
                else
                    dtDic.Add("Memo", "");
            }
            return orderDishList;
        }

        /// <summary>
        /// 换行
        /// </summary>
        /// <returns></returns>
        protected String printBlank()
        {
            // Marker the printer layer reads as an empty line.
            return "[blank]\r\n";
        }

        /// <summary>
        /// 自动切纸
        /// </summary>
        /// <returns></returns>
        protected String printCutPage()
        {
            // Marker that asks the printer to cut the paper.
            return "[cutpage]\r\n";
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        /// <returns></returns>
        protected String printQianXiang()
        {
            // Marker that asks the printer to open the cash drawer.
            return "[openqianxiang]";
        }
        /// <summary>
        /// 打印图片
        /// </summary>
        /// <param name="fileName">图片名称</param>
        /// <returns></returns>
        protected String printPic(String fileName,int nFontAlign)
        {
            // Picture marker; the AiBao printer gets align 0 whatever the caller passes.
            if (!isAiBaoPrinter)
            return "[pic]align=" + nFontAlign + "&name=" + fileName + "\r\n";
            else return "[pic]align=0&name=" + fileName + "\r\n";
        }

        /// <summary>
        /// 获取另类的打印行数据
        /// </summary>
        /// <param name="pszString">打印的消息</param>
        /// <param name="nFontAlign">打印的对齐方式 0:居左，1:居中，2:居右</param>
        /// <param name="nFontSize">打印的字体大 0:普通大小 1:高三倍，2:宽三倍，3:高三倍宽三倍 4:高四倍宽四倍，5:高五倍宽五倍</param>
        /// <returns></returns>
        protected String getAnotherPrintCmd(String pszString, int nFontAlign, int nFontSize)
        {
            // Starts with "&&&" and has no line terminator, so it is meant to be appended to
            // another command string; the AiBao printer again gets align and size 0.
            if (!isAiBaoPrinter)
            return
                "&&&align=" + nFontAlign + "&size=" + nFontSize + "&text=" + pszString;
            else return "&&&align=0&size=0&text="  + pszString;
        }


        /// <summary>
        /// 打印二维码
        /// </summary>
        /// <param name="url">打印的链接</param>
        /// <param name="nFontAlign">打印的对齐方式 0:居左，1:居中，2:居右</param>
        /// <returns></returns>
        protected String printQrCode(String url, int nFontAlign)
        {
            // QR marker at the printer's default size; the text is passed through without
            // escaping.
            return "[qr]align=" + nFontAlign + "&text=" + url + "\r\n";
        }

        /// <summary>
        /// 打印二维码  加大尺寸
        /// </summary>
        /// <param name="url"></param>
        /// <param name="nFontAlign"></param>
        /// <param name="size">二维码几度，越大越宽 有3，4，5，6，7，8等大小</param>
        /// <returns></returns>
        protected String printQrCodeSize(String url, int nFontAlign,int size)
        {
           
            // Same marker with an explicit size key.
            return "[qr]align=" + nFontAlign + "&text=" + url + "&size=" + size + "\r\n";
        }

        /// <summary>
        /// 修正字符串的长度，如果长度不够，则用空格补齐
        /// </summary>
        /// <param name="str"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        protected string fixStringLength(string str, int len )
        {
            // Size 0 gives multiplier 1, so the padding is counted in single-width columns.
            return fixStringLength(str, len, 0);
        }

        /// <summary>
        /// 修正字符串的长度，如果长度不够，则用空格补齐
        /// </summary>
        /// <param name="str"></param>
        /// <param name="len"></param>
        /// <param name="size">打印的字体大小</param>
        /// <returns></returns>
        protected string fixStringLength(string str, int len, int size)
        {
            // Width is GB18030 bytes times the font multiplier, so a CJK character takes 2 columns
            // at normal size.
            int length = getStrLength(str,size);
            int rtdTimes=getFontTimes(size);
            // Integer division turns the leftover width into whole spaces, e.g. "菜" with len 10
            // and size 2: width 2×2=4, (10-4)/2=3 spaces; a string already wider than len is
            // returned as it is, not cut.
            int blankNum = (len - length) / rtdTimes;
            if (blankNum > 0) {
                for (int i = 0; i < blankNum; i++) {
                    str += " ";
                }
            }
            return str;
        }
        /// <summary>
        /// 获取自定义分类时默认的_符号的总长度
        /// </summary>
        /// <param name="str"></param>
        /// <param name="len">位数名称因该的长度的占位</param>
        /// <param name="size"></param>
        /// <returns></returns>
        protected string DishTypePrintToZhangDanText(string str, int len, int size, string sumMoney) {

            // Centers the label between dashes and then appends sumMoney, e.g. "凉菜" with len 11
            // and size 0: width 4, left (11-4)/2=3, right 11-4-3=4, giving "---凉菜----" plus the
            // amount.
            int length = getStrLength(str, size);
            // The division is integer before the value becomes decimal, so Math.Floor below has
            // nothing left to round; an odd remainder always goes to the right side.
            decimal tempA = (len - length) / 2;
            int leftLength = Convert.ToInt32(Math.Floor(tempA));
            // When the label is wider than len, both counts are zero or negative and the loops add
            // no dashes.
            int rightLenth = len - length - leftLength;
            string resStr = "";
            for (int i = 0; i < leftLength; i++)
            {
                resStr += "-";
            }
            resStr += str;
            for (int i = 0; i < rightLenth; i++)
            {
                resStr += "-";
            }
            resStr += sumMoney;
            return resStr;
        }
        /// <summary>
        /// Right-aligns at normal size; see the three-argument overload.
        /// </summary>
        protected string fixLeftStringLength(string str, int len)
        {
            return fixLeftStringLength(str, len, 0);
        }

        /// <summary>
        /// 截取指定字符串的指定长度
        /// </summary>
        /// <param name="str"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        protected string fixLeftStringLength(string str, int len, int size) {
            // Cuts the string to at most len columns, then pads with spaces on the left, so the
            // result is right-aligned.
            List<string> strList = new List<string>();
            int strMaxLen = 0;//字符最大长度
            int rtdTimes = getFontTimes(size);
            foreach (var strItem in str)
            {
                string str2 = strItem.ToString();
                int tempLen = 0;
                // These three symbols always count as double width, whatever isQuanJiao would
                // report.
                if (str2 == "↓" || str2 == "°" || str2 == "·") {
                    tempLen = 2*rtdTimes;
                } else {
                    if (isQuanJiao(str2)) tempLen=2 * rtdTimes;
                    else tempLen =  rtdTimes;
                }
                //筛选出需要的字符个数
                if ( (strMaxLen + tempLen) > len) {break;}
                strMaxLen += tempLen;
                strList.Add(str2);
            }
            str = string.Join("", strList.ToArray());
            //剩余的使用空格补齐   
            int blankNum = (len - strMaxLen) / rtdTimes;
            if (blankNum > 0)
            {
                for (int i = 0; i < blankNum; i++)
                {
                    str = " " + str;
                }
            }

            return str;
        }

        /// <summary>
        /// 判断一个字符串是不是全角 较为简单的一种判断方式
        /// </summary>
        /// <param name="checkString"></param>
        /// <returns></returns>
        protected bool isQuanJiao(string checkString)
        {
            // Full width means every character takes two bytes under Encoding.Default, so the
            // result depends on the system code page.
            if (checkString.Length * 2 == Encoding.Default.GetByteCount(checkString))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取字符串的长度
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        protected int getStrLength(string str)
        {
            // Width at normal size, equal to the GB18030 byte count.
            return getStrLength(str, 0);

        }
		/// <summary>
        /// 获取字符串的长度
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        protected int getStrLength(string str, int size)
        {
            // GB18030 gives 1 byte for ASCII and 2 for common CJK, e.g. "菜A" is 3 bytes; at size 5
            // the width is 3×3=9.
            int length = Encoding.GetEncoding("GB18030").GetBytes(str).Count();
            int rtdTimes = getFontTimes(size);
            // Multiplying by the font multiplier gives columns at the printed size, not
            // characters.
            return length * rtdTimes; ;

        }

        /// <summary>
        /// 获取字符的长度的倍数
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        protected int getFontTimes(int size) {
            // Maps size codes to width multipliers: 2 and 3 give 2, 5 and 6 give 3, 8 and 9 give
            // 4, 11 and 12 give 5; every other code, 0, 1, 4, 7 and 10 among them, gives 1.
            int returnTimes = 1;
            if (size == 2 || size == 3) returnTimes = 2;
            else if (size == 5 || size == 6) returnTimes = 3;
            else if (size == 8 || size == 9) returnTimes = 4;
            else if (size == 11 || size == 12) returnTimes = 5;
            
            return returnTimes;
        }
        /// <summary>
        /// 设置数据命令
        /// </summary>
        /// <param name="cmd"></param>
        public void setDataCommand(IDbCommand cmd)
        {
            // Replaces any cached command, including one built by getCommand.
            this.cmd = cmd;
        }

        /// <summary>
        /// Printer settings for this slip; getPrinterName reads its "Name" key.
        /// </summary>
        public Dictionary<string, object> printer { get; set; }

        protected bool isSetWeightPrecision(string unitName)
        {
            // The unit helpers forward to QianTai so that slips format quantities the same way it
            // does.
            return QianTai.isSetWeightPrecision(unitName);
        }

        protected string getUnitFormatter(decimal value, string unitName)
        {
            return QianTai.getUnitFormatter(value, unitName);
        }

        protected string getSpecialUnitFormatter(decimal value)
        {
            return QianTai.getSpecialUnitFormatter(value);
        }

        public string getPrinterName
        {
            get
            {
                // Gives an empty string when no printer is assigned; a dictionary without "Name"
                // throws.
                if (!Equals(this.printer, null))
                    return this.printer["Name"].ToString();
                else return string.Empty;
            }
        }

        /// <summary>
        /// 判断属于特定的付款方式
        /// 全部使用包含的现金券，
        /// 部分使用现金券和站外平台的现金券   所哟还需要解析
        /// 都使用标准的这个if判断
        /// 
        /// 使用支付模块需要使用这个标准的七个付款方式和名称   （可以增加付款方式,付款方式与名称保持一致）
        /// 然后是zhifu 和站外平台的支付（zhifu+平台名称） 不会给定更多的情况
        /// 
        /// 该方法仅用于付款方式为center模式的程序
        /// </summary>
        /// <param name="cwkuid">财务科目的uid</param>
        /// <param name="specialName">特殊的名称</param>
        /// <returns></returns>
        public bool isSpecialPayManner(string cwkuid, string specialName)
        {
            // Looks up the finance subject (财务科目) by uid; the code reads CWKMTypeID and CWKMName
            // from the returned dictionary.
            Dictionary<string, object> caiWuKeMu = QianTai.getCaiWuKeMu(cwkuid);

            // Without a type id (DBNull, null or empty), the trimmed subject name itself must
            // equal specialName.
            if (Equals(caiWuKeMu["CWKMTypeID"], DBNull.Value) || Equals(caiWuKeMu["CWKMTypeID"], null) || string.IsNullOrEmpty(caiWuKeMu["CWKMTypeID"].ToString()))
            {
                if (caiWuKeMu["CWKMName"].ToString().Trim().Equals(specialName))
                    return true;
                return false;
            }
            else
            {
                // With a type id, the type's trimmed Name decides the result; the subject name is
                // used only when the type lookup returns null.
                Dictionary<string, object> temp = QianTai.getCaiWuKeMuType(caiWuKeMu["CWKMTypeID"].ToString().Trim());

                if (!Equals(temp, null))
                    return temp["Name"].ToString().Trim().Equals(specialName);
                else
                {
                    if (caiWuKeMu["CWKMName"].ToString().Trim().Equals(specialName))
                        return true;
                    return false;
                }
            }
        }

        public bool isSpecialPayMannerInclude(string cwkuid, string specialName)
        {
            // Same lookup as isSpecialPayManner, but here the subject name only has to contain
            // specialName.
            Dictionary<string, object> caiWuKeMu = QianTai.getCaiWuKeMu(cwkuid);

            // With no type id, a subject name like "站外现金券" passes for specialName "现金券" because of
            // Contains.
            if (Equals(caiWuKeMu["CWKMTypeID"], DBNull.Value) || Equals(caiWuKeMu["CWKMTypeID"], null) || string.IsNullOrEmpty(caiWuKeMu["CWKMTypeID"].ToString()))
            {
                if (caiWuKeMu["CWKMName"].ToString().Trim().Contains(specialName))
                    return true;
                return false;
            }
            else
            {
                Dictionary<string, object> temp = QianTai.getCaiWuKeMuType(caiWuKeMu["CWKMTypeID"].ToString().Trim());

                // When the type is found, its trimmed Name must equal specialName exactly.
                if (!Equals(temp, null))
                    return temp["Name"].ToString().Trim().Equals(specialName);
                else
                {
                    if (caiWuKeMu["CWKMName"].ToString().Trim().Contains(specialName))
                        return true;
                    return false;
                }
            }
        }

        public DataTable executeQuery(string strSql, dynamic args) {
            // Without a command the query runs through DataManager's own table query; with one it
            // runs on that command.
            if (Equals(cmd, null))
                return DataManager.Instance.executeQueryReturnTable(strSql, args);
            else return DataManager.Instance.executeQuery(cmd, strSql, args);
        }

        public DataTable executeQuery(string strSql)
        {
            // Passes null args, so the SQL text must be complete.
            return executeQuery(strSql, null);
        }

        public bool executeBatch(dynamic strSqls) {
            // Batch goes through the shared command when one is set, otherwise through
            // DataManager's own batch method.
            if (Equals(cmd, null))
                return DataManager.Instance.executeBatch(strSqls);
            else return DataManager.Instance.executeBatch(cmd, strSqls);
        }

        public object executeScalar(string strSql) {
            // Same dispatch as executeQuery, for single-value queries.
            if (cmd == null)
                return DataManager.Instance.executeScalar(strSql);
            else return DataManager.Instance.executeScalar(cmd, strSql);
        }

        public static DanJu getDanJu(E_DANJU danju)
        {
            // Fixed to 八十毫米 and handles only seven kinds; any other E_DANJU value returns null.
            DanJu danJu = null;
            switch (danju)
            {
                case E_DANJU.制作总单:
                    danJu = ZhiZuoZongDan.getZhiZuoZongDan(E_PaperType.八十毫米);
                    break;
                case E_DANJU.制作单:
                    danJu = ZhiZuoDan.getZhiZuoDan(E_PaperType.八十毫米);
                    break;
                case E_DANJU.结账单:
                    danJu = JieZhangDan.getJieZhangDan(E_PaperType.八十毫米);
                    break;
                case E_DANJU.客用单:
                    danJu = KeYongDan.getKeYongDan(E_PaperType.八十毫米);
                    break;
                case E_DANJU.加菜单:
                    danJu = JiaCaiDan.getJiaCaiDan(E_PaperType.八十毫米);
                    break;
                case E_DANJU.对账单:
                    danJu = DuiZhangDan.getDuiZhangDan(E_PaperType.八十毫米);
                    break;
                case E_DANJU.通知单:
                    danJu = TongZhiDan.getTongZhiDan(E_PaperType.八十毫米);
                    break;
            }

            return danJu;
        }

        public static DanJu getDanJu(E_DANJU danju, IDbCommand cmd)
        {
            // Uses 八十毫米 through the full overload, which also covers the label and WeChat slip
            // kinds.
            return getDanJu(danju, cmd, E_PaperType.八十毫米);
        }

        /// <summary>
        /// 根据单据类型，纸张类型实例化单据对象
        /// </summary>
        /// <param name="danju"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static DanJu getDanJu(E_DANJU danju, E_PaperType type)
        {
            // Each case calls the subclass's static factory with the paper type; kinds with no
            // case return null.
            DanJu danJu = null;
            switch (danju)
            {
                case E_DANJU.制作总单:
                    danJu = ZhiZuoZongDan.getZhiZuoZongDan(type);
                    break;
                case E_DANJU.制作单:
                    danJu = ZhiZuoDan.getZhiZuoDan(type);
                    break;
                case E_DANJU.结账单:
                    danJu = JieZhangDan.getJieZhangDan(type);
                    break;
                case E_DANJU.客用单:
                    danJu = KeYongDan.getKeYongDan(type);
                    break;
                case E_DANJU.加菜单:
                    danJu = JiaCaiDan.getJiaCaiDan(type);
                    break;
                case E_DANJU.对账单:
                    danJu = DuiZhangDan.getDuiZhangDan(type);
                    break;
                case E_DANJU.通知单:
                    danJu = TongZhiDan.getTongZhiDan(type);
                    break;
                case E_DANJU.标签制作单:
                    danJu = BiaoQianZhiZuoDan.getBiaoQianZhiZuoDan(type);
                    break;
                case E_DANJU.微信待确认订单:
                    danJu = ConfirmWXOrderDan.getConfirmWXOrderDan(type);
                    break;
                case E_DANJU.标签通知单:
                    danJu = BiaoQianTongZhiDan.getBiaoQianTongZhiDan(type);
                    break;
            }

            return danJu;
        }


        /// <summary>
        /// 根据单据类型，纸张类型 数据环境实例化单据对象
        /// </summary>
        /// <param name="danju"></param>
        /// <param name="type"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public static DanJu getDanJu(E_DANJU danju, IDbCommand cmd, E_PaperType type)
        {
            // Same mapping as the paper-type overload, but each subclass also gets the shared
            // command.
            DanJu danJu = null;
            switch (danju)
            {
                case E_DANJU.制作总单:
                    danJu = ZhiZuoZongDan.getZhiZuoZongDan(cmd, type);
                    break;
                case E_DANJU.制作单:
                    danJu = ZhiZuoDan.getZhiZuoDan(cmd, type);
                    break;
                case E_DANJU.结账单:
                    danJu = JieZhangDan.getJieZhangDan(cmd, type);
                    break;
                case E_DANJU.客用单:
                    danJu = KeYongDan.getKeYongDan(cmd, type);
                    break;
                case E_DANJU.加菜单:
                    danJu = JiaCaiDan.getJiaCaiDan(cmd, type);
                    break;
                case E_DANJU.对账单:
                    danJu = DuiZhangDan.getDuiZhangDan(cmd, type);
                    break;
                case E_DANJU.通知单:
                    danJu = TongZhiDan.getTongZhiDan(cmd, type);
                    break;
                case E_DANJU.标签制作单:
                    danJu = BiaoQianZhiZuoDan.getBiaoQianZhiZuoDan(cmd, type);
                    break;
                case E_DANJU.微信待确认订单:
                    danJu = ConfirmWXOrderDan.getConfirmWXOrderDan(cmd, type);
                    break;
                case E_DANJU.标签通知单:
                    danJu = BiaoQianTongZhiDan.getBiaoQianTongZhiDan(cmd, type);
                    break;
            }

            return danJu;
        }


        /// <summary>
        ///  获取菜品的配菜，用于制作单和制作总单的打印
        /// </summary>
        /// <param name="orderDishList"></param>
        /// <returns></returns>
        protected Dictionary<string, List<Dictionary<string, object>>> getPeiCaiList(List<Dictionary<string, Object>> orderDishList)
        {
            // Groups side dishes (配菜) by trimmed ParentID, keeping list order inside each group;
            // dishes with no key, a null value or a blank ParentID are left out.
            Dictionary<string, List<Dictionary<string, object>>> peiCaiList = new Dictionary<string, List<Dictionary<string, object>>>();
            
            foreach (Dictionary<string, Object> dish in orderDishList)
            {
                if (dish.ContainsKey("ParentID") && !Equals(dish["ParentID"], null)
                    && !string.IsNullOrEmpty(dish["ParentID"].ToString().Trim()))
                {
                    // The first dish for a parent creates that parent's list; later dishes are
                    // added to it.
                    if (!peiCaiList.ContainsKey(dish["ParentID"].ToString().Trim()))
                    {
                        List<Dictionary<string, object>> temp = new List<Dictionary<string, object>>();
                        temp.Add(dish);
                        peiCaiList.Add(dish["ParentID"].ToString().Trim(), temp);
                    }
                    else
                    {
                        List<Dictionary<string, object>> temp = peiCaiList[dish["ParentID"].ToString().Trim()];
                        temp.Add(dish);
                    }
                }
            }
            return peiCaiList;
        }

        protected List<Dictionary<string, object>> getPeiCaiList(List<Dictionary<string, Object>> orderDishList, string mainDishID)
        {
            // Returns only the dishes whose trimmed ParentID equals mainDishID; mainDishID itself
            // is not trimmed, so it must already be trimmed to match.
            List<Dictionary<string, object>> peiCaiList = new List<Dictionary<string, object>>();

            foreach (Dictionary<string, Object> dish in orderDishList)
            {
                if (dish.ContainsKey("ParentID") && !Equals(dish["ParentID"], null)
                     && Equals(dish["ParentID"].ToString().Trim(), mainDishID))
                {
                    peiCaiList.Add(dish);
                }
            }

            
            return peiCaiList;
        }

        /// <summary>
        /// Opposite of getPeiCaiList: keeps dishes with no ParentID key, a null ParentID or a blank
        /// one, so together they split the order into main and side dishes.
        /// </summary>
        protected List<Dictionary<string, object>> getMainDishList(List<Dictionary<string, Object>> orderDishList) {
            List<Dictionary<string, object>> mainDish = new List<Dictionary<string, object>>();
            foreach (Dictionary<string, Object> dish in orderDishList)
            {
                if (dish.ContainsKey("ParentID") && !Equals(dish["ParentID"], null)
                     && !string.IsNullOrEmpty(dish["ParentID"].ToString().Trim()))
                {
                }
                else mainDish.Add(dish);
            }

            return mainDish;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string escapeSql(string value)
        {
            // Doubles single quotes so a value such as "a'b" becomes "a''b" inside the quoted SQL
            // literals below; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }
 
        /// <summary>
        /// 记录打印次数
        /// </summary>
        /// <param name="danjutype">单据类型</param>
        /// <param name="orderid">订单ID</param>
        /// <param name="zhuotaiid">桌台ID</param>
        /// <param name="banciid">班次ID</param>
        /// <param name="starttime">订单开始时间， 正席就是开台时间，外卖是就餐时间</param>
        /// <param name="endtime">订单结束时间：正席就是消台时间，外卖是就餐时间</param>
        /// <returns></returns>
        public int RememberPrintCount(int danjutype, string orderid, string zhuotaiid, string banciid, string starttime, string endtime)
        {
            // Starts at 1 for the print now taking place; an existing record adds its stored
            // count.
            int printCount = 1;

            try
            {
                string strsql = "";
                // Types 1 and 2 look up the record by OrderID, type 3 by BanCiID; type 4 builds no
                // query here.
                if (danjutype == 1)
                {//记录外卖订单打印的次数
                    strsql = "select * from PrintHistoryCount with(nolock) where OrderID='" + escapeSql(orderid) + "' and DanJuType=1";
                }
                else if (danjutype == 2)
                {//记录正席订单打印的次数
                    strsql = "select * from PrintHistoryCount with(nolock)  where OrderID='" + escapeSql(orderid) + "' and DanJuType=2";
                }
                else if (danjutype == 3)
                {//记录自助餐订单打印的次数
                    strsql = "select * from PrintHistoryCount with(nolock)  where BanCiID='" + escapeSql(banciid) + "' and DanJuType=3";
                }
                else if (danjutype == 4)
                {//记录日结打印的次数
                }

                DataTable dt = this.executeQuery(strsql,null);
                DateTime dateTime = DateTime.Now;
                // Both timestamps use the same instant in sortable ISO form, which the UpdateTime
                // comparison below relies on.
                string addtime = dateTime.ToString("yyyy-MM-ddTHH:mm:ss");
                string edittime = dateTime.ToString("yyyy-MM-ddTHH:mm:ss");
                string edituser = escapeSql(Common.getCurrentUserID());
                string strsql1 = "";
                // No table or no rows means this is the first print, so a new record is inserted
                // with Count 1.
                if (Equals(dt, null) || !Equals(dt, null) && !(dt.Rows.Count > 0))
                {//如果记录不存在，则插入
                    // A new UID comes from Guid "N" format (32 hex digits, no dashes); empty start
                    // or end times fall back to the current time.
                    strsql1 = " INSERT INTO PrintHistoryCount(UID,GroupID,StoreID,DanJuType,OrderID,ZhuoTaiID,StartTime  ,EndTime,BanCiID,Count,AddTime,AddUser,UpdateTime,UpdateUser)"
                                    + "  VALUES('" + Guid.NewGuid().ToString("N") + "'," + Common.getGroupID() + "," + Common.getStoreID() + "," + danjutype.ToString() + ",'" + escapeSql(orderid) + "','" + escapeSql(zhuotaiid) + "'  ,'"
                                           + ((string.IsNullOrEmpty(starttime)) ? addtime : escapeSql(starttime)) + "','" + ((string.IsNullOrEmpty(endtime)) ? edittime : escapeSql(endtime)) + "'  ,'" + escapeSql(banciid) + "',1,'" + addtime + "','" + edituser + "','" + edittime + "','" + edituser + "')";
                }
                else
                {
                    // Increments the stored count in SQL, while printCount adds the count read
                    // earlier, e.g. stored 2 gives a return value of 3.
                    strsql1 = "update PrintHistoryCount set Count=Count+1,UpdateTime='" + edittime + "',UpdateUser='" + edituser + "' where UID='" + escapeSql(dt.Rows[0]["UID"].ToString()) + "'";
                    printCount += Convert.ToInt32(dt.Rows[0]["Count"].ToString());
                }

                //删除多余记录
                dateTime = DateTime.Now;
                // Records not updated within the last 8 days are removed in the same batch as the
                // insert or update.
                dateTime = dateTime.AddDays(-8);
                string dateTime1 = dateTime.ToString("yyyy-MM-ddTHH:mm:ss");
                string delstrsql = "delete from PrintHistoryCount where UpdateTime<='" + dateTime1 + "'";

                string[] strSql = new string[2] { strsql1, delstrsql};
                // Sends the write and the cleanup together, through cmd when one is set.
                this.executeBatch(strSql);
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the caller still receives printCount,
                // which is 1 if the failure came before the read.
                Log.WriteLog("RememberPrint 错误信息:" + ex.ToString());
            }
            return printCount;
        }
        public int RememberPrintCount(int danjutype, string orderid)
        {
            // Sends empty table, shift and time values, so any insert takes the current time for
            // start and end.
            return RememberPrintCount(danjutype, orderid, "", "", "", "");
        }

        /// <summary>
        /// 获取菜赠因
        /// </summary>
        /// <param name="orderDishList"></param>
        /// <returns></returns>
        protected DataTable getDishZengSongReson(List<Dictionary<string, Object>> orderDishList)
        {
            try
            {
                string zhuotaiDishArr = string.Empty;
                // Builds a quoted IN list such as 'a','b' from each dish's UID, with no comma
                // after the last one.
                for (int i = 0; i < orderDishList.Count; i++)
                {
                    if (i == orderDishList.Count - 1)
                        zhuotaiDishArr += "'" + escapeSql(orderDishList[i]["UID"].ToString()) + "'"; //单子菜Id
                    else zhuotaiDishArr += "'" + escapeSql(orderDishList[i]["UID"].ToString()) + "',";
                }
                // An empty dish list leaves the string empty, and no query runs.
                if (!string.IsNullOrEmpty(zhuotaiDishArr))
                {
                    string strsql = " select  OrderZengSongDish.*,OrderZhuoTaiDish.DishName,OrderZhuoTaiDish.UnitName from OrderZengSongDish inner join OrderZhuoTaiDish on OrderZhuoTaiDish.UID=OrderZengSongDish.OrderZhuoTaiDishID " +
                        " where OrderZengSongDish.OrderZhuoTaiDishID in (" + zhuotaiDishArr + ")   order by OrderZengSongDish.AddTime asc ";
                    DataTable dt = this.executeQuery(strsql,null);
                    // When the current order tables have no gift records, the same query is
                    // repeated on the His tables.
                    if (Equals(dt, null) || !Equals(dt, null) && !(dt.Rows.Count > 0))
                    {
                        strsql = " select  HisOrderZengSongDish.*,HisOrderZhuoTaiDish.DishName,HisOrderZhuoTaiDish.UnitName from HisOrderZengSongDish inner join HisOrderZhuoTaiDish on HisOrderZhuoTaiDish.UID=HisOrderZengSongDish.OrderZhuoTaiDishID " +
                        " where HisOrderZengSongDish.OrderZhuoTaiDishID in (" + zhuotaiDishArr + ")   order by HisOrderZengSongDish.AddTime asc ";
                        dt = this.executeQuery(strsql,null);
                    }
                    // Returns the table only when it has rows; an empty result or any exception
                    // yields a new empty DataTable, so callers can test Rows.Count without a null
                    // check.
                    if (!Equals(dt, null) && dt.Rows.Count > 0)
                        return dt;
                }
            }
            catch (Exception ex)
            {

            }

            return new DataTable();
        }
        /// <summary>
        /// 获取菜赠因打印的文字
        /// </summary>
        /// <param name="printText"></param>
        /// <param name="dtZengSongDishResonSource"></param>
        /// <param name="orderzhuotaidishid"></param>
        /// <param name="fontSize"></param>
        /// <param name="isprintZSReson"></param>

        protected void getZhiZuoDanDishZengSongResonPrintText(StringBuilder printText, DataTable dtZengSongDishResonSource, string orderzhuotaidishid, int fontSize, bool isprintZSReson)
        {
            //获取菜赠因打印的文字
            try
            {
                // Does nothing unless the flag is set and the source table has rows.
                if (dtZengSongDishResonSource.Rows.Count > 0 & isprintZSReson)
                {
                    // Picks this dish's gift rows by OrderZhuoTaiDishID; the id is put into the
                    // filter as it is.
                    DataRow[] zengSongDishResonSource = dtZengSongDishResonSource.Select("OrderZhuoTaiDishID='" + orderzhuotaidishid + "'");
                    foreach (DataRow drZengSongDish in zengSongDishResonSource)
                    {
                        // One left-aligned line per gift, e.g. "赠因(1份):…", with the quantity
                        // formatted by QianTai's unit rules; exceptions, such as a DishNum that
                        // will not parse, are swallowed and the lines already appended stay.
                        printText.Append(getPrintLine("赠因(" + getUnitFormatter(decimal.Parse(drZengSongDish["DishNum"].ToString()), drZengSongDish["unitname"].ToString()) + drZengSongDish["unitname"].ToString() + "):" + drZengSongDish["ZengSongDesc"].ToString(), 0, fontSize));
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 去除字符串中的换行符号
        /// </summary>
        /// <param name="content"></param>
        public string RemoveNewlineSymbol(string content)
        {
            // "\r\n" is replaced first so a Windows line break becomes one space instead of two,
            // e.g. "a\r\nb" gives "a b".
            content = content.Replace("\r\n", " ");
            content = content.Replace("\r", " ");
            content = content.Replace("\n", " ");

            return content;
        }

        /// <summary>
        /// 是否是傲豹打印机  
        /// </summary>
        public static bool isAiBaoPrinter = Common.getLocalSettings("aiBaoPrinter", "0").Equals("1");
    }
}
