using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Data;

namespace AlsaTec.Comparison
{
    public class SqliteComparison : I_Comparison
    {

        /// <summary>
        /// 根据表结构获取新建表的sql语句
        /// </summary>
        /// <param name="tableName">表名称</param>
        /// <param name="columns">列结构</param>
        /// <returns></returns>
        public List<string> GetCreateTableSql(string tableName, List<DataColumns> columns)
        {
           
              List<string> listStrSql = new List<string>();
              StringBuilder sbSql = new StringBuilder();

              sbSql.Append(string.Format("CREATE TABLE [{0}](", tableName));


              foreach (DataColumns column in columns)
              {

                  // Columns carry their constraints inline. A size of "-1" becomes (4000), and a
                  // key column gets UNIQUE on its own rather than a composite key. A default
                  // containing a quote after its first character is wrapped in quotes with inner
                  // quotes doubled. A default that starts with a quote, like 'abc', or has no
                  // quote, like 0, is used unchanged.
                  sbSql.Append(string.Format("[{0}] [{1}]{2} {3} {4} {5},", column.ColumnName, column.DataType, string.IsNullOrWhiteSpace(column.Length) ? "" : string.Format("({0})", column.Length == "-1" ? "4000" : column.Length), column.IsNullable == "1" ? "NULL" : "NOT NULL", column.PrimaryKey == "1" ? "UNIQUE" : "", string.IsNullOrWhiteSpace(column.DefaultValue) ? "" : string.Format("DEFAULT {0}", string.Format("{0}", column.DefaultValue.IndexOf("'") > 0 ? "'" + column.DefaultValue.Replace("'", "''") + "'" : column.DefaultValue))));


              }
              // The last column's trailing comma is cut and the list closed. The result is a
              // single statement because defaults are inline.
              listStrSql.Add(sbSql.ToString().Substring(0, sbSql.ToString().Length - 1) + ")");

        

              return listStrSql;
        }

        /// <summary>
        /// 添加列的sql
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        public string GetAddColumnByTable(string tableName, DataColumns column)
        {
            // Uses the same quoting rule as CREATE TABLE. DefaultValue must not be null here,
            // since IndexOf is called on it.
            string strDefault = column.DefaultValue.IndexOf("'")>0?"'" + column.DefaultValue.Replace("'", "''") + "'":column.DefaultValue;
            // Any default mentioning getdate(), in any letter case, is replaced by ('').
            if (column.DefaultValue.ToLower().Trim().Contains("getdate()"))
            {
                strDefault = "('')";//系统默认值

            }

            string isNull = column.IsNullable == "1" ? "null" : "not null";
            // A NOT NULL column without a default is added as nullable, since SQLite refuses to
            // add a NOT NULL column without a non-null default.
            if (string.IsNullOrWhiteSpace(column.DefaultValue) && column.IsNullable != "1")
            {
                isNull = "null";
            }

            // For example, Name varchar length 50, nullable, with no default gives "alter table
            // [T] add COLUMN Name varchar(50) null ".
            return string.Format("alter table [{0}] add COLUMN {1} {2}{3} {4} {5}", tableName, column.ColumnName, column.DataType, string.IsNullOrWhiteSpace(column.Length) ? "" : string.Format("({0})", column.Length == "-1" ? "4000" : column.Length), isNull, string.IsNullOrWhiteSpace(column.DefaultValue) ? "" : string.Format("DEFAULT {0}", string.Format("{0}", strDefault)));
        }

        /// <summary>
        /// 根据约束名删除约束
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="ConstraintName">约束名称</param>
        /// <returns></returns>
        public string GetDelConstraintByTable(string tableName, string ConstraintName)
        {

            // tableName is not used; SQLite drops an index by its name alone.
            return string.Format("DROP INDEX {1}", tableName, ConstraintName);
        }

        /// <summary>
        /// 根据表添加主键
        /// </summary>
        /// <param name="tableName">表名称</param>
        /// <param name="strPrimaryKey">主键名称</param>
        /// <returns></returns>
        public string GetAddPrimaryKeyByTable(string tableName, string strPrimaryKey)
        {

            // Builds a unique index named index_<table> over the given column list, since SQLite
            // cannot add a primary key to an existing table.
            return string.Format("CREATE UNIQUE INDEX index_{0} on {0} ({1})", tableName, strPrimaryKey);
        }
        #region 不可用


        /// <summary>
        /// 修改列长度的类型，修改列是否为空
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="column">需要修改的列信息</param>
        /// <param name="oldColumn">数据库原来查询的列信息</param>
        /// <returns></returns>
        public string GetUpdateLenByColumn(string tableName, DataColumns column, DataColumns oldColumn)
        {
            // DataComparisonByTable calls this method and GetDefaultByColumn only when SQL Server
            // is in use.
            return "";
        }

        /// <summary>
        /// 根据表删除对应的列
        /// </summary>
        /// <param name="tableName">表名称</param>
        /// <param name="ColumnName">列名称</param>
        /// <returns></returns>
        public string GetDelColumnByTable(string tableName, string ColumnName)
        {
   

            return "";
        }

        /// <summary>
        /// 添加表的默认值
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="DefaultValue"></param>
        /// <param name="ColumnName"></param>
        /// <returns></returns>
        public string GetDefaultByColumn(string tableName, string DefaultValue, string ColumnName)
        {
            return "";
        }
        #endregion

        /// <summary>
        /// 根据当前目标数据库，获取表结构信息
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, List<DataColumns>> GetTableInfo()
        {
            // Lists every table in sqlite_master, including internal ones such as sqlite_sequence
            // when present.
            string strSql = @"select name from sqlite_master where type='table' order by name";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(strSql, null);
            // With no tables, null is returned instead of an empty map.
            if (dt == null || dt.Rows.Count == 0) return null;

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append(string.Format("select '' cid, '{0}' Name,'' type,'' [notnull],'' dflt_value,'' pk; pragma table_info ('{0}');", dt.Rows[i]["name"].ToString().Replace("'", "''")));
            }
            DataSet ds = DataManager.Instance.GetDataSet(sb.ToString());
            Dictionary<string, List<DataColumns>> dicColumns = new Dictionary<string, List<DataColumns>>();
            string tableName = "";
            for (int i = 0; i < ds.Tables.Count; i += 2)
            {
                tableName = ds.Tables[i].Rows[0]["name"].ToString();
                List<DataColumns> listColumns = new List<DataColumns>();
                foreach (DataRow dr in ds.Tables[i + 1].Rows)
                {
                    // Declared type "varchar(50)" splits into DataType varchar and Length 50 once
                    // the closing parenthesis is cut. "decimal(10,2)" gives Length "10,2", and
                    // "INTEGER" gives an empty Length.
                    string[] typeStr = dr["type"].ToString().Split('(');
                    listColumns.Add(new DataColumns { ColumnName = dr["name"].ToString(), DataType = typeStr[0], Length = typeStr.Length > 1 ? typeStr[1].Substring(0, typeStr[1].Length - 1) : "", IsNullable = dr["notnull"].ToString(), DefaultValue = dr["dflt_value"].ToString(), PrimaryKey = dr["pk"].ToString() });
                }
                dicColumns.Add(tableName, listColumns);
            }

            return dicColumns;
        }
    }
}
