namespace AlsaTec
{
    /// <summary>
    /// 客户端响应返回结果
    /// </summary>
    public class ResponsedResult
    {
        /// <summary>
        /// The defaults read as a failed reply with empty text, so a reply never filled in never
        /// reports success.
        /// </summary>
        public ResponsedResult()
        {
            result = false;
            errorInfo = "";
            value = string.Empty;
            childCallback = "";
        }
        /// <summary>
        /// 返回结果
        /// </summary>
        public bool result { get; set; }
        /// <summary>
        /// 错误信息
        /// </summary>
        public string errorInfo { get; set; }
        /// <summary>
        /// 返回结果
        /// </summary>
        public object value { get; set; }
        /// <summary>
        /// 子级回调
        /// </summary>
        public string childCallback { get; set; }
    }
    
}
