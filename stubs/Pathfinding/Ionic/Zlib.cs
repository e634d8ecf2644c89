// Stands in for the Pathfinding package's copy of DotNetZip: Pathfinding.Ionic.Zlib handing on to Ionic.Zlib.
namespace Pathfinding.Ionic.Zlib
{
    public enum CompressionLevel
    {
        Default = 6,
    }

    public static class ZlibStream
    {
        public static byte[] UncompressBuffer(byte[] compressed)
        {
            return global::Ionic.Zlib.ZlibStream.UncompressBuffer(compressed);
        }
    }
}
