/*
 * Serves a client with string or bool results for table-side work: DuiZhangDan and KeYongDan text
 * and printing, recording a payment against an order, reading table and order state, placing dish
 * orders, and reading user rights, discount settings and active GuQing dishes. Most methods build
 * SQL text by concatenation, pass each quoted value through EscapeSql, and run it through
 * JavaScriptInterop.Instance or DataManager.Instance. Writes that must land together are collected
 * into a list and handed to executeBatch. Results go back as JSON from ResponsedResult, ResultDate
 * or CaiPuResultDate objects, whose ResultType or result flag marks success, or as bare text;
 * failures are mostly logged and turned into an empty string, false or ResultType "0". Order and
 * ListAllZhuoTaiState hold the lock returned by DataManager.getLockedDataObject, so they run one
 * at a time with any other code that takes that lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace AlsaTec.Interface
{
    public class FlowInterface
    {
        /// <summary>
        /// Shared instance created when the type is first used. The constructor sets nothing, so
        /// clientConnectionID starts as null on this and on every other instance.
        /// </summary>
        public static FlowInterface Instance = new FlowInterface();

        public string clientConnectionID { get; set; }

        public FlowInterface()
        {

        }

        /// <summary>
        /// Doubles every single quote so the text can sit inside a '...' SQL literal; it adds no
        /// quotes itself, so every caller wraps the result in quotes. Any object is turned into
        /// text with ToString first, so O'Neil becomes O''Neil. A null input returns null, and
        /// concatenating a null string in C# adds nothing, so the SQL receives '' for that value.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }


        /// <summary>
        /// Always returns "1" and reads or changes no state.
        /// </summary>
        public string test()
        {
            return "1";
        }

        /// <summary>
        /// Returns its argument unchanged, null included.
        /// </summary>
        public string test1(string obj)
        {
            return obj;
        }

        #region 对账单模块

        /// <summary>
        /// Resolves the table to its OrderZhuoTai record through QianTai, then asks PrintMethod for
        /// that order's DuiZhangDan text on paper type E_PaperType.五十八毫米. A table without a record
        /// gives an empty string rather than an error. This passes the record's OrderID, while
        /// getKeYongDanJu passes the record's own UID.
        /// </summary>
        public string getDuiZhangDanJu(string zhuoTaiID)
        {
            Dictionary<string, object> orderZhuoTai = QianTai.getOrderZhuoTaiBaseZhuoTaiID(zhuoTaiID);
            if (object.Equals(orderZhuoTai, null))
                return "";

            PrintMethod printer = new PrintMethod();
            return printer.getDuiZhangDanJu(orderZhuoTai["OrderID"].ToString(), E_PaperType.五十八毫米);
        }

        /// <summary>
        /// Prints the DuiZhangDan for a table's order, then optionally closes the order account and
        /// records the DuiZhangDan state. Steps run in this order: generate, printIt, optional
        /// close, state record. Any exception, including int.Parse failing on a non-numeric
        /// printNum, is logged and returns false. Steps that finished before the throw, such as a
        /// completed print, stay done.
        /// </summary>
        public bool PrintDuiZhangDan(string zhuoTaiID, string printNum)
        {
            try
            {
                Dictionary<string, object> orderZhuoTai = QianTai.getOrderZhuoTaiBaseZhuoTaiID(zhuoTaiID);
                if (object.Equals(orderZhuoTai, null))
                    return false;

                PrintMethod printer = new PrintMethod();

                // Unlike getDuiZhangDanJu, which passes only the OrderID, this call receives the
                // whole OrderZhuoTai record dictionary. printNum must parse as an int here, and
                // the document must be generated before printIt is called.
                printer.generateDuiZhangDan(orderZhuoTai, int.Parse(printNum),true);
                printer.printIt();

                //对账单操作，相当于提高权限，打印后可以直接做结账操作了
                if (Common.getSystemConfig("PrintDuiZhangDanRelateCloseOrder", "0").Equals("1"))
                {
                    JavaScriptInterop.Instance.closeOrderAccount(orderZhuoTai["OrderID"].ToString());
                }

                //视为只要打印对账单，账单已对账
                QianTai.recordDuiZhangDanState(orderZhuoTai["OrderID"].ToString());  

				// Reached only when generating, printing, the optional close and the state record
				// all finished without throwing.
				return true;
            }
            catch (Exception err)
            {
                Log.WriteLog("MobileInterface PrintDuiZhangDan() : \r\n" + err.ToString());
                return false;
            }
        }

        #endregion

        #region 可用单模块
        /// <summary>
        /// Same lookup and empty-string rule as getDuiZhangDanJu, but PrintMethod receives the
        /// OrderZhuoTai record's UID, not its OrderID.
        /// </summary>
        public string getKeYongDanJu(string zhuoTaiID)
        {
            Dictionary<string, object> orderZhuoTai = QianTai.getOrderZhuoTaiBaseZhuoTaiID(zhuoTaiID);
            if (object.Equals(orderZhuoTai, null))
                return "";

            PrintMethod printer = new PrintMethod();
            return printer.getKeYongDanJu(orderZhuoTai["UID"].ToString(), E_PaperType.五十八毫米);
        }

        /// <summary>
        /// Prints printNum copies of the KeYongDan for the table's record. Unlike PrintDuiZhangDan,
        /// it neither closes the order nor records any state. An unknown table returns false. Any
        /// exception is logged and returns false.
        /// </summary>
        public bool PrintKeYongDan(string zhuoTaiID, string printNum)
        {
            try
            {
                Dictionary<string, object> orderZhuoTai = QianTai.getOrderZhuoTaiBaseZhuoTaiID(zhuoTaiID);
                if (object.Equals(orderZhuoTai, null))
                    return false;

                PrintMethod printer = new PrintMethod();

                // The third argument is true only when IsPrintMobileKYDFromQianTaiPrinter is
                // exactly "0". With the fallback "1", or any other value, it is false. The last
                // argument is always false.
                printer.generateKeYongDan(orderZhuoTai["UID"].ToString(), int.Parse(printNum), 
                    Common.getSystemConfig("IsPrintMobileKYDFromQianTaiPrinter", "1").Equals("0"),false);
                printer.printIt();
                return true;
            }
            catch (Exception err)
            {
                Log.WriteLog("MobileInterface PrintKeYongDan() : \r\n" + err.ToString());
                return false;
            }
        }

        #endregion

        #region 结算

        /// <summary>
        /// Records one payment row in OrderJieSuan, refreshes the order's BAK3 paid total,
        /// optionally finishes the order, and returns receipt text. cwkmType picks a settlement
        /// method: "0" and "1" use a trade number kept in Memo3, "2" is member payment with tradeNo
        /// in Memo2, and "3" is cash with change worked out. Any other code leaves cwkmInfo null
        /// and returns an empty string. There is no try block, so decimal.Parse or int.Parse
        /// failing on bad input throws to the caller before anything is written.
        /// </summary>
        public string addJieSuan(string orderID,string cwkmType, string tradeNo, string payMoney, string cardNum, string memberInfo, string shouDaoMoney)
        {
            //不能重复获取参数
            Dictionary<string, object> orderInfo = QianTai.getOrderInfo(orderID);

            // An unknown order returns an empty string before any settlement-method lookup or
            // message.
            if (object.Equals(null, orderInfo))
                return "";

            //获取参数
            DataRow cwkmInfo = null;

            // Each type code maps to one fixed name passed to QianTai.getSpecialCWKM. When that
            // method is not found, a message is shown through JavaScriptInterop and an empty
            // string is returned, so nothing is written.
            if (object.Equals(cwkmType, "0"))
            {
                cwkmInfo = QianTai.getSpecialCWKM("支付宝");
                if (object.Equals(null, cwkmInfo))
                {
                    JavaScriptInterop.Instance.showMsg("未找到结算方式'支付宝'");
                    return string.Empty;
                }
            }
            else if (object.Equals(cwkmType, "1"))
            {
                cwkmInfo = QianTai.getSpecialCWKM("微支付");
                if (object.Equals(null, cwkmInfo))
                {
                    JavaScriptInterop.Instance.showMsg("未找到结算方式'微支付'");
                    return string.Empty;
                }
            }
            else if (object.Equals(cwkmType, "2"))
            {
                cwkmInfo = QianTai.getSpecialCWKM("会员卡");
                if (object.Equals(null, cwkmInfo))
                {
                    JavaScriptInterop.Instance.showMsg("未找到结算方式'会员卡'");
                    return string.Empty;
                }
            }
            else if(object.Equals(cwkmType,"3"))
            {
                cwkmInfo = QianTai.getSpecialCWKM("现金");
                if (object.Equals(null, cwkmInfo))
                {
                    JavaScriptInterop.Instance.showMsg("未找到结算方式'现金'");
                    return string.Empty;
                }
            }
            

            // cwkmInfo is non-null only for codes "0" to "3" whose settlement method was found.
            // Every other case goes straight to the final empty return.
            if (!object.Equals(null, cwkmInfo))
            {
                string sqlInsert = "";

                // For these two codes, both SQL forms insert the row only when no OrderJieSuan row
                // already holds this trimmed tradeNo in Memo3, so resending the same payment adds
                // nothing. ShouDaoMoney and ShiShouMoney both receive payMoney, ZhaoLingMoney is
                // 0, Memo1 and Memo2 are empty, and JieSuanDesc is 'FromAPP'.
                if (object.Equals(cwkmType, "0") || object.Equals(cwkmType, "1")) //支付宝，微信
                {
                    // The SQL Server form wraps a VALUES insert in a T-SQL IF NOT EXISTS ... BEGIN
                    // ... END block. The other form below reaches the same result with a single
                    // INSERT ... SELECT statement.
                    if (DataManager.usingSqlServer) // 可以重复操作
                    {
                        // Memo3 is cast to varchar(255) before it is compared, so a stored value
                        // longer than 255 characters is cut and cannot equal a longer tradeNo
                        // literal.
                        sqlInsert = " if not exists(SELECT * FROM OrderJieSuan WHERE CAST(Memo3 AS varchar(255)) = '" + EscapeSql(tradeNo.Trim()) + "') ";  //外部单号应该不会重复，用此号判断
                        sqlInsert += " begin ";
                        // StoreID goes through int.Parse and back to text, so a non-integer
                        // StoreID throws here. Money values go in unquoted as decimal text. Time
                        // stamps use a T separator. AddUser and UpdateUser both receive the
                        // current user ID, and the row is written with IsValid 1.
                        sqlInsert += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, "
                                + "ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) "
                                + " VALUES ('" + System.Guid.NewGuid().ToString("N") + "',"
                                + int.Parse(cwkmInfo["StoreID"].ToString()).ToString() + ",'" + EscapeSql(orderID) + "','" + EscapeSql(orderInfo["OrderCode"]) + "','"
                                + EscapeSql(cwkmInfo["UID"]) + "','" + EscapeSql(cwkmInfo["CWKMName"]) + "',"
                                + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + ",0,"
                                + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + ",0,'FromAPP',1,1,'','','" + EscapeSql(tradeNo.Trim()) + "','"
                                + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "')";
                        sqlInsert += "  end ";
                    }
                    else
                    {
                        // Builds an INSERT ... SELECT of constant values with a WHERE NOT EXISTS
                        // clause. It inserts zero or one row under the same duplicate rule as the
                        // SQL Server block. It appends to the still-empty sqlInsert.
                        sqlInsert += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, "
                                + "ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) "
                                + " select '" + System.Guid.NewGuid().ToString("N") + "',"
                                + int.Parse(cwkmInfo["StoreID"].ToString()).ToString() + ",'" + EscapeSql(orderID) + "','" + EscapeSql(orderInfo["OrderCode"]) + "','"
                                + EscapeSql(cwkmInfo["UID"]) + "','" + EscapeSql(cwkmInfo["CWKMName"]) + "',"
                                + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + ",0,"
                                + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + ",0,'FromAPP',1,1,'','','" + EscapeSql(tradeNo.Trim()) + "','"
                                + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' ";
                        sqlInsert += " where not exists (SELECT * FROM OrderJieSuan WHERE CAST(Memo3 AS varchar(255)) = '" + EscapeSql(tradeNo.Trim()) + "')";
                    }
                }
                else if (object.Equals(cwkmType, "2")) //会员
                {
                    if (DataManager.usingSqlServer)
                    {
                        // For member payments the trimmed tradeNo goes into Memo2, cardNum into
                        // Memo1 and memberInfo into Memo3. Duplicates are detected on Memo2 only,
                        // and Memo2 is compared without the varchar cast used for the Memo3 check.
                        sqlInsert = " if not exists(SELECT * FROM OrderJieSuan WHERE Memo2 = '" + EscapeSql(tradeNo.Trim()) + "') ";  //会员名称不知道是否会重复
                        sqlInsert += " begin ";
                        sqlInsert += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, "
                                + "ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) "
                                + " VALUES ('" + System.Guid.NewGuid().ToString("N") + "',"
                                + int.Parse(cwkmInfo["StoreID"].ToString()).ToString() + ",'" + EscapeSql(orderID) + "','" + EscapeSql(orderInfo["OrderCode"]) + "','"
                                + EscapeSql(cwkmInfo["UID"]) + "','" + EscapeSql(cwkmInfo["CWKMName"]) + "',"
                                + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + ",0,"
                                + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + ",0,'FromAPP',1,1,'" + EscapeSql(cardNum) + "','" + EscapeSql(tradeNo.Trim()) + "','" + EscapeSql(memberInfo) + "','"
                                + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "')";
                        sqlInsert += "  end ";
                    }
                    else
                    {
                        sqlInsert += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, "
                                + "ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) "
                                + " select '" + System.Guid.NewGuid().ToString("N") + "',"
                                + int.Parse(cwkmInfo["StoreID"].ToString()).ToString() + ",'" + EscapeSql(orderID) + "','" + EscapeSql(orderInfo["OrderCode"]) + "','"
                                + EscapeSql(cwkmInfo["UID"]) + "','" + EscapeSql(cwkmInfo["CWKMName"]) + "',"
                                + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + ",0,"
                                + Common.parseFormattedFloatNum(decimal.Parse(payMoney)).ToString() + ",0,'FromAPP',1,1,'" + EscapeSql(cardNum) + "','" + EscapeSql(tradeNo.Trim()) + "','" + EscapeSql(memberInfo) + "','"
                                + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' ";
                        sqlInsert += " where not exists (SELECT * FROM OrderJieSuan WHERE Memo2 = '" + EscapeSql(tradeNo.Trim()) + "')";
                    }
                }
                else if (object.Equals(cwkmType, "3")) //现金
                {
                    // Change is the received amount minus the paid amount, each first passed
                    // through Common.parseFormattedFloatNum. For example, 100 received on 86.5
                    // paid gives ShouDaoMoney 100, ShiShouMoney 86.5 and ZhaoLingMoney 13.5, if
                    // the formatting leaves those values unchanged. Nothing here rejects a
                    // received amount below the paid one, so the change would be negative.
                    decimal shiShouMoney = Common.parseFormattedFloatNum(decimal.Parse(payMoney));
                    decimal shouDaoMoneyTemp = Common.parseFormattedFloatNum(decimal.Parse(shouDaoMoney));
                    decimal zhaoLingMoney = Common.parseFormattedFloatNum(shouDaoMoneyTemp - shiShouMoney);
                    if (DataManager.usingSqlServer)
                    {
                        // Cash rows use the same Memo2 duplicate test as member rows. Unlike the
                        // electronic codes, the three stored amounts can differ here.
                        sqlInsert = " if not exists(SELECT * FROM OrderJieSuan WHERE Memo2 = '" + EscapeSql(tradeNo.Trim()) + "') ";  //使用现金付款的是找零记录
                        sqlInsert += " begin ";
                        sqlInsert += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, "
                                + "ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) "
                                + " VALUES ('" + System.Guid.NewGuid().ToString("N") + "',"
                                + int.Parse(cwkmInfo["StoreID"].ToString()).ToString() + ",'" + EscapeSql(orderID) + "','" + EscapeSql(orderInfo["OrderCode"]) + "','"
                                + EscapeSql(cwkmInfo["UID"]) + "','" + EscapeSql(cwkmInfo["CWKMName"]) + "',"
                                + shouDaoMoneyTemp.ToString() + "," + zhaoLingMoney.ToString() + "," + shiShouMoney.ToString() + ",0,'FromAPP',1,1,'" + EscapeSql(cardNum) + "','" + EscapeSql(tradeNo.Trim()) + "','" + EscapeSql(memberInfo) + "','"
                                + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "')";
                        sqlInsert += "  end ";
                    }
                    else
                    {
                        sqlInsert += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, "
                                + "ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) "
                                + " select '" + System.Guid.NewGuid().ToString("N") + "',"
                                + int.Parse(cwkmInfo["StoreID"].ToString()).ToString() + ",'" + EscapeSql(orderID) + "','" + EscapeSql(orderInfo["OrderCode"]) + "','"
                                + EscapeSql(cwkmInfo["UID"]) + "','" + EscapeSql(cwkmInfo["CWKMName"]) + "',"
                                + shouDaoMoneyTemp.ToString() + "," + zhaoLingMoney.ToString() + "," + shiShouMoney.ToString() + ",0,'FromAPP',1,1,'" + EscapeSql(cardNum) + "','" + EscapeSql(tradeNo.Trim()) + "','" + EscapeSql(memberInfo) + "','"
                                + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' ";
                        sqlInsert += " where not exists (SELECT * FROM OrderJieSuan WHERE Memo2 = '" + EscapeSql(tradeNo.Trim()) + "')";
                    }
                }

                if (string.IsNullOrEmpty(sqlInsert))
                    return "";

                // The insert goes into the list first and the BAK3 update second, so the update's
                // SUM includes the new row when the batch runs its statements in list order.
                List<string> sqlArr = new List<string>();
                sqlArr.Add(sqlInsert);

                //update sql
                string sqlUpdate = "UPDATE OrderInfo SET BAK3=(SELECT CAST(IFNULL(SUM(ShiShouMoney),0) AS varchar) "
                                    + "FROM OrderJieSuan WHERE OrderID = '" + EscapeSql(orderID) + "' AND IsValid = 1) WHERE UID = '" + EscapeSql(orderID) + "'";
                sqlArr.Add(sqlUpdate);

                // When executeBatch reports failure, the method falls through to the final empty
                // return without printing or finishing.
                if (DataManager.Instance.executeBatch(sqlArr.ToArray()))
                {
                    bool finishedBill = false;
                    // The order is finished automatically only when IsAutoFinishOrderWhenMobile is
                    // exactly "1" and QianTai.checkJieSuan approves the order. Because &&
                    // short-circuits, checkJieSuan is not called when the config is off.
                    if (Common.getSystemConfig("IsAutoFinishOrderWhenMobile", "0").Equals("1")
                        && QianTai.checkJieSuan(orderID))
                    {
                        //结账
                        if (QianTai.FinishOrder(orderID))
                        {
                            finishedBill = true;
                        }
                    }

                    // Orders still open, including those where FinishOrder returned false, get
                    // DuiZhangDan text. Finished ones get JieZhangDan text, produced with four
                    // false flags.
                    if (!finishedBill)
                    {
                        PrintMethod printer = new PrintMethod();
                        return printer.getDuiZhangDanJu(orderID, E_PaperType.五十八毫米);
                    }

                    PrintMethod printJieZhangDanMethod = new PrintMethod();
                    return printJieZhangDanMethod.getJieZhangDanJu(orderID, E_PaperType.五十八毫米, false, false, false, false);
                }
            }

            return "";
        }

        #endregion

        #region 桌台模块


        #region 桌台结算可用函数
        /// <summary>
        /// Passes jieSuanMark "0", so a desk whose order has IsEnterPayQueue set is refused with an
        /// error.
        /// </summary>
        public string getRelatedOrderInfo(string deskID)
        {
            return getRelatedOrderInfoForZhuoTai(deskID, "0");
        }

        /// <summary>
        /// Builds a ResponsedResult for a desk through a chain of checks. Each failed check stops
        /// with its own errorInfo: no current user, unknown desk, desk Memo equal to "1", no
        /// OrderZhuoTai row, no OrderInfo row, or IsEnterPayQueue set unless jieSuanMark is "1".
        /// Error replies go through Common.serialToJson. The success reply goes through
        /// Common.ToJsonString, with result true and value holding the order data.
        /// </summary>
        public string getRelatedOrderInfoForZhuoTai(string deskID, string jieSuanMark)
        {
            ResponsedResult responseResult = new ResponsedResult();

            if (string.IsNullOrEmpty(Common.getCurrentUserID()))
            {
                responseResult.errorInfo = "前台还未登录";
                return Common.serialToJson(responseResult);
            }
            
            Dictionary<string, object> zhuoTaiInfo = QianTai.getBaseZhuoTai(deskID);

            if (zhuoTaiInfo == null)
            {
                responseResult.errorInfo = "未找到桌台";
                return Common.serialToJson(responseResult);
            }

            // Memo is read through ToString, so a DBNull Memo becomes empty text and passes this
            // check. Only the exact text "1" counts as locked.
            if (zhuoTaiInfo["Memo"].ToString().Equals("1"))
            {
                responseResult.errorInfo = "桌台已被锁定";
                return Common.serialToJson(responseResult);
            }

            string sql = "SELECT * FROM OrderZhuoTai WHERE ZhuoTaiID ='" + EscapeSql(deskID) + "'";
            DataTable orderZhuoTai = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);

            if (!(orderZhuoTai.Rows.Count > 0))
            {
                responseResult.errorInfo = "该桌台尚未开台";
                return Common.serialToJson(responseResult);
            }

            // If more than one OrderZhuoTai row matches the desk, only the first row's OrderID is
            // used.
            string orderID = orderZhuoTai.Rows[0]["OrderID"].ToString();
            sql = "SELECT * FROM OrderInfo  WHERE UID ='" + EscapeSql(orderID) + "'";
            DataTable orderInfo = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
            if (!(orderInfo.Rows.Count > 0))
            {
                responseResult.errorInfo = "未找到订单信息";
                return Common.serialToJson(responseResult);
            }


            // A jieSuanMark of "1" lets an order with IsEnterPayQueue set through, so the
            // settlement path can still load it.
            if (!object.Equals(jieSuanMark, "1")
                && Common.convertToBool(orderInfo.Rows[0]["IsEnterPayQueue"]))
            {
                responseResult.errorInfo = "该桌台订单已封账";
                return Common.serialToJson(responseResult);
            }

            OrderRelatedObject orderRelate = new OrderRelatedObject();
            orderRelate.orderInfo = Common.ToDictionary(orderInfo.Rows[0]);
            orderRelate.orderZhuoTai = Common.ToDictionary(orderZhuoTai.Rows[0]);
            // The orderInfo variable is reused for each later query result; the order row itself
            // was already copied into orderRelate above. Only the first OrderZheKou row whose BAK2
            // is not '0' is kept. When there is none, an empty dictionary is stored rather than
            // null, so the client always receives an object.
            sql = "SELECT * FROM OrderZheKou  WHERE OrderID ='" + EscapeSql(orderID) + "' AND BAK2 <> '0'";
            orderInfo = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
            if (orderInfo.Rows.Count > 0)
                orderRelate.orderZheKou = Common.ToDictionary(orderInfo.Rows[0]);
            else
                orderRelate.orderZheKou = new Dictionary<string, object>();

            // Only dishes with DishStatusID 1 are returned, the same filter the total update in
            // Order uses.
            sql = "SELECT * FROM OrderZhuoTaiDish  WHERE OrderID ='" + EscapeSql(orderID) + "' AND DishStatusID = 1";
            orderInfo = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
            orderRelate.orderDishList = Common.ToDictionaryList(orderInfo);

            sql = "SELECT * FROM OrderJieSuan  WHERE OrderID ='" + EscapeSql(orderID) + "' AND IsValid = 1";
            orderInfo = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
            orderRelate.orderJieSuanList = Common.ToDictionaryList(orderInfo);

            responseResult.result = true;
            // The whole OrderRelatedObject is serialized to a string and then embedded as the
            // value field, so the client has to parse value a second time.
            responseResult.value = Common.ToJsonString(orderRelate);
            return Common.ToJsonString(responseResult);
        }


        /// <summary>
        /// Returns one table's BaseZhuoTai row joined to its TMLCName and description, plus columns
        /// filled here. The INNER JOIN drops a table whose TMLCID matches no BaseTingMianLouCeng
        /// row, and the reply is then an empty table with ResultType still "1". No exception is
        /// caught here.
        /// </summary>
        public string GetZhuoTaiInfo(string zhuoTaiID)
        {
            string sql = "SELECT BaseZhuoTai.*, BaseTingMianLouCeng.TMLCName, BaseTingMianLouCeng.Description as TMLCDesc " +
                         "FROM  BaseZhuoTai  INNER JOIN BaseTingMianLouCeng ON BaseZhuoTai.TMLCID = BaseTingMianLouCeng.UID " +
                         "WHERE BaseZhuoTai.UID = '" + EscapeSql(zhuoTaiID) + "'";

            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null);


            // The extra columns are added before the row check, so the JSON has the same columns
            // whether or not the table was found.
            dt.Columns.Add(new DataColumn("ZT_OrderInfo", System.Type.GetType("System.Int32")));
            dt.Columns.Add(new DataColumn("GuQingInfo", System.Type.GetType("System.String")));
            dt.Columns.Add(new DataColumn("IsEnterPayQueue", System.Type.GetType("System.Int32")));
            dt.Columns.Add(new DataColumn("IsLocked", System.Type.GetType("System.Int32")));


            if (dt.Rows.Count > 0)
            {
                sql = "SELECT OrderZhuoTai.*,OrderInfo.IsEnterPayQueue FROM OrderZhuoTai " +
                          "INNER JOIN OrderInfo ON OrderZhuoTai.OrderID = OrderInfo.UID WHERE ZhuoTaiID = '" + EscapeSql(zhuoTaiID) + "'";

                DataTable orderZhuoTai = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);

                if (orderZhuoTai.Rows.Count > 0)
                {
                    // ZT_OrderInfo is 2 when the table has an OrderZhuoTai row joined to an
                    // OrderInfo row, and 0 otherwise. IsEnterPayQueue is copied from the first
                    // joined order row, or set to 0.
                    dt.Rows[0]["ZT_OrderInfo"] = 2;  //有订单信息
                    dt.Rows[0]["IsEnterPayQueue"] = orderZhuoTai.Rows[0]["IsEnterPayQueue"];
                }
                else
                {
                    dt.Rows[0]["ZT_OrderInfo"] = 0;
                    dt.Rows[0]["IsEnterPayQueue"] = 0;
                }

                // IsLocked comes from QianTai.IsLockedZhuoTai. This check is separate from the
                // Memo value that getRelatedOrderInfoForZhuoTai reads.
                dt.Rows[0]["IsLocked"] = QianTai.IsLockedZhuoTai(zhuoTaiID) ? 1 : 0;
            }
            


            ResultDate rd = new ResultDate();
            rd.ResultType = "1";
            rd.Message = "";
            rd.TableList = SqlLiteHelper.DateTableToJson(dt,false);

            return Common.ToJsonString(rd);
        }

        /// <summary>
        /// Lists every enabled table, with Status '1' when an OrderZhuoTai row links to it and '0'
        /// otherwise, and BillID holding that OrderID or ''. Rows are ordered by floor UID and
        /// display ID. The whole query runs under the shared data lock. Any exception is logged and
        /// returns ResultType "0" with an empty TableList.
        /// </summary>
        public string ListAllZhuoTaiState(string Status)
        {

            try
            {
                lock (DataManager.getLockedDataObject())
                {

                    // The inner query is wrapped as a derived table so the computed Status alias
                    // can be filtered in an outer WHERE. The LEFT JOINs keep tables with no order,
                    // floor or type. A table linked to two OrderZhuoTai rows appears twice. tUID
                    // and zDisplayID repeat TMLCID and DisplayID under names that the ORDER BY
                    // uses.
                    string sql = " select * from (" +
                                               " select z.UID as TableID, case IFNULL(oz.OrderID,'') when '' then '0' else '1' end as Status, IFNULL(oz.OrderID,'') as  BillID,z.ZTName,z.DisplayID,t.UID as TMLCID,t.TMLCName,z.ZhuoTaiType as ZhuoTaiTypeID,x.Name as ZhuoTaiTypeName,t.UID as tUID,z.DisplayID as zDisplayID,z.Memo " +
                                                        " from BaseZhuoTai as z left join OrderZhuoTai as oz on z.UID= oz.ZhuoTaiID left join BaseTingMianLouCeng as t on t.UID=z.TMLCID left join BaseXiaoFeiLeiXing as x on z.ZhuoTaiType=x.UID where z.IsEnable='1'" +
                                " )a ";

                    // A null or empty Status returns tables in both states. Any other value keeps
                    // only rows whose Status text equals it exactly.
                    if (!string.IsNullOrEmpty(Status))
                    {
                        sql = sql + " where Status='" + EscapeSql(Status) + "' ";
                    }

                    sql += " order by tUID,zDisplayID " ;

                    DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                    ResultDate rd = new ResultDate();
                    rd.ResultType = "1";
                    rd.Message = "";
                    rd.TableList = SqlLiteHelper.DateTableToJson(dt,false);

                    return Common.ToJsonString(rd);
                }
                
            }
            catch (Exception ex)
            {
                ResultDate rd = new ResultDate();
                rd.ResultType = "0";
                rd.Message = "请求数据错误";
                rd.TableList = "";
                Log.WriteLog("CaiPuInterface" + ex.ToString());
                return Common.ToJsonString(rd);
            }
        }

        #endregion

        #region 菜蒲下单

        /// <summary>
        ///  带流水号下单，同一流水号不重复下单
        /// </summary>
        /// <param name="lsh">流水号</param>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public string OrderWithLSH(string lsh,string jsonStr)
        {
            // A non-empty lsh that Common.containsLSH already knows returns the saved result
            // without placing the order again. Otherwise Order runs, and its result is stored
            // under lsh only when it parses with ResultType "1". If parsing throws, the raw result
            // is logged and stored anyway, so that text is what a later call with the same lsh
            // gets back.
            string str;
            if (!string.IsNullOrEmpty(lsh) && Common.containsLSH(lsh, out str))
                return str;

            string result = Order(jsonStr);
            try
            {
                CaiPuResultDate resultModel = Common.ToObject<CaiPuResultDate>(result);
                if (!object.Equals(resultModel, null)
                    && object.Equals(resultModel.ResultType, "1"))
                    Common.insertLSH(lsh, result);
            }
            catch(Exception ex)
            {
                Log.WriteLog("FlowInterface OrderWithLSH():\r\n" + ex.ToString());
                Common.insertLSH(lsh, result);
            }

            return result;
        }

        /// <summary>
        /// Places the dishes of a JSON CaiPuOrder on a table, all under the shared data lock. It
        /// rejects the order after the daily balance, for an unknown or locked table, or when the
        /// table's existing order is sealed. A table with no OrderZhuoTai record gets that record
        /// and an OrderInfo row; otherwise the existing order is reused. Each dish is either
        /// refused into failDishes or queued as SQL, and the queue runs as one batch.
        /// QianTai.SongDanAndPrint then handles the new dishes, and the order totals and table
        /// state are refreshed.
        /// </summary>
        public string Order(string jsonStr)
        {
            // An empty jsonStr is refused before the lock is taken. This reply is a ResultDate,
            // not the CaiPuResultDate used everywhere else in Order.
            if (string.IsNullOrEmpty(jsonStr))
            {
                ResultDate rd = new ResultDate();
                rd.ResultType = "0";
                rd.Message = "参数不能为空";
                rd.TableList = "";
                return Common.ToJsonString(rd);
            }

            lock (DataManager.getLockedDataObject())
            {
                // 订单流水号
                string onlyNumber = System.Math.Abs(System.Guid.NewGuid().GetHashCode()).ToString().Substring(0, 4);
                // New IDs for the order and its table record are made on every call. When the
                // table already has an order, orderID and orderZTID are replaced below by the
                // existing record's values.
                string orderDaily = QianTai.genOrderCode();
                string orderID = System.Guid.NewGuid().ToString("N");
                string orderZTID = System.Guid.NewGuid().ToString("N");

                string strUserID = "";
                string strUserName = "";
                decimal ordermoney = 0;
                string tmlcID = "";
                string OrderZhuoTaiDishID = "";
                string OrderZhuoTaiDishID2 = "";

                bool isFirstOrder = true;

                try
                {
                    CaiPuOrder cpOrder = Common.ToObject<CaiPuOrder>(jsonStr);
                    // The daily-balance check runs after parsing, so malformed jsonStr reaches the
                    // outer catch first. Its reply is a literal string in a different shape from
                    // the other replies.
                    if (QianTai.isFinishDailyBalance())
                        return "{success:false, error:\"您今天已经完成日结操作！\"}";

                    Dictionary<string, object> baseZhuoTai = QianTai.getBaseZhuoTai(cpOrder.TableID);
                    if (object.Equals(null, baseZhuoTai))
                    {
                        CaiPuResultDate resultModel = new CaiPuResultDate();
                        resultModel.ResultType = "0";
                        resultModel.Message = "未找到桌台";
                        resultModel.BillID = "";
                        resultModel.Data = "";
                        return Common.ToJsonString(resultModel);
                    }

                    if (QianTai.IsLockedZhuoTai(cpOrder.TableID))
                    {
                        CaiPuResultDate resultModel = new CaiPuResultDate();
                        resultModel.ResultType = "0";
                        resultModel.Message = "桌台已被锁定";
                        resultModel.BillID = "";
                        resultModel.Data = "";
                        return Common.ToJsonString(resultModel);
                    }

                    // Dishes is itself a JSON string inside the order JSON and is parsed a second
                    // time here.
                    List<CaiPuBillDish> dishDatas = Common.ToObject<List<CaiPuBillDish>>(cpOrder.Dishes);

                    // 服务员ID和服务员姓名
                    strUserID = cpOrder.OrderPerson;
                    // Rows[0] throws when OrderPerson matches no SysGroupUser row. The outer catch
                    // then returns the general failure, and nothing has been written yet.
                    String _str_1 = "select TrueName from SysGroupUser where UID='" + EscapeSql(strUserID) + "'";
                    strUserName = JavaScriptInterop.Instance.executeQueryReturnTable(_str_1, null).Rows[0]["TrueName"].ToString();

                    // 开始落单哦...
                    string sqlInsertOrderZhuoTai = "";
                    string sqlInsertOrderInfo = "";
                    string sqlInsertOrderZhuoTaiDish = "";


                    List<string> sqlArr = new List<string>();

                    Dictionary<string, object> orderZhuoTaiRecord = QianTai.getOrderZhuoTaiBaseZhuoTaiID(cpOrder.TableID);
                    // Whether an OrderZhuoTai record exists decides if this call opens the table
                    // or adds dishes to its current order.
                    isFirstOrder = object.Equals(orderZhuoTaiRecord, null);

                    if (isFirstOrder)
                    {
                        //该桌台第一单
                        String _str_2 = "select TMLCID from BaseZhuoTai where UID='" + EscapeSql(cpOrder.TableID) + "'";
                        // TMLCID and ZTName are read from the same BaseZhuoTai row with two
                        // queries. tmlcID is later written into the OrderInfo insert, which is
                        // added after the dish loop.
                        tmlcID = JavaScriptInterop.Instance.executeQueryReturnTable(_str_2, null).Rows[0]["TMLCID"].ToString();

                        String _str_3 = "select ZTName from BaseZhuoTai where UID='" + EscapeSql(cpOrder.TableID) + "'";
                        string ztName = JavaScriptInterop.Instance.executeQueryReturnTable(_str_3, null).Rows[0]["ZTName"].ToString();

                        // 桌台
                        sqlInsertOrderZhuoTai = " INSERT INTO OrderZhuoTai (UID,StoreID,OrderID,ZhuoTaiID,ZhuoTaiName,ZTPeopleNum,ZhuoTaiDishOrder,Memo,AddUser,AddTime,UpdateUser,UpdateTime,BAK1,BAK2) ";
                        // The table record takes ZTPeopleNum from Person and Memo from Comment.
                        // AddUser gets the waiter's name and UpdateUser the waiter's ID.
                        // ZhuoTaiDishOrder is fixed at '1'.
                        sqlInsertOrderZhuoTai += " VALUES('" + orderZTID + "','" + Common.getStoreID() + "','" + orderID + "','" + EscapeSql(cpOrder.TableID) + "','" + EscapeSql(ztName) + "', ";
                        sqlInsertOrderZhuoTai += " '" + EscapeSql(cpOrder.Person) + "','1','" + EscapeSql(cpOrder.Comment) + "','" + EscapeSql(strUserName) + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','" + EscapeSql(strUserID) + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','','') ";

                        sqlArr.Add(sqlInsertOrderZhuoTai);
                    }
                    else
                    {
                        //该桌台已存在
                        orderID = orderZhuoTaiRecord["OrderID"].ToString();
                        orderZTID = "";
                        orderZTID = orderZhuoTaiRecord["UID"].ToString();

                        // An order with IsEnterPayQueue set stops here and nothing is written. A
                        // missing OrderInfo record is not treated as sealed, so ordering goes on.
                        Dictionary<string, object> orderRecord = QianTai.getOrderInfo(orderZhuoTaiRecord["OrderID"].ToString());
                        if (!object.Equals(orderRecord, null)
                            && Common.convertToBool(orderRecord["IsEnterPayQueue"]))
                        {
                            CaiPuResultDate resultModel = new CaiPuResultDate();
                            resultModel.ResultType = "0";
                            resultModel.Message = "该桌台订单已封账，无法继续点菜";
                            resultModel.BillID = "";
                            resultModel.Data = "";
                            return Common.ToJsonString(resultModel);
                        }

                    }

                    // Counts accepted dishes from 1 within this call, and each value becomes that
                    // dish's BatchID. A later call on the same table starts again from 1.
                    int _dish_orderID = 0;
                    string date = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    // GuQing rows active now are loaded once for the whole order. The time is
                    // compared as text in the same T-separated format that GetNowGuQingCaiPin
                    // uses.
                    string sql_GuQingCaiPin = " select * from OrderGuQing where ('" + date + "' between GQStartTime and GQEndTime) ";
                    DataTable dataT = JavaScriptInterop.Instance.executeQueryReturnTable(sql_GuQingCaiPin, null);
                    List<CaiPuFailOrderDish> failDishes = new List<CaiPuFailOrderDish>();

                    // 下单
                    foreach (CaiPuBillDish dish in dishDatas)
                    {
                        // ordermoney is set to 0 before each dish and then holds that dish's line
                        // total.
                        ordermoney = 0;

                        //是否属于估清菜品
                        bool isGuQing=false;
                        // A dish whose DishID matches a GuQing row is refused when the remaining
                        // DishNumber is 0 or less than the ordered Amount. With 3 left, an Amount
                        // of 5 fails with a message showing 3 and the unit, while an Amount of 3
                        // passes. Several matching rows can each add a failure entry for the same
                        // dish. Accepted dishes do not reduce DishNumber here.
                        foreach (DataRow gqItem in dataT.Rows)
                        {
                            String guqingid = gqItem["DishID"].ToString();
                            String gqBillDishId = dish.BillDishID;
                            Decimal gqnum = System.Convert.ToDecimal(gqItem["DishNumber"].ToString());
                            if (dish.DishID.Equals(guqingid))
                            {
                                if(gqnum == 0)
                                {
                                    isGuQing = true;
                                    CaiPuFailOrderDish failDish = new CaiPuFailOrderDish();
                                    failDish.DishID = guqingid;
                                    failDish.BillDishID = gqBillDishId;
                                    failDish.DishName = dish.Name;
                                    failDish.ErrorMessage = "菜品已估清";
                                    failDishes.Add(failDish);
                                }
                                else if(gqnum < (System.Convert.ToDecimal(dish.Amount)))
                                {
                                    isGuQing = true;
                                    CaiPuFailOrderDish failDish = new CaiPuFailOrderDish();
                                    failDish.DishID = guqingid;
                                    failDish.BillDishID = gqBillDishId;
                                    failDish.DishName = dish.Name;
                                    failDish.ErrorMessage = "下单数量大于估清数量，目前还剩" + gqnum.ToString() + dish.Unit;
                                    failDishes.Add(failDish);
                                }
                            }
                        }

                        if (isGuQing)
                            continue;

                        // Existence is checked in BaseDish by BillDishID with IsEnable=1, while
                        // the type lookups below use DishID. A missing or disabled dish is
                        // recorded as failed and skipped, and the rest of the order goes on.
                        string Sql = "select * from BaseDish where IsEnable=1 and UID='" + EscapeSql(dish.BillDishID) + "'";
                        DataTable result = JavaScriptInterop.Instance.executeQueryReturnTable(Sql, null);
                        if (result.Rows.Count == 0)
                        {
                            CaiPuFailOrderDish failDish = new CaiPuFailOrderDish();
                            failDish.DishID = dish.BillDishID;
                            failDish.BillDishID = dish.BillDishID;
                            failDish.DishName = dish.Name;
                            failDish.ErrorMessage = "找不到该菜品，数据未同步";
                            failDishes.Add(failDish);
                            continue;
                        }


                        //应收金额等
                        string strDishID = System.Guid.NewGuid().ToString("N");
                        // Collects each new row's GUID followed by a comma. After the batch the
                        // string is split to read the new dishes back, so the split ends with one
                        // empty entry; for example "a,b," gives a, b and "".
                        OrderZhuoTaiDishID = OrderZhuoTaiDishID + strDishID + ",";


                        _dish_orderID = _dish_orderID + 1;
                        string isPackage = "0";
                        // A dish counts as a package when SetMealDish parses to a non-null list.
                        // The same list later drives the OrderPackageDishDetail rows.
                        List<CaiPuOrderSetMealDish> childDishList = Common.ToObject<List<CaiPuOrderSetMealDish>>(dish.SetMealDish);
                        if (!object.Equals(childDishList, null))
                            isPackage = "1";

                        // 做法、口味
                        List<CaiPuDishZuoFa> zuoFaDatas = Common.ToObject<List<CaiPuDishZuoFa>>(dish.ZuoFaList);
                        List<CaiPuDishKouWei> kouWeiDatas = Common.ToObject<List<CaiPuDishKouWei>>(dish.KouWeiList);
                        string zuofaids = "";
                        string zuofanames = "";
                        if (!object.Equals(zuoFaDatas, null))
                        {
                            foreach (CaiPuDishZuoFa item in zuoFaDatas)
                            {
                                if (zuofaids.Equals(""))
                                {
                                    zuofaids += item.ZuoFaID;
                                    zuofanames += item.Name;
                                }
                                else
                                {
                                    zuofaids = zuofaids + "," + item.ZuoFaID;
                                    zuofanames = zuofanames + "," + item.Name;
                                }
                            }
                        }

                        string kouweiids = "";
                        string kouweinames = "";
                        if (!object.Equals(kouWeiDatas, null))
                        {
                            foreach (CaiPuDishKouWei item in kouWeiDatas)
                            {
                                if (kouweiids.Equals(""))
                                {
                                    kouweiids += item.KouWeiID;
                                    kouweinames += item.Name;
                                }
                                else
                                {
                                    kouweiids = kouweiids + "," + item.KouWeiID;
                                    kouweinames = kouweinames + "," + item.Name;
                                }
                            }
                        }





                        // 菜品类型
                        String _budish_type = "";
                        String _budish_typeID = "";

                        // 菜品单位
                        String _budish_unitID = "";

                        String TrySql;
                        // A dish whose DishID has no BaseDish row, or whose type has no
                        // BaseDishType row, makes Rows[0] throw. That ends the whole order with
                        // "菜品ID不存在". Because the queued statements have not run yet, nothing from
                        // this call is written, including earlier accepted dishes.
                        try
                        {
                            TrySql = "select TypeID from BaseDish where UID='" + EscapeSql(dish.DishID) + "'";
                            _budish_type = JavaScriptInterop.Instance.executeQueryReturnTable(TrySql, null).Rows[0]["TypeID"].ToString();

                            TrySql = "select TypeName from BaseDishType where UID=(select TypeID from BaseDish where UID='" + EscapeSql(dish.DishID) + "')";
                            _budish_typeID = JavaScriptInterop.Instance.executeQueryReturnTable(TrySql, null).Rows[0]["TypeName"].ToString();
                        }
                        catch (Exception)
                        {
                            CaiPuResultDate resultModel_ = new CaiPuResultDate();
                            resultModel_.ResultType = "0";
                            resultModel_.Message = "菜品ID不存在";
                            resultModel_.BillID = "";
                            resultModel_.Data = "";
                            return Common.ToJsonString(resultModel_);
                        }

                        try
                        {
                            // The unit is found by its name in SysUnit. A missing unit ends the
                            // whole order the same way, again before anything is written.
                            TrySql = "select UID from SysUnit where UnitName='" + EscapeSql(dish.Unit) + "'";
                            _budish_unitID = JavaScriptInterop.Instance.executeQueryReturnTable(TrySql, null).Rows[0]["UID"].ToString();
                        }
                        catch (Exception)
                        {
                            CaiPuResultDate resultModel_ = new CaiPuResultDate();
                            resultModel_.ResultType = "0";
                            resultModel_.Message = "菜品单位不存在";
                            resultModel_.BillID = "";
                            resultModel_.Data = "";
                            return Common.ToJsonString(resultModel_);
                        }


                        // 菜品总价
                        ordermoney = (System.Convert.ToDecimal(dish.Price) * System.Convert.ToDecimal(dish.Amount)) + System.Convert.ToDecimal(dish.ZuoFaJiaJia);

                        // DishVIPPrice and DishWebPrice both receive Price, DishPaidMoney receives
                        // the line total, and DishStatusID receives the number from
                        // GetChuCaiFangShiID for StatusDesc. DishNum is written as quoted text
                        // from Amount.
                        sqlInsertOrderZhuoTaiDish = " INSERT INTO OrderZhuoTaiDish (UID,StoreID,OrderID,OrderZhuoTaiID,DishID,DishName,DishTypeID,DishTypeName,UnitID,UnitName,DishNum,DishPrice,DishZuoFaMoney,DishTotalMoney,"
                                    + "DishStatusDesc,DishStatusID,IsPackage,BatchID,DishDisplayOrder,ZuoFaIDs,ZuoFaNames,KouWeiIDS,KouWeiNames,DishVIPPrice,DishWebPrice,DishPaidMoney,DishNumOK,SongDanTime,SongDanUserName,AddUser,AddTime,UpdateUser,UpdateTime,WaiterID,WaiterName) ";
                        sqlInsertOrderZhuoTaiDish += " VALUES ('" + strDishID + "','" + Common.getStoreID() + "','" + EscapeSql(orderID) + "','" + EscapeSql(orderZTID) + "','" + EscapeSql(dish.DishID) + "','" + EscapeSql(dish.Name) + "','" + EscapeSql(_budish_type) + "', ";
                        sqlInsertOrderZhuoTaiDish += " '" + EscapeSql(_budish_typeID) + "', '" + EscapeSql(_budish_unitID) + "','" + EscapeSql(dish.Unit) + "','" + EscapeSql(dish.Amount) + "'," + System.Convert.ToDecimal(dish.Price).ToString() + "," + System.Convert.ToDecimal(dish.ZuoFaJiaJia).ToString() + ", ";
                        sqlInsertOrderZhuoTaiDish += " " + System.Convert.ToDecimal(ordermoney).ToString() + ", '" + EscapeSql(dish.StatusDesc) + "' ," + GetChuCaiFangShiID(dish.StatusDesc) + ",'" + isPackage + "','" + _dish_orderID + "','" + EscapeSql(dish.DishDisplayOrder) + "', ";
                        // DishNumOK is written as 1 when it is absent, "1", or "true" in any
                        // letter case, and as 0 otherwise. The null test comes first, so ToLower
                        // is never reached on null.
                        sqlInsertOrderZhuoTaiDish += " '" + EscapeSql(zuofaids) + "','" + EscapeSql(zuofanames) + "','" + EscapeSql(kouweiids) + "','" + EscapeSql(kouweinames) + "'," + System.Convert.ToDecimal(dish.Price).ToString() + "," + System.Convert.ToDecimal(dish.Price).ToString() + ","
                                    + System.Convert.ToDecimal(ordermoney).ToString() + "," + ((!(object.Equals(dish.DishNumOK, null) || object.Equals(dish.DishNumOK, "1") || object.Equals(dish.DishNumOK.ToLower(), "true"))) ? 0 : 1) + ",'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','" + EscapeSql(strUserName) + "','" + EscapeSql(strUserID) + "','"
                                    + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','" + EscapeSql(strUserID) + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','" + EscapeSql(strUserID) + "','" + EscapeSql(strUserName) + "') ";
                        sqlArr.Add(sqlInsertOrderZhuoTaiDish);




                        // 套餐菜品单独添加一张表
                        int pac_dish_order = 0;
                        // Each child row uses the parent dish's ZuoFa and KouWei lists, not its
                        // own, and joins them with a trailing comma, unlike the parent row.
                        // PackageID is the parent DishID, and OrderZhuoTaiDishID links to the
                        // parent's new row. The child lookups have no try block, so a missing
                        // child dish or unit goes to the outer catch.
                        if (!object.Equals(childDishList, null))
                        {
                            foreach (CaiPuOrderSetMealDish item in childDishList)
                            {
                                pac_dish_order++;
                                zuoFaDatas = Common.ToObject<List<CaiPuDishZuoFa>>(dish.ZuoFaList);
                                kouWeiDatas = Common.ToObject<List<CaiPuDishKouWei>>(dish.KouWeiList);
                                zuofaids = "";
                                zuofanames = "";
                                if (!object.Equals(zuoFaDatas, null))
                                {
                                    foreach (CaiPuDishZuoFa item1 in zuoFaDatas)
                                    {
                                        zuofaids = zuofaids + item1.ZuoFaID + ",";
                                        zuofanames = zuofanames + item1.Name + ",";
                                    }
                                }
                                kouweiids = "";
                                kouweinames = "";
                                if (!object.Equals(kouWeiDatas, null))
                                {
                                    foreach (CaiPuDishKouWei item1 in kouWeiDatas)
                                    {
                                        kouweiids = kouweiids + item1.KouWeiID + ",";
                                        kouweinames = kouweinames + item1.Name + ",";
                                    }
                                }

                                string Sql1 = "select TypeID from BaseDish where UID='" + EscapeSql(item.DishID) + "'";
                                _budish_type = JavaScriptInterop.Instance.executeQueryReturnTable(Sql1, null).Rows[0]["TypeID"].ToString();

                                Sql1 = "select TypeName from BaseDishType where UID=(select TypeID from BaseDish where UID='" + EscapeSql(item.DishID) + "')";
                                _budish_typeID = JavaScriptInterop.Instance.executeQueryReturnTable(Sql1, null).Rows[0]["TypeName"].ToString();

                                Sql1 = "select UID from SysUnit where UnitName='" + EscapeSql(item.Unit) + "'";
                                _budish_unitID = JavaScriptInterop.Instance.executeQueryReturnTable(Sql1, null).Rows[0]["UID"].ToString();

                                string itemGuid = System.Guid.NewGuid().ToString("N");
                                // Child GUIDs are collected the same way as parent GUIDs, trailing
                                // comma included, so the new package rows can be read back after
                                // the batch.
                                OrderZhuoTaiDishID2 = OrderZhuoTaiDishID2 + itemGuid + ",";

                                sqlInsertOrderZhuoTaiDish = " INSERT INTO OrderPackageDishDetail (UID,StoreID,OrderID,OrderZhuoTaiDishID,PackageID,OrderZhuoTaiID,DishID,DishName,DishTypeID,DishTypeName,UnitID,UnitName,DishNum,DishPrice,DishTotalMoney,"
                                         + "DishStatusDesc,DishStatusID,DishDisplayOrder,ZuoFaIDs,ZuoFaNames,KouWeiIDS,KouWeiNames,SongDanTime,SongDanUserName,AddUser,AddTime,UpdateUser,UpdateTime,DishNumOK) ";
                                sqlInsertOrderZhuoTaiDish += " VALUES ('" + itemGuid + "','" + Common.getStoreID() + "','" + EscapeSql(orderID) + "','" + strDishID + "','" + EscapeSql(dish.DishID) + "','" + EscapeSql(orderZTID) + "','" + EscapeSql(item.DishID) + "','" + EscapeSql(item.Name) + "','" + EscapeSql(_budish_type) + "', ";
                                sqlInsertOrderZhuoTaiDish += " '" + EscapeSql(_budish_typeID) + "', '" + EscapeSql(_budish_unitID) + "','" + EscapeSql(item.Unit) + "','" + EscapeSql(item.Amount) + "'," + System.Convert.ToDecimal(item.Price).ToString() + ", ";
                                // A child's total is Price × Amount with no ZuoFaJiaJia. Its
                                // status text and number come from the parent's StatusDesc.
                                sqlInsertOrderZhuoTaiDish += " " + (System.Convert.ToDecimal(item.Price) * System.Convert.ToDecimal(item.Amount)).ToString() + ", '" + EscapeSql(dish.StatusDesc) + "' ," + GetChuCaiFangShiID(dish.StatusDesc) + ",'" + EscapeSql(item.DishDisplayOrder) + "', ";
                                sqlInsertOrderZhuoTaiDish += " '" + EscapeSql(zuofaids) + "','" + EscapeSql(zuofanames) + "','" + EscapeSql(kouweiids) + "','" + EscapeSql(kouweinames) + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','" + EscapeSql(strUserName) + "','" + EscapeSql(strUserID) + "','"
                                    + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','" + EscapeSql(strUserID) + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'," + ((!(object.Equals(item.DishNumOK, null) || object.Equals(item.DishNumOK, "1") || object.Equals(item.DishNumOK.ToLower(), "true"))) ? 0 : 1) + ") ";
                                sqlArr.Add(sqlInsertOrderZhuoTaiDish);
                            }
                        }
                    }

                    // 订单
                    if (isFirstOrder)
                    {
                        // OrderInfo is created only for a table's first order, with AddUser
                        // 'FromCaiPu' and OrderStatus '0'. Its OrderYuanShiMoney and
                        // OrderShiJiMoney are provisional; the update run after a successful
                        // SongDanAndPrint recomputes them from the dish rows.
                        sqlInsertOrderInfo = " INSERT INTO OrderInfo (UID,StoreID,OrderCode,TMLCID,TotalPeopleNum,OrderStatus,Memo,JieSuanUserID,JieSuanUserName,AddUser,AddTime,UpdateUser,UpdateTime,OrderYuanShiMoney,OrderShiJiMoney,AddName,OrderDesc) ";
                        sqlInsertOrderInfo += " VALUES ('" + orderID + "','" + Common.getStoreID() + "','" + EscapeSql(orderDaily) + "','" + EscapeSql(tmlcID) + "', ";
                        sqlInsertOrderInfo += " '" + EscapeSql(cpOrder.Person) + "','0','" + EscapeSql(cpOrder.Comment) + "','','','FromCaiPu','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','FromCaiPu','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'," + System.Convert.ToDecimal(ordermoney).ToString() + "," + System.Convert.ToDecimal(ordermoney).ToString() + ",'" + EscapeSql(strUserName) + "','') ";
                        sqlArr.Add(sqlInsertOrderInfo);
                    }

                    // On a new table the two record inserts make the list non-empty, so the table
                    // is opened even when every dish was refused. The list is empty only for an
                    // existing order whose dishes were all refused. In that case any failures
                    // still give ResultType "1" with the failures in Data, and no dishes at all
                    // give ResultType "0".
                    if (sqlArr.Count > 0)
                    {
                        bool _result = DataManager.Instance.executeBatch(sqlArr);
                        if (_result)
                        {
                            // The new parent and package rows are read back by their GUIDs so that
                            // only this call's dishes are sent and printed.
                            List<Dictionary<string, object>> newOrderDishes = QianTai.getOrderZhuoTaiDishList(OrderZhuoTaiDishID.Split(','));
                            List<Dictionary<string, object>> newPackageOrderDishes = QianTai.getOrderPackageDishList(OrderZhuoTaiDishID2.Split(','));
                            
                            // Totals and the SysTableState row are refreshed only when
                            // SongDanAndPrint succeeds. If it fails, the reply is still ResultType
                            // "1", because the dishes are already saved.
                            if (QianTai.SongDanAndPrint(orderID, orderZTID, newOrderDishes, newPackageOrderDishes, strUserID, strUserName))
                            {
                                sqlArr = new List<string>();
                                // OrderYuanShiMoney and OrderZheKouMoney become sums over active
                                // dishes (DishStatusID 1). The next statement derives
                                // OrderShiJiMoney from them, minus the YouMian, MoLing and Member
                                // amounts, so it has to run after this one.
                                string sqlUPdate = "UPDATE OrderInfo SET OrderYuanShiMoney=(SELECT SUM(DishTotalMoney) FROM OrderZhuoTaiDish WHERE OrderZhuoTaiDish.OrderID=OrderInfo.UID AND DishStatusID = 1),"
                                                                + " OrderZheKouMoney=(SELECT SUM(DishZheKouMoney) FROM OrderZhuoTaiDish WHERE OrderZhuoTaiDish.OrderID=OrderInfo.UID AND DishStatusID = 1) "
                                                                + " WHERE UID='" + EscapeSql(orderID) + "' ";
                                sqlArr.Add(sqlUPdate);

                                sqlUPdate = " UPDATE OrderInfo SET OrderShiJiMoney=OrderYuanShiMoney-OrderZheKouMoney-OrderYouMianMoney-OrderMoLingMoney-OrderMemberMoney WHERE UID='" + EscapeSql(orderID) + "' ";
                                sqlArr.Add(sqlUPdate);

                                // The table's SysTableState row is deleted and then inserted again
                                // with TableState 1, IsLock 0 and IsSettlement 0. This batch's
                                // result is not read and does not change the reply.
                                string sqArr = "DELETE FROM SysTableState WHERE TableID = '" + EscapeSql(cpOrder.TableID) + "'";
                                sqlArr.Add(sqArr);
                                //显示当前状态
                                String Str_Sql = String.Format("INSERT  INTO  SysTableState(UID, TableID, IsLock, IsSettlement, TableState, TongzhiDan, StoreID, Memo1, Memo2, AddTime, AddUser, UpdateTime, UpdateUser)"
                                                                                            + " VALUES('{0}','{1}',0,0,{2},'',{3},'','','{4}','{5}','{4}','{5}')",
                                                                System.Guid.NewGuid().ToString("N") ,
                                                                EscapeSql(cpOrder.TableID) ,
                                                                1,
                                                                Common.getStoreID(),
                                                                System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") ,
                                                                Common.getCurrentUserID()
                                                                );
                                sqlArr.Add(Str_Sql);

                                DataManager.Instance.executeBatch(sqlArr);
                            }

                            CaiPuResultDate resultModel = new CaiPuResultDate();
                            resultModel.ResultType = "1";
                            resultModel.Message = "";
                            // BillID joins the order ID and the order code with '|'. Data lists
                            // the refused dishes and is an empty JSON list when none were refused.
                            resultModel.BillID = orderID + "|" + orderDaily;
                            resultModel.Data = Common.ToJsonString(failDishes);
                            return Common.ToJsonString(resultModel);
                        }
                        else
                        {
                            CaiPuResultDate resultModel = new CaiPuResultDate();
                            resultModel.ResultType = "0";
                            resultModel.Message = "下单失败,稍后重试";
                            // A failed batch writes none of this call's statements. The reply
                            // still carries the order ID that was generated or reused.
                            resultModel.BillID = orderID;
                            resultModel.Data = "";
                            Log.WriteLog("CaiPuInterface Order():\r\n");
                            return Common.ToJsonString(resultModel);
                        }
                    }
                    else
                    {
                        if (failDishes.Count > 0)
                        {
                            //剩下的菜都是失败的菜品
                            CaiPuResultDate resultModel = new CaiPuResultDate();
                            resultModel.ResultType = "1";
                            resultModel.Message = "";
                            resultModel.BillID = orderID + "|" + orderDaily;
                            resultModel.Data = Common.ToJsonString(failDishes);
                            return Common.ToJsonString(resultModel);
                        }

                        CaiPuResultDate resultModel_ = new CaiPuResultDate();
                        resultModel_.ResultType = "0";
                        resultModel_.Message = "下单失败,缺少菜品";
                        resultModel_.BillID = orderID;
                        resultModel_.Data = "";
                        Log.WriteLog("CaiPuInterface Order():\r\n");
                        return Common.ToJsonString(resultModel_);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception returns ResultType "0", logs the error, and sets BillID to the
                    // order ID generated or reused so far. Because the batch runs near the end, an
                    // exception before it leaves nothing written.
                    CaiPuResultDate resultModel = new CaiPuResultDate();
                    resultModel.ResultType = "0";
                    resultModel.Message = "下单时，出现错误";
                    resultModel.BillID = orderID;
                    resultModel.Data = "";
                    Log.WriteLog("CaiPuInterface Order():\r\n" + ex.ToString());
                    return Common.ToJsonString(resultModel);
                }
            }
        }

        // 获取给定桌台刚下的菜品
        public string getOrderInfoFromDesk(string deskID)
        {
            // Finds the desk's first OrderZhuoTai record and returns that record's dishes with
            // DishStatusID 1 as a JSON list of dictionaries. A desk with no record, or a query
            // that returns no rows, gives an empty JSON list.
            List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
            //首先获取桌台表中的所属表单
            string sqlOrderID = "SELECT UID, OrderID FROM OrderZhuoTai WHERE ZhuoTaiID = '" + EscapeSql(deskID) + "'";
            DataTable orderZt = DataManager.Instance.executeQueryReturnTable(sqlOrderID, null);

            if (object.Equals(null, orderZt) || !(orderZt.Rows.Count > 0))
                return Common.ToJsonString(result);

            string sqlFindAll = "SELECT  *  FROM OrderZhuoTaiDish WHERE OrderZhuoTaiID = '"
                + EscapeSql(orderZt.Rows[0]["UID"])  + "' AND DishStatusID = 1";
            DataTable orderZtDishs = DataManager.Instance.executeQueryReturnTable(sqlFindAll, null);

            string sql = "SELECT  *  FROM OrderInfo WHERE UID = '"
                + EscapeSql(orderZt.Rows[0]["OrderID"]) + "' AND DishStatusID = 1";
            DataTable orderDatas = DataManager.Instance.executeQueryReturnTable(sqlFindAll, null);

            if (object.Equals(null, orderDatas) || !(orderDatas.Rows.Count > 0))
                return Common.ToJsonString(result);

            return Common.ToJsonString(Common.ToDictionaryList(orderDatas));
        }

        //返回给定桌台的订单菜品
        public string getOrderDishesFromDesk(string deskID)
        {
            // Returns the active dishes (DishStatusID 1) of the desk's first OrderZhuoTai record,
            // matched by that record's UID, as a JSON list of dictionaries. A desk with no record,
            // or with no active dishes, gives an empty JSON list.
            List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
            //首先获取桌台表中的所属表单
            string sqlOrderID = "SELECT UID FROM OrderZhuoTai WHERE ZhuoTaiID = '" + EscapeSql(deskID) + "'";
            DataTable orderZt = DataManager.Instance.executeQueryReturnTable(sqlOrderID, null);

            if (object.Equals(null, orderZt) || !(orderZt.Rows.Count > 0))
                return Common.ToJsonString(result);

            string sqlFindAll = "SELECT  *  FROM OrderZhuoTaiDish WHERE OrderZhuoTaiID = '"
                + EscapeSql(orderZt.Rows[0]["UID"]) + "' AND DishStatusID = 1";
            DataTable orderZtDishs = DataManager.Instance.executeQueryReturnTable(sqlFindAll, null);

            if (object.Equals(null, orderZtDishs) || !(orderZtDishs.Rows.Count > 0))
                return Common.ToJsonString(result);

            return Common.ToJsonString(Common.ToDictionaryList(orderZtDishs));
        }

        /// <summary>
        /// 用户拥有的操作权限
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public string GetUserRight(string userid)
        {
            // Builds a right-ID list in which every ID ends with a comma, so rights A and B give
            // "A,B,". A user whose last SysGroupUser row has IsManager true gets every SysRight
            // with RightType '20'. Everyone else, unknown users included, gets their own
            // BaseUserRight IDs that start with 20, plus the RightIds text of each role.
            // Boolean.Parse throws on IsManager text other than true or false, and nothing here
            // catches it. Duplicate IDs are kept.
            string rightid = "";
            //查看是否是管理员
            string sql = "select * from SysGroupUser where UID='" + EscapeSql(userid) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
            bool bx_gly = false;
            foreach (DataRow item in dt.Rows)
            {
                bx_gly = Boolean.Parse(item["IsManager"].ToString());
            }
            if (dt.Rows.Count < 0)
                return "";
            //是管理员，获取菜菜版权限
            if (bx_gly)
            {
                sql = "select * from SysRight where RightType='20'";
                DataTable dtxprint = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                foreach (DataRow item in dtxprint.Rows)
                {
                    rightid = rightid + item["RightID"].ToString() + ",";
                }
                return rightid;
            }
            else
            {
                //不是管理员，对用户自身权限和角色权限进行GET
                sql = "select * from BaseUserRight where RightID like '20%' and UserID='" + EscapeSql(userid) + "'";
                DataTable dtuser = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                foreach (DataRow item in dtuser.Rows)
                {
                    rightid = rightid + item["RightID"].ToString() + ",";
                }
                //获取角色
                sql = "select * from BaseUserJueSe where UserID ='" + EscapeSql(userid) + "'";
                DataTable dtjs = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);

                foreach (DataRow item in dtjs.Rows)
                {
                    // The role's RightIds text is appended as stored, followed by a comma, so a
                    // role holding "a,b" adds "a,b,".
                    sql = "select * from BaseJueSe where UID='" + EscapeSql(item["UID"]) + "'";
                    DataTable dt1 = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                    foreach (DataRow itemjs in dt1.Rows)
                    {
                        rightid = rightid + itemjs["RightIds"].ToString() + ",";
                    }
                }
                return rightid;
            }
        }


        /// <summary>
        /// Returns the IsApplyZheKouToZuoFa rows from BaseSystemConfig, or from
        /// BaseSystemConfigDefault when none exist. Both cases report ResultType "1", even when the
        /// default table also has no row. Only an exception gives ResultType "0".
        /// </summary>
        public static string GetSystemConfigZheKouToZuoFa()
        {
            try
            {
                string sqlText = "select * from BaseSystemConfig where SystemConfigName='IsApplyZheKouToZuoFa'";
                DataTable dataTable = JavaScriptInterop.Instance.executeQueryReturnTable(sqlText, null);
                if (dataTable.Rows.Count == 0)
                {
                    sqlText = "select * from BaseSystemConfigDefault where SystemConfigName='IsApplyZheKouToZuoFa'";
                    DataTable dataTable1 = JavaScriptInterop.Instance.executeQueryReturnTable(sqlText, null);

                    ResultDate rd = new ResultDate();
                    rd.ResultType = "1";
                    rd.Message = "";
                    rd.TableList = SqlLiteHelper.DateTableToJson(dataTable1, false);

                    return Common.ToJsonString(rd);
                }

                ResultDate rd1 = new ResultDate();
                rd1.ResultType = "1";
                rd1.Message = "";
                rd1.TableList = SqlLiteHelper.DateTableToJson(dataTable, false);

                return Common.ToJsonString(rd1);
            }
            catch (Exception exp)
            {
                Log.WriteLog("GetZheKou：" + exp.ToString());

                ResultDate rd1 = new ResultDate();
                rd1.ResultType = "0";
                rd1.Message = "失败";
                rd1.TableList = "";

                return Common.ToJsonString(rd1);
            }
        }

        /// <summary>
        /// 获取折扣
        /// </summary>
        /// <returns></returns>
        public static string GetZheKou()
        {
            try
            {
                // Reads the template UID stored under PingBanDishZheKou, then that template's row
                // if it is enabled, then its detail rows. Only the first config row's
                // SystemConfigValue is used. A missing config or a missing or disabled template
                // gives ResultType "0" with its own message. The detail rows are read by the same
                // UID.
                string nameKey = "PingBanDishZheKou";
                string sql = "select * from BaseSystemConfig where SystemConfigName='" + nameKey + "'";
                DataTable dataTable = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                if (dataTable.Rows.Count == 0)
                {
                    ResultDate rd = new ResultDate();
                    rd.ResultType = "0";
                    rd.Message = "暂未设置折扣";
                    rd.TableList = "";

                    return Common.ToJsonString(rd);
                }
                sql = "select * from BaseZheKouTemplate where UID='" + EscapeSql(dataTable.Rows[0]["SystemConfigValue"]) + "' and IsEnable=1 ";
                DataTable dataTable1 = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                if (dataTable1.Rows.Count == 0)
                {
                    ResultDate rd = new ResultDate();
                    rd.ResultType = "0";
                    rd.Message = "设置的折扣模板已不存在或被禁用";
                    rd.TableList = "";

                    return Common.ToJsonString(rd);
                }
                sql = "select * from BaseZheKouDetail where TemplateID='" + EscapeSql(dataTable.Rows[0]["SystemConfigValue"]) + "'";
                DataTable dataTable2 = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);

                // Template and Detail are separate JSON strings inside Temp, and Temp is then
                // serialized into TableList, so the client parses three levels.
                Temp temp = new Temp();
                temp.Template = SqlLiteHelper.DateTableToJson(dataTable1, false);
                temp.Detail = SqlLiteHelper.DateTableToJson(dataTable2, false);
                ResultDate rd1 = new ResultDate();
                rd1.ResultType = "1";
                rd1.Message = "";
                rd1.TableList = Common.ToJsonString(temp);

                return Common.ToJsonString(rd1);
            }
            catch (Exception exp)
            {
                Log.WriteLog("GetZheKou：" + exp.ToString());

                ResultDate rd = new ResultDate();
                rd.ResultType = "0";
                rd.Message = "失败";
                rd.TableList = "";

                return Common.ToJsonString(rd);
            }
        }


        /// <summary>
        /// Holds the two JSON strings that GetZheKou serializes together into TableList.
        /// </summary>
        public class Temp
        {
            public string Template;
            public string Detail;
        }

        /// <summary>
        /// 转菜
        /// </summary>
        /// <param name="orderZTDishIDs">菜品ID集，用，分隔</param>
        /// <returns></returns>
        public static string TransferDishForAndroid(string mdID, string orderZTDishIDs, string targrtZTID, string dishNumStr, string operatorID, string operatorName)
        {
            // Passes every argument unchanged to MobileInterface.Instance and serializes whatever
            // it returns. This static wrapper adds no checks and catches nothing.
            return Common.ToJsonString(MobileInterface.Instance.TransferDishForAndroid(mdID, orderZTDishIDs, targrtZTID, dishNumStr, operatorID, operatorName));
        }

        public static string HuanTai(string originDeskID, string targetDeskID, string operatorID,string lsh)
        {
            // Forwards to MobileInterface.Instance.HuanTai with lsh and serializes the returned
            // object unchanged.
            return Common.ToJsonString(MobileInterface.Instance.HuanTai(originDeskID, targetDeskID, operatorID,lsh));
        }

        public static string CuiCai(string orderZTDishID,string fullTable)
        {
            // Forwards to MobileInterface.Instance.CuiCai and serializes its result. fullTable is
            // passed through untouched.
            return Common.ToJsonString(MobileInterface.Instance.CuiCai(orderZTDishID,fullTable));
        }

        public static string QiCai(string orderZTDishID, string fullTable)
        {
            // Forwards to MobileInterface.Instance.QiCai and serializes its result. fullTable is
            // passed through untouched.
            return Common.ToJsonString(MobileInterface.Instance.QiCai(orderZTDishID,fullTable));
        }

        public static string tuiCai(string orderZTDishID,string tuicaiNum, string reason, string opID)
        {
            // tuicaiNum goes through decimal.Parse, so non-numeric text throws to the caller
            // before QianTai.tuiDan runs.
            return Common.ToJsonString(QianTai.tuiDan(orderZTDishID, decimal.Parse(tuicaiNum), reason, opID));
        }

        /// <summary>
        /// A null or empty typeid returns every dictionary entry. The reply is bare table JSON, not
        /// wrapped in a ResultDate.
        /// </summary>
        public string ListAllDictionary(string typeid)
        {
            string sql = "select UID,DicName,QuickCode,DicType from BaseDictionary";
            if (!string.IsNullOrEmpty(typeid)) sql = sql + "  where DicType='" + EscapeSql(typeid) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null);

            return SqlLiteHelper.DateTableToJson(dt, false);
        }

        public string ListChuCaiFangShi()
        {
            // Each name's index in this array equals the number GetChuCaiFangShiID assigns to it,
            // from 0 to 8.
            var fangshi = new string[] { "即", "等叫", "加急", "催菜", "起菜", "整桌等叫", "整桌加急", "整桌催菜", "整桌起菜" };

            return Common.ToJsonString(fangshi);
        }

        /// <summary>
        /// An unknown name, or null, gives 0, the same number as the first name, so an unrecognized
        /// StatusDesc is stored as status 0.
        /// </summary>
        public int GetChuCaiFangShiID(string name)
        {
            int type = 0;
            switch (name)
            {
                case "即": type = 0; break;
                case "等叫": type = 1; break;
                case "加急": type = 2; break;
                case "催菜": type = 3; break;
                case "起菜": type = 4; break;
                case "整桌等叫": type = 5; break;
                case "整桌加急": type = 6; break;
                case "整桌催菜": type = 7; break;
                case "整桌起菜": type = 8; break;
            }
            return type;
        }

        /// <summary>
        /// Copies the currently active GuQing rows into a five-column table named DanDan: row UID,
        /// DishID, DishNumber, UpdateUser and an empty limit description. Rows are ordered newest
        /// update first. The INNER JOIN drops GuQing rows whose dish no longer exists in BaseDish.
        /// Any exception is logged and returns an empty string.
        /// </summary>
        public string GetNowGuQingCaiPin(string cp_id)
        {
            try
            {
                DataTable Tem_dt = new DataTable();
                Tem_dt.TableName = "DanDan";
                Tem_dt.Columns.Add("DishGQ_ID");
                Tem_dt.Columns.Add("DishGQ_Dish_ID");
                Tem_dt.Columns.Add("DishGQ_DishNum");
                Tem_dt.Columns.Add("ModOperator_ID");
                Tem_dt.Columns.Add("DishGQ_DishLimitDesc");

                var dbConn = JavaScriptInterop.Instance.GetConnection();
                var dbCmd = dbConn.CreateCommand();
                var canbieInfo = QianTai.getCurrentCanBie(dbCmd);

                String date = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                // Active means GQStartTime ≤ now ≤ GQEndTime, compared as text in the T-separated
                // format. This is the same window that Order tests with BETWEEN when it refuses
                // dishes.
                String Str_XiaTian = "SELECT OrderGuQing.*,BaseDish.DishName,BaseDish.QuickCode1,BaseDish.DishCode FROM OrderGuQing INNER JOIN BaseDish ON OrderGuQing.DishID = BaseDish.UID" +
                                     " WHERE GQStartTime <= '" + date + "' AND GQEndTime >= '" + date + "'  ORDER BY OrderGuQing.UpdateTime DESC";
                DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(Str_XiaTian, null);
                foreach (DataRow item in dt.Rows)
                {
                    Tem_dt.Rows.Add(new Object[] { 
                    item["UID"],
                    item["DishID"],
                    item["DishNumber"],
                    item["UpdateUser"],
                    "",
                    });
                }
                return SqlLiteHelper.DateTableToJson(Tem_dt, false);
            }
            catch (Exception exp)
            {
                Log.WriteLog("MobileInterface GetNowGuQingCaiPin() : \r\n" + exp.ToString());
                
                return "";
            }
        }
        
        #endregion




        #endregion
    }
}
