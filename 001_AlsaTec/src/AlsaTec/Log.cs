/*
 * Writes diagnostic text to daily files under a log folder in the current directory, prunes old
 * log files and routes operation logs through a queue. Direct writes from WriteLog and WriteLine
 * share one lock and append to a file named by the date. Operation logs become SysLocalLog records
 * that a thread-pool worker takes from the queue. The worker stores each record in the database
 * when SQL Server is in use and the IsWriteLogToDataBase config is "1"; otherwise it appends the
 * record to the Operation folder. The isWriting flag keeps one draining worker active at a time.
 */
using Com.Dalvedex.Data;
using System;
using System.Collections.Concurrent;
using System.IO;

namespace AlsaTec
{
    class Log
    {
        /// <summary>
        /// 写入日志到集合
        /// </summary>
        private static ConcurrentQueue<SysLocalLog> logQueue = new ConcurrentQueue<SysLocalLog>();
        /// <summary>
        /// 是否有线程在执行日志写入
        /// </summary>
        private static bool isWriting = false;

        /// <summary>
        /// 线程锁定辅助对象
        /// </summary>
        private static readonly object SequenceLockLog = new object();

        /// <summary>
        /// Writes into the root log folder by passing an empty folder name.
        /// </summary>
        public static void WriteLog(string content)
        {
            Log.WriteLog("", content);
        }

        public static void WriteLog(string folderName, string content)
        {
            // All threads in the process share this lock, so entries from concurrent calls are not
            // interleaved within a file.
            lock (SequenceLockLog)
            {
                try
                {
                    var logFileRootPath = Directory.GetCurrentDirectory() + @"\log\";
                    if (!string.IsNullOrEmpty(folderName))
                    {
                        logFileRootPath += folderName + @"/";
                    }

                    // The file name is the local date in yyyyMMdd form, so each day starts a new
                    // file.
                    FileInfo logFileInfo = new FileInfo(logFileRootPath + DateTime.Now.ToString("yyyyMMdd") + ".txt");

                    if (!Directory.Exists(logFileInfo.DirectoryName))
                    {
                        Directory.CreateDirectory(logFileInfo.DirectoryName);
                    }

                    // OpenOrCreate together with the seek to the end appends to an existing day
                    // file instead of overwriting it. FileShare.ReadWrite lets other handles keep
                    // the file open at the same time.
                    using (FileStream stream = new FileStream(logFileInfo.FullName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        StreamWriter writer = new StreamWriter(stream);
                        writer.BaseStream.Seek(0, SeekOrigin.End);
                        writer.WriteLine("=====================================");
                        writer.Write("添加日期为:" + DateTime.Now.ToString() + "\r\n");
                        writer.Write("日志内容为:" + content + "\r\n");
                        writer.WriteLine("=====================================");
                        writer.Flush();
                        writer.Close();
                    }
                }
                catch (Exception ex)
                {
                    // Any I/O error is discarded, so this method never throws to its caller.
                    ex.ToString();
                }
            }
        }

        /// <summary>
        ///  定时删除 一个月前的日记
        /// </summary>
        public static void DeleteLogFile()
        {
            // A missing folder means there is nothing to prune; errors during pruning are written
            // back to the log.
            var path = Directory.GetCurrentDirectory() + @"\log\";
            if (!Directory.Exists(path))
            {
                return;
            }
            try
            {
                DeleteFolderFile(path);
            }
            catch (Exception ex)
            {
                WriteLog("Log DeleteLogFile():\r\n" + ex.ToString());
            }
        }

        /// <summary>
        ///  定时删除 一个月前的日记
        /// </summary>
        public static void DeleteLogFile(string filePath)
        {
            if (!Directory.Exists(filePath))
            {
                return;
            }
            try
            {
                DeleteFolderFile(filePath);
            }
            catch (Exception ex)
            {
                WriteLog("Log DeleteLogFile(filePath):\r\n" + ex.ToString());
            }
        }
        /// <summary>
        /// 删除指定长时间未修改的文件
        /// </summary>
        /// <param name="dir"></param>
        private static void DeleteFolderFile(string dir)
        {
            // Recurses into subfolders and deletes only files; folders stay even when they end up
            // empty.
            if (!Directory.Exists(dir)) { return; }
            foreach (string d in Directory.GetFileSystemEntries(dir))
            {
                if (File.Exists(d))
                {
                    FileInfo fi = new FileInfo(d);

                    DateTime dateTime = fi.CreationTime;
                    dateTime = dateTime.AddMonths(1);
                    // A file is deleted once its creation time plus one month is earlier than now.
                    // For example, a file created on the 10th becomes eligible after the 10th of
                    // the next month.
                    if (dateTime.CompareTo(DateTime.Now) < 0)// 一月
                    {
                        // The read-only attribute is cleared first because File.Delete fails on
                        // read-only files.
                        if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                            fi.Attributes = FileAttributes.Normal;
                        File.Delete(d);
                    }
                } //  如果 是个文件夹
                else
                {
                    DeleteFolderFile(d);
                }
            }
        }

        /// <summary>
        /// Uses the same lock and file naming as WriteLog, but writes the content as one bare line
        /// without the separator and timestamp frame.
        /// </summary>
        public static void WriteLine(string folderName, string content)
        {
            lock (SequenceLockLog)
            {
                try
                {
                    var logFileRootPath = Directory.GetCurrentDirectory() + @"\log\";
                    if (!string.IsNullOrEmpty(folderName))
                    {
                        logFileRootPath += folderName + @"\";
                    }

                    FileInfo logFileInfo = new FileInfo(logFileRootPath + DateTime.Now.ToString("yyyyMMdd") + ".txt");

                    if (!Directory.Exists(logFileInfo.DirectoryName))
                    {
                        Directory.CreateDirectory(logFileInfo.DirectoryName);
                    }

                    using (FileStream stream = new FileStream(logFileInfo.FullName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        StreamWriter writer = new StreamWriter(stream);
                        writer.BaseStream.Seek(0, SeekOrigin.End);
                        writer.Write(content + "\r\n");
                        writer.Flush();
                        writer.Close();
                    }
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
        }

        /// <summary>
        /// 做对应操作时加日志
        /// 如 登录/退出/清理桌台/预订/用餐/结账 等操作
        /// </summary>
        /// <param name="content">日志内容</param>
        /// <param name="userID">操作人ID</param>
        public static void WriteLog(E_LOG_SOURCE source, string content, string userID = "", string memo = "")
        {
            // Without a store ID the entry is dropped silently; a non-numeric store ID makes
            // int.Parse below throw to the caller.
            string storeID = Common.getStoreID();
            if (string.IsNullOrEmpty(storeID))
            {
                return;
            }
            // An empty userID falls back to the current user's ID.
            if (string.IsNullOrEmpty(userID))
            {
                userID = Common.getCurrentUserID();
            }

            SysLocalLog localLog = new SysLocalLog();
            // Each entry gets a new GUID in "N" format, which is 32 hex digits without hyphens.
            localLog.UID = Guid.NewGuid().ToString("N");
            localLog.StoreID = int.Parse(storeID);
            localLog.Source = (int)source;
            localLog.ClientName = Common.GetHostName();
            localLog.Content = content;
            localLog.Memo = memo;
            localLog.AddTime = DateTime.Now;
            localLog.AddUser = userID;

            AddLogToQueue(localLog);
        }

        /// <summary>
        /// 将日志实体添加到日志队列
        /// </summary>
        /// <param name="localLog"></param>
        private static void AddLogToQueue(SysLocalLog localLog)
        {
            // Every call schedules a worker, but BeginWrite lets only one of them drain the queue;
            // the others exit at once.
            logQueue.Enqueue(localLog);
            try
            {
                System.Threading.ThreadPool.QueueUserWorkItem((o) =>
                {
                    BeginWrite();
                });
            }
            catch (Exception ex)
            {
                WriteLog("Log AddLogToQueue():\r\n" + ex.ToString());
            }
        }

        /// <summary>
        /// 从日志队列取出队头的日志逐走写入记录
        /// </summary>
        private static void BeginWrite()
        {
            // The unlocked test skips the lock while a drainer is running. The second test inside
            // the lock stops two workers that both passed the first test from both setting the
            // flag.
            if (isWriting)
            {
                return;
            }
            else
            {
                lock (logQueue)
                {
                    if (isWriting)
                    {
                        return;
                    }
                    else
                    {
                        isWriting = true;
                    }
                }
            }

            try
            {
                // The loop runs until the queue is empty, so entries enqueued during draining are
                // written by the same worker.
                while (!logQueue.IsEmpty)
                {
                    SysLocalLog logModel;
                    bool isSuccess = logQueue.TryDequeue(out logModel);
                    if (isSuccess)
                    {
                        if(DataManager.usingSqlServer 
                            && object.Equals(Common.getSystemConfig("IsWriteLogToDataBase","1"), "1"))
                        {
                            //若项目开启数据库插入日志 则插入日志到数据库 远端请求显示日志信息取数据库
                            string tempContent = logModel.Content;
                            // Only the text after the last "###" goes to the database, so "a###b"
                            // stores "b"; content without "###" is stored whole.
                            var logSplitStrList = logModel.Content.Split(new string[] { "###" }, StringSplitOptions.RemoveEmptyEntries);
                            if (logSplitStrList.Length > 0)
                            {
                                logModel.Content = logSplitStrList[logSplitStrList.Length - 1];
                            }
                            bool isExecutedSuccess = DataManager.Instance.ExecuteNonQuery(logModel.GetInsertSql());

                            //当要插入项目运行日志出错时插入文件
                            if (!isExecutedSuccess)
                            {
                                // If the insert fails, the full original content, including the
                                // "###" parts, is written to the Operation file instead.
                                WriteLine("Operation", tempContent);
                            }
                        }
                        else
                        {
                            //不开启则只插日志文件 远端请求显示日志信息取log文件
                            WriteLine("Operation", logModel.Content);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends this drain; the finally block clears the flag so a later call
                // can start a new drainer.
                WriteLog("Log BeginWrite():" + ex.ToString());
            }
            finally
            {
                isWriting = false;
            }
        }
    }
}
