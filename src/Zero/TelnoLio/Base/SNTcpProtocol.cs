/*
 * A TCP client connection that connects asynchronously, moves bytes on a background thread, and
 * trades whole packets with the caller through locked queues. Connect resolves a host through
 * SNTools or takes an endpoint; ConnectToTcpEndPoint starts the connect and a watchdog thread, and
 * OnConnectResult starts NetThreadProc and marks the stage Connected. NetThreadProc polls the
 * socket under mSocketLock, and ProcessBuffer splits the bytes it receives on a two-byte size
 * header into mIn. It also drains mOut to the socket. Errors on that thread are queued in mEInfo,
 * and the owner must call UpdateState regularly to log them and close the connection.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Zero.Plugins.Base;

namespace Zero.TelnoLio.Base
{
    public class SNTcpProtocol
    {
        /// <summary>
        /// Builds an informational packet that is pushed into mIn, so the caller reads it through
        /// ReceivePacket like a received packet; the int is a RespondInfoType value. RespondInfo
        /// drops a null result.
        /// </summary>
        public delegate SNBuffer CreateRespondInfoPacket(int type, string info);
        
        public delegate void OnBeginConnectCallback();
        public delegate void OnClosedCallback();
        public delegate void OnConnectedCallback();

        /// <summary>
        /// Passed as the type argument to createRIP; RIT_CLOSE_NOTIFY is used both for a closed
        /// connection and for connect or resolve errors.
        /// </summary>
        public enum RespondInfoType
        {
            RIT_CLOSE_NOTIFY = 0,
            RIT_INTER_ERROR = 1,
            RIT_CUSTOM = 2,
        };

        /// <summary>
        /// Only NotConnected, Connecting and Connected are assigned in this class; it is written
        /// from the caller's thread, the async connect callback and the watchdog thread.
        /// </summary>
        public enum Stage
        {
            NotConnected,   // Either the socket is closed or not yet connected.
            Connecting,     // Connect request has been made on the socket.
            Verifying,      // (TcpProtocol) Connection has completed but some lost packets must be re-sent.
            Connected,      // At this stage data can be sent and received.
        };
        
        int mInstanceID = 0;
        static int mInstanceIdx = 0;

        /// <summary>
        /// Each instance takes the next value of the static counter, so the first instance gets 1;
        /// the id appears only in log messages.
        /// </summary>
        public SNTcpProtocol()
        {
            mInstanceIdx++;
            mInstanceID = mInstanceIdx;
        }

        public int instanceID
        {
            get { return mInstanceID; }
        }
        
        /// <summary>
        /// Static, so one factory serves every instance; while it is null, no close or error info
        /// packets are produced.
        /// </summary>
        public static CreateRespondInfoPacket createRIP = null;
        
        /// <summary>
        /// These run on whichever thread reaches that point: onClosedCB can fire from the caller's
        /// thread, the connect watchdog thread or the async connect completion, and onConnectedCB
        /// fires from the connect completion.
        /// </summary>
        public OnBeginConnectCallback onBeginConnectCB = null;
        public OnConnectedCallback onConnectedCB = null;
        public OnClosedCallback onClosedCB = null;

        const long CONNECTED_TIMEOUT = 20000L;

        /// <summary>
        /// 链接超时时间
        /// </summary>
        public long timeoutTime = CONNECTED_TIMEOUT;

        string mIpAddr = "";
        int mPort = 0;
        /// <summary>
        /// Request index returned by SimResolveEndPointAsync; IPEPConnect accepts only the callback
        /// whose index matches it.
        /// </summary>
        uint mSREPAIndex = SNTools.IMMEDIATELY_CALLBACK_IDX;

        IPEndPoint mTcpEndPoint;                            // Target host's IP end point
        Socket mSocket = null;                              // Used for the TCP communication
        Thread mNetThread = null;
        
        Stage mStage = Stage.NotConnected;                  // Current connection stage
        object mSocketLock = new object();

        /// <summary>
        /// mIn and mOut are each locked on themselves; mIn is filled by the network thread and by
        /// info packets and drained by ReceivePacket, while mOut is filled by SendPacket and
        /// drained by the network thread.
        /// </summary>
        Queue<SNBuffer> mIn = new Queue<SNBuffer>();        // Incoming buffer's list      
        Queue<SNBuffer> mOut = new Queue<SNBuffer>();       // Outgoing buffer's list
        /// <summary>
        /// Messages from the network thread wait here until UpdateState logs them on the caller's
        /// thread.
        /// </summary>
        Queue<string> mEInfo = new Queue<string>();         // Error info
        
        // Temporary receive buffer
        const long BUFFER_MAX_LEN = 0x2000L;
        /// <summary>
        /// 0x2000 is 8192 bytes, the most a single Receive call reads per loop pass.
        /// </summary>
        byte[] mTemp = new byte[BUFFER_MAX_LEN];
        
        /// <summary>
        /// mExpected is the body length of the packet being assembled (0 means its header is not
        /// read yet), and mOffset is where that packet's header starts inside mReceiveBuffer.
        /// </summary>
        int mExpected = 0;
        int mOffset = 0;
        SNBuffer mReceiveBuffer;

        const int CONNECTING_TIMEOUT = 5000;            // 异步连接超时时间(我把线程超时，参考思想来自 TCP超时与重传机制)
        const int THREAD_SLEEPTIME = 1;                 // 线程睡眠时间
        const int THREAD_TIMEOUT = 2000;                // 线程退出检查超时时间
        
        bool mNoDelay = false;                          // 禁用Nagle算法
        /// <summary>
        /// The setter applies the option to a live socket at once; ConnectToTcpEndPoint applies it
        /// to each new socket, so the value survives reconnects.
        /// </summary>
        public bool noDelay
        {
            get { return mNoDelay; }
            set
            {
                if (mNoDelay != value)
                {
                    mNoDelay = value;
                    lock (mSocketLock)
                    {
                        if (mSocket != null)
                        {
                            mSocket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.NoDelay, mNoDelay);
                        }
                    }
                }
            }
        }

        // Connection status
        public Stage stage { get { return mStage; } }
        public bool isConnected { get { return mStage == Stage.Connected; } }
        /// <summary>
        /// Socket.Connected reflects the last send or receive, so this can stay true briefly after
        /// the peer has gone.
        /// </summary>
        public bool isSocketConnected
        {
            get
            {
                bool ret = false;
                lock (mSocketLock)
                {
                    if (mSocket != null)
                    {
                        ret = mSocket.Connected;
                    }
                }
                return ret;
            }
        }

        // Whether we are currently waiting for a connection to succeed
        public bool isTryingToConnect { get { return mStage == Stage.Connecting; } }

        // Address we're connected to
        public string address { get { return (mTcpEndPoint != null) ? mTcpEndPoint.ToString() : "0.0.0.0:0"; } }

        // Port we are connected to
        public int port { get { return (mTcpEndPoint != null) ? mTcpEndPoint.Port : 0; } }

        // Begin connecting to the resolved end point
        private bool ConnectToTcpEndPoint()
        {
            // mTcpEndPoint is null when name resolution produced no endpoint; that case reports an
            // error and closes without creating a socket.
            if (mTcpEndPoint != null)
            {
                mStage = Stage.Connecting;

                try
                {
                    mSocket = new Socket(mTcpEndPoint.Address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                    if(mNoDelay) mSocket.SetSocketOption(SocketOptionLevel.Tcp,SocketOptionName.NoDelay,mNoDelay);
                    // On success this method returns true at once; the real outcome arrives later
                    // in OnConnectResult or, after 5000 ms, in CancelConnect.
                    IAsyncResult result = mSocket.BeginConnect(mTcpEndPoint, OnConnectResult, mSocket);
                    // Watch for the connect timeout
                    Thread checkThread = new Thread(new ParameterizedThreadStart(CancelConnect));
                    checkThread.Start(result);
                    
                    return true;
                }
                catch (Exception ex)
                {
                    // No connection
                    if (mSocket != null)
                    {
                        mSocket.Close();
                        mSocket = null;
                    }
                    mStage = Stage.NotConnected;
                    RespondWithError(ex);
                }
            }
            else RespondWithError("Unable to resolve the specified address");
            // Both failure paths end here, so the owner always hears onClosedCB when no connect
            // was started.
            if (onClosedCB != null) { onClosedCB(); }
            return false;
        }

        /// <summary>
        /// Runs on the watchdog thread. If the connect completes within CONNECTING_TIMEOUT, it does
        /// nothing. Otherwise it closes the socket, which ends the pending BeginConnect.
        /// </summary>
        void CancelConnect(object obj)
        {
            IAsyncResult result = (IAsyncResult)obj;
            if (result != null)
            {
                // Wait for the connect operation for a specified number of milliseconds.
                if (!result.AsyncWaitHandle.WaitOne(CONNECTING_TIMEOUT, true))
                {
                    try
                    {
                        mSocket.Close();
                        ZLogger.SNError("[SN]({0}) Connecting timeout, CancelConnect",mInstanceID);
                        // The connection attempt is complete. 应该会导致一次 OnConnectResult() 调用 但是我们已经要Close了 走到 catch(System.Exception) 忽略这次结果即可
                    }
                    catch (Exception ex)
                    {
                        ZLogger.SNError("[SN]({0}) CancelConnect ex:{1}",mInstanceID, ex.Message);
                    }
                    
                    // After a timeout, the stage goes back to NotConnected and onClosedCB fires
                    // from this watchdog thread.
                    mSocket = null;
                    mStage = Stage.NotConnected;
                    if (onClosedCB != null) { onClosedCB(); }
                }
            }
        }

        /// <summary>
        /// Completion of the asynchronous connect.
        /// </summary>
        void OnConnectResult(IAsyncResult result)
        {
            // Runs on the thread that completes BeginConnect. Failure queues a close-notify info
            // packet and closes; success starts the network thread first and only then reports
            // Connected.
            bool success = true;
            string errMsg = "Failed to connect";

            try
            {
                mSocket.EndConnect(result);
            }
            catch (Exception ex)
            {
                if (mSocket != null)
                {
                    mSocket.Close();
                    mSocket = null;
                }
                errMsg = ex.Message;
                success = false;
            }

            if (success)
            {
                try
                {
                    mNetThread = new Thread(new ThreadStart(NetThreadProc));
                    mNetThread.Start();
                }
                catch (Exception ex)
                {
                    RespondWithError(ex.Message);
                    Close(false);
                    return;
                }
                // The stage is set after the thread starts, so isConnected is true only once
                // sending and receiving are running.
                mStage = Stage.Connected;
                if (onConnectedCB != null) { onConnectedCB(); }
            }
            else
            {
                RespondWithError(errMsg);
                Close(false);
            }
        }

        /// <summary>
        /// 异步连接 使用SNTools的域名解析函数，会给域名解析申请单独的线程用完即释放不会和调用方的线程产生冲突
        /// </summary>
        /// <param name="ipAddr">pBind.NodeIP</param>
        /// <param name="port">pBind.NodePort</param>
        public void Connect(string ipAddr, int port)
        {
            // Tears down any earlier connection and drops both queues, so packets from the old
            // session are neither delivered nor sent.
            Disconnect();
            
            lock (this.mIn) { SNBuffer.Recycle(this.mIn); }
            lock (this.mOut) { SNBuffer.Recycle(this.mOut); }

            mIpAddr = ipAddr;
            mPort = port;
            mTcpEndPoint = null;
            
            if (onBeginConnectCB != null) { onBeginConnectCB(); }
            
            // Resetting the index before the call lets a callback that fires synchronously inside
            // SimResolveEndPointAsync pass the check in IPEPConnect. After the call, the stored
            // index filters out late callbacks from an earlier Connect.
            mSREPAIndex = SNTools.IMMEDIATELY_CALLBACK_IDX;
            // just give a reference ip but not really use it 这里不需要真的返回一个地址出来
            uint idx = SNTools.SimResolveEndPointAsync(mIpAddr, mPort, IPEPConnect);
            mSREPAIndex = idx;
        }

        // may be IMMEDIATELY_CALLBACK_IDX
        void IPEPConnect(uint idx, string ipAddr, int port, IPEndPoint ipep)
        {
            // If ipep is null, ConnectToTcpEndPoint reports that the address could not be
            // resolved.
            if (mSREPAIndex == SNTools.IMMEDIATELY_CALLBACK_IDX || mSREPAIndex == idx)
            {
                ZLogger.Assert(mIpAddr == ipAddr && mPort == port);
                mTcpEndPoint = ipep;
                // Connect the socket
                ConnectToTcpEndPoint();
            }
        }

        /// <summary>
        /// 异步连接 参数设定为一个IPEndPoint
        /// </summary>
        /// <param name="ip">IP.</param>
        public void Connect(IPEndPoint ip)
        {
            // Same teardown as the host-name overload, but it skips resolution and leaves mIpAddr
            // and mPort unchanged.
            Disconnect();

            lock (this.mIn) { SNBuffer.Recycle(this.mIn); }
            lock (this.mOut) { SNBuffer.Recycle(this.mOut); }

            mTcpEndPoint = ip;
            if (onBeginConnectCB != null) { onBeginConnectCB(); }
            // Connect the socket
            ConnectToTcpEndPoint();
        }

        public void RetryConnect()
        {
            // Prefers the last endpoint, whether resolved or given, so no new lookup is made. It
            // falls back to the stored host and port when resolution never set one, because
            // Connect(string, int) clears mTcpEndPoint until its callback arrives.
            if (mTcpEndPoint != null)
            {
                Connect(mTcpEndPoint);
            }
            else
            {
                Connect(mIpAddr,mPort);
            }
        }

        /// <summary>
        ///销毁连接
        /// </summary>
        public void Disconnect() { Disconnect(false); }
        
        /// <summary>
        /// Disconnect
        /// </summary>
        /// <param name="notify">是否触发info到上层</param>
        public void Disconnect(bool notify)
        {
            // Without notify, a close-notify packet is queued only if the socket was actually
            // connected. For example, a socket still mid-connect gives Close(false).
            try
            {
                bool close = false;
                lock (mSocketLock)
                {
                    if (mSocket != null)
                    {
                        close = mSocket.Connected;
                    }
                }
                Close(notify ? true : close);
            }
            catch (Exception ex)
            {
                ZLogger.SNError("[SN]({0}) Disconnect ex:{1}",mInstanceID, ex.Message);
                // Fallback when Close throws: the socket reference is dropped so the network
                // thread sees null and exits, then the thread is joined.
                mSocket = null;
                EndNetThreadProc();
            }
        }
        
        /// <summary>
        /// Close the connection.
        /// </summary>
        public void Close(bool notify)
        {
            // Clear the output
            lock (this.mOut) { SNBuffer.Recycle(this.mOut); }

            // Unsent packets in mOut are discarded before the stage changes.
            mStage = Stage.NotConnected;

            lock (mSocketLock)
            {
                if (mSocket != null)
                {
                    try
                    {
                        if(mSocket.Connected) mSocket.Shutdown(SocketShutdown.Both);
                        mSocket.Close();
                    }
                    catch (Exception ex)
                    {
                        ZLogger.SNError("[SN]({0}) Close ex:{1}",mInstanceID, ex.Message);
                    }
                    
                    // Clearing mSocket under the lock is what stops the network thread: its next
                    // pass sees null and leaves the loop quietly.
                    mSocket = null;
                    
                    // The notify packet is queued only when a socket existed, so closing an idle
                    // instance adds nothing to mIn.
                    if (notify)
                    {  
                        if (createRIP != null)
                        {
                            SNBuffer infoPacket = createRIP((int)RespondInfoType.RIT_CLOSE_NOTIFY, "Notify Close");
                            // notify packet by close, this packet will be popped by ReceivePacket
                            lock (this.mIn)
                            {
                                this.mIn.Enqueue(infoPacket);
                            }
                        }
                    }
                }
            }
            // may be end after async io initial
            EndNetThreadProc();

            // The join happens after mSocketLock is released. The network thread needs that lock
            // to see the null socket, so joining inside the lock would run into the 2000 ms
            // timeout.
            if (onClosedCB != null) { onClosedCB(); }
        }
    
        /// <summary>
        /// Send a packet.
        /// </summary>
        public void SendPacket(SNBuffer buffer)
        {
            // The network thread sends queued buffers within about one loop pass and then recycles
            // them, so the caller must not reuse a buffer after passing it here.
            lock (this.mOut)
            {
                this.mOut.Enqueue(buffer);
            }
        }

        /// <summary>
        /// Retrieve a incoming packet.
        /// </summary>
        public bool ReceivePacket(out SNBuffer buffer)
        {
            // Returns false when the queue is empty; a null entry is still removed but also yields
            // false. Data packets come back with reading positioned after their two-byte header.
            lock (this.mIn)
            {
                if (this.mIn.Count != 0)
                {
                    buffer = this.mIn.Dequeue();
                    return (buffer != null);
                }
            }
            buffer = null;
            return false;
        }

        /// <summary>
        /// 处理网络线程的错误
        /// </summary>
        public void UpdateState()
        {
            // Must be polled from the owner's thread; any queued network-thread error closes the
            // connection without a notify packet, so the owner learns of it through onClosedCB.
            bool infoClose = false;
            lock (mEInfo)
            {
                while (mEInfo.Count > 0)
                {
                    infoClose = true;
                    ZLogger.SNError(mEInfo.Dequeue());
                }
            }
            if (infoClose)
            {
                Close(false);
            }
            else
            {
                // NetThread 自旋等待回收消息
            }
        }

        /// <summary>
        /// 小心抛出地Join逻辑
        /// </summary>
        void EndNetThreadProc()
        {
            if (mNetThread != null)
            {
                try
                {
                    // Waits up to THREAD_TIMEOUT (2000 ms) for the loop to notice the null socket,
                    // and aborts the thread only if it has not ended by then.
                    if (mNetThread.Join(THREAD_TIMEOUT))
                    {
                    }
                    else
                    {
                        // Time out
                        mNetThread.Abort();
                    }
                }
                catch (Exception ex)
                {
                    ZLogger.SNError("[SN]({0}) mNetThread error ex:{1}",mInstanceID ,ex.Message);
                }
                mNetThread = null;
            }

            // flush mEInfo
            lock (mEInfo)
            {
                // Drops errors left by the ended thread so a later UpdateState does not close the
                // next connection because of them.
                mEInfo.Clear();
            }
        }

        /// <summary>
        /// Operate on the network thread
        /// </summary>
        void NetThreadProc()
        {
            // mReceiveBuffer is an instance field, so a partial packet left by a previous
            // connection is released before new bytes arrive.
            if (mReceiveBuffer != null) { mReceiveBuffer.Recycle(); mReceiveBuffer = null; }

            // 线程循环, 每次循环都去试一试网络状态信息
            bool run = true;
            while (run)
            {
                int bytes;

                // Receiving and draining the whole send queue happen inside one hold of
                // mSocketLock, so Close and the noDelay setter wait for the current pass to
                // finish.
                lock (mSocketLock)
                {
                    if (mSocket!=null)
                    {
                        if (mSocket.Connected)
                        {
                            // Receive if there is something available
                            if (mSocket.Available > 0)
                            {
                                try
                                {
                                    // Reads only when Available reports bytes, so this call does
                                    // not wait for data; a return of 0 means the peer closed the
                                    // connection.
                                    bytes = mSocket.Receive(mTemp, 0, mTemp.Length, SocketFlags.None);

                                    // If we didn't receive anything that means the socket has been closed something.
                                    if (bytes == 0)
                                    {
                                        NetThreadError("[SN]({0}) Receive 0, Close",mInstanceID);
                                        run = false;
                                        // Because lock is not a loop, this break leaves the outer
                                        // while(run) and skips the sleep.
                                        break;
                                    }

                                    ProcessBuffer(bytes);
                                }
                                catch (Exception ex)
                                {
                                    NetThreadError("[SN]({0}) ex:{1}",mInstanceID, ex.Message);
                                    run = false;
                                    break;
                                }
                            }

                            // Send as many outgoing buffers as possible.
                            bool sendLoop = true;
                            while (sendLoop)
                            {
                                SNBuffer buffer = null;
                                lock (this.mOut)
                                {
                                    if (this.mOut.Count > 0)
                                    {
                                        buffer = this.mOut.Dequeue();
                                    }
                                    else
                                    {
                                        sendLoop = false;
                                        break;
                                    }
                                }

                                if (buffer != null)
                                {
                                    try
                                    {
                                        int size = buffer.size;
                                        // 一个BUFF的发送可能拆分成多次完成 以注意sendOffset的更改
                                        for (int sendOffset = 0; sendOffset < size;)
                                        {
                                            // Send may report fewer bytes than requested; the loop
                                            // adds the returned count to both sendOffset and
                                            // buffer.position and stops once size bytes are
                                            // counted.
                                            bytes = mSocket.Send(buffer.buffer, buffer.position, buffer.size, SocketFlags.None);
                                            if (bytes == 0)
                                            {
                                                NetThreadError("[SN]({0}) Send 0/{1}, close socket", mInstanceID, buffer.size);
                                                sendLoop = false;
                                                run = false;
                                                buffer.Recycle();
                                                break;
                                            }

                                            sendOffset += bytes; buffer.position += bytes;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        NetThreadError("[SN]({0}) ex:{1}",mInstanceID, ex.Message);
                                        sendLoop = false;
                                        run = false;
                                        buffer.Recycle();
                                        break;
                                    }
                                    buffer.Recycle();
                                }
                            }
                        }
                        else
                        {
                            NetThreadError("[SN]({0}) socket not connected", mInstanceID);
                            run = false;
                            break;
                        }
                    }
                    else
                    {
                        run = false;
                        break;
                    }
                }

                // Sleep for 1 millisecond
                Thread.Sleep(THREAD_SLEEPTIME);
            }
            
            // Release the allocated buffer
            if (mReceiveBuffer != null) { mReceiveBuffer.Recycle(); mReceiveBuffer = null; }
        }

        /// <summary>
        /// Process the specified number of bytes in the temporary buffer.
        /// </summary>
        bool ProcessBuffer(int bytes)
        {
            // Append the received bytes to the pending buffer.
            if (mReceiveBuffer == null)
            {
                // A fresh buffer means no packet is in progress, so the header state restarts at
                // offset 0.
                mReceiveBuffer = SNBuffer.Create();
                mReceiveBuffer.BeginWriting(false).Write(this.mTemp, 0, bytes);
                mExpected = 0;
                mOffset = 0;
            }
            else
            {
                mReceiveBuffer.BeginWriting(true).Write(this.mTemp, 0, bytes);
            }

            // Bytes not yet consumed, counted from the current packet's header. For example, 12
            // bytes where the first header says 4: 12-2=10 is more than 4, so 6 bytes are
            // extracted and mOffset becomes 6 with 6 bytes left. If the next header says 4, then
            // 6-2=4 matches and the whole buffer is queued with reading starting at 8. If that
            // header says 10 instead, 4 is less than 10, so the loop breaks and waits with mOffset
            // 6 and mExpected 10.
            int maximum = mReceiveBuffer.size - this.mOffset;

            // Fewer than two remaining bytes means the header itself is incomplete, so the loop
            // waits for the next receive.
            while (maximum >= 2)
            {
                //if we are continuing a previous incomplete packet
                if (mExpected == 0)
                {
                    // 两字节包头表示包大小
                    mExpected = mReceiveBuffer.PeekPacketSize(mOffset);
                    ZLogger.Assert(mExpected >= 0 && mExpected <= 0xFFFF, "mExpected:{0}", mExpected);
                }
                // The header is subtracted on every pass, including when mExpected was kept from
                // an earlier call, because maximum always counts from the header at mOffset.
                maximum -= 2;


                //see if there is enough data
                if (maximum == mExpected)
                {
                    // The last buffer is now complete
                    mReceiveBuffer.BeginReading(mOffset + 2);       // 2B pack head
                    
					lock (this.mIn)
					{
						// When the packet ends exactly at the end of the data, the accumulated
						// buffer itself is handed over instead of copied; earlier extracted
						// packets before mOffset stay in it and are skipped by the reading
						// position.
						this.mIn.Enqueue(mReceiveBuffer);
                    }
                    mReceiveBuffer = null;
                    mExpected = 0;
                    mOffset = 0;
                    break;
                }
                else if (maximum > mExpected)
                {
                    // Current packet including header
                    int packetSize = mExpected + 2;

                    // Extract this packet
                    SNBuffer extracted = SNBuffer.Create();
                    BinaryWriter writer = extracted.BeginWriting(false);
                    // Copies header and body so that reading can start at 2, just like the buffer
                    // handed over whole above.
                    writer.Write(mReceiveBuffer.buffer, mOffset, packetSize);
                    extracted.BeginReading(2);      // 2B pack head
                    lock (this.mIn)
                    {
                        this.mIn.Enqueue(extracted);
                    }

                    // Reduce the maximum number of bytes left for the next packet
                    maximum -= mExpected;

                    // Increment the position
                    mOffset += packetSize;

                    mExpected = 0;
                }
                else
                {
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Formats the message on the worker thread and only queues it; the socket is closed later
        /// by UpdateState on the owner's thread.
        /// </summary>
        void NetThreadError(object message, params object[] argv)
        {
            // contain detail from worker thread
            string type = BaseLogger.LoggerStringFormat(message.ToString(), argv);
            lock (mEInfo)
            {
                mEInfo.Enqueue(type);
            }
        }

        /// <summary>
        /// Lets the owner inject an info packet; it is received after anything already queued in
        /// mIn, and nothing happens while createRIP is null.
        /// </summary>
        public void RespondInfo(int type,string info)
        {
            if (createRIP != null)
            {
                SNBuffer infoPacket = createRIP(type, info);
                if (infoPacket != null)
                {
                    // 反馈一个假的info包 在主线程反馈给上层socket错误
                    lock (this.mIn)
                    {
                        this.mIn.Enqueue(infoPacket);
                    }
                }
            }
        }

        void RespondWithError(Exception ex) { RespondWithError(ex.Message); }
        /// <summary>
        /// Every connect or resolve error is logged and also surfaces to the reader of mIn as a
        /// RIT_CLOSE_NOTIFY packet carrying the error text.
        /// </summary>
        void RespondWithError(string error)
        {
            ZLogger.SNError("[SN]({0}) RespondWithError ex:{1}",mInstanceID, error);
            RespondInfo((int)RespondInfoType.RIT_CLOSE_NOTIFY, error);
        }
    }
}
