/*
 * Handles a rush request for one ordered dish. When caipu mode is off, the whole request is passed
 * to ZZCCHandler. Otherwise the sender must be logged in, the body's first token names a table and
 * the second names a dish code. The table is resolved to its open order, and the dish code is
 * matched either through BaseDish or as an 8-character serial prefix of an order line. Notice
 * records and status updates are then written in one batch, and a notice slip is printed. Every
 * exit returns the request's first line followed by a result message.
 */
using System;
using System.Linq;
using System.Data;

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 催菜叫
    /// </summary>
    public class CPCCHandler : AbsDianCaiBaoHandler
    {
        public override string HandleMessage(string[] reqData)
        {
            string dianCaiBaoName = Common.getLocalSettings("diancaibao");
            bool isUsingCaiPu = false;
            // The usecaipu setting is read only when isUsingBL accepts the configured device name.
            // Only the exact value "1" turns the mode on, and an absent setting defaults to "0".
            if (isUsingBL(dianCaiBaoName))
            {
                isUsingCaiPu = Common.getLocalSettings("usecaipu", "0").Equals("1");
            }

            if (!isUsingCaiPu)
            {
                //点菜宝（闪电客户端）
                return new ZZCCHandler().HandleMessage(reqData);
            }

            //点菜宝（标签客户端）
            string[] requestHeader = reqData[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // The second space-separated header token is the machine key into ManchineAndUser, so
            // the header needs at least two tokens. An unknown key means the sender has not logged
            // in.
            if (!ManchineAndUser.ContainsKey(requestHeader[1]))
                return reqData[0] + Environment.NewLine + "请先登录!";

            string[] requestBody = reqData[1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Because empty entries are removed, a blank body gives a zero-length array and takes
            // the failure reply.
            if (Object.Equals(requestBody, null) || requestBody.Length == 0)
            {
                WriteLine("催菜失败！", requestHeader[1]);
                return reqData[0] + Environment.NewLine + "催菜失败！";
            }

            string ztCode = requestBody[0];

            //1.根据台码获取台面信息
            string queryZT = "SELECT UID,ZTName,TMLCID FROM BaseZhuoTai WHERE ZTCode='" + ztCode.Replace("'", "''") + "' AND IsEnable=1";
            // Single quotes in the table code are doubled before the code is embedded. Only
            // enabled tables match, and the first returned row is used.
            DataTable ztDT = JavaScriptInterop.Instance.executeQueryReturnTable(queryZT, null);
            if (Object.Equals(ztDT, null) || Object.Equals(ztDT.Rows, null) || ztDT.Rows.Count == 0)
            {
                return reqData[0] + Environment.NewLine + ztCode + "是无效的桌台";
            }

            //桌台ID
            string zhuoTaiID = ztDT.Rows[0]["UID"].ToString();

            //2.获取开台信息
            queryZT = "SELECT * FROM OrderZhuoTai WHERE ZhuoTaiID = '" + zhuoTaiID + "'";
            DataTable orderZTDT = JavaScriptInterop.Instance.executeQueryReturnTable(queryZT, null);
            // A table with no OrderZhuoTai row is not open, so there is no order to attach the
            // rush to.
            if (Object.Equals(orderZTDT, null) || Object.Equals(orderZTDT.Rows, null) || orderZTDT.Rows.Count == 0)
            {
                WriteLine("桌台未开，催菜失败！", requestHeader[1]);
                return reqData[0] + Environment.NewLine + "桌台未开，催菜失败！";
            }

            //订单ID
            string orderID = orderZTDT.Rows[0]["OrderID"].ToString();

            //3.查询菜品信息
            string csCode = requestBody[1];

            // requestBody[1] requires a second body token. The filter accepts a BaseDish code
            // equal to the whole token or to the token without its first character, so "A123"
            // matches DishCode "A123" or "123".
            string condition = "DishCode='" + csCode.Replace("'", "''") + "' OR DishCode='" + csCode.Substring(1).Replace("'", "''") + "'";
            DataRow[] baseDishRows = BaseDish.Select(condition);

            DataTable orderZTDishDT = null;
            // With a BaseDish match, the first matching dish's UID selects this order's active
            // lines (DishStatusID=1).
            if (baseDishRows.Count() > 0)
            {
                queryZT = "SELECT * FROM OrderZhuoTaiDish WHERE OrderID='" + orderID + "' AND DishStatusID=1 " +
                    " AND DishID='" + baseDishRows[0]["UID"] + "'";
                orderZTDishDT = JavaScriptInterop.Instance.executeQueryReturnTable(queryZT, null);
            }
            else
            {
                queryZT = "SELECT * FROM OrderZhuoTaiDish WHERE OrderID='" + orderID + "' AND DishStatusID=1 " +
                  " AND  substr(UID,1,8)='" + csCode.Replace("'", "''") + "'";
                // Without a match, the token is treated as the first eight characters of an
                // OrderZhuoTaiDish UID, the same prefix ZDCXHandler prints as its serial column.
                // SQL Server needs LEFT in place of substr.
                if (DataManager.usingSqlServer) // SqlServer数据库
                    queryZT = "SELECT * FROM OrderZhuoTaiDish WHERE OrderID='" + orderID + "' AND DishStatusID=1 " +
                   " AND  LEFT(UID,8)='" + csCode.Replace("'", "''") + "'";

                orderZTDishDT = JavaScriptInterop.Instance.executeQueryReturnTable(queryZT, null);
            }

            // Only the first matching line is rushed, even when several active lines match.
            if (Object.Equals(orderZTDishDT, null) || orderZTDishDT.Rows.Count <= 0)
            {
                return reqData[0] + Environment.NewLine + "未找到菜品，催菜失败！";
            }

            SysGroupUser uinfo = ManchineAndUser[requestHeader[1]];
            // One timestamp is shared by the inserted records and the updates, so they all carry
            // the same time.
            string res = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            //4.执行催叫
            string sql1 = "INSERT INTO OrderDishNoticeRecords(StoreID, OrderID, OrderZhuoTaiDishID,OrderPackageDishID, Notice, LastNotice, Bak, AddTime, AddUser) " +
                                    "SELECT StoreID,OrderID,UID,'','催'," +
                                    "case when DishStatusDesc = '' then '即' else DishStatusDesc end," +
                                    "'','" + res + "','" + uinfo.UID + "' FROM OrderZhuoTaiDish WHERE UID='" + orderZTDishDT.Rows[0]["UID"] + "'";
            // sql1 records the rush for the dish line and sql2 does so for each package detail row
            // under it. Both copy the current DishStatusDesc into LastNotice, using '即' when it is
            // empty.
            string sql2 = "INSERT INTO OrderDishNoticeRecords(StoreID, OrderID, OrderZhuoTaiDishID,OrderPackageDishID, Notice, LastNotice, Bak, AddTime, AddUser) " +
                                    "SELECT StoreID,OrderID,OrderZhuoTaiDishID,UID,'催'," +
                                    "case when DishStatusDesc = '' then '即' else DishStatusDesc end," +
                                    "'','" + res + "','" + uinfo.UID + "' FROM OrderPackageDishDetail WHERE OrderZhuoTaiDishID = '" + orderZTDishDT.Rows[0]["UID"] + "'";
            string sql3 = "UPDATE OrderZhuoTaiDish SET DishStatusDesc='催',UpdateUser='" + uinfo.UID + "',UpdateTime='" + res + "' WHERE UID='" + orderZTDishDT.Rows[0]["UID"] + "'";
            string sql4 = "UPDATE OrderPackageDishDetail SET DishStatusDesc = '催' WHERE OrderZhuoTaiDishID = '" + orderZTDishDT.Rows[0]["UID"] + "'";
            // The inserts come before the updates so they read DishStatusDesc before sql3 and sql4
            // overwrite it with '催'. Reordering would store '催' as the last notice.
            bool updateRes = DataManager.Instance.executeBatch(new string[] { sql1, sql2, sql3, sql4 });
            if (!updateRes)
            {
                WriteLine("催菜失败！", requestHeader[1]);
                return reqData[0] + Environment.NewLine + ztCode + "催菜失败！";
            }

            // Printing runs only after the batch reports success. The slip is keyed by the
            // OrderZhuoTai row's UID and carries the dish line's fields as a dictionary.
            PrintMethod printMethod = new PrintMethod();
            string dishName = "【" + orderZTDishDT.Rows[0]["DishName"].ToString().Trim() + "】催菜";
            printMethod.generateTongZhiDan(orderZTDT.Rows[0]["UID"].ToString(), "催菜通知单", dishName, Common.ToDictionary(orderZTDishDT.Rows[0]));
            printMethod.printIt();

            return reqData[0] + Environment.NewLine + "催菜成功！";
        }
    }
}
