/*
 * Action of type "get_profile" that adds no fields of its own.
 */
namespace Net.Actions
{
    public class GetProfileNetAction : ActionRequest
    {
        public GetProfileNetAction() : base("get_profile") { }
    }
}
