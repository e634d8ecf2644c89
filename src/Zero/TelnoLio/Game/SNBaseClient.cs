/*
 * SNBaseClient has virtual connect, send, receive, close and retry methods that do nothing, and
 * Receive returns null with zero ids until overridden, as SNTCPClient does. SNBaseServer holds
 * only a constructor.
 */
using Zero.TelnoLio.Game;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.Game{
	public class SNBaseClient{
        public SNBaseClient()
		{ 
        }

        public virtual byte[] Receive(out byte sId, out byte mId)
        {
            sId = 0;
            mId = 0;
            return null;
        }

        public virtual void Connect(string ipAddr, int port)
        {
            
        }

        public virtual void Send(byte[] body,byte sId,byte mId)
        {
            
        }

        public virtual void Close()
        {
            
        }

        public virtual void RetryConnect()
        {
            
        }
    }

	public class SNBaseServer{
        public SNBaseServer()
		{ 
        }
	}

}
