/*
 * SNTCPClient wraps an SNTcpProtocol, encodes outgoing bodies through SNPacketData and decodes
 * incoming packets with it. The protocol callbacks update a connected flag and a pending state
 * change, which CheckRecentState reads and resets under a lock on _proto. Send does nothing until
 * the connect callback has sent its raw two-byte greeting and set the flag. SNClient is empty.
 */
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.Game
{
    public class SNClient{
        
    }

    public class SNTCPClient: SNBaseClient
    {
        private SNTcpProtocol _proto = null;
        private string _ipAddr = "";
        private int _port = 0;
        /// <summary>
        /// Holds only the latest change since the last poll. A connect followed by a close before
        /// CheckRecentState runs reports just CHANGE_CLOSE_STATE.
        /// </summary>
        private int _lastedState = NOCHANGE_STATE;
        
        public static readonly int NOCHANGE_STATE = -1;
        public static readonly int CHANGE_CONNECT_STATE = 0;
        public static readonly int CHANGE_CLOSE_STATE = 1;
        

        private static readonly int GAME_CONNECT = 1;
        private static readonly int GAME_UNCONNECT = 0;
        private int _gameConnectState = GAME_UNCONNECT;
        /// <summary>
        /// Created once per client, so its packet id counter keeps running across reconnects.
        /// </summary>
        private SNPacketData _snPacketData = new SNPacketData();

        public SNTCPClient()
            : base()
        {
            _proto = new SNTcpProtocol();
            // The callbacks are wired in the constructor, so they are in place before any Connect
            // call.
            _proto.onBeginConnectCB = new SNTcpProtocol.OnBeginConnectCallback(this.OnBeginConnectCB);
            _proto.onConnectedCB = new SNTcpProtocol.OnConnectedCallback(this.OnConnectedCB);
            _proto.onClosedCB = new SNTcpProtocol.OnClosedCallback(this.OnClosedCB);
        }

        public void SetNoDelay(bool noDelayState)
        {
            _proto.noDelay = noDelayState;
        }

        public override void Connect(string ipAddr, int port)
        {
            _ipAddr = ipAddr;
            _port = port;
            _proto.Connect(_ipAddr, _port);
        }

        public override void Send(byte[] body, byte sId, byte mId)
        {
            // While not connected, the body is dropped without error.
            if (_gameConnectState == GAME_CONNECT)
            {
                SNBuffer s2cPacket = _snPacketData.GenC2SPacket(body, sId, mId);
                _proto.SendPacket(s2cPacket);
            }
        }

        public override byte[] Receive(out byte sId,out byte mId)
        {
            byte[] s2cbytes = null;
            sId = 0;
            mId = 0;
            SNBuffer s2cPacket = null;
            bool success = _proto.ReceivePacket(out s2cPacket);
            if (success)
            {
                // A received packet is recycled whether or not it had a body. An empty packet, or
                // a decode failure, returns null with ids 0.
                if (s2cPacket.size > 0)
                {
                    s2cbytes=_snPacketData.ProcessS2CPacket(s2cPacket,out sId,out mId);
                }
                s2cPacket.Recycle();
            }

            return s2cbytes;
        }

        public int CheckRecentState()
        {
            _proto.UpdateState();
            int state = NOCHANGE_STATE;
            // The read and the reset happen under the same lock the callbacks use, so a change
            // arriving between them is not lost.
            lock (_proto)
            {
                state = _lastedState;
                _lastedState = NOCHANGE_STATE;
            }

            return state;
        }

        public override void Close()
        {
            _proto.Disconnect();
        }

        public override void RetryConnect()
        {
            _proto.RetryConnect();
        }

        protected void OnBeginConnectCB()
        {
            ZLogger.Info("[SN]({0}) ---SNTcpProtocol OnBeginConnect---", _proto.instanceID);
            _gameConnectState = GAME_UNCONNECT;
            lock (_proto)
            {
                _lastedState = NOCHANGE_STATE;
            }
        }

        protected void OnConnectedCB()
        {
            ZLogger.Info("[SN]({0}) ---SNTcpProtocol OnConnect---", _proto.instanceID);    		
    		// Say "Hello"
    		byte[] sayHelloBytes = {1,2};
        	SNBuffer sayHelloPacket = SNBuffer.Create();
        	// The greeting is written raw, without an id, header or XOR mask, and it is sent
        	// before the connected flag is set.
        	sayHelloPacket.BeginWriting(false).Write(sayHelloBytes);
        	sayHelloPacket.EndWriting();
          	_proto.SendPacket(sayHelloPacket);
            
            _gameConnectState = GAME_CONNECT;
            lock (_proto)
            {
                _lastedState = CHANGE_CONNECT_STATE;
            }
        }

        protected void OnClosedCB()
        {
            ZLogger.Info("[SN]({0}) ---SNTcpProtocol OnClosed---", _proto.instanceID);
            _gameConnectState = GAME_UNCONNECT;
            lock (_proto)
            {
                _lastedState = CHANGE_CLOSE_STATE;
            }
        }

        /// <summary>
        /// Sends an already built buffer unchanged, skipping SNPacketData encoding but keeping the
        /// connected check.
        /// </summary>
        public void SendDirectData(SNBuffer buff){
            if (_gameConnectState == GAME_CONNECT){
                _proto.SendPacket(buff);
            }
        }

        public void ClearSNBuff(){
            SNBuffer.ReleaseUnusedMemory();
        }
    }

  
}
