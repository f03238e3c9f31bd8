using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 基础数据-集团特殊折扣模板
    /// </summary>
    public class BaseGroupZheKouDetail : Entity
    {
        #region Model
        /// <summary>
        /// 唯一标识
        /// </summary>
        public String UID
        {
            // All members are plain auto-properties with no checks, so any value is accepted.
            // Strings stay null until set, numbers 0, flags false and times DateTime.MinValue.
            set;
            get;
        }
        /// <summary>
        /// 折扣ID
        /// </summary>
        public string TemplateID
        {
            // The template key is text, so matching it with == is an ordinal, case-sensitive
            // comparison.
            set;
            get;
        }
        /// <summary>
        /// 变更参数
        /// </summary>
        public decimal Parameters
        {
            // Nothing links this value to DiscountPrice. Both default to 0 and either can be
            // changed alone.
            set;
            get;
        }
        /// <summary>
        /// 折后价格
        /// </summary>
        public decimal DiscountPrice
        {
            set;
            get;
        }
        /// <summary>
        /// XXType:1菜品;2套菜;3菜品类别;4菜品备注;5客单价
        /// </summary>
        public byte XXType
        {
            // The default of 0 is not one of the listed codes 1 to 5. Values from 6 to 255 are
            // accepted as well.
            set;
            get;
        }
        /// <summary>
        /// XXID
        /// </summary>
        public string XXID
        {
            set;
            get;
        }
        /// <summary>
        /// 集团
        /// </summary>
        public int GroupID
        {
            // The group copy of the template holds GroupID where the store copy holds StoreID. The
            // two are otherwise the same shape.
            set;
            get;
        }
        /// <summary>
        /// 参数是否改变
        /// </summary>
        public bool IsRefParameters
        {
            // Defaults to false when the row is built without setting it.
            set;
            get;
        }
        /// <summary>
        /// 创建人员
        /// </summary>
        public string AddUser
        {
            set;
            get;
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime AddTime
        {
            set;
            get;
        }
        /// <summary>
        /// 更新人员
        /// </summary>
        public string UpdateUser
        {
            set;
            get;
        }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdateTime
        {
            set;
            get;
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo
        {
            set;
            get;
        }
        #endregion Model

    }
}
