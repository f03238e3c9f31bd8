/*
 * Log callback that takes messages through writeText or writeLine.
 */
namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 日志回调接口
    /// </summary>
    public interface ICallBack
    {
        void writeText(string msg);
        void writeLine(string msg);
    }
}
