using System;

namespace HelpTools.Comparison
{
    /// <summary>
    /// 数据源类型
    /// </summary>
    public enum E_DataSource { 
        /// <summary>
        /// sqlserver
        /// </summary>
        SQLSERVER,
        /// <summary>
        /// SQLITE
        /// </summary>
        SQLITE 
    }
}
