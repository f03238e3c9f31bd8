/*
 * Holds the process-wide database choice and connection string, read from an XML config file in
 * the startup folder, and hands out provider objects to match. Every member branches on
 * DatabaseType, so the connection, data adapter and table-list query all come from the same
 * provider, SQLite or SQL Server.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;

namespace SQLManager
{
    /// <summary>
    /// Sqlite is 0, so a DatabaseType property that was never set means SQLite.
    /// </summary>
    public enum DatabaseType
    {
        Sqlite=0,
        Sqlserver=1
    }

    public class ConnectionManager
    {
        public static DatabaseType DatabaseType { get; set; }
        public static string ConnectionString { get; set; }

        /// <summary>
        /// Runs Init once, before any static member is first used.
        /// </summary>
        static ConnectionManager()
        {
            Init();
        }

        /// <summary>
        /// Can be called again to reread the file; if a later call fails, the values read earlier
        /// stay in place.
        /// </summary>
        public static void Init()
        {
            String configFile = System.Windows.Forms.Application.StartupPath + "\\AlsaTec.exe.Config";
            if (System.IO.File.Exists(configFile))
            {
                try
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.Load(configFile);

                    System.Xml.XmlElement root = doc.DocumentElement;
                    System.Xml.XmlNode appSettings = root.SelectSingleNode("appSettings");

                    System.Xml.XmlNode nodedeviceactor = appSettings.SelectSingleNode("add[@key='deviceactor']");
                    System.Xml.XmlNode nodedbconnection = appSettings.SelectSingleNode("add[@key='dbconnection']");

                    string deviceactorval = nodedeviceactor.Attributes["value"].Value;
                    string dbconnectionval = nodedbconnection.Attributes["value"].Value;

                    // deviceactor means what it means in the other parts: "1" is SQL Server and any
                    // other value ("0", or "2" for a terminal that does not upload) is SQLite. A
                    // missing file or key is swallowed, which leaves DatabaseType at 0 (SQLite) and
                    // ConnectionString null.
                    DatabaseType = deviceactorval.Equals("1") ? DatabaseType.Sqlserver : DatabaseType.Sqlite;
                    ConnectionString = dbconnectionval;
                } catch { }
            }
        }

        /// <summary>
        /// Returns a new connection that is not yet opened; the caller opens and disposes it.
        /// SQLite always uses the database file in the startup folder with WAL journaling and
        /// ignores ConnectionString.
        /// </summary>
        public static IDbConnection GetConnection()
        {
            if (DatabaseType== DatabaseType.Sqlite)
            {
                String dbfile = System.Windows.Forms.Application.StartupPath + "\\CanYin.db";

                SQLiteConnection conn = new SQLiteConnection();
                SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder();
                builder.DataSource = dbfile;
                builder.JournalMode = SQLiteJournalModeEnum.Wal;
                conn.ConnectionString = builder.ToString();
                return conn;
            }
            else
            {
                return new SqlConnection(ConnectionString);
            }
        }

        /// <summary>
        /// The command must come from a connection of the current type, because it is cast with as
        /// to the matching provider command class.
        /// </summary>
        public static IDataAdapter CreateDataAdapter(IDbCommand cmd)
        {
            if (DatabaseType == DatabaseType.Sqlite)
            {
                return new SQLiteDataAdapter(cmd as SQLiteCommand);
            }
            else
            {
                return new SqlDataAdapter(cmd as SqlCommand);
            }
        }

        /// <summary>
        /// Both queries return user table names in a NAME column, sorted: rows of type table from
        /// sqlite_master, or rows with XTYPE U from SYSOBJECTS.
        /// </summary>
        public static string SelectAllTableSql
        {
            get
            {
                if (DatabaseType == DatabaseType.Sqlite)
                {
                    return "SELECT NAME FROM sqlite_master WHERE type='table' ORDER BY NAME";
                }
                else
                {
                    return "SELECT NAME FROM SYSOBJECTS WHERE XTYPE='U' ORDER BY NAME"; 
                }
            }
        }
    }
}
