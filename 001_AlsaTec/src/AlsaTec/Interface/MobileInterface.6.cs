/*
 * Records a payment made from the mobile client against an order and returns receipt text for it.
 * It also answers three smaller queries: a user's discount fields, whether the current user has an
 * open shift, and finishing an order. The two settlement methods look up a payment account row and
 * build an OrderJieSuan insert guarded by a not-exists check on the trade number. They then run
 * that insert together with an OrderInfo update in one executeBatch call. After that they may
 * finish the order automatically and choose between the reconciliation and settlement receipt
 * builders of PrintMethod. User-supplied strings go through EscapeSqlText before being spliced
 * into SQL text.
 */
using AlsaTec;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Management;
using System.Windows.Forms;

namespace AlsaTec.Interface
{
    public partial class MobileInterface
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a single-quoted SQL literal, e.g.
        /// a'b becomes a''b. Null is returned unchanged rather than turned into an empty string.
        /// </summary>
        private static String EscapeSqlText(String text)
        {
            if (text == null)
                return null;
            return text.Replace("'", "''");
        }

        /// <summary>
        /// Settles a mobile payment for one order. The payment kind comes from cwkmType ("0" to
        /// "3"), and the account row is found by its fixed name through QianTai.getSpecialCWKM. It
        /// returns reconciliation receipt text, settlement receipt text when the order was finished
        /// automatically, or an empty string when nothing was written.
        /// </summary>
        public String addJieSuan(String orderID, String cwkmType ,String tradeNo , String payMoney , String cardNum , String memberInfo , String shouDaoMoney)
        {
            // Without order data there is no OrderCode to store, so the call ends before any
            // lookup or message box.
            Dictionary<String, Object> dat = QianTai.getOrderInfo(orderID);
            if (object.Equals(null, dat))
                return "";

            // These escaped copies are what goes into SQL. The raw orderID is still passed to the
            // QianTai and PrintMethod calls further down, which receive it as an argument rather
            // than inside SQL text.
            tradeNo = EscapeSqlText(tradeNo);
            cardNum = EscapeSqlText(cardNum);
            memberInfo = EscapeSqlText(memberInfo);
            String orderKey = EscapeSqlText(orderID);

            DataRow row = null;
            // Each known type maps to one account name. A missing account shows a message to the
            // user and stops with an empty result. Any other cwkmType leaves row null and falls
            // through to the final empty return.
            if (object.Equals(cwkmType, "0"))//支付宝
            {
                row = QianTai.getSpecialCWKM("支付宝");
                
                if (object.Equals(null, row))
                {
                    JavaScriptInterop.Instance.showMsg("未找到结算方式'支付宝'");
                    return String.Empty;
                }
            }
            else if (object.Equals(cwkmType, "1"))//微信支付
            {
                row = QianTai.getSpecialCWKM("微支付");

                if (object.Equals(null, row))
                {
                    JavaScriptInterop.Instance.showMsg("未找到结算方式'微支付'");
                    return String.Empty;
                }
            }
            else if (object.Equals(cwkmType, "2"))//会员卡
            {
                row = QianTai.getSpecialCWKM("会员卡");
                if (object.Equals(null, row))
                {
                    JavaScriptInterop.Instance.showMsg("未找到结算方式'会员卡'");
                    return String.Empty;
                }
            }
            else if (object.Equals(cwkmType, "3"))//现金
            {
                row = QianTai.getSpecialCWKM("现金");
                if (object.Equals(null, row))
                {
                    JavaScriptInterop.Instance.showMsg("未找到结算方式'现金'");
                    return String.Empty;
                }
            }

            // Only reached with a non-null row, which means cwkmType was one of the four handled
            // values.
            if (!object.Equals(null, row))
            {
                
                String sql = "";

                // For types "0" and "1" the trade number is stored in Memo3, with Memo1 and Memo2
                // left empty. The duplicate check therefore looks for tradeNo in Memo3, cast to
                // varchar before comparing. Received and actual amounts are both payMoney, and
                // change is 0.
                if (object.Equals(cwkmType, "0") || object.Equals(cwkmType, "1"))
                {
                    // The SQL Server form wraps the insert in IF NOT EXISTS ... BEGIN ... END. The
                    // other form expresses the same guard as INSERT ... SELECT ... WHERE NOT
                    // EXISTS. Either way a repeated trade number inserts nothing, yet the batch
                    // still succeeds and the receipt is returned.
                    if (DataManager.usingSqlServer)
                    {
                        sql = " if not exists(SELECT * FROM OrderJieSuan WHERE CAST(Memo3 AS varchar(255)) = '" + tradeNo.Trim() + "') ";
                        sql += " begin ";
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime)  VALUES ('" + Guid.NewGuid().ToString("N") + "'," + int.Parse(row["StoreID"].ToString()).ToString() + ",'" + orderKey + "','" + dat["OrderCode"] + "','" + row["UID"] + "','" + row["CWKMName"] + "'," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)) + ",0," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)) + ",0,'FromAPP',1,1,'','','" + tradeNo.Trim() + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "')";
                        sql += "  end ";
                    }
                    else
                    {
                        // A SELECT with no FROM clause yields one row of literals, so the WHERE
                        // NOT EXISTS filter decides between one inserted row and none.
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime)  select '" + Guid.NewGuid().ToString("N") + "'," + int.Parse(row["StoreID"].ToString()).ToString() + ",'" + orderKey + "','" + dat["OrderCode"] + "','" + row["UID"] + "','" + row["CWKMName"] + "'," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)) + ",0," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)) + ",0,'FromAPP',1,1,'','','" + tradeNo.Trim() + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' ";
                        sql += " where not exists (SELECT * FROM OrderJieSuan WHERE CAST(Memo3 AS varchar(255)) = '" + tradeNo.Trim() + "')";
                    }

                    

                }
                else if (object.Equals(cwkmType, "2"))//会员卡
                {
                    // Member card rows put cardNum in Memo1, the trade number in Memo2 and
                    // memberInfo in Memo3. Because the trade number sits in Memo2 here, the
                    // duplicate check reads Memo2 instead of Memo3.
                    if (DataManager.usingSqlServer)
                    {
                        sql = " if not exists(SELECT * FROM OrderJieSuan WHERE Memo2 = '" + tradeNo.Trim() + "') ";
                        sql += " begin ";
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime)  VALUES ('" + Guid.NewGuid().ToString("N") + "'," + int.Parse(row["StoreID"].ToString()).ToString() + ",'" + orderKey + "','" + dat["OrderCode"] + "','" + row["UID"] + "','" + row["CWKMName"] + "'," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)) + ",0," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)) + ",0,'FromAPP',1,1,'" + cardNum + "','" + tradeNo.Trim() + "','" + memberInfo + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "')";
                        sql += "  end ";
                    }
                    else
                    {
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime)  select '" + Guid.NewGuid().ToString("N") + "'," + int.Parse(row["StoreID"].ToString()).ToString() + ",'" + orderKey + "','" + dat["OrderCode"] + "','" + row["UID"] + "','" + row["CWKMName"] + "'," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)) + ",0," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)) + ",0,'FromAPP',1,1,'" + cardNum + "','" + tradeNo.Trim() + "','" + memberInfo + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' ";
                        sql += " where not exists (SELECT * FROM OrderJieSuan WHERE Memo2 = '" + tradeNo.Trim() + "')";
                    }

                    

                }
                else if (object.Equals(cwkmType, "3"))//现金
                {
                    // Cash is the only case where received money and paid money differ. For inputs
                    // already in plain form, 88.5 paid out of 100 received stores ShouDaoMoney
                    // 100, ZhaoLingMoney 11.5 and ShiShouMoney 88.5. The duplicate key and memo
                    // layout match the member card branch.
                    decimal sxf = Common.parseFormattedFloatNum(decimal.Parse(payMoney));

                    decimal ssje = Common.parseFormattedFloatNum(decimal.Parse(shouDaoMoney));

                    decimal zly = Common.parseFormattedFloatNum(ssje - sxf);

                    if (DataManager.usingSqlServer)
                    {
                        sql = " if not exists(SELECT * FROM OrderJieSuan WHERE Memo2 = '" + tradeNo.Trim() + "') ";
                        sql += " begin ";

                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime)  VALUES ('" + Guid.NewGuid().ToString("N") + "'," + int.Parse(row["StoreID"].ToString()).ToString() + ",'" + orderKey + "','" + dat["OrderCode"] + "','" + row["UID"] + "','" + row["CWKMName"] + "'," + ssje + "," + zly + "," + sxf + ",0,'FromAPP',1,1,'" + cardNum + "','" + tradeNo.Trim() + "','" + memberInfo + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "')";
                        sql += "  end ";
                    }
                    else
                    {
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime)  select '" + Guid.NewGuid().ToString("N") + "'," + int.Parse(row["StoreID"].ToString()).ToString() + ",'" + orderKey + "','" + dat["OrderCode"] + "','" + row["UID"] + "','" + row["CWKMName"] + "'," + ssje + "," + zly + "," + sxf + ",0,'FromAPP',1,1,'" + cardNum + "','" + tradeNo.Trim() + "','" + memberInfo + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' ";
                        sql += " where not exists (SELECT * FROM OrderJieSuan WHERE Memo2 = '" + tradeNo.Trim() + "')";
                    }


                }

                // This guard is defensive, since each of the four types assigns sql above.
                if (string.IsNullOrEmpty(sql))
                    return "";

                List<String> cmds = new List<string>();
                cmds.Add(sql);

                // Recomputes BAK3 as the text of the sum of ShiShouMoney over valid settlement
                // rows of this order. For example, valid rows of 30 and 58.5 give '88.5', and an
                // order with no valid rows gives '0'. It runs after the insert in the same batch,
                // so the new row is counted.
                String upSql = "UPDATE OrderInfo SET BAK3=(SELECT CAST(IFNULL(SUM(ShiShouMoney),0) AS varchar) FROM OrderJieSuan WHERE OrderID = '" + orderKey + "' AND IsValid = 1) WHERE UID = '" + orderKey + "'";
                cmds.Add(upSql);

                // A failed batch returns an empty string, and no finishing or printing happens.
                if (DataManager.Instance.executeBatch(cmds.ToArray()))
                {
                    
                    bool isAutoDella = false;
                    // Auto-finish runs only when the system setting IsAutoFinishOrderWhenMobile is
                    // "1", with "0" as the default when unset. It also requires
                    // QianTai.checkJieSuan to pass, because the payments just recorded may not yet
                    // cover the order.
                    if (Common.getSystemConfig("IsAutoFinishOrderWhenMobile", "0").Equals("1") && QianTai.checkJieSuan(orderID))
                    {
                        if (QianTai.FinishOrder(orderID))
                        {
                            isAutoDella = true;
                        }
                    }
                    
                    // When the order stays open, the reconciliation receipt (getDuiZhangDanJu) is
                    // returned. When it was finished, the settlement receipt (getJieZhangDanJu) is
                    // returned. Both use the E_PaperType.五十八毫米 paper type.
                    if (!isAutoDella)
                    {
                        PrintMethod p2 = new PrintMethod();
                        return p2.getDuiZhangDanJu(orderID, E_PaperType.五十八毫米);
                    }else//结清
                    {
                        PrintMethod p2 = new PrintMethod();
                        return p2.getJieZhangDanJu(orderID, E_PaperType.五十八毫米, false, false, false, false);
                    }

                }
                else
                    return "";
            }

            return "";
        }

        /// <summary>
        /// Reads YouMian, YouMianBiLi and IsManager for one SysGroupUser row and returns them as
        /// JSON through SqlLiteHelper.DateTableToJson. An unknown UID yields whatever that helper
        /// produces for an empty table.
        /// </summary>
        public String getUserYouMian(string userUID)
        {
            String msect = "select YouMian,YouMianBiLi,IsManager from SysGroupUser where UID='" + EscapeSqlText(userUID) + "'";

            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(msect, null);
            var res = SqlLiteHelper.DateTableToJson(dt, false);

            return res;
        }

        /// <summary>
        /// Decides whether the current user has an open shift (IFJieBan = '0') that needs
        /// attention. The cut-off time of day comes from the BaseCanBie row with SeqID '1'. It
        /// returns false when that row or any matching shift is absent.
        /// </summary>
        public bool getBanCiIfJieBan()
        {


            DateTime time = DateTime.Now;
            var dt = time.ToString("yyyy-MM-dd");
            // Only the time-of-day part of this row's StartTime is used, as the daily boundary
            // between business days.
            string msecs = @"select * from BaseCanBie where SeqID='1'";
            var rows = JavaScriptInterop.Instance.executeQueryReturnTable(msecs,null);

            if (rows.Rows.Count != 0)
            {
                // For a StartTime of 08:00, hmssj is "08:00:00". The query below then selects open
                // shifts of the current user that started before 08:00 today.
                time = Convert.ToDateTime(rows.Rows[0]["StartTime"]);
                var hmssj = time.ToString("HH:mm:ss");
                
                
                // The timestamp is compared as text in yyyy-MM-ddTHH:mm:ss form, so StartTime
                // values must be stored in the same layout for the less-than test to order
                // correctly.
                msecs=@" select * from OrderBanCi where StartTime<'"+dt+@"T"+ hmssj + @"' and IFJieBan='0' and UserID='" + Common.getCurrentUserID()+@"' ";
                var rowss = JavaScriptInterop.Instance.executeQueryReturnTable(msecs, null);

                if (rowss.Rows.Count==0)
                {
                    return false;
                }
                else
                {
                    var nowss = DateTime.Now;
                    var daojishi = nowss.ToString("yyyy-MM-ddTHH:mm:ss");
                    var dtnow = DateTime.Now;
                    
                    // Builds the window from yesterday at the boundary time to today at the
                    // boundary time, e.g. 08:00 yesterday to 08:00 today. daojishi holds the
                    // current moment in the same layout so all three can be parsed and compared.
                    var starttimes = dtnow.ToString( (DateTime.Now.AddDays(-1)).ToString("yyyy-MM-dd") + @"T"+hmssj );
                    var Endqstime = dtnow.ToString((DateTime.Now).ToString("yyyy-MM-dd") + @"T" + hmssj);

                    
                    bool result = false;
                    
                    // Each pass overwrites result, so the value returned is the one decided by the
                    // last row in the table's order.
                    foreach (DataRow row in rowss.Rows)
                    {
                        // A shift started outside the window counts as true. A shift started
                        // inside it counts as false only while the current moment is also inside
                        // the window, and as true otherwise.
                        if(DateTime.Parse(starttimes) < Convert.ToDateTime(row["StartTime"]) && Convert.ToDateTime(row["StartTime"]) < DateTime.Parse(Endqstime))
                        {
                            if (DateTime.Parse(starttimes) < DateTime.Parse(daojishi) && DateTime.Parse(daojishi) < DateTime.Parse(Endqstime))
                            {
                                result = false;
                            }
                            else
                            {
                                result = true;
                            }
                        }
                        else
                        {
                            result = true;
                        }
                        
                        
                    }
                    
                    return result;
                }
                
            }
            return false;
        }

        /// <summary>
        /// Recalculates, checks and finishes the order in that order. It returns a HandleResult as
        /// JSON: ResultCode 0 with either "printok" or receipt text on success, and a Message
        /// otherwise. printType must not be null, since Equals is called on it.
        /// </summary>
        public String finishOrder(String orderID , String printType)
        {
            HandleResult r = new HandleResult();
            
            String err = "";
            // The && chain stops at the first failure. err is filled only if checkJieSuan is
            // reached, so a failed calculateOrder leaves it empty.
            if(QianTai.calculateOrder(orderID, false) && QianTai.checkJieSuan(orderID, out err) && QianTai.FinishOrder(orderID))
            {
                r.ResultCode = 0;
                PrintMethod p = new PrintMethod();
                // "2" generates the settlement receipt and sends it to the printer. Any other
                // value returns the receipt text for the caller to show or print.
                if (printType.Equals("2"))//直接打印
                {
                    p.generateJieZhangDan(orderID,false,false,false,false);
                    p.printIt();
                    r.Data = "printok";
                }
                else
                {
                    r.Data = p.getJieZhangDanJu(orderID, E_PaperType.五十八毫米, false, false, false, false);
                }
            }else
            {
                // Falls back to the fixed message 结算失败 when the failing step gave no text.
                if (string.IsNullOrWhiteSpace(err))
                    err = "结算失败";
                r.Message = err;
            }
            return Common.ToJsonString(r);
        }

        /// <summary>
        /// Variant of addJieSuan whose payment account comes from cwkmID rather than a fixed name.
        /// It adds type "4", records UserID as creator and updater, and also writes the order's
        /// YouMian amount. printType "2" prints directly and returns "printok".
        /// </summary>
        public String addNewJieSuan3(String orderID, String cwkmType, String tradeNo, String payMoney, String cardNum, String memberInfo
            , String shouDaoMoney,String cwkmID, String printType, String UserID, String YouMianMoney)
        {
            Dictionary<String, Object> dat = QianTai.getOrderInfo(orderID);
            if (object.Equals(null, dat))
                return "";

            // UserID is escaped as well, because here it replaces Common.getCurrentUserID() in the
            // AddUser and UpdateUser columns.
            tradeNo = EscapeSqlText(tradeNo);
            cardNum = EscapeSqlText(cardNum);
            memberInfo = EscapeSqlText(memberInfo);
            UserID = EscapeSqlText(UserID);
            String orderKey = EscapeSqlText(orderID);

            DataRow row = null;

            // cwkmID must match a BaseCaiWuKeMu row. Rows[0] on an empty table throws, so there is
            // no empty-string return for an unknown account.
            string msect11 = "select * from BaseCaiWuKeMu where UID='" + EscapeSqlText(cwkmID) + "'";
            var rows1 = JavaScriptInterop.Instance.executeQueryReturnTable(msect11, null);

            row = rows1.Rows[0];

            // A first guess at cwkmType is taken from the account name. If no case matches, the
            // caller's cwkmType is kept.
            switch (row["CWKMName"].ToString())
            {
                case "支付宝":
                    cwkmType = "0";
                    break;
                case "微支付":
                    cwkmType = "1";
                    break;
                case "会员卡":
                    cwkmType = "2";
                    break;
                case "现金":
                    cwkmType = "3";
                    break;
                case "银联商务":
                    cwkmType = "4";
                    break;
                default:
                    break;
            }

            // The CWKMTypeID code, when it matches one of these five, overrides the name-based
            // guess. A type ID of 1018 gives "4" even for an account named 现金. Any exception here,
            // such as a missing column, is swallowed, and the earlier value stays.
            try
            {
                switch (row["CWKMTypeID"].ToString())
                {
                    case "1006":
                        cwkmType = "0";
                        break;
                    case "1007":
                        cwkmType = "1";
                        break;
                    case "1009":
                        cwkmType = "2";
                        break;
                    case "1001":
                        cwkmType = "3";
                        break;
                    case "1018":
                        cwkmType = "4";
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {

                
            }
            


            if (!object.Equals(null, row))
            {

                String sql = "";

                // Type "4" is stored exactly like "0" and "1": trade number in Memo3, duplicate
                // check on Memo3, no change given.
                if (object.Equals(cwkmType, "0") || object.Equals(cwkmType, "1") || object.Equals(cwkmType, "4"))
                {
                    if (DataManager.usingSqlServer)
                    {
                        sql = " if not exists(SELECT * FROM OrderJieSuan WHERE CAST(Memo3 AS varchar(255)) = '" + tradeNo.Trim() + "') ";
                        sql += " begin ";
                        // Column layout matches addJieSuan except that AddUser and UpdateUser take
                        // the supplied UserID.
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime)  VALUES ('" + Guid.NewGuid().ToString("N") + "'," + int.Parse(row["StoreID"].ToString()).ToString() + ",'" + orderKey + "','" + dat["OrderCode"] + "','" + row["UID"] + "','" + row["CWKMName"] + "'," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)) + ",0," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)) + ",0,'FromAPP',1,1,'','','" + tradeNo.Trim() + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "')";
                        sql += "  end ";
                    }
                    else
                    {
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime)  select '" + Guid.NewGuid().ToString("N") + "'," + int.Parse(row["StoreID"].ToString()).ToString() + ",'" + orderKey + "','" + dat["OrderCode"] + "','" + row["UID"] + "','" + row["CWKMName"] + "'," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)) + ",0," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)) + ",0,'FromAPP',1,1,'','','" + tradeNo.Trim() + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' ";
                        sql += " where not exists (SELECT * FROM OrderJieSuan WHERE CAST(Memo3 AS varchar(255)) = '" + tradeNo.Trim() + "')";
                    }

                    

                }
                else if (object.Equals(cwkmType, "2"))//会员卡
                {
                    if (DataManager.usingSqlServer)
                    {
                        sql = " if not exists(SELECT * FROM OrderJieSuan WHERE Memo2 = '" + tradeNo.Trim() + "') ";
                        sql += " begin ";
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime)  VALUES ('" + Guid.NewGuid().ToString("N") + "'," + int.Parse(row["StoreID"].ToString()).ToString() + ",'" + orderKey + "','" + dat["OrderCode"] + "','" + row["UID"] + "','" + row["CWKMName"] + "'," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)) + ",0," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)) + ",0,'FromAPP',1,1,'" + cardNum + "','" + tradeNo.Trim() + "','" + memberInfo + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "')";
                        sql += "  end ";
                    }
                    else
                    {
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime)  select '" + Guid.NewGuid().ToString("N") + "'," + int.Parse(row["StoreID"].ToString()).ToString() + ",'" + orderKey + "','" + dat["OrderCode"] + "','" + row["UID"] + "','" + row["CWKMName"] + "'," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)) + ",0," + Common.parseFormattedFloatNum(decimal.Parse(payMoney)) + ",0,'FromAPP',1,1,'" + cardNum + "','" + tradeNo.Trim() + "','" + memberInfo + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' ";
                        sql += " where not exists (SELECT * FROM OrderJieSuan WHERE Memo2 = '" + tradeNo.Trim() + "')";
                    }

                    

                }
                else if (object.Equals(cwkmType, "3"))//现金
                {
                    // Same cash arithmetic as addJieSuan: change is received minus paid, and the
                    // paid amount is what counts toward ShiShouMoney.
                    decimal sxf =  Common.parseFormattedFloatNum(decimal.Parse(payMoney));

                    decimal ssje = Common.parseFormattedFloatNum(decimal.Parse(shouDaoMoney));

                    decimal zly = Common.parseFormattedFloatNum(ssje - sxf);

                    if (DataManager.usingSqlServer)
                    {
                        sql = " if not exists(SELECT * FROM OrderJieSuan WHERE Memo2 = '" + tradeNo.Trim() + "') ";
                        sql += " begin ";

                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime)  VALUES ('" + Guid.NewGuid().ToString("N") + "'," + int.Parse(row["StoreID"].ToString()).ToString() + ",'" + orderKey + "','" + dat["OrderCode"] + "','" + row["UID"] + "','" + row["CWKMName"] + "'," + ssje + "," + zly + "," + sxf + ",0,'FromAPP',1,1,'" + cardNum + "','" + tradeNo.Trim() + "','" + memberInfo + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "')";
                        sql += "  end ";
                    }
                    else
                    {
                        sql += "INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime)  select '" + Guid.NewGuid().ToString("N") + "'," + int.Parse(row["StoreID"].ToString()).ToString() + ",'" + orderKey + "','" + dat["OrderCode"] + "','" + row["UID"] + "','" + row["CWKMName"] + "'," + ssje + "," + zly + "," + sxf + ",0,'FromAPP',1,1,'" + cardNum + "','" + tradeNo.Trim() + "','" + memberInfo + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' ";
                        sql += " where not exists (SELECT * FROM OrderJieSuan WHERE Memo2 = '" + tradeNo.Trim() + "')";
                    }


                }

                if (string.IsNullOrEmpty(sql))
                    return "";

                List<String> cmds = new List<string>();
                cmds.Add(sql);

                // The insert has been built but not executed at this point. A YouMianMoney that
                // does not parse as decimal therefore ends the call with nothing written.
                decimal youMian;
                if (!decimal.TryParse(YouMianMoney, out youMian))
                    return "";

                // Besides BAK3, this sets OrderYouMianMoney and recomputes OrderShiJiMoney as
                // original minus YouMian minus ZheKou minus MoLing. For example, 100 − 5 − 10 −
                // 0.5 = 84.5. A youMian of 0 still overwrites any earlier value.
                String upSql = "UPDATE OrderInfo SET BAK3=(SELECT CAST(IFNULL(SUM(ShiShouMoney),0) AS varchar)  FROM OrderJieSuan WHERE OrderID = '" + orderKey + "' AND IsValid = 1) ,OrderYouMianMoney=" + youMian + ",OrderShiJiMoney=OrderYuanShiMoney-"+ youMian + "-OrderZheKouMoney-OrderMoLingMoney  WHERE UID = '" + orderKey + "'";
                cmds.Add(upSql);

                if (DataManager.Instance.executeBatch(cmds.ToArray()))
                {

                    bool isAutoDella = false;
                    // Same auto-finish rule as addJieSuan, keyed by the raw orderID.
                    if (Common.getSystemConfig("IsAutoFinishOrderWhenMobile", "0").Equals("1") && QianTai.checkJieSuan(orderID))
                    {
                        if (QianTai.FinishOrder(orderID))
                        {
                            isAutoDella = true;
                        }
                    }

                    if (!isAutoDella)
                    {
                        PrintMethod p2 = new PrintMethod();
                        if (printType.Equals("2"))//直接打印
                        {
                            // Direct printing of the reconciliation receipt goes through the
                            // order's first ZhuoTai row. That row's ZhuoTaiID selects the data
                            // passed to generateDuiZhangDan, so the order needs at least one such
                            // row.
                            var row1 = QianTai.getOrderZhuoTaiList(orderID);

                            Dictionary<String, Object> items = QianTai.getOrderZhuoTaiBaseZhuoTaiID(row1[0]["ZhuoTaiID"].ToString());
                            p2.generateDuiZhangDan(items, 1, true);
                            p2.printIt();
                            return "printok";
                        }
                        else
                        {
                            return p2.getDuiZhangDanJu(orderID, E_PaperType.五十八毫米);
                        }
                        
                    }
                    else//结清
                    {
                        // A finished order gets the settlement receipt, either printed immediately
                        // with "printok" returned or returned as text for the client.
                        PrintMethod p2 = new PrintMethod();
                        if (printType.Equals("2"))//直接打印
                        {
                            p2.generateJieZhangDan(orderID, false, false, false, false);
                            p2.printIt();
                            return "printok";
                        }
                        else
                        
                        {
                            return p2.getJieZhangDanJu(orderID, E_PaperType.五十八毫米, false, false, false, false);
                        }
                            
                    }

                }
                else
                    return "";
            }

            return "";
        }
    }
}
