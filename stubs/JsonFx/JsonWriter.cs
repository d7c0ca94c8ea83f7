// Stand-in for JsonFx as bundled with the A* Pathfinding Project (Pathfinding.Serialization.JsonFx.JsonWriter): objects to JSON.
using System.Text.Json;

namespace Pathfinding.Serialization.JsonFx
{
    public class JsonWriter
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>Writes public fields and properties, lists, dictionaries, numbers and strings as JSON.</summary>
        public static string Serialize(object value)
        {
            return JsonSerializer.Serialize(value, value == null ? typeof(object) : value.GetType(), options);
        }
    }
}
