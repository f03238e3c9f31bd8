/*
 * Holds one dish line as public get/set properties on an Entity subclass. It carries ids for its
 * order and OrderZhuoTaiID, quantities, several price and money amounts, status, waiter, activity
 * parameters and free memo fields. Nothing here derives DishTotalMoney, DishPaidMoney or the
 * FenTan amounts from the other fields. Any relation between them is kept only by the code that
 * fills them in.
 */
using System;

namespace Com.Dalvedex.Data
{
    public class OrderZhuoTaiDish : Entity
    {
        public string UID { get; set; }
        public int StoreID { get; set; }
        public string OrderID { get; set; }
        public string OrderZhuoTaiID { get; set; }
        public string DishID { get; set; }
        public string DishName { get; set; }
        public string DishTypeID { get; set; }
        public string DishTypeName { get; set; }
        public string UnitID { get; set; }
        public string UnitName { get; set; }
        public decimal DishNum { get; set; }
        public decimal DishTuiCaiNum { get; set; }
        public decimal DishZengSongNum { get; set; }
        /// <summary>
        /// DishNumOK is a separate flag from DishNum, and setting one does not change the other.
        /// </summary>
        public bool DishNumOK { get; set; }
        public decimal DishTZS { get; set; }
        public decimal DishPrice { get; set; }
        public decimal DishVIPPrice { get; set; }
        public decimal DishWebPrice { get; set; }
        public decimal DishZuoFaMoney { get; set; }
        public decimal DishTotalMoney { get; set; }
        public decimal DishZheKouMoney { get; set; }
        public decimal DishPaidMoney { get; set; }
        public decimal DishCostMoney { get; set; }
        public string DishStatusDesc { get; set; }
        /// <summary>
        /// DishStatusID is a byte, so it holds only 0 to 255. DishStatusDesc is a free string kept
        /// beside it, and nothing ties the two together.
        /// </summary>
        public byte DishStatusID { get; set; }
        public string WaiterID { get; set; }
        public string WaiterName { get; set; }
        public bool IsPackage { get; set; }
        public int BatchID { get; set; }
        public int DishDisplayOrder { get; set; }
        public DateTime ShangCaiShiJian { get; set; }
        public bool IsHuaCai { get; set; }
        public bool IsTemp { get; set; }
        public string ZuoFaIDs { get; set; }
        public string ZuoFaNames { get; set; }
        public string KouWeiIDS { get; set; }
        public string KouWeiNames { get; set; }
        public string Memo1 { get; set; }
        public string Memo2 { get; set; }
        public string AddUser { get; set; }
        public DateTime AddTime { get; set; }
        public string UpdateUser { get; set; }
        public DateTime UpdateTime { get; set; }
        /// <summary>
        /// HuaCaiNum is a string while the other counts are decimal, so it cannot be summed or
        /// compared as a number without parsing.
        /// </summary>
        public string HuaCaiNum { get; set; }
        public string Memo3 { get; set; }
        public string Memo4 { get; set; }
        public string SongDanUserName { get; set; }
        public DateTime SongDanTime { get; set; }
        public decimal DishTiChengMoney { get; set; }
        public bool IsTeJia { get; set; }
        public string Memo5 { get; set; }
        public string Memo6 { get; set; }
        public decimal FenTanDishPrice { get; set; }
        public decimal FenTanDishPaidMoney { get; set; }
        /// <summary>
        /// ParentID is a plain string, and the class does not check that it names an existing row.
        /// </summary>
        public string ParentID { get; set; }
        /// <summary>
        /// ShiTeJiaParam and ActivityParam are strings while ZheKouParam is decimal, and the class
        /// parses neither string.
        /// </summary>
        public string ShiTeJiaParam { get; set; }
        public decimal ZheKouParam { get; set; }
        public string ActivityParam { get; set; }
        public int ActivityMode { get; set; }
        public int ActivityTimes { get; set; }
        public decimal OriginPrice { get; set; }
        public string Memo7 { get; set; }
        public string Memo8 { get; set; }
    }
}
