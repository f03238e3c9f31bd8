/*
 * Starts the upgrade window for the client process named in the first argument, and exits without
 * showing anything when no argument is given.
 */
using System;
using System.Windows.Forms;

namespace UpgradeTool
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。args[0]: 要升级的客户端的进程名(AlsaTec 以自己的进程名启动本程序)
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length == 0)
                return;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new UpgradeForm(args[0]));
        }
    }
}
