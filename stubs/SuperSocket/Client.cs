// Stand-in for the SuperSocket client libraries (SuperSocket.ClientEngine, SuperSocket.ProtoBase):
// a TCP client whose reading thread cuts packages with the receive filter given to Initialize.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using SuperSocket.ProtoBase;

namespace SuperSocket.ProtoBase
{
    public interface IPackageInfo
    {
    }

    public interface IBufferStream
    {
        long Length { get; }
        IBufferStream Skip(int count);
        byte ReadByte();
        int Read(byte[] buffer, int offset, int count);
    }

    /// <summary>Cuts one package off the front of the received bytes; used is 0 while more bytes are needed.</summary>
    public interface IReceiveFilter<TPackageInfo> where TPackageInfo : IPackageInfo
    {
        TPackageInfo Filter(byte[] data, int length, out int used);
    }

    internal class BufferStream : IBufferStream
    {
        private readonly MemoryStream Stream;

        public BufferStream(byte[] data, int count)
        {
            Stream = new MemoryStream(data, 0, count, false);
        }

        public long Length => Stream.Length;

        public IBufferStream Skip(int count)
        {
            Stream.Position += count;
            return this;
        }

        public byte ReadByte()
        {
            var value = Stream.ReadByte();
            if (value < 0)
                throw new EndOfStreamException();
            return (byte)value;
        }

        public int Read(byte[] buffer, int offset, int count) => Stream.Read(buffer, offset, count);
    }

    /// <summary>A package runs from the begin mark through the end mark, both included.</summary>
    public abstract class BeginEndMarkReceiveFilter<TPackageInfo> : IReceiveFilter<TPackageInfo>
        where TPackageInfo : IPackageInfo
    {
        private readonly byte[] BeginMark;
        private readonly byte[] EndMark;

        protected BeginEndMarkReceiveFilter(byte[] beginMark, byte[] endMark)
        {
            BeginMark = beginMark;
            EndMark = endMark;
        }

        public abstract TPackageInfo ResolvePackage(IBufferStream bufferStream);

        public TPackageInfo Filter(byte[] data, int length, out int used)
        {
            used = 0;
            var begin = IndexOf(data, length, BeginMark, 0);
            if (begin < 0)
            {
                // Bytes before a begin mark are dropped, keeping a possible partial mark.
                used = Math.Max(0, length - BeginMark.Length + 1);
                return default(TPackageInfo);
            }
            var end = IndexOf(data, length, EndMark, begin + BeginMark.Length);
            if (end < 0)
            {
                used = begin;
                return default(TPackageInfo);
            }
            used = end + EndMark.Length;
            var frame = new byte[used - begin];
            Array.Copy(data, begin, frame, 0, frame.Length);
            return ResolvePackage(new BufferStream(frame, frame.Length));
        }

        private static int IndexOf(byte[] data, int length, byte[] mark, int start)
        {
            for (var i = start; i <= length - mark.Length; i++)
            {
                var j = 0;
                while (j < mark.Length && data[i + j] == mark[j])
                    j++;
                if (j == mark.Length)
                    return i;
            }
            return -1;
        }
    }
}

namespace SuperSocket.ClientEngine
{
    public class EasyClient
    {
        private Func<byte[], int, (object package, int used)> Filter;
        private Action<object> Handler;
        private Socket Socket;

        public event EventHandler Connected;
        public event EventHandler Closed;

        public bool IsConnected { get; private set; }

        public void Initialize<TPackageInfo>(IReceiveFilter<TPackageInfo> receiveFilter, Action<TPackageInfo> handler)
            where TPackageInfo : IPackageInfo
        {
            Filter = (data, length) => (receiveFilter.Filter(data, length, out var used), used);
            Handler = p => handler((TPackageInfo)p);
        }

        public Task<bool> ConnectAsync(EndPoint remoteEndPoint)
        {
            return Task.Run(() =>
            {
                var socket = new Socket(remoteEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    socket.Connect(remoteEndPoint);
                }
                catch (SocketException)
                {
                    socket.Close();
                    return false;
                }
                Socket = socket;
                IsConnected = true;
                new Thread(() => Receive(socket)) { IsBackground = true }.Start();
                Connected?.Invoke(this, EventArgs.Empty);
                return true;
            });
        }

        /// <summary>
        /// Send writes synchronously on the calling thread, so socket errors reach the caller at
        /// once; SuperSocket's client queues the bytes and sends them on its own.
        /// </summary>
        public void Send(ArraySegment<byte> segment)
        {
            Socket.Send(segment.Array, segment.Offset, segment.Count, SocketFlags.None);
        }

        /// <summary>
        /// The task returned here has already completed with true before the reading thread has
        /// cleared IsConnected or raised Closed; in SuperSocket's EasyClient the close task
        /// completes only once the connection has actually closed.
        /// </summary>
        public Task<bool> Close()
        {
            Socket?.Close();
            return Task.FromResult(true);
        }

        private void Receive(Socket socket)
        {
            var pending = new List<byte>();
            var buffer = new byte[4096];
            try
            {
                int count;
                while ((count = socket.Receive(buffer)) > 0)
                {
                    pending.AddRange(new ArraySegment<byte>(buffer, 0, count));
                    while (true)
                    {
                        var data = pending.ToArray();
                        var result = Filter(data, data.Length);
                        if (result.used == 0)
                            break;
                        pending.RemoveRange(0, result.used);
                        if (result.package != null)
                            Handler(result.package);
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            socket.Close();
            IsConnected = false;
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }
}
