/*
 * Revives one team unit at once, whatever its stored revive time says. HP is set to its computed
 * total, ReviveTime is cleared to 0, and the team is returned.
 */
using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class ReviveUnitRequestHandler : ServerRequestHandler
    {
        public ReviveUnitRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            var req = (ReviveUnitRequest)request;
            var helper = Context.Tools.Helper;
            var unit = helper.GetRequiredPlayerUnit(req.UnitId);
            unit.HP = helper.ComputeUnitTotalHp(unit);
            unit.ReviveTime = 0;
            return Respond(request, new Dictionary<string, object> { { "Team", Player.Team.Units } });
        }
    }
}
