using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 基础数据-集团作法表
    /// </summary>
    public class BaseGroupZuoFa : Entity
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
        /// ZuoFaName
        /// </summary>
        public string ZuoFaName
        {
            set;
            get;
        }
        /// <summary>
        /// QuickCode
        /// </summary>
        public string QuickCode
        {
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
        /// GroupID
        /// </summary>
        public int GroupID
        {
            // Rows are scoped by group only. There is no StoreID on this record.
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
        /// 增加作法单价类型ID
        /// </summary>
        public int AddPriceTypeID
        {
            // Defaults to 0 when not set. No list of allowed type ids is kept here.
            set;
            get;
        }
        /// <summary>
        /// 增加作法金额百分比
        /// </summary>
        public decimal AddMoneyPer
        {
            // The scale is not fixed here, and nothing limits the value to 0 to 100 or blocks a
            // negative.
            set;
            get;
        }
        #endregion Model

    }
}
