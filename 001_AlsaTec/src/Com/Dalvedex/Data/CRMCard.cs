using System;

namespace Com.Dalvedex.Data
{
    public partial class CRMCard:Entity
    {
        /// <summary>
        /// 获取或设置 餐厅CRM会员卡[UID]
        /// </summary>
        public String UID
        {
            // UID is a string, so two cards match only when their strings are equal; nothing here
            // generates or checks it.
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
        /// 获取或设置 会员卡编号[CardNo]
        /// </summary>
        public String CardNo
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 会员卡类型[CardType]
        /// </summary>
        public String CardType
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 会员ID[MemberID]
        /// </summary>
        public String MemberID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 卡密码[PassWords]
        /// </summary>
        public String PassWords
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 启用状态[IsEnable]
        /// </summary>
        public Boolean IsEnable
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 会员卡注备说明[备注、介绍等]
        /// </summary>
        public String Memo
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 [IFJiFen]
        /// </summary>
        public Boolean IFJiFen
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 [IFChongZhi]
        /// </summary>
        public Boolean IFChongZhi
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 [OtherJiFenCard]
        /// </summary>
        public String OtherJiFenCard
        {
            set;
            get;
        }
        /// <summary>
        /// 设置余额
        /// </summary>
        public decimal CurrentMoney
        {
            set;
            get;
        }
        /// <summary>
        /// CurrentMoneyEnc is an independent auto-property, so setting CurrentMoney never updates
        /// it and the two can differ unless the caller writes both.
        /// </summary>
        public String CurrentMoneyEnc { get; set; }
        /// <summary>
        /// 获取或设置 充值金额[ChongZhiMoney]
        /// </summary>
        public decimal ChongZhiMoney
        {
            // ChongZhiMoney and ZengSongMoney are stored separately from CurrentMoney; this class
            // never sums them, so any relation between the three is up to the code that sets them.
            set;
            get;
        }
        /// <summary>
        /// ChongZhiMoneyEnc is independent of ChongZhiMoney; writing one leaves the other
        /// unchanged.
        /// </summary>
        public String ChongZhiMoneyEnc { get; set; }

        /// <summary>
        /// 获取或设置 赠送金额[ZengSongMoney]
        /// </summary>
        public decimal ZengSongMoney
        {
            set;
            get;
        }
        /// <summary>
        /// ZengSongMoneyEnc is independent of ZengSongMoney; writing one leaves the other
        /// unchanged.
        /// </summary>
        public String ZengSongMoneyEnc { get; set; }

        /// <summary>
        /// 获取或设置 当前积分[CurrentJiFen]
        /// </summary>
        public Int32 CurrentJiFen
        {
            // CurrentJiFen is an Int32 here, while the history records hold points as decimal, so
            // copying from history needs an explicit conversion that drops any fraction.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 默认会员卡[IsDefaultCard]
        /// </summary>
        public Boolean IsDefaultCard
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
        /// CardLevel is an int with no link to a CRMCardLevelRule object; the level rule uses a
        /// string UID.
        /// </summary>
        public int CardLevel { get; set; }
        public String AnotherJifenCardNo { get; set; }
        public String AnotherJifenMemberID { get; set; }

        public Boolean IFSendMsg { get; set; }

        public decimal CurrentFPMoney { get; set; }

        public Int32 belong { get; set; }
        public String Bak1 { get; set; }
        /// <summary>
        /// 售价
        /// </summary>
        public String Bak2 { get; set; }

        /// <summary>
        /// CardPrice defaults to 0 when unset, so 0 cannot tell "free" apart from "not filled in".
        /// </summary>
        public Decimal CardPrice { get; set; }
    }
}
