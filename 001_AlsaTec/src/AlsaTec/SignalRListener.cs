/*
 * Adapts a SignalRClient for the message center to I_Message_Listener, mapping its connect,
 * reconnect and disconnect events to Status. Status changes are announced through the static
 * ConnectChangedEvent, which every instance shares. Received messages go through the same block
 * and success checks as the pay listener. Everything else is queued on the thread pool to
 * MessageListenerFactory.HandleMessage, and exceptions while doing so are swallowed.
 */
using Microsoft.AspNet.SignalR.Client;
using System;
using System.Threading;

namespace AlsaTec
{
    /// <summary>
    /// SignlR监听实现
    /// </summary>
    public class SignalRListener : I_Message_Listener
    {
        #region I_Message_Listener 成员

        public E_MESSAGE_LISTENER_TYPE ListenerType { get; set; }
       
        public delegate void ConnectStatusChangedEventHandler(E_MESSAGE_CONNECT_STATE status);
        public delegate void ConnectStatusChangedHandler(object sender);
        /// <summary>
        /// Static, so subscribers hear status changes from any SignalRListener and stay subscribed
        /// when the factory replaces its instance.
        /// </summary>
        public static event ConnectStatusChangedEventHandler ConnectChangedEvent;


        string _key = "wx";//密钥
        public string SignalKey
        {
            get { return _key; }
        }

        E_MESSAGE_CONNECT_STATE _mStatus = E_MESSAGE_CONNECT_STATE.未连接;

        public E_MESSAGE_CONNECT_STATE Status
        {
            get
            {
                return _mStatus;
            }

            set
            {
                // Fires only on an actual change, e.g. repeated 连接中 while reconnecting raises a
                // single event. Handlers run on the thread that set the status.
                if (!(_mStatus == value))
                {
                    _mStatus = value;
                    if (!object.Equals(null, ConnectChangedEvent)) ConnectChangedEvent.Invoke(_mStatus);
                }
            }
        }

        #endregion
        #region 原有代码
        int _storeID;

        SignalRClient _client;
        public SignalRListener(int storeID,string type,string url)
        {
            _storeID = storeID;
            _key = type;
            ListenerType = E_MESSAGE_LISTENER_TYPE.SiganlR;
            // Passes false as the last argument, where the pay listener passes true.
            _client = new SignalRClient(storeID,type,url,false);
            _client.ConnectSuccessEvent += client_ConnectSuccessEvent;
            _client.DisconnectEvent += client_DisconnectEvent;
            _client.ReconnectingEvent += _client_ReconnectingEvent;
            _client.ReceivedEvent += _client_ReceivedEvent;
        }

        /// <summary>
        /// 收到消息时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="message"></param>
        void _client_ReceivedEvent(object sender, string message)
        {
            try
            {
                #region 各种处理
                // Another connection holds the slot: the factory stops and discards this listener,
                // then block subscribers are notified.
                if ("STATUS_CONN_ALERT_BLOCK".Equals(message))
                {
                    Log.WriteLog("SignalRListener _client_ReceivedEvent():block");
                    if (!object.Equals(null, _client))
                    {
                        MessageListenerFactory.Stop();
                        Log.WriteLog("SignalRClient _client_ReceivedEvent():\r\n已存在其它连接");
                        MessageListenerFactory.onBlockNotify();
                        return;
                    }
                }
                else if ("STATUS_CONN_BLOCK".Equals(message))
                {
                    Log.WriteLog("SignalRListener _client_ReceivedEvent():block");
                    if (!object.Equals(null, _client))
                    {
                        // Status is set before Disconnect so the factory's Start no longer sees
                        // this listener as connected and can start it again.
                        Status = E_MESSAGE_CONNECT_STATE.未连接;
                        _client.Disconnect();
                        Log.WriteLog("SignalRClient _client_ReceivedEvent():\r\n通知重新连接");
                        return;
                    }
                }
                else if ("STATUS_CONN_SUCC".Equals(message))
                {
                    // The success text never reaches HandleMessage; the connect event updates
                    // Status instead.
                    return;//不处理，到事件中再处理
                }
                #endregion

                // Messages are handled on thread-pool threads, so several may run at once and out
                // of arrival order.
                ThreadPool.QueueUserWorkItem(MessageListenerFactory.HandleMessage, message);

            }
            catch { }
        }

        void _client_ReconnectingEvent(object sender)
        {
            Status = E_MESSAGE_CONNECT_STATE.连接中;
        }

        void client_DisconnectEvent(object sender)
        {
            Status = E_MESSAGE_CONNECT_STATE.未连接;
        }

        void client_ConnectSuccessEvent(object sender)
        {
            Status = E_MESSAGE_CONNECT_STATE.已连接;
        }
        
        public void Start(bool isForced)
        {
            if (!object.Equals(null, _client))
            {
                // Set before ConnectAsync so that a second Start during connection returns early
                // in the factory.
                Status = E_MESSAGE_CONNECT_STATE.连接中;
                _client.ConnectAsync(isForced);
            }
        }
        public void Stop()
        {
            // Stop leaves Status unchanged; MessageListenerFactory.Stop sets it to 未连接 before
            // calling this.
            if (!object.Equals(null, _client)) _client.Stop();
        }

        public void Send(string data)
        {
            if (!object.Equals(null, _client)) _client.Send(data);
        }
        #endregion
    }
}
