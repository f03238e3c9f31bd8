using AlsaTec.Comparison;
using System;
using System.Collections.Generic;

namespace HelpTools.Comparison
{
    /// <summary>
    /// There is one implementation per data source, and methods only return SQL text without
    /// executing it. An implementation may return an empty string for an operation it has no
    /// statement for. GetTableInfo maps each table name to its columns. SqliteComparison returns
    /// null when there are no tables, while SQLComparison returns an empty dictionary.
    /// </summary>
    public interface I_Comparison
    {
        /// <summary>
        /// 取得新建表的sql
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="columns">表字段集合</param>
        /// <returns></returns>
        List<string> GetCreateTableSql(string tableName, List<DataColumns> columns);

        /// <summary>
        /// 取得指定表加默认值的sql
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="DefaultValue">默认值</param>
        /// <param name="ColumnName">字段名</param>
        /// <returns></returns>
        string GetDefaultByColumn(string tableName, string DefaultValue, string ColumnName);

        /// <summary>
        /// 取得对指定表插入字段的sql
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="column">表字段集合</param>
        /// <returns></returns>
        string GetAddColumnByTable(string tableName, DataColumns column);

        /// <summary>
        /// 取得删除表对应字段的sql
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="ColumnName">字段名</param>
        /// <returns></returns>
        string GetDelColumnByTable(string tableName, string ColumnName);

        /// <summary>
        /// 取得对表增加主键的sql
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="strPrimaryKey">表字段集合</param>
        /// <returns></returns>
        string GetAddPrimaryKeyByTable(string tableName, string strPrimaryKey);

        /// <summary>
        /// 取得表字段改变长度的sql
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="column">新的字段集合</param>
        /// <param name="oldColumn">原来的字段集合</param>
        /// <returns></returns>
        string GetUpdateLenByColumn(string tableName, DataColumns column, DataColumns oldColumn);

        /// <summary>
        /// 删除约束
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="ConstraintName"></param>
        /// <returns></returns>
        string GetDelConstraintByTable(string tableName, string ConstraintName);

        /// <summary>
        /// 取得SQLSERVER数据源的表结构
        /// </summary>
        /// <returns></returns>
        Dictionary<string, List<DataColumns>> GetTableInfo();
    }
}
