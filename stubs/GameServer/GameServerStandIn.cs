// Stand-in for the game server that SNTCPClient talks to (not the real server): on 127.0.0.1 it takes each client's hello, reads its packets and answers each with an echo.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// One packet: its unique id (client packets only), section and method ids, and the plain body.
    /// </summary>
    public class Packet
    {
        public ushort unique;
        public byte section;
        public byte method;
        public byte[] body;
    }

    /// <summary>
    /// Wire format. Client to server: the hello (two raw bytes) once, then packets of a 2-byte big-endian length,
    /// the unique id (2 bytes, big-endian), section, method and the body masked from key index unique % 256.
    /// Server to client: 2-byte big-endian length, section, method, the zlib flag and the body (zlib when flagged)
    /// masked from key index (section * 16 + method) % 256.
    /// </summary>
    public sealed class GameServerStandIn : IDisposable
    {
        // The packet key table: kept empty, as on the client.
        private static readonly byte[] Key = new byte[256];

        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<TcpClient> _clients = new List<TcpClient>();

        /// <summary>
        /// The port it listens on (any free one).
        /// </summary>
        public readonly int port;

        /// <summary>
        /// Bodies of this many bytes or more go out zlib-compressed.
        /// </summary>
        public int compressFrom = 64;

        /// <summary>
        /// What arrived: each connection's hello, and the client packets in order.
        /// </summary>
        public readonly ConcurrentQueue<byte[]> hellos = new ConcurrentQueue<byte[]>();
        public readonly ConcurrentQueue<Packet> received = new ConcurrentQueue<Packet>();

        public GameServerStandIn()
        {
            _listener.Start();
            port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Sends the packets to every connected client, all in one write.
        /// </summary>
        public void Push(params Packet[] packets)
        {
            MemoryStream all = new MemoryStream();
            foreach (Packet p in packets)
                all.Write(Frame(p.section, p.method, p.body));
            lock (_clients)
                foreach (TcpClient c in _clients)
                    Write(c, all.ToArray());
        }

        public void Dispose()
        {
            _listener.Stop();
            lock (_clients)
                foreach (TcpClient c in _clients)
                    c.Close();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                lock (_clients)
                    _clients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                Stream s = client.GetStream();
                hellos.Enqueue(Read(s, 2));
                while (true)
                {
                    byte[] head = Read(s, 2);
                    byte[] data = Read(s, head[0] << 8 | head[1]);
                    Packet p = new Packet { unique = (ushort)(data[0] << 8 | data[1]), section = data[2], method = data[3] };
                    p.body = Mask(data, 4, p.unique);
                    received.Enqueue(p);
                    Write(client, Frame(p.section, p.method, p.body));
                }
            }
            catch (Exception)
            {
                // The client closed, or the server was disposed.
            }
            lock (_clients)
                _clients.Remove(client);
            client.Close();
        }

        private static byte[] Read(Stream s, int count)
        {
            byte[] data = new byte[count];
            s.ReadExactly(data, 0, count);
            return data;
        }

        private static void Write(TcpClient client, byte[] data)
        {
            lock (client)
                client.GetStream().Write(data, 0, data.Length);
        }

        private static byte[] Mask(byte[] data, int offset, int keyStart)
        {
            byte[] body = new byte[data.Length - offset];
            for (int j = 0; j < body.Length; ++j)
                body[j] = (byte)(data[offset + j] ^ Key[(keyStart + j) % Key.Length]);
            return body;
        }

        private byte[] Frame(byte section, byte method, byte[] body)
        {
            bool compress = body.Length >= compressFrom;
            if (compress)
            {
                MemoryStream zipped = new MemoryStream();
                using (ZLibStream z = new ZLibStream(zipped, CompressionLevel.Optimal))
                    z.Write(body, 0, body.Length);
                body = zipped.ToArray();
            }
            byte[] masked = Mask(body, 0, section * 16 + method);
            int length = 3 + masked.Length;
            byte[] packet = new byte[2 + length];
            packet[0] = (byte)(length >> 8);
            packet[1] = (byte)length;
            packet[2] = section;
            packet[3] = method;
            packet[4] = (byte)(compress ? 1 : 0);
            masked.CopyTo(packet, 5);
            return packet;
        }
    }
}
