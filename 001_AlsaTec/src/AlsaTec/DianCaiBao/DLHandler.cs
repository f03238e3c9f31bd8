/*
 * Handles login. It checks the bound device value and password in the request body against
 * SysGroupUser, and rejects missing, wrong or disabled accounts. On success it records the user
 * for the requesting machine in the shared map that other handlers read. Every reply repeats the
 * header line, then "1 " plus the user's name on success, or "0 " plus a message on failure.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace AlsaTec.DianCaiBao
{
    public class DLHandler: AbsDianCaiBaoHandler
    {
        public override string HandleMessage(string[] reqData)
        {
            try
            {
                // Header tokens are [0] the command and [1] the machine number. Body tokens are
                // [1] the MACBind value and [2] the password, so a body with fewer than three
                // tokens is rejected.
                string[] reqHeader = reqData[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                string[] req = reqData[1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (null == req || req.Length < 3)
                {
                    WriteLine("用户名或密码错误", reqHeader[1]);
                    return reqData[0] + System.Environment.NewLine + "0 用户名或密码错误";                    
                }

                // The trimmed password is passed through RSAEncrypt.EncryptString and compared
                // with the stored Password column. Only the first matching row is used below.
                string sql_CheckUser = "SELECT *  FROM SysGroupUser WHERE MACBind = '" + req[1].Replace("'", "''") + "' AND Password = '" + RSAEncrypt.EncryptString(req[2].Trim()).Replace("'", "''") + "'";
                DataTable dt_Users = JavaScriptInterop.Instance.executeQueryReturnTable(sql_CheckUser, null);
                if (object.Equals(dt_Users, null) || object.Equals(dt_Users.Rows, null) || dt_Users.Rows.Count == 0)
                {
                    WriteLine("用户名或密码错误（" + req[1] + ")", reqHeader[1]);
                    return reqData[0] + System.Environment.NewLine + "0 用户名或密码错误";
                }

                if (!Common.convertToBool(dt_Users.Rows[0]["IsEnable"]))
                {
                    WriteLine("该用户已被禁用", reqHeader[1]);
                    return reqData[0] + System.Environment.NewLine + "0 该用户已被禁用";
                }

                SysGroupUser me = new SysGroupUser();
                me.UID = dt_Users.Rows[0]["UID"] as string;
                me.GroupID = int.Parse(dt_Users.Rows[0]["GroupID"].ToString());
                me.StoreID = int.Parse(dt_Users.Rows[0]["StoreID"].ToString());
                me.UserID = dt_Users.Rows[0]["UserID"] as string;
                me.TrueName = dt_Users.Rows[0]["TrueName"] as string;
                me.MACBind = dt_Users.Rows[0]["MACBind"] as string;        
                
                // Replaces any user previously logged in on this machine.
                AbsDianCaiBaoHandler.ManchineAndUser[reqHeader[1]] = me;

                WriteLine("登录成功（" + req[1] + ")", reqHeader[1]);

                return reqData[0] + System.Environment.NewLine + "1 " + me.TrueName;
            }
            catch(Exception)
            {
                // Any exception, such as a header without a machine number, ends in this generic
                // failure reply.
                WriteLine("系统错误，登录失败");
                return reqData[0] + System.Environment.NewLine + "0 系统错误，登录失败";
            }
        }
    }
}
