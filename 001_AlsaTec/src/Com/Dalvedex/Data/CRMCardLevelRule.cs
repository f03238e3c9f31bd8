/*
 * Holds one card-level rule as a flat record of automatic properties with no logic of its own:
 * group and store scope, names, linked template identifiers, price, date strings and audit fields.
 * Nothing is validated or converted, so until a caller sets them strings stay null, numbers 0 and
 * the DateTime fields DateTime.MinValue.
 */
using System;

namespace Com.Dalvedex.Data
{
    public partial class CRMCardLevelRule : Entity
    {

        /// <summary>
        /// 获取或设置 Crm卡等级规则[UID]
        /// </summary>
        public String UID
        {
            set;
            get;
        }
        /// <summary>
        /// 集团编号
        /// </summary>
        public Int32 GroupID
        {
            set;
            get;
        }
        /// <summary>
        /// 门店编号
        /// </summary>
        public Int32 StoreID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 规则名称 看如铜牌、银牌、普卡、VIP、贵宾等[Name]
        /// </summary>
        public String Name
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 积分规则UID[JiFenTempUID]
        /// </summary>
        public String JiFenTempUID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 建档人[AddUser]
        /// </summary>
        public String AddUser
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 建档时间[AddTime]
        /// </summary>
        public DateTime AddTime
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 修改人[UpdateUser]
        /// </summary>
        public String UpdateUser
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

        /// <summary>
        /// ZheKouDate here and JiFenDate below are strings, not DateTime, so no date format is
        /// enforced by this class.
        /// </summary>
        public String ZheKouTempUID { get; set; }
        public String ShowName { get; set; }
        public String ZheKouDate { get; set; }


        public decimal CardPrice { get; set; }


        /// <summary>
        /// A single string despite the plural name; any splitting into several identifiers is up to
        /// the code that reads it.
        /// </summary>
        public String ChongZhiTempUIDs { get; set; }

        public String Description { get; set; }

        public String JiFenDate { get; set; }



        public String BrandID { get; set; }

        public String AgentUserID { get; set; }
    }
}
