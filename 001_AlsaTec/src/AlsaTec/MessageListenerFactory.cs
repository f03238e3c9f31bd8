/*
 * Owns one static message-center listener, built on first use from the current user's StoreID, and
 * wraps it in start, stop and status calls. The listener queues each ordinary incoming message to
 * HandleMessage on the thread pool. There the text is matched against markers in a fixed order and
 * handed to the matching order, payment, print or settings handler, or to WebOrderHandler when
 * nothing matches. "Flow:" messages carry an InvokeObj that is run by reflection on FlowInterface,
 * and the result is sent back through the same listener. Block notices from the listener reach
 * subscribers through onBlockNotify.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Collections.Concurrent;
using System.Reflection;

namespace AlsaTec
{
    public class MessageListenerFactory
    {
        static I_Message_Listener instance;

        public static I_Message_Listener getInstance()
        {
            // Uses type "wx" and the configured message-center URL.
            return getInstance("wx", Settings.MessageCenterUrl);
        }

        public static I_Message_Listener getInstance(string type, string url)
        {

            // An existing instance is returned whatever type and URL are passed, so those
            // arguments take effect only on first creation.
            if (!object.Equals(null, instance)) return instance;
            System.Collections.Generic.Dictionary<string, object> currentUser = Common.getCurrentUser();
            // With no logged-in user, nothing is built and null is returned. instance stays null,
            // so a later call tries again.
            if (object.Equals(null, currentUser)) return null;

            instance = new SignalRListener(int.Parse(currentUser["StoreID"].ToString()), type, url);

            return instance;
        }

        public static void Start()
        {
            Start(false);
        }
        public static void Start(bool isForced)
        {


            if (!object.Equals(null, instance))
            {
                // Leaves a connected or connecting listener alone, so repeated Start calls do not
                // open a second connection.
                if (E_MESSAGE_CONNECT_STATE.已连接 == instance.Status || E_MESSAGE_CONNECT_STATE.连接中 == instance.Status) return;
                instance.Start(isForced);
            }
            else
            {
                I_Message_Listener i = getInstance();
                // Checks the field rather than the return value; both are null when no user is
                // logged in, and then nothing starts.
                if(!object.Equals(null, instance)) instance.Start(isForced);
            }
        }

        public static void Stop()
        {
            if (object.Equals(null, instance)) return;

            // A listener already in 未连接 is neither stopped nor discarded.
            if (E_MESSAGE_CONNECT_STATE.未连接 == instance.Status) return;
            // Status is set before Stop so that GetStatus reports 未连接 at once. Clearing the field
            // makes the next getInstance build a fresh listener.
            instance.Status = E_MESSAGE_CONNECT_STATE.未连接;
            instance.Stop();
            instance = null;
        }

        public static E_MESSAGE_CONNECT_STATE GetStatus()
        {
            if (object.Equals(null, instance)) return E_MESSAGE_CONNECT_STATE.未连接;
            return instance.Status;
        }

        public static void HandleMessage(object message)
        {
            // Trims the message first, so whitespace-only text is ignored.
            string msg = message.ToString().Trim();
            if (string.IsNullOrEmpty(msg)) return;

            // Branches are tested in order and the first match wins. The first two need the marker
            // at the start; the rest only need it somewhere in the text. Replace strips every
            // occurrence of the marker, e.g. "GETORDER:123" passes "123" to UploadOrder.
            if (msg.StartsWith("GETORDER:")) WeiXinOrderHandler.Instance.UploadOrder(msg.Replace("GETORDER:", ""));
            else if (msg.StartsWith("ADDJIESUAN:"))
            {
                Log.WriteLog("收到秒付记录：" + msg);
                WeiXinOrderHandler.Instance.AddJieSuan(msg.Replace("ADDJIESUAN:", ""));
                WeiXinOrderHandler.Instance.QueryHasPayOrder();
            }
            else if (msg.Contains("waimai"))
            {
                // Any message containing "waimai" anywhere lands here, ahead of every later marker
                // check.
                new WaiMaiOrderHandler().handleOrderData(msg);
            }
            else if (msg.Contains("GETRESERVE:"))
            {
                WeiXinOrderHandler.AddWeiXinPreordainOrder(msg.Replace("GETRESERVE:", ""));
                WeiXinOrderHandler.QueryWeiXinPreordainOrder();
            }
            else if (msg.Contains("WxDishReserve:"))
            {
                WeiXinOrderHandler.AddWeiXinPreorderDish(msg.Replace("WxDishReserve:", ""));
                WeiXinOrderHandler.QueryWeiXinPreorderDish();
            }
            else if (msg.Contains("Flow:"))
            {
                // sendFlow receives the whole message and strips the marker itself.
                sendFlow(msg);
            }
            else if (msg.Contains("KouBei:"))
            {
                new KouBeiOrderHandler().HandleOrderDataFromMq(msg.Replace("KouBei:", ""));
            }
            else if (msg.Contains("KouBei_AfterPay:"))
            {
                WebOrderHandler.handleOrderDataFromMq(msg.Replace("KouBei_AfterPay:", ""));
            }
            else if (msg.Contains("KouBei_PayNotify:"))
            {
                KouBeiAfterPayHandler.Instance.QueryHasPayKouBeiOrder();
            }
            else if (msg.Contains("KouBei_UpdateAppAuthToken:"))
            {
                Common.setLocalParams("KouBeiToken", msg.Replace("KouBei_UpdateAppAuthToken:", ""));
            }
            else if (msg.Contains("MemberPrint:"))
            {
                PrintMethod pm = new PrintMethod();
                pm.generateTongZhiDanForMember(msg.Replace("MemberPrint:", ""));
                pm.printIt();
            }
            else if (msg.Contains("FeiMa:"))
            {
                new FeiMaOrderHandler().HandleOrderDataFromMq(msg.Replace("FeiMa:", ""));
            }
            else if (msg.Contains("FeiMaRefund:"))
            {
                new FeiMaOrderHandler().HandleRefundOrderDataFromMq(msg.Replace("FeiMaRefund:", ""));
            }
            else if (msg.Contains("PreOrderChanaged:"))
            {
                PreorderDataHandler.GetData(E_PREORDER_MANNER.推送);
            } //收到商家微信预约单变动
            else if (msg.Contains("ShangYouNewWaiMai:"))
            {
                //收到商友新订单
                ThirdOrderFactory.GetInstance(E_THIRD_DEVELOPER.商有).GetAndHandleOrderData(E_GET_ORDER_MANNER.推送);
            }
            else if (msg.Contains("TorraTiaOrder:"))
            {
                //收到贤合庄新订单
                ThirdOrderFactory.GetInstance(E_THIRD_DEVELOPER.calvavex).GetAndHandleOrderData(E_GET_ORDER_MANNER.推送);
            }
            else if (msg.Contains("ZaiHuiNewOrder:"))
            {
                //收到再惠新订单
                ThirdOrderFactory.GetInstance(E_THIRD_DEVELOPER.再惠).GetAndHandleOrderData(E_GET_ORDER_MANNER.推送);
            }
            else if (msg.Contains("ZaiHuiPay:"))
            {
                //再惠支付回调
                (ThirdOrderFactory.GetInstance(E_THIRD_DEVELOPER.再惠) as ZaiHuiOrderHandler).GetAndHandlePayData(E_GET_ORDER_MANNER.推送);
            }
            else WebOrderHandler.handleOrderDataFromMq(msg);
        }

        /// <summary>
        /// Each setBlockNotifyEvent call adds a handler and none are removed; onBlockNotify runs
        /// all of them.
        /// </summary>
        static event ConnectionBlockHandler blockEvent;
        public static void setBlockNotifyEvent(ConnectionBlockHandler handler)
        {
            blockEvent += handler;
        }
        public static void onBlockNotify()
        {
            if (!object.Equals(null, blockEvent)) blockEvent.Invoke();
        }
        private static void sendFlow(string received)
        {
            try
            {
                // The payload after "Flow:" is a SendContent envelope whose content field holds an
                // InvokeObj as JSON.
                SendContent sc = Common.ToObject<SendContent>(received.Replace("Flow:", ""));
                InvokeObj method = InvokeObj.ToObj(sc.content);
                string result = method.InvokeMethod();
                
                // Only content is replaced, so clientConnectionID, storeID, type and tradeCode go
                // back unchanged with the result.
                sc.content = result;
                getInstance().Send("Flow:" + Common.ToJsonString(sc));
            }
            catch (Exception e)
            {
                // Parse or send failures are logged here and no reply goes out. Failures inside
                // InvokeMethod instead produce an empty result, which is still sent.
                Log.WriteLog("Message sendFlow():\r\n" + e.ToString());
            }
        }

    }

    /// <summary>
    /// 流程接口执行
    /// </summary>
    public class InvokeObj
    {
        /// <summary>
        /// Name of a public method on the target class. An empty name makes InvokeMethod return ""
        /// without any reflection.
        /// </summary>
        public string methodName { get; set; }
        /// <summary>
        /// Arguments are passed in list order. After JSON deserialization they must fit the
        /// method's parameter types, or Invoke throws and "" is returned.
        /// </summary>
        public List<object> sendParams;
        /// <summary>
        /// Only 0 selects a target class; any other value leaves the class name empty, the lookup
        /// fails, and "" is returned.
        /// </summary>
        public int invokeType = 0;//0-流程的方法
        public InvokeObj()
        {
            sendParams = new List<object>();
        }
        public void AddParam(object param)
        {
            sendParams.Add(param);
        }
        public void RemoveParam(object param)
        {
            sendParams.Remove(param);
        }
        public void ClearParams()
        {
            sendParams.Clear();
        }
        public string ToJSON()
        {
            return Common.ToJsonString(this);
        }
        public static InvokeObj ToObj(string json)
        {
            return Common.ToObject<InvokeObj>(json);
        }
        /// <summary>
        /// 反射调用方法
        /// </summary>
        /// <returns></returns>
        public string InvokeMethod()
        {
            if (string.IsNullOrEmpty(methodName)) return "";
            try
            {
                string appointedClass = "";
                if (invokeType == 0) appointedClass = "AlsaTec.Interface.FlowInterface";

                // Looks up the class ignoring case, without throwing when it is not found. A
                // missing type then fails at GetMethod and ends in the catch.
                Type t = Type.GetType(appointedClass, false, true);
                MethodInfo md = t.GetMethod(methodName);
                // Methods run on the FlowInterface singleton, not on a new object.
                Interface.FlowInterface fi = Interface.FlowInterface.Instance;
                object result = "";
                // With no parameters, null is passed, which Invoke accepts for parameterless
                // methods.
                if(sendParams.Count>0) result = md.Invoke(fi, sendParams.ToArray());
                else result = md.Invoke(fi, null);
                // A null return value makes ToString throw, which the catch turns into "".
                return result.ToString();
            }
            catch (Exception e) { Log.WriteLog("InvokeObj InvokeMethod():\r\n" + e.ToString()); return ""; }

        }
    }


}
