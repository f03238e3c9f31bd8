/*
 * Converts between plain objects, string-keyed dictionaries and ADO.NET DataTable/DataRow data
 * using reflection. The object-to-dictionary and object-to-table directions read public fields or
 * properties by name. The reverse directions create T through its parameterless constructor and
 * assign each value to the public writable instance property whose name matches a key or column
 * name ignoring case; names that match no property are skipped. Null and DBNull become null, a
 * value of exactly the property's type is assigned as is, and any other value goes through
 * Convert.ChangeType. The list methods repeat the single-item conversions but differ in how they
 * treat null input and failed conversions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;

namespace AlsaTec
{
    /// <summary>
    /// 实体类型转换
    /// </summary>
    public static class EntityTool
    {
        /// <summary>
        /// 实体类转换成字典--字段属性
        /// </summary>
        /// <typeparam name="T">泛型，通常为Class</typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static Dictionary<string, object> FromEntity<T>(T entity) where T : new()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            // Reads public fields, not properties, of the runtime type, so a derived instance
            // passed as a base T still yields the derived fields; entity must not be null because
            // GetType is called on it.
            FieldInfo[] fis = (entity.GetType()).GetFields();
            foreach (FieldInfo fi in fis)
            {
                dic.Add(fi.Name, fi.GetValue(entity));
            }
            return dic;
        }

        /// <summary>
        /// 字典转换为实体对象--属性
        /// </summary>
        /// <typeparam name="T">class</typeparam>
        /// <param name="dic">存储转换的字典对象</param>
        /// <returns></returns>
        public static T ToEntity<T>(Dictionary<string, object> dic) where T : new()
        {
            // A null dictionary yields default(T), which is null for a class; an empty dictionary
            // yields a fresh instance holding only constructor defaults.
            if (object.Equals(null, dic)) return default(T);
            T entity = (T)Activator.CreateInstance(typeof(T));
            // Keys are handled one at a time, so two keys that differ only in case hit the same
            // property and the one enumerated later wins.
            foreach (string skey in dic.Keys)
            {
                // A failure for one key is caught so the remaining keys are still applied; for
                // example "12" into an int property becomes 12, while "abc" throws inside
                // Convert.ChangeType, is caught, and leaves that property at its constructed
                // value.
                try
                {
                    // 获取匹配的属性信息
                    PropertyInfo info = entity.GetType().GetProperty(skey, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);

                    // 属性不存在
                    if (object.Equals(null, info)) continue;

                    // 属性不可写，则为只读
                    if (!info.CanWrite) continue;

                    // 设置为空值
                    if (object.Equals(null, dic[skey]) || Convert.IsDBNull(dic[skey]))
                    {
                        info.SetValue(entity, null, null);
                        continue;
                    }

                    // 相等的类型，直接设置值
                    if (object.Equals(info.PropertyType, dic[skey].GetType()))
                        info.SetValue(entity, dic[skey], null);
                    else    // 存在复製转换
                        info.SetValue(entity, Convert.ChangeType(dic[skey], info.PropertyType), null);
                }
                catch (Exception) { /* 如果转换失败，略过此值的赋值操作 */ }
            }
            return entity;
        }

        /// <summary>
        /// 字典列表转换成实体类列表
        /// </summary>
        /// <typeparam name="T">转换的实体类型</typeparam>
        /// <param name="list">数据源列表</param>
        /// <returns></returns>
        public static List<T> ToEntityList<T>(List<Dictionary<string, object>> list) where T : new()
        {
            List<T> tList = new List<T>();
            // A null source gives an empty list rather than null, and a null dictionary inside the
            // list adds default(T) through ToEntity.
            if (object.Equals(null, list)) return tList;
            foreach (Dictionary<string, object> dic in list)
            {
                tList.Add(ToEntity<T>(dic));
            }
            return tList;
        }

        /// <summary>
        /// datatable转实体列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="table"></param>
        /// <returns></returns>
        public static List<T> ToEntityList<T>(DataTable table) where T : new()
        {
            List<T> tList = new List<T>();
            if (object.Equals(null, table)) return tList;
            foreach (DataRow dr in table.Rows)
            {
                // A row whose conversion throws is dropped without notice, so the result can hold
                // fewer items than table.Rows.
                try
                {
                    tList.Add(ToEntity<T>(dr));
                }
                catch { }
            }
            return tList;
        }

        /// <summary>
        /// 一个DataRow转换成对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <returns></returns>
        public static T ToEntity<T>(DataRow row) where T : new()
        {
            // Unlike the dictionary overload, this one has no per-value catch, so a conversion
            // failure propagates to the caller, or is swallowed by ToEntityList(DataTable) when
            // called from there.
            DataTable table = row.Table;
            if (object.Equals(null, table)) throw new ApplicationException("无法找到表定义");

            T entity = (T)Activator.CreateInstance(typeof(T));
            // Cells are paired with table.Columns by index, so the name of column i selects the
            // property that receives row[i].
            int cellCount = row.ItemArray.Length;
            for (int i = 0; i < cellCount; i++)
            {
                PropertyInfo info = entity.GetType().GetProperty(table.Columns[i].ColumnName, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);

                // 属性不存在
                if (info == null) continue;

                // 属性不可写，则为只读
                if (!info.CanWrite) continue;

                // 设置为空值
                if (object.Equals(null, row[i]) || Convert.IsDBNull(row[i]))
                {
                    info.SetValue(entity, null, null);
                    continue;
                }

                // 相等的类型，直接设置值
                if (object.Equals(info.PropertyType, row[i].GetType()))
                    info.SetValue(entity, row[i], null);
                else    // 存在复製转换
                    info.SetValue(entity, Convert.ChangeType(row[i], info.PropertyType), null);
            }
            return entity;
        }

        /// <summary>
        /// 将一个对象转化为字典集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static Dictionary<string, object> ToDictionary<T>(T entity)
        {
            // Null input returns null; otherwise every public readable instance property of the
            // runtime type becomes a key, e.g. an object with Id = 3 and Name = "a" gives {Id: 3,
            // Name: "a"}.
            if (object.Equals(entity, null)) return null;
            Dictionary<string, object> dic = new Dictionary<string, object>();
            Type t = entity.GetType();

            PropertyInfo[] pis = t.GetProperties();
            foreach (PropertyInfo pi in pis)
            {
                if (pi.CanRead)
                {
                    dic.Add(pi.Name, pi.GetValue(entity, null));
                }
            }

            return dic;
        }

        public static List<Dictionary<string, object>> ToDictionaryList<T>(List<T> entitys)
        {
            // Null input returns null here, unlike ToEntityList and ToDictionaryList(DataTable),
            // which return empty lists.
            if (object.Equals(entitys, null)) return null;
            List<Dictionary<string, object>> ll = new List<Dictionary<string, object>>();
            foreach (T t in entitys)
            {
                ll.Add(ToDictionary(t));
            }
            return ll;
        }

        /// <summary>
        /// 将DataTable转换成实体列表
        /// </summary>
        /// <param name="dt">数据表</param>
        /// <returns></returns>
        public static List<T> ToList<T>(DataTable dt) where T : new()
        {
            // 定义集合
            List<T> ts = new List<T>();
            SetList<T>(ts, dt);
            // A null or row-less table leaves ts empty, and the method then returns null instead
            // of an empty list, so callers must check for null.
            if (ts.Count == 0)
            {
                return null;
            }
            return ts;
        }

        public static void SetList<T>(List<T> list, DataTable dt) where T : new()
        {
            try
            {
                // SetList appends to the caller's list and never clears it; nothing is added for a
                // null table or one without rows.
                if (dt == null || dt.Rows.Count <= 0)
                    return;
                int columnCount = dt.Columns.Count;
                foreach (DataRow dr in dt.Rows)
                {
                    T t = (T)Activator.CreateInstance(typeof(T));
                    for (int i = 0; i < columnCount; i++)
                    {
                        PropertyInfo info = t.GetType().GetProperty(dt.Columns[i].ColumnName, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);

                        // 属性不存在
                        if (info == null) continue;

                        // 属性不可写，则为只读
                        if (!info.CanWrite) continue;

                        // 设置为空值
                        if (object.Equals(null, dr[i]) || Convert.IsDBNull(dr[i]))
                        {
                            info.SetValue(t, null, null);
                            continue;
                        }

                        // 相等的类型，直接设置值
                        if (object.Equals(info.PropertyType, dr[i].GetType()))
                            info.SetValue(t, dr[i], null);
                        else    // 存在复製转换
                            info.SetValue(t, Convert.ChangeType(dr[i], info.PropertyType), null);
                    }
                    // A row is appended only after all its columns are set; if a conversion
                    // throws, the exception escapes, rows already appended stay in the list and
                    // the remaining rows are not processed.
                    list.Add(t);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 集合转换成DataTable--重点
        /// </summary>
        /// <typeparam name="T">集合类型</typeparam>
        /// <param name="data">数据集合</param>
        /// <returns>DataTable</returns>
        public static DataTable ToDataTable<T>(this IList<T> data) where T : class
        {
            // Columns come from the compile-time T rather than the items' runtime types, in the
            // order GetProperties returns them, each typed as its property.
            PropertyInfo[] props = typeof(T).GetProperties();
            DataTable dt = new DataTable();
            for (int i = 0; i < props.Length; i++)
            {
                PropertyInfo prop = props[i];
                dt.Columns.Add(prop.Name, prop.PropertyType);
            }
            // One buffer is refilled for every item; Rows.Add copies the values into a new row, so
            // reusing the array does not alter earlier rows.
            object[] values = new object[props.Length];
            foreach (T item in data)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = props[i].GetValue(item, null);
                }
                dt.Rows.Add(values);
            }
            return dt;
        }

        /// <summary>
        /// 将DataRow转换成字典
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static Dictionary<string, object> ToDictionary(DataRow dr)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            foreach (DataColumn c in dr.Table.Columns)  //Column 和属性的名字 一样
            {
                // Values are copied as stored, so an empty cell stays DBNull.Value here rather
                // than becoming null.
                d.Add(c.ColumnName, dr[c.ColumnName]);
            }
            return d;
        }

        /// <summary>
        /// 将DataTable转换成字典集合
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> ToDictionaryList(DataTable dt)
        {
            // A null table gives an empty list; otherwise each row becomes one dictionary keyed by
            // column name.
            if (object.Equals(null, dt)) return new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> list = dt.Rows.Cast<DataRow>().Select(x =>
              {
                  Dictionary<string, object> dic = new Dictionary<string, object>();
                  foreach (DataColumn dc in dt.Columns)  //Column 和属性的名字 一样
                  {
                      dic.Add(dc.ColumnName, x[dc.ColumnName]);
                  }
                  return dic;
              }).ToList();

            return list;
        }

        /// <summary>
        /// 将DataRowa数组转成字典集合
        /// </summary>
        /// <param name="drs"></param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> ToDictionaryList(DataRow[] drs)
        {
            // Each row reads its own Table's columns, so rows from different tables may be mixed
            // and each dictionary is keyed by its own row's column names.
            List<Dictionary<string, object>> list = drs.Cast<DataRow>().Select(x =>
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                foreach (DataColumn dc in x.Table.Columns)  //Column 和属性的名字 一样
                {
                    dic.Add(dc.ColumnName, x[dc.ColumnName]);
                }
                return dic;
            }).ToList();

            return list;
        }
    }
}
