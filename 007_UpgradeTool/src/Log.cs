using System;
using System.IO;

namespace UpgradeTool
{
    public class Log
    {
        /// <summary>
        /// The log folder is not created here; if it is absent, the append fails and is only
        /// reported to the console.
        /// </summary>
        private static string logFile = System.Windows.Forms.Application.StartupPath + "\\log\\upgradetool.log";

        public static void WriteLog(string content)
        {
            try
            {
                System.IO.File.AppendAllText(logFile, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "  " + content + "\r\n");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + "\r\n" + e.StackTrace);
            }
        }
    }
}
