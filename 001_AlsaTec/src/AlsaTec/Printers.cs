/*
 * Maps a stored printer-type number to a printer class and implements the raw byte connections
 * behind it: TCP for network printers, a serial port for serial and Bluetooth printers, and a
 * write-only file stream for USB. Each class follows the base class's open, write and close cycle.
 * open builds the connection from printerName or comPort and, on failure, logs and returns false.
 * write returns false when nothing is open, and close drops the handle so that open can be called
 * again. Where overridden, readStatus returns the bytes from one read, or zero if none arrive in
 * time.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;

namespace AlsaTec
{
    /// <summary>
    /// 根据 BasePrinter.PrinterType 创建打印机对象，未知类型返回 null
    /// </summary>
    public class PrinterFactory
    {
        public static IPrinter GetPrinter(int type)
        {
            // Any number not listed here falls through to the null return below.
            switch ((E_PRINTER_TYPE)type)
            {
                case E_PRINTER_TYPE.网络打印机: return new NetPrinter();
                case E_PRINTER_TYPE.USB打印机: return new UsbPrinter();
                case E_PRINTER_TYPE.串口打印机: return new SerialPrinter();
                case E_PRINTER_TYPE.蓝牙打印机: return new BluetoothPrinter();
                case E_PRINTER_TYPE.系统打印机: return new SystemPrinter();
                case E_PRINTER_TYPE.标签打印机: return new LabelPrinter();
            }
            return null;
        }
    }

    /// <summary>
    /// 网络打印机：IPAddress 为 "ip" 或 "ip:端口"，默认端口 9100（RAW 打印）
    /// </summary>
    public class NetPrinter : BasePrinter
    {
        private TcpClient client;
        private NetworkStream stream;

        public NetPrinter()
        {
            printerType = E_PRINTER_TYPE.网络打印机;
        }

        public override bool open()
        {
            try
            {
                // The address comes from printerName. For example, "host:9101" connects to port
                // 9101, and a bare host uses 9100. A non-numeric port makes int.Parse throw, and
                // the catch turns that into false.
                string[] address = printerName.Split(':');
                client = new TcpClient();
                // Wait blocks the caller for up to 3 seconds. On timeout the pending client is
                // closed and open fails.
                if (!client.ConnectAsync(address[0], address.Length > 1 ? int.Parse(address[1]) : 9100).Wait(3000))
                {
                    close();
                    return false;
                }
                stream = client.GetStream();
                // A write that stalls for more than 5 seconds throws an IOException, which write
                // passes on to its caller.
                stream.WriteTimeout = 5000;
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteLog("NetPrinter open():" + printerName + "\r\n" + ex.Message);
                close();
                return false;
            }
        }

        public override void close()
        {
            if (client != null) client.Close();
            // Closing the client also closes its stream. Both fields are cleared so that write and
            // readStatus treat the printer as closed.
            client = null;
            stream = null;
        }

        protected override bool write(byte[] data)
        {
            if (stream == null) return false;
            stream.Write(data, 0, data.Length);
            return true;
        }

        public override int readStatus(out byte[] buffer)
        {
            buffer = new byte[0];
            if (stream == null) return 0;
            // A 1-second read timeout keeps a silent printer from blocking. The timeout surfaces
            // as an IOException and is reported as zero bytes.
            stream.ReadTimeout = 1000;
            byte[] temp = new byte[256];
            try
            {
                // One Read returns whatever has arrived, up to 256 bytes. A connection closed by
                // the printer gives 0.
                int length = stream.Read(temp, 0, temp.Length);
                buffer = new byte[length];
                Array.Copy(temp, buffer, length);
                return length;
            }
            catch (IOException)
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// 串口打印机：ComPort 为端口名（9600,N,8,1）
    /// </summary>
    public class SerialPrinter : BasePrinter
    {
        protected SerialPort port;

        public SerialPrinter()
        {
            printerType = E_PRINTER_TYPE.串口打印机;
        }

        public override bool open()
        {
            try
            {
                // The settings are fixed at 9600 baud, no parity, 8 data bits and one stop bit.
                // comPort holds a port name such as COM3.
                port = new SerialPort(comPort, 9600, Parity.None, 8, StopBits.One);
                port.ReadTimeout = 1000;
                port.WriteTimeout = 5000;
                port.Open();
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteLog("SerialPrinter open():" + comPort + "\r\n" + ex.Message);
                // A failed open leaves port null, so write and readStatus treat the printer as
                // closed.
                port = null;
                return false;
            }
        }

        public override void close()
        {
            if (port != null) port.Close();
            port = null;
        }

        protected override bool write(byte[] data)
        {
            if (port == null) return false;
            port.Write(data, 0, data.Length);
            return true;
        }

        public override int readStatus(out byte[] buffer)
        {
            buffer = new byte[0];
            if (port == null) return 0;
            try
            {
                byte[] temp = new byte[256];
                // Read waits up to ReadTimeout (1 second) and throws TimeoutException when nothing
                // arrives. That case is reported as zero bytes.
                int length = port.Read(temp, 0, temp.Length);
                buffer = new byte[length];
                Array.Copy(temp, buffer, length);
                return length;
            }
            catch (TimeoutException)
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// 蓝牙打印机：系统配对后的虚拟串口（ComPort）
    /// </summary>
    public class BluetoothPrinter : SerialPrinter
    {
        /// <summary>
        /// Uses the serial implementation unchanged. Only the reported printer type differs.
        /// </summary>
        public BluetoothPrinter()
        {
            printerType = E_PRINTER_TYPE.蓝牙打印机;
        }
    }

    /// <summary>
    /// USB 打印机：向 ComPort 指定的设备或共享打印机路径写入原始指令
    /// </summary>
    public class UsbPrinter : BasePrinter
    {
        private FileStream stream;

        public UsbPrinter()
        {
            printerType = E_PRINTER_TYPE.USB打印机;
        }

        public override bool open()
        {
            try
            {
                // comPort is opened as a file path for writing only. FileMode.Open fails when the
                // path does not exist rather than creating it, so open returns false.
                stream = new FileStream(comPort, FileMode.Open, FileAccess.Write);
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteLog("UsbPrinter open():" + comPort + "\r\n" + ex.Message);
                stream = null;
                return false;
            }
        }

        public override void close()
        {
            if (stream != null) stream.Close();
            stream = null;
        }

        protected override bool write(byte[] data)
        {
            if (stream == null) return false;
            stream.Write(data, 0, data.Length);
            // Flush sends each write through to the device at once instead of leaving it in the
            // FileStream buffer.
            stream.Flush();
            return true;
        }
    }
}
