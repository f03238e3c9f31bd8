/*
 * Defines the TCP server for base stations, giving each connection an EthBaseStationAppSession and
 * its own package filter.
 */
using SuperSocket.SocketBase;
using SuperSocket.SocketBase.Protocol;
using IxneVio.Entity.Biz;

namespace IxneVio.Biz.BaseStation.Eth
{
    /// <summary>
    /// AppServer意为定制服务端，即整个通讯的业务逻辑
    /// </summary>
    class EthBaseStationAppServer : AppServer<EthBaseStationAppSession, EthBaseStationDataPackage>
    {
        /// <summary>
        /// DefaultReceiveFilterFactory creates a new EthBaseStationPackageFilter for each
        /// connection, so connections never share filter state.
        /// </summary>
        public EthBaseStationAppServer()
            : base(
                    new DefaultReceiveFilterFactory<EthBaseStationPackageFilter, EthBaseStationDataPackage>()
                )
        {}
    }
}
