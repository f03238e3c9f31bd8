/*
 * Envelope serialized as JSON for "Flow:" messages; sendFlow replaces only content, so the other
 * fields return unchanged.
 */
using Microsoft.AspNet.SignalR.Client;

namespace AlsaTec
{
    public class SendContent
    {
        //客户端的连接ID
        public string clientConnectionID;
        //商家ID
        public int storeID;
        //标识是什么方式的消息
        public string type;
        //消息内容
        public string content;
        //回调对象ID（如获取流程返回值）
        public string tradeCode;
        public SendContent()
        {
        }

    }
}
