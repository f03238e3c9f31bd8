/*
 * Turns mobile order items (JSON tokens) into dish-record dictionaries, and serves lookups and
 * actions on dishes already sent for a table. createOrderZhuoTaiDish builds a top-level dish
 * record from an item, the table-order record and the catalog row, applying special-price,
 * side-charge and zuofa pricing. createTaoCanDish builds a package member from the same kind of
 * item, keyed to its parent record. GetYiSongOrderZhuoTaiDish flattens the status-1 dishes of a
 * table and their status-1 package members into one JSON list. CuiCaiNew writes notice rows and
 * status updates in one batch and prints a notice only when the batch succeeds; CuiCai and QiCai
 * pass the current user's ID to their *New variants.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Web;
using Newtonsoft.Json.Linq;
using System.Management;
using System.Net.NetworkInformation;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Client.Transports;
using System.Runtime.Serialization.Formatters.Binary;


namespace AlsaTec.Interface
{
    public partial class MobileInterface
    {
        #region private

        /// <summary>
        /// Builds, but does not save, one top-level dish record. orderZhuoTai supplies OrderID,
        /// UID, WaiterID and WaiterName, and baseDish supplies the catalog fields. index becomes
        /// DishDisplayOrder. op, when not null, supplies SongDanUserName. jo must carry name, num,
        /// price, isTaoCan, numOK, ccfsID, operatorID, zzkouweiid, kouweiname and ifadddish,
        /// because a missing key gives a null token and its ToString call throws.
        /// </summary>
        private Dictionary<string, object> createOrderZhuoTaiDish(JToken jo, Dictionary<string, object> orderZhuoTai, Dictionary<string, object> baseDish, int index, Dictionary<string, object> op)
        {
            // One timestamp is taken once and reused for ShangCaiShiJian, AddTime, UpdateTime and
            // SongDanTime, so all four fields on the record match exactly.
            String curtime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            Dictionary<string, object> r1 = new Dictionary<string, object>();
            // When pcname is present and not blank, the client's dishguid is reused as UID.
            // Otherwise a fresh GUID is used in "N" format: 32 hex digits with no hyphens. The
            // same pcname test decides Memo6 further down.
            if (!object.Equals(null, jo["pcname"]) && !string.IsNullOrWhiteSpace(jo["pcname"].ToString()))
                r1["UID"] = jo["dishguid"].ToString();
            else
                r1["UID"] = System.Guid.NewGuid().ToString("N");
            r1["StoreID"] = Common.getStoreID();
            r1["OrderID"] = orderZhuoTai["OrderID"];
            r1["OrderZhuoTaiID"] = orderZhuoTai["UID"];
            r1["DishID"] = baseDish["UID"];
            r1["DishName"] = Common.replaceSpecialCh(jo["name"].ToString().Trim());
            r1["DishTypeID"] = baseDish["TypeID"];
            r1["DishTypeName"] = baseDish["TypeName"];
            r1["UnitID"] = baseDish["UnitID"];
            r1["UnitName"] = baseDish["UnitName"];
            r1["DishNum"] = decimal.Parse(jo["num"].ToString());
            r1["DishTuiCaiNum"] = 0;
            r1["DishZengSongNum"] = 0;
            // A package is marked DishNumOK true whatever numOK says. Because || short-circuits,
            // numOK is only read for non-package items.
            r1["DishNumOK"] = (Common.convertToBool(jo["isTaoCan"].ToString()) || Common.convertToBool(jo["numOK"].ToString()));
            // Packages get a TZS of 0, and their tzs value is not parsed at all.
            r1["DishTZS"] = (Common.convertToBool(jo["isTaoCan"].ToString()) ? 0 : decimal.Parse(jo["tzs"].ToString()));
            r1["DishPrice"] = decimal.Parse(jo["price"].ToString());
            // OriginPrice is the catalog SalePrice, while DishPrice is the price the client sent.
            // The two can differ.
            r1["OriginPrice"] = decimal.Parse(baseDish["SalePrice"].ToString());
            r1["DishVIPPrice"] = r1["DishPrice"];
            decimal vipprice;
            string temp;
            // IsTeJia is true only when QianTai reports a special price for this dish and that
            // price equals the client's price. Example: special price 18 and client price 18 gives
            // true; a client price of 20 gives false. The comparison runs only after the call
            // returns true.
            r1["IsTeJia"] = QianTai.getDishPriceForTeJia(baseDish["UID"].ToString(), out vipprice, out temp) && vipprice == decimal.Parse(jo["price"].ToString());
            bool isTeJia = Common.convertToBool(r1["IsTeJia"]);
            r1["DishZheKouMoney"] = 0;
            r1["ShiTeJiaParam"] = isTeJia ? temp : "";
            // In the new mode (config value "1"), the special price becomes a discount instead of
            // the charged price. Example: SalePrice 20, special 18, num 2 gives DishPrice 20,
            // DishVIPPrice 18 and DishZheKouMoney (20-18)*2 = 4.
            if (isTeJia && object.Equals(Common.getSystemConfig("IsUseShiTeJiaNewMode", "0"), "1"))
            {
                r1["DishPrice"] = r1["OriginPrice"];
                r1["DishVIPPrice"] = vipprice;
                r1["DishZheKouMoney"] = Common.parseFormattedFloatNum((Convert.ToDecimal(r1["DishPrice"]) - Convert.ToDecimal(r1["DishVIPPrice"])) * Convert.ToDecimal(r1["DishNum"]));
            }
            // DishWebPrice takes DishPrice after any special-price adjustment above.
            r1["DishWebPrice"] = r1["DishPrice"];
            r1["DishZuoFaMoney"] = 0;
            decimal pcprice;
            pcprice = 0;
            // pcmoney is optional. If it is missing or fails TryParse, pcprice stays 0. When
            // RecordNumModeForPeiCai is "0" the amount is per unit and is multiplied by DishNum:
            // pcmoney 3 with num 2 gives 6. In any other mode it is taken as the line total.
            if (!object.Equals(null, jo["pcmoney"]))
            {
                if (decimal.TryParse(jo["pcmoney"].ToString(), out pcprice))
                {
                    pcprice = Common.parseFormattedFloatNum(pcprice);
                    if (pcprice > 0 && object.Equals(Common.getSystemConfig("RecordNumModeForPeiCai", "0"), "0"))
                        pcprice = pcprice * Convert.ToDecimal(r1["DishNum"]);
                }
            }
            // The zuofa money is still 0 at this point. Example: 20*2 + 0 + 6 = 46, and with a
            // discount of 4 the paid amount at the next line is 42.
            r1["DishTotalMoney"] = Common.parseFormattedFloatNum(decimal.Parse(r1["DishPrice"].ToString()) * decimal.Parse(r1["DishNum"].ToString()) + decimal.Parse(r1["DishZuoFaMoney"].ToString()) + pcprice);
            r1["DishPaidMoney"] = Common.parseFormattedFloatNum(Convert.ToDecimal(r1["DishTotalMoney"]) - Convert.ToDecimal(r1["DishZheKouMoney"]));
            r1["DishCostMoney"] = baseDish["CostMoney"];
            // A null TiChengPrice becomes 0, while CostMoney is copied as it is.
            r1["DishTiChengMoney"] = !object.Equals(baseDish["TiChengPrice"], null) ? baseDish["TiChengPrice"] : 0;
            r1["DishStatusDesc"] = GetChuCaiFangShi(jo["ccfsID"].ToString());
            r1["DishStatusID"] = 0;
            r1["WaiterID"] = orderZhuoTai["WaiterID"].ToString();
            r1["WaiterName"] = orderZhuoTai["WaiterName"].ToString();
            r1["IsPackage"] = Common.convertToBool(jo["isTaoCan"].ToString());
            r1["BatchID"] = 1;
            r1["DishDisplayOrder"] = index;
            r1["ShangCaiShiJian"] = curtime;
            r1["IsHuaCai"] = false;
            // The record gets its own number from JavaScriptInterop on each call.
            r1["HuaCaiNum"] = JavaScriptInterop.Instance.generateHuaCaiNum();
            r1["IsTemp"] = false;
            // Memo1 and Memo2 are fixed values for this record. Memo3 and Memo6 start empty and
            // are filled below for add-on items and pcname items.
            r1["Memo1"] = "2";
            r1["Memo2"] = "print";
            r1["Memo3"] = "";
            r1["Memo4"] = "";
            r1["Memo5"] = "";
            r1["Memo6"] = "";
            r1["Memo7"] = "";
            r1["Memo8"] = "";
            r1["AddUser"] = jo["operatorID"].ToString();
            r1["AddTime"] = curtime;
            r1["UpdateUser"] = jo["operatorID"].ToString();
            r1["UpdateTime"] = curtime;
            // With no operator, SongDanUserName is an empty string.
            r1["SongDanUserName"] = op != null ? op["TrueName"].ToString() : "";
            r1["SongDanTime"] = curtime;
            r1["ParentID"] = "";
            r1["ShiTeJiaParam"] = "";
            r1["ActivityMode"] = 1;
            r1["ActivityParam"] = "";
            r1["ActivityTimes"] = 0;
            r1["ZheKouParam"] = 100;
            // Trailing commas are trimmed from the id and name lists, so "a,b," becomes "a,b".
            r1["KouWeiIDS"] = jo["zzkouweiid"].ToString().TrimEnd(',').Trim();
            r1["KouWeiNames"] = jo["kouweiname"].ToString().TrimEnd(',').Trim();
            // A package record carries no zuofa of its own, so both zuofa fields are empty for it.
            r1["ZuoFaIDs"] = Common.convertToBool(jo["isTaoCan"].ToString()) ? "" : jo["zuofaid"].ToString().TrimEnd(',').Trim();
            r1["ZuoFaNames"] = Common.convertToBool(jo["isTaoCan"].ToString()) ? "" : jo["zuofaname"].ToString().TrimEnd(',').Trim();
            // When zuofa ids are present, QianTai.calPriceBaseZuoFa prices them from the record
            // built so far. The total is then recomputed with that charge and jo's pcmoney as
            // sent, and DishPaidMoney is set equal to the new total.
            if (r1["ZuoFaIDs"].ToString().Trim() != "")
            {
                decimal zuofaprice = QianTai.calPriceBaseZuoFa(r1, r1["ZuoFaIDs"].ToString().Trim());
                r1["DishZuoFaMoney"] = zuofaprice;
                r1["DishTotalMoney"] = Common.parseFormattedFloatNum(decimal.Parse(r1["DishPrice"].ToString()) * decimal.Parse(r1["DishNum"].ToString()) + decimal.Parse(r1["DishZuoFaMoney"].ToString()) + Convert.ToDecimal(jo["pcmoney"].ToString()));
                r1["DishPaidMoney"] = r1["DishTotalMoney"];
            }
            // An item with ifadddish "1" is attached to the record named by adddishguid through
            // ParentID. Its total and paid money are zeroed, and Memo3 keeps the
            // RecordNumModeForPeiCai setting that was in force when the record was built.
            if (object.Equals("1", jo["ifadddish"].ToString()))
            {
                r1["ParentID"] = jo["adddishguid"].ToString();
                r1["DishTotalMoney"] = 0;
                r1["DishPaidMoney"] = 0;
                r1["Memo3"] = Common.getSystemConfig("RecordNumModeForPeiCai", "0");
            }
            else
                r1["ParentID"] = "";
            // Memo6 holds the trimmed pcname, using the same test that chose the UID source.
            if (!object.Equals(null, jo["pcname"]) && !string.IsNullOrWhiteSpace(jo["pcname"].ToString()))
                r1["Memo6"] = jo["pcname"].ToString().Trim();
            else
                r1["Memo6"] = "";
            return r1;
        }

        /// <summary>
        /// Builds, but does not save, one package member record. orderZhuoTaiDish must hold the
        /// keys createOrderZhuoTaiDish sets (OrderID, StoreID, UID, OrderZhuoTaiID, DishID,
        /// WaiterID, WaiterName). packageDish is the member's catalog row, and tcIndex becomes its
        /// display order.
        /// </summary>
        private Dictionary<string, object> createTaoCanDish(JToken jo1, Dictionary<string, object> orderZhuoTaiDish, Dictionary<string, object> packageDish, int tcIndex, Dictionary<string, object> op)
        {
            String curtime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            Dictionary<string, object> r1 = new Dictionary<string, object>();
            if (!object.Equals(null, jo1["pcname"]) && !string.IsNullOrWhiteSpace(jo1["pcname"].ToString()))
                r1["UID"] = jo1["dishguid"].ToString();
            else
                r1["UID"] = System.Guid.NewGuid().ToString("N");
            r1["OrderID"] = orderZhuoTaiDish["OrderID"];
            // StoreID, OrderZhuoTaiID and OrderID are inherited from the parent record. The
            // parent's UID links the member to it, and the parent's DishID becomes PackageID.
            r1["StoreID"] = orderZhuoTaiDish["StoreID"];
            r1["OrderZhuoTaiDishID"] = orderZhuoTaiDish["UID"];
            r1["OrderZhuoTaiID"] = orderZhuoTaiDish["OrderZhuoTaiID"];
            r1["PackageID"] = orderZhuoTaiDish["DishID"];
            r1["DishID"] = packageDish["UID"];
            r1["DishName"] = Common.replaceSpecialCh(jo1["name"].ToString().Trim());
            r1["DishTypeID"] = packageDish["TypeID"];
            r1["DishTypeName"] = packageDish["TypeName"];
            r1["UnitID"] = packageDish["UnitID"];
            r1["UnitName"] = packageDish["UnitName"];
            r1["DishNum"] = decimal.Parse(jo1["num"].ToString());
            r1["IsSelect"] = 0;
            r1["DishTuiCaiNum"] = 0;
            r1["DishZengSongNum"] = 0;
            // Unlike a top-level dish, numOK and tzs are always read here. There is no
            // special-price check, so IsTeJia is always false.
            r1["DishNumOK"] = Common.convertToBool(jo1["numOK"].ToString());
            r1["DishTZS"] = decimal.Parse(jo1["tzs"].ToString());
            r1["DishPrice"] = decimal.Parse(jo1["price"].ToString());
            r1["IsTeJia"] = false;
            r1["DishVIPPrice"] = r1["DishPrice"];
            r1["DishWebPrice"] = r1["DishPrice"];
            decimal pcprice;
            pcprice = 0;
            // pcmoney follows the same rule as on top-level dishes: it is multiplied by DishNum
            // only when RecordNumModeForPeiCai is "0".
            if (!object.Equals(null, jo1["pcmoney"]))
            {
                if (decimal.TryParse(jo1["pcmoney"].ToString(), out pcprice))
                {
                    pcprice = Common.parseFormattedFloatNum(pcprice);
                    if (pcprice > 0 && object.Equals(Common.getSystemConfig("RecordNumModeForPeiCai", "0"), "0"))
                        pcprice = pcprice * Convert.ToDecimal(r1["DishNum"]);
                }
            }
            // There is no zuofa charge on a member, so the total is price*num plus pcprice. The
            // discount is 0 and the paid amount equals the total.
            r1["DishTotalMoney"] = Common.parseFormattedFloatNum(decimal.Parse(r1["DishPrice"].ToString()) * decimal.Parse(r1["DishNum"].ToString()) + pcprice);
            r1["DishZheKouMoney"] = 0;
            r1["DishPaidMoney"] = r1["DishTotalMoney"];
            // A null CostMoney or TiChengPrice in the catalog row becomes 0.
            r1["DishCostMoney"] = !object.Equals(packageDish["CostMoney"], null) ? packageDish["CostMoney"] : 0;
            r1["DishTiChengMoney"] = !object.Equals(packageDish["TiChengPrice"], null) ? packageDish["TiChengPrice"] : 0;
            r1["DishStatusDesc"] = GetChuCaiFangShi(jo1["ccfsID"].ToString());
            r1["DishStatusID"] = 0;
            r1["WaiterID"] = orderZhuoTaiDish["WaiterID"].ToString();
            r1["WaiterName"] = orderZhuoTaiDish["WaiterName"].ToString();
            r1["DishDisplayOrder"] = tcIndex;
            r1["ShangCaiShiJian"] = curtime;
            // The key here is IfHuaCai, while top-level records use IsHuaCai.
            // GetYiSongOrderZhuoTaiDish reads each key from the matching source.
            r1["IfHuaCai"] = false;
            r1["HuaCaiNum"] = JavaScriptInterop.Instance.generateHuaCaiNum();
            r1["IsTemp"] = packageDish["IsTemp"];
            r1["ZuoFaIDs"] =jo1["zuofaid"].ToString().TrimEnd(',').Trim();
            r1["ZuoFaNames"] = jo1["zuofaname"].ToString().TrimEnd(',').Trim();
            r1["KouWeiIDS"] = jo1["zzkouweiid"].ToString().TrimEnd(',').Trim();
            r1["KouWeiNames"] = jo1["kouweiname"].ToString().TrimEnd(',').Trim();
            r1["Memo1"] = "2";
            // Memo2 is "1" or "0" depending on the catalog's ChangeZuofa flag, not the fixed
            // "print" used for top-level dishes.
            r1["Memo2"] = Common.convertToBool(packageDish["ChangeZuofa"]) ? "1" : "0";
            r1["AddUser"] = jo1["operatorID"].ToString();
            r1["AddTime"] = curtime;
            r1["UpdateUser"] = jo1["operatorID"].ToString();
            r1["UpdateTime"] = curtime;
            r1["SongDanUserName"] = op != null ? op["TrueName"].ToString() : "";
            r1["SongDanTime"] = curtime;
            r1["ParentID"] = "";
            // Add-on handling matches the top-level dish: ParentID is set, money is zeroed and
            // Memo3 records the RecordNumModeForPeiCai mode.
            if (object.Equals("1", jo1["ifadddish"].ToString()))
            {
                r1["ParentID"] = jo1["adddishguid"].ToString();
                r1["DishTotalMoney"] = 0;
                r1["DishPaidMoney"] = 0;
                r1["Memo3"] = Common.getSystemConfig("RecordNumModeForPeiCai", "0");
            }
            else
                r1["ParentID"] = "";
            if (!object.Equals(null, jo1["pcname"]) && !string.IsNullOrWhiteSpace(jo1["pcname"].ToString()))
                r1["Memo6"] = jo1["pcname"].ToString().Trim();
            else
                r1["Memo6"] = "";
            return r1;
        }


        #endregion

        #region public

        /// <summary>
        /// Returns a JSON array of sent dishes for the table's current order. It returns "" when
        /// QianTai finds no order for zhuoTaiID, or when any exception occurs, which is logged.
        /// </summary>
        public String GetYiSongOrderZhuoTaiDish(string zhuoTaiID)
        {
            try
            {
                Dictionary<string, object> orderzt = QianTai.getOrderZhuoTaiBaseZhuoTaiID(zhuoTaiID);
                if (orderzt == null)
                    return "";
                // Only rows with status 1 that are not add-ons (ParentID null or empty) are
                // selected, newest AddTime first. The filter uses the order record's UID, not
                // zhuoTaiID itself.
                DataTable dt = Common.getTable("OrderZhuoTaiDish", "DishStatusID=1 AND OrderZhuoTaiID = '" + orderzt["UID"] + "' AND IFNULL(ParentID,'') = ''", "AddTime DESC");
                IList<Dictionary<string, object>> yiSongDishList = new List<Dictionary<string, object>>();
                foreach (DataRow dataRow in dt.Rows)
                {
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    d.Add("orderid", dataRow["OrderID"]);
                    d.Add("orderztid", dataRow["OrderZhuoTaiID"]);
                    d.Add("orderztdishid", dataRow["UID"]);
                    // An empty orderscombdetailid marks a top-level dish. For package members this
                    // field holds the member's UID, and orderztdishid holds the parent's id.
                    d.Add("orderscombdetailid", "");
                    d.Add("dishID", dataRow["DishID"]);
                    d.Add("lsdishName", dataRow["DishName"]);
                    d.Add("dishprice", dataRow["DishPrice"]);
                    d.Add("dealPrice", dataRow["DishPrice"]);
                    d.Add("vipPrice", dataRow["DishVIPPrice"]);
                    d.Add("tzs", dataRow["DishTZS"]);
                    d.Add("dishnum", dataRow["DishNum"]);
                    d.Add("dishstatus", dataRow["DishStatusID"]);
                    d.Add("DishTuiCaiNum", dataRow["DishTuiCaiNum"]);
                    d.Add("DishZengSongNum", dataRow["DishZengSongNum"]);
                    // IfScomb is "1" for packages, which are the rows whose members are appended
                    // below.
                    d.Add("IfScomb", Common.convertToBool(dataRow["IsPackage"]) ? "1" : "0");
                    d.Add("DishTypeName", dataRow["DishTypeName"]);
                    d.Add("CaiWuLeiXingID", "");
                    d.Add("CaiWuLeiXingName", "");
                    d.Add("DishDesc", dataRow["DishStatusDesc"]);
                    d.Add("HY_Guid", "");
                    d.Add("HY_Name", "");
                    d.Add("DishNumOK", dataRow["DishNumOK"]);
                    d.Add("DishUnit", dataRow["UnitName"]);
                    d.Add("ifadddish", 0);
                    d.Add("adddishguid", "");
                    // shangcaishijian is the number of whole minutes since AddTime, as a string.
                    // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                    // neighbour: 90.4 gives "90" and 13.5 gives "14".
                    d.Add("shangcaishijian", Convert.ToInt32(DateTime.Now.Subtract(Convert.ToDateTime(dataRow["AddTime"])).TotalMinutes).ToString());
                    d.Add("waitername", dataRow["WaiterName"]);
                    // Trim(',') removes commas at both ends of the list, so ",a,b," becomes "a,b".
                    d.Add("zuofaid", dataRow["ZuoFaIDs"].ToString().Trim(new char[] { ',' }));
                    d.Add("zuofaname", dataRow["ZuoFaNames"].ToString().Trim(new char[] { ',' }));
                    d.Add("pricezuofa", dataRow["DishZuoFaMoney"]);
                    d.Add("kouweiid", dataRow["KouWeiIDS"].ToString().Trim(new char[] { ',' }));
                    d.Add("kouweiname", dataRow["KouWeiNames"].ToString().Trim(new char[] { ',' }));
                    d.Add("IsHuaCai", dataRow["IsHuaCai"]);
                    d.Add("DishPaidMoney", dataRow["DishPaidMoney"]);
                    d.Add("DishTotalMoney", dataRow["DishTotalMoney"]);
                    yiSongDishList.Add(d);
                    // Package members follow straight after their parent in the list. A member
                    // whose DishStatusID is not 1 is skipped. A non-numeric status makes int.Parse
                    // throw, and the catch then returns "".
                    if (Common.convertToBool(dataRow["IsPackage"]))
                    {
                        List<Dictionary<string, object>> packages = QianTai.getOrderPackageDishList(dataRow["UID"].ToString());
                        foreach (Dictionary<string, object> package in packages)
                        {
                            if (!(int.Parse(package["DishStatusID"].ToString()) == 1))
                                continue;
                            Dictionary<string, object> d2 = new Dictionary<string, object>();
                            d2.Add("orderid", package["OrderID"]);
                            d2.Add("orderztid", package["OrderZhuoTaiID"]);
                            d2.Add("orderztdishid", package["OrderZhuoTaiDishID"]);
                            d2.Add("orderscombdetailid", package["UID"]);
                            d2.Add("dishID", package["DishID"]);
                            d2.Add("lsdishName", package["DishName"]);
                            d2.Add("dishprice", package["DishPrice"]);
                            d2.Add("dealPrice", package["DishPrice"]);
                            d2.Add("tzs", package["DishTZS"]);
                            d2.Add("dishnum", package["DishNum"]);
                            d2.Add("dishstatus", package["DishStatusID"]);
                            d2.Add("DishTuiCaiNum", package["DishTuiCaiNum"]);
                            d2.Add("DishZengSongNum", package["DishZengSongNum"]);
                            d2.Add("IfScomb", "0");
                            d2.Add("DishTypeName", package["DishTypeName"]);
                            d2.Add("CaiWuLeiXingID", "");
                            d2.Add("CaiWuLeiXingName", "");
                            d2.Add("DishDesc", package["DishStatusDesc"]);
                            d2.Add("HY_Guid", "");
                            d2.Add("HY_Name", "");
                            d2.Add("DishNumOK", package["DishNumOK"]);
                            d2.Add("DishUnit", package["UnitName"]);
                            d2.Add("ifadddish", 0);
                            d2.Add("adddishguid", "");
                            d2.Add("shangcaishijian", Convert.ToInt32(DateTime.Now.Subtract(Convert.ToDateTime(package["AddTime"])).TotalMinutes).ToString());
                            d2.Add("waitername", package["WaiterName"]);
                            d2.Add("zuofaid", package["ZuoFaIDs"].ToString().Trim(new char[] { ',' }));
                            d2.Add("zuofaname", package["ZuoFaNames"].ToString().Trim(new char[] { ',' }));
                            // A member entry has pricezuofa 0 and no vipPrice, DishPaidMoney or
                            // DishTotalMoney keys, so readers of the list must not expect the same
                            // keys on every entry.
                            d2.Add("pricezuofa", 0);
                            d2.Add("kouweiid", package["KouWeiIDS"].ToString().Trim(new char[] { ',' }));
                            d2.Add("kouweiname", package["KouWeiNames"].ToString().Trim(new char[] { ',' }));
                            d2.Add("IsHuaCai", package["IfHuaCai"]);
                            yiSongDishList.Add(d2);
                        }
                    }
                }
                // The flat list, made of parents each followed by their members, is serialized in
                // a single call.
                return Common.ToJsonString(yiSongDishList);
            }
            catch (Exception ex)
            {
                Log.WriteLog("MobileInterface GetYiSongOrderZhuoTaiDish() : \r\n" + ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Returns the status-1 package detail rows of one parent dish as JSON. A null id is
        /// treated as "", and single quotes are doubled so the id stays a literal. There is no
        /// try/catch here, so errors reach the caller.
        /// </summary>
        public String GetYiSongOrderPackageDish(string orderZhuoTaiDishID)
        {
            DataTable dt = Common.getTable("OrderPackageDishDetail", "DishStatusID=1 AND OrderZhuoTaiDishID = '" + (orderZhuoTaiDishID ?? "").Replace("'", "''") + "'");
            return SqlLiteHelper.DateTableToJson(dt, false);
        }

        /// <summary>
        /// 催菜
        /// </summary>
        /// <param name="orderZTDishID"></param>
        /// <param name="fullTable"></param>
        public bool CuiCai(string orderZTDishID,string fullTable)
        {
            // Delegates to CuiCaiNew, acting as the currently signed-in user.
            return CuiCaiNew(orderZTDishID, fullTable, Common.getCurrentUserID());
        }

        /// <summary>
        /// Resolves opID through QianTai.getGroupUser and falls back to the current user. The dish
        /// is joined to its table-order row to get ZhuoTaiName and ZhuoTaiID, and the method
        /// returns false when no row matches. Exceptions are logged and give false.
        /// </summary>
        public bool CuiCaiNew(string orderZTDishID, string fullTable, string opID)
        {
            try
            {
                Dictionary<string, object> op = QianTai.getGroupUser(opID);
                if (object.Equals(op, null))
                    op = Common.getCurrentUser();
                string selectSql = "SELECT OrderZhuoTaiDish.*,IFNULL(OrderZhuoTai.ZhuoTaiName,'') AS ZhuoTaiName,IFNULL(OrderZhuoTai.ZhuoTaiID,'') AS ZhuoTaiID FROM OrderZhuoTaiDish INNER JOIN OrderZhuoTai ON OrderZhuoTai.UID = OrderZhuoTaiDish.OrderZhuoTaiID WHERE OrderZhuoTaiDish.UID ='" + (orderZTDishID ?? "").Replace("'", "''") + "'";
                DataTable dishtDataTable =  JavaScriptInterop.Instance.executeQueryReturnTable(selectSql, null);
                Dictionary<string, object> orderZTDish = null;
                if (dishtDataTable.Rows.Count > 0)
                    orderZTDish = Common.ToDictionary(dishtDataTable.Rows[0]);
                if (object.Equals(null, orderZTDish))
                    return false;
                String curtime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                List<string> sqlList = new List<string>();
                // With fullTable "1", every status-1 dish and package member of the same
                // table-order is affected. Any other value affects only this dish and all of its
                // package members, with no status filter.
                if(fullTable =="1")
                {
                    // The notice rows are inserted before the UPDATEs, so LastNotice captures each
                    // dish's previous DishStatusDesc, with '即' used when it was blank. Running the
                    // UPDATEs first would record '催' as the last notice.
                    sqlList.Add("INSERT INTO OrderDishNoticeRecords(StoreID, OrderID, OrderZhuoTaiDishID,OrderPackageDishID, Notice, LastNotice, Bak, AddTime, AddUser) SELECT StoreID,OrderID,UID,'','催',case when DishStatusDesc = '' then '即' else DishStatusDesc end,'','" + curtime + "','" + op["UID"] + "' FROM OrderZhuoTaiDish WHERE OrderZhuoTaiID = '" + orderZTDish["OrderZhuoTaiID"] + "' AND DishStatusID = 1");
                    sqlList.Add("INSERT INTO OrderDishNoticeRecords(StoreID, OrderID, OrderZhuoTaiDishID,OrderPackageDishID, Notice, LastNotice, Bak, AddTime, AddUser) SELECT StoreID,OrderID,OrderZhuoTaiDishID,UID,'催',case when DishStatusDesc = '' then '即' else DishStatusDesc end,'','" + curtime + "','" + op["UID"] + "' FROM OrderPackageDishDetail WHERE OrderZhuoTaiID = '" + orderZTDish["OrderZhuoTaiID"] + "' AND DishStatusID = 1");
                    sqlList.Add("UPDATE OrderZhuoTaiDish SET DishStatusDesc = '催',UpdateTime = '" + curtime + "',UpdateUser = '" + op["UID"] + "' Where OrderZhuoTaiID = '" + orderZTDish["OrderZhuoTaiID"] + "' AND DishStatusID = 1");
                    sqlList.Add("UPDATE OrderPackageDishDetail SET DishStatusDesc = '催',UpdateTime = '" + curtime + "',UpdateUser = '" + op["UID"] + "' Where OrderZhuoTaiID = '" + orderZTDish["OrderZhuoTaiID"] + "' AND DishStatusID = 1");
                }
                else
                {
                    sqlList.Add("INSERT INTO OrderDishNoticeRecords(StoreID, OrderID, OrderZhuoTaiDishID,OrderPackageDishID, Notice, LastNotice, Bak, AddTime, AddUser) SELECT StoreID,OrderID,UID,'','催',case when DishStatusDesc = '' then '即' else DishStatusDesc end,'','" + curtime + "','" + op["UID"] + "' FROM OrderZhuoTaiDish WHERE UID = '" + orderZTDish["UID"] + "'");
                    sqlList.Add("INSERT INTO OrderDishNoticeRecords(StoreID, OrderID, OrderZhuoTaiDishID,OrderPackageDishID, Notice, LastNotice, Bak, AddTime, AddUser) SELECT StoreID,OrderID,OrderZhuoTaiDishID,UID,'催',case when DishStatusDesc = '' then '即' else DishStatusDesc end,'','" + curtime + "','" + op["UID"] + "' FROM OrderPackageDishDetail WHERE OrderZhuoTaiDishID = '" + orderZTDish["UID"] + "'");
                    sqlList.Add("UPDATE OrderZhuoTaiDish SET DishStatusDesc = '催',UpdateTime = '" + curtime + "',UpdateUser = '" + op["UID"] + "' Where UID = '" + orderZTDish["UID"] + "'");
                    sqlList.Add("UPDATE OrderPackageDishDetail SET DishStatusDesc = '催',UpdateTime = '" + curtime + "',UpdateUser = '" + op["UID"] + "' Where OrderZhuoTaiDishID = '" + orderZTDish["UID"] + "'");
                }
                // The table state row is keyed by the ZhuoTaiID taken from the join. All
                // statements go to executeBatch as one array.
                sqlList.Add("UPDATE SysTableState SET TongzhiDan = '催' WHERE TableID = '" + orderZTDish["ZhuoTaiID"] + "'");
                bool isSuccess = DataManager.Instance.executeBatch(sqlList.ToArray());
                // Printing happens only when the batch reports success, so a failed write produces
                // no notice slip.
                if (isSuccess)
                {
                    PrintMethod pm = new PrintMethod();
                    // The print text is either the fixed whole-table text, or the trimmed dish
                    // name in brackets followed by the same suffix.
                    string printContent = fullTable == "1" ? "整桌催菜" : "【" + orderZTDish["DishName"].ToString().Trim() + "】催菜";
                    if (fullTable.Equals("1"))
                    {
                        // The whole-table notice is generated only when the table name is not
                        // blank. printIt is still called after that check in either case.
                        if (!string.IsNullOrWhiteSpace(orderZTDish["ZhuoTaiName"].ToString()))
                        {
                            pm.generateTongZhiDan("催菜通知单", orderZTDish["ZhuoTaiName"].ToString().Trim(),printContent, op["TrueName"].ToString());
                        }
                    }
                    else
                    {
                        // The single-dish overload receives the table-order id, the joined dish
                        // dictionary and a false flag, together with the operator's name.
                        pm.generateTongZhiDan(orderZTDish["OrderZhuoTaiID"].ToString(), "催菜通知单", printContent, orderZTDish, false, op["TrueName"].ToString());
                    }
                    pm.printIt();
                }
                return isSuccess;
            }
            catch (Exception ex)
            {
                Log.WriteLog("MobileInterface CuiCai() : \r\n" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 起菜
        /// </summary>
        /// <param name="orderZTDishID"></param>
        /// <param name="fullTable"></param>
        public bool QiCai(string orderZTDishID, string fullTable)
        {
            // Delegates to QiCaiNew, acting as the currently signed-in user.
            return QiCaiNew(orderZTDishID, fullTable, Common.getCurrentUserID());
        }
        #endregion
    }
}
