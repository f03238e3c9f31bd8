/*
 * Runs a setup routine from the folder holding the executable, then opens MainForm. It records the
 * user's Documents folder as the log location and the executable's folder as the base path,
 * extracts an archive there, and launches a batch file to register a report control. InitPath must
 * run first, because every later step and every log write reads the two static paths it sets.
 * Extraction and registration catch and log their own exceptions, so the form still opens after
 * they fail. A further routine starts a local SQL Server Express service, adjusts the sa login
 * and, when the CanYin database is absent, builds it from a script split on GO lines.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using ICSharpCode.SharpZipLib;

namespace WelvaLix
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.IO;
    using System.ServiceProcess;
    using System.Windows.Forms;
    using ICSharpCode.SharpZipLib;

    class Program
    {
        /// <summary>
        /// Holds the executable's directory with a trailing backslash, so file names can be
        /// appended directly. It is empty until InitPath runs.
        /// </summary>
        internal static string filePath = "";
        /// <summary>
        /// Stays empty until InitPath sets it. Until then, a WriteLog call fails inside its own
        /// catch and reaches only the console.
        /// </summary>
        internal static string logFile = "";
        [STAThread]
        static void Main(string[] args)
        {
            Console.WriteLine("正在安装必要的运行环境，请勿关闭本窗口！");
            // The order matters: both later steps build their file paths from filePath.
            try
            {

                InitPath();
                UnZipFiles();
                RegistRMReport();

            }
            catch (Exception e)
            {

                Console.WriteLine(e.Message + "\r\n" + e.StackTrace);
                WriteLog(e.Message + "\r\n" + e.StackTrace);
                // Returning here skips the form, so an exception escaping these steps ends the
                // program after it is printed and logged.
                return;
            }
            MainForm form = new MainForm();
            Application.Run(form);

        }

        private static void InitPath()
        {
            string userPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            // The backslash is added only when missing, so the log file name attaches directly to
            // the folder path.
            if (!userPath.EndsWith("\\"))
                userPath += "\\";
            logFile = userPath + "dalvedexinstall.log";
            WriteLog("开始获取安装信息\r\n");
            // Assembly.Location is the full path of the running executable, and DirectoryName
            // drops the file name.
            FileInfo file = new FileInfo(typeof(Program).Assembly.Location);
            filePath = file.DirectoryName;
            if (!filePath.EndsWith("\\"))
                filePath += "\\";
        }

        /// <summary>
        /// 解压缩前台文件
        /// </summary>
        private static void UnZipFiles()
        {
            WriteLog("开始解压缩文件：" + filePath + "\r\n");
            string zipFile = filePath + "QianTai.zip";
            // A missing archive is only logged and does not count as an error, so the installer
            // goes on to register the control.
            if (!System.IO.File.Exists(zipFile))
            {
                WriteLog(zipFile + " 压缩文件不存在!");
                return;
            }
            try
            {
                UnZipFile unFile = new UnZipFile();
                unFile.UnZip(zipFile, filePath);
            }
            catch (Exception e)
            {
                WriteLog(e.ToString() + "\r\n" + e.StackTrace);
            }
            WriteLog("解压缩文件结束");
        }

        /// <summary>
        /// 注册报表控件
        /// </summary>
        private static void RegistRMReport()
        {
            WriteLog("开始注册报表控件");
            try
            {
                Process process = new Process();
                // Start returns once the batch file is launched. The end message below may be
                // written while the batch file is still running, and its exit code is not read.
                process.StartInfo = new System.Diagnostics.ProcessStartInfo(filePath + "注册RMReport.ocx.bat");
                process.StartInfo.CreateNoWindow = true;
                process.Start();
            }
            catch (System.Exception e)
            {
                WriteLog(e.ToString() + "\r\n" + e.StackTrace);
            }
            WriteLog("报表控件注册结束");
        }


        /// <summary>
        /// 执行SQL服务器数据库时
        /// </summary>
        private static void HandleSQLServer()
        {
            //1：启动SQLServer2005Express服务
            ServiceController controler = new ServiceController("MSSQL$SQLEXPRESS");
            if (controler.Equals(null)) return;
            if (controler.Status != ServiceControllerStatus.Running)
                controler.Start();
            SqlConnection cnn = new SqlConnection("Data Source=.\\SQLExpress;Initial Catalog=master;Integrated Security=True");
            cnn.Open();
            SqlCommand cmd = cnn.CreateCommand();
            // These statements enable the sa login, set its password without the policy check, and
            // write LoginMode 2 (mixed authentication) to the instance registry.
            cmd.CommandText = "ALTER LOGIN sa ENABLE";
            cmd.ExecuteNonQuery();
            cmd.CommandText = "ALTER LOGIN sa WITH CHECK_POLICY=OFF";
            cmd.ExecuteNonQuery();
            cmd.CommandText = "ALTER LOGIN sa WITH PASSWORD = 'sa'";
            cmd.ExecuteNonQuery();
            cmd.CommandText = "xp_instance_regwrite N'HKEY_LOCAL_MACHINE',N'Software\\Microsoft\\MSSQLServer\\MSSQLServer',N'LoginMode', REG_DWORD, 2";
            cmd.ExecuteNonQuery();
            // The query returns 1 when CanYin exists and 0 otherwise. If no row comes back, exists
            // stays -1 and no database is created.
            cmd.CommandText = "IF EXISTS (SELECT * FROM sysdatabases  WHERE name='CanYin') " +
                             "SELECT TOP 1 1 E FROM sysdatabases WHERE name='CanYin' " +
                            "ELSE " +
                            "SELECT TOP 1 0 E FROM sysdatabases";

            SqlDataReader cmdReader = cmd.ExecuteReader();
            Int32 exists = -1;
            if (cmdReader.Read())
                exists = cmdReader.GetInt32(0);
            cmdReader.Close();
            if (exists == 0)
            {
                cmd.CommandText = "CREATE DATABASE CanYin";
                cmd.ExecuteNonQuery();
                // Switching to the new database makes the script's unqualified objects land in
                // CanYin rather than master.
                cnn.ChangeDatabase("CanYin");
                string varFile = filePath + "patches\\createdatabase.sql";
                ExecuteSqlFile(varFile, cnn);
            }

            cnn.Close();
        }

        /// <summary>
        /// 执行SQL脚本文件
        /// </summary>
        /// <param name="varFileName"></param>
        /// <param name="conn"></param>
        private static void ExecuteSqlFile(string varFileName, SqlConnection conn)
        {
            StreamReader sqlReader = null;
            ArrayList aSqlList = new ArrayList();
            sqlReader = File.OpenText(varFileName);
            string sqlstr = "";
            string rowstr = "";

            // Blank lines are skipped, and a line equal to exactly "GO" ends a batch. For the
            // lines "A", "GO", "B", the list holds only "A\r\n", because text after the last GO is
            // never added.
            while (sqlReader.Peek() > -1)
            {
                rowstr = sqlReader.ReadLine();
                if (rowstr == "")
                    continue;
                if (rowstr == "GO")
                {
                    aSqlList.Add(sqlstr);
                    sqlstr = "";
                }
                else
                {
                    sqlstr += rowstr;
                    sqlstr += "\r\n";
                }
            }
            sqlReader.Close();

            // 启动事务
            SqlTransaction sqlTrans = conn.BeginTransaction();
            // 创建新的SQL命令对象
            SqlCommand sqlCmd = conn.CreateCommand();
            // 指定上面创建的事务
            sqlCmd.Transaction = sqlTrans;
            // 执行含有事务的SQL命令
            // 如果出错脚本执行将中断
            foreach (string s in aSqlList)
            {
                sqlCmd.CommandText = s;
                sqlCmd.ExecuteNonQuery();
            }
            // Commit is reached only after every batch succeeds. An exception propagates before
            // this line.
            sqlTrans.Commit();
        }

        private static void WriteLog(string content)
        {
            try
            {
                // AppendAllText creates the file if it is missing. Entries are not separated
                // unless the caller includes line breaks.
                System.IO.File.AppendAllText(logFile, content);
            }
            catch (System.Exception exxx)
            {
                Console.WriteLine(exxx.Message + "\r\n" + exxx.StackTrace);
            }
        }
    }
}
