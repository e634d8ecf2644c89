// Stands in for the Pathfinding package's copy of DotNetZip: Pathfinding.Ionic.Zip.ZipEntry handing on to Ionic.Zip.ZipEntry.
using System.IO;

namespace Pathfinding.Ionic.Zip
{
    public class ZipEntry
    {
        private readonly global::Ionic.Zip.ZipEntry _entry;

        internal ZipEntry(global::Ionic.Zip.ZipEntry entry)
        {
            _entry = entry;
        }

        public bool IsDirectory
        {
            get { return _entry.IsDirectory; }
        }

        public string FileName
        {
            get { return _entry.FileName; }
        }

        public long CompressedSize
        {
            get { return _entry.CompressedSize; }
        }

        public void Extract(Stream stream)
        {
            _entry.Extract(stream);
        }
    }
}
