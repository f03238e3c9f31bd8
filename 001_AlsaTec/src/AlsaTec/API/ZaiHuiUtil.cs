/*
 * Wraps a remote open API for meal orders. It reads a bearer token from BaseSystemConfigDefault
 * and refreshes it through SyncToken, sends JSON requests with SendRequest (retrying) or
 * SendRequestWithoutLoop (single attempt), and reads the code/message envelope the service
 * returns. SyncKaiTai and SyncKaiTaiSongDan open a remote visit and store the returned visit uid
 * in ThirdChildOrderRecords. Later calls look that link up to post added or returned dishes as
 * sub-orders. Dish payloads come from order-table dish dictionaries plus ZuoFa rows, grouped by
 * ZuoFa type, with surcharges worked out per AddPriceTypeID. SetGuQingChanged pushes local GuQing
 * stock changes under lockObj, using locally stored timestamps as watermarks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Collections;
using System.Net;
using System.IO;
using System.Web.Script.Serialization;
using Newtonsoft.Json.Linq;
using Com.Dalvedex.Data;

namespace AlsaTec.API
{
    /// <summary>
    /// Static helpers with no instance state; every request made by the methods here reads the
    /// current token through GetToken and builds its URL from urlPrefix.
    /// </summary>
    public class ZaiHuiUtil
    {
        /// <summary>
        /// Member names are sent as HTTP verbs through ToString(), e.g.
        /// E_REQUEST_TYPE.PATCH.ToString() gives "PATCH", so renaming a member changes the method
        /// sent on the wire.
        /// </summary>
        public enum E_REQUEST_TYPE { GET = 0, POST = 1, DELETE = 2 , PATCH = 3}
        /// <summary>
        /// 再惠支付的优惠类型（支付记录的DiscountType）
        /// </summary>
        public enum E_DISCOUNT_TYPE { 商家券优惠 = 1 }

        /// <summary>
        /// Chosen once, when the type is first used, from the runtime environment: the official
        /// environment gets one base address and any other environment gets the other. It is a
        /// public writable field, so assigning it changes every URL built afterwards.
        /// </summary>
        public static string urlPrefix = Settings.GetRuntimeEnvironment == E_Runtime_Environment.official ? "http://www.kezaihui.com/eros/open_api" : "http://eros.wozaihui.com/open_api";

        /// <summary>
        /// Taken by SetGuQingChanged so two stock pushes in this process never run at the same time
        /// and cannot interleave their reads and writes of the stored watermarks.
        /// </summary>
        public static readonly object lockObj = new object();

        /// <summary>
        /// Read from local parameters on every access; an empty value turns both version flags off
        /// and makes the methods that need a group id return an error before any request.
        /// </summary>
        public static string ZaiHuiGroupID
        {
            get
            {
                return Common.getLocalParamsValue("ZaiHuiGroupID", "");
            }
        }

        /// <summary>
        /// Read fresh on every access; ModifyDishStock puts it straight into the stock URL path,
        /// and an empty value turns both version flags off.
        /// </summary>
        public static string ZaiHuiStoreID
        {
            get
            {
                return Common.getLocalParamsValue("ZaiHuiStoreID", "");
            }
        }

        /// <summary>
        /// Raw version switch, defaulting to "0", so a store with both ids bound but no switch
        /// stored counts as the old version.
        /// </summary>
        private static string ZaiHuiNewVersionValue
        {
            get
            {
                return Common.getLocalParamsValue("ZaiHuiNewVersion", "0");
            }
        }

        /// <summary>
        /// True only when both ids are non-blank and the switch is exactly "0". A value such as "2"
        /// or " 1" makes both this flag and IsUseZaiHuiNewVersion false.
        /// </summary>
        public static bool IsUseZaiHuiOldVersion
        {
            get
            {
                return !string.IsNullOrWhiteSpace(ZaiHuiGroupID) && !string.IsNullOrWhiteSpace(ZaiHuiStoreID) && ZaiHuiNewVersionValue == "0";
            }
        }

        /// <summary>
        /// Same id checks as the old-version flag but needs the switch to be exactly "1"; for one
        /// stored switch value the two flags cannot both be true.
        /// </summary>
        public static bool IsUseZaiHuiNewVersion
        {
            get
            {
                return !string.IsNullOrWhiteSpace(ZaiHuiGroupID) && !string.IsNullOrWhiteSpace(ZaiHuiStoreID) && ZaiHuiNewVersionValue == "1";
            }
        }

        public static bool IsFlushZaiHuiInterface
        {
            get
            {
                // Reads the company name from the OEM settings; the flag is true when that name
                // contains the fixed marker text anywhere as a substring, and false for an empty
                // setting.
                string company = Common.GetOemSetting("oem", "company", "");
                return company.Contains("再惠");
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal, e.g. a'b becomes
        /// a''b; null is passed through as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the cached token from the ZaiHuiToken config row. When the row is missing, null
        /// or blank, it asks SyncToken for a fresh one. If both fail the result is an empty string,
        /// and SendRequest then sends no authorization header at all.
        /// </summary>
        public static string GetToken()
        {
            string token = "";
            string sql = "SELECT * FROM BaseSystemConfigDefault with(nolock) WHERE SystemConfigName = 'ZaiHuiToken'";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
            // A null table from a failed query is handled like a missing row, which falls through
            // to SyncToken.
            if (!object.Equals(dt, null))
            {
                List<Dictionary<string, object>> list = Common.ToDictionaryList(dt);
                if (list.Count > 0)
                {
                    token = list[0]["SystemConfigValue"].ToString();
                }
            }

            if (string.IsNullOrWhiteSpace(token))
            {
                string newToken = SyncToken();
                if (!string.IsNullOrWhiteSpace(newToken))
                    token = newToken;
            }

            return token;
        }

        /// <summary>
        /// Fetches a token from the base-data handler and, on success, writes it with the current
        /// time into the existing ZaiHuiToken row. It only updates: if that row does not exist
        /// nothing is stored, and every GetToken call fetches again. On failure it returns an empty
        /// string and leaves the stored value as it was.
        /// </summary>
        public static string SyncToken()
        {
            HandleResult result = Common.GetHttpResult(Settings.BaseDataUrl + "/Ajaxhandler.ashx?MethodName=GetZaiHuiTokenHandler", true, 20000);
            if (result.completeSuccess())
            {
                DataManager.Instance.ExecuteNonQuery("UPDATE BaseSystemConfigDefault SET SystemConfigValue = '" + EscapeSql(result.Data.ToString()) + "',UpdateTime='" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' WHERE SystemConfigName = 'ZaiHuiToken'");
                return result.Data.ToString();
            }
            else
                return "";
        }

        /// <summary>
        /// Sends a JSON request and repeats it, up to three attempts in all, while
        /// completeSuccess() is false. A body is written only when content is non-blank, and a
        /// Bearer authorization header is added only when authToken is non-blank. On a 200
        /// response, Data holds the raw body string, so callers must still parse the body's own
        /// code field.
        /// </summary>
        public static HandleResult SendRequest(string methodType, string url, string content, string authToken = "")
        {
            HandleResult result = new HandleResult();
            int tryTimes = 0;

            // The loop ends on the first success, after the third attempt, or at the break in the
            // error-body handling below. Example: a timeout with no response body leaves
            // ResultCode 1 and reaches no break, so the request is repeated until three attempts
            // are spent.
            while (!result.completeSuccess() && tryTimes < 3)
            {
                try
                {
                    tryTimes++;
                    byte[] requestContentByteData = Encoding.UTF8.GetBytes(content);
                    System.Net.HttpWebRequest tryItRequest = (HttpWebRequest)System.Net.WebRequest.Create(url);
                    tryItRequest.Method = methodType;
                    // Ten seconds per attempt, so three attempts that all time out take roughly
                    // thirty seconds before the caller gets a result.
                    tryItRequest.Timeout = 10000;
                    tryItRequest.ContentType = "application/json";

                    if (!string.IsNullOrWhiteSpace(authToken))
                        tryItRequest.Headers.Add("authorization", "Bearer " + authToken);
                    // GET and body-less PATCH callers pass "", so no request stream is opened and
                    // no Content-Length is set.
                    if (!string.IsNullOrWhiteSpace(content))
                    {
                        tryItRequest.ContentLength = requestContentByteData.Length;
                        using (Stream reqStream = tryItRequest.GetRequestStream())
                        {
                            reqStream.Write(requestContentByteData, 0, requestContentByteData.Length);
                            reqStream.Close();
                        }
                    }

                    using (HttpWebResponse tryItResponse = (HttpWebResponse)tryItRequest.GetResponse())
                    {
                        int responseCode = (int)tryItResponse.StatusCode;
                        // Only 200 counts as success; any other status that gets this far, such as
                        // 201 or 204, goes to the last branch with ResultCode 1 and causes another
                        // attempt.
                        if (responseCode == 200)
                        {
                            result.ResultCode = 0;

                            using (StreamReader tryItResponseReader = new StreamReader(tryItResponse.GetResponseStream(), Encoding.UTF8))
                            {
                                string tryItResponseBody = tryItResponseReader.ReadToEnd().ToString();
                                result.ResultCode = 0;
                                result.Data = tryItResponseBody;
                            }
                        }
                        else if (responseCode == 401)
                        {
                            SyncToken();
                            result.ResultCode = 401;
                            result.Message = "无效的Token";
                        }
                        else
                        {
                            result.ResultCode = 1;
                            result.Message = "服务器响应状态码：" + (int)tryItResponse.StatusCode;
                        }
                    }
                }
                catch (WebException ex)
                {
                    // HttpWebRequest reports non-success statuses as WebException, so server error
                    // replies arrive here. The response body, when there is one, becomes the
                    // message and may carry the service's own code and message fields.
                    string resBody = "";
                    
                    if (!object.Equals(null, ex.Response))
                    {
                        using (StreamReader errorReader = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
                        {
                            resBody = errorReader.ReadToEnd();
                        }
                    }

                    result.ResultCode = 1;
                    result.Message = resBody;

                    // Only a parsed error body can stop the retries. If its code is 10030, the
                    // token is refreshed and the new token is used on the next attempt; any other
                    // parsed body ends the loop with break. A body code of 0 leaves ResultCode at
                    // 1. Example: a body with code 40001 and message x gives ResultCode 40001,
                    // Message x, and no retry.
                    if (!string.IsNullOrWhiteSpace(resBody))
                    {
                        try
                        {
                            Dictionary<string, object> resDic = Common.ToObject<Dictionary<string, object>>(resBody);
                            if (resDic.ContainsKey("code") && Convert.ToInt32(resDic["code"].ToString()) != 0)
                                result.ResultCode = Convert.ToInt32(resDic["code"].ToString());
                            if (resDic.ContainsKey("message"))
                                result.Message = resDic["message"].ToString();
                            if (result.ResultCode == 10030)
                                authToken = SyncToken();
                            else
                                break;
                        }
                        catch
                        {
                        }
                    }

                    // Because break leaves the loop at once, a parsed error body that ends the
                    // retries skips this log entry. Empty or unparsable bodies are logged with the
                    // URL and the attempt is repeated.
                    Log.WriteLog("ZaiHuiUtil:\r\n" + ex.ToString() + "\r\n" + resBody + "\r\n" + url);
                }
                catch (Exception ex)
                {
                    // Any non-web exception is recorded as ResultCode 1 with its message, logged
                    // together with the request body, and the request is attempted again.
                    result.ResultCode = 1;
                    result.Message = "错误：" + ex.Message;
                    Log.WriteLog("ZaiHuiUtil " + methodType + ": " + ex.ToString() + " url = " + url + " content = " + content);
                }
            }

            return result;
        }

        // 部分报错情况下忽略循环的
        public static HandleResult SendRequestWithoutLoop(string methodType, string url, string content, string authToken = "")
        {
            // A single attempt with the same headers, body handling and 200 test as SendRequest;
            // the caller sees the first failure directly.
            HandleResult result = new HandleResult();
            try
            {
                byte[] requestContentByteData = Encoding.UTF8.GetBytes(content);
                System.Net.HttpWebRequest tryItRequest = (HttpWebRequest)System.Net.WebRequest.Create(url);
                tryItRequest.Method = methodType;
                tryItRequest.Timeout = 10000;
                tryItRequest.ContentType = "application/json";

                if (!string.IsNullOrWhiteSpace(authToken))
                    tryItRequest.Headers.Add("authorization", "Bearer " + authToken);
                if (!string.IsNullOrWhiteSpace(content))
                {
                    tryItRequest.ContentLength = requestContentByteData.Length;
                    using (Stream reqStream = tryItRequest.GetRequestStream())
                    {
                        reqStream.Write(requestContentByteData, 0, requestContentByteData.Length);
                        reqStream.Close();
                    }
                }

                using (HttpWebResponse tryItResponse = (HttpWebResponse)tryItRequest.GetResponse())
                {
                    int responseCode = (int)tryItResponse.StatusCode;
                    if (responseCode == 200)
                    {
                        result.ResultCode = 0;

                        using (StreamReader tryItResponseReader = new StreamReader(tryItResponse.GetResponseStream(), Encoding.UTF8))
                        {
                            string tryItResponseBody = tryItResponseReader.ReadToEnd().ToString();
                            result.ResultCode = 0;
                            result.Data = tryItResponseBody;
                        }
                    }
                    else if (responseCode == 401)
                    {
                        SyncToken();
                        result.ResultCode = 401;
                        result.Message = "无效的Token";
                    }
                    else
                    {
                        result.ResultCode = 1;
                        result.Message = "服务器响应状态码：" + (int)tryItResponse.StatusCode;
                    }
                }
            }
            catch (WebException ex)
            {
                string resBody = "";

                if (!object.Equals(null, ex.Response))
                {
                    using (StreamReader errorReader = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
                    {
                        resBody = errorReader.ReadToEnd();
                    }
                }

                result.ResultCode = 1;
                result.Message = resBody;

                if (!string.IsNullOrWhiteSpace(resBody))
                {
                    try
                    {
                        Dictionary<string, object> resDic = Common.ToObject<Dictionary<string, object>>(resBody);
                        // Unlike SendRequest, any code in the error body replaces ResultCode,
                        // including 0. After a 10030 the refreshed token is stored by SyncToken
                        // for later GetToken callers, but this request is not repeated.
                        if (resDic.ContainsKey("code"))
                            result.ResultCode = Convert.ToInt32(resDic["code"].ToString());
                        if (resDic.ContainsKey("message"))
                            result.Message = resDic["message"].ToString();
                        if (result.ResultCode == 10030)
                            authToken = SyncToken();
                    }
                    catch
                    {
                    }
                }

                Log.WriteLog("ZaiHuiUtil:\r\n" + ex.ToString() + "\r\n" + resBody + "\r\n" + url);
            }
            catch (Exception ex)
            {
                result.ResultCode = 1;
                result.Message = "错误：" + ex.Message;
                Log.WriteLog("ZaiHuiUtil " + methodType + ": " + ex.ToString() + " url = " + url + " content = " + content);
            }

            return result;
        }

        public static bool AcceptOrder(string childOrderCode, out string errorMsg)
        {
            // Success here means only that SendRequest got a 200; unlike RefuseOrder and
            // CloseOrder, the response body's code field is not checked. On failure errorMsg
            // carries SendRequest's message.
            bool flag = false;
            errorMsg = "";
            string callbackUrl = urlPrefix + "/callback/orders/accept_order/";
            var dt = new { child_order_code = childOrderCode };
            HandleResult result = SendRequest(E_REQUEST_TYPE.POST.ToString(), callbackUrl, Common.ToJsonString(dt), GetToken());
            if (result.completeSuccess())
            {
                flag = true;
            }
            else
                errorMsg = result.Message;

            return flag;
        }

        public static bool RefuseOrder(string childOrderCode, string reason, out string errorMsg)
        {
            // A blank reason is replaced by a fixed default text. Success needs a 200 and code 0
            // in the body; when the transport itself fails, errorMsg stays empty because only a
            // body message is copied.
            bool flag = false;
            errorMsg = "";
            string callbackUrl = urlPrefix + "/callback/orders/reject_order/";
            var dt = new { child_order_code = childOrderCode , reason = string.IsNullOrWhiteSpace(reason) ? "前台拒单" : reason };
            HandleResult result = SendRequest(E_REQUEST_TYPE.POST.ToString(), callbackUrl, Common.ToJsonString(dt), GetToken());
            if (result.completeSuccess())
            {
                // The body is parsed here because SendRequest hands it back as plain text.
                Dictionary<string, object> dic = Common.ToObject<Dictionary<string, object>>(result.Data.ToString());
                if (dic.ContainsKey("code") && Convert.ToInt32(dic["code"].ToString()) == 0)
                    flag = true;
                else if (dic.ContainsKey("message"))
                    errorMsg = dic["message"].ToString();
            }

            return flag;
        }

        public static bool CloseOrder(string orderID, bool isQuickMeal, out string errorMsg)
        {
            bool flag = false;
            errorMsg = "";
            // Quick-meal orders are closed with status ORDER_FAIL and others with CLOSED. The
            // status goes in the query string of a body-less PATCH, and the reply is judged by
            // code 0 as in RefuseOrder.
            string status = isQuickMeal ? "ORDER_FAIL" : "CLOSED";
            string callbackUrl = urlPrefix + "/callback/orders/" + orderID + "/status/?status=" + status;
            HandleResult result = SendRequest(E_REQUEST_TYPE.PATCH.ToString(), callbackUrl, "", GetToken());
            if (result.completeSuccess())
            {
                Dictionary<string, object> dic = Common.ToObject<Dictionary<string, object>>(result.Data.ToString());
                if (dic.ContainsKey("code") && Convert.ToInt32(dic["code"].ToString()) == 0)
                    flag = true;
                else if (dic.ContainsKey("message"))
                    errorMsg = dic["message"].ToString();
            }

            return flag;
        }

        public static bool RefundOrder(string orderID, out string errorMsg)
        {
            // Refunds in two calls: it first queries the remote order for its pay number
            // (huiPay_order_num), then sends a PATCH to the pay endpoint under the bound group and
            // store. Each failed precondition returns false with its own message before any refund
            // call is made.
            bool flag = false;
            errorMsg = "";

            string groupID = Common.getLocalParamsValue("ZaiHuiGroupID", "");
            if (string.IsNullOrWhiteSpace(groupID))
            {
                errorMsg = "请先绑定再惠商户ID并更新本地缓存";
                return false;
            }

            string storeID = Common.getLocalParamsValue("ZaiHuiStoreID", "");
            if (string.IsNullOrWhiteSpace(storeID))
            {
                errorMsg = "请先绑定再惠门店ID并更新本地缓存";
                return false;
            }

            HandleResult ordrResult = GetRelatedZaiHuiOrder(orderID);
            if (!ordrResult.completeSuccess())
            {
                errorMsg = ordrResult.Message;
                return false;
            }

            // On success GetRelatedZaiHuiOrder puts a parsed dictionary, not a string, into Data,
            // which is why the as-cast is used; anything else gives null and the message below.
            Dictionary<string, object> dic = ordrResult.Data as Dictionary<string, object>;
            if (object.Equals(null, dic))
            {
                errorMsg = "请检查获取的再惠订单数据";
                return false;
            }

            if (!dic.ContainsKey("huiPay_order_num") || object.Equals(null, dic["huiPay_order_num"]) || string.IsNullOrWhiteSpace(dic["huiPay_order_num"].ToString()))
            {
                errorMsg = "未找到再惠支付单号";
                return false;
            }

            string payNum = dic["huiPay_order_num"].ToString();
            string refundUrl = urlPrefix + "/huipays/business_groups/" + groupID + "/businesses/" + storeID + "/orders/" + payNum + "/pay/";
            // ordrResult is reused to hold the refund reply.
            ordrResult = SendRequest(E_REQUEST_TYPE.PATCH.ToString(), refundUrl, "", GetToken());
            if (ordrResult.completeSuccess())
            {
                Dictionary<string, object> fDic = Common.ToObject<Dictionary<string, object>>(ordrResult.Data.ToString());
                // This endpoint is judged by error_code rather than code: error_code 0 means
                // refunded. Otherwise the body's message, or a generic failure text, is returned.
                // A transport failure leaves errorMsg empty.
                if (fDic.ContainsKey("error_code") && Convert.ToInt32(fDic["error_code"].ToString()) == 0)
                    flag = true;
                else if (fDic.ContainsKey("message"))
                    errorMsg = fDic["message"].ToString();
                else
                    errorMsg = "退款失败";
            }

            return flag;
        }

        // 获取再惠支付单号
        public static string GetZaiHuiPayNum(string orderID)
        {
            // Returns the trimmed pay number, or an empty string for a failed lookup, a missing
            // key or a null value, so callers cannot tell "no number" from "request failed".
            HandleResult ordrResult = GetRelatedZaiHuiOrder(orderID);
            if (!ordrResult.completeSuccess())
            {
                return "";             
            }

            Dictionary<string, object> dic = ordrResult.Data as Dictionary<string, object>;
            if (object.Equals(null, dic))
            {
                return "";
            }

            if (!dic.ContainsKey("huiPay_order_num") || object.Equals(null, dic["huiPay_order_num"]))
            {
                return "";
            }

            return dic["huiPay_order_num"].ToString().Trim();
        }

        public static string GetZaiHuiPayInfo(string orderID)
        {
            // Returns two amounts joined by ';': original_amount minus no_discount_amount first,
            // then no_discount_amount, each formatted by decimalMoneyFormatter. Example: 100 and
            // 30 give the formatted forms of 70 and 30. Any failed lookup or missing or null field
            // gives "".
            HandleResult ordrResult = GetRelatedZaiHuiOrder(orderID);
            if (!ordrResult.completeSuccess())
            {
                return "";
            }

            Dictionary<string, object> dic = ordrResult.Data as Dictionary<string, object>;
            if (object.Equals(null, dic))
            {
                return "";
            }

            if (!dic.ContainsKey("no_discount_amount") || !dic.ContainsKey("original_amount") 
                || object.Equals(null, dic["no_discount_amount"]) || object.Equals(null, dic["original_amount"]))
            {
                return "";
            }

            decimal noDiscountAmt = 0;
            // A value that does not parse as a decimal counts as 0 instead of failing the call.
            decimal.TryParse(dic["no_discount_amount"].ToString(), out noDiscountAmt);

            decimal originAmt = 0;
            decimal.TryParse(dic["original_amount"].ToString(), out originAmt);

            return Common.decimalMoneyFormatter(originAmt - noDiscountAmt) + ";" + Common.decimalMoneyFormatter(noDiscountAmt);
        }

        public static HandleResult GetRelatedZaiHuiOrder(string orderID)
        {
            // Queries the remote order by id. A 200 reply must carry code, and data when code is
            // 0. A non-zero code becomes ResultCode 1 with the body's message, while code 0
            // returns the parsed data dictionary in Data. Transport failures return SendRequest's
            // result unchanged.
            string getUrl = urlPrefix + "/meal_orders/" + orderID + "/query/";
            HandleResult oResult = SendRequest(E_REQUEST_TYPE.GET.ToString(), getUrl, "", GetToken());
            if (oResult.completeSuccess())
            {
                Dictionary<string, object> resultDictionary = Common.ToDictionary(oResult.Data.ToString());
                if (Convert.ToInt32(resultDictionary["code"]) != 0)
                {
                    Log.WriteLog("ZaihuiUtil GetRelatedZaiHuiOrder:\r\n" + resultDictionary.ToString());

                    return new HandleResult
                    {
                        ResultCode = 1,
                        Message = resultDictionary["message"].ToString(),
                        Data = ""
                    };
                }

                Dictionary<string, object> datasDictionary = Common.ToDictionary(resultDictionary["data"].ToString());

                return new HandleResult
                {
                    ResultCode = 0,
                    Message = "",
                    Data = datasDictionary
                };
            }
            else
            {
                return oResult;
            }
        }

        public static bool SnackFinishOrder(string parentOrderCode, out string errorMsg)
        {
            bool flag = false;
            errorMsg = "";
            // Marks the parent order SNACK_FINISH through a body-less PATCH; the result is true
            // only for a 200 whose body has code 0.
            string url = urlPrefix + "/callback/orders/" + parentOrderCode + "/status/?status=SNACK_FINISH";
            HandleResult result = SendRequest(E_REQUEST_TYPE.PATCH.ToString(), url, "", GetToken());

            if (result.completeSuccess())
            {
                Dictionary<string, object> dic = Common.ToObject<Dictionary<string, object>>(result.Data.ToString());
                if (dic.ContainsKey("code") && Convert.ToInt32(dic["code"].ToString()) == 0)
                    flag = true;
                else if (dic.ContainsKey("message"))
                    errorMsg = dic["message"].ToString();
            }
            
            return flag;
        }

        public static bool ModifyDishStock(string dishID, long storeNum, out string errorMsg)
        {
            bool flag = false;
            errorMsg = "";

            // The serialized text is searched for "-1", and each match becomes null. Example:
            // storeNum -1 is sent with store_num null and store_num_flag true, while storeNum 5 is
            // sent unchanged.
            var dtt = new { store_num = storeNum, store_num_flag = true };
            string paramText = Common.ToJsonString(dtt).Replace("-1", "null");
            
            string url = urlPrefix + "/businesses/" + ZaiHuiStoreID + "/dishes/" + dishID + "/dish_stock_update/";
            HandleResult result = SendRequest(E_REQUEST_TYPE.PATCH.ToString(), url, paramText, GetToken());
            if (result.completeSuccess())
            {
                Dictionary<string, object> dic = Common.ToObject<Dictionary<string, object>>(result.Data.ToString());
                if (dic.ContainsKey("code") && Convert.ToInt32(dic["code"].ToString()) == 0)
                    flag = true;
                else if (dic.ContainsKey("message"))
                    errorMsg = dic["message"].ToString();
            }
            else
            {
                // Unlike RefuseOrder, a transport failure copies SendRequest's message into
                // errorMsg.
                errorMsg = result.Message;
            }

            return flag;
        }

        public static bool SyncSongDanDish(OrderInfo orderInfo, string batchNo
            , List<Dictionary<string, object>> orderZhuoTaiDishes, List<Dictionary<string, object>> orderPackageDishDetails)
        {
            // Posts one batch of dishes added to an already opened order as a sub-order
            // (order_type 4, status 1). originMoney sums DishTotalMoney and payMoney sums
            // DishPaidMoney. originTotal sums current price times quantity plus every ZuoFa
            // surcharge, with each term rounded by parseFormattedFloatNum.
            decimal originMoney = 0;
            decimal payMoney = 0;

            ArrayList dishes = new ArrayList();

            // 做法属性 数据
            string paySql = "SELECT BaseZuoFa.UID,BaseZuoFa.ZuoFaName,BaseZuoFa.AddPriceTypeID,BaseZuoFa.AddMoneyPer,IFNULL(BaseZuoFa.ZuoFaTypeID,'') AS ZuoFaTypeID,IFNULL(BaseZuoFaType.TypeName,'默认类型') AS TypeName FROM BaseZuoFa with(nolock) LEFT JOIN BaseZuoFaType with(nolock) ON BaseZuoFaType.UID = BaseZuoFa.ZuoFaTypeID";
            // Every ZuoFa with its type; a ZuoFa without a type gets an empty type id and the
            // default type name, so it still appears here.
            DataTable payDt = DataManager.Instance.executeQueryReturnTable(paySql, null);
            DataTable dishZuoFaDt = Cache.Instance.GetBaseData("BaseDishZuoFa"); // 菜品做法
            DataTable dishDt = Cache.Instance.GetBaseData("BaseDish"); // 菜品

            decimal originTotal = 0;

            foreach (Dictionary<string, object> dic in orderZhuoTaiDishes)
            {
                originMoney += Convert.ToDecimal(dic["DishTotalMoney"]);
                payMoney += Convert.ToDecimal(dic["DishPaidMoney"]);

                // 菜品当前展示价格
                decimal dishCurrentPrice = Convert.ToDecimal(dic["DishPrice"]);
                // The MemberPrice in the cached dish table replaces the order line's DishPrice
                // when the dish is found; otherwise the line price is used.
                DataRow[] dishRows = dishDt.Select("UID = '" + dic["DishID"] + "'");
                if (dishRows.Length > 0)
                    dishCurrentPrice = Convert.ToDecimal(dishRows[0]["MemberPrice"]);

                // 菜品当前价格*菜品数量
                originTotal += Common.parseFormattedFloatNum(dishCurrentPrice * Convert.ToDecimal(dic["DishNum"]));

                // **********************************做法**********************************
                string[] zuoFaIDArr = dic["ZuoFaIDs"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                ArrayList zuoFas = new ArrayList();

                // ZuoFa rows are grouped by type id, with "default" used when the id is blank.
                // SortedList keeps the categories in sorted key order, so the attribute list comes
                // out in the same order on every call.
                SortedList<string, List<DataRow>> dics = new SortedList<string, List<DataRow>>();
                foreach (string zuoFaID in zuoFaIDArr)
                {
                    DataRow[] zuofaRows = payDt.Select("UID = '" + zuoFaID + "'");
                    // ZuoFa ids that are not in payDt are skipped without notice.
                    if (zuofaRows.Length == 0)
                        continue;
                    DataRow zuoFaRow = zuofaRows[0];

                    // A dish-specific row, when present, replaces the ZuoFa's general pricing type
                    // and amount for this dish.
                    DataRow[] dezuofaRows = dishZuoFaDt.Select("DishID='" + dic["DishID"] + "' AND ZuoFaID = '" + zuoFaID + "'");
                    if (dezuofaRows.Length > 0)
                    {
                        zuoFaRow["AddPriceTypeID"] = dezuofaRows[0]["AddPriceTypeID"];
                        zuoFaRow["AddMoneyPer"] = dezuofaRows[0]["AddMoneyPer"];
                    }

                    string cate = string.IsNullOrWhiteSpace(zuoFaRow["ZuoFaTypeID"].ToString()) ? "default" : zuoFaRow["ZuoFaTypeID"].ToString();
                    if (!dics.ContainsKey(cate))
                        dics.Add(cate, new List<DataRow> { zuoFaRow });
                    else
                    {
                        List<DataRow> modes = dics[cate];
                        modes.Add(zuoFaRow);
                    }
                }

                foreach (string key in dics.Keys)
                {
                    List<DataRow> modes = dics[key];
                    string cateName = "";
                    ArrayList modes2 = new ArrayList();
                    foreach (DataRow dr in modes)
                    {
                        cateName = dr["TypeName"].ToString();
                        // 做法额外信息
                        decimal priceMore = 0;
                        decimal numberMore = 1;
                        // Surcharge by AddPriceTypeID: 1 adds AddMoneyPer once; 2 adds AddMoneyPer
                        // percent of DishPrice times DishNum; 3 adds AddMoneyPer per unit with
                        // count set to DishNum; any other type adds 0. Example with DishPrice 20,
                        // DishNum 2 and AddMoneyPer 10: type 1 adds 10, type 2 adds 4, type 3 adds
                        // 2 x 10 = 20.
                        if (int.Parse(dr["AddPriceTypeID"].ToString()) == 1)
                        {
                            priceMore = decimal.Parse(dr["AddMoneyPer"].ToString());
                        }
                        else if (int.Parse(dr["AddPriceTypeID"].ToString()) == 2)
                        {
                            priceMore = decimal.Parse(dic["DishPrice"].ToString())
                                * decimal.Parse(dic["DishNum"].ToString())
                                * decimal.Parse(dr["AddMoneyPer"].ToString()) / 100;
                        }
                        else if (int.Parse(dr["AddPriceTypeID"].ToString()) == 3)
                        {
                            numberMore = decimal.Parse(dic["DishNum"].ToString());
                            priceMore = decimal.Parse(dr["AddMoneyPer"].ToString());
                        }
                        // mode_uid and cate_uid carry the dish id as a prefix (e.g. D1_Z9,
                        // D1_default), so one ZuoFa used on two dishes gets two ids. cate_name is
                        // the TypeName of the last row in the group, which all rows of one type id
                        // share.
                        modes2.Add(new { count = numberMore, extra_price = Common.parseFormattedFloatNum(priceMore), mode_name = dr["ZuoFaName"].ToString(), mode_uid = dic["DishID"] + "_" + dr["UID"].ToString(), });
                        originTotal += Common.parseFormattedFloatNum(numberMore * priceMore);
                    }
                    zuoFas.Add(new { cate_name = cateName, cate_uid = dic["DishID"] + "_" + key, modes = modes2 });
                }
                // **********************************做法**********************************

                // 菜品项 信息
                dishes.Add(new { count = Convert.ToDecimal(dic["DishNum"]), dish_type = dic["DishTypeName"].ToString(), dish_name = dic["DishName"].ToString(), origin_price = Common.parseFormattedFloatNum(Convert.ToDecimal(dic["OriginPrice"])), 
                    show_price = Common.parseFormattedFloatNum(Convert.ToDecimal(dic["DishPrice"])), discount = Common.parseFormattedFloatNum(Convert.ToDecimal(dic["DishPaidMoney"])), price = dishCurrentPrice,
                    dish_uid = dic["DishID"].ToString(), unit= dic["UnitName"].ToString(), attribute = zuoFas });
            }

            // dish_price carries the paid sum and origin_price the total sum;
            // original_total_amount is the current-price total worked out above.
            var dt = new { dish_price = Common.parseFormattedFloatNum(payMoney), origin_price = Common.parseFormattedFloatNum(originMoney),
                original_total_amount = originTotal, order_code = orderInfo.UID, order_type = 4, batch = batchNo, detail = dishes, status = 1 };

            // Sub-orders go to the remote visit. If a Received link row lists this order as a
            // child, its ParentOrderID (the visit uid stored by SyncKaiTai) is used; otherwise the
            // local order UID is used.
            string zaihuiVisitUid = orderInfo.UID;
            DataTable vdt = DataManager.Instance.executeQueryReturnTable("SELECT UID,ParentOrderID FROM ThirdChildOrderRecords with(nolock) WHERE ChildOrderID = '" + EscapeSql(orderInfo.UID) + "' AND Status = " + (int)ThirdChildOrderRecords.E_Status.Received, null);
            if (vdt.Rows.Count > 0)
                zaihuiVisitUid = vdt.Rows[0]["ParentOrderID"].ToString();

            string url = urlPrefix + "/meal_orders/" + zaihuiVisitUid + "/sub_order/";
            HandleResult result = SendRequest(E_REQUEST_TYPE.POST.ToString(), url, Common.ToJsonString(dt), GetToken());
            if (!result.completeSuccess())
                Log.WriteLog("ZaiHuiUtil SyncSongDanDish(): 收银机加菜同步再惠失败，原因:" + result.Message + "\nurl:" + url + "\nparam:" + Common.ToJsonString(dt));

            // A failed post is only logged; the caller gets false.
            return result.completeSuccess();
        }

        public static bool SyncKaiTai(OrderInfo orderInfo)
        {
            // Opens the remote visit for an order without dishes, sending zero amounts, an empty
            // batch, status 0, the people count and a table id. Returns false without any request
            // when the order has no table.
            decimal originMoney = 0;
            decimal payMoney = 0;

            List<Dictionary<string, object>> zhuotaiList = QianTai.getOrderZhuoTaiList(orderInfo.UID);
            if (zhuotaiList.Count <= 0)
                return false;
            // Only the first table's id is sent as table_no.
            string zhuotaiID = zhuotaiList[0]["ZhuoTaiID"].ToString();
            ArrayList dishes = new ArrayList();
            var dt = new { status = 0, dish_price = Common.parseFormattedFloatNum(payMoney), origin_price = Common.parseFormattedFloatNum(originMoney), batch = "", person_num = orderInfo.TotalPeopleNum, table_no = zhuotaiID, detail = dishes };

            string url = urlPrefix + "/meal_orders/" + orderInfo.UID + "/";
            HandleResult result = SendRequest(E_REQUEST_TYPE.POST.ToString(), url, Common.ToJsonString(dt), GetToken());
            if (result.completeSuccess())
            {
                // data.visit_uid from the reply is the remote key used by later sub-order calls.
                // It is stored as ParentOrderID, with this order's UID as ChildOrderID.
                string zaihuiVisitUid = Common.ToDictionary(Common.ToDictionary(result.Data.ToString())["data"].ToString())["visit_uid"].ToString();

                string sql = "";

                // Both branches insert the link only when no row with this ParentOrderID exists,
                // so repeating the call adds no second row. SQL Server uses IF NOT EXISTS ...
                // BEGIN ... END; other engines use INSERT ... SELECT ... WHERE NOT EXISTS.
                if (DataManager.usingSqlServer)
                {
                    sql = " if not exists(SELECT UID FROM ThirdChildOrderRecords WHERE ParentOrderID = '" + EscapeSql(zaihuiVisitUid) + "') ";
                    sql += " begin ";
                    // Placeholders {10} and {11} are reused so UpdateTime and UpdateUser start
                    // equal to AddTime and AddUser. The row gets Received status, which is the
                    // status every link lookup in this file filters on.
                    sql += string.Format(" INSERT INTO ThirdChildOrderRecords(UID, StoreID, ParentOrderID, ParentOrderCode, ChildOrderID, ChildOrderCode, [Content], Source, Status, Memo, AddTime, AddUser,UpdateTime,UpdateUser,RelatedBatch,OrderStatus,ZhuoTaiID) VALUES('{0}',{1},'{2}','{3}','{4}','{5}','{6}',{7},{8},'{9}','{10}','{11}','{10}','{11}','{12}',{13},'{14}') "
                            , Guid.NewGuid().ToString("N"), Common.getStoreID(), EscapeSql(zaihuiVisitUid), "", orderInfo.UID, "", "", (int)Source.ZaiHuiFastFood, (int)ThirdChildOrderRecords.E_Status.Received, "", System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), Common.getCurrentUserID(), "", 0, "");
                    sql += "  end ";
                }
                else
                {
                    sql = string.Format(" INSERT INTO ThirdChildOrderRecords(UID, StoreID, ParentOrderID, ParentOrderCode, ChildOrderID, ChildOrderCode, [Content], Source, Status, Memo, AddTime, AddUser,UpdateTime,UpdateUser,RelatedBatch,OrderStatus,ZhuoTaiID) select '{0}',{1},'{2}','{3}','{4}','{5}','{6}',{7},{8},'{9}','{10}','{11}','{10}','{11}','{12}',{13},'{14}' "
                            , Guid.NewGuid().ToString("N"), Common.getStoreID(), EscapeSql(zaihuiVisitUid), "", orderInfo.UID, "", "", (int)Source.ZaiHuiFastFood, (int)ThirdChildOrderRecords.E_Status.Received, "", System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), Common.getCurrentUserID(), "", 0, "");
                    sql = sql + " where not exists (SELECT UID FROM ThirdChildOrderRecords WHERE ParentOrderID = '" + EscapeSql(zaihuiVisitUid) + "')";
                }

                // The return value is the insert's outcome, so a remote call that succeeded can
                // still end in false.
                return DataManager.Instance.ExecuteNonQuery(sql);
            }
            else
            {
                if (!result.completeSuccess())
                    Log.WriteLog("ZaiHuiUtil SyncKaiTaiSongDan(): 收银机开台同步再惠失败，原因:" + result.Message + "\nurl:" + url + "\nparam:" + Common.ToJsonString(dt));

                return false;
            }
        }

        public static bool SyncKaiTaiSongDan(OrderInfo orderInfo, string batchNo
            , List<Dictionary<string, object>> orderZhuoTaiDishes, List<Dictionary<string, object>> orderPackageDishDetails)
        {
            // Opens the remote visit and sends its first batch of dishes in one POST. It combines
            // SyncKaiTai's header fields with the same dish detail SyncSongDanDish builds, and on
            // success stores the same visit link.
            decimal originMoney = 0;
            decimal payMoney = 0;

            List<Dictionary<string, object>> zhuotaiList = QianTai.getOrderZhuoTaiList(orderInfo.UID);
            if (zhuotaiList.Count <= 0)
                return false;
            string zhuotaiID = zhuotaiList[0]["ZhuoTaiID"].ToString();
            ArrayList dishes = new ArrayList();

            // 做法属性 数据
            string paySql = "SELECT BaseZuoFa.UID,BaseZuoFa.ZuoFaName,BaseZuoFa.AddPriceTypeID,BaseZuoFa.AddMoneyPer,IFNULL(BaseZuoFa.ZuoFaTypeID,'') AS ZuoFaTypeID,IFNULL(BaseZuoFaType.TypeName,'默认类型') AS TypeName FROM BaseZuoFa with(nolock) LEFT JOIN BaseZuoFaType with(nolock) ON BaseZuoFaType.UID = BaseZuoFa.ZuoFaTypeID";
            DataTable payDt = DataManager.Instance.executeQueryReturnTable(paySql, null);
            DataTable dishZuoFaDt = Cache.Instance.GetBaseData("BaseDishZuoFa"); // 菜品做法
            DataTable dishDt = Cache.Instance.GetBaseData("BaseDish"); // 菜品

            decimal originTotal = 0;

            foreach (Dictionary<string, object> dic in orderZhuoTaiDishes)
            {
                originMoney += Convert.ToDecimal(dic["DishTotalMoney"]);
                payMoney += Convert.ToDecimal(dic["DishPaidMoney"]);

                // 菜品当前展示价格
                decimal dishCurrentPrice = Convert.ToDecimal(dic["DishPrice"]);
                // Same price, ZuoFa grouping and surcharge rules as SyncSongDanDish, computed
                // separately here; a change to one copy has to be made in the others as well.
                DataRow[] dishRows = dishDt.Select("UID = '" + dic["DishID"] + "'");
                if (dishRows.Length > 0)
                    dishCurrentPrice = Convert.ToDecimal(dishRows[0]["MemberPrice"]);

                // 菜品当前价格*菜品数量
                originTotal += Common.parseFormattedFloatNum(dishCurrentPrice * Convert.ToDecimal(dic["DishNum"]));

                // **********************************做法**********************************
                string[] zuoFaIDArr = dic["ZuoFaIDs"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                ArrayList zuoFas = new ArrayList();

                SortedList<string, List<DataRow>> dics = new SortedList<string, List<DataRow>>();
                foreach (string zuoFaID in zuoFaIDArr)
                {
                    DataRow[] zuofaRows = payDt.Select("UID = '" + zuoFaID + "'");
                    if (zuofaRows.Length == 0)
                        continue;
                    DataRow zuoFaRow = zuofaRows[0];

                    DataRow[] dezuofaRows = dishZuoFaDt.Select("DishID='" + dic["DishID"] + "' AND ZuoFaID = '" + zuoFaID + "'");
                    if (dezuofaRows.Length > 0)
                    {
                        zuoFaRow["AddPriceTypeID"] = dezuofaRows[0]["AddPriceTypeID"];
                        zuoFaRow["AddMoneyPer"] = dezuofaRows[0]["AddMoneyPer"];
                    }

                    string cate = string.IsNullOrWhiteSpace(zuoFaRow["ZuoFaTypeID"].ToString()) ? "default" : zuoFaRow["ZuoFaTypeID"].ToString();
                    if (!dics.ContainsKey(cate))
                        dics.Add(cate, new List<DataRow> { zuoFaRow });
                    else
                    {
                        List<DataRow> modes = dics[cate];
                        modes.Add(zuoFaRow);
                    }
                }

                foreach (string key in dics.Keys)
                {
                    List<DataRow> modes = dics[key];
                    string cateName = "";
                    ArrayList modes2 = new ArrayList();
                    foreach (DataRow dr in modes)
                    {
                        cateName = dr["TypeName"].ToString();
                        // 做法额外信息
                        decimal priceMore = 0;
                        decimal numberMore = 1;
                        if (int.Parse(dr["AddPriceTypeID"].ToString()) == 1)
                        {
                            priceMore = decimal.Parse(dr["AddMoneyPer"].ToString());
                        }
                        else if (int.Parse(dr["AddPriceTypeID"].ToString()) == 2)
                        {
                            priceMore = decimal.Parse(dic["DishPrice"].ToString()) 
                                * decimal.Parse(dic["DishNum"].ToString()) 
                                * decimal.Parse(dr["AddMoneyPer"].ToString()) / 100;
                        }
                        else if (int.Parse(dr["AddPriceTypeID"].ToString()) == 3)
                        {
                            numberMore = decimal.Parse(dic["DishNum"].ToString());
                            priceMore = decimal.Parse(dr["AddMoneyPer"].ToString());
                        }
                        modes2.Add(new { count = numberMore, extra_price = Common.parseFormattedFloatNum(priceMore), mode_name = dr["ZuoFaName"].ToString(), mode_uid = dic["DishID"] + "_" + dr["UID"].ToString(), });
                        originTotal += Common.parseFormattedFloatNum(numberMore * priceMore);
                    }
                    zuoFas.Add(new { cate_name = cateName, cate_uid = dic["DishID"] + "_" + key, modes = modes2 });
                }
                // **********************************做法**********************************

                // 菜品项 信息
                dishes.Add(new { count = Convert.ToDecimal(dic["DishNum"]), dish_type = dic["DishTypeName"].ToString(), dish_name = dic["DishName"].ToString(), origin_price = Common.parseFormattedFloatNum(Convert.ToDecimal(dic["OriginPrice"])),
                    show_price = Common.parseFormattedFloatNum(Convert.ToDecimal(dic["DishPrice"])), price = dishCurrentPrice, discount = Common.parseFormattedFloatNum(Convert.ToDecimal(dic["DishPaidMoney"])), 
                    dish_uid = dic["DishID"].ToString(), unit = dic["UnitName"].ToString(), attribute = zuoFas });
            }

            // Here status is 0 and no order_type or order_code is sent, unlike the sub-order
            // payload; table_no and person_num open the visit.
            var dt = new { status = 0, dish_price = Common.parseFormattedFloatNum(payMoney), origin_price = Common.parseFormattedFloatNum(originMoney), 
                original_total_amount = originTotal, batch = batchNo, person_num = orderInfo.TotalPeopleNum, table_no = zhuotaiID, detail = dishes };

            string url = urlPrefix + "/meal_orders/" + orderInfo.UID + "/";
            HandleResult result = SendRequest(E_REQUEST_TYPE.POST.ToString(), url, Common.ToJsonString(dt), GetToken());
            if (result.completeSuccess())
            {
                // Same link insert as SyncKaiTai, guarded by the same ParentOrderID existence
                // check.
                string zaihuiVisitUid = Common.ToDictionary(Common.ToDictionary(result.Data.ToString())["data"].ToString())["visit_uid"].ToString();

                string sql = "";

                if (DataManager.usingSqlServer)
                {
                    sql = " if not exists(SELECT UID FROM ThirdChildOrderRecords WHERE ParentOrderID = '" + EscapeSql(zaihuiVisitUid) + "') ";
                    sql += " begin ";
                    sql += string.Format(" INSERT INTO ThirdChildOrderRecords(UID, StoreID, ParentOrderID, ParentOrderCode, ChildOrderID, ChildOrderCode, [Content], Source, Status, Memo, AddTime, AddUser,UpdateTime,UpdateUser,RelatedBatch,OrderStatus,ZhuoTaiID) VALUES('{0}',{1},'{2}','{3}','{4}','{5}','{6}',{7},{8},'{9}','{10}','{11}','{10}','{11}','{12}',{13},'{14}') "
                            , Guid.NewGuid().ToString("N"), Common.getStoreID(), EscapeSql(zaihuiVisitUid), "", orderInfo.UID, "", "", (int)Source.ZaiHuiFastFood, (int)ThirdChildOrderRecords.E_Status.Received, "", System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), Common.getCurrentUserID(), "", 0, "");
                    sql += "  end ";
                }
                else
                {
                    sql = string.Format(" INSERT INTO ThirdChildOrderRecords(UID, StoreID, ParentOrderID, ParentOrderCode, ChildOrderID, ChildOrderCode, [Content], Source, Status, Memo, AddTime, AddUser,UpdateTime,UpdateUser,RelatedBatch,OrderStatus,ZhuoTaiID) select '{0}',{1},'{2}','{3}','{4}','{5}','{6}',{7},{8},'{9}','{10}','{11}','{10}','{11}','{12}',{13},'{14}' "
                            , Guid.NewGuid().ToString("N"), Common.getStoreID(), EscapeSql(zaihuiVisitUid), "", orderInfo.UID, "", "", (int)Source.ZaiHuiFastFood, (int)ThirdChildOrderRecords.E_Status.Received, "", System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), Common.getCurrentUserID(), "", 0, "");
                    sql = sql + " where not exists (SELECT UID FROM ThirdChildOrderRecords WHERE ParentOrderID = '" + EscapeSql(zaihuiVisitUid) + "')";
                }

                return DataManager.Instance.ExecuteNonQuery(sql);
            }
            else
            {
                if (!result.completeSuccess())
                    Log.WriteLog("ZaiHuiUtil SyncKaiTaiSongDan(): 收银机开台送单同步再惠失败，原因:" + result.Message + "\nurl:" + url + "\nparam:" + Common.ToJsonString(dt));

                return false;
            }
        }

        public static bool SyncTuiCai(string orderID, dynamic tuiCaiList)
        {
            // key:batchNo value:tuicaiList
            SortedList<string, List<Dictionary<string, object>>> temp = new SortedList<string, List<Dictionary<string, object>>>();
            // Each item must be a Dictionary with batchNo, UID, originMoney and tuiCaiNum. Items
            // are grouped by batchNo, and one sub-order is posted per batch, in sorted batch
            // order.
            foreach (object obj in tuiCaiList)
            {
                Dictionary<string, object> tcDic = obj as Dictionary<string, object>;
                string batchNo = tcDic["batchNo"].ToString();
                if (temp.ContainsKey(batchNo))
                    temp[batchNo].Add(tcDic);
                else
                {
                    List<Dictionary<string, object>> tcs = new List<Dictionary<string, object>>();
                    tcs.Add(tcDic);
                    temp.Add(batchNo, tcs);
                }
            }

            string paySql = "SELECT BaseZuoFa.UID,BaseZuoFa.ZuoFaName,BaseZuoFa.AddPriceTypeID,BaseZuoFa.AddMoneyPer,IFNULL(BaseZuoFa.ZuoFaTypeID,'') AS ZuoFaTypeID,IFNULL(BaseZuoFaType.TypeName,'默认类型') AS TypeName FROM BaseZuoFa with(nolock) LEFT JOIN BaseZuoFaType with(nolock) ON BaseZuoFaType.UID = BaseZuoFa.ZuoFaTypeID";
            DataTable payDt = DataManager.Instance.executeQueryReturnTable(paySql, null);
            DataTable dishZuoFaDt = Cache.Instance.GetBaseData("BaseDishZuoFa"); // 菜品做法
            DataTable dishDt = Cache.Instance.GetBaseData("BaseDish"); // 菜品

            foreach (string batchNo in temp.Keys)
            {
                List<Dictionary<string, object>> orderZhuoTaiDishes = temp[batchNo];
                string tempBatchNo = batchNo;

                decimal originMoney = 0;
                decimal payMoney = 0;

                ArrayList dishes = new ArrayList();
                foreach (Dictionary<string, object> tempDic in orderZhuoTaiDishes)
                {
                    // UID is looked up as a current order-table dish; items whose dish is no
                    // longer found are skipped.
                    Dictionary<string, object> dic = QianTai.getOrderZhuoTaiDish(tempDic["UID"].ToString()); //找对应菜品 此id为菜品id
                    if (object.Equals(dic, null))
                        continue;

                    // The discount for this dish is the item's originMoney minus the dish's
                    // current DishPaidMoney, rounded. Example: originMoney 30 and DishPaidMoney 20
                    // give 10, which is added to the batch's originMoney.
                    decimal originmoney = Common.parseFormattedFloatNum(Convert.ToDecimal(tempDic["originMoney"]) - Convert.ToDecimal(dic["DishPaidMoney"]));
                    originMoney = Common.parseFormattedFloatNum(originMoney + originmoney);
                    decimal tuiCaiNum = Convert.ToDecimal(tempDic["tuiCaiNum"]);

                    decimal dishCurrentPrice = Convert.ToDecimal(dic["DishPrice"]);
                    DataRow[] dishRows = dishDt.Select("UID = '" + dic["DishID"] + "'");
                    if (dishRows.Length > 0)
                        dishCurrentPrice = Convert.ToDecimal(dishRows[0]["MemberPrice"]);

                    // Here payMoney is the current price times the returned quantity, not a paid
                    // amount. Example: a member price of 15 and tuiCaiNum 2 add 30.
                    payMoney += Common.parseFormattedFloatNum(dishCurrentPrice * tuiCaiNum);
                    // **********************************做法**********************************
                    string[] zuoFaIDArr = dic["ZuoFaIDs"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    ArrayList zuoFas = new ArrayList();

                    SortedList<string, List<DataRow>> dics = new SortedList<string, List<DataRow>>();
                    foreach (string zuoFaID in zuoFaIDArr)
                    {
                        DataRow[] zuofaRows = payDt.Select("UID = '" + zuoFaID + "'");
                        if (zuofaRows.Length == 0)
                            continue;

                        DataRow zuoFaRow = zuofaRows[0];
                        DataRow[] dezuofaRows = dishZuoFaDt.Select("DishID='" + dic["DishID"] + "' AND ZuoFaID = '" + zuoFaID + "'");
                        if (dezuofaRows.Length > 0)
                        {
                            zuoFaRow["AddPriceTypeID"] = dezuofaRows[0]["AddPriceTypeID"];
                            zuoFaRow["AddMoneyPer"] = dezuofaRows[0]["AddMoneyPer"];
                        }

                        string cate = string.IsNullOrWhiteSpace(zuoFaRow["ZuoFaTypeID"].ToString()) ? "default" : zuoFaRow["ZuoFaTypeID"].ToString();
                        if (!dics.ContainsKey(cate))
                            dics.Add(cate, new List<DataRow> { zuoFaRow });
                        else
                        {
                            List<DataRow> modes = dics[cate];
                            modes.Add(zuoFaRow);
                        }
                    }

                    foreach (string key in dics.Keys)
                    {
                        List<DataRow> modes = dics[key];
                        string cateName = "";
                        ArrayList modes2 = new ArrayList();
                        foreach (DataRow dr in modes)
                        {
                            cateName = dr["TypeName"].ToString();
                            // 做法额外信息
                            decimal priceMore = 0;
                            decimal numberMore = 1;
                            if (int.Parse(dr["AddPriceTypeID"].ToString()) == 1)
                            {
                                // A fixed surcharge counts as returned only when no units remain.
                                // If DishNum plus DishZengSongNum is still above 0.0001, the extra
                                // price is 0; otherwise it is the full AddMoneyPer. Types 2 and 3
                                // use the returned quantity in place of DishNum.
                                if (Convert.ToDecimal(dic["DishNum"]) + Convert.ToDecimal(dic["DishZengSongNum"]) > 0.0001m)
                                    priceMore = 0;
                                else
                                    priceMore = decimal.Parse(dr["AddMoneyPer"].ToString());
                            }
                            else if (int.Parse(dr["AddPriceTypeID"].ToString()) == 2)
                            {
                                priceMore = decimal.Parse(dic["DishPrice"].ToString()) 
                                    * tuiCaiNum 
                                    * decimal.Parse(dr["AddMoneyPer"].ToString()) / 100;
                            }
                            else if (int.Parse(dr["AddPriceTypeID"].ToString()) == 3)
                            {
                                numberMore = tuiCaiNum;
                                priceMore = decimal.Parse(dr["AddMoneyPer"].ToString());
                            }
                            modes2.Add(new { count = numberMore, extra_price = Common.parseFormattedFloatNum(priceMore), mode_name = dr["ZuoFaName"].ToString(), mode_uid = dic["DishID"] + "_" + dr["UID"].ToString(), });
                            payMoney += Common.parseFormattedFloatNum(numberMore * priceMore);
                        }
                        zuoFas.Add(new { cate_name = cateName, cate_uid = dic["DishID"] + "_" + key, modes = modes2 });
                    }
                    // **********************************做法**********************************
                    // 退菜
                    dishes.Add(new { count = tuiCaiNum, dish_type = dic["DishTypeName"].ToString(), dish_name = dic["DishName"].ToString(), origin_price = Common.parseFormattedFloatNum(Convert.ToDecimal(dic["OriginPrice"])),
                        show_price = Common.parseFormattedFloatNum(Convert.ToDecimal(dic["DishPrice"])), price = dishCurrentPrice, discount = originmoney,
                        dish_uid = dic["DishID"].ToString(), unit = dic["UnitName"].ToString(), attribute = zuoFas });
                }
                // Detail 关联batchNo
                if (!string.IsNullOrWhiteSpace(orderID))
                {
                    // 退菜 为后退 所以origin_price传payMoney
                    string zaihuiVisitUid = orderID;
                    // Same visit lookup as SyncSongDanDish. A blank orderID skips the post for
                    // every batch, yet the method still returns true.
                    DataTable vdt = DataManager.Instance.executeQueryReturnTable("SELECT UID,ParentOrderID FROM ThirdChildOrderRecords with(nolock) WHERE ChildOrderID = '" + EscapeSql(orderID) + "' AND Status = " + (int)ThirdChildOrderRecords.E_Status.Received, null);
                    if (vdt.Rows.Count > 0)
                        zaihuiVisitUid = vdt.Rows[0]["ParentOrderID"].ToString();

                    string zhiBatchNo = tempBatchNo; // 真正替代子单流水
                    // When a link row has this batch as RelatedBatch, its ChildOrderID is sent as
                    // the batch in place of the local batch number.
                    object zbObj = DataManager.Instance.executeScalar("SELECT ChildOrderID FROM ThirdChildOrderRecords with(nolock) WHERE RelatedBatch = '" + EscapeSql(tempBatchNo) + "'");
                    if (!object.Equals(null, zbObj))
                        zhiBatchNo = zbObj.ToString();

                    // discount and total_amount both carry originMoney, while origin_price carries
                    // payMoney. Each batch gets a fresh child_order_code, so two sends of the same
                    // batch carry different codes.
                    var dta = new { discount = originMoney, total_amount = originMoney, origin_price = payMoney, order_code = orderID, order_type = 4, batch = zhiBatchNo, detail = dishes, child_order_code = System.Guid.NewGuid().ToString("N"), status = 0 };
                    HandleResult result = SendRequest(E_REQUEST_TYPE.POST.ToString(), urlPrefix + "/meal_orders/" + zaihuiVisitUid + "/sub_order/", Common.ToJsonString(dta), GetToken());
                    if (!result.completeSuccess())
                        Log.WriteLog("ZaiHuiUtil SyncTuiCai(): 退菜同步再惠失败，原因:" + result.Message + "\nurl:" + urlPrefix + "/meal_orders/" + zaihuiVisitUid + "/sub_order/" + "\nparam:" + Common.ToJsonString(dta));
                }
            }

            // Always true; failures of individual batches are only logged.
            return true;
        }

        // 门店缓存菜品沽清 处理再惠菜品估清接口
        public static void SetGuQingChanged(string deletedDishIDs = "" , bool isJudgeLatest = false)
        {
            // Stock is pushed here only in the old-version setup; otherwise the call does nothing.
            if (!IsUseZaiHuiOldVersion)
                return;

            lock (lockObj)
            {
                // 每次缓存只拿最近沽清的菜品
                string lastTime = Common.getLocalParamsValue("ZaiHuiGuQingLastUpdateTime", "2010-01-01T00:00:00");
                string sql = "SELECT * FROM OrderGuQing with(nolock) WHERE UpdateTime > '" + EscapeSql(lastTime) + "' ORDER BY UpdateTime";
                DateTime latestByPlanTime = Convert.ToDateTime(Common.getLocalParamsValue("ZaiHuiLatestGuQingTime", "2210-01-01T00:00:00"));
                // With isJudgeLatest, rows whose GQEndTime is at or after the stored earliest end
                // time are read as well, even if they were not updated. While that stored time is
                // still the far-future default, this adds nothing.
                if (isJudgeLatest)
                    sql = "SELECT * FROM OrderGuQing with(nolock) WHERE UpdateTime > '" + EscapeSql(lastTime) + "' OR GQEndTime >= '" + latestByPlanTime.ToString("yyyy-MM-ddTHH:mm:ss") + "' ORDER BY UpdateTime";
                List<OrderGuQing> newList = EntityTool.ToEntityList<OrderGuQing>(DataManager.Instance.executeQueryReturnTable(sql, null));

                // Today's GuQing entries, keyed by dish id. The quantities pushed and the earliest
                // end time both come from here, not from the rows just read.
                SortedList<string, OrderGuQing> curTodaySortedGuQingEntities = QianTai.getGuQingEntityList();

                List<string> batches = new List<string>();
                DateTime tempTime = Convert.ToDateTime(lastTime);
                foreach (OrderGuQing item in newList)
                {
                    decimal curVal = item.DishNumber;
                    // The value pushed is today's GuQing quantity for the dish, or -1 when the
                    // dish has no entry today, which ModifyDishStock sends as null. The cast to
                    // long drops any fraction, e.g. 3.7 becomes 3.
                    if (curTodaySortedGuQingEntities.ContainsKey(item.DishID))
                        curVal = curTodaySortedGuQingEntities[item.DishID].DishNumber;
                    else
                        curVal = -1m;

                    // 失败则保存本地，等下次缓存后再从OrderGuQing拿数据更新数量而不是强制null
                    string errorMsg;
                    if (ModifyDishStock(item.DishID, (long)curVal, out errorMsg))
                    {
                        // Only successful pushes move the watermark forward, and only to a later
                        // time.
                        if (item.UpdateTime.CompareTo(tempTime) > 0)
                            tempTime = item.UpdateTime;
                    }
                    else
                    {
                        // On failure a statement with no WHERE clause is queued, which stamps all
                        // OrderGuQing rows with the current time. It runs after the watermark is
                        // saved, so those rows are newer than the watermark and are read again on
                        // the next call.
                        batches.Add("UPDATE OrderGuQing SET UpdateTime = '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "'");
                        DataRow[] dishRows = Cache.Instance.GetBaseDataRows("BaseDish", "UID = '" + item.DishID + "'", "");
                        string dishName = dishRows.Length > 0 ? dishRows[0]["DishName"].ToString() : item.DishID;
                        Log.WriteLog(dishName + "(" + curVal.ToString() + ")再惠沽清失败，原因：" + "\r\n" + errorMsg);
                    }
                }
                // Saved even when some rows failed; the restamp queued above is what brings those
                // rows back.
                Common.setLocalParams("ZaiHuiGuQingLastUpdateTime", tempTime.ToString("yyyy-MM-ddTHH:mm:ss"));

                if (!string.IsNullOrWhiteSpace(deletedDishIDs))
                {
                    // Dishes removed from GuQing are pushed with today's quantity if they still
                    // have an entry, or -1 otherwise; failures queue the same restamp.
                    string[] ids = deletedDishIDs.Split(new char[] { ',' });
                    foreach (string dishID in ids)
                    {
                        decimal curVal = -1m;
                        if (curTodaySortedGuQingEntities.ContainsKey(dishID))
                            curVal = curTodaySortedGuQingEntities[dishID].DishNumber;

                        // 失败则保存本地，等下次缓存后再传递该菜品数量而不是强制null
                        string errorMsg;
                        if (!ModifyDishStock(dishID, (long)curVal, out errorMsg))
                        {
                            batches.Add("UPDATE OrderGuQing SET UpdateTime = '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "'");
                            DataRow[] dishRows = Cache.Instance.GetBaseDataRows("BaseDish", "UID = '" + dishID + "'", "");
                            string dishName = dishRows.Length > 0 ? dishRows[0]["DishName"].ToString() : dishID;
                            Log.WriteLog(dishName + "(" + curVal.ToString() + ")再惠沽清失败，原因：" + "\r\n" + errorMsg);
                        }
                    }
                }

                // Recomputes the earliest GQEndTime among today's entries. It starts from the
                // stored value, or from the far-future default when isJudgeLatest, so the stored
                // time can also move later. With isJudgeLatest and no entries today, the default
                // itself is saved.
                DateTime latestTime = latestByPlanTime;
                if (isJudgeLatest)
                    latestTime = DateTime.Parse("2210-01-01T00:00:00");
                foreach (OrderGuQing entity in curTodaySortedGuQingEntities.Values)
                {
                    if (entity.GQEndTime.CompareTo(latestTime) < 0)
                        latestTime = entity.GQEndTime;
                }
                if (latestTime.CompareTo(latestByPlanTime) != 0)
                    Common.setLocalParams("ZaiHuiLatestGuQingTime", latestTime.ToString("yyyy-MM-ddTHH:mm:ss"));

                if (batches.Count > 0)
                    DataManager.Instance.executeBatch(batches);
            }
        }

        public static string GetRelatedZaiHuiOrderID(string orderID)
        {
            // Maps a local order id to the remote visit uid through the Received link row; when
            // there is no row, the id itself is returned.
            string zaihuiVisitUid = orderID;
            DataTable vdt = DataManager.Instance.executeQueryReturnTable("SELECT UID,ParentOrderID,ChildOrderID FROM ThirdChildOrderRecords with(nolock) WHERE ChildOrderID = '" + EscapeSql(orderID) + "' AND Status = " + (int)ThirdChildOrderRecords.E_Status.Received, null);
            if (vdt.Rows.Count > 0)
                zaihuiVisitUid = vdt.Rows[0]["ParentOrderID"].ToString();
            return zaihuiVisitUid;
        }

        // 获取各类金额 含退菜
        public static HandleResult GetFastFoodOrderAmounts(string orderID)
        {
            // Posts the order's current dishes to the store's order_amount endpoint and returns
            // the data part of the reply as a JSON string in Data. Needs a bound store id.
            string storeID = Common.getLocalParamsValue("ZaiHuiStoreID", "");
            if (string.IsNullOrWhiteSpace(storeID))
            {
                return new HandleResult { ResultCode = 1, Message = "请先绑定再惠门店ID并更新本地缓存", Data = "" };
            }

            ArrayList dishes = GenerateDishRequestParam(orderID);

            var paramObj = new { dishes };

            HandleResult oResult = SendRequest(E_REQUEST_TYPE.POST.ToString(), urlPrefix + "/" + storeID + "/meal_orders/order_amount/", Common.ToJsonString(paramObj), GetToken());
            if (oResult.completeSuccess())
            {
                // Parsed with Json.NET, which gives integers as long; Convert.ToInt32 accepts
                // that.
                Dictionary<string, object> resultDictionary = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(oResult.Data.ToString());
                // A 200 with a non-zero code becomes ResultCode 1 carrying SendRequest's message
                // rather than the body's.
                if (Convert.ToInt32(resultDictionary["code"]) != 0)
                {
                    Log.WriteLog("ZaiHuiUtil:\r\n" + oResult.ToString() + "\r\n" + "/meal_orders/order_amount/");

                    return new HandleResult
                    {
                        ResultCode = 1,
                        Message = oResult.Message,
                        Data = ""
                    };
                }

                // On success the message is fixed text whatever the endpoint returned.
                return new HandleResult
                {
                    ResultCode = 0,
                    Message = "标记0元再惠支付状态成功",
                    Data = resultDictionary["data"].ToString()
                };
            }
            else
            {
                Log.WriteLog("ZaiHuiUtil GetFastFoodOrderAmounts(): 获取订单各类金额失败，原因:" + oResult.Message + "\nurl:" + urlPrefix + "/meal_orders/order_amount/" + "\nparam:" + Common.ToJsonString(paramObj));

                return new HandleResult
                {
                    ResultCode = 1,
                    Message = "获取订单各类金额失败" + oResult.Message,
                    Data = ""
                };
            }
        }

        // 验证菜品券优惠券
        // 用来验证外卖的visit_payment_type=BEFOREHAND外卖 DIRECT直扣
        public static HandleResult ValidityCoupon(string visitPaymentType, string visitUid, string orderID, string membershipParamString)
        {
            // Checks coupons before payment against the bound group and store. For DIRECT, the
            // order's dishes are sent; for any other type, the visit uid is sent instead.
            // membershipParamString is parsed and nested as membership_info.
            string groupID = Common.getLocalParamsValue("ZaiHuiGroupID", "");
            if (string.IsNullOrWhiteSpace(groupID))
            {
                return new HandleResult { ResultCode = 1, Message = "请先绑定再惠商户ID并更新本地缓存", Data = "" };
            }

            string storeID = Common.getLocalParamsValue("ZaiHuiStoreID", "");
            if (string.IsNullOrWhiteSpace(storeID))
            {
                return new HandleResult { ResultCode = 1, Message = "请先绑定再惠门店ID并更新本地缓存", Data = "" };
            }

            JObject paramObj = new JObject();
            if (visitPaymentType.Equals("DIRECT"))
            {
                ArrayList dishes = GenerateDishRequestParam(orderID);
                // The ArrayList of anonymous objects is serialized and parsed back so it can be
                // added to the JObject as a JArray.
                paramObj.Add("dishes", Newtonsoft.Json.JsonConvert.DeserializeObject(Newtonsoft.Json.JsonConvert.SerializeObject(dishes)) as Newtonsoft.Json.Linq.JArray); 
            }
            else
            {
                paramObj.Add("visit_uid", visitUid);
            }
            paramObj.Add("visit_payment_type", visitPaymentType);
            paramObj.Add("membership_info", Newtonsoft.Json.JsonConvert.DeserializeObject(membershipParamString) as Newtonsoft.Json.Linq.JObject);

            string getUrl = urlPrefix + "/huipays/business_groups/" + groupID + "/businesses/" + storeID + "/check_coupon/";
            HandleResult oResult = SendRequest(E_REQUEST_TYPE.POST.ToString(), getUrl, paramObj.ToString(), GetToken());
            
            if (oResult.completeSuccess())
            {
                Dictionary<string, object> resultDictionary = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(oResult.Data.ToString());
                if (Convert.ToInt32(resultDictionary["code"]) != 0)
                {
                    Log.WriteLog("ZaihuiManager:\r\n" + oResult.ToString() + "\r\n" + getUrl);

                    return new HandleResult
                    {
                        ResultCode = 1,
                        Message = oResult.Message,
                        Data = ""
                    };
                }

                // On success Data is the raw response body string, not its parsed data part.
                return new HandleResult
                {
                    ResultCode = 0,
                    Message = "",
                    Data = oResult.Data
                };
            }
            else
            {
                Log.WriteLog("ZaihuiManager:\r\n" + oResult.ToString() + "\r\n" + getUrl);

                return new HandleResult
                {
                    ResultCode = 1,
                    Message = "验证菜品券失败" + oResult.Message,
                    Data = ""
                };
            }
        }

        // 根据用户选择再次计算再惠金额
        public static HandleResult CalcHuiPayResult(string payInputString, string orderID)
        {
            // Takes the user's pay choices as a JSON object, adds the order's current dishes under
            // dishes, and posts the result to the calc endpoint. JObject.Add throws if
            // payInputString already contains a dishes property.
            string groupID = Common.getLocalParamsValue("ZaiHuiGroupID", "");
            if (string.IsNullOrWhiteSpace(groupID))
            {
                return new HandleResult { ResultCode = 1, Message = "请先绑定再惠商户ID并更新本地缓存", Data = "" };
            }

            string storeID = Common.getLocalParamsValue("ZaiHuiStoreID", "");
            if (string.IsNullOrWhiteSpace(storeID))
            {
                return new HandleResult { ResultCode = 1, Message = "请先绑定再惠门店ID并更新本地缓存", Data = "" };
            }

            ArrayList dishes = GenerateDishRequestParam(orderID);

            JObject paramObj = Newtonsoft.Json.JsonConvert.DeserializeObject(payInputString) as Newtonsoft.Json.Linq.JObject;
            paramObj.Add("dishes", Newtonsoft.Json.JsonConvert.DeserializeObject(Newtonsoft.Json.JsonConvert.SerializeObject(dishes)) as Newtonsoft.Json.Linq.JArray);

            string getUrl = urlPrefix + "/huipays/business_groups/" + groupID + "/businesses/" + storeID + "/calc/";
            HandleResult oResult = SendRequest(E_REQUEST_TYPE.POST.ToString(), getUrl, paramObj.ToString(), GetToken());

            if (oResult.completeSuccess())
            {
                Dictionary<string, object> resultDictionary = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(oResult.Data.ToString());
                if (Convert.ToInt32(resultDictionary["code"]) != 0)
                {
                    Log.WriteLog("ZaihuiManager:\r\n" + oResult.ToString() + "\r\n" + getUrl);

                    return new HandleResult
                    {
                        ResultCode = 1,
                        Message = oResult.Message,
                        Data = ""
                    };
                }

                // Returns the raw response body on success; callers parse it themselves.
                return new HandleResult
                {
                    ResultCode = 0,
                    Message = "",
                    Data = oResult.Data
                };
            }
            else
            {
                Log.WriteLog("ZaihuiManager:\r\n" + oResult.ToString() + "\r\n" + getUrl);

                return new HandleResult
                {
                    ResultCode = 1,
                    Message = oResult.Message,
                    Data = ""
                };
            }
        }

        private static ArrayList GenerateDishRequestParam(string orderID)
        {
            // Builds the short dish list used by the amount, coupon and calc calls from the
            // order's table dishes. Only count, dish_uid and attribute are emitted, where
            // attribute holds cate_uid plus each mode's count and mode_uid.
            List<Dictionary<string, object>> zhuotaiDishList = QianTai.getOrderZhuoTaiDishListBaseOrderID(orderID);
            decimal originMoney = 0;
            decimal payMoney = 0;

            ArrayList dishes = new ArrayList();

            // 做法属性 数据
            string paySql = "SELECT BaseZuoFa.UID,BaseZuoFa.ZuoFaName,BaseZuoFa.AddPriceTypeID,BaseZuoFa.AddMoneyPer,IFNULL(BaseZuoFa.ZuoFaTypeID,'') AS ZuoFaTypeID,IFNULL(BaseZuoFaType.TypeName,'默认类型') AS TypeName FROM BaseZuoFa with(nolock) LEFT JOIN BaseZuoFaType with(nolock) ON BaseZuoFaType.UID = BaseZuoFa.ZuoFaTypeID";
            DataTable payDt = DataManager.Instance.executeQueryReturnTable(paySql, null);

            DataTable dishZuoFaDt = Cache.Instance.GetBaseData("BaseDishZuoFa"); // 菜品做法
            DataTable dishDt = Cache.Instance.GetBaseData("BaseDish"); // 菜品

            decimal originTotal = 0;
            
            foreach (Dictionary<string, object> dic in zhuotaiDishList)
            {
                // Lines with quantity 0 are dropped; the check parses through float, so "0.00"
                // counts as zero as well.
                if (float.Parse(dic["DishNum"].ToString()) == 0)
                {
                    continue;
                }

                // 再惠不传弃菜菜
                if (Convert.ToBoolean(dic["IsTemp"]))
                {
                    continue;
                }

                originMoney += Convert.ToDecimal(dic["DishTotalMoney"]);
                payMoney += Convert.ToDecimal(dic["DishPaidMoney"]);

                // 菜品当前展示价格
                decimal dishCurrentPrice = Convert.ToDecimal(dic["DishPrice"]);
                DataRow[] dishRows = dishDt.Select("UID = '" + dic["DishID"] + "'");
                if (dishRows.Length > 0)
                    dishCurrentPrice = Convert.ToDecimal(dishRows[0]["MemberPrice"]);

                // 菜品当前价格*菜品数量
                originTotal += Common.parseFormattedFloatNum(dishCurrentPrice * Convert.ToDecimal(dic["DishNum"]));

                // **********************************做法**********************************
                string[] zuoFaIDArr = dic["ZuoFaIDs"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                ArrayList zuoFas = new ArrayList();

                SortedList<string, List<DataRow>> dics = new SortedList<string, List<DataRow>>();
                foreach (string zuoFaID in zuoFaIDArr)
                {
                    DataRow[] zuofaRows = payDt.Select("UID = '" + zuoFaID + "'");
                    if (zuofaRows.Length == 0)
                        continue;
                    DataRow zuoFaRow = zuofaRows[0];

                    DataRow[] dezuofaRows = dishZuoFaDt.Select("DishID='" + dic["DishID"] + "' AND ZuoFaID = '" + zuoFaID + "'");
                    if (dezuofaRows.Length > 0)
                    {
                        zuoFaRow["AddPriceTypeID"] = dezuofaRows[0]["AddPriceTypeID"];
                        zuoFaRow["AddMoneyPer"] = dezuofaRows[0]["AddMoneyPer"];
                    }

                    string cate = string.IsNullOrWhiteSpace(zuoFaRow["ZuoFaTypeID"].ToString()) ? "default" : zuoFaRow["ZuoFaTypeID"].ToString();
                    if (!dics.ContainsKey(cate))
                        dics.Add(cate, new List<DataRow> { zuoFaRow });
                    else
                    {
                        List<DataRow> modes = dics[cate];
                        modes.Add(zuoFaRow);
                    }
                }

                foreach (string key in dics.Keys)
                {
                    List<DataRow> modes = dics[key];
                    string cateName = "";
                    ArrayList modes2 = new ArrayList();
                    foreach (DataRow dr in modes)
                    {
                        cateName = dr["TypeName"].ToString();
                        // 做法额外信息
                        decimal priceMore = 0;
                        decimal numberMore = 1;
                        // Type 3 still matters here because it sets the mode count to DishNum;
                        // types 1 and 2 change only priceMore, which is not sent.
                        if (int.Parse(dr["AddPriceTypeID"].ToString()) == 1)
                        {
                            priceMore = decimal.Parse(dr["AddMoneyPer"].ToString());
                        }
                        else if (int.Parse(dr["AddPriceTypeID"].ToString()) == 2)
                        {
                            priceMore = decimal.Parse(dic["DishPrice"].ToString())
                                * decimal.Parse(dic["DishNum"].ToString())
                                * decimal.Parse(dr["AddMoneyPer"].ToString()) / 100;
                        }
                        else if (int.Parse(dr["AddPriceTypeID"].ToString()) == 3)
                        {
                            numberMore = decimal.Parse(dic["DishNum"].ToString());
                            priceMore = decimal.Parse(dr["AddMoneyPer"].ToString());
                        }
                        //  再惠不需要price
                        modes2.Add(new { count = numberMore, mode_uid = dic["DishID"] + "_" + dr["UID"].ToString(), });
                    }
                    // cate_uid uses the same dish-prefixed form as the sync payloads, e.g.
                    // D1_default, so these calls and the sub-orders name categories the same way.
                    zuoFas.Add(new { cate_uid = dic["DishID"] + "_" + key, modes = modes2 });
                }
                // **********************************做法**********************************

                // 菜品项 信息 ，如果菜品数量为0 则不传（zhuotaiDishList有时会出现菜品数量为0的值，最终查询再惠服务器也没有这个菜，存库时候再将菜数量为0的去掉就行了）
                dishes.Add(new
                {
                    count = Convert.ToDecimal(dic["DishNum"]),
                    dish_uid = dic["DishID"].ToString(),
                    attribute = zuoFas
                });
            }
            // The list follows the order of the dish query, with zero-quantity and IsTemp lines
            // left out.
            return dishes;
        }
	}
}
