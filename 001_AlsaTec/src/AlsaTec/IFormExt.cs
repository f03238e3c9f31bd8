/*
 * Operations the main window offers to other code: toasts and message boxes, URL and tab handling,
 * window control, login info, a file dialog, a timer switch and marshalling onto its UI thread.
 */
using System;
using System.Windows.Forms;

namespace AlsaTec
{
    public interface IFormExt
    {
        void ShowToast(string msg);
        void InitParam();
        void LoadUrl(string url);
        /// <summary>
        /// This overload picks the tab by E_TAB_TYPE, while AddTab and CloseTab take the tab type
        /// as a plain int.
        /// </summary>
        void LoadUrl(E_TAB_TYPE type, string url);
        void setMqTimer(bool isStart);
        void Minimize();
        void CloseWindow();
        void opeDianCaiBao(bool autoStart);
        void AddTab(int tabType, string text, string url);
        void CloseTab(int tabType);
        void CloseAllTab();
        void ShowErrorMessage(string msg);
        void ShowMessageBox(string msg, string title);
        void setLoginInfo(string info);
        string getLoginInfo();
        void openFileDialog();
        void showAlertMessageForm(string content);
        void showForm(E_SHOW_FORM_TYPE frmType);
        void invalidataNow();
        void focus();
        IWin32Window getWindow();
        /// <summary>
        /// Mirrors Control.BeginInvoke, so callers on other threads can queue a delegate onto the
        /// window's UI thread.
        /// </summary>
        IAsyncResult BeginInvoke(Delegate method);
    }
}
