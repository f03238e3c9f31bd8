/*
 * Links one goods item to one supplier by the string ids GoodsID and SupplierID. It also holds
 * copies of both names, a first-choice flag, day counts and two prices, and nothing keeps the
 * names in step with the ids.
 */
using System;

namespace Com.Dalvedex.Data
{
    public class SCMBaseGoodsOrgSupplier : Entity
    {
        public string UID { get; set; }
        public int GroupID { get; set; }
        public int StoreID { get; set; }
        public string SupplierID { get; set; }
        public string SupplierName { get; set; }
        public string GoodsID { get; set; }
        public string GoodsName { get; set; }
        /// <summary>
        /// IsFirstChoice is a per-row flag, and nothing here stops several rows for the same goods
        /// from all being true.
        /// </summary>
        public bool IsFirstChoice { get; set; }
        public int DaoDay { get; set; }
        public int FaDay { get; set; }
        public decimal MaxPrice { get; set; }
        public decimal CurrentPrice { get; set; }
        public string Memo { get; set; }
        public string AddUser { get; set; }
        public DateTime AddTime { get; set; }
        public string UpdateUser { get; set; }
        public DateTime UpdateTime { get; set; }
    }
}
