using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// CRMAcEventInfo:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class CRMAcEventInfo : Entity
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
        /// AcEventID
        /// </summary>		
        public string AcEventID
        {
            // AcEventID and AcEventCode are both free text. Nothing here ties one to the other or
            // enforces uniqueness.
            set;
            get;
        }
        /// <summary>
        /// AcEventCode
        /// </summary>		
        public string AcEventCode
        {
            set;
            get;
        }
        /// <summary>
        /// EventStandard
        /// </summary>		
        public int EventStandard
        {
            // No list of codes is kept here, and an unset value reads as 0.
            set;
            get;
        }
        /// <summary>
        /// Status
        /// </summary>		
        public int Status
        {
            // No list of status codes is kept here, and a new instance reads 0 until set.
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
        /// GroupID
        /// </summary>		
        public int GroupID
        {
            // Carries both group and store ids. Neither is required to be non-zero here.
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
        /// Bak1
        /// </summary>		
        public string Bak1
        {
            // Bak1 to Bak3 are spare text fields with no fixed meaning in this record.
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
        /// <summary>
        /// Bak3
        /// </summary>		
        public string Bak3
        {
            set;
            get;
        }
        #endregion Model

    }
}
