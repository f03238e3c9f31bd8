/*
 * Serves an external ordering client against the local database. It lists tables, dishes with
 * sold-out flags and set-meal contents, and table occupancy. It places orders, either opening a
 * table or adding dishes to an open bill, reads a bill from the current or history tables, records
 * a payment, and lists the two accepted payment methods. Every public method returns a JSON
 * string: a result object with ResultType "1" on success or "0" on failure, and nested row data
 * serialized to JSON text. Reads go through JavaScriptInterop.Instance.executeQueryReturnTable.
 * Writes are collected as SQL strings and run through DataManager.Instance.executeBatch.
 * GetDishes, GetTablesState, Order, GetBill and PayBill hold the DataManager lock while they work.
 * The bill ID that Order returns in RestBillID is the key that GetBill and PayBill later look up.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Timers;
using System.Windows.Forms;

namespace AlsaTec.Interface
{
    /// <summary>
    /// Holds no per-instance state, so calls share only the database and the DataManager lock. Each
    /// method catches its own exceptions and turns them into a failure JSON instead of throwing to
    /// the caller.
    /// </summary>
    public class MikeInterface
    {
        /// <summary>
        /// Shared instance used by callers, so the class is normally used through this one object.
        /// </summary>
        public static MikeInterface Instance = new MikeInterface();

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static String SqlText(Object value)
        {
            // Turns null into an empty string and doubles every single quote, so a value such as
            // a'b is written into the SQL literal as a''b and does not end the quoted string
            // early.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        #region 获取桌台列表
        /// <summary>
        /// 获取桌台列表
        /// </summary>
        /// <returns></returns>
        public String GetTables(){
            // Runs without the DataManager lock. Any exception is swallowed, and the caller gets
            // ResultType "0" with an empty TableList and a generic message.
            try
            {
                // The inner join keeps a table only when its area row exists and both the table
                // and the area are enabled. TableType is always returned as an empty string.
                String queryStr = "select z.UID as TableID, ZTName as TableName, '' as TableType, t.TMLCName as TableArea from BaseZhuoTai as z join BaseTingMianLouCeng as t on z.TMLCID=t.UID where t.IsEnable=1 and z.IsEnable=1";
                DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr, null);

                ResultDate result = new ResultDate();
                result.ResultType = "1";
                result.Message = "";
                // TableList is a string, so the rows reach the client as JSON text nested inside
                // the outer JSON object.
                result.TableList = SqlLiteHelper.DateTableToJson(dt, false);
                return Common.ToJsonString(result);
            }
            catch (Exception e)
            {
                ResultDate result = new ResultDate();
                result.ResultType = "0";
                result.Message = "请求数据错误";
                result.TableList = "";
                return Common.ToJsonString(result);
            }        
        }
        #endregion

        #region 获取菜品列表 ---附带估清信息
        /// <summary>
        /// 获取菜品列表
        /// </summary>
        /// <returns></returns>
        public String GetDishes(){
            // Builds a nested tree with one query per level. Categories hold their dishes, and
            // each dish holds its cooking methods, the flavour list and, for set meals, the
            // component dishes with their replacements. Each level is serialized to JSON text and
            // stored in a string column of its parent row. Work grows with the number of dishes
            // and set-meal items, and the lock is held for the whole build.
            try
            {
                lock (DataManager.getLockedDataObject())
                {
                    // Categories are ordered by PrintOrder, highest first. IsDisplay is a constant
                    // empty placeholder.
                    String queryStr = " select UID as ID, TypeName as Name, '' as IsDisplay, PrintOrder as Sort from BaseDishType where IsEnable=1 order by Sort desc ";
                    DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr, null);      //获取菜品类别
                    // The Dishes column is added after the query so each category row can carry
                    // its serialized dish list.
                    dt.Columns.Add(new DataColumn("Dishes", System.Type.GetType("System.String")));

                    // Flavours are loaded once, with no filter, and the same list is attached to
                    // every dish below.
                    queryStr = " select UID,KWName from BaseKouWei ";
                    DataTable kouweidt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr, null);    //获取口味
                    
                    //查询该门店的估清信息   开始时间小于等于  现在时间  和  结束时间 大于等于 现在时间
                    String nowStr=DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    // The current time is embedded as text in the yyyy-MM-ddTHH:mm:ss form, and
                    // BETWEEN includes both ends. The match therefore relies on GQStartTime and
                    // GQEndTime being stored in the same sortable text format.
                    queryStr = " select * from OrderGuQing where ('" + nowStr + "' between GQStartTime and GQEndTime) ";
                    DataTable gudt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr, null);        //获取估清信息

                    // Each category row is filled in place. Any query or parse failure inside the
                    // loop falls through to the outer catch and fails the whole call.
                    foreach (DataRow dr in dt.Rows)
                    {
                        dr["Dishes"] = "";
                        String typeid = dr["ID"].ToString();
                        // IsSaleOut starts as '0' for every dish. IsMature, MinMature, MaxMature
                        // and IsUseDishTagAndAddPrice are constant empty placeholders.
                        queryStr = " select UID as ID,QuickCode1 as Number,DishName as Name,UnitName as Unit,SalePrice as Price,'0' as IsSaleOut, ";
                        queryStr += " ChangeWeight as IsWeight,'' as IsMature,'' as MinMature,'' as MaxMature,DisplayOrder as Sort,IsPackage as Pattern, ";
                        queryStr += " ChangeZuofa as IsMustTag,'' as IsUseDishTagAndAddPrice ";
                        queryStr += " from BaseDish where IsEnable=1 and TypeID='" + typeid + "' ";
                        DataTable disdt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr, null);
                        // DishSizes is added and only ever set to an empty string. The other three
                        // columns are filled in the next loop.
                        disdt.Columns.Add(new DataColumn("DishTags", System.Type.GetType("System.String")));
                        disdt.Columns.Add(new DataColumn("DishKouWeis", System.Type.GetType("System.String")));
                        disdt.Columns.Add(new DataColumn("DishSizes", System.Type.GetType("System.String")));
                        disdt.Columns.Add(new DataColumn("SetMealDishes", System.Type.GetType("System.String")));

                        // Marks a dish as sold out only when a current sell-out row for its ID has
                        // DishNumber 0. A row with DishNumber 3 leaves IsSaleOut at '0', so
                        // remaining stock is not exposed here.
                        if (gudt.Rows.Count > 0)
                        {
                            foreach (DataRow gurow in gudt.Rows)
                            {
                                string gudishid = gurow["DishID"].ToString();
                                // decimal.Parse throws on an empty or non-numeric DishNumber,
                                // which makes the whole call return the generic failure.
                                decimal gunum = decimal.Parse(gurow["DishNumber"].ToString());
                                foreach (DataRow disrow in disdt.Rows)
                                {
                                    string disid = disrow["ID"].ToString();
                                    //如果当前估清菜品ID和分类下的菜品相同 
                                    if (gudishid.Equals(disid))
                                    {
                                        // Writes "-1" as the sold-out marker. When several
                                        // sell-out rows match one dish, any zero row sets it.
                                        if (gunum == 0)
                                            disrow["IsSaleOut"] = "-1";   //估清了--不能下单
                                        
                                    }
                                }
                            }
                        }

                        // Second pass over the same dish rows. The four string columns are cleared
                        // first so dishes without tags or set-meal data still serialize as empty
                        // strings.
                        foreach (DataRow disrow in disdt.Rows)
                        {
                            disrow["DishTags"] = ""; disrow["DishKouWeis"] = ""; disrow["DishSizes"] = ""; disrow["SetMealDishes"] = "";
                            String DishID = disrow["ID"].ToString();
                            //菜品的ID
                            String DishPattern = disrow["Pattern"].ToString();
                            //标识是否是套餐
                            queryStr = " select z.UID,z.ZuoFaName,z.AddPriceTypeID,z.AddMoneyPer from BaseDishZuoFa as dz join BaseZuoFa as z on dz.ZuoFaID = z.UID ";
                            // Cooking methods come from the link table joined to BaseZuoFa,
                            // including the add-price type and amount per method.
                            queryStr = queryStr + " where DishID='" + DishID + "' ";
                            DataTable zfdt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr, null); //当前菜品的做法信息
                            disrow["DishTags"] = SqlLiteHelper.DateTableToJson(zfdt, false);
                            // Every dish gets the same serialized flavour list loaded before the
                            // category loop.
                            disrow["DishKouWeis"] = SqlLiteHelper.DateTableToJson(kouweidt, false);

                            //当前菜品(如果是套餐)
                            if (DishPattern.Equals("True"))
                            {
                                //插入套餐菜品信息【当前菜品如果是套餐】 
                                queryStr = " select p.UID as SetMealDishID,p.DishID,p.DishName,p.UnitName as Unit,d.SalePrice as Price,p.DishNumber as Amount,'' as GroupName,'0' as IsGroupDefault, ";
                                // SelectNum takes p.Memo and falls back to '0' when Memo is null
                                // or empty.
                                queryStr += " '0' as IsMustSelect,'0' as GroupAmount,p.DisplayID as Sort, case IFNULL(p.Memo,'') when '' then '0' else p.Memo end as SelectNum from BasePackageDish as p join BaseDish as d on p.DishID = d.UID ";
                                // Only enabled component dishes are listed, in ascending DisplayID
                                // order.
                                queryStr = queryStr + "  where p.PackageID='" + DishID + "' and d.IsEnable='1' order by Sort asc ";
                                DataTable disppdt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr, null);
                                // Each component row gets a ReplaceDish column holding its
                                // replacement options as JSON text.
                                disppdt.Columns.Add(new DataColumn("ReplaceDish", System.Type.GetType("System.String")));
                                
                                foreach (DataRow pprow in disppdt.Rows)
                                {
                                    pprow["ReplaceDish"] = "";
                                    String ppdishid = pprow["DishID"].ToString();
                                    //套餐中的单个菜品的替换菜的信息
                                    queryStr = " select r.UID as SetMealDishID,ReplaceDishID as DishID,d.DishName,r.Memo as Price,r.UnitName,r.DishNumber as Amount,'-1' as Sort ";
                                    queryStr += " from BasePackageReplaceDish as r join BaseDish as d on r.ReplaceDishID=d.UID ";
                                    queryStr = queryStr + " where r.PackageID='" + DishID + "' and r.PackageDishID='" + ppdishid + "' ";
                                    DataTable disreplacedt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr, null);
                                    pprow["ReplaceDish"] = SqlLiteHelper.DateTableToJson(disreplacedt, false);
                                }
                                //某个套餐的信息
                                disrow["SetMealDishes"] = SqlLiteHelper.DateTableToJson(disppdt, false);
                            }
                        }
                        // The dish rows, now carrying their nested JSON columns, are serialized
                        // into the category row.
                        dr["Dishes"] = SqlLiteHelper.DateTableToJson(disdt, false);
                    }

                    ResultDate result = new ResultDate();
                    result.ResultType = "1";
                    result.Message = "";
                    result.TableList = SqlLiteHelper.DateTableToJson(dt, false);
                    return Common.ToJsonString(result);
                }
            }
            catch (Exception e)
            {
                ResultDate result = new ResultDate();
                result.ResultType = "0";
                result.Message = "请求数据错误";
                result.TableList = "";
                return Common.ToJsonString(result);
            }
        }
        #endregion

        #region 获取所有桌台状态 --- 附带当前账单ID
        /// <summary>
        /// 获取所有桌台的状态
        /// </summary>
        /// <returns></returns>
        public String GetTablesState(){
            // The left join keeps every table, enabled or not. Status is '1' and BillID is the
            // order ID when an OrderZhuoTai row points at the table, otherwise Status is '0' and
            // BillID is empty. A table linked by several OrderZhuoTai rows appears once per row.
            try
            {
                lock (DataManager.getLockedDataObject())
                {
                    String queryStr = " select z.UID as TableID, case IFNULL(oz.OrderID,'') when '' then '0' else '1' end as Status, IFNULL(oz.OrderID,'') as BillID,z.ZTName ";
                    queryStr += " from BaseZhuoTai as z left join OrderZhuoTai as oz on z.UID= oz.ZhuoTaiID ";
                    DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr, null);
                    ResultDate result = new ResultDate();
                    result.ResultType = "1";
                    result.Message = "";
                    result.TableList = SqlLiteHelper.DateTableToJson(dt, false);
                    return Common.ToJsonString(result);
                }
            }
            catch (Exception e)
            {
                ResultDate result = new ResultDate();
                result.ResultType = "0";
                result.Message = "请求数据错误";
                result.TableList = "";
                return Common.ToJsonString(result);
            }
        }
        #endregion

        #region 账单下单 -- 分文件路线
        /// <summary>
        /// 账单下单
        /// </summary>
        /// <returns></returns>
        public String Order(String jsonStr){
            
            // Rejects an empty body before taking the lock. Nothing is queried or written on this
            // path.
            if (String.IsNullOrEmpty(jsonStr)) {
                ResultDate result = new ResultDate();
                result.ResultType = "0";
                result.Message = "参数不能为空";
                result.TableList = "";
                return Common.ToJsonString(result);
            }
            // Holds the lock from the duplicate check through the batch write and printing, so two
            // requests cannot both pass the existence check for the same bill.
            lock (DataManager.getLockedDataObject())
            {
                // Takes the first four digits of the absolute hash of a fresh GUID. For example, a
                // hash of -123456789 gives "1234".
                String OrderCode = Math.Abs(Guid.NewGuid().GetHashCode()).ToString().Substring(0, 4);
                // The code is "MK", then a 16-digit timestamp down to hundredths of a second, then
                // the four digits, for 22 characters in all. It is only stored when a table is
                // opened.
                OrderCode = "MK" + String.Format("{0:yyyyMMddHHmmssff}", DateTime.Now) + OrderCode;
                // New 32-character hex IDs for the bill and its table link. The add-dishes branch
                // replaces both with the existing ones.
                String BillID = Guid.NewGuid().ToString("N");
                String OrderZhuoTaiID = Guid.NewGuid().ToString("N");
                String UserID = "";
                // Reset for each accepted dish, so after the loop it holds the last dish's total.
                // The UPDATE after the batch recomputes the stored order money from the dish rows.
                decimal TotalSum = 0;

                String StoreID = "";
                String TableAreaID = "";
                String TableName = "";
                //返回值
                String outDishIDs = "";
                String outSetDishIDs = "";
                String sqlStr = "";
                try
                {
                    // The request carries its dish list as a JSON string inside the JSON body, so
                    // it is deserialized a second time.
                    CaiPuOrder mo = Common.ToObject<CaiPuOrder>(jsonStr);
                    List<CaiPuBillDish> dishes = Common.ToObject<List<CaiPuBillDish>>(mo.Dishes);
                    UserID = Common.getCurrentUserID();
                    StoreID = Common.getStoreID();

                    String inserOrderInfoStr = "";
                    String inserzhuotaiStr = "";
                    String insertdishStr = "";
                    List<string> inserAllSql = new List<string>();
                    //查找当前BillID--账单ID
                    String queryStr = "select * from OrderInfo where UID='"+ SqlText(mo.BillID) +"' ";
                    DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr, null);

                    //验证 IsOpen是否是开台  1-开台    0-加菜
                    if (mo.IsOpen == "1")
                    {
                        // A repeated opening request for a bill that already exists returns
                        // ResultType "1" with the same BillID and writes nothing, so a client
                        // retry is reported as success.
                        if (dt.Rows.Count != 0) {
                            OrderResultDate result = new OrderResultDate();
                            result.ResultType = "1";
                            result.Message = "该订单已经提交过了，无需重复提交";
                            result.RestBillID = mo.BillID;
                            result.FailDish = "";
                            Log.WriteLog("MIkeInterface Order():\r\n该订单已经提交过了，无需重复提交");
                            return Common.ToJsonString(result);
                        }
                        // Rows[0] throws when the table ID is unknown. The outer catch then
                        // returns the generic ordering failure before anything has been written.
                        queryStr = "select TMLCID from BaseZhuoTai where UID='" + SqlText(mo.TableID) + "'";
                        //orderinfo表数据
                        TableAreaID = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr, null).Rows[0]["TMLCID"].ToString();
                        queryStr = "select ZTName from BaseZhuoTai where UID='" + SqlText(mo.TableID) + "'";
                        //OrderZhuoTai表数据
                        TableName = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr, null).Rows[0]["ZTName"].ToString();

                        //账单
                        inserzhuotaiStr = " INSERT INTO OrderZhuoTai (UID,StoreID,OrderID,ZhuoTaiID,ZhuoTaiName,ZTPeopleNum,ZhuoTaiDishOrder,Memo,AddUser,AddTime,UpdateUser,UpdateTime,BAK1,BAK2) ";
                        // The table-link row is the first statement in the batch. It is keyed by
                        // the new OrderZhuoTaiID and points at the new BillID, not at mo.BillID.
                        inserzhuotaiStr = inserzhuotaiStr + " VALUES('" + OrderZhuoTaiID + "','" + StoreID + "','" + BillID + "','" + SqlText(mo.TableID) + "','" + SqlText(TableName) + "', ";
                        // ZTPeopleNum comes from Person and ZhuoTaiDishOrder is fixed at '1'.
                        // AddUser holds the user name while UpdateUser holds the user ID.
                        inserzhuotaiStr = inserzhuotaiStr + " '" + SqlText(mo.Person) + "','1','" + SqlText(mo.Comment) + "','" + Common.getCurrentUserName() + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','','') ";
                        inserAllSql.Add(inserzhuotaiStr);
                        
                    }
                    else
                    {
                        // Adding dishes requires an existing OrderInfo row for the bill, otherwise
                        // nothing is written.
                        if (dt.Rows.Count == 0) {
                            OrderResultDate result = new OrderResultDate();
                            result.ResultType = "0";
                            result.Message = "还没有开台，无法加菜";
                            result.RestBillID = mo.BillID;
                            result.FailDish = "";
                            Log.WriteLog("MIkeInterface Order():\r\n还没有开台，无法加菜");
                            return Common.ToJsonString(result);
                        }
                        //是加菜订单
                        BillID = mo.BillID;
                        OrderZhuoTaiID = "";
                        queryStr = " select UID from OrderZhuoTai where OrderID='" + SqlText(mo.BillID) + "' ";
                        OrderZhuoTaiID = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr, null).Rows[0]["UID"].ToString();
                    }

                    // Numbers the accepted dishes 1, 2, 3 and so on in this request. The value is
                    // written as both BatchID and DishDisplayOrder, and it starts again at 1 on
                    // every call.
                    int OrderZhuoTaiDishOrder = 0;
                    //获取系统底层-错误菜品集合
                    
                    string timeNowStr = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    // Same sell-out query as GetDishes, run once per order.
                    queryStr = " select * from OrderGuQing where ('" + timeNowStr + "' between GQStartTime and GQEndTime) ";
                    DataTable gudt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr, null);        //获取估清信息
                    // Collects dishes rejected by the sell-out check. They are returned in
                    // FailDish without stopping the rest of the order.
                    List<CaiPuFailOrderDish> failorderdish = new List<CaiPuFailOrderDish>();

                    foreach (CaiPuBillDish mike_dish in dishes)
                    {
                        TotalSum = 0;
                        #region 判断估清数量足不足
                        //验证下单菜品是否是估清状态  和 选择数量与估清数量

                        bool isbreak = false;
                        // Every current sell-out row is checked. A dish matched by several rows
                        // can add several failure entries.
                        foreach (DataRow gurow in gudt.Rows)
                        {
                            string gudishid = gurow["DishID"].ToString();
                            string goodsDishId=mike_dish.BillDishID;
                            decimal gunum = Convert.ToDecimal(gurow["DishNumber"].ToString());
                            if (mike_dish.DishID.Equals(gudishid))
                            {
                                // DishNumber 0 means sold out, so the dish is rejected whatever
                                // amount was ordered.
                                if (gunum == 0)
                                {
                                    isbreak = true;
                                    //存储了估清信息
                                    CaiPuFailOrderDish failmigoodsdish = new CaiPuFailOrderDish();
                                    failmigoodsdish.DishID = gudishid;
                                    failmigoodsdish.BillDishID = goodsDishId;
                                    failmigoodsdish.ErrorMessage = "菜品已估清";
                                    failorderdish.Add(failmigoodsdish);
                                }
                                else if (gunum < Convert.ToDecimal(mike_dish.Amount))
                                {
                                    isbreak = true;
                                    CaiPuFailOrderDish failmigoodsdish = new CaiPuFailOrderDish();
                                    failmigoodsdish.DishID = gudishid;
                                    failmigoodsdish.BillDishID = goodsDishId;
                                    failmigoodsdish.ErrorMessage = "下单数量大于估清数量，目前还剩" + gunum.ToString() + mike_dish.Unit;
                                    failorderdish.Add(failmigoodsdish);
                                }
                            }
                        }
                        // A rejected dish gets no ID, no display number and no insert, and the
                        // loop moves on to the next dish.
                        if (isbreak)
                            continue;

                        #endregion

                        // Each accepted dish row gets a fresh ID. The same ID links its set-meal
                        // detail rows and is later used to load the row for printing.
                        String orderZhuoTaiDishIDs = Guid.NewGuid().ToString("N");      //必须随机 
                        outDishIDs = outDishIDs + orderZhuoTaiDishIDs + ",";

                        OrderZhuoTaiDishOrder = OrderZhuoTaiDishOrder + 1;
                        String IsPackage = "0";
                        // A dish counts as a set meal when its SetMealDish JSON deserializes to a
                        // non-null list.
                        List<CaiPuOrderSetMealDish> setMealList = Common.ToObject<List<CaiPuOrderSetMealDish>>(mike_dish.SetMealDish);
                        //判断当前菜品是不是套餐--如果套餐不为空，则是一个套餐
                        if (!object.Equals(setMealList, null))
                            IsPackage = "1";
                        //当前菜品的做法
                        List<CaiPuDishZuoFa> zfList = Common.ToObject<List<CaiPuDishZuoFa>>(mike_dish.ZuoFaList);
                        //当前菜品的口味
                        List<CaiPuDishKouWei> kwList = Common.ToObject<List<CaiPuDishKouWei>>(mike_dish.KouWeiList);
                        //插入做法  口味
                        String zuofaIds = "";
                        String zuofaNames = "";
                        // Joins the chosen method IDs and names with commas and no trailing comma,
                        // so methods A and B give "A,B".
                        if (!object.Equals(zfList, null))
                        {
                            foreach (CaiPuDishZuoFa zf in zfList) {
                                if (zuofaIds.Equals(""))
                                {
                                    zuofaIds = zuofaIds + zf.ZuoFaID;
                                    zuofaNames = zuofaNames + zf.Name;
                                }
                                else
                                {
                                    zuofaIds = zuofaIds+ "," + zf.ZuoFaID;
                                    zuofaNames = zuofaNames + "," + zf.Name;
                                }
                            }    
                        }
                        String kouweiIds = "";
                        String kouweiNames = "";
                        // Flavours are joined the same way as methods, with no trailing comma.
                        if (!object.Equals(kwList, null))
                        {
                            foreach (CaiPuDishKouWei kw in kwList) {
                                if (kouweiIds.Equals(""))
                                {
                                    kouweiIds = kouweiIds + kw.KouWeiID;
                                    kouweiNames = kouweiNames + kw.Name;
                                }
                                else
                                {
                                    kouweiIds = kouweiIds + "," + kw.KouWeiID;
                                    kouweiNames = kouweiNames + "," + kw.Name;
                                }
                            } 
                        }
                        //菜品信息
                        String typeID = "";
                        String typeName = "";
                        String UnitID = "";
                        try
                        {
                            // An unknown DishID makes Rows[0] throw, and the whole order is
                            // abandoned with a dish-not-found message. No SQL has run yet, so
                            // nothing is written.
                            sqlStr = "select TypeID from BaseDish where UID='" + SqlText(mike_dish.DishID) + "'";
                            typeID = JavaScriptInterop.Instance.executeQueryReturnTable(sqlStr, null).Rows[0]["TypeID"].ToString();
                            // The type name is read through a subquery on the same dish, so it
                            // matches the type ID read just above.
                            sqlStr = "select TypeName from BaseDishType where UID=(select TypeID from BaseDish where UID='" + SqlText(mike_dish.DishID) + "')";
                            typeName = JavaScriptInterop.Instance.executeQueryReturnTable(sqlStr, null).Rows[0]["TypeName"].ToString();
                        }
                        catch (Exception e0)
                        {
                            OrderResultDate result = new OrderResultDate();
                            result.ResultType = "0";
                            result.Message = "菜品ID不存在";
                            result.RestBillID = BillID;
                            result.FailDish = "";
                            Log.WriteLog("MIkeInterface Order():\r\n菜品ID不存在");
                            return Common.ToJsonString(result);
                        }
                        try
                        {
                            // The unit is resolved by its display name. An unknown name abandons
                            // the whole order, again before any write.
                            sqlStr = "select UID from SysUnit where UnitName='" + SqlText(mike_dish.Unit) + "'";
                            UnitID = JavaScriptInterop.Instance.executeQueryReturnTable(sqlStr, null).Rows[0]["UID"].ToString();
                        }
                        catch (Exception e0)
                        {
                            OrderResultDate result = new OrderResultDate();
                            result.ResultType = "0";
                            result.Message = "菜品单位不存在";
                            result.RestBillID = BillID;
                            result.FailDish = "";
                            Log.WriteLog("MIkeInterface Order():\r\n菜品单位不存在"+mike_dish.Unit);
                            return Common.ToJsonString(result);
                        }
                        // The method surcharge is added once, not per unit. Price 12.5, amount 2
                        // and ZuoFaJiaJia 3 give 12.5 × 2 + 3 = 28. A non-numeric value throws
                        // into the outer catch.
                        TotalSum = Convert.ToDecimal(mike_dish.Price) * Convert.ToDecimal(mike_dish.Amount) + Convert.ToDecimal(mike_dish.ZuoFaJiaJia);
                        insertdishStr = " INSERT INTO OrderZhuoTaiDish (UID,StoreID,OrderID,OrderZhuoTaiID,DishID,DishName,DishTypeID,DishTypeName,UnitID,UnitName,DishNum,DishPrice,DishZuoFaMoney,DishTotalMoney,DishStatusDesc,DishStatusID,IsPackage,BatchID,DishDisplayOrder,ZuoFaIDs,ZuoFaNames,KouWeiIDS,KouWeiNames,DishVIPPrice,DishWebPrice,DishPaidMoney,DishNumOK,SongDanTime,SongDanUserName,AddUser,AddTime,UpdateUser,UpdateTime) ";
                        insertdishStr = insertdishStr + " VALUES ('" + orderZhuoTaiDishIDs + "','" + StoreID + "','" + BillID + "','" + OrderZhuoTaiID + "','" + SqlText(mike_dish.DishID) + "','" + SqlText(mike_dish.Name) + "','" + typeID + "', ";
                        // Price and ZuoFaJiaJia are written as unquoted numeric literals, while
                        // Amount goes in quoted.
                        insertdishStr = insertdishStr + " '" + SqlText(typeName) + "', '" + UnitID + "','" + SqlText(mike_dish.Unit)+"','" + SqlText(mike_dish.Amount) + "'," + mike_dish.Price + "," + mike_dish.ZuoFaJiaJia + ", ";
                        // DishStatusID is 1, the status the totals UPDATE sums. IsPackage is '1'
                        // for set meals. The display number fills both BatchID and
                        // DishDisplayOrder.
                        insertdishStr = insertdishStr + " " + TotalSum.ToString() + ", '' ,1,'" + IsPackage + "','" + OrderZhuoTaiDishOrder.ToString() + "','" + OrderZhuoTaiDishOrder.ToString() + "', ";
                        // VIP and web prices both copy the ordered Price. DishPaidMoney is the
                        // computed total and DishNumOK is 1.
                        insertdishStr = insertdishStr + " '" + SqlText(zuofaIds) + "','" + SqlText(zuofaNames) + "','" + SqlText(kouweiIds) + "','" + SqlText(kouweiNames) + "'," + mike_dish.Price + "," + mike_dish.Price + "," + TotalSum.ToString() + ",1,'" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserName() + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "') ";
                        inserAllSql.Add(insertdishStr);

                        //如果是套餐
                        int SetMealDishOrder = 0;
                        // Each set-meal component gets its own detail row. It is linked to the
                        // parent dish row through OrderZhuoTaiDishID, with PackageID set to the
                        // parent's DishID.
                        if (!object.Equals(setMealList, null)) {
                            foreach (CaiPuOrderSetMealDish setMealDish in setMealList) {
                                SetMealDishOrder++;
                                //套餐的做法和口味，是同一个菜品相同
                                List<CaiPuDishZuoFa> _zfList = Common.ToObject<List<CaiPuDishZuoFa>>(mike_dish.ZuoFaList);
                                List<CaiPuDishKouWei> _kwList = Common.ToObject<List<CaiPuDishKouWei>>(mike_dish.KouWeiList);
                                String _zuofaIds = "";
                                String _zuofaNames = "";
                                if (!object.Equals(_zfList, null))
                                {
                                    foreach (CaiPuDishZuoFa _zf in _zfList)
                                    {
                                        // Unlike the parent row, these lists keep a trailing
                                        // comma, so methods A and B give "A,B,".
                                        _zuofaIds =_zuofaIds + _zf.ZuoFaID + ",";
                                        _zuofaNames =_zuofaNames + _zf.Name + ",";
                                    }
                                }
                                String _kouweiIds = "";
                                String _kouweiNames = "";
                                if (!object.Equals(_kwList, null))
                                {
                                    foreach (CaiPuDishKouWei _kw in _kwList)
                                    {
                                        _kouweiIds =_kouweiIds + _kw.KouWeiID + ",";
                                        _kouweiNames =_kouweiNames + _kw.Name + ",";
                                    }
                                }
                                //套餐的菜品的信息
                                typeID = "";typeName = "";UnitID = "";
                                // These lookups have no local catch. An unknown component dish or
                                // unit falls into the outer catch and fails the whole order before
                                // the batch runs.
                                sqlStr = "select TypeID from BaseDish where UID='" + SqlText(setMealDish.DishID) + "'";
                                typeID = JavaScriptInterop.Instance.executeQueryReturnTable(sqlStr, null).Rows[0]["TypeID"].ToString();
                                sqlStr = "select TypeName from BaseDishType where UID=(select TypeID from BaseDish where UID='" + SqlText(setMealDish.DishID) + "')";
                                typeName = JavaScriptInterop.Instance.executeQueryReturnTable(sqlStr, null).Rows[0]["TypeName"].ToString();
                                sqlStr = "select UID from SysUnit where UnitName='" + SqlText(setMealDish.Unit) + "'";
                                UnitID = JavaScriptInterop.Instance.executeQueryReturnTable(sqlStr, null).Rows[0]["UID"].ToString();

                                //随机
                                String insertSetMealID = Guid.NewGuid().ToString("N");
                                outSetDishIDs = outSetDishIDs + insertSetMealID + ",";

                                insertdishStr = " INSERT INTO OrderPackageDishDetail (UID,StoreID,OrderID,OrderZhuoTaiDishID,PackageID,OrderZhuoTaiID,DishID,DishName,DishTypeID,DishTypeName,UnitID,UnitName,DishNum,DishPrice,DishTotalMoney,DishStatusDesc,DishStatusID,DishDisplayOrder,ZuoFaIDs,ZuoFaNames,KouWeiIDS,KouWeiNames,SongDanTime,SongDanUserName,AddUser,AddTime,UpdateUser,UpdateTime) ";
                                insertdishStr = insertdishStr + " VALUES ('" + insertSetMealID + "','" + StoreID + "','" + BillID + "','" + orderZhuoTaiDishIDs + "','" + SqlText(mike_dish.DishID) + "','" + OrderZhuoTaiID + "','" + SqlText(setMealDish.DishID) + "','" + SqlText(setMealDish.Name) + "','" + typeID + "', ";
                                insertdishStr = insertdishStr + " '" + SqlText(typeName) + "', '" + UnitID + "','" + SqlText(setMealDish.Unit) + "','" + SqlText(setMealDish.Amount) + "','" + SqlText(setMealDish.Price) + "', ";
                                // The component total is price times amount, written as a quoted
                                // value. Price 6 and amount 2 give '12'.
                                insertdishStr = insertdishStr + " '" + (Convert.ToDecimal(setMealDish.Price) * Convert.ToDecimal(setMealDish.Amount)).ToString() + "', '' ,1,'" + SetMealDishOrder.ToString() + "', ";
                                insertdishStr = insertdishStr + " '" + SqlText(_zuofaIds) + "','" + SqlText(_zuofaNames) + "','" + SqlText(_kouweiIds) + "','" + SqlText(_kouweiNames) + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserName() + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + UserID + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "') ";
                                inserAllSql.Add(insertdishStr);

                            }
                        }
                    }

                    // The bill header is inserted only when opening. It is the last statement in
                    // the batch, after the table link and all dish rows.
                    if (mo.IsOpen == "1")
                    {
                        inserOrderInfoStr = " INSERT INTO OrderInfo (UID,StoreID,OrderCode,TMLCID,TotalPeopleNum,OrderStatus,Memo,JieSuanUserID,JieSuanUserName,AddUser,AddTime,UpdateUser,UpdateTime,OrderYuanShiMoney,OrderShiJiMoney) ";
                        inserOrderInfoStr = inserOrderInfoStr + " VALUES ('" + BillID + "','" + StoreID + "','" + OrderCode + "','" + TableAreaID + "', ";
                        // TotalPeopleNum is fixed at '1' and OrderStatus at '0'. The two money
                        // columns get the last dish's TotalSum, and the UPDATE after the batch
                        // overwrites them.
                        inserOrderInfoStr = inserOrderInfoStr + " '1','0','" + SqlText(mo.Comment) + "','','','FromMiKe','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','FromMiKe','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "'," + TotalSum.ToString()+ "," + TotalSum.ToString() + ") ";
                        inserAllSql.Add(inserOrderInfoStr);
                    }
                    
                    //执行数据库
                    if (inserAllSql.Count > 0)
                    {
                        // A false return is treated as a failed write, and neither the totals
                        // UPDATE nor printing runs.
                        bool resultbool = DataManager.Instance.executeBatch(inserAllSql);
                        if (resultbool)
                        {
                            //更新订单价格信息
                            inserAllSql = new List<string>();
                            // Recomputes the bill's original and discount money from all of its
                            // dish rows with DishStatusID 1, including dishes from earlier
                            // batches.
                            String updateOrderInfoSql = "UPDATE OrderInfo SET OrderYuanShiMoney=(SELECT SUM(DishTotalMoney) FROM OrderZhuoTaiDish WHERE OrderZhuoTaiDish.OrderID=OrderInfo.UID AND DishStatusID = 1),"
	                            + "  OrderZheKouMoney=(SELECT SUM(DishZheKouMoney) FROM OrderZhuoTaiDish WHERE OrderZhuoTaiDish.OrderID=OrderInfo.UID AND DishStatusID = 1) "
	                            + " WHERE UID='" + BillID + "' ";
                            inserAllSql.Add(updateOrderInfoSql);
                            // The real amount is derived from the money just updated, so this
                            // statement must run after the first one. With 100 original, 10
                            // discount and the other deductions at 0, the real amount is 90.
                            updateOrderInfoSql = " UPDATE OrderInfo SET OrderShiJiMoney=OrderYuanShiMoney-OrderZheKouMoney-OrderYouMianMoney-OrderMoLingMoney-OrderMemberMoney WHERE UID='" + BillID + "' ";
                            inserAllSql.Add(updateOrderInfoSql);
                            DataManager.Instance.executeBatch(inserAllSql);

                            //验证是否送单打印
                            List<Dictionary<string,object>> orderZhuoTaiDishDicList= QianTai.getOrderZhuoTaiDishList(outDishIDs.Split(','));
                            List<Dictionary<string,object>>orderPackageDishDicList = QianTai.getOrderPackageDishList(outSetDishIDs.Split(','));
                            // Sending the dishes to the kitchen and printing happen only after the
                            // rows are committed, and still inside the lock.
                            QianTai.SongDanAndPrint(BillID, OrderZhuoTaiID, orderZhuoTaiDishDicList, orderPackageDishDicList, UserID, Common.getCurrentUserName());

                            OrderResultDate result = new OrderResultDate();
                            result.ResultType = "1";
                            result.Message = "";
                            result.RestBillID = BillID;
                            result.OrderCode = OrderCode;
                            // Success can still carry dishes rejected by the sell-out check, so
                            // the client must read FailDish as well as ResultType.
                            result.FailDish = Common.ToJsonString(failorderdish);
                            return Common.ToJsonString(result);
                        }
                        else {
                            OrderResultDate result = new OrderResultDate();
                            result.ResultType = "0";
                            result.Message = "下单失败,稍后重试";
                            result.RestBillID = BillID;
                            result.OrderCode = "";
                            result.FailDish = "";
                            Log.WriteLog("MIkeInterface Order():\r\n下单失败,sql异常稍后重试");
                            return Common.ToJsonString(result);
                        }
                    }
                    else {
                        // Adding dishes where every dish was rejected writes nothing, yet still
                        // answers ResultType "1" with the failures. The OrderCode returned here
                        // was made for this call and never stored.
                        if (failorderdish.Count != 0)
                        {
                            OrderResultDate result = new OrderResultDate();
                            result.ResultType = "1";
                            result.Message = "";
                            result.RestBillID = BillID;
                            result.OrderCode = OrderCode;
                            result.FailDish = Common.ToJsonString(failorderdish);
                            return Common.ToJsonString(result);
                        }
                        else {
                            // No dishes were given and none failed, so the request had nothing to
                            // add.
                            OrderResultDate result = new OrderResultDate();
                            result.ResultType = "0";
                            result.Message = "下单失败,缺少菜品";
                            result.RestBillID = BillID;
                            result.OrderCode = "";
                            result.FailDish = "";
                            Log.WriteLog("MIkeInterface Order():\r\n下单失败,缺少菜品");
                            return Common.ToJsonString(result);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception in the order build ends up here. RestBillID is the new GUID
                    // when opening, or the client's bill when adding dishes.
                    OrderResultDate result = new OrderResultDate();
                    result.ResultType = "0";
                    result.Message = "下单时，出现错误";
                    result.RestBillID = BillID;
                    result.OrderCode = "";
                    result.FailDish = "";
                    Log.WriteLog("MIkeInterface Order():\r\n" + e.ToString());
                    return Common.ToJsonString(result);
                }
            }
        }
        #endregion

        #region 获取账单信息
        /// <summary>
        /// 获取账单信息
        /// </summary>
        /// <returns></returns>
        public String GetBill(string BillID){
            // Looks in the current order tables first and falls back to the history tables with
            // the same column layout. The bill header rows get the dish list as nested JSON text.
            try
            {
                lock (DataManager.getLockedDataObject())
                {
                    // The empty check runs inside the lock and the try, unlike in Order.
                    if (String.IsNullOrEmpty(BillID)) {
                        ResultDate result = new ResultDate();
                        result.ResultType = "0";
                        result.Message = "参数不能为空";
                        result.TableList = "";
                        return Common.ToJsonString(result);
                    }
                    // Discount is derived as original minus real money. 100 and 85 give 15.
                    String queryStr = " select z.ZhuoTaiID as TableID, o.OrderYuanShiMoney as TotalMoney,o.OrderYuanShiMoney-o.OrderShiJiMoney as DiscountMoney, ";
                    queryStr += " o.OrderShiJiMoney as RealMoney,o.OrderStatus as BillState,o.Memo as Comment ";
                    queryStr += " from OrderInfo as o join OrderZhuoTai as z on o.UID=z.OrderID ";
                    queryStr = queryStr + " where o.UID='" + SqlText(BillID) + "' ";
                    DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr, null);
                    dt.Columns.Add(new DataColumn("BillDishes", System.Type.GetType("System.String")));

                    // No current row means the bill may already have been moved to the history
                    // tables.
                    if (dt.Rows.Count == 0)
                    {
                        //查找历史账单信息 
                        string queryStr2 = " select z.ZhuoTaiID as TableID, o.OrderYuanShiMoney as TotalMoney,o.OrderYuanShiMoney-o.OrderShiJiMoney as DiscountMoney, ";
                        queryStr2 += " o.OrderShiJiMoney as RealMoney,o.OrderStatus as BillState,o.Memo as Comment ";
                        queryStr2 += " from HisOrderInfo as o join HisOrderZhuoTai as z on o.UID=z.OrderID ";
                        queryStr2 = queryStr2 + " where o.UID='" + SqlText(BillID) + "' ";
                        DataTable hisdt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr2, null);
                        hisdt.Columns.Add(new DataColumn("BillDishes", System.Type.GetType("System.String")));

                        // A bill found in neither place is a failure that tells the user to look
                        // in the reports.
                        if (hisdt.Rows.Count == 0)
                        {
                            ResultDate result = new ResultDate();
                            result.ResultType = "0";
                            result.Message = "找不到该订单,请尝试在报表中查找该订单";
                            result.TableList = "";
                            return Common.ToJsonString(result);
                        }

                        //菜品信息
                        queryStr2 = " select UID as BillDishID,DishID as DishID, DishName ,UnitName as Unit,DishPrice as Price,DishNum as Amount,DishZengSongNum,DishTuiCaiNum,DishTotalMoney,'' as Comment, ";
                        queryStr2 += " IsPackage as IsSetMeal,ZuoFaIDs,ZuoFaNames,KouWeiIDs,KouWeiNames,DishZuoFaMoney as DishZuoFaMoney ";
                        queryStr2 = queryStr2 + " from HisOrderZhuoTaiDish where OrderID='" + SqlText(BillID) + "' ";
                        DataTable histdishdt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr2, null);
                        histdishdt.Columns.Add(new DataColumn("SetMealDishes", System.Type.GetType("System.String")));

                        foreach (DataRow disrow in histdishdt.Rows)
                        {
                            disrow["SetMealDishes"] = "";
                            //判断是否是套餐
                            if (!bool.Parse(disrow["IsSetMeal"].ToString()))
                                continue;

                            //套餐详情
                            queryStr2 = " select UID as BillDishID,UID as DishID, DishName ,UnitName as Unit,DishPrice as Price,DishNum as Amount,DishZengSongNum,DishTuiCaiNum,'' as Comment, ";
                            queryStr2 += " ZuoFaIDs,ZuoFaNames,KouWeiIDs,KouWeiNames as DishZuoFaMoney ";
                            // Components are matched on both the bill and the parent dish row's
                            // ID.
                            queryStr2 = queryStr2 + " from HisOrderPackageDishDetail where OrderID='" + SqlText(BillID) + "' and OrderZhuoTaiDishID ='" + disrow["BillDishID"] +"' ";
                            DataTable hissetdt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr2, null);
                            disrow["SetMealDishes"] = SqlLiteHelper.DateTableToJson(hissetdt, false);
                        }
                        // Only the first header row gets the dish list. With several table links
                        // for one bill, the later rows keep a null BillDishes.
                        hisdt.Rows[0]["BillDishes"] = SqlLiteHelper.DateTableToJson(histdishdt, false);
                        ResultDate hisresult = new ResultDate();
                        hisresult.ResultType = "1";
                        hisresult.Message = "";
                        hisresult.TableList = SqlLiteHelper.DateTableToJson(hisdt, false);
                        return Common.ToJsonString(hisresult);
                    }

                    //菜品信息
                    queryStr = " select UID as BillDishID,DishID as DishID, DishName ,UnitName as Unit,DishPrice as Price,DishNum as Amount,DishZengSongNum,DishTuiCaiNum,DishTotalMoney,'' as Comment, ";
                    queryStr += " IsPackage as IsSetMeal,ZuoFaIDs,ZuoFaNames,KouWeiIDs,KouWeiNames,DishZuoFaMoney as DishZuoFaMoney ";
                    queryStr = queryStr + " from OrderZhuoTaiDish where OrderID='" + SqlText(BillID) + "' ";
                    DataTable dishdt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr, null);
                    dishdt.Columns.Add(new DataColumn("SetMealDishes", System.Type.GetType("System.String")));

                    // Same per-dish set-meal expansion as the history branch, but on the current
                    // tables.
                    foreach (DataRow disrow in dishdt.Rows)
                    {
                        disrow["SetMealDishes"] = "";
                        //判断是否是套餐
                        if(!bool.Parse(disrow["IsSetMeal"].ToString()))
                            continue;
                        //套餐详情
                        queryStr = " select UID as BillDishID,UID as DishID, DishName ,UnitName as Unit,DishPrice as Price,DishNum as Amount,DishZengSongNum,DishTuiCaiNum,'' as Comment, ";
                        queryStr += " ZuoFaIDs,ZuoFaNames,KouWeiIDs,KouWeiNames as DishZuoFaMoney ";
                        queryStr = queryStr + " from OrderPackageDishDetail where OrderID='" + SqlText(BillID) + "' and OrderZhuoTaiDishID ='" + disrow["BillDishID"] + "' ";
                        DataTable setdt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr, null);
                        disrow["SetMealDishes"] = SqlLiteHelper.DateTableToJson(setdt, false);
                    }
                    // Rows[0] is safe to index here because the empty case returned through the
                    // history branch above.
                    dt.Rows[0]["BillDishes"] = SqlLiteHelper.DateTableToJson(dishdt, false);
                    ResultDate billResult = new ResultDate();
                    billResult.ResultType = "1";
                    billResult.Message = "";
                    billResult.TableList = SqlLiteHelper.DateTableToJson(dt, false);
                    return Common.ToJsonString(billResult);
                }
            }
            catch (Exception e)
            {
                ResultDate result = new ResultDate();
                result.ResultType = "0";
                result.Message = "请求数据错误";
                result.TableList = "";
                Log.WriteLog("MIkeInterface GetBill():\r\n下单失败,稍后重试" + e.ToString());
                return Common.ToJsonString(result);
            }
        }
        #endregion

        #region 账单支付 
        /// <summary>
        /// 账单支付
        /// </summary>
        /// <returns></returns>
        public String PayBill(string jsonStr){
            // Records a payment as settlement rows. The paid amount plus the discount must equal
            // the bill's real money exactly. After writing, the order may be finished and its
            // receipt printed.
            try
            {
                lock (DataManager.getLockedDataObject())
                {
                    MikePayBill paybill = Common.ToObject<MikePayBill>(jsonStr);

                    // Two IDs are made up front: one for the payment row and one for the optional
                    // discount row.
                    String jieSuanID = Guid.NewGuid().ToString("N");
                    String jieSuanYouHuiID = Guid.NewGuid().ToString("N");

                    String queryStr2 = "select * from OrderInfo where UID='"+SqlText(paybill.BillID)+"'";
                    DataTable orderdt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr2, null);
                    queryStr2 = "select * from OrderJieSuan where OrderID='" + SqlText(paybill.BillID) + "'";
                    DataTable jiesuandt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr2, null);

                    // Any existing settlement row for the bill makes the call report success with
                    // IsSettle "1" without writing, so a resent payment is not recorded twice.
                    if (jiesuandt.Rows.Count != 0)
                    {
                        PayBillResultDate result = new PayBillResultDate();
                        result.ResultType = "1";
                        result.Message = "无需重复支付账单";
                        result.IsSettle = "1";
                        return Common.ToJsonString(result);
                    }

                    List<string> inserAllSql = new List<string>();
                    

                    
                    // An unknown bill makes Rows[0] throw into the outer catch. A null
                    // DiscountMoney converts to 0, so real money 85 with PayMoney 85 passes, while
                    // 80 plus a discount of 4 is rejected.
                    if (Convert.ToDecimal(paybill.PayMoney) + Convert.ToDecimal(paybill.DiscountMoney) != Convert.ToDecimal(orderdt.Rows[0]["OrderShiJiMoney"].ToString()))
                    {
                        PayBillResultDate result = new PayBillResultDate();
                        result.ResultType = "0";
                        result.Message = "支付金额必须跟订单金额相同";
                        result.IsSettle = "0";
                        return Common.ToJsonString(result);
                    }

                    //付款方式
                    String paymentname = "";
                    try
                    {
                        // PaymentDetail must be the UID of a payment method whose name equals the
                        // fixed payment name. A missing row lands in the local catch and gives a
                        // "does not exist" message.
                        queryStr2 = "select CWKMName from BaseCaiWuKeMu where UID='" + SqlText(paybill.PaymentDetail) + "'";
                        paymentname = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr2, null).Rows[0]["CWKMName"].ToString();
                        if (!paymentname.Equals("米客支付"))
                        {
                            PayBillResultDate result = new PayBillResultDate();
                            result.ResultType = "0";
                            result.Message = "该付款方式不是米客支付";
                            result.IsSettle = "0";
                            return Common.ToJsonString(result);
                        }
                    }
                    catch (Exception)
                    {
                        PayBillResultDate result = new PayBillResultDate();
                        result.ResultType = "0";
                        result.Message = "付款方式【米客支付】不存在";
                        result.IsSettle = "0";
                        return Common.ToJsonString(result);
                    }
                    
                    queryStr2 = " INSERT INTO OrderJieSuan (UID,StoreID,OrderID,OrderCode,CWKMID,CWKMName,ShouDaoMoney,ZhaoLingMoney,ShiShouMoney,JieSuanType,JieSuanDesc,JieSuanOrder,IsValid,Memo3,AddUser,AddTime,UpdateUser,UpdateTime) ";
                    // The order code is copied from the bill header. CWKMName takes the name read
                    // above.
                    queryStr2 = queryStr2 + "  VALUES ('" + jieSuanID + "','" + Common.getStoreID() + "','" + SqlText(paybill.BillID) + "','" + orderdt.Rows[0]["OrderCode"] + "','" + SqlText(paybill.PaymentDetail) + "', '" + paymentname + "', ";
                    // The payment amount fills both received and actual money, with change 0.
                    // Memo3 stores PaymentSN.
                    queryStr2 = queryStr2 + " " + paybill.PayMoney + ",0," + paybill.PayMoney + ",'0','','1','1','"+SqlText(paybill.PaymentSN)+"', ";
                    queryStr2 = queryStr2 + " 'FromMiKe','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','FromMiKe','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' ";
                    queryStr2 += " ) ";
                    inserAllSql.Add(queryStr2);


                    // The discount row is skipped only for null, empty or the exact text "0", so
                    // "0.00" still writes a zero-amount discount row.
                    if (!String.IsNullOrEmpty(paybill.DiscountMoney)) {
                        if (!paybill.DiscountMoney.Equals("0")) {
                            String discountname = "";
                            try
                            {
                                // The discount needs its own method UID, checked against the fixed
                                // discount name the same way as the payment method.
                                String queryStr = "select CWKMName from BaseCaiWuKeMu where UID='" + SqlText(paybill.DiscountMoneyID) + "'";
                                discountname = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr, null).Rows[0]["CWKMName"].ToString();
                                if (!discountname.Equals("米客优惠"))
                                {
                                    PayBillResultDate result = new PayBillResultDate();
                                    result.ResultType = "0";
                                    result.Message = "该付款方式不是米客优惠";
                                    result.IsSettle = "0";
                                    return Common.ToJsonString(result);
                                }
                            }
                            catch (Exception)
                            {
                                PayBillResultDate result = new PayBillResultDate();
                                result.ResultType = "0";
                                result.Message = "付款方式【米客优惠】不存在";
                                result.IsSettle = "0";
                                return Common.ToJsonString(result);
                            }
                            queryStr2 = " INSERT INTO OrderJieSuan (UID,StoreID,OrderID,OrderCode,CWKMID,CWKMName,ShouDaoMoney,ZhaoLingMoney,ShiShouMoney,JieSuanType,JieSuanDesc,JieSuanOrder,IsValid,Memo3,AddUser,AddTime,UpdateUser,UpdateTime) ";
                            queryStr2 = queryStr2 + "  VALUES ('" + jieSuanYouHuiID + "','" + Common.getStoreID() + "','" + SqlText(paybill.BillID) + "','" + orderdt.Rows[0]["OrderCode"] + "','" + SqlText(paybill.DiscountMoneyID) + "', '" + discountname + "', ";
                            // The discount row mirrors the payment row and shares its PaymentSN.
                            queryStr2 = queryStr2 + " " + paybill.DiscountMoney + ",0," + paybill.DiscountMoney + ",'0','','1','1','" + SqlText(paybill.PaymentSN) + "', ";
                            queryStr2 = queryStr2 + " 'FromMiKe','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','FromMiKe','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' ";
                            queryStr2 += " ) ";
                            inserAllSql.Add(queryStr2);
                        }
                    }
                    // The payment row and the optional discount row go through one batch call.
                    // Only its boolean result decides success.
                    bool resultbool=DataManager.Instance.executeBatch(inserAllSql);
                    if (resultbool)
                    {
                        Dictionary<String, Object> orderdic = QianTai.getOrderInfo(paybill.BillID);
                        String jscode = "";
                        // checkJieSuan decides from the refreshed order whether settlement is
                        // complete.
                        bool isfinish = QianTai.checkJieSuan(orderdic, out jscode);
                        if (isfinish)
                        {
                            // The runmode setting is read on every call. Only the exact value "1"
                            // finishes the order and prints the closing receipt.
                            if (System.Configuration.ConfigurationManager.AppSettings["runmode"].ToString().Equals("1"))
                            {
                                bool finish = QianTai.FinishOrder(orderdic["UID"].ToString());
                                if (finish)
                                {
                                    PrintMethod printMedth = new PrintMethod();
                                    Dictionary<String, Object> localPrinter = printMedth.getLocalPrinter();
                                    // The closing receipt is printed only when a local printer is
                                    // configured.
                                    if (!object.Equals(null, localPrinter))
                                    {
                                        printMedth.generateJieZhangDan(orderdic["UID"].ToString(), false, true, false, false);
                                        printMedth.printIt();
                                    }
                                }
                            }
                        }
                        
                        // Reports success whenever the settlement rows were written, even if the
                        // order was not finished or printed.
                        PayBillResultDate result = new PayBillResultDate();
                        result.ResultType = "1";
                        result.Message = "";
                        result.IsSettle = "1";
                        return Common.ToJsonString(result);

                    }
                    else
                    {
                        PayBillResultDate result = new PayBillResultDate();
                        result.ResultType = "0";
                        result.Message = "支付失败,稍后重试";
                        result.IsSettle = "0";
                        Log.WriteLog("MIkeInterface PayBill():\r\n下单失败,稍后重试");
                        return Common.ToJsonString(result);
                    }
                }
            }
            catch (Exception e)
            {
                PayBillResultDate result = new PayBillResultDate();
                result.ResultType = "0";
                result.Message = "支付数据错误";
                result.IsSettle = "0";
                Log.WriteLog("MIkeInterface PayBill():\r\n支付数据错误" + e.ToString());
                return Common.ToJsonString(result);
            }
        }
        #endregion
        /// <summary>
        /// 获取付款方式
        /// </summary>
        /// <returns></returns>
        public String GetPayManner()
        {
            // Runs without the lock. Only enabled methods with an empty CWKMTypeID and one of the
            // two fixed names are returned, with the type name or an empty string.
            try
            {
                String queryStr = " select c.UID,CWKMName,IFNULL(t.Name,'') as Type from BaseCaiWuKeMu as c left join BaseCaiWuKeMuType as t on c.CWKMTypeID=t.UID where IsEnable=1 and c.CWKMTypeID='' and (c.CWKMName='米客支付' or c.CWKMName='米客优惠') ";
                DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(queryStr, null);
                // Fewer than two rows means at least one of the two methods is missing. Two rows
                // with the same name would still pass this count check.
                if (dt.Rows.Count < 2)
                {
                    ResultDate result = new ResultDate();
                    result.ResultType = "0";
                    result.Message = "缺少付款方式，请前往【系统设置】【付款方式】维护2个【米客支付】和【米客优惠】";
                    result.TableList = "";
                    return Common.ToJsonString(result);
                }
                else
                {
                    ResultDate result = new ResultDate();
                    result.ResultType = "1";
                    result.Message = "";
                    result.TableList = SqlLiteHelper.DateTableToJson(dt, false);
                    return Common.ToJsonString(result);
                }
            }
            catch (Exception e)
            {
                ResultDate result = new ResultDate();
                result.ResultType = "0";
                result.Message = "请求数据错误";
                result.TableList = "";
                return Common.ToJsonString(result);
            }
        }
    }
}
