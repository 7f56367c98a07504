/*
 * Overwrites one team unit's HP with the requested value as given, without clamping it to the
 * unit's total HP or touching ReviveTime, and returns the team.
 */
using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class SetUnitHPRequestHandler : ServerRequestHandler
    {
        public SetUnitHPRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            var req = (SetUnitHPRequest)request;
            var helper = Context.Tools.Helper;
            var unit = helper.GetRequiredPlayerUnit(req.UnitId);
            unit.HP = req.HP;
            return Respond(request, new Dictionary<string, object> { { "Team", Player.Team.Units } });
        }
    }
}
