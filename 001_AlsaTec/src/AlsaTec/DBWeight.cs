/*
 * Polls a serial scale. It sends a one-byte request, gathers the reply up to a 0x0D terminator,
 * and parses the 7 bytes before that terminator into a weight. It reports the weight together with
 * a stability flag, then waits 200 ms and asks again. The port, the receive buffer and the notify
 * call come from the base class; the stability flag comes from the history kept here.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace AlsaTec
{
    public class DBWeight : WeightManager
    {
        /// <summary>
        /// Holds up to three equal consecutive weights; a full set of three marks the reading as
        /// stable.
        /// </summary>
        private List<decimal> historyValue;

        public DBWeight()
        {
            brand = E_WEIGHT_BRAND.迪宝;
            historyValue = new List<decimal>();
        }

        protected override void beginWork()
        {
            sendRequest();
            // Emptying the history makes stability depend only on readings taken after this start.
            historyValue.Clear();
        }
        protected void sendRequest()
        {
            //发送请求
            com.Write(new byte[] { 0x24 }, 0, 1);
        }
        protected override void dealReceived(SerialPort sp)
        {
            //读取接收缓冲区
            int count = sp.BytesToRead;
            byte[] buff = new byte[count];
            //读取数据
            sp.Read(buff, 0, count);
            bool isEnd = false;
            foreach (var e in buff)
            {
                // A 0x0D byte ends the frame; any bytes after it in the same read are not kept.
                if (e.ToString("X").Equals("D"))
                {
                    isEnd = true;
                    break;
                }
                else
                    byteList.Add(e);
            }

            // Drops a frame that ends at any length other than 7, or that has grown past 7 bytes
            // without ending.
            if ((isEnd && byteList.Count != 7) || (!isEnd && byteList.Count > 7))
            {
                byteList.Clear();
            }
            else
            {
                if (!isEnd) return;
                //解析数据包
                WeightPackage pg = WeightPackage.getPackage(brand, byteList);
                //数据显示到业务界面
                setHisValue(pg.getWeightValue());
                notifyInterface(pg.getWeightValue(),
                pg.getUnitName(),
                historyValue.Count >= 3);
                //清空
                byteList.Clear();

                Thread.Sleep(200);
                //发送请求
                sendRequest();
            }
        }

        private void setHisValue(decimal weightValue)
        {
            //清空除重
            bool diff = false;
            foreach (var v in historyValue)
            {
                if (v != weightValue)
                {
                    diff = true;
                }
            }
            if (diff)
            {
                historyValue.Clear();
            }
            // Example: with 5.0, 5.0 stored, a reading of 5.1 clears the list and leaves only 5.1.
            // Three equal readings in a row give Count 3, and it stays at 3 while the value holds.
            if (historyValue.Count < 3) historyValue.Add(weightValue);
        }


    }
}
