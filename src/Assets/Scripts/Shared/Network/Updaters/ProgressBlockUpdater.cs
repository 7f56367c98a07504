/*
 * Copies the fight, grinding and max fight values from a server progress block into the player's
 * existing progress object, then fires progress changed with it.
 */
using System;
using Idle.User;

namespace Idle.Server
{
    public class ProgressBlockUpdater : BlockUpdater
    {
        public ProgressBlockUpdater(BlockContext context) : base(context)
        {
        }


        protected override Type GetDataType()
        {
            return typeof(Idle.User.Progress);
        }


        protected override void CustomUpdate(System.Object data)
        {
            var progress = (Progress) data;

            // Only these three fields are copied; the Progress instance itself is kept.
            Context.Player.Progress.Fight = progress.Fight;
            Context.Player.Progress.Grinding = progress.Grinding;
            Context.Player.Progress.MaxFight = progress.MaxFight;

            Context.Events.FireProgressChanged(Context.Player.Progress);
        }
    }
}
