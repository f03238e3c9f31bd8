/*
 * Starts the Windows Forms client: enables visual styles, sets GDI+ text rendering off by default,
 * then runs the message loop with an MDIParent window.
 */
using System;
using System.Windows.Forms;

using M1CardClient.Manage;
using HelpTools;
using System.Web.Security;
using Common = M1CardClient.Manage.Common;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web.Script.Serialization;

namespace M1CardClient
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, otherwise the framework throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MDIParent());
        }

    }
}
