/*
 * Drives ISO 15693 RFID readers through rfidlib_reader and rfidlib_aip_iso15693 calls. It loads
 * reader drivers, opens them, then inventories tags and reads a configured block range from each
 * into a fresh list. RefreshTagOnes or WriteTagOnes store that list in NewTagList and raise
 * OnUpdataing, and UpdateTag then merges it into the bound TagList. Driver handles are set only by
 * RefreshAllDriverInfo, so that call comes before the transmitter and tag calls, and Dispose
 * closes the handles. In verify mode a checksum derived from each tag UID must match bytes stored
 * on the tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading;
using IxneVio;
using IxneVio.Biz.Infterfaces;
using IxneVio.Entity.Biz;
using IxneVio.Lib;
using IxneVio.Tools;
using IxneVio.Tools.Enums;

namespace DalneVan
{
    internal class RFIDReaderWriterManager : System.IDisposable, DalneVanNet40.IRFIDReaderWriterManager
    {
        /// <summary>
        /// Sector, start block and block count of the data area. A sector spans four blocks, so the
        /// start address is SecNo * 4 + BlockNo; sector 2, block 1 gives block 9.
        /// </summary>
        private readonly byte BlockNo;
        private readonly byte Length;
        private readonly byte SecNo;

        /// <summary>
        /// When true, reads also cover the verify area and a tag is kept only if its stored bytes
        /// match GetVerifyData of its UID.
        /// </summary>
        private readonly bool Verify;
        private readonly byte VerifyBlockNo;
        private readonly byte VerifyLength;
        /// <summary>
        /// Both receive counts back from every ISO15693_ReadMultiBlocks call by ref. They are
        /// shared by all reads, so they hold only the latest call's values.
        /// </summary>
        private uint Readed;
        private uint ReadedBuffer;
        /// <summary>
        /// RefreshTag keeps polling while this is true, and clearing it ends the loop after the
        /// current pass and its 200 ms sleep.
        /// </summary>
        private bool Refreshing;
        private Thread RefreshThread;

        /// <summary>
        /// Stores the area settings and loads driver descriptions, but opens no reader. Status
        /// stays Initing until RefreshAllDriverInfo runs.
        /// </summary>
        public RFIDReaderWriterManager(bool verify, byte secno, byte blkno,
            byte length, byte verifylength, byte verifyblkno)
        {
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
        }

        public List<ReaderDriverInfBase> DriverList { get; private set; }
        public ComponentStatus Status { get; private set; }

        /// <summary>
        /// The collection observers bind to. UpdateTag edits it in place and never replaces it, so
        /// observers receive per-item add and remove notifications.
        /// </summary>
        public ObservableCollection<RFIDTagInf> TagList { get; }
        /// <summary>
        /// Latest scan result, null until RefreshTagOnes or WriteTagOnes first assigns it, so
        /// UpdateTag needs one of those calls first.
        /// </summary>
        private ObservableCollection<RFIDTagInf> NewTagList { get; set; }
        /// <summary>
        /// Number of tags added plus removed by the last UpdateTag.
        /// </summary>
        public int ChangeCount { get; private set; }

        /// <summary>
        /// Turns the RF field off on every driver handle. The cast holds because GetDrivers adds
        /// only RFIDReaderDriverInf entries.
        /// </summary>
        public void DisableRFTransmitter()
        {
            foreach (var driverInf in DriverList)
            {
                rfidlib_reader.RDR_CloseRFTransmitter(((RFIDReaderDriverInf)driverInf).Handle);
            }
        }

        /// <summary>
        /// Turns the RF field on for every driver. RefreshAllDriverInfo leaves it off after each
        /// successful open.
        /// </summary>
        public void EnableRFTransmitter()
        {
            foreach (var driverInf in DriverList)
            {
                rfidlib_reader.RDR_OpenRFTransmitter(((RFIDReaderDriverInf)driverInf).Handle);
            }
        }

        /// <summary>
        /// Rebuilds DriverList from scratch, dropping earlier entries. It asks the native layer for
        /// each loaded driver's options and keeps only drivers whose CATALOG option is "Reader".
        /// Each kept driver starts as Disconnect with no handle.
        /// </summary>
        private void GetDrivers()
        {
            DriverList = new List<ReaderDriverInfBase>();
            rfidlib_reader.RDR_LoadReaderDrivers("");
            var drivercount = rfidlib_reader.RDR_GetLoadedReaderDriverCount();
            uint length;
            for (uint i = 0; i < drivercount; i++)
            {
                var driverinf = new RFIDReaderDriverInf();
                var tmp = new StringBuilder();
                // Pre-filling with 64 null characters gives the native call room to write into the
                // buffer.
                tmp.Append('\0', 64);
                // The length is passed by ref and the call may change it, so it is reset to the
                // capacity before every query.
                length = (uint)tmp.Capacity;
                rfidlib_reader.RDR_GetLoadedReaderDriverOpt(i, "CATALOG", tmp, ref length);
                driverinf.CataLog = tmp.ToString();
                if (driverinf.CataLog == "Reader")
                {
                    tmp = new StringBuilder();
                    tmp.Append('\0', 64);
                    length = (uint)tmp.Capacity;
                    rfidlib_reader.RDR_GetLoadedReaderDriverOpt(i, "NAME", tmp, ref length);
                    driverinf.Name = tmp.ToString();
                    tmp = new StringBuilder();
                    tmp.Append('\0', 64);
                    length = (uint)tmp.Capacity;
                    rfidlib_reader.RDR_GetLoadedReaderDriverOpt(i, "ID", tmp, ref length);
                    driverinf.ProductType = tmp.ToString();
                    tmp = new StringBuilder();
                    tmp.Append('\0', 64);
                    length = (uint)tmp.Capacity;
                    rfidlib_reader.RDR_GetLoadedReaderDriverOpt(i, "COMM_TYPE_SUPPORTED", tmp,
                        ref length);
                    // int.Parse throws FormatException if the option text is not a plain integer.
                    driverinf.CommTypeSupported = (uint)int.Parse(tmp.ToString());
                    driverinf.Status = ConnStatus.Disconnect;
                    DriverList.Add(driverinf);
                }
            }
        }

        /// <summary>
        /// Builds a checksum from the tag UID. The UID bytes become uppercase hex text, and the
        /// ASCII codes at text positions 8, 12, 14 and 15 are summed with 90 to give x. If those
        /// four characters are all '0' (ASCII 48), x is 282 (0x11A), y is 1 ^ 48 = 0x31, and x
        /// &lt;&lt; 8 is 0x11A00, whose bytes are 00 1A 01 00. m[0] becomes 0x31, so the result is
        /// 31 1A 00 00.
        /// </summary>
        private static byte[] GetVerifyData(byte[] uid)
        {
            byte[] temp=Encoding.ASCII.GetBytes(BitConverter.ToString(uid).Replace("-",string.Empty));
            var x = temp[8] + temp[12] + temp[14] + temp[15] + 90;
            var y = BitConverter.GetBytes(((x >> 8) & 0xff) ^ temp[15]);
            var m = BitConverter.GetBytes(x << 8);
            m[0] = y[0];
            // Only the first two bytes of the result are filled; bytes 2 and 3 stay zero.
            var n = new byte[4];
            for (var i = 0; i < 2; i++)
            {
                n[i] = m[m.Length - 4 + i];
            }
            return n;
        }

        /// <summary>
        /// Walks the driver's tag data reports after an inventory. Each tag whose UID is not
        /// already in tagList is connected and read at sec * 4 + block for num blocks, then added
        /// in one of two ways depending on Verify.
        /// </summary>
        private void ReadTagInf(RFIDReaderDriverInf driverInf, ref ObservableCollection<RFIDTagInf> tagList, byte sec,
            byte block, byte num)
        {
            var count = rfidlib_reader.RDR_GetTagDataReportCount(driverInf.Handle);
            var ptr = rfidlib_reader.RDR_GetTagDataReport(driverInf.Handle, 1);
            // A report selector of 1 fetches the first report and 2 the next; the walk ends when a
            // zero pointer comes back.
            while (ptr.ToUInt64() > 0)
            {
                uint type = 0, cont_rd = 0, antId = 0;
                byte dsfid = 0;
                var raw_uid = new byte[16];
                var uMsgStatus = rfidlib_aip_iso15693.ISO15693_ParseTagDataReport(ptr, ref type, ref cont_rd, ref antId,
                    ref dsfid, raw_uid);
                if (uMsgStatus == 0)
                {
                    byte rfu = 8;
                    var tmp = new RFIDTagInf(type, (int)cont_rd, antId, raw_uid, rfu);
                    // Skips UIDs already listed, so a tag seen by several drivers or in several
                    // reports is read only once.
                    if (tagList.All(p => p.UID != tmp.UID))
                    {
                        UIntPtr hLabel = UIntPtr.Zero;

                        rfidlib_aip_iso15693.ISO15693_Connect(driverInf.Handle, (uint)tmp.TypeCode,
                            1,
                            tmp.UIDRaw, ref hLabel);
                        tmp.Handle = hLabel;
                        // The read status is stored on the tag instead of being checked here, and
                        // tmp.Data receives the block contents.
                        tmp.LastReadStatus = rfidlib_aip_iso15693.ISO15693_ReadMultiBlocks(driverInf.Handle, tmp.Handle,
                            0, (uint)(sec * 4 + block), num, ref Readed, tmp.Data, tmp.DataLength, ref ReadedBuffer);
                        tmp.UpdateFinish();
                        // The first two bytes read are compared with the first two checksum bytes
                        // as Int16. On a mismatch the tag is dropped from this scan.
                        if (Verify)
                        {
                            if (BitConverter.ToInt16(GetVerifyData(tmp.UIDRaw), 0) ==
                                BitConverter.ToInt16(new ArraySegment<byte>(tmp.Data, 0, 2).ToArray(), 0))
                            {
                                tmp.GetDish();
                                tagList.Add(tmp);
                            }
                        }
                        else
                        {
                            // Without verification, one physical tag may yield several entries,
                            // and all of them are added.
                            foreach (var dish in tmp.GetMuitiDish())
                            {
                                tagList.Add(dish);
                            }
                        }
                    }
                }
                ptr = rfidlib_reader.RDR_GetTagDataReport(driverInf.Handle, 2);
            }
        }

        /// <summary>
        /// Rebuilds the driver list and tries to open each driver with a connection string made
        /// from the given link settings. Status becomes Ready once any driver opens and is not
        /// reset by a later failure. If every open fails it ends as InitFail; if the first fails
        /// and a later one opens it ends as Ready; with no drivers it stays Initing.
        /// </summary>
        public void RefreshAllDriverInfo(RFLinkType type, string ip, string port, string com, string rate, string frame)
        {
            GetDrivers();
            foreach (RFIDReaderDriverInf driverInf in DriverList)
            {
                UIntPtr hlabel = new UIntPtr(0);
                driverInf.Status = ConnStatus.Connecting;
                // A nonzero return from RDR_Open means the open failed, and the handle is then not
                // stored.
                if (
                    rfidlib_reader.RDR_Open(driverInf.GetConnStr(type, ip, port, com, rate, frame), ref hlabel) !=
                    0)
                {
                    driverInf.Status = ConnStatus.Disconnect;
                }
                else
                {
                    driverInf.Status = ConnStatus.Connected;
                    driverInf.AntennaCount = rfidlib_reader.RDR_GetAntennaInterfaceCount(hlabel);
                    // The RF field stays off until EnableRFTransmitter is called.
                    rfidlib_reader.RDR_CloseRFTransmitter(hlabel);

                    driverInf.Status = ConnStatus.Disconnect;
                    driverInf.Handle = hlabel;
                    Status = ComponentStatus.Ready;
                }
                // InitFail is set only while no driver has opened yet.
                if (Status == ComponentStatus.Initing)
                {
                    Status = ComponentStatus.InitFail;
                }
            }
        }

        /// <summary>
        /// Polling loop for a background thread: it scans about every 200 ms and switches the RF
        /// field off when Refreshing is cleared.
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
        /// Runs one inventory on every driver, collects the read tags into a new list and publishes
        /// it as NewTagList. Handlers of OnUpdataing run synchronously on the calling thread, which
        /// is the refresh thread when RefreshTag drives this.
        /// </summary>
        public void RefreshTagOnes()
        {
            var newtaglist = new ObservableCollection<RFIDTagInf>();
            foreach (RFIDReaderDriverInf driverInf in DriverList)
            {
                // Inventory parameters are added only when the list was created, and the same list
                // is destroyed once the driver is done.
                var pDNodeInvenParamSpecList = rfidlib_reader.RDR_CreateInvenParamSpecList();
                if (pDNodeInvenParamSpecList.ToUInt64() != 0)
                {
                    rfidlib_aip_iso15693.ISO15693_CreateInvenParam(pDNodeInvenParamSpecList, 0, 0, 0, 0);
                }
                var resultFirst = rfidlib_reader.RDR_TagInventory(driverInf.Handle,
                    1,
                    0,
                    null, pDNodeInvenParamSpecList);
                // While inventory returns -21, the reports gathered so far are read and inventory
                // continues with action 2. Any result other than -21 or 0 skips reading for that
                // driver.
                while (resultFirst == -21)
                {
                    // In verify mode the read spans Length + VerifyLength blocks, so one read
                    // brings both the checksum bytes, which ReadTagInf checks at the start of the
                    // data, and the data. Sector 0 is passed because the block value already
                    // includes SecNo * 4, and sums above 255 wrap in the byte cast.
                    if (Verify)
                    {
                        ReadTagInf(driverInf, ref newtaglist, 0, (byte)(SecNo * 4 + VerifyBlockNo),
                            (byte)(Length + VerifyLength));
                    }
                    else
                    {
                        ReadTagInf(driverInf, ref newtaglist, 0, (byte)(SecNo * 4 + BlockNo), Length);
                    }
                    resultFirst = rfidlib_reader.RDR_TagInventory(driverInf.Handle, 2,
                        0,
                        null, pDNodeInvenParamSpecList);
                }
                // A final result of 0 gets one last pass over the remaining reports.
                if (resultFirst == 0)
                {
                    if (Verify)
                    {
                        ReadTagInf(driverInf, ref newtaglist, 0, (byte)(SecNo * 4 + BlockNo),
                            (byte)(Length + VerifyLength));
                    }
                    else
                    {
                        ReadTagInf(driverInf, ref newtaglist, 0, (byte)(SecNo * 4 + BlockNo), Length);
                    }
                }
                if (pDNodeInvenParamSpecList.ToUInt64() != 0)
                {
                    rfidlib_reader.DNODE_Destroy(pDNodeInvenParamSpecList);
                }
            }
            NewTagList = newtaglist;
            // Copying the event to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            UIUpdate temp = OnUpdataing;
            if (temp != null)
            {
                temp();
            }
        }

        /// <summary>
        /// Makes TagList match NewTagList, counting each add and each removal in ChangeCount.
        /// Matching uses RFIDTagInf.Equals. With TagList {A, B} and NewTagList {B, C}, C is added
        /// and A removed, so ChangeCount is 2.
        /// </summary>
        public void UpdateTag()
        {
            ChangeCount = 0;
            var add = new ObservableCollection<RFIDTagInf>();
            foreach (var inf in NewTagList) 
            if (TagList.All(p => !p.Equals(inf)))
            {
                add.Add(inf);
                ChangeCount++;
            }
            // Additions are collected first and applied afterwards.
            foreach (var inf in add)
            {
                TagList.Add(inf);
            }
            add.Clear();
            // This pass enumerates TagList itself, so removals are gathered in add and applied
            // after the loop, since changing a collection while enumerating it throws.
            foreach (var inf in TagList)
                if (NewTagList.Count(p => p.Equals(inf)) == 0)
                {
                    add.Add(inf);
                    ChangeCount++;
                }
            foreach (var inf in add)
            {
                TagList.Remove(inf);
            }
        }

        /// <summary>
        /// Parses one report and, for a UID not yet in tagList, adds the tag, then reads
        /// VerifyLength blocks at SecNo * 4 + VerifyBlockNo. If the stored bytes match the
        /// checksum, the tag is removed again, so only tags that failed the check stay listed.
        /// </summary>
        private void VerifyTag(RFIDReaderDriverInf driverInf, UIntPtr TagDataReport,
            ref ObservableCollection<RFIDTagInf> tagList)
        {
            uint type = 0, cont_rd = 0, antId = 0;
            byte dsfid = 0;
            var rawUID = new byte[16];
            var uMsgStatus = rfidlib_aip_iso15693.ISO15693_ParseTagDataReport(TagDataReport, ref type,
                ref cont_rd, ref antId, ref dsfid, rawUID);
            if (uMsgStatus == 0)
            {
                byte rfu = 8;
                var tmp = new RFIDTagInf(type, (int)cont_rd, antId, rawUID, rfu);
                if (tagList.All(p => p.UID != tmp.UID))
                {
                    tagList.Add(tmp);
                    UIntPtr hLabel = UIntPtr.Zero;
                    rfidlib_aip_iso15693.ISO15693_Connect(driverInf.Handle, (uint)tmp.TypeCode,
                        1, tmp.UIDRaw,
                        ref hLabel);
                    tmp.Handle = hLabel;
                    tmp.LastReadStatus = rfidlib_aip_iso15693.ISO15693_ReadMultiBlocks(driverInf.Handle, tmp.Handle,
                        0, (uint)(SecNo * 4 + VerifyBlockNo), VerifyLength, ref Readed, tmp.Data, tmp.DataLength,
                        ref ReadedBuffer);
                    tmp.UpdateFinish();
                    // The comparison is Int32, and checksum bytes 2 and 3 are always zero, so tag
                    // data bytes 2 and 3 must also be zero to match.
                    if (BitConverter.ToInt32(GetVerifyData(rawUID), 0) == BitConverter.ToInt32(tmp.Data, 0))
                    {
                        var verifiedTag = tagList.FirstOrDefault(p => p.UID == tmp.UID);
                        tagList.Remove(verifiedTag);
                    }
                }
            }
        }

        /// <summary>
        /// Writes data to the tag in one report, and the write counts as done only once a read-back
        /// equals data.
        /// </summary>
        private void WriteOneTag(RFIDReaderDriverInf driverInf, ObservableCollection<RFIDTagInf> tagList, byte[] data,
            byte sec, byte block, byte num, UIntPtr TagDataReport)
        {
            uint type = 0, cont_rd = 0, antId = 0;
            byte dsfid = 0;
            var rawUID = new byte[16];
            var uMsgStatus = rfidlib_aip_iso15693.ISO15693_ParseTagDataReport(TagDataReport, ref type,
                ref cont_rd, ref antId, ref dsfid, rawUID);
            if (uMsgStatus == 0)
            {
                byte rfu = 8;
                var tmp = new RFIDTagInf(type, (int)cont_rd, antId, rawUID, rfu);
                // Proceeds only when every entry in tagList has this tag's UID, which includes an
                // empty list.
                if (tagList.All(p => p.UID == tmp.UID))
                {
                    tagList.Add(tmp);
                    UIntPtr hLabel = UIntPtr.Zero;
                    rfidlib_aip_iso15693.ISO15693_Connect(driverInf.Handle, (uint)tmp.TypeCode,
                        1,
                        tmp.UIDRaw,
                        ref hLabel);
                    tmp.Handle = hLabel;
                    tmp.LastReadStatus = rfidlib_aip_iso15693.ISO15693_ReadMultiBlocks(driverInf.Handle, tmp.Handle,
                        0, (uint)(sec * 4 + block), num, ref Readed, tmp.Data, tmp.DataLength, ref ReadedBuffer);
                    tmp.UpdateFinish();
                    var tmout = 0;
                    // The arrays are compared as full hex text, so a match needs the same length
                    // and bytes. The loop allows at most four write attempts (tmout 0 to 3), and
                    // on the next mismatch with tmout at 4 it throws OperationCanceledException.
                    while (BitConverter.ToString(tmp.Data) != BitConverter.ToString(data))
                    {
                        if (tmout > 3)
                        {
                            throw new OperationCanceledException("WriteTagFail!WriteCountOverload!");
                        }
                        tmp.LastReadStatus = rfidlib_aip_iso15693.ISO15693_WriteMultipleBlocks(driverInf.Handle,
                            tmp.Handle,
                            (byte)(sec * 4 + block), num,
                            data, (byte)data.Length);
                        tmout++;
                        tmp.LastReadStatus = rfidlib_aip_iso15693.ISO15693_ReadMultiBlocks(driverInf.Handle, tmp.Handle,
                            0,
                            (uint)(sec * 4 + block), num, ref Readed, tmp.Data, tmp.DataLength,
                            ref ReadedBuffer);
                        tmp.UpdateFinish();
                    }
                }
            }
        }

        /// <summary>
        /// For each tag data report on the driver, writes the tag and then, in verify mode, runs
        /// VerifyTag on the same report.
        /// </summary>
        private void WriteTagInf(RFIDReaderDriverInf driverInf, ref ObservableCollection<RFIDTagInf> tagList, byte[] data,
            byte sec,
            byte block, byte num)
        {
            var count = rfidlib_reader.RDR_GetTagDataReportCount(driverInf.Handle);
            var ptr = rfidlib_reader.RDR_GetTagDataReport(driverInf.Handle, 1);
            while (ptr.ToUInt64() > 0)
            {
                WriteOneTag(driverInf, tagList, data, sec, block, num, ptr);
                if (Verify)
                {
                    VerifyTag(driverInf, ptr, ref tagList);
                }
                ptr = rfidlib_reader.RDR_GetTagDataReport(driverInf.Handle, 2);
            }
        }

        /// <summary>
        /// Inventories every driver and reads the data area of each tag found. After a final
        /// inventory result of 0 it filters the read tags against tagList and writes data to the
        /// driver's tags. The filtered list becomes NewTagList and OnUpdataing is raised, as in
        /// RefreshTagOnes.
        /// </summary>
        public void WriteTagOnes(byte[] data, List<string> tagList)
        {
            var newtaglist = new ObservableCollection<RFIDTagInf>();
            foreach (RFIDReaderDriverInf driverInf in DriverList)
            {
                var pDNodeInvenParamSpecList = rfidlib_reader.RDR_CreateInvenParamSpecList();
                if (pDNodeInvenParamSpecList.ToUInt64() != 0)
                {
                    rfidlib_aip_iso15693.ISO15693_CreateInvenParam(pDNodeInvenParamSpecList, 0, 0, 0, 0);
                }
                var resultFirst = rfidlib_reader.RDR_TagInventory(driverInf.Handle,
                    1, 0,
                    null, pDNodeInvenParamSpecList);
                // Reports are read once straight after the first inventory and again on each -21
                // round.
                ReadTagInf(driverInf, ref newtaglist, SecNo, BlockNo, Length);
                while (resultFirst == -21)
                {
                    ReadTagInf(driverInf, ref newtaglist, SecNo, BlockNo, Length);
                    resultFirst = rfidlib_reader.RDR_TagInventory(driverInf.Handle, 2,
                        0,
                        null, pDNodeInvenParamSpecList);
                }
                if (resultFirst == 0)
                {
                    var removelist=new List<RFIDTagInf>();
                    foreach (var inf in newtaglist)
                    {
                        // A read tag is dropped when tagList holds any entry p for which
                        // p.Equals(inf.UID) is false. An empty tagList drops nothing.
                        if (tagList.Exists(p => !p.Equals(inf.UID)))
                        {
                            removelist.Add(inf);
                        }
                    }
                    foreach (var inf in removelist)
                    {
                        newtaglist.Remove(inf);
                    }
                    // Only reached when inventory finished with 0; other results skip writing for
                    // this driver.
                    WriteTagInf(driverInf, ref newtaglist, data, SecNo, BlockNo, Length);
                }
                if (pDNodeInvenParamSpecList.ToUInt64() != 0)
                {
                    rfidlib_reader.DNODE_Destroy(pDNodeInvenParamSpecList);
                }
            }
            NewTagList = newtaglist;
            UIUpdate temp = OnUpdataing;
            if (temp != null)
            {
                temp();
            }
        }

        /// <summary>
        /// Closes every driver handle and empties DriverList, after which the transmitter and tag
        /// calls have no drivers to act on.
        /// </summary>
        public void Dispose()
        {
            foreach (var driverInf in DriverList)
            {
                rfidlib_reader.RDR_Close(((RFIDReaderDriverInf)driverInf).Handle);
            }
            DriverList.Clear();
        }

        /// <summary>
        /// Raised after each scan or write pass once NewTagList is set; handlers usually follow
        /// with UpdateTag.
        /// </summary>
        public event UIUpdate OnUpdataing;

        /// <summary>
        /// Parameterless notification: handlers learn only that new tag data is ready.
        /// </summary>
        public delegate void UIUpdate();
    }
}
