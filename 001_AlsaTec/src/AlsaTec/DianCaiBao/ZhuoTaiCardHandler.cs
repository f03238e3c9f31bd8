/*
 * Keeps the link between an IC card ID and a dining table in BaseZhuoTaiCard and reads it back
 * with table and floor names. Every statement is built as text, with values passed through
 * EscapeSql or ToSqlInList, and run through JavaScriptInterop.Instance. CreateZTCard must have run
 * before the other queries can find the table. Insert, update and delete return true whenever
 * executeQuery does not throw, not whether a row changed.
 */
using System;
using System.Data;

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 卓台IC卡表操作
    /// </summary>
    public class ZhuoTaiCardHandler
    {
        /// <summary>
        /// 创建卓台卡表(如果不存在)
        /// </summary>
        public static void CreateZTCard() 
        {
            // The existence check reads sqlite_master for SQLite and sys.objects when
            // DataManager.usingSqlServer is set.
            String sql = @"select COUNT(*) cnt FROM sqlite_master where type='table' and name='BaseZhuoTaiCard'";
            if (DataManager.usingSqlServer)
              sql = "select\u00A0count(1) cnt\u00A0from\u00A0sys.objects\u00A0where\u00A0name\u00A0=\u00A0'BaseZhuoTaiCard'";

            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
            // The table is created only when the count reads "0". A null or empty result creates
            // nothing.
            if (dt != null && dt.Rows.Count > 0 && dt.Rows[0]["cnt"].ToString() == "0")
            {
                // cardID is the primary key, so a card maps to at most one table, and inserting an
                // existing card is rejected.
                sql = @"CREATE TABLE BaseZhuoTaiCard (cardID    VARCHAR( 32 )  PRIMARY KEY,ZhuoTaiID VARCHAR( 32 )  NOT NULL);";
                JavaScriptInterop.Instance.executeQuery(sql, null);
            }
        }

        /// <summary>
        /// 卡片是否存在
        /// </summary>
        /// <param name="cardID"></param>
        /// <returns></returns>
        public static Boolean IsExist(String cardID) 
        {
            // A null cardID stays null after EscapeSql, and String.Format renders it as empty, so
            // the query matches cardID=''.
            String sql = String.Format("select ZhuoTaiID from BaseZhuoTaiCard where cardID='{0}'", EscapeSql(cardID));
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
            if (dt != null && dt.Rows.Count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="cardID"></param>
        /// <param name="ZhuoTaiID"></param>
        /// <returns></returns>
        public static Boolean InsertZhuoTaiCard(String cardID, String ZhuoTaiID) 
        {
            try
            {
                String sql = String.Format("insert into BaseZhuoTaiCard(cardID,ZhuoTaiID) values('{0}','{1}')",
                                           EscapeSql(cardID), EscapeSql(ZhuoTaiID));
                JavaScriptInterop.Instance.executeQuery(sql, null);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 改变卓台
        /// </summary>
        /// <returns></returns>
        public static Boolean UpdateZhuoTaiCard(String cardID, String ZhuoTaiID) 
        {
            try
            {
                // An unknown cardID matches no row yet still returns true.
                String sql = String.Format("update BaseZhuoTaiCard set ZhuoTaiID='{0}' where cardID='{1}' ", EscapeSql(ZhuoTaiID), EscapeSql(cardID));

                JavaScriptInterop.Instance.executeQuery(sql, null);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public static Boolean DelZhuoTaiCard(String cardID) 
        {
            try
            {
                // cardID may be a comma list, so "A1,'B2'" becomes IN ('A1','B2'). A null cardID
                // makes ToSqlInList throw, and this returns false.
                String sql = String.Format("delete from  BaseZhuoTaiCard where cardID in ({0}) ", ToSqlInList(cardID));
                JavaScriptInterop.Instance.executeQuery(sql, null);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static String GetZhuoTaiCardByCardID(String CardID) 
        {
            // A card whose ZhuoTaiID has no BaseZhuoTai row drops out of the inner join and
            // returns "".
            String sql = String.Format("select ZTCode from BaseZhuoTaiCard  a inner join BaseZhuoTai b on a.ZhuoTaiID=b.UID where cardID='{0}'", EscapeSql(CardID));
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
            if (dt == null || dt.Rows.Count <= 0)
                return "";
            else
                return dt.Rows[0]["ZTCode"].ToString();
            
        }

        /// <summary>
        /// 获取卓台
        /// </summary>
        /// <returns></returns>
        public static DataTable GetZhuoTaiByCondition(String strFiter)
        {
            // Despite the left joins, the IsEnable tests in WHERE drop cards whose table or floor
            // is missing or disabled, because a NULL IsEnable never equals 1.
            String sql = "select a.CardID,a.ZhuoTaiID,b.ZTCode,b.ZTName,c.TMLCName from BaseZhuoTaiCard a left join BaseZhuoTai b on a.ZhuoTaiID=b.UID left join BaseTingMianLouCeng c on b.TMLCID=c.UID where b.IsEnable=1 AND c.IsEnable=1 ";
            if (!String.IsNullOrWhiteSpace(strFiter))
                sql += string.Format(" and (cardID like '%{0}%' or b.ZTCode like '%{0}%' or b.ZTName like '%{0}%' or c.TMLCName like '%{0}%')", EscapeSql(strFiter));
            sql += " order by b.ZTCode";

            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
            return dt;
        }
   
        /// <summary>
        /// 查询所有桌台，
        /// </summary>
        /// <returns></returns>
        public static DataTable GetZhuoTai() 
        {
            String sql = @"SELECT a.UID,a.ZTName FROM BaseZhuoTai a left join BaseTingMianLouCeng b on a.TMLCID=b.UID WHERE a.IsEnable=1 and b.IsEnable=1";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
            return dt;
        }

        private static String EscapeSql(String value)
        {
            // Doubling single quotes turns a'b into a''b inside a quoted literal.
            return value == null ? null : value.Replace("'", "''");
        }

        private static String ToSqlInList(String values)
        {
            String[] items = values.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                String item = items[i].Trim();
                // Already-quoted items are unwrapped and unescaped first, so re-escaping does not
                // double them twice: 'x''y' becomes x'y, then 'x''y' again.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                items[i] = "'" + EscapeSql(item) + "'";
            }
            return String.Join(",", items);
        }

    }
}
