/*
 * Rebuilds frames from a scale's serial stream. Bytes accumulate in the base-class buffer until a
 * 0x01 0x02 header and a later 0x03 0x04 trailer are both present. The frame between them must be
 * 15 bytes; it is parsed by WeightPackage, and its weight, unit and stability flag go to the
 * interface.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO.Ports;
using Newtonsoft.Json;

namespace AlsaTec
{
    public class DJWeight : WeightManager
    {

        public DJWeight()
        {
            brand = E_WEIGHT_BRAND.顶尖;
        }

        protected override void dealReceived(SerialPort sp)
        {
            //读取接收缓冲区
            int count = sp.BytesToRead;
            byte[] buff = new byte[count];
            //读取数据
            sp.Read(buff, 0, count);
            //添加到数据集
            byteList.AddRange(buff);
            //1 2 为帧头，生成标志 3 4为帧尾，生成标志
            bool s1 = false;
            bool s2 = false;
            int head = 0;
            int foot = 0;
            //遍历 全部接收的字段
            for (int i = 0; i < byteList.Count; i++)
            {
                // head moves to the last 0x01 0x02 pair seen before the first 0x03 0x04 that
                // follows it; foot is the index of that trailing 0x04.
                if (byteList[i] == 0x01 && byteList.Count > (i + 1) && byteList[i + 1] == 0x02)
                {
                    s1 = true;
                    head = i;
                }
                if (s1
                    && byteList[i] == 0x03 && byteList.Count > (i + 1) && byteList[i + 1] == 0x04)
                {
                    s2 = true;
                    foot = i + 1;
                    break;
                }
            }
            if (!s1 || !s2)
            {
                // Without a complete frame, partial data is kept across reads until the buffer
                // passes 255 bytes.
                if (byteList.Count > 255) byteList.Clear();
            }
            else
            {
                // Both markers are counted, so head 0 and foot 14 give 15, the only accepted size.
                // After a parsed frame the whole buffer is cleared, including any bytes that
                // arrived after the trailer.
                int datacount = foot - head + 1;
                if (datacount != 15)
                {
                    byteList.Clear();
                    return;
                }
                //获取接收到的数据
                List<byte> data = byteList.GetRange(head, datacount);
                //解析数据包
                WeightPackage pg = WeightPackage.getPackage(brand, data);

                //数据显示到业务界面
                notifyInterface(pg.getWeightValue(),
                    pg.getUnitName(),
                    pg.isStaValue);
                //清空
                byteList.Clear();
            }
        }

    }
}
