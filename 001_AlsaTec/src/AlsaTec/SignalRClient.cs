/*
 * Wraps a SignalR persistent Connection to a push server for one store and type and passes its
 * connect, disconnect, reconnect and message events on as this class's own events. ConnectAsync
 * builds the connection on first use, or rebuilds it when the forced flag changes, then blocks up
 * to 20 seconds for Start. When the state turns Disconnected and Stop was not the cause, Reconnect
 * waits with a growing delay, cut short when the network comes back, and then queues a new
 * ConnectAsync. A 60-second timer sends "BEATHEART" while connected. An incoming "BEATHEART"
 * refreshes _HeartTime, and five minutes without one stops the connection, which leads back into
 * the reconnect path. lockObj serializes connecting and sending.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Client;
using System.Windows.Forms;
using System.Threading;
using System.Timers;

namespace AlsaTec
{
    /// <summary>
    /// 消息推送客户端类
    /// </summary>
    public class SignalRClient
    {
        private readonly string _url;

        /// <summary>
        /// Query string without the IsForce part, e.g. storeID 12 and type "A" give
        /// "StoreID=12&amp;Type=A"; BuildConnection then appends "&amp;IsForce=0" or
        /// "&amp;IsForce=1".
        /// </summary>
        private string _param;
        int _storeID;
        string _type;

        /// <summary>
        /// Heartbeat timer with a 60-second period. It is started on the first successful connect
        /// and stopped by Stop.
        /// </summary>
        System.Timers.Timer _tmrHeart;
        /// <summary>
        /// Time of the last connect or the last heartbeat received; the timer compares it with the
        /// five-minute limit.
        /// </summary>
        DateTime _HeartTime;

        /// <summary>
        /// 长连接
        /// </summary>
        private Connection _connection { get; set; }
        /// <summary>
        /// 同步锁
        /// </summary>
        readonly object lockObj = new object();
        /// <summary>
        /// Guards only the _isInTimer check-and-set, so the timer has its own lock and never waits
        /// on lockObj.
        /// </summary>
        readonly object lockTimerObj = new object();

        /// <summary>
        /// 是否停止自动重连操作(传递给服务端)
        /// </summary>
        bool _connectStop = false;

        /// <summary>
        /// 自动重连计数
        /// </summary>
        int _errorCount = 0;

        /// <summary>
        /// 判断当前是否正在计时中
        /// </summary>
        bool _isInTimer = false;
        /// <summary>
        /// 重连时判断是否允许重连
        /// </summary>
        bool _existNetWorkOrigin = false;

        #region 构造
        /// <summary>
        /// Every instance subscribes the static handler to the process-wide UnobservedTaskException
        /// event again. The timer is created here but not started.
        /// </summary>
        public SignalRClient(int storeID, string type, string url,bool isMulty = false)
        {
            this._storeID = storeID;
            this._type = type;
            _url = url;
            // With isMulty the text "&Multi = 1" is appended exactly as written.
            _param = "StoreID=" + _storeID.ToString() + "&Type=" + _type + ((isMulty == true) ? "&Multi = 1" : "");
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
            _tmrHeart = new System.Timers.Timer(60000);
            _tmrHeart.Elapsed += _tmrHeart_Elapsed;
        }
        #endregion

        #region 自定义事件
        /// <summary>
        /// 委托
        /// </summary>
        /// <param name="sender">SignalRClient 实例</param>
        public delegate void ConnectionEventHandler(object sender);

        // 委托类型 包含带书对象和字符串对象
        public delegate void ReceivedEventHandler(object sender, string message);

        /// <summary>
        /// 连接成功时
        /// </summary> 
        public event ConnectionEventHandler ConnectSuccessEvent;

        /// <summary>
        ///  断开连接时
        /// </summary>
        public event ConnectionEventHandler DisconnectEvent;

        /// <summary>
        /// 重连准备时
        /// </summary>
        public event ConnectionEventHandler ReconnectingEvent;

        /// <summary>
        /// 重连成功时
        /// </summary>
        public event ConnectionEventHandler ReconnectedEvent;

        /// <summary>
        /// 收到消息时
        /// </summary>
        public event ReceivedEventHandler ReceivedEvent;
        #endregion

        #region 自定义方法
        #region 心跳计时
        void _tmrHeart_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed can fire on a new thread before the previous tick ends; a tick that finds
            // _isInTimer set returns without doing anything.
            lock (lockTimerObj)
            {
                if (_isInTimer) return;
                _isInTimer = true;
            }
            try
            {
                //心跳包发送每60秒发送一次(连接时增加),轮询5次以上没回复,再重启     5分钟未收到消息,就重启连接
                if (object.Equals(null, _connection)) return;
                // Heartbeats are sent only while connected.
                if (_connection.State != ConnectionState.Connected) return;
                // Example: if the last heartbeat came at 10:00, a tick at 10:05:30 finds it more
                // than five minutes old and stops the connection.
                if (!object.Equals(null, _HeartTime) && DateTime.Now.CompareTo(((DateTime)_HeartTime).AddMinutes(5))>0)
                {
                    Log.WriteLog("5分钟以上未收到心跳包回复，重启连接");
                    // The Connection is stopped directly, not through this.Stop, so _connectStop
                    // stays false and the Disconnected state change starts Reconnect.
                    this._connection.Stop();
                    return;
                }
                this._connection.Send("BEATHEART");
            }
            catch (Exception ex)
            {

                Log.WriteLog("SignalRClient _tmrHeart_Elapsed:\r\n" + ex.ToString());
            }
            finally
            {
                // Cleared in finally, so early returns and exceptions also allow the next tick to
                // run.
                _isInTimer = false;
            }
        }
        #endregion

        /// <summary>
        /// Resetting _HeartTime gives a new connection a full five minutes. Setting
        /// _existNetWorkOrigin means JudgeNetState ends a later wait early only after it has first
        /// seen the network go down.
        /// </summary>
        protected void OnConnectSuccess()
        {
            if (!object.Equals(null, ConnectSuccessEvent))
            {
                ConnectSuccessEvent(this);
            }
            if (!_tmrHeart.Enabled) _tmrHeart.Start();
            _HeartTime = DateTime.Now;
            _existNetWorkOrigin = true;
        }

        protected void OnDisconnect()
        {
            if (!object.Equals(null, DisconnectEvent))
            {
                DisconnectEvent(this);
            }
        }

        protected void OnReconnecting()
        {
            if (!object.Equals(null, ReconnectingEvent))
            {
                ReconnectingEvent(this);
            }
        }

        protected void OnReconnected()
        {
            if (!object.Equals(null, ReconnectedEvent))
            {
                ReconnectedEvent(this);
            }
        }

        protected void OnReceived(string message)
        {
            // Heartbeat replies are used up here and never reach ReceivedEvent.
            if (object.Equals(message, "BEATHEART"))
            {
                _HeartTime = DateTime.Now;
                return;
            }
            if (!object.Equals(null, ReceivedEvent))
            {
                ReceivedEvent(this, message);
            }
        }
        #endregion 

        #region 捕获线程异常
        /// <summary>
        /// Logs each inner exception of a task fault that nobody observed, then marks the fault
        /// observed.
        /// </summary>
        private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            foreach (Exception ex in e.Exception.InnerExceptions)
            {
                Log.WriteLog(string.Format("SignalRClient TaskScheduler_UnobservedTaskException():{0}异常类型：{1}{2}来自：{3}{4}异常内容：{5}", Environment.NewLine, ex.GetType(), Environment.NewLine, ex.Source, Environment.NewLine, ex.Message));
            }
            e.SetObserved();
        }
        #endregion

        #region 连接相关

        #region 异步连接
        public void ConnectAsync()
        {
            ConnectAsync(false);
        }
        /// <summary>
        /// 尝试异步连接长连接
        /// </summary>
        public void ConnectAsync(bool isForced)
        {
            // With an empty URL or parameter string nothing is done.
            if (string.IsNullOrEmpty(_url.Trim()) || string.IsNullOrEmpty(_param.Trim())) return;
            lock (lockObj)
            {
                try
                {
                    Task connection;
                    if (object.Equals(null, _connection))
                    {
                        BuildConnection(isForced);
                    }
                    else
                    {
                        // The forced mode is read back from the existing query string. On a
                        // mismatch the connection is stopped and rebuilt; Stop sets _connectStop,
                        // and BuildConnection clears it again.
                        bool curIsForce = _connection.QueryString.Contains("IsForce=1");
                        if (curIsForce != isForced)
                        {
                            Stop();
                            BuildConnection(isForced);
                        }
                    }

                    // Start runs only from Disconnected; a connection that is connecting or
                    // connected is left alone.
                    if (_connection.State != ConnectionState.Disconnected) return;
                    connection = _connection.Start();
                    // Blocks the calling thread, under lockObj, for up to 20 seconds. After a
                    // timeout the method returns while Start goes on in the background. Start
                    // failures come out as AggregateException and are dropped without a log entry.
                    connection.Wait(20000);
                }
                catch (AggregateException) { }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    Log.WriteLog("SignalRClient ConnectAsync():\r\n" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// 创建一个连接
        /// </summary>
        /// <param name="isForced">true:强制链接,打印机数据只能推送给此链接;false:普通连接,打印机数据会被推送给普通链接和强制链接</param>
        private void BuildConnection(bool isForced)
        {
            _connectStop = false;
            // Clearing _connectStop lets later disconnects trigger automatic reconnects again.
            _connection = new Connection(_url, _param + "&IsForce=" + (isForced ? 1 : 0).ToString());

            // The handlers are attached to each new Connection object.
            _connection.Closed += Connection_Closed;
            _connection.Received += Connection_Received;
            _connection.Reconnecting += Connection_Reconnecting;
            _connection.Reconnected += Connection_Reconnected;
            _connection.StateChanged += Connection_StateChanged;
            _connection.Error += Connection_Error;
        }
        #endregion

        #region 发送消息
        public void Send(string data)
        {
            lock (lockObj)
            {
                try
                {
                    // When not connected, the data is dropped without notice. The 20-second wait
                    // holds lockObj, so a slow send delays ConnectAsync.
                    if (!object.Equals(null, _connection) && _connection.State == ConnectionState.Connected)
                    {
                        Task connection = _connection.Send(data);
                        connection.Wait(20000);
                    }
                }
                catch (Exception ex)
                {

                    Log.WriteLog("SignalRClient send():\r\n" + ex.ToString());
                }
            }
        }
        #endregion

        #region 连接情形

        private void Connection_Error(Exception obj)
        {
            // 出现异常 就会调用 这个方法 
        }

        private void Connection_Reconnecting()
        {
            OnReconnecting();
        }


        private void Connection_Reconnected()
        {
            OnReconnected();
        }

        private void Connection_StateChanged(StateChange obj)
        {
            if (obj.NewState.Equals(ConnectionState.Connected))
            {
                // Resets the back-off, so the next loss of connection starts again at a 5-second
                // wait.
                _errorCount = 0;
                OnConnectSuccess();

                Log.WriteLog(_connection.ConnectionId);
            }
            else if (obj.NewState.Equals(ConnectionState.Disconnected))
            {
                OnDisconnect();
                // Reconnect runs on the thread that raised the state change and can block it for
                // up to five minutes.
                if (!_connectStop)
                {
                    Reconnect();
                }
            }
        }

        /// <summary>
        /// 尝试重连
        /// </summary>
        private void Reconnect()
        {
            if (!object.Equals(null, _connection))
            {
                // Any state other than Disconnected means a connection attempt is already under
                // way.
                if (_connection.State != ConnectionState.Disconnected) { return; }

                _errorCount++;
                int interval = 0;
                // The wait grows 5 seconds per failure: the 1st waits 5 s, the 10th 50 s, the 59th
                // 295 s, and from the 60th on it is capped at 300 s.
                if (_errorCount < 60) interval = _errorCount * 5000; else interval = 5 * 60 * 1000;
                DateTime cTime = DateTime.Now.AddMilliseconds(interval);
                // Checks the network every 5 seconds and leaves early when it changes from down to
                // up, so the real wait can run up to one sleep past the target.
                while (!(DateTime.Now.CompareTo(cTime) > 0))
                {
                    if (JudgeNetState()) break;
                    System.Threading.Thread.Sleep(5000);
                }
                // Queued to the thread pool so this state-change handler can return before the new
                // Start begins.
                ThreadPool.QueueUserWorkItem(o => ConnectAsync());
            }
        }

        /// <summary>
        /// Returns true only when the network moves from down to up. While the network stays up
        /// this returns false, so the full back-off runs.
        /// </summary>
        private bool JudgeNetState()
        {
            bool result = false;
            if (Common.LocalConnectionStatus())
            {
                if (!this._existNetWorkOrigin)
                {
                    _existNetWorkOrigin = true;
                    result = true;
                }
            }
            else _existNetWorkOrigin = false;
            return result;

        }

        private void Connection_Received(string obj)
        {
            OnReceived(obj);
        }

        private void Connection_Closed()
        {

        }
        #endregion

        #endregion

        #region 连接断开
        /// <summary>
        /// 断开连接
        /// </summary>
        public void Stop()
        {
            // The flag is set before disconnecting, so the resulting Disconnected state change
            // does not start Reconnect.
            _connectStop = true;
            _tmrHeart.Stop();
            Disconnect();
        }

        /// <summary>
        /// 跨线程停止连接改善(断开可能死锁的状况)
        /// </summary>
        public void Disconnect()
        {
            if (!object.Equals(null, _connection))
            {
                // Already disconnected: nothing to stop.
                if (_connection.State == ConnectionState.Disconnected) return;
                try
                {
                    CancellationTokenSource ts = new CancellationTokenSource();
                    // Connection.Stop, with a 10-second timeout, runs on a separate task. The
                    // caller waits on the token that this task cancels after Stop returns.
                    var xtask = Task.Factory.StartNew(() =>
                     {
                         try
                         {
                             this._connection.Stop(new TimeSpan(0, 0, 10));
                             ts.Cancel();
                         }
                         catch (Exception) { }
                     }).ContinueWith
                         (t =>
                         {
                             // Reading Exception marks a fault as observed, so it is not reported
                             // later as unobserved.
                             var aggregateException = t.Exception;
                         }, TaskContinuationOptions.OnlyOnFaulted);
                    // The wait ends when the token is cancelled (OperationCanceledException) or
                    // when the continuation finishes as canceled because the stop task did not
                    // fault (AggregateException). Both exceptions are caught below without
                    // logging.
                    xtask.Wait(ts.Token);
                }
                catch (AggregateException) { }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {

                    Log.WriteLog("SignalRClient Disconnect():\r\n" + ex.ToString());
                }
            }
        }
        #endregion
    }
}
