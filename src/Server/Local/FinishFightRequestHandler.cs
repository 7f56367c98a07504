/*
 * Settles a won fight. Outside grinding, the player advances past the finished fight, clamped to
 * the last index. For any fight type other than Normal, the fight's reward with gold set to 0 is
 * added to resources and returned both in the account and as its own entry.
 */
using System.Collections.Generic;
using Brivabex;
using Idle.Data;

namespace Idle.Server.Local
{
    public class FinishFightRequestHandler : ServerRequestHandler
    {
        public FinishFightRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            var req = (FinishFightRequest)request;
            var progress = Player.Progress;
            var fight = World.Fights[req.Fight];
            var data = new Dictionary<string, object> { { "Progress", progress } };

            if (!progress.Grinding)
            {
                // The step is based on req.Fight, not on the stored Fight, so the client's index
                // decides where the player lands.
                progress.Fight = System.Math.Min(req.Fight + 1, World.Fights.Count - 1);
                progress.MaxFight = System.Math.Max(progress.MaxFight, progress.Fight);
            }

            if (fight.FightType != FightType.Normal)
            {
                var reward = fight.Reward.Multiply(1);
                reward.Gold = 0;
                Player.Account.Resources.Add(reward);
                data.Add("Account", Player.Account);
                data.Add("FinishBossFightReward", reward);
            }

            return Respond(request, data);
        }
    }
}
