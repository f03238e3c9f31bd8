/*
 * Two result wrappers, one generic and one holding an untyped object, each carrying an integer
 * ResultCode, a message and a data payload. The constructors turn a bool into the code, 0 for
 * success and 1 for failure. The success check then tests only for 0.
 */
using System.Web.Script.Serialization;

namespace AlsaTec
{
    /// <summary>
    /// 操作结果
    /// </summary>
    /// <typeparam name="T">对象类型</typeparam>
    public class HandleResult<T>
    {
        /// <summary> 请求结果状态码 </summary>
        public int ResultCode { get; set; }
        /// <summary> 人类可读的响应消息 </summary>
        public string Message { get; set; }
        /// <summary> 请求结果数据 </summary>
        public T Data { get; set; }

        /// <summary> 构造函数，创建请求结果状态码为错误的实例 </summary>
        public HandleResult()
        {
            // A parameterless instance starts at failure code 1, so it reads as failed until
            // ResultCode is set to 0.
            ResultCode = 1;
            Message = "";
            Data = default(T);
        }

        /// <summary> 构造函数，创建指定的请求结果实例 </summary>
        public HandleResult(bool result, string message, T data)
        {
            // For example, new HandleResult<int>(true, "ok", 5) gives ResultCode 0, and
            // CompleteSuccess is then true.
            ResultCode = result ? 0 : 1;
            Message = message;
            Data = data;
        }

        public bool CompleteSuccess
        {
            // ResultCode has a public setter, so any nonzero value counts as failure, not only 1.
            get { return ResultCode == 0; }
        }
    }

    /// <summary>
    /// 微信处理结果类
    /// </summary>
    public class HandleResult
    {
        /// <summary>
        /// 结果编码，0表示成功；1~n表示异常或者错误
        /// </summary>
        public int ResultCode { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// 返回值
        /// </summary>
        public object Data { get; set; }

        public HandleResult()
        {
            ResultCode = 1;
            Message = "";
            // Unlike the generic class, Data starts as an empty string rather than null.
            Data = "";
        }

        public HandleResult(bool result, string message, object data)
        {
            ResultCode = (result) ? 0 : 1;
            Message = message;
            Data = data;
        }

        /// <summary>
        /// This is the same test as CompleteSuccess on the generic class, written as a method.
        /// </summary>
        public bool completeSuccess()
        {
            return (this.ResultCode == 0);
        }
    }
}
