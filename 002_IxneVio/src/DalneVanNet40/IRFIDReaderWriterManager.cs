/*
 * Declares what an RFID reader/writer manager offers callers: its driver list, a component status,
 * an observable tag list, a change counter, RF transmitter on/off switches, tag refresh, update
 * and write calls, disposal and a UI update event.
 */
using IxneVio.Entity.Biz;
using IxneVio.Tools.Enums;
using Newtonsoft.Json;
using NLog;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DalneVanNet40
{
    interface IRFIDReaderWriterManager
    {
        List<ReaderDriverInfBase> DriverList { get; }
        ComponentStatus Status { get; }
        /// <summary>
        /// Because this is an ObservableCollection, observers are notified when tags are added or
        /// removed.
        /// </summary>
        ObservableCollection<RFIDTagInf> TagList { get; }
        int ChangeCount { get; }
        void DisableRFTransmitter();
        void EnableRFTransmitter();
        /// <summary>
        /// The connection settings arrive as plain strings next to an RFLinkType of TCP, USB or
        /// COM.
        /// </summary>
        void RefreshAllDriverInfo(RFLinkType type, string ip, string port, string com, string rate, string frame);
        void RefreshTagOnes();
        void UpdateTag();
        void WriteTagOnes(byte[] data, List<string> tagList);
        void Dispose();
        event DalneVan.RFIDReaderWriterManager.UIUpdate OnUpdataing;
    }
}
