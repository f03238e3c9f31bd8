// Stand-in for the SuperSocket server library (SuperSocket.SocketBase, .Facility, .Common): a TCP
// listener with one reading thread per session, cutting frames with the session's receive filter.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SuperSocket.SocketBase.Protocol;

namespace SuperSocket.Common
{
    public static class Extensions
    {
        public static T[] CloneRange<T>(this T[] source, int offset, int length)
        {
            var target = new T[length];
            Array.Copy(source, offset, target, 0, length);
            return target;
        }
    }
}

namespace SuperSocket.SocketBase.Protocol
{
    public interface IRequestInfo { }

    /// <summary>Cuts one request off the front of the received bytes; used is 0 while more bytes are needed.</summary>
    public interface IReceiveFilter<TRequestInfo> where TRequestInfo : IRequestInfo
    {
        TRequestInfo Filter(byte[] data, int length, out int used);
    }

    public interface IReceiveFilterFactory<TRequestInfo> where TRequestInfo : IRequestInfo
    {
        IReceiveFilter<TRequestInfo> CreateFilter();
    }

    public class DefaultReceiveFilterFactory<TReceiveFilter, TRequestInfo> : IReceiveFilterFactory<TRequestInfo>
        where TReceiveFilter : IReceiveFilter<TRequestInfo>, new()
        where TRequestInfo : IRequestInfo
    {
        public IReceiveFilter<TRequestInfo> CreateFilter() => new TReceiveFilter();
    }
}

namespace SuperSocket.Facility.Protocol
{
    using SuperSocket.Common;

    /// <summary>A header of fixed size that tells the length of the body following it.</summary>
    public abstract class FixedHeaderReceiveFilter<TRequestInfo> : IReceiveFilter<TRequestInfo>
        where TRequestInfo : IRequestInfo
    {
        private readonly int HeaderSize;

        protected FixedHeaderReceiveFilter(int headerSize)
        {
            HeaderSize = headerSize;
        }

        protected abstract int GetBodyLengthFromHeader(byte[] header, int offset, int length);

        protected abstract TRequestInfo ResolveRequestInfo(ArraySegment<byte> header, byte[] bodyBuffer, int offset, int length);

        public TRequestInfo Filter(byte[] data, int length, out int used)
        {
            used = 0;
            if (length < HeaderSize)
                return default(TRequestInfo);
            var header = data.CloneRange(0, HeaderSize);
            var bodyLength = GetBodyLengthFromHeader(header, 0, HeaderSize);
            if (length < HeaderSize + bodyLength)
                return default(TRequestInfo);
            used = HeaderSize + bodyLength;
            return ResolveRequestInfo(new ArraySegment<byte>(header), bodyLength > 0 ? data : null, HeaderSize, bodyLength);
        }
    }
}

namespace SuperSocket.SocketBase
{
    public enum CloseReason
    {
        ServerShutdown,
        ClientClosing,
        SocketError,
        ProtocolError
    }

    public class AppSession<TAppSession, TRequestInfo>
        where TAppSession : AppSession<TAppSession, TRequestInfo>, new()
        where TRequestInfo : IRequestInfo
    {
        internal Socket Socket;

        public string SessionID { get; internal set; }

        public bool Connected { get; internal set; }

        /// <summary>
        /// Send blocks on the calling thread and lets socket errors reach the caller; SuperSocket's
        /// session queues the segments and sends them asynchronously.
        /// </summary>
        public void Send(IList<ArraySegment<byte>> segments)
        {
            Socket.Send(segments);
        }
    }

    public class AppServer<TAppSession, TRequestInfo> : IDisposable
        where TAppSession : AppSession<TAppSession, TRequestInfo>, new()
        where TRequestInfo : IRequestInfo
    {
        private readonly IReceiveFilterFactory<TRequestInfo> FilterFactory;
        private readonly ConcurrentDictionary<string, TAppSession> Sessions = new ConcurrentDictionary<string, TAppSession>();
        private TcpListener Listener;

        public AppServer(IReceiveFilterFactory<TRequestInfo> receiveFilterFactory)
        {
            FilterFactory = receiveFilterFactory;
        }

        public event Action<TAppSession> NewSessionConnected;
        public event Action<TAppSession, CloseReason> SessionClosed;
        public event Action<TAppSession, TRequestInfo> NewRequestReceived;

        public bool Setup(int port)
        {
            Listener = new TcpListener(IPAddress.Any, port);
            return true;
        }

        /// <summary>
        /// Calling Start without Setup throws NullReferenceException here, where SuperSocket
        /// returns false for a server that has not been set up; a listener that cannot bind also
        /// gives false.
        /// </summary>
        public bool Start()
        {
            try
            {
                Listener.Start();
            }
            catch (SocketException)
            {
                return false;
            }
            new Thread(Accept) { IsBackground = true }.Start();
            return true;
        }

        public void Stop()
        {
            Listener.Stop();
            foreach (var session in Sessions.Values)
                Close(session, CloseReason.ServerShutdown);
        }

        public void Dispose()
        {
            Stop();
        }

        public TAppSession GetSessionByID(string sessionID)
        {
            Sessions.TryGetValue(sessionID, out var session);
            return session;
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var session = new TAppSession { Socket = Listener.AcceptSocket(), SessionID = Guid.NewGuid().ToString(), Connected = true };
                    Sessions[session.SessionID] = session;
                    NewSessionConnected?.Invoke(session);
                    new Thread(() => Receive(session)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Receive(TAppSession session)
        {
            var filter = FilterFactory.CreateFilter();
            var pending = new List<byte>();
            var buffer = new byte[4096];
            var reason = CloseReason.ClientClosing;
            try
            {
                int count;
                while ((count = session.Socket.Receive(buffer)) > 0)
                {
                    // Pending bytes have no size limit here; SuperSocket closes a session whose
                    // request outgrows the configured maximum request length.
                    pending.AddRange(new ArraySegment<byte>(buffer, 0, count));
                    while (true)
                    {
                        var data = pending.ToArray();
                        var request = filter.Filter(data, data.Length, out var used);
                        if (used == 0)
                            break;
                        pending.RemoveRange(0, used);
                        NewRequestReceived?.Invoke(session, request);
                    }
                }
            }
            catch (SocketException)
            {
                reason = CloseReason.SocketError;
            }
            catch (ObjectDisposedException)
            {
                reason = CloseReason.ServerShutdown;
            }
            catch (Exception)
            {
                reason = CloseReason.ProtocolError;
            }
            Close(session, reason);
        }

        private void Close(TAppSession session, CloseReason reason)
        {
            if (!Sessions.TryRemove(session.SessionID, out _))
                return;
            session.Connected = false;
            session.Socket.Close();
            SessionClosed?.Invoke(session, reason);
        }
    }
}
