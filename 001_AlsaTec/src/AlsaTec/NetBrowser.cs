using System.Threading;
using DotNetBrowser.WinForms;
using DotNetBrowser;
using System.Windows.Forms;

namespace AlsaTec
{
    public class NetBrowser : MyBrowser
    {
        private WinFormsBrowserView _browserView;
        /// <summary>
        /// 初始化设置
        /// </summary>
        public static void InitSettings()
        {
            MyBrowser.SetProcessDPIAware();
#if DEBUG
            BrowserPreferences.SetChromiumSwitches("--remote-debugging-port=9223");
#endif
        }

        public NetBrowser(string defaultUrl, object objectToBind)
            : base(defaultUrl, objectToBind)
        {
            BrowserType = E_BROWSER_TYPE.DotNetBrowser;
        }

        public override void ExecuteScriptAsync(string url)
        {
            this._browserView.Browser.ExecuteJavaScript(url);
        }

        public override Control GetControl()
        {
            return _browserView;
        }

        public override void Load(string url)
        {
            this._browserView.Browser.ExecuteJavaScript(url);
        }

        public override void ShowDevTools()
        {
        }
        protected override void Init(string defaultUrl, object objectToBind)
        {
            Browser browser = BrowserFactory.Create(DotNetBrowser.BrowserType.HEAVYWEIGHT);
            _browserView = new WinFormsBrowserView(browser);
            _browserView.Dock = System.Windows.Forms.DockStyle.Fill;   // 控件停靠

            browser.DialogHandler = new NetBrowserCustomDialogHandler(_browserView, SynchronizationContext.Current);
            browser.DownloadHandler = new WinFormsDefaultDownloadHandler(_browserView);
            browser.ContextMenuHandler = new WinFormsDefaultContextMenuHandler(_browserView, true);
            browser.Preferences.FireKeyboardEventsEnabled = false; // 禁用键盘事件
            browser.Preferences.FireMouseEventsEnabled = true;
            browser.CacheStorage.ClearCache();
            browser.ReloadIgnoringCache();
            browser.DocumentLoadedInMainFrameEvent += Browser_DocumentLoadedInMainFrameEvent;
            browser.ScriptContextCreated += (sender, e) =>
            {
                JSValue window = browser.ExecuteJavaScriptAndReturnValue("window");
                window.AsObject().SetProperty("native", objectToBind);
            };
            this._browserView.Browser.LoadURL(defaultUrl);
        }
        /// <summary>
        /// 加载完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Browser_DocumentLoadedInMainFrameEvent(object sender, DotNetBrowser.Events.LoadEventArgs e)
        {
            this.CompleteLoad(sender, e);
        }
        /// <summary>
        /// 执行脚本
        /// </summary>
        /// <param name="js"></param>
        public override void ExecuteScript(string js)
        {
            this._browserView.Browser.ExecuteJavaScript(js);
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public override void Reload()
        {
            this._browserView.Browser.Reload();
        }
    }
    class NetBrowserCustomDialogHandler : DialogHandler
    {
        WinFormsDefaultDialogHandler handler;
        Control control;
        SynchronizationContext synchronizationContext;

        public NetBrowserCustomDialogHandler(Control control, SynchronizationContext synchronizationContext)
        {
            this.control = control;
            this.synchronizationContext = synchronizationContext;
            handler = new WinFormsDefaultDialogHandler(control);
        }

        public void OnAlert(DialogParams parameters)
        {
            synchronizationContext.Send(state =>
            {
                string url = parameters.Url;
                string title = MyBrowser.DialogTitle;
                string message = parameters.Message;

                MessageBox.Show(control, message, title);
            }, parameters);
        }

        public CloseStatus OnBeforeUnload(UnloadDialogParams parameters)
        {
            return handler.OnBeforeUnload(parameters);
        }

        public CloseStatus OnConfirmation(DialogParams parameters)
        {
            synchronizationContext.Send(state =>
            {
                string url = parameters.Url;
                string title = MyBrowser.DialogTitle;
                string message = parameters.Message;

                var result = MessageBox.Show(control, message, title, MessageBoxButtons.YesNo);
                var b = result == DialogResult.Yes;
                if (b) parameters.Status = CloseStatus.OK;
                else parameters.Status = CloseStatus.CANCEL;

            }, parameters);

            return parameters.Status;
        }

        public CloseStatus OnFileChooser(FileChooserParams parameters)
        {
            return handler.OnFileChooser(parameters);
        }

        public CloseStatus OnPrompt(PromptDialogParams parameters)
        {
            return handler.OnPrompt(parameters);
        }

        public CloseStatus OnReloadPostData(ReloadPostDataParams parameters)
        {
            return handler.OnReloadPostData(parameters);
        }

        public CloseStatus OnColorChooser(ColorChooserParams parameters)
        {
            return handler.OnColorChooser(parameters);
        }

        public CloseStatus OnSelectCertificate(CertificatesDialogParams parameters)
        {
            return handler.OnSelectCertificate(parameters);
        }

    }
}
