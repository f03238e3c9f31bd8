/*
 * Entity row that links one user ID to one store group ID, with creation audit fields and a
 * boolean flag on each link.
 */
using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 用户与门店群组关系表
    /// </summary>
    public class SysUserToStoreGroup : Entity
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
        /// 用户ID
        /// </summary>
        public string UserID { get; set; }
        /// <summary>
        /// Creation time of the link; it stays DateTime.MinValue if never assigned.
        /// </summary>
        public System.DateTime AddTime { get; set; }

        public string AddUserID { get; set; }
        /// <summary>
        /// Defaults to false when not assigned.
        /// </summary>
        public bool IsManager { get; set; }
    }
}
