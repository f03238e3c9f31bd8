/*
 * Defines the shared base for the three embedded engines and the factory that chooses among them.
 * CreateBrowser reads the local browsertype setting and builds a CefBrowser, IEBrowser or
 * NetBrowser; each constructor stores the default URL and then calls the subclass's Init, which
 * creates the engine control. Each engine forwards its own page-loaded event to CompleteLoad,
 * which raises LoadCompleted for the handlers added through the event or SetLoadCompletedEvent.
 * DialogTitle is static, so one title is shared by the dialog handlers of every instance.
 */
using System;
using System.Windows.Forms;

namespace AlsaTec
{
    public abstract class MyBrowser : IBrowser
    {
        /// <summary>
        /// 加载完成事件
        /// </summary>
        public event LoadCompleteEventHanler LoadCompleted;
        /// <summary>
        /// 设置DPI感知
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        public static extern int SetProcessDPIAware();
        /// <summary>
        /// 默认访问的url
        /// </summary>
        protected string defaultUrl;
        /// <summary>
        /// 创建自己的浏览器
        /// </summary>
        /// <param name="defaultUrl">浏览器默认访问地址</param>
        /// <param name="objectToBind">绑定的js对象地址</param>        
        public static IBrowser CreateBrowser(string defaultUrl, object objectToBind)
        {            
            E_BROWSER_TYPE browserType = E_BROWSER_TYPE.Cef;
            // "2" selects IE only when GetBrowserVersion reports at least 11, "1" selects
            // DotNetBrowser, and anything else, including the default "0", keeps Cef; e.g. "2" on
            // a machine with IE 10 still gives Cef.
            if (object.Equals(Common.getLocalSettings("browsertype", "0"), "2") && IEBrowser.GetBrowserVersion() >= 11) browserType = E_BROWSER_TYPE.IE;
            else if (object.Equals(Common.getLocalSettings("browsertype", "0"), "1")) browserType = E_BROWSER_TYPE.DotNetBrowser;

            IBrowser myBrowser = null;
            switch (browserType)
            {
                case E_BROWSER_TYPE.Cef:
                    myBrowser = new CefBrowser(defaultUrl, objectToBind);
                    break;
                case E_BROWSER_TYPE.IE:
                    myBrowser = new IEBrowser(defaultUrl, objectToBind);
                    break;
                case E_BROWSER_TYPE.DotNetBrowser:
                    myBrowser = new NetBrowser(defaultUrl, objectToBind);
                    break;
                default:
                    myBrowser = new CefBrowser(defaultUrl, objectToBind);
                    break;
            }
            return myBrowser;
        }

        /// <summary>
        /// 对话框标题
        /// </summary>
        public static string DialogTitle { get; set; }
        /// <summary>
        /// 浏览器类型
        /// </summary>
        public E_BROWSER_TYPE BrowserType { get; protected set; }
        /// <summary>
        /// Url
        /// </summary>
        public virtual string Url
        {
            get
            {
                // Used unless a subclass overrides Url; CefBrowser returns the control's current
                // address instead of this stored value.
                return defaultUrl;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="defaultUrl">浏览器默认访问地址</param>
        /// <param name="objectToBind">绑定的js对象地址</param>        
        public MyBrowser(string defaultUrl,  object objectToBind)
        {
            // defaultUrl is stored before Init runs; Init is a virtual call made from this
            // constructor, so it executes before the subclass constructor body and must not rely
            // on anything that body sets.
            this.defaultUrl = defaultUrl;
            Init(defaultUrl, objectToBind);
        }

        /// <summary>
        /// 加载完成通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CompleteLoad(object sender, EventArgs e)
        {
            // Raising is skipped when nothing has subscribed; handlers receive the engine's own
            // sender and event args unchanged.
            if (!object.Equals(null, this.LoadCompleted)) this.LoadCompleted(sender, e);
        }
        /// <summary>
        /// 设置加载完成事件
        /// </summary>
        /// <param name="handler">事件委托</param>
        public void SetLoadCompletedEvent(LoadCompleteEventHanler handler)
        {
            // Handlers accumulate, so adding the same handler twice makes it run twice per
            // completed load.
            this.LoadCompleted += handler;
        }

        /// <summary>
        /// 初始化，必须绑定JS对象
        /// </summary>
        /// <param name="defaultUrl"></param>        
        /// <param name="objectToBind">绑定的JS对象</param>
        protected abstract void Init(string defaultUrl, object objectToBind);
        /// <summary>
        /// 获取浏览器控件
        /// </summary>
        /// <returns></returns>
        public abstract System.Windows.Forms.Control GetControl();
        
		/// <summary>
		/// 加载指定的页面
		/// </summary>
        /// <param name="url"></param>
		public abstract void Load(string url);
        /// <summary>
        /// 执行JS代码，异步执行
        /// </summary>
        /// <param name="url"></param>
        public abstract void ExecuteScriptAsync(string url);
        public abstract void ShowDevTools();

        /// <summary>
        /// 执行JS代码,异步执行
        /// </summary>
        /// <param name="js"></param>
        public abstract void ExecuteScript(string js);
        /// <summary>
        /// 刷新当前的页面
        /// </summary>
        public virtual void Reload()
        {

        }

    }
}
