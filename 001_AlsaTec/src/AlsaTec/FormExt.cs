namespace AlsaTec
{
    /// <summary>
    /// 当前主窗体(MainForm 构造时登记自己)
    /// </summary>
    public static class FormExt
    {
        public static IFormExt Instance;
    }
}
