/*
 * A SuperSocket server whose sessions receive GateDataPackage messages, with GatePackageFilter
 * splitting incoming bytes into packages through the default receive filter factory.
 */
using SuperSocket.SocketBase;
using SuperSocket.SocketBase.Protocol;

namespace IxneVio.Biz.Gate{
    class GateAppServer : AppServer<GateAppSession, Entity.Biz.GateDataPackage>{
        public GateAppServer()
            : base(new DefaultReceiveFilterFactory<GatePackageFilter, Entity.Biz.GateDataPackage>()){            
        }
    }

    public class GateAppSession:AppSession<GateAppSession, Entity.Biz.GateDataPackage>{
    }
}
