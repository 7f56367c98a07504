/*
 * Action request with no fields; its type alone names the action.
 */
namespace Idle.Server
{
    public class CancelGrindingFightRequest : ActionRequest
    {
        public CancelGrindingFightRequest()
        {
        }
    }
}
