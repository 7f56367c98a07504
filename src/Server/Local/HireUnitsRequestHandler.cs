/*
 * Hires more troops for a team unit. If resources cover the hire cost, the cost is removed by
 * adding its negation and Army grows by the requested count.
 */
using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class HireUnitsRequestHandler : ServerRequestHandler
    {
        public HireUnitsRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            var req = (HireUnitsRequest)request;
            var helper = Context.Tools.Helper;
            var unit = helper.GetRequiredPlayerUnit(req.UnitId);
            var cost = helper.GetUnitHireCost(req.UnitId);

            if (!Player.Account.Resources.CanSpend(cost))
            {
                return Respond(request, new Dictionary<string, object>());
            }

            // Total HP is measured before Army changes so that a living unit gains exactly the
            // added capacity. For example, if the total rises from 100 to 150, HP goes from 40 to
            // 90.
            var totalHp = helper.ComputeUnitTotalHp(unit);
            Player.Account.Resources.Add(cost.Multiply(-1));
            unit.Army += req.Count;

            // A unit at HP 0 is left at 0 and does not gain HP from the hire.
            if (unit.HP > 0)
            {
                unit.HP += helper.ComputeUnitTotalHp(unit) - totalHp;
            }

            return Respond(request, new Dictionary<string, object>
            {
                { "Team", Player.Team.Units },
                { "Account", Player.Account }
            });
        }
    }
}
