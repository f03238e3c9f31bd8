/*
 * Prepares files for a DaHua barcode scale and starts a native PLU download. DownLoad writes the
 * PLU lines to plu.txt and records that file's path in dhplupathname.ini. It creates
 * dhpluversion.ini only if it is missing, then calls dhSendPluDefault and turns the returned code
 * into a message. ScaleSetting writes the scale IP list to dhip.ini. All files are gb2312 text
 * under the application startup folder.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;

namespace AlsaTec.ElectronicScale.DaHua
{
    /// <summary>
    /// 大华电子秤下载PLU的管理类
    /// </summary>
    public class DaHuaManages : I_ScalePlu
    {
        public string DownLoad(List<string> pluList)
        {

            // FileMode.Create truncates any earlier plu.txt, so each call replaces the whole PLU
            // list rather than appending to it.
            StreamWriter writer = new StreamWriter(new FileStream(Application.StartupPath + @"\attach\ElectronicScale\dahua\plu.txt", FileMode.Create), Encoding.GetEncoding("gb2312"));
            foreach (string plu in pluList)
            {
                writer.WriteLine(plu);
            }
            writer.Flush();
            writer.Close();

            // 存储文件路径配置文件
            writer = new StreamWriter(new FileStream(Application.StartupPath + @"\dhplupathname.ini", FileMode.Create), Encoding.GetEncoding("gb2312"));
            writer.WriteLine("_PLU_PATH_\t" + Application.StartupPath + @"\attach\ElectronicScale\dahua\plu.txt");
            writer.Flush();
            writer.Close();

            // An existing version file is left untouched, so a value edited by hand survives later
            // downloads.
            if (!File.Exists(Application.StartupPath + @"\dhpluversion.ini"))
            {
                // PLU 版本配置文件
                writer = new StreamWriter(new FileStream(Application.StartupPath + @"\dhpluversion.ini", FileMode.Create), Encoding.GetEncoding("gb2312"));
                writer.WriteLine("PLU_VERSION\t3");
                writer.Flush();
                writer.Close();
            }

            // This runs only after every writer above is flushed and closed, and the native call
            // takes no arguments.
            int i = DhScalePluNet.dhSendPluDefault();
            string res = "";
            switch (i)
            {
                case 0:
                    res = "下载成功！";
                    break;
                case -1:
                    res = "连接失败";
                    break;
                case -2:
                    res = "发送后,未收到秤返回信息";
                    break;
                case -3:
                    res = "读SOCKET缓冲区失败";
                    break;
                case -4:
                    res = "IP地址转换失败";
                    break;
                case -10:
                    res = "发送后未收到正确的返回信息";
                    break;
                case 6:

                    // Code 6 reports per-line results in Return.txt. Each line is tab-separated:
                    // the first field is echoed, and a second field of "0" gives the completed
                    // message while anything else gives the failure message. For example, "A\t0"
                    // becomes "A下载完成".
                    string[] returnInfo = File.ReadAllLines(Application.StartupPath + @"\Return.txt");
                    foreach (var item in returnInfo)
                    {
                        res += item.Split('\t')[0] + (item.Split('\t')[1] == "0" ? "下载完成" : "通讯失败") + "\r\n";
                    }
                    break;
                // Any unlisted code, including a positive one other than 6, maps to the generic
                // failure message.
                default:
                    res = "通讯失败";
                    break;

            }

            return res;
        }

        public string ScaleSetting(List<string> ipList)
        {
            try
            {
                // The file is recreated on each save, so the given list replaces all previously
                // saved IPs.
                StreamWriter writer = new StreamWriter(new FileStream(Application.StartupPath + @"\dhip.ini", FileMode.Create), Encoding.GetEncoding("gb2312"));
                writer.WriteLine("秤型说明:\t1 代表\tTMBZ_5位单价条码秤\r\n\t\t2 代表\tTMBZ_6位单价条码秤\r\n\t\t3 代表\tTMA_07年新版条码秤\r\n每个IP地址后面的对应该秤秤型,以空格或Tab格开");
                writer.WriteLine("IP地址\t秤型");
                foreach (string str in ipList)
                {
                    // Every IP is tagged with scale type 3 as described in the header above, and
                    // no other type is ever written.
                    writer.WriteLine(str + "\t3");
                }
                writer.Flush();
                writer.Close();
                return "保存成功";
            }
            catch (Exception ex)
            {
                // Errors such as an unwritable folder are returned as the message text instead of
                // being thrown.
                return ex.Message;
            }
        }
    }

    /// <summary>
    /// 调用大华 电子秤 C++ API 的静态类
    /// </summary>
    public class DhScalePluNet
    {
        public const string dllName = @"\attach\ElectronicScale\dahua\DhScalePluNet.dll";

        /// <summary>
        /// 发送系统配置信息(这里只发送PLU)   根据指定路径下的DLL文件进行下载
        /// </summary>
        /// <returns>
        /// 0 成功          -1 连接失败  -2 发送后，未收到秤返回信息
        /// -3读SOCKET缓冲区失败           -4 IP地址转换失败
        /// -10发送后未收到正确的返回信息
        /// 6 下载执行成功
        /// </returns>
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int dhSendPluDefault();
    }
}
