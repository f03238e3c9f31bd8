using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Newtonsoft.Json;

namespace AlsaTec
{
    /// <summary>
    /// 再惠（小程序）订单处理
    /// </summary>
    public class ZaiHuiOrderHandler : ThirdOrderHandler
    {
        public enum E_HANDLED_STATE
        {
            未处理=0,
            已接单=1,
            已拒单=2,
            收银机上传=3//ThirdChildOrderRecords表的设计
        }
        
        public ZaiHuiOrderHandler()
        {
            Type = E_THIRD_DEVELOPER.再惠;
            HandlerName = "ZaiHuiOrderHandler";

            RequestOrderUrl = Settings.ApiUrl + "/AjaxHandler.ashx?methodName=QueryZaiHuiOrderHandler&storeid=" + Common.getStoreID();
            ConfirmOrderUrl = Settings.ApiUrl + "/AjaxHandler.ashx?methodName=UpdateReceivedZaiHuiOrder&storeid=" + Common.getStoreID();

            RequestPayUrl = Settings.ApiUrl + "/AjaxHandler.ashx?methodName=QueryZaiHuiPayHandler&storeid=" + Common.getStoreID();
            ConfirmPayUrl = Settings.ApiUrl + "/AjaxHandler.ashx?methodName=UpdateReceivedZaiHuiPay&storeid=" + Common.getStoreID();
        }

        /// <summary>
        /// 处理再惠订单
        /// </summary>
        /// <param name="needConfirm">手动接单需要确认，否则自动接单</param>
        /// <param name="zaiHuiOrder"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        protected bool HandleSpecialOrder(bool needConfirm,Dictionary<string, object> zaiHuiOrder,out string errorMsg)
        {
            errorMsg = "";
            //判断前提
            if (object.Equals(null, zaiHuiOrder))
            {
                return false;
            }
            string uid = zaiHuiOrder["UID"].ToString();

            string parentOrderNo = zaiHuiOrder["ParentOrderCode"].ToString();// 父单号
            string childOrderID = zaiHuiOrder["ChildOrderCode"].ToString();// 子单号
            string zhuoTaiId = zaiHuiOrder["ZhuoTaiUID"].ToString();// 桌台ID
            bool needRejectHandled = !needConfirm && JudgeExistZaiHuiOrder(uid);
            string orderStatus = zaiHuiOrder["OrderStatus"].ToString(); // 单据状态
            bool isTangShi = object.Equals(zaiHuiOrder["DinnerType"].ToString(), "1");

            Dictionary<string, object> curUser = Common.getCurrentUser();
            DataTable baseDishTable = Cache.Instance.GetBaseData("BaseDish");

            if (needRejectHandled)//不是手动接单，并且已经处理过了，则退出
            {
                return true;//重复操作，不能报错，否则js报错提示插入失败了
            }


            /**
             * 解析订单内容
             * */
            var content = zaiHuiOrder["Content"] as Dictionary<string, object>; 
            if (Equals(null, content))
            {
                content = Common.ToDictionary(zaiHuiOrder["Content"].ToString());
            }
            List<Dictionary<string, object>> dishList = new List<Dictionary<string, object>>(); // 菜品列表
            if (content.ContainsKey("order_dish_ro_list"))
            {
                dishList = ToZaiHuiList(content["order_dish_ro_list"]);
            }
            Dictionary<string, object> payInfo = new Dictionary<string, object>(); // 支付信息
            if (content.ContainsKey("payment_info"))
            {
                payInfo = content["payment_info"] as Dictionary<string, object>;
                if (Equals(null, payInfo))
                {
                    payInfo = Common.ToDictionary(content["payment_info"].ToString());
                }
            }

            bool acceptOk= false;// 是否顺利接单
            if (needConfirm || Equals(Common.getSystemConfig("IsAutoReceiveOrderForZaiHui","0"),"1"))
            {
                /**
                 * 透过订单信息尝试操作
                 * */
                //如果是自动接单或是需要确认，则要求有结算科目
                if (payInfo.Count > 0 && Common.convertToBool(payInfo["do_paid"]) && !ValidJieSuan(out errorMsg))
                {//判断结算科目是否已设置
                    Log.WriteLog(this.GetType().Name + " HandleSpecialOrder():\r\n" + errorMsg);
                    if (!needConfirm)
                    {
                        return AutoRefuseOrder(zaiHuiOrder, errorMsg,out errorMsg);
                    }
                    return false;
                }
                if (!ValidDish(baseDishTable, dishList, out errorMsg))
                {//检查菜品是否已匹配
                    if (!needConfirm)
                    {
                        return AutoRefuseOrder(zaiHuiOrder, errorMsg,out errorMsg);
                    }
                    return false;
                }
                if (!JudgeGuQingCanGo(dishList, out errorMsg))
                {
                    if (!needConfirm)
                    {
                        return AutoRefuseOrder(zaiHuiOrder, errorMsg, out errorMsg);
                    }
                    return false;
                }

                acceptOk = AlsaTec.API.ZaiHuiUtil.AcceptOrder(childOrderID,out errorMsg);
                if (!acceptOk)
                {
                    Log.WriteLog("订单" + parentOrderNo + "(" + childOrderID + ")接单失败，原因：" + errorMsg);
                    return false;//接单不成功，退出
                }
            }//if(needConfirm || isAutoReceiveOrder)

            bool result = false;
            if (acceptOk)
            {
                if (SetOrder(zaiHuiOrder, dishList, payInfo, curUser, baseDishTable,needConfirm,out errorMsg))
                {
                    Log.WriteLog("再惠订单" + parentOrderNo + "(" + childOrderID + ")处理成功");
                    result = true;
                }
            }
            else
            {
                if (!needConfirm)
                {
                    string sql = string.Format("INSERT INTO ThirdChildOrderRecords(UID, StoreID, ParentOrderID, ParentOrderCode, ChildOrderID, ChildOrderCode, [Content], Source, Status, Memo, AddTime, AddUser,UpdateTime,UpdateUser,RelatedBatch,OrderStatus,ZhuoTaiID) " +
                                                " VALUES('{0}',{1},'{2}','{3}','{4}','{5}','{6}',{7},{8},'{9}','{10}','{11}','{10}','{11}','{12}',{13},'{14}')",
                                                SqlText(uid), zaiHuiOrder["StoreID"], SqlText(zaiHuiOrder["ParentOrderCode"]),"", SqlText(zaiHuiOrder["ChildOrderCode"]),"",
                                                Common.encodeBase64(Common.ToJsonString(zaiHuiOrder)), (int)E_THIRD_DEVELOPER.再惠, (int)E_HANDLED_STATE.未处理, "", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                                                curUser["UID"],"", 0, SqlText(zhuoTaiId));//插入前端来的订单
                    if (DataManager.Instance.ExecuteNonQuery(sql))
                    {
                        Log.WriteLog("再惠订单" + parentOrderNo + "(" + childOrderID + ")处理成功,待审核");
                        result = true;
                    }
                    else errorMsg = "操作不成功";
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(errorMsg))
                        errorMsg = "操作不成功";
                    return false;
                }
            }
            return result;
        }

        protected override int HandleOrderNow(E_GET_ORDER_MANNER manner, string jsonStr)
        {
            int recordsLength = 0;
            lock (lockObj)
            {
                HandleResult handleResult = Common.ToObject<HandleResult>(jsonStr);
                if (handleResult.completeSuccess())
                {
                    object[] datas = JsonData.ToArray(handleResult.Data);// 订单数量
                    if (Equals(null, datas) || datas.Length == 0)
                    {
                        return 0;
                    }
                    recordsLength = datas.Length;
                    List<string> ids = new List<string>();
                    foreach (object data in datas)
                    {
                        Dictionary<string, object> record = data as Dictionary<string, object>;
                        Log.WriteLog("开始" + manner.ToString() + "处理" + Type.ToString() + "的订单\r\n"
                            + "parent:" + record["ParentOrderCode"].ToString() + " child:" + record["ChildOrderCode"].ToString());

                        string errmsg="";
                        if (HandleSpecialOrder(false, data as Dictionary<string, object>,out errmsg))
                        {
                            ids.Add(record["UID"].ToString());
                        }
                        else Log.WriteLog("再惠订单处理失败，" + errmsg);
                    }
                    string orderIds = "";
                    foreach (string id in ids)
                    {
                        if (!string.IsNullOrWhiteSpace(orderIds))
                            orderIds += ",";
                        orderIds += id;
                    }

                    if (!string.IsNullOrWhiteSpace(orderIds))
                    {
                        ConfirmOrder(orderIds);
                        JavaScriptInterop.Instance.LoadUrlSpecialType(E_TAB_TYPE.营业, "javascript:refreshNoHandledZaiHuiOrder()");//刷新界面上的再惠小程序待处理计数
                    }

                }
            }//lock
            return recordsLength;
        }

        protected override void HandlePayInfo(E_GET_ORDER_MANNER manner, string jsonStr)
        {
            lock (lockObj)
            {
                HandleResult handleResult = Common.ToObject<HandleResult>(jsonStr);
                if (handleResult.completeSuccess())
                {
                    object[] datas = JsonData.ToArray(handleResult.Data);
                    if (Equals(null, datas) || datas.Length == 0)
                    {
                        return;
                    }
                    List<string> ids = new List<string>();
                    foreach (object o in datas)
                    {
                        Dictionary<string, object> data = o as Dictionary<string, object>;
                        if (Equals(null, data))
                        {
                            continue;
                        }

                        string huiPayNum = !data.ContainsKey("HuiPayNum") || Equals(null, data["HuiPayNum"]) ? "" : data["HuiPayNum"].ToString().Trim();
                        string sql = "SELECT count() FROM OrderJieSuan WHERE IFNULL(CAST(OrderJieSuan.Memo3 AS varchar(2000)),'') = '" + SqlText(data["UID"]) + "' ";
                        if (!string.IsNullOrWhiteSpace(huiPayNum))
                            sql += " OR IFNULL(Memo5,'') = '" + SqlText(huiPayNum) + "'";
                        int existPayCount = int.Parse(DataManager.Instance.executeScalar(sql).ToString());
                        if (existPayCount > 0)
                        {
                            ids.Add(data["UID"].ToString());
                            continue;
                        }

                        string orderCode = data["OrderCode"].ToString();// 订单外部编号
                        string platOrderCode = data["PlatOrderCode"].ToString();

                        Dictionary<string, object> exopOrderLocalData = QianTai.getOrderInfo(orderCode);
                        if (Equals(null, exopOrderLocalData))
                        {
                            if (!Equals(null, QianTai.getHisOrderInfo(orderCode)))//有过已关闭的单据
                            {
                                ids.Add(data["UID"].ToString());//不用处理，但是要记录，因为收到了支付信息，总部会发上报
                            }
                            continue;
                        }

                        string orderId = exopOrderLocalData["OrderCode"].ToString();
                        int storeId = System.Convert.ToInt32(data["StoreID"]);
                        decimal totalMoney = Common.parseFormattedFloatNum(Convert.ToDecimal(data["TotalMoney"])); //原价
                        decimal realPay = Common.parseFormattedFloatNum(Convert.ToDecimal(data["RealPay"])); //实付价格
                        decimal discountMoney = Common.parseFormattedFloatNum((totalMoney - realPay));//总优惠

                        decimal noDiscountAmount = Common.parseFormattedFloatNum(Convert.ToDecimal(data["NoDiscountAmount"]));//折后金额，为-1时表示是用优惠券
                        string discountInfo = "";
                        if (noDiscountAmount == -1)
                            discountInfo = AlsaTec.API.ZaiHuiUtil.GetZaiHuiPayInfo(orderCode);
                        else discountInfo = Common.decimalMoneyFormatter(realPay - noDiscountAmount) + ";" + Common.decimalMoneyFormatter(noDiscountAmount); //自愿点、折扣、优惠券组成的结算信息
                        bool isShopDiscount = Convert.ToInt32(data["DiscountType"]) == (int)API.ZaiHuiUtil.E_DISCOUNT_TYPE.商家券优惠;
                        if (isShopDiscount)
                            discountInfo += ";" + realPay.ToString();
                        //订单结算
                        //公共部分
                        List<string> sqlList = new List<string>(); //用来处理收银机的处理
                        if (realPay > decimal.Zero || discountMoney > decimal.Zero)
                        {
                            Dictionary<string, object> curUser = Common.getCurrentUser();
                            string curUserID = curUser["UID"].ToString();
                            string datetimeStr = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                            string parentJieSuanID = System.Guid.NewGuid().ToString("N");
                            if (realPay > decimal.Zero)
                            {//实收款
                                DataRow cwkm = QianTai.getCWKMBaseName("再惠小程序");
                                if (Equals(null, cwkm))
                                {
                                    throw new Exception("未找到财务科目【再惠小程序】");
                                }
                                string orderCwrecordSql = "  INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, "
                                                        + "ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) " +
                                                      " VALUES ('" + parentJieSuanID + "'," + storeId +
                                                      ",'" + SqlText(orderCode) + "','" + SqlText(orderId) + "','" + cwkm["UID"] + "','" + cwkm["CWKMName"] +
                                                      "'," + realPay + ",0," + realPay + ",0,'',1,1,'" + SqlText(discountInfo) + "','0','" + SqlText(data["UID"]) +
                                                      "','" + curUserID + "','" + datetimeStr + "','" + curUserID + "','" + datetimeStr + "')";
                                sqlList.Add(orderCwrecordSql);
                            }
                            if (discountMoney > decimal.Zero)
                            {//优惠券
                                DataRow cwkm = QianTai.getCWKMBaseName("再惠优惠");
                                if (Equals(null, cwkm))
                                {
                                    throw new Exception("未找到财务科目【再惠优惠】");
                                }
                                string orderCwrecordSql = "  INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, "
                                          + "ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime,Related) " +
                                        " VALUES ('" + System.Guid.NewGuid().ToString("N") + "'," + storeId +
                                        ",'" + SqlText(orderCode) + "','" + SqlText(orderId) + "','" + cwkm["UID"] + "','" + cwkm["CWKMName"] +
                                        "'," + discountMoney + ",0," + discountMoney + ",0,'',2,1,'','0','','" + curUserID + "','" +
                                        datetimeStr + "','" + curUserID + "','" + datetimeStr + "','" + parentJieSuanID + "')"; //再惠支付待定
                                sqlList.Add(orderCwrecordSql);
                            }

                            if (Equals(null, exopOrderLocalData["BAK6"]) || string.IsNullOrWhiteSpace(exopOrderLocalData["BAK6"].ToString()))
                            {
                                huiPayNum = data["HuiPayNum"].ToString();
                                sql = "UPDATE OrderInfo SET OrderYuanShiMoney = " + totalMoney + ",OrderShiJiMoney=" + totalMoney +
                                    ",OrderYouMianMoney=0,BAK6='" + SqlText(huiPayNum) + "' WHERE UID = '" + SqlText(exopOrderLocalData["UID"]) + "'";
                                sqlList.Add(sql);
                            }


                        }

                        if (sqlList.Count > 0)
                        {
                            if (DataManager.Instance.executeBatch(sqlList.ToArray()))
                            {
                                Log.WriteLog("ZaiHuiOrderHandler HandlePayInfo():添加再惠支付成功，订单号" + orderId);
                                ids.Add(data["UID"].ToString());
                                if (QianTai.checkJieSuan(orderCode))
                                {
                                    bool closeOrderSuccess = true;
                                    //客户端关单，需要先从接口关单
                                    if (Common.parseFormattedFloatNum(Convert.ToDecimal(exopOrderLocalData["OrderShiJiMoney"])) == decimal.Zero)
                                    {
                                        string closeMsg;
                                        closeOrderSuccess = AlsaTec.API.ZaiHuiUtil.CloseOrder(orderCode,false, out closeMsg);
                                        if (!closeOrderSuccess)
                                        {
                                            Log.WriteLog("HandlePayInfo小程序关单失败，原因：\r\n" + closeMsg);
                                        }
                                    }
                                    if (closeOrderSuccess && QianTai.FinishOrder(orderCode))
                                    {//调用收银机返回数据
                                        PrintMethod method = new PrintMethod();
                                        method.generateJieZhangDan(orderCode);
                                        method.printIt();
                                    }
                                }
                            }
                        }
                    }//foreach (object o in datas)
                   //处理返回给后台的 
                    string result = "";
                    foreach (string id in ids)
                    {
                        if (!string.IsNullOrWhiteSpace(result))
                            result += ",";
                        result += id;
                    }
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        ConfirmPay(result);
                    }
                }
            }
        }
        private bool ValidJieSuan(out string errorMsg)
        {
            errorMsg = "";
            bool valid = true;
            DataRow cwkm = QianTai.getSpecialCWKM("再惠小程序");
            if (Equals(null, cwkm))
            {
                valid = false;
                errorMsg = "未找到财务科目【再惠小程序】";
            }
            DataRow cwkm2 = QianTai.getSpecialCWKM("再惠优惠");
            if (Equals(null, cwkm2))
            {
                valid = false;
                errorMsg += "未找到财务科目【再惠优惠】";
            }
            return valid;
        }
        private bool ValidDish(DataTable baseDishTable, List<Dictionary<string, object>> dishList, out string errorMsg)
        {
            bool valid = true;
            errorMsg = "";
            foreach (Dictionary<string, object> dd in dishList)
            {
                if (baseDishTable.Select("UID = '" + dd["partner_dish_uid"].ToString().Replace("'", "''") + "'").Length == 0)//通过菜的UID找菜
                {
                    if (!string.IsNullOrWhiteSpace(errorMsg))
                        errorMsg += "、";
                    errorMsg += dd["name"].ToString() + "(" + dd["partner_dish_uid"].ToString() + ")";
                }
            }
            if (!string.IsNullOrWhiteSpace(errorMsg))
            {
                valid = false;
                errorMsg += "未能在客户端找到对应品项";
            }
            return valid;
        }

        /// <summary>
        /// 判断是否可沽清
        /// </summary>
        /// <param name="dishList"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        private bool JudgeGuQingCanGo(List<Dictionary<string,object>> dishList,out string errorMsg)
        {
            bool valid = true;
            errorMsg = "";
            SortedList<string, DataRow> gq_list = QianTai.getGuQingList();

            foreach (Dictionary<string, object> dd in dishList)
            {
                if (gq_list.ContainsKey(dd["partner_dish_uid"].ToString()))
                {
                    decimal gq_num = Convert.ToDecimal(gq_list[dd["partner_dish_uid"].ToString()]["DishNumber"]);
                    decimal nd_num = Convert.ToDecimal(dd["amount"]);
                    if (nd_num > gq_num)
                    {
                        valid = false;
                        if(!string.IsNullOrWhiteSpace(errorMsg)) errorMsg +=  ",";
                        if (gq_num <= 0) errorMsg += dd["name"] + "已沽清";
                        else errorMsg += dd["name"] + "只剩" + gq_num;
                    }
                }
            }
            return valid;
        }
        private string GetZaiHuiRelatedOrderID(string zaiHuiParentOrderID)
        {
            string orderID = zaiHuiParentOrderID;
            DataTable dt = DataManager.Instance.executeQueryReturnTable("SELECT UID,ParentOrderID,ChildOrderID FROM ThirdChildOrderRecords with(nolock) WHERE ParentOrderID = '"
                                                                        + SqlText(zaiHuiParentOrderID) + "' AND Status = " + ((int)E_HANDLED_STATE.收银机上传).ToString(), null);
            if (dt.Rows.Count > 0)
                orderID = dt.Rows[0]["ChildOrderID"].ToString();
            return orderID;
        }
        /// <summary>
        /// 生成本地订单(桌台，品项)
        /// </summary>
        /// <param name="zhOrder"></param>
        /// <param name="dishList"></param>
        /// <param name="payInfo"></param>
        /// <param name="curUser"></param>
        /// <param name="dishTable"></param>
        /// <param name="needConfirm"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        private bool SetOrder(Dictionary<string, object> zhOrder, List<Dictionary<string, object>> dishList, Dictionary<string, object> payInfo, Dictionary<string, object> curUser, DataTable dishTable,bool needConfirm,out string errorMsg)
        {
            bool ret = false;
            errorMsg = "";
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection cn = null;
                IDbTransaction transaction = null;
                try
                {
                    int storeId = System.Convert.ToInt32(zhOrder["StoreID"]);
                    string orginOrderID = GetZaiHuiRelatedOrderID(zhOrder["ParentOrderCode"].ToString());// 小程序订单已本地客户端保持一致

                    int isTangShi = System.Convert.ToInt32(zhOrder["DinnerType"]);
                    decimal totalPrice = 0, totalOriginPrice = 0, totalMoLingPrice = 0;
                    bool hasZhouYe_Or_YuDing = false;
                    string orderDesc = "";

                    string datetimeStr = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), curUserID = curUser["UID"].ToString(), curUserName = curUser["TrueName"].ToString();
                    string zhRecordUid = zhOrder["UID"].ToString();
                    DateTime beginTime = DateTime.Now;
                    cn = DataManager.Instance.GetConnection();
                    transaction = JavaScriptInterop.Instance.beginTrans(cn);
                    IDbCommand localCmd = cn.CreateCommand();
                    localCmd.Transaction = transaction;


                    var orginOrderInfo = QianTai.getOrderInfo(orginOrderID);
                    bool hasOrginOrder = !Equals(null, orginOrderInfo);
                    string orderCode = "";
                    if (!hasOrginOrder)
                        orderCode = QianTai.genSpecialOrderCode("ZH");
                    else orderCode = orginOrderInfo["OrderCode"].ToString();
                    string zhuoTaiId = zhOrder["ZhuoTaiUID"].ToString();
                    string tmlc = "";
                    string zhuotaiName = "";
                    DataRow[] zhuotais = Cache.Instance.GetBaseDataRows("BaseZhuoTai", "UID = '" + SqlText(zhuoTaiId) + "'", "");
                    if (zhuotais.Length != 0)
                    {
                        zhuotaiName = zhuotais[0]["ZTName"].ToString();
                        tmlc = zhuotais[0]["TMLCID"].ToString();
                    }
                    else
                    {
                        if (Equals(zhOrder["DinnerType"].ToString(), "0"))
                            throw new Exception("找不到下单的桌台");
                        else
                        {
                            zhuotaiName = zhuoTaiId;
                            zhuoTaiId = "";
                        }
                    }
                    DateTime Now = DateTime.Now;

                    int batchID = int.Parse(Now.ToString("hhmmssfff"));
                    List<string> sqlList = new List<string>();

                    string orderZhuoTaiId = System.Guid.NewGuid().ToString("N");
                    int customerCount = System.Convert.ToInt32(zhOrder["CustomerCount"]);
                    if (!hasOrginOrder)
                    {//新增桌台
                        string tangShiSql = "INSERT INTO [OrderZhuoTai]([UID],[StoreID],[OrderID],[ZhuoTaiID],[ZhuoTaiName],[ZTPeopleNum],[ZhuoTaiDishOrder],[Memo],[AddUser],[AddTime],[UpdateUser],[UpdateTime],[WaiterID],[WaiterName],[BAK1],[BAK2])" +
                    "  VALUES('" + orderZhuoTaiId + "'," + storeId + ",'" + SqlText(orginOrderID) + "','" + SqlText(zhuoTaiId) + "','" + SqlText(zhuotaiName) + "'," +
                    customerCount + ",0,'','" + curUserID + "','" + datetimeStr + "','" + curUserID + "','" + datetimeStr + "','" + curUserID + "','" + curUserName + "','','')";
                        sqlList.Add(tangShiSql);
                    }
                    else
                    {
                        List<Dictionary<string, object>> orderZhuotais = QianTai.getOrderZhuoTaiList(orginOrderID);
                        if (!(orderZhuotais.Count > 0))
                            throw new Exception("未找到加单的桌台");
                        orderZhuoTaiId = orderZhuotais[0]["UID"].ToString();
                    }

                    decimal dishTotalPrice = 0;// 品项折后金额合计
                    string dishIds = "";
                    if (dishList.Count > 0)
                    {
                        foreach (var record in dishList)
                        {
                            bool dishIsPackage = false;
                            DataRow[] dishDatas = null;
                            if (!Equals(null, record["partner_dish_uid"]) && !string.IsNullOrWhiteSpace(record["partner_dish_uid"].ToString()))
                            {//一开始小程序传过来的菜品编号和系统匹配，系统只能通过partner_dish_uid来查询菜品编号的，再根据UID查到相关的菜品
                                dishDatas = dishTable.Select("UID = '" + record["partner_dish_uid"].ToString().Replace("'", "''") + "'  AND IsEnable = 1 AND IsPackage = " + (dishIsPackage ? 1 : 0).ToString());
                            }
                            if (Equals(null, dishDatas) || dishDatas.Length == 0)//都没有找到，再情况新菜品名字
                            {
                                dishDatas = dishTable.Select("IsTemp = 1  AND IsEnable = 1 AND IsPackage = " + (dishIsPackage ? 1 : 0).ToString() + " AND DishName NOT IN ('饿了么外卖临时菜','饿了么外卖打包费','饿了么外卖配送费','美团外卖临时菜','美团外卖打包费','美团外卖配送费')");
                            }
                            if (dishDatas.Length == 0)
                                throw new Exception("未找到品项【" + record["name"] + "】");
                            DataRow dish = dishDatas[0];


                            string orderZhuoTaiDishId = System.Guid.NewGuid().ToString("N");
                            if (!string.IsNullOrWhiteSpace(dishIds)) dishIds += ",";
                            dishIds += "'" + orderZhuoTaiDishId + "'";

                            decimal itemTotalPrice = Common.parseFormattedFloatNum(Convert.ToDecimal(record["total_fee"].ToString()));//折后
                            dishTotalPrice = Common.parseFormattedFloatNum(dishTotalPrice + itemTotalPrice);
                            decimal itemTotalOriginPrice = Common.parseFormattedFloatNum(itemTotalPrice - Convert.ToDecimal(record["price"].ToString()) * Convert.ToDecimal(record["amount"].ToString()));
                            //规格备注
                            string tangShiMemo1 = "";
                            string tangShiMemo2 = "";//加料 记录的是 规格ID
                            if (record.ContainsKey("order_sku_ro_list"))
                            {
                                List<Dictionary<string, object>> orderSkus = ToZaiHuiList(record["order_sku_ro_list"]);
                                foreach (Dictionary<string, object> sku in orderSkus)
                                {
                                    Dictionary<string, object> orderSku = sku;
                                    if (!string.IsNullOrWhiteSpace(orderSku["spec"].ToString()))
                                    {
                                        if (!string.IsNullOrWhiteSpace(tangShiMemo1)) tangShiMemo1 += ",";
                                        tangShiMemo1 += orderSku["spec"].ToString();

                                        string[] arr = orderSku["partnerSkuUid"].ToString().Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                                        if (arr.Length < 2) continue;
                                        if (!string.IsNullOrWhiteSpace(tangShiMemo2)) tangShiMemo2 += ",";
                                        tangShiMemo2 += arr[1];
                                    }
                                }
                            }

                            string sql = "INSERT INTO  OrderZhuoTaiDish(UID, StoreID, OrderID, OrderZhuoTaiID, DishID,DishName, DishTypeID, DishTypeName,UnitID, UnitName, " +
                                "DishNum, DishTuiCaiNum, DishZengSongNum, DishNumOK, DishTZS, DishPrice, DishVIPPrice, DishWebPrice, DishTotalMoney, DishZheKouMoney, " +
                                "DishPaidMoney,DishZuoFaMoney, DishCostMoney,DishTiChengMoney, DishStatusDesc, DishStatusID, WaiterID, WaiterName,IsPackage,BatchID,DishDisplayOrder, ShangCaiShiJian, IsHuaCai," +
                                "HuaCaiNum, IsTemp, ZuoFaIDs, ZuoFaNames, " +
                                "KouWeiIDS,KouWeiNames, Memo1, Memo2, Memo3, Memo4,Memo5,Memo6, " +
                                "AddUser, AddTime, UpdateUser, UpdateTime,SongDanUserName,SongDanTime,IsTeJia,OriginPrice,ShiTeJiaParam,ActivityMode,ActivityParam,ActivityTimes)" +
                                "VALUES ('" + orderZhuoTaiDishId + "'," + storeId + ",'" + SqlText(orginOrderID) + "','" + orderZhuoTaiId + "','" + dish["UID"] + "','" + record["name"].ToString().Replace("'", "''") +
                                "','" + dish["TypeID"] + "','" + dish["TypeName"] + "','" + dish["UnitID"] + "','" + dish["UnitName"] + "'," +
                                Convert.ToDecimal(record["amount"].ToString()) + ",0,0,1,0," + Convert.ToDecimal(record["price"].ToString()) + "," + dish["MemberPrice"] + "," + dish["WebPrice"] + "," + itemTotalPrice + ",0," + itemTotalPrice + ","
                                + itemTotalOriginPrice+ "," + dish["CostMoney"] + ",0,'',0" + ",'" + curUserID + "','" + curUserName + "'," + (dishIsPackage ? 1 : 0).ToString() + "," + batchID + ",1,'" + datetimeStr + "',0,'" + JavaScriptInterop.Instance.generateHuaCaiNumWithCMD(localCmd) +
                                 "'," + (Common.convertToBool(dish["IsTemp"]) ? 1 : 0) + ",'" + SqlText(tangShiMemo2) + "','" + SqlText(tangShiMemo1) + "'" + ",'','','','" +
                                (Common.convertToBool(dish["ChangeZuofa"]) ? "1" : "0") + "','','','','','" + curUserID + "','" + datetimeStr + "','" + curUserID + "','" + datetimeStr + "','" + curUserName + "','" + datetimeStr + "',0," + dish["SalePrice"] + ",'',1,'',0)";
                            sqlList.Add(sql);
                        }

                    }

                    //订单结算
                    //公共部分
                    string paymentInfo = "";
                    if (payInfo.Count > 0 && Common.convertToBool(payInfo["do_paid"]))
                    {
                        paymentInfo = AlsaTec.API.ZaiHuiUtil.GetZaiHuiPayNum(orginOrderID);
                        totalPrice = Common.parseFormattedFloatNum(Convert.ToDecimal(payInfo["total_amount"]));
                        totalOriginPrice = Common.parseFormattedFloatNum(Convert.ToDecimal(payInfo["original_amount"]));
                        totalMoLingPrice = Common.parseFormattedFloatNum(totalOriginPrice - totalPrice);
                        hasZhouYe_Or_YuDing = true;

                        string orginal_orderCwRecordParentID = System.Guid.NewGuid().ToString("N");
                        if (totalPrice > decimal.Zero)
                        {//实收款
                            DataRow cwkm = QianTai.getSpecialCWKM("再惠小程序");
                            if (Equals(null, cwkm))
                            {
                                throw new Exception("未找到财务科目【再惠小程序】");
                            }
                            string orderCwrecordSql = "  INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, "
                                                    + "ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime) " +
                                "  VALUES ('" + orginal_orderCwRecordParentID + "'," + storeId +
                                ",'" + SqlText(orginOrderID) + "','" + SqlText(orderCode) + "','" + cwkm["UID"] + "','" + cwkm["CWKMName"] +
                                "'," + totalPrice + ",0," + totalPrice + ",0,'',1,1,'" + SqlText(AlsaTec.API.ZaiHuiUtil.GetZaiHuiPayInfo(orginOrderID)) + "','0','','" + curUserID + "','" + datetimeStr +
                                "','" + curUserID + "','" + datetimeStr + "')";
                            sqlList.Add(orderCwrecordSql);
                        }
                        if (totalMoLingPrice > decimal.Zero)
                        {//优惠券
                            DataRow cwkm = QianTai.getSpecialCWKM("再惠优惠");
                            if (Equals(null, cwkm))
                            {
                                throw new Exception("未找到财务科目【再惠优惠】");
                            }
                            string orderCwrecordSql = "  INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, "
                                                    + "ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3,"
                                                    + "AddUser, AddTime, UpdateUser, UpdateTime,Related) " +
                                "  VALUES ('" + System.Guid.NewGuid().ToString("N") + "'," + storeId +
                                ",'" + SqlText(orginOrderID) + "','" + SqlText(orderCode) + "','" + cwkm["UID"] + "','" + cwkm["CWKMName"] +
                                "'," + totalMoLingPrice + ",0," + totalMoLingPrice + ",0,'',2,1,'','0','','" + curUserID + "','" +
                                datetimeStr + "','" + curUserID + "','" + datetimeStr + "','"  + orginal_orderCwRecordParentID + "')"; //再惠支付待定
                            sqlList.Add(orderCwrecordSql);
                        }

                    }
                    if (isTangShi == 1 || !hasOrginOrder)
                    {//生成订单
                        if (!hasZhouYe_Or_YuDing)
                        {   
                            totalOriginPrice = dishTotalPrice;//没有优惠券的情况下原价和现价一样
                        }
                        string tangShiOrderSql = @"INSERT INTO [OrderInfo]([UID],[StoreID],[OrderCode],[TMLCID],[IsMember],[IsFromWeb],[PriceType],[TotalPeopleNum]
                            ,[MemberID],[MemberName],[MemberLevel],[OrderStatus],[PreordainTypeID],[PreordainID],[OrderYuanShiMoney],[OrderCostMoney],[OrderShiJiMoney]
                            ,[OrderZheKouMoney],[OrderYouMianMoney],[OrderMoLingMoney],[OrderMemberMoney],[FaPiaoMoney],[OrderDesc],[IsMerge] ,[MergeTag],[BeginTime],[EndTime]
                            ,[FanJieSuanNum],[AddUser],[AddTime],[AddName],[UpdateUser],[UpdateTime],[Memo],[TaiKaHao],[JieSuanUserID],[JieSuanUserName],[JieSuanTime],[BanCiHaoID]
                            ,[LianTaiMark],[IsWaiMai],[BAK1],[BAK2],[BAK3],[ManagerID],[ManagerName],[IsEnterPayQueue],[BAK4],[BAK5],[OrderFenTanShiShouMoney],[ReportFormat],[Source],[BAK6]) " +
                                                        "VALUES('" + SqlText(orginOrderID) + "'," + storeId + ",'" + SqlText(orderCode) + "','" + tmlc + "',0,1,1," + customerCount + ",'','',0,0,'',''," +
                                                        totalOriginPrice + ",0," + totalOriginPrice + ",0,0,0,0,0,'" + orderDesc + "',0,''" + ",'" + beginTime.ToString("yyyy-MM-ddTHH:mm:ss") +
                                                        "','" + beginTime.ToString("yyyy-MM-ddTHH:mm:ss") + "',0,'" + curUserID + "','" + datetimeStr +
                                                        "','" + curUserName +"','" + curUserID + "','" + datetimeStr + "','','" +
                                                        (Equals((zhOrder["DinnerType"].ToString()),"1")?SqlText(zhuotaiName):"")  + "','" + curUserID + "','" + curUserName + "','" + datetimeStr + "','','',0,'','','','','',0,'','',0,0," + (int)E_THIRD_DEVELOPER.再惠 +
                                                        ",'" + SqlText(paymentInfo) + "')";
                        sqlList.Add(tangShiOrderSql);
                    }
                    else 
                    {
                        if (!hasZhouYe_Or_YuDing) 
                        {//订单可能已被结账，只能累加金额
                            totalOriginPrice = dishTotalPrice;
                            totalPrice = dishTotalPrice;
                        }
                        totalOriginPrice = Common.parseFormattedFloatNum(totalOriginPrice + Convert.ToDecimal(orginOrderInfo["OrderYuanShiMoney"].ToString()));
                        totalPrice = Common.parseFormattedFloatNum(totalPrice + Convert.ToDecimal(orginOrderInfo["OrderShiJiMoney"].ToString()));
                        totalMoLingPrice = Common.parseFormattedFloatNum(totalOriginPrice - totalPrice);
                        if (!string.IsNullOrWhiteSpace(paymentInfo) && !Equals(null, orginOrderInfo["BAK6"]) && !string.IsNullOrWhiteSpace(orginOrderInfo["BAK6"].ToString()))
                            paymentInfo = "";

                        string orderSql = "UPDATE OrderInfo SET OrderYuanShiMoney = " + totalOriginPrice + ",OrderShiJiMoney = " + totalPrice +
                            ",OrderYouMianMoney = " + totalMoLingPrice + ",UpdateTime = '" + datetimeStr + "',UpdateUser='" + curUserID + "' WHERE UID = '" + SqlText(orginOrderID) + "'";
                        if (!string.IsNullOrWhiteSpace(paymentInfo))
                            orderSql = "UPDATE OrderInfo SET OrderYuanShiMoney = " + totalOriginPrice + ",OrderShiJiMoney = " + totalPrice +
                            ",OrderYouMianMoney = " + totalMoLingPrice + ",BAK6='" + SqlText(paymentInfo) + "',UpdateTime = '" + datetimeStr + "',UpdateUser='" + curUserID + "' WHERE UID = '" + SqlText(orginOrderID) + "'";
                        sqlList.Add(orderSql);
                    }

                    if (sqlList.Count > 0)
                    {
                        if (!needConfirm)
                        {
                            sqlList.Add(string.Format("INSERT INTO ThirdChildOrderRecords(UID, StoreID, ParentOrderID, ParentOrderCode, ChildOrderID, ChildOrderCode, [Content], Source, Status, Memo, AddTime, AddUser,UpdateTime,UpdateUser,RelatedBatch,OrderStatus,ZhuoTaiID) " +
                                                " VALUES('{0}',{1},'{2}','{3}','{4}','{5}','{6}',{7},{8},'{9}','{10}','{11}','{10}','{11}','{12}',{13},'{14}')",
                                                SqlText(zhRecordUid), zhOrder["StoreID"], SqlText(zhOrder["ParentOrderCode"]), SqlText(orderCode), SqlText(zhOrder["ChildOrderCode"]), batchID,
                                                Common.encodeBase64(Common.ToJsonString(zhOrder)), (int)E_THIRD_DEVELOPER.再惠, (int)E_HANDLED_STATE.已接单, "", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                                                curUser["UID"], batchID, 0, SqlText(zhuoTaiId)));//插入收银机来的订单
                        }
                        else
                        {
                            sqlList.Add("UPDATE ThirdChildOrderRecords SET Status = " + ((int)E_HANDLED_STATE.已接单).ToString() + ",ParentOrderCode = '" + SqlText(orderCode) + "',ChildOrderCode='"
                            + batchID + "',RelatedBatch = '" + batchID + "',UpdateTime = '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "',UpdateUser='" + curUser["UID"] + "' WHERE UID = '" + SqlText(zhRecordUid) + "'");
                        }
                        sqlList.Add("DELETE FROM ThirdChildOrderRecords WHERE AddTime <= '" + DateTime.Now.AddDays(-15).ToString("yyyy-MM-ddTHH:mm:ss") + "'");

                        if (DataManager.Instance.executeBatch(localCmd, sqlList.ToArray()))
                        {
                            List<Dictionary<string, object>> dishLoggerList = Common.ToDictionaryList(DataManager.Instance.executeQuery(localCmd
                                , "SELECT * FROM OrderZhuoTaiDish WHERE OrderID = '" + SqlText(orginOrderID) + "' AND DishStatusID = 0 AND UID IN (" + dishIds + ")", null));

                            List<Dictionary<string, object>> dtPackage = Common.ToDictionaryList(DataManager.Instance.executeQuery(localCmd
                                , "SELECT * FROM OrderPackageDishDetail WHERE OrderID = '" + SqlText(orginOrderID) + "'  AND DishStatusID = 0 AND OrderZhuoTaiDishID IN (" + dishIds + ")", null));

                            if (QianTai.songDanForWeiXin(localCmd, dishLoggerList, dtPackage, "再惠", batchID.ToString()))
                            {//下单
                                PrintMethod printMethod = new PrintMethod(localCmd);
                                QianTai.setSongDanDanJu(printMethod, orginOrderID, orderZhuoTaiId, dishLoggerList, dtPackage, "再惠", true);

                                if (QianTai.checkJieSuan(localCmd,orginOrderID) && QianTai.FinishOrder(localCmd,orginOrderID))
                                {
                                    bool closeOrderSuccess = true;
                                    //客户端关单，需要先从接口关单
                                    if (totalPrice == decimal.Zero && isTangShi == 0)
                                    {
                                        string closeMsg;
                                        closeOrderSuccess = AlsaTec.API.ZaiHuiUtil.CloseOrder(orginOrderID,false, out closeMsg);
                                        if (!closeOrderSuccess)
                                        {
                                            Log.WriteLog("SetOrder小程序关单失败，原因：\r\n" + closeMsg);
                                        }
                                    }
                                    
                                    DataManager.Instance.CommitTrans(transaction);

                                    printMethod.printIt();
                                    ret = true;
                                    if (closeOrderSuccess)
                                    {
                                        PrintMethod method = new PrintMethod();
                                        method.generateJieZhangDan(orginOrderID);
                                        method.printIt();
                                    }
                                    else UploadDeskState.getInstance().uploadState(orginOrderID);
                                }
                                else
                                {
                                    DataManager.Instance.CommitTrans(transaction);

                                    printMethod.printIt();
                                    ret = true;
                                    UploadDeskState.getInstance().uploadState(orginOrderID);
                                }
                                
                                if (QianTai.checkUploadGuQing(dishLoggerList, dtPackage))
                                    JavaScriptInterop.Instance.uploadGuQing();
                            }
                        }
                    }
                    if (!ret)
                    {
                        errorMsg = "操作不成功";
                        JavaScriptInterop.Instance.rollbackTrans(transaction);
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog("ShangYouOrderHandler AddTangShi():" + ex.ToString());
                    if (!Equals(null, transaction))
                    {
                        errorMsg = "操作不成功,原因：\r\n" + ex.Message;
                        JavaScriptInterop.Instance.rollbackTrans(transaction);
                    }
                }
                finally
                {
                    if (!Equals(null, cn))
                        DataManager.Instance.CloseConnection(cn);
                }
            }//lock (DataManager.getLockedDataObject())
            return ret;
        }
        private int GenerateTaiKa(IDbCommand cmd)
        {
            Dictionary<string,object> local = Common.getLocalParams(cmd, "ZHTaiKa");
            if (Equals(null, local))
            {
                Common.setLocalParams(cmd, "ZHTaiKa", "1");
                return 1;
            }
            DateTime taiKaCanbieDate = QianTai.getCanBieDate(Convert.ToDateTime(local["UpdateTime"]));
            DateTime CanbieDate =QianTai.getCanBieDate(DateTime.Now);
            if (taiKaCanbieDate.CompareTo(CanbieDate) < 0)
            {
                Common.setLocalParams(cmd, "ZHTaiKa", "1");
                return 1;
            }
            else
            {
                int c = 1;
                int.TryParse(local["Value"].ToString(), out c);
                c++;
                Common.setLocalParams(cmd, "ZHTaiKa", c.ToString());
                return c;
            }
        }//GenerateTaiKa
        /// <summary>
        /// 手动接单
        /// </summary>
        /// <param name="recordsID"></param>
        /// <returns></returns>
        public bool AcceptOrder(string recordsID, out string errorMsg)
        {
            lock (lockObj)
            {
                string sql = "SELECT UID,Content FROM ThirdChildOrderRecords WHERE UID = '" + (recordsID ?? "").Replace("'", "''") + "'";
                List<Dictionary<string, object>> data = Common.ToDictionaryList(DataManager.Instance.executeQueryReturnTable(sql, null));
                if (data.Count > 0)
                    return HandleSpecialOrder(true, Common.ToDictionary(Common.decodeBase64(data[0]["Content"].ToString())), out errorMsg);
                errorMsg = "未找到再惠订单记录";
                return false;
            }
        }
        
        private bool AutoRefuseOrder(Dictionary<string, object> zaiHuiOrder, string reason, out string errorMsg)
        {
            bool ret = AlsaTec.API.ZaiHuiUtil.RefuseOrder(zaiHuiOrder["ChildOrderCode"].ToString(), reason, out errorMsg);
            if (ret)
            {
                Log.WriteLog("AutoRefuseOrder() 再惠小程序自动拒单(" + zaiHuiOrder["ParentOrderCode"] + ")，原因：" + reason);
                if (reason.Length > 23) reason = reason.Substring(0, 23);
                string sql = string.Format("INSERT INTO ThirdChildOrderRecords(UID, StoreID, ParentOrderID, ParentOrderCode, ChildOrderID, "
                    + "ChildOrderCode, [Content], Source, Status, Memo, AddTime, AddUser,UpdateTime,UpdateUser,RelatedBatch,OrderStatus,ZhuoTaiID)"
                    + " VALUES('{0}',{1},'{2}','{3}','{4}','{5}','{6}',{7},{8},'{9}','{10}',"
                    + "'{11}','{10}','{11}','{12}',{13},'{14}')",
                    SqlText(zaiHuiOrder["UID"]), zaiHuiOrder["StoreID"], SqlText(zaiHuiOrder["ParentOrderCode"]), "", SqlText(zaiHuiOrder["ChildOrderCode"]),
                    "", Common.encodeBase64(Common.ToJsonString(zaiHuiOrder)), (int)E_THIRD_DEVELOPER.再惠, (int)E_HANDLED_STATE.已拒单, reason.Replace("'", "''"),
                                DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), Common.getCurrentUserID(),"", 0,SqlText(zaiHuiOrder["ZhuoTaiUID"]));//插入前端来的订单
                if (!DataManager.Instance.ExecuteNonQuery(sql))
                    Log.WriteLog("再惠小程序自动拒单成功，但插入ThirdChildOrderRecords数据失败");
                
            }
            return ret;
        }
        
        public bool RefuseOrder(string childOrderNo, string reason, out string errorMsg)
        {
            bool ret = AlsaTec.API.ZaiHuiUtil.RefuseOrder(childOrderNo, reason, out errorMsg);
            if (ret)
            {
                if (reason.Length > 23) reason = reason.Substring(0, 23);
                string sql = "UPDATE ThirdChildOrderRecords SET Status = " + ((int)E_HANDLED_STATE.已拒单).ToString() + ",Memo='" + reason.Replace("'", "''") + "',UpdateTime = '"
                             + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "',UpdateUser='" + Common.getCurrentUserID() + "' WHERE ChildOrderID = '" + (childOrderNo ?? "").Replace("'", "''") + "'";
                DataManager.Instance.ExecuteNonQuery(sql);
            }
            return ret;
        }

        #region 工具
     
        /// <summary>
        /// 判断这个订单是否已经处理了
        /// </summary>
        /// <param name="orderKey"></param>
        /// <returns></returns>
        protected bool JudgeExistZaiHuiOrder(string orderKey)
        {
            string sql = string.Format("SELECT count(*) C FROM ThirdChildOrderRecords WHERE uid='{0}'", (orderKey ?? "").Replace("'", "''"));
            int judgeExistingOrder = Convert.ToInt32(DataManager.Instance.executeScalar(sql));
            return judgeExistingOrder > 0;
        }
        private static string SqlText(object value)
        {
            return Equals(null, value) ? "" : value.ToString().Replace("'", "''");
        }
        private List<Dictionary<string, object>> ToZaiHuiList(object data)
        {
            List<Dictionary<string, object>> ret = new List<Dictionary<string, object>>();
            try
            {
                string jsonStr = "";
                if (!Equals(null, data as Newtonsoft.Json.Linq.JArray))
                    jsonStr = data.ToString();
                else jsonStr = Common.ToJsonString(data);
                ret = Common.ToDictionaryList(jsonStr);
            }
            catch (Exception ex)
            {
                Log.WriteLog(this.GetType().Name+" ToZaiHuiList():" + ex.ToString());
            }
            return ret;
        }
        #endregion
    }//class ZaiHuiOrderHandler
}
