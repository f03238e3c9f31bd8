/*
 * Reads a table's column names and .NET types by running a query that matches no rows and reading
 * the field metadata of the data reader. ColumnSchema holds one column and TableSchema collects
 * them in reader order. Each GetSchema call opens and disposes its own connection.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace SQLManager
{
    public class ColumnSchema
    {
        public string Name { get; set; }
        public Type ColumnType { get; set; }
    }

    public class TableSchema
    {
        /// <summary>
        /// The constructor creates this list empty, and only the class can replace it, so callers
        /// fill the same list instead of assigning a new one.
        /// </summary>
        public List<ColumnSchema> Columns { get; private set; }

        public TableSchema()
        {
            Columns = new List<ColumnSchema>();
        }
    }

    public class TableSchemaManager
    {
        /// <summary>
        /// Reads the table's columns, in table order, with the .NET type the current provider
        /// gives each one; the query returns no rows.
        /// </summary>
        public static TableSchema GetSchema(string tableName)
        {
            TableSchema schema = new TableSchema();
            using (IDbConnection conn = ConnectionManager.GetConnection())
            {
                conn.Open();
                IDbCommand cmd = conn.CreateCommand();
                cmd.CommandText = "SELECT * FROM " + tableName + " WHERE 1=0";
                using (IDataReader dr = cmd.ExecuteReader())
                {
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        schema.Columns.Add(new ColumnSchema { Name = dr.GetName(i), ColumnType = dr.GetFieldType(i) });
                    }
                }
            }
            return schema;
        }
    }
}
