/*
 * Contracts for payment and refunds, order-sound and text-to-speech playback, third-party and web
 * order handling, a message listener, and a port-based device with read and write.
 */
using System.Xml;

namespace AlsaTec
{
    public interface IPAYMANNER
    {
        bool Pay();
        /// <summary>
        /// Refund and PartRefund return failure text through errorMsg and take their inputs as an
        /// untyped params array, so callers and implementations must agree on the order and types.
        /// </summary>
        bool Refund(out string errorMsg, params object[] @params);
        bool PartRefund(out string errorMsg, params object[] @params);
    }

    /// <summary>
    /// ISoundManager is internal, usable only inside this assembly, unlike the other interfaces
    /// here.
    /// </summary>
    internal interface ISoundManager
    {
        void Sound(E_ORDER_SOUND soundType);
        void Sound(E_ORDER_SOUND soundType, bool isLoop);
        void Play(string fileName, bool isLoop);
        /// <summary>
        /// playCount defaults to 1 when omitted, here and in ITTSManager.Play.
        /// </summary>
        void PlaySpecifyPath(string path, bool isLoop, int playCount = 1);
        void Stop();
    }

    public interface ITTSManager
    {
        void Play(string content);
        void Play(string content, bool isLoop);
        void Play(string content, bool isLoop, bool isConvertToNum, int playCount = 1);
        E_TTS_TYE VoiceType { get; }
    }

    public interface IThirdOrderHandler
    {
        /// <summary>
        /// GetAndHandleOrderData returns an int while GetAndHandlePayData returns nothing; both
        /// take the fetch manner.
        /// </summary>
        int GetAndHandleOrderData(E_GET_ORDER_MANNER manner);
        void GetAndHandlePayData(E_GET_ORDER_MANNER manner);
    }

    public interface IWebOrderHandler
    {
        void RecordNeedConfirmOrder(XmlNode root);
        void HandleAllServerOrders(XmlDocument doc, bool isTimer);
        bool HandleOrderData(string orderid, bool isTimer, XmlNodeList nodes, bool needSongDan, bool isFromConfirmed);
    }

    public interface I_Message_Listener
    {
        void Start(bool isForced);
        void Stop();
        void Send(string data);
        /// <summary>
        /// Both properties have setters, so any caller can overwrite the reported state and type.
        /// </summary>
        E_MESSAGE_CONNECT_STATE Status { get; set; }
        E_MESSAGE_LISTENER_TYPE ListenerType { get; set; }
    }

    public interface I_ZHIPAN
    {
        bool OpenPort();
        void ClosePort();
        object Read();
        object ReadRawData();
        object Write(string dishCode);
    }
}
