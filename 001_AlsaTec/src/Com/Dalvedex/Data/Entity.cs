/*
 * Maps entity objects to and from SQL Server rows by reflection. The static readers run a SELECT
 * against the table named after T and turn rows into objects through EntityTool. FromDictionary
 * and ToDictionary move property values in and out of name/value maps. GetInsertSql and
 * GetUpdateSql walk ToDictionary's pairs and render each value with GetParamStr, so both
 * statements share the same column and literal rules. These two only return the SQL text and do
 * not run it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Reflection;
using AlsaTec;
namespace Com.Dalvedex.Data
{
    public abstract class Entity
    {

        /// <summary>
        /// Set to the runtime type name in the constructor, so a BaseFranchiseeBrand instance
        /// writes to the table "BaseFranchiseeBrand". This matches the typeof(T).Name that the
        /// readers query.
        /// </summary>
        protected string DefaultTableName
        {
            get;
            set;
        }
        public Entity()
        {

            this.DefaultTableName = this.GetType().Name;
        }
        /// <summary>
        /// Keys are matched to public instance properties ignoring case, so "brandname" fills
        /// BrandName. Keys with no matching property, or whose property is read-only, are skipped.
        /// A value whose type differs goes through Convert.ChangeType, so a long 5 becomes an int
        /// 5.
        /// </summary>
        public static T FromDictionary<T>(Dictionary<string, object> dic)
        {
             T tiInstance = (T)Activator.CreateInstance(typeof(T));
            foreach (string sKey in dic.Keys)
            {
                object objValue = dic[sKey];
                PropertyInfo pPropertyInfo = tiInstance.GetType().GetProperty(sKey, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                if(null==pPropertyInfo)
                    continue;

                if (!pPropertyInfo.CanWrite)
                    continue;
                //如果为null,将之前的数据设置为null
                if (object.Equals(objValue, null) || Convert.IsDBNull(objValue))
                {
                    pPropertyInfo.SetValue(tiInstance, null, null);
                    continue;
                }
                if (!object.Equals(pPropertyInfo.PropertyType, objValue.GetType()))
                    pPropertyInfo.SetValue(tiInstance, Convert.ChangeType(objValue, pPropertyInfo.PropertyType), null);
                else
                    pPropertyInfo.SetValue(tiInstance, objValue, null);
            }
            return tiInstance;
        }
        /// <summary>
        /// The value is rendered by GetParamStr, so key "UID" with value "a'b" gives WHERE
        /// UID='a''b'. Only the first row is returned, or default(T) (null for these classes) when
        /// there are no rows.
        /// </summary>
        public static T GetEntity<T>(string key,object value)where T:new()
        {
           string sSql="SELECT * FROM "+typeof(T).Name+" with(nolock) WHERE "+key+"="+GetParamStr(key,value) ;
           DataTable dt=DataManager.Instance.executeQueryReturnTable(sSql,null);
           if (dt.Rows.Count > 0) return EntityTool.ToEntity<T>(dt.Rows[0]);
           else return default(T);
        }
		/// <summary>
		/// The condition is placed after WHERE exactly as written, with no quoting.
		/// </summary>
		public static T GetEntity<T>( string condition)where T:new()
        {
			string sSql = "SELECT * FROM " + typeof(T).Name + " with(nolock) WHERE " + condition;
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sSql, null);
            if (dt.Rows.Count > 0) return EntityTool.ToEntity<T>(dt.Rows[0]);
            else return default(T);
        }
        /// <summary>
        /// Unlike GetEntity, this returns every matching row, and an empty list when nothing
        /// matches.
        /// </summary>
        public static List<T> GetEntityList<T>( string condition)where T:new()
		{
            string sSql = "SELECT * FROM " + typeof(T).Name + " with(nolock) WHERE " + condition;
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sSql, null);
            return EntityTool.ToEntityList<T>(dt);
		}
        /// <summary>
        /// Only public properties are read, so the protected DefaultTableName never becomes a
        /// column. Keys keep the exact property case.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
		{
            Dictionary<string, object> dic = new Dictionary<string, object>();
            Type type = this.GetType();
            PropertyInfo[] propertyInfos = type.GetProperties();
            foreach (PropertyInfo p in propertyInfos)
            {
                if (p.CanRead)
                {
                    dic.Add(p.Name,p.GetValue(this, null));
                }
            }
            return dic;
		}

        /// <summary>
        /// 根据实体生成insert语句
        /// </summary>
        /// <returns></returns>
        public string GetInsertSql()
        {

            
            // Any exception while building the statement is logged, and "" is returned instead.
            string sSql="";
            try
            {
                Dictionary<string, object> roemPropertyPairs = this.ToDictionary();
                {
                    sSql = "INSERT INTO " + this.DefaultTableName + "(";
                    string sParamStr = "VALUES(";
                    foreach (string sInfoName in roemPropertyPairs.Keys)
                    {
                        // Null properties are left out of both the column list and the VALUES
                        // list. DateTime fields are never null, but a default one is rendered as
                        // the literal null.
                        if (object.Equals(null, roemPropertyPairs[sInfoName]))
                            continue;
                        string sInfoValue = GetParamStr(sInfoName, roemPropertyPairs[sInfoName]);
                        if (object.Equals(null, sInfoValue))
                            continue;
                        sSql += sInfoName + ",";
                        sParamStr += sInfoValue + ",";
                    }
                    // This drops the trailing commas. For example, UID "x" and StoreID 3 give
                    // INSERT INTO T(UID,StoreID) VALUES('x',3).
                    sSql = sSql.Remove(sSql.Length - 1, 1) + ") " + sParamStr.Remove(sParamStr.Length - 1, 1) + ")";
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("Entities GetInsertSql():\r\n" + ex.ToString());
                sSql = "";
            }
            return sSql;
        }


        /// <summary>
        /// 获取Update的SQL语句
        /// </summary>
        /// <returns></returns>
        public string GetUpdateSql()
        {

            string s = "";
            try
            {
                Dictionary<string, object> roemPropertyPairs = this.ToDictionary();
                // Without a UID property there is no key for the WHERE clause, so "" is returned.
                if (!roemPropertyPairs.ContainsKey("UID"))
                    return "";
                object objUid = roemPropertyPairs["UID"];
                
                {
                    s = "UPDATE " + this.DefaultTableName + " SET ";
                    foreach (string sInfoName in roemPropertyPairs.Keys)
                    {
                        // UID is kept out of SET and used only in the WHERE clause. For example,
                        // UID "x" and BrandName "A" give UPDATE T SET BrandName='A',... WHERE UID
                        // = 'x'.
                        if (object.Equals("UID", sInfoName))
                            continue;
                        // Because null properties are skipped, a null property leaves that column
                        // unchanged rather than clearing it.
                        if (object.Equals(null, roemPropertyPairs[sInfoName]))
                        {
                            continue;
                        }
                        string sUpdateValue = GetParamStr(sInfoName, roemPropertyPairs[sInfoName]);
                        s += sInfoName + "=" + sUpdateValue + ",";
                    }
                    s = s.Substring(0, s.Length - 1) + " WHERE UID = " + GetParamStr("UID", roemPropertyPairs["UID"]);

                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("Entities GetUpdateSql():\r\n" + ex.ToString());
                s = "";
            }
            return s;
        }
        
		/// <summary>
		/// Strings are single-quoted with inner quotes doubled. Booleans become 1 or 0, and
		/// DateTimes use the yyyy-MM-ddTHH:mm:ss.fff format. Any other type uses ToString with
		/// quotes doubled but no surrounding quotes. A null value throws at GetType, and that
		/// exception is logged and rethrown.
		/// </summary>
		private static string GetParamStr(string key,object value)
        {
            try
            {
                Type tiParamType = value.GetType();
                if (tiParamType.Equals(Type.GetType("System.String", true, true)))
                    return "'" + value.ToString().Replace("'", "''") + "'";
                if (tiParamType.Equals(Type.GetType("System.Boolean", true, true)))
                    return bool.Parse(value.ToString()) ? "1" : "0";
                if (tiParamType.Equals(Type.GetType("System.DateTime", true, true)))
                {
                    DateTime dResult = Convert.ToDateTime(value);
                    // Any time on the DateTime.MinValue day renders as null, not only midnight.
                    if (dResult.Date.CompareTo(DateTime.Parse("0001-01-01").Date) == 0)
                        return "null";
                    return "'" + dResult.ToString("yyyy-MM-ddTHH:mm:ss.fff") + "'";
                    
                }
                return value.ToString().Replace("'", "''");
            }
            catch (Exception exError)
            {
                Log.WriteLog("Entity  getParamStr（）:key:" + key + "\r\n" + exError.ToString());
                throw exError;
            }
        }
	}
}
