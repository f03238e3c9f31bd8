/*
 * Keeps one TCP listener and the shared list of connected call-number screens, and pushes a
 * JiaoHaoRecord row to all of them as one JSON line ending in CRLF. Start opens the listener and
 * starts an accept thread that adds each client to the list. sendJiaoHaoRecord writes to the
 * clients and drops any that fail, and Stop closes everything. The client list also serves as the
 * lock that guards the listener field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AlsaTec
{
    /// <summary>
    /// 叫号服务：在 CallNumTcpPort（默认35255）上接受叫号屏的连接，把叫号记录（JiaoHaoRecord 的一行，JSON一行）发给所有叫号屏
    /// </summary>
    public static class CallNumServer
    {
        private static TcpListener listener;
        private static readonly List<TcpClient> clients = new List<TcpClient>();

        public static void Start()
        {
            lock (clients)
            {
                // Calling Start while a listener exists does nothing. A non-numeric CallNumTcpPort
                // setting makes int.Parse throw before any socket opens.
                if (listener != null) return;
                TcpListener l = new TcpListener(IPAddress.Any, int.Parse(Common.getLocalSettings("CallNumTcpPort", "35255")));
                l.Start();
                listener = l;
                new Thread(() => Accept(l)) { IsBackground = true }.Start();
            }
        }

        private static void Accept(TcpListener l)
        {
            try
            {
                while (true)
                {
                    // The thread holds its own listener, so after Stop the blocked AcceptTcpClient
                    // throws and the loop ends, and a later Start runs a fresh thread.
                    TcpClient client = l.AcceptTcpClient();
                    lock (clients) clients.Add(client);
                }
            }
            catch (Exception)
            {
                // 监听已停止
            }
        }

        public static void Stop()
        {
            lock (clients)
            {
                if (listener != null) listener.Stop();
                listener = null;
                foreach (TcpClient client in clients) client.Close();
                clients.Clear();
            }
        }

        /// <summary>
        /// 把叫号记录发给所有叫号屏，断开的叫号屏不再发送
        /// </summary>
        public static void sendJiaoHaoRecord(string recordID)
        {
            DataTable dt = DataManager.Instance.executeQueryReturnTable("SELECT * FROM JiaoHaoRecord WHERE UID = ?", new object[] { recordID });
            if (dt == null || dt.Rows.Count == 0) return;
            byte[] data = Encoding.UTF8.GetBytes(Common.ToJsonString(Common.ToDictionary(dt.Rows[0])) + "\r\n");
            lock (clients)
            {
                // The loop runs over a copy, so failed clients can be removed from the list during
                // it. The writes run under the lock, so an accept waiting to add a client waits
                // for them to finish.
                foreach (TcpClient client in clients.ToArray())
                {
                    try
                    {
                        client.GetStream().Write(data, 0, data.Length);
                    }
                    catch (Exception)
                    {
                        client.Close();
                        clients.Remove(client);
                    }
                }
            }
        }
    }
}
