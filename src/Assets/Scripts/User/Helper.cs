/*
 * Answers game-rule queries for the current player against the world data: what units, level-ups
 * and upgrades cost, whether they can be bought, how fights group into stages, and how strong the
 * team is. Player and world are fetched through the resolver delegates each time they are used,
 * and Multiplicators is built from the same delegates. Most unit queries go through
 * GetRequiredPlayerUnit, which throws if the unit is not in the team. Attack and HP interpolate
 * between two progression levels by a sub-level percentage, then scale by army size and
 * multipliers. ComputeRewardForIdle passes this helper to IdleProcessor, which reads these stats.
 */
using Idle.Battle;
using System;
using System.Collections.Generic;
using System.Linq;
using Idle.Data;

namespace Idle.User
{
    public class Helper
    {
        /// <summary>
        /// Kept as delegates and invoked on each access through the player and world properties
        /// below.
        /// </summary>
        readonly Func<Player> ResolvePlayer;
        readonly Func<World> ResolveWorld;
        public Multiplicators Multiplicators { get; private set; }

        public Helper(Func<Player> playerResolver, Func<World> worldResolver)
        {
            this.ResolvePlayer = playerResolver;
            this.ResolveWorld = worldResolver;

            // Multiplicators gets the same resolvers, so it reads the same player and world as
            // this helper.
            Multiplicators = new Multiplicators(playerResolver, worldResolver);
        }

        //for easier usage - ASSUMES player and world are not null
        //it crashes if that happens - keep in mind!
        Player player
        {
            get
            {
                // Nothing is cached, so each use of this property, including inside lambdas, calls
                // the resolver again.
                return this.ResolvePlayer();
            }
        }
        //for easier usage - ASSUMES player and world are not null
        //it crashes if that happens - keep in mind!
        World world
        {
            get
            {
                return this.ResolveWorld();
            }
        }

        /// <summary>
        /// Searches the team by Id and throws UnitNotFoundException instead of returning null, so
        /// callers can use the result without a null check.
        /// </summary>
        public UnitInstance GetRequiredPlayerUnit(string id)
        {
            var result = player.Team.Units.Find(x => x.Id == id);

            if (result == null)
            {
                throw new UnitNotFoundException("Unit " + id + "not found in player team, but required");
            }

            return result;
        }

        /// <summary>
        /// Cost is the progression entry's base Cost scaled by the sub-level percentage; e.g. Cost
        /// 200 with PercentagesList[subLevel] = 25 gives 200 * 25 / 100 = 50.
        /// </summary>
        public double GetLevelUpCost(UnitInstance unit, int level, int subLevel)
        {
            var unitLevel = unit.Definition.Progression[level];

            var baseCost = unitLevel.Cost;

            return baseCost * unitLevel.PercentagesList[subLevel] / 100f;
        }

        /// <summary>
        /// Same formula, using the unit's own Level and SubLevel as the indexes.
        /// </summary>
        public double GetLevelUpCost(UnitInstance unit)
        {
            var unitLevel = unit.Definition.Progression[unit.Level];

            var baseCost = unitLevel.Cost;

            return baseCost * unitLevel.PercentagesList[unit.SubLevel] / 100f;
        }

        public bool CanLevelUpUnit(string id)
        {
            UnitInstance unit = GetRequiredPlayerUnit(id);

            // Level indexes Progression, so the last entry has nothing after it to buy; with 5
            // entries, Level 4 returns false.
            if (unit.Level >= unit.Definition.Progression.Count - 1)
            {
                return false;
            }

            // Compares gold with the cost of the unit's current sub-level step from
            // GetLevelUpCost.
            if (player.Account.Resources.Gold < GetLevelUpCost(unit))
            {
                return false;
            }

            return true;
        }

        public bool CanHireUnit(string unitId)
        {
            // Throws through GetUnitHireCost when the unit is not in the team.
            var cost = GetUnitHireCost(unitId);
            return player.Account.Resources.CanSpend(cost);
        }

        public bool CanBuyGeneralUpgrade(GeneralUpgrade upgrade)
        {
            bool costCheck = player.Account.Resources.Gold >= upgrade.Coins;
            // The stage comes from the current fight (Progress.Fight), while
            // GetNextGeneralUpgrades filters by Progress.MaxFight, so a listed upgrade can still
            // fail here when the current fight is behind the maximum reached.
            bool stageCheck = world.Fights[player.Progress.Fight].Stage >= upgrade.Stage;

            return costCheck && stageCheck;
        }

        public Resources GetUnitHireCost(string unitId)
        {
            var def = world.Units[unitId];
            UnitInstance unit = GetRequiredPlayerUnit(unitId);

            // Army + 1 means the price is worked out for the next unit to be hired, not for the
            // ones already owned.
            var cost = def.InitialResourceCost.Multiply(def.IncrementalResourceCost.Multiply(unit.Army + 1));
            return cost;
        }

        /// <summary>
        /// Gold is read from Root.Instance.Session.Player, not from the player resolver; the
        /// population and level requirements are checked against the unit instance passed in.
        /// </summary>
        public bool CanBuyUnitUpgrade(UnitInstance unit, UnitUpgrade upgradeDef)
        {
            //costs
            bool costCheck = Root.Instance.Session.Player.Account.Resources.Gold >= upgradeDef.Coins;
            //requirements
            bool unitsRequirementCheck = unit.Army >= upgradeDef.Population;
            bool levelRequirementCheck = unit.Level >= upgradeDef.Level;

            return costCheck && unitsRequirementCheck && levelRequirementCheck;
        }

        public List<UnitUpgrade> GetUnitUpgradesWhichCanBuy(string unitId)
        {
            UnitInstance unitInstance = GetRequiredPlayerUnit(unitId);
            // Only upgrades that are not owned and whose prerequisites are met are checked,
            // already sorted by coins.
            var unitUpgradesUnlocked = GetUnlockedUnitUpgrades(unitId);

            List<UnitUpgrade> upgradesWhichCanBuy = new List<UnitUpgrade>();
            for (int i = 0; i < unitUpgradesUnlocked.Count; ++i)
            {
                if (CanBuyUnitUpgrade(unitInstance, unitUpgradesUnlocked[i]))
                {
                    upgradesWhichCanBuy.Add(unitUpgradesUnlocked[i]);
                }
            }

            return upgradesWhichCanBuy;
        }

        /// <summary>
        /// Each unit is added once, as soon as one of its unlocked upgrades is affordable.
        /// </summary>
        public List<UnitInstance> GetUnitsWhichCanBuyUpgrades()
        {
            var unitsWhichCanBuyUpgrades = new List<UnitInstance>();
            for (int i = 0; i < player.Team.Units.Count; ++i)
            {
                UnitInstance unitInstance = player.Team.Units[i];
                var unitUpgradesUnlocked = GetUnlockedUnitUpgrades(unitInstance.Id);
                for (int j = 0; j < unitUpgradesUnlocked.Count; ++j)
                {
                    if (CanBuyUnitUpgrade(unitInstance, unitUpgradesUnlocked[j]))
                    {
                        unitsWhichCanBuyUpgrades.Add(unitInstance);
                        break;
                    }
                }
            }

            return unitsWhichCanBuyUpgrades;
        }

        public List<GeneralUpgrade> GetGeneralUpgradesWhichCanBuy()
        {
            // Narrows the general upgrades that GetNextGeneralUpgrades would show to those that
            // pass the gold and stage check.
            return GetNextGeneralUpgrades().Where(CanBuyGeneralUpgrade).ToList();
        }

        public List<UnitInstance> GetUnitsWhichCanBeLeveledUp(bool anyLevelUp)
        {
            // A unit qualifies if it is not at the last progression entry, if its SubLevel is the
            // last index of the current entry's PercentagesList when anyLevelUp is false (e.g. 4
            // percentages means SubLevel 3), and if gold covers x.GetLevel().Cost, which is used
            // here instead of GetLevelUpCost.
            return player.Team.Units.Where(x =>
            {
                return x.Level < x.Definition.Progression.Count - 1
                    && (anyLevelUp || x.SubLevel == x.Definition.Progression[x.Level].PercentagesList.Count - 1)
                    && x.GetLevel().Cost <= player.Account.Resources.Gold;
            }).ToList();
        }

        public List<string> GetUnitsWhichCanBeHired()
        {
            List<string> unitsWhichCanBeHired = new List<string>();
            // Returns the ids of team units whose next hire cost the account can spend.
            for (int i = 0; i < player.Team.Units.Count; ++i)
            {
                if (CanHireUnit(player.Team.Units[i].Id))
                {
                    unitsWhichCanBeHired.Add(player.Team.Units[i].Id);
                }
            }

            return unitsWhichCanBeHired;
        }

        public bool IsTeamFullyOptimizedByArtefacts()
        {
            for (int i = 0; i < player.Team.Units.Count; ++i)
            {
                UnitInstance unitInstance = player.Team.Units[i];
                ArtifactDefinition artDef = null;
                // Units with no artifact definition in the world are skipped, so an empty team, or
                // a team whose units have no definitions, counts as fully optimized.
                world.Artifacts.TryGetValue(unitInstance.Id, out artDef);

                if (artDef == null)
                {
                    continue;
                }

                // An artifact counts as optimized only once its Level reaches the length of
                // SwipesCountList.
                if (unitInstance.Artifact == null || unitInstance.Artifact.Level < artDef.SwipesCountList.Count)
                {
                    return false;
                }
            }

            return true;
        }

        public long GetTeamOptimizedDuration()
        {
            long minDuration = long.MaxValue;
            for (int i = 0; i < player.Team.Units.Count; ++i)
            {
                UnitInstance unitInstance = player.Team.Units[i];
                ArtifactDefinition artDef = null;
                world.Artifacts.TryGetValue(unitInstance.Id, out artDef);

                if (artDef == null)
                {
                    continue;
                }

                // An unfinished or missing artifact contributes 0, which pulls the minimum to 0
                // and makes the result negative. If no unit has a definition, the minimum stays
                // long.MaxValue.
                var duration = unitInstance.Artifact == null || unitInstance.Artifact.Level < artDef.SwipesCountList.Count
                    ? 0 : unitInstance.Artifact.EndTime;

                minDuration = Math.Min(minDuration, duration);
            }

            // The result is the earliest artifact EndTime relative to the current Unix time in
            // milliseconds.
            return minDuration - TimeUtils.UnixTimeNowMilliseconds();
        }

        //returns name of fight environment e.g DesertLevel
        public string GetFightEnvironment(int fightIndex)
        {
            // Fights with an empty Environment take the nearest earlier one; e.g. if fight 5 is
            // empty and fight 3 has one set, fight 3's environment is returned.
            for (int i = fightIndex; i >= 0; --i)
            {
                string environment = world.Fights[i].Environment;
                if (!string.IsNullOrEmpty(environment))
                {
                    return environment;
                }
            }

            // This is reached only when neither this fight nor any earlier one has an environment;
            // the assert reports it and null is returned.
            Dbg.Get().Assert(false, "No environment found for fight with index " + fightIndex, false);

            return null;
        }

        public bool IsInTeam(string unitId)
        {
            return player.Team.Units.Exists(x => x.Id == unitId);
        }

        public UnitUnlock GetNextUnitToUnlock()
        {
            // Finds the team's last unit in the unlock chain, and the next chain entry is the one
            // to unlock. Last throws on an empty team. If the unit is not in the chain, FindIndex
            // gives -1 and the first chain entry is returned.
            int playerUnitLast = world.UnitUnlockChain.FindIndex(x => x.Id == player.Team.Units.Last().Id);

            if (playerUnitLast + 1 < world.UnitUnlockChain.Count)
            {
                return world.UnitUnlockChain[playerUnitLast + 1];
            }

            //user has maximum units
            return null;
        }

        public List<GeneralUpgrade> GetNextGeneralUpgrades()
        {
            // Root upgrades (no RequiredUpgrade) are shown once the stage of the furthest fight
            // reached covers them and they are not owned. The chained group below ignores stage
            // and needs only its prerequisite to be owned.
            List<GeneralUpgrade> showGeneralList = world.GeneralUpgrades
                .Where(x => x.Stage <= world.Fights[player.Progress.MaxFight].Stage
                    && string.IsNullOrEmpty(x.RequiredUpgrade) && !player.GeneralUpgrades.Contains(x.Id)).ToList();

            //all upgrades which are not acquired and whose required upgrade is acquired
            List<GeneralUpgrade> nextGeneralUpgrades = world.GeneralUpgrades.Where(x => !player.GeneralUpgrades.Contains(x.Id) 
                && !string.IsNullOrEmpty(x.RequiredUpgrade) && player.GeneralUpgrades.Contains(x.RequiredUpgrade)).ToList();

            // Root upgrades come first in the result, followed by the chained ones.
            showGeneralList.AddRange(nextGeneralUpgrades);
            return showGeneralList;
        }


        public List<UnitUpgrade> GetUnlockedUnitUpgrades(string unitId)
        {
            // A unit with no upgrade chain gets an empty list. A unit that has a chain but is not
            // in the team throws in GetRequiredPlayerUnit.
            if (world.UnitsUpgradesChain.ContainsKey(unitId))
            {
                var upgrades = world.UnitsUpgradesChain[unitId];
                UnitInstance unitInstance = GetRequiredPlayerUnit(unitId);
                // An upgrade is listed when it is not owned and every required upgrade is owned;
                // an empty requirement list counts as met.
                var showUpgradesList = upgrades.FindAll(x => !unitInstance.Upgrades.Contains(x.Upgrade) &&
                                (x.RequiredUpgradesList.Count == 0 || x.RequiredUpgradesList.TrueForAll(unitInstance.Upgrades.Contains)));

                // Sorted by ascending coin cost, so the cheapest upgrade comes first.
                showUpgradesList.Sort((x, y) => x.Coins.CompareTo(y.Coins));

                return showUpgradesList;
            }

            return new List<UnitUpgrade>();
        }

        public int GetStagesCount()
        {
            // The last fight's Stage is taken as the highest, and stages count from 0; a last
            // stage of 9 gives 10.
            return world.Fights[world.Fights.Count - 1].Stage + 1;
        }

        /// <summary>
        /// Finds the first and last fight of the stage that holds fightIndex by scanning for the
        /// neighbouring stage values. With stages [0,0,0,1,1,1,1,2] and fightIndex 5, first = 3 and
        /// last = 6, so WavesCount = 4 and WaveIndex = 2.
        /// </summary>
        public ProgressionInfo GetProgressionInfo(int fightIndex)
        {
            int currStage = world.Fights[fightIndex].Stage;
            
            int firstFightIndex = 0;
            // If no earlier fight has stage currStage - 1, the first index stays 0. In the same
            // way, the last index below defaults to the final fight.
            for (int i = fightIndex - 1; i >= 0; --i)
            {
                if (world.Fights[i].Stage == currStage - 1)
                {
                    firstFightIndex = i + 1;
                    break;
                }
            }

            int lastFightIndex = world.Fights.Count - 1;
            for (int i = fightIndex + 1; i < world.Fights.Count; ++i)
            {
                if (world.Fights[i].Stage == currStage + 1)
                {
                    lastFightIndex = i - 1;
                    break;
                }
            }

            return new ProgressionInfo()
            {
                StageIndex = currStage,
                FirstFightIndex = firstFightIndex,
                WavesCount = lastFightIndex - firstFightIndex + 1,
                WaveIndex = fightIndex - firstFightIndex,
            };
        }

        public int GetDisplayedCurrentFight(int fightIndex)
        {
            // Fight indexes count from 0, but the displayed number counts from 1.
            return fightIndex + 1;
        }

        //DPS means total attack per second - not per battle round
        //BossDamageMultiplier is not applied here, callers apply it to the result

        public float ComputeTeamDPS(FightType fightType, bool useFightType)
        {
            // Each unit's attack is divided by its own AttackInterval, and the sum is scaled by
            // the global multiplier; e.g. 50 attack every 2 s plus 10 every 1 s gives 35, and a
            // multiplier of 1.2 makes it 42.
            float unitsDPS = player.Team.Units.Sum(x => ComputeUnitAttack(x, fightType, useFightType) / x.Definition.AttackInterval);
            float allUnitsAttack = Multiplicators.GetGlobalAttackMultiplicator();
            return unitsDPS * allUnitsAttack;
        }

        public double ComputeTeamHP()
        {
            // Total HP is the sum over the team of each unit's HP already multiplied by army size
            // and the global HP multiplier.
            return player.Team.Units.Sum(x => ComputeUnitTotalHp(x));
        }

        public double ComputeBaseUnitAttack(UnitInstance unit)
        {
            // SubLevel 0 uses the previous level's attack. Otherwise the value interpolates toward
            // the current level; e.g. attacks 10 and 20 with AbsolutePercentage[SubLevel - 1] = 30
            // give 10 + 10 * 0.3 = 13.
            float attack = unit.Definition.GetLevel(unit.Level - 1).Attack;
            if (unit.SubLevel > 0)
            {
                float nextLevelUpAttack = unit.Definition.GetLevel(unit.Level).Attack;
                attack += (nextLevelUpAttack - attack) * unit.Definition.Progression[unit.Level].AbsolutePercentage[unit.SubLevel - 1] / 100f;
            }

            return attack;
        }

        /// <summary>
        /// Same interpolation, but for any unit definition and any level or sub-level, without
        /// needing a unit instance.
        /// </summary>
        public double ComputeBaseUnitAttack(string unitId, int level, int subLevel)
        {
            var unitDef = world.Units[unitId];
            float attack = unitDef.GetLevel(level - 1).Attack;
            if (subLevel > 0)
            {
                float nextLevelUpAttack = unitDef.GetLevel(level).Attack;
                attack += (nextLevelUpAttack - attack) * unitDef.Progression[level].AbsolutePercentage[subLevel - 1] / 100f;
            }

            return attack;
        }

        /// <summary>
        /// Uses AbsolutePercentage[SubLevel] instead of [SubLevel - 1], which gives the attack
        /// after the next sub-level step is bought.
        /// </summary>
        public double ComputeBaseUnitNextLevelUpAttack(UnitInstance unit)
        {
            float attack = unit.Definition.GetLevel(unit.Level - 1).Attack;
            float nextLevelUpAttack = unit.Definition.GetLevel(unit.Level).Attack;
            attack += (nextLevelUpAttack - attack) * unit.Definition.Progression[unit.Level].AbsolutePercentage[unit.SubLevel] / 100f;


            return attack;
        }

        /// <summary>
        /// HP counterpart of ComputeBaseUnitNextLevelUpAttack: the value after the next sub-level
        /// step.
        /// </summary>
        public double ComputeUnitBaseNextLevelUpHp(UnitInstance unit)
        {
            float hp = unit.Definition.GetLevel(unit.Level - 1).HP;
            float nextLevelUpHp = unit.Definition.GetLevel(unit.Level).HP;
            hp += (nextLevelUpHp - hp) * unit.Definition.Progression[unit.Level].AbsolutePercentage[unit.SubLevel] / 100f;


            return hp;
        }

        /// <summary>
        /// Same interpolation as ComputeBaseUnitAttack, but for HP.
        /// </summary>
        public double ComputeUnitBaseHp(UnitInstance unit)
        {
            float hp = unit.Definition.GetLevel(unit.Level - 1).HP;
            if (unit.SubLevel > 0)
            {
                float nextLevelUpHp = unit.Definition.GetLevel(unit.Level).HP;
                hp += (nextLevelUpHp - hp) * unit.Definition.Progression[unit.Level].AbsolutePercentage[unit.SubLevel - 1] / 100f;
            }

            return hp;
        }

        public double ComputeUnitBaseHp(string unitId, int level, int subLevel)
        {
            var unitDef = world.Units[unitId];
            float hp = unitDef.GetLevel(level - 1).HP;
            if (subLevel > 0)
            {
                float nextLevelUpHp = unitDef.GetLevel(level).HP;
                hp += (nextLevelUpHp - hp) * unitDef.Progression[level].AbsolutePercentage[subLevel - 1] / 100f;
            }

            return hp;
        }

        /// <summary>
        /// Uses the base interpolation, then multiplies by Army and the unit's attack multiplier
        /// for the fight type.
        /// </summary>
        public float ComputeUnitAttack(UnitInstance unit, FightType fightType, bool useFightType)
        {
            float attack = unit.Definition.GetLevel(unit.Level - 1).Attack;
            if (unit.SubLevel > 0)
            {
                float nextLevelUpAttack = unit.Definition.GetLevel(unit.Level).Attack;
                attack += (nextLevelUpAttack - attack) * unit.Definition.Progression[unit.Level].AbsolutePercentage[unit.SubLevel - 1] / 100f;
            }

            attack = unit.Army * attack * Multiplicators.GetUnitAttackMultiplier(unit, fightType, useFightType);
            // The artifact multiplier is applied only when the unit holds an artifact.
            if (unit.Artifact != null)
            {
                attack *= Multiplicators.GetArtifactMultiplier(unit);
            }

            return attack;
        }

        /// <summary>
        /// Uses the base HP interpolation, then multiplies by Army and the global HP multiplier.
        /// </summary>
        public double ComputeUnitTotalHp(UnitInstance unit)
        {
            float hp = unit.Definition.GetLevel(unit.Level - 1).HP;
            if (unit.SubLevel > 0)
            {
                float nextLevelUpHp = unit.Definition.GetLevel(unit.Level).HP;
                hp += (nextLevelUpHp - hp) * unit.Definition.Progression[unit.Level].AbsolutePercentage[unit.SubLevel - 1] / 100f;
            }

            hp = unit.Army * hp * Multiplicators.GetGlobalHPMultiplier();

            return hp;
        }

        public IdleReward ComputeRewardForIdle(long idleDuration)
        {
            // Creates a new IdleProcessor on each call, so its cached team stats are taken from
            // the current state.
            return new IdleProcessor().ProcessIdle(idleDuration, player, world, this);
        }

        public bool IsUnitKnockedOut(string unitId)
        {
            return IsUnitKnockedOut(GetRequiredPlayerUnit(unitId));
        }

        public bool IsUnitKnockedOut(UnitInstance unit)
        {
            // HP at or below 0 counts as knocked out.
            return unit.HP <= 0;
        }

        public float GetElementAttackMultiplier(ElementType attackerElement, ElementType targetElement)
        {
            // Elements form a cycle in list order. An attacker beats the element just after it and
            // is weak to the one just before it, with wrap-around. With 3 elements and the
            // attacker at index 2, the stronger index is 0 and the weaker is 1. Beating a defender
            // returns the attacker's Attack, facing the weaker index returns the defender's
            // Defense, and any other pair returns 1.
            int attackerId = world.Elements.FindIndex(x => x.Type == attackerElement);
            int defenderId = world.Elements.FindIndex(x => x.Type == targetElement);

            int strongerId = (attackerId + 1) % world.Elements.Count;
            int weakerId = attackerId - 1 >= 0 ? attackerId - 1 : world.Elements.Count - 1;

            if (defenderId == strongerId)
                return world.Elements[attackerId].Attack;

            if (defenderId == weakerId)
                return world.Elements[defenderId].Defense;

            return 1.0f;
        }
    }
}
