/*
 * Runs a non-query on a command the caller supplies. Each ? becomes a named parameter @P0, @P1 and
 * so on, bound to args by position, e.g. "A = ? AND B = ?" becomes "A = @P0 AND B = @P1".
 */
using System.Data;

namespace AlsaTec
{
    /// <summary>
    /// 在给定命令（事务）上执行带参数（?）的非查询语句，出错时抛出异常
    /// </summary>
    internal static class CmdSql
    {
        public static int Execute(IDbCommand cmd, string sql, params object[] args)
        {
            DataManager.Instance.ChangeSql(ref sql);
            cmd.Parameters.Clear();
            string[] parts = sql.Split('?');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                parts[i] += "@P" + i;
                IDbDataParameter prm = cmd.CreateParameter();
                prm.ParameterName = "@P" + i;
                prm.Value = args[i];
                cmd.Parameters.Add(prm);
            }
            cmd.CommandText = string.Join(" ", parts);
            return cmd.ExecuteNonQuery();
        }
    }
}
