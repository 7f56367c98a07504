/*
 * Carries an idle reward and an away time, both fixed at construction; the constructor's awayTime
 * argument is stored as IdleTime and is read-only afterwards.
 */
using Idle.Data;
using Idle.User;

namespace Idle
{
    public class ReturnFromIdleResponse : ActionResponse
    {
        public ReturnFromIdleResponse(IdleReward reward, long awayTime)
        {
            this.Reward = reward;
            this.IdleTime = awayTime;
        }

        public IdleReward Reward
        {
            get;
            private set;
        }

        public long IdleTime
        {
            get;
            private set;
        }
    }
}
