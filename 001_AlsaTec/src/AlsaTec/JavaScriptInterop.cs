/*
 * Lets scripts in the embedded browser pages run host-side operations. A page calls callInterface
 * with a method name and a JSON array of arguments, and the call is sent by reflection to the
 * public members here. Most of those members pass straight through to shared singletons such as
 * DataManager, FormExt, Common and UploadClass. Slow work such as listeners, uploads, printer
 * recovery and connection tests is queued to the thread pool. Results that a page must see are
 * sent back by loading a "javascript:" URL into a tab through LoadUrlSpecialType. loginSuccess
 * runs the main start-up sequence after a login is accepted, and logOut stops the mq timer, helper
 * processes, listener and call-number server that it started.
 */
using AlsaTec.Interface;
using Microsoft.AspNet.SignalR.Client.Transports;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Threading;
using System.Diagnostics;
using Newtonsoft.Json;
using AlsaTec.Model;
using System.ServiceModel;
using DotNetBrowser;

namespace AlsaTec
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public partial class JavaScriptInterop
    {
        //设置顶层窗口
        [System.Runtime.InteropServices.DllImport("USER32.DLL", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern bool SetForegroundWindow(IntPtr hWnd); 

        /// <summary>
        /// Group and store identifiers that logOut passes to stopActiveMQListen when it stops the
        /// message listener.
        /// </summary>
        protected int groupid;
        protected int storeid;
        private Dictionary<string, object> copiedList;


        /// <summary>
        /// Returns the shared static lock object, so callers can synchronise with any code that
        /// locks on it.
        /// </summary>
        public static object getLockedObject()
        {
            return lockObj;
        }

        /// <summary>
        /// Resolves methodName by reflection on this instance and invokes it with the arguments
        /// decoded from jsonData. For example, jsonData "[\"u1\",\"p\"]" calls login("u1","p").
        /// Invoke requires each decoded value to match the parameter type. A null or empty jsonData
        /// skips the call and returns null, so a method without parameters needs "[]". An unknown
        /// name leaves method null, and the next line then throws.
        /// </summary>
        public object callInterface(string methodName, string jsonData)
        {
            object ReturnValue = null;
            if (!String.IsNullOrEmpty(jsonData))
            {
                object[] myargs = Newtonsoft.Json.JsonConvert.DeserializeObject<object[]>(jsonData);
                var method = this.GetType().GetMethod(methodName);
                var parameInfos = method.GetParameters();
                var result = method.Invoke(this, myargs);
                // A void method yields a null result, so in practice ReturnValue ends up as
                // whatever Invoke returned.
                if (!method.ReturnType.Equals(typeof(void)) || !object.Equals(result, null))
                {
                    ReturnValue = result;
                }
            }
            return ReturnValue;
        }

        public void downloadPic()
        {
            DownloadPic frm = new DownloadPic();
            frm.ShowDialog();
        }

        //显示Toast消息框
        public void showMsg(dynamic msg)
        {
            FormExt.Instance.ShowToast(msg);
        }

        //显示错误消息框
        public void showErrorMsg(dynamic msg)
        {
            FormExt.Instance.ShowErrorMessage(msg);
        }

        public void showMessageBox(string msg, string title)
        {
            FormExt.Instance.ShowMessageBox(msg, title);
        }

        public int getHostType()
        {
            return 1;
        }

        public void setCurrentUser(dynamic userCookie)
        {
            Settings.CurrentUserCookie = userCookie;
        }

        public string getCurrentUser()
        {
            // Removes the cookie-name prefix so the page gets only the value, for example
            // "ElteLio_CurrentUser=abc" becomes "abc".
            return Settings.CurrentUserCookie.Replace("ElteLio_CurrentUser=", "");
        }

        //获取唯一ID
        public string getGuid()
        {
            // The "N" format gives 32 hex digits with no hyphens.
            return Guid.NewGuid().ToString("N");
        }

        #region 登录相关方法

        /// <summary>
        /// 检查用户名与密码的正确性
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public bool login(string userid, string pwd)
        {
            bool value = false;
            // Counts enabled SysGroupUser rows whose UserID matches and whose stored password
            // equals the encrypted, trimmed pwd. The comparison only succeeds if EncryptString
            // produces the same text that was stored. Single quotes in userid are doubled so the
            // SQL literal stays closed. A null pwd throws at Trim.
            object objCount = DataManager.Instance.executeScalar("SELECT Count(UID)  FROM SysGroupUser WHERE UserID = '" + (userid ?? "").Replace("'", "''") + "' AND Password = '" + RSAEncrypt.EncryptString(pwd.Trim()) + "' AND IsEnable = 1");
            // A null scalar or a count of 0 both leave the result false.
            if (objCount != null && int.Parse(objCount.ToString()) > 0)
                value = true;
            return value;
        }

        /// <summary>
        /// 登录成功更新界面上的显示，以及调用消息监听器
        /// </summary>
        /// <param name="jsonUser"></param>
        /// <param name="isOnLine"></param>
        public void loginSuccess(string jsonUser, bool isOnLine)
        {
            // Stores "0" for an online login and "1" for an offline one.
            Common.setLocalSettingsString("LoginMode", isOnLine ? "0" : "1");
            if (isOnLine)
            {
                //远程打印触发
                string value = Common.getSystemConfig("BindingWeiXinListener", "");
                // Starts the message listener only when runmode is not "2", useweixin is "1", and
                // BindingWeiXinListener is either empty or equal to this machine's SerialNum. A
                // bound serial number therefore limits the listener to that one terminal.
                if (!object.Equals(Settings.GetLocalSetting("runmode", ""), "2") && Settings.GetLocalSetting("useweixin", "0").Equals("1") && (string.IsNullOrEmpty(value) || object.Equals(value, Settings.GetLocalSetting("SerialNum", ""))))
                {
                    // The listener is started on the thread pool so it does not block the login
                    // flow. The mq timer is switched on right after it is queued.
                    ThreadPool.QueueUserWorkItem(o => startmqListenerWhenLogin());
                    FormExt.Instance.setMqTimer(true);
                }
                AsynchronousOP.getInstance.CheckNotice(true);
            }

            try
            {
                // When useFPKeXian has no stored value, its default is "1" only if usekexian and
                // kxAuto are both "1". For example, usekexian=1 and kxAuto=0 give a default of
                // "0", so the helper starts only if useFPKeXian was set to "1" explicitly.
                if (Common.getLocalSettings("useFPKeXian", (Settings.GetLocalSetting("usekexian", "0").Equals("1")) && (Settings.GetLocalSetting("kxAuto", "0").Equals("1")) ? "1" : "0").Equals("1"))
                {
                    string kxError;
                    Process kxProcess = Common.RunProcess(Application.StartupPath + "\\KX\\FastExt.exe", null, out kxError);
                    if (kxProcess != null)
                        Common.KXProcessName = kxProcess.ProcessName;
                }

                // The call-number helper is launched only when the electronic balance is enabled
                // and weightAuto is "3". A failure from either helper launch is logged, and login
                // carries on.
                if (object.Equals(Common.getLocalSettings("useelectronicbalance", "0"), "1") && object.Equals(Common.getLocalSettings("weightAuto", "0"), "3"))
                {
                    string callNumError;
                    Process callNumProcess = Common.RunProcess(Application.StartupPath + "\\CallNumber.exe", null, out callNumError);
                    if (callNumProcess != null)
                        Common.CallNumProcessName = callNumProcess.ProcessName;
                }

            }
            catch (Exception exc)
            {
                Log.WriteLog("JavaScriptInterop loginSuccess:KX" + exc.Message);
            }

            // hasResumePrinterData is set only after a successful resume, so a failed resume is
            // tried again at the next login.
            if (!Common.hasResumePrinterData)
                ThreadPool.QueueUserWorkItem(o => resumePrinterData());

            clearKeXian();
            unLockYingYe();
            setLoginInfoInterface(jsonUser);

            // If the call-number server fails to start, only an error is shown. The rest of
            // loginSuccess still runs, and the message tells the user to change the port and log
            // in again.
            try
            {
                CallNumServer.Start();
            }
            catch
            {
                showErrorMsg("开启叫号服务器失败，请检查端口号是否被占用，重新设置后，重新登录用户，可重新连接叫号服务器。");
            }

            //手机叫号通知微信
            try
            {
                // The flag is cleared first so that an old value does not stay behind when
                // usejiaohao is off or the HTTP request fails.
                Common.setLocalParams("IsEnableMobileCallNumber", "");
                if (Common.getLocalSettings("usejiaohao", "0").Equals("1"))
                {
                    string url = Instance.getServerUrl() + "/AjaxHandler.ashx?methodName=GetWeiXinStatus";
                    ResponsedResult rr = Common.GetHttp(url);
                    if (rr.result)
                    {
                        // The response body is decoded into a HandleResult, and its Data is stored
                        // as a string.
                        HandleResult responsedResult = JsonConvert.DeserializeObject<HandleResult>(rr.value.ToString());
                        Common.setLocalParams("IsEnableMobileCallNumber", responsedResult.Data.ToString());
                    }
                }
                // Runs whether or not usejiaohao is on, and its failures go to the same log entry
                // as the request above.
                AlsaTec.Interface.MobileCallNumberInterface.DeleteCallNumberData();
            }
            catch (Exception exc)
            {
                Log.WriteLog("loginSuccess 手机叫号,获取是否通知微信失败,失败原因:" + exc.ToString());
            }
            // The current group and store IDs are saved to local settings in Base64 form.
            Common.setLocalSettingsString("groupid", Common.encodeBase64(Common.getGroupID()));
            Common.setLocalSettingsString("storeid", Common.encodeBase64(Common.getStoreID()));

            // In runmode "2" with IfAutoLogout set to "1", CheckUsedManager is started with a
            // handler that triggers the page's automatic logout. logOutForTouchScreen stops it
            // under the same condition.
            if (object.Equals(Common.getLocalSettings("runmode", ""), "2") && object.Equals(Common.getSystemConfig("IfAutoLogout", "0"), "1"))
            {
                CheckUsedManager checkUsedManager = CheckUsedManager.getInstance();
                checkUsedManager.setEvent(this.CheckUsedManager_TimeToFinishedEvent);
                checkUsedManager.start();
            }

            if (UploadDeskState.NeedUpload)
                UploadDeskState.init();

            QianTai.transferTimeOutGuQingDish();

            // In the background, client info is uploaded when online. Then dishes whose SpecsUID
            // points to a dictionary entry with a DicType other than 9 get their spec fields
            // cleared. IFNULL makes rows with a null SpecsUID count as empty, so they are skipped.
            ThreadPool.QueueUserWorkItem(o =>
            {
                if (isOnLine)
                {
                    new UploadClass().UploadClientInfo();
                }
                DataManager.Instance.ExecuteNonQuery("Update BaseDish set SpecsUID = '',SpecsName = ''  WHERE  IFNULL(SpecsUID,'') <> '' AND SpecsUID IN (select UID  from  BaseDictionary  where  DicType <> 9)");
            });

            UpdateBaseData.InitSystemData();
            // Sets the finish time to the stored value plus one second. The default "2001-01-01
            // 00:00:00" gives 00:00:01. A stored value that cannot be parsed throws here, and the
            // remaining steps are not run.
            Common.UpdateDataFinishTime = DateTime.Parse(Common.getLocalParamsValue("UpdateDataFinishTime", "2001-01-01 00:00:00").ToString()).AddSeconds(1);
            callNumInformMiniProgram();

            //微生活登陆签到
            try
            {
                if (Common.getSystemConfig("IsUseWelcrm", "0").Equals("1"))
                {
                    // A sign-in failure is logged and shown, and it is the last step of the login
                    // sequence.
                    HandleResult result = WelcrmManager.Instance.welcrmSignin();
                }
            }
            catch (Exception exc)
            {
                Log.WriteLog("loginSuccess 微生活收银员账号登陆签到失败,失败原因:" + exc.ToString());
                showErrorMsg("微生活收银员账号登陆签到失败!");
            }
        }


        /// <summary>
        /// 运行到时间关闭登录界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckUsedManager_TimeToFinishedEvent(object sender, EventArgs e)
        {
            // Runs the page's autoLogOut function in the main tab when CheckUsedManager reports
            // that time is up.
            LoadUrlSpecialType(E_TAB_TYPE.主界面, "javascript:autoLogOut()");
        }

        public string getAgentUrl()
        {
            // A server URL containing "test" or "demo", in any letter case, selects the test agent
            // address.
            if (Settings.ServerUrl.ToLower().Contains("test") || Settings.ServerUrl.ToLower().Contains("demo"))
                return "http://agenttest.service.example/";
            else
                return "http://agent.service.example/";
        }

        public void setAgentModules(string value)
        {
            // A null or empty value is ignored, so the stored RelateModules stays as it was.
            if (!String.IsNullOrEmpty(value))
            {
                Common.setLocalParams("RelateModules", value);
            }
        }

        public string getAgentModules()
        {
            // Returns "-1" when nothing has been stored.
            return Common.getLocalParamsValue("RelateModules", "-1");
        }

        #endregion


        #region 加载界面和数据相关方法

        //开启监听
        protected void startmqListenerWhenLogin()
        {
            MessageListenerFactory.Start(false);
        }

        //初始化窗口顶部显示的登录信息
        protected void initLoginInfoInterface()
        {
            DataTable loginInfoDT = this.executeQueryReturnTable("SELECT * FROM SysStoreInfo", null);
            if (loginInfoDT.Rows.Count > 0)
            {
                // Shows the first store row as "StoreName(UID)", for example "Main(12)".
                FormExt.Instance.setLoginInfo(loginInfoDT.Rows[0]["StoreName"]?.ToString() + "(" + loginInfoDT.Rows[0]["UID"]?.ToString() + ")");
            }
        }

        //设置窗口顶部显示的登录信息
        public void intLoginInfoInterface(string info)
        {
            FormExt.Instance.setLoginInfo(info);
        }

        //设置窗口顶部显示的登录信息
        protected void setLoginInfoInterface(string jsonUser)
        {
            try
            {
                // jsonUser must be a JSON object with StoreID and TrueName fields. If it is
                // missing a field or cannot be parsed, the error is caught and logged, and the
                // header stays unchanged.
                JObject userInfo = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(jsonUser);
                int storeID = int.Parse(userInfo["StoreID"].ToString());
                string userTrueName = userInfo["TrueName"].ToString().Trim();
                DataTable dt = executeQueryReturnTable("SELECT * FROM SysStoreInfo", null);
                if (dt.Rows.Count > 0)
                {
                    // Compares the login store with the first SysStoreInfo row. On a match the
                    // header shows the store name, the user and an offline marker when not online.
                    // On a mismatch it shows the raw IDs and a warning toast.
                    if (storeID == int.Parse(dt.Rows[0]["UID"].ToString()))
                        FormExt.Instance.setLoginInfo(dt.Rows[0]["StoreName"]?.ToString() + "   " + userTrueName + (!Common.IsLoginOnLine() ? " (离线)" : ""));
                    else
                    {
                        FormExt.Instance.setLoginInfo("门店号：" + storeID + "   操作员：" + userTrueName);
                        showMsg("登录门店与数据库门店信息不一致");
                    }
                }
                else
                {
                    // With no store row there is nothing to compare, so only the IDs are shown and
                    // no warning appears.
                    FormExt.Instance.setLoginInfo("门店号：" + storeID + "   操作员：" + userTrueName);
                }
            }
            catch (Exception exc)
            {
                Log.WriteLog("JavaScriptInterop setLoginInfo:" + exc.Message);
            }
        }

        //恢复打印数据
        protected void resumePrinterData()
        {
            // loginSuccess runs this on the thread pool, so the toast or error is raised from a
            // background thread.
            if (!Printer.ResumeAllPrintData())
            {
                showErrorMsg("恢复打印数据失败");
            }
            else
            {
                Common.hasResumePrinterData = true;
                showMsg("恢复打印数据成功");
            }
        }

        /// <summary>
        /// 补打历史打印
        /// </summary>
        /// <param name="hisRecordID"></param>
        public void supplementPrinterData(string hisRecordID)
        {
            string strErrMessage = "";
            // The detailed error text is thrown away, and only a generic failure message is shown.
            if (!Printer.SupplementPrinterData(hisRecordID, out strErrMessage))
            {
                showErrorMsg("补打不成功！");
            }
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        /// <param name="userUID"></param>
        /// <returns></returns>
        public void logOut(string userUID)
        {
            // Stops the mq timer, kills both helper processes by the names saved at login, then
            // stops the listener and the call-number server.
            Common.LogOut();
            FormExt.Instance.setMqTimer(false);
            Common.killProcess(Common.KXProcessName);
            Common.killProcess(Common.CallNumProcessName);
            stopActiveMQListen(groupid, storeid);
            CallNumServer.Stop();
        }

        /// <summary>
        /// 触屏版退出登录
        /// </summary>
        /// <param name="userUID"></param>
        /// <returns></returns>
        public void logOutForTouchScreen(string userUID)
        {
            Common.LogOut();
            // Uses the same condition as the CheckUsedManager start in loginSuccess, so the
            // manager is stopped only when it would have been started.
            if (object.Equals(Common.getLocalSettings("runmode", ""), "2") && object.Equals(Common.getSystemConfig("IfAutoLogout", "0"), "1"))
            {
                CheckUsedManager checkUsedManager = CheckUsedManager.getInstance();
                checkUsedManager.stop();
            }
        }

        #endregion


        #region 交接班相关方法

        public void jiaoZhangSuccess(string userid)
        {
        }

        #endregion


        #region 更新数据相关方法

        //更新基础数据
        public bool updateBaseData(string cookie)
        {
            return UpdateBaseData.UpdateAll();
        }

        //更新权限
        public bool updateRightData(string cookie)
        {
            return UpdateBaseData.UpdateRightData();
        }


        //上传本地交班后的数据
        public void uploadBusinessData(string banCiID)
        {
            // initJZState runs on the caller's thread before the upload is queued, so it always
            // finishes before UploadBusiness starts. Pages then poll getJiaoZhangState for
            // progress.
            UploadClass.initJZState();
            ThreadPool.QueueUserWorkItem(o =>
            {
                UploadBusiness(banCiID);
            });
        }

        /// <summary>
        /// 上传当前班次或交班后的数据
        /// </summary>
        /// <param name="banCiID">交班班次</param>
        protected void UploadBusiness(object banCiID)
        {
            // An empty shift ID selects the overload without a shift. A non-empty one uploads that
            // shift's data.
            if (!string.IsNullOrEmpty(banCiID.ToString()))
                new UploadClass().UploadData(banCiID.ToString(), true);
            else
                new UploadClass().UploadData(true);
        }

        //取交班状态
        public int getJiaoZhangState()
        {
            // Returns the enum as an int so the page gets a plain number.
            return (int)UploadClass.jzState;
        }


        //加载新的URL地址
        public void LoadUrl(string url)
        {
            // Calls made before the main form exists are silently ignored.
            if (!object.Equals(FormExt.Instance, null))
                FormExt.Instance.LoadUrl(url);
        }

        public void LoadUrlSpecialType(E_TAB_TYPE type, string url)
        {
            if (!object.Equals(FormExt.Instance, null))
                FormExt.Instance.LoadUrl(type, url);
        }

        #endregion


        #region 上传数据相关方法

        public void uploadGuQing()
        {
            // An empty string means there are no deleted dishes to report.
            ThreadPool.QueueUserWorkItem(o => new UploadClass().uploadGuQingData(""));
        }
        public void handleDeletedGuQing(string deletedDishIDs)
        {
            ThreadPool.QueueUserWorkItem(o => new UploadClass().uploadGuQingData(deletedDishIDs));
        }

        /// <summary>
        /// 上传预约用餐
        /// </summary>
        /// <param name="preorderID"></param>
        public void uploadPreorder(string preorderID)
        {
            ThreadPool.QueueUserWorkItem(o => new UploadClass().uploadPreorder(preorderID));
        }

        #endregion


        #region 执行SQL语句操作数据库

        public IDbConnection GetConnection()
        {
            return DataManager.Instance.GetConnection();
        }

        public IDataAdapter CreateDataAdapter(IDbCommand cmd)
        {
            return DataManager.Instance.CreateDataAdapter(cmd);
        }

        //执行数据库操作
        public bool execute(string strSql)
        {
            return DataManager.Instance.ExecuteNonQuery(strSql);
        }

        /// <summary>
        /// 针对SQLServer使用超时时间较久的SQL语句
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public bool executeSpecial(IDbCommand cmd, string strSql)
        {
            return DataManager.Instance.ExecuteNonQuery(cmd, strSql);
        }

        //执行数据库操作
        public int executeWithRowNumber(string strSql)
        {
            return DataManager.Instance.ExecuteNonQueryWithInfluenceNumber(strSql);
        }


        public bool executeBatch(dynamic strSqls)
        {
            // strSqls is dynamic, so the DataManager overload is chosen at run time from the
            // actual argument type.
            return DataManager.Instance.executeBatch(strSqls);
        }

        public bool executeBatchAnother(string param)
        {
            // Takes a JSON array of SQL statements. For example, "[\"UPDATE ...\",\"DELETE ...\"]"
            // becomes a string[] of length 2 that runs as one batch.
            string[] strSqls = JsonConvert.DeserializeObject<string[]>(param);
            return DataManager.Instance.executeBatch(strSqls);
        }

        public int executeBatchWithInfluenceNumber(dynamic strSqls)
        {
            return DataManager.Instance.executeBatchWithInfluenceNumber(strSqls);
        }

        public int executeBatchWithInfluenceNumberAnother(string param)
        {
            string[] strSqls = JsonConvert.DeserializeObject<string[]>(param);
            return DataManager.Instance.executeBatchWithInfluenceNumber(strSqls);
        }

        public bool execute(string strSql, dynamic args)
        {
            return DataManager.Instance.ExecuteNonQuery(strSql, args);
        }


        public void getPrintDataForLocalSettingWithNewThread(bool isUsingSqlServer)
        {
            // The bool is boxed into an object for the worker method and cast back there, so a
            // non-bool argument would throw an InvalidCastException.
            ThreadPool.QueueUserWorkItem(o => getPrintDataForLocalSetting(isUsingSqlServer));
        }

        public void getPrintDataForLocalSetting(object isUsingSqlServer)
        {
            // Any JSON result is placed inside a single-quoted JavaScript literal. If the query
            // failed, the page receives an empty string.
            string dt = getDataForLocalSetting((bool)isUsingSqlServer, "SELECT * FROM BasePrinter WHERE IsEnable = 1 ORDER BY AddTime");
            // The same data is sent to both the main tab and the registration tab.
            LoadUrlSpecialType(E_TAB_TYPE.主界面, "javascript:loadLocalPrinterData('" + dt + "')");
            LoadUrlSpecialType(E_TAB_TYPE.注册, "javascript:loadLocalPrinterData('" + dt + "')");
        }

        public void getDatabaseNumForLocalSettingWithNewThread(bool isUsingSqlServer)
        {
            ThreadPool.QueueUserWorkItem(o => getDatabaseNumForLocalSetting(isUsingSqlServer));
        }

        public void getDatabaseNumForLocalSetting(object isUsingSqlServer)
        {
            string num = getDataForLocalSetting((bool)isUsingSqlServer, "SELECT * FROM LocalParams WHERE Name = 'DBNum'");
            LoadUrlSpecialType(E_TAB_TYPE.主界面, "javascript:loadLocalDatabaseNum('" + num + "')");
            LoadUrlSpecialType(E_TAB_TYPE.注册, "javascript:loadLocalDatabaseNum('" + num + "')");
        }

        public string getDataForLocalSetting(bool isUsingSqlServer, string sql)
        {
            string retValue = "";
            // Locks on DataManager's data lock so this read is serialised with other code using
            // that lock. It opens a connection for the engine chosen by the flag rather than
            // DataManager's current one, so either database can be read.
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = null;
                try
                {
                    if (!isUsingSqlServer)
                        conn = SqlLiteHelper.GetConnection();
                    else
                        conn = MSSqlHelper.GetConnection();

                    IDbCommand cmd = conn.CreateCommand();
                    cmd.CommandText = sql;
                    DataSet ds = new DataSet();
                    var start = DateTime.Now;
                    IDataAdapter adapter = null;
                    // The adapter type must match the connection type. The "as" cast gives null
                    // for a command of the other type.
                    if (!isUsingSqlServer)
                        adapter = new SQLiteDataAdapter(cmd as SQLiteCommand);
                    else
                        adapter = new SqlDataAdapter(cmd as SqlCommand);

                    adapter.Fill(ds);
                    // Only the first result table is turned into JSON.
                    if (ds.Tables.Count > 0)
                        retValue = DateTableToJson(ds.Tables[0]);
                }
                catch (Exception exc)
                {
                    Log.WriteLog("JavaScriptop getDataForLocalSetting()", exc.ToString());
                }
                finally
                {
                    // The connection is closed even after a failure. Errors are only logged, and
                    // the caller gets an empty string.
                    if (!object.Equals(null, conn))
                        conn.Close();
                }
            }
            return retValue;
        }

        //测试是否可以连接本地数据库
        public void testConnectToDb()
        {
            // Returns nothing, so a failed connection only shows up in the log.
            SQLiteConnection conn = null;
            try
            {
                conn = SqlLiteHelper.GetConnection();
            }
            catch (Exception exc)
            {
                Log.WriteLog("JavaScriptInterop testConnectToDb():\r\n" + exc.ToString());
            }
            finally
            {
                if (!object.Equals(null, conn))
                    conn.Close();
            }
        }

        public bool testSqlConnection()
        {
            // Returns true only when GetConnection succeeds. CloseConnection runs in finally even
            // when conn is still null.
            bool ret = false;
            IDbConnection conn = null;
            try
            {
                conn = DataManager.Instance.GetConnection();
                ret = true;
            }
            catch (Exception exc)
            {
                // When SQL Server is in use and no connection was obtained, a config hint is shown
                // instead of the exception text.
                if (conn == null && DataManager.usingSqlServer)
                {
                    showErrorMsg("无法连接到指定的sqlserver数据库,请检查配置文件");
                }
                else showErrorMsg(exc.Message);
            }
            finally
            {
                DataManager.Instance.CloseConnection(conn);
            }
            return ret;
        }

        public void testConnectToSqlServer(string strConn)
        {
            // Runs the test in the background, and the result reaches the main tab through
            // loadResult.
            ThreadPool.QueueUserWorkItem(o => testConnectionInNewThread(strConn));
        }

        protected void testConnectionInNewThread(object strConn)
        {
            if (MSSqlHelper.testConnection(strConn.ToString()))
            {
                LoadUrlSpecialType(E_TAB_TYPE.主界面, "javascript:loadResult('连接测试成功')");
            }
            else
            {
                LoadUrlSpecialType(E_TAB_TYPE.主界面, "javascript:loadResult('连接测试失败')");
            }
        }

        public bool testConnectionForSqlServer(string strConn)
        {
            return MSSqlHelper.testConnection(strConn);
        }

        //开启事务
        public IDbTransaction beginTrans(IDbConnection conn)
        {
            // The transaction returned here must be passed to exactly one of commitTrans or
            // rollbackTrans, on the same connection.
            return DataManager.Instance.BeginTrans(conn);
        }

        //提交事务
        public void commitTrans(IDbTransaction trans)
        {
            DataManager.Instance.CommitTrans(trans);
        }

        //回滚事务
        public void rollbackTrans(IDbTransaction trans)
        {
            DataManager.Instance.RollbackTrans(trans);
        }

        #endregion
        /// <summary>
        /// Like a normal query, but it runs on a command the caller prepares, for example one with
        /// a longer timeout. args defaults to null for SQL without parameters.
        /// </summary>
        public DataTable executeQuerySpecial(IDbCommand cmd, string strSql, dynamic args = null)
        {
            return DataManager.Instance.executeQuery(cmd, strSql, args);
        }
    }
}
