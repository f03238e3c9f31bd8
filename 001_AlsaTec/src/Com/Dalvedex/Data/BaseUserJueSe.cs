using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 基础数据-员工对应角色
    /// </summary>
    public class BaseUserJueSe : Entity
    {
        #region Model
        /// <summary>
        /// UID
        /// </summary>
        public String UID
        {
            // One row links one user to one role. Nothing here prevents duplicate pairs.
            set;
            get;
        }
        /// <summary>
        /// 员工ID
        /// </summary>
        public string UserID
        {
            // The user key is text, so matching it with == is ordinal and case-sensitive.
            set;
            get;
        }
        /// <summary>
        /// 角色UID
        /// </summary>
        public string JueSeUID
        {
            // Holds the role's UID as text. Nothing here checks that the role exists.
            set;
            get;
        }
        /// <summary>
        /// StoreID
        /// </summary>
        public int StoreID
        {
            // Scoped by store only. There is no GroupID on this record.
            set;
            get;
        }
        /// <summary>
        /// AddUser
        /// </summary>
        public string AddUser
        {
            set;
            get;
        }
        /// <summary>
        /// AddTime
        /// </summary>
        public DateTime AddTime
        {
            set;
            get;
        }
        /// <summary>
        /// UpdateUser
        /// </summary>
        public string UpdateUser
        {
            set;
            get;
        }
        /// <summary>
        /// UpdateTime
        /// </summary>
        public DateTime UpdateTime
        {
            set;
            get;
        }
        #endregion Model

    }
}
