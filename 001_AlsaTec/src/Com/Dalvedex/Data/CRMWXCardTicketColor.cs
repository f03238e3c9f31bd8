using System;

namespace Com.Dalvedex.Data
{
    public partial class CRMWXCardTicketColor : Entity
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
        /// 获取或设置 [colorname]
        /// </summary>
        public String colorname
        {
            // The property name colorvlaue is spelled as it stands; it pairs with colorname.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 [colorvlaue]
        /// </summary>
        public String colorvlaue
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 [AddTime]
        /// </summary>
        public DateTime AddTime
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 [AddUser]
        /// </summary>
        public String AddUser
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 [UpdateUser]
        /// </summary>
        public String UpdateUser
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 [UpdateTime]
        /// </summary>
        public DateTime UpdateTime
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 [Bak1]
        /// </summary>
        public String Bak1
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 [Bak2]
        /// </summary>
        public String Bak2
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 [Bak3]
        /// </summary>
        public String Bak3
        {
            set;
            get;
        }
    }
}
