/*
 * Routes print jobs for configured printers and keeps their state in the PrintHistory table.
 * PrintContents either hands a job to PrintServer or calls PrintNow, which can convert text to
 * traditional Chinese, split it at "[cutpage]\r\n" markers, record each part in PrintHistory and
 * queue it on the PrintThread for that printer. Printer rows, IPrinter objects and print threads
 * sit in static dictionaries that are filled on first use and shared by every caller;
 * ReinitPrinter reloads printer settings in place. RecordPrintState, RecordPrintStop and
 * ResumeAllPrintData keep PrintHistory in step with printer state, requeue unfinished jobs for
 * this host and delete rows older than ten days. JudgeAddBeiDa moves a failing job to the printer
 * named in RelatedPrinter, and state changes raise PrintStatusChanged with a JSON summary.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Management;
using System.ServiceModel;
using System.Net.NetworkInformation;
using System.Web.Script.Serialization;
using System.Collections;

namespace AlsaTec
{
    /// <summary>
    /// 本机打印管理
    /// </summary>
    public class Printer
    {
        /// <summary>
        /// IPrinter objects keyed by printer ID. GetPrinter fills this on first lookup and then
        /// reuses the entry, and ReinitPrinter reloads each entry's parameters without replacing
        /// the object.
        /// </summary>
        private static Dictionary<string, IPrinter> _printers = new Dictionary<string, IPrinter>();
        /// <summary>
        /// BasePrinter rows as dictionaries keyed by printer ID. Only IDs that were found get
        /// cached, so an unknown ID is queried again on every call. ReinitPrinter clears this
        /// cache.
        /// </summary>
        private static SortedList<string, Dictionary<string, object>> _printerDataList = new SortedList<string, Dictionary<string, object>>();
        /// <summary>
        /// Keyed by the value PrintThread.GetPrinterKey returns, not by the raw printer ID.
        /// GetPrinterThread creates entries on demand.
        /// </summary>
        static Dictionary<string, PrintThread> printThreads = new Dictionary<string, PrintThread>();

        public delegate void PrintEventHanler(object sender, PrintEventArgs e);

        /// <summary>
        /// 打印状态改变事件
        /// </summary>
        public static event PrintEventHanler PrintStatusChanged;
        public static bool isRunning = true;

        /// <summary>
        /// 是否正在打印
        /// </summary>
        public static bool IsPrinting
        {
            get
            {
                // Becomes true as soon as any thread reports IsPrinting. It stays false when no
                // threads exist yet.
                bool isPrinting = false;
                foreach (PrintThread thread in printThreads.Values)
                {
                    if (thread.IsPrinting)
                    {
                        isPrinting = true;
                        break;
                    }
                }
                return isPrinting;
            }
        }

        /// <summary>
        /// 打印机对象
        /// </summary>
        public static Dictionary<string, IPrinter> PrinterObjs
        {
            get { return _printers; }
        }

        /// <summary>
        /// SQL 字符串值转义
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles every single quote so the value fits inside a quoted SQL literal, e.g. a'b
            // becomes a''b. A null value is returned unchanged.
            return value == null ? value : value.Replace("'", "''");
        }

        public static Dictionary<string, object> GetPrinterData(string printerID)
        {
            // A cached row is returned without going back to the data cache.
            if (_printerDataList.ContainsKey(printerID)) return _printerDataList[printerID];

            // Filters the cached BasePrinter table by UID. If no row matches, null is returned and
            // nothing is cached.
            DataRow[] r = Cache.Instance.GetBaseDataRows("BasePrinter", "UID = '" + EscapeSql(printerID) + "'", "");
            Dictionary<string, object> data = null;
            if (r.Length > 0)
            {
                data = Common.ToDictionary(r[0]);
                _printerDataList[printerID] = data;
            }

            return data;
        }

        public static bool ExistLabelPrinter()
        {
            bool exist = false;
            var dt = Cache.Instance.GetBaseData("BasePrinter");
            foreach (DataRow row in dt.Rows)
            {
                // A PrinterType that is not numeric, including DBNull, which ToString turns into
                // "", makes int.Parse throw out of this method.
                if (int.Parse(row["PrinterType"].ToString()) == (int)E_PRINTER_TYPE.标签打印机) { exist = true; break; }
            }
            return exist;
        }

        /// <summary>
        /// 打印信息
        /// </summary>
        public static bool PrintContents(string printID, dynamic printContents, string buDaUID = "")
        {
            // 1：使用 打印服务器
            string usePrintServer = Common.getLocalSettings("useprintserver", "");
            // The job goes to the print server only when the setting is exactly "1" and the target
            // is not the configured local printer. That branch returns true at once, whatever the
            // outcome of the print.
            if ("1".Equals(usePrintServer))
            {
                string localPrinter = Common.getLocalSettings("localprinter", "");
                if (!printID.Equals(localPrinter))
                {
                    PrintServer.Instance.Print(printID, printContents, buDaUID);
                    return true;
                }
            }

            // Every other case prints from this process through the local queues.
            return PrintNow(printID, printContents, buDaUID);
        }

        /// <summary>
        /// 立即打印
        /// </summary>
        public static bool PrintNow(string printID, dynamic printContents, string buDaUID = "")
        {
            try
            {
                // Each element is taken as a string, and the system config is read again for each
                // element. A null or non-enumerable argument throws, and the catch below logs it
                // and returns false.
                foreach (string printContent in printContents)
                {
                    //繁体打印
                    if (Common.getSystemConfig("IsUseTraditionalChineseForDanJu", "0").Equals("1"))
                    {
                        AddToPrintThread(printID, Common.ConvertToTraditionalChinese(printContent), buDaUID);
                    }
                    else
                    {
                        AddToPrintThread(printID, printContent, buDaUID);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteLog("Printer PrintNow():printID:" + printID + "\r\n" + ex.ToString());
                // Logs the contents that failed, or notes that they were null, to help trace the
                // bad job.
                if (object.Equals(printContents, null)) Log.WriteLog("printContents -- null");
                else Log.WriteLog("printContents -- " + printContents.ToString());
                return false;
            }
        }

        ///<summary>
        /// 判断是否添加补打至主打印机是否满足条件
        ///</summary>
        public static bool JudgeAddBeiDa(PrintDataStruct data)
        {
            // All four must hold. Example: AddTime 10:00:00 is not yet eligible at 10:00:59, but
            // at 10:01:00 CompareTo returns 0 and the job qualifies.
            if (
                data.IsPrintError  //打印错误
                && data.ErrorCount >= 1  //出错次数大于等于1
                && !object.Equals(data.LatestPrintTime, null)  //最近一次出错时间
                && data.AddTime.AddMinutes(1).CompareTo(DateTime.Now) <= 0     //添加打印时间至少1分钟
                )
            {
                Dictionary<string, object> PrinterData = GetPrinterData(data.PrinterID);
                // With no BasePrinter row for the original printer there is no backup to look up.
                if (object.Equals(PrinterData, null)) return false;
                // 未配置打印机备份
                if (PrinterData["RelatedPrinter"] == null || PrinterData["RelatedPrinter"] == DBNull.Value || string.IsNullOrEmpty(PrinterData["RelatedPrinter"].ToString().Trim()))
                {
                    return false;
                }

                // A related ID of "0" or one that is only whitespace also means no backup is
                // configured.
                string relatedPrinterId = PrinterData["RelatedPrinter"].ToString().Trim();
                if (object.Equals(relatedPrinterId, "0") || string.IsNullOrWhiteSpace(relatedPrinterId)) return false;

                Dictionary<string, object> relatedPrinterData = GetPrinterData(relatedPrinterId);
                if (object.Equals(relatedPrinterData, null)) return false;

                // The backup must have a BasePrinter row and a print thread, and it must not
                // itself be in state 打印异常.
                PrintThread th = GetPrinterThread(relatedPrinterId);
                IPrinter printer = GetPrinter(relatedPrinterId);
                // 补打机、被补打机打印线程对象
                if (th != null && printer.printState != E_PRINT_STATE.打印异常)
                {
                    // The job is retargeted to the backup printer, its error count is reset and
                    // its time is stamped before it is queued on the backup's thread.
                    data.PrinterID = relatedPrinterId;
                    data.ErrorCount = 0;
                    data.LatestPrintTime = DateTime.Now;
                    th.AddQueue(data);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 打印机打印线程
        /// </summary>
        public static PrintThread GetPrinterThread(string printerID)
        {
            PrintThread thread;
            // Several printer IDs map to one thread if GetPrinterKey gives them the same key.
            string printerKey = PrintThread.GetPrinterKey(printerID);
            // The lock keeps two concurrent callers from each creating and adding a thread for the
            // same key.
            lock (printThreads)
            {
                if (printThreads.ContainsKey(printerKey))
                {
                    thread = printThreads[printerKey];
                }
                else
                {
                    thread = new PrintThread(printerKey);
                    printThreads.Add(printerKey, thread);
                }
            }
            return thread;
        }

        /// <summary>
        /// 清除打印队列
        /// </summary>
        public static bool ClearPrintQueue(string printerID)
        {
            string printerKey = PrintThread.GetPrinterKey(printerID);
            // If no thread exists for this key there is nothing queued, so the call reports
            // success.
            if (printThreads.ContainsKey(printerKey))
            {
                PrintThread th = printThreads[printerKey];
                return th.AddClearQueue(printerID);
            }
            return true;
        }

        /// <summary>
        /// 是否使用互联网前台软件
        /// </summary>
        public static bool UsePrintController(string printerID)
        {
            // An unknown ID, or a printer that failed to load, counts as not using the print
            // controller.
            IPrinter printer = GetPrinter(printerID);
            if (!object.Equals(null, printer)) return printer.usePrintController;
            return false;
        }

        /// <summary>
        /// 是否需要拆分单据
        /// </summary>
        protected static bool NeedChaiFenDanJu(string printerID)
        {
            // Splitting is needed when the printer uses the print controller or when the system
            // config IsEnablePrintLeakProofCode is "1".
            return UsePrintController(printerID) || object.Equals(Common.getSystemConfig("IsEnablePrintLeakProofCode", "0"), "1");
        }

        /// <summary>
        /// 增加打印数据到打印队列
        /// </summary>
        public static bool AddToPrintThread(string printerID, string printContent, string buDaUID = "")
        {
            // GetPrinterThread creates a thread when none exists for the key.
            PrintThread th = GetPrinterThread(printerID);
            if (!object.Equals(null, th))
            {
                string[] danJuSegments;
                // A reprint keeps the UID passed in and goes on the queue as one job marked
                // IsBuDa, with no new PrintHistory row inserted.
                if (!string.IsNullOrWhiteSpace(buDaUID))//补打
                {
                    PrintDataStruct psds = new PrintDataStruct(buDaUID, printerID, printContent, E_PRINT_STATE.未连接);
                    psds.IsBuDa = true;
                    SetBuDaDanJu(psds);

                    th.AddQueue(psds);
                    return true;
                }
                else
                {
                    danJuSegments = new string[] { printContent };
                    // Without splitting, the whole content stays a single segment.
                    if (NeedChaiFenDanJu(printerID)) danJuSegments = ChaiFenDanJu(printContent);


                    foreach (string dj in danJuSegments)
                    {
                        // Blank segments are dropped, so they get neither a history row nor a
                        // queue entry.
                        if (string.IsNullOrWhiteSpace(dj)) continue;
                        PrintDataStruct tsds = new PrintDataStruct(printerID, dj, E_PRINT_STATE.未连接);
                        // Segments whose IsQianXiang is true are queued without a PrintHistory
                        // row. Every other segment is recorded first, and it is queued even if the
                        // insert fails.
                        if (!tsds.IsQianXiang)
                        {
                            InsertPrintRecord(tsds);
                        }
                        th.AddQueue(tsds);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 设置补打需要的开头与结尾
        /// </summary>
        private static void SetBuDaDanJu(PrintDataStruct data)
        {
            // Content without "[cutpage]" is left as is, so it gets no 【补打】 header.
            if (data.PrintContent.Contains("[cutpage]"))
            {
                // Split drops the "[cutpage]\r\n" separators. A "[cutpage]" that is not followed
                // by \r\n stays inside its segment.
                string[] danJuSegments = data.PrintContent.Split(new string[] { "[cutpage]\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                string lastDanJu = "";
                for (int i = 0; i < danJuSegments.Length; i++)
                {
                    if (!danJuSegments[i].Contains("[openqianxiang]"))
                    {
                        // Puts the 【补打】 header line in front of every segment except those
                        // containing "[openqianxiang]".
                        danJuSegments[i] = DanJu.getPrintLine("【补打】", 0, 3) + danJuSegments[i];
                    }
                    // Example: "A[cutpage]\r\nB[cutpage]\r\n" becomes header+"A[cutpage]\r\n"
                    // followed by header+"B[cutpage]\r\n", joined back into one string.
                    if (!danJuSegments[i].Contains("[cutpage]") && !danJuSegments[i].Contains("[openqianxiang]"))
                        danJuSegments[i] += "[cutpage]\r\n";
                    lastDanJu += danJuSegments[i];
                }

                data.PrintContent = lastDanJu;
            }
        }

        /// <summary>
        /// 拆分单据
        /// </summary>
        private static string[] ChaiFenDanJu(string printContent)
        {
            string[] danJuSegments;
            //拆成数组给每个打印机输出[cutpage]分割
            if (printContent.Contains("[cutpage]"))
            {
                // Example: "A[cutpage]\r\nB" gives ["A[cutpage]\r\n", "B[cutpage]\r\n"], so the
                // last segment also gains a cut. Segments containing "[openqianxiang]" get no
                // separator added.
                danJuSegments = printContent.Split(new string[] { "[cutpage]\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < danJuSegments.Length; i++)
                {
                    if (!danJuSegments[i].Contains("[cutpage]") && !danJuSegments[i].Contains("[openqianxiang]"))
                        danJuSegments[i] += "[cutpage]\r\n";
                }
            }
            else
                danJuSegments = new string[] { printContent };
            // Without any marker, the result is a one-element array holding the original content.
            return danJuSegments;
        }

        /// <summary>
        /// 恢复打印数据至打印队列（比如窗体刚打开，有未打印完的数据）
        /// </summary>
        public static bool ResumePrint(PrintDataStruct data)
        {
            // A thread is created if none exists for the key. The result is always true.
            PrintThread th = GetPrinterThread(data.PrinterID);
            if (!object.Equals(null, th))
            {
                th.AddQueue(data);
            }
            return true;
        }

        /// <summary>
        /// 获取打印机名称
        /// </summary>
        public static string GetPrinterName(string printerid)
        {
            IPrinter printer = GetPrinter(printerid);
            // Throws if GetPrinter returns null for this ID.
            return printer.showPrinterName;
        }

        //------------------------------------------打印状态记录处理-----------------------------------------------------------


        /// <summary>
        /// 插入打印状态记录
        /// </summary>
        public static bool InsertPrintRecord(PrintDataStruct data)
        {
            try
            {
                // Looks up the UID first so that a job already recorded is not inserted twice.
                string sqlj = "SELECT * FROM PrintHistory with(nolock) WHERE UID = '" + EscapeSql(data.UID) + "'";
                // The first query goes through JavaScriptInterop. If it returns null, up to three
                // more tries go through DataManager (b = 1, 2, 3), for at most four attempts.
                DataTable dtt = JavaScriptInterop.Instance.executeQueryReturnTable(sqlj, null);

                //解决远程数据库返回空数据。
                int b = 1;
                while (object.Equals(null, dtt) && b <= 3)
                {
                    dtt = DataManager.Instance.executeQueryReturnTable(sqlj, null);
                    b = b + 1;
                }

                if (object.Equals(null, dtt))
                {
                    Log.WriteLog("Printer.InsertPrintRecord()：\r\n" + data.PrintContent);
                    return false;
                }
                // An existing row makes this return false. AddToPrintThread does not check the
                // result and still queues the job.
                if (dtt.Rows.Count > 0)//若新增前，已存在记录，则直接返回false
                    return false;

                string printerName = GetPrinterName(data.PrinterID);
                b = 1;
                bool success = false;
                // Up to three insert attempts. PrintStatus starts at 0, LastPrinter starts as the
                // original printer, and both timestamps come from data.AddTime.
                while (!success && b <= 3)
                {
                    success = DataManager.Instance.ExecuteNonQuery(string.Format("INSERT INTO PrintHistory(UID,PrinterID,PrinterName,PrintContent,LastPrinter,LastPrinterName,PrintStatus,Client,AddTime,UpdateTime) VALUES('{0}','{1}','{2}','{3}','{4}','{5}',{6},'{7}','{8}','{9}')",
                                        EscapeSql(data.UID), EscapeSql(data.PrinterID), EscapeSql(printerName), EscapeSql(data.PrintContent), EscapeSql(data.PrinterID), EscapeSql(printerName), 0, EscapeSql(Common.GetHostName()), data.AddTime.ToString("yyyy-MM-ddTHH:mm:ss"), data.AddTime.ToString("yyyy-MM-ddTHH:mm:ss")));
                    b = b + 1;
                }
                return success;
            }
            catch (Exception ex)
            {
                Log.WriteLog("Printer InsertPrintRecord():\r\n" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 记录打印机状态
        /// </summary>
        public static void RecordPrintState(PrintDataStruct data)
        {
            IPrinter printer = GetPrinter(data.PrinterID);
            if (object.Equals(null, printer)) return;

            int c = 1;
            // The event is raised once, before the database write, whenever the recorded state
            // differs from the printer's current state.
            if (data.printerState != printer.printState) OnPrintStatusChanged();
            // A successful update copies the printer's state into data, which ends the loop, while
            // a failed update only increments c. After three failures the states still differ, so
            // the next call tries again.
            while (data.printerState != printer.printState && c <= 3)
            {
                if (DataManager.Instance.ExecuteNonQuery(string.Format("UPDATE PrintHistory SET PrintStatus = {0},LastPrinter='{1}',LastPrinterName='{2}',UpdateTime='{3}' WHERE UID = '{4}'",
                               (int)printer.printState, EscapeSql(printer.printerID), EscapeSql(printer.showPrinterName), DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), EscapeSql(data.UID)))) data.printerState = printer.printState;
                else c = c + 1;
            }
        }

        /// <summary>
        /// 恢复当日的打印数据
        /// </summary>
        public static bool ResumeAllPrintData()
        {
            try
            {
                DateTime beginTime;
                // The query window starts at the business-day start for the current meal date. It
                // picks rows from this host that are neither 打印成功 nor 强制停止打印.
                DateTime yingyeTime = QianTai.getCanBieDate(DateTime.Now);
                beginTime = Common.getYingYeBeginTime(yingyeTime.ToString("yyyy-MM-dd"));
                string qS = "SELECT * FROM PrintHistory with(nolock) WHERE AddTime >= '" + beginTime.ToString("yyyy-MM-ddTHH:mm:ss") + "' AND PrintStatus <> " + ((int)E_PRINT_STATE.打印成功).ToString() + " AND PrintStatus <> " + ((int)E_PRINT_STATE.强制停止打印).ToString() + " AND Client = '" + EscapeSql(Common.GetHostName()) + "'";
                DataTable dt = DataManager.Instance.executeQueryReturnTable(qS, null);
                if (dt.Rows.Count > 0)
                {
                    List<Dictionary<string, object>> results = Common.ToDictionaryList(dt);
                    foreach (Dictionary<string, object> r in results)
                    {
                        // Rows whose printer no longer has a BasePrinter row are skipped rather
                        // than queued.
                        if (object.Equals(GetPrinterData(r["PrinterID"].ToString()), null)) continue;
                        // The stored status is converted back to E_PRINT_STATE and carried into
                        // the queued job.
                        PrintDataStruct data = new PrintDataStruct(r["UID"].ToString(), r["PrinterID"].ToString(), r["PrintContent"].ToString(), (E_PRINT_STATE)Enum.ToObject(typeof(E_PRINT_STATE), int.Parse(r["PrintStatus"].ToString())));
                        ResumePrint(data);
                    }

                }
                //删除10天之前的数据
                qS = "DELETE FROM PrintHistory WHERE AddTime < '" + DateTime.Now.AddDays(-10).ToString("yyyy-MM-ddTHH:mm:ss") + "'";
                // Cleanup runs even when nothing was resumed. Its cutoff is ten days before the
                // current time, not the business-day start.
                JavaScriptInterop.Instance.execute(qS);
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteLog("ResumePrintData() : \r\n" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 补打
        /// </summary>
        public static bool SupplementPrinterData(string historyID, out string errorMsg)
        {
            errorMsg = "";
            bool success = false;
            string qS = "SELECT * FROM PrintHistory with(nolock) WHERE UID = '" + EscapeSql(historyID) + "'";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(qS, null);
            if (dt.Rows.Count > 0)
            {
                Dictionary<string, object> r = Common.ToDictionary(dt.Rows[0]);
                // A history row whose printer is no longer configured cannot be reprinted.
                if (object.Equals(GetPrinterData(r["PrinterID"].ToString()), null))
                {
                    errorMsg = "未找到指定打印机";
                    return false;
                }
                PrintDataStruct data = new PrintDataStruct(r["UID"].ToString(), r["PrinterID"].ToString(), r["PrintContent"].ToString(), (E_PRINT_STATE)Enum.ToObject(typeof(E_PRINT_STATE), int.Parse(r["PrintStatus"].ToString())));
                // Goes through PrintContents so print-server routing still applies. Passing the
                // UID as buDaUID sends it down the reprint path, which reuses the existing history
                // row.
                success = PrintContents(data.PrinterID, new string[] { data.PrintContent }, data.UID);
                // The print-server path always returns true, so this message appears only when
                // PrintNow fails.
                if (!success) errorMsg = "未找到打印队列";
            }
            return success;
        }

        /// <summary>
        /// 记录打印机强制停止打印
        /// </summary>
        public static bool RecordPrintStop(PrintDataStruct data)
        {
            // Sets the row to 强制停止打印 with a fresh UpdateTime and returns what execute reports.
            return JavaScriptInterop.Instance.execute(string.Format("UPDATE PrintHistory SET PrintStatus = {0},UpdateTime='{1}' WHERE UID = '{2}'", (int)E_PRINT_STATE.强制停止打印, DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), EscapeSql(data.UID)));
        }

        /// <summary>
        /// 获取打印机,公用打印机对象池中
        /// </summary>
        public static IPrinter GetPrinter(string printerID)
        {
            IPrinter printer = null;
            // Locking the shared dictionary keeps concurrent first lookups from loading and adding
            // the same ID twice.
            lock (PrinterObjs)
            {
                if (!PrinterObjs.ContainsKey(printerID))
                {
                    try
                    {
                        // The query result is a JSON array of rows. Each column of the first row
                        // is copied as a string into a NameValueCollection for initParameter.
                        string r = JavaScriptInterop.Instance.executeQuery("SELECT * FROM BasePrinter WHERE UID='" + EscapeSql(printerID) + "'", null);
                        JArray objs = (JArray)JsonConvert.DeserializeObject(r);
                        if (objs.Count > 0)
                        {
                            JToken obj = objs[0];
                            NameValueCollection item = new NameValueCollection();
                            foreach (var obj1 in (IEnumerable<JToken>)obj)
                            {
                                JProperty property = (JProperty)obj1;
                                item.Add(property.Name, property.Value.ToString());
                            }

                            // The factory picks an implementation by numeric PrinterType. A null
                            // result is logged and not cached, so a later call tries again.
                            printer = PrinterFactory.GetPrinter(Int32.Parse(item["PrinterType"].ToString()));
                            if (object.Equals(null, printer))
                            {
                                Log.WriteLog("printer is null");
                                return null;
                            }
                            printer.initParameter(item);
                            // Only a printer that was created and initialized gets cached.
                            PrinterObjs.Add(printerID, printer);
                        }
                        else
                        {
                            // An ID with no BasePrinter row returns null and is not cached.
                            return null;
                        }

                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog("IPrinter getPrinter():\r\n" + ex.ToString());
                        return null;
                    }
                }
                else
                {
                    printer = PrinterObjs[printerID];
                }
            }
            return printer;
        }


        /// <summary>
        /// 重新初始化打印机
        /// </summary>
        public static void ReinitPrinter()
        {
            // Clearing the row cache makes GetPrinterData read fresh rows. Existing IPrinter
            // objects are reinitialized in place, and no new printers or threads are added.
            _printerDataList.Clear();
            foreach (IPrinter printer in PrinterObjs.Values)
            {
                // Errors are swallowed for each printer, so one failed reload does not stop the
                // rest.
                try
                {
                    string r = DataManager.Instance.executeQuery("SELECT * FROM BasePrinter WHERE UID='" + EscapeSql(printer.printerID) + "'", null);
                    JArray objs = (JArray)JsonConvert.DeserializeObject(r);
                    if (objs.Count > 0)
                    {
                        JToken obj = objs[0];
                        NameValueCollection item = new NameValueCollection();
                        foreach (var objItem in (IEnumerable<JToken>)obj)
                        {
                            JProperty property = (JProperty)objItem;
                            item.Add(property.Name, property.Value.ToString());
                        }

                        printer.initParameter(item);
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// 打印机状态改变
        /// </summary>
        public static void OnPrintStatusChanged()
        {
            // The sender is null, and the payload is the JSON status list of every cached printer.
            if (PrintStatusChanged != null) PrintStatusChanged(null, new PrintEventArgs(GetPrintersStatus()));
        }

        /// <summary>
        /// 显示打印机状态
        /// </summary>
        public static string GetPrintersStatus()
        {
            ArrayList arrayList = new ArrayList();
            // ToArray takes a snapshot of the values before the loop starts.
            foreach (IPrinter printer in PrinterObjs.Values.ToArray())
            {
                arrayList.Add(new PrinterStatus()
                {
                    printerID = printer.printerID,
                    isNormal = printer.printState == E_PRINT_STATE.打印正常,
                    state = printer.printState.ToString()
                });
            }
            JavaScriptSerializer jsSerialize = new JavaScriptSerializer();
            // Produces a JSON array of objects with printerID, isNormal and state fields.
            return jsSerialize.Serialize(arrayList);
        }
    }

    /// <summary>
    /// 打印机状态
    /// </summary>
    public class PrinterStatus
    {
        /// <summary>
        /// JavaScriptSerializer uses property names as they are, so these lower-case names become
        /// the JSON keys.
        /// </summary>
        public string printerID { get; set; }
        public bool isNormal { get; set; }
        public string state { get; set; }
    }
}
