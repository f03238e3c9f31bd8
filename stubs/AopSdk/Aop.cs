// Stand-in for the Alipay open-platform SDK (AopSdk): IAopClient/DefaultAopClient post a request's
// method name and biz_content as a form to the gateway and read the "<method>_response" member of the
// JSON answer. The request is not signed (the real SDK signs with the merchant key).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using Aop.Api.Request;
using Newtonsoft.Json.Linq;

namespace Aop.Api
{
    public abstract class AopResponse
    {
        public string Code { get; set; }
        public string Msg { get; set; }
        public string SubCode { get; set; }
        public string SubMsg { get; set; }
        public string Body { get; set; }
    }

    public interface IAopRequest<T> where T : AopResponse
    {
        string GetApiName();
        string BizContent { get; set; }
    }

    public interface IAopClient
    {
        T Execute<T>(IAopRequest<T> request) where T : AopResponse, new();
    }

    public class DefaultAopClient : IAopClient
    {
        private readonly string serverUrl, appId, format, version, signType, charset;

        /// <summary>
        /// privateKeyPem, alipayPublicKey and keyFromFile are ignored, so no sign field is sent and
        /// the answer is not checked. The real DefaultAopClient signs each request with the
        /// merchant key and verifies the answer's signature with the Alipay public key.
        /// </summary>
        public DefaultAopClient(string serverUrl, string appId, string privateKeyPem, string format, string version, string signType, string alipayPublicKey, string charset, bool keyFromFile)
        {
            this.serverUrl = serverUrl;
            this.appId = appId;
            this.format = format;
            this.version = version;
            this.signType = signType;
            this.charset = charset;
        }

        public T Execute<T>(IAopRequest<T> request) where T : AopResponse, new()
        {
            Encoding encoding = Encoding.GetEncoding(charset);
            Dictionary<string, string> form = new Dictionary<string, string> {
                { "app_id", appId }, { "method", request.GetApiName() }, { "format", format }, { "charset", charset }, { "sign_type", signType },
                { "timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }, { "version", version }, { "biz_content", request.BizContent } };
            StringBuilder body = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in form)
                body.Append(body.Length > 0 ? "&" : "").Append(kv.Key).Append('=').Append(HttpUtility.UrlEncode(kv.Value ?? "", encoding));
            byte[] data = encoding.GetBytes(body.ToString());
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(serverUrl);
            req.Method = "POST";
            req.ContentType = "application/x-www-form-urlencoded;charset=" + charset;
            using (Stream s = req.GetRequestStream()) s.Write(data, 0, data.Length);
            string text;
            using (WebResponse resp = req.GetResponse())
            using (StreamReader reader = new StreamReader(resp.GetResponseStream(), encoding))
                text = reader.ReadToEnd();
            T response = new T { Body = text };
            JToken node = JObject.Parse(text)[request.GetApiName().Replace('.', '_') + "_response"];
            if (node != null)
            {
                response.Code = (string)node["code"];
                response.Msg = (string)node["msg"];
                response.SubCode = (string)node["sub_code"];
                response.SubMsg = (string)node["sub_msg"];
            }
            return response;
        }
    }
}

namespace Aop.Api.Response
{
    public class AlipayOfflineProviderUseractionRecordResponse : AopResponse
    {
    }
}

namespace Aop.Api.Request
{
    public class AlipayOfflineProviderUseractionRecordRequest : IAopRequest<Aop.Api.Response.AlipayOfflineProviderUseractionRecordResponse>
    {
        public string BizContent { get; set; }

        public string GetApiName()
        {
            return "alipay.offline.provider.useraction.record";
        }
    }
}
