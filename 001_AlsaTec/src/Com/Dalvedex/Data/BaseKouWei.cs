using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// BaseKouWei:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class BaseKouWei : Entity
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
        /// KWName
        /// </summary>		
        public string KWName
        {
            set;
            get;
        }
        /// <summary>
        /// KWCode
        /// </summary>		
        public string KWCode
        {
            // The code is free text. Nothing here enforces uniqueness within a store.
            set;
            get;
        }
        /// <summary>
        /// IsEnable
        /// </summary>		
        public bool IsEnable
        {
            // A new instance starts disabled, because a bool defaults to false.
            set;
            get;
        }
        /// <summary>
        /// StoreID
        /// </summary>		
        public int StoreID
        {
            // Flavours here are scoped by store, while BaseKouWeiTemplate carries no store or
            // group id.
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
        /// Memo
        /// </summary>		
        public string Memo
        {
            set;
            get;
        }
        /// <summary>
        /// 口味总部UID
        /// </summary>
        public string ZongBuUID
        {
            // Stays null for a flavour that was never tied to a head-office UID.
            set;
            get;
        }
        #endregion Model

    }
}
