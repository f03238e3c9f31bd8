/*
 * Holds one local setting as a name/value pair of strings, so a value of any type is kept as text,
 * plus who added or last changed it and when.
 */
using System;

namespace Com.Dalvedex.Data
{
    // 本机参数表(Settings 的表存储方式); 列取自 Settings.cs 的 SQL
    public class SysLocalSettings : Entity
    {
        public string UID { get; set; }
        public string ParamName { get; set; }
        public string ParamValue { get; set; }
        public string AddUser { get; set; }
        public DateTime AddTime { get; set; }
        public string UpdateUser { get; set; }
        public DateTime UpdateTime { get; set; }
    }
}
