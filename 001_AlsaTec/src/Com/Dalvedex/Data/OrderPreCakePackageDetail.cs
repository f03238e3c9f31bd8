/*
 * Holds one line of a package on a pre-order as plain get/set properties on an Entity subclass:
 * the dish, its unit, quantities, prices and audit fields. It links to its order only through the
 * string in OrderID, and the class never checks that value.
 */
using System;

namespace Com.Dalvedex.Data
{
    public class OrderPreCakePackageDetail : Entity
    {
        public string UID { get; set; }
        public int GroupID { get; set; }
        public int StoreID { get; set; }
        public string OrderID { get; set; }
        public string PackageID { get; set; }
        public string DishTypeID { get; set; }
        public string DishTypeName { get; set; }
        public string DishID { get; set; }
        public string DishName { get; set; }
        public string UnitID { get; set; }
        public string UnitName { get; set; }
        /// <summary>
        /// Quantities are decimal rather than int, so fractional amounts such as 0.5 can be held.
        /// </summary>
        public decimal DishNum { get; set; }
        public decimal DishZengSongNum { get; set; }
        public decimal DishTuiCaiNum { get; set; }
        public decimal DishPrice { get; set; }
        public decimal DishVIPPrice { get; set; }
        public decimal DishTotalMoney { get; set; }
        public string DishStatusDesc { get; set; }
        public bool IsTemp { get; set; }
        public string ZuoFaIDs { get; set; }
        public string ZuoFaNames { get; set; }
        /// <summary>
        /// KouWeiIDS is cased differently from ZuoFaIDs, and C# names are case-sensitive, so code
        /// must spell it exactly this way.
        /// </summary>
        public string KouWeiIDS { get; set; }
        public string KouWeiNames { get; set; }
        public bool IsTeJia { get; set; }
        public string AddUser { get; set; }
        public DateTime AddTime { get; set; }
        public string UpdateUser { get; set; }
        public DateTime UpdateTime { get; set; }
    }
}
