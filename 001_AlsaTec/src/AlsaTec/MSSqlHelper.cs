/*
 * Opens SQL Server connections. GetConnection returns one already open from the "dbconnection"
 * setting, leaving closing to the caller, and testConnection reports whether a connection string
 * opens.
 */
using System;
using System.Data.SqlClient;
namespace AlsaTec
{
    public class MSSqlHelper
    {
        public static SqlConnection GetConnection() {
            string connection = Settings.GetLocalSetting<string>("dbconnection","");
            var conn = new SqlConnection(connection);
            conn.Open();
            return conn;
        }
        public static bool testConnection(string strConn)
        {
            bool flag = false;
            SqlConnection conn = null;
            // Any exception while creating or opening the connection yields false, and finally
            // closes whatever was created.
            try {
                conn = new SqlConnection(strConn);
                conn.Open();
                flag = true;
            }
            catch(Exception) {

            }
            finally{
                if (conn != null) conn.Close();
            }
            return flag;
        }
    }
}
