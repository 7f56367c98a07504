/*
 * Contract for objects that serialize themselves to a Json.NET JObject.
 */
using Newtonsoft.Json.Linq;

namespace Idle.Library.Serialization
{
    public interface ISerializable
    {
        JObject Serialize();
    }
}
