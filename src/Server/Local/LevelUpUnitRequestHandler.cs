/*
 * Levels up a team unit for gold once CanLevelUpUnit agrees. The cost is taken and SubLevel steps
 * up. When SubLevel reaches the number of percentage entries for the current Level, it rolls over
 * to the next Level at SubLevel 0.
 */
using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class LevelUpUnitRequestHandler : ServerRequestHandler
    {
        public LevelUpUnitRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            var req = (LevelUpUnitRequest)request;
            var helper = Context.Tools.Helper;

            if (!helper.CanLevelUpUnit(req.UnitId))
            {
                return Respond(request, new Dictionary<string, object>());
            }

            var unit = helper.GetRequiredPlayerUnit(req.UnitId);
            // Total HP and the cost are both read before any level change, so the price is for the
            // current step and a living unit gains the HP difference below.
            var totalHp = helper.ComputeUnitTotalHp(unit);
            Player.Account.Resources.Gold -= helper.GetLevelUpCost(unit);
            unit.SubLevel++;

            // Example: with 4 entries at this level, SubLevel 3 becomes 4, so Level rises by one
            // and SubLevel resets to 0.
            if (unit.SubLevel >= unit.Definition.Progression[unit.Level].PercentagesList.Count)
            {
                unit.Level++;
                unit.SubLevel = 0;
            }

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
