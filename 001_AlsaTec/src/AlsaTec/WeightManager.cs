/*
 * Reads an electronic scale over a serial port. getInstance picks a brand-specific subclass from
 * the ebbrand setting. start opens the port and launches a background polling thread. The
 * subclass's dealReceived parses the incoming bytes and reports each reading through
 * notifyInterface to the page script. byteList is the shared receive buffer, guarded by its own
 * lock. state controls when the loop exits and records the outcome. stop sets the stop state and
 * closes the port, which ends the loop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Threading;

namespace AlsaTec
{
    /// <summary>
    /// 电子秤读数：按本地设置 ebbrand 选品牌读取类，串口 ebport/ebbaud（默认 COM1、9600，8N1），
    /// 每个读数通过 javascript:weightChanged(重量,单位,是否稳定) 交给页面
    /// </summary>
    public abstract class WeightManager
    {
        /// <summary>
        /// Cached for the whole process. instanceBrand records which ebbrand value built it, so a
        /// changed setting is noticed on the next call.
        /// </summary>
        private static WeightManager instance;
        private static string instanceBrand;

        protected E_WEIGHT_BRAND brand;
        protected List<byte> byteList = new List<byte>();
        protected SerialPort com;
        protected E_GET_WEIGHT_STATE state = E_GET_WEIGHT_STATE.未初始化;
        private Thread readThread;

        /// <summary>
        /// 品牌设置改变时换新的读取类；没有读取类的品牌(大华、托利多、耐克斯、容大)按衡达格式读
        /// </summary>
        public static WeightManager getInstance()
        {
            string ebbrand = Common.getLocalSettings("ebbrand", "0");
            // Example: ebbrand "1" and then "2" stops the DJWeight instance and creates a
            // DBWeight. Any value other than "1" or "2", including the default "0", gets HDWeight.
            if (instance == null || instanceBrand != ebbrand)
            {
                if (instance != null) instance.stop();
                switch (ebbrand)
                {
                    case "1":
                        instance = new DJWeight();
                        break;
                    case "2":
                        instance = new DBWeight();
                        break;
                    default:
                        instance = new HDWeight();
                        break;
                }
                instanceBrand = ebbrand;
            }
            return instance;
        }

        public void start()
        {
            try
            {
                // The port is created once per instance, with the settings read at that moment.
                // Later changes to ebport or ebbaud take effect only with a new instance. A
                // non-numeric ebbaud makes int.Parse throw, which leaves state at 初始化失败.
                if (com == null)
                    com = new SerialPort(Common.getLocalSettings("ebport", "COM1"), int.Parse(Common.getLocalSettings("ebbaud", "9600")), Parity.None, 8, StopBits.One);
                if (!com.IsOpen) com.Open();
                // Bytes left over from before a restart are dropped, so parsing starts on a fresh
                // frame.
                lock (byteList) byteList.Clear();
                state = E_GET_WEIGHT_STATE.开始获取;
                // A repeated start while the loop thread is still alive reuses that thread instead
                // of starting a second reader.
                if (readThread == null || !readThread.IsAlive)
                {
                    readThread = new Thread(readLoop);
                    readThread.IsBackground = true;
                    readThread.Start();
                }
                beginWork();
            }
            catch (Exception ex)
            {
                state = E_GET_WEIGHT_STATE.初始化失败;
                Log.WriteLog("WeightManager start():\r\n" + ex.ToString());
            }
        }

        public void stop()
        {
            try
            {
                state = E_GET_WEIGHT_STATE.停止获取;
                if (com != null && com.IsOpen) com.Close();
            }
            catch (Exception ex)
            {
                Log.WriteLog("WeightManager stop():\r\n" + ex.ToString());
            }
        }

        /// <summary>
        /// 串口数据到达时交给 dealReceived（轮询，Mono 的 SerialPort 不发 DataReceived）
        /// </summary>
        private void readLoop()
        {
            // The loop exits when stop sets 停止获取 or the port closes. After that, start has to be
            // called again to resume reading.
            while (state != E_GET_WEIGHT_STATE.停止获取 && com.IsOpen)
            {
                try
                {
                    if (com.BytesToRead > 0)
                    {
                        // Parsing runs under the byteList lock, so a concurrent start cannot clear
                        // the buffer in the middle of a frame.
                        lock (byteList) dealReceived(com);
                    }
                    else
                        Thread.Sleep(20);
                }
                catch (Exception ex)
                {
                    // Errors caused by stop closing the port end the loop quietly, without marking
                    // a failure.
                    if (state == E_GET_WEIGHT_STATE.停止获取) break;
                    state = E_GET_WEIGHT_STATE.获取失败;
                    lock (byteList) byteList.Clear();
                    Log.WriteLog("WeightManager readLoop():\r\n" + ex.ToString());
                    // 串口出错(如设备断开)时不再读取，需重新开始称重
                    if (ex is System.IO.IOException || ex is InvalidOperationException) break;
                }
            }
        }

        /// <summary>
        /// Subclass hook, called at the end of each successful start; the default does nothing.
        /// </summary>
        protected virtual void beginWork()
        {
        }

        protected abstract void dealReceived(SerialPort sp);

        protected void notifyInterface(decimal value, string unitName, bool isStaValue)
        {
            state = E_GET_WEIGHT_STATE.成功获取;
            // The weight uses the invariant culture, so the decimal separator is always '.', and
            // the unit is wrapped in single quotes. Example: 1.25, "kg" and stable give
            // javascript:weightChanged(1.25,'kg',true).
            JavaScriptInterop.Instance.LoadUrl("javascript:weightChanged(" + value.ToString(CultureInfo.InvariantCulture) + ",'" + unitName + "'," + (isStaValue ? "true" : "false") + ")");
        }
    }
}
