/*
 * Handles the first step of a micro-payment settlement from an ordering device. After the login,
 * table, lock and open-order checks, it can apply a discount template to the order, then replies
 * with the amount still owed. The discount insert and the order recalculation run in one
 * transaction under the shared data lock, and a failure in either is rolled back. Every outcome is
 * the request header plus a message line. Work happens only when the diancaibao setting is empty
 * or BLJS, and exceptions become a generic failure reply.
 */
using System;

using System.Collections.Generic;

using System.Linq;


using System.Windows.Forms;

using System.Data;



namespace AlsaTec.DianCaiBao

{
    /// <summary>

    /// 微支付结算请求01

    /// </summary>

    public class WJZ1Handler : AbsDianCaiBaoHandler

    {

        public override string HandleMessage(string[] reqData)

        {
            string serialPort = Common.getLocalSettings("diancaibao");

            try

            {

                // The second space-separated token of the header line is the device key into
                // ManchineAndUser.
                string[] reqInfo = reqData[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                if (!ManchineAndUser.ContainsKey(reqInfo[1]))

                    return reqData[0] + Environment.NewLine + "请先登录!";

                SysGroupUser user = ManchineAndUser[reqInfo[1]];

                Common.setDianCaiBaoUser(user);

                string zhuotaiName = "";

                string zheKouTempName = "";

                if (String.IsNullOrEmpty(serialPort) || "BLJS".Equals(serialPort, StringComparison.CurrentCultureIgnoreCase))
                {
                    //解析参数
                    zhuotaiName = getSubString(reqData[1], 0, 7).Trim();

                    // The second line holds a 7-character table code at offset 0 and an optional
                    // 4-character discount template code at offset 8.
                    zheKouTempName = getSubString(reqData[1], 8, 4).Trim();

                    //获取桌台订单
                    string strSql = "SELECT UID,ZTName,TMLCID,Memo FROM BaseZhuoTai WHERE ZTCode='" + zhuotaiName.Replace("'", "''") + "' AND IsEnable=1";
                    DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);
                    if (dt == null || dt.Rows == null || dt.Rows.Count == 0)
                    {
                        WriteLine(zhuotaiName + "微支付结算请求失败，无效的桌台编号" + zhuotaiName, reqInfo[1]);
                        return reqData[0] + Environment.NewLine + zhuotaiName + "是无效的桌台";
                    }

                    //判断桌台是否被锁定
                    if (QianTai.IsLockedZhuoTai(dt.Rows[0]["UID"].ToString()))
                    {
                        WriteLine(zhuotaiName + "微支付结算请求失败，桌台" + dt.Rows[0]["ZTName"] + "已被锁定", reqInfo[1]);
                        return reqData[0] + Environment.NewLine + "桌台已被锁定";
                    }

                    string zhuotaiId = dt.Rows[0]["UID"].ToString();
                    strSql = "SELECT UID,OrderID FROM OrderZhuoTai WHERE ZhuoTaiID = '" + zhuotaiId + "'";
                    DataTable dtOrderZhuoTai = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);
                    if (dtOrderZhuoTai == null || dtOrderZhuoTai.Rows == null || dtOrderZhuoTai.Rows.Count == 0)
                    {
                        WriteLine(dt.Rows[0]["ZTName"] + "桌台未开，请先开台!", reqInfo[1]);
                        return reqData[0] + Environment.NewLine + "桌台未开，请先开台!";
                    }

                    string orderId = dtOrderZhuoTai.Rows[0]["OrderID"] as string;
                    Dictionary<string, object> orderDict = QianTai.getOrderInfo(orderId);
                    // An order whose IsEnterPayQueue is "1" is already queued for settlement and
                    // is refused.
                    if (orderDict != null && Object.Equals(orderDict["IsEnterPayQueue"], "1"))
                    {
                        WriteLine(zhuotaiName + "微支付结算请求失败，桌台" + dt.Rows[0]["ZTName"] + "关联订单已封账", reqInfo[1]);
                        return reqData[0] + Environment.NewLine + "桌台订单已排队结算";
                    }
                    // A blank template code skips the discount step and goes straight to the
                    // amount query.
                    if (!String.IsNullOrEmpty(zheKouTempName))
                    {
                        strSql = "SELECT UID,TempName FROM BaseZheKouTemplate WHERE TempCode = '"+zheKouTempName.Replace("'", "''") + "'";
                        DataTable zheKouTempDT = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);
                        // Zero matching templates ends the request; when several match, the first
                        // row is used.
                        if (zheKouTempDT.Rows.Count <= 0)
                        {
                            WriteLine(zhuotaiName + "微支付结算请求失败，未找到指定优惠", reqInfo[1]);
                            return reqData[0] + Environment.NewLine + "未找到指定优惠";
                        }
                        string now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

                        // The lock object from DataManager serializes this transaction with any
                        // other code that takes the same lock.
                        lock (DataManager.getLockedDataObject())
                        {
                            IDbConnection conn = DataManager.Instance.GetConnection();

                            IDbTransaction trans = JavaScriptInterop.Instance.beginTrans(conn);

                            IDbCommand dbCommand = conn.CreateCommand();

                            dbCommand.Transaction = trans;
                            // ZKZiDingYi and ZheKouType are written as 0, and placeholder 8 (the
                            // user UID) fills both AddUser and UpdateUser. Placeholder 11 (the
                            // time captured before the lock) fills both AddTime and UpdateTime.
                            // ZheKouSource gets an unquoted 1 and BAK1 gets "1", while
                            // ShouQuanRenID, BAK2 and AttachZheKouID get empty strings.
                            string sql = string.Format(@"INSERT  INTO OrderZheKou(UID, StoreID, OrderID, OrderCode, " +
                            "ZKID, ZKName, ZKZiDingYi, ZheKouType, AddUser, AddUserName, ShouQuanRenID, AddTime, " +
                            "UpdateUser, UpdateTime, ZheKouSource, BAK1, BAK2, AttachZheKouID)  VALUES  ('{0}',{1},'{2}','{3}'," +
                            "'{4}','{5}',{6},{7},'{8}','{9}','{10}','{11}','{8}','{11}',{12}," +
                            "'{13}','{14}','{15}')", Guid.NewGuid().ToString("N"), user.StoreID, orderId, orderDict["OrderCode"], zheKouTempDT.Rows[0]["UID"],
                            zheKouTempDT.Rows[0]["TempName"], 0, 0, user.UID, user.TrueName, "", now, "1",
                            "1", "", "");

                            bool ret = false;
                            try
                            {
                                // calculateOrder runs on the same command and so inside the
                                // transaction. The commit happens only when both the insert and
                                // the recalculation return true; otherwise the discount row is
                                // rolled back.
                                if (DataManager.Instance.ExecuteNonQuery(dbCommand, sql) && QianTai.calculateOrder(dbCommand, orderId, false))
                                {
                                    trans.Commit();
                                    ret = true;
                                }
                                else
                                    trans.Rollback();
                            }
                            catch (Exception err)
                            {

                                // An exception also rolls back and leaves ret false, so the device
                                // gets the could-not-apply reply rather than the outer catch
                                // reply.
                                trans.Rollback();
                                Log.WriteLog("HJZ1Handler HandleMessage():\r\n" + err.ToString());
                            }

                            if (!ret)
                            {
                                WriteLine(zhuotaiName + "微支付结算请求失败，未能应用指定优惠", reqInfo[1]);
                                return reqData[0] + Environment.NewLine + "未能应用指定优惠";
                            }
                        }
                    }

                    // The amount owed is the order's OrderShiJiMoney minus all valid settlements:
                    // 120 with payments of 20 gives 100.
                    strSql = "SELECT OrderShiJiMoney - "
                        + "(SELECT  IFNULL(SUM(ShiShouMoney),0) FROM OrderJieSuan WHERE IsValid = 1 AND OrderID = OrderInfo.UID) "
                        + "FROM OrderInfo WHERE UID = '" + orderId + "'";
                    decimal jieSuanMoney = decimal.Parse(DataManager.Instance.executeScalar(strSql).ToString());
                    // Any remainder at or below 0.001, such as 0.0005, is reported as already
                    // paid.
                    if(jieSuanMoney<=new decimal(0.001))
                    {
                        WriteLine(zhuotaiName + "已完成支付", reqInfo[1]);
                        return reqData[0] + Environment.NewLine + "已完成支付";
                    }
                    WriteLine(zhuotaiName + "微支付结算请求成功，结算金额" + Common.decimalFormatter(jieSuanMoney), reqInfo[1]);
                    // Success is marked by a leading Y, followed by the table code and the
                    // formatted amount, passed through fixStrLength with widths 7 and 8.
                    return reqData[0] + Environment.NewLine + "Y" + fixStrLength(zhuotaiName, 7)
                            + fixStrLength(Common.decimalFormatter(jieSuanMoney), 8);

                }
                return reqData[0] + Environment.NewLine + "不支持此功能";
            }
            catch (Exception err)
            {
                WriteLine("微支付结算请求失败，原因" + err.Message);
                Log.WriteLog("WJZ1Handler HandleMessage():\r\n" + err.ToString());
                return reqData[0] + Environment.NewLine + "微支付结算请求失败";
            }
        }

    }

}
