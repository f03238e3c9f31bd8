/*
 * Typed row mirroring the columns of the OrderInfo table: one order per instance, identified by
 * UID and OrderCode within a StoreID. It groups people and member data and a family of money
 * totals. It also holds merge and link markers, begin, end and settlement times with the settling
 * user, and audit fields. The spare BAK1–BAK7 columns come last.
 */
using System;

namespace Com.Dalvedex.Data
{
    // 列取自 SqlLiteHelper 的 CREATE TABLE OrderInfo
    public class OrderInfo : Entity
    {
        public string UID { get; set; }
        public int StoreID { get; set; }
        public string OrderCode { get; set; }
        public string TMLCID { get; set; }
        public bool IsMember { get; set; }
        public bool IsFromWeb { get; set; }
        public int PriceType { get; set; }
        public int TotalPeopleNum { get; set; }
        public string MemberID { get; set; }
        public string MemberName { get; set; }
        public int MemberLevel { get; set; }
        public int OrderStatus { get; set; }
        public string PreordainTypeID { get; set; }
        public string PreordainID { get; set; }
        /// <summary>
        /// The money columns are decimal, so amounts keep exact cents, without the binary rounding
        /// of float or double.
        /// </summary>
        public decimal OrderYuanShiMoney { get; set; }
        public decimal OrderCostMoney { get; set; }
        public decimal OrderShiJiMoney { get; set; }
        public decimal OrderZheKouMoney { get; set; }
        public decimal OrderYouMianMoney { get; set; }
        public decimal OrderMoLingMoney { get; set; }
        public decimal OrderMemberMoney { get; set; }
        public decimal FaPiaoMoney { get; set; }
        public decimal OrderFenTanShiShouMoney { get; set; }
        public string OrderDesc { get; set; }
        public bool IsMerge { get; set; }
        public string MergeTag { get; set; }
        /// <summary>
        /// These DateTime properties are non-nullable, so an instance always carries some time
        /// value even where the database column is empty.
        /// </summary>
        public DateTime BeginTime { get; set; }
        public DateTime EndTime { get; set; }
        public int FanJieSuanNum { get; set; }
        public int SongDanNum { get; set; }
        public int Source { get; set; }
        public string AddUser { get; set; }
        public DateTime AddTime { get; set; }
        public string AddName { get; set; }
        public string UpdateUser { get; set; }
        public DateTime UpdateTime { get; set; }
        public string Memo { get; set; }
        public string TaiKaHao { get; set; }
        public string JieSuanUserID { get; set; }
        public string JieSuanUserName { get; set; }
        /// <summary>
        /// JieSuanUserID, JieSuanUserName and JieSuanTime record who settled the order and when,
        /// next to the ManagerID and ManagerName fields below.
        /// </summary>
        public DateTime JieSuanTime { get; set; }
        public string LianTaiMark { get; set; }
        public string BanCiHaoID { get; set; }
        public bool IsWaiMai { get; set; }
        public string ManagerID { get; set; }
        public string ManagerName { get; set; }
        public bool IsEnterPayQueue { get; set; }
        /// <summary>
        /// The BAK1–BAK7 columns are plain strings whose meaning is set wherever they are read or
        /// written, not by this type.
        /// </summary>
        public string BAK1 { get; set; }
        public string BAK2 { get; set; }
        public string BAK3 { get; set; }
        public string BAK4 { get; set; }
        public string BAK5 { get; set; }
        public string BAK6 { get; set; }
        public string BAK7 { get; set; }
        public int ReportFormat { get; set; }
    }
}
