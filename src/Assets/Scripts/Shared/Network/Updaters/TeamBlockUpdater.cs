/*
 * Applies a team list received from the server to the local player by comparing it, unit by unit
 * and matched by Id, with the current team. It notes level gains, newly bought upgrades and HP
 * shifts of known units and marks unknown ones as new. It then replaces the team and attaches each
 * unit's definition and upgrade chain from world data. The collected events fire last, so handlers
 * see the resolved instances.
 */
using System;
using System.Collections.Generic;
using Idle.Data;
using Idle.User;

namespace Idle.Server
{
    public class TeamBlockUpdater : BlockUpdater
    {
        private readonly List<string> leveledUpUnits;
        private readonly List<string> newUnits;
        /// <summary>
        /// Maps each unit whose HP moved to a flag that is true when it went from zero or less to
        /// above zero.
        /// </summary>
        private readonly Dictionary<UnitInstance, bool> unitsWithHpChange;
        /// <summary>
        /// Pairs of unit Id and upgrade Id for upgrades present in the new data but not the old.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> boughtUpgrades;


        public TeamBlockUpdater(BlockContext context) : base(context)
        {
            leveledUpUnits = new List<string>();
            newUnits = new List<string>();
            boughtUpgrades = new List<KeyValuePair<string, string>>();
            unitsWithHpChange = new Dictionary<UnitInstance, bool>();
        }


        protected override Type GetDataType()
        {
            return typeof(List<UnitInstance>);
        }


        protected override void CustomUpdate(System.Object data)
        {
            var updatedTeam = (List<UnitInstance>) data;

            // The collections are reused across updates, so they are emptied first to drop the
            // previous call's results.
            leveledUpUnits.Clear();
            newUnits.Clear();
            boughtUpgrades.Clear();
            unitsWithHpChange.Clear();

            for (var i = 0; i < updatedTeam.Count; i++)
            {
                var unitInstance = updatedTeam[i];
                var existingUnit = Context.Player.Team.Units.Find(x => x.Id == updatedTeam[i].Id);

                if (existingUnit != null)
                {
                    // Either number rising counts: level 3 sublevel 2 becoming level 3 sublevel 3
                    // is reported, as is level 3 becoming level 4.
                    if (existingUnit.Level < unitInstance.Level ||
                        existingUnit.SubLevel < unitInstance.SubLevel)
                    {
                        leveledUpUnits.Add(existingUnit.Id);
                    }

                    for (int j = 0; j < unitInstance.Upgrades.Count; j++)
                    {
                        if (!existingUnit.Upgrades.Contains(unitInstance.Upgrades[j]))
                        {
                            boughtUpgrades.Add(new KeyValuePair<string, string>(existingUnit.Id, unitInstance.Upgrades[j]));
                        }
                    }

                    if (unitInstance.Army != existingUnit.Army)
                    {
                        // Fired at once inside the loop with the incoming instance, before the
                        // team list is replaced.
                        Context.Events.FireUnitsHired(unitInstance);
                    }

                    // We should not check existingUnit.HP > 0
                    // because we have the ability to revive unit before passive mode passes
                    // so we dont know the actual unit's HP before passive mode

                    if (Math.Abs(unitInstance.HP - existingUnit.HP) > 1.0)
                    {
                        // Only changes over 1.0 are reported: 10 to 10.6 fires nothing, while 0 to
                        // 5 is recorded with isRevived true.
                        var isRevived = existingUnit.HP <= 0 && unitInstance.HP > 0;
                        unitsWithHpChange.Add(unitInstance, isRevived);
                    }
                }
                else
                {
                    newUnits.Add(unitInstance.Id);
                }
            }

            Context.Player.Team.Units = updatedTeam;
            Context.Player.Team.Units.ForEach(x =>
            {
                x.Definition = Context.World.Units[x.Id];
            });
            Context.Player.Team.Units.ForEach(x =>
            {
                x.UpgradesDefinitions = Context.World.UnitsUpgradesChain[x.Id];
            });

            // Units are looked up again in the new list so each event carries the replaced
            // instance with its definitions attached.
            leveledUpUnits.ForEach(x => 
                Context.Events.FireUnitLeveledUp(Context.Player.Team.Units.Find(y => y.Id == x)));

            newUnits.ForEach(x => Context.Events.FireUnitAddedToTeam(
                Context.Player.Team.Units.Find(y => y.Id == x)));

            foreach (var kv in unitsWithHpChange)
            {
                Context.Events.FireUnitHPChanged(kv.Key, kv.Value);
            }

            foreach (var pair in boughtUpgrades)
            {
                Context.Events.FireUnitUpgradeBought(
                    Context.Player.Team.Units.Find(x => x.Id == pair.Key), pair.Value);
            }
        }
    }
}
