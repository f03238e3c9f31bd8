using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// BaseKouWeiTemplate:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class BaseKouWeiTemplate : Entity
    {
        #region Model
        /// <summary>
        /// UID
        /// </summary>		
        public String UID
        {
            // This template has only a key, name, code and memo. It has no store, group, enable
            // flag or audit fields.
            set;
            get;
        }
        /// <summary>
        /// 口味名称
        /// </summary>		
        public string KWName
        {
            set;
            get;
        }
        /// <summary>
        /// 口味编码
        /// </summary>		
        public string KWCode
        {
            // The code is free text, and nothing here enforces uniqueness.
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
