// Stand-in for CefSharp (the Chromium browser control of the AlsaTec pages), which cannot be had
// here. It renders nothing: the control records the scripts the program sends to the page and
// reports a load as finished when an address is loaded. Only the members AlsaTec calls.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CefSharp
{
    public enum LogSeverity { Disable = 99 }

    public class CefSettings
    {
        public string BrowserSubprocessPath { get; set; }
        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
        public int RemoteDebuggingPort { get; set; }
        public string Locale { get; set; }
        public string CachePath { get; set; }
        public LogSeverity LogSeverity { get; set; }
    }

    public static class Cef
    {
        public static bool IsInitialized { get; private set; }

        public static bool Initialize(CefSettings settings)
        {
            IsInitialized = true;
            return true;
        }

        public static void Shutdown()
        {
            IsInitialized = false;
        }
    }

    public class BrowserSettings
    {
        public bool FileAccessFromFileUrlsAllowed { get; set; }
    }

    public class FrameLoadEndEventArgs : EventArgs { }

    public interface IWebBrowser
    {
        void Load(string url);
    }

    public interface IContextMenuParams { }

    public interface IMenuHandler { }
    public interface IJsDialogHandler { }

    public interface IDownloadHandler { }
}

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        /// <summary>Scripts the program sent to the page ("javascript:..." loads and ExecuteScriptAsync).</summary>
        public readonly List<string> Scripts = new List<string>();

        public ChromiumWebBrowser(string address) { Address = address; }

        public string Address { get; private set; }
        public BrowserSettings BrowserSettings { get; set; }
        public IMenuHandler MenuHandler { get; set; }
        public IJsDialogHandler JsDialogHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public void RegisterJsObject(string name, object objectToBind) { }

        public void Load(string url)
        {
            if (url != null && url.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase))
            {
                lock (Scripts) Scripts.Add(url);
                return;
            }
            Address = url;
            if (FrameLoadEnd != null) FrameLoadEnd(this, new FrameLoadEndEventArgs());
        }

        public void ExecuteScriptAsync(string script)
        {
            lock (Scripts) Scripts.Add(script);
        }

        public void Reload()
        {
            Load(Address);
        }

        public void ShowDevTools() { }
    }
}
