/*
 * Keeps outgoing HTTP calls in a RequestQueue database table and replays the ones not yet
 * successful, so a call survives failures and restarts. AddRequestToQueue inserts one row per
 * call, tagged in BAK1 with this machine's serial number. CallInterface reads this machine's
 * unsuccessful rows and skips those whose back-off has not run out. It sends the rest through
 * CallMethod and writes back either success with the reply, or the error with a higher error
 * count. CallInterfaceAsync runs the same pass on the thread pool. Building an instance first
 * deletes successful rows older than seven days.
 */
using System;
using System.Linq;
using System.Data;

namespace AlsaTec
{
    /// <summary>
    /// 请求队列
    /// </summary>
    public class RequestQueue
    {
        /// <summary>
        /// 单例
        /// </summary>
        private static RequestQueue _instance;
        /// <summary>
        /// The instance is created on the first read of this property and reused afterwards.
        /// </summary>
        public static RequestQueue GetInstance
        {
            get
            {
                if (_instance == null)
                    _instance = new RequestQueue();
                return _instance;
            }
        }

        /// <summary>
        /// True while a pass runs, so an overlapping CallInterface call returns at once; the
        /// finally block clears it.
        /// </summary>
        private bool isHandling = false;
        /// <summary>
        /// 构造函数(初始化队列-清除队列中已推送过的已成功的信息)
        /// </summary>
        public RequestQueue()
        {
            //程序打开时清空队列
            ClearQueue();
        }

        /// <summary>
        /// 将数据添加到队列
        /// </summary>
        /// <param name="interfaceAddress">接口地址</param>
        /// <param name="interfaceType">接口类型(POST,GET,PUT,DELETE)</param>
        /// <param name="paramString">该接口所需参数</param>
        public void AddRequestToQueue(string interfaceAddress, string interfaceType,string contentType, string paramString)
        {
            try
            {
                var uid = Guid.NewGuid().ToString("N");
                var addUser = Common.getCurrentUserID();
                var storeID = Common.getStoreID();
                var groupID = Common.getGroupID();
                // AddTime uses a sortable text format, so ClearQueue can compare times as strings.
                var addTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                contentType = (contentType != null && !contentType.Equals("")) ? contentType : "";
                // Every text value goes through EscapeSql. StoreID and GroupID are written
                // unquoted as numbers. BAK1 stores the local serial number, which CallInterface
                // later matches so each machine replays only its own rows.
                var sql = $"insert into RequestQueue (UID,AddUser,AddTime,StoreID,GroupID,InterfaceAddress,InterfaceType,ContentType,Params,BAK1) values('{uid}','{EscapeSql(addUser)}','{addTime}',{storeID},{groupID},'{EscapeSql(interfaceAddress)}','{EscapeSql(interfaceType)}','{EscapeSql(contentType)}','{EscapeSql(paramString)}','{EscapeSql(Settings.GetLocalSetting<string>("SerialNum",""))}')";
                DataManager.Instance.ExecuteNonQuery(sql);
            }
            catch (Exception ex)
            {
                // The call is logged with all its inputs and nothing is queued, so this request is
                // not replayed later.
                Log.WriteLog("RequestQueue AddRequestToQueue():"+ex.ToString() + "\r\ninterfaceAddress:" + interfaceAddress + ",interfaceType:" + interfaceType + ",contentType:" + contentType+ ",paramString:" + paramString);                
            }
        }

        /// <summary>
        /// 执行队列任务(异步)
        /// </summary>
        public void CallInterfaceAsync()
        {
            // Runs one pass on a thread pool thread; the isHandling check still applies there.
            System.Threading.ThreadPool.QueueUserWorkItem(o=> CallInterface());
        }

        /// <summary>
        /// 执行队列任务
        /// 10分钟后再继续发送
        /// 把未发送成功的数据读出，再次发送，每失败一次间隔增加10分钟
        /// </summary>
        public void CallInterface()
        {
            // The flag is checked and then set as two separate steps.
            if (isHandling) return;
            isHandling = true;
            try
            {
                try
                {
                    int sendMinute = 10; //每10分钟重新发送一次
                    DateTime dtNow = DateTime.Now;
                    //查询数据
                    string sql = "select * from RequestQueue where IsSuccess = 0 AND IFNULL(BAK1,'') = '"+ EscapeSql(Settings.GetLocalSetting<string>("SerialNum", ""))+ "'";
                    // Only rows with IsSuccess = 0 whose BAK1 matches the current serial number
                    // are read; a missing BAK1 counts as an empty string.
                    DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
                    // Returning here still runs the outer finally, so isHandling is cleared.
                    if (object.Equals(null, dt)) return;
                    for (short i = 0; i < dt.Rows.Count;i++)
                    {
                        try
                        {
                            DataRow dr = dt.Rows[i];
                            string interfaceUID = dr["UID"].ToString();

                            // The back-off is measured from the last attempt, or from AddTime when
                            // the row was never sent.
                            DateTime lastCallTime = (!object.Equals(dr["LastCallTime"], null) && !object.Equals(dr["LastCallTime"], DBNull.Value) && !string.IsNullOrWhiteSpace(dr["LastCallTime"].ToString())) ? ((DateTime)dr["LastCallTime"]) : ((DateTime)dr["AddTime"]);

                            int errorCount = int.Parse((dr["ErrorCount"] == null? "0" : dr["ErrorCount"].ToString()));
                            // Example: errorCount 3 gives 30 minutes, so a row last tried at 09:00
                            // is skipped until after 09:30. errorCount 0 gives 0, so a new row is
                            // sent on the first pass.
                            int interval = errorCount * sendMinute;
                            //当没有发送成功并且超过上一次次发送时间10分钟再发送
                            if (lastCallTime.AddMinutes(interval).CompareTo(dtNow) > 0) continue;
                            // The outcome of this call decides which of the two updates below is
                            // written.
                            ResponsedResult callResult = CallMethod(dr);
                            string sqlResult;
                            if (callResult.result)
                            {
                                // On success the row is marked called and successful and stores
                                // the reply, which takes it out of later passes.
                                sqlResult = $"update RequestQueue set IsCalled={1},IsSuccess={1},LastCallTime='{dtNow.ToString("yyyy-MM-ddTHH:mm:ss")}',ReturnValue='{EscapeSql(callResult.value)}' where UID='{EscapeSql(interfaceUID)}'";
                            }
                            else
                            {
                                // On failure the error text is saved and ErrorCount rises by one,
                                // which adds 10 minutes to the next wait.
                                sqlResult = $"update RequestQueue set IsCalled={1},IsSuccess={0},LastCallTime='{dtNow.ToString("yyyy-MM-ddTHH:mm:ss")}',ErrorInfo='{EscapeSql(callResult.errorInfo)}',ErrorCount={errorCount + 1} where UID='{EscapeSql(interfaceUID)}'";
                            }
                            //更新数据
                            DataManager.Instance.ExecuteNonQuery(sqlResult);
                        }
                        catch (Exception ex)
                        {

                            // A failure on one row is logged and the loop goes on to the next row.
                            Log.WriteLog("RequestQueue CallInterface():" + ex.ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog("RequestQueue CallInterface():" + ex.ToString());
                }
            }
            finally
            {
                isHandling = false;
            }
        }



        /// <summary>
        /// 清除队列中已推送过的已成功的信息
        /// (保留7天的数据,那么把更早的数据都删除掉)
        /// </summary>
        private void ClearQueue()
        {
            // Only successful rows older than seven days are deleted; failed rows are kept however
            // old they are.
            DataManager.Instance.ExecuteNonQuery("DELETE FROM RequestQueue WHERE IsSuccess = 1 AND AddTime < '" + DateTime.Now.AddDays(-7).ToString("yyyy-MM-ddTHH:mm:ss")+"'");
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(object value)
        {
            string text = Convert.ToString(value);
            // Each single quote is doubled, e.g. O'Neil becomes O''Neil, so the value stays inside
            // its quoted SQL literal.
            return text == null ? null : text.Replace("'", "''");
        }

        /// <summary>
        /// 调用方法，根据传进来的参数和方法类型调不同的web接口中的方法
        /// </summary>
        /// <param name="interfaceRow">接口信息</param>
        /// <returns>执行结果值</returns>
        private ResponsedResult CallMethod(DataRow interfaceRow)
        {
            string interfaceUID = interfaceRow["UID"].ToString();
            string interfaceAddress = interfaceRow["InterfaceAddress"] == null ? "" : interfaceRow["InterfaceAddress"].ToString();
            //表示接口类型，POST,GET,DELETE,PUT
            string interfaceType = interfaceRow["InterfaceType"] == null ? "" : interfaceRow["InterfaceType"].ToString().ToUpper();
            //此接口所需参数
            string paramString = interfaceRow["Params"] == null ? "" : interfaceRow["Params"].ToString();
            //表示发送模式，一般为application/x-www-form-urlencoded
            string contentType = interfaceRow["ContentType"] == null ? "application/x-www-form-urlencoded" : interfaceRow["ContentType"].ToString();

            // A proxy is used only when the address contains one fixed domain string, compared in
            // lower case.
            bool isUseProxy = !string.IsNullOrWhiteSpace(interfaceAddress) && interfaceAddress.ToLower().Contains("dalvedex.com");

            // Only POST sends both the parameters and the content type. GET does not send the
            // parameters. PUT sends the parameters with neither proxy nor content type, and DELETE
            // sends only the address.
            switch (interfaceType)
            {
                case "POST":
                    return Common.PostHttp(interfaceAddress, paramString, isUseProxy, "", contentType);
                case "GET":
                    return Common.GetHttp(interfaceAddress, isUseProxy, "");
                case "PUT":
                    return Common.PutHttp(interfaceAddress, paramString);
                case "DELETE":
                    return Common.DeleteHttp(interfaceAddress, "");
                default:
                     // An unknown type is not sent; the result carries only errorInfo, so its
                     // result flag keeps its default of false and CallInterface records a failure.
                     ResponsedResult result = new ResponsedResult() { errorInfo= "未找到对应的HTTP协议方法类型：---"+ interfaceType+"UID----"+ interfaceUID };
                    return result;
            }                
        }

    }
    
    
}
