/*
 * Moves an open order from one table to another. It reads two codes from the second request line
 * and looks up both tables in BaseZhuoTai. It refuses when OrderZhuoTai already holds a row for
 * the target table. Otherwise it repoints the source table's OrderZhuoTai rows to the target. A
 * notice is printed only after the update reports success. Every reply starts with reqData[0] and
 * a newline, and any exception, such as a missing token or an unknown code, is logged and answered
 * with the generic system-error reply.
 */
using System;

namespace AlsaTec.DianCaiBao
{
    public class HTHandler:AbsDianCaiBaoHandler
    {
        public override string HandleMessage(string[] reqData)
        {
            
            try
            {
                var huantai = reqData[1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Only the first four characters of the first token form the source code, so
                // "A0123 B07" gives "A012" and "B07". A first token shorter than four characters
                // throws here and ends in the catch.
                var srcCode = huantai[0].Substring(0, 4).Trim();
                var desCode = huantai[1].Trim();
                string strQuery = "SELECT UID,ZTCode,ZTName FROM BaseZhuoTai WHERE ZTCode='" + srcCode.Replace("'", "''") + "'";
                string strQuery1 = "SELECT UID,ZTCode,ZTName FROM BaseZhuoTai WHERE ZTCode='" + desCode.Replace("'", "''") + "'";

                var src = JavaScriptInterop.Instance.executeQueryReturnTable(strQuery);
                var des=JavaScriptInterop.Instance.executeQueryReturnTable(strQuery1);

                // Rows[0] throws when a code matches no table, and "as string" gives null when a
                // cell is not a string.
                var srcUID = src.Rows[0]["UID"] as string;
                var srcZTName = src.Rows[0]["ZTName"] as string;
                var desUID = des.Rows[0]["UID"] as string;
                var desZTName = des.Rows[0]["ZTName"] as string;


                WriteLine("尝试换台，原桌台：" + srcZTName + "，新桌台：" + desZTName);

                //判断是否已开台
                strQuery = "SELECT * FROM OrderZhuoTai WHERE ZhuoTaiID = '" + desUID + "'";
                var kaiTaiTable = JavaScriptInterop.Instance.executeQueryReturnTable(strQuery);

                if (!object.Equals(kaiTaiTable, null) && !object.Equals(kaiTaiTable.Rows, null) && kaiTaiTable.Rows.Count > 0)
                {
                    WriteLine("换台失败," + desZTName + "已开台");
                    return reqData[0] + Environment.NewLine + "换台失败:" + desCode + "桌台已开";
                }

                var sql = "UPDATE OrderZhuoTai SET ZhuoTaiID='" + desUID + "',ZhuoTaiName='" + (desZTName ?? "").Replace("'", "''") + "' WHERE ZhuoTaiID='" + srcUID + "'";
                var suc= JavaScriptInterop.Instance.execute(sql);
                if (suc)
                {

                    var printMethod = new PrintMethod();
                    printMethod.generateTongZhiDan("换台通知单", "桌台【" + srcZTName + "】换到【" + desZTName + "】");
                    printMethod.printIt();
                    WriteLine("换台成功！");
                    return reqData[0] + Environment.NewLine + "换台成功！" + srcCode + "台客人已经换到" + desCode + "台！";
                }
                else
                {
                    WriteLine("换台失败，系统错误");
                    return reqData[0] + Environment.NewLine + "换台失败，系统错误";
                }
            }
            catch (System.Exception ex)
            {
                WriteLine("换台失败，系统错误");
                Log.WriteLog("IDianCaiBaoHandler HTHandler():" + ex.ToString());
                return reqData[0] + Environment.NewLine + "换台失败，系统错误";
            }

        }
    }
}
