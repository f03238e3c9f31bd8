namespace M1CardClient.Model
{
    /// <summary>
    /// Explicit values keep each member's number fixed even if members are reordered.
    /// </summary>
    public enum Platform
    {
        ///手机平台，0 CDMA/1 GSM/2 WCDMA(防止位全相等的情况发生)，电信为0:CDMA，移动为1:GSM,联通为2:WCDMA
        电信 = 0,
        移动 = 1,
        联通 = 2,
    }
}
