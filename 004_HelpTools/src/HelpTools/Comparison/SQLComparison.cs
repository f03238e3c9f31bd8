/*
 * Builds SQL Server DDL text for schema comparison, and reads the live SQL Server schema into
 * per-table DataColumns lists. GetTableInfo queries the system catalog and groups the column rows
 * by table. The other methods turn DataColumns values into CREATE TABLE, ALTER TABLE and
 * constraint statements. CREATE, ADD COLUMN and ALTER COLUMN all get their size suffix from
 * GetLenByDataType, so they agree on sizes. Only GetTableInfo runs anything; the other methods
 * just return strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AlsaTec.Comparison;
using System.Data;

namespace HelpTools.Comparison
{
    public class SQLComparison : I_Comparison
    {
        

        /// <summary>
        /// These are the types that take a size suffix. The match is exact and case-sensitive, so
        /// "INT" or "VarChar" gets no suffix.
        /// </summary>
        private string[] dataTypeByLen = new string[] { "binary","char","datetime2","datetimeoffset","decimal","nchar","numeric","nvarchar","time","varbinary","varchar" };
        /// <summary>
        /// Returns "" for types not in the list, "(len)" for most sized types, "(MAX)" when len is
        /// "-1", and "(p,s)" for decimal and numeric.
        /// </summary>
        private string GetLenByDataType(string dataType,string len,string scale)
        {
            string sLen = "";
            if(dataTypeByLen.Contains(dataType))
            {
                if (dataType == "decimal" || dataType == "numeric")
                {
                    // Precision is twice the stored length: len "9" and scale "2" give "(18,2)".
                    // int.Parse throws if len is not numeric.
                    sLen = string.Format("({0},{1})",int.Parse(len)*2, scale);
                }
                else
                    sLen = string.Format("({0})",len == "-1"?"MAX":len);
            }
            return sLen;
        }

        /// <summary>
        /// 取得新建表的sql
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="columns">表字段集合</param>
        /// <returns></returns>
        public List<string> GetCreateTableSql(string tableName, List<DataColumns> columns)
        {
            // The CREATE statement is inserted at index 0 once it is built. The default-constraint
            // ALTERs added during the loop come after it, because they need the table to exist.
            List<string> lstCreateSql = new List<string>();
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("CREATE TABLE [dbo].[{0}](", tableName));
            string sPrimaryKey = "";
            foreach (DataColumns column in columns)
            {
                // Each column ends with a comma. IsNullable "1" gives NULL; any other value gives
                // NOT NULL.
                sb.Append(string.Format("[{0}] [{1}]{2} {3},", column.ColumnName, column.DataType, GetLenByDataType(column.DataType, column.Length, column.Scale), column.IsNullable == "1" ? "NULL" : "NOT NULL"));
                if (column.PrimaryKey == "1")
                {
                    // Key columns collect as "[A] ASC,[B] ASC,", so several marked columns form
                    // one composite clustered key.
                    sPrimaryKey += "[" + column.ColumnName + "] ASC,";
                }
                if (!string.IsNullOrWhiteSpace(column.DefaultValue))
                {
                    // Defaults are not written inline; each becomes a separate named constraint.
                    lstCreateSql.Add(GetDefaultByColumn(tableName, column.DefaultValue, column.ColumnName));
                }
            }
            if (string.IsNullOrWhiteSpace(sPrimaryKey))
            {
                // With no key, the last column's trailing comma is cut before the list is closed.
                lstCreateSql.Insert(0, sb.ToString().Substring(0, sb.ToString().Length - 1) + ") ON [PRIMARY]");
            }
            else
            {
                // With a key, the last column's comma separates it from the constraint, and only
                // the key list's comma is cut. For Id int (key) and Name nvarchar(50) nullable
                // this gives "CREATE TABLE [dbo].[T]([Id] [int] NOT NULL,[Name] [nvarchar](50)
                // NULL,CONSTRAINT [PK_T] PRIMARY KEY CLUSTERED ([Id] ASC) ON [PRIMARY]) ON
                // [PRIMARY]".
                sb.Append(string.Format("CONSTRAINT [PK_{0}] PRIMARY KEY CLUSTERED ({1}) ON [PRIMARY]) ON [PRIMARY]", tableName, sPrimaryKey.Substring(0, sPrimaryKey.Length - 1)));
                lstCreateSql.Insert(0, sb.ToString());
            }
            return lstCreateSql;
        }

        /// <summary>
        /// 取得指定表加默认值的sql
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="DefaultValue">默认值</param>
        /// <param name="ColumnName">字段名</param>
        /// <returns></returns>
        public string GetDefaultByColumn(string tableName, string DefaultValue, string ColumnName)
        {
            // The constraint is named DF_table_column. DefaultValue goes in verbatim, so it must
            // already be a SQL expression such as "(0)".
            return string.Format("ALTER TABLE [{0}] ADD CONSTRAINT DF_{0}_{2} DEFAULT {1} FOR [{2}]", tableName, DefaultValue, ColumnName);
        }

        /// <summary>
        /// 取得对指定表插入字段的sql
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="column">表字段集合</param>
        /// <returns></returns>
        public string GetAddColumnByTable(string tableName, DataColumns column)
        {
            string sNull = column.IsNullable == "1" ? "null" : "not null";
            // A NOT NULL column with no default is added as NULL, because SQL Server refuses a NOT
            // NULL column without a default on a table that holds rows.
            if (string.IsNullOrWhiteSpace(column.DefaultValue) && column.IsNullable != "1")
            { 
                sNull = "null";
            }
            // An inline default gets a name chosen by SQL Server, not a DF_ name.
            return string.Format("alter table [{0}] add {1} {2}{3} {4} {5}", tableName, column.ColumnName, column.DataType, GetLenByDataType(column.DataType, column.Length, column.Scale), sNull , string.IsNullOrWhiteSpace(column.DefaultValue) ? "" : "default " + column.DefaultValue);
        }

        /// <summary>
        /// 取得表字段改变长度的sql
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="column">新的字段集合</param>
        /// <param name="oldColumn">原来的字段集合</param>
        /// <returns></returns>
        public string GetUpdateLenByColumn(string tableName, DataColumns column, DataColumns oldColumn)
        {
            // Type and size come from the new column, but nullability comes from the old one. The
            // statement therefore changes only type or length.
            return string.Format("alter table [{0}] alter column {1} {2}{3} {4}", tableName, column.ColumnName, column.DataType, GetLenByDataType(column.DataType, column.Length, column.Scale), oldColumn.IsNullable == "1" ? "null" : "not null");
            
        }

        /// <summary>
        /// 取得删除表对应字段的sql
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="ColumnName">字段名</param>
        /// <returns></returns>
        public string GetDelColumnByTable(string tableName, string ColumnName)
        {
            return string.Format("alter\u00A0table\u00A0{0}\u00A0drop\u00A0column\u00A0{1}", tableName, ColumnName);
        }

        /// <summary>
        /// 取得删除表对应约束的sql
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="ConstraintName">约束名</param>
        /// <returns></returns>
        public string GetDelConstraintByTable(string tableName, string ConstraintName)
        {
            return string.Format("ALTER TABLE {0} DROP constraint {1}", tableName, ConstraintName);
        }

        /// <summary>
        /// 取得对表增加主键的sql
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="strPrimaryKey">表字段集合</param>
        /// <returns></returns>
        public string GetAddPrimaryKeyByTable(string tableName,string strPrimaryKey)
        {
            // strPrimaryKey goes inside the parentheses verbatim, so composite keys are passed as
            // "Id,Code". The PK_table name is the same one GetCreateTableSql uses.
            return string.Format("ALTER TABLE {0} add constraint PK_{0} PRIMARY KEY ({1})"
                , tableName,strPrimaryKey);
        }

        /// <summary>
        /// 取得SQLSERVER数据源的表结构
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, List<DataColumns>> GetTableInfo()
        {
            // This stays empty, not null, when the query returns no rows.
            Dictionary<string, List<DataColumns>> dictionary = new Dictionary<string, List<DataColumns>>();

            // Returns one row per column of every user table, ordered only by table name.
            // Identity, key and nullability come back as '1' or ''. Each row also carries the
            // default text, the default's constraint name and the primary-key index name.
            string sql = "SELECT  obj.name AS 表名,col.colorder AS 序号 ,col.name AS 列名 , t.name AS 数据类型 ,col.length AS 长度 ,ISNULL(COLUMNPROPERTY(col.id, col.name, 'Scale'), 0) AS 小数位数 ,CASE WHEN COLUMNPROPERTY(col.id, col.name, 'IsIdentity') = 1 THEN '1' ELSE '' END AS 标识 ,CASE WHEN isnull(sc.name,'')<>'' THEN '1' ELSE '' END AS 主键 ,sc.name as 主键名, CASE WHEN col.isnullable = 1 THEN '1' ELSE '' END AS 允许空 ,ISNULL(comm.text, '') AS 默认值, dl.name as 默认值名 FROM dbo.syscolumns col LEFT  JOIN dbo.systypes t ON col.xtype = t.xusertype inner JOIN dbo.sysobjects obj ON col.id = obj.id AND obj.xtype = 'U' AND obj.status >= 0 LEFT  JOIN dbo.syscomments comm ON col.cdefault = comm.id left join sysobjects dl on comm.id = dl.id and dl.xtype='D' left join (SELECT   so.name,sc.id,sc.colid FROM dbo.sysindexes si  INNER JOIN dbo.sysindexkeys sik ON si.id = sik.id AND si.indid = sik.indid INNER JOIN dbo.syscolumns sc ON sc.id = sik.id AND sc.colid = sik.colid INNER JOIN dbo.sysobjects so ON so.name = si.name AND so.xtype = 'PK' )sc on sc.id = col.id AND sc.colid = col.colid ORDER BY obj.name ";

            
            SynchronousData sd = new SynchronousData();            

            DataTable dt = sd.GetDataTable(sql);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Length is read as short and scale as int, to match the smallint length and the
                // integer from COLUMNPROPERTY. Field<T> throws on any other type.
                var result = from p in dt.AsEnumerable()                             
                             select new
                             {
                                 key = p.Field<string>("表名"),
                                 value = new DataColumns()
                                 {
                                     ColumnName = p.Field<string>("列名"),
                                     DataType = p.Field<string>("数据类型"),
                                     Length = Convert.ToString(p.Field<short>("长度")),
                                     Scale = p.Field<int>("小数位数").ToString(),
                                     PrimaryKey = p.Field<string>("主键"),
                                     IsNullable = p.Field<string>("允许空"),
                                     DefaultValue = p.Field<string>("默认值"),
                                     DLName = p.Field<string>("默认值名"),
                                     PKName = p.Field<string>("主键名")
                                 }
                             };

                // The lookup gives each table name exactly once, with its columns kept in row
                // order, so the Add below never meets a duplicate key.
                ILookup<string, DataColumns> lookup = result.ToLookup(x => x.key, x => x.value);
                foreach (IGrouping<string, DataColumns> q in lookup)
                {
                    dictionary.Add(q.Key, q.ToList());
                }
            }

            return dictionary;
        }        
    }
}
