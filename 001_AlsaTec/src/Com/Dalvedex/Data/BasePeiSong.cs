using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 基础数据-配送费收取方式表
    /// </summary>
    public class BasePeiSong : Entity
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
            // Carries both store and group ids. Neither is required to be non-zero here.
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
        /// PSName
        /// </summary>
        public string PSName
        {
            // The name is free text. Nothing here enforces uniqueness within a store.
            set;
            get;
        }
        /// <summary>
        /// Memo
        /// </summary>
        public string Memo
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
        /// Sort
        /// </summary>
        public int Sort
        {
            // Defaults to 0, so rows never given a sort value share the same position. Ties are
            // not broken here.
            set;
            get;
        }
        #endregion Model

    }
}
