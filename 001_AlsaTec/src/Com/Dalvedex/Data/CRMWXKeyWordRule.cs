using System;

namespace Com.Dalvedex.Data
{
    public partial class CRMWXKeyWordRule : Entity
    {

        /// <summary>
        /// 获取或设置 餐厅CRM微信公众平台关键字规则[UID]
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
        /// 获取或设置 规则名称[RuleName]
        /// </summary>
        public String RuleName
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 关键词 多个关键词用 “,”分割[KeyWord]
        /// </summary>
        public String KeyWord
        {
            // KeyWord holds several keywords separated by a comma.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 大写关键词[KeyWordUpper]
        /// </summary>
        public String KeyWordUpper
        {
            // KeyWordUpper and KeyWordLower are stored copies; setting KeyWord does not refresh
            // them.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 小写关键词[KeyWordLower]
        /// </summary>
        public String KeyWordLower
        {
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 回复类型 1文本时间 2图文类型[ResponseType]
        /// </summary>
        public Int32 ResponseType
        {
            // Per the summary, ResponseType 1 is text and 2 is rich media; other values are not
            // rejected here.
            set;
            get;
        }
        /// <summary>
        /// 获取或设置 是否启用[IsEnable]
        /// </summary>
        public Int32 IsEnable
        {
            // IsEnable is an Int32 flag.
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
