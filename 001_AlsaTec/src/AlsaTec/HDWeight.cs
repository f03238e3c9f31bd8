/*
 * Collects 18-byte frames from a scale's serial reads and reports positive weights, with unit and
 * stability flag, through the base class. A read longer than two bytes that starts with 0x53 0x54
 * or 0x55 0x53 restarts the buffer at that read.
 */
using System;
using System.IO.Ports;

namespace AlsaTec
{
    public class HDWeight : WeightManager
    {
        public HDWeight()
        {
            brand = E_WEIGHT_BRAND.衡达;
        }
        protected override void dealReceived(SerialPort sp)
        {
            int count = sp.BytesToRead;
            byte[] buff = new byte[count];
            //读取数据
            sp.Read(buff, 0, count);
            if (buff.Length > 2)
            {
                // Only the first two bytes of this read are checked, not the buffer, so a marker
                // split across reads does not restart it.
                if (buff[0].ToString("X").Equals("53") && buff[1].ToString("X").Equals("54"))
                    //从第一个字节开始接收
                    byteList.Clear();
                else if (buff[0].ToString("X").Equals("55") && buff[1].ToString("X").Equals("53"))
                    byteList.Clear();
            }
            //将数据接收到byteList中
            byteList.AddRange(buff);

            // Exactly 18 buffered bytes are parsed; zero or negative weights are dropped and the
            // buffer is reset either way.
            if (byteList.Count == 18)
            {
                //解析数据包
                WeightPackage pg = WeightPackage.getPackage(brand, byteList);
                //数据显示到业务界面
                decimal wv = pg.getWeightValue();
                if (wv > 0)
                {
                    notifyInterface(pg.getWeightValue(),
                    pg.getUnitName(),
                    pg.isStaValue);
                }
                byteList.Clear();
            }

            // Overshooting, for example 10 buffered bytes plus a 9-byte read without a marker,
            // discards everything.
            if (byteList.Count > 18) byteList.Clear();
        }
    }
}
