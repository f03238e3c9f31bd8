/*
 * Exposes public methods that page script calls through the browser bridge, and forwards each call
 * to the printing, camera, order-sync, payment, configuration and logging helpers elsewhere in the
 * program. Slow work is queued on the thread pool, and dialogs are marshalled onto the main form's
 * thread with BeginInvoke, so these calls return without waiting. Results reach the page in three
 * ways: a JSON string returned by Common.ToJsonString; settings keys named Camera..., which are
 * reset before work starts and then set to a success or fail state; or a javascript: URL pushed
 * through LoadUrl, with its arguments escaped by ToJsStringLiteral. Several methods build SQL text
 * directly and double any single quotes in the values they embed.
 */
using System;
using System.Security.Permissions;
using System.Diagnostics;
using DotNetBrowser;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Data.SQLite;
using System.Threading;
using System.Data;
using System.Net;
using System.Drawing.Printing;
using System.Management;
using System.Web;
using System.Text;
using Microsoft.Win32;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using AlsaTec.API;
using AlsaTec.Print;
using AlsaTec.FaceCapture;

namespace AlsaTec
{
    /// <summary>
    /// JS ~ C# Interop
    /// </summary>
    public partial class JavaScriptInterop
    {
        #region 打印功能

        /// <summary>
        /// Each print entry point in this region creates a new FastReportCommon for the call and
        /// passes the page's arguments through unchanged. No state is kept between calls, and
        /// nothing is returned to the page.
        /// </summary>
        public void printTongZhiDanWithFastReport(string printerID, string zhuoTaiName, string canBieName, string danjuDesc)
        {
            FastReportCommon fr = new FastReportCommon();
            fr.TongZhiDanFastReport(printerID, zhuoTaiName, canBieName, danjuDesc);
        }

        public void banquetFastReport(string preorderID, string type)
        {
            FastReportCommon fr = new FastReportCommon();
            fr.BanquetFastReportPrint(preorderID, type);
        }

        public void huiYuanJiebanDanFastReport(string banciDataString, string sumInfoDataString, string type)
        {
            FastReportCommon fr = new FastReportCommon();
            fr.HuiYuanJieBanDanFastReport(banciDataString, sumInfoDataString, type);
        }

        public void kaiKaTongZhiDanFastReport(string orderInfoString, string type)
        {
            FastReportCommon fr = new FastReportCommon();
            fr.KaiKaTongZhiDanFastReport(orderInfoString, type);
        }

        #endregion

        #region 摄像头

        /// <summary>
        /// Opens the capture dialog for member registration. The work is posted with BeginInvoke
        /// because the bridge call does not arrive on the UI thread. The method returns as soon as
        /// the work is posted, so the outcome reaches the page only through the Camera settings
        /// keys, which FaceCaptureForm_CaptureSuccessEvent fills in.
        /// </summary>
        public void takePhoto()
        {
            (FormExt.Instance as Form).BeginInvoke(new MethodInvoker(delegate ()
            {
                FaceCaptureForm.CaptureSuccessDelegate successCallback = new FaceCaptureForm.CaptureSuccessDelegate(FaceCaptureForm_CaptureSuccessEvent);
                FaceCaptureForm captureFrom = new FaceCaptureForm(E_FACE_FUNCTION.会员登记, successCallback);
                // Clears every Camera key and sets CameraState to request_none before the dialog
                // opens. A reader polling these keys therefore cannot pick up the IDs or URL of an
                // earlier capture as if they were the current one.
                Settings.SetLocalSettings<string>("CameraMemberID", "");
                Settings.SetLocalSettings<string>("CameraPersonID", "");
                Settings.SetLocalSettings<string>("CameraUrl", "");
                Settings.SetLocalSettings<string>("CameraErrorMsg", "");
                Settings.SetLocalSettings<string>("CameraState", ((int)E_REQUEST_STATUS.request_none).ToString());
                Settings.SetLocalSettings<string>("CameraResult", "");
                // ShowDialog blocks this posted delegate until the dialog closes, and getWindow()
                // is passed as its owner.
                captureFrom.ShowDialog(FormExt.Instance.getWindow());
            }));
        }

        /// <summary>
        /// Queues the cloud registration on the thread pool so the page is not blocked by the
        /// network call. The page gets the outcome by reading CameraState and the other Camera
        /// keys, not from a return value.
        /// </summary>
        public void registerMemberForCamera(string name, string tel, int sex)
        {
            ThreadPool.QueueUserWorkItem(o => registerMemberForCameraNow(name, tel, sex));
        }

        private void registerMemberForCameraNow(string name, string tel, int sex)
        {
            // Resets the state first, so any value still in CameraState from an earlier request is
            // not taken as this request's result while it is running.
            Settings.SetLocalSettings<string>("CameraState", ((int)E_REQUEST_STATUS.request_none).ToString());
            // Builds the path from Directory.GetCurrentDirectory, not Application.StartupPath, so
            // the photo is looked for under the process's working directory. Unlike the modify
            // path, this method does not check File.Exists before reading the file.
            string saveFilePath = Directory.GetCurrentDirectory() + "\\image\\member\\" + "Capture.jpg";
            string result;
            string memberID;
            string personID;
            string pictureUrl;
            Person person = new Person(name, tel, sex);
            // On success, MemberCloud.Register supplies the new member and person IDs and the
            // picture URL through out parameters; on failure, result holds the message. In both
            // branches CameraState is written last, after the other keys.
            if (MemberCloud.Register(person, FaceCapture.FaceCapture.GetFileByte(saveFilePath), out result, out memberID, out personID, out pictureUrl))
            {
                Settings.SetLocalSettings<string>("CameraMemberID", memberID);
                Settings.SetLocalSettings<string>("CameraPersonID", personID);
                Settings.SetLocalSettings<string>("CameraUrl", pictureUrl);
                Settings.SetLocalSettings<string>("CameraErrorMsg", "");
                Settings.SetLocalSettings<string>("CameraState", ((int)E_REQUEST_STATUS.request_success).ToString());
            }
            else
            {
                Settings.SetLocalSettings<string>("CameraErrorMsg", result);
                Settings.SetLocalSettings<string>("CameraState", ((int)E_REQUEST_STATUS.request_fail).ToString());
            }
        }

        /// <summary>
        /// Same queuing pattern as registerMemberForCamera. The result is reported through the
        /// Camera keys written by modifyMemberForCameraNow.
        /// </summary>
        public void modifyMemberForCamera(string memberID, string personID, string name, string tel, int sex, bool isRephoto)
        {
            ThreadPool.QueueUserWorkItem(o => modifyMemberForCameraNow(memberID, personID, name, tel, sex, isRephoto));
        }

        /// <summary>
        /// Public, so it can also be called directly and run synchronously on the caller's thread.
        /// Writes the same Camera keys as registration and keeps the memberID and personID that
        /// were passed in.
        /// </summary>
        public void modifyMemberForCameraNow(string memberID, string personID, string name, string tel, int sex, bool isRephoto)
        {
            Settings.SetLocalSettings<string>("CameraState", ((int)E_REQUEST_STATUS.request_none).ToString());
            string result;
            string pictureUrl;
            byte[] imgByte = null;
            // imgByte stays null when isRephoto is false, and also when the capture file is
            // missing. In both cases the photo is left as it was rather than the call failing.
            if (isRephoto)
            {
                string saveFilePath = Directory.GetCurrentDirectory() + "\\image\\member\\" + "Capture.jpg";
                if (File.Exists(saveFilePath))
                    imgByte = FaceCapture.FaceCapture.GetFileByte(saveFilePath);
            }
            Log.WriteLog("name:" + name + "   tel:" + tel + "   sex:" + sex);
            Person person = new Person(name, tel, sex);
            //imgByte=null则不重新拍摄
            if (MemberCloud.Modify(person, imgByte, memberID, personID, out result, out pictureUrl))
            {
                Settings.SetLocalSettings<string>("CameraMemberID", memberID);
                Settings.SetLocalSettings<string>("CameraPersonID", personID);
                Settings.SetLocalSettings<string>("CameraUrl", pictureUrl);
                Settings.SetLocalSettings<string>("CameraErrorMsg", "");
                Settings.SetLocalSettings<string>("CameraState", ((int)E_REQUEST_STATUS.request_success).ToString());
            }
            else
            {
                Settings.SetLocalSettings<string>("CameraErrorMsg", result);
                Settings.SetLocalSettings<string>("CameraState", ((int)E_REQUEST_STATUS.request_fail).ToString());
            }
        }

        /// <summary>
        /// Opens the dialog in recognition mode. The Camera keys are not reset here, because the
        /// recognition branch of the callback does not use them.
        /// </summary>
        public void openCameraForRecognition()
        {
            (FormExt.Instance as Form).BeginInvoke(new MethodInvoker(delegate ()
            {
                FaceCaptureForm.CaptureSuccessDelegate successCallback = new FaceCaptureForm.CaptureSuccessDelegate(FaceCaptureForm_CaptureSuccessEvent);
                FaceCaptureForm captureFrom = new FaceCaptureForm(E_FACE_FUNCTION.会员识别, successCallback);
                captureFrom.ShowDialog(FormExt.Instance.getWindow());
            }));
        }

        /// <summary>
        /// Shared callback for both dialog modes. A recognition result is pushed straight into the
        /// page via SetCameraPersonID. Any other function stores the IDs and URL in the Camera keys
        /// and sets request_success.
        /// </summary>
        private void FaceCaptureForm_CaptureSuccessEvent(string memberID, string personUUID, string url, E_FACE_FUNCTION function)
        {
            if (function == E_FACE_FUNCTION.会员识别)
                LoadUrl("javascript:SetCameraPersonID(" + ToJsStringLiteral(personUUID) + ")");
            else
            {
                //用于给APP传值
                Settings.SetLocalSettings<string>("CameraMemberID", memberID);
                Settings.SetLocalSettings<string>("CameraPersonID", personUUID);
                // Appends "?" and a new GUID in "N" format (32 hex digits with no hyphens), so
                // each capture stores a different URL string even when the server URL is the same.
                Settings.SetLocalSettings<string>("CameraUrl", url + "?" + Guid.NewGuid().ToString("N"));
                Settings.SetLocalSettings<string>("CameraErrorMsg", "");
                Settings.SetLocalSettings<string>("CameraState", ((int)E_REQUEST_STATUS.request_success).ToString());
            }
        }

        #endregion

        #region 口碑P端营销

        /// <summary>
        /// 口碑拒单
        /// /// 来单待处理的订单支持拒单。
        /// </summary>
        /// <param name="orderID"></param>
        /// <returns></returns>
        public bool refuseKouBeiOrderForAfterPay(string orderID, string batchNo, string reason, string desc)
        {
            // Returns false without showing any message when no KouBeiToken local parameter is
            // set, so the page cannot tell this case apart from a refused request.
            if (string.IsNullOrEmpty(Common.getLocalParamsValue(E_KOUBEI_SETTING.KouBeiToken.ToString(), "")))
                return false;
            string message;
            // The manager reports failure text through message, which is shown to the user before
            // the result is returned.
            bool result = KouBeiAfterPayManager.Instance.RefuseOrder(orderID, batchNo, reason, desc, out message);
            if (!result)
                showErrorMsg(message);
            return result;
        }

        /// <summary>
        /// 同步P端发起后付款订单给口碑创建消费单  点菜宝订单JK0...
        /// </summary>
        /// <param name="orderID"></param>
        public void syncAfterPayOrderToKouBei(string orderID)
        {
            // Skips syncing unless a token is set and the IsKouBeiAfterPay system config is
            // something other than "0". The default "0" means a missing config also disables it.
            if (string.IsNullOrEmpty(Common.getLocalParamsValue(E_KOUBEI_SETTING.KouBeiToken.ToString(), ""))
                || object.Equals(Common.getSystemConfig("IsKouBeiAfterPay", "0"), "0"))
                return;
            // The order ID is added to the manager's sync list before StartSync runs, so this
            // order is included in the pass this call starts.
            ThreadPool.QueueUserWorkItem(o =>
            {
                KouBeiAfterPayManager.Instance.AddToSyncList(orderID);
                KouBeiAfterPayManager.Instance.StartSync();
            });
        }

        /// <summary>
        /// 售后取消订单
        /// </summary>
        /// <param name="orderID"></param>
        /// <param name="jieSuanID"></param>
        /// <param name="reason"></param>
        public void cancelAfterPayOrderForKouBei(string orderID, string jieSuanID, string reason)
        {
            // Needs only the token, not the IsKouBeiAfterPay flag. The cancel runs on a pool
            // thread, and its outcome reaches the page only through the LoadUrl callbacks below.
            if (string.IsNullOrEmpty(Common.getLocalParamsValue(E_KOUBEI_SETTING.KouBeiToken.ToString(), "")))
                return;
            ThreadPool.QueueUserWorkItem(o =>
            {
                string msg;
                if (KouBeiAfterPayManager.Instance.CancelOrder(orderID, reason, out msg))
                {
                    Dictionary<string, object> jieSuanDict = QianTai.getOrderJieSuan(jieSuanID);
                    // On success, calls setJieSuanForTuiKuan with the settlement ID, the trimmed
                    // Memo1 (or an empty string when it is blank), and the trimmed CWKMName.
                    // Nothing is pushed if no settlement row is found.
                    if (!object.Equals(null, jieSuanDict))
                        LoadUrl("javascript:setJieSuanForTuiKuan(" + ToJsStringLiteral(jieSuanID) + "," + ToJsStringLiteral(!string.IsNullOrWhiteSpace(jieSuanDict["Memo1"].ToString()) ? jieSuanDict["Memo1"].ToString().Trim() : "") + "," + ToJsStringLiteral(jieSuanDict["CWKMName"].ToString().Trim()) + ")");
                }
                else
                {
                    // On failure, the page still receives the settlement type name, the error
                    // message, the order ID and the first table's ZhuoTaiID. Each falls back to an
                    // empty string when its lookup finds nothing.
                    Dictionary<string, object> jieSuanDict = QianTai.getOrderJieSuan(jieSuanID);
                    string jieSuanXingShi = "";
                    if (!object.Equals(null, jieSuanDict))
                        jieSuanXingShi = jieSuanDict["CWKMName"].ToString().Trim();
                    string zhuoTaiID = "";
                    List<Dictionary<string, object>> list_zhuotai = QianTai.getOrderZhuoTaiList(orderID);
                    if (list_zhuotai.Count > 0)
                        zhuoTaiID = list_zhuotai[0]["ZhuoTaiID"].ToString();
                    LoadUrl("javascript:setErrorMessageForTuiKuan(" + ToJsStringLiteral(jieSuanXingShi) + "," + ToJsStringLiteral(msg) + "," + ToJsStringLiteral(orderID) + "," + ToJsStringLiteral(zhuoTaiID) + ")");
                }
            });
        }

        /// <summary>
        /// Makes any value into a single-quoted JavaScript string literal for the javascript: URLs
        /// passed to LoadUrl. JsonConvert.ToString escapes the apostrophe delimiter and control
        /// characters, and Convert.ToString turns null into an empty string, giving ''.
        /// </summary>
        private static string ToJsStringLiteral(object value)
        {
            return JsonConvert.ToString(Convert.ToString(value), '\'').Replace("%", "\\u0025");
        }

        /// <summary>
        /// 送单前置操作
        /// </summary>
        /// <param name="orderID"></param>
        /// <returns></returns>
        public string songDanPreOperation(string orderID)
        {
            // Starts from a success result and turns it into a failure only when the check below
            // finds pending work. Without the old-version mode, the result is always success.
            HandleResult result = new HandleResult(true, "", "");
            if (ZaiHuiUtil.IsUseZaiHuiOldVersion)
            {
                var zaiHuiOrderID = ZaiHuiUtil.GetRelatedZaiHuiOrderID(orderID);
                // Counts child records of the related order that are still in NONE status. A null
                // related ID becomes '', which matches no parent.
                int count = Convert.ToInt32(DataManager.Instance.executeScalar(string.Format("SELECT count() FROM ThirdChildOrderRecords WHERE ParentOrderID = '{0}' AND Status = {1}", (zaiHuiOrderID ?? "").Replace("'", "''"), (int)E_ZAIHUI_CHILDORDER_STATUS.NONE)));
                if (count > 0)
                {
                    result.ResultCode = (int)E_HANDLE_RESULT.失败;
                    result.Message = "您还有未接单的小程序订单,请先处理。";
                }
            }
            return Common.ToJsonString(result);
        }

        /// <summary>
        /// 送单后置操作，此业务主要处理口碑支付的订单，口碑支付的订单是在送单的时候才发起付款程序（比如支付宝输入面板等）
        /// </summary>
        /// <param name="orderID"></param>
        /// <returns></returns>
        public bool songDanPostOperation(string orderID, string batchNo)
        {
            // Delegates entirely to QianTai.songDanPostOperation and returns its boolean to the
            // page.
            return QianTai.songDanPostOperation(orderID, batchNo);
        }
        #endregion

        #region 日志相关方法

        /// <summary>
        /// Uploads one day's log file as a multipart/form-data POST. It returns a message if the
        /// file is missing or too large, a failure message if any exception occurs inside the inner
        /// try, and an empty string once the response has been read. An unparseable date makes
        /// Convert.ToDateTime throw before any of these checks, and that exception goes to the
        /// caller.
        /// </summary>
        public string uploadLog(string date)
        {
            // The file name is the date formatted as yyyyMMdd, so an input such as 2020-3-5 reads
            // log\20200305.txt under the startup path.
            string path = Application.StartupPath + "\\log\\" + (Convert.ToDateTime(date)).ToString("yyyyMMdd") + ".txt";
            if (!File.Exists(path))
            {
                return "文件不存在！";
            }
            string resultJson = string.Empty;
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            // The limit is 4 * 1024 * 1024 = 4,194,304 bytes; a file of exactly that size is still
            // allowed. The stream is closed here because the finally block below has not been
            // entered yet.
            if (fs.Length > 1024 * 1024 * 4)
            {
                fs.Close();
                return "文件不能超过4M！";
            }
            BinaryReader r = new BinaryReader(fs);
            try
            {
                try
                {
                    // The same yyyyMMdd date goes into the query string. The server sees the file
                    // under the store ID, not under the local date name.
                    string url = getServerUrl() + "/QianTaiLogUploadHandler.ashx?uploadDate=" + (Convert.ToDateTime(date)).ToString("yyyyMMdd") + "&type=pc";
                    string fileName = Common.getStoreID() + ".txt";
                    //时间戳
                    string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
                    byte[] boundarybytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
                    //请求头部信息
                    StringBuilder sb = new StringBuilder();
                    sb.Append("--");
                    sb.Append(boundary);
                    sb.Append("\r\n");
                    sb.Append("Content-Disposition: form-data; name=\"");
                    sb.Append("file");
                    sb.Append("\"; filename=\"");
                    sb.Append(fileName);
                    sb.Append("\"");
                    sb.Append("\r\n");
                    sb.Append("Content-Type: ");
                    sb.Append("application/octet-stream");
                    sb.Append("\r\n");
                    sb.Append("\r\n");
                    string strPostHeader = sb.ToString();
                    byte[] postHeaderBytes = System.Text.Encoding.UTF8.GetBytes(strPostHeader);
                    //根据uri创建HttpWebRequest对象
                    HttpWebRequest httpReq = (HttpWebRequest)HttpWebRequest.Create(new System.Uri(url));
                    httpReq.Method = "POST";
                    // With write buffering off, HttpWebRequest requires ContentLength to be set
                    // before GetRequestStream, and it must equal exactly the bytes written
                    // afterwards.
                    httpReq.AllowWriteStreamBuffering = false;
                    httpReq.ContentType = "multipart/form-data; boundary=" + boundary;
                    // The total is header bytes + file bytes + trailing boundary bytes, which are
                    // the three writes made below, in that order.
                    long length = fs.Length + postHeaderBytes.Length + boundarybytes.Length;
                    long fileLength = fs.Length;
                    httpReq.ContentLength = length;
                    int bufferLength = 4096;//每次上传4k
                    byte[] buffer = new byte[bufferLength];
                    long offset = 0;
                    DateTime startTime = DateTime.Now;
                    // The first chunk is read before the request stream is opened. The loop then
                    // writes each chunk and reads the next. A 10,000-byte file goes out as 4096,
                    // 4096 and 1808 bytes, and an empty file writes no body chunks.
                    int size = r.Read(buffer, 0, bufferLength);
                    Stream postStream = httpReq.GetRequestStream();
                    //发送请求头部消息
                    postStream.Write(postHeaderBytes, 0, postHeaderBytes.Length);
                    while (size > 0)
                    {
                        postStream.Write(buffer, 0, size);
                        offset += size;
                        TimeSpan span = DateTime.Now - startTime;
                        size = r.Read(buffer, 0, bufferLength);
                    }
                    //添加尾部的时间戳
                    postStream.Write(boundarybytes, 0, boundarybytes.Length);
                    postStream.Close();
                    //获取服务器端的响应
                    WebResponse webRespon = httpReq.GetResponse();
                    Stream s = webRespon.GetResponseStream();
                    StreamReader sr = new StreamReader(s);
                    //读取服务器端返回的消息
                    string sReturnString = sr.ReadLine();
                    s.Close();
                    sr.Close();
                }
                catch (Exception err)
                {
                    Log.WriteLog("JavaScriptInterop uploadLog 失败原因:" + err.ToString());
                    resultJson = "上传失败!";
                }
            }
            finally
            {
                fs.Close();
                r.Close();
            }
            // Stays empty when the upload path finished without an exception.
            return resultJson;
        }
        #endregion

        #region 下载excel

        /// <summary>
        /// Posted to the UI thread because it shows a SaveFileDialog. Cancelling the dialog does
        /// nothing. The whole download is held in memory before being written, and any error is
        /// only logged, so the page is never told of a failure.
        /// </summary>
        public void downloadExcel(string fileName, string url)
        {
            (FormExt.Instance as Form).BeginInvoke(new MethodInvoker(delegate ()
            {
                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.FileName = fileName;
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        WebClient client = new WebClient();
                        byte[] buffer = client.DownloadData(url);
                        FileStream fs = new FileStream(sfd.FileName, FileMode.Create);
                        fs.Write(buffer, 0, buffer.Length);
                        fs.Close();
                    }
                    catch (Exception err)
                    {
                        Log.WriteLog("downloadExcel 错误信息:" + err.ToString());
                    }
                }
            }));
        }
        #endregion

        #region 批量插入Entity

        public bool insertEntities(dynamic JsonDatas)
        {
            return DataManager.Instance.insertEntities(JsonDatas);
        }

        /// <summary>
        /// Takes a JSON array as text and deserializes it into object[]. A null or empty string
        /// skips parsing and passes null on to DataManager.insertEntities.
        /// </summary>
        public bool insertEntitiesAnother(string JsonDatas)
        {
            object[] objs = null;
            if (!string.IsNullOrEmpty(JsonDatas))
            {
                objs = JsonConvert.DeserializeObject<object[]>(JsonDatas);
            }
            return DataManager.Instance.insertEntities((object)objs);
        }
        #endregion

        #region 日月村读卡支付
        /// <summary>
        /// This and the following card, payment and coupon wrappers share one pattern: the helper's
        /// result is serialized with Common.ToJsonString, and any exception is logged and returned
        /// as an empty string, which the page must treat as failure.
        /// </summary>
        public string readCardForTalroLia(string qrcodeStr)
        {
            try
            {
                return Common.ToJsonString(TalroLia.ReadCard(qrcodeStr));
            }
            catch (Exception e)
            {
                Log.WriteLog("JavaScriptop readCardForTalroLia():\r\n" + e.ToString());
                return "";
            }
        }

        public string payForTalroLia(string userID, double money)
        {
            try
            {
                return Common.ToJsonString(TalroLia.CardByUse(userID, money));
            }
            catch (Exception e)
            {
                Log.WriteLog("JavaScriptop payForTalroLia():\r\n" + e.ToString());
                return "";
            }
        }
        #endregion

        #region 金桥码消费
        /// <summary>
        /// 金桥扫码后请求消费
        /// </summary>
        /// <param name="cardNo"></param>
        /// <param name="txnAmt"></param>
        /// <param name="orderID"></param>
        /// <returns></returns>
        public string jinQiaoConsume(string cardNo, double txnAmt, string orderID, string orderMoeny)
        {
            try
            {
                return Common.ToJsonString(JingQiao.CodeConsume(cardNo, txnAmt, orderID, orderMoeny));
            }
            catch (Exception e)
            {
                Log.WriteLog("JavaScriptop jinQiaoConsume():\r\n" + e.ToString());
                return "";
            }
        }

        /// <summary>
        /// Passes the original transaction sequence, time and amount through as strings, unchanged.
        /// </summary>
        public string jinQiaoRefund(string oriTxnSeq, string oriTxnTime, string refundAmt)
        {
            try
            {
                return Common.ToJsonString(JingQiao.Refund(oriTxnSeq, oriTxnTime, refundAmt));
            }
            catch (Exception e)
            {
                Log.WriteLog("JavaScriptop jinQiaoRefund():\r\n" + e.ToString());
                return "";
            }
        }
        #endregion

        #region 下载前台设定图片
        /// <summary>
        /// Blocks the calling thread until the download form is closed.
        /// </summary>
        public void downLoadKXPic()
        {
            FormDownloadKXPic form = new FormDownloadKXPic();
            form.ShowDialog();
        }

        public void restartKXProcess()
        {
            // Kills every process whose name matches the stored KX process name before starting a
            // new one.
            Process[] processes = Process.GetProcessesByName(Common.KXProcessName);
            if (!object.Equals(null, processes))
            {
                foreach (Process process in processes)
                    process.Kill();
            }
            string message;
            // The new process's name is stored back into Common.KXProcessName, so the next restart
            // kills this instance. If the start fails, the old name is kept.
            Process p = Common.RunProcess(Application.StartupPath + "\\KX\\FastExt.exe", null, out message);
            if (p != null)
                Common.KXProcessName = p.ProcessName;
        }
        #endregion

        #region 计算服务费
        /// <summary>
        /// On failure, the reason is both shown to the user and logged before false is returned.
        /// </summary>
        public bool autoAddServiceFee(string orderID)
        {
            string message;
            if (QianTai.AutoAddServiceFee(orderID, out message))
                return true;
            else
            {
                showErrorMsg("计算服务费失败，原因：\r\n" + message);
                Log.WriteLog("JavaScriptInterop AutoAddServiceFee():" + message);
                return false;
            }
        }
        #endregion

        #region 工具类
        /// <summary>
        /// 获取当前库内数据库名
        /// </summary>
        /// <param name="strConn"></param>
        /// <returns></returns>
        public string getAllDB(string strConn)
        {
            // Passes the page's connection string straight to DataManager.GetAllDB and returns its
            // result as JSON.
            return Common.ToJsonString(DataManager.GetAllDB(strConn));
        }
        #endregion

        #region 次卡、票券相关
        /// <summary>
        /// useTimeCard below follows the same shape and writes the same log label on failure.
        /// </summary>
        public string getTimeCardIdea(string content)
        {
            try
            {
                return Common.ToJsonString(TimeCard.GetTimeCard(content));
            }
            catch (Exception e)
            {
                Log.WriteLog("JavaScriptop GetTimeCard():\r\n" + e.ToString());
                return "";
            }
        }

        public string useTimeCard(string content)
        {
            try
            {
                return Common.ToJsonString(UseTimeCard.TimeCardByUsed(content));
            }
            catch (Exception e)
            {
                Log.WriteLog("JavaScriptop GetTimeCard():\r\n" + e.ToString());
                return "";
            }
        }
        #endregion

        #region 参数设置

        /// <summary>
        /// Generates the base data and reports the outcome with a message box rather than a return
        /// value; the exception message is included on failure.
        /// </summary>
        public void writeDataForXunPan()
        {
            try
            {
                AlsaTec.DianCaiBao.XPGenerator g = new AlsaTec.DianCaiBao.XPGenerator();
                g.GenerateBaseData();
                showMessageBox("讯盘数据下发成功", "提示");
            }
            catch (Exception e)
            {
                showErrorMsg("讯盘数据下发失败，原因：" + e.Message);
            }
        }

        public bool setSystemConfig(string name, string value)
        {
            //先update，如果没有更新条数则新增
            string sql = "UPDATE BaseSystemConfig SET SystemConfigValue = '" + (value ?? "").Replace("'", "''") + "' WHERE SystemConfigName = '" + (name ?? "").Replace("'", "''") + "'";
            // The affected-row count picks the path: -1 is treated as failure, 1 or more updates
            // the in-memory parameter, and 0 falls through to an insert. Only the insert and
            // delete paths call Common.DataChanged.
            int result = DataManager.Instance.ExecuteNonQueryWithInfluenceNumber(sql);
            if (result == -1)
                return false;
            else if (result >= 1)
            {
                Settings.setSystemParam(name, value);
                return true;
            }
            else
            {
                // Placeholders {4} and {5} are used twice, so the add and update user and time
                // receive the same values. SystemConfigTypeName is fixed for every row inserted
                // here.
                sql = "INSERT INTO BaseSystemConfig(SystemConfigID,StoreID,SystemConfigName,SystemConfigAlias,SystemConfigValue,AddUser,AddTime,UpdateUser,UpdateTime,Memo,SystemConfigTypeName)  VALUES('{0}',{1},'{2}','','{3}','{4}','{5}','{4}','{5}','','前台营业')";
                // The row ID is the current time as HHmmssfff, so 14:03:07.250 gives 140307250.
                // The add and update times use the yyyy-MM-ddTHH:mm:ss format.
                sql = string.Format(sql, DateTime.Now.ToString("HHmmssfff"), Common.getStoreID(), (name ?? "").Replace("'", "''"), (value ?? "").Replace("'", "''"), Common.getCurrentUserID(), DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
                if (DataManager.Instance.ExecuteNonQuery(sql))
                {
                    Settings.setSystemParam(name, value);
                    Common.DataChanged();
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// The in-memory parameter is removed only after the DELETE succeeds, and the method
        /// returns what Settings.removeSystemParam reports.
        /// </summary>
        public bool removeSystemConfig(string name)
        {
            string sql = "DELETE FROM BaseSystemConfig WHERE SystemConfigName = '" + (name ?? "").Replace("'", "''") + "'";
            if (DataManager.Instance.ExecuteNonQuery(sql))
            {
                Common.DataChanged();
                return Settings.removeSystemParam(name);
            }
            else
                return false;
        }

        #region 包房自定义按钮
        public string getCustomButton(string mode)
        {
            try
            {
                // A missing INI file returns an empty string without creating the file.
                if (!File.Exists(Directory.GetCurrentDirectory() + "\\custom_button.ini"))
                return "";
            IniFileHelper helper = new IniFileHelper(Directory.GetCurrentDirectory() + "\\custom_button.ini");
                StringBuilder builder = new StringBuilder(4096);
                // Reads the buttons key from the section named by mode into a buffer of 4096
                // characters, with an empty default. The result is trimmed.
                helper.GetIniString(mode, "buttons", "", builder, builder.Capacity);
                return builder.ToString().Trim();
            }
            catch (Exception ex)
            {
                Log.WriteLog("JavaScriptInterop GetCustomButton():" + ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Writes to the same file and key that getCustomButton reads. Unlike the getter, there is
        /// no existence check or exception handling here.
        /// </summary>
        public void setCustomButton(string mode, string buttonString)
        {
            string filePath = Directory.GetCurrentDirectory() + "\\custom_button.ini";
            IniFileHelper helper = new IniFileHelper(filePath);
            helper.WriteIniString(mode, "buttons", buttonString);
        }
        #endregion
        #endregion

        #region 单位档案
        public string getAllUnitWithSpell()
        {
            string sql = @"select UID,UnitName from SysUnit";
            DataTable dtUnit = DataManager.Instance.executeQueryReturnTable(sql, null);
            // Adds a PinYin column to the query result and fills it for each row from that row's
            // UnitName using Spell.Convert. The table is then serialized with DateTableToJson.
            dtUnit.Columns.Add("PinYin", typeof(string));
            for (short i = 0; i < dtUnit.Rows.Count; i++)
            {
                string UnitName = dtUnit.Rows[i]["UnitName"].ToString();
                dtUnit.Rows[i]["PinYin"] = Spell.Convert(UnitName);
            }
            return DateTableToJson(dtUnit);
        }
        #endregion

        #region 桌台纸质单

        /// <summary>
        /// 用户点击【制作桌台纸质单】按钮时，生成一个唯一标识
        /// </summary>
        /// <returns></returns>
        public string getZhiZuoZongDanSerialNum()
        {
            // The serial number comes entirely from PrintMethod.GenerateZhiZuoZongDanSerialNum.
            return PrintMethod.GenerateZhiZuoZongDanSerialNum();
        }
        #endregion

        /// <summary>
        /// 回到扫码送券界面后，立即发送一次券
        /// </summary>
        public void sendCouponImmediately()
        {
            // Queued so the page call returns before the coupon is sent.
            ThreadPool.QueueUserWorkItem(o => AsynchronousOP.getInstance.SendCouponImmediately());
        }

        #region 通用模块(安卓)

        public void showAndroidModule(int moduleType)
        {
        }

        /// <summary>
        /// Adds the request to the shared RequestQueue singleton and returns at once, with no
        /// result passed back.
        /// </summary>
        public void addRequestToQueue(string interfaceAddress, string interfaceType, string contentType, string paramString)
        {
            RequestQueue.GetInstance.AddRequestToQueue(interfaceAddress, interfaceType, contentType, paramString);
        }
        #endregion

        #region 打印可用单
        /// <param name="isZonePrinting">是否是分区打印</param>
        public void printKeYongDan(string orderZhuoTaiID, int printNum, bool isZonePrinting)
        {
            PrintMethod printMethod = new PrintMethod();
            printMethod.generateKeYongDan(orderZhuoTaiID, printNum, isZonePrinting, false);
            // printIt runs only after generateKeYongDan has built the document, so these two calls
            // must stay in this order. The fourth argument is fixed to false here.
            printMethod.printIt();
        }
        #endregion

        #region 计算服务费
        public decimal getCalServiceFee(string orderID)
        {
            return QianTai.GetCalServiceFee(orderID);
        }
        #endregion
        #region 华彩叫号（回调、HTTP接口）
        /// <summary>
        /// Looks up an enabled table by its quick code. The result JSON carries the table name as
        /// Data with ResultCode 0 when dishes were called, and otherwise only a Message.
        /// </summary>
        public string soundForHuaCaiCallNumber(string cardNo)
        {
            HandleResult result = new HandleResult();
            string sql = "Select UID,ZTName FROM BaseZhuoTai WHERE IsEnable = 1 AND ZTQuickCode = '" + (cardNo ?? "").Replace("'", "''") + "'";
            List<Dictionary<string, object>> zhuoTais = Common.ToDictionaryList(DataManager.Instance.executeQueryReturnTable(sql, null));
            if (zhuoTais.Count > 0)
            {
                // The cutoff is now minus one day, written in the same text format used elsewhere
                // for AddTime, so the count covers only dishes added in the last 24 hours.
                string earylyTime = DateTime.Now.AddDays(-1).ToString("yyyy-MM-ddTHH:mm:ss");
                string ztNameForSql = Convert.ToString(zhuoTais[0]["ZTName"]).Replace("'", "''");
                sql = "SELECT Count(UID) AS c FROM HisOrderZhuoTaiDish WHERE IsHuaCai = 0  AND AddTime > '" + earylyTime + "' AND HuaCaiNum = '" + ztNameForSql + "'";
                int count = Convert.ToInt32(DataManager.Instance.executeScalar(sql));
                if (count <= 0)
                {
                    result.Message = "未匹配到需要叫号的品项" + zhuoTais[0]["ZTName"];
                }
                else
                {
                    //播放语音
                    ThreadPool.QueueUserWorkItem(o => TTSManager.Instance.Play("请" + zhuoTais[0]["ZTName"] + "号顾客到前台取餐！", false, true, 2));
                    // The spoken announcement is queued first and the log entry written after it.
                    // The database update below then runs without waiting for playback to finish.
                    writeLog("已叫号【" + zhuoTais[0]["ZTName"] + "已准备好，请前来取餐！】,卡号" + cardNo);
                    // Sets IsHuaCai on every unflagged dish for this table name, so a repeated
                    // call for the same card finds nothing to announce.
                    sql = "Update HisOrderZhuoTaiDish SET IsHuaCai = 1 WHERE IsHuaCai = 0 AND HuaCaiNum = '" + ztNameForSql + "'";
                    DataManager.Instance.ExecuteNonQuery(sql);
                    result.ResultCode = 0;
                    result.Data = zhuoTais[0]["ZTName"];
                }
            }
            else
                result.Message = "未绑定台卡" + cardNo;

            return Common.ToJsonString(result);
        }
        #endregion

        #region 工具类
        /// <summary>
        /// 用户点击拨号菜单的URL
        /// </summary>
        public void openThirdBrowser(string url)
        {
            try
            {
                // Reads the default command registered under HKEY_CLASSES_ROOT for http URLs. A
                // missing key or value throws here and is only logged.
                RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(@"http\shell\open\command\");
                string command = regKey.GetValue("").ToString();
                // Drops the last eight characters of the registered command to get the program
                // path, then passes the URL as the argument.
                Process process = Process.Start(command.Substring(0, command.Length - 8), url);
                // Brings the new process's main window to the front; the handle may still be zero
                // if the window is not yet created.
                SetForegroundWindow(process.MainWindowHandle);
            }
            catch (Exception e)
            {
                Log.WriteLog("JavaScriptInterop openThirdBrowser():\r\n" + e.ToString());
            }
        }
        #endregion

        #region welcrm积分
        /// <summary>
        /// Each method in this region only forwards to the WelcrmManager singleton and serializes
        /// the result. Exceptions are not caught here.
        /// </summary>
        public string readWelcrmCard(string cno)
        {
            return Common.ToJsonString(WelcrmManager.Instance.ReadWelcrmCard(cno));
        }

        public string welcrmTradingPreview(string content)
        {
            return Common.ToJsonString(WelcrmManager.Instance.WelcrmTradingPreview(content));
        }

        public string welcrmTradingSubmit(string content)
        {
            return Common.ToJsonString(WelcrmManager.Instance.welcrmTradingSubmit(content));
        }

        public string welcrmTradingReverse(string orderId)
        {
            return Common.ToJsonString(WelcrmManager.Instance.welcrmTradingReverse(orderId));
        }

        public string welcrmDealCancel(string content)
        {
            Log.WriteLog("JavaScriptInterop welcrmDealCancel 进来");
            return Common.ToJsonString(WelcrmManager.Instance.welcrmDealCancel(content));
        }

        public string welcrmCreditChange(string orderId, string credit)
        {
            Log.WriteLog("JavaScriptInterop welcrmCreditChange 进来");
            return Common.ToJsonString(WelcrmManager.Instance.welcrmCreditChange(orderId, credit));
        }
        #endregion

        #region 再惠券相关
        /// <summary>
        /// 接单
        /// </summary>
        public bool acceptZaiHuiOrder(string recordID)
        {
            // The factory result is cast with as, so a missing handler or a handler of another
            // type returns false without showing any message.
            ZaiHuiOrderHandler zaiHuiHandler = ThirdOrderFactory.GetInstance(E_THIRD_DEVELOPER.再惠) as ZaiHuiOrderHandler;
            if (zaiHuiHandler != null)
            {
                string message;
                // The handler's message is shown only when it refuses. refuseZaiHuiOrder below
                // uses the same pattern.
                if (zaiHuiHandler.AcceptOrder(recordID, out message))
                    return true;
                else
                {
                    showErrorMsg(message);
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// 拒单
        /// </summary>
        public bool refuseZaiHuiOrder(string childOrderCode, string reason)
        {
            ZaiHuiOrderHandler zaiHuiHandler = ThirdOrderFactory.GetInstance(E_THIRD_DEVELOPER.再惠) as ZaiHuiOrderHandler;
            if (zaiHuiHandler != null)
            {
                string message;
                if (zaiHuiHandler.RefuseOrder(childOrderCode, reason, out message))
                    return true;
                else
                {
                    showErrorMsg(message);
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// 退款
        /// </summary>
        /// <returns></returns>
        public string refundZaiHuiOrder(string orderID, string jieSuanID, string zhuoTaiID)
        {
            string message = "";
            // Only the order ID is passed to the refund. The outcome is turned into a HandleResult
            // with empty Data and either the success code or the failure code plus the message.
            bool result = ZaiHuiUtil.RefundOrder(orderID, out message);

            HandleResult handleResult = new HandleResult();
            if (result)
            {
                handleResult.Message = "";
                handleResult.Data = "";
                handleResult.ResultCode = (int)E_HANDLE_RESULT.成功;
            }
            else
            {
                handleResult.Message = message;
                handleResult.Data = "";
                handleResult.ResultCode = (int)E_HANDLE_RESULT.失败;
            }
            return Common.ToJsonString(handleResult);
        }
        #endregion

        #region 汇智付
        /// <summary>
        /// The methods from here to the end forward to the ZaihuiManager singleton or to ZaiHuiUtil
        /// and return the JSON-serialized result. None of them catch exceptions.
        /// </summary>
        public string getZaiHuiMemberInfo(string phone)
        {
            return Common.ToJsonString(ZaihuiManager.Instance.GetZaiHuiMemberInfo(phone));
        }
        public string getZaiHuiMemberConfig(string phone)
        {
            return Common.ToJsonString(ZaihuiManager.Instance.GetZaiHuiMemberConfig(phone));
        }
        public string registerZaiHuiMember(string phone)
        {
            return Common.ToJsonString(ZaihuiManager.Instance.RegisterZaiHuiMember(phone));
        }

        public string createHuiPayOrder(string paramString)
        {
            return Common.ToJsonString(ZaihuiManager.Instance.CreateHuiPayOrder(paramString));
        }

        public string closeHuiPayOrder(string orderNumber)
        {
            return Common.ToJsonString(ZaihuiManager.Instance.CloseHuiPayOrder(orderNumber));
        }

        public string queryHuiPayOrder(string orderNumber)
        {
            return Common.ToJsonString(ZaihuiManager.Instance.QueryHuiPayStatus(orderNumber));
        }

        public string markHuiPayStatus(string orderNumber, string paramString)
        {
            return Common.ToJsonString(ZaihuiManager.Instance.MarkHuiPayStatus(orderNumber, paramString));
        }

        public string markHuiPayStatusWhenZero(string orderNumber)
        {
            return Common.ToJsonString(ZaihuiManager.Instance.MarkHuiPayStatusWhenZero(orderNumber));
        }

        public string queryZaiHuiOrderStatus(string orderNumber)
        {
            return Common.ToJsonString(ZaihuiManager.Instance.QueryZaiHuiOrderStatus(orderNumber));
        }

        #region 再惠回收库存单
        public string getRelatedZaiHuiOrder(string orderID)
        {
            return Common.ToJsonString(ZaiHuiUtil.GetRelatedZaiHuiOrder(orderID));
        }
        #endregion
        #region 自助台金额计算(接口)

        public string getFastFoodOrderAmounts(string orderID)
        {
            return Common.ToJsonString(ZaiHuiUtil.GetFastFoodOrderAmounts(orderID));
        }
      
        #endregion
        #region 汇智付+汇券+订单折扣+营销

        /// <summary>
        /// All four arguments go to ZaiHuiUtil.ValidityCoupon unchanged, including the membership
        /// parameters as a raw string.
        /// </summary>
        public string validityCoupon (string visitPaymentType, string visitUid, string orderID, string membershipParamString)
        {
            return Common.ToJsonString(ZaiHuiUtil.ValidityCoupon(visitPaymentType, visitUid, orderID, membershipParamString));
        }

        public string calcHuiPayResult(string payInputString, string orderID)
        {
            return Common.ToJsonString(ZaiHuiUtil.CalcHuiPayResult(payInputString, orderID));
        }
        #endregion

        #endregion
    }
}
