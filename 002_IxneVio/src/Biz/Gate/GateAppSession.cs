using SuperSocket.SocketBase;
using IxneVio.Entity.Biz;
using NLog;

namespace IxneVio.Biz.Gate
{
    /// <summary>
    /// 自定义会话对象
    /// </summary>
    public class GateAppSession : AppSession<GateAppSession, GateDataPackage>
    {
        
    }
}
