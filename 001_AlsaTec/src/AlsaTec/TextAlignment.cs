namespace AlsaTec.CommonMethod
{
    /// <summary>
    /// 文字对齐（与 E_PRINT_ALIGN 的值相同）
    /// </summary>
    public enum TextAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2
    }

    /// <summary>
    /// 图片、二维码对齐，作为 int 传给 printPic/printQrCode
    /// </summary>
    public static class TextImageAlignment
    {
        public const int Center = 1;
    }
}
