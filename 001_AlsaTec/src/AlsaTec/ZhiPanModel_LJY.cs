/*
 * Connects to a tag reader through a native library and turns its inventory output into tag codes.
 * The LJYZNManages constructor reads settings from appSettings once into a ComSet. OpenPort then
 * opens a serial, network or USB link and stores the returned handle in frmcomportindex. Every
 * later inventory, write and close call passes that handle back to the library, together with the
 * shared reader address fComAdr. Read and ReadRawData run repeated inventory passes, split the
 * returned byte buffer into paired records, and reduce them to counts per code or to a
 * record-to-code map. Write reads first and then writes the given hex content to each tag found.
 */
using System.Runtime.InteropServices;
using System;
using System.Text;
using System.Configuration;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
namespace AlsaTec
{
    /// <summary>
    /// Connection and inventory settings filled by GetSetting; OpenPort selects the transport from
    /// OpenPort, and the read loops take their pass count and antenna from SeekCardCnt and InANT.
    /// </summary>
    public class ComSet
    {
        /// <summary>
        /// 0 opens a serial port, 1 a network port, and any other value a USB port.
        /// </summary>
        public int OpenPort { get; set; }
        public int ComPort { get; set; }
        public string TCPIP { get; set; }
        /// <summary>
        /// Kept as text and converted with int.Parse only when the network transport is opened, so
        /// a non-numeric value throws there rather than at load time.
        /// </summary>
        public string PortID { get; set; }
        /// <summary>
        /// Stays 0 unless the zpInAnt setting is "1" to "4"; it is passed to the library unchanged
        /// on each inventory pass.
        /// </summary>
        public byte InANT { get; set; }
        public int RFPower { get; set; }
        /// <summary>
        /// Holds the library's baud index chosen in GetSetting, not the baud rate itself.
        /// </summary>
        public byte BaudRate { get; set; }
        /// <summary>
        /// Number of inventory passes per read; 0 or a negative value skips the loop and yields an
        /// empty result.
        /// </summary>
        public int SeekCardCnt { get; set; }

    }
    #region 智盘dll
    /// <summary>
    /// Static P/Invoke entry points into the native reader library; each returns a status code that
    /// GetReturnCodeDesc can turn into text.
    /// </summary>
    public class LJYZN403
    {
        /// <summary>
        /// The single library every declaration below binds to with StdCall; it must be loadable at
        /// run time, or the first call throws DllNotFoundException.
        /// </summary>
        public const string dllName = "LJYZN-403.dll";
        /// <summary>
        /// 打开串口
        /// </summary>
        /// <param name="Port">串口号</param>
        /// <param name="ComAddr">设备读写器地址</param> 
        /// <param name="Baud">波特率索引号</param>
        /// <param name="PortHandle">返回操作句柄</param>
        /// <returns>返回操作执行状态</returns>
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenComPort(int Port, ref byte ComAddr, byte Baud, ref int PortHandle);
        
        /// <summary>
        /// 关闭指定串口
        /// </summary>
        /// <param name="FrmHandle">串口句柄</param>
        /// <returns>返回操作执行状态</returns>
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int CloseSpecComPort(int FrmHandle);
        
        /// <summary>
        /// 打开网络端口
        /// </summary>
        /// <param name="Port">网络端口号</param>
        /// <param name="IPaddr">读写器IP地址</param>
        /// <param name="ComAddr">设备读写器地址</param>
        /// <param name="PortHandle">返回操作句柄</param>
        /// <returns>返回操作执行状态</returns>
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenNetPort(int Port, string IPaddr, ref byte ComAddr, ref int PortHandle);
        
        /// <summary>
        /// 关闭网络端口
        /// </summary>
        /// <param name="FrmHandle">已打开的网络端口句柄</param>
        /// <returns>返回操作执行状态</returns>
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int CloseNetPort(int FrmHandle);
        
        /// <summary>
        /// 打开USB端口
        /// </summary>
        /// <param name="ComAddr">设备读写器地址</param>
        /// <param name="PortHandle">返回操作句柄</param>
        /// <returns>返回操作执行状态</returns>
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenUSBPort(ref Byte ComAddr, ref Int32 PortHandle);
        /// <summary>
        /// 设置设备读写器是否自动发出蜂鸣提示
        /// </summary>
        /// <param name="ComAdr">设备读写器地址</param>
        /// <param name="BeepEn">设置码</param>
        /// <param name="frmComPortindex">端口号或句柄</param>
        /// <returns>返回操作执行状态</returns>
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetBeepNotification(ref byte ComAdr, byte BeepEn, Int32 frmComPortindex);

        /// <summary>
        /// 设置天线复用
        /// </summary>
        /// <param name="ComAdr">设备读写器地址</param>
        /// <param name="Ant">设备循环检查天线</param> 
        /// <param name="FrmHandle">端口号或句柄</param> 
        /// <returns>返回操作执行状态</returns>
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetAntennaMultiplexing(ref byte[] ComAdr, byte Ant, int FrmHandle);
        /// <summary>
        /// 设置射频输出功率
        /// </summary>
        /// <param name="ComAdr">设备读写器地址</param> 
        /// <param name="powerDbm">功率值</param> 
        /// <param name="frmComPortindex">端口号或句柄</param> 
        /// <returns>返回操作执行状态</returns>
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetRfPower(ref Byte ComAdr, Byte powerDbm, Int32 frmComPortindex);

        /// <summary>
        /// 设备工作模式
        /// </summary>
        /// <param name="ComAdr">设备读写器地址</param> 
        /// <param name="ReadMode">模式（answer or active）</param> 
        /// <param name="frmComPortindex">端口号或句柄</param> 
        /// <returns>返回操作执行状态</returns>
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetReadMode(ref byte ComAdr, byte ReadMode, int frmComPortindex);
        /// <summary>
        /// 读取读写器参数
        /// </summary>
        /// <param name="ComAdr">读写器地址</param>
        /// <param name="VersionInfo">固件版本</param>
        /// <param name="ReaderType">读写器型号</param>
        /// <param name="TrType">支持的协议</param>
        /// <param name="dmaxfre">最大频率</param>
        /// <param name="dminfre">最小频率</param>
        /// <param name="powerdBm">功率</param>
        /// <param name="ScanTime">盘点扫描时间</param>
        /// <param name="Ant">天线检查</param>
        /// <param name="BeepEn">蜂鸣器</param>
        /// <param name="OutputRep">GPIO1，GPIO2, StateFlag</param>
        /// <param name="CheckAnt">天线</param>
        /// <param name="FrmHandle">端口号或句柄</param>
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetReaderInformation(ref byte ComAdr, byte[] VersionInfo, ref byte ReaderType, ref byte TrType, ref byte dmaxfre, ref byte dminfre, ref byte powerdBm, ref byte ScanTime, ref byte Ant, ref byte BeepEn, ref byte OutputRep, ref byte CheckAnt, int FrmHandle);

        /// <summary>
        /// 标签盘点命令
        /// </summary>
        /// <param name="ComAdr"></param>读卡器地址
        /// <param name="QValue"></param>Q值设置
        /// <param name="Session"></param>s0，s1，s2，s3
        /// <param name="MaskMem">掩码存储区</param>
        /// <param name="MaskAdr"></param>掩码起始地址,Mask address
        /// <param name="MaskLen"></param>掩码长度,位为单位
        /// <param name="MaskData"></param>掩码内容,Mask MaskData content
        /// <param name="MaskFlag"></param>Mask flag 0:close mask flag;01 enable mask flag
        /// <param name="ReadMem"></param>Read Block select 0:EPC 1:TID 2:User
        /// <param name="ReadAdr">读取起始地址</param>
        /// <param name="ReadLen">读取长度，以字为单位</param>
        /// <param name="Psd">访问密码</param>
        /// <param name="Target">Target的值</param>
        /// <param name="InAnt">天线号 </param>
        /// <param name="Scantime"></param>扫描时间设置，提高扫描时间可以提高标签响应率
        /// <param name="FastFlag"></param>快速模式标志，1,则支持快速模式，0不支持
        /// <param name="pEPCList">epc数据</param>
        /// <param name="Ant">读取到标签的天线ID</param>
        /// <param name="Totallen"></param>长度
        /// <param name="CardNum">卡片数量</param>
        /// <param name="frmComPortindex"></param>端口号或句柄
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int InventoryMix_G2(ref byte ComAdr, byte QValue, byte Session, byte MaskMem, byte[] MaskAdr, byte MaskLen, byte[] MaskData, byte MaskFlag, byte ReadMem, byte[] ReadAdr, byte ReadLen, byte[] Psd, byte Target, byte InAnt, byte Scantime, byte FastFlag, byte[] pEPCList, ref byte Ant, ref int Totallen, ref int CardNum, int frmComPortindex);

        /// <summary>
        /// Writes words to a tag whose EPC is given as bytes; WriteInventory fills the counts,
        /// memory bank and word pointer with fixed values and receives a tag-level code through
        /// errorcode.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int WriteData_G2(ref byte ComAdr, byte[] EPC, byte WNum, byte ENum, byte Mem, byte WordPtr, byte[] Wdt, byte[] Password, byte MaskMem, byte[] MaskAdr, byte MaskLen, byte[] MaskData,ref int errorcode, int frmComPortindex);
    }

    #endregion
    /// <summary>
    /// Adapts the native library to I_ZHIPAN. State shared across calls lives in instance fields,
    /// so one instance should be opened, used and closed in that order.
    /// </summary>
    public class LJYZNManages : I_ZHIPAN
    {
        /// <summary>
        /// Handle returned by the open call; it stays 0 until OpenPort succeeds, and every read,
        /// write and close call passes it.
        /// </summary>
        public int frmcomportindex { get; set; }
        public ComSet ComSetting { set; get; }
        //通讯地址
        byte fComAdr = 255;
        /// <summary>
        /// 掩码存储区
        /// </summary>
        byte MaskMem = 0;
        /// <summary>
        /// This and the following fields are fixed inventory and write parameters shared by the
        /// read methods and WriteInventory; with MaskLen and MaskFlag at 0 the mask buffers are
        /// passed but carry no length.
        /// </summary>
        byte[] MaskAdr = new byte[2];
        byte MaskLen = 0;
        byte[] MaskData = new byte[100];
        byte MaskFlag = 0;
        byte Qvalue = 4;
        byte Session = 0;
        byte Target = 16;
        byte ReadLen = 8;
        byte ReadMem = 2;
        /// <summary>
        /// Start address handed to every inventory pass, together with ReadMem 2 and ReadLen 8.
        /// </summary>
        byte[] ReadAdr = { 0, 2 };
        /// <summary>
        /// Eight zero bytes passed as the access password to both inventory and write calls.
        /// </summary>
        byte[] pad = new byte[8];
        public LJYZNManages()
        {
            // Settings are loaded only here, so configuration edits made later reach a new
            // instance only; a null result leaves OpenPort to report the failure.
            ComSetting = GetSetting();
        }
        /// <summary>
        /// 连接端口
        /// </summary>
        public bool OpenPort()
        {
            //连接智盘
            string result = "连接智盘成功";
            // Both start at -1, so a status stays non-zero unless an open call sets it to 0.
            int frmPort = -1, cmdRet = -1;//frmComPortindex端口号或句柄
            // GetSetting returns null when any setting fails to parse; this branch turns that into
            // a logged failure instead of a NullReferenceException.
            if (object.Equals(null, ComSetting))
            {
                result = "连接读智盘失败，失败原因：智盘设置不正确！ ";
                Log.WriteLog("LJYZNManages OpenComPort():\r\n" + result);
                return false;
            }
            // PortID is parsed here, so a non-numeric port number throws FormatException out of
            // OpenPort instead of returning false.
            if (ComSetting.OpenPort == 0)
                cmdRet = LJYZN403.OpenComPort(ComSetting.ComPort, ref fComAdr, ComSetting.BaudRate, ref frmPort);
            else if (ComSetting.OpenPort == 1)
                cmdRet = LJYZN403.OpenNetPort(int.Parse(ComSetting.PortID), ComSetting.TCPIP, ref fComAdr, ref frmPort);
            else cmdRet = LJYZN403.OpenUSBPort(ref fComAdr, ref frmPort);
            // Status 0 is the only open result treated as success.
            if (cmdRet == 0)
            {
                frmcomportindex = frmPort;
                // RFPower is cast to byte, so a configured value above 255 wraps around; for
                // example 300 becomes 44. The power status lands in cmdRet, but the method returns
                // true once the port is open.
                cmdRet = LJYZN403.SetRfPower(ref fComAdr, (byte)ComSetting.RFPower, frmPort);
                return true;
            }
            // GetReturnCodeDesc returns an empty string for unlisted codes, so the log line can
            // end without a reason.
            result = "连接读智盘失败，失败原因： " + GetReturnCodeDesc(cmdRet);
            Log.WriteLog("LJYZNManages OpenComPort():\r\n" + result);
            return false;
        }
        /// <summary>
        /// 关闭端口
        /// </summary>
        public void ClosePort()
        {
            // The close call is picked by the same OpenPort value that chose the open call; the
            // last two branches both call CloseNetPort.
            if (ComSetting.OpenPort == 0)
                LJYZN403.CloseSpecComPort(frmcomportindex);
            else if (ComSetting.OpenPort == 1)
                LJYZN403.CloseNetPort(frmcomportindex);
            else LJYZN403.CloseNetPort(frmcomportindex);
        }
        /// <summary>
        /// 读卡，卡所有的EPC进行叠加处理
        /// </summary>
        public object Read()
        {
            // Returns counts keyed by the short code, because allEPC keeps its default of false.
            return ReadInventoryMix();
        }
        /// <summary>
        /// 读取未处理的卡
        /// </summary>
        public object ReadRawData()
        {
            // Returns a map from each record's key data to its code, without counting.
            return ReadInventoryMixAndCard();
        }
        /// <summary>
        /// 写智盘
        /// </summary>
        public object Write(string dishCode)
        {
            // Returns WriteInventory's string: the written tag keys separated by commas, or a
            // failure text.
            return WriteInventory(dishCode);
        }
        /// <summary>
        /// 读取智盘卡信息
        /// </summary>
        /// <param name="allEPC">默认只返回16进制数字转换后的12位流水数据，该参数等于true则返回卡完整值
        /// 默认只返回12位流水数据，该参数等于true则返回卡完整值(有些智盘EPC后4位扇区密码错误，默认不返回)</param>
        public Dictionary<string, int> ReadInventoryMix(bool allEPC = false)
        {
            // Final result: each code with the number of distinct key records that resolved to it.
            Dictionary<string, int> rtn = new Dictionary<string, int>();
            // Key data from the second record of each pair mapped to data from the first; it
            // collects entries across all passes, so a tag seen in several passes is counted once.
            Dictionary<string, string> rtnString = new Dictionary<string, string>();//返回字符串
            for (int i = 0; i < ComSetting.SeekCardCnt; i++)
            {
                int cardNum = 0;
                byte inventory_scan_time = System.Convert.ToByte(20); byte FastFlag = 0;
                // A fresh 50000-byte buffer on each pass; only the first Totallen bytes are copied
                // and parsed.
                byte[] EPCList = new byte[50000]; byte ainID = 0; int Totallen = 0;
                int result = LJYZN403.InventoryMix_G2(ref fComAdr, Qvalue, this.Session, MaskMem, MaskAdr, MaskLen, MaskData, MaskFlag, ReadMem, ReadAdr, ReadLen, pad, Target, ComSetting.InANT, inventory_scan_time, FastFlag, EPCList, ref ainID, ref Totallen, ref cardNum, frmcomportindex);
                string EPCadd = "";
                int epcAddrss = 0;
                // Besides 0x01 and 0x02, 0x26 is also accepted; GetReturnCodeDesc describes 0x26
                // as success and the other two as inquiry-time outcomes. Any other status skips
                // parsing for this pass.
                if (result == 0x01 || result == 0x02 || result == 0x26)
                {
                    byte[] tmpRStr = new byte[Totallen];
                    Array.Copy(EPCList, tmpRStr, Totallen);
                    // Each byte becomes two hex characters, so byte offset k in tmpRStr is
                    // character offset 2k in EPCadd.
                    EPCadd = ByteArrayToHexString(tmpRStr);
                    epcAddrss = 0;
                    int epcLength = 0;
                    // Records are consumed in pairs, so each iteration reads two records; with an
                    // odd cardNum the last record is left unread.
                    for (int j = 0; j < cardNum / 2; j++)
                    {
                        // Each record is one leading byte, one length byte L, L data bytes and one
                        // trailing byte, so it spans L+3 bytes. For L=10 it spans 13 bytes, or 26
                        // hex characters.
                        epcLength = tmpRStr[epcAddrss + 1];
                        string hex = EPCadd.Substring(epcAddrss * 2, epcLength * 2 + 6);
                        //绝大部分长度为10个字节
                        string data10 = hex.Substring(4, hex.Length - 6);//去除长度、PC值、CRC
                        int dataTmp = System.Convert.ToInt32(hex.Substring(hex.Length - 2, 2), 16);
                        int rssi = System.Convert.ToInt32(hex.Substring(0, 2), 16);
                        // Moves to the next record: from 0, with L=10, the next record starts at
                        // byte 13.
                        epcAddrss = epcAddrss + epcLength + 3;
                        epcLength = tmpRStr[epcAddrss + 1];
                        hex = EPCadd.Substring(epcAddrss * 2, epcLength * 2 + 6);
                        string data12 = hex.Substring(4, hex.Length - 6);//去除长度、PC值、CRC
                        dataTmp = System.Convert.ToInt32(hex.Substring(hex.Length - 2, 2), 16);
                        rssi = System.Convert.ToInt32(hex.Substring(0, 2), 16);
                        epcAddrss = epcAddrss + epcLength + 3;
                        // The first value seen for a key is kept, and later duplicates are
                        // ignored.
                        if (!rtnString.ContainsKey(data12))
                        {
                            rtnString.Add(data12, data10);
                        }
                    }
                }
                Thread.Sleep(30);//智盘停一下
            }
            //叠加计算
            foreach (var d in rtnString)
            {
                string code = d.Value;
                // With allEPC true the whole first-record hex is used as the code. WriteInventory
                // depends on this, because it converts the codes back to EPC bytes.
                if (!allEPC)
                {
                    // Takes hex characters 4 to 11, that is data bytes 2 to 5. The first of these
                    // characters gives the code length n, and the code is the last n of the 8
                    // characters. For "40001234", n is 4 and the code is "1234". A non-digit first
                    // character makes int.Parse throw, and n of 9 makes Substring throw.
                    code = d.Value.Substring(4, 8);
                    int n = int.Parse(code.Substring(0, 1));
                    code = code.Substring(8 - n, n);
                }
                // Different key records that share a short code add up here; two such records give
                // a count of 2.
                if (rtn.ContainsKey(code))
                    rtn[code]++;
                else rtn.Add(code, 1);
            }
            return rtn;
        }
        /// <summary>
        /// 读取智盘的原生卡数据
        /// </summary>
        public Dictionary<string, string> ReadInventoryMixAndCard(bool allEPC = false)
        {
            // Unlike ReadInventoryMix, the result keeps one entry per distinct key, so codes are
            // not merged.
            Dictionary<string, string> rtn = new Dictionary<string, string>();
            Dictionary<string, string> rtnString = new Dictionary<string, string>();//返回字符串
            for (int i = 0; i < ComSetting.SeekCardCnt; i++)
            {
                int cardNum = 0;
                byte inventory_scan_time = System.Convert.ToByte(20); byte FastFlag = 0;
                byte[] EPCList = new byte[50000]; byte ainID = 0; int Totallen = 0;
                int result = LJYZN403.InventoryMix_G2(ref fComAdr, Qvalue, this.Session, MaskMem, MaskAdr, MaskLen, MaskData, MaskFlag, ReadMem, ReadAdr, ReadLen, pad, Target, ComSetting.InANT, inventory_scan_time, FastFlag, EPCList, ref ainID, ref Totallen, ref cardNum, frmcomportindex);
                string EPCadd = "";
                int epcAddrss = 0;
                if (result == 0x01 || result == 0x02 || result == 0x26)
                {
                    byte[] tmpRStr = new byte[Totallen];
                    Array.Copy(EPCList, tmpRStr, Totallen);
                    EPCadd = ByteArrayToHexString(tmpRStr);
                    epcAddrss = 0;
                    int epcLength = 0;
                    // The pair parsing matches ReadInventoryMix: the second record of each pair is
                    // the key and the first supplies the value.
                    for (int j = 0; j < cardNum / 2; j++)
                    {
                        epcLength = tmpRStr[epcAddrss + 1];
                        string hex = EPCadd.Substring(epcAddrss * 2, epcLength * 2 + 6);
                        //绝大部分长度为10个字节
                        string data10 = hex.Substring(4, hex.Length - 6);//去除长度、PC值、CRC
                        int dataTmp = System.Convert.ToInt32(hex.Substring(hex.Length - 2, 2), 16);
                        int rssi = System.Convert.ToInt32(hex.Substring(0, 2), 16);
                        epcAddrss = epcAddrss + epcLength + 3;
                        epcLength = tmpRStr[epcAddrss + 1];
                        hex = EPCadd.Substring(epcAddrss * 2, epcLength * 2 + 6);
                        string data12 = hex.Substring(4, hex.Length - 6);//去除长度、PC值、CRC
                        dataTmp = System.Convert.ToInt32(hex.Substring(hex.Length - 2, 2), 16);
                        rssi = System.Convert.ToInt32(hex.Substring(0, 2), 16);
                        epcAddrss = epcAddrss + epcLength + 3;
                        if (!rtnString.ContainsKey(data12))
                        {
                            rtnString.Add(data12, data10);
                        }
                    }
                }
                Thread.Sleep(30);//智盘停一下
            }
            //叠加计算
            foreach (var d in rtnString)
            {
                string code = d.Value;
                if (!allEPC)
                {
                    code = d.Value.Substring(4, 8);
                    int n = int.Parse(code.Substring(0, 1));
                    code = code.Substring(8 - n, n);
                }
                // Add cannot meet a duplicate here, because rtnString keys are already distinct.
                rtn.Add(d.Key, code);
            }
            return rtn;
        }
        /// <summary>
        /// 往智盘写入数据
        /// </summary>
        public string WriteInventory(string DishID)
        {
            // Stays empty when tags were read but no write returned 0, so callers must treat "" as
            // failure as well.
            string rtn = "";//空返回失败
            //先读卡，然后才能写卡
            Dictionary<string, int> cardSet = ReadInventoryMix(true);
            // ReadInventoryMix never returns null, so this branch is taken when no tag was parsed
            // in any pass.
            if (cardSet == null || cardSet.Count < 1)
                return "读卡失败";
            // DishID must be even-length hex; spaces are removed first, and an odd length makes
            // the conversion throw at its last character.
            byte[] content = HexStringToByteArray(DishID);
            byte[] password = new byte[320];
            int errorcode = 0;
            foreach (var d in cardSet)
            {
                byte[] EPC = HexStringToByteArray(d.Key);
                // The same content is written to each tag, with the fixed write parameters and the
                // zero password in pad; errorcode is overwritten on each call, so only the last
                // tag's value remains.
                int result = LJYZN403.WriteData_G2(ref fComAdr, EPC, 0x02, (byte)0x01, 0x01, 0x02, content, pad, MaskMem, MaskAdr, MaskLen, MaskData, ref errorcode, frmcomportindex);
                if (result == 0)
                {
                    // Builds a list such as "0A1B,0C2D," with a trailing comma after each key that
                    // was written.
                    rtn += d.Key + ",";
                }
            }
            return rtn;
        }
        #region 附属方法
        /// <summary>
        /// Maps a library status to text; 0x00 and 0x26 both mean success, and any unlisted code
        /// gives an empty string.
        /// </summary>
        public static string GetReturnCodeDesc(int cmdRet)
        {
            switch (cmdRet)
            {
                case 0x00:
                case 0x26:
                    return "操作成功";
                case 0x01:
                    return "询查时间结束前返回";
                case 0x02:
                    return "指定的询查时间溢出";
                case 0x03:
                    return "本条消息之后，还有消息";
                case 0x04:
                    return "读写模块存储空间已满";
                case 0x05:
                    return "访问密码错误";
                case 0x09:
                    return "销毁密码错误";
                case 0x0A:
                    return "销毁密码不能为全0";
                case 0x0B:
                    return "电子标签不支持该命令";
                case 0x0C:
                    return "对该命令，访问密码不能为全0";
                case 0x0D:
                    return "电子标签已经被设置了读保护，不能再次设置";
                case 0x0E:
                    return "电子标签没有被设置读保护，不需要解锁";
                case 0x10:
                    return "有字节空间被锁定，写入失败";
                case 0x11:
                    return "不能锁定";
                case 0x12:
                    return "已经锁定，不能再次锁定";
                case 0x13:
                    return "参数保存失败,但设置的值在读写模块断电前有效";
                case 0x14:
                    return "无法调整";
                case 0x15:
                    return "询查时间结束前返回";
                case 0x16:
                    return "指定的询查时间溢出";
                case 0x17:
                    return "本条消息之后，还有消息";
                case 0x18:
                    return "读写模块存储空间已满";
                case 0x19:
                    return "电子不支持该命令或者访问密码不能为0";
                case 0x1A:
                    return "标签自定义功能执行错误";
                case 0xF8:
                    return "检测天线错误";
                case 0xF9:
                    return "命令执行出错";
                case 0xFA:
                    return "有电子标签，但通信不畅，无法操作";
                case 0xFB:
                    return "无电子标签可操作";
                case 0xFC:
                    return "电子标签返回错误代码";
                case 0xFD:
                    return "命令长度错误";
                case 0xFE:
                    return "不合法的命令";
                case 0xFF:
                    return "参数错误";
                case 0x30:
                    return "通讯错误";
                case 0x31:
                    return "CRC校验错误";
                case 0x32:
                    return "返回数据长度有错误";
                case 0x33:
                    return "通讯繁忙，设备正在执行其他指令";
                case 0x34:
                    return "繁忙，指令正在执行";
                case 0x35:
                    return "端口已打开";
                case 0x36:
                    return "端口已关闭";
                case 0x37:
                    return "无效句柄";
                case 0x38:
                    return "无效端口";
                case 0xEE:
                    return "命令代码错误";
                default:
                    return "";
            }
        }
        /// <summary>
        /// 获取错误状态描述
        /// </summary>
        /// <param name="cmdRet">错误状态码</param>
        private string GetErrorCodeDesc(int cmdRet)
        {
            // Maps a tag-level error code to text; unlisted codes give an empty string.
            switch (cmdRet)
            {
                case 0x00:
                    return "其它错误";
                case 0x3:
                    return "存储器超限或不被支持的PC值";
                case 0x04:
                    return "存储器锁定";
                case 0x0B:
                    return "电源不足";
                case 0x0F:
                    return "非特定错误";
                default:
                    return "";
            }
        }
        /// <summary>
        /// 16进制字符串格式 转换字节
        /// </summary>
        private static byte[] HexStringToByteArray(string s)
        {
            // Two characters make one byte, so "0A FF" becomes {0x0A, 0xFF}.
            s = s.Replace(" ", "");
            byte[] buffer = new byte[s.Length / 2];
            for (int i = 0; i < s.Length; i += 2)
                buffer[i / 2] = (byte)Convert.ToByte(s.Substring(i, 2), 16);
            return buffer;
        }
        /// <summary>
        /// 字符转换16进制格式
        /// </summary>
        static string ByteArrayToHexString(byte[] data)
        {
            // Each byte becomes two uppercase hex digits, so {0x0A, 0xFF} gives "0AFF"; the
            // capacity is only an initial size hint.
            StringBuilder sb = new StringBuilder(data.Length * 3);
            foreach (byte b in data)
                sb.Append(Convert.ToString(b, 16).PadLeft(2, '0'));
            return sb.ToString().ToUpper();
        }
        private int getType(string mode)
        {
            // Throws on non-numeric text; GetSetting catches this and returns null.
            return int.Parse(mode);
        }
        #endregion
        public ComSet GetSetting()
        {
            try
            {
                ComSet cs = new ComSet();
                // Forces the next read of appSettings to come from the configuration file rather
                // than from the cached copy.
                ConfigurationManager.RefreshSection("appSettings");
                // Defaults when a key is blank: transport 0, serial port 0, power 20 and one
                // inventory pass. Network address and port come from Common.getLocalSettings with
                // their own defaults.
                cs.OpenPort = string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["zpCommunicationMode"]) ? 0 : getType(ConfigurationManager.AppSettings["zpCommunicationMode"]);
                cs.ComPort = string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["zpSerialPort"]) ? 0 : System.Convert.ToInt32(ConfigurationManager.AppSettings["zpSerialPort"].ToString());//串口号
                cs.TCPIP = Common.getLocalSettings("zpIPAddr", "192.168.0.1");
                cs.PortID = Common.getLocalSettings("zpPortNum", "32515");
                cs.RFPower = string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["zpOutputPower"]) ? 20 : System.Convert.ToInt32(ConfigurationManager.AppSettings["zpOutputPower"].ToString());//输出功率 20dbm
                string rate = string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["zpBaudRate"]) ? "" : ConfigurationManager.AppSettings["zpBaudRate"].ToString();
                // Turns the configured rate into the library's baud index; "57600" and any
                // unrecognised or blank value both give 0x05.
                switch (rate)
                {
                    case "9600":
                        cs.BaudRate = 0x00;//波特率
                        break;
                    case "19200":
                        cs.BaudRate = 0x01;
                        break;
                    case "38400":
                        cs.BaudRate = 0x02;
                        break;
                    case "57600":
                        cs.BaudRate = 0x05;
                        break;
                    case "115200":
                        cs.BaudRate = 0x06;
                        break;
                    default:
                        cs.BaudRate = 0x05;
                        break;
                }
                string ant = string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["zpInAnt"]) ? "" : ConfigurationManager.AppSettings["zpInAnt"].ToString();
                // Any value other than "1" to "4" leaves InANT at its default of 0.
                switch (ant)
                {
                    case "1":
                        cs.InANT = 0x80;//天线1
                        break;
                    case "2":
                        cs.InANT = 0x81;//天线2
                        break;
                    case "3":
                        cs.InANT = 0x82;//天线3
                        break;
                    case "4":
                        cs.InANT = 0x83;//天线4
                        break;
                }
                cs.SeekCardCnt = string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["zpSeekCardCnt"]) ? 1 : System.Convert.ToInt32(ConfigurationManager.AppSettings["zpSeekCardCnt"].ToString());//读卡次数
                return cs;
            }
            catch (Exception err)
            {
                // Any parse failure above ends here; the caller gets null, and OpenPort then
                // reports that the settings are incorrect.
                Log.WriteLog("JavaScriptInterop GetSetting():\r\n" + err.ToString());
                return null;
            }
        }
    }
}
