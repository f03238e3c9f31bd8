/*
 * Win32 SYSTEMTIME layout: eight ushort fields with sequential layout, read by position in this
 * exact order.
 */
using System.Runtime.InteropServices;

namespace AlsaTec
{
    /// <summary>
    /// Win32 SYSTEMTIME；为类以便 SetLocalTime(SystemTime) 按指针传入
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class SystemTime
    {
        public ushort vYear;
        public ushort vMonth;
        public ushort vDayOfWeek;
        public ushort vDay;
        public ushort vHour;
        public ushort vMinute;
        public ushort vSecond;
        public ushort vMilliseconds;
    }
}
