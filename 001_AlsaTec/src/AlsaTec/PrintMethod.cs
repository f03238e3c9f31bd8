/*
 * Collects restaurant order documents and sends them to printers. Each generate method picks
 * target printers from BasePrinter rows, using the codes in DanJuList, floor IDs, dish filters, a
 * table's own printer or the local printer. It then builds text with a DanJu subclass for that
 * printer's paper type and appends it to printerContents under the printer's UID. The FastReport
 * variants are instead queued as actions in actionQueue. Nothing goes out until printIt sends each
 * printer's buffered text and then runs the queued actions. Every query runs on the optional
 * IDbCommand when one is set, and otherwise through DataManager's own connection methods.
 */
using AlsaTec.Model;
using AlsaTec.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;

namespace AlsaTec
{
    public class PrintMethod
    {
        /// <summary>
        /// Buffered print text keyed by printer UID; each list keeps the order in which
        /// addPrinterContent appended to it, and printIt walks the keys in sorted order.
        /// </summary>
        protected SortedList<string, ArrayList> printerContents;
        /// <summary>
        /// Deferred FastReport print calls, run by printIt only after all buffered text has been
        /// sent.
        /// </summary>
        protected QueueActionManager actionQueue;
        /// <summary>
        /// When non-null, every query, scalar, local-param read and DanJu lookup in this class runs
        /// on this command; when null, DataManager opens its own connection per call.
        /// </summary>
        protected IDbCommand cmd;
        /// <summary>
        /// Static, so the serial-number read-increment-write in
        /// GenerateZhiZuoZongDanSerialNum(IDbCommand) is serialized across all instances in the
        /// process.
        /// </summary>
        private static object lockObj = new object();

        public PrintMethod()
        {
            this.printerContents = new SortedList<string, ArrayList>();
            this.actionQueue = new QueueActionManager();
        }

        /// <summary>
        /// Same empty buffers as the parameterless constructor, but binds the command so later
        /// queries share it.
        /// </summary>
        public PrintMethod(IDbCommand cmd)
        {
            this.printerContents = new SortedList<string, ArrayList>();
            this.actionQueue = new QueueActionManager();
            setDataCommand(cmd);
        }

        public void setDataCommand(IDbCommand cmd)
        {
            this.cmd = cmd;
        }

        /// <summary>
        /// args is passed through unchanged; each caller in this class passes null and builds its
        /// SQL by concatenation with escapeSqlValue.
        /// </summary>
        public DataTable executeQuery(string strSql, dynamic args)
        {
            if (object.Equals(cmd, null))
            {
                return DataManager.Instance.executeQueryReturnTable(strSql, args);
            }
            else
            {
                return DataManager.Instance.executeQuery(cmd, strSql, args);
            }
        }

        public object executeScalar(string strSql)
        {
            if (object.Equals(cmd, null))
                return DataManager.Instance.executeScalar(strSql);
            else
                return DataManager.Instance.executeScalar(cmd, strSql);
        }

        /// <summary>
        /// Both branches take defaultVal, which is returned by Common when the key has no stored
        /// value.
        /// </summary>
        protected string getLocalParamsValue(string key, string defaultVal)
        {
            if (object.Equals(cmd, null))
                return Common.getLocalParamsValue(key, defaultVal);//使用特殊的Common方法以支持全局锁。
            else
                return Common.getLocalParamsValue(cmd, key, defaultVal);
        }

        /// <summary>
        /// Null becomes an empty string, and each single quote is doubled so the value can sit
        /// inside a '...' SQL literal or a DataTable.Select filter. For example O'Neil becomes
        /// O''Neil.
        /// </summary>
        private static string escapeSqlValue(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Looks in OrderInfo first and falls back to HisOrderInfo only when the first lookup
        /// yields -1, which is what IFNULL gives for a NULL SongDanNum. For example, SongDanNum 2
        /// returns true, 1 returns false, and NULL in both tables gives -1, which is reset to 0 and
        /// returns false.
        /// </summary>
        public bool isMultiSongDan(string orderID)
        {
            string strSql = "SELECT IFNULL(SongDanNum,-1) FROM OrderInfo WHERE UID ='" + escapeSqlValue(orderID) + "'";
            // The scalar is converted through ToString and int.Parse, so the column value must be
            // an integer.
            int songDanNum = int.Parse(executeScalar(strSql).ToString());
            if (songDanNum == -1)
            {
                strSql = "SELECT IFNULL(SongDanNum,-1) FROM HisOrderInfo WHERE UID ='" + escapeSqlValue(orderID) + "'";
                songDanNum = int.Parse(executeScalar(strSql).ToString());
            }

            if (songDanNum == -1)
                songDanNum = 0;

            return songDanNum > 1;
        }

        /// <summary>
        /// Appends rather than replaces, so several documents for one printer accumulate and
        /// printIt later sends them together in call order.
        /// </summary>
        public void addPrinterContent(string printerID, string content)
        {
            if (!printerContents.ContainsKey(printerID))
            {
                ArrayList value = new ArrayList();
                value.Add(content);
                printerContents.Add(printerID, value);
            }
            else
            {
                ArrayList a = printerContents[printerID];
                a.Add(content);
            }
        }

        /// <summary>
        /// Returns an empty string when getLocalPrinter finds nothing. Callers compare UIDs against
        /// this value, so the empty string acts as "no local printer".
        /// </summary>
        public string getLocalPrinterID()
        {
            Dictionary<string, object> printer = getLocalPrinter();
            if (printer != null)
                return printer["UID"].ToString();
            return string.Empty;
        }

        /// <summary>
        /// Returns every enabled printer whose DanJuList contains the integer code of danju. For
        /// example, with danju value 9 the list "2,9,11" matches because the split entries are
        /// compared whole. When tmlcID is null or empty the floor filter is skipped entirely.
        /// </summary>
        public List<Dictionary<string, object>> getPrinter(string tmlcID, E_DANJU danju)
        {
            List<Dictionary<string, object>> printerList = new List<Dictionary<string, object>>();
            string sql = "SELECT *  FROM BasePrinter WHERE IsEnable = 1";
            DataTable printerTable = executeQuery(sql, null);
            if (printerTable.Rows.Count <= 0)
                return printerList;

            foreach (DataRow drPrinter in printerTable.Rows)
            {
                // The floor filter applies only when a floor ID was supplied.
                if (!string.IsNullOrEmpty(tmlcID) && !judgeLouCengDish(drPrinter, tmlcID))
                    continue;

                // DanJuList is a comma-separated list of document-type codes; entries are compared
                // exactly and are not trimmed.
                string[] danJus = drPrinter["DanJuList"].ToString().Split(',');
                for (int j = 0; j < danJus.Length; j++)
                {
                    if (danJus[j].Equals(((int)danju).ToString()))
                    {
                        // break stops after the first matching code, so a printer is added at most
                        // once even when its list repeats the code.
                        printerList.Add(Common.ToDictionary(drPrinter));
                        break;
                    }
                }
            }

            return printerList;
        }

        /// <summary>
        /// Resolution is in two steps: first the printer UID stored in the local setting
        /// "localprinter", then the fallback scan below. The result is null when neither step finds
        /// an enabled printer.
        /// </summary>
        public Dictionary<string, object> getLocalPrinter()
        {
            Dictionary<string, object> printer = null;
            string printerID = Common.getLocalSettings("localprinter");//先找单独指定的前台打印机
            // "-1" skips the direct lookup and goes straight to the fallback.
            if (printerID != "-1")
            {
                string sql = "SELECT * FROM BasePrinter WHERE IsEnable = 1 AND UID = '" + escapeSqlValue(printerID) + "'";
                DataTable printerTable = executeQuery(sql, null);
                if (printerTable != null && printerTable.Rows.Count > 0)
                    printer = Common.ToDictionary(printerTable.Rows[0]);
            }

            if (object.Equals(printer, null))//找不到就随便找一个可以打印所有单据类型的设备（为了兼容旧版本）
            {
                string sql = "SELECT * FROM BasePrinter WHERE IsEnable = 1";
                DataTable printerTable = executeQuery(sql, null);
                if (printerTable == null)
                    return printer;

                // Takes the first enabled printer in query order whose DanJuList holds any of the
                // codes 4, 5, 6 or 7. The inner break ends the code scan, and the check after it
                // ends the row scan.
                for (int i = 0; i < printerTable.Rows.Count; i++)
                {
                    Dictionary<string, object> drPrinter = Common.ToDictionary(printerTable.Rows[i]);
                    string[] danJus = drPrinter["DanJuList"].ToString().Split(',');
                    for (int j = 0; j < danJus.Length; j++)
                    {
                        if (danJus[j].Equals("4") || danJus[j].Equals("5") || danJus[j].Equals("6") || danJus[j].Equals("7"))
                        {
                            printer = drPrinter;
                            break;
                        }
                    }

                    if (!object.Equals(printer, null))
                    {
                        break;
                    }
                }
            }

            return printer;
        }

        /// <summary>
        /// Sends all buffered text first and then drains actionQueue until IsEmpty. Each action is
        /// popped before it is invoked.
        /// </summary>
        public void printIt()
        {
            foreach (string strprinter in printerContents.Keys)
            {
                ArrayList contents = printerContents[strprinter];
                Printer.PrintContents(strprinter, contents);
            }
            // Clearing cmd before the queued actions run means any query they make, such as the
            // BaseDish lookup in GetFastReportOrderDishList, goes through DataManager's own
            // connection instead of the command. It also leaves this instance without a command
            // for any later call.
            cmd = null;
            while (!actionQueue.IsEmpty)
            {
                Action act = actionQueue.Pop();
                act.Invoke();
            }
        }

        /// <summary>
        /// Passes the bound command along when there is one, so the DanJu generator can read on the
        /// same command.
        /// </summary>
        public DanJu getDanJu(E_DANJU danju)
        {
            if (cmd != null)
                return DanJu.getDanJu(danju, cmd);
            else
                return DanJu.getDanJu(danju);
        }

        public DanJu getDanJu(E_DANJU danju, E_PaperType type)
        {
            if(cmd != null)
                return DanJu.getDanJu(danju, cmd, type);
            else
                return DanJu.getDanJu(danju, type);
        }

        /// <summary>
        /// Opens a dedicated connection under DataManager's shared lock and delegates to the
        /// command overload. On any exception it logs and returns null instead of a serial, and the
        /// connection is closed in finally on every path.
        /// </summary>
        public static string GenerateZhiZuoZongDanSerialNum()
        {
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection dbConnection = null;
                try
                {
                    dbConnection = DataManager.Instance.GetConnection();
                    IDbCommand cmd = dbConnection.CreateCommand();
                    return GenerateZhiZuoZongDanSerialNum(cmd);
                }
                catch (Exception ex)
                {
                    Log.WriteLog("PrintMethod GenerateZhiZuoZongDanSerialNum():\r\n" + ex.ToString());
                    return null;
                }
                finally
                {
                    DataManager.Instance.CloseConnection(dbConnection);
                }
            }
        }
        /// <summary>
        /// Keeps a per-period counter in the local param ZhiZuoZongDanTotalNum and returns it with
        /// a leading "-". The first use, or the first use in a newer period than the stored
        /// UpdateTime, resets it to "00001". Otherwise the stored value is incremented, saved and
        /// returned. For example, a stored "00007" in the same period becomes "00008", and "-00008"
        /// is returned.
        /// </summary>
        public static string GenerateZhiZuoZongDanSerialNum(IDbCommand cmd)
        {
            lock (lockObj)
            {
                Dictionary<string, object> param = Common.getLocalParams(cmd, "ZhiZuoZongDanTotalNum");
                if (object.Equals(null, param))
                {
                    Common.setLocalParams(cmd, "ZhiZuoZongDanTotalNum", "00001");   //首次打印
                    return "-00001";
                }

                // Both timestamps are mapped through QianTai.getCanBieDate before comparing, so
                // the reset follows that mapped date rather than the raw clock time.
                DateTime dtLastUpdateTime = QianTai.getCanBieDate(Convert.ToDateTime(param["UpdateTime"]));
                DateTime dtCurrent = QianTai.getCanBieDate(DateTime.Now);

                if (dtLastUpdateTime.CompareTo(dtCurrent) < 0)
                {
                    Common.setLocalParams(cmd, "ZhiZuoZongDanTotalNum", "00001");
                    return "-00001";
                }

                string totalNum = Common.getLocalParamsValue(cmd, "ZhiZuoZongDanTotalNum", "00001");
                int serialNum = 1;

                // If the stored text does not parse, TryParse leaves serialNum at 0, so the next
                // value is "00001".
                int.TryParse(totalNum, out serialNum);

                // PadLeft only widens the number. For example, 42 becomes "00043", while 99999 + 1
                // becomes "100000" with six digits.
                string serialNumStr = (serialNum + 1).ToString().PadLeft(5, '0');
                Common.setLocalParams(cmd, "ZhiZuoZongDanTotalNum", serialNumStr);
                return "-" + serialNumStr;
            }
        }

        /// <summary>
        /// 生成制作单
        /// </summary>
        /// <param name="orderDishList">一定不为null且不为空</param>
        /// <param name="orderPackageDishList">一定不为null且不为空</param>
        public void generateZhiZuoDan(string orderzhuotaiid, List<Dictionary<string, object>> orderDishList, List<Dictionary<string, object>> orderPackageDishList, string songDanUserName, bool isMultiSongDan)
        {
            // Every enabled printer is considered. Within this loop each printer gets its own
            // filtered copy of the dishes and its own document text.
            string strSql = "SELECT * FROM BasePrinter WHERE IsEnable = 1";
            DataTable dtPrinter = executeQuery(strSql, null);
            if (dtPrinter.Rows.Count <= 0)
                return;

            bool bIsZhiZuoZongDanSerialNum = false;
            // Serial numbers for the ZhiZuoZongDan are produced only when system config
            // ZhiZuoZongDanSerialNum is "1".
            if (object.Equals(Common.getSystemConfig("ZhiZuoZongDanSerialNum", "0"), "1"))
            {
                bIsZhiZuoZongDanSerialNum = true;
            }

            foreach (DataRow drPrinter in dtPrinter.Rows)
            {
                // The floor lookup depends only on orderzhuotaiid, so it gives the same result for
                // every printer. An empty result makes judgeLouCengDish accept the printer.
                string tmlcID = getRelatedLouCengID(orderzhuotaiid);
                if (!judgeLouCengDish(drPrinter, tmlcID))
                    continue;

                List<Dictionary<string, object>> printDishList = new List<Dictionary<string, object>>();
                List<Dictionary<string, object>> printPackageDishList = new List<Dictionary<string, object>>();

                bool bPrintSongDan = false;
                bool bPrintZhiZuoDan = false;

                // Code "1" in DanJuList enables the ZhiZuoZongDan and code "2" enables the
                // ZhiZuoDan. A printer with neither code is skipped.
                string[] danJus = drPrinter["DanJuList"].ToString().Split(',');
                for (int j = 0; j < danJus.Count(); j++)
                {
                    if ("1" == danJus[j]) bPrintSongDan = true;
                    if ("2" == danJus[j]) bPrintZhiZuoDan = true;
                }
                if (!bPrintSongDan && !bPrintZhiZuoDan)
                {
                    continue;
                }

                // Sub-dishes are cloned before judgePrintDish, because that method can narrow the
                // ZuoFaIDs/ZuoFaNames fields in place. Cloning keeps the caller's lists and the
                // other printers' copies unchanged.
                foreach (Dictionary<string, object> origPackageDish in orderPackageDishList)
                {
                    Dictionary<string, object> packageDish = (Dictionary<string, object>)Common.CloneObject(origPackageDish);
                    if (judgePrintDish(drPrinter, packageDish))
                        printPackageDishList.Add(packageDish);
                }
                foreach (Dictionary<string, object> origDish in orderDishList)
                {
                    //以下判断为了不输出套餐子菜，会有嵌套情形。
                    if (origDish.ContainsKey("ParentID") && !object.Equals(origDish["ParentID"], null)
                        && !string.IsNullOrEmpty(origDish["ParentID"].ToString().Trim()))
                        continue;

                    Dictionary<string, object> dish = (Dictionary<string, object>)Common.CloneObject(origDish);

                    // A package dish is not judged on its own. It goes to this printer only if at
                    // least one of its sub-dishes, linked by OrderZhuoTaiDishID equal to the dish
                    // UID, passed the filter above. The comparison is made on the ToString forms.
                    if (Common.convertToBool(dish["IsPackage"]))             //套餐
                    {
                        bool ponit = false;
                        foreach (Dictionary<string, object> element in printPackageDishList)
                        {
                            if (element["OrderZhuoTaiDishID"].ToString().Equals(dish["UID"].ToString()))
                            {
                                ponit = true;
                                break;
                            }
                        }
                        if (ponit)
                            printDishList.Add(dish);
                    }
                    else
                    {
                        if (judgePrintDish(drPrinter, dish))
                            printDishList.Add(dish);
                    }
                }

                // A printer that ends up with no dishes gets no document at all, even when it has
                // package sub-dishes.
                if (printDishList.Count <= 0)
                    continue;

                // FastReport is used only when both local settings useFastReportForDJ and
                // useFastReportForZZD are "1". The lambda captures this iteration's printer row
                // and lists and runs later from printIt.
                if (object.Equals(Common.getLocalSettings("useFastReportForDJ", "0"), "1") && object.Equals(Common.getLocalSettings("useFastReportForZZD", "0"), "1"))
                {
                    actionQueue.Add(() => PrintZhiZuoDanWithFastReport(drPrinter["UID"].ToString(), printDishList, printPackageDishList));
                }
                else
                {
                    // PaperType and PrinterType must be integer strings; int.Parse throws
                    // otherwise.
                    E_PaperType paperType = (E_PaperType)int.Parse(drPrinter["PaperType"].ToString());
                    E_PRINTER_TYPE printerType = (E_PRINTER_TYPE)int.Parse(drPrinter["PrinterType"].ToString());
                    string generatedPrintSource = "";


                    // For a non-label printer, when both codes are present, the ZhiZuoZongDan text
                    // comes first and the ZhiZuoDan text is appended to it, and both are sent as
                    // one content entry.
                    if (printerType != E_PRINTER_TYPE.标签打印机)
                    {
                        if (bPrintSongDan)
                        {
                            ZhiZuoZongDan zhiZuoZongDan = (ZhiZuoZongDan)getDanJu(E_DANJU.制作总单, paperType);
                            zhiZuoZongDan.songDanUser = songDanUserName;
                            zhiZuoZongDan.printer = Common.ToDictionary(drPrinter);
                            zhiZuoZongDan.IsMultiSongDan = isMultiSongDan;
                            string strZhiZuoZongDanSerialNum = "";
                            if (bIsZhiZuoZongDanSerialNum)
                            {
                                // With a bound command the serial is generated on that same
                                // command. Without one, the static overload opens its own
                                // connection and returns null on failure.
                                strZhiZuoZongDanSerialNum = object.Equals(null, cmd) ? GenerateZhiZuoZongDanSerialNum() : GenerateZhiZuoZongDanSerialNum(cmd);
                            }
                            generatedPrintSource += zhiZuoZongDan.generate(orderzhuotaiid, printDishList, printPackageDishList, strZhiZuoZongDanSerialNum);
                        }

                        if (bPrintZhiZuoDan)
                        {
                            ZhiZuoDan zhiZuoDan = (ZhiZuoDan)getDanJu(E_DANJU.制作单, paperType);
                            zhiZuoDan.printer = Common.ToDictionary(drPrinter);
                            zhiZuoDan.IsMultiSongDan = isMultiSongDan;
                            generatedPrintSource += zhiZuoDan.generate(orderzhuotaiid, printDishList, printPackageDishList);
                        }
                    }
                    else
                    {
                        // Label printers get a BiaoQianZhiZuoDan only, whatever codes are in
                        // DanJuList, and receive the paper type again as an int.
                        BiaoQianZhiZuoDan biaoQianZhiZuoDan = (BiaoQianZhiZuoDan)getDanJu(E_DANJU.标签制作单, paperType);
                        biaoQianZhiZuoDan.printer = Common.ToDictionary(drPrinter);
                        generatedPrintSource += biaoQianZhiZuoDan.generate(orderzhuotaiid, printDishList, printPackageDishList, Convert.ToInt32(biaoQianZhiZuoDan.printer["PaperType"].ToString()));
                    }

                    // Empty output is not buffered, so the printer receives nothing for this
                    // order.
                    if (!string.IsNullOrEmpty(generatedPrintSource))
                        addPrinterContent(drPrinter["UID"].ToString(), generatedPrintSource);
                }
            }
        }

        /// <summary>
        /// Adds a DishName2 entry to each dish dictionary in place, looked up by DishID in a single
        /// BaseDish query, and returns the same list. A dish with no BaseDish row gets an empty
        /// string. Dictionary.Add throws if a dish already has a DishName2 key. A null query result
        /// returns the list unchanged.
        /// </summary>
        private List<Dictionary<string, object>> GetFastReportOrderDishList(
            List<Dictionary<string, object>> orderDishList)
        {
            DataTable dishTable = executeQuery("SELECT UID,DishName2  FROM BaseDish", null);
            if (object.Equals(null, dishTable))
                return orderDishList;

            foreach (Dictionary<string, object> orderDish in orderDishList)
            {
                DataRow[] rows = dishTable.Select("UID = '" + escapeSqlValue(orderDish["DishID"]) + "'");
                String DishName2 = "";
                if (rows.Length != 0)
                    DishName2 = rows[0]["DishName2"].ToString();
                orderDish.Add("DishName2", DishName2);
            }

            return orderDishList;
        }

        /// <summary>
        /// Both lists go through GetFastReportOrderDishList before use. Each package dish then gets
        /// a tcList of the sub-dishes whose OrderZhuoTaiDishID equals its UID, and the whole list
        /// is sent as JSON to JavaScriptInterop for this printer.
        /// </summary>
        private void PrintZhiZuoDanWithFastReport(string printerID,
            List<Dictionary<string, object>> orderDishList, List<Dictionary<string, object>> orderPackageDishList)
        {
            orderDishList = GetFastReportOrderDishList(orderDishList);
            orderPackageDishList = GetFastReportOrderDishList(orderPackageDishList);
            string cbname = QianTai.getCurrentCanBie()["CBName"].ToString().Trim();

            foreach (Dictionary<string, object> orderDish in orderDishList)
            {
                if (Common.convertToBool(orderDish["IsPackage"]))
                {
                    List<Dictionary<string, object>> filterPackageDishList = new List<Dictionary<string, object>>();

                    foreach (Dictionary<string, object> orderPackageDish in orderPackageDishList)
                    {
                        // object.Equals compares the boxed values, so both fields must hold the
                        // same type as well as the same value to match.
                        if (object.Equals(orderPackageDish["OrderZhuoTaiDishID"], orderDish["UID"]))
                        {
                            filterPackageDishList.Add(orderPackageDish);
                        }
                    }

                    orderDish["tcList"] = filterPackageDishList;
                }
            }

            // Nothing is sent when the dish list is empty.
            if (orderDishList.Count > 0)
                JavaScriptInterop.Instance.printZhiZuoDanWithFastReport(printerID, Common.ToJsonString(orderDishList));
        }

        #region 结账单

        /// <summary>
        /// 生成结账单并放入打印集合
        /// </summary>
        /// <param name="orderid">订单ID,一定不为null或空字串</param>
        /// <param name="isOpenQianXiang">是否打开钱箱</param>
        /// <param name="isWeiXin">是否微信结账</param>
        /// <param name="isWaiMai">是否外卖</param>
        /// <param name="isBuDa">是否补打</param>
        public void generateJieZhangDan(string orderid, bool isOpenQianXiang, bool isWeiXin, bool isWaiMai, bool isBuDa)
        {
            // These settings are read through JavaScriptInterop, while generateZhiZuoDan reads its
            // FastReport flags through Common. The FastReport path ignores isOpenQianXiang,
            // isWeiXin and isWaiMai.
            if (JavaScriptInterop.Instance.getLocalSettings("useFastReportForDJ", "0") == "1"
                && JavaScriptInterop.Instance.getLocalSettings("useFastReportForJZD", "0") == "1")
            {
                actionQueue.Add(() => JavaScriptInterop.Instance.jieZhangDanFastReportDesign(orderid, isBuDa, "print"));
            }
            else
            {
                // The JieZhangDan is sent only to the local printer. Without one, the method logs
                // and buffers nothing.
                Dictionary<string, object> printer = getLocalPrinter();
                if (object.Equals(null, printer))
                {
                    Log.WriteLog("PrintMethod generateJieZhangDan():\r\n未设置前台打印机。orderid:" + orderid);
                    return;
                }

                E_PaperType paperType = (E_PaperType)int.Parse(printer["PaperType"].ToString());
                JieZhangDan danJu = (JieZhangDan)getDanJu(E_DANJU.结账单, paperType);
                string generatedPrintSource = danJu.generate(orderid, isOpenQianXiang, isWeiXin, isWaiMai, isBuDa);

                if (!String.IsNullOrEmpty(generatedPrintSource))
                    addPrinterContent(printer["UID"].ToString(), generatedPrintSource);
            }
        }

        public void generateJieZhangDan(string orderid)
        {
            generateJieZhangDan(orderid, false, false, false, false);
        }

        /// <summary>
        /// 获得结账单的打印数据
        /// </summary>
        public string getJieZhangDanJu(string orderid, E_PaperType paperType, bool isOpenQianXiang, bool isWeiXin, bool isWaiMai, bool isBuDa)
        {
            // Builds the text without choosing a printer or buffering it, so the caller decides
            // where it goes.
            JieZhangDan danJu = (JieZhangDan)getDanJu(E_DANJU.结账单, paperType);
            return danJu.generate(orderid, isOpenQianXiang, isWeiXin, isWaiMai, isBuDa);
        }
        #endregion
        #region 对账单

        /// <summary>
        /// 生成对账单
        /// </summary>
        public void generateDuiZhangDan(Dictionary<string, object> orderZhuoTai, int printNum, bool isFromMobile)
        {
            // Zone printing applies only for mobile requests, and only when system config
            // IsPrintMobileDZDFromQianTaiPrinter is "0". With the default "1", a mobile request
            // prints on the local printer.
            generateDuiZhangDanForSongDan(orderZhuoTai["OrderID"].ToString(), orderZhuoTai["UID"].ToString(), false, false, isFromMobile && Common.getSystemConfig("IsPrintMobileDZDFromQianTaiPrinter", "1").Equals("0"), printNum, isFromMobile);
        }

        /// <summary>
        /// Printers are resolved in order. First, for mobile requests with ZhuoTaiPrinter "1", the
        /// table's own printer is tried. If that finds none, the local printer is used when not
        /// zone printing, or the enabled printers on the table's floor that list the 对账单 code are
        /// used when zone printing. If no printer is found at all, the method logs and returns.
        /// </summary>
        public void generateDuiZhangDanForSongDan(string orderid, string orderzhuotaiid, bool isWeiXin, bool isWaiMai, bool isZonePrinting, int printNum, bool isFromMobile = false)
        {
            if (JavaScriptInterop.Instance.getLocalSettings("useFastReportForDJ", "0") == "1"
                && JavaScriptInterop.Instance.getLocalSettings("useFastReportForDZD", "0") == "1")
            {
                actionQueue.Add(() => JavaScriptInterop.Instance.duiZhangDanFastReportDesign(orderid, "print", ""));
            }
            else
            {
                List<Dictionary<string, object>> printers = new List<Dictionary<string, object>>();
                if (isFromMobile && object.Equals(Common.getSystemConfig("ZhuoTaiPrinter", "0"), "1"))
                {
                    Dictionary<string, object> orderZhuoTai = getOrderZhuoTai(orderzhuotaiid);
                    Dictionary<string, object> printer = getZhuoTaiPrinter(orderZhuoTai["ZhuoTaiID"].ToString());
                    if (!object.Equals(null, printer))
                        printers.Add(printer);
                }
                if (printers.Count <= 0)
                {
                    if (!isZonePrinting)
                    {
                        Dictionary<string, object> printer = getLocalPrinter();
                        if (!object.Equals(null, printer))
                            printers.Add(printer);
                    }
                    else
                        printers = getPrinter(getRelatedLouCengID(orderzhuotaiid), E_DANJU.对账单);
                }
                if (printers.Count <= 0)
                {
                    Log.WriteLog("PrintMethod generateDuiZhangDanForSongDan():\r\n未找到可供打印的打印机。orderid:" + orderid);
                    return;
                }

                foreach (Dictionary<string, object> printer in printers)
                    generateDuiZhangDan(orderid, printer, isWeiXin, isWaiMai, printNum);
            }
        }

        /// <summary>
        /// Returns the printer named by the table's PrinterID, or null when the table, the
        /// PrinterID or the printer row is missing. Unlike the other printer queries, this one does
        /// not filter on IsEnable.
        /// </summary>
        public Dictionary<string, object> getZhuoTaiPrinter(string zhuoTaiID)
        {
            string strSql = "SELECT * FROM BaseZhuoTai WHERE UID = '" + escapeSqlValue(zhuoTaiID) + "'";
            DataTable dtZhuoTai = executeQuery(strSql, null);
            if (dtZhuoTai.Rows.Count <= 0)
                return null;

            if (!object.Equals(null, dtZhuoTai.Rows[0]["PrinterID"]) && !string.IsNullOrWhiteSpace(dtZhuoTai.Rows[0]["PrinterID"].ToString()))
            {
                string strSql2 = "SELECT * FROM BasePrinter WHERE UID = '" + escapeSqlValue(dtZhuoTai.Rows[0]["PrinterID"].ToString()) + "'";
                DataTable dtPrinter = executeQuery(strSql2, null);
                if (!object.Equals(null, dtPrinter) && dtPrinter.Rows.Count > 0)
                    return Common.ToDictionary(dtPrinter.Rows[0]);
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// The text is generated once and appended printNum times to the same printer, so printNum
        /// 0 or less buffers nothing.
        /// </summary>
        protected void generateDuiZhangDan(string orderid, Dictionary<string, object> printer, bool isWeiXin, bool isWaiMai, int printNum)
        {
            E_PaperType paperType = (E_PaperType)int.Parse(printer["PaperType"].ToString());
            DuiZhangDan danJu = (DuiZhangDan)getDanJu(E_DANJU.对账单, paperType);
            string generatedPrintSource = danJu.generate(orderid, isWeiXin, isWaiMai);
            for (int i = 0; i < printNum; i++)
            {
                addPrinterContent(printer["UID"].ToString(), generatedPrintSource);
            }
        }


        /// <summary>
        /// 获得对账单的打印数据
        /// </summary>
        public string getDuiZhangDanJu(string orderid, E_PaperType paperType)
        {
            DuiZhangDan danJu = (DuiZhangDan)getDanJu(E_DANJU.对账单, paperType);
            return danJu.generate(orderid, false, false);
        }
        #endregion
        #region 客用单

        /// <summary>
        /// Returns silently when the OrderZhuoTai row is missing, its ZhuoTaiID is blank, or the
        /// order has no OrderInfo row. In the FastReport case the OrderInfo row is serialized to
        /// JSON and queued for printIt.
        /// </summary>
        public void generateKeYongDan(string orderzhuotaiid, int printNum, bool isZonePrinting, bool isFromMobile = false)
        {
            Dictionary<string, object> orderZhuoTai = getOrderZhuoTai(orderzhuotaiid);
            if (object.Equals(null, orderZhuoTai) || string.IsNullOrWhiteSpace(orderZhuoTai["ZhuoTaiID"].ToString()))
                return;

            string selSql = "SELECT * FROM OrderInfo WHERE UID='" + escapeSqlValue(orderZhuoTai["OrderID"]) + "'";
            DataTable dtOrder = executeQuery(selSql, null);
            if (dtOrder.Rows.Count <= 0)
                return;

            if (JavaScriptInterop.Instance.getLocalSettings("useFastReportForDJ", "0") == "1"
                && JavaScriptInterop.Instance.getLocalSettings("useFastReportForKYD", "0") == "1")
            {
                Dictionary<string, object> orderInfo = Common.ToDictionary(dtOrder.Rows[0]);
                if (object.Equals(null, orderInfo))
                    return;

                actionQueue.Add(() => JavaScriptInterop.Instance.keYongDanFastReport(Common.ToJsonString(orderInfo), orderzhuotaiid, "print"));
            }
            else
            {

                List<Dictionary<string, object>> printers = new List<Dictionary<string, object>>();
                // Either flag enables table or zone routing: with ZhuoTaiPrinter "1" the table's
                // own printer is used, otherwise the floor printers that list the 客用单 code. An
                // empty result falls back to the local printer.
                if ((isFromMobile ? true : false) | isZonePrinting)
                {
                    if (object.Equals(Common.getSystemConfig("ZhuoTaiPrinter", "0"), "1"))
                    {
                        Dictionary<string, object> printer = getZhuoTaiPrinter(orderZhuoTai["ZhuoTaiID"].ToString());
                        if (!object.Equals(null, printer))
                            printers.Add(printer);
                    }
                    else
                        printers = getPrinter(getRelatedLouCengID(orderzhuotaiid), E_DANJU.客用单);
                }
                if (printers.Count <= 0)
                {
                    Dictionary<string, object> printer = getLocalPrinter();
                    if (!object.Equals(null, printer))
                        printers.Add(printer);
                }
                if (printers.Count <= 0)
                {
                    Log.WriteLog("PrintMethod generateKeYongDan():\r\n未找到可供打印的打印机。orderzhuotaiid:" + orderzhuotaiid);
                    return;
                }

                foreach (Dictionary<string, object> printer in printers)
                {
                    // Text is rebuilt per printer so each gets its own paper type, then buffered
                    // printNum times.
                    string generatedPrintSource = getKeYongDanJu(orderzhuotaiid, (E_PaperType)int.Parse(printer["PaperType"].ToString()));
                    for (int i = 0; i < printNum; i++)
                    {
                        addPrinterContent(printer["UID"].ToString(), generatedPrintSource);
                    }
                }
            }
        }

        public string getKeYongDanJu(string orderzhuotaiid, E_PaperType paperType)
        {
            return ((KeYongDan)getDanJu(E_DANJU.客用单, paperType)).generate(orderzhuotaiid);
        }
        #endregion
        #region 加菜单

        /// <summary>
        /// Routing follows generateKeYongDan but depends on isZonePrinting alone. In the zone case
        /// the floor printers are chosen by the 客用单 code. Each chosen printer gets one copy, and
        /// the text is buffered even when it is empty.
        /// </summary>
        public void generateJiaCaiDan(string orderzhuotaiid, List<Dictionary<string, object>> orderDishList, List<Dictionary<string, object>> orderPackageDishList, bool isZonePrinting)
        {
            List<Dictionary<string, object>> printers = new List<Dictionary<string, object>>();
            if (isZonePrinting)
            {
                if (object.Equals(Common.getSystemConfig("ZhuoTaiPrinter", "0"), "1"))
                {
                    Dictionary<string, object> orderZhuoTai = getOrderZhuoTai(orderzhuotaiid);
                    if (!object.Equals(null, orderZhuoTai))
                    {
                        Dictionary<string, object> printer = getZhuoTaiPrinter(orderZhuoTai["ZhuoTaiID"].ToString());
                        if (!object.Equals(null, printer))
                            printers.Add(printer);
                    }
                }
                else
                    printers = getPrinter(getRelatedLouCengID(orderzhuotaiid), E_DANJU.客用单);
            }
            if (printers.Count <= 0)
            {
                Dictionary<string, object> printer = getLocalPrinter();
                if (!object.Equals(null, printer))
                    printers.Add(printer);
            }
            if (printers.Count <= 0)
            {
                Log.WriteLog("PrintMethod generateKeYongDan():\r\n未找到可供打印的打印机。orderzhuotaiid:" + orderzhuotaiid);
                return;
            }

            foreach (Dictionary<string, object> printer in printers)
            {
                E_PaperType paperType = (E_PaperType)int.Parse(printer["PaperType"].ToString());
                JiaCaiDan danJu = (JiaCaiDan)getDanJu(E_DANJU.加菜单, paperType);
                string generatedPrintSource = danJu.generate(orderzhuotaiid, orderDishList, orderPackageDishList);
                addPrinterContent(printer["UID"].ToString(), generatedPrintSource);
            }
        }
        #endregion
        #region 通知单

        /// <summary>
        /// Fills in the current user name as the operator.
        /// </summary>
        public void generateTongZhiDan(string title, string zhuoTaiName, string content)
        {
            generateTongZhiDan(title, zhuoTaiName, content, Common.getCurrentUserName());
        }
        /// <summary>
        /// Goes to every enabled printer whose DanJuList contains code "3", with no floor or dish
        /// filter.
        /// </summary>
        public void generateTongZhiDan(string title, string zhuoTaiName, string content, string operateName)
        {
            string strSql = "SELECT * FROM BasePrinter WHERE IsEnable = 1";
            DataTable dtPrinter = executeQuery(strSql, null);
            if (dtPrinter.Rows.Count <= 0)
                return;

            foreach (DataRow row in dtPrinter.Rows)
            {
                string[] danJus = row["DanJuList"].ToString().Split(',');
                bool bIsPrinterAvailable = false;
                for (int j = 0; j < danJus.Length; j++)
                {
                    if (danJus[j] == "3")
                    {
                        bIsPrinterAvailable = true; break;
                    }
                }
                if (!bIsPrinterAvailable)
                    continue;

                // When local param useFastReportForTZD is "1", this prints immediately through
                // JavaScriptInterop instead of buffering or queueing, so it happens before
                // printIt.
                if (object.Equals(getLocalParamsValue("useFastReportForTZD", "0"), "1"))
                {
                    JavaScriptInterop.Instance.printTongZhiDanWithFastReport(row["UID"].ToString(), zhuoTaiName,
                        QianTai.getCurrentCanBie()["CBName"].ToString().Trim(), content);
                }
                else
                {
                    E_PaperType paperType = (E_PaperType)int.Parse(row["PaperType"].ToString());

                    // PrinterType 6 selects the BiaoQianTongZhiDan generator, which also receives
                    // the paper type as an int. Any other type uses TongZhiDan.
                    if (Convert.ToInt32(row["PrinterType"].ToString()) == 6)
                        addPrinterContent(row["UID"].ToString(), ((BiaoQianTongZhiDan)getDanJu(E_DANJU.标签通知单, paperType)).generate(
                            title, zhuoTaiName, content, int.Parse(row["PaperType"].ToString()), operateName));
                    else
                        addPrinterContent(row["UID"].ToString(), ((TongZhiDan)getDanJu(E_DANJU.通知单, paperType)).generate(title, zhuoTaiName, content, operateName));
                }
            }
        }

        /// <summary>
        /// 生成通知单 不指定桌位
        /// </summary>
        public void generateTongZhiDan(string title, string content)
        {
            generateTongZhiDan(title, "", content);
        }

        /// <summary>
        /// 生成通知单 指定桌位
        /// </summary>
        public void generateTongZhiDan(string orderZhuoTaiID, string title, string content, Dictionary<string, object> orderZhuoTaiDish)
        {
            generateTongZhiDan(orderZhuoTaiID, title, content, orderZhuoTaiDish, false);
        }

        public void generateTongZhiDan(string orderZhuoTaiID, string title, string content, Dictionary<string, object> orderZhuoTaiDish, bool isPrintToQianTai)
        {
            generateTongZhiDan(orderZhuoTaiID, title, content, orderZhuoTaiDish, isPrintToQianTai, Common.getCurrentUserName());
        }

        /// <summary>
        /// Returns without printing when the OrderZhuoTai row or all enabled printers are missing.
        /// </summary>
        public void generateTongZhiDan(string orderZhuoTaiID, string title, string content, Dictionary<string, object> orderZhuoTaiDish, bool isPrintToQianTai, string operateName)
        {
            Dictionary<string, object> orderZhuoTai = getOrderZhuoTai(orderZhuoTaiID);
            if (object.Equals(null, orderZhuoTai))
                return;

            string strSql = "SELECT * FROM BasePrinter WHERE IsEnable = 1";
            DataTable dtPrinter = executeQuery(strSql, null);
            if (dtPrinter.Rows.Count <= 0)
                return;

            string localPrinterID = "";
            // Only when isPrintToQianTai is set is localPrinterID filled. Otherwise it stays empty
            // and the comparison below treats every printer as a non-local one.
            if (isPrintToQianTai)
            {
                localPrinterID = getLocalPrinterID();
            }

            foreach (DataRow DrPrinter in dtPrinter.Rows)
            {
                // The local printer, when requested, skips all three filters: the code-"3" check,
                // the floor check and the dish check.
                if (!object.Equals(DrPrinter["UID"].ToString(), localPrinterID))
                {
                    //通知单永远不会打印到厨房 （种种特殊情况使然，出于稳定性考虑决定新增非常规判断。）
                    string[] danJus = DrPrinter["DanJuList"].ToString().Split(',');
                    bool bIsPrinterAvailable = false;
                    for (int j = 0; j < danJus.Length; j++)
                    {
                        if (danJus[j] == "3")
                        {
                            bIsPrinterAvailable = true; break;
                        }
                    }
                    if (!bIsPrinterAvailable)
                        continue;

                    string tmlcID = getRelatedLouCengID(orderZhuoTaiID);
                    if (!judgeLouCengDish(DrPrinter, tmlcID))
                        continue;

                    // judgePrintDish may rewrite orderZhuoTaiDish's ZuoFaIDs/ZuoFaNames in place.
                    // The caller's dictionary is not cloned here, so later printers in this loop
                    // see the narrowed values.
                    if (!object.Equals(orderZhuoTaiDish, null) && !judgePrintDish(DrPrinter, orderZhuoTaiDish))
                        continue;
                }

                if (object.Equals(getLocalParamsValue("useFastReportForTZD", "0"), "1"))
                {
                    JavaScriptInterop.Instance.printTongZhiDanWithFastReport(DrPrinter["UID"].ToString(), orderZhuoTai["ZhuoTaiName"].ToString(),
                        QianTai.getCurrentCanBie()["CBName"].ToString().Trim(), content);
                }
                else
                {
                    E_PaperType paperType = (E_PaperType)int.Parse(DrPrinter["PaperType"].ToString());

                    // The label variant is given an empty table name, while TongZhiDan gets the
                    // table's ZhuoTaiName.
                    if (Convert.ToInt32(DrPrinter["PrinterType"].ToString()) == 6)
                        addPrinterContent(DrPrinter["UID"].ToString(), ((BiaoQianTongZhiDan)getDanJu(E_DANJU.标签通知单, paperType)).generate(
                            title, "", content, int.Parse(DrPrinter["PaperType"].ToString()), operateName));
                    else
                        addPrinterContent(DrPrinter["UID"].ToString(), ((TongZhiDan)getDanJu(E_DANJU.通知单, paperType)).generate(title, orderZhuoTai["ZhuoTaiName"].ToString(), content, operateName));
                }
            }
        }

        /// <summary>
        /// data is JSON deserialized into MemberPrintRecord. The output goes only to the local
        /// printer, and only if that printer is also in the enabled list and its PrinterType is not
        /// 6.
        /// </summary>
        public void generateTongZhiDanForMember(string data)
        {
            if (string.IsNullOrEmpty(data))
                return;

            string localPrinterID = getLocalPrinterID();
            if (string.IsNullOrEmpty(localPrinterID))
                return;

            string strSql = "SELECT * FROM BasePrinter WHERE IsEnable = 1";
            DataTable dtPrinter = executeQuery(strSql, null);
            if (dtPrinter.Rows.Count <= 0)
                return;

            foreach (DataRow row in dtPrinter.Rows)
            {
                if (object.Equals(row["UID"].ToString(), localPrinterID))
                {
                    JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                    MemberPrintRecord memberPrintRecord = jsonSerializer.Deserialize<MemberPrintRecord>(data);
                    E_PaperType paperType = (E_PaperType)int.Parse(row["PaperType"].ToString());

                    if (Convert.ToInt32(row["PrinterType"].ToString()) != 6)
                        addPrinterContent(row["UID"].ToString(), ((TongZhiDan)getDanJu(E_DANJU.通知单, paperType)).generateForMember(paperType, memberPrintRecord));
                }
            }
        }

        /// <summary>
        /// Targets every enabled printer whose DanJuList contains code "8", passing the original
        /// and target table names and both dish lists to generateForYiCai.
        /// </summary>
        public void generateTongZhiDan(string title, string operatorName, string originalZTName, string targetZTName, List<Dictionary<string, object>> orderZhuoTaiDishList, List<Dictionary<string, object>> orderPackageDishDetailList)
        {
            string strSql = "SELECT * FROM BasePrinter WHERE IsEnable = 1";
            DataTable dtPrinter = executeQuery(strSql, null);
            if (dtPrinter.Rows.Count <= 0)
                return;

            foreach (DataRow row in dtPrinter.Rows)
            {
                string[] danJus = row["DanJuList"].ToString().Split(',');
                bool bIsPrinterAvailable = false;
                for (int j = 0; j < danJus.Length; j++)
                {
                    if (danJus[j] == "8")
                    {
                        bIsPrinterAvailable = true; break;
                    }
                }
                if (!bIsPrinterAvailable)
                    continue;

                E_PaperType paperType = (E_PaperType)int.Parse(row["PaperType"].ToString());

                if (Convert.ToInt32(row["PrinterType"].ToString()) == 6)
                    addPrinterContent(row["UID"].ToString(), ((BiaoQianTongZhiDan)getDanJu(E_DANJU.标签通知单, paperType)).generateForYiCai(row, paperType, title, operatorName, originalZTName, targetZTName, orderZhuoTaiDishList, orderPackageDishDetailList));
                else
                    addPrinterContent(row["UID"].ToString(), ((TongZhiDan)getDanJu(E_DANJU.通知单, paperType)).generateForYiCai(row, paperType, title, operatorName, originalZTName, targetZTName, orderZhuoTaiDishList, orderPackageDishDetailList));
            }
        }
        #endregion

        /// <summary>
        /// 是否该打印菜品
        /// </summary>
        public static bool judgePrintDish(DataRow printerRow, Dictionary<string, object> orderDish)
        {
            // Decides whether one dish belongs on one printer, and may also trim the dish's ZuoFa
            // fields; callers that must keep the original should pass a clone. Type and dish
            // matching uses IndexOf on the raw ID lists, so it is a substring match with no
            // delimiters. For example, dish type "1" is found in "12,30", and an empty DishTypeID
            // is always found because IndexOf("") returns 0.
            if (orderDish == null)
                return false;

            bool bPrint = false;
            // If the dish's type is listed in CaipinTypeIds, then CaipinIds acts as an exclusion
            // list. Otherwise CaipinIds acts as an inclusion list.
            if (printerRow["CaipinTypeIds"].ToString().Trim().IndexOf(orderDish["DishTypeID"].ToString().Trim()) > -1)
            {
                //指定了菜品类型
                bPrint = printerRow["CaipinIds"].ToString().Trim().IndexOf(orderDish["DishID"].ToString().Trim()) == -1;
            }
            else
            {
                //没有指定菜品类型
                bPrint = printerRow["CaipinIds"].ToString().Trim().IndexOf(orderDish["DishID"].ToString().Trim()) > -1;
            }

            // A non-blank ZuoFaIds on the printer adds a second condition: the dish must carry at
            // least one of those ZuoFa IDs. A dish with no ZuoFa at all is therefore rejected by
            // such a printer.
            if (bPrint && !object.Equals(printerRow["ZuoFaIds"], null) && !string.IsNullOrWhiteSpace(printerRow["ZuoFaIds"].ToString()))
            {
                bool printZuoFa = false;
                // The trailing comma here and on each dish ID makes the lookup match whole list
                // entries at their end.
                string printerZuoFaIDs = printerRow["ZuoFaIds"] + ",";

                // ZuoFaNames is indexed in step with ZuoFaIDs, so it must have at least as many
                // entries.
                string[] dishZuoFaIDs = orderDish["ZuoFaIDs"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                string[] dishZuoFaNames = orderDish["ZuoFaNames"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                string filteredDishZuoFaIDs = "";
                string filteredDishZuoFaNames = "";
                for (int i = 0; i < dishZuoFaIDs.Length; i++)
                {
                    if (printerZuoFaIDs.Contains(dishZuoFaIDs[i] + ","))
                    {
                        printZuoFa = true;
                        if (!string.IsNullOrEmpty(filteredDishZuoFaIDs)) filteredDishZuoFaIDs += ",";
                        if (!string.IsNullOrEmpty(filteredDishZuoFaNames)) filteredDishZuoFaNames += ",";
                        filteredDishZuoFaIDs += dishZuoFaIDs[i];
                        filteredDishZuoFaNames += dishZuoFaNames[i];
                    }
                }

                // Worked example: printer ZuoFaIds "3,7", dish ZuoFaIDs "7,9" and names "A,B".
                // Only 7 matches, so the dish keeps "7"/"A" and is printed.
                if (printZuoFa)
                {//如果要打印，打印项目只打印自定的做法。
                    orderDish["ZuoFaIDs"] = filteredDishZuoFaIDs;
                    orderDish["ZuoFaNames"] = filteredDishZuoFaNames;
                }
                bPrint = printZuoFa;//称呼不恰当，其实是可否打印。
            }

            return bPrint;
        }

        /// <summary>
        /// 打印机是否负责该楼层
        /// </summary>
        public bool judgeLouCengDish(DataRow printerRow, string targetLouCeng)
        {
            bool bPrint = false;

            if (object.Equals(printerRow["LouCengIds"], null) || string.IsNullOrEmpty(printerRow["LouCengIds"].ToString().Trim())
                || string.IsNullOrEmpty(targetLouCeng.Trim()))//没有设置过不限制的前台打印机，并且没有指定对应的楼层打印机
            {
                bPrint = true;
            }
            else if (printerRow["LouCengIds"].ToString().Trim() != "-1")
            {
                string toPrint = printerRow["LouCengIds"].ToString().Trim() + ",";
                if (toPrint.IndexOf(targetLouCeng + ",") > -1)
                {
                    bPrint = true;
                }
            }

            return bPrint;

        }

        /// <summary>
        /// 根据餐厅ID，取得餐厅的楼层ID。
        /// </summary>
        public string getRelatedLouCengID(string orderZhuoTaiID)
        {
            // Reads the table's TMLCID through the order-table row. An empty result turns off
            // floor filtering in judgeLouCengDish.
            string strSql = "SELECT BaseZhuoTai.TMLCID FROM OrderZhuoTai INNER JOIN BaseZhuoTai ON OrderZhuoTai.ZhuoTaiID = BaseZhuoTai.UID WHERE OrderZhuoTai.UID = '" + escapeSqlValue(orderZhuoTaiID) + "'";
            DataTable dtZhuoTai = executeQuery(strSql, null);
            if (dtZhuoTai.Rows.Count > 0)
                return dtZhuoTai.Rows[0][0].ToString();
            else
                return "";
        }

        /// <summary>
        /// 根据餐厅ID，取得餐厅的楼层ID。
        /// </summary>
        public string getRelatedLouCengIDBaseZhuoTai(string zhuoTaiID)
        {
            // Same lookup as getRelatedLouCengID, but taking a BaseZhuoTai UID directly.
            string strSql = "SELECT TMLCID FROM BaseZhuoTai WHERE UID = '" + escapeSqlValue(zhuoTaiID) + "'";
            DataTable dtZhuoTai = executeQuery(strSql, null);
            if (dtZhuoTai.Rows.Count > 0)
                return dtZhuoTai.Rows[0][0].ToString();
            else
                return "";
        }

        #region 微信待确认单生成

        /// <summary>
        /// 生成微信待确认单
        /// </summary>
        public void generateConfirmWXOrderDan(string uid)
        {
            // Goes only to the local printer. uid is passed to the generator as the OrderZhuoTai
            // ID, and empty output is not buffered.
            Dictionary<string, object> printer = getLocalPrinter();
            if (object.Equals(null, printer))
            {
                Log.WriteLog("PrintMethod generateConfirmWXOrderDan():\r\n未找到可供打印的打印机。uid:" + uid);
                return;
            }

            string generatedPrintSource = getConfirmWXOrderDanJu(uid, (E_PaperType)int.Parse(printer["PaperType"].ToString()));
            if (!string.IsNullOrEmpty(generatedPrintSource))
            {
                addPrinterContent(printer["UID"].ToString(), generatedPrintSource);
            }
        }
        #endregion

        #region 机码销账单生成

        /// <summary>
        /// 生成机码销账单
        /// </summary>
        public void generateFeiMaRetreatInvoice(string content)
        {
            // Wraps the given content in a print line followed by the [blank] and [cutpage] tag
            // lines, then buffers it for the local printer.
            Dictionary<string, object> printer = getLocalPrinter();
            if (object.Equals(null, printer))
            {
                Log.WriteLog("PrintMethod generateJieZhangDan():\r\n未设置前台打印机。");
                return;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append(DanJu.getPrintLine(content, 0, 3));
            sb.Append("[blank]\r\n");
            sb.Append("[cutpage]\r\n");

            addPrinterContent(printer["UID"].ToString(), sb.ToString());
        }
        #endregion
        #region 待确认订单

        /// <summary>
        /// 获得微信待确认单
        /// </summary>
        public string getConfirmWXOrderDanJu(string orderzhuotaiid, E_PaperType paperType)
        {
            return ((ConfirmWXOrderDan)getDanJu(E_DANJU.微信待确认订单, paperType)).generate(orderzhuotaiid);
        }
        #endregion

        /// <summary>
        /// Buffers already-formatted text for an explicit printer UID, with no printer lookup or
        /// filtering.
        /// </summary>
        public void generatePrintDanJu(string printerID, string content)
        {
            addPrinterContent(printerID, content);
        }

        #region 自助收银结账单

        /// <summary>
        /// 生成自助收银结账单
        /// </summary>
        /// <param name="orderid">订单ID,一定不为null或空字串</param>
        public void generateSelfZhangDan(string orderid, DateTime printTime)
        {
            List<Dictionary<string, object>> printers = new List<Dictionary<string, object>>();
            Dictionary<string, object> printer = getLocalPrinter();
            if (object.Equals(null, printer))
            {
                Log.WriteLog("PrintMethod generateSelfZhangDan():\r\n未找到可供打印的前台打印机。orderid:" + orderid);
                return;
            }

            // When the local printer's IfZhenDa flag is true, its PaperType is overridden with
            // 七十六毫米.
            E_PaperType paperType = (E_PaperType)int.Parse(printer["PaperType"].ToString());

            bool isZhenDa = Common.convertToBool(printer["IfZhenDa"]);//如果钱箱前台打印机为针打则生成针打的单子
            if (isZhenDa)
                paperType = E_PaperType.七十六毫米;
            // The generator comes from SelfJieZhangDan.getSelfJieZhangDan rather than getDanJu, so
            // the bound command is not passed to it.
            string generatedPrintSource = SelfJieZhangDan.getSelfJieZhangDan(paperType, printTime).generate(orderid, false, false);

            addPrinterContent(printer["UID"].ToString(), generatedPrintSource);
        }
        #endregion

        /// <summary>
        /// 根据OrderZhuoTaiID获得订单简介
        /// </summary>
        public Dictionary<string, object> getOrderZhuoTai(string orderZhuoTaiID)
        {
            // Returns the first OrderZhuoTai row as a dictionary, or null when the query gives no
            // table or no rows. Several generate methods treat null as a reason to stop.
            string strSql = "SELECT * FROM OrderZhuoTai WHERE UID ='" + escapeSqlValue(orderZhuoTaiID) + "'";
            DataTable dt = executeQuery(strSql, null);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionary(dt.Rows[0]);
            else
                return null;
        }
    }
}
