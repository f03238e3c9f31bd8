/*
 * Runs print jobs for one printer key in order. AddQueue stamps a job and enqueues it, then
 * schedules BeginPrint on the thread pool, where only one worker at a time drains the queue. Each
 * job taken off the queue is either dropped by a pending clear request or printed through PrintIt,
 * under a lock that label printers share across all instances. PrintIt hands label-printer content
 * to LabelAnalyzer. For other printers it adds header lines, resets the device and feeds the text
 * line by line to an Analyzer, with optional status checks before and after. Failed ordinary jobs
 * may go back to the tail, and AddQueue and PrintIt share the leak-proof sequence numbers dataNum
 * and lastPrintDataNum.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace AlsaTec
{
    public class PrintThread
    {
        /// <summary>
        /// Running leak-proof sequence number. AddQueue increments it for each ordinary job and
        /// sets it back to 0 once the time from QianTai.getNowCanBieEndTime has been crossed since
        /// the last numbered job.
        /// </summary>
        protected int dataNum = 0;

        /// <summary>
        /// DataNum of the last job PrintIt finished while leak-proof codes were enabled; it is
        /// printed as the first of the two number lines on the next slip.
        /// </summary>
        protected int lastPrintDataNum = 0;

        public bool IsPrinting
        {
            get { return this.isPrinting; }
        }
        public String Key { get; set; }

        /// <summary>
        /// Pending jobs. The queue object is also the lock that guards enqueue-time numbering and
        /// the isPrinting check-and-set.
        /// </summary>
        private ConcurrentQueue<PrintDataStruct> printQueue = new ConcurrentQueue<PrintDataStruct>();
        /// <summary>
        /// True while a BeginPrint call is draining the queue; other calls see it and return at
        /// once, so only one worker prints at a time.
        /// </summary>
        private bool isPrinting = false;
        protected DateTime recordNumTime = DateTime.Now;  //记录最近的生成防泄漏条码时间
        /// <summary>
        /// Maps each printer ID to the time of its latest clear request. AddClearQueue creates it
        /// on first use, and it stays null until then.
        /// </summary>
        protected SortedList<String, DateTime> ClearQueueList;

        public PrintThread(String printerkey)
        {
            this.Key = printerkey;
        }

        /// <summary>
        /// 根据打印机ID 获取打印线程使用的key值，默认为打印机ID ， 如果打印机是网络接口的打印机，以打印机IP地址为KEY
        /// </summary>
        /// <param name="printerID"></param>
        /// <returns></returns>
        public static String GetPrinterKey(String printerID)
        {
            Dictionary<String, Object> printerData = Printer.GetPrinterData(printerID);
            if (Equals(null, printerData))
                return printerID;
            int type = 0;
            // A PrinterType that is not numeric falls through to the printer ID. Only label
            // printers with a non-blank IP use the IP, so two printer IDs set to the same IP
            // return the same key.
            if (int.TryParse(printerData["PrinterType"].ToString(), out type))
            {
                if ((E_PRINTER_TYPE)type == E_PRINTER_TYPE.标签打印机 && !string.IsNullOrWhiteSpace(printerData["IPAddress"].ToString().Trim()))
                {
                    return printerData["IPAddress"].ToString().Trim();
                }
            }
            return printerID;
        }

        /// <summary>
        /// Content that is blank or whitespace is dropped before numbering. Numbering, the reprint
        /// duplicate check and Enqueue all run under the queue lock, so concurrent callers never
        /// get the same DataNum.
        /// </summary>
        public void AddQueue(PrintDataStruct data)
        {
            if (string.IsNullOrWhiteSpace(data.PrintContent))
                return;
            lock (this.printQueue)
            {
                if (data.IsQianXiang == false && data.IsBuDa == false && Equals(Common.getSystemConfig("IsEnablePrintLeakProofCode", "0"), "1"))
                {
                    DateTime nowCanBieStartTime = QianTai.getNowCanBieEndTime();
                    DateTime now = DateTime.Now;
                    // Example: the last job was numbered at 10:55, the boundary is 11:00 and this
                    // job arrives at 11:05. Both tests hold, so the counter restarts and this job
                    // gets DataNum 1. A later job at 11:10 sees recordNumTime past the boundary
                    // and gets 2.
                    if (this.recordNumTime.CompareTo(nowCanBieStartTime) <= 0 && now.CompareTo(nowCanBieStartTime) > 0)
                    {
                        this.dataNum = 0;
                    }
                    data.DataNum = ++this.dataNum;
                    this.recordNumTime = now;
                }
                if (data.IsBuDa)
                {
                    // A reprint already waiting in the queue, by PrintDataStruct equality, is not
                    // queued twice, and no print pass is scheduled for it.
                    if (printQueue.Contains(data))
                        return;
                }
        
                this.printQueue.Enqueue(data);
            }

            try
            {
                // Scheduled on every add; if a worker is already printing, this call returns at
                // once through the isPrinting check.
                ThreadPool.QueueUserWorkItem(o => BeginPrint());
            }
            catch (Exception ex)
            {
                Log.WriteLog("PrintThread AddQueue():\r\n" + ex.ToString());
            }
            
        }

        /// <summary>
        /// 打印机状态
        /// </summary>
        public E_PRINT_STATE state { get; set; }

        /// <summary>
        /// All label printers lock the static labelPrinterLockObj, so label jobs from different
        /// PrintThread instances never print at the same time. Other printers, and IDs with no
        /// printer, lock only this instance.
        /// </summary>
        protected object getLockObj(String ptinterID)
        {
            IPrinter printer = Printer.GetPrinter(ptinterID);
            if (printer == null)
                return this;
            if (printer.getPrinterType() == E_PRINTER_TYPE.标签打印机)
            {
                return labelPrinterLockObj;
            }
            return this;
        }

        /// <summary>
        /// 设置清除某个打印机队列，只清除调用此接口之前的打印数据
        /// </summary>
        /// <param name="printerID"></param>
        /// <returns></returns>
        public bool AddClearQueue(string printerID)
        {
            try
            {
            if (Equals(this.ClearQueueList,null))
                this.ClearQueueList =new SortedList<string, DateTime>();
            // A repeated call for the same printer overwrites the earlier time and moves the
            // cutoff forward.
            this.ClearQueueList[printerID] = DateTime.Now;
            return true;
            }
            catch
            {
                return false;
            }
           
        }

        /// <summary>
        /// True only for jobs whose AddTime is strictly earlier than the clear time recorded for
        /// their printer; jobs added after the request print normally.
        /// </summary>
        protected bool CanClear(PrintDataStruct data)
        {
            if (Equals(this.ClearQueueList,null)||Equals(data,null))
            {
                return false;
            }
            return ClearQueueList.ContainsKey(data.PrinterID) && data.AddTime.CompareTo(this.ClearQueueList[data.PrinterID]) < 0;
        }

        /// <summary>
        /// The check-and-set of isPrinting under the queue lock lets one caller drain the queue.
        /// The loop stops as soon as Printer.isRunning turns false and leaves the remaining jobs
        /// queued.
        /// </summary>
        public void BeginPrint()
        {
            lock (this.printQueue)
            {
                if (isPrinting)
                    return;
                isPrinting = true;
            }
            try
            {
                while (!printQueue.IsEmpty)
                {
                    if (Printer.isRunning == false)
                    {
                        break;
                    }
                    PrintDataStruct data;
                    bool sucess = printQueue.TryDequeue(out data);
                    if (sucess)
                    {
                        //清除队列中的打印数据
                        if (CanClear(data))
                        {
                            // Cleared jobs are reported as stopped and skip RecordPrintState and
                            // the sleep.
                            Printer.RecordPrintStop(data);
                            continue;
                        }
                        //锁住打印机
                        lock (getLockObj(data.PrinterID))
                        {
                            if (!PrintIt(data))
                            {
                                // Failed IsQianXiang or IsBuDa jobs are dropped here; they leave
                                // the lock without RecordPrintState and skip the sleep.
                                if (data.IsQianXiang || data.IsBuDa)
                                {
                                    continue;
                                }
                                // When JudgeAddBeiDa returns false, the job is marked as an error
                                // and timestamped. While printing is still enabled it is
                                // re-enqueued at the tail, so it retries after every job queued
                                // behind it.
                                if (Printer.JudgeAddBeiDa(data) == false)
                                {
                                    data.IsPrintError = true;
                                    //打印失败，记录打印失败时间
                                    data.LatestPrintTime = DateTime.Now;
                                    if (Printer.isRunning)
                                    {
                                        //如果打印失败，将打印信息添加回队尾，
                                        printQueue.Enqueue(data);
                                    }
                                }
                            }
                            // Reached both for successes and for failed ordinary jobs.
                            Printer.RecordPrintState(data);
                        }
                    }
                    //打印延迟，为了优化以太打印机打印问题；
                    try
                    {
                        // The delay is the PrintSleep setting in milliseconds; a value that does
                        // not parse as an integer falls back to 100 ms.
                        Thread.Sleep(int.Parse(Common.getSystemConfig("PrintSleep", "100")));
                    }
                    catch
                    {
                        Thread.Sleep(100);
                    }
                }
            }
            finally
            {
                // Cleared on every exit, exceptions included, so a later AddQueue can start a new
                // worker.
                isPrinting = false;
            }
        }

        /// <summary>
        /// Returns true when the job is sent or its content is null. Returns false when printer
        /// data or the device is missing, the device will not open, a status check fails or an
        /// exception is thrown. Label printers print the raw content and skip every prefix and
        /// check below.
        /// </summary>
        protected bool PrintIt(PrintDataStruct data)
        {
            string content = data.PrintContent;
            if (content == null)
                return true;
            Dictionary<String, Object> printerData = Printer.GetPrinterData(data.PrinterID);
            if (Equals(null, printerData))
                return false;
            IPrinter printer = Printer.GetPrinter(data.PrinterID);
            if (Equals(null, printer))
                return false;

            #region 标签打印机

            if (printer.getPrinterType() == E_PRINTER_TYPE.标签打印机)
            {

                LabelAnalyzer la = new LabelAnalyzer(printer, content);
                return la.PrintIt();

            }

            #endregion

            #region 其他类型打印机

            bool judgestate = false;
            // judgestate turns on the status checks before and after printing. It is set only for
            // printers that use the print controller and whose content contains a [cutpage]
            // marker.
            if (Printer.UsePrintController(data.PrinterID))
            {
                if (content.Contains("[cutpage]"))
                {
                    judgestate = true;
                }
            }

            // Each prefix is put in front of the content in turn. From the top, the final order
            // is: the leak-proof pair (previous job's number, then this DataNum), the print-count
            // line, the backup-printer notice, then the content.
            if (!data.PrinterID.Equals(data.OldPrinterID))
            {
                //如果是补打并且补打时打印机和原打印机不一致，说明是从比打打印
                StringBuilder sb = new StringBuilder();
                sb.Append(DanJu.getPrintLine(" ", 0, 1));
                Dictionary<String, Object> oldPrinterData =
                    Printer.GetPrinterData(data.OldPrinterID);
                if (!Equals(null, oldPrinterData))
                    sb.Append(
                        DanJu.getPrintLine("因打印机【" + oldPrinterData["Name"] + "】故障，从备打打印机【" + printerData["Name"] + "】打印单据", 0,
                            1));
                else
                    sb.Append(DanJu.getPrintLine("因打印机故障，从备打打印机【" + printerData["Name"] + "】打印单据", 0, 1));
                sb.Append(DanJu.getPrintLine(" ", 0, 1));
                content = sb.ToString() + content;
            }
            //判断如果重复打印次数大于1 给出提示
            if (data.PrintCount >= 1)
            {
                // PrintCount counts earlier passes; a job printed once before has PrintCount 1 and
                // gets a line for its 2nd print.
                StringBuilder sb = new StringBuilder();
                sb.Append(DanJu.getPrintLine("第" + (data.PrintCount + 1).ToString() + "次打印", 0, 3));
                content = sb.ToString() + content;
            }
            //添加防泄露条码
            if (!(data.IsQianXiang) && !data.IsBuDa &&
                Equals(Common.getSystemConfig("IsEnablePrintLeakProofCode", "0"), "1"))
            {
                //防走单的，只打印上一次的和当前排号
                content = DanJu.getPrintLine(this.lastPrintDataNum.ToString(), 0, 0) +
                          DanJu.getPrintLine(data.DataNum.ToString(), 0, 0) + content;
            }

           
           
            // If open or beginPrint fails, the method returns before the try block, so endPrint
            // and close are not called for that attempt.
            if (!printer.open() || !printer.beginPrint())
            {
                printer.printState = E_PRINT_STATE.打印异常;
               
                return false;
            }

         
            Analyzer analyzer = Analyzer.GetAnalyzer((int)printer.getPrinterType());

            
            StringReader sr = new StringReader(content);
            String line;
            int count = 0;
            int page = 1;
            // True only when IfZhenDa is present and converts to true; it is passed to every
            // Analyzer.execute call.
            bool zhenda =
                !Equals(printerData["IfZhenDa"], null)
                &&
                Common
                    .convertToBool(printerData["IfZhenDa"])
                    ;
            try
            {
                while (count == 0)
                {
                    // 防止上一次故障后恢复，打印机剩余缓存的数据仍然能打印，该问题在佳博GP-6800打印机上遇到，故每次打印前先清空打印机；     
                    printer.reset();
                   
                    System.Threading.Thread.Sleep(5);            
                   
                    if (judgestate)
                    {
                        E_READ_DEVICE_STATUS state = printer.printReady();
                        // A status other than OK is mapped by changeErrorState, and the method
                        // returns false after a 500 ms pause; the finally block still ends the job
                        // and closes the device.
                        if (state != E_READ_DEVICE_STATUS.STATUS_OK) 
                        {
                            Log.WriteLog("打印机【" + printer.printerName + "(" + printer.showPrinterName +
                                         ")】打印前检查打印机状态异常，" + state);
                            printer.printState = changeErrorState(state);
                            System.Threading.Thread.Sleep(500);
                            return false;
                        }
                    }
                   
                    data.PrintCount++;
                    line = sr.ReadLine();
                    count = 1;
                   
                    while (line != null)
                    {
                        analyzer.execute(printer, printerData, line, zhenda);

                        //记录纸张页数
                        if (line.Equals("[cutpage]", StringComparison.CurrentCultureIgnoreCase))
                        {
                            page++;
                        }

                        ////////////////////////////////////////////////////////////////////////////////////
                        //系统打印机，图片，二维码，切纸都在一行上时，切完纸没有继续走这行的图片，或二维码，特做一下特殊处理   

                        if (line.StartsWith("[pic]") || line.StartsWith("[qr]"))
                        {
                            if (printer.getPrinterType().Equals(E_PRINTER_TYPE.系统打印机))
                            {
                                if (line.StartsWith("[qr]"))
                                {
                                    line = sr.ReadLine();
                                    count++;
                                    if ("[cutpage]".Equals(line, StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        line = sr.ReadLine();
                                        count++;
                                        continue;
                                    }
                                    continue;
                                }
                                else if (line.StartsWith("[pic]"))
                                {
                                    try
                                    {
                                        // Parameters follow [pic] as key=value pairs joined by
                                        // '&'. A pair without exactly one '=' is stored under its
                                        // first part with an empty value, and StringDictionary
                                        // lookups ignore key case.
                                        var s = line.Replace("[pic]", "").Split('&');
                                        StringDictionary para = new StringDictionary();
                                        foreach (string ss in s)
                                        {
                                            var vv = ss.Split('=');
                                            if (vv.Length == 2)
                                                para.Add(vv[0], vv[1]);
                                            else
                                                para.Add(vv[0], "");
                                        }

                                        var align = para["align"];

                                        var name = para["name"] != null ? para["name"].Trim() : "";

                                        line = sr.ReadLine();
                                        count++;

                                        if ("[cutpage]".Equals(line, StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            string filePath = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\image\\" + name;

                                            if (System.IO.File.Exists(filePath))
                                            {                                                
                                                line = sr.ReadLine();
                                                count++;
                                            }
                                            continue;
                                        }
                                        continue;
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.WriteLog("系统打印机 图片切纸问题:" + ex.ToString());
                                        continue;
                                    }                                    
                                }
                            }
                        }
                        ////////////////////////////////////////////////////////////////////////////////////

                        if (count >= 500)
                        {
                            count = 0;
                            System.Threading.Thread.Sleep(1000);
                            break;
                        }

                        line = sr.ReadLine();
                        count++;
                    }
                  
                }


                // A judged job succeeds only if checkPrintJob reports STATUS_PRINT_DONE. Any other
                // status is mapped and logged with the full content, and the method returns false
                // after a 500 ms pause.
                if (judgestate)
                {
                    E_READ_DEVICE_STATUS state = printer.checkPrintJob();
                    if (state != E_READ_DEVICE_STATUS.STATUS_PRINT_DONE)
                    {
                        printer.printState = changeErrorState(state);
                        Log.WriteLog("打印机【" + printer.printerName + "(" + printer.showPrinterName + ")】(第" +
                                     data.PrintCount +
                                     "次打印)打印后检查打印机状态异常，" + state + "\r\n" + "内容：" + content);
                        System.Threading.Thread.Sleep(500);
                        return false;
                    }
                }

                ////记录此次打印防泄漏序号
                if (Equals(Common.getSystemConfig("IsEnablePrintLeakProofCode", "0"), "1") && !data.IsQianXiang)
                    this.lastPrintDataNum = data.DataNum;
                // Reached only after every line was sent and any post-print check passed.
                printer.printState = E_PRINT_STATE.打印正常;
            }
            catch (Exception e)
            {
                Log.WriteLog("打印机打印异常，【" + printer.printerName + "】(第" + data.PrintCount + "次打印)异常信息:" + e.ToString() + "\r\n" + "内容：" + content);
                printer.printState = E_PRINT_STATE.打印异常;
                return false;
            }
            finally
            {
                // Runs for every return inside the try, failed status checks included.
                printer.endPrint();
                printer.close();
            }
            return true;

            #endregion
        }

        /// <summary>
        /// Status values not listed in the switch, STATUS_OK among them, map to E_PRINT_STATE.打印异常.
        /// </summary>
        private E_PRINT_STATE changeErrorState(E_READ_DEVICE_STATUS devState)
        {
            E_PRINT_STATE state=E_PRINT_STATE.打印异常;
            switch (devState)
            {
                case E_READ_DEVICE_STATUS.STATUS_PAPEREND:
                    state = E_PRINT_STATE.缺纸;
                    break;
                case E_READ_DEVICE_STATUS.STATUS_PAPERNEAREND:
                    state = E_PRINT_STATE.纸将尽;
                    break;
                case E_READ_DEVICE_STATUS.STATUS_PAPERJAM:
                    state = E_PRINT_STATE.卡纸;
                    break;
                case E_READ_DEVICE_STATUS.STATUS_COVEROPEN:
                    state = E_PRINT_STATE.上盖打开;
                    break;
                case E_READ_DEVICE_STATUS.STATUS_CUTTER_ERROR:
                    state = E_PRINT_STATE.切刀错误;
                    break;
            }
            return state;
        }

        /// <summary>
        /// Static, so every PrintThread instance shares it; getLockObj returns it for label
        /// printers.
        /// </summary>
        public static object labelPrinterLockObj = new object();

    }


}
