/*
 * Sends a GET request with an optional user agent, timeout and cookies, and reads a response body
 * as text.
 */
using System.IO;
using System.Net;
using System.Text;

namespace HelpTools.Manage
{
    public class HttpHelper
    {
        /// <summary>
        /// 创建GET方式的HTTP请求
        /// </summary>
        public static HttpWebResponse CreateGetHttpResponse(string url, int? timeout, string userAgent, CookieCollection cookies)
        {
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "GET";
            if (!string.IsNullOrEmpty(userAgent))
                request.UserAgent = userAgent;
            // Timeout is in milliseconds; null keeps the request's default.
            if (timeout.HasValue)
                request.Timeout = timeout.Value;
            if (cookies != null)
            {
                request.CookieContainer = new CookieContainer();
                request.CookieContainer.Add(cookies);
            }
            // GetResponse throws a WebException for error status codes; the caller must close the
            // returned response.
            return request.GetResponse() as HttpWebResponse;
        }

        /// <summary>
        /// 读取响应内容
        /// </summary>
        public static string GetResponseString(HttpWebResponse webresponse)
        {
            // The body is always decoded as UTF-8, whatever charset the server sends; disposing
            // the reader closes the response stream.
            using (StreamReader reader = new StreamReader(webresponse.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
