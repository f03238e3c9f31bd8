/*
 * Turns an order's dish rows and settlement rows from the database into key=value text and writes
 * that text to one of two fixed files read by a customer display. Each write method builds its
 * text, wraps it in a KXFile carrying its type, and passes it to setQueue. setQueue keeps at most
 * one pending file per type and then drains the queue on the calling thread through writeFile.
 * Only one caller writes at a time; other callers return at once and rely on the running loop to
 * pick up their entry. Failures while building text show a message and are logged, and nothing is
 * queued.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Collections.Concurrent;

namespace AlsaTec
{
    public class KeXianFuPing
    {
        /// <summary>
        /// Single shared instance, created on the first read of getInstance and reused afterwards.
        /// </summary>
        protected static KeXianFuPing instance;
        public static KeXianFuPing getInstance
        {
            get
            {
                if (null == instance) instance = new KeXianFuPing();
                return instance;
            }
        }

        /// <summary>
        /// Reads "useFPKeXian" and always follows it when it is set. When it is absent, the default
        /// is "1" only if both "usekexian" and "kxAuto" are "1", so usekexian=1 with kxAuto=0 gives
        /// false.
        /// </summary>
        public static bool UseFPKX
        {
            get
            {
                return Common.getLocalSettings("useFPKeXian", (Common.getLocalSettings("usekexian", "0").Equals("1") && Common.getLocalSettings("kxAuto", "0").Equals("1")) ? "1" : "0").Equals("1");
            }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil. null stays null, which string.Format renders as empty text.
        /// </summary>
        private static string escapeSql(object value)
        {
            return null == value ? null : value.ToString().Replace("'", "''");
        }

        #region 客显文件生成
        /// <summary>
        /// 菜品信息
        /// </summary>
        /// <param name="orderID"></param>
        public void writeKXDishFile(object orderID)
        {
            try
            {
                // Reads only top-level dishes, those with an empty or null ParentID, ordered by
                // AddTime so they appear in the order they were added.
                string sql = string.Format("SELECT UID,DishName,DishNum,DishPrice,DishPaidMoney,DishTotalMoney,DishZheKouMoney,DishID,Memo1 FROM OrderZhuoTaiDish WITH(NOLOCK) WHERE OrderID = '{0}' AND IFNULL(ParentID,'') = '' ORDER BY AddTime", escapeSql(orderID));
                List<Dictionary<string, object>> rw = Common.ToDictionaryList(DataManager.Instance.executeQueryReturnTable(sql, null));
                StringBuilder sb = new StringBuilder();
                // Writes one line per dish. No rows yields empty text, which still overwrites the
                // dish file.
                foreach (Dictionary<string, object> p in rw)
                {
                    // Each money and quantity column goes through decimal.Parse, so a null or
                    // non-numeric value throws and the catch skips the whole file. Camera is "1"
                    // only when Memo1 is "7".
                    string content = string.Format("Name={0},Price={1},Qty={2},Total={3},SubTotal={4},RbtAmt={5},ID={6},Camera={7}", p["DishName"], Common.decimalFormatter(decimal.Parse(p["DishPrice"].ToString())),
                        Common.decimalFormatter(decimal.Parse(p["DishNum"].ToString())), Common.decimalFormatter(decimal.Parse(p["DishPaidMoney"].ToString())),
                        Common.decimalFormatter(decimal.Parse(p["DishTotalMoney"].ToString())), Common.decimalFormatter(decimal.Parse(p["DishZheKouMoney"].ToString())),
                        p["DishID"].ToString(), "7".Equals(p["Memo1"].ToString()) ? "1" : "0");
                    sb.AppendLine(content);
                }
                setQueue(new KXFile(E_FILE_TYPE.菜品信息, sb.ToString()));
            }
            catch (Exception e)
            {
                JavaScriptInterop.Instance.showMsg("生成菜品客显文本出错");
                Log.WriteLog("KeXianFuPing writeKXDishFile():\r\n"+e.ToString());
            }
        }

        /// <summary>
        /// 结算信息
        /// </summary>
        /// <param name="orderID"></param>
        public void writeKXJieSuanFile(object orderID)
        {
            try
            {
                // Lists only settlement rows with IsValid = 1, whereas the QR variant reads every
                // row for the order.
                string sql = string.Format("SELECT * FROM OrderJieSuan WHERE OrderID = '{0}' AND IsValid = 1", escapeSql(orderID));
                List<Dictionary<string, object>> rw = Common.ToDictionaryList(DataManager.Instance.executeQueryReturnTable(sql, null));
                StringBuilder sb = new StringBuilder();
                // The text always starts with an empty line before the settlement lines.
                sb.AppendLine("");
                foreach (Dictionary<string, object> p in rw)
                {
                    // Writes one "CWKMName=amount" line per settlement row.
                    string content = p["CWKMName"].ToString() + "=" + Common.decimalFormatter(decimal.Parse(p["ShiShouMoney"].ToString()));
                    sb.AppendLine(content);
                }
                sql = string.Format("SELECT * FROM OrderInfo WHERE UID = '{0}'", escapeSql(orderID));
                List<Dictionary<string, object>> order = Common.ToDictionaryList(DataManager.Instance.executeQueryReturnTable(sql, null));
                if (order.Count > 0)
                {
                    Dictionary<string, object> o = order[0];
                    // The 优免 line holds OrderYouMianMoney plus OrderMoLingMoney and is written
                    // only when that sum is nonzero. For example, 5 and 0.5 give a line with 5.5
                    // formatted, while 0 and 0 give no line. A missing order also gives no line.
                    if (decimal.Parse(o["OrderYouMianMoney"].ToString()) + decimal.Parse(o["OrderMoLingMoney"].ToString()) != 0)
                        sb.AppendLine("优免=" + Common.decimalFormatter(decimal.Parse(o["OrderYouMianMoney"].ToString()) + decimal.Parse(o["OrderMoLingMoney"].ToString())));
                }

                setQueue(new KXFile(E_FILE_TYPE.结算信息, sb.ToString()));
            }
            catch (Exception e)
            {
                JavaScriptInterop.Instance.showMsg("生成结算客显文本出错");
                Log.WriteLog("KeXianFuPing writeKXJieSuanFile():\r\n" + e.ToString());
            }
        }

        /// <summary>
        /// Bundles the order ID and QR text that writeKXJieSuanFileWithQR unpacks from its object
        /// parameter.
        /// </summary>
        public class CashInfo
        {
            public string orderID = "";
            public string qrcode = "";
            public CashInfo(string orderID,string qrcode)
            {
                this.orderID = orderID;
                this.qrcode = qrcode;
            }
        }
        /// <summary>
        /// 结算信息
        /// </summary>
        /// <param name="cashInfo"></param>
        public void writeKXJieSuanFileWithQR(object cashInfo)
        {
            try
            {
                // Any argument that is not a CashInfo, including null, makes the method return
                // without queuing anything.
                CashInfo ci = cashInfo as CashInfo;
                if (null == ci) return;
                string sql = string.Format("SELECT * FROM OrderJieSuan WHERE OrderID = '{0}'", escapeSql(ci.orderID));
                List<Dictionary<string, object>> rw = Common.ToDictionaryList(DataManager.Instance.executeQueryReturnTable(sql, null));
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("");
                foreach (Dictionary<string, object> p in rw)
                {
                    string content = p["CWKMName"].ToString() + "=" + Common.decimalFormatter(decimal.Parse(p["ShiShouMoney"].ToString()));
                    sb.AppendLine(content);
                }
                sql = string.Format("SELECT * FROM OrderInfo WHERE UID = '{0}'", escapeSql(ci.orderID));
                List<Dictionary<string, object>> order = Common.ToDictionaryList(DataManager.Instance.executeQueryReturnTable(sql, null));
                if (order.Count > 0)
                {
                    Dictionary<string, object> o = order[0];
                    if (decimal.Parse(o["OrderYouMianMoney"].ToString()) + decimal.Parse(o["OrderMoLingMoney"].ToString()) != 0)
                        sb.AppendLine("优免=" + Common.decimalFormatter(decimal.Parse(o["OrderYouMianMoney"].ToString()) + decimal.Parse(o["OrderMoLingMoney"].ToString())));
                }
                // The QR line comes last, after the settlement lines and the 优免 line.
                sb.AppendLine("_QRCODE=" + ci.qrcode);
                setQueue(new KXFile(E_FILE_TYPE.结算信息, sb.ToString()));
            }
            catch (Exception e)
            {
                JavaScriptInterop.Instance.showMsg("生成结算客显文本出错");
                Log.WriteLog("KeXianFuPing writeKXJieSuanFile():\r\n" + e.ToString());
            }
        }

        /// <summary>
        /// 清空客显
        /// </summary>
        public void clearKXFP()
        {
            try
            {
                // Queuing empty content for both types overwrites both display files with empty
                // text.
                setQueue(new KXFile(E_FILE_TYPE.菜品信息, ""));
                setQueue(new KXFile(E_FILE_TYPE.结算信息, ""));
            }
            catch (Exception e)
            {
                JavaScriptInterop.Instance.showMsg("生成结算客显文本出错");
                Log.WriteLog("KeXianFuPing clearKXFP():\r\n" + e.ToString());
            }
        }
        #endregion

        #region fileoperate
        /// <summary>
        /// Pending files; setQueue keeps at most one entry per E_FILE_TYPE here.
        /// </summary>
        ConcurrentQueue<KXFile> fileQueue = new ConcurrentQueue<KXFile>();

        /// <summary>
        /// Guards isWritingFile so that only one thread runs the drain loop in writeFile.
        /// </summary>
        private static readonly object lockObj = new object();
        bool isWritingFile = false;
        private void writeFile()
        {
            lock (lockObj)
            {
                // Another thread is already draining the queue and will pick up what was just
                // queued, so this caller returns without writing.
                if (isWritingFile) return;
                isWritingFile = true;
            }
            try
            {

                while (true)
                {
                    // Keeps writing until the queue is empty, so files that other callers queue
                    // during the loop are written here too.
                    KXFile kxf = getNextFile();
                    if (null == kxf)
                    {
                        break;
                    }
                    FileStream fs = null;
                    StreamWriter wrtStreamWriter = null;

                    try
                    {
                        //write Kexin
                        fs = File.Open(kxf.getFilePath, FileMode.Create);
                        wrtStreamWriter = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                        wrtStreamWriter.Write(kxf.content);
                    }
                    catch (Exception e)
                    {
                        // A failed write is logged and the loop moves on to the next file rather
                        // than stopping.
                        Log.WriteLog("KeXianFuPing writeFile():\r\n" + e.ToString());
                    }
                    finally
                    {
                        // Closes the writer first so its buffered text is flushed into the stream
                        // before the stream closes.
                        if (null != wrtStreamWriter) wrtStreamWriter.Close();
                        if (null != fs) fs.Close();
                    }
                }
            }
            finally
            {
                // Cleared in finally so that an exception cannot leave the guard set and block
                // every later write.
                isWritingFile = false;
            }
        }
        #endregion

        #region queue
        /// <summary>
        /// 移除旧的同类文件，添加新的
        /// </summary>
        /// <param name="file"></param>
        private void setQueue(KXFile file)
        {
            // The lock stops this drain-and-refill from interleaving with getNextFile, which locks
            // the same queue.
            lock (fileQueue)
            {
                KXFile tempFile = null;
                // Empties the queue, dropping every entry of the new file's type and keeping only
                // the last entry of the other type. For example, [dish A, cash B, dish C] plus a
                // new cash D ends as [cash D, dish C].
                while (!fileQueue.IsEmpty)
                {
                    KXFile kx;
                    bool isOK = fileQueue.TryDequeue(out kx);
                    if(null != kx && !file.fileType.Equals(kx.fileType)) tempFile = kx;
                }
                // The new file goes first, ahead of the kept entry of the other type.
                fileQueue.Enqueue(file);
                if (null != tempFile) fileQueue.Enqueue(tempFile);
            }
            // Writes on the caller's thread, or returns at once if another thread is already
            // writing.
            writeFile();
        }
        private KXFile getNextFile()
        {
            lock (fileQueue)
            {
                // Returns null when the queue is empty, which ends the loop in writeFile.
                if (fileQueue.IsEmpty) return null;
                KXFile kxf = null;
                if (fileQueue.TryDequeue(out kxf) && null != kxf) return kxf;
            }
            return null;
        }
        #endregion

        /// <summary>
        /// One pending display file: its type picks the path, and content is the full text to
        /// write.
        /// </summary>
        class KXFile
        {
            public string content;
            public E_FILE_TYPE fileType = E_FILE_TYPE.菜品信息;
            public string filePath = "";
            public KXFile(E_FILE_TYPE type, string content)
            {
                fileType = type;
                this.content = content;
            }

            public string getFilePath
            {
                get
                {
                    // 菜品信息 maps to C:\Caip.txt, and every other type maps to C:\Cash.txt.
                    return E_FILE_TYPE.菜品信息 == fileType ? "C:\\Caip.txt" : "C:\\Cash.txt";
                }
            }
        }
    }
}
