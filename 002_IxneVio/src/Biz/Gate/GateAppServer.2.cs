/*
 * TCP server for gate devices; each connection gets a GateAppSession and a new GatePackageFilter
 * from the default filter factory.
 */
using SuperSocket.SocketBase;
using SuperSocket.SocketBase.Protocol;
using IxneVio.Entity.Biz;

namespace IxneVio.Biz.Gate
{
    /// <summary>
    /// AppServer意为定制服务端，即整个通讯的业务逻辑
    /// </summary>
    class GateAppServer : AppServer<GateAppSession, GateDataPackage>
    {
        public GateAppServer()
            : base(
                    new DefaultReceiveFilterFactory<GatePackageFilter, GateDataPackage>()
                )
        {}
    }
}
