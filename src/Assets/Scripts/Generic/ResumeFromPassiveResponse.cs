/*
 * Wraps a Reward passed to the constructor, which is the only place it gets set.
 */
using Idle.Data;

namespace Idle
{
    public class ResumeFromPassiveResponse : ActionResponse
    {
        public ResumeFromPassiveResponse(Reward reward)
        {
            this.Reward = reward;
        }

        public Reward Reward
        {
            get;
            private set;
        }
    }
}
