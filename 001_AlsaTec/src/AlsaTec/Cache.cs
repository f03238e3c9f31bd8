/*
 * Keeps whole base-data tables in memory, keyed by table name, and answers row, JSON and delete
 * requests from those copies. GetBaseData loads a table the first time it is asked for. The other
 * methods call it and then filter under the same lock, because Delete changes the cached tables in
 * place. Entries stay until Clear or Clear(name) drops them.
 */
using System.Collections.Generic;
using System.Data;

namespace AlsaTec
{
    /// <summary>
    /// 基础数据缓存: 每张表第一次用到时整表读入内存, 之后的查询都在内存中筛选, 直到被清除
    /// </summary>
    public class Cache
    {
        /// <summary>
        /// Single shared instance; every caller sees the same cached tables.
        /// </summary>
        public static Cache Instance = new Cache();
        private readonly Dictionary<string, DataTable> tables = new Dictionary<string, DataTable>();

        public DataTable GetBaseData(string tableName)
        {
            lock (tables)
            {
                DataTable dt;
                if (!tables.TryGetValue(tableName, out dt))
                {
                    // A dish row carries its type's name: the order handlers read it as dish["TypeName"].
                    dt = DataManager.Instance.executeQueryReturnTable(tableName == "BaseDish"
                        ? "SELECT BaseDish.*, BaseDishType.TypeName FROM BaseDish LEFT JOIN BaseDishType ON BaseDish.TypeID = BaseDishType.UID"
                        : "SELECT * FROM " + tableName);
                    // A failed query returns null, which is not cached, so the next call tries the
                    // database again; callers must handle null.
                    if (dt != null) tables[tableName] = dt;
                }
                return dt;
            }
        }

        public DataRow[] GetBaseDataRows(string tableName, string condition, string orderStr)
        {
            DataTable dt = GetBaseData(tableName);
            // The table is fetched outside this lock and filtered inside it; condition uses
            // DataTable.Select expression syntax, and a table that could not be loaded yields an
            // empty array.
            lock (tables)
                return dt == null ? new DataRow[0] : dt.Select(condition, orderStr);
        }

        public string GetJsonData(string tableName, string condition, string orderStr)
        {
            return GetJsonData(tableName, "", condition, orderStr);
        }

        /// <summary>
        /// dataMember: 逗号分隔的列名, 为空时取全部列
        /// </summary>
        public string GetJsonData(string tableName, string dataMember, string condition, string orderStr)
        {
            DataTable dt = GetBaseData(tableName);
            if (dt == null) return SqlLiteHelper.DateTableToJson(null);
            lock (tables)
            {
                DataView view = new DataView(dt, condition, orderStr, DataViewRowState.CurrentRows);
                // Spaces are removed before splitting, so "UID, DishName" selects UID and
                // DishName; a name that is not a column throws.
                DataTable result = string.IsNullOrEmpty(dataMember) ? view.ToTable() : view.ToTable(false, dataMember.Replace(" ", "").Split(','));
                return SqlLiteHelper.DateTableToJson(result);
            }
        }

        /// <summary>
        /// 从缓存中去掉符合条件的行(数据库不动)
        /// </summary>
        public bool Delete(string tableName, string filterCondition)
        {
            lock (tables)
            {
                DataTable dt;
                // A table not yet loaded is not loaded here, and false is returned; true means the
                // filter ran, even if it removed no rows.
                if (!tables.TryGetValue(tableName, out dt)) return false;
                foreach (DataRow row in dt.Select(filterCondition))
                    dt.Rows.Remove(row);
                return true;
            }
        }

        public bool Clear(string tableName)
        {
            // Returns false when the table was not cached.
            lock (tables)
                return tables.Remove(tableName);
        }

        public void Clear()
        {
            lock (tables)
                tables.Clear();
        }
    }
}
