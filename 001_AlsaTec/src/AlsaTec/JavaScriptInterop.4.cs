/*
 * Gives the pages shown in the app's browser a set of calls into the desktop side, answering with
 * plain strings, booleans or JSON built by Common.ToJsonString, and sending script back through
 * LoadUrl with javascript: URLs. Most methods hand straight off to shared singletons and static
 * helpers such as FormExt.Instance, the KouBei and FeiMa order handlers, Cache.Instance,
 * UploadDeskState and the report classes. Work that may take a while is queued on the ThreadPool,
 * so the script call returns at once and gets no result back. Settings are read from and written
 * to oem\info.ini, Settings.ini and KX\atcy.ini. The smart-tray methods all read zpBrand, get a
 * manager from ZhiPanFactory, and open the port, act and close it in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Drawing;
using System.Data;
using System.Threading;
using Newtonsoft.Json;
using System.Security.Permissions;
using AlsaTec.Interface;
using AlsaTec.Print;

namespace AlsaTec {
    public partial class JavaScriptInterop {
        /// <summary>
        /// Uploads call-number info only when the system config IsUploadCallNumInfo is exactly "1";
        /// a missing key falls back to "0" and nothing is sent.
        /// </summary>
        public void callNumInformMiniProgram() {
            // The try covers only reading the setting and queuing the work; InformMiniProgram runs
            // later on a pool thread, outside this handler.
            try {
                if (object.Equals(Common.getSystemConfig("IsUploadCallNumInfo", "0"), "1"))
                    ThreadPool.QueueUserWorkItem((o) => {
                        MobileCallNumberInterface.InformMiniProgram();
                    });
            } catch (Exception ex) {
                Log.WriteLog("callNumInformMiniProgram 错误原因:" + ex.ToString());
            }
        }

        //上传积分到会员系统
        public void postJiFenAsync(string orderID, string callback) {
            // Returns at once; the order ID and the script callback name travel together in one
            // anonymous object, so the outcome reaches the page through the callback and not
            // through a return value.
            ThreadPool.QueueUserWorkItem((o) => {
                QianTai.postJiFen(new { OrderID = orderID, Callback = callback });
            });
        }
        /// <summary>
        /// 清除DB command 链接池（解决内存不释放问题）
        /// </summary>
        public void clearConnections() {
            DataManager.Instance.clearConnections();
        }
        public void setupDataBase(string conn, string dbName, string callback) {
            // The operation is built on the calling thread with the connection string, database
            // name and callback, and only Start runs on the pool thread.
            CreateDatabaseOperation op = new CreateDatabaseOperation(conn, dbName, callback);
            ThreadPool.QueueUserWorkItem((o) => {
                op.Start();
            });
        }

        //读取身份证
        public string readCVRCard() {
            return CVRCardManager.ReadCVRCard();
        }

        public void goLocalSettings() {
            // Shows LocalSettings.html from Settings.localPath in the 注册 tab, with register=1 in
            // the query string.
            FormExt.Instance.LoadUrl(E_TAB_TYPE.注册, Settings.localPath + "/LocalSettings.html?register=1");
        }

        /// <summary>
        /// Picks the first installed input language whose culture name contains "en" anywhere, such
        /// as "en-US" at index 0, then stops; with no match the current language stays as it is.
        /// </summary>
        public void changeEnglishIme() {
            foreach (InputLanguage entry in InputLanguage.InstalledInputLanguages) {
                int index = entry.Culture.Name.IndexOf("en");
                if (index >= 0) {
                    InputLanguage.CurrentInputLanguage = entry;
                    // Repaints at once after switching, through the form's invalidataNow.
                    FormExt.Instance.invalidataNow();
                    break;
                }
            }
        }

        /// <summary>
        /// Same search as changeEnglishIme, but for "zh", so "zh-CN" matches at index 0.
        /// </summary>
        public void changeChineseIme() {
            foreach (InputLanguage entry in InputLanguage.InstalledInputLanguages) {
                int index = entry.Culture.Name.IndexOf("zh");
                if (index >= 0) {
                    InputLanguage.CurrentInputLanguage = entry;
                    FormExt.Instance.invalidataNow();
                    break;
                }
            }
        }

        //关闭联系人选择窗口
        public void closeMemberForm() {
            // Calls the page's closeMemberForm script function through a javascript: URL instead
            // of closing a native window.
            LoadUrl("javascript:closeMemberForm()");
        }

        /// <summary>
        /// Returns true only when oem\info.ini, under the current directory, has newlogin set to
        /// "1" or to "true" in any letter case; a false return from GetIniString or any other value
        /// gives false.
        /// </summary>
        public bool useNewOemSetting() {
            bool res = false;
            IniFileHelper info_ini = new IniFileHelper(Directory.GetCurrentDirectory() + @"\oem\info.ini");
            StringBuilder builder = new StringBuilder(55);

            // The 55 in the StringBuilder is passed on as the buffer size, so the value is read
            // into a 55-character buffer.
            if (info_ini.GetIniString("oem", "newlogin", "0", builder, builder.Capacity)) {
                res = builder.ToString().Equals("1") || builder.ToString().ToLower().Equals("true");
            }

            return res;
        }

        /// <summary>
        /// Plain pass-through to Common.GetOemSetting, so the default and lookup rules are the ones
        /// that helper applies.
        /// </summary>
        public string getOemSetting(string section, string key, string defaultValue) {
            return Common.GetOemSetting(section, key, defaultValue);
        }

        /// <summary>
        /// Returns "" when oem\info.ini is missing, a JSON object of branding values when it can be
        /// read, and a fixed comma-separated text (not JSON) when an exception occurs, so callers
        /// must handle all three shapes.
        /// </summary>
        public string getOemInfo() {
            try {
                if (!File.Exists(Directory.GetCurrentDirectory() + @"\oem\info.ini")) {
                    return "";
                }

                IniFileHelper info_ini = new IniFileHelper(Directory.GetCurrentDirectory() + @"\oem\info.ini");
                StringBuilder builder = new StringBuilder(55);
                // Each key gets its own 55-capacity buffer, and every default is "" except
                // showBottomSplitLine.
                info_ini.GetIniString("oem", "phone", "", builder, builder.Capacity);
                StringBuilder builder3 = new StringBuilder(55);
                info_ini.GetIniString("oem", "domain", "", builder3, builder3.Capacity);
                StringBuilder builder4 = new StringBuilder(55);
                info_ini.GetIniString("oem", "company", "", builder4, builder4.Capacity);
                StringBuilder builder5 = new StringBuilder(55);
                info_ini.GetIniString("oem", "gongZhongHao", "", builder5, builder5.Capacity);
                StringBuilder builder6 = new StringBuilder(55);
                info_ini.GetIniString("oem", "welcome", "", builder6, builder6.Capacity);
                StringBuilder builder8 = new StringBuilder(55);
                info_ini.GetIniString("oem", "bodyBGColor", "", builder8, builder8.Capacity);

                //登录页面
                StringBuilder builder10 = new StringBuilder(55);
                info_ini.GetIniString("oem", "loginBGColor", "", builder10, builder10.Capacity);
                StringBuilder builder12 = new StringBuilder(55);
                info_ini.GetIniString("oem", "btnRememberBGColor", "", builder12, builder12.Capacity);
                StringBuilder builder13 = new StringBuilder(55);
                info_ini.GetIniString("oem", "btnRememberClickedBGColor", "", builder13, builder13.Capacity);
                StringBuilder builder14 = new StringBuilder(55);
                info_ini.GetIniString("oem", "btnLoginBGColor", "", builder14, builder14.Capacity);
                StringBuilder builder16 = new StringBuilder(55);
                info_ini.GetIniString("oem", "lineBGColor", "", builder16, builder16.Capacity);
                StringBuilder builder18 = new StringBuilder(55);
                info_ini.GetIniString("oem", "logoRightLineColor", "", builder18, builder18.Capacity);
                StringBuilder builder20 = new StringBuilder(55);
                info_ini.GetIniString("oem", "bottomBgColor", "", builder20, builder20.Capacity);
                StringBuilder builder22 = new StringBuilder(55);
                info_ini.GetIniString("oem", "bottomFontColor", "", builder22, builder22.Capacity);

                //首页
                StringBuilder _builder28 = new StringBuilder(55);
                info_ini.GetIniString("oem", "headerBgColor", "", _builder28, _builder28.Capacity);
                StringBuilder _builder26 = new StringBuilder(55);
                info_ini.GetIniString("oem", "headerFontColor", "", _builder26, _builder26.Capacity);
                StringBuilder _builder32 = new StringBuilder(55);
                // showBottomSplitLine defaults to "1", so a file without this key still reports
                // the split line as shown.
                info_ini.GetIniString("oem", "showBottomSplitLine", "1", _builder32, _builder32.Capacity);
                StringBuilder _builder34 = new StringBuilder(55);
                info_ini.GetIniString("oem", "moduleFontColor", "", _builder34, _builder34.Capacity);

                // All values are trimmed before serialising, so padding around values in the INI
                // never reaches the page.
                string sOEMInfo = Common.ToJsonString(new {
                    phone = builder.ToString().Trim(),                  //客服电话
                    domain = builder3.ToString().Trim(),                //服务网址
                    company = builder4.ToString().Trim(),               //公司名称
                    gongZhongHao = builder5.ToString().Trim(),          //公众号
                    welcome = builder6.ToString().Trim(),               //欢迎语
                    bodyBGColor = builder8.ToString().Trim(),
                    loginBGColor = builder10.ToString().Trim(),
                    btnRememberBGColor = builder12.ToString().Trim(),
                    btnRememberClickedBGColor = builder13.ToString().Trim(),
                    btnLoginBGColor = builder14.ToString().Trim(),
                    lineBGColor = builder16.ToString().Trim(),
                    logoRightLineColor = builder18.ToString().Trim(),
                    bottomBgColor = builder20.ToString().Trim(),
                    bottomFontColor = builder22.ToString().Trim(),

                    headerBgColor = _builder28.ToString().Trim(),
                    headerFontColor = _builder26.ToString().Trim(),
                    showBottomSplitLine = _builder32.ToString().Trim(),
                    moduleFontColor = _builder34.ToString().Trim(),
                });
                return sOEMInfo;
            } catch (Exception ex) {
                Log.WriteLog("JavaScriptInterop getOemInfo():" + ex.ToString());
                // Fallback sent when reading or serialising fails; it keeps the page supplied with
                // a phone, site, company and welcome text in comma-separated form.
                return "400-000-0000,www.pos-vendor.example,示例网络科技有限公司,关注官方微信公众号,了解餐饮信息化最新技术";
            }
        }

        /// <summary>
        /// Reads any section and key from Settings.ini in the current directory; whether the key is
        /// found or not, the result is trimmed, e.g. a default of " 0 " comes back as "0".
        /// </summary>
        public string getSettingsINI(string section, string key, string defaultValue) {
            IniFileHelper info_ini = new IniFileHelper(Directory.GetCurrentDirectory() + @"\Settings.ini");
            StringBuilder builder = new StringBuilder(55);
            if (info_ini.GetIniString(section, key, defaultValue, builder, builder.Capacity)) {
                return builder.ToString().Trim();
            } else {
                return defaultValue.Trim();
            }
        }

        public void writeSettingsINI(string section, string key, string value, string defaultValue) {
            IniFileHelper info_ini = new IniFileHelper(Directory.GetCurrentDirectory() + @"\Settings.ini");
            // A blank or whitespace-only value is replaced by defaultValue, e.g. "  " stores the
            // default; a non-blank value is written untrimmed.
            info_ini.WriteIniString(section, key, string.IsNullOrEmpty(value.Trim()) ? defaultValue : value);
        }

        public void writeINIFile(string file, string section, string key, string value) {
            // The caller picks the file, so the name is first resolved against the current
            // directory and refused if it would land outside it.
            string iniPath = getPathInsideFolder(Directory.GetCurrentDirectory(), file);
            // Invalid or outside paths are logged and nothing is written.
            if (iniPath == null) {
                Log.WriteLog("JavaScriptInterop writeINIFile() 文件路径无效:" + file);
                return;
            }
            IniFileHelper info_ini = new IniFileHelper(iniPath);
            info_ini.WriteIniString(section, key, value);
        }

        /// <summary>
        /// Returns the full path of file inside baseDir, or null when file is null or empty, cannot
        /// be resolved, or resolves outside baseDir.
        /// </summary>
        private static string getPathInsideFolder(string baseDir, string file) {
            if (string.IsNullOrEmpty(file)) {
                return null;
            }
            // The root always ends in exactly one separator, so a sibling such as C:\AppOther
            // cannot pass the prefix test meant for C:\App.
            string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath;
            try {
                // GetFullPath collapses ".." segments, so with root C:\App\ the file "..\x.ini"
                // becomes C:\x.ini and is rejected, while "sub\a.ini" becomes C:\App\sub\a.ini and
                // is kept.
                fullPath = Path.GetFullPath(root + file);
            } catch (Exception) {
                return null;
            }
            // The prefix test ignores letter case, matching Windows paths.
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? fullPath : null;
        }

        public void writeKeXianSettingsINI(string section, string key, string value) {
            // Writes one key into KX\atcy.ini under the current directory; setViceScreen replaces
            // that whole file, so keys written here do not survive a later setViceScreen call.
            IniFileHelper info_ini = new IniFileHelper(Directory.GetCurrentDirectory() + @"\KX\atcy.ini");
            info_ini.WriteIniString(section, key, value);
        }

        public bool confirmWeiXinOrder(string recordID) {
            // Same handling as confirmNeedHandledWeiXinOrder with needSongDan fixed to true.
            return WebOrderHandler.HandleToBeConfirmedOrderNow(recordID, true);
        }

        //确认外带需配送订单
        public bool confirmNeedHandledWeiXinOrder(string recordID, bool needSongDan) {
            return WebOrderHandler.HandleToBeConfirmedOrderNow(recordID, needSongDan);
        }
        //拒绝外带需配送订单
        public bool refuseNeedHandledOrder(string recordID, string orderCode) {
            return true;
        }
        public void toggleInputProgram() {
            Common.toggleInputProgram();
        }
        /// <summary>
        /// Reads dish counts from the smart tray set by the zpBrand local setting and returns a
        /// HandleResult as JSON; ResultCode is set to 0 only when data is read.
        /// </summary>
        public string getDishInfoFromZhiPan() {
            HandleResult result = new HandleResult();
            int zhiPanType = 0;
            // An unparsable zpBrand leaves zhiPanType at 0, so brand 0 is used.
            Int32.TryParse(Common.getLocalSettings("zpBrand", "0"), out zhiPanType);
            I_ZHIPAN zhiPanManager = null;

            try {
                zhiPanManager = ZhiPanFactory.getZhiPanManager((E_ZHIPAN_TYPE)zhiPanType);

                if (!zhiPanManager.OpenPort()) {
                    result.Message = "未能打开连接端口";
                    return Common.ToJsonString(result);
                }

                // The "as" cast gives null when Read returns anything other than a
                // Dictionary<string, int>, and that is reported the same way as an empty read.
                Dictionary<string, int> dataResult = zhiPanManager.Read() as Dictionary<string, int>;

                if (object.Equals(null, dataResult) || dataResult.Count <= 0) {
                    result.Message = "未读取到数据";
                    return Common.ToJsonString(result);
                }

                result.Data = dataResult;
                result.ResultCode = 0;
                return Common.ToJsonString(result);
            } catch (Exception ex) {
                Log.WriteLog("JavaScriptInterop getDishInfoFromZhiPan():\r\n" + ex.ToString());
                result.Message = ex.Message;
                return Common.ToJsonString(result);
            } finally {
                // The port is closed on every path once a manager exists, including early returns
                // and the case where OpenPort itself failed.
                if (!object.Equals(null, zhiPanManager))
                    zhiPanManager.ClosePort();
            }
        }

        /// <summary>
        /// Same flow as getDishInfoFromZhiPan, but reads the raw data as a Dictionary&lt;string,
        /// string&gt;; anything else, or an empty dictionary, is reported as no data.
        /// </summary>
        public string getDishRawInfoFromZhiPan() {
            HandleResult result = new HandleResult();
            int zhiPanType = 0;
            Int32.TryParse(Common.getLocalSettings("zpBrand", "0"), out zhiPanType);
            I_ZHIPAN zhiPanManager = null;

            try {
                zhiPanManager = ZhiPanFactory.getZhiPanManager((E_ZHIPAN_TYPE)zhiPanType);

                if (!zhiPanManager.OpenPort()) {
                    result.Message = "读取标签失败，未能打开连接端口";
                    return Common.ToJsonString(result);
                }

                Dictionary<string, string> dataResult = zhiPanManager.ReadRawData() as Dictionary<string, string>;

                if (object.Equals(null, dataResult) || dataResult.Count <= 0) {
                    result.Message = "未读取到数据";
                    return Common.ToJsonString(result);
                }

                result.Data = dataResult;
                result.ResultCode = 0;
                return Common.ToJsonString(result);
            } catch (Exception ex) {
                Log.WriteLog("JavaScriptInterop getDishRawInfoFromZhiPan():\r\n" + ex.ToString());
                result.Message = ex.Message;
                return Common.ToJsonString(result);
            }
        }

        /// <summary>
        /// Writes dishCode to the tray's tag and returns whatever string Write gives back as Data;
        /// a non-string result becomes null Data with ResultCode still 0.
        /// </summary>
        public string setDishInfoFromZhiPan(string dishCode) {
            HandleResult result = new HandleResult();
            int zhiPanType = 0;
            Int32.TryParse(Common.getLocalSettings("zpBrand", "0"), out zhiPanType);
            I_ZHIPAN zhiPanManager = null;

            try {
                Log.WriteLog("开始写标签");
                zhiPanManager = ZhiPanFactory.getZhiPanManager((E_ZHIPAN_TYPE)zhiPanType);

                // The 锐星标签智盘 type goes to Write without OpenPort, while every other type must open
                // the port first or return an error.
                if (zhiPanType != (int)E_ZHIPAN_TYPE.锐星标签智盘) {
                    if (!zhiPanManager.OpenPort()) {
                        result.Message = "未能打开连接端口";
                        return Common.ToJsonString(result);
                    }
                }

                string dataResult = zhiPanManager.Write(dishCode) as string;

                result.Data = dataResult;
                result.ResultCode = 0;
                return Common.ToJsonString(result);
            } catch (Exception ex) {
                Log.WriteLog("JavaScriptInterop setDishInfoFromZhiPan():\r\n" + ex.ToString());
                result.Message = ex.Message;
                return Common.ToJsonString(result);
            } finally {
                if (!object.Equals(null, zhiPanManager))
                    zhiPanManager.ClosePort();
            }
        }

        /// <summary>
        /// Closes the connection of the manager that ZhiPanFactory returns for the current zpBrand;
        /// failures are only logged.
        /// </summary>
        public void closeZhiPan() {
            int zhiPanType = 0;
            Int32.TryParse(Common.getLocalSettings("zpBrand", "0"), out zhiPanType);
            I_ZHIPAN zhiPanManager = null;
            Log.WriteLog("开始关闭智盘连接");
            try {
                zhiPanManager = ZhiPanFactory.getZhiPanManager((E_ZHIPAN_TYPE)zhiPanType);

                if (!object.Equals(null, zhiPanManager))
                    zhiPanManager.ClosePort();
            } catch (Exception ex) {
                Log.WriteLog("JavaScriptInterop closeZhiPan():\r\n" + ex.ToString());
            }
        }

        public string getStoreName() {
            return Common.getStoreName();
        }

        public void zpSetChanged() {
            // Clears the factory's stored instance when the tray settings change.
            ZhiPanFactory.clearInstance();
        }

        public void sendJiaoHaoRecord(string recordID) {
            CallNumServer.sendJiaoHaoRecord(recordID);
        }
        public void backUpConfig() {
            // Copies AlsaTec.exe.Config on a pool thread; the file name is passed as the work
            // item's state object.
            ThreadPool.QueueUserWorkItem(Common.backUpFile, "AlsaTec.exe.Config");
        }
        public void showScaleFrom() {
            FormExt.Instance.showForm(E_SHOW_FORM_TYPE.大华价格标签电子秤);
        }

        public void showNoticeForm() {
            FormExt.Instance.showForm(E_SHOW_FORM_TYPE.公告);
        }
        /// <summary>
        /// Casts FormExt.Instance to reach MainForm-only members; the same guard is used by
        /// closeNoticeFrom and completeFanJieSuan.
        /// </summary>
        public void showAllNotice() {
            // Only MainForm is handled. For any other main form type this does nothing.
            if (FormExt.Instance is MainForm) {
                ((MainForm)FormExt.Instance).showAllNotice();
            }
        }
        public void closeNoticeFrom() {
            if (FormExt.Instance is MainForm) {
                ((MainForm)FormExt.Instance).closeNoticeFrom();
            }
        }
        /// <summary>
        /// Does nothing unless UploadDeskState.NeedUpload is set; because deskIDs is dynamic, which
        /// uploadClear overload runs is resolved at run time from the argument's actual type.
        /// </summary>
        public void uploadClearDesk(dynamic deskIDs) {
            // The three upload methods share this gate and log exceptions instead of passing them
            // back to the page.
            if (!UploadDeskState.NeedUpload) {
                return;
            }

            try {
                UploadDeskState.getInstance().uploadClear(deskIDs);
            } catch (Exception ex) {
                Log.WriteLog("JavaScriptInterop uploadClearDesk():\r\n" + ex.ToString());
            }
        }
        public void uploadClearOrder(string orderID) {
            if (!UploadDeskState.NeedUpload) {
                return;
            }

            try {
                UploadDeskState.getInstance().uploadClear(orderID);
            } catch (Exception ex) {
                Log.WriteLog("JavaScriptInterop uploadClearOrder():\r\n" + ex.ToString());
            }
        }
        public void uploadDeskState(string orderID) {
            if (!UploadDeskState.NeedUpload) {
                return;
            }

            try {
                UploadDeskState.getInstance().uploadState(orderID);
            } catch (Exception ex) {
                Log.WriteLog("JavaScriptInterop uploadDeskState():\r\n" + ex.ToString());
            }
        }
        public string genOrderCode() {
            return QianTai.genOrderCode();
        }
        public string genOrderCodeForKouBei() {
            return QianTai.genOrderCodeForKouBei();
        }
        /// <summary>
        /// Returns the file name "&lt;orderid&gt;.png" of an invoice QR image under
        /// image\&lt;yyyyMMdd&gt;, fetching it from the WeiXin service when it is not yet on disk,
        /// or "" when there is no image.
        /// </summary>
        public string generateFPImage(string orderid, string ordercode, string price, int groupid, int storeid) {
            string rurl = "";
            try {
                string paramter;
                string result;
                string ImagePath = Path.GetDirectoryName(Application.ExecutablePath) + @"\image";
                if (!Directory.Exists(ImagePath)) {
                    Directory.CreateDirectory(ImagePath);
                }
                DirectoryInfo directory = new DirectoryInfo(Path.GetDirectoryName(Application.ExecutablePath) + @"\image\");
                FileSystemInfo[] fileList = directory.GetFileSystemInfos();
                // Cleans up only subfolders of image created more than seven days ago, together
                // with all their contents; files directly in image are left alone.
                foreach (FileSystemInfo file in fileList) {
                    if (file is DirectoryInfo) {
                        if (file.CreationTime.Ticks < DateTime.Now.AddDays(-7).Ticks) {
                            DirectoryInfo childdirectory = new DirectoryInfo(file.FullName);
                            childdirectory.Delete(true);
                        }
                    }
                }

                string creatime = DateTime.Now.ToString("yyyyMMdd");

                string imagepath = Path.GetDirectoryName(Application.ExecutablePath) + @"\image\" + creatime;
                if (!Directory.Exists(imagepath)) {
                    Directory.CreateDirectory(imagepath);
                }
                string filepath = Path.GetDirectoryName(Application.ExecutablePath) + @"\image\" + creatime + @"\" + orderid + ".png";
                // A file already saved today for this order is reused with no network call; a file
                // saved on an earlier day is not found, because the date folder differs.
                if (!File.Exists(filepath)) {
                    string InvoiceType = Common.getSystemConfig(E_SYSTEMCONFIG.WXInvoiceParameter.ToString(), "-1");
                    // WXInvoiceParameter falls back to "-1" when not configured, and that value
                    // means no image is made.
                    if (InvoiceType.Equals("-1"))
                        return rurl;
                    paramter = Settings.WeiXinUrl + "/AjaxHandler.ashx?methodName=QrCodeInvoiceFunc&orderno=" + ordercode
                                    + "&Price=" + price + "&GroupID=" + groupid.ToString()
                                    + "&StoreID=" + storeid.ToString() + "&InvoiceType=" + InvoiceType;
                    WebRequest webRequest = System.Net.WebRequest.Create(paramter);
                    webRequest.Method = "get";
                    // Waits up to 20000 ms for the response before GetResponse throws, and the
                    // WebException handler below then logs it.
                    webRequest.Timeout = 20000;
                    using (WebResponse webResponse = webRequest.GetResponse()) {
                        Stream stream = webResponse.GetResponseStream();
                        StreamReader srd = new StreamReader(stream);
                        result = srd.ReadToEnd();
                        srd.Close();
                        if (!string.IsNullOrEmpty(result)) {
                            HandleResult hr = Common.ToObject<HandleResult>(result);
                            // ResultCode 1 from the service means no image, and "" is returned.
                            if (hr.ResultCode == 1)
                                return rurl;
                            //写入流
                            byte[] bufferbyte = Convert.FromBase64String(hr.Data as string);
                            byte[] GzipByte = GZipHelper.Decompress(bufferbyte);
                            MemoryStream ms = new MemoryStream(GzipByte);
                            Image imag = Image.FromStream(ms);
                            imag.Save(filepath);
                            // Only the bare file name is returned, so the page must build the path
                            // from the date folder itself.
                            rurl = orderid + ".png";
                        }
                    }
                } else {
                    // An image already on disk is returned by name without reading the invoice
                    // setting.
                    rurl = orderid + ".png";
                }
            } catch (WebException webex) {
                Log.WriteLog("generateFPImage 网络异常:" + webex.ToString());
                if (webex.Status == WebExceptionStatus.ProtocolError && webex.Response != null) {
                    HttpWebResponse resp = (HttpWebResponse)webex.Response;
                    if (resp.StatusCode == HttpStatusCode.NotFound) {
                    } else {
                    }
                } else {
                }
            } catch (Exception ex) {
                Log.WriteLog("generateFPImage 系统错误:" + ex.ToString());
            }

            // After any failure rurl still holds "", so the page gets an empty name and the error
            // goes only to the log.
            return rurl;
        }

        public void completeFanJieSuan(string orderid) {
            if (FormExt.Instance is MainForm) {
                ((MainForm)FormExt.Instance).CompleteFanJieSuan(orderid);
            }
        }

        /// <summary>
        /// Builds the confirmation slip for the order with this uid, then prints it; any exception
        /// in either step is logged and gives false.
        /// </summary>
        public bool confirmOrderDetailPrint(string uid) {
            try {
                PrintMethod print = new PrintMethod();
                print.generateConfirmWXOrderDan(uid);
                print.printIt();
                return true;
            } catch (Exception ex) {
                Log.WriteLog("JavaScriptInterop confirmOrderDetailPrint() : \r\n" + ex.ToString());
                return false;
            }
        }

        #region 口碑订单
        /// <summary>
        /// Like the other KouBei and FeiMa wrappers: call the handler, show its error text to the
        /// user when it fails, and return the handler's bool unchanged.
        /// </summary>
        public bool acceptKouBeiOrder(string kouBeiOrderID, string takeNo, bool isPrint) {
            string errMsg;
            bool res = KouBeiOrderHandler.Instance.AutoAcceptOrder(kouBeiOrderID, takeNo, isPrint, out errMsg);

            if (!res) {
                showErrorMsg(errMsg);
            }

            return res;
        }

        public bool syncKouBeiOrder(string kouBeiOrderID, string state, string actionInfo) {
            string errMsg;
            bool res = KouBeiOrderHandler.Instance.SyncKouBeiOrder(kouBeiOrderID, state, actionInfo, out errMsg);

            if (!res) {
                showErrorMsg(errMsg);
            }

            return res;
        }

        public void autoFinishOrder(string kouBeiOrderID) {
            KouBeiOrderHandler.Instance.AutoFinishOrder(kouBeiOrderID);
        }

        /// <summary>
        /// Returns orderInfo even when the check fails; in that case the error is shown and the
        /// page gets whatever CheckOrder put in orderInfo.
        /// </summary>
        public string checkKouBeiOrder(string verifyOrderID) {
            string errMsg;
            string orderInfo = "";
            bool res = KouBeiOrderHandler.Instance.CheckOrder(verifyOrderID, out orderInfo, out errMsg);

            if (!res) {
                showErrorMsg(errMsg);
            }

            return orderInfo;
        }

        public void refreshKouBeiOrder() {
            // Fetches orders on a pool thread and returns at once; the page gets no result from
            // this call.
            ThreadPool.QueueUserWorkItem((o) => {
                KouBeiOrderHandler.Instance.GetOrderManual();
            });
        }

        public bool setKouBeiOrderRefund(string orderID) {
            string errMsg = "";
            bool res = KouBeiOrderHandler.Instance.SetOrderRefund(orderID, out errMsg);

            // Unlike the other wrappers, a failure with an empty errMsg is not shown.
            if (!res && !string.IsNullOrEmpty(errMsg)) {
                showErrorMsg(errMsg);
            }

            return res;
        }

        /// <summary>
        /// 口碑订单转订单
        /// </summary>
        /// <param name="orderID">口碑订单ID</param>
        /// <param name="isPrint"></param>
        /// <returns></returns>
        public bool songDanForKouBei(string orderID, bool isPrint) {
            // Single quotes in orderID are doubled so that the value stays inside the SQL string
            // literal; a null ID becomes an empty string.
            string sql = "SELECT *  FROM KouBeiOrder WHERE UID = '" + (orderID ?? "").Replace("'", "''") + "'";
            DataTable dtOrder = DataManager.Instance.executeQueryReturnTable(sql, null);

            // Checks run in this order: the KouBei row must exist, then the ID must not already be
            // a current or history order, and only then is the table set.
            if (!(dtOrder.Rows.Count > 0)) {
                showErrorMsg("未找到口碑订单");
                return false;
            }

            // Stops when either the current or the history order lookup returns non-null for this
            // ID, so an order is not created twice.
            if (!object.Equals(null, QianTai.getOrderInfo(orderID)) || !object.Equals(null, QianTai.getHisOrderInfo(orderID))) {
                showErrorMsg("订单已存在");
                return false;
            }

            // Only the first matching row is used, converted to a column-name-to-value dictionary
            // for the handler.
            Dictionary<string, object> param = Common.ToDictionary(dtOrder.Rows[0]);
            string errMsg = "";

            if (!KouBeiOrderHandler.Instance.SetTableAndSongDan(param, isPrint, out errMsg)) {
                showErrorMsg(errMsg);
                return false;
            }

            Instance.showMsg("接单成功");
            // After success, the 营业 tab is asked to refresh just this order through its
            // refreshOrderSpecify script function.
            Instance.LoadUrlSpecialType(E_TAB_TYPE.营业, "javascript:refreshOrderSpecify('" + orderID + "')");
            return true;
        }
        #endregion

        #region 飞马
        public bool acceptFeiMaOrder(string feiMaOrderID, bool isPrint) {
            string errMsg;
            bool res = FeiMaOrderHandler.Instance.AutoAcceptOrder(feiMaOrderID, isPrint, out errMsg);

            if (!res) {
                showErrorMsg(errMsg);
            }

            return res;
        }

        public bool rejectFeiMaOrder(string feiMaOrderID, string rejectReason) {
            string errMsg;

            bool res = FeiMaOrderHandler.Instance.rejectFeiMaOrder(feiMaOrderID, rejectReason, out errMsg);

            if (!res) {
                showErrorMsg(errMsg);
            }

            return res;
        }

        public bool preparedFeiMaOrder(string feiMaOrderID) {
            string errMsg;

            bool res = FeiMaOrderHandler.Instance.preparedFeiMaOrder(feiMaOrderID, out errMsg);

            if (!res) {
                showErrorMsg(errMsg);
            }

            return res;
        }

        public bool pickUpFeiMaOrder(string feiMaOrderID) {
            string errMsg;

            bool res = FeiMaOrderHandler.Instance.pickUpFeiMaOrder(feiMaOrderID, out errMsg);

            if (!res) {
                showErrorMsg(errMsg);
            }

            return res;
        }

        public bool handleFeiMaRefundOrder(string feiMaOrderID, int action, string rejectReason) {
            string errMsg;

            bool res = FeiMaOrderHandler.Instance.handleFeiMaRefundOrder(feiMaOrderID, action, rejectReason, out errMsg);

            if (!res) {
                showErrorMsg(errMsg);
            }

            return res;
        }

        public bool storeCancelOrder(string feiMaOrderID, string rejectReason) {
            string errMsg;

            bool res = FeiMaOrderHandler.Instance.storeCancelOrder(feiMaOrderID, rejectReason, out errMsg);

            if (!res) {
                showErrorMsg(errMsg);
            }

            return res;
        }

        /// <summary>
        /// The ID, state and action text are passed to SyncFeiMaOrder as given.
        /// </summary>
        public bool syncFeiMaOrder(string kouBeiOrderID, string state, string actionInfo) {
            string errMsg;
            bool res = FeiMaOrderHandler.Instance.SyncFeiMaOrder(kouBeiOrderID, state, actionInfo, out errMsg);

            if (!res) {
                showErrorMsg(errMsg);
            }

            return res;
        }

        public void refreshFeiMaOrder() {
            ThreadPool.QueueUserWorkItem((o) => {
                FeiMaOrderHandler.Instance.GetOrderManual();
            });
        }

        /// <summary>
        /// Runs GetRefoundOrderManual on a pool thread, so the page gets no result.
        /// </summary>
        public void refreshFeiMaRefoundOrder() {
            ThreadPool.QueueUserWorkItem((o) => {
                FeiMaOrderHandler.Instance.GetRefoundOrderManual();
            });
        }
        #endregion

        public void restartSystem() {
            // Application.Restart shuts the app down and starts a new instance.
            Application.Restart();
        }
        public bool matchDotNetBrowser() {
            string apppath = Directory.GetCurrentDirectory();
            // True only when all three DotNetBrowser files, the 32-bit and 64-bit Chromium DLLs
            // and DotNetBrowser.dll, are in the current directory.
            return File.Exists(apppath + @"\DotNetBrowser.Chromium32.dll") &&
                File.Exists(apppath + @"\DotNetBrowser.Chromium64.dll") &&
                    File.Exists(apppath + @"\DotNetBrowser.dll");
        }

        public int getActualScreenWidth() {
            // Width of PrimaryScreen.DESKTOP as that class reports it.
            return PrimaryScreen.DESKTOP.Width;
        }

        public void setProcessDPIAware() {
            MyBrowser.SetProcessDPIAware();
        }

        public bool labelPrinterIsMaintain() {
            return Printer.ExistLabelPrinter();
        }
        //获取数据
        public string getJsonData(string tableName, string condition, string orderStr) {
            // The three data calls pass straight to Cache.Instance, so filtering, ordering and
            // JSON shape follow that class.
            return Cache.Instance.GetJsonData(tableName, condition, orderStr);
        }

        public string getJsonDataSpecial(string tableName, string dataMember, string condition, string orderStr) {
            return Cache.Instance.GetJsonData(tableName, dataMember, condition, orderStr);
        }

        public bool deleteBaseData(string tableName, string filterCondition) {
            return Cache.Instance.Delete(tableName, filterCondition);
        }

        /// <summary>
        /// 加载副屏信息，获取分辨率
        /// </summary>
        /// <returns></returns>
        public string loadViceScreen() {
            // Returns "message|minutes|seconds|flag"; e.g. with a second screen and atcy.ini lines
            // Mins=2, Second=30, ShowDishPic=1 the result ends with "|2|30|1".
            string bc = string.Empty;
            // Any screen count other than one reads Screen.AllScreens[1], the second screen, for
            // the resolution message.
            if (Enumerable.Count(Screen.AllScreens) != 1) {
                bc = "屏幕分辨率为" + Screen.AllScreens[1].Bounds.Width.ToString() + " x " + Screen.AllScreens[1].Bounds.Height.ToString() + "，请准备相应大小的图片。";
            } else {
                bc = "无法找到副屏";
            }
            // atcy.ini is found from the assembly's folder here, while writeKeXianSettingsINI uses
            // the current directory.
            string currentPath = new System.IO.FileInfo(typeof(Program).Assembly.Location).DirectoryName;
            string ini = currentPath + @"\KX\atcy.ini";

            int minute = 0;
            int seconds = 0;
            bool isDishPic = false;

            if (File.Exists(ini)) {
                string[] arr = File.ReadAllLines(ini);

                // Section headers are ignored and every key=value line is read; keys match in any
                // case but are not trimmed, so "Mins = 2" is skipped.
                foreach (string str in arr) {
                    if (string.IsNullOrWhiteSpace(str)) {
                        continue;
                    } else {
                        // A line beginning with "=" is skipped, because IndexOf must be above 0.
                        if (str.IndexOf("=") > 0) {
                            // Only the part between the first and second "=" is parsed as the
                            // value, and a value that fails to parse sets that number to 0.
                            string[] arrItem = str.Split('=');
                            if (arrItem[0].ToLower().Equals("mins")) {
                                Int32.TryParse(arrItem[1], out minute);
                            } else if (arrItem[0].ToLower().Equals("second")) {
                                Int32.TryParse(arrItem[1], out seconds);
                            } else if (arrItem[0].ToLower().Equals("showdishpic")) {
                                int temp = 0;
                                Int32.TryParse(arrItem[1], out temp);
                                // Only the value 1 turns on dish pictures; 2 or text give "0".
                                isDishPic = temp == 1;
                            }
                        }
                    }
                }
            }

            return bc + "|" + minute.ToString() + "|" + seconds.ToString() + "|" + (isDishPic ? "1" : "0");
        }

        /// <summary>
        /// 设置图片播放周期
        /// </summary>
        /// <returns></returns>
        public string setViceScreen(string minute, string second, bool isCheck) {
            try {
                string ini = new System.IO.FileInfo(typeof(Program).Assembly.Location).DirectoryName + @"\KX\atcy.ini";
                // Rewrites the whole file with one [PlayPic] section: Left fixed at 1024, the
                // minute and second strings as given, and ShowDishPic as 1 or 0; any other keys in
                // atcy.ini are lost.
                string str = "[PlayPic]" + Environment.NewLine + "Left=1024" + Environment.NewLine + "Mins=" + minute + Environment.NewLine + "Second=" + second + Environment.NewLine + "ShowDishPic=" + (isCheck ? 1 : 0).ToString();
                // WriteAllText overwrites an existing file or creates a new one, but the KX folder
                // must already exist or the catch returns the failure text.
                File.WriteAllText(ini, str);
                return "设置已保存！";
            } catch (Exception ex) {
                Log.WriteLog("", "setViceScreen 错误原因:" + ex.ToString());
                return "操作失败！";
            }
        }

        /// <summary>
        /// 打开图片路径
        /// </summary>
        /// <returns></returns>
        public string openViceScreenImagePath() {
            System.Diagnostics.ProcessStartInfo pinfo = new System.Diagnostics.ProcessStartInfo("Explorer.exe");
            // "/e," asks Explorer to open the KX\PlayPic folder under the startup path.
            pinfo.Arguments = "/e," + Application.StartupPath + @"\KX\PlayPic";
            System.Diagnostics.Process.Start(pinfo);
            // Always returns "" once Explorer is started; a failed start throws to the caller
            // instead.
            return string.Empty;
        }

        #region FastReport打印
        /// <summary>
        /// Each report method builds a new report helper per call and hands its arguments straight
        /// through, so template lookup and printing are done there.
        /// </summary>
        public void jieZhangDanRMReportDesign(string orderId, bool isBuDa, string type) {
            AlsaTec.Print.RMReportCommon printCommon = new AlsaTec.Print.RMReportCommon();
            printCommon.JieZhangDanRMReport(orderId, isBuDa, type);
        }

        public void jieZhangDanFastReportDesign(string orderId, bool isBuDa, string type) {
            AlsaTec.Print.FastReportCommon printCommon = new AlsaTec.Print.FastReportCommon();
            // No fourth argument is given here; null is passed in its place.
            printCommon.JieZhangDanFastReport(orderId, isBuDa, type, null);
        }

        public void duiZhangDanFastReportDesign(string orderId, string type, string templateId) {
            AlsaTec.Print.FastReportCommon printCommon = new AlsaTec.Print.FastReportCommon();
            printCommon.DuiZhangDanFastReport(orderId, type, templateId);
        }

        public void jiebanDanFastReportDesign(string banciId, string type) {
            AlsaTec.Print.FastReportCommon printCommon = new AlsaTec.Print.FastReportCommon();
            printCommon.JieBanDanFastReport(banciId, type);
        }

        public void memberRechargeFastReport(string orderJsonString, string type) {
            AlsaTec.Print.FastReportCommon printCommon = new AlsaTec.Print.FastReportCommon();
            printCommon.MemberRechargeReport(orderJsonString, type);
        }

        public void memberConsumeFastReport(string consumeJsonString, string cwkmName, bool isShowZengSong, string type) {
            AlsaTec.Print.FastReportCommon printCommon = new AlsaTec.Print.FastReportCommon();
            printCommon.MemberConsumeReport(consumeJsonString, cwkmName, isShowZengSong, type);
        }

        public void keYongDanFastReport(string orderJsonString, string orderZhuoTaiId, string type) {
            AlsaTec.Print.FastReportCommon printCommon = new AlsaTec.Print.FastReportCommon();
            printCommon.KeYongDanFastReport(orderJsonString, orderZhuoTaiId, type);
        }

        public void printZhiZuoDanWithFastReport(string printerID, string sendDishes) {
            AlsaTec.Print.FastReportCommon reportCommon = new AlsaTec.Print.FastReportCommon();
            // Prints with the printer ID and the dish data string exactly as the page sends them.
            reportCommon.ZhiZuoDanFastReportPrint(printerID, sendDishes);
        }

        public void zhiZuoDanFastReportSetting() {
            AlsaTec.Print.FastReportCommon reportCommon = new AlsaTec.Print.FastReportCommon();
            // Only these two setting methods take no arguments, so all their settings come from
            // the report helper.
            reportCommon.ZhiZuoDanFastReportSetting();
        }

        public void zhiZuoZongDanFastReportSetting() {
            AlsaTec.Print.FastReportCommon reportCommon = new AlsaTec.Print.FastReportCommon();
            reportCommon.ZhiZuoZongDanFastReportSetting();
        }
        #endregion
    }
}
