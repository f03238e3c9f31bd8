// Stand-in for DotNetBrowser 1.x (the Chromium browser control used with browsertype 1), which cannot
// be had here. It renders nothing: loading an address creates the script context and reports the
// document as loaded. Only the members AlsaTec calls.
using System;
using System.Windows.Forms;
using DotNetBrowser.Events;

namespace DotNetBrowser.Events
{
    public class LoadEventArgs : EventArgs { }
    public class ScriptContextEventArgs : EventArgs { }
}

namespace DotNetBrowser
{
    public enum BrowserType { HEAVYWEIGHT }
    public enum CloseStatus { OK, CANCEL }

    public static class BrowserPreferences
    {
        public static void SetChromiumSwitches(params string[] switches) { }
    }

    public static class BrowserFactory
    {
        public static Browser Create(BrowserType type) { return new Browser(); }
    }

    public class Preferences
    {
        public bool FireKeyboardEventsEnabled { get; set; }
        public bool FireMouseEventsEnabled { get; set; }
    }

    public class CacheStorage
    {
        public void ClearCache() { }
    }

    public class JSObject
    {
        /// <summary>
        /// Nothing is stored and true is always returned; the real JSObject sets the property on
        /// the page's JavaScript object.
        /// </summary>
        public bool SetProperty(string name, object value) { return true; }
    }

    public class JSValue
    {
        private readonly JSObject obj;
        public JSValue(JSObject obj) { this.obj = obj; }
        public JSObject AsObject() { return obj; }
    }

    public class Browser
    {
        public string URL { get; private set; }
        public DialogHandler DialogHandler { get; set; }
        public DownloadHandler DownloadHandler { get; set; }
        public ContextMenuHandler ContextMenuHandler { get; set; }
        public Preferences Preferences { get; } = new Preferences();
        public CacheStorage CacheStorage { get; } = new CacheStorage();
        public event EventHandler<LoadEventArgs> DocumentLoadedInMainFrameEvent;
        public event EventHandler<ScriptContextEventArgs> ScriptContextCreated;

        /// <summary>
        /// Both events are raised synchronously on the calling thread before LoadURL returns; in
        /// DotNetBrowser they arrive later, after Chromium has loaded the page.
        /// </summary>
        public void LoadURL(string url)
        {
            URL = url;
            if (ScriptContextCreated != null) ScriptContextCreated(this, new ScriptContextEventArgs());
            if (DocumentLoadedInMainFrameEvent != null) DocumentLoadedInMainFrameEvent(this, new LoadEventArgs());
        }

        public void Reload() { LoadURL(URL); }
        public void ReloadIgnoringCache() { if (URL != null) Reload(); }

        /// <summary>
        /// The script is not run; DotNetBrowser executes it in the page.
        /// </summary>
        public void ExecuteJavaScript(string script) { }

        /// <summary>
        /// Whatever the script, an empty object comes back, where DotNetBrowser returns the
        /// script's evaluated result.
        /// </summary>
        public JSValue ExecuteJavaScriptAndReturnValue(string script)
        {
            return new JSValue(new JSObject());
        }
    }

    public class DialogParams
    {
        public string Url { get; set; }
        public string Message { get; set; }
        public CloseStatus Status { get; set; }
    }
    public class UnloadDialogParams : DialogParams { }
    public class PromptDialogParams : DialogParams { }
    public class FileChooserParams : DialogParams { }
    public class ReloadPostDataParams : DialogParams { }
    public class ColorChooserParams : DialogParams { }
    public class CertificatesDialogParams : DialogParams { }

    public interface DialogHandler { }
    public interface DownloadHandler { }
    public interface ContextMenuHandler { }
}

namespace DotNetBrowser.WinForms
{
    public class WinFormsBrowserView : Control
    {
        public WinFormsBrowserView(Browser browser) { Browser = browser; }
        public Browser Browser { get; private set; }
    }

    /// <summary>The default dialogs: a page's dialog is answered as its default button would.</summary>
    public class WinFormsDefaultDialogHandler : DialogHandler
    {
        public WinFormsDefaultDialogHandler(Control control) { }
        public CloseStatus OnBeforeUnload(UnloadDialogParams parameters) { return CloseStatus.OK; }
        public CloseStatus OnFileChooser(FileChooserParams parameters) { return CloseStatus.CANCEL; }
        public CloseStatus OnPrompt(PromptDialogParams parameters) { return CloseStatus.CANCEL; }
        public CloseStatus OnReloadPostData(ReloadPostDataParams parameters) { return CloseStatus.OK; }
        public CloseStatus OnColorChooser(ColorChooserParams parameters) { return CloseStatus.CANCEL; }
        public CloseStatus OnSelectCertificate(CertificatesDialogParams parameters) { return CloseStatus.CANCEL; }
    }

    public class WinFormsDefaultDownloadHandler : DownloadHandler
    {
        public WinFormsDefaultDownloadHandler(Control control) { }
    }

    public class WinFormsDefaultContextMenuHandler : ContextMenuHandler
    {
        public WinFormsDefaultContextMenuHandler(Control control, bool allowDevTools) { }
    }
}
