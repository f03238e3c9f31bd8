using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 基础设置-授权管理
    /// </summary>
    public class BaseMobileAuthorization : Entity
    {
        #region Model
        /// <summary>
        /// UID
        /// </summary>
        public String UID
        {
            // Properties are plain auto-properties with no validation.
            set;
            get;
        }

        /// <summary>
        /// 门店ID
        /// </summary>
        public int StoreID
        {
            set;
            get;
        }
        /// <summary>
        /// 集团ID
        /// </summary>
        public int GroupID
        {
            set;
            get;
        }
        /// <summary>
        /// 硬件码
        /// </summary>
        public string HardwareID
        {
            // Stored as given. Nothing here normalises case or whitespace before comparison.
            set;
            get;
        }
        /// <summary>
        /// 授权名称
        /// </summary>
        public string MachineName
        {
            set;
            get;
        }
        /// <summary>
        /// 授权启用状态
        /// </summary>
        public bool IsEnable
        {
            // A new instance starts disabled, because a bool defaults to false.
            set;
            get;
        }
        /// <summary>
        /// 授权添加时间
        /// </summary>
        public DateTime AddTime
        {
            // This record has no UpdateUser or UpdateTime, so changes after creation are not
            // recorded here.
            set;
            get;
        }
        /// <summary>
        /// 授权添加人
        /// </summary>
        public string AddUser
        {
            set;
            get;
        }
        /// <summary>
        /// 最后登录时间
        /// </summary>
        public DateTime LastLoginTime
        {
            // Not nullable, so a device that never logged in reads as DateTime.MinValue rather
            // than null.
            set;
            get;
        }
        #endregion Model

    }
}
