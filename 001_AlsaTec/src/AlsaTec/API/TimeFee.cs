/*
 * Drives a separate TimeFeeTool process that times orders, talking to it over a local named pipe
 * called TimeFeeTool with one text line per command. Start launches the tool with the order and
 * user IDs as arguments when no such process exists, and otherwise sends an order: line to the
 * running copy. GetFee sends getfee: and blocks until a reply line arrives, and Exit sends exit.
 * When no tool process is found, GetFee shows a message and returns an empty string while Exit
 * returns quietly, so Start comes first. Only Start catches errors.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Security.Principal;
namespace AlsaTec.API
{
    public class TimeFee
    {
        public static void Start(string userID, string orderID)
        {
            Process[] processes = Process.GetProcessesByName("TimeFeeTool");
            if (processes == null || processes.Length == 0)
            {
                try
                {
                    // The arguments are orderID then userID separated by a space, the same order
                    // the pipe commands use after their prefix.
                    Process p = Process.Start("TimeFeeTool.exe", orderID + " " + userID);
                    JavaScriptInterop.SetForegroundWindow(p.MainWindowHandle);
                }
                catch (Exception ex)
                {
                    Log.WriteLog("启动计时模块失败:\r\n" + ex.ToString());
                    MessageBox.Show("启动计时模块失败！\r\n缺少必要的文件。\r\n" + ex.Message);
                }
            }
            else
            {
                try
                {
                    var pipeClient = new NamedPipeClientStream("localhost",
                      "TimeFeeTool",
                      PipeDirection.InOut,
                      PipeOptions.Asynchronous,
                      TokenImpersonationLevel.None);

                    StreamWriter sw = null;
                    StreamReader sr = null;

                    // Connect waits up to 5000 ms for the tool's pipe server and then throws
                    // TimeoutException, which the catch below shows in a message box.
                    pipeClient.Connect(5000);
                    sw = new StreamWriter(pipeClient);
                    sr = new StreamReader(pipeClient);
                    // AutoFlush sends each WriteLine through the pipe at once; without it the
                    // command could stay in the writer's buffer.
                    sw.AutoFlush = true;

                    sw.WriteLine("order:" + orderID + " " + userID);
                }
                catch (Exception ex)
                {
                    Log.WriteLog("启动计时模块失败:\r\n" + ex.ToString());
                    MessageBox.Show("启动计时模块失败！\r\n" + ex.Message);
                }
            }
        }

        public static string GetFee(string userID, string orderID)
        {
            Process[] processes = Process.GetProcessesByName("TimeFeeTool");
            string calResult = "";
            if (processes == null || processes.Length == 0)
            {
                MessageBox.Show("未启动计时模块！");
                return "";
            }
            var pipeClient = new NamedPipeClientStream("localhost",
              "TimeFeeTool",
              PipeDirection.InOut,
              PipeOptions.Asynchronous,
              TokenImpersonationLevel.None);

            StreamWriter sw = null;
            StreamReader sr = null;

            // There is no try here, so a Connect timeout or a pipe error reaches GetFee's caller.
            pipeClient.Connect(5000);
            sw = new StreamWriter(pipeClient);
            sr = new StreamReader(pipeClient);
            sw.AutoFlush = true;

            sw.WriteLine("getfee:" + orderID + " " + userID);

            // Null and empty results from ReadLine are skipped with a 100 ms pause, and the first
            // non-empty line is returned unchanged as the fee.
            while (string.IsNullOrEmpty(calResult = sr.ReadLine()))
            {
                Thread.Sleep(100);
            }
            return calResult;
        }

        public static void Exit()
        {
            string currentUserID = Common.getCurrentUserID();
            Process[] processes = Process.GetProcessesByName("TimeFeeTool");
            if (processes == null || processes.Length == 0)
            {
                // With no tool process running there is nothing to stop, so the pipe is never
                // opened.
                return;
            }
            var pipeClient = new NamedPipeClientStream("localhost",
              "TimeFeeTool",
              PipeDirection.InOut,
              PipeOptions.Asynchronous,
              TokenImpersonationLevel.None);

            StreamWriter sw = null;
            StreamReader sr = null;

            pipeClient.Connect(5000);
            sw = new StreamWriter(pipeClient);
            sr = new StreamReader(pipeClient);
            sw.AutoFlush = true;

            sw.WriteLine("exit");
        }
    }
}
