/*
 * Contract for a disposable RFID reader component. It exposes the loaded driver list, a component
 * status, an observable tag list and the number of changes from the last merge. Its operations
 * open drivers, switch the RF transmitter, poll or write tags and reset state, and OnUpdataing
 * tells the UI when fresh tag data exists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using IxneVio.Entity.Biz;
using IxneVio.Tools;
using IxneVio.Tools.Enums;

namespace IxneVio.Biz.Infterfaces
{
    public interface IRFIDReaderWriterManager:IDisposable
    {
        List<ReaderDriverInfBase> DriverList { get; }
        ComponentStatus Status { get; }
        ObservableCollection<RFIDTagInf> TagList { get; }
        int ChangeCount { get; }
        void DisableRFTransmitter();
        void EnableRFTransmitter();
        void MakeNewTagList();
        void RefreshAllDriverInfo(RFLinkType type, string ip, string port, string com, string rate, string frame);
        void RefreshTagOnes();
        void Reset();
        void ResetTag();
        void StartRefreshTag();
        void StopRefreshTag();
        void UpdateTag();
        void WriteTagOnes(byte[] data);
        void Dispose();
        event ShardUtility.UIUpdate OnUpdataing;
    }
}
