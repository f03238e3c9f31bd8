/*
 * Keeps a separate static listener for the pay center and sends through it the payment request
 * text stored by InitParm. When the listener is missing or not connected, pay requests a start and
 * flags a pending payment. HandleMessage sends that payment when it sees the success status text.
 * Other non-empty messages go to onReceivePayCallBack subscribers, and the failure status text
 * shows a message to the user.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace AlsaTec
{
    public class PayMessageListenerFactory
    {
        const string STATSU_CONN_FAIL = "STATSU_CONN_FAIL";
        const string STATUS_CONN_SUCC = "STATUS_CONN_SUCC";

        /// <summary>
        /// Set by pay when the listener is not connected, then cleared and acted on when the
        /// success status text arrives.
        /// </summary>
        static bool OrderToPay = false;
        static I_Message_Listener instance = null;
        /// <summary>
        /// Payment request text. InitParm must run before pay for the intended data to be sent.
        /// </summary>
        static string sendData = "";

        public static I_Message_Listener getInstance(string type)
        {
            if (!object.Equals(null, instance)) return instance;
            System.Collections.Generic.Dictionary<string, object> currentUser = Common.getCurrentUser();
            if (object.Equals(null, currentUser)) return null;
            // The pay listener builds its own URL, so only the store ID and type are passed.
            instance = new PaySignalRListener(int.Parse(currentUser["StoreID"].ToString()), type);
            return instance;
        }

        public static void InitParm(string data)
        {
            sendData = data;
        }

        #region 视频支付
        public static void Start()
        {
            Start(false);
        }
        public static void Start(bool isForced)
        {


            if (!object.Equals(null, instance))
            {
                if (E_MESSAGE_CONNECT_STATE.已连接 == instance.Status || E_MESSAGE_CONNECT_STATE.连接中 == instance.Status) return;
                instance.Start(isForced);

            }
            else
            {
                // A listener created here always gets type "pay".
                I_Message_Listener i = getInstance("pay");
                if (!object.Equals(null, instance)) instance.Start(isForced);

            }
        }

        public static void Stop()
        {
            if (object.Equals(null, instance)) return;
            if (E_MESSAGE_CONNECT_STATE.未连接 == instance.Status) return;
            // Status is set before Stop, and the field is cleared so the next start builds a fresh
            // listener.
            instance.Status = E_MESSAGE_CONNECT_STATE.未连接;
            instance.Stop();
            instance = null;
        }


        public static E_MESSAGE_CONNECT_STATE GetStatus()
        {
            if (object.Equals(null, instance)) return E_MESSAGE_CONNECT_STATE.未连接;
            return instance.Status;
        }

        public static event receivePayCallBack onReceivePayCallBack;

        /// <summary>
        /// Subscribers get the raw message text; HandleMessage always passes false for isQuery.
        /// </summary>
        public delegate void receivePayCallBack(string receiveData, bool isQuery);
        public static void HandleMessage(object message)
        {
            string msg = message.ToString().Trim();
            // Text that is empty after trimming matches no branch and is dropped.
            if (STATSU_CONN_FAIL == msg)
            {
                JavaScriptInterop.Instance.showMsg("无法连接服务器，请重试！");
            }
            else if (STATUS_CONN_SUCC == msg)
            {
                if (OrderToPay)
                {
                    OrderToPay = false;
                    realPay();
                }

            }
            else if (!string.IsNullOrEmpty(msg))
            {
                if(null !=onReceivePayCallBack)
                {
                    onReceivePayCallBack.Invoke(msg, false);
                }

            }
        }

        public static void pay()
        {
            // With no listener or no connection, the payment is flagged and a connection is
            // requested.
            if (null == instance || !(E_MESSAGE_CONNECT_STATE.已连接 == instance.Status))
            {
                OrderToPay = true;
                Start();
            }
            realPay();
        }

        private static void realPay()
        {
            instance.Send(sendData);
            JavaScriptInterop.Instance.writeLog("发起支付，参数：" + sendData);
        }

        #endregion

        static event ConnectionBlockHandler blockEvent;
        public static void setBlockNotifyEvent(ConnectionBlockHandler handler)
        {
            blockEvent += handler;
        }
        public static void onBlockNotify()
        {
            if (!object.Equals(null, blockEvent)) blockEvent.Invoke();
        }



    }
}
