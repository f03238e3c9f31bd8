/*
 * Declares the reader-level calls of rfidlib_reader.dll as static P/Invoke methods. RDR_Open fills
 * in the reader handle hr that the later calls take, so it must succeed before they run, and
 * RDR_Close releases it. An inventory runs through RDR_TagInventory over a spec list from
 * RDR_CreateInvenParamSpecList, after which the tag reports are counted and fetched one at a time.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace IxneVio.Lib
{
    /// <summary>
    /// 读写器通用接口(rfidlib_reader.dll)封装
    /// </summary>
    public class rfidlib_reader
    {
        [DllImport("rfidlib_reader.dll")]
        public static extern int RDR_LoadReaderDrivers(string path);

        [DllImport("rfidlib_reader.dll")]
        public static extern uint RDR_GetLoadedReaderDriverCount();

        /// <summary>
        /// valueBuffer must have room for nSize characters; nSize is passed by ref, so the native
        /// side can write back to it.
        /// </summary>
        [DllImport("rfidlib_reader.dll")]
        public static extern int RDR_GetLoadedReaderDriverOpt(uint idx, string option, StringBuilder valueBuffer, ref uint nSize);

        /// <summary>
        /// hrOut is passed by ref so the native side can write the new reader handle into the
        /// caller's variable.
        /// </summary>
        [DllImport("rfidlib_reader.dll")]
        public static extern int RDR_Open(string connStr, ref UIntPtr hrOut);

        [DllImport("rfidlib_reader.dll")]
        public static extern int RDR_Close(UIntPtr hr);

        [DllImport("rfidlib_reader.dll")]
        public static extern int RDR_OpenRFTransmitter(UIntPtr hr);

        [DllImport("rfidlib_reader.dll")]
        public static extern int RDR_CloseRFTransmitter(UIntPtr hr);

        [DllImport("rfidlib_reader.dll")]
        public static extern uint RDR_GetAntennaInterfaceCount(UIntPtr hr);

        [DllImport("rfidlib_reader.dll")]
        public static extern UIntPtr RDR_CreateInvenParamSpecList();

        [DllImport("rfidlib_reader.dll")]
        public static extern int RDR_TagInventory(UIntPtr hr, byte aiType, byte antennaCount, byte[] antennaIDs, UIntPtr invenParamSpecList);

        [DllImport("rfidlib_reader.dll")]
        public static extern uint RDR_GetTagDataReportCount(UIntPtr hr);

        [DllImport("rfidlib_reader.dll")]
        public static extern UIntPtr RDR_GetTagDataReport(UIntPtr hr, byte seek);

        [DllImport("rfidlib_reader.dll")]
        public static extern int DNODE_Destroy(UIntPtr dn);

        [DllImport("rfidlib_reader.dll")]
        public static extern int RDR_ResetCommuImmeTimeout(UIntPtr hr);
    }
}
