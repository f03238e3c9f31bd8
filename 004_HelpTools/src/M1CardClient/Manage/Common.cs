/*
 * Static helpers used across the client: GB2312 hex and GB18030 Base64 text conversion,
 * two-decimal number formatting, JSON, DataTable and DataRow conversion to dictionaries, XML and
 * binary serialization, DES encryption with a key derived from an MD5 digest, HTTP GET, POST, PUT
 * and DELETE wrappers that report through ResponsedResult, process, sound and file helpers, and
 * reading and writing appSettings in AlsaTec.exe.Config. Most methods stand alone; the few links
 * are the money formatter feeding parseFormattedFloatNum, the two writeFile overloads, PostHttp2
 * installing CheckValidationResult and both DES methods defaulting to sKey. Shared state is the
 * static properties, that default key, the lock around config writes and the process-wide
 * certificate callback. Many helpers catch every exception and return a fallback (false, null, the
 * input or a failed ResponsedResult), so callers must check return values rather than expect
 * exceptions.
 */
using HelpTools;
using HandleResult = AlsaTec.HandleResult;
using M1CardClient.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Security;
using System.Web.SessionState;
using System.Xml;

namespace M1CardClient.Manage
{
    public class Common
    {
        #region 微信

        public static double wxQueryInterval = 600000;

        #endregion 
        
        //定义锁
        private static readonly object lockDataObj = new object();

        //获取键盘加密密钥，需要与解密页面中的密钥保持一致
        protected static string sKey = "<des-key>";

        #region 微信

        /// <summary>
        /// 清空Cookie中的TrueName，并对Cookie值进行URL编码
        /// </summary>
        /// <returns></returns>
        public static string handleCookie(string cookie)
        {
            // result starts as the input, so if any step throws, the catch returns whatever result
            // held then: the untouched cookie if the TrueName value cannot be cut out, or the
            // cleared but not yet URL-encoded text if only the final step fails.
            string result = cookie;
            try
            {
                // The marker "TrueName": is 11 characters long, so the tail starts right at the
                // value; for ...,"TrueName":"Li","Id":1} the tail is "Li","Id":1}.
                string tmp = cookie.Substring(cookie.IndexOf("\"TrueName\":") + 11);
                // tk is the raw value up to the first following comma, "Li" with its quotes in the
                // example; a value holding a comma is cut there, and with no later comma Substring
                // throws.
                string tk = tmp.Substring(0, tmp.IndexOf(","));
                // Replace swaps every occurrence of the key with that exact value for an empty
                // string value, giving "TrueName":"".
                result = cookie.Replace("\"TrueName\":" + tk, "\"TrueName\":\"\"");
                // The text is expected to begin with the ElteLio_CurrentUser= prefix: that many
                // characters are skipped, the remainder is URL-encoded and the prefix is put back
                // unencoded, so the equals sign after the cookie name stays literal.
                result = "ElteLio_CurrentUser=" + HttpUtility.UrlEncode(result.Substring("ElteLio_CurrentUser=".Length));
            }
            catch (Exception e)
            {

            }

            return result;
        }

        #endregion 

        /// <summary>
        /// Encodes the text as GB2312 and writes each byte with the unpadded {0:X} format, so bytes
        /// of 0x10 and above give two uppercase digits and smaller ones give one: "A" followed by a
        /// line feed is 0x41 0x0A and becomes "41A". Characters GB2312 cannot represent are
        /// replaced by the encoding's fallback character.
        /// </summary>
        public static string To16(string s)
        {
            System.Text.Encoding gb = System.Text.Encoding.GetEncoding("gb2312");
            byte[] bytes = gb.GetBytes(s);
            string enStr = "";
            for (int i = 0; i < bytes.Length; i++)
            {
                enStr += string.Format("{0:X}", bytes[i]);
            }
            return enStr;
        }
        /// <summary>
        /// Turns hex pairs back into bytes and decodes them as GB2312; null throws
        /// ArgumentNullException and any pair that is not hex throws ArgumentException.
        /// </summary>
        public static string To32(string hex)
        {
            if (hex == null)
                throw new ArgumentNullException("hex");
            if (hex.Length % 2 != 0)
            {
                // For odd length two characters are appended, but the byte count below rounds
                // down, so only the first of them is used: "414" becomes "41420", read as pairs 41
                // and 42, giving "AB".
                hex += "20";//空格
            }
            byte[] rsaOut = new byte[hex.Length / 2];
            for (int index = 0; index < rsaOut.Length; index++)
            {


                try
                {
                    rsaOut[index] = byte.Parse(hex.Substring(index * 2, 2), System.Globalization.NumberStyles.HexNumber);
                }
                catch
                {
                    // The original parse exception is replaced, so its detail does not reach the
                    // caller.
                    throw new ArgumentException("hex is not a valid hex number!", "hex");
                }
            }
            System.Text.Encoding chs = System.Text.Encoding.GetEncoding("gb2312");

            return chs.GetString(rsaOut);
        }

        /// <summary>
        /// double信息格式化，整数不显示小数位
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string decimalFormatter(double value)
        {
            // F2 rounds to two decimals using the current culture's separator, then the literal
            // ".00" is removed: 3.0 gives "3", 3.456 gives "3.46" and 3.5 keeps "3.50"; under a
            // culture with a comma separator nothing matches and "3,00" stays. A "-0" result is
            // reported as "0".
            string result = value.ToString("F2").Replace(".00", "");
            if (result == "-0")
                result = "0";
            return result;
        }

        /// <summary>
        /// double信息格式化，整数不显示小数位
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string decimalFormatter(decimal value)
        {
            // Same rules as the double overload, applied to a decimal.
            string result = value.ToString("F2").Replace(".00", "");
            if (result == "-0")
                result = "0";
            return result;
        }

        /// <summary>
        /// decimal类型保留两位小数位后格式化为string
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string decimalMoneyFormatter(decimal value)
        {
            // Always keeps two decimals, so 12.5 gives "12.50" and 3 gives "3.00"; a "-0.00"
            // result is reported as "0.00".
            string result = value.ToString("F2");
            if (result == "-0.00")
                result = "0.00";
            return result;
        }

        /// <summary>
        /// double类型保留两位小数位后格式化为string
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string decimalMoneyFormatter(float value)
        {
            // Same two-decimal rule for a float.
            string result = value.ToString("F2");
            if (result == "-0.00")
                result = "0.00";
            return result;
        }

        /// <summary>
        /// 格式化一个金额为decimal类型
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static decimal parseFormattedFloatNum(decimal value)
        {
            // Rounds a decimal to two places by formatting it with decimalMoneyFormatter and
            // parsing the text back, e.g. 2.349 gives "2.35" and then 2.35; both steps use the
            // current culture, so the text parses under the same settings it was written with.
            return decimal.Parse(decimalMoneyFormatter(value));
        }

        /// <summary>
        /// JSONArray字符串转为字典对象列表
        /// </summary>
        /// <param name="jsonArrayStr"></param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> ToDictionaryList(String jsonArrayStr)
        {
            List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
            // Null or empty input gives an empty list, not null.
            if (string.IsNullOrEmpty(jsonArrayStr))
                return result;

            // The top-level JSON must be an array; an object or scalar makes this cast throw
            // InvalidCastException.
            JArray jettop = (JArray)JsonConvert.DeserializeObject(jsonArrayStr);
            JavaScriptSerializer s = new JavaScriptSerializer();
            foreach (var j in jettop)
            {
                // Each element is written back to JSON text and parsed again by
                // JavaScriptSerializer, so every element must be a JSON object and its values come
                // out as that serializer's .NET types rather than Json.NET tokens.
                result.Add(s.Deserialize<Dictionary<string, object>>(j.ToString()));
            }

            return result;
        }

        /// <summary>
        /// DataRow转字典对象
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static Dictionary<string, object> ToDictionary(DataRow dr)
        {
            // One entry per column, keyed by column name in column order; database nulls come
            // through as DBNull.Value, not null.
            Dictionary<string, object> result = new Dictionary<string, object>();
            foreach (DataColumn column in dr.Table.Columns)
            {
                result.Add(column.ColumnName, dr[column.ColumnName]);
            }

            return result;
        }

        /// <summary>
        /// DataTable 转字典对象列表
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> ToDictionaryList(DataTable dt)
        {            
            // Same per-row conversion as ToDictionary(DataRow), applied to every row of the table;
            // a table with no rows gives an empty list.
            var rs = dt.Rows.Cast<DataRow>()
            .Select(x => {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                foreach (DataColumn column in dt.Columns)
                {
                    dic.Add(column.ColumnName, x[column.ColumnName]);
                }
                return dic;
            }).ToList();

            return rs;
        }

        /// <summary>
        ///  DataRow数组转字典对象列表
        /// </summary>
        /// <param name="drs"></param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> ToDictionaryList(DataRow[] drs)
        {        
            // Each row uses the columns of its own table, so rows from tables with different
            // schemas can be mixed; Cast leaves the elements as they are.
            var data = drs.Cast<DataRow>()
            .Select(x => {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                foreach (DataColumn column in x.Table.Columns)
                {
                    dic.Add(column.ColumnName, x[column.ColumnName]);
                }
                return dic;
            }).ToList();
            return data;
        }

        /// <summary>
        /// 字符串转字典对象
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public static Dictionary<string, object> ToDictionary(String jsonStr)
        {
            // Json.NET parse; nested objects and arrays stay as JObject and JArray values inside
            // the dictionary.
            return JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonStr);
        }

        /// <summary>
        /// 克隆对象
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static object CloneObject(Dictionary<string, object> obj)
        {
            // Null input gives null.
            if (Object.Equals(null, obj))
                return null;

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter;
            // Deep copy by binary serializing into memory and reading it back; every key and value
            // in the dictionary must be serializable or Serialize throws. The copy is returned as
            // object, so callers cast it.
            formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter(null,
                new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.Clone));
            MemoryStream fm = new MemoryStream();
            formatter.Serialize(fm, obj);
            fm.Position = 0;
            Object newInfo = formatter.Deserialize(fm);
            fm.Close();
            return newInfo;
        }

        public static bool hasResumePrinterData
        {
            get;set;
        }

        /// <summary>
        /// 序列化对象到文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="type"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool SerializeObject(string filePath, Type type, Object obj)
        {
            // Writes obj as XML with an XmlSerializer for type; FileMode.Create replaces any
            // existing file, and any exception gives false.
            try
            {
                FileStream fileStream = new FileStream(filePath, FileMode.Create);
                var xmlSerializer = new System.Xml.Serialization.XmlSerializer(type);
                xmlSerializer.Serialize(fileStream, obj);
                fileStream.Close();
                
                return true;
            }
            catch (Exception err)
            { 
                return false;
            }
        }

        /// <summary>
        /// 从文件反序列化对象
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static object DeserializeObject(string filePath, Type type)
        {
            // A missing file, unreadable XML or a type mismatch all give null, the same as a file
            // that deserializes to null; callers cast the result to type.
            object obj = null;
            try
            {
                using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    var xmlSerializer = new System.Xml.Serialization.XmlSerializer(type);
                    obj = xmlSerializer.Deserialize(fileStream);
                }
               
                return obj;
            }
            catch (Exception err)
            {
                return obj;
            }
        }

        /// <summary>
        /// 反序列化对象
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static HandleResult DeserializeResultObj(string json)
        {
            // Starts with the preset failure object so that any error while parsing returns it
            // instead of throwing.
            var result = new HandleResult(false, "转换HandleResult对象出错", "");
            try
            {
                var serializer = new JavaScriptSerializer();
                result = (HandleResult)serializer.Deserialize(json, typeof(HandleResult));
            }
            catch (Exception err)
            {
            }

            return result;
        }

        public static string GetHostName()
        {
            // Local machine name from DNS, trimmed of surrounding whitespace.
            return System.Net.Dns.GetHostName().Trim();
        }

        /// <summary>
        /// Null gives false and a bool is returned as is; anything else is turned to text, trimmed
        /// and compared, so the int 1, "1", " true " and "TRUE" give true, while "0", "yes" and 2
        /// give false. An exception from ToString also gives false.
        /// </summary>
        public static bool convertToBool(object o)
        {
            try
            {
                if (Object.Equals(o, null))
                    return false;

                if (o is bool)
                    return (bool)o;

                if (o.ToString().Trim().Equals("1") || o.ToString().Trim().ToUpper().Equals("TRUE"))
                    return true;
            }
            catch { }

            return false;
        }

        /// <summary>
        /// 杀死进程
        /// </summary>
        /// <param name="progressName"></param>
        public static void killProgress(string progressName)
        {
            // Tries to end each process with this name; GetProcessesByName takes the name without
            // the .exe extension, and Kill only requests termination and returns without waiting
            // for the process to exit.
            try
            { 
                if (string.IsNullOrEmpty(progressName))
                    return;

                System.Diagnostics.Process[] processArray = System.Diagnostics.Process.GetProcessesByName(progressName);

                if (!Object.Equals(processArray, null) && processArray.Length > 0)
                {
                    // An exception from any Kill, such as for a process that already exited or one
                    // without access, leaves the loop silently and the remaining processes are not
                    // ended.
                    foreach (System.Diagnostics.Process p in processArray)
                    {
                        p.Kill();
                    }
                }
            }
            catch (Exception e)
            {

            }                       
        }

        /// <summary>
        /// 启动进程
        /// </summary>
        /// <param name="progressName"></param>
        public static System.Diagnostics.Process startProcess(string progressName)
        {
            // Unlike killProgress, exceptions such as for a file that cannot be started propagate
            // to the caller.
            return System.Diagnostics.Process.Start(progressName);
        }

        /// <summary>
        /// 计算字体宽度
        /// </summary>
        /// <param name="control"></param>
        /// <param name="str"></param>
        /// <param name="f"></param>
        /// <returns></returns>
        public static float measureText(System.Windows.Forms.Control control, string str, System.Drawing.Font f)
        {
            Graphics g;
            // Creates a Graphics for the control so the measurement uses its device; the width is
            // in pixels and 5 is added as padding, so text measuring 100 px returns 105.
            g = control.CreateGraphics();
            g.PageUnit = GraphicsUnit.Pixel;
            return (g.MeasureString(str, f).Width + 5);
        }

        public static string KXProgressName { get; set; }
        public static bool IsDianCaiBaoProgram { get; set; }

        /// <summary>
        /// 门店绑定的模块
        /// </summary>
        public static string storeRelatedModules { get; set; } = "-1";

        /// <summary>
        /// 对文本数据进行base64编码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string encodeBase64(string code)
        {
            string result = "";
            // Text becomes GB18030 bytes before encoding, so decodeBase64 must use the same code
            // page; "A" becomes 0x41 and then "QQ==". A null code throws here, outside the try.
            var bytes = System.Text.Encoding.GetEncoding("GB18030").GetBytes(code);
            try
            {
                result = Convert.ToBase64String(bytes);
            }
            catch (Exception err)
            {
                // Falls back to returning the input text unchanged.
                result = code;
            }
            
            return result;
        }

        /// <summary>
        /// 对文本数据进行base64解码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string decodeBase64(string code)
        {
            string result = "";
            // Input that is not valid Base64 throws FormatException here, before the try, so only
            // the GB18030 decoding step has the return-the-input fallback.
            var bytes = Convert.FromBase64String(code);
            try
            {
                result = System.Text.Encoding.GetEncoding("GB18030").GetString(bytes);
            }
            catch (Exception err)
            {
                result = code;
            }
            
            return result;
        }

        /// <summary>
        /// js和c#统一的加密方法
        /// </summary>
        /// <param name="Text"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static byte[] DESEncrypt(string Text, string key = "")
        {
            // A null or empty key falls back to the class default sKey; DESDecrypt applies the
            // same rule, so both sides must pass the same key or both omit it.
            key = String.IsNullOrEmpty(key) ? sKey : key;
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            byte[] inputByteArray = Encoding.UTF8.GetBytes(Text);
            // Key and IV are both the first 8 characters of the key's uppercase MD5 hex digest
            // taken as ASCII bytes, so they are the same 8 bytes; any other side, such as page
            // script, must derive them the same way to interoperate.
            DES.Key = Encoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(key, "md5").Substring(0, 8));
            DES.IV = Encoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(key, "md5").Substring(0, 8));
            MemoryStream ms = new MemoryStream();
            // Uses the provider's default mode and padding, CBC with PKCS7, so output length is
            // the UTF-8 byte count rounded up to the next multiple of 8: 5 bytes give 8, and
            // exactly 8 bytes give 16.
            CryptoStream cs = new CryptoStream(ms, DES.CreateEncryptor(DES.Key, DES.IV), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // Writes the final padded block; without it the last block would be missing from the
            // output.
            cs.FlushFinalBlock();
            byte[] result = ms.ToArray();
            return result;
        }

        /// <summary>
        /// js和c#统一的解密方法
        /// </summary>
        /// <param name="inputByteArray"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string DESDecrypt(byte[] inputByteArray, string key = "")
        {
            // Mirror of DESEncrypt with the same key fallback and key and IV derivation.
            key = String.IsNullOrEmpty(key) ? sKey : key;
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            DES.Key = Encoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(key, "md5").Substring(0, 8));
            DES.IV = Encoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(key, "md5").Substring(0, 8));
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, DES.CreateDecryptor(DES.Key, DES.IV), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // A wrong key or damaged input usually fails the padding check here with
            // CryptographicException, which reaches the caller.
            cs.FlushFinalBlock();
            // Plaintext bytes are read as UTF-8, matching how DESEncrypt encoded them.
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        /// <summary>
        /// 序列化对象为JSON格式
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string serialToJson(object obj)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // Uses JavaScriptSerializer's default MaxJsonLength, unlike ToObject which raises the
            // limit, so a large object can throw here even though ToObject could read it.
            return serializer.Serialize(obj);
        }

        /// <summary>
        /// 将数据表转为为jSon
        /// </summary>
        /// <param name="tb"></param>
        /// <returns></returns>
        public static String DateTableToJson(System.Data.DataTable tb)
        {
            // Null or a table with no rows gives an empty string, not an empty table object.
            if (tb == null || tb.Rows.Count == 0)
            {
                return "";
            }

            // The output is wrapped as {"table":[...]} with one object per row.
            string tableKey = "table";
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append("{");
            sb.Append("\"" + tableKey + "\":[");
            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            for (int i = 0; i < tb.Columns.Count; i++)
            {
                // Maps each column index to its trimmed name, used as the key text for that
                // column.
                ht.Add(i, tb.Columns[i].ColumnName.Trim());
            }

            for (int j = 0; j < tb.Rows.Count; j++)
            {
                if (j != 0) { sb.Append(","); }
                sb.Append("{");
                for (int k = 0; k < tb.Columns.Count; k++)
                {
                    // Keys are written without quotes and values as quoted text; commas and colons
                    // in a value become full-width ， and ： and CRLF becomes <br />, so a Name of
                    // "a,b" in row 0 yields {Name:"a，b",index:0}.
                    sb.Append(ht[k].ToString() + ":\""
                        + tb.Rows[j][k].ToString().Replace(",", "，").Replace(":", "：").Replace("\r\n", "<br />")
                        + "\",");
                }
                // Every row object also gets an unquoted index key holding its zero-based row
                // position.
                sb.Append("index:" + j.ToString());
                sb.Append("}");
            }
            sb.Append("]}");

            return sb.ToString();
        }

        /// <summary>
        /// http get请求
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static ResponsedResult GetHttp(String url)
        {
            // Result starts as a failure with empty strings, so any path that does not set it
            // stays a failure.
            var result = new ResponsedResult();

            try
            {
                System.Net.HttpWebRequest httpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "GET";
                // 20-second limit for getting the response.
                httpWebRequest.Timeout = 20000;

                string responseData = string.Empty;
                using (System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)httpWebRequest.GetResponse())
                {
                    // HttpWebRequest throws WebException for 4xx and 5xx codes, so those reach the
                    // catch and its message; this else only sees non-200 codes that do not throw,
                    // such as 204.
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        // The body is always read as UTF-8, whatever charset the server declares.
                        using (StreamReader myStreamReader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            responseData = myStreamReader.ReadToEnd().ToString();
                        }

                        result.result = true;
                        result.value = responseData;
                    }
                    else
                    {
                        result.result = false;
                        result.errorInfo = "服务器响应状态码：" + ((Int32)response.StatusCode).ToString();
                    }
                }
            }
            catch (Exception http_err)
            {
                result.result = false;
                result.errorInfo = http_err.Message;
            }

            return result;
        }

        public static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            // Accepts a server certificate only when the platform reported no policy errors.
            return errors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Http Post请提交请求数据,
        /// </summary>
        /// <param name="url">要提交的地址</param>
        /// <param name="postData">要提交的数据为json格式</param>
        /// <returns>提交成功返回的文本</returns>
        public static ResponsedResult PostHttp2(String url, String postData)
        {
            // Sends postData as a UTF-8 JSON body and reports like GetHttp, with the same status
            // and exception handling; each call also sets the process-wide ServicePointManager
            // certificate callback to CheckValidationResult, which then applies to every later
            // HttpWebRequest in the process, GetHttp included.
            var result = new ResponsedResult();

            try
            {
                //处理编码
                var requestData = Encoding.UTF8.GetBytes(postData);

                //验证证书
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
                //构造request发送Http请求
                HttpWebRequest request = WebRequest.Create(new Uri(url)) as HttpWebRequest;
                //设置上传方式和请求内容类型
                request.Method = "POST";
                request.ProtocolVersion = HttpVersion.Version10;
                request.ContentType = "application/json";
                request.Timeout = 20000;
                // ContentLength must be the UTF-8 byte count, not the character count: "中" is one
                // character but three bytes.
                request.ContentLength = requestData.Length;
                //向服务器请求发送数据包
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(requestData, 0, requestData.Length);
                    stream.Close();
                }
                //接收Http服务器响应
                var responseData = string.Empty;
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (StreamReader myStreamReader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            responseData = myStreamReader.ReadToEnd().ToString();
                        }

                        result.result = true;
                        result.value = responseData;
                    }
                    else
                    {
                        result.result = false;
                        result.errorInfo = "服务器响应状态码：" + ((Int32)response.StatusCode).ToString();
                    }

                }
            }
            catch (Exception ex)
            {
                result.result = false;
                result.errorInfo = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// http delete请求
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static ResponsedResult DeleteHttp(String url)
        {
            // Same pattern as GetHttp with the DELETE verb and no request body.
            var result = new ResponsedResult();

            try
            {
                System.Net.HttpWebRequest httpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "DELETE";
                httpWebRequest.Timeout = 20000;

                string responseData = string.Empty;
                using (System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)httpWebRequest.GetResponse())
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        using (StreamReader myStreamReader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            responseData = myStreamReader.ReadToEnd().ToString();
                        }

                        result.result = true;
                        result.value = responseData;
                    }
                    else
                    {
                        result.result = false;
                        result.errorInfo = "服务器响应状态码：" + ((Int32)response.StatusCode).ToString();
                    }
                }
            }
            catch (Exception http_err)
            {
                result.result = false;
                result.errorInfo = http_err.Message;
            }

            return result;
        }


        /// <summary>
        /// Http Put请提交请求数据,提交要求application/x-www-form-urlencoded;
        /// </summary>
        /// <param name="url">要提交的地址</param>
        /// <param name="postData">要提交的数据为：mobile=手机号;contenttype=8&stime=1.8Mb&ExpireDate=2010年8月21日</param>
        /// <returns>提交成功返回的文本</returns>
        public static ResponsedResult PutHttp(String url, String postData)
        {
            // Same pattern as PostHttp2 with PUT and a form content type; postData is sent as
            // given, so the caller must URL-encode field values. It does not touch the certificate
            // callback.
            var result = new ResponsedResult();

            try
            {
                //处理编码
                var requestData = Encoding.UTF8.GetBytes(postData);

                //构造request发送Http请求
                HttpWebRequest request = WebRequest.Create(new Uri(url)) as HttpWebRequest;
                //设置上传方式和请求内容类型
                request.Method = "PUT";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Timeout = 20000;
                request.ContentLength = requestData.Length;

                //向服务器请求发送数据包
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(requestData, 0, requestData.Length);
                    stream.Close();
                }

                //接收Http服务器响应
                var responseData = string.Empty;
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (StreamReader myStreamReader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            responseData = myStreamReader.ReadToEnd().ToString();
                        }

                        result.result = true;
                        result.value = responseData;
                    }
                    else
                    {
                        result.result = false;
                        result.errorInfo = "服务器响应状态码：" + ((Int32)response.StatusCode).ToString();
                    }

                }
            }
            catch (Exception ex)
            {
                result.result = false;
                result.errorInfo = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// 播放声音
        /// </summary>
        /// <param name="fileName"></param>
        public static void ring(string fileName)
        {
            // Plays a file from the sound folder under the current directory; a missing file or
            // any playback error is ignored without notice.
            try
            {
                //  带播放的文件不存在
                if (!File.Exists(Directory.GetCurrentDirectory() + "\\sound\\" + fileName))
                {
                    return;
                }

                using (FileStream fs = new FileStream(Directory.GetCurrentDirectory() + "\\sound\\" + fileName, FileMode.Open))
                {
                    using (System.Media.SoundPlayer player = new System.Media.SoundPlayer(fs))
                    {
                        // Load reads the whole file synchronously while the stream is still open;
                        // Play then starts playback and returns without waiting for it to finish.
                        player.Load();
                        player.Play();
                    }
                }
             }
            catch (Exception err)
            {
                
            }
        }

        public static bool writeFile(String fileName,String content)
        {
            // Overwrite mode: the file's previous content is replaced.
            return writeFile(fileName, content, false);
        }

        /// <summary>
        /// 把文件信息写入磁盘
        /// </summary>
        /// <param name="fileName">相对于当前目录的文件名</param>
        /// <param name="content">文件内容</param>
        /// <returns></returns>
        public static bool writeFile(String fileName,String content,bool isAppend)
        {
            // Writes content plus a line break to a path relative to the current directory,
            // creating missing folders first; any exception gives false.
            bool isSuccess = false;
            try
            {
                string directory = Directory.GetCurrentDirectory();
                //创建文件
                System.IO.FileInfo fi = new System.IO.FileInfo(directory + "\\" + fileName);

                if (!Directory.Exists(fi.DirectoryName))
                    Directory.CreateDirectory(fi.DirectoryName);

                // Create truncates an existing file, while OpenOrCreate keeps it and the seek
                // below moves to its end; FileShare.ReadWrite lets other readers and writers open
                // the file at the same time.
                using (FileStream fs = new FileStream(fi.FullName, isAppend ? FileMode.OpenOrCreate : FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    //写文本流
                    StreamWriter dataStream = new StreamWriter(fs);
                    //设置追加的话，光标插入到文件流的末端
                    if (isAppend)
                        dataStream.BaseStream.Seek(0, SeekOrigin.End);
                    // WriteLine adds a newline, so repeated appends produce one entry per line.
                    dataStream.WriteLine(content);

                    dataStream.Flush();
                    dataStream.Close();
                }

                //表示写入成功
                isSuccess = true;
            }
            catch (Exception err)
            {
                isSuccess = false;                
            }

            return isSuccess;
        }

        [DllImport("winInet.dll")]
        private static extern bool InternetGetConnectedState(ref int dwFlag, int dwReserved);
        /// <summary>
        /// Flag bits reported by InternetGetConnectedState, tested with a bitwise AND.
        /// </summary>
        private const int INTERNET_CONNECTION_MODEM = 1;
        private const int INTERNET_CONNECTION_LAN = 2;

        /// <summary>  
        /// 判断本地的连接状态  
        /// </summary>  
        /// <returns></returns>
        public static bool LocalConnectionStatus()
        {
            // Returns true when the system reports a connection with the modem or LAN bit set; no
            // connection, or one reported with neither bit, gives false, while any exception, for
            // example from the native call, gives true.
            try
            {
                int dwFlag = 0;               
                if (!InternetGetConnectedState(ref dwFlag, 0))
                {
                    Console.WriteLine("LocalConnectionStatus--未连网!");
                    return false;
                }
                else 
                {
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
                }   
            }
            catch (Exception err)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Json转型为对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="jsonString"></param>
        /// <returns></returns>
        public static T ToObject<T>(String jsonString)
        {
            // Raises JavaScriptSerializer's length limit to 1024 × 100 × 1000 = 102,400,000
            // characters so large payloads can be read.
            int MaxJsonLength = 1024 * 100 * 1000;

            // Null input gives default(T), which is null for reference types.
            if (Object.Equals(null, jsonString))
                return default(T);           

            JavaScriptSerializer json = new JavaScriptSerializer();
            json.MaxJsonLength = MaxJsonLength;
            
            return json.Deserialize<T>(jsonString);
        }

        /// <summary>
        /// 获取本地配置信息
        /// </summary>
        /// <param name="name"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static string getLocalSettings(string name, string defaultValue)
        {
            // Reads AlsaTec.exe.Config from the current directory; a missing file or key returns
            // defaultValue as given, without the slash trimming below.
            string result = defaultValue;
            if (File.Exists("AlsaTec.exe.Config"))
            {
                XmlDocument xml = new XmlDocument();
                // With no resolver the loader does not fetch external resources referenced by the
                // document.
                xml.XmlResolver = null;
                xml.Load("AlsaTec.exe.Config");

                XmlElement root = xml.DocumentElement;

                // name is placed inside the XPath quotes as is, so it must not contain an
                // apostrophe; the first matching add element is used.
                XmlNode xmlNode = root.SelectSingleNode("appSettings/add[@key='" + name + "']");
                if (!Object.Equals(xmlNode, null))
                {
                    // The matched add element must carry a value attribute, otherwise this throws
                    // NullReferenceException to the caller.
                    result = xmlNode.Attributes["value"].Value;

                    //Setting文件中，URl尾部自带"/"会引发http请求返回301错误码，重定向的问题
                    if (!String.IsNullOrEmpty(result))
                    {
                        result = result.TrimEnd(new char[] { '/' });
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 更新或设置配置文件
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public static void SetLocalSettings<T>(string name, T value)
        {
            // The lock serializes writers inside this process only; getLocalSettings reads without
            // it.
            lock (lockDataObj)
            {
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                string filePath = "AlsaTec.exe.Config";
                if (File.Exists(filePath))
                {
                    //IO操作可能会出现异常，加载失败时重试
                    for (var i = 0; i <= 2; i++)
                    {
                        try
                        {
                            // i is advanced here as well as by the loop, so there are at most two
                            // load attempts: the first runs with i = 1, a failure moves i to 2 in
                            // the loop header, the second runs with i = 3, and a second failure
                            // returns without saving.
                            i++;
                            xml.Load(filePath);
                            break;
                        }
                        catch (XmlException err)
                        {
                            // Only XmlException is handled and logged; other exceptions, such as
                            // an IOException for a locked file, reach the caller.
                            Log.WriteLog("配置文件(config)损坏\r\n" + err.ToString());

                            if (i >= 2)
                                return;
                        }
                    }
                }
                else
                {
                    // When the file is missing a minimal configuration with an empty appSettings
                    // element is built, and the Save at the end creates the file.
                    xml.LoadXml(
                        "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
                        "<configuration>\r\n" +
                        "<configSections></configSections>\r\n" +
                        "<startup useLegacyV2RuntimeActivationPolicy=\"true\"><supportedRuntime version=\"v4.0\" sku =\".NETFramework,Version=v4.0\" />  " +
                        "</startup >" +
                        "<appSettings></appSettings> " +
                        "</configuration> "
                    );
                }

                XmlElement root = xml.DocumentElement;

                // The loaded file must contain an appSettings element under the root, otherwise
                // the next line throws NullReferenceException.
                XmlNode xmlApt = root.SelectSingleNode("appSettings");

                // Same XPath rule as getLocalSettings: the name must not contain an apostrophe.
                XmlNode xmlNode = xmlApt.SelectSingleNode("add[@key='" + name + "']");
                if (!Object.Equals(xmlNode, null))
                {
                    // An existing add element without a value attribute gets one before it is set.
                    if (Object.Equals(xmlNode.Attributes["value"], null))
                    {
                        XmlAttribute xmlAttribute = xml.CreateAttribute("value");
                        xmlNode.Attributes.Append(xmlAttribute);
                    }

                    // Null is stored as an empty string; other values use ToString, so a bool is
                    // saved as True or False, which convertToBool reads back case-insensitively,
                    // and numbers follow the current culture.
                    xmlNode.Attributes["value"].Value=(!Object.Equals(null,value))?value.ToString():"";
                }
                else
                {
                    // New entries go at the end of appSettings with the key attribute first, then
                    // value.
                    xmlNode = xml.CreateNode(XmlNodeType.Element, "add", null);

                    XmlAttribute xmlKey = xml.CreateAttribute("key");
                    xmlKey.Value = name;

                    XmlAttribute xmlValue = xml.CreateAttribute("value");
                    xmlValue.Value = (!Object.Equals(null, value)) ? value.ToString() : "";

                    xmlNode.Attributes.Append(xmlKey);
                    xmlNode.Attributes.Append(xmlValue);

                    xmlApt.AppendChild(xmlNode);
                }

                // Rewrites the whole file, including entries this call did not touch.
                xml.Save(filePath);
            }
        }
    }

    /// <summary>
    /// 响应结果对象
    /// </summary>
    public class ResponsedResult
    {
        /// <summary>
        /// Defaults to a failed result with empty strings, so the string properties start non-null.
        /// </summary>
        public ResponsedResult()
        {
            result = false;
            errorInfo = String.Empty;
            value = String.Empty;
            childCallback = "";//服务器子返回结构
        }

        /// <summary>
        /// 是否操作成功
        /// </summary>
        public bool result { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public String errorInfo { get; set; }

        /// <summary>
        /// 返回结果数据
        /// </summary>
        public String value { get; set; }

        /// <summary>
        /// 服务器子返回结构
        /// </summary>
        public String childCallback { get; set; }
    }

}
