/*
 * Serves mobile ordering clients through a shared instance. getBaseData runs one query per listed
 * table and returns an XML document where each non-empty query result becomes CDATA under an
 * element named after its table. SongDanForMobileQianTai takes an order as JSON and runs its
 * checks in order: login, known serial number, existing order, then finished daily balance. It
 * then inserts all rows in one locked transaction, submits and prints through QianTai, and in
 * fast-pay mode finishes the order and prints the checkout bill. Every outcome is returned as a
 * serialized ResponsedResult.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data;
using System.Xml;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AlsaTec.Interface
{
    /// <summary>
    /// 为手机端无线点餐提供的接口（初步准备用于提供给Web前台服务器端）
    /// </summary>
    public class NewMobileInterface
    {
        /// <summary>
        /// Tables sent to clients by getBaseData, in this order; each name is used both in the
        /// query and as the XML element name.
        /// </summary>
        private static readonly string[] Entitys = new string[]{
            "BaseCaiWuKeMu",//财务科目    
            "BaseCaiWuKeMuType",//财务科目类型    
            "BaseCaiWuKeMuDiYongQuan",//抵用券    
            "BaseCanBie", //餐别主表

            "BaseDictionary",//字典
            "BaseDish",//菜品表
            "BaseDishCuXiao",//菜品促销表
            "BaseDishCuXiaoDetail",//菜品促销详情表
            "BaseDishType",//菜品类型表
            "BaseDishStatisticsType",//菜品统计类型表
            "BaseDishZuoFa",//菜品做法表
            "BaseFeiShiShouFenTan", //非实收分摊规则表
            "BaseKouWei", //口味字典表

            "BasePackageDish",//套餐信息主表
            "BasePackageReplaceDish",//套餐可替换菜品信息主表
            "BasePrinter",//打印机表
            "BaseSystemConfig",//系统配置
            "BaseSystemConfigDefault",//系统配置默认值

            "BaseTingMianLouCeng",//桌台类型――炒茶、炒房、炒套房……（其中"炒"是工序，"房"和"套房"是ZuoTaiLeiXing）
            "BaseTMLCDish",
            "BaseUserRight",//用户权限


            "BaseZheKouDetail",//折扣表
            "BaseZheKouTemplate",//折扣模板表
            "BaseZheKouRight",//折扣权限控制
            "BaseZheKouCWKM",//财务科目折扣power控制

            "BaseZhuoTai",//桌台表
            "BaseZuoFa",//菜品类做法  
            "BaseZuoFaType",//类型
            "BaseXiaoFeiLeiXing",//消费类型
            "BaseXiaoFeiLeiXingDetail",//消费类型明细

            
            //权限角色表
            "BaseJueSe",//角色
            "BaseUserJueSe",//相关人员

            
            "SysGroupUser",
            "SysMedias",  
            "SysStoreInfo",//门店信息 
            "SysGroupInfo",
            "SysRight",//系统权限表
            "SysUnit",//菜单单位表
            "SysWelcome","BaseActivity","BaseActivityDetail"
    };
        /// <summary>
        /// Shared instance used by callers instead of constructing new ones.
        /// </summary>
        public static NewMobileInterface Instance = new NewMobileInterface();
        /// <summary>
        /// 得到基础数据
        /// </summary>
        /// <returns></returns>
        public string getBaseData()
        {
            // Stays empty unless the loop finishes, so any exception makes the method return ""
            // rather than partial XML.
            string strResult = "";
            try
            {
                 
                XmlDocument xml = new XmlDocument();
                xml.LoadXml("<?xml version='1.0' encoding='utf-8'?><root></root>");
                XmlElement root = xml.DocumentElement;
           
                string sql = "";
                string result = "";
                XmlNode childNode = null;
                XmlCDataSection cdata = null;

                foreach (string item in Entitys)
                {
                    Type typeEntity = Type.GetType("Com.Dalvedex.Entity." + item);
                    // Tables default to all rows. BaseTMLCDish keeps only rows whose dish and dish
                    // type are enabled, SysMedias keeps only listed columns of media attached to a
                    // dish, and BaseDish and BaseDishType drop rows with IsSelfHelp = 1, where
                    // null counts as 0.
                    sql = "SELECT * FROM " + item;
                    if (item.Equals("BaseTMLCDish"))
                        sql = "SELECT BaseTMLCDish.* FROM BaseTMLCDish INNER JOIN BaseDish ON BaseTMLCDish.DishID = BaseDish.UID INNER JOIN BaseDishType ON BaseDish.TypeID = BaseDishType.UID  WHERE BaseDish.IsEnable = 1 AND BaseDishType.IsEnable = 1";
                    else if (item.Equals("SysMedias"))
                        sql = "SELECT UID,ParentID,IsDefault,AddTime,AddUser,FilePath,MimeType,FileName,Memo FROM SysMedias WHERE ParentID IN (SELECT UID FROM BaseDish)";
                    else if (item.Equals("BaseDish"))
                        sql = "SELECT * FROM BaseDish WHERE IFNULL(IsSelfHelp,0) <> 1";
                    else if (item.Equals("BaseDishType"))
                        sql = "SELECT * FROM BaseDishType WHERE IFNULL(IsSelfHelp,0) <> 1";
                    result = DataManager.Instance.executeQuery(sql, null);
                    // A table with no result text gets no element at all, so clients must treat a
                    // missing element as no data.
                    if (string.IsNullOrWhiteSpace(result))
                        continue;
                    if (!string.IsNullOrEmpty(result))
                    {
                        childNode = xml.CreateNode(XmlNodeType.Element, item, null);
                        root.AppendChild(childNode);
                        // CDATA carries the query result text as-is instead of parsing it as
                        // markup.
                        cdata = xml.CreateCDataSection(result);
                        childNode.AppendChild(cdata);
                    }
                }

                strResult = xml.OuterXml;
            }
            catch (Exception ex)
            {
                Log.WriteLog("CaiPuInterface getBaseData():\r\n"+ex.ToString());
            }

            return strResult;
        }
        /// <summary>
        /// 提交订单数据
        /// </summary>
        /// <param name="jsonOrder">订单表记录JSON</param>
        /// <param name="jsonOrderZhuoTai">桌台订单表记录JSON</param>
        /// <param name="jsonOrderDishes">菜品订单表数组JSON</param>
        /// <param name="jsonPackageDishes">套餐细单数组JSON</param>
        /// <param name="jsonJieSuan">结算方式数据数组JSON</param>
        /// <param name="jsonOrderZheKou">订单折扣优惠数据数组JSON</param>
        /// <returns></returns>
        public string SongDanForMobileQianTai(string lsh, string orderID, string orderZhuoTaiID,
            string jsonOrder, string jsonOrderZhuoTai, string jsonOrderDishes, string jsonPackageDishes, string jsonJieSuan, string jsonOrderZheKou,
            string songDanUserID,
            string songDanUserName)
        {
            ResponsedResult result = new ResponsedResult();
            // Orders are refused until the front desk has a logged-in user.
            if (string.IsNullOrEmpty(Common.getCurrentUserID()))
            {
                result.errorInfo = "前台还未登录";
                return Common.serialToJson(result);
            }
            // A serial number already recorded is answered with success and nothing is inserted
            // again, so a repeated submission of the same order is not duplicated.
            if (!string.IsNullOrEmpty(lsh) && Common.containsLSH(lsh))
            {
                result.result = true;
                return Common.serialToJson(result);
            }
            string reason = "";
            // A non-null lookup means this order ID already exists at the front desk.
            Dictionary<string, object> dict = QianTai.getOrderInfo(orderID);
            if (dict != null)
            {
                result.errorInfo = "前台已存在该订单";
                return Common.serialToJson(result);
            }

            // No new orders are accepted once the daily balance is done.
            if (QianTai.isFinishDailyBalance())
            {
                result.errorInfo = ("您今天已经完成日结操作");
                return Common.serialToJson(result);
            }

            // Rows are written before submission and printing; on failure reason carries the
            // exception message from the insert.
            bool passed = addDataToTableForMobile(jsonOrder, jsonOrderZhuoTai, jsonOrderDishes, jsonPackageDishes, jsonJieSuan, jsonOrderZheKou, out reason);

            if (passed)
            {
                // The dish and package JSON arrays are passed again as dictionary lists for
                // submission and printing.
                bool flag = QianTai.SongDanAndPrint(orderID, orderZhuoTaiID, Common.ToDictionaryList(jsonOrderDishes), Common.ToDictionaryList(jsonPackageDishes), songDanUserID, songDanUserName);
                if (flag)
                {
                    // The serial number is recorded only after SongDanAndPrint succeeds.
                    Common.insertLSH(lsh, "");
                    result.result = true;
                    // When payments do not validate, the order is left open but result stays true.
                    if (!string.IsNullOrEmpty(jsonJieSuan))//快餐模式
                        if (validateJieSuanForFastPay(orderID))
                        {
                            bool finish = QianTai.FinishOrder(orderID);
                            if (finish)
                            {
                                // The checkout bill is generated and printed only after
                                // FinishOrder succeeded.
                                PrintMethod pm = new PrintMethod();
                                pm.generateJieZhangDan(orderID, false, false, false, false);
                                pm.printIt();
                            }
                        }
                }
            }
            else
            {
                result.errorInfo = reason;
                return Common.serialToJson(result);
            }
            return Common.serialToJson(result);
        }

        /// <summary>
        /// Parses a JSON array and returns each element as its own JSON text, the form insertTable
        /// takes; a non-array value fails the cast and, inside addDataToTableForMobile, rolls the
        /// transaction back.
        /// </summary>
        private string[] getStrArray(string jsonArrayStr)
        {
            JArray jarray =((JArray)JsonConvert.DeserializeObject(jsonArrayStr));
            string[] strArray = new string[jarray.Count];
            int index = 0;
            foreach (JToken i in jarray)
            {
                strArray[index++] = i.ToString();
            }
            return strArray;
        }

        private bool validateJieSuanForFastPay(string orderID)
        {
            // Sums DishPaidMoney over every dish row of the order, giving 0 when there are none;
            // single quotes in the ID are doubled.
            string sql = "SELECT IFNULL(sum(DishPaidMoney),0) as sum FROM OrderZhuoTaiDish WHERE OrderID = '" + (orderID ?? "").Replace("'", "''") + "'";
            decimal dishPaidMoney = decimal.Parse(DataManager.Instance.executeScalar(sql).ToString());
            Dictionary<string, object> orderInfo = QianTai.getOrderInfo(orderID);
            // Fast-pay validation requires paid amount = dish total − discount − rounding-off,
            // with both sides formatted by Common.decimalFormatter before comparing; for example
            // 100 − 10 − 0.5 = 89.5 passes only if OrderShiJiMoney is 89.5.
            return Common.decimalFormatter(decimal.Parse(orderInfo["OrderShiJiMoney"].ToString()))
                .Equals(Common.decimalFormatter((dishPaidMoney -
                decimal.Parse(orderInfo["OrderYouMianMoney"].ToString()) -
                decimal.Parse(orderInfo["OrderMoLingMoney"].ToString()))));
        }

        private bool addDataToTableForMobile(string jsonOrder,
            string jsonOrderZhuoTai, string jsonOrderDishes,
            string jsonPackageDishes, string jsonJieSuan,
            string jsonOrderZheKou,
            out string reason)
        {
            bool passed = false;
            reason = "";
            // The shared DataManager lock serialises this whole write with other holders of that
            // lock.
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = null;
                IDbTransaction transaction = null;
                try
                {
                    conn = DataManager.Instance.GetConnection();
                    // Every insert below runs through this command and so belongs to one
                    // transaction.
                    transaction = JavaScriptInterop.Instance.beginTrans(conn);
                    // OrderInfo goes in first, then OrderZhuoTai, then the dish rows; dish rows
                    // are required, while package and settlement rows are optional.
                    IDbCommand cmd = conn.CreateCommand();
                    cmd.Transaction = transaction;
                    //OrderInfo
                    DataManager.Instance.insertSingleRecord(cmd, "OrderInfo", jsonOrder);
                    //OrderZhuoTai
                    DataManager.Instance.insertSingleRecord(cmd, "OrderZhuoTai", jsonOrderZhuoTai);
                    //OrderZhuoTaiDish
                    DataManager.Instance.insertTable(cmd, "OrderZhuoTaiDish", getStrArray(jsonOrderDishes));
                    //OrderPackageDishDetail
                    if (!string.IsNullOrEmpty(jsonPackageDishes))
                    {
                        DataManager.Instance.insertTable(cmd, "OrderPackageDishDetail", getStrArray(jsonPackageDishes));
                    }
                    //OrderJieSuan
                    if (!string.IsNullOrEmpty(jsonJieSuan))
                    {
                        DataManager.Instance.insertTable(cmd, "OrderJieSuan", getStrArray(jsonJieSuan));
                    }

                    // Commits only after every insert succeeded; passed is set only past this
                    // point.
                    JavaScriptInterop.Instance.commitTrans(transaction);
                    passed = true;
                }
                catch (Exception ex)
                {
                    // Any failure undoes all rows of this order and hands the exception message
                    // back as reason.
                    JavaScriptInterop.Instance.rollbackTrans(transaction);
                    reason = ex.Message;
                    Log.WriteLog("MobileInterface SongDanForMobileQianTai():" + ex.ToString());
                }
                finally
                {
                    // The connection is closed whether the transaction committed or rolled back.
                    DataManager.Instance.CloseConnection(conn);
                }
            }

            return passed;
        }
    }
}
