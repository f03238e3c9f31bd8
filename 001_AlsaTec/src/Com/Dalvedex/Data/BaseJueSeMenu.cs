using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 基础数据-角色菜单表
    /// </summary>
    public class BaseJueSeMenu : Entity
    {
        #region Model
        /// <summary>
        /// UID
        /// </summary>
        public String UID
        {
            // One row links one role to one menu. Nothing here prevents the same pair being stored
            // twice.
            set;
            get;
        }
        /// <summary>
        /// GroupID
        /// </summary>
        public int GroupID
        {
            // Carries both group and store ids, unlike BaseJueSe, which carries only StoreID.
            set;
            get;
        }
        /// <summary>
        /// StoreID
        /// </summary>
        public int StoreID
        {
            set;
            get;
        }
        /// <summary>
        /// JueSeID
        /// </summary>
        public string JueSeID
        {
            // The role key is text. Matching it against other string keys with == is ordinal and
            // case-sensitive.
            set;
            get;
        }
        /// <summary>
        /// MenuID
        /// </summary>
        public int MenuID
        {
            // Menus are keyed by int, so an unset value reads as 0 rather than null.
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
