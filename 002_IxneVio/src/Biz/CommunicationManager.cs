/*
 * Keeps a TCP connection to the host computer through SuperSocket's EasyClient. The constructor
 * installs a receive filter framed by fixed begin and end byte marks, wires the connection events
 * and starts an async connect. It then arms a one-shot timer that later sets Status to Ready or
 * InitFail from IsConnected. Decoded packages are logged and handed to the IMsgRouter queue.
 * Outgoing data is wrapped in a DataPackage with the trade string and sent only while ConnStatus,
 * kept by the Connected/Closed events, says Connected.
 */
using System;
using System.Net;
using System.Net.Sockets;
using IxneVio.Biz.Infterfaces;
using IxneVio.Entity.Biz;
using IxneVio.Tools.Enums;
using NLog;
using SuperSocket.ClientEngine;


using System.Timers;
using System.Threading;

namespace IxneVio.Biz
{
    /// <summary>
    /// 通讯管理类
    /// </summary>
    public class CommunicationManager:IDisposable
    {
        private readonly EasyClient Conn;

        /// <summary>
        /// 初始化的时候开始较差一下是否与服务器建立链接
        /// </summary>
        private readonly System.Timers.Timer IntiChecker;

        private readonly Logger Logger;

        private readonly IMsgRouter MsgRouter;

        private readonly string Trade;

        /// <summary>
        /// When true, a handshake is sent each time the Connected event fires.
        /// </summary>
        private readonly bool EnableShakeHand;
        /// <summary>
        /// 初始化时进行通讯端口的监听
        /// </summary>
        /// <param name="upip">上位机ip</param>
        /// <param name="port">上位机端口号</param>
        /// <param name="timeout">初始化超时时间</param>
        /// <param name="router">消息分发处理器</param>
        /// <param name="trade">注册的机型号</param>
        /// <param name="enableShakeHand">是否允许心跳包</param>
        public CommunicationManager(string upip, int port, int timeout, IMsgRouter router,string trade, bool enableShakeHand = false)
        {
            Status = ComponentStatus.Initing;
            Trade = trade;
            Logger = LogManager.GetCurrentClassLogger();

            MsgRouter = router;

            Conn = new EasyClient();

            // Frames are cut between the begin mark FF 15 and the end mark F0 0F; each decoded
            // package goes to Conn_DataReceived.
            Conn.Initialize(
                new HostComputerReceiveFilter(new byte[]{0xFF,0x15},new byte[]{0xF0,0x0F}),(p=>
                {
                    Conn_DataReceived(p);
                }
                ));

            Conn.Closed += Conn_Closed;

            Conn.Connected += Conn_Connected;

            // IPAddress.Parse throws FormatException for a malformed upip, before any connect is
            // attempted.
            var ipendpoint = new IPEndPoint(IPAddress.Parse(upip), (Convert.ToInt32(port)));

            EnableShakeHand = enableShakeHand;

            Thread.Sleep(200); 

            // Not awaited: the constructor returns while connecting, and the outcome arrives via
            // the Connected/Closed events and the timer.
            Conn.ConnectAsync(ipendpoint);

            IntiChecker = new System.Timers.Timer();

            IntiChecker.AutoReset = false;

            // Timer.Interval is in milliseconds, so timeout is the grace period in ms before
            // Status is decided.
            IntiChecker.Interval = timeout;

            IntiChecker.Elapsed += IntiChecker_Elapsed;

            IntiChecker.Start();
        }

       

        /// <summary>
        /// 当前的连接状态
        /// </summary>
        private ConnStatus ConnStatus { get; set; }

        /// <summary>
        /// 组件当前状态
        /// </summary>
        public ComponentStatus Status { get; private set; }

        /// <summary>
        /// 当前的连接状态
        /// </summary>
        /// <returns></returns>
        public bool ConnStatusCheck()
        {
            // Reads the client's live IsConnected, not the ConnStatus kept by the events.
            Logger.Debug("ConnStatus" + Conn.IsConnected);
            return Conn.IsConnected;
        }

        /// <summary>
        /// Throws InvalidOperationException unless the Connected event has set ConnStatus, so
        /// callers must expect it while connecting or after a close. The handshake call passes null
        /// data.
        /// </summary>
        public void SendMsg(SendMsgType type, System.Collections.Generic.List<string> data)
        {
            if (ConnStatus == ConnStatus.Connected)
            {
                var temp = new DataPackage(type, data,Trade);

                Logger.Debug("SendingMsg:--||" + temp + "||--");

                Conn.Send(new ArraySegment<byte>(temp.GetBytes()));
            }
            else
            {
                throw new InvalidOperationException("Can not send msg when ConnStatus not in Connected");
            }
        }

        public void Dispose()
        {
            Conn.Close();
        }

        #region 事件处理函数

        /// <summary>
        /// 设置当前的连接状态为断开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Conn_Closed(object sender, EventArgs e)
        {
            ConnStatus = ConnStatus.Disconnect;
        }
       /// <summary>
       /// 设置当前的状态
       /// </summary>
       /// <param name="sender"></param>
       /// <param name="e"></param>
        private void Conn_Connected(object sender, EventArgs e)
        {
            // Set before the handshake so the Connected check in SendMsg passes.
            ConnStatus = ConnStatus.Connected;
            if (EnableShakeHand)
            {
                SendMsg(SendMsgType.ShakeHand, null);
            }
        }

        /// <summary>
        /// 事件处理函数
        /// </summary>
        /// <param name="data">收到的数据包</param>
        private void Conn_DataReceived(HostComputerReceviedData data)
        {
                Logger.Debug("---||" + data + "||---");

                // Runs on the client's receive path; the router queues the package for later
                // handling.
                MsgRouter.Enqueue(data);
        }
        /// <summary>
        /// 初始化超时后检查连接状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IntiChecker_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (Conn.IsConnected)
            {
                Status = ComponentStatus.Ready;
            }
            else
            {
                Status = ComponentStatus.InitFail;
            }
        }

       

        #endregion
    }
}
