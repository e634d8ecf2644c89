/*
 * Drives SNTCPClient the way the Lua side does, by polling CheckRecentState and Receive, against
 * GameServerStandIn on loopback. Wait retries a getter every 10 ms, up to 500 times, and returns
 * the last value even when it is not done, so the assertion after it reports the failure.
 * Connected checks for the connect state and that the server's first hello is the bytes 1, 2.
 */
using System;
using System.Linq;
using System.Threading;
using GameServer;
using Xunit;
using Zero.TelnoLio.Game;

namespace Game.Tests
{
    // SNTCPClient (as Lua polls it) against the game-server stand-in on loopback.
    public class TcpClientTests
    {
        private static T Wait<T>(Func<T> get, Func<T, bool> done)
        {
            T value = get();
            for (int i = 0; i < 500 && !done(value); ++i)
            {
                Thread.Sleep(10);
                value = get();
            }
            return value;
        }

        private static int State(SNTCPClient client)
        {
            // Each call consumes one state change, polling until the result is anything but
            // NOCHANGE_STATE.
            return Wait(client.CheckRecentState, s => s != SNTCPClient.NOCHANGE_STATE);
        }

        private static SNTCPClient Connected(GameServerStandIn server)
        {
            SNTCPClient client = new SNTCPClient();
            client.Connect("127.0.0.1", server.port);
            Assert.Equal(SNTCPClient.CHANGE_CONNECT_STATE, State(client));
            Assert.Equal(new byte[] { 1, 2 }, Wait(() => server.hellos.FirstOrDefault(), h => h != null));
            return client;
        }

        [Fact]
        public void ClientSaysHelloSendsFramedPacketsReceivesAnswersAndCloses()
        {
            using (GameServerStandIn server = new GameServerStandIn())
            {
                SNTCPClient client = Connected(server);
                // The arguments are the body, section 5 and method 6. The server sees unique id
                // 100, the same first id as in SNPacketTests.
                client.Send(new byte[] { 9, 8, 7 }, 5, 6);
                Packet sent = Wait(() => server.received.FirstOrDefault(), p => p != null);
                Assert.Equal("100 5 6", sent.unique + " " + sent.section + " " + sent.method);
                Assert.Equal(new byte[] { 9, 8, 7 }, sent.body);
                byte section = 0, method = 0;
                // The answer carries the same body, section and method that were sent.
                byte[] answer = Wait(() => client.Receive(out section, out method), b => b != null);
                Assert.Equal(new byte[] { 9, 8, 7 }, answer);
                Assert.Equal("5 6", section + " " + method);
                client.Close();
                Assert.Equal(SNTCPClient.CHANGE_CLOSE_STATE, State(client));
            }
        }

        [Fact]
        public void DroppedThenRefusedConnectionReportsClosed()
        {
            SNTCPClient client;
            // Leaving the using block disposes the server while the client is still connected.
            using (GameServerStandIn server = new GameServerStandIn())
                client = Connected(server);
            // The network thread finds the drop when a send fails; the main thread's poll then closes.
            Assert.Equal(SNTCPClient.CHANGE_CLOSE_STATE, Wait(() =>
            {
                client.Send(new byte[] { 1 }, 1, 1);
                return client.CheckRecentState();
            }, s => s != SNTCPClient.NOCHANGE_STATE));
            // The server is gone, so the retry is refused and reports the close state.
            client.RetryConnect();
            Assert.Equal(SNTCPClient.CHANGE_CLOSE_STATE, State(client));
        }

        [Fact]
        public void TwoPacketsInOneReadAreSplitAndAZlibBodyInflated()
        {
            using (GameServerStandIn server = new GameServerStandIn())
            {
                SNTCPClient client = Connected(server);
                // A 300-byte body repeating 0 to 6 is pushed with a one-byte packet in a single
                // call.
                byte[] big = Enumerable.Range(0, 300).Select(i => (byte)(i % 7)).ToArray();
                server.Push(new Packet { section = 1, method = 2, body = new byte[] { 0xAA } },
                    new Packet { section = 3, method = 4, body = big });
                byte section = 0, method = 0;
                Assert.Equal(new byte[] { 0xAA }, Wait(() => client.Receive(out section, out method), b => b != null));
                Assert.Equal("1 2", section + " " + method);
                // This call does not wait. Both packets arrived together and were already split
                // apart.
                Assert.Equal(big, client.Receive(out section, out method));
                Assert.Equal("3 4", section + " " + method);
                client.Close();
            }
        }
    }
}
