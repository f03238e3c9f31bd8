/*
 * Runs the base-station TCP server and keeps one tuple per connected session in ClientList. Each
 * tuple holds the session, a roll-call flag, a list of station ids and a byte that starts at 0x01.
 * SuperSocket's connect and close events keep that list current, and its request event forwards
 * every received package to OnMsgRecived subscribers. Outgoing packages go through SendPackage,
 * which sends their raw bytes only to live sessions. Roll calling polls each id of a session while
 * both RollCalling and that session's flag are true. The server starts in the constructor and
 * stops in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxneVio.Entity.Biz;
using NLog;
using SuperSocket.SocketBase;

namespace IxneVio.Biz.BaseStation.Eth
{
    /// <summary>
    /// 基站管理器
    /// </summary>
    public class EthBaseStationManager : IDisposable
    {
        private readonly Logger Logger;
        /// <summary>
        /// 所有已连接Session的信息
        /// </summary>
        public List<Tuple<EthBaseStationAppSession, bool, List<byte>, byte>> ClientList { get; }
        /// <summary>
        /// Declared as the generic AppServer but holds an EthBaseStationAppServer, so incoming
        /// bytes are cut into packages by its filter.
        /// </summary>
        private readonly AppServer<EthBaseStationAppSession, EthBaseStationDataPackage> Server;
        /// <summary>
        /// DoRollCall reads this on every pass. Its value is also copied into each new session's
        /// tuple at connect time, so later changes leave existing entries' flags as they were.
        /// </summary>
        public bool RollCalling { get; set; }
        /// <summary>
        /// 新建一个基站管理器
        /// </summary>
        /// <param name="port">监听端口</param>
        public EthBaseStationManager(int port)
        {
            Logger = LogManager.GetCurrentClassLogger();
            ClientList = new List<Tuple<EthBaseStationAppSession, bool, List<byte>, byte>>();
            Server = new EthBaseStationAppServer();

            //设置AppServer内置事件
            Server.NewSessionConnected += Server_NewSessionConnected;
            Server.SessionClosed += Server_SessionClosed;
            Server.NewRequestReceived += Server_NewRequestReceived;
            RollCalling = false;
            // Setup binds the given port and Start begins listening. A false result from either
            // only skips the debug line, so construction still succeeds when the server is not
            // running.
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
        public void CloseGate(EthBaseStationAppSession session)
        {
            Logger.Debug("CloseGate!!");
            // Sends whatever the factory returns; SendPackage wraps that package's RAWData as it
            // is.
            EthBaseStationDataPackage pack = EthBaseStationDataPackageFactory.BuildCloseGatePackage(new byte[] { 0x00, 0x00 }, new byte[] { 0x00, 0x01 });
            SendPackage(session, pack);
        }
        #endregion

        /// <summary>
        /// Loops without returning or sleeping. While RollCalling and the tuple's flag are both
        /// true, it sends a roll call for each id in Item3. Both flags are checked again before
        /// every id, so clearing RollCalling stops a pass between two sends.
        /// </summary>
        private void DoRollCall(Tuple<EthBaseStationAppSession, bool, List<byte>, byte> inf)
        {
            while (true)
            {
                if (RollCalling)
                {
                    if (inf.Item2)
                    {
                        foreach (var trav in inf.Item3)
                            if (RollCalling && inf.Item2)
                            {
                                RollCall(trav, inf.Item1);
                                // Tuples are immutable, so this builds a new one whose Item4 is
                                // the id just polled. It replaces only the local inf, not the
                                // entry in ClientList.
                                inf = new Tuple<EthBaseStationAppSession, bool, List<byte>, byte>(inf.Item1, inf.Item2, inf.Item3, trav);
                            }
                    }
                }

            }
        }

        private void RollCall(byte id, EthBaseStationAppSession session)
        {
            // Sends nothing while no session is connected, whichever session is passed.
            if (ClientList.Count > 0)
            {
                EthBaseStationDataPackage pack = new EthBaseStationDataPackage();
                // The package is six raw bytes: five fixed bytes followed by the station id. For
                // example, id 0x05 gives 00-00-00-C0-01-05.
                pack.RAWData = new byte[6];
                pack.RAWData[0] = 0x00;
                pack.RAWData[1] = 0x00;
                pack.RAWData[2] = 0x00;
                pack.RAWData[3] = 0xC0;
                pack.RAWData[4] = 0x01;
                pack.RAWData[5] = id;
                SendPackage(session, pack);
            }
        }

        private void SendPackage(EthBaseStationAppSession session, EthBaseStationDataPackage pack)
        {
            // The raw bytes go out as a single segment, in the list form that Send accepts.
            var list = new List<ArraySegment<byte>>();
            list.Add(new ArraySegment<byte>(pack.RAWData));
            Logger.Debug("SendingPack:" + pack);
            // A null or disconnected session is skipped silently; the debug line above is the only
            // trace.
            if (session != null && session.Connected)
            {
                try
                {
                    session.Send(list);
                }
                catch(Exception e)
                {
                    // Send errors are logged with the session ID and not rethrown, so callers such
                    // as RollCall keep going.
                    Logger.Error(e, "SendErrorInSession:" + session.SessionID + e.Message);
                }
            }
        }

        #region Private methods

        private void Server_NewRequestReceived(EthBaseStationAppSession session, EthBaseStationDataPackage requestInfo)
        {
            Logger.Debug("NewRequestReceived Session:" + session.SessionID + "Request" + requestInfo);
            // Raised for every parsed package and passes only the session ID, not the session
            // object; nothing is sent back here.
            OnMsgRecived?.Invoke(session.SessionID, requestInfo);
        }

        private void Server_NewSessionConnected(EthBaseStationAppSession session)
        {
            Logger.Debug("New Session:" + session.SessionID);
            // The new entry takes the current RollCalling value as its flag, an empty id list and
            // 0x01 as its last byte.
            Tuple<EthBaseStationAppSession, bool, List<byte>, byte> newc = new Tuple<EthBaseStationAppSession, bool, List<byte>, byte>(session, RollCalling, new List<byte>(),0x01);
            ClientList.Add(newc);
        }

        private void Server_SessionClosed(EthBaseStationAppSession session, CloseReason value)
        {
            Logger.Debug("Close Session:" + session.SessionID + "CloseReason" + value);
            // Matches by SessionID and removes only the first match. If nothing matches,
            // FirstOrDefault gives null and Remove(null) just returns false.
            ClientList.Remove(ClientList.FirstOrDefault(p => p.Item1.SessionID== session.SessionID));
        }
        #endregion
        #region 事件及委托

        public delegate void EthBaseStationMsgRecived(string SessionID, EthBaseStationDataPackage pack);
        public event EthBaseStationMsgRecived OnMsgRecived;
        #endregion
        #region IDisposable Support
        public void Dispose()
        {
            // Stop ends listening before Dispose releases the server.
            Server.Stop();
            Server.Dispose();
        }
        #endregion
    }
}
