using NLog;

namespace IxneVio.Entity.Utility
{
    /// <summary>
    ///     系统配置类.
    /// </summary>
    internal class Config
    {
    }
}
