/*
 * Adapts Newtonsoft Json.NET to the Brivabex.IJsonSerializer interface.
 */
namespace Idle
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    public class JsonDotNetSerializer : Brivabex.IJsonSerializer
    {
        public JsonDotNetSerializer()
        {
        }

        public T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Utils.DefaultJsonSerializerSettings);
        }

        /// <summary>
        /// Unlike the generic overload, this one and ToJson use Json.NET defaults rather than
        /// Utils.DefaultJsonSerializerSettings, so results can differ between the paths.
        /// </summary>
        public object FromJson(string json, System.Type type)
        {
            return JsonConvert.DeserializeObject(json, type);
        }

        public string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
