/*
 * Reuses BYController's readiness check and four-byte status decoding. It changes only the third
 * byte of the status-back command and the way checkPrintJob decides a job has finished. Its
 * checkPrintJob polls every 50 ms for up to eight seconds and stops on the first error or
 * stop-print record. It also remembers, across records and polls, that printing was seen.
 */
using System;

namespace AlsaTec
{
    public class XPrinterController : BYController
    {
        /// <summary>
        /// The base constructor sets state first; this assignment replaces it.
        /// </summary>
        public XPrinterController(BasePrinter printer) : base(printer) { state = E_CONTROLL_STATE.芯烨; }
        public override String cmdASB()
        {
            // Every status read inherited from BYController uses this, since
            // enableAutomaticStatusBack calls the virtual method.
            return ((char)0x1D) + "" + ((char)0x61) + "" + ((char)0x0F);
        }
        public override E_READ_DEVICE_STATUS checkPrintJob()
        {
            //指令发送
            DateTime dtimeout = DateTime.Now.AddSeconds(8f);
            // Default result when a record shows printing has stopped.
            E_READ_DEVICE_STATUS status = E_READ_DEVICE_STATUS.STATUS_PRINT_DONE;
            byte[] readBuf = new byte[100];
            int readLength = 0;
            bool FLG_COVEROPEN = false;
            bool FLG_PAPEREND = false; ;
            bool FLG_PRINTING = false;
            // Declared outside the loop, so once any record shows printing it stays set for the
            // rest of the call, including later polls.
            bool FLG_PRINTED = false;
            bool FLG_ACTIVEX_PRINTDONE = false;
            bool FLG_STOPPRINT = false;
            bool FLG_HIGHTEMP = false;
            int i = 0;
            while (DateTime.Now.CompareTo(dtimeout) < 0)
            {
                // Send or read exceptions are ignored, and polling continues until the deadline.
                try
                {
                    enableAutomaticStatusBack();
                    readLength = printer.readStatus(out readBuf);
                }
                catch (Exception)
                { }
                // Only a non-empty reply that is not a whole number of four-byte records fails; an
                // empty reply just leads to another poll.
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

                    // First match wins in this order: the cover-open flag, the temperature bit
                    // (STATUS_COVEROPEN), paper end, then stop-print.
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

                    if (FLG_PRINTING)
                    {
                        FLG_PRINTED = true;
                    }

                    // Once printing has been seen, a record with the FLG_ACTIVEX_PRINTDONE bit
                    // returns STATUS_PRINT_UNDONE. A record without the printing bit returns
                    // STATUS_PRINT_DONE.
                    if (FLG_PRINTED)
                    {
                        if (FLG_ACTIVEX_PRINTDONE)
                        {
                            status = E_READ_DEVICE_STATUS.STATUS_PRINT_UNDONE;
                            return status;
                        }
                        else if (!FLG_PRINTING)
                        {
                            return status;
                        }
                    }
                    // An idle record ends the call as STATUS_PRINT_DONE even when printing was
                    // never seen. For example, a single idle record on the first poll returns at
                    // once.
                    if (!FLG_PRINTING)
                    {
                        return status;
                    }
                }
                // Reached only after an empty reply, or when every record showed printing without
                // the done bit.
                System.Threading.Thread.Sleep(50);
            }
            // Leaving the loop means the deadline passed, so the result is STATUS_DEVTIMEOUT.
            if (DateTime.Now.CompareTo(dtimeout) >= 0)
            {
                status = E_READ_DEVICE_STATUS.STATUS_DEVTIMEOUT;
            }
            return status;
        }
    }
}
