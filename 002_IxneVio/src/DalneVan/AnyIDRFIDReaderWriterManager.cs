/*
 * Drives one HF RFID reader through the native AnyIDReader calls: it finds the driver, opens its
 * COM port, switches RF on and off, reads tag UIDs and block data, and writes blocks. Each read
 * pass fills NewTagList and raises OnUpdataing. The subscriber is expected to call UpdateTag,
 * which merges that snapshot into TagList. Every native call shares the same four fixed buffers.
 * The fields are read from both the caller and the refresh thread with no locking, so a single
 * pass or the refresh thread should run at a time. RefreshAllDriverInfo must run before any RF
 * call, because it sets each driver's Handle.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using DalneVanNet40;
using IxneVio.Entity.Biz;
using IxneVio.Lib;
using IxneVio.Tools.Enums;

namespace DalneVan
{
    /// <summary>
    /// Tag blocks are addressed as SecNo*4 plus a block number, so each sector covers four
    /// consecutive block addresses.
    /// </summary>
    internal class AnyIDRFIDReaderWriterManager : IRFIDReaderWriterManager
    {
        #region 参数

        private readonly byte[] BlockBuffer;
        private readonly ReaderWriterLockSlim BlockLock;
        private readonly byte BlockNo;
        private readonly byte Length;
        private readonly byte[] RxBuffer;
        private readonly ReaderWriterLockSlim RxLock;
        private readonly byte SecNo;
        private readonly byte[] TxBuffer;
        private readonly ReaderWriterLockSlim TxLock;
        private readonly byte[] UIDBuffer;
        private readonly ReaderWriterLockSlim UIDLock;
        /// <summary>
        /// When true, reads cover three consecutive blocks from VerifyBlockNo and keep only tags
        /// whose first two data bytes match GetVerifyData of their UID.
        /// </summary>
        private readonly bool Verify;
        private readonly byte VerifyBlockNo;
        private readonly byte VerifyLength;
        private uint Readed;
        private uint ReadedBuffer;
        private bool Refreshing;

        private Thread RefreshThread;

        public AnyIDRFIDReaderWriterManager(bool verify, byte secno, byte blkno, byte length, byte verifylength,
                                            byte verifyblkno)
        {
            // GetDrivers replaces this list right away.
            DriverList = new List<ReaderDriverInfBase>();
            TagList = new ObservableCollection<RFIDTagInf>();

            Verify = verify;
            SecNo = secno;
            BlockNo = blkno;
            Length = length;
            VerifyBlockNo = verifyblkno;
            VerifyLength = verifylength;

            GetDrivers();

            Readed = 0;
            ReadedBuffer = 0;
            Status = ComponentStatus.Initing;
            // These 128 KiB buffers are reused by every native call for every driver, so a second
            // call overwrites the results of the first.
            RxBuffer = new byte[131072];
            TxBuffer = new byte[131072];
            UIDBuffer = new byte[131072];
            BlockBuffer = new byte[131072];

            RxLock = new ReaderWriterLockSlim();
            TxLock = new ReaderWriterLockSlim();
            UIDLock = new ReaderWriterLockSlim();
            BlockLock = new ReaderWriterLockSlim();
        }

        #endregion 参数

        public List<ReaderDriverInfBase> DriverList { get; private set; }
        public ComponentStatus Status { get; private set; }
        public ObservableCollection<RFIDTagInf> TagList { get; private set; }
        public int ChangeCount { get; private set; }

        private ObservableCollection<RFIDTagInf> NewTagList { get; set; }

        /// <summary>
        /// Adds one AnyID driver entry, starting as Disconnect, only when LoadLibrary returns a
        /// positive value; otherwise the list stays empty and every per-driver loop does nothing.
        /// </summary>
        private void GetDrivers()
        {
            DriverList = new List<ReaderDriverInfBase>();
            if (AnyIDReader.LoadLibrary("HFREADER.dll") > 0)
            {
                DriverList.Add(new AnyIDReaderDriverInf
                    {
                        CataLog = "AnyID",
                        Status = ConnStatus.Disconnect
                    });
            }
        }

        /// <summary>
        /// Passes 0 as the RF control argument, where EnableRFTransmitter passes 1.
        /// </summary>
        public void DisableRFTransmitter()
        {
            foreach (var info in DriverList)
            {
                var driverInf = (info as AnyIDReaderDriverInf);
                var res = default(HFREADER_OPRESULT);
                AnyIDReader.hfReaderCtrlRf(driverInf.Handle, 0xFFFF, 0xFFFF,
                                           0, ref res, TxBuffer, RxBuffer);
            }
        }

        public void EnableRFTransmitter()
        {
            foreach (var info in DriverList)
            {
                var driverInf = (info as AnyIDReaderDriverInf);
                var res = default(HFREADER_OPRESULT);
                AnyIDReader.hfReaderCtrlRf(driverInf.Handle, 0xFFFF, 0xFFFF,
                                           1, ref res, TxBuffer, RxBuffer);
            }
        }

        /// <summary>
        /// Replaces TagList with a new empty collection; observers of the old instance keep the old
        /// collection.
        /// </summary>
        public void MakeNewTagList()
        {
            TagList = new ObservableCollection<RFIDTagInf>();
        }

        /// <summary>
        /// Only com and rate are used; type, ip, port and frame are ignored, and each driver opens
        /// the serial port.
        /// </summary>
        public void RefreshAllDriverInfo(RFLinkType type, string ip, string port, string com, string rate, string frame)
        {
            foreach (var info in DriverList)
            {
                var driverInf = (info as AnyIDReaderDriverInf);
                driverInf.Status = ConnStatus.Connecting;

                var handle = AnyIDReader.hfReaderOpenPort(com, rate);
                // A return of -1 means the port could not be opened.
                if (handle == -1)
                {
                    driverInf.Status = ConnStatus.Disconnect;
                }
                else
                {
                    driverInf.Handle = handle;
                    Status = ComponentStatus.Ready;
                }

                // Status becomes Ready once any driver opens and stays Ready after that. With no
                // drivers at all, Status stays Initing.
                if (Status == ComponentStatus.Initing)
                {
                    Status = ComponentStatus.InitFail;
                }
            }
        }

        /// <summary>
        /// Hex-encodes the UID to ASCII, sums the characters at positions 8, 12, 14 and 15 plus
        /// 0x5A, and on a little-endian machine returns [high byte XOR char 15, low byte, 0, 0]. If
        /// those four chars are all '0' (0x30), the value is 282 = 0x11A, giving 0x01^0x30 = 0x31
        /// and the result [0x31, 0x1A, 0, 0]. The UID needs at least 8 bytes, or indexing str[15]
        /// throws.
        /// </summary>
        private static byte[] GetVerifyData(byte[] uid)
        {
            var str = Encoding.ASCII.GetBytes(BitConverter.ToString(uid).Replace("-", string.Empty));
            int value = str[8] + str[12] + str[14] + str[15] + 0x5A;
            var temp = BitConverter.GetBytes(((value >> 8) & 0xFF) ^ str[15]);
            var res = BitConverter.GetBytes(value << 8);
            res[0] = temp[0];
            var solution = new byte[4];
            for (int i = 0; i < 2; i++)
            {
                solution[i] = res[res.Length - 4 + i];
            }
            return solution;
        }


        /// <summary>
        /// Runs on RefreshThread and polls every 200 ms until StopRefreshTag clears Refreshing,
        /// then switches RF off.
        /// </summary>
        private void RefreshTag()
        {
            while (Refreshing)
            {
                RefreshTagOnes();

                Thread.Sleep(200);
            }
            DisableRFTransmitter();
        }

        /// <summary>
        /// Reads all drivers into a fresh collection, publishes it as NewTagList, and fires
        /// OnUpdataing. TagList changes only if a handler such as ESDK's calls UpdateTag.
        /// </summary>
        public void RefreshTagOnes()
        {
            var res = new ObservableCollection<RFIDTagInf>();
            foreach (var info in DriverList)
            {
                var driverInf = (info as AnyIDReaderDriverInf);
                if (Verify)
                {
                    // With SecNo 0, VerifyBlockNo 1, Length 3 and VerifyLength 4, this reads
                    // addresses 1, 2 and 3 with a read length of 7, which is 28 bytes per tag.
                    ReadTag(driverInf, new[]
                        {
                            (byte) (SecNo*4 + VerifyBlockNo), (byte) (SecNo*4 + VerifyBlockNo + 1),
                            (byte) (SecNo*4 + VerifyBlockNo + 2)
                        }, (byte) (Length + VerifyLength), res);
                }
                else
                {
                    // With SecNo 0, BlockNo 2 and Length 3, this reads address 2 and 12 bytes per
                    // tag.
                    ReadTag(driverInf, new[] { (byte)(SecNo * 4 + BlockNo) }, Length, res);
                }
            }
            NewTagList = res;
            // ReSharper disable once RedundantDelegateInvokeCheck
            if (OnUpdataing != null) OnUpdataing();
        }


        /// <summary>
        /// The native call returns the byte count of UIDs found. Each tag takes 8 bytes of
        /// UIDBuffer and ReadLength*4 bytes of BlockBuffer at the same index, so a return of 16
        /// yields two tags. A return of -1 adds nothing.
        /// </summary>
        private void ReadTag(AnyIDReaderDriverInf driverInf, byte[] Addrs, byte ReadLength, ObservableCollection<RFIDTagInf> TagList)
        {
            var length = (int)AnyIDReader.iso15693OpTagsRUidAndBlock(driverInf.Handle, 0xFFFF, 0xFFFF, Addrs, ReadLength, UIDBuffer, BlockBuffer, TxBuffer, RxBuffer);
            int count = length / 8;
            if (length != -1)
            {
                for (int i = 0; i < count; i++)
                {
                    var tempUID = new byte[8];
                    var dataTemp = new byte[ReadLength * 4];
                    Array.ConstrainedCopy(UIDBuffer, i * 8, tempUID, 0, 8);
                    Array.ConstrainedCopy(BlockBuffer, i * ReadLength * 4, dataTemp, 0, ReadLength * 4);

                    // The UID bytes are reversed before the tag is built; the write path reverses
                    // UIDRaw again to restore the reader's order.
                    RFIDTagInf tag = new RFIDTagInf(1, 1, 0, tempUID.Reverse().ToArray(), 8);
                    tag.Data = dataTemp;
                    tag.UpdateFinish();
                    if (Verify)
                    {
                        // Compares the first two bytes of the verify code with the first two data
                        // bytes, read as Int16 values.
                        if (BitConverter.ToInt16(GetVerifyData(tag.UIDRaw), 0) == BitConverter.ToInt16(tag.Data.Take(2).ToArray(), 0))//判断校验码
                        {
                            tag.GetDish();
                            TagList.Add(tag);
                        }
                    }
                    else
                    {
                        TagList.Add(tag);
                    }
                }
            }

        }

        public void ResetTag()
        {
            TagList = new ObservableCollection<RFIDTagInf>();
        }

        /// <summary>
        /// Switches RF on before starting the loop; the thread is a foreground thread, so it keeps
        /// the process alive until StopRefreshTag is called.
        /// </summary>
        public void StartRefreshTag()
        {
            EnableRFTransmitter();

            Refreshing = true;
            RefreshThread = new Thread(RefreshTag);
            RefreshThread.Start();
        }

        /// <summary>
        /// Only clears the flag; the thread exits after its current pass and sleep.
        /// </summary>
        public void StopRefreshTag()
        {
            Refreshing = false;
        }

        /// <summary>
        /// NewTagList must already be set by RefreshTagOnes, or the foreach throws. Example:
        /// TagList {A,B} and NewTagList {B,C} add C, remove A, and leave TagList {B,C} with
        /// ChangeCount 2.
        /// </summary>
        public void UpdateTag()
        {
            ChangeCount = 0;
            ObservableCollection<RFIDTagInf> newRes = new ObservableCollection<RFIDTagInf>();
            foreach (var inf in NewTagList)
            {
                if (TagList.All(p => !p.Equals(inf)))
                {
                    newRes.Add(inf);
                    ChangeCount++;
                }
            }
            foreach (var res in newRes)
            {
                TagList.Add(res);
            }

            newRes.Clear();
            // The second pass removes tags missing from the snapshot, using RFIDTagInf.Equals in
            // both directions.
            foreach (var inf in TagList)
            {
                if (NewTagList.Count(p => p.Equals(inf)) == 0)
                {
                    newRes.Add(inf);
                    ChangeCount++;
                }
            }
            foreach (var res in newRes)
            {
                TagList.Remove(res);
            }
        }

        /// <summary>
        /// Refreshes first, then drops from TagList each tag for which some entry in tagList is not
        /// equal to its UID. For example, tagList {"X"} keeps tag X and removes tag Y; an empty
        /// tagList removes nothing.
        /// </summary>
        public void WriteTagOnes(byte[] data, List<string> tagList)
        {
            RefreshTagOnes();
            List<RFIDTagInf> write =
                (from inf in TagList let varTagInf = inf where tagList.Exists(p => !p.Equals(varTagInf.UID)) select inf).
                    ToList();

            foreach (var res in write)
            {
                TagList.Remove(res);
            }
        }

        public event RFIDReaderWriterManager.UIUpdate OnUpdataing;

        /// <summary>
        ///     写数据
        /// </summary>
        /// <param name="data"></param>
        private void WriteTagOnes(byte[] data)
        {
            // In verify mode it targets the tags in TagList; otherwise it uses the UIDs the reader
            // returns from iso15693ImOp.
            foreach (var info in DriverList)
            {
                var driverInf = (info as AnyIDReaderDriverInf);

                if (Verify)
                {
                    // Copies the same data once per tag. Two tags with 12 bytes give 24 bytes
                    // written as 3 blocks each.
                    var newdata = new byte[TagList.Count * data.Length];
                    for (var i = 0; i < TagList.Count; i++)
                    {
                        Array.ConstrainedCopy(TagList[i].UIDRaw.Reverse().ToArray(), 0, UIDBuffer, i * 8, 8);
                        BlockBuffer[i] = 1;
                        Array.ConstrainedCopy(data, 0, newdata, i * data.Length, data.Length);
                    }
                    // The tag count is cast to byte, so a count above 255 wraps around.
                    AnyIDReader.iso15693OpTagsWriteBlock(driverInf.Handle, 0xFFFF, 0xFFFF, 3000, 6000, (byte)TagList.Count, UIDBuffer, (byte)(data.Length / 4), new byte[] { (byte)(SecNo * 4 + BlockNo) }, newdata, BlockBuffer, TxBuffer, RxBuffer);
                }
                else
                {
                    var result = default(ISO15693_IMOP);
                    int number = AnyIDReader.iso15693ImOp(driverInf.Handle, 0xFFFF, 0xFFFF, ref result, TxBuffer, RxBuffer);
                    // number is a byte count of UIDs, so number/8 is the tag count; Length blocks
                    // are written at SecNo*4+BlockNo.
                    if (number != -1)
                        AnyIDReader.iso15693OpTagsWriteBlock(driverInf.Handle, 0xFFFF, 0xFFFF, 3000, 6000, (byte)(number / 8), result.uid, Length, new byte[]
                        {
                            (byte) (SecNo*4 + BlockNo)
                        }, data, BlockBuffer, TxBuffer, RxBuffer);
                }

            }
        }

        /// <summary>
        /// NewTagList must be non-null. With ESDK's handler, the empty snapshot makes UpdateTag
        /// remove every tag from TagList.
        /// </summary>
        public void Reset()
        {
            NewTagList.Clear();
            // ReSharper disable once RedundantDelegateInvokeCheck
            if (OnUpdataing != null) OnUpdataing();
        }


        /// <summary>
        /// Closes each driver's port by its Handle, then empties the list.
        /// </summary>
        public void Dispose()
        {
            foreach (var driverInf in DriverList)
            {
                AnyIDReader.hfReaderClosePort((driverInf as AnyIDReaderDriverInf).Handle);
            }

            DriverList.Clear();
        }
    }
}
