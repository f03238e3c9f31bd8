/*
 * Typed row of HisOrderInfo holding only the columns the program reads: UID, member link,
 * PreordainID, paid amount, FanJieSuanNum and BAK2.
 */
namespace Com.Dalvedex.Data
{
    // 列取自 SqlLiteHelper 的 CREATE TABLE HisOrderInfo，只留程序读到的列
    public class HisOrderInfo : Entity
    {
        public string UID { get; set; }
        public bool IsMember { get; set; }
        public string MemberID { get; set; }
        public string PreordainID { get; set; }
        public decimal OrderShiJiMoney { get; set; }
        public int FanJieSuanNum { get; set; }
        public string BAK2 { get; set; }
    }
}
