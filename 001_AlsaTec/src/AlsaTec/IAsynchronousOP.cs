namespace AlsaTec
{
    /// <summary>
    /// 定时执行的后台操作(MainForm 的 timerFlush 每 10 秒调用一次)
    /// </summary>
    public interface IAsynchronousOP
    {
        void operate();
    }
}
