namespace IxneVio.Entity.Utility
{
    /// <summary>
    /// 基础配置项.
    /// </summary>
    internal class ConfigItem
    {
    }
}
