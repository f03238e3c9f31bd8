using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 基础数据-桌台二维码
    /// </summary>
    public class BaseZhuoTaiCode : Entity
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
        /// Code
        /// </summary>
        public int Code
        {
            // Defaults to 0 when not set. Nothing here enforces uniqueness within a store.
            set;
            get;
        }
        /// <summary>
        /// GroupID
        /// </summary>
        public int GroupID
        {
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
        /// ZhuoTaiUID
        /// </summary>
        public string ZhuoTaiUID
        {
            // The table key is text. Nothing here checks that the table exists.
            set;
            get;
        }
        /// <summary>
        /// QRCodeUrl
        /// </summary>
        public string QRCodeUrl
        {
            // Both this and Url are plain strings, and no URL format is checked here.
            set;
            get;
        }
        /// <summary>
        /// Url
        /// </summary>
        public string Url
        {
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
        /// <summary>
        /// Type
        /// </summary>
        public int Type
        {
            // No list of codes is kept here, and it defaults to 0 when not set.
            set;
            get;
        }
        /// <summary>
        /// Remark
        /// </summary>
        public string Remark
        {
            set;
            get;
        }
        /// <summary>
        /// Bak1
        /// </summary>
        public string Bak1
        {
            // Bak1 and Bak2 are spare text fields with no fixed meaning in this record.
            set;
            get;
        }
        /// <summary>
        /// Bak2
        /// </summary>
        public string Bak2
        {
            set;
            get;
        }
        #endregion Model

    }
}
