/*
 * Handles front-desk order data: discount removal, order total recalculation, shift (班次) creation
 * and lookup, and many single-table lookups of orders, dishes, accounts, users and printers. Most
 * lookups build a SQL string with quote-doubled values, run it through DataManager or
 * JavaScriptInterop, and return either the first row as a dictionary (null when nothing matches)
 * or every row as a list (empty when nothing matches). Overloads that take an IDbCommand run on
 * the caller's command, so they share its connection and any transaction on it. Their
 * parameterless twins take the shared DataManager lock, open a connection, delegate to the command
 * overload, and close the connection in finally. judgeAndCreateBanCi finds the current user's open
 * shift through getCurrentBanCi, or creates one in its own transaction through createNewBanCi.
 * Before an existing shift is reused, checkBanCi compares meal-period dates from getCanBieDate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
namespace AlsaTec
{
    public partial class QianTai
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string escapeSql(string value)
        {
            // Doubles every single quote so the value can sit inside a '...' SQL literal, e.g.
            // O'Neil becomes O''Neil. A null input comes back as null, and string concatenation
            // then adds it as empty text.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 取消折扣
        /// </summary>
        /// <param name="orderID"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public static bool CancelZheKou(string orderID, out string errorMessage)
        {
            // result stays false on every early exit and only becomes true once the batch reports
            // success.
            bool result = false;
            // Callers get an empty message on success and a Chinese reason on each failure path.
            errorMessage = "";
            if(string.IsNullOrWhiteSpace(orderID))
            {
                errorMessage = "无效参数orderID";
                return result;
            }
            // Returns null when no OrderInfo row has this UID, which the next check turns into the
            // not-found message.
            Dictionary<string, object> order = QianTai.getOrderInfo(orderID);
            if (object.Equals(null, order))
            {
                errorMessage = "未找到订单";
                return result;
            }
            // Uses the UID from the stored order row, not the raw argument. Only rows whose BAK2
            // is not '0' come back, so the list holds just the discounts still in effect.
            List<Dictionary<string, object>> zheKouList = QianTai.getOrderZheKouList(order["UID"].ToString());
            if (zheKouList.Count <= 0)
            {
                errorMessage = "未应用折扣";
                return false;
            }

            // One timestamp, with a literal T between date and time, is shared by every statement
            // in this batch so all updated rows carry the same UpdateTime.
            string nowStr = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            List<string> sqlArray = new List<string>();
            
            // Undoes the discount on every ordinary dish of the order. VIP price goes back to list
            // price, discount money to 0, and paid money to the full total. Rows with IsTeJia
            // other than 0 are left untouched and keep their own prices.
            sqlArray.Add("UPDATE OrderZhuoTaiDish SET DishVIPPrice=DishPrice,DishZheKouMoney = 0,DishPaidMoney=DishTotalMoney,UpdateUser='" + Common.getCurrentUserID() + "',UpdateTime='" + nowStr + "' WHERE OrderID='" + order["UID"].ToString() 
                + "' AND IsTeJia = 0");
            // Recomputes the order-level discount from the dish rows just reset, counting only
            // rows with DishStatusID 1 and an empty or null ParentID. It must run after the dish
            // update, or it would sum the old discounts. IFNULL makes it 0 when no row matches.
            sqlArray.Add("UPDATE OrderInfo SET OrderZheKouMoney = (SELECT IFNULL(SUM(DishZheKouMoney),0) FROM OrderZhuoTaiDish WHERE OrderZhuoTaiDish.OrderID=OrderInfo.UID AND OrderZhuoTaiDish.DishStatusID = 1  AND IFNULL(OrderZhuoTaiDish.ParentID,'') = '') WHERE UID='" + order["UID"].ToString() + "'");
            // Derives the payable amount from fields the previous statement has already refreshed,
            // so this statement must come third. Example: original 100, youmian 5, zhekou now 0,
            // moling 0.5 and member 0 give 94.5.
            sqlArray.Add("UPDATE OrderInfo SET OrderShiJiMoney = OrderYuanShiMoney - OrderYouMianMoney - OrderZheKouMoney - OrderMoLingMoney - OrderMemberMoney,UpdateUser='" + Common.getCurrentUserID() + "',UpdateTime='" + nowStr + "' WHERE UID='" + order["UID"].ToString() + "'");

            // With FanJieSuanNum at zero or below, every discount row of the order is deleted.
            // Otherwise each active row is handled one by one below.
            if (Convert.ToInt32(order["FanJieSuanNum"]) <= 0)
            {
                sqlArray.Add("DELETE FROM OrderZheKou WHERE OrderID = '" + order["UID"].ToString() + "'");
            }
            else
            {
                foreach (var zheKou in zheKouList)
                {
                    // A row with BAK2 "1" is kept but set to '0', which hides it from
                    // getOrderZheKouList and getOrderZheKou from then on. Any other active row is
                    // deleted outright.
                    if (Object.Equals(zheKou["BAK2"].ToString(), "1"))
                        sqlArray.Add("UPDATE OrderZheKou SET BAK2 = '0',UpdateUser='" + Common.getCurrentUserID() + "',UpdateTime='" + nowStr + "' WHERE UID = '" + zheKou["UID"] + "'");
                    else
                        sqlArray.Add("DELETE FROM OrderZheKou WHERE UID = '" + zheKou["UID"] + "'");
                }
            }
            // All statements collected above are handed over in one call, in the order they were
            // added.
            if(DataManager.Instance.executeBatch(sqlArray))
                result = true;
            else
                errorMessage = "数据库错误";
            return result;
        }

        /// <summary>
        /// 更新OrderInfo的OrderShiJiMoney，OrderZheKouMoney，OrderYuanShiMoney
        /// </summary>
        /// <param name="orderid"></param>
        public static bool updateOrderInfo(string orderid)
        {
            // Holds the shared DataManager lock for the whole recalculation and closes the
            // connection in finally even if the inner call throws. The command here has no
            // transaction attached.
            lock (DataManager.getLockedDataObject())
            {
                //连接数据库，获取IDbConnection对象
                IDbConnection connection = DataManager.Instance.GetConnection();
                //创建新指令对象
                IDbCommand cmd = connection.CreateCommand();
                try
                {
                    return updateOrderInfo(cmd, orderid);
                }
                finally
                {
                    DataManager.Instance.CloseConnection(connection);
                }
            }
        }

        /// <summary>
        /// 更新OrderInfo的OrderShiJiMoney，OrderZheKouMoney，OrderYuanShiMoney
        /// </summary>
        /// <param name="orderid"></param>
        public static bool updateOrderInfo(IDbCommand cmd, string orderid)
        {
            // Collects two statements that must run in this order: the first refreshes the
            // original and discount totals, and the second derives the payable amount from them.
            ArrayList sqlArray = new ArrayList();
            //订单实际金额=原始价格-折扣金额-优惠金额-抹零金额-会员金额
            string caiwuUpdateSql = "UPDATE OrderInfo SET OrderYuanShiMoney=(SELECT IFNULL(SUM(DishTotalMoney),0) FROM OrderZhuoTaiDish WHERE OrderZhuoTaiDish.OrderID=OrderInfo.UID AND DishStatusID = 1),OrderZheKouMoney=(SELECT IFNULL(SUM(DishZheKouMoney),0) FROM OrderZhuoTaiDish WHERE OrderZhuoTaiDish.OrderID=OrderInfo.UID AND DishStatusID = 1) WHERE UID='" + escapeSql(orderid) + "'";
            // Uses the totals just written. With original 120, discount 8, youmian 2, moling 0 and
            // member 0 the payable amount becomes 110.
            string caiwuSql2 = "UPDATE OrderInfo SET OrderShiJiMoney=OrderYuanShiMoney-OrderZheKouMoney-OrderYouMianMoney-OrderMoLingMoney-OrderMemberMoney WHERE UID='" + escapeSql(orderid) + "'";
            sqlArray.Add(caiwuUpdateSql);
            sqlArray.Add(caiwuSql2);
            // ToArray(typeof(string)) yields a string[] for executeBatchSpecial, which runs both
            // statements on the caller's command and returns its success flag.
            return JavaScriptInterop.Instance.executeBatchSpecial(cmd, sqlArray.ToArray(typeof(string)));
        }

        /// <summary>
        /// Looks for the account in two steps. The first step wants an enabled account whose own
        /// name matches and whose type is either named the same or absent. Failing that, it takes
        /// any enabled account under a type with that name. With no ORDER BY, "first row" is
        /// whatever row the database returns first. The result is null when both steps find
        /// nothing.
        /// </summary>
        public static DataRow getSpecialCWKM(string cwkmName)
        {
            DataRow retRow = null;

            //查找有没有跟收银的类别名称相对的科目
            string sql = "SELECT BaseCaiWuKeMu.* FROM BaseCaiWuKeMu with(nolock) LEFT JOIN BaseCaiWuKeMuType with(nolock) ON BaseCaiWuKeMu.CWKMTypeID = BaseCaiWuKeMuType.UID WHERE BaseCaiWuKeMu.IsEnable = 1 AND BaseCaiWuKeMu.CWKMName = '" + escapeSql(cwkmName) + "' AND (IFNULL(BaseCaiWuKeMuType.Name,'') = '" + escapeSql(cwkmName) + "' OR IFNULL(BaseCaiWuKeMu.CWKMTypeID,'') = '')";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql);
            // A non-empty result from the name match wins, and the type-only query is then never
            // run.
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
            {
                retRow = dt.Rows[0];
            }
            else
            {
                //没有找到相对的话，就找类别名称为收银的类别下的科目
                sql = "SELECT BaseCaiWuKeMu.* FROM BaseCaiWuKeMu with(nolock) LEFT JOIN BaseCaiWuKeMuType with(nolock) ON BaseCaiWuKeMu.CWKMTypeID = BaseCaiWuKeMuType.UID WHERE BaseCaiWuKeMu.IsEnable = 1 AND IFNULL(BaseCaiWuKeMuType.Name,'') = '" + escapeSql(cwkmName) + "'";
                dt = DataManager.Instance.executeQueryReturnTable(sql);
                if (!object.Equals(null, dt) && dt.Rows.Count > 0) retRow = dt.Rows[0];
            }
            return retRow;
        }

        /// <summary>
        /// Plain name match on enabled accounts. The type is ignored, and the result is null when
        /// nothing matches.
        /// </summary>
        public static DataRow getCWKMBaseName(string cwkmName)
        {
            DataRow retRow = null;

            //查找有没有跟收银的类别名称相对的科目
            string sql = "SELECT * FROM BaseCaiWuKeMu with(nolock) WHERE IsEnable = 1 AND CWKMName = '" + escapeSql(cwkmName) + "'";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
            {
                retRow = dt.Rows[0];
            }
            return retRow;
        }

        public static DataRow GetSpecialQianTaiPayManner(string specialName)
        {
            // Serialises access through the shared lock and always closes the connection it
            // opened, even when the lookup throws.
            lock (DataManager.getLockedDataObject())
            {
                //连接数据库，获取IDbConnection对象
                IDbConnection connection = DataManager.Instance.GetConnection();
                //创建新指令对象
                IDbCommand cmd = connection.CreateCommand();
                try
                {
                    return GetSpecialQianTaiPayManner(cmd, specialName);
                }
                finally
                {
                    DataManager.Instance.CloseConnection(connection);
                }
            }
        }

        /// <summary>
        /// A single query covers two cases. One is an enabled account named specialName whose type
        /// join found no row, so the type is missing or its ID matches no type. The other is any
        /// enabled account whose type is named specialName.
        /// </summary>
        public static DataRow GetSpecialQianTaiPayManner(System.Data.IDbCommand cmd, string specialName)
        {
            //查找有没有跟收银的类别名称相对的科目，或者科目类型名称为收银的，且不是抹零科目
            string sql = "SELECT BaseCaiWuKeMu.* FROM BaseCaiWuKeMu with(nolock) LEFT JOIN BaseCaiWuKeMuType with(nolock) ON BaseCaiWuKeMu.CWKMTypeID = BaseCaiWuKeMuType.UID WHERE BaseCaiWuKeMu.IsEnable = 1 AND ((BaseCaiWuKeMu.CWKMName = '" + escapeSql(specialName) + "' AND BaseCaiWuKeMuType.UID IS NULL) OR BaseCaiWuKeMuType.Name = '" + escapeSql(specialName) + "') ";
            DataTable dt = DataManager.Instance.executeQuery(cmd, sql);
            // Prefers the first matching row flagged IfQianTai. Only when none is flagged does it
            // fall back to the first row, or null for no rows.
            foreach(System.Data.DataRow dr in dt.Rows)
            {
                if (Common.convertToBool(dr["IfQianTai"])) return dr;
            }
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return dt.Rows[0];
            else
                return null;
        }

        /// <summary>
        /// 查询订单
        /// </summary>
        /// <param name="orderID">订单ID</param>
        /// <returns></returns>
        public static Dictionary<string, object> getOrderInfo(string orderID)
        {
            // Reads the live order table. Any column of OrderInfo ends up as a dictionary key
            // under its column name.
            string sql = "SELECT * FROM OrderInfo WHERE UID ='" + escapeSql(orderID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionary(dt.Rows[0]);
            else
                return null;
        }

        /// <summary>
        /// 查询订单
        /// </summary>
        /// <param name="orderCode">订单编号</param>
        /// <returns></returns>
        public static Dictionary<string, object> getOrderInfoBaseCode(string orderCode)
        {
            // Same as getOrderInfo but keyed on OrderCode, so when several orders share a code
            // only the first returned row is used.
            string sql = "SELECT * FROM OrderInfo WHERE OrderCode ='" + escapeSql(orderCode) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionary(dt.Rows[0]);
            else
                return null;
        }

        /// <summary>
        /// 查询历史订单
        /// </summary>
        /// <param name="orderID">订单ID</param>
        /// <returns></returns>
        public static Dictionary<string, object> getHisOrderInfo(string orderID)
        {
            // Reads the history table instead of the live one, so it finds orders that have
            // already been moved out of OrderInfo.
            string sql = "SELECT * FROM HisOrderInfo with(nolock) WHERE UID ='" + escapeSql(orderID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionary(dt.Rows[0]);
            else
                return null;
        }

        /// <summary>
        /// 查询订单
        /// </summary>
        /// <param name="orderID">订单ID</param>
        /// <returns></returns>
        public static Dictionary<string, object> getOrderInfo(IDbCommand cmd, string orderID)
        {
            string sql = "SELECT * FROM OrderInfo WHERE UID ='" + escapeSql(orderID) + "'";
            // Runs on the caller's command, so it sees the same connection and transaction as the
            // caller's own statements.
            DataTable dt = JavaScriptInterop.Instance.executeQuerySpecial(cmd, sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionary(dt.Rows[0]);
            else
                return null;
        }

        /// <summary>
        /// 查询历史订单主题
        /// </summary>
        /// <param name="orderZhuoTaiID">订单主题ID</param>
        /// <returns></returns>
        public static Dictionary<string, object> getHisOrderZhuoTai(string orderZhuoTaiID)
        {
            // History counterpart of getOrderZhuoTai, reading HisOrderZhuoTai.
            string sql = "SELECT * FROM HisOrderZhuoTai with(nolock) WHERE UID ='" + escapeSql(orderZhuoTaiID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionary(dt.Rows[0]);
            else
                return null;
        }

        /// <summary>
        /// 查询订单主题
        /// </summary>
        /// <param name="orderZhuoTaiID">订单主题ID</param>
        /// <returns></returns>
        public static Dictionary<string, object> getOrderZhuoTai(string orderZhuoTaiID)
        {
            // Looks up one OrderZhuoTai row by its own UID.
            string sql = "SELECT * FROM OrderZhuoTai WHERE UID ='" + escapeSql(orderZhuoTaiID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionary(dt.Rows[0]);
            else
                return null;
        }

        /// <summary>
        /// 根据订单ID查询OrderZhuoTai
        /// </summary>
        /// <param name="orderID">订单ID</param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> getOrderZhuoTaiList(string orderID)
        {
            // Returns every OrderZhuoTai row of the order through DataManager, or an empty list,
            // never null.
            string sql = "SELECT * FROM OrderZhuoTai WHERE OrderID ='" + escapeSql(orderID) + "'";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionaryList(dt);
            else
                return new List<Dictionary<string, object>>();
        }

        /// <summary>
        /// 根据订单ID查询OrderZhuoTai
        /// </summary>
        /// <param name="orderID">订单ID</param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> getOrderZhuoTaiList(IDbCommand cmd, string orderID)
        {
            // Same query on the caller's command, so it is usable inside the caller's transaction.
            string sql = "SELECT * FROM OrderZhuoTai WHERE OrderID ='" + escapeSql(orderID) + "'";
            DataTable dt = DataManager.Instance.executeQuery(cmd, sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionaryList(dt);
            else
                return new List<Dictionary<string, object>>();
        }

        /// <summary>
        /// 查询订单折扣
        /// </summary>
        /// <param name="orderID">订单ID</param>
        /// <returns></returns>
        public static Dictionary<string, object> getOrderZheKou(string orderID)
        {
            // Only discount rows with BAK2 not equal to '0' count. Under SQL comparison rules a
            // row whose BAK2 is NULL also fails this test and is skipped.
            string sql = "SELECT * FROM OrderZheKou WHERE OrderID ='" + escapeSql(orderID) + "' AND BAK2 <> '0'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionary(dt.Rows[0]);
            else
                return null;
        }

        /// <summary>
        /// 根据订单ID查询折扣列表
        /// </summary>
        /// <param name="orderID">订单ID</param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> getOrderZheKouList(string orderID)
        {
            // Same active-row filter as getOrderZheKou, returning all matching rows.
            string sql = "SELECT * FROM OrderZheKou WHERE OrderID ='" + escapeSql(orderID) + "' AND BAK2 <> '0'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            // Unlike the sibling lookups, the table goes to ToDictionaryList without a row check.
            // CancelZheKou tests Count on what comes back.
            return Common.ToDictionaryList(dt);
        }

        /// <summary>
        /// 根据订单主题ID和菜品ID查询菜品列表
        /// </summary>
        /// <param name="orderZhuoTaiID">订单主题ID</param>
        /// <param name="dishID">菜品ID</param>
        /// <param name="dishStatusID">菜品状态</param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> getOrderDishSpecifyDish(string orderZhuoTaiID, string dishID, int dishStatusID)
        {
            // The status is written as a bare integer, and ORDER BY AddTime puts the
            // earliest-added matching dish first.
            string sql = "SELECT * FROM OrderZhuoTaiDish WHERE OrderZhuoTaiID = '" + escapeSql(orderZhuoTaiID) + "' AND DishID ='" + escapeSql(dishID) + "' AND DishStatusID = " + dishStatusID.ToString() + " ORDER BY AddTime";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionaryList(dt);
            else
                return new List<Dictionary<string, object>>();
        }

        /// <summary>
        /// 查询订单菜品
        /// </summary>
        /// <param name="orderZhuoTaiDishID">订单菜品ID</param>
        /// <returns></returns>
        public static Dictionary<string, object> getOrderZhuoTaiDish(string orderZhuoTaiDishID)
        {
            // Looks up a single ordered dish by its UID.
            string sql = "SELECT * FROM OrderZhuoTaiDish WHERE UID ='" + escapeSql(orderZhuoTaiDishID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionary(dt.Rows[0]);
            else
                return null;
        }

        /// <summary>
        /// 根据订单主题ID查询菜品列表
        /// </summary>
        /// <param name="orderZhuoTaiID">订单主题ID</param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> getOrderZhuoTaiDishList(string orderZhuoTaiID)
        {
            // Returns every dish row of the table-order whatever its status, or an empty list.
            string sql = "SELECT * FROM OrderZhuoTaiDish WHERE OrderZhuoTaiID ='" + escapeSql(orderZhuoTaiID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionaryList(dt);
            else
                return new List<Dictionary<string, object>>();
        }

        /// <summary>
        /// 根据订单ID查询菜品列表
        /// </summary>
        /// <param name="orderID">订单ID</param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> getOrderZhuoTaiDishListBaseOrderID(string orderID)
        {
            // Same as getOrderZhuoTaiDishList but across all tables of the order, keyed on
            // OrderID.
            string sql = "SELECT * FROM OrderZhuoTaiDish WHERE OrderID ='" + escapeSql(orderID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionaryList(dt);
            else
                return new List<Dictionary<string, object>>();
        }

        /// <summary>
        /// 根据订单主题ID查询菜品列表
        /// </summary>
        /// <param name="orderZhuoTaiID">订单主题ID</param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> getOrderZhuoTaiDishList(string orderZhuoTaiID, bool hasSongDan)
        {
            // hasSongDan true selects DishStatusID 1 and false selects 0, so rows with any other
            // status are never returned by this overload.
            string sql = "SELECT * FROM OrderZhuoTaiDish WHERE OrderZhuoTaiID ='" + escapeSql(orderZhuoTaiID) + "' AND DishStatusID = " + (hasSongDan?1:0).ToString();
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionaryList(dt);
            else
                return new List<Dictionary<string, object>>();
        }

        /// <summary>
        /// 根据订单主题ID查询菜品列表
        /// </summary>
        /// <param name="orderZhuoTaiID">订单主题ID</param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> getOrderZhuoTaiDishList(IDbCommand cmd, string orderZhuoTaiID, bool hasSongDan)
        {
            // Same filter, run through DataManager on the caller's command.
            string sql = "SELECT * FROM OrderZhuoTaiDish WHERE OrderZhuoTaiID ='" + escapeSql(orderZhuoTaiID) + "' AND DishStatusID = " + (hasSongDan ? 1 : 0).ToString();
            DataTable dt = DataManager.Instance.executeQuery(cmd, sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionaryList(dt);
            else
                return new List<Dictionary<string, object>>();
        }

        /// <summary>
        /// 根据订单主题ID查询退菜列表
        /// </summary>
        /// <param name="orderZhuoTaiID">订单主题ID</param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> getOrderTuiCaiDishList(string orderZhuoTaiID)
        {
            // Returns the returned-dish records of one table-order, or an empty list.
            string sql = "SELECT * FROM OrderTuiCaiDish WHERE OrderZhuoTaiID ='" + escapeSql(orderZhuoTaiID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionaryList(dt);
            else
                return new List<Dictionary<string, object>>();
        }

        /// <summary>
        /// 根据订单主题ID查询赠送列表
        /// </summary>
        /// <param name="orderZhuoTaiID">订单主题ID</param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> getOrderZengSongDishList(string orderZhuoTaiID)
        {
            // Returns the complimentary-dish records of one table-order, or an empty list.
            string sql = "SELECT * FROM OrderZengSongDish WHERE OrderZhuoTaiID ='" + escapeSql(orderZhuoTaiID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionaryList(dt);
            else
                return new List<Dictionary<string, object>>();
        }

        /// <summary>
        /// 根据台位ID查询OrderZhuoTai
        /// </summary>
        /// <param name="zhuoTaiID">台位ID</param>
        /// <returns></returns>
        public static Dictionary<string, object> getOrderZhuoTaiBaseZhuoTaiID(string zhuoTaiID)
        {
            // A blank or whitespace ID returns null without querying. Otherwise only the first
            // OrderZhuoTai row on that table is used.
            if (string.IsNullOrWhiteSpace(zhuoTaiID)) return null;
            string sql = "SELECT * FROM OrderZhuoTai WHERE ZhuoTaiID ='" + escapeSql(zhuoTaiID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionary(dt.Rows[0]);
            else
                return null;
        }
        
        /// <summary>
        /// 根据订单菜品ID查询菜品列表
        /// </summary>
        /// <param name="orderZhuoTaiDishID">订单菜品ID</param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> getOrderPackageDishList(string orderZhuoTaiDishID)
        {
            // Returns the package detail rows under one ordered dish.
            string sql = "SELECT * FROM OrderPackageDishDetail WHERE OrderZhuoTaiDishID ='" + escapeSql(orderZhuoTaiDishID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionaryList(dt);
            else
                return new List<Dictionary<string, object>>();
        }

        /// <summary>
        /// 根据订单主题ID查询菜品列表
        /// </summary>
        /// <param name="orderZhuoTaiID">订单主题ID</param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> getOrderPackageDishList(string orderZhuoTaiID, bool hasSongDan)
        {
            // Package detail rows of a table-order, with true mapped to DishStatusID 1 and false
            // to 0.
            string sql = "SELECT * FROM OrderPackageDishDetail WHERE OrderZhuoTaiID ='" + escapeSql(orderZhuoTaiID) + "' AND DishStatusID = " + (hasSongDan ? 1 : 0).ToString();
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionaryList(dt);
            else
                return new List<Dictionary<string, object>>();
        }

        /// <summary>
        /// 根据订单主题ID查询菜品列表
        /// </summary>
        /// <param name="orderZhuoTaiID">订单主题ID</param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> getOrderPackageDishList(IDbCommand cmd, string orderZhuoTaiID, bool hasSongDan)
        {
            // Same filter on the caller's command through DataManager.
            string sql = "SELECT * FROM OrderPackageDishDetail WHERE OrderZhuoTaiID ='" + escapeSql(orderZhuoTaiID) + "' AND DishStatusID = " + (hasSongDan ? 1 : 0).ToString();
            DataTable dt = DataManager.Instance.executeQuery(cmd, sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionaryList(dt);
            else
                return new List<Dictionary<string, object>>();
        }

        /// <summary>
        /// 查询结算信息
        /// </summary>
        /// <param name="jieSuanID">结算ID</param>
        /// <returns></returns>
        public static Dictionary<string, object> getOrderJieSuan(string jieSuanID)
        {
            // Looks up one settlement row by UID.
            string sql = "SELECT * FROM OrderJieSuan WHERE UID ='" + escapeSql(jieSuanID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionary(dt.Rows[0]);
            else
                return null;
        }

        /// <summary>
        /// 获得操作员信息
        /// </summary>
        /// <param name="userUID">操作员ID</param>
        /// <returns></returns>
        public static Dictionary<string, object> getGroupUser(string userUID)
        {
            // Reads from the base-data cache rather than the database, with a filter string built
            // using the same quote doubling. The result is null when no cached user matches.
            DataRow[] rows = Cache.Instance.GetBaseDataRows("SysGroupUser", "UID ='" + escapeSql(userUID) + "'", "");
            if (rows.Length > 0)
                return Common.ToDictionary(rows[0]);
            else
                return null;
        }
        /// <summary>
        /// 获得主管账号用于后台调用
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, object> getManagerUser()
        {
            // Takes the first enabled manager in the cache. With an empty sort argument, which
            // manager comes first is not fixed here.
            DataRow[] rows = Cache.Instance.GetBaseDataRows("SysGroupUser", "IsManager = 1 AND IsEnable = 1", "");
            if (rows.Length > 0)
                return Common.ToDictionary(rows[0]);
            else
                return null;
        }

        /// <summary>
        /// 查询台位信息
        /// </summary>
        /// <param name="zhuoTaiID">台位ID</param>
        /// <returns></returns>
        public static Dictionary<string, object> getBaseZhuoTai(string zhuoTaiID)
        {
            // A blank ID returns null without querying.
            if (string.IsNullOrWhiteSpace(zhuoTaiID)) return null;
            string sql = "SELECT * FROM BaseZhuoTai with(nolock) WHERE UID ='" + escapeSql(zhuoTaiID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionary(dt.Rows[0]);
            else
                return null;
        }

        /// <summary>
        /// 查询菜品信息
        /// </summary>
        /// <param name="dishID">菜品ID</param>
        /// <returns></returns>
        public static Dictionary<string, object> getBaseDish(string dishID)
        {
            // The inner join means a dish whose TypeID matches no BaseDishType row is reported as
            // not found (null).
            string sql = "SELECT BaseDish.*,BaseDishType.TypeName FROM BaseDish with(nolock) INNER JOIN  BaseDishType with(nolock) ON BaseDish.TypeID = BaseDishType.UID WHERE BaseDish.UID = '" + escapeSql(dishID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionary(dt.Rows[0]);
            else
                return null;
        }

        /// <summary>
        /// 查询临时套餐
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, object> getTempTaoCan()
        {
            // Returns the first dish flagged both IsPackage 1 and IsTemp 1. With no ORDER BY,
            // which one comes first is not fixed here.
            string sql = "SELECT BaseDish.*,BaseDishType.TypeName FROM BaseDish with(nolock) INNER JOIN  BaseDishType with(nolock) ON BaseDish.TypeID = BaseDishType.UID WHERE BaseDish.IsPackage = 1 AND BaseDish.IsTemp = 1";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionary(dt.Rows[0]);
            else
                return null;
        }

        /// <summary>
        /// 查询打印机信息
        /// </summary>
        /// <param name="printerID">打印机ID</param>
        /// <returns></returns>
        public static Dictionary<string, object> getBasePrinter(string printerID)
        {
            // Looks up one printer by UID.
            string sql = "SELECT * FROM BasePrinter with(nolock) WHERE UID ='" + escapeSql(printerID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionary(dt.Rows[0]);
            else
                return null;
        }

        /// <summary>
        /// 查询操作员
        /// </summary>
        /// <param name="userUID">操作员ID</param>
        /// <returns></returns>
        public static Dictionary<string, object> getOperator(string userUID)
        {
            // Unlike getGroupUser, this reads SysGroupUser from the database rather than the
            // cache.
            string sql = "SELECT * FROM SysGroupUser with(nolock) WHERE UID ='" + escapeSql(userUID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return Common.ToDictionary(dt.Rows[0]);
            else
                return null;
        }

        /// <summary>
        /// 获得当前班次ID
        /// </summary>
        /// <returns></returns>
        public static string getCurrentBanCiID(IDbCommand cmd)
        {
            // Defaults needCreate to true, so calling this may insert a new shift on the caller's
            // command.
            return getCurrentBanCiID(cmd, true);
        }

        /// <summary>
        /// 获得当前班次ID
        /// </summary>
        /// <returns></returns>
        public static string getCurrentBanCiID(IDbCommand cmd, bool needCreate)
        {
            // Looks up the current user's open shift on the caller's command.
            var Cur_banci = getCurrentBanCi(cmd, "");
            if (object.Equals(null, Cur_banci))
            {
                if (needCreate)
                {
                    // Creates the shift on the caller's command without a lock or transaction of
                    // its own. The caller decides whether the inserts are committed.
                    Dictionary<string, object> banci = createNewBanCi(cmd);
                    if (banci == null)
                        return "";
                    else
                        return banci["UID"].ToString();
                }
                else
                {
                    // With no open shift and needCreate false, an empty string stands for "no
                    // shift".
                    return "";
                }
            }
            else
            {
                return Cur_banci["UID"].ToString();
            }
        }

        /// <summary>
        /// 获得当前班次信息，可以自己指定当前用户，例如停车点菜功能
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, object> getCurrentBanCi(string userID = "")
        {
            //连接数据库，获取IDbConnection对象
            IDbConnection connection = JavaScriptInterop.Instance.GetConnection();
            //创建新指令对象
            IDbCommand cmd = connection.CreateCommand();
            // Builds a command on a JavaScriptInterop connection and delegates to the command
            // overload.
            return getCurrentBanCi(cmd, userID);
        }

        /// <summary>
        /// 获得当前班次信息
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, object> getCurrentBanCi(IDbCommand cmd, string userID = "")
        {
            Dictionary<string, object> retCol = null;
            string sql = "";
            string cur_userid = "";

            // An explicit user ID overrides the logged-in user. Whitespace-only text is treated as
            // not given.
            if (!string.IsNullOrWhiteSpace(userID))
                cur_userid = userID;
            else
                cur_userid = Common.getCurrentUserID();

            if (!string.IsNullOrEmpty(cur_userid))
            {
                // Checks that the user exists. The shift query uses the UID from the fetched row,
                // and an unknown user leaves sql empty so the method returns null.
                DataTable user_dt = JavaScriptInterop.Instance.executeQuerySpecial(cmd, "Select * From SysGroupUser Where UID = '" + escapeSql(cur_userid) + "'");
                if (user_dt.Rows.Count > 0)
                    sql = "SELECT * FROM OrderBanCi WHERE UserID='" + user_dt.Rows[0]["UID"].ToString() + "' AND IfJieBan=0";
            }

            if (string.IsNullOrEmpty(sql))
            {
                return retCol;
            }

            // Takes the first open shift (IfJieBan 0) of that user. With no ORDER BY, which one is
            // used when several are open is not fixed here.
            DataTable dt = JavaScriptInterop.Instance.executeQuerySpecial(cmd, sql);
            if (dt.Rows.Count > 0)
            {
                retCol = Common.ToDictionary(dt.Rows[0]);
                return retCol;
            }
            else
            {
                return retCol;
            }

        }

        /// <summary>
        /// 获得班次信息
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="banciID"></param>
        /// <returns></returns>
        public static Dictionary<string, object> getBanCi(IDbCommand cmd, string banciID)
        {
            // Finds a shift by UID only while it is still open; a closed shift gives null.
            string sql = "SELECT * FROM OrderBanCi WHERE UID ='" + escapeSql(banciID) + "' AND IfJieBan=0";
            DataTable dt = JavaScriptInterop.Instance.executeQuerySpecial(cmd, sql);
            if (dt.Rows.Count > 0)
                return Common.ToDictionary(dt.Rows[0]);
            else
                return null;
        }

        /// <summary>
        /// 新建一个班次
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, object> createNewBanCi()
        {
            Dictionary<string, object> retCol = null;
            // Takes the shared lock and runs creation in its own transaction. It commits only when
            // the new shift can be read back and rolls back otherwise, so a failed read-back
            // leaves neither inserted row behind.
            lock (DataManager.getLockedDataObject())
            {
                //连接数据库，获取IDbConnection对象
                IDbConnection connection = null;
                //创建新指令对象
                IDbCommand cmd = null;
                //创建事务对象
                IDbTransaction transaction = null;
                try
                {
                    connection = DataManager.Instance.GetConnection();
                    transaction = JavaScriptInterop.Instance.beginTrans(connection);
                    cmd = connection.CreateCommand();
                    // The transaction must be attached to the command before createNewBanCi runs,
                    // so that both inserts and the read-back belong to it.
                    cmd.Transaction = transaction;
                    retCol = createNewBanCi(cmd);
                    if (!(object.Equals(null, retCol)))
                        JavaScriptInterop.Instance.commitTrans(transaction);
                    else
                        JavaScriptInterop.Instance.rollbackTrans(transaction);
                }
                catch (Exception err)
                {
                    // Any exception is logged with its full text and the transaction rolled back.
                    // retCol is returned whatever value it held when the exception occurred.
                    Log.WriteLog("QianTai createNewBanCi():\r\n" + err.ToString());
                    JavaScriptInterop.Instance.rollbackTrans(transaction);
                }
                finally
                {
                    DataManager.Instance.CloseConnection(connection);
                }
            }

            return retCol;

        }

        /// <summary>
        /// 新建一个班次
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, object> createNewBanCi(IDbCommand cmd)
        {
            // When the IfDailyBalance setting is "1", the meal-period date for now is first set to
            // 未日结. If that fails, null is returned before anything is inserted.
            if (Common.getSystemConfig("IfDailyBalance", "0").Equals("1"))
            {
                //若为日结状态，则不允许新建班次
                if (!SetDailyBalanceStatus(cmd, getCanBieDate(DateTime.Now).Date, E_DAILY_BALANCE_STATUS.未日结))
                {
                    return null;
                }
            }

            // Always uses the logged-in user; unlike getCurrentBanCi there is no override
            // parameter.
            String userid = Common.getCurrentUserID();
            if (userid != "")
            {
                DataTable user_dt = JavaScriptInterop.Instance.executeQuerySpecial(cmd, "Select * From SysGroupUser Where UID = '" + escapeSql(userid) + "'");
                if (user_dt.Rows.Count > 0)
                {
                    string nowDate = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    DataRow row = user_dt.Rows[0];
                    // GUID in "N" format, which is 32 hex digits without hyphens, used as the UID
                    // in both tables.
                    string uid = System.Guid.NewGuid().ToString("N");
                    ArrayList sqlArray = new ArrayList();
                    // Inserts an open shift with IfJieBan, IfJiaoZhang and JiaoZhangMoney at 0.
                    // BanCiHao is the current time as yyyyMMddHHmmss, so 08:05:09 ends in 080509.
                    // StoreID goes in without quotes.
                    string sql = string.Format("INSERT INTO OrderBanCi(UID,UserID,UserName,StartTime,IfJieBan,IfJiaoZhang,BanCiHao,StoreID,JiaoZhangMoney,AddTime,AddUser) VALUES('{0}','{1}','{2}','{3}',0,0,'{4}',{5},0,'{6}','{7}')", new object[]{uid,row["UID"],row["TrueName"],nowDate,
                        (System.DateTime.Now).ToString("yyyyMMddHHmmss"), row["StoreID"], nowDate, row["UID"]});
                    // Writes a matching history row with the same UID, whose EndTime equals its
                    // StartTime.
                    string sql2 = string.Format("INSERT INTO HisOrderBanCi(UID,UserID,UserName,StartTime,EndTime,IfJieBan,IfJiaoZhang,BanCiHao,StoreID,JiaoZhangMoney,AddTime,AddUser) VALUES('{0}','{1}','{2}','{3}','{4}',0,0,'{5}',{6},0,'{7}','{8}')", new object[]{uid,row["UID"],row["TrueName"],nowDate,nowDate,
                        (System.DateTime.Now).ToString("yyyyMMddHHmmss"), row["StoreID"], nowDate, row["UID"]});
                    sqlArray.Add(sql);
                    sqlArray.Add(sql2);
                    // The batch's return value is ignored. Success is judged by reading the shift
                    // back, and getBanCi only finds it if the insert produced an open row.
                    JavaScriptInterop.Instance.executeBatchSpecial(cmd, sqlArray.ToArray(typeof(string)));
                    return getBanCi(cmd, uid);
                }
            }
            // Reached when no user is logged in or the user row is missing.
            return null;
        }

        /// <summary>
        /// 判断结班并我且创建班次，不进行自动结班
        /// </summary>
        /// <returns></returns>
        public static string judgeAndCreateBanCi()
        {
            // Reuses the open shift only if checkBanCi accepts it. Otherwise no shift is returned,
            // and an empty string also covers a failed creation.
            var Cur_banci = getCurrentBanCi("");
            if (object.Equals(null, Cur_banci))
            {
                var newBanci = createNewBanCi();
                if (object.Equals(null, newBanci))
                    return "";
                else
                    return newBanci["UID"].ToString();
            }
            else
            {
                //判断是否允许使用这个班次
                if(checkBanCi(Cur_banci))
                    return Cur_banci["UID"].ToString();
                else
                    return "";
            }
        }

        /// <summary>
        /// 判断是否允许使用这个班次
        /// </summary>
        /// <returns></returns>
        private static bool checkBanCi(Dictionary<string, object> banci)
        {
            // A null shift is rejected rather than dereferenced.
            if (banci == null)
                return false;
            // Maps both the shift start and now to meal-period dates. Example with the first meal
            // period at 06:00: a shift started at 23:00 on day D maps to D. At 05:00 on D+1 now
            // also maps to D, so the shift is allowed. At 07:00 on D+1 now maps to D+1, so the
            // message is shown and false returned.
            DateTime banciTime = Convert.ToDateTime(banci["StartTime"]);
            DateTime banciBieDate = getCanBieDate(banciTime);
            DateTime nowBieDate = getCanBieDate(DateTime.Now);
            //昨天还有未结班的，直接提示
            if (nowBieDate > banciBieDate)
            {
                JavaScriptInterop.Instance.showErrorMsg("您昨天还有未结班的班次，请先结班，否则无法完成结算！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取如果按照当前时间取班次返回的班次日期（即昨天跨越后的首个餐别被预算成为今天班次对应的日期的话，那么这是的当前日期就不是true now了，而是昨天呢）
        /// </summary>
        /// <returns></returns>
        public static DateTime getCanBieDate(DateTime time)
        {
            //获取首个餐别
            DataRow[] canbieRows = Cache.Instance.GetBaseDataRows("BaseCanBie", "IsEnable = 1", "SeqID");
            if (canbieRows.Length == 0)
                return time.Date;           //无餐别则和时间相同

            return getCanBieDate(time, canbieRows[0]);
        }

        /// <summary>
        /// 获取如果按照当前时间取班次返回的班次日期（即昨天跨越后的首个餐别被预算成为今天班次对应的日期的话，那么这是的当前日期就不是true now了，而是昨天呢）
        /// </summary>
        /// <returns></returns>
        public static DateTime getCanBieDate(DateTime time, DataRow firstCanBie)
        {
            TimeSpan firstCanBieTime;
            // StartTime can arrive as either TimeSpan or DateTime, and only its time of day is
            // used.
            if (firstCanBie["StartTime"] is TimeSpan)
                firstCanBieTime = (TimeSpan)firstCanBie["StartTime"];
            else
                firstCanBieTime = ((DateTime)firstCanBie["StartTime"]).TimeOfDay;

            // Rebuilds the first meal period's start on time's calendar day. The string is parsed
            // with the current culture, and sub-second parts are dropped.
            DateTime firstCanBieDateTime = DateTime.Parse(time.ToString("yyyy-MM-dd") + " " + firstCanBieTime.Hours.ToString() + ":" + firstCanBieTime.Minutes.ToString() + ":" + firstCanBieTime.Seconds.ToString());
            // Times before that start belong to the previous day. Example with a 05:30 start:
            // 03:10 on day D gives D-1, while 05:30 exactly gives D because the comparison is not
            // below zero.
            if (time.CompareTo(firstCanBieDateTime) < 0)
                return (firstCanBieDateTime.AddDays(-1)).Date;
            else
                return firstCanBieDateTime.Date;
        }
        
    }
}
