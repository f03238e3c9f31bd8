using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// BaseZheKouCWKM:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class BaseZheKouCWKM : Entity
    {
        #region Model
        /// <summary>
        /// UID
        /// </summary>		
        public String UID
        {
            // Properties are plain auto-properties with no validation. Strings stay null until
            // assigned.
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
        /// GroupID
        /// </summary>		
        public int GroupID
        {
            // Carries both store and group ids. Neither is required to be non-zero here.
            set;
            get;
        }
        /// <summary>
        /// CWKMID
        /// </summary>		
        public string CWKMID
        {
            // Both sides of the link are text keys. Nothing here checks that either one exists.
            set;
            get;
        }
        /// <summary>
        /// ZheKouID
        /// </summary>		
        public string ZheKouID
        {
            // Nothing here prevents the same CWKMID and ZheKouID pair being stored twice.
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
