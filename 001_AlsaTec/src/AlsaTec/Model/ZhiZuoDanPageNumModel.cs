namespace AlsaTec.Model
{
    /// <summary>
    /// 做一单多页标签
    /// 补打条码时开始页码
    /// </summary>
    public class ZhiZuoDanPageNumModel
    {
        /// <summary>
        /// 唯一ID
        /// </summary>
        public string UID { get; set; }

        /// <summary>
        /// 总页数
        /// </summary>
        public decimal TotalPageNum { get; set; }

        /// <summary>
        /// 开始页码
        /// </summary>
        public decimal StartPageNum { get; set; }

        /// <summary>
        /// 当前页码
        /// </summary>
        public decimal CurrPageNum { get; set; }
    }
}
