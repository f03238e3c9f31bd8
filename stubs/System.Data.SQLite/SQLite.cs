// Stand-in for the System.Data.SQLite library (not usable here: the served package loads only on
// x86-64 and its Linux build has no encryption codec). It keeps the names and members that the parts
// call and hands every call on to Mono.Data.Sqlite (Debian's mono-devel, over the system libsqlite3).
// There is no encryption codec here: a password in a connection string is treated as absent, and
// ChangePassword does nothing, so a database file is always plain. Connections are not pooled.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
    /// <summary>
    /// Only Default and Wal exist here, so reading any other journal mode name, such as Delete,
    /// throws ArgumentException; the real enum also has Delete, Persist, Off, Truncate and Memory.
    /// </summary>
    public enum SQLiteJournalModeEnum { Default = -1, Wal = 5 }

    /// <summary>
    /// Only Normal exists here, so reading any other Synchronous value throws ArgumentException;
    /// the real enum also has Full and Off.
    /// </summary>
    public enum SynchronizationModes { Normal = 0 }

    public class SQLiteConnectionStringBuilder : DbConnectionStringBuilder
    {
        public SQLiteConnectionStringBuilder() { }
        public SQLiteConnectionStringBuilder(string connectionString) { ConnectionString = connectionString; }

        public string DataSource { get { return Get("Data Source"); } set { this["Data Source"] = value; } }
        public string Password { get { return Get("Password"); } set { this["Password"] = value; } }
        /// <summary>
        /// Pooling, FailIfMissing and ForeignKeys compare their text with "True" exactly, so a
        /// value parsed from a string such as "FailIfMissing=true" reads as false, while values
        /// stored through these setters are bools and read back correctly; the real builder reads
        /// such flags without regard to case. The connection below uses FailIfMissing, so a
        /// lowercase true there leaves a missing file to be created.
        /// </summary>
        public bool Pooling { get { return Get("Pooling") == "True"; } set { this["Pooling"] = value; } }
        public bool FailIfMissing { get { return Get("FailIfMissing") == "True"; } set { this["FailIfMissing"] = value; } }
        public bool ForeignKeys { get { return Get("Foreign Keys") == "True"; } set { this["Foreign Keys"] = value; } }
        public SQLiteJournalModeEnum JournalMode
        {
            get { return (SQLiteJournalModeEnum)Enum.Parse(typeof(SQLiteJournalModeEnum), Get("Journal Mode") ?? "Default", true); }
            set { this["Journal Mode"] = value; }
        }
        public SynchronizationModes SyncMode
        {
            get { return (SynchronizationModes)Enum.Parse(typeof(SynchronizationModes), Get("Synchronous") ?? "Normal", true); }
            set { this["Synchronous"] = value; }
        }

        private string Get(string key)
        {
            object value;
            return TryGetValue(key, out value) ? Convert.ToString(value) : null;
        }
    }

    public class SQLiteConnection : DbConnection
    {
        internal readonly SqliteConnection Inner = new SqliteConnection();
        private string connectionString = "";

        public SQLiteConnection() { }
        public SQLiteConnection(string connectionString) { ConnectionString = connectionString; }

        public static void CreateFile(string databaseFileName)
        {
            File.WriteAllBytes(databaseFileName, new byte[0]);
        }

        // No codec: the file stays plain, so changing its password changes nothing.
        public void ChangePassword(string newPassword) { }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value ?? "";
                var given = new SQLiteConnectionStringBuilder(connectionString);
                var handed = new DbConnectionStringBuilder();
                foreach (string key in given.Keys)
                {
                    string name = key.Replace(" ", "").ToLowerInvariant();
                    // No codec (see the top); Mono's pool hands out connections that the code never
                    // closed, where the real library pools only closed ones: each open gets its own.
                    if (name == "password" || name == "pooling") continue;
                    if (name == "foreignkeys")
                    {
                        foreignKeys = Convert.ToString(given[key]).Equals("True", StringComparison.OrdinalIgnoreCase);
                        continue;
                    }
                    // The missing-file check is armed only if the file is absent at the moment the
                    // connection string is set, and Open then throws Mono's SqliteException rather
                    // than System.Data.SQLite's SQLiteException; the real library decides whether
                    // the file exists when Open runs.
                    if (name == "datasource" && File.Exists(Convert.ToString(given[key])) == false && given.FailIfMissing)
                        missing = Convert.ToString(given[key]);
                    handed[key] = given[key];
                }
                // Mono's Open always runs PRAGMA journal_mode (Delete when none is given), which would
                // take a WAL file back to Delete; the real library leaves the mode alone unless asked.
                // SQLite leaves the mode as it is for a name it does not know, such as Default.
                if (!handed.ContainsKey("Journal Mode")) handed["Journal Mode"] = "Default";
                Inner.ConnectionString = handed.ConnectionString;
            }
        }
        private bool? foreignKeys;
        private string missing;

        public override void Open()
        {
            if (missing != null && !File.Exists(missing))
                throw new SqliteException("unable to open database file: " + missing);
            Inner.Open();
            if (foreignKeys.HasValue)
                using (var cmd = Inner.CreateCommand())
                {
                    cmd.CommandText = "PRAGMA foreign_keys=" + (foreignKeys.Value ? "ON" : "OFF");
                    cmd.ExecuteNonQuery();
                }
        }

        public override void Close() { Inner.Close(); }
        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }
        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }

        public new SQLiteCommand CreateCommand() { return new SQLiteCommand(this); }
        protected override DbCommand CreateDbCommand() { return CreateCommand(); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SQLiteTransaction(this, Inner.BeginTransaction(isolationLevel));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public class SQLiteTransaction : DbTransaction
    {
        private readonly SQLiteConnection connection;
        internal readonly SqliteTransaction Inner;

        internal SQLiteTransaction(SQLiteConnection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public class SQLiteCommand : DbCommand
    {
        internal readonly SqliteCommand Inner = new SqliteCommand();
        private SQLiteConnection connection;
        private SQLiteTransaction transaction;

        public SQLiteCommand(SQLiteConnection connection) { Connection = connection; }
        public SQLiteCommand(string commandText, SQLiteConnection connection) : this(connection) { CommandText = commandText; }

        public override string CommandText { get { return Inner.CommandText; } set { Inner.CommandText = value; } }
        public override int CommandTimeout { get { return Inner.CommandTimeout; } set { Inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return Inner.CommandType; } set { Inner.CommandType = value; } }
        public override bool DesignTimeVisible { get { return Inner.DesignTimeVisible; } set { Inner.DesignTimeVisible = value; } }
        public override UpdateRowSource UpdatedRowSource { get { return Inner.UpdatedRowSource; } set { Inner.UpdatedRowSource = value; } }

        public new SQLiteConnection Connection
        {
            get { return connection; }
            set { connection = value; Inner.Connection = value == null ? null : value.Inner; }
        }
        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { Connection = (SQLiteConnection)value; }
        }

        public new SQLiteTransaction Transaction
        {
            get { return transaction; }
            set { transaction = value; Inner.Transaction = value == null ? null : value.Inner; }
        }
        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set { Transaction = (SQLiteTransaction)value; }
        }

        public new SQLiteParameterCollection Parameters { get { return new SQLiteParameterCollection(Inner.Parameters); } }
        protected override DbParameterCollection DbParameterCollection { get { return Inner.Parameters; } }
        protected override DbParameter CreateDbParameter() { return Inner.CreateParameter(); }

        public override void Cancel() { Inner.Cancel(); }
        public override void Prepare() { Inner.Prepare(); }
        public override int ExecuteNonQuery() { return Inner.ExecuteNonQuery(); }
        public override object ExecuteScalar() { return Inner.ExecuteScalar(); }
        public new SQLiteDataReader ExecuteReader() { return new SQLiteDataReader(Inner.ExecuteReader()); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return new SQLiteDataReader(Inner.ExecuteReader(behavior));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public class SQLiteParameterCollection : DbParameterCollection
    {
        private readonly SqliteParameterCollection inner;

        internal SQLiteParameterCollection(SqliteParameterCollection inner) { this.inner = inner; }

        public DbParameter AddWithValue(string parameterName, object value) { return inner.AddWithValue(parameterName, value); }
        public override int Add(object value) { return inner.Add(value); }
        public override void AddRange(Array values) { inner.AddRange(values); }
        public override void Clear() { inner.Clear(); }
        public override bool Contains(object value) { return inner.Contains(value); }
        public override bool Contains(string value) { return inner.Contains(value); }
        public override void CopyTo(Array array, int index) { inner.CopyTo(array, index); }
        public override int Count { get { return inner.Count; } }
        public override Collections.IEnumerator GetEnumerator() { return inner.GetEnumerator(); }
        public override int IndexOf(object value) { return inner.IndexOf(value); }
        public override int IndexOf(string parameterName) { return inner.IndexOf(parameterName); }
        public override void Insert(int index, object value) { inner.Insert(index, value); }
        public override bool IsFixedSize { get { return inner.IsFixedSize; } }
        public override bool IsReadOnly { get { return inner.IsReadOnly; } }
        public override bool IsSynchronized { get { return inner.IsSynchronized; } }
        public override void Remove(object value) { inner.Remove(value); }
        public override void RemoveAt(int index) { inner.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { inner.RemoveAt(parameterName); }
        public override object SyncRoot { get { return inner.SyncRoot; } }
        protected override DbParameter GetParameter(int index) { return inner[index]; }
        protected override DbParameter GetParameter(string parameterName) { return inner[parameterName]; }
        protected override void SetParameter(int index, DbParameter value) { inner[index] = (SqliteParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { inner[parameterName] = (SqliteParameter)value; }
    }

    public class SQLiteDataReader : DbDataReader
    {
        private readonly SqliteDataReader inner;

        internal SQLiteDataReader(SqliteDataReader inner) { this.inner = inner; }

        // Mono maps a REAL column to float; the real library maps it to double, as SQLite stores it.
        private bool IsReal(int ordinal) { return inner.GetFieldType(ordinal) == typeof(float); }

        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(inner.GetOrdinal(name)); } }
        public override int Depth { get { return inner.Depth; } }
        public override int FieldCount { get { return inner.FieldCount; } }
        public override bool HasRows { get { return inner.HasRows; } }
        public override bool IsClosed { get { return inner.IsClosed; } }
        public override int RecordsAffected { get { return inner.RecordsAffected; } }
        public override bool GetBoolean(int ordinal) { return inner.GetBoolean(ordinal); }
        public override byte GetByte(int ordinal) { return inner.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return inner.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override string GetDataTypeName(int ordinal) { return inner.GetDataTypeName(ordinal); }
        public override DateTime GetDateTime(int ordinal) { return inner.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return inner.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return inner.GetDouble(ordinal); }
        public override Collections.IEnumerator GetEnumerator() { return inner.GetEnumerator(); }
        public override Type GetFieldType(int ordinal) { return IsReal(ordinal) ? typeof(double) : inner.GetFieldType(ordinal); }
        public override float GetFloat(int ordinal) { return inner.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return inner.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return inner.GetInt16(ordinal); }
        public override int GetInt32(int ordinal) { return inner.GetInt32(ordinal); }
        public override long GetInt64(int ordinal) { return inner.GetInt64(ordinal); }
        public override string GetName(int ordinal) { return inner.GetName(ordinal); }
        public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
        public override DataTable GetSchemaTable()
        {
            DataTable schema = inner.GetSchemaTable();
            foreach (DataRow row in schema.Rows)
                if (row["DataType"] as Type == typeof(float)) row["DataType"] = typeof(double);
            return schema;
        }
        public override string GetString(int ordinal) { return inner.GetString(ordinal); }
        public override object GetValue(int ordinal)
        {
            return IsReal(ordinal) && !inner.IsDBNull(ordinal) ? inner.GetDouble(ordinal) : inner.GetValue(ordinal);
        }
        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++) values[i] = GetValue(i);
            return count;
        }
        public override bool IsDBNull(int ordinal) { return inner.IsDBNull(ordinal); }
        public override bool NextResult() { return inner.NextResult(); }
        public override bool Read() { return inner.Read(); }
        public override void Close() { inner.Close(); }
    }

    public class SQLiteDataAdapter : DbDataAdapter
    {
        public SQLiteDataAdapter(SQLiteCommand cmd) { SelectCommand = cmd; }
    }
}
