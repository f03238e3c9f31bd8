using System;

namespace Com.Dalvedex.Data
{
    // 列取自 SqlLiteHelper 的 CREATE TABLE BaseCanBie
    public class BaseCanBie : Entity
    {
        public string UID { get; set; }
        public int SeqID { get; set; }
        public int StoreID { get; set; }
        public string CBName { get; set; }
        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
        public string AddUser { get; set; }
        public DateTime AddTime { get; set; }
        public string UpdateUser { get; set; }
        public DateTime UpdateTime { get; set; }
        public string Memo { get; set; }
        public bool IsEnable { get; set; }
        public bool CanPreordain { get; set; }
    }
}
