/*
 * Holds process-wide configuration as static state: service base URLs, a system-parameter
 * dictionary, and a cache of local settings backed by the appSettings section of the XML config
 * file. initUrl derives the domain from the "defaulturl" local setting, applies the "IsUseHttps"
 * choice and rebuilds the service URL fields from it, so code reading those fields should run
 * after initUrl. GetLocalSetting answers from the in-memory settingList first and falls back to
 * parsing the file; InitLocalSettings preloads that list in one pass. SetLocalSettings writes the
 * file first and then the cache. File access is serialized on lockDataObj, and a corrupt file is
 * restored from a bak copy before giving up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using System.Xml;
using System.Data.OleDb;
using System.Windows.Forms;

using Com.Dalvedex.Data;
using System.Data.SqlClient;

namespace AlsaTec
{
    /// <summary>
    /// 应用程序设置
    /// </summary>
    public class Settings
    {
        //V2正式版
        private const string v2Url = "B61EBD5F695B4BF7E9DF4596178449A3A4B6252ED1CF1D7C94987E7702A656E95F2967252B5D24C987F6C3F4D2221C168D3BED9BA7E7DFBCF83BCA61F57C2554FC52C2FB7C86BB98562FCBA7E90D2212C9EF4B38F1CCAB59EEF32711AB9272FFD0FDADC5750B00097D015415622A41B81C97EAA59AF4DF9250392CDE9801DA6E";
        //V3正式版
        private const string v3Url = "41BC78868CDCB2DF634C420131CA32FDFDEC9386FDE63C91090DC04962934C8AF0382E31704AB6C98F4731459332597A1012752CA2708CF5D729BD8A695D49123987045F046CC136D9278C3A086B589E47F3176AFA33CEBE64A88E1B4FE80643FC5EEC28BDE1DBE0F724BDF0A6BCB215E2147879A97FD7E08D0E748E147B60C1";

        // 以下两个为 V2 的测试环境和demo环境
        private const string testv2Url = "1CA6D8120291761DA5F7D83AE9EB2307B8545D73D75B40CB53B40B2719F4827104130C6CA6E041DF6A97E8902F0F56168CADCFA26AD681FECDA471F40774A98D1DEAC585858641CFF5C85D6311462E9E9B75AE634E0DDA193013AB82323149A0CFEE45D6E0E269F4D4733BF99E22DE3A839AD1A5D8E990E47C234E0E40C5FEB4";
        /// <summary>
        /// In this class the four hex constants are only compared verbatim against the stored
        /// defaulturl value in DefaultUrl.
        /// </summary>
        private const string demov2Url = "2EA1C71575D484B022BB55F98D5CC059AB62076009311F4FF710A5C97076BAACCF2D4999590BD4045C883CC9BA84F24CF1FCF9B3D29B58CD344829DAD2DAF0A11C172AACE9F70D46CBC996C4FA4E77A38EF9D3549E0B306CA42E2927DECC99CB64B01591BCA3E601C5FB9EDFB93D0F64E3454330CC4EF22827927B647B7BF6B7";

        //运行环境
        public static E_Runtime_Environment RuntimeEnvironment = E_Runtime_Environment.test;

        public static E_Runtime_Environment GetRuntimeEnvironment
        {
            get
            {
                if(domain.ToLower().IndexOf("test") > 0)
                    return E_Runtime_Environment.test;
                else if(domain.ToLower().IndexOf("demo") > 0)
                    return E_Runtime_Environment.demo;
                else
                    return E_Runtime_Environment.official;
            }
        }

        //启用域名
        public static string DefaultUrl
        {
            get
            {
                // The value comes through the settings cache, so it may be the raw string last
                // saved by SetLocalSettings. It is trimmed before matching, and an empty or
                // missing value falls back to the v2 address.
                string dUrl = GetLocalSetting<string>("defaulturl", "").Trim();
                if(String.IsNullOrEmpty(dUrl))
                    return "https://v2.cloudpos.example";
                else if(Object.Equals(dUrl, v2Url))
                    return "https://v2.cloudpos.example";
                else if(Object.Equals(dUrl, v3Url))
                    return "https://v3.cloudpos.example";
                else if(Object.Equals(dUrl, testv2Url))
                    return "http://testv2.cloudpos.example";
                else if(Object.Equals(dUrl, demov2Url))
                    return "http://demov2.cloudpos.example";
                return dUrl;
            }
        }

        /// <summary>
        /// Overwritten by initUrl and read by GetRuntimeEnvironment, so the environment reported
        /// before initUrl reflects this default.
        /// </summary>
        public static string domain = "https://localhost/";
        /// <summary>
        /// After initUrl this holds the same host as domain but always with an http scheme.
        /// </summary>
        public static string originDomain = "http://localhost/";
        /// <summary>
        /// These defaults hold only until initUrl replaces them. Afterwards ServerUrl ends in
        /// /QiantaiWeb, and MemberUrl and SCMUrl get their own paths instead of sharing CanYinWeb.
        /// </summary>
        public static string ServerUrl = "http://localhost/CanYinWeb";
        public static string BaseDataUrl = "http://localhost/BaseDataWeb";
        public static string MemberUrl = "http://localhost/CanYinWeb";
        public static string SCMUrl = "http://localhost/CanYinWeb";
        public static string WeiXinUrl = "http://localhost/WeiXinWeb";
        public static string WeiXinSetUrl = "http://localhost/WeiXinManager";
        public static string ReportUrl = "http://localhost/ReportWeb";
        /// <summary>
        /// Both start on test hosts; initUrl switches them to https and picks the test or official
        /// host.
        /// </summary>
        public static string PayCenterUrl = "http://paycentertest.cloudpos.example";
        public static string MessageCenterUrl = "http://messagetest.cloudpos.example/CenterConnection";
        public static string WaiMaiUrl = "http://localhost/WaimaiWeb";
        public static string DeliverUrl = "http://localhost/DeliverWeb";

        public static string PreorderUrl = "http://localhost/PreordainWeb";

        /// <summary>
        /// initUrl picks an official or test host by runtime environment.
        /// </summary>
        public static string ApiUrl = "http://api.cloudpos.example";

        public static string ImageUrl = "http://image.cloudpos.example";

        public static string localPath = "file://" + System.Windows.Forms.Application.StartupPath + "\\Qiantai";

        /// <summary>
        /// 当前操作,输出给服务端tokenvalidation方法用于判断当前缓存
        /// </summary>
        public static string CurrentUserCookie = "";

        /// <summary>
        /// 系统参数
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, object> systemParamList = new System.Collections.Generic.Dictionary<string, object>();

        /// <summary>
        /// 应用程序设置列表
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, object> settingList = new System.Collections.Generic.Dictionary<string, object>();

        /// <summary>
        /// 配置文件
        /// </summary>
        private static string configFile = Directory.GetCurrentDirectory() + "\\AlsaTec.exe.Config";

        /// <summary>
        /// Guards every config file read and write and clearing of settingList. systemParamList is
        /// locked on itself instead.
        /// </summary>
        private static readonly object lockDataObj = new object();

        /// <summary>
        /// An explicitly set cookie takes precedence. Otherwise, inside the DianCaiBao program with
        /// a logged-in user, a cookie is built from the user's JSON.
        /// </summary>
        public static string getCurrentUserCookie()
        {
            if (!String.IsNullOrEmpty(CurrentUserCookie))
                return CurrentUserCookie;
            else if (Common.IsDianCaiBaoProgram && !Object.Equals(Common.dianCaiBaoUser, null))
            {
                // Point-of-sale programs send the serialized user as a cookie named
                // ElteLio_CurrentUser when no explicit cookie has been set.
                return "ElteLio_CurrentUser=" + Common.serialToJson(Common.dianCaiBaoUser);
            }
            // Returns an empty string rather than null when neither source applies.
            return "";
        }

        public static void initUrl()
        {
            string port = Common.getLocalSettings("portnum", "8090");
            Settings.localPath = "http://localhost:" + port;

            //当存储的domain是转换后的地址时，先恢复成未转换的地址
            domain = DefaultUrl;
            // Captured before the scheme is switched, so originDomain keeps the configured host
            // before https conversion is applied.
            originDomain = domain;

            //当用户选择使用Https（默认）
            if (Common.getLocalSettings("IsUseHttps", "1") == "0")
            {
                if (domain.StartsWith("https://", StringComparison.CurrentCultureIgnoreCase))
                    domain = "http://" + domain.Substring(8);
            }
            else
            {
                if (domain.StartsWith("http://", StringComparison.CurrentCultureIgnoreCase))
                    domain = "https://" + domain.Substring(7);
            }

            // originDomain always ends up http regardless of the IsUseHttps choice.
            if (originDomain.StartsWith("https://", StringComparison.CurrentCultureIgnoreCase))
                originDomain = "http://" + originDomain.Substring(8);

            // Paths are appended directly, so the domain must not end with a slash. Trailing
            // slashes are trimmed when values are read from the file, but not in values cached by
            // SetLocalSettings.
            Settings.ServerUrl = domain + "/QiantaiWeb";
            Settings.BaseDataUrl = domain + "/BaseDataWeb";
            Settings.MemberUrl = domain + "/MemberWeb";
            Settings.SCMUrl = domain + "/ScmWeb";

            Settings.WeiXinUrl = domain + "/WeiXinWeb";
            Settings.WeiXinSetUrl = domain + "/WeiXinManager";
            Settings.ReportUrl = domain + "/ReportWeb";
            Settings.PreorderUrl = domain + "/PreordainWeb";

            // Uses the same lowercase substring test as GetRuntimeEnvironment, but always with
            // https.
            Settings.MessageCenterUrl = domain.ToLower().IndexOf("test") > 0 || domain.ToLower().IndexOf("demo") > 0 ? "https://messagetest.cloudpos.example/CenterConnection" : "https://message.cloudpos.example/CenterConnection";

            Settings.WaiMaiUrl = domain + "/WaimaiWeb";
            Settings.DeliverUrl = domain + "/DeliverWeb";
            Settings.PayCenterUrl = GetRuntimeEnvironment == E_Runtime_Environment.official ?
                                                                                            "https://paycenter.cloudpos.example" :
                                                                                            "https://PayTestV2.cloudpos.example";

            Settings.ApiUrl = GetRuntimeEnvironment == E_Runtime_Environment.official ? 
                                                                                        "https://api.cloudpos.example" : 
                                                                                        "http://apitest.cloudpos.example";

            Settings.ImageUrl = GetRuntimeEnvironment == E_Runtime_Environment.official ? 
                                                                                        "https://image.cloudpos.example" : 
                                                                                        "https://imagetestv2.cloudpos.example";

        }

        #region SystemParam

        public static bool containsSystemParam(string key)
        {
            // Dictionary.ContainsKey throws on a null key.
            return systemParamList.ContainsKey(key);
        }

        /// <summary>
        /// Returns null both for a missing key and for a stored null, so callers need
        /// containsSystemParam to tell them apart.
        /// </summary>
        public static object getSystemParam(string key)
        {
            lock (systemParamList)
            {
                if (systemParamList.ContainsKey(key))
                    return systemParamList[key];
            }
            return null;
        }

        /// <summary>
        /// Adds the key or overwrites it; a repeated key replaces the earlier value.
        /// </summary>
        public static void setSystemParam(string key, object value)
        {
            lock (systemParamList)
            {
                systemParamList[key] = value;
            }
        }

        /// <summary>
        /// Returns false when the key was not present.
        /// </summary>
        public static bool removeSystemParam(string key)
        {
            lock (systemParamList)
            {
                return systemParamList.Remove(key);
            }
        }

        public static void clearSystemParamList()
        {
            lock (systemParamList)
            {
                systemParamList.Clear();
            }
        }

        #endregion

        #region LocalSettings

        /// <summary>
        /// Checks only the cache. A key present in the config file but not yet read through
        /// GetLocalSetting or loaded by InitLocalSettings reports false.
        /// </summary>
        public static bool containsLocalSetting(string key)
        {
            return settingList.ContainsKey(key);
        }


        /// <summary>
        /// Empties the whole cache under lockDataObj, so the next GetLocalSetting for any key reads
        /// the config file again.
        /// </summary>
        public static void clearLocalSettingList(string key, object value)
        {
            lock (lockDataObj)
            {
                settingList.Clear();
            }
        }


        /// <summary>
        /// 数据表中获得本机参数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name">参数名称</param>
        /// <param name="defaultValue">默认值</param>
        /// <returns>本机设置</returns>
        private static T GetLocalSettingWithTable<T>(string name, T defaultValue = default(T))
        {
            // The client ID is the SerialNum local setting, read through the cache or the config
            // file.
            string clientid = Settings.GetLocalSetting<string>("SerialNum", "");

            // Both values are passed through EscapeSqlText so embedded quotes stay inside the
            // string literals.
            string sql = "SELECT * FROM SysLocalSettings WHERE ClientID = '" + EscapeSqlText(clientid) + "' AND ParamName = '" + EscapeSqlText(name) + "'";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);

            T result = defaultValue;
            // Only the first matching row is used. Its ParamValue is cast, not converted, so T
            // must match the column's runtime type or the cast throws InvalidCastException.
            if (dt.Rows.Count > 0)
                result = (T)dt.Rows[0]["ParamValue"];
            return result;
        }

        private static string EscapeSqlText(string text)
        {
            // Null becomes an empty string, and each single quote is doubled: "O'Neil" becomes
            // "O''Neil".
            return text == null ? "" : text.Replace("'", "''");
        }


        private static bool excludeParam(string paramName)
        {
            // Matches exactly three names, case-sensitively.
            return Object.Equals("SerialNum", paramName) || Object.Equals("deviceactor", paramName) || Object.Equals("dbconnection", paramName);
        }


        /// <summary>
        /// 从配置文件中获得本机参数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name">参数名称</param>
        /// <param name="defaultValue">默认值</param>
        /// <returns>本机设置</returns>
        private static T GetLocalSettingWithConfig<T>(string name, T defaultValue = default(T))
        {
            // The default is returned when the file is missing, the key has no add node, the node
            // lacks a value attribute, or the value is empty.
            T result = defaultValue;
            lock (lockDataObj)
            {
                if (File.Exists(configFile))
                {
                    XmlDocument xml = new XmlDocument();
                    // With a null resolver, external DTDs and entities referenced by the file are
                    // not fetched.
                    xml.XmlResolver = null;

                    // At most two loads are attempted. If the first throws, resumeTimes is 1, so
                    // the error is logged, the backup is restored and the loop retries. If the
                    // second throws, resumeTimes is 2, so an error is shown and the default
                    // returned. ResumeConfigFile's result is ignored, so without a backup the
                    // second try rereads the same file.
                    int resumeTimes = 0;
                    while (resumeTimes <= 2)
                    {
                        try
                        {
                            ++resumeTimes;
                            xml.Load(configFile);
                            break;
                        }
                        catch (XmlException ex)
                        {
                            Log.WriteLog("配置文件(config)损坏\r\n" + ex.ToString());
                            if (resumeTimes >= 2)
                            {
                                JavaScriptInterop.Instance.showErrorMsg("配置文件损坏");
                                return result;
                            }
                            else
                                ResumeConfigFile();
                        }
                    }

                    XmlElement rootNode = xml.DocumentElement;
                    // The name is placed inside an XPath string literal, and key matching is
                    // case-sensitive.
                    XmlNode addnode = rootNode.SelectSingleNode("appSettings/add[@key='" + name + "']");
                    // The fallback applies only to the kxPort name, compared after trimming.
                    if (Object.Equals(addnode, null) && Object.Equals(name.Trim(), "kxPort"))
                    {
                        addnode = rootNode.SelectSingleNode("appSettings/add[@key='kxport']"); //kxPort 为新版本配置文件，kxport为老版本配置文件
                    }

                    if (!Object.Equals(addnode, null) && !Object.Equals(addnode.Attributes["value"], null))
                    {
                        string resultStr = addnode.Attributes["value"].Value;

                        if (!String.IsNullOrEmpty(resultStr))
                        {
                            //有些配置文件会有多余的斜线，去掉
                            resultStr = resultStr.TrimEnd(new char[] { '/' });

                            result = (T)Convert.ChangeType(resultStr, typeof(T));
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 获得本机设置
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name">参数名称</param>
        /// <param name="defaultValue">默认值</param>
        /// <returns>本机设置</returns>
        public static T GetLocalSetting<T>(string name, T defaultValue = default(T))
        {
            // A cached value of a different type is converted on every read.
            // InitSettingsWithConfig and SetLocalSettings cache strings, so a cached "1" requested
            // as int returns 1.
            if (settingList.ContainsKey(name) && !Object.Equals(settingList[name], null))
            {
                if (!settingList[name].GetType().Equals(typeof(T)))
                {
                    return (T)Convert.ChangeType(settingList[name], typeof(T));
                }
                else
                {
                    return (T)settingList[name];
                }
            }
            else
            {
                // On a miss, or when the cached value is null, the file is read and the result is
                // cached even when it is only the default. Example: with "x" absent,
                // GetLocalSetting("x", "a") caches "a", so a later GetLocalSetting("x", "b")
                // returns "a". A null default is not reused, since a cached null triggers another
                // file read.
                T result = defaultValue;
                result = GetLocalSettingWithConfig<T>(name, defaultValue);
                settingList[name] = result;
                return result;
            }
        }

        /// <summary>
        /// Both paths are recomputed from the current directory at each call, whereas configFile
        /// was fixed when the class was initialized. Returns false when there is no backup;
        /// otherwise returns the result of copying bak\AlsaTec.exe.Config over the current file.
        /// </summary>
        private static bool ResumeConfigFile()
        {
            if (!File.Exists(Directory.GetCurrentDirectory() + "\\bak\\AlsaTec.exe.Config"))
                return false;
            else
                return Common.copyFile(Directory.GetCurrentDirectory() + "\\bak", Directory.GetCurrentDirectory(), "AlsaTec.exe.Config");
        }

        /// <summary>
        /// 保存本机设置
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name">参数名称</param>
        /// <param name="value">参数值</param>
        public static bool SetLocalSettings<T>(string name, T value)
        {
            bool execresult = false;
            // The file is written before the cache, so the cache changes only after a successful
            // save.
            execresult = SetLocalSettingsWithConfig<T>(name, value);

            // The cache stores the value's ToString form, with null as "", the same string form
            // InitSettingsWithConfig loads. Trailing slashes are kept here until the file is
            // reread.
            if (execresult)
                settingList[name] = !object.Equals(null, value) ? (object)value.ToString() : "";
            else
                throw new Exception("保存本机设置出错");

            return execresult;
        }

        /// <summary>
        /// 保存本机设置到配置文件中
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name">参数名称</param>
        /// <param name="value">参数值</param>
        private static bool SetLocalSettingsWithConfig<T>(string name, T value)
        {
            lock (lockDataObj)
            {
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                //创建根节点
                if (File.Exists(configFile))
                {
                    // Same two-attempt restore loop as the reader, but a second failure returns
                    // false, which makes SetLocalSettings throw.
                    int resumeTimes = 0;
                    while (resumeTimes <= 2)
                    {
                        try
                        {
                            ++resumeTimes;
                            xml.Load(configFile);
                            break;
                        }
                        catch (XmlException ex)
                        {
                            Log.WriteLog("配置文件(config)损坏\r\n" + ex.ToString());
                            if (resumeTimes >= 2)
                            {
                                JavaScriptInterop.Instance.showErrorMsg("配置文件损坏");
                                return false;
                            }
                            else
                                ResumeConfigFile();
                        }
                    }
                }
                else
                {
                    // A missing file is replaced by a minimal configuration with an empty
                    // appSettings, which is saved below together with the new entry.
                    xml.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<configuration>\r\n<configSections></configSections>\r\n<startup useLegacyV2RuntimeActivationPolicy=\"true\"><supportedRuntime version=\"v4.0\" sku =\".NETFramework,Version=v4.0\" />  </startup ><appSettings></appSettings> </configuration> ");
                }
                XmlElement rootNode = xml.DocumentElement;
                // An existing file must have an appSettings element directly under its root.
                XmlNode appsettingnode = rootNode.SelectSingleNode("appSettings");

                XmlNode addnode = appsettingnode.SelectSingleNode("add[@key='" + name + "']");
                // An existing add entry keeps its position; a value attribute is created on it if
                // absent.
                if (!Object.Equals(addnode, null))
                {
                    if (Object.Equals(addnode.Attributes["value"], null))
                    {
                        XmlAttribute valueAttr = xml.CreateAttribute("value");
                        addnode.Attributes.Append(valueAttr);
                    }
                    addnode.Attributes["value"].Value = !object.Equals(null, value) ? value.ToString() : "";
                }
                else
                {
                    // A new key is appended as the last add element of appSettings.
                    addnode = xml.CreateNode(XmlNodeType.Element, "add", null);

                    XmlAttribute keyAttr = xml.CreateAttribute("key");
                    keyAttr.Value = name;
                    XmlAttribute valueAttr = xml.CreateAttribute("value");
                    valueAttr.Value = !object.Equals(null, value) ? value.ToString() : "";

                    addnode.Attributes.Append(keyAttr);
                    addnode.Attributes.Append(valueAttr);
                    appsettingnode.AppendChild(addnode);
                }

                //保存
                xml.Save(configFile);

                // Reached only after Save returns; exceptions from Save propagate to the caller.
                return true;
            }
        }

        /// <summary>
        /// 保存本机设置到数据表中
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name">参数名称</param>
        /// <param name="value">参数值</param>
        private static bool SetLocalSettingsWithTable<T>(string name, T value)
        {
            bool result = false;

            // Uses the same client and parameter lookup as GetLocalSettingWithTable.
            string clientid = Settings.GetLocalSetting<string>("SerialNum", "");
            string sql = "SELECT * FROM SysLocalSettings WHERE ClientID = '" + EscapeSqlText(clientid) + "' AND ParamName = '" + EscapeSqlText(name) + "'";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
            if (!object.Equals(null, dt))
            {
                SysLocalSettings localSettings = null;
                if (dt.Rows.Count == 0)
                {
                    // A new row gets a 32-digit GUID in "N" format as UID, with the current user
                    // and time as both the add and the update stamps.
                    localSettings = new SysLocalSettings();
                    localSettings.UID = Guid.NewGuid().ToString("N");
                    localSettings.ParamName = name;
                    localSettings.ParamValue = value.ToString();
                    localSettings.AddUser = localSettings.UpdateUser = Common.getCurrentUserID();
                    localSettings.AddTime = localSettings.UpdateTime = DateTime.Now;
                    sql = localSettings.GetInsertSql();
                }
                else
                {
                    localSettings.ParamName = name;
                    localSettings.ParamValue = value.ToString();
                    localSettings.UpdateUser = Common.getCurrentUserID();
                    localSettings.UpdateTime = DateTime.Now;
                    sql = localSettings.GetUpdateSql();
                }

                // When the query returns no table, nothing is executed and the result stays false.
                result = DataManager.Instance.ExecuteNonQuery(sql);
            }
            return result;
        }

        /// <summary>
        /// 从配置文件加载本机设置
        /// </summary>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        public static bool InitLocalSettings(out string errorMsg)
        {
            // Always returns true. A corrupt-file message arrives only through errorMsg, so
            // callers must check that string rather than the return value.
            errorMsg = "";
            InitSettingsWithConfig(out errorMsg);
            return true;
        }

        /// <summary>
        /// 把配置文件中的设置读入内存
        /// </summary>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        private static bool InitSettingsWithConfig(out string errorMsg)
        {
            // A missing file loads nothing and reports no error.
            errorMsg = "";
            lock (lockDataObj)
            {
                if (File.Exists(configFile))
                {
                    XmlDocument xml = new XmlDocument();
                    xml.XmlResolver = null;

                    int resumeTimes = 0;
                    while (resumeTimes <= 2)
                    {
                        try
                        {
                            ++resumeTimes;
                            xml.Load(configFile);
                            break;
                        }
                        catch (XmlException ex)
                        {
                            Log.WriteLog("配置文件(config)损坏\r\n" + ex.ToString());
                            if (resumeTimes >= 2)
                            {
                                errorMsg = "配置文件损坏";
                                return false;
                            }
                            else
                                ResumeConfigFile();
                        }
                    }

                    XmlElement rootNode = xml.DocumentElement;
                    // Entries without a value attribute are skipped. Every add element with a
                    // value must also carry a key attribute. Keys are trimmed; a duplicate key
                    // overwrites the earlier one, and cached keys absent from the file are kept
                    // because the cache is not cleared first.
                    XmlNodeList addnodes = rootNode.SelectNodes("appSettings/add");
                    foreach (XmlNode node in addnodes)
                    {
                        if (!Object.Equals(node.Attributes["value"], null))
                        {
                            string key = node.Attributes["key"].Value.Trim();
                            string value = node.Attributes["value"].Value;

                            //有些配置文件会有多余的斜线，去掉
                            if (!String.IsNullOrEmpty(value))
                                value = value.TrimEnd(new char[] { '/' }).ToString();

                            // The value is never null here, so every cached entry is a string with
                            // its trailing slashes removed.
                            settingList[key] = !object.Equals(null, value) ? (object)value.ToString() : "";
                        }
                    }
                }
            }
            return true;
        }

        #endregion
    }
}
