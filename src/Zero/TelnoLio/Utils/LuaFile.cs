/*
 * Reads and writes binary data with BinaryReader and BinaryWriter over memory streams, optionally
 * passed through XorCode with a key and num that must match on both sides. Reading works in three
 * ways: from a byte array, synchronously from a file, or asynchronously through ResManager, where
 * a FileParam wraps the request and delivers a LuaReader to a callback. A LuaWriter buffers
 * everything in memory, and WriteDone encodes the buffer if needed, then either writes it to a
 * file or only returns it.
 */
using System.IO;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.Utils
{
    /// <summary>
    //  文件读写
    /// </summary>
    public class LuaFile
    {

        /// <summary>
        /// 文件回调
        /// </summary>
        public delegate void LuaFileCallBack(LuaReader lr);

        private LuaFile() { }

        #region 读写内存

        /// <summary>
        /// 从内存读取
        /// </summary>
        /// <param name="bytes">WWW读取文件的bytes</param>
        public static LuaReader ReadFromData(byte[] bytes)
        {
            return new LuaReader(bytes);
        }


        #endregion

        #region 同步读文件

        /// <summary>
        /// 同步方式从文件名load
        /// </summary>
        /// <param name="fileName">全路径名</param>
        public static LuaReader ReadFromFile(string fileName)
        {
            // Returns null when ReadBinFromFile gives no data, so callers must check before
            // reading.
            byte[] bytes = Plugins.Utils.FileUtils.ReadBinFromFile(fileName);
            if (bytes != null)
                return new LuaReader(bytes);
            return null;
        }

        /// <summary>
        /// 同步方式从文件名load
        /// </summary>
        /// <param name="fileName">全路径名</param>
        /// <param name="key">解密key(和写的时候的key要相同才能解出来)</param>
        /// <param name="num">解密线性变化τ值(和写的时候的num要相同才能解出来)</param>
        public static LuaReader ReadSecretFromFile(string fileName, int key, int num)
        {
            byte[] bytes = Plugins.Utils.FileUtils.ReadBinFromFile(fileName);
            if (bytes != null)
                return new LuaReader(XorCode.Decode(bytes, key, num));
            return null;
        }

        #endregion

        #region 异步读文件

        /// <summary>
        /// Represents one asynchronous file read; the constructor starts the load at once. Calling
        /// Dispose before the result arrives cancels the request and drops the callback.
        /// </summary>
        public class FileParam
        {
            private string _file;
            private LuaFileCallBack _callback;
            private int _key;
            private int _num;
            private bool _secret;

            private bool _loading;

            public FileParam(string file, int key, int num, LuaFileCallBack callback)
            {
                _file = file;
                _callback = callback;
                _secret = true;
                _key = key;
                _num = num;

                _loading = true;
                // The request starts from inside the constructor, so _OK may run before the caller
                // has even stored the returned object.
                ResManager.Instance.LoadRes(_file, _OK);
            }

            public FileParam(string file, LuaFileCallBack callback)
            {
                _file = file;
                _callback = callback;
                _secret = false;

                _loading = true;
                ResManager.Instance.LoadRes(_file, _OK);
            }

            private void _OK(LoadResult lr)
            {
                // Ignores results arriving after Dispose or a second time.
                if (!_loading)
                    return;
                _loading = false;

                LuaReader luaReader = null;
                // The callback gets a null reader when there is no item or the resource is not a
                // TextAsset; the item's reference is released once its bytes have been read.
                if (lr.item != null)
                {
                    UnityEngine.TextAsset textAsset = lr.item.res as UnityEngine.TextAsset;
                    if (textAsset != null)
                    {
                        if (_secret)
                            luaReader = new LuaReader(XorCode.Decode(textAsset.bytes, _key, _num));
                        else
                            luaReader = new LuaReader(textAsset.bytes);
                    }

                    lr.item.ReleaseRef();
                }
                // 文件读取完成进行回调通知
                if (_callback != null)
                {
                    // The callback is cleared before it is invoked, so it fires at most once, even
                    // if it calls Dispose.
                    var cb = _callback;
                    _callback = null;
                    cb(luaReader);
                }
            }

            public void Dispose()
            {
                _callback = null;
                if (_loading)
                {
                    // 加载中则强行卸载
                    _loading = false;
                    // Withdraws the pending request by file and handler, so _OK is not called for
                    // it.
                    ResManager.Instance.CancelLoadRes(_file, _OK);
                }
            }
        }

        /// <summary>
        /// 以异步方式从文件名load
        /// </summary>
        /// <param name="fileName">全路径名</param>
        /// <param name="callback">读取成功时回调</param>
        public static FileParam LoadSecretFromFile(string fileName, LuaFileCallBack callback, int key, int num)
        {
            // Same as LoadFromFile, but the bytes are decoded with key and num before the reader
            // is built.
            return new FileParam(fileName, key, num, callback);
        }

        public static FileParam LoadFromFile(string fileName, LuaFileCallBack callback)
        {
            return new FileParam(fileName, callback);
        }

        #endregion

        #region 写文件

        /// <summary>
        /// 同步方式写入到文件
        /// </summary>
        /// <param name="fileName">全路径名</param>
        public static LuaWriter WriteToFile(string fileName)
        {
            // Nothing touches the file until WriteDone is called.
            return new LuaWriter(fileName, false);
        }

        /// <summary>
        /// 同步方式写入到文件
        /// </summary>
        /// <param name="fileName">全路径名</param>
        /// <param name="key">加密key(和读的时候的key要相同才能解出来)</param>
        /// <param name="num">加密线性变化τ值(和读的时候的num要相同才能解出来)</param>
        public static LuaWriter WriteSecretToFile(string fileName, int key, int num)
        {
            return new LuaWriter(fileName, true, key, num);
        }

        #endregion


        /// <summary>
        /// 文件是否存在
        /// </summary>
        public static bool Exists(string path)
        {
            // Checks the given path directly on the file system, without going through ResManager.
            return File.Exists(path);
        }


        #region content

        /// <summary>
        /// 读
        /// </summary>
        public class LuaReader
        {
            /// <summary>
            /// Each Read method consumes bytes in the order they were written; the types must match
            /// the LuaWriter calls, or the values that come back are wrong.
            /// </summary>
            private MemoryStream _ms;
            private BinaryReader _br;

            public LuaReader(MemoryStream ms)
            {
                // A stream passed in is rewound, so reading always starts from its first byte.
                ms.Position = 0;
                _br = new BinaryReader(ms);
                _ms = ms;
            }

            public LuaReader(byte[] bytes)
            {
                _ms = new MemoryStream(bytes);
                _br = new BinaryReader(_ms);
            }

            public bool fileOver
            {
                // True once every byte has been consumed, for example after reading both ints of
                // an 8-byte buffer.
                get { return _br.BaseStream.Position == _br.BaseStream.Length; }
            }

            public byte ReadByte()
            {
                return _br.ReadByte();
            }

            public byte[] ReadBytes(int count)
            {
                // Reads exactly count raw bytes, with no length prefix, matching WriteBytes, which
                // stores no length.
                return _br.ReadBytes(count);
            }

            public short ReadShort()
            {
                return _br.ReadInt16();
            }

            public ushort ReadUShort()
            {
                return _br.ReadUInt16();
            }

            public int ReadInt()
            {
                return _br.ReadInt32();
            }

            public uint ReadUInt()
            {
                return _br.ReadUInt32();
            }

            public float ReadFloat()
            {
                return _br.ReadSingle();
            }

            public double ReadDouble()
            {
                return _br.ReadDouble();
            }

            public bool ReadBool()
            {
                return _br.ReadBoolean();
            }

            public char ReadChar()
            {
                return _br.ReadChar();
            }

            public char[] ReadChars(int count)
            {
                return _br.ReadChars(count);
            }

            public string ReadString()
            {
                // Reads BinaryWriter's length-prefixed string format, as written by WriteString.
                return _br.ReadString();
            }

            public void ReadDone()
            {
                // Closes both readers; any later Read call fails.
                _ms.Close();
                _br.Close();
            }
        }

        /// <summary>
        /// 写
        /// </summary>
        public class LuaWriter
        {
            private string _fileName;
            /// <summary>
            /// All writes go to this memory buffer; WriteDone converts it to bytes and closes it.
            /// </summary>
            private MemoryStream _ms;
            private BinaryWriter _bw;

            private bool _secret = false;
            private int _key = 0;
            private int _num = 0;

            public LuaWriter(string fileName = null, bool secret = false, int key = 0, int num = 0)
            {
                _ms = new MemoryStream();
                _bw = new BinaryWriter(_ms);

                _fileName = fileName;
                _secret = secret;
                _key = key;
                _num = num;
            }

            public void WriteByte(byte value)
            {
                _bw.Write(value);
            }

            public void WriteBytes(byte[] value)
            {
                // Writes raw bytes with no length, so the reader has to know the count for
                // ReadBytes.
                _bw.Write(value);
            }

            public void WriteShort(short value)
            {
                _bw.Write(value);
            }

            public void WriteUShort(ushort value)
            {
                _bw.Write(value);
            }

            public void WriteInt(int value)
            {
                _bw.Write(value);
            }

            public void WriteUInt(uint value)
            {
                _bw.Write(value);
            }

            public void WriteFloat(float value)
            {
                _bw.Write(value);
            }

            public void WriteDouble(double value)
            {
                _bw.Write(value);
            }

            public void WriteBool(bool value)
            {
                _bw.Write(value);
            }

            public void WriteChar(char value)
            {
                _bw.Write(value);
            }

            public void WriteChars(char[] value)
            {
                // Like WriteBytes, this stores no length, so ReadChars needs the count.
                _bw.Write(value);
            }

            public void WriteString(string value)
            {
                _bw.Write(value);
            }

            public bool WriteDone(out byte[] bytes)
            {
                // The bytes are copied out before the streams close; with a secret writer they are
                // encoded with _key and _num. The writer cannot be used after this call.
                bytes = _ms.ToArray();
                if (_secret)
                    bytes = XorCode.Encode(bytes, _key, _num);
                _ms.Close();
                _bw.Close();
                // Returns CreateBinFile's result when there is a file name; without one the
                // encoded bytes are only handed back through bytes, and the result is true.
                if (_fileName != null)
                    return Plugins.Utils.FileUtils.CreateBinFile(_fileName, bytes);
                // 否则不写入文件
                return true;
            }
        }
        #endregion
    }
}
