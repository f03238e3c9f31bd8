/*
 * Handles a cash request by finding the order open on the BaseZhuoTai code in reqData[1] and
 * returning the balance still to be collected. If the body names a BaseZheKouTemplate, an
 * OrderZheKou row is inserted first. QianTai.calculateOrder(cmd, orderId, true, false) then runs
 * in the same transaction under the DataManager lock object. The balance query runs only after
 * that transaction commits, so the amount reflects the discount. Every failed check (login,
 * setting, BaseZhuoTai row, lock, OrderZhuoTai link, pay queue, template, transaction) returns
 * reqData[0], a newline and a short message.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 现金结算1
    /// 按合同对账方式：BLJS
    /// 现金结算1需求：先应用优惠，再返回应结账总金额
    /// </summary>
    public class XJZ1Handler : AbsDianCaiBaoHandler
    {
        public override string HandleMessage(string[] reqData)
        {
            // This setting is read outside the try block, so an exception here is not converted
            // into the failure reply at the end.
            string diancaiType = Common.getLocalSettings("diancaibao");

            try
            {
                // fields[1] is the second non-empty space-separated token of the header. It is the
                // key into ManchineAndUser, and the login check below depends on it.
                string[] fields = reqData[0].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                if (!ManchineAndUser.ContainsKey(fields[1]))
                {
                    return reqData[0] + Environment.NewLine + "请先登录!";
                }
                SysGroupUser user = ManchineAndUser[fields[1]];
                Common.setDianCaiBaoUser(user);
                string zhuotaiCode = "";
                string zhekouTemName = "";
                //按餐标对账方式结算
                if (String.IsNullOrEmpty(diancaiType) || "BLJS".Equals(diancaiType, StringComparison.CurrentCultureIgnoreCase))
                {
                    // The code comes from offset 0 and the template code from offset 8. Both are
                    // trimmed, so a body padded with spaces still matches ZTCode and TempCode.
                    zhuotaiCode = getSubString(reqData[1], 0, 7).Trim();
                    zhekouTemName = getSubString(reqData[1], 8, 4).Trim();

                    //获取桌台信息
                    string sql = "SELECT UID,ZTName,TMLCID,Memo FROM BaseZhuoTai WHERE ZTCode='" + zhuotaiCode.Replace("'", "''") + "' AND IsEnable=1";
                    DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                    // A null table, null Rows or zero rows all mean that no enabled BaseZhuoTai
                    // row has this ZTCode.
                    if (Equals(dt, null) || Equals(dt.Rows, null) || dt.Rows.Count == 0)
                    {
                        WriteLine(zhuotaiCode + "现金结算请求失败，无效的桌台编号" + zhuotaiCode, fields[1]);
                        return reqData[0] + Environment.NewLine + zhuotaiCode + "是无效的桌台";
                    }
                    // The lock is tested before the OrderZhuoTai lookup. A locked BaseZhuoTai is
                    // therefore refused whether or not it has an order.
                    if (QianTai.IsLockedZhuoTai(dt.Rows[0]["UID"].ToString()))
                    {
                        WriteLine(zhuotaiCode + "现金结算请求失败，桌台" + dt.Rows[0]["ZTName"] + "已被锁定", fields[1]);
                        return reqData[0] + Environment.NewLine + "桌台已被锁定";
                    }
                    string zhuotaiId = dt.Rows[0]["UID"].ToString();

                    //获取关联订单id
                    sql = "SELECT UID,OrderID FROM OrderZhuoTai WHERE ZhuoTaiID = '" + zhuotaiId + "'";
                    DataTable dt1 = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                    if (Equals(dt1, null) || Equals(dt1.Rows, null) || dt1.Rows.Count == 0) //桌台为未开台
                    {
                        WriteLine(dt.Rows[0]["ZTName"] + "桌台未开，请先开台!", fields[1]);
                        return reqData[0] + Environment.NewLine + "桌台未开，请先开台!";
                    }
                    // Only the first OrderZhuoTai row is used. The "as string" cast yields null if
                    // OrderID is not a string.
                    string orderId = dt1.Rows[0]["OrderID"] as string;
                    Dictionary<string, object> orderinfo = QianTai.getOrderInfo(orderId);
                    // This blocks only when orderinfo exists and IsEnterPayQueue is object-equal
                    // to the string "1".
                    if(!Equals(null, orderinfo) && Equals(orderinfo["IsEnterPayQueue"],"1"))
                    {
                        WriteLine(zhuotaiCode + "现金结算请求失败，桌台" + dt.Rows[0]["ZTName"] + "关联订单已封账", fields[1]);
                        return reqData[0] + Environment.NewLine + "桌台订单已排队结算";
                    }
                    //如果操手机指定添加了折扣（和店内一样，按上菜的价格给自动折扣）则先应用折扣，再计算
                    if (!string.IsNullOrEmpty(zhekouTemName))
                    {

                        #region 应用优惠
                        sql = "SELECT UID,TempName FROM BaseZheKouTemplate WHERE TempCode = '" + zhekouTemName.Replace("'", "''") + "'";
                        DataTable dt2 = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                        // If no template has this TempCode, the request ends before any connection
                        // or transaction is opened.
                        if (!(dt2.Rows.Count > 0))
                        {
                            WriteLine(zhuotaiCode + "现金结算请求失败，未找到指定优惠", fields[1]);
                            return reqData[0] + Environment.NewLine + "未找到指定优惠";
                        }
                        string now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                        lock (DataManager.getLockedDataObject())
                        {
                            IDbConnection DBconn = DataManager.Instance.GetConnection();
                            IDbTransaction DBTran = JavaScriptInterop.Instance.beginTrans(DBconn);
                            IDbCommand cmd = DBconn.CreateCommand();
                            cmd.Transaction = DBTran;
                            // A new OrderZheKou row is built with a fresh "N"-format GUID and the
                            // template's UID and TempName. ZKZiDingYi and ZheKouType are 0, and
                            // ZheKouSource and BAK1 are 1. The user's StoreID, UID and TrueName
                            // fill the store and user columns.
                            String zheKouSql = String.Format(@"INSERT  INTO OrderZheKou(UID, StoreID, OrderID, OrderCode, ZKID, ZKName, ZKZiDingYi, ZheKouType, AddUser, AddUserName, ShouQuanRenID, AddTime, UpdateUser, UpdateTime, ZheKouSource, BAK1, BAK2, AttachZheKouID)  VALUES  
('{0}',{1},'{2}','{3}','{4}','{5}',{6},{7},'{8}','{9}','{10}','{11}','{8}','{11}',{12},'{13}','{14}','{15}')"
                                , System.Guid.NewGuid().ToString("N"), user.StoreID, orderId, orderinfo["OrderCode"], dt2.Rows[0]["UID"], dt2.Rows[0]["TempName"], 0, 0, user.UID, user.TrueName, "", now, "1", "1", "", "");
                            bool commitZheKouFlag = false;
                            try
                            {
                                // The insert and the recalculation run on the same transactional
                                // cmd, so the discount is never kept without a recalculated order.
                                // calculateOrder is not called if the insert returns false.
                                if (DataManager.Instance.ExecuteNonQuery(cmd, zheKouSql) && QianTai.calculateOrder(cmd, orderId, true, false))
                                {
                                    DBTran.Commit();
                                    commitZheKouFlag = true;
                                }
                                else
                                {
                                    DBTran.Rollback();
                                }
                            }
                            catch (Exception ex)
                            {
                                DBTran.Rollback();
                                Log.WriteLog("XJZ1Handler HandleMessage():\r\n" + ex.ToString());
                            }
                            // Both a rollback after a false result and a rollback after an
                            // exception leave the flag false, so both give this reply.
                            if (!commitZheKouFlag)
                            {
                                WriteLine(zhuotaiCode + "现金结算请求失败，未能应用指定优惠", fields[1]);
                                return reqData[0] + Environment.NewLine + "未能应用指定优惠";
                            }
                        }
                        #endregion
                    }
                    //收款金额=应收金额-实收金额
                    string JieSuanSql = "SELECT OrderShiJiMoney - (SELECT  IFNULL(SUM(ShiShouMoney),0) FROM OrderJieSuan WHERE IsValid = 1 AND OrderID = OrderInfo.UID) FROM OrderInfo WHERE UID = '" + orderId + "'";
                    // OrderShiJiMoney minus the sum of valid ShiShouMoney is the amount owed.
                    // Example: 88 owed with 30 already paid gives 58. The scalar is parsed through
                    // ToString, so a non-numeric result throws and is caught below.
                    decimal jiesuanshourumoney = decimal.Parse(DataManager.Instance.executeScalar(JieSuanSql).ToString());
                    // Any result up to 0.001, zero or negative, is reported as already paid.
                    if (jiesuanshourumoney <= new decimal(0.001))
                    {
                        WriteLine(zhuotaiCode + "已完成支付", fields[1]);
                        return reqData[0] + Environment.NewLine + "已完成支付";
                    }
                    WriteLine(zhuotaiCode + "现金结算请求成功，结算金额" + Common.decimalFormatter(jiesuanshourumoney), fields[1]);
                    // The reply is "Y", then the code fixed to width 7, then the formatted balance
                    // fixed to width 6.
                    return reqData[0] + Environment.NewLine + ("Y" + fixStrLength(zhuotaiCode, 7) + fixStrLength(Common.decimalFormatter(jiesuanshourumoney), 6));
                }
                else
                {
                    // Any diancaibao value other than empty or BLJS gets this reply, and no query
                    // is run.
                    return reqData[0] + Environment.NewLine + "不支持此功能";
                }

            }
            catch (Exception ex)
            {
                // The outer catch handles short input and exceptions thrown outside the discount
                // transaction. It logs the full exception and returns a generic failure.
                WriteLine("现金结算请求失败，原因" + ex.Message);
                Log.WriteLog("XJZ1Handler HandleMessage():\r\n" + ex.ToString());
                return reqData[0] + Environment.NewLine + "现金结算请求失败";
            }

        }
    }
}
