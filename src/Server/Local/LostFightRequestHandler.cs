/*
 * After a lost fight, steps the player back to the fight before it, never below 0, and turns
 * grinding on. For example, losing fight 0 keeps Fight at 0. MaxFight is left alone.
 */
using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class LostFightRequestHandler : ServerRequestHandler
    {
        public LostFightRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            var req = (LostFightRequest)request;
            Player.Progress.Fight = System.Math.Max(0, req.Fight - 1);
            Player.Progress.Grinding = true;
            return Respond(request, new Dictionary<string, object> { { "Progress", Player.Progress } });
        }
    }
}
