/*
 * Hands out one shared comparison manager picked by data source. The first call to
 * getComparisonManager builds a SQLComparison or SqliteComparison and caches it in the static
 * field. Later calls return that cached object until clearInstance empties the field. DataColumns
 * holds column metadata as plain strings.
 */
using System;

namespace AlsaTec.Comparison
{
    public class ComparisonFactory
    {
        private static I_Comparison instance = null;
        public static I_Comparison getComparisonManager(E_DataSource type)
        {
            // Once an instance is cached, the type argument is ignored, so call clearInstance
            // first to switch data sources.
            if (!object.Equals(null, instance))
                return instance;
            switch (type)
            {
                case E_DataSource.SQLSERVER:
                    instance = new SQLComparison();
                    break;
                case E_DataSource.SQLITE:
                    instance = new SqliteComparison();
                    break;
                // Unknown data source values fall back to SQL Server.
                default:
                    instance = new SQLComparison();
                    break;
            }
            return instance;
        }

        public static void clearInstance()
        {
            instance = null;
        }
    }

    public class DataColumns
    {
        public string ColumnName { get; set; }
        public string DataType { get; set; }
        public string Length { get; set; }
        public string Scale { get; set; }
        public string PrimaryKey { get; set; }
        public string IsNullable { get; set; }
        public string DefaultValue { get; set; }
        public string PKName { get; set; }
        public string DLName { get; set; }
    }
}
