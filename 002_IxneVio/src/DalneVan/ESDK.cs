/*
 * Offers a small boolean API over an RFID reader manager. InitRFIDTagConfig must run first: it
 * creates the manager, choosing the AnyID one when HFReader.dll is in the working directory, and
 * wires OnUpdataing to UpdateTag. Then InitRFIDConn opens the port. After that, TryReadRFTag and
 * TryEarseTag wrap each operation with RF on and off. Each method catches every exception, writes
 * it to the console, and reports failure instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using DalneVanNet40;
using IxneVio.Entity.Biz;
using IxneVio.Lib;
using IxneVio.Tools.Enums;

namespace DalneVan
{
    public class ESDK : IDisposable
    {
        /// <summary>
        /// Assigned only in InitRFIDTagConfig; until then every other member dereferences null.
        /// </summary>
        IRFIDReaderWriterManager RFIDReaderWriterManager;
        /// <summary>
        /// 打开ETagProtocol通讯连接
        /// </summary>
        /// <param name="type">连接方式 0:TCP 1:COM</param>
        /// <param name="ip">IP地址(TCP-IP) 默认 192.168.0.222</param>
        /// <param name="port">端口地址(TCP-IP 默认2000)</param>
        /// <param name="com">端口号(COM默认COM2)</param>
        /// <param name="rate">波特率(COM默认38400)</param>
        /// <param name="frame">校验方式偶校验(COM默认8E1)</param>
        /// <returns>成功失败</returns>
        public bool InitRFIDConn(int type = 0, string ip = "192.168.0.222", string port = "2000", string com = "COM2", string rate = "38400", string frame = "8E1")
        {
            try
            {
                RFIDReaderWriterManager.RefreshAllDriverInfo((RFLinkType)type, ip, port, com, rate, frame);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
                return false;
            }
            // A completed call still returns false unless some driver opened and set Status to
            // Ready.
            if (RFIDReaderWriterManager.Status == ComponentStatus.Ready)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 打开RFTag配置
        /// </summary>
        /// <param name="secno">扇区号</param>
        /// <param name="blkno">块号</param>
        /// <param name="length">长度</param>
        /// <param name="verifylength">验证长度</param>
        /// <param name="verifyblkno">验证块号</param>
        /// <returns>成功失败</returns>
        public bool InitRFIDTagConfig(byte secno = 0, byte blkno = 2, byte length = 3, byte verifylength = 4, byte verifyblkno = 1)
        {
            try
            {
                // The AnyID manager is always built with verify set to true, and the fallback
                // manager with verify set to false.
                if (File.Exists("HFReader.dll"))
                {
                    RFIDReaderWriterManager = new AnyIDRFIDReaderWriterManager(true, secno, blkno, length, verifylength, verifyblkno);
                }
                else
                {
                    RFIDReaderWriterManager = new RFIDReaderWriterManager(false, secno, blkno, length, verifylength, verifyblkno);
                }
                // Each call builds a new manager and subscribes again; the previous manager is
                // neither disposed nor unsubscribed.
                RFIDReaderWriterManager.OnUpdataing += RFIDReaderWriterManager_OnUpdataing;
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
                return false;
            }            

            return true;
        }
        /// <summary>
        /// 尝试读取Tag
        /// </summary>
        /// <param name="taglist">[Out] tags</param>
        /// <returns>成功失败</returns>
        public bool TryReadRFTag(out List<KeyValuePair<string, string>> taglist)
        {
            taglist = new List<KeyValuePair<string, string>>();
            try
            {
                RFIDReaderWriterManager.EnableRFTransmitter();
                // The refresh raises OnUpdataing, whose handler runs UpdateTag, so TagList already
                // reflects this pass when it is enumerated below.
                RFIDReaderWriterManager.RefreshTagOnes();
                RFIDReaderWriterManager.DisableRFTransmitter();
                foreach (RFIDTagInf info in RFIDReaderWriterManager.TagList)
                {
                    taglist.Add(new KeyValuePair<string, string>(info.UID, info.DataStrCovert));
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
                // On failure the out list is null rather than partially filled.
                taglist = null;
                return false;
            }
            return true;
        }
        /// <summary>
        /// 尝试擦除Tag所有数据
        /// </summary>
        /// <param name="taglist">指定Tag集合</param>
        /// <returns>成功失败</returns>
        public bool TryEarseTag(List<string> taglist)
        {
            try
            {

                // Thirty-two zero bytes are passed as the erase data.
                var data = new byte[32];
                RFIDReaderWriterManager.EnableRFTransmitter();
                RFIDReaderWriterManager.WriteTagOnes(data, taglist);
                RFIDReaderWriterManager.DisableRFTransmitter();

            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Merges each fresh read snapshot into TagList, on whichever thread raised the event.
        /// </summary>
        void RFIDReaderWriterManager_OnUpdataing()
        {
            RFIDReaderWriterManager.UpdateTag();
        }

        public void Dispose()
        {
            // Throws if InitRFIDTagConfig never created a manager.
            RFIDReaderWriterManager.Dispose();
        }
    }
}
