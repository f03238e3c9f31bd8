/*
 * Wraps the WinForms WebBrowser control, which runs on the installed Internet Explorer engine,
 * behind the MyBrowser contract. The first access to the type runs a static constructor that
 * writes per-executable emulation and clip-children switches under the current user's Internet
 * Explorer FeatureControl key and starts a hidden cache-clearing command. Init, called from the
 * base constructor, builds the control, binds the scripting object, starts navigation to the
 * default URL and forwards DocumentCompleted to CompleteLoad. GetBrowserVersion reads the
 * installed major version from the local machine registry, and the factory in MyBrowser uses it to
 * decide whether this engine may be chosen.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32;

namespace AlsaTec
{
    /// <summary>
    /// IE浏览器
    /// </summary>
    public class IEBrowser : MyBrowser
    {
        private System.Windows.Forms.WebBrowser _browser;       
        /// <summary>
        /// The base constructor calls Init first, so _browser already exists and is navigating
        /// before BrowserType is set here.
        /// </summary>
        public IEBrowser(string defaultUrl, object objectToBind)
            : base(defaultUrl, objectToBind)
        {
            BrowserType = E_BROWSER_TYPE.IE;
        }

        public override void ExecuteScriptAsync(string url)
        {
            
        }     
        public override System.Windows.Forms.Control GetControl()
        {
            return this._browser;
        }
        public override void Load(string url)
        {
        }
        public override void ShowDevTools()
        {
            
        }
        protected override void Init(string defaultUrl, object objectToBind)
        {
            this._browser = new System.Windows.Forms.WebBrowser();
            _browser.Dock = System.Windows.Forms.DockStyle.Fill;   // 控件停靠
            _browser.ScriptErrorsSuppressed = true;    // 抑制脚本问题
            _browser.ScrollBarsEnabled = false;   // 溢出隐藏
            // Page script reaches objectToBind through window.external, the bridge this control
            // provides.
            _browser.ObjectForScripting = objectToBind; // js交互对象            
            _browser.DocumentCompleted += Browser_DocumentCompleted;            
            // Setting Url starts navigation to the default address, and Refresh then reloads the
            // current page.
            this._browser.Url = new Uri(defaultUrl);
            this._browser.Refresh();
        }
        /// <summary>
        /// 加载完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Browser_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            this.CompleteLoad(sender, e);
        }

        /// <summary>
        /// Runs once, before the first instance is built or any static member such as
        /// GetBrowserVersion is used, so even the version check in MyBrowser.CreateBrowser writes
        /// the registry values and clears the cache.
        /// </summary>
        static IEBrowser()
        {
            // 11000 matches none of the cases 7 to 11 in GeoEmulationModee, so the switch keeps
            // its starting value and 11000 is written.
            SetWebBrowserFeatures(11000);
            ClearCache();
        }
        /// <summary>
        /// 清除缓存
        /// </summary>
        public static void ClearCache()
        {
            ShellExecute(IntPtr.Zero, "open", "rundll32.exe", "InetCpl.cpl,ClearMyTracksByProcess 8", "", E_Show_Commands.SW_HIDE);
        }
        private static void SetWebBrowserFeatures(int ieVersion)
        {
            // Returns early when not at runtime, such as in the forms designer, so design-time
            // hosts write no registry values.
            if (LicenseManager.UsageMode != LicenseUsageMode.Runtime)
                return;

            // The registry value name is the executable's file name, so these settings apply only
            // to this program and only for the current user.
            var appName = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);

            var featureControlRegKey = @"HKEY_CURRENT_USER\" +
                    @"Software\Microsoft\Internet Explorer\Main\" +
                    @"FeatureControl\";

            uint ieMode = GeoEmulationModee(ieVersion);

            Registry.SetValue(featureControlRegKey + "FEATURE_BROWSER_EMULATION", appName, ieMode, RegistryValueKind.DWord); // 浏览器模式
            Registry.SetValue(featureControlRegKey + "FEATURE_ENABLE_CLIPCHILDREN_OPTIMIZATION", appName, 1, RegistryValueKind.DWord);  // 控件闪烁问题，打开此开关   
        }
        /// <summary>
        /// 获取IE版本
        /// </summary>
        /// <returns></returns>
        public static int GetBrowserVersion()
        {
            int ieVer = 0;
            // Opened read-only under HKLM; svcVersion is preferred and Version is the fallback,
            // and an ApplicationException is thrown when neither exists.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer",
                                                                      RegistryKeyPermissionCheck.ReadSubTree, System.Security.AccessControl.RegistryRights.QueryValues))
            {
                object value = key.GetValue("svcVersion");
                if (value == null)
                {
                    value = key.GetValue("Version");
                    if (value == null) throw new ApplicationException("Microsoft Internet Explorer is required!");
                }
                // Only the text before the first dot is parsed, e.g. "11.0" gives 11; unparsable
                // text leaves ieVer at 0.
                int.TryParse(value.ToString().Split('.')[0], out ieVer);
            }
            return ieVer;
        }
        /// <summary>
        /// Maps a major version from 7 to 11 to the emulation value written to the registry; any
        /// other number keeps the starting value 11000.
        /// </summary>
        private static uint GeoEmulationModee(int browserVersion)
        {
            uint mode = 11000;

            switch (browserVersion)
            {
                case 7:
                    mode = 7000; // Webpages containing standards-based !DOCTYPE directives are displayed in IE7 Standards mode.
                    break;
                case 8:
                    mode = 8000; // Webpages containing standards-based !DOCTYPE directives are displayed in IE8 mode.
                    break;
                case 9:
                    mode = 9000; // Internet Explorer 9. Webpages containing standards-based !DOCTYPE directives are displayed in IE9 mode.
                    break;
                case 10:
                    mode = 10000; // Internet Explorer 10. Webpages containing standards-based !DOCTYPE directives are displayed in IE10 mode
                    break;
                case 11:
                    mode = 11000; // Internet Explorer 11. Webpages containing standards-based !DOCTYPE directives are displayed in IE11 mode.
                    break;
            }

            return mode;
        }

        /// <summary>
        /// Win32 ShellExecute; ClearCache passes SW_HIDE so rundll32 runs without a visible window,
        /// and the call returns without waiting for it to finish.
        /// </summary>
        [DllImport("shell32.dll")]
        private static extern IntPtr ShellExecute(IntPtr hwnd,
                                                  string lpOperation,
                                                  string lpFile,
                                                  string lpParameters,
                                                  string lpDirectory,
                                                  E_Show_Commands nShowCmd);

        /// <summary>
        /// 执行JS代码
        /// </summary>
        /// <param name="js"></param>
        public override void ExecuteScript(string js)
        {
            
        }

        public override void Reload()
        {
            // Reloads the page currently shown in the control.
            this._browser.Refresh();
        }
    }
}
