/*
 * Exposes host-side operations to page script. Most public methods forward to a settings, form,
 * device, database or service helper; a few do the work themselves, such as building signed
 * request URLs, printing a report, generating a daily counter or converting between XML and JSON.
 * Calls that touch Windows Forms run on the main form through BeginInvoke, while device output,
 * HTTP calls and post-order work go to thread-pool or new threads so the script caller returns at
 * once. The one property declared among these members is the isLockedYingYe flag, and the counter
 * generator takes the shared DataManager lock around its read-then-write.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Security.Permissions;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using AlsaTec.Interface;
using AlsaTec.TpService;
using Com.Dalvedex.Data;
using Newtonsoft.Json;
using RMReportEngine;

using RM.Interop.ReportMachine;
using System.Collections;
using Newtonsoft.Json.Linq;
using System.Collections.Specialized;
using System.Threading;
using System.Collections.Generic;
using Gundam.Library.Yaozu;


using System.Reflection;

namespace AlsaTec
{
    public partial class JavaScriptInterop
    {
        public string getDbConn()
        {
            // Reads the local "dbconnection" setting, passing an empty string as the fallback
            // value; getMainDbConn asks another machine to run this same method.
            return Settings.GetLocalSetting("dbconnection", "");
        }

        /// <summary>
        /// Runs getDbConn on the machine at ip through ExecuteRemote with no arguments; any
        /// exception is logged and returned as an empty string, the same value an unset connection
        /// string gives.
        /// </summary>
        public string getMainDbConn(string ip)
        {
            try
            {
                return ExecuteRemote(ip, "getDbConn", null);
            }
            catch (Exception ex)
            {
                Log.WriteLog("JavaScriptop getMainDbConn():\r\n" + ex.ToString());
                return "";
            }
        }

        public void addTab(int tabType, string text, string url)
        {
            // The tab methods hand their arguments unchanged to the main form singleton; tabType
            // selects the tab and is not range-checked here.
            FormExt.Instance.AddTab(tabType, text, url);
        }

        public void closeTab(int tabType)
        {
            FormExt.Instance.CloseTab(tabType);
        }

        public void closeAllTab()
        {
            FormExt.Instance.CloseAllTab();
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="fileName">文件名（带扩展名）</param>
        /// <param name="Content">文件内容</param>
        public void saveFile(string fileName, string Content)
        {
            (FormExt.Instance as Form).BeginInvoke((MethodInvoker)(() =>
            {
                // The dialog is built inside BeginInvoke so it is created on the main form's UI
                // thread, which means saveFile returns before the user has picked a path and
                // cannot report the outcome.
                SaveFileDialog sDialog = new SaveFileDialog();
                sDialog.FileName = fileName;
                if (sDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // Encoding.UTF8 writes a byte-order mark, and any existing file at the
                        // chosen path is replaced; a write failure only shows a message box.
                        File.WriteAllText(sDialog.FileName, Content, Encoding.UTF8);
                    }
                    catch
                    {
                        MessageBox.Show("写入文件失败！");
                    }
                }
            }));
        }

        public void showMoneyToKeXian(string money)
        {
            try
            {
                // The amount goes to KeXian only when UseDigitalKX is on and UseFPKX is off, so
                // this path is skipped whenever the KeXianFuPing display is in use.
                if (!KeXian.UseDigitalKX || KeXianFuPing.UseFPKX) return;
                // decimal.Parse runs inside the queued work item, so a malformed amount throws on
                // the pool thread, not inside this try; the catch here covers only the flag checks
                // and the queuing.
                System.Threading.ThreadPool.QueueUserWorkItem(o => KeXian.getInstance.showMoney(decimal.Parse(money)));
            }
            catch (Exception ex)
            {
                Log.WriteLog("JavaScriptInterop showMoneyToKeXian():\r\n" + ex.ToString());
            }
        }

        public void showMoneyAndIndicator(string money, int indicator)
        {
            try
            {
                // Same gating as showMoneyToKeXian, with indicator passed as the second argument
                // of showMoney.
                if (!KeXian.UseDigitalKX || KeXianFuPing.UseFPKX) return;
                System.Threading.ThreadPool.QueueUserWorkItem(o => KeXian.getInstance.showMoney(decimal.Parse(money), indicator));

            }
            catch (Exception ex)
            {
                Log.WriteLog("JavaScriptInterop showMoneyToKeXian():\r\n" + ex.ToString());
            }
        }

        public void clearKeXian()
        {
            try
            {
                // Clearing uses the same gating, so it only reaches KeXian when amounts can be
                // shown there.
                if (!KeXian.UseDigitalKX || KeXianFuPing.UseFPKX) return;
                System.Threading.ThreadPool.QueueUserWorkItem(o => KeXian.getInstance.clearScreen());
            }
            catch (Exception ex)
            {
                Log.WriteLog("JavaScriptInterop clearKeXian():\r\n" + ex.ToString());
            }

        }

        public void writeKXDishFile(string orderID)
        {
            // Each KeXianFuPing method runs only when UseFPKX is on, queues its work on the thread
            // pool and returns at once, without a try block or any result for the caller.
            if (!KeXianFuPing.UseFPKX) return;
            System.Threading.ThreadPool.QueueUserWorkItem(o => KeXianFuPing.getInstance.writeKXDishFile(orderID));
        }

        public void writeKXJieSuanFile(string orderID)
        {
            if (!KeXianFuPing.UseFPKX) return;
            System.Threading.ThreadPool.QueueUserWorkItem(o => KeXianFuPing.getInstance.writeKXJieSuanFile(orderID));
        }

        public void writeKXJieSuanFileWithQR(string orderID ,string qrcode)
        {
            if (!KeXianFuPing.UseFPKX) return;
            // CashInfo bundles orderID and qrcode into the single argument this call takes.
            System.Threading.ThreadPool.QueueUserWorkItem(o => KeXianFuPing.getInstance.writeKXJieSuanFileWithQR(new KeXianFuPing.CashInfo(orderID,qrcode)));

        }

        public void clearKXFP()
        {
            if (!KeXianFuPing.UseFPKX) return;
            System.Threading.ThreadPool.QueueUserWorkItem(o => KeXianFuPing.getInstance.clearKXFP());
        }

        public void writeLog(string message)
        {
            Log.WriteLog(message);
        }

        /// <summary>
        /// 写操作日志
        /// </summary>
        /// <param name="message"></param>
        public void writeOpLog(string message)
        {
            // Records an operation log tagged with the PC source and the current user's ID, with
            // an empty string as the last argument.
            Log.WriteLog(E_LOG_SOURCE.PC, message, Common.getCurrentUserID(), "");
        }

        /// <summary>
        /// 写json数据到文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public bool writeFile(string fileName, string content)
        {
            return Common.writeFile(fileName, content);
        }

        /// <summary>
        /// 用base64编码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string encodeBase64(string code)
        {
            return Common.encodeBase64(code);
        }

        /// <summary>
        /// 用base64解码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string decodeBase64(string code)
        {
            return Common.decodeBase64(code);
        }

        /// <summary>
        /// Url编码
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public string encodeUrl(string val)
        {
            // HttpUtility.UrlEncode turns spaces into '+', and UrlDecode turns '+' back into a
            // space, so the two round-trip each other.
            return HttpUtility.UrlEncode(val);
        }

        /// <summary>
        /// Url解码
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public string decodeUrl(string val)
        {
            return HttpUtility.UrlDecode(val);
        }

        /// <summary>
        /// 锁定营业
        /// </summary>
        /// <returns></returns>
        public bool isLockedYingYe
        {
            // lockYingYe and unLockYingYe only toggle this flag; it lives on the instance, starts
            // as false and is not persisted.
            get;
            set;
        }

        public void lockYingYe()
        {
            isLockedYingYe = true;
        }


        public void unLockYingYe()
        {
            isLockedYingYe = false;
        }

        public void printSCM(string tmplName, object[] dataArray, Dictionary<string,object> vars,Dictionary<string,object> options)
        {
            try
            {
                // The rows are converted before the template check and outside BeginInvoke, so a
                // malformed row is caught by the outer catch.
                DataTable dt = ArrayToDataTable(dataArray);

                // Both paths go through Path.GetFullPath so '..' segments in tmplName are resolved
                // before the prefix test; for example tmplName "..\\x" resolves beside the reports
                // folder and is rejected.
                string reportDir = Path.GetFullPath(basePath + "\\reports\\");
                string reportFile = Path.GetFullPath(basePath + "\\reports\\" + tmplName + ".rmf");
                // reportDir keeps its trailing backslash, so a sibling folder such as reports2
                // does not pass this prefix test.
                if (!reportFile.StartsWith(reportDir, StringComparison.OrdinalIgnoreCase))
                {
                    showErrorMsg("打印参数不合法");
                    Log.WriteLog("JavaScriptInterop print(): 打印模板（tmplName:" + tmplName + "）不合法");
                    return;
                }

                (FormExt.Instance as Form).BeginInvoke((MethodInvoker)(() =>
                {
                    // Everything below runs later on the UI thread, after printSCM has already
                    // returned, so errors here never reach the outer catch.
                    RMReport report = new RMReport();
                    report.ModifyPrepared = true;
                    report.ShowProgress = false;
                    
                    report.Init(FormExt.Instance as Form, TxRMReportType.rmrtReport);
                    report.SetUserInfo("report.user@example.com",
                        "YOUR_REPORTMACHINE_LICENSE_KEY");
                    report.ShowPrintDialog = false;
                    PrintDialog pdg = new PrintDialog();
                    // A fresh PrintDialog's settings name the system default printer, and with
                    // ShowPrintDialog off the report goes straight there without asking the user.
                    report.PrinterName = pdg.PrinterSettings.DefaultPageSettings.PrinterSettings.PrinterName;
                    // The design button stays visible only when options holds a non-null
                    // showDesignBtn; that value is unboxed as bool, so a value of another type
                    // throws on the UI thread.
                    if (!(options != null && options.ContainsKey("showDesignBtn") && options["showDesignBtn"] != null && (bool)options["showDesignBtn"])) //不显示设计按钮
                    {
                        report.PreviewOptions.BtnDesignVisible = false;
                    }

                    report.LoadFromFile(reportFile);
                    if (vars != null)
                    {
                        foreach (KeyValuePair<string, object> p in vars)
                        {
                            report.AddVariable(p.Key, p.Value, true);
                        }
                    }

                    // The template must refer to the row data by the dataset name "dt".
                    report.AddDataSet(dt, "dt");
                    
                    // A null options, a missing action key or a null action all mean print;
                    // otherwise the string form of action picks print, design or show, and any
                    // other value shows an error and is logged.
                    if (!(options != null && options.ContainsKey("action") && options["action"] != null) || options["action"].ToString() == "print")
                    {
                        report.PrintReport();
                    }
                    else if (options["action"].ToString() == "design")
                    {
                        report.DesignReport();
                    }
                    else if (options["action"].ToString() == "show")
                    {
                        report.ShowReport();
                    }
                    else
                    {
                        showErrorMsg("打印参数不合法");
                        Log.WriteLog("JavaScriptInterop print(): 打印参数（action:" + options["action"].ToString() + "）不合法");
                    }
                }));
                
            }
            catch (Exception ex)
            {
                // Only failures before BeginInvoke land here, such as a bad row shape or a path
                // error in GetFullPath.
                showErrorMsg("打印失败");
                Log.WriteLog("JavaScriptInterop print():\r\n" + ex.ToString());
            }
        }

        /// <summary>
        /// Each element of dataArray must be a Dictionary&lt;string, object&gt;, or the foreach
        /// cast throws. Columns are added the first time a key is seen and take DataColumn's
        /// default string type, so rows may carry different key sets; for [{a:1},{a:2,b:3}] the
        /// table gets columns a and b and the first row leaves b empty. A null dataArray gives an
        /// empty table with no columns.
        /// </summary>
        private DataTable ArrayToDataTable(object[] dataArray)
        {
            DataTable dt = new DataTable();

            if (dataArray != null)
            {
                foreach (Dictionary<string, object> d in dataArray)
                {
                    DataRow row = dt.NewRow();
                    foreach (KeyValuePair<string, object> p in d)
                    {
                        if (!dt.Columns.Contains(p.Key))
                        {
                            DataColumn col = new DataColumn();
                            col.ColumnName = p.Key;
                            dt.Columns.Add(col);
                        }
                        row[p.Key] = p.Value;
                    }
                    dt.Rows.Add(row);
                }
            }

            return dt;
        }

        /// <summary>
        /// 上传excel文件（PC下载）
        /// </summary>
        /// <param name="url"></param>
        /// <param name="filename"></param>
        public void uploadExcel(string url, string filename)
        {
            // Downloads url into the local file named by filename, which is created or
            // overwritten; progress and errors reach the user only through showMsg.
            showMsg("准备下载");
            try
            {
                HttpWebRequest hr = WebRequest.Create(url) as HttpWebRequest;
                HttpWebResponse hrp = hr.GetResponse() as HttpWebResponse;

                //接收文件内容的数据流
                Stream sm = hrp.GetResponseStream();
                //准备要下载至的文件流对象
                Stream om = new FileStream(filename, FileMode.Create);

                // Read returns 0 only at the end of the stream, so the loop copies until the body
                // is used up, writing just the s bytes each read delivers.
                byte[] bytes = new byte[1024];
                int s = sm.Read(bytes, 0, bytes.Length);
                while (s > 0)
                {
                    //将文件流写入存储流
                    om.Write(bytes, 0, s);
                    s = sm.Read(bytes, 0, bytes.Length);
                }
                om.Close();
                sm.Close();
                hrp.Close();
                hr.Abort();
                showMsg("下载完成.文件保存于" + filename);
            }
            catch (Exception ex)
            {
                // A non-success HTTP status makes GetResponse throw a WebException, so its message
                // is shown here and nothing is logged.
                showMsg(ex.Message);
            }
        }


        /// <summary>
        /// 获取本地版本号，从settings.ini中
        /// </summary>
        /// <returns></returns>
        public string getLocalVersion()
        {
            return Common.GetLocalVersion();
        }

       

        /// <summary>
        /// 获取版本详情
        /// </summary>
        /// <returns></returns>
        public string getVersionDetail()
        {
            return Common.GetVersionDetail();
        }


        /// <summary>
        /// 判断并且创建班次
        /// </summary>
        /// <returns></returns>
        public string judgeAndCreateBanCi()
        {
            // The decision whether a new shift is needed, and its creation, stay inside QianTai;
            // the returned string is passed to script unchanged.
            return QianTai.judgeAndCreateBanCi();
        }

        /// <summary>
        /// 关闭，跨域窗口
        /// </summary>
        public void closeWindowCrossDomain(string callbackName)
        {
            // callbackName is inserted as script code; for example "onClose" becomes
            // "javascript:onClose()", which runs that function in the loaded page.
            LoadUrl("javascript:" + callbackName + "()");
        }

        /// <summary>
        /// 获取硬件编码
        /// </summary>
        /// <returns></returns>
        public string getHardwareID()
        {
            return Common.getHardwareID();
        }

        /// <summary>
        /// 获取客户端名称
        /// </summary>
        /// <returns></returns>
        public string getMachineName()
        {
            return Common.getMachineName();
        }

        /// <summary>
        /// 获取本机IP
        /// </summary>
        /// <returns></returns>
        public string getLocalIP()
        {
            return Common.getLocalIP();
        }

        /// <summary>
        /// 读取本地配置（局部配置）
        /// </summary>
        /// <returns></returns>
        public string getLocalParamValue(string name, string defaultValue)
        {
         
            // Reads a local parameter by name, handing defaultValue to Common for the case where
            // none is stored.
            return Common.getLocalParamsValue(name, defaultValue);
        }

        /// <summary>
        /// 设置本地配置
        /// </summary>
        /// <returns></returns>
        /// 
        public bool setLocalParams(string name, string value)
        {
            return Common.setLocalParams(name, value);
        }

        /// <summary>
        /// 读取亚卓会员
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string readYaZuoCard(string key)
        {
            return YZManager.getMemberCardInfo(key);
        }

        public string yaZuoSale(string jsonParam)
        {
            // The input must be a JSON object: iterating a JObject yields JProperty items, while
            // any other element gives a null jpy and a NullReferenceException.
            JToken jToken = (JsonConvert.DeserializeObject(jsonParam) as JToken);
            NameValueCollection nvc = new NameValueCollection();
            foreach (JToken tk in jToken)
            {
                JProperty jpy = tk as JProperty;
                // A string value arrives without quotes, and a nested object or array arrives as
                // its JSON text.
                nvc.Add(jpy.Name, jpy.Value.ToString());
            }

           // A missing key reads as null, which decimal.Parse rejects; pszStore, pszCash and
           // pszPoint are parsed with the current culture, so "12.50" needs a culture whose
           // decimal separator is a dot.
           return  YZManager.consume(nvc["orderID"], nvc["pszSerial"], nvc["pszCardNo"], decimal.Parse(nvc["pszStore"]), decimal.Parse(nvc["pszCash"]), decimal.Parse(nvc["pszPoint"]), nvc["pszTicketList"],nvc["pszDishesList"],nvc["pszCardPwd"]);
        }

        public string yaZuoVoidSale(string jsonParam)
        {
            // Same flattening as yaZuoSale; here only pointMoney is parsed as a decimal.
            JToken jToken = (JsonConvert.DeserializeObject(jsonParam) as JToken);
            NameValueCollection nvc = new NameValueCollection();
            foreach (JToken tk in jToken)
            {
                JProperty jpy = tk as JProperty;
                nvc.Add(jpy.Name, jpy.Value.ToString());
            }
            return YZManager.voidSale(nvc["orderID"], nvc["pszTrace"], nvc["pszSerial"], nvc["pszCardNo"], decimal.Parse(nvc["pointMoney"]));
        }

        /// <summary>
        /// 获取门店名称
        /// </summary>
        /// <returns></returns>
        public string getClientName()
        {
            return Common.GetHostName();
        }

        /// <summary>
        /// 生成划菜单号
        /// </summary>
        /// <returns></returns>
        public string generateHuaCaiNum()
        {
            //是否启用自动划菜号
            if (!Common.getSystemConfig("UseHuaCaiNum", "0").Equals("1")) return "";

            // "0000" is what the caller receives when generation fails, because the catch logs and
            // shows an error without rethrowing; a disabled feature returns an empty string
            // instead.
            string huaCaiNum = "0000";
            // Holding DataManager's shared lock keeps the read, increment and write in
            // generateHuaCaiNumWithCMD from interleaving with other code in this process that
            // takes the same lock.
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = null;
                try
                {

                    conn = DataManager.Instance.GetConnection();
                    IDbCommand cmd = conn.CreateCommand();
                    huaCaiNum = generateHuaCaiNumWithCMD(cmd);

                }
                catch (Exception ex)
                {

                    Log.WriteLog("JavaScriptInterop generateHuaCaiNum():" + ex.ToString());
                    showErrorMsg("生成划单号出错");
                }
                finally
                {
                    // CloseConnection is called even when GetConnection threw and conn is still
                    // null.
                    DataManager.Instance.CloseConnection(conn);
                }

                return huaCaiNum;
            }


        }

        /// <summary>
        /// Reads the HuaCaiNum row from LocalParams, works out the next value and writes it back
        /// through the caller's command, so it can run on a caller's connection or transaction. The
        /// counter runs from 0001 to 9999 and restarts at 0001 after 9999 or when the stored
        /// UpdateTime is not today: stored "0042" updated today gives "0043", the same value from
        /// yesterday gives "0001", and "9999" gives "0001".
        /// </summary>
        public string generateHuaCaiNumWithCMD(IDbCommand cmd)
        {

            int huaCaiNum = 0;
            string sql = "SELECT * FROM LocalParams WHERE Name = 'HuaCaiNum'";
            // The SQL Server variant adds ROWLOCK after the table name; other databases get the
            // plain query.
            if (DataManager.usingSqlServer)
                sql = "SELECT * FROM LocalParams ROWLOCK WHERE Name = 'HuaCaiNum'";
            DataTable dt = executeQuerySpecial(cmd, sql, null);
            // When dt is null neither branch runs, so executeBatchSpecial receives the SELECT text
            // and the returned number is "0000".
            if (dt != null)
            {
                if (dt.Rows.Count == 0)
                {
                    // With no row yet, a row with Value "0001" is inserted and this call returns
                    // 0001.
                    huaCaiNum++;
                    // getGuid supplies the UID, and the repeated {4} gives AddTime and UpdateTime
                    // the same local timestamp.
                    sql = string.Format("INSERT INTO LocalParams(UID,Name,Value,Memo,AddTime,UpdateTime) VALUES('{0}','{1}','{2}','{3}','{4}','{4}')",
                        getGuid(), "HuaCaiNum", "0001", "划菜单号", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
                }
                else
                {
                    // Leading zeros are trimmed before parsing; "0000" trims to an empty string,
                    // TryParse fails and leaves 0, so the next number is 0001.
                    int.TryParse(dt.Rows[0]["Value"].ToString().TrimStart('0'), out huaCaiNum);

                    //如果是一天之后，从零开始的
                    bool isResetToZero = false;
                    // 9999 forces a reset before the date is checked, so it is followed by 0001
                    // rather than 10000.
                    if (huaCaiNum == 9999)
                    {
                        isResetToZero = true;
                    }
                    else
                    {
                        // Any stored date other than today, earlier or later, resets the count.
                        isResetToZero = Convert.ToDateTime(dt.Rows[0]["UpdateTime"]).Date.CompareTo(DateTime.Today) != 0;
                    }

                    if (isResetToZero) huaCaiNum = 0;

                    // The pre-increment inside the format call advances huaCaiNum and writes the
                    // padded value in one step, so the stored and returned numbers match.
                    sql = string.Format("UPDATE LocalParams SET Value = '{0}',UpdateTime='{1}' WHERE Name = 'HuaCaiNum'", (++huaCaiNum).ToString().PadLeft(4, '0'), DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
                }
            }

            bool bl = executeBatchSpecial(cmd, new string[] { sql });
            // A failed write throws; generateHuaCaiNum catches it and returns "0000", while
            // callers passing their own command receive the exception.
            if (!bl) throw new Exception("划单号数据更新异常");

            return huaCaiNum.ToString().PadLeft(4, '0');
        }

        /// <summary>
        /// 开账
        /// </summary>
        /// <param name="orderID"></param>
        /// <returns></returns>
        public bool openOrderAccount(string orderID)
        {
            return QianTai.OpenOrderAccount(orderID);
        }

        /// <summary>
        /// 关账
        /// </summary>
        /// <param name="orderID"></param>
        /// <returns></returns>
        public bool closeOrderAccount(string orderID)
        {
            return QianTai.CloseOrderAccount(orderID);
        }

        /// <summary>
        /// 开启事务
        /// </summary>
        public void beginTrans()
        {
            // The three transaction methods forward straight to the DataManager singleton with no
            // checks here, leaving it to the script caller to pair each beginTrans with a commit
            // or a rollback.
            DataManager.Instance.beginTrans();
        }

        /// <summary>
        /// 提交事务
        /// </summary>
        public void commitTrans()
        {
            DataManager.Instance.commitTrans();
        }
        
        /// <summary>
        /// 回退事务
        /// </summary>
        public void rollBackTrans()
        {
            DataManager.Instance.rollBackTrans();
        }

        /// <summary>
        /// 异步获取调用http
        /// </summary>
        /// <param name="url"></param>
        /// <param name="callbackFunc"></param>
        public void handleGetHttp(string url, string callbackFunc)
        {
            // Each handle*Http method starts a dedicated thread on a paramForThread method, so the
            // call returns before the request is sent; the constructor overload decides which of
            // url, postData, extraData, callback and module type the thread gets.
            new Thread(new ThreadStart(new paramForThread(url, callbackFunc)
                .handleGetHttp)).Start();
        }

        /// <summary>
        /// 异步调用http，post方式
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        public void handlePostHttp(string url,string postData, string callbackFunc)
        {
            new Thread(new ThreadStart(new paramForThread(url, postData, callbackFunc)
                .handlePostHttp)).Start();
        }

        /// <summary>
        /// 异步调用http,delete方式
        /// </summary>
        /// <param name="url"></param>
        /// <param name="callbackFunc"></param>
        public void handleDeleteHttp(string url, string callbackFunc)
        {
            new Thread(new ThreadStart(new paramForThread(url, callbackFunc)
                .handleDeleteHttp)).Start();
        }

        /// <summary>
        /// 异步调用http，put方式
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        public void handlePutHttp(string url, string postData, string callbackFunc)
        {
            new Thread(new ThreadStart(new paramForThread(url, postData, callbackFunc)
                .handlePutHttp)).Start();
        }

        /// <summary>
        /// 异步请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="callbackFunc"></param>
        /// <param name="moduleType"></param>
        public void handleGetHttpBaseModule(string url, string callbackFunc, int moduleType)
        {
            // The int moduleType is cast to E_TAB_TYPE without a range check, so any integer is
            // accepted.
            new Thread(new ThreadStart(new paramForThread(url, callbackFunc, (E_TAB_TYPE)moduleType)
                .handleGetHttpWithChildCallBack)).Start();
        }

        /// <summary>
        /// 异步请求，携带额外数据
        /// </summary>
        /// <param name="url"></param>
        /// <param name="callbackFunc"></param>
        /// <param name="moduleType"></param>
        /// <param name="extraData"></param>
        public void handleGetHttpBaseModuleForExtraData(string url, string callbackFunc, int moduleType,string extraData)
        {
            // An empty string fills the postData slot so the five-argument constructor can carry
            // extraData on a GET.
            new Thread(new ThreadStart(new paramForThread(url, "", extraData,callbackFunc, (E_TAB_TYPE)moduleType)
                .handleGetHttpWithChildCallBack)).Start();
        }

        /// <summary>
        /// 异步请求post
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        public void handlePostHttpBaseModule(string url, string postData, string callbackFunc, int moduleType)
        {
            new Thread(new ThreadStart(new paramForThread(url, postData, callbackFunc, (E_TAB_TYPE)moduleType)
                .handlePostHttpWithChildCallBack)).Start();
        }

        /// <summary>
        /// 异步请求post,携带额外数据
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        public void handlePostHttpBaseModuleForExtraData(string url, string postData, string callbackFunc, int moduleType,string extraData)
        {
            new Thread(new ThreadStart(new paramForThread(url, postData, extraData, callbackFunc, (E_TAB_TYPE)moduleType)
                .handlePostHttpWithChildCallBack)).Start();
        }

        /// <summary>
        /// 异步请求post，应用于主账户服务器
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        public void handlePostHttpBaseModule2(string url, string postData, string callbackFunc, int moduleType)
        {
            // The ...2 variants differ from handlePostHttpBaseModule only in running
            // handlePostHttpWithChildCallBack2.
            new Thread(new ThreadStart(new paramForThread(url, postData, callbackFunc, (E_TAB_TYPE)moduleType)
                .handlePostHttpWithChildCallBack2)).Start();
        }

        /// <summary>
        /// 异步请求post，应用于主账户服务器,携带额外数据
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        public void handlePostHttpBaseModule2ForExtraData(string url, string postData, string callbackFunc, int moduleType,string extraData)
        {
            new Thread(new ThreadStart(new paramForThread(url, postData, extraData, callbackFunc, (E_TAB_TYPE)moduleType)
                .handlePostHttpWithChildCallBack2)).Start();
        }


        /// <summary>
        /// 异步调用http,delete方式
        /// </summary>
        /// <param name="url"></param>
        /// <param name="callbackFunc"></param>
        public void handleDeleteHttpBaseModule(string url, string callbackFunc,int moduleType)
        {
            new Thread(new ThreadStart(new paramForThread(url, callbackFunc, (E_TAB_TYPE)moduleType)
                .handleDeleteHttpWithChildCallBack)).Start();
        }

        /// <summary>
        /// 异步调用http,delete方式,携带额外数据
        /// </summary>
        /// <param name="url"></param>
        /// <param name="callbackFunc"></param>
        public void handleDeleteHttpBaseModuleForExtraData(string url, string callbackFunc,int moduleType,string extraData)
        {
            // As with the GET variant, an empty postData lets the five-argument constructor carry
            // extraData.
            new Thread(new ThreadStart(new paramForThread(url, "",extraData, callbackFunc,(E_TAB_TYPE)moduleType)
                .handleDeleteHttpWithChildCallBack)).Start();
        }

        /// <summary>
        /// 异步调用http，put方式
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        public void handlePutHttpBaseModule(string url, string postData, string callbackFunc, int moduleType)
        {
            new Thread(new ThreadStart(new paramForThread(url, postData, callbackFunc, (E_TAB_TYPE)moduleType)
                .handlePutHttpWithChildCallBack)).Start();
        }

        /// <summary>
        /// 异步调用http，put方式,携带额外数据
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        public void handlePutHttpBaseModuleForExtraData(string url, string postData, string callbackFunc, int moduleType,string extraData)
        {
            new Thread(new ThreadStart(new paramForThread(url, postData,extraData, callbackFunc, (E_TAB_TYPE)moduleType)
                .handlePutHttpWithChildCallBack)).Start();
        }

        

        public string xmlToJson(string xml)
        {
            string jsonString = "";
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With XmlResolver set to null before LoadXml, DTDs and external entities are not
                // fetched; a parse failure is logged and an empty string returned.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(xml);
                // SerializeXmlNode keeps the root element as the top-level property, prefixes
                // attributes with '@' and turns repeated sibling elements into arrays.
                jsonString = JsonConvert.SerializeXmlNode(xmlDoc);
            }
            catch (Exception ex)
            {
                Log.WriteLog("JavaScriptInterop xmlToJson():\r\n" + ex.ToString());
            }
            return jsonString;
        }

        public string jsonToXml(string json)
        {
            // Unlike xmlToJson there is no try block, so invalid JSON, or a root object with more
            // than one property, throws to the caller.
            XmlDocument xmlDoc = JsonConvert.DeserializeXmlNode(json);
            return xmlDoc.OuterXml;
        }

        public string getRequestURLELE(string base_url, string path_url, string jsonString, long time, string consumer_key, string consumer_secret)
        {
            // 饿了么外卖平台所需要url参数获取funcs
            string sortedParams = WaiMaiManager.sortParmsELE(jsonString, time, consumer_key);

            // consumer_secret is appended straight after the sorted parameters with no separator;
            // that text is hex-encoded and hashed with stringToSHA1 to form sig.
            sortedParams = base_url + path_url + "?" + sortedParams + consumer_secret;
            sortedParams = WaiMaiManager.stringToHexString(sortedParams);
            sortedParams = WaiMaiManager.stringToSHA1(sortedParams);

            // Only consumer_key, sig and timestamp go into the query string; the remaining
            // parameters travel in the body built by getRequestBodyELE.
            string url = base_url + path_url + "?consumer_key=" + consumer_key + "&sig=" + sortedParams + "&timestamp=" + time;

            return url;
        }

        public string getRequestBodyELE(string jsonString)
        {
            // Turns a flat JSON object into a form-encoded body; empty input returns "{}", not an
            // empty body.
            if (jsonString.Length > 0)
            {
                Hashtable openApiTable = (Hashtable)JsonConvert.DeserializeObject(jsonString, typeof(Hashtable));

                ArrayList keys = new ArrayList(openApiTable.Keys);

                // ArrayList.Sort uses the default comparer, a culture-sensitive string comparison
                // rather than ordinal order.
                keys.Sort();
                string retString = "";
                foreach (string key in keys)
                {
                    string sValue = WaiMaiManager.URLEncode(openApiTable[key].ToString());
                    string sKey = WaiMaiManager.URLEncode(key);
                    string requestValue = "";
                    requestValue = sValue;
                    retString = retString + "&" + sKey + "=" + requestValue;
                }
                // Substring drops the leading '&' of the first pair; for example {"b":2,"a":1}
                // gives "a=1&b=2".
                return retString.Substring(1, retString.Length - 1);
            }
            else
                return "{}";
        }

        //饿了么新接口
        public string getRequestBodyELE2(string token,string action,string param)
        {
            return WaiMaiManager.getELEBody(token, action, param);
        }

        public string getImageRequestUrlELE(string base_url, string path_url, string jsonString, long time, string consumer_key, string consumer_secret)
        {
            // 饿了么外卖平台所需要url参数获取funcs
            string sortedParams = base_url + path_url + "?consumer_key="+consumer_key+"&image_url=" + WaiMaiManager.URLEncode(jsonString) + "&timestamp=" + time + consumer_secret;
            sortedParams = WaiMaiManager.stringToHexString(sortedParams);
            sortedParams = WaiMaiManager.stringToSHA1(sortedParams);

            string url = base_url + path_url + "?consumer_key=" + consumer_key + "&sig=" + sortedParams + "&timestamp=" + time;

            return url;
        }

        public string getImageRequestBodyELE(string jsonString)
        {
            if (jsonString.Length > 0)
            {
                string image_url = HttpUtility.UrlEncode(jsonString);
                // The body is "image_url=" plus the HttpUtility-encoded value; empty input gives
                // "{}".
                return "image_url="+image_url;
            }
            else
                return "{}";
        }

        /// <summary>
        /// Puts every parameter into the query string: the JSON pairs plus consumer_key, timestamp
        /// and sig are collected in a Hashtable, sorted by key and joined with '&amp;'.
        /// </summary>
        public string getOrderRequestUrlELE(string base_url, string path_url, string jsonString, long time, string consumer_key, string consumer_secret)
        {
            Hashtable openApiTable;

            if (jsonString.Length > 0)
            {
                openApiTable = (Hashtable)JsonConvert.DeserializeObject(jsonString, typeof(Hashtable));
            }
            else
            {
                openApiTable = new Hashtable();
            }
            // Hashtable.Add throws if the JSON already holds consumer_key, timestamp or sig.
            openApiTable.Add("consumer_key", consumer_key);
            openApiTable.Add("timestamp", time);

            // The signature comes from jsonString through sortParmsELE and is computed before sig
            // joins the table, so sig never signs itself.
            string sortedParams = WaiMaiManager.sortParmsELE(jsonString, time, consumer_key);

            sortedParams = base_url + path_url + "?" + sortedParams + consumer_secret;
            sortedParams = WaiMaiManager.stringToHexString(sortedParams);
            sortedParams = WaiMaiManager.stringToSHA1(sortedParams);

            openApiTable.Add("sig", sortedParams);

            ArrayList keys = new ArrayList(openApiTable.Keys);
            keys.Sort();
            string retString = "";
            foreach (string key in keys)
            {
                string sValue = WaiMaiManager.URLEncode(openApiTable[key].ToString());
                string sKey = WaiMaiManager.URLEncode(key);
                string requestValue = "";
                // Values are URL-encoded once when the JSON text contains '[' or the key contains
                // "reason", and twice otherwise.
                if (jsonString.Contains("[") || key.Contains("reason"))
                {
                    requestValue = sValue;
                }
                else
                {
                    requestValue = WaiMaiManager.URLEncode(sValue);
                }
                retString = retString + "&" + sKey + "=" + requestValue;
            }

            string url = base_url + path_url + "?" + retString.Substring(1, retString.Length - 1);
            return url;
        }

        public string getRestaurantRequestUrlELE(string base_url, string path_url, string jsonString, long time, string consumer_key, string consumer_secret,string key,string value)
        {
            string sortedParams = WaiMaiManager.sortParmsELE(jsonString, time, consumer_key);

            sortedParams = base_url + path_url + "?" + sortedParams + consumer_secret;
            sortedParams = WaiMaiManager.stringToHexString(sortedParams);
            sortedParams = WaiMaiManager.stringToSHA1(sortedParams);

            // Signs exactly like getRequestURLELE, then appends one extra key=value pair after the
            // signature, with only the value passed through URLEncode.
            string url = base_url + path_url + "?consumer_key=" + consumer_key + "&sig=" + sortedParams + "&timestamp=" + time + "&"+key+"="+WaiMaiManager.URLEncode(value);

            return url;
        }

        public string getRequestURLMT(string base_url, string path_url, string jsonString, long time, string consumer_key, string consumer_secret)
        {
            // 美团外卖平台所需要url参数获取funcs
            string sortedParams = WaiMaiManager.sortParmsMT(jsonString, time, consumer_key);

            // sortParmsMT gives the query text and getParmsToSignMT the text to sign; the
            // lower-cased Sha1 of that text is appended as sign.
            string parmsToSign = WaiMaiManager.getParmsToSignMT(jsonString, time, consumer_key);

            string sign = WaiMaiManager.Sha1(parmsToSign).ToLower();

            string url = base_url + path_url + "?" + sortedParams + "&sign=" + sign;

            return url;
        }

        public string getRequestBodyMT(string jsonString, long time)
        {
            // Builds a body the same way with an empty consumer key and returns it with its sign
            // appended.
            string sortedParams = WaiMaiManager.sortParmsMT(jsonString, time, "");

            string parmsToSign = WaiMaiManager.getParmsToSignMT(jsonString, time, "");

            string sign = WaiMaiManager.Sha1(parmsToSign).ToLower();

            return sortedParams + "&sign=" + sign;
        }

        public void playSound(string filename)
        {
            // Common.ring receives filename as the WaitCallback state and runs on a pool thread.
            ThreadPool.QueueUserWorkItem(new WaitCallback(Common.ring), filename);
        }

        public void stopSound()
        {
            // Both players are stopped, whichever one was playing.
            SoundManager.GetSoundPlayer().Stop();
            SoundManager.GetMediaPlayer().Stop();
        }

        /// <summary>
        /// 语音播报
        /// </summary>
        /// <param name="content"></param>
        public void sound(string content)
        {
            // Speech is queued on the thread pool, so the caller returns before playback starts or
            // finishes.
            ThreadPool.QueueUserWorkItem(o => TTSManager.Instance.Play(content, false,true,1));
        }

        /// <summary>
        /// 外卖平台图片压缩函数
        /// </summary>
        /// <param name="imgurl">压缩URL</param>
        /// <returns>压缩URL</returns>
        public string compressWMImg(string imgurl)
        {
            try
            {
                //判断有无图片
                string sImgUrl = imgurl;
                // Inserts "_200x200_0" before the last dot, so "img/a.jpg" becomes
                // "img/a_200x200_0.jpg".
                if (sImgUrl.Length > 0)
                {
                    string dot = sImgUrl.LastIndexOf('.').ToString();
                    // With no dot, LastIndexOf gives -1 and Substring throws; that, like a null
                    // imgurl, is logged by the catch and returns an empty string.
                    string sImageFormat = sImgUrl.Substring(int.Parse(dot), sImgUrl.Length - int.Parse(dot));
                    string sImgURLFrist = sImgUrl.Substring(0, int.Parse(dot));
                    string sImgURLNew = sImgURLFrist + "_200x200_0" + sImageFormat;
                    return sImgURLNew;
                }
                else
                    return "";
            }
            catch (Exception ex) { Log.WriteLog("图片压缩 ImgUrl:" + ex); return ""; }
        }


      



        public void setYingYeNow()
        {
        }

        /// <summary>
        /// 备份业务数据
        /// </summary>
        /// <returns></returns>
        public bool backUpBusinessData(object[] orderIds,string fileName)
        {
            List<string> ids = new List<string>();
            // Each element is converted with ToString; a null or empty orderIds passes an empty
            // list along with fileName, and the backup call's result is returned.
            if (null != orderIds && orderIds.Length > 0)
            {
                for (int i = 0; i < orderIds.Length; i++)
                {
                    ids.Add(orderIds[i].ToString());
                }
            }
            
            return DataBackupInterface.Instance.backupAndDeleteBusinessData(ids, fileName);
        }

        public void restart()
        {
            // Application.Restart shuts the application down and starts a new instance.
            Application.Restart();
        }

        /// <summary>
        /// 打开文件对话框
        /// </summary>
        public void openFileDialog()
        {
            FormExt.Instance.openFileDialog();
        }

        /// <summary>
        /// 复制文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool copyFile(string filePath)
        {
            // Copies filePath into the image folder under the current working directory, creating
            // that folder first. It returns true when the file already sits in that folder, when
            // the source is missing but a copy of the same name is already there, or when the copy
            // succeeds; it returns false when the source is missing with no copy, or when
            // File.Copy fails.
            bool isOk = false;
            if (!Directory.Exists(Directory.GetCurrentDirectory() + "\\image\\"))
            { 
                Directory.CreateDirectory(Directory.GetCurrentDirectory() + "\\image\\");
            }
            FileInfo file = new FileInfo(filePath);
            // Equals is an ordinal, case-sensitive comparison of the two full paths.
            if (file.Directory.FullName.Equals(new DirectoryInfo(Directory.GetCurrentDirectory() + "\\image").FullName))
            {
                return true;
            }
            else
            {
                if (File.Exists(Directory.GetCurrentDirectory() + "\\image\\" + file.Name) && !file.Exists)
                {
                    return true;
                }
                else if (!file.Exists)
                {
                    return false;
                }
                else
                {

                    string word = filePath;

                    string newPath = Directory.GetCurrentDirectory() + "\\image\\" + file.Name;
                    bool trueOrfalse = true;
                    try
                    {
                        // The third argument is true, so an existing file of the same name is
                        // overwritten.
                        File.Copy(word, newPath, trueOrfalse);
                        return true;
                    }
                    catch (Exception e)
                    {
                        Log.WriteLog("JavaScriptIneterop copyFile():\r\n" + e.ToString());
                    }
                }
            }
            return isOk;
        }

        /// <summary>
        /// 开始称重
        /// </summary>
        public void startGetWeight()
        {
            // With ebbrand set to "6", start runs on the UI thread through BeginInvoke; any other
            // value starts on the calling thread, and stop always runs on the calling thread.
            if (Equals(Common.getLocalSettings("ebbrand", "0"), "6"))
            {
                (FormExt.Instance as Form).BeginInvoke((MethodInvoker)(() =>
                {
                    WeightManager.getInstance().start();
                }));
            }
            else
                WeightManager.getInstance().start();
                
        }
        
        /// <summary>
        /// 停止称重
        /// </summary>
        public void stopGetWeight()
        {
            WeightManager.getInstance().stop();
        }

        /// <summary>
        /// 清除打印队列
        /// </summary>
        /// <returns></returns>
        public bool clearPrintQueue(string printID)
        {
            return Printer.ClearPrintQueue(printID);
        }

        public string queryMemberCardForQualeTo(string cardNum,string hotelCode)
        {
            string ret = "";
            try
            {
                TpMemberServiceClient client = new TpMemberServiceClient();
                // A new service client is created per call and only Item1 of the result is used;
                // when the call throws, ret keeps its empty default.
                ret = client.GetMemberInfo(cardNum, hotelCode).Item1;
            }
            catch (Exception ex)
            {
                Log.WriteLog("JavaScriptInterop queryMemberCardForQualeTo():" + ex.ToString());
            }
            return ret;
        }

        public string queryMemberMobileForQualeTo(string mobilePhone,string hotelCode)
        {
            string ret = "";
            try
            {
                TpMemberServiceClient client = new TpMemberServiceClient();
                // Same pattern as queryMemberCardForQualeTo, looking the member up by mobile
                // number instead.
                ret = client.GetMemberInfoByMobile(mobilePhone, hotelCode).Item1;
            }
            catch (Exception ex)
            {
                Log.WriteLog("JavaScriptInterop queryMemberMobileForQualeTo():" + ex.ToString());
            }
            return ret;
        }

       

        public void jFForGND(string orderID)
        {
            // Runs jFOperationForGND on a new thread; jFForGNDFJS does the same with the
            // constructor's second argument set to true.
            JFOperate jFOperate = new JFOperate(orderID);
            Thread thread = new Thread(jFOperate.jFOperationForGND);
            thread.Start();
        }
        public void jFForGNDFJS(string orderID)
        {
            JFOperate jFOperate = new JFOperate(orderID, true);
            Thread thread = new Thread(jFOperate.jFOperationForGND);
            thread.Start();
        }

        public void afterFinishOrder(string orderID, int mode)
        {
            //新开线程来执行上传操作，防止键盘机流程出现线程阻塞
            ThreadPool.QueueUserWorkItem(o =>
            {
                // Runs on a pool thread: loads the finished order, then mode 0 handles preorder,
                // desk, KouBei and points work while any other mode sends call-number info; both
                // modes then run OverWriteOrderCode and, unless WxIsPingLun is set to another
                // value, PlaceOrderComment.
                HisOrderInfo hisOutInfo = EntityTool.ToEntity<HisOrderInfo>(QianTai.getHisOrderInfo(orderID));
                // With no entity the work item stops before any upload, so OverWriteOrderCode and
                // the comment step are skipped as well.
                if (object.Equals(null, hisOutInfo)) return;
                if (mode == 0)
                {
                    if (!string.IsNullOrWhiteSpace(hisOutInfo.PreordainID)) new UploadClass().uploadPreorder(hisOutInfo.PreordainID.Trim());//上传预约单状态
                    UploadDeskState.getInstance().uploadClear(hisOutInfo.UID);//操作台状态
                    KouBeiAfterPayManager.Instance.JudgeAndSyncOrder(hisOutInfo.UID,true);//开启消息队列之后，生食版的口碑自动点菜上传
                    // jFForGND receives hisOutInfo.UID rather than the orderID argument and starts
                    // yet another thread.
                    if (object.Equals(Common.getSystemConfig("IsGndMember", "0"), "1")) jFForGND(hisOutInfo.UID);//会员积分操作

                }
                else
                {
                    if (object.Equals(Common.getSystemConfig("IsUploadCallNumInfo","0"),"1"))
                    {
                        MobileCallNumberInterface.InformMiniProgram();
                    }
                }
                QianTai.OverWriteOrderCode(orderID);//还单号

                // WxIsPingLun defaults to "1", so PlaceOrderComment runs unless the config holds a
                // different value.
                if (object.Equals(Common.getSystemConfig("WxIsPingLun", "1"), "1"))
                {
                    QianTai.PlaceOrderComment(hisOutInfo);//微信评论功能
                }
            });

        }

    }


}
