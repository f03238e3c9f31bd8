/*
 * Holds one conversion between two units of a goods item, each side given by id, number and name,
 * with TransRate as the decimal factor between them. The class does not fix which side is
 * multiplied by TransRate.
 */
using System;

namespace Com.Dalvedex.Data
{
    public class SCMBaseGoodsUnitTrans : Entity
    {
        public string UID { get; set; }
        public int GroupID { get; set; }
        public int StoreID { get; set; }
        public string GoodsID { get; set; }
        public string UnitID1 { get; set; }
        public string UnitNo1 { get; set; }
        public string UnitName1 { get; set; }
        public string UnitID2 { get; set; }
        public string UnitNo2 { get; set; }
        public string UnitName2 { get; set; }
        public decimal TransRate { get; set; }
        public string AddUser { get; set; }
        public DateTime AddTime { get; set; }
        public string UpdateUser { get; set; }
        public DateTime UpdateTime { get; set; }
    }
}
