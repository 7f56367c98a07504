/*
 * Changes no state; it casts the server block to IdleReward and fires the idle reward added event
 * with it.
 */
using Idle.Data;
using System;

namespace Idle.Server
{
    public class IdleRewardBlockNotifier : BlockUpdater
    {
        public IdleRewardBlockNotifier(BlockContext context) : base(context)
        {
        }
        protected override Type GetDataType()
        {
            return typeof(IdleReward);
        }

        protected override void CustomUpdate(System.Object data)
        {
            Context.Events.FireIdleRewardAdded((IdleReward) data);
        }
    }
}
