/*
 * Polling states, from waiting and counting through payment outcomes to tag errors, settings and
 * registration.
 */
namespace IxneVio.Tools.Enums
{
    /// <summary>
    /// 轮询状态
    /// </summary>
    public enum CycleStatus
    {
        /// <summary>
        /// The values are implicit, running from Wait as 0 to Reg as 9.
        /// </summary>
        Wait,
        Count,
        Pay,
        PayIncomplete,
        PayError,
        PayTimeOut,
        PayComplete,
        TagError,
        Setting,
        Reg
    }
}
