/*
 * Runs a named pipe server called "ViceScreen" that serves one client at a time. Each client sends
 * one line of text. "exit" quits the application, "hide" and "show" hide or show
 * MainForm.Instance, and anything else gets an error reply. A HandleResult serialized as JSON goes
 * back to the client, with ResultCode 0 on success and 1 on failure, and then the connection is
 * dropped. Start begins a chain in which each callback handles one connection and then opens a
 * fresh pipe through BeginOneConnect. Stop clears the running flag, which ends that chain.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Windows.Forms;

namespace ViceScreen
{
    class NamedPipeServer
    {
        private static NamedPipeServerStream pipeServer;
        private static bool isRunning;

        public static void Start()
        {
            isRunning = true;
            BeginOneConnect();
        }

        private static void BeginOneConnect()
        {
            // After Stop has cleared the flag, no new pipe is created, so the connect/callback
            // loop ends here.
            if (isRunning)
            {

                // Unix pipes (Mono) have no message mode; one line per connection needs none.
                pipeServer = new NamedPipeServerStream("ViceScreen", PipeDirection.InOut,
                     1, Environment.OSVersion.Platform == PlatformID.Unix ? PipeTransmissionMode.Byte : PipeTransmissionMode.Message, PipeOptions.Asynchronous);
                // The new pipe is passed as the async state so the callback works on this
                // instance, because the static field is replaced on every reconnect.
                pipeServer.BeginWaitForConnection(new AsyncCallback(MessagCallBack), pipeServer);
            }
        }

        /// <summary>
        /// Disconnecting throws if no client is connected, and that exception is swallowed, so
        /// Dispose is skipped in that case.
        /// </summary>
        public static void Stop()
        {
            isRunning = false;
            try
            {
                pipeServer.Disconnect();
                pipeServer.Dispose();
            }
            catch
            {
            }
        }
        /// <summary>
        /// The command arrives already lowercased. Known commands return code 0 with empty Message
        /// and Data.
        /// </summary>
        private static HandleResult EvalFunc(string commandor, System.Collections.Generic.List<string> args)
        {
            switch (commandor)
            {
                case "hide":
                {
                    MainForm.Instance.Hide();
                    return new HandleResult { ResultCode = 0, Message = "", Data = "" };
                }
                case "show":
                {
                    MainForm.Instance.Show();
                    return new HandleResult { ResultCode = 0, Message = "", Data = "" };
                }
                default:
                    return new HandleResult { ResultCode = 1, Message = "未知的参数" };
            }
        }

        private static void MessagCallBack(IAsyncResult o)
        {
            HandleResult result;
            NamedPipeServerStream pipeServer = (NamedPipeServerStream)o.AsyncState;
            try
            {
                //等待请求连接
                pipeServer.EndWaitForConnection(o);
                // Only the first line is read, so any text after the first newline is ignored.
                StreamReader sr = new StreamReader(pipeServer);
                string line = sr.ReadLine();
                if (!string.IsNullOrEmpty(line))
                {
                    if (line.StartsWith("exit"))
                    {
                        result = new HandleResult { ResultCode = 0, Message = "" };
                        Application.Exit();
                    }
                    else
                    {
                        // Splits on colon or space, so "Show:1" gives ["Show","1"] and the command
                        // becomes "show". Split always returns at least one element.
                        string[] args = line.Split(new char[] { ':', ' ' });

                        string command = args.Length != 0 ? args[0] : null;
                        result = EvalFunc(command.ToLower(), args.Skip(1).ToList());
                    }
                }
                else
                {
                    // A null line, meaning the client closed without sending, or an empty line is
                    // reported as a missing argument.
                    result = new HandleResult { ResultCode = 1, Message = "缺少参数" };
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a failed connection wait, becomes code 1 and still falls
                // through to the reply and reconnect steps below.
                result = new HandleResult { ResultCode = 1, Message = ex.Message };
            }

            try
            {
                if (pipeServer.IsConnected && pipeServer.CanWrite)//是否连接且可写
                {
                    // Disposing the writer also closes the underlying pipe stream.
                    using (StreamWriter sw = new StreamWriter(pipeServer))
                    {
                        // Write the result back.
                        sw.Write(JsonConvert.SerializeObject(result));
                        sw.Flush();
                    }
                }
            }
            catch
            {
            }
            try
            {
                if (pipeServer.IsConnected)
                {
                    pipeServer.Disconnect();
                    pipeServer.Dispose();
                }
            }
            catch { }
            // Reached on every path, so the server goes on to accept the next client.
            BeginOneConnect();//beginRequest
        }

    }
}
