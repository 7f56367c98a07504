// Stand-in for the game's remote API server: a profile kept in memory.
using System.Text.Json.Nodes;

namespace ApiServer
{
    public class Profile
    {
        public string Key;
        public string SessionKey;
        public string Name;
        public JsonObject ProfileData;
    }
}
