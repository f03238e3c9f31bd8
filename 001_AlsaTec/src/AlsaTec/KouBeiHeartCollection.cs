/*
 * Sends a periodic device heartbeat to the Alipay open API for a configured shop. The constructor
 * arms the heartbeat only when the useKouBei setting is present and not "0" and a KouBeiToken
 * local value exists; otherwise no timer is created and nothing runs. Each timer tick calls
 * HeartCollection, guarded by a lock-protected flag so ticks cannot overlap. HeartCollection
 * builds a signed client from KouBeiOrderHandler's keys, then fills the request JSON with machine
 * details. The UUID and manufacturer come from WMI queries and the OS name comes from the
 * registry. The call is made with the stored token.
 */
using Aop.Api;
using Aop.Api.Request;
using Aop.Api.Response;
using AlsaTec;
using Microsoft.Win32;
using System;
using System.Configuration;
using System.Linq;
using System.Management;
using System.Timers;

namespace AlsaTec
{
    public class KouBeiHeartCollection
    {
        /// <summary>
        /// 控制执行规则
        /// </summary>
        private Timer timerKouBei = null;
        /// <summary>
        /// 执行时间
        /// </summary>
        private double kouBeiHeartCollectionTime = 10000;
        /// <summary>
        /// lockObject
        /// </summary>
        protected Object lockKouBeiTimer = new object();
        /// <summary>
        /// 是否定时运行任务
        /// </summary>
        protected bool isKouBeiOperate = false;


        public KouBeiHeartCollection()
        {
            //是否读取口碑订单
            String useKouBei = ConfigurationManager.AppSettings["useKouBei"];
            if (string.IsNullOrEmpty(useKouBei))
            {
                return;
            }
            // Only the exact string "0" disables the heartbeat. Any other non-empty value, such as
            // "1", lets setup continue.
            if ("0".Equals(useKouBei))
            {
                return;
            }
            //判断是否授权
            if (string.IsNullOrEmpty(JavaScriptInterop.Instance.getLocalParamValue("KouBeiToken", "")))
            {
                return;
            }
            String KouBeiHeartCollectionTime = ConfigurationManager.AppSettings["KouBeiHeartCollectionTime"];
            try
            {
                if (!string.IsNullOrEmpty(KouBeiHeartCollectionTime))
                {
                    kouBeiHeartCollectionTime = Convert.ToDouble(KouBeiHeartCollectionTime);
                }
            }
            catch (Exception ex)
            {
                kouBeiHeartCollectionTime = 10000;
                Log.WriteLog("KouBeiHeartCollection kouBeiHeartCollectionTime=" + kouBeiHeartCollectionTime + "错误原因:" + ex.ToString());
            }
            this.timerKouBei = new Timer();
            this.timerKouBei.Interval = kouBeiHeartCollectionTime;
            this.timerKouBei.Elapsed += timerKouBei_Elapsed;
            // AutoReset defaults to true, so Elapsed keeps firing on thread-pool threads at every
            // interval until the timer is stopped.
            this.timerKouBei.Start();
        }
        /// <summary>
        /// 定时执行，实现门店心跳
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerKouBei_Elapsed(object sender, ElapsedEventArgs e)
        {
            // A tick can arrive while the previous upload is still running. The first tick to set
            // the flag wins, and any overlapping tick returns immediately instead of sending a
            // second request.
            lock (lockKouBeiTimer)
            {
                if (isKouBeiOperate)//如果正在执行===退出
                {
                    return;
                }
                isKouBeiOperate = true;
            }
            try
            {
                KoubeiMerchantDeviceHeartbeatUploadResponse response = HeartCollection();
                // The response body is only printed to the console and is not otherwise inspected.
                Console.WriteLine(response.Body);
            }
            catch (Exception ex)
            {
                Log.WriteLog("KouBeiHeartCollection timerKouBei_Elapsed 错误原因:" + ex.ToString());
            }
            finally
            {
                // The flag is cleared in finally, so a thrown exception does not stop later ticks
                // from running.
                isKouBeiOperate = false;
            }
        }
        /// <summary>
        /// 心跳收集
        /// </summary>
        public KoubeiMerchantDeviceHeartbeatUploadResponse HeartCollection()
        {
            // A KouBeiOrderHandler is created on every heartbeat only to read its appId and key
            // fields.
            KouBeiOrderHandler kouBeiOrder = new KouBeiOrderHandler();
            IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", kouBeiOrder.appId, kouBeiOrder.merchant_private_key, "json", "1.0", "RSA2", kouBeiOrder.alipay_public_key, "GBK", false);
            KoubeiMerchantDeviceHeartbeatUploadRequest request = new KoubeiMerchantDeviceHeartbeatUploadRequest();
            // The JSON is assembled by string concatenation. sn_id is the machine UUID, shop_id is
            // read from local params, and both time fields use the local clock in yyyy-MM-dd
            // HH:mm:ss format.
            request.BizContent = "{\"sn_id\":\"" + GetUniqueCode() + "\","
                + "\"shop_id\":\"" + Common.getLocalParamsValue("KouBeiShopID", "") + "\","
                + "\"product\":\"CO\","
                + "\"hardware_version\":\"" + GetProductName() + "\","
                + "\"soft_version\":\"" + JavaScriptInterop.Instance.getLocalVersion() + "\","
                + "\"sys_type\":\"Android/Windows/Other\","
                + "\"sys_version\":\"" + GetSystemVersion() + "\","
                + "\"time\":\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\","
                + "\"network_type\":\"LAN\","
                + "\"isv_server_time\":\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\","
                + "\"manufacturer\":\"" + GetProducers() + "\","
                + "\"isv_pid\":\"YOUR_ISV_PID\" }";
            // The second argument is passed as null and the third is the KouBeiToken read via
            // Common. That source differs from the JavaScriptInterop lookup the constructor
            // checks.
            KoubeiMerchantDeviceHeartbeatUploadResponse response = client.Execute(request, null, Common.getLocalParamsValue("KouBeiToken", ""));
            return response;
        }
        /// <summary>
        /// 主板序列号
        /// </summary>
        /// <returns></returns>
        private string GetUniqueCode()
        {
            // Returns an empty string when the WMI query yields no rows. If several rows are
            // returned, the last UUID overwrites the earlier ones. Exceptions are not caught here
            // and propagate to the Elapsed handler.
            string MBSerialNumber = string.Empty;
            SelectQuery query = new SelectQuery("select * from Win32_ComputerSystemProduct");
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
            {
                foreach (ManagementBaseObject obj in searcher.Get())
                {
                    using (obj)
                        MBSerialNumber = obj["UUID"].ToString();
                }
            }
            return MBSerialNumber;
        }
        /// <summary>
        /// 主板型号
        /// </summary>
        /// <returns></returns>
        public string GetProductName()
        {
            // Takes the Name of the first Win32_ComputerSystemProduct instance. Any failure is
            // swallowed and yields an empty string.
            string result = string.Empty;
            try
            {
                string strModel = string.Empty;
                ManagementClass class1 = new ManagementClass("Win32_ComputerSystemProduct");
                ManagementObjectCollection moc1 = class1.GetInstances();
                foreach (ManagementObject mo in moc1)
                {
                    result = mo["Name"].ToString();
                    break;
                }
            }
            catch { }

            return result;
        }
        /// <summary>
        /// 生产商
        /// </summary>
        /// <returns></returns>
        public string GetProducers()
        {
            string result = string.Empty;
            ManagementClass c = new ManagementClass("Win32_ComputerSystem");
            ManagementObjectCollection moc = c.GetInstances();
            // The collection is enumerated by a second GetInstances call. The last Manufacturer
            // seen wins, and zero instances leaves the result empty.
            if (moc.Count != 0)
            {
                foreach (ManagementObject mo1 in c.GetInstances())
                {
                    result = mo1["Manufacturer"].ToString();
                }
            }
            return result;
        }
        /// <summary>
        /// 操作系统类型
        /// </summary>
        /// <returns></returns>
        private string GetSystemVersion()
        {
            string result = string.Empty;
            // OpenSubKey returns null when the key cannot be opened. The following GetValue call
            // then throws, and that exception reaches the Elapsed handler's catch.
            RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows NT\\CurrentVersion");
            result = key.GetValue("ProductName").ToString();
            key.Close();
            return result;
        }
    }
}
