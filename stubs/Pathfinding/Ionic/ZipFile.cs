// Stands in for the Pathfinding package's copy of DotNetZip: Pathfinding.Ionic.Zip.ZipFile handing on to Ionic.Zip.ZipFile.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Pathfinding.Ionic.Zip
{
    public class ZipFile : IDisposable, IEnumerable<ZipEntry>
    {
        private readonly global::Ionic.Zip.ZipFile _zip;

        public ZipFile()
            : this(new global::Ionic.Zip.ZipFile())
        {
        }

        private ZipFile(global::Ionic.Zip.ZipFile zip)
        {
            _zip = zip;
        }

        public static ZipFile Read(Stream stream)
        {
            return new ZipFile(global::Ionic.Zip.ZipFile.Read(stream));
        }

        public string Password
        {
            set { _zip.Password = value; }
        }

        public Zlib.CompressionLevel CompressionLevel
        {
            set { _zip.CompressionLevel = (global::Ionic.Zlib.CompressionLevel)value; }
        }

        public CompressionMethod CompressionMethod
        {
            set { _zip.CompressionMethod = (global::Ionic.Zip.CompressionMethod)value; }
        }

        public int Count
        {
            get { return _zip.Count; }
        }

        /// <summary>
        /// Each lookup wraps the entry in a new ZipEntry, so two reads of one name give distinct
        /// objects, unlike DotNetZip, which returns the same one; enumeration does likewise.
        /// </summary>
        public ZipEntry this[string fileName]
        {
            get
            {
                var e = _zip[fileName];
                return e == null ? null : new ZipEntry(e);
            }
        }

        public void AddDirectory(string directoryName)
        {
            _zip.AddDirectory(directoryName);
        }

        public void Save(string fileName)
        {
            _zip.Save(fileName);
        }

        public IEnumerator<ZipEntry> GetEnumerator()
        {
            foreach (var e in _zip)
                yield return new ZipEntry(e);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            _zip.Dispose();
        }
    }
}
