/*
 * Changes no state; it casts the server block to Resources and passes it to the boss fight reward
 * added event.
 */
using Idle.Data;
using System;

namespace Idle.Server
{
    public class FinishBossFightNotifier : BlockUpdater
    {
        public FinishBossFightNotifier(BlockContext context) : base(context)
        {
        }

        protected override Type GetDataType()
        {
            return typeof(Resources);
        }

        protected override void CustomUpdate(System.Object data)
        {
            var rewards = (Resources) data;
            Context.Events.FireBossFightRewardAdded(rewards);
        }
    }
}
