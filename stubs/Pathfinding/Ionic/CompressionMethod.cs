// Stands in for the Pathfinding package's copy of DotNetZip: Pathfinding.Ionic.Zip.CompressionMethod, values as Ionic.Zip's.
namespace Pathfinding.Ionic.Zip
{
    public enum CompressionMethod
    {
        Deflate = 8,
    }
}
