using System;

namespace Com.Dalvedex.Data
{
    // 列取自 SqlLiteHelper 的 CREATE TABLE BaseCanBie，只留程序读到的列
    public class BaseCanBie : Entity
    {
        public string CBName { get; set; }
        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
    }
}
