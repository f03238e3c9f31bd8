using System;

namespace Com.Dalvedex.Data
{
    public partial class CRMWXCardTicketDetails : Entity
    {

        /// <summary>
        /// 获取或设置 交通卡[UID]
        /// </summary>
        public String UID
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 卡ID[cardId]
        /// </summary>
        public String cardId
        {
            // cardId identifies the card on the platform side, while UID is the local key.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 logo_url URL[logoUrl]
        /// </summary>
        public String logoUrl
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 品牌名 String(36)[brandName]
        /// </summary>
        public String brandName
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 String(24)[codeType]
        /// </summary>
        public String codeType
        {
            // The length limits in these summaries, such as String(9) for title, are not enforced
            // by the properties; longer strings are accepted here.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 卡券名 String(9)[title]
        /// </summary>
        public String title
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 String(18)[subTitle]
        /// </summary>
        public String subTitle
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 券颜色 按色彩规范标注填写Color010-Color100[color]
        /// </summary>
        public String color
        {
            // Per the summary, color takes names from Color010 to Color100; nothing here checks
            // that.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 卡券使用提醒 String(48)[notice]
        /// </summary>
        public String notice
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 客服电话 String(24)[servicePhone]
        /// </summary>
        public String servicePhone
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 卡券使用说明 String(1024)[description]
        /// </summary>
        public String description
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 使用时间的限制 JSON结构[dateInfo]
        /// </summary>
        public String dateInfo
        {
            // dateInfo holds JSON as a string; it is not parsed or checked here.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 商品信息目前只支持团购券data_info JSON[sku]
        /// </summary>
        public String sku
        {
            // sku holds JSON as a string as well.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 每人可领券的数量限制 Uint32[getLimit]
        /// </summary>
        public String getLimit
        {
            // getLimit is described as Uint32 but stored as a String, so it is not parsed or
            // range-checked here.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 是否自定义Code码 True或False[useCustomCode]
        /// </summary>
        public Boolean useCustomCode
        {
            // The four flags default to false when not set.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 是否指定用户领取True或False[bindOpenid]
        /// </summary>
        public Boolean bindOpenid
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 是否可分享 True或False[canShare]
        /// </summary>
        public Boolean canShare
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 卡券是否可转赠True或False[canGiveFriend]
        /// </summary>
        public Boolean canGiveFriend
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 使用门店的ID值 Uint32[locationIdList]
        /// </summary>
        public String locationIdList
        {
            // locationIdList is described as Uint32 but stored as a String, which may hold several
            // IDs.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 卡券入口名称 String(18)[centerTitle]
        /// </summary>
        public String centerTitle
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 入口副标题 String(24)[centerSubTitle]
        /// </summary>
        public String centerSubTitle
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 入口跳转链接 URL[centerUrl]
        /// </summary>
        public String centerUrl
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 自定义跳转入口名称 String(15)[customUrlName]
        /// </summary>
        public String customUrlName
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 自定义跳转链接 URL[customUrl]
        /// </summary>
        public String customUrl
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 显示在入口下方的提示语 String(18)次卡不支持[customUrlSubTitle]
        /// </summary>
        public String customUrlSubTitle
        {
            // Per its summary, customUrlSubTitle is not supported for one card kind; the property
            // itself accepts any value.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 营销场景的自定义入口名称 String(15)[promotionUrlName]
        /// </summary>
        public String promotionUrlName
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 入口跳转链接 URL[promotionUrl]
        /// </summary>
        public String promotionUrl
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 卡券第三方来源信息[source]
        /// </summary>
        public String source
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
        /// 获取或设置 门店编号[StoreID]
        /// </summary>
        public Int32 StoreID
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
        /// 获取或设置 建档人[AddUser]
        /// </summary>
        public String AddUser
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
        /// 获取或设置 修改人[UpdateUser]
        /// </summary>
        public String UpdateUser
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 产品UID[Bak1]
        /// </summary>
        public String Bak1
        {
            // Per its summary, Bak1 holds a product UID despite the generic name.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 备注2[Bak2]
        /// </summary>
        public String Bak2
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 备注3[Bak3]
        /// </summary>
        public String Bak3
        {
            set;
            get;
        }


        /// <summary>
        /// IsCreate defaults to false.
        /// </summary>
        public Boolean IsCreate
        {
            set;
            get;
        }

        /// <summary>
        /// promotionUrlSubTitle is declared last, apart from the other promotion fields.
        /// </summary>
        public string promotionUrlSubTitle { get; set; }
    }
}
