/*
 * Declares the supported data-source kinds and a contract for SQL that creates and alters tables
 * and columns. GetTableInfo reads back existing tables as a map from table name to column list.
 */
using System;
using System.Collections.Generic;
using AlsaTec;

namespace AlsaTec.Comparison
{
    public enum E_DataSource
    {
        SQLSERVER, SQLITE
    }

    /// <summary>
    /// GetCreateTableSql returns a list, so creating one table may take several statements; every
    /// other change method yields a single SQL string.
    /// </summary>
    public interface I_Comparison
    {
        //创建表语句
        List<string> GetCreateTableSql(string tableName, List<DataColumns> columns);
        string GetDefaultByColumn(string tableName, string DefaultValue, string ColumnName);
        string GetAddColumnByTable(string tableName, DataColumns column);
        string GetDelColumnByTable(string tableName, string ColumnName);
        string GetAddPrimaryKeyByTable(string tableName, string strPrimaryKey);
        string GetUpdateLenByColumn(string tableName, DataColumns column, DataColumns oldColumn);
        string GetDelConstraintByTable(string tableName, string ConstraintName);
        
        //获取数据表和列的信息
        Dictionary<string, List<DataColumns>> GetTableInfo();


    }
}
