/*
 * Handles one ordering request from a terminal and turns it into order dish rows. reqData[0] is
 * the header line, whose second token names the terminal. reqData[1] carries the table header, and
 * each later line holds one dish. The method checks login and the daily balance, then reads the
 * table code, whole-table flag and send sequence number in one of two fixed layouts. It drops
 * duplicate sends, finds the table's open order (opening it through KTHandler if auto open is on),
 * and builds a row per dish plus package detail rows. It inserts them in one call, records the
 * sequence and sends to print; getZhengZhuoKWIDs supplies the whole-table taste IDs and names
 * merged into each dish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
namespace AlsaTec.DianCaiBao
{
    public class DCHandler : AbsDianCaiBaoHandler
    {
        /// <summary>
        /// Every reply, success or failure, starts with reqData[0] and a newline, so the terminal
        /// can match it to its request. Too few lines or tokens throw IndexOutOfRange, which the
        /// catch below turns into the generic failure reply.
        /// </summary>
        public override string HandleMessage(string[] reqData)
        {
            // This setting picks both the header layout (via isUsingBL) and the
            // RequestDataAnalysis parser used for every dish line, so header and dish parsing
            // always follow the same format.
            string diancaibao = Common.getLocalSettings("diancaibao");
            bool usedCaipu = false;
            try
            {
                string[] firstSplitted = reqData[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // The terminal token is the key for the logged-in user; a terminal with no entry
                // gets a login prompt and nothing else is read.
                if (!ManchineAndUser.ContainsKey(firstSplitted[1]))
                    return reqData[0] + Environment.NewLine + "请先登录!";

                if (QianTai.isFinishDailyBalance())
                    return reqData[0] + Environment.NewLine + "您今天已经完成日结操作!";

                SysGroupUser loginUser = ManchineAndUser[firstSplitted[1]];
                Common.setDianCaiBaoUser(loginUser);

                // The people count stays "1" unless the layout supplies a non-blank value; it is
                // later copied onto dishes only when it parses as an int.
                string secondLinePeopleNum = "1";
                string roomCode = null;
                string zhengZhuoFlag = null;
                string sequenceNum = null;

                if (isUsingBL(diancaibao))
                {
                    // usedCaipu is set only in this branch, so in the other layout it stays false
                    // and both the per-dish people count rule and the "4" notice mark rule differ.
                    usedCaipu = Common.getLocalSettings("usecaipu", "0").Equals("1");
                    string[] firstLine = reqData[1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    // A header of exactly two tokens is read as "table sequence", for example "A01
                    // 0005" gives roomCode "A01" and sequenceNum "0005" and leaves zhengZhuoFlag
                    // null, so no whole-table tastes apply.
                    if (firstLine.Length == 2)
                    {
                        roomCode = firstLine[0];
                        sequenceNum = firstLine[1];
                    }
                    else
                    {
                        roomCode = getSubString(reqData[1], 0, 7).Trim();//0-7
                        zhengZhuoFlag = getSubString(reqData[1], 19, 12).Trim();//19-31
                        sequenceNum = getSubString(reqData[1], 37, 8).Trim();//37-45
                    }
                    if (reqData.Length > 2)
                    {
                        // In this layout the people count is taken from columns 51-52 of the first
                        // dish line, which is still parsed as a dish below; the value is not
                        // trimmed, only a blank one is replaced with "1".
                        secondLinePeopleNum = getSubString(reqData[2], 51, 2);//51-53长度2
                        if (string.IsNullOrWhiteSpace(secondLinePeopleNum))
                            secondLinePeopleNum = "1";
                    }

                }
                else
                {
                    // In this layout all header fields sit at fixed columns of reqData[1]: table
                    // code 0-11, people 13-14, whole-table flag 32-55, sequence 57-66.
                    roomCode = getSubString(reqData[1], 0, 12).Trim();//0-12
                    secondLinePeopleNum = getSubString(reqData[1], 13, 2);//13-15
                    string page887tempx = getSubString(reqData[1], 16, 5);//16-21

                    string page887charas = getSubString(reqData[1], 22, 9);//22-31
                    // Unlike the first layout this flag is not trimmed before being handed to
                    // getZhengZhuoKWIDs.
                    zhengZhuoFlag = getSubString(reqData[1], 32, 24);//32-56
                    sequenceNum = getSubString(reqData[1], 57, 10);
                    if (string.IsNullOrWhiteSpace(secondLinePeopleNum))
                        secondLinePeopleNum = "1";

                }
                // The duplicate key is terminal_yyyyMMdd_sequence, for example "T3_20240101_0005";
                // it is rebuilt from the clock here, in the check below and when it is stored.
                WriteLine("尝试点菜送单,送单流水号：" + firstSplitted[1] + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + sequenceNum, firstSplitted[1]);
                //订单流水号+送单流水号
                if (OrderSeqs.Contains(firstSplitted[1] + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + sequenceNum))
                {
                    WriteLine("送单流水号重复", firstSplitted[1]);
                    return reqData[0] + Environment.NewLine + "点菜成功！";

                }
                string AutoKaiTai = Common.getLocalSettings("autokaitai");
                // Auto opening is on only when the autokaitai setting is exactly "1".
                bool kaiTaiModel = "1".Equals(AutoKaiTai);


                // Single quotes in the code are doubled so it stays one SQL literal; disabled
                // tables are excluded, so they report as invalid.
                string strSql = "SELECT UID,ZTName,TMLCID,Memo FROM BaseZhuoTai WHERE ZTCode='" + (roomCode ?? "").Replace("'", "''") + "' AND IsEnable=1";
                DataTable table = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);
                if (object.Equals(null, table) || object.Equals(null, table.Rows) || table.Rows.Count == 0)
                {
                    WriteLine("送单失败，无效的桌台编号" + roomCode, firstSplitted[1]);
                    return reqData[0] + Environment.NewLine + roomCode + "是无效的桌台";
                }

                // Only the first matching table row is used here and for every later lookup by
                // table.
                if (QianTai.IsLockedZhuoTai(table.Rows[0]["UID"].ToString()))
                {
                    WriteLine("送单失败，桌台" + table.Rows[0]["ZTName"] + "已被锁定", firstSplitted[1]);
                    return reqData[0] + Environment.NewLine + "桌台已被锁定";
                }

                string userzhuotaiId = table.Rows[0]["UID"].ToString();
                strSql = "SELECT UID,OrderID FROM OrderZhuoTai WHERE ZhuoTaiID = '" + userzhuotaiId.Replace("'", "''") + "'";

                DataTable ordertable = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);

                if (object.Equals(null, ordertable) || object.Equals(null, ordertable.Rows) || ordertable.Rows.Count == 0)
                {
                    // No order row means the table is not open; without auto opening the request
                    // stops here.
                    if (!kaiTaiModel)
                    {
                        WriteLine(table.Rows[0]["ZTName"] + "桌台未开，请先开台!", firstSplitted[1]);
                        return reqData[0] + Environment.NewLine + "桌台未开，请先开台!";
                    }

                    // A synthetic open-table line "roomCode people MACBind" is built, for example
                    // "A01 4 <mac>", and passed with the same reqData[0] header so KTHandler sees
                    // an ordinary request.
                    string data = roomCode + " " + secondLinePeopleNum + " " + loginUser.MACBind;

                    KTHandler kh = new KTHandler();
                    kh.SetCallback(callback);
                    string kaitaires = kh.HandleMessage(new string[] { reqData[0], data });

                    // A KTHandler reply without "成功" is returned unchanged. A reply containing
                    // both "成功" and "失败" means the table opened but its automatic items failed,
                    // and ordering stops with a message saying so.
                    if (kaitaires.IndexOf("成功") < 0)
                        return kaitaires;

                    if (kaitaires.IndexOf("失败") >= 0)
                        return reqData[0] + Environment.NewLine + "自动开台成功，但添加自动消费品失败!";

                }

                //重新获取，可能自动开台
                ordertable = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);
                // strSql still holds the OrderZhuoTai query, so the requery just above finds an
                // order created by auto opening; if there is still none the request ends.
                if (object.Equals(null, ordertable) || object.Equals(null, ordertable.Rows) || ordertable.Rows.Count == 0)
                {
                    return reqData[0] + Environment.NewLine + "自动开台失败，请先开台!";
                }

                string orderof = ordertable.Rows[0]["OrderID"] as string;

                Dictionary<string, object> orderinfo = QianTai.getOrderInfo(orderof);
                // object.Equals compares by value only when the stored value is the string "1";
                // only then is the order treated as queued for payment and the send refused.
                if (!object.Equals(null, orderinfo) && object.Equals(orderinfo["IsEnterPayQueue"], "1"))
                {
                    WriteLine("送单失败，桌台" + table.Rows[0]["ZTName"] + "关联订单已封账", firstSplitted[1]);
                    return reqData[0] + Environment.NewLine + "桌台订单已排队结算";
                }

                string kwIDs;
                string kwNames;

                // clearDish is true when the whole-table flag is free text rather than digits; in
                // that case kwNames holds the raw text and kwIDs stays empty.
                bool clearDish = getZhengZhuoKWIDs(zhengZhuoFlag, out kwIDs, out kwNames);
                string orderzhuotai = ordertable.Rows[0]["UID"] as string;
                string dateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

                List<string> dishList = new List<string>();
                List<Dictionary<string, object>> dishObjList = new List<Dictionary<string, object>>();
                List<string> packageDishList = new List<string>();
                List<Dictionary<string, object>> packageDishObjList = new List<Dictionary<string, object>>();
                string orderedDishInfo = "";
                string guqingedDishInfo = "";
                // Dish lines start at index 2; reqData[0] and reqData[1] are the two header lines.
                for (int i = 2; i < reqData.Length; i++)
                {
                    string goodDesc = "";
                    DianCaiBaoDish dcbDish = RequestDataAnalysis.Instance(diancaibao).AnalysisDianCaiData(reqData[i], BaseDish);
                    // In the first layout the header people count overrides the dish's own only
                    // when usecaipu is on; in the other layout it always does. A count that does
                    // not parse as an int leaves the parsed value untouched.
                    if (isUsingBL(diancaibao))
                    {
                        if (usedCaipu)
                        {
                            int x;
                            if (int.TryParse(secondLinePeopleNum, out x))
                                dcbDish.DcPeopleNum = x;
                        }
                    }
                    else
                    {
                        int x;
                        if (int.TryParse(secondLinePeopleNum, out x))
                            dcbDish.DcPeopleNum = x;
                    }
                    // Lines with zero or negative quantity are skipped silently and do not appear
                    // in the logged dish list.
                    if (dcbDish.DishNum <= 0)
                        continue;

                    // Outside the first layout a code also matches with its first character
                    // dropped, so "01023" finds a dish coded "01023" or "1023"; the first row
                    // found wins.
                    string sql = isUsingBL(diancaibao) ? "DishCode='" + escapeFilterValue(dcbDish.DishCode) + "'" : "DishCode='" + escapeFilterValue(dcbDish.DishCode) + "' OR DishCode='" + escapeFilterValue(dcbDish.DishCode.Substring(1)) + "'";

                    DataRow foundRow = BaseDish.Select(sql).FirstOrDefault<DataRow>();
                    // A single unknown code aborts the whole request; since inserting happens
                    // after the loop, none of the earlier dishes are saved either.
                    if (object.Equals(null, foundRow))
                    {
                        WriteLine("点菜失败,菜品号" + dcbDish.DishCode + "在菜品表中未找到，请检查是否同步基础数据", firstSplitted[1]);
                        return reqData[0] + Environment.NewLine + "点菜失败,菜品号" + dcbDish.DishCode + "在菜品表中未找到，请检查是否同步基础数据";

                    }

                    string msg;
                    // A sold-out dish is skipped and its message collected; the rest of the order
                    // continues, and the messages are appended to the final reply.
                    if (QianTai.hasGuQingDish(foundRow["UID"].ToString(), float.Parse(dcbDish.DishNum.ToString()), out msg))
                    {
                        if (!string.IsNullOrEmpty(guqingedDishInfo.Trim()))
                            guqingedDishInfo += ",";

                        guqingedDishInfo += msg;
                        continue;
                    }

                    Dictionary<string, object> data = new Dictionary<string, object>();

                    // Each dish gets a fresh UID, which its package detail rows reference through
                    // OrderZhuoTaiDishID.
                    data["UID"] = JavaScriptInterop.Instance.getGuid();
                    data["StoreID"] = loginUser.StoreID;
                    data["OrderID"] = orderof;
                    data["OrderZhuoTaiID"] = orderzhuotai;
                    data["DishID"] = foundRow["UID"];//找到的菜品的ID
                    data["DishName"] = dcbDish.UseZiDingYi ? dcbDish.ZDYDishName : foundRow["DishName"];
                    data["DishTypeID"] = foundRow["TypeID"];
                    data["DishTypeName"] = foundRow["TypeName"];
                    data["UnitID"] = foundRow["UnitID"];
                    data["UnitName"] = foundRow["UnitName"];
                    data["DishNum"] = dcbDish.DishNum;//菜品个数

                    data["DishTuiCaiNum"] = 0;
                    data["DishZengSongNum"] = 0;

                    // Dishes flagged ChangeWeight are marked as not having a confirmed quantity.
                    data["DishNumOK"] = !Common.convertToBool(foundRow["ChangeWeight"]);

                    data["OriginPrice"] = QianTai.getTMLCDishPriceBaseDesk(userzhuotaiId, foundRow["UID"].ToString());

                    decimal tiaozhifen = 0;
                    // An unparsable TiaoZhi leaves 0.
                    decimal.TryParse(dcbDish.TiaoZhi.Trim(), out tiaozhifen);
                    data["DishTZS"] = tiaozhifen;

                    bool isTeJia = false;
                    string isTeJiaParam = "";
                    data["DishZheKouMoney"] = 0;
                    // A custom dish uses its own price for both normal and VIP price and never
                    // takes the special price path.
                    if (dcbDish.UseZiDingYi)
                    {
                        data["DishPrice"] = dcbDish.ZDYDishPrice;
                        data["DishVIPPrice"] = data["DishPrice"];
                    }
                    else
                    {
                        decimal d = QianTai.getDishPrice(userzhuotaiId, foundRow["UID"].ToString(), out isTeJia, out isTeJiaParam);
                        // With a special price and IsUseShiTeJiaNewMode set to "1", the list price
                        // stays as DishPrice, the special price becomes DishVIPPrice and the gap
                        // is booked as discount. For example origin 38, special 30 and 2 portions
                        // give a discount of 16, a total of 76 and a paid amount of 60.
                        if (isTeJia && Common.getSystemConfig("IsUseShiTeJiaNewMode", "0").Equals("1"))
                        {
                            data["DishPrice"] = data["OriginPrice"];
                            data["DishVIPPrice"] = d;
                            data["DishZheKouMoney"] = Common.parseFormattedFloatNum((Convert.ToDecimal(data["DishPrice"]) - d) * Convert.ToDecimal(data["DishNum"]));
                        }
                        else
                        {
                            data["DishPrice"] = d;
                            data["DishVIPPrice"] = data["DishPrice"];
                        }
                    }

                    data["IsTeJia"] = isTeJia;
                    data["ShiTeJiaParam"] = isTeJia ? isTeJiaParam : "";
                    data["DishWebPrice"] = foundRow["WebPrice"];

                    data["DishZuoFaMoney"] = 0;//做法钱 是否改变菜品价格

                    // The first total is price times quantity plus a zero method charge, rounded
                    // with parseFormattedFloatNum and adjusted by getMoneyBaseUnit for the unit
                    // name; paid is the total minus the discount, adjusted the same way.
                    data["DishTotalMoney"] = QianTai.getMoneyBaseUnit(Common.parseFormattedFloatNum(Convert.ToDecimal(data["DishPrice"]) * Convert.ToDecimal(data["DishNum"]) + int.Parse(data["DishZuoFaMoney"].ToString())),
                                foundRow["UnitName"].ToString());

                    data["DishPaidMoney"] = QianTai.getMoneyBaseUnit(Common.parseFormattedFloatNum(Convert.ToDecimal(data["DishTotalMoney"]) - Convert.ToDecimal(data["DishZheKouMoney"])),
                                foundRow["UnitName"].ToString());


                    data["DishCostMoney"] = decimal.Parse(foundRow["CostMoney"].ToString());
                    data["DishTiChengMoney"] = !object.Equals(foundRow["TiChengPrice"], null) ? decimal.Parse(foundRow["TiChengPrice"].ToString()) : 0;

                    // Notice marks "1"/"01" map to 等叫 and "2"/"02" to 加急. "4" maps to 加急 only when
                    // usedCaipu is true, which needs the first layout with usecaipu on; anything
                    // else leaves the status empty.
                    if ("1".Equals(dcbDish.NoticeMark.Trim()) || "01".Equals(dcbDish.NoticeMark.Trim()))
                        data["DishStatusDesc"] = "等叫";
                    else if ("2".Equals(dcbDish.NoticeMark.Trim()) || "02".Equals(dcbDish.NoticeMark.Trim()))
                        data["DishStatusDesc"] = "加急";
                    else if (usedCaipu && "4".Equals(dcbDish.NoticeMark.Trim()))
                        data["DishStatusDesc"] = "加急";
                    else
                        data["DishStatusDesc"] = "";

                    data["DishStatusID"] = 0;//状态默认0
                    data["WaiterID"] = loginUser.UID;
                    data["WaiterName"] = loginUser.TrueName;

                    data["IsPackage"] = foundRow["IsPackage"];
                    data["BatchID"] = 1; //批号默认1
                    // The first dish line (index 2) gets display order 1; its package detail rows
                    // use i, one higher.
                    data["DishDisplayOrder"] = i - 1;
                    data["ShangCaiShiJian"] = dateTime;
                    data["IsHuaCai"] = false;
                    data["HuaCaiNum"] = JavaScriptInterop.Instance.generateHuaCaiNum();
                    data["IsTemp"] = foundRow["IsTemp"];
                    data["Memo1"] = "1";
                    data["Memo2"] = "print";
                    data["Memo3"] = "";
                    data["Memo4"] = "";
                    data["AddUser"] = loginUser.UID;
                    data["AddTime"] = dateTime;
                    data["UpdateUser"] = loginUser.UID;
                    data["UpdateTime"] = dateTime;
                    data["SongDanUserName"] = loginUser.TrueName;
                    data["SongDanTime"] = dateTime;

                    data["Memo7"] = "";
                    data["Memo8"] = "";
                    data["KouWeiIDS"] = "";
                    data["KouWeiNames"] = "";
                    data["ZuoFaIDs"] = "";
                    data["ZuoFaNames"] = "";

                    data["ParentID"] = "";

                    // Per-dish codes have commas removed and are cut into four 3-character slots.
                    // For example "101,302" becomes "101302", whose first two slots are "101" and
                    // "302".
                    if (!string.IsNullOrWhiteSpace(dcbDish.ZuoFaCodes))
                    {
                        string[] zuofaKouweiCodes = new string[4];
                        string zuoFaCodes = fixStrLength(dcbDish.ZuoFaCodes.Replace(",", ""), 12);
                        zuofaKouweiCodes[0] = zuoFaCodes.Substring(0, 3);
                        zuofaKouweiCodes[1] = zuoFaCodes.Substring(3, 3);
                        zuofaKouweiCodes[2] = zuoFaCodes.Substring(6, 3);
                        zuofaKouweiCodes[3] = zuoFaCodes.Substring(9, 3);

                        for (int j = 0; j < zuofaKouweiCodes.Length; j++)
                        {
                            string code = zuofaKouweiCodes[j].Trim();
                            int codeInt = 0;
                            if (code.Length > 0)
                            {
                                int.TryParse(code, out codeInt);
                            }

                            // Blank or non-numeric slots parse to 0, so every slot below 300 is
                            // looked up by Memo in BaseKouWei and every slot from 300 up in
                            // BaseZuoFa. Codes with no matching row are ignored.
                            if (codeInt < 300)
                            {
                                DataRow foundRow1 = BaseKouWei.Select("Memo='" + escapeFilterValue(code) + "'").FirstOrDefault<DataRow>();
                                if (!object.Equals(null, foundRow1))
                                {
                                    // A taste already in the whole-table kwIDs is skipped so the
                                    // merge further down does not list it twice.
                                    if (kwIDs.Contains(foundRow1["UID"].ToString()))
                                        continue;

                                    if (data["KouWeiIDS"].ToString().Length > 0)
                                    {
                                        data["KouWeiIDS"] += ",";
                                        data["KouWeiNames"] += ",";
                                    }

                                    data["KouWeiIDS"] += foundRow1["UID"].ToString();
                                    data["KouWeiNames"] += foundRow1["KWName"].ToString();
                                }
                            }
                            else if (codeInt >= 300)
                            {
                                DataRow foundRow2 = BaseZuoFa.Select("Memo='" + escapeFilterValue(code) + "'").FirstOrDefault<DataRow>();
                                if (!object.Equals(null, foundRow2))
                                {
                                    if (data["ZuoFaIDs"].ToString().Length > 0)
                                    {
                                        data["ZuoFaIDs"] += ",";
                                        data["ZuoFaNames"] += ",";
                                    }

                                    data["ZuoFaIDs"] += foundRow2["UID"].ToString();
                                    data["ZuoFaNames"] += foundRow2["ZuoFaName"].ToString();
                                }
                            }

                        }
                    }


                    // Free-text methods are appended to the method names and kept in Memo3, but
                    // add no ID and no charge.
                    if (!string.IsNullOrWhiteSpace(dcbDish.CustomZuoFa))
                    {
                        if (!string.IsNullOrWhiteSpace(data["ZuoFaNames"].ToString()))
                            data["ZuoFaNames"] += ",";

                        data["ZuoFaNames"] += dcbDish.CustomZuoFa;
                        data["Memo3"] = dcbDish.CustomZuoFa;

                    }
                    // With method IDs present the method charge comes from calPriceBaseZuoFa and
                    // both amounts are recomputed. The total here is not passed through
                    // getMoneyBaseUnit; only the paid amount is.
                    if (data["ZuoFaIDs"].ToString().Trim() != "")
                    {
                        decimal zuofaPrice = QianTai.calPriceBaseZuoFa(data, data["ZuoFaIDs"].ToString().Trim());
                        data["DishZuoFaMoney"] = zuofaPrice;

                        data["DishTotalMoney"] = decimal.Parse(data["DishPrice"].ToString()) * decimal.Parse(data["DishNum"].ToString())
                            + decimal.Parse(data["DishZuoFaMoney"].ToString());

                        data["DishPaidMoney"] = QianTai.getMoneyBaseUnit(Common.parseFormattedFloatNum(Convert.ToDecimal(data["DishTotalMoney"]) - Convert.ToDecimal(data["DishZheKouMoney"])),
                                foundRow["UnitName"].ToString());
                    }

                    // A custom dish adds ZDYZuoFaJiaJia on top of any method charge and recomputes
                    // both amounts. For example price 20, 2 portions, method charge 0 and extra 3
                    // give a method charge of 3 and a total of 43.
                    if (dcbDish.UseZiDingYi)
                    {                        
                        data["DishZuoFaMoney"] = Common.parseFormattedFloatNum(decimal.Parse(data["DishZuoFaMoney"].ToString()) + dcbDish.ZDYZuoFaJiaJia);

                        data["DishTotalMoney"] = decimal.Parse(data["DishPrice"].ToString()) * decimal.Parse(data["DishNum"].ToString())
                            + decimal.Parse(data["DishZuoFaMoney"].ToString());

                        data["DishPaidMoney"] = QianTai.getMoneyBaseUnit(Common.parseFormattedFloatNum(Convert.ToDecimal(data["DishTotalMoney"]) - Convert.ToDecimal(data["DishZheKouMoney"])),
                                foundRow["UnitName"].ToString());
                    }

                    // Whole-table tastes are merged only into non-package dishes; package dishes
                    // carry them on their detail rows instead. Names are always appended, but IDs
                    // only when the flag was numeric codes.
                    if (!string.IsNullOrEmpty(kwNames) && !Common.convertToBool(foundRow["IsPackage"]))
                    {
                        if (data["KouWeiNames"].ToString().Length > 0)
                            data["KouWeiNames"] += "," + kwNames;
                        else
                            data["KouWeiNames"] = kwNames;

                        if (!clearDish)
                        {
                            if (data["KouWeiIDS"].ToString().Length > 0)
                                data["KouWeiIDS"] += "," + kwIDs;
                            else
                                data["KouWeiIDS"] = kwIDs;
                        }
                    }

                    // goodDesc is used only for the log line, for example
                    // "Name2份（methods，tastes)"; with neither methods nor tastes, the bracket part
                    // is left out.
                    goodDesc = data["DishName"].ToString() + data["DishNum"] + data["UnitName"];
                    string tasteWays = "";
                    if (!string.IsNullOrEmpty(data["ZuoFaNames"].ToString().Trim()) || !string.IsNullOrEmpty(data["KouWeiNames"].ToString().Trim()))
                    {
                        if (!string.IsNullOrEmpty(data["ZuoFaNames"].ToString().Trim()))
                            tasteWays += data["ZuoFaNames"].ToString().Trim();

                        if (!string.IsNullOrEmpty(tasteWays) && !string.IsNullOrEmpty(data["KouWeiNames"].ToString().Trim()))
                            tasteWays += "，";

                        if (!string.IsNullOrEmpty(data["KouWeiNames"].ToString().Trim()))
                            tasteWays += data["KouWeiNames"].ToString().Trim();
                    }

                    if (!string.IsNullOrEmpty(tasteWays))
                        goodDesc += "（" + tasteWays + ")";

                    if (!string.IsNullOrEmpty(orderedDishInfo))
                        orderedDishInfo += ",";

                    orderedDishInfo += goodDesc;

                    bool isPackage = Common.convertToBool(foundRow["IsPackage"]);
                    // A package expands into one detail row per component from BasePackageDish. An
                    // empty package, or a component missing from BaseDish, aborts the whole
                    // request before anything is inserted.
                    if (isPackage)
                    {
                        DataRow[] packageDishes = BasePackageDish.Select("PackageID='" + foundRow["UID"]?.ToString() + "'");
                        if (packageDishes.Length == 0)
                        {
                            return reqData[0] + Environment.NewLine + " 点菜失败！套餐【" + foundRow["DishName"]?.ToString() + "】内无菜品";
                        }

                        foreach (DataRow oneDish in packageDishes)
                        {
                            DataRow foundDishRow = BaseDish.Select("UID='" + oneDish["DishID"]?.ToString() + "'").FirstOrDefault<DataRow>();
                            if (object.Equals(null, foundDishRow))
                            {
                                return reqData[0] + Environment.NewLine + " 点菜失败！未找到套餐内菜品" + oneDish["DishName"]?.ToString() + "未找到，请检查该菜品是否被禁用";
                            }

                            Dictionary<string, object> packageData = new Dictionary<string, object>();

                            packageData["UID"] = JavaScriptInterop.Instance.getGuid();
                            packageData["OrderID"] = orderof;
                            packageData["StoreID"] = loginUser.StoreID;

                            packageData["OrderZhuoTaiDishID"] = data["UID"];
                            packageData["OrderZhuoTaiID"] = data["OrderZhuoTaiID"];
                            packageData["PackageID"] = foundRow["UID"];
                            packageData["DishID"] = oneDish["DishID"];
                            packageData["DishName"] = oneDish["DishName"];
                            packageData["DishTypeID"] = foundDishRow["TypeID"];
                            packageData["DishTypeName"] = foundDishRow["TypeName"];
                            packageData["UnitID"] = oneDish["UnitID"];
                            packageData["UnitName"] = oneDish["UnitName"];
                            packageData["DishNum"] = oneDish["DishNumber"];
                            packageData["IsSelect"] = oneDish["IfSelect"];

                            packageData["DishTuiCaiNum"] = 0;
                            packageData["DishZengSongNum"] = 0;

                            packageData["DishNumOK"] = !Common.convertToBool(foundDishRow["ChangeWeight"]);

                            packageData["DishTZS"] = oneDish["DishTZS"];

                            packageData["DishPrice"] = foundDishRow["SalePrice"];
                            packageData["DishVIPPrice"] = foundDishRow["MemberPrice"];
                            packageData["DishWebPrice"] = foundDishRow["WebPrice"];
                            // Components are priced at SalePrice times their package quantity with
                            // no discount, so paid always equals total.
                            packageData["DishTotalMoney"] = QianTai.getMoneyBaseUnit(Common.parseFormattedFloatNum(decimal.Parse(packageData["DishPrice"].ToString()) * decimal.Parse(packageData["DishNum"].ToString())),
                                oneDish["UnitName"].ToString());
                            packageData["DishZheKouMoney"] = 0;
                            packageData["DishPaidMoney"] = packageData["DishTotalMoney"];
                            packageData["DishCostMoney"] = decimal.Parse(foundDishRow["CostMoney"].ToString());
                            packageData["DishTiChengMoney"] = !object.Equals(foundDishRow["TiChengPrice"], null) ? decimal.Parse(foundDishRow["TiChengPrice"].ToString()) : 0;

                            packageData["DishStatusDesc"] = data["DishStatusDesc"];
                            packageData["DishStatusID"] = 0;//状态默认0
                            packageData["WaiterID"] = loginUser.UID;
                            packageData["WaiterName"] = loginUser.TrueName;

                            packageData["DishDisplayOrder"] = i;
                            packageData["ShangCaiShiJian"] = dateTime;
                            packageData["IfHuaCai"] = false;
                            packageData["HuaCaiNum"] = JavaScriptInterop.Instance.generateHuaCaiNum();
                            packageData["IsTemp"] = foundDishRow["IsTemp"];

                            // A ZuoFaID of "0" or a ZuoFaName of "无" is stored as empty.
                            packageData["ZuoFaIDs"] = oneDish["ZuoFaID"].ToString().Equals("0") ? "" : oneDish["ZuoFaID"].ToString();
                            packageData["ZuoFaNames"] = oneDish["ZuoFaName"].ToString().Equals("无") ? "" : oneDish["ZuoFaName"].ToString();

                            packageData["KouWeiIDS"] = kwIDs;
                            packageData["KouWeiNames"] = kwNames;

                            packageData["Memo1"] = "1";
                            // Unlike the dish row's "print", Memo2 here is "1" or "0" from the
                            // component's ChangeZuofa flag.
                            packageData["Memo2"] = Common.convertToBool(foundDishRow["ChangeZuofa"]) ? "1" : "0";
                            packageData["AddUser"] = loginUser.UID;
                            packageData["AddTime"] = dateTime;
                            packageData["UpdateUser"] = loginUser.UID;
                            packageData["UpdateTime"] = dateTime;
                            packageData["SongDanUserName"] = loginUser.TrueName;
                            packageData["SongDanTime"] = dateTime;
                            packageData["ParentID"] = "";
                            packageDishObjList.Add(packageData);
                            packageDishList.Add(Common.ToJsonString(packageData));
                        }
                    }




                    dishObjList.Add(data);
                    dishList.Add(Common.ToJsonString(data));
                }

                WriteLine("桌台" + table.Rows[0]["ZTName"] + "  点菜信息：" + orderedDishInfo, firstSplitted[1]);

                if (!string.IsNullOrEmpty(guqingedDishInfo.Trim()))
                    WriteLine("桌台" + table.Rows[0]["ZTName"] + "  沽清信息：" + guqingedDishInfo, firstSplitted[1]);

                // If every line was skipped for zero quantity or sold-out stock, the request fails
                // with the collected sold-out messages.
                if (dishList.Count <= 0)
                    return reqData[0] + Environment.NewLine + "点菜失败！" + guqingedDishInfo;

                // Dish rows and package detail rows go in one insert call; on failure the sequence
                // is not recorded, so the same send can be retried.
                bool dianCaiSuccess = DataManager.Instance.insert("OrderZhuoTaiDish", dishList.ToArray(), "OrderPackageDishDetail", packageDishList.ToArray());

                if (!dianCaiSuccess)
                {
                    WriteLine("系统错误，点菜失败", firstSplitted[1]);
                    return reqData[0] + Environment.NewLine + "系统错误，点菜失败，请重试!";
                }

                // The sequence is recorded before printing, so after a print failure a resend is
                // answered as a duplicate success and is not printed again.
                OrderSeqs.Add(firstSplitted[1] + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + sequenceNum);

                // Printing is given the table's dish and package lists read back through QianTai,
                // not the lists built in this call.
                bool printSuccess = QianTai.SongDanAndPrint(orderof, orderzhuotai, QianTai.getOrderZhuoTaiDishList(orderzhuotai, false),
                    QianTai.getOrderPackageDishList(orderzhuotai, false), loginUser.UID, loginUser.TrueName);

                if (printSuccess)
                {
                    WriteLine("点菜成功！" + guqingedDishInfo, firstSplitted[1]);
                    return reqData[0] + Environment.NewLine + "点菜成功！" + guqingedDishInfo;
                }
                else
                {
                    WriteLine("点菜成功，但发送打印失败，厨房可能丢单！" + guqingedDishInfo, firstSplitted[1]);
                    return reqData[0] + Environment.NewLine + "点菜成功，但发送打印失败，厨房可能丢单！" + guqingedDishInfo;
                }


            }
            catch (Exception ex)
            {
                // Any exception, including short lines or missing columns, ends here; the log line
                // carries no terminal, and the full exception goes to Log.
                WriteLine("系统错误，点菜失败");
                Log.WriteLog("IDianCaiBaoHandler DCHandler:\r\n" + ex.ToString());
                return reqData[0] + Environment.NewLine + "系统错误，点菜失败，请重试!";
            }
        }

        private void handleCaiPuDish(string requestData)
        {
        }

        /// <summary>
        /// Doubles single quotes for use inside DataTable.Select filter literals; null becomes an
        /// empty string.
        /// </summary>
        private static string escapeFilterValue(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Null or empty input returns false with both outputs empty. Non-digit text returns true
        /// with the raw text as kwNames. Digits are right-padded with '0' to 12 characters and read
        /// as four 3-digit codes, so only the first 12 digits of a longer value count.
        /// </summary>
        private bool getZhengZhuoKWIDs(string orderDesc, out string kwIDs, out string kwNames)
        {
            bool clearDish = false;
            kwIDs = "";
            kwNames = "";
            if (!object.Equals(null, orderDesc) && !string.IsNullOrEmpty(orderDesc))
            {
                Regex reg = new Regex("^\\d+$");
                clearDish = !reg.IsMatch(orderDesc);

                // For example "101302" becomes "101302000000", giving codes "101", "302", "000"
                // and "000"; each "000" parses to 0 and is looked up as Memo '000' in BaseKouWei.
                if (!clearDish)
                    orderDesc = orderDesc.PadRight(12, '0');
                else
                {
                    kwNames = orderDesc;
                    return clearDish;
                }
            }
            else
                return false;

            string[] kwCodes = new string[4];
            if (!clearDish && !object.Equals(null, orderDesc))
            {
                kwCodes[0] = orderDesc.Substring(0, 3);
                kwCodes[1] = orderDesc.Substring(3, 3);
                kwCodes[2] = orderDesc.Substring(6, 3);
                kwCodes[3] = orderDesc.Substring(9, 3);
            }

            for (int i = 0; i < kwCodes.Length; i++)
            {
                string code = kwCodes[i].Trim();
                int codeInt = 0;
                if (code.Length > 0)
                {
                    int.TryParse(code.Trim(), out codeInt);
                }

                // Codes below 300 add both ID and name from BaseKouWei; matches are appended
                // comma-separated in slot order.
                if (codeInt < 300)
                {
                    DataRow foundRow = BaseKouWei.Select("Memo='" + escapeFilterValue(code) + "'").FirstOrDefault<DataRow>();
                    if (!object.Equals(null, foundRow))
                    {
                        if (!string.IsNullOrEmpty(kwIDs))
                            kwIDs += ",";

                        if (!string.IsNullOrEmpty(kwNames))
                            kwNames += ",";

                        kwIDs += foundRow["UID"].ToString();
                        kwNames += foundRow["KWName"].ToString();
                    }

                }
                else
                {
                    // Codes from 300 up add only a name from BaseZuoFa, so they show in dishes'
                    // KouWeiNames but never add an ID to kwIDs.
                    DataRow foundRow = BaseZuoFa.Select("Memo='" + escapeFilterValue(code) + "'").FirstOrDefault<DataRow>();
                    if (!object.Equals(null, foundRow))
                    {
                        if (!string.IsNullOrEmpty(kwNames))
                            kwNames += ",";

                        kwNames += foundRow["ZuoFaName"].ToString();
                    }
                }
            }
            return clearDish;
        }
    }
}
