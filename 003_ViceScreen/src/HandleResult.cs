using System;

namespace ViceScreen
{
    /// <summary>
    /// Serialized as the JSON reply; ResultCode 0 means success, 1 failure, and a null Data is
    /// omitted.
    /// </summary>
    public class HandleResult
    {
        /// <summary>
        /// 操作结果
        /// </summary>
        public int ResultCode { get; set; }
        /// <summary>
        /// 附加信息
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 请求结果数据
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public Object Data { get; set; }
    }
}
