/*
 * Exposes the methods the embedded web page calls into C#: printing, discount and virtual-discount
 * calculation, camera capture with dish recognition, coupon verification and refunds, a payment
 * plugin's equity, scan-code and bank-card operations, time fees and SMS. Slow work is queued on
 * thread-pool threads, and the result goes back by loading a "javascript:" URL that calls a named
 * page function, with string arguments quoted by JsonConvert.ToString using single quotes. Dialogs
 * and camera calls are marshalled onto the FormExt.Instance form with Invoke or BeginInvoke. The
 * nested paramForThread holds one HTTP request and its callback target so a handle method can run
 * it and report back through the shared Instance.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Threading;


using Dalvedex.Interface;
using AlsaTec.API;
using AlsaTec.Tools;
using Newtonsoft.Json;
using SHYPOS_WEB.Utils;
using AlsaTec.Plugin;
using AlsaTec.Print;

namespace AlsaTec
{
    public partial class JavaScriptInterop
    {
        //构建唯一一个JavaScriptInterop的instance,保证JS调用C#方法时，是调用的同一个实例
        private static readonly object lockObj = new object();
        /// <summary>
        /// Created once when the type initialises; the nested paramForThread handlers and the
        /// worker callbacks in this class reach the page through this same object.
        /// </summary>
        public static JavaScriptInterop Instance = new JavaScriptInterop();

        /// <summary>
        /// Prints a bill for orderID stamped with printTimeStr. If the text is null, empty or
        /// unparseable, the current time is used instead. Which printer pipeline runs depends on
        /// two local settings.
        /// </summary>
        public void printFakeZhangDan(String orderID, String printTimeStr)
        {
            DateTime printTime;
            // TryParse reads the text with the current culture, so the page must send a date
            // format that culture accepts, or the fallback to now applies.
            if (!DateTime.TryParse(printTimeStr, out printTime))
            {
                printTime = DateTime.Now;
            }

            // Both settings must equal "1" for the FastReport path; each defaults to "0", so a
            // missing setting selects the PrintMethod path.
            if (Common.getLocalSettings("useFastReportForDJ", "0").Equals("1") && Common.getLocalSettings("useFastReportForJZD", "0").Equals("1"))
            {
                FastReportCommon frc = new FastReportCommon();
                // The parsed time is re-serialised with a fixed "yyyy-MM-dd HH:mm:ss" pattern, so
                // the report receives one format whatever the page sent.
                frc.FakeJieZhangDanFastReport(orderID, false, "print", printTime.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            else
            {
                PrintMethod pm = new PrintMethod();
                // The bill content is generated first; printIt then prints what this call built,
                // so the two calls must stay in this order on the same PrintMethod instance.
                pm.generateSelfZhangDan(orderID, printTime);
                pm.printIt();
            }
        }

        /// <summary>
        /// Does nothing unless ZaiHuiUtil.IsUseZaiHuiOldVersion is true; then the sync runs on a
        /// pool thread so the script call returns at once, and no result or error is reported to
        /// the page.
        /// </summary>
        public void tuiCaiPostOperation(String orderID, dynamic tuiCaiList)
        {
            if (ZaiHuiUtil.IsUseZaiHuiOldVersion){
                System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(delegate(object o){
                    ZaiHuiUtil.SyncTuiCai(orderID, tuiCaiList);
                }));
            }
        }

        /// <summary>
        /// Thin pass-through to WaiMaiManager, returning its converted ID unchanged.
        /// </summary>
        public String getConvertedMtOrderID(String orderID)
        {
            return WaiMaiManager.GetConvertedMtOrderID(orderID);
        }

        public void calStatisticsData()
        {
        }

        /// <summary>
        /// Pass-through to QianTai.GetZheKouMoney; zhekouType selects how zhekouValue is read
        /// there.
        /// </summary>
        public decimal getZheKouMoney(String orderID, int zhekouType, String zhekouValue)
        {
            return QianTai.GetZheKouMoney(orderID, zhekouType, zhekouValue);
        }

        /// <summary>
        /// Starts a payment on a pool thread and returns immediately. The page learns the outcome
        /// only through receivePayCallBack on success or an error dialog on failure.
        /// </summary>
        public void mobilePay(String param, String dishInfo)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(delegate(object o)
            {
                // param is appended after "&" as raw query text, so it must already be in
                // "key=value&key=value" form; dishInfo is sent as the POST body.
                ResponsedResult result = Common.PostHttp(Settings.PayCenterUrl + "/AjaxHandler.ashx?methodName=TPay&" + param, dishInfo, false);
                if (result.result)
                {
                    // The second callback argument is always the literal false; the first is the
                    // response value as a string, or null when the response carried no value.
                    LoadUrl("javascript:receivePayCallBack(" + JsonConvert.ToString(result.value == null ? null : result.value.ToString(), '\'') + ",false)");
                }
                else
                {
                    // The failure text joins a fixed prefix with result.errorInfo, separated by a
                    // line break.
                    showErrorMsg("发起支付失败！\r\n原因：" + result.errorInfo);
                }
            }
            ));

        }

        /// <summary>
        /// Synchronous: downloads business data for the order, and prints the settlement bill only
        /// if that download fully succeeds. Returns an empty string on success or the download's
        /// message on failure, so the page treats "" as success.
        /// </summary>
        public String printJieZhangDanByYingYeReport(String orderId)
        {
            String message = "";
            HandleResult result = UpdateBaseData.DownloadBusinessData(orderId);
            if (result.completeSuccess())
            {
                PrintMethod pm = new PrintMethod();
                pm.generateJieZhangDan(orderId, false, false, false, true);
                pm.printIt();
            }
            else
            {
                message = result.Message;
            }
            return message;
        }

        /// <summary>
        /// Produces a timestamp for the current moment using Encrypt.GetTimeStamp's encoding.
        /// </summary>
        public String getCurrentTimeStamp()
        {
            return Encrypt.GetTimeStamp(DateTime.Now);
        }

        /// <summary>
        /// Returns whatever Cache.Instance.Clear reports for the given table name.
        /// </summary>
        public bool clearCache(String tableName)
        {
            return Cache.Instance.Clear(tableName);
        }

        /// <summary>
        /// BeginInvoke queues the modal dialog on the UI thread and returns at once, so the script
        /// call is not held while the dialog stays open.
        /// </summary>
        public void showCameraSetting()
        {
            ((Form)FormExt.Instance).BeginInvoke(new MethodInvoker(delegate()
            {
                FormCameraSetting fcs = new FormCameraSetting();
                fcs.ShowDialog(FormExt.Instance.getWindow());
            }));
        }

        /// <summary>
        /// Invoke is synchronous, so the UI-thread delegate has written result before it is
        /// returned. A failed connect also shows its message on the UI thread before the method
        /// returns false.
        /// </summary>
        public bool connectVideoDevice()
        {
            bool result = false;
            ((Form)FormExt.Instance).Invoke(new MethodInvoker(delegate()
            {
                String message;
                result = Camera.Instance.ConnectVideoDevice(out message);
                if (!result)
                {
                    showErrorMsg(message);
                }
            }));
            return result;
        }

        /// <summary>
        /// Disconnects on the UI thread and reports true in every case; nothing from
        /// DisconnectDevice is checked.
        /// </summary>
        public bool disConnectVideoDevice()
        {
            ((Form)FormExt.Instance).Invoke(new MethodInvoker(delegate()
            {
                Camera.Instance.DisconnectDevice();
            }));
            return true;
        }

        /// <summary>
        /// Runs on a pool thread: takes a photo, saves it, sends it for prediction, marks the found
        /// dishes on the saved image, and keeps only those at or above the score threshold. The
        /// outcome is sent to completePredict on the 营业 tab together with predictKey, which lets
        /// the page match the reply to its request.
        /// </summary>
        public void takePhotoAndPredict(String predictKey)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(delegate(object o)
            {
                // Only the success branch sets ResultCode to 0; every failure path fills Message
                // alone and leaves ResultCode at its initial value.
                HandleResult result = new HandleResult();
                try
                {
                    Bitmap bm = Camera.Instance.TakePhoto();
                    if (!object.Equals(null, bm))
                    {
                        // The folder sits under the process's current directory at call time.
                        // Every call writes the same predict.jpg, so each photo replaces the
                        // previous one.
                        String photoDirPath = Directory.GetCurrentDirectory() + "\\image\\Predict";
                        if (!Directory.Exists(photoDirPath))
                        {
                            Directory.CreateDirectory(photoDirPath);
                        }
                        String photoPath = photoDirPath + "\\predict.jpg";
                        if (!ImageProcessor.SaveImage(bm, photoPath))
                        {
                            result.Message = "保存所拍照片出错";
                            return;
                        }

                        // The path is rebuilt from the same parts as photoPath, so it names the
                        // file just saved.
                        ResponsedResult rr = AICapturePS.Predict(Directory.GetCurrentDirectory() + "\\image\\Predict\\predict.jpg");
                        if (rr.result)
                        {
                            List<Dictionary<String, Object>> predictResult = Common.ToDictionaryList(rr.value.ToString());
                            List<PreDictedDish> preDictedDishList = AICapturePS.HandlePredictResult(predictResult);
                            // Rectangles are drawn onto the saved file only after Predict has read
                            // it, so the prediction sees the unmarked photo.
                            AICapturePS.DrawRecOnPic(Directory.GetCurrentDirectory() + "\\image\\Predict\\predict.jpg", preDictedDishList);

                            // Drops low-confidence matches. For example, if StandardScore were
                            // 0.8, a dish scored 0.8 is kept and one scored 0.79 is dropped.
                            IEnumerable<PreDictedDish> d = from p in preDictedDishList where p.Score >= AICapturePS.StandardScore select p;
                            result.ResultCode = 0;
                            result.Data = d.ToList();
                            // On success Message still carries rr.errorInfo, so the page may
                            // receive text alongside the data.
                            result.Message = rr.errorInfo;
                        }
                        else
                        {
                            result.Message = rr.errorInfo;
                        }
                    }
                    else
                    {
                        result.Message = "未能成功拍照";
                    }
                }
                catch (System.IO.IOException ioe)
                {
                    // I/O errors only set the message; every other exception is also written to
                    // the log with its full stack.
                    result.Message = ioe.Message;
                }
                catch (Exception e)
                {
                    result.Message = e.Message;
                    Log.WriteLog("JavaScriptop takePhotoAndPredict():\r\n" + e.ToString());
                }

                LoadUrlSpecialType(E_TAB_TYPE.营业, "javascript:completePredict(" + JsonConvert.ToString(predictKey, '\'') + "," + JsonConvert.ToString((Common.ToJsonString(result)).Replace("\\", "/"), '\'') + ")");
            }
            ));
        }        

        /// <summary>
        /// Same pattern as showCameraSetting: the modal capture form is queued on the UI thread,
        /// owned by the main window, and the call returns immediately.
        /// </summary>
        public void showAICaptureForm()
        {
            ((Form)FormExt.Instance).BeginInvoke(new MethodInvoker(delegate()
            {
                FormAICapture f = new FormAICapture();
                f.ShowDialog(FormExt.Instance.getWindow());
            }));
        }

        /// <summary>
        /// Computes virtual discounts for a partly refunded order from the dish list and discount
        /// JSON sent by the page. The lock on DataManager's shared object serialises this database
        /// work with other code holding the same lock. A JSON HandleResult is always returned, with
        /// ResultCode 1 on any exception.
        /// </summary>
        public String calVirtualZheKouWhenPartRefundOrder(String orderDishListString, String orderZheKouString)
        {
            lock (DataManager.getLockedDataObject())
            {
                HandleResult result = new HandleResult();
                IDbConnection conn = null;
                try
                {
                    conn = DataManager.Instance.GetConnection();//创建数据连接
                    IDbCommand cmd = conn.CreateCommand();//创建命令
                    List<Dictionary<string, object>> orderDishList = Common.ToDictionaryList(orderDishListString);
                    Dictionary<string, object> orderZheKou = Common.ToDictionary(orderZheKouString);

                    result.ResultCode = 0;// 0表示成功 1表示有异常
                    // Data is already a JSON string, and the whole result is serialised again
                    // below, so the page must parse Data a second time to get the discount object.
                    result.Data = Common.ToJsonString(QianTai.CalVirtualZheKou(cmd, orderDishList, orderZheKou));
                }
                catch (Exception e)
                {
                    Log.WriteLog("JavaScriptInterop applyVirtualZheKou() : \r\n" + e.ToString());
                    result.ResultCode = 1;// 0表示成功 1表示有异常
                    result.Message = "计算折扣金额失败";
                }
                finally
                {
                    // Runs on every path, including when parsing or calculation throws, so the
                    // connection is handed back before the lock is released.
                    DataManager.Instance.CloseConnection(conn);//关闭连接
                }
                return Common.ToJsonString(result);
            }
        }

        /// <summary>
        /// Synchronously asks the server's FullSwiftValidate method to verify a coupon, with every
        /// argument concatenated into the query as given and isVoucher fixed at 0. The
        /// ResponsedResult is returned serialised as JSON.
        /// </summary>
        public String verifyMtCoupon(int storeID, String serialNumber, float verifyCount, String orderId, String jieSuanUID, float buyPrice, float dealPrice, float dealValue)
        {
            String requestURL = Settings.ServerUrl + "/AjaxHandler.ashx?" +
                "methodName=FullSwiftValidate&" +
                "vendorShopId=" + storeID.ToString() + "&" +
                "serialNumber=" + serialNumber + "&" +
                "verifyCount=" + verifyCount.ToString() + "&" +
                "orderId=" + orderId + "&" +
                "jieSuanId=" + jieSuanUID + "&" +
                "buyPrice=" + buyPrice.ToString() + "&" +
                "dealPrice=" + dealPrice.ToString() + "&" +
                "dealValue=" + dealValue.ToString() + "&" +
                "isVoucher=0";
            ResponsedResult resultJson = Common.GetHttp(requestURL);
            return Common.ToJsonString(resultJson);
        }

        /// <summary>
        /// Refunds each coupon code on a pool thread, one GET per code after trimming it. The
        /// callback, if named, runs once after all requests finish, whatever their outcome, and
        /// receives jieSuanUID.
        /// </summary>
        public void refundMtCoupon(String storeID, String jieSuanUID, dynamic couponCodes, String callbackFunc)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(delegate(object o)
            {
                // Each element of the dynamic couponCodes is converted to string at run time, so
                // the page must pass a sequence whose items convert to strings.
                foreach (string couponCode in couponCodes)
                {
                    string requestURL = Settings.ServerUrl + "/AjaxHandler.ashx?" +
                    "methodName=Refund&" +
                    "vendorShopId=" + storeID + "&" +
                    "serialNumber=" + couponCode.Trim();

                    ResponsedResult resultJson = Common.GetHttp(requestURL);
                }
                if (!String.IsNullOrEmpty(callbackFunc))
                {
                    Instance.LoadUrlSpecialType(E_TAB_TYPE.营业, "javascript:" + callbackFunc + "(" + JsonConvert.ToString(jieSuanUID, '\'') + ")");
                }
            }
            ));
        }

        /// <summary>
        /// Refunds each coupon for the current store and then reports to the page. When every
        /// refund succeeds it calls setJieSuanForTuiKuan; otherwise it calls
        /// setErrorMessageForTuiKuan with the failed codes. An empty couponCodes counts as full
        /// success.
        /// </summary>
        public void refundMtCouponOneKey(String jieSuanID, dynamic couponCodes)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(delegate(object o)
            {
                bool refundSuccess = true;
                string refundFailList = "";
                foreach (string couponCode in couponCodes)
                {
                    string requestURL = Settings.ServerUrl + "/AjaxHandler.ashx?" +
                    "methodName=Refund&" +
                    "vendorShopId=" + Common.getStoreID() + "&" +
                    "serialNumber=" + couponCode.Trim();
                    // Each code uses Common.GetHttpResult with the arguments true and 20000;
                    // anything short of completeSuccess marks the whole batch as failed.
                    HandleResult httpResult = Common.GetHttpResult(requestURL, true, 20000);
                    if (!httpResult.completeSuccess())
                    {
                        refundSuccess = false;
                        // Failed codes are listed in brackets, in order. For example, if codes A1
                        // and B2 both fail, the list becomes 【A1】【B2】.
                        refundFailList = refundFailList + "【" + couponCode.Trim() + "】";
                    }
                }

                // The settlement record is read only after all refunds have finished; it may be
                // null, and both branches allow for that.
                Dictionary<String, Object> jieSuanDic = QianTai.getOrderJieSuan(jieSuanID);
                if (refundSuccess)
                {
                    // On success with no settlement record found, nothing is sent to the page.
                    if (!Object.Equals(null, jieSuanDic))
                    {
                        // Related is sent trimmed, or as an empty string when blank; CWKMName is
                        // sent trimmed.
                        LoadUrl("javascript:setJieSuanForTuiKuan(" + JsonConvert.ToString(jieSuanID, '\'') + "," + JsonConvert.ToString((!String.IsNullOrWhiteSpace(jieSuanDic["Related"].ToString()) ? jieSuanDic["Related"].ToString().Trim() : ""), '\'') + "," + JsonConvert.ToString(jieSuanDic["CWKMName"].ToString().Trim(), '\'') + ")");
                    }
                }
                else
                {
                    // On failure, missing settlement data leaves these values empty, and the error
                    // callback still runs with blanks.
                    String cWKMName = "";
                    String jieSuanOrderID = "";
                    if (!Object.Equals(null, jieSuanDic))
                    {
                        cWKMName = jieSuanDic["CWKMName"].ToString().Trim();
                        jieSuanOrderID = jieSuanDic["OrderID"].ToString();
                    }

                    String zhuoTaiID = "";
                    if (!String.IsNullOrEmpty(jieSuanOrderID))
                    {
                        // Only the first table of the order is reported; with no order ID or no
                        // tables, zhuoTaiID stays empty.
                        List<Dictionary<String, Object>> zhuoTaiList = QianTai.getOrderZhuoTaiList(jieSuanOrderID);
                        if (zhuoTaiList.Count > 0)
                        {
                            zhuoTaiID = zhuoTaiList[0]["ZhuoTaiID"].ToString();
                        }
                    }
                    // The suffix is appended to the bracketed failure list, so the page gets one
                    // combined message string.
                    LoadUrl("javascript:setErrorMessageForTuiKuan(" + JsonConvert.ToString(cWKMName, '\'') + "," + JsonConvert.ToString(refundFailList + "撤销失败", '\'') + "," + JsonConvert.ToString(jieSuanOrderID, '\'') + "," + JsonConvert.ToString(zhuoTaiID, '\'') + ")");
                }
            }
            ));
        }

        /// <summary>
        /// Synchronously calls the server's UseKouBeiCoupon method with the ticket, quantity, order
        /// and related settlement, and returns the ResponsedResult as JSON.
        /// </summary>
        public String verifyKBCoupon(String requestId, String ticketCode, float verifyCount, String orderId, String jieSuanUID)
        {
            String requestURL = Settings.ServerUrl + "/AjaxHandler.ashx?" +
                "methodName=UseKouBeiCoupon&" +
                "request_id=" + requestId + "&" +
                "ticket_code=" + ticketCode + "&" +
                "quantity=" + verifyCount.ToString() + "&" +
                "order_id=" + orderId + "&" +
                "related_jieSuan=" + jieSuanUID;
            ResponsedResult resultJson = Common.GetHttp(requestURL);
            return Common.ToJsonString(resultJson);
        }

        //权益计价接口
        public String equityValuation(String couponNo, String orderID, String orderCode, String money)
        {
            // Every plugin method here first checks the plugin instance. When it is absent, a
            // ComByParameter with the code "XX" and a message naming the required library is
            // returned as JSON instead of calling the plugin.
            I_SYH face = Plugin.ShangYunHui.Instance;
            if (Object.Equals(null, face))
            {
                return Common.ToJsonString(new ComByParameter<string,string>("XX", "缺少dll【ShyPayCore.dll】"));
            }

            List<I_PRODUCT> productList = Plugin.ShangYunHui.GetProductList(orderID);
            // money is parsed with decimal.Parse, so malformed text throws back to the caller. The
            // parsed value is then converted by parseFormattedFloatNum before being passed with
            // the order's product list.
            string returnMessage = face.EquityValuation(couponNo, orderID, Common.parseFormattedFloatNum(decimal.Parse(money)), productList);

            Log.WriteLog(E_LOG_SOURCE.PC, "中银惠权益计价，券号【" + couponNo + "】,订单【" + orderCode + "】,返回结果:\r\n" + returnMessage, "", "");
            return returnMessage;
        }

        //权益核销接口
        public String equityWriteOff(String couponNo, String orderID, String orderCode, String money, String quanYouHui)
        {
            // Adds the coupon discount quanYouHui to the order's payment lines under the WangDian
            // transaction type, then writes off the coupon with the plugin. The plugin's raw reply
            // is logged and returned.
            I_SYH face = Plugin.ShangYunHui.Instance;
            if (Object.Equals(null, face))
            {
                return Common.ToJsonString(new ComByParameter<string,string>("XX", "缺少dll【ShyPayCore.dll】"));
            }

            List<I_PAY_ORDER> payOrderList = Plugin.ShangYunHui.GetPayOrderList(orderID);
            // An enum's GetHashCode yields its underlying integer, padded to two digits; for
            // example, a value of 5 gives "05". This text is compared with each payment line's
            // trans.
            String payWay = TransType.WangDian.GetHashCode().ToString().PadLeft(2, '0');
            bool isAdd = false;
            foreach (I_PAY_ORDER payOrder in payOrderList)
            {
                if (!Object.Equals(payWay, payOrder.trans))
                {
                    continue;
                }
                // Every matching line is increased, not just the first. For example, an amount of
                // "10.00" plus a quanYouHui of "2.5" becomes decimalFormatter(12.5).
                payOrder.amount = Common.decimalFormatter(decimal.Parse(payOrder.amount) + decimal.Parse(quanYouHui));
                isAdd = true;
            }

            if (!isAdd)
            {
                // With no matching line, a new line is added carrying quanYouHui as received, with
                // the fixed channel, device and terminal values shown.
                payOrderList.Add(new PayOrder() { amount = quanYouHui, trans = payWay, channel = E_PAY_CHANNEL.ICBC.ToString(), equipment = E_DEVICE_TYPE.扫描枪.ToString(), tmlType = "PC" });
            }
            string returnMessage = face.EquityWriteOff(couponNo, orderID, Common.parseFormattedFloatNum(decimal.Parse(money)), Plugin.ShangYunHui.GetProductList(orderID), payOrderList, Plugin.ShangYunHui.GetCashierInfo());

            Log.WriteLog(E_LOG_SOURCE.PC, "中银惠权益核销，券号【" + couponNo + "】,订单【" + orderCode + "】,返回结果:\r\n" + returnMessage, "", "");
            return returnMessage;
        }

        //权益计价取消接口
        public String equityValuationCancel(String couponNo, String orderID, String orderCode)
        {
            // Cancels a coupon valuation by coupon number and order. No amount or payment lines
            // are involved; orderCode is used only in the log.
            I_SYH face = Plugin.ShangYunHui.Instance;
            if (Object.Equals(null, face))
            {
                return Common.ToJsonString(new ComByParameter<string,string>("XX", "缺少dll【ShyPayCore.dll】"));
            }
            string returnMessage = face.EquityValuationCancel(couponNo, orderID);
            Log.WriteLog(E_LOG_SOURCE.PC, "中银惠权益计价取消，券号【" + couponNo + "】,订单【" + orderCode + "】,返回结果:\r\n" + returnMessage, "", "");
            return returnMessage;
        }

        //扫码消费接口
        public String scanCodeConsume(String orderID, String orderCode, String payCode, String money)
        {
            // Charges a scanned payment code through the plugin. The amount is merged into the
            // payment line for the detected wallet type, or added as a new line, before the
            // product list, payment lines and cashier info are sent.
            I_SYH face = Plugin.ShangYunHui.Instance;
            if (Object.Equals(null, face))
            {
                return Common.ToJsonString(new ComByParameter<string,string>("XX", "缺少dll【ShyPayCore.dll】"));
            }

            bool isWeiXinPayCode = Common.IsWeiXinPayCode(payCode);
            bool isZhiFuBaoPayCode = Common.IsZhiFuBaoPayCode(payCode);
            List<I_PAY_ORDER> payOrderList = Plugin.ShangYunHui.GetPayOrderList(orderID);

            String payWay = TransType.WeiXin.GetHashCode().ToString().PadLeft(2, '0');
            // The type starts as WeiXin and switches only when the code is recognised as ZhiFuBao,
            // so any code matching neither test is sent as WeiXin.
            if (isZhiFuBaoPayCode) payWay = TransType.ZhiFuBao.GetHashCode().ToString().PadLeft(2, '0');

            bool isAdd = false;
            foreach (I_PAY_ORDER payOrder in payOrderList)
            {
                if (!Object.Equals(payWay, payOrder.trans))
                {
                    continue;
                }
                // Each existing line with the same type has money added to it, so a second charge
                // of the same type on the order accumulates into one line.
                payOrder.amount = Common.decimalFormatter(decimal.Parse(payOrder.amount) + decimal.Parse(money));
                isAdd = true;
            }

            if (!isAdd)
            {
                payOrderList.Add(new PayOrder() { amount = money, trans = payWay, channel = E_PAY_CHANNEL.ICBC.ToString(), equipment = E_DEVICE_TYPE.扫描枪.ToString(), tmlType = "PC" });
            }

            string returnMessage = face.ScanCodeConsume(payCode, Common.parseFormattedFloatNum(decimal.Parse(money)), orderID, Plugin.ShangYunHui.GetProductList(orderID), payOrderList, Plugin.ShangYunHui.GetCashierInfo());

            Log.WriteLog(E_LOG_SOURCE.PC, "中银惠扫码消费，支付号【" + payCode + "】,订单【" + orderCode + "】,金额【" + money + "】,返回结果:\r\n" + returnMessage, "", "");
            return returnMessage;
        }

        //扫码撤销接口
        public String scanCodeCancel(String money, String orderCode, String payCode, String payChannel)
        {
            // Cancels a scan payment using only the amount, payment code and channel; orderCode is
            // used only in the log.
            I_SYH face = Plugin.ShangYunHui.Instance;
            if (Object.Equals(null, face))
            {
                return Common.ToJsonString(new ComByParameter<string,string>("XX", "缺少dll【ShyPayCore.dll】"));
            }

            string returnMessage = face.ScanCodeCancel(Common.parseFormattedFloatNum(decimal.Parse(money)), payCode, payChannel);

            Log.WriteLog(E_LOG_SOURCE.PC, "中银惠扫码撤销，订单【" + orderCode + "】,支付号【" + payCode + "】,渠道【" + payChannel + "】,金额【" + money + "】,返回结果:\r\n" + returnMessage, "", "");
            return returnMessage;
        }

        //扫码退货接口
        public String scanCodeReturn(String money, String orderCode, String payCode, String payChannel, String oldDate)
        {
            // Like scanCodeCancel, but oldDate is also passed, for the plugin to locate the
            // original transaction.
            I_SYH face = Plugin.ShangYunHui.Instance;
            if (Object.Equals(null, face))
            {
                return Common.ToJsonString(new ComByParameter<string,string>("XX", "缺少dll【ShyPayCore.dll】"));
            }
            string returnMessage = face.ScanCodeReturn(Common.parseFormattedFloatNum(decimal.Parse(money)), payCode, payChannel, oldDate);

            Log.WriteLog(E_LOG_SOURCE.PC, "中银惠扫码退货，订单【" + orderCode + "】,支付号【" + payCode + "】,渠道【" + payChannel + "】,金额【" + money + "】,返回结果:\r\n" + returnMessage, "", "");
            return returnMessage;
        }

        //银行卡消费接口
        public String bankCardConsume(String orderID, String orderCode, String money)
        {
            // Bank-card charge: money is merged into the YinHangKa payment line, or a new line is
            // added, exactly as in scanCodeConsume, before the plugin is called.
            I_SYH face = Plugin.ShangYunHui.Instance;
            if (Object.Equals(null, face))
            {
                return Common.ToJsonString(new ComByParameter<string,string>("XX", "缺少dll【ShyPayCore.dll】"));
            }

            List<I_PAY_ORDER> payOrderList = Plugin.ShangYunHui.GetPayOrderList(orderID);
            String payWay = TransType.YinHangKa.GetHashCode().ToString().PadLeft(2, '0');
            bool isAdd = false;
            foreach (I_PAY_ORDER payOrder in payOrderList)
            {
                if (!Object.Equals(payWay, payOrder.trans))
                {
                    continue;
                }
                payOrder.amount = Common.decimalFormatter(decimal.Parse(payOrder.amount) + decimal.Parse(money));
                isAdd = true;
            }

            if (!isAdd)
            {
                payOrderList.Add(new PayOrder() { amount = money, trans = payWay, channel = E_PAY_CHANNEL.ICBC.ToString(), equipment = E_DEVICE_TYPE.扫描枪.ToString(), tmlType = "PC" });
            }

            string returnMessage = face.BankCardConsume(Common.parseFormattedFloatNum(decimal.Parse(money)), orderID, Plugin.ShangYunHui.GetProductList(orderID), payOrderList, Plugin.ShangYunHui.GetCashierInfo());

            Log.WriteLog(E_LOG_SOURCE.PC, "中银惠银行卡消费，订单【" + orderCode + "】,金额【" + money + "】,返回结果:\r\n" + returnMessage, "", "");
            return returnMessage;
        }

        //银行卡消费撤销接口
        public String bankCardCancel(String orderCode, String oldDate, String oldRefNo, String oldTrace, String oldAuthNo)
        {
            // Cancels a card payment by the original transaction's date, reference, trace and
            // authorisation numbers; orderCode is used only in the log.
            I_SYH face = Plugin.ShangYunHui.Instance;
            if (Object.Equals(null, face))
            {
                return Common.ToJsonString(new ComByParameter<string,string>("XX", "缺少dll【ShyPayCore.dll】"));
            }

            string returnMessage = Plugin.ShangYunHui.Instance.BankCardCancel(oldDate, oldRefNo, oldTrace, oldAuthNo);

            Log.WriteLog(E_LOG_SOURCE.PC, "中银惠银行卡消费撤销，订单【" + orderCode + "】,参数【" + oldDate + " " + oldRefNo + " " + oldTrace + " " + oldAuthNo + "】,返回结果:\r\n" + returnMessage, "", "");
            return returnMessage;
        }

        /// <summary>
        /// 启动计时计费服务
        /// </summary>
        public void startTimeFee(String orderID)
        {
            // The fee timer is keyed by both the current user ID and the order ID; getTimeFee must
            // be called with the same pair to read it.
            String userId = Common.getCurrentUserID();
            TimeFee.Start(userId, orderID);
        }

        /// <summary>
        /// 获取默认计价器的计费信息
        /// </summary>
        public String getTimeFee(String orderID)
        {
            // Reads the fee recorded under the current user and this order, as started by
            // startTimeFee.
            String userId = Common.getCurrentUserID();
            return TimeFee.GetFee(userId, orderID);
        }

        /// <summary>       
        /// 发送短信
        /// </summary>
        /// <param name="phoneListStr">phoneListStr</param>
        /// <param name="content">content</param>
        public void sendSms(String phoneListStr, String content)
        {
            // Sends on a pool thread; nothing about success or failure is returned to the page.
            System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(delegate(object o)
            {
                SmsManager.SendMessage(phoneListStr, content);
            }
            ));
        }
        /// <summary>
        /// Captured when the instance is constructed, which is when the static Instance is created,
        /// so later directory changes do not affect it.
        /// </summary>
        private String basePath = System.IO.Directory.GetCurrentDirectory();
        /// <summary>
        /// Holds one HTTP request: URL, optional body, optional extra data, the page callback name
        /// and the tab to call it in. Each handle method runs its request synchronously on the
        /// calling thread. When a callback is named it passes the serialised result; otherwise the
        /// request is only sent.
        /// </summary>
        private class paramForThread
        {
            private String _extraData;

            public String url { get; set; }
            public String callbackFunc { get; set; }
            public String postData { get; set; }
            /// <summary>
            /// Reads back an empty string for null or empty values, so the callbacks that quote it
            /// always send '' rather than a null.
            /// </summary>
            public String extraData
            {
                get
                {
                    if (String.IsNullOrEmpty(_extraData))
                        return "";
                    else
                        return _extraData;
                }
                set
                {
                    _extraData = value;
                }
            }
            /// <summary>
            /// Constructors that take no tab leave requests aimed at the 营业 tab.
            /// </summary>
            protected E_TAB_TYPE type = E_TAB_TYPE.营业;
            public paramForThread(String url, String callbackFunc)
            {
                this.url = url;
                this.callbackFunc = callbackFunc;
            }

            public paramForThread(String url, String callbackFunc, E_TAB_TYPE type)
            {
                this.url = url;
                this.callbackFunc = callbackFunc;
                this.type = type;
            }

            /// <summary>
            /// In this overload postData comes before callbackFunc, unlike the two-string overload
            /// where the second argument is the callback; swapping them sends the callback name as
            /// the body.
            /// </summary>
            public paramForThread(String url, String postData, String callbackFunc)
            {
                this.url = url;
                this.callbackFunc = callbackFunc;
                this.postData = postData;
            }

            public paramForThread(String url, String postData, String callbackFunc, E_TAB_TYPE type)
            {
                this.url = url;
                this.callbackFunc = callbackFunc;
                this.postData = postData;
                this.type = type;
            }

            /// <summary>
            /// The only constructor that sets extraData, which the WithChildCallBack handlers pass
            /// as a second callback argument.
            /// </summary>
            public paramForThread(String url, String postData, String extraData, String callbackFunc, E_TAB_TYPE type)
            {
                this.url = url;
                this.postData = postData;
                this.extraData = extraData;
                this.callbackFunc = callbackFunc;
                this.type = type;
            }

            /// <summary>
            /// Uses a GET; the response is serialised with Common.serialToJson and spliced into the
            /// call unquoted, so the callback receives an object.
            /// </summary>
            public void handleGetHttp()
            {
                if (!String.IsNullOrEmpty(callbackFunc))
                    JavaScriptInterop.Instance.LoadUrlSpecialType(type, "javascript:" + callbackFunc + "(" + Common.serialToJson(Common.GetHttp(url)) + ")");
                else
                    Common.GetHttp(url);
            }

            public void handlePostHttp()
            {
                if (!String.IsNullOrEmpty(callbackFunc))
                    JavaScriptInterop.Instance.LoadUrlSpecialType(type, "javascript:" + callbackFunc + "(" + Common.serialToJson(Common.PostHttp(url, postData)) + ")");
                else
                    Common.PostHttp(url, postData);
            }

            /// <summary>
            /// DELETE is sent with an empty body; postData is ignored.
            /// </summary>
            public void handleDeleteHttp()
            {
                if (!String.IsNullOrEmpty(callbackFunc))
                    JavaScriptInterop.Instance.LoadUrlSpecialType(type, "javascript:" + callbackFunc + "(" + Common.serialToJson(Common.DeleteHttp(url, "")) + ")");
                else
                    Common.DeleteHttp(url, "");

            }

            public void handlePutHttp()
            {
                if (!String.IsNullOrEmpty(callbackFunc))
                    JavaScriptInterop.Instance.LoadUrlSpecialType(type, "javascript:" + callbackFunc + "(" + Common.serialToJson(Common.PutHttp(url, postData)) + ")");
                else
                    Common.PutHttp(url, postData);
            }

            /// <summary>
            /// Like handleGetHttp, but the callback also receives extraData as a single-quoted
            /// string, so the page can tell which request the reply belongs to.
            /// </summary>
            public void handleGetHttpWithChildCallBack()
            {
                if (!String.IsNullOrEmpty(callbackFunc))
                {
                    ResponsedResult rr = Common.GetHttp(url);
                    JavaScriptInterop.Instance.LoadUrlSpecialType(type, "javascript:" + callbackFunc + "(" + Common.serialToJson(rr) + "," + JsonConvert.ToString(extraData, '\'') + ")");
                }
                else
                    Common.GetHttp(url);
            }

            public void handlePostHttpWithChildCallBack()
            {
                if (!String.IsNullOrEmpty(callbackFunc))
                {
                    ResponsedResult rr = Common.PostHttp(url, postData);
                    JavaScriptInterop.Instance.LoadUrlSpecialType(type, "javascript:" + callbackFunc + "(" + Common.serialToJson(rr) + "," + JsonConvert.ToString(extraData, '\'') + ")");
                }
                else
                    Common.PostHttp(url, postData);
            }

            /// <summary>
            /// Same as handlePostHttpWithChildCallBack, except the request goes through
            /// Common.PostHttp2.
            /// </summary>
            public void handlePostHttpWithChildCallBack2()
            {
                if (!String.IsNullOrEmpty(callbackFunc))
                {
                    ResponsedResult rr = Common.PostHttp2(url, postData);
                    JavaScriptInterop.Instance.LoadUrlSpecialType(type, "javascript:" + callbackFunc + "(" + Common.serialToJson(rr) + "," + JsonConvert.ToString(extraData, '\'') + ")");
                }
                else
                    Common.PostHttp2(url, postData);
            }

            public void handleDeleteHttpWithChildCallBack()
            {
                if (!String.IsNullOrEmpty(callbackFunc))
                {
                    ResponsedResult rr = Common.DeleteHttp(url, "");
                    JavaScriptInterop.Instance.LoadUrlSpecialType(type, "javascript:" + callbackFunc + "(" + Common.serialToJson(rr) + "," + JsonConvert.ToString(extraData, '\'') + ")");
                }
                else
                    Common.DeleteHttp(url, "");

            }

            public void handlePutHttpWithChildCallBack()
            {
                if (!String.IsNullOrEmpty(callbackFunc))
                {
                    ResponsedResult rr = Common.PutHttp(url, postData);
                    JavaScriptInterop.Instance.LoadUrlSpecialType(type, "javascript:" + callbackFunc + "(" + Common.serialToJson(rr) + "," + JsonConvert.ToString(extraData, '\'') + ")");
                }
                else
                    Common.PutHttp(url, postData);
            }
        }

        private partial class JFOperate
        {
            /// <summary>
            /// Per-order working state for JFOperate: settlement rows, dish rows, order info and
            /// the ID itself.
            /// </summary>
            private List<Dictionary<string, Object>> jieSuanList;
            private List<Dictionary<string, Object>> dishList;
            private Dictionary<string, Object> orderInfo;
            private string orderID;
            private bool isTuiCai = false;

            public JFOperate(string orderID)
            {
                build(orderID);
            }

            /// <summary>
            /// build runs before isTuiCai is assigned, so during build the flag is still false
            /// whichever constructor is used.
            /// </summary>
            public JFOperate(string orderID, bool isTuiCai)
            {
                build(orderID);
                this.isTuiCai = isTuiCai;
            }
        }

        /// <summary>
        /// Older verification call to SwiftValidate, with only the shop, serial number and count,
        /// and jsonp=1 added; the response is returned as JSON like verifyMtCoupon.
        /// </summary>
        public string verifyMtCouponOld(int vendorShopId, String serialNumber, float verifyCount)
        {
            String requestURL = Settings.ServerUrl + "/AjaxHandler.ashx?methodName=SwiftValidate" + "&vendorShopId=" + vendorShopId.ToString()
                    + "&serialNumber=" + serialNumber + "&verifyCount=" + verifyCount.ToString() + "&jsonp=1";
            ResponsedResult resultJson = Common.GetHttp(requestURL);
            return Common.ToJsonString(resultJson);
        }
    }
}
