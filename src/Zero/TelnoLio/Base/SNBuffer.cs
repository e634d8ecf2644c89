// The socket layer's pooled byte buffer. A packet is a 2-byte big-endian body length followed by the body.
using System;
using System.Collections.Generic;
using System.IO;

namespace Zero.TelnoLio.Base
{
    public class SNBuffer
    {
        private static readonly Stack<SNBuffer> _pool = new Stack<SNBuffer>();

        private readonly MemoryStream _stream = new MemoryStream();
        private readonly BinaryWriter _writer;
        private readonly BinaryReader _reader;
        private int _size = 0;
        private bool _writing = false;
        private bool _inPool = false;

        private SNBuffer()
        {
            _writer = new BinaryWriter(_stream);
            _reader = new BinaryReader(_stream);
        }

        /// <summary>
        /// A buffer from the pool (thread-safe).
        /// </summary>
        public static SNBuffer Create()
        {
            lock (_pool)
            {
                if (_pool.Count > 0)
                {
                    SNBuffer b = _pool.Pop();
                    b._inPool = false;
                    return b;
                }
            }
            return new SNBuffer();
        }

        /// <summary>
        /// Recycles every queued buffer and empties the queue.
        /// </summary>
        public static void Recycle(Queue<SNBuffer> list)
        {
            while (list.Count > 0)
            {
                SNBuffer b = list.Dequeue();
                if (b != null)
                    b.Recycle();
            }
        }

        public static void ReleaseUnusedMemory()
        {
            lock (_pool)
            {
                _pool.Clear();
            }
        }

        public void Recycle()
        {
            lock (_pool)
            {
                if (_inPool)
                    return;
                _inPool = true;
                _writing = false;
                _size = 0;
                _stream.Seek(0, SeekOrigin.Begin);
                _pool.Push(this);
            }
        }

        /// <summary>
        /// While writing the bytes written; while reading the bytes left to read.
        /// </summary>
        public int size
        {
            get { return _writing ? (int)_stream.Position : _size - (int)_stream.Position; }
        }

        public int position
        {
            get { return (int)_stream.Position; }
            set { _stream.Seek(value, SeekOrigin.Begin); }
        }

        public byte[] buffer
        {
            get { return _stream.GetBuffer(); }
        }

        /// <summary>
        /// Starts writing from the beginning, or after the content when append.
        /// </summary>
        public BinaryWriter BeginWriting(bool append)
        {
            if (!append)
                _stream.Seek(0, SeekOrigin.Begin);
            else if (!_writing)
                _stream.Seek(_size, SeekOrigin.Begin);
            _writing = true;
            return _writer;
        }

        /// <summary>
        /// Ends writing; the content is then read (or sent) from position 0.
        /// </summary>
        public int EndWriting()
        {
            if (_writing)
            {
                _size = (int)_stream.Position;
                _writing = false;
            }
            _stream.Seek(0, SeekOrigin.Begin);
            return _size;
        }

        /// <summary>
        /// Reading from the start after writing; already reading, the position stays.
        /// </summary>
        public BinaryReader BeginReading()
        {
            if (_writing)
                EndWriting();
            return _reader;
        }

        public BinaryReader BeginReading(int startOffset)
        {
            EndWriting();
            _stream.Seek(startOffset, SeekOrigin.Begin);
            return _reader;
        }

        /// <summary>
        /// Starts a packet: writing restarts after a reserved length header.
        /// </summary>
        public BinaryWriter BeginPacket()
        {
            BinaryWriter w = BeginWriting(false);
            w.Write((ushort)0);
            return w;
        }

        public void WritePacketUInt16(ushort v)
        {
            _writer.Write((byte)(v >> 8));
            _writer.Write((byte)v);
        }

        /// <summary>
        /// Writes the body length into the header; the packet is then sent from position 0.
        /// </summary>
        public int EndPacket()
        {
            if (_writing)
            {
                EndWriting();
                WritePacketUInt16((ushort)(_size - 2));
                _stream.Seek(0, SeekOrigin.Begin);
            }
            return _size;
        }

        /// <summary>
        /// The body length in the header at offset, the position unmoved; 0 when the header is not all there.
        /// </summary>
        public int PeekPacketSize(int offset)
        {
            int end = _writing ? (int)_stream.Position : _size;
            if (offset < 0 || offset + 2 > end)
                return 0;
            byte[] b = _stream.GetBuffer();
            return (b[offset] << 8) | b[offset + 1];
        }

        public string DebugContent()
        {
            return BitConverter.ToString(_stream.GetBuffer(), 0, _writing ? (int)_stream.Position : _size);
        }
    }
}
