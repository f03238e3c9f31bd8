/*
 * Manages ISO 15693 RFID readers through the rfidlib native wrapper. The constructor loads the
 * reader drivers, and RefreshAllDriverInfo opens each one and stores its handle; inventory, read
 * and write calls need those handles. RefreshTagOnes, RegTagOnes and WriteTagOnes each run an
 * inventory on every reader and collect the tags found into a fresh list, deduplicated by UID.
 * Each then publishes that list as NewTagList and raises OnUpdataing. UpdateTag merges NewTagList
 * into the public TagList and counts the changes, while StartRefreshTag repeats RefreshTagOnes on
 * a background thread until StopRefreshTag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using IxneVio.Entity.Biz;
using IxneVio.Lib;
using IxneVio.Tools;
using IxneVio.Tools.Enums;
using NLog;

namespace IxneVio.Biz{
    public class RFIDReaderWriterManager : Infterfaces.IRFIDReaderWriterManager, IDisposable{
        private readonly byte BlockNo;
        private readonly byte Length;
        private readonly Logger Logger;
        private readonly byte SecNo;
        /// <summary>
        /// When true, a tag is only listed if the first two bytes read from it match GetVerifyData
        /// of its UID, and refresh reads start at VerifyBlockNo and cover Length + VerifyLength
        /// blocks.
        /// </summary>
        private readonly bool Verify;
        private readonly byte VerifyBlockNo;
        private readonly byte VerifyLength;
        /// <summary>
        /// Readed and ReadedBuffer are passed by ref to every ISO15693_ReadMultiBlocks call, so
        /// each read overwrites them and they are shared across tags and readers.
        /// </summary>
        private uint Readed;
        private uint ReadedBuffer;
        /// <summary>
        /// Loop flag for RefreshTag; the thread checks it only between passes.
        /// </summary>
        private bool Refreshing;
        private Thread RefreshThread;
        /// <summary>
        /// Only loads drivers here. No reader is opened until RefreshAllDriverInfo, so until then
        /// Status stays Initing and the driver handles are unset.
        /// </summary>
        public RFIDReaderWriterManager(bool verify, byte secno, byte blkno, byte length, byte verifylength, byte verifyblkno){
            Logger = LogManager.GetCurrentClassLogger();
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
        /// <summary>
        /// Initing until RefreshAllDriverInfo runs, then Ready or InitFail.
        /// </summary>
        public ComponentStatus Status { get; private set; }
        public ObservableCollection<RFIDTagInf> TagList { get; private set; }
        public event ShardUtility.UIUpdate OnUpdataing;

        /// <summary>
        /// Holds the result of the latest RefreshTagOnes, RegTagOnes or WriteTagOnes. It is null
        /// until one of them runs, so UpdateTag and Reset need one of those calls first.
        /// </summary>
        private ObservableCollection<RFIDTagInf> NewTagList { get; set; }

        /// <summary>
        /// Number of tags added plus tags removed by the last UpdateTag.
        /// </summary>
        public int ChangeCount { get; private set; }

        /// <summary>
        /// Casts each entry to RFIDReaderDriverInf, which is the only type GetDrivers adds.
        /// </summary>
        public void DisableRFTransmitter(){
            foreach (var readerDriverInfBase in DriverList){
                rfidlib_reader.RDR_CloseRFTransmitter(((RFIDReaderDriverInf) readerDriverInfBase).Handle);
            }
        }

        public void EnableRFTransmitter(){
            foreach (var readerDriverInfBase in DriverList){
                rfidlib_reader.RDR_OpenRFTransmitter(((RFIDReaderDriverInf) readerDriverInfBase).Handle);
            }
        }

        /// <summary>
        ///     获取受支持的设备
        /// </summary>
        private void GetDrivers(){
            DriverList = new List<ReaderDriverInfBase>();

            // The load status is only logged. If no drivers load, the count is zero and DriverList
            // stays empty.
            var status = rfidlib_reader.RDR_LoadReaderDrivers("\\Drivers");

            Logger.Debug("LoadDriverStatus:" + status);

            var driverCount = rfidlib_reader.RDR_GetLoadedReaderDriverCount();
            Logger.Debug("LoadDriverCount:" + driverCount);

            for (uint i = 0; i < driverCount; i++){
                // Make New Inf!
                var tmpInf = new RFIDReaderDriverInf();

                // Get the T_CATALOG of Driver;
                var catalog = new StringBuilder();
                // Fills the buffer with 64 null characters so the native call has room to write,
                // and passes the builder's capacity as the buffer size.
                catalog.Append('\0', 64);
                var bufferLength = (uint) catalog.Capacity;

                rfidlib_reader.RDR_GetLoadedReaderDriverOpt(i, "CATALOG", catalog, ref bufferLength);
                tmpInf.CataLog = catalog.ToString();

                // Keeps only drivers whose CATALOG option is exactly Reader and skips all others.
                if (tmpInf.CataLog == "Reader"){
                    var name = new StringBuilder();
                    name.Append('\0', 64);
                    bufferLength = (uint) name.Capacity;

                    rfidlib_reader.RDR_GetLoadedReaderDriverOpt(i, "NAME", name, ref bufferLength);
                    tmpInf.Name = name.ToString();

                    var type = new StringBuilder();
                    type.Append('\0', 64);
                    bufferLength = (uint) type.Capacity;

                    rfidlib_reader.RDR_GetLoadedReaderDriverOpt(i, "ID", type, ref bufferLength);
                    tmpInf.ProductType = type.ToString();

                    var supportConnected = new StringBuilder();
                    supportConnected.Append('\0', 64);
                    bufferLength = (uint) supportConnected.Capacity;

                    rfidlib_reader.RDR_GetLoadedReaderDriverOpt(i, "COMM_TYPE_SUPPORTED", supportConnected, ref bufferLength);
                    // int.Parse throws a FormatException if the option is not a decimal number,
                    // and this fails the constructor.
                    tmpInf.CommTypeSupported = (uint) int.Parse(supportConnected.ToString());

                    tmpInf.Status = ConnStatus.Disconnect;

                    DriverList.Add(tmpInf);
                }
            }
        }

        /// <summary>
        /// Turns the UID into an uppercase hex string with no dashes, then sums the ASCII codes of
        /// hex characters 8, 12, 14 and 15 and adds 90. For example, if all four are '0' (48), src
        /// = 282 = 0x11A. On a little-endian machine, src &lt;&lt; 8 = 0x11A00 gives the bytes 00
        /// 1A 01 00, and the first byte is replaced by (1 &amp; 255) ^ 48 = 0x31, so the result is
        /// 31 1A 00 00. The UID needs at least 8 bytes.
        /// </summary>
        private static byte[] GetVerifyData(byte[] uid){
            var s = Encoding.ASCII.GetBytes(BitConverter.ToString(uid).Replace("-", string.Empty));
            var src = s[8] + s[12] + s[14] + s[15] + 90;
            // & binds less tightly than >>, and ^ less tightly than &, so this is ((src >> 8) &
            // 255) ^ s[15].
            var newBytes = BitConverter.GetBytes(src >> 8 & 255 ^ s[15]);
            var destinationArray = BitConverter.GetBytes(src << 8);
            destinationArray[0] = newBytes[0];
            var dst = new byte[4];
            // destinationArray.Length - 4 is 0 for a 4-byte int, so this copies bytes 0 and 1, and
            // bytes 2 and 3 of dst stay zero.
            for (var i = 0; i < 2; i++){
                dst[i] = destinationArray[destinationArray.Length - 4 + i];
            }

            return dst;
        }

        public void MakeNewTagList(){
            TagList = new ObservableCollection<RFIDTagInf>();
        }

        /// <summary>
        /// Walks the tag reports from the last inventory on this reader. For each UID not yet in
        /// tagList, it connects to the tag and reads num blocks starting at block sec*4 + block. A
        /// failed connect or read is only logged, and the tag is still handled with whatever Data
        /// holds.
        /// </summary>
        private void ReadTagInf(RFIDReaderDriverInf driverInf, ref ObservableCollection<RFIDTagInf> tagList, byte sec, byte block, byte num){
            rfidlib_reader.RDR_GetTagDataReportCount(driverInf.Handle);

            // GetTagDataReport is called with 1 for the first report and with 2 for each later
            // one, and a zero pointer ends the loop.
            for (var tagDataReport = rfidlib_reader.RDR_GetTagDataReport(driverInf.Handle, 1);
                tagDataReport.ToUInt64() > 0UL;
                tagDataReport = rfidlib_reader.RDR_GetTagDataReport(driverInf.Handle, 2)){
                // This Just for InitTags!
                uint antenna = 0, readCount = 0, timestamp = 0;
                byte typeCode = 0;
                var uid = new byte[16];

                var result = rfidlib_aip_iso15693.ISO15693_ParseTagDataReport(tagDataReport, ref antenna, ref readCount, ref timestamp, ref typeCode, uid);
                if (result == 0){
                    byte block_size = 0x08;

                    var tmp = new RFIDTagInf(antenna, (int) readCount, timestamp, uid, block_size);

                    // Deduplicates by UID, so a tag reported twice in one pass, or reported by a
                    // second reader, is read once.
                    if (tagList.All(p => p.UID != tmp.UID)){
                        nuint handle = UIntPtr.Zero;

                        result = rfidlib_aip_iso15693.ISO15693_Connect(driverInf.Handle, (uint) tmp.TypeCode,
                            1, tmp.UIDRaw, ref handle);
                        if (result != 0){
                            Logger.Debug("ConnTagFail"+result);
                        }

                        tmp.Handle = handle;

                        tmp.LastReadStatus = rfidlib_aip_iso15693.ISO15693_ReadMultiBlocks(driverInf.Handle, tmp.Handle, 0, (uint) sec*4+block, num, ref Readed, tmp.Data, tmp.DataLength,
                            ref ReadedBuffer);
                        if (tmp.LastReadStatus != 0){
                            Logger.Debug("ReadTagFail"+tmp.LastReadStatus);
                        }
                        

                        tmp.UpdateFinish();

                        if (Verify){
                            
                            // Compares the first two bytes of Data, read as Int16, with the first
                            // two bytes of the UID's verify value; a tag that does not match is
                            // left out of the list.
                            if (BitConverter.ToInt16(GetVerifyData(tmp.UIDRaw), 0) ==
                                BitConverter.ToInt16(new ArraySegment<byte>(tmp.Data, 0, 2).ToArray(), 0)){
                                tmp.GetDish();
                                tagList.Add(tmp);
                            }
                        } else{
                            tagList.Add(tmp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens every loaded driver with a connection string built from the given link settings.
        /// On success it records the antenna count, switches the RF transmitter off and keeps the
        /// handle; StartRefreshTag switches the transmitter back on.
        /// </summary>
        public void RefreshAllDriverInfo(RFLinkType type, String ip, String port, String com, String rate, String frame){
            foreach (var readerDriverInfBase in DriverList){
                nuint handle = new UIntPtr(0);
                var driverInf = (RFIDReaderDriverInf) readerDriverInfBase;
                driverInf.Status = ConnStatus.Connecting;
                Logger.Debug(driverInf.GetConnStr(type, ip, port, com, rate, frame));

                // A nonzero return means the open failed, and no new handle is stored for this
                // driver.
                if (rfidlib_reader.RDR_Open(driverInf.GetConnStr(type,ip,port,com,rate,frame), ref handle) != 0){
                    driverInf.Status = ConnStatus.Disconnect;
                    Logger.Debug("RDR_Open Fail");
                } else{
                    driverInf.Status = ConnStatus.Connected;
                    driverInf.AntennaCount = rfidlib_reader.RDR_GetAntennaInterfaceCount(handle);
                    rfidlib_reader.RDR_CloseRFTransmitter(handle);
                    driverInf.Status = ConnStatus.Disconnect;
                    driverInf.Handle = handle;
                    // One reader opening successfully makes the component Ready, and a later
                    // failure does not undo this.
                    Status = ComponentStatus.Ready;
                }

                // If no reader has opened so far, Status becomes InitFail, but a later success in
                // the same loop still sets Ready.
                if (Status == ComponentStatus.Initing){
                    Status = ComponentStatus.InitFail;
                }

                Logger.Debug("Driver:"+driverInf.CataLog+driverInf.Name+driverInf.ProductType);
           }
        }

        private void RefreshTag(){
            // Runs one full inventory pass every 200 ms until Refreshing is cleared, then switches
            // the RF transmitters off.
            while (Refreshing){
                Logger.Trace("BeginRefreshTag");
                RefreshTagOnes();
                Logger.Trace("EndRefreshTag");
                Thread.Sleep(200);
            }
            DisableRFTransmitter();
        }

        public void RefreshTagOnes(){
            // A single list is shared by all readers, so a tag seen by two readers appears once.
            var tagList = new ObservableCollection<RFIDTagInf>();
            foreach (var readerDriverInfBase in DriverList){
                var driverInf = (RFIDReaderDriverInf) readerDriverInfBase;
                var pInvenParamSpecList = rfidlib_reader.RDR_CreateInvenParamSpecList();
                // If creating the spec list returns a zero pointer, no parameters are added, and
                // that zero pointer is passed to the inventory.
                if (pInvenParamSpecList.ToUInt64() != 0UL){
                    rfidlib_aip_iso15693.ISO15693_CreateInvenParam(pInvenParamSpecList, 0, 0, 0, 0);
                }

                var status = rfidlib_reader.RDR_TagInventory(driverInf.Handle, 1, 0, null, pInvenParamSpecList);
                // The first inventory call uses 1 and later calls use 2. While the call returns
                // -21, the reports gathered so far are read and the inventory is called again; a
                // final return of 0 gets one more read below.
                while (status == -21){
                    if (Verify){
                        // The sector offset goes into the block byte and sec is 0. For example,
                        // SecNo 2 and VerifyBlockNo 1 give start block 9, and the byte cast wraps
                        // values above 255.
                        ReadTagInf(driverInf, ref tagList, 0, (byte) (SecNo*4+VerifyBlockNo), (byte) (Length+VerifyLength));
                    } else{
                        ReadTagInf(driverInf, ref tagList, 0, (byte) (SecNo*4+BlockNo), Length);
                    }
                    status = rfidlib_reader.RDR_TagInventory(driverInf.Handle, 2, 0, null, pInvenParamSpecList);
                }

                // When Get Success!
                if (status == 0){

                    if (Verify){
                        ReadTagInf(driverInf, ref tagList, 0, (byte)(SecNo * 4 + VerifyBlockNo), (byte)(Length + VerifyLength));
                    }
                    else{
                        ReadTagInf(driverInf, ref tagList, 0, (byte)(SecNo * 4 + BlockNo), Length);
                    }
                }
          
                // The spec list is native memory and is destroyed after each reader's pass.
                if (pInvenParamSpecList.ToUInt64() != 0UL){
                    rfidlib_reader.DNODE_Destroy(pInvenParamSpecList);
                }
            }
            // Publishes only the new snapshot; TagList does not change until UpdateTag is called.
            NewTagList = tagList;
            if (OnUpdataing != null){
                OnUpdataing();
            }
        }

        /// <summary>
        /// Reads the verify range of tags during the inventory. Then it writes the UID-derived
        /// verify value into block SecNo*4 + VerifyBlockNo of each reported tag that is not already
        /// listed.
        /// </summary>
        public void RegTagOnes(){
            var tagList = new ObservableCollection<RFIDTagInf>();
            foreach (var readerDriverInfBase in DriverList){
                var driverInf = (RFIDReaderDriverInf) readerDriverInfBase;
                var pInvenParamSpecList = rfidlib_reader.RDR_CreateInvenParamSpecList();
                if (pInvenParamSpecList.ToUInt64() != 0UL){
                    rfidlib_aip_iso15693.ISO15693_CreateInvenParam(pInvenParamSpecList, 0, 0, 0, 0);
                }

                var status = rfidlib_reader.RDR_TagInventory(driverInf.Handle, 1, 0, null, pInvenParamSpecList);
                while (status == -21){
                    // WriteOneTag skips any tag this adds to tagList, because it only handles UIDs
                    // not yet listed. With Verify on, only tags whose stored verify bytes already
                    // match are added here.
                    ReadTagInf(driverInf, ref tagList, SecNo, VerifyBlockNo, VerifyLength);
                    
                    status = rfidlib_reader.RDR_TagInventory(driverInf.Handle, 2, 0, null, pInvenParamSpecList);
                }

                // When Get Success!
                if (status == 0){
                    rfidlib_reader.RDR_GetTagDataReportCount(driverInf.Handle);

                    for (var tagDataReport = rfidlib_reader.RDR_GetTagDataReport(driverInf.Handle, 1);
                        tagDataReport.ToUInt64() > 0UL;
                        tagDataReport = rfidlib_reader.RDR_GetTagDataReport(driverInf.Handle, 2)){
                        // This Just for InitTags!
                        uint antenna = 0, readCount = 0, timestamp = 0;
                        byte typeCode = 0;
                        var uid = new byte[16];
                        // The parse status is not checked here; WriteOneTag parses the same report
                        // again and does nothing if that parse fails.
                        status = rfidlib_aip_iso15693.ISO15693_ParseTagDataReport(tagDataReport, ref antenna, ref readCount, ref timestamp, ref typeCode, uid);
                        var verifyData = GetVerifyData(uid);
                        // If a tag still mismatches after four writes, WriteOneTag throws
                        // OperationCanceledException, which leaves this method without publishing
                        // NewTagList.
                        WriteOneTag(driverInf, tagList, verifyData, (byte) (SecNo), VerifyBlockNo, VerifyLength,
                            tagDataReport);

                    }
                }
          

                if (pInvenParamSpecList.ToUInt64() != 0UL){
                    rfidlib_reader.DNODE_Destroy(pInvenParamSpecList);

                    
                }

            }
            NewTagList = tagList;
            Logger.Debug("RegTagDone!");
            if (OnUpdataing != null){
                OnUpdataing();
            }
        }

        public void Reset(){
            // Empties the current NewTagList object in place and notifies listeners. It throws if
            // no pass has set NewTagList yet.
            NewTagList.Clear();
            Logger.Debug("ResetInvokeOnUpdataing");
            if (OnUpdataing != null){
                OnUpdataing();
            }
        }

        public void ResetTag(){
            TagList = new ObservableCollection<RFIDTagInf>();
        }

        public void StartRefreshTag(){
            // Switches every RF transmitter on and calls RDR_ResetCommuImmeTimeout on each reader
            // before the background thread starts polling.
            EnableRFTransmitter();

            foreach (var readerDriverInfBase in DriverList){
               rfidlib_reader.RDR_ResetCommuImmeTimeout(((RFIDReaderDriverInf) readerDriverInfBase).Handle); 
            }
            Refreshing = true;
            RefreshThread = new Thread(RefreshTag);
            RefreshThread.Start();
        }

        public void StopRefreshTag(){
            // Only clears the flag. The thread finishes its current pass and then disables the
            // transmitters itself, which happens after this method returns.
            Refreshing = false;
        }

        /// <summary>
        /// Makes TagList match NewTagList while keeping existing entries, comparing with
        /// RFIDTagInf.Equals. For example, TagList {A, B} and NewTagList {B, C} gives one addition
        /// (C) and one removal (A), so TagList ends as {B, C} and ChangeCount is 2. Additions run
        /// first, and removals are gathered before any are removed so TagList does not change while
        /// it is enumerated.
        /// </summary>
        public void UpdateTag(){
            ChangeCount = 0;
            var lostList = new ObservableCollection<RFIDTagInf>();
            foreach (var rfidTagInf in NewTagList){
                if (TagList.All(p => !p.Equals(rfidTagInf))){
                    lostList.Add(rfidTagInf);
                    ChangeCount++;
                }
            }
            foreach (var rfidTagInf in lostList){
                TagList.Add(rfidTagInf);
            }
            lostList.Clear();
            foreach (var rfidTagInf in TagList){
                if (NewTagList.Count(p => p.Equals(rfidTagInf)) == 0){
                    lostList.Add(rfidTagInf);
                    ChangeCount++;
                }
            }

            foreach (var rfidTagInf in lostList){
                TagList.Remove(rfidTagInf);
            }
        }

        /// <summary>
        /// For a tag not yet in tagList, adds it and reads VerifyLength blocks from SecNo*4 +
        /// VerifyBlockNo. If the first four bytes, as Int32, equal the UID's verify value, the tag
        /// is removed from the list again; otherwise it stays.
        /// </summary>
        private void VerifyTag(RFIDReaderDriverInf driverInf, UIntPtr TagDataReport,
            ref ObservableCollection<RFIDTagInf> tagList){
            uint antenna = 0, readCount = 0, timestamp = 0;
            byte typeCode = 0;
            var uid = new byte[16];

            var result = rfidlib_aip_iso15693.ISO15693_ParseTagDataReport(TagDataReport, ref antenna, ref readCount, ref timestamp, ref typeCode, uid);
            if (result == 0){
                byte block_size = 0x08;

                var tmp = new RFIDTagInf(antenna, (int) readCount, timestamp, uid, block_size);

                if (tagList.All(p => p.UID != tmp.UID)){
                    tagList.Add(tmp);
                    nuint handle = UIntPtr.Zero;

                    result = rfidlib_aip_iso15693.ISO15693_Connect(driverInf.Handle, (uint)tmp.TypeCode,
                        1, tmp.UIDRaw, ref handle);

                    tmp.Handle = handle;

                    tmp.LastReadStatus = rfidlib_aip_iso15693.ISO15693_ReadMultiBlocks(driverInf.Handle, tmp.Handle, 0, (uint)SecNo*4 + VerifyBlockNo, VerifyLength, ref Readed, tmp.Data, tmp.DataLength, ref ReadedBuffer);

                    tmp.UpdateFinish();

                    if (BitConverter.ToInt32(GetVerifyData(uid), 0) == BitConverter.ToInt32(tmp.Data, 0)){

                        var SameTag = tagList.FirstOrDefault(p => p.UID == tmp.UID);
                        tagList.Remove(SameTag);
                        
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new UID to tagList, reads num blocks from sec*4 + block, and then writes data and
        /// reads back until the first four bytes match data.
        /// </summary>
        private void WriteOneTag(RFIDReaderDriverInf driverInf, ObservableCollection<RFIDTagInf> tagList, byte[] data, byte sec, byte block, byte num, UIntPtr TagDataReport){
            uint antenna = 0, readCount = 0, timestamp = 0;
            byte typeCode = 0;
            var uid = new byte[16];
            var result = rfidlib_aip_iso15693.ISO15693_ParseTagDataReport(TagDataReport, ref antenna, ref readCount, ref timestamp, ref typeCode, uid);
            if (result == 0){
                byte block_size = 0x08;

                var tmp = new RFIDTagInf(antenna, (int) readCount, timestamp, uid, block_size);

                if (tagList.All(p => p.UID != tmp.UID)){
                    tagList.Add(tmp);
                    nuint handle = UIntPtr.Zero;

                    result = rfidlib_aip_iso15693.ISO15693_Connect(driverInf.Handle, (uint)tmp.TypeCode,
                        1, tmp.UIDRaw, ref handle);

                    tmp.Handle = handle;

                    tmp.LastReadStatus = rfidlib_aip_iso15693.ISO15693_ReadMultiBlocks(driverInf.Handle, tmp.Handle, 0, (uint)sec*4 + block, num, ref Readed, tmp.Data, tmp.DataLength, ref ReadedBuffer);

                    tmp.UpdateFinish();

                    var counter = 0;


                    // data needs at least 4 bytes for ToInt32, and tmp.Data needs at least
                    // data.Length bytes.
                    while (BitConverter.ToInt32(new ArraySegment<byte>(tmp.Data, 0, data.Length).ToArray(), 0) != BitConverter.ToInt32(data, 0)){
                        // The check runs before each write, so up to four writes are tried
                        // (counter 0 to 3), and a mismatch after the fourth write throws.
                        if (counter > 3){
                            throw new OperationCanceledException("WriteTagFail!WriteCountOverload!");
                        }

                        // The write status is stored in LastReadStatus and is then replaced by the
                        // status of the following read.
                        tmp.LastReadStatus = rfidlib_aip_iso15693.ISO15693_WriteMultipleBlocks(driverInf.Handle, tmp.Handle, (byte)(sec*4 + block), num, data, (uint) data.Length);

                        counter ++;

                        tmp.LastReadStatus = rfidlib_aip_iso15693.ISO15693_ReadMultiBlocks(driverInf.Handle, tmp.Handle, 0, (uint)sec*4 + block, num, ref Readed, tmp.Data, tmp.DataLength, ref ReadedBuffer);

                        tmp.UpdateFinish();
                    }
                }
            }
        }

        /// <summary>
        /// For each tag report, writes data to the tag and then, if Verify is on, runs VerifyTag on
        /// the same report.
        /// </summary>
        private void WriteTagInf(RFIDReaderDriverInf driverInf, ref ObservableCollection<RFIDTagInf> tagList, byte[] data, byte sec, byte block, byte num){
            rfidlib_reader.RDR_GetTagDataReportCount(driverInf.Handle);

            for (var tagDataReport = rfidlib_reader.RDR_GetTagDataReport(driverInf.Handle, 1);
                tagDataReport.ToUInt64() > 0UL;
                tagDataReport = rfidlib_reader.RDR_GetTagDataReport(driverInf.Handle, 2)){
                WriteOneTag(driverInf, tagList, data, sec, block, num, tagDataReport);
                if (Verify){
                    VerifyTag(driverInf, tagDataReport, ref tagList);
                }
            }
        }

        /// <summary>
        /// Writes data into block SecNo*4 + BlockNo of each tag found. WriteOneTag skips the tags
        /// that ReadTagInf adds to the list while the inventory repeats, because it handles only
        /// UIDs not yet listed.
        /// </summary>
        public void WriteTagOnes(byte[] data){
            var tagList = new ObservableCollection<RFIDTagInf>();
            foreach (var readerDriverInfBase in DriverList){
                var driverInf = (RFIDReaderDriverInf) readerDriverInfBase;
                var pInvenParamSpecList = rfidlib_reader.RDR_CreateInvenParamSpecList();
                if (pInvenParamSpecList.ToUInt64() != 0UL){
                    rfidlib_aip_iso15693.ISO15693_CreateInvenParam(pInvenParamSpecList, 0, 0, 0, 0);
                }

                var status = rfidlib_reader.RDR_TagInventory(driverInf.Handle, 1, 0, null, pInvenParamSpecList);
                while (status == -21){
                    ReadTagInf(driverInf, ref tagList, SecNo, BlockNo, Length);
                    status = rfidlib_reader.RDR_TagInventory(driverInf.Handle, 2, 0, null, pInvenParamSpecList);
                }

                // When Get Success!
                if (status == 0){
                    WriteTagInf(driverInf, ref tagList, data, SecNo, BlockNo, Length);
                }
          

                if (pInvenParamSpecList.ToUInt64() != 0UL){
                    rfidlib_reader.DNODE_Destroy(pInvenParamSpecList);
                    
                }

                
            }
            NewTagList = tagList;
            Logger.Debug("WriteTagOnesInvokeOnUpdataing");
            if (OnUpdataing != null){
                OnUpdataing();
            }
        }

        /// <summary>
        /// Closes each reader handle and empties DriverList. GetDrivers runs only in the
        /// constructor, so a new instance is needed to use the readers again.
        /// </summary>
        public void Dispose(){
            Logger.Debug("DisposeRFIDReaderManager~");
            foreach (var driver in DriverList){
                rfidlib_reader.RDR_Close(((RFIDReaderDriverInf)driver).Handle);
            }
            DriverList.Clear();
        }
    }
}
