/*
 * Records a cash payment against the order open on a BaseZhuoTai without applying any discount.
 * shishou, shoudao and zhaoling are read from fixed offsets in reqData[1]. Only a positive shoudao
 * leads to the lookups, which follow the same check chain as the other settlement handlers. After
 * those checks, a 現金 entry from QianTai.getSpecialCWKM is also required. An OrderJieSuan insert
 * and an OrderInfo.BAK3 refresh are passed together to executeBatch, and on success
 * judgeAutoFinishOrder receives the order id.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 现金结算2
    /// 按合同对账方式：BLJS
    /// 现金结算2需求：现金结算2不应用优惠，直接进行结算
    /// </summary>
    public class XJZ2Handler : AbsDianCaiBaoHandler
    {
        public override string HandleMessage(string[] reqData)
        {
            string diancaiType = Common.getLocalSettings("diancaibao");

            try
            {
                string[] fields = reqData[0].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                if (!ManchineAndUser.ContainsKey(fields[1]))
                {
                    return reqData[0] + Environment.NewLine + "请先登录!";
                }
                SysGroupUser user = ManchineAndUser[fields[1]];
                Common.setDianCaiBaoUser(user);

                string zhuotaiCode = "";
                decimal shishou = 0;
                decimal shoudao = 0;
                decimal zhaoling = 0;
                //按餐标对账方式结算
                if (String.IsNullOrEmpty(diancaiType) || "BLJS".Equals(diancaiType, StringComparison.CurrentCultureIgnoreCase))
                {
                    zhuotaiCode = getSubString(reqData[1], 0, 7).Trim();
                    // The three amounts are read at offsets 8, 15 and 22 with width 6. A blank
                    // slot becomes 0. Non-blank text that decimal.Parse rejects throws a
                    // FormatException, which the outer catch turns into "现金结算失败".
                    shishou = !string.IsNullOrEmpty(getSubString(reqData[1], 8, 6).Trim()) ? Common.parseFormattedFloatNum(decimal.Parse(getSubString(reqData[1], 8, 6).Trim())) : 0;
                    shoudao = !string.IsNullOrEmpty(getSubString(reqData[1], 15, 6).Trim()) ? Common.parseFormattedFloatNum(decimal.Parse(getSubString(reqData[1], 15, 6).Trim())) : 0;
                    zhaoling = !string.IsNullOrEmpty(getSubString(reqData[1], 22, 6).Trim()) ? Common.parseFormattedFloatNum(decimal.Parse(getSubString(reqData[1], 22, 6).Trim())) : 0;

                    // A shoudao of zero or less skips every lookup and falls through to the
                    // "台结账失败" reply after this block.
                    if (shoudao > 0)
                    {
                        //获取桌台信息
                        string sql = "SELECT UID,ZTName,TMLCID,Memo FROM BaseZhuoTai WHERE ZTCode='" + zhuotaiCode.Replace("'", "''") + "' AND IsEnable=1";
                        DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                        if (Equals(dt, null) || Equals(dt.Rows, null) || dt.Rows.Count == 0)
                        {
                            WriteLine(zhuotaiCode + "现金结算请求失败，无效的桌台编号" + zhuotaiCode, fields[1]);
                            return reqData[0] + Environment.NewLine + zhuotaiCode + "是无效的桌台";
                        }
                        // A locked BaseZhuoTai is refused before its order is looked up, so no
                        // payment row is written for it.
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
                        string orderId = dt1.Rows[0]["OrderID"] as string;
                        Dictionary<string, object> orderinfo = QianTai.getOrderInfo(orderId);
                        // Only an IsEnterPayQueue value equal to the string "1" stops the payment.
                        // A null orderinfo passes here.
                        if (!Equals(null, orderinfo) && Equals(orderinfo["IsEnterPayQueue"], "1"))
                        {
                            WriteLine(zhuotaiCode + "现金结算请求失败，桌台" + dt.Rows[0]["ZTName"] + "关联订单已封账", fields[1]);
                            return reqData[0] + Environment.NewLine + "桌台订单已排队结算";
                        }
                        //获取“现金”结算方式，结算
                        DataRow cwkmrow = QianTai.getSpecialCWKM("现金");
                        if (Equals(null, cwkmrow))
                        {
                            WriteLine(zhuotaiCode + "现金结算失败，请先维护结算方式\"现金\"", fields[1]);
                            return reqData[0] + Environment.NewLine + "请先维护结算方式\"现金\"";
                        }
                        //orderJieSuan
                        int jiesuanOrder = QianTai.getMaxJieSuanOrder(orderId) + 1;
                        // The row is inserted with IsValid 1 and JieSuanType 0. Slots {15} and
                        // {16} are reused, so AddUser equals UpdateUser and AddTime equals
                        // UpdateTime. OrderID comes from orderinfo["UID"].
                        String jsuanSql = String.Format(@"INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney,ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1, Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) 
VALUES ('{0}',{1},'{2}','{3}','{4}','{5}',{6},{7},{8},{9},'{10}',{11},1,'{12}','{13}','{14}','{15}','{16}','{15}','{16}')"
                            , System.Guid.NewGuid().ToString("N"), user.StoreID, orderinfo["UID"], orderinfo["OrderCode"], cwkmrow["UID"], cwkmrow["CWKMName"], Common.decimalFormatter(shoudao), Common.decimalFormatter(zhaoling), Common.decimalFormatter(shishou), 0, "", jiesuanOrder, "", "", "", user.UID, DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
                        // BAK3 is set to the text form of the sum of valid ShiShouMoney for the
                        // order. Because this statement follows the insert in the batch, the new
                        // payment is included. Example: 50 paid before plus 70 now gives "120".
                        string updateInfoSql = "UPDATE OrderInfo SET BAK3=(SELECT CAST(IFNULL(SUM(ShiShouMoney),0) AS varchar) FROM OrderJieSuan WHERE OrderID = '" + orderId + "' AND IsValid = 1) WHERE UID = '" + orderId + "'";

                        // judgeAutoFinishOrder runs only after executeBatch reports success.
                        if (DataManager.Instance.executeBatch(new string[] { jsuanSql, updateInfoSql }))
                        {
                            judgeAutoFinishOrder(orderId);
                            WriteLine(zhuotaiCode + "现金结算成功，实收" + Common.decimalFormatter(shishou) + "元", fields[1]);
                            return reqData[0] + Environment.NewLine + zhuotaiCode + "台结账成功";
                        }
                        else
                        {
                            WriteLine(zhuotaiCode + "现金结算失败", fields[1]);
                            return reqData[0] + Environment.NewLine + zhuotaiCode + "台结账失败";
                        }
                    }
                    // This is reached only when shoudao is not positive.
                    WriteLine(zhuotaiCode + "现金结算失败", fields[1]);
                    return reqData[0] + Environment.NewLine + zhuotaiCode + "台结账失败";
                }
                return reqData[0] + Environment.NewLine + "不支持此功能";
            }
            catch (Exception ex)
            {
                // Short headers, bad amounts and database exceptions end here with a generic
                // reply, and the full exception is logged.
                WriteLine("现金结算失败，原因" + ex.Message);
                Log.WriteLog("XJZ2Handler HandleMessage():\r\n" + ex.ToString());
                return reqData[0] + Environment.NewLine + "现金结算失败";
            }
        }
    }
}
