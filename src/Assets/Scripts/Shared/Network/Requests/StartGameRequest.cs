/*
 * Action request with no fields; its type alone names the action.
 */
namespace Idle.Server
{
    public class StartGameRequest : ActionRequest
    {
        public StartGameRequest()
        {
        }
    }
}
