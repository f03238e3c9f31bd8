/*
 * Runs SQL against either SQLite or SQL Server through one shared instance, and picks the backend
 * on each call from the local setting read by usingSqlServer. Public entry points take the lock
 * from getLockedDataObject, borrow a connection from GetConnection, pass the work to an overload
 * that acts on an IDbCommand, and hand the connection back through CloseConnection in a finally
 * block. Each statement usually goes through ChangeSql first, which adapts the SQL text to the
 * active backend, and judgelockTime and judgeExecuteTime log slow waits and slow statements.
 * Multi-statement and multi-table writes run inside an ADO.NET transaction, while beginTrans pins
 * one connection in transConn so that all later calls share it until commitTrans or rollBackTrans.
 * Most failures are logged and reported as false, 0, -1 or null instead of being thrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.IO;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using System.Collections;
using System.Linq;
using System.Xml;

namespace AlsaTec
{
    /// <summary>
    /// Holds the connection queue and the page-transaction connection as instance state; the
    /// constructor is private, so every caller shares that state through Instance.
    /// </summary>
    public class DataManager
    {
        /// <summary>
        /// With SQLite, every caller gets the same static lock object, so all locked DataManager
        /// calls run one at a time. With SQL Server, each call gets a fresh object, so the lock
        /// statements that use it do not exclude one another.
        /// </summary>
        public static object getLockedDataObject()
        {
            if (usingSqlServer)
                return new object();
            else
                return lockDataObj;
        }
        private static readonly object lockDataObj = new object();
        protected IDbCommand cmd;
        public static DataManager Instance = new DataManager();
        private DataManager() { }


        /// <summary>
        /// Read from the local settings on every access, so the backend can switch between two
        /// calls; "1" means SQL Server, and any other value, including the default "0", means
        /// SQLite.
        /// </summary>
        public static bool usingSqlServer
        {
            get
            {
                return Settings.GetLocalSetting<string>("deviceactor", "0").Equals("1");
            }
        }
        /// <summary>
        /// Rewrites SQL written for SQLite so SQL Server accepts it, or removes SQL Server hints
        /// for SQLite, and passes the result back through the ref parameter. For example, on SQL
        /// Server "SELECT IFNULL(a,0), length(b) FROM t" becomes "SELECT ISNULL(a,0), LEN(b) FROM
        /// t". Matching is case-sensitive, so only the exact spellings listed here are changed.
        /// </summary>
        public void ChangeSql(ref string strSql)
        {
            if (usingSqlServer)
            {
                if (strSql.IndexOf("IFNULL") > -1)
                    strSql = strSql.Replace("IFNULL", "ISNULL");
                if (strSql.IndexOf("ifnull") > -1)
                    strSql = strSql.Replace("ifnull", "ISNULL");
                if (strSql.IndexOf("Count()") > -1 || strSql.IndexOf("count()") > -1)
                {
                    strSql = strSql.Replace("Count()", "Count(*)");
                    strSql = strSql.Replace("count()", "Count(*)");
                }
                if (strSql.IndexOf("substr") > -1 || strSql.IndexOf("SUBSTR") > -1)
                {
                    strSql = strSql.Replace("substr", "SUBSTRING");
                    strSql = strSql.Replace("SUBSTR", "SUBSTRING");
                }
                if (strSql.IndexOf("length(") > -1 || strSql.IndexOf("LENGTH(") > -1)
                {
                    strSql = strSql.Replace("length(", "LEN(");
                    strSql = strSql.Replace("LENGTH(", "LEN(");
                }
            }
            else
            {
                // SQLite has no table hints, so both exact spellings of with(nolock) are replaced
                // by a space; forms with inner spaces are left as they are.
                if (strSql.IndexOf("with(nolock)") > -1)
                {
                    strSql = strSql.Replace("with(nolock)", " ");
                }
                if (strSql.IndexOf("WITH(NOLOCK)") > -1)
                {
                    strSql = strSql.Replace("WITH(NOLOCK)", " ");
                }
            }
        }

        /// <summary>
        /// Idle connections handed back by CloseConnection; GetConnection reuses them first-in
        /// first-out and asks for a new one only when the queue is empty.
        /// </summary>
        private ConcurrentQueue<IDbConnection> DbConnections = new ConcurrentQueue<IDbConnection>();
        // 页面事务(beginTrans): 提交或回退前, 所有调用共用这一个连接
        private IDbConnection transConn;
        /// <summary>
        /// Returns the pinned page-transaction connection whenever one exists, so every call during
        /// beginTrans shares it. Otherwise it dequeues a pooled connection, and only when the queue
        /// is empty does it create a new one through _GetConn.
        /// </summary>
        public IDbConnection GetConnection()
        {
            {
                if (transConn != null) return transConn;
                if (!DbConnections.IsEmpty)
                {
                    IDbConnection conn = null;
                    bool b = false;
                    lock (DbConnections)
                    {
                        // TryDequeue can still fail if another thread emptied the queue after the
                        // IsEmpty check; that case falls through to the retry below.
                        b = DbConnections.TryDequeue(out conn);
                    }
                    if (b)
                    {
                        // The backend setting may have changed since this connection was queued,
                        // so a connection of the other provider is skipped and the method tries
                        // again; the skipped connection is not put back in the queue.
                        if ((usingSqlServer && conn is SqlConnection) || (!usingSqlServer && conn is SQLiteConnection))
                        {
                            // A queued connection that is no longer open is dropped in the same
                            // way, and the search continues with the next entry or a new
                            // connection.
                            if (!object.Equals(conn, null) && conn.State == ConnectionState.Open)
                            {
                                return conn;
                            }
                            else
                                return GetConnection();
                        }
                        else
                        {
                            return GetConnection();
                        }
                    }
                    else
                        return GetConnection();
                }
                else
                    return _GetConn();
            }
        }
        /// <summary>
        /// Creates a connection for the current backend through the helper classes; whether it
        /// comes back already open is decided by those helpers.
        /// </summary>
        private IDbConnection _GetConn()
        {
            if (!usingSqlServer)
                return GetSQLiteConnection();
            else
                return GetSQLServerConnection();
        }
        /// <summary>
        /// Drains the queue until Count is zero and drops the references without calling Close on
        /// them. Connections that are borrowed at that moment, or pinned in transConn, are not
        /// affected and are queued again when they are handed back.
        /// </summary>
        public void clearConnections()
        {
            while (DbConnections.Count > 0)
            {
                lock (DbConnections)
                {
                    IDbConnection conn;
                    DbConnections.TryDequeue(out conn);
                }
            }
        }
        /// <summary>
        /// Despite its name, this puts the connection back in the queue for reuse and does not
        /// close it. Null is ignored, and the page-transaction connection is never queued, so no
        /// other caller can borrow it while that transaction is open.
        /// </summary>
        public void CloseConnection(IDbConnection conn)
        {
            lock (DbConnections)
            {
                if (!object.Equals(conn, null) && conn != transConn)
                    DbConnections.Enqueue(conn);

            }
        }

        public IDataAdapter CreateDataAdapter(IDbCommand cmd)
        {
            if (!usingSqlServer)
                return new SQLiteDataAdapter(cmd as SQLiteCommand);
            else
                return new SqlDataAdapter(cmd as SqlCommand);

        }

        /// <summary>
        /// Logs only calls that took longer than 500 ms. For example, if beginTime is 10:00:00.000
        /// and now is 10:00:00.600, then now minus 500 ms is 10:00:00.100, which is later than
        /// beginTime, so 600 ms is logged. strSqls must enumerate strings, or the foreach cast
        /// throws.
        /// </summary>
        private void judgeExecuteTime(string methodName, DateTime beginTime, dynamic strSqls)
        {
            DateTime dt = DateTime.Now;
            dt = dt.AddMilliseconds(-500);
            if (dt.CompareTo(beginTime) > 0)
            {
                string s = "";
                foreach (string _s in (System.Collections.IEnumerable)strSqls)
                {
                    s += "\r\n" + _s;
                }
                // Adds one to the queue count for the connection this call holds outside the
                // queue.
                Log.WriteLog("连接数：" + (DbConnections.Count + 1).ToString());
                // The joined SQL text is appended only when it is 500 characters or fewer, which
                // keeps large batches out of the log.
                if (s.Length <= 500)
                    Log.WriteLog(methodName + ":用时" + (DateTime.Now - beginTime).TotalMilliseconds.ToString() + "毫秒" + s);
                else
                    Log.WriteLog(methodName + ":用时" + (DateTime.Now - beginTime).TotalMilliseconds.ToString() + "毫秒");
            }
        }
        /// <summary>
        /// Measures how long the caller waited to enter the data lock, using the same 500 ms
        /// threshold as judgeExecuteTime.
        /// </summary>
        private void judgelockTime(string methodName, DateTime beginTime)
        {
            DateTime dt = DateTime.Now;
            dt = dt.AddMilliseconds(-500);
            if (dt.CompareTo(beginTime) > 0)
            {
                Log.WriteLog(methodName + ":锁定用时" + (DateTime.Now - beginTime).TotalMilliseconds.ToString() + "毫秒");
            }
        }

        /// <summary>
        /// Runs one statement on a borrowed connection and returns false if either getting the
        /// connection or running the statement fails. In both cases the finally block hands the
        /// connection back.
        /// </summary>
        public bool ExecuteNonQuery(string strSql)
        {
            DateTime bt = DateTime.Now;
            lock (getLockedDataObject())
            {
                judgelockTime("ExecuteNonQuery", bt);
                IDbConnection conn = null;
                try
                {
                    conn = GetConnection();
                    IDbCommand cmd = conn.CreateCommand();
                    return ExecuteNonQuery(cmd, strSql);
                }
                catch (Exception e)
                {
                    Log.WriteLog("JavaScriptInterop execute(string strSql):strSql:" + strSql + "\r\n" + e.ToString());
                    return false;
                }
                finally
                {
                    CloseConnection(conn);
                }
            }
        }
        /// <summary>
        /// Acts on a command supplied by the caller, so it runs on that command's connection and
        /// transaction; it takes no lock and never hands the connection back. Parameters already on
        /// the command are left in place.
        /// </summary>
        public bool ExecuteNonQuery(IDbCommand cmd, string strSql)
        {
            try
            {
                ChangeSql(ref strSql);
                cmd.CommandText = strSql;
                DateTime bt = DateTime.Now;
                cmd.ExecuteNonQuery();
                judgeExecuteTime("ExecuteNonQuery", bt, new string[] { strSql });
                return true;
            }
            catch (Exception e)
            {
                Log.WriteLog("DataManager execute(IDbCommand cmd, string strSql):strSql:" + strSql + "\r\n" + e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Same flow as ExecuteNonQuery(string), but returns the affected row count, so callers can
        /// tell a failure (-1) apart from a statement that matched nothing (0).
        /// </summary>
        public int ExecuteNonQueryWithInfluenceNumber(string strSql)
        {
            lock (getLockedDataObject())
            {
                IDbConnection conn = null;
                try
                {
                    conn = GetConnection();
                    IDbCommand cmd = conn.CreateCommand();
                    return ExecuteNonQueryWithInfluenceNumber(cmd, strSql);
                }
                catch (Exception e)
                {
                    Log.WriteLog("JavaScriptInterop execute(string strSql):strSql:" + strSql + "\r\n" + e.ToString());
                    return -1;
                }
                finally
                {
                    CloseConnection(conn);
                }
            }
        }
        /// <summary>
        /// Returns the provider's affected-row count, or -1 when the statement throws.
        /// </summary>
        public int ExecuteNonQueryWithInfluenceNumber(IDbCommand cmd, string strSql)
        {
            int ret = 0;
            try
            {
                ChangeSql(ref strSql);
                cmd.CommandText = strSql;
                DateTime bt = DateTime.Now;
                ret = cmd.ExecuteNonQuery();
                judgeExecuteTime("ExecuteNonQuery", bt, new string[] { strSql });
                return ret;
            }
            catch (Exception e)
            {
                Log.WriteLog("DataManager execute(IDbCommand cmd, string strSql):strSql:" + strSql + "\r\n" + e.ToString());
                return -1;
            }
        }

        public bool ExecuteNonQuery(string strSql, dynamic args)
        {
            DateTime bt = DateTime.Now;
            lock (getLockedDataObject())
            {
                judgelockTime("ExecuteNonQuery", bt);
                IDbConnection conn = null;
                try
                {
                    ChangeSql(ref strSql);
                    conn = GetConnection();
                    IDbCommand cmd = conn.CreateCommand();
                    // With null, DBNull or an empty args array, the text runs as it is and any '?'
                    // in it is not bound.
                    if (!Equals(args, null) && !Equals(DBNull.Value, args) && args.Length > 0)
                    {
                        string[] ss = strSql.Split('?');
                        // A count mismatch returns false without running anything; the finally
                        // block still hands the connection back.
                        if (ss.Length - 1 != args.Length) return false;
                        for (int i = 0; i < ss.Length - 1; i++)
                        {
                            ss[i] += "@P" + i;
                            IDbDataParameter prm = cmd.CreateParameter();
                            prm.ParameterName = "@P" + i;
                            prm.Value = args[i];
                            cmd.Parameters.Add(prm);
                        }
                        cmd.CommandText = string.Join(" ", ss);
                    }
                    else
                    {
                        cmd.CommandText = strSql;
                    }
                    // The clock is restarted here, so the execution log measures only the
                    // statement and not the time spent waiting for the lock.
                    bt = DateTime.Now;
                    cmd.ExecuteNonQuery();
                    judgeExecuteTime("ExecuteNonQuery", bt, new string[] { strSql });
                    return true;
                }
                catch (Exception e)
                {
                    Log.WriteLog("DataManager ExecuteNonQuery(string strSql, dynamic args):" + e.ToString());
                    return false;
                }
                finally
                {
                    CloseConnection(conn);
                }
            }
        }
        //批量执行功能
        public bool executeBatch(dynamic strSqls)
        {
            // Runs every statement in strSqls on one connection inside one ADO.NET transaction,
            // committing only when the inner overload reports that all of them succeeded.
            DateTime bt = DateTime.Now;
            lock (getLockedDataObject())
            {
                judgelockTime("executeBatch", bt);
                bt = DateTime.Now;
                IDbConnection conn = null;
                IDbTransaction trans = null;
                try
                {
                    conn = GetConnection();
                    // If a page transaction from beginTrans is open, this connection is the pinned
                    // one, and the ADO.NET transaction is started on it.
                    trans = conn.BeginTransaction();
                    IDbCommand cmd = conn.CreateCommand();
                    cmd.Transaction = trans;
                    bool ret = executeBatch(cmd, strSqls);
                    if (ret) trans.Commit();
                    else trans.Rollback();
                    // strSqls is passed to the timing log, so its elements must be strings.
                    judgeExecuteTime("executeBatch", bt, strSqls);
                    return ret;
                }
                catch (Exception e)
                {
                    if (trans != null) trans.Rollback();
                    Log.WriteLog("DataManager executeBatch(dynamic strSqls):" + e.ToString());
                    return false;
                }
                finally
                {
                    CloseConnection(conn);
                }
            }
        }

        /// <summary>
        /// Stops at the first statement that throws and returns false. Statements that already ran
        /// stay in effect until the caller rolls back its transaction. Parameters are cleared first
        /// so that ones left on a reused command do not bind to these statements.
        /// </summary>
        public bool executeBatch(IDbCommand cmd, dynamic strSqls)
        {
            string sql = "";
            try
            {
                cmd.Parameters.Clear();
                foreach (string s in strSqls)
                {
                    sql = s;
                    ChangeSql(ref sql);
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception e)
            {
                Log.WriteLog("DataManager executeBatch(IDbCommand cmd, dynamic strSqls):" + e.ToString() + "\r\n" + sql);
                return false;
            }
        }

        /// <summary>
        /// Commits only when the summed affected-row count is above zero, so a batch whose
        /// statements touch no rows is rolled back and also returns 0. For example, three updates
        /// that affect 2, 0 and 1 rows return 3 and are committed.
        /// </summary>
        public int executeBatchWithInfluenceNumber(dynamic strSqls)
        {
            DateTime bt = DateTime.Now;
            int ret = 0;
            lock (getLockedDataObject())
            {
                judgelockTime("executeBatch", bt);
                bt = DateTime.Now;
                IDbConnection conn = null;
                IDbTransaction trans = null;
                try
                {
                    conn = GetConnection();
                    trans = conn.BeginTransaction();
                    IDbCommand cmd = conn.CreateCommand();
                    cmd.Transaction = trans;
                    ret = executeBatchWithInfluenceNumber(cmd, strSqls);
                    if (ret > 0) trans.Commit();
                    else trans.Rollback();
                    judgeExecuteTime("executeBatch", bt, strSqls);
                    return ret;
                }
                catch (Exception e)
                {
                    if (trans != null) trans.Rollback();
                    Log.WriteLog("DataManager executeBatch(dynamic strSqls):" + e.ToString());
                    return 0;
                }
                finally
                {
                    CloseConnection(conn);
                }
            }
        }

        /// <summary>
        /// Adds up ExecuteNonQuery results across the batch; a failure returns 0, which callers
        /// cannot tell apart from a batch that changed nothing.
        /// </summary>
        public int executeBatchWithInfluenceNumber(IDbCommand cmd, dynamic strSqls)
        {
            string sql = "";
            try
            {
                int ret = 0;
                cmd.Parameters.Clear();
                foreach (string s in strSqls)
                {
                    sql = s;
                    ChangeSql(ref sql);
                    cmd.CommandText = sql;
                    ret += cmd.ExecuteNonQuery();
                }
                return ret;
            }
            catch (Exception e)
            {
                Log.WriteLog("DataManager executeBatch(IDbCommand cmd, dynamic strSqls):" + e.ToString() + "\r\n" + sql);
                return 0;
            }
        }
        //带参数的查询
        public DataTable executeQueryReturnTable(string strSql, dynamic args = null)
        {
            // Borrows a connection under the data lock and passes the work to
            // executeQuery(IDbCommand, ...), returning its first result table or null when
            // anything fails.
            DateTime dtime = DateTime.Now;
            lock (getLockedDataObject())
            {
                judgelockTime("executeQueryReturnTable", dtime);
                IDbConnection conn = null;
                try
                {
                    conn = GetConnection();
                    IDbCommand cmd = conn.CreateCommand();
                    return executeQuery(cmd, strSql, args);
                }
                catch (Exception e)
                {
                    Log.WriteLog("DataManager executeQueryReturnTable(string strSql, dynamic args):strSql:" +strSql  + "\r\n" + e.ToString());
                    return null;
                }
                finally
                {
                    CloseConnection(conn);
                }
            }
        }
        //查询结果转成 JSON 数组(页面和接口用)
        public string executeQuery(string strSql, dynamic args)
        {
            // Goes through executeQueryReturnTable, so it takes the data lock and hands the table,
            // or null on failure, to the JSON helper.
            return SqlLiteHelper.DateTableToJson(executeQueryReturnTable(strSql, args));
        }
        /// <summary>
        /// Clears earlier parameters, binds '?' markers exactly as ExecuteNonQuery(string, dynamic)
        /// does, and fills a DataSet through the provider's adapter. Returns null on a count
        /// mismatch or on any exception.
        /// </summary>
        public DataTable executeQuery(IDbCommand cmd, string strSql, dynamic args = null)
        {
            try
            {
                ChangeSql(ref strSql);
                cmd.Parameters.Clear();
                if (!Equals(args, null) && !Equals(DBNull.Value, args) && args.Length > 0)
                {
                    string[] ss = strSql.Split('?');
                    if (ss.Length - 1 != args.Length) return null;
                    for (int i = 0; i < ss.Length - 1; i++)
                    {
                        ss[i] += "@P" + i;
                        IDbDataParameter prm = cmd.CreateParameter();
                        prm.ParameterName = "@P" + i;
                        prm.Value = args[i];
                        cmd.Parameters.Add(prm);
                    }
                    cmd.CommandText = string.Join(" ", ss);
                }
                else
                {
                    cmd.CommandText = strSql;
                }
                DataSet ds = new DataSet();
                DateTime dt = DateTime.Now;
                IDataAdapter da = CreateDataAdapter(cmd);
                da.Fill(ds);
                judgeExecuteTime("executeQuery", dt, new string[] { strSql });
                // Only the first result table is returned; a statement that yields no result set
                // leaves Tables empty, so this index throws and the method returns null.
                return ds.Tables[0];
            }
            catch (Exception e)
            {
                Log.WriteLog("DataManager executeQuery(IDbCommand cmd, string strSql, dynamic args):" + e.ToString() + "\r\n" + strSql);
                return null;
            }
        }

        /// <summary>
        /// Returns null both on failure and when the query yields no row; a database NULL value
        /// comes back as DBNull.Value.
        /// </summary>
        public object executeScalar(string strSql)
        {
            object ret = null;
            DateTime dtime = DateTime.Now;
            lock (getLockedDataObject())
            {
                judgelockTime("executeScalar", dtime);
                IDbConnection conn = null;
                try
                {
                    ChangeSql(ref strSql);
                    conn = GetConnection();
                    IDbCommand cmd = conn.CreateCommand();
                    return executeScalar(cmd, strSql);
                }
                catch (Exception e)
                {
                    Log.WriteLog("DataManager executeScalar(string strSql):strSql:" + strSql + "\r\n" + e.ToString());
                }
                finally
                {
                    CloseConnection(conn);
                }
            }
            return ret;
        }
        /// <summary>
        /// Runs on the caller's command without taking the lock. The lock-time check here starts
        /// from the current instant, so it measures almost nothing.
        /// </summary>
        public object executeScalar(IDbCommand cmd, string strSql)
        {
            object ret = null;
            DateTime dtime = DateTime.Now;
            judgelockTime("executeScalar", dtime);
            try
            {

                ChangeSql(ref strSql);
                cmd.CommandText = strSql;
                DateTime beginTime = DateTime.Now;

                ret = cmd.ExecuteScalar();
                judgeExecuteTime("executeScalar", beginTime, new string[] { strSql });
            }
            catch (Exception e)
            {
                Log.WriteLog("DataManager executeScalar(IDbCommand cmd,string strSql):strSql:" + strSql + "\r\n" + e.ToString());
            }
            return ret;
        }

        //把json格式的字符串转换成数据库表的记录
        public void insertTable(IDbCommand cmd, string tableName, dynamic JsonData)
        {
            // JsonData is indexed as an array of JSON object strings, and each element becomes one
            // INSERT on the same command. The first failure throws out of the loop, and rows
            // inserted before it are left to the caller's transaction.
            for (int i = 0; i < JsonData.Length; i++)
                insertSingleRecord(cmd, tableName, JsonData[i]);
        }
        public void insertSingleRecord(IDbCommand cmd, string tableName, string JsonData)
        {
            JavaScriptSerializer jss = new JavaScriptSerializer();

            cmd.Parameters.Clear();
            Dictionary<string, dynamic> d = jss.Deserialize<Dictionary<string, dynamic>>(JsonData);
            string strPre = "INSERT INTO " + tableName + "(";
            string strPost = "VALUES(";
            foreach (string key in d.Keys)
            {
                // Null values are left out of the column list, so those columns get whatever value
                // the database assigns by default.
                if (Equals(null, d[key])) continue;
                strPre += key + ",";
                strPost += "@" + key + ",";
                IDbDataParameter prm = cmd.CreateParameter();
                prm.ParameterName = "@" + key;
                prm.Value = d[key];
                cmd.Parameters.Add(prm);
            }
            // Removes the trailing comma that the loop leaves after the last column and after the
            // last parameter.
            strPre = strPre.Substring(0, strPre.Length - 1);
            strPost = strPost.Substring(0, strPost.Length - 1);
            cmd.CommandText = strPre + ") " + strPost + ")";
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Log.WriteLog("DataManager insertSingleRecord():\r\nsql:" + strPre + ") " + strPost + ")\r\n" + e.ToString());
                // Rethrown after logging so that the enclosing method can roll back its
                // transaction.
                throw e;
            }
        }

        /// <summary>
        /// Inserts an array of JSON records into one table without its own transaction, so rows
        /// inserted before a failure stay unless a page transaction from beginTrans is open. Null
        /// input returns false before the lock is taken.
        /// </summary>
        public bool insert(string tableName, dynamic JsonData)
        {
            if (Equals(null,JsonData)) return false;
            DateTime bt = DateTime.Now;
            lock (getLockedDataObject())
            {
                judgelockTime("insert", bt);
                bt = DateTime.Now;
                IDbConnection conn = null;
                try
                {
                    conn = GetConnection();
                    IDbCommand cmd = conn.CreateCommand();
                    insertTable(cmd, tableName, JsonData);
                    // JsonData is also handed to the timing log, which needs its elements to be
                    // strings.
                    judgeExecuteTime("insert", bt, JsonData);
                    return true;
                }
                catch (Exception e)
                {
                    Log.WriteLog("DataManager insert(string tableName, dynamic JsonData):tableName:" + tableName + "\r\n" + e.ToString());
                    return false;
                }
                finally
                {
                    CloseConnection(conn);
                }
            }
        }
        /// <summary>
        /// Forwards to the two-table insert, so both tables are written in one transaction.
        /// </summary>
        public bool insertBatch(string tableName1, dynamic JsonData1, string tableName2, dynamic JsonData2)
        {
            return insert(tableName1, JsonData1, tableName2, JsonData2);
        }
        /// <summary>
        /// Each element must be a Dictionary holding "TableName" and "Entities", where Entities is
        /// an array of JSON record strings. Every table is written in one transaction, and any
        /// failure rolls all of them back.
        /// </summary>
        public bool insertEntities(dynamic jsonDatas)
        {
            // An empty array returns true at once without locking or opening a connection.
            if (jsonDatas.Length <= 0) return true;
            DateTime bt = DateTime.Now;
            lock (getLockedDataObject())
            {
                judgelockTime("insert", bt);
                bt = DateTime.Now;
                IDbConnection conn = null;
                IDbTransaction trans = null;
                try
                {
                    conn = GetConnection();
                    trans = conn.BeginTransaction();
                    IDbCommand cmd = conn.CreateCommand();
                    cmd.Transaction = trans;
                    for (int i = 0; i < jsonDatas.Length; i++)
                    {
                        // An element that is not such a dictionary gives null here, so the next
                        // line throws and the whole batch rolls back.
                        Dictionary<string, dynamic> d = jsonDatas[i] as Dictionary<string, dynamic>;
                        string tableName = d["TableName"].ToString();
                        dynamic Entities = d["Entities"];
                        insertTable(cmd, tableName, Entities);
                    }
                    trans.Commit();
                    judgeExecuteTime("insertEntities", bt, new string[0]);
                    return true;
                }
                catch (Exception e)
                {
                    if (trans != null) trans.Rollback();
                    Log.WriteLog("DataManager insertEntities(dynamic JsonData):JsonData:" + jsonDatas + "\r\n" + e.ToString());
                    return false;
                }
                finally
                {
                    CloseConnection(conn);
                }
            }
        }
        /// <summary>
        /// Writes both record sets in one transaction, so either both tables receive their rows or
        /// neither does.
        /// </summary>
        public bool insert(string tableName1, dynamic JsonData1, string tableName2, dynamic JsonData2)
        {
            DateTime bt = DateTime.Now;
            lock (getLockedDataObject())
            {
                judgelockTime("insert", bt);
                bt = DateTime.Now;
                IDbConnection conn = null;
                IDbTransaction trans = null;
                try
                {
                    conn = GetConnection();
                    trans = conn.BeginTransaction();
                    IDbCommand cmd = conn.CreateCommand();
                    cmd.Transaction = trans;
                    // The inner overload catches insert errors and reports false, so the rollback
                    // is done here and not in the catch block.
                    if (!insert(cmd, tableName1, JsonData1, tableName2, JsonData2)){trans.Rollback();return false;}
                    trans.Commit();
                    judgeExecuteTime("insertSingleRecord", bt, new string[0]);
                    return true;
                }
                catch (Exception e)
                {
                    if (trans != null) trans.Rollback();
                    Log.WriteLog("DataManager insert(string tableName1, dynamic JsonData1, string tableName2, dynamic JsonData2):tableName1:" + tableName1 + " JsonData1:" + JsonData1 + " tableName2:" + tableName2 + " JsonData2:" + JsonData2 + "\r\n" + e.ToString());
                    return false;
                }
                finally
                {
                    CloseConnection(conn);
                }
            }
        }
        /// <summary>
        /// Turns an exception from either insertTable call into false; rows already written stay
        /// until the caller rolls back.
        /// </summary>
        public bool insert(IDbCommand cmd, string tableName1, dynamic JsonData1, string tableName2, dynamic JsonData2)
        {
            try
            {
                insertTable(cmd, tableName1, JsonData1);
                insertTable(cmd, tableName2, JsonData2);
                return true;
            }
            catch (Exception e)
            {
                Log.WriteLog("DataManager insert(IDbCommand cmd, string tableName1, dynamic JsonData1, string tableName2, dynamic JsonData2):tableName1:" + tableName1 + " tableName2:" + tableName2 + "\r\n" + e.ToString());
                return false;
            }
        }

        //更新数据
        public int update(IDbCommand cmd, string tableName, string JsonData, string where)
        {
            // Builds a parameterized UPDATE from the JSON keys and appends the where text exactly
            // as given. For example, {"Name":"b","Qty":2} with "Id=5" becomes "UPDATE T SET
            // Name=@Name,Qty=@Qty WHERE Id=5". Parameters are added without clearing the command
            // first.
            string Sql = "";
            try
            {
                JavaScriptSerializer jss = new JavaScriptSerializer();

                Dictionary<string, dynamic> d = jss.Deserialize<Dictionary<string, dynamic>>(JsonData);
                Sql = "UPDATE " + tableName + " SET ";
                foreach (string key in d.Keys)
                {
                    // Null values are skipped, so this method cannot set a column to NULL.
                    if (Equals(null, d[key])) continue;
                    Sql += key + "=@" + key + ",";
                    IDbDataParameter prm = cmd.CreateParameter();
                    prm.ParameterName = "@" + key;
                    prm.Value = d[key];
                    cmd.Parameters.Add(prm);
                }
                Sql = Sql.Substring(0, Sql.Length - 1);
                Sql += " WHERE " + where;
                cmd.CommandText = Sql;
                DateTime beginTime = DateTime.Now;
                // Returns the affected row count; a failure returns 0, which is the same value as
                // an update that matched nothing.
                int ret = cmd.ExecuteNonQuery();
                judgeExecuteTime("update", beginTime, new string[] { JsonData });
                return ret;
            }
            catch (Exception e)
            {
                Log.WriteLog("DataManager update():tableName:" + tableName + "\r\nsql:" + Sql + "\r\n" + e.ToString());
                return 0;
            }
        }
        /// <summary>
        /// Borrows a connection under the data lock and passes the work to the command overload.
        /// </summary>
        public int update(string tableName, string JsonData, string where)
        {
            DateTime bt = DateTime.Now;
            lock (getLockedDataObject())
            {
                judgelockTime("update", bt);
                IDbConnection conn = null;
                try
                {
                    conn = GetConnection();
                    IDbCommand cmd = conn.CreateCommand();
                    return update(cmd, tableName, JsonData, where);
                }
                catch (Exception e)
                {
                    Log.WriteLog("DataManager update():tableName:" + tableName + "\r\ndata:" + JsonData + "\r\n" + e.ToString());
                    return 0;
                }
                finally
                {
                    CloseConnection(conn);
                }
            }
        }
        //删除记录
        public int delete(string tableName, string where)
        {
            // Deletes the rows matched by the raw where text and returns the deleted count, or 0
            // on failure. The statement does not go through ChangeSql.
            DateTime bt = DateTime.Now;
            lock (getLockedDataObject())
            {
                judgelockTime("update", bt);
                IDbConnection conn = null;
                try
                {
                    conn = GetConnection();
                    IDbCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "DELETE FROM " + tableName + " WHERE " + where;
                    DateTime beginTime = DateTime.Now;
                    int ret = cmd.ExecuteNonQuery();
                    judgeExecuteTime("delete", beginTime, new string[] { tableName + "where" });
                    return ret;
                }
                catch (Exception e)
                {
                    Log.WriteLog("DataManager delete():tableName:" + tableName + " where:" + where + "\r\n" + e.ToString());
                    return 0;
                }
                finally
                {
                    CloseConnection(conn);
                }
            }
        }
        //返回数据集
        public DataSet GetDataSet(string strSql)
        {
            // Returns every result table of the statement, unlike executeQuery, which keeps only
            // the first. It runs without taking the data lock and returns null when no connection
            // is available or the query fails.
            IDbConnection conn = null;
            try
            {
                conn = GetConnection();
                if (Equals(null, conn))
                    return null;
                IDbCommand cmd = conn.CreateCommand();
                ChangeSql(ref strSql);
                cmd.CommandText = strSql;
                DataSet ds = new DataSet();
                DateTime bt = DateTime.Now;
                IDataAdapter da = CreateDataAdapter(cmd);
                da.Fill(ds);
                return ds;
            }
            catch (Exception e)
            {
                Log.WriteLog("DataManager GetDataSet():" + e.ToString() + "\r\n" + strSql);
                return null;
            }
        }
        //用于事务处理
        public IDbTransaction BeginTrans(IDbConnection conn)
        {
            // Starts an ADO.NET transaction on a connection the caller owns; the caller must set
            // it on each command's Transaction property.
            return conn.BeginTransaction();
        }
        /// <summary>
        /// Null is tolerated, so a caller can call this without checking whether BeginTrans
        /// succeeded.
        /// </summary>
        public void CommitTrans(IDbTransaction trans)
        {
            if (!Equals(null, trans))
                trans.Commit();
        }
        public void RollbackTrans(IDbTransaction trans)
        {
            if (!Equals(null, trans))
                trans.Rollback();
        }
        /// <summary>
        /// Starts a page-level transaction by running BEGIN TRANSACTION as a SQL statement, then
        /// pins the connection so that GetConnection returns it to every caller until commitTrans
        /// or rollBackTrans. If the statement fails, the connection goes back to the queue and
        /// nothing is pinned. If a connection is already pinned, the statement runs again on that
        /// same connection.
        /// </summary>
        public void beginTrans()
        {
            lock (getLockedDataObject())
            {
                IDbConnection conn = GetConnection();
                if (ExecuteNonQuery(conn.CreateCommand(), "BEGIN TRANSACTION")) transConn = conn;
                else CloseConnection(conn);
            }
        }
        public void commitTrans() { endTrans("COMMIT"); }
        public void rollBackTrans() { endTrans("ROLLBACK"); }
        /// <summary>
        /// Runs COMMIT or ROLLBACK on the pinned connection; when nothing is pinned, it does
        /// nothing.
        /// </summary>
        private void endTrans(string strSql)
        {
            lock (getLockedDataObject())
            {
                IDbConnection conn = transConn;
                if (conn == null) return;
                // transConn is cleared before CloseConnection runs, because CloseConnection
                // refuses to queue the pinned connection and would otherwise never return it for
                // reuse.
                transConn = null;
                ExecuteNonQuery(conn.CreateCommand(), strSql);
                CloseConnection(conn);
            }
        }
        /// <summary>
        /// Maps the first matching row to T through EntityTool; when no row matches or the query
        /// fails, it returns default(T).
        /// </summary>
        public T GetEntity<T>(string tableName, string where) where T : new()
        {
            DataTable dt = executeQueryReturnTable("SELECT * FROM " + tableName + " WHERE " + where);
            return !Equals(null, dt) && dt.Rows.Count > 0 ? EntityTool.ToEntity<T>(dt.Rows[0]) : default(T);
        }
        public string DateTableToJson(DataTable dt)
        {
            return SqlLiteHelper.DateTableToJson(dt);
        }
        /// <summary>
        /// Lists SQL Server databases through a connection opened only for this call, outside the
        /// queue and the data lock, and closes that connection in the finally block.
        /// </summary>
        public static List<string> GetAllDB(string strConn)
        {
            List<string> list = new List<string>();
            IDbConnection conn = null;
            try
            {
                conn = new SqlConnection(strConn);
                if (Equals(null, conn))
                    return null;
                conn.Open();
                IDbCommand cmd = conn.CreateCommand();
                // On SQL Server, databases with dbid 1 to 4 are the system databases master,
                // tempdb, model and msdb, so only user databases are listed.
                cmd.CommandText = "SELECT name FROM MASTER.DBO.SYSDATABASES WHERE dbid > 4 ORDER BY NAME";
                DataSet ds = new DataSet();
                DateTime bt = DateTime.Now;
                IDataAdapter da = new SqlDataAdapter(cmd as SqlCommand);
                da.Fill(ds);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    list.Add(dr["name"].ToString());
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("DataManager GetAllDB():" + e.ToString());
                // On error, the names gathered so far are returned, which may be an empty list.
                return list;
            }
            finally
            {
                if (!Equals(null, conn))
                    conn.Close();
            }
            return list;
        }
        SQLiteConnection GetSQLiteConnection()
        {
            return SqlLiteHelper.GetConnection();
        }
        SqlConnection GetSQLServerConnection()
        {
            return MSSqlHelper.GetConnection();
        }
    }
}
