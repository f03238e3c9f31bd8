/*
 * Serves files from the Qiantai folder under the startup directory over HttpListener on localhost.
 * Start registers the prefix and starts one asynchronous accept. Each OnRequest callback ends that
 * accept and queues the next one. It then maps the URL path to a file and answers with its bytes
 * and MIME type, 404 or 500. Stop closes the listener, which makes the pending accept throw and
 * ends the callback chain.
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Windows.Forms;

namespace AlsaTec
{
    /// <summary>
    /// 本地页面服务: 在 portnum 端口(Settings.localPath = http://localhost:portnum)上提供程序目录下
    /// Qiantai 文件夹里的页面文件; 其余请求答 404
    /// </summary>
    public class HttpServer
    {
        private HttpListener listener;
        /// <summary>
        /// Full path form, so the prefix test in OnRequest compares normalized paths.
        /// </summary>
        private readonly string rootPath = Path.GetFullPath(Path.Combine(Application.StartupPath, "Qiantai"));

        public void Start()
        {
            listener = new HttpListener();
            // HttpListener prefixes must end with a slash.
            listener.Prefixes.Add("http://localhost:" + Common.getLocalSettings("portnum", "8090") + "/");
            listener.Start();
            listener.BeginGetContext(OnRequest, listener);
        }

        public void Stop()
        {
            if (listener != null) listener.Close();
            listener = null;
        }

        private void OnRequest(IAsyncResult ar)
        {
            HttpListener server = (HttpListener)ar.AsyncState;
            HttpListenerContext context;
            try
            {
                context = server.EndGetContext(ar);
                // Re-arming before serving lets the next request be accepted while this one is
                // handled.
                server.BeginGetContext(OnRequest, server);
            }
            catch (Exception)
            {
                // EndGetContext throws once Stop has closed the listener.
                return; // 已停止
            }
            try
            {
                // GetFullPath resolves ".." segments, so the StartsWith test below rejects
                // anything resolving outside rootPath. Appending the separator also rejects the
                // bare root and sibling folders such as QiantaiX.
                string file = Path.GetFullPath(Path.Combine(rootPath, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
                if (file.StartsWith(rootPath + Path.DirectorySeparatorChar) && File.Exists(file))
                {
                    byte[] data = File.ReadAllBytes(file);
                    context.Response.ContentType = MimeMapping.GetMimeMapping(file);
                    context.Response.ContentLength64 = data.Length;
                    context.Response.OutputStream.Write(data, 0, data.Length);
                }
                else
                    context.Response.StatusCode = 404;
            }
            catch (Exception ex)
            {
                // context is always assigned here, because a failed EndGetContext returned
                // earlier.
                Log.WriteLog("HttpServer OnRequest():" + context.Request.Url + "\r\n" + ex.ToString());
                context.Response.StatusCode = 500;
            }
            finally
            {
                // Closing sends the response on every path.
                context.Response.Close();
            }
        }
    }
}
