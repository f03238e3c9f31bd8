using System;
using System.Windows.Forms;
using CefSharp;
using CefSharp.WinForms;

namespace AlsaTec
{
    /// <summary>
    /// Cef浏览器
    /// </summary>
    public class CefBrowser : MyBrowser
    {
        private ChromiumWebBrowser _browser;

        /// <summary>
        /// 初始化Cef全局设置
        /// </summary>
        public static void InitSettings()
        {
            CefSettings setting = new CefSettings();
            setting.BrowserSubprocessPath = "CefSharp.BrowserSubprocess.exe";
            setting.CefCommandLineArgs["touch-events"] = "enabled";
            setting.CefCommandLineArgs.Add("force-device-scale-factor", "1");
#if DEBUG
            setting.RemoteDebuggingPort = 8088;
#endif
            setting.Locale = "zh-CN";
            setting.CachePath = System.IO.Directory.GetCurrentDirectory() + "\\cache";
            setting.LogSeverity = LogSeverity.Disable;
            if (!Cef.IsInitialized && !Cef.Initialize(setting))
            {
                throw new Exception("Unable to Initialize Cef");
            }
        }
        /// <summary>
        /// 当前访问的url
        /// </summary>
        public override string Url
        {
            get
            {
                return _browser.Address;
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="defaultUrl">浏览器默认访问地址</param>
        /// <param name="objectToBind">绑定的JS对象</param>
        public CefBrowser(string defaultUrl, object objectToBind)
            : base(defaultUrl, objectToBind)
        {

            BrowserType = E_BROWSER_TYPE.Cef;
        }
        /// <summary>
        /// 初始化，必须绑定JS对象
        /// </summary>
        /// <param name="defaultUrl"></param>        
        /// <param name="objectToBind">绑定的JS对象</param>
        protected override void Init(string defaultUrl, object objectToBind)
        {
            this._browser = new ChromiumWebBrowser(defaultUrl);
            _browser.Dock = DockStyle.Fill;   // 控件停靠      

            BrowserSettings browser = new BrowserSettings();
            browser.FileAccessFromFileUrlsAllowed = true;
            this._browser.BrowserSettings = browser;

            this._browser.MenuHandler = new CustomMenuHandler();
            this._browser.JsDialogHandler = new jsHandler();
            this._browser.DownloadHandler = new DownloadHandler();
            this._browser.RegisterJsObject("native", objectToBind);
            this._browser.FrameLoadEnd += Browser_FrameLoadEnd;
        }

        /// <summary>
        /// 加载完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Browser_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            this.CompleteLoad(sender, e);
        }
        /// <summary>
        /// 获取浏览器控件
        /// </summary>
        /// <returns></returns>
        public override Control GetControl()
        {
            return this._browser;
        }               
        /// <summary>
        /// 执行JS代码,异步执行
        /// </summary>
        /// <param name="js"></param>
        public override void ExecuteScript(string js)
        {
            if (object.Equals(null, this._browser)) return;
            this._browser.Load(js);
        }
        /// <summary>
        /// 执行JS代码
        /// </summary>
        /// <param name="url"></param>
        public override void ExecuteScriptAsync(string url)
        {
            if (object.Equals(null, this._browser)) return;
            this._browser.ExecuteScriptAsync(url);
        }
        public override void ShowDevTools()
        {
            if (object.Equals(null, this._browser)) return;
            this._browser.ShowDevTools();
        }
        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="url"></param>
        public override void Load(string url)
        {
            if (object.Equals(null, this._browser)) return;
            this._browser.Load(url);
        }
        /// <summary>
        /// 刷新
        /// </summary>
        public override void Reload()
        {
            if (object.Equals(null, this._browser)) return;
            this._browser.Reload();
        }
        /// <summary>
        /// 弹出对话框处理类
        /// </summary>
        public class jsHandler : IJsDialogHandler
        {
            /// <summary>
            /// JS弹出Alert消息框
            /// </summary>
            /// <param name="browser"></param>
            /// <param name="url"></param>
            /// <param name="message"></param>
            /// <returns></returns>
            public bool OnJSAlert(IWebBrowser browser, string url, string message)
            {
                MessageBox.Show(message, DialogTitle);
                try
                {
                    browser.Load("javascript:focus()");
                }
                catch
                {

                }
                return true;
            }
            /// <summary>
            /// JS弹出Confirm消息框
            /// </summary>
            /// <param name="browser"></param>
            /// <param name="url"></param>
            /// <param name="message"></param>
            /// <param name="retval"></param>
            /// <returns></returns>
            public bool OnJSConfirm(IWebBrowser browser, string url, string message, out bool retval)
            {
                DialogResult ret = MessageBox.Show(message, DialogTitle, MessageBoxButtons.YesNo);
                bool r = ret == DialogResult.Yes;
                retval = r;
                try
                {
                    browser.Load("javascript:focus()");
                }
                catch
                {

                }
                return true;
            }
            /// <summary>
            /// JS弹出Prompt消息框
            /// </summary>
            /// <param name="browser"></param>
            /// <param name="url"></param>
            /// <param name="message"></param>
            /// <param name="defaultValue"></param>
            /// <param name="retval"></param>
            /// <param name="result"></param>
            /// <returns></returns>
            public bool OnJSPrompt(IWebBrowser browser, string url, string message, string defaultValue, out bool retval, out string result)
            {
                string r = null;                
                (FormExt.Instance as Form).Invoke(new Action(() =>
                {
                    r = Microsoft.VisualBasic.Interaction.InputBox(message, DialogTitle, defaultValue);
                }));

                result = r;
                if (!object.Equals(null, result) && string.IsNullOrWhiteSpace(result))
                {
                    result = null;
                    retval = false;
                }
                else
                {
                    retval = true;
                }
                return true;
            }
            /// <summary>
            /// 离开前确认
            /// </summary>
            /// <param name="browser"></param>
            /// <param name="message"></param>
            /// <param name="isReload"></param>
            /// <param name="allowUnload"></param>
            /// <returns></returns>
            public bool OnJSBeforeUnload(IWebBrowser browser, string message, bool isReload, out bool allowUnload)
            {
                allowUnload = true;
                return true;
            }
        }
        /// <summary>
        /// 自定义菜单
        /// </summary>
        public class CustomMenuHandler : IMenuHandler
        {
            public bool OnBeforeContextMenu(IWebBrowser browser, IContextMenuParams parameters)
            {
                return false;
            }
        }
    }
}
