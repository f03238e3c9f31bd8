using System;

namespace Com.Dalvedex.Data
{
    public partial class CRMMemberDetail : Entity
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
        /// 获取或设置 会员编号[MemberID]
        /// </summary>
        public String MemberID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 会员姓名[TrueName]
        /// </summary>
        public String TrueName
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
        /// 获取或设置 集团编号[GroupID]
        /// </summary>
        public Int32 GroupID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 充值总额[ChongZhiTotal]
        /// </summary>
        public decimal ChongZhiTotal
        {
            // ChongZhiTotal, ZengSongTotal and ConsumeTotal are stored totals, not computed from
            // history here, so they can drift unless every write updates them.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 赠送总额[ZengSongTotal]
        /// </summary>
        public decimal ZengSongTotal
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 消费总额[ConsumeTotal]
        /// </summary>
        public decimal ConsumeTotal
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 充值次数[ChongZhiCount]
        /// </summary>
        public Int32 ChongZhiCount
        {
            // ChongZhiCount and ConsumeCount are stored counters; nothing ties them to the totals
            // above.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 消费次数[ConsumeCount]
        /// </summary>
        public Int32 ConsumeCount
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
    }
}
