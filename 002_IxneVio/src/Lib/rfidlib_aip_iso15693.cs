/*
 * Declares the ISO 15693 tag calls of rfidlib_aip_iso15693.dll as static P/Invoke methods. A tag
 * report is parsed into a UID, ISO15693_Connect turns that UID into a tag handle ht, and the
 * reader handle hr together with ht serves the block reads and writes.
 */
using System;
using System.Runtime.InteropServices;

namespace IxneVio.Lib
{
    /// <summary>
    /// ISO15693协议(rfidlib_aip_iso15693.dll)封装
    /// </summary>
    public class rfidlib_aip_iso15693
    {
        [DllImport("rfidlib_aip_iso15693.dll")]
        public static extern UIntPtr ISO15693_CreateInvenParam(UIntPtr invenParamSpecList, byte antennaID, byte enAFI, byte afi, byte slotType);

        [DllImport("rfidlib_aip_iso15693.dll")]
        public static extern int ISO15693_ParseTagDataReport(UIntPtr tagReport, ref uint aipID, ref uint tagID, ref uint antID, ref byte dsfid, byte[] uid);

        [DllImport("rfidlib_aip_iso15693.dll")]
        public static extern int ISO15693_Connect(UIntPtr hr, uint tagType, byte addressMode, byte[] uid, ref UIntPtr ht);

        /// <summary>
        /// The caller sizes bufBlockDat and gives its length in nSize; the number of blocks and
        /// bytes read comes back through the ref arguments.
        /// </summary>
        [DllImport("rfidlib_aip_iso15693.dll")]
        public static extern int ISO15693_ReadMultiBlocks(UIntPtr hr, UIntPtr ht, byte readSecSta, uint blkAddr, uint numOfBlksToRead, ref uint numOfBlksRead, byte[] bufBlockDat, uint nSize, ref uint bytesBlkDatRead);

        [DllImport("rfidlib_aip_iso15693.dll")]
        public static extern int ISO15693_WriteMultipleBlocks(UIntPtr hr, UIntPtr ht, uint blkAddr, uint numOfBlks, byte[] newBlksData, uint bytesToWrite);
    }
}
