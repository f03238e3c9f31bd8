/*
 * Builds the data tables behind printed reports and sends them to FastReport templates. The shift
 * handover summary comes from settlement rows in the local database, and the member summary comes
 * from a JSON web call. Ordered and returned dish lists come from order detail tables. The file
 * also holds small helpers for SQL quoting, card-number masking, number trimming and
 * dictionary-to-table conversion. PrintForFastReport is the single exit: it loads a template named
 * by the caller, binds a DataSet to it, and prints, previews or opens the designer on the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
namespace AlsaTec.Print
{
    public partial class FastReportCommon: DanJu
    {
        /// <summary>
        /// Captured once when the instance is created, so the template folder stays tied to the
        /// working directory at that moment even if the process later changes directory.
        /// </summary>
        private string basePath = System.IO.Directory.GetCurrentDirectory();

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal; for example
        /// O'Neil becomes O''Neil. A null input returns null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Every string spliced into SQL in this file passes through here before being wrapped
            // in quotes.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 交班使用 结算方式都不为挂账单
        /// </summary>
        /// <param name="ifShiShou"></param>
        /// <param name="banciID"></param>
        /// <returns></returns>
        private DataTable jieSuanInfoForJieBan(bool ifShiShou, string banciID)
        {
            // The two column names are the field names the handover template binds to, so renaming
            // them breaks the printed layout.
            DataTable jieSuanTable = new DataTable();
            jieSuanTable.Columns.Add("結算方式名称", typeof(string));
            jieSuanTable.Columns.Add("結算方式统计", typeof(string));
            // Selects settlements whose subject is marked as actually received (1) or not (0), so
            // callers build two separate tables for the handover slip.
            string ifShiShouTmp = ifShiShou ? "BaseCaiWuKeMu.IfShiShou = 1" : "BaseCaiWuKeMu.IfShiShou = 0";
            // The inner query sums ShiShouMoney and counts settlements per subject for the shift;
            // IFNULL turns a missing sum into 0. The outer join back to BaseCaiWuKeMu only
            // supplies DisplayOrder for sorting.
            string sql = "SELECT t.*  FROM  (SELECT  IFNULL(SUM(HisOrderJieSuan.ShiShouMoney),0) AS totalMoney, HisOrderJieSuan.CWKMID, HisOrderJieSuan.CWKMName,COUNT(HisOrderJieSuan.CWKMID) AS c  FROM   HisOrderJieSuan INNER JOIN HisOrderInfo ON HisOrderJieSuan.OrderID = HisOrderInfo.UID  INNER JOIN BaseCaiWuKeMu ON BaseCaiWuKeMu.UID = HisOrderJieSuan.CWKMID  WHERE HisOrderJieSuan.IsValid = 1 AND HisOrderInfo.BanCiHaoID = '" + EscapeSql(banciID) + "' AND " + ifShiShouTmp + " GROUP BY HisOrderJieSuan.CWKMID, HisOrderJieSuan.CWKMName ) AS t INNER JOIN BaseCaiWuKeMu AS BaseCaiWuKeMu ON t.CWKMID = BaseCaiWuKeMu.UID ORDER BY BaseCaiWuKeMu.DisplayOrder";

            DataTable tmpTable = DataManager.Instance.executeQueryReturnTable(sql, null);

            decimal totalMoney = 0;
            decimal totalCount = 0;
            for (int i = 0; i < tmpTable.Rows.Count; i++)
            {
                DataRow newRow = jieSuanTable.NewRow();
                DataRow tmpRow = tmpTable.Rows[i];
                // Totals are added before the voucher branch, so the subtotal row covers every
                // subject whatever label it gets. Example: subjects with 3 and 2 payments
                // totalling 100 and 50 give a subtotal of 5 payments and 150.
                totalMoney = totalMoney + decimal.Parse(tmpRow["totalMoney"].ToString());
                totalCount = totalCount + decimal.Parse(tmpRow["c"].ToString());
                // Voucher subjects get an extra sheet count in their label, taken from the integer
                // stored in Memo1 of each settlement.
                if (isSpecialPayManner(tmpRow["CWKMID"].ToString(), "抵用券"))
                {
                    // Sums Memo1 as an integer over valid settlements of this subject in the
                    // shift. It matches either a voucher name on an untyped subject or a subject
                    // whose type is named as a voucher, and skips empty Memo1.
                    sql = @"SELECT IFNULL(Sum(CAST(Memo1 as integer)),0) AS count FROM (
       SELECT HisOrderJieSuan.UID, HisOrderJieSuan.StoreID, HisOrderJieSuan.OrderID,HisOrderJieSuan.Memo1
       FROM HisOrderJieSuan INNER JOIN BaseCaiWuKeMu ON HisOrderJieSuan.CWKMID = BaseCaiWuKeMu.UID                            LEFT OUTER JOIN BaseCaiWuKeMuType ON BaseCaiWuKeMu.CWKMTypeID = BaseCaiWuKeMuType.UID
       WHERE  HisOrderJieSuan.IsValid = 1 AND (((HisOrderJieSuan.CWKMName = '抵用券') AND (BaseCaiWuKeMu.CWKMTypeID IS NULL OR
                BaseCaiWuKeMu.CWKMTypeID = ''))    OR   (BaseCaiWuKeMuType.Name = '抵用券')) 
       AND OrderID IN (SELECT UID FROM HisOrderInfo WHERE BanCiHaoID = '" + EscapeSql(banciID) + "')  AND HisOrderJieSuan.Memo1 <> '' AND HisOrderJieSuan.CWKMID = '" + EscapeSql(tmpRow["CWKMID"].ToString()) + "' ) as t";
                    DataTable table_1 = DataManager.Instance.executeQueryReturnTable(sql, null);
                    if (table_1.Rows.Count > 0)
                    {
                        // Produces a label such as name(3笔)(5张): meaning 3 payments and 5
                        // vouchers; the amount is formatted by Common.decimalMoneyFormatter.
                        newRow["結算方式名称"] = tmpRow["CWKMName"]?.ToString() + "(" + tmpRow["c"]?.ToString() + "笔)(" + table_1.Rows[0]["count"]?.ToString() + "张):";
                        newRow["結算方式统计"] = Common.decimalMoneyFormatter(decimal.Parse(tmpRow["totalMoney"].ToString()));
                    }
                    else
                    {
                        newRow["結算方式名称"] = tmpRow["CWKMName"]?.ToString() + "(" + tmpRow["c"]?.ToString() + "笔):";
                        newRow["結算方式统计"] = Common.decimalMoneyFormatter(decimal.Parse(tmpRow["totalMoney"].ToString()));
                    }

                }
                else
                {
                    newRow["結算方式名称"] = tmpRow["CWKMName"]?.ToString() + "(" + tmpRow["c"]?.ToString() + "笔):";
                    newRow["結算方式统计"] = Common.decimalMoneyFormatter(decimal.Parse(tmpRow["totalMoney"].ToString()));
                }
                jieSuanTable.Rows.Add(newRow);
            }
            // The subtotal row is always appended, so an empty shift still yields one row with a
            // count and amount of zero.
            DataRow lastRow = jieSuanTable.NewRow();
            lastRow["結算方式名称"] = "小计(" + Common.decimalFormatter(totalCount) + "笔):";
            lastRow["結算方式统计"] = Common.decimalMoneyFormatter(totalMoney);
            jieSuanTable.Rows.Add(lastRow);
            return jieSuanTable;
        }

        /// <summary>
        /// Decides whether a settlement subject counts as the named special kind. If the subject
        /// has a non-blank type id and that type row exists, only the type name is compared. If the
        /// type row is missing, the subject name is compared exactly. If there is no type id, the
        /// trimmed subject name is compared.
        /// </summary>
        private bool isSpecialPayManner(string cwkuid, string specialName)
        {
            // Each call runs up to two single-row queries, so calling it inside the settlement
            // loop costs one or two extra round trips per subject.
            DataRow dataRow = getCaiWuKeMuBaseID(cwkuid);//获取财务科目
            if (dataRow != null && dataRow["CWKMTypeID"] != null && !dataRow["CWKMTypeID"].ToString().Trim().Equals(""))
            {
                DataRow dataRow2 = getCaiWuKeMuType(dataRow["CWKMTypeID"].ToString());//获取财务科目类别，抵用券主要在这里查出类型

                if (dataRow2 != null)
                {
                    return dataRow2["Name"].ToString().Equals(specialName);
                }
                else if (dataRow["CWKMName"].ToString().Equals(specialName))
                {
                    return true;
                }
                return false;
            }
            else
            {
                if (dataRow["CWKMName"].ToString().Trim().Equals(specialName))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 获取结算对应的财务科目
        /// </summary>
        /// <param name="cwkuid"></param>
        /// <returns></returns>
        private DataRow getCaiWuKeMuBaseID(string cwkuid)
        {
            string sql = "SELECT * FROM BaseCaiWuKeMu WHERE UID = '" + EscapeSql(cwkuid) + "'";
            DataTable table = DataManager.Instance.executeQueryReturnTable(sql, null);
            if (table.Rows.Count > 0)
            {
                return table.Rows[0];
            }
            return null;
        }

        /// <summary>
        /// Returns the first BaseCaiWuKeMuType row with the given UID, or null when no row matches.
        /// </summary>
        private DataRow getCaiWuKeMuType(string typeID)
        {
            string sql = "SELECT * FROM BaseCaiWuKeMuType WHERE UID = '" + EscapeSql(typeID) + "'";
            DataTable table = DataManager.Instance.executeQueryReturnTable(sql, null);
            if (table.Rows.Count > 0)
            {
                return table.Rows[0];
            }
            return null;
        }

        /// <summary>
        /// 会员打印
        /// </summary>
        /// <param name="banciId"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        private DataSet memberStatistics(string banciId, string startTime, string endTime)
        {
            DataSet dataSet = new DataSet();

            DataTable rechargeTable = new DataTable();
            rechargeTable.TableName = "rechargeTable";
            rechargeTable.Columns.Add("财务科目名称", typeof(string));
            rechargeTable.Columns.Add("财务科目统计", typeof(string));

            DataTable repayTable = new DataTable();
            repayTable.TableName = "repayTable";
            repayTable.Columns.Add("签单还款名称", typeof(string));
            repayTable.Columns.Add("签单还款统计", typeof(string));

            // The shift id and time range are appended to the query string as given.
            String request = JavaScriptInterop.Instance.getMemberUrl() + "/AjaxHandler.ashx?methodName=jiebandanInterface&BanciID=" + banciId + "&starttime=" + startTime + "&endtime=" + endTime;
            System.Net.WebRequest wReq = System.Net.WebRequest.Create(request);
            // Timeout is in milliseconds, so the call fails with an exception after 10 seconds
            // without a response; this method does not catch it.
            wReq.Timeout = 10000;
            wReq.Method = "Get";
            // Sends the current user's cookie so the member service sees the same login session.
            wReq.Headers.Add("cookie", Common.handleCookie(Settings.getCurrentUserCookie()));
            string str = null;
            using (System.Net.HttpWebResponse wResp = (System.Net.HttpWebResponse)wReq.GetResponse())
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(wResp.GetResponseStream(), System.Text.Encoding.UTF8))
                {
                    str = sr.ReadToEnd().ToString();
                    // An empty response body still returns both tables, with columns and no rows,
                    // so the template always finds its data sources.
                    if (string.IsNullOrEmpty(str))
                    {
                        dataSet.Tables.Add(rechargeTable);
                        dataSet.Tables.Add(repayTable);
                        return dataSet;
                    }
                    var js = new System.Web.Script.Serialization.JavaScriptSerializer();
                    // The reply is parsed in two steps: first the HandlerRequest envelope, then
                    // the string form of its Data member as ChongZhiInfo.
                    HandlerRequest requestResult = js.Deserialize<HandlerRequest>(str);
                    ChongZhiInfo chognZhiInfo = js.Deserialize<ChongZhiInfo>(requestResult.Data.ToString());

                    string sql = "select c.UID,IFNULL(ct.UID,'') as TypeUID,IFNULL(ct.Name,'') as TypeName from BaseCaiWuKeMu c left join BaseCaiWuKeMuType ct on c.CWKMTypeID=ct.UID  where c.IsEnable=1";
                    DataTable dt_cwkm = DataManager.Instance.executeQueryReturnTable(sql, null);//查询系统中的财务科目

                    // One row per recharge subject, showing recharge money plus card fee, so a
                    // subject with 100 recharged and 10 card fee shows 110.
                    for (short i = 0; i < chognZhiInfo.cwkm.Count; i++)
                    {
                        caiwukemu cwkminfotmp = chognZhiInfo.cwkm[i];
                        DataRow newRow = rechargeTable.NewRow();
                        newRow["财务科目名称"] = cwkminfotmp.cwkmname;
                        newRow["财务科目统计"] = Common.decimalMoneyFormatter(cwkminfotmp.chongzhimoney + cwkminfotmp.kafei);
                        rechargeTable.Rows.Add(newRow);
                    }
                    // The giveaway row appears only when the total gift amount is non-zero.
                    if (chognZhiInfo.totalzengsongmoney != 0)
                    {
                        DataRow newRowForZengSong = rechargeTable.NewRow();
                        newRowForZengSong["财务科目名称"] = "赠送";
                        newRowForZengSong["财务科目统计"] = Common.decimalMoneyFormatter(chognZhiInfo.totalzengsongmoney);
                        rechargeTable.Rows.Add(newRowForZengSong);
                    }
                    // The total row shows the server's totalchongzhimoney as sent; it is not the
                    // sum of the rows above it.
                    DataRow newRow_total = rechargeTable.NewRow();
                    newRow_total["财务科目名称"] = "合计";
                    newRow_total["财务科目统计"] = Common.decimalMoneyFormatter(chognZhiInfo.totalchongzhimoney);
                    rechargeTable.Rows.Add(newRow_total);
                    dataSet.Tables.Add(rechargeTable);


                    //===================其他信息=============================
                    for (short i = 0; i < chognZhiInfo.signreplayinfo.Count; i++)
                    {
                        SignReplayInfo signReplay = chognZhiInfo.signreplayinfo[i];
                        DataRow newRowSignReplay = repayTable.NewRow();
                        // Label shape is subject(count)次, for example 现金(2)次 for two repayments.
                        newRowSignReplay["签单还款名称"] = signReplay.RepayCWKM + "(" + signReplay.ReplayCount + ")次";
                        newRowSignReplay["签单还款统计"] = Common.decimalMoneyFormatter(signReplay.RepayMoney);
                        repayTable.Rows.Add(newRowSignReplay);
                    }

                    // The repayment total row is always added, taken from totalrepaymoney in the
                    // reply.
                    DataRow newRowTotalRepay = repayTable.NewRow();
                    newRowTotalRepay["签单还款名称"] = "合计";
                    newRowTotalRepay["签单还款统计"] = Common.decimalMoneyFormatter(chognZhiInfo.totalrepaymoney);
                    repayTable.Rows.Add(newRowTotalRepay);

                    dataSet.Tables.Add(repayTable);
                    return dataSet;
                }
            }

        }

        /// <summary>
        /// 判断结算方式是否是现金
        /// </summary>
        /// <param name="cwkmSource">系统财务科目初始列表，来自于系统财务科目表和财务科目类型表</param>
        /// <param name="cwkmuid"></param>
        /// <returns></returns>
        private bool IsJudgeCashByCWKMUID(DataTable cwkmSource, string cwkmuid)
        {
            short biaoshi = 0;//默认现金不在系统财务科目中
            if (cwkmuid == null || cwkmuid.Equals("") || cwkmSource == null || cwkmSource.Rows.Count == 0)
            {
                return false;
            }
            else
            {
                for (short i = 0; i < cwkmSource.Rows.Count; i++)
                {
                    DataRow tmpRow = cwkmSource.Rows[i];
                    if (tmpRow["TypeName"].ToString().IndexOf("现金") >= 0 || tmpRow["TypeUID"].ToString().Equals("1001"))
                    {
                        biaoshi++;
                    }
                }
            }
            if (biaoshi == 0) return false; else return true;
        }

        /// <summary>
        /// Target of JSON deserialization from the member service. JavaScriptSerializer fills
        /// public fields and properties by member name, so renaming a member stops it from being
        /// filled and leaves its default value.
        /// </summary>
        public class ChongZhiInfo
        {
            public decimal totalchongzhimoney;
            public decimal totalzengsongmoney;
            public List<caiwukemu> cwkm;
            public List<caiwukemu> cwkm_fuchongzhi; //返充值明细
            public List<caiwukemu> cwkmtuika;
            public int totalchongzhimoney_count;
            public int totalzengsongmoney_count;

            public decimal totalrepaymoney;
            public int totalrepay_count;

            public object cardhismoney;
            public int cardhiscount;

            public decimal onlytotalhismoney;
            public decimal cardcancelmoney;
            public decimal cardcancelzsmoney;
            public int cardcancelcount;


            public int fuchongzhicount;
            public decimal fuchongzhimoney;

            public decimal validHuiYuanCradCostCZMoney;
            public decimal validHuiYuanCradCostZSMoney;

            public List<SignReplayInfo> signreplayinfo;

            public int SameCardChangeCount;          //变更信息：原卡信息与新卡信息一致
            public int DiffCardChangeCount;          //变更信息：原卡信息与新卡信息不一致
            public List<TimerCardHis> OpenTCardHis;  //期卡信息：新开期卡
            public List<TimerCardHis> RenewalTCardHis;//期卡信息：续期卡
            public decimal ToTalOpenTCardMoney;      //期卡信息：本次新开卡金额合计
            public decimal ToTalRenewalTCardMoney;   //期卡信息：本次续期卡金额合计
        }

        /// <summary>
        /// One financial subject entry inside the recharge reply. memberStatistics reads cwkmname,
        /// chongzhimoney and kafei.
        /// </summary>
        public class caiwukemu
        {
            public decimal chongzhimoney;
            public decimal zengsongmoney;
            public string cwkmname;
            public decimal kafei;
            public bool IfShiShou;              //是否实收
            public string cwkmuid;
        }

        /// <summary>
        /// One repayment line of the reply. The constructor defaults mean keys missing from the
        /// JSON leave an empty name and zeros rather than null.
        /// </summary>
        public class SignReplayInfo
        {
            public SignReplayInfo()
            {
                this.RepayCWKM = string.Empty;
                this.RepayMoney = 0.00M;
                this.ReplayCount = 0;
            }
            /// <summary>
            /// 结算方式
            /// </summary>
            public string RepayCWKM { get; set; }
            /// <summary>
            /// 还款金额
            /// </summary>
            public decimal RepayMoney { get; set; }
            /// <summary>
            /// 还款次数
            /// </summary>
            public int ReplayCount { get; set; }
        }
        /// <summary>
        /// One time-card history entry in the reply; IfShiShou is an int here, while caiwukemu uses
        /// bool.
        /// </summary>
        public class TimerCardHis
        {
            public decimal HisMoney { get; set; }   //期卡金额
            public string CWKMName { get; set; }    //财务科目名称
            public int IfShiShou { get; set; }       //是否实收
        }


        /// <summary>
        /// Generic reply envelope from the member service. Data stays untyped and is parsed again
        /// by the caller.
        /// </summary>
        public class HandlerRequest
        {
            public int ResultCode { get; set; }
            public string Message { get; set; }
            public object Data { get; set; }
        }

        /// <summary>
        /// 点菜单用的
        /// </summary>
        /// <param name="orderZhuoTaiDishs"></param>
        /// <returns></returns>
        private DataTable generateCustomerDishTable(DataTable orderZhuoTaiDishs)
        {
            DataTable dishTable = new DataTable();
            dishTable.Columns.Add("dishName", typeof(string));
            dishTable.Columns.Add("countAndUnit", typeof(string));
            dishTable.Columns.Add("addTime", typeof(string));
            dishTable.Columns.Add("addName", typeof(string));

            for (short i = 0; i < orderZhuoTaiDishs.Rows.Count; i++)
            {
                // Lines whose ordered count minus gift count is zero or less are skipped. The
                // count printed below, though, is ordered plus gift: DishNum 2 with 1 gift passes
                // (2-1>0) and prints 3.
                if (decimal.Parse(orderZhuoTaiDishs.Rows[i]["DishNum"].ToString()) - decimal.Parse(orderZhuoTaiDishs.Rows[i]["DishZengSongNum"].ToString()) <= 0)
                {
                    continue;
                }

                // bool.Parse accepts only True or False text in any letter case, so any other
                // value in IsPackage, and likewise in DishNumOK, throws.
                string dishName = bool.Parse(orderZhuoTaiDishs.Rows[i]["IsPackage"].ToString()) ? "(套)" + orderZhuoTaiDishs.Rows[i]["DishName"].ToString() : orderZhuoTaiDishs.Rows[i]["DishName"].ToString();
                if (!orderZhuoTaiDishs.Rows[i]["ZuoFaNames"].ToString().Trim().Equals(""))
                {
                    dishName = dishName + "," + orderZhuoTaiDishs.Rows[i]["ZuoFaNames"].ToString().Trim();
                }
                if (!orderZhuoTaiDishs.Rows[i]["KouWeiNames"].ToString().Trim().Equals(""))
                {
                    dishName = dishName + "," + orderZhuoTaiDishs.Rows[i]["KouWeiNames"].ToString().Trim();
                }
                if (!orderZhuoTaiDishs.Rows[i]["DishStatusDesc"].ToString().Trim().Equals(""))
                {
                    // The status text is put in front of everything else, so a packaged dish with
                    // a preparation note reads as status (套)name,note.
                    dishName = orderZhuoTaiDishs.Rows[i]["DishStatusDesc"].ToString().Trim() + " " + dishName;
                }
                // Counts not yet confirmed (DishNumOK false) get the 约 prefix, for example 约1.5斤.
                string countAndUnit = (bool.Parse(orderZhuoTaiDishs.Rows[i]["DishNumOK"].ToString()) ? "" : "约") + Common.decimalFormatter(decimal.Parse(orderZhuoTaiDishs.Rows[i]["DishNum"].ToString())
                    + decimal.Parse(orderZhuoTaiDishs.Rows[i]["DishZengSongNum"].ToString())) + orderZhuoTaiDishs.Rows[i]["UnitName"].ToString();
                DataRow newRow = dishTable.NewRow();
                newRow["dishName"] = dishName;
                newRow["countAndUnit"] = countAndUnit;
                // Only the time of day is kept; AddTime must parse as a DateTime or this throws.
                newRow["addTime"] = DateTime.Parse(orderZhuoTaiDishs.Rows[i]["AddTime"].ToString()).ToString("HH:mm:ss");
                newRow["addName"] = orderZhuoTaiDishs.Rows[i]["AddName"].ToString();
                dishTable.Rows.Add(newRow);

                if (bool.Parse(orderZhuoTaiDishs.Rows[i]["IsPackage"].ToString()))
                {
                    // Only child dishes with status 1 and no parent are listed, so nested
                    // sub-items are left out, in menu print order and then display order.
                    string tmpStatusWhere = " AND OrderPackageDishDetail.DishStatusID = 1 ";
                    string listOrder = "  ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder ";
                    string packageSql = @"SELECT OrderPackageDishDetail.*, BaseDish.Memo " +
                                " FROM OrderPackageDishDetail INNER JOIN BaseDish on BaseDish.UID=OrderPackageDishDetail.DishID " +
                                " inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID" +
                                " WHERE OrderPackageDishDetail.OrderZhuoTaiDishID = '" + EscapeSql(orderZhuoTaiDishs.Rows[i]["UID"].ToString()) + "' " + tmpStatusWhere +
                                " AND IFNULL(OrderPackageDishDetail.ParentID,'') = '' " + listOrder;
                    DataTable packagedishTable = DataManager.Instance.executeQueryReturnTable(packageSql, null);
                    for (short j = 0; j < packagedishTable.Rows.Count; j++)
                    {
                        string dishName_Package = "* " + packagedishTable.Rows[j]["DishName"].ToString();
                        string countAndUnit_Package = (bool.Parse(packagedishTable.Rows[j]["DishNumOK"].ToString()) ? "" : "约") + Common.decimalFormatter(decimal.Parse(packagedishTable.Rows[j]["DishNum"].ToString())
                           + decimal.Parse(packagedishTable.Rows[j]["DishZengSongNum"].ToString())) + packagedishTable.Rows[j]["UnitName"].ToString();
                        DataRow newRow_p = dishTable.NewRow();
                        newRow_p["dishName"] = dishName_Package;
                        newRow_p["countAndUnit"] = countAndUnit_Package;
                        // Child lines reuse the parent's add time and adder name, so the whole
                        // package prints as one entry.
                        newRow_p["addTime"] = DateTime.Parse(orderZhuoTaiDishs.Rows[i]["AddTime"].ToString()).ToString("HH:mm:ss");
                        newRow_p["addName"] = orderZhuoTaiDishs.Rows[i]["AddName"].ToString();
                        dishTable.Rows.Add(newRow_p);
                    }
                }

            }
            return dishTable;
        }

        /// <summary>
        /// 退菜单用的
        /// </summary>
        /// <param name="orderZhuoTaiDishs"></param>
        /// <returns></returns>
        private DataTable generateCustomerTCDishTable(DataTable orderZhuoTaiDishs)
        {
            DataTable dishTable = new DataTable();
            dishTable.Columns.Add("dishName", typeof(string));
            dishTable.Columns.Add("countAndUnit", typeof(string));

            for (short i = 0; i < orderZhuoTaiDishs.Rows.Count; i++)
            {
                if (decimal.Parse(orderZhuoTaiDishs.Rows[i]["DishTuiCaiNum"].ToString()) <= 0)
                {
                    continue;
                }
                string dishName = orderZhuoTaiDishs.Rows[i]["DishName"].ToString();
                string countAndUnit = orderZhuoTaiDishs.Rows[i]["DishTuiCaiNum"].ToString() + orderZhuoTaiDishs.Rows[i]["UnitName"].ToString();
                DataRow newRow = dishTable.NewRow();
                newRow["dishName"] = dishName;
                newRow["countAndUnit"] = countAndUnit;
                dishTable.Rows.Add(newRow);

            }
            return dishTable;
        }

        /// <summary>
        /// Appends a row to dishZuoFaGroupTable for each run of preparation methods that share a
        /// type, with column 0 the dish id, 1 the type name and 2 the comma-joined method names. An
        /// empty id list adds nothing.
        /// </summary>
        private void DealWithDishZuoFaForGroup(string zuoFaIDs, DataTable dishZuoFaGroupTable, string dishID)
        {
            if (zuoFaIDs.Equals("")) return;
            // Escaping before splitting turns a,b into 'a','b' for the IN clause while still
            // doubling any quote inside an id.
            zuoFaIDs = EscapeSql(zuoFaIDs).Replace(",", "','");
            zuoFaIDs = "'" + zuoFaIDs + "'";
            // A method with no type falls under the type id system and the name 默认. Ordering by
            // type Memo keeps methods of one type next to each other, which the grouping below
            // needs.
            string zuoFaGroupSql = "SELECT IFNULL( BaseZuoFaType.UID, 'system' ) AS TypeID,IFNULL( BaseZuoFaType.TypeName, '默认' ) AS TypeName,BaseZuoFa.ZuoFaName "
                    + "FROM BaseZuoFa LEFT JOIN BaseZuoFaType ON BaseZuoFa.ZuoFaTypeID = BaseZuoFaType.UID WHERE BaseZuoFa.UID IN(" + zuoFaIDs + ") "
                    + "ORDER BY BaseZuoFaType.Memo,BaseZuoFa.Memo";
            DataTable zuoFaGroupTable = DataManager.Instance.executeQueryReturnTable(zuoFaGroupSql, null);
            string preGroup = "";//记录上一个分组
            for (int k = 0; k < zuoFaGroupTable.Rows.Count; k++)
            {
                DataRow newRow2 = zuoFaGroupTable.Rows[k];
                // A repeated type name extends the last row of the target table instead of adding
                // a new one; for example, two 辣度 rows become one row holding 微辣,中辣.
                if (preGroup.Equals(newRow2["TypeName"].ToString()))
                {
                    dishZuoFaGroupTable.Rows[dishZuoFaGroupTable.Rows.Count - 1][2] = dishZuoFaGroupTable.Rows[dishZuoFaGroupTable.Rows.Count - 1][2]?.ToString() + "," + newRow2["ZuoFaName"].ToString();
                    continue;
                }
                preGroup = newRow2["TypeName"].ToString();
                DataRow nnRow = dishZuoFaGroupTable.NewRow();
                nnRow[0] = dishID;
                nnRow[1] = preGroup;
                nnRow[2] = newRow2["ZuoFaName"].ToString();
                dishZuoFaGroupTable.Rows.Add(nnRow);
            }
        }
        /// <summary>
        /// Masks a card number for printing. Up to 2 characters become all stars (12 gives **).
        /// Lengths 3 to 5 keep the first and last characters (12345 gives 1***5). Longer numbers
        /// keep two at each end (1234567 gives 12***67). Null or empty input is returned unchanged.
        /// </summary>
        private string HYCardIsEncryptForRMReport(string cardno)
        {
            string cardText = "";
            if (!string.IsNullOrEmpty(cardno))
            {
                if (cardno.Length >= 0 && cardno.Length <= 2)
                {
                    for (int i = 0; i < cardno.Length; i++)
                    {
                        cardText += "*";
                    }
                    return cardText;
                }
                else if (cardno.Length > 2 && cardno.Length <= 5)
                {
                    for (int i = 0; i < cardno.Length - 2; i++)
                    {
                        cardText += "*";
                    }
                    return cardno.Substring(0, 1) + cardText + cardno.Substring(cardno.Length - 1, 1);
                }
                else
                {
                    for (int i = 0; i < cardno.Length - 4; i++)
                    {
                        cardText += "*";
                    }
                    return cardno.Substring(0, 1) + cardno.Substring(1, 1) + cardText + cardno.Substring(cardno.Length - 2, 1) + cardno.Substring(cardno.Length - 1, 1);
                }
            }
            return cardno;
        }

        #region 帮助方法
        /// <summary>
        /// 字典转table
        /// </summary>
        /// <param name="dicDep"></param>
        /// <returns></returns>
        private DataTable DicToTable(Dictionary<string, object> dicDep)
        {
            DataTable tbResult = new DataTable();
            try
            {
                foreach (string key in dicDep.Keys)
                {
                    tbResult.Columns.Add(key, typeof(string));
                }
                DataRow row;
                row = tbResult.NewRow();
                foreach (KeyValuePair<string, object> rows in dicDep)
                {
                    row[rows.Key] = rows.Value;
                }
                tbResult.Rows.Add(row);
            }
            catch (Exception ex)
            {
                Log.WriteLog("", "RMReportCommon 错误原因:" + ex.ToString());
            }
            return tbResult;
        }
        /// <summary>
        /// 去除小数点后多余的0
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string RemovePoit(string value)
        {
            try
            {
                decimal number = Convert.ToDecimal(value);
                return number.ToString("#.###");
            }
            catch (Exception ex)
            {
                return value;
            }
        }
        #endregion
        #region FastReport


        /// <summary>
        /// Queues the work on the main form's UI thread with BeginInvoke, so the method returns
        /// before the report is loaded or printed. Failures are shown and logged there, never
        /// thrown to the caller.
        /// </summary>
        public void PrintForFastReport(string tmplName, DataSet dataSet, Dictionary<string, object> options)
        {

            (FormExt.Instance as Form).BeginInvoke(new MethodInvoker(() =>
            {
                try
                {
                    FastReport.Report report = new FastReport.Report();

                    FastReport.EnvironmentSettings es = new FastReport.EnvironmentSettings();
                    es.ReportSettings.ShowProgress = false;
                    // Templates are looked up as reportTemplates\<name>.frx under basePath; a
                    // missing file shows a message and nothing is printed.
                    string reportpath = basePath + @"\reportTemplates\" + tmplName + ".frx";
                    if (!File.Exists(reportpath))
                    {
                        JavaScriptInterop.Instance.showErrorMsg("缺少打印模板文件：\r\n" + reportpath);
                        return;
                    }

                    report.Load(reportpath);//加载模板 已经查询出数据的数据集
                    // Starts from the system default printer; a non-empty printer option replaces
                    // it.
                    report.PrintSettings.Printer = new System.Windows.Forms.PrintDialog().
                       PrinterSettings.DefaultPageSettings.
                       PrinterSettings.PrinterName;
                    if (options != null && options.ContainsKey("printer") && options["printer"] != null && options["printer"].ToString() != "")
                        report.PrintSettings.Printer = options["printer"].ToString();
                    // No print dialog is shown, so printing goes straight to the chosen printer.
                    report.PrintSettings.ShowDialog = false;

                    // Registering the whole DataSet lets the template reach each table by its
                    // TableName, such as rechargeTable and repayTable.
                    report.RegisterData(dataSet);

                    if (!(options != null && options.ContainsKey("showDesignBtn") && options["showDesignBtn"] != null) || !(bool)options["showDesignBtn"])
                    {
                    }

                    // A missing or null action is treated as print.
                    if (!(options != null && options.ContainsKey("action") && options["action"] != null) ||
                        options["action"].ToString() == "print")
                    {
                        // When the local setting showPrintPreview is not 0, print requests open a
                        // preview instead of printing.
                        if (Common.getLocalSettings("showPrintPreview", "0").Equals("0"))
                        {
                            int jieZhangDanNum = 1;
                            // The copy count from JieZhangDanNum applies only to the template 结账单;
                            // any other template, or a value that does not parse, prints once. For
                            // example, a setting of 2 prints the 结账单 twice. A parsed value of 0 or
                            // less makes the loop run zero times.
                            if (!int.TryParse(Common.getSystemConfig("JieZhangDanNum", "1"), out jieZhangDanNum) || !tmplName.Equals("结账单"))
                                jieZhangDanNum = 1;
                            for (int i = 0; i < jieZhangDanNum; i++)
                            {
                                report.Print();
                            }
                        }
                        else
                        {
                            report.Show(false);
                        }
                    }
                    else if (options["action"].ToString() == "design")
                    {
                        report.Design();
                    }
                    else if (options["action"].ToString() == "show")
                    {
                        report.Show(false);
                    }
                    else
                    {
                        // Any other action value is rejected with a message and written to the
                        // log.
                        JavaScriptInterop.Instance.showErrorMsg("模板参数不合法");
                        Log.WriteLog("JavaScriptInterop print(): 模板参数（action:" + options["action"].ToString() + "）不合法");
                    }

                }
                catch (Exception ex)
                {
                    JavaScriptInterop.Instance.showErrorMsg(ex.ToString());
                    Log.WriteLog("FastReportCommon PrintForFastReport():\r\n" + ex.ToString());
                }
            }));
            return;
        }
        #endregion
        public FastReportCommon()
       : base()
        {
        }
    }
}
