using IxneVio.Tools.Enums;

namespace IxneVio.Entity.Biz
{
    /// <summary>
    /// 用户信息
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// 公司名
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// 联系人A
        /// </summary>
        public string TelA { get; set; }

        /// <summary>
        /// 联系人B
        /// </summary>
        public string TelB { get; set; }

        /// <summary>
        /// 公司用户登陆状态
        /// </summary>
        public LoginStatus UserStatus { get; set; }

        /// <summary>
        /// 员工号
        /// </summary>
        public string Employee { get; set; }

        /// <summary>
        /// 用户密码
        /// </summary>
        public string PassWord { get; set; }

        /// <summary>
        /// 公司的地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 员工号
        /// </summary>
        public string EmployeeNo { get; set; }

        /// <summary>
        /// 初始化用户信息
        /// </summary>
        /// <param name="companyName">公司名</param>
        /// <param name="telA">联系人A</param>
        /// <param name="telB">联系人B</param>
        /// <param name="pwd">登录密码</param>
        /// <param name="add">公司地址</param>
        public UserInfo(string companyName,string telA,string telB,string pwd,string add)
        {
            // Employee and EmployeeNo are not set here and stay null.
            CompanyName = companyName;
            TelA = telA;
            TelB = telB;
            PassWord = pwd;
            Address = add;
            // A new user always starts logged out, whatever the caller knows about the session.
            UserStatus = LoginStatus.Logout;
           
        }

    }
}
