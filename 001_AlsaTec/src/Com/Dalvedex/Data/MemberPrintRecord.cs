using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 扫描会员信息打印记录表
    /// </summary>
    public class MemberPrintRecord : Entity
    {
        /// <summary>
        /// 
        /// UID
        /// </summary>

        public string UID { get; set; }

        /// <summary>
        /// 
        /// 桌台名称
        /// </summary>

        public string ZhuoTaiName { get; set; }

        /// <summary>
        /// 
        /// OpenID
        /// </summary>

        public string OpenID { get; set; }

        /// <summary>
        /// 
        /// 会员ID，会员卡ID
        /// </summary>

        public string MemberID { get; set; }

        /// <summary>
        /// 
        /// 会员名称
        /// </summary>

        public string MemberName { get; set; }

        /// <summary>
        /// 
        /// 会员昵称
        /// </summary>

        public string MemberNickName { get; set; }

        /// <summary>
        /// 
        /// 会员性别
        /// </summary>

        public string MemberSex { get; set; }


        /// <summary>
        /// 
        /// 会员生日
        /// </summary>

        public string MemberBirthDay { get; set; }

        /// <summary>
        /// 
        /// 本月消费金额
        /// </summary>

        public decimal MonthCunSumeMoney { get; set; }


        /// <summary>
        /// 
        /// 本月消费次数
        /// </summary>

        public decimal MonthCunSumeCount { get; set; }


        /// <summary>
        /// 
        /// 会员不喜欢的食物、
        /// </summary>

        public string MemberNotLikeGoods { get; set; }


        /// <summary>
        /// 
        /// 会员喜欢的食物类型
        /// </summary>

        public string MemberLikeDishType { get; set; }

        /// <summary>
        /// 
        /// 会员口味
        /// </summary>

        public string MemberFlavor { get; set; }


        /// <summary>
        /// 
        /// 门店群组别（同门店群组表GroupID)
        /// </summary>

        public int GroupID { get; set; }


        /// <summary>
        /// 
        /// 门店ID
        /// </summary>

        public int StoreID { get; set; }

        /// <summary>
        /// 
        /// 创建时间
        /// </summary>

        public DateTime AddTime { get; set; }

        /// <summary>
        /// 
        /// 状态 0未打印 1开始打印 2打印中 3打印成功 4打印失败
        /// </summary>

        public int Status { get; set; }



        /// <summary>
        /// 
        /// 状态介绍
        /// </summary>

        public string StatusInfo { get; set; }

        /// <summary>
        /// 
        /// 备用栏位1
        /// </summary>

        public string Bak1 { get; set; }


        /// <summary>
        /// 
        /// 备用栏位2
        /// </summary>

        public string Bak2 { get; set; }

        /// <summary>
        /// 
        /// 备用栏位3
        /// </summary>

        public string Bak3 { get; set; }


    }
}
