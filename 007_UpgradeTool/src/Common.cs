/*
 * Reads settings from an XML app config and runs SQL against either a local SQLite file or SQL
 * Server. getLocalSettings is the one source of configuration. DefaultUrl, usingSqlServer and
 * GetSQLServerConnection all read through it, and because it reloads the file on every call, a
 * changed setting takes effect on the next call. GetConnection picks the engine through
 * usingSqlServer, and ExecuteNonQuery and executeQuery first pass the SQL through ChangeSql so the
 * same text can run on both engines. Query helpers log errors and return false or null instead of
 * throwing. The Base64 helpers go through GB18030 bytes.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;
using System.Data.SQLite;
using System.Xml;

namespace UpgradeTool
{
    /// <summary>
    /// 通用方法类
    /// </summary>
    public class Common
    {
        //默认路径
        private static string v2Url = "B61EBD5F695B4BF7E9DF4596178449A3" +
                                        "A4B6252ED1CF1D7C94987E7702A656E9" +
                                        "5F2967252B5D24C987F6C3F4D2221C16" +
                                        "8D3BED9BA7E7DFBCF83BCA61F57C2554" +
                                        "FC52C2FB7C86BB98562FCBA7E90D2212" +
                                        "C9EF4B38F1CCAB59EEF32711AB9272FF" +
                                        "D0FDADC5750B00097D015415622A41B8" +
                                        "1C97EAA59AF4DF9250392CDE9801DA6E";
        /// <summary>
        /// These four constants are only ever compared verbatim with the configured defaulturl
        /// value in DefaultUrl; nothing here decodes them.
        /// </summary>
        private static string v3Url = "41BC78868CDCB2DF634C420131CA32FD" +
                                        "FDEC9386FDE63C91090DC04962934C8A" +
                                        "F0382E31704AB6C98F4731459332597A" +
                                        "1012752CA2708CF5D729BD8A695D4912" +
                                        "3987045F046CC136D9278C3A086B589E" +
                                        "47F3176AFA33CEBE64A88E1B4FE80643" +
                                        "FC5EEC28BDE1DBE0F724BDF0A6BCB215" +
                                        "E2147879A97FD7E08D0E748E147B60C1";
        private static string testv2Url = "1CA6D8120291761DA5F7D83AE9EB2307" +
                                          "B8545D73D75B40CB53B40B2719F48271" +
                                          "04130C6CA6E041DF6A97E8902F0F5616" +
                                          "8CADCFA26AD681FECDA471F40774A98D" +
                                          "1DEAC585858641CFF5C85D6311462E9E" +
                                          "9B75AE634E0DDA193013AB82323149A0" +
                                          "CFEE45D6E0E269F4D4733BF99E22DE3A" +
                                          "839AD1A5D8E990E47C234E0E40C5FEB4";
        private static string demov2Url = "2EA1C71575D484B022BB55F98D5CC059" +
                                          "AB62076009311F4FF710A5C97076BAAC" +
                                          "CF2D4999590BD4045C883CC9BA84F24C" +
                                          "F1FCF9B3D29B58CD344829DAD2DAF0A1" +
                                          "1C172AACE9F70D46CBC996C4FA4E77A3" +
                                          "8EF9D3549E0B306CA42E2927DECC99CB" +
                                          "64B01591BCA3E601C5FB9EDFB93D0F64" +
                                          "E3454330CC4EF22827927B647B7BF6B7";
        /// <summary>
        /// 默认Url
        /// </summary>
        public static string DefaultUrl
        {
            // The config file is read on every access, so nothing is cached between calls.
            get
            {
                // The value has already had trailing '/' characters removed by getLocalSettings,
                // so a match against the constants below must be exact after that trimming and the
                // whitespace Trim.
                string url = getLocalSettings("defaulturl", "").Trim();
                // A missing key, a missing config file or a blank value all fall back to the fixed
                // v2 host.
                if (String.IsNullOrEmpty(url))
                    return "https://v2.cloudpos.example";
                else if (object.Equals(url, v2Url))
                    return "https://v2.cloudpos.example";
                else if (object.Equals(url, v3Url))
                    return "https://v3.cloudpos.example";
                else if (object.Equals(url, testv2Url))
                    return "http://testv2.cloudpos.example";
                else if (object.Equals(url, demov2Url))
                    return "http://demov2.cloudpos.example";
                // Any value that matches none of the known constants is used as the URL itself.
                return url;
            }
        }
        /// <summary>
        /// 读取本地参数
        /// </summary>
        /// <returns>返回string</returns>
        public static string getLocalSettings(string name, string defaultValue)
        {
            // The caller's default is returned unchanged when the file or the key is absent.
            string data = defaultValue;
            // This relative path is resolved against the process's current directory, not against
            // Application.StartupPath, which is what GetSQLiteConnection uses.
            if (File.Exists("AlsaTec.exe.config"))//存在该文件
            {
                XmlDocument doc = new XmlDocument();
                doc.Load("AlsaTec.exe.config");
                XmlElement root = doc.DocumentElement;
                // Looks up the add element under appSettings whose key attribute equals name, e.g.
                // name "dbconnection" matches add key='dbconnection'.
                XmlNode node1 = root.SelectSingleNode("appSettings/add[@key='" + name + "']");
                if (!object.Equals(node1, null))
                {
                    // Only the value attribute is read; an empty value is returned as empty rather
                    // than replaced by the default.
                    data = node1.Attributes["value"].Value;
                    if (!string.IsNullOrEmpty(data)) {
                        data = data.TrimEnd(new char[] { '/' });
                    }
                }
            }
            // The result is either the default or the trimmed configured value.
            return data;
        }
        /// <summary>
        /// 得到本地的数据库连接
        /// </summary>
        /// <returns>返回SQLite连接</returns>
        public static SQLiteConnection GetSQLiteConnection()
        {
            // The database file is expected next to the executable, independent of the current
            // directory.
            string dbPath = Application.StartupPath + "\\" + "CanYin.db"; ;
            // A null return tells callers that no local database exists; callers such as
            // GetDataSet check for it.
            if (!File.Exists(dbPath))//不存在就返回了
                return null;
            SQLiteConnection conn = new SQLiteConnection();
            var options = new SQLiteConnectionStringBuilder();
            options.DataSource = dbPath;
            // Write-ahead logging journal mode is requested through the connection string builder.
            options.JournalMode = SQLiteJournalModeEnum.Wal;
            conn.ConnectionString = options.ToString();
            // The connection is returned already open, and the caller owns it and must close it.
            conn.Open();
            return conn;
        }
        /// <summary>
        /// 得到SQLServer的数据库连接
        /// </summary>
        /// <returns>返回SQLServer连接</returns>
        public static SqlConnection GetSQLServerConnection()
        {

            // With no dbconnection key the connection string is empty, and the open below then
            // fails with an exception to the caller.
            string sqlServerConnStr = getLocalSettings("dbconnection", "");

            SqlConnection conn = new SqlConnection(sqlServerConnStr);
            // Unlike the SQLite path, this method throws on failure instead of returning null.
            conn.Open();
            return conn;
        }
        /// <summary>
        /// 得到数据库连接
        /// </summary>
        /// <returns>返回数据库连接</returns>
        public static IDbConnection GetConnection()
        {
            // The engine choice is re-read from config on every call.
            if (!usingSqlServer)
                return GetSQLiteConnection();
            else
                return GetSQLServerConnection();
        }
        /// <summary>
        /// 判断是否是SQLServer
        ///  当前使用的数据库类型(默认SQLite，0=SQLite;1=SQLServer)
        /// </summary>
        public static bool usingSqlServer
        {
            get
            {
                // Only the exact string "1" selects SQL Server; "0", an absent key or any other
                // value means SQLite.
                if (getLocalSettings("deviceactor", "0").Equals("1"))//当前使用的数据库类型(默认SQLite，0=SQLite;1=SQLServer)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// 更改sql语句
        /// </summary>
        /// <param name="strSql"></param>
        public static void ChangeSql(ref string strSql)
        {
            // SQLite-style text is rewritten for SQL Server, and SQL Server hints are removed for
            // SQLite; the string is changed in place through ref.
            if (usingSqlServer)
            {
                // Upper- and lower-case spellings are handled separately because Replace is
                // case-sensitive; mixed case such as "IfNull" is left alone.
                if (strSql.IndexOf("IFNULL") > -1)
                    strSql = strSql.Replace("IFNULL", "ISNULL");//换成SQLserver的ISNULL
                if (strSql.IndexOf("ifnull") > -1)
                    strSql = strSql.Replace("ifnull", "ISNULL");//换成SQLserver的ISNULL
                // SQLite accepts count() with no argument, while SQL Server needs count(*), e.g.
                // "select count() from t" becomes "select Count(*) from t".
                if (strSql.IndexOf("Count()") > -1 || strSql.IndexOf("count()") > -1)
                {
                    strSql = strSql.Replace("Count()", "Count(*)");
                    strSql = strSql.Replace("count()", "Count(*)");
                }
                // Plain substring replacement, so any identifier containing these letters is
                // rewritten as well.
                if (strSql.IndexOf("substr") > -1 || strSql.IndexOf("SUBSTR") > -1)
                {
                    strSql = strSql.Replace("substr", "SUBSTRING");
                    strSql = strSql.Replace("SUBSTR", "SUBSTRING");
                }
                // Like the substr case, this matches any occurrence of the letters, e.g. a column
                // named "length" becomes "LEN".
                if (strSql.IndexOf("length") > -1 || strSql.IndexOf("LENGTH") > -1)
                {
                    strSql = strSql.Replace("length", "LEN");
                    strSql = strSql.Replace("LENGTH", "LEN");
                }
            }
            else
            {
                // SQLite has no table hints, so the lock hint is replaced with a space to keep the
                // neighbouring tokens apart.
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
        /// 执行数据库Sql语句(更新/删除/添加)
        /// </summary>
        /// <param name="cmd">要执行的命令</param>
        /// <param name="strSql">要执行的sql语句</param>
        /// <returns>返回成功/失败</returns>
        public static bool ExecuteNonQuery(IDbCommand cmd, string strSql)
        {
            try
            {
                // The command must already carry an open connection of the active engine; this
                // method only sets the text and runs it.
                ChangeSql(ref strSql);
                cmd.CommandText = strSql;
                DateTime date1 = DateTime.Now;
                // The affected-row count is not checked, so a statement that touches zero rows
                // still returns true.
                int results = cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                // Any failure, including a syntax error after rewriting, is logged with the final
                // SQL text and turned into false.
                Log.WriteLog("Common execute(IDbCommand cmd, string strSql):strSql:" + strSql + "\r\n" + e.ToString());
                return false;
            }
        }
        /// <summary>
        /// 执行数据库Sql语句(查询)
        /// </summary>
        /// <param name="strSql">要执行的sql语句</param>
        /// <param name="args">参数</param>
        /// <returns>返回一个table</returns>
        public static DataTable executeQueryReturnTable(string strSql, dynamic args)
        {
            IDbConnection conn = null;
            try
            {
                // This may be null when SQLite is selected and the database file is missing;
                // CreateCommand then throws, and the catch below logs it and returns null.
                conn = GetConnection();
                IDbCommand queryDataSetCmd = conn.CreateCommand();
                return Common.executeQuery(queryDataSetCmd, strSql, args);
            }
            catch (Exception e)
            {
                // The log text carries the original SQL, because the rewriting happens inside
                // executeQuery on its own copy.
                Log.WriteLog("DataManager executeQueryReturnTable(string strSql, dynamic args):strSql:" + strSql + "\r\n" + e.ToString());
                return null;
            }
            finally
            {
                // The connection is closed on every path, including the early returns inside
                // executeQuery.
                if (!object.Equals(conn, null))
                    conn.Close();
            }
        }
        /// <summary>
        /// 执行数据库Sql语句(查询)
        /// </summary>
        /// <param name="strSql">要执行的sql语句</param>
        /// <param name="args">参数</param>
        /// <returns>返回一个table</returns>
        public static DataTable executeQuery(IDbCommand cmd, string strSql, dynamic args)
        {
            try
            {
                ChangeSql(ref strSql);
                // Parameters from any earlier use of the same command are removed so @P names do
                // not collide.
                cmd.Parameters.Clear();
                if (!object.Equals(args, null))
                {
                    // Each '?' marks a positional parameter, e.g. "select * from t where a=? and
                    // b=?" splits into 3 pieces for 2 args.
                    string[] terms = strSql.Split(new char[] { '?' });
                    // A count mismatch returns null without logging; a '?' inside a string literal
                    // also counts as a placeholder.
                    if (terms.Length != (args.Length + 1))
                        return null;
                    for (int i = 0; i < args.Length; i++)
                    {
                        // The i-th piece gets "@Pi" appended, so with args [5, 7] the example
                        // becomes "select * from t where a=@P0  and b=@P1 " after the join.
                        terms[i] += "@P" + i;
                        IDbDataParameter ip = cmd.CreateParameter();
                        ip.ParameterName = "@P" + i;
                        ip.Value = args[i];//参数一定要是这样的格式
                        cmd.Parameters.Add(ip);
                    }
                    // Pieces are joined with a space, which leaves extra spaces where each '?'
                    // stood.
                    cmd.CommandText = String.Join(" ", terms);
                }
                else
                {
                    cmd.CommandText = strSql;
                }
                DataSet data = new DataSet();
                DateTime date1 = DateTime.Now;
                // The adapter kind follows the configured engine, so cmd must come from a
                // connection of that same engine.
                IDataAdapter adapter = CreateDataAdapter(cmd);
                adapter.Fill(data);
                // Only the first result set is returned; extra tables produced by a
                // multi-statement query are dropped.
                return data.Tables[0];
            }
            catch (Exception e)
            {
                Log.WriteLog("Common executeQuery(IDbCommand cmd, string strSql, dynamic args):" + e.ToString() + "\r\n" + strSql);
                // Errors are logged with the rewritten SQL and reported as null, the same result
                // as a count mismatch.
                return null;
            }
        }
        /// <summary>
        /// 根据不同的数据库类型生成不同的DataAdapter
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public static IDataAdapter CreateDataAdapter(IDbCommand cmd)
        {
            // The as-cast yields null if the command's type does not match the configured engine.
            if (!usingSqlServer)
                return new SQLiteDataAdapter(cmd as SQLiteCommand);
            // SQL Server is used whenever usingSqlServer is true, regardless of the command's real
            // type.
            return new SqlDataAdapter(cmd as SqlCommand);
        }
        /// <summary>
        /// 执行Sql语句
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public static DataSet GetDataSet(string strSql)
        {
            IDbConnection conn = null;
            try
            {
                conn = GetConnection();
                // A null connection means the SQLite database file is missing, and the method
                // reports that as null.
                if(object.Equals(null,conn))
                    return null;
                IDbCommand queryDataSetCmd = conn.CreateCommand();
                // Unlike executeQuery, the SQL is not passed through ChangeSql, so it must already
                // suit the active engine.
                queryDataSetCmd.CommandText = strSql;
                DataSet result = new DataSet();
                DateTime date1 = DateTime.Now;
                IDataAdapter adapter = CreateDataAdapter(queryDataSetCmd);
                // All result sets of the statement are kept, one DataTable each, in the returned
                // DataSet.
                adapter.Fill(result);
                return result;
            }
            catch (Exception e)
            {
                Log.WriteLog("Common GetDataSet():" + e.ToString() + "\r\n" + strSql);
                // Failures are logged with the SQL text and reported as null, the same result as a
                // missing database.
                return null;
            }

        }
        /// <summary>
        /// Converts the text to GB18030 bytes and Base64-encodes them, e.g. "A" gives byte 0x41 and
        /// then "QQ==".
        /// </summary>
        public static string encodeBase64(string code)
        {
            string encode = "";
            // Encoding happens outside the try, so only the Base64 step falls back to the original
            // text.
            byte[] bytes = Encoding.GetEncoding("GB18030").GetBytes(code);
            try
            {
                encode = Convert.ToBase64String(bytes);
            }
            catch
            {
                // On failure the input is returned unchanged, so callers cannot tell encoded
                // output from a fallback.
                encode = code;
            }
            return encode;
        }
        public static string decodeBase64(string code)
        {
            // Null, empty or whitespace input yields an empty string rather than an exception.
            if (String.IsNullOrWhiteSpace(code))
                return "";
            string decode = "";
            // This runs outside the try, so malformed Base64 throws a FormatException to the
            // caller instead of using the fallback below.
            byte[] bytes = Convert.FromBase64String(code);
            try
            {
                // The bytes are read as GB18030, matching encodeBase64, so "QQ==" returns "A".
                decode = Encoding.GetEncoding("GB18030").GetString(bytes);
            }
            catch
            {
                decode = code;
            }
            return decode;
        }
    }
}
