/*
 * Keeps one ActiveMQ queue consumer alive per group and store and hands each received text message
 * to MessageListenerFactory.HandleMessage on the thread pool. Instance returns the shared
 * listener, or replaces it when the ids change. Start and LoginStart call StartIt, which opens the
 * connection, subscribes to the group queue filtered by store id, and calls itself again with
 * growing delays after a failure. The connection error and interruption handlers also call
 * StartIt, unless Stop has set Stoped, so Stoped is the flag that ends the reconnect cycle.
 */
using System;
using Apache.NMS;
using Apache.NMS.ActiveMQ;
using Apache.NMS.ActiveMQ.Commands;
using System.Threading;

namespace AlsaTec
{
    public class ActiveMQListener : I_Message_Listener
    {
        public E_MESSAGE_LISTENER_TYPE ListenerType { get; set; }
        private int GroupID;
        private int StoreID;
        private IMessageConsumer consumer;
        private IConnectionFactory factory;
        private IConnection connection;

        private static ActiveMQListener _Instance;

        private bool isLogin;

        /// <summary>
        /// Returns the shared listener. A call with a different group or store id stops the current
        /// listener and creates a new one without starting it, so at most one connection is kept
        /// through this accessor.
        /// </summary>
        public static ActiveMQListener Instance(int groupID, int storeID)
        {
            if (Object.Equals(_Instance, null))
            {
                _Instance = new ActiveMQListener(groupID, storeID);
                return _Instance;
            }
            if (_Instance.GroupID == groupID && _Instance.StoreID == storeID) return _Instance;
            _Instance.Stop();
            _Instance = new ActiveMQListener(groupID, storeID);
            return _Instance;
        }

        /// <summary>
        /// Set by Stop. Each reconnect path checks it before calling StartIt again.
        /// </summary>
        private bool Stoped = false;

        private int errorCount = 0;

        /// <summary>
        /// True while StartIt runs, including its retry sleeps. A Start or LoginStart call made in
        /// that window only records isLogin and returns.
        /// </summary>
        private bool isStarting = false;

        public ActiveMQListener(int groupID, int storeID)
        {
            this.GroupID = groupID;
            this.StoreID = storeID;

            ListenerType = E_MESSAGE_LISTENER_TYPE.ActiveMq;
        }

        private string GetListenQueue()
        {
            return "GroupListen" + this.GroupID.ToString();
        }

        private string GetActiveMQServerAddr()
        {
            return "failover:(tcp://mq.server.example:61616/?wireFormat.maxInactivityDuration=30000&maxReconnectDelay=30000)";
        }

        public void Start(bool isForced)
        {
            // Resetting the count makes the next retry delay start again at 10 seconds.
            errorCount = 0;
            if (isStarting)
            {
                isLogin = false;
                return;
            }
            StartIt(false);
        }
        public void LoginStart()
        {
            errorCount = 0;
            if (isStarting)
            {
                isLogin = true;
                return;
            }
            StartIt(true);
        }

        protected void StartIt(bool isLogin)
        {
            isStarting = true;
            this.isLogin = isLogin;
            Stoped = false;
            Status = E_MESSAGE_CONNECT_STATE.连接中;
            try
            {
                // Counted before connecting, so the catch block sees 1 on the first failure; it is
                // reset to 0 once the consumer is attached.
                errorCount++;
                
                factory = new ConnectionFactory(GetActiveMQServerAddr());
                connection = factory.CreateConnection("MQ_USERNAME", "MQ_PASSWORD");               

                connection.ConnectionInterruptedListener += connection_ConnectionInterruptedListener;
                connection.ConnectionResumedListener += connection_ConnectionResumedListener;
                connection.ExceptionListener += new ExceptionListener(connection_ExceptionListener);
                connection.ClientId = StoreID.ToString();
                connection.Start();

                ISession session = connection.CreateSession();
                // Reads the group's queue with a selector on the store id, so store 12 receives
                // only messages whose filter property equals '12'.
                consumer = session.CreateConsumer(new ActiveMQQueue(GetListenQueue()), "filter='" + StoreID.ToString() + "'");
                
                consumer.Listener += consumer_Listener;

                Status = E_MESSAGE_CONNECT_STATE.已连接;
                errorCount = 0;
            }
            catch (Exception ex)
            {
                System.Diagnostics.EventLog.WriteEntry("AlsaTec", "启动服务出错（第"+errorCount+"次）:\r\n" + ex.Message + "\r\n" + ex.StackTrace, System.Diagnostics.EventLogEntryType.Error);
                if (!Stoped)
                {
                    try
                    {
                        // The delay grows by 10 seconds per consecutive failure (the third failure
                        // waits 30 s) up to 59 failures, then stays at 10 minutes.
                        if (errorCount < 60)
                            Thread.Sleep(errorCount * 10000);
                        else
                            Thread.Sleep(600000);
                        connection.Close();
                    }
                    finally
                    {
                        // Runs in finally so a retry happens even if Close throws. Stoped is
                        // checked again after the sleep, so a Stop during the wait ends the cycle.
                        if (!Stoped)
                            StartIt(false);
                    }
                }
            }
            isStarting = false;
        }
        
        public void Stop()
        {
            // Stoped is set before Close so that handlers fired while closing see it and do not
            // reconnect. Repeated calls return at once, and Dispose errors are swallowed.
            if (Stoped) return;
            Stoped = true;
            try
            {
                if (!Object.Equals(null, connection))
                    connection.Close();
            }
            finally
            {
                try
                {
                    if (!Object.Equals(null, connection))
                        connection.Dispose();
                }
                catch
                { }
            }
            Status = E_MESSAGE_CONNECT_STATE.未连接;
        }

        private E_MESSAGE_CONNECT_STATE mStatus = E_MESSAGE_CONNECT_STATE.未连接;
        public E_MESSAGE_CONNECT_STATE Status
        {
            get
            {
                return mStatus;
            }
            set
            {
                if (mStatus != value)
                {
                    mStatus = value;
                }
            }
        }


        /// <summary>
        /// Marks the error, waits 6 s, closes, and waits another 6 s before reconnecting. The
        /// restart sits in finally so it still runs if Close throws.
        /// </summary>
        void connection_ExceptionListener(Exception exception)
        {
            try
            {
                Status = E_MESSAGE_CONNECT_STATE.连接错误;
                Log.WriteLog("ActiveMQListener connection_ExceptionListener():\r\n餐饮门店服务检测到一次错误");
                Thread.Sleep(6000);
                if (connection != null)
                    connection.Close();
                Thread.Sleep(6000);
            }
            finally
            {
                if (!Stoped)
                    StartIt(false);
            }
        }

        private static void connection_ConnectionResumedListener()
        {
        }

        /// <summary>
        /// Reconnects at once with no pause. StartIt's own delays apply only if that attempt fails.
        /// </summary>
        private void connection_ConnectionInterruptedListener()
        {
            try
            {
                Status = E_MESSAGE_CONNECT_STATE.连接错误;
                Log.WriteLog("ActiveMQListener connection_ConnectionInterruptedListener():\r\n餐饮门店服务检测到一次错误");
            }
            finally
            {
                if (!Stoped)
                    StartIt(false);
            }
        }

        /// <summary>
        /// Drops any message that is not text. The trimmed text is queued to the thread pool so
        /// handling does not run on the consumer's delivery thread. Exceptions are logged without
        /// detail.
        /// </summary>
        static void consumer_Listener(IMessage message)
        {
            try
            {
                ITextMessage textMessage = message as ITextMessage;

                if (Object.Equals(null, textMessage)) return;
                string messageString = textMessage.Text.Trim();
                ThreadPool.QueueUserWorkItem(MessageListenerFactory.HandleMessage, messageString);
            }
            catch (Exception)
            {
                Log.WriteLog("ActiveMQListener consumer_Listener()");
            }
        }

        public void Send(string data)
        {
            
        }


    }
}
