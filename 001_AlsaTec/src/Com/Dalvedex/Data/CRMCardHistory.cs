using System;

namespace Com.Dalvedex.Data
{
    public partial class CRMCardHistory : Entity
    {
        /// <summary>
        /// 获取或设置 餐厅CRM消费-充值明细表[UID]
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
        public Int32 SourceStoreID
        {
            set;
            get;
        }

        /// <summary>
        /// DestStoreID sits next to SourceStoreID, so a single record can name two stores; both
        /// default to 0 when unset.
        /// </summary>
        public Int32 DestStoreID
        {
            set;
            get;
        }

        /// <summary>
        /// 获取或设置 CRM卡[CardUID]
        /// </summary>
        public String CardUID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 CRM卡号[CardNo]
        /// </summary>
        public String CardNo
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 类型[HisType]
        /// </summary>
        public Int32 HisType
        {
            // HisType is a bare Int32 with no enum, so its meaning rests on the values callers
            // write.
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
        /// 获取或设置 会员姓名[MemeberName]
        /// </summary>
        public String MemeberName
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 促销卡GUID[CWKMGuid]
        /// </summary>
        public String CWKMGuid
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 促销卡名称[CWKMName]
        /// </summary>
        public String CWKMName
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 金额[HisMoney]
        /// </summary>
        public decimal HisMoney
        {
            // HisMoney and HisMoneyEnc are separate auto-properties and are never kept in step by
            // this class.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 HisMoneyEnc[HisMoneyEnc]
        /// </summary>
        public String HisMoneyEnc
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 之前金额OldMoney[OldMoney]
        /// </summary>
        public decimal OldMoney
        {
            // OldMoney and NewMoney are stored, not computed; nothing checks that NewMoney equals
            // OldMoney plus or minus HisMoney. For example, 100 and 80 with HisMoney 20 is
            // consistent only by convention.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 之后金额NewMoney[NewMoney]
        /// </summary>
        public decimal NewMoney
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 CRM卡充值金额[ChongZhiMoney]
        /// </summary>
        public decimal ChongZhiMoney
        {
            // The ChongZhi triple (amount, before, after) is stored as given and never checked
            // against itself.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 CRM卡充值之前金额[ChongZhiOldMoney]
        /// </summary>
        public decimal ChongZhiOldMoney
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 CRM卡充值之后金额[ChongZhiNewMoney]
        /// </summary>
        public decimal ChongZhiNewMoney
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 CRM卡赠送金额[ZengSongMoney]
        /// </summary>
        public decimal ZengSongMoney
        {
            // The ZengSong triple is likewise stored as given, with no check across its values.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 CRM卡赠送之前金额[ZengSongOldMoney]
        /// </summary>
        public decimal ZengSongOldMoney
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 CRM卡赠送之后金额[ZengSongNewMoney]
        /// </summary>
        public decimal ZengSongNewMoney
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 发票金额[FaPiaoMoney]
        /// </summary>
        public decimal FaPiaoMoney
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 订单GUID[OrderGuid]
        /// </summary>
        public String OrderGuid
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 交易之前积分[BeforeJiFen]
        /// </summary>
        public decimal BeforeJiFen
        {
            // BeforeJiFen and AfterJiFen are decimal, while CRMCard.CurrentJiFen is Int32.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 交易之后积分[AfterJiFen]
        /// </summary>
        public decimal AfterJiFen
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
        /// BanciID is a free string with no type link to any shift record.
        /// </summary>
        public String BanciID { get; set; }

        /// <summary>
        /// BeforeFPMoney and AfterFPMoney pair with CRMCard.CurrentFPMoney; both are stored, not
        /// derived.
        /// </summary>
        public decimal BeforeFPMoney { get; set; }
        public decimal AfterFPMoney { get; set; }
    }
}
