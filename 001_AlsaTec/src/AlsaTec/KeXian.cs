/*
 * Drives a serial customer display through a lazily created singleton. Sends and close share
 * lockObj, so commands from different threads cannot interleave. The port is opened on first send
 * and initialized with ESC @. After an error the reference is dropped, so the next send reopens
 * and reinitializes it.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using System.Text;

namespace AlsaTec
{
    /// <summary>
    /// 串口数字客显（本地设置 usekexian=1 启用，串口 kxPort、波特率 kxBaud，默认 COM1、2400，8N1）。
    /// 指令：ESC @ 初始化，CLR(0x0C) 清屏，ESC s n 状态灯(E_INDICATOR)，ESC Q A 金额 CR 显示金额
    /// </summary>
    public class KeXian
    {
        private static KeXian instance;
        private static readonly object lockObj = new object();
        private SerialPort com;

        public static KeXian getInstance
        {
            get
            {
                lock (lockObj)
                {
                    // Holding the lock keeps concurrent first callers to a single instance.
                    if (null == instance) instance = new KeXian();
                    return instance;
                }
            }
        }

        public static bool UseDigitalKX
        {
            get { return Common.getLocalSettings("usekexian", "0").Equals("1"); }
        }

        public void showMoney(decimal money)
        {
            // The invariant culture always gives a '.' separator, e.g. 12.5 is sent as ESC Q A
            // "12.50" CR.
            send("\x1BQA" + money.ToString("0.00", CultureInfo.InvariantCulture) + "\r");
        }

        public void showMoney(decimal money, int indicator)
        {
            // The indicator command goes out just before the amount.
            send("\x1Bs" + indicator.ToString(CultureInfo.InvariantCulture));
            showMoney(money);
        }

        public void clearScreen()
        {
            send("\x0C");
        }

        public void close()
        {
            lock (lockObj)
            {
                // Nulling com makes a later send open the port again.
                if (com != null && com.IsOpen) com.Close();
                com = null;
            }
        }

        private void send(string command)
        {
            lock (lockObj)
            {
                try
                {
                    if (com == null)
                    {
                        com = new SerialPort(Common.getLocalSettings("kxPort", "COM1"), int.Parse(Common.getLocalSettings("kxBaud", "2400")), Parity.None, 8, StopBits.One);
                        com.Open();
                        com.Write("\x1B@");
                    }
                    // ASCII suffices because every command here is ASCII text.
                    byte[] data = Encoding.ASCII.GetBytes(command);
                    com.Write(data, 0, data.Length);
                }
                catch (Exception ex)
                {
                    com = null;
                    Log.WriteLog("KeXian send():\r\n" + ex.ToString());
                }
            }
        }
    }
}
