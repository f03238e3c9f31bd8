/*
 * Handlers on MobileInterface that return strings, mostly JSON and sometimes plain messages. They
 * record a JiaoHao entry per machine and list the current period's entries, export dish and
 * dish-type lists plus change hashes for an E-TAG consumer, refund a store deposit by mobile
 * payment or member card, and read a table's reservation. Queries run through
 * JavaScriptInterop.Instance or DataManager.Instance, with SQL built by concatenation.
 * Caller-supplied text is mostly passed through EscapeSqlValue first. The deposit refund flow
 * validates the deposit, writes a pending refund record, calls the payment handler, marks the
 * record successful, and then updates the deposit in one batch through UpdateDepositRecord.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;

namespace AlsaTec.Interface
{
    public partial class MobileInterface
    {
        /// <summary>
        /// Inserts at most one row per pair of JiaoHaoRecordUID and MachineID; an existing pair
        /// skips the insert. Missing arguments return plain error text, with MachineID checked
        /// first. A failed insert returns "fail". Otherwise the method returns the current window's
        /// rows as JSON.
        /// </summary>
        public string InsertMachineJiaoHaoRecord(string JiaoHaoRecordUID, string MachineID, string ZhuoTaiName, string DishName)
        {

            if (string.IsNullOrEmpty(MachineID))
            {
                return "设备号参数为空";
            }
            if (string.IsNullOrEmpty(JiaoHaoRecordUID))
            {
                return "字段JiaoHaoRecordUID参数为空";
            }

            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(" select * from MachineJiaoHaoRecord where JiaoHaoRecordUID='" + EscapeSqlValue(JiaoHaoRecordUID) + "' and MachineID='" + EscapeSqlValue(MachineID) + "'", null);

            if (dt.Rows.Count <= 0)
            {
                // StoreID is written unquoted as an integer. AddTime and UpdateTime get the same
                // formatted timestamp, and Memo is empty.
                string insert = string.Format(
  @" INSERT INTO MachineJiaoHaoRecord(UID,StoreID,JiaoHaoRecordUID,MachineID,ZhuoTaiName,DishName,AddUser,AddTime,UpdateUser,UpdateTime,Memo) 
 VALUES('{0}',{1},'{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','')", Guid.NewGuid().ToString("N"), Convert.ToInt32(Common.getStoreID()), EscapeSqlValue(JiaoHaoRecordUID), EscapeSqlValue(MachineID), EscapeSqlValue(ZhuoTaiName), EscapeSqlValue(DishName), Common.getCurrentUserID(), DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), Common.getCurrentUserID(), DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
                if (!DataManager.Instance.ExecuteNonQuery(insert))
                    return "fail";
            }

            DateTime st = QianTai.getNowCanBieBeginTime();
            // The window runs from the period start to one second before the same time on the next
            // day. For example, a start of 06:00 gives an end of 05:59:59 the next day.
            DateTime et = st.AddDays(1).AddSeconds(-1);
            string beginTime = st.ToString("yyyy-MM-ddTHH:mm:ss");
            string endTime = et.ToString("yyyy-MM-ddTHH:mm:ss");

            // BETWEEN compares text here. It matches time order only because "yyyy-MM-ddTHH:mm:ss"
            // sorts lexically by time and UpdateTime is stored in the same format. The query does
            // not filter by MachineID, so rows from every machine are returned, newest first.
            string sql = " select * from MachineJiaoHaoRecord where UpdateTime BETWEEN '" + beginTime + "' AND '" + endTime + "' order by UpdateTime desc ";

            DataTable dt2 = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);

            return SqlLiteHelper.DateTableToJson(dt2, false);

        }

        #region E-TAG
        /// <summary>
        /// Returns enabled, non-package dishes whose enabled type is not in the local "DishTypes"
        /// list. Dishes are ordered by type print order, then by display order. The default "''"
        /// keeps the NOT IN clause syntactically valid when that setting is absent.
        /// </summary>
        public string GetBaseDishByETag()
        {
            string sql = "SELECT BaseDish.dishCode code,BaseDishType.TypeCode classCode,BaseDish.dishName name,salePrice price,UnitName unitName,QuickCode1 pinyin FROM BaseDish INNER JOIN " +
                " BaseDishType ON BaseDish.TypeID = BaseDishType.UID WHERE BaseDish.IsEnable = 1 AND BaseDishType.IsEnable = 1 AND BaseDish.IsPackage = 0 " +
                " AND BaseDishType.UID NOT IN (" + Common.getLocalParamsValue("DishTypes", "''") + ") ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder";

            DataTable dtDish= JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);

            foreach (DataRow dr in dtDish.Rows)
            {
                // Price is rounded to two decimals. code is left-padded to 6 digits, so "123"
                // becomes "000123". classCode is padded to 4 digits, so "7" becomes "0007".
                // PadLeft never shortens longer values.
                dr["price"] = Math.Round(Convert.ToDecimal(dr["price"]), 2);

                dr["code"] = Convert.ToString(dr["code"]).PadLeft(6, '0');

                dr["classCode"] = Convert.ToString(dr["classCode"]).PadLeft(4, '0');
            }

            dtDish.AcceptChanges();

            return "{\"result\":1, \"msg\":\"查询品项信息成功\",\"data\":{\"itemList\":" + SqlLiteHelper.DateTableToJson(dtDish, false) + "}}";
        }

        /// <summary>
        /// Type codes are padded to 4 digits, matching classCode in GetBaseDishByETag, so the two
        /// lists join on the same text.
        /// </summary>
        public string GetBaseDishTypeByETag()
        {
            string sql = "SELECT TypeCode code,TypeName name,'' pinyin from BaseDishType where IsEnable=1 AND UID NOT IN (" + Common.getLocalParamsValue("DishTypes", "''") + ")";

            DataTable dtDish = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);

            foreach (DataRow dr in dtDish.Rows)
            {
                dr["code"] = Convert.ToString(dr["code"]).PadLeft(4, '0');
            }

            dtDish.AcceptChanges();

            return "{\"result\":1, \"msg\":\"查询品项类别成功\",\"data\":{\"itemClassList\":" + SqlLiteHelper.DateTableToJson(dtDish, false) + "}}";
        }

        /// <summary>
        /// Returns MD5 hashes of the newest UpdateTime in BaseDish and in BaseDishType, so a
        /// consumer can tell when either list changed by comparing hashes. If the table is null or
        /// has no row, both hashes fall back to the hash of a fixed string.
        /// </summary>
        public string GetCheckUpdateByETag()
        {
            string sql = "select max(UpdateTime) item,(select max(UpdateTime) from BaseDishType ) itemclass  from BaseDish ";
            var table = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);

            string md5Item = Encrypt.getmd5("1900-1-1", 32);
            string md5ItemClass = Encrypt.getmd5("1900-1-1", 32);

            if (table != null && table.Rows.Count > 0)
            {
                md5Item = Encrypt.getmd5(table.Rows[0]["item"].ToString(), 32);
                md5ItemClass = Encrypt.getmd5(table.Rows[0]["itemclass"].ToString(), 32);
            }
            return Common.serialToJson(new
            {
                result = 1,
                msg = "查询品项类别成功",
                data = new
                {
                    md5Item = md5Item,
                    md5ItemClass = md5ItemClass,
                }
            });
        }

        #endregion

        /// <summary>
        /// A shared instance. The public constructor still allows other instances to be created.
        /// </summary>
        public static MobileInterface Instance = new MobileInterface();
        public MobileInterface() { }

        /// <summary>
        /// Returns a serialized ResponsedResult in every case. Only a deposit whose BackMoney is
        /// not positive is refunded, and the refund is always the full PayMoney. With PayMoney 100:
        /// BackMoney 0 refunds 100, BackMoney 30 is rejected as partly refunded, and BackMoney 100
        /// is rejected as already refunded. Any pay name other than the two mobile names or the
        /// member card name is rejected.
        /// </summary>
        public string DepositRefund(string depositID)
        {
            string errMsg = "";
            
            ResponsedResult res = new ResponsedResult();
            string sqlGetDeposit = "select * from StoreDeposit where DepositID ='" + EscapeSqlValue(depositID) + "'";

            System.Data.DataTable dtDeposit = DataManager.Instance.executeQueryReturnTable(sqlGetDeposit);
            if (dtDeposit.Rows.Count <= 0)
            {
                res.errorInfo = "未找到押金记录";
                res.result = false;
                return Common.serialToJson(res);
            }

            // Only the first matching deposit row is used.
            DataRow depositRow = dtDeposit.Rows[0];

            decimal backMoney = Convert.ToDecimal(depositRow["BackMoney"]);
            decimal payMoney = Convert.ToDecimal(depositRow["PayMoney"]);
            if (backMoney >= payMoney)
            {
                res.errorInfo = "押金已完成退款";
                res.result = false;
                return Common.serialToJson(res);
            }

            if (backMoney > 0 && backMoney < payMoney)
            {
                res.errorInfo = "该笔押金已在前台进行过退款操作，请至收银台处理剩余金额";
                res.result = false;
                return Common.serialToJson(res);
            }

            int storeID = Convert.ToInt32(depositRow["StoreID"]);
            string payName = depositRow["CWKMName"].ToString();
            string settlementMark = depositRow["SettlementMark"].ToString();//付款时用于支付接口退款
            string orderID = depositRow["OrderID"].ToString();
            string depositUID= depositRow["UID"].ToString();

            // The match is on exact text. Enum.TryParse then needs an E_MOBILE_PAY_TYPE member
            // with exactly the same name.
            if (Equals(payName, "支付宝") || Equals(payName, "微支付"))
            {
                E_MOBILE_PAY_TYPE payType;
                if (!Enum.TryParse(payName, out payType))
                {
                    res.errorInfo = "手机支付类型异常，请至收银台处理";
                    res.result = false;
                    return Common.serialToJson(res);
                }

                // A row with isSuccess 0 for the same settlement mark and pay type stops a second
                // refund from starting. The row inserted below stays at 0 unless the later steps
                // complete, so a refund that stops after the insert also blocks later attempts
                // here.
                string sqlRefundMoneyHasExsit = "select * from MobilePartRefundRecord where CAST(SettlementMark AS varchar(255)) = '" + EscapeSqlValue(settlementMark) + "' and payType='" + ((int)payType).ToString() + "' and isSuccess = 0";

                DataTable dtRefundHasExsit = DataManager.Instance.executeQueryReturnTable(sqlRefundMoneyHasExsit);
                if (dtRefundHasExsit.Rows.Count > 0)
                {
                    res.errorInfo = "当前订单正在进行退款，请稍后再试";
                    res.result = false;
                    return Common.serialToJson(res);
                }

                string recordUID = Guid.NewGuid().ToString("N");

                // The pending row records the full payMoney. Its recordUID is passed to
                // PartRefund, which ties the payment call to this row.
                string sqlRecordMobilePay = "INSERT INTO MobilePartRefundRecord (UID,SettlementMark,PayType,BackMoney,IsSuccess) VALUES ('" + recordUID + "','"
                    + EscapeSqlValue(settlementMark) + "'," + ((int)payType).ToString() + "," + payMoney.ToString() + ",0)";

                if (!DataManager.Instance.ExecuteNonQuery(sqlRecordMobilePay)) {

                    res.errorInfo = "标记退款状态失败，请至收银台处理";
                    res.result = false;
                    return Common.serialToJson(res);
                }

                IPAYMANNER mobilePayMannner = PayManner.GetPayManner(E_PAY_TYPE.手机支付);

                // Arguments in order: store ID, numeric pay type, settlement mark, amount and
                // record UID.
                if (!mobilePayMannner.PartRefund(out errMsg, new object[] { storeID, (int)payType, settlementMark, payMoney, recordUID }))
                {
                    res.errorInfo = errMsg;
                    res.result = false;
                    return Common.serialToJson(res);
                }

                // If the record already reads as successful, the method returns success here and
                // skips both the update below and UpdateDepositRecord. with(nolock) reads without
                // waiting on locks.
                string sql = "select UID from MobilePartRefundRecord with(nolock) where isSuccess = 1 and UID='" + recordUID + "'";

                DataTable checkDt = DataManager.Instance.executeQueryReturnTable(sql);
                if (checkDt.Rows.Count>0)
                {
                    res.errorInfo = "";
                    res.result = true;
                    return Common.serialToJson(res);
                }


                // When this update fails, the caller gets an error even though PartRefund already
                // returned success.
                string sqlUpdateMobilePay = "update MobilePartRefundRecord set isSuccess = 1 where UID='" + recordUID + "'";

                if (!DataManager.Instance.ExecuteNonQuery(sqlUpdateMobilePay))
                {
                    res.errorInfo = "标记退款状态失败，请至收银台处理";
                    res.result = false;
                    return Common.serialToJson(res);
                }

                //更新数据库
                UpdateDepositRecord(payMoney, depositUID);
            }
            else if (Equals(payName, "会员卡"))
            {          
                // The settlement mark is Base64 text holding JSON with cardNo and hisUid. A null
                // or empty decode result is rejected before deserializing.
                string jsonMember = Common.decodeBase64(settlementMark);
                
                JavaScriptSerializer jss = new JavaScriptSerializer();

                if (jsonMember == null || "".Equals(jsonMember))
                {
                    res.errorInfo = "未找到会员支付标识，请至收银台处理";
                    res.result = false;
                    return Common.serialToJson(res);
                }

                // Values are read with "as string", so a key holding a non-string value, or a
                // missing key, yields null.
                Jayrock.Json.JsonObject jn = jss.Deserialize<Jayrock.Json.JsonObject>(jsonMember);

                string cardNO = jn["cardNo"] as string;
                
                string hisUID = jn["hisUid"] as string;

                IPAYMANNER member = PayManner.GetPayManner(E_PAY_TYPE.会员卡);
                // Arguments in order: card number, amount, order ID and history UID.
                if (!member.PartRefund(out errMsg, new object[] { cardNO, payMoney, orderID, hisUID }))
                {
                    res.errorInfo = errMsg;
                    res.result = false;
                    return Common.serialToJson(res);
                }

                //更新数据库
                UpdateDepositRecord(payMoney, depositUID);

            }
            else {
                res.errorInfo = "支付类型异常,请至收银台处理";
                res.result = false;
                return Common.serialToJson(res);
            }

            res.errorInfo = "";
            res.result = true;
            return Common.serialToJson(res);
        }

        /// <summary>
        /// Sets BackMoney to the refund amount rather than adding to it. It deletes the
        /// UploadedData row sharing the deposit's UID and inserts a history row with BackType 1,
        /// stamped with the current user and time. All three statements go to executeBatch
        /// together.
        /// </summary>
        private void UpdateDepositRecord(decimal refundMoney, string depositUID)
        {
           
            string updatePaySql = "UPDATE StoreDeposit SET BackMoney = " + refundMoney.ToString() + " WHERE UID='" + EscapeSqlValue(depositUID) + "'";           

            string deleteSql = "DELETE FROM UploadedData WHERE UID = '" + EscapeSqlValue(depositUID) + "'";

            string dt = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            string currentUID = Common.getCurrentUserID();
            string recordSql = "INSERT INTO StoreDepositBackIdea(UID,StoreID,DepositUID,BackMoney,BackType,AddUser,AddTime,UpdateUser,UpdateTime) VALUES('"
                + Guid.NewGuid().ToString("N") + "'," + Common.getStoreID() + ",'" + EscapeSqlValue(depositUID) + "'," + refundMoney.ToString()
                + ",1,'" + currentUID + "','" + dt + "','" + currentUID + "','" + dt + "')";

            DataManager.Instance.executeBatch( new string[] { updatePaySql, deleteSql, recordSql });
        }

        /// <summary>
        /// Doubles each single quote for use inside a quoted SQL literal, so "it's" becomes
        /// "it''s". null stays null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns an empty string when no reservation is found. The phone is Tel1 if it is
        /// non-blank, otherwise Tel2 if non-blank, otherwise empty. The dictionary indexer throws
        /// if any key read here is absent.
        /// </summary>
        public string getZhuoTaiPreordainInfo(string zhuoTaiID) {

            Dictionary<string, object> dicPreordain = QianTai.GetPreordainInfo(zhuoTaiID);
            if (Equals(null, dicPreordain))
                return "";

            string tel = "";
            if( !Equals(null, dicPreordain["Tel1"]) && ! string.IsNullOrWhiteSpace(dicPreordain["Tel1"].ToString()))
                tel = dicPreordain["Tel1"].ToString();
            else if (!Equals(null, dicPreordain["Tel2"]) && !string.IsNullOrWhiteSpace(dicPreordain["Tel2"].ToString()))
                tel = dicPreordain["Tel2"].ToString();

            return Common.ToJsonString(new {
                uid = dicPreordain["UID"].ToString(),
                custName = dicPreordain["MemberName"].ToString(),  //预定人姓名
                linkMan = dicPreordain["Contact"].ToString(),  //联系人
                linkTel = tel,              //联系电话
                peopleNum = Convert.ToInt32(dicPreordain["PeopleNum"]),  //人数
                zhuotais = dicPreordain["ZhuoTaiNames"].ToString(),      //桌台列表
                addUser = dicPreordain["ManagerName"].ToString(),       //经理
                arriveTime = Convert.ToDateTime(dicPreordain["ArriveTime"]).ToString("yyyy-MM-dd HH:mm:ss") });
        }

        /// <summary>
        /// A plain pair of strings for a dish ID and a number. Neither field is parsed or checked.
        /// </summary>
        public class GuQingDish
        {
            public string DishID;
            public string DishNumber;
        }
    }

    /// <summary>
    /// Groups one order's data as loosely typed dictionaries. Every field stays null until
    /// something assigns it.
    /// </summary>
    internal class OrderRelatedObject
    {
        public Dictionary<string, object> orderInfo = null;
        public Dictionary<string, object> orderZhuoTai = null;
        public Dictionary<string, object> orderZheKou = null;
        public List<Dictionary<string, object>> orderDishList = null;
        public List<Dictionary<string, object>> orderJieSuanList = null;
    }
}
