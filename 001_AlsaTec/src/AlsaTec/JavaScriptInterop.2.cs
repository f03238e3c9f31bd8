/*
 * Exposes desktop-client services as public methods for the hosted web pages to call. Database
 * calls go straight to the DataManager.Instance singleton, and the JSON-string variants first turn
 * their text into string arrays. Settings live in three places: getters read the static Settings
 * values, the local printer is stored in the executable's config file, and other keys go through
 * Common. Card-reader calls turn reader exceptions into numeric or text codes. Longer tasks such
 * as the ActiveMQ listener, web-order fetching and the service-process check run on thread-pool
 * threads, so the caller returns at once.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Management;
using System.Security.Permissions;
using System.Security.Policy;
using System.Threading;
using System.Windows.Forms;

namespace AlsaTec
{
    public partial class JavaScriptInterop
    {
        /// <summary>
        /// Hands the caller's command and SQL batch to DataManager.executeBatch and returns its
        /// result unchanged; nothing is checked or wrapped here.
        /// </summary>
        public bool executeBatchSpecial(IDbCommand cmd, dynamic strSqls)
        {
            return DataManager.Instance.executeBatch(cmd, strSqls);
        }

        public bool insert(string tableName, dynamic JsonData)
        {
            return DataManager.Instance.insert(tableName, JsonData);
        }

        /// <summary>
        /// Takes the row data as a JSON array string and sends it to the same DataManager insert
        /// used by insert, cast to object. If the JSON turns into null, as the literal null does,
        /// the method returns false and never touches the database.
        /// </summary>
        public bool insertAnother(string tableName, string param)
        {
            string[] json = JsonConvert.DeserializeObject<string[]>(param);
            if (!object.Equals(json, null))
                return DataManager.Instance.insert(tableName, (object)json);
            return false;
        }

        public bool insertBatch(string tableName1, dynamic JsonData1, string tableName2, dynamic JsonData2)
        {
            return DataManager.Instance.insertBatch(tableName1, JsonData1, tableName2, JsonData2);
        }

        /// <summary>
        /// Each JSON side is deserialized only when it is non-empty, so a null or empty argument
        /// reaches DataManager.insertBatch as a null array. For example, JsonData2 = "" gives data2
        /// = null while data1 still holds its parsed rows.
        /// </summary>
        public bool insertBatchAnother(string tableName1, string JsonData1, string tableName2, string JsonData2)
        {
            string[] data1 = null;
            if (!string.IsNullOrEmpty(JsonData1))
            {
                data1 = JsonConvert.DeserializeObject<string[]>(JsonData1);
            }

            string[] data2 = null;
            if (!string.IsNullOrEmpty(JsonData2))
            {
                data2 = JsonConvert.DeserializeObject<string[]>(JsonData2);
            }

            return DataManager.Instance.insertBatch(tableName1, data1, tableName2, data2);
        }

        /// <summary>
        /// Unlike insertBatch, this runs on the command object the caller supplies, so the caller
        /// controls its connection and any transaction on it.
        /// </summary>
        public bool insertSpecial(IDbCommand cmd, string tableName1, dynamic JsonData1, string tableName2, dynamic JsonData2)
        {
            return DataManager.Instance.insert(cmd, tableName1, JsonData1, tableName2, JsonData2);
        }

        /// <summary>
        /// Returns DataManager's int result; the where text is passed through exactly as given.
        /// </summary>
        public int update(string tableName, string JsonData, string where)
        {
            return DataManager.Instance.update(tableName, JsonData, where);
        }

        public int delete(string tableName, string where)
        {
            return DataManager.Instance.delete(tableName, where);
        }

        public string executeQuery(string strSql, dynamic args)
        {
            return DataManager.Instance.executeQuery(strSql, args);
        }

        /// <summary>
        /// Same as executeQuery but with args fixed to null, for callers that send a plain SQL
        /// string.
        /// </summary>
        public string executeQueryAnother(string strSql)
        {
            return DataManager.Instance.executeQuery(strSql, null);
        }

        protected void handleSqlException(Exception ex)
        {
            if (ex is SqlException)
            {
            }
            else
            {

            }
        }

        /// <summary>
        /// args defaults to null, so callers can leave it out and get the same call as a
        /// parameterless query.
        /// </summary>
        public DataTable executeQueryReturnTable(string strSql, dynamic args = null)
        {
            return DataManager.Instance.executeQueryReturnTable(strSql, args);
        }

        public bool print(string printID, dynamic printContents)
        {
            return Printer.PrintContents(printID, printContents);
        }

        /// <summary>
        /// An empty or null JSON string does not stop printing; print is still called, with a null
        /// content array. Otherwise the parsed string[] goes to Printer.PrintContents as the
        /// dynamic argument.
        /// </summary>
        public bool printAnother(string printID, string printContentsJson)
        {
            string[] printContents = null;
            if (!string.IsNullOrEmpty(printContentsJson))
            {
                printContents = JsonConvert.DeserializeObject<string[]>(printContentsJson);
            }

            return print(printID, printContents);
        }
        /// <summary>
        /// This getter and the ones below read the static Settings members each time they are
        /// called, so any change made to Settings is seen by the next call.
        /// </summary>
        public string getDomain()
        {
            return Settings.domain;
        }

        public string getServerUrl()
        {
            return Settings.ServerUrl;
        }

        public string getBaseDataUrl()
        {
            return Settings.BaseDataUrl;
        }

        public string getMemberUrl()
        {
            return Settings.MemberUrl;

        }

        public string getScmUrl()
        {
            return Settings.SCMUrl;
        }

        public string getReportUrl()
        {
            return Settings.ReportUrl;

        }

        public string getWeiXinSetUrl()
        {
            return Settings.WeiXinSetUrl;
        }

        public string getWeiXinUrl()
        {
            return Settings.WeiXinUrl;
        }

        public string getPayCenterUrl()
        {
            return Settings.PayCenterUrl;
        }

        public string getMessageCenterUrl()
        {
            return Settings.MessageCenterUrl;
        }
        public string getWaiMaiUrl()
        {
            return Settings.WaiMaiUrl;
        }

        public string getImageUrl()
        {
            return Settings.ImageUrl;
        }

        public string getDeliverUrl()
        {
            return Settings.DeliverUrl;
        }

        /// <summary>
        /// 客户端设置当前电脑打印机
        /// </summary>
        /// <param name="printerID"></param>
        public void setLocalPrinter(string printerID)
        {
            // ConfigurationUserLevel.None opens the application's own exe config file, not a
            // per-user file, so the printer choice applies to everyone who runs this copy of the
            // program.
            System.Configuration.Configuration cfa = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);

            // The branch keeps a single localprinter entry: the key is added the first time and
            // its value is overwritten on later calls.
            if (object.Equals(cfa.AppSettings.Settings["localprinter"], null))
                cfa.AppSettings.Settings.Add("localprinter", printerID);
            else
                cfa.AppSettings.Settings["localprinter"].Value = printerID;

            // Modified mode writes back only the settings that changed in this session.
            cfa.Save(System.Configuration.ConfigurationSaveMode.Modified);
        }

        /// <summary>
        /// 获取客户端当前设置的打印机
        /// </summary>
        /// <returns></returns>
        public string getLocalPrinter()
        {
            // Returns null when the key has never been set. ConfigurationManager serves
            // AppSettings from its cached section, so a value saved by setLocalPrinter appears
            // here only once that section is reloaded.
            return System.Configuration.ConfigurationManager.AppSettings["localprinter"];
        }

        public string payCashJson(string jsonData)
        {
            // MessageBox.Show blocks this call until the user closes the box; the same text is
            // then returned to the page.
            MessageBox.Show("本版本不支持直接POS支付，请使用智能POS系统进行刷卡操作");
            return "本版本不支持直接POS支付，请使用智能POS系统进行刷卡操作";
        }

        public bool payCashAmount(double money, string userid)
        {
            // Always shows the message and returns false; money and userid are not read.
            MessageBox.Show("本版本不支持直接POS支付，请使用智能POS系统进行刷卡操作");
            return false;
        }

        public void setLocalSettings(string name, string value)
        {
            // Alias of setLocalSettingsString; the Int and Boolean setters also store text, using
            // ToString, so true is saved as "True".
            setLocalSettingsString(name, value);
        }

        public void setLocalSettingsString(string name, string value)
        {
            Common.setLocalSettingsString(name, value);
        }

        public void setLocalSettingsInt(string name, int value)
        {
            setLocalSettingsString(name, value.ToString());
        }

        public void setLocalSettingsBoolean(string name, bool value)
        {
            setLocalSettingsString(name, value.ToString());
        }

        public string getLocalSettings(string name, string defaultValue)
        {
            return Common.getLocalSettings(name, defaultValue);
        }

        public string getLocalSettingsString(string name)
        {
            // Uses an empty string as the default, so a missing key and a key stored as "" both
            // return "".
            return Common.getLocalSettings(name, "");
        }

        public int getLocalSettingsInt(string name, int defaultValue)
        {
            int value = defaultValue;

            // The default is passed to Common as text, so a missing key round-trips: default 5
            // becomes "5" and parses back to 5.
            int.TryParse(Common.getLocalSettings(name, defaultValue.ToString()), out value);

            return value;
        }

        public bool getLocalSettingsBoolean(string name, bool defaultValue)
        {
            bool value = defaultValue;

            // bool.TryParse ignores case, so text stored by setLocalSettingsBoolean
            // ("True"/"False") parses back to the same value.
            bool.TryParse(Common.getLocalSettings(name, defaultValue.ToString()), out value);

            return value;
        }

        public string getSystemConfig(string configName, string defaultValue)
        {
            return Common.getSystemConfig(configName, defaultValue);
        }

        public string DateTableToJson(DataTable tb)
        {
            // Passes false as SqlLiteHelper's second argument; the table is not changed here.
            return SqlLiteHelper.DateTableToJson(tb, false);
        }

        public string getPrinterState()
        {
            return Printer.GetPrintersStatus();
        }

        public void loadMainPage()
        {
            // The page path is Settings.localPath joined with a forward slash and the page file
            // name; the navigation and login loaders follow the same pattern.
            FormExt.Instance.LoadUrl(Settings.localPath + "/Main.html");
        }

        public void loadNavigationPage()
        {
            FormExt.Instance.LoadUrl(Settings.localPath + "/Navigation.html");
        }
        public void loadLoginPage()
        {
            FormExt.Instance.LoadUrl(Settings.localPath + "/Login.html");
        }
        /// <summary>
        /// 获取系统打印机名称
        /// </summary>
        /// <returns></returns>
        public string getSystemPriterStr()
        {
            string str = "";
            try
            {
                // InstalledPrinters lists the printer names known to Windows on this machine.
                System.Drawing.Printing.PrinterSettings.StringCollection printers = System.Drawing.Printing.PrinterSettings.InstalledPrinters;
                System.Web.Script.Serialization.JavaScriptSerializer jSearializer = new System.Web.Script.Serialization.JavaScriptSerializer();


                // JavaScriptSerializer writes the collection as a JSON array of name strings; if
                // enumerating or serializing throws, the method returns "".
                str = jSearializer.Serialize(printers);
            }
            catch
            { }

            return str;
        }

        public void minimizeWindow()
        {
            FormExt.Instance.Minimize();
        }

        /// <summary>
        /// 关闭客户端
        /// </summary>
        public void closeWindow()
        {
            FormExt.Instance.CloseWindow();
        }

        /// <summary>
        /// 读取会员卡里面卡信息
        /// </summary>
        /// <param name="baud"></param>
        /// <returns></returns>
        public string readM1Card(string baud)
        {
            // Always asks the reader to beep; use readM1CardRelatedBeep to turn the beep off.
            return readM1CardRelatedBeep(baud,true);
        }

        /// <summary>
        /// 读取会员卡里面卡信息
        /// </summary>
        /// <param name="baud"></param>
        /// <param name="isBeep"></param>
        /// <returns></returns>
        public string readM1CardRelatedBeep(string baud, bool isBeep)
        {
            try
            {
                // The local setting hycardtype picks the reader: "0" (the default) reads an M1
                // card using the sector from system config m1cardSection (default "3"), "1" reads
                // an IC card and logs the result, and any other value returns "". A missing reader
                // DLL returns "5" and any other exception returns "1".
                string cardtype = Common.getLocalSettings("hycardtype", "0");
                if (cardtype.Equals("0"))
                    return M1CardManager.ReadM1Card(baud, Common.getSystemConfig("m1cardSection","3"), isBeep, true);
                else if (cardtype.Equals("1"))
                {
                    string result = ICCardManager.ReadICCard(baud);
                    Log.WriteLog("ic 读卡:" + result);
                    return result;
                }
                return "";
            }
            catch (DllNotFoundException)
            {
                return "5";
            }
            catch (Exception)
            {
                return "1";
            }
        }

        /// <summary>
        /// 读取会员卡物理卡号
        /// </summary>
        /// <param name="baud"></param>
        /// <returns></returns>
        public string readM1PhysicalCardNo(string baud)
        {
            // Has no try block, so reader exceptions, including a missing DLL, reach the caller.
            return M1CardManager.ReadM1PhysicalCardNo(baud, false, true);
        }

        /// <summary>
        /// 写入会员卡信息
        /// </summary>
        /// <param name="writestr"></param>
        /// <param name="baud"></param>
        /// <returns></returns>
        public int writeM1Card(string writestr, string baud)
        {
            try
            {

                // Uses the same hycardtype switch as reading, except that every value other than
                // "0" writes an IC card. A missing DLL returns 7, the code writeShouQuanCard shows
                // as its missing-DLL text, and other exceptions return 1.
                string cardtype = Common.getLocalSettings("hycardtype", "0");
                if (cardtype.Equals("0"))
                {
                    // Trailing commas are cut and the text is split on both the ASCII comma and
                    // the full-width comma, so "a，b,c," becomes ["a","b","c"].
                    string[] pars = writestr.TrimEnd(',').Split(',', '，');
                    if (pars.Length != 0)
                        return M1CardManager.WriteM1Card(pars, baud, Common.getSystemConfig("m1cardSection", "3"), true);
                    else
                        return M1CardManager.WriteM1Card(writestr, baud, Common.getSystemConfig("m1cardSection", "3"), true);
                }
                else
                {
                    return ICCardManager.WriteICCard(writestr, baud);
                }
            }
            catch (DllNotFoundException)
            {
                return 7;
            }
            catch (Exception)
            {
                return 1;
            }
        }


        /// <summary>
        /// 读卡会员卡
        /// </summary>
        /// <param name="baud"></param>
        /// <param name="sec"></param>
        /// <returns></returns>
        public string readDeskCard(string baud, int sec)
        {
            try
            {
                // The sector comes from the sec argument, not from system config, and no beep is
                // requested.
                return M1CardManager.ReadM1Card(baud, sec.ToString(), false, false);
            }
            catch (DllNotFoundException)
            {
                return "5";
            }
            catch (Exception)
            {
                return "1";
            }
        }

        /// <summary>
        /// 写会员卡
        /// </summary>
        /// <param name="writestr"></param>
        /// <param name="baud"></param>
        /// <param name="sec"></param>
        /// <returns></returns>
        public int writeDeskCard(string writestr, string baud, int sec)
        {
            try
            {
                // Uses the same comma splitting as writeM1Card, but the sector is the caller's sec
                // value.
                string[] pars = writestr.TrimEnd(',').Split(',', '，');
                if (pars.Length != 0)
                    return M1CardManager.WriteM1Card(pars, baud, sec.ToString(), true);
                else
                    return M1CardManager.WriteM1Card(writestr, baud, sec.ToString(), true);
            }
            catch (DllNotFoundException)
            {
                return 7;
            }
            catch (Exception)
            {
                return 1;
            }
        }

        /// <summary>
        /// 寿全卡读卡功能
        /// </summary>
        /// <param name="baud"></param>
        /// <returns></returns>
        public string readShouQuanCard(string baud)
        {
            try
            {

                // The card type comes from system config here, not from the local hycardtype
                // setting. "0" turns the feature off and returns "" at once.
                string cardtype = Common.getSystemConfig("ShouQuanCardType", "0");

                if (cardtype == "0")
                    return "";

                string cardinfo;
                // Tries the M1 reader first and falls back to the IC reader only when the M1
                // result is not 0. A 0 result means success, and the card text is returned
                // trimmed.
                int result = M1CardManager.ReadM1Card(baud, out cardinfo, true, false);
                if (result == 0)
                    return cardinfo.Trim();
                else//查询M1卡信息查询失败
                {
                    result = ICCardManager.ReadICCard(baud, out cardinfo);
                    if (result == 0)
                        return cardinfo.Trim();
                    else//不管是IC卡还是M1卡都没有可用卡，则返回空
                        return "";
                }

            }
            catch (DllNotFoundException)
            {
                return "";
            }

        }

        /// <summary>
        /// 寿全卡写卡功能
        /// </summary>
        /// <param name="writestr"></param>
        /// <param name="baud"></param>
        /// <returns></returns>
        public string writeShouQuanCard(string writestr, string baud)
        {
            // Read outside the try block, so exceptions from the config lookup are not caught
            // here.
            string cardtype = Common.getSystemConfig("ShouQuanCardType", "0");

            if (cardtype == "0")
                return "";

            int result = 0;
            try
            {
                //先判断是否支持M1卡
                if (cardtype.Equals("1"))
                {
                    // For M1 cards (type "1") the card is formatted before writing; any other
                    // non-zero type writes an IC card.
                    M1CardManager.formatM1Card(baud);
                    result = M1CardManager.WriteM1Card(writestr, baud, true);
                }
                else//默认支持IC卡
                    result = ICCardManager.WriteICCard(writestr, baud);

                // Turns the writer's code into a message. 3 and 5 give the same no-card text, and
                // 0 or any code not listed gives the success text; for example, a result of 9 is
                // reported as success.
                switch (result)
                {
                    case 1:
                        return "设备连接错误";
                    case 2:
                        return "当前状态错误";
                    case 3:
                        return "没有放卡";
                    case 4:
                        return "卡密码错误";
                    case 5:
                        return "没有放卡";
                    case 6:
                        return "写失败";
                    case 7:
                        return "缺少dll";
                    default:
                        return "写卡成功";
                }
            }
            catch (DllNotFoundException)
            {
                return "缺少dll";
            }
        }

        public string encryptStr(string param)
        {
            return RSAEncrypt.EncryptString(param);
        }

        #region activemq相关操作

        public void startActiveMQListen(int groupid, int storeid)
        {
            // The ids are stored in instance fields before the status check, so they are updated
            // even when the listener is already running.
            this.groupid = groupid;
            this.storeid = storeid;

            // A status of 1 is treated as running and makes this a no-op. Otherwise the start is
            // queued on the thread pool so the page call returns at once.
            if (1 == getActiveMQListenStatus(groupid, storeid))
            {
                return;
            }

            ThreadPool.QueueUserWorkItem(o => { startmqListener(); });
        }

        protected void startmqListener()
        {
            // The listener starts only in an online login session; in offline mode the user is
            // shown an error message instead.
            if (Common.IsLoginOnLine())
                MessageListenerFactory.Start(true);
            else
            {
                showErrorMsg("离线模式下无法使用此功能！");
            }
        }

        protected void stopmqListener()
        {
            MessageListenerFactory.Stop();
        }

        public void stopActiveMQListen(int groupid, int storeid)
        {
            this.groupid = groupid;
            this.storeid = storeid;

            // A status of 0 is treated as already stopped; otherwise the stop runs on the thread
            // pool.
            if (0 == getActiveMQListenStatus(groupid, storeid))
            {
                return;
            }

            ThreadPool.QueueUserWorkItem(o => { stopmqListener(); });
        }

        public int getActiveMQListenStatus(int groupid, int storeid)
        {
            // Returns the factory's status enum as an int, where 1 and 0 are the values the start
            // and stop methods check for.
            return (int)MessageListenerFactory.GetStatus();
        }
        #endregion

        /// <summary>
        /// 手动获取微信订单
        /// </summary>
        public void getWeiXinOrderManual()
        {
            // Queued so the page is not blocked while web orders are fetched.
            ThreadPool.QueueUserWorkItem(o => { WebOrderHandler.GetWebOrderManual(); });
        }

        public void opeDianCaiBao(bool autoStart)
        {
            // Starts a new AlsaTec.exe with the "diancaibao" argument every time, without the
            // running-instance check that autoOpeDianCaiBao does; autoStart is not read.
            runProcess("AlsaTec.exe", "diancaibao");
        }

        /// <summary>
        /// 打开点菜宝服务
        /// </summary>
        public void autoOpeDianCaiBao(bool autoStart)
        {
            ThreadPool.QueueUserWorkItem(o =>
            {
                int proceessId = -1;
                // process.ini, section PList, key DianCaiBao holds the process id of the service.
                // Text that is not a number makes int.Parse throw, which is caught, so proceessId
                // stays -1.
                string procStr = INIOperationClass.INIGetStringValue(Application.StartupPath + "\\process.ini", "PList", "DianCaiBao", "-1");
                if (!string.IsNullOrEmpty(procStr))
                {
                    try
                    {
                        proceessId = int.Parse(procStr);
                    }
                    catch
                    { }
                }

                int dcbCount = 0;
                Process[] currentProcesses = Process.GetProcesses();
                foreach (Process process in currentProcesses)
                {

                    // Counts processes that share this program's name and either have a main
                    // window title containing the service title or have the stored id. For
                    // example, a stored id of 4321 matches a same-named process with Id 4321 even
                    // if it has no window.
                    if (string.Equals(process.ProcessName, Process.GetCurrentProcess().ProcessName))
                    {
                        if ((process.MainWindowTitle ?? "").Contains("点菜宝服务") || process.Id == proceessId)
                            dcbCount++;
                    }
                }

                // A new service process is launched only when no match was found.
                if (dcbCount <= 0)
                    runProcess("AlsaTec.exe", "diancaibao");
            });
        }


        public void runProcess(string name, string parameters)
        {
            string errorMsg = "";
            Process p = Common.RunProcess(name, parameters, out errorMsg);
            // The error is shown only when no process came back and Common gave a message; a null
            // process with an empty message is silent.
            if (object.Equals(null, p) && !string.IsNullOrEmpty(errorMsg))
                showErrorMsg(errorMsg);
        }

        public bool copy(string orderDishes, string packageDishes, string peiCais)
        {
            // The buffer is created on first use; each call replaces all three entries, so only
            // the latest copy is kept.
            if (copiedList == null)
                copiedList = new Dictionary<string, object>();

            copiedList["OrderZhuoTaiDish"] = orderDishes;
            copiedList["OrderPackageDishDetail"] = packageDishes;
            copiedList["PeiCai"] = peiCais;
            return true;
        }

        public string getCopiedList()
        {
            // Returns "" until copy has been called at least once.
            if (copiedList == null)
                return "";

            System.Web.Script.Serialization.JavaScriptSerializer jSearializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            // Returns a JSON array in a fixed order: order dishes, package details, then side
            // items.
            string result = jSearializer.Serialize(new string[] { copiedList["OrderZhuoTaiDish"].ToString(), copiedList["OrderPackageDishDetail"].ToString(), copiedList["PeiCai"].ToString() });

            return result;
        }

        /// <summary>
        /// 执行远程方法得到远程的服务器上的sqllite的数据
        /// </summary>
        /// <param name="remoteAddr"></param>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string ExecuteRemote(string remoteAddr, string method, dynamic[] parameters)
        {
            // The address and method name are put into an http URL at path /sqlliteremote.
            System.Net.WebRequest request = System.Net.WebRequest.Create("http://" + remoteAddr + "/sqlliteremote?method=" + method);
            // With parameters, the request becomes a POST whose body is the array written by
            // BinaryFormatter; without them it stays a plain GET.
            if (!object.Equals(parameters, null))
            {
                request.Method = "POST";

                System.IO.Stream reqstream = request.GetRequestStream();
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(reqstream, parameters);
                reqstream.Close();
            }

            // GetResponse throws WebException on a failed connection or an error status, and that
            // exception reaches the caller.
            System.Net.WebResponse response = request.GetResponse();

            System.IO.Stream stream = response.GetResponseStream();
            System.IO.StreamReader sr = new System.IO.StreamReader(stream);
            // The whole response body is read as text and returned as-is.
            string result = sr.ReadToEnd();
            sr.Close();

            return result;

        }
    }
}
