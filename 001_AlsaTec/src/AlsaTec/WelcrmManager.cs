/*
 * Wraps a remote member-service HTTP API for card lookup, stored-value queries, deal preview,
 * commit, rollback and cancel, points adjustment, and cashier sign-in. Each public method builds a
 * JSON request and passes it to prepareWelcrmRequest. That method sorts the top-level keys,
 * computes a signature through GetWelcrmSign, JArrayData and EncodeMethod, and adds appid, v, ts,
 * sig and fmt fields. WelcrmPost sends those fields as a multipart form, and the caller maps the
 * reply's errcode, errmsg and res into a HandleResult, where ResultCode 0 means success and 1
 * means failure. Rollback and points adjustment first look up settlement rows in the current
 * tables, then in the history tables. welcrmSignin stores the remote cashier id in the local
 * parameter WelcrmCashierId, which welcrmCreditChange reads later, so sign-in must run first for
 * that field to carry a real id.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Web;

namespace AlsaTec
{
    /// <summary>
    /// Instance is built during type initialization, and the field initializers read their
    /// configuration values then. Instance therefore keeps the values present at that moment, while
    /// a new WelcrmManager re-reads the configuration.
    /// </summary>
    public class WelcrmManager
    {
        /// <summary>
        /// Welcrm接口地址
        /// </summary>
        private readonly string welcrmUrl = "https://api.acewill.net";
        /// <summary>
        /// Welcrm  AppID
        /// </summary>
        private readonly string welcrmAppID = Common.getSystemConfig("WelcrmAppID", "").Trim();
        /// <summary>
        /// Welcrm  AppKey
        /// </summary>
        private readonly string welcrmAppKey = Common.getSystemConfig("WelcrmAppKey", "").Trim();
        /// <summary>
        /// Welcrm  ShopID
        /// </summary>
        private readonly string welcrmShopID = Common.getSystemConfig("WelcrmShopID", "").Trim();
        /// <summary>
        /// 拼接Welcrm通用请求参数
        /// </summary>
        /// <param name="reqString">特定服务的数据 json格式</param>
        /// <returns></returns>
        private Dictionary<string, object> prepareWelcrmRequest(string reqString)
        {
            // The sorted, compacted text replaces reqString, so the "req" field sent below carries
            // its top-level keys in the same order that the signature walks them.
            reqString = StortJson(reqString);

            // Array values come back as JArray, and GetWelcrmSign looks for that type to flatten
            // them into indexed pairs.
            SortedDictionary<string, object> sortReq = JsonConvert.DeserializeObject<SortedDictionary<string, object>>(reqString);
            // GetWelcrmSign walks req.Keys, so the signature relies on this plain Dictionary
            // enumerating keys in the sorted order in which it was filled from sortReq.
            Dictionary<string, object> req = new Dictionary<string, object>(sortReq);

            // One timestamp feeds both the signature and the ts field. Computing it twice could
            // give two different seconds.
            string timestamp = GenTimestamp();
            string sign = GetWelcrmSign(req, timestamp);

            Dictionary<string, object> paraDic = new Dictionary<string, object>();

            // Each entry becomes one multipart part in WelcrmPost, in this insertion order.
            paraDic.Add("req", reqString);   //特定服务的数据   
            paraDic.Add("appid", welcrmAppID);
            // This version string is also written literally as "v=2.0" in GetWelcrmSign; the two
            // must change together or the signature no longer matches the field.
            paraDic.Add("v", "2.0");
            paraDic.Add("ts", timestamp);
            paraDic.Add("sig", sign);
            paraDic.Add("fmt", "JSON");

            return paraDic;
        }

        /// <summary>
        /// 对Json获取排序
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        private string StortJson(string json)
        {
            // Only top-level keys are sorted; nested objects keep their own order. Malformed JSON
            // makes this throw, and each public caller's try block turns that into a system-error
            // result.
            SortedDictionary<string, object> sortReq = JsonConvert.DeserializeObject<SortedDictionary<string, object>>(json);
            SortedDictionary<string, object> req = new SortedDictionary<string, object>(sortReq);
            // Re-serializing yields compact JSON without the indentation JObject.ToString adds.
            // For example, {"shop_id":"9","cno":"1"} becomes {"cno":"1","shop_id":"9"}.
            return JsonConvert.SerializeObject(req);
        }

        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <returns></returns>
        private string GenTimestamp()
        {
            // Whole seconds since the Unix epoch in UTC. Convert.ToInt64 rounds the fractional
            // part to the nearest integer, so an elapsed 90.7 seconds gives "91".
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
        }

        /// <summary>
        /// 获取签名
        /// </summary>
        /// <param name="req"></param>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        private string GetWelcrmSign(Dictionary<string, object> req, string timestamp)
        {
            StringBuilder sub = new StringBuilder();
            // The keys arrive sorted, and the pairs are appended in that order, which fixes the
            // order of the signed string.
            foreach (var key in req.Keys)
            {
                // A JArray's FullName is "Newtonsoft.Json.Linq.JArray", so IndexOf finds a
                // positive index. Arrays are flattened into indexed pairs instead of being written
                // with ToString. A JSON null value leaves nothing to call GetType on, so it throws
                // NullReferenceException to the caller.
                if (req[key].GetType().FullName.IndexOf("JArray") > 0)
                {
                    JArrayData(sub, key, req[key]);
                    continue;
                }

                // Puts "&" only between pairs, never before the first one.
                if (sub.Length > 0)
                {
                    sub.Append("&");
                }
                // Scalars and nested objects are written with ToString, and both the key and the
                // value are percent-encoded character by character by EncodeMethod.
                sub.Append(EncodeMethod(key) + "=" + EncodeMethod(req[key].ToString()));
            }
            // For req {"cno":"123","shop_id":"9"} this gives
            // "cno=123&shop_id=9&appid=A&appkey=K&v=2.0&ts=T", where A, K and T are the configured
            // id, the key and the timestamp. These trailing parts are appended without
            // EncodeMethod. For an empty req the string starts with "&appid=".
            string fullstr = sub.ToString() + "&appid=" + welcrmAppID + "&appkey=" + welcrmAppKey + "&v=2.0&ts=" + timestamp;
            // The 32-character result of Encrypt.getmd5 becomes the sig field.
            return Encrypt.getmd5(fullstr, 32);
        }

        /// <summary>
        /// JArray类型处理  products
        /// </summary>
        /// <param name="sub">待排序参数</param>
        /// <param name="key"></param>
        /// <param name="content"></param>
        private void JArrayData(StringBuilder sub, string key, object content)
        {
            // Tries two shapes: first an array of plain strings, then, if that conversion throws,
            // an array of product objects.
            try
            {
                JArray arr = content as JArray;
                // Elements that are objects cannot convert to strings, so this throws before
                // anything is appended, leaving sub untouched for the catch path.
                List<string> li = arr.ToObject<List<string>>();

                for (int i = 0; i < li.Count; i++)
                {
                    if (sub.Length > 0)
                    {
                        sub.Append("&");
                    }
                    // For key "items" holding ["a","b"], this appends
                    // "items%5B0%5D=a&items%5B1%5D=b", because EncodeMethod escapes the brackets.
                    sub.Append(EncodeMethod(key + "[" + i + "]") + "=" + EncodeMethod(li[i]));
                }
            }
            catch (Exception)
            {
                // Only the five WelcrmProducts fields are signed. Any other property in an element
                // stays in the sent req text but is left out of the signature.
                List<WelcrmProducts> li = JsonConvert.DeserializeObject<List<WelcrmProducts>>(content.ToString());
                for (int i = 0; i < li.Count; i++)
                {
                    if (sub.Length > 0)
                    {
                        sub.Append("&");
                    }
                    // The fields go in alphabetical order (is_activity, name, no, num, price),
                    // matching the sorted order of the top-level keys. For key "products" and
                    // first element num 2, one pair is "products%5B0%5D%5Bnum%5D=2".
                    sub.Append(EncodeMethod(key + "[" + i + "][is_activity]") + "=" + EncodeMethod(li[i].is_activity.ToString()));

                    // sub already holds text after the pair above, so this and the later checks
                    // always add "&".
                    if (sub.Length > 0)
                    {
                        sub.Append("&");
                    }
                    // A null name or no makes EncodeMethod catch the exception and return "", so
                    // the pair is signed as "key=" with an empty value.
                    sub.Append(EncodeMethod(key + "[" + i + "][name]") + "=" + EncodeMethod(li[i].name));

                    if (sub.Length > 0)
                    {
                        sub.Append("&");
                    }
                    sub.Append(EncodeMethod(key + "[" + i + "][no]") + "=" + EncodeMethod(li[i].no));

                    if (sub.Length > 0)
                    {
                        sub.Append("&");
                    }
                    sub.Append(EncodeMethod(key + "[" + i + "][num]") + "=" + EncodeMethod(li[i].num.ToString()));

                    if (sub.Length > 0)
                    {
                        sub.Append("&");
                    }
                    sub.Append(EncodeMethod(key + "[" + i + "][price]") + "=" + EncodeMethod(li[i].price.ToString()));
                }

            }


        }

        /// <summary>
        /// 将小写字符转换为大写和特殊字符的编码方式
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string EncodeMethod(string str)
        {
            // Builds the encoded text one character at a time rather than encoding the whole
            // string in one call.
            StringBuilder sb = new StringBuilder();

            try
            {
                foreach (char _s in str)
                {
                    // Each character is URL-encoded on its own. Characters whose encoding stays a
                    // single character, such as letters, digits, '-', '_' and '.', are appended
                    // unchanged. A space encodes to "+", which is also one character, so the
                    // original space is appended as is.
                    if (HttpUtility.UrlEncode(_s.ToString()).Length > 1)
                    {
                        // An escape contains only '%' and hex digits, so ToUpper changes only the
                        // hex letters: "/" gives "%2f", which becomes "%2F". A non-ASCII character
                        // yields several UTF-8 escapes, all upper-cased.
                        sb.Append(HttpUtility.UrlEncode(_s.ToString()).ToUpper());
                    }
                    else
                    {
                        sb.Append(_s);
                    }
                }
            }
            catch (Exception ex)
            {
                // A null str throws when the loop starts and ends here, so the method returns "".
                // A failure partway returns whatever was built before it.
                Log.WriteLog("微生活EncodeMethod 错误,错误原因:" + ex.ToString());
            }

            return sb.ToString();
        }

        /// <summary>
        /// 对拼接到SQL中的字符串值转义单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlEscape(string value)
        {
            // Null becomes "", and each single quote is doubled, so "O'K" becomes "O''K". The
            // rollback and points queries build their SQL text around this.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 微生活Post请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="paramDic"></param>
        /// <returns></returns>
        private ResponsedResult WelcrmPost(string url, Dictionary<string, object> paramDic)
        {
            ResponsedResult res = new ResponsedResult();
            try
            {
                Encoding encoding = Encoding.UTF8;

                // An empty url is caught by the general handler below, so errorInfo gets this
                // exception's message.
                if (string.IsNullOrEmpty(url))
                    throw new ArgumentNullException("url");

                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.UserAgent = "Mozilla/5.0 (Windows NT 6.1) AppleWebKit/537.1 (KHTML, like Gecko) Chrome/21.0.1180.89 Safari/537.1 LBBROWSER";
                // A fresh boundary of 27 dashes plus 32 hex digits is made for each request,
                // keeping it distinct from the field values.
                string boundary = "---------------------------" + Guid.NewGuid().ToString("N");
                // Each delimiter starts with CRLF. Before the first part it forms a preamble line,
                // and before later parts it ends the previous part's value.
                byte[] boundarybytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
                request.ContentType = "multipart/form-data; boundary=" + boundary;

                Stream reqStream = request.GetRequestStream();
                foreach (KeyValuePair<string, object> kv in paramDic)
                {
                    reqStream.Write(boundarybytes, 0, boundarybytes.Length);
                    // Each part is a Content-Disposition header line, a blank line, then the value
                    // as UTF-8 text with no per-part Content-Type. A null value would throw on
                    // ToString.
                    string formitem = string.Format(@"Content-Disposition: form-data; name=""{0}""{1}{1}{2}", kv.Key.ToString(), "\r\n", kv.Value.ToString());
                    byte[] formitembytes = encoding.GetBytes(formitem);
                    reqStream.Write(formitembytes, 0, formitembytes.Length);
                }
                // The closing delimiter ends with "--" after the boundary, which marks the end of
                // the form.
                boundarybytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
                reqStream.Write(boundarybytes, 0, boundarybytes.Length);
                // The stream is closed before GetResponse so the body is complete when the request
                // is sent.
                reqStream.Close();

                string strContent = string.Empty;
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    // Only status 200 is treated as success. Other non-error statuses store their
                    // numeric code in errorInfo, while error statuses make GetResponse throw the
                    // WebException handled below.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            // res.value holds the raw reply text; each public caller parses it for
                            // errcode, errmsg and res.
                            strContent = sr.ReadToEnd().ToString();
                        }
                        res.result = true;
                        res.value = strContent;
                    }
                    else
                    {
                        res.result = false;
                        res.errorInfo = "服务器响应状态码：" + (int)response.StatusCode;
                    }
                }
            }
            catch (WebException we)
            {
                string msg = "";
                // Error replies that carry a body, such as an HTTP error status, put that body
                // into errorInfo. Failures with no response, such as timeouts, leave errorInfo as
                // "".
                if (!object.Equals(null, we.Response))
                {
                    Stream s1 = we.Response.GetResponseStream();
                    using (StreamReader sr = new StreamReader(s1, System.Text.Encoding.UTF8))
                    {
                        msg = sr.ReadToEnd();
                    }
                }

                res.result = false;
                res.errorInfo = msg;
                Log.WriteLog("WelcrmManager WelcrmPost(WebException):\r\n" + we.ToString() + "\r\n" + msg + "\r\n" + url);
            }
            catch (Exception ex)
            {
                // Any other failure, including request setup errors, puts only the exception
                // message into errorInfo and logs the full text with the url.
                Log.WriteLog("WelcrmManager WelcrmPost(Exception):\r\n" + ex.ToString() + "\r\n" + url);
                res.result = false;
                res.errorInfo = ex.Message;
            }
            return res;
        }

        public WelcrmManager()
        { }
        /// <summary>
        /// A shared instance created once, whose configuration fields are read at that time.
        /// </summary>
        public static WelcrmManager Instance = new WelcrmManager();
        /// <summary>
        /// 微生活  产品接口
        /// </summary>
        public class WelcrmProducts
        {
            /// <summary>
            /// 菜品名称
            /// </summary>
            public string name { get; set; }
            /// <summary>
            /// 菜品 编号（服务器上的编号）
            /// </summary>
            public string no { get; set; }
            /// <summary>
            /// 数量
            /// </summary>
            public int num { get; set; }
            /// <summary>
            /// 菜品价格
            /// </summary>
            public int price { get; set; }
            /// <summary>
            /// 是否特价 （一般）
            /// </summary>
            public int is_activity { get; set; }
        }

        /// <summary>
        /// 小程序    读取会员卡 ,用于登录
        /// </summary>
        /// <param name="cno">会员卡号（响应请求者的ID）</param>
        /// <returns></returns>
        public HandleResult ReadWelcrmCard(string cno)
        {
            // Three failure sources all return ResultCode 1: an errcode other than 0, a failed
            // POST, or an exception, including a reply missing the errcode, errmsg or res keys.
            try
            {
                JObject json = new JObject();
                json.Add("shop_id", welcrmShopID);//门店ID
                json.Add("cno", cno);
                // json.ToString gives indented JSON, and StortJson compacts and sorts it before
                // signing.
                Dictionary<string, object> paraDic = prepareWelcrmRequest(json.ToString());
                string url = welcrmUrl + "/user/account";
                ResponsedResult result = WelcrmPost(url, paraDic);

                if (result.result)
                {
                    Dictionary<string, object> result_dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(result.value.ToString());
                    if (Convert.ToInt32(result_dic["errcode"]) != 0)
                    {
                        // The service's errmsg is returned as the Message without being logged,
                        // unlike the other methods.
                        return new HandleResult() { ResultCode = 1, Message = result_dic["errmsg"].ToString(), Data = "" };
                    }
                    // res deserializes as a JSON token, so Convert.ToString gives its JSON text; a
                    // null res gives "".
                    string vipInfo = Convert.ToString(result_dic["res"]);
                    return new HandleResult() { ResultCode = 0, Message = "读卡成功", Data = vipInfo };
                }
                else
                {
                    Log.WriteLog("ReadWelcrmCard 微生活获取用户账户信息失败,错误原因:" + result.errorInfo);
                    return new HandleResult() { ResultCode = 1, Message = "微生活获取用户账户信息失败," + result.errorInfo, Data = "" };
                }

            }
            catch (Exception ex)
            {
                Log.WriteLog("ReadWelcrmCard 微生活获取用户账户信息系统错误,错误原因:" + ex.ToString());
                return new HandleResult() { ResultCode = 1, Message = "微生活获取用户账户信息系统错误!", Data = "" };
            }
        }


        /// <summary>
        /// 小程序=》 会员  用户储值查询
        /// </summary>
        /// <returns></returns>
        public HandleResult GetRechargeAndZengSongMoney(string cno)
        {
            // Same request-and-reply flow as ReadWelcrmCard against "/charge/saving". The order in
            // which keys are added does not matter because StortJson sorts them.
            try
            {
                JObject json = new JObject();
                json.Add("cno", cno);//会员卡号（响应请求者的ID）
                json.Add("shop_id", welcrmShopID);//门店ID
                Dictionary<string, object> paraDic = prepareWelcrmRequest(json.ToString());
                string url = welcrmUrl + "/charge/saving";
                ResponsedResult result = WelcrmPost(url, paraDic);

                if (result.result)
                {
                    Dictionary<string, object> result_dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(result.value.ToString());
                    if (Convert.ToInt32(result_dic["errcode"]) != 0)
                    {
                        Log.WriteLog("GetRechargeAndZengSongMoney 微生活用户储值查询出错,错误编码" + Convert.ToInt32(result_dic["errcode"]) + ",错误原因:" + result_dic["errmsg"].ToString() + "!");
                        return new HandleResult() { ResultCode = 1, Message = result_dic["errmsg"].ToString(), Data = "" };
                    }
                    string addCharge = Convert.ToString(result_dic["res"]);
                    // On success Message is left empty and Data carries the res JSON text.
                    return new HandleResult() { ResultCode = 0, Message = "", Data = addCharge };
                }
                else
                {
                    Log.WriteLog("GetRechargeAndZengSongMoney 微生活用户储值查询错误,错误原因:" + result.errorInfo);
                    return new HandleResult() { ResultCode = 1, Message = "微生活用户储值查询错误," + result.errorInfo, Data = "" };
                }

            }
            catch (Exception ex)
            {
                Log.WriteLog("GetRechargeAndZengSongMoney 微生活用户储值查询系统错误,错误原因:" + ex.ToString());
                return new HandleResult() { ResultCode = 1, Message = "微生活用户储值查询系统错误!", Data = "" };
            }
        }


        /// <summary>
        ///   小程序=》 会员 交易预览
        /// </summary>
        /// <returns></returns>
        public HandleResult WelcrmTradingPreview(string content)
        {
            try
            {
                // content is caller-built JSON used as the request body. Arrays in it, such as a
                // products list, are signed through JArrayData, and malformed JSON ends in the
                // catch below.
                Dictionary<string, object> paraDic = prepareWelcrmRequest(content);
                string url = welcrmUrl + "/deal/preview";
                ResponsedResult result = WelcrmPost(url, paraDic);

                if (result.result)
                {
                    Dictionary<string, object> result_dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(result.value.ToString());
                    if (Convert.ToInt32(result_dic["errcode"]) != 0)
                    {
                        Log.WriteLog("WelcrmTradingPreview 微生活交易预览,错误编码" + Convert.ToInt32(result_dic["errcode"]) + ",错误原因:" + result_dic["errmsg"].ToString() + "!");
                        return new HandleResult() { ResultCode = 1, Message = result_dic["errmsg"].ToString(), Data = "" };
                    }
                    string TradingPreview = Convert.ToString(result_dic["res"]);
                    return new HandleResult() { ResultCode = 0, Message = "交易预览成功", Data = TradingPreview };
                }
                else
                {
                    Log.WriteLog("WelcrmTradingPreview 微生活交易预览失败,错误原因:" + result.errorInfo);
                    return new HandleResult() { ResultCode = 1, Message = "交易预览失败," + result.errorInfo, Data = "" };
                }

            }
            catch (Exception ex)
            {
                Log.WriteLog("WelcrmTradingPreview 微生活交易预览系统错误,错误原因:" + ex.ToString());
                return new HandleResult() { ResultCode = 1, Message = "微生活交易预览系统错误!", Data = "" };
            }
        }

        /// <summary>
        ///  小程序=》  会员  交易提交
        /// </summary>
        /// <returns></returns>
        public HandleResult welcrmTradingSubmit(string content)
        {
            try
            {
                // Same flow as WelcrmTradingPreview, but against "/deal/commit".
                Dictionary<string, object> paraDic = prepareWelcrmRequest(content);
                string url = welcrmUrl + "/deal/commit";
                ResponsedResult result = WelcrmPost(url, paraDic);

                if (result.result)
                {
                    Dictionary<string, object> result_dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(result.value.ToString());
                    if (Convert.ToInt32(result_dic["errcode"]) != 0)
                    {
                        Log.WriteLog("welcrmTradingSubmit 微生活交易提交,错误编码" + Convert.ToInt32(result_dic["errcode"]) + ",错误原因:" + result_dic["errmsg"].ToString() + "!");
                        return new HandleResult() { ResultCode = 1, Message = result_dic["errmsg"].ToString(), Data = "" };
                    }
                    string TradingPreviewSubmit = Convert.ToString(result_dic["res"]);
                    return new HandleResult() { ResultCode = 0, Message = "交易提交成功", Data = TradingPreviewSubmit };
                }
                else
                {
                    Log.WriteLog("welcrmTradingSubmit 微生活交易提交失败,错误原因:" + result.errorInfo);
                    return new HandleResult() { ResultCode = 1, Message = "交易提交失败," + result.errorInfo, Data = "" };

                }

            }
            catch (Exception ex)
            {
                Log.WriteLog("welcrmTradingSubmit 微生活交易提交系统错误,错误原因:" + ex.ToString());
                return new HandleResult() { ResultCode = 1, Message = "微生活交易提交系统错误!", Data = "" };
            }
        }

        /// <summary>
        /// 交易冲正 
        /// </summary>
        /// <param name="orderId">订单编号GUID</param>
        /// <returns></returns>
        public HandleResult welcrmTradingReverse(string orderId)
        {
            try
            {
                // Collects failures across all rows, so one failed rollback does not stop the
                // remaining rows from being sent.
                bool isErroBool = false;
                // Looks in the current settlement table first. Only rows matching IsValid=0,
                // Memo5='1' and non-empty JieSuanDesc and Memo1 are rolled back.
                string sql = "select * from OrderJieSuan where OrderID='" + SqlEscape(orderId) + "' and JieSuanDesc!='' and Memo1!='' and Memo5='1' and IsValid=0";
                DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);

                if (dt.Rows.Count == 0)
                {
                    // The history table is queried only when the current table returns no rows, so
                    // rows are never taken from both.
                    sql = "select * from HisOrderJieSuan where OrderID='" + SqlEscape(orderId) + "' and JieSuanDesc!='' and Memo1!='' and Memo5='1'  and IsValid=0";
                    dt = DataManager.Instance.executeQueryReturnTable(sql, null);
                }

                // With no matching rows, no request is sent, the flag stays false, and the method
                // reports success.
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string JieSuanDesc = dt.Rows[i]["JieSuanDesc"].ToString();
                        if (!string.IsNullOrEmpty(JieSuanDesc))
                        {
                            JObject json = new JObject();
                            // Each row's JieSuanDesc is sent as the biz_id of the deal to roll
                            // back.
                            json.Add("biz_id", JieSuanDesc);//消费唯一编号
                            Dictionary<string, object> paraDic = prepareWelcrmRequest(json.ToString());
                            string url = welcrmUrl + "/deal/rollback";
                            ResponsedResult result = WelcrmPost(url, paraDic);
                            if (result.result)
                            {
                                Dictionary<string, object> result_dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(result.value.ToString());
                                if (Convert.ToInt32(result_dic["errcode"]) != 0)
                                {
                                    // For example, with two rows where the first rolls back and
                                    // the second returns a nonzero errcode, the method returns
                                    // ResultCode 1 even though the first rollback already went
                                    // through; calling again resends both.
                                    isErroBool = true;
                                    Log.WriteLog("welcrmTradingReverse 微生活交易冲正【orderId=" + orderId + "】,错误编码" + Convert.ToInt32(result_dic["errcode"]) + ",错误原因:" + result_dic["errmsg"].ToString() + "!");
                                }

                            }
                            else
                            {
                                isErroBool = true;
                                Log.WriteLog("welcrmTradingReverse 微生活交易冲正失败【orderId=" + orderId + "】,错误原因:" + result.errorInfo);
                            }
                        }
                    }

                }

                if (isErroBool)
                    return new HandleResult() { ResultCode = 1, Message = "交易冲正失败!", Data = "" };
                else
                    return new HandleResult() { ResultCode = 0, Message = "交易冲正成功!", Data = "" };

            }
            catch (Exception ex)
            {
                Log.WriteLog("welcrmTradingReverse 微生活交易冲正系统错误【orderId=" + orderId + "】,错误原因:" + ex.ToString());
                return new HandleResult() { ResultCode = 1, Message = "微生活交易冲正系统错误!", Data = "" };
            }
        }

        /// <summary>
        ///   交易撤销
        /// </summary>
        /// <returns></returns>
        public HandleResult welcrmDealCancel(string content)
        {
            try
            {
                // Same flow as WelcrmTradingPreview, but against "/deal/cancel".
                Dictionary<string, object> paraDic = prepareWelcrmRequest(content);
                string url = welcrmUrl + "/deal/cancel";
                ResponsedResult result = WelcrmPost(url, paraDic);

                if (result.result)
                {
                    Dictionary<string, object> result_dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(result.value.ToString());
                    if (Convert.ToInt32(result_dic["errcode"]) != 0)
                    {
                        Log.WriteLog("welcrmDealCancel 微生活交易撤销,错误编码" + Convert.ToInt32(result_dic["errcode"]) + ",错误原因:" + result_dic["errmsg"].ToString() + "!");
                        return new HandleResult() { ResultCode = 1, Message = result_dic["errmsg"].ToString(), Data = "" };
                    }
                    string DealCancel = Convert.ToString(result_dic["res"]);
                    return new HandleResult() { ResultCode = 0, Message = "交易撤销成功", Data = DealCancel };
                }
                else
                {
                    Log.WriteLog("welcrmDealCancel 微生活交易撤销失败,错误原因:" + result.errorInfo);
                    return new HandleResult() { ResultCode = 1, Message = "交易撤销失败," + result.errorInfo, Data = "" };

                }

            }
            catch (Exception ex)
            {
                Log.WriteLog("welcrmDealCancel 微生活交易撤销系统错误,错误原因:" + ex.ToString());
                return new HandleResult() { ResultCode = 1, Message = "微生活交易撤销系统错误!", Data = "" };
            }
        }

        /// <summary>
        /// 手工调整会员的积分
        /// </summary>
        /// <param name="orderId">订单编号GUID</param>
        /// <returns></returns>
        public HandleResult welcrmCreditChange(string orderId, string credit)
        {
            try
            {
                // Matches rows with Memo5='2' and joins the order table to read FanJieSuanNum. The
                // history tables are used only when the current tables have no match.
                string sql = "select OrderJieSuan.*,OrderInfo.FanJieSuanNum from OrderJieSuan inner join OrderInfo on OrderInfo.UID=OrderJieSuan.OrderID where OrderID='" + SqlEscape(orderId) + "' and JieSuanDesc!='' and Memo1!='' and Memo5='2'";
                DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
                if (dt.Rows.Count == 0)
                {
                    sql = "select HisOrderJieSuan.*,HisOrderInfo.FanJieSuanNum from HisOrderJieSuan inner join HisOrderInfo on HisOrderInfo.UID=HisOrderJieSuan.OrderID where OrderID='" + SqlEscape(orderId) + "' and JieSuanDesc!='' and Memo1!='' and Memo5='2'";
                    dt = DataManager.Instance.executeQueryReturnTable(sql, null);
                }

                if (dt.Rows.Count > 0)
                {
                    // Only the first matching row is used. An empty FanJieSuanNum is read as 1;
                    // otherwise the stored number is converted.
                    int FanNumber = string.IsNullOrEmpty(dt.Rows[0]["FanJieSuanNum"].ToString()) ? 1 : Convert.ToInt32(dt.Rows[0]["FanJieSuanNum"]);
                    // Only a count of zero or less lets the adjustment continue. Any positive
                    // count, including the 1 used for an empty column, returns ResultCode 1
                    // without sending a request.
                    if (FanNumber > 0)//反结算时不处理积分。
                    {
                        Log.WriteLog("welcrmCreditChange 微生活手工调整会员的积分,【OrderCode =" + dt.Rows[0]["OrderCode"].ToString() + "】,处于反结算中【次数:" + FanNumber + "】");
                        return new HandleResult() { ResultCode = 1, Message = "反结算不处理积分", Data = "" };
                    }

                    JObject json = new JObject();
                    // Memo1 is sent as a 64-bit number. A non-numeric value throws FormatException
                    // and ends in the system-error result.
                    json.Add("cno", Convert.ToInt64(dt.Rows[0]["Memo1"].ToString()));//(会员卡号）
                    // Reads the cashier id that welcrmSignin stores, passing "-1" as the default.
                    json.Add("cashier_id", Convert.ToInt32(Common.getLocalParamsValue("WelcrmCashierId", "-1")));//收银员ID
                    // Unlike the other requests, shop_id is sent here as a number, and -1 is sent
                    // when no shop id is configured.
                    json.Add("shop_id", string.IsNullOrEmpty(welcrmShopID) ? -1 : Convert.ToInt32(welcrmShopID));//门店ID
                    json.Add("type", 1);//变更类型（1-调整）
                    // credit must parse as a whole number; "1.5" or "abc" throws and returns the
                    // system-error result.
                    json.Add("credit", Convert.ToInt32(credit));//变更积分值
                    json.Add("remark", "积分调整");
                    // Reusing the settlement's JieSuanDesc as biz_id ties this adjustment to that
                    // deal.
                    json.Add("biz_id", dt.Rows[0]["JieSuanDesc"].ToString());//订单编号
                    json.Add("notice", -1);//是否发送通知（1-通知，-1-不通知）
                    Dictionary<string, object> paraDic = prepareWelcrmRequest(json.ToString());
                    string url = welcrmUrl + "/credit/change";
                    ResponsedResult result = WelcrmPost(url, paraDic);

                    if (result.result)
                    {
                        Dictionary<string, object> result_dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(result.value.ToString());
                        if (Convert.ToInt32(result_dic["errcode"]) != 0)
                        {
                            Log.WriteLog("welcrmCreditChange 微生活手工调整会员的积分,错误编码" + Convert.ToInt32(result_dic["errcode"]) + ",错误原因:" + result_dic["errmsg"].ToString() + "!");
                            return new HandleResult() { ResultCode = 1, Message = result_dic["errmsg"].ToString(), Data = "" };
                        }
                        string DealCancel = Convert.ToString(result_dic["res"]);
                        return new HandleResult() { ResultCode = 0, Message = "微生活积分积累成功", Data = DealCancel };
                    }
                    else
                    {
                        Log.WriteLog("welcrmCreditChange 微生活手工调整会员的积分,错误原因:" + result.errorInfo);
                        return new HandleResult() { ResultCode = 1, Message = "微生活积分积累失败," + result.errorInfo, Data = "" };

                    }
                }
                else
                {
                    Log.WriteLog("welcrmCreditChange 微生活手工调整会员的积分:【orderid=" + orderId + "】不需要积分!");
                    // No matching settlement returns ResultCode 1 even though nothing failed; only
                    // the Message tells this case apart from a real error.
                    return new HandleResult() { ResultCode = 1, Message = "不需要积分", Data = "" };
                }


            }
            catch (Exception ex)
            {
                Log.WriteLog("welcrmCreditChange 微生活手工调整会员的积分系统错误,错误原因:" + ex.ToString());
                return new HandleResult() { ResultCode = 1, Message = "微生活积分积累系统错误!", Data = "" };
            }
        }

        /// <summary>
        /// 小程序=》 会员 收银员登陆签到
        /// </summary>
        /// <returns></returns>
        public HandleResult welcrmSignin()
        {

            // Cleared first so that a sign-in that fails before the store below does not leave the
            // previous cashier's id for welcrmCreditChange to use.
            Common.setLocalParams("WelcrmCashierId", "");//签到时，先清除
            // A null current user returns ResultCode 1 before any request is built.
            Dictionary<string, object> user = Common.getCurrentUser();
            if (object.Equals(null, user))
            {
                Log.WriteLog("welcrmSignin 微生活收银员登陆签到，未找到对应信息!");
                return new HandleResult() { ResultCode = 1, Message = "微生活收银员登陆签到，未找到对应信息!", Data = "" };
            }
            string UserID = user["UserID"].ToString();
            try
            {
                //先从本系统获取收银员账户（目前收银员账户与本系统账户一一对应）
                string OtherUserName = user["OtherUserName"].ToString();
                // These are the user's credentials for the remote system. They are taken from the
                // local user record, and if either is empty the method stops before calling the
                // service.
                string OtherPassWord = user["OtherPassWord"].ToString();
                if (string.IsNullOrEmpty(OtherUserName) || string.IsNullOrEmpty(OtherPassWord))
                {
                    Log.WriteLog("welcrmSignin 微生活收银员【" + UserID + "】登陆签到,账户或密码为空,请确认用户管理是否配置!");
                    return new HandleResult() { ResultCode = 1, Message = "账户或密码为空,请确认用户管理是否配置!", Data = "" };
                }


                JObject json = new JObject();

                json.Add("username", OtherUserName);//微生活系统内收银员账号
                json.Add("password", OtherPassWord);//密码
                json.Add("shop_id", welcrmShopID);//门店ID
                Dictionary<string, object> paraDic = prepareWelcrmRequest(json.ToString());
                string url = welcrmUrl + "/pos/signin";
                ResponsedResult result = WelcrmPost(url, paraDic);

                if (result.result)
                {
                    Dictionary<string, object> result_dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(result.value.ToString());
                    if (Convert.ToInt32(result_dic["errcode"]) != 0)
                    {
                        Log.WriteLog("welcrmSignin 收银员账号【" + OtherUserName + "】登陆签到出错!,错误编码" + Convert.ToInt32(result_dic["errcode"]) + ",错误原因:" + result_dic["errmsg"].ToString() + "!");
                        return new HandleResult() { ResultCode = 1, Message = result_dic["errmsg"].ToString(), Data = "" };
                    }
                    // res must be a JSON object with cashier_id. If that key is missing, indexing
                    // gives null and the ToString below throws into the catch.
                    JObject user_json = JObject.Parse(Convert.ToString(result_dic["res"]));
                    // Stores the remote cashier id that welcrmCreditChange later sends as
                    // cashier_id.
                    Common.setLocalParams("WelcrmCashierId", user_json["cashier_id"].ToString());

                }

                return new HandleResult() { ResultCode = 0, Message = "", Data = "" };

            }
            catch (Exception ex)
            {
                Log.WriteLog("welcrmSignin 收银员账号【" + UserID + "】登陆签到出错,错误原因:" + ex.ToString());
                return new HandleResult() { ResultCode = 1, Message = "微生活收银员登陆签到出错!", Data = "" };
            }
        }

    }
}
