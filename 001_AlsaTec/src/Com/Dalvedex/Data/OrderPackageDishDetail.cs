/*
 * Holds one row of the OrderPackageDishDetail table as plain auto-properties on top of Entity,
 * with no logic of its own. IDs and names are strings, counts and money are decimal, flags are
 * bool and times are DateTime, so quantities can be fractional and money keeps exact decimal
 * amounts. Related records are linked only by ID strings such as OrderID, OrderZhuoTaiID,
 * PackageID and ParentID; nothing here looks them up or checks them.
 */
using System;

namespace Com.Dalvedex.Data
{
    // 列取自 SqlLiteHelper 的 CREATE TABLE OrderPackageDishDetail
    public class OrderPackageDishDetail : Entity
    {
        /// <summary>
        /// UID is a string rather than a number, so any key format fits; like every string property
        /// it is null until set.
        /// </summary>
        public string UID { get; set; }
        public string OrderID { get; set; }
        public int StoreID { get; set; }
        public string OrderZhuoTaiDishID { get; set; }
        public string PackageID { get; set; }
        public string OrderZhuoTaiID { get; set; }
        public string DishID { get; set; }
        public string DishName { get; set; }
        public string DishTypeID { get; set; }
        public string DishTypeName { get; set; }
        public string UnitID { get; set; }
        public string UnitName { get; set; }
        /// <summary>
        /// The quantity fields are decimal, so part portions can be held; a new object starts them
        /// at 0.
        /// </summary>
        public decimal DishNum { get; set; }
        public bool IsSelect { get; set; }
        public decimal DishTuiCaiNum { get; set; }
        public decimal DishZengSongNum { get; set; }
        public bool DishNumOK { get; set; }
        public decimal DishTZS { get; set; }
        public decimal DishPrice { get; set; }
        public decimal DishVIPPrice { get; set; }
        public decimal DishWebPrice { get; set; }
        public decimal DishTotalMoney { get; set; }
        public decimal DishZheKouMoney { get; set; }
        public decimal DishPaidMoney { get; set; }
        public decimal DishCostMoney { get; set; }
        public decimal DishTiChengMoney { get; set; }
        public decimal FenTanDishPrice { get; set; }
        public decimal FenTanDishPaidMoney { get; set; }
        public string DishStatusDesc { get; set; }
        public int DishStatusID { get; set; }
        public string WaiterID { get; set; }
        public string WaiterName { get; set; }
        public int DishDisplayOrder { get; set; }
        /// <summary>
        /// DateTime is a value type here, so an unset time reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime ShangCaiShiJian { get; set; }
        public bool IfHuaCai { get; set; }
        public string HuaCaiNum { get; set; }
        public bool IsTemp { get; set; }
        public bool IsTeJia { get; set; }
        public string ZuoFaIDs { get; set; }
        public string ZuoFaNames { get; set; }
        public string KouWeiIDS { get; set; }
        public string KouWeiNames { get; set; }
        public string Memo1 { get; set; }
        public string Memo2 { get; set; }
        public string Memo3 { get; set; }
        public string Memo4 { get; set; }
        public string Memo5 { get; set; }
        public string Memo6 { get; set; }
        /// <summary>
        /// AddUser/AddTime and UpdateUser/UpdateTime record who made or last changed the row, and
        /// when.
        /// </summary>
        public string AddUser { get; set; }
        public DateTime AddTime { get; set; }
        public string UpdateUser { get; set; }
        public DateTime UpdateTime { get; set; }
        public string SongDanUserName { get; set; }
        public DateTime SongDanTime { get; set; }
        public string ParentID { get; set; }
        public decimal TuiCaiSum { get; set; }
        public string Spec { get; set; }
    }
}
