using System;

namespace Com.Dalvedex.Data
{
    public partial class DailyBalanceRecord : Entity
    {
        /// <summary>
        /// 获取或设置 [UID]
        /// </summary>
        public String UID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 门店编号[StoreID]
        /// </summary>
        public Int32 StoreID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 结账日期[SettleDate]
        /// </summary>
        public String SettleDate
        {
            // SettleDate is a String, so date format and comparison depend on the writer, whereas
            // SettleTime is a DateTime.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 是否结算 1是 0否[Status]
        /// </summary>
        public Int32 Status
        {
            // Per the summary, Status is 1 for settled and 0 for not settled; other values are not
            // rejected here.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 结算时间[SettleTime]
        /// </summary>
        public DateTime SettleTime
        {
            // SettleTime is non-nullable, so an unsettled row carries default(DateTime) unless
            // set.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 结算人[SettleUserID]
        /// </summary>
        public String SettleUserID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 结算人姓名[SettleUserName]
        /// </summary>
        public String SettleUserName
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 [BAK1]
        /// </summary>
        public String BAK1
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 [BAK2]
        /// </summary>
        public String BAK2
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 添加时间[AddTime]
        /// </summary>
        public DateTime AddTime
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 修改时间[UpdateTime]
        /// </summary>
        public DateTime UpdateTime
        {
            set;
            get;
        }
    }
}
