/*
 * Runs DownloadPic's background loop over the items from GetNeedDownloadedKXPic, saving each one
 * through DownloadKXFile into KX\PlayPic under the current directory.
 */
using System.Collections.Generic;
using System.IO;

namespace AlsaTec
{
    /// <summary>
    /// 手动下载客显轮播图片到 KX\PlayPic（同 AsynchronousOP.DownloadKXPic，不受一小时间隔限制），
    /// 下载了图片时重启客显程序
    /// </summary>
    public class FormDownloadKXPic : DownloadPic
    {
        public FormDownloadKXPic()
        {
            Text = "下载客显图片";
        }

        protected override List<object> getFiles()
        {
            int interval;
            // Replaces the base image query entirely.
            return new List<object>(AsynchronousOP.getInstance.GetNeedDownloadedKXPic(out interval));
        }

        protected override void download(object file)
        {
            string folder = Directory.GetCurrentDirectory() + "\\KX\\PlayPic";
            AsynchronousOP.getInstance.DownloadKXFile(folder, (AsynchronousOP.KXImageFile)file);
        }

        protected override void finished(int count)
        {
            // count includes failed downloads, so any non-empty list is followed by a restart.
            if (count > 0) JavaScriptInterop.Instance.restartKXProcess();
        }
    }
}
