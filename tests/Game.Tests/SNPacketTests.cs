/*
 * Runs SNTcpProtocol and SNPacketData over a real loopback socket. Connected opens a listener on a
 * free port, has the protocol connect, accepts the server end and waits for onConnectedCB. It then
 * hands the test both ends and tears them down afterwards. One test checks the bytes that a client
 * packet puts on the wire; the other writes server bytes in pieces and reads them back as packets.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using Zero.TelnoLio.Base;

namespace Game.Tests
{
    // Packet framing as SNPacketData writes and reads it, carried by SNTcpProtocol over loopback.
    public class SNPacketTests
    {
        private static void Connected(Action<SNTcpProtocol, NetworkStream> body)
        {
            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            SNTcpProtocol proto = new SNTcpProtocol();
            bool connected = false;
            proto.onConnectedCB = () => connected = true;
            proto.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            // Connect is issued before this call, because AcceptTcpClient blocks until a client
            // arrives.
            using (TcpClient server = listener.AcceptTcpClient())
            {
                // The callback may come later, so the flag is polled up to 500 times at 10 ms,
                // about 5 seconds in all.
                for (int i = 0; i < 500 && !connected; ++i)
                    Thread.Sleep(10);
                Assert.True(connected);
                body(proto, server.GetStream());
            }
            proto.Disconnect();
            listener.Stop();
        }

        [Fact]
        public void ClientPacketCarriesLengthHeaderUniqueIdsAndBody()
        {
            Connected((proto, stream) =>
            {
                // The arguments are the body, section 3 and method 4.
                proto.SendPacket(new SNPacketData().GenC2SPacket(new byte[] { 9, 8, 7 }, 3, 4));
                byte[] sent = new byte[9];
                // A read can return fewer bytes than asked for, so the loop runs until all 9 have
                // arrived.
                for (int n = 0; n < sent.Length; )
                    n += stream.Read(sent, n, sent.Length - n);
                // Big-endian length 7 (unique id 2 + section 1 + method 1 + body 3), first unique id 100.
                Assert.Equal(new byte[] { 0, 7, 0, 100, 3, 4, 9, 8, 7 }, sent);
            });
        }

        [Fact]
        public void ServerStreamIsSplitIntoPacketsAndRead()
        {
            Connected((proto, stream) =>
            {
                // Two packets; the second arrives in two pieces.
                byte[] s2c = { 0, 5, 1, 2, 0, 0xAA, 0xBB, 0, 4, 7, 8, 0, 0xCC };
                // The first 10 bytes hold the whole first packet (length 5 plus five bytes) and
                // the first 3 bytes of the second. The last 3 bytes follow later.
                stream.Write(s2c, 0, 10);
                // The pause makes the two writes arrive as separate reads, so the receiver has to
                // join a split packet.
                Thread.Sleep(50);
                stream.Write(s2c, 10, 3);
                SNPacketData data = new SNPacketData();
                string read = "";
                // After one packet, read holds 10 characters ("1.2:AA-BB;"); after both it holds
                // 17. So the loop stops only when the second packet has been read.
                for (int i = 0; i < 500 && read.Length < 16; ++i)
                {
                    SNBuffer packet;
                    if (proto.ReceivePacket(out packet))
                    {
                        byte sectionId, methodId;
                        byte[] body = data.ProcessS2CPacket(packet, out sectionId, out methodId);
                        read += string.Format("{0}.{1}:{2};", sectionId, methodId, BitConverter.ToString(body));
                        packet.Recycle();
                    }
                    else
                        Thread.Sleep(10);
                }
                Assert.Equal("1.2:AA-BB;7.8:CC;", read);
            });
        }
    }
}
