/*
 * Converts objects to and from bytes or files with BinaryFormatter. When a step fails it logs the
 * error and returns null instead of throwing. Byte-array deserialization resolves types through
 * UBinder, while LoadFile uses the formatter's default type lookup. Serialized types need the
 * Serializable attribute, and SaveFile writes files that LoadFile can read back.
 */
using Zero.Plugins.Utils;
using Zero.TelnoLio.Base;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace Zero.TelnoLio.Game
{
    public class SerializerUtils
    {
        /// <summary>
        /// 反序列化
        /// </summary>
        public static object BinaryDerialize(byte[] bytes)
        {
            try
            {
                MemoryStream fileStream = new MemoryStream(bytes);
                BinaryFormatter bf = new BinaryFormatter();
                // UBinder looks types up by name in the executing assembly, ignoring the assembly
                // name stored in the data.
                bf.Binder = new UBinder();
                // Returns the root of the stored object graph as object; callers cast it to the
                // expected type.
                object personinfo = bf.Deserialize(fileStream);
                fileStream.Close();
                fileStream.Dispose();
                return personinfo;
            }
            catch (Exception ex)
            {
                ZLogger.Error("-binaryDeserialize() 基于二进制反序列化失败:{0}", ex.Message);
            }
            // Reached only after a logged failure, so null means the bytes could not be read.
            return null;
        }

        /// <summary>
        /// 序列化(BinaryFormatter 需要目标类型之前标记过;]Serializable[属性)
        /// </summary>
        public static byte[] BinarySerialize(object obj)
        {
            // A null object gives null bytes without touching the formatter.
            if (null == obj)
            {
                ZLogger.Error("空对象不可进行序列化");
                return null;
            }

            byte[] fileBytes;
            try
            {
                MemoryStream memStream = new MemoryStream();
                BinaryFormatter binFormatter = new BinaryFormatter();
                binFormatter.Serialize(memStream, obj);
                // ToArray copies just the bytes written, not the stream's spare buffer capacity.
                fileBytes = memStream.ToArray();
                memStream.Close();
                memStream.Dispose();
                ZLogger.Info("序列化对象成功");
            }
            catch (Exception ex)
            {
                ZLogger.Error("序列化对象失败；错误信息：{1}", ex.Message);
                return null;
            }
            return fileBytes;
        }

        /// <summary>
        /// 序列化对象，保存至指定路径中
        /// </summary>
        public static void SaveFile(object obj, string savePath)
        {
            // Delegates directly; neither path takes a lock.
            SaveFileWithoutLock(obj, savePath);
        }


        /// <summary>
        /// 序列化对象，保存至指定路径中，无线程锁
        /// </summary>
        private static void SaveFileWithoutLock(object obj, string savePath)
        {
            if (null == obj)
            {
                ZLogger.Error("空对象不可进行序列化，指定的保存路径为：{0}", savePath);
                return;
            }

            // Missing parent folders are created first so that opening the FileStream does not
            // fail on them.
            string directoryPath = Path.GetDirectoryName(savePath);
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            try
            {
                // FileMode.Create truncates an existing file, so a failed write can leave it empty
                // or partial.
                FileStream memStream = new FileStream(savePath, FileMode.Create);
                BinaryFormatter binFormatter = new BinaryFormatter();
                binFormatter.Serialize(memStream, obj);
                memStream.Close();
                ZLogger.Info("保存对象成功，保存路径：{0}", savePath);
            }
            catch (Exception ex)
            {
                ZLogger.Error("序列化对象失败，指定的保存路径为：{0}；错误信息：{1}", savePath, ex.Message);
            }
        }

        /// <summary>
        /// 从指定路径下加载序列化好的文件数据
        /// </summary>
        public static object LoadFile(string path)
        {
            object result = null;
            // A missing file returns null without logging.
            if (FileUtils.IsFileExists(path))
            {
                FileStream fileStream;
                BinaryFormatter binFormatter;
                try
                {
                    // FileShare.Read lets other readers open the file while it is being read, but
                    // not writers.
                    fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                    binFormatter = new BinaryFormatter();
                    // The inner catch handles bad data so the stream is still closed afterwards;
                    // the outer catch covers failures to open the file.
                    try
                    {
                        result = binFormatter.Deserialize(fileStream);
                    }
                    catch (Exception e)
                    {
                        ZLogger.Error("反序列化失败，指定的路径为：{0}；错误信息：{1}", path, e.Message);
                    }

                    fileStream.Close();
                }
                catch (Exception e)
                {
                    ZLogger.Error("读取失败，指定的路径为：{0}；错误信息：{1}", path, e.Message);
                }
            }

            return result;
        }
    }
}
