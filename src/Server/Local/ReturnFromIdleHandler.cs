/*
 * Settles time spent idle. The helper computes a reward for the passive time, its resources are
 * added, and the player moves FightsJumped fights, clamped between 0 and the last index. For
 * example, Fight 5 with -8 jumped gives 0. The reward itself is returned beside the account and
 * the progress.
 */
using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class ReturnFromIdleHandler : ServerRequestHandler
    {
        public ReturnFromIdleHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            var req = (ReturnFromIdleRequest)request;
            var progress = Player.Progress;
            var reward = Context.Tools.Helper.ComputeRewardForIdle(req.TimeInPassive);
            Player.Account.Resources.Add(reward.Resources);
            progress.Fight = System.Math.Min(System.Math.Max(0, progress.Fight + reward.FightsJumped), World.Fights.Count - 1);
            progress.MaxFight = System.Math.Max(progress.MaxFight, progress.Fight);
            return Respond(request, new Dictionary<string, object>
            {
                { "Account", Player.Account },
                { "Progress", progress }
            }, reward);
        }
    }
}
