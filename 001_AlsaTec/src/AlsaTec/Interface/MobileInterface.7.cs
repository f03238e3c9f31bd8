/*
 * Records a payment made from the mobile client against an order, then either finishes the order
 * or produces a bill. It also answers permission and pay-center queries, and serves call-number
 * data to display devices. A settlement first loads the order and its financial-subject row, and
 * maps that row to a type code from 0 to 4. It then builds a dialect-specific INSERT that is
 * skipped when the trade number is already recorded. That INSERT runs in one batch with an update
 * of the order's received total, then auto-finish and printing follow. Caller-supplied text placed
 * inside SQL quotes passes through EscapeSql, while amounts go through decimal.Parse.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Data;

using System.IO.Ports;

using System.Drawing.Imaging;
using Newtonsoft.Json;
using System.Collections;
using System.Management;
using System.IO.MemoryMappedFiles;

namespace AlsaTec.Interface
{
    /// <summary>
    /// 手机端接口
    /// </summary>
    public partial class MobileInterface
    {
        /// <summary>
        /// Follows the same steps as addNewJieSuan, except that AddUser and UpdateUser come from
        /// the caller's UserID instead of Common.getCurrentUserID(). It returns "" when the order
        /// is missing, the type code is not 0 to 4, or the batch fails. It returns "printok" after
        /// printing to a printer; otherwise it returns bill text built by PrintMethod.
        /// </summary>
        public string addNewJieSuan2(string orderID, string cwkmType, string tradeNo, string payMoney, string cardNum, string memberInfo, string shouDaoMoney, string cwkmID, string printType, string UserID)
        {
            // Equals(null, order) is the static object.Equals, so the early return happens only
            // when getOrderInfo gives back null.
            Dictionary<string, object> order = QianTai.getOrderInfo(orderID);
            if (Equals(null, order))
                return "";

            // Each value is escaped once here and then reused in several statements; escaping
            // again later would double the quotes a second time.
            tradeNo = EscapeSql(tradeNo);
            cardNum = EscapeSql(cardNum);
            memberInfo = EscapeSql(memberInfo);
            UserID = EscapeSql(UserID);

            DataRow caiwukemu = null;
            // When no BaseCaiWuKeMu row has this UID the table is empty, so Rows[0] throws and the
            // exception reaches the caller instead of a "" result.
            string str = "select * from BaseCaiWuKeMu where UID='" + EscapeSql(cwkmID) + "'";
            DataTable dtKongJian = JavaScriptInterop.Instance.executeQueryReturnTable(str, null);
            caiwukemu = dtKongJian.Rows[0];
            
            // The subject's name overrides the cwkmType the caller sent; a name outside these five
            // leaves the caller's value as it was.
            switch (caiwukemu["CWKMName"].ToString())
            {
                case "支付宝":cwkmType = "0";break;
                case "微支付": cwkmType = "1"; break;
                case "会员卡": cwkmType = "2"; break;
                case "现金": cwkmType = "3";break;
                case "银联商务": cwkmType = "4"; break;
            }

            // The CWKMTypeID mapping runs after the name mapping, so it wins when both match. For
            // example, a subject named 现金 with CWKMTypeID 1006 ends up as "0", not "3". The empty
            // catch covers a table that has no CWKMTypeID column, where the DataRow indexer throws
            // and the name mapping stands.
            try
            {
                switch (caiwukemu["CWKMTypeID"].ToString())
                {
                    case "1006": cwkmType = "0"; break;
                    case "1007": cwkmType = "1"; break;
                    case "1009": cwkmType = "2"; break;
                    case "1001": cwkmType = "3"; break;
                    case "1018": cwkmType = "4"; break;
                }
            }
            catch (Exception ex)
            { }

            // By this point caiwukemu is the row read from Rows[0], so this test passes whenever
            // the lookup above did not throw.
            if (!Equals(null, caiwukemu))
            {

                string sql = "";
                // For types 0, 1 and 4, duplicates are detected on Memo3 = tradeNo. Memo1 and
                // Memo2 are stored empty, ShouDaoMoney and ShiShouMoney both get payMoney, and
                // ZhaoLingMoney gets 0.
                if (Equals(cwkmType, "0") || Equals(cwkmType, "1") || Equals(cwkmType, "4"))
                {
                    // SQL Server gets IF NOT EXISTS … BEGIN INSERT … END. The other engine gets
                    // INSERT … SELECT … WHERE NOT EXISTS, which needs no control-flow syntax.
                    // Either way, resending the same tradeNo inserts nothing.
                    if (DataManager.usingSqlServer)
                    {
                        // Memo3 is compared after CAST to varchar(255), so only its first 255
                        // characters take part in the duplicate check.
                        sql = " if not exists(SELECT * FROM OrderJieSuan WHERE CAST(Memo3 AS varchar(255)) = '" + tradeNo.Trim() + "') ";
                        sql += " begin ";
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) ";
                        // StoreID is parsed to int and written back unquoted; a non-numeric
                        // StoreID throws FormatException before any SQL runs.
                        sql += " VALUES ('" + Guid.NewGuid().ToString("N") + "'," + int.Parse(caiwukemu["StoreID"].ToString()).ToString() + ",'" + EscapeSql(orderID) + "',";
                        sql += "'" + order["OrderCode"] + "',";
                        sql += "'" + caiwukemu["UID"] + "',";
                        sql += "'" + caiwukemu["CWKMName"] + "',";
                        // decimal.Parse follows the current culture, and a non-numeric payMoney
                        // throws here. The same parsed amount fills both the received and the
                        // actual-amount columns.
                        sql += "" + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + "," + 0 + "," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + ",";
                        // The values follow the column list: JieSuanType 0, JieSuanDesc 'FromAPP',
                        // JieSuanOrder 1, IsValid 1, empty Memo1 and Memo2, tradeNo as Memo3, then
                        // the user and local timestamps. DateTime.Now is read twice, so AddTime
                        // and UpdateTime can differ across a second boundary.
                        sql += "0,'FromAPP',1,1,'','','" + tradeNo.Trim() + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "')";
                        sql += "  end ";
                    }
                    else
                    {
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) ";
                        sql += " select '" + Guid.NewGuid().ToString("N") + "'," + int.Parse(caiwukemu["StoreID"].ToString()).ToString() + ",'" + EscapeSql(orderID) + "',";
                        sql += "'" + order["OrderCode"] + "',";
                        sql += "'" + caiwukemu["UID"] + "',";
                        sql += "'" + caiwukemu["CWKMName"] + "',";
                        sql += "" + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + "," + 0 + "," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + ",";
                        sql += "0,'FromAPP',1,1,'','','" + tradeNo.Trim() + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' ";
                        sql += " where not exists (SELECT * FROM OrderJieSuan WHERE CAST(Memo3 AS varchar(255)) = '" + tradeNo.Trim() + "')";
                    }
                }
                else if (Equals(cwkmType, "2"))
                {
                    if (DataManager.usingSqlServer)
                    {
                        sql = " if not exists(SELECT * FROM OrderJieSuan WHERE Memo2 = '" + tradeNo.Trim() + "') ";
                        sql += " begin ";
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) ";
                        sql += " VALUES ('" + Guid.NewGuid().ToString("N") + "'," + int.Parse(caiwukemu["StoreID"].ToString()).ToString() + ",'" + EscapeSql(orderID) + "',";
                        sql += "'" + order["OrderCode"] + "',";
                        sql += "'" + caiwukemu["UID"] + "',";
                        sql += "'" + caiwukemu["CWKMName"] + "',";
                        sql += "" + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + "," + 0 + "," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + ",";
                        sql += "0,'FromAPP',1,1,'" + cardNum + "','" + tradeNo.Trim() + "','" + memberInfo + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "')";
                        sql += "  end ";
                    }
                    else 
                    {
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) ";
                        sql += " select '" + Guid.NewGuid().ToString("N") + "'," + int.Parse(caiwukemu["StoreID"].ToString()).ToString() + ",'" + EscapeSql(orderID) + "',";
                        sql += "'" + order["OrderCode"] + "',";
                        sql += "'" + caiwukemu["UID"] + "',";
                        sql += "'" + caiwukemu["CWKMName"] + "',";
                        sql += "" + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + "," + 0 + "," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + ",";
                        sql += "0,'FromAPP',1,1,'" + cardNum + "','" + tradeNo.Trim() + "','" + memberInfo + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' ";
                        sql += " where not exists (SELECT * FROM OrderJieSuan WHERE Memo2 = '" + tradeNo.Trim() + "')";
                    }
                }
                else if (Equals(cwkmType, "3"))
                {
                    // Cash is the only type that takes shouDaoMoney. With payMoney "88.5" and
                    // shouDaoMoney "100", the change is 11.5. ShouDaoMoney gets 100, ZhaoLingMoney
                    // 11.5 and ShiShouMoney 88.5. A received amount below payMoney gives negative
                    // change as it stands.
                    decimal money = Common.parseFormattedFloatNum(decimal.Parse(payMoney));
                    decimal shoudao = Common.parseFormattedFloatNum(decimal.Parse(shouDaoMoney));
                    decimal zhaoling = Common.parseFormattedFloatNum(shoudao - money);

                    if (DataManager.usingSqlServer)
                    {
                        // The cash duplicate check also looks at Memo2, matching the member-card
                        // layout where tradeNo is stored in Memo2.
                        sql = " if not exists(SELECT * FROM OrderJieSuan WHERE Memo2 = '" + tradeNo.Trim() + "') ";
                        sql += " begin ";
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) ";
                        sql += " VALUES ('" + Guid.NewGuid().ToString("N") + "'," + int.Parse(caiwukemu["StoreID"].ToString()).ToString() + ",'" + EscapeSql(orderID) + "',";
                        sql += "'" + order["OrderCode"] + "',";
                        sql += "'" + caiwukemu["UID"] + "',";
                        sql += "'" + caiwukemu["CWKMName"] + "',";
                        sql += "" + shoudao.ToString() + "," + zhaoling.ToString() + "," + money.ToString() + ",";
                        sql += "0,'FromAPP',1,1,'" + cardNum + "','" + tradeNo.Trim() + "','" + memberInfo + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "')";
                        sql += "  end ";
                    }
                    else
                    {
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) ";
                        sql += " select '" + Guid.NewGuid().ToString("N") + "'," + int.Parse(caiwukemu["StoreID"].ToString()).ToString() + ",'" + EscapeSql(orderID) + "',";
                        sql += "'" + order["OrderCode"] + "',";
                        sql += "'" + caiwukemu["UID"] + "',";
                        sql += "'" + caiwukemu["CWKMName"] + "',";
                        sql += "" + shoudao.ToString() + "," + zhaoling.ToString() + "," + money.ToString() + ",";
                        sql += "0,'FromAPP',1,1,'" + cardNum + "','" + tradeNo.Trim() + "','" + memberInfo + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' ";
                        sql += " where not exists (SELECT * FROM OrderJieSuan WHERE Memo2 = '" + tradeNo.Trim() + "')";
                    }
                }

                // A cwkmType outside 0 to 4 leaves sql empty, and nothing is written.
                if (string.IsNullOrEmpty(sql))
                    return "";

                // The insert is placed before the total update so that the SUM below already
                // includes the new row. When the duplicate check skips the insert, the total is
                // simply recomputed unchanged.
                List<string> sqlList = new List<string>();
                sqlList.Add(sql);

                //计算出 结算后的实收合计值  =》BAK3
                string tempSql = "UPDATE OrderInfo SET BAK3=(SELECT CAST(IFNULL(SUM(ShiShouMoney),0) AS varchar) FROM OrderJieSuan WHERE OrderID = '" + EscapeSql(orderID) + "' AND IsValid = 1) WHERE UID = '" + EscapeSql(orderID) + "'";
                // BAK3 is set to the sum of ShiShouMoney over this order's IsValid = 1 rows, cast
                // to text. IFNULL makes an order with no such rows store "0".
                sqlList.Add(tempSql);

                if (DataManager.Instance.executeBatch(sqlList.ToArray()))
                {

                    bool finishOk = false;
                    // The order is finished automatically only when the system config
                    // IsAutoFinishOrderWhenMobile is "1" (default "0"), checkJieSuan passes and
                    // FinishOrder succeeds. Any other outcome falls back to the statement bill
                    // below.
                    if (Common.getSystemConfig("IsAutoFinishOrderWhenMobile", "0").Equals("1"))
                    {
                        if (QianTai.checkJieSuan(orderID))
                        {
                            if (QianTai.FinishOrder(orderID))
                            {
                                finishOk = true;
                            }
                        }
                    }

                    if (!finishOk)
                    {
                        PrintMethod pm = new PrintMethod();
                        // A printType of "2" sends the bill to a printer and returns "printok".
                        // Any other value returns 58 mm bill text for the phone to print. A null
                        // printType throws here.
                        if (printType.Equals("2"))
                        {
                            // Only the order's first table is used; an order with no table rows
                            // throws at index 0.
                            List<Dictionary<string, object>> OrderZhuoTais = QianTai.getOrderZhuoTaiList(orderID);
                            Dictionary<string, object> dic = QianTai.getOrderZhuoTaiBaseZhuoTaiID(OrderZhuoTais[0]["ZhuoTaiID"].ToString());
                            pm.generateDuiZhangDan(dic, 1, true);
                            pm.printIt();

                            return "printok";
                        }
                        else
                        {
                            return pm.getDuiZhangDanJu(orderID, E_PaperType.五十八毫米);
                        }
                    }
                    else
                    {
                        //结账单

                        PrintMethod pm = new PrintMethod();

                        // A finished order gets the checkout bill instead of the statement bill,
                        // again either printed or returned as text.
                        if (printType.Equals("2"))
                        {
                            pm.generateJieZhangDan(orderID, false, false, false, false);
                            pm.printIt();
                            return "printok";
                        }
                        else
                        {
                            return pm.getJieZhangDanJu(orderID, E_PaperType.五十八毫米, false, false, false, false);
                        }
                    }

                }
                else
                {
                    return "";
                }
            }
            else
                return "";
        }

        /// <summary>
        /// 新版本结算接口
        /// </summary>
        /// <param name="orderID">订单ID</param>
        /// <param name="cwkmType">财务科目类型：0=支付宝，1=微信，2=会员卡，3=现金，4=银联商务</param>
        /// <param name="tradeNo">流水号</param>
        /// <param name="payMoney">需支付的金额(结算金额)</param>
        /// <param name="cardNum">会员卡号码</param>
        /// <param name="memberInfo">会员信息</param>
        /// <param name="shouDaoMoney">收到的金额</param>
        /// <param name="cwkmID">财务科目ID</param>
        /// <param name="printType">打印类型：1=调用手机端打印，2=呼叫打印机打印</param>
        public string addNewJieSuan(string orderID, string cwkmType, string tradeNo, string payMoney, 
            string cardNum, string memberInfo, string shouDaoMoney, string cwkmID, string printType)
        {
            // Runs the same flow as addNewJieSuan2: lookup, type mapping, duplicate-guarded
            // insert, total update, then auto-finish and bill output. The only difference is that
            // the recording user comes from Common.getCurrentUserID() rather than a parameter.
            Dictionary<string, object> order = QianTai.getOrderInfo(orderID);
            if (Equals(null, order))
                return "";

            tradeNo = EscapeSql(tradeNo);
            cardNum = EscapeSql(cardNum);
            memberInfo = EscapeSql(memberInfo);

            DataRow caiwukemu = null;
            string str = "select * from BaseCaiWuKeMu where UID='" + EscapeSql(cwkmID) + "'";
            DataTable dtKongJian = JavaScriptInterop.Instance.executeQueryReturnTable(str, null);

            // As in addNewJieSuan2, an unknown cwkmID makes Rows[0] throw rather than return "".
            caiwukemu = dtKongJian.Rows[0];

            // The cwkmType passed in is only a fallback; the subject's name and then its
            // CWKMTypeID replace it whenever they match a known value.
            switch (caiwukemu["CWKMName"].ToString())
            {
                case "支付宝":cwkmType = "0";break;
                case "微支付": cwkmType = "1"; break;
                case "会员卡": cwkmType = "2"; break;
                case "现金": cwkmType = "3"; break;
                case "银联商务": cwkmType = "4"; break;
            }

            try
            {
                switch (caiwukemu["CWKMTypeID"].ToString())
                {
                    case "1006": cwkmType = "0"; break;
                    case "1007": cwkmType = "1"; break;
                    case "1009": cwkmType = "2"; break;
                    case "1001": cwkmType = "3"; break;
                    case "1018": cwkmType = "4"; break;
                }
            }
            catch (Exception ex)
            { }

            if (!Equals(null, caiwukemu))
            {

                string sql = "";
                // Alipay, WeChat and UnionPay-style payments (0, 1, 4) key their duplicate check
                // on Memo3, where the trade number is stored.
                if (Equals(cwkmType, "0") || Equals(cwkmType, "1") || Equals(cwkmType, "4"))
                {
                    if (DataManager.usingSqlServer)
                    {
                        sql = " if not exists(SELECT * FROM OrderJieSuan WHERE CAST(Memo3 AS varchar(255)) = '" + tradeNo.Trim() + "') ";
                        sql += " begin ";
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) ";
                        sql += " VALUES ('" + Guid.NewGuid().ToString("N") + "'," + int.Parse(caiwukemu["StoreID"].ToString()).ToString() + ",'" + EscapeSql(orderID) + "',";
                        sql += "'" + order["OrderCode"] + "',";
                        sql += "'" + caiwukemu["UID"] + "',";
                        sql += "'" + caiwukemu["CWKMName"] + "',";
                        sql += "" + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + "," + 0 + "," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + ",";
                        // Common.getCurrentUserID() and DateTime.Now are each called twice, so
                        // AddUser and UpdateUser come from separate calls, and the two timestamps
                        // can differ by a second.
                        sql += "0,'FromAPP',1,1,'','','" + tradeNo.Trim() + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "')";
                        sql += "  end ";
                    }
                    else
                    {
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) ";
                        sql += " select '" + Guid.NewGuid().ToString("N") + "'," + int.Parse(caiwukemu["StoreID"].ToString()).ToString() + ",'" + EscapeSql(orderID) + "',";
                        sql += "'" + order["OrderCode"] + "',";
                        sql += "'" + caiwukemu["UID"] + "',";
                        sql += "'" + caiwukemu["CWKMName"] + "',";
                        sql += "" + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + "," + 0 + "," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + ",";
                        sql += "0,'FromAPP',1,1,'','','" + tradeNo.Trim() + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' ";
                        sql += " where not exists (SELECT * FROM OrderJieSuan WHERE CAST(Memo3 AS varchar(255)) = '" + tradeNo.Trim() + "')";
                    }
                }
                else if (Equals(cwkmType, "2"))
                {
                    // The member-card branch keys on Memo2 and keeps the card number and member
                    // info in Memo1 and Memo3.
                    if (DataManager.usingSqlServer)
                    {
                        sql = " if not exists(SELECT * FROM OrderJieSuan WHERE Memo2 = '" + tradeNo.Trim() + "') ";
                        sql += " begin ";
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) ";
                        sql += " VALUES ('" + Guid.NewGuid().ToString("N") + "'," + int.Parse(caiwukemu["StoreID"].ToString()).ToString() + ",'" + EscapeSql(orderID) + "',";
                        sql += "'" + order["OrderCode"] + "',";
                        sql += "'" + caiwukemu["UID"] + "',";
                        sql += "'" + caiwukemu["CWKMName"] + "',";
                        sql += "" + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + "," + 0 + "," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + ",";
                        sql += "0,'FromAPP',1,1,'" + cardNum + "','" + tradeNo.Trim() + "','" + memberInfo + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "')";
                        sql += "  end ";
                    }
                    else
                    {
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) ";
                        sql += " select '" + Guid.NewGuid().ToString("N") + "'," + int.Parse(caiwukemu["StoreID"].ToString()).ToString() + ",'" + EscapeSql(orderID) + "',";
                        sql += "'" + order["OrderCode"] + "',";
                        sql += "'" + caiwukemu["UID"] + "',";
                        sql += "'" + caiwukemu["CWKMName"] + "',";
                        sql += "" + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + "," + 0 + "," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + ",";
                        sql += "0,'FromAPP',1,1,'" + cardNum + "','" + tradeNo.Trim() + "','" + memberInfo + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' ";
                        sql += " where not exists (SELECT * FROM OrderJieSuan WHERE Memo2 = '" + tradeNo.Trim() + "')";
                    }
                }
                else if (Equals(cwkmType, "3"))
                {
                    // Change is received minus payable. For example, payable 45 and received 50
                    // store ShouDaoMoney 50, ZhaoLingMoney 5 and ShiShouMoney 45.
                    decimal money = Common.parseFormattedFloatNum(decimal.Parse(payMoney));
                    decimal shoudao = Common.parseFormattedFloatNum(decimal.Parse(shouDaoMoney));
                    decimal zhaoling = Common.parseFormattedFloatNum(shoudao - money);

                    if (DataManager.usingSqlServer)
                    {
                        sql = " if not exists(SELECT * FROM OrderJieSuan WHERE Memo2 = '" + tradeNo.Trim() + "') ";
                        sql += " begin ";
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) ";
                        sql += " VALUES ('" + Guid.NewGuid().ToString("N") + "'," + int.Parse(caiwukemu["StoreID"].ToString()).ToString() + ",'" + EscapeSql(orderID) + "',";
                        sql += "'" + order["OrderCode"] + "',";
                        sql += "'" + caiwukemu["UID"] + "',";
                        sql += "'" + caiwukemu["CWKMName"] + "',";
                        sql += "" + shoudao.ToString() + "," + zhaoling.ToString() + "," + money.ToString() + ",";
                        sql += "0,'FromAPP',1,1,'" + cardNum + "','" + tradeNo.Trim() + "','" + memberInfo + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "')";
                        sql += "  end ";
                    }
                    else
                    {
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) ";
                        sql += " select '" + Guid.NewGuid().ToString("N") + "'," + int.Parse(caiwukemu["StoreID"].ToString()).ToString() + ",'" + EscapeSql(orderID) + "',";
                        sql += "'" + order["OrderCode"] + "',";
                        sql += "'" + caiwukemu["UID"] + "',";
                        sql += "'" + caiwukemu["CWKMName"] + "',";
                        sql += "" + shoudao.ToString() + "," + zhaoling.ToString() + "," + money.ToString() + ",";
                        sql += "0,'FromAPP',1,1,'" + cardNum + "','" + tradeNo.Trim() + "','" + memberInfo + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' ";
                        sql += " where not exists (SELECT * FROM OrderJieSuan WHERE Memo2 = '" + tradeNo.Trim() + "')";
                    }
                }

                // An unmatched type code ends the call with "" before anything is written.
                if (string.IsNullOrEmpty(sql))
                    return "";

                List<string> sqlList = new List<string>();
                sqlList.Add(sql);

                //计算出 结算后的实收合计值  =》BAK3
                string tempSql = "UPDATE OrderInfo SET BAK3=(SELECT CAST(IFNULL(SUM(ShiShouMoney),0) AS varchar) FROM OrderJieSuan WHERE OrderID = '" + EscapeSql(orderID) + "' AND IsValid = 1) WHERE UID = '" + EscapeSql(orderID) + "'";
                sqlList.Add(tempSql);

                if (DataManager.Instance.executeBatch(sqlList.ToArray()))
                {

                    bool finishOk = false;
                    // Auto-finish depends on the same config key and checks as in addNewJieSuan2.
                    if (Common.getSystemConfig("IsAutoFinishOrderWhenMobile", "0").Equals("1"))
                    {
                        if (QianTai.checkJieSuan(orderID))
                        {
                            if (QianTai.FinishOrder(orderID))
                            {
                                finishOk = true;
                            }
                        }
                    }

                    if (!finishOk)
                    {
                        PrintMethod pm = new PrintMethod();
                        if (printType.Equals("2"))
                        {
                            // The statement bill is generated from the first table linked to the
                            // order.
                            List<Dictionary<string, object>> OrderZhuoTais = QianTai.getOrderZhuoTaiList(orderID);

                            Dictionary<string, object> dic = QianTai.getOrderZhuoTaiBaseZhuoTaiID(OrderZhuoTais[0]["ZhuoTaiID"].ToString());
                            pm.generateDuiZhangDan(dic, 1, true);

                            pm.printIt();

                            return "printok";
                        }
                        else
                        {
                            return pm.getDuiZhangDanJu(orderID, E_PaperType.五十八毫米);
                        }
                    }
                    else
                    {
                        //结账单

                        PrintMethod pm = new PrintMethod();

                        if (printType.Equals("2"))
                        {
                            // After a finished order, the checkout bill is printed, or returned as
                            // 58 mm text when printType is not "2".
                            pm.generateJieZhangDan(orderID, false, false, false, false);
                            pm.printIt();
                            return "printok";
                        }
                        else
                        {
                            return pm.getJieZhangDanJu(orderID, E_PaperType.五十八毫米, false, false, false, false);
                        }
                    }
                }
                else
                {
                    return "";
                }
            }
            else
                return "";
        }

        /// <summary>
        /// Returns false when the current store ID is empty or the user lacks the 收银结算 right for
        /// that store. The || short-circuits, so int.Parse is never reached with an empty store ID;
        /// a non-empty, non-numeric ID still throws.
        /// </summary>
        public bool hasJieSuanRight(string userID)
        {
            //是否有收银结算权限
            if (string.IsNullOrEmpty(Common.getStoreID()) || !QianTai.hasRight(userID, int.Parse(Common.getStoreID()), QianTai.E_SYSTEM_RIGHT.收银结算))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The userID is not consulted; cash is allowed unless the IsAllowCash config is set to
        /// something other than "1", and a missing setting defaults to allowed.
        /// </summary>
        public bool hasPayCashMoneyRight(string userID)
        {
            return Common.getSystemConfig("IsAllowCash", "1").Equals("1");
        }

        //获取支付中心的地址
        public string getPayUrl()
        {
            return Settings.PayCenterUrl;
        }

        public string getCookie()
        {
            // The stored cookie of the current user is passed through Common.handleCookie before
            // it is returned.
            return Common.handleCookie(Settings.getCurrentUserCookie());
        }

        //获取最后一次呼叫号码的时间
        public string getLastJiaoHaoTime()
        {
            // MAX without GROUP BY always yields one row. IFNULL turns an empty JiaoHaoRecord
            // table into the 1970-01-01 value, which is then formatted like any real time.
            string sql = "SELECT IFNULL(max(UpdateTime),'1970-01-01') as UpdateTime FROM JiaoHaoRecord ";
            DataTable tb = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
            if (tb.Rows.Count > 0)
                return Convert.ToDateTime(tb.Rows[0]["UpdateTime"].ToString()).ToString("yyyy-MM-ddTHH:mm:ss");
            else return "";
        }

        //获取当前备餐菜信息列表
        public string getCallNumBeiCan()
        {
            try
            {
                // The window starts at the current meal-period begin time and lasts one day minus
                // one second. For example, a begin time of 10:00:00 on day D gives an end of
                // 09:59:59 on day D+1.
                DateTime dtNow = QianTai.getNowCanBieBeginTime();
                DateTime beginTime = dtNow;
                DateTime endTime = beginTime.AddDays(1).AddSeconds(-1);

                // Both bounds are written as yyyy-MM-ddTHH:mm:ss text, which is compared directly
                // against HisOrderBanCi.AddTime.
                string strBeginTime = beginTime.ToString("yyyy-MM-dd") + "T" + beginTime.ToString("HH:mm:ss");
                string strEndTime = endTime.ToString("yyyy-MM-dd") + "T" + endTime.ToString("HH:mm:ss");

                string condition = GetDishTypeAndDishShowCondition();

                // Lists tables from historical orders whose shift started inside the window,
                // excluding orders that already have an order-level call record (empty
                // OrderZhuoTaiDishUID and non-zero IsCallNumber). The dish joins let the
                // configured dish filter apply, and DISTINCT collapses the one-row-per-dish result
                // back to one row per table.
                string sql = " SELECT distinct HisOrderZhuoTai.UID,HisOrderZhuoTai.OrderID,HisOrderZhuoTai.ZhuoTaiName,HisOrderZhuoTai.AddTime " +
                      " FROM HisOrderZhuoTai  " +
                      " INNER JOIN HisOrderInfo ON HisOrderInfo.UID = HisOrderZhuoTai.OrderID  " +
                      " INNER JOIN HisOrderBanCi ON HisOrderBanCi.UID = HisOrderInfo.BanCiHaoID  " +
                      " INNER JOIN HisOrderZhuoTaiDish ON HisOrderZhuoTaiDish.OrderID = HisOrderInfo.UID  " +
                      " INNER JOIN BaseDish on BaseDish.UID = HisOrderZhuoTaiDish.DishID  " +
                      " INNER JOIN BaseDishType on BaseDish.TypeID = BaseDishType.UID  " +
                      " WHERE HisOrderBanCi.AddTime >= '" + strBeginTime + "' AND HisOrderBanCi.AddTime <= '" + strEndTime + "'  " +
                      " AND HisOrderZhuoTai.OrderID NOT IN(" +
                      "SELECT  OrderID FROM JiaoHaoRecord WHERE  " +
                      "OrderZhuoTaiDishUID = '' AND IsCallNumber <> 0) " + condition + " ORDER BY HisOrderZhuoTai.AddTime ";

                DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);

                if (dt.Rows.Count > 0)
                {
                    // The rows are returned as JSON; no rows, or any exception (which is logged),
                    // gives "".
                    return SqlLiteHelper.DateTableToJson(dt,false);
                }
                return "";
            }
            catch (Exception ex)
            {
                Log.WriteLog("MobileInterface getCallNumBeiCan():\r\n" + ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Builds an extra WHERE fragment from the comma-separated LocalParams values
        /// CallNumberDishType and CallNumberDish. It returns "" for no filter, either when neither
        /// setting exists or when anything throws.
        /// </summary>
        private string GetDishTypeAndDishShowCondition()
        {
            try
            {
                ArrayList TypeID = new ArrayList();
                ArrayList dishUID = new ArrayList();
                string typeSql = "select UID,IFNULL(value,'') as value from LocalParams where Name='CallNumberDishType'";
                DataTable typetb = DataManager.Instance.executeQueryReturnTable(typeSql, null);
                if (typetb.Rows.Count > 0)
                {
                    TypeID = new ArrayList(typetb.Rows[0]["value"].ToString().Split(','));
                }
                string dishsql = "select UID,IFNULL(value,'') as value from LocalParams where Name='CallNumberDish'";
                DataTable tb = DataManager.Instance.executeQueryReturnTable(dishsql, null);
                if (tb.Rows.Count > 0)
                {
                    dishUID = new ArrayList(tb.Rows[0]["value"].ToString().Split(','));
                }

                // A list's Count is 0 only when its LocalParams row is missing, because splitting
                // an empty value still yields one empty entry.
                if (TypeID.Count <= 0 && dishUID.Count <= 0)
                    return "";

                //导入菜品资料
                string str = " select dish.UID,dish.TypeID,dish.DishName " +
                                  " from BaseDish dish inner join BaseDishType dtype on dtype.UID=dish.TypeID " +
                                  " where (dtype.IsSelfHelp is null or dtype.IsSelfHelp=0) and dtype.IsEnable=1 " +
                                  " and (dish.IsSelfHelp is null or dish.IsSelfHelp=0) and dish.IsEnable=1 " +
                                  " order by dtype.PrintOrder,dish.DisplayOrder ";
                // Only enabled, non-self-service dishes in enabled, non-self-service types are
                // considered, ordered by type print order and then display order.
                DataTable dish = DataManager.Instance.executeQueryReturnTable(str, null);
                ArrayList newTyepID = new ArrayList();
                ArrayList newdishUID = new ArrayList();
                for (int i = 0; i < dish.Rows.Count; i++)
                {
                    DataRow dr = dish.Rows[i];
                    // A dish counts when its type is listed or the dish itself is listed; in both
                    // cases its type is added once to newTyepID.
                    if (TypeID.IndexOf(dr["TypeID"].ToString()) >= 0)
                    {
                        if (newTyepID.IndexOf(dr["TypeID"].ToString()) < 0) newTyepID.Add(dr["TypeID"].ToString());
                        // Under a listed type, a dish goes into newdishUID only when it is not
                        // also listed individually in CallNumberDish.
                        if (dishUID.IndexOf(dr["UID"].ToString()) < 0) newdishUID.Add(dr["UID"].ToString());
                    }
                    else
                    {
                        if (dishUID.IndexOf(dr["UID"].ToString()) >= 0)
                        {
                            if (newTyepID.IndexOf(dr["TypeID"].ToString()) < 0) newTyepID.Add(dr["TypeID"].ToString());
                            // A dish matched only by its own UID is always added here, since the
                            // inner test repeats the outer one.
                            if (dishUID.IndexOf(dr["UID"].ToString()) >= 0) newdishUID.Add(dr["UID"].ToString());
                        }
                    }

                }
                // Both lists are joined into quoted IN lists. For example, dishes a and b under
                // type t give " and BaseDish.UID in ('a','b')  and BaseDishType.UID in ('t') ". An
                // empty list becomes in (''). The cast works because ToArray(typeof(string))
                // returns a string[].
                string condition = " and BaseDish.UID in ('" + string.Join("','", (string[])newdishUID.ToArray(typeof(string))) + "') ";
                condition += " and BaseDishType.UID in ('" + string.Join("','", (string[])newTyepID.ToArray(typeof(string))) + "') ";
                return condition;
            }
            catch (Exception ex)
            {
                // Any failure drops the filter entirely, so the caller's query then covers all
                // dishes.
                return "";
            }
        }

        //获取当前日期内所有的叫号记录信息
        public string getAllJiaoHaoRecord(string machineID, string time)
        {
            // Missing arguments return readable Chinese messages instead of "", so callers cannot
            // treat every non-empty result as JSON.
            if (string.IsNullOrEmpty(machineID))
                return "设备号参数为空";

            if (string.IsNullOrEmpty(time))
                return "时间参数为空";

            // The time is normalized to the stored text format; an unparseable value throws
            // FormatException, which this method does not catch.
            time = Convert.ToDateTime(time).ToString("yyyy-MM-ddTHH:mm:ss");

            // Returns records updated at or after time that either have not yet been logged for
            // this machine in MachineJiaoHaoRecord and have IsCallNumber other than 2 or 3, or
            // have IsCallNumber 2 or 3, which are returned whether logged or not. Results are
            // oldest first.
            string sql = " SELECT * FROM JiaoHaoRecord " + " WHERE UpdateTime>='" + time + "' " + "AND ((UID NOT IN( " + " SELECT JiaoHaoRecordUID FROM" + "  MachineJiaoHaoRecord  " + " where MachineID='" + EscapeSql(machineID) + "' ) " + "  and IsCallNumber<>2 and IsCallNumber<>3) OR IsCallNumber=2 OR IsCallNumber=3)" + " ORDER BY UpdateTime";
            DataTable tb = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);

            if (tb.Rows.Count > 0)
                return SqlLiteHelper.DateTableToJson(tb,false);
            else return "";
        }

        //转义SQL字符串中的单引号
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays inside a SQL string literal; for
            // example, a'b becomes a''b. Null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
