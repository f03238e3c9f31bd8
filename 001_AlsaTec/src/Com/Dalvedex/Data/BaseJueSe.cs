using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 基础数据-角色表
    /// </summary>
    public class BaseJueSe : Entity
    {
        #region Model
        /// <summary>
        /// UID
        /// </summary>
        public String UID
        {
            // Properties are plain auto-properties with no validation. The role is identified by
            // this text key.
            set;
            get;
        }
        /// <summary>
        /// 角色名称
        /// </summary>
        public string Name
        {
            set;
            get;
        }
        /// <summary>
        /// StoreID
        /// </summary>
        public int StoreID
        {
            // Roles are scoped by store only. There is no GroupID on this record.
            set;
            get;
        }
        /// <summary>
        /// 权限菜单
        /// </summary>
        public string RightIds
        {
            // Rights are held as one text value here. BaseJueSeMenu also keeps one row per MenuID,
            // and nothing here keeps the two in step.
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
