/*
 * Immutable pairing of a card id and its data text, set once through the constructor.
 */
using SuperSocket.SocketBase.Protocol;


namespace IxneVio.Entity.Biz
{
    /// <summary>
    /// M1卡信息实体
    /// </summary>
    public class M1CardInf 
    {
        public M1CardInf(string id,string data)
        {
            ID = id;
            Data = data;
        }
        public string ID { get; private set; }

        public string Data { get; private set; }
    }
}
