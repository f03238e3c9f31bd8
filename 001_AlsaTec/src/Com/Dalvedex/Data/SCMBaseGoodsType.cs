/*
 * Holds one goods category with its code, name, display order and enable flag. ParentID lets a
 * category point to another by string id, so categories can form a tree, but the class checks
 * neither for missing parents nor for cycles.
 */
using System;

namespace Com.Dalvedex.Data
{
    public class SCMBaseGoodsType : Entity
    {
        public string UID { get; set; }
        public int GroupID { get; set; }
        public int StoreID { get; set; }
        public string GoodsTypeNo { get; set; }
        public string GoodsTypeName { get; set; }
        public string ParentID { get; set; }
        public int DisplayOrder { get; set; }
        public bool IsEnable { get; set; }
        public string Memo { get; set; }
        public string AddUser { get; set; }
        public DateTime AddTime { get; set; }
        public string UpdateUser { get; set; }
        public DateTime UpdateTime { get; set; }
        public bool IsFromCenter { get; set; }
        public string CenterID { get; set; }
        public string DefaultGoodsVarietiesID { get; set; }
        public string DefaultGoodsVarietiesName { get; set; }
    }
}
