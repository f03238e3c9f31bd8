/*
 * Appends timestamped entries to one text file per day under a log folder in the current working
 * directory, and lets no logging error reach the caller.
 */
using System;
using System.IO;

namespace HelpTools
{
    /// <summary>
    /// 日志：按日期写入当前目录下的 log\yyyyMMdd.txt
    /// </summary>
    class Log
    {
        /// <summary>
        /// The lock lets only one thread of this process write at a time, so two entries cannot
        /// interleave in the file.
        /// </summary>
        private static readonly object SequenceLockLog = new object();

        public static void WriteLog(string content)
        {
            lock (SequenceLockLog)
            {
                try
                {
                    string path = Directory.GetCurrentDirectory() + @"\log\";
                    Directory.CreateDirectory(path);
                    File.AppendAllText(path + DateTime.Now.ToString("yyyyMMdd") + ".txt", "添加日期为:" + DateTime.Now.ToString() + "\r\n日志内容为:" + content + "\r\n");
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
        }
    }
}
