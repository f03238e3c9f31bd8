/*
 * Answers a bill query for a logged-in terminal. In caipu mode, a body with a single token only
 * refreshes the sold-out text file. Otherwise the first token names a table, which is resolved to
 * its open order, and the order totals and active dish lines are read. Caipu mode lists every line
 * through generateCaiPuInfo with price, sender, time and notes. The other mode lists lines grouped
 * by name and unit through formatDishInfo. A successful query also rewrites the sold-out file.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.IO;

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 账单查询
    /// </summary>
    public class ZDCXHandler : AbsDianCaiBaoHandler
    {
        public override string HandleMessage(string[] reqData)
        {
            //检验登录
            string[] requestHeader = reqData[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (!ManchineAndUser.ContainsKey(requestHeader[1]))
                return reqData[0] + Environment.NewLine + "请先登录!";

            //获取用户信息
            SysGroupUser uinfo = ManchineAndUser[requestHeader[1]];

            WriteLine("尝试账单查询！", requestHeader[1]);

            string dianCaiBaoName = Common.getLocalSettings("diancaibao");
            bool isUsingCaiPu = false;
            // Mode selection matches CPCCHandler: usecaipu is read only when isUsingBL accepts the
            // device name, and only "1" enables it.
            if (isUsingBL(dianCaiBaoName))
            {
                isUsingCaiPu = Common.getLocalSettings("usecaipu", "0").Equals("1");
            }

            string[] requestBody = reqData[1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (Object.Equals(requestBody, null) || requestBody.Length == 0)
            {
                WriteLine("账单查询失败！", requestHeader[1]);
                return reqData[0] + Environment.NewLine + "查询失败！";
            }

            // In caipu mode a single token is taken as a refresh request, not as a table code.
            if (isUsingCaiPu && requestBody.Length == 1)
            {
                return handleGuQing(reqData);
            }

            string ztCode = requestBody[0];
            WriteLine("桌台编码：" + ztCode, requestHeader[1]);
            //1.根据台码获取台面信息
            string queryZT = "SELECT UID,ZTName,TMLCID FROM BaseZhuoTai WHERE ZTCode='" + ztCode.Replace("'", "''") + "' AND IsEnable=1";
            DataTable ztDT = JavaScriptInterop.Instance.executeQueryReturnTable(queryZT, null);
            // Quotes in the code are doubled before it is embedded. Only enabled tables match, and
            // the first row is used.
            if (Object.Equals(ztDT, null) || Object.Equals(ztDT.Rows, null) || ztDT.Rows.Count == 0)
            {
                WriteLine(ztCode + "是无效的桌台", requestHeader[1]);
                return reqData[0] + Environment.NewLine + ztCode + "是无效的桌台";
            }

            //桌台ID
            string zhuoTaiID = ztDT.Rows[0]["UID"].ToString();

            //2.获取开台信息
            queryZT = "SELECT * FROM OrderZhuoTai WHERE ZhuoTaiID = '" + zhuoTaiID + "'";
            DataTable orderZTDT = JavaScriptInterop.Instance.executeQueryReturnTable(queryZT, null);
            // An order exists only when OrderZhuoTai has a row for the table; otherwise the table
            // is reported as empty.
            if (Object.Equals(orderZTDT, null) || Object.Equals(orderZTDT.Rows, null) || orderZTDT.Rows.Count == 0)
            {
                WriteLine("桌台是空台!", requestHeader[1]);
                return reqData[0] + Environment.NewLine + "桌台是空台!";
            }

            //订单ID
            string orderID = orderZTDT.Rows[0]["OrderID"].ToString();

            //3.查询开台菜品
            string queryOrderInfo = "SELECT UID,OrderYuanShiMoney,OrderShiJiMoney,TotalPeopleNum FROM OrderInfo WHERE UID='" + orderID + "'";
            string queryDishInfo = "SELECT UID,OrderID,DishID,DishName,UnitID,UnitName,DishPrice,DishNum,DishZengSongNum,SongDanUserName,SongDanTime,ZuoFaNames,KouWeiNames,DishStatusDesc,DishZuoFaMoney " +
                                            " FROM OrderZhuoTaiDish WHERE OrderID='" + orderID + "' AND DishStatusID=1 ORDER BY AddTime,DishDisplayOrder";
            // Outside caipu mode, lines are merged by name and unit, summing ordered and gifted
            // quantities and dropping totals of zero. For example, two lines of one dish and unit
            // with 1+0 and 2+1 become one line of 4.
            if (!isUsingCaiPu)
                queryDishInfo = "SELECT DishName,UnitName,SUM(DishNum + DishZengSongNum) AS DishNum FROM OrderZhuoTaiDish WHERE OrderID='" + orderID + "' " +
                    "AND DishStatusID=1 AND (DishNum + DishZengSongNum) > 0 " +
                    " GROUP BY DishName,UnitName ORDER BY DishName";

            // orderZTDishDT holds the OrderInfo row with the money totals and head count, while
            // the dish lines go into orderZTDishInfoDT. The code below reads Rows[0] of the first
            // table, so that order row must exist.
            DataTable orderZTDishDT = JavaScriptInterop.Instance.executeQueryReturnTable(queryOrderInfo, null);
            DataTable orderZTDishInfoDT = JavaScriptInterop.Instance.executeQueryReturnTable(queryDishInfo, null);

            string res = reqData[0] + Environment.NewLine;
            string resInfo = "";
            if (isUsingCaiPu)
            {
                // The dish count is the number of active lines. The money value is parsed from the
                // column's text before formatting.
                resInfo = "人数" + orderZTDishDT.Rows[0]["TotalPeopleNum"] + " 共" + orderZTDishInfoDT.Rows.Count.ToString() + "道菜,合计" +
                    Common.decimalMoneyFormatter(decimal.Parse(orderZTDishDT.Rows[0]["OrderShiJiMoney"].ToString())) + Environment.NewLine;

                foreach (DataRow orderZTDish in orderZTDishInfoDT.Rows)
                {
                    // The serial column is added only when another active line of the same order
                    // has the same DishID, so repeated dishes can be told apart.
                    resInfo += generateCaiPuInfo(orderZTDish, (orderZTDishInfoDT.Select("DishID='" + orderZTDish["DishID"] + "'").Length > 1));
                }
            }
            else
            {
                // Here the count is of merged name-and-unit groups, not of individual lines.
                resInfo = "总计" + orderZTDishInfoDT.Rows.Count.ToString() + "道菜,原价" +
                    Common.decimalMoneyFormatter(decimal.Parse(orderZTDishDT.Rows[0]["OrderYuanShiMoney"].ToString())) +
                    "元,优惠价" + Common.decimalMoneyFormatter(decimal.Parse(orderZTDishDT.Rows[0]["OrderShiJiMoney"].ToString())) + "元" + Environment.NewLine;

                foreach (DataRow orderZTDish in orderZTDishInfoDT.Rows)
                {
                    resInfo += formatDishInfo(20, orderZTDish) + Environment.NewLine;
                }
            }

            WriteLine("账单查询成功！" + resInfo, requestHeader[1]);
            // The sold-out file is refreshed on every successful bill query. Its boolean result is
            // not checked, so a failure there is only logged and does not change the reply.
            generateGuQingTXT();
            return res + resInfo;
        }

        #region protec

        /// <summary>
        /// Builds one fixed-width caipu line for an active dish line, ending with a newline.
        /// </summary>
        protected string generateCaiPuInfo(DataRow orderZhuoTaiDish, bool isAddLiuShui)
        {
            // The status marker gains one '!' for a waiting dish and two for an urgent or rushed
            // one. The waiting check wins when both words appear.
            String tips = "⊙";
            String memo = orderZhuoTaiDish["DishStatusDesc"].ToString();
            if (memo.Contains("等叫"))
                tips += "!";
            else if (memo.Contains("加急") || memo.Contains("催"))
                tips += "!!";

            String zuoFans = orderZhuoTaiDish["ZuoFaNames"].ToString().Trim();
            if (!String.IsNullOrEmpty(orderZhuoTaiDish["KouWeiNames"].ToString().Trim()))
            {
                if (String.IsNullOrEmpty(zuoFans))
                    zuoFans += "，";
                zuoFans += orderZhuoTaiDish["KouWeiNames"].ToString().Trim();
            }

            // The serial is the first eight characters of the line UID, which CPCCHandler also
            // accepts as a dish code. The UID needs at least eight characters.
            String liushui = isAddLiuShui ? fixStrLength(orderZhuoTaiDish["UID"].ToString().Trim().Substring(0, 8), 8) : "";

            // When a cooking-method surcharge exists and the total quantity is not zero, the shown
            // unit price spreads that surcharge over ordered plus gifted portions. For example,
            // price 30, quantity 1 plus 1 gifted and surcharge 6 give (30*2+6)/2 = 33. A zero
            // quantity keeps the plain price and avoids dividing by zero.
            decimal dishprice = decimal.Parse(orderZhuoTaiDish["DishPrice"].ToString());
            if (decimal.Parse(orderZhuoTaiDish["DishZuoFaMoney"].ToString()) != decimal.Zero)
            {
                if (decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) + decimal.Parse(orderZhuoTaiDish["DishZengSongNum"].ToString()) != decimal.Zero)
                {
                    dishprice = (decimal.Parse(orderZhuoTaiDish["DishPrice"].ToString()) *
                      (decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) + decimal.Parse(orderZhuoTaiDish["DishZengSongNum"].ToString())) +
                      decimal.Parse(orderZhuoTaiDish["DishZuoFaMoney"].ToString())) /
                      (decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) + decimal.Parse(orderZhuoTaiDish["DishZengSongNum"].ToString()));
                }
            }

            // Column widths are 20 for the name; 4 each for quantity, unit and marker; 9 for
            // price; 10 for sender; 8 for send time; and 40 for notes. The serial follows when
            // present.
            return fixStrLength(orderZhuoTaiDish["DishName"].ToString().Trim(), 20) +
                                    fixStrLength(QianTai.getUnitFormatter(decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) + decimal.Parse(orderZhuoTaiDish["DishZengSongNum"].ToString()), orderZhuoTaiDish["UnitName"].ToString().Trim()), 4, true) +
                                    fixStrLength(orderZhuoTaiDish["UnitName"].ToString().Trim(), 4) +
                                    fixStrLength(tips, 4) +
                                    fixStrLength(Common.decimalMoneyFormatter(dishprice), 9, true) +
                                    fixStrLength(orderZhuoTaiDish["SongDanUserName"].ToString().Trim(), 10, true) +
                                    fixStrLength(Convert.ToDateTime(orderZhuoTaiDish["SongDanTime"]).ToString("HH:mm:ss"), 8) +
                                    fixStrLength(zuoFans, 40, true) +
                                    liushui +
                                    Environment.NewLine;
        }

        /// <summary>
        /// 格式化菜品信息
        /// </summary>
        /// <param name="sumLen"></param>
        /// <param name="dishRow"></param>
        /// <returns></returns>
        protected string formatDishInfo(int sumLen, DataRow dishRow)
        {
            // The width of the quantity suffix (a space, DishNum and unit) is taken from sumLen
            // first, and the name gets the rest. If the suffix measures 4 with sumLen 20, the name
            // is cut or space-padded to 16 units, measured per character by getStrLength.
            try
            {
                int numLen = getStrLength(" " + dishRow["DishNum"]?.ToString() + dishRow["UnitName"]?.ToString());
                int limitLen = sumLen - numLen;

                string dishInfo = "";
                int length = getStrLength(dishRow["DishName"].ToString().Trim());
                int tempLen = 0;
                string tempName = dishRow["DishName"].ToString().Trim();
                for (int i = 0; i < tempName.Length; i++)
                {
                    char c = tempName[i];
                    tempLen += getStrLength(c.ToString());

                    if (tempLen > limitLen)
                        break;
                    else
                        dishInfo += c.ToString();
                }

                if (limitLen - tempLen > 0)
                {
                    for (int j = 0; j < limitLen - tempLen; j++)
                    {
                        dishInfo += " ";
                    }
                }

                return dishInfo + " " + dishRow["DishNum"]?.ToString() + dishRow["UnitName"]?.ToString();
            }
            catch (Exception ex)
            {
                // On any failure only the trimmed name is returned, with no quantity.
                Log.WriteLog("ZDCXHandler formatDishInfo():" + ex.ToString());
                return dishRow["DishName"].ToString().Trim();
            }
        }

        protected string handleGuQing(string[] reqData)
        {
            // Maps the file refresh result to a success or failure reply.
            if (generateGuQingTXT()) return reqData[0] + Environment.NewLine + "刷新沽清菜品成功！";
            else return reqData[0] + Environment.NewLine + "刷新沽清菜品失败！";
        }

        protected bool generateGuQingTXT()
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                // The current time is compared as text, so GQStartTime and GQEndTime must be
                // stored in the same yyyy-MM-ddTHH:mm:ss form for the range test to hold.
                string nowTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                string querySql = "SELECT OrderGuQing.*,BaseDish.DishName,BaseDish.DishCode FROM OrderGuQing INNER JOIN BaseDish " +
                    "ON OrderGuQing.DishID = BaseDish.UID WHERE OrderGuQing.GQStartTime <= '" + nowTime + "' AND OrderGuQing.GQEndTime >= '" + nowTime + "'";
                DataTable dtGuQing = DataManager.Instance.executeQueryReturnTable(querySql, null);
                foreach (DataRow dr in dtGuQing.Rows)
                {
                    // A remaining quantity of zero or less is marked sold out, and anything above
                    // is a limited sale. Each row holds the dish code in 5 units, the note in 20
                    // and the quantity in 6.
                    decimal num = decimal.Parse(dr["DishNumber"].ToString());
                    string memo = num <= decimal.Zero ? "已售罄" : "限量出售";
                    builder.Append(fixStrLength(dr["DishCode"].ToString(), 5)).Append(fixStrLength(memo, 20)).Append(fixStrLength(num.ToString(), 6)).Append(Environment.NewLine);
                }

                // The whole file is replaced in GB2312 each time. A missing TXT folder under the
                // startup path makes the write throw, which lands in the catch below.
                File.WriteAllText(Application.StartupPath + "\\TXT\\沽清表.TXT", builder.ToString(), Encoding.GetEncoding("GB2312"));

                return true;
            }
            catch (Exception ex)
            {
                // Any exception, whether from the query, parsing or the write, is logged and
                // reported as false.
                Log.WriteLog("IDianCaiBaoHandler generateGuQingTXT():\r\n" + ex.ToString());
                return false;
            }
        }

        #endregion
    }
}
