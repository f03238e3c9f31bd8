/*
 * Serves the pad and POS clients: each public method builds SQL text, runs it through the
 * DataManager or JavaScriptInterop singletons (or a direct SqlConnection for table creation), and
 * returns a plain string. Read methods load base data such as dishes, packages, cooking methods,
 * tastes, units, rights, discount templates, floors and tables, then serialize it to JSON. Some of
 * them patch rows first, for example with special prices or computed table-status columns. Write
 * methods collect SQL in a list and run it as one batch. Their outcome is reported as
 * "true"/"false", "success"/"fail", a HandleResult JSON, or an empty string on failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using System.Web.Script.Serialization;
using System.Data.SqlClient;

namespace AlsaTec.Interface
{
    public partial class MobileInterface
    {
        #region 水吧平板
        //更新划单状态
        public string UpdateHuaDan(string OrderZhuoTaiDishUID, string OrderID, string DishNum, string isPackageDish, string OrderPackageDishDetailUID)
        {
            // Parses the quantity with the invariant culture before any database work, so text
            // that is not numeric returns "false" at once.
            decimal dishNumValue;
            if (!decimal.TryParse(DishNum, NumberStyles.Number, CultureInfo.InvariantCulture, out dishNumValue))
                return "false";
            // Rewrites the quantity in invariant form so only a plain number is concatenated into
            // the SQL, e.g. "1,000" parses to 1000 and is written as "1000".
            DishNum = dishNumValue.ToString(CultureInfo.InvariantCulture);

            List<string> CMD = new List<string>();

            string strSql = "";
            // Only "0" selects the ordinary dish table; any other value, not just "1", updates the
            // package detail table.
            if ("0".Equals(isPackageDish))
            {
                // The update matches only when gift plus ordered quantity equals DishNum and the
                // row is still unmarked, so a partial count or a second marking changes no row.
                strSql = "update OrderZhuoTaiDish set IsHuaCai=1,HuaCaiNum=" + DishNum + " where UID='" + EscapeSqlValue(OrderZhuoTaiDishUID) + "' and OrderID='" + EscapeSqlValue(OrderID) + "' and DishZengSongNum+DishNum=" + DishNum + " and IsHuaCai=0";
            }
            else
            {
                strSql = "update OrderPackageDishDetail set IfHuaCai=1,HuaCaiNum=" + DishNum + " where UID='" + EscapeSqlValue(OrderPackageDishDetailUID) + "' and OrderID='" + EscapeSqlValue(OrderID) + "' and DishZengSongNum+DishNum=" + DishNum + " and IfHuaCai=0";
            }
            CMD.Add(strSql);

            // The roll-up below runs only when the first batch reports success.
            if (DataManager.Instance.executeBatch(CMD))
            {
                // Only "1" triggers the check on the parent package row; other non-"0" values
                // return "true" after the detail update.
                if ("1".Equals(isPackageDish))
                {
                    // Counts unmarked detail rows for the whole order, not only for this package.
                    strSql = "select * from OrderPackageDishDetail where OrderID='" + EscapeSqlValue(OrderID) + "' and IfHuaCai=0 ";
                    DataTable dtPackageDishDetail = DataManager.Instance.executeQueryReturnTable(strSql, null);

                    // While any detail row is still unmarked, the parent package row is left as it
                    // is.
                    if (dtPackageDishDetail.Rows.Count > 0)
                        return "true";
                    else
                    {
                        // The parent row gets the same quantity check, so DishNum must also equal
                        // the parent's gift plus ordered quantity.
                        strSql = "update OrderZhuoTaiDish set IsHuaCai=1,HuaCaiNum=" + DishNum + " where UID='" + EscapeSqlValue(OrderZhuoTaiDishUID) + "' and  OrderID='" + EscapeSqlValue(OrderID) + "' and DishZengSongNum+DishNum=" + DishNum + " and IsHuaCai=0";
                        // CMD still holds the first detail update, so this batch runs it again
                        // before the parent update; its IfHuaCai=0 condition no longer matches the
                        // row already marked.
                        CMD.Add(strSql);
                        if (DataManager.Instance.executeBatch(CMD))
                        {
                            return "true";
                        }
                        else
                            return "false";
                    }
                }
                else
                    return "true";
            }
            else
                return "false";
        }

        #region 部分划单
        //创建平板部分划单表TR
        public string CreatePartHuaDanDB()
        {
            // Reads the connection string from the "dbconn" app setting and opens its own
            // connection, unlike the other methods, which use the singletons.
            string connStr = ConfigurationManager.AppSettings["dbconn"];
            using (SqlConnection conn = new SqlConnection(connStr))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The IF NOT EXISTS check on sysobjects makes repeat calls do nothing, so an
                // existing OrderHuaDanPart table and its rows are kept.
                string senddata = " IF NOT EXISTS (select * from dbo.sysobjects where xtype='U' and Name = 'OrderHuaDanPart') "
                                + " BEGIN "
                                + " create table OrderHuaDanPart( "
                                + " UID          varchar(50) primary key , "
                                + " GroupID      int,  "
                                + " StoreID      int,  "
                                + " OrderID    varchar(50),  "
                                + " OrderCode    varchar(50),  "
                                + " ZTUID    varchar(50),  "
                                + " ZTName       varchar(50),  "
                                + " DishUID    varchar(50),  "
                                + " DishID    varchar(50),  "
                                + " DishName   nvarchar(200),  "
                                + " HuaDanNum    decimal(18,2),  "
                                + " UnitName nvarchar(16),  "
                                + " IsPackage     bit,  "
                                + " IsPackageDetail     bit,  "
                                + " HuaDanTime      datetime,  "
                                + " AddUser      varchar(50),  "
                                + " AddTime      datetime,  "
                                + " UpdateUser   varchar(50),  "
                                + " UpdateTime   datetime "
                                + " ); "
                                + " END ";
                cmd.CommandText = senddata;
                // Any exception, including a failed Open, returns "fail"; the using block disposes
                // the connection either way.
                try
                {
                    conn.Open();
                    cmd.ExecuteNonQuery();
                    conn.Close();
                }
                catch (Exception)
                {
                    return "fail";
                }
            }
            return "success";
        }
        #endregion

        #region 检查用户权限
        //检查用户权限
        public string GetRightByUserID(string UserID, string RightID)
        {
            // Only enabled users are looked up; a missing or disabled user returns "false" below.
            string strSql = "select * from SysGroupUser where UID='" + EscapeSqlValue(UserID) + "' and IsEnable='1' ";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);
            if (dt.Rows.Count == 0)
            {
                return "false";
            }
            // A manager has every right; bool.Parse throws if the column text is not "True" or
            // "False", e.g. an empty value from DBNull.
            if (bool.Parse(dt.Rows[0]["IsManager"].ToString()))
            {
                return "true";
            }
            // First checks for a right granted directly to the user.
            strSql = "select * from BaseUserRight where RightID='" + EscapeSqlValue(RightID) + "' and UserID='" + EscapeSqlValue(UserID) + "'";
            DataTable dt1 = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);
            if (dt1.Rows.Count > 0)
            {
                return "true";
            }
            else
            {
                // Without a direct grant, each role of the user is checked in turn, and the first
                // role that holds the right returns "true".
                strSql = "select * from BaseUserJueSe where UserID='" + EscapeSqlValue(UserID) + "'";
                DataTable dt2 = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);
                foreach (DataRow row in dt2.Rows)
                {
                    // RightIds is matched by substring, so a RightID of "10" is found in any list
                    // whose text contains "10", such as one holding "100".
                    strSql = "select * from BaseJueSe where UID='" + row["JueSeUID"] + "' and RightIds like '%" + EscapeSqlValue(RightID) + "%'";
                    DataTable dt3 = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);
                    if (dt3.Rows.Count > 0)
                    {
                        return "true";
                    }
                }
                // Reached when no role holds the right, and also when the user has no roles at
                // all.
                return "false";
            }
        }
        #endregion

        #endregion

        #region 分析详情

        #region 获取结算方式
        public string getJieSuans()
        {
            // Keeps enabled accounts that either carry one of the listed names with an empty or
            // NULL type, or carry one of the listed type IDs.
            string strSql = " select UID,CWKMName,CWKMCode,CWKMTypeID from BaseCaiWuKeMu where IsEnable='1' and ((CWKMName in ('现金','会员卡','支付宝','微支付','银联商务') and (CWKMTypeID IS NULL ";
            strSql += " OR CWKMTypeID = '')) ";
            strSql += " OR CWKMTypeID in ('1001','1006','1007','1009','1018')) ";

            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);

            return SqlLiteHelper.DateTableToJson(dt, false);
        }
        #endregion




        #endregion

        #region 估清

        /// <summary>
        /// POS机下单时修改估清信息
        /// </summary>
        public string SetNowGuQingCaiPin(string jsonStr)
        {
            /*
            格式：
            [
                {
                    DishID : <菜品ID>,      
                    DishNumber : <估清数量>,
                }
            ]
            */
            try
            {
                // The sold-out list is keyed by DishID; when it is empty the JSON is never parsed
                // and "true" is returned.
                SortedList<string, DataRow> all_gq_dishes = QianTai.getGuQingList();
                if (all_gq_dishes.Count <= 0)
                {
                    return "true";
                }
                string time_now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

                // json 数据转换
                List<GuQingDish> gq_dishes = new List<GuQingDish>();
                // Expects the JSON array of DishID/DishNumber objects shown in the comment above;
                // bad JSON throws into the catch below.
                gq_dishes = Common.ToObject<List<GuQingDish>>(jsonStr);

                List<string> CMD = new List<string>();

                foreach (GuQingDish dish in gq_dishes)
                {
                    // Dishes that are not on the sold-out list are skipped, so they produce no
                    // update.
                    if (!all_gq_dishes.ContainsKey(dish.DishID))
                    {
                        continue;
                    }
                    //因为单位的原因，这里的估清数量会出现小数的情况，这儿先进行转换处理
                    float val = float.Parse(dish.DishNumber);
                    //更新估清菜品表
                    string sql = "Update OrderGuQing SET DishNumber = DishNumber - " + val.ToString() + " WHERE UID = '" + all_gq_dishes[dish.DishID]["UID"].ToString() + "'";
                    // Each ordered dish adds one subtraction, so a dish listed twice is deducted
                    // twice.
                    CMD.Add(sql);
                }

                // Added last so it runs after every deduction, e.g. stock 1 minus 1.5 gives -0.5
                // and is then set to 0; it clamps every negative row in the table, not only the
                // rows changed here.
                CMD.Add("Update OrderGuQing SET DishNumber = 0 WHERE DishNumber < 0");

                // Nothing runs before this point, so an error earlier in the method leaves
                // OrderGuQing unchanged.
                if (DataManager.Instance.executeBatch(CMD))
                    return "true";

                return "false";


            }
            catch (Exception e)
            {
                // Any failure, from parsing or from the database, is logged and reported as
                // "false".
                Log.WriteLog("SetNowGuQingCaiPin" + e.ToString());
                return "false";
            }
        }
        #endregion

        #region 获取系统设置
        public string GetNewSystemConfigByName(string configname)
        {
            // IsNewOrder echoes the requested config name, and Result holds its value, with "0"
            // when the setting is absent.
            return Common.serialToJson(new { IsNewOrder = configname, Result = Common.getSystemConfig(configname, "0") });
        }

        public string GetSystemConfigByName()
        {
            // Uses only the first store row; int.Parse throws if its UID is not an integer.
            DataTable dt = Common.getTable("SysStoreInfo", "");
            if (dt.Rows.Count <= 0)
                return "";
            else

                return Common.serialToJson(new { StoreId = int.Parse(dt.Rows[0]["UID"].ToString()), StoreName = dt.Rows[0]["StoreName"].ToString().Trim() });
        }
        #endregion

        #region 取系统当前时间
        //获取服务器当前时间
        public string GetServerTimeForPad()
        {
            // Server local time, down to milliseconds, in a fixed format that does not depend on
            // culture.
            return System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
        }
        #endregion

        #region 获取所有楼层
        public string ListTingMian()
        {
            // The text from GetLocalTMLCIDs is placed inside NOT IN (...), so it must be a valid
            // comma-separated list for the query to run.
            DataTable dt = Common.getTable("BaseTingMianLouCeng", "IsEnable=1 AND UID NOT IN ("+ QianTai.GetLocalTMLCIDs() +")");

            return SqlLiteHelper.DateTableToJson(dt, false);
        }
        #endregion

        #region 获取出菜方式
        /// <summary>
        /// Maps a dispatch code to its label after trimming it; codes not listed, such as "5", give
        /// an empty string, and a null code throws.
        /// </summary>
        private string GetChuCaiFangShi(string ccfsID)
        {
            string ccfsName = "";

            switch (ccfsID.Trim())
            {
                case "1":
                    ccfsName = "等叫";
                    break;
                case "2":
                    ccfsName = "加急";
                    break;
                case "3":
                    ccfsName = "等叫";
                    break;
                case "4":
                    ccfsName = "加急";
                    break;
                case "7":
                    ccfsName = "整桌凉起热等";
                    break;
            }

            return ccfsName;
        }

        /// <summary>
        /// Returns the fixed list of dispatch codes with their display names as a JSON array of
        /// objects.
        /// </summary>
        public string ListChuCaiFangShi()
        {
            ArrayList obj = new ArrayList();

            obj.Add(new { chuCaiFangShi = "1", chuCaiFangShiName = "等叫" });
            obj.Add(new { chuCaiFangShi = "2", chuCaiFangShiName = "加急" });
            obj.Add(new { chuCaiFangShi = "3", chuCaiFangShiName = "整桌等叫" });
            obj.Add(new { chuCaiFangShi = "4", chuCaiFangShiName = "整桌加急" });
            obj.Add(new { chuCaiFangShi = "7", chuCaiFangShiName = "整桌凉起热等" });

            return Common.serialToJson(obj);
        }

        #endregion

        #region 获取菜品退单原因
        public string ListTuiDanReason()
        {
            // The reason lists below differ only in the BaseDictionary DicType they filter on: 2
            // here, 3 for gifts, 4 for reverse settlement.
            DataTable dt = Common.getTable("BaseDictionary", "DicType='2'");

            return SqlLiteHelper.DateTableToJson(dt, false);
        }
        #endregion

        #region 获取赠送菜品原因
        public string ListZengSongReason()
        {
            DataTable dt = Common.getTable("BaseDictionary", "DicType='3'");

            return SqlLiteHelper.DateTableToJson(dt, false);
        }
        #endregion

        #region 获取反结算原因
        public string ListFanJieSuanReason()
        {
            DataTable dt = Common.getTable("BaseDictionary", "DicType='4'");

            return SqlLiteHelper.DateTableToJson(dt, false);
        }
        #endregion

        #region 获取菜品大类
        public string ListDishType()
        {
            // Excludes self-service types and the type UIDs in the local "DishTypes" parameter;
            // the "''" default keeps the NOT IN list non-empty when that parameter is absent.
            DataTable dt = Common.getTable("BaseDishType", "IsEnable=1 AND IFNULL(IsSelfHelp,0) <> 1 AND UID NOT IN (" + Common.getLocalParamsValue("DishTypes", "''") + ") ", "PrintOrder");

            return SqlLiteHelper.DateTableToJson(dt, false);
        }
        #endregion

        #region 获取菜品信息
        public string ListAllDish()
        {
            // Enabled non-package dishes in enabled types, with self-service dishes and excluded
            // types left out, ordered by type print order and then dish display order.
            string strSql = "SELECT BaseDish.*,BaseDishType.TypeName FROM BaseDish INNER JOIN  BaseDishType ON BaseDish.TypeID = BaseDishType.UID WHERE BaseDish.IsEnable = 1 AND BaseDishType.IsEnable = 1 AND IFNULL(BaseDish.IsSelfHelp,0) <> 1 AND BaseDish.IsPackage = 0 AND BaseDishType.UID NOT IN (" + Common.getLocalParamsValue("DishTypes", "''") + ") ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);

            foreach (DataRow row in dt.Rows)
            {
                decimal mOut;
                string resultMsg;
                // When a special price applies, it replaces the sale, member and web prices alike,
                // so the client sees one price.
                if (QianTai.getDishPriceForTeJia(row["UID"].ToString(), out mOut, out resultMsg))
                {
                    row["SalePrice"] = mOut;
                    row["MemberPrice"] = row["SalePrice"];
                    row["WebPrice"] = row["SalePrice"];
                }

                // A NULL spec-dish link is replaced with "" so the JSON carries an empty string
                // for that field.
                if (object.Equals(row["SpecsDishUID"], DBNull.Value) || object.Equals(row["SpecsDishUID"], null))
                    row["SpecsDishUID"] = "";
            }

            // Commits the in-memory price and spec edits so every row is Unchanged before
            // serialization.
            dt.AcceptChanges();

            return SqlLiteHelper.DateTableToJson(dt, false);
        }
        #endregion

        #region 获取所有套餐
        public string ListAllTaoCan()
        {
            // Unlike ListAllDish, this query applies no self-service or "DishTypes" exclusion to
            // packages.
            string strSql = "SELECT BaseDish.*,BaseDishType.TypeName FROM BaseDish INNER JOIN  BaseDishType ON BaseDish.TypeID = BaseDishType.UID WHERE BaseDish.IsEnable = 1 AND BaseDishType.IsEnable = 1 AND BaseDish.IsPackage = 1 ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);

            foreach (DataRow row in dt.Rows)
            {
                decimal mOut;
                string resultMsg;
                if (QianTai.getDishPriceForTeJia(row["UID"].ToString(), out mOut, out resultMsg))
                {
                    row["SalePrice"] = mOut;
                    row["MemberPrice"] = row["SalePrice"];
                    row["WebPrice"] = row["SalePrice"];
                }
            }
            dt.AcceptChanges();

            return SqlLiteHelper.DateTableToJson(dt, false);
        }
        #endregion

        #region 获取所有套餐明细菜品
        public string ListPackageDish()
        {
            // Each package detail row is joined with its dish's sale price and ChangeZuofa flag.
            string strSql = "SELECT BasePackageDish.*,BaseDish.SalePrice,BaseDish.ChangeZuofa FROM BasePackageDish INNER JOIN  BaseDish ON BasePackageDish.DishID = BaseDish.UID ORDER BY BasePackageDish.DisplayID";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);

            return SqlLiteHelper.DateTableToJson(dt, false);
        }
        #endregion

        #region 获取可换菜品列表

        public string ListPackageReplaceDish()
        {
            // The join on both PackageID and dish ID attaches the matching BasePackageDish UID to
            // each replacement as ShiPackageDishID.
            string strSql = "SELECT BasePackageReplaceDish.*,BasePackageDish.UID AS ShiPackageDishID FROM BasePackageReplaceDish INNER JOIN BasePackageDish ON BasePackageDish.PackageID = BasePackageReplaceDish.PackageID AND BasePackageDish.DishID = BasePackageReplaceDish.PackageDishID  ORDER BY BasePackageReplaceDish.AddTime";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);

            return SqlLiteHelper.DateTableToJson(dt, false);
        }
        #endregion

        #region 获取组合菜明细做法
        public string ListPackageDishZuoFa()
        {
            string strSql = "SELECT  UID, PackageID, DishID, DishName, ZuoFaID FROM BasePackageDish";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);

            return SqlLiteHelper.DateTableToJson(dt, false);
        }
        #endregion

        #region 获取做法类型列表
        public string ListZuoFa()
        {
            DataTable dt = Common.getTable("BaseZuoFa", "IsEnable=1", "Memo");

            return SqlLiteHelper.DateTableToJson(dt, false);
        }
        #endregion

        #region 获取点菜的做法(完整数据格式)
        public string ListDishZuoFaFull()
        {
            // Builds dictionaries with renamed keys instead of serializing the table directly.
            IList<Dictionary<string, object>> list = new List<Dictionary<string, object>>();

            string strSql = "SELECT BaseDishZuoFa.*, BaseZuoFa.ZuoFaName,BaseZuoFa.QuickCode FROM BaseDishZuoFa INNER JOIN  BaseZuoFa ON BaseDishZuoFa.ZuoFaID = BaseZuoFa.UID WHERE BaseZuoFa.IsEnable = 1 ORDER BY BaseZuoFa.Memo";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);

            foreach (DataRow row in dt.Rows)
            {
                Dictionary<string, object> obj = new Dictionary<string, object>();

                obj["DishZF_ID"] = (object)row["UID"].ToString();
                obj["ZF_ID"] = (object)row["ZuoFaID"].ToString();
                obj["Dish_ID"] = (object)row["DishID"].ToString();
                obj["ZF_Name"] = (object)row["ZuoFaName"].ToString();
                obj["ZF_Code"] = (object)row["QuickCode"].ToString();
                // int.Parse and decimal.Parse throw on a NULL or non-numeric price-type or amount,
                // which aborts the whole list.
                obj["AddPriceTypeID"] = (object)int.Parse(row["AddPriceTypeID"].ToString());
                obj["AddMoneyPer"] = (object)decimal.Parse(row["AddMoneyPer"].ToString());
                // Always 1, so every cooking method is returned marked as selected.
                obj["IfZuoFa"] = (object)1;//是否选择
                // The quick code appears twice, under ZF_Code and under QuickCode.
                obj["QuickCode"] = (object)row["QuickCode"].ToString();

                list.Add(obj);
            }

            return Common.serialToJson(list);
        }
        #endregion

        #region 获取口味列表
        public string ListKouWei()
        {
            DataTable dt = Common.getTable("BaseKouWei", "IsEnable=1", "Memo");

            return SqlLiteHelper.DateTableToJson(dt, false);
        }
        #endregion

        #region 获取单位列表
        public string ListAllUnit()
        {
            string strSql = "SELECT UID,UnitName FROM SysUnit";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);

            return SqlLiteHelper.DateTableToJson(dt, false);
        }
        #endregion

        #region 获取针对菜品的配菜
        public string ListDishPeiCai()
        {
            string strSql = "SELECT * FROM BaseDishPeiCai";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);

            return SqlLiteHelper.DateTableToJson(dt, false);
        }
        #endregion

        #region 获取用户权限列表
        public string ListUserRights()
        {
            // Loads only the rights whose RightType is 5, 20 or 30, sorted by Sort.
            DataTable dt = Common.getTable("SysRight", "RightType = 20 OR RightType = 5 OR RightType = 30", "Sort");

            return SqlLiteHelper.DateTableToJson(dt, false);
        }
        #endregion

        #region 获取折扣权限列表
        public string ListZheKouRights()
        {
            DataTable dt = Common.getTable("BaseZheKouRight", "", "AddTime");

            return SqlLiteHelper.DateTableToJson(dt, false);
        }
        #endregion

        #region 获取用户角色列表
        public string ListUserJueSe()
        {
            DataTable dt = Common.getTable("BaseUserJueSe", "", "AddTime");

            return SqlLiteHelper.DateTableToJson(dt, false);
        }
        #endregion

        #region 获取会员(订单）折扣模板
        public string ListZheKouTemplates()
        {
            string strSql = "SELECT  *  FROM  BaseZheKouTemplate WHERE IsEnable = 1";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);

            return SqlLiteHelper.DateTableToJson(dt, false);
        }
        #endregion

        public bool ApplyZheKou(string orderID, string zheKouTemplateID)
        {
            // No order found means false, before any discount is applied.
            Dictionary<string, object> order = QianTai.getOrderInfo(orderID);
            if (object.Equals(null, order))
                return false;

            return QianTai.ApplyZheKou(order, zheKouTemplateID, true);
        }

        #region 解除bd申请
        public string CancelZheKou(string orderID)
        {
            // ResultCode 0 means the discount was cancelled; 1 carries the failure message from
            // QianTai.CancelZheKou.
            HandleResult ret = new HandleResult();

            string msg;
            if (QianTai.CancelZheKou(orderID, out msg))
            {
                ret.ResultCode = 0;
            }
            else
            {
                ret.ResultCode = 1;
                ret.Message = msg;
            }

            return Common.ToJsonString(ret);
        }
        #endregion

        #region 获取当前餐别
        public string GetNowCanBieID()
        {
            // Opens a command on the shared interop connection because getCurrentCanBie takes an
            // IDbCommand.
            IDbConnection conn = JavaScriptInterop.Instance.GetConnection();
            IDbCommand cmd = conn.CreateCommand();

            Dictionary<string, Object> map = QianTai.getCurrentCanBie(cmd);
            // An empty map means no meal period matches now, and "" is returned.
            if (map.Count > 0)
                return map["UID"].ToString();

            return "";
        }
        #endregion

        #region 获取所有桌台
        public string ListAllZhuoTai()
        {
            try
            {
                // Enabled tables on enabled floors, with the local floors excluded, ordered by
                // floor creation time, then display ID, then table name.
                string strSql = "SELECT BaseZhuoTai.*, BaseTingMianLouCeng.TMLCName, BaseTingMianLouCeng.Description as TMLCDesc FROM "
                                + " BaseZhuoTai "
                                + " INNER JOIN BaseTingMianLouCeng ON BaseZhuoTai.TMLCID = BaseTingMianLouCeng.UID WHERE BaseZhuoTai.IsEnable = 1 "
                                + " AND BaseTingMianLouCeng.IsEnable = 1 AND BaseTingMianLouCeng.UID NOT IN (" + QianTai.GetLocalTMLCIDs() + ") "
                                + " ORDER BY BaseTingMianLouCeng.AddTime,BaseZhuoTai.DisplayID,BaseZhuoTai.ZTName";
                DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);

                // Adds six computed status columns that the rows are filled with below.
                dt.Columns.Add(new DataColumn("ZT_OrderInfo", System.Type.GetType("System.Int32")));
                dt.Columns.Add(new DataColumn("LianTaiMark", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("KtOperatorID", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("KaiTaiTime", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("IsEnterPayQueue", System.Type.GetType("System.Int32")));
                dt.Columns.Add(new DataColumn("YuDingStatus", System.Type.GetType("System.Int32")));

                // Loads every open table-order row once, so each table is matched in memory with
                // DataTable.Select rather than with a query per table.
                strSql = "SELECT OrderZhuoTai.*,OrderInfo.LianTaiMark,OrderInfo.IsEnterPayQueue,OrderInfo.Bak3,OrderInfo.OrderShiJiMoney FROM OrderZhuoTai INNER JOIN OrderInfo ON OrderZhuoTai.OrderID = OrderInfo.UID";
                DataTable dt1 = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);

                foreach (DataRow row in dt.Rows)
                {
                    // Defaults: ZT_OrderInfo 0 means no open order, and YuDingStatus -1 means no
                    // reservation was found.
                    row["ZT_OrderInfo"] = 0;
                    row["LianTaiMark"] = "";
                    row["KtOperatorID"] = "";
                    row["KaiTaiTime"] = "";
                    row["IsEnterPayQueue"] = 0;
                    row["YuDingStatus"] = -1;

                    DataRow[] orders = dt1.Select("ZhuoTaiID = '" + row["UID"] + "'");
                    if (orders.Length > 0)
                    {
                        // A table with an open order gets status 2; any recorded payment raises it
                        // to 5.
                        row["ZT_OrderInfo"] = 2;

                        //判断桌位是否有结算的记录
                        strSql = "SELECT IFNULL(SUM(ShiShouMoney),0)  as ShiShouMoney FROM OrderJieSuan WHERE IsValid = 1 AND OrderID = '" + orders[0]["OrderID"] + "' ";
                        DataTable jsDT = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);
                        if (jsDT.Rows.Count > 0)
                        {
                            if (!object.Equals(jsDT.Rows[0]["ShiShouMoney"], null) && decimal.Parse(jsDT.Rows[0]["ShiShouMoney"].ToString()) != 0)
                                row["ZT_OrderInfo"] = 5;
                        }

                        // Only the first matching order row supplies the order details.
                        row["LianTaiMark"] = orders[0]["LianTaiMark"];
                        row["KtOperatorID"] = orders[0]["WaiterID"];
                        row["KaiTaiTime"] = Convert.ToDateTime(orders[0]["AddTime"]).ToString("yyyy-MM-dd HH:mm:ss");
                        row["IsEnterPayQueue"] = object.Equals(orders[0]["IsEnterPayQueue"], null) ? 0 : orders[0]["IsEnterPayQueue"];
                    }
                    
                    // The current meal period and its date are read again for every table; if the
                    // map lacks "UID", the indexer throws and the catch returns "".
                    Dictionary<string, Object> canbie = QianTai.getCurrentCanBieByTime(System.DateTime.Now);
                    DateTime canbieDate = QianTai.getCanBieDate(DateTime.Now);
                    // ZhuoTaiUIDs is matched by substring, so a table UID "1" also matches a
                    // reservation listing "12".
                    strSql = " select * from HisPreordain where ZhuoTaiUIDs like '%" + row["UID"] + "%' and CanBieUID='" + canbie["UID"].ToString() + "' and PreordainDate='" + canbieDate.ToString("yyyy-MM-dd") + "'";
                    DataTable dtYuDing = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);
                    if (dtYuDing.Rows.Count != 0)
                    {
                        // When several reservations match, the first row's Status is used.
                        row["YuDingStatus"] = dtYuDing.Rows[0]["Status"];
                    }
                }

                dt.AcceptChanges();

                return SqlLiteHelper.DateTableToJson(dt, false);
            }
            catch (Exception e)
            {
                // Any failure is logged and returns an empty string instead of JSON.
                Log.WriteLog("MobileInterface ListAllZhuoTai():\r\n" + e.ToString());
                return "";
            }
            
        }
        
        public string ListAllZhuoTaiNew()
        {
            try
            {
                // Adds TableState from SysTableState, with 0 for tables that have no state row.
                string strSql = "SELECT BaseZhuoTai.*, BaseTingMianLouCeng.TMLCName, BaseTingMianLouCeng.Description as TMLCDesc,IFNULL(SysTableState.TableState,0) AS TableState FROM "
                                + " BaseZhuoTai "
                                + " INNER JOIN BaseTingMianLouCeng ON BaseZhuoTai.TMLCID = BaseTingMianLouCeng.UID LEFT JOIN SysTableState on SysTableState.TableID = basezhuotai.UID "
                                + " WHERE BaseZhuoTai.IsEnable = 1 "
                                + " AND BaseTingMianLouCeng.IsEnable = 1 AND BaseTingMianLouCeng.UID NOT IN (" + QianTai.GetLocalTMLCIDs() + ") "
                                + " ORDER BY BaseTingMianLouCeng.AddTime,BaseZhuoTai.DisplayID,BaseZhuoTai.ZTName";
                DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);

                dt.Columns.Add(new DataColumn("ZT_OrderInfo", System.Type.GetType("System.Int32")));
                dt.Columns.Add(new DataColumn("LianTaiMark", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("KtOperatorID", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("KaiTaiTime", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("IsEnterPayQueue", System.Type.GetType("System.Int32")));
                dt.Columns.Add(new DataColumn("YuDingStatus", System.Type.GetType("System.Int32")));

                strSql = "SELECT OrderZhuoTai.*,OrderInfo.LianTaiMark,OrderInfo.IsEnterPayQueue,OrderInfo.Bak3,OrderInfo.OrderShiJiMoney FROM OrderZhuoTai INNER JOIN OrderInfo ON OrderZhuoTai.OrderID = OrderInfo.UID";
                DataTable dt1 = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);

                foreach (DataRow row in dt.Rows)
                {
                    row["ZT_OrderInfo"] = 0;
                    row["LianTaiMark"] = "";
                    row["KtOperatorID"] = "";
                    row["KaiTaiTime"] = "";
                    row["IsEnterPayQueue"] = 0;
                    row["YuDingStatus"] = -1;

                    DataRow[] orders = dt1.Select("ZhuoTaiID = '" + row["UID"] + "'");
                    if (orders.Length > 0)
                    {
                        row["ZT_OrderInfo"] = 2;

                        //判断桌位是否有结算的记录
                        strSql = "SELECT IFNULL(SUM(ShiShouMoney),0)  as ShiShouMoney FROM OrderJieSuan WHERE IsValid = 1 AND OrderID = '" + orders[0]["OrderID"] + "' ";
                        // Reads settlements through DataManager, whereas ListAllZhuoTai uses
                        // JavaScriptInterop.
                        DataTable jsDT = DataManager.Instance.executeQueryReturnTable(strSql, null);
                        if (jsDT.Rows.Count > 0)
                        {
                            if (!object.Equals(jsDT.Rows[0]["ShiShouMoney"], null) && decimal.Parse(jsDT.Rows[0]["ShiShouMoney"].ToString()) != 0)
                            {
                                // Compares the formatted paid total with the order's actual
                                // amount: paid 100.00 against 100 gives 7, paid 60 against 100
                                // gives 5.
                                if (Common.parseFormattedFloatNum(decimal.Parse(jsDT.Rows[0]["ShiShouMoney"].ToString())) == Common.parseFormattedFloatNum(decimal.Parse(orders[0]["OrderShiJiMoney"].ToString())))
                                    row["ZT_OrderInfo"] = 7;//已经结算完成标志
                                else
                                    row["ZT_OrderInfo"] = 5;
                            }
                        }

                        row["LianTaiMark"] = orders[0]["LianTaiMark"];
                        row["KtOperatorID"] = orders[0]["WaiterID"];
                        row["KaiTaiTime"] = Convert.ToDateTime(orders[0]["AddTime"]).ToString("yyyy-MM-dd HH:mm:ss");
                        row["IsEnterPayQueue"] = object.Equals(orders[0]["IsEnterPayQueue"], null) ? 0 : orders[0]["IsEnterPayQueue"];
                    }
                    else
                    {
                        // With no open order, TableState 3 also gives status 5.
                        if (Convert.ToInt32(row["TableState"]) == 3)//没开台---但订单状态--已结账
                            row["ZT_OrderInfo"] = 5;
                    }
                    Dictionary<string, Object> canbie = QianTai.getCurrentCanBieByTime(System.DateTime.Now);
                    DateTime canbieDate = QianTai.getCanBieDate(DateTime.Now);
                    strSql = " select * from HisPreordain where ZhuoTaiUIDs like '%" + row["UID"] + "%' and CanBieUID='" + canbie["UID"].ToString() + "' and PreordainDate='" + canbieDate.ToString("yyyy-MM-dd") + "'";
                    DataTable dtYuDing = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);
                    if (dtYuDing.Rows.Count != 0)
                    {
                        row["YuDingStatus"] = dtYuDing.Rows[0]["Status"];
                    }
                }

                dt.AcceptChanges();

                return SqlLiteHelper.DateTableToJson(dt, false);
            }
            catch (Exception e)
            {
                // The log text names ListAllZhuoTai, not this method.
                Log.WriteLog("MobileInterface ListAllZhuoTai():\r\n" + e.ToString());
                return "";
            }

        }
        #endregion

        #region 更新检查
        //检查更新
        public int CheckNeedUpdate(string lastUpdateTime)
        {
            try
            {
                string strSql = "";
                //是否启用时特价
                bool bolIsUseShiTeJia = Common.getSystemConfig("IsUseShiTeJia", "0").Equals("1");
                // With time-based special prices enabled, the two promotion tables join the union,
                // so changes to them also trigger an update.
                if (bolIsUseShiTeJia)
                    strSql += "  union   select max(UpdateTime) time from BaseDishCuXiao "
                           + "  union   select max(UpdateTime) time from BaseDishCuXiaoDetail ";
                //日期时间格式转换
                DateTime sinceTime = DateTime.Parse(lastUpdateTime);

                // Takes the newest UpdateTime across all listed base tables as one value.
                string selectSql = "select MAX(time) time from  "
                           + "( select max(UpdateTime) time from BaseTingMianLouCeng "
                           + "  union  select max(UpdateTime) time from BaseXiaoFeiLeiXing "
                           + "  union   select max(UpdateTime) time from BaseXiaoFeiLeiXingDetail "
                           + "  union   select max(UpdateTime) time from SysGroupUser "
                           + "  union   select max(UpdateTime) time from BaseDishType "
                           + "  union   select max(UpdateTime) time from BaseDish "
                           + "  union   select max(UpdateTime) time from BaseZuoFa   "
                           + "  union   select max(UpdateTime) time from BaseKouWei   "
                           + "  union   select max(UpdateTime) time from BaseDictionary "
                           + "  union   select max(UpdateTime) time from BaseDishZuoFa "
                           + "  union   select max(UpdateTime) time from BaseCanBie "
                           + "  union   select max(UpdateTime) time from BaseZheKouTemplate " + strSql
                           + "  ) AS t";

                // Fallback used when the query returns no row.
                DateTime lastTime = DateTime.Parse("1949-10-01");

                DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(selectSql, null);

                if (dt.Rows.Count > 0)
                {
                    //时间格式转换
                    lastTime = Convert.ToDateTime(dt.Rows[0]["time"]);
                }
                //比较 现在的时间 跟上次获取时间进行比较
                if (sinceTime.CompareTo(lastTime) > 0)
                    return 0;    // 不需要更新
                else
                    return 1;    // 更新
            }
            catch
            {
                return 1;
            }
        }
        #endregion

        #region POS登陆验证
        public string GetOperatorByPwd(string Operator_Code, string Operator_Password)
        {
            // Both inputs are trimmed, and the password is compared in its
            // RSAEncrypt.EncryptString form; a null argument throws on Trim.
            string strSql = "SELECT * FROM SysGroupUser WHERE UserID = '" + EscapeSqlValue(Operator_Code.Trim()) + "' AND Password = '" + EscapeSqlValue(RSAEncrypt.EncryptString(Operator_Password.Trim())) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);
            // Returns the first matching user row as JSON, or an empty string when the login
            // fails.
            if (dt.Rows.Count > 0)
                return Common.ToJsonString(Common.ToDictionary(dt.Rows[0]));
            return "";
        }

        public string ResetGroupUserPassWord(string Operator_UID, string Operator_Password)
        {
            // Stores the password in the same EncryptString form that GetOperatorByPwd compares
            // against.
            string strSql = "UPDATE SysGroupUser set Password = '" + EscapeSqlValue(RSAEncrypt.EncryptString(Operator_Password.Trim())) + "' WHERE UID = '" + EscapeSqlValue(Operator_UID.Trim()) + "' ";
            bool bol = JavaScriptInterop.Instance.execute(strSql);
            if (bol)
                return "true";
            else
                return "false";
        }
        #endregion

        #region 根据桌台ID获取桌台信息
        public string GetZhuoTaiInfo(string zhuoTaiID)
        {
            string strSql = "SELECT BaseZhuoTai.*, BaseTingMianLouCeng.TMLCName, BaseTingMianLouCeng.Description as TMLCDesc FROM "
                                + " BaseZhuoTai "
                                + " INNER JOIN BaseTingMianLouCeng ON BaseZhuoTai.TMLCID = BaseTingMianLouCeng.UID WHERE BaseZhuoTai.UID = '" + EscapeSqlValue(zhuoTaiID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);

            dt.Columns.Add(new DataColumn("ZT_OrderInfo", System.Type.GetType("System.Int32")));
            dt.Columns.Add(new DataColumn("GuQingInfo", System.Type.GetType("System.String")));
            dt.Columns.Add(new DataColumn("IsEnterPayQueue", System.Type.GetType("System.Int32")));
            
            strSql = "SELECT OrderZhuoTai.*,OrderInfo.IsEnterPayQueue FROM OrderZhuoTai INNER JOIN OrderInfo ON OrderZhuoTai.OrderID = OrderInfo.UID WHERE ZhuoTaiID = '" + EscapeSqlValue(zhuoTaiID) + "'";
            DataTable dt1 = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);

            // Status 2 with the order's pay-queue flag when the table has an open order.
            if (dt.Rows.Count > 0 && dt1.Rows.Count > 0)
            {
                dt.Rows[0]["ZT_OrderInfo"] = 2;
                dt.Rows[0]["IsEnterPayQueue"] = dt1.Rows[0]["IsEnterPayQueue"];
            }
            else
            {
                // This branch also runs when no table matches; then Rows[0] throws, so zhuoTaiID
                // must name an existing table.
                dt.Rows[0]["ZT_OrderInfo"] = 0;
                // The string "0" is converted to the Int32 column type when it is assigned.
                dt.Rows[0]["IsEnterPayQueue"] = "0";
            }

            // Attaches the current sold-out data from FlowInterface, called with an empty
            // argument.
            dt.Rows[0]["GuQingInfo"] = FlowInterface.Instance.GetNowGuQingCaiPin("");

            return Common.ToJsonString(Common.ToDictionary(dt.Rows[0]));
        }
        #endregion
    }
}
