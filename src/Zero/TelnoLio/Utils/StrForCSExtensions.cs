// StrForCS's table read as an extension of the id: id.GetStr().
namespace Zero.TelnoLio.Utils
{
    public static class StrForCSExtensions
    {
        public static string GetStr(this int index)
        {
            return StrForCS.GetStr(index);
        }
    }
}
