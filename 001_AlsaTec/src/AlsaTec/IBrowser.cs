/*
 * Abstraction over a browser engine that hosts its WinForms control and exposes page loading,
 * script execution, dev tools and a load-completed callback.
 */
using System.Windows.Forms;

namespace AlsaTec
{
    public interface IBrowser
    {
        Control GetControl();
        void Load(string url);
        void ExecuteScript(string js);
        void ExecuteScriptAsync(string js);
        E_BROWSER_TYPE BrowserType { get; }
        void ShowDevTools();
        void SetLoadCompletedEvent(LoadCompleteEventHanler handler);
        string Url { get; }
        void Reload();
    }
}
