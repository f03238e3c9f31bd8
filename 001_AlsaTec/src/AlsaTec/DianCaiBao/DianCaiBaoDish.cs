using System;

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// Holds one order line parsed from a terminal message. Fields a message leaves unparsed keep
    /// their defaults, e.g. DishNum 0 when the quantity field does not parse.
    /// </summary>
    public class DianCaiBaoDish
    {
        /// <summary>
        /// 桌台代码
        /// </summary>
        public String TableCode { get; set; }

        /// <summary>
        /// 菜品代码
        /// </summary>
        public String DishCode { get; set; }

        /// <summary>
        /// 菜品数量
        /// </summary>
        public Decimal DishNum { get; set; }

        /// <summary>
        /// 加料代码
        /// </summary>
        public String PackageCode { get; set; }

        /// <summary>
        /// 口头通知菜品
        /// </summary>
        public String NoticeMark { get; set; }
        /// <summary>
        /// 流水号
        /// </summary>
        public String SerialNumber { get; set; }

        /// <summary>
        /// 客调
        /// </summary>
        public String TiaoZhi { get; set; }

        /// <summary>
        /// 用餐人数
        /// </summary>
        public Int32 DcPeopleNum { get; set; }

       /// <summary>
       /// 是否包含自定义
       /// </summary>
        public Boolean UseZiDingYi { get; set; }
       /// <summary>
       /// 自定义菜名
       /// </summary>
        public String ZDYDishName { get; set; }

       /// <summary>
       /// 自定义价格
       /// </summary>
        public Decimal ZDYDishPrice { get; set; }

       /// <summary>
       /// 自定义时包含的做法加价
       /// </summary>
        public Decimal ZDYZuoFaJiaJia { get; set; }

        /// <summary>
        /// 未知做法内容，设置成客调信息。
        /// </summary>
        public String CustomZuoFa { get; set; }

        /// <summary>
        /// 做法代码
        /// </summary>
        public String ZuoFaCodes { get; set; }

        /// <summary>
        /// Every field is filled by the analysis classes, so the constructor sets nothing.
        /// </summary>
        public DianCaiBaoDish()
        {
            
        }
    }
}
