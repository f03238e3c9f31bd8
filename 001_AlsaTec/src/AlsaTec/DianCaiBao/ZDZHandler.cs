/*
 * Applies a free percentage discount and a waiver amount (youmianMoney) to the order open on a
 * BaseZhuoTai. Both values are first checked against the logged-in user's limits from
 * QianTai.getGroupUser. Unlike the settlement handlers, it does not read the diancaibao setting.
 * Inside one transaction under the DataManager lock, it inserts or updates the order's OrderZheKou
 * row as JSON, sets OrderYouMianMoney and calls calculateOrder. The transaction is committed only
 * if the last two succeed, and the connection is closed in finally.
 */
using System;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Data;

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 折点折
    /// </summary>
    public class ZDZHandler : AbsDianCaiBaoHandler
    {
        public override string HandleMessage(string[] reqData)
        {
            try
            {
                // fields[1], the second non-empty space-separated token of the header, is the key
                // used to find the logged-in user in ManchineAndUser.
                string[] fields = reqData[0].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                if (!ManchineAndUser.ContainsKey(fields[1]))
                {
                    return reqData[0] + Environment.NewLine + "请先登录!";
                }
                SysGroupUser user = ManchineAndUser[fields[1]];
                Common.setDianCaiBaoUser(user);

                string zhuotaiCode = getSubString(reqData[1], 0, 7).Trim();
                decimal youmianMoney = 0;
                // The waiver is read at offset 14, width 6, with TryParse under the current
                // culture. A blank slot trims to "", which fails TryParse, so a waiver must always
                // be supplied, even as 0.
                if (!decimal.TryParse(getSubString(reqData[1], 14, 6).Trim(), out youmianMoney))
                {
                    WriteLine("优免金额格式不准确", fields[1]);
                    return reqData[0] + Environment.NewLine + "优免金额格式不准确";
                }
                decimal zhekouValue = 0;
                // The percentage is read at offset 20, width 4, and must pass TryParse and then
                // the inclusive 0–100 range check below.
                if (!decimal.TryParse(getSubString(reqData[1], 20, 4).Trim(), out zhekouValue))
                {
                    WriteLine("折扣比例数值格式不准确", fields[1]);
                    return reqData[0] + Environment.NewLine + "折扣比例数值格式不准确";
                }
                if (zhekouValue > 100 || zhekouValue < 0)
                {
                    WriteLine("折扣比例数值不正确", fields[1]);
                    return reqData[0] + Environment.NewLine + "折扣比例数值不正确";
                }
                //获取当前登录用户信息
                Dictionary<string, object> group = QianTai.getGroupUser(user.UID);
                if (Equals(null, group))
                {
                    WriteLine("登录信息不准确", fields[1]);
                    return reqData[0] + Environment.NewLine + "登录信息不准确";
                }
                //获取桌台信息
                string sql = "SELECT UID,ZTName,TMLCID,Memo FROM BaseZhuoTai WHERE ZTCode='" + zhuotaiCode.Replace("'", "''") + "' AND IsEnable=1";
                System.Data.DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                if (Equals(dt, null) || Equals(dt.Rows, null) || dt.Rows.Count == 0)
                {
                    WriteLine("无效的桌台编号" + zhuotaiCode, fields[1]);
                    return reqData[0] + Environment.NewLine + zhuotaiCode + "是无效的桌台";
                }
                // A locked BaseZhuoTai is rejected before its order is read, so no discount is
                // written for it.
                if (QianTai.IsLockedZhuoTai(dt.Rows[0]["UID"].ToString()))
                {
                    WriteLine("桌台" + dt.Rows[0]["ZTName"] + "已被锁定", fields[1]);
                    return reqData[0] + Environment.NewLine + "桌台已被锁定";
                }
                string zhuotaiId = dt.Rows[0]["UID"].ToString();

                //获取关联订单id
                sql = "SELECT UID,OrderID FROM OrderZhuoTai WHERE ZhuoTaiID = '" + zhuotaiId + "'";
                DataTable dt1 = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                if (Equals(dt1, null) || Equals(dt1.Rows, null) || dt1.Rows.Count == 0) //桌台为未开台
                {
                    WriteLine("请先开台", fields[1]);
                    return reqData[0] + Environment.NewLine + "请先开台!";
                }
                // Unlike the settlement handlers, this one also rejects a null order from
                // getOrderInfo. It uses ToString rather than an "as" cast.
                string orderId = dt1.Rows[0]["OrderID"].ToString();
                Dictionary<string, object> order = QianTai.getOrderInfo(orderId);
                if (Equals(null, order))
                {
                    WriteLine("请先开台", fields[1]);
                    return reqData[0] + Environment.NewLine + "请先开台!";
                }

                //校验折扣比例
                if (Common.parseFormattedFloatNum(Convert.ToDecimal(group["ZheKouBiLi"])) > zhekouValue)
                {
                    WriteLine("折扣权限不够", fields[1]);
                    return reqData[0] + Environment.NewLine + "折扣权限不够";
                }
                //校验优免权限和优免金额
                if (Equals(group["YouMianBiLi"], null))
                {
                    // A null YouMianBiLi is treated as 100, so the percentage cap allows up to the
                    // whole base amount.
                    group["YouMianBiLi"] = 100;
                }
                // Both caps must hold. The fixed YouMian amount must be at least youmianMoney.
                // YouMianBiLi percent of OrderShiJiMoney plus the current OrderYouMianMoney must
                // also be at least youmianMoney. Example: 10% of (180 + 20) is 20, so a waiver of
                // 25 is refused.
                bool youmianFlag = Common.parseFormattedFloatNum(Convert.ToDecimal(group["YouMian"])) < youmianMoney;
                bool youmianFlag2 = Common.parseFormattedFloatNum(Convert.ToDecimal(group["YouMianBiLi"]) * (Convert.ToDecimal(order["OrderShiJiMoney"]) + Convert.ToDecimal(order["OrderYouMianMoney"])) / 100) < youmianMoney;
                if (youmianFlag || youmianFlag2)
                {
                    WriteLine("优免权限不够", fields[1]);
                    return reqData[0] + Environment.NewLine + "优免权限不够";
                }

                //打折
                lock (DataManager.getLockedDataObject())
                {
                    IDbConnection DBconn = null;
                    IDbTransaction DBTran = null;
                    try
                    {
                        DBconn = DataManager.Instance.GetConnection();
                        DBTran = JavaScriptInterop.Instance.beginTrans(DBconn);
                        IDbCommand cmd = DBconn.CreateCommand();
                        cmd.Transaction = DBTran;
                        // The order's OrderZheKou row from getOrderZheKou is reused when present,
                        // so a repeat request replaces the discount rather than adding a second
                        // row.
                        Dictionary<string, object> odata = QianTai.getOrderZheKou(orderId);

                        if (Equals(null, odata))
                        {
                            // A new row gets a GUID from getGuid, ZheKouType 2, ZKZiDingYi set to
                            // the percentage, an empty ZKID and ZheKouSource 6. ZKName is built
                            // from the formatted percentage, for example "自由折扣85%".
                            odata = new Dictionary<string, object>();
                            odata["UID"] = JavaScriptInterop.Instance.getGuid();
                            odata["StoreID"] = user.StoreID;
                            odata["OrderID"] = orderId;
                            odata["OrderCode"] = order["OrderCode"];
                            odata["ZheKouType"] = 2;
                            odata["ZKZiDingYi"] = zhekouValue;
                            odata["ZKID"] = "";
                            odata["ZKName"] = "自由折扣" + Common.decimalFormatter(zhekouValue) + "%";
                            odata["AddUser"] = user.UID;
                            odata["AddUserName"] = user.TrueName;
                            odata["ShouQuanRenID"] = "";
                            odata["AddTime"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                            odata["UpdateUser"] = user.UID;
                            odata["UpdateTime"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                            odata["ZheKouSource"] = 6;
                            odata["BAK1"] = "1";
                            odata["BAK2"] = "";
                            odata["AttachZheKouID"] = "";

                            JavaScriptSerializer jsl = new JavaScriptSerializer();
                            string jslstr = jsl.Serialize(odata);
                            // insertTable receives the row as a one-element array of JSON text
                            // from JavaScriptSerializer, and runs it on the transactional cmd.
                            DataManager.Instance.insertTable(cmd, "OrderZheKou", new string[] { jslstr });
                        }
                        else
                        {
                            // Only the discount fields and the update stamp are overwritten. UID,
                            // OrderID and the Add* fields keep their stored values, and UID also
                            // selects the row to update.
                            odata["ZheKouType"] = 2;
                            odata["ZKZiDingYi"] = zhekouValue;
                            odata["ZKID"] = "";
                            odata["ZKName"] = "自由折扣" + Common.decimalFormatter(zhekouValue) + "%";
                            odata["UpdateUser"] = user.UID;
                            odata["UpdateTime"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                            odata["ZheKouSource"] = 6;
                            JavaScriptSerializer jsl = new JavaScriptSerializer();
                            string jslstr = jsl.Serialize(odata);
                            DataManager.Instance.update(cmd, "OrderZheKou", jslstr, "UID='" + odata["UID"] + "'");
                        }
                        //折扣后更新优免金额
                        if (DataManager.Instance.ExecuteNonQuery(cmd, "UPDATE OrderInfo SET OrderYouMianMoney = " + youmianMoney + " WHERE UID = '" + orderId + "'") && QianTai.calculateOrder(cmd, orderId, false, true))
                        {
                            JavaScriptInterop.Instance.commitTrans(DBTran);
                        }
                        else
                        {
                            JavaScriptInterop.Instance.rollbackTrans(DBTran);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Any exception in the block rolls back the whole transaction, including
                        // the OrderZheKou write. The finally block then closes the connection.
                        Log.WriteLog("IDianCaiBaoHandler SetTableAndSongDan():" + ex.ToString());
                        JavaScriptInterop.Instance.rollbackTrans(DBTran);
                    }
                    finally
                    {
                        DataManager.Instance.CloseConnection(DBconn);
                    }
                }
                // The reply names the BaseZhuoTai by ZTName and repeats the formatted percentage.
                WriteLine("" + dt.Rows[0]["ZTName"] + "折扣成功(" + Common.decimalFormatter(zhekouValue) + "%)", fields[1]);
                return reqData[0] + Environment.NewLine + "" + dt.Rows[0]["ZTName"] + "折扣成功(" + Common.decimalFormatter(zhekouValue) + "%)";
            }
            catch (Exception ex)
            {
                // The outer catch handles short input and exceptions raised outside the locked
                // block. The full exception goes to Log, and the terminal receives "打折优免请求失败".
                WriteLine("打折优免请求失败，原因" + ex.Message);
                Log.WriteLog("ZDZHandler HandleMessage():\r\n" + ex.ToString());
                return reqData[0] + Environment.NewLine + "打折优免请求失败";
            }
        }
    }
}
