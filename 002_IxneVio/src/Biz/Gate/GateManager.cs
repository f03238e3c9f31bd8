/*
 * Runs the gate TCP server, tracks connected sessions in ClientList and sends gate commands by
 * session ID. Received packages arrive through SuperSocket's request event. A code 0x81 request
 * gets an immediate ACK, and every package is then passed to OnMsgRecived subscribers. Outgoing
 * commands are built by GateDataPackageFactory and sent as raw bytes through SendPackage, which
 * waits while the ACKing flag is set. The server starts in the constructor and stops in Dispose.
 */
using System;
using System.Collections.Generic;
using IxneVio.Entity.Biz;
using NLog;
using SuperSocket.SocketBase;
using System.Threading;

namespace IxneVio.Biz.Gate
{
    /// <summary>
    /// 门禁管理器
    /// </summary>
    public class GateManager : IDisposable
    {
        private readonly Logger Logger;
        public List<GateAppSession> ClientList { get; }
        private readonly AppServer<GateAppSession, GateDataPackage> Server;
        /// <summary>
        /// Set around the ACK send in Server_NewRequestReceived and polled by SendPackage, so other
        /// commands wait until that ACK has been sent.
        /// </summary>
        private bool ACKing;

        /// <summary>
        /// 新建一个门禁管理器
        /// </summary>
        /// <param name="port">监听端口</param>
        public GateManager(int port)
        {
            Logger = LogManager.GetCurrentClassLogger();
            ClientList = new List<GateAppSession>();
            Server = new GateAppServer();

            //设置AppServer内置事件
            Server.NewSessionConnected += Server_NewSessionConnected;
            Server.SessionClosed += Server_SessionClosed;
            Server.NewRequestReceived += Server_NewRequestReceived;
            ACKing = false;
            // A false result from Setup or Start only skips the debug line; no exception is
            // raised.
            if (Server.Setup(port))
            {
                Logger.Debug("Server port setup success!");
            }

            if (Server.Start())
            {
                Logger.Debug("Server started!");
            }
        }

        #region 门禁外部方法
        /// <summary>
        /// 关闭窗口
        /// </summary>
        [Obsolete]
        public void CloseGate(string sessionId)
        {
            Logger.Debug("CloseGate!!");
            // The factory ignores these addresses and builds the close package with its own fixed
            // addresses and a random payload.
            GateDataPackage pack = GateDataPackageFactory.BuildCloseGatePackage(new byte[] { 0x00, 0x00 }, new byte[] { 0x00, 0x01 });
            SendPackage(sessionId, pack);
        }

        /// <summary>
        /// 开启窗口
        /// </summary>
        /// <param name="sessionId">要开启窗口的Session_ID</param>
        /// <param name="voiceBegin">语音起始序号</param>
        /// <param name="voiceEnd">语音结束序号</param>
        public void OpenGate(string sessionId, byte voiceBegin, byte voiceEnd)
        {
            Logger.Debug("OpenGate!!");
            // Addresses are fixed here at PC 00 00 and gate 00 01, whatever the target session.
            GateDataPackage pack = GateDataPackageFactory.BuildOpenGatePackage(new byte[] { 0x00, 0x00 }, new byte[] { 0x00, 0x01 },
                voiceBegin, voiceEnd);
            SendPackage(sessionId, pack);
        }

        public void SendACK(string sessionID, byte[] PCAdd, byte[] GateAdd)
        {
            // The addresses are passed through, so the ACK carries the same PC and gate addresses
            // as the package it answers.
            GateDataPackage pack = GateDataPackageFactory.BuildACKPackage(PCAdd, GateAdd);
            SendPackage(sessionID, pack);
        }

        private void SendPackage(string sessionID, GateDataPackage pack)
        {
            // Blocks the calling thread in 20 ms steps while ACKing is set and the package code is
            // not 99.
            while (ACKing && pack.Code != 99)
                Thread.Sleep(20);
            var list = new List<ArraySegment<Byte>>();
            list.Add(new ArraySegment<byte>(pack.RAWData));
            Logger.Debug("SendingPack:" + pack);
            // Looks the session up by ID on the server itself, not in ClientList.
            var client = Server.GetSessionByID(sessionID);
            client.Send(list);
        }

        /// <summary>
        /// 获取设置语音播放内容
        /// </summary>
        /// <param name="sessionID">Session_ID</param>
        /// <param name="voiceBegin">语音起始序号</param>
        /// <param name="voiceEnd">语音结束序号</param>
        [Obsolete]
        public void SetVoice(string sessionID, byte voiceBegin, byte voiceEnd)
        {
            GateDataPackage pack = GateDataPackageFactory.BuildVoicePackage(new byte[] { 0x00, 0x00 }, new byte[] { 0x00, 0x01 }, voiceBegin, voiceEnd);
            SendPackage(sessionID, pack);
        }

        /// <summary>
        /// 播放全部的语音！
        /// </summary>
        /// <param name="sessionID">Session_ID</param>
        [Obsolete]
        public void PlayAllVoice(string sessionID)
        {
            byte[] begins = new byte[] { 16, 24, 28, 36, 40, 48, 52, 63, 67, 75, 81, 91, 95, 103, 109, 119, 123, 135, 139, 150, 153, 164, 167, 178, 182, 191, 194, 202, 208, 220, 224, 235, 239, 243, 244, 249 };
            // Each pass uses two consecutive table entries as start and end, so 18 passes read the
            // first 19 entries.
            for (int i = 0; i < 18; i++)
            {
                GateDataPackage pack = GateDataPackageFactory.BuildVoicePackage(new byte[] { 0x00, 0x00 }, new byte[] { 0x00, 0x01 },
                        begins[i], begins[i + 1]);
                // Waits 3 seconds before each send, so the call blocks its thread for about 54
                // seconds.
                Thread.Sleep(3000);
                SendPackage(sessionID, pack);
            }
        }
        #endregion


        #region Private methods

        private void Server_NewRequestReceived(GateAppSession session, GateDataPackage requestInfo)
        {
            Logger.Debug("NewRequestReceived Session:" + session.SessionID + "Request" + requestInfo);
            // ACKing stays set for the whole SendACK call, so concurrent SendPackage calls for
            // other packages wait meanwhile.
            if (requestInfo.Code == 0x81)
            {
                ACKing = true;
                SendACK(session.SessionID, requestInfo.PCAddress, requestInfo.GateAddress);
                ACKing = false;
            }
            // Raised for every package, including 0x81 packages that have already been answered.
            OnMsgRecived?.Invoke(session.SessionID, requestInfo);
        }

        private void Server_NewSessionConnected(GateAppSession session)
        {
            Logger.Debug("New Session:" + session.SessionID);
            ClientList.Add(session);
        }

        private void Server_SessionClosed(GateAppSession session, CloseReason value)
        {
            Logger.Debug("Close Session:" + session.SessionID + "CloseReason" + value);
            // Remove matches the session object by reference; SendPackage does not use this list.
            ClientList.Remove(session);
        }
        #endregion
        #region 事件及委托

        public delegate void GateMsgRecived(string SessionID, GateDataPackage pack);
        public event GateMsgRecived OnMsgRecived;
        #endregion
        #region IDisposable Support
        public void Dispose()
        {
            // Stop comes before Dispose so that listening ends first.
            Server.Stop();
            Server.Dispose();
        }
        #endregion
    }
}
