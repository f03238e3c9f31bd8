/*
 * Keeps one SysClientRecords row per client, keyed by the SerialNum local setting, and updates it
 * at start, login, logout and close. Each Record method looks up the row, or builds a fresh one
 * with GetNewRecord when none exists. It then adjusts the login and time fields for its event and
 * writes the entity's INSERT or UPDATE statement. The write's result is returned as the method's
 * success flag.
 */
using System;
using Com.Dalvedex.Data;

namespace AlsaTec.Tools
{
    /// <summary>
    /// 操作系统客户端本机数据库管理（SysClientRecords）
    /// </summary>
    public class LocalClientInfo
    {
        /// <summary>
        /// 查询客户端对应的服务端数据库
        /// </summary>
        /// <param name="clientID">客户端序列号（每个客户端唯一标志）</param>
        /// <returns></returns>
        public static SysClientRecords GetClientInfo(string clientID)
        {
            // Single quotes in the ID are doubled so the value stays inside the SQL string
            // literal, and a null ID is queried as an empty string.
            return DataManager.Instance.GetEntity<SysClientRecords>(
                "SysClientRecords", "ClientID = '" + (clientID ?? "").Replace("'", "''") + "'");
        }

        /// <summary>
        /// 本地保存或创建服务端数据库
        /// </summary>
        /// <param name="isNew">判断是更新数据库还是创建新数据库，TRUE,创建新数据库</param>
        /// <param name="clientInfo">服务端数据记录实体</param>
        /// <returns></returns>
        private static bool SaveLocalClientInfo(bool isNew, SysClientRecords clientInfo)
        {
            // isNew selects INSERT or UPDATE, so callers pass true only when GetClientInfo found
            // no row.
            if (isNew)
                return DataManager.Instance.ExecuteNonQuery(clientInfo.GetInsertSql());
            else
                return DataManager.Instance.ExecuteNonQuery(clientInfo.GetUpdateSql());
        }

        /// <summary>
        /// 初始化系统客户端本机数据库实体（创建新实体）
        /// </summary>
        /// <param name="clientID">客户端序列号（每个客户端唯一标志）</param>
        /// <returns></returns>
        private static SysClientRecords GetNewRecord(string clientID)
        {
            SysClientRecords info = new SysClientRecords();
            // The "N" format gives 32 hex digits with no hyphens.
            info.UID = System.Guid.NewGuid().ToString("N");
            info.ClientID = clientID;

            //获取客户端电脑的计算机名
            info.MachineName = Common.replaceSpecialCh(Common.getMachineName());
            //计算机名最大长度只允许50
            if (info.MachineName.Length > 50)
                info.MachineName = info.MachineName.Substring(0, 50);

            info.IP = Common.getLocalIP();
            int port;
            // The port defaults to "8090" when the setting is absent, and a value that fails to
            // parse leaves port at 0.
            int.TryParse(Common.getLocalSettings("portnum", "8090"), out port);
            info.Port = port;
            info.IsLogin = false;
            info.LoginUser = "";
            // A new record starts with both StartTime and CloseTime set to the current time.
            info.StartTime = System.DateTime.Now;
            info.CloseTime = System.DateTime.Now;

            return info;
        }

        /// <summary>
        /// 记录服务端开启数据
        /// </summary>
        /// <returns></returns>
        public static bool RecordClientStartInfo()
        {

            string clientID = Common.getLocalSettings("SerialNum", "");
            SysClientRecords info = GetClientInfo(clientID);
            bool isNew = false;
            if (Object.Equals(info, null))
            {
                isNew = true;
                info = GetNewRecord(clientID);
            }
            else
            {
                // On start, an existing row has its login state cleared and StartTime refreshed.
                // Unlike the other events, IP and port are not refreshed here.
                info.IsLogin = false;
                info.LoginUser = "";
                info.StartTime = DateTime.Now;
            }

            return SaveLocalClientInfo(isNew, info);
        }

        /// <summary>
        /// 记录服务端登录数据
        /// </summary>
        /// <returns></returns>
        public static bool RecordClientLoginInfo()
        {

            string clientID = Common.getLocalSettings("SerialNum", "");
            SysClientRecords info = GetClientInfo(clientID);
            bool isNew = false;
            if (Object.Equals(null, info))
            {
                isNew = true;
                info = GetNewRecord(clientID);
                // A row created at login is marked logged in straight away, with the current
                // user's name.
                info.IsLogin = true;
                info.LoginUser = AlsaTec.Common.getCurrentUserName();
            }
            else
            {
                info.IP = Common.getLocalIP();
                int port;
                int.TryParse(Common.getLocalSettings("portnum", "8090"), out port);
                info.Port = port;
                info.IsLogin = true;
                info.LoginUser = AlsaTec.Common.getCurrentUserName();
            }

            return SaveLocalClientInfo(isNew, info);
        }

        /// <summary>
        /// 记录服务端登出数据
        /// </summary>
        /// <returns></returns>
        public static bool RecordClientLogoutInfo()
        {
            string clientID = Common.getLocalSettings("SerialNum", "");
            SysClientRecords info = GetClientInfo(clientID);
            bool isNew = false;
            if (Object.Equals(null, info))
            {
                isNew = true;
                info = GetNewRecord(clientID);
            }
            else
            {
                // Existing rows get the current IP and port, and login state is cleared, just as
                // at close.
                info.IP = Common.getLocalIP();
                int port;
                int.TryParse(Common.getLocalSettings("portnum", "8090"), out port);
                info.Port = port;
                info.IsLogin = false;
                info.LoginUser = "";
            }

            return SaveLocalClientInfo(isNew, info);
        }

        /// <summary>
        /// 记录服务端关闭数据
        /// </summary>
        /// <returns></returns>
        public static bool RecordClientCloseInfo()
        {
            string clientID = Common.getLocalSettings("SerialNum", "");
            SysClientRecords info = GetClientInfo(clientID);
            bool isNew = false;
            if (Object.Equals(null, info))
            {
                isNew = true;
                info = GetNewRecord(clientID);
                info.CloseTime = System.DateTime.Now;
            }
            else
            {
                // Closing clears the login state and stamps CloseTime; StartTime is left as
                // recorded at start.
                info.IP = Common.getLocalIP();
                int port;
                int.TryParse(Common.getLocalSettings("portnum", "8090"), out port);
                info.Port = port;
                info.IsLogin = false;
                info.LoginUser = "";
                info.CloseTime = System.DateTime.Now;
            }

            return SaveLocalClientInfo(isNew, info);
        }
    }
}
