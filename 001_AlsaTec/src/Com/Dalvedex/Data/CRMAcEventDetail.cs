using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// CRMAcEventDetail:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class CRMAcEventDetail : Entity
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
        /// AcEventInfoID
        /// </summary>		
        public string AcEventInfoID
        {
            // Expected to name a CRMAcEventInfo row. Nothing here checks that the row exists.
            set;
            get;
        }
        /// <summary>
        /// TypeID
        /// </summary>		
        public int TypeID
        {
            // No list of type codes is kept here, and it defaults to 0.
            set;
            get;
        }
        /// <summary>
        /// EventValue
        /// </summary>		
        public string EventValue
        {
            // Kept as text whatever TypeID is, so readers needing a number must parse it and
            // handle a null or unparsable value.
            set;
            get;
        }
        /// <summary>
        /// EffectDate
        /// </summary>		
        public int EffectDate
        {
            // An int rather than a DateTime, and its unit is not stated here. An unset value reads
            // as 0.
            set;
            get;
        }
        /// <summary>
        /// Time
        /// </summary>		
        public int Time
        {
            // An int whose unit is not stated here. An unset value reads as 0.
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
