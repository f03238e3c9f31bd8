/*
 * Gathers new rows from the local order history tables, plus a computed summary of the business
 * day, into one XML document. It uploads that document and records which rows were sent so later
 * runs skip them. UploadData drives the flow: canUploadData gates the run, and createXML marks
 * candidate UIDs in UploadedDataTmp under this host's name and serialises the rows.
 * Common.uploadData then sends the document, and handleUploadResult either promotes the marks into
 * UploadedData or discards them, then sets the static jzState. For the summary, getCurrentYYGK
 * runs before getPaidData and getUnpaidData, which reuse the paid and unpaid tables it caches in
 * instance fields. Other public methods upload current stock-out entries, a single preorder and
 * machine details, and prune old local rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Jayrock.Json;
using System.Xml;
using System.Web;
using Newtonsoft.Json;
using System.Linq;
using Com.Dalvedex.Data;
using AlsaTec.API;

namespace AlsaTec
{
    /// <summary>
    /// Instances hold per-run report state in the fields below. The upload status and the running
    /// guard are static and shared by every instance.
    /// </summary>
    public class UploadClass
    {
        /// <summary>
        /// Tables whose new rows createXML uploads, in this order. delRecords prunes the same
        /// tables on SQLite and handleSqlServerData archives them. Any table added here is touched
        /// by all three, so it needs UID and AddTime columns.
        /// </summary>
        protected List<String> tableList;
        /// <summary>
        /// Comma-separated list of quoted UIDs of paid rows whose IsWaiMai is 1. getCurrentYYGK and
        /// getPaidData build it the same way: for UIDs a and b it reads 'a','b', and with no such
        /// rows it holds the two-quote literal ''.
        /// </summary>
        private string repeatOrderIds;
        /// <summary>
        /// Paid-order list ending in a 合计 total row. getCurrentYYGK fills it and getPaidData reuses
        /// it, querying only while the field is still null. This makes the call order inside
        /// generateDQYYTable matter.
        /// </summary>
        private DataTable global_paidTable;
        /// <summary>
        /// Open-order list ending in a total row. getCurrentYYGK fills it and reads its total, and
        /// getUnpaidData reuses it, querying only while the field is null.
        /// </summary>
        private DataTable global_unPaidTable;

        /// <summary>
        /// Set while an upload runs so that a second UploadData call returns at once. It is static,
        /// so the guard covers every instance in the process, and its check-and-set happens under
        /// lockRef.
        /// </summary>
        public static bool isRunning = false;
        /// <summary>
        /// Upload status for callers to read. UploadData, handleUploadResult and initJZState write
        /// it, and it holds 无数据交账 until the first run changes it.
        /// </summary>
        public static E_JZ_STATUS jzState = E_JZ_STATUS.无数据交账;
        /// <summary>
        /// Guards only the check-and-set of isRunning. The database work itself is serialised by
        /// the object from DataManager.getLockedDataObject.
        /// </summary>
        protected static Object lockRef = new object();
        /// <summary>
        /// Remembers that an empty stock-out list has already been uploaded. uploadGuQingData
        /// therefore sends an empty list only once in a row, and after that only reports code 3
        /// until a non-empty list resets the flag.
        /// </summary>
        protected static bool hasUploadedEmptyGuQingData = false;

        public static void initJZState()
        {
            // Lets a caller show 交账中 before UploadData starts; UploadData sets the same value
            // itself once its checks pass.
            UploadClass.jzState = E_JZ_STATUS.交账中;
        }

        public UploadClass()
        {
            // 23 tables; createXML walks them in this order, so their elements appear under the
            // root in the same order whenever they have rows to send.
            tableList = new List<string>()
            {
                "HisOrderBanCi",
                "HisOrderFanJieSuan",
                "HisOrderGuQing",
                "HisOrderInfo",
                "HisOrderJieSuan",
                "HisOrderPackageDishDetail",
                "HisOrderTuiCaiDish",
                "HisOrderZengSongDish",
                "HisOrderZheKou",
                "HisOrderZhuoTai",
                "HisOrderZhuoTaiDish",
                "HisOrderWaiMaiAddress",
                "DailyBalanceRecord",
                "HisRefusedWaiMaiOrder",
                "HisPreordain",
                "TransferDishRecord",
                "HisPreordainBanquet",
                "HisOrderShouQuanRecords",
                "CCOrderDish",
                "CCCheckDish",
                "CCCheckDishDetail",
                "StoreDeposit",
                "StoreDepositBackIdea",
            };
        }

        /// <summary>
        /// Builds the upload document and reports success through isCompleteGenerateXML. Any
        /// failure while marking or reading tables clears the flag, but a failure in the daily
        /// summary is only logged and leaves it true. With a null or empty banCiID every table uses
        /// a 31-day AddTime window; with a shift ID most order tables are narrowed to that shift. A
        /// document is returned in every case, possibly part-filled, so callers must check the flag
        /// before using it.
        /// </summary>
        public XmlDocument createXML(string banCiID, out bool isCompleteGenerateXML)
        {
            isCompleteGenerateXML = true;
            // Doubles single quotes so the shift ID can sit inside the quoted SQL literals built
            // below; a'b becomes a''b.
            if (banCiID != null) banCiID = banCiID.Replace("'", "''");
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml("<?xml version='1.0' encoding='utf-8'?><root></root>");
            XmlElement root = xmlDoc.DocumentElement;
            try
            {
                // Holds the shared data lock for the whole mark-and-read pass, so
                // handleUploadResult and other holders of the lock cannot change UploadedDataTmp
                // or UploadedData partway through.
                lock (DataManager.getLockedDataObject())
                {
                    IDbConnection cnn = DataManager.Instance.GetConnection();

                    // One command object is created here and passed to every query of this pass,
                    // including all the summary builders.
                    IDbCommand cmd = cnn.CreateCommand();
                    try
                    {
                        //先删除导出记录表
                        if (!DataManager.Instance.ExecuteNonQuery(cmd, "DELETE FROM UploadedDataTmp WHERE Client = '" + Common.GetHostName() + "'"))
                        {
                            // Stops before any table is read. Otherwise marks left by an earlier
                            // run of this host would remain in UploadedDataTmp and be promoted to
                            // UploadedData together with this run's rows.
                            throw new Exception("生成上传数据时，删除临时上传记录表出错");
                        }

                        string maxAddTimeStr;
                        // Rows whose AddTime is more than 31 days back are not picked up by the
                        // window queries; at noon on day 40 the cut-off is noon on day 9.
                        maxAddTimeStr = DateTime.Now.AddDays(-31).ToString("yyyy-MM-ddTHH:mm:ss");
                        // Tables are handled in tableList order, and each appends its own element
                        // only when it has new rows.
                        foreach (String tableName in tableList)
                        {
                            // The insert marks, under this host's name, exactly the UIDs that the
                            // following select returns. Both statements share one WHERE clause so
                            // that their row counts can be compared afterwards.
                            string insertCmd = "INSERT INTO UploadedDataTmp(UID,Client) SELECT UID,'" + Common.GetHostName() + "' FROM " + tableName + " WHERE UID NOT IN (SELECT UID FROM UploadedData) AND AddTime >= '" + maxAddTimeStr + "'";
                            string queryCmd = "SELECT * FROM " + tableName + " with(nolock) WHERE UID NOT IN (SELECT UID FROM UploadedData) AND AddTime >= '" + maxAddTimeStr + "'";
                            // With a shift ID, HisOrderInfo is narrowed to that shift and
                            // HisOrderBanCi to the shift row itself. The other order-linked tables
                            // keep only rows whose OrderID belongs to that shift's orders. The ten
                            // tables excluded in the last condition keep the 31-day window.
                            if (!string.IsNullOrEmpty(banCiID))
                            {
                                if (tableName.Equals("HisOrderInfo"))
                                {
                                    insertCmd = "INSERT INTO UploadedDataTmp(UID,Client) SELECT UID,'" + Common.GetHostName() + "' FROM " + tableName + " WHERE UID NOT IN (SELECT UID FROM UploadedData) AND BanCiHaoID = '" + banCiID + "'";
                                    queryCmd = "SELECT * FROM " + tableName + " with(nolock) WHERE UID NOT IN (SELECT UID FROM UploadedData) AND BanCiHaoID = '" + banCiID + "'";
                                }
                                else if (tableName.Equals("HisOrderBanCi"))
                                {
                                    insertCmd = "INSERT INTO UploadedDataTmp(UID,Client) SELECT UID,'" + Common.GetHostName() + "' FROM " + tableName + " WHERE UID NOT IN (SELECT UID FROM UploadedData) AND UID = '" + banCiID + "'";
                                    queryCmd = "SELECT * FROM " + tableName + " with(nolock) WHERE UID NOT IN (SELECT UID FROM UploadedData) AND UID = '" + banCiID + "'";
                                }
                                else if (!tableName.Equals("HisOrderGuQing") && !tableName.Equals("DailyBalanceRecord")
                                    && !tableName.Equals("HisPreordain") && !tableName.Equals("TransferDishRecord") && !tableName.Equals("HisPreordainBanquet")
                                    && !tableName.Equals("CCOrderDish") && !tableName.Equals("CCCheckDish") && !tableName.Equals("CCCheckDishDetail")
                                    && !tableName.Equals("StoreDeposit") && !tableName.Equals("StoreDepositBackIdea"))
                                {
                                    insertCmd = "INSERT INTO UploadedDataTmp(UID,Client) SELECT UID,'" + Common.GetHostName() + "' FROM " + tableName + " WHERE UID NOT IN (SELECT UID FROM UploadedData) AND OrderID IN (SELECT UID FROM HisOrderInfo WHERE BanCiHaoID = '" + banCiID + "')";
                                    queryCmd = "SELECT * FROM " + tableName + " with(nolock) WHERE UID NOT IN (SELECT UID FROM UploadedData) AND OrderID IN (SELECT UID FROM HisOrderInfo WHERE BanCiHaoID = '" + banCiID + "')";
                                }
                            }

                            // This helper signals failure with -1; zero is a normal result when
                            // nothing new exists and does not stop the pass.
                            int effectRowCount = DataManager.Instance.ExecuteNonQueryWithInfluenceNumber(cmd, insertCmd);
                            if (effectRowCount == -1)//-1为执行失败
                            {
                                throw new Exception("生成上传数据时，插入临时上传记录表出错");
                            }

                            // A null table means the select failed, which aborts the pass in the
                            // same way as a failed insert.
                            DataTable queryTable = DataManager.Instance.executeQuery(cmd, queryCmd, null);
                            if (queryTable == null)
                            {
                                throw new Exception("生成上传数据时，筛选数据异常，sql:" + queryCmd);
                            }

                            // If rows were added between the insert and the select, the marks and
                            // the uploaded rows would disagree, so the whole pass is abandoned.
                            // For example, 5 rows marked but 6 selected throws, and the catch
                            // below clears UploadedDataTmp.
                            if (effectRowCount != queryTable.Rows.Count)
                            {
                                throw new Exception("生成上传数据时，筛选数据不一致，sql:" + queryCmd);
                            }

                            string tableJosn = SqlLiteHelper.DateTableToJson(queryTable, true);
                            // Tables with no new rows add no element. If nothing is new at all,
                            // the root stays empty and UploadData reports 无数据交账 without sending
                            // anything.
                            if ((queryTable.Rows.Count > 0) && !string.IsNullOrWhiteSpace(tableJosn) && !"[]".Equals(tableJosn) && !string.IsNullOrEmpty(tableJosn))
                            {
                                // Each element is named after its table and holds that table's
                                // rows as JSON inside a CDATA section.
                                XmlNode tableNode = xmlDoc.CreateNode(XmlNodeType.Element, tableName, null);
                                root.AppendChild(tableNode);

                                XmlCDataSection tableCDATA = xmlDoc.CreateCDataSection(tableJosn);
                                tableNode.AppendChild(tableCDATA);
                            }
                        }

                        // The summary has its own try, so a failure there is logged without
                        // clearing isCompleteGenerateXML. The table data is still uploaded, just
                        // without a DQYYGK element.
                        try
                        {
                            DataTable dqyyDt = generateDQYYTable(cmd);
                            string dqyytableJosn = SqlLiteHelper.DateTableToJson(dqyyDt, true);
                            if (!string.IsNullOrWhiteSpace(dqyytableJosn) && !"[]".Equals(dqyytableJosn) && !string.IsNullOrEmpty(dqyytableJosn))
                            {
                                // The summary goes into its own DQYYGK element, after every table
                                // element.
                                XmlNode dqyyNode = xmlDoc.CreateNode(XmlNodeType.Element, "DQYYGK", null);
                                root.AppendChild(dqyyNode);

                                XmlCDataSection tableCDATA = xmlDoc.CreateCDataSection(dqyytableJosn);
                                dqyyNode.AppendChild(tableCDATA);
                            }
                        }
                        catch (Exception exce_dq)
                        {
                            Log.WriteLog("UploadClass createXML():生成当日营业概况\r\n" + exce_dq.ToString());
                        }
                    }
                    catch (Exception e)
                    {
                        isCompleteGenerateXML = false;
                        Log.WriteLog("生成上传数据出错 UploadClass createXML():generateTable:" + e.ToString());

                        // On failure, every row of UploadedDataTmp is removed, not only this
                        // host's, so no partial marks remain to be promoted later.
                        DataManager.Instance.ExecuteNonQuery(cmd, "DELETE FROM UploadedDataTmp");
                    }
                    finally
                    {
                        // Runs whether or not marking failed, and still inside the data lock.
                        DataManager.Instance.CloseConnection(cnn);
                    }
                }
            }
            catch (Exception e)
            {
                // Catches failures outside the inner try, such as getting the connection, and
                // clears the flag so the caller does not upload.
                isCompleteGenerateXML = false;
                Log.WriteLog("UploadClass createXML():" + e.ToString());
            }

            return xmlDoc;
        }

        /// <summary>
        /// Schema of the single summary row sent as DQYYGK: store identity, one Base64 JSON text
        /// per report section, and the build time.
        /// </summary>
        protected DataTable createDQYYTable()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("UID", Type.GetType("System.String")));
            dt.Columns.Add(new DataColumn("GroupID", Type.GetType("System.Int32")));
            dt.Columns.Add(new DataColumn("StoreID", Type.GetType("System.Int32")));
            dt.Columns.Add(new DataColumn("DBID", Type.GetType("System.String")));
            dt.Columns.Add(new DataColumn("GKContent", Type.GetType("System.String")));
            dt.Columns.Add(new DataColumn("FJSContent", Type.GetType("System.String")));
            dt.Columns.Add(new DataColumn("TDContent", Type.GetType("System.String")));
            dt.Columns.Add(new DataColumn("ZSContent", Type.GetType("System.String")));
            dt.Columns.Add(new DataColumn("BCContent", Type.GetType("System.String")));
            dt.Columns.Add(new DataColumn("PaidContent", Type.GetType("System.String")));
            dt.Columns.Add(new DataColumn("UnpaidContent", Type.GetType("System.String")));
            dt.Columns.Add(new DataColumn("UpdateTime", Type.GetType("System.DateTime")));

            return dt;
        }

        /// <summary>
        /// Builds one summary row for the current business day, or returns the table without rows
        /// when SysStoreInfo has none. The day bounds come from the enabled meal periods; they are
        /// computed once here and passed to each section builder.
        /// </summary>
        protected DataTable generateDQYYTable(IDbCommand cmd)
        {
            DataTable dt = createDQYYTable();
            DataRow dr = dt.NewRow();

            // The store row supplies GroupID and StoreID; without it, no summary row is made.
            DataTable st = DataManager.Instance.executeQuery(cmd, "SELECT * FROM SysStoreInfo", null);
            if (!object.Equals(st, null) && st.Rows.Count > 0)
            {
                // Only the first SysStoreInfo row is used. int.Parse throws if GroupID or UID is
                // not numeric, and createXML then logs this as a summary failure.
                dr["GroupID"] = int.Parse(st.Rows[0]["GroupID"].ToString());
                dr["StoreID"] = int.Parse(st.Rows[0]["UID"].ToString());
            }
            else
            {
                return dt;
            }

            // Both bounds are computed once here so that every section covers the same window.
            DateTime d = getStartTime(cmd);
            DateTime d2 = getEndTime(cmd);

            // A new random UID in 32-hex-digit form (format N) is made on each build, so each
            // upload carries a fresh summary row.
            dr["UID"] = Guid.NewGuid().ToString("N");
            // DBNum from the local parameters, or 1 when it is not set.
            dr["DBID"] = Common.getLocalParamsValue("DBNum", "1");
            // getCurrentYYGK must run before getPaidData and getUnpaidData. It fills
            // global_paidTable and global_unPaidTable, which those two reuse instead of querying
            // again.
            dr["GKContent"] = getCurrentYYGK(cmd, d, d2);
            dr["FJSContent"] = getCurrentFJS(cmd, d, d2);
            dr["TDContent"] = getCurrentTD(cmd, d, d2);
            dr["ZSContent"] = getCurrentZS(cmd, d, d2);
            dr["BCContent"] = getBanCiData(cmd, d, d2);
            dr["PaidContent"] = getPaidData(cmd, d, d2);
            // Open orders have no time window: every currently open order is reported.
            dr["UnpaidContent"] = getUnpaidData(cmd);

            // The formatted text is assigned to a DateTime column, so DataRow converts it back to
            // a DateTime.
            dr["UpdateTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            
            dt.Rows.Add(dr);
            dt.AcceptChanges();
            return dt;
        }

        /// <summary>
        /// Computes the business-day totals for orders settled within [begin, end] plus currently
        /// open orders, and returns them as Base64 of a one-row JSON table. As a side effect it
        /// refreshes global_paidTable, global_unPaidTable and repeatOrderIds. Every SUM is wrapped
        /// in IFNULL, so an empty day still yields a row of zeros and the Rows[0] parses below
        /// succeed.
        /// </summary>
        protected string getCurrentYYGK(IDbCommand cmd, DateTime begin, DateTime end)
        {
            decimal yuanshijiner;
            decimal zhekouheyouyianmoli;
            decimal shishoujine;
            decimal tuicaijine;
            decimal zengsongjine;
            decimal waifanzhangdanjine;

            int yijiesuanxingfangzhang;
            int yijiesuanxingfangren;
            int zhuanzixingfangzhang;
            int zhuanzixingfangren;
            int kaitaizhang = 0;
            int kaitairen;

            decimal fanjiesuanjinen;
            decimal zongyingyee;   //总营业额

            // Both bounds are inclusive, because every query here uses BETWEEN.
            string begins = begin.ToString("yyyy-MM-ddTHH:mm:ss");
            string ends = end.ToString("yyyy-MM-ddTHH:mm:ss");
            // Settled orders are selected by JieSuanTime, not AddTime, so an order opened before
            // the window but settled within it still counts.
            string sql = "SELECT IFNULL(SUM(OrderYuanShiMoney),0) OrderYuanShiMoney, "
                        + " IFNULL(SUM(OrderZheKouMoney),0) OrderZheKouMoney, "
                        + " IFNULL(SUM(OrderYouMianMoney),0) OrderYouMianMoney, "
                        + " IFNULL(SUM(OrderMoLingMoney),0) OrderMoLingMoney, "
                        + " IFNULL(SUM(OrderShiJiMoney),0) OrderShiJiMoney "
                        + " FROM HisOrderInfo "
                        + " WHERE JieSuanTime BETWEEN '" + begins + "' AND '" + ends + "'";
            // An aggregate without GROUP BY returns exactly one row, so Rows[0] exists even when
            // no order matches.
            DataTable dt = DataManager.Instance.executeQuery(cmd, sql, null);
            yuanshijiner = decimal.Parse(dt.Rows[0]["OrderYuanShiMoney"].ToString());
            // Discount, waiver and rounding amounts are added into one figure; sums of 10, 5 and
            // 0.5 give 15.5.
            zhekouheyouyianmoli = decimal.Parse(dt.Rows[0]["OrderZheKouMoney"].ToString()) + decimal.Parse(dt.Rows[0]["OrderYouMianMoney"].ToString()) + decimal.Parse(dt.Rows[0]["OrderMoLingMoney"].ToString());
            shishoujine = decimal.Parse(dt.Rows[0]["OrderShiJiMoney"].ToString());

            // Open dine-in orders, leaving out Source 1 and 404. This first value is replaced
            // later by the unpaid table's total row whenever that row can be read.
            sql = "SELECT IFNULL(SUM(OrderYuanShiMoney),0) OrderYuanShiMoney FROM OrderInfo where OrderInfo.IsWaiMai = 0 and OrderInfo.Source<>1 and OrderInfo.Source<>404";

            // Runs through JavaScriptInterop's executeQuerySpecial instead of DataManager, on the
            // same command.
            DataTable dt7 = JavaScriptInterop.Instance.executeQuerySpecial(cmd, sql, null);
            waifanzhangdanjine = decimal.Parse(dt7.Rows[0]["OrderYuanShiMoney"].ToString());
            // Returned-dish value is price times returned quantity. An outer SUM runs over a UNION
            // of two sums: settled orders in the window, and all open orders.
            sql = "SELECT IFNULL(SUM(TuiCaiPrice),0) TuiCaiPrice FROM ("
                + "SELECT IFNULL(SUM(DishPrice * DishTuiCaiNum),0) TuiCaiPrice "
                + "FROM HisOrderZhuoTaiDish "
                + "JOIN HisOrderInfo "
                + "ON HisOrderZhuoTaiDish.OrderID = HisOrderInfo.UID "
                + "WHERE  HisOrderInfo.JieSuanTime "
                + "BETWEEN '" + begins + "' AND '" + ends + "' "
                + "UNION "
                + " SELECT IFNULL(SUM(DishPrice * DishTuiCaiNum),0) TuiCaiPrice "
                + " FROM OrderZhuoTaiDish join OrderInfo on OrderZhuoTaiDish.OrderID = OrderInfo.UID where OrderInfo.Source<>1 and OrderInfo.Source<>404" +
                ") as t";
            dt = DataManager.Instance.executeQuery(cmd, sql, null);
            tuicaijine = decimal.Parse(dt.Rows[0]["TuiCaiPrice"].ToString());

            // Same two-part shape as the returned-dish total, using the gifted quantity instead.
            sql = "SELECT IFNULL(SUM(ZengSongPrice),0) ZengSongPrice "
                + "FROM ("
                + "SELECT IFNULL(SUM(DishPrice * DishZengSongNum),0) ZengSongPrice "
                + "FROM HisOrderZhuoTaiDish "
                + "JOIN HisOrderInfo "
                + "ON HisOrderZhuoTaiDish.OrderID = HisOrderInfo.UID "
                + "WHERE  HisOrderInfo.JieSuanTime "
                + "BETWEEN '" + begins + "' AND '" + ends + "' "
                + "UNION "
                + " SELECT IFNULL(SUM(DishPrice * DishZengSongNum),0) ZengSongPrice FROM OrderZhuoTaiDish join OrderInfo on OrderZhuoTaiDish.OrderID = OrderInfo.UID where OrderInfo.Source<>1 and OrderInfo.Source<>404" +
                " ) as t";
            dt = DataManager.Instance.executeQuery(cmd, sql, null);
            zengsongjine = decimal.Parse(dt.Rows[0]["ZengSongPrice"].ToString());

            // Both dialects build the same paid list. SQL Server uses dbo merge functions where
            // SQLite uses group_concat, with 、 between table names and @@ between payment names
            // and amounts. A 合计 row dated 1900-01-01 is appended, so the descending AddTime sort
            // always places it last.
            if (DataManager.usingSqlServer)
            {
                sql = @"
select * from (
select hoi.UID,hoi.OrderCode,t.ZhuoTaiName,hoi.AddTime,t.ZTPeopleNum,hoi.OrderShiJiMoney,t1.ZengSongPrice,hoi.OrderZheKouMoney,hoi.OrderMoLingMoney,hoi.OrderYouMianMoney 
,hoi.AddName as JieSuanUserName,hoi.IsWaiMai,hojs.CWKMNames,hojs.CWKMMoneys 
 from HisOrderInfo hoi 
 join 
 (select sum(ZTPeopleNum) as ZTPeopleNum, OrderID,dbo.MergeHisOrderZhuoTaiZhuoTai(OrderID) AS ZhuoTaiName from HisOrderZhuoTai t group by t.OrderID) t 
 on hoi.UID = 
 t.OrderID 
 left join (SELECT IFNULL(SUM(DishPrice * DishZengSongNum),0) ZengSongPrice ,OrderID FROM HisOrderZhuoTaiDish group by OrderID)t1 on hoi.UID = 
 t1.OrderID 
 join 
 (select dbo.MergeHisOrderJieSuanCWKMNames(OrderID) AS CWKMNames , dbo.MergeHisOrderJieSuanCWKMMoneys(OrderID) AS CWKMMoneys , 
 hojs.OrderID from 
 (select OrderID,CWKMName,sum(ShiShouMoney)as ShiShouMoney from HisOrderJieSuan group by OrderID ,CWKMName) hojs group by OrderID ) 
 hojs on hojs.OrderID = t.OrderID 
 where hoi.JieSuanTime BETWEEN '" + begins + "' AND '" + ends + "' " +
 @"union all
 select '' as UID,'合计' as OrderCode ,''as ZhuoTaiName,'1900-01-01 00:00:00' as AddTime ,sum(t.ZTPeopleNum) as ZTPeopleNum,sum(t.OrderShiJiMoney) as OrderShiJiMoney,sum(t.ZengSongPrice) as ZengSongPrice,sum(t.OrderZheKouMoney) as OrderZheKouMoney,sum(t.OrderMoLingMoney) as OrderMoLingMoney,sum(t.OrderYouMianMoney) as OrderYouMianMoney,
'' as JieSuanUserName ,0 as IsWaiMai,'' as CWKMNames,'' as CWKMMoneys 
 from (select hoi.UID,hoi.OrderCode,t.ZhuoTaiName,hoi.AddTime,t.ZTPeopleNum,hoi.OrderShiJiMoney,t1.ZengSongPrice,hoi.OrderZheKouMoney,hoi.OrderMoLingMoney,hoi.OrderYouMianMoney 
,hoi.AddName as JieSuanUserName,hojs.CWKMNames,hojs.CWKMMoneys 
 from HisOrderInfo hoi 
 join 
 (select sum(ZTPeopleNum) as ZTPeopleNum, OrderID,dbo.MergeHisOrderZhuoTaiZhuoTai(OrderID) AS ZhuoTaiName from HisOrderZhuoTai t group by t.OrderID) t 
 on hoi.UID = 
 t.OrderID 
 left join (SELECT IFNULL(SUM(DishPrice * DishZengSongNum),0) ZengSongPrice ,OrderID FROM HisOrderZhuoTaiDish group by OrderID)t1 on hoi.UID = 
 t1.OrderID 
 join 
 (select dbo.MergeHisOrderJieSuanCWKMNames(OrderID) AS CWKMNames , dbo.MergeHisOrderJieSuanCWKMMoneys(OrderID) AS CWKMMoneys , 
 hojs.OrderID from 
 (select OrderID,CWKMName,sum(ShiShouMoney)as ShiShouMoney from HisOrderJieSuan group by OrderID ,CWKMName) hojs group by OrderID) 
 hojs on hojs.OrderID = t.OrderID 
 where hoi.JieSuanTime BETWEEN '" + begins + "' AND '" + ends + "') t) f order by f.AddTime desc";
            }
            else
            {
                sql = @"
with tmp as 
(
select hoi.UID,hoi.OrderCode,t.ZhuoTaiName,hoi.AddTime,t.ZTPeopleNum,hoi.OrderShiJiMoney,t1.ZengSongPrice,hoi.OrderZheKouMoney,hoi.OrderMoLingMoney,hoi.OrderYouMianMoney 
,hoi.AddName as JieSuanUserName,hoi.IsWaiMai,hojs.CWKMNames,hojs.CWKMMoneys 
 from HisOrderInfo hoi join 
 (select sum(ZTPeopleNum) as ZTPeopleNum, OrderID,group_concat( ZhuoTaiName  , '、' ) AS ZhuoTaiName from HisOrderZhuoTai t group by t.OrderID) t 
 on hoi.UID = 
 t.OrderID 
 left join (SELECT IFNULL(SUM(DishPrice * DishZengSongNum),0) ZengSongPrice ,OrderID FROM HisOrderZhuoTaiDish group by OrderID)t1 on hoi.UID = 
 t1.OrderID 
 join 
 (select group_concat( CWKMName , '@@' ) AS CWKMNames , group_concat( ShiShouMoney , '@@' ) AS CWKMMoneys , 
 hojs.OrderID from 
 (select OrderID,CWKMName,sum(ShiShouMoney)as ShiShouMoney from HisOrderJieSuan group by OrderID ,CWKMName) hojs group by hojs.orderid ) 
 hojs on hojs.OrderID = t.OrderID 
 where hoi.JieSuanTime BETWEEN '" + begins + "' AND '" + ends + "' " +
 @"
 )
select * from
(
select *  from tmp
union all 
select '' as UID,'合计' as OrderCode ,''as ZhuoTaiName,'1900-01-01 00:00:00' as AddTime ,sum(t.ZTPeopleNum) as ZTPeopleNum,sum(t.OrderShiJiMoney) as OrderShiJiMoney,sum(t.ZengSongPrice) as ZengSongPrice,sum(t.OrderZheKouMoney) as OrderZheKouMoney,sum(t.OrderMoLingMoney) as OrderMoLingMoney,sum(t.OrderYouMianMoney) as OrderYouMianMoney,
'' as JieSuanUserName ,0 as IsWaiMai,'' as CWKMNames,'' as CWKMMoneys 
 from tmp t ) f order by f.AddTime desc
";
            }
            // Kept in the field so that getPaidData can reuse it without a second query.
            global_paidTable = DataManager.Instance.executeQuery(cmd, sql, null);

            repeatOrderIds = "";

            // Collects the quoted UIDs of 外卖 rows. The leading comma left by the first append is
            // cut below, so ,'a','b' becomes 'a','b'.
            if (global_paidTable.Rows.Count > 0)
            {
                // IsWaiMai is compared as text, so only a value whose string form is 1 counts; the
                // 合计 row carries 0 and never matches.
                for (int i = 0; i < global_paidTable.Rows.Count; i++)
                {
                    string IsWaiMai = global_paidTable.Rows[i]["IsWaiMai"].ToString();
                    if (IsWaiMai.Equals("1"))//外卖单
                    {
                        string UID = global_paidTable.Rows[i]["UID"].ToString();
                        repeatOrderIds = repeatOrderIds + ",'" + UID + "'";
                    }
                }
            }
            if (repeatOrderIds.Length > 0)
            {
                repeatOrderIds = repeatOrderIds.Substring(1);
            }
            else
            {
                repeatOrderIds = "''";
            }

            // List of open dine-in orders with a total row. In the SQL Server text that row's UID
            // is 合计; in the SQLite text it is blank.
            if (DataManager.usingSqlServer)
            {
                sql = @"select * from (select oi.UID, oi.OrderCode,t.ZhuoTaiName,oi.AddTime,t.ZTPeopleNum ,IFNULL(t1.ZengSongPrice,0) ZengSongPrice,oi.OrderYuanShiMoney from OrderInfo oi join 
(select sum(ZTPeopleNum) as ZTPeopleNum, OrderID,dbo.MergeOrderZhuoTaiZhuoTaiWithComma(OrderID) as ZhuoTaiName  from OrderZhuoTai t group by t.OrderID) t on oi.UID = 
 t.OrderID left join (SELECT IFNULL(SUM(DishPrice * DishZengSongNum),0) ZengSongPrice ,OrderID FROM OrderZhuoTaiDish group by OrderID)t1 on oi.UID =
 t1.OrderID where oi.IsWaiMai = 0 and oi.Source<>1 " +
 @" union all
select '合计' as UID ,'合计' as OrderCode,'' as ZhuoTaiName ,'1900-01-01 00:00:00' as AddTime ,IFNULL(sum(tmp.ZTPeopleNum),0) as ZTPeopleNum,IFNULL(sum(tmp.ZengSongPrice),0) as ZengSongPrice,IFNULL(sum(tmp.OrderYuanShiMoney),0) as OrderYuanShiMoney from (select oi.UID, oi.OrderCode,t.ZhuoTaiName,oi.AddTime,t.ZTPeopleNum ,t1.ZengSongPrice,oi.OrderYuanShiMoney from OrderInfo oi join
 (select sum(ZTPeopleNum) as ZTPeopleNum, OrderID,dbo.MergeOrderZhuoTaiZhuoTaiWithComma(OrderID) as ZhuoTaiName   from OrderZhuoTai t group by t.OrderID) t on oi.UID = 
 t.OrderID left join (SELECT IFNULL(SUM(DishPrice * DishZengSongNum),0) ZengSongPrice ,OrderID FROM OrderZhuoTaiDish group by OrderID)t1 on oi.UID =
 t1.OrderID where oi.IsWaiMai = 0 and oi.Source<>1 ) tmp) f order by f.AddTime desc";
            }
            else
            {
                sql = @"
with tmp as (select oi.UID, oi.OrderCode,t.ZhuoTaiName,oi.AddTime,t.ZTPeopleNum ,IFNULL(t1.ZengSongPrice,0) ZengSongPrice ,oi.OrderYuanShiMoney from OrderInfo oi join 
(select sum(ZTPeopleNum) as ZTPeopleNum, OrderID,group_concat(ZhuoTaiName,'、') as ZhuoTaiName  from OrderZhuoTai t group by t.OrderID) t on oi.UID = 
 t.OrderID left join (SELECT IFNULL(SUM(DishPrice * DishZengSongNum),0) ZengSongPrice ,OrderID FROM OrderZhuoTaiDish group by OrderID)t1 on oi.UID =
 t1.OrderID where oi.IsWaiMai = 0 and oi.Source<>1 " +
 @") select * from
(select * from tmp
union all
select '' as UID ,'合计' as OrderCode,'' as ZhuoTaiName ,'1900-01-01 00:00:00' as AddTime ,sum(tmp.ZTPeopleNum) as ZTPeopleNum,sum(tmp.ZengSongPrice) as ZengSongPrice,sum(tmp.OrderYuanShiMoney) as OrderYuanShiMoney from tmp ) f order by f.AddTime desc
";
            }
            // Kept in the field for getUnpaidData, which reuses it.
            global_unPaidTable = DataManager.Instance.executeQuery(cmd, sql, null);
            try
            {
                // The total row's 1900-01-01 AddTime sorts it last in descending order, so this
                // reads the total original amount of open orders. If the table has no rows or the
                // value does not parse, the exception is swallowed and the earlier OrderInfo sum
                // stays.
                waifanzhangdanjine = decimal.Parse(global_unPaidTable.Rows[global_unPaidTable.Rows.Count - 1]["OrderYuanShiMoney"].ToString());
            }
            catch (Exception)
            { 
            
            }
            // Counts the table rows of orders settled in the window, together with their guests.
            // Each order-table row counts once, so an order spread over two tables counts 2.
            sql = "SELECT IFNULL(COUNT(*),0) C,IFNULL(SUM(HisOrderZhuoTai.ZTPeopleNum),0) P FROM HisOrderZhuoTai "
                + " JOIN HisOrderInfo "
                + " ON HisOrderZhuoTai.OrderID = HisOrderInfo.UID "
                + " WHERE HisOrderInfo.JieSuanTime "
                + " BETWEEN '" + begins + "' AND '" + ends + "'";
            // Table rows of settled orders are placed in the window by their order's settlement
            // time.
            dt = DataManager.Instance.executeQuery(cmd, sql, null);
            yijiesuanxingfangzhang = int.Parse(dt.Rows[0]["C"].ToString());
            yijiesuanxingfangren = int.Parse(dt.Rows[0]["P"].ToString());

            // Same count for open orders, without a time window and excluding Source 1 and 404.
            sql = "SELECT IFNULL(COUNT(*),0) C,IFNULL(SUM(ZTPeopleNum),0) P FROM OrderZhuoTai join OrderInfo on OrderZhuoTai.OrderID = OrderInfo.UID where OrderInfo.Source<>1 and OrderInfo.Source<>404";
            dt = DataManager.Instance.executeQuery(cmd, sql, null);
            zhuanzixingfangzhang = int.Parse(dt.Rows[0]["C"].ToString());
            zhuanzixingfangren = int.Parse(dt.Rows[0]["P"].ToString());

            // Tables opened is the sum of open and settled counts; 12 settled and 3 open give 15,
            // and guests are added the same way.
            kaitaizhang = zhuanzixingfangzhang + yijiesuanxingfangzhang;
            kaitairen = zhuanzixingfangren + yijiesuanxingfangren;

            // Total turnover adds the settled orders' original amount to the open orders' amount;
            // 5000 settled plus 800 open gives 5800.
            zongyingyee = yuanshijiner + waifanzhangdanjine;

            // Reverse-settlement money comes from three parts: records on open orders, records on
            // orders settled in the window, and history records whose order is open again. Only
            // records whose AddUser exists in SysGroupUser are counted.
            sql = "SELECT IFNULL(SUM (FanJieSuanMoney),0) FanJieSuanMoney " +
                            " from " +
                            "( SELECT IFNULL(SUM (OrderFanJieSuan.FanJieSuanMoney),0) FanJieSuanMoney " +
                            " FROM OrderFanJieSuan, OrderInfo, SysGroupUser  " +
                            " WHERE OrderInfo.UID = OrderFanJieSuan.OrderID  " +
                            " AND OrderFanJieSuan.AddUser = SysGroupUser.UID  " +
                            " UNION " +
                            " SELECT IFNULL(SUM (HisOrderFanJieSuan.FanJieSuanMoney),0) FanJieSuanMoney " +
                            " FROM HisOrderFanJieSuan, HisOrderInfo, SysGroupUser  " +
                            " WHERE HisOrderInfo.UID = HisOrderFanJieSuan.OrderID  " +
                            " AND HisOrderFanJieSuan.AddUser = SysGroupUser.UID  " +
                            " AND HisOrderInfo.JieSuanTime " +
                            " BETWEEN '" + begins + "' AND '" + ends + "' " +
                            " UNION " +
                            " SELECT IFNULL(SUM (HisOrderFanJieSuan.FanJieSuanMoney),0) FanJieSuanMoney " +
                            " FROM HisOrderFanJieSuan, OrderInfo, SysGroupUser  " +
                            " WHERE OrderInfo.UID = HisOrderFanJieSuan.OrderID  " +
                            " AND HisOrderFanJieSuan.AddUser = SysGroupUser.UID) t";
            dt = DataManager.Instance.executeQuery(cmd, sql, null);
            fanjiesuanjinen = decimal.Parse(dt.Rows[0]["FanJieSuanMoney"].ToString());
            // One-row result table; its column types keep amounts as decimals and counts as
            // integers in the JSON.
            DataTable dt2 = new DataTable();
            DataColumn dcYWCYYE = new DataColumn("YWCYYE", Type.GetType("System.Decimal"));
            dt2.Columns.Add(dcYWCYYE);
            DataColumn dcYMHZK = new DataColumn("YMHZK", Type.GetType("System.Decimal"));
            dt2.Columns.Add(dcYMHZK);
            DataColumn dcSSE = new DataColumn("SSE", Type.GetType("System.Decimal"));
            dt2.Columns.Add(dcSSE);
            DataColumn dcTDJE = new DataColumn("TDJE", Type.GetType("System.Decimal"));
            dt2.Columns.Add(dcTDJE);
            DataColumn dcZDJE = new DataColumn("ZDJE", Type.GetType("System.Decimal"));
            dt2.Columns.Add(dcZDJE);
            DataColumn dcWFZDJE = new DataColumn("WFZDJE", Type.GetType("System.Decimal"));
            dt2.Columns.Add(dcWFZDJE);
            DataColumn dcYJSXFZ = new DataColumn("YJSXFZ", Type.GetType("System.Int32"));
            dt2.Columns.Add(dcYJSXFZ);
            DataColumn dcYJSXFR = new DataColumn("YJSXFR", Type.GetType("System.Int32"));
            dt2.Columns.Add(dcYJSXFR);
            DataColumn dcZZXFZ = new DataColumn("ZZXFZ", Type.GetType("System.Int32"));
            dt2.Columns.Add(dcZZXFZ);
            DataColumn dcZZXFR = new DataColumn("ZZXFR", Type.GetType("System.Int32"));
            dt2.Columns.Add(dcZZXFR);
            DataColumn dcKTZ = new DataColumn("KTZ", Type.GetType("System.Int32"));
            dt2.Columns.Add(dcKTZ);
            DataColumn dcKTR = new DataColumn("KTR", Type.GetType("System.Int32"));
            dt2.Columns.Add(dcKTR);
            DataColumn dcFJSJE = new DataColumn("FJSJE", Type.GetType("System.Decimal"));
            dt2.Columns.Add(dcFJSJE);
            DataColumn dcZYYE = new DataColumn("ZYYE", Type.GetType("System.Decimal"));
            dt2.Columns.Add(dcZYYE);
            DataRow dr2 = dt2.NewRow();
            dr2["YWCYYE"] = yuanshijiner;
            dr2["YMHZK"] = zhekouheyouyianmoli;
            dr2["SSE"] = shishoujine;
            dr2["TDJE"] = tuicaijine;
            dr2["ZDJE"] = zengsongjine;
            dr2["WFZDJE"] = waifanzhangdanjine;
            dr2["YJSXFZ"] = yijiesuanxingfangzhang;
            dr2["YJSXFR"] = yijiesuanxingfangren;
            dr2["ZZXFZ"] = zhuanzixingfangzhang;
            dr2["ZZXFR"] = zhuanzixingfangren;
            dr2["KTZ"] = kaitaizhang;
            dr2["KTR"] = kaitairen;
            dr2["FJSJE"] = fanjiesuanjinen;
            dr2["ZYYE"] = zongyingyee;
            dt2.Rows.Add(dr2);

            // Returned as Base64 of the JSON text, like every other section of the summary row.
            return Common.encodeBase64(SqlLiteHelper.DateTableToJson(dt2, true));
        }

        /// <summary>
        /// Lists the shifts added in the window. Each shift gets one decimal column per payment
        /// subject name plus a total, and the table is returned as Base64 JSON.
        /// </summary>
        protected string getBanCiData(IDbCommand cmd, DateTime begin, DateTime end)
        {
            string begins = begin.ToString("yyyy-MM-ddTHH:mm:ss");
            string ends = end.ToString("yyyy-MM-ddTHH:mm:ss");
            // Shifts are picked by their own AddTime within the business-day window, not by any
            // settlement time.
            string sql = "SELECT * FROM HisOrderBanCi WHERE AddTime BETWEEN '" + begins
                        + "' AND '" + ends + "'";
            DataTable banCi = JavaScriptInterop.Instance.executeQuerySpecial(cmd, sql, null);

            // DISTINCT keeps each subject name once, since adding the same column name twice to a
            // DataTable throws.
            sql = "SELECT DISTINCT CWKMName FROM BaseCaiWuKeMu";
            DataTable cwkmTable = JavaScriptInterop.Instance.executeQuerySpecial(cmd, sql, null);
            foreach (DataRow c in cwkmTable.Rows)
            {
                // Each subject name becomes a column name, so every shift's JSON object carries
                // one field per subject.
                DataColumn dc = new DataColumn(c["CWKMName"].ToString(), Type.GetType("System.Decimal"));
                banCi.Columns.Add(dc);
            }
            DataColumn dctotal = new DataColumn("total", Type.GetType("System.Decimal"));
            banCi.Columns.Add(dctotal);
            // Runs one query per shift, summing the valid payments of that shift's settled orders
            // by subject.
            foreach (DataRow b in banCi.Rows)
            {
                sql = "SELECT IFNULL(SUM(ShiShouMoney),0) ShiShouMoney, CWKMID, CWKMName FROM HisOrderJieSuan WHERE OrderID IN (SELECT UID FROM HisOrderInfo WHERE BanCiHaoID='"
                    + escapeSqlLiteral(b["UID"].ToString())
                    + "') AND IsValid = 1 "
                    + "GROUP BY CWKMID,CWKMName";
                DataTable cwkmmoney = DataManager.Instance.executeQuery(cmd, sql, null);
                decimal total = 0;
                // Each subject column gets its matched amount, or 0. A shift with 100 in cash and
                // 50 by card gets 100 and 50 in those columns and 150 in total. Amounts whose
                // subject name is not in BaseCaiWuKeMu are not added to the total.
                foreach (DataRow c in cwkmTable.Rows)
                {
                    decimal money = 0;
                    foreach (DataRow m in cwkmmoney.Rows)
                    {
                        if (m["CWKMName"].ToString().Equals(c["CWKMName"].ToString()))
                        {
                            money = decimal.Parse(m["ShiShouMoney"].ToString());
                            total += money;
                        }
                    }
                    // A subject with no payments in the shift is set to 0 rather than left empty.
                    b[c["CWKMName"].ToString()] = money;
                }
                b["total"] = total;
            }
            banCi.AcceptChanges();

            return Common.encodeBase64(SqlLiteHelper.DateTableToJson(banCi, true));
        }

        /// <summary>
        /// Names the meal period that covers the time of day of t. Enabled periods are checked in
        /// SeqID order and the first match wins. The result is 无对应餐别 when none matches or none is
        /// enabled.
        /// </summary>
        protected string getCBName(IDbCommand cmd, DateTime t)
        {
            // Queried on every call, so every record row in the FJS, TD and ZS lists reads
            // BaseCanBie again.
            DataTable dt = JavaScriptInterop.Instance.executeQuerySpecial(cmd, "SELECT * FROM BaseCanBie WHERE IsEnable = 1 ORDER BY SeqID", null);
            if (dt.Rows.Count <= 0)
            {
                return "无对应餐别";
            }
            // Time of day as ticks, compared with each period's start and end ticks.
            long yijun = t.TimeOfDay.Ticks;
            String cbName = "无对应餐别";
            foreach (DataRow row in dt.Rows)
            {
                TimeSpan zkStart;
                TimeSpan zkEnd;
                // The provider may return time columns either as TimeSpan or as DateTime; both are
                // reduced to a time of day.
                if (row["StartTime"] is TimeSpan)
                {
                    zkStart = (TimeSpan)row["StartTime"];
                    zkEnd = (TimeSpan)row["EndTime"];
                }
                else
                {
                    zkStart = ((DateTime)row["StartTime"]).TimeOfDay;
                    zkEnd = ((DateTime)row["EndTime"]).TimeOfDay;
                }

                // A start later than the end means the period crosses midnight. For 22:00 to
                // 02:00, both 23:30 and 01:00 match but 12:00 does not. Both bounds are inclusive
                // in each case.
                if (zkStart.Ticks > zkEnd.Ticks)
                {
                    if (yijun >= zkStart.Ticks || yijun <= zkEnd.Ticks)
                    {
                        cbName = row["CBName"].ToString();
                        break;
                    }
                }
                else
                {
                    if (yijun >= zkStart.Ticks && yijun <= zkEnd.Ticks)
                    {
                        cbName = row["CBName"].ToString();
                        break;
                    }
                }
            }
            return cbName;
        }

        /// <summary>
        /// Lists reverse-settlement records with order code, time, the user's TrueName and the
        /// description. It then adds each order's table names and the meal period of the record
        /// time, and returns Base64 JSON.
        /// </summary>
        protected string getCurrentFJS(IDbCommand cmd, DateTime begin, DateTime end)
        {
            string begins = begin.ToString("yyyy-MM-ddTHH:mm:ss");
            string ends = end.ToString("yyyy-MM-ddTHH:mm:ss");
            // The three UNION parts cover open orders, orders settled within the window, and
            // history records whose order is open again. UNION also drops identical rows repeated
            // across the parts.
            string sql = "SELECT OrderFanJieSuan.OrderID orderid, "
                        + "OrderInfo.OrderCode ordercode, "
                        + "OrderFanJieSuan.AddTime addtime, "
                        + "SysGroupUser.TrueName adduser, "
                        + "OrderFanJieSuan.OrderFanJieSuanDesc fdesc "
                        + "FROM OrderFanJieSuan, OrderInfo, SysGroupUser "
                        + "WHERE OrderInfo.UID = OrderFanJieSuan.OrderID "
                        + "AND OrderFanJieSuan.AddUser = SysGroupUser.UID "
                        + "UNION "
                        + "SELECT HisOrderFanJieSuan.OrderID orderid,"
                        + "HisOrderInfo.OrderCode ordercode, "
                        + "HisOrderFanJieSuan.AddTime addtime, "
                        + "SysGroupUser.TrueName adduser, "
                        + "HisOrderFanJieSuan.OrderFanJieSuanDesc fdesc "
                        + "FROM HisOrderFanJieSuan, HisOrderInfo, SysGroupUser "
                        + "WHERE HisOrderInfo.UID = HisOrderFanJieSuan.OrderID "
                        + "AND HisOrderFanJieSuan.AddUser = SysGroupUser.UID "
                        + "AND HisOrderInfo.JieSuanTime "
                        + "BETWEEN '" + begins + "' AND '" + ends + "' "
                        + "UNION "
                        + "SELECT HisOrderFanJieSuan.OrderID orderid,OrderInfo.OrderCode ordercode, "
                        + "HisOrderFanJieSuan.AddTime addtime, "
                        + "SysGroupUser.TrueName adduser, "
                        + "HisOrderFanJieSuan.OrderFanJieSuanDesc fdesc "
                        + "FROM HisOrderFanJieSuan, OrderInfo, SysGroupUser "
                        + "WHERE OrderInfo.UID = HisOrderFanJieSuan.OrderID "
                        + "AND HisOrderFanJieSuan.AddUser = SysGroupUser.UID";
            DataTable fjsData = DataManager.Instance.executeQuery(cmd, sql, null);
            DataColumn ztDc = new DataColumn("zhuotais", Type.GetType("System.String"));
            fjsData.Columns.Add(ztDc);
            DataColumn cbDc = new DataColumn("cb", Type.GetType("System.String"));
            fjsData.Columns.Add(cbDc);

            // Each row issues two further queries, one for table names and one inside getCBName,
            // so the cost grows with the number of records.
            foreach (DataRow r in fjsData.Rows)
            {
                string orderIDLiteral = escapeSqlLiteral(r["orderid"].ToString());
                // Table names come from both the open and the history table rows of the order and
                // are joined with commas; A1 and A2 give A1,A2.
                sql = "SELECT ZhuoTaiName FROM OrderZhuoTai WHERE OrderID = '" + orderIDLiteral + "'"
                    + " UNION SELECT ZhuoTaiName FROM HisOrderZhuoTai WHERE OrderID = '" + orderIDLiteral + "' ";
                DataTable zt = DataManager.Instance.executeQuery(cmd, sql, null);
                string zhuotais = "";
                foreach (DataRow s in zt.Rows)
                {
                    zhuotais = zhuotais + (zhuotais.Length == 0 ? "" : ",") + s["ZhuoTaiName"];
                }
                r["zhuotais"] = zhuotais;
                // The record's AddTime, converted to DateTime, decides the meal period.
                r["cb"] = getCBName(cmd, Convert.ToDateTime(r["addtime"]));
            }
            fjsData.AcceptChanges();

            return Common.encodeBase64(SqlLiteHelper.DateTableToJson(fjsData, true));
        }

        /// <summary>
        /// Lists returned-dish records from open orders with Source other than 1, and from history
        /// records added within the window. Each row gets its table name and meal period, and the
        /// result is returned as Base64 JSON.
        /// </summary>
        protected string getCurrentTD(IDbCommand cmd, DateTime begin, DateTime end)
        {
            string begins = begin.ToString("yyyy-MM-ddTHH:mm:ss");
            string ends = end.ToString("yyyy-MM-ddTHH:mm:ss");

            string sql = @"
            SELECT A.TuiCaiDesc TuiCaiDesc, A.AddTime TuiCaiTime, A.DishNum TuiCaiNum, D.TrueName TuiCaiRen, 
            A.OrderZhuoTaiID OrderZhuoTaiID, B.AddTime DianCaiTime, B.DishTuiCaiNum DishTuiCaiNum, B.DishPrice DanJia, 
            B.OrderID OrderID, B.DishName DishName, B.WaiterName FuWuYuan, C.OrderCode OrderCode
            FROM OrderTuiCaiDish AS A, OrderZhuoTaiDish AS B,OrderInfo AS C,SysGroupUser AS D 
            WHERE A.OrderZhuoTaiDishID = B.UID AND A.OrderID = C.UID AND A.AddUser = D.UID and C.Source<>1
            UNION
            SELECT A.TuiCaiDesc TuiCaiDesc, A.AddTime TuiCaiTime, A.DishNum TuiCaiNum, D.TrueName TuiCaiRen, 
            A.OrderZhuoTaiID OrderZhuoTaiID, B.AddTime DianCaiTime, B.DishTuiCaiNum DishTuiCaiNum, B.DishPrice DanJia, 
            B.OrderID OrderID, B.DishName DishName, B.WaiterName FuWuYuan, C.OrderCode OrderCode
            FROM HisOrderTuiCaiDish AS A, HisOrderZhuoTaiDish AS B,HisOrderInfo AS C,SysGroupUser AS D 
            WHERE A.OrderZhuoTaiDishID = B.UID AND A.OrderID = C.UID AND A.AddUser = D.UID AND"
                        + " A.AddTime "
                        + "BETWEEN '" + begins + "' AND '" + ends + "'";
            DataTable tdData = DataManager.Instance.executeQuery(cmd, sql, null);
            DataColumn ztDc = new DataColumn("zhuotais", Type.GetType("System.String"));
            tdData.Columns.Add(ztDc);
            DataColumn cbDc = new DataColumn("cb", Type.GetType("System.String"));
            tdData.Columns.Add(cbDc);

            foreach (DataRow r in tdData.Rows)
            {
                // Looks up the order-table row recorded on the return, in both the open and the
                // history table, and escapes the ID for the literal.
                string zhuoTaiIDLiteral = escapeSqlLiteral(r["OrderZhuoTaiID"].ToString());
                sql = "SELECT ZhuoTaiName FROM OrderZhuoTai WHERE UID = '" + zhuoTaiIDLiteral + "'"
                    + " UNION SELECT ZhuoTaiName FROM HisOrderZhuoTai WHERE UID = '" + zhuoTaiIDLiteral + "'";
                DataTable zt = DataManager.Instance.executeQuery(cmd, sql, null);
                string zhuotais = "";
                foreach (DataRow s in zt.Rows)
                {
                    zhuotais = zhuotais + (zhuotais.Length == 0 ? "" : ",") + s["ZhuoTaiName"];
                }
                r["zhuotais"] = zhuotais;
                // The meal period follows the return time, not the time the dish was ordered.
                r["cb"] = getCBName(cmd, Convert.ToDateTime(r["TuiCaiTime"]));
            }
            tdData.AcceptChanges();

            return Common.encodeBase64(SqlLiteHelper.DateTableToJson(tdData, true));
        }

        /// <summary>
        /// Lists gifted-dish records, with dish quantities, unit price and cost, from open orders
        /// with Source other than 1 and from history records added within the window. Each row gets
        /// its table name and meal period, and the result is returned as Base64 JSON.
        /// </summary>
        protected string getCurrentZS(IDbCommand cmd, DateTime begin, DateTime end)
        {
            string begins = begin.ToString("yyyy-MM-ddTHH:mm:ss");
            string ends = end.ToString("yyyy-MM-ddTHH:mm:ss");
            string sql = @"
            SELECT A.ZengSongDesc ZengSongDesc, D.TrueName ZengSongRen, A.AddTime ZengSongTime, A.DishNum ZengSongNum, 
            A.OrderZhuoTaiID OrderZhuoTaiID, B.DishName DishName, B.DishNum DishDianDanNum, B.DishZengSongNum DishZengSongNum, 
            B.DishTuiCaiNum DishTuiCaiNum, B.DishPrice DanJia, B.DishCostMoney ChengBenJia, B.OrderID OrderID, 
            C.OrderCode OrderCode
            FROM OrderZengSongDish AS A, OrderZhuoTaiDish AS B,OrderInfo AS C,SysGroupUser AS D 
            WHERE A.OrderZhuoTaiDishID = B.UID AND A.OrderID = C.UID AND A.AddUser = D.UID
            AND C.Source<>1
            UNION
            SELECT A.ZengSongDesc ZengSongDesc, D.TrueName ZengSongRen, A.AddTime ZengSongTime, A.DishNum ZengSongNum, 
            A.OrderZhuoTaiID OrderZhuoTaiID, B.DishName DishName, B.DishNum DishDianDanNum, B.DishZengSongNum DishZengSongNum, 
            B.DishTuiCaiNum DishTuiCaiNum, B.DishPrice DanJia, B.DishCostMoney ChengBenJia, B.OrderID OrderID, 
            C.OrderCode OrderCode
            FROM HisOrderZengSongDish AS A, HisOrderZhuoTaiDish AS B,HisOrderInfo AS C,SysGroupUser AS D 
            WHERE A.OrderZhuoTaiDishID = B.UID AND A.OrderID = C.UID AND A.AddUser = D.UID " +
                            "AND A.AddTime " +
                            "BETWEEN '" + begins + "' AND '" + ends + "'";
            DataTable zsData = DataManager.Instance.executeQuery(cmd, sql, null);
            DataColumn ztDc = new DataColumn("zhuotais", Type.GetType("System.String"));
            zsData.Columns.Add(ztDc);
            DataColumn cbDc = new DataColumn("cb", Type.GetType("System.String"));
            zsData.Columns.Add(cbDc);

            foreach (DataRow r in zsData.Rows)
            {
                // Same order-table lookup as in getCurrentTD, keyed by the gift record's
                // OrderZhuoTaiID.
                string zhuoTaiIDLiteral = escapeSqlLiteral(r["OrderZhuoTaiID"].ToString());
                sql = "SELECT ZhuoTaiName FROM OrderZhuoTai WHERE UID = '" + zhuoTaiIDLiteral + "'"
                    + " UNION SELECT ZhuoTaiName FROM HisOrderZhuoTai WHERE UID = '" + zhuoTaiIDLiteral + "'";
                DataTable zt = DataManager.Instance.executeQuery(cmd, sql, null);
                string zhuotais = "";
                foreach (DataRow s in zt.Rows)
                {
                    zhuotais = zhuotais + (zhuotais.Length == 0 ? "" : ",") + s["ZhuoTaiName"];
                }
                r["zhuotais"] = zhuotais;
                // The meal period follows the gift time.
                r["cb"] = getCBName(cmd, Convert.ToDateTime(r["ZengSongTime"]));
            }
            zsData.AcceptChanges();

            return Common.encodeBase64(SqlLiteHelper.DateTableToJson(zsData, true));
        }

        /// <summary>
        /// Packs the paid list into a JSON object encoded as Base64, adding per-order details when
        /// IsUploadOrderDetail is 1. The list normally comes from global_paidTable, filled by
        /// getCurrentYYGK; the query text built here runs only while that field is still null.
        /// </summary>
        private string getPaidData(IDbCommand cmd, DateTime begin, DateTime end)
        {
            string begins = begin.ToString("yyyy-MM-ddTHH:mm:ss");
            string ends = end.ToString("yyyy-MM-ddTHH:mm:ss");
            string sql1 = "";

            if (DataManager.usingSqlServer)
            {
                sql1 = @"
 select * from (select hoi.UID,hoi.OrderCode,t.ZhuoTaiName,hoi.AddTime,t.ZTPeopleNum,hoi.OrderShiJiMoney,t1.ZengSongPrice,hoi.OrderZheKouMoney,hoi.OrderMoLingMoney,hoi.OrderYouMianMoney 
,hoi.AddName as JieSuanUserName,hoi.IsWaiMai,hojs.CWKMNames,hojs.CWKMMoneys 
 from HisOrderInfo hoi 
 join 
 (select sum(ZTPeopleNum) as ZTPeopleNum, OrderID,dbo.MergeHisOrderZhuoTaiZhuoTai(OrderID) AS ZhuoTaiName from HisOrderZhuoTai t group by t.OrderID) t 
 on hoi.UID = 
 t.OrderID 
 left join (SELECT IFNULL(SUM(DishPrice * DishZengSongNum),0) ZengSongPrice ,OrderID FROM HisOrderZhuoTaiDish group by OrderID)t1 on hoi.UID = 
 t1.OrderID 
 join 
 (select dbo.MergeHisOrderJieSuanCWKMNames(OrderID) AS CWKMNames , dbo.MergeHisOrderJieSuanCWKMMoneys(OrderID) AS CWKMMoneys , 
 hojs.OrderID from 
 (select OrderID,CWKMName,sum(ShiShouMoney)as ShiShouMoney from HisOrderJieSuan group by OrderID ,CWKMName) hojs group by OrderID ) 
 hojs on hojs.OrderID = t.OrderID 
 where hoi.JieSuanTime BETWEEN '" + begins + "' AND '" + ends + @"'" +
                " union all " +
                @"select '' as UID,'合计' as OrderCode ,''as ZhuoTaiName,'1900-01-01 00:00:00' as AddTime ,sum(t.ZTPeopleNum) as ZTPeopleNum,sum(t.OrderShiJiMoney) as OrderShiJiMoney,sum(t.ZengSongPrice) as ZengSongPrice,sum(t.OrderZheKouMoney) as OrderZheKouMoney,sum(t.OrderMoLingMoney) as OrderMoLingMoney,sum(t.OrderYouMianMoney) as OrderYouMianMoney,
'' as JieSuanUserName ,0 as IsWaiMai,'' as CWKMNames,'' as CWKMMoneys 
 from (select hoi.UID,hoi.OrderCode,t.ZhuoTaiName,hoi.AddTime,t.ZTPeopleNum,hoi.OrderShiJiMoney,t1.ZengSongPrice,hoi.OrderZheKouMoney,hoi.OrderMoLingMoney,hoi.OrderYouMianMoney 
,hoi.AddName as JieSuanUserName,hojs.CWKMNames,hojs.CWKMMoneys 
 from HisOrderInfo hoi 
 join 
 (select sum(ZTPeopleNum) as ZTPeopleNum, OrderID,dbo.MergeHisOrderZhuoTaiZhuoTai(OrderID) AS ZhuoTaiName from HisOrderZhuoTai t group by t.OrderID) t 
 on hoi.UID = 
 t.OrderID 
 left join (SELECT IFNULL(SUM(DishPrice * DishZengSongNum),0) ZengSongPrice ,OrderID FROM HisOrderZhuoTaiDish group by OrderID)t1 on hoi.UID = 
 t1.OrderID 
 join 
 (select dbo.MergeHisOrderJieSuanCWKMNames(OrderID) AS CWKMNames , dbo.MergeHisOrderJieSuanCWKMMoneys(OrderID) AS CWKMMoneys , 
 hojs.OrderID from 
 (select OrderID,CWKMName,sum(ShiShouMoney)as ShiShouMoney from HisOrderJieSuan group by OrderID ,CWKMName) hojs group by OrderID)  
 hojs on hojs.OrderID = t.OrderID 
 where hoi.JieSuanTime BETWEEN '" + begins + "' AND '" + ends + "') t) f order by f.AddTime desc";
            }
            else
            {
                sql1 = @"
with tmp as (select hoi.UID,hoi.OrderCode,t.ZhuoTaiName,hoi.AddTime,t.ZTPeopleNum,hoi.OrderShiJiMoney,t1.ZengSongPrice,hoi.OrderZheKouMoney,hoi.OrderMoLingMoney,hoi.OrderYouMianMoney 
,hoi.AddName as JieSuanUserName,hoi.IsWaiMai,hojs.CWKMNames,hojs.CWKMMoneys 
 from HisOrderInfo hoi 
 join 
 (select sum(ZTPeopleNum) as ZTPeopleNum, OrderID,group_concat( ZhuoTaiName  , '、' ) AS ZhuoTaiName from HisOrderZhuoTai t group by t.OrderID) t 
 on hoi.UID = 
 t.OrderID 
 left join (SELECT IFNULL(SUM(DishPrice * DishZengSongNum),0) ZengSongPrice ,OrderID FROM HisOrderZhuoTaiDish group by OrderID)t1 on hoi.UID = 
 t1.OrderID 
 join 
 (select group_concat( CWKMName , '@@' ) AS CWKMNames , group_concat( ShiShouMoney , '@@' ) AS CWKMMoneys , 
 hojs.OrderID from 
 (select OrderID,CWKMName,sum(ShiShouMoney)as ShiShouMoney from HisOrderJieSuan group by OrderID ,CWKMName) hojs group by hojs.orderid ) 
 hojs on hojs.OrderID = t.OrderID 
 where hoi.JieSuanTime BETWEEN '" + begins + "' AND '" + ends + "'" +
 @"
 )
select * from

(select * from tmp
union all
select '' as UID,'合计' as OrderCode ,''as ZhuoTaiName,'1900-01-01 00:00:00' as AddTime ,sum(t.ZTPeopleNum) as ZTPeopleNum,sum(t.OrderShiJiMoney) as OrderShiJiMoney,sum(t.ZengSongPrice) as ZengSongPrice,sum(t.OrderZheKouMoney) as OrderZheKouMoney,sum(t.OrderMoLingMoney) as OrderMoLingMoney,sum(t.OrderYouMianMoney) as OrderYouMianMoney,
'' as JieSuanUserName ,0 as IsWaiMai,'' as CWKMNames,'' as CWKMMoneys 
 from tmp t ) f order by f.AddTime desc";
            }
            // When getCurrentYYGK has already run, as it does in generateDQYYTable, the field is
            // set and no query is made here.
            if (global_paidTable == null)
            {
                global_paidTable = DataManager.Instance.executeQuery(cmd, sql1, null);
            }
            // Rebuilds repeatOrderIds from the table in the same way getCurrentYYGK does.
            repeatOrderIds = "";

            if (global_paidTable.Rows.Count > 0)
            {
                for (int i = 0; i < global_paidTable.Rows.Count; i++)
                {
                    string IsWaiMai = global_paidTable.Rows[i]["IsWaiMai"].ToString();
                    if (IsWaiMai.Equals("1"))//外卖单
                    {
                        string UID = global_paidTable.Rows[i]["UID"].ToString();
                        repeatOrderIds = repeatOrderIds + ",'" + UID + "'";
                    }
                }
            }
            if (repeatOrderIds.Length > 0)
            {
                repeatOrderIds = repeatOrderIds.Substring(1);
            }
            else
            {
                repeatOrderIds = "''";
            }

            // Enabled meal periods in SeqID order; that order fixes the order of the WHEN branches
            // in the summary SQL.
            string sql = "select UID,CBName,StartTime,EndTime from BaseCanBie where IsEnable = 1 order by SeqID";

            // EntityTool maps the rows to BaseCanBie objects carrying CBName, StartTime and
            // EndTime.
            List<BaseCanBie> cbs = EntityTool.ToEntityList<BaseCanBie>(DataManager.Instance.executeQuery(cmd, sql, null));
            JsonObject data = new JsonObject();
            data.Put("PaidData", SqlLiteHelper.DateTableToJson(global_paidTable, true));
            // With the setting off, the PaidDataDetails key is still present and holds an empty
            // JSON array.
            data.Put("PaidDataDetails", Common.getSystemConfig("IsUploadOrderDetail", "0").Equals("1") ? generateTurnoverDetail(global_paidTable, cbs, "1") : new JsonArray());
            return Common.encodeBase64(data.ToString());
        }

        /// <summary>
        /// Packs the open-order list and two phone-oriented views into Base64 JSON.
        /// UnpaidDataForPhone lists each open order-table row with its floor area and dish total;
        /// UnpaidDataForPhoneDetails lists the dishes of those orders.
        /// </summary>
        private string getUnpaidData(IDbCommand cmd)
        {
            string sql = "";
            if (DataManager.usingSqlServer)
            {
                sql = @"select * from (select oi.UID, oi.OrderCode,t.ZhuoTaiName,oi.AddTime,t.ZTPeopleNum ,IFNULL(t1.ZengSongPrice,0) ZengSongPrice,oi.OrderYuanShiMoney from OrderInfo oi join 
(select sum(ZTPeopleNum) as ZTPeopleNum, OrderID,dbo.MergeOrderZhuoTaiZhuoTaiWithComma(OrderID) as ZhuoTaiName  from OrderZhuoTai t group by t.OrderID) t on oi.UID = 
 t.OrderID left join (SELECT IFNULL(SUM(DishPrice * DishZengSongNum),0) ZengSongPrice ,OrderID FROM OrderZhuoTaiDish group by OrderID)t1 on oi.UID =
 t1.OrderID where oi.IsWaiMai = 0 and oi.Source <> 1 " +
                  @"union all
select '合计' as UID ,'合计' as OrderCode,'' as ZhuoTaiName ,'1900-01-01 00:00:00' as AddTime ,IFNULL(sum(tmp.ZTPeopleNum),0) as ZTPeopleNum,IFNULL(sum(tmp.ZengSongPrice),0) as ZengSongPrice,IFNULL(sum(tmp.OrderYuanShiMoney),0) as OrderYuanShiMoney from (select oi.UID, oi.OrderCode,t.ZhuoTaiName,oi.AddTime,t.ZTPeopleNum ,t1.ZengSongPrice,oi.OrderYuanShiMoney from OrderInfo oi join
 (select sum(ZTPeopleNum) as ZTPeopleNum, OrderID,dbo.MergeOrderZhuoTaiZhuoTaiWithComma(OrderID) as ZhuoTaiName   from OrderZhuoTai t group by t.OrderID) t on oi.UID = 
 t.OrderID left join (SELECT IFNULL(SUM(DishPrice * DishZengSongNum),0) ZengSongPrice ,OrderID FROM OrderZhuoTaiDish group by OrderID)t1 on oi.UID =
 t1.OrderID where oi.IsWaiMai = 0 and oi.Source <> 1) tmp) f order by f.AddTime desc";
            }
            else
            {
                sql = @"
with tmp as (select oi.UID, oi.OrderCode,t.ZhuoTaiName,oi.AddTime,t.ZTPeopleNum ,IFNULL(t1.ZengSongPrice,0) ZengSongPrice,oi.OrderYuanShiMoney from OrderInfo oi join 
(select sum(ZTPeopleNum) as ZTPeopleNum, OrderID,group_concat(ZhuoTaiName,'、') as ZhuoTaiName  from OrderZhuoTai t group by t.OrderID) t on oi.UID = 
 t.OrderID left join (SELECT IFNULL(SUM(DishPrice * DishZengSongNum),0) ZengSongPrice ,OrderID FROM OrderZhuoTaiDish group by OrderID)t1 on oi.UID =
 t1.OrderID where oi.IsWaiMai = 0 and oi.Source <> 1 " +
                 @")select * from
(select * from tmp union all select '' as UID ,'合计' as OrderCode,'' as ZhuoTaiName ,'1900-01-01 00:00:00' as AddTime ,sum(tmp.ZTPeopleNum) as ZTPeopleNum,sum(tmp.ZengSongPrice) as ZengSongPrice,sum(tmp.OrderYuanShiMoney) as OrderYuanShiMoney from tmp ) f order by f.AddTime desc";
            }

            // Reuses the table getCurrentYYGK already loaded; a query runs only when the field is
            // null.
            if (global_unPaidTable == null)
            {
                global_unPaidTable = DataManager.Instance.executeQuery(cmd, sql, null);
            }

            sql = "select UID,CBName,StartTime,EndTime from BaseCanBie where IsEnable = 1 order by SeqID";

            List<BaseCanBie> cbs = EntityTool.ToEntityList<BaseCanBie>(DataManager.Instance.executeQuery(cmd, sql, null));

            // Rows whose ZhuoTaiID is blank or '0' are left out, as are open orders with Source 1
            // or 404. Tables without a floor mapping still appear, because those joins are LEFT
            // JOINs.
            sql = "SELECT t.OrderID,t.UID as OrderZhuoTaiID,t.ZhuoTaiID,t.ZhuoTaiName,t.ZTPeopleNum,t.AddTime,tmlc.UID as TMLCID,tmlc.TMLCName,IFNULL(tmp.DishPaidMoney,0) as DishPaidMoney FROM OrderZhuoTai t LEFT JOIN BaseZhuoTai bt on t.ZhuoTaiID = bt.UID left join BaseTingMianLouCeng tmlc on bt.TMLCID = tmlc.UID join OrderInfo on OrderInfo.UID = t.OrderID left join (select OrderZhuoTaiID,sum(d.DishTotalMoney) as DishPaidMoney from OrderZhuoTaiDish d GROUP BY OrderZhuoTaiID) tmp on t.UID = tmp.OrderZhuoTaiID where t.ZhuoTaiID<>'' and t.ZhuoTaiID <> '0' and OrderInfo.Source<>1 and OrderInfo.Source<>404;";

            string sql2 = "select t.OrderZhuoTaiID,t.DishName,t.UnitName,t.DishNum,t.DishZengSongNum,t.DishPrice,t.DishTotalMoney from OrderZhuoTaiDish t "
                + " join OrderInfo on t.OrderId = OrderInfo.UID where OrderInfo.Source<>1 and OrderInfo.Source<>404";

            JsonObject data = new JsonObject();
            data.Put("UnpaidData", SqlLiteHelper.DateTableToJson(global_unPaidTable, true));
            data.Put("UnpaidDataForPhone", SqlLiteHelper.DateTableToJson(DataManager.Instance.executeQuery(cmd, sql, null), true));
            // Per-order details for open orders are produced only when IsUploadOrderDetail is 1,
            // using hasPaid 0.
            data.Put("UnpaidDataDetails", Common.getSystemConfig("IsUploadOrderDetail", "0").Equals("1") ? generateTurnoverDetail(global_unPaidTable, cbs, "0") : new JsonArray());
            data.Put("UnpaidDataForPhoneDetails", SqlLiteHelper.DateTableToJson(DataManager.Instance.executeQuery(cmd, sql2, null), true));
            return Common.encodeBase64(data.ToString());
        }

        /// <summary>
        /// Builds one JSON object per order, holding its summary, dish list and payment breakdown.
        /// Per-order statements, each ending in a semicolon, are concatenated into three batches,
        /// and each batch returns one result table per order. Table i therefore belongs to
        /// orderIDs[i]. hasPaid 1 reads the history tables; any other value reads the open-order
        /// tables.
        /// </summary>
        private JsonArray generateTurnoverDetail(DataTable orderInfo, List<BaseCanBie> cbs, string hasPaid)
        {
            List<string> orderIDs = new List<string>();
            string sql = "";
            string dishesSql = "";
            string detailsSql = "";
            for (int i = 0; i < orderInfo.Rows.Count; i++)
            {
                string orderID = orderInfo.Rows[i]["UID"].ToString();
                // Rows with a blank UID, such as the 合计 row of the paid list, are skipped, so no
                // statement is generated for them and the table indexes stay aligned with
                // orderIDs.
                if (!orderID.Equals(""))
                {
                    orderIDs.Add(orderID);
                    // Escaped once here; the three generate helpers insert orderID exactly as
                    // given.
                    string orderIDLiteral = escapeSqlLiteral(orderID);
                    sql += generateOrderSummarySQL(orderIDLiteral, cbs, hasPaid);
                    dishesSql += generateOrderDishesSQL(orderIDLiteral, hasPaid);
                    detailsSql += generateOrderDetailsSQL(orderIDLiteral, hasPaid);
                }
            }
            // Three database round trips in total, however many orders there are.
            DataSet orderSummaries = DataManager.Instance.GetDataSet(sql);
            DataSet dishesSummaries = DataManager.Instance.GetDataSet(dishesSql);
            DataSet detailsSummaries = DataManager.Instance.GetDataSet(detailsSql);
            JsonArray result = new JsonArray();
            // One JSON object per collected order ID, in the same order as the rows of orderInfo.
            for (int i = 0; i < orderIDs.Count; i++)
            {
                JsonObject jo = new JsonObject();
                jo.Put("OrderSummary", SqlLiteHelper.DateTableToJson(orderSummaries.Tables[i], true));
                jo.Put("OrderDishes", SqlLiteHelper.DateTableToJson(dishesSummaries.Tables[i], true));
                jo.Put("OrderDetails", SqlLiteHelper.DateTableToJson(detailsSummaries.Tables[i], true));
                // OrderID is stored as read from the row, not in its escaped form.
                jo.Put("OrderID", orderIDs[i]);
                result.Add(jo);
            }
            return result;
        }

        /// <summary>
        /// Returns one SELECT, ending in a semicolon, that yields a single summary row for the
        /// order. The row holds code, guests, open time, business date, meal period, member fields,
        /// settlement count, invoice, shift, operator, tables, floor areas and discount template.
        /// cbs must hold at least one entry, because cbs.First() supplies the day-start time and
        /// throws on an empty list.
        /// </summary>
        private string generateOrderSummarySQL(string orderID, List<BaseCanBie> cbs, string hasPaid)
        {
            string sql = "";
            if (DataManager.usingSqlServer)
            {
                if (hasPaid.Equals("1"))
                {
                    // KaiDanDate moves settlements made before the first meal period's start to
                    // the previous day. With a 06:00 start, a 02:30 settlement counts for the day
                    // before and a 07:00 one for the same day.
                    sql += "SELECT HisOrderInfo.UID OrderID, HisOrderInfo.OrderCode OrderCode, HisOrderInfo.TotalPeopleNum PeopleCount, CONVERT(VARCHAR(20), HisOrderInfo.AddTime, 120) KaiDanTime, CASE WHEN CONVERT(VARCHAR(8), HisOrderInfo.JieSuanTime, 108) >= '" + cbs.First().StartTime.ToString(@"hh\:mm\:ss") + "' THEN CONVERT(VARCHAR(10), HisOrderInfo.JieSuanTime, 120) ELSE CONVERT(VARCHAR(10), DATEADD(day, -1, HisOrderInfo.JieSuanTime), 120) END KaiDanDate, CASE ";
                }
                else
                { 
                    sql += "SELECT OrderInfo.UID OrderID, OrderInfo.OrderCode OrderCode, OrderInfo.TotalPeopleNum PeopleCount, CONVERT(VARCHAR(20), OrderInfo.AddTime, 120) KaiDanTime, CASE WHEN CONVERT(VARCHAR(8), OrderInfo.JieSuanTime, 108) >= '" + cbs.First().StartTime.ToString(@"hh\:mm\:ss") + "' THEN CONVERT(VARCHAR(10), OrderInfo.JieSuanTime, 120) ELSE CONVERT(VARCHAR(10), DATEADD(day, -1, OrderInfo.JieSuanTime), 120) END KaiDanDate, CASE ";
                }
                // One WHEN per meal period in SeqID order, so the first matching period names the
                // order. Times are compared as hh:mm:ss text, which sorts correctly because the
                // width is fixed.
                foreach (var cb in cbs)
                {
                    // Normal periods need start ≤ time ≤ end (AND). Periods whose start is after
                    // their end cross midnight and match on either side (OR), so 21:00 to 03:00
                    // covers both 23:00 and 01:00.
                    if (cb.StartTime <= cb.EndTime)
                    {
                        if (hasPaid.Equals("1"))
                        {
                            // CBName is escaped because it goes into a quoted SQL literal.
                            sql += "WHEN CONVERT(VARCHAR(8), HisOrderInfo.AddTime, 108) >= '" + cb.StartTime.ToString(@"hh\:mm\:ss") + "' AND CONVERT(VARCHAR(8), HisOrderInfo.AddTime, 108) <= '" + cb.EndTime.ToString(@"hh\:mm\:ss") + "' THEN '" + escapeSqlLiteral(cb.CBName) + "' ";
                        }
                        else
                        {
                            sql += "WHEN CONVERT(VARCHAR(8), OrderInfo.AddTime, 108) >= '" + cb.StartTime.ToString(@"hh\:mm\:ss") + "' AND CONVERT(VARCHAR(8), OrderInfo.AddTime, 108) <= '" + cb.EndTime.ToString(@"hh\:mm\:ss") + "' THEN '" + escapeSqlLiteral(cb.CBName) + "' ";
                        }
                    }
                    else
                    {
                        if (hasPaid.Equals("1"))
                        {
                            sql += "WHEN CONVERT(VARCHAR(8), HisOrderInfo.AddTime, 108) >= '" + cb.StartTime.ToString(@"hh\:mm\:ss") + "' OR CONVERT(VARCHAR(8), HisOrderInfo.AddTime, 108) <= '" + cb.EndTime.ToString(@"hh\:mm\:ss") + "' THEN '" + escapeSqlLiteral(cb.CBName) + "' ";
                        }
                        else
                        {
                            sql += "WHEN CONVERT(VARCHAR(8), OrderInfo.AddTime, 108) >= '" + cb.StartTime.ToString(@"hh\:mm\:ss") + "' OR CONVERT(VARCHAR(8), OrderInfo.AddTime, 108) <= '" + cb.EndTime.ToString(@"hh\:mm\:ss") + "' THEN '" + escapeSqlLiteral(cb.CBName) + "' ";
                        }
                    }
                }
                if (hasPaid.Equals("1"))
                {
                    // Paid orders inner-join HisOrderBanCi, so a history order whose shift row is
                    // missing returns no summary row. A blank member ID, name or memo shows 无. The
                    // settlement count is the reverse-settlement count plus one, so 2 reverse
                    // settlements give 3次. An invoice amount of 0 shows 未开.
                    sql += "ELSE '无匹配餐别' END CanBie, CASE WHEN IFNULL(HisOrderInfo.MemberID,'') = '' THEN '无' ELSE HisOrderInfo.MemberID END MemberCardID, CASE WHEN IFNULL(HisOrderInfo.MemberName,'') = '' THEN '无' ELSE HisOrderInfo.MemberName END MemberName, CASE WHEN IFNULL(HisOrderInfo.Memo,'') = '' THEN '无' ELSE HisOrderInfo.Memo END MemberID, CASE WHEN HisOrderInfo.FanJieSuanNum = 0 THEN '1次(无反结算)' ELSE CONVERT(VARCHAR(20), HisOrderInfo.FanJieSuanNum + 1) + '次' END JieSuanNum, CONVERT(VARCHAR(20),HisOrderInfo.JieSuanTime,120) JieSuanTime, CASE WHEN HisOrderInfo.FaPiaoMoney = 0 THEN '未开' ELSE CONVERT(VARCHAR(8), HisOrderInfo.FaPiaoMoney) END FaPiao, HisOrderBanCi.BanCiHao BanCiHao, HisOrderInfo.JieSuanUserName User2, (SELECT dbo.MergeHisOrderZhuoTaiZhuoTaiWithComma(HisOrderInfo.UID) FROM HisOrderZhuoTai JOIN HisOrderInfo ON HisOrderInfo.UID = HisOrderZhuoTai.OrderID WHERE HisOrderInfo.UID = '" + orderID + "' GROUP BY HisOrderInfo.UID) ZhuoTai, (SELECT dbo.MergeHisOrderZhuoTaiTMLC(HisOrderZhuoTai.OrderID) FROM HisOrderZhuoTai LEFT JOIN BaseZhuoTai ON HisOrderZhuoTai.ZhuoTaiID = BaseZhuoTai.UID LEFT JOIN BaseTingMianLouCeng ON BaseZhuoTai.TMLCID = BaseTingMianLouCeng.UID WHERE HisOrderZhuoTai.OrderID = '" + orderID + "' group by HisOrderZhuoTai.OrderID) TMLC, IFNULL(HisOrderZheKou.ZKName, '无') ZheKouTemplate FROM HisOrderInfo WITH(NOLOCK) JOIN HisOrderBanCi WITH(NOLOCK) ON HisOrderInfo.BanCiHaoID = HisOrderBanCi.UID LEFT JOIN (SELECT * FROM HisOrderZheKou WITH(NOLOCK) WHERE OrderID = '" + orderID + "' AND BAK2 != '0') HisOrderZheKou ON HisOrderInfo.UID = HisOrderZheKou.OrderID WHERE HisOrderInfo.UID = '" + orderID + "' ;";
                }
                else 
                {
                    // Open orders have no shift, so BanCiHao is an empty literal and no shift join
                    // is made.
                    sql += "ELSE '无匹配餐别' END CanBie, CASE WHEN IFNULL(OrderInfo.MemberID,'') = '' THEN '无' ELSE OrderInfo.MemberID END MemberCardID, CASE WHEN IFNULL(OrderInfo.MemberName,'') = '' THEN '无' ELSE OrderInfo.MemberName END MemberName, CASE WHEN IFNULL(OrderInfo.Memo,'') = '' THEN '无' ELSE OrderInfo.Memo END MemberID, CASE WHEN OrderInfo.FanJieSuanNum = 0 THEN '1次(无反结算)' ELSE CONVERT(VARCHAR(20), OrderInfo.FanJieSuanNum + 1) + '次' END JieSuanNum, CONVERT(VARCHAR(20),OrderInfo.JieSuanTime,120) JieSuanTime, CASE WHEN OrderInfo.FaPiaoMoney = 0 THEN '未开' ELSE CONVERT(VARCHAR(8), OrderInfo.FaPiaoMoney) END FaPiao,  '' as BanCiHao, OrderInfo.JieSuanUserName User2, (SELECT dbo.MergeOrderZhuoTaiZhuoTaiWithComma(OrderInfo.UID) FROM OrderZhuoTai JOIN OrderInfo ON OrderInfo.UID = OrderZhuoTai.OrderID WHERE OrderInfo.UID = '" + orderID + "' GROUP BY OrderInfo.UID) ZhuoTai, (SELECT dbo.MergeOrderZhuoTaiTMLC(OrderZhuoTai.OrderID) FROM OrderZhuoTai LEFT JOIN BaseZhuoTai ON OrderZhuoTai.ZhuoTaiID = BaseZhuoTai.UID LEFT JOIN BaseTingMianLouCeng ON BaseZhuoTai.TMLCID = BaseTingMianLouCeng.UID WHERE OrderZhuoTai.OrderID = '" + orderID + "' group by OrderZhuoTai.OrderID) TMLC, IFNULL(OrderZheKou.ZKName, '无') ZheKouTemplate FROM OrderInfo WITH(NOLOCK) LEFT JOIN (SELECT * FROM OrderZheKou WITH(NOLOCK) WHERE OrderID = '" + orderID + "' AND BAK2 != '0') OrderZheKou ON OrderInfo.UID = OrderZheKou.OrderID WHERE OrderInfo.UID = '" + orderID + "' ;";
                }
            }
            else
            {
                if (hasPaid.Equals("1"))
                {
                    sql += "SELECT HisOrderInfo.UID OrderID, HisOrderInfo.OrderCode OrderCode, HisOrderInfo.TotalPeopleNum PeopleCount, datetime(HisOrderInfo.AddTime) KaiDanTime, CASE WHEN time(HisOrderInfo.JieSuanTime) >= '" + cbs.First().StartTime.ToString(@"hh\:mm\:ss") + "' THEN datetime(HisOrderInfo.JieSuanTime) ELSE datetime(HisOrderInfo.JieSuanTime,'-1 days') END KaiDanDate, CASE ";
                }
                else
                {
                    sql += "SELECT OrderInfo.UID OrderID, OrderInfo.OrderCode OrderCode, OrderInfo.TotalPeopleNum PeopleCount, datetime(OrderInfo.AddTime) KaiDanTime, CASE WHEN time(OrderInfo.JieSuanTime) >= '" + cbs.First().StartTime.ToString(@"hh\:mm\:ss") + "' THEN datetime(OrderInfo.JieSuanTime) ELSE datetime(OrderInfo.JieSuanTime,'-1 days') END KaiDanDate, CASE ";
                }
                // Same meal-period CASE as in the SQL Server branch, using SQLite's time() to take
                // the time of day.
                foreach (var cb in cbs)
                {
                    if (cb.StartTime <= cb.EndTime)
                    {
                        if (hasPaid.Equals("1"))
                        {
                            sql += "WHEN time(HisOrderInfo.AddTime) >= '" + cb.StartTime.ToString(@"hh\:mm\:ss") + "' AND time(HisOrderInfo.AddTime) <= '" + cb.EndTime.ToString(@"hh\:mm\:ss") + "' THEN '" + escapeSqlLiteral(cb.CBName) + "' ";
                        }
                        else 
                        {
                            sql += "WHEN time(OrderInfo.AddTime) >= '" + cb.StartTime.ToString(@"hh\:mm\:ss") + "' AND time(OrderInfo.AddTime) <= '" + cb.EndTime.ToString(@"hh\:mm\:ss") + "' THEN '" + escapeSqlLiteral(cb.CBName) + "' ";
                        }
                    }
                    else
                    {
                        if (hasPaid.Equals("1"))
                        {
                            sql += "WHEN time(HisOrderInfo.AddTime) >= '" + cb.StartTime.ToString(@"hh\:mm\:ss") + "' OR time(HisOrderInfo.AddTime) <= '" + cb.EndTime.ToString(@"hh\:mm\:ss") + "' THEN '" + escapeSqlLiteral(cb.CBName) + "' ";
                        }
                        else
                        {
                            sql += "WHEN time(OrderInfo.AddTime) >= '" + cb.StartTime.ToString(@"hh\:mm\:ss") + "' OR time(OrderInfo.AddTime) <= '" + cb.EndTime.ToString(@"hh\:mm\:ss") + "' THEN '" + escapeSqlLiteral(cb.CBName) + "' ";
                        }
                    }
                }
                if (hasPaid.Equals("1"))
                {
                    // SQLite form of the same columns: || joins strings, group_concat lists the
                    // tables, and tables without a floor area show 虚拟厅面.
                    sql += "ELSE '无匹配餐别' END CanBie, CASE WHEN IFNULL(HisOrderInfo.MemberID,'') = '' THEN '无' ELSE HisOrderInfo.MemberID END MemberCardID, CASE WHEN IFNULL(HisOrderInfo.MemberName,'') = '' THEN '无' ELSE HisOrderInfo.MemberName END MemberName, CASE WHEN IFNULL(HisOrderInfo.Memo,'') = '' THEN '无' ELSE HisOrderInfo.Memo END MemberID, CASE WHEN HisOrderInfo.FanJieSuanNum = 0 THEN '1次(无反结算)' ELSE (HisOrderInfo.FanJieSuanNum+1)||'次' END JieSuanNum, datetime(HisOrderInfo.JieSuanTime) JieSuanTime, CASE WHEN HisOrderInfo.FaPiaoMoney = 0 THEN '未开' ELSE cast (HisOrderInfo.FaPiaoMoney as TEXT)  END FaPiao, HisOrderBanCi.BanCiHao BanCiHao, HisOrderInfo.JieSuanUserName User2, (SELECT group_concat(ZhuoTaiName) FROM HisOrderZhuoTai JOIN HisOrderInfo ON HisOrderInfo.UID = HisOrderZhuoTai.OrderID WHERE HisOrderInfo.UID = '" + orderID + "' ) ZhuoTai, (SELECT group_concat(DISTINCT IFNULL(BaseTingMianLouCeng.TMLCName,'虚拟厅面')) FROM HisOrderZhuoTai LEFT JOIN BaseZhuoTai ON HisOrderZhuoTai.ZhuoTaiID = BaseZhuoTai.UID LEFT JOIN BaseTingMianLouCeng ON BaseZhuoTai.TMLCID = BaseTingMianLouCeng.UID WHERE HisOrderZhuoTai.OrderID = '" + orderID + "' ) TMLC, IFNULL(HisOrderZheKou.ZKName, '无') ZheKouTemplate FROM HisOrderInfo  JOIN HisOrderBanCi  ON HisOrderInfo.BanCiHaoID = HisOrderBanCi.UID LEFT JOIN (SELECT * FROM HisOrderZheKou  WHERE OrderID = '" + orderID + "' AND BAK2 != '0') HisOrderZheKou ON HisOrderInfo.UID = HisOrderZheKou.OrderID WHERE HisOrderInfo.UID = '" + orderID + "' ;";
                }
                else
                {
                    sql += "ELSE '无匹配餐别' END CanBie, CASE WHEN IFNULL(OrderInfo.MemberID,'') = '' THEN '无' ELSE OrderInfo.MemberID END MemberCardID, CASE WHEN IFNULL(OrderInfo.MemberName,'') = '' THEN '无' ELSE OrderInfo.MemberName END MemberName, CASE WHEN IFNULL(OrderInfo.Memo,'') = '' THEN '无' ELSE OrderInfo.Memo END MemberID, CASE WHEN OrderInfo.FanJieSuanNum = 0 THEN '1次(无反结算)' ELSE (OrderInfo.FanJieSuanNum + 1)||'次' END JieSuanNum, datetime(OrderInfo.JieSuanTime) JieSuanTime, CASE WHEN OrderInfo.FaPiaoMoney = 0 THEN '未开' ELSE cast (OrderInfo.FaPiaoMoney as TEXT) END FaPiao,  '' as BanCiHao, OrderInfo.JieSuanUserName User2, (SELECT group_concat(ZhuoTaiName)  FROM OrderZhuoTai JOIN OrderInfo ON OrderInfo.UID = OrderZhuoTai.OrderID WHERE OrderInfo.UID = '" + orderID + "' ) ZhuoTai, (SELECT group_concat(DISTINCT IFNULL(BaseTingMianLouCeng.TMLCName,'虚拟厅面')) FROM OrderZhuoTai LEFT JOIN BaseZhuoTai ON OrderZhuoTai.ZhuoTaiID = BaseZhuoTai.UID LEFT JOIN BaseTingMianLouCeng ON BaseZhuoTai.TMLCID = BaseTingMianLouCeng.UID WHERE OrderZhuoTai.OrderID = '" + orderID + "' ) TMLC, IFNULL(OrderZheKou.ZKName, '无') ZheKouTemplate FROM OrderInfo LEFT JOIN (SELECT * FROM OrderZheKou WHERE OrderID = '" + orderID + "' AND BAK2 != '0') OrderZheKou ON OrderInfo.UID = OrderZheKou.OrderID WHERE OrderInfo.UID = '" + orderID + "' ;";
                }
            }

            return sql;
        }

        /// <summary>
        /// Returns a statement listing the order's dishes, with set-menu components expanded,
        /// followed by a 合计 row.
        /// </summary>
        private string generateOrderDishesSQL(string orderID, string hasPaid)
        {
            string sql = "";
            string sql1 = "";

            if (DataManager.usingSqlServer)
            {
                if (hasPaid.Equals("1"))
                {
                    // Component quantities scale with the parent dish count. A component of 2 in a
                    // set ordered 3 times, with TuiCaiSum 1, gives DishNum 2×3−1 = 5, and its
                    // returned count is DishTuiCaiNum×3 + 1. Components carry TYPE 2, while
                    // ordinary dishes take IsPackage as TYPE.
                    sql1 += "SELECT * FROM (SELECT HisOrderPackageDishDetail.OrderZhuoTaiDishID DishUID, HisOrderPackageDishDetail.DishID PackageDishID,  HisOrderPackageDishDetail.DishName  DishName, HisOrderPackageDishDetail.WaiterName DCR, HisOrderPackageDishDetail.DishNum * HisOrderZhuoTaiDish.DishNum - IFNULL(HisOrderPackageDishDetail.TuiCaiSum, 0) DishNum, HisOrderPackageDishDetail.DishTuiCaiNum * HisOrderZhuoTaiDish.DishNum + IFNULL(HisOrderPackageDishDetail.TuiCaiSum, 0) DishTuiCaiNum, HisOrderPackageDishDetail.DishZengSongNum * HisOrderZhuoTaiDish.DishNum DishZengSongNum, HisOrderPackageDishDetail.DishTotalMoney TotalMoney, HisOrderPackageDishDetail.DishPaidMoney PaidMoney, 2 TYPE, HisOrderZhuoTaiDish.AddTime AddTime, CONVERT(VARCHAR(20), HisOrderZhuoTaiDish.AddTime, 120) AddTime2 FROM HisOrderPackageDishDetail WITH(NOLOCK) JOIN HisOrderInfo WITH(NOLOCK) ON HisOrderPackageDishDetail.OrderID = HisOrderInfo.UID LEFT JOIN HisOrderZhuoTaiDish WITH(NOLOCK) ON HisOrderPackageDishDetail.OrderZhuoTaiDishID = HisOrderZhuoTaiDish.UID WHERE HisOrderInfo.UID = '" + orderID + "' UNION ALL SELECT HisOrderZhuoTaiDish.UID DishUID,  '' PackageDishID, HisOrderZhuoTaiDish.DishName DishName, HisOrderZhuoTaiDish.WaiterName DCR, HisOrderZhuoTaiDish.DishNum DishNum, HisOrderZhuoTaiDish.DishTuiCaiNum DishTuiCaiNum, HisOrderZhuoTaiDish.DishZengSongNum DishZengSongNum, HisOrderZhuoTaiDish.DishTotalMoney TotalMoney, HisOrderZhuoTaiDish.DishPaidMoney PaidMoney, HisOrderZhuoTaiDish.IsPackage TYPE, HisOrderZhuoTaiDish.AddTime AddTime, CONVERT(VARCHAR(20), HisOrderZhuoTaiDish.AddTime, 120) AddTime2 FROM HisOrderInfo WITH(NOLOCK) JOIN HisOrderZhuoTaiDish WITH(NOLOCK)  ON HisOrderInfo.UID = HisOrderZhuoTaiDish.OrderID WHERE HisOrderInfo.UID = '" + orderID + "') S ";
                }
                else
                {
                    sql1 += "SELECT * FROM (SELECT OrderPackageDishDetail.OrderZhuoTaiDishID DishUID, OrderPackageDishDetail.DishID PackageDishID,  OrderPackageDishDetail.DishName  DishName, OrderPackageDishDetail.WaiterName DCR, OrderPackageDishDetail.DishNum * OrderZhuoTaiDish.DishNum - IFNULL(OrderPackageDishDetail.TuiCaiSum, 0) DishNum, OrderPackageDishDetail.DishTuiCaiNum * OrderZhuoTaiDish.DishNum + IFNULL(OrderPackageDishDetail.TuiCaiSum, 0) DishTuiCaiNum, OrderPackageDishDetail.DishZengSongNum * OrderZhuoTaiDish.DishNum DishZengSongNum, OrderPackageDishDetail.DishTotalMoney TotalMoney, OrderPackageDishDetail.DishPaidMoney PaidMoney, 2 TYPE, OrderZhuoTaiDish.AddTime AddTime, CONVERT(VARCHAR(20), OrderZhuoTaiDish.AddTime, 120) AddTime2 FROM OrderPackageDishDetail WITH(NOLOCK) JOIN OrderInfo WITH(NOLOCK) ON OrderPackageDishDetail.OrderID = OrderInfo.UID LEFT JOIN OrderZhuoTaiDish WITH(NOLOCK) ON OrderPackageDishDetail.OrderZhuoTaiDishID = OrderZhuoTaiDish.UID WHERE OrderInfo.UID = '" + orderID + "' UNION ALL SELECT OrderZhuoTaiDish.UID DishUID,  '' PackageDishID, OrderZhuoTaiDish.DishName DishName, OrderZhuoTaiDish.WaiterName DCR, OrderZhuoTaiDish.DishNum DishNum, OrderZhuoTaiDish.DishTuiCaiNum DishTuiCaiNum, OrderZhuoTaiDish.DishZengSongNum DishZengSongNum, OrderZhuoTaiDish.DishTotalMoney TotalMoney, OrderZhuoTaiDish.DishPaidMoney PaidMoney, OrderZhuoTaiDish.IsPackage TYPE, OrderZhuoTaiDish.AddTime AddTime, CONVERT(VARCHAR(20), OrderZhuoTaiDish.AddTime, 120) AddTime2 FROM OrderInfo WITH(NOLOCK) JOIN OrderZhuoTaiDish WITH(NOLOCK)  ON OrderInfo.UID = OrderZhuoTaiDish.OrderID WHERE OrderInfo.UID = '" + orderID + "') S ";
                }
            }
            else
            {
                if (hasPaid.Equals("1"))
                {
                    sql1 += "SELECT * FROM (SELECT HisOrderPackageDishDetail.OrderZhuoTaiDishID DishUID, HisOrderPackageDishDetail.DishID PackageDishID,  HisOrderPackageDishDetail.DishName  DishName, HisOrderPackageDishDetail.WaiterName DCR, HisOrderPackageDishDetail.DishNum * HisOrderZhuoTaiDish.DishNum - IFNULL(HisOrderPackageDishDetail.TuiCaiSum, 0) DishNum, HisOrderPackageDishDetail.DishTuiCaiNum * HisOrderZhuoTaiDish.DishNum + IFNULL(HisOrderPackageDishDetail.TuiCaiSum, 0) DishTuiCaiNum, HisOrderPackageDishDetail.DishZengSongNum * HisOrderZhuoTaiDish.DishNum DishZengSongNum, HisOrderPackageDishDetail.DishTotalMoney TotalMoney, HisOrderPackageDishDetail.DishPaidMoney PaidMoney, 2 TYPE, HisOrderZhuoTaiDish.AddTime AddTime, datetime(HisOrderZhuoTaiDish.AddTime) AddTime2 FROM HisOrderPackageDishDetail JOIN HisOrderInfo ON HisOrderPackageDishDetail.OrderID = HisOrderInfo.UID LEFT JOIN HisOrderZhuoTaiDish ON HisOrderPackageDishDetail.OrderZhuoTaiDishID = HisOrderZhuoTaiDish.UID WHERE HisOrderInfo.UID = '" + orderID + "' UNION ALL SELECT HisOrderZhuoTaiDish.UID DishUID,  '' PackageDishID, HisOrderZhuoTaiDish.DishName DishName, HisOrderZhuoTaiDish.WaiterName DCR, HisOrderZhuoTaiDish.DishNum DishNum, HisOrderZhuoTaiDish.DishTuiCaiNum DishTuiCaiNum, HisOrderZhuoTaiDish.DishZengSongNum DishZengSongNum, HisOrderZhuoTaiDish.DishTotalMoney TotalMoney, HisOrderZhuoTaiDish.DishPaidMoney PaidMoney, HisOrderZhuoTaiDish.IsPackage TYPE, HisOrderZhuoTaiDish.AddTime AddTime, datetime(HisOrderZhuoTaiDish.AddTime) AddTime2 FROM HisOrderInfo JOIN HisOrderZhuoTaiDish ON HisOrderInfo.UID = HisOrderZhuoTaiDish.OrderID WHERE HisOrderInfo.UID = '" + orderID + "') S ";
                }
                else
                { 
                    sql1 += "SELECT * FROM (SELECT OrderPackageDishDetail.OrderZhuoTaiDishID DishUID, OrderPackageDishDetail.DishID PackageDishID,  OrderPackageDishDetail.DishName  DishName, OrderPackageDishDetail.WaiterName DCR, OrderPackageDishDetail.DishNum * OrderZhuoTaiDish.DishNum - IFNULL(OrderPackageDishDetail.TuiCaiSum, 0) DishNum, OrderPackageDishDetail.DishTuiCaiNum * OrderZhuoTaiDish.DishNum + IFNULL(OrderPackageDishDetail.TuiCaiSum, 0) DishTuiCaiNum, OrderPackageDishDetail.DishZengSongNum * OrderZhuoTaiDish.DishNum DishZengSongNum, OrderPackageDishDetail.DishTotalMoney TotalMoney, OrderPackageDishDetail.DishPaidMoney PaidMoney, 2 TYPE, OrderZhuoTaiDish.AddTime AddTime, datetime(OrderZhuoTaiDish.AddTime) AddTime2 FROM OrderPackageDishDetail  JOIN OrderInfo ON OrderPackageDishDetail.OrderID = OrderInfo.UID LEFT JOIN OrderZhuoTaiDish  ON OrderPackageDishDetail.OrderZhuoTaiDishID = OrderZhuoTaiDish.UID WHERE OrderInfo.UID = '" + orderID + "' UNION ALL SELECT OrderZhuoTaiDish.UID DishUID,  '' PackageDishID, OrderZhuoTaiDish.DishName DishName, OrderZhuoTaiDish.WaiterName DCR, OrderZhuoTaiDish.DishNum DishNum, OrderZhuoTaiDish.DishTuiCaiNum DishTuiCaiNum, OrderZhuoTaiDish.DishZengSongNum DishZengSongNum, OrderZhuoTaiDish.DishTotalMoney TotalMoney, OrderZhuoTaiDish.DishPaidMoney PaidMoney, OrderZhuoTaiDish.IsPackage TYPE, OrderZhuoTaiDish.AddTime AddTime, datetime(OrderZhuoTaiDish.AddTime) AddTime2 FROM OrderInfo  JOIN OrderZhuoTaiDish ON OrderInfo.UID = OrderZhuoTaiDish.OrderID WHERE OrderInfo.UID = '" + orderID + "') S ";
                }
            }
            if (DataManager.usingSqlServer)
            {
                // The 合计 row sums only rows with a blank PackageDishID, which are the ordinary
                // dishes, so components are not counted twice. Its 2100-01-01 AddTime sorts it
                // after every dish in the ascending ORDER BY.
                sql = sql1 + @"
 union all select '' as DishUID,''as PackageDishID,'合计' AS DishName, '' as DCR,SUM(tmp.DishNum) AS DishNum, SUM(tmp.DishTuiCaiNum) AS DishTuiCaiNum,
                        SUM(tmp.DishZengSongNum) AS DishZengSongNum, SUM(tmp.TotalMoney) AS TotalMoney, SUM(tmp.PaidMoney) AS PaidMoney ,
           0 as TYPE,'2100-01-01 00:00:00'as AddTime ,''as AddTime2 FROM (" + sql1 + ") tmp where tmp.PackageDishID ='' ORDER BY AddTime, DishUID, TYPE;";
            }
            else 
            {
                // SQLite defines the dish list once as a CTE and reuses it for the total.
                sql = "with tmp as (" + sql1 + @") select * from tmp union all select '' as DishUID,''as PackageDishID,'合计' AS DishName, '' as DCR,SUM(tmp.DishNum) AS DishNum, SUM(tmp.DishTuiCaiNum) AS DishTuiCaiNum,
                        SUM(tmp.DishZengSongNum) AS DishZengSongNum, SUM(tmp.TotalMoney) AS TotalMoney, SUM(tmp.PaidMoney) AS PaidMoney ,
           0 as TYPE,'2100-01-01 00:00:00'as AddTime ,''as AddTime2 FROM tmp where tmp.PackageDishID ='' ORDER BY AddTime, DishUID, TYPE;";
            }
            // WITH(NOLOCK) is a SQL Server table hint, so it is stripped from the SQLite text.
            return DataManager.usingSqlServer ? sql : sql.Replace("WITH(NOLOCK)", " ");
        }

        /// <summary>
        /// Returns a statement giving the order's money breakdown. It yields one row per payment
        /// subject (CWKMMoney), one per dish statistics type (STMoney), and one each for 折扣, 优免 and
        /// 抹零 (YHMoney). Each row fills one of the three money columns and leaves the other two
        /// NULL.
        /// </summary>
        private string generateOrderDetailsSQL(string orderID, string hasPaid)
        {
            string sql = "";
            if (hasPaid.Equals("1"))
            {
                // Only valid payments (IsValid = 1) count. Dishes with no statistics type are
                // grouped under 无菜品统计类型, because that join is a LEFT JOIN.
                sql += "SELECT BaseCaiWuKeMu.CWKMName SubjectName, " + (DataManager.usingSqlServer ? "CONVERT(DECIMAL(18,2), SUM(HisOrderJieSuan.ShiShouMoney)) CWKMMoney, " : "SUM(HisOrderJieSuan.ShiShouMoney) CWKMMoney,") + "NULL YHMoney, NULL STMoney FROM HisOrderJieSuan WITH(NOLOCK) JOIN HisOrderInfo WITH(NOLOCK) ON HisOrderJieSuan.OrderID = HisOrderInfo.UID JOIN BaseCaiWuKeMu WITH(NOLOCK) ON HisOrderJieSuan.CWKMID = BaseCaiWuKeMu.UID WHERE HisOrderInfo.UID = '" + orderID + "' AND HisOrderJieSuan.IsValid = 1 GROUP BY BaseCaiWuKeMu.CWKMName UNION ALL SELECT IFNULL(BaseDishStatisticsType.StatisticsName,'无菜品统计类型') SubjectName, NULL CWKMMoney, NULL YHMoney, IFNULL(SUM(HisOrderZhuoTaiDish.DishTotalMoney),0) STMoney FROM HisOrderInfo WITH(NOLOCK) JOIN HisOrderZhuoTaiDish WITH(NOLOCK) ON HisOrderInfo.UID = HisOrderZhuoTaiDish.OrderID JOIN BaseDish WITH(NOLOCK) ON HisOrderZhuoTaiDish.DishID = BaseDish.UID LEFT JOIN BaseDishStatisticsType ON BaseDish.StatisticsTypeID = BaseDishStatisticsType.UID WHERE HisOrderInfo.UID = '" + orderID + "' GROUP BY BaseDishStatisticsType.StatisticsName UNION ALL SELECT '折扣' SubjectName, NULL CWKMMoney, HisOrderInfo.OrderZheKouMoney YHMoney, NULL STMoney FROM HisOrderInfo WITH(NOLOCK) WHERE HisOrderInfo.UID = '" + orderID + "' UNION ALL SELECT '优免' SubjectName, NULL CWKMMoney, HisOrderInfo.OrderYouMianMoney YHMoney, NULL STMoney FROM HisOrderInfo WITH(NOLOCK) WHERE HisOrderInfo.UID = '" + orderID + "' UNION ALL SELECT '抹零' SubjectName, NULL CWKMMoney, HisOrderInfo.OrderMoLingMoney YHMoney, NULL STMoney FROM HisOrderInfo WITH(NOLOCK) WHERE HisOrderInfo.UID = '" + orderID + "' ";
            }
            else
            {
                sql += "SELECT BaseCaiWuKeMu.CWKMName SubjectName, " + (DataManager.usingSqlServer ? "CONVERT(DECIMAL(18,2), SUM(OrderJieSuan.ShiShouMoney)) CWKMMoney, " : "SUM(OrderJieSuan.ShiShouMoney) CWKMMoney,") + "NULL YHMoney, NULL STMoney FROM OrderJieSuan WITH(NOLOCK) JOIN OrderInfo WITH(NOLOCK) ON OrderJieSuan.OrderID = OrderInfo.UID JOIN BaseCaiWuKeMu WITH(NOLOCK) ON OrderJieSuan.CWKMID = BaseCaiWuKeMu.UID WHERE OrderInfo.UID = '" + orderID + "' AND OrderJieSuan.IsValid = 1 GROUP BY BaseCaiWuKeMu.CWKMName UNION ALL SELECT IFNULL(BaseDishStatisticsType.StatisticsName,'无菜品统计类型') SubjectName, NULL CWKMMoney, NULL YHMoney, IFNULL(SUM(OrderZhuoTaiDish.DishTotalMoney),0) STMoney FROM OrderInfo WITH(NOLOCK) JOIN OrderZhuoTaiDish WITH(NOLOCK) ON OrderInfo.UID = OrderZhuoTaiDish.OrderID JOIN BaseDish WITH(NOLOCK) ON OrderZhuoTaiDish.DishID = BaseDish.UID LEFT JOIN BaseDishStatisticsType ON BaseDish.StatisticsTypeID = BaseDishStatisticsType.UID WHERE OrderInfo.UID = '" + orderID + "' GROUP BY BaseDishStatisticsType.StatisticsName UNION ALL SELECT '折扣' SubjectName, NULL CWKMMoney, OrderInfo.OrderZheKouMoney YHMoney, NULL STMoney FROM OrderInfo WITH(NOLOCK) WHERE OrderInfo.UID = '" + orderID + "' UNION ALL SELECT '优免' SubjectName, NULL CWKMMoney, OrderInfo.OrderYouMianMoney YHMoney, NULL STMoney FROM OrderInfo WITH(NOLOCK) WHERE OrderInfo.UID = '" + orderID + "' UNION ALL SELECT '抹零' SubjectName, NULL CWKMMoney, OrderInfo.OrderMoLingMoney YHMoney, NULL STMoney FROM OrderInfo WITH(NOLOCK) WHERE OrderInfo.UID = '" + orderID + "' ";
            }
            string finalSql = "";
            if (DataManager.usingSqlServer)
            {
                // The 合计 row sums each column separately. SUM skips NULLs, so it gives total
                // payments, total reductions and total dish value side by side.
                finalSql = sql + "union all select '合计' as SubjectName,sum(tmp.CWKMMoney) as CWKMMoney,sum(YHMoney) as YHMoney,sum(STMoney) as STMoney from (" + sql + ") tmp;";
            }
            else
            {
                finalSql = "with tmp as (" + sql + ") select * from tmp union all select '合计' as SubjectName,sum(tmp.CWKMMoney) as CWKMMoney,sum(YHMoney) as YHMoney,sum(STMoney) as STMoney from tmp;";
            }
            return DataManager.usingSqlServer ? finalSql : finalSql.Replace("WITH(NOLOCK)", " ");
        }

        /// <summary>
        /// Doubles single quotes so a value can be embedded in a quoted SQL literal, so a'b becomes
        /// a''b; null becomes an empty literal.
        /// </summary>
        private static string escapeSqlLiteral(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Start of the current business day: the first enabled meal period's start time on today's
        /// date, or on yesterday's if now is earlier. With a 06:00 start, 03:00 gives yesterday at
        /// 06:00 and 10:00 gives today at 06:00. With no enabled periods it is today's midnight.
        /// </summary>
        protected DateTime getStartTime(IDbCommand cmd)
        {
            DateTime now = DateTime.Now;
            // Enabled meal periods in SeqID order; the first one defines where the business day
            // begins.
            DataTable banCiHaoValue = DataManager.Instance.executeQuery(cmd, "SELECT * FROM BaseCanBie WHERE IsEnable = 1 ORDER BY SeqID", null);
            if (banCiHaoValue.Rows.Count <= 0)
            {
                return now.Date;
            }
            Dictionary<string, object> zk = Common.ToDictionary(banCiHaoValue.Rows[0]);
            TimeSpan zkStart;
            if (zk["StartTime"] is TimeSpan)
                zkStart = (TimeSpan)zk["StartTime"];
            else
                zkStart = ((DateTime)zk["StartTime"]).TimeOfDay;
            // Rebuilt from today's date text and the hour, minute and second parts, so any
            // fractional seconds are dropped.
            DateTime dt = DateTime.Parse(now.ToString("yyyy-MM-dd") + " " + zkStart.Hours.ToString() + ":" + zkStart.Minutes.ToString() + ":" + zkStart.Seconds.ToString());
            if (now.CompareTo(dt) < 0)
            {
                return dt.AddDays(-1);
            }
            else
            {
                return dt;
            }
        }

        /// <summary>
        /// End of the business day: the last enabled meal period's end time today, moved to
        /// tomorrow when it falls before getStartTime. With a 06:00 start and a 02:00 end at 10:00,
        /// today's 02:00 is before today's 06:00, so the end becomes tomorrow at 02:00. With no
        /// periods it is today at 23:59:59.
        /// </summary>
        protected DateTime getEndTime(IDbCommand cmd)
        {
            DateTime now = DateTime.Now;
            DataTable banCiHaoValue = DataManager.Instance.executeQuery(cmd, "SELECT * FROM BaseCanBie WHERE IsEnable = 1 ORDER BY SeqID", null);
            if (banCiHaoValue.Rows.Count <= 0)
            {
                return DateTime.Parse(now.ToString("yyyy-MM-dd  ") + "23:59:59");
            }
            // The last period in SeqID order supplies the end of the day.
            Dictionary<string, object> zk = Common.ToDictionary(banCiHaoValue.Rows[banCiHaoValue.Rows.Count - 1]);
            TimeSpan zkEnd;
            if (zk["EndTime"] is TimeSpan)
                zkEnd = (TimeSpan)zk["EndTime"];
            else
                zkEnd = ((DateTime)zk["EndTime"]).TimeOfDay;
            DateTime dt = DateTime.Parse(now.ToString("yyyy-MM-dd") + " " + zkEnd.Hours.ToString() + ":" + zkEnd.Minutes.ToString() + ":" + zkEnd.Seconds.ToString());
            // Calls getStartTime again, which reads BaseCanBie a second time.
            if (dt.CompareTo(getStartTime(cmd)) < 0)
                dt = dt.AddDays(1);
            return dt;
        }

        /// <summary>
        /// Settles the marks made by createXML after an upload attempt. On full success this host's
        /// marked UIDs are copied into UploadedData with the current time, so they are not sent
        /// again. In every case UploadedDataTmp is then emptied. jzState is set in finally, so it
        /// changes even if a statement throws.
        /// </summary>
        protected void handleUploadResult(HandleResult result)
        {
            bool isSuccess = false;
            lock (DataManager.getLockedDataObject())
            {
                // The connection is taken under the same shared data lock that createXML holds
                // while marking.
                IDbConnection cnn = DataManager.Instance.GetConnection();
                try
                {
                    IDbCommand cmd = cnn.CreateCommand();
                    if (result.completeSuccess())
                    {
                        // Called only after a fully successful upload, before the marks are
                        // promoted.
                        RequestQueue.GetInstance.CallInterfaceAsync();
                        try
                        {
                            //剔除已经上传过的的数据
                            cmd.CommandText = string.Format("INSERT INTO UploadedData(UID,AddTime) SELECT UID,'{0}' FROM UploadedDataTmp WHERE Client = '{1}'",
                                DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), Common.GetHostName());
                            // A failure here is ignored and the upload still counts as successful.
                            // Those rows then stay unmarked, and createXML picks them up again on
                            // its next pass while they are in its window.
                            cmd.ExecuteNonQuery();
                        }
                        catch (Exception)
                        {
                        }
                        isSuccess = true;
                    }
                    // Deletes the marks of every client, not only this host's.
                    cmd.CommandText = "DELETE FROM UploadedDataTmp";
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    // 交账成功 only when the promotion step was reached; a failed upload or a thrown
                    // statement gives 交账不成功.
                    UploadClass.jzState = isSuccess ? E_JZ_STATUS.交账成功 : E_JZ_STATUS.交账不成功;
                    DataManager.Instance.CloseConnection(cnn);
                }
            }
        }

        /// <summary>
        /// After a shift upload, asks the member service to handle card-consumption exceptions for
        /// that shift. A failed request is only logged.
        /// </summary>
        private void CheckAccount(string banCiID)
        {
            if (string.IsNullOrEmpty(banCiID))
            {
                return;
            }
            string storeID = Common.getStoreID();
            string groupID = Common.getGroupID();
            // Checking is limited to these group IDs and this store ID unless
            // IsDuiZhangForMemberPay is 1; the IDs are compared as strings.
            bool isNormalGroupID = (object.Equals(groupID, "1828") || object.Equals(groupID, "1570") || object.Equals(groupID, "1571") || object.Equals(groupID, "9659") || object.Equals(groupID, "12891") || object.Equals(groupID, "32318") || object.Equals(groupID, "29260"));
            bool isNormalStoreID = object.Equals(storeID, "2997601");
            bool isMemberPay = object.Equals(Common.getSystemConfig("IsDuiZhangForMemberPay", "0"), "1");
            if (!(isNormalGroupID || isNormalStoreID) && !isMemberPay)
            {
                return;
            }
            // The shift, group and store IDs go as query-string parameters of a GET request.
            ResponsedResult getResult = Common.GetHttp(Settings.MemberUrl + "/AjaxHandler.ashx?methodName=OperateMemberCardConsumeException&banciID=" + banCiID + "&groupID=" + groupID + "&storeID=" + storeID, true, "");
            if (!getResult.result)
            {
                Log.WriteLog("UploadClass CheckAccount():\r\n" + getResult.errorInfo);
            }
        }

        /// <summary>
        /// Public entry point for the pruning in delRecords.
        /// </summary>
        public void delUploadedData()
        {
            delRecords();
        }

        /// <summary>
        /// Prunes old local rows by age. Any exception ends the pruning silently and leaves the
        /// later deletions undone.
        /// </summary>
        protected void delRecords()
        {
            try
            {
                // On SQL Server only these two record tables are trimmed, after 60 days; the
                // history tables are not pruned in this branch.
                if (DataManager.usingSqlServer)
                {
                    string sql = "DELETE FROM TransferDishRecord WHERE AddTime<'" + DateTime.Now.AddDays(-60).ToString("yyyy-MM-ddTHH:mm:ss") + "'";
                    DataManager.Instance.ExecuteNonQuery(sql);
                    string sql1 = "DELETE FROM KouBeiOrder WHERE AddTime<'" + DateTime.Now.AddDays(-60).ToString("yyyy-MM-ddTHH:mm:ss") + "'";
                    DataManager.Instance.ExecuteNonQuery(sql1);
                }
                else
                {
                    // The 35-day cut-off lies beyond createXML's 31-day window, so a row is
                    // deleted only after it has left that window.
                    string dateStr = DateTime.Now.AddDays(-35).ToString("yyyy-MM-ddTHH:mm:ss");
                    foreach (String tableName in tableList)
                    {
                        // Only rows already recorded in UploadedData are removed, so data that was
                        // never uploaded is kept however old it is. This loop must run before
                        // UploadedData is trimmed below, or the marks it relies on would be gone.
                        String sql = "DELETE FROM " + tableName + " WHERE UID IN (SELECT UID FROM UploadedData) AND AddTime<'" + dateStr + "'";
                        DataManager.Instance.ExecuteNonQuery(sql);
                    }

                    // Marks older than 35 days are dropped. The rows they covered are outside the
                    // 31-day window by then, so window-based queries do not send them again.
                    String sql1 = "DELETE FROM UploadedData WHERE AddTime<'" + dateStr + "'";
                    DataManager.Instance.ExecuteNonQuery(sql1);
                    // Old entries are removed only when their OrderID is not present in
                    // HisOrderInfo.
                    String sql2 = "DELETE FROM HandlingWeiXinOrder WHERE AddTime<'" + dateStr + "' AND OrderID NOT IN (SELECT UID FROM HisOrderInfo)";
                    DataManager.Instance.ExecuteNonQuery(sql2);
                    String sql3 = "DELETE FROM TransferDishRecord WHERE AddTime<'" + dateStr + "'";
                    DataManager.Instance.ExecuteNonQuery(sql3);
                    string sql4 = "DELETE FROM KouBeiOrder WHERE AddTime<'" + dateStr + "'";
                    DataManager.Instance.ExecuteNonQuery(sql4);
                }
                //押金记录不传服务器，保留2天
                String sql5 = "DELETE FROM StoreDepositInfo WHERE AddTime <= '" + DateTime.Now.AddDays(-2).ToString("yyyy-MM-ddTHH:mm:ss") + "'";
                DataManager.Instance.ExecuteNonQuery(sql5);
                //系统日志，保留30天
                DataManager.Instance.ExecuteNonQuery("DELETE FROM SysLocalLog WHERE AddTime <= '" + DateTime.Now.AddDays(-30).ToString("yyyy-MM-ddTHH:mm:ss") + "'");
                //划菜消息保留三天
                DataManager.Instance.ExecuteNonQuery("DELETE FROM OrderDishNoticeRecords WHERE AddTime <= '" + DateTime.Now.AddDays(-3).ToString("yyyy-MM-ddTHH:mm:ss") + "'");
            }
            catch
            { }
        }

        /// <summary>
        /// Runs an upload not limited to any shift.
        /// </summary>
        public void UploadData(bool isManual)
        {
            UploadData("", isManual);
        }

        /// <summary>
        /// Latest settlement time in HisOrderInfo, or 1900-01-01 when there is none or it does not
        /// parse. The T separator is replaced first so that ISO-style text parses.
        /// </summary>
        private DateTime getLastOrderJiesuanTime()
        {
            string sql = "SELECT max(jiesuantime)  FROM HisOrderInfo ";
            Object o = DataManager.Instance.executeScalar(sql);
            if (object.Equals(null, o))
            {
                return DateTime.Parse("1900-01-01");
            }
            else
            {
                DateTime jsTime;
                // A value that fails to parse falls back to 1900-01-01, which never blocks the
                // ten-minute check in canUploadData.
                if (DateTime.TryParse(o.ToString().Replace("T", " "), out jsTime))
                {
                    return jsTime;
                }
                else
                {
                    return DateTime.Parse("1900-01-01");
                }
            }
        }

        /// <summary>
        /// Gate for UploadData: it needs a login and a user cookie, and it refuses devices whose
        /// deviceactor setting is 2. Manual uploads pass once those checks succeed.
        /// </summary>
        private bool canUploadData(string banCiID, bool isManual)
        {
            if (!Common.IsLogin())
                return false;
            if (string.IsNullOrEmpty(Settings.CurrentUserCookie))
                return false;
            // These refusals also apply to manual uploads.
            if (Common.getLocalSettings("deviceactor", "").Equals("2"))
                return false;
            if (isManual)
                return true;
            // Automatic full uploads on SQLite with IsOptimizeUploadData set to 1 wait while
            // settlements are recent. If the last settlement was at 12:05, a run at 12:10 is
            // refused because 12:00 is not after 12:05, while a run at 12:16 goes ahead.
            if (!DataManager.usingSqlServer && string.IsNullOrEmpty(banCiID) && Common.getSystemConfig("IsOptimizeUploadData", "0").Equals("1"))
            {
                if (DateTime.Now.AddMinutes(-10).CompareTo(getLastOrderJiesuanTime()) <= 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Runs one upload, optionally limited to a shift, and reports the outcome in jzState. Only
        /// one run proceeds at a time. A call that finds isRunning already set returns without
        /// changing jzState.
        /// </summary>
        public void UploadData(string banCiID, bool isManual)
        {
            if (!canUploadData(banCiID, isManual))
            {
                UploadClass.jzState = E_JZ_STATUS.交账不成功;
                return;
            }
            if (Common.getLocalParamsValue("isOfficialBusiness", "0").Equals("0") && Common.getLocalSettings("noupload", "0").Equals("1"))
            {
                UploadClass.jzState = E_JZ_STATUS.交账不成功;//强制使用上下半部分
                return;
            }
            // Check and set happen under one lock, so two threads cannot both start. The reset in
            // finally covers every path after this point.
            lock (lockRef)
            {
                // A concurrent call returns here, so the status of the run already in progress
                // stands.
                if (isRunning)
                    return;
                isRunning = true;
            }
            try
            {
                UploadClass.jzState = E_JZ_STATUS.交账中;
                bool isCompleteGenerateXML;
                // createXML opens and closes its own connection under the data lock.
                XmlDocument xmlDoc = createXML(banCiID, out isCompleteGenerateXML);
                if (!isCompleteGenerateXML)
                {
                    UploadClass.jzState = E_JZ_STATUS.交账不成功;
                    Log.WriteLog("交账不成功,生成同步文件失败");
                    return;
                }
                XmlElement root = xmlDoc.DocumentElement;
                XmlNodeList xmlNodeList = root.ChildNodes;
                // An empty root means no table had new rows and the summary produced nothing, so
                // no request is sent.
                if (!(xmlNodeList.Count > 0))
                {
                    UploadClass.jzState = E_JZ_STATUS.无数据交账;
                    return;
                }
                // The upload request itself runs outside the data lock; only marking and promotion
                // hold it.
                HandleResult result = Common.uploadData(xmlDoc, banCiID);
                handleUploadResult(result);
                // Account checking follows only a fully successful shift upload.
                if (result.completeSuccess() && !string.IsNullOrEmpty(banCiID))
                    CheckAccount(banCiID);
            }
            catch (Exception e)
            {
                // Exceptions from the request or from handleUploadResult land here. jzState
                // becomes 交账不成功 even if handleUploadResult had already set another value.
                UploadClass.jzState = E_JZ_STATUS.交账不成功;
                Log.WriteLog("UploadClass UploadData():" + e.ToString());
                try
                {
                    // Clears all marks so a failed run leaves none behind to be promoted later;
                    // errors in this delete are ignored.
                    DataManager.Instance.ExecuteNonQuery("DELETE FROM UploadedDataTmp");
                }
                catch
                {
                }
            }
            finally
            {
                // Reset on every path after the guard, including the early returns inside the try.
                isRunning = false;
            }
        }

        /// <summary>
        /// Uploads the stock-out entries whose end time has not passed and reports to the page
        /// through completeUploadGuQingDish. Code 1 means success, 0 a failed request or an error,
        /// and 3 that an empty list had already been sent.
        /// </summary>
        public void uploadGuQingData(string deletedDishIDs = "")
        {
            try
            {
                // Proceeds when IsNeedUploadGuQingData is not 0, or when ZaiHuiUtil reports the
                // old version in use.
                if (Common.getSystemConfig("IsNeedUploadGuQingData", "0").Equals("0") && !ZaiHuiUtil.IsUseZaiHuiOldVersion)
                    return;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml("<?xml version='1.0' encoding='utf-8'?><root></root>");
                XmlElement root = xmlDoc.DocumentElement;
                // Only entries whose GQEndTime is now or later are sent.
                string sql = "SELECT * FROM OrderGuQing WHERE GQEndTime >= '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "'";
                // This overload returns the rows as JSON text rather than as a DataTable.
                string tableJosn = DataManager.Instance.executeQuery(sql, null);
                // The first empty result is still uploaded. Consecutive empty results after that
                // return early with code 3 and skip the request.
                if (string.IsNullOrWhiteSpace(tableJosn) || string.IsNullOrEmpty(tableJosn) || object.Equals(tableJosn, "[]"))
                {
                    if (hasUploadedEmptyGuQingData)
                    {
                        JavaScriptInterop.Instance.LoadUrl("javascript:completeUploadGuQingDish(3)");
                        return;
                    }
                    hasUploadedEmptyGuQingData = true;
                }
                else
                {
                    hasUploadedEmptyGuQingData = false;
                }

                XmlNode tableNode = xmlDoc.CreateNode(XmlNodeType.Element, "OrderGuQing", null);
                root.AppendChild(tableNode);
                XmlCDataSection tableCDATA = xmlDoc.CreateCDataSection(tableJosn);
                tableNode.AppendChild(tableCDATA);
                // Posted to the main server URL through Common.uploadDataToServer, apart from the
                // bulk path in Common.uploadData.
                string apiUrl = Settings.ServerUrl + "/AjaxHandler.ashx?methodName=UploadGuQingDataHandler";

                HandleResult result = Common.uploadDataToServer(xmlDoc, apiUrl);
                if (result.completeSuccess())
                {
                    JavaScriptInterop.Instance.LoadUrl("javascript:completeUploadGuQingDish(1)");
                }
                else
                {
                    JavaScriptInterop.Instance.LoadUrl("javascript:completeUploadGuQingDish(0)");
                }
                // Runs after both success and failure of the request, but not after an early
                // return or an exception.
                ZaiHuiUtil.SetGuQingChanged(deletedDishIDs, false); //第三方固定料理标记为未更改
            }
            catch (Exception e)
            {
                Log.WriteLog("UploadClass uploadGuQingData():" + e.ToString());
                JavaScriptInterop.Instance.LoadUrl("javascript:completeUploadGuQingDish(0)");
            }
        }

        /// <summary>
        /// Uploads one HisPreordain row by UID and reports through completeUploadPreorder. Code 1
        /// means success, 0 a failed request or an error, and 3 that the query returned no JSON
        /// text.
        /// </summary>
        public void uploadPreorder(object preorderID)
        {
            try
            {
                // A null ID becomes an empty literal, and quotes are doubled before the value is
                // placed in SQL.
                string safePreorderID = preorderID == null ? "" : preorderID.ToString().Replace("'", "''");
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml("<?xml version='1.0' encoding='utf-8'?><root></root>");
                XmlElement root = xmlDoc.DocumentElement;
                string sql = "SELECT * FROM HisPreordain WHERE UID = '" + safePreorderID + "'";
                string tableJosn = JavaScriptInterop.Instance.executeQuery(sql, null);
                // Only null, empty or whitespace text is rejected here, so an empty JSON array is
                // still uploaded.
                if (!string.IsNullOrWhiteSpace(tableJosn) && !string.IsNullOrEmpty(tableJosn))
                {
                    XmlNode tableNode = xmlDoc.CreateNode(XmlNodeType.Element, "HisPreordain", null);
                    root.AppendChild(tableNode);
                    XmlCDataSection tableCDATA = xmlDoc.CreateCDataSection(tableJosn);
                    tableNode.AppendChild(tableCDATA);
                    // The group ID is appended to the query string of the preorder service URL.
                    string apiUrl = Settings.PreorderUrl + "/AjaxHandler.ashx?methodName=UploadPreorderDataHandler&GroupID=" + Common.getGroupID();
                    HandleResult result = Common.uploadDataToServer(xmlDoc, apiUrl);
                    List<string> lstSql = new List<string>();
                    // The old mark is always deleted. On success a fresh one is inserted in the
                    // same batch, so a failed upload leaves the preorder unmarked.
                    lstSql.Add(string.Format("DELETE FROM UploadedData WHERE UID = '{0}'", safePreorderID));
                    if (result.completeSuccess())
                    {
                        lstSql.Add(string.Format("INSERT INTO UploadedData(UID,AddTime) VALUES('{0}','{1}')", safePreorderID, DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")));
                        DataManager.Instance.executeBatch(lstSql);
                        JavaScriptInterop.Instance.LoadUrl("javascript:completeUploadPreorder(1)");
                    }
                    else
                    {
                        DataManager.Instance.executeBatch(lstSql);
                        JavaScriptInterop.Instance.LoadUrl("javascript:completeUploadPreorder(0)");
                    }
                }
                else
                {
                    JavaScriptInterop.Instance.LoadUrl("javascript:completeUploadPreorder(3)");
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("UploadClass uploadPreorderData():" + e.ToString());
                JavaScriptInterop.Instance.LoadUrl("javascript:completeUploadPreorder(0)");
            }
        }
        
        /// <summary>
        /// Moves rows uploaded before tarDayStr out of each listed table into its HisDel
        /// counterpart, one row at a time. Each row is deleted from the source and then inserted
        /// into the table named by getRelatedTableName. The command must be a SqlClient command,
        /// because the insert casts it to SqlCommand to add parameters.
        /// </summary>
        protected void handleSqlServerData(IDbCommand cmd, string tarDayStr)
        {
            foreach (string tableName in tableList)
            {
                // tarDayStr is compared with the time the row was marked as uploaded, not with the
                // row's own AddTime.
                string sql = "SELECT * FROM " + tableName + " WHERE UID IN (SELECT UID FROM UploadedData WHERE AddTime<'" + tarDayStr + "')";
                cmd.CommandText = sql;
                DataTable data = JavaScriptInterop.Instance.executeQuerySpecial(cmd, sql, null);
                List<Dictionary<string, object>> tableData = Common.ToDictionaryList(data);
                foreach (Dictionary<string, object> row in tableData)
                {
                    // Parameters are cleared before each statement, so values from the previous
                    // row are not reused.
                    cmd.Parameters.Clear();
                    string delSql = "DELETE FROM " + tableName + " WHERE UID='" + escapeSqlLiteral(row["UID"]?.ToString()) + "'";
                    cmd.CommandText = delSql;
                    cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();
                    string insertSql = "INSERT INTO " + getRelatedTableName(tableName) + "(";
                    string values = "VALUES(";
                    foreach (string key in row.Keys)
                    {
                        // Columns whose value is null are left out of both the column list and the
                        // VALUES list. The rest are passed as @column parameters.
                        if (row[key] == null)
                        {
                            continue;
                        }
                        insertSql += key + ",";
                        values += "@" + key + ",";
                        ((System.Data.SqlClient.SqlCommand)cmd).Parameters.AddWithValue("@" + key, row[key] != null ? row[key] : "");
                    }
                    // Cuts the trailing comma from each list, so (UID,AddTime, becomes
                    // (UID,AddTime before the closing parenthesis is added.
                    insertSql = insertSql.Substring(0, insertSql.Length - 1);
                    values = values.Substring(0, values.Length - 1);
                    cmd.CommandText = insertSql + ") " + values + ")";
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Maps the twelve listed history tables to their HisDel archive names; any other table
        /// name yields an empty string.
        /// </summary>
        protected string getRelatedTableName(string tableName)
        {
            string relatedName = "";
            switch (tableName)
            {
                case "HisOrderBanCi": relatedName = "HisDelOrderBanCi";
                    break;
                case "HisOrderFanJieSuan": relatedName = "HisDelOrderFanJieSuan";
                    break;
                case "HisOrderGuQing": relatedName = "HisDelOrderGuQing";
                    break;
                case "HisOrderInfo": relatedName = "HisDelOrderInfo";
                    break;
                case "HisOrderJieSuan": relatedName = "HisDelOrderJieSuan";
                    break;
                case "HisOrderPackageDishDetail": relatedName = "HisDelOrderPackageDishDetail";
                    break;
                case "HisOrderTuiCaiDish": relatedName = "HisDelTuiCaiDish";
                    break;
                case "HisOrderWaiMaiAddress": relatedName = "HisDelOrderWaiMaiAddress";
                    break;
                case "HisOrderZengSongDish": relatedName = "HisDelOrderZengSongDish";
                    break;
                case "HisOrderZheKou": relatedName = "HisDelOrderZheKou";
                    break;
                case "HisOrderZhuoTai": relatedName = "HisDelOrderZhuoTai";
                    break;
                case "HisOrderZhuoTaiDish": relatedName = "HisDelOrderZhuoTaiDish";
                    break;
            }
            return relatedName;
        }

        /// <summary>
        /// Sends this machine's details to the server at most once per calendar day. It returns
        /// true when they were already sent today or when the post succeeds. The last success time
        /// is kept in the UploadClientInfoTime local parameter, whose default of one day ago lets
        /// the first call proceed.
        /// </summary>
        public bool UploadClientInfo()
        {
            string UploadClientInfoTime = "UploadClientInfoTime";
            DateTime dt = DateTime.Now.AddDays(-1);
            // The stored value is parsed with DateTime.Parse outside any try, so a malformed
            // stored value throws out of this method.
            dt = DateTime.Parse(Common.getLocalParamsValue(UploadClientInfoTime, dt.ToString("yyyy-MM-ddTHH:mm:ss")));
            // If the last send was today at 08:00, the dates are equal and nothing is sent; if it
            // was yesterday, the method continues.
            if (dt.Date.CompareTo(DateTime.Now.Date) >= 0)
            {
                return true;
            }
            ClientInfo clientInfo = new ClientInfo();
            try
            {
                // A non-numeric store ID throws here; the catch below logs it and returns false.
                clientInfo.StoreID = int.Parse(Common.getStoreID());
                clientInfo.MachineName = Common.replaceSpecialCh(Common.getMachineName());
                clientInfo.IP = Common.getLocalIP();
                clientInfo.HardwareID = Common.getHardwareID();
                clientInfo.WindowsVersion = WindowsVersionDetector.GetVersion();
                int mode = 0;
                // An unparsable runmode leaves mode at 0.
                int.TryParse(Common.getLocalSettings("runmode", "1"), out mode);
                clientInfo.Mode = mode;
                clientInfo.SoftVersion = Common.GetLocalVersion();
                clientInfo.Bak1 = "";//新机顶盒使用Bak1存数据库连接
                clientInfo.Bak2 = Settings.GetLocalSetting<string>("SerialNum", "").Trim();
                // The connection setting is sent in Bak1 only when deviceactor is 1, cut to its
                // first 300 characters.
                if (Common.getLocalSettings("deviceactor", "0").Equals("1"))
                {
                    clientInfo.Bak1=Common.getLocalSettings("dbconnection", "");
                    if (clientInfo.Bak1.Length > 300)
                    {
                        clientInfo.Bak1 = clientInfo.Bak1.Substring(0,300);
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("UploadClass UploadClientInfo:\r\n" + e.ToString());
                return false;
            }
            // A blank machine name ends without sending and returns false, so the next call tries
            // again.
            if (string.IsNullOrWhiteSpace(clientInfo.MachineName))
            {
                return false;
            }
            //发送POST请求
            string c = RSAEncrypt.EncryptString(Common.ToJsonString(clientInfo));
            // The JSON is RSA-encrypted before being posted as form data. Only a completed request
            // records the time, so a failure is retried on the next call.
            HandleResult<string> postResult2 = Common.PostHttp3<string>(Settings.ServerUrl + "/AjaxHandler.ashx?methodName=ClientInfoHandler", c, true, "", "application/x-www-form-urlencoded");
            if (postResult2.CompleteSuccess)
            {
                string UploadClientInfoTime2 = "UploadClientInfoTime";
                Common.setLocalParams(UploadClientInfoTime2, DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
                return true;
            }
            else
            {
                Log.WriteLog("UploadClass UploadClientInfo:\r\n" + postResult2.Message);
                return false;
            }
        }
    }
}
