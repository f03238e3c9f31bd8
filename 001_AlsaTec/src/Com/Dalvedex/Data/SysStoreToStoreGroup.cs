using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 门店与门店群组关系表
    /// </summary>
    public class SysStoreToStoreGroup : Entity
    {

        /// <summary>
        /// 
        /// 唯一关联
        /// </summary>
        public string UID { get; set; }

        /// <summary>
        /// 
        /// 关联门店群组表唯一ID
        /// </summary>
        public string StroreGroupID { get; set; }

        /// <summary>
        /// 
        /// 关联门店表唯一ID
        /// </summary>
        public int StoreID { get; set; }
        /// <summary>
        /// Creation time of this store-to-group link; it sits outside the documented fields above.
        /// </summary>
        public System.DateTime AddTime { get; set; }

        /// <summary>
        /// ID of the user who created the link, kept as a string like the other user references
        /// here.
        /// </summary>
        public string AddUserID { get; set; }
    }
}
