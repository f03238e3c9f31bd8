/*
 * Supplies the static helpers a Windows Forms client shares: finding the current staff member,
 * store and group from the saved login cookie or the database, reading and writing configuration
 * rows, converting between DataTables, dictionaries, JSON and XML, and sending HTTP requests.
 * Settings.CurrentUserCookie is the state most of it turns on: identity lookups parse it, IsLogin
 * and the online checks test it, and requests that carry a cookie send a copy rewritten by
 * handleCookie. Database helpers either take a caller's IDbCommand and run on that connection, or
 * open their own connection under DataManager's shared lock. Process, file, registry, hosts-file,
 * encoding and timestamp utilities fill the rest.
 */
using System;
using System.Collections.Generic;
using System.Web.Security;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using System.Drawing;
using System.Net;
using System.IO;
using System.Diagnostics;
using AlsaTec;
using Microsoft.Win32;
using System.Management;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.Collections;
using AlsaTec.DianCaiBao;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Security.AccessControl;
using System.ComponentModel;

namespace AlsaTec
{
    /// <summary>
    /// Every member shown is static or a nested type, so the static fields and properties below act
    /// as process-wide state seen by all callers at once.
    /// </summary>
    public class Common
    {
        private static readonly object lockDataObj = new object();

        public class OrderInfo
        {
            public int DishZengSongNum { get; set; }
            public Boolean DishNumOK { get; set; }
        }

        /// <summary>
        /// 微信查询数据时间
        /// </summary>
        public static Double wxQueryInterval = 300000;

        /// <summary>
        /// Second source of identity: getCurrentUserID falls back to this user's UID when the login
        /// cookie yields none. It is assigned by setDianCaiBaoUser and stays null until something
        /// sets it.
        /// </summary>
        public static DianCaiBao.SysGroupUser dianCaiBaoUser;

        public static string KXProcessName { get; set; }
        public static string CallNumProcessName { get; set; }

        /// <summary>
        /// Written by DataChanged as the database server's clock plus one second, so readers
        /// compare against a moment just after the last recorded change.
        /// </summary>
        public static DateTime UpdateDataFinishTime { get; set; }
    
        /// <summary>
        /// 是否是电话
        /// </summary>
        public static Boolean IsDianCaiBaoProgram { get; set; }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string escapeSqlValue(string value)
        {
            // Doubles every single quote so the value can sit inside a quoted SQL literal, e.g.
            // it's becomes it''s. A null value is returned as null, and concatenating null gives
            // an empty literal. The query builders below pass names and values through here before
            // concatenating them.
            return Equals(null, value) ? value : value.Replace("'", "''");
        }

        #region 处理cookie
        /// <summary>
        /// 处理cookie 去除convert_pdq
        /// </summary>
        public static string handleCookie(string cookie)
        {
            // Starts as the input, so a failure before the rewrite below returns the cookie text
            // as it was passed in.
            string result = cookie;
            try
            {
                if (string.IsNullOrEmpty(cookie))
                {
                    // With no cookie supplied, a cookie string is built from the manager user
                    // returned by QianTai.getManagerUser, serialized through ToJsonString behind
                    // the same ElteLio_CurrentUser= prefix the saved cookie uses. With no manager
                    // user either, an empty string is returned.
                    Dictionary<string, object> user = QianTai.getManagerUser();
                    if (!Equals(null, user))
                        cookie = "ElteLio_CurrentUser=" + ToJsonString(user);
                    else
                        return "";
                }

                // Blanks the user's display name before sending: the text after the TrueName key
                // up to the next comma is taken as the value and swapped for an empty quoted
                // string. Example: {"TrueName":"A","UID":"7"} gives trueNameStr = "A" with its
                // quotes, and the JSON becomes {"TrueName":"","UID":"7"}. If no comma follows the
                // value, Substring throws and the catch returns the unmodified input.
                string str = cookie.Substring(cookie.IndexOf("\"TrueName\":") + 11);
                string trueNameStr = str.Substring(0, str.IndexOf(","));
                // Only the JSON after the ElteLio_CurrentUser= prefix is URL-encoded in the next
                // step, while the prefix stays literal, so quotes, braces and non-ASCII characters
                // travel as encoded text in one Cookie header value.
                result = cookie.Replace("\"TrueName\":" + trueNameStr, "\"TrueName\":\"\"");
                //转换成URL编码格式
                result = "ElteLio_CurrentUser=" + HttpUtility.UrlEncode(
                    result.Substring("ElteLio_CurrentUser=".Length));
            }
            catch (Exception exc)
            {
                Log.WriteLog("Common handleCookie():\r\n" + exc.ToString());
            }
            // Errors are logged rather than thrown, so the HTTP helpers calling this are not
            // interrupted by a malformed cookie.
            return result;
        }
        #endregion

        #region 汉字转十六进制
        /// <summary>
        /// 汉字转十六进制
        /// </summary>
        public static string To16(string s)
        {
            // Encodes the text as GB2312 bytes and concatenates each byte as uppercase
            // hexadecimal.
            System.Text.Encoding enc = System.Text.Encoding.GetEncoding("gb2312");
            byte[] bytes = enc.GetBytes(s);
            string str = "";
            for (int i = 0; i < bytes.Length; i++)
            {
                // {0:X} does not pad, so a byte below 0x10 contributes one character instead of
                // two; for example byte 0x0A appends "A".
                str += string.Format("{0:X}", bytes[i]);
            }
            return str;
        }
        #endregion


        #region 十六进制转汉字
        /// <summary>
        /// 十六进制转汉字
        /// </summary>
        public static string To32(string hex)
        {
            if (hex == null)
                throw new ArgumentNullException("hex");

            // An odd-length string gets "20" appended before pairing; the byte count is then the
            // new length halved with integer division, so a final unpaired character is ignored.
            // Example: "ABC" becomes "ABC20", length 5, giving two bytes from "AB" and "C2".
            if (hex.Length % 2 != 0)
            {
                hex += "20";//空格
            }

            // 需要将 hex 转换成 byte 数组。
            byte[] bytes = new byte[hex.Length / 2];

            // Each byte comes from the two characters at position i*2; any pair that is not valid
            // hex is turned into an ArgumentException naming the hex parameter, replacing the
            // parse error.
            for (int i = 0; i < bytes.Length; i++)
            {
                try
                {
                    // 每两个字符是一个 byte。
                    bytes[i] = byte.Parse(hex.Substring(i * 2, 2),
                    System.Globalization.NumberStyles.HexNumber);
                }
                catch
                {
                    // Rethrow an exception with custom message.
                    throw new ArgumentException("hex is not a valid hex number!", "hex");
                }
            }

            // Decoding uses the same GB2312 code page that To16 encodes with.
            System.Text.Encoding enc = System.Text.Encoding.GetEncoding("gb2312");
            return enc.GetString(bytes);
        }
        #endregion


        #region 获取当前员工的ID
        /// <summary>
        /// 获取当前员工的ID
        /// </summary>
        /// <returns></returns>
        public static string getCurrentUserID()
        {
            // Starts empty; the cookie's UID is used when the cookie parses, and the result stays
            // empty when neither the cookie nor dianCaiBaoUser supplies an ID.
            string currentUserID = "";
            Dictionary<string, object> user = getCurrentUserCookie();
            // The dictionary is indexed directly, so a parsed cookie without a UID member throws
            // KeyNotFoundException to the caller.
            if (user != null)
                currentUserID = user["UID"].ToString();
            
            // Tests for empty rather than null, so an empty UID in the cookie also falls through
            // to dianCaiBaoUser.
            if(string.IsNullOrEmpty(currentUserID) && !Equals(null,dianCaiBaoUser))
                currentUserID = dianCaiBaoUser.UID;

            return currentUserID;
        }
        #endregion

        #region 获取当前员工姓名
        /// <summary>
        /// 获取当前员工姓名
        /// </summary>
        /// <returns></returns>
        public static string getCurrentUserName()
        {
            string currentUserName = "";

            // Prefers the user record from getCurrentUser, which queries SysGroupUser by the
            // cookie UID or returns the parsed cookie when that row is missing; only when it
            // yields null is TrueName parsed straight from the saved cookie JSON.
            Dictionary<string, object> user = getCurrentUser();
            if (user != null)
                currentUserName = user["TrueName"].ToString();
            else if (!string.IsNullOrEmpty(Settings.CurrentUserCookie))
            {
                //note:  [TrueName] [varchar](20) NULL,  很短的文本类型的字段，也会导致设置cookie时变成超长，接口验证问题
                currentUserName = ((JObject)JsonConvert.DeserializeObject(
                           Settings.CurrentUserCookie.Replace("ElteLio_CurrentUser=", "")))["TrueName"].ToString();
            }
            return currentUserName;
        }
        #endregion

        #region 获取StoreID
        /// <summary>
        /// 获取StoreID
        /// </summary>
        /// <returns></returns>
        public static string getStoreID()
        {
            string storeID = "";

            // The store comes first from the first row of SysStoreInfo; a null table returns the
            // empty string at once, without trying the user fallbacks below.
            DataTable dt = getTable("SysStoreInfo",null);
            if (Equals(null, dt))
               return storeID;

           if (dt.Rows.Count > 0)
                storeID = dt.Rows[0]["UID"].ToString();
            // An empty table, or an empty UID in its first row, falls back to the StoreID of the
            // current user record and then of the raw cookie JSON, in the same order
            // getCurrentUserName uses.
            if (string.IsNullOrEmpty(storeID))
            {
                Dictionary<string, object> user = getCurrentUser();
                if (user != null)
                    storeID = user["StoreID"].ToString();
                else if (!string.IsNullOrEmpty(Settings.CurrentUserCookie))
                    storeID = ((JObject)JsonConvert.DeserializeObject(
                        Settings.CurrentUserCookie.Replace("ElteLio_CurrentUser=", "")))["StoreID"].ToString();
            }
            return storeID;
        }
        #endregion

        #region 获取GroupID
        /// <summary>
        /// 获取GroupID
        /// </summary>
        /// <returns></returns>
        public static string getGroupID()
        {
            string groupID = "";

            // Same lookup order as getStoreID, against SysGroupInfo and the GroupID member: table
            // first, then the user record, then the raw cookie.
            DataTable dt = getTable("SysGroupInfo", null);
            if (Equals(null,dt))
                return groupID;

            if (dt.Rows.Count > 0)
                groupID = dt.Rows[0]["UID"].ToString();
            if (string.IsNullOrEmpty(groupID))
            {
                Dictionary<string, object> user = getCurrentUser();
                if (user != null)
                    groupID = user["GroupID"].ToString();
                else if (!string.IsNullOrEmpty(Settings.CurrentUserCookie))
                    groupID = ((JObject)JsonConvert.DeserializeObject(
                        Settings.CurrentUserCookie.Replace("ElteLio_CurrentUser=", "")))["GroupID"].ToString();
            }
            return groupID;
        }
        #endregion

        #region 获取StoreName
        /// <summary>
        /// 获取StoreName
        /// </summary>
        /// <returns></returns>
        public static string getStoreName()
        {
            string storeName = "";

            // Reads the first SysStoreInfo row's StoreName with surrounding spaces trimmed; an
            // empty table gives the empty string. Unlike getStoreID there is no fallback to the
            // user record or cookie.
            DataTable dt = getTable("SysStoreInfo", null);
            if (dt.Rows.Count > 0)
                storeName = dt.Rows[0]["StoreName"].ToString().Trim();

            return storeName;
        }
        #endregion


        public static string decimalFormatter(decimal value, int precision)
        {
            // Formats to the requested number of decimals, then deletes the text made of a point
            // followed by precision zeros wherever it occurs. With precision 2,
            // ".".PadRight(3,'0') is ".00", so 5m gives "5.00" and then "5", while 5.5m gives
            // "5.50" and stays as is.
            string str = value.ToString("F"+precision.ToString()).Replace("."
                .PadRight(precision + 1,'0'), "");
            // A small negative value can round to negative zero, e.g. -0.001m with precision 2
            // becomes "-0.00", then "-0", and is shown as "0".
            if (str == "-0")
                str = "0";
            return str;
        }

        public static string decimalFormatter(double value,int precision)
        {
            string str = value.ToString("F" + precision.ToString()).Replace("."
                .PadRight(precision, '0'), "");
            if (str == "-0")
                str = "0";
            return str;
        }

        public static string decimalFormatter(double value)
        {
            // Two-decimal form with a ".00" removed: 3.0 gives "3", 3.5 gives "3.50", and 2.004
            // rounds to "2.00" and gives "2".
            string str = value.ToString("F2").Replace(".00", "");
            if (str == "-0")
                str = "0";
            return str;
        }

        public static string decimalFormatter(decimal value)
        {
            // Decimal counterpart of the overload above, with the same ".00" removal and the same
            // "-0" correction.
            string str = value.ToString("F2").Replace(".00", "");
            if (str == "-0")
                str = "0";
            return str;
        }

        
        /// <summary>
        /// 金额格式化
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string decimalMoneyFormatter(decimal value)
        {
            // Money text keeps both decimals, e.g. 12m gives "12.00"; only the negative-zero form
            // "-0.00", produced by rounding a tiny negative amount, is rewritten to "0.00".
            string str = value.ToString("F2");
            if (str == "-0.00")
                str = "0.00";
            return str;
        }

        /// <summary>
        /// 金额格式化 浮点类型
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string decimalMoneyFormatter(float value)
        {
            // Float version; the float is rounded to two decimals by its own formatting before the
            // same negative-zero check.
            string str = value.ToString("F2");
            if (str == "-0.00")
                str = "0.00";
            return str;
        }

        /// <summary>
        /// 金额格式化 转化成decimal
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static decimal parseFormattedFloatNum(decimal value)
        {
            // Rounds to two decimal places by formatting and parsing back, e.g. 1.2345m becomes
            // "1.23" and then 1.23m. Both steps use the current culture, so they agree on the
            // decimal separator.
            return decimal.Parse(decimalMoneyFormatter(value));
        }

        /// <summary>
        /// JSON字符串转为字典数组
        /// </summary>
        /// <param name="jsonArrayStr"></param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> ToDictionaryList(string jsonArrayStr)
        {
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            // A null or empty string yields an empty list rather than an error.
            if (string.IsNullOrEmpty(jsonArrayStr))
                return list;

            // The text must be a JSON array: anything else fails the JArray cast and throws to the
            // caller.
            JArray jario = (JArray)JsonConvert.DeserializeObject(jsonArrayStr);
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            foreach (JToken jtoken in jario)
            {
                // Each element is written back to text and read by JavaScriptSerializer, so nested
                // objects arrive as Dictionary<string, object> rather than Json.NET token types,
                // which is the shape CloneObject knows how to copy.
                list.Add(serializer.Deserialize<Dictionary<string, object>>(jtoken.ToString()));
            }

            return list;
        }

        public static Dictionary<string, object> ToDictionary(DataRow dr)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();

            foreach (DataColumn dc in dr.Table.Columns)
            {
                // One entry per column, keyed by column name; values are copied as stored in the
                // row, so a SQL NULL appears as DBNull.Value, not null.
                dic.Add(dc.ColumnName, dr[dc.ColumnName]);
            }

            return dic;
        }

        public static List<Dictionary<string, object>> ToDictionaryList(DataTable dt)
        {
            // A null table yields an empty list, so callers can iterate without a null check.
            if (Equals(null, dt))
                return new List<Dictionary<string, object>>();

            // Builds one dictionary per row, in row order, using the table's column names as keys,
            // the same shape ToDictionary(DataRow) produces.
            List<Dictionary<string, object>> list = dt.Rows.Cast<DataRow>().Select(x => {
                                                            Dictionary<string, object> dic = new Dictionary<string, object>();

                                                            foreach (DataColumn dc in dt.Columns)
                                                            {
                                                                dic.Add(dc.ColumnName, x[dc.ColumnName]);
                                                            }

                                                            return dic;
                                                        }).ToList();

            return list;
        }

        public static List<Dictionary<string, object>> ToDictionaryList(DataRow[] drs)
        {
            // Columns come from each row's own Table, so rows taken from different tables each
            // keep their own keys. A null array makes Cast throw.
            List<Dictionary<string, object>> list = drs.Cast<DataRow>().Select(x => {
                                                            Dictionary<string, object> dic = new Dictionary<string, object>();

                                                            foreach (DataColumn dc in x.Table.Columns)
                                                            {
                                                                dic.Add(dc.ColumnName, x[dc.ColumnName]);
                                                            }

                                                            return dic;
                                                         }).ToList();
            return list;
        }

        /// <summary>
        /// json字符串转为键值对
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static Dictionary<string, object> ToDictionary(string jsonStr)
        {
            // Json.NET leaves nested objects and arrays as JObject and JArray in this dictionary,
            // unlike ToDictionaryList(string), which yields nested dictionaries.
            return JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonStr);
        }

        public static object CloneObject(Dictionary<string, object> obj)
        {
            // A null input returns null; the result is typed object, so callers cast it back to a
            // dictionary.
            if (Equals(null, obj))
                return null;

            // Reuses the source comparer, so a case-insensitive source dictionary stays
            // case-insensitive in the copy.
            Dictionary<string, object> ret = new Dictionary<string, object>(obj.Comparer);

            foreach (KeyValuePair<string, object> pair in obj)
            {
                // Each value goes through cloneValue, which recurses into nested dictionaries and
                // lists of dictionaries.
                ret.Add(pair.Key, cloneValue(pair.Value));
            }

            return ret;
        }

        private static object cloneValue(object value)
        {
            // Copies only two shapes: a Dictionary<string, object>, cloned recursively, and a
            // List<Dictionary<string, object>>, cloned element by element into a new list.
            // Anything else, including arrays, ArrayList and JObject, is returned as the same
            // reference, so the copy shares those values with the source.
            Dictionary<string, object> dic = value as Dictionary<string, object>;
            if (!Equals(null, dic))
                return CloneObject(dic);

            List<Dictionary<string, object>> list = value as List<Dictionary<string, object>>;
            if (!Equals(null, list))
                return list.Select(x => (Dictionary<string, object>)CloneObject(x)).ToList();

            return value;
        }

        public static Dictionary<string, object> getCurrentUserCookie()
        {
            try
            {
                // Returns null when no one is logged in, meaning the saved cookie is empty.
                if (!string.IsNullOrEmpty(Settings.CurrentUserCookie))
                {
                    // The saved cookie is the prefix ElteLio_CurrentUser= followed by JSON;
                    // removing the prefix leaves the user object to parse. A parse failure is
                    // logged and also reported as null.
                    string jsonStr = Settings.CurrentUserCookie.Replace("ElteLio_CurrentUser=", "");
                    return JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonStr);
                }
                return null;
            }
            catch (Exception e)
            {
                Log.WriteLog("Common getCurrentUserCookie():\r\n" + e.ToString());
                return null;
            }
        }

        public static Dictionary<string, object> getCurrentUser()
        {
            return getCurrentUser(null);
        }

        /// <summary>
        /// Resolves the user record in three stages: UID from getCurrentUserID, then the
        /// SysGroupUser row with that UID, then the cookie's own fields when the row is absent. No
        /// UID means null without any query.
        /// </summary>
        public static Dictionary<string, object> getCurrentUser(IDbCommand cmd)
        {
            try
            {
                string uid = getCurrentUserID();

                if (!string.IsNullOrEmpty(uid))
                {
                    // The UID is passed through escapeSqlValue before going into the quoted
                    // literal.
                    string sql = "SELECT * FROM SysGroupUser WHERE UID = '" + escapeSqlValue(uid) + "'";
                    DataTable dt = null;
                    // With a command supplied, the query runs through that command and so on the
                    // caller's connection; otherwise DataManager runs it on a connection of its
                    // own.
                    if (!Equals(null, cmd))
                        dt = DataManager.Instance.executeQuery(cmd, sql, null);
                    else
                        dt = DataManager.Instance.executeQueryReturnTable(sql, null);
                    // A found row becomes a column-name dictionary; a null table or no row falls
                    // back to the cookie dictionary, so a user whose row is absent from this
                    // database still resolves from the cookie fields.
                    if (!Equals(null, dt) && dt.Rows.Count > 0)
                    {
                        Dictionary<string, object> dic = Common.ToDictionary(dt.Rows[0]);
                        if (dic.Count > 0)
                            return dic;
                        else
                            return null;
                    }
                    else
                        return getCurrentUserCookie();
                }
                return null;
            }
            catch (Exception e)
            {
                // Any failure, including a query error, is logged and reported as null, the same
                // answer as not logged in.
                Log.WriteLog("Common getCurrentUser():\r\n" + e.ToString());
                return null;
            }
        }

        public static void setDianCaiBaoUser(DianCaiBao.SysGroupUser user)
        {
            dianCaiBaoUser = user;
        }

        /// <summary>
        /// 序列化对象
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="type"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool SerializeObject(string filePath, Type type, object obj)
        {
            try
            {
                // FileMode.Create creates the file or truncates an existing one, so the new XML
                // replaces whatever was there.
                FileStream fs = new FileStream(filePath, FileMode.Create);
                //序列化对象
                XmlSerializer xs = new XmlSerializer(type);
                // XmlSerializer is built for the given type, which must be public and have a
                // parameterless constructor for XML serialization to work.
                xs.Serialize(fs, obj);

                fs.Close();
                return true;
            }
            catch (Exception e)
            {
                Log.WriteLog("Common SerializeObject() : filePath : " + filePath + "\r\n" + e.ToString());
                // Failure returns false after logging; by then the file may already have been
                // created or truncated.
                return false;
            }
        }

        /// <summary>
        /// 反序列化对象
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static object DeserializeObject(string filePath, Type type)
        {
            object obj = null;
            try
            {
                // Opens read-only, so the file must already exist; a missing file or XML that does
                // not match the type is logged and null is returned.
                FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                //反序列化操作(无须调用close()方法)
                XmlSerializer xs = new XmlSerializer(type);

                obj = xs.Deserialize(fs);

                return obj;
            }
            catch (Exception e)
            {
                Log.WriteLog("Common DeserializeObject() : filePath : " + filePath + "\r\n" + e.ToString());
                return obj;
            }
        }

        public static HandleResult DeserializeResultObj(string json)
        {
            // Starts as a failure result with a conversion-error message, which is what the caller
            // gets when the JSON cannot be read into a HandleResult.
            HandleResult result = new HandleResult(false, "转换HandleResult对象出错", "");

            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();

                // JavaScriptSerializer maps JSON members onto HandleResult properties by name;
                // text it cannot read throws and leaves the default failure result in place.
                result = (HandleResult)serializer.Deserialize(json, typeof(HandleResult));
            }
            catch (Exception e)
            {
                Log.WriteLog("Common DeserializeResultObj() : jsonStr : " + json + "\r\n" + e.ToString());
            }

            return result;
        }


        /// <summary>
        /// 客户端反序列化Json字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="json"></param>
        /// <returns></returns>
        public static T CustomDeserialize<T>(string json)
        {
            // default(T), null for reference types, is what the caller gets when deserialization
            // fails.
            T dbObj = default(T);
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // Registers MyJSConverter, whose Deserialize turns values that are not bools into
                // bool properties by comparing their text with "1".
                serializer.RegisterConverters(new JavaScriptConverter[] { new MyJSConverter() });
                dbObj = (T)serializer.Deserialize(json, typeof(T));
            }
            catch (Exception e)
            {
                Log.WriteLog("Common CustomDeserialize() : json : " + json + "\r\n" + e.ToString());
            }
            return dbObj;
        }

        /// <summary>
        /// 客户端序列化Json字符串
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string CustomSerialize(object obj)
        {
            string json = "";
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                serializer.RegisterConverters(new JavaScriptConverter[] { new MyJSConverter() });
                // A failure is logged and yields an empty string.
                json = serializer.Serialize(obj);
            }
            catch (Exception e)
            {
                Log.WriteLog("Common CustomSerialize():\r\n" + e.ToString());
            }
            return json;
        }

        /// <summary>
        /// 获得营业起始时间
        /// </summary>
        /// <returns></returns>
        public static DateTime getYingYeBeginTime(string beginDate)
        {
            // Takes the enabled BaseCanBie rows from the cache ordered by SeqID; the first one's
            // StartTime sets the start of the business day. With no enabled rows, the date string
            // is parsed as is, which gives midnight when it holds only a date.
            DataRow[] drs = Cache.Instance.GetBaseDataRows("BaseCanBie", "IsEnable = 1", "SeqID");
            if (drs.Length == 0)
                return DateTime.Parse(beginDate);
            else
            {
                Dictionary<string, object> entity = Common.ToDictionary(drs[0]);
                TimeSpan time;
                // StartTime may come back as a TimeSpan, from a time column, or as a DateTime, so
                // both are reduced to a time of day.
                if (entity["StartTime"] is TimeSpan)
                    time = (TimeSpan)entity["StartTime"];
                else
                    time = ((DateTime)entity["StartTime"]).TimeOfDay;
                // Hours, minutes and seconds are appended without zero padding, e.g. a StartTime
                // of 09:05:00 appends " 9:5:0", which DateTime.Parse accepts as 09:05:00.
                DateTime result = DateTime.Parse(
                     beginDate + " " + time.Hours.ToString()
                     + ":" + time.Minutes.ToString() + ":" + time.Seconds.ToString());
                return result;
            }
        }

        public static string GetHostName() 
        {
           // The local machine's host name as DNS reports it, with surrounding whitespace trimmed.
           return Dns.GetHostName().Trim();
        }

        public static bool hasResumePrinterData { get; set; }

        public static bool convertToBool(object o)
        {
            try
            {
                // Null gives false, a boxed bool is returned as is, and any other value is true
                // only when its trimmed text is "1" or "true" in any letter case: " True " gives
                // true, while "2" and "yes" give false.
                if (Equals(null, o))
                    return false;
                else if (o is Boolean)
                    return (Boolean)o;
                else if (o.ToString().Trim().Equals("1") || o.ToString().Trim().ToUpper().Equals("TRUE"))
                    return true;
            }
            catch 
            {
            }
           

            // Every path that does not return above, including an exception from ToString, ends as
            // false.
            return false;
        }

        #region 获取系统配置参数
        public static string getSystemConfig(string configName, string defaultValue)
        {
            // Values are cached in Settings by name; a cached non-null value is returned without
            // touching the database.
            if (Settings.containsSystemParam(configName))
            {
                object cacheValue = Settings.getSystemParam(configName);
                if (!Equals(null, cacheValue))
                    return cacheValue.ToString();
            }
            
            string result = defaultValue;
            // with(nolock) is a SQL Server table hint, so this lookup is written for SQL Server.
            string sql = "SELECT * FROM BaseSystemConfig with(nolock) WHERE SystemConfigName = '" + escapeSqlValue(configName) + "'";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
            if(!Equals(null,dt))
            {
                List<Dictionary<string, object>> list = Common.ToDictionaryList(dt);
                // The first row's value is used; when BaseSystemConfig has no row,
                // BaseSystemConfigDefault is queried next with the same name.
                if (list.Count > 0)
                    result = list[0]["SystemConfigValue"].ToString();
                else
                {
                    sql = "SELECT * FROM BaseSystemConfigDefault with(nolock) WHERE SystemConfigName = '" + escapeSqlValue(configName) + "'";
                    dt = DataManager.Instance.executeQueryReturnTable(sql, null);
                    if (!Equals(dt, null))
                    {
                        List<Dictionary<string, object>> list1 = Common.ToDictionaryList(dt);
                        if (list1.Count > 0)
                            result = list1[0]["SystemConfigValue"].ToString();
                    }
                }
            }
            
            // Whatever was found is cached, or the caller's default when neither table had a row
            // or the first query returned null, so later calls return it without querying until
            // another write to the cache replaces it.
            Settings.setSystemParam(configName, result);
            
            return result;
        }
        #endregion

        public static bool setSystemConfig(string configName, string value)
        {
            // Updates an existing row only; no row is inserted, so a name missing from
            // BaseSystemConfig stays missing there.
            string sql = "UPDATE BaseSystemConfig SET SystemConfigValue = '" + escapeSqlValue(value)
                + "' WHERE SystemConfigName = '" + escapeSqlValue(configName) + "'";
            bool result = DataManager.Instance.ExecuteNonQuery(sql);
            // The cache is written only when the update reports success, keeping getSystemConfig's
            // cached value in step with the database.
            if(result)
               Settings.setSystemParam(configName, value);

            return result;
        }

        /// <summary>
        /// 获取本地参数
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Dictionary<string, object> getLocalParams(IDbCommand cmd, string name)
        {
            // Reads a LocalParams row through the caller's command; for SQL Server the query adds
            // ROWLOCK after the table name.
            string sql = "SELECT * FROM LocalParams WHERE Name = '"
               + escapeSqlValue(name) + "'";
            if (DataManager.usingSqlServer)
                sql = "SELECT * FROM LocalParams ROWLOCK WHERE Name = '"
               + escapeSqlValue(name) + "'";
            DataTable dt = DataManager.Instance.executeQuery(cmd, sql, null);
            List<Dictionary<string, object>> list = ToDictionaryList(dt);
            // Only the first row is returned; no row gives null.
            if (list.Count > 0)
                return list[0];
            else
                return null;
        }

        public static string getLocalParamsValue(IDbCommand cmd ,string name,string defaultValue)
        {
            string sql = "SELECT * FROM LocalParams WHERE Name = '"
               + escapeSqlValue(name) + "'";
            if (DataManager.usingSqlServer)
                sql = "SELECT * FROM LocalParams ROWLOCK WHERE Name = '"
               + escapeSqlValue(name) + "'";
            DataTable dt = DataManager.Instance.executeQuery(cmd, sql, null);
            List<Dictionary<string, object>> list = ToDictionaryList(dt);
            // The Value column of the first row wins; with no row the default is returned. A null
            // table also gives the default, because ToDictionaryList returns an empty list for it.
            string result = defaultValue;
            if (list.Count > 0)
                result = list[0]["Value"].ToString();

            return result;
        }

        public static string getLocalParamsValue(string name, string defaultValue)
        {
            // Takes DataManager's shared lock for the whole open-query-close cycle, so these
            // self-contained overloads do not interleave with other code holding the same lock.
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = null;
                try
                {
                    conn = DataManager.Instance.GetConnection();
                    IDbCommand cmd = conn.CreateCommand();

                    return getLocalParamsValue(cmd, name, defaultValue);
                }
                catch (Exception e)
                {
                    Log.WriteLog("Common getLocalParamsValue(string name,string defaultValue):\r\n"+e.ToString());
                    return defaultValue;
                }
                finally
                {
                    // Closing in finally releases the connection whether the query returned
                    // normally or threw.
                    DataManager.Instance.CloseConnection(conn);
                }
            }
        }

        public static Dictionary<string, object> getLocalParams(string name)
        {
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = null;
                try
                {
                    conn = DataManager.Instance.GetConnection();
                    IDbCommand cmd = conn.CreateCommand();

                    return getLocalParams(cmd, name);
                }
                catch (Exception e)
                {
                    Log.WriteLog("Common getLocalParams(string name):\r\n" + e.ToString());
                    return null;
                }
                finally
                {
                    DataManager.Instance.CloseConnection(conn);
                }
            }
        }

        public static bool setLocalParams(IDbCommand cmd,string name, string value)
        {
            // Upsert in two steps on the caller's command: read by Name, then insert when absent
            // or update when present.
            bool result = false;
            string sql = "SELECT * FROM LocalParams WHERE Name = '"
                +escapeSqlValue(name)+ "'";
            DataTable dt = DataManager.Instance.executeQuery(cmd, sql, null);
             // A null read result skips the write and returns false.
             if (!Equals(null, dt))
            {
                if (dt.Rows.Count == 0)
                {
                    // New rows get a fresh GUID from JavaScriptInterop, an empty Memo, and one
                    // timestamp for both AddTime and UpdateTime, since both columns use
                    // placeholder {4}.
                    sql = string.Format("INSERT INTO LocalParams(UID,Name,Value,Memo,AddTime,UpdateTime) "
                        +"VALUES('{0}','{1}','{2}','{3}','{4}','{4}')", JavaScriptInterop.Instance.getGuid(), escapeSqlValue(name), escapeSqlValue(value), "",
                        DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
                }
                else
                {
                    // The update rewrites Value and UpdateTime for every row with that Name, so
                    // rows sharing a name are all changed together.
                    sql = string.Format("UPDATE LocalParams SET Value = '{0}',UpdateTime='{1}' WHERE Name = '{2}'",
                        escapeSqlValue(value), DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), escapeSqlValue(name));
                }

                // The write goes through executeSpecial on the same command, so it runs on the
                // read's connection.
                result = JavaScriptInterop.Instance.executeSpecial(cmd, sql);
            }

            return result;
        }

        public static bool setLocalParams(string name, string value)
        {
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = null;
                try
                {
                    conn = DataManager.Instance.GetConnection();
                    IDbCommand cmd = conn.CreateCommand();

                    return setLocalParams(cmd, name, value);
                }
                catch (Exception e)
                {
                    Log.WriteLog("Common setLocalParams(string name,string value):\r\n" + e.ToString());
                    return false;
                }
                finally
                {
                    DataManager.Instance.CloseConnection(conn);
                }
            }
        }

        public static void killProcess(string progressName)
        {
            try
            {
                if (string.IsNullOrEmpty(progressName))
                    return;
                // The name is the process name without the .exe extension, as
                // Process.GetProcessesByName expects; every match is killed.
                Process[] ps = Process.GetProcessesByName(progressName);
                if (!Equals(null, ps) && ps.Length != 0)
                {
                    foreach (Process p in ps)
                    {
                        // An exception from one Kill leaves the loop, so processes after it in the
                        // array are not killed; the error is logged.
                        p.Kill();
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("Common killProgress():progressName:" + progressName + "\r\n" + e.ToString());
            }
        }

        public static float measureText(Control control, String str,Font f) {

 	        // Measures in pixels with the control's own Graphics, so the result follows that
 	        // control's display resolution.
 	        Graphics g = control.CreateGraphics();
           
            g.PageUnit = GraphicsUnit.Pixel;

            // Adds 5 pixels to the measured string width.
            return g.MeasureString(str, f).Width + 5;
        }

        #region 把汉字转化成base64编码
        /// <summary>
        /// 把汉字转化成base64编码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string encodeBase64(string code)
        {
            string encode = "";

            // Text is encoded as GB18030 before Base64, so decodeBase64 reads the bytes back with
            // the same code page.
            byte[] bytes = Encoding.GetEncoding("GB18030").GetBytes(code);
            try
            {
                // Should the Base64 step throw, the original text is returned instead of its
                // encoding.
                encode = Convert.ToBase64String(bytes);
            }
            catch
            {
                encode = code;
            }

            return encode;
        }
        #endregion

        #region 把base64编码转化成汉字
        /// <summary>
        /// 把base64编码转化成汉字
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string decodeBase64(string code)
        {
            string decode = "";
            // Null or empty input returns an empty string.
            if (string.IsNullOrEmpty(code))
                return decode;

            // Conversion from Base64 sits outside the try, so malformed input throws
            // FormatException to the caller; only the GB18030 decoding falls back to returning the
            // input.
            byte[] bytes = Convert.FromBase64String(code);
            try
            {
                decode = Encoding.GetEncoding("GB18030").GetString(bytes);
            }
            catch
            {
                decode = code;
            }

            return decode;
        }
        #endregion

        //默认密钥

        protected static string sKey = "YOUR_DES_KEY";

        #region DES加密
        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="Text"></param>
        /// <param name="key">加密key</param>
        /// <returns></returns>
        public static byte[] DESEncrypt(string Text, string key = "")
        {
            // A null or empty key selects sKey, so encryption and decryption agree as long as both
            // sides omit the key or pass the same one.
            key = string.IsNullOrEmpty(key) ? sKey : key;
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] inputByteArray = Encoding.UTF8.GetBytes(Text);
            // Key and IV are the same 8 bytes: the first eight characters of the uppercase
            // hexadecimal MD5 of the key string, taken as ASCII. DES needs exactly 8 key bytes,
            // which this slice supplies.
            des.Key = ASCIIEncoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(key, "md5").Substring(0, 8));
            des.IV = ASCIIEncoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(key, "md5").Substring(0, 8));
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock writes the padded last block into the memory stream before its bytes
            // are read out; without it the final block would be missing from the result.
            cs.FlushFinalBlock();
            byte[] ret = ms.ToArray();
            return ret;
        }
        #endregion

        /// <summary>
        /// DES解密
        /// </summary>
        /// <param name="inputByteArray"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string DESDecrypt(byte[] inputByteArray, string key = "")
        {
            key = string.IsNullOrEmpty(key) ? sKey : key;
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Key = ASCIIEncoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(key, "md5").Substring(0, 8));
            des.IV = ASCIIEncoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(key, "md5").Substring(0, 8));
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            // Reverses DESEncrypt with the same key and IV derivation and reads the plaintext as
            // UTF-8; bytes encrypted under a different key fail during FlushFinalBlock or come out
            // garbled.
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        #region 获取服务器时间
        /// <summary>
        /// 获取服务器时间
        /// </summary>
        public static bool GetServerTime(out DateTime serverTime)
        {
            bool result = false;
            // Defaults to the local clock, so the out value is set even when the request fails.
            serverTime = DateTime.Now;

            // The request is sent without the login cookie, so the offline-mode gate in GetHttp
            // does not block it.
            string url = Settings.originDomain + "/qiantaiweb/AjaxHandler.ashx?methodName=GetServerTimeHandler";
            ResponsedResult response = GetHttp(url, false);
            if (response.result)
            {
                // The body is read as a HandleResult whose Data holds the server time as text; a
                // missing Data throws to the caller.
                HandleResult handleResult = DeserializeResultObj(response.value.ToString());

                // A failed parse sets serverTime to DateTime.MinValue, replacing the local-clock
                // default, and returns false.
                result = DateTime.TryParse(handleResult.Data.ToString(),out serverTime);

                // A successful time is also saved in local settings under ServerTime in sortable
                // form.
                if(result)
                    Settings.SetLocalSettings<string>("ServerTime",serverTime.ToString("yyyy-MM-ddTHH:mm:ss"));
            }

            return result;
        }

        /// <summary>
        /// 调整本地系统时间基于服务器时间
        /// </summary>
        /// <param name="serverTime"></param>
        /// <returns></returns>
        public static bool ajudgeLocalTimeBaseServer(out DateTime serverTime)
        {
            bool result = false;
            serverTime = DateTime.Now;
            try
            {
                // On success the Windows clock is set to the server time through SystemTimeManage;
                // any exception is logged and reported as false.
                if (GetServerTime(out serverTime))
                {
                    SystemTimeManage.setSystemTime(serverTime);
                    result = true;
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("Common ajudgeLocalTimeBaseServer():" + e.ToString());
            }
           
            return result;
        }


        #endregion

        #region 是否离线时登录
        /// <summary>
        /// 是否离线时登录
        /// </summary>
        /// <returns></returns>
        public static bool IsLogin()
        {
            // Logged in simply means a non-empty saved cookie, whether the session started online
            // or offline.
            return !string.IsNullOrEmpty(Settings.CurrentUserCookie);
        }
        #endregion

        #region 员工退出登录
        /// <summary>
        /// 员工退出登录
        /// </summary>
        public static void LogOut()
        {
            string userID = "";


            // The user record is read before the cookie is cleared, because getCurrentUser
            // resolves the user from that cookie.
            Dictionary<string, object> user = getCurrentUser();

            if (user != null)
                userID = user["UserID"].ToString();

            // The cookie is cleared even when no UserID was found, so the session ends locally in
            // every case.
            Settings.CurrentUserCookie = "";
            if (string.IsNullOrEmpty(userID))
                return;
            try
            {
                // Marks every LoginInfo row for that UserID as logged out, with the current time
                // and Status 0.
                string sql = "UPDATE LoginInfo SET LogoutTime = '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "',Status = 0  WHERE UserID = '" + escapeSqlValue(userID) + "'";

                JavaScriptInterop.Instance.execute(sql);
            }
            catch (Exception e)
            {
                Log.WriteLog("Common.LogOut():" + e.ToString());
            }
        }
        #endregion

        #region 对象转json字符串
        /// <summary>
        /// 对象转json字符串
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string serialToJson(object obj)
        {
            // Plain JavaScriptSerializer with default settings, unlike ToJsonString, which adds a
            // date converter and a larger length limit.
            JavaScriptSerializer serializer = new JavaScriptSerializer();//new一个JavaScriptSerializer对象
            return serializer.Serialize(obj);
        }
        #endregion

        #region 得到表
        /// <summary>
        /// 得到表
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static DataTable getTable(string tableName, string condition)
        {
            return getTable(tableName, condition, null);
        }

        /// <summary>
        /// 得到表
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="condition"></param>
        /// <param name="orderByStr"></param>
        /// <returns></returns>
        public static DataTable getTable(string tableName, string condition, string orderByStr)
        {
            // Table name, condition and order text are inserted verbatim, so callers supply them
            // as ready SQL fragments such as IsEnable = 1.
            string sql = "SELECT * FROM " + tableName;
            if (!string.IsNullOrEmpty(condition))
                sql += " WHERE " + condition;
            if (!string.IsNullOrEmpty(orderByStr))
                sql += " ORDER BY " + orderByStr;

            // Runs through JavaScriptInterop, whereas getDataEntity and getDataEntityList below
            // use DataManager directly.
            return JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
        }
        #endregion

        #region 通过表名得到实体
        /// <summary>
        /// 通过表名得到实体
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static Dictionary<string, object> getDataEntity(string tableName, string condition)
        {
            string sql = "SELECT * FROM " + tableName;
            if (!string.IsNullOrEmpty(condition))
                sql += " WHERE " + condition;

            // Only the first matching row becomes a dictionary; no row or a null table gives null.
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
            if (!Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionary(dt.Rows[0]);
            else
                return null;
        }
        #endregion

        #region 得到DictionaryList
        /// <summary>
        /// 得到DictionaryList
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> getDataEntityList(string tableName, string condition)
        {
            string sql = "SELECT * FROM " + tableName;
            if (!string.IsNullOrEmpty(condition))
                sql += " WHERE " + condition;

            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
            // A null table yields an empty list; otherwise one dictionary per row.
            if (dt != null)
                return Common.ToDictionaryList(dt);
            else
                return new List<Dictionary<string, object>>();
        }
        #endregion

        #region 得到字典数组
        /// <summary>
        /// 得到字典数组
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> getDataEntityList(IDbCommand cmd, string tableName, string condition)
        {
            string sql = "SELECT * FROM " + tableName;
            if (!string.IsNullOrEmpty(condition))
                sql += " WHERE " + condition;

            // Same as the overload above, but on the caller's command and connection.
            DataTable dt = DataManager.Instance.executeQuery(cmd, sql, null);
            if (dt != null)
                return Common.ToDictionaryList(dt);
            else
                return new List<Dictionary<string, object>>();
        }
        #endregion

        #region 对象转JSON字符
        /// <summary>
        /// 对象转JSON字符串
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string ToJsonString(object obj)
        {
            // Null serializes to an empty string rather than the text null.
            if (Equals(null, obj))
                return "";

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // DianCaiBao.DateTimeConverter decides how DateTime values are written.
            serializer.RegisterConverters(new JavaScriptConverter[] { new DianCaiBao.DateTimeConverter() });
            // Raises the serializer's limit to 102400000 characters, so large payloads are not
            // rejected by the default cap.
            serializer.MaxJsonLength = 102400000;
            return serializer.Serialize(obj);
        }
        #endregion

        #region 是否包含ls流水号
        /// <summary>
        /// 是否包含ls流水号
        /// </summary>
        /// <param name="lsh"></param>
        /// <returns></returns>
        public static bool containsLSH(string lsh)
        {
            // Counts rows whose Value equals the number; any count above zero means the number is
            // already recorded.
            string sql = "SELECT Count(*) AS C FROM WuXianLSH WHERE VALUE = '" + escapeSqlValue(lsh) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
            if (dt.Rows.Count > 0)
                return int.Parse(dt.Rows[0]["C"].ToString()) > 0;
            else
                return false;
        }
        #endregion

        #region 是否包含ls流水号
        /// <summary>
        /// 是否包含ls流水号
        /// </summary>
        /// <param name="lsh"></param>
        /// <param name="memo"></param>
        /// <returns></returns>
        public static bool containsLSH(string lsh, out string memo)
        {
            // Returns true on the first matching row and passes its Memo back; memo stays empty
            // when nothing matches.
            string sql = "SELECT UID,Memo FROM WuXianLSH WHERE VALUE = '" + escapeSqlValue(lsh) + "'";
            memo = "";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
            if (dt.Rows.Count > 0)
            {
                memo = dt.Rows[0]["Memo"].ToString();
                return true;
            }
            else
                return false;
        }
        #endregion

        #region 插入流水号到表WuXianLSH  由memo表明作用
        /// <summary>
        /// 插入流水号到表WuXianLSH
        /// </summary>
        /// <param name="lsh"></param>
        /// <param name="memo"></param>
        public static bool insertLSH(string lsh, string memo = "")
        {
            //流水号超3天的清除
            string deleteSql = "DELETE FROM WuXianLSH WHERE AddTime <= '" +
             DateTime.Now.AddDays(-3).ToString("yyyy-MM-ddTHH:mm:ss") + "'";
            // The new row stores the escaped number and memo with a fresh GUID and the current
            // time as AddTime, the column the pruning statement compares against.
            string sql = string.Format("INSERT INTO WuXianLSH(UID,Value,Memo,AddTime) VALUES('{0}','{1}','{2}','{3}')",
                JavaScriptInterop.Instance.getGuid(), escapeSqlValue(lsh), escapeSqlValue(memo), DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));

            // Pruning runs before the insert in one executeBatch call, and its boolean result is
            // returned.
            return DataManager.Instance.executeBatch(new string[] { deleteSql, sql });
        }
        #endregion

        #region 插入流水号到表WuXianLSH  由memo表明作用
        /// <summary>
        /// 插入流水号到表WuXianLSH
        /// </summary>
        /// <param name="lsh"></param>
        /// <param name="memo"></param>
        public static bool insertLSH(IDbCommand cmd, string lsh, string memo = "")
        {
            //流水号超3天的清除
            string deleteSql = "DELETE FROM WuXianLSH WHERE AddTime <= '" +
             DateTime.Now.AddDays(-3).ToString("yyyy-MM-ddTHH:mm:ss") + "'";
            string sql = string.Format("INSERT INTO WuXianLSH(UID,Value,Memo,AddTime) VALUES('{0}','{1}','{2}','{3}')", 
                JavaScriptInterop.Instance.getGuid(), escapeSqlValue(lsh), escapeSqlValue(memo), DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            // Same pair of statements, run on the caller's command through executeBatchSpecial.
            return JavaScriptInterop.Instance.executeBatchSpecial(cmd, new string[] { deleteSql, sql });
        }
        #endregion
        /// <summary>
        /// DataTable类型转json字符串
        /// </summary>
        /// <param name="tb"></param>
        /// <returns></returns>
        public static string DateTableToJson(DataTable tb)
        {
            // A null table or one without rows gives an empty string, not an empty array.
            if (tb == null || tb.Rows.Count == 0)
            {
                return "";
            }
            // Output is a JavaScript-style object literal rather than strict JSON: keys are
            // unquoted column names, and each row gets an extra index member.
            string tbname = "table";
            StringBuilder strJson = new StringBuilder();
            strJson.Append("{");
            strJson.Append("\"" + tbname + "\":[");

            Hashtable HashList = new Hashtable();

            for (int i = 0; i < tb.Columns.Count; i++)
            {
                // Column names are trimmed once up front and looked up by position for each cell.
                HashList.Add(i, tb.Columns[i].ColumnName.Trim());
            }
            for (int i = 0; i < tb.Rows.Count; i++)
            {
                if (i != 0)
                {
                    strJson.Append(",");
                }
                strJson.Append("{");
                for (int j = 0; j < tb.Columns.Count; j++)
                {
                    // Inside values, commas and colons become full-width ， and ： and CRLF becomes
                    // <br />, e.g. a Name cell holding a,b:c is written as Name:"a，b：c",.
                    strJson.Append(HashList[j].ToString() + ":\"" + tb.Rows[i][j].ToString().
                        Replace(",", "，").Replace(":", "：").Replace("\r\n", "<br />") + "\",");
                }
                // The row's position closes each object, e.g. the first row ends with index:0}.
                strJson.Append("index:" + i.ToString());
                strJson.Append("}");
            }
            strJson.Append("]}");
            return strJson.ToString();
        }

        #region 当前环境是否在线
        /// <summary>
        /// 当前是否在线模式
        /// </summary>
        /// <returns></returns>
        public static bool IsLoginOnLine()
        {
            // Online means logged in and the LoginMode local setting equal to "0"; a missing
            // setting reads as "-1", which counts as neither online nor offline.
            return IsLogin() && Equals(Settings.GetLocalSetting<string>("LoginMode", "-1"), "0");
        }
        #endregion

        public static bool IsLoginOffLine()
        {
            // Offline is LoginMode "1"; like IsLoginOnLine it also requires a non-empty cookie.
            return IsLogin() && Equals(Settings.GetLocalSetting<string>("LoginMode", "-1"), "1");
        }

        #region GetHttp
        /// <summary>
        /// GetHttp
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static ResponsedResult GetHttp(string url)
        {
            // The cookie is attached only when the lowercased URL contains the cloud service host
            // name; requests to other hosts go without it.
            return GetHttp(url, (url.ToLower().Contains("restaurant-cloud.example")));
        }

        public static ResponsedResult GetHttp(string url, bool isUseCookie, string authToken = "")
        {
            ResponsedResult result = new ResponsedResult();
            try
            {


                // Cookie requests are refused unless logged in online; the refusal comes back as a
                // failed result without touching the network.
                if (isUseCookie && !IsLoginOnLine())
                {
                    result.result = false;
                    result.errorInfo = "离线模式，不支持此操作";
                    return result;
                }

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.ContentType = "application/json";
                request.Method = "GET";
                // 20-second timeout for the request.
                request.Timeout = 20000;
                // The cookie sent is handleCookie's rewrite of the saved one, with the display
                // name blanked and the JSON URL-encoded.
                if (isUseCookie && IsLogin())
                    request.Headers.Add("cookie", handleCookie(Settings.getCurrentUserCookie()));
                // A non-blank token adds a Bearer authorization header, alongside any cookie.
                if (!string.IsNullOrWhiteSpace(authToken))
                    request.Headers.Add("authorization", "Bearer " + authToken);

                string json = string.Empty;

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // HttpWebRequest throws WebException for 4xx and 5xx codes, so this else
                    // branch only sees other non-200 answers such as 201 or 204, which are
                    // reported as failures with the status code.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            json = sr.ReadToEnd().ToString();
                        }
                        result.result = true;
                        result.value = json;
                    }
                    else
                    {
                        result.result = false;
                        result.errorInfo = "服务器响应状态码：" + ((int)response.StatusCode).ToString();
                    }
                }
            }
            catch (WebException e)
            {
                // For HTTP error codes the server's body is read using its Content-Length and
                // returned as errorInfo, so callers see the server's message; without a response
                // the errorInfo is empty.
                string response = "";

                if (!Equals(null, e.Response))
                {
                    Stream stream = e.Response.GetResponseStream();
                    byte[] b = new byte[e.Response.ContentLength];
                    stream.Read(b, 0, b.Length);
                    response = Encoding.UTF8.GetString(b);
                }

                result.result = false;
                result.errorInfo = response;

                Log.WriteLog("Common DeleteHttp():\r\n" + e.ToString());
            }
            catch (Exception exc)
            {
                Log.WriteLog("Common GetHttp():\r\n" + exc.ToString()+"\r\nurl:"+url);
                result.result = false;
                // Other exceptions, such as a malformed URL, report their message.
                result.errorInfo = exc.Message;
            }
            return result;
        }

        /// <summary>
        /// Like GetHttp but parses the body into a HandleResult; failures are signalled with
        /// ResultCode 1 and a Message. The timeout is adjustable and defaults to 20 seconds.
        /// </summary>
        public static HandleResult GetHttpResult(string url, bool isUseCookie,int timeOut = 20000)
        {
            HandleResult result = new HandleResult();
            
            try
            {
                // Same online gate as GetHttp.
                if (isUseCookie && !IsLoginOnLine())
                {
                    result.ResultCode = 1;
                    result.Message = "离线模式，不支持此操作";
                    return result;
                }

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.ContentType = "application/json";
                request.Method = "GET";
                request.Timeout = timeOut;
                // There is no separate IsLogin check here, but the online gate above already
                // implies a login whenever isUseCookie is set.
                if (isUseCookie)
                    request.Headers.Add("cookie", handleCookie(Settings.getCurrentUserCookie()));
                string json = string.Empty;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            json = sr.ReadToEnd().ToString();
                        }

                        try
                        {
                            // A body that is not a HandleResult is caught here and reported with
                            // ResultCode 1 and the parse message.
                            result = (HandleResult)ToObject<HandleResult>(json);
                        }
                        catch (Exception e)
                        {
                             Log.WriteLog("Common GetHttp():\r\n" + e.ToString()+"\r\n"+json);

                            result.ResultCode = 1;
                            result.Message = e.Message;
                        }
                    }
                    else
                    {
                        result.ResultCode = 1;
                        result.Message = "服务器响应状态码：" + ((int)response.StatusCode).ToString();
                    }
                }
            }
            catch (Exception exc)
            {
                // Every other failure, including HTTP error codes raised as WebException, ends
                // here with the exception message only; the error body is not read.
                Log.WriteLog("Common GetHttp():\r\n" + exc.ToString() + "\r\nurl:" + url);
                result.ResultCode = 1;
                result.Message = exc.Message;
            }
            return result;
        }
        #endregion

        #region PostHttp
        /// <summary>
        /// 发送请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static ResponsedResult PostHttp(string url, string postData)
        {
            // Same cookie rule as GetHttp(url): the cookie is sent only to the cloud service host.
            return PostHttp(url, postData, (url.ToLower().Contains("restaurant-cloud.example")));
        }

        /// <summary>
        /// 发送请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static ResponsedResult PostHttp(string url, string postData, bool isUseCookie, string authToken = "", string contentType = "application/x-www-form-urlencoded")
        {
            ResponsedResult result = new ResponsedResult();
            try
            {
                // Same online gate as GetHttp.
                if (isUseCookie && !IsLoginOnLine())
                {
                    result.result = false;
                    result.errorInfo = "离线模式，不支持此操作";
                    return result;
                }

                // The body is UTF-8 and ContentLength is set from its byte count, so postData must
                // already be encoded to match the content type, which is form-encoded by default.
                byte[] jsonData = Encoding.UTF8.GetBytes(postData);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(url));
                request.Method = "POST";
                request.ContentType = contentType;
                // POST requests allow 30 seconds, ten more than the GET helpers.
                request.Timeout = 30000;
                request.ContentLength = jsonData.Length;
                if (isUseCookie)
                    request.Headers.Add("cookie", handleCookie(Settings.getCurrentUserCookie()));
                if (!string.IsNullOrWhiteSpace(authToken))
                    request.Headers.Add("authorization", "Bearer " + authToken);
               
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(jsonData, 0, jsonData.Length);
                    stream.Close();
                }
                string json = string.Empty;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            json = sr.ReadToEnd().ToString();
                        }
                        result.result = true;
                        result.value = json;
                    }
                    else
                    {
                        result.result = false;
                        result.errorInfo = "服务器响应状态码：" + ((int)response.StatusCode).ToString();
                    }
                }
            }
            catch (WebException e)
            {
                // errorInfo starts as the exception message and is replaced by the server body
                // when a response came back.
                string response = e.Message;

                if (!Equals(null, e.Response))
                {
                     Stream stream = e.Response.GetResponseStream();
                     byte[] b = new byte[e.Response.ContentLength];
                     stream.Read(b, 0, b.Length);
                     response = Encoding.UTF8.GetString(b);
                }

                result.result = false;
                result.errorInfo = response;

                Log.WriteLog("Common PostHttp():\r\n" + e.ToString()+ "\r\n"+ response+"\r\n"+url);
            }
            catch (Exception exc)
            {
                Log.WriteLog("Common PostHttp():\r\n" + exc.ToString() + "\r\n" + url);
                result.result = false;
                result.errorInfo = exc.Message;
            }
            return result;
        }

        /// <summary>
        /// 发送请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <returns>HandleResult</returns>
        public static HandleResult<T> PostHttp3<T>(string url, string postData, bool isUseCookie, string authToken = "", string contentType = "application/x-www-form-urlencoded")
        {
            HandleResult<T> result = new HandleResult<T>();
            try
            {
                // This gate tests IsLoginOffLine rather than !IsLoginOnLine: when LoginMode is
                // unset ("-1") or no one is logged in, the request goes ahead here although
                // PostHttp would refuse it.
                if (isUseCookie && IsLoginOffLine())
                {
                    result.ResultCode = 1;
                    result.Message = "离线模式，不支持此操作";
                    return result;
                }

                byte[] jsonData = Encoding.UTF8.GetBytes(postData);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(url));
                request.Method = "POST";
                request.ContentType = contentType;
                request.Timeout = 30000;
                request.ContentLength = jsonData.Length;
                if (isUseCookie)
                    request.Headers.Add("cookie", handleCookie(Settings.getCurrentUserCookie()));
                if (!string.IsNullOrWhiteSpace(authToken))
                    request.Headers.Add("authorization", "Bearer " + authToken);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(jsonData, 0, jsonData.Length);
                    stream.Close();
                }
                string json = string.Empty;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            json = sr.ReadToEnd().ToString();
                        }

                        try
                        {
                            // The body is parsed into HandleResult<T>, so Data arrives typed; a
                            // parse failure becomes ResultCode 1 with the parse message.
                            result = (HandleResult<T>)ToObject<HandleResult<T>>(json);
                        }
                        catch (Exception e)
                        {
                            Log.WriteLog("Common PostHttp3():\r\n" + e.ToString()+"\r\n"+json);
                            result.ResultCode = 1;
                            result.Message = e.Message;
                        }
                        
                    }
                    else
                    {
                        result.ResultCode = 1;
                        result.Message = "服务器响应状态码：" + ((int)response.StatusCode).ToString();
                    }
                }
            }
            catch (WebException e)
            {
                string response = "";

                if (!Equals(null, e.Response))
                {
                    Stream stream = e.Response.GetResponseStream();
                    byte[] b = new byte[e.Response.ContentLength];
                    stream.Read(b, 0, b.Length);
                    response = Encoding.UTF8.GetString(b);
                }

                // HTTP errors report the server body as Message, empty when there was none.
                result.ResultCode = 1;
                result.Message = response;

                Log.WriteLog("Common PostHttp3():\r\n" + e.ToString() + "\r\n" + response+"\r\n"+url);
            }
            catch (Exception exc)
            {
                Log.WriteLog("Common PostHttp3():\r\n" + exc.ToString() + "\r\n" + url);
                result.ResultCode = 1;
                result.Message = exc.Message;
            }
            return result;
        }

        public static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Accepts a certificate only when the SSL policy check found no errors.
            return errors == SslPolicyErrors.None;
        }

        /// <summary>
        /// 发送请求 带验证方法
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static ResponsedResult PostHttp2(string url, string postData)
        {
            ResponsedResult result = new ResponsedResult();
            try
            {
                byte[] jsonData = Encoding.UTF8.GetBytes(postData);
                // ServicePointManager.ServerCertificateValidationCallback is process-wide, so
                // setting it here applies CheckValidationResult to every later HTTPS request in
                // the process, not just this one.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(Common.CheckValidationResult);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(url));
                request.Method = "POST";
                // Sends as HTTP/1.0 with a JSON content type and a 20-second timeout, with no
                // cookie and no online check.
                request.ProtocolVersion = HttpVersion.Version10;
                request.ContentType = "application/json";
                request.Timeout = 20000;
                request.ContentLength = jsonData.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(jsonData, 0, jsonData.Length);
                    stream.Close();
                }
                string json = string.Empty;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            json = sr.ReadToEnd().ToString();
                        }
                        result.result = true;
                        result.value = json;
                    }
                    else
                    {
                        result.result = false;
                        result.errorInfo = "服务器响应状态码：" + ((int)response.StatusCode).ToString();
                    }
                }
            }
            catch (WebException e)
            {
                string response = "";
                if (!Equals(null, e.Response))
                {
                    Stream stream = e.Response.GetResponseStream();
                    byte[] b = new byte[e.Response.ContentLength];
                    stream.Read(b, 0, b.Length);
                    response = Encoding.UTF8.GetString(b);
                }
                result.result = false;
                // Here errorInfo carries the exception message; the server body is only written to
                // the log.
                result.errorInfo = e.Message;

                Log.WriteLog("Common PostHttp2():\r\n" + e.ToString() + "\r\n" + response + "\r\n" + url);
            }
            catch (Exception exc)
            {
                Log.WriteLog("Common PostHttp2():\r\n" + exc.ToString() + "\r\n" + url);
                result.result = false;
                result.errorInfo = exc.Message;
            }
            return result;
        }
        #endregion

        #region DeleteHttp
        /// <summary>
        /// 发送Delete请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="authToken"></param>
        /// <returns></returns>
        public static ResponsedResult DeleteHttp(string url, string authToken = "")
        {
            ResponsedResult result = new ResponsedResult();

            try
            {
                // DELETE with an optional Bearer token; no cookie and no online check.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.ContentType = "application/json";
                request.Method = "DELETE";
                request.Timeout = 20000;
                if (!string.IsNullOrWhiteSpace(authToken))
                    request.Headers.Add("authorization", "Bearer " + authToken);

                string json = string.Empty;

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            json = sr.ReadToEnd().ToString();
                        }
                        result.result = true;
                        result.value = json;
                    }
                    else
                    {
                        result.result = false;
                        result.errorInfo = "服务器响应状态码：" + ((int)response.StatusCode).ToString();
                    }
                }
            }
            catch (WebException e)
            {
                string response = "";
                if (!Equals(null, e.Response))
                {
                    Stream stream = e.Response.GetResponseStream();
                    byte[] b = new byte[e.Response.ContentLength];
                    stream.Read(b, 0, b.Length);
                    response = Encoding.UTF8.GetString(b);
                }
                result.result = false;
                result.errorInfo = response;

                Log.WriteLog("Common DeleteHttp():\r\n" + e.ToString()+"\r\n"+response);
            }
            catch (Exception exc)
            {
                Log.WriteLog("Common DeleteHttp():\r\n" + exc.ToString());
                result.result = false;
                result.errorInfo = exc.Message;
            }

            return result;
        }
        #endregion 

        #region PatchHttp
        /// <summary>
        /// 发送Patch请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="authToken"></param>
        /// <param name="filePath"></param>
        /// <param name="fileBytes"></param>
        /// <param name="paramValues"></param>
        /// <returns></returns>
        public static ResponsedResult PatchHttp(string url, string authToken, string filePath, byte[] fileBytes, Dictionary<string, string> paramValues)
        {
            ResponsedResult result = new ResponsedResult();

            try
            {
                // A new GUID is the multipart boundary; each part starts with --boundary and the
                // body ends with --boundary--.
                string boundary = Guid.NewGuid().ToString();
                string startboundary = "--" + boundary;
                string endboundary = "--" + boundary + "--";

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                request.Method = "PATCH";
                request.KeepAlive = true;
                if (!string.IsNullOrWhiteSpace(authToken))
                    request.Headers.Add("authorization", "Bearer " + authToken);

                StringBuilder sb = new StringBuilder();

                // Each entry becomes one form-data part: boundary line, Content-Disposition with
                // the key as field name, blank line, value. AppendLine ends lines with
                // Environment.NewLine, CRLF on Windows. A null dictionary throws and is reported
                // through the general catch.
                foreach (string key in paramValues.Keys)
                {
                    sb.AppendLine(startboundary);
                    sb.AppendLine("Content-Disposition: form-data; name=\"" + key + "\"");
                    sb.AppendLine();
                    sb.AppendLine(paramValues[key].ToString());
                }
                byte[] fileBuffer = new byte[0];
                // With file bytes, a part named avatars[] is opened whose filename is the filePath
                // text as passed; its headers end with the blank line, and the raw bytes are
                // placed after this text in the buffer below.
                if (!Equals(null, fileBytes))
                {
                    sb.AppendLine(startboundary);
                    sb.AppendLine(string.Format("Content-Disposition: form-data; name=\"avatars[]\"; filename=\"{0}\"", filePath));
                    sb.AppendLine("Content-Type: application/x-www-form-urlencoded");
                    sb.AppendLine();
                    fileBuffer = fileBytes;
                }
                else
                {
                    // Without file bytes, an extra boundary line and a blank line are written, so
                    // the body ends with an empty part before the closing boundary.
                    sb.AppendLine(startboundary);
                    sb.AppendLine();
                }
                byte[] dataBytes = Encoding.UTF8.GetBytes(sb.ToString());
                // The closing boundary is preceded by CRLF so it starts on its own line after the
                // file bytes or the last value.
                byte[] trailer = Encoding.UTF8.GetBytes("\r\n" + endboundary);
                // Body layout: UTF-8 header text, then file bytes, then the trailer. Example: 300
                // header bytes, a 1000-byte file and a 40-byte trailer make a 1340-byte buffer,
                // with the file copied at offset 300 and the trailer at 1300.
                byte[] buffer = new byte[dataBytes.Length + fileBuffer.Length + trailer.Length];
                int index = 0;
                dataBytes.CopyTo(buffer, index);
                index += dataBytes.Length;

                if (fileBuffer.Length != 0)
                {
                    fileBuffer.CopyTo(buffer, index);
                    index += fileBuffer.Length;

                }
                trailer.CopyTo(buffer, index);
                // ContentLength is set from the finished buffer before the request stream is
                // opened; no Timeout is set, so the HttpWebRequest default applies.
                request.ContentLength = buffer.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(buffer, 0, buffer.Length);
                }

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        string json = string.Empty;
                        using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            json = sr.ReadToEnd().ToString();
                        }
                        result.result = true;
                        result.value = json;
                    }
                    else
                    {
                        result.result = false;
                        result.errorInfo = "服务器响应状态码：" + ((int)response.StatusCode).ToString();
                    }
                }
            }
            catch (WebException e)
            {
                string response = "";

                if (!Equals(null, e.Response))
                {
                    Stream stream = e.Response.GetResponseStream();
                    byte[] b = new byte[e.Response.ContentLength];
                    stream.Read(b, 0, b.Length);
                    response = Encoding.UTF8.GetString(b);
                }

                result.result = false;
                result.errorInfo = response;

                Log.WriteLog("Common PatchHttp():\r\n" + e.ToString()+"\r\n"+response);
            }
            catch (Exception exc)
            {
                Log.WriteLog("Common PatchHttp():\r\n" + exc.ToString());

                result.result = false;
                result.errorInfo = exc.Message;
            }

            return result;
        }
        #endregion

        #region PutHttp
        /// <summary>
        /// 发送Put请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static ResponsedResult PutHttp(string url, string postData)
        {
            ResponsedResult result = new ResponsedResult();
            try
            {
                // PUT with a form-encoded content type and a 20-second timeout, with no cookie and
                // no token.
                byte[] jsonData = Encoding.UTF8.GetBytes(postData);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(url));
                request.Method = "PUT";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Timeout = 20000;
                request.ContentLength = jsonData.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(jsonData, 0, jsonData.Length);
                    stream.Close();
                }
                string json = string.Empty;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            json = sr.ReadToEnd().ToString();
                        }
                        result.result = true;
                        result.value = json;
                    }
                    else
                    {
                        result.result = false;
                        result.errorInfo = "服务器响应状态码：" + ((int)response.StatusCode).ToString();
                    }
                }
            }
            catch (Exception exc)
            {
                // Every failure, including HTTP error codes, is reported with the exception
                // message only; the server's error body is not read.
                Log.WriteLog("Common PutHttp():\r\n" + exc.ToString());
                result.result = false;
                result.errorInfo = exc.Message;
            }
            return result;
        }
        #endregion

        #region threadRing
        /// <summary>
        /// threadRing
        /// </summary>
        /// <param name="fileName"></param>
        public static void ring(object fileName)
        {
            // Its object parameter matches ParameterizedThreadStart, so it can run as a thread's
            // start method with the file name as argument; the file is looked up in the sound
            // folder of the current directory.
            try
            {
                if (File.Exists(Directory.GetCurrentDirectory() + "\\sound\\" + fileName))
                {
                    //用FileStream载入wav文件
                    FileStream fs = new FileStream(Directory.GetCurrentDirectory() + "\\sound\\" + fileName, FileMode.Open);
                    using (fs) //声音载入 
                    {
                        System.Media.SoundPlayer wav = new System.Media.SoundPlayer(fs);
                        using (wav) //播放 
                        {
                            // Load reads the stream into the player before Play starts it; the
                            // player and the stream are then disposed as the using blocks end.
                            wav.Load();
                            wav.Play();
                        }
                    }
                }
                else
                {
                    // A missing file is logged with its full path, and nothing plays.
                    Log.WriteLog("Common ring():\r\n未找到文件" + Directory.GetCurrentDirectory() + "\\sound\\" + fileName);
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("Common ring():\r\n" + e.ToString());
            }
        }
        #endregion

        #region 写文件
        /// <summary>
        /// 写文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public static bool writeFile(string fileName, string content)
        {
            // Overwrite mode; see the three-argument overload for how the file is written.
            return writeFile(fileName, content, false);
        }

        public static bool writeFile(string fileName, string content, bool isAppend)
        {
            bool result = false;
            try
            {
                string currentDirectory = Directory.GetCurrentDirectory();
                // The name is resolved against the current directory, and a missing folder in it
                // is created first, e.g. logs\a.txt creates the logs folder.
                FileInfo file = new FileInfo(currentDirectory + "\\" + fileName);
                if (!Directory.Exists(file.DirectoryName))
                    Directory.CreateDirectory(file.DirectoryName);
                // OpenOrCreate does not truncate: without append, writing starts at offset 0 over
                // the existing bytes, so longer text replaces the old content while shorter text
                // leaves the old tail after it. FileShare.ReadWrite lets other handles keep the
                // file open meanwhile.
                using (FileStream fs = new FileStream(file.FullName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    StreamWriter sw = new StreamWriter(fs);
                    // Append mode seeks to the end before writing; the content is followed by a
                    // line break in both modes.
                    if (isAppend)
                        sw.BaseStream.Seek(0, SeekOrigin.End);
                    sw.WriteLine(content);
                    sw.Flush();
                    sw.Close();
                }
                result = true;
            }
            catch (Exception e)
            {
                Log.WriteLog("Common writeFile():\r\n" + e.ToString());

                result = false;
            }
            return result;
        }

        #endregion

        #region 上传服务器Data.xml
        /// <summary>
        /// 上传服务器Data.xml
        /// </summary>
        /// <returns></returns>
        public static HandleResult uploadData(XmlDocument doc, string banCiID = "")
        {
            // Targets UploadDataHandler on Settings.ServerUrl, adding BanCiID as a query parameter
            // when one is given.
            string url = Settings.ServerUrl + "/AjaxHandler.ashx?methodName=UploadDataHandler";
            if (!string.IsNullOrWhiteSpace(banCiID))
                url += "&BanCiID=" + banCiID;

            return uploadDataToServer(doc, url);
        }

        public static HandleResult uploadDataToServer(XmlDocument doc, string url)
        {
            // 返回的上传结果
            HandleResult result = new HandleResult(false, "尚未上传", "");
            try
            {
                //生成一个web访问请求对象
                WebRequest request = WebRequest.Create(url);
                //设定请求的方法
                request.Method = "Post";
                request.ContentType = "text/xml";

                // The rewritten login cookie is added without the online check the other
                // cookie-sending helpers make.
                request.Headers.Add("cookie", handleCookie(Settings.getCurrentUserCookie()));

                using (Stream stream = request.GetRequestStream())
                {
                    // The document's full outer XML is sent as UTF-8.
                    byte[] buffer = Encoding.UTF8.GetBytes(doc.OuterXml);
                    stream.Write(buffer, 0, buffer.Length);
                    stream.Close();
                }

                // Any non-error response body is parsed with DeserializeResultObj, which itself
                // returns a failure result for unreadable JSON.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        string json = sr.ReadToEnd().ToString();
                        // 返回的上传结果
                        result = DeserializeResultObj(json);
                    }
                }
            }
            catch (WebException e)
            {
                string response = "";

                if (!Equals(null, e.Response))
                {
                    Stream stream = e.Response.GetResponseStream();
                    byte[] b = new byte[e.Response.ContentLength];
                    stream.Read(b, 0, b.Length);
                    response = Encoding.UTF8.GetString(b);
                }
                // HTTP errors keep the initial not-yet-uploaded failure result and replace its
                // Message with the server body, empty when absent.
                result.Message = response;
                Log.WriteLog("上传服务器数据出错  Common uploadDataToServer():\r\n" + e.ToString()+"\r\n"+response);
            }
            catch (Exception e)
            {
                // Other failures keep the same failure result, with the exception message.
                result.Message = e.Message;
                Log.WriteLog("上传服务器数据出错  Common uploadDataToServer():\r\n" + e.ToString());
            }
            return result;
        }

        #endregion

        //从winInet.dll里导入连网查询api
        [DllImport("winInet.dll")]
        private static extern bool InternetGetConnectedState(ref int dwFlag, int dwReserved);
        /// <summary>
        /// Flag bits that InternetGetConnectedState reports for a modem and for a LAN connection.
        /// </summary>
        private const int INTERNET_CONNECTION_MODEM = 1; //通过调制解调器上网
        private const int INTERNET_CONNECTION_LAN = 2; //通过网卡上网

        /// <summary>
        /// 检查本地连接
        /// </summary>
        /// <returns>true:有连网</returns>
        public static bool LocalConnectionStatus()
        {
            try
            {
                int dwFlag = 0;
                // A false return from the API counts as no connection.
                if (!InternetGetConnectedState(ref dwFlag, 0))
                {
                    Console.WriteLine("LocalConnectionStatus--未连网!");
                    return false;
                }
                else
                {
                    // Only the modem and LAN bits count; a connection reported with neither bit
                    // set is treated as not connected.
                    if ((dwFlag & INTERNET_CONNECTION_MODEM) != 0)
                    {
                        Console.WriteLine("LocalConnectionStatus--采用调制解调器上网。");
                        return true;
                    }
                    else if ((dwFlag & INTERNET_CONNECTION_LAN) != 0)
                    {
                        Console.WriteLine("LocalConnectionStatus--采用网卡上网。");
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("LocalConnectionStatus():\r\n" + e.ToString());
                // If the API call itself fails, the machine is assumed to be connected.
                return true;
            }

        }


        /// <summary>
        /// 得到本地设置
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string getLocalSettings(string name)
        {
            return getLocalSettings(name, "");
        }
        public static string getLocalSettings(string name, string defaultValue)
        {
            // Both overloads read the local setting as a string; the one-argument form defaults to
            // an empty string.
            return Settings.GetLocalSetting<string>(name, defaultValue);
        }

        /// <summary>
        /// 设置本地设置
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public static void setLocalSettingsString(string name, string value)
        {
            Settings.SetLocalSettings<string>(name, value);
        }



        /// <summary>
        /// 把JSON字符串转换成对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="jsonString"></param>
        /// <returns></returns>
        public static T ToObject<T>(string jsonString)
        {
            // Null text gives default(T); the length limit matches ToJsonString, so payloads
            // written there can be read back here.
            int maxLen = 102400000;
            if (Equals(jsonString, null))
                return default(T);
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            serializer.MaxJsonLength = maxLen;

            // Invalid JSON throws to the caller; GetHttpResult and PostHttp3 catch it.
            return serializer.Deserialize<T>(jsonString);
        }

        /// <summary>
        /// 开启输入程序
        /// </summary>
        public static void toggleInputProgram()
        {
            bool closed = false;
            // Toggle: every running mmtouch process is killed, and only when none was running is
            // input\mmtouch.exe started, so two calls start and then stop it.
            foreach (Process process in Process.GetProcesses())
            {
                if (process.ProcessName.Equals("mmtouch"))
                {
                    process.Kill();
                    closed = true;
                }
            }
            if (closed)
                return;
            startProcess(System.IO.Directory.GetCurrentDirectory() + "\\input", "mmtouch.exe");
        }

        /// <summary>
        /// 开启进程
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="name"></param>
        public static void startProcess(string directory,string name)
        {
            try
            {
                ProcessStartInfo info = new ProcessStartInfo();
                info.FileName = directory + "\\" + name;
                // The file is started through the shell, with the working directory set to the
                // program's own folder.
                info.UseShellExecute = true;
                info.WorkingDirectory = directory;
                info.CreateNoWindow = true;
                Process.Start(info);
            }
            catch(Exception e)
            {
                Log.WriteLog("Common startProcess():"+e.ToString() + directory + "\\" + name);
            }
        }

        public static Process RunProcess(string name, string parameters, out string errorMessage)
        {
            errorMessage = "";

            try
            {
                Process process = null;
                // Parameters are passed only when non-blank; the started process is returned, or
                // null with the error message when the start fails.
                if (!string.IsNullOrWhiteSpace(parameters))
                    process = Process.Start(name, parameters);
                else
                    process = Process.Start(name);

                return process;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                Log.WriteLog("Common StartProcess()\r\n" + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// 替换特殊字符
        /// </summary>
        /// <param name="value"></param>
        public static string replaceSpecialCh(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return "";
            }
            else
            {
                // Strips single and double quotes, angle brackets and backslashes: a'b<c> becomes
                // abc. Null or empty input gives an empty string.
                return value.Replace("'", "").Replace("\"", "").Replace("<", "").Replace(">", "").Replace("\\","");
            }
        }

        /// <summary>
        /// 备份文件
        /// </summary>
        public static void backUpFile(object fileName)
        {
            // The object parameter allows use as a thread start method; the named file is copied
            // from the current directory into its bak subfolder, overwriting an older backup.
            copyFile(Directory.GetCurrentDirectory(), Directory.GetCurrentDirectory() + "\\bak\\", fileName.ToString());
        }

        public static bool copyFile(string sourceFolder, string targerFolder, string fileName)
        {
            // The target folder is created on demand; if it still does not exist afterwards, or
            // the source file is absent, false is returned without logging.
            if (!Directory.Exists(targerFolder))
            {
                Directory.CreateDirectory(targerFolder);
            }
            if (!Directory.Exists(targerFolder))
                return false;

            string sourceFile = sourceFolder + "\\" + fileName;
            string targerFile = targerFolder + "\\" + fileName;


            if (!File.Exists(sourceFile))
                return false;
            try
            {
                // Overwrites an existing target; copy errors are logged and reported as false.
                File.Copy(sourceFile, targerFile, true);
                return true;
            }
            catch (Exception e)
            {
                Log.WriteLog("Common CopyFile():\r\n" + e.ToString());
                return false;
            }
        }




        #region 获取软件路径
        /// <summary>
        /// 获取软件路径
        /// </summary>
        /// <param name="softName"></param>
        /// <returns></returns>
        public static  string getSoftSetupPath(string softName)
        {
            // Looks first for InstallationDirectory under HKLM\SOFTWARE\<name>, then for
            // InstallLocation in the Uninstall entry of that name under WOW6432Node; empty when
            // neither holds a string value.
            string result = getRegistryValue(Registry.LocalMachine, @"SOFTWARE\" + softName, 
                "InstallationDirectory");
            if (string.IsNullOrEmpty(result))
            {
                result = getRegistryValue(Registry.LocalMachine, @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\" + softName,
                   "InstallLocation");
            }
            return result;
        }
        #endregion

        #region 获得实际REGEDIT值
        /// <summary>
        /// 获得实际REGEDIT值
        /// </summary>
        /// <param name="regKey"></param>
        /// <param name="path"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        protected  static string getRegistryValue(RegistryKey regKey, string path, string key)
        {
            // The key is opened read-only; a missing key leaves the result empty.
            RegistryKey registry = regKey.OpenSubKey(path, false);

            string result = "";

            try
            {
                if (!Equals(registry, null))
                {
                    object actualValue = registry.GetValue(key);
                    RegistryValueKind type = registry.GetValueKind(key);

                    // Only REG_SZ values are returned; other kinds such as expandable strings or
                    // numbers give an empty string. A missing value makes GetValueKind throw,
                    // which is logged and also yields empty.
                    if (type == RegistryValueKind.String)
                    {
                        result = actualValue.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("Common getRegistryValue():\r\n" + e.ToString());
            }
            return result;
        }
        #endregion

        /// <summary>
        /// 是否是微信付款码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static bool IsWeiXinPayCode(string code)
        {
            // Accepted when the code is exactly 18 characters and its first two characters parse
            // as a number from 10 to 15, e.g. an 18-character code starting 13 passes and one
            // starting 16 does not. A null code throws.
            if (code.Length != 18)
                return false;
            int a;
            if (!int.TryParse(code.Substring(0, 2), out a))
                return false;
            if (a >= 10 && a <= 15)
                return true;
            return false;
        }

        /// <summary>
        /// 是否是支付宝付款码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static bool IsZhiFuBaoPayCode(string code)
        {
            // Accepted when 16 to 24 characters long with a two-digit prefix from 25 to 30, e.g.
            // an 18-character code starting 28 passes and one starting 31 does not.
            if (code.Length < 16 || code.Length > 24)
                return false;
            int a;
            if (!int.TryParse(code.Substring(0, 2), out a))
                return false;
            if (a >= 25 && a <= 30)
                return true;
            return false;
        }

        public static bool IsInt(string value)
        {
            // Matches digit-only strings containing at least one non-zero digit: "007" and "12"
            // match, while "0", "000", "" and "-3" do not.
            string pattern = "^[0-9]*[1-9][0-9]*$";
            return Regex.IsMatch(value, pattern);
        }

        /// <summary>
        /// 简体转繁体
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string ConvertToTraditionalChinese(string content)
        {
            // Visual Basic StrConv with locale 0 maps simplified characters to traditional ones.
            return Strings.StrConv(content, VbStrConv.TraditionalChinese, 0);

        }

        /// <summary>
        /// 设置Bindings节点XML
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool SetBindingsNodeXML(string path)
        {
            bool result = false;
            XmlDocument doc = new XmlDocument();
            try
            {

                // Reads the application config from the given folder; a missing or malformed file
                // throws, is logged, and returns false.
                doc.Load(Path.Combine(path, "AlsaTec.exe.Config"));
                if(Equals(null,doc))
                   return false;

                XmlNode documentNode = doc.DocumentElement;
                // A missing runtime element is created under the root element.
                XmlNode runtimeNode = doc.SelectSingleNode("//runtime");
                if (Equals(null,runtimeNode))
                {
                    runtimeNode = doc.CreateElement("runtime");
                    documentNode.AppendChild(runtimeNode);
                }

                XmlNamespaceManager xnm = new XmlNamespaceManager(doc.NameTable);
                xnm.AddNamespace("ns", "urn:schemas-microsoft-com:asm.v1");
                // The assemblyBinding search uses the asm.v1 namespace through the ns prefix; the
                // // path searches the whole document, not just under runtime.
                XmlNode assemblyBindingNode = runtimeNode.SelectSingleNode("//ns:assemblyBinding", xnm);
                if (Equals(null, assemblyBindingNode))
                {
                    assemblyBindingNode = doc.CreateElement("assemblyBinding");
                    ((XmlElement)assemblyBindingNode).SetAttribute("xmlns", "urn:schemas-microsoft-com:asm.v1");
                    runtimeNode.AppendChild(assemblyBindingNode);
                }

                XmlNode newSoftsoftSystemJSONNode = assemblyBindingNode.SelectSingleNode("//ns:dependentAssembly/ns:assemblyIdentity[@name='Newtonsoft.Json']", xnm);
                if (Equals(null,newSoftsoftSystemJSONNode))
                {
                    XmlElement depeNode = doc.CreateElement("dependentAssembly", "");
                    assemblyBindingNode.AppendChild(depeNode);

                    XmlElement identityNode = doc.CreateElement("assemblyIdentity");
                    identityNode.SetAttribute("name", "Newtonsoft.Json");
                    identityNode.SetAttribute("publicKeyToken", "30ad4fe6b2a6aeed");
                    identityNode.SetAttribute("culture", "neutral");


                    depeNode.AppendChild(identityNode);
                    XmlElement bandingNode = doc.CreateElement("bindingRedirect");
                    bandingNode.SetAttribute("oldVersion", "0.0.0.0-13.0.0.0");
                    bandingNode.SetAttribute("newVersion", "13.0.0.0");

                    depeNode.AppendChild(bandingNode);
                    result = true;
                }
                else
                {
                    // If the identity exists, each bindingRedirect next to it is set to the same
                    // range and target; result becomes true only when a value actually differed.
                    foreach (XmlElement node in newSoftsoftSystemJSONNode.ParentNode.ChildNodes)
                    {
                        if (Equals("bindingRedirect", node.Name))
                        {
                            if (!Equals(node.GetAttribute("oldVersion"), "0.0.0.0-13.0.0.0")
                                ||
                            !Equals(node.GetAttribute("newVersion"), "13.0.0.0"))
                            {
                                node.SetAttribute("oldVersion", "0.0.0.0-13.0.0.0");
                                node.SetAttribute("newVersion", "13.0.0.0");
                                result = true;
                            }
                        }
                    }
                }

                // The document is saved under the bare file name, which resolves against the
                // current directory rather than the path argument, and it is saved whether or not
                // anything changed.
                doc.Save("AlsaTec.exe.Config");

                return result;
            }
            catch (Exception e)
            {
                Log.WriteLog("Common SetBindingsNodeXML():\r\n" + e.ToString());
                return result;
            }
        }

        /// <summary>
        /// 获取硬件序列号
        /// </summary>
        /// <returns></returns>
        public static string getHardwareID()
        {
            string result = "";
            try
            {
                // Takes ProcessorId from the first Win32_Processor instance WMI returns and stops;
                // any WMI failure leaves an empty string.
                ManagementClass mc = new ManagementClass("Win32_Processor");

                ManagementObjectCollection moc = mc.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    result += mo.Properties["ProcessorId"].Value.ToString();
                    break;
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// 获取计算机名称
        /// </summary>
        /// <returns></returns>
        public static string getMachineName()
        {
            return Environment.MachineName;
        }
        /// <summary>
        /// 获取本机IP
        /// </summary>
        /// <returns></returns>
        public static string getLocalIP()
        {
            string result = "";
            // Returns the first IPv4 address among the host's DNS addresses, or an empty string
            // when it has none.
            IPHostEntry ipHostEntry = Dns.GetHostEntry(Dns.GetHostName());
            for (int i = 0; i < ipHostEntry.AddressList.Length; i++)
            {
                if (ipHostEntry.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                {
                    result = ipHostEntry.AddressList[i].ToString();
                    break;
                }
            }
            return result;

        }

        /// <summary>
        /// 获取系统版本
        /// </summary>
        /// <returns></returns>
        public static string getOsVersion()
        {
            Version vs = Environment.OSVersion.Version;
            string os = "";
            // Names the OS from the platform and major/minor version, e.g. Win32NT 6.1 is Windows7
            // and 10.0 is Windows10; anything unmatched is 未知.
            if (Environment.OSVersion.Platform == PlatformID.Win32Windows && Environment.OSVersion.Version.Minor == 10 && Environment.OSVersion.Version.Revision.ToString() != "2222A") os = "Windows98";
            else if (Environment.OSVersion.Platform == PlatformID.Win32Windows && Environment.OSVersion.Version.Minor == 10 && Environment.OSVersion.Version.Revision.ToString() == "2222A") os = "Windows98 Second";
            else if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 1) os = "WindowsXP";
            else if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 2) os = "Windows2003";
            else if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 0) os = "WindowsVista";
            else if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1) os = "Windows7";
            else if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 2)
            {
                os = "Windows8";
            }
            else if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 3)
            {
                os = "Windows8.1";
            }
            else if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major == 10 && Environment.OSVersion.Version.Minor == 0) os = "Windows10";
            else if (Environment.OSVersion.Platform == PlatformID.Unix) os = "Unix";
            else
            {
                os = "未知";
            }
            // The full version number follows in parentheses, in the form Windows7(6.1.x.x).
            return os + "(" + vs.ToString() + ")";


        }

        /// <summary>
        /// 获取本地版本号
        /// </summary>
        /// <returns></returns>
        public static string GetLocalVersion()
        {
            // Reads version.ini relative to the current directory and removes CRLF pairs; empty
            // when the file is absent.
            if (File.Exists("version.ini"))
            {
                string str = File.ReadAllText("version.ini");
                return str.Replace("\r\n", "");
            }
            else
                return "";
        }

        /// <summary>
        /// 获取本次版本更新详情
        /// </summary>
        /// <returns></returns>
        public static string GetVersionDetail()
        {
            if (File.Exists("about.txt"))
            {
                // The release notes file is read as GB18030.
                var str = File.ReadAllText("about.txt", Encoding.GetEncoding("GB18030"));
                return str;
            }
            else
                return "";
        }

        #region 修改hosts文件
        /// <summary>
        /// 修改hosts文件
        /// </summary>
        public static void ModifyHostSettings()
        {
            // Rewrites selected entries in the Windows hosts file. The first step tries to grant
            // the current user Modify rights on that path; any failure there is ignored and the
            // rewrite is still attempted.
            string sysdir = @"C:\Windows\System32\drivers\etc\hosts";
            string userName = System.Environment.UserName;
            string rightString = "RW";

            try
            {

                DirectoryInfo dirInfo = new DirectoryInfo(sysdir);
                //  获取DirectoryInfo的访问控制权   
                DirectorySecurity dirSecurity = dirInfo.GetAccessControl();
                InheritanceFlags inherits = InheritanceFlags.None;
                inherits = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;

                FileSystemAccessRule rule = new FileSystemAccessRule(userName, FileSystemRights.Modify, inherits, PropagationFlags.None, AccessControlType.Allow);
                bool isModified = false;
                dirSecurity.ModifyAccessRule(System.Security.AccessControl.AccessControlModification.Add, rule, out isModified);
                dirInfo.SetAccessControl(dirSecurity);
            }
            catch (Exception)
            {
            }

            // The read-only attribute is cleared before the file is read and possibly rewritten.
            try
            {
                //去掉hosts文件的只读属性
                File.SetAttributes(sysdir, File.GetAttributes(sysdir) & ~FileAttributes.ReadOnly);

                bool isModified = false;

                // Collects the output lines: unchanged lines are copied, matched lines replaced.
                BindingList<string> newDataList = new BindingList<string>();


                var fs = new FileStream(sysdir, FileMode.Open);

                StreamReader reader = new StreamReader(fs);
                string oldText = reader.ReadLine();

                // One leading blank line is skipped before the loop starts.
                if (string.IsNullOrEmpty(oldText))
                    oldText = reader.ReadLine();
                // The loop ends at end of file or when the next line is still blank after the
                // skips below; blank lines are never added to the new list.
                while (!string.IsNullOrEmpty(oldText))
                {
                    bool isModify = false;

                    // Lines containing # are treated as comments and kept untouched, except lines
                    // containing #*, the marker this method writes, which are examined again.
                    if (!oldText.Contains("#") || oldText.Contains("#*"))
                    {//只处理不是以#开头的行  以#开头的行我们认为是注释行     

                        // Tabs become spaces and the line is split on single spaces; with two
                        // separators in a row the second field is empty and the line is left as
                        // is.
                        var dataText = oldText.TrimStart().TrimEnd().Replace("\t", " ").Split(' ');

                        if (dataText.Length >= 2)
                        {
                            string ip = dataText[0].Trim();
                            string referrer = dataText[1].Trim();
                            // Only two host names are handled, compared case-insensitively; the
                            // rewritten line uses the lowercased name.
                            if (Equals(referrer.ToLower(), "paycenter.restaurant-cloud.example") || Equals(referrer.ToLower(), "message.restaurant-cloud.example"))
                            {
                                string lower = referrer.ToLower();
                                #region MyRegion

                                // Each known address is replaced by its paired address, and the
                                // line ends with #* plus 0 or 1 identifying which pair applied. A
                                // line already rewritten carries the new address, so a later run
                                // leaves it unchanged.
                                if (Equals(ip, "203.0.113.10"))
                                {
                                    isModified = true;
                                    isModify = true;
                                    newDataList.Add(string.Format("{0} {1} #*{2}", "203.0.113.11", lower, 0));
                                }
                                else if (Equals(ip, "203.0.113.20"))
                                {
                                    isModified = true;
                                    isModify = true;
                                    newDataList.Add(string.Format("{0} {1} #*{2}", "203.0.113.21", lower, 1));
                                }
                                #endregion
                            }
                        }
                    }

                    // Lines not rewritten are kept exactly as read.
                    if (!isModify)
                        newDataList.Add(oldText);


                    oldText = reader.ReadLine();

                    // After each line, up to ten further blank lines are skipped; eleven blank
                    // lines in a row, or end of file, stop reading, and lines after that point are
                    // not in the new list.
                    for (int i = 0; i < 10; i++)
                    {
                        if (string.IsNullOrEmpty(oldText))
                            oldText = reader.ReadLine();
                        else
                            break;
                    }
                }
                reader.Close();
                reader.Dispose();


                // The file is rewritten only if at least one line changed.
                if (isModified)
                    SaveHostData(newDataList);


            }
            catch (Exception exc)
            {
                Log.WriteLog("初始化文件失败" + DateTime.Now + "：" + exc);
            }
        }


        private static void SaveHostData(BindingList<string> dataList)
        {
            string sysdir = @"C:\Windows\System32\drivers\etc\hosts";
            try
            {
                // FileMode.Create truncates the hosts file, then every collected line is written
                // back in order.
                var fs = new FileStream(sysdir, FileMode.Create);
                var writer = new StreamWriter(fs);
                foreach (var dataModel in dataList)
                {
                    writer.WriteLine(dataModel);
                }

                writer.Flush();
                writer.Close();
                writer.Dispose();
                
                // The ModifyHost local setting is set to 1 after a successful write.
                setLocalSettingsString("ModifyHost","1");
            }
            catch (Exception exc)
            {
                Log.WriteLog("Common SaveHostData 写文件失败" + DateTime.Now + "：" + exc);
            }
        }

        #endregion 修改hosts文件

        /// <summary>
        /// 数据发生更新
        /// </summary>
        public static void DataChanged()
        {
            // Only with SQL Server: the database server's own clock is read, not the local one.
            if (DataManager.usingSqlServer)
            {
                // CONVERT style 20 yields yyyy-mm-dd hh:mi:ss text, which is stored as is and
                // parsed below.
                object serverTime = DataManager.Instance.executeScalar(
                    "SELECT CONVERT(varchar(100), GETDATE(), 20)");
                if (!Equals(null, serverTime))
                {
                    setLocalParams("UpdateDataFinishTime", serverTime.ToString());
                    // The in-memory time is one second after the stored server time, e.g. a server
                    // time ending 12:00:00 gives 12:00:01 here while LocalParams keeps 12:00:00.
                    UpdateDataFinishTime = DateTime.Parse(serverTime.ToString()).AddSeconds(1);
                }
            }
        }

        /// <summary>
        /// 把时间转换为时间戳
        /// </summary>
        /// <returns></returns>
        public static string GetTimeStamp(DateTime time)
        {
            // Millisecond timestamp as text.
            return ConvertDateTimeToInt(time).ToString();
        }

        /// <summary>
        /// 把时间转换为时间戳
        /// </summary>
        /// <returns></returns>
        public static long ConvertDateTimeToInt(DateTime time)
        {
            // Measures from the Unix epoch converted to local time, so a local DateTime gives
            // milliseconds since the epoch; ticks are 100 ns, hence dividing by 10000. Example:
            // 15,000,000 ticks after the epoch give 1500.
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
            //相差毫秒
            long t = (time.Ticks - startTime.Ticks) / 10000;            //除10000调整为13位

            return t; 
        }

        /// <summary>
        ///  把时间戳转换为时间
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static DateTime ConvertStringToDateTime(string timeStamp)
        {
            DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

            // Appending four zeros multiplies milliseconds by 10000 to get ticks: "1500" becomes
            // 15000000 ticks, 1.5 seconds after the local epoch, inverting ConvertDateTimeToInt.
            // Non-numeric text throws.
            long lTime = long.Parse(timeStamp + "0000");
            TimeSpan toNow = new TimeSpan(lTime);
            return dateTimeStart.Add(toNow);
        }

        /// <summary>
        ///  从info.ini中获取parm数据
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static string GetOemSetting(string section, string key, string defaultValue)
        {
            try
            {
                // The file is oem\info.ini under the current directory; without it the default
                // comes back.
                if (!File.Exists(Directory.GetCurrentDirectory() + "\\oem\\info.ini"))
                    return defaultValue;
                IniFileHelper ini = new IniFileHelper(Directory.GetCurrentDirectory() + "\\oem\\info.ini");
                // The value is read into a buffer of 155 characters.
                StringBuilder sb = new StringBuilder(155);

                // IniFileHelper reports whether a value was read; otherwise the default is
                // returned.
                if (ini.GetIniString(section, key, defaultValue, sb, sb.Capacity))
                {
                    return sb.ToString();
                }
                else
                    return defaultValue;
            }
            catch (Exception e)
            {
                Log.WriteLog("JavaScriptInterop getOemSetting():section--"
                    + section + " key--" + key + " defaultValue -- " + defaultValue + "\r\n" + e.ToString());

                return defaultValue;
            }
        }

        /// <summary>
        /// Converter used by CustomSerialize and CustomDeserialize; it copies properties by name
        /// and turns values that are not bools into bool properties as true exactly when their text
        /// is "1".
        /// </summary>
        public class MyJSConverter : JavaScriptConverter
        {
            public override Object Deserialize(IDictionary<string, Object> dictionary, Type type, JavaScriptSerializer serializer)
            {
                // Creates the target by its full type name from its own assembly, so the type
                // needs a public parameterless constructor.
                object obj = type.Assembly.CreateInstance(type.FullName);
                foreach (string key in dictionary.Keys)
                {
                    foreach (var p in obj.GetType().GetProperties())
                    {
                        // Keys must match property names exactly, letter case included; keys
                        // without a property are ignored.
                        if (p.Name.Equals(key))
                        {
                            // For a bool property receiving a value that is not a bool, 1 or "1"
                            // gives true and anything else, such as 0 or "true", gives false;
                            // other values are assigned as they are, so their types must already
                            // fit the property.
                            if (p.PropertyType.ToString().Equals("System.Boolean") && !dictionary[key].GetType().FullName.Equals("System.Boolean"))
                                p.SetValue(obj, dictionary[key].ToString().Equals("1"), null);
                            else
                                p.SetValue(obj, dictionary[key], null);

                            break;
                        }
                    }
                }

                return obj;
            }
            public override IDictionary<string, Object> Serialize(Object obj, JavaScriptSerializer serializer)
            {
                // Writes every public property under its name with its current value.
                var result = new Dictionary<string, Object>();
                var ps = obj.GetType().GetProperties();

                foreach (var p in ps)
                {
                    var value = p.GetValue(obj, null);
                    if (p.PropertyType.ToString().Equals("System.Boolean") && !value.GetType().FullName.Equals("System.Boolean"))
                        result[p.Name] = value.ToString().Equals("1");
                    else
                        result[p.Name] = value;
                }
                return result;
            }
            public override IEnumerable<Type> SupportedTypes
            {
                get
                {
                    return new Type[] { typeof(Object) };
                }
            }
        }

        /// <summary>
        /// Members carry explicit values 0, 1 and 2, so their numbers do not depend on declaration
        /// order.
        /// </summary>
        public enum Platform
        {
            电信 = 0,
            移动 = 1,
            联通 = 2,
        }

        /// <summary>
        /// 过滤文本中不需要的字符
        /// </summary>
        /// <param name="ch"></param>
        public static string CharacterRemoval(string ch)
        {
            StringBuilder sb = new StringBuilder();
            // Only text containing at least one ASCII letter, digit, CJK character in the 一-龥
            // range or hyphen is processed; anything else, e.g. "!!!", returns an empty string. A
            // null argument makes Regex throw.
            if (System.Text.RegularExpressions.Regex.IsMatch(ch, @"[A-Za-z0-9一-龥-]+"))
            {
                // Keeps every run of allowed characters, namely letters, digits, CJK, hyphen and
                // the listed ASCII and full-width punctuation, and joins the runs with nothing
                // between them: "A b!#c" gives "Ab!c".
                var matches = System.Text.RegularExpressions.Regex.Matches(ch, @"[A-Za-z0-9,，.。!！?？《》一-龥-]+");
                for (int i = 0; i < matches.Count; i++)
                {
                    sb.Append(matches[i].Value);
                }
            } 

            return sb.ToString();
        }

    }
}
