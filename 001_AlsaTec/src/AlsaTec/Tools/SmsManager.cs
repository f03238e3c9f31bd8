/*
 * Sends an SMS through the app server. The phone and message are wrapped in SendSMSRequest,
 * serialized to JSON, encrypted with RSAEncrypt and posted as form-encoded data to the server's
 * SendSms handler. Blank input is rejected before any request is made.
 */
using System;

namespace AlsaTec.Tools
{
    /// <summary>
    /// 短信服务
    /// </summary>
    public class SmsManager
    {
        /// <summary>
        /// 发送短信参数
        /// </summary>
        public class SendSMSRequest
        {
            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="phone"></param>
            /// <param name="content"></param>
            public SendSMSRequest(string phone, string content)
            {
                // Calling Trim here relies on SendMessage having already rejected null or blank
                // values.
                this.MobilePhone = phone.Trim();
                this.Content = content.Trim();
            }

            /// <summary>
            /// 接收短信的号码 可以是座机
            /// </summary>
            public string MobilePhone { get; set; }

            /// <summary>
            /// 短信内容
            /// </summary>
            public string Content { get; set; }
        }

        /// <summary>
        /// 发送短信
        /// </summary>
        /// <param name="phone"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public static HandleResult<string> SendMessage(string phone, string message)
        {
            HandleResult<string> hr = new HandleResult<string>();
            // Invalid input returns a HandleResult with only its Message set; no HTTP call is
            // made.
            if (string.IsNullOrWhiteSpace(phone) || string.IsNullOrWhiteSpace(message))
            {
                hr.Message = "请输入正确的参数";
                return hr;
            }

            SendSMSRequest reqest = new SendSMSRequest(phone, message);
            // The whole JSON text is encrypted as one string before it is posted.
            string requestJson = RSAEncrypt.EncryptString(Common.ToJsonString(reqest));

            return Common.PostHttp3<string>(
                Settings.ServerUrl + "/AjaxHandler.ashx?methodName=SendSms", 
                requestJson, true, "", "application/x-www-form-urlencoded");
        }
    }
}
