/*
 * Start checks master.dbo.sysdatabases to see whether the database exists and creates it when
 * missing. It then runs the script's GO-separated batches inside that database in one transaction.
 * Whatever happens, a non-empty callback receives the HandleResult as JSON through
 * JavaScriptInterop, with Message telling what failed. Success stays false unless every step
 * completes.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;

namespace AlsaTec
{
    /// <summary>
    /// SQL Server 建库: 库不存在时先建库, 再在库中执行 patches\createdatabase.sql(按单独一行的 GO 分批,
    /// 全部在一个事务里), 结果以 HandleResult 的 JSON 交给页面的回调函数
    /// </summary>
    public class CreateDatabaseOperation
    {
        private readonly string conn;
        private readonly string dbName;
        private readonly string callback;

        public CreateDatabaseOperation(string conn, string dbName, string callback)
        {
            this.conn = conn;
            this.dbName = dbName;
            this.callback = callback;
        }

        /// <summary>
        /// -1 连接无效, 0 库不存在, 1 库已存在
        /// </summary>
        public int ExistDataBase(string name)
        {
            try
            {
                using (SqlConnection sqlConn = new SqlConnection(conn))
                {
                    sqlConn.Open();
                    SqlCommand cmd = new SqlCommand("SELECT COUNT(*) FROM master.dbo.sysdatabases WHERE name = @name", sqlConn);
                    cmd.Parameters.AddWithValue("@name", name);
                    return Convert.ToInt32(cmd.ExecuteScalar()) > 0 ? 1 : 0;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("CreateDatabaseOperation ExistDataBase():\r\n" + ex.ToString());
                // Any failure, including one in the query itself, is reported as an unusable
                // connection.
                return -1;
            }
        }

        public void Start()
        {
            HandleResult result = new HandleResult(false, "", "");
            try
            {
                // The path is relative to the process's current directory, which need not be the
                // executable's folder.
                string script = Directory.GetCurrentDirectory() + "\\patches\\createdatabase.sql";
                int state = ExistDataBase(dbName);
                if (state == -1)
                    result.Message = "请检查数据库连接!";
                else if (!File.Exists(script))
                    result.Message = "建库文件不存在!";
                else
                {
                    // When the database already exists (state 1), creation is skipped but the
                    // script still runs against it.
                    if (state == 0)
                        using (SqlConnection sqlConn = new SqlConnection(conn))
                        {
                            sqlConn.Open();
                            // Bracket quoting with ] doubled, so a name like a]b becomes [a]]b].
                            new SqlCommand("create database [" + dbName.Replace("]", "]]") + "]", sqlConn).ExecuteNonQuery();
                        }
                    // Initial Catalog on the connection string makes the batches run in the target
                    // database rather than the default one.
                    Execute(conn + ";Initial Catalog=" + dbName, Batches(script));
                    result = new HandleResult(true, "建库成功", "");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("CreateDatabaseOperation Start():\r\n" + ex.ToString());
                // A database created above stays if the script then fails, because create database
                // ran outside the transaction.
                result.Message = ex.Message;
            }
            if (!string.IsNullOrEmpty(callback))
                JavaScriptInterop.Instance.LoadUrl("javascript:" + callback + "(" + Common.ToJsonString(result) + ")");
        }

        private static List<string> Batches(string file)
        {
            List<string> batches = new List<string>();
            string sql = "";
            foreach (string line in File.ReadAllLines(file))
            {
                if (line == "") continue;
                // Only a line exactly equal to GO ends a batch. Text after the last GO is never
                // added, so the script must end with GO.
                if (line != "GO") sql += line + "\r\n";
                else { batches.Add(sql); sql = ""; }
            }
            return batches;
        }

        private static void Execute(string connString, IEnumerable<string> sqls)
        {
            using (SqlConnection sqlConn = new SqlConnection(connString))
            {
                sqlConn.Open();
                // If any batch throws, Commit is skipped and disposing the connection rolls the
                // open transaction back.
                SqlTransaction tran = sqlConn.BeginTransaction();
                foreach (string sql in sqls)
                    new SqlCommand(sql, sqlConn, tran).ExecuteNonQuery();
                tran.Commit();
            }
        }
    }
}
