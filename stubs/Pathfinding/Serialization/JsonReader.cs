// Stands in for the Pathfinding package's copy of JsonFx: Pathfinding.Serialization.JsonFx.JsonReader handing on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace Pathfinding.Serialization.JsonFx
{
    public static class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value);
        }
    }
}
