/*
 * Action request carrying a resource type name and a double amount of that resource to add.
 */
namespace Idle.Server
{
    public class AddResourcesRequest : ActionRequest
    {
        public readonly string Type;
        public readonly double Count;


        public AddResourcesRequest(string type, double count)
        {
            Type = type;
            this.Count = count;
        }
    }
}
