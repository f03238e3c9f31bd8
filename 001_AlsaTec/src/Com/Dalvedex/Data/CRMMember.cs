using System;

namespace Com.Dalvedex.Data
{
    public partial class CRMMember : Entity
    {
        /// <summary>
        /// 获取或设置 餐厅角色信息[UID]
        /// </summary>
        public String UID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 会员编号[HYCode]
        /// </summary>
        public String HYCode
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 真实姓名[TrueName]
        /// </summary>
        public String TrueName
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 称呼[ChengHu]
        /// </summary>
        public String ChengHu
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 姓名拼音检索[QuickCode]
        /// </summary>
        public String QuickCode
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 性别[Sex]
        /// </summary>
        public Byte Sex
        {
            // Sex and Marrage are Byte codes; their meaning rests on the values callers write.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 生日[BirthDay]
        /// </summary>
        public DateTime BirthDay
        {
            // BirthDay is a non-nullable DateTime, so an unknown birthday shows as
            // default(DateTime).
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 身份证号码[IDCardNumber]
        /// </summary>
        public String IDCardNumber
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 车牌号码[CarNumber]
        /// </summary>
        public String CarNumber
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 婚姻状况[Marrage]
        /// </summary>
        public Byte Marrage
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 所属店面经理[Manager]
        /// </summary>
        public String Manager
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 会员描述[HYDesc]
        /// </summary>
        public String HYDesc
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 手机号码[MobilePhone]
        /// </summary>
        public String MobilePhone
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 座机[OtherTel]
        /// </summary>
        public String OtherTel
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 地址[Address]
        /// </summary>
        public String Address
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 邮政编号[ZipCode]
        /// </summary>
        public String ZipCode
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 传真号码[Fax]
        /// </summary>
        public String Fax
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 E-mail[Email]
        /// </summary>
        public String Email
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 偏好菜式[MustGoods]
        /// </summary>
        public String MustGoods
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 忌讳菜式[NotLikeGoods]
        /// </summary>
        public String NotLikeGoods
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 口味[Flavor]
        /// </summary>
        public String Flavor
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 喜好菜色[LikeDishType]
        /// </summary>
        public String LikeDishType
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 顾客心理评估[Custom]
        /// </summary>
        public String Custom
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 可用否[IsEnable]
        /// </summary>
        public Boolean IsEnable
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 GroupID[GroupID]
        /// </summary>
        public Int32 GroupID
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
        /// 获取或设置 Memo[Memo]
        /// </summary>
        public String Memo
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 微信跳转ID[WeiXinID]
        /// </summary>
        public String WeiXinID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 QQ号[QQ]
        /// </summary>
        public String QQ
        {
            set;
            get;
        }


        /// <summary>
        /// MemberLevel is an Int32, not a link to a CRMCardLevelRule UID.
        /// </summary>
        public Int32 MemberLevel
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
        /// MemberFrom is an integer code whose values are set by its callers.
        /// </summary>
        public Int32 MemberFrom { get; set; }

        /// <summary>
        /// WXState is a Boolean, while IsAllowSend below is an Int32 flag.
        /// </summary>
        public Boolean WXState { get; set; }

        public Int32 belong { get; set; }


        /// <summary>
        /// 活动次数
        /// </summary>
        public Int32 ActiveCount { get; set; }
        /// <summary>
        /// 最后活动时间
        /// </summary>
        public DateTime LastActiveTime { get; set; }


        /// <summary>
        /// IsAllowSend is an Int32 flag; any non-zero meaning is decided by readers of the field.
        /// </summary>
        public Int32 IsAllowSend { get; set; }


        /// <summary>
        /// 渠道
        /// </summary>
        public String ChannelRuleUID { get; set; }

        public String Bak1 { get; set; }
        /// <summary>
        /// 个人华表分享Key
        /// </summary>
        public String Bak2 { get; set; }
        public String Bak3 { get; set; }
        public String Bak4 { get; set; }
        public String Bak5 { get; set; }
    }
}
