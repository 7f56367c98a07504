/*
 * Deep-copies an object through a JSON round trip into its runtime type. A null argument throws at
 * GetType.
 */
namespace Idle
{
    using Newtonsoft.Json;

    public static class CSharpExtensions
    {
        public static object DeepClone(object obj)
        {
            return JsonConvert.DeserializeObject(JsonConvert.SerializeObject(obj), obj.GetType());
        }
    }
}
