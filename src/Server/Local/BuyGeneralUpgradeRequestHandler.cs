/*
 * Buys a general upgrade for gold. The requested id must be among the upgrades the helper offers
 * next and must pass CanBuyGeneralUpgrade. Its coin cost then comes off gold, its id is recorded,
 * and the upgrade list and account are sent back.
 */
using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class BuyGeneralUpgradeRequestHandler : ServerRequestHandler
    {
        public BuyGeneralUpgradeRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            var req = (BuyGeneralUpgradeRequest)request;
            var helper = Context.Tools.Helper;
            var upgrade = helper.GetNextGeneralUpgrades().Find(x => x.Id == req.GeneralUpgradeId);

            if (upgrade == null || !helper.CanBuyGeneralUpgrade(upgrade))
            {
                return Respond(request, new Dictionary<string, object>());
            }

            // Gold is reduced with no further check here, so CanBuyGeneralUpgrade above is this
            // method's only guard on the amount.
            Player.Account.Resources.Gold -= upgrade.Coins;
            Player.GeneralUpgrades.Add(upgrade.Id);
            return Respond(request, new Dictionary<string, object>
            {
                { "GeneralUpgrades", Player.GeneralUpgrades },
                { "Account", Player.Account }
            });
        }
    }
}
