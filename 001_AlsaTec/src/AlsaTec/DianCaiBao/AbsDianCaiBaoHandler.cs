/*
 * Serves as the shared base for handlers that turn a request (a header line and a body line) into
 * a reply string. Its static state is shared by every subclass and instance: a map from machine
 * number to logged-in user, which login fills, and lookup tables that are loaded from the database
 * on first read and reused until initData clears them. It also provides helpers for text layout by
 * GB18030 byte width and for timestamped output through an optional callback. Two further steps
 * are shared: adding automatic dishes when a table is opened, and finishing and printing an order
 * once it is fully settled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace AlsaTec.DianCaiBao
{
    public abstract class AbsDianCaiBaoHandler: IDianCaiBaoHandler
    {
        /// <summary>
        /// Static, so one map serves all handler classes and instances. It is keyed by the machine
        /// number from the request header, and each successful login from that machine overwrites
        /// the entry.
        /// </summary>
        protected static Dictionary<string, SysGroupUser> ManchineAndUser = new Dictionary<string, SysGroupUser>();
        protected static List<string> OrderSeqs = new List<string>();

        /// <summary>
        /// ResponseParam and ResponseFile are set by DianCaiBaoHandlerFactory before the handler is
        /// returned. For the DX command the param is 0 and the file is DX.TXT.
        /// </summary>
        public int ResponseParam { get; set; }
        public string ResponseFile { get; set; }
        public ICallBack callback { get; set; }

        /// <summary>
        /// reqData[0] is the header, whose first token is the command and whose second is the
        /// machine number. reqData[1] carries the request fields. The handlers shown repeat
        /// reqData[0] as the first line of their reply.
        /// </summary>
        public abstract string HandleMessage(string[] reqData);

        //基础数据表初始化
        protected static DataTable _BaseDish;
        protected static DataTable _BaseDishType;
        protected static DataTable _BaseKouWei;
        protected static DataTable _BaseZuoFa;
        protected static DataTable _BasePackageDish;       
        protected static DataTable _TuiCaiReason;

        //子窗口执行登录和再次登录，需要进行初始化基础数据
        public static void initData()
        {
            // Only these five dish-related caches are reset, so the next read of each runs its
            // query again. _TuiCaiReason is not touched here and keeps the table it first loaded.
            _BaseDish = null;
            _BaseDishType = null;
            _BaseKouWei = null;
            _BaseZuoFa = null;
            _BasePackageDish = null;
        }

        /// <summary>
        /// Each of these properties runs its query on the first read and keeps the result in the
        /// matching static field. Later reads reuse the field until initData sets it back to null.
        /// If a query yields null, the field stays null and the next read queries again.
        /// </summary>
        protected static DataTable BaseDish
        {
            get
            {
                if (object.Equals(_BaseDish, null))
                {
                    // Only enabled dishes are returned. The inner join also drops dishes whose
                    // TypeID matches no BaseDishType row, and it adds TypeName to each row.
                    string sql = "SELECT BaseDish.*,BaseDishType.TypeName FROM BaseDish INNER JOIN  BaseDishType ON BaseDish.TypeID = BaseDishType.UID  WHERE BaseDish.IsEnable = 1";
                    _BaseDish = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                }
                return AbsDianCaiBaoHandler._BaseDish;
            }
        }
        protected static DataTable BaseDishType
        {
            get
            {
                if (object.Equals(_BaseDishType, null))
                {
                    string sql = "SELECT * FROM BaseDishType WHERE IsEnable = 1";
                    _BaseDishType = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                }
                return AbsDianCaiBaoHandler._BaseDishType;
            }
        }
        protected static DataTable BaseKouWei
        {
            get
            {
                if (object.Equals(_BaseKouWei, null))
                {
                    string sql = "SELECT * FROM BaseKouWei WHERE IsEnable = 1";
                    _BaseKouWei = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                }
                return AbsDianCaiBaoHandler._BaseKouWei;
            }
        }
        protected static DataTable BaseZuoFa
        {
            get
            {
                if (object.Equals(_BaseZuoFa, null))
                {
                    string sql = "SELECT * FROM BaseZuoFa WHERE IsEnable = 1";
                    _BaseZuoFa = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                }
                return AbsDianCaiBaoHandler._BaseZuoFa;
            }
        }
        /// <summary>
        /// Unlike the other tables, this one is public and applies no IsEnable filter.
        /// </summary>
        public static DataTable BasePackageDish
        {
            get
            {
                if (object.Equals(_BasePackageDish, null))
                {
                    string sql = "SELECT * FROM BasePackageDish";
                    _BasePackageDish = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                }
                return AbsDianCaiBaoHandler._BasePackageDish;
            }
        }
        protected static DataTable TuiCaiReason
        {
            get
            {
                if (object.Equals(_TuiCaiReason, null))
                {                   
                    // Only UID and DicName are loaded, from BaseDictionary rows with DicType 2,
                    // ordered by AddTime and then QuickCode.
                    string sql = "SELECT UID,DicName FROM BaseDictionary WHERE DicType=2 ORDER BY AddTime,QuickCode";
                    _TuiCaiReason = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                }
                return AbsDianCaiBaoHandler._TuiCaiReason;
            }
        }

        public void SetCallback(ICallBack callback)
        {
            this.callback = callback;
        }

        /// <summary>
        /// Prefixes the message with a local timestamp to the second and does nothing when no
        /// callback is set. An exception thrown by the callback is logged instead of reaching the
        /// caller, so output problems do not interrupt request handling.
        /// </summary>
        public void WriteLine(string msg)
        {
            try
            {
                if (null != callback)
                {
                    this.callback.writeLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "   " + msg);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("IDianCaiBaoHandler WriteLine():\r\n" + ex.ToString());
            }
        }

        /// <summary>
        /// Same as the overload above, with the machine number placed after the timestamp so each
        /// line can be traced to a device.
        /// </summary>
        public void WriteLine(string msg, string machine)
        {
            try
            {
                if (null != callback)
                {
                    this.callback.writeLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "   机号：" + machine + "   " + msg);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("IDianCaiBaoHandler WriteLine():\r\n" + ex.ToString());
            }
        }

        /// <summary>
        /// Counts bytes in GB18030, not characters. 'A' counts 1 and a common Chinese character
        /// such as '菜' counts 2, so "A菜" gives 3. A null string makes GetBytes throw. fixStrLength
        /// uses this measure for its width.
        /// </summary>
        protected int getStrLength(string str)
        {
            int ret = System.Text.Encoding.GetEncoding("GB18030").GetBytes(str).Count();
            return ret;
        }

        /// <summary>
        /// 开台自动消费
        /// </summary>
        /// <param name="orderZhuoTai"></param>
        public bool setKaiTaiAutoConsume(Dictionary<string, object> orderZhuoTai, SysGroupUser currentUser)
        {
            // One timestamp is reused for every time field, so all rows of this batch carry the
            // same time.
            string now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            Dictionary<string, object> baseZhuoTai = QianTai.getBaseZhuoTai(orderZhuoTai["ZhuoTaiID"].ToString());
            if (baseZhuoTai == null)
                return true;

            // A table without a consumption type needs no automatic dishes, which counts as
            // success. Exceptions from the lookups above propagate to the caller, because they
            // come before the try block.
            if (baseZhuoTai["ZhuoTaiType"] == null || string.IsNullOrEmpty(baseZhuoTai["ZhuoTaiType"].ToString()))
                return true;

            try
            {
                // Joins the type's configured dish list with the dish and dish-type rows. Only
                // enabled dishes of the current user's store are returned. xfType and xfNumber
                // decide how the quantity is set below.
                string strSql = "SELECT  BaseDish.*,BaseDishType.TypeName,"
                    + "BaseXiaoFeiLeiXingDetail.Type as xfType,"
                    + "BaseXiaoFeiLeiXingDetail.Number as xfNumber "
                    + "FROM  BaseXiaoFeiLeiXingDetail "
                    + "INNER JOIN BaseDish ON BaseXiaoFeiLeiXingDetail.DishID = BaseDish.UID "
                    + "INNER JOIN BaseDishType ON BaseDish.TypeID = BaseDishType.UID "
                    + "WHERE BaseDish.IsEnable = 1 "
                    + "AND BaseXiaoFeiLeiXingDetail.XFLXUID = '" + baseZhuoTai["ZhuoTaiType"].ToString().Replace("'", "''") + "' "
                    + "AND BaseXiaoFeiLeiXingDetail.StoreID = " + currentUser.StoreID.ToString();

                DataTable autoDishList = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);

                //准备开台自动消费菜品数据
                List<string> OrderZhuoTaiDishs = new List<string>();
                // Two lists are kept in step: JSON strings for the single database insert, and the
                // same rows as dictionaries for sending and printing.
                List<Dictionary<string, object>> OrderZhuoTaiDishList = new List<Dictionary<string, object>>();
                for (int j = 0; j < autoDishList.Rows.Count; j++)
                {
                    DataRow drMT = autoDishList.Rows[j];
                    Dictionary<string, object> OrderZhuoTaiDish = new Dictionary<string, object>();

                    OrderZhuoTaiDish["UID"] = JavaScriptInterop.Instance.getGuid();
                    OrderZhuoTaiDish["StoreID"] = currentUser.StoreID; ;
                    OrderZhuoTaiDish["OrderID"] = orderZhuoTai["OrderID"].ToString();
                    OrderZhuoTaiDish["OrderZhuoTaiID"] = orderZhuoTai["UID"].ToString();
                    OrderZhuoTaiDish["DishID"] = drMT["UID"].ToString();
                    OrderZhuoTaiDish["DishName"] = drMT["DishName"].ToString();
                    OrderZhuoTaiDish["DishTypeID"] = drMT["TypeID"].ToString();
                    OrderZhuoTaiDish["DishTypeName"] = drMT["TypeName"].ToString();
                    OrderZhuoTaiDish["UnitID"] = drMT["UnitID"].ToString();
                    OrderZhuoTaiDish["UnitName"] = drMT["UnitName"].ToString();

                    // Type 2 takes the table's people count, so 4 guests gives quantity 4. Any
                    // other type uses the fixed xfNumber from the configuration.
                    if (int.Parse(drMT["xfType"].ToString()) == 2) //2-按人数消费
                        OrderZhuoTaiDish["DishNum"] = decimal.Parse(orderZhuoTai["ZTPeopleNum"].ToString());
                    else  
                        OrderZhuoTaiDish["DishNum"] = decimal.Parse(drMT["xfNumber"].ToString()); 
                
                    OrderZhuoTaiDish["DishTuiCaiNum"] = 0;
                    OrderZhuoTaiDish["DishZengSongNum"] = 0;

                    // Dishes whose weight can change start with DishNumOK false, meaning the
                    // quantity is not yet confirmed.
                    if (Common.convertToBool(drMT["ChangeWeight"]))
                        OrderZhuoTaiDish["DishNumOK"] = false;
                    else
                        OrderZhuoTaiDish["DishNumOK"] = true;

                    OrderZhuoTaiDish["DishTZS"] = 0;

                    OrderZhuoTaiDish["OriginPrice"] = QianTai.getTMLCDishPriceBaseDesk(orderZhuoTai["ZhuoTaiID"].ToString(), drMT["UID"].ToString());
                    bool isShiTeJia;
                    string strShiTeJiaParam;
                    // OriginPrice is the table-based price. getDishPrice returns the price to
                    // charge and reports through its out parameters whether that is a special
                    // price, along with its parameter string.
                    decimal shiTeJiaPrice = QianTai.getDishPrice(orderZhuoTai["ZhuoTaiID"].ToString(), drMT["UID"].ToString(),out isShiTeJia,out strShiTeJiaParam);
                    OrderZhuoTaiDish["DishZheKouMoney"] = 0;
                    // In the new special-price mode, DishPrice keeps the original price and
                    // DishVIPPrice holds the special price. The difference multiplied by the
                    // quantity is stored as DishZheKouMoney. Otherwise the returned price is used
                    // directly, and the discount stays 0.
                    if (isShiTeJia && object.Equals(Common.getSystemConfig("IsUseShiTeJiaNewMode", "0"), "1"))
                    {
                        OrderZhuoTaiDish["DishPrice"] = OrderZhuoTaiDish["OriginPrice"];
                        OrderZhuoTaiDish["DishVIPPrice"] = shiTeJiaPrice;
                        OrderZhuoTaiDish["DishZheKouMoney"] = Common.parseFormattedFloatNum((shiTeJiaPrice - Convert.ToDecimal(OrderZhuoTaiDish["DishPrice"])) * Convert.ToDecimal(OrderZhuoTaiDish["DishNum"]));
                    }
                    else
                    {
                        OrderZhuoTaiDish["DishPrice"] = shiTeJiaPrice;
                        OrderZhuoTaiDish["DishVIPPrice"] = OrderZhuoTaiDish["DishPrice"];
                    }

                    OrderZhuoTaiDish["ShiTeJiaParam"] = isShiTeJia ? strShiTeJiaParam : "";
                    OrderZhuoTaiDish["IsTeJia"] = isShiTeJia;

                    OrderZhuoTaiDish["DishWebPrice"] = decimal.Parse(drMT["WebPrice"].ToString());

                    OrderZhuoTaiDish["DishZuoFaMoney"] = 0;

                    // Total is price times quantity plus ZuoFa money, which is 0 here. For
                    // example, price 25 and quantity 2 give 50. Paid money is the total minus
                    // DishZheKouMoney, so 50 - 0 before formatting.
                    OrderZhuoTaiDish["DishTotalMoney"] = decimal.Parse(OrderZhuoTaiDish["DishPrice"].ToString()) * decimal.Parse(OrderZhuoTaiDish["DishNum"].ToString()) +
                        decimal.Parse(OrderZhuoTaiDish["DishZuoFaMoney"].ToString());

                    OrderZhuoTaiDish["DishPaidMoney"] = Common.parseFormattedFloatNum(decimal.Parse(OrderZhuoTaiDish["DishTotalMoney"].ToString()) - decimal.Parse(OrderZhuoTaiDish["DishZheKouMoney"].ToString()));
                    OrderZhuoTaiDish["DishCostMoney"] = decimal.Parse(drMT["CostMoney"].ToString());
                    OrderZhuoTaiDish["DishTiChengMoney"] = null != drMT["TiChengPrice"] ? decimal.Parse(drMT["TiChengPrice"].ToString()) : 0;
                    OrderZhuoTaiDish["DishStatusDesc"] = "";
                    OrderZhuoTaiDish["DishStatusID"] = 0;
                    OrderZhuoTaiDish["WaiterID"] = currentUser.UID; ;
                    OrderZhuoTaiDish["WaiterName"] = currentUser.TrueName;
                    OrderZhuoTaiDish["IsPackage"] = drMT["IsPackage"];
                    OrderZhuoTaiDish["BatchID"] = 1;
                    OrderZhuoTaiDish["DishDisplayOrder"] = 1;
                    OrderZhuoTaiDish["ShangCaiShiJian"] = now;
                    OrderZhuoTaiDish["IsHuaCai"] = false;
                    // Each dish gets its own HuaCaiNum from the interop layer.
                    OrderZhuoTaiDish["HuaCaiNum"] = JavaScriptInterop.Instance.generateHuaCaiNum();
                    OrderZhuoTaiDish["IsTemp"] = drMT["IsTemp"];
                    OrderZhuoTaiDish["ZuoFaIDs"] = "";
                    OrderZhuoTaiDish["ZuoFaNames"] = "";
                    OrderZhuoTaiDish["KouWeiIDS"] = "";
                    OrderZhuoTaiDish["KouWeiNames"] = "";
                    OrderZhuoTaiDish["Memo1"] = "8";
                    OrderZhuoTaiDish["Memo2"] = Common.convertToBool(drMT["ChangeZuofa"]) ? "1" : "0";
                    OrderZhuoTaiDish["Memo3"] = "";
                    OrderZhuoTaiDish["Memo4"] = ""; 
                    OrderZhuoTaiDish["AddUser"] = currentUser.UID; ;
                    OrderZhuoTaiDish["AddTime"] = now;
                    OrderZhuoTaiDish["UpdateUser"] = currentUser.UID;
                    OrderZhuoTaiDish["UpdateTime"] = now;
                    OrderZhuoTaiDish["SongDanUserName"] = currentUser.TrueName;
                    OrderZhuoTaiDish["SongDanTime"] = now;
                    OrderZhuoTaiDishs.Add(Common.ToJsonString(OrderZhuoTaiDish));

                    OrderZhuoTaiDishList.Add(OrderZhuoTaiDish);
                }



                if (OrderZhuoTaiDishs.Count > 0)
                {
                    // All rows go in one insert call. Only when it reports success are the same
                    // rows passed on for sending and printing, with an empty second list.
                    if (JavaScriptInterop.Instance.insert("OrderZhuoTaiDish", OrderZhuoTaiDishs.ToArray()))
                    {
                        ///最新下单送单及打印
                        QianTai.SongDanAndPrint(orderZhuoTai["OrderID"].ToString(),
                            orderZhuoTai["UID"].ToString(), OrderZhuoTaiDishList,
                            new List<Dictionary<string, object>>(), true, currentUser.UID, currentUser.TrueName, false);                           

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Failures inside the try block, including values in the query rows that are not
                // numbers, are logged and reported as false.
                Log.WriteLog("AbsDianCaiBaoHandler setKaiTaiAutoConsume():\r\n" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// index and count are measured in GB18030 bytes, not characters. For example, "AB菜" with
        /// index 2 and count 2 takes the two bytes of '菜'.
        /// </summary>
        public string getSubString(string content, int index, int count)
        {
            byte[] bytes = System.Text.Encoding.GetEncoding("GB18030").GetBytes(content);
            byte[] newBytes = bytes.Skip(index).Take(count).ToArray();
            return System.Text.Encoding.GetEncoding("GB18030").GetString(newBytes);
        }

        public string fixStrLength(string content, int length)
        {
            return fixStrLength(content,length,false);
        }

        /// <summary>
        /// For a non-negative length the result is exactly length bytes wide in GB18030. Longer
        /// text is cut at a whole character, so no multibyte character is split, and any shortfall
        /// is filled with spaces. The spaces go on the right, or on the left when isAlignRight is
        /// true.
        /// </summary>
        public string fixStrLength(string content, int length, bool isAlignRight)
        {
            int contentLen = getStrLength(content);
            StringBuilder sb = new StringBuilder();
            if (contentLen > length)
            {
                int enterLen = 0;
                // Example: "A菜" with length 2 keeps 'A' (1 byte) and stops, because '菜' would make
                // 3 bytes. The padding below then turns it into "A ".
                foreach (char c in content)
                {
                    int charLen = Encoding.GetEncoding("GB18030").GetBytes(c.ToString()).Length;
                    if (enterLen + charLen > length)
                    {
                        break;
                    }
                    else
                    {
                        enterLen += charLen;
                    }
                    sb.Append(c);
                }
                // Measured again because the cut can leave fewer bytes than length, and the
                // padding below fills that gap.
                contentLen = getStrLength(sb.ToString());
            }
            else
            {
                sb.Append(content);
            }

            if (contentLen < length)
            {
                for (int i = 0; i < length - contentLen; i++)
                {
                    if (!isAlignRight)
                        sb.Append(" ");
                    else
                        sb.Insert(0, " ");
                }
            }

            return sb.ToString();
        }

        protected bool isUsingBL(string dcblx)
        {
            // True for a null or empty value, and for BL or BLJS in any letter case.
            return string.IsNullOrEmpty(dcblx) || "BL".Equals(dcblx, StringComparison.CurrentCultureIgnoreCase) || "BLJS".Equals(dcblx, StringComparison.CurrentCultureIgnoreCase);
        }

        protected bool isUseCaiPu(string dcblx)
        {
            // Requires both the BL check and the local usecaipu setting to be "1". The setting
            // defaults to "0", so the check is off unless configured.
            bool isUseCP = Common.getLocalSettings("usecaipu", "0").Equals("1");
            return isUsingBL(dcblx) && isUseCP;
        }

        /// <summary>
        /// 点菜宝结账操作之后如果设置了自动完成订单，则完成订单并打印账单。前提是订单的应收金额已经全部收取，否则为部分结账
        /// </summary>
        /// <param name="orderID"></param>
        /// <returns></returns>
        protected bool judgeAutoFinishOrder(string orderID)
        {
            try
            {
                // The system setting defaults to "1", so auto-finish is on unless it is set
                // otherwise. checkJieSuan must also report the order as fully settled.
                if (Common.getSystemConfig("IsAutoFinishOrderWhenDianCaiBao", "1").Equals("1") && 
                    QianTai.checkJieSuan(orderID))//订单完全结清了
                {
                    if (QianTai.FinishOrder(orderID))
                    {
                        // The bill is printed only when a local printer is configured. The order
                        // still counts as finished, and true is returned either way.
                        PrintMethod pm = new PrintMethod();
                        Dictionary<string, object> printer = pm.getLocalPrinter();
                        if (!object.Equals(null,printer))
                        {
                            pm.generateJieZhangDan(orderID, false, true, false, false);
                            pm.printIt();
                        }
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and the method returns false, just as it does when the setting
                // is off, the order is not settled, or FinishOrder fails.
                Log.WriteLog("AbsDianCaiBaoHandler judgeAutoFinishOrder():\r\n" + ex.ToString());
            }
            return false;
        }
    }
}
