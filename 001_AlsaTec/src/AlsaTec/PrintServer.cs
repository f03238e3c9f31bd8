/*
 * Sends each print job to a remote print server over HTTP and prints locally through
 * Printer.PrintNow when the remote hand-off does not report success. Print does the work on a
 * thread pool thread. PrintServerSync POSTs the method name in the query string and the arguments
 * as a binary-serialized object array, then reads the response body as a bool, making up to three
 * attempts. receiveToPrint is the receiving side: it records each job's mark so that a repeated
 * delivery of the same job is answered true without printing again.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Threading;

namespace AlsaTec
{
    public class PrintServer
    {
        /// <summary>
        /// Marks of jobs already taken by receiveToPrint. In this class entries are only enqueued,
        /// never removed.
        /// </summary>
        private ConcurrentQueue<string> printMarks = new ConcurrentQueue<string>();

        /// <summary>
        /// Shared instance, created when the class is first used.
        /// </summary>
        public static PrintServer Instance = new PrintServer();

        public void Print(string printID, dynamic printContents, string buDaUID = "")
        {
            // The caller returns at once and gets no result; jobs queued close together may run in
            // any order.
            ThreadPool.QueueUserWorkItem(o =>
            {
                // The third argument is the job mark: 32 hex digits from a GUID, a dash, then the
                // local time as yyyyMMddHHmmss. It is built once, so every retry carries the same
                // mark and the receiver can drop repeats.
                if (!PrintServerSync("receiveToPrint", new object[] { printID, printContents, Guid.NewGuid().ToString("N") + "-" + DateTime.Now.ToString("yyyyMMddHHmmss"), buDaUID }))
                {
                    // Reached only when all three remote attempts failed to return true.
                    Printer.PrintNow(printID, printContents, buDaUID);
                }
            });
        }

        private bool PrintServerSync(string method, object[] parameters)
        {
            int nowCount = 1;
            bool result = false;
            string serverAddr = Common.getLocalSettings("serveraddr", "");
            // nowCount counts attempts 1, 2 and 3; a true reply returns at once.
            while (nowCount <= 3)
            {
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create("http://" + serverAddr + $"/printremote?method={method}");
                    // A body is written only when parameters are given, as a POST with a 20-second
                    // timeout; otherwise the request goes out with the default method.
                    if (!object.Equals(parameters, null))
                    {
                        request.Method = "POST";
                        request.Timeout = 20000;
                        var stream = request.GetRequestStream();
                        BinaryFormatter binFormat = new BinaryFormatter();
                        // The receiver must deserialize this array with BinaryFormatter and
                        // compatible types.
                        binFormat.Serialize(stream, parameters);

                        stream.Close();
                    }
                    var response = request.GetResponse();
                    var responseStream = response.GetResponseStream();
                    var streamReader = new StreamReader(responseStream);
                    var str = streamReader.ReadToEnd();
                    streamReader.Close();
                    // Only a body that parses as a bool, such as "true" or "True", counts as
                    // success; any other text leaves result false.
                    bool.TryParse(str, out result);
                }
                catch (Exception ex)
                {

                    Log.WriteLog("PrintServer PrintServerSync():\r\n" + ex.ToString());
                }
                if (!result) nowCount += 1;
                else return result;
            }
            if (nowCount >= 3 && !result)
                Log.WriteLog("PrintServer PrintServerSync():尝试连接打印服务器3次,仍然打印不成功");
            return result;
        }

        /// <param name="printID">打印机ID</param>
        /// <param name="printContents">打印内容(动态)</param>
        /// <param name="printMark">数据的唯一标识</param>
        /// <param name="buDaUID">同一包打印唯一标识</param>
        /// <returns>处理结果(唯一标识已处理过时直接返回true)</returns>
        public bool receiveToPrint(string printID, dynamic printContents, string printMark, string buDaUID = "")
        {
            // A mark seen before returns true, so the sender treats it as printed and does not
            // fall back to local printing.
            if (printMarks.Contains(printMark)) return true;
            if (printMark.Length > 200) printMark.Remove(0, 50);
            printMarks.Enqueue(printMark); 
            bool result = false;
            try
            {
                // A printer exception is logged and the method returns false.
                result = Printer.PrintNow(printID, printContents, buDaUID);
            }
            catch (Exception ex)
            {
                Log.WriteLog("PrintServer receiveToPrint():\r\n" + ex.ToString());
            }
            return result;
        }
    }
}
