/*
 * Keeps the local database in step with the server. UpdateAll and UpdateRightData POST a cutoff
 * timestamp with the user's cookie and receive XML whose child elements are named after tables and
 * hold JSON rows. HandleNewData turns that XML into DELETE and INSERT statements through
 * GetUpdateSqls and runs them as one batch. A failed batch triggers a comparison against a
 * standard database file and a retry, counted in the static updateCount. DownloadBusinessData
 * follows the same path for a single order and replaces its history rows. GetParamStr and
 * EscapeSql write values into the SQL text, and CheckIdentifier checks table and column names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Net;
using System.Xml;
using System.IO;
using AlsaTec.Comparison;
using System.Windows.Forms;
using AlsaTec.FaceCapture;
using Newtonsoft.Json;

namespace AlsaTec
{
    public class UpdateBaseData
    {
        /// <summary>
        /// Retry counter shared by both update entry points; each resets it to 0 before fetching,
        /// and HandleNewData raises it once per comparison-and-retry.
        /// </summary>
        private static int updateCount;
        public static bool UpdateAll()
        {
            string results = null;

            updateCount = 0;
            #region 取数据
            //增量下载标志,true：增量下载，False：全量下载
            bool isUpdateBaseDataByIncreament = object.Equals(Common.getSystemConfig("IsUpdateBaseDataByIncreament", "0"), "1");
            try
            {
                //URL
                string URI = Settings.ServerUrl + "/AjaxHandler.ashx?methodName=GetNewDataHandler&oldString=1&source=1";
                if (Common.getSystemConfig("IsDownloadSysMedia", "0").Equals("1"))
                    URI += "&getmedias=1";
                //获取最大修改时间
                string DATA = "2000-01-01 00:00:00";
                if (isUpdateBaseDataByIncreament)
                {
                    //增量下载
                    string data1 = GetFormatedLastUpdateTime();
                    // An empty result, for example when no store or group ID is set, leaves the
                    // fixed cutoff in place.
                    if (!string.IsNullOrWhiteSpace(data1)) DATA = data1;
                }
                //WebRequest设置
                WebRequest req = WebRequest.Create(URI);
                req.Method = "Post";
                req.Headers.Add("cookie", Common.handleCookie(Settings.getCurrentUserCookie()));
                // The request body is only the cutoff timestamp as UTF-8 text; the whole reply
                // body is then read into results.
                using (Stream s = req.GetRequestStream())
                {
                    byte[] buffer = new UTF8Encoding().GetBytes(DATA);
                    s.Write(buffer, 0, buffer.Length);
                    s.Close();
                }
                //WebRequest获得返回值
                using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
                {
                    using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        results = reader.ReadToEnd().ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any network or HTTP failure ends the update here, before any local table is
                // touched.
                MessageBox.Show("获取服务器数据报错，" + ex.Message + "\r\n" + ex.StackTrace);
                Log.WriteLog(E_LOG_SOURCE.PC, "更新基础数据失败，原因：" + ex.Message + "\r\n" + ex.StackTrace, "", "");
                return false;
            }

            #endregion

            #region 处理下载的数据
            string error = "";
            // An empty reply counts as failure, as does any XML, statement-building or batch error
            // reported through error.
            if (!string.IsNullOrEmpty(results)
                && HandleNewData(results, isUpdateBaseDataByIncreament, out error))
            {
                Log.WriteLog(E_LOG_SOURCE.PC, "下载基础数据成功", "", "");
                //记录最后更新时间
                string data = GetFormatedLastUpdateTime();
                if (!string.IsNullOrEmpty(data)) Common.setLocalParams("lastupdate", data);

                //刷新配置参数
                InitSystemData();

                // Raised only after InitSystemData has reset the local caches.
                Common.DataChanged();
                return true;
            }
            else
            {
                MessageBox.Show("下载数据失败\r\n" + (!string.IsNullOrWhiteSpace(error) ? "," + error : ""));
                Log.WriteLog(E_LOG_SOURCE.PC, "下载数据失败" + (!string.IsNullOrWhiteSpace(error) ? "," + error : ""), "", "");
                return false;
            }
            #endregion
        }

        /// <summary>
        /// 初始化系统数据
        /// </summary>
        public static void InitSystemData()
        {
            //重置本地配置参数的缓存
            Settings.clearSystemParamList();

            //重置缓存
            Cache.Instance.Clear();

            //会员云参数初始化
            MemberCloud.ClearParams();

            //重置打印模版
            Printer.ReinitPrinter();

            //AI设备初始化
            API.AICapturePS.ClearCache();

            //初始化活动
            Activity.Instance.ClearCacheData();
        }
        /// <summary>
        /// 权限数据同步
        /// </summary>
        /// <returns></returns>
        public static bool UpdateRightData()
        {
            string results = null;

            updateCount = 0;
            #region 取数据
            // The cutoff here is always the fixed default; no local timestamp is read.
            try
            {
                //URL
                string URI = Settings.ServerUrl + "/AjaxHandler.ashx?methodName=GetRightDataHandler&oldString=1";
                if (Common.getSystemConfig("IsDownloadSysMedia", "0").Equals("1"))
                    URI += "&getmedias=1";

                //获取最大修改时间
                string DATA = "2000-01-01 00:00:00";

                //WebRequest设置
                WebRequest req = WebRequest.Create(URI);
                req.Method = "Post";
                req.Headers.Add("cookie", Common.handleCookie(Settings.getCurrentUserCookie()));
                using (Stream s = req.GetRequestStream())
                {
                    byte[] buffer = new UTF8Encoding().GetBytes(DATA);
                    s.Write(buffer, 0, buffer.Length);
                    s.Close();
                }
                //WebRequest获得返回值
                using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
                {
                    using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        results = reader.ReadToEnd().ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("获取服务器数据报错，" + ex.Message + "\r\n" + ex.StackTrace);
                return false;
            }

            #endregion

            #region 处理下载的数据
            string error = "";
            // Passing false selects full mode, so each table node other than Params is cleared and
            // refilled. Unlike UpdateAll, no caches are reset afterwards.
            if (!string.IsNullOrEmpty(results)
                && HandleNewData(results, false, out error))
            {
                Log.WriteLog("下载权限数据成功");
                //记录最后更新时间
                string data = GetFormatedLastUpdateTimeForRight();
                if (!string.IsNullOrEmpty(data)) Common.setLocalParams("lastupdateright", data);
                return true;
            }
            else
            {
                MessageBox.Show("下载数据失败\r\n" + (!string.IsNullOrWhiteSpace(error) ? "," + error : ""));
                Log.WriteLog(E_LOG_SOURCE.PC, "下载数据失败," + (!string.IsNullOrWhiteSpace(error) ? "," + error : ""), "", "");
                return false;
            }

            #endregion
        }

        /// <summary>
        /// 处理安全更新数据 
        /// </summary>
        /// <param name="data"></param>
        /// <param name="isUpdateBaseDataByIncreament"></param>
        /// <param name="errorMsg">返回的错误信息</param>
        /// <returns></returns>
        private static bool HandleNewData(string data, bool isUpdateBaseDataByIncreament, out string errorMsg)
        {
            XmlNodeList lists = null;
            errorMsg = "";
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs or entities referenced in the reply are not
                // fetched while loading.
                doc.XmlResolver = null;
                doc.LoadXml(data);
                XmlElement root = doc.DocumentElement;
                lists = root.ChildNodes;
            }
            catch (Exception e)
            {
                errorMsg = "xml数据格式不正确，" + e.Message + "\r\n" + e.StackTrace;
                Log.WriteLog("xml数据格式不正确，" + e.Message + "\r\n" + e.StackTrace + "\r\ndata:" + data); ;
                return false;
            }
            // A root element with no children means the server sent nothing to import.
            if (object.Equals(null, lists) || lists.Count <= 0)
            {
                errorMsg = "没有可下载的数据！";
                return false;
            }
            //执行数据库操作语句
            string error;
            List<string> sqls = GetUpdateSqls(lists, isUpdateBaseDataByIncreament, out error);
            // Any error while building statements stops here, so none of the partial list is
            // executed.
            if (!string.IsNullOrEmpty(error))
            {
                errorMsg = error;
                return false;
            }
            else if (DataManager.Instance.executeBatch(sqls))
            {
                return true;
            }
            else
            {
                // Starting from 0, each failed batch runs Comparisons, raises updateCount and
                // recurses. The batch is therefore tried at most four times (counts 0, 1, 2, 3)
                // before this returns false with an empty errorMsg.
                if (updateCount > 2)
                {
                    return false;
                }
                // A failed comparison ends the retries with its own message instead of trying the
                // batch again.
                if (!Comparisons())
                {
                    errorMsg = "比对数据库报错，原因请查看客户端日志";
                    return false;
                }
                updateCount++;
                return HandleNewData(data, isUpdateBaseDataByIncreament, out errorMsg);

            }
        }

        /// <summary>
        /// Builds statements node by node, in document order. On the first exception it stops, sets
        /// error and returns what was built so far; callers discard that list because error is set.
        /// </summary>
        protected static List<string> GetUpdateSqls(XmlNodeList nodes, bool isUpdateBaseDataByIncreament, out string error)
        {
            List<string> sqlList = new List<string>();
            error = "";
            // The tables listed next are replaced in full even in incremental mode; this match is
            // case-sensitive, unlike the Params check.
            try
            {
                //不进行增量下载的表
                List<string> tables = new List<string> {
                //系统参数默认表
                "BaseSystemConfigDefault",
                //系统参数表
                "BaseSystemConfig",
                //财务科目表
                "BaseCaiWuKeMuType",
                //功能visible表
                "SysRight",
                //部门信息表
                "SysUnit",
                "BaseTMLCDish",//特殊菜品
                "BasePackageDish",//搭配明细菜
                "BasePackageReplaceDish",//菜品替换菜(前台)
                "BaseActivityDetail",//活动明细表
                "BaseDishCuXiaoDetail",//菜类促销明细表
                "BaseXiaoFeiLeiXingDetail"//菜品统计明细类别表

            };
                string tableName = "";
                foreach (XmlNode xn in nodes)
                {
                    // Node names become table names in the SQL text, so an invalid name aborts the
                    // whole build through the handler below.
                    tableName = CheckIdentifier(xn.Name);
                    string table = xn.InnerText;
                    // The Params node is one JSON object of name-value pairs, stored as rows of
                    // LocalParams rather than as a table of its own.
                    if ("Params".Equals(tableName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        Dictionary<string, object> list = table.ToObject<Dictionary<string, object>>();
                        foreach (string key in list.Keys)
                        {
                            // Each key is deleted and then inserted with a new GUID, using the
                            // current time for both AddTime and UpdateTime. An existing parameter
                            // of the same name is replaced, not duplicated.
                            sqlList.Add("DELETE FROM LocalParams WHERE Name='" + EscapeSql(key) + "'");
                            sqlList.Add(string.Format(@"INSERT INTO LocalParams(UID,Name,Value,Memo,AddTime,UpdateTime) VALUES('{0}','{1}','{2}','{3}','{4}','{4}')",
                                            JavaScriptInterop.Instance.getGuid(), EscapeSql(key), EscapeSql(Convert.ToString(list[key])), "", System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")));
                        }

                    }
                    else
                    {
                        //非增量同步的表需要将表中数据全部删除，再插入新数据
                        if (!isUpdateBaseDataByIncreament || tables.Contains(tableName))
                        {
                            // One DELETE per table comes before that table's inserts; for
                            // BaseZhuoTai only rows with IsTemp=0 are removed, so other rows
                            // survive the refresh.
                            string delsql = "DELETE FROM " + tableName;
                            if ("BaseZhuoTai".Equals(tableName, StringComparison.CurrentCultureIgnoreCase))
                            {
                                //删除非临时桌台数据
                                delsql = "DELETE FROM " + tableName + " WHERE IsTemp=0";
                            }
                            sqlList.Add(delsql);
                        }

                        // Other nodes hold a JSON array of row objects whose keys are column
                        // names.
                        List<Dictionary<string, object>> list = table.ToObject<List<Dictionary<string, object>>>();
                        foreach (Dictionary<string, object> o in list)
                        {
                            // In incremental mode, unlisted tables are replaced row by row: each
                            // row gets its own DELETE keyed on UID just before its INSERT.
                            if (isUpdateBaseDataByIncreament && !tables.Contains(tableName))
                            {
                                // A row without UID is logged, and the o["UID"] lookup below then
                                // throws, ending the build with that error.
                                if (!o.ContainsKey("UID")&&!object.Equals(tableName, "BaseSystemConfig"))
                                {
                                    Log.WriteLog("UpdateBaseData:" + tableName + "不包含UID");
                                }
                                //增量下载，删除数据库中的数据，再插入新数据
                                string delSql="";
                                if (object.Equals(tableName, "BaseSystemConfig"))
                                delSql ="DELETE FROM BaseSystemConfig WHERE SystemConfigID = " + GetParamStr(tableName, "SystemConfigID", o["SystemConfigID"]);
                                else
                                    delSql="DELETE FROM " + tableName + " WHERE UID = " + GetParamStr(tableName, "UID", o["UID"]);
                                sqlList.Add(delSql);
                            }
                            string inSql = "INSERT INTO " + tableName + "(";
                            string sql = "VALUES(";
                            foreach (string key in o.Keys)
                            {
                                // Null values are left out of both the column list and the value
                                // list, so those columns take their default or NULL.
                                if (object.Equals(null, o[key]))
                                {
                                    continue;
                                }
                                inSql += CheckIdentifier(key) + ",";
                                sql += GetParamStr(tableName, key, o[key]) + ",";
                            }
                            // Drops each trailing comma. Example: a row holding Qty=2 (an
                            // integer), Memo=null and Done=true in table T gives INSERT INTO
                            // T(Qty,Done) VALUES(2,1).
                            sqlList.Add(inSql.Remove(inSql.Length - 1, 1) + ") " + sql.Remove(sql.Length - 1, 1) + ")");
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // Only the message reaches the caller; the full exception goes to the log.
                error = e.Message;
                Log.WriteLog("JavaScriptInterop  getUpdateSqls（）:\r\n" + e.ToString());
            }
            return sqlList;
        }

        protected static bool Comparisons()
        {
            DataComparison dataComparison = new DataComparison();
            // The comparison needs patches\StandardData.xml under the startup folder; without it
            // the retry path fails at once.
            if (!System.IO.File.Exists(Application.StartupPath + "\\patches\\StandardData.xml"))
            {
                MessageBox.Show("未找到标准数据库文件，升级失败!");
                return false;
            }

            string result = dataComparison.DataComparisonByTable();

            // DataComparisonByTable returns an empty or blank string on success; any other text is
            // shown to the user and counts as failure.
            if (string.IsNullOrWhiteSpace(result)) return true;
            MessageBox.Show(result);
            return false;
        }
        /// <summary>
        /// 按照类型生成语句参数
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string GetParamStr(string tableName, string key, object value)
        {
            try
            {
                // Picks the literal form by runtime type. Strings are quoted after
                // Common.replaceSpecialCh, booleans become 1 or 0, and DateTime becomes quoted
                // yyyy-MM-ddTHH:mm:ss text. Anything else, such as numbers, is written unquoted
                // with single quotes doubled. A null value throws here; the insert loops skip
                // nulls before calling.
                Type type = value.GetType();
                if (type.Equals(Type.GetType("System.String", true, true)))
                    //替换语句单引号
                    return "'" + Common.replaceSpecialCh(value.ToString()) + "'";
                if (type.Equals(Type.GetType("System.Boolean", true, true)))
                    return (bool.Parse(value.ToString()) ? "1" : "0");  //增加判断类型，如果是bool类型的取boolstring.parse("true").tostring()
                if (type.Equals(Type.GetType("System.DateTime", true, true)))
                {
                    //替换语句单引号
                    return "'" + System.Convert.ToDateTime(value).ToString("yyyy-MM-ddTHH:mm:ss").Replace("'", "''") + "'";
                }
                //替换语句单引号
                return value.ToString().Replace("'", "''");
            }
            catch (Exception e)
            {
                // The failing table and column are logged before the exception passes up to the
                // statement builder's handler.
                Log.WriteLog("UpdataBaseData  GetParamStr（）:tableName：" + tableName + " key:" + key + "\r\n"
                     + e.ToString());
                throw e;
            }
        }

        /// <summary>
        /// 转义语句中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // A null input gives an empty string; each ' becomes '', so a'b becomes a''b inside a
            // quoted literal.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 校验表名或字段名只包含字母、数字和下划线
        /// </summary>
        private static string CheckIdentifier(string name)
        {
            // Any character accepted by char.IsLetterOrDigit, including non-Latin letters, or an
            // underscore passes. Spaces, dots, quotes or an empty name throw ArgumentException.
            if (string.IsNullOrEmpty(name) || !name.All(c => char.IsLetterOrDigit(c) || c == '_'))
                throw new ArgumentException("无效的表名或字段名：" + name);
            return name;
        }

        /// <summary>
        /// 获取指定门店每一张表中的修改时间最大的记录修改时间
        /// </summary>
        /// <returns>最大修改时间</returns>
        private static string GetFormatedLastUpdateTime()
        {
            // Returns an empty string when the store or group ID is missing, which makes UpdateAll
            // keep its fixed cutoff.
            string storeID = Common.getStoreID();
            if (string.IsNullOrEmpty(storeID))
            {
                return "";
            }
            string groupID = Common.getGroupID();
            if (string.IsNullOrEmpty(groupID))
            {
                return "";
            }
            //查询所以表中修改时间最大的记录
            string sql = "select MAX(time) time from "
                          + "  (  select max(UpdateTime) time from BaseCaiWuKeMu WHERE StoreID = " + storeID
                          + "  union  select max(UpdateTime) time from BaseCaiWuKeMuType  "
                          + "  union  select max(UpdateTime) time from BaseCaiWuKeMuDiYongQuan WHERE StoreID = " + storeID
                          + "  union  select max(UpdateTime) time from BaseDictionary WHERE StoreID = " + storeID
                          + "  union  select max(UpdateTime) time from BaseTingMianLouCeng WHERE StoreID = " + storeID
                          + "  union  select max(UpdateTime) time from BaseZhuoTai WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseXiaoFeiLeiXing WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseXiaoFeiLeiXingDetail WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from SysUnit  "
                          + "  union   select max(UpdateTime) time from SysGroupUser WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseDishType WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseDish WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseZuoFa WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseKouWei WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BasePackageDish WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BasePackageReplaceDish WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseDishZuoFa WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseCanBie WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseZheKouTemplate WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseDishCuXiao WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseDishCuXiaoDetail WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseDishStatisticsType WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BasePrinter WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseSystemConfig WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseSystemConfigDefault  "
                          + "  union   select max(UpdateTime) time from BaseTMLCDish WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseUserRight WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseZheKouDetail WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseZheKouRight WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseZheKouCWKM WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseJueSe WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseUserJueSe WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseWeiXinDish WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseWeiXinDishType WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from SysWelcome WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseActivity WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseActivityDetail WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from WaiMaiDishMap WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BanquetManagement WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from ContractManagement WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from SysStoreInfo WHERE UID = " + storeID
                          + "  union   select max(UpdateTime) time from SysGroupInfo WHERE UID = " + groupID
                          + "  union   select max(UpdateTime) time from BaseDeposit WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseDepositDetail WHERE StoreID = " + storeID
                          + "  union   select max(UpdateTime) time from BaseDepositLadder WHERE StoreID = " + storeID
                          + "  ) AS t";
            // UNION merges the per-table maxima and the outer MAX keeps the newest. The result is
            // the latest UpdateTime across the store's tables and the three tables queried without
            // a store filter.
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql);
            if (dt.Rows.Count > 0)
            {
                // The T in the format string is copied literally, so date and time are joined by T
                // and given to the second.
                return System.Convert.ToDateTime(dt.Rows[0]["time"]).ToString("yyyy-MM-ddTHH:mm:ss");
            }
            return "";
        }
        /// <summary>
        /// 更新权限表时间时,获取指定门店每一张表中的修改时间最大的记录修改时间
        /// </summary>
        /// <returns>最大修改时间</returns>
        private static string GetFormatedLastUpdateTimeForRight()
        {
            string storeID = Common.getStoreID();
            if (string.IsNullOrEmpty(storeID))
            {
                return "";
            }
            //查询所以表中修改时间最大的记录
            string sql = "select IFNULL(MAX(time),'1990-01-01') time from "
                          + "  (  select max(UpdateTime) time from BaseUserRight "
            + "  union   select max(UpdateTime) time from BaseJueSe "
            + "  union   select max(UpdateTime) time from BaseUserJueSe "
            + "  ) AS t";
            // IFNULL supplies a fixed fallback when all three rights tables are empty, so the
            // conversion below always receives a value.
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql);
            if (dt!=null&&dt.Rows.Count > 0)
            {
                return System.Convert.ToDateTime(dt.Rows[0]["time"]).ToString("yyyy-MM-ddTHH:mm:ss");
            }
            return "";
        }


        #region 单笔订单数据下载
        /// <summary>
        /// 单笔订单数据下载
        /// </summary>
        /// <returns></returns>
        public static HandleResult DownloadBusinessData(string orderID)
        {
            // ResultCode 0 means success in this method and in the server reply; the starting
            // value 1 marks failure.
            HandleResult result = new HandleResult { ResultCode = 1, Message = "", Data = "" };

            //判断本地是否存在订单信息，如果存在，不用从服务器下载
            string strSql = "SELECT COUNT(UID) FROM (SELECT UID FROM HisOrderInfo "
                        + " WHERE UID = '" + EscapeSql(orderID) + "' UNION SELECT UID FROM OrderInfo "
                        + " WHERE UID = '" + EscapeSql(orderID) + "') AS t";
            // An order already present in either the live or the history order table is not
            // downloaded again.
            if (Convert.ToInt32(DataManager.Instance.executeScalar(strSql)) > 0)
            {
                result.ResultCode = 0;
                result.Message = "本地已存在指定订单数据";
                return result;
            }

            string results = null;
            #region 取数据
            try
            {
                //URL
                string URI = Settings.ServerUrl + "/AjaxHandler.ashx?methodName=GetSpecialHisOrderData&orderId="+orderID;


                //WebRequest设置
                WebRequest req = WebRequest.Create(URI);
                // Unlike the base-data sync, this is a GET with no body; the order ID travels in
                // the query string.
                req.Method = "Get";
                req.Headers.Add("cookie", Common.handleCookie(Settings.getCurrentUserCookie()));
                //WebRequest获得返回值
                using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
                {
                    using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        // The reply is a HandleResult in JSON. On success its Data holds the XML
                        // that HandleBusinessData parses; otherwise the server's result is
                        // returned unchanged.
                        result = reader.ReadToEnd().ToString().ToObject<HandleResult>();
                        if (result.ResultCode == 0)
                        {
                            results = result.Data.ToString();
                        }
                        else
                        {
                            return result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // After an exception results stays null, so the failure branch below also runs,
                // shows a second message and replaces this message.
                MessageBox.Show("UpdateJieZhangDanData 获取服务器数据报错，" + ex.Message + "\r\n" + ex.StackTrace);
                result.ResultCode = 1;
                result.Message = "获取服务器数据报错";
            }

            #endregion

            #region 处理下载的数据
            string error = "";
            // An empty payload and any parsing, building or batch error all end in ResultCode 1
            // with a generic message; the detail goes to the message box and log.
            if (!string.IsNullOrEmpty(results)
                && HandleBusinessData(results, out error, orderID))
            {
                Log.WriteLog("DownloadBusinessData 下载订单数据成功，订单ID:" + orderID);
                result.ResultCode = 0;
                result.Message = "下载订单数据成功";

            }
            else
            {
                MessageBox.Show("DownloadBusinessData 下载订单数据失败\r\n" + (!string.IsNullOrWhiteSpace(error) ? "," + error : ""));
                Log.WriteLog(E_LOG_SOURCE.PC, "DownloadBusinessData 下载订单数据失败,，订单ID:" + orderID + "\r\n" + (!string.IsNullOrWhiteSpace(error) ? "," + error : ""), "", "");
                result.ResultCode = 1;
                result.Message = "下载订单数据失败";
            }

            #endregion
            return result;
        }

        /// <summary>
        /// 处理接单数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="errorMsg">返回的错误信息</param>
        /// <returns></returns>
        private static bool HandleBusinessData(string data, out string errorMsg, string orderID)
        {
            // Parses the reply like HandleNewData but runs the batch only once, with no comparison
            // or retry.
            XmlNodeList lists = null;
            errorMsg = "";
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(data);
                XmlElement root = doc.DocumentElement;
                lists = root.ChildNodes;
            }
            catch (Exception e)
            {
                errorMsg = "xml数据格式不正确，" + e.Message + "\r\n" + e.StackTrace;
                Log.WriteLog("xml数据格式不正确，" + e.Message + "\r\n" + e.StackTrace + "\r\ndata:" + data); ;
                return false;
            }
            if (object.Equals(null, lists) || lists.Count <= 0)
            {
                errorMsg = "没有可下载的数据！";
                return false;
            }
            //执行数据库操作语句
            string error;
            List<string> sqls = GetUpdateSqlsForSingleOrder(lists, out error,orderID);
            if (!string.IsNullOrEmpty(error))
            {
                errorMsg = error;
                return false;
            }
            else
            {
                return DataManager.Instance.executeBatch(sqls);
            }
        }

        /// <summary>
        /// Produces the order's full replacement: eleven DELETEs by order ID come first, then an
        /// INSERT for every row of every node. Repeating the download therefore does not duplicate
        /// the order's rows in those tables.
        /// </summary>
        protected static List<string> GetUpdateSqlsForSingleOrder(XmlNodeList nodes, out string error,string orderID)
        {
            List<string> sqlList = new List<string>();
            error = "";
            try
            {
                // Escaped once here so every DELETE below can embed it inside quotes.
                orderID = EscapeSql(orderID);

                if (nodes.Count>0 )
                {
                    sqlList.Add("delete from HisOrderInfo where UID='" + orderID + "'");
                    sqlList.Add("delete from HisOrderZhuoTai where OrderID='" + orderID + "'");
                    sqlList.Add("delete from HisOrderZhuoTaiDish where OrderID='" + orderID + "'");
                    sqlList.Add("delete from HisOrderPackageDishDetail where OrderID='" + orderID + "'");
                    sqlList.Add("delete from HisOrderJieSuan where OrderID='" + orderID + "'");
                    sqlList.Add("delete from HisOrderZheKou where OrderID='" + orderID + "'");
                    sqlList.Add("delete from HisOrderTuiCaiDish where OrderID='" + orderID + "'");
                    sqlList.Add("delete from HisOrderZengSongDish where OrderID='" + orderID + "'");
                    sqlList.Add("delete from HisOrderWaiMaiAddress where OrderId='" + orderID + "'");
                    sqlList.Add("delete from HisOrderFanJieSuan where OrderID='" + orderID + "'");
                    sqlList.Add("delete from StoreDeposit where OrderID='" + orderID + "'");
                }

                

                string tableName = "";
                foreach (XmlNode xn in nodes)
                {
                    // Each node name is the target table. Any valid name is accepted, but only the
                    // eleven tables above are cleared first.
                    tableName = CheckIdentifier(xn.Name);
                    string table = xn.InnerText;
                    List<Dictionary<string, object>> list = table.ToObject<List<Dictionary<string, object>>>();
                    foreach (Dictionary<string, object> o in list)
                    {
                        string inSql = "INSERT INTO " + tableName + "(";
                        string sql = "VALUES(";
                        foreach (string key in o.Keys)
                        {
                            if (object.Equals(null, o[key]))
                            {
                                continue;
                            }
                            inSql += CheckIdentifier(key) + ",";
                            sql += GetParamStr(tableName, key, o[key]) + ",";
                        }
                        sqlList.Add(inSql.Remove(inSql.Length - 1, 1) + ") " + sql.Remove(sql.Length - 1, 1) + ")");
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                Log.WriteLog("JavaScriptInterop  GetUpdateSqlsForJieZhangDan（）:\r\n" + e.ToString());
            }
            return sqlList;
        }
        #endregion
    }
}
