/*
 * Holds one pre-order record as plain get/set properties on a subclass of Entity, with no logic or
 * checks of its own. It carries customer details, booking, money totals, delivery, settlement,
 * refund and member fields. Until a property is set it keeps its type's default: DateTime fields
 * hold DateTime.MinValue, decimals and ints hold 0, bools hold false and strings hold null.
 */
using System;

namespace Com.Dalvedex.Data
{
    public class OrderPreCake : Entity
    {
        public string UID { get; set; }
        public int GroupID { get; set; }
        public int StoreID { get; set; }
        public string BanCiHaoID { get; set; }
        public string OrderInfoID { get; set; }
        public string OrderCode { get; set; }
        public string CustomerName { get; set; }
        public string MobilePhone { get; set; }
        /// <summary>
        /// Birthday and the other DateTime properties are not nullable, so by type alone an unset
        /// time cannot be told apart from DateTime.MinValue; code that reads them must treat that
        /// value as "not set" where that matters.
        /// </summary>
        public DateTime Birthday { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Every money amount here is decimal, so a sum such as 0.1 + 0.2 comes out as exactly 0.3,
        /// with no binary floating-point rounding.
        /// </summary>
        public decimal BookingMoney { get; set; }
        public DateTime BookingTime { get; set; }
        public string BookingUserID { get; set; }
        public string BookingUserName { get; set; }
        public decimal OrderYuanShiMoney { get; set; }
        public decimal OrderYingShouMoney { get; set; }
        public decimal OrderShiJiMoney { get; set; }
        public decimal OrderZheKouMoney { get; set; }
        public decimal OrderYouMianMoney { get; set; }
        public decimal OrderMoLingMoney { get; set; }
        public decimal FaPiaoMoney { get; set; }
        public DateTime DeliveryTime { get; set; }
        public DateTime RealDeliveryTime { get; set; }
        public string OperateUserID { get; set; }
        public string OperateUserName { get; set; }
        public bool IsPickUp { get; set; }
        public bool IsPrintVoucher { get; set; }
        /// <summary>
        /// Status is a bare int with no enum and no range check, so any int value can be stored.
        /// </summary>
        public int Status { get; set; }
        public string Remark { get; set; }
        public string AddUser { get; set; }
        public DateTime AddTime { get; set; }
        public string UpdateUser { get; set; }
        public DateTime UpdateTime { get; set; }
        public string JieSuanUserID { get; set; }
        public string JieSuanUserName { get; set; }
        public DateTime JieSuanTime { get; set; }
        public string MemberID { get; set; }
        public string MemberName { get; set; }
        public decimal RefundMoney { get; set; }
        public DateTime RefundTime { get; set; }
        public bool IsMember { get; set; }
        public int MemberLevel { get; set; }
        public string MergeTag { get; set; }
        public string BAK2 { get; set; }
    }
}
