/*
 * Turns JSON requests from the KYJ devices into handler objects, and implements the login and
 * logout handlers. The factory reads the LXM field and builds a class name in this namespace from
 * it. It instantiates that class by reflection, or falls back to NotImplementHandler, then stamps
 * the handler with the response parameter and the response file path. DLHandler checks credentials
 * against SysGroupUser and records the user in ManchineAndUser under the device IP. DCHandler
 * removes that entry, and the settlement handlers look users up in the same dictionary.
 */
using System;

using System.Collections.Generic;



using System.Data;

using System.Windows.Forms;

using Newtonsoft.Json.Linq;

using Newtonsoft.Json;



namespace AlsaTec.DianCaiBao.KYJ

{
    /// <summary>

    /// 出餐出单平板的请求消息生产处理器

    /// </summary>

    public class KYJHandlerFactory

    {

        /// <summary>

        /// 根据请求消息生成不同的处理器

        /// </summary>

        /// <param name="reqData"></param>

        /// <param name="lParam"></param>

        /// <returns></returns>

        public static IDianCaiBaoHandler GetHandler(string[] reqData, int lParam)

        {

            JObject mainObj = JsonConvert.DeserializeObject(reqData[0]) as JObject;

            IDianCaiBaoHandler retHandler;

            // A request without LXM makes GetValue return null and ToString throw, and the
            // exception leaves this method uncaught.
            string LXM = mainObj.GetValue("LXM").ToString().Trim();

            // For LXM "DL" the name is AlsaTec.DianCaiBao.KYJ.DLHandler; Type.GetType with a name
            // that is not assembly-qualified searches only the calling assembly and mscorlib.
            string clsName = "AlsaTec.DianCaiBao.KYJ." + LXM + "Handler";

            Type type = Type.GetType(clsName);

            if (!Object.Equals(type, null))

                retHandler = Activator.CreateInstance(Type.GetType(clsName)) as IDianCaiBaoHandler;

            else

                retHandler = new NotImplementHandler();

            retHandler.ResponseParam = lParam;

            // For lParam 5 the path is TXT\R5.TXT under the application's startup folder.
            retHandler.ResponseFile = Application.StartupPath + "\\TXT\\R" + lParam.ToString() + ".TXT";

            return retHandler;

        }



        /// <summary>

        /// 海翔客显机请求消息处理器

        /// </summary>

        /// <param name="reqData"></param>

        /// <param name="lParam"></param>

        /// <returns></returns>

        public static IDianCaiBaoHandler GetHXHandler(string[] reqData, int lParam)

        {

            JObject mainObj = JsonConvert.DeserializeObject(reqData[0]) as JObject;

            IDianCaiBaoHandler retHandler;

            string LXM = mainObj.GetValue("LXM").ToString().Trim();

            // This is the only difference from GetHandler: LXM "XF" is routed to XFHXHandler
            // instead of XFHandler.
            if (Object.Equals("XF", LXM))

                LXM = "XFHX";

            string clsName = "AlsaTec.DianCaiBao.KYJ." + LXM + "Handler";

            Type type = Type.GetType(clsName);

            if (!Object.Equals(type, null))

                retHandler = Activator.CreateInstance(Type.GetType(clsName)) as IDianCaiBaoHandler;

            else

                retHandler = new NotImplementHandler();

            retHandler.ResponseParam = lParam;

            retHandler.ResponseFile = Application.StartupPath + "\\TXT\\R" + lParam.ToString() + ".TXT";

            return retHandler;

        }
    }

    /// <summary>

    /// 登录请求

    /// </summary>

    public class DLHandler : AbsDianCaiBaoHandler

    {

        /// <summary>

        /// 处理消息，在这里访问数据库

        /// </summary>

        /// <param name="reqData"></param>

        /// <returns></returns>

        public override string HandleMessage(string[] reqData)

        {
            // Declared outside the try so the catch reply can echo the IP; it stays empty if
            // parsing failed before the IP was read.
            string ipAddress = "";

            try

            {

                JObject reqObj = JsonConvert.DeserializeObject(reqData[0]) as JObject;

                string userName = reqObj.GetValue("USER").ToString().Trim();

                string password = reqObj.GetValue("PW").ToString().Trim();

                ipAddress = reqObj.GetValue("IP").ToString().Trim();

                // A row matches only when MACBind equals the submitted user name and the stored
                // Password equals the RSAEncrypt output for the submitted password.
                string strWhere = "SELECT *  FROM SysGroupUser WHERE MACBind = '" + userName.Replace("'", "''") + "'"

                    + " AND Password = '" + RSAEncrypt.EncryptString(password).Replace("'", "''") + "'";

                DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strWhere, null);

                if (dt == null || dt.Rows == null || dt.Rows.Count == 0)

                {

                    WriteLine("用户名或密码错误（" + userName + ")", ipAddress);

                    return Common.ToJsonString(new { LXM = "DL", IP = ipAddress, HFZT = "0", XDJGMC = "登录错误" });

                }
                // A matching but disabled account gets HFZT "0", as a wrong password does, but
                // with its own message.
                if (!Common.convertToBool(dt.Rows[0]["IsEnable"]))
                {
                    WriteLine("该用户已被禁用", ipAddress);
                    return Common.ToJsonString(new { LXM = "DL", IP = ipAddress, HFZT = "0", XDJGMC = "用户已禁" });
                }

                DataRow dr = dt.Rows[0];

                SysGroupUser user = new SysGroupUser();

                user.UID = dr["UID"] as string;

                user.GroupID = int.Parse(dr["GroupID"].ToString());

                user.StoreID = int.Parse(dr["StoreID"].ToString());

                user.UserID = dr["UserID"] as string;

                user.TrueName = dr["TrueName"] as string;

                user.MACBind = dr["MACBind"] as string;

                 // Entries are keyed by device IP, so a new login from the same IP replaces the
                 // previous user.
                 ManchineAndUser[ipAddress] = user;

                WriteLine("登录成功（" + userName + ")", ipAddress);

                // HFZT "1" marks success, and the user's TrueName is passed through fixStrLength
                // with length 8 for the reply.
                return Common.ToJsonString(new {LXM="DL",IP=ipAddress,HFZT="1",XDJGMC=fixStrLength(dr["TrueName"].ToString(), 8) });

            }
            catch (Exception err)
            {
                Log.WriteLog("AlsaTec.DianCaiBao.KYJ.DLHandler HandleMessage():\r\n" + err.ToString());
                return Common.ToJsonString(new { LXM="DL",IP = ipAddress, HFZT = "0", XDJGMC = "登录错误" });
            }

        }

    }

    /// <summary>

    /// 登出请求

    /// </summary>

    public class DCHandler : AbsDianCaiBaoHandler

    {

        /// <summary>

        /// 处理消息，在这里访问数据库

        /// </summary>

        /// <param name="reqData"></param>

        /// <returns></returns>

        public override string HandleMessage(string[] reqData)

        {
            string ipAddress = "";

            try

            {

                JObject reqObj = JsonConvert.DeserializeObject(reqData[0]) as JObject;

                string userName = reqObj.GetValue("USER").ToString().Trim();       

                ipAddress = reqObj.GetValue("IP").ToString().Trim();

                // The entry is removed only when the user logged in on that IP has the MACBind
                // sent as USER. Otherwise nothing changes, yet the reply still reports a
                // successful logout.
                if (ManchineAndUser.ContainsKey(ipAddress) && ManchineAndUser[ipAddress].MACBind.Equals(userName))
                {
                    ManchineAndUser.Remove(ipAddress);
                }

                return Common.ToJsonString(new { LXM = "DC", IP = ipAddress, XDJGMC = "登出成功" });

            }

            catch (Exception err)

            {

                Log.WriteLog("AlsaTec.DianCaiBao.KYJ.DCHandler HandleMessage():\r\n" + err.ToString());

                return Common.ToJsonString(new { LXM = "DC", IP = ipAddress, XDJGMC = "登出错误" });

            }

        }

    }

}
