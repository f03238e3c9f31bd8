/*
 * Loads reader and tag settings from appSettings, reads tags through a DalneVan.ESDK session and
 * writes a dish code through static RfidLib calls. OpenPort must succeed before Read or
 * ReadRawData, because it registers the tag config, opens the connection and sets IsOpen. Read
 * counts tags per value and then disposes the session. ReadRawData leaves the session open. Write
 * always drops the ESDK session first and runs its own RfidLib init, write and dispose, so the
 * next read needs OpenPort again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AlsaTec
{
    /// <summary>
    /// Wraps an DalneVan.ESDK session for reads and uses RfidLib for writes; settings are read
    /// once in the constructor, so config changes need a new instance.
    /// </summary>
    public class RfidManager : I_ZHIPAN
    {
        /// <summary>
        /// Connection parameters filled by GetSetting and passed unchanged to both the ESDK and
        /// RfidLib connection calls.
        /// </summary>
        Rfid rfids = null;
        private DalneVan.ESDK rfidEsdk = null;
        private RFIDTagConfig Tag = null;
        /// <summary>
        /// IsRFIDConn skips initialization while this is true. ReadRfid, ClosePort and WriteData
        /// reset it to false.
        /// </summary>
        private bool IsOpen = false;

        public RfidManager()
        {
            // Runs before the ESDK object is created so that rfids and Tag are populated before
            // any connect call reads them.
            GetSetting();
            rfidEsdk = new DalneVan.ESDK();
        }

        public object Read()
        {
            Dictionary<string, int> d = new Dictionary<string, int>();
            d = ReadRfid();
            return d;
        }

        public object ReadRawData()
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            d = ReadRfidAndCardNo();
            return d;
        }

        /// <summary>
        /// Returns true only when IsRFIDConn yields an empty string. An already open session
        /// returns true without reconnecting, and any failure message is discarded.
        /// </summary>
        public bool OpenPort()
        {
            string a = IsRFIDConn();
            if (string.IsNullOrEmpty(a))
                return true;
            else
                return false;
        }

        public void ClosePort()
        {
            try
            {
                // Guarded so a session already disposed by Read or Write is not disposed again;
                // exceptions from Dispose are swallowed.
                if (IsOpen)
                {
                    rfidEsdk.Dispose();
                    IsOpen = false;
                }
            }
            catch { }
        }
        public object Write(string dishCode)
        {
            return WriteData(dishCode);
        }
        /// <summary>
        /// Maps zpCommunicationMode to the reader Type code: "0" gives 2, "1" gives 0, "2" gives 1,
        /// and any other string falls back to 0.
        /// </summary>
        private int getType(string mode)
        {
            switch (mode)
            {
                case "0":
                    return 2;
                case "1":
                    return 0;
                case "2":
                    return 1;
                default:
                    return 0;
            }
        }

        private void GetSetting()
        {
            rfids = new Rfid();

            Tag = new RFIDTagConfig();

            // Re-reads appSettings from the config file so values edited since startup reach this
            // instance.
            System.Configuration.ConfigurationManager.RefreshSection("appSettings");
            rfids.Type = getType(Common.getLocalSettings("zpCommunicationMode", "0"));
            // The setting holds only the port number, so "3" becomes "COM3"; a blank value falls
            // back to COM1.
            rfids.Com = string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings["zpSerialPort"]) ? "COM1" : "COM" + System.Configuration.ConfigurationManager.AppSettings["zpSerialPort"].ToString();
            rfids.Ip = Common.getLocalSettings("zpIPAddr", "192.168.01.1");
            rfids.Port = Common.getLocalSettings("zpPortNum", "32515");
            rfids.Rate = string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings["zpBaudRate"]) ? "38400" : System.Configuration.ConfigurationManager.AppSettings["zpBaudRate"].ToString();
            rfids.Frame = string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings["frame"]) ? "8E1" : System.Configuration.ConfigurationManager.AppSettings["frame"].ToString();//7E1 8N1
            // Convert.ToByte throws on a non-numeric value or one above 255, which fails the
            // constructor.
            Tag.Secno = string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings["Secno"]) ? (byte)0 : Convert.ToByte(System.Configuration.ConfigurationManager.AppSettings["Secno"]);
            Tag.Blkno = string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings["Blkno"]) ? (byte)2 : Convert.ToByte(System.Configuration.ConfigurationManager.AppSettings["Blkno"]);
            Tag.BlkLen = string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings["BlkLen"]) ? (byte)2 : Convert.ToByte(System.Configuration.ConfigurationManager.AppSettings["BlkLen"]);
            Tag.Verifylen = string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings["Verifylen"]) ? (byte)4 : Convert.ToByte(System.Configuration.ConfigurationManager.AppSettings["Verifylen"]);
            Tag.Verifybklno = string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings["Verifybklno"]) ? (byte)1 : Convert.ToByte(System.Configuration.ConfigurationManager.AppSettings["Verifybklno"]);
            Tag.Ifencrypt = true;
        }

        private string IsRFIDConn()
        {
            if (!IsOpen)
            {
                // The tag layout is registered before the connection opens. Either failure returns
                // a non-empty message and leaves IsOpen false, so the next call retries both
                // steps.
                if (!rfidEsdk.InitRFIDTagConfig(Tag.Secno, Tag.Blkno, Tag.BlkLen, Tag.Verifylen, Tag.Verifybklno))
                {
                    return "初始化参数失败";
                }
                if (!rfidEsdk.InitRFIDConn(rfids.Type, rfids.Ip, rfids.Port, rfids.Com, rfids.Rate, rfids.Frame))
                {
                    return "连接失败";
                }
                IsOpen = true;
            }
            return "";

        }

        private Dictionary<string, int> ReadRfid()
        {
            Dictionary<string, int> map = new Dictionary<string, int>();
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            try
            {
                if (rfidEsdk.TryReadRFTag(out list))
                {
                    if (list.Count > 0)
                    {
                        // Groups entries by value so each distinct value is counted; three tags
                        // with value "X12345YY" give key "12345" with count 3.
                        var lookup = list.ToLookup(x => x.Value);
                        foreach (IGrouping<string, KeyValuePair<string, string>> group in lookup)
                        {
                            // Values shorter than 6 characters make Substring throw. Two distinct
                            // values sharing characters 1 to 5 make Add throw on the duplicate
                            // key.
                            map.Add(group.Key.Substring(1, 5), group.ToList().Count);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Reached only when nothing was thrown; after this, the next Read must go through
            // OpenPort again.
            rfidEsdk.Dispose();
            IsOpen = false;
            return map;

        }

        private Dictionary<string, string> ReadRfidAndCardNo()
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            try
            {
                if (rfidEsdk.TryReadRFTag(out list))
                {
                    if (list.Count > 0)
                    {
                        foreach (KeyValuePair<string, string> item in list)
                        {
                            // Keyed by each entry's Key, so a repeated Key makes Add throw. Unlike
                            // ReadRfid, the session stays open.
                            map.Add(item.Key, item.Value.Substring(1, 5));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return map;
        }

        private object WriteData(string dishCode)
        {
            // The ESDK session is dropped before RfidLib opens its own connection.
            IsOpen = false;
            try
            {
                rfidEsdk.Dispose();
            }
            catch (Exception)
            {

            }
            // RfidLib reports success as 0. On any nonzero result it is released with Dis_pose
            // before the message is returned.
            if (RfidLib.InitRFIDTagConfig(Tag.Secno, Tag.Blkno, Tag.BlkLen, Tag.Verifylen, Tag.Verifybklno, false) != 0)
            {
                RfidLib.Dis_pose();
                return "初始化参数失败";
            }
            if (RfidLib.InitRFIDConn(rfids.Type, rfids.Ip, rfids.Port, rfids.Com, rfids.Rate, rfids.Frame) != 0)
            {
                RfidLib.Dis_pose();
                return "连接失败";

            }
            string increaseInfo;
            // Left-pads to six characters and appends "01", so "123" becomes "00012301"; longer
            // codes are not truncated.
            string Dish = dishCode.PadLeft(6, '0') + "01";
            IntPtr ptr = RfidLib.TryWriteRFTag(Dish);
            // The native string is read before Dis_pose releases the library, and is returned as
            // the write result.
            increaseInfo = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ptr);
            RfidLib.Dis_pose();
            return increaseInfo;
        }
    }

}
