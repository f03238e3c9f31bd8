/*
 * Reports restaurant orders from the local database to the Alipay open-platform offline
 * user-action record API. The constructor fills shared static credentials and the platform store
 * id: defaults first, a second set when the configured server URL contains a given host, then
 * values from a base64-encoded JSON parameter. KouBeiDataUpLoad drives a run: it loads open orders
 * through GetOrderInfo and recently settled orders through GetOrderInfoFinishPay, sends each order
 * twice through the static OrderDishes, and then runs one batch. That batch deletes old marker
 * rows and adds a marker for each settled order, so later runs skip orders already sent. Because
 * the credentials and store id are static, every instance and every OrderDishes call use whatever
 * the most recent constructor set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Aop.Api;
using Aop.Api.Request;
using Aop.Api.Response;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AlsaTec {
	/// <summary>
	/// 口碑对接类
	/// </summary>
	public class KoubeiTool {
		/// <summary>
		/// Runs after the static field initializers, so each step here overwrites the defaults.
		/// Because the fields are static, creating any instance changes the values for all later
		/// OrderDishes calls.
		/// </summary>
		public KoubeiTool() {
			// The double negation makes this branch run when the server URL contains the host
			// string, since IndexOf is 0 or more on a match.
			if (!((Settings.ServerUrl.IndexOf("http://v2.dalvedex.example") < 0))) {
				appId = "YOUR_PRODUCTION_APP_ID";
				merchant_private_key = "YOUR_PRODUCTION_MERCHANT_PRIVATE_KEY";
				alipay_public_key = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAlY5tIkGggeXCuflWpOQzEBfpN3XdKTqDR1W9rieQqPkOTDo7Us/B7CVE/7l86ieeLO+mGvXQvEa5K0J8nm3xwTPV+ZugZfOheXEBcRILEqatDbWISsygGDY2KwWmqe+EaiCYxu9glxIqvxcM7Wu+uaiZ/72CbjeTdkMjtAJr/xXoNAC/np5pYoxPTSsl/lIhSVat+hPjO2nr10qB2egNT1J/wWcIaBh3l2aFYUqnoFg1M3K5o3+hhOWgi4ps9Wleu8zUliBsnsJetPByOO1/lFWDzg7n+rdRRjbFwqEIaRR+SXyWrgkPSivb5DjpRXz4rTmHSUjpYChIQvUsWruckwIDAQAB";
			}
			// Any failure below, such as a bad base64 string, invalid JSON or a missing key whose
			// indexer gives null, is only logged. Values already assigned stay in place, so
			// kbStoreID can be set while the credentials keep their earlier values.
			try {
				string SettingStr = Common.getLocalParamsValue("KouBeiParam", "");
				// With no stored parameter nothing changes, and kbStoreID stays empty, which makes
				// KouBeiDataUpLoad return without doing anything.
				if (!string.IsNullOrEmpty(SettingStr)) {
					string decodeJson = Common.decodeBase64(SettingStr);
					JObject SettingJson = (JObject) JsonConvert.DeserializeObject(decodeJson);
					kbStoreID = SettingJson["StoreID"].ToString();
					// The three credentials are replaced only when AppID is non-empty. The key
					// names, "PrivteKey" included, must match the stored JSON exactly.
					if (!string.IsNullOrEmpty(SettingJson["AppID"].ToString())) {
						appId = SettingJson["AppID"].ToString();
						merchant_private_key = SettingJson["PrivteKey"].ToString();
						alipay_public_key = SettingJson["PublicKey"].ToString();
					}
				}
			}
			catch (Exception ex) {
				Log.WriteLog("口碑取值失败,失败原因:" + ex.ToString());
			}
		}
		//正式环境域名
		public static String domain = System.Configuration.ConfigurationManager.AppSettings["defaulturl"];
		//商户应用私钥
		public static String merchant_private_key = "YOUR_MERCHANT_PRIVATE_KEY";
		//支付宝公钥
		public static String alipay_public_key = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAnMN9B3/Dmjc6r5WJjiumknY1SGaIDBuYgvoa2HjTMewQp15HYI57ujOOhGNj4+UATZCMBKW3j5FCH6A5NG7cRMaqF4ygCeE+CY9ntoX2KVDcQ92+veBFF+ulaQtzFFGNkjfApISjoRdnYaJKx9G98V0QfWwdc78wYI7c9j/JkzO8U7uWuTbdEvNvVSCEcQ1dTuTbDTx0QjkJhcIi9kZYk+OiZRE6aYhQ98nVR1b2MCwmLzLDR8lDL8wZQ6bp5698PwaGBOdf2+EvQeEQOZ3KTE1fYvj3PICLskdmxXiNQmJ02wWGvzYrJ7PypgVnayHar6p5xSXPIQghite6/6g4PwIDAQAB";
		public static String appId = "YOUR_APP_ID";
		/// <summary>
		/// Empty means uploading is off (see KouBeiDataUpLoad). Otherwise this is sent as shop_id
		/// in outer_shop_do.
		/// </summary>
		public static String kbStoreID = "";

		/**
		 * 门店菜品详情
		 */
		public class DishDetail {
			/**
			 * 菜品ID，外部唯一
			 */
			public string goodsId { get; set; }
			/**
			 * 菜品价格
			 */
			public int price { get; set; }
			/**
			 * 菜品份数
			 */
			public int num { get; set; }
			/**
			 * 菜品名称
			 */
			public string goodsName { get; set; }
		}

		/**
		 * 加菜信息推送入参
		 */
		public class OrderDishesInput {
			/// <summary>
			/// 0临时-消费行为 1结帐-财务行为
			/// </summary>
			public int Type { get; set; }
			/// <summary>
			/// 口碑门店Id
			/// </summary>
			public string KoBeiShopId { get; set; }
			/// <summary>
			/// 集团号
			/// </summary>
			public string GroupId { get; set; }
			/// <summary>
			/// 门店Id
			/// </summary>
			public string StoreId { get; set; }
			/// <summary>
			/// OrderDishes iterates this list without a null check. Both loaders always assign a
			/// list here, possibly an empty one.
			/// </summary>
			public List<DishDetail> DishDetailList { get; set; }
			/// <summary>
			/// 系统台位Id，桌台号
			/// </summary>
			public string TableNum { get; set; }
			/// <summary>
			/// 系统台位Id，外部唯一
			/// </summary>
			public string TableId { get; set; }
			/// <summary>
			/// 商品原始价格
			/// </summary>
			public int TotalPrice { get; set; }
			/// <summary>
			/// 商品框算价格
			/// </summary>
			public int RealPrice { get; set; }
			/// <summary>
			/// 优惠金额
			/// </summary>
			public int DiscountPrice { get; set; }
			/// <summary>
			/// 人数
			/// </summary>
			public string PeopleNum { get; set; }
			/// <summary>
			/// 业务主键，建议订单编号
			/// </summary>
			public string OutOrderId { get; set; }
			/// <summary>
			/// 推单的用户Id
			/// </summary>
			public string PushOrderUserId { get; set; }
			/// <summary>
			/// 支付用的用户Id
			/// </summary>
			public string PayUserId { get; set; }
			/// <summary>
			/// 手机号，主订单推用户的手机号
			/// </summary>
			public string Mobile { get; set; }
			/// <summary>
			/// 结算方式
			/// </summary>
			public string Channel { get; set; }
			/// <summary>
			/// 结算时间
			/// </summary>
			public long PayTime { get; set; }
			/// <summary>
			/// 支付宝交易流水号
			/// </summary>
			public string PayOrderNo { get; set; }
			/// <summary>
			/// order_dish支付有关 online_pay线上支付有关  isv
			/// </summary>
			public string Order_Type { get; set; }
		}

		/// <summary>
		/// 下单并支付发送
		/// </summary>
		/// <param name="input"></param>
		/// <returns></returns>
		public static AlipayOfflineProviderUseractionRecordResponse OrderDishes(OrderDishesInput input) {
			//实例化客户端
			IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", appId, merchant_private_key,
				"json", "1.0", "RSA2", alipay_public_key, "GBK", false);

			// A four-digit number from 1000 to 9998, because the upper bound of Next is exclusive.
			// One value is shared by all three action URLs built in this call.
			System.Random ran = new System.Random();
			int RanNumber = ran.Next(1000, 9999);

			//订单操作列表  1:点单  2:去付款
			JObject payStrJson = new JObject();
			// These three objects are the action buttons. Which of them gets sent depends on
			// input.Type further down.
			payStrJson.Add("name", "去付款");
			payStrJson.Add("actionUrl", domain + "/WeiXinWeb/Stage/OrderZhuoTaiPay.html?GroupID=" + input.GroupId + "&StoreID=" + input.StoreId + "&ZhuoTaiUID=" + input.TableId + "&Ran=" + RanNumber);
			payStrJson.Add("type", "pay");
			JObject orderStrJson = new JObject();
			orderStrJson.Add("name", "加菜");
			orderStrJson.Add("actionUrl", domain + "/WeiXinWeb/Stage/Dish.html?IsWaiMai=0&GroupID=" + input.GroupId + "&StoreID=" + input.StoreId + "&zt=" + input.TableId + "&Ran=" + RanNumber);
			orderStrJson.Add("type", "pay");

			JObject payStrJsonAfterPay = new JObject();
			payStrJsonAfterPay.Add("name", "再下一单");
			payStrJsonAfterPay.Add("actionUrl", domain + "/WeiXinWeb/Stage/Dish.html?IsWaiMai=0&GroupID=" + input.GroupId + "&StoreID=" + input.StoreId + "&zt=" + input.TableId + "&Ran=" + RanNumber);
			payStrJsonAfterPay.Add("type", "");

			//操作列表
			JArray actionUrlList = new JArray();
			// An open order (Type 0) offers both "pay" and "add dishes". Any other Type offers
			// only "order again".
			if (input.Type == 0) {
				actionUrlList.Add(payStrJson);
				actionUrlList.Add(orderStrJson);
			}
			else {
				actionUrlList.Add(payStrJsonAfterPay);
			}
			//商户在口碑的门店和本系统门店StoreId绑定的关系
			JObject outer_shop_doJson = new JObject();
			// Links the platform shop id to this system's store id, and passes the configured
			// domain as the outer shop type.
			outer_shop_doJson.Add("shop_id", input.KoBeiShopId);
			outer_shop_doJson.Add("outer_id", input.StoreId);
			//外部门店类型,我们可以传我们域名
			outer_shop_doJson.Add("type", domain);

			//菜单列表
			JArray dishList = new JArray();
			// The loaders fill num and price as integers, with price in cents from DishPrice*100,
			// and both are copied as they are.
			foreach (DishDetail d in input.DishDetailList) {
				JObject detailJson = new JObject();
				detailJson.Add("goodsId", d.goodsId);
				detailJson.Add("goodsName", d.goodsName);
				detailJson.Add("num", d.num);
				detailJson.Add("price", d.price);
				dishList.Add(detailJson);
			}
			// Type picks three related values: for Type 0, hasClosed is 0, statusDesc is "已下单" and
			// status is 13; for any other Type they are 1, "已支付" and 14.
			JObject action_detailJson = new JObject();
			//订单是否是有效订单：0是 1否 
			if (input.Type == 0)
				action_detailJson.Add("hasClosed", 0);
			else
				action_detailJson.Add("hasClosed", 1);

			//订单状态显示文案
			if (input.Type == 0)
				action_detailJson.Add("statusDesc", "已下单");
			else
				action_detailJson.Add("statusDesc", "已支付");

			//订单金额
			action_detailJson.Add("totalPrice", input.TotalPrice);
			//收款金额
			action_detailJson.Add("realPrice", input.RealPrice);
			//优惠金额

			action_detailJson.Add("discountPrice", input.DiscountPrice);
			// channel is added only for Type 1. payTime and payOrderNo go with it only when
			// Channel is "alipay", which GetOrderInfoFinishPay sets only after it decodes a
			// settlement description.
			if (input.Type == 1)
				action_detailJson.Add("channel", input.Channel);
			if (input.Type == 1 && input.Channel == "alipay") {
				//支付时间是13位的
				action_detailJson.Add("payTime", input.PayTime);
				action_detailJson.Add("payOrderNo", input.PayOrderNo);
			}
			//系统台位ID，桌台号
			action_detailJson.Add("tableCode", input.TableNum);
			//人数
			action_detailJson.Add("people", input.PeopleNum);
			//业务主键，建议订单编号
			action_detailJson.Add("outOrderId", input.OutOrderId);
			//详情页url，C端用户跳转地址
			action_detailJson.Add("detailUrl", domain + "/WeiXinWeb/Stage/OrderDetail.html?GroupID=" + input.GroupId + "&StoreID=" + input.StoreId + "&OrderUID=" + input.OutOrderId);

			//订单状态：13新增  14修改   order_dish必传
			if (input.Type == 0)
				action_detailJson.Add("status", 13);
			else
				action_detailJson.Add("status", 14);
			//操作列表
			action_detailJson.Add("actionUrlList", actionUrlList);
			//菜单列表。order_dish必传
			action_detailJson.Add("dish", dishList);

			//人和订单的关联关系dish模式先传指引发、 pay
			JArray realtionUserList = new JArray();
			// Each non-empty user id adds one relation entry. When both are empty the
			// realtionUserList key is left out entirely.
			if (!string.IsNullOrEmpty(input.PushOrderUserId)) {
				JObject pushOrder = new JObject();
				pushOrder.Add("type", "pushOrder");
				pushOrder.Add("userId", input.PushOrderUserId);
				realtionUserList.Add(pushOrder);
			}
			if (!string.IsNullOrEmpty(input.PayUserId)) {
				JObject pushOrder = new JObject();
				pushOrder.Add("type", "pay");
				pushOrder.Add("userId", input.PayUserId);
				realtionUserList.Add(pushOrder);
			}
			if (realtionUserList.Count > 0) {
				action_detailJson.Add("realtionUserList", realtionUserList);
			}

			// This top-level object is serialized as the request's BizContent. action_outer_id
			// reuses OutOrderId, which the loaders fill with the order code.
			JObject jsonData = new JObject();
			jsonData.Add("source", domain);//如果是外卖得用返回的taskId，因为openid不传、推单人不知道
			jsonData.Add("action_type", "order_dishes");//其余默认不塞值
			jsonData.Add("industry", "REPAST");
			//order_dish支持菜单级关联关系的填充。支付模式支付宝端支付的填order_dish，最终消费内容有变更的使用order_dish
			jsonData.Add("order_type", input.Order_Type);
			// Uses the local clock, not UTC, in a fixed 24-hour format.
			jsonData.Add("date_time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
			jsonData.Add("entity", "user");//指引方是人
			jsonData.Add("action_outer_id", input.OutOrderId);//关联动作的ID
			jsonData.Add("order_channel", "isv");
			jsonData.Add("action_detail", action_detailJson);
			jsonData.Add("outer_shop_do", outer_shop_doJson);

			//下单、推单人的口碑userId
			if (!string.IsNullOrEmpty(input.PayUserId)) {
				// The paying user takes precedence over the user who pushed the order. Mobile is
				// sent only together with one of them, and neither is sent when both ids are
				// empty.
				jsonData.Add("user_id", input.PayUserId);
				jsonData.Add("mobile", input.Mobile);
			}
			else {
				if (!string.IsNullOrEmpty(input.PushOrderUserId)) {
					jsonData.Add("user_id", input.PushOrderUserId);
					jsonData.Add("mobile", input.Mobile);
				}
			}
			//接口支持方法
			AlipayOfflineProviderUseractionRecordRequest request = new AlipayOfflineProviderUseractionRecordRequest();
			//加菜信息
			request.BizContent = jsonData.ToString();
			// Execute signs the request with the keys given to the client and sends it. The
			// gateway response is returned unchanged, and any exception from Execute reaches the
			// caller.
			AlipayOfflineProviderUseractionRecordResponse response = client.Execute(request);
			return response;
		}

		/// <summary>
		/// 数据上传
		/// </summary>
		public void KouBeiDataUpLoad() {
			try {
				// Without a platform store id nothing is sent and old markers are not cleaned up.
				if (string.IsNullOrEmpty(kbStoreID)) return;
				//获取订单信息 将在座的菜做口碑的临时上传
				List<OrderDishesInput> orderList = GetOrderInfo();
				// Each open order is sent twice, first as online_pay and then as order_dish, by
				// changing Order_Type on the same object between calls. Open orders get no marker
				// row, so they are sent again on every run.
				foreach (OrderDishesInput item in orderList) {
					item.Order_Type = "online_pay";
					OrderDishes(item);
					item.Order_Type = "order_dish";
					OrderDishes(item);
				}

                //清空3天前的记录，只保留3天内的订单数据
                List<string> _SqlList = new List<string>();
                // The cutoff is three days before now, formatted with a literal T. For example, a
                // run at 10:00 removes markers added before 10:00 three days earlier. This delete
                // is queued ahead of the inserts added below.
                _SqlList.Add("delete from OrderInfoForKouBei where AddTime <'" + DateTime.Now.AddDays(-3).ToString("yyyy-MM-ddTHH:mm:ss") + "'");

                //获取签单信息
                List<OrderDishesInput> orderListJieSuan = GetOrderInfoFinishPay();
				// The settled-order query already leaves out order codes that have a marker row,
				// so each order in this list has not been recorded yet.
				foreach (OrderDishesInput item in orderListJieSuan) {
					//结帐成功的订单做 线上支付上传，点餐上，并做成功的记录
					item.Order_Type = "online_pay";
					OrderDishes(item);

					item.Order_Type = "order_dish";
					OrderDishes(item);
					// Writes the marker that GetOrderInfoFinishPay checks by OrderCode. Single
					// quotes in the order code and user id are doubled. AddTime uses the default
					// DateTime string, while the delete compares against the ISO-style format.
					string sql = "INSERT INTO OrderInfoForKouBei(UID,StoreID,OrderCode,AddUser,AddTime) VALUES('" + Guid.NewGuid().ToString("N") + "'," +
						Convert.ToInt32(Common.getStoreID()) + ",'" + (item.OutOrderId ?? "").Replace("'", "''") + "'," + "'" + (Common.getCurrentUserID() ?? "").Replace("'", "''") + "'," + "'" + DateTime.Now.ToString() + "')";
					_SqlList.Add(sql);
				}
				//批量插入
				DataManager.Instance.executeBatch(_SqlList);
			}
			catch (Exception e) {
				// An exception ends the whole run. If it happens before the batch executes, no
				// markers are written, and the same settled orders are picked up again next time.
				Log.WriteLog("KouBeiDataUpLoad 错误原因:" + e.ToString());
			}

		}

		/// <summary>
		/// 获取订单信息
		/// </summary>
		/// <returns></returns>
		public List<OrderDishesInput> GetOrderInfo() {
            // Builds one Type 0 input for each distinct order found in the join of OrderInfo with
            // OrderZhuoTai. No status or time filter is applied.
            List<OrderDishesInput> _Return=new List<OrderDishesInput>();
			try {
				string orderInfoSql = @" select OrderInfo.UID as OrderID,OrderInfo.OrderCode,OrderInfo.TotalPeopleNum,OrderZhuoTai.ZhuoTaiID,OrderZhuoTai.ZhuoTaiName  ,OrderInfo.OrderYuanShiMoney,OrderInfo.OrderShiJiMoney,OrderInfo.OrderZheKouMoney,OrderInfo.OrderYouMianMoney,OrderInfo.OrderMoLingMoney,orderinfo.BAK2 PushOrderUserId  from OrderInfo with(nolock)  INNER JOIN OrderZhuoTai with(nolock) on OrderInfo.UID=OrderZhuoTai.OrderID ";
				DataTable orderInfoDataTable = DataManager.Instance.executeQueryReturnTable(orderInfoSql, null);
				if (orderInfoDataTable.Rows.Count > 0) {
					List<String> orderCodeList = new List<string>();
					foreach (DataRow row in orderInfoDataTable.Rows) {
						// An order joined to several table rows shows up several times, so UIDs
						// are de-duplicated here. Only the first matching row supplies the order
						// fields later.
						if (!object.Equals(row["OrderID"], null) && !orderCodeList.Contains(row["OrderID"].ToString())) {
							orderCodeList.Add(row["OrderID"].ToString());
						}
					}

					if (orderCodeList.Count <= 0)
						return _Return;
					// Loads every dish row, with no filter. Dishes are matched to orders in memory
					// by OrderID, and DishPrice*100 turns the price into cents.
					string orderDishSql = @" select OrderID,DishID as goodsId,DishName as goodsName,DishNum as num,DishPrice*100  as price from OrderZhuoTaiDish ";

					DataTable orderDishDataTable = DataManager.Instance.executeQueryReturnTable(orderDishSql, null);
					List<DishDetailExtend> allDishDetailList = new List<DishDetailExtend>();
					if (!object.Equals(orderDishDataTable, null) && orderDishDataTable.Rows.Count > 0) {
						allDishDetailList = EntityUtil.ToList<DishDetailExtend>(UpdateDataTable(orderDishDataTable));
					}
					for (int i = 0; i < orderCodeList.Count; i++) {
						//菜详情
						List<DishDetail> dishDetailList = allDishDetailList.Where(p => p.OrderID.Equals(orderCodeList[i])).ToList<DishDetail>();
						DataRow[] dishRows = orderInfoDataTable.Select("OrderID= '" + orderCodeList[i] + "' ", "");

						OrderDishesInput input = new OrderDishesInput();
						input.Type = 0;
						input.KoBeiShopId = kbStoreID;/*获取口碑门店id*/
						input.GroupId= Common.getGroupID();/*集团号*/
						input.StoreId=  Common.getStoreID();/*门店号*/
						// The UIDs came from this same table, so at least one row normally
						// matches. The else branch fills neutral defaults.
						if (dishRows.Count() > 0) {
							input.TableNum = object.Equals(dishRows[0]["ZhuoTaiName"], null) ? "" : dishRows[0]["ZhuoTaiName"].ToString();
							input.TableId = object.Equals(dishRows[0]["ZhuoTaiID"], null) ? "" : dishRows[0]["ZhuoTaiID"].ToString();
							// Yuan are converted to integer cents. For example, 12.34 becomes
							// 1234, and 12.345 times 100 is 1234.5, which Convert.ToInt32 rounds
							// to the even value 1234.
							input.TotalPrice = dishRows[0]["OrderYuanShiMoney"] == null ? 0 : Convert.ToInt32(Convert.ToDecimal(dishRows[0]["OrderYuanShiMoney"].ToString()) * 100);
							input.RealPrice = dishRows[0]["OrderShiJiMoney"] == null ? 0 : Convert.ToInt32(Convert.ToDecimal(dishRows[0]["OrderShiJiMoney"].ToString()) * 100);
							input.PeopleNum= object.Equals(dishRows[0]["TotalPeopleNum"], null) ? "" : dishRows[0]["TotalPeopleNum"].ToString();
							input.OutOrderId= object.Equals(dishRows[0]["OrderCode"], null) ? "" : dishRows[0]["OrderCode"].ToString();
						}
						else {
							input.TableNum = "";
							input.TableId = "";
							input.TotalPrice = 0;
							input.RealPrice = 0;
							input.PeopleNum = "0";
							input.OutOrderId = "";
						}
						input.DishDetailList = dishDetailList;
						// The discount is derived, not read. For example, a total of 1234 and a
						// real price of 1000 give 234.
						input.DiscountPrice = input.TotalPrice - input.RealPrice;
						input.PushOrderUserId = object.Equals(dishRows[0]["PushOrderUserId"], null) ? "" : dishRows[0]["PushOrderUserId"].ToString();
						input.Mobile = "";
                        _Return.Add(input);
					}
                    
                    return _Return;
				}

                return _Return;
            }
			catch (Exception e) {
				Log.WriteLog("GetOrderInfo 错误信息:" + e.ToString());
                // Inputs are added as they are built, so an error returns the ones completed so
                // far, not an empty list.
                return _Return;
            }
		}

		/// <summary>
		/// 获取已结算订单信息
		/// </summary>
		/// <returns></returns>
		public List<OrderDishesInput> GetOrderInfoFinishPay() {
            // Builds Type 1 inputs for orders settled within the last three hours that have no
            // marker row in OrderInfoForKouBei.
            List<OrderDishesInput> _Return=new List<OrderDishesInput>();
			try {
				// The UNION has two halves. The first takes orders with a settlement whose payment
				// subject name, or its type name when a type is set, contains "支付宝". The second
				// takes orders in the same window that have no such settlement.
				var sdf = DateTime.Now.AddHours(-3);
				string orderInfoSql = @" select HisOrderInfo.UID as OrderID,HisOrderInfo.OrderCode,HisOrderInfo.TotalPeopleNum,HisOrderZhuoTai.ZhuoTaiID,HisOrderZhuoTai.ZhuoTaiName  ,HisOrderInfo.OrderYuanShiMoney,HisOrderInfo.OrderShiJiMoney,HisOrderInfo.OrderZheKouMoney,HisOrderInfo.OrderYouMianMoney,HisOrderInfo.OrderMoLingMoney,HisOrderInfo.BAK2 PushOrderUserId,HisOrderJieSuan.Memo1 as Memo1,HisOrderJieSuan.JieSuanDesc as JieSuanDesc   from HisOrderInfo with(nolock)  INNER JOIN HisOrderZhuoTai with(nolock) on HisOrderInfo.UID=HisOrderZhuoTai.OrderID   Left JOIN HisOrderJieSuan with(nolock) on HisOrderJieSuan.OrderID=HisOrderInfo.UID  INNER JOIN BaseCaiWuKeMu with(nolock) on BaseCaiWuKeMu.UID=HisOrderJieSuan.CWKMID   LEFT JOIN BaseCaiWuKeMuType with(nolock) on BaseCaiWuKeMuType.UID=BaseCaiWuKeMu.CWKMTypeID   WHERE (((BaseCaiWuKeMu.CWKMTypeID IS Null or BaseCaiWuKeMu.CWKMTypeID='') and BaseCaiWuKeMu.CWKMName like '%支付宝%' )  or (BaseCaiWuKeMu.CWKMTypeID IS not Null and BaseCaiWuKeMu.CWKMTypeID!='' and BaseCaiWuKeMuType.Name  like '%支付宝%'  ))   and  HisOrderInfo.JieSuanTime>='" + sdf.ToString("yyyy-MM-dd HH:mm:ss") + "' and HisOrderInfo.OrderCode not in(select OrderCode from OrderInfoForKouBei  with(nolock) )   union  select HisOrderInfo.UID as OrderID,HisOrderInfo.OrderCode,HisOrderInfo.TotalPeopleNum,HisOrderZhuoTai.ZhuoTaiID,HisOrderZhuoTai.ZhuoTaiName  ,HisOrderInfo.OrderYuanShiMoney,HisOrderInfo.OrderShiJiMoney,HisOrderInfo.OrderZheKouMoney,HisOrderInfo.OrderYouMianMoney,HisOrderInfo.OrderMoLingMoney,HisOrderInfo.BAK2 PushOrderUserId,'' as Memo1 ,HisOrderJieSuan.JieSuanDesc as JieSuanDesc  from HisOrderInfo   with(nolock)      INNER JOIN HisOrderZhuoTai  with(nolock)   on HisOrderInfo.UID=HisOrderZhuoTai.OrderID     Left JOIN HisOrderJieSuan with(nolock) on HisOrderJieSuan.OrderID=HisOrderInfo.UID  where HisOrderInfo.UID not in(   select OrderID from HisOrderJieSuan  with(nolock)    INNER JOIN HisOrderInfo  with(nolock) on HisOrderInfo.UID=HisOrderJieSuan.OrderID  INNER JOIN BaseCaiWuKeMu  with(nolock)   on BaseCaiWuKeMu.UID=HisOrderJieSuan.CWKMID      LEFT JOIN BaseCaiWuKeMuType  with(nolock)   on BaseCaiWuKeMuType.UID=BaseCaiWuKeMu.CWKMTypeID      where (((BaseCaiWuKeMu.CWKMTypeID IS Null or BaseCaiWuKeMu.CWKMTypeID='') and BaseCaiWuKeMu.CWKMName like '%支付宝%') or (BaseCaiWuKeMu.CWKMTypeID IS not Null and BaseCaiWuKeMu.CWKMTypeID!='' and BaseCaiWuKeMuType.Name like '%支付宝%'))  and  HisOrderInfo.JieSuanTime>='" + sdf.ToString("yyyy-MM-dd HH:mm:ss") + "'  )  and  HisOrderInfo.JieSuanTime>='" + sdf.ToString("yyyy-MM-dd HH:mm:ss") + "'  and HisOrderInfo.OrderCode not in(select OrderCode from OrderInfoForKouBei  with(nolock) )  ";
				DataTable orderInfoDataTable = DataManager.Instance.executeQueryReturnTable(orderInfoSql, null);
                
				if (orderInfoDataTable.Rows.Count > 0) {
					List<String> orderCodeList = new List<string>();
					foreach (DataRow row in orderInfoDataTable.Rows) {
						// UIDs are added once per joined row here and are not de-duplicated as
						// they are in GetOrderInfo.
						if (!object.Equals(row["OrderID"], null)) {
							orderCodeList.Add(row["OrderID"].ToString());
						}
					}
					if (orderCodeList.Count <= 0)
						return _Return;
					// The dish query uses the same three-hour window and the same marker
					// exclusion, so it returns only dishes of orders that could be in
					// orderCodeList.
					string orderDishSql = @" select HisOrderZhuoTaiDish.OrderID,HisOrderZhuoTaiDish.DishID as goodsId,HisOrderZhuoTaiDish.DishName as goodsName,HisOrderZhuoTaiDish.DishNum as num,HisOrderZhuoTaiDish.DishPrice*100 as price from HisOrderZhuoTaiDish  INNER JOIN HisOrderInfo ON HisOrderInfo.UID=HisOrderZhuoTaiDish.OrderID where HisOrderInfo.JieSuanTime>='" + sdf.ToString("yyyy-MM-dd HH:mm:ss") + "'  and HisOrderInfo.OrderCode not in(select OrderCode from OrderInfoForKouBei)  ";
					DataTable orderDishDataTable = DataManager.Instance.executeQueryReturnTable(orderDishSql, null);
					List<DishDetailExtend> allDishDetailList = new List<DishDetailExtend>();
					if (!object.Equals(orderDishDataTable, null) && orderDishDataTable.Rows.Count > 0) {
						allDishDetailList = EntityUtil.ToList<DishDetailExtend>(UpdateDataTable(orderDishDataTable));
					}
					for (int i = 0; i < orderCodeList.Count; i++) {
						//菜详情
						List<DishDetail> dishDetailList = allDishDetailList.Where(p => p.OrderID.Equals(orderCodeList[i])).ToList<DishDetail>();
						DataRow[] dishRows = orderInfoDataTable.Select("OrderID= '" + orderCodeList[i] + "' ", "");
						// One input is built for each joined row of the order, for example one per
						// table or per settlement line. Each input gets that row's own
						// JieSuanDesc.
						for (int k = 0; k < dishRows.Count(); k++) {

							OrderDishesInput input = new OrderDishesInput();
							input.Type = 1;
							input.KoBeiShopId = kbStoreID;/*获取口碑门店id*/
							input.GroupId = Common.getGroupID();/*集团号*/
							input.StoreId = Common.getStoreID();/*门店号*/
							// Inside this loop dishRows always has at least k+1 rows, so the else
							// branch cannot run here.
							if (dishRows.Count() > 0) {
								input.TableNum = object.Equals(dishRows[k]["ZhuoTaiName"], null) ? "" : dishRows[k]["ZhuoTaiName"].ToString();
								input.TableId = object.Equals(dishRows[k]["ZhuoTaiID"], null) ? "" : dishRows[k]["ZhuoTaiID"].ToString();
								input.TotalPrice = dishRows[k]["OrderYuanShiMoney"] == null ? 0 : Convert.ToInt32(Convert.ToDecimal(dishRows[k]["OrderYuanShiMoney"].ToString()) * 100);
								input.RealPrice = dishRows[k]["OrderShiJiMoney"] == null ? 0 : Convert.ToInt32(Convert.ToDecimal(dishRows[k]["OrderShiJiMoney"].ToString()) * 100);
								input.PeopleNum = object.Equals(dishRows[k]["TotalPeopleNum"], null) ? "" : dishRows[k]["TotalPeopleNum"].ToString();
								input.OutOrderId = object.Equals(dishRows[k]["OrderCode"], null) ? "" : dishRows[k]["OrderCode"].ToString();
							}
							else {
								input.TableNum = "";
								input.TableId = "";
								input.TotalPrice = 0;
								input.RealPrice = 0;
								input.PeopleNum = "0";
								input.OutOrderId = "";
							}
							input.DishDetailList = dishDetailList;
							input.DiscountPrice = input.TotalPrice - input.RealPrice;
							input.PushOrderUserId = object.Equals(dishRows[k]["PushOrderUserId"], null) ? "" : dishRows[k]["PushOrderUserId"].ToString();
							input.Mobile = "";
							try {
								string jieSuanDesc = object.Equals(dishRows[k]["JieSuanDesc"], null) ? "" : dishRows[k]["JieSuanDesc"].ToString();
								// Blank descriptions and the markers "fromweixin" and "fromapp",
								// compared without regard to case, are skipped. Any other value is
								// treated as base64 JSON carrying pay, payTime and payOrderNo.
								if (!string.IsNullOrEmpty(jieSuanDesc.Trim()) && !"fromweixin".Equals(jieSuanDesc.ToLower())
									   && !"fromapp".Equals(jieSuanDesc.ToLower())) {
									string decodeJson = Common.decodeBase64(jieSuanDesc.Trim());
									JObject json = (JObject)JsonConvert.DeserializeObject(decodeJson);
									if (!object.Equals(json, null)) {
										// Only this path sets Channel to "alipay". Without it
										// Channel stays null, and OrderDishes then sends a null
										// channel and no pay fields.
										input.PayUserId = Convert.ToString(json["pay"]);
										input.Channel = "alipay";
										input.PayTime = Convert.ToInt64(json["payTime"].ToString());
										input.PayOrderNo = json["payOrderNo"].ToString();
									}
								}
							}
							catch (Exception ex) {
								// A bad description affects only its own input, which is still
								// added below without payment details.
								Log.WriteLog(" GetOrderInfoFinishPay StoreId =" + Common.getStoreID() + "|orderID" + orderCodeList[i] + "错误信息:" + ex.ToString());
							}
							_Return.Add(input);
						}       
					}
				 
                    return _Return; 
				}

                return _Return;
            }
			catch (Exception e) {
				Log.WriteLog("GetOrderInfo 错误信息:" + e.ToString());
                return _Return;
            }
		}

		/// <summary>
		/// 更新数据类型
		/// </summary>
		/// <param name="argDataTable"></param>
		/// <returns></returns>
		private DataTable UpdateDataTable(DataTable argDataTable) {
			// Clone copies the schema without any rows. Column types can be changed only on a
			// column that holds no data, so the columns are retyped before any row is copied.
			DataTable newTable = new DataTable();
			newTable = argDataTable.Clone();
			foreach (DataColumn dc in newTable.Columns) {
				// The SQL computes price as DishPrice*100 and may return it as a non-integer type.
				// Retyping price and num to int lets EntityUtil map them onto the int properties
				// of DishDetail.
				if (object.Equals(dc.ColumnName, "price")) {
					dc.DataType = typeof(int);
				}
				if (object.Equals(dc.ColumnName, "num")) {
					dc.DataType = typeof(int);
				}
			}
			foreach (DataRow dr in argDataTable.Rows) {
				DataRow newRow = newTable.NewRow();
				// The row is attached first and filled afterwards. Values are then assigned
				// through the table's typed columns.
				newTable.Rows.Add(newRow);
				newRow["OrderID"] = dr["OrderID"];
				newRow["goodsId"] = dr["goodsId"];
				newRow["goodsName"] = dr["goodsName"];
				newRow["num"] = object.Equals(dr["num"], null) ? 0 : Convert.ToInt32(dr["num"]);
				// For example, a price of 1250.5 becomes 1250, because Convert.ToInt32 rounds
				// halves to the even number.
				newRow["price"] = object.Equals(dr["price"], null) ? 0 : Convert.ToInt32(dr["price"]);
			}
			return newTable;
		}

		/// <summary>
		/// Mirrors the keys that GetOrderInfoFinishPay reads from a decoded settlement description.
		/// </summary>
		public class AliJieSuan {
			public long payTime { get; set; }
			public string pay { get; set; }
			public string payOrderNo { get; set; }
		}
		/// <summary>
		/// Adds OrderID so rows from the all-dish queries can be split per order before being
		/// upcast to DishDetail for sending.
		/// </summary>
		public class DishDetailExtend : DishDetail {
			public string OrderID { get; set; }
		}
	}
}
