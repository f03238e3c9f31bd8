/*
 * Handles a member-card settlement request from an ordering device. It checks that the device has
 * a logged-in user and reads a table code, an amount and a card number from fixed-width text. It
 * then validates the table and its open order, charges the card through the member service, and
 * records the payment locally. Each failed step returns the request header followed by a message
 * line, and any exception is logged and turned into a generic failure reply. Work is done only
 * when the local diancaibao setting is empty or BLJS; any other value gets a not-supported reply.
 */
using System;

using System.Collections.Generic;



using System.Windows.Forms;

using System.Data;



namespace AlsaTec.DianCaiBao

{
    /// <summary>

    /// 会员卡结算请求

    /// </summary>

    public class HJZ2Handler : AbsDianCaiBaoHandler

    {

        public override string HandleMessage(string[] reqData)

        {
            string serialPort = Common.getLocalSettings("diancaibao");
            try

            {

                // The first request line is split on spaces, and its second token is the device
                // key looked up in ManchineAndUser; a line with fewer than two tokens throws and
                // ends in the catch reply.
                string[] reqInfo = reqData[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                if (!ManchineAndUser.ContainsKey(reqInfo[1]))

                    return reqData[0] + Environment.NewLine + "请先登录!";

                SysGroupUser user = ManchineAndUser[reqInfo[1]];

                Common.setDianCaiBaoUser(user);

                string zhuotaiName = "";

                decimal jieSuanMoney = 0M;

                string cardNumber = "";

                if (String.IsNullOrEmpty(serialPort) || "BLJS".Equals(serialPort, StringComparison.CurrentCultureIgnoreCase))
                {
                    //解析参数
                    zhuotaiName = getSubString(reqData[1], 0, 7).Trim();

                    // The three fields sit at offsets 0, 8 and 15 with widths 7, 6 and 10, one
                    // separator character apart; an amount that is not numeric makes decimal.Parse
                    // throw into the catch.
                    jieSuanMoney = Common.parseFormattedFloatNum(decimal.Parse(getSubString(reqData[1], 8, 6).Trim()));

                    cardNumber = getSubString(reqData[1], 15, 10).Trim();

                    // A zero or negative amount, or a blank card number, skips everything below
                    // and falls through to the generic failure reply.
                    if (jieSuanMoney > 0 && !String.IsNullOrEmpty(cardNumber))
                    {

                        //获取桌台订单
                        string strSql = "SELECT UID,ZTName,TMLCID,Memo FROM BaseZhuoTai WHERE ZTCode='" + zhuotaiName.Replace("'", "''") + "' AND IsEnable=1";
                        DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);
                        if (dt == null || dt.Rows == null || dt.Rows.Count == 0)
                        {
                            WriteLine(zhuotaiName + "会员卡结算请求失败，无效的桌台编号" + zhuotaiName, reqInfo[1]);
                            return reqData[0] + Environment.NewLine + zhuotaiName + "是无效的桌台";
                        }

                        //判断桌台是否被锁定
                        if (QianTai.IsLockedZhuoTai(dt.Rows[0]["UID"].ToString()))
                        {
                            WriteLine(zhuotaiName + "会员卡结算请求失败，桌台" + dt.Rows[0]["ZTName"] + "已被锁定", reqInfo[1]);
                            return reqData[0] + Environment.NewLine + "桌台已被锁定";
                        }

                        string zhuotaiId = dt.Rows[0]["UID"].ToString();
                        strSql = "SELECT UID,OrderID FROM OrderZhuoTai WHERE ZhuoTaiID = '" + zhuotaiId + "'";
                        DataTable dtOrderZhuoTai = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);
                        // No OrderZhuoTai row for the table means it has not been opened, so there
                        // is no order to pay.
                        if (dtOrderZhuoTai == null || dtOrderZhuoTai.Rows == null || dtOrderZhuoTai.Rows.Count == 0)
                        {
                            WriteLine(dt.Rows[0]["ZTName"] + "桌台未开，请先开台!", reqInfo[1]);
                            return reqData[0] + Environment.NewLine + "桌台未开，请先开台!";
                        }

                        string orderId = dtOrderZhuoTai.Rows[0]["OrderID"] as string;
                        Dictionary<string, object> orderDict = QianTai.getOrderInfo(orderId);
                        // An order whose IsEnterPayQueue is "1" is already queued for settlement
                        // and is refused.
                        if (orderDict != null && Object.Equals(orderDict["IsEnterPayQueue"], "1"))
                        {
                            WriteLine(zhuotaiName + "会员卡结算请求失败，桌台" + dt.Rows[0]["ZTName"] + "关联订单已封账", reqInfo[1]);
                            return reqData[0] + Environment.NewLine + "桌台订单已排队结算";
                        }

                        // This payment-method row supplies the CWKMID and CWKMName written into
                        // the settlement record.
                        DataRow dr = QianTai.getSpecialCWKM("会员卡");
                        if (Object.Equals(null, dr))
                        {
                            WriteLine(zhuotaiName + "会员卡结算失败，请先维护结算方式\"会员卡\"", reqInfo[1]);
                            return reqData[0] + Environment.NewLine + "请先维护结算方式\"会员卡\"";
                        }

                        var param = new
                        {
                            CardNumber = cardNumber,
                            Money = jieSuanMoney,
                            OrderID = orderId,
                            PayPassword = "",
                            DayinHuiyuanTiaojian = "",
                            IsFilterTemp = true
                           
                        };
                        // The parameters are serialized to JSON, RSA-encrypted and passed in the
                        // query string to the member service's CardPay method. If ret.result is
                        // false, or if the local batch fails after a successful call, the request
                        // ends in the generic failure reply.
                        var ret = Common.GetHttp(Settings.MemberUrl + "/AjaxHandler.ashx?methodName=CardPay&params="
                            + RSAEncrypt.EncryptString(Common.ToJsonString(param)), true, "");
                        if (ret.result)
                        {
                            HandleResult result = Common.DeserializeResultObj(ret.value.ToString());
                            if (result.completeSuccess())
                            {
                                string strRemark = "";
                                Dictionary<string, object> dict = (Dictionary<string, object>)result.Data;
                                // When the service reports afterMoney, the remaining card balance
                                // is appended to the success message.
                                if (dict != null && dict.ContainsKey("afterMoney"))
                                    strRemark = ",卡内剩余" + Common.decimalFormatter(decimal.Parse(dict["afterMoney"].ToString())) + "元";

                                decimal returnMoney = 0;
                                decimal shiShouMoney = 0;
                                // When both keys are present, returnMoney is zsHisMoney and
                                // shiShouMoney is payMoney minus zsHisMoney: payMoney 100 and
                                // zsHisMoney 20 give 20 and 80. Otherwise both stay 0.
                                if(dict!=null&&dict.ContainsKey("zsHisMoney")&&dict.ContainsKey("payMoney"))
                                {
                                    returnMoney = Common.parseFormattedFloatNum(decimal.Parse(dict["zsHisMoney"].ToString()));
                                    shiShouMoney = Common.parseFormattedFloatNum(decimal.Parse(dict["payMoney"].ToString()) -decimal.Parse( dict["zsHisMoney"].ToString()));
                                }
                               

                                // Each settlement of an order takes the next sequence number after
                                // the current highest one.
                                int orderJieSuan = QianTai.getMaxJieSuanOrder(orderId) + 1;
                                // Arguments fill the columns in order: returnMoney goes to
                                // ShouDaoMoney, shiShouMoney to ZhaoLingMoney, and the requested
                                // amount to ShiShouMoney. Memo1 holds the card number the service
                                // returned, or the one sent, and Memo3 holds the result data as
                                // Base64-encoded JSON. Placeholders 15 and 16 serve both the add
                                // and the update user and time.
                                string jieSuanInsert = string.Format("INSERT INTO OrderJieSuan" +
                       "(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney," +
                       "ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1, Memo2, Memo3, AddUser, AddTime," +
                       " UpdateUser, UpdateTime) " +
                       " VALUES ('{0}',{1},'{2}','{3}','{4}','{5}',{6},{7},{8},{9},'{10}',{11},1,'{12}','{13}','{14}','{15}','{16}'," +
                       "'{15}','{16}')",
                       System.Guid.NewGuid().ToString("N"), user.StoreID, orderDict["UID"],
                       orderDict["OrderCode"], dr["UID"], dr["CWKMName"],
                       returnMoney, shiShouMoney,
                       jieSuanMoney, 0, "", orderJieSuan, (dict.ContainsKey("cardNo") ? dict["cardNo"].ToString() : cardNumber).Replace("'", "''"), "",
                       Common.encodeBase64(Newtonsoft.Json.JsonConvert.SerializeObject(result.Data)), user.UID, DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));

                       
                                // BAK3 is recomputed as the total ShiShouMoney of all valid
                                // settlements of the order, stored as text, so it also counts the
                                // row inserted in the same batch.
                                string strUpdateOrder = "UPDATE OrderInfo SET BAK3=" +
                                    "(SELECT CAST(IFNULL(SUM(ShiShouMoney),0) AS varchar) FROM OrderJieSuan WHERE OrderID = '" + orderId + "' " +
                                    "AND IsValid = 1) WHERE UID = '" + orderId + "'";

                                // The insert and the total update run together through
                                // executeBatch, and the order is checked for completion only when
                                // the batch reports success.
                                if (DataManager.Instance.executeBatch(new string[] { jieSuanInsert, strUpdateOrder }))
                                {
                                    //尝试完结订单
                                    judgeAutoFinishOrder(orderId);
                                    WriteLine(zhuotaiName + "会员卡结算成功，支付" + jieSuanMoney.ToString() + "元" + strRemark, reqInfo[1]);
                                    return reqData[0] + Environment.NewLine + zhuotaiName
                                        + "台结账成功，支付" + jieSuanMoney.ToString() + "元" + strRemark;
                                }
                            }
                            else
                            {
                                WriteLine(zhuotaiName + "会员卡结算失败，原因：" + result.Message, reqInfo[1]);
                                return reqData[0] + Environment.NewLine + zhuotaiName + "台结账失败,原因：" + result.Message;
                            }
                        }
                    }
                    WriteLine(zhuotaiName + "会员卡结算失败", reqInfo[1]);
                    return reqData[0] + Environment.NewLine + zhuotaiName + "台结账失败";
                }
                return reqData[0] + Environment.NewLine + "不支持此功能";
            }
            catch (Exception err)
            {
                // reqInfo is declared inside the try, so this message is logged without the device
                // key.
                WriteLine( "会员卡结算失败，原因" + err.Message);
                Log.WriteLog("HJZ2Handler HandleMessage():\r\n" + err.ToString());
                return reqData[0] + Environment.NewLine + "会员卡结算失败";
            }
        }

    }

}
