/*
 * Each SetFieldValue call appends encoded bytes to an in-memory list in call order. Upload writes
 * them one after another, then the closing boundary, into a POST with an optional bearer token.
 * Failures never throw; they are logged and reported through the return value and responseText.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace AlsaTec
{
    /// <summary>
    /// multipart/form-data 上传：先用 SetFieldValue 加字段和文件，再 Upload(POST)。
    /// 成功时 responseText 为应答正文，失败时为错误应答正文或异常信息
    /// </summary>
    public class HttpRequestClient
    {
        /// <summary>
        /// 32 hex digits without hyphens, random per instance, used to separate every part.
        /// </summary>
        private readonly string boundary = Guid.NewGuid().ToString("N");
        private readonly List<byte[]> parts = new List<byte[]>();

        public void SetFieldValue(string fieldName, string fieldValue)
        {
            // A text part is a boundary line, a Content-Disposition header, a blank line, the
            // value and a CRLF.
            parts.Add(Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fieldName + "\"\r\n\r\n" + fieldValue + "\r\n"));
        }

        public void SetFieldValue(string fieldName, string filename, string contentType, byte[] fileBytes)
        {
            parts.Add(Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fieldName + "\"; filename=\"" + filename + "\"\r\nContent-Type: " + contentType + "\r\n\r\n"));
            // The raw bytes go between the part header and a closing CRLF.
            parts.Add(fileBytes);
            parts.Add(Encoding.UTF8.GetBytes("\r\n"));
        }

        public bool Upload(string url, string authToken, out string responseText)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                // The header is sent only for a non-blank token.
                if (!string.IsNullOrWhiteSpace(authToken))
                    request.Headers.Add("authorization", "Bearer " + authToken);
                using (Stream stream = request.GetRequestStream())
                {
                    foreach (byte[] part in parts)
                        stream.Write(part, 0, part.Length);
                    // The final delimiter is the boundary followed by a trailing "--".
                    byte[] end = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
                    stream.Write(end, 0, end.Length);
                }
                // A non-success HTTP status makes GetResponse throw WebException, which is handled
                // below.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    responseText = reader.ReadToEnd();
                }
                return true;
            }
            catch (WebException e)
            {
                responseText = e.Message;
                // When the server replied, for example with status 400, its body replaces the
                // exception message.
                if (e.Response != null)
                    using (StreamReader reader = new StreamReader(e.Response.GetResponseStream(), Encoding.UTF8))
                        responseText = reader.ReadToEnd();
                Log.WriteLog("HttpRequestClient Upload():\r\n" + e.ToString());
                return false;
            }
            catch (Exception e)
            {
                responseText = e.Message;
                Log.WriteLog("HttpRequestClient Upload():\r\n" + e.ToString());
                return false;
            }
        }
    }
}
