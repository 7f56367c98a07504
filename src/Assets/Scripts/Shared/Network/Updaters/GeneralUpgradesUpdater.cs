/*
 * Merges server general upgrade ids into the player's list and fires an added event for each id
 * that was new.
 */
using System;
using System.Collections.Generic;
using Idle.Data;

namespace Idle.Server
{
    public class GeneralUpgradesUpdater : BlockUpdater
    {
        public GeneralUpgradesUpdater(BlockContext context) : base(context)
        {
        }


        protected override Type GetDataType()
        {
            return typeof(List<string>);
        }


        protected override void CustomUpdate(System.Object data)
        {
            var upgrades = (List<string>) data;
            var newUpgrades = new List<string>();

            for (var i = 0; i < upgrades.Count; i++)
            {
                // Each new id joins the player's list before the next check, so incoming [a, a]
                // adds and fires a only once.
                var upgradeExists = Context.Player.GeneralUpgrades.Exists(x => x == upgrades[i]);

                if (!upgradeExists)
                {
                    newUpgrades.Add(upgrades[i]);

                    Context.Player.GeneralUpgrades.Add(upgrades[i]);
                }
            }

            // Events fire only after the whole merge.
            newUpgrades.ForEach(x => Context.Events.FireGeneralUpgradeAdded(x));
        }
    }
}
