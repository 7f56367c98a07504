/*
 * Action request carrying passive time and building its own typed response.
 */
namespace Idle.Server
{
    public class ReturnFromIdleRequest : ActionRequest
    {
        public long TimeInPassive { get; private set; }


        public ReturnFromIdleRequest(long timeInPassive)
        {
            this.TimeInPassive = timeInPassive;
        }


        protected override ActionResponse CustomCreateResponse(System.Object data)
        {
            // The as cast yields null when data is not an IdleReward.
            return new ReturnFromIdleResponse(data as Idle.Data.IdleReward, TimeInPassive);
        }
    }
}
