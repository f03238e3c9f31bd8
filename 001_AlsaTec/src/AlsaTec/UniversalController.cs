/*
 * Reads status with a single three-byte query and a one-byte reply. Bit pairs 0x03 and 0x0c map to
 * near-end and paper-end; otherwise it sends the clear-stop-print command and reports OK.
 * PrinterReady treats near-end as ready and retries only offline reads, up to three reads in all.
 * checkPrintJob also makes at most three reads and reports STATUS_PRINT_DONE on the first OK.
 */
using System;
using System.Threading;

namespace AlsaTec
{
    public class UniversalController : PrintController
    {
        public UniversalController(BasePrinter printer) : base(printer) { state = E_CONTROLL_STATE.通用; }
        private bool sendQueryState()
        {
            // A send count above zero counts as success; exceptions are logged and give false.
            string cmd = ((char)0x1D) + "" + ((char)0x72) + "" + ((char)0x01);
            bool _readSuccessful = false;
            try
            {
                _readSuccessful = sendCommand(cmd) > 0; ;
            }
            catch (Exception ex)
            {
                Log.WriteLog("UniversalController sendQueryState():\r\n" + ex.ToString());
            }
            return _readSuccessful;
        }
        public override E_READ_DEVICE_STATUS readDeviceStatus()
        {
            E_READ_DEVICE_STATUS returnValue = E_READ_DEVICE_STATUS.STATUS_OFFLINE;
            if (!sendQueryState())
            {
                return returnValue;
            }
            Thread.Sleep(200);
            byte[] readBuf;
            int readLength = printer.readStatus(out readBuf);
            if (readLength <= 0)
            {
                return returnValue;
            }
            // Exactly one reply byte is required; anything else is treated as offline.
            if (readLength != 1)
            {
                return returnValue;
            }
            byte status = readBuf[0];
            // Both bits of a pair must be set, so 0x03 gives near-end but 0x01 alone does not.
            // Near-end is checked first, so 0x0F gives STATUS_PAPERNEAREND.
            if ((status & 0x03) == 0x03)//未检测到黑标
                return (E_READ_DEVICE_STATUS.STATUS_PAPERNEAREND);
            else if ((status & 0x0c) == 0x0c)
                return (E_READ_DEVICE_STATUS.STATUS_PAPEREND);
            else
            {
                // Sent on every reading that maps to OK; its result is not checked.
                ClearStopPrint();
                return (E_READ_DEVICE_STATUS.STATUS_OK);
            }
        }

        private int ClearStopPrint()
        {
            Byte[] buf = new Byte[2];
            buf[0] = 0x1b;
            buf[1] = 0x41;
            if (sendCommand(buf) != 2)
            {
                // Returns 0 on failure and 1 on success, the same values as BYController's result
                // codes.
                return 0 /*OPERATION_ERROR*/;
            }
            return 1;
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
                // Near paper end still counts as ready, so only paper end, other faults and
                // offline keep the printer from being ready.
                if (status == E_READ_DEVICE_STATUS.STATUS_PAPERNEAREND) status = E_READ_DEVICE_STATUS.STATUS_OK;
                switch (status)
                {
                    case E_READ_DEVICE_STATUS.STATUS_OK:
                        return status;
                    case E_READ_DEVICE_STATUS.STATUS_OFFLINE:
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
            // Bounded by three reads rather than by time. Offline reads are retried, and every
            // other status ends the loop.
            while (retryTimes <= 3)
            {
                retryTimes++;
                status = readDeviceStatus();
                switch (status)
                {
                    case E_READ_DEVICE_STATUS.STATUS_OK:
                        return E_READ_DEVICE_STATUS.STATUS_PRINT_DONE;
                    case E_READ_DEVICE_STATUS.STATUS_OFFLINE:
                        break;
                    default:
                        return status;
                }
            }
            // Only reached after three offline reads, so the result is STATUS_DEVTIMEOUT.
            if (status == E_READ_DEVICE_STATUS.STATUS_OK || status == E_READ_DEVICE_STATUS.STATUS_OFFLINE)
                status = E_READ_DEVICE_STATUS.STATUS_DEVTIMEOUT;
            else
                status = E_READ_DEVICE_STATUS.STATUS_PRINT_UNDONE;
            return status;
        }
    }
}
