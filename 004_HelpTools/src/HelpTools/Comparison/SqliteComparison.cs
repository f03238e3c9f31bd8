/*
 * Builds SQLite DDL text, and reads a SQLite database's schema into the same DataColumns shape
 * used for SQL Server. Key columns become UNIQUE constraints or a unique index, and length "-1"
 * becomes 4000. GetTableInfo lists the tables from sqlite_master, then runs one batch that returns
 * two results per table, and pairs them up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AlsaTec.Comparison;
using System.Data;

namespace HelpTools.Comparison
{
    public class SqliteComparison : I_Comparison
    {
        /// <summary>
        /// 取得新建表的sql
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="columns">表字段集合</param>
        /// <returns></returns>
        public List<string> GetCreateTableSql(string tableName, List<DataColumns> columns)
        {
            List<string> lstCreateSql = new List<string>();
            
            StringBuilder sb = new StringBuilder();
            // There is no schema prefix. The whole table is one statement, so the list holds a
            // single entry.
            sb.Append(string.Format("CREATE TABLE [{0}](", tableName));
            foreach (DataColumns column in columns)
            {
                // A default with a quote after its first character is wrapped and escaped: it's
                // becomes 'it''s'. A value that starts with a quote, such as 'abc', stays
                // unchanged because IndexOf returns 0.
                sb.Append(string.Format("[{0}] [{1}]{2} {3} {4} {5},",
                    column.ColumnName,
                    column.DataType,
                    string.IsNullOrWhiteSpace(column.Length) ? "" : string.Format("({0})", column.Length == "-1" ? "4000" : column.Length),
                    column.IsNullable == "1" ? "NULL" : "NOT NULL", 
                    column.PrimaryKey == "1" ? "UNIQUE" : "",
                    string.IsNullOrWhiteSpace(column.DefaultValue) ? "" : string.Format("DEFAULT {0}", string.Format("{0}", (column.DefaultValue.IndexOf("'") > 0 ? "'" + column.DefaultValue.Replace("'", "''")+"'" : column.DefaultValue)))
                    ));
            }
            // Cuts the last column's trailing comma before closing the list.
            lstCreateSql.Add(sb.ToString().Substring(0, sb.ToString().Length - 1) + ")");
            return lstCreateSql;
        }

        /// <summary>
        /// 取得对指定表插入字段的sql
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="column">表字段集合</param>
        /// <returns></returns>
        public string GetAddColumnByTable(string tableName, DataColumns column)
        {
            // DefaultValue must not be null, because IndexOf and ToLower run before the whitespace
            // check. Quoting works the same way as in GetCreateTableSql.
            string sDefault = column.DefaultValue.IndexOf("'") > 0 ? "'" + column.DefaultValue.Replace("'", "''") + "'" : column.DefaultValue;
            if (column.DefaultValue.ToLower().Trim().Contains("getdate()"))
            {
                // A getdate() default is replaced by an empty-string literal, since SQLite has no
                // getdate function.
                sDefault = "('')";
            }
            string sNull = column.IsNullable == "1" ? "null" : "not null";
            // A NOT NULL column without a default is added as NULL, because SQLite's ADD COLUMN
            // refuses NOT NULL without a non-null default.
            if (string.IsNullOrWhiteSpace(column.DefaultValue) && column.IsNullable != "1")
            { sNull = "null"; }

            return string.Format("alter table [{0}] add COLUMN {1} {2}{3} {4} {5}", tableName, column.ColumnName, column.DataType,
                                                                                        string.IsNullOrWhiteSpace(column.Length) ? "" : string.Format("({0})", column.Length == "-1" ? "4000" : column.Length), 
                                                                                        sNull, string.IsNullOrWhiteSpace(column.DefaultValue) ? "" : string.Format("DEFAULT {0}", string.Format("{0}", sDefault))
                                                                                     );
        }

        /// <summary>
        /// 取得删除表对应约束的sql
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="ConstraintName">约束名</param>
        /// <returns></returns>
        public string GetDelConstraintByTable(string tableName, string ConstraintName)
        {
            return string.Format("DROP INDEX {1}", tableName, ConstraintName);
        }

        /// <summary>
        /// 取得对表增加主键的sql
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="strPrimaryKey">表字段集合</param>
        /// <returns></returns>
        public string GetAddPrimaryKeyByTable(string tableName, string strPrimaryKey)
        {
            // Uses a unique index named index_table over the comma-separated column list in place
            // of a primary key.
            return string.Format("CREATE UNIQUE INDEX index_{0} on {0} ({1})"
                , tableName, strPrimaryKey);
        }

        public string GetUpdateLenByColumn(string tableName, DataColumns column, DataColumns oldColumn)
        {
            return "";
        }
        public string GetDelColumnByTable(string tableName, string ColumnName)
        {
            return "";
        }
        public string GetDefaultByColumn(string tableName, string DefaultValue, string ColumnName)
        {
            return "";
        }

        public Dictionary<string, List<DataColumns>> GetTableInfo()
        {
            string sql = "select name from sqlite_master where type='table' order by name";

            SynchronousData sd = new SynchronousData();

            DataTable dt = sd.GetDataTable(sql);

            // Returns null here, not an empty dictionary, when there are no tables.
            if (dt == null || dt.Rows.Count == 0)
                return null;

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append(string.Format("select '' cid, '{0}' Name,'' type,'' [notnull],'' dflt_value,'' pk; pragma table_info ('{0}');", dt.Rows[i]["name"].ToString().Replace("'", "''")));
            }

            DataSet ds = sd.GetDataSet(sb.ToString());
            Dictionary<string, List<DataColumns>> lstTableColumns = new Dictionary<string, List<DataColumns>>();

            string tableName = "";

            // Steps two results at a time: result i holds the table name and result i+1 its
            // columns. Reading "name" finds the Name column because DataRow falls back to a
            // case-insensitive column match.
            for (int i = 0; i < ds.Tables.Count; i += 2)
            {
                tableName = ds.Tables[i].Rows[0]["name"].ToString();

                List<DataColumns> lstTableColumn = new List<DataColumns>();
                foreach (DataRow drColumn in ds.Tables[i + 1].Rows)
                {
                    // Splits at "(": "varchar(50)" gives type varchar and length "50",
                    // "decimal(10,2)" gives length "10,2", and "integer" gives an empty length.
                    string[] strLast = drColumn["type"].ToString().Split('(');
                    lstTableColumn.Add(new DataColumns()
                    {
                        ColumnName = drColumn["name"].ToString(),
                        DataType = strLast[0],
                        Length = strLast.Length>1? strLast[1].Substring(0,strLast[1].Length-1):"",
                        IsNullable = drColumn["notnull"].ToString(),
                        DefaultValue = drColumn["dflt_value"].ToString(),
                        PrimaryKey = drColumn["pk"].ToString()
                    });
                }
                lstTableColumns.Add(tableName, lstTableColumn);
            }

            return lstTableColumns;
        }
    }
}
