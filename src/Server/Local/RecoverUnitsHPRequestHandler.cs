/*
 * Fully heals each listed team unit to its computed total HP, clears its revive timer and returns
 * the team. A repeated id is just healed again with the same result, and an empty list changes
 * nothing.
 */
using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class RecoverUnitsHPRequestHandler : ServerRequestHandler
    {
        public RecoverUnitsHPRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            var req = (RecoverUnitsHPRequest)request;
            var helper = Context.Tools.Helper;

            foreach (var unitId in req.UnitIds)
            {
                var unit = helper.GetRequiredPlayerUnit(unitId);
                unit.HP = helper.ComputeUnitTotalHp(unit);
                unit.ReviveTime = 0;
            }

            return Respond(request, new Dictionary<string, object> { { "Team", Player.Team.Units } });
        }
    }
}
