using SuperSocket.SocketBase;
using IxneVio.Entity.Biz;
using NLog;

namespace IxneVio.Biz.BaseStation.Eth
{
    /// <summary>
    /// 自定义会话对象
    /// </summary>
    public class EthBaseStationAppSession : AppSession<EthBaseStationAppSession, EthBaseStationDataPackage>
    {
        
    }
}
