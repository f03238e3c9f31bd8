/*
 * Generates SQL Server DDL text for the comparison and reads the live schema from the legacy
 * system catalog views. GetTableInfo builds the same table-to-columns map that the XML standard
 * produces, including each column's default constraint name, so the caller can compare the two.
 * The statement builders only format strings and execute nothing. Values such as defaults and
 * column lists are inserted verbatim. GetLenByDataType renders the size suffix shared by the
 * CREATE, ADD and ALTER builders.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace AlsaTec.Comparison
{
    public class SQLComparison : I_Comparison
    {
        /// <summary>
        /// Types that take a size suffix. Matching is ordinal and case-sensitive, so "NVARCHAR"
        /// gets no suffix.
        /// </summary>
        private string[] dataTypeByLen = new string[] { "binary", "char", "datetime2", "datetimeoffset", "decimal", "nchar", "numeric", "nvarchar", "time", "varbinary", "varchar" };

        /// <summary>
        /// 根据sqldatatable返回对应的值
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="len"></param>
        /// <param name="scale"></param>
        /// <returns></returns>
        private string GetLenByDataType(string dataType,string len,string scale)
        {
            string strLen = "";
            if (dataTypeByLen.Contains(dataType))
            {
                // Decimal and numeric double the stored length for precision: length "9" with
                // scale "2" gives "(18,2)". A non-numeric length throws FormatException.
                if (dataType == "decimal" || dataType=="numeric")
                {
                    strLen = string.Format("({0},{1})", int.Parse( len)*2, scale);
                }
                else
                    strLen = string.Format("({0})", len == "-1" ? "MAX" : len);
            }
            // Other sized types give "(50)" for length "50" and "(MAX)" for "-1". Unlisted types
            // such as int give an empty string.
            return strLen;
        }

        /// <summary>
        /// 根据表结构获取新建表的sql语句
        /// </summary>
        /// <param name="tableName">表名称</param>
        /// <param name="columns">列结构</param>
        /// <returns></returns>
        public List<string> GetCreateTableSql(string tableName, List<DataColumns> columns)
        {
            // The CREATE TABLE statement is inserted at index 0 once built, so the DEFAULT
            // constraints collected in the loop run after the table exists.
            List<string> listStrSql = new List<string>();
            StringBuilder sbSql = new StringBuilder();

            sbSql.Append(string.Format("CREATE TABLE [dbo].[{0}](", tableName));

            string strPrimaryKey = "";

            foreach (DataColumns column in columns)
            {
                // Each column ends with a comma. IsNullable "1" means NULL; any other value means
                // NOT NULL.
                sbSql.Append(string.Format("[{0}] [{1}]{2} {3},",column.ColumnName,column.DataType,GetLenByDataType(column.DataType,column.Length,column.Scale),column.IsNullable=="1"?"NULL":"NOT NULL"));
                if (column.PrimaryKey == "1")
                {
                    // Primary key columns accumulate as "[Id] ASC," in column order and form one
                    // composite clustered key.
                    strPrimaryKey += "["+column.ColumnName+"] ASC,";
                }

                if (!string.IsNullOrWhiteSpace(column.DefaultValue))
                {
                    listStrSql.Add(GetDefaultByColumn(tableName,column.DefaultValue,column.ColumnName));
                }
            }

            if (string.IsNullOrWhiteSpace(strPrimaryKey))
            {
                // Without a key, the trailing comma is dropped before closing. For example, Id int
                // not nullable plus Name nvarchar 50 nullable gives "CREATE TABLE [dbo].[T]([Id]
                // [int] NOT NULL,[Name] [nvarchar](50) NULL) ON [PRIMARY]".
                listStrSql.Insert(0, sbSql.ToString().Substring(0, sbSql.ToString().Length - 1) + ") ON [PRIMARY]");
            }
            else
            {
                // With a key, the column list's trailing comma is kept as the separator before the
                // constraint, and only the key list's own trailing comma is cut.
                sbSql.Append(string.Format("CONSTRAINT [PK_{0}] PRIMARY KEY CLUSTERED ({1}) ON [PRIMARY]) ON [PRIMARY]", tableName, strPrimaryKey.Substring(0, strPrimaryKey.Length - 1)));
                listStrSql.Insert(0, sbSql.ToString());
            }

            return listStrSql;
        }

        /// <summary>
        /// 添加表的默认值
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="DefaultValue"></param>
        /// <param name="ColumnName"></param>
        /// <returns></returns>
        public string GetDefaultByColumn(string tableName,string DefaultValue,string ColumnName)
        {

            // The constraint is named DF_<table>_<column>. DefaultValue goes in unquoted, so it
            // must already be a valid SQL expression such as ((0)).
            return string.Format("ALTER TABLE [{0}] ADD CONSTRAINT DF_{0}_{2} DEFAULT {1} FOR [{2}]", tableName, DefaultValue, ColumnName);
            
        }

        /// <summary>
        /// 添加列的sql
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        public string GetAddColumnByTable(string tableName,DataColumns column)
        {
            string isNull = column.IsNullable == "1" ? "null" : "not null";
            // A NOT NULL column with no default is added as nullable instead, since SQL Server
            // rejects adding a NOT NULL column without a default to a table that has rows.
            if (string.IsNullOrWhiteSpace(column.DefaultValue) && column.IsNullable != "1")
            {
                isNull= "null";
            }

            // Column name and type are unbracketed here, unlike in CREATE TABLE. For example, Age
            // int, nullable, with no default gives "alter table [T] add Age int null ".
            return string.Format("alter table [{0}] add {1} {2}{3} {4} {5}", tableName, column.ColumnName, column.DataType, GetLenByDataType(column.DataType, column.Length,column.Scale), isNull, string.IsNullOrWhiteSpace(column.DefaultValue) ? "" : "default " + column.DefaultValue);
        }

        /// <summary>
        /// 修改列长度的类型，修改列是否为空
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="column">需要修改的列信息</param>
        /// <param name="oldColumn">数据库原来查询的列信息</param>
        /// <returns></returns>
        public string GetUpdateLenByColumn(string tableName, DataColumns column,DataColumns oldColumn)
        {
          // Nullability comes from the live column rather than the standard one, so only the type
          // and size change.
          return  string.Format("alter table [{0}] alter column {1} {2}{3} {4}", tableName, column.ColumnName, column.DataType, GetLenByDataType(column.DataType, column.Length,column.Scale), oldColumn.IsNullable=="1"?"null":"not null");

        }

        /// <summary>
        /// 根据表删除对应的列
        /// </summary>
        /// <param name="tableName">表名称</param>
        /// <param name="ColumnName">列名称</param>
        /// <returns></returns>
        public string GetDelColumnByTable(string tableName, string ColumnName)
        {

        
            return string.Format("alter\u00A0table\u00A0{0}\u00A0drop\u00A0column\u00A0{1}",tableName,ColumnName);
        }

        /// <summary>
        /// 根据约束名删除约束
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="ConstraintName">约束名称</param>
        /// <returns></returns>
        public string GetDelConstraintByTable(string tableName, string ConstraintName)
        {

            // The caller passes the default constraint name read by GetTableInfo to remove a
            // column's old default.
            return string.Format("ALTER TABLE {0} DROP constraint {1}", tableName, ConstraintName);
        }

        /// <summary>
        /// 根据表添加主键
        /// </summary>
        /// <param name="tableName">表名称</param>
        /// <param name="strPrimaryKey">主键名称</param>
        /// <returns></returns>
        public string GetAddPrimaryKeyByTable(string tableName, string strPrimaryKey)
        {

            // strPrimaryKey is a comma-separated column list placed unchanged in the key clause.
            return string.Format("ALTER TABLE {0} add constraint PK_{0} PRIMARY KEY ({1})", tableName, strPrimaryKey);
        }

        /// <summary>
        /// 根据当前目标数据库，获取表结构信息
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, List<DataColumns>> GetTableInfo()
        {
            Dictionary<string, List<DataColumns>> dicColumns = new Dictionary<string, List<DataColumns>>();
            // The aliases are read back by name in the projection below, so renaming one needs the
            // same change there. Left joins keep columns that lack a default or key. Only user
            // tables (xtype U) are listed.
            string strSql = @"SELECT  obj.name AS 表名,col.colorder AS 序号 ,col.name AS 列名 , t.name AS 数据类型 ,col.length AS 长度 ,
ISNULL(COLUMNPROPERTY(col.id, col.name, 'Scale'), 0) AS 小数位数 ,
CASE WHEN COLUMNPROPERTY(col.id, col.name, 'IsIdentity') = 1 THEN '1'
             ELSE ''
        END AS 标识 ,
CASE WHEN isnull(sc.name,'')<>'' THEN '1' ELSE ''
        END AS 主键 ,sc.name as 主键名,
CASE WHEN col.isnullable = 1 THEN '1'
             ELSE ''
        END AS 允许空 ,
ISNULL(comm.text, '') AS 默认值,
dl.name as 默认值名
FROM    dbo.syscolumns col
        LEFT  JOIN dbo.systypes t ON col.xtype = t.xusertype
        inner JOIN dbo.sysobjects obj ON col.id = obj.id
                                                 AND obj.xtype = 'U'
                                                 AND obj.status >= 0
        LEFT  JOIN dbo.syscomments comm ON col.cdefault = comm.id
		left join sysobjects dl on comm.id = dl.id and dl.xtype='D'
        left join (SELECT   so.name,sc.id,sc.colid FROM    dbo.sysindexes si    
                       INNER JOIN dbo.sysindexkeys sik ON si.id = sik.id
                                                         AND si.indid = sik.indid
                      INNER JOIN dbo.syscolumns sc ON sc.id = sik.id
                                                      AND sc.colid = sik.colid
                      INNER JOIN dbo.sysobjects so ON so.name = si.name
                                                      AND so.xtype = 'PK'
                             )sc on sc.id = col.id                                          AND sc.colid = col.colid
 ORDER BY obj.name";
            // Only the first result table is read.
            DataTable dt=DataManager.Instance.GetDataSet(strSql).Tables[0];
            // An empty result leaves the map empty rather than null.
            if (dt != null && dt.Rows.Count > 0)
            {
                // Field<short> matches syscolumns.length, which is a byte count, so an
                // nvarchar(50) column reports 100. Field<int> matches the ISNULL scale. ToLookup
                // groups rows by table name, one list per table with unique keys, so the Add below
                // cannot collide.
                foreach (var group in dt.AsEnumerable().Select(p => new { key = p.Field<string>("表名"), value = new DataColumns { ColumnName = p.Field<string>("列名"), DataType = p.Field<string>("数据类型"), Length = Convert.ToString(p.Field<short>("长度")), Scale = p.Field<int>("小数位数").ToString(), PrimaryKey = p.Field<string>("主键"), IsNullable = p.Field<string>("允许空"), DefaultValue = p.Field<string>("默认值"), DLName=p.Field<string>("默认值名"),PKName=p.Field<string>("主键名") } }).ToLookup(x => x.key, x => x.value))
                {
                    dicColumns.Add(group.Key,group.ToList());
                }
            }

            return dicColumns;
        }
    }
}
