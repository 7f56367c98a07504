namespace Idle.Server
{
    public class SetCustomDataRequest : ActionRequest
    {
        public readonly string Key;
        public readonly string Value;


        public SetCustomDataRequest(string key, string value)
        {
            Key = key;
            Value = value;
            SaveDb = true;
        }
    }
}
