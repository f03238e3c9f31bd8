/*
 * Reads an M1 card number over a serial port. TryReadCard clears the shared fields, writes a
 * 5-byte read-card-number frame, then polls every 50 ms for up to 20 rounds until Com_DataReceived
 * sets ReceiveEnd. That handler runs on the serial port's event thread. It waits until
 * NeedRecLength bytes are buffered, checks the status byte and XOR checksum, and stores the hex
 * payload in RecData, which TryReadCard returns as the card id. Error replies and timeouts both
 * end with the input buffer discarded and a reset frame sent.
 */
using EPos.Biz.Interface;
using IxneVio.Tools;
using IxneVio.Tools.Enums;
using NLog;
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace IxneVio.Biz
{
    /// <summary>
    /// COM1的M1卡读卡器
    /// </summary>
    public class COM1CardReaderManager : IM1CardReaderManager
    {
        private readonly int Block;

        private readonly string CardPassword;

        private readonly SerialPort Com;

        private readonly int Length;

        private readonly Logger Logger;

        private readonly int PassWordType;

        /// <summary>
        /// Fewest buffered bytes the handler needs before it reads a reply. TryReadCard sets it to
        /// 9; until then it is 0, so any event reads whatever is buffered.
        /// </summary>
        private int NeedRecLength;

        /// <summary>
        /// Hex text of the last accepted payload, written by the event handler and read by
        /// TryReadCard. It is cleared before each request, so a rejected reply leaves it empty.
        /// </summary>
        private string RecData;

        /// <summary>
        /// Set by the handler once any reply of the needed length has been processed, valid or not;
        /// TryReadCard polls it.
        /// </summary>
        private bool ReceiveEnd;

        /// <summary>
        /// Counts 0xAA/0x55 replies. It is not cleared on a good reply, only after it triggers a
        /// reset.
        /// </summary>
        private int ErrCount;
        /// <summary>
        /// 初始化M1卡读卡器
        /// </summary>
        /// <param name="com"></param>
        /// <param name="cardPassword"></param>
        /// <param name="block"></param>
        /// <param name="passWordType"></param>
        /// <param name="length"></param>
        public COM1CardReaderManager(string com, string cardPassword, int block, int passWordType, int length)
        {
            this.CardPassword = cardPassword;
            this.Block = block;
            this.PassWordType = passWordType;
            this.Length = length;
            ReceiveEnd = false;
            Logger = LogManager.GetCurrentClassLogger();
            // Fixed 19200 baud, 8 data bits, no parity, one stop bit, with a 1 s read timeout.
            Com = new SerialPort
            {
                PortName = com,
                BaudRate = 19200,
                DataBits = 8,
                Parity = Parity.None,
                StopBits = StopBits.One,
                ReadTimeout = 1000
            };
            // Open failures are swallowed, so the reader is still constructed even when the port
            // did not open.
            try
            {
                Com.Open();
            }
            catch (Exception)
            {
            }
            Com.DataReceived += Com_DataReceived;
            ErrCount = 0;
        }

        /// <summary>
        /// 长数据处理
        ///需要在数据完全获取的情况下进行处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Com_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // The array is sized from the byte count at this moment, so bytes arriving after this
            // line are left for a later event.
            var recData = new byte[Com.BytesToRead];

            // With fewer than NeedRecLength bytes nothing is read and ReceiveEnd stays false; a
            // later event with more bytes completes the reply.
            if (Com.BytesToRead >= NeedRecLength)
            {
                Com.Read(recData, 0, recData.Length);
               var  temp = string.Empty;
               for (int i = 0; i < recData.Length;i++)
               {
                   // Logs each byte in decimal followed by '|', e.g. bytes 2 and 16 give "2|16|".
                   temp = temp + recData[i]+"|";
                   
               }



               Logger.Debug("ReadCard!Data:--||" + temp);

                // Accepts the reply when byte 1 is neither 0xAA nor 0x55 and the XOR of bytes 1
                // through Length-3 equals byte Length-2. For a 9-byte reply, bytes 1–6 are XORed
                // and compared with byte 7; byte 8 is not checked.
                if (recData[1] != 0xAA && recData[1] != 0x55 && ShardUtility.GetXOR(recData.Skip(1).Take(recData.Length - 3).ToArray()) == recData[recData.Length - 2])
                {
                    // Takes the bytes between the first three and the last two. For 9 bytes that
                    // is bytes 3–6, giving 8 hex digits with the dashes removed, e.g. "1A2B3C4D".
                    RecData =BitConverter
                           .ToString(
                               new ArraySegment<byte>(recData, 3, recData.Length - 5).ToArray()).Replace("-", string.Empty);
                   

                    Logger.Debug("RecData:--||" + RecData + "||--");

                    
                }
                else if (recData[1] == 0xAA || recData[1] == 0x55)
                {
                    ErrCount++;

                    // On the third error reply, stale input is dropped and the reader is reset,
                    // then the count starts over.
                    if (ErrCount > 2)
                    {
                        Com.DiscardInBuffer();
                        SendMsg(ShardUtility.M1Reset);
                        ErrCount = 0;
                    }
                }

                // Set even for rejected replies, so TryReadCard stops waiting and returns false
                // with an empty RecData.
                ReceiveEnd = true;
            }
        }

        /// <summary>
        /// 发送命令
        /// </summary>
        /// <param name="command"></param>
        private void SendMsg(ushort command)
        {
            // Each frame is header, command low byte, 0x00, XOR of command and 0x00 (equal to the
            // command byte), end mark. A command matching no branch sends nothing.
            if (command == ShardUtility.M1Reset)
            {
                Com.Write(new byte[]
                            {
                            (byte)ShardUtility.M1PackHeader, (byte)ShardUtility.M1Reset, 0x00, ShardUtility.GetXOR(new byte[]
                            {
                                (byte)ShardUtility.M1Reset, 0x00
                            }), (byte)ShardUtility.M1PackEnd
                            }, 0, 5);
            }
            else if (command == ShardUtility.M1ReadCardNo)
            {
                Com.Write(new byte[]
                            {
                                (byte)ShardUtility.M1PackHeader, (byte)ShardUtility.M1ReadCardNo, 0x00, ShardUtility.GetXOR(new byte[]
                                {
                                    (byte)ShardUtility.M1ReadCardNo, 0x00
                                }), (byte)ShardUtility.M1PackEnd
                            }, 0, 5);
            }
            else if (command == ShardUtility.M1ReadCardBlock)
            {
                Com.Write(new byte[]
                            {
                            (byte)ShardUtility.M1PackHeader, (byte)ShardUtility.M1Reset, 0x00, ShardUtility.GetXOR(new byte[]
                            {
                                (byte)ShardUtility.M1Reset, 0x00
                            }), (byte)ShardUtility.M1PackEnd
                            }, 0, 5);
            }
            else if (command == ShardUtility.M1WriteBlock)
            {
                Com.Write(new byte[]
                            {
                            (byte)ShardUtility.M1PackHeader, (byte)ShardUtility.M1Reset, 0x00, ShardUtility.GetXOR(new byte[]
                            {
                                (byte)ShardUtility.M1Reset, 0x00
                            }), (byte)ShardUtility.M1PackEnd
                            }, 0, 5);
            }
        }

        /// <summary>
        /// 组件当前状态
        /// </summary>
        public ComponentStatus Status { get; private set; }

        /// <summary>
        /// 读取M1卡卡号
        /// </summary>
        /// <returns>无卡返回false</returns>
        public bool TryReadCard(ref string cardid,ref string cardata)
        {
            // Cleared before sending so a result from an earlier call cannot be returned.
            ReceiveEnd = false;
            NeedRecLength = 9;
            RecData = string.Empty;

            SendMsg(ShardUtility.M1ReadCardNo);
            var i = 0;
            // At most about 1 s of waiting. A reply that lands during the twentieth sleep leaves i
            // at 20 and is treated as a timeout below.
            while (!ReceiveEnd && i < 20)
            {
                Thread.Sleep(50);
                i++;
            }

            if (i >= 20)
            {
                Com.DiscardInBuffer();
                SendMsg(ShardUtility.M1Reset);
                return false;
            }

            // cardid is overwritten even when RecData is empty; true only for a non-empty id.
            cardid = RecData;
            if (!string.IsNullOrEmpty(cardid))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
