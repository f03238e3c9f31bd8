using CefSharp;

namespace AlsaTec
{
    /// <summary>
    /// Cef 浏览器的下载处理(CefBrowser 挂在浏览器上); 下载按浏览器默认方式进行
    /// </summary>
    public class DownloadHandler : IDownloadHandler
    {
    }
}
