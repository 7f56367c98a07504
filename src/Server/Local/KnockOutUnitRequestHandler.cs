/*
 * Knocks out a team unit: HP is set to 0 and ReviveTime to now plus ReviveDelay times 1000. For
 * example, a delay of 30 gives now + 30000. The team is returned.
 */
using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class KnockOutUnitRequestHandler : ServerRequestHandler
    {
        public KnockOutUnitRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            var req = (KnockedOutUnitRequest)request;
            var unit = Context.Tools.Helper.GetRequiredPlayerUnit(req.UnitId);
            unit.HP = 0;
            unit.ReviveTime = Context.Tools.CurrentTime() + (long)(World.Settings.ReviveDelay * 1000);
            return Respond(request, new Dictionary<string, object> { { "Team", Player.Team.Units } });
        }
    }
}
