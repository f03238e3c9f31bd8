/*
 * Holds one row of the OrderZhuoTai table: the order and store a ZhuoTai belongs to, its people
 * count, waiter, memo and the add and update audit columns, with no logic of its own.
 */
using System;

namespace Com.Dalvedex.Data
{
    // 列取自 SqlLiteHelper 的 CREATE TABLE OrderZhuoTai
    public class OrderZhuoTai : Entity
    {
        public string UID { get; set; }
        public int StoreID { get; set; }
        public string OrderID { get; set; }
        public string ZhuoTaiID { get; set; }
        public string ZhuoTaiName { get; set; }
        /// <summary>
        /// The counts are int, so they read 0 until set.
        /// </summary>
        public int ZTPeopleNum { get; set; }
        public int ZhuoTaiDishOrder { get; set; }
        public string WaiterID { get; set; }
        public string WaiterName { get; set; }
        public string Memo { get; set; }
        public string AddUser { get; set; }
        public DateTime AddTime { get; set; }
        public string UpdateUser { get; set; }
        public DateTime UpdateTime { get; set; }
        public string BAK1 { get; set; }
        public string BAK2 { get; set; }
    }
}
