namespace Com.Dalvedex.Data
{
    // 列取自 SqlLiteHelper 的 CREATE TABLE HisPreordain，只留程序读到的列
    public class HisPreordain : Entity
    {
        public string ZhuoTaiUIDs { get; set; }
    }
}
