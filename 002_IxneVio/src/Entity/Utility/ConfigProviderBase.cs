namespace IxneVio.Entity.Utility
{
    /// <summary>
    /// 配置处理基类.
    /// </summary>
    internal class ConfigProviderBase
    {
       
    }
}
