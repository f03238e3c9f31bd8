/*
 * Runs periodic background chores for a logged-in client. operate runs a fixed sequence: base-data
 * reload, clock check, login heartbeat, coupon sending, KouBei upload, delivery reminders, notice
 * check, customer-display pictures and ZaiHui sell-out upload. Each chore keeps its own last-run
 * timestamp field and returns early until its interval has passed, so operate can be called often
 * while each chore runs only at its own rate. DateTime fields start at DateTime.MinValue, so every
 * timed chore runs on its first call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using AlsaTec.API;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace AlsaTec
{
    public class AsynchronousOP : IAsynchronousOP
    {
        /// <summary>
        /// Created on the first read of getInstance and shared afterwards.
        /// </summary>
        protected static AsynchronousOP instance;
        public static AsynchronousOP getInstance
        {
            get
            {
                if (instance == null)
                    instance = new AsynchronousOP();
                return instance;
            }
        }

        /// <summary>
        /// Guards operate so that only one pass runs at a time.
        /// </summary>
        private bool isOperating = false;

        public void operate()
        {
            // The test and the set happen under one lock, so two concurrent calls cannot both pass
            // the check.
            lock (lockObj)
            {
                if (isOperating)
                    return;
                isOperating = true;
            }
            // With no user logged in nothing is done, and the flag is released for the next call.
            if (!Common.IsLogin())
            {
                isOperating = false;
                return;
            }

            #region 周期更新基础数据
            if (DataManager.usingSqlServer)
            {
                // Reloads base data when the stored finish time is later than the one held in
                // memory, then keeps the stored value plus one second. If the stored value is
                // 10:00:00, memory becomes 10:00:01 and no reload happens until the stored value
                // moves past that.
                DateTime tmpUpdateDataFinishTime = DateTime.Parse(Common.getLocalParamsValue("UpdateDataFinishTime", "2001-01-01 00:00:00").ToString());
                if (Object.Equals(null, Common.UpdateDataFinishTime) || (Common.UpdateDataFinishTime.CompareTo(tmpUpdateDataFinishTime) < 0))
                {
                    UpdateBaseData.InitSystemData();
                    Common.UpdateDataFinishTime = tmpUpdateDataFinishTime.AddSeconds(1);
                }
            }
            #endregion

            //校准时间
            if (!CheckTime())
                return;

            //更新登录信息
            UpdateLoginInfo();

            //给会员发优惠券
            SendCoupon();

            //口碑菜品数据上传
            KouBeiDataUpLoad();

            //微信外卖提醒
            RemindWaiMai();

            //检查通知
            CheckNotice(false);

            //检查客显图片
            DownloadKXPic();

            //上传在汇菜品沽清设置
            UploadZaiHuiGuQing();
            
            isOperating = false;
        }

        /// <summary>
        /// Returns false only when the clock is still more than 12 hours from server time after an
        /// attempt to set it. A disabled setting or an exception leaves the result true.
        /// </summary>
        public bool CheckTime()
        {
            bool result = true;
            try
            {
                if (Object.Equals(Common.getLocalSettings("IsAutoAjudgeTime", "1"), "0"))
                    return result;
                DateTime serverTime;
                // If ServerTime is missing or cannot be parsed, it is treated as two days ago,
                // which always passes the 23-hour check below and forces a server query.
                if (!DateTime.TryParse(Common.getLocalSettings("ServerTime", DateTime.Now.AddDays(-2).ToString("yyyy-MM-ddTHH:mm:ss")), out serverTime))
                    serverTime = DateTime.Now.AddDays(-2);
                if (Math.Abs(serverTime.Subtract(DateTime.Now).TotalHours) > 23)
                {
                    // The system clock is changed only when the server answers and differs by more
                    // than 2 hours. A 1-hour drift is left alone.
                    if (Common.GetServerTime(out serverTime) && Math.Abs(serverTime.Subtract(DateTime.Now).TotalHours) > 2)
                    {
                        SystemTimeManage.setSystemTime(serverTime);

                        // Checked against the clock after the set call. A gap still over 12 hours
                        // means the change did not take, so the user is warned on the UI thread
                        // through BeginInvoke, and pressing OK closes the window.
                        if (Math.Abs(serverTime.Subtract(DateTime.Now).TotalHours) > 12)
                        {
                            result = false;

                            FormExt.Instance.BeginInvoke(new MethodInvoker(delegate
                            {
                                if (MessageBox.Show("本地时间与服务器时间误差过大，因为无法自动校准时间，请检查并手动调整本地计算机时间。\r\n服务器时间：" + serverTime.ToString("yyyy-MM-dd HH:mm:ss"), "提示", MessageBoxButtons.OK,MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.OK)
                                    FormExt.Instance.CloseWindow();
                            }));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("AsynchronousOP CheckTime():" + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Writes the current user's UpdateTime into LoginInfo at most once a minute, and only when
        /// IfLoginControl is not "0".
        /// </summary>
        public void UpdateLoginInfo()
        {
            try
            {
                if (!Object.Equals(null, comparedLoginTime) && DateTime.Now.CompareTo(comparedLoginTime.AddMinutes(1)) < 0)
                    return;

                if (Common.getSystemConfig("IfLoginControl", "0").Equals("0"))
                    return;
                Dictionary<string, object> currntUser = Common.getCurrentUser();

                if (Object.Equals(null, currntUser))
                    return;

                string UserID = currntUser["UserID"].ToString();
                if (string.IsNullOrEmpty(UserID))
                    return;

                // Single quotes in the user id are doubled so the value stays inside the SQL
                // string literal.
                string sql = "UPDATE LoginInfo SET UpdateTime = '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' WHERE UserID = '" + UserID.Replace("'", "''") + "'";
                // The timestamp is recorded only on success, so a failed update is tried again on
                // the next pass.
                if( DataManager.Instance.ExecuteNonQuery(sql))
                    comparedLoginTime = DateTime.Now;
            }
            catch (Exception ex)
            {
                Log.WriteLog("AsynchronousOP UpdateLoginInfo():" + ex.ToString());
            }
        }
        private DateTime comparedLoginTime;

        private bool isSendingCoupon = false;
        /// <summary>
        /// Limits automatic sending to once every 10 minutes. SendCouponImmediately skips this
        /// gate.
        /// </summary>
        private void SendCoupon()
        {
            if (!Object.Equals(null, comparedCouponTime) && DateTime.Now.CompareTo(comparedCouponTime.AddMinutes(10)) < 0)
                return;
            SendCouponImmediately();
        }

        /// <summary>
        /// 用用户手动操作立即发送优惠券
        /// </summary>
        public void SendCouponImmediately()
        {
            // Test-and-set under its own lock, so manual and periodic sends do not overlap.
            lock (lockCouponObj)
            {
                if (isSendingCoupon)
                    return;
                isSendingCoupon = true;
            }
            try
            {
                // Set before the work starts, so a failed attempt still waits the full 10 minutes
                // before the periodic path tries again.
                comparedCouponTime = DateTime.Now;
                List<string> sqls = new List<string>();

                //删除30天之前的优惠券
                sqls.Add("DELETE FROM ActivityQuanList WHERE Status = 2 AND AddTime < '" + DateTime.Now.AddDays(-30).ToString("yyyy-MM-ddTHH:mm:ss") + "'");
                //改变状态
                if (!DataManager.usingSqlServer)
                {
                    // Coupon rows go from Status 0 (queued) to 1 (being sent) to 2 (sent). Up to
                    // 100 of the oldest queued rows move to 1 per pass. The two branches differ
                    // only in row-limit syntax: LIMIT here, TOP in the SQL Server branch. Sent
                    // rows older than 30 days are deleted first.
                    sqls.Add("update ActivityQuanList SET Status = 1,UpdateTime='" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' WHERE UID IN (SELECT UID FROM ActivityQuanList WHERE Status = 0 ORDER BY  AddTime LIMIT 0,100)");
                }
                else
                {
                    sqls.Add("update ActivityQuanList SET Status = 1,UpdateTime='" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' WHERE UID IN (SELECT TOP 100 UID FROM ActivityQuanList WHERE Status = 0 ORDER BY  AddTime)");
                }
                if (DataManager.Instance.executeBatch(sqls.ToArray()))
                {
                    // Selects every Status 1 row, not just those marked in this pass, so rows left
                    // at 1 by an earlier failed post are sent again.
                    string sql = "SELECT  UID, GroupID, StoreID, OrderID, ActivityID, ActivityName, MemberID, QuanID, Num, StartTime, EndTime FROM ActivityQuanList WHERE Status = 1 order by MemberID,OrderID";
                    string quanString = DataManager.Instance.executeQuery(sql, null);
                    // An empty result or an empty JSON array means there is nothing to post. The
                    // finally block still clears the flag on this return.
                    if (string.IsNullOrEmpty(quanString) || quanString.Equals("[]"))
                        return;
                    ResponsedResult responsedResult = Common.PostHttp(Settings.WeiXinUrl + "/AjaxHandler.ashx?MethodName=CouponForQianTai", quanString, true);
                    if (responsedResult.result)
                    {
                        // After a successful post every Status 1 row becomes 2. On failure they
                        // stay at 1 for the next pass.
                        sql = "update ActivityQuanList SET Status = 2,UpdateTime='" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' WHERE Status = 1";
                        DataManager.Instance.ExecuteNonQuery(sql);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("AsynchronousOP SendCouponImmediately():" + ex.ToString());
            }
            finally
            {
                isSendingCoupon = false;
            }
        }

        private DateTime comparedCouponTime;


        private static object lockObj = new object();
        private static object lockCouponObj = new object();

        private DateTime comparedKouBeiUploadTime;
        private void KouBeiDataUpLoad()
        {

            // Runs only when the useKouBei app setting is present and not "0".
            string useKouBei = System.Configuration.ConfigurationManager.AppSettings["useKouBei"];
            if (string.IsNullOrEmpty(useKouBei))
                return;

            if ("0".Equals(useKouBei))
                return;
            // Interval in minutes from KouBeiUpLoadTime. It defaults to 1, falls back to 1 with a
            // log entry if the value cannot be parsed, and is raised to 1 if lower. A setting of
            // "0.5" gives 1 and "5" gives 5.
            double fMin = 1L;
            string KouBeiUpLoadTimeStr = System.Configuration.ConfigurationManager.AppSettings["KouBeiUpLoadTime"];
            try
            {
                if (!string.IsNullOrEmpty(KouBeiUpLoadTimeStr))
                {
                    fMin = Convert.ToDouble(KouBeiUpLoadTimeStr);
                }
            }
            catch (Exception ex)
            {
                fMin = 1L;
                Log.WriteLog("KouBeiDataUpLoad KouBeiUpLoadTimeStr=" + KouBeiUpLoadTimeStr + "错误原因:" + ex.ToString());
            }
            if (fMin < 1L)
                fMin = 1L;

            if (!Object.Equals(null, comparedKouBeiUploadTime) && DateTime.Now.CompareTo(comparedKouBeiUploadTime.AddMinutes(fMin)) < 0)
                return;

            try
            {
                // Stamped before the upload, so a failing upload is not retried until the interval
                // has passed.
                comparedKouBeiUploadTime = DateTime.Now;

                KoubeiTool oKoubeiTool = new KoubeiTool();
                oKoubeiTool.KouBeiDataUpLoad();

            }
            catch (Exception ex)
            {
                Log.WriteLog("AsynchronousOP KouBeiDataUpLoad()", ex.ToString());
            }
        }

        private DateTime comparedWXWaiMaiTime;
        /// <summary>
        /// Once a minute, when IsRemindWeiXinWaiMaiSendTime is enabled, plays a reminder sound if
        /// any undelivered delivery order is due within the next 5 minutes. An order with HasSend 0
        /// and ArriveTime 3 minutes ahead triggers it; one 6 minutes ahead does not.
        /// </summary>
        private void RemindWaiMai()
        {
            if (Object.Equals(Common.getSystemConfig("IsRemindWeiXinWaiMaiSendTime", "0"), "0"))
                return;
            if (!Object.Equals(null, comparedWXWaiMaiTime) && DateTime.Now.CompareTo(comparedWXWaiMaiTime.AddMinutes(1)) < 0)
                return;
            try
            {
                comparedWXWaiMaiTime = DateTime.Now;
                string sql = "SELECT count(*) as c FROM OrderWaiMaiAddress WHERE HasSend = 0 AND ArriveTime > '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' AND  ArriveTime <= '" + DateTime.Now.AddMinutes(5).ToString("yyyy-MM-ddTHH:mm:ss") + "'";
                object obj = DataManager.Instance.executeScalar(sql);

                // The history table is checked only when the current table has none, so a single
                // positive count from either table is enough.
                if (!Object.Equals(null, obj) && int.Parse(obj.ToString()) == 0)
                {
                    sql = "SELECT count(*) as c FROM HisOrderWaiMaiAddress WHERE HasSend = 0 AND ArriveTime > '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' AND  ArriveTime <= '" + DateTime.Now.AddMinutes(5).ToString("yyyy-MM-ddTHH:mm:ss") + "'";
                    obj = DataManager.Instance.executeScalar(sql);
                }


                if (!Object.Equals(null, obj) && int.Parse(obj.ToString()) > 0)
                    SoundManager.GetSoundPlayer().Sound(E_ORDER_SOUND.微信外卖送达时间提醒);
            }
            catch (Exception ex)
            {
                Log.WriteLog("AsynchronousOP RemindWaiMai(): " + ex.ToString());
            }
        }
        private void UploadZaiHuiGuQing()
        {
            // Only applies when ZaiHuiUtil.IsUseZaiHuiOldVersion is set.
            if (!ZaiHuiUtil.IsUseZaiHuiOldVersion)
                return;
            try
            {
                bool needUpload = false;
                lock (ZaiHuiUtil.lockObj)
                {
                    // Read under ZaiHuiUtil.lockObj. The far-future default means a missing value
                    // never triggers an upload.
                    DateTime latestGuQingTime = Convert.ToDateTime(Common.getLocalParamsValue("ZaiHuiLatestGuQingTime", "2210-01-01T00:00:00"));
                    needUpload = DateTime.Now.CompareTo(latestGuQingTime) > 0;
                }
                // Once the current time passes the stored time, ZaiHuiUtil is told the sell-out
                // data changed so it uploads it.
                if (needUpload)
                    ZaiHuiUtil.SetGuQingChanged("", true);
            }
            catch (Exception ex)
            {
                Log.WriteLog("AsynchronousOP UploadZaiHuiGuQing(): " + ex.ToString());
            }
        }

        private DateTime comparedCheckNoticeTime;
        /// <summary>
        /// Checks the server for new system notices at most hourly unless forced is true.
        /// </summary>
        public void CheckNotice(bool forced)
        {
            if (!forced&& !Object.Equals(null, comparedCheckNoticeTime) && DateTime.Now.CompareTo(comparedCheckNoticeTime.AddHours(1)) < 0)
                return;
            try
            {
                comparedCheckNoticeTime = DateTime.Now;
                // Without a stored StartNoticeTime, the query window starts one month back.
                string startTimeString = Common.getLocalParamsValue("StartNoticeTime", DateTime.Now.AddMonths(-1).ToString("yyyy-MM-ddTHH:mm:ss"));
                ResponsedResult rr = Common.GetHttp(Settings.ServerUrl + "/AjaxHandler.ashx?methodName=GetSysNoticeCountByAddTime&starttime=" + startTimeString);
                if (rr.result)
                {
                    HandleResult hResult = Common.DeserializeResultObj(rr.value.ToString());
                    if (hResult.completeSuccess())
                    {
                        int datacenterCount;
                        if (int.TryParse(hResult.Data.ToString(), out datacenterCount))
                        {
                            if (datacenterCount > 0)
                            {
                                // Writes back the same start time used in the query, which
                                // persists the one-month default on the first hit. This method
                                // does not move the start of the window.
                                Common.setLocalParams("StartNoticeTime", startTimeString);
                                DateTime maxNoticeTime;
                                if (!DateTime.TryParse(hResult.Message, out maxNoticeTime))
                                    maxNoticeTime = DateTime.Now;
                                // The server returns the newest notice time in Message. It is
                                // stored one second later as LatestNoticeTime, or the current time
                                // is used if it cannot be parsed, and then the notice form is
                                // shown.
                                Common.setLocalParams("LatestNoticeTime", maxNoticeTime.AddSeconds(1).ToString("yyyy-MM-ddTHH:mm:ss"));
                                JavaScriptInterop.Instance.showNoticeForm();                               
                            }
                        }
                    }else
                        Log.WriteLog("AsynchronousOP CheckNotice(): " + hResult.Message);
                }
                else
                    Log.WriteLog("AsynchronousOP CheckNotice(): " + rr.errorInfo);
            }
            catch (Exception ex)
            {
                Log.WriteLog("AsynchronousOP CheckNotice():" + ex.ToString());
            }
        }

        public void UploadClientProcess()
        {
            Process[] processes = Process.GetProcesses();
            foreach (Process processe in processes)
            {
            }
        }

        /// <summary>
        /// 更新吉祥客显图片
        /// </summary>
        public void DownloadKXPic()
        {
            // Runs only when useFPKeXian is not "0", and then at most hourly. The hourly timestamp
            // is set inside GetNeedDownloadedKXPic.
            if (Object.Equals(Common.getLocalSettings("useFPKeXian", "0"), "0"))
                return;
            if (!Object.Equals(null, comparedDownloadPicTime) && DateTime.Now.CompareTo(comparedDownloadPicTime.AddHours(1)) < 0)
                return;
            try
            {
                int interval;
                List<KXImageFile> needDownloadedFiles = GetNeedDownloadedKXPic(out interval);

                bool needNotify = false;

                #region 修改播放时间
                // -1 means the server gave no usable slideshow interval, so the ini file is left
                // unchanged.
                if (interval != -1)
                {
                    IniFileHelper iniFileHelper = new IniFileHelper(Directory.GetCurrentDirectory() + "\\KX\\atcy.ini");
                    int m = iniFileHelper.GetIniInt("PlayPic", "Mins", 0);
                    int s = iniFileHelper.GetIniInt("PlayPic", "Second", 0);
                    // The ini file keeps the interval as minutes plus seconds. A server interval
                    // of 150 is written as Mins 2 and Second 30, and only when it differs from the
                    // combined stored value.
                    int playInterval = m * 60 + s;
                    if (playInterval != interval)
                    {
                        // A restart is requested only if both ini writes succeed.
                        if (iniFileHelper.WriteIniInt("PlayPic", "Mins", interval / 60) && iniFileHelper.WriteIniInt("PlayPic", "Second", interval % 60))
                            needNotify = true;
                    }
                }
                #endregion
                if (needDownloadedFiles.Count > 0)
                {
                    string folder = Directory.GetCurrentDirectory() + "\\KX\\PlayPic";
                    if (!Directory.Exists(folder))
                        Directory.CreateDirectory(folder);
                    foreach (KXImageFile file in needDownloadedFiles)
                    {
                        DownloadKXFile(folder, file);
                    }
                    needNotify = true;
                }
                // The display process is restarted when either the interval or the picture set
                // changed, so it picks up the new files and settings.
                if (needNotify)
                    JavaScriptInterop.Instance.restartKXProcess();               
            }
            catch (Exception ex)
            {
                Log.WriteLog("AsynchronousOP DownloadKXPic():" + ex.ToString());
            }
        }
        private DateTime comparedDownloadPicTime;
        /// <summary>
        /// Asks the server for this store's display pictures. Message carries the slideshow
        /// interval in seconds and Data the file list. Returns the files that are missing locally;
        /// on any failure it logs and returns an empty list.
        /// </summary>
        public List<KXImageFile> GetNeedDownloadedKXPic(out int interval)
        {
            List<KXImageFile> needDownloadFiles = new List<KXImageFile>();
            interval = -1;
            try
            {
                comparedDownloadPicTime = DateTime.Now;
                ResponsedResult rr = Common.GetHttp(Settings.ServerUrl + "/AjaxHandler.ashx?methodName=GetAdPicByStoreID&storeid=" + Common.getStoreID() + "&groupid=" + Common.getGroupID());
                if (rr.result)
                {
                    HandleResult hResult = Common.DeserializeResultObj(rr.value.ToString());
                    if (hResult.completeSuccess())
                    {
                        if (!string.IsNullOrWhiteSpace(hResult.Message.ToString()))
                        {
                            int i;
                            if (int.TryParse(hResult.Message.ToString().Trim(), out i))
                            {
                                interval = i;
                            }
                        }

                        if (!string.IsNullOrWhiteSpace(hResult.Data.ToString()))
                        {
                            object[] files = JsonData.ToArray(hResult.Data);  // Mono gives an ArrayList for a JSON array
                            SortedList<string, KXImageFile> newFiles = new SortedList<string, KXImageFile>();
                            foreach (object file in files)
                            {
                                KXImageFile kxFile = new KXImageFile();
                                Dictionary<string, object> tmp = file as Dictionary<string, object>;
                                kxFile.UID = tmp["UID"].ToString();
                                kxFile.DownloadUrl = Settings.ServerUrl + tmp["FilePath"].ToString();
                                // Each local file is named Memo, then "_", then FileName, with an
                                // empty Memo when it is null. This name is both the sort key and
                                // the local file name.
                                kxFile.FileName = (tmp["Memo"] == null ? "" : tmp["Memo"].ToString()) + "_" + tmp["FileName"].ToString();


                                // A repeated composed name makes Add throw. The outer catch then
                                // logs it and the method returns an empty list, although interval
                                // may already be set.
                                newFiles.Add(kxFile.FileName, kxFile);
                            }
                            // Stale local pictures are deleted only when the server listed at
                            // least one file.
                            if (newFiles.Count > 0)
                                needDownloadFiles = ComparedAndDownloadKXImages(newFiles);
                        }
                    }
                    else
                        Log.WriteLog("AsynchronousOP GetNeedDownloadedKXPic(): " + hResult.Message);
                }
                else
                    Log.WriteLog("AsynchronousOP GetNeedDownloadedKXPic(): " + rr.errorInfo);
            }
            catch (Exception ex)
            {
                Log.WriteLog("AsynchronousOP GetNeedDownloadedKXPic():" + ex.ToString());
            }
            return needDownloadFiles;
        }

        /// <summary>
        /// Compares the play folder with the server list by file name only. It deletes local files
        /// the server no longer lists and returns the server files not yet present. A file whose
        /// content changed under the same name is not fetched again.
        /// </summary>
        private List<KXImageFile> ComparedAndDownloadKXImages(SortedList<string, KXImageFile> newFiles)
        {
            string folder = Directory.GetCurrentDirectory() + "\\KX\\PlayPic";
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            List<KXImageFile> needDownloadFiles = new List<KXImageFile>();
            //校对本地图片
            List<FileInfo> needDeleteFiles = new List<FileInfo>();
            SortedList<string, FileInfo> ignoreFiles = new SortedList<string, FileInfo>();
            //遍历获取需要删除的
            foreach (string file in Directory.GetFiles(folder))
            {
                FileInfo lFile = new FileInfo(file);
                if (!newFiles.ContainsKey(lFile.Name))
                    needDeleteFiles.Add(lFile);
                else
                    ignoreFiles.Add(lFile.Name, lFile);
            }
            //遍历获取需要下载的图片
            foreach (KXImageFile newFile in newFiles.Values)
            {
                if (!ignoreFiles.ContainsKey(newFile.FileName))
                    needDownloadFiles.Add(newFile);
            }
            //删除旧文件
            foreach (FileInfo file in needDeleteFiles)
            {
                // A failed delete is logged and the rest continue.
                try
                {
                    file.Delete();
                }
                catch (Exception ex)
                {
                    Log.WriteLog("AsynchronousOP ComparedAndDownloadKXImages():\r\n" + ex.ToString());
                }
            }
            return needDownloadFiles;
        }

        /// <summary>
        /// Fetches one picture into the folder and overwrites any existing file of that name.
        /// Errors are logged and do not stop the other downloads.
        /// </summary>
        public void DownloadKXFile(string folder, KXImageFile file)
        {
            try
            {
                string baseFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string filePath = Path.GetFullPath(Path.Combine(baseFolder, file.FileName));
                // Rejects names that resolve outside the folder. A name such as "..\\a.jpg" ends
                // outside the folder prefix and is skipped.
                if (!filePath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                {
                    Log.WriteLog("下载单独图片失败：文件名无效 " + file.FileName);
                    return;
                }
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(file.DownloadUrl);
                request.UserAgent = "Mozilla/5.0 (Windows NT 6.2; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/31.0.1650.57 Safari/537.36";
                request.Headers.Add("Accept-Encoding", "gzip");
                WebResponse response = request.GetResponse();
                Stream resStream = response.GetResponseStream();
                int nLength = (int)response.ContentLength;
                int nLengthReaded = 0;
                // The buffer is sized from ContentLength, so the response must declare its length.
                byte[] bytes = new byte[nLength];
                // Reads until the declared length is filled or the stream ends. On an early end
                // the rest of the buffer stays zero and the whole buffer is still written.
                while (nLength > 0)
                {
                    int nRead = resStream.Read(bytes, nLengthReaded, nLength);
                    if (nRead == 0) { break; }
                    nLength -= nRead;
                    nLengthReaded += nRead;
                }
                //保存到本地
                FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write);
                fs.Write(bytes, 0, bytes.Length);
                fs.Flush();
                fs.Close();
            }
            catch (Exception ex)
            {
                Log.WriteLog("下载单独图片失败：FileUrl" + file.DownloadUrl + "\r\n" + ex.ToString());
            }
        }
        /// <summary>
        /// FileName is the composed local name that ComparedAndDownloadKXImages compares against.
        /// </summary>
        public class KXImageFile
        {
            public string UID { get; set; }
            public string DownloadUrl { get; set; }
            public string FileName { get; set; }
        }

        /// <summary>
        /// 用于弥补客户端因为异常而为调用总部接口的情况
        /// </summary>
        private DateTime comparedCallInterfaceTime;
        /// <summary>
        /// Replays queued HTTP calls that have not yet succeeded, at most every 10 minutes. A row
        /// whose call fails waits ErrorCount times 10 minutes after its last call, or after AddTime
        /// if it was never called: with ErrorCount 3 and a last call at 12:00 it is skipped until
        /// 12:30.
        /// </summary>
        private void CallInterfaceInRequestQueue()
        {
            int interval = 10;
            if (!Object.Equals(null, comparedCallInterfaceTime) && DateTime.Now.CompareTo(comparedCallInterfaceTime.AddMinutes(interval)) < 0)
                return;
            // One timestamp serves as both the gate and each row's LastCallTime, so all rows in a
            // pass record the same time.
            DateTime tmpPos = DateTime.Now;
            comparedCallInterfaceTime = tmpPos;

            string sql = "select * from RequestQueue where IsSuccess = 0";
            System.Data.DataTable interfaces = DataManager.Instance.executeQueryReturnTable(sql, null);
            if (Object.Equals(null, interfaces))
                return;
            for (short i = 0; i < interfaces.Rows.Count; i++)
            {
                // Each row has its own try, so one bad row is logged and the others are still
                // tried.
                try
                {
                    System.Data.DataRow interfaceRow = interfaces.Rows[i];
                    string uid = interfaceRow["UID"].ToString();
                    DateTime lastCallTime = DateTime.Parse((!Object.Equals(null, interfaceRow["LastCallTime"]) && !"".Equals(interfaceRow["LastCallTime"].ToString()) ? interfaceRow["LastCallTime"] : interfaceRow["AddTime"]).ToString());
                    int errorCount = int.Parse(Object.Equals(null, interfaceRow["ErrorCount"]) ? "0" : interfaceRow["ErrorCount"].ToString());
                    int waitMinutes = errorCount * interval;
                    if (lastCallTime.AddMinutes(waitMinutes).CompareTo(tmpPos) > 0)
                        continue;
                    ResponsedResult rr = CallMethod(interfaceRow);
                    string sql2;
                    if (rr.result)
                    {
                        sql2 = string.Format("update RequestQueue set IsCalled={0},IsSuccess={1},LastCallTime='{2}',ReturnValue='{3}' where UID='{4}'", 1, 1, tmpPos.ToString("yyyy-MM-ddTHH:mm:ss"), Convert.ToString(rr.value).Replace("'", "''"), uid.Replace("'", "''"));
                    }
                    else
                    {
                        // A failure keeps IsSuccess at 0 and raises ErrorCount, which lengthens
                        // that row's next wait by 10 minutes.
                        sql2 = string.Format("update RequestQueue set IsCalled={0},IsSuccess={1},LastCallTime='{2}',ErrorInfo='{3}',ErrorCount={4} where UID='{5}'", 1, 0, tmpPos.ToString("yyyy-MM-ddTHH:mm:ss"), Convert.ToString(rr.errorInfo).Replace("'", "''"), errorCount + 1, uid.Replace("'", "''"));
                    }
                    DataManager.Instance.ExecuteNonQuery(sql2);
                }
                catch (Exception ex)
                {
                    Log.WriteLog("AsynchronousOP CallUnsuccessfulInterface():" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Builds the request from the row's InterfaceAddress, InterfaceType, Params and
        /// ContentType columns and sends it with the Common helper matching the upper-cased method
        /// name. An unknown method returns a result carrying an error message naming the method and
        /// UID.
        /// </summary>
        private ResponsedResult CallMethod(System.Data.DataRow interfaceRow)
        {
            string uid = interfaceRow["UID"].ToString();
            //数据库设置的信息
            string interfaceUrl = interfaceRow["InterfaceAddress"] == null ? "" : interfaceRow["InterfaceAddress"].ToString();
            string method = interfaceRow["InterfaceType"] == null ? "" : interfaceRow["InterfaceType"].ToString().ToUpper();
            string data = interfaceRow["Params"] == null ? "" : interfaceRow["Params"].ToString();
            string contenttype = interfaceRow["ContentType"] == null ? "application/x-www-form-urlencoded" : interfaceRow["ContentType"].ToString();
            // isHttps is set only when the address contains one fixed host string.
            bool isHttps = interfaceUrl.ToLower().Contains("server.example") ? true : false;

            //利用数据库信息，调用接口
            switch (method)
            {
                case "POST":
                    return Common.PostHttp(interfaceUrl, data, isHttps, "", contenttype);
                case "GET":
                    return Common.GetHttp(interfaceUrl, isHttps);
                case "PUT":
                    return Common.PutHttp(interfaceUrl, data);
                case "DELETE":
                    return Common.DeleteHttp(interfaceUrl);
                default:
                    ResponsedResult rr = new ResponsedResult();
                    rr.errorInfo = "未找到对应的HTTP协议方法类型：---" + method + "UID----" + uid;
                    return rr;
            }
        }
    }
}
