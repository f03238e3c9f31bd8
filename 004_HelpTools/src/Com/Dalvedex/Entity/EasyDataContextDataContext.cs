/*
 * Maps a SQL Server database for LINQ to SQL through attributes. The context exposes one Table<T>
 * per mapped class, and each small entity class carries only its key UID and one or two more
 * columns. Queries on these tables are translated to SQL and run on the connection string read
 * when the context is constructed.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Com.Dalvedex.Entity
{
    /// <summary>
    /// LINQ to SQL 数据上下文（SQL Server，连接串为 AlsaTec.exe.Config 的 dbconnection）
    /// </summary>
    [Database(Name = "CanYin")]
    public class EasyDataContextDataContext : DataContext
    {
        /// <summary>
        /// Static, so a single attribute mapping is built once and shared by every context
        /// instance.
        /// </summary>
        private static MappingSource mappingSource = new AttributeMappingSource();

        /// <summary>
        /// Each new context reads the dbconnection setting again, so a changed setting applies to
        /// contexts created after the change.
        /// </summary>
        public EasyDataContextDataContext()
            : base(M1CardClient.Manage.Common.getLocalSettings("dbconnection", ""), mappingSource)
        {
        }

        /// <summary>
        /// Each property calls GetTable when it is accessed; rows are fetched only when a query on
        /// the table is enumerated.
        /// </summary>
        public Table<SysStoreInfo> SysStoreInfo { get { return GetTable<SysStoreInfo>(); } }
        public Table<HisOrderInfo> HisOrderInfo { get { return GetTable<HisOrderInfo>(); } }
        public Table<HisOrderZhuoTai> HisOrderZhuoTai { get { return GetTable<HisOrderZhuoTai>(); } }
        public Table<HisOrderZhuoTaiDish> HisOrderZhuoTaiDish { get { return GetTable<HisOrderZhuoTaiDish>(); } }
        public Table<HisOrderTuiCaiDish> HisOrderTuiCaiDish { get { return GetTable<HisOrderTuiCaiDish>(); } }
        public Table<HisOrderZengSongDish> HisOrderZengSongDish { get { return GetTable<HisOrderZengSongDish>(); } }
        public Table<HisOrderJieSuan> HisOrderJieSuan { get { return GetTable<HisOrderJieSuan>(); } }
        public Table<HisOrderZheKou> HisOrderZheKou { get { return GetTable<HisOrderZheKou>(); } }
    }

    [Table(Name = "dbo.SysStoreInfo")]
    public class SysStoreInfo
    {
        /// <summary>
        /// UID and GroupID are the only mapped columns, so they are the only ones read or written.
        /// </summary>
        [Column(DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int UID { get; set; }
        [Column(DbType = "Int NOT NULL")]
        public int GroupID { get; set; }
    }

    [Table(Name = "dbo.HisOrderZhuoTai")]
    public class HisOrderZhuoTai
    {
        [Column(DbType = "VarChar(32) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public string UID { get; set; }
        [Column(DbType = "VarChar(50) NOT NULL", CanBeNull = false)]
        public string OrderID { get; set; }
    }

    [Table(Name = "dbo.HisOrderZengSongDish")]
    public class HisOrderZengSongDish
    {
        [Column(DbType = "VarChar(32) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public string UID { get; set; }
        [Column(DbType = "VarChar(40) NOT NULL", CanBeNull = false)]
        public string OrderID { get; set; }
    }

    [Table(Name = "dbo.HisOrderJieSuan")]
    public class HisOrderJieSuan
    {
        [Column(DbType = "VarChar(32) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public string UID { get; set; }
        [Column(DbType = "VarChar(50) NOT NULL", CanBeNull = false)]
        public string OrderID { get; set; }
    }

    [Table(Name = "dbo.HisOrderZheKou")]
    public class HisOrderZheKou
    {
        [Column(DbType = "VarChar(32) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public string UID { get; set; }
        [Column(DbType = "VarChar(50) NOT NULL", CanBeNull = false)]
        public string OrderID { get; set; }
    }
}
