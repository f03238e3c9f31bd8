/*
 * Exports order-history tables to a Base64-encoded JSON file and deletes order rows from the
 * database, either for a given set of order IDs or for all of them. An ID list becomes an escaped
 * SQL IN list via dealWithSQLCondition. Backup maps each table name to a select query, runs the
 * queries, stores each table's rows under its name in one JSON object and writes it under a bak
 * folder in the current directory. An empty ID list selects or deletes every row rather than none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Jayrock.Json;

namespace AlsaTec.Interface
{
    public class DataBackupInterface
    {
        /// <summary>
        /// Shared instance; the class holds no fields, so calls through it share no state.
        /// </summary>
        public static DataBackupInterface Instance = new DataBackupInterface();
        /// <summary>
        /// 本地备份数据
        /// </summary>
        /// <param name="orderIds"></param>
        /// <returns></returns>
        public bool backupBusinessData(List<string> orderIds,string fileName)
        {
            // An empty list yields "", which generateBackupSQL takes to mean every row of every
            // table; a null list throws here.
            string condition = dealWithSQLCondition(orderIds);
            Dictionary<string, string> dic = generateBackupSQL(condition);
            JsonObject resultObj = new JsonObject();
            foreach (string key in dic.Keys)
            {
                string tableName = key;
                string sql = dic[key];
                // Each table's full query result becomes one JSON value keyed by table name, so
                // the file holds one entry per dictionary key.
                resultObj.Put(tableName, JavaScriptInterop.Instance.DateTableToJson(DataManager.Instance.executeQueryReturnTable(sql, null)));
            }
            //备份数据文件保存路径
            string backupFileDir  = Directory.GetCurrentDirectory() + "\\bak\\";

            //先判断目录是否存在，如果不存在，新建目录
            if (!Directory.Exists(backupFileDir))
            {
                Directory.CreateDirectory(backupFileDir);
            }

            //如果目录存在写文件
            if (Directory.Exists(backupFileDir))
            {
                // An empty fileName gives a name built from the current time in yyyy-MM-dd
                // HH-mm-ss form followed by "backup", and either name gets the .cmmdata extension.
                // A null fileName throws here, outside the try block, so the exception reaches the
                // caller instead of returning false.
                string backupFilePath = backupFileDir + "\\"+((fileName.Equals("")?DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss")+"backup":fileName)+".cmmdata");
                try
                {
                    // The JSON text is Base64-encoded before writing, so reading the file back
                    // needs a decode step before parsing.
                    File.WriteAllText(backupFilePath,Common.encodeBase64(resultObj.ToString()));
                    return true;
                }
                catch (Exception e)
                {
                    // Write failures are logged and swallowed; the method then falls through to
                    // return false.
                    Log.WriteLog("DataBackupInterface backupBusinessData():\r\n" + e.ToString());
                }
            }
            return false;
        }
        /// <summary>
        /// 删除业务数据
        /// </summary>
        /// <param name="orderIds"></param>
        /// <returns></returns>
        public bool deleteBusinessData(List<string> orderIds)
        {
            string condition = dealWithSQLCondition(orderIds);
            // All delete statements go to executeBatch as one list, and its result is returned
            // unchanged.
            return DataManager.Instance.executeBatch(generateDeleteSQL(condition));
        }
        public bool backupAndDeleteBusinessData(List<string> orderIds,string fileName)
        {
            // Deletion runs only after a successful backup; if the backup returns false, nothing
            // is deleted and false is returned.
            bool backupRes = backupBusinessData(orderIds,fileName);
            if (backupRes)
            {
                // The same orderIds list is passed again, so the delete condition matches the one
                // used for the backup.
                bool deleteRes = deleteBusinessData(orderIds);
                return deleteRes; 
            }
            return false;
        }


        /// <summary>
        /// Builds the inside of an SQL IN clause by quoting each ID and doubling embedded single
        /// quotes. For example, ["A1", "O'B"] becomes 'A1','O''B'. A null element becomes ''.
        /// </summary>
        private string dealWithSQLCondition(List<string> orderIds)
        {
            string result = "";
            if (orderIds.Count > 0)
            {
                for (int i = 0; i < orderIds.Count; i++)
                {
                    result = result + "'" + (orderIds[i] ?? "").Replace("'", "''") + "',";
                }
                // Drops the trailing comma left by the loop; this runs only when at least one ID
                // was added, so the string is never empty here.
                result = result.Substring(0, result.Length - 1);
            }
            return result;
        }

        //获取备份相关SQL
        private Dictionary<string, string> generateBackupSQL(string condition)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // An empty condition selects whole tables, including HisOrderBanCi, which the filtered
            // branch does not back up.
            if ((condition.Equals("")))
            {
                dic.Add("HisOrderBanCi", "select * from HisOrderBanCi");
                dic.Add("HisOrderInfo", "select * from HisOrderInfo");
                dic.Add("HisOrderJieSuan", "select * from HisOrderJieSuan");
                dic.Add("HisOrderPackageDishDetail", "select * from HisOrderPackageDishDetail");
                dic.Add("HisOrderTuiCaiDish", "select * from HisOrderTuiCaiDish");
                dic.Add("HisOrderZengSongDish", "select * from HisOrderZengSongDish");
                dic.Add("HisOrderZheKou", "select * from HisOrderZheKou");
                dic.Add("HisOrderZhuoTai", "select * from HisOrderZhuoTai");
                dic.Add("HisOrderZhuoTaiDish", "select * from HisOrderZhuoTaiDish");
                dic.Add("HisOrderWaiMaiAddress", "select * from HisOrderWaiMaiAddress");
                dic.Add("HisOrderShouQuanRecords", "select * from HisOrderShouQuanRecords");
                dic.Add("HisOrderFanJieSuan", "select * from HisOrderFanJieSuan");
            }
            else
            {
                // HisOrderInfo is filtered on its UID column, while the other tables are filtered
                // on their order ID column, so the given IDs are matched against order UIDs.
                dic.Add("HisOrderInfo", "select * from HisOrderInfo where UID in (" + condition + ")");
                dic.Add("HisOrderJieSuan", "select * from HisOrderJieSuan where OrderID in (" + condition + ")");
                dic.Add("HisOrderPackageDishDetail", "select * from HisOrderPackageDishDetail where OrderID in (" + condition + ")");
                dic.Add("HisOrderTuiCaiDish", "select * from HisOrderTuiCaiDish where OrderID in (" + condition + ")");
                dic.Add("HisOrderZengSongDish", "select * from HisOrderZengSongDish where OrderID in (" + condition + ")");
                dic.Add("HisOrderZheKou", "select * from HisOrderZheKou where OrderID in (" + condition + ")");
                dic.Add("HisOrderZhuoTai", "select * from HisOrderZhuoTai where OrderID in (" + condition + ")");
                dic.Add("HisOrderZhuoTaiDish", "select * from HisOrderZhuoTaiDish where OrderID in (" + condition + ")");
                // This table's column is spelled OrderId rather than OrderID, and the query keeps
                // that spelling.
                dic.Add("HisOrderWaiMaiAddress", "select * from HisOrderWaiMaiAddress where OrderId in (" + condition + ")");
                dic.Add("HisOrderShouQuanRecords", "select * from HisOrderShouQuanRecords where OrderID in (" + condition + ")");
                dic.Add("HisOrderFanJieSuan", "select * from HisOrderFanJieSuan where OrderID in (" + condition + ")");
            }
            return dic;
        }
        //获取删除相关SQL
        private List<string> generateDeleteSQL(string condition)
        {
            List<string> deleteList = new List<string>();
            // With no IDs, every listed history table and every listed current table is emptied,
            // including the BanCi tables, which the filtered branch leaves untouched.
            if ((condition.Equals("")))
            {
                //删除历史营业数据
                deleteList.Add("delete from HisOrderBanCi");
                deleteList.Add("delete from HisOrderInfo");
                deleteList.Add("delete from HisOrderJieSuan");
                deleteList.Add("delete from HisOrderPackageDishDetail");
                deleteList.Add("delete from HisOrderTuiCaiDish");
                deleteList.Add("delete from HisOrderZengSongDish");
                deleteList.Add("delete from HisOrderZheKou");
                deleteList.Add("delete from HisOrderZhuoTai");
                deleteList.Add("delete from HisOrderZhuoTaiDish");
                deleteList.Add("delete from HisOrderWaiMaiAddress");
                deleteList.Add("delete from HisOrderShouQuanRecords");
                deleteList.Add("delete from HisOrderFanJieSuan");

                //删除营业数据
                deleteList.Add("delete from OrderBanCi");
                // The current Order tables are deleted in this branch, but generateBackupSQL only
                // selects from the His tables, so rows removed from these tables are not in the
                // backup file.
                deleteList.Add("delete from OrderInfo");
                deleteList.Add("delete from OrderJieSuan");
                deleteList.Add("delete from OrderPackageDishDetail");
                deleteList.Add("delete from OrderTuiCaiDish");
                deleteList.Add("delete from OrderZengSongDish");
                deleteList.Add("delete from OrderZheKou");
                deleteList.Add("delete from OrderZhuoTai");
                deleteList.Add("delete from OrderZhuoTaiDish");
                deleteList.Add("delete from OrderWaiMaiAddress");
                deleteList.Add("delete from OrderShouQuanRecords");
                deleteList.Add("delete from OrderFanJieSuan");
            }
            else
            {
                //删除历史营业数据
                deleteList.Add("delete from HisOrderInfo where UID in (" + condition + ")");
                deleteList.Add("delete from HisOrderJieSuan where OrderID in (" + condition + ")");
                deleteList.Add("delete from HisOrderPackageDishDetail where OrderID in (" + condition + ")");
                deleteList.Add("delete from HisOrderTuiCaiDish where OrderID in (" + condition + ")");
                deleteList.Add("delete from HisOrderZengSongDish where OrderID in (" + condition + ")");
                deleteList.Add("delete from HisOrderZheKou where OrderID in (" + condition + ")");
                deleteList.Add("delete from HisOrderZhuoTai where OrderID in (" + condition + ")");
                deleteList.Add("delete from HisOrderZhuoTaiDish where OrderID in (" + condition + ")");
                deleteList.Add("delete from HisOrderWaiMaiAddress where OrderId in (" + condition + ")");
                deleteList.Add("delete from HisOrderShouQuanRecords where OrderID in (" + condition + ")");
                deleteList.Add("delete from HisOrderFanJieSuan where OrderID in (" + condition + ")");

                //删除营业数据
                deleteList.Add("delete from OrderInfo where UID in (" + condition + ")");
                deleteList.Add("delete from OrderJieSuan where OrderID in (" + condition + ")");
                deleteList.Add("delete from OrderPackageDishDetail where OrderID in (" + condition + ")");
                deleteList.Add("delete from OrderTuiCaiDish where OrderID in (" + condition + ")");
                deleteList.Add("delete from OrderZengSongDish where OrderID in (" + condition + ")");
                deleteList.Add("delete from OrderZheKou where OrderID in (" + condition + ")");
                deleteList.Add("delete from OrderZhuoTai where OrderID in (" + condition + ")");
                deleteList.Add("delete from OrderZhuoTaiDish where OrderID in (" + condition + ")");
                deleteList.Add("delete from OrderWaiMaiAddress where OrderId in (" + condition + ")");
                deleteList.Add("delete from OrderShouQuanRecords where OrderID in (" + condition + ")");
                deleteList.Add("delete from OrderFanJieSuan where OrderID in (" + condition + ")");
            }
            // Statements stay in the order they were added, history tables first and then current
            // tables, and executeBatch receives them in that order.
            return deleteList;
        }
    }
}
