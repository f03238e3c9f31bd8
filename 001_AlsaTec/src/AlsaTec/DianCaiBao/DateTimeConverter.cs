/*
 * Supplies two helpers. The first is a JavaScriptSerializer converter that writes DateTime and
 * TimeSpan values as fixed-pattern text wrapped in CustomString. The second is an extension method
 * that copies a sequence of objects into a DataTable, with one column for each property whose type
 * is not Nullable<T>. A serializer consults the converter only for the types listed in
 * SupportedTypes, and only after the converter is registered with it.
 */
using System.Web.Script.Serialization;

using System.Collections.Generic;

using System;

using System.Data;

using System.ComponentModel;







namespace AlsaTec.DianCaiBao

{

    public class DateTimeConverter : JavaScriptConverter

    {

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)

        {

            // A fresh serializer with no converters registered turns the dictionary into the
            // target type by its default rules, so this converter is not re-entered.
            return new System.Web.Script.Serialization.JavaScriptSerializer().ConvertToType(dictionary, type);

        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)

        {       

                if (obj is DateTime)
                {
                    return new CustomString(((DateTime)obj).ToString("yyyy-MM-ddTHH:mm:ss"));
                }
                else if (obj is TimeSpan)
                {
                    // hh is only the hours component, so days are dropped: a span of 1 day, 2
                    // hours and 5 minutes gives 02:05:00.
                    return new CustomString(((TimeSpan)obj).ToString( @"hh\:mm\:ss"));
                }
                else
                    return null;

        }



        public override IEnumerable<Type> SupportedTypes

        {

            get { return new Type[] { typeof(DateTime),typeof(TimeSpan) }; }

        }

        
    }

    public static class StaticClass
    {
        public static DataTable ConvertToDataTable<T>(this IEnumerable<T> array)
        {
            var dataTable = new DataTable();
            foreach (PropertyDescriptor info in TypeDescriptor.GetProperties(typeof(T)))
            {
                // A property whose type is Nullable<T> gets no column, and the same test in the
                // row loop keeps the row values matched to the columns that exist.
                if (info.PropertyType.Name.Equals("Nullable`1"))
                {
                }
                else
                    dataTable.Columns.Add(info.Name, info.PropertyType);
            }
            // An empty sequence yields a table that has columns but no rows.
            foreach (T t in array)
            {
                DataRow row = dataTable.NewRow();
                foreach (PropertyDescriptor info in TypeDescriptor.GetProperties(typeof(T)))
                {
                    if (info.PropertyType.Name.Equals("Nullable`1"))
                    {
                    }
                    else
                        row[info.Name] = info.GetValue(t);
                }
                dataTable.Rows.Add(row);
            }
            return dataTable;
        }
    }
}
