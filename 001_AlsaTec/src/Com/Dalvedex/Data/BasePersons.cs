using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// BasePersons:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class BasePersons : Entity
    {
        #region Model
        /// <summary>
        /// PersonID
        /// </summary>		
        public String PersonID
        {
            // Keyed by PersonID rather than the UID used by the other entities. Code that looks up
            // keys by name must use this name.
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
        /// 门店ID
        /// </summary>		
        public int StoreID
        {
            set;
            get;
        }
        /// <summary>
        /// 员工编号
        /// </summary>		
        public string PersonNo
        {
            set;
            get;
        }
        /// <summary>
        /// 员工姓名
        /// </summary>		
        public string PersonName
        {
            set;
            get;
        }
        /// <summary>
        /// 身份证号/会员卡号
        /// </summary>		
        public string CardID
        {
            // One field holds either an identity card number or a member card number. Nothing here
            // records which kind it is.
            set;
            get;
        }
        /// <summary>
        /// 部门ID
        /// </summary>		
        public string DeptID
        {
            set;
            get;
        }
        /// <summary>
        /// 部门名称
        /// </summary>		
        public string DeptName
        {
            // Stored alongside DeptID as a copy of the name. Nothing here keeps it in step if the
            // department is renamed.
            set;
            get;
        }
        /// <summary>
        /// 岗位编号
        /// </summary>		
        public string PosNo
        {
            set;
            get;
        }
        /// <summary>
        /// 岗位名称
        /// </summary>		
        public string PosName
        {
            // Stored alongside PosNo as a copy of the name. Nothing here keeps it in step.
            set;
            get;
        }
        /// <summary>
        /// 生日
        /// </summary>		
        public string Birthday
        {
            // Kept as a string, not a DateTime, so no date format is checked or parsed here.
            set;
            get;
        }
        /// <summary>
        /// 地址
        /// </summary>		
        public string Address
        {
            set;
            get;
        }
        /// <summary>
        /// IsToUser
        /// </summary>		
        public bool IsToUser
        {
            set;
            get;
        }
        /// <summary>
        /// 是否启用(在职)
        /// </summary>		
        public bool IsEnabled
        {
            // Named IsEnabled, unlike the IsEnable used on other entities. A new instance starts
            // false, meaning not in service.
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
        /// 登录账号ID
        /// </summary>
        public string UserID
        {
            // Stays null for a staff member with no login account. This is separate from PersonID.
            set;
            get;
        }
        #endregion Model

    }
}
