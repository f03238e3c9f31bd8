/*
 * Holds two parts of the JavaScript bridge. The nested order helper loads one historical order
 * with its valid settlement rows and per-dish paid totals. For orders with a non-empty BAK4 field,
 * it posts those rows encrypted to the server to get a points figure, then records that figure
 * through the member service client. The print method takes a template name, an option dictionary
 * and a variable dictionary from script, loads an .rmf template and binds a JSON data table to it.
 * It then prints, designs or previews the report, depending on the requested action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using AlsaTec.Properties;
using Newtonsoft.Json.Linq;
using System.IO.Ports;
using RM.Interop;
using System.Security.Cryptography;
using Com.Dalvedex.Data;
using System.Resources;
using Newtonsoft.Json;
using System.Management;
using Newtonsoft.Json.Serialization;
using AlsaTec.TpService;

namespace AlsaTec
{
    /// <summary>
    /// 该类用于Js中调用C#的方法（js中的方法可直接调用，常用于查询信息）
    /// </summary>
    public partial class JavaScriptInterop
    {
        private partial class JFOperate
        {
            /// <summary>
            /// Loads the state the other methods read for one order ID: the order dictionary, the
            /// settlement rows and the dish totals. It must run before jFOperationForGND, which
            /// returns early while orderInfo is null.
            /// </summary>
            private void build(string orderID)
            {
                this.orderID = orderID;
                orderInfo = QianTai.getHisOrderInfo(orderID.ToString());
                // Doubling single quotes lets an ID such as O'1 sit inside the quoted SQL literal
                // as O''1 without ending the string.
                string safeOrderID = orderID.Replace("'", "''");
                jieSuanList = Common.ToDictionaryList(DataManager.Instance.executeQueryReturnTable("SELECT CWKMID,CWKMName,ShiShouMoney FROM HisOrderJieSuan WHERE OrderID = '" + safeOrderID + "' AND IsValid = 1"));
                // Sums paid money per dish, so two rows for the same DishID with 10 and 5 become
                // one row with Money 15.
                dishList = Common.ToDictionaryList(DataManager.Instance.executeQueryReturnTable("SELECT sum(DishPaidMoney) as Money,DishID FROM HisOrderZhuoTaiDish  WHERE OrderID='" + safeOrderID + "' GROUP BY DishID"));
            }

            /// <summary>
            /// Nothing is sent unless the order has a non-empty BAK4 value, which setJFForGND later
            /// passes as the member key to the points service.
            /// </summary>
            public void jFOperationForGND()
            {
                if (object.Equals(orderInfo, null))
                {
                    return;
                }
                string text = ((dynamic)orderInfo)["BAK4"].ToString();
                if (!string.IsNullOrEmpty(text))
                {
                    dynamic obj = new
                    {
                        weiXinInfo = jieSuanList,
                        dish = dishList
                    };
                    ResponsedResult responsedResult = new ResponsedResult();
                    // Makes up to three attempts: each pass posts only while the previous result
                    // is false, so a first success skips the remaining passes.
                    for (int i = 0; i < 3; i++)
                    {
                        if (!responsedResult.result)
                        {
                            responsedResult = Common.PostHttp(Settings.ServerUrl + "/AjaxHandler.ashx?methodName=GetXiaoFeiJifenLLj&storeid=" + Common.getStoreID(), RSAEncrypt.EncryptString(Common.ToJsonString(obj)));
                        }
                    }
                    if (responsedResult.result)
                    {
                        try
                        {
                            // The reply must be JSON with result and data fields. On "success",
                            // data must parse as an integer points value; otherwise data is shown
                            // as message text. Any parse failure is shown through the catch below.
                            dynamic val = JsonConvert.DeserializeObject(responsedResult.value.ToString());
                            string text2 = ((dynamic)val)["result"].ToString();
                            if (object.Equals(text2, "success"))
                            {
                                setJFForGND(int.Parse(((dynamic)val)["data"].ToString()), orderInfo);
                            }
                            else
                            {
                                JavaScriptInterop.Instance.showMsg(((dynamic)val)["data"].ToString());
                            }
                        }
                        catch (Exception ex)
                        {
                            JavaScriptInterop.Instance.showMsg(ex.Message);
                        }
                        return;
                    }
                    return;
                }
                return;
            }

            /// <summary>
            /// Builds a single statistics record with transaction type "2" and sends it to the
            /// member service. When isTuiCai is true, the amount and score are zero and no success
            /// message is shown.
            /// </summary>
            public void setJFForGND(int jiFen, Dictionary<string, object> orderInfo)
            {
                try
                {
                    TpMemberServiceClient tpMemberServiceClient = new TpMemberServiceClient();
                    TPStatInfo tPStatInfo = new TPStatInfo();
                    tPStatInfo.TranType = "2";
                    tPStatInfo.Sumamt = (isTuiCai ? decimal.Zero : decimal.Parse(((dynamic)orderInfo)["OrderShiJiMoney"].ToString()));
                    tPStatInfo.AcctNum = ((dynamic)orderInfo)["OrderCode"].ToString();
                    // Joins the order code, trimmed operator name, people count and discount
                    // formatted by decimalMoneyFormatter. A missing key or a non-numeric count or
                    // discount throws into the catch below.
                    tPStatInfo.TranDesc = "单号:" + ((dynamic)orderInfo)["OrderCode"].ToString() + ";操作员:" + ((dynamic)orderInfo)["AddName"].ToString().Trim() + ";人数:" + int.Parse(((dynamic)orderInfo)["TotalPeopleNum"].ToString()).ToString() + ";折扣:" + Common.decimalMoneyFormatter(decimal.Parse(((dynamic)orderInfo)["OrderZheKouMoney"].ToString()));
                    tPStatInfo.Score = (isTuiCai ? 0 : jiFen);
                    List<TPStatInfo> list = new List<TPStatInfo>();
                    list.Add(tPStatInfo);
                    Dictionary<string, object> currentUser = Common.getCurrentUser();
                    // The order's AddUser is only a fallback; the logged-in user's UserID replaces
                    // it whenever a current user exists.
                    string userId = ((dynamic)orderInfo)["AddUser"].ToString();
                    if (!object.Equals(currentUser, null))
                    {
                        userId = currentUser["UserID"].ToString();
                    }
                    Tuple<bool, string> tuple = tpMemberServiceClient.TPPosMemberStat(((dynamic)orderInfo)["BAK4"].ToString(), list.ToArray(), Common.getLocalSettings("hotelcode"), userId, DateTime.Now);
                    if (tuple.Item1 && !isTuiCai)
                    {
                        JavaScriptInterop.Instance.showMsg("积分成功");
                    }
                }
                catch (Exception ex)
                {
                    // Failures are only logged; the caller gets no result.
                    Log.WriteLog("JavaScriptInterop queryMemberMobileForQualeTo():" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Reads options, templateName and vars from the dynamic script object. An empty or missing
        /// template name stops the method before any report is created.
        /// </summary>
        public void print(dynamic obj)
        {
            Dictionary<string, object> options = obj.options;
            string tmplName = obj.templateName;
            Dictionary<string, object> vars = obj.vars;
            if (null == tmplName || "".Equals(tmplName))
            {
                showErrorMsg("打印模块名不合法");
                Log.WriteLog("JavaScriptInterop print(): 打印模块名不合法");
                return;
            }

            // options must hold a "data" string of JSON that deserializes to a DataTable. The
            // table is bound below under the name "dt", which templates refer to.
            DataTable dt = JsonConvert.DeserializeObject<DataTable>(options["data"] as string);
            RMReportEngine.RMReport report = new RMReportEngine.RMReport();
            report.ModifyPrepared = true;
            report.ShowProgress = false;
            report.Init(FormExt.Instance as Form, RM.Interop.ReportMachine.TxRMReportType.rmrtReport);
            //设置用户属性
            report.SetUserInfo("report.user@example.com", "REPORT_LICENSE_KEY_PLACEHOLDER");
            report.ShowPrintDialog = false;//设置为不出现打印对话框
            // The PrintDialog only supplies the default printer name and is never shown.
            PrintDialog pd = new PrintDialog();
            //设置默认打印机
            report.PrinterName = pd.PrinterSettings.DefaultPageSettings.PrinterSettings.PrinterName;
            // The preview's design button keeps its default state only when showDesignBtn is
            // present and true; in every other case it is hidden.
            if (options != null && options.ContainsKey("showDesignBtn") && options["showDesignBtn"] != null
                    && (bool)options["showDesignBtn"])
            {
            }
            else
            {
                report.PreviewOptions.BtnDesignVisible = false;
            }

            /* 载入报表模板 */
            report.LoadFromFile(basePath + "\\reports\\" + tmplName + ".rmf");

            // Each entry in vars becomes a report variable named by its key.
            if (null != vars)
            {
                foreach (KeyValuePair<string, object> kvp in vars)
                {
                    report.AddVariable(kvp.Key, kvp.Value, true);
                }
            }

            /* 添加数据源 */
            report.AddDataSet(dt, "dt");

            // A missing or null action, or "print", prints directly. "design" opens the designer
            // and "show" opens the preview; any other value is reported to the user and logged.
            if (options == null || !options.ContainsKey("action") || options["action"] == null
                || options["action"].ToString() == "print")
            {
                //打印
                report.PrintReport();
            }
            else if (options["action"].ToString() == "design")
            {
                //设计
                report.DesignReport();
            }
            else if (options["action"].ToString() == "show")
            {
                //预览
                report.ShowReport();
            }
            else
            {
                showErrorMsg("打印参数不合法");
                Log.WriteLog("JavaScriptInterop print(): 打印参数（action:" + options["action"].ToString() + "）不合法");
            }
        }
    }
}
