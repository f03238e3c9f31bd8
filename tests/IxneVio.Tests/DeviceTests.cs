/*
 * Tests drive the device managers over real local sockets and a pseudo-terminal, playing the other
 * end and checking byte for byte what they send and accept. Gate, base station and host client
 * tests connect over loopback TCP on a port chosen by FreePort. GateFrame and HostBody build and
 * check the framed byte formats. Read collects exact counts, so an early peer close shows up as a
 * short result. The LCD test reruns itself in a shimmed child runner and reads the screen frames
 * back through Pty.Input with ReadSerial.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DalneVan;
using IxneVio.Biz;
using IxneVio.Biz.BaseStation.Eth;
using IxneVio.Biz.Gate;
using IxneVio.Biz.Infterfaces;
using IxneVio.Entity.Biz;
using IxneVio.Tools.Enums;
using Xunit;

namespace IxneVio.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void EsdkReportsReaderCannotOpenWithoutNativeDriver()
        {
            // Without the native reader library behind it, every step reports failure instead of
            // throwing.
            var esdk = new ESDK();
            Assert.False(esdk.InitRFIDTagConfig(0, 2, 3, 4, 1));
            Assert.False(esdk.InitRFIDConn(0, "127.0.0.1", "2000"));
            // A failed read must also leave the out list null, not empty.
            Assert.False(esdk.TryReadRFTag(out var tags));
            Assert.Null(tags);
        }

        [Fact]
        public void GateAnswersKeepAliveThenOpensClosesAndPlaysVoice()
        {
            // The port is only released here; GateManager binds it again in its constructor.
            var port = FreePort();
            using (var gate = new GateManager(port))
            {
                string session = null;
                var received = new ManualResetEventSlim();
                // The handler keeps the session id the gate assigned to this connection, which
                // OpenGate, CloseGate and SetVoice need to address it.
                gate.OnMsgRecived += (id, pack) => { session = id; received.Set(); };
                using (var client = new TcpClient("127.0.0.1", port))
                {
                    var s = client.GetStream();
                    s.ReadTimeout = 5000;
                    // Header AA 00 00 00 01 02 81 00, then XOR AA^01^02^81^00 = 0x28, nine bytes
                    // in all.
                    s.Write(GateFrame(0x81), 0, 9);
                    Assert.Equal(GateFrame(0x63), Read(s, 9));
                    Assert.True(received.Wait(5000));
                    gate.OpenGate(session, 1, 2);
                    // Frame length is 8 header bytes plus payload plus the XOR byte: 7 payload
                    // bytes give 16 here and 4 give 13 for the voice frame.
                    Assert.Equal(GateFrame(0x70, 1, 5, 0, 0, 0, 0, 1), Read(s, 16));
                    gate.CloseGate(session);
                    Assert.Equal(GateFrame(0x70, 0, 0, 1, 0, 0, 0, 1), Read(s, 16));
                    gate.SetVoice(session, 3, 4);
                    Assert.Equal(GateFrame(0x72, 3, 4, 0, 1), Read(s, 13));
                }
            }
        }

        [Fact]
        public void GateDropsFrameWithBadXor()
        {
            var port = FreePort();
            using (var gate = new GateManager(port))
            {
                var received = false;
                gate.OnMsgRecived += (id, pack) => received = true;
                using (var client = new TcpClient("127.0.0.1", port))
                {
                    var s = client.GetStream();
                    s.ReadTimeout = 5000;
                    var frame = GateFrame(0x81);
                    // Flipping every bit of the XOR byte leaves the rest of the frame intact, so
                    // only the checksum can cause the drop.
                    frame[8] ^= 0xFF;
                    s.Write(frame, 0, frame.Length);
                    // An empty result means the gate closed the connection without replying; a
                    // silent open socket would time out and throw instead.
                    Assert.Empty(Read(s, 9));
                    Assert.False(received);
                }
            }
        }

        [Fact]
        public void BaseStationPassesFramesOnAndRejectsShortLength()
        {
            var port = FreePort();
            using (var station = new EthBaseStationManager(port))
            {
                var packs = new List<EthBaseStationDataPackage>();
                var received = new ManualResetEventSlim();
                station.OnMsgRecived += (id, pack) => { packs.Add(pack); received.Set(); };
                // Byte 3 (0x05) is read back as the station address and byte 4 is 8; the frame is
                // 13 bytes long.
                var frame = new byte[] { 0xEF, 0x01, 0x02, 0x05, 0x08, 0, 0, 0, 0, 0, 0, 0x31, 0x32 };
                using (var client = new TcpClient("127.0.0.1", port))
                {
                    client.GetStream().Write(frame, 0, frame.Length);
                    Assert.True(received.Wait(5000));
                }
                // The package keeps the exact received bytes, not a copy trimmed of its header.
                Assert.Equal(frame, packs[0].RAWData);
                Assert.Equal(0x05, packs[0].BaseStationAddress);

                // With byte 4 lowered from 8 to 5 and nothing else changed, the station must
                // refuse the frame.
                frame[4] = 0x05;
                using (var client = new TcpClient("127.0.0.1", port))
                {
                    var s = client.GetStream();
                    s.ReadTimeout = 5000;
                    s.Write(frame, 0, frame.Length);
                    // The station closes this connection without passing the frame on or
                    // answering, so the read ends empty rather than timing out.
                    Assert.Empty(Read(s, 1));
                }
                // Only the first, valid frame reached the handler.
                Assert.Single(packs);
            }
        }

        [Fact]
        public void HostClientSendsLoginOrderAndBalanceFramesAndRoutesReplies()
        {
            // Port 0 lets the OS pick the port, and the test acts as the host the manager connects
            // to.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var router = new Router();
            using (var comm = new CommunicationManager("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, 300, router, "T01"))
            using (var host = listener.AcceptTcpClient())
            {
                var s = host.GetStream();
                s.ReadTimeout = 5000;
                // Gives the manager time to connect before its status is checked.
                Thread.Sleep(600);
                Assert.Equal(ComponentStatus.Ready, comm.Status);

                comm.SendMsg(SendMsgType.Login, new List<string> { "U1", "P1" });
                // Login body: "DL  ", ten more characters the test does not pin down, then user
                // and password, 18 characters in all.
                var login = HostBody(s);
                Assert.StartsWith("DL  ", login);
                Assert.EndsWith("U1P1", login);
                Assert.Equal(18, login.Length);
                comm.SendMsg(SendMsgType.OrderDish, new List<string> { "D1", "D2" });
                // "T01", the id passed to the constructor, sits between the command and the dish
                // codes.
                Assert.Equal("XF  T01D1D2", HostBody(s));
                comm.SendMsg(SendMsgType.BalanceQuery, new List<string> { "C1", "X" });
                Assert.Equal("YECXT01C1X", HostBody(s));

                // Length field 00 05 at bytes 2-3 and the body 4F 4B ("OK") at bytes 6-7; the
                // manager hands the parsed reply to the router.
                var reply = new byte[] { 0xFF, 0x15, 0x00, 0x05, 0x01, 0x00, 0x4F, 0x4B, 0x4F, 0xF0, 0x0F };
                s.Write(reply, 0, reply.Length);
                Assert.True(router.Received.Wait(5000));
                Assert.Equal("OK", router.Last.Data);
                Assert.Equal(5, router.Last.PackageLength);
            }
            listener.Stop();
        }

        [Fact]
        public void HostClientWithoutHostFailsInitAndRefusesToSend()
        {
            using (var comm = new CommunicationManager("127.0.0.1", FreePort(), 300, new Router(), "T01"))
            {
                Thread.Sleep(600);
                // Nothing listens on a freshly released port, so the connect fails and SendMsg
                // then throws instead of queueing.
                Assert.Equal(ComponentStatus.InitFail, comm.Status);
                Assert.Throws<InvalidOperationException>(() => comm.SendMsg(SendMsgType.Test, new List<string> { "1" }));
            }
        }

        [Fact]
        public void LcdShowsTheTrayPageThenTheBalanceAfterPayment()
        {
            // The parent runs this test again in a child with the pty shim and returns; only in
            // the child does the body run.
            if (PtyShim.RunInChild(GetType())) return;
            var rice = new DishOrder(null, new Dish { DishName = "米饭", Price = 2 });
            var ribs = new DishOrder(null, new Dish { DishName = "红烧排骨肉块", Price = 12.5m });
            var soup = new DishOrder(null, new Dish { DishName = "AB", Price = 3 });
            // All three dishes count toward totals, but only ribs and soup are on the shown page.
            var tray = new Tray { DishOrders = { rice, ribs, soup }, CurrentPage = { ribs, soup } };
            using (var pty = new Pty())
            using (var lcd = new LCDManager(pty.A, tray, tray))
            {
                // The six-character name is shown as its first five, prices get two decimals, and
                // the four unused rows are still sent blank.
                string[] names = { "红烧排骨肉", "AB", "", "", "", "" }, prices = { "12.50", "3.00", "", "", "", "" };
                var expected = new List<byte>();
                for (byte i = 0; i < 6; i++)
                    expected.AddRange(Text((byte)(i + 1), names[i]).Concat(Text((byte)(i + 33), prices[i])));
                // Control 7 gets the total 2 + 12.5 + 3 = 17.50 over all orders, control 8 the
                // count 3, and control 9 "2 2" from CurrentPageNo 1 and MaxPage 2.
                expected.AddRange(Text(7, "17.50").Concat(Text(8, "3")).Concat(Text(9, "2 2")).Concat(Image(2)));
                lcd.RefreshLCD(CycleStatus.Count);
                Assert.Equal(expected, ReadSerial(pty.Input, expected.Count));

                // After payment only the balance, the total and a different picture are sent; the
                // dish rows are not redrawn.
                expected = Text(11, tray.LastBalance).Concat(Text(7, "17.50")).Concat(Image(4)).ToList();
                lcd.RefreshLCD(CycleStatus.PayComplete);
                Assert.Equal(expected, ReadSerial(pty.Input, expected.Count));
            }
        }

        /// <summary>
        /// The reader learns of replies only through SerialPort.DataReceived, which Mono 6.8 never raises (nothing
        /// in its System.dll calls OnDataReceived), so it cannot finish a read here even on an open port: it runs as
        /// it does without the pty shim, its port closed, and the read throws.
        /// </summary>
        [Fact]
        public void M1ReaderOnPtyWithoutShimRunsWithItsPortClosed()
        {
            using (var pty = new Pty())
            {
                var reader = new COM1CardReaderManager(pty.A, "FFFFFFFFFFFF", 4, 0, 16);
                string id = null, data = null;
                Assert.Throws<InvalidOperationException>(() => reader.TryReadCard(ref id, ref data));
            }
        }

        /// <summary>
        /// Fixed values that the LCD test's expected frames are built from.
        /// </summary>
        private class Tray : IDishOrderManager, IArchon
        {
            public int CurrentPageNo => 1;
            public int MaxPage => 2;
            public List<DishOrder> DishOrders { get; } = new List<DishOrder>();
            public ObservableCollection<DishOrder> CurrentPage { get; } = new ObservableCollection<DishOrder>();
            public string PayMsg => "";
            public string LastBalance => "余额87.50";
        }

        /// <summary>Screen text frame: EE B1 10, screen 0, control ID, GB2312 text, FF FC FF FF.</summary>
        private static IEnumerable<byte> Text(byte control, string text)
        {
            // GB2312 takes two bytes per Chinese character and one per ASCII character, so Text(8,
            // "3") is 7 + 1 + 4 = 12 bytes.
            return new byte[] { 0xEE, 0xB1, 0x10, 0, 0, 0, control }.Concat(Encoding.GetEncoding("GB2312").GetBytes(text)).Concat(new byte[] { 0xFF, 0xFC, 0xFF, 0xFF });
        }

        /// <summary>Status picture frame: EE 32, x 0, y 0, picture ID, mask 0, FF FC FF FF.</summary>
        private static IEnumerable<byte> Image(byte picture)
        {
            return new byte[] { 0xEE, 0x32, 0, 0, 0, 0, 0, picture, 0, 0xFF, 0xFC, 0xFF, 0xFF };
        }

        /// <summary>Reads count bytes from the device end of the pty, or what came within five seconds.</summary>
        private static List<byte> ReadSerial(FileStream s, int count)
        {
            var got = new List<byte>();
            // Reading on its own thread lets Join bound the wait, since a blocking ReadByte on the
            // pty has no timeout.
            var reader = new Thread(() =>
            {
                int b;
                while (got.Count < count && (b = s.ReadByte()) >= 0)
                    lock (got) got.Add((byte)b);
            }) { IsBackground = true };
            reader.Start();
            // After five seconds the thread is left running in the background and the result is
            // whatever came so far.
            reader.Join(5000);
            // Taking a copy under the lock returns a snapshot the still-running reader cannot
            // change.
            lock (got) return got.ToList();
        }

        private class Router : IMsgRouter
        {
            /// <summary>
            /// Lets the test wait for the reply to be routed instead of sleeping a fixed time.
            /// </summary>
            public readonly ManualResetEventSlim Received = new ManualResetEventSlim();
            public HostComputerReceviedData Last;

            public void Enqueue(HostComputerReceviedData pack)
            {
                Last = pack;
                Received.Set();
            }
        }

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Gate frame: AA, PC 00 00, gate 00 01, 02, code, length, payload, XOR of all before it.</summary>
        private static byte[] GateFrame(byte code, params byte[] payload)
        {
            var frame = new byte[] { 0xAA, 0x00, 0x00, 0x00, 0x01, 0x02, code, (byte)payload.Length }.Concat(payload).ToList();
            // The checksum covers every byte before it, from the AA mark through the payload.
            frame.Add(frame.Aggregate((byte)0, (x, b) => (byte)(x ^ b)));
            return frame.ToArray();
        }

        /// <summary>Reads one host frame, checks its marks and XOR, and returns the body text.</summary>
        private static string HostBody(NetworkStream s)
        {
            var head = Read(s, 4);
            // Bytes 2-3 give the length L, big-endian, and L + 2 more bytes follow the 4-byte
            // head; with L = 5 the frame is 11 bytes.
            var rest = Read(s, head[2] * 256 + head[3] + 2);
            var frame = head.Concat(rest).ToArray();
            Assert.Equal(new byte[] { 0xFF, 0x15 }, frame.Take(2));
            Assert.Equal(new byte[] { 0x01, 0x00, }, frame.Skip(4).Take(2));
            Assert.Equal(new byte[] { 0xF0, 0x0F }, frame.Skip(frame.Length - 2));
            // The XOR covers bytes 2 through length - 4, from the length field to the byte before
            // the checksum.
            Assert.Equal(frame.Skip(2).Take(frame.Length - 5).Aggregate((byte)0, (x, b) => (byte)(x ^ b)), frame[frame.Length - 3]);
            // The body is what lies between the 6-byte head and the 3-byte tail, so its length is
            // L - 3.
            return Encoding.GetEncoding("GB2312").GetString(frame, 6, frame.Length - 9);
        }

        /// <summary>Reads count bytes, or fewer if the peer closes first.</summary>
        private static byte[] Read(NetworkStream s, int count)
        {
            var buffer = new byte[count];
            var got = 0;
            int n;
            // A return of 0 means the peer closed, which ends the loop with a short buffer; a
            // timeout throws instead.
            while (got < count && (n = s.Read(buffer, got, count - got)) > 0)
                got += n;
            return buffer.Take(got).ToArray();
        }
    }
}
