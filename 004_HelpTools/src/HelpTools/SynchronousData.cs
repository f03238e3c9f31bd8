using System.Data;
using AlsaTec;

namespace HelpTools
{
    /// <summary>
    /// 读取本地数据库（经 DataManager，SQLite 或 SQL Server 由 deviceactor 决定）
    /// </summary>
    public class SynchronousData
    {
        public DataTable GetDataTable(string sql)
        {
            return DataManager.Instance.executeQueryReturnTable(sql);
        }

        public DataSet GetDataSet(string sql)
        {
            return DataManager.Instance.GetDataSet(sql);
        }
    }
}
