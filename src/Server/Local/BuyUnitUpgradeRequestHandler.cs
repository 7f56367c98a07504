/*
 * Buys an upgrade for one team unit. The upgrade must be among that unit's unlocked upgrades and
 * must pass CanBuyUnitUpgrade. Its coins then come off gold, its id joins the unit's own list, and
 * the response carries the team and the account.
 */
using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class BuyUnitUpgradeRequestHandler : ServerRequestHandler
    {
        public BuyUnitUpgradeRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            var req = (BuyUnitUpgradeRequest)request;
            var helper = Context.Tools.Helper;
            var unit = helper.GetRequiredPlayerUnit(req.UnitId);
            // Matches on the Upgrade field, which is the same value stored into the unit's list
            // below.
            var upgrade = helper.GetUnlockedUnitUpgrades(req.UnitId).Find(x => x.Upgrade == req.UnitUpgradeId);

            if (upgrade == null || !helper.CanBuyUnitUpgrade(unit, upgrade))
            {
                return Respond(request, new Dictionary<string, object>());
            }

            Player.Account.Resources.Gold -= upgrade.Coins;
            unit.Upgrades.Add(upgrade.Upgrade);
            return Respond(request, new Dictionary<string, object>
            {
                { "Team", Player.Team.Units },
                { "Account", Player.Account }
            });
        }
    }
}
