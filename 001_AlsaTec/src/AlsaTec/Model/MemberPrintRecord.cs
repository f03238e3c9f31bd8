using System;

namespace AlsaTec.Model
{
    /// <summary>
    /// 会员电子小票打印记录
    /// </summary>
    public class MemberPrintRecord
    {
        /// <summary>
        /// 表的自增字段
        /// </summary>
        public string UID { get; set; }
        /// <summary>
        /// 打印电子小票桌台名称
        /// </summary>
        public string ZhuoTaiName { get; set; }
        /// <summary>
        /// 打印时的Openid
        /// </summary>
        public string OpenID { get; set; }
        /// <summary>
        /// 打印时的会员ID
        /// </summary>
        public string MemberID { get; set; }
        /// <summary>
        /// 会员名称，和Openid对应
        /// </summary>
        public string MemberName { get; set; }
        /// <summary>
        /// 打印时会员微信昵称,真实名
        /// </summary>
        public string MemberNickName { get; set; }
        /// <summary>
        /// 打印时会员性别  0男 1女 -1未知
        /// </summary>
        public string MemberSex { get; set; }
        /// <summary>
        /// 打印时会员生日
        /// </summary>
        public string MemberBirthDay { get; set; }
        /// <summary>
        /// 打印时会员本月累计消费金额
        /// </summary>
        public decimal MonthCunSumeMoney { get; set; }
        /// <summary>
        /// 打印时会员本月累计消费次数
        /// </summary>
        public decimal MonthCunSumeCount { get; set; }
        /// <summary>
        /// 会员忌口
        /// </summary>
        public string MemberNotLikeGoods { get; set; }

        /// <summary>
        /// 会员喜欢的菜系
        /// </summary>
        public string MemberLikeDishType { get; set; }
        /// <summary>
        /// 会员口味
        /// </summary>
        public string MemberFlavor { get; set; }
        /// <summary>
        /// The fields from here on carry no description; going by the types, AddTime is a DateTime,
        /// the IDs are integers and the Bak fields are plain strings.
        /// </summary>
        public int GroupID { get; set; }
        public int StoreID { get; set; }
        public DateTime AddTime { get; set; }
        /// <summary>
        /// Status is an int and StatusInfo a string; nothing here defines which values either may
        /// hold.
        /// </summary>
        public int Status { get; set; }
        public string StatusInfo { get; set; }
        public string Bak1 { get; set; }
        public string Bak2 { get; set; }
        /// <summary>
        /// Bak1 to Bak3 are untyped string slots with no stated use.
        /// </summary>
        public string Bak3 { get; set; }
    }
}
