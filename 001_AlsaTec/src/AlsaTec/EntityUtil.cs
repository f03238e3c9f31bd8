/*
 * Copies values between data tables, rows, dictionaries and entity objects by matching public
 * member names. Column and dictionary keys are matched to public instance properties without
 * regard to case. Database nulls become null on the property. Values whose runtime type differs
 * from the property type are converted first. The DataTable path uses the ChangeType helper, while
 * the dictionary and DataRow paths call Convert.ChangeType directly. Entities go back to tables
 * through TypeDescriptor properties, and to dictionaries through public fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.ComponentModel;

namespace AlsaTec
{
    /// <summary>
    /// 实体工具
    /// </summary>
    public static class EntityUtil
    {
        #region DataTable To Entity

        /// <summary>
        /// 将 DataTable 转化为实体集合
        /// </summary>
        /// <typeparam name="TEntity"> 实体对象类型</typeparam>
        /// <param name="dt">数据表</param>
        /// <returns>返回实体列表</returns>
        public static List<TEntity> ToList<TEntity>(System.Data.DataTable dt) where TEntity : new()
        {
            // A null or empty table yields an empty list rather than null, because SetList returns
            // before adding anything.
            List<TEntity> list = new List<TEntity>();
            SetList<TEntity>(list, dt);
            return list;
        }
        /// <summary>
        /// Appends one new entity per row to the caller's list. Any exception stops the whole loop
        /// and is only logged, so the list keeps the entities added before the failing row.
        /// </summary>
        public static void SetList<TEntity>(List<TEntity> list, System.Data.DataTable dt) where TEntity : new()
        {
            try
            {
                if (dt == null)
                    return;
                if (dt.Rows.Count == 0)
                    return;

                // The column count is read once. Each column index is used both to find a property
                // by the column name and to read the row's cell.
                int cols = dt.Columns.Count;
                foreach (DataRow row in dt.Rows)
                {
                    //创建TEntity实例
                    TEntity entity = Activator.CreateInstance<TEntity>(); ;
                    for (int c = 0; c < cols; c++)
                    {
                        //查找此属性.且不区分大小写
                        PropertyInfo prop = entity.GetType().GetProperty(dt.Columns[c].ColumnName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                        // Columns with no matching property, or with a read-only property, are
                        // skipped, so extra columns are harmless.
                        if (prop == null)
                            continue;
                        if (!prop.CanWrite)
                            continue;

                        // A DBNull cell is written as null. For a non-nullable value-type
                        // property, SetValue with null stores that type's default value.
                        if (row[c] == null || Convert.IsDBNull(row[c]))
                        {
                            prop.SetValue(entity, null, null);
                            continue;
                        }

                        //获取的值类型与要复制的属性类型不相等时
                        if (!prop.PropertyType.Equals(row[c].GetType()))
                            prop.SetValue(entity, ChangeType(row[c], prop.PropertyType), null);
                        else
                            prop.SetValue(entity, row[c], null);
                    }
                    list.Add(entity);
                }//for each datarow
            }
            catch (Exception ex)
            {
                Log.WriteLog("SetList 错误原因:" + ex.ToString());
            }
        }

        /// <summary>
        /// 转换类型(把object类型转换为type类型)
        /// </summary>
        /// <param name="value">待转换的值</param>
        /// <param name="type">要转换的类型</param>
        /// <returns>返回 已经转换成功的type类型值 </returns>
        public static object ChangeType(object value, Type type)
        {
            // With a null value and a generic type, a new instance of that type is returned. With
            // any other type, null is returned.
            if (value == null && type.IsGenericType) return Activator.CreateInstance(type);
            if (value == null) return null;
            if (type == value.GetType()) return value;
            // Enums accept either a name string, parsed with Enum.Parse, or an underlying numeric
            // value, passed to Enum.ToObject.
            if (type.IsEnum)
            {
                if (value is string)
                    return Enum.Parse(type, value as string);
                else
                    return Enum.ToObject(type, value);
            }
            // The value is converted to the first generic argument and then wrapped. For example,
            // type int? with the string "5" has inner type int, the recursive call returns 5, and
            // the instance is built from 5.
            if (!type.IsInterface && type.IsGenericType)
            {
                Type innerType = type.GetGenericArguments()[0];
                object innerValue = ChangeType(value, innerType);
                return Activator.CreateInstance(type, new object[] { innerValue });
            }
            // Guid and Version do not convert from a string through Convert.ChangeType, so they
            // are constructed from the string directly.
            if (value is string && type == typeof(Guid)) return new Guid(value as string);
            if (value is string && type == typeof(Version)) return new Version(value as string);
            // Values that do not implement IConvertible are returned unchanged, and the caller's
            // SetValue then receives the original object.
            if (!(value is IConvertible)) return value;
            return Convert.ChangeType(value, type);
        }

        #endregion

        #region Entity To DataTable

        /// <summary>
        /// 将实体类 转换为 DataTable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data">数据源</param>
        /// <returns></returns>
        public static DataTable ToDataTable<T>(this IList<T> data)
        {
            // The descriptor order fixes both the column order and the order of values in each
            // row.
            PropertyDescriptorCollection properties =
             TypeDescriptor.GetProperties(typeof(T));

            DataTable table = new DataTable();
            for (int i = 0; i < properties.Count; i++)
            {
                PropertyDescriptor property = properties[i];
                table.Columns.Add(property.Name, property.PropertyType);
            }

            // One buffer is reused for every item. Rows.Add builds a new row from the array's
            // contents, so refilling the buffer for the next item does not change earlier rows.
            object[] values = new object[properties.Count];
            foreach (T item in data)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = properties[i].GetValue(item);                    
                }
                table.Rows.Add(values);
            }
            return table;
        }
        #endregion

        #region Entity -> Object[]
        /// <summary>
        /// 转化为 Dictionary
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static Dictionary<string, object> FromEntity<T>(T entity) where T : new()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            // GetFields with no flags returns only public fields, so values held in properties are
            // not copied into the dictionary.
            System.Reflection.FieldInfo[] fields = entity.GetType().GetFields();
            foreach (System.Reflection.FieldInfo fieldinfo in fields)
            {
                dic.Add(fieldinfo.Name, fieldinfo.GetValue(entity));
            }
            return dic;
        }

        #endregion
        #region Object[] -> Entity

        /// <summary>
        /// 反射 将 Dictionary 转换为 实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dic"></param>
        /// <returns></returns>
        public static T ToEntity<T>(Dictionary<string, object> dic)
        {
            // A null dictionary gives default(T), which is null for class types, instead of an
            // empty instance.
            if (Equals(null, dic)) return default(T);

            T target = (T)Activator.CreateInstance(typeof(T));
            foreach (string key in dic.Keys)
            {
                // The try block wraps each key separately. A key whose conversion or assignment
                // throws is silently skipped, and that property keeps its initial value.
                try
                {
                    PropertyInfo info = target.GetType().GetProperty(key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                    if (Equals(info, null)) continue;
                    if (!info.CanWrite) continue;
                    if (Equals(dic[key], null) || Convert.IsDBNull(dic[key]))
                    {
                        info.SetValue(target, null, null);
                        continue;
                    }
                    if (!Equals(info.PropertyType, dic[key].GetType()))
                        info.SetValue(target, Convert.ChangeType(dic[key], info.PropertyType), null);
                    else
                        info.SetValue(target, dic[key], null);
                }
                catch (Exception)
                {

                }
            }
            return target;
        }

        #endregion
        #region Object[] -> Entity List

        /// <summary>
        /// Object[]转换为实体列表 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<T> ToEntityList<T>(List<Dictionary<string, object>> list) where T : new()
        {
            List<T> targetList = new List<T>();
            // A null input list gives an empty list. A null dictionary inside the list adds
            // default(T) to the result.
            if (Equals(null, list)) return targetList;

            foreach (Dictionary<string, object> dic in list)
            {
                targetList.Add(ToEntity<T>(dic));
            }

            return targetList;
        }

        
        #endregion

        public static List<T> ToEntityList<T>(System.Data.DataTable table) where T : new()
        {
            if (Equals(null, table)) return new List<T>();

            // Select with no filter returns the table's rows, which are then converted one by one
            // by the DataRow[] overload.
            return EntityUtil.ToEntityList<T>(table.Select());
        }

        public static List<T> ToEntityList<T>(DataRow[] rows) where T : new()
        {
            List<T> targetList = new List<T>();
            // rows.Length is read before the loop, so an empty array returns an empty list right
            // away.
            if (rows.Length == 0) return targetList;

            foreach (DataRow _row in rows)
            {
                try
                {
                    // A row whose conversion throws is dropped, so the result can hold fewer
                    // entities than there are rows.
                    targetList.Add(EntityUtil.ToEntity<T>(_row));
                }
                catch { }
            }
            return targetList;

        }

        public static T ToEntity<T>(DataRow row)
        {
            DataTable table = row.Table;
            // The row's own table supplies the column names, so a row with no table cannot be
            // mapped.
            if (Equals(null, table)) throw new ApplicationException("无法找到表定义");

            T target = (T)Activator.CreateInstance(typeof(T));
            int count = row.ItemArray.Length;
            // Item-array positions line up with the table's column indexes, so each cell at
            // position index is matched to the property named by column index.
            for (int index = 0; index < count; index++)
            {
                PropertyInfo info = target.GetType().GetProperty(table.Columns[index].ColumnName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                if (info == null) continue;
                if (!info.CanWrite) continue;
                // Unlike the dictionary overload, this method has no per-cell try block. A
                // conversion failure here propagates to ToEntityList, which drops the whole row.
                if (Equals(row[index], null) || Convert.IsDBNull(row[index])) info.SetValue(target, null, null);
                else
                {
                    if (!Equals(info.PropertyType, row[index].GetType()))
                        info.SetValue(target, Convert.ChangeType(row[index], info.PropertyType), null);
                    else
                        info.SetValue(target, row[index], null);
                }
            }
            return target;
        }

    }
}
