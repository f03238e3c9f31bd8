/*
 * Downloads the reservation changes made since the last successful download and applies them to
 * the local tables as one batch. The last download time is kept in the local parameter
 * lastpreorder. Its default of 2000-01-01 00:00:00 makes a first run fetch everything. The time
 * moves forward only when parsing and the batch both succeed, so a failed run is retried from the
 * same point. The static lock stops two callers from downloading and moving the time forward at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace AlsaTec
{
    /// <summary>
    /// 商家预订（预点菜）数据下载：服务器按上次下载时间返回变动的预订数据，格式同基础数据（XML，子节点为表名，内容为JSON数组），按UID更新到本地
    /// </summary>
    public class PreorderDataHandler : UpdateBaseData
    {
        private static readonly object lockObj = new object();

        public static bool GetData(E_PREORDER_MANNER manner)
        {
            lock (lockObj)
            {
                // The time is taken before the request, so server changes made during the download
                // fall after it and are fetched again next time instead of being missed.
                string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                string url = Settings.PreorderUrl + "/AjaxHandler.ashx?methodName=GetPreorderDataHandler&GroupID=" + Common.getGroupID() + "&StoreID=" + Common.getStoreID()
                    + "&LastTime=" + Uri.EscapeDataString(Common.getLocalParamsValue("lastpreorder", "2000-01-01 00:00:00"));
                ResponsedResult rr = Common.GetHttp(url, true);
                if (!rr.result)
                {
                    Log.WriteLog("PreorderDataHandler GetData(" + manner.ToString() + "):" + rr.errorInfo);
                    return false;
                }
                string error = "";
                try
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, the parser fetches no external DTDs or entities referenced
                    // by the response.
                    doc.XmlResolver = null;
                    doc.LoadXml(rr.value.ToString());
                    List<string> sqls = GetUpdateSqls(doc.DocumentElement.ChildNodes, true, out error);
                    // An empty list of statements counts as success, so the time still moves
                    // forward.
                    if (string.IsNullOrEmpty(error) && (sqls.Count == 0 || DataManager.Instance.executeBatch(sqls)))
                    {
                        Common.setLocalParams("lastpreorder", now);
                        // The booking screen refreshes only when something changed.
                        if (sqls.Count > 0) JavaScriptInterop.Instance.LoadUrlSpecialType(E_TAB_TYPE.营业, "javascript:refreshPreorder()");
                        return true;
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                // manner appears only in this log text; it does not change the request.
                Log.WriteLog("PreorderDataHandler GetData(" + manner.ToString() + "):" + error);
                return false;
            }
        }
    }
}
