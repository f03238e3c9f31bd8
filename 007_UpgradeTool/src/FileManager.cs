/*
 * Static helpers download a URL to a file with progress callbacks, copy a directory tree and
 * delete a directory tree. None of them share any state. DownLoadFile logs failures and reports
 * them through its return value and errorMsg. The copy routine passes exceptions on to the caller,
 * and DeleteFolder catches nothing.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;

namespace UpgradeTool
{
    public class FileManager
    {
        /// <summary>
        /// 开始下载
        /// </summary>
        /// <param name="FilePath">保存文件全名（包括路径）</param>
        /// <param name="serverUrl">文件地址</param>
        /// <returns></returns>
        public static bool DownLoadFile(string FilePath, string serverUrl,Action<int> action,out string errorMsg)
        {
            // Stays false unless the whole stream has been written and both streams closed.
            bool isOK = false;
            errorMsg = "";
            try
            {
                //创建远程连接
                WebRequest wr = WebRequest.Create(serverUrl);
                //返回服务器的响应
                WebResponse wp = wr.GetResponse();
                //文件大小，用来计算下载进度
                long fileLength = wp.ContentLength;
                //返回文件流
                Stream sr = wp.GetResponseStream();
                //打开本地文件
                FileStream fs = new FileStream(FilePath, FileMode.Create);
                //创建存储缓冲区
                Byte[] btBufffer = new Byte[1024];
                //返回实际读取字节数
                int readBytes = sr.Read(btBufffer, 0, btBufffer.Length);
                // Running total of bytes received, used as the numerator of the progress
                // percentage.
                long percent = readBytes;
                // Each loop pass writes the previous chunk, then reads the next one, so progress
                // is reported after each read rather than after each write.
                while (readBytes > 0)
                {
                    //写入本地文件
                    fs.Write(btBufffer, 0, readBytes);
                    //读取字节数
                    readBytes = sr.Read(btBufffer, 0, btBufffer.Length);
                    // The final read returns 0 bytes, so the last callback still fires with the
                    // full total.
                    percent += readBytes;
                    // Progress is the cumulative bytes times 100 divided by the reported length,
                    // e.g. 2048 of 10240 bytes gives 20; at the end it gives 100.
                    int current = (int)(percent * 100 / fileLength);
                    // The callback is optional; a null action only skips the progress reports.
                    if(!object.Equals(null,action))
                        action.Invoke(current);
                }
                // Closed only on success; the exception path leaves them for the garbage
                // collector.
                sr.Close();
                fs.Close();
                isOK = true;
            }
            catch (Exception ex){
                // The full exception goes to the log, while the caller gets only its Message
                // through errorMsg.
                Log.WriteLog("FileManager DownLoadFile():\r\n" + ex.ToString());
                errorMsg = ex.Message;
            }
            return isOK;
        }
        /// <summary>
        ///  Copy目录到目录
        /// </summary>
        /// <param name="diSource"></param>
        /// <param name="diDestination"></param>
        public static void CopyDir(string diSource, string diDestination)
        {
            // Copies everything, with no filters, overwrite on and no limit on the number of
            // folders scanned.
            CopyDir(new DirectoryInfo(diSource),new DirectoryInfo(diDestination),null,null,true,Int32.MaxValue);
        }
#region 文件夹Copy
        /// <summary>
        ///  Copy目录到目录
        /// </summary>
        /// <param name="diSource"></param>
        /// <param name="diDestination"></param>
        private static void CopyDir(DirectoryInfo diSource, DirectoryInfo diDestination, string FileFilter, string DirectoryFilter, bool Overwrite, int FolderLimit)
        {
            // Index of the next folder to scan in SourceFolder, which grows while it is walked,
            // giving a breadth-first traversal.
            int SubFolderLeft = 0;
            List<DirectoryInfo> SourceFolder = new List<DirectoryInfo>();
            List<FileInfo> GetFilesInFolder = new List<FileInfo>();

            try
            {
                //参数检查
                if (diSource == null) throw new ArgumentException("Source Directory: NULL");

                // Argument and existence checks run before any copying, so invalid input fails
                // before anything is written.
                if (diDestination == null) throw new ArgumentException("Destination Directory: NULL");

                if (!diSource.Exists) throw new System.IO.IOException("Source Directory: Does Not Exist");

                // FolderLimit caps how many folders are scanned, the source itself included; a
                // limit of 1 copies only the top-level files.
                if (FolderLimit <= 0) throw new ArgumentException("Folder Limit: Less Than 1");

                //过滤器
                if (DirectoryFilter == null || DirectoryFilter == string.Empty) DirectoryFilter = "*";

                // A null or empty filter means "*", i.e. no filtering.
                if (FileFilter == null || FileFilter == string.Empty) FileFilter = "*";

                //开始拷贝
                SourceFolder.Add(diSource);
                // Stops when every discovered folder is scanned or the folder limit is reached;
                // folders found past the limit are still created below but their files are not
                // copied.
                while (SubFolderLeft < SourceFolder.Count && SubFolderLeft < FolderLimit)
                {
                    foreach (DirectoryInfo di in SourceFolder[SubFolderLeft].GetDirectories(DirectoryFilter)) SourceFolder.Add(di);
                    foreach (FileInfo fi in SourceFolder[SubFolderLeft].GetFiles(FileFilter)) GetFilesInFolder.Add(fi);

                    SubFolderLeft++;
                }//while

                //创建目录结构
                foreach (DirectoryInfo di in SourceFolder)
                {
                    if (di.Exists)
                    {
                        // The destination path is the destination root plus the part of the source
                        // path after the source root, so the tree is mirrored.
                        string subPath = diDestination.FullName + @"\" + di.FullName.Remove(0, diSource.FullName.Length);

                        if (!Directory.Exists(subPath)) Directory.CreateDirectory(subPath);
                    }
                }//foreach

                //复制文件，同时建立新的子文件夹
                foreach (FileInfo fi in GetFilesInFolder)
                {
                    if (fi.Exists)
                    {
                        // Parent folders already exist from the previous loop, so CopyTo does not
                        // need to create directories.
                        string subPath = diDestination.FullName + @"\" + fi.FullName.Remove(0, diSource.FullName.Length);
                        // With Overwrite false, existing destination files are kept and only
                        // missing ones are copied.
                        if (Overwrite) fi.CopyTo(subPath, true);
                        else
                            if (!File.Exists(subPath)) fi.CopyTo(subPath, true);
                    }
                }//foreach
            }//try
            catch { throw; }
        }
#endregion
        /**//// <summary>
        /// 删除文件夹及其内容
        /// </summary>
        /// <param name="dir">文件夹绝对路径</param>
        public static void DeleteFolder(string dir)
        {

            // A missing folder is a silent no-op rather than an error.
            if (!Directory.Exists(dir)) return;//如果不存在该文件夹就返回
            // Entries that are files are deleted directly, and anything else is treated as a
            // subfolder and recursed into.
            foreach (string d in Directory.GetFileSystemEntries(dir))
            {
                if (File.Exists(d))
                {
                    FileInfo fi = new FileInfo(d);
                    // The attribute flags are checked through their text, e.g. "ReadOnly,
                    // Archive"; File.Delete fails on read-only files, so their attributes are
                    // reset to Normal first.
                    if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                        fi.Attributes = FileAttributes.Normal;
                    File.Delete(d);//直接删除其中的文件
                }
                else
                {
                    // Recursion empties and removes each subfolder before the parent is deleted.
                    DeleteFolder(d);//递归删除子文件夹
                }
            }
            // Directory.Delete without the recursive flag succeeds only because every entry has
            // already been removed above.
            Directory.Delete(dir);//删除已空文件夹
        }

    }

}
