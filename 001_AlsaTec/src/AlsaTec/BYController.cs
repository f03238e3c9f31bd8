/*
 * Drives printers whose status arrives as four-byte automatic status-back records. Each status
 * read first sends the cmdASB command, then decodes the last complete record of the reply into one
 * E_READ_DEVICE_STATUS value. PrinterReady loops on readDeviceStatus for up to eight seconds. When
 * the printer reports a stopped or unfinished job, it sends one of three recovery commands and
 * then reads the status again. checkPrintJob polls every 50 ms for up to eight seconds and scans
 * every record in each reply. cmdASB is virtual, so a subclass can change the command while
 * reusing all the decoding here.
 */
using System;
using System.Threading;

namespace AlsaTec
{
    public class BYController : PrintController
    {

        /// <summary>
        /// Return codes of the recovery senders below, which PrinterReady compares against
        /// OPERATION_ERROR.
        /// </summary>
        public static int OPERATION_OK = 1;        //操作成功
        public static int OPERATION_ERROR = 0;					//操作失败
        public static int OPERATION_TIMEOUT = -1;		//操作超时
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="printer">底层控制器 </param>
        public BYController(BasePrinter printer) : base(printer) { state = E_CONTROLL_STATE.新北洋; }
        /// <summary>
        /// 检查打印机状态
        /// 默认超时时间8秒 内重试打印机
        /// </summary>
        public override E_READ_DEVICE_STATUS PrinterReady()
        {
            // 重试3次
            int retryTimes = 0;
            // Deadline for the whole readiness check; each pass through the loop issues a fresh
            // status read.
            DateTime dtimeout = DateTime.Now.AddSeconds(8f);
            // The starting value only matters if the deadline has already passed before the first
            // read. In that case the loop is skipped and the method falls through to the timeout
            // check.
            E_READ_DEVICE_STATUS status = E_READ_DEVICE_STATUS.STATUS_ABNORMAL;
            // The loop keeps running past the deadline while the last status is STATUS_OFFLINE.
            // The offline counter below limits that case to three offline reads.
            while (DateTime.Now.CompareTo(dtimeout) < 0 || status == E_READ_DEVICE_STATUS.STATUS_OFFLINE)
            {
                status = readDeviceStatus();
                // Terminal states go back to the caller as they are, and STATUS_PRINTING counts as
                // ready. The three recoverable states send a command and then read the status
                // again instead of returning.
                switch (status)
                {
                    case E_READ_DEVICE_STATUS.STATUS_OK:
                    case E_READ_DEVICE_STATUS.STATUS_COVEROPEN:
                    case E_READ_DEVICE_STATUS.STATUS_PAPEREND:
                    case E_READ_DEVICE_STATUS.STATUS_CUTTER_ERROR:
                    case E_READ_DEVICE_STATUS.STATUS_ABNORMAL:
                        return status;
                    case E_READ_DEVICE_STATUS.STATUS_PRINTING:
                        return E_READ_DEVICE_STATUS.STATUS_OK;
                    case E_READ_DEVICE_STATUS.STATUS_STOPPRINT:
                        // If the clear command is not fully sent, the printer is reported as
                        // offline with no further retry.
                        if (ClearStopPrint() == OPERATION_ERROR)
                        {
                            return E_READ_DEVICE_STATUS.STATUS_OFFLINE;
                        }
                        continue;
                    case E_READ_DEVICE_STATUS.STATUS_CLEAR_STOPPRINT_END:
                        if (ClearStopPrintEnd() == OPERATION_ERROR)
                        {
                            return E_READ_DEVICE_STATUS.STATUS_OFFLINE;
                        }
                        continue;
                    case E_READ_DEVICE_STATUS.STATUS_PRINT_UNDONE:
                        if (ResetDevStatus() == OPERATION_ERROR)
                        {
                            return E_READ_DEVICE_STATUS.STATUS_OFFLINE;
                        }
                        continue;
                    case E_READ_DEVICE_STATUS.STATUS_OFFLINE:
                        // Offline reads are counted across the whole call, not in a row. For
                        // example, the sequence offline, stop-print, offline, offline returns
                        // STATUS_OFFLINE on the third offline read.
                        retryTimes++;
                        if (retryTimes > 2)
                        {
                            return status;
                        }
                        continue;
                    // Any other status value is reported as STATUS_ABNORMAL.
                    default:
                        return E_READ_DEVICE_STATUS.STATUS_ABNORMAL;
                }
            }
            // The loop only exits without returning once the deadline has passed. So this reports
            // STATUS_DEVTIMEOUT, for example when stop-print states keep coming back for eight
            // seconds.
            if (DateTime.Now.CompareTo(dtimeout) >= 0)
            {
                return E_READ_DEVICE_STATUS.STATUS_DEVTIMEOUT;
            }
            return E_READ_DEVICE_STATUS.STATUS_OK;
        }
        /// <summary>
        /// 发送打印机状态返回命令
        /// </summary>
        public override E_READ_DEVICE_STATUS readDeviceStatus()
        {
            //指令发送
            try
            {
                // The status-back command is resent before every read. A send that throws is
                // logged and reported as STATUS_OFFLINE.
                enableAutomaticStatusBack();
            }
            catch (Exception ex)
            {
                Log.WriteLog("BYController enableAutomaticStatusBack():\r\n" + ex.ToString());
                return E_READ_DEVICE_STATUS.STATUS_OFFLINE;
            }
            byte[] readBuf;
            // readStatus fills readBuf and returns the byte count; zero or a negative count means
            // nothing arrived and is reported as offline.
            int readLength = printer.readStatus(out readBuf);
            if (readLength <= 0)
            {

                return E_READ_DEVICE_STATUS.STATUS_OFFLINE;
            }
            // Replies must be whole four-byte records; a partial reply such as 6 bytes gives
            // STATUS_ABNORMAL.
            if (readLength % 4 != 0)
            {
                return E_READ_DEVICE_STATUS.STATUS_ABNORMAL; ;
            }
            bool FLG_COVEROPEN;
            bool FLG_PAPEREND;
            bool FLG_LOWPAPER;	
            bool FLG_HIGHTEMP;	
            bool FLG_CUTTERERR;	
            bool FLG_STOPPRINT;	
            bool FLG_CLEAR_STOPPRINT_END;	
            bool FLG_ACTIVEX_PRINTDONE;	
            bool FLG_PRINTING;	

            // Only the last record in the reply is decoded. Its base index is (readLength / 4 - 1)
            // * 4, so a 12-byte reply reads bytes 8 to 11. A clear 0x10 bit in byte 0 sets the
            // cover-open flag.
            if ((readBuf[0 + (readLength / 4 - 1) * 4] & 0x10) == 0)
            {
                FLG_COVEROPEN = true;
            }
            else
            {
                FLG_COVEROPEN = false;
            }

            // Either bit of 0x0c in byte 2 sets paper end, so 0x04, 0x08 and 0x0c all count.
            if ((readBuf[2 + (readLength / 4 - 1) * 4] & 0x0c) == 0)
            {
                FLG_PAPEREND = false;
            }
            else
            {
                FLG_PAPEREND = true;
            }


            if ((readBuf[2 + (readLength / 4 - 1) * 4] & 0x03) == 0)
            {
                FLG_LOWPAPER = false;
            }
            else
            {
                FLG_LOWPAPER = true;
            }

            if ((readBuf[0 + (readLength / 4 - 1) * 4] & 0x20) == 0)
            {
                FLG_HIGHTEMP = false;
            }
            else
            {
                FLG_HIGHTEMP = true;
            }

            if ((readBuf[1 + (readLength / 4 - 1) * 4] & 0x08) == 0)
            {
                FLG_CUTTERERR = false;
            }
            else
            {
                FLG_CUTTERERR = true;
            }

            if ((readBuf[3 + (readLength / 4 - 1) * 4] & 0x40) == 0)
            {
                FLG_STOPPRINT = false;
            }
            else
            {
                FLG_STOPPRINT = true;
            }

            if ((readBuf[2 + (readLength / 4 - 1) * 4] & 0x40) == 0)
            {
                FLG_PRINTING = false;
            }
            else
            {
                FLG_PRINTING = true;
            }

            if ((readBuf[3 + (readLength / 4 - 1) * 4] & 0x20) == 0)
            {
                FLG_CLEAR_STOPPRINT_END = false;
            }
            else
            {
                FLG_CLEAR_STOPPRINT_END = true;
            }

            if ((readBuf[2 + (readLength / 4 - 1) * 4] & 0x20) == 0)
            {
                FLG_ACTIVEX_PRINTDONE = false;
            }
            else
            {
                FLG_ACTIVEX_PRINTDONE = true;
            }
            // The flags are checked in a fixed priority, so a record with several bits set yields
            // only the first match. The order is: the cover-open flag (reported as
            // STATUS_ABNORMAL), paper end, the temperature bit, cutter error, stop-print, the
            // stop-print-end flag, the FLG_ACTIVEX_PRINTDONE bit (reported as
            // STATUS_PRINT_UNDONE), and finally printing.
            if (FLG_COVEROPEN)
            {
                return E_READ_DEVICE_STATUS.STATUS_ABNORMAL;
            }
            if (FLG_PAPEREND)
            {
                return E_READ_DEVICE_STATUS.STATUS_PAPEREND;
            }

            if (FLG_HIGHTEMP)
            {
                return E_READ_DEVICE_STATUS.STATUS_COVEROPEN;
            }

            if (FLG_CUTTERERR)
            {
                return E_READ_DEVICE_STATUS.STATUS_CUTTER_ERROR;
            }



            if (FLG_STOPPRINT)
            {
                return E_READ_DEVICE_STATUS.STATUS_STOPPRINT;
            }

            if (FLG_CLEAR_STOPPRINT_END)
            {
                return E_READ_DEVICE_STATUS.STATUS_CLEAR_STOPPRINT_END;
            }

            if (FLG_ACTIVEX_PRINTDONE)
            {
                return E_READ_DEVICE_STATUS.STATUS_PRINT_UNDONE;
            }

            if (FLG_PRINTING)
            {
                return E_READ_DEVICE_STATUS.STATUS_PRINTING;
            }

            // No flag set in the last record means the printer is idle and ready.
            return E_READ_DEVICE_STATUS.STATUS_OK;
        }
        /// <summary>
        /// 自动返回请求打印机状态
        /// </summary>
        public virtual String cmdASB()
        {
            // Builds the three-character command as a string of chars, which sendCommand passes to
            // BasePrinter.send.
            return ((char)0x1D) + "" + ((char)0x61) + "" + ((char)0xFF);
        }
        /// <summary>
        /// Both readDeviceStatus and checkPrintJob call this before every readStatus, so each read
        /// follows a fresh request.
        /// </summary>
        protected void enableAutomaticStatusBack()
        {
            sendCommand(cmdASB());
        }
        /// <summary>
        /// 消除停止打印的状态
        /// </summary>
        private int ResetDevStatus()
        {
            // Returns OPERATION_OK only when send reports exactly 5. Any other count, including -1
            // when there is no printer, gives OPERATION_ERROR.
            Byte[] buf = new Byte[6];
            buf[0] = 0x10;
            buf[1] = 0x06;
            buf[2] = 0x07;
            buf[3] = 0x08;
            buf[4] = 0x08;
            if (sendCommand(buf) != 5)			
	        {
		        return OPERATION_ERROR;
	        }
	        return OPERATION_OK;
        }
        /// <summary>
        /// 结束排除停止打印
        /// </summary>
        private int ClearStopPrintEnd()
        {
            // Same leading bytes as ResetDevStatus except the last byte set, with the same
            // count-of-5 success test.
            Byte[] buf = new Byte[6];
            buf[0] = 0x10;
	        buf[1] = 0x06;
	        buf[2] = 0x07;
	        buf[3] = 0x08;
	        buf[4] = 0x04;
            if (sendCommand(buf) != 5)			
	        {
		        return OPERATION_ERROR;
	        }
            return OPERATION_OK;
        }
        /// <summary>
        /// 消除停止打印状态
        /// </summary>
        private int ClearStopPrint()
        {
            // Two-byte command that succeeds only when send reports 2. Reset below sends the same
            // two characters as a string.
            Byte[] buf = new Byte[2];
	        buf[0] = 0x1b;
	        buf[1] = 0x41;
	        if (sendCommand(buf) != 2)			
	        {
		        return OPERATION_ERROR;
	        }
	        return OPERATION_OK;
        }
        /// <summary>
        /// Walks every four-byte record of each reply in order. It returns at the first record that
        /// shows an error or stop-print, or that shows no printing in progress.
        /// </summary>
        public override E_READ_DEVICE_STATUS checkPrintJob()
        {
            //指令发送
            DateTime dtimeout = DateTime.Now.AddSeconds(8f);
            // Returned when a record shows printing has stopped, so an idle record counts as
            // STATUS_PRINT_DONE.
            E_READ_DEVICE_STATUS status = E_READ_DEVICE_STATUS.STATUS_PRINT_DONE;
            byte[] readBuf = new byte[100];
            int readLength = 0;
            bool FLG_COVEROPEN = false;
            bool FLG_PAPEREND = false; ;
            bool FLG_PRINTING = false;
            bool FLG_PRINTED = false;
            bool FLG_ACTIVEX_PRINTDONE = false;
            bool FLG_STOPPRINT = false;
            bool FLG_HIGHTEMP = false;
            int i = 0;
            while (DateTime.Now.CompareTo(dtimeout) < 0)
            {
                // Exceptions from sending or reading are ignored, and polling continues until the
                // deadline.
                try
                {
                    enableAutomaticStatusBack();
                    readLength = printer.readStatus(out readBuf);
                }
                catch (Exception)
                { }
                // An empty reply is not an error here; it skips the record loop, and the method
                // sleeps and polls again.
                if (readLength > 0)
                {
                    if (readLength % 4 != 0)
                    {
                        status = E_READ_DEVICE_STATUS.STATUS_ABNORMAL;
                        return status;
                    }
                }
                for (i = 0; i < readLength / 4; i++)
                {
                    if ((readBuf[0 + i * 4] & 0x10) == 1)
                    {
                        FLG_COVEROPEN = true;
                    }
                    else
                    {
                        FLG_COVEROPEN = false;
                    }


                    if ((readBuf[0 + i * 4] & 0x20) == 0)
                    {
                        FLG_HIGHTEMP = false;
                    }
                    else
                    {
                        FLG_HIGHTEMP = true;
                    }

                    if ((readBuf[2 + i * 4] & 0x0c) == 0)
                    {
                        FLG_PAPEREND = false;
                    }
                    else
                    {
                        FLG_PAPEREND = true;
                    }

                    if ((readBuf[2 + i * 4] & 0x40) == 0)
                    {
                        FLG_PRINTING = false;
                    }
                    else
                    {
                        FLG_PRINTING = true;
                    }

                    if ((readBuf[3 + i * 4] & 0x40) == 0)
                    {
                        FLG_STOPPRINT = false;
                    }
                    else
                    {
                        FLG_STOPPRINT = true;
                    }

                    if ((readBuf[2 + i * 4] & 0x20) == 0)
                    {
                        FLG_ACTIVEX_PRINTDONE = false;
                    }
                    else
                    {
                        FLG_ACTIVEX_PRINTDONE = true;
                    }

                    // Checked per record in this order: cover-open, the temperature bit, paper
                    // end, then stop-print. The first hit ends the call.
                    if (FLG_COVEROPEN)
                    {
                        status = E_READ_DEVICE_STATUS.STATUS_ABNORMAL;
                        return status;
                    }

                    if (FLG_HIGHTEMP)
                    {
                        status = E_READ_DEVICE_STATUS.STATUS_COVEROPEN;
                        return status;
                    }

                    if (FLG_PAPEREND)
                    {
                        status = E_READ_DEVICE_STATUS.STATUS_PAPEREND;
                        return status;
                    }

                    if (FLG_STOPPRINT)
                    {
                        status = E_READ_DEVICE_STATUS.STATUS_STOPPRINT;
                        return status;
                    }

                    // A record without the printing bit ends the call with STATUS_PRINT_DONE.
                    // While printing, a set FLG_ACTIVEX_PRINTDONE bit returns STATUS_PRINT_UNDONE;
                    // otherwise the next record is checked. For example, a printing record
                    // followed by an idle one gives STATUS_PRINT_DONE.
                    if (FLG_PRINTING)
                    {
                        FLG_PRINTED = true;
                    }
                    else
                    {
                        return status;
                    }

                    if (FLG_PRINTED)
                    {
                        if (FLG_ACTIVEX_PRINTDONE)
                        {
                            status = E_READ_DEVICE_STATUS.STATUS_PRINT_UNDONE;
                            return status;
                        }
                    }
                }
                // Reached only when the reply was empty or every record showed printing without
                // the done bit.
                Thread.Sleep(50);
            }
            // Leaving the loop means the deadline passed, so the result becomes STATUS_DEVTIMEOUT.
            if (DateTime.Now.CompareTo(dtimeout) >= 0)
            {
                status = E_READ_DEVICE_STATUS.STATUS_DEVTIMEOUT;
            }
            return status;

        }
        public override void Reset()
        {
            // Sends the same two characters as ClearStopPrint, in place of the base class reset
            // command.
            String cmd = ((char)0x1B) + "A";
            sendCommand(cmd);
        }
    }
}
