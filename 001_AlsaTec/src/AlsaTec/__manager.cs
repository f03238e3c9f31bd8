/*
 * Signs outgoing requests for two delivery platforms, named ELE and MT here, and applies pushed
 * order events to a local database. WaiMaiManager holds only static helpers. Each request builder
 * turns a JSON object into a Hashtable, adds timestamp and platform fields, sorts the keys with
 * the default comparer, joins them into a string and hashes it with the SHA1 or MD5 helpers. Keys
 * and secrets are picked from Settings.ServerUrl. WaiMaiOrderHandler parses a comma-separated
 * message and, under a shared lock, either inserts a pending order row or moves an existing order
 * into history tables and deletes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Collections;
using Newtonsoft.Json.Linq;
using System.Web;
using System.Data;

namespace AlsaTec
{
    /// <summary>
    /// Plain property bag describing a client machine; it has no behavior of its own.
    /// </summary>
    public class ClientInfo
    {
        public int StoreID { get; set; }
        public string IP { get; set; }
        public string MachineName { get; set; }
        public string HardwareID { get; set; }
        public string WindowsVersion { get; set; }
        public int Mode { get; set; }
        public string SoftVersion { get; set; }
        public string Bak1 { get; set; }
        public string Bak2 { get; set; }
    }

    public class WaiMaiManager
    {
        /// <summary>
        /// Read again from Settings.ServerUrl on every access, with a case-insensitive substring
        /// match. TEST or DEMO wins over V2, so a URL containing both "demo" and "v2" gets the test
        /// key. A URL matching none of them gets an empty string.
        /// </summary>
        public static string ELE_KEY
        {
            get
            {
                if (Settings.ServerUrl.ToUpper().Contains("TEST") || Settings.ServerUrl.ToUpper().Contains("DEMO") )
                {
                    return ("YOUR_ELE_TEST_APP_KEY");
                }
                else if (Settings.ServerUrl.ToUpper().Contains("V2"))
                {
                    return ("YOUR_ELE_APP_KEY");
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// Uses the same branch rules as ELE_KEY, so for any given URL the key and the secret come
        /// from the same environment.
        /// </summary>
        public static string ELE_SECRET
        {
            get
            {
                if (Settings.ServerUrl.ToUpper().Contains("TEST") || Settings.ServerUrl.ToUpper().Contains("DEMO"))
                {
                    return ("YOUR_ELE_TEST_APP_SECRET");
                }
                else if (Settings.ServerUrl.ToUpper().Contains("V2"))
                {
                    return ("YOUR_ELE_APP_SECRET");
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Unlike the ELE properties, this static field is computed once when the class is
        /// initialized, so later changes to Settings.ServerUrl do not affect it. There is no empty
        /// fallback: any URL without TEST or DEMO gets the non-test key.
        /// </summary>
        public static string MT_SIGN_KEY = Settings.ServerUrl.ToUpper().Contains("TEST") || Settings.ServerUrl.ToUpper().Contains("DEMO") ? ("YOUR_MT_TEST_SIGN_KEY"):("YOUR_MT_SIGN_KEY");
        /// <summary>
        /// 获得SHA1加密后的字符串
        /// </summary>
        public static string stringToSHA1(string code)
        {
            // Encodes with Encoding.Default, the system code page, so non-ASCII input can hash
            // differently from Sha1, which uses UTF-8. Output is 40 lowercase hex characters.
            SHA1 sha = new SHA1CryptoServiceProvider();
            byte[] bytes_in = System.Text.Encoding.Default.GetBytes(code);
            return BitConverter.ToString(sha.ComputeHash(bytes_in)).Replace("-", "").ToLower();
        }

        public static string Sha1(string str)
        {
            //建立SHA1对象
            byte[] bytes_in = System.Text.Encoding.UTF8.GetBytes(str);
            // Hashes the UTF-8 bytes; each byte becomes two uppercase hex digits, e.g. 0x0A gives
            // "0A".
            byte[] bytes_out = System.Security.Cryptography.SHA1.Create().ComputeHash(bytes_in);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (byte b in bytes_out)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        public static string stringToMD5(string str)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] bytes_in = System.Text.Encoding.UTF8.GetBytes(str);
            byte[] result = md5.ComputeHash(bytes_in);
            md5.Clear();
            string ret = "";
            for (int i = 0; i < result.Length; i++)
            {
                // "X" alone drops the leading zero (0x0A gives "A"), and PadLeft restores it to
                // "0A". The whole 32-character result is lowercased at the end; getELEBody
                // uppercases it again.
                ret += result[i].ToString("X").PadLeft(2, '0');
            }
            return ret.ToLower();
        }
        /// <summary>
        /// 返回补充了时间戳 签名等信息之后的地址
        /// </summary>
        public static string bdUrl(string base_url, string method, string timestamp, string nonce, string signtype, string jsonString)
        {
            // Hashtable.Add throws if the JSON already has timestamp, nonce or signtype. The JSON
            // must also carry ApiKey, or the lookup below fails. Example: {"ApiKey":"k","b":"2"}
            // with timestamp 1, nonce n and signtype s gives the query
            // "b=2&nonce=n&signtype=s&timestamp=1". The signed text is that query plus ",k", and
            // msg_sign is its uppercase SHA1.
            Hashtable hashtable = JsonConvert.DeserializeObject(jsonString, typeof(Hashtable)) as Hashtable;
            hashtable.Add("timestamp", timestamp);
            hashtable.Add("nonce", nonce);
            hashtable.Add("signtype", signtype);

            ArrayList alkeys = new ArrayList(hashtable.Keys);
            alkeys.Sort();
            string parmstr = "";
            foreach (string key in alkeys)
            {
                // ApiKey is left out of the query string and is only appended after a comma for
                // signing.
                if (!key.Equals("ApiKey"))
                {
                    string value = URLEncode(hashtable[key].ToString());
                    string keyEncoded = URLEncode(key);
                    parmstr = parmstr + "&" + keyEncoded + "=" + value;
                }
            }
            // Drops the leading "&". Three keys are always added, so the string is never empty
            // here.
            parmstr = parmstr.Substring(1, parmstr.Length - 1) as string;

            string beforeSign = parmstr + "," + hashtable["ApiKey"].ToString(); //要用到的apikey
            string sign = Sha1(beforeSign);
            string url = base_url + method + "?" + parmstr + "&msg_sign=" + sign;
            return url;
        }

        /// <summary>
        /// An empty string starts an empty table. consumer_key and timestamp are always added, so
        /// the Substring below always has a leading "&amp;" to drop. Keys and values are
        /// percent-encoded through URLEncode.
        /// </summary>
        public static string sortParmsELE(string jsonString, long time, string consumer_key)
        {
            Hashtable hashtable = null;
            if (jsonString.Length > 0)
            {
                hashtable = JsonConvert.DeserializeObject(jsonString, typeof(Hashtable)) as Hashtable;
            }
            else
            {
                hashtable = new Hashtable();
            }
            hashtable.Add("consumer_key", consumer_key);
            hashtable.Add("timestamp", time);

            ArrayList alkeys = new ArrayList(hashtable.Keys);
            alkeys.Sort();
            string parmstr = "";
            foreach (string key in alkeys)
            {
                string value = URLEncode(hashtable[key].ToString());
                string keyEncoded = URLEncode(key);
                string contentValue = "";
                contentValue = value;
                parmstr = parmstr + "&" + keyEncoded + "=" + contentValue;
            }
            parmstr = parmstr.Substring(1, parmstr.Length - 1) as string;
            return parmstr;
        }

        /// <summary>
        /// The param JSON must contain orderId, because only that value is copied into the body's
        /// params. The signature covers action, token, every sorted key=value pair with no
        /// separators, and then ELE_SECRET. Example: action "a", token "t" and {"orderId":"9"} with
        /// timestamp 100 sign "at" + app_key="KEY"orderId="9"timestamp=100 + secret, hashed with
        /// MD5 and uppercased.
        /// </summary>
        public static string getELEBody(string token, string action, string param)
        {
            Hashtable hashtable;
            if (param.Length > 0)
                hashtable = JsonConvert.DeserializeObject(param, typeof(Hashtable)) as Hashtable;
            else
                hashtable = new Hashtable();
            hashtable.Add("app_key", ELE_KEY);
            // Seconds since the Unix epoch in UTC. Convert.ToInt64 rounds the fractional seconds.
            // The same value goes into both the signature and metas, so the two agree.
            long time = System.Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds);
            hashtable.Add("timestamp", time);
            ArrayList alkeys = new ArrayList(hashtable.Keys);
            alkeys.Sort();
            string parmstr = "";
            foreach (string key in alkeys)
            {
                // Strings are wrapped in double quotes in the signed text, while numbers such as
                // the long timestamp, or a JSON integer orderId, are not.
                if (hashtable[key].GetType().FullName.Equals("System.String"))
                    parmstr = parmstr + key + "=\"" + hashtable[key].ToString() + "\"";
                else
                    parmstr = parmstr + key + "=" + hashtable[key].ToString();
            }

            string beforeSign = action + token + parmstr + ELE_SECRET; //要用到的apikey
            string sign = stringToMD5(beforeSign).ToUpper();

            JObject jo = new JObject();
            jo.Add("token", token);
            jo.Add("nop", "1.0.0");

            JObject metas = new JObject();
            metas.Add("app_key", ELE_KEY);
            metas.Add("timestamp", time);

            jo.Add("metas", metas);
            JObject orderId = new JObject();
            orderId.Add("orderId", hashtable["orderId"].ToString());
            jo.Add("params", orderId);
            jo.Add("action", action);
            // A fresh Guid per call means two bodies built from the same input never match.
            jo.Add("id", Guid.NewGuid());
            jo.Add("signature", sign);

            // Compacts the formatted JSON by removing CRLF and every space character, including
            // any inside values.
            return jo.ToString().Replace("\r\n", "").Replace(" ", "");
        }

        /// <summary>
        /// Same sort and join as sortParmsELE, but it adds charset and timestamp, and keys and
        /// values go in without URL encoding.
        /// </summary>
        public static string sortParmsMT(string jsonString, long time, string consumer_key)
        {
            Hashtable hashtable = null;
            if (jsonString.Length > 0)
            {
                hashtable = JsonConvert.DeserializeObject(jsonString, typeof(Hashtable)) as Hashtable;
            }
            else
            {
                hashtable = new Hashtable();
            }
            hashtable.Add("charset", "UTF-8");
            hashtable.Add("timestamp", time);

            ArrayList alkeys = new ArrayList(hashtable.Keys);
            alkeys.Sort();
            string parmstr = "";
            foreach (string key in alkeys)
            {
                string keyEncoded = key;
                string value = hashtable[key].ToString();
                string contentValue = "";
                contentValue = value;
                parmstr = parmstr + "&" + keyEncoded + "=" + contentValue;
            }
            parmstr = parmstr.Substring(1, parmstr.Length - 1) as string;
            return parmstr;
        }

        /// <summary>
        /// Builds the text to sign by joining each sorted key and value with no separators,
        /// prefixed with MT_SIGN_KEY. Example: {"a":"1"} with time 5 gives MT_SIGN_KEY +
        /// "a1charsetUTF-8timestamp5". The result is returned unhashed; the log line shows it
        /// without the key.
        /// </summary>
        public static string getParmsToSignMT(string jsonString, long time, string consumer_key)
        {
            Hashtable hashtable = null;
            if (jsonString.Length > 0)
            {
                hashtable = JsonConvert.DeserializeObject(jsonString, typeof(Hashtable)) as Hashtable;
            }
            else
            {
                hashtable = new Hashtable();
            }
            hashtable.Add("charset", "UTF-8");
            hashtable.Add("timestamp", time);


            ArrayList alkeys = new ArrayList(hashtable.Keys);
            alkeys.Sort();
            string parmstr = "";
            foreach (string key in alkeys)
            {
                string keyEncoded = key;
                string value = hashtable[key].ToString();
                parmstr = parmstr + keyEncoded + value;
            }
            Log.WriteLog("result = " + parmstr);
            return MT_SIGN_KEY + parmstr;
        }

        /// <summary>
        /// Encodes one character at a time with HttpUtility.UrlEncode, which emits lowercase hex
        /// and "+" for a space. Characters it changes are uppercased, and the rest pass through
        /// unchanged. Example: "a b/" gives "a+b%2F".
        /// </summary>
        public static string URLEncode(string temp)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < temp.Length; i++)
            {
                string t = temp[i].ToString();
                string k = HttpUtility.UrlEncode(t, System.Text.Encoding.UTF8);
                if (t == k)
                {
                    sb.Append(t);
                }
                else
                {
                    sb.Append(k.ToUpper());
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Convert.ToString(byte, 16) does not pad, so bytes below 0x10 give one digit. "A" (0x41)
        /// gives "41", but "\n" (0x0A) gives just "a".
        /// </summary>
        public static string stringToHexString(string code)
        {
            code = Encoding.UTF8.GetString(Encoding.UTF8.GetBytes(code));
            byte[] bytes_in = System.Text.Encoding.UTF8.GetBytes(code);
            string resultStr = string.Empty;
            for (int i = 0; i < bytes_in.Length; i++)
            {
                resultStr = resultStr + Convert.ToString(bytes_in[i], 16);
            }
            return resultStr;
        }

        /// <summary>
        /// 62 symbols: digits, then lowercase, then uppercase. exponent is declared after keys
        /// because static initializers run in text order, so it reads 62 only in this order.
        /// </summary>
        private static string keys = @"0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private static int exponent = keys.Length;
        /// <summary>
        /// Emits base-62 digits with the most significant digit first. Example: 125 gives remainder
        /// 1 ("1"), then 124/62 = 2 ("2"), so the result is "21". The do-while makes 0 return "0".
        /// The value must be non-negative, since a negative remainder is not a valid index into
        /// keys.
        /// </summary>
        public static string LongTo62Str(long value)
        {
            string hashCode = string.Empty;

            do
            {
                long remainder = value % exponent;
                hashCode = keys[(int)remainder] + hashCode;
                value = (long)((value - remainder) / exponent);
            } while (value > 0);

            return hashCode;
        }
        /// <summary>
        /// When parsing fails, TryParse leaves llOrderID at 0, so the method returns "0". Otherwise
        /// the base-62 digits are reversed and prefixed with M, e.g. "125" gives "21", reversed
        /// "12", then "M12".
        /// </summary>
        public static string GetConvertedMtOrderID(string orderID)
        {
            long llOrderID = 0;
            if (!long.TryParse(orderID, out llOrderID))
            {
                return llOrderID.ToString();
            }
            else
            {
                string strcode = LongTo62Str(llOrderID);
                char[] cd = strcode.ToArray<char>();
                Array.Reverse(cd, 0, strcode.Length);

                return new StringBuilder().Append('M').Append(cd).ToString();
            }
        }
    }

    public class WaiMaiOrderHandler
    {
        /// <summary>
        /// Expects at least five comma-separated fields. Field 0 is ignored, and fewer fields throw
        /// on indexing. The order id must parse as a long before it is concatenated into SQL. An
        /// unrecognized status, or an add for an order that already exists, falls through to return
        /// true.
        /// </summary>
        public bool handleOrderData(string str)
        {//str:外卖平台，订单号，操作类型(add,delete)

            string source = str.Split(',')[1].ToString();
            string orderid = str.Split(',')[2].ToString();
            string status = str.Split(',')[3].ToString();
            string errorinfo = str.Split(',')[4].ToString();
            if (source.Length == 0) {
                Log.WriteLog("外卖handleOrderData:平台编号为空");
                return false;
            }
            if (orderid.Length == 0)
            {
                Log.WriteLog("外卖handleOrderData:订单号为空");
                return false;
            }
            long numericOrderId;
            if (!long.TryParse(orderid, out numericOrderId))
            {
                Log.WriteLog("外卖handleOrderData:订单号无效");
                return false;
            }
            if (status.Length == 0)
            {
                Log.WriteLog("外卖handleOrderData:操作为空");
                return false;
            }
            // The existence check and the following insert or move run under one lock object, so
            // two pushes for the same order in this process cannot interleave between check and
            // write.
            lock (getWaiMaiLockedObject())
            {
                IDbConnection conn = JavaScriptInterop.Instance.GetConnection();
                IDbCommand cmd = conn.CreateCommand();
                // An add only happens when the order is absent from the live, history and refused
                // tables, so an archived or refused order is never re-inserted. source must be an
                // integer, or Convert.ToInt32 throws.
                if (status == "add" && judgeWaiMaiOrder(cmd, orderid) == false)
                {
                    // New rows start with all flags at 0 and Bak3 set to '0'. AddTime uses the
                    // current culture's DateTime format.
                    string sql = @"insert into OrderWaiMaiAddress (UID,OrderId,Code,MemberId,Address,LinkName,LinkTel,ArriveTime,Sender,HasSend,HasPay,HasAccept,Bak1,Bak2,Bak3,AddTime,AddUser,HasRefused,Source) "
                         + "values ('" + JavaScriptInterop.Instance.getGuid() + "'," + orderid + ",'','','','','','','',0,0,0,'','','0','" + DateTime.Now.ToString() + "','',0," + Convert.ToInt32(source).ToString() + ")";
                    cmd.Parameters.Clear();
                    cmd.CommandText = sql;
                    int ret = cmd.ExecuteNonQuery();
                    if (ret == 0)
                    {
                        Log.WriteLog("推送订单：" + orderid + "失败，数据保存到本地失败");
                        return false;
                    }
                    else {
                        Log.WriteLog("推送订单：" + orderid + "成功");
                        return true;
                    }
                }
                else if (status == "delete" && judgeWaiMaiOrder(cmd, orderid) == true)
                {
                    string strSql = @"SELECT * FROM OrderWaiMaiAddress WHERE  OrderId =" + orderid;
                    DataTable dt = JavaScriptInterop.Instance.executeQuerySpecial(cmd, strSql, null);
                    string shijimoney = @"select OrderShiJiMoney  from OrderInfo WHERE  UID =" + orderid;
                    // The refused-order insert below reads Rows[0] of this result, so a delete
                    // needs a matching OrderInfo row.
                    DataTable dtShiji = JavaScriptInterop.Instance.executeQuerySpecial(cmd, shijimoney, null);
                    if (dt.Rows.Count == 1)
                    {
                        List<string> strSqls = new List<string>();
                        // Copies into the His tables come before the deletes in the list, so the
                        // batch archives the rows before removing them.
                        strSqls.Add("INSERT INTO HisOrderInfo SELECT * FROM OrderInfo WHERE UID =" + orderid);
                        strSqls.Add("INSERT INTO HisOrderJieSuan SELECT * FROM OrderJieSuan WHERE OrderID =" + orderid);
                        strSqls.Add("INSERT INTO HisOrderZhuoTai SELECT * FROM OrderZhuoTai WHERE OrderID =" + orderid);
                        strSqls.Add("INSERT INTO HisOrderZhuoTaiDish SELECT * FROM OrderZhuoTaiDish WHERE OrderID =" + orderid);
                        //保存外卖报错到his表

                        int hasSend = dt.Rows[0]["HasSend"].ToString() == "False" ? 0 : 1;
                        // The flags arrive as boolean text; "False" maps to 0, and any other text
                        // maps to 1.
                        int hasPay = dt.Rows[0]["HasPay"].ToString() == "False" ? 0 : 1;
                        // Builds local time as yyyy-MM-ddTHH:mm:ss, zero-padding each part below
                        // 10. For example, March 7 at 9:05:03 gives "-03-07T09:05:03" after the
                        // year.
                        string sysTime = DateTime.Now.Year.ToString() ?? "";
                        sysTime = sysTime + "-" + (DateTime.Now.Month > 9 ? DateTime.Now.Month.ToString() ?? "" : "0" + DateTime.Now.Month.ToString());
                        sysTime = sysTime + "-" + (DateTime.Now.Day > 9 ? DateTime.Now.Day.ToString() ?? "" : "0" + DateTime.Now.Day.ToString());
                        sysTime = sysTime + "T" + (DateTime.Now.Hour > 9 ? DateTime.Now.Hour.ToString() ?? "" : "0" + DateTime.Now.Hour.ToString());
                        sysTime = sysTime + ":" + (DateTime.Now.Minute > 9 ? DateTime.Now.Minute.ToString() ?? "" : "0" + DateTime.Now.Minute.ToString());
                        sysTime = sysTime + ":" + (DateTime.Now.Second > 9 ? DateTime.Now.Second.ToString() ?? "" : "0" + DateTime.Now.Second.ToString());

                        // The archived row is marked HasAccept 0 and HasRefused 1, with an empty
                        // OrderDetail and the amount from OrderInfo. Text columns go through
                        // sqlText to double their quotes.
                        strSqls.Add("insert into HisRefusedWaiMaiOrder(UID,OrderId,Code,Source,MemberId,OrderShiJiMoney,Address,LinkName,LinkTel,ArriveTime,Sender,HasSend,HasPay,HasAccept,HasRefused,Bak1,Bak2,Bak3,AddTime,AddUser,OrderDetail)"
                        + "values('" + sqlText(dt.Rows[0]["UID"]) + "','" + sqlText(dt.Rows[0]["OrderId"]) + "','" + sqlText(dt.Rows[0]["Code"]) + "'," + Convert.ToInt32(dt.Rows[0]["Source"]).ToString() 
                        + ",'" + sqlText(dt.Rows[0]["MemberId"]) + "'," + Convert.ToDecimal(dtShiji.Rows[0]["OrderShiJiMoney"]).ToString() + ",'" + sqlText(dt.Rows[0]["Address"]) + "','" + sqlText(dt.Rows[0]["LinkName"]) + "','"
                        +sqlText(dt.Rows[0]["LinkTel"]) +"','"+sqlText(dt.Rows[0]["ArriveTime"]) +"','"+ sqlText(dt.Rows[0]["Sender"]) +"','" + hasSend.ToString() + "','" + hasPay.ToString() + "',0,1,'"
                        + sqlText(dt.Rows[0]["Bak1"]) + "','" + sqlText(dt.Rows[0]["Bak2"]) + "','" + sqlText(dt.Rows[0]["Bak3"]) + "','" + sysTime + "','" + sqlText(dt.Rows[0]["AddUser"]) + "','')");

                        // Removes the order from all five live tables, ending with its
                        // OrderWaiMaiAddress row.
                        strSqls.Add("DELETE FROM OrderInfo WHERE UID =" + orderid);
                        strSqls.Add("DELETE FROM OrderJieSuan WHERE OrderID =" + orderid);
                        strSqls.Add("DELETE FROM OrderZhuoTai WHERE OrderID =" + orderid);
                        strSqls.Add("DELETE FROM OrderZhuoTaiDish WHERE OrderID =" + orderid);
                        strSqls.Add("DELETE FROM OrderWaiMaiAddress WHERE OrderId =" + orderid);
                        this.executeBatch(cmd, strSqls);
                        Log.WriteLog("推送取消订单：" + orderid + "成功");
                        return true;
                        
                    }
                    else {
                        Log.WriteLog("推送取消订单：" + orderid + "失败，查无此订单号");
                        return false;
                    }
                    
                }
            }
            return true;
        }
        /// <summary>
        /// The lock object depends on DataManager.usingSqlServer, so every writer must take it
        /// through this method to share the same lock.
        /// </summary>
        public static Object getWaiMaiLockedObject()
        {
            if (DataManager.usingSqlServer == false)
                return DataManager.getLockedDataObject();
            else
                return JavaScriptInterop.getLockedObject();
        }
        /// <summary>
        /// Counts matches in the live, history and refused tables, and returns true if any count is
        /// above zero. Any exception while reading a count is swallowed, and that table then counts
        /// as not containing the order. Each reader is closed in finally before the same command
        /// runs the next query.
        /// </summary>
        protected bool judgeWaiMaiOrder(IDbCommand cmd, string orderid)
        {
            bool json = false;
            cmd.Parameters.Clear();
            cmd.CommandText = @"SELECT count(*)   FROM OrderWaiMaiAddress WHERE OrderId = "+orderid;
            IDataReader reader = cmd.ExecuteReader();
            try
            {
                if (reader.Read())
                {
                    int tablenums = reader.GetInt16(0);
                    if (tablenums > 0)
                        json = true;
                }
            }
            catch { }
            finally
            {
                reader.Close();
                
            }
            cmd.Parameters.Clear();
            cmd.CommandText = @"SELECT count(*)   FROM HisOrderWaiMaiAddress WHERE OrderId = " + orderid;
            IDataReader reader1 = cmd.ExecuteReader();
            try
            {
                if (reader1.Read())
                {
                    int tablenums = reader1.GetInt16(0);
                    if (tablenums > 0)
                        json = true;
                }
            }
            catch { }
            finally
            {
                reader1.Close();

            }
            cmd.Parameters.Clear();
            cmd.CommandText = @"SELECT count(*)   FROM HisRefusedWaiMaiOrder WHERE OrderId = " + orderid;
            IDataReader reader2 = cmd.ExecuteReader();
            try
            {
                if (reader2.Read())
                {
                    int tablenums = reader2.GetInt16(0);
                    if (tablenums > 0)
                        json = true;
                }
            }
            catch { }
            finally
            {
                reader2.Close();

            }
            return json;
        }
        /// <summary>
        /// Passes the list straight to DataManager.Instance.executeBatch and returns its result.
        /// </summary>
        public bool executeBatch(IDbCommand cmd, dynamic strSqls)
        {
            return DataManager.Instance.executeBatch(cmd, strSqls);
        }
        /// <summary>
        /// Null gives an empty string. Single quotes are doubled for SQL string literals, e.g.
        /// O'Neil becomes O''Neil.
        /// </summary>
        private static string sqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }
    }

}
