/*
 * Records the fight index the client reports as the current fight, taken as is with no range
 * check. It raises MaxFight when the new index is higher, then sends back the progress.
 */
using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class FightStartedRequestHandler : ServerRequestHandler
    {
        public FightStartedRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            var req = (FightStartedRequest)request;
            Player.Progress.Fight = req.Fight;
            Player.Progress.MaxFight = System.Math.Max(Player.Progress.MaxFight, Player.Progress.Fight);
            return Respond(request, new Dictionary<string, object> { { "Progress", Player.Progress } });
        }
    }
}
