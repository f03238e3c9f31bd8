/*
 * Queries status through a one-byte request-and-reply exchange. readDeviceStatus asks for print
 * status; only when the reply is 0x11 does it ask again for error status and map those bits to a
 * specific fault. PrinterReady makes up to three reads, retrying only on STATUS_OFFLINE.
 * checkPrintJob keeps reading for up to eight seconds until the printer stops reporting STATUS_OK.
 */
using System;
using System.Threading;

namespace AlsaTec
{
    public class IprtController : PrintController
    {
        /// <summary>
        /// Each value is sent as the third command byte, so 1 queries print status and 2 queries
        /// error status.
        /// </summary>
        enum E_QUERY_TYPE { 打印状态 = 1, 错误状态 = 2 };
        public IprtController(BasePrinter printer) : base(printer) { state = E_CONTROLL_STATE.爱印; }
        /// <summary>
        /// Returns true when send reports at least one character sent; exceptions are logged and
        /// give false.
        /// </summary>
        private bool sendQueryState(E_QUERY_TYPE type)
        {
            int t = (int)type;
            String cmd = ((char)0x10) + "" +((char)0x06) + "" + (char)t;
            bool _readSuccessful = false;
            try
            {
                _readSuccessful = sendCommand(cmd) > 0;
            }
            catch (Exception ex)
            {
                Log.WriteLog("IprtController sendQueryState():\r\n" + ex.ToString());
            }
            return _readSuccessful;
        }
        public override E_READ_DEVICE_STATUS readDeviceStatus()
        {
            E_READ_DEVICE_STATUS returnValue = E_READ_DEVICE_STATUS.STATUS_OFFLINE;
            if (!sendQueryState(E_QUERY_TYPE.打印状态))
            {
                return returnValue;
            }
            // Waits 200 ms before reading the one-byte reply.
            Thread.Sleep(200);
            byte[] readBuf;
            int readLength = printer.readStatus(out readBuf);
            if (readLength <= 0)
            {
                return returnValue;
            }
            // Any reply that is not exactly one byte, such as two queued bytes, is treated as
            // offline.
            if (readLength != 1)
            {
               return returnValue;
            }
            // A 0x11 reply triggers the second query, 0x09 means print done, and any other byte
            // counts as OK.
            if (readBuf[0] == 0x11)
            {
                //发送打印机错误状态查询命令
                if (!sendQueryState(E_QUERY_TYPE.错误状态))
                    return returnValue;

                byte[] readBuf2;
                // The error reply is read without the 200 ms wait used for the first query.
                readLength = printer.readStatus(out readBuf2);
                if (readLength == 1)
                {
                    // 0x01 is treated as no error. Otherwise bits are tested from 0x04 upward and
                    // the lowest set bit wins, so 0x0C gives STATUS_PAPEREND. A byte with none of
                    // the bits 0x04 to 0x80 set, such as 0x03, gives STATUS_ABNORMAL.
                    if (readBuf2[0] == 0x01)
                        return E_READ_DEVICE_STATUS.STATUS_OK;
                    byte status = readBuf2[0];
                    if ((status & 0x04) == 0x04)//缺纸
                        return (E_READ_DEVICE_STATUS.STATUS_PAPEREND);
                    else if ((status & 0x08) == 0x08)//开盖
                        return (E_READ_DEVICE_STATUS.STATUS_COVEROPEN);
                    else if ((status & 0x10) == 0x10)//切刀错误
                        return (E_READ_DEVICE_STATUS.STATUS_CUTTER_ERROR);
                    else if ((status & 0x20) == 0x20)//打印机过热
                        return (E_READ_DEVICE_STATUS.STATUS_OVERTEMPERATURE);
                    else if ((status & 0x40) == 0x40)//纸将尽
                        return (E_READ_DEVICE_STATUS.STATUS_PAPERNEAREND);
                    else if ((status & 0x80) == 0x80)//卡纸
                        return (E_READ_DEVICE_STATUS.STATUS_PAPERJAM);
                    else return E_READ_DEVICE_STATUS.STATUS_ABNORMAL;
                }
                else
                    return E_READ_DEVICE_STATUS.STATUS_ABNORMAL;
            }
            else if (readBuf[0] == 0x09)
            {
                return (E_READ_DEVICE_STATUS.STATUS_PRINT_DONE);
            }
            return (E_READ_DEVICE_STATUS.STATUS_OK);
        }
        public override E_READ_DEVICE_STATUS PrinterReady()
        {
            // 重试3次
            int retryTimes = 1;
            E_READ_DEVICE_STATUS status = E_READ_DEVICE_STATUS.STATUS_ABNORMAL;
            while (retryTimes <= 3)
            {
                status = readDeviceStatus();
                retryTimes++;
                // A finished-print reply also counts as ready.
                if (status == E_READ_DEVICE_STATUS.STATUS_PRINT_DONE) status = E_READ_DEVICE_STATUS.STATUS_OK;
                switch (status)
                {
                    case E_READ_DEVICE_STATUS.STATUS_OK:
                        return status;
                    case E_READ_DEVICE_STATUS.STATUS_OFFLINE:
                        // Each offline read uses up one of the three attempts. After three offline
                        // reads the loop ends and STATUS_OFFLINE is returned.
                        continue;
                    default:
                        return status;
                }
            }
            return status;
        }
        public override E_READ_DEVICE_STATUS checkPrintJob()
        {
            DateTime dtimeout = DateTime.Now.AddSeconds(8f);
            int retryTimes = 1;
            E_READ_DEVICE_STATUS status = E_READ_DEVICE_STATUS.STATUS_PRINT_UNDONE;
            // STATUS_OK here means the job is still running, so reading continues until another
            // state appears or eight seconds pass. Each read already includes a 200 ms pause.
            while (DateTime.Now.CompareTo(dtimeout) < 0)
            {
                // After three offline reads, the fourth pass returns the last status, which is
                // STATUS_OFFLINE.
                if (retryTimes > 3)
                    return status;
                status = readDeviceStatus();
                switch (status)
                {
                    case E_READ_DEVICE_STATUS.STATUS_OK:
                        break;
                    case E_READ_DEVICE_STATUS.STATUS_OFFLINE:
                        retryTimes++;
                        break;
                    default:
                        // Any other state ends the check, including STATUS_PRINT_DONE from a 0x09
                        // reply and every fault.
                        return status;
                }
            }
            // If the deadline passes while the printer still reports STATUS_OK, the job is
            // reported as STATUS_PRINT_DONE. A last STATUS_OFFLINE read is returned as it is.
            if (status == E_READ_DEVICE_STATUS.STATUS_OK)
                status = E_READ_DEVICE_STATUS.STATUS_PRINT_DONE;
            return status;
        }
    }
}
