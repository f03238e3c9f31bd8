/*
 * Starts the application either as the main client or, when the first argument is diancaibao, as
 * the frmDianCaiBao service. First, a true result from Common.SetBindingsNodeXML restarts the
 * process. judgeStart and restartMain find earlier instances by window title and through the PList
 * section of process.ini, whose Main and DianCaiBao keys Main fills with the current process ID.
 * The main path runs InitDataBaseForm. Unless that form sets IsExit, it then launches
 * UpgradeTool.exe, initializes the browser engine and runs MainForm.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace AlsaTec
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {

            if (Common.SetBindingsNodeXML(Directory.GetCurrentDirectory()))
            {
                Application.Restart();
                return;
            }
            // When another instance is found, a second service instance shows a message and exits.
            // For the main client, the user may choose to kill the earlier instance through
            // restartMain and go on starting; otherwise this process exits.
            if (!judgeStart(args))
            {
                //如果启动的是点菜宝服务进程
                if (!Equals(null, args) && args.Length != 0 && ("diancaibao").Equals(args[0]))
                {
                    MessageBox.Show("点菜宝服务程序已经在运行！", "退出程序", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else
                {
                    String name="obvilix";
                    // The name in the prompt comes from the oem section of oem/info.ini when that
                    // file exists. The value read is limited by the builder's capacity of 55
                    // characters.
                    if (File.Exists(Directory.GetCurrentDirectory() + "\\oem\\info.ini"))
                    {
                        IniFileHelper file = new IniFileHelper(Directory.GetCurrentDirectory() + "\\oem\\info.ini");
                        StringBuilder sb = new StringBuilder(55);
                        file.GetIniString("oem", "simplename", "", sb, sb.Capacity);
                        name = sb.ToString();
                    }

                    if (MessageBox.Show( name+"餐饮管理客户端已在运行,需要重启程序吗？", "退出程序", MessageBoxButtons.YesNo,
                            MessageBoxIcon.Error) == DialogResult.Yes)
                    {
                        restartMain();
                    }
                    else
                        return;
                }
            }


            //入口
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (!Equals(null, args) && args.Length != 0)
            {
                ////如果启动的是点菜宝服务进程
                if (("diancaibao").Equals(args[0]))
                {
                    // Existing WX600 processes are killed and this process's ID is stored under
                    // DianCaiBao before the service form runs. Main returns when that form closes
                    // and skips the main client path.
                    clearDianCaiBaoProgram();
                    INIOperationClass.INIWriteValue(Application.StartupPath + "\\process.ini", "PList", "DianCaiBao", Process.GetCurrentProcess().Id.ToString() ?? "");
                    Common.IsDianCaiBaoProgram = true;
                    Application.Run(new AlsaTec.DianCaiBao.frmDianCaiBao(true));
                    return;
                }
            }
            try
            {

                InitDataBaseForm init = new InitDataBaseForm();
                // The Main key is written before the init form runs, so a second launch during
                // initialization already finds this PID.
                INIOperationClass.INIWriteValue(Application.StartupPath + "\\process.ini", "PList", "Main", Process.GetCurrentProcess().Id.ToString() ?? "");
                Application.Run(init);
                if (!init.IsExit)
                {
                    try
                    {
                        //运行升级程序
                        string procname = Process.GetCurrentProcess().ProcessName;
                        // The upgrade tool gets this process's name as its argument; if it fails
                        // to start, the error is logged and startup continues.
                        Process.Start("UpgradeTool.exe", procname);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog("Main:" + ex.ToString());
                    }
                    InitWebSetting();
                    Application.Run(new MainForm());
                }


            }
            catch (Exception ex)
            {
                // Any exception that escapes the forms is logged, and Main then ends.
                Log.WriteLog("Main:" + ex.ToString());
            }
        }

        /// <summary>
        /// Calls SetProcessDPIAware only when useDPI is 1 and the primary screen is at most 1920
        /// wide. A browsertype of 0, also the default, initializes CefBrowser, and 1 initializes
        /// NetBrowser; any other value initializes neither.
        /// </summary>
        private static void InitWebSetting()
        {
            try
            {
                if (Equals(Common.getLocalSettings("useDPI", "0"), "1") && PrimaryScreen.DESKTOP.Width <= 1920)
                    MyBrowser.SetProcessDPIAware();
                //根据配置选择打开的内核类型
                if (Equals(Common.getLocalSettings("browsertype", "0"), "0"))
                    CefBrowser.InitSettings();
                if (Equals(Common.getLocalSettings("browsertype", "0"), "1"))
                    NetBrowser.InitSettings();
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex.ToString());
            }
        }

        /// <summary>
        /// Shows InitDataBaseForm modally. With a store ID and a successful request, it does so
        /// only when the returned HandleResult reports completeSuccess. Without a store ID, or when
        /// the request fails, it shows the form in every case.
        /// </summary>
        private static void InitSetting()
        {
            try
            {
                string storeIDStr = Common.getStoreID();
                if (!string.IsNullOrEmpty(storeIDStr))
                {
                    ResponsedResult rtnStr = Common.GetHttp("http://financetestv2.example/AjaxHandler.ashx?methodName=GetCCXWhiteAdvertisement&storeid=" + storeIDStr + "&type=0");
                    if (rtnStr.result)
                    {
                        HandleResult handleResult = Common.ToObject<HandleResult>(rtnStr.value.ToString());
                        if (handleResult.completeSuccess())
                        {
                            InitDataBaseForm f = new InitDataBaseForm();
                            f.ShowDialog();
                        }
                        return;
                    }
                }
                InitDataBaseForm ff = new InitDataBaseForm();
                ff.ShowDialog();

            }
            catch (Exception ex)
            {
                Log.WriteLog("initSetting:" + ex.ToString());
            }
        }

        /// <summary>
        /// 关闭AlsaTec客户端
        /// </summary>
        public static bool restartMain()
        {
            bool flag = false;

           

            string pid = INIOperationClass.INIGetStringValue(Application.StartupPath + "\\process.ini", "PList", "Main", "-1");
            int processid = -1;
            try
            {
                // A stored PID that cannot be parsed leaves processid at -1.
                processid = int.Parse(pid);
            }
            catch { }
            // Only the first process whose window title matches, or whose ID is the stored Main
            // PID, is killed; true means such a process was found.
            foreach (Process pp in Process.GetProcesses())
            {
                if (((pp.MainWindowTitle ?? "").Contains("菜嬷嬷餐饮管理系统")) || (pp.Id == processid))
                {
                    //强制关闭当前AlsaTec客户端
                    #region 关闭程序
                    pp.Kill();

                    #endregion

                    flag = true;
                    break;
                }
            }

            return flag;
        }

        /// <summary>
        /// 清除DianCaiBao客户端程序
        /// </summary>
        private static void clearDianCaiBaoProgram()
        {
            // Each process named WX600 is killed; an error on one process is logged and the loop
            // goes on with the rest.
            Process[] processList = Process.GetProcesses();
            foreach (Process pro in processList)
            {
                try
                {
                    if (string.Equals(pro.ProcessName, "WX600"))
                    {
                        pro.Kill();
                    }
                }
                catch (System.Exception ex)
                {
                    Log.WriteLog("program clearDianCaiBaoProgram():\r\n" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Returns false when any process with this executable's name has a window title containing
        /// processName or has the PID stored for this mode in process.ini.
        /// </summary>
        private static bool judgeStart(string[] args)
        {
            string processName = "";
            int pid = -1;
            string pidstr = "";
            if (!Equals(null, args) && args.Length != 0)
            {
                ////如果启动的是点菜宝服务进程
                if (("diancaibao").Equals(args[0]))
                {
                    processName = "点菜宝服务";
                    pidstr = INIOperationClass.INIGetStringValue(Application.StartupPath + "\\process.ini", "PList", "DianCaiBao", "-1");
                }
            }
            else
            {
                processName = "菜嬷嬷餐饮管理系统";
                pidstr = INIOperationClass.INIGetStringValue(Application.StartupPath + "\\process.ini", "PList", "Main", "-1");
            }
            // A missing or non-numeric PID leaves pid at -1, so only the title test can match.
            if (!string.IsNullOrEmpty(pidstr))
            {
                try
                {
                    pid = int.Parse(pidstr);
                }
                catch { }
            }




            bool isAllow = true;
            int count = 0;
            Process[] processList = Process.GetProcesses();
            foreach (Process pro in processList)
            {
                // The process running this code also matches by name; when the PID in process.ini
                // is stale, it matches only through its window title, which is usually empty this
                // early.
                // Mono reads the name of a process live: one that has exited meanwhile throws.
                string proName;
                try { proName = pro.ProcessName; } catch (InvalidOperationException) { continue; }
                if (string.Equals(proName, Process.GetCurrentProcess().ProcessName))
                {
                    // Mono gives a null title for a process without a window.
                    if ((pro.MainWindowTitle ?? "").Contains(processName) || pro.Id == pid)
                        count++;
                }
            }

            if(count>0)
            {
                isAllow = false;
            }
            return isAllow;
        }
    }

}
