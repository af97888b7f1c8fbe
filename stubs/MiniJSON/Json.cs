// Stand-in for the MiniJSON library: Json.Serialize / Json.Deserialize<T> handed on to System.Text.Json,
// with enums written and read by name.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MiniJSON
{
    public static class Json
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };

        public static string Serialize(object obj) => JsonSerializer.Serialize(obj, Options);

        public static T Deserialize<T>(string json) => JsonSerializer.Deserialize<T>(json, Options);
    }
}
